/*
 * Holds the app's shared values: the backend base address and the relative API paths that go under
 * it, the default avatar address, the messages shown to users, and the app colours. BaseUrl and
 * DefaultAvatarUrl are read from environment variables on every access and fall back to built-in
 * addresses when the variable is unset or empty. Everything else is a constant or a read-only
 * field, apart from one settable message.
 */
using System;
using Xamarin.Forms;

namespace GarteTia.ConstantHelper
{
    /// <summary>
    /// MyProfilePhoneNumberValidation is a static field that can be written, so it is the one value
    /// here that can change at run time.
    /// </summary>
    public static class Constants
    {
        #region Backend
        /// <summary>
        /// The backend's address, ending in "/"; the GARTETIA_API environment variable points it
        /// elsewhere.
        /// </summary>
        public static string BaseUrl
        {
            get
            {
                // This is read on every get, so a change to the variable takes effect on the next
                // read.
                var url = Environment.GetEnvironmentVariable("GARTETIA_API");
                if (string.IsNullOrEmpty(url))
                {
                    return "http://api.app-backend.example/";
                }
                return url.EndsWith("/") ? url : url + "/";
            }
        }

        /// <summary>
        /// These paths have no leading slash, so they resolve under BaseUrl rather than from the
        /// host root.
        /// </summary>
        public const string LoginApiUrl = "api/Account/Login";
        public const string SocialLoginUrl = "api/Account/SocialLogin";
        public const string RegisterApiUrl = "api/Account/Register";
        public const string ForgotPasswordUrl = "api/Account/ForgotPassword";
        public const string ResetPasswordUrl = "api/Account/ResetPassword";
        public const string GetProfileUrl = "api/User/GetProfile";
        public const string UpdateProfileUrl = "api/User/UpdateProfile";
        public const string ChangePassword = "api/User/ChangePassword";
        public const string TaskListUrl = "api/Task/GetTasks";
        public const string MyTaskListUrl = "api/Task/GetMyTasks";
        public const string TaskDetailUrl = "api/Task/GetTaskDetail";
        public const string AssignUrl = "api/Task/AssignTask";
        public const string CompleteTaskUrl = "api/Task/CompleteTask";
        public const string RedoTask = "api/Task/RedoTask";
        public const string GetReward = "api/Reward/GetRewards";
        public const string ClaimRewards = "api/Reward/ClaimReward";
        public const string NotificationListUrl = "api/Notification/GetNotifications";

        /// <summary>
        /// The picture sent for a user who has none; the GARTETIA_AVATAR environment variable
        /// points it elsewhere.
        /// </summary>
        public static string DefaultAvatarUrl
        {
            get
            {
                var url = Environment.GetEnvironmentVariable("GARTETIA_AVATAR");
                // An empty variable counts as unset, the same as in BaseUrl.
                return string.IsNullOrEmpty(url) ? "https://www.linkpicture.com/q/avatar_7.png" : url;
            }
        }
        #endregion

        #region Messages
        public const string AllFieldsValidationMsg = "Please fill in all the fields correctly";
        public const string SomethingWentWrongMsg = "Something went wrong, please try again";
        public const string EmailValidationMsg = "Please enter a valid email address";
        public const string FullNameValidationMsg = "Please enter your full name (at least 4 characters)";
        public const string PhoneNoValidationMsg = "Please enter a valid 10-digit phone number";
        public const string PasswordValMsg = "Password must have at least 8 characters, with an uppercase letter, a lowercase letter, a digit and one of !*@#$%^&+=";
        /// <summary>
        /// This is defined as PasswordValMsg, so the two names always hold the same text.
        /// </summary>
        public const string PasswordValidationMsg = PasswordValMsg;
        public const string OldPasswordValidationMsg = "Please enter your correct current password";
        public const string ConfirmPasswordValidationMsg = "Passwords do not match";
        /// <summary>
        /// This text matches ConfirmPasswordValidationMsg, but it is a separate constant, so
        /// editing one leaves the other unchanged.
        /// </summary>
        public const string MatchingPasswordMsg = "Passwords do not match";
        public const string CodeValidationMsg = "Please enter the code sent to your email";
        /// <summary>
        /// Shown under the profile's phone number; the profile page may change it.
        /// </summary>
        public static string MyProfilePhoneNumberValidation = "Please enter a valid 10-digit phone number";
        #endregion

        #region Colours
        /// <summary>
        /// Hex strings are parsed once, when the class is first used. Red and Gray are the
        /// framework's own colours.
        /// </summary>
        public static readonly Color AppGreenColor = Color.FromHex("#5CDB94");
        public static readonly Color AppBlueColor = Color.FromHex("#05396B");
        public static readonly Color AppRedColor = Color.FromHex("#F7414E");
        public static readonly Color AppOrangeColor = Color.FromHex("#F7931E");
        public static readonly Color Red = Color.Red;
        public static readonly Color Gray = Color.Gray;
        #endregion
    }
}
