namespace GarteTia.Model
{
    /// <summary>
    /// The rewards call as a whole: Success of the HTTP call and the body in Result.
    /// </summary>
    public class RewardListResponseModel
    {
        public bool Success { get; set; }
        public RewardListModel Result { get; set; }
    }
}
