/*
 * Popup page that loads its XAML and sizes the error message element as a share of the screen.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Lottie.Forms;

namespace GarteTia.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorMessagePopup : PopupPage
    {
        public ErrorMessagePopup()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates errorMessage; a screen 800 tall
            // requests 200.
            errorMessage.HeightRequest = App.ScreenHeight * 25 / 100;
            errorMessage.WidthRequest = App.ScreenWidth * 65 / 100;
        }
    }
}
