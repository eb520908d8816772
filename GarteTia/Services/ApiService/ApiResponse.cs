namespace GarteTia.Services.ApiService
{
    public class ApiResponse
    {
        /// <summary>
        /// The HTTP call succeeded (2xx).
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// The parsed body (a JToken), null when the call did not get one.
        /// </summary>
        public object Result { get; set; }
        /// <summary>
        /// Why the call failed.
        /// </summary>
        public string Error { get; set; }
    }
}
