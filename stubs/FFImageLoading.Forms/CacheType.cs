// Stand-in for FFImageLoading.Cache.CacheType: which caches an image may use or an invalidation clears.
namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        None,
        All
    }
}
