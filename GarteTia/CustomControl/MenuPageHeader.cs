using Xamarin.Forms;

namespace GarteTia.CustomControl
{
    /// <summary>
    /// Header of the pages shown in the dashboard's flyout: a menu icon that opens the flyout,
    /// the page title, and an optional image at the end.
    /// </summary>
    public class MenuPageHeader : PageHeader
    {
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(MenuPageHeader), null,
                propertyChanged: (bindable, oldValue, newValue) => ((MenuPageHeader)bindable).SetImage((ImageSource)newValue));

        private readonly Image image;

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public MenuPageHeader() : base("menu.png", 25)
        {
            image = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center
            };
            var grid = (Grid)Content;
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.Children.Add(image, 2, 0);
        }

        private void SetImage(ImageSource source)
        {
            image.Source = source;
            image.IsVisible = source != null;
        }

        /// <summary>
        /// Opens the flyout whose Detail holds this header's page.
        /// </summary>
        protected override void OnIconClicked()
        {
            for (Element element = Parent; element != null; element = element.Parent)
            {
                if (element is FlyoutPage flyoutPage)
                {
                    flyoutPage.IsPresented = true;
                    return;
                }
            }
        }
    }
}
