namespace GarteTia.Model
{
    public class RewardClaim
    {
        /// <summary>
        /// 1 Active, 2 Expired, 3 Pending, 4 Completed, 5 Cancelled.
        /// </summary>
        public int Status { get; set; }
        public string RewardCancelReason { get; set; }
        public Reward Reward { get; set; }
    }
}
