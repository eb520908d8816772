/*
 * Shows a task's reject reason in a popup sized to 30% of screen height and 70% of screen width,
 * which closes when its image button is tapped.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RejectedTaskInfoPopup : PopupPage
    {
        public RejectedTaskInfoPopup(string rejectReason)
        {
            // Must run first, because it creates the taskDetail and rejectedPopup elements used
            // below.
            InitializeComponent();
            taskDetail.Text = rejectReason;
            rejectedPopup.HeightRequest = App.ScreenHeight * 30 / 100;
            rejectedPopup.WidthRequest = App.ScreenWidth * 70 / 100;
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {

            // Pops the topmost popup from the popup stack.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

    }
}
