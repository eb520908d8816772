// Stand-in for Xamarin.CommunityToolkit.UI.Views: reading the text a person has typed into an input view.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    internal static class InputViewText
    {
        public static string TextOrEmpty(this InputView view)
        {
            return view.Text ?? string.Empty;
        }
    }
}
