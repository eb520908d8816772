/*
 * Holds the details a social sign-in sends: name, e-mail, phone number, sign-in type, user image
 * and device tokens, all as plain strings.
 */
namespace GarteTia.Model
{
    public class SocialLoginRequestModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string phoneNumber { get; set; }
        public string Type { get; set; }
        public string UserImage { get; set; }
        public string DeviceTokens { get; set; }
    }
}
