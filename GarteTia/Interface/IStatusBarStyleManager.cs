/*
 * Platform hook that colours the status bar from a hex string.
 */
namespace GarteTia.Interface
{
    public interface IStatusBarStyleManager
    {
        void SetColoredStatusBar(string hexColor);
    }
}
