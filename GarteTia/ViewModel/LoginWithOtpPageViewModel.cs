/*
 * Backs the OTP login screen. SendOtpCommand starts listening for an incoming SMS and shows the
 * OTP entry view. The constructor subscribes to Events.OnReceiveOTP, so any code delivered there
 * is copied into OtpCode. CreateAccountCommand moves on to the dashboard once a code is present.
 */
using System;
using System.Windows.Input;
using GarteTia.Enums;
using GarteTia.Services;
using GarteTia.Utility;
using GarteTia.Views;
using Xamarin.Forms;

namespace GarteTia.ViewModel
{
    public class LoginWithOtpPageViewModel : BaseViewModel
    {
        #region Private Properties
        private string _otpCode;
        private bool _isOtpViewVisible;
        private bool _isPhoneNoValid;
        private string _phoneNo;
        #endregion

        #region Public Properties
        public string OtpCode
        {
            get => _otpCode;
            set
            {
                _otpCode = value;
                OnPropertyChanged(nameof(OtpCode));
            }
        }
        public bool IsOtpViewVisible
        {
            get => _isOtpViewVisible;
            set
            {
                _isOtpViewVisible = value;
                OnPropertyChanged(nameof(IsOtpViewVisible));
            }
        }
        public bool IsPhoneNoValid
        {
            get => _isPhoneNoValid;
            set
            {
                _isPhoneNoValid = value;
                OnPropertyChanged(nameof(IsPhoneNoValid));
            }
        }

        public string PhoneNo
        {
            get => _phoneNo;
            set
            {
                _phoneNo = value;
                OnPropertyChanged(nameof(PhoneNo));
            }
        }


        #endregion

        #region Constructor
        public LoginWithOtpPageViewModel()
        {
            IsPhoneNoValid = false;
            IsOtpViewVisible = false;
            // The subscription is tied to this instance; a received code fills OtpCode, so the
            // bound field shows it without typing.
            Utilities.Subscribe<string>(this, Events.OnReceiveOTP, (code) =>
            {
                OtpCode = code;
            });
        }
        #endregion

        #region Commands
        public ICommand CreateAccountCommand
        {
            get
            {
                return new Command(() =>
                {
                    CreateAccount();
                });
            }
        }

        public ICommand SendOtpCommand
        {
            get
            {
                return new Command(() =>
                {
                    SendOtp();
                });
            }
        }
        #endregion

        #region Methods
        private void SendOtp()
        {
            // Each tap starts the SMS listener again and then reveals the entry view.
            Services.ListenToSmsService.ListenToSmsRetriever();
            IsOtpViewVisible = true;
        }

        /// <summary>
        /// Pushes DashboardPage onto the current stack when OtpCode is non-empty, whether it was
        /// typed or received; a null or empty code leaves the page unchanged. async void, so the
        /// command does not await the navigation.
        /// </summary>
        private async void CreateAccount()
        {
            if (!string.IsNullOrEmpty(OtpCode))
            {
                await Application.Current.MainPage.Navigation.PushAsync(new DashboardPage());
            }
        }

        #endregion
    }
}
