using Xamarin.Forms;

namespace GarteTia.CustomControl
{
    /// <summary>
    /// An entry drawn without its own border, for fields placed inside a frame.
    /// </summary>
    public class BorderlessEntry : Entry
    {
    }
}
