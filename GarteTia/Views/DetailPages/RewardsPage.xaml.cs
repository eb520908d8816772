/*
 * Code-behind for a rewards screen whose two tab buttons, offers and claimed, drive one view model
 * that is also the binding context. A tab click acts only when the pressed button is gray, meaning
 * inactive. It then swaps the green and gray styling and asks the view model to reload, true for
 * offers and false for claimed. The hardware back button is routed to the view model's home
 * command.
 */
using System;
using GarteTia.ConstantHelper;
using GarteTia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.CodeDom.Compiler;
using GarteTia.Model;
using static GarteTia.ViewModel.RewardsPageViewModel;

namespace GarteTia.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RewardsPage : ContentPage
    {
        Random rnd = new Random();
        RewardsPageViewModel _rewardsPageViewModel = new RewardsPageViewModel();
        public RewardsPage()
        {
            InitializeComponent();
          
            BindingContext = _rewardsPageViewModel;
        }

        private void OfferTab_Clicked(object sender, EventArgs e)
        {
            // Clicking the tab that is already green fails this check, so no reload happens.
            if ((sender as Button).BackgroundColor == Color.LightGray)
            {
                offerBtn.BackgroundColor = Constants.AppGreenColor;
                offerBtn.TextColor = Color.White;
                claimBtn.TextColor = Color.DarkGray;
                claimBtn.BackgroundColor = Color.LightGray;
                _rewardsPageViewModel.IsClaimBtnEnable = false;
                _rewardsPageViewModel.GetRewardData(true);
            }
        }
        private void ClaimedTab_Clicked(object sender, EventArgs e)
        {
            if ((sender as Button).BackgroundColor == Color.LightGray)
            {
                claimBtn.BackgroundColor = Constants.AppGreenColor;
                offerBtn.TextColor = Color.DarkGray;
                claimBtn.TextColor = Color.White;
                _rewardsPageViewModel.IsOfferBtnEnable = false;
                offerBtn.BackgroundColor = Color.LightGray;
                _rewardsPageViewModel.GetRewardData(false);
            }
        }

        private void rewardList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection keeps rows from staying highlighted and lets a tap on the
            // same row raise the event again.
            rewardList.SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            _rewardsPageViewModel.CmdNavigateToHome.Execute(false);
            // Returning true stops the default back handling, leaving navigation to the command.
            return true;
        }
    }
}
