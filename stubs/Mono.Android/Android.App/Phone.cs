// Stand-in for the phone itself: what the person at the phone gives (dialog answers, dates, picked files, texts) and the phone's part in starting an app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Common.Apis;
using Android.OS;

namespace Android.App
{
    public static class Phone
    {
        public static Queue<string> DialogAnswers = new Queue<string>();
        public static List<string> Dialogs = new List<string>();
        public static List<string> PickedFiles = new List<string>();
        public static Queue<DateTime> DateAnswers = new Queue<DateTime>();

        private static Activity shown;

        public static void Launch<TActivity>() where TActivity : Activity, new()
        {
            OnMainThread(() =>
            {
                var activity = new TActivity();
                activity.PerformCreate(null);
                activity.PerformStart();
                shown = activity;
            });
        }

        // What the person does and sees goes through the phone's main thread, after the work queued there before it.
        public static T OnMainThread<T>(Func<T> work)
        {
            return MainThread.Looper.Run(work);
        }

        public static void OnMainThread(Action work)
        {
            MainThread.Looper.Run(work);
        }

        // The person presses the back key: the shown activity gets it.
        public static void Back()
        {
            Console.WriteLine("[back]");
            OnMainThread(() => shown?.OnBackPressed());
        }

        public static bool ReceiveSms(string text)
        {
            return OnMainThread(() => Receive(text));
        }

        private static bool Receive(string text)
        {
            Console.WriteLine("[sms] " + text);
            if (!SmsRetriever.Listening)
            {
                return false;
            }

            SmsRetriever.Listening = false;
            var intent = new Intent(SmsRetriever.SmsRetrievedAction);
            intent.PutValue(SmsRetriever.ExtraStatus, new Statuses(CommonStatusCodes.Success));
            intent.PutValue(SmsRetriever.ExtraSmsMessage, text);
            Broadcast(intent);
            return true;
        }

        internal static Result Answer(Intent intent, out Intent data)
        {
            if (intent.Action != Intent.ActionGetContent || intent.Type == null || !intent.Type.StartsWith("image/"))
            {
                // An intent nothing can handle throws InvalidOperationException here, where
                // Android throws ActivityNotFoundException.
                throw new InvalidOperationException("No activity found to handle " + intent.Action + " " + intent.Type);
            }

            var several = intent.Extras != null && intent.Extras.GetBoolean(Intent.ExtraAllowMultiple, false);
            var files = (several ? PickedFiles : PickedFiles.Take(1)).Select(Path.GetFullPath).ToList();
            PickedFiles.Clear();
            Console.WriteLine("[picker] " + intent.Type + ": " + (files.Count == 0 ? "cancelled" : string.Join(", ", files)));

            data = null;
            if (files.Count == 0)
            {
                return Result.Canceled;
            }

            data = new Intent();
            if (files.Count == 1)
            {
                data.Data = new Android.Net.Uri(files[0]);
            }
            else
            {
                data.ClipData = new ClipData(files.Select(f => new Android.Net.Uri(f)));
            }
            return Result.Ok;
        }

        private static void Broadcast(Intent intent)
        {
            var receivers = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(n => n.Name == typeof(Phone).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract)
                .Where(t => t.GetCustomAttribute<BroadcastReceiverAttribute>()?.Enabled == true)
                .Where(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)));

            // Each matching receiver is made and run at once, inside this call; Android reads
            // receivers from the manifest and delivers the broadcast later on the main thread.
            foreach (var type in receivers.ToList())
            {
                var receiver = (BroadcastReceiver)Activator.CreateInstance(type, true);
                receiver.OnReceive(Application.Context, intent);
            }
        }
    }
}
