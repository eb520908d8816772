// Stand-in for the phone behind Com.OneSignal: the person at the phone opens a notification.
namespace Com.OneSignal
{
    public static class Phone
    {
        public static void OpenNotification(string title) => OneSignal.Current.Open(title);
    }
}
