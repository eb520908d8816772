/*
 * Profile page that binds its controls to one view model it creates itself, sets a phone-number
 * flag on that model as text changes, and sends the back button through the model's home command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Text.RegularExpressions;
using GarteTia.ViewModel;

namespace GarteTia.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyProfilePage : ContentPage
    {
        MyProfilePageViewModel _myProfilePageViewModel = new MyProfilePageViewModel();

        public MyProfilePage()
        {
            InitializeComponent();
            this.BindingContext = _myProfilePageViewModel;
        }

        private void CustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Exactly ten digits (e.g. 5551234567) sets IsPhoneNumberValid to false; nine or
            // eleven digits, or any other character, sets it true.
            if (Regex.IsMatch(phoneNoEntry.Text, "^[0-9]{10}$"))
                _myProfilePageViewModel.IsPhoneNumberValid = false;
            else
                _myProfilePageViewModel.IsPhoneNumberValid = true;
        }

        protected override bool OnBackButtonPressed()
        {
            _myProfilePageViewModel.CmdNavigateToHome.Execute(false);
            // Returning true cancels the default back navigation.
            return true;
        }
    }
}
