// Stand-in for Android.Content.Res.Resources and Android.Util.DisplayMetrics, read from Xamarin.Essentials.DeviceDisplay.
using Android.Util;
using Xamarin.Essentials;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public DisplayMetrics DisplayMetrics
        {
            get
            {
                // A new DisplayMetrics is built on every read, taken from DeviceDisplay's current
                // main display.
                var display = DeviceDisplay.MainDisplayInfo;
                return new DisplayMetrics((int)display.Width, (int)display.Height, (float)display.Density);
            }
        }
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        internal DisplayMetrics(int widthPixels, int heightPixels, float density)
        {
            WidthPixels = widthPixels;
            HeightPixels = heightPixels;
            Density = density;
        }

        public int WidthPixels { get; }
        public int HeightPixels { get; }
        public float Density { get; }
    }
}
