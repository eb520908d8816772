/*
 * Sends and receives app-wide events through MessagingCenter, using the Events value's name as the
 * message and one private sender object for every send. Notify and Subscribe must use the same
 * Events value. A subscriber's action runs only when the sent value is a T; a null or differently
 * typed value is dropped without notice.
 */
using System;
using GarteTia.Enums;
using Xamarin.Forms;

namespace GarteTia.Utility
{
    /// <summary>
    /// App-wide events over MessagingCenter, the message being the event's name.
    /// </summary>
    public static class Utilities
    {
        private static readonly object Sender = new object();

        public static void Notify(Events e, object value)
        {
            MessagingCenter.Send<object, object>(Sender, e.ToString(), value);
        }

        public static void Subscribe<T>(object subscriber, Events e, Action<T> action)
        {
            MessagingCenter.Subscribe<object, object>(subscriber, e.ToString(), (sender, value) =>
            {
                if (value is T item)
                {
                    action(item);
                }
            });
        }
    }
}
