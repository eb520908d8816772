using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views.DetailPages
{
    /// <summary>
    /// One task in the My Tasks list. Its info icon runs the InfoCommand of Root's view model
    /// with the cell's task.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskItemCell : ViewCell
    {
        public TaskItemCell(Page root)
        {
            Root = root;
            InitializeComponent();
        }

        public Page Root { get; }
    }
}
