/*
 * Builds a page header in code as a two-column grid: the icon button sits in an auto-sized first
 * column and the title label fills the rest. Subclasses pass the icon file and size to the
 * constructor and supply the tap action through OnIconClicked. The Title property reaches the
 * label only through its change callback.
 */
using Xamarin.Forms;

namespace GarteTia.CustomControl
{
    /// <summary>
    /// Header of a page: an icon that does the header's action, and the page title.
    /// </summary>
    public abstract class PageHeader : ContentView
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(PageHeader), string.Empty,
                propertyChanged: (bindable, oldValue, newValue) => ((PageHeader)bindable).titleLabel.Text = (string)newValue);

        private readonly Label titleLabel;

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        protected PageHeader(string icon, double iconSize)
        {
            var iconButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = iconSize,
                WidthRequest = iconSize,
                Source = icon,
                VerticalOptions = LayoutOptions.Center
            };
            // The lambda calls whichever override the subclass supplies, at the moment of each
            // tap.
            iconButton.Clicked += (sender, e) => OnIconClicked();

            titleLabel = new Label
            {
                FontFamily = "MullerBold",
                FontSize = 18,
                TextColor = (Color)Application.Current.Resources["AppBlueColor"],
                VerticalOptions = LayoutOptions.Center
            };
            // The icon button keeps the default column 0.
            Grid.SetColumn(titleLabel, 1);

            // MenuPageHeader casts Content back to Grid and adds a third column, so Content must
            // stay a Grid with these two columns first.
            Content = new Grid
            {
                Padding = new Thickness(15, 0),
                ColumnSpacing = 15,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children = { iconButton, titleLabel }
            };
        }

        /// <summary>
        /// This runs on every tap of the icon.
        /// </summary>
        protected abstract void OnIconClicked();
    }
}
