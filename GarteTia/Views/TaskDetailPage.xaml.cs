/*
 * Shows one task's details: the constructor builds a view model for the given task id, binds the
 * page to it, then passes on the showDetail value.
 */
using GarteTia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskDetailPage : ContentPage
    {
	public TaskDetailPage(long taskId , int showDetail)
	{
	    // Creates the XAML elements first, so they pick up the binding context set below.
	    InitializeComponent();
	    var viewmodel = new TaskDetailPageViewModel(taskId);
	    BindingContext = viewmodel;
	    viewmodel.ShowDetail= showDetail;
	    
	}
    }
}
