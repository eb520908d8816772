/*
 * Shows a task list bound to one HomePageViewModel, resetting paging and reloading the list
 * whenever the page appears, and opening a TaskDetailPage for a tapped task while ignoring repeat
 * taps.
 */
using System;
using Acr.UserDialogs;
using GarteTia.Model;
using GarteTia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        private bool isTapped = false;
        private HomePageViewModel _homePageViewModel = new HomePageViewModel();
        public HomePage()
        {
            InitializeComponent();

            BindingContext = _homePageViewModel;
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Each appearance restarts paging at page 0 with 10 items per page, so returning
                // from a detail page reloads from the start.
                _homePageViewModel.PageNo = 0;
                _homePageViewModel.PageSize = 10;
                _homePageViewModel.ItemTreshold = 1;
                _homePageViewModel.LoadTaskList();
                isTapped = false;

            }
            catch(Exception ex)
            {
                await UserDialogs.Instance.ConfirmAsync("app issuue", "Yes", "No");
            }

        }

        async void tasklist_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            if (isTapped) return;
            // Set before the first await, so a second tap during PushAsync returns early.
            isTapped = true;
            TaskItem taskItem = e.Item as TaskItem;
            

            await Navigation.PushAsync(new TaskDetailPage(taskItem.Id, 0));
            // Keeps taps blocked for 500 ms after the push completes.
            await System.Threading.Tasks.Task.Delay(500);
            isTapped = false;
        }
    }
}
