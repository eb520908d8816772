namespace GarteTia.Model
{
    /// <summary>
    /// The body of the task and profile updates; Data is the user's profile after an update.
    /// </summary>
    public class AssignedTaskResponseModel
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public ProfileData Data { get; set; }
    }
}
