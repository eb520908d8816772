using Xamarin.Forms;

namespace GarteTia.CustomControl
{
    /// <summary>
    /// The entry for the code sent by SMS; the phone may fill it in from the received message.
    /// </summary>
    public class AutoFillEntryControl : Entry
    {
    }
}
