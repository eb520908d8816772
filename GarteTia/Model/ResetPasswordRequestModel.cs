/*
 * Password reset request: email, the emailed code, and the new password.
 */
namespace GarteTia.Model
{
    public class ResetPasswordRequestModel
    {
        public string EmailAddress { get; set; }
        public string Code { get; set; }
        public string NewPassword { get; set; }
    }
}
