/*
 * Hosts the work-done screen for one task. The constructor builds a view model from the task id
 * and uses it as the binding context. It keeps a reference so the editor's text-changed handler
 * can hide the remark validation message once remarks have been entered.
 */
namespace GarteTia.Views
{
    using DLToolkit.Forms.Controls;

    using GarteTia.CustomControl;
    using GarteTia.Services;
    using GarteTia.ViewModel;

    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Signature of the given <see cref="WorkDonePage" />.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkDonePage
    {
        #region Fields

        /// <summary>
        /// Same instance as the BindingContext, kept so the handler can reach it without casting.
        /// </summary>
        private WorkDonePageViewModel _workDonePageViewModel;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkDonePage" /> class.
        /// </summary>
        /// <param name="taskId">The task identifier.</param>
        public WorkDonePage(long taskId)
        {
            this.InitializeComponent();
            this.BindingContext = this._workDonePageViewModel = new WorkDonePageViewModel(taskId);
        }

        #endregion

        #region MethodS
        private void BorderlessEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The message is only ever hidden here; clearing the text again does not bring it
            // back.
            if (_workDonePageViewModel.Remarks.Length > 0)
            {
                _workDonePageViewModel.IsRemarkValidationVisible = false; 
            }
        }
        #endregion
    }
}
