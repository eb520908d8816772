/*
 * Declares an empty content page whose constructor adds no content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.Google
{
    public class GoogleLoginTestPage : ContentPage
    {
        public GoogleLoginTestPage()
        {
        }
    }
}
