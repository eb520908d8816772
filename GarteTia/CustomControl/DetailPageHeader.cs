namespace GarteTia.CustomControl
{
    /// <summary>
    /// Header of the pages pushed on the navigation stack: a back icon that returns to the
    /// previous page, and the page title.
    /// </summary>
    public class DetailPageHeader : PageHeader
    {
        public DetailPageHeader() : base("back.png", 20)
        {
        }

        protected override async void OnIconClicked()
        {
            if (Navigation.NavigationStack.Count > 1)
            {
                await Navigation.PopAsync();
            }
        }
    }
}
