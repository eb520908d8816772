/*
 * Checks where a launch lands: LoginPage when nobody has signed in before, and after an email
 * sign-in a DashboardPage whose detail is HomePage, for the demo user.
 */
using GarteTia.Views;
using GarteTia.Views.DetailPages;
using Xamarin.Forms;
using Xunit;

namespace GarteTia.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void WithoutSavedSessionTheAppOpensOnLogin()
        {
            Launch();

            Shows<LoginPage>();
            Assert.Contains("Login", GarteTia.Phone.Screen.Texts());
        }

        [Fact]
        public void WithSavedSessionTheAppOpensOnTheDashboardAsTheSignedInUser()
        {
            SignInByEmail();
            Shows<HomePage>();

            // Clearing the in-memory token means the final check passes only if Launch brings back
            // the demo user's token itself.
            App.Token = string.Empty;
            Launch();

            var dashboard = (DashboardPage)((NavigationPage)Application.Current.MainPage).CurrentPage;
            Assert.IsType<HomePage>(dashboard.Detail);
            Assert.Equal(Store.FindByEmail(DemoEmail).Id, Store.UserForToken(App.Token).Id);
        }
    }
}
