// Stand-in for Xamarin.Forms.Extended.InfiniteScrolling's IInfiniteScrollLoader: a list source that can fetch more items.
using System.Threading.Tasks;

namespace Xamarin.Forms.Extended
{
    public interface IInfiniteScrollLoader
    {
        bool CanLoadMore { get; }

        Task LoadMoreAsync();
    }
}
