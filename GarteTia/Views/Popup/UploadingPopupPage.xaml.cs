/*
 * Popup page that loads its XAML layout, then sizes the upload popup relative to the screen.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadingPopupPage : PopupPage
    {
        public UploadingPopupPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates uploadTaskPopup; a screen height of
            // 800 gives 200.
            uploadTaskPopup.HeightRequest = App.ScreenHeight * 25 / 100;
            uploadTaskPopup.WidthRequest = App.ScreenWidth * 70 / 100;
        }
    }
}
