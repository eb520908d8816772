namespace GarteTia.Model
{
    public class UpdateRequestModel
    {
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// The picture as Base64 image data.
        /// </summary>
        public string UserImage { get; set; }
    }
}
