using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using GarteTia.ConstantHelper;
using GarteTia.Model;
using GarteTia.Services.ApiService;

namespace GarteTia.ViewModel
{
    /// <summary>
    /// View model for the home page: the tasks open to take, loaded PageSize at a time as the end
    /// of the list appears.
    /// </summary>
    public class HomePageViewModel : PagedListViewModel<TaskItem>
    {
        #region Methods
        /// <summary>
        /// One page of tasks, or null when the call failed (the reason is shown).
        /// </summary>
        protected override async Task<List<TaskItem>> GetTaskPage(int pageNo)
        {
            var response = await Api_Service.CallApi(HttpMethod.Get, Constants.TaskListUrl + "?PageNo=" + pageNo + "&PageSize=" + PageSize, null, true);
            if (!response.Success)
            {
                ShowToast(response.Error);
                return null;
            }
            var taskList = Api_Service.ConvertResult<TaskListResponseModel>(response.Result);
            if (taskList == null)
            {
                return null;
            }
            if (!taskList.Success)
            {
                ShowToast(taskList.Message);
                return null;
            }
            return taskList.Data ?? new List<TaskItem>();
        }
        #endregion
    }
}
