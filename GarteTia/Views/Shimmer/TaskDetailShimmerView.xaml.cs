/*
 * Code-behind for a build-time-compiled XAML content view whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.Shimmer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskDetailShimmerView : ContentView
    {
        public TaskDetailShimmerView()
        {
            // Creates the elements declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
