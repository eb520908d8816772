namespace GarteTia.Model
{
    public class RewardRedeemModel
    {
        /// <summary>
        /// The reward to claim.
        /// </summary>
        public int Id { get; set; }
    }
}
