/*
 * The user as the login reply returns it: id, access token, and contact and profile fields.
 */
namespace GarteTia.Model
{
    public class LoginData
    {
        public long Id { get; set; }
        public string AccessToken { get; set; }
        public string EmailAddress { get; set; }
        public string ReferalCode { get; set; }
        public string PhoneNumber { get; set; }
        public string FullName { get; set; }
        public string UserImage { get; set; }
    }
}
