/*
 * Sets up the app at launch: it initializes the UI libraries, forces the light theme, picks the
 * start page from saved preferences and starts push notifications. The constructor loads the saved
 * login token into the static Token and registers notificationOpened, which reloads that token and
 * rebuilds the dashboard when a notification is tapped. GetToken is not awaited, so DeviceToken
 * stays null until the push service returns its ids.
 */
using GarteTia.CustomControl;
using GarteTia.Interface;
using GarteTia.Model;
using GarteTia.Services;
using GarteTia.Views;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using DLToolkit.Forms.Controls;
using FFImageLoading;
using FFImageLoading.Config;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms;
using XF.Material.Forms.UI;

namespace GarteTia
{
    public partial class App : Application
    {
        /// <summary>
        /// These static fields are app-wide state shared with other pages; this class never sets
        /// ScreenHeight, ScreenWidth, MultiPicker or ImageList.
        /// </summary>
        public static int ScreenHeight;
        public static int ScreenWidth;
        public static IMultiMediaPickerService MultiPicker;
        public static List<byte[]> ImageList = new List<byte[]>();
        public static string DeviceToken;
        public static string Token = string.Empty;

        public App()
        {
            InitializeComponent();

            Material.Init(this);
            FlowListView.Init();
            Current.UserAppTheme = OSAppTheme.Light;

            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IStatusBarStyleManager>().SetColoredStatusBar("#5CDB94");
            }

            // Any non-empty "UserData" preference counts as signed in and opens the dashboard
            // instead of the login page.
            if (!string.IsNullOrEmpty(Preferences.Get("UserData", "")))
            {
                // The null-conditional keeps Token empty when the profile deserializes to null.
                Token = JsonConvert.DeserializeObject<UserProfileModel>(Preferences.Get("LoginUserInfo", ""))?.Token ?? string.Empty;
                MainPage = new NavigationPage(new DashboardPage());
            }
            else
            {
                MainPage = new NavigationPage(new LoginPage());
            }

            OneSignal.Current.SetLogLevel(LOG_LEVEL.VERBOSE, LOG_LEVEL.NONE);
            // Auto-prompting is turned off, and notifications that arrive while the app is in
            // front still show as system notifications.
            OneSignal.Current.StartInit("YOUR-ONESIGNAL-APP-ID").Settings(new Dictionary<string, bool>() {
                {"kOSSettingsKeyAutoPrompt",false },
                {"kOSSettingsKeyInAppLaunchURL",false }
            }).HandleNotificationOpened(notificationOpened).InFocusDisplaying(OSInFocusDisplayOption.Notification).EndInit();
            OneSignal.Current.RegisterForPushNotifications();
            GetToken();
        }

        void notificationOpened(OSNotificationOpenedResult result)
        {
            try
            {
                var profile = Preferences.Get("LoginUserInfo", "");

                if (!string.IsNullOrEmpty(profile))
                {
                    Token = JsonConvert.DeserializeObject<UserProfileModel>(profile).Token;
                }

                // A notification titled "Task" opens the dashboard with 1, and any other title
                // opens it with 0.
                if (result.notification.payload.title == "Task")
                {
                    MainPage = new NavigationPage(new DashboardPage(1));
                }
                else
                {
                    MainPage = new NavigationPage(new DashboardPage(0));
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the current page stays.
                Console.WriteLine(ex.Message);
            }
        }

        private async void GetToken()
        {
            try
            {
                var result = await OneSignal.Current.IdsAvailableAsync();
                // A null result sets DeviceToken to empty rather than leaving it null.
                if (result == null)
                {
                    DeviceToken = string.Empty;
                    return;
                }
                DeviceToken = result.PlayerId.ToString();

            }
            catch (Exception) { }
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

    }
}
