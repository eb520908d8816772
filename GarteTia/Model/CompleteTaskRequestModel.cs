using System.Collections.Generic;

namespace GarteTia.Model
{
    public class CompleteTaskRequestModel
    {
        public long taskId { get; set; }
        /// <summary>
        /// yyyy-MM-dd
        /// </summary>
        public string SubmittedDate { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// The proof pictures as Base64 image data.
        /// </summary>
        public List<string> Images { get; set; }
    }
}
