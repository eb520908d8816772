/*
 * Builds in code a centred note and a Sign In button for guests. Tapping the button replaces the
 * app's whole main page with a navigation page that starts at the login page. Colours are looked
 * up by key in the application's resources, so those keys must exist when the view is constructed.
 */
using System;
using GarteTia.Views;
using Xamarin.Forms;

namespace GarteTia.CustomControl
{
    /// <summary>
    /// Shown to guests in place of what needs an account: a note and a button that leads to
    /// the sign-in page.
    /// </summary>
    public class NotSignInView : ContentView
    {
        public NotSignInView()
        {
            var messageLabel = new Label
            {
                FontFamily = "MullerRegular",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "You are not signed in. Please sign in to continue.",
                TextColor = (Color)Application.Current.Resources["BlackColor"]
            };

            var signInButton = new Button
            {
                BackgroundColor = (Color)Application.Current.Resources["AppGreenColor"],
                CornerRadius = 8,
                FontFamily = "MullerRegular",
                HorizontalOptions = LayoutOptions.Center,
                Text = "Sign In",
                TextColor = (Color)Application.Current.Resources["AppBlueColor"],
                WidthRequest = 150
            };
            signInButton.Clicked += SignInButton_Clicked;

            // A vertically centred stack keeps the note and button together in the middle of
            // whatever space the view gets.
            Content = new StackLayout
            {
                Padding = new Thickness(20),
                Spacing = 20,
                VerticalOptions = LayoutOptions.Center,
                Children = { messageLabel, signInButton }
            };
        }

        private void SignInButton_Clicked(object sender, EventArgs e)
        {
            // Setting MainPage rather than pushing discards the current page stack, so back does
            // not return to the guest screen.
            Application.Current.MainPage = new NavigationPage(new LoginPage());
        }
    }
}
