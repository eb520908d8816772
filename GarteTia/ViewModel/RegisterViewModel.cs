/*
 * Backs a sign-up screen. It holds the entered fields and a valid flag plus a message for each
 * field, and every setter raises a change notification for binding. SignUpCommand runs Validate,
 * which checks the name, phone, email and password and sets the flags. It then calls RegisterUser,
 * which posts a JSON request built by CreateRegisterRequest. On success the returned token and
 * profile are stored in App and Preferences and the main page is replaced by the dashboard. Other
 * outcomes show a toast or only hide the loading indicator, and a second command opens a popup
 * describing the password format.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.FacebookClient;
using Rg.Plugins.Popup.Extensions;
using GarteTia.Helper;
using GarteTia.Model;
using GarteTia.Services.ApiService;
using GarteTia.Views;
using GarteTia.Views.Popup;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Constants = GarteTia.ConstantHelper.Constants;
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace GarteTia.ViewModel
{
    public class RegisterViewModel : BaseViewModel
    {

        #region Private members that Help to Bind Properties
        /// <summary>
        /// Validation messages start with their Constants text and are only replaced through the
        /// public setters.
        /// </summary>
        private string _fullNameValidationMsg = Constants.FullNameValidationMsg;
        private string _phoneNumberValidationMsg = Constants.PhoneNoValidationMsg;
        private string _emailAddressValidationMsg = Constants.EmailValidationMsg;
        private string _passwordValidationMsg = Constants.PasswordValMsg;
        /// <summary>
        /// Per-field valid flags; the constructor sets them all to true before any validation has
        /// run.
        /// </summary>
        private bool _isFullNameValid;
        private bool _isPhoneNoValid;
        private bool _isEmailValid;
        private bool _isPasswordValid;
        #endregion

        #region Public Properties
        /// <summary>
        /// Raw user input backing the bindable properties; each stays null until its setter is
        /// first called.
        /// </summary>
        private string _fullName, _phoneNumber, _emailAddress, _password, _referalCode;

        public string ReferalCode
        {
            get => _referalCode;
            set
            {
                _referalCode = value;
                OnPropertyChanged("ReferalCode");
            }
        }
        public string FullNameValidationMsg
        {
            get => _fullNameValidationMsg;
            set
            {
                _fullNameValidationMsg = value;
                OnPropertyChanged("FullNameValidationMsg");
            }
        }

        public string PhoneNumberValidationMsg
        {
            get => _phoneNumberValidationMsg;
            set
            {
                _phoneNumberValidationMsg = value;
                OnPropertyChanged("PhoneNumberValidationMsg");
            }
        }
        public string EmailValidationMsg
        {
            get => _emailAddressValidationMsg;
            set
            {
                _emailAddressValidationMsg = value;
                OnPropertyChanged("EmailValidationMsg");
            }
        }
        public string PasswordValidationMsg
        {
            get => _passwordValidationMsg;
            set
            {
                _passwordValidationMsg = value;
                OnPropertyChanged("PasswordValidationMsg");
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        public string EmailAddress
        {
            get => _emailAddress;
            set
            {
                _emailAddress = value;
                OnPropertyChanged("EmailAddress");
            }
        }

        public string FullName
        {
            get => _fullName;
            set
            {
                _fullName = value;
                OnPropertyChanged("FullName");
            }
        }

        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                _phoneNumber = value;
                OnPropertyChanged("PhoneNumber");
            }
        }

        public bool IsPasswordValid
        {
            get => _isPasswordValid;
            set
            {
                _isPasswordValid = value;
                OnPropertyChanged("IsPasswordValid");
            }
        }
        public bool IsFullNameValid
        {
            get => _isFullNameValid;
            set
            {
                _isFullNameValid = value;
                OnPropertyChanged("IsFullNameValid");
            }
        }

        public bool IsPhoneNoValid
        {
            get => _isPhoneNoValid;
            set
            {
                _isPhoneNoValid = value;
                OnPropertyChanged("IsPhoneNoValid");
            }
        }

        public bool IsEmailValid
        {
            get => _isEmailValid;
            set
            {
                _isEmailValid = value;
                OnPropertyChanged("IsEmailValid");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Starting every flag as true means no field is marked invalid before the first sign-up
        /// attempt, and lets Validate's full-name check enter its first branch.
        /// </summary>
        public RegisterViewModel()
        {
            IsPasswordValid = true;
            IsFullNameValid = true;
            IsPhoneNoValid = true;
            IsEmailValid = true;
        }
        #endregion

        #region signUp Button Command
        /// <summary>
        /// As an expression-bodied property, this builds a new Command each time it is read. A
        /// false Validate result shows the generic all-fields toast instead of calling the API.
        /// </summary>
        public ICommand SignUpCommand =>
            new Xamarin.Forms.Command(() =>
            {
                if (Validate())
                    RegisterUser();
                else
                    UserDialogs.Instance.Toast(Constants.AllFieldsValidationMsg);
            });
        #endregion

        #region Open popup for Change Password Format
        public ICommand ChangePasswordIconCommand =>
           new Xamarin.Forms.Command(async () =>
           {
               // Pushes the popup onto the current main page's navigation stack through the
               // Rg.Plugins.Popup extension, so the registration page stays underneath.
               await Application.Current.MainPage.Navigation.PushPopupAsync(new ChnagePasswordValidationPopup());
           });
        #endregion

        #region Create Request 
        /// <summary>
        /// Copies the current bound values into the request body, along with the device token held
        /// on App.
        /// </summary>
        private RegisterRequestModel CreateRegisterRequest()
        {
            return new RegisterRequestModel
            {
                FullName = this.FullName,
                PhoneNumber = this.PhoneNumber,
                EmailAddress = this.EmailAddress,
                Password = this.Password,
                ReferalCode = ReferalCode,
                DeviceTokens = App.DeviceToken
            };
        }
        #endregion

        #region Call Register User API 
        /// <summary>
        /// Because this is async void, callers cannot await it or see its exceptions; all errors
        /// are caught here and only written to the console.
        /// </summary>
        private async void RegisterUser()
        {
            try
            {
                // The API call is made only when all four flags set by the last Validate run are
                // true; otherwise the all-fields toast is shown.
                if (IsFullNameValid && IsPasswordValid && IsPhoneNoValid && IsEmailValid)
                {
                    UserDialogs.Instance.ShowLoading("");
                    // The request model is serialized to JSON before the call. A null response
                    // falls through with no message, and the finally block still hides the loading
                    // indicator.
                    ApiResponse response = await Api_Service.CallApi(HttpMethod.Post, Constants.RegisterApiUrl, JsonConvert.SerializeObject(CreateRegisterRequest()),true);
                    if (response != null)
                    {
                        if (response.Success)
                        {
                            // The response body is parsed as a login response, so registration
                            // signs the user in directly. A null parse result also ends silently.
                            var responseData = Api_Service.ConvertResult<LoginResponseModel>(response.Result);

                            if (responseData != null)
                            {
                                if (responseData.Success)
                                {
                                    // The whole Data object is serialized here and stored under
                                    // "UserData" below, next to the smaller profile.
                                    var convertedData = JsonConvert.SerializeObject(responseData.Data);
                                    // The access token is kept on App and also copied into the
                                    // stored profile.
                                    App.Token = responseData.Data.AccessToken;
                                    UserProfileModel user = new UserProfileModel
                                    {
                                        Id = responseData.Data.Id,
                                        ReferralCode = responseData.Data.ReferalCode,
                                        Token = responseData.Data.AccessToken,
                                        Name = responseData.Data.FullName,
                                        PhoneNumber = responseData.Data.PhoneNumber,
                                        Email = responseData.Data.EmailAddress,
                                    };
                                    // Both preference keys are written before the page swap, so
                                    // the dashboard can read them once it is shown.
                                    Preferences.Set("LoginUserInfo", JsonConvert.SerializeObject(user));
                                    Preferences.Set("UserData", convertedData);
                                    // Setting a new root NavigationPage drops the registration
                                    // page from the stack, so back navigation cannot return to it.
                                    Application.Current.MainPage = new NavigationPage(new DashboardPage());
                                }
                                else
                                {
                                    // The server's own message is shown when it rejects the
                                    // registration.
                                    UserDialogs.Instance.Toast(responseData.Message.ToString());
                                }
                            }
                        }
                        else
                        {
                            UserDialogs.Instance.Toast(Constants.SomethingWentWrongMsg);
                        }
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(Constants.AllFieldsValidationMsg);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // Runs on every path, including the validation-failure path where no loading
                // indicator was shown.
                UserDialogs.Instance.HideLoading();
            }
        }
        #endregion

        #region Validation 
        /// <summary>
        /// Each check below sets its field's flag and overwrites isValid, and the method returns
        /// isValid after the password check.
        /// </summary>
        private bool Validate()
        {
            bool isValid = false;

            // The name must be non-empty, not only whitespace, and the flag must still be true
            // from earlier.
            if (IsFullNameValid && !string.IsNullOrEmpty(this.FullName) && !string.IsNullOrWhiteSpace(this.FullName))
            {
                // Needs more than three characters, so "Anna" (4) passes and "Ann" (3) fails;
                // surrounding spaces count toward the length.
                if (this.FullName.Length > 3)
                {
                    IsFullNameValid = true;
                    isValid = true;
                }
                else
                {
                    IsFullNameValid = false;
                    isValid = false;
                }
            }
            else
            {
                IsFullNameValid = false;
                isValid = false;
            }

            if (!string.IsNullOrEmpty(this.PhoneNumber))
            {
                // Exactly ten ASCII digits are needed. "0123456789" passes, while "+123456789" or
                // "01234 5678" fail.
                if (this.PhoneNumber.Length == 10 && Regex.IsMatch(this.PhoneNumber, @"^[0-9]{10}$"))
                {
                    IsPhoneNoValid = true;
                    isValid = true;
                }
                else
                {
                    IsPhoneNoValid = false;
                    isValid = false;
                }
            }
            else
            {
                IsPhoneNoValid = false;
                isValid = false;
            }

            if (!string.IsNullOrEmpty(this.EmailAddress))
            {
                if (Regex.IsMatch(this.EmailAddress, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase))
                {
                    IsEmailValid = true;
                    isValid = true;
                }
                else
                {
                    IsEmailValid = false;
                    isValid = false;
                }
            }
            else
            {
                IsEmailValid = false;
                isValid = false;
            }

            if (!string.IsNullOrEmpty(this.Password))
            {
                // The lookaheads need at least eight characters, a digit, a lowercase and an
                // uppercase letter, and one of !*@#$%^&+=. With no IgnoreCase, "Abcdef1!" passes
                // and "abcdef1!" fails for lack of an uppercase letter.
                if (Regex.IsMatch(this.Password, @"^.*(?=.{8,})(?=.*\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[!*@#$%^&+=]).*$"))
                {
                    IsPasswordValid = true;
                    isValid = true;
                }
                else
                {
                    IsPasswordValid = false;
                    isValid = false;
                }
            }
            else
            {
                IsPasswordValid = false;
                isValid = false;
            }

            return isValid;
        }
        #endregion
    }
}
