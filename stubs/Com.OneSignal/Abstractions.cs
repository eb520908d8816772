// Stand-in for Com.OneSignal.Abstractions: the log levels, display option and opened-notification result the app names.
namespace Com.OneSignal.Abstractions
{
    public enum LOG_LEVEL
    {
        NONE,
        VERBOSE
    }

    public enum OSInFocusDisplayOption
    {
        Notification
    }

    public class OSNotificationPayload
    {
        public string title;
    }

    public class OSNotification
    {
        public OSNotificationPayload payload = new OSNotificationPayload();
    }

    public class OSNotificationOpenedResult
    {
        public OSNotification notification = new OSNotification();
    }

    public class IdsAvailable
    {
        public string PlayerId { get; set; }
    }
}
