/*
 * Shows the signed-in user's referral code and copies it on request. The constructor decides once,
 * from App.Token, whether the guest view shows. Only a signed-in user gets ReferralCode from the
 * saved profile in LoginUser. The copy command writes the code to the clipboard and then opens a
 * SuccessView popup that shows it.
 */
using System;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using GarteTia.CustomControl;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GarteTia.ViewModel
{
    /// <summary>
    /// View model for the referral page: the signed-in user's referral code, copied on tap.
    /// </summary>
    public class AffiliatePageViewModel : BaseViewModel
    {
        #region Private Properties
        private string _referralCode;
        private bool _isGuestViewVisible;
        #endregion

        #region Public Properties
        public string ReferralCode
        {
            get => _referralCode;
            set
            {
                _referralCode = value;
                OnPropertyChanged(nameof(ReferralCode));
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
        #endregion

        #region Constructors
        public AffiliatePageViewModel()
        {
            // A null or empty token counts as a guest, and a guest's ReferralCode stays null.
            IsGuestViewVisible = string.IsNullOrEmpty(App.Token);
            if (!IsGuestViewVisible)
            {
                // LoginUser reads the saved profile on first use; a missing or unreadable profile
                // yields an empty one, so the code is null and copying does nothing.
                ReferralCode = LoginUser.ReferralCode;
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Puts the code on the clipboard and says so in a popup.
        /// </summary>
        public ICommand ReferalCodeCopyCommand
        {
            get
            {
                // A new Command is built on each get; its async lambda runs without being awaited,
                // so errors are caught here and only logged.
                return new Command(async () =>
                {
                    try
                    {
                        if (string.IsNullOrEmpty(ReferralCode))
                        {
                            return;
                        }
                        await Clipboard.SetTextAsync(ReferralCode);
                        // The popup is pushed only after the clipboard write has finished; a
                        // failure in either step is logged and no popup shows.
                        await PopupNavigation.Instance.PushAsync(new SuccessView(ReferralCode));
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                });
            }
        }
        #endregion
    }
}
