/*
 * UI tests of the ways into the app: e-mail login, registration, password reset with a mailed
 * code, OTP login filled from an SMS, Facebook, Google and Apple sign-in, guest mode and logout.
 * Each test launches from MainActivity through AppTest, types into fields found by their
 * placeholder, taps, and then checks toasts, validation messages, the top page, the backend Store
 * and the saved session read from Preferences. Tests of refused input also check that nothing was
 * created or saved: no new user, an empty token or an empty session.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using AppleSignIn;
using GarteTia.ConstantHelper;
using GarteTia.CustomControl;
using GarteTia.Interface;
using GarteTia.Model;
using GarteTia.Views;
using GarteTia.Views.DetailPages;
using GarteTia.Views.Popup;
using GarteTiaApi;
using Plugin.FacebookClient;
using Plugin.GoogleClient.Shared;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using Screen = GarteTia.Phone.Screen;

namespace GarteTia.Tests
{
    public class SignInTests : AppTest
    {
        private const string PasswordMsg = "Please enter a valid password";
        private const string NotSignedIn = "You are not signed in. Please sign in to continue.";

        /// <summary>
        /// The session saved under UserData in Preferences; an empty string means no one is signed
        /// in, and each test starts with a new, empty preferences file.
        /// </summary>
        private static string Session => Preferences.Get("UserData", "");

        /// <summary>
        /// Checks the screen once, without waiting, so it suits asserting that a message is absent
        /// after a toast has already shown that validation ran.
        /// </summary>
        private static bool Shown(string text) => Screen.Texts().Contains(text);

        // ---- 1. E-mail login

        [Fact]
        public void EmailLoginShowsValidationThenTheServersRefusalThenOpensTheDashboard()
        {
            // Both fields fail the format checks, so the toast and both validation messages must
            // appear.
            SignInByEmail("demo@gartetia", "demo");
            Toasted(Constants.AllFieldsValidationMsg);
            ShowsText(Constants.EmailValidationMsg);
            ShowsText(PasswordMsg);

            Screen.Type("Email Address", DemoEmail);
            Screen.Type("Password", "Wrong@1234");
            Screen.Tap("Login");
            // The wrong password is refused: the login page stays and no session is saved.
            Toasted("Invalid email or password");
            Assert.IsType<LoginPage>(Top);
            Assert.Equal("", Session);

            // Only the password is retyped; the email field keeps DemoEmail from the previous
            // attempt.
            Screen.Type("Password", DemoPassword);
            Screen.Tap("Login");
            Shows<HomePage>();
            // App.Token must belong to the demo user in the backend, which ties the token to this
            // login.
            Assert.Equal(DemoEmail, Store.UserForToken(App.Token).EmailAddress);
            Assert.Contains(DemoEmail, Session);
        }

        /// <summary>
        /// demo@gartetia lacks a full domain; demo@1234 differs from the valid Demo@1234 only in
        /// having no uppercase letter; empty fields fail both checks.
        /// </summary>
        [Theory]
        [InlineData("demo@gartetia", DemoPassword, true, false)]
        [InlineData(DemoEmail, "demo@1234", false, true)]
        [InlineData("", "", true, true)]
        public void LoginChecksTheEmailAndPasswordFormatBeforeAsking(string email, string password, bool badEmail, bool badPassword)
        {
            SignInByEmail(email, password);

            Toasted(Constants.AllFieldsValidationMsg);
            Assert.Equal(badEmail, Shown(Constants.EmailValidationMsg));
            Assert.Equal(badPassword, Shown(PasswordMsg));
            Assert.IsType<LoginPage>(Top);
            // App.Token keeps the empty value the constructor set, since no login succeeded.
            Assert.Equal("", App.Token);
        }

        // ---- 2. Register

        private static void FillRegister(string name, string phone, string email, string password, string referral = null)
        {
            // Also asserts that no validation message shows before anything is typed; the referral
            // field is typed only when a code is given.
            Launch();
            Shows<LoginPage>();
            Screen.Tap("Don't have an account? Sign Up");
            Shows<RegisterPage>();
            Assert.Empty(Screen.Texts().Intersect(new[] { Constants.PhoneNoValidationMsg, Constants.PasswordValMsg }));
            Screen.Type("Full Name", name);
            Screen.Type("Phone Number", phone);
            Screen.Type("Email Address", email);
            Screen.Type("Create Password", password);
            if (referral != null)
            {
                Screen.Type("Referral Code (optional)", referral);
            }
        }

        [Fact]
        public void RegisterShowsThePasswordFormatAndSignsUpANewPerson()
        {
            // secret12 has no uppercase letter or symbol, so the first Sign Up fails the password
            // rule; the info button opens a popup that explains the rule, and close returns to the
            // form.
            FillRegister("Priya Nair", "9123456789", "priya@example.com", "secret12", "DEMO2024");
            Screen.Tap("Sign Up");
            Toasted(Constants.AllFieldsValidationMsg);
            ShowsText(Constants.PasswordValMsg);
            Screen.Press("info.png");
            Shows<ChnagePasswordValidationPopup>();
            ShowsText("Passwords must have at least one uppercase('A'-'Z')");
            Screen.Press("close");
            Shows<RegisterPage>();

            // Only the password is retyped; the other fields, the referral code too, keep their
            // values and must be stored on the new user.
            Screen.Type("Create Password", "Secret@123");
            Screen.Tap("Sign Up");

            Shows<HomePage>();
            var user = Store.UserForToken(App.Token);
            Assert.Equal(("Priya Nair", "priya@example.com", "9123456789", "DEMO2024"), (user.FullName, user.EmailAddress, user.PhoneNumber, user.ReferredBy));
            Assert.Contains("priya@example.com", Session);
        }

        [Fact]
        public void RegisterTakesAnEmailAndPasswordPastedOverARefusedOne()
        {
            FillRegister("Priya", "9123456789", "", "secret12");
            Screen.Tap("Sign Up");
            Toasted(Constants.AllFieldsValidationMsg);
            ShowsText(Constants.EmailValidationMsg);

            // Entry.Text is set directly on the main thread, as a paste would set it, and the
            // sign-up must still take these values.
            OnPhone(() => Screen.Find<Entry>("Email Address").Text = "priya@example.com");
            OnPhone(() => Screen.Find<Entry>("Create Password").Text = "Secret@123");
            Screen.Tap("Sign Up");

            Shows<HomePage>();
            Assert.Equal("priya@example.com", Store.UserForToken(App.Token).EmailAddress);
        }

        /// <summary>
        /// Each case breaks one field: a three-letter name, a nine-digit phone, an email without a
        /// full domain and a password with no uppercase letter.
        /// </summary>
        [Theory]
        [InlineData("Ann", "9123456789", "priya@example.com", "Secret@123", Constants.FullNameValidationMsg)]
        [InlineData("Priya", "912345678", "priya@example.com", "Secret@123", Constants.PhoneNoValidationMsg)]
        [InlineData("Priya", "9123456789", "priya@example", "Secret@123", Constants.EmailValidationMsg)]
        [InlineData("Priya", "9123456789", "priya@example.com", "secret@123", Constants.PasswordValMsg)]
        public void RegisterChecksEachField(string name, string phone, string email, string password, string message)
        {
            FillRegister(name, phone, email, password);

            Screen.Tap("Sign Up");

            Toasted(Constants.AllFieldsValidationMsg);
            ShowsText(message);
            Assert.IsType<RegisterPage>(Top);
            // Assert.Null shows that no account was created for the email.
            Assert.Null(Store.FindByEmail(email));
        }

        [Theory]
        [InlineData(DemoEmail, null, "This email address is already registered")]
        [InlineData("priya@example.com", "NOSUCH1", "Invalid referral code")]
        public void RegisterShowsTheServersRefusal(string email, string referral, string message)
        {
            // The user count is read before the attempt, so a refused sign-up must leave it
            // unchanged.
            int users = Store.Users.Count;
            FillRegister("Priya", "9123456789", email, "Secret@123", referral);

            Screen.Tap("Sign Up");

            Toasted(message);
            Assert.IsType<RegisterPage>(Top);
            Assert.Equal(users, Store.Users.Count);
            Assert.Equal("", Session);
        }

        // ---- 3. Forgot password

        private void AskResetCode(string email)
        {
            Launch();
            Shows<LoginPage>();
            Screen.Tap("Forgot Password?");
            Shows<ForgotPasswordPage>();
            Screen.Type("Email Address", email);
            Screen.Tap("Reset");
        }

        [Fact]
        public void ForgotPasswordSetsANewPasswordWithTheMailedCode()
        {
            AskResetCode(DemoEmail);
            // The code is read from the backend Store, which keeps the last reset code it sent.
            Toasted("A code to reset your password was sent to " + DemoEmail);
            ShowsText("Verify");

            Screen.Type("Code", Store.LastResetCode);
            Screen.Type("New Password", "Fresh@5678");
            Screen.Type("Confirm Password", "Fresh@5678");
            Screen.Tap("Verify");
            Toasted("Your password has been reset");
            Shows<LoginPage>();

            // The old password must now be refused and the new one accepted.
            Screen.Type("Email Address", DemoEmail);
            Screen.Type("Password", DemoPassword);
            Screen.Tap("Login");
            Toasted("Invalid email or password");
            Screen.Type("Password", "Fresh@5678");
            Screen.Tap("Login");
            Shows<HomePage>();
        }

        [Fact]
        public void ForgotPasswordRefusesAnUnknownEmailAMismatchAndAWrongCode()
        {
            // An unknown email is refused, the page stays on its Reset step and no code is
            // created.
            AskResetCode("nobody@example.com");
            Toasted("No account is registered with this email address");
            Assert.True(Shown("Reset"));
            Assert.Null(Store.LastResetCode);

            Screen.Type("Email Address", DemoEmail);
            Screen.Tap("Reset");
            ShowsText("Verify");
            // The confirmation differs by one character, so the match check fails with the
            // all-fields toast before the code is looked at.
            Screen.Type("Code", "000000");
            Screen.Type("New Password", "Fresh@5678");
            Screen.Type("Confirm Password", "Fresh@567");
            Screen.Tap("Verify");
            Toasted(Constants.AllFieldsValidationMsg);
            ShowsText(Constants.MatchingPasswordMsg);

            // Once the passwords match, the typed code is refused as invalid, the page stays and
            // the stored password is unchanged.
            Screen.Type("Confirm Password", "Fresh@5678");
            Screen.Tap("Verify");
            Toasted("Invalid code");
            Assert.IsType<ForgotPasswordPage>(Top);
            Assert.Equal(DemoPassword, Store.FindByEmail(DemoEmail).Password);
        }

        // ---- 4. Login with OTP

        private static AutoFillEntryControl AskOtp()
        {
            Launch();
            Shows<LoginPage>();
            Screen.Tap("phone");
            Shows<LoginWithOtpPage>();
            Screen.Type("Phone Number", "9876543210");
            Screen.Tap("Continue");
            ShowsText("Enter the code sent to your phone");
            return Screen.Find<AutoFillEntryControl>();
        }

        [Fact]
        public void OtpLoginFillsTheCodeFromTheSmsAndOpensTheDashboard()
        {
            var code = AskOtp();

            // A message with the app's keyword must fill the four digits into the code entry; the
            // next test sends one without the keyword.
            Assert.True(Android.App.Phone.ReceiveSms("GarteTia Generated OTP 4821"));
            Until(() => code.Text == "4821", "the code from the SMS");
            Screen.Tap("Verify and create account");

            Shows<HomePage>();
        }

        [Fact]
        public void OtpSmsWithoutTheKeywordFillsNothing()
        {
            var code = AskOtp();

            Assert.True(Android.App.Phone.ReceiveSms("Your bank code is 4821"));
            Screen.Tap("Verify and create account");

            // The entry stays empty and the page stays, so verifying without a code does nothing.
            Assert.True(string.IsNullOrEmpty(code.Text));
            Assert.IsType<LoginWithOtpPage>(Top);
        }

        // ---- 5. Facebook, Google and Apple

        [Fact]
        public void FacebookSignsInAKnownAccountStraightToTheDashboard()
        {
            // The account the Facebook sign-in returns is set before launch; its email belongs to
            // the demo user, so no extra details are asked for.
            Plugin.FacebookClient.Phone.Account = new FacebookAccount { Id = "fb-1", FirstName = "Demo", LastName = "User", Email = DemoEmail };
            Launch();
            Shows<LoginPage>();

            Screen.Tap("Fb.png");

            Shows<HomePage>();
            Assert.Equal(DemoEmail, Store.UserForToken(App.Token).EmailAddress);
        }

        [Fact]
        public void FacebookAsksANewAccountWithoutEmailForPhoneAndEmailThenSignsIn()
        {
            // No email is given, so the phone-number page asks for both a phone number and an
            // email.
            Plugin.FacebookClient.Phone.Account = new FacebookAccount { Id = "fb-2", FirstName = "Nora", LastName = "Lind", PictureUrl = Server.BaseUrl(Backend) + "avatar.png" };
            Launch();
            Shows<LoginPage>();
            Screen.Tap("Fb.png");
            Shows<PhoneNumberRequestPage>();

            // 12345 is too short and the email is empty, so both messages must show.
            Screen.Type("Enter Phone Number", "12345");
            Screen.Tap("Register");
            ShowsText("Please enter valid phone number");
            ShowsText("Please enter your valid email");

            Screen.Type("Enter Phone Number", "9123456780");
            Screen.Type("Enter Email", "nora@example.com");
            Screen.Tap("Register");

            Shows<HomePage>();
            var user = Store.UserForToken(App.Token);
            Assert.Equal(("Nora Lind", "nora@example.com", "9123456780", "Facebook"), (user.FullName, user.EmailAddress, user.PhoneNumber, user.LoginType));
            // UserImage must be filled from the account's PictureUrl on the backend.
            Assert.NotEmpty(user.UserImage);
        }

        [Fact]
        public void GoogleAsksANewAccountOnlyForItsPhoneNumberThenSignsIn()
        {
            // Google supplies an email, so the phone-number page must show only the phone field.
            Plugin.GoogleClient.Phone.Account = new GoogleUser
            {
                Id = "g-1", Name = "Omar Haddad", GivenName = "Omar", Email = "omar@example.com",
                Picture = new Uri(Server.BaseUrl(Backend) + "avatar.png")
            };
            Launch();
            Shows<LoginPage>();
            Screen.Tap("GoogleIcon.png");
            Shows<PhoneNumberRequestPage>();
            Assert.False(Shown("Enter Email"));

            Screen.Type("Enter Phone Number", "9123456781");
            Screen.Tap("Register");

            Shows<HomePage>();
            var user = Store.UserForToken(App.Token);
            Assert.Equal(("omar@example.com", "9123456781", "Google"), (user.EmailAddress, user.PhoneNumber, user.LoginType));
        }

        /// <summary>
        /// The constructor cleared both accounts, so the sign-in reports a cancel in a dialog and
        /// no session is saved.
        /// </summary>
        [Theory]
        [InlineData("Fb.png", "Facebook Auth: Canceled")]
        [InlineData("GoogleIcon.png", "Google Auth: Canceled")]
        public void ACancelledSocialSignInSaysSo(string button, string message)
        {
            Launch();
            Shows<LoginPage>();

            Screen.Tap(button);

            Until(() => Android.App.Phone.Dialogs.Any(d => d.Contains(message)), message);
            Assert.IsType<LoginPage>(Top);
            Assert.Equal("", Session);
        }

        [Fact]
        public void AppleIsHiddenOnAndroidAndSignsInWhereAHeadRegistersIt()
        {
            Launch();
            Shows<LoginPage>();
            // With no IAppleSignIn registered, as on the Android head, no apple image is shown.
            Assert.DoesNotContain(Screen.Visible().OfType<Image>(), i => (i.Source as FileImageSource)?.File == "apple");

            // Registering the service and relaunching shows the button; the first tap has no
            // AppleSignIn.Phone.Account and is cancelled, the second signs in as the demo user.
            DependencyService.Register<IAppleSignIn, AppleSignInService>();
            try
            {
                Launch();
                Shows<LoginPage>();
                Screen.Tap("apple");
                Toasted("Apple sign-in was canceled");

                AppleSignIn.Phone.Account = new AppleAccount { Name = "Demo", LastName = "User", Email = DemoEmail };
                Screen.Tap("apple");
                Shows<HomePage>();
                Assert.Equal(DemoEmail, Store.UserForToken(App.Token).EmailAddress);
            }
            finally
            {
                AppleSignIn.Phone.Account = null;
                // The Android head registers no Apple sign-in: take the registration back for the other tests.
                foreach (var field in new[] { "DependencyImplementations", "DependencyTypes" })
                {
                    // The registration is removed by reflection from DependencyService's private
                    // static stores; the as-casts let one loop handle both the dictionary and the
                    // list field.
                    var store = typeof(DependencyService).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    (store as IDictionary)?.Remove(typeof(IAppleSignIn));
                    (store as IList)?.Remove(typeof(IAppleSignIn));
                }
            }
        }

        // ---- 6. Guest

        [Fact]
        public void AGuestSeesTheDashboardWithoutCoinsAndASignInViewOnPersonalPages()
        {
            Launch();
            Shows<LoginPage>();
            // The guest menu must show Guest and no coin balance.
            Screen.Tap("Continue as guest");
            Shows<HomePage>();

            Screen.Press("menu.png");
            Assert.DoesNotContain(Screen.Texts(), t => t.StartsWith("Earned coins"));
            Assert.Contains("Guest", Screen.Texts());
            // Each personal page must open as itself and show the not-signed-in message; the menu
            // is reopened before the next entry.
            foreach (var (item, page) in new[] { ("My Profile", typeof(MyProfilePage)), ("Rewards", typeof(RewardsPage)),
                ("Notifications", typeof(NotificationPage)), ("Affiliate", typeof(AffiliatePage)), ("My Tasks", typeof(MyTasks)) })
            {
                Screen.Tap(item);
                Until(() => Top.GetType() == page && Shown(NotSignedIn), item + "'s sign-in view");
                Screen.Press("menu.png");
            }

            // The Sign In button on that view must lead back to LoginPage.
            Screen.Tap("My Profile");
            Until(() => Shown("Sign In"));
            Screen.Tap("Sign In");
            Shows<LoginPage>();
        }

        // ---- 7. Logout

        [Fact]
        public void LogoutAsksFirstThenClearsTheSessionAndOpensLogin()
        {
            SignInByEmail();
            Shows<HomePage>();

            // The queued No answers the logout question: exactly one dialog is recorded, HomePage
            // stays and the session survives.
            Android.App.Phone.DialogAnswers.Enqueue("No");
            Screen.Press("menu.png");
            Screen.Tap("Logout");
            Until(() => Android.App.Phone.Dialogs.Count == 1, "the logout question");
            Assert.Contains("Are you sure you want to logout?", Android.App.Phone.Dialogs[0]);
            Assert.IsType<HomePage>(Top);
            Assert.Contains(DemoEmail, Session);

            // Yes must clear both saved keys and return to LoginPage.
            Android.App.Phone.DialogAnswers.Enqueue("Yes");
            Screen.Press("menu.png");
            Screen.Tap("Logout");

            Shows<LoginPage>();
            Assert.Equal("", Session);
            Assert.Equal("", Preferences.Get("LoginUserInfo", ""));
        }
    }
}
