/*
 * Replaces the FlyoutPage renderer so the flyout panel is sized to the screen. After the base
 * setup it reads the base renderer's private _flyoutLayout field by reflection. It then gives that
 * panel drawer layout parameters at 70% of the display width and full display height, anchored
 * left.
 */
using Android.Content;
using AndroidX.DrawerLayout.Widget;
using System;
using System.Reflection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(FlyoutPage), typeof(GarteTia.Droid.Renderer.FlyoutPageCustomRenderer))]
namespace GarteTia.Droid.Renderer
{
    class FlyoutPageCustomRenderer : FlyoutPageRenderer
    {
        public FlyoutPageCustomRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(VisualElement oldElement, VisualElement newElement)
        {
            base.OnElementChanged(oldElement, newElement);

            // GetField returns null when no field of this name exists on the base type, and the
            // next line would then throw.
            var flyoutLayoutField = GetType().BaseType.GetField("_flyoutLayout", BindingFlags.NonPublic | BindingFlags.Instance);
            var flyoutLayoutHolder = (Android.Views.ViewGroup)flyoutLayoutField.GetValue(this);

            var drawerLayoutParams = new DrawerLayout.LayoutParams(flyoutLayoutHolder.LayoutParameters);

            var displayInfo = DeviceDisplay.MainDisplayInfo;
            var height = displayInfo.Height;
            var width = displayInfo.Width;

            // For example, a width of 1080 gives an uncoveredWidth of 324, so the flyout is 756
            // wide and 30% of the screen stays visible beside it.
            double uncoveredWidth = (width / 100.0) * 30;

            drawerLayoutParams.Width = Convert.ToInt32(width) - Convert.ToInt32(uncoveredWidth);
            drawerLayoutParams.Height = Convert.ToInt32(height);
            drawerLayoutParams.Gravity = (int)Android.Views.GravityFlags.Left;

            flyoutLayoutHolder.LayoutParameters = drawerLayoutParams;
        }
    }
}
