/*
 * A Xamarin.Forms content page with its layout declared in XAML.
 */
using Xamarin.Forms;

namespace GarteTia
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            // Named controls stay null until this loads the XAML.
            InitializeComponent();
        }
    }
}
