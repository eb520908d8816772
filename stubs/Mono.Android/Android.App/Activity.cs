// Stand-in for Android.App.Activity, Application, Result and ActivityAttribute.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        // Nothing handled the back key: the activity closes and the phone shows what was under it.
        public virtual void OnBackPressed()
        {
            Console.WriteLine("[back] " + GetType().Name + " closes");
        }

        /// <summary>
        /// OnActivityResult runs here before this method returns, with the phone's answer; Android
        /// delivers the result later, once the started activity finishes.
        /// </summary>
        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            var resultCode = Phone.Answer(intent, out var data);
            OnActivityResult(requestCode, resultCode, data);
        }

        internal void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        internal virtual void PerformStart()
        {
        }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }
}
