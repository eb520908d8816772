using System;
using Xamarin.Forms;

namespace GarteTia.CustomControl
{
    /// <summary>
    /// Header of the pages pushed on the navigation stack: a back icon that returns to the
    /// previous page, and the page title.
    /// </summary>
    public class DetailPageHeader : ContentView
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(DetailPageHeader), string.Empty,
                propertyChanged: (bindable, oldValue, newValue) => ((DetailPageHeader)bindable).titleLabel.Text = (string)newValue);

        private readonly Label titleLabel;

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public DetailPageHeader()
        {
            var backButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "back.png",
                VerticalOptions = LayoutOptions.Center
            };
            backButton.Clicked += BackButton_Clicked;

            titleLabel = new Label
            {
                FontFamily = "MullerBold",
                FontSize = 18,
                TextColor = (Color)Application.Current.Resources["AppBlueColor"],
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);

            Content = new Grid
            {
                Padding = new Thickness(15, 0),
                ColumnSpacing = 15,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children = { backButton, titleLabel }
            };
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            if (Navigation.NavigationStack.Count > 1)
            {
                await Navigation.PopAsync();
            }
        }
    }
}
