using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using GarteTia.ConstantHelper;
using GarteTia.Model;
using GarteTia.Services.ApiService;
using GarteTia.Views.Popup;
using Xamarin.Forms;
using Xamarin.Forms.Extended;

namespace GarteTia.ViewModel
{
    /// <summary>
    /// View model for the user's own tasks: filtered by status (0 all, 1 In-Review, 2 Completed,
    /// 3 Rejected, 4 In-Progress, 5 Expired) and, once both dates are picked, by a date range;
    /// loaded PageSize at a time as the end of the list appears.
    /// </summary>
    public class MyTaskPageViewModel : BaseViewModel
    {
        #region Private Properties
        private int _pageNo;
        private int _pageSize;
        private int _itemTreshold;
        private bool _isLoading;
        private bool _isNoRecord;
        private bool _isListRefreshing;
        private bool _isGuestViewVisible;
        private InfiniteScrollCollection<MyTask> _taskList;
        private string _startDate;
        private string _endDate;
        private string _startDateText;
        private string _endDateText;
        private DateTime _minimumDatePicker;
        private bool _isStartDateVisible;
        private bool _isDatePickerVisible;
        private bool _isEndDateVisible;
        private bool _isEndDatePickerVisible;
        private string _filter;
        private int _statusValue;
        /// <summary>
        /// Grows each time the list starts over, so a page that arrives for an older list is dropped.
        /// </summary>
        private int _listVersion;
        #endregion

        #region Public Properties
        /// <summary>
        /// Pages loaded so far; 0 starts the list over.
        /// </summary>
        public int PageNo
        {
            get => _pageNo;
            set
            {
                _pageNo = value;
                OnPropertyChanged(nameof(PageNo));
            }
        }

        public int PageSize
        {
            get => _pageSize;
            set
            {
                _pageSize = value;
                OnPropertyChanged(nameof(PageSize));
            }
        }

        /// <summary>
        /// Positive while more pages may follow; -1 once a page came back short.
        /// </summary>
        public int ItemTreshold
        {
            get => _itemTreshold;
            set
            {
                _itemTreshold = value;
                OnPropertyChanged(nameof(ItemTreshold));
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public bool IsNoRecord
        {
            get => _isNoRecord;
            set
            {
                _isNoRecord = value;
                OnPropertyChanged(nameof(IsNoRecord));
            }
        }

        public bool IsListRefreshing
        {
            get => _isListRefreshing;
            set
            {
                _isListRefreshing = value;
                OnPropertyChanged(nameof(IsListRefreshing));
            }
        }

        public bool IsGuestViewVisible
        {
            get => _isGuestViewVisible;
            set
            {
                _isGuestViewVisible = value;
                OnPropertyChanged(nameof(IsGuestViewVisible));
            }
        }

        public InfiniteScrollCollection<MyTask> TaskList
        {
            get => _taskList;
            set
            {
                _taskList = value;
                OnPropertyChanged(nameof(TaskList));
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
            PageSize = 10;
            ItemTreshold = 1;
            _filter = "All";
            IsGuestViewVisible = string.IsNullOrEmpty(App.Token);
            StartDateText = "Start date";
            EndDateText = "End date";
            IsStartDateVisible = true;
            IsEndDateVisible = true;
            IsDatePickerVisible = false;
            IsEndDatePickerVisible = false;
            MinimumDatePicker = new DateTime(1900, 1, 1);
            TaskList = new InfiniteScrollCollection<MyTask>
            {
                OnLoadMore = LoadMoreTasks,
                OnCanLoadMore = () => ItemTreshold > 0 && PageNo > 0
            };
        }
        #endregion

        #region Commands
        public ICommand RefreshTaskListCommand
        {
            get
            {
                return new Command(() =>
                {
                    IsListRefreshing = false;
                    PageNo = 0;
                    LoadTaskData(_filter, _statusValue);
                });
            }
        }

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
        /// Loads the page after PageNo of the tasks with status value (0 = all, filter is its name);
        /// with PageNo 0 the list starts over behind the shimmer. Guests get the guest view.
        /// </summary>
        public async void LoadTaskData(string filter, int value)
        {
            IsGuestViewVisible = string.IsNullOrEmpty(App.Token);
            if (IsGuestViewVisible)
            {
                IsNoRecord = false;
                return;
            }
            var version = _listVersion;
            try
            {
                if (PageNo == 0 || value != _statusValue)
                {
                    version = ++_listVersion;
                    _filter = filter;
                    _statusValue = value;
                    PageNo = 0;
                    ItemTreshold = 1;
                    TaskList.Clear();
                    IsNoRecord = false;
                    IsShimmerViewVisible = true;
                }
                var items = await GetTaskPage(PageNo + 1);
                if (items == null || version != _listVersion)
                {
                    return;
                }
                AddPage(items);
                foreach (var item in items)
                {
                    TaskList.Add(item);
                }
                IsNoRecord = TaskList.Count == 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                if (version == _listVersion)
                {
                    IsShimmerViewVisible = false;
                }
            }
        }

        /// <summary>
        /// The list's OnLoadMore: the next page, which the list appends.
        /// </summary>
        private async Task<IEnumerable<MyTask>> LoadMoreTasks()
        {
            var version = _listVersion;
            try
            {
                IsLoading = true;
                var items = await GetTaskPage(PageNo + 1);
                if (items == null || version != _listVersion)
                {
                    return Enumerable.Empty<MyTask>();
                }
                AddPage(items);
                return items;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return Enumerable.Empty<MyTask>();
            }
            finally
            {
                IsLoading = false;
            }
        }

        private void AddPage(List<MyTask> items)
        {
            PageNo++;
            if (items.Count < PageSize)
            {
                ItemTreshold = -1;
            }
        }

        /// <summary>
        /// One page of the user's tasks with the current filters, ready for the list, or null when
        /// the call failed (the reason is shown).
        /// </summary>
        private async Task<List<MyTask>> GetTaskPage(int pageNo)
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
            if (response == null)
            {
                return null;
            }
            if (!response.Success)
            {
                ShowToast(response.Error ?? Constants.SomethingWentWrongMsg);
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
            var items = myTasks.Data ?? new List<MyTask>();
            foreach (var item in items)
            {
                SetStatus(item);
            }
            return items;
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

        /// <summary>
        /// Names and colours the row by its status; only a rejected task shows the info icon.
        /// </summary>
        private static void SetStatus(MyTask task)
        {
            task.IsInfoVisible = false;
            switch (task.Status)
            {
                case 1:
                    task.TaskStatus = "In-Review";
                    task.StatusColor = Constants.AppOrangeColor;
                    break;
                case 2:
                    task.TaskStatus = "Completed";
                    task.StatusColor = Constants.AppGreenColor;
                    break;
                case 3:
                    task.TaskStatus = "Rejected";
                    task.StatusColor = Constants.AppRedColor;
                    task.IsInfoVisible = true;
                    break;
                case 4:
                    task.TaskStatus = "In-Progress";
                    task.StatusColor = Color.Yellow;
                    break;
                case 5:
                    task.TaskStatus = "Expired";
                    task.StatusColor = Constants.Gray;
                    break;
            }
        }
        #endregion
    }
}
