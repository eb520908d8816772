/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML layout and binds it to a view
 * model created with the page.
 */
using GarteTia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginWithOtpPage : ContentPage
    {
        private LoginWithOtpPageViewModel _loginWithOtpPageViewModel = new LoginWithOtpPageViewModel();
        public LoginWithOtpPage()
        {
            InitializeComponent();
            // XAML bindings on this page read their values from this view model instance.
            BindingContext = _loginWithOtpPageViewModel;
        }
    }
}
