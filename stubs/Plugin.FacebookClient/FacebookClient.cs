// Stand-in for Plugin.FacebookClient: signs in Phone.Account and answers the requested Graph fields as JSON.
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Plugin.FacebookClient
{
    public enum FacebookActionStatus
    {
        Canceled,
        Unauthorized,
        Completed,
        Error
    }

    public class FBEventArgs<T> : EventArgs
    {
        public FBEventArgs(T data, FacebookActionStatus status)
        {
            Data = data;
            Status = status;
        }

        public T Data { get; }
        public FacebookActionStatus Status { get; }
    }

    public interface IFacebookClient
    {
        bool IsLoggedIn { get; }
        event EventHandler<FBEventArgs<string>> OnUserData;
        Task RequestUserDataAsync(string[] fields, string[] permissions);
        void Logout();
    }

    public static class CrossFacebookClient
    {
        public static IFacebookClient Current { get; } = new FacebookClientManager();
    }

    class FacebookClientManager : IFacebookClient
    {
        FacebookAccount account;

        public bool IsLoggedIn => account != null;

        public event EventHandler<FBEventArgs<string>> OnUserData;

        /// <summary>
        /// Completes at once and opens no sign-in screen: OnUserData is raised before the task is
        /// returned, and the permissions argument goes unused, whereas the plugin asks Facebook for
        /// those permissions while signing in.
        /// </summary>
        public Task RequestUserDataAsync(string[] fields, string[] permissions)
        {
            account = account ?? Phone.Account;
            if (account == null)
            {
                Console.WriteLine("[facebook] sign-in canceled");
                OnUserData?.Invoke(this, new FBEventArgs<string>(null, FacebookActionStatus.Canceled));
                return Task.CompletedTask;
            }
            Console.WriteLine("[facebook] signed in as " + account.FirstName + " " + account.LastName);
            OnUserData?.Invoke(this, new FBEventArgs<string>(UserData(fields), FacebookActionStatus.Completed));
            return Task.CompletedTask;
        }

        public void Logout()
        {
            account = null;
        }

        string UserData(string[] fields)
        {
            var data = new JObject { ["id"] = account.Id };
            foreach (var field in fields)
            {
                switch (field)
                {
                    case "first_name":
                        data[field] = account.FirstName;
                        break;
                    case "last_name":
                        data[field] = account.LastName;
                        break;
                    case "email":
                        if (account.Email != null)
                        {
                            data[field] = account.Email;
                        }
                        break;
                    case "picture":
                        data[field] = new JObject { ["data"] = new JObject { ["url"] = account.PictureUrl } };
                        break;
                }
            }
            return data.ToString();
        }
    }
}
