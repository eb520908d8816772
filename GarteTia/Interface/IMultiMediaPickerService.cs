/*
 * Picks several pictures at once: the task returns them all, while events report each file and the
 * finished list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarteTia.Model;

namespace GarteTia.Interface
{
    public interface IMultiMediaPickerService
    {
        event EventHandler<MediaFile> OnMediaPicked;
        event EventHandler<IList<MediaFile>> OnMediaPickedCompleted;
        Task<IList<MediaFile>> PickPhotosAsync();
    }
}
