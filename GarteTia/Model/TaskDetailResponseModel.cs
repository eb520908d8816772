/*
 * Wraps one TaskDetail with the server's success flag and message.
 */
namespace GarteTia.Model
{
    public class TaskDetailResponseModel
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public TaskDetail Data { get; set; }
    }
}
