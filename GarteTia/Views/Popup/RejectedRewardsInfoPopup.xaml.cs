/*
 * Popup page that shows a given rejection reason, sizes itself from the app's screen size and
 * closes when its image button is clicked.
 */
using System;

using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace GarteTia.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RejectedRewardsInfoPopup : PopupPage
    {
        public RejectedRewardsInfoPopup(string cancelReason)
        {
            InitializeComponent();
            rejectedReward.Text = cancelReason;
            // Sizes the view to 30% of screen height and 70% of width; a height of 800 gives 240.
            taskRejected.HeightRequest = App.ScreenHeight * 30 / 100;
            taskRejected.WidthRequest = App.ScreenWidth * 70 / 100;
        }

        private async void ImageButton_Clicked_1(object sender, EventArgs e)
        {
            // Pops the topmost popup with animation, so this popup must be on top.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
