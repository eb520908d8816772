// Stand-in for the phone's screen behind Acr.UserDialogs: toasts shown and the loading indicator.
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public static class Phone
    {
        public static List<string> Toasts = new List<string>();
        public static bool IsLoading;
    }
}
