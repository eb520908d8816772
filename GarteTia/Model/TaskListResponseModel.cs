/*
 * Wraps a page of TaskItem rows with the server's success flag and message.
 */
using System.Collections.Generic;

namespace GarteTia.Model
{
    public class TaskListResponseModel
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public List<TaskItem> Data { get; set; }
    }
}
