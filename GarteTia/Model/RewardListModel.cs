using Xamarin.Forms;

namespace GarteTia.Model
{
    /// <summary>
    /// The rewards body, and the shape of a sample row (Title, ValidDate, Status, IsClaimed).
    /// </summary>
    public class RewardListModel
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public RewardListData Data { get; set; }
        public bool IsClaimed { get; set; }
        public string Title { get; set; }
        public string ValidDate { get; set; }
        public string Status { get; set; }
        public Color StatusColor { get; set; }
    }
}
