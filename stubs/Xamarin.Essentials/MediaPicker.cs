// Stand-in for Xamarin.Essentials.MediaPicker: the photo is the file the person at the phone picks (Phone.NextPhoto).
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FileResult
    {
        private readonly string fullPath;

        internal FileResult(string fullPath)
        {
            this.fullPath = fullPath;
        }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(fullPath));
    }

    public static class MediaPicker
    {
        /// <summary>
        /// Always true here, whereas the library reports whether the device can take photos.
        /// </summary>
        public static bool IsCaptureSupported => true;

        public static Task<FileResult> PickPhotoAsync() => Task.FromResult(Picked());

        public static Task<FileResult> CapturePhotoAsync() => Task.FromResult(Picked());

        static FileResult Picked() => Phone.NextPhoto == null ? null : new FileResult(Phone.NextPhoto);
    }
}
