namespace GarteTia.ViewModel
{
    /// <summary>
    /// View model for the about page, which shows a web page; back goes home through
    /// CmdNavigateToHome.
    /// </summary>
    public class AboutPageViewModel : BaseViewModel
    {
    }
}
