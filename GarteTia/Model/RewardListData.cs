using System.Collections.Generic;

namespace GarteTia.Model
{
    public class RewardListData
    {
        /// <summary>
        /// The user's points.
        /// </summary>
        public int UserReward { get; set; }
        /// <summary>
        /// The catalogue.
        /// </summary>
        public List<Reward> Rewards { get; set; } = new List<Reward>();
        /// <summary>
        /// The user's claims.
        /// </summary>
        public List<RewardClaim> ClaimStatus { get; set; } = new List<RewardClaim>();
    }
}
