/*
 * Shows a popup whose label text depends on a numeric message kind and whose size is a fixed share
 * of the app's screen size.
 */
using Lottie.Forms;
using GarteTia.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuccessMessagePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SuccessMessagePopup(int messageKind)
        {
            InitializeComponent();
            // Any kind other than 1 or 2 sets only the second label; each branch leaves the other
            // label as the XAML declared it.
            if (messageKind == 1)
            {
                first.Text = "Task added to ";
                second.Text = "'MyTasks'";
            }
            else if (messageKind == 2)
            {
                first.Text = "Your task is submited successfully";
            }
            else
            {
                second.Text = "Profile updated successfully";
            }

            // For example, a screen height of 800 gives a popup height of 160.
            successMessagePopup.HeightRequest = App.ScreenHeight * 20 / 100;
            successMessagePopup.WidthRequest = App.ScreenWidth * 65 / 100;

        }
    }
}
