/*
 * Code-behind for the registration page that binds a RegisterViewModel and updates its validity
 * flags as text changes. The phone number must be exactly ten digits, and the full name may
 * contain only letters and spaces.
 */
using GarteTia.ViewModel;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        /// <summary>
        /// The same instance serves as the binding context and is updated by both handlers.
        /// </summary>
        RegisterViewModel registervm = new RegisterViewModel();
        public RegisterPage()
        {
            InitializeComponent();
            BindingContext = registervm;
        }

        void CustomEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // For example, "0123456789" sets the flag true, while nine digits or "012-345-6789"
            // sets it false.
            if (Regex.IsMatch(phoneNoEntry.Text, "^[0-9]{10}$"))
            {
                registervm.IsPhoneNoValid = true;
            }
            else
            {
                registervm.IsPhoneNoValid = false;
            }
        }

        async void fullName_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // An empty string does not match because "+" needs at least one character.
            bool isValid = Regex.IsMatch(e.NewTextValue, "^[a-zA-Z ]+$");
            if (isValid)
            {
                ((CustomControl.CustomEntry)sender).Text = e.NewTextValue;
                registervm.IsFullNameValid = true;

            }
            else if (e.NewTextValue.Length > 0 && isValid == false)
            {
                // When the text is empty, neither branch runs, so the flag keeps its previous
                // value.
                registervm.IsFullNameValid = false;
                ((CustomControl.CustomEntry)sender).Text = e.NewTextValue;
            }
  
        }
    }
}
