/*
 * Page whose view model, created with the page, becomes its binding context; the hardware back
 * button runs that view model's CmdNavigateToHome command.
 */
using Acr.UserDialogs;
using GarteTia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {

        AboutPageViewModel _aboutPageViewModel = new AboutPageViewModel();
        public AboutPage()
        {
            InitializeComponent();
            BindingContext = _aboutPageViewModel;
        }

        protected override bool OnBackButtonPressed()
        {
            _aboutPageViewModel.CmdNavigateToHome.Execute(false);
            // Returning true marks the press as handled, so the default back navigation does not
            // also run.
            return true;
        }


    }
}
