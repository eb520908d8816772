using System;
using System.Linq;
using Xamarin.Forms;

namespace GarteTia.CustomControl
{
    /// <summary>
    /// Header of the pages shown in the dashboard's flyout: a menu icon that opens the flyout,
    /// the page title, and an optional image at the end.
    /// </summary>
    public class MenuPageHeader : ContentView
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(MenuPageHeader), string.Empty,
                propertyChanged: (bindable, oldValue, newValue) => ((MenuPageHeader)bindable).titleLabel.Text = (string)newValue);

        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(MenuPageHeader), null,
                propertyChanged: (bindable, oldValue, newValue) => ((MenuPageHeader)bindable).SetImage((ImageSource)newValue));

        private readonly Label titleLabel;
        private readonly Image image;

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public MenuPageHeader()
        {
            var menuButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 25,
                WidthRequest = 25,
                Source = "menu.png",
                VerticalOptions = LayoutOptions.Center
            };
            menuButton.Clicked += MenuButton_Clicked;

            titleLabel = new Label
            {
                FontFamily = "MullerBold",
                FontSize = 18,
                TextColor = (Color)Application.Current.Resources["AppBlueColor"],
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);

            image = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(image, 2);

            Content = new Grid
            {
                Padding = new Thickness(15, 0),
                ColumnSpacing = 15,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Children = { menuButton, titleLabel, image }
            };
        }

        private void SetImage(ImageSource source)
        {
            image.Source = source;
            image.IsVisible = source != null;
        }

        private void MenuButton_Clicked(object sender, EventArgs e)
        {
            var flyoutPage = FindFlyoutPage();
            if (flyoutPage != null)
            {
                flyoutPage.IsPresented = true;
            }
        }

        /// <summary>
        /// The flyout holding this header's page: one of its parents, else the main page or the
        /// topmost flyout on the main page's navigation stack.
        /// </summary>
        private FlyoutPage FindFlyoutPage()
        {
            for (Element element = Parent; element != null; element = element.Parent)
            {
                if (element is FlyoutPage parentFlyout)
                {
                    return parentFlyout;
                }
            }

            var mainPage = Application.Current.MainPage;
            if (mainPage is FlyoutPage mainFlyout)
            {
                return mainFlyout;
            }
            return mainPage?.Navigation.NavigationStack.OfType<FlyoutPage>().LastOrDefault();
        }
    }
}
