/*
 * UI tests of the signed-in account pages: the flyout menu, push notifications, rewards and
 * claims, profile editing, password change, notifications, the referral code and About. Each test
 * signs in with the demo account through AppTest, opens a page from the flyout, acts on the screen
 * and then checks both what is shown and the backend Store. The helpers wait for the flyout to
 * open and close, for shimmer placeholders to go and for a list row with given text, because pages
 * render and load their data asynchronously.
 */
using System;
using System.Linq;
using FFImageLoading.Forms;
using GarteTia.ConstantHelper;
using GarteTia.CustomControl;
using GarteTia.Phone;
using GarteTia.Views;
using GarteTia.Views.DetailPages;
using GarteTia.Views.Popup;
using GarteTia.Views.Shimmer;
using GarteTiaApi;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace GarteTia.Tests
{
    public class AccountTests : AppTest
    {
        /// <summary>
        /// Badge colours the rewards and claims rows are expected to use, compared by value with
        /// each badge Frame's BackgroundColor.
        /// </summary>
        static readonly Color Blue = Color.FromHex("#05396B");
        static readonly Color Green = Color.FromHex("#5CDB94");
        static readonly Color Red = Color.FromHex("#F7414E");

        /// <summary>
        /// The dashboard is the current page of the app's NavigationPage and is read again on every
        /// use, because opening a push notification replaces it with a new instance.
        /// </summary>
        static DashboardPage Dashboard => (DashboardPage)((NavigationPage)Application.Current.MainPage).CurrentPage;

        /// <summary>
        /// SignInByEmail only submits the form, so this also waits for HomePage before the test
        /// goes on.
        /// </summary>
        void SignedIn()
        {
            SignInByEmail();
            Shows<HomePage>();
        }

        /// <summary>
        /// Waits for the flyout to be on top before tapping and for it to close afterwards, so the
        /// next step sees the opened page and not the menu.
        /// </summary>
        static void Open(string entry)
        {
            Screen.Press("menu.png");
            Until(() => Top == Dashboard.Flyout, "the flyout");
            Screen.Tap(entry);
            Until(() => !Dashboard.IsPresented, "the flyout to close");
        }

        static void Loaded()
        {
            // Rewards and Notifications show shimmer placeholders while loading; the page counts
            // as loaded once none of them is visible.
            Until(() => !Screen.Visible().Any(e => e is RewardShimmerView || e is NotificationPageShimmer), "the page to load");
        }

        /// <summary>
        /// Polls the ListView's templated cells until one contains the text, since rows appear only
        /// after the list's data arrives; the first matching row is returned.
        /// </summary>
        static ViewCell Row(string text)
        {
            var rows = ((ITemplatedItemsView<Cell>)Screen.Find<ListView>()).TemplatedItems;
            ViewCell row = null;
            Until(() => (row = rows.OfType<ViewCell>().FirstOrDefault(c => Screen.Texts(c).Contains(text))) != null, "the row " + text);
            return row;
        }

        static Frame Badge(ViewCell row)
        {
            // A row's badge is the only Frame in it with a gesture recognizer; Single throws if a
            // row has none or more than one.
            return Screen.Visible(row).OfType<Frame>().Single(f => f.GestureRecognizers.Count > 0);
        }

        [Fact]
        public void TheFlyoutShowsTheUserAndEachMenuEntryOpensItsPageUntilBack()
        {
            SignedIn();

            var flyout = Dashboard.Flyout;
            Assert.Contains("Demo User", Screen.Texts(flyout));
            // The flyout avatar must be loaded from the backend's Image/Files path for the demo
            // user's stored image.
            Assert.Equal(Server.BaseUrl(Backend) + "Image/Files/user-1.png",
                ((UriImageSource)Screen.Find<CachedImage>(root: flyout).Source).Uri.ToString());
            // The Android renderer is checked directly: the drawer's second child, the flyout
            // panel, must be 70% of a 1080-pixel width, 1080 * 70 / 100 = 756.
            var drawer = (Android.Views.ViewGroup)Xamarin.Forms.Platform.Android.Platform.GetRenderer(Dashboard).View;
            Assert.Equal("FlyoutPageCustomRenderer", drawer.GetType().Name);
            Assert.Equal(1080 * 70 / 100, drawer.GetChildAt(1).LayoutParameters.Width);

            // Each entry must open its own page, and Back must return to HomePage before the next
            // entry is tried, so a failure names the entry that broke.
            foreach (var (entry, page) in new[] { ("My Profile", typeof(MyProfilePage)), ("My Tasks", typeof(MyTasks)),
                ("Rewards", typeof(RewardsPage)), ("Affiliate", typeof(AffiliatePage)), ("Notifications", typeof(NotificationPage)),
                ("About", typeof(AboutPage)) })
            {
                Open(entry);
                Assert.IsType(page, Top);
                Android.App.Phone.Back();
                Shows<HomePage>();
            }
        }

        [Theory]
        [InlineData("Task", typeof(MyTasks))]
        [InlineData("Reward claimed", typeof(RewardsPage))]
        public void OpeningAPushNotificationOpensTheDashboardOnItsPage(string title, Type page)
        {
            SignedIn();
            var before = Dashboard;

            // The notification is opened on the main thread; afterwards a new DashboardPage
            // instance must be current, with the page matching the notification's title on top.
            OnPhone(() => Com.OneSignal.Phone.OpenNotification(title));

            Assert.NotSame(before, Dashboard);
            Assert.IsType(page, Top);
        }

        [Fact]
        public void RedeemingAnOfferSpendsThePointsAndRefreshesBothBalances()
        {
            SignedIn();
            Open("Rewards");
            Loaded();
            // The demo account starts with 250 points; redeeming the Paytm offer leaves 150, so
            // the offer costs 100.
            ShowsText("250");

            Screen.Tap(Screen.Find<Label>("Redeem Now", Row("Paytm Rs.50")));

            // The toast, the Store, the rewards page and the flyout must all agree on the new
            // balance of 150.
            Toasted("Reward claimed successfully");
            var user = Store.FindByEmail(DemoEmail);
            Assert.Equal(150, user.Points);
            // The new claim is appended last to the user's claims and starts as Pending.
            Assert.Equal(ClaimStatuses.Pending, user.Claims.Last().Status);
            ShowsText("150");
            Until(() => Screen.Texts(Dashboard.Flyout).Contains("Earned coins 150"), "the flyout's points");
        }

        [Fact]
        public void ARefusedRedeemSaysWhyAndLeavesTheClaimedListOpen()
        {
            SignedIn();
            Open("Rewards");
            Loaded();
            ShowsText("250");
            // Points drop to 50 in the backend only after the page has shown 250, so the app still
            // offers the redeem and the refusal comes from the server.
            Store.FindByEmail(DemoEmail).Points = 50;

            Screen.Tap(Screen.Find<Label>("Redeem Now", Row("Paytm Rs.50")));

            Toasted("You don't have enough points to redeem this reward");
            // After the refusal the Claimed tab must still open and list the seeded Pending claim.
            Screen.Tap("Claimed");
            Row("Pending");
        }

        [Fact]
        public void OffersAreRedeemableOnlyWhenThePointsCoverThemAndNotExpired()
        {
            // Points are set before sign-in so the page loads with them: 100 exactly covers the
            // Paytm offer that cost 100 in the redeem test, so an equal balance counts as enough,
            // while Amazon is disabled and Flipkart is shown as expired.
            Store.FindByEmail(DemoEmail).Points = 100;
            SignedIn();
            Open("Rewards");
            Loaded();

            foreach (var (title, status, colour, enabled) in new[] { ("Paytm Rs.50", "Redeem Now", Blue, true),
                ("Amazon Rs.500", "Redeem Now", Color.Gray, false), ("Flipkart Rs.100", "Expired", Color.Red, false) })
            {
                var badge = Badge(Row(title));
                Assert.Equal(status, Screen.Texts(badge).Single());
                Assert.Equal(colour, badge.BackgroundColor);
                Assert.Equal(enabled, badge.IsEnabled);
            }
        }

        [Fact]
        public void ClaimedListsEachClaimByStatusAndACancelledOneShowsItsReason()
        {
            SignedIn();
            Open("Rewards");
            Loaded();

            Screen.Tap("Claimed");

            // Only the Cancelled claim has a red badge, and only it carries the file.png icon that
            // opens its reason.
            var expected = new[] { ("Pending", Green), ("Active", Green), ("Cancelled", Red), ("Completed", Green), ("Expired", Green) };
            // Waits for exactly five rows, because the claims list fills in asynchronously after
            // the tab is tapped.
            Until(() => ((ITemplatedItemsView<Cell>)Screen.Find<ListView>()).TemplatedItems.Count == expected.Length, "the claims");
            var rows = ((ITemplatedItemsView<Cell>)Screen.Find<ListView>()).TemplatedItems.Cast<ViewCell>().ToList();
            Assert.Equal(expected, rows.Select(r => (Screen.Texts(Badge(r)).Single(), Badge(r).BackgroundColor)));
            Assert.Equal(new[] { false, false, true, false, false }, rows.Select(r => Screen.Visible(r).OfType<Image>().Any(i => ((FileImageSource)i.Source).File == "file.png")));

            // rows[2] is the Cancelled claim, in the order of expected.
            Screen.Tap(Screen.Visible(rows[2]).OfType<Image>().Single(i => ((FileImageSource)i.Source).File == "file.png"));

            Assert.IsType<RejectedRewardsInfoPopup>(Top);
            ShowsText("The Flipkart vouchers ran out; your points were returned.");
        }

        [Theory]
        [InlineData("Camera")]
        [InlineData("Gallery")]
        public void SavingTheProfileSendsThePhoneAndTheShrunkPhoto(string source)
        {
            SignedIn();
            Open("My Profile");
            ShowsText(DemoEmail);
            Screen.Tap("EDIT PROFILE");

            Screen.Type("Phone Number", "9123456780");
            // The photo the picker returns and the answer to the camera-or-gallery dialog are both
            // queued before the camera button asks for them.
            Xamarin.Essentials.Phone.NextPhoto = Jpeg(400, 300, 1);
            Android.App.Phone.DialogAnswers.Enqueue(source);
            Screen.Press("edit_camera");
            Until(() => Screen.Find<CachedImage>().Source is StreamImageSource, "the picked photo");
            Screen.Tap("Save Changes");

            Shows<SuccessMessagePopup>();
            ShowsText("Profile updated successfully");
            var user = Store.FindByEmail(DemoEmail);
            Assert.Equal("9123456780", user.PhoneNumber);
            // The saved image must be a PNG shrunk to 100x75, a quarter of each side of the
            // 400x300 photo, so its 4:3 ratio is kept.
            using (var saved = SKBitmap.Decode(Store.Image(user.UserImage)))
            {
                Assert.EndsWith(".png", user.UserImage);
                Assert.Equal((100, 75), (saved.Width, saved.Height));
            }
            // The flyout avatar must point at the new file name, which shows the flyout was
            // refreshed after the save.
            Assert.Equal(Server.BaseUrl(Backend) + "Image/Files/" + user.UserImage,
                ((UriImageSource)Screen.Find<CachedImage>(root: Dashboard.Flyout).Source).Uri.ToString());
            // The success popup must close without a tap, and the profile then returns to view
            // mode.
            Until(() => !(Top is SuccessMessagePopup), "the popup to close");
            ShowsText("EDIT PROFILE");
        }

        [Fact]
        public void APhoneThatIsNotTenDigitsShowsTheMessageAndIsNotSaved()
        {
            SignedIn();
            Open("My Profile");
            ShowsText(DemoEmail);
            Screen.Tap("EDIT PROFILE");

            // Five digits fail the ten-digit check, so the page stays in edit mode and the stored
            // number keeps its seeded value 9876543210.
            Screen.Type("Phone Number", "98765");
            Screen.Tap("Save Changes");

            Assert.Contains("Please enter a valid 10-digit phone number", Screen.Texts());
            Assert.Contains("Save Changes", Screen.Texts());
            Assert.Equal("9876543210", Store.FindByEmail(DemoEmail).PhoneNumber);
        }

        [Fact]
        public void AProfileSaveThatFailsSaysSoAndCanBeTriedAgain()
        {
            // With no stored user image the save depends on GARTETIA_AVATAR; the test points it at
            // a missing file for the first attempt and restores the previous value for the retry.
            Store.FindByEmail(DemoEmail).UserImage = "";
            SignedIn();
            Open("My Profile");
            ShowsText(DemoEmail);
            Screen.Tap("EDIT PROFILE");
            var avatar = Environment.GetEnvironmentVariable("GARTETIA_AVATAR");
            Environment.SetEnvironmentVariable("GARTETIA_AVATAR", Server.BaseUrl(Backend) + "missing.png");

            Screen.Type("Phone Number", "9123456780");
            Screen.Tap("Save Changes");
            // The failed save must leave the stored phone number unchanged; the retry then saves
            // the number typed before the failure.
            Toasted(Constants.SomethingWentWrongMsg);
            Assert.Equal("9876543210", Store.FindByEmail(DemoEmail).PhoneNumber);

            Environment.SetEnvironmentVariable("GARTETIA_AVATAR", avatar);
            Screen.Tap("Save Changes");
            ShowsText("Profile updated successfully");
            Assert.Equal("9123456780", Store.FindByEmail(DemoEmail).PhoneNumber);
        }

        [Fact]
        public void ChangingThePasswordNeedsTheRightOldOne()
        {
            SignedIn();
            Open("My Profile");
            ShowsText(DemoEmail);
            Screen.Tap("Change Password");
            Shows<ChangePasswordPage>();

            // A wrong old password is refused with a message, and the stored password must not
            // change.
            Screen.Type("Enter Old Password", "Wrong@1234");
            Screen.Type("Enter New Password", "Newpass@99");
            Screen.Type("Enter Confirm Password", "Newpass@99");
            Screen.Tap("Save");
            ShowsText("Please enter your correct current password");
            Assert.Equal(DemoPassword, Store.FindByEmail(DemoEmail).Password);

            // Only the old password is retyped; the new and confirm fields keep their values from
            // the first attempt.
            Screen.Type("Enter Old Password", DemoPassword);
            Screen.Tap("Save");

            Toasted("Password Updated");
            Assert.Equal("Newpass@99", Store.FindByEmail(DemoEmail).Password);
            Until(() => !(Top is ChangePasswordPage), "the popup to close");
        }

        /// <summary>
        /// The first case differs from a valid password only in having no uppercase letter; the
        /// second has a confirmation that differs in its last digit.
        /// </summary>
        [Theory]
        [InlineData(DemoPassword, "newpass@99", "newpass@99", "Password must have at least 8 characters, with an uppercase letter, a lowercase letter, a digit and one of !*@#$%^&+=")]
        [InlineData(DemoPassword, "Newpass@99", "Newpass@98", "Passwords do not match")]
        public void APasswordChangeThatBreaksARuleShowsItsMessageAndSendsNothing(string old, string password, string confirm, string message)
        {
            SignedIn();
            Open("My Profile");
            ShowsText(DemoEmail);
            Screen.Tap("Change Password");
            Shows<ChangePasswordPage>();

            Screen.Type("Enter Old Password", old);
            Screen.Type("Enter New Password", password);
            Screen.Type("Enter Confirm Password", confirm);
            Screen.Tap("Save");

            ShowsText(message);
            Assert.IsType<ChangePasswordPage>(Top);
            Assert.Equal(DemoPassword, Store.FindByEmail(DemoEmail).Password);
        }

        [Fact]
        public void NotificationsListTheUsersNotificationsAndRefreshToEmpty()
        {
            SignedIn();
            Open("Notifications");
            Loaded();

            // Row waits for the list to fill; there must then be three rows, with the second and
            // third starting with the rejection and approval titles.
            Row("New tasks New tasks were posted today. Take them before they expire!");
            var rows = ((ITemplatedItemsView<Cell>)Screen.Find<ListView>()).TemplatedItems.Select(c => Screen.Texts(c)[0]).ToList();
            Assert.Equal(3, rows.Count);
            Assert.StartsWith("Task rejected ", rows[1]);
            Assert.StartsWith("Task approved ", rows[2]);

            // The backend list is cleared and the ListView's RefreshCommand runs on the main
            // thread, so a refresh must reload the list and show the empty state.
            Store.FindByEmail(DemoEmail).Notifications.Clear();
            OnPhone(() => Screen.Find<ListView>().RefreshCommand.Execute(null));

            ShowsText("No Data");
            Assert.Empty(((ITemplatedItemsView<Cell>)Screen.Find<ListView>()).TemplatedItems);
        }

        [Fact]
        public void TheReferralCodeIsCopiedOnTapAndSharedWithTheShareText()
        {
            SignedIn();
            Open("Affiliate");

            // Tapping the code copies it to the clipboard and shows SuccessView over the page; ok
            // must return to AffiliatePage.
            Screen.Tap("DEMO2024");

            Assert.Equal("DEMO2024", Xamarin.Essentials.Phone.ClipboardText);
            Assert.IsType<SuccessView>(Top);
            ShowsText("DEMO2024 copied to clipboard");
            Screen.Tap("ok");
            Assert.IsType<AffiliatePage>(Top);

            // Shares is cleared first, so Assert.Single sees only the share from this tap.
            Xamarin.Essentials.Phone.Shares.Clear();
            Screen.Tap("Share");
            Assert.Contains("use my refer code (DEMO2024)", Assert.Single(Xamarin.Essentials.Phone.Shares));
        }

        [Fact]
        public void AboutOpensItsWebPage()
        {
            SignedIn();
            Open("About");

            Assert.Equal("https://www.company.example/gartetia/", ((UrlWebViewSource)Screen.Find<WebView>().Source).Url);
        }
    }
}
