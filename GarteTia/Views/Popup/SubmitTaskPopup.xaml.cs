/*
 * A popup page, sized as a share of the screen, that closes itself when its button is tapped.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubmitTaskPopup : PopupPage
    {
        public SubmitTaskPopup(long taskid)
        {
            InitializeComponent();
            // Sizes the popup box to 30% of screen height and 70% of screen width; a screen 1000
            // units tall gives a height of 300.
            submitTask.HeightRequest = App.ScreenHeight * 30 / 100;
            submitTask.WidthRequest = App.ScreenWidth * 70 / 100;
        }
        
        private async void Button_Clicked_1(object sender, System.EventArgs e)
        {
            // Passing true animates the removal of this popup from the popup stack.
            await Navigation.PopPopupAsync(true);
        }
    }
}
