// Stand-in for Plugin.GoogleClient: signs in the account the person at the phone gives (Phone.Account), else Canceled.
using System;
using System.Threading.Tasks;
using Plugin.GoogleClient.Shared;

namespace Plugin.GoogleClient
{
    public static class CrossGoogleClient
    {
        public static IGoogleClientManager Current { get; } = new GoogleClientManager();
    }

    class GoogleClientManager : IGoogleClientManager
    {
        public string AccessToken { get; private set; }

        public event EventHandler<GoogleClientResultEventArgs<GoogleUser>> OnLogin;

        public Task LoginAsync()
        {
            var user = Phone.Account;
            if (user == null)
            {
                Console.WriteLine("[google] sign-in canceled");
                OnLogin?.Invoke(this, new GoogleClientResultEventArgs<GoogleUser>(null, GoogleActionStatus.Canceled));
                return Task.CompletedTask;
            }
            // A random 32-digit hex string, not a token issued by Google.
            AccessToken = Guid.NewGuid().ToString("N");
            Console.WriteLine("[google] signed in as " + user.Email);
            OnLogin?.Invoke(this, new GoogleClientResultEventArgs<GoogleUser>(user, GoogleActionStatus.Completed));
            return Task.CompletedTask;
        }

        public void Logout()
        {
            AccessToken = null;
        }
    }
}
