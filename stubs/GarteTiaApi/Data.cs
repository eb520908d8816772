// Stand-in for the app's REST backend: the records it keeps in memory.
namespace GarteTiaApi
{
    public static class TaskStatuses
    {
        public const int InReview = 1;
        public const int Completed = 2;
        public const int Rejected = 3;
        public const int InProgress = 4;
        public const int Expired = 5;

        public static string Name(int status)
        {
            switch (status)
            {
                case InReview: return "In-Review";
                case Completed: return "Completed";
                case Rejected: return "Rejected";
                case InProgress: return "In-Progress";
                case Expired: return "Expired";
                default: return "";
            }
        }
    }

    public static class ClaimStatuses
    {
        public const int Active = 1;
        public const int Expired = 2;
        public const int Pending = 3;
        public const int Completed = 4;
        public const int Cancelled = 5;
    }

    public class User
    {
        public long Id { get; set; }
        public string FullName { get; set; }
        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public string PhoneNumber { get; set; }
        public string ReferalCode { get; set; }
        public string ReferredBy { get; set; }
        public int Points { get; set; }
        public string UserImage { get; set; } = "";
        public string LoginType { get; set; } = "Email";
        public string ResetCode { get; set; }
        public List<UserTask> Tasks { get; set; } = new List<UserTask>();
        public List<Claim> Claims { get; set; } = new List<Claim>();
        public List<Notification> Notifications { get; set; } = new List<Notification>();
    }

    public class TaskInfo
    {
        public long Id { get; set; }
        public string TaskName { get; set; }
        public string Description { get; set; }
        public int Points { get; set; }
        public int Duration { get; set; }
        public DateTime PostedDate { get; set; }
        public DateTime DueDate { get; set; }
    }

    public class UserTask
    {
        public long TaskId { get; set; }
        public int Status { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? SubmittedDate { get; set; }
        public string Remarks { get; set; }
        public List<string> Images { get; set; } = new List<string>();
        public string RejectReason { get; set; }
    }

    public class Reward
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int Point { get; set; }
        public DateTime ValidDate { get; set; }
        public string Image { get; set; }
    }

    public class Claim
    {
        public long Id { get; set; }
        public long RewardId { get; set; }
        public int Status { get; set; }
        public DateTime ClaimedOn { get; set; }
        public string CancelReason { get; set; }
    }

    public class Notification
    {
        public long Id { get; set; }
        public string Heading { get; set; }
        public string Messages { get; set; }
        public DateTime DateTime { get; set; }
    }
}
