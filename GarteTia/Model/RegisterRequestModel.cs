/*
 * Sign-up request body: name, phone, email, password, referral code, and the device tokens held in
 * one string.
 */
namespace GarteTia.Model
{
    public class RegisterRequestModel
    {
        public string FullName { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public string ReferalCode { get; set; }
        public string DeviceTokens { get; set; }
    }
}
