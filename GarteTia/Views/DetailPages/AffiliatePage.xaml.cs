/*
 * Binds the page to a fresh view model, shares a referral message built from the button's text
 * through the platform share sheet, and sends the hardware back button to the view model's home
 * command instead of the default back navigation.
 */
using GarteTia.ViewModel;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AffiliatePage : ContentPage
    {
        AffiliatePageViewModel _affiliatePageViewModel = new AffiliatePageViewModel();
        public AffiliatePage()
        {
            InitializeComponent();
            this.BindingContext = _affiliatePageViewModel;
        }
        //Referral apps Share optioN
        private async void referalcodeBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The referral code comes from the button's own Text, so the button must already
                // show the code when tapped.
                string Sharetext = "Hi! I am using GarteTia application for earning vouchers by completing the tasks uploaded by many companies. So, use my refer code (" + referalcodeBtn.Text + ") to earn some exciting vouchers. It's safe and secure app http://www.w3school.com";
                if (string.IsNullOrEmpty(Sharetext))
                    return;

                await Share.RequestAsync(new ShareTextRequest
                {
                    Text = Sharetext,
                    Title = "GarteTia"
                });
              
            }
            catch (Exception ex)
            {
               
                // Share failures are only logged to the console; the user sees nothing.
                Console.WriteLine(ex.Message);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            _affiliatePageViewModel.CmdNavigateToHome.Execute(false);
            // Returning true marks back as handled, so the default page pop does not also run.
            return true;
        }
    }
}
