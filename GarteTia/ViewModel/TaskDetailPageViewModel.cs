/*
 * Backs a task detail screen for the task id given at construction. It loads the task's name,
 * description, points, due date and duration, formats the duration for display, and picks the
 * visible action views from ShowDetail. Construction starts that load at once. The commands open
 * popups and pages for taking, confirming, uploading and redoing the task. Confirm and
 * redo-confirm post AssignUrl or RedoTask requests and pop back off the navigation stack when they
 * succeed. Most commands disable their own button while their work is pending and re-enable it
 * afterwards.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using GarteTia.ConstantHelper;
using GarteTia.Model;
using GarteTia.Services.ApiService;
using GarteTia.Views;
using GarteTia.Views.Popup;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static GarteTia.ConstantHelper.Constants;
namespace GarteTia.ViewModel
{
    public class TaskDetailPageViewModel : BaseViewModel
    {
        private bool _isTaskMarkCompleteVisible;
        private string _taskDescription;
        private string _rewardPoint;
        private string _expiryDate;
        private string _taskTimeRequired;
        /// <summary>
        /// Chooses which action views LoadTaskDetail shows, using values 0 to 5. It is read only
        /// after the detail response arrives, so a caller can set it right after construction and
        /// it still takes effect.
        /// </summary>
        private int _showDetail;
        private bool _isIWillDoMarkVisible;
        private bool _isInRiviewVisible;
        private bool _isAcceptedVisible;
        private string _taskName;
        private bool _isReDoVisible;
        private bool _isYesDoEnable;
        private bool _isMarkCompleteEnable;
        private bool _isRedoEnable;
        private bool _isConfrimEnable;
        private bool _isExpiredVisible;
        /// <summary>
        /// Sent in every request this class builds and in the detail query string. It is also
        /// handed to the confirm popup, the redo popup and WorkDonePage.
        /// </summary>
        public long Task_Id { get; set; }
        public bool IsExpiredVisible
        {
            get
            {
                return _isExpiredVisible;
            }

            set
            {
                _isExpiredVisible = value;
                OnPropertyChanged(nameof(IsExpiredVisible));
            }
        }
        public bool IsConfrimEnable
        {
            get
            {
                return _isConfrimEnable;
            }

            set
            {
                _isConfrimEnable = value;
                OnPropertyChanged(nameof(IsConfrimEnable));
            }
        }
        public bool IsRedoEnable
        {
            get
            {
                return _isRedoEnable;
            }

            set
            {
                _isRedoEnable = value;
                OnPropertyChanged(nameof(IsRedoEnable));
            }
        }
        public bool IsMarkCompleteEnable
        {
            get
            {
                return _isMarkCompleteEnable;
            }

            set
            {
                _isMarkCompleteEnable = value;
                OnPropertyChanged(nameof(IsMarkCompleteEnable));
            }
        }
        public bool IsYesDoEnable
        {
            get
            {
                return _isYesDoEnable;
            }

            set
            {
                _isYesDoEnable = value;
                OnPropertyChanged(nameof(IsYesDoEnable));
            }
        }
        public bool IsReDoVisible
        {
            get
            {
                return _isReDoVisible;
            }

            set
            {
                _isReDoVisible = value;
                OnPropertyChanged(nameof(IsReDoVisible));
            }
        }

        public string TaskName
        {
            get
            {
                return _taskName;
            }

            set
            {
                _taskName = value;
                OnPropertyChanged(nameof(TaskName));
            }
        }

        public bool IsAcceptedVisible
        {
            get
            {
                return _isAcceptedVisible;
            }

            set
            {
                _isAcceptedVisible = value;
                OnPropertyChanged(nameof(IsAcceptedVisible));
            }
        }

        public bool IsInRiviewVisible
        {
            get
            {
                return _isInRiviewVisible;
            }

            set
            {
                _isInRiviewVisible = value;
                OnPropertyChanged(nameof(IsInRiviewVisible));
            }
        }

        public bool IsIWillDoMarkVisible
        {
            get
            {
                return _isIWillDoMarkVisible;
            }
            set
            {
                _isIWillDoMarkVisible = value;
                OnPropertyChanged(nameof(IsIWillDoMarkVisible));
            }
        }
        public int ShowDetail
        {
            get
            {
                return _showDetail;
            }

            set
            {
                _showDetail = value;
                OnPropertyChanged(nameof(ShowDetail));
            }
        }
        public string TaskTimeRequired
        {
            get
            {
                return _taskTimeRequired;
            }

            set
            {
                _taskTimeRequired = value;
                OnPropertyChanged(nameof(TaskTimeRequired));
            }
        }

        public string ExpiryDate
        {
            get
            {
                return _expiryDate;
            }

            set
            {
                _expiryDate = value;
                OnPropertyChanged(nameof(ExpiryDate));
            }
        }
        public bool IsTaskMarkCompleteVisible
        {
            get
            {
                return _isTaskMarkCompleteVisible;
            }
            set
            {
                _isTaskMarkCompleteVisible = value;
                OnPropertyChanged(nameof(IsTaskMarkCompleteVisible));
            }
        }
        public string TaskDescription
        {
            get
            {
                return _taskDescription;
            }
            set
            {
                _taskDescription = value;
                OnPropertyChanged(nameof(TaskDescription));
            }
        }
        public string RewardPoint
        {
            get
            {
                return _rewardPoint;
            }
            set
            {
                _rewardPoint = value;
                OnPropertyChanged(nameof(RewardPoint));
            }
        }
        /// <summary>
        /// LoadTaskDetail is async void and runs only up to its first await, the 500 ms delay,
        /// before returning. The assignments after it therefore happen first, and the visibility
        /// chosen from the response overrides them later. Branches 0 and 1 of that choice never
        /// touch IsInRiviewVisible or IsAcceptedVisible, so they rely on the false values set here.
        /// </summary>
        public TaskDetailPageViewModel(long taskId)
        {
            Task_Id = taskId;
            IsTaskMarkCompleteVisible = true;
            LoadTaskDetail();
            IsInRiviewVisible = false;
            IsIWillDoMarkVisible = false;
            IsAcceptedVisible = false;
            IsYesDoEnable = true;
            IsMarkCompleteEnable = true;
            IsRedoEnable = true;
            IsConfrimEnable = true;
        }
        /// <summary>
        /// A guest gets an alert and no popup. For a signed-in user the button is disabled while
        /// the confirm popup is pushed, so repeated taps cannot stack several confirm popups for
        /// the same task.
        /// </summary>
        public ICommand YesDoCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (!string.IsNullOrEmpty(App.Token))
                    {
                        IsYesDoEnable = false;
                        await App.Current.MainPage.Navigation.PushPopupAsync(new TaskConfirmPopupPage(Task_Id));
                        IsYesDoEnable = true;
                    }
                    else
                    {
                        await UserDialogs.Instance.AlertAsync("", "Please login first", "Ok");
                    }
                });
            }
        }
        /// <summary>
        /// Disables confirm until AssignTask has finished.
        /// </summary>
        public ICommand ConfrimButton
        {
            get
            {
                return new Command(() =>
                {
                    IsConfrimEnable = false;
                    // AssignTask is async void, so this lambda returns at AssignTask's first
                    // await. The button comes back only through AssignTask's finally block, on
                    // every path, including the not-signed-in path.
                    AssignTask();
                });
            }
        }
        /// <summary>
        /// Shows an uploading popup for a fixed two seconds, then opens WorkDonePage for this task,
        /// then removes the top popup if any popup is still open. No server request is made here.
        /// </summary>
        public ICommand TaskCompleteCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        IsMarkCompleteEnable = false;
                        await App.Current.MainPage.Navigation.PushPopupAsync(new UploadingPopupPage());
                        await Task.Delay(2000);
                        await App.Current.MainPage.Navigation.PushAsync(new WorkDonePage(Task_Id));
                        if (PopupNavigation.Instance.PopupStack.Any())
                        {
                            await PopupNavigation.Instance.PopAsync();
                        }
                        // This sits inside the try, so it runs only when every navigation step
                        // above has completed; if any step throws, the button stays disabled.
                        IsMarkCompleteEnable = true;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                });
            }
        }

        /// <summary>
        /// Disables redo while the redo popup is pushed, so repeated taps cannot open it twice.
        /// </summary>
        public ICommand ReDoCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsRedoEnable = false;
                    await App.Current.MainPage.Navigation.PushPopupAsync(new ReDoTaskPopupPage(Task_Id));
                    IsRedoEnable = true;
                });
            }
        }
        /// <summary>
        /// Starts ReDoTask without waiting for it; ReDoTask catches its own errors.
        /// </summary>
        public ICommand ConfirmReDoCommand
        {
            get
            {
                return new Command(() =>
                {
                    ReDoTask();
                });
            }
        }

        /// <summary>
        /// Builds the same body as the assign request: only TaskId is filled.
        /// </summary>
        private AssignTaskRequestModel CreateReDoRequest()
        {
            AssignTaskRequestModel model = new AssignTaskRequestModel();
            model.TaskId = Task_Id;
            return model;
        }
        /// <summary>
        /// Posts a redo for Task_Id. On success it closes the top popup and then pops the detail
        /// page, in that order, so the redo popup goes before the screen beneath it. A null
        /// response returns early and a failed one shows nothing. In every case the finally block
        /// calls HideLoader after the ShowLoading above.
        /// </summary>
        public async void ReDoTask()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("");
                var response = await Api_Service.CallApi(HttpMethod.Post, Constants.RedoTask, JsonConvert.SerializeObject(CreateReDoRequest()), true);
                if (response == null)
                {
                    return;
                }
                if (response.Success)
                {
                    await PopupNavigation.Instance.PopAsync();
                    await App.Current.MainPage.Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                HideLoader();
            }
        }

        private AssignTaskRequestModel CreateAssignRequest()
        {
            AssignTaskRequestModel model = new AssignTaskRequestModel();
            model.TaskId = Task_Id;
            return model;
        }

        /// <summary>
        /// SubmittedDate is the device's local date written as four-digit year, two-digit month and
        /// two-digit day joined by hyphens, with no time part.
        /// </summary>
        private CompleteTaskRequestModel CreateCompleteRequest()
        {
            CompleteTaskRequestModel model = new CompleteTaskRequestModel();
            model.taskId = Task_Id;
            model.SubmittedDate = DateTime.Now.ToString("yyyy-MM-dd");
            return model;
        }

        /// <summary>
        /// Requires a token; without one it alerts and replaces the whole MainPage with LoginPage.
        /// With a token it posts the assignment. On success it hides the loader, pops the confirm
        /// popup, shows SuccessMessagePopup(1) for two seconds, pops that popup and then pops the
        /// detail page. A response whose Success is false shows ErrorMessagePopup. A null response
        /// or body, or a body whose Success is false, returns with no message. The finally block
        /// always hides the loader and re-enables confirm.
        /// </summary>
        private async void AssignTask()
        {
            try
            {
                if (!string.IsNullOrEmpty(App.Token))
                {
                    UserDialogs.Instance.ShowLoading("");
                    var response = await Api_Service.CallApi(HttpMethod.Post, Constants.AssignUrl, JsonConvert.SerializeObject(CreateAssignRequest()), true);
                    if (response == null)
                    {
                        return;
                    }

                    if (response.Success)
                    {
                        var assignTask = Api_Service.ConvertResult<AssignedTaskResponseModel>(response);
                        if (assignTask == null)
                        {
                            return;
                        }
                        if (assignTask.Success)
                        {
                            UserDialogs.Instance.HideLoading();
                            await PopupNavigation.Instance.PopAsync();
                            await App.Current.MainPage.Navigation.PushPopupAsync(new SuccessMessagePopup(1));
                            await Task.Delay(2000);
                            await PopupNavigation.Instance.PopAsync();
                            await App.Current.MainPage.Navigation.PopAsync();
                            IsConfrimEnable = true;
                        }
                    }
                    else
                    {
                        await App.Current.MainPage.Navigation.PushPopupAsync(new ErrorMessagePopup());
                    }
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync("Please login first to assign task", "Ok", null);
                    App.Current.MainPage = new LoginPage();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
                IsConfrimEnable = true;
            }
        }
        /// <summary>
        /// Sends a PUT that marks the task complete with today's date. On success it alerts the
        /// user to upload documents and opens WorkDonePage. A rejected body is toasted with its
        /// Message. Without a token it toasts and swaps MainPage for LoginPage, as AssignTask does.
        /// Null responses or bodies return quietly, and the loader is hidden in finally.
        /// </summary>
        private async void CompleteTask()
        {
            try
            {
                if (!string.IsNullOrEmpty(App.Token))
                {
                    UserDialogs.Instance.ShowLoading("");
                    var response = await Api_Service.CallApi(HttpMethod.Put, Constants.CompleteTaskUrl, JsonConvert.SerializeObject(CreateCompleteRequest()), true);
                    if (response == null)
                    {
                        return;
                    }

                    if (response.Success)
                    {
                        var completeTask = Api_Service.ConvertResult<AssignedTaskResponseModel>(response.Result);
                        if (completeTask == null)
                        {
                            return;
                        }
                        if (completeTask.Success)
                        {
                            await UserDialogs.Instance.AlertAsync("", "Task Completed Please upload documents", "Ok");
                            await App.Current.MainPage.Navigation.PushAsync(new WorkDonePage(Task_Id));
                        }
                        else
                        {
                            UserDialogs.Instance.Toast(completeTask.Message);
                        }
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast("Please login first to assign task");
                    App.Current.MainPage = new LoginPage();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Shows the shimmer, waits 500 ms, then fetches the detail with the id in the query
        /// string. A successful body fills the text properties and the visibility flags. An
        /// unsuccessful body toasts its Message, and a failed response toasts response.Error. The
        /// finally block hides the shimmer in every case, including the early returns on null.
        /// </summary>
        private async void LoadTaskDetail()
        {
            try
            {
                IsShimmerViewVisible = true;
                await Task.Delay(500);
                var response = await Api_Service.CallApi(HttpMethod.Get, Constants.TaskDetailUrl + "?Id=" + Task_Id.ToString(), null, true);
                if (response == null)
                {
                    return;
                }

                if (response.Success)
                {
                    var taskDetail = Api_Service.ConvertResult<TaskDetailResponseModel>(response.Result);
                    if (taskDetail == null)
                    {
                        return;
                    }
                    if (taskDetail.Success)
                    {
                        TaskDescription = taskDetail.Data.Description;
                        RewardPoint = taskDetail.Data.Points.ToString();
                        TaskName = taskDetail.Data.TaskName;
                        ExpiryDate = taskDetail.Data.DueDate;
                        // Duration is treated as minutes. 60 or more is shown as hh:mm, so 90
                        // becomes "01:30" and 1500 becomes "25:00". Shorter durations keep the raw
                        // string. A non-numeric value throws into the catch block.
                        if (Convert.ToInt32(taskDetail.Data.Duration) >= 60)
                        {
                            TimeSpan duration = TimeSpan.FromMinutes(Convert.ToInt32(taskDetail.Data.Duration));
                            TaskTimeRequired = $"{(int)duration.TotalHours:00}:{duration.Minutes:00}";
                        }
                        else
                        {
                            TaskTimeRequired = taskDetail.Data.Duration;
                        }
                        // Mapping of ShowDetail to action views: 0 shows I-will-do and
                        // mark-complete, 1 shows only I-will-do, 2 shows in-review, 3 accepted, 4
                        // redo and 5 expired. Branches 2 to 5 never set IsTaskMarkCompleteVisible,
                        // so it keeps the true set in the constructor. Any value outside 0 to 5
                        // leaves every flag unchanged.
                        if (ShowDetail == 0)
                        {
                            IsReDoVisible = false;
                            IsIWillDoMarkVisible = true;
                            IsTaskMarkCompleteVisible = true;
                            IsExpiredVisible = false;
                        }
                        else if (ShowDetail == 1)
                        {
                            IsReDoVisible = false;
                            IsIWillDoMarkVisible = true;
                            IsExpiredVisible = false;
                            IsTaskMarkCompleteVisible = false;
                        }
                        else if (ShowDetail == 2)
                        {
                            IsReDoVisible = false;
                            IsIWillDoMarkVisible = false;
                            IsInRiviewVisible = true;
                            IsAcceptedVisible = false;
                            IsExpiredVisible = false;
                        }
                        else if (ShowDetail == 3)
                        {
                            IsReDoVisible = false;
                            IsExpiredVisible = false;
                            IsAcceptedVisible = true;
                            IsInRiviewVisible = false;
                            IsIWillDoMarkVisible = false;
                        }
                        else if (ShowDetail == 4)
                        {
                            IsReDoVisible = true;
                            IsAcceptedVisible = false;
                            IsExpiredVisible = false;
                            IsInRiviewVisible = false;
                            IsIWillDoMarkVisible = false;
                        }
                        else if (ShowDetail == 5)
                        {
                            IsReDoVisible = false;
                            IsAcceptedVisible = false;
                            IsInRiviewVisible = false;
                            IsIWillDoMarkVisible = false;
                            IsExpiredVisible = true;
                        }                        
                    }
                    else
                    {
                        UserDialogs.Instance.Toast(taskDetail.Message);
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(response.Error.ToString());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                IsShimmerViewVisible = false;
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
