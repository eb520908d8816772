/*
 * A reward as held in RewardListData and RewardClaim. Unlike MyTask, its status name, colour and
 * its info and enabled flags are plain settable properties, so whatever fills a list must set
 * them; nothing here derives them from Status.
 */
using System;
using Xamarin.Forms;

namespace GarteTia.Model
{
    public class Reward
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string FilePath { get; set; }
        public int Point { get; set; }
        public DateTime ValidDate { get; set; }
        /// <summary>
        /// 1 while the reward can be redeemed.
        /// </summary>
        public int Status { get; set; }
        public string CancelReason { get; set; }
        public string StatusName { get; set; }
        public Color StatusColor { get; set; }
        public bool IsInfoVisible { get; set; }
        public bool IsRewardEnable { get; set; }
    }
}
