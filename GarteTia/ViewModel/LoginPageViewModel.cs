/*
 * Drives the login screen: email/password sign-in plus Google, Facebook and Apple sign-in, each
 * ending in a POST to a login endpoint and, on success, replacing the main page with the
 * dashboard. The social paths share state through Xamarin.Essentials Preferences: each provider
 * callback writes keys such as "FirstName", "email" and "SocialLoginType", and
 * CreateSocialLoginRequest reads them back when SocialLogin builds its request. When the social
 * reply is not the expected success message and no phone number is held yet, a phone-number page
 * is pushed. PhoneNumberCommand later checks the entered number (and an email when EmailVerify is
 * "1") and calls SocialLogin again with it. Bindable properties raise OnPropertyChanged so the
 * view can show validation errors and the extra phone and email fields.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.FacebookClient;
using Plugin.GoogleClient;
using Plugin.GoogleClient.Shared;
using GarteTia.ConstantHelper;
using GarteTia.Model;
using GarteTia.Services.ApiService;
using GarteTia.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using static GarteTia.ConstantHelper.Constants;

namespace GarteTia.ViewModel
{
    public class LoginPageViewModel : BaseViewModel
    {
        #region Private Properties
        /// <summary>
        /// Case-insensitive email shape check used by Validate, PhoneNumberCommand and
        /// ValiSocialData; \A and \Z anchor it to the whole input, so text before or after an
        /// address makes the match fail.
        /// </summary>
        private const string EmailPattern = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";
        private bool _isEmailValid;
        private bool _isPasswordValid;
        private string _email;
        private string _password;
        private string _socialEmail;
        private string _socialLoginLastName;
        private string _socialLoginEmail;
        private string _socialLoginPhoneNo;
        private string _socialLoginType;
        private string _socialLoginPic;
        private string _registerPhoneNumber;
        public string _socailLoginImage;
        private bool _isPhoneNumberVisible;
        private bool _isNameVisible;
        /// <summary>
        /// Holds "1" when a Facebook sign-in returned no email, so the phone step must also collect
        /// one; the Google path sets "0".
        /// </summary>
        private string _emailVerify;
        private bool _isEmailVisible;
        /// <summary>
        /// Platform implementation resolved through DependencyService; it can be null where none is
        /// registered, which IsAppleSignInAvailable allows for.
        /// </summary>
        private GarteTia.Interface.IAppleSignIn appleSignIn;
        #endregion

        #region Public Properties
        /// <summary>
        /// False both when no implementation is registered and when the registered one reports it
        /// is unavailable.
        /// </summary>
        public bool IsAppleSignInAvailable => appleSignIn?.IsAvailable ?? false; 
        /// <summary>
        /// A public field rather than a property, so changing it raises no PropertyChanged;
        /// ForgotPasswordCommand reads it and clears it on its first navigation.
        /// </summary>
        public bool IsBusyForgotPswd;
        /// <summary>
        /// Holds the downloaded provider picture as Base64 text; the Google and Facebook callbacks
        /// copy it into the "picture" preference, which CreateSocialLoginRequest sends as
        /// UserImage.
        /// </summary>
        private string SocailLoginImage
        {
            get => _socailLoginImage;
            set
            {
                _socailLoginImage = value;
                OnPropertyChanged(nameof(SocailLoginImage));
            }
        }
        public bool IsEmailVisible
        {
            get => _isEmailVisible;
            set
            {
                _isEmailVisible = value;
                OnPropertyChanged(nameof(IsEmailVisible));
            }
        }
        public string EmailVerify
        {
            get => _emailVerify;
            set
            {
                _emailVerify = value;
                OnPropertyChanged(nameof(EmailVerify));
            }
        }
        public bool IsNameVisible
        {
            get => _isNameVisible;
            set
            {
                _isNameVisible = value;
                OnPropertyChanged(nameof(IsNameVisible));
            }
        }
        public bool IsPhoneNumberVisible
        {
            get => _isPhoneNumberVisible;
            set
            {
                _isPhoneNumberVisible = value;
                OnPropertyChanged(nameof(IsPhoneNumberVisible));
            }
        }
        /// <summary>
        /// Phone number typed on the phone step; ValiSocialData requires exactly ten digits before
        /// PhoneNumberCommand copies it into SocialLoginPhoneNo.
        /// </summary>
        public string RegisterPhoneNumber
        {
            get => _registerPhoneNumber;
            set
            {
                _registerPhoneNumber = value;
                OnPropertyChanged(nameof(RegisterPhoneNumber));
            }
        }
        public string SocialLoginPic
        {
            get => _socialLoginPic;
            set
            {
                _socialLoginPic = value;
                OnPropertyChanged(nameof(SocialLoginPic));
            }
        }
        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }
        public string EmailValidationMsg
        {
            get => _emailValidationMsg;
            set
            {
                _emailValidationMsg = value;
                OnPropertyChanged(nameof(EmailValidationMsg));
            }
        }
        public string EmailAddress
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged(nameof(EmailAddress));
            }
        }
        public string PasswordValidationMsg
        {
            get => _passwordValidationMsg;
            set
            {
                _passwordValidationMsg = value;
                OnPropertyChanged(nameof(PasswordValidationMsg));
            }
        }
        /// <summary>
        /// Email typed when the provider gave none; CreateSocialLoginRequest writes it over the
        /// "email" preference whenever it is non-empty.
        /// </summary>
        public string SocialEmail
        {
            get => _socialEmail;
            set
            {
                _socialEmail = value;
                OnPropertyChanged(nameof(SocialEmail));
            }
        }
        public string SocialLoginLastName
        {
            get => _socialLoginLastName;
            set
            {
                _socialLoginLastName = value;
                OnPropertyChanged(nameof(SocialLoginLastName));
            }
        }
        public string SocialLoginEmail
        {
            get => _socialLoginEmail;
            set
            {
                _socialLoginEmail = value;
                OnPropertyChanged(nameof(SocialLoginEmail));
            }
        }
        /// <summary>
        /// Sent as phoneNumber in the social request; once it is non-empty, SocialLogin accepts the
        /// server reply even without the exact success message.
        /// </summary>
        public string SocialLoginPhoneNo
        {
            get => _socialLoginPhoneNo;
            set
            {
                _socialLoginPhoneNo = value;
                OnPropertyChanged(nameof(SocialLoginPhoneNo));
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
        public bool IsPasswordValid
        {
            get => _isPasswordValid;
            set
            {
                _isPasswordValid = value;
                OnPropertyChanged(nameof(IsPasswordValid));
            }
        }
        public string SocialLoginType
        {
            get => _socialLoginType;
            set
            {
                _socialLoginType = value;
                OnPropertyChanged(nameof(SocialLoginType));
            }
        }
        #endregion

        /// <summary>
        /// Field initializers run before the constructor body, so both plugin services exist before
        /// the tap commands that use them are built.
        /// </summary>
        private IFacebookClient _facebookService = CrossFacebookClient.Current;
        private IGoogleClientManager _googleService = CrossGoogleClient.Current;
        private string _emailValidationMsg = Constants.EmailValidationMsg;
        private string _passwordValidationMsg = "Please enter a valid password";

        /// <summary>
        /// Both validity flags start true so no error state shows before Validate first runs. The
        /// tap commands await with ConfigureAwait(true), so the sign-in code resumes on the
        /// captured UI context before it updates bound properties and pages.
        /// </summary>
        public LoginPageViewModel()
        {
            IsEmailValid = true;
            IsPasswordValid = true;
            IsPhoneNumberVisible = false;
            IsNameVisible = false;
            FacebookLoginTap = new Command(async () =>
            {
                await LoginFacebookAsync().ConfigureAwait(true);
            });

            GoogleLoginTap = new Command<GoogleAuthModel>(async (data) =>
            {
                await LoginAsync().ConfigureAwait(true);
            });
            // Arms ForgotPasswordCommand so its first tap navigates.
            IsBusyForgotPswd = true;
            // Resolved here for IsAppleSignInAvailable; AppleLoginButtonCommand resolves it again
            // before each sign-in.
            appleSignIn = DependencyService.Get<GarteTia.Interface.IAppleSignIn>();
        }

        #region Command
        public ICommand GoogleLoginTap { get; set; }
        public ICommand FacebookLoginTap { get; set; }
        /// <summary>
        /// A new Command is built on each read of the property. Validate both sets the error flags
        /// and returns whether both fields passed; only then is the async Login started, without
        /// being awaited.
        /// </summary>
        public ICommand LoginCommand
        {
            get
            {
                return new Command(() =>
                {
                    if (Validate())
                    {
                        Login();
                    }
                    else
                    {
                        UserDialogs.Instance.Toast(Constants.AllFieldsValidationMsg);
                    }
                });
            }
        }

        public ICommand LogInWithOtpCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Clears the typed credentials before leaving, so they are not shown on
                    // return; PushAsync is not awaited.
                    EmailAddress = Password = string.Empty;
                    Application.Current.MainPage.Navigation.PushAsync(new LoginWithOtpPage());
                });
            }
        }
        public ICommand ForgotPasswordCommand
        {
            get
            {
                return new Command(() =>
                {
                    // After the first push the flag is false, so later taps do nothing until it is
                    // set back to true; the error flags are reset so this page shows no stale
                    // errors on return.
                    if (IsBusyForgotPswd)
                    {
                        IsBusyForgotPswd = false;
                        EmailAddress = Password = "";
                        IsEmailValid = true;
                        IsPasswordValid = true;
                        Application.Current.MainPage.Navigation.PushAsync(new ForgotPasswordPage());
                    }
                });
            }
        }

        public ICommand PhoneNumberCommand
        {
            get
            {
                return new Command(() =>
                {
                    // ValiSocialData's return value follows its phone check, so the email is
                    // matched again below when EmailVerify is "1".
                    if (ValiSocialData())
                    {
                        if (EmailVerify == "1")
                        {
                            if (!string.IsNullOrEmpty(SocialEmail) && Regex.IsMatch(SocialEmail, EmailPattern, RegexOptions.IgnoreCase))
                            {
                                IsNameVisible = false; IsPhoneNumberVisible = false;
                                SocialLoginPhoneNo = RegisterPhoneNumber;
                                SocialLogin();
                            }
                            else
                            {
                                // A missing or malformed email keeps the email field visible and
                                // sends nothing.
                                IsNameVisible = true;
                            }
                        }
                        else
                        {
                            IsNameVisible = false; IsPhoneNumberVisible = false;
                            SocialLoginPhoneNo = RegisterPhoneNumber;
                            SocialLogin();
                        }
                    }
                    else
                    {
                        // The number failed the ten-digit check, so its field stays shown.
                        IsPhoneNumberVisible = true;
                    }
                });
            }
        }
        
        /// <summary>
        /// Re-resolves the implementation and subscribes the handler before starting sign-in.
        /// SignInAsync is not awaited; the outcome arrives through AuthCompleted, and the handler
        /// removes itself, so a finished sign-in does not leave it attached for the next tap.
        /// </summary>
        public ICommand AppleLoginButtonCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        appleSignIn = DependencyService.Get<GarteTia.Interface.IAppleSignIn>();
                        appleSignIn.AuthCompleted += AppleSignIn_AuthCompleted;
                        appleSignIn.SignInAsync();
                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Expects the sender to be an AppleLogin carrying IsSuccess and Error. On success it reads
        /// AppleAccount JSON from the "AppleLoginData" preference, copies name, last name and email
        /// into the keys CreateSocialLoginRequest reads, and starts SocialLogin; an empty
        /// preference or a null account ends here with no request.
        /// </summary>
        private void AppleSignIn_AuthCompleted(object sender, System.EventArgs e)
        {
            // Unsubscribes first, so the handler is detached even if a later step throws.
            appleSignIn.AuthCompleted -= AppleSignIn_AuthCompleted;
            var data = sender as AppleLogin;
            if (data.IsSuccess)
            {
                var accountStr = Xamarin.Essentials.Preferences.Get("AppleLoginData", "");
                if (!string.IsNullOrEmpty(accountStr))
                {
                    var account = JsonConvert.DeserializeObject<AppleAccount>(accountStr);
                    if (account != null)
                    {
                        Xamarin.Essentials.Preferences.Set("FirstName", account.Name);
                        Xamarin.Essentials.Preferences.Set("LastName", account.LastName);
                        Xamarin.Essentials.Preferences.Set("email", account.Email);
                        Xamarin.Essentials.Preferences.Set("SocialLoginType", "Apple");
                        SocialLogin();
                    }

                }
            }
            else
            {
                ShowToast(data.Error);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Wrapper awaited by GoogleLoginTap.
        /// </summary>
        private async Task LoginAsync()
        {
            await LoginGoogleAsync().ConfigureAwait(true);
        }
        
        /// <summary>
        /// Subscribes a one-shot OnLogin handler, then starts the plugin sign-in; the result
        /// arrives through the event, not through the awaited call. An exception while starting is
        /// printed and shown in an alert whose title is its message.
        /// </summary>
        private async Task LoginGoogleAsync()
        {
            EventHandler<GoogleClientResultEventArgs<GoogleUser>> userLoginDelegate;

            try
            {
                // Ends an existing session first, so LoginAsync starts a new sign-in instead of
                // reusing the current token.
                if (!string.IsNullOrEmpty(_googleService.AccessToken))
                {
                    _googleService.Logout();
                }

                // Assigning null first lets the lambda refer to its own variable when it
                // unsubscribes; C# does not allow reading a local inside its own initializer.
                userLoginDelegate = null;
                userLoginDelegate = async (object sender, GoogleClientResultEventArgs<GoogleUser> e) =>
                {

                    switch (e.Status)
                    {
                        // Writes the profile into the shared preference keys and marks that an
                        // email came with the account. The picture is downloaded and stored as
                        // Base64, or as an empty string if the download fails, before SocialLogin
                        // reads it.
                        case GoogleActionStatus.Completed:
                            var googleAuth = new GoogleNetworkAuthDataModel();
                            googleAuth.Id = e.Data.Id;
                            googleAuth.Picture = e.Data.Picture.AbsoluteUri;
                            googleAuth.Name = e.Data.Name;
                            Preferences.Set("FirstName", e.Data.GivenName);
                            Preferences.Set("email", e.Data.Email);
                            Preferences.Set("SocialLoginType", "Google");
                            SocailLoginImage = await GetImageAsBase64Url(e.Data.Picture.AbsoluteUri);
                            Preferences.Set("picture", SocailLoginImage);
                            SocialLoginLastName = "";
                            SocialLoginPhoneNo = "";
                            EmailVerify = "0";
                            SocialLogin();
                            break;
                        case GoogleActionStatus.Canceled:
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Google Auth", "Canceled", "Ok");
                            break;
                        case GoogleActionStatus.Error:
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Google Auth", "Error", "Ok");
                            break;
                        case GoogleActionStatus.Unauthorized:
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Google Auth", "Unauthorized", "Ok");
                            break;
                    }

                    // Removed after every status, so a later OnLogin event, such as one from the
                    // next tap, does not run this handler again.
                    _googleService.OnLogin -= userLoginDelegate;
                };

                _googleService.OnLogin += userLoginDelegate;
                await _googleService.LoginAsync();
            }
            catch (Exception exc)
            {
                System.Console.WriteLine(exc.Message);
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(exc.Message, "", "Ok");
            }
        }

        /// <summary>
        /// Uses the same one-shot event pattern as the Google path, with OnUserData.
        /// RequestUserDataAsync asks for the listed profile fields and the email permission, and
        /// the profile comes back as JSON in e.Data.
        /// </summary>
        private async Task LoginFacebookAsync()
        {
            EventHandler<FBEventArgs<string>> userDataDelegate;

            try
            {
                if (_facebookService.IsLoggedIn)
                {
                    _facebookService.Logout();
                }
                userDataDelegate = null;
                userDataDelegate = async (object sender, FBEventArgs<string> e) =>
                {
                    // A null argument returns before the unsubscribe below, so the handler stays
                    // attached for the next event.
                    if (e == null) return;
                    FacebookProfile facebookProfile;
                    switch (e.Status)
                    {
                        case FacebookActionStatus.Completed:
                            // Deserialization runs on a pool thread through Task.Run; the rest of
                            // the case runs after the await.
                            facebookProfile = await Task.Run(() => JsonConvert.DeserializeObject<FacebookProfile>(e.Data));
                            var authData = new NetworkAuthData
                            {
                                Id = facebookProfile.Id,
                                Name = facebookProfile.FirstName + " " + facebookProfile.LastName,
                                Email = facebookProfile.Email,
                            };
                            Preferences.Set("FirstName", facebookProfile.FirstName);
                            // When Facebook supplies no email, EmailVerify becomes "1", and the
                            // phone step must then also collect an email.
                            if (!string.IsNullOrEmpty(authData.Email))
                            {
                                Preferences.Set("email", authData.Email);
                            }
                            else
                            {
                                EmailVerify = "1";
                            }
                            Preferences.Set("LastName", facebookProfile.LastName);
                            SocialLoginPhoneNo = "";
                            SocailLoginImage = await GetImageAsBase64Url(facebookProfile.Picture.ToString());
                            Preferences.Set("picture", SocailLoginImage);
                            Preferences.Set("SocialLoginType", "Facebook");
                            SocialLogin();
                            break;
                        case FacebookActionStatus.Canceled:
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Facebook Auth", "Canceled", "Ok");
                            break;
                        case FacebookActionStatus.Error:
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Facebook Auth", "Error", "Ok");
                            break;
                        case FacebookActionStatus.Unauthorized:
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Facebook Auth", "Unauthorized", "Ok");
                            break;
                    }

                    _facebookService.OnUserData -= userDataDelegate;
                };

                _facebookService.OnUserData += userDataDelegate;
                string[] fbRequestFields = { "email", "first_name", "gender", "last_name", "picture" };
                string[] fbPermisions = { "email" };
                await _facebookService.RequestUserDataAsync(fbRequestFields, fbPermisions);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// RememberMe is always sent as true.
        /// </summary>
        private LoginRequestModel CreateLoginRequest()
        {
            return new LoginRequestModel()
            {
                UsernameOrEmailAddress = EmailAddress,
                Password = Password,
                RememberMe = true

            };
        }

        public SocialLoginRequestModel CreateSocialLoginRequest()
        {
            if (!string.IsNullOrEmpty(SocialEmail))
            {
                Preferences.Set("email", SocialEmail);
            }

            return new SocialLoginRequestModel()
            {
                FirstName = Preferences.Get("FirstName", ""),
                LastName = Preferences.Get("LastName", ""),
                Email = Preferences.Get("email", ""),
                phoneNumber =  SocialLoginPhoneNo,
                Type = Preferences.Get("SocialLoginType", ""),
                UserImage = Preferences.Get("picture", ""),
                DeviceTokens = App.DeviceToken
            };
        }

        /// <summary>
        /// async void, so callers cannot await it. Exceptions are caught and printed here, and the
        /// finally block hides the loading indicator on every exit, including the early returns; a
        /// null Result or a null converted response returns with no message.
        /// </summary>
        private async void Login()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("");
                // Clears any error state from an earlier attempt before the call.
                IsEmailValid = IsPasswordValid = true;
                var request = CreateLoginRequest();
                var Result = await Api_Service.CallApi(System.Net.Http.HttpMethod.Post, Constants.LoginApiUrl, JsonConvert.SerializeObject(request), true);
                if (Result == null) return;
                if (Result.Success)
                {
                    var response = Api_Service.ConvertResult<LoginResponseModel>(Result.Result);
                    if (response == null) return;
                    if (response.Success)
                    {
                        var json = JsonConvert.SerializeObject(response.Data);
                        // Picture is built as BaseUrl + "Image/Files/" + the returned file name;
                        // for example a UserImage of "x.png" gives BaseUrl followed by
                        // "Image/Files/x.png".
                        var profile = new UserProfileModel()
                        {
                            Id = response.Data.Id,
                            Token = response.Data.AccessToken,
                            Email = response.Data.EmailAddress,
                            ReferralCode = response.Data.ReferalCode,
                            PhoneNumber = response.Data.PhoneNumber,
                            Name = response.Data.FullName,
                            Picture = Constants.BaseUrl + "Image/Files/" + response.Data.UserImage
                        };
                        // LoginUserInfo holds the reduced profile and UserData holds the full Data
                        // object; App.Token is set before the dashboard loads.
                        Preferences.Set("LoginUserInfo", JsonConvert.SerializeObject(profile));
                        Preferences.Set("UserData", json);
                        App.Token = profile.Token;
                        // Replacing MainPage instead of pushing drops the login pages from the
                        // navigation stack, so Back cannot return here.
                        App.Current.MainPage = new NavigationPage(new DashboardPage());
                    }
                    else
                    {
                        UserDialogs.Instance.Toast(response.Message);
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(Constants.SomethingWentWrongMsg);
                }
                return;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Shared by the Google, Facebook, Apple and phone-step paths, with the same loading
        /// indicator and exception handling as Login.
        /// </summary>
        private async void SocialLogin()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var request = CreateSocialLoginRequest();
                var Result = await Api_Service.CallApi(System.Net.Http.HttpMethod.Post, Constants.SocialLoginUrl, JsonConvert.SerializeObject(request), true);
                if (Result == null) return;
                if (Result.Success)
                {
                    var response = Api_Service.ConvertResult<LoginResponseModel>(Result.Result);
                    if (response == null) return;
                    // A reply counts only when its message equals "Social Login Success" exactly,
                    // or when a phone number is already set. Otherwise PhoneNumberRequestPage is
                    // pushed with the current EmailVerify. Example: a first Facebook attempt with
                    // no phone and any other message goes to the phone page, and the retry from
                    // PhoneNumberCommand carries the number, so its reply is handled here.
                    if (response.Message == "Social Login Success" || !string.IsNullOrEmpty(this.SocialLoginPhoneNo))
                    {
                        if (response.Success)
                        {
                            var json = JsonConvert.SerializeObject(response.Data);
                            // Unlike Login, Picture is stored as returned, without the base URL
                            // prefix, and no phone number is kept.
                            var profile = new UserProfileModel()
                            {
                                Id = response.Data.Id,
                                Token = response.Data.AccessToken,
                                ReferralCode = response.Data.ReferalCode,
                                Email = response.Data.EmailAddress,
                                Picture = response.Data.UserImage,
                                Name = response.Data.FullName,
                            };
                            Preferences.Set("LoginUserInfo", JsonConvert.SerializeObject(profile));
                            Preferences.Set("UserData", json);
                            App.Token = profile.Token;
                            App.Current.MainPage = new NavigationPage(new DashboardPage());
                        }
                        else
                        {
                            // A rejected reply shows the server message and reveals the email
                            // field for another attempt.
                            UserDialogs.Instance.Toast(response.Message.ToString());
                            IsNameVisible = true;
                        }

                    }
                    else
                    {

                        Application.Current.MainPage.Navigation.PushAsync(new PhoneNumberRequestPage(EmailVerify));
                    }
                    return;
                }
                else
                {
                    UserDialogs.Instance.Toast(Constants.SomethingWentWrongMsg);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        private bool Validate()
        {
            bool isValid = false;
            // Null, empty or whitespace-only input fails without running the regex.
            if (!string.IsNullOrEmpty(EmailAddress) && !string.IsNullOrWhiteSpace(EmailAddress))
            {
                if (Regex.IsMatch(EmailAddress, EmailPattern, RegexOptions.IgnoreCase))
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
            if (!string.IsNullOrEmpty(Password) && !string.IsNullOrWhiteSpace(Password))
            {
                if (Regex.IsMatch(Password, @"^.*(?=.{8,})(?=.*\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[!*@#$%^&+=]).*$"))
                {
                    IsPasswordValid = true;
                    isValid = true;
                    // Applies the email result again, because the password branch has just
                    // overwritten isValid.
                    if (!IsEmailValid)
                    {
                        isValid = false;
                    }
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

        /// <summary>
        /// Downloads the bytes at url and returns them as plain Base64 text, with no data-URI
        /// prefix; any exception, such as a failed request, yields an empty string. Example: the
        /// bytes 0xFF 0xD8 give "/9g=". The handler and client are disposed after each call.
        /// </summary>
        public static async Task<string> GetImageAsBase64Url(string url)
        {
            try
            {
                var credentials = new System.Net.NetworkCredential();

                using (var handler = new System.Net.Http.HttpClientHandler { Credentials = credentials })

                using (var client = new System.Net.Http.HttpClient(handler))

                    return System.Convert.ToBase64String(await client.GetByteArrayAsync(url));
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// Toggles IsNameVisible and IsPhoneNumberVisible to show the fields still needed. With
        /// EmailVerify "1", the email passes only when its field is already visible and the text
        /// matches EmailPattern. The value returned is set by the phone check that follows.
        /// </summary>
        private bool ValiSocialData()
        {
            bool isValid = false;
            if (EmailVerify == "1")
            {
                if (IsNameVisible == true && !string.IsNullOrEmpty(SocialEmail) && !string.IsNullOrWhiteSpace(SocialEmail))
                {
                    if (Regex.IsMatch(SocialEmail, EmailPattern, RegexOptions.IgnoreCase))
                    {
                        IsNameVisible = false;
                        isValid = true;
                    }
                    else
                    {
                        IsNameVisible = true;
                        isValid = false;
                    }
                }
                else
                {
                    IsNameVisible = true;
                    isValid = false;
                }
            }
            // The number must be exactly ten ASCII digits: "9876543210" passes, while
            // "98765-43210" or nine digits fail.
            if (!string.IsNullOrEmpty(RegisterPhoneNumber) && Regex.IsMatch(RegisterPhoneNumber, @"^[0-9]{10}$"))
            {
                // $ also matches before a trailing newline, so "9876543210\n" passes the regex;
                // this length check of 11 versus 10 rejects it.
                if (RegisterPhoneNumber.Length == 10)
                {
                    IsPhoneNumberVisible = false;
                    isValid = true;
                }
                else
                {
                    IsPhoneNumberVisible = true;
                    isValid = false;
                }
            }
            else
            {
                IsPhoneNumberVisible = true;
                isValid = false;
            }
            return isValid;
        }


        #endregion
    }
}
