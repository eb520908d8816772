using System;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace GarteTia.Model
{
    /// <summary>
    /// A task the user has taken. Status: 1 In-Review, 2 Completed, 3 Rejected, 4 In-Progress,
    /// 5 Expired. TaskStatus, StatusColor and IsInfoVisible are filled from Status for the list.
    /// </summary>
    public class MyTask
    {
        public long Id { get; set; }
        public int Status { get; set; }
        public string TaskStatus { get; set; }
        public int Points { get; set; }
        public string Description { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Minutes the task takes.
        /// </summary>
        public int Duration { get; set; }
        public string RejectReason { get; set; }
        [JsonIgnore]
        public Color StatusColor { get; set; }
        [JsonIgnore]
        public bool IsInfoVisible { get; set; }
    }
}
