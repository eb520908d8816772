// Stand-in for AndroidX.DrawerLayout.Widget.DrawerLayout: a view group whose drawers sit at a gravity.
using Android.Content;
using Android.Views;

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(ViewGroup.LayoutParams source) : base(source.Width, source.Height)
            {
            }

            internal LayoutParams(int width, int height) : base(width, height)
            {
            }

            public int Gravity { get; set; }
        }
    }
}
