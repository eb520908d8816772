/*
 * Sign-in request: user name or email, password, and RememberMe.
 */
namespace GarteTia.Model
{
    public class LoginRequestModel
    {
        public string UsernameOrEmailAddress { get; set; }
        public string Password { get; set; }
        public bool RememberMe { get; set; }
    }
}
