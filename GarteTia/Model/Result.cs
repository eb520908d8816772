namespace GarteTia.Model
{
    /// <summary>
    /// A response body read only for its outcome.
    /// </summary>
    public class Result
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
