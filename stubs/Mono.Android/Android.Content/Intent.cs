// Stand-in for Android.Content.Intent and Android.Content.ClipData: what an app asks for, and what comes back.
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }
        public string Type { get; private set; }
        /// <summary>
        /// Extras gives the intent's own Bundle here, while Android's getExtras gives a copy, so
        /// changes made to it reach the intent only in this stub.
        /// </summary>
        public Bundle Extras { get; private set; }
        public Android.Net.Uri Data { get; internal set; }
        public ClipData ClipData { get; internal set; }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            PutValue(name, value);
            return this;
        }

        internal void PutValue(string name, object value)
        {
            Extras = Extras ?? new Bundle();
            Extras.Put(name, value);
        }
    }

    public class ClipData : Java.Lang.Object
    {
        private readonly List<Item> items = new List<Item>();

        internal ClipData(IEnumerable<Android.Net.Uri> uris)
        {
            foreach (var uri in uris)
            {
                items.Add(new Item(uri));
            }
        }

        public int ItemCount => items.Count;

        public Item GetItemAt(int index)
        {
            return items[index];
        }

        public class Item : Java.Lang.Object
        {
            internal Item(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            public Android.Net.Uri Uri { get; }
        }
    }
}
