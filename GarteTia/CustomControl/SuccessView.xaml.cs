/*
 * A popup page that shows the message passed to its constructor and closes itself when its button
 * is clicked.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.CustomControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuccessView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SuccessView(string text)
        {
            InitializeComponent();
            // This must run after InitializeComponent, which creates spanlbl from the XAML.
            spanlbl.Text = text;
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // This removes the topmost popup with animation, which is expected to be this page.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
