using System;

namespace GarteTia.Model
{
    /// <summary>
    /// A task open to take, as listed on the home page.
    /// </summary>
    public class TaskItem
    {
        public long Id { get; set; }
        public string TaskName { get; set; }
        public int Points { get; set; }
        public DateTime DueDate { get; set; }
    }
}
