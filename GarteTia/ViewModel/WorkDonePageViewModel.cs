/*
 * Collects the proof that a task is done, namely the picked images in Media and the typed Remarks,
 * and sends it as the task's completion. SubmitWorkDoneCommand checks that both are present and
 * only then opens SubmitTaskPopup, bound to this same instance; its confirm runs ConfirmCommand
 * and so CompleteTask. CompleteTask closes the popup, builds the request from the current Media
 * and Remarks and sends it with a PUT. On success it shows the success popup before going back to
 * the root page. Changes to Media drive HeightRequestOfImages and ImageViewVisibility, and
 * _isSubmitting keeps two confirms from sending twice.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using GarteTia.ConstantHelper;
using GarteTia.Model;
using GarteTia.Services.ApiService;
using GarteTia.Views.Popup;
using Xamarin.Forms;

namespace GarteTia.ViewModel
{
    /// <summary>
    /// View model for sending the proof of a finished task: screenshots and remarks, confirmed in
    /// SubmitTaskPopup and sent with the task's completion.
    /// </summary>
    public class WorkDonePageViewModel : BaseViewModel
    {
        #region Private Properties
        /// <summary>
        /// The picked images sit in rows of three, each this tall.
        /// </summary>
        private const int ImageRowHeight = 100;
        private const int ImagesPerRow = 3;
        private readonly long _taskId;
        private bool _isImageValidationVisible;
        private bool _isRemarkValidationVisible;
        private string _remarks;
        /// <summary>
        /// Set while the completion is being sent, so a second confirm sends nothing.
        /// </summary>
        private bool _isSubmitting;
        #endregion

        #region Public Properties
        public ObservableCollection<MediaFile> Media { get; } = new ObservableCollection<MediaFile>();

        /// <summary>
        /// Rows times row height, with the row count rounded up by integer division. For example, 4
        /// images give (4 + 2) / 3 = 2 rows, so 200; 3 images give 100; none give 0.
        /// </summary>
        public double HeightRequestOfImages => (Media.Count + ImagesPerRow - 1) / ImagesPerRow * ImageRowHeight;

        public bool ImageViewVisibility => Media.Count > 0;

        public bool IsImageValidationVisible
        {
            get => _isImageValidationVisible;
            set
            {
                _isImageValidationVisible = value;
                OnPropertyChanged(nameof(IsImageValidationVisible));
            }
        }

        public bool IsRemarkValidationVisible
        {
            get => _isRemarkValidationVisible;
            set
            {
                _isRemarkValidationVisible = value;
                OnPropertyChanged(nameof(IsRemarkValidationVisible));
            }
        }

        public string Remarks
        {
            get => _remarks;
            set
            {
                _remarks = value;
                OnPropertyChanged(nameof(Remarks));
            }
        }
        #endregion

        #region Constructors
        public WorkDonePageViewModel(long taskId)
        {
            _taskId = taskId;
            // Starts empty rather than null. SubmitWorkDoneCommand rejects null or blank remarks
            // before CreateCompleteRequest calls Trim on them.
            Remarks = string.Empty;
            // The two computed properties have no setter, so their change is raised here after
            // every add, remove or clear of Media.
            Media.CollectionChanged += (sender, e) =>
            {
                OnPropertyChanged(nameof(HeightRequestOfImages));
                OnPropertyChanged(nameof(ImageViewVisibility));
            };
        }
        #endregion

        #region Commands
        /// <summary>
        /// Adds the images picked on the phone.
        /// </summary>
        public ICommand SelectImagesCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // New picks are appended to the earlier ones; nothing here drops a file
                        // that is picked again.
                        foreach (var file in await App.MultiPicker.PickPhotosAsync())
                        {
                            Media.Add(file);
                        }
                        // Only clears the image message; only SubmitWorkDoneCommand shows it.
                        if (Media.Count > 0)
                        {
                            IsImageValidationVisible = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                });
            }
        }

        /// <summary>
        /// The parameter is the MediaFile whose delete button was tapped.
        /// </summary>
        public ICommand RemoveImage
        {
            get
            {
                return new Command((parameter) =>
                {
                    // A parameter that is not a MediaFile is ignored; Remove takes out the first
                    // matching entry.
                    if (parameter is MediaFile file)
                    {
                        Media.Remove(file);
                    }
                });
            }
        }

        /// <summary>
        /// Shows what is missing, or asks for confirmation in SubmitTaskPopup, whose Confirm
        /// button binds ConfirmCommand here.
        /// </summary>
        public ICommand SubmitWorkDoneCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // Both flags are set before returning, so both messages can show at once.
                        // For example, no images and remarks of only spaces make both true.
                        IsImageValidationVisible = Media.Count == 0;
                        IsRemarkValidationVisible = string.IsNullOrWhiteSpace(Remarks);
                        if (IsImageValidationVisible || IsRemarkValidationVisible)
                        {
                            return;
                        }
                        // Binding the popup to this instance lets its Confirm button reach
                        // ConfirmCommand here and send the same Media and Remarks that were
                        // checked.
                        var popup = new SubmitTaskPopup(_taskId)
                        {
                            BindingContext = this
                        };
                        await PopupNavigation.Instance.PushAsync(popup);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                });
            }
        }

        public ICommand ConfirmCommand
        {
            get
            {
                // Runs no checks of its own; the checks in SubmitWorkDoneCommand run before the
                // popup that binds this command opens.
                return new Command(() =>
                {
                    CompleteTask();
                });
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The completion with today's date, the remarks and each picked image as base64.
        /// </summary>
        private CompleteTaskRequestModel CreateCompleteRequest()
        {
            CompleteTaskRequestModel model = new CompleteTaskRequestModel();
            model.taskId = _taskId;
            // Local date, without time, in year-month-day form.
            model.SubmittedDate = DateTime.Now.ToString("yyyy-MM-dd");
            model.Remarks = Remarks.Trim();
            // Each file is read whole from its Path only now, at send time. A file that can no
            // longer be read throws, and CompleteTask catches and logs that, leaving the page
            // open.
            model.Images = Media.Select(file => Convert.ToBase64String(File.ReadAllBytes(file.Path))).ToList();
            return model;
        }

        /// <summary>
        /// Closes the confirm popup and sends the completion. On success it shows the success popup
        /// for 2 seconds and returns to the list the task was opened from; otherwise the reason
        /// shows and the page stays.
        /// </summary>
        private async void CompleteTask()
        {
            // The flag is checked and set before the first await, so a second confirm while a send
            // is running returns here at once.
            if (_isSubmitting)
            {
                return;
            }
            try
            {
                _isSubmitting = true;
                // Closes the confirm popup if it is still open; with an empty stack, PopAsync is
                // not called.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    await PopupNavigation.Instance.PopAsync();
                }
                UserDialogs.Instance.ShowLoading("");
                var response = await Api_Service.CallApi(HttpMethod.Put, Constants.CompleteTaskUrl, JsonConvert.SerializeObject(CreateCompleteRequest()), true);
                if (!response.Success)
                {
                    ShowToast(response.Error);
                    // The finally hides the loading indicator and clears _isSubmitting, so the
                    // user can confirm again.
                    return;
                }
                var completeTask = Api_Service.ConvertResult<AssignedTaskResponseModel>(response.Result);
                if (completeTask == null)
                {
                    // A reply that cannot be converted ends the send without a message from this
                    // method.
                    return;
                }
                if (completeTask.Success)
                {
                    // Hidden before the success popup so the two do not overlap; the finally then
                    // hides it a second time.
                    UserDialogs.Instance.HideLoading();
                    await PopupNavigation.Instance.PushAsync(new SuccessMessagePopup(2));
                    await Task.Delay(2000);
                    await PopupNavigation.Instance.PopAsync();
                    await Application.Current.MainPage.Navigation.PopToRootAsync();
                }
                else
                {
                    ShowToast(completeTask.Message);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
                _isSubmitting = false;
            }
        }
        #endregion
    }
}
