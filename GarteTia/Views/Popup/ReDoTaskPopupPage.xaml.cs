/*
 * Shows a popup whose bindings come from a task-detail view model built from the given task id,
 * and closes when its button is clicked.
 */
using GarteTia.ViewModel;
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReDoTaskPopupPage : PopupPage
    {
        public ReDoTaskPopupPage(long Taskid)
        {
            InitializeComponent();
            BindingContext = new TaskDetailPageViewModel(Taskid);
        }
        async void Button_Clicked(object sender, EventArgs e)
        {

            // Pops whichever popup is topmost on the shared stack, which is this page only while
            // nothing else is stacked above it.
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
