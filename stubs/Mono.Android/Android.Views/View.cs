// Stand-in for Android.Views.View, ViewGroup and GravityFlags: views that hold their children and layout parameters.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
    }

    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        internal void AddView(View child)
        {
            // Only appends: unlike Android, a child that already has a parent is not refused and
            // no default layout parameters are set.
            children.Add(child);
        }

        public class LayoutParams : Java.Lang.Object
        {
            internal const int MatchParent = -1;

            internal LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public enum GravityFlags
    {
        Left = 3,
        Start = 8388611
    }
}
