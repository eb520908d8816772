/*
 * Profile reply: outcome, message and the profile data.
 */
namespace GarteTia.Model
{
    public class ProfileResponseModel
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public ProfileData Data { get; set; }
    }
}
