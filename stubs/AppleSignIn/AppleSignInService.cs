// Stand-in for an iOS head's IAppleSignIn: signs in the Apple account the person at the phone gives (Phone.Account), else fails.
using System;
using System.Threading.Tasks;
using GarteTia.Interface;
using GarteTia.Model;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace AppleSignIn
{
    public class AppleSignInService : IAppleSignIn
    {
        public bool IsAvailable => true;

        public event EventHandler AuthCompleted;

        public Task SignInAsync()
        {
            var account = Phone.Account;
            if (account == null)
            {
                Console.WriteLine("[apple] sign-in canceled");
                AuthCompleted?.Invoke(new AppleLogin { IsSuccess = false, Error = "Apple sign-in was canceled" }, EventArgs.Empty);
                return Task.CompletedTask;
            }
            Preferences.Set("AppleLoginData", JsonConvert.SerializeObject(account));
            Console.WriteLine("[apple] signed in as " + account.Email);
            AuthCompleted?.Invoke(new AppleLogin { IsSuccess = true }, EventArgs.Empty);
            return Task.CompletedTask;
        }
    }
}
