// Stand-in for the page dialogs of Xamarin.Forms.Platform.Android: answered with the button the person taps, else cancel.
using System;
using System.Linq;
using Android.App;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    internal static class PageDialogs
    {
        private static readonly object Subscriber = new object();
        private static bool subscribed;

        internal static void Subscribe()
        {
            if (subscribed)
            {
                return;
            }
            subscribed = true;

            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, args) =>
            {
                var tapped = Show("alert", args.Title + ": " + args.Message, new[] { args.Accept, args.Cancel }, args.Cancel);
                args.SetResult(tapped != null && tapped == args.Accept);
            });

            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (page, args) =>
            {
                var buttons = new[] { args.Destruction }.Concat(args.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { args.Cancel });
                args.SetResult(Show("action sheet", args.Title, buttons.ToArray(), args.Cancel));
            });
        }

        private static string Show(string kind, string text, string[] buttons, string cancel)
        {
            buttons = buttons.Where(b => b != null).ToArray();
            var shown = "[" + kind + "] " + text + " [" + string.Join(" | ", buttons) + "]";
            Phone.Dialogs.Add(shown);

            // With no answer queued, the dialog is cancelled at once; on a device it stays open
            // until a button or the back key closes it.
            var answer = Phone.DialogAnswers.Count > 0 ? Phone.DialogAnswers.Dequeue() : null;
            var tapped = answer != null && buttons.Contains(answer) ? answer : cancel;
            Console.WriteLine(shown + " -> " + (tapped ?? "dismissed") + (answer != null && answer != tapped ? " (no button \"" + answer + "\")" : ""));
            return tapped;
        }
    }
}
