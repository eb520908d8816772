// Stand-in for the phone behind Xamarin.Essentials: what the person at the phone gives and is shown.
using System;
using System.Collections.Generic;
using System.IO;

namespace Xamarin.Essentials
{
    public static class Phone
    {
        public static string PreferencesFile = Path.Combine(DataFolder(), "Xamarin.Essentials.preferences.json");
        public static string NextPhoto;
        public static string ClipboardText;
        public static List<string> Shares = new List<string>();

        static string DataFolder()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return string.IsNullOrEmpty(folder) ? Path.GetTempPath() : folder;
        }
    }
}
