using Xamarin.Forms;

namespace GarteTia.CustomControl
{
    /// <summary>
    /// A multi-line editor drawn without its own border, for fields placed inside a frame.
    /// </summary>
    public class BorderlessEditor : Editor
    {
    }
}
