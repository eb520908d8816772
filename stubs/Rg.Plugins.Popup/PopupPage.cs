// Stand-in for Rg.Plugins.Popup's PopupPage: a content page shown above the current page.
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Pages")]

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        /// <summary>
        /// The person taps outside the popup's content: the popup closes if CloseWhenBackgroundIsClicked.
        /// Returns whether it closed.
        /// </summary>
        public bool TapBackground()
        {
            return CloseWhenBackgroundIsClicked && PopupNavigation.Stack.Remove(this);
        }
    }
}
