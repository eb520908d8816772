// Stand-in for Android.Content.Context: what an activity or the application gives its callers.
using Android.Content.Res;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public Resources Resources { get; } = new Resources();
    }
}
