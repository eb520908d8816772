/*
 * Popup page built from compiled XAML; tapping its image button closes the topmost popup from the
 * Rg.Plugins popup stack.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChnagePasswordValidationPopup : Rg.Plugins.Popup.Pages.PopupPage
	{
		public ChnagePasswordValidationPopup ()
		{
			InitializeComponent ();
		}

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Passing true animates the dismissal.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
