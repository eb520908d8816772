/*
 * Login reply: outcome, message, and the user in Data.
 */
namespace GarteTia.Model
{
    public class LoginResponseModel
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public LoginData Data { get; set; }
    }
}
