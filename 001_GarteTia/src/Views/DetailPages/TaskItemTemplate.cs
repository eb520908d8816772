namespace GarteTia.Views.DetailPages
{
    /// <summary>
    /// Loads the cells of MyTasks' task list: each call gives a new TaskItemCell tied to the
    /// page (root) whose view model holds the InfoCommand.
    /// </summary>
    public class TaskItemTemplate
    {
        public object[] parentValues;
        public MyTasks root;

        public object LoadDataTemplate()
        {
            return new TaskItemCell(root);
        }
    }
}
