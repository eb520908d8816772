/*
 * Login screen backed by a LoginPageViewModel that serves as its binding context. Each time the
 * page appears it re-arms one-shot flags, so the sign-up and guest taps each push their page only
 * once until the page shows again. Typing in the password entry revalidates it against a strength
 * pattern.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GarteTia.ViewModel;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.UI.Views;
using System.Text.RegularExpressions;

namespace GarteTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        #region "Variables Declaration"
        /// <summary>
        /// True means the guest tap may navigate; cleared on first use.
        /// </summary>
        public bool IsBusyGuest;
        public bool IsBusySignUp;
        #endregion
        #region "Constructor"
        LoginPageViewModel _loginPageVM = new LoginPageViewModel();
        public LoginPage()
        {
            InitializeComponent();
            this.BindingContext = _loginPageVM;

        }
        #endregion

        #region OverrideMethod
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _loginPageVM.IsBusyForgotPswd = true;
            IsBusyGuest = true;
            IsBusySignUp = true;

        }
        #endregion

        #region "Events"
        void SignUp_Tapped(object sender, EventArgs e)
        {
            // Repeated taps before navigation finishes are ignored because the flag is already
            // false.
            if (IsBusySignUp)
            {
                IsBusySignUp = false;
                // Clears the credentials and error state, so the form is blank and valid when the
                // user returns.
                _loginPageVM.EmailAddress = _loginPageVM.Password = string.Empty;
                _loginPageVM.IsEmailValid = true;
                _loginPageVM.IsPasswordValid = true;
                Application.Current.MainPage.Navigation.PushAsync(new RegisterPage());
            }
        }

        void ContinueAsGuest_Tap(object sender, EventArgs e)
        {
            if (IsBusyGuest)
            {
                IsBusyGuest = false;
                // Guests get an empty token.
                App.Token = string.Empty;
                Application.Current.MainPage.Navigation.PushAsync(new DashboardPage());
            }
        }
        #endregion

        /// <summary>
        /// For example, "Abcdef1!" sets IsPasswordValid true; "abcdef1!" fails, having no uppercase
        /// letter.
        /// </summary>
        private void CustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // one upper, one lower, one number, one special character and length >= 8
            if (Regex.IsMatch(passswordEntry.Text, @"^.*(?=.{8,})(?=.*\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[!*@#$%^&+=]).*$"))
            {
                _loginPageVM.IsPasswordValid = true;
            }
            else
            {
                _loginPageVM.IsPasswordValid = false;
            }

        }
    }
}
