// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: when the phone starts it, the app starts and its pages show.
using Android.App;
using XApplication = Xamarin.Forms.Application;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        private XApplication application;
        private Platform platform;

        protected void LoadApplication(XApplication application)
        {
            XApplication.SetCurrentApplication(application);
            this.application = application;
            platform = new Platform(this, application);
        }

        // The back key goes to the application's pages first; only when none handles it does the activity close.
        public override void OnBackPressed()
        {
            if (platform == null || !platform.SendBackButtonPressed())
            {
                base.OnBackPressed();
            }
        }

        internal override void PerformStart()
        {
            application?.SendStart();
            platform?.Start();
        }
    }
}
