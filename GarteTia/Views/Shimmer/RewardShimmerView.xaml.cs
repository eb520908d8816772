/*
 * Code-behind for a content view whose layout comes entirely from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.Shimmer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RewardShimmerView : ContentView
    {
        public RewardShimmerView()
        {
            // Builds the visual tree from the paired XAML, which the attribute compiles ahead of
            // time.
            InitializeComponent();
        }
    }
}
