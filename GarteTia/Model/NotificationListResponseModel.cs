/*
 * Reply carrying a list of notifications, with its outcome and message.
 */
using System.Collections.Generic;

namespace GarteTia.Model
{
    public class NotificationListResponseModel
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public List<NotificationItem> Data { get; set; }
    }
}
