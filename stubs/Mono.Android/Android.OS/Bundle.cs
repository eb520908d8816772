// Stand-in for Android.OS.Bundle: named values carried by an Intent.
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Java.Lang.Object Get(string key)
        {
            if (!values.TryGetValue(key, out var value) || value == null)
            {
                return null;
            }
            // Other values come back wrapped and readable only through ToString, where Android
            // gives typed objects such as Java.Lang.Boolean.
            return value as Java.Lang.Object ?? new Boxed(value);
        }

        internal void Put(string key, object value)
        {
            values[key] = value;
        }

        internal bool GetBoolean(string key, bool defaultValue)
        {
            return values.TryGetValue(key, out var value) && value is bool flag ? flag : defaultValue;
        }

        private sealed class Boxed : Java.Lang.Object
        {
            private readonly object value;

            public Boxed(object value)
            {
                this.value = value;
            }

            public override string ToString()
            {
                return value.ToString();
            }
        }
    }
}
