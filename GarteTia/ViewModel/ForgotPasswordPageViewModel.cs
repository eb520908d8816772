/*
 * Runs a two-step password reset against the backend without a bearer token. ResetCommand checks
 * the e-mail field and calls SendResetCode, which posts the trimmed address and on success
 * switches to the code view. VerifyCommand runs ValidateReset and then ResetPassword, which posts
 * address, code and new password and pops the page when the server agrees. Both posts go through
 * Post, which shows the failure reason and returns null, and they share _isBusy so only one
 * request is out at a time. The field flags start true and the checks set them false.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using GarteTia.ConstantHelper;
using GarteTia.Model;
using GarteTia.Services.ApiService;
using Xamarin.Forms;

namespace GarteTia.ViewModel
{
    /// <summary>
    /// View model for the forgotten-password page. The first view takes the e-mail address and asks
    /// the server to mail a code (ResetCommand); the second takes that code and a new password
    /// (VerifyCommand) and goes back to login once the password is reset.
    /// </summary>
    public class ForgotPasswordPageViewModel : BaseViewModel
    {
        #region Private Properties
        private string _emailAddress;
        private string _code;
        private string _newPassword;
        private string _confirmPassword;
        private bool _isEmailValid;
        private bool _isCodeValid;
        private bool _isPasswordValid;
        private bool _isConfirmPasswordValid;
        private bool _isForgotViewVisible;
        /// <summary>
        /// Set while a request is out, so a second tap sends nothing.
        /// </summary>
        private bool _isBusy;
        #endregion

        #region Public Properties
        public string EmailAddress
        {
            get => _emailAddress;
            set
            {
                _emailAddress = value;
                OnPropertyChanged(nameof(EmailAddress));
            }
        }

        public string Code
        {
            get => _code;
            set
            {
                _code = value;
                OnPropertyChanged(nameof(Code));
            }
        }

        public string NewPassword
        {
            get => _newPassword;
            set
            {
                _newPassword = value;
                OnPropertyChanged(nameof(NewPassword));
            }
        }

        public string ConfirmPassword
        {
            get => _confirmPassword;
            set
            {
                _confirmPassword = value;
                OnPropertyChanged(nameof(ConfirmPassword));
            }
        }

        public bool IsEmailValid
        {
            get => _isEmailValid;
            set
            {
                _isEmailValid = value;
                OnPropertyChanged(nameof(IsEmailValid));
            }
        }

        public bool IsCodeValid
        {
            get => _isCodeValid;
            set
            {
                _isCodeValid = value;
                OnPropertyChanged(nameof(IsCodeValid));
            }
        }

        public bool IsPasswordValid
        {
            get => _isPasswordValid;
            set
            {
                _isPasswordValid = value;
                OnPropertyChanged(nameof(IsPasswordValid));
            }
        }

        public bool IsConfirmPasswordValid
        {
            get => _isConfirmPasswordValid;
            set
            {
                _isConfirmPasswordValid = value;
                OnPropertyChanged(nameof(IsConfirmPasswordValid));
            }
        }

        /// <summary>
        /// True while the e-mail view shows; false once the code was sent.
        /// </summary>
        public bool IsForgotViewVisible
        {
            get => _isForgotViewVisible;
            set
            {
                _isForgotViewVisible = value;
                OnPropertyChanged(nameof(IsForgotViewVisible));
            }
        }
        #endregion

        #region Constructors
        public ForgotPasswordPageViewModel()
        {
            // All validity flags start true so no field is marked as an error before the first
            // tap, and the page opens on the e-mail step.
            IsForgotViewVisible = true;
            IsEmailValid = true;
            IsCodeValid = true;
            IsPasswordValid = true;
            IsConfirmPasswordValid = true;
        }
        #endregion

        #region Commands
        /// <summary>
        /// The e-mail view's button: asks the server to mail a reset code.
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                return new Command(() =>
                {
                    // A null, empty or whitespace address, or a false IsEmailValid flag, stops
                    // here with a toast; the address's format is not otherwise checked in this
                    // class.
                    if (string.IsNullOrWhiteSpace(EmailAddress) || !IsEmailValid)
                    {
                        IsEmailValid = false;
                        ShowToast(Constants.EmailValidationMsg);
                        return;
                    }
                    // SendResetCode is async void, so the command returns at once and the outcome
                    // arrives through property changes and toasts.
                    SendResetCode();
                });
            }
        }

        /// <summary>
        /// The code view's button: sets the new password with the mailed code.
        /// </summary>
        public ICommand VerifyCommand
        {
            get
            {
                return new Command(() =>
                {
                    // ValidateReset updates the field flags before the toast, so the view can mark
                    // each bad field.
                    if (ValidateReset())
                    {
                        ResetPassword();
                    }
                    else
                    {
                        ShowToast(Constants.AllFieldsValidationMsg);
                    }
                });
            }
        }

        /// <summary>
        /// The same pop-the-page command from the base class, under the name this page binds to.
        /// </summary>
        public ICommand BackButtonCommand => BackCommand;
        #endregion

        #region Methods
        private bool ValidateReset()
        {
            // Code fails when null, empty or whitespace, while NewPassword fails only when null or
            // empty, so a password of spaces gets through.
            if (string.IsNullOrWhiteSpace(Code))
            {
                IsCodeValid = false;
            }
            if (string.IsNullOrEmpty(NewPassword))
            {
                IsPasswordValid = false;
            }
            // This flag is worked out afresh on each check: true only for a non-empty confirmation
            // equal to NewPassword in ordinal, case-sensitive terms, so "abc" against "abC" fails.
            IsConfirmPasswordValid = !string.IsNullOrEmpty(ConfirmPassword) && ConfirmPassword == NewPassword;
            return IsCodeValid && IsPasswordValid && IsConfirmPasswordValid;
        }

        /// <summary>
        /// On success the code view replaces the e-mail view; otherwise the server's reason shows.
        /// </summary>
        private async void SendResetCode()
        {
            // A second tap while a request is out returns here with no toast and no loader.
            if (_isBusy)
            {
                return;
            }
            try
            {
                // The flag is set before the loader and both are cleared in finally, so every
                // path, including the early null return, releases them.
                _isBusy = true;
                ShowLoader();
                // ResetCommand already rejected a blank address, so Trim cannot meet a null here.
                var request = new ForgotPasswordRequestModel
                {
                    EmailAddress = EmailAddress.Trim()
                };
                // A null result means Post has already shown the reason, so the page stays on the
                // e-mail step.
                var result = await Post(Constants.ForgotPasswordUrl, request);
                if (result == null)
                {
                    return;
                }
                // A success with no message shows no toast but still moves on to the code step.
                if (!string.IsNullOrEmpty(result.Message))
                {
                    ShowToast(result.Message);
                }
                // Switches to the code view; EmailAddress is kept because ResetPassword sends it
                // again.
                IsForgotViewVisible = false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                HideLoader();
                _isBusy = false;
            }
        }

        /// <summary>
        /// On success it goes back to login with the server's message; otherwise the server's
        /// reason shows and the page stays.
        /// </summary>
        private async void ResetPassword()
        {
            if (_isBusy)
            {
                return;
            }
            try
            {
                _isBusy = true;
                ShowLoader();
                // ValidateReset already made sure Code is not blank; NewPassword is sent
                // untrimmed, so leading or trailing spaces become part of the password.
                var request = new ResetPasswordRequestModel
                {
                    EmailAddress = EmailAddress.Trim(),
                    Code = Code.Trim(),
                    NewPassword = NewPassword
                };
                var result = await Post(Constants.ResetPasswordUrl, request);
                if (result == null)
                {
                    return;
                }
                // The fallback text shows when the server reports success without a message.
                ShowToast(string.IsNullOrEmpty(result.Message) ? "Password reset" : result.Message);
                // Pops this page off the main navigation stack, back to the page beneath it.
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                HideLoader();
                _isBusy = false;
            }
        }

        /// <summary>
        /// Posts the request; the server's answer when it succeeded, else null (the reason is shown).
        /// </summary>
        private async Task<Result> Post(string url, object request)
        {
            // isAuthorized false: these posts never carry a bearer token, even when one is stored.
            var response = await Api_Service.CallApi(HttpMethod.Post, url, JsonConvert.SerializeObject(request), false);
            if (!response.Success)
            {
                ShowToast(response.Error);
                return null;
            }
            // ConvertResult gives null for an empty body or one that does not fit Result; that
            // null is passed on, and the callers stop without showing a toast.
            var result = Api_Service.ConvertResult<Result>(response.Result);
            // A 2xx reply can still report failure through its own Success flag; that counts as
            // failure too, and the server's message is shown.
            if (result != null && !result.Success)
            {
                ShowToast(result.Message);
                return null;
            }
            return result;
        }
        #endregion
    }
}
