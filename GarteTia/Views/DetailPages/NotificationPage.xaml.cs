/*
 * Shows notifications bound to a view model created with the page, clears each list selection, and
 * routes the back button to the view model's home command.
 */
using GarteTia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.DetailPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationPage : ContentPage
	{
        private NotificationPageViewModel _notificationPageViewModel = new NotificationPageViewModel();
        public NotificationPage()
		{
			InitializeComponent ();
            BindingContext = _notificationPageViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void notificationList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection stops the row staying highlighted, so the same item can be
            // chosen again.
            notificationList.SelectedItem = null;
        }

        private async void notificationList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }

        protected override bool OnBackButtonPressed()
        {
            _notificationPageViewModel.CmdNavigateToHome.Execute(false);
            // Returning true marks the press handled, so the platform skips its default back
            // navigation.
            return true;
        }
    }
}
