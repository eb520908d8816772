using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using GarteTia.ConstantHelper;
using GarteTia.Model;
using GarteTia.Services.ApiService;
using GarteTia.Views.Popup;
using Xamarin.Forms;

namespace GarteTia.ViewModel
{
    /// <summary>
    /// View model for the user's own tasks: filtered by status (0 all, 1 In-Review, 2 Completed,
    /// 3 Rejected, 4 In-Progress, 5 Expired) and, once both dates are picked, by a date range;
    /// loaded PageSize at a time as the end of the list appears.
    /// </summary>
    public class MyTaskPageViewModel : PagedListViewModel<MyTask>
    {
        #region Private Properties
        private bool _isGuestViewVisible;
        private string _startDate;
        private string _endDate;
        private string _startDateText;
        private string _endDateText;
        private DateTime _minimumDatePicker;
        private bool _isStartDateVisible;
        private bool _isDatePickerVisible;
        private bool _isEndDateVisible;
        private bool _isEndDatePickerVisible;
        private int _statusValue;
        #endregion

        #region Public Properties
        public bool IsGuestViewVisible
        {
            get => _isGuestViewVisible;
            set
            {
                _isGuestViewVisible = value;
                OnPropertyChanged(nameof(IsGuestViewVisible));
            }
        }

        /// <summary>
        /// The range's first day, "yyyy/MM/dd"; empty until picked.
        /// </summary>
        public string StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                OnPropertyChanged(nameof(StartDate));
            }
        }

        /// <summary>
        /// The range's last day, "yyyy/MM/dd"; empty until picked.
        /// </summary>
        public string EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                OnPropertyChanged(nameof(EndDate));
            }
        }

        public string StartDateText
        {
            get => _startDateText;
            set
            {
                _startDateText = value;
                OnPropertyChanged(nameof(StartDateText));
            }
        }

        public string EndDateText
        {
            get => _endDateText;
            set
            {
                _endDateText = value;
                OnPropertyChanged(nameof(EndDateText));
            }
        }

        /// <summary>
        /// The end date cannot come before the picked start date.
        /// </summary>
        public DateTime MinimumDatePicker
        {
            get => _minimumDatePicker;
            set
            {
                _minimumDatePicker = value;
                OnPropertyChanged(nameof(MinimumDatePicker));
            }
        }

        public bool IsStartDateVisible
        {
            get => _isStartDateVisible;
            set
            {
                _isStartDateVisible = value;
                OnPropertyChanged(nameof(IsStartDateVisible));
            }
        }

        public bool IsDatePickerVisible
        {
            get => _isDatePickerVisible;
            set
            {
                _isDatePickerVisible = value;
                OnPropertyChanged(nameof(IsDatePickerVisible));
            }
        }

        public bool IsEndDateVisible
        {
            get => _isEndDateVisible;
            set
            {
                _isEndDateVisible = value;
                OnPropertyChanged(nameof(IsEndDateVisible));
            }
        }

        public bool IsEndDatePickerVisible
        {
            get => _isEndDatePickerVisible;
            set
            {
                _isEndDatePickerVisible = value;
                OnPropertyChanged(nameof(IsEndDatePickerVisible));
            }
        }
        #endregion

        #region Constructors
        public MyTaskPageViewModel()
        {
            IsGuestViewVisible = string.IsNullOrEmpty(App.Token);
            StartDateText = "Start date";
            EndDateText = "End date";
            IsStartDateVisible = true;
            IsEndDateVisible = true;
            IsDatePickerVisible = false;
            IsEndDatePickerVisible = false;
            MinimumDatePicker = new DateTime(1900, 1, 1);
        }
        #endregion

        #region Commands
        /// <summary>
        /// The parameter is the tapped row's MyTask; shows why it was rejected.
        /// </summary>
        public ICommand InfoCommand
        {
            get
            {
                return new Command(async (parameter) =>
                {
                    try
                    {
                        if (parameter is MyTask task)
                        {
                            await PopupNavigation.Instance.PushAsync(new RejectedTaskInfoPopup(task.RejectReason));
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                });
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the page after PageNo of the tasks whose status is statusValue (0 = all; filter is its name,
        /// which the backend does not take); the callers set PageNo 0, so the list starts over.
        /// </summary>
        public void LoadTaskData(string filter, int statusValue)
        {
            _statusValue = statusValue;
            Reload();
        }

        /// <summary>
        /// Loads with the picked status; guests get the guest view instead.
        /// </summary>
        protected override void Reload()
        {
            IsGuestViewVisible = string.IsNullOrEmpty(App.Token);
            if (IsGuestViewVisible)
            {
                IsNoRecord = false;
                return;
            }
            LoadTaskList();
        }

        /// <summary>
        /// One page of the user's tasks with the current filters, or null when the call failed
        /// (the reason is shown).
        /// </summary>
        protected override async Task<List<MyTask>> GetTaskPage(int pageNo)
        {
            var startDay = DateRangeDay(StartDate);
            var endDay = DateRangeDay(EndDate);
            if (string.IsNullOrEmpty(startDay) || string.IsNullOrEmpty(endDay))
            {
                startDay = endDay = string.Empty;
            }
            var url = Constants.MyTaskListUrl + "?Status=" + _statusValue + "&StartDate=" + startDay + "&EndDate=" + endDay
                + "&PageNo=" + pageNo + "&PageSize=" + PageSize;
            var response = await Api_Service.CallApi(HttpMethod.Get, url, null, true);
            if (!response.Success)
            {
                ShowToast(response.Error);
                return null;
            }
            var myTasks = Api_Service.ConvertResult<MyTaskListResponseModel>(response.Result);
            if (myTasks == null)
            {
                return null;
            }
            if (!myTasks.Success)
            {
                ShowToast(myTasks.Message);
                return null;
            }
            return myTasks.Data ?? new List<MyTask>();
        }

        /// <summary>
        /// A picked day as "yyyy-MM-dd", or empty when none is picked.
        /// </summary>
        private static string DateRangeDay(string date)
        {
            if (!string.IsNullOrEmpty(date) && DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
            {
                return day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }
        #endregion
    }
}
