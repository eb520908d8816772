/*
 * Outcome and message of a reward redemption reply.
 */
namespace GarteTia.Model
{
    public class RewardRedeem
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
