/*
 * Shows the signed-in user's notification list, or only the guest view when App.Token is empty at
 * construction. For a signed-in user the constructor starts LoadNotifications, and the refresh
 * command runs the same load again. LoadNotifications fetches the list, converts the reply and
 * refills NotificationLists in place. While a load runs, the shimmer shows and the empty-list text
 * is hidden, and every failure path leaves the previous list untouched.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Windows.Input;
using GarteTia.ConstantHelper;
using GarteTia.Model;
using GarteTia.Services.ApiService;
using Xamarin.Forms;

namespace GarteTia.ViewModel
{
    /// <summary>
    /// View model for the signed-in user's notifications; guests get the guest view.
    /// </summary>
    public class NotificationPageViewModel : BaseViewModel
    {
        #region Private Properties
        private bool _isEmptyNotificationVisible;
        private bool _isGuestViewVisible;
        private bool _isListRefreshing;
        #endregion

        #region Public Properties
        /// <summary>
        /// Never replaced, only cleared and refilled, so a view bound to it keeps the same
        /// collection.
        /// </summary>
        public ObservableCollection<NotificationItem> NotificationLists { get; } = new ObservableCollection<NotificationItem>();

        public bool IsEmptyNotificationVisible
        {
            get => _isEmptyNotificationVisible;
            set
            {
                _isEmptyNotificationVisible = value;
                OnPropertyChanged(nameof(IsEmptyNotificationVisible));
            }
        }

        public bool IsGuestViewVisible
        {
            get => _isGuestViewVisible;
            set
            {
                _isGuestViewVisible = value;
                OnPropertyChanged(nameof(IsGuestViewVisible));
            }
        }

        public bool IsListRefreshing
        {
            get => _isListRefreshing;
            set
            {
                _isListRefreshing = value;
                OnPropertyChanged(nameof(IsListRefreshing));
            }
        }
        #endregion

        #region Constructors
        public NotificationPageViewModel()
        {
            // Nothing in this class checks App.Token again, so a token that appears later neither
            // hides the guest view nor starts a load.
            IsGuestViewVisible = string.IsNullOrEmpty(App.Token);
            if (!IsGuestViewVisible)
            {
                LoadNotifications();
            }
        }
        #endregion

        #region Commands
        public ICommand RefreshNotificationListCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Stops the refresh indicator at once; the load then shows progress through
                    // the shimmer instead.
                    IsListRefreshing = false;
                    LoadNotifications();
                });
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Replaces the list with the server's notifications; the empty text shows only when the
        /// call succeeded with none.
        /// </summary>
        private async void LoadNotifications()
        {
            // LoadNotifications is async void and neither caller awaits it, so every exception
            // must be caught here. The finally hides the shimmer on every path.
            try
            {
                IsShimmerViewVisible = true;
                // Hidden during the load so the empty text never shows beside the shimmer.
                IsEmptyNotificationVisible = false;
                var response = await Api_Service.CallApi(HttpMethod.Get, Constants.NotificationListUrl, null, true);
                if (!response.Success)
                {
                    ShowToast(response.Error);
                    return;
                }
                var notifications = Api_Service.ConvertResult<NotificationListResponseModel>(response.Result);
                if (notifications == null)
                {
                    // A reply that cannot be converted ends the load here, with no toast from this
                    // method.
                    return;
                }
                if (!notifications.Success)
                {
                    ShowToast(notifications.Message);
                    return;
                }
                // Cleared only after a successful reply, so a failed load keeps the items already
                // shown.
                NotificationLists.Clear();
                // Null Data counts as no notifications: the list ends empty and the empty text
                // shows.
                if (notifications.Data != null)
                {
                    foreach (var notification in notifications.Data)
                    {
                        NotificationLists.Add(notification);
                    }
                }
                IsEmptyNotificationVisible = NotificationLists.Count == 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                IsShimmerViewVisible = false;
            }
        }
        #endregion
    }
}
