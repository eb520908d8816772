/*
 * One notification: its heading, its message text, and a date and time.
 */
using System;

namespace GarteTia.Model
{
    public class NotificationItem
    {
        public string Heading { get; set; }
        public string Messages { get; set; }
        public DateTime DateTime { get; set; }
    }
}
