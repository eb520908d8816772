/*
 * Lets the user choose several gallery pictures and returns them as shrunk JPEG copies in the temp
 * folder. PickPhotosAsync starts a get-content intent and returns a pending task. The activity
 * must forward OnActivityResult, which passes each returned Uri through AddPicked, raises
 * OnMediaPicked for each picture and OnMediaPickedCompleted once, and then completes the task. One
 * pick at a time is tracked, through mediaPickedTcs.
 */
using Android.App;
using Android.Content;
using GarteTia.Droid.Helpers;
using GarteTia.Interface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using MediaFile = GarteTia.Model.MediaFile;

namespace GarteTia.Droid.Services
{
    public class MultiMediaPickerService : IMultiMediaPickerService
    {
        /// <summary>
        /// This is the request code under which the result returns through
        /// MainActivity.OnActivityResult.
        /// </summary>
        public const int MultiPickerResultCode = 9793;

        // Pictures are shrunk to 30% of each side before upload, e.g. 4000x3000 becomes 1200x900.
        private const float ScaleFactor = 0.3f;

        private readonly Activity activity;
        /// <summary>
        /// This holds the task of the latest PickPhotosAsync call, and null when no pick is
        /// waiting.
        /// </summary>
        private TaskCompletionSource<IList<MediaFile>> mediaPickedTcs;

        public MultiMediaPickerService(Activity activity)
        {
            this.activity = activity;
        }

        public event EventHandler<MediaFile> OnMediaPicked;
        public event EventHandler<IList<MediaFile>> OnMediaPickedCompleted;

        public Task<IList<MediaFile>> PickPhotosAsync()
        {
            var tcs = new TaskCompletionSource<IList<MediaFile>>();
            // This replaces any earlier pending source, so the next result completes only the
            // latest call's task.
            mediaPickedTcs = tcs;

            var imageIntent = new Intent(Intent.ActionGetContent);
            imageIntent.SetType("image/*");
            // Without this extra, the gallery lets the user select only one picture.
            imageIntent.PutExtra(Intent.ExtraAllowMultiple, true);

            activity.StartActivityForResult(imageIntent, MultiPickerResultCode);

            return tcs.Task;
        }

        public void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Results for other request codes belong to other callers.
            if (requestCode != MultiPickerResultCode)
            {
                return;
            }

            var mediaPicked = new List<MediaFile>();

            // A cancelled pick or a result with no data still completes the task, with an empty
            // list.
            if (resultCode == Result.Ok && data != null)
            {
                // Several pictures come as ClipData; a single one may come only as Data.
                if (data.ClipData != null)
                {
                    for (int i = 0; i < data.ClipData.ItemCount; i++)
                    {
                        AddPicked(data.ClipData.GetItemAt(i).Uri, mediaPicked);
                    }
                }
                else if (data.Data != null)
                {
                    AddPicked(data.Data, mediaPicked);
                }
            }

            OnMediaPickedCompleted?.Invoke(this, mediaPicked);
            // The null-conditional call covers a result that arrives when no pick is waiting.
            mediaPickedTcs?.TrySetResult(mediaPicked);
            // Clearing it stops a later stray result from reaching this pick's caller.
            mediaPickedTcs = null;
        }

        private void AddPicked(Android.Net.Uri uri, List<MediaFile> mediaPicked)
        {
            try
            {
                // The shrunk, upright copy is both what is shown and what is sent.
                var bytes = ImageHelpers.RotateImage(uri.Path, ScaleFactor);
                // The N format gives 32 hex digits without dashes, so each copy gets its own file
                // name.
                var path = Path.Combine(Path.GetTempPath(), $"GarteTia_{Guid.NewGuid():N}.jpg");
                File.WriteAllBytes(path, bytes);

                var media = new MediaFile { Path = path, PreviewPath = path };
                mediaPicked.Add(media);
                OnMediaPicked?.Invoke(this, media);
            }
            catch (Exception ex)
            {
                // A file that is not a readable picture is left out of the pick.
                Console.WriteLine("Could not read picture " + uri.Path + ": " + ex.Message);
            }
        }
    }
}
