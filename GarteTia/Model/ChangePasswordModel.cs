/*
 * Password change request: current password, new password and its repeat.
 */
namespace GarteTia.Model
{
    public class ChangePasswordModel
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmPassword { get; set; }
    }
}
