/*
 * Popup asking to confirm a task, bound to a new TaskDetailPageViewModel built from the task id.
 * The button wired to Button_Clicked only closes the topmost popup.
 */
using GarteTia.ViewModel;
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskConfirmPopupPage : PopupPage
    {
        public TaskConfirmPopupPage(long Taskid)
        {
            InitializeComponent();
            // The Confirm button's ConfrimButton binding assigns the task through this view model.
            BindingContext = new TaskDetailPageViewModel(Taskid);
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
