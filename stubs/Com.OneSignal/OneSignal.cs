// Stand-in for Com.OneSignal: keeps the opened-notification handler and gives a player id, stable per process.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal
{
    public sealed class OneSignal
    {
        static readonly string PlayerId = Guid.NewGuid().ToString();

        LOG_LEVEL logLevel = LOG_LEVEL.NONE;
        Action<OSNotificationOpenedResult> notificationOpened;

        public static OneSignal Current { get; } = new OneSignal();

        /// <summary>
        /// Ignores visualLevel, which OneSignal uses to show log messages as alerts on screen.
        /// </summary>
        public void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel)
        {
            this.logLevel = logLevel;
        }

        public OneSignalBuilder StartInit(string appId) => new OneSignalBuilder(this, appId);

        public void RegisterForPushNotifications()
        {
            Log("registered for push notifications as " + PlayerId);
        }

        public Task<IdsAvailable> IdsAvailableAsync() => Task.FromResult(new IdsAvailable { PlayerId = PlayerId });

        internal void Init(string appId, Action<OSNotificationOpenedResult> opened)
        {
            notificationOpened = opened;
            Log("initialised for app " + appId);
        }

        internal void Open(string title)
        {
            Log("notification opened: " + title);
            var result = new OSNotificationOpenedResult();
            result.notification.payload.title = title;
            notificationOpened?.Invoke(result);
        }

        void Log(string text)
        {
            if (logLevel == LOG_LEVEL.VERBOSE)
            {
                Console.WriteLine("[onesignal] " + text);
            }
        }
    }

    public sealed class OneSignalBuilder
    {
        readonly OneSignal oneSignal;
        readonly string appId;
        Action<OSNotificationOpenedResult> opened;

        internal OneSignalBuilder(OneSignal oneSignal, string appId)
        {
            this.oneSignal = oneSignal;
            this.appId = appId;
        }

        /// <summary>
        /// Ignores the settings, which OneSignal applies at init.
        /// </summary>
        public OneSignalBuilder Settings(Dictionary<string, bool> settings) => this;

        public OneSignalBuilder HandleNotificationOpened(Action<OSNotificationOpenedResult> opened)
        {
            this.opened = opened;
            return this;
        }

        /// <summary>
        /// Ignores the option, which OneSignal uses for notifications that arrive while the app is
        /// in focus.
        /// </summary>
        public OneSignalBuilder InFocusDisplaying(OSInFocusDisplayOption displayOption) => this;

        public void EndInit() => oneSignal.Init(appId, opened);
    }
}
