namespace GarteTia.Model
{
    /// <summary>
    /// The outcome of an Apple sign-in, sent as the sender of IAppleSignIn.AuthCompleted. On
    /// success the account is saved as JSON (AppleAccount) in the "AppleLoginData" preference.
    /// </summary>
    public class AppleLogin
    {
        public bool IsSuccess { get; set; }
        public string Error { get; set; }
    }
}
