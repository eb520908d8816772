/*
 * Password-change popup page that binds its XAML to a view model it creates itself, and sets that
 * view model's three password validity flags to true every time the popup appears.
 */
using GarteTia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Created with each page instance, so this popup's state belongs to this page object
        /// alone.
        /// </summary>
        readonly MyProfilePageViewModel _myProfilePageViewModel = new MyProfilePageViewModel();

        public ChangePasswordPage()
        {
            InitializeComponent();
            BindingContext = _myProfilePageViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Done on each appearance, not only in the constructor, so reopening the same page
            // instance starts again with all three flags true.
            _myProfilePageViewModel.IsOldPasswordValid = true;
            _myProfilePageViewModel.IsConfirmPasswordValid = true;
            _myProfilePageViewModel.IsNewPasswordValid = true;
        }
    }
}
