namespace GarteTia.Model
{
    /// <summary>
    /// The parameter type of the Google sign-in command; the sign-in itself reads the account from
    /// the Google client.
    /// </summary>
    public class GoogleAuthModel
    {
    }
}
