/*
 * Sends requests to the backend and turns their bodies into JSON tokens, then into typed models.
 * CallApi resolves the path against Constants.BaseUrl, adds the bearer header and a UTF-8 JSON
 * body when asked, reads the reply as text and hands it to Parse. Callers then pass
 * ApiResponse.Result to ConvertResult for the type they want. The reader and the serializer both
 * keep date-like strings as strings.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using GarteTia.ConstantHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GarteTia.Services.ApiService
{
    public class Api_Service
    {
        #region Private Properties
        /// <summary>
        /// One client is shared by every call, so connections are reused instead of a new client
        /// being made per request.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        // Dates stay text until a model asks for a DateTime.
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None
        };
        #endregion

        #region Methods
        /// <summary>
        /// Calls the backend at Constants.BaseUrl + url, with the bearer App.Token when isAuthorized
        /// and signed in. Never throws: a failed call comes back with Success false and Error set.
        /// </summary>
        public static async Task<ApiResponse> CallApi(HttpMethod method, string url, string json = null, bool isAuthorized = true)
        {
            var apiResponse = new ApiResponse();
            try
            {
                // The Uri constructor resolves url against the base: a base ending in /api/ plus
                // task gives /api/task, but a base ending in /api plus task gives /task, and a url
                // starting with / replaces the whole path.
                using (var request = new HttpRequestMessage(method, new Uri(new Uri(Constants.BaseUrl), url)))
                {
                    // Guests (null or empty App.Token) and calls with isAuthorized false go
                    // without an Authorization header.
                    if (isAuthorized && !string.IsNullOrEmpty(App.Token))
                    {
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", App.Token);
                    }
                    // A null json sends no body at all, as the GET callers do.
                    if (json != null)
                    {
                        request.Content = new StringContent(json, Encoding.UTF8, "application/json");
                    }

                    using (var response = await Client.SendAsync(request).ConfigureAwait(false))
                    {
                        // The body is read before the status is checked, so an error reply can
                        // still supply its own message.
                        var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        apiResponse.Success = response.IsSuccessStatusCode;
                        apiResponse.Result = Parse(body);
                        if (!apiResponse.Success)
                        {
                            // A failed reply's JSON object may carry a message field, matched in
                            // any case; a non-object body or a missing field falls back to the
                            // status code and reason, for example 404 Not Found.
                            var message = (apiResponse.Result as JObject)?.GetValue("message", StringComparison.OrdinalIgnoreCase)?.ToString();
                            apiResponse.Error = string.IsNullOrEmpty(message) ? $"{(int)response.StatusCode} {response.ReasonPhrase}" : message;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An invalid base URL, a network failure, a timeout or a body read error all end
                // here, with no Result.
                apiResponse.Success = false;
                apiResponse.Result = null;
                apiResponse.Error = ex.Message;
            }
            return apiResponse;
        }

        /// <summary>
        /// Turns a body (ApiResponse.Result) or a whole ApiResponse into T; default(T) when it does
        /// not fit.
        /// </summary>
        public static T ConvertResult<T>(object result)
        {
            try
            {
                if (result == null)
                {
                    return default(T);
                }
                // Serializing and then deserializing turns a JToken, or any other object, into T;
                // a string JValue or a mismatched shape throws and ends as default(T).
                return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(result), Settings);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return default(T);
            }
        }

        private static JToken Parse(string body)
        {
            // An empty or whitespace body gives a null Result, which ConvertResult turns into
            // default(T).
            if (string.IsNullOrWhiteSpace(body))
            {
                return null;
            }
            try
            {
                // DateParseHandling.None keeps date-looking text as string values, so the later
                // round trip does not change its format.
                using (var reader = new JsonTextReader(new StringReader(body)) { DateParseHandling = DateParseHandling.None })
                {
                    return JToken.ReadFrom(reader);
                }
            }
            catch (JsonReaderException)
            {
                // A body that is not JSON is kept whole as a string JValue, so Result is still set
                // and the message lookup simply finds no JObject.
                return new JValue(body);
            }
        }
        #endregion
    }
}
