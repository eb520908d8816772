// Stand-in for the app's REST backend: the HTTP endpoints, answering { success, message, data } from the Store.
using System.Text.Json;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace GarteTiaApi
{
    public static class Server
    {
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web);

        /// <summary>
        /// Builds the backend on <paramref name="url"/> (e.g. http://127.0.0.1:0 for a free port) with a new Store
        /// seeded from seed.json beside the assembly. Start it with Start/StartAsync.
        /// </summary>
        public static WebApplication Create(string url)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ApplicationName = typeof(Server).Assembly.GetName().Name,
                ContentRootPath = AppContext.BaseDirectory
            });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            builder.Services.AddSingleton(Store.Load(Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "seed.json")));
            var app = builder.Build();
            Map(app);
            return app;
        }

        /// <summary>The state the running backend answers from.</summary>
        public static Store StoreOf(WebApplication app)
        {
            return app.Services.GetRequiredService<Store>();
        }

        /// <summary>The address the started backend listens on, with a trailing slash (e.g. http://127.0.0.1:41234/).</summary>
        public static string BaseUrl(WebApplication app)
        {
            var addresses = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>();
            return addresses.Addresses.First().TrimEnd('/') + "/";
        }

        private static void Map(WebApplication app)
        {
            app.MapPost("/api/Account/Login", async (HttpContext c, Store s) => Send(s.Login(await Body<LoginRequest>(c))));
            app.MapPost("/api/Account/SocialLogin", async (HttpContext c, Store s) => Send(s.SocialLogin(await Body<SocialLoginRequest>(c))));
            app.MapPost("/api/Account/Register", async (HttpContext c, Store s) => Send(s.Register(await Body<RegisterRequest>(c))));
            app.MapPost("/api/Account/ForgotPassword", async (HttpContext c, Store s) => Send(s.ForgotPassword((await Body<ResetPasswordRequest>(c)).EmailAddress)));
            app.MapPost("/api/Account/ResetPassword", async (HttpContext c, Store s) => Send(s.ResetPassword(await Body<ResetPasswordRequest>(c))));

            app.MapGet("/api/User/GetProfile", (HttpContext c, Store s, long? id) => Authorized(c, s, u => s.GetProfile(u, id, Root(c))));
            app.MapPost("/api/User/UpdateProfile", async (HttpContext c, Store s) =>
            {
                var request = await Body<UpdateProfileRequest>(c);
                return Authorized(c, s, u => s.UpdateProfile(u, request, Root(c)));
            });
            app.MapPost("/api/User/ChangePassword", async (HttpContext c, Store s) =>
            {
                var request = await Body<ChangePasswordRequest>(c);
                return Authorized(c, s, u => s.ChangePassword(u, request));
            });

            app.MapGet("/api/Task/GetTasks", (HttpContext c, Store s, int? pageNo, int? pageSize) =>
                Optional(c, s, u => s.GetTasks(u, pageNo ?? 1, pageSize ?? 10)));
            app.MapGet("/api/Task/GetMyTasks", (HttpContext c, Store s, int? status, string startDate, string endDate, int? pageNo, int? pageSize) =>
                Authorized(c, s, u => s.GetMyTasks(u, status ?? 0, startDate, endDate, pageNo ?? 1, pageSize ?? 10)));
            app.MapGet("/api/Task/GetTaskDetail", (HttpContext c, Store s, long id) => Optional(c, s, u => s.GetTaskDetail(u, id)));
            app.MapPost("/api/Task/AssignTask", async (HttpContext c, Store s) =>
            {
                var request = await Body<TaskRequest>(c);
                return Authorized(c, s, u => s.AssignTask(u, request.TaskId));
            });
            app.MapPut("/api/Task/CompleteTask", async (HttpContext c, Store s) =>
            {
                var request = await Body<CompleteTaskRequest>(c);
                return Authorized(c, s, u => s.CompleteTask(u, request));
            });
            app.MapPost("/api/Task/RedoTask", async (HttpContext c, Store s) =>
            {
                var request = await Body<TaskRequest>(c);
                return Authorized(c, s, u => s.RedoTask(u, request.TaskId));
            });

            app.MapGet("/api/Reward/GetRewards", (HttpContext c, Store s) => Authorized(c, s, u => s.GetRewards(u, Root(c))));
            app.MapPost("/api/Reward/ClaimReward", async (HttpContext c, Store s) =>
            {
                var request = await Body<ClaimRequest>(c);
                return Authorized(c, s, u => s.ClaimReward(u, request.Id));
            });

            app.MapGet("/api/Notification/GetNotifications", (HttpContext c, Store s) => Authorized(c, s, u => s.GetNotifications(u)));

            var avatar = Png.Disc("#9E9E9E", 128);
            app.MapGet("/avatar.png", () => Results.Bytes(avatar, "image/png"));
            app.MapGet("/Image/Files/{name}", (Store s, string name) =>
            {
                var bytes = s.Image(name);
                return bytes == null ? Results.NotFound() : Results.Bytes(bytes, Png.ContentType(bytes));
            });
        }

        private static IResult Authorized(HttpContext c, Store s, Func<User, Reply> answer)
        {
            var user = s.UserForToken(Token(c));
            return user == null ? Send(Reply.Fail("Unauthorized", 401)) : Send(answer(user));
        }

        /// <summary>Guests (no token) are answered too; a token that is not known is refused.</summary>
        private static IResult Optional(HttpContext c, Store s, Func<User, Reply> answer)
        {
            string token = Token(c);
            if (token == null)
            {
                return Send(answer(null));
            }
            return Authorized(c, s, answer);
        }

        private static string Token(HttpContext c)
        {
            string header = c.Request.Headers.Authorization.ToString();
            if (header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                string token = header.Substring(7).Trim();
                return token.Length == 0 ? null : token;
            }
            return null;
        }

        private static string Root(HttpContext c)
        {
            return $"{c.Request.Scheme}://{c.Request.Host}{c.Request.PathBase}/";
        }

        private static async Task<T> Body<T>(HttpContext c) where T : new()
        {
            try
            {
                var body = await JsonSerializer.DeserializeAsync<T>(c.Request.Body, Json);
                return body == null ? new T() : body;
            }
            catch (JsonException)
            {
                return new T();
            }
        }

        private static IResult Send(Reply reply)
        {
            return Results.Json(new { success = reply.Success, message = reply.Message, data = reply.Data }, Json, statusCode: reply.Code);
        }
    }
}
