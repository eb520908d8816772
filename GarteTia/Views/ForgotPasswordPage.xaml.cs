/*
 * Code-behind for a compiled XAML page that builds its markup and binds it to a view model created
 * along with the page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Essentials;
using FFImageLoading.Forms;
using GarteTia.ViewModel;

namespace GarteTia.Views
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        /// <summary>
        /// Initialized per page instance, so each page has its own view model.
        /// </summary>
        ForgotPasswordPageViewModel _forgotPasswordPageViewModel = new ForgotPasswordPageViewModel();
        public ForgotPasswordPage()
        {
            InitializeComponent();            
            // Markup bindings on this page resolve against this view model.
            BindingContext = _forgotPasswordPageViewModel;
        }
    }
}
