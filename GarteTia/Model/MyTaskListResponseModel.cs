/*
 * Reply carrying the user's tasks, with its outcome and message.
 */
using System.Collections.Generic;

namespace GarteTia.Model
{
    public class MyTaskListResponseModel
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public List<MyTask> Data { get; set; }
    }
}
