/*
 * Request body naming, by id, the task to assign.
 */
namespace GarteTia.Model
{
    public class AssignTaskRequestModel
    {
        public long TaskId { get; set; }
    }
}
