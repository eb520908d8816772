// Stand-in for Xamarin.Forms.Extended.InfiniteScrolling's InfiniteScrollCollection: a list that fetches and appends its
// next items through OnLoadMore while OnCanLoadMore allows.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Xamarin.Forms.Extended
{
    /// <summary>
    /// Has no OnBeforeLoadMore, OnAfterLoadMore or OnError hooks, which the library's collection
    /// offers around each load.
    /// </summary>
    public class InfiniteScrollCollection<T> : ObservableCollection<T>, IInfiniteScrollLoader
    {
        private bool _isLoadingMore;

        public Func<Task<IEnumerable<T>>> OnLoadMore { get; set; }

        public Func<bool> OnCanLoadMore { get; set; }

        public bool CanLoadMore => OnLoadMore != null && (OnCanLoadMore?.Invoke() ?? true);

        public async Task LoadMoreAsync()
        {
            if (_isLoadingMore || !CanLoadMore)
            {
                return;
            }
            _isLoadingMore = true;
            try
            {
                var items = await OnLoadMore();
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        Add(item);
                    }
                }
            }
            finally
            {
                _isLoadingMore = false;
            }
        }
    }
}
