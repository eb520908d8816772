// Stand-in for Xamarin.Essentials.Preferences: values kept in the JSON file Phone.PreferencesFile.
using System.IO;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Offers only string and int overloads; Xamarin.Essentials also has bool, long, double, float
    /// and DateTime ones, and overloads that take a shared store name.
    /// </summary>
    public static class Preferences
    {
        static readonly object Gate = new object();

        public static string Get(string key, string defaultValue) => Read(key, defaultValue);

        public static int Get(string key, int defaultValue) => Read(key, defaultValue);

        public static void Set(string key, string value) => Write(key, value == null ? null : new JValue(value));

        public static void Set(string key, int value) => Write(key, new JValue(value));

        public static void Clear()
        {
            lock (Gate)
            {
                if (File.Exists(Phone.PreferencesFile))
                {
                    File.Delete(Phone.PreferencesFile);
                }
            }
        }

        static T Read<T>(string key, T defaultValue)
        {
            lock (Gate)
            {
                var token = Load()[key];
                return token == null ? defaultValue : token.ToObject<T>();
            }
        }

        static void Write(string key, JToken value)
        {
            lock (Gate)
            {
                var values = Load();
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }
                var folder = Path.GetDirectoryName(Path.GetFullPath(Phone.PreferencesFile));
                Directory.CreateDirectory(folder);
                File.WriteAllText(Phone.PreferencesFile, values.ToString());
            }
        }

        static JObject Load()
        {
            return File.Exists(Phone.PreferencesFile) ? JObject.Parse(File.ReadAllText(Phone.PreferencesFile)) : new JObject();
        }
    }
}
