/*
 * Hosts the app's flyout shell, a side menu plus a swappable Detail page. Each constructor picks
 * the first Detail page and registers MessagingCenter handlers. These handlers update the profile
 * header, refresh the reward points, or return to the home page. OnAppearing shows the coin
 * display and user data only when App.Token is non-empty. Menu taps close the flyout and put a new
 * page into Detail, and logout clears the stored preferences after the user confirms.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using GarteTia.ConstantHelper;
using GarteTia.Model;
using GarteTia.Services.ApiService;
using GarteTia.ViewModel;
using System;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views
{    
		[XamlCompilation( XamlCompilationOptions.Compile )]
	
	public partial class DashboardPage : FlyoutPage
    {
        /// <summary>
        /// Shared view model used as BindingContext; its LoginUser holds the profile shown in the
        /// header and is overwritten by the "DashboardProfile" message.
        /// </summary>
        BaseViewModel vm = new BaseViewModel();
        public DashboardPage()
        {
            
            
            InitializeComponent();
            
            this.BindingContext = vm;
            this.Detail = new Views.DetailPages.HomePage();
            Subscribe();

        }
        
        /// <summary>
        /// Maps the index to a start page: 1 opens MyTasks, 2 opens NotificationPage, and any other
        /// value (0, 3, negatives) falls through to RewardsPage.
        /// </summary>
        public DashboardPage(int tabIndex)
        {
            InitializeComponent();
            
            this.BindingContext = vm;
            if (tabIndex == 1)
            {
                this.Detail = new Views.DetailPages.MyTasks();
            }
            else if (tabIndex == 2)
            {
                this.Detail = new Views.DetailPages.NotificationPage();
            }
            else
            {
                this.Detail = new Views.DetailPages.RewardsPage();
            }
            
            Subscribe();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A non-empty token counts as signed in. Without one, LoadUserData is skipped, so only
            // the avatar is reset and the name label keeps its current text.
            if (!string.IsNullOrEmpty(App.Token))
            {
                LoadUserData();
                vm.IsCoinVisible = true;
            }
            else
            {
                vm.IsCoinVisible = false;
                profileImage.Source = "avatar";
            }

        }

        /// <summary>
        /// As an async void method it cannot be awaited, and exceptions are caught here. The label
        /// changes only when the call succeeds, so a failed result leaves the previous points
        /// shown.
        /// </summary>
        public async void LoadConis()
        {
            try
            {
                var result = await Api_Service.CallApi(HttpMethod.Get, Constants.GetReward);
                if (result.Success)
                {
                    var getEarning = Api_Service.ConvertResult<RewardListResponseModel>(result);
                    myRewardPoint.Text = getEarning.Result.Data.UserReward.ToString();                    
                }
                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        #region Dashboard_Method
        /// <summary>
        /// Each constructor calls this, so every DashboardPage instance registers its own handlers,
        /// keyed to that instance as subscriber.
        /// </summary>
        private void Subscribe()
        {
            try
            {
                MessagingCenter.Subscribe<UserProfileModel>(this, "DashboardProfile", async (sender) =>
                {
                    vm.LoginUser.PhoneNumber = sender.PhoneNumber;
                    vm.LoginUser.Email = sender.Email;
                    vm.LoginUser.Picture = sender.Picture;
                    profileImage.Source = vm.LoginUser.Picture;
                    vm.LoginUser.Name = sender.Name;
                    // The token carried by the message replaces App.Token, which switches the
                    // signed-in check in OnAppearing.
                    App.Token = sender.Token;
                    // Stores the merged LoginUser as JSON under the "LoginUserInfo" preference
                    // key.
                    Preferences.Set("LoginUserInfo", JsonConvert.SerializeObject(vm.LoginUser));
                });

                MessagingCenter.Subscribe<string>(this, "RewardPoints", async (sender) =>
                {
                    // LoadConis is not awaited, so LoadUserData runs before the reward request
                    // finishes.
                    LoadConis();
                    LoadUserData();
                });
                MessagingCenter.Subscribe<string>(this, "NavigateHomePage", async (sender) =>
                {
                    // Closes the flyout before swapping Detail, matching the menu tap handlers
                    // below.
                    this.IsPresented = false;
                    this.Detail = new Views.DetailPages.HomePage();
                });

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void LoadUserData()
        {
            try
            {                
                // A null or empty picture falls back to the "avatar" image resource.
                if (string.IsNullOrEmpty(vm.LoginUser.Picture))
                {
                    profileImage.Source = "avatar";
                }
                else
                {                    
                    profileImage.Source = vm.LoginUser.Picture;
                }
                userNamelbl.Text = vm.LoginUser.Name;
            }
            catch (Exception ex)
            {

                Console.WriteLine(ex.Message);
            }
        }

        #endregion
        /// <summary>
        /// Each tap builds a fresh page instance, so a detail page does not keep its state between
        /// visits.
        /// </summary>
        private void TaskPro_Tapped(object sender, EventArgs e)
        {
            this.IsPresented = false;
            this.Detail = new Views.DetailPages.HomePage();
        }

        private void MyProfile_Tapped(object sender, EventArgs e)
        {
            this.IsPresented = false;
            this.Detail = new Views.DetailPages.MyProfilePage();
        }

        private void MyTasks_Tapped(object sender, EventArgs e)
        {
            this.IsPresented = false;
            this.Detail = new Views.DetailPages.MyTasks();
        }

        private void Rewards_Tapped(object sender, EventArgs e)
        {
            this.IsPresented = false;
            this.Detail = new Views.DetailPages.RewardsPage();
        }

        private void Affiliate_Tapped(object sender, EventArgs e)
        {
            this.IsPresented = false;
            this.Detail = new Views.DetailPages.AffiliatePage();
        }

        private void Notification_Tapped(object sender, EventArgs e)
        {
            this.IsPresented = false;
            this.Detail = new Views.DetailPages.NotificationPage();
        }

        private void About_Tapped(object sender, EventArgs e)
        {
            this.IsPresented = false;
            this.Detail = new AboutPage();
        }

        private async void Logout_Tapped(object sender, EventArgs e)
        {
            try
            {
                this.IsPresented = false;
                // The flyout closes first, then the dialog asks for confirmation; choosing No
                // leaves the session untouched.
                var confirmResult = await UserDialogs.Instance.ConfirmAsync("Are you sure you want to logout?", "GarteTia", "Yes", "No");
                if (confirmResult)
                {
                    // Clear removes every stored preference, including LoginUserInfo, before the
                    // whole main page is replaced by a login page.
                    Preferences.Clear();
                    Application.Current.MainPage = new NavigationPage(new LoginPage());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Opens the profile page the same way as MyProfile_Tapped.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            this.IsPresented = false;
            this.Detail = new Views.DetailPages.MyProfilePage();
        }
    }
}
