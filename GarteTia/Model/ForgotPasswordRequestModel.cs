/*
 * Request body carrying the email address for a password reset.
 */
namespace GarteTia.Model
{
    public class ForgotPasswordRequestModel
    {
        public string EmailAddress { get; set; }
    }
}
