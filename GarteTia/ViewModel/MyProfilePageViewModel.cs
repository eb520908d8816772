/*
 * Loads the signed-in user's profile from the API and lets the user enter an edit mode, replace
 * the photo from the camera or gallery, and save the email, phone and image. It also opens a popup
 * for changing the password. Commands bound from the view call private async void workers, which
 * catch their own exceptions and report problems through toasts. Those workers drive bindable
 * flags that both show state and block repeated taps. A picked photo is down-sampled to a PNG, and
 * its Base64 is kept in PhotoPath until CreateUpdateRequest sends it. The password fields are
 * cleared before the ChangePasswordPage popup is pushed and are read back by
 * SaveNewPasswordCommand, so those two commands share them.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using FFImageLoading;
using FFImageLoading.Transformations;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using GarteTia.ConstantHelper;
using GarteTia.Helper;
using GarteTia.Model;
using GarteTia.Resources;
using GarteTia.Services.ApiService;
using GarteTia.Views.Popup;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GarteTia.ViewModel
{
    /// <summary>
    /// Every property setter below raises OnPropertyChanged with the property name as a string
    /// literal, so renaming a property means changing that literal too.
    /// </summary>
    public class MyProfilePageViewModel : BaseViewModel
    {
        #region Constructors
        /// <summary>
        /// An empty or null App.Token marks a guest, who sees only the guest view and triggers no
        /// profile fetch. A signed-in user gets the resource button label, starts the profile
        /// fetch, and has the three guards set to their ready value.
        /// </summary>
        public MyProfilePageViewModel()
        {
            // if guest user
            if (string.IsNullOrEmpty(App.Token))
            {
                IsGuestViewVisible = true;
            }
            else
            {
                // if not guest user
                IsGuestViewVisible = false;
                ProfileBtnText = Resources.Resource.EditProfile;
                // LoadUserData is async void, so the constructor returns before the profile
                // arrives and the bound fields fill in later through change notifications. It
                // reads LoginUser.Id, so LoginUser must be set whenever App.Token is.
                LoadUserData(LoginUser.Id);
                // True means no update is in flight. UpdateProfile checks this and clears it
                // before calling the API.
                IsTaskSubmitedSuccessfully = true;
                IsEditProfileEnable = true;
                // True means the change-password popup may be opened. ChangePasswordCommand clears
                // it while pushing the popup.
                IsBusyChangePswd = true;
            }
            // These lines run for guests as well. Edit mode, the phone error and the phone field
            // all start off.
            IsEditViewVisible = false;
            // This flag works as an error marker: true shows the phone message and stops
            // EditProfileCommand from saving.
            IsPhoneNumberValid = false;
            IsPhoneNumberEnable = false;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Edit Profile Command
        /// </summary>
        public ICommand EditProfileCommand => new Command(() =>
        {
            // The label doubles as the mode. EditDetails sets "Save Changes", so a label
            // containing "Save" means edit mode and a tap saves. Any other label enters edit mode,
            // including the resource text set in the constructor and "EDIT PROFILE" set after a
            // save.
            if (ProfileBtnText.Contains("Save"))
            {
                // While the phone error flag is true, a tap in edit mode does nothing here.
                if (!IsPhoneNumberValid)
                {
                    // The button stays disabled until UpdateProfile turns it back on.
                    IsEditProfileEnable = false;
                    // Update the profile
                    UpdateProfile();
                }
            }
            else
            {
                // Edit the Profile
                EditDetails();
            }

        });

        /// <summary>
        /// Change Password Command
        /// </summary>
        public ICommand ChangePasswordCommand => new Command(async () =>
        {
            // Guards against double taps: while the flag is false, further taps are ignored.
            if (IsBusyChangePswd)
            {
                IsBusyChangePswd = false;
                // Clears the shared password fields so the popup opens empty.
                OldPassword = NewPassword = ConfirmPassword = string.Empty;
                // The guard is restored as soon as this push await completes.
                await Application.Current.MainPage.Navigation.PushPopupAsync(new ChangePasswordPage());
                IsBusyChangePswd = true;
            }
        });

        /// <summary>
        /// Change Profile Image Command
        /// </summary>
        public ICommand ChangeProfileImageCommand => new Command(() =>
        {
            // SelectPictureAsync is async void and is not awaited, so the command returns at once
            // and the picker flow handles its own errors.
            SelectPictureAsync();
        });

        /// <summary>
        /// Save Changed Password Command
        /// </summary>
        public ICommand SaveNewPasswordCommand => new Command(() =>
        {
            // Validate sets the three per-field flags the view binds to. ChangePassword then
            // requires all three flags again before it calls the API.
            bool validation = Validate();
            if (validation)
            {
                ChangePassword();
            }
        });

        /// <summary>
        /// Cancel Popup command to close popup
        /// </summary>
        public ICommand PopupCancelCommand => new Command(async () =>
        {
            // Closes whichever popup is on top of the Rg.Plugins popup stack.
            await PopupNavigation.Instance.PopAsync();
        });
        #endregion

        #region Private Methods
        /// <summary>
        /// Copies the three bound password fields into the body that ChangePassword serializes to
        /// JSON.
        /// </summary>
        private ChangePasswordModel ChangePasswordRequest()
        {
            return new ChangePasswordModel
            {
                OldPassword = OldPassword,
                NewPassword = NewPassword,
                ConfirmPassword = ConfirmPassword
            };
        }

        /// <summary>
        /// async void: exceptions are caught here, because nothing awaits this method. A failed
        /// HTTP call (resp.Success false) leaves the popup open with a message.
        /// </summary>
        private async void ChangePassword()
        {
            try
            {
                // Re-checks the flags written by Validate, so the API is reached only when all
                // three fields passed.
                if (IsConfirmPasswordValid && IsNewPasswordValid && IsOldPasswordValid)
                {
                    ApiResponse resp = await Api_Service.CallApi(HttpMethod.Post, Constants.ChangePassword, JsonConvert.SerializeObject(ChangePasswordRequest()), true);

                    // resp.Success covers the HTTP call itself. result.Success below is the
                    // server's answer inside the body.
                    if (resp.Success)
                    {
                        Result result = Api_Service.ConvertResult<Result>(resp.Result);
                        if (result.Success)
                        {
                            UserDialogs.Instance.Toast("Password Updated");
                            await PopupNavigation.Instance.PopAsync();
                        }
                        else
                        {
                            // A rejected request is shown as an old-password error, which keeps
                            // the popup open so the user can retry.
                            IsOldPasswordValid = false;
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.Toast(Constants.SomethingWentWrongMsg);
                    }
                }
                else
                {
                    // Reached when any of the three flags was left false.
                    UserDialogs.Instance.Toast(Constants.AllFieldsValidationMsg);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                UserDialogs.Instance.Toast(Constants.SomethingWentWrongMsg);
            }
        }

        /// <summary>
        /// Builds the update body from the bound email and phone, then turns PhotoPath into the
        /// image field in one of three ways.
        /// </summary>
        private UpdateRequestModel CreateUpdateRequest()
        {
            var data = new UpdateRequestModel();
            data.EmailAddress = UserEmail;
            data.PhoneNumber = UserContactNumber;
            // A missing or default avatar is sent as the Base64 of the image downloaded from
            // Constants.DefaultAvatarUrl. The server therefore always gets image data rather than the local file
            // name.
            if (ImageSourc.IsEmpty || PhotoPath == "avatar.png")
            {
                StringBuilder strBase64 = new StringBuilder();
                // GetImage downloads synchronously, so the save waits here for the whole image.
                byte[] resultDetailBytes = GetImage(Constants.DefaultAvatarUrl);
                strBase64.Append(Convert.ToBase64String(resultDetailBytes, 0, resultDetailBytes.Length));
                data.UserImage = strBase64.ToString();
            }
            else if (PhotoPath.StartsWith("http:") || PhotoPath.StartsWith("https:"))
            {
                StringBuilder strBase64 = new StringBuilder();
                byte[] resultDetailBytes = GetImage(PhotoPath);
                strBase64.Append(Convert.ToBase64String(resultDetailBytes, 0, resultDetailBytes.Length));
                data.UserImage = strBase64.ToString();
            }
            else
            {
                // In any other case PhotoPath already holds the Base64 written by LoadPhotoAsync
                // and is sent unchanged.
                data.UserImage = PhotoPath;
            }


            return data;
        }

        /// <summary>
        /// Getting Image from Link
        /// </summary>
        private byte[] GetImage(string url)
        {
            // Returns null when any step throws, for example on a malformed URL or a network
            // error.
            Stream stream = null;
            byte[] buf;

            try
            {
                // The request and response are synchronous and block the calling thread.
                HttpWebResponse response = (HttpWebResponse)((HttpWebRequest)WebRequest.Create(url)).GetResponse();

                stream = response.GetResponseStream();

                using (BinaryReader br = new BinaryReader(stream))
                {
                    // The whole body is read in one call sized from Content-Length, or to its end
                    // when the length is not given. ReadBytes returns fewer bytes if the stream
                    // ends early.
                    int len = (int)response.ContentLength;
                    // With a Content-Length of 5120, ReadBytes is called once for 5120 bytes. When
                    // no length is sent (ContentLength is -1), ConvertToByteArray copies 16 KB
                    // chunks until the stream ends.
                    buf = len < 0 ? ConvertToByteArray(stream) : br.ReadBytes(len);
                    br.Close();
                }

                // The reader's disposal has already closed the stream. These calls also release
                // the response.
                stream.Close();
                response.Close();
            }
            catch (Exception)
            {
                buf = null;
            }

            return buf;
        }

        /// <summary>
        /// Load User Data
        /// </summary>
        private async void LoadUserData(long Id)
        {
            try
            {
                // The loading overlay is hidden in finally, so every exit below removes it,
                // including the early return on a null response.
                UserDialogs.Instance.ShowLoading("");
                string url = Constants.GetProfileUrl + $"?id={Id}";
                ApiResponse resp = await Api_Service.CallApi(HttpMethod.Get, url, null, true);
                if (resp == null)
                {
                    return;
                }

                if (resp.Success)
                {
                    ProfileResponseModel result = Api_Service.ConvertResult<ProfileResponseModel>(resp.Result);
                    if (result.Success)
                    {
                        // ImageSourc takes the server string through ImageSource's implicit
                        // conversion from string. PhotoPath keeps the same text so
                        // CreateUpdateRequest can tell a URL from local data.
                        ImageSourc = result.Data.UserImage;
                        PhotoPath = result.Data.UserImage;
                        // An empty image from the server falls back to the bundled avatar.png.
                        // CreateUpdateRequest treats that exact value as the default avatar.
                        if(string.IsNullOrEmpty(ImageSourc.ToString()) || ImageSourc.IsEmpty)
                        {
                            ImageSourc = "avatar.png";
                            PhotoPath = "avatar.png";
                        }
                        // These fill the fields the edit view binds to, and CreateUpdateRequest
                        // sends the email and phone back.
                        UserName = result.Data.FullName;
                        UserEmail = result.Data.EmailAddress;
                        UserContactNumber = result.Data.PhoneNumber;
                    }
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

        /// <summary>
        /// Update Profile
        /// </summary>
        private async void UpdateProfile()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("");
                // Re-entry guard: a second call while one is running only shows and hides the
                // loader.
                if (IsTaskSubmitedSuccessfully)
                {
                    IsTaskSubmitedSuccessfully = false;
                    // Only exactly ten characters pass, so lengths like 9 or 11 set the phone
                    // error flag and skip the API call. A null number throws and lands in the
                    // catch.
                    if (UserContactNumber.Length == 10)
                    {
                        ApiResponse resp = await Api_Service.CallApi(HttpMethod.Post, Constants.UpdateProfileUrl, JsonConvert.SerializeObject(CreateUpdateRequest()), true);
                        if (resp.Success)
                        {
                            // The body is read as AssignedTaskResponseModel, whose Data carries
                            // the saved email, phone and image.
                            AssignedTaskResponseModel response = Api_Service.ConvertResult<AssignedTaskResponseModel>(resp.Result);
                            if (response == null)
                            {
                                UserDialogs.Instance.Toast(Constants.SomethingWentWrongMsg);
                                IsTaskSubmitedSuccessfully = true;
                                IsEditProfileEnable = true;
                                return;
                            }
                            if (response.Success)
                            {
                                // The saved values are copied into LoginUser and stored as JSON
                                // under the "LoginUserInfo" preference. They are also sent to
                                // MessagingCenter subscribers of the "DashboardProfile" message.
                                LoginUser.Email = response.Data.EmailAddress;
                                LoginUser.PhoneNumber = response.Data.PhoneNumber;
                                LoginUser.Picture = response.Data.UserImage.ToString();
                                Preferences.Set("LoginUserInfo", JsonConvert.SerializeObject(LoginUser));
                                MessagingCenter.Send<UserProfileModel>(LoginUser, "DashboardProfile");

                                // Hidden before the success popup appears. The finally block hides
                                // it again.
                                UserDialogs.Instance.HideLoading();
                                IsEditViewVisible = false;
                                // Sets a label without "Save", so the next tap enters edit mode
                                // again.
                                ProfileBtnText = "EDIT PROFILE";
                                IsPhoneNumberEnable = false;
                                IsPhoneNumberValid = false;
                                IsTaskSubmitedSuccessfully = true;

                                // The success popup stays for two seconds and is then popped.
                                // IsEditProfileEnable remains false until afterwards, so the
                                // button cannot be tapped meanwhile.
                                await Application.Current.MainPage.Navigation.PushPopupAsync(new SuccessMessagePopup(0));
                                await Task.Delay(2000);
                                await PopupNavigation.Instance.PopAsync();
                                IsEditProfileEnable = true;
                                return;
                            }
                            else
                            {
                                // Shows the server's own message and reopens both guards so the
                                // user can try again.
                                UserDialogs.Instance.Toast(response.Message);
                                IsEditProfileEnable = true;
                                IsTaskSubmitedSuccessfully = true;
                            }
                        }
                        else
                        {
                            UserDialogs.Instance.Toast(Constants.SomethingWentWrongMsg);
                            IsEditProfileEnable = true;
                            IsTaskSubmitedSuccessfully = true;
                        }
                    }
                    else
                    {
                        // Raises the phone error flag and reopens both guards without calling the
                        // API.
                        IsPhoneNumberValid = true;
                        IsTaskSubmitedSuccessfully = true;
                        IsEditProfileEnable = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                UserDialogs.Instance.Toast(Constants.SomethingWentWrongMsg);
                // Every failure path reopens both guards, or the button would stay disabled and
                // every later save would be ignored.
                IsTaskSubmitedSuccessfully = true;
                IsEditProfileEnable = true;
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Add Image
        /// </summary>
        private async Task AddImage()
        {
            try
            {
                // Offers gallery or camera in an action sheet and asks for the matching permission
                // before picking: Photos for the gallery and Camera for capture.
                string[] imageOption = new string[] { "Choose Gallery", "Take a Picture" };
                string action = await UserDialogs.Instance.ActionSheetAsync("Choose an Option", "Cancel", "Destroy", null, imageOption);
                if (action.Contains("Choose Gallery"))
                {
                    if (await PermissionHelper.GetPermission<Permissions.Photos>())
                    {
                        FileResult photo = await MediaPicker.PickPhotoAsync();
                        await LoadPhotoAsync(photo);
                    }
                }
                else
                {
                    if (await PermissionHelper.GetPermission<Permissions.Camera>())
                    {
                        await TakePhotoAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Take Photo
        /// </summary>
        async Task TakePhotoAsync()
        {
            try
            {
                // CapturePhotoAsync gives null when the user cancels, and LoadPhotoAsync returns
                // early on null.
                var photo = await MediaPicker.CapturePhotoAsync();
                await LoadPhotoAsync(photo);
            }
            catch (FeatureNotSupportedException)
            {
                // Feature is not supported on the device
            }
            catch (PermissionException)
            {
                ShowToast("Please Provide Permissions to Capture Image");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"CapturePhotoAsync THREW: {ex.Message}");
            }
        }
        #endregion

        #region View Properties
        /// <summary>
        /// Bound to the view's image. It holds the server string, avatar.png, or a stream source
        /// over the picked photo's bytes.
        /// </summary>
        private ImageSource _imageSourc;
        public ImageSource ImageSourc
        {
            get { return _imageSourc; }
            set
            {
                _imageSourc = value;
                OnPropertyChanged("ImageSourc");
            }
        }

        /// <summary>
        /// Load Photo
        /// </summary>
        async Task LoadPhotoAsync(FileResult photo)
        {
            try
            {
                // canceled
                if (photo == null)
                {
                    return;
                }

                var service = ImageService.Instance;

                // Clears every FFImageLoading cache level before the new photo is loaded.
                await service.InvalidateCacheAsync(FFImageLoading.Cache.CacheType.All);

                // The photo stream is opened only when FFImageLoading runs the task below.
                var taskParameter = service.LoadStream(async (ct) => await photo.OpenReadAsync());

                // On iOS the image is rotated 90 degrees before it is down-sampled.
                if (Device.RuntimePlatform == Device.iOS)
                    taskParameter.Transform(new RotateTransformation(90));

                // Down-samples with a 100 by 100 target and re-encodes as PNG, so the stored and
                // uploaded data is this small PNG rather than the original file.
                var image = await taskParameter.DownSample(100, 100).AsPNGStreamAsync();
                byte[] buf = ConvertToByteArray(image);
                // PhotoPath now holds Base64 text rather than a path. CreateUpdateRequest sends it
                // unchanged because it is not avatar.png and starts with neither "http:" nor
                // "https:".
                PhotoPath = Convert.ToBase64String(buf);

                // The factory makes a fresh MemoryStream over buf each time the source is read, so
                // the view can reload the image.
                ImageSourc = ImageSource.FromStream(() => new MemoryStream(buf));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Convert image Stream to Bytes
        /// </summary>
        public static byte[] ConvertToByteArray(Stream input)
        {
            // Copies at most 16384 bytes per read until Read returns 0, so no known length is
            // needed. For example, a 40000-byte stream may be read as 16384, 16384 and 7232 bytes,
            // then a final 0. The input stream is left open.
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Select Picture From Options
        /// </summary>
        private async void SelectPictureAsync()
        {
            try
            {

                // The result is the chosen label. A null result or "Cancel" matches neither
                // branch, so cancelling does nothing.
                var action = await App.Current.MainPage.DisplayActionSheet("Choose an option", "Cancel", null, new string[] { "Camera", "Gallery" });

                if (action != null)
                {
                    FileResult fileToRead = null;
                    if (action == "Camera")
                    {
                        if (MediaPicker.IsCaptureSupported)
                        {
                            // Capture asks for Camera and then StorageWrite. Because &&
                            // short-circuits, StorageWrite is requested only if Camera was
                            // granted.
                            if ((await PermissionHelper.GetPermission<Permissions.Camera>()) && (await PermissionHelper.GetPermission<Permissions.StorageWrite>()))
                            {
                                fileToRead = await MediaPicker.CapturePhotoAsync();
                                await LoadPhotoAsync(fileToRead);
                            }
                        }
                        else
                        {
                            UserDialogs.Instance.Toast("Camera not available");
                        }
                    }
                    else if (action == "Gallery")
                    {
                        // The gallery path asks for StorageRead only.
                        if (await PermissionHelper.GetPermission<Permissions.StorageRead>())
                        {
                            fileToRead = await MediaPicker.PickPhotoAsync();
                            await LoadPhotoAsync(fileToRead);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Edit Details
        /// </summary>
        private void EditDetails()
        {
            // Shows the edit view, unlocks the phone field and sets the label that
            // EditProfileCommand reads as save mode.
            IsEditViewVisible = true;
            IsPhoneNumberEnable = true;
            IsEditProfileEnable = true;
            ProfileBtnText = "Save Changes";
        }

        /// <summary>
        /// Written by Validate and also set false by ChangePassword when the server rejects the
        /// change.
        /// </summary>
        private bool _isOldPasswordValid;
        public bool IsOldPasswordValid
        {
            get { return _isOldPasswordValid; }
            set
            {
                _isOldPasswordValid = value;
                OnPropertyChanged("IsOldPasswordValid");
            }
        }

        private bool _isNewPasswordValid;
        public bool IsNewPasswordValid
        {
            get { return _isNewPasswordValid; }
            set
            {
                _isNewPasswordValid = value;
                OnPropertyChanged("IsNewPasswordValid");
            }
        }

        private bool _isConfirmPasswordValid;
        public bool IsConfirmPasswordValid
        {
            get { return _isConfirmPasswordValid; }
            set
            {
                _isConfirmPasswordValid = value;
                OnPropertyChanged("IsConfirmPasswordValid");
            }
        }

        /// <summary>
        /// True marks a failed ten-character check. UpdateProfile sets it, and EditProfileCommand
        /// saves only while it is false.
        /// </summary>
        private bool _isPhoneNumberValid;
        public bool IsPhoneNumberValid
        {
            get { return _isPhoneNumberValid; }
            set
            {
                _isPhoneNumberValid = value;
                OnPropertyChanged("IsPhoneNumberValid");
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The message texts start from Constants and change only through these setters.
        /// </summary>
        private string _oldPasswordValidationMsg = Constants.OldPasswordValidationMsg;
        public string OldPasswordValidationMsg
        {
            get { return _oldPasswordValidationMsg; }
            set
            {
                _oldPasswordValidationMsg = value;
                OnPropertyChanged("OldPasswordValidationMsg");
            }
        }

        private string _newPasswordValidationMsg = Constants.PasswordValidationMsg;
        public string NewPasswordValidationMsg
        {
            get { return _newPasswordValidationMsg; }
            set
            {
                _newPasswordValidationMsg = value;
                OnPropertyChanged("NewPasswordValidationMsg");
            }
        }

        private string _confirmPasswordValidationMsg = Constants.ConfirmPasswordValidationMsg;
        public string ConfirmPasswordValidationMsg
        {
            get { return _confirmPasswordValidationMsg; }
            set
            {
                _confirmPasswordValidationMsg = value;
                OnPropertyChanged("ConfirmPasswordValidationMsg");
            }
        }

        private string _isPhoneNumberValidMsg = Constants.MyProfilePhoneNumberValidation;
        public string IsPhoneNumberValidMsg
        {
            // Both accessors go through the static Constants.MyProfilePhoneNumberValidation. The
            // getter returns its current value and the setter writes into it, so every instance
            // sees the last value set.
            get { return _isPhoneNumberValidMsg = Constants.MyProfilePhoneNumberValidation; }
            set
            {
                _isPhoneNumberValidMsg = Constants.MyProfilePhoneNumberValidation = value;
                OnPropertyChanged("IsPhoneNumberValidMsg");
            }
        }

        private string _oldPassword;
        public string OldPassword
        {
            get { return _oldPassword; }
            set
            {
                _oldPassword = value;
                OnPropertyChanged("OldPassword");
            }
        }

        private string _newPassword;
        public string NewPassword
        {
            get { return _newPassword; }
            set
            {
                _newPassword = value;
                OnPropertyChanged("NewPassword");
            }
        }

        private string _confirmPassword;
        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set
            {
                _confirmPassword = value;
                OnPropertyChanged("ConfirmPassword");
            }
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
            }
        }

        private string _userEmail;
        public string UserEmail
        {
            get { return _userEmail; }
            set
            {
                _userEmail = value;
                OnPropertyChanged("UserEmail");
            }
        }

        /// <summary>
        /// Holds the server image string, the literal avatar.png, or Base64 PNG data from
        /// LoadPhotoAsync. CreateUpdateRequest branches on which of these it is.
        /// </summary>
        private string _photoPath;
        public string PhotoPath
        {
            get { return _photoPath; }
            set
            {
                _photoPath = value;
                OnPropertyChanged("PhotoPath");
            }
        }

        private bool _isGuestViewVisible;
        public bool IsGuestViewVisible
        {
            get { return _isGuestViewVisible; }
            set
            {
                _isGuestViewVisible = value;
                OnPropertyChanged("IsGuestViewVisible");
            }
        }

        private bool _isEditViewVisible;
        public bool IsEditViewVisible
        {
            get { return _isEditViewVisible; }
            set
            {
                _isEditViewVisible = value;
                OnPropertyChanged("IsEditViewVisible");
            }
        }

        /// <summary>
        /// Must be exactly ten characters long for UpdateProfile to call the API.
        /// </summary>
        private string _userContactNumber;
        public string UserContactNumber
        {
            get { return _userContactNumber; }
            set
            {
                _userContactNumber = value;
                OnPropertyChanged("UserContactNumber");
            }
        }

        private string _profileBtnText;
        public string ProfileBtnText
        {
            get { return _profileBtnText; }
            set
            {
                _profileBtnText = value;
                OnPropertyChanged("ProfileBtnText");
            }
        }

        private bool _isPhoneNumberEnable;
        public bool IsPhoneNumberEnable
        {
            get { return _isPhoneNumberEnable; }
            set
            {
                _isPhoneNumberEnable = value;
                OnPropertyChanged("IsPhoneNumberEnable");
            }
        }

        private bool _isTaskSubmitedSuccessfully;
        public bool IsTaskSubmitedSuccessfully
        {
            get { return _isTaskSubmitedSuccessfully; }
            set
            {
                _isTaskSubmitedSuccessfully = value;
                OnPropertyChanged("IsTaskSubmitedSuccessfully");
            }
        }

        /// <summary>
        /// Enables the edit button. EditProfileCommand clears it before a save, and each
        /// UpdateProfile outcome sets it again, except the early exit at the re-entry guard.
        /// </summary>
        private bool _isEditProfileEnable;
        public bool IsEditProfileEnable
        {
            get { return _isEditProfileEnable; }
            set
            {
                _isEditProfileEnable = value;
                OnPropertyChanged("IsEditProfileEnable");
            }
        }

        private bool _isBusyChangePswd;
        public bool IsBusyChangePswd
        {
            get { return _isBusyChangePswd; }
            set
            {
                _isBusyChangePswd = value;
                OnPropertyChanged("IsBusyChangePswd");
            }
        }
        #endregion

        #region Methods (Validate)
        /// <summary>
        /// Each section checks one field, sets its flag and overwrites validation, so the returned
        /// value follows the last section, confirm password. ChangePassword re-checks all three
        /// flags.
        /// </summary>
        private bool Validate()
        {
            bool validation = false;

            #region Old Password
            // A null, empty or whitespace-only value fails. The old password needs at least 8
            // characters: "abc12345" passes, while "abc1234" fails.
            if ((!string.IsNullOrEmpty(OldPassword)) && (!string.IsNullOrWhiteSpace(OldPassword)))
            {
                if (OldPassword.Length >= 8)
                {
                    IsOldPasswordValid = true;
                    validation = true;
                }
                else
                {
                    IsOldPasswordValid = false;
                    validation = false;
                }
            }
            else
            {
                IsOldPasswordValid = false;
                validation = false;
            }
            #endregion

            #region New Password
            if ((!string.IsNullOrEmpty(NewPassword)) && (!string.IsNullOrWhiteSpace(NewPassword)))
            {
                // The lookaheads require at least 8 characters, a digit, an ASCII lowercase
                // letter, an ASCII uppercase letter and one of !*@#$%^&+=. For example,
                // "Passw0rd!" passes, while "password1!" fails because it has no uppercase letter.
                if (System.Text.RegularExpressions.Regex.IsMatch(NewPassword, "^.*(?=.{8,})(?=.*\\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[!*@#$%^&+=]).*$"))
                {
                    IsNewPasswordValid = true;
                    validation = true;
                }
                else
                {
                    IsNewPasswordValid = false;
                    validation = false;
                }
            }
            else
            {
                IsNewPasswordValid = false;
                validation = false;
            }
            #endregion

            #region Confirm Password
            if ((!string.IsNullOrEmpty(ConfirmPassword)) && (!string.IsNullOrWhiteSpace(ConfirmPassword)))
            {
                // The strings are compared ordinally and case-sensitively with the new password.
                if (NewPassword == ConfirmPassword)
                {
                    IsConfirmPasswordValid = true;
                    validation = true;
                }
                else
                {
                    IsConfirmPasswordValid = false;
                    validation = false;
                }
            }
            else
            {
                IsConfirmPasswordValid = false;
                validation = false;
            }
            #endregion

            return validation;
        }
        #endregion
    }
}
