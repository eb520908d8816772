/*
 * Holds one task's name, description, point value, due date and duration; the due date stays a
 * string here rather than a DateTime.
 */
namespace GarteTia.Model
{
    public class TaskDetail
    {
        public string TaskName { get; set; }
        public string Description { get; set; }
        public int Points { get; set; }
        public string DueDate { get; set; }
        /// <summary>
        /// Minutes the task takes.
        /// </summary>
        public string Duration { get; set; }
    }
}
