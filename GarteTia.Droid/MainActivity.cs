/*
 * Starts the Xamarin.Forms app on Android. OnCreate initializes Forms, stores the screen size in
 * density-independent units on App, creates the picture picker and hands it to App, registers the
 * SMS listener, and only then loads App. OnActivityResult passes every activity result on to the
 * picker so that its pending pick can finish.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using GarteTia.Droid.Listener;
using GarteTia.Droid.Services;
using GarteTia.Interface;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace GarteTia.Droid
{
    /// <summary>
    /// ConfigurationChanges lists changes the activity handles itself, so rotating or resizing does
    /// not recreate it and run OnCreate again.
    /// </summary>
    [Activity(Label = "GarteTia", Icon = "@mipmap/icon", Theme = "@style/MainTheme", MainLauncher = true,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    public class MainActivity : FormsAppCompatActivity
    {
        private MultiMediaPickerService multiMediaPickerService;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Forms must be initialized before LoadApplication builds the App.
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // Popups are sized in density-independent units: 1080 px at density 2.75 gives 392.
            var metrics = Resources.DisplayMetrics;
            // The casts truncate: 2400 px at density 2.75 gives 872.7, which is stored as 872.
            App.ScreenHeight = (int)(metrics.HeightPixels / metrics.Density);
            App.ScreenWidth = (int)(metrics.WidthPixels / metrics.Density);

            multiMediaPickerService = new MultiMediaPickerService(this);
            // This is set before LoadApplication creates the App, so it already holds the picker
            // when the App starts.
            App.MultiPicker = multiMediaPickerService;

            DependencyService.Register<IListenToSmsRetriever, ListenToSms>();

            LoadApplication(new App());
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The picker ignores request codes other than its own.
            multiMediaPickerService.OnActivityResult(requestCode, resultCode, data);
        }
    }
}
