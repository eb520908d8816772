// Stand-in for Acr.UserDialogs: dialogs go through the Xamarin.Forms page dialogs of the main page.
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        static Page MainPage => Application.Current.MainPage;

        public Task AlertAsync(string message, string title = null, string okText = null)
            => MainPage.DisplayAlert(title, message, okText ?? "Ok");

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
            => MainPage.DisplayAlert(title, message, okText ?? "Ok", cancelText ?? "Cancel");

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
            => MainPage.DisplayActionSheet(title, cancel, destructive, buttons);

        public void Toast(string message)
        {
            Console.WriteLine("[toast] " + message);
            Phone.Toasts.Add(message);
        }

        /// <summary>
        /// Only sets Phone.IsLoading and ignores the title; Acr.UserDialogs shows a loading dialog
        /// on screen.
        /// </summary>
        public void ShowLoading(string title = null)
        {
            Phone.IsLoading = true;
        }

        public void HideLoading()
        {
            Phone.IsLoading = false;
        }
    }
}
