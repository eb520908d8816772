namespace GarteTia.Enums
{
    /// <summary>
    /// Messages sent through Utilities.Notify.
    /// </summary>
    public enum Events
    {
        /// <summary>
        /// A sign-in code read from an SMS (the platform's SMS receiver sends it).
        /// </summary>
        OnReceiveOTP
    }
}
