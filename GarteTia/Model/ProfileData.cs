/*
 * Profile fields; both ProfileResponseModel and AssignedTaskResponseModel carry them as Data.
 */
namespace GarteTia.Model
{
    public class ProfileData
    {
        public string FullName { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string UserImage { get; set; }
    }
}
