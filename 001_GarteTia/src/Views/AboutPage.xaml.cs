using Acr.UserDialogs;
using GarteTia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {

        AboutPageViewModel _aboutPage = new AboutPageViewModel();
        public AboutPage()
        {
            InitializeComponent();
            BindingContext = _aboutPage;
        }

        protected override bool OnBackButtonPressed()
        {
            _aboutPage.CmdNavigateToHome.Execute(false);
            return true;
        }


    }
}
