using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Extended;

namespace GarteTia.ViewModel
{
    /// <summary>
    /// View model for a list of tasks loaded PageSize at a time as the end of the list appears.
    /// </summary>
    public abstract class PagedListViewModel<T> : BaseViewModel
    {
        #region Private Properties
        private bool _isLoading;
        private bool _isNoRecord;
        private bool _isListRefreshing;
        /// <summary>
        /// Grows each time the list starts over, so a page that arrives for an older list is dropped.
        /// </summary>
        private int _listVersion;
        #endregion

        #region Public Properties
        /// <summary>
        /// Pages loaded so far; 0 starts the list over.
        /// </summary>
        public int PageNo { get; set; }

        public int PageSize { get; set; } = 10;

        /// <summary>
        /// Positive while more pages may follow; -1 once a page came back short.
        /// </summary>
        public int ItemTreshold { get; set; }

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

        public InfiniteScrollCollection<T> TaskList { get; }
        #endregion

        #region Constructors
        protected PagedListViewModel()
        {
            TaskList = new InfiniteScrollCollection<T>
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
                    Reload();
                });
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Starts the list over after PageNo went back to 0.
        /// </summary>
        protected virtual void Reload()
        {
            LoadTaskList();
        }

        /// <summary>
        /// Loads the page after PageNo; with PageNo 0 the list starts over behind the shimmer.
        /// </summary>
        public async void LoadTaskList()
        {
            var version = _listVersion;
            try
            {
                if (PageNo == 0)
                {
                    version = ++_listVersion;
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
        private async Task<IEnumerable<T>> LoadMoreTasks()
        {
            var version = _listVersion;
            try
            {
                IsLoading = true;
                var items = await GetTaskPage(PageNo + 1);
                if (items == null || version != _listVersion)
                {
                    return Enumerable.Empty<T>();
                }
                AddPage(items);
                return items;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return Enumerable.Empty<T>();
            }
            finally
            {
                IsLoading = false;
            }
        }

        private void AddPage(List<T> items)
        {
            PageNo++;
            if (items.Count < PageSize)
            {
                ItemTreshold = -1;
            }
        }

        /// <summary>
        /// One page, or null when the call failed (the reason is shown).
        /// </summary>
        protected abstract Task<List<T>> GetTaskPage(int pageNo);
        #endregion
    }
}
