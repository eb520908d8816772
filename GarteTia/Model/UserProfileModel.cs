namespace GarteTia.Model
{
    /// <summary>
    /// The signed-in user as kept in the "LoginUserInfo" preference.
    /// </summary>
    public class UserProfileModel
    {
        public long Id { get; set; }
        public string Token { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string ReferralCode { get; set; }
        public string Picture { get; set; }
    }
}
