// Stand-in for Xamarin.Essentials.MediaPicker: the photo is the file the person at the phone picks (Phone.NextPhoto).
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }
        public string FileName { get; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class MediaPicker
    {
        public static bool IsCaptureSupported => Phone.HasCamera;

        public static Task<FileResult> PickPhotoAsync() => Task.FromResult(Picked());

        public static Task<FileResult> CapturePhotoAsync()
        {
            if (!Phone.HasCamera)
            {
                throw new FeatureNotSupportedException("This phone has no camera.");
            }
            return Task.FromResult(Picked());
        }

        static FileResult Picked() => Phone.NextPhoto == null ? null : new FileResult(Phone.NextPhoto);
    }
}
