using System;
using GarteTia.ConstantHelper;
using Xamarin.Forms;

namespace GarteTia.Model
{
    /// <summary>
    /// A task the user has taken. Status: 1 In-Review, 2 Completed, 3 Rejected, 4 In-Progress,
    /// 5 Expired; the list shows its name and colour, and the info icon for a rejected task.
    /// </summary>
    public class MyTask
    {
        public long Id { get; set; }
        public int Status { get; set; }
        public int Points { get; set; }
        public string Description { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Minutes the task takes.
        /// </summary>
        public int Duration { get; set; }
        public string RejectReason { get; set; }

        public string TaskStatus
        {
            get
            {
                switch (Status)
                {
                    case 1: return "In-Review";
                    case 2: return "Completed";
                    case 3: return "Rejected";
                    case 4: return "In-Progress";
                    case 5: return "Expired";
                    default: return string.Empty;
                }
            }
        }

        public Color StatusColor
        {
            get
            {
                switch (Status)
                {
                    case 1: return Constants.AppOrangeColor;
                    case 2: return Constants.AppGreenColor;
                    case 3: return Constants.AppRedColor;
                    case 4: return Color.Yellow;
                    case 5: return Constants.Gray;
                    default: return Color.Default;
                }
            }
        }

        public bool IsInfoVisible => Status == 3;
    }
}
