/*
 * Holds the text that one notification's detail page shows. Every set of TaskDescription calls
 * OnPropertyChanged for it, even when the new value equals the old one.
 */
namespace GarteTia.ViewModel
{
    /// <summary>
    /// View model for one notification's detail page.
    /// </summary>
    public class NotificationDetailPageViewModel : BaseViewModel
    {
        #region Private Properties
        private string _taskDescription;
        #endregion

        #region Public Properties
        public string TaskDescription
        {
            get => _taskDescription;
            set
            {
                _taskDescription = value;
                OnPropertyChanged(nameof(TaskDescription));
            }
        }
        #endregion
    }
}
