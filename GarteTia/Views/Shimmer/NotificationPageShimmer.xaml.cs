/*
 * Content view whose whole layout is defined in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace GarteTia.Views.Shimmer {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class NotificationPageShimmer : ContentView {
		public NotificationPageShimmer () {
			// Builds the XAML-declared children; without this call the view stays empty.
			InitializeComponent ();
		}
	}
}
