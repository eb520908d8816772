/*
 * Gives every page view model property-change notification, loader and toast helpers, shared
 * commands and lazy access to the saved user profile. Subclasses raise PropertyChanged through
 * OnPropertyChanged from their setters. LoginUser reads the "LoginUserInfo" preference on its
 * first access and keeps the result for the view model's lifetime. A profile saved afterwards is
 * seen only by instances that have not read it yet.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Acr.UserDialogs;
using GarteTia.Model;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GarteTia.ViewModel
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        #region Private Properties
        private UserProfileModel _loginUser;
        private bool _isShimmerViewVisible;
        private bool _isCoinVisible;
        #endregion

        #region Public Properties
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The signed-in user saved under "LoginUserInfo", read once; an empty profile for a guest.
        /// </summary>
        public UserProfileModel LoginUser
        {
            get
            {
                // ReadLoginUser returns an empty profile rather than null, so the preference is
                // read at most once per instance.
                if (_loginUser == null)
                {
                    _loginUser = ReadLoginUser();
                }
                return _loginUser;
            }
        }

        public bool IsShimmerViewVisible
        {
            get => _isShimmerViewVisible;
            set
            {
                _isShimmerViewVisible = value;
                OnPropertyChanged(nameof(IsShimmerViewVisible));
            }
        }

        public bool IsCoinVisible
        {
            get => _isCoinVisible;
            set
            {
                _isCoinVisible = value;
                OnPropertyChanged(nameof(IsCoinVisible));
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Asks the dashboard to show the home page.
        /// </summary>
        public ICommand CmdNavigateToHome => new Command(() =>
        {
            // Sends a string message named "NavigateHomePage" with "Home" as the sender; whoever
            // subscribes to that pair does the navigation, and nothing happens when no one does.
            MessagingCenter.Send<string>("Home", "NavigateHomePage");
        });

        public ICommand BackCommand => new Command(async () =>
        {
            try
            {
                // The command's lambda is not awaited by its caller, so any error from the pop is
                // caught and logged here.
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        });
        #endregion

        #region Methods
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void ShowToast(string message)
        {
            UserDialogs.Instance.Toast(message);
        }

        protected void ShowLoader()
        {
            // An empty title shows the spinner without text; each ShowLoader needs a matching
            // HideLoader, which the callers put in finally blocks.
            UserDialogs.Instance.ShowLoading("");
        }

        protected void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }

        private static UserProfileModel ReadLoginUser()
        {
            try
            {
                var profile = Preferences.Get("LoginUserInfo", "");
                if (!string.IsNullOrEmpty(profile))
                {
                    // A stored JSON null deserializes to null, hence the fallback; malformed JSON
                    // throws and is logged.
                    return JsonConvert.DeserializeObject<UserProfileModel>(profile) ?? new UserProfileModel();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            // Reached when the preference is empty or could not be read, so callers always get a
            // profile.
            return new UserProfileModel();
        }
        #endregion
    }
}
