using System.Linq;
using GarteTia.Helpers;
using GarteTia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTasks : ContentPage
    {
        public MyTasks()
        {
            InitializeComponent();
        }

        private MyTasksViewModel _viewModel { set; get; }

        protected override void OnAppearing()
        {
            _viewModel = this.BindingContext as MyTasksViewModel;
            if (_viewModel != null)
            {
                _viewModel.InitTaskCommand.Execute(this.BindingContext);
                tasklist.ScrollTo((_viewModel.TaskList.FirstOrDefault()), ScrollToPosition.Start, false);
            }
            base.OnAppearing();
            App.CheckForInternetConnection(this);
        }

        protected override bool OnBackButtonPressed()
        {
            _ = Utils.CheckIfAnyDialogOpen();
            return base.OnBackButtonPressed();
        }
    }
}
