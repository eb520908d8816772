/*
 * Drives a task list page whose binding context is a MyTaskPageViewModel created with the page.
 * The selected filter code is kept in the "FilterValues" preference, which is reset to 0 when the
 * page is built. Each reload sets PageNo to 0 and PageSize to 10, then calls LoadTaskData with a
 * status label and a numeric code. Reloads happen when the page appears, when a filter menu item
 * is chosen, and when the end date picker loses focus. Tapping a task opens TaskDetailPage with a
 * mode code worked out from the task's status.
 */
using Newtonsoft.Json.Linq;
using GarteTia;
using GarteTia.Model;
using GarteTia.ViewModel;
using GarteTia.Views;
using GarteTia.Views.DetailPages;
using System;
using System.Threading.Tasks;
using XF.Material.Forms.UI;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTasks : ContentPage
    {
        /// <summary>
        /// Set while a tap is being handled so that further taps are ignored; most branches clear
        /// it 500 ms after the push completes.
        /// </summary>
        private bool isTapped;
        private MyTaskPageViewModel _myTaskPageViewModel = new MyTaskPageViewModel();
        public MyTasks()
        {
            InitializeComponent();
            BindingContext = this._myTaskPageViewModel;
            // Only the constructor resets the stored filter, so a filter chosen from the menu is
            // still in effect when OnAppearing runs again after a detail page is popped.
            Preferences.Set("FilterValues", 0);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The stored code is reused but the label is always "All": after "Rejected" is chosen,
            // returning here calls LoadTaskData("All", 3).
            var SelectedFiterValue = Preferences.Get("FilterValues", 0);
            _myTaskPageViewModel.PageNo = 0;
            _myTaskPageViewModel.PageSize = 10;
            // Only this reload sets ItemTreshold; menu and date reloads leave it unchanged.
            _myTaskPageViewModel.ItemTreshold = 1;
            _myTaskPageViewModel.LoadTaskData("All", SelectedFiterValue);
        }
        private void tasklist_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        private void menubtn_MenuSelected(object sender, MenuSelectedEventArgs e)
        {
            if (e.Result == null)
            {
                return;
            }

            // Menu positions and filter codes do not match one to one: index 2 (Rejected) stores
            // code 3 and index 3 (Completed) stores code 2. Every other index uses its own number
            // as the code.
            if (e.Result.Index == 0)
            {
                Preferences.Set("FilterValues", 0);
                _myTaskPageViewModel.PageNo = 0;
                _myTaskPageViewModel.PageSize = 10;
                _myTaskPageViewModel.LoadTaskData("All", 0);
            }
            if (e.Result.Index == 1)
            {
                Preferences.Set("FilterValues", 1);
                _myTaskPageViewModel.PageNo = 0;
                _myTaskPageViewModel.PageSize = 10;
                _myTaskPageViewModel.LoadTaskData("In-Review", 1);
            }
            if (e.Result.Index == 2)
            {
                Preferences.Set("FilterValues", 3);
                _myTaskPageViewModel.PageNo = 0;
                _myTaskPageViewModel.PageSize = 10;
                _myTaskPageViewModel.LoadTaskData("Rejected", 3);
            }
            if (e.Result.Index == 3)
            {
                Preferences.Set("FilterValues", 2);
                _myTaskPageViewModel.PageNo = 0;
                _myTaskPageViewModel.PageSize = 10;
                _myTaskPageViewModel.LoadTaskData("Completed", 2);
            }
            if (e.Result.Index == 4)
            {
                Preferences.Set("FilterValues", 4);
                _myTaskPageViewModel.PageNo = 0;
                _myTaskPageViewModel.PageSize = 10;
                _myTaskPageViewModel.LoadTaskData("In-Progress", 4);
            }
            if (e.Result.Index == 5)
            {
                Preferences.Set("FilterValues", 5);
                _myTaskPageViewModel.PageNo = 0;
                _myTaskPageViewModel.PageSize = 10;
                _myTaskPageViewModel.LoadTaskData("Expired", 5);
            }
        }

        private async void tasklist_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (isTapped == true)
            {
                return;
            }
            isTapped = true;
            // The tapped item is expected to be a MyTask.
            MyTask tappedItem = e.Item as MyTask;

            // "Expired" is checked before Status, so an expired task opens in mode 5 whatever its
            // Status is. Otherwise the mapping is Status 1 → 2, 2 → 3, 3 → 4 and 4 → 1.
            if (tappedItem.TaskStatus == "Expired")
            {
                await Navigation.PushAsync(new TaskDetailPage(tappedItem.Id, 5));
                // Keeps the guard set for a short time after navigation, so a quick double tap
                // does not push a second page.
                await Task.Delay(500);
                isTapped = false;
            }
            else if (tappedItem.Status == 1)
            {
                await Navigation.PushAsync(new TaskDetailPage(tappedItem.Id, 2));
                await Task.Delay(500);
                isTapped = false;
            }
            else if (tappedItem.Status == 2)
            {
                await Navigation.PushAsync(new TaskDetailPage(tappedItem.Id, 3));
                await Task.Delay(500);
                isTapped = false;
            }
            else if (tappedItem.Status == 3)
            {
                // This branch clears the guard before the push and adds no delay.
                isTapped = false;
                await Navigation.PushAsync(new TaskDetailPage(tappedItem.Id, 4));
            }
            else if (tappedItem.Status == 4)
            {
                await Navigation.PushAsync(new TaskDetailPage(tappedItem.Id, 1));
                await Task.Delay(500);
                isTapped = false;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The tap hides the start date label and shows the picker in its place; no data is
            // loaded until the end date is picked.
            Startdatepicker.Focus();
            _myTaskPageViewModel.IsStartDateVisible = false;
            _myTaskPageViewModel.IsDatePickerVisible = true;
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // IsStartDateVisible is still true until the start picker has been opened, so the end
            // picker is blocked until then.
            if (_myTaskPageViewModel.IsStartDateVisible == false)
            {
                Enddatepicker.Focus();
                _myTaskPageViewModel.IsEndDateVisible = false;
                _myTaskPageViewModel.IsEndDatePickerVisible = true;
            }
            else
            {
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Please select start date first", "Ok");
            }
        }

        private void Enddatepicker_Unfocused(object sender, FocusEventArgs e)
        {
            // Stored as year/month/day with slashes. This reload uses code 0 but does not change
            // the "FilterValues" preference.
            _myTaskPageViewModel.EndDate = Enddatepicker.Date.ToString("yyyy/MM/dd");
            _myTaskPageViewModel.PageNo = 0;
            _myTaskPageViewModel.PageSize = 10;
            _myTaskPageViewModel.LoadTaskData("All", 0);
        }

        private void Startdatepicker_Unfocused(object sender, FocusEventArgs e)
        {
            _myTaskPageViewModel.StartDate = Startdatepicker.Date.ToString("yyyy/MM/dd");
            // The chosen start date is passed to MinimumDatePicker; selecting a start date alone
            // does not reload the list.
            _myTaskPageViewModel.MinimumDatePicker = Startdatepicker.Date;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true cancels the default back navigation, so the home command runs in its
            // place.
            _myTaskPageViewModel.CmdNavigateToHome.Execute(false);
            return true;
        }
    }
}
