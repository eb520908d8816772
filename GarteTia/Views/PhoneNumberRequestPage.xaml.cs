/*
 * Collects a phone number, and optionally an email, on a page bound to a login view model. The
 * constructor binds the view model and sets email visibility from its argument. Appearing focuses
 * the phone entry, and each phone text change recomputes IsPhoneNumberVisible on that same view
 * model instance.
 */
using GarteTia.ViewModel;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneNumberRequestPage : ContentPage
    {
        /// <summary>
        /// The page creates and owns this instance, and every handler writes to it, so
        /// BindingContext must point at this same object for the bindings to see the changes.
        /// </summary>
        LoginPageViewModel _loginPageVM = new LoginPageViewModel();
        public PhoneNumberRequestPage(string emailVerify)
        {
            InitializeComponent();
            BindingContext = _loginPageVM;
            // "0" hides the email entry and any other value shows it. EmailVerify
            // receives the value either way.
            if (emailVerify == "0")
            {
                _loginPageVM.IsEmailVisible = false;
                _loginPageVM.EmailVerify = emailVerify;
            }
            else
            {
                _loginPageVM.IsEmailVisible = true;
                _loginPageVM.EmailVerify = emailVerify;
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Focus runs on every appearance, including when navigation returns to this page, not
            // only the first time.
            phoneNumber.Focus();
        }

        /// <summary>
        /// On each text change the flag is set to true or false from the new text alone; the
        /// previous value is not consulted.
        /// </summary>
        private void phoneNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Regex.IsMatch(e.NewTextValue, "^[.]+$"))
                _loginPageVM.IsPhoneNumberVisible = true;
            else
                _loginPageVM.IsPhoneNumberVisible = false;
        }
    }
}
