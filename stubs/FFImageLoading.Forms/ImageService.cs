// Stand-in for FFImageLoading.ImageService: starts image loads from a stream.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using FFImageLoading.Cache;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public TaskParameter LoadStream(Func<CancellationToken, Task<Stream>> stream)
        {
            return new TaskParameter(stream);
        }

        // Loads from a stream have no key, so they are never cached and there is nothing to clear.
        public Task InvalidateCacheAsync(CacheType cacheType)
        {
            return Task.CompletedTask;
        }
    }
}
