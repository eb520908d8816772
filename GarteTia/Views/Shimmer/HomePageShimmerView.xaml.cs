/*
 * Code-behind for a content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.Shimmer
{
     [XamlCompilation(XamlCompilationOptions.Compile)] 
    public partial class HomePageShimmerView : ContentView
    {
        public HomePageShimmerView()
        {
            // Creates the child controls declared in the XAML.
            InitializeComponent();
        }
    }
}
