/*
 * Builds the task page in code: a header plus a rounded frame holding date and status filters, a
 * paged, pull-to-refresh task list, and guest, empty and loading views, all bound by property
 * name.
 */
using System;
using GarteTia;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using GarteTia.CustomControl;
using GarteTia.Resources;
using GarteTia.Views.Shimmer;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms.Extended;
using XF.Material.Forms.UI;

namespace GarteTia.Views.DetailPages
{
    public partial class MyTasks : ContentPage
    {
        private DatePicker Startdatepicker;
        private DatePicker Enddatepicker;
        private MaterialMenuButton menubtn;
        private ListView tasklist;

        /// <summary>
        /// Each date cell stacks a picker, a disabled entry and, added last so it sits on top, a
        /// transparent BoxView whose tap goes to the same handler as its frame.
        /// </summary>
        private void InitializeComponent()
        {
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            BackgroundColor = (Color)Application.Current.Resources["WhiteColor"];
            NavigationPage.SetHasNavigationBar(this, false);

            var inverseBoolConvertor = new InvertedBoolConverter();
            Resources.Add("InverseBoolConvertor", inverseBoolConvertor);

            var rootGrid = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["AppGreenColor"],
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(50) },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var header = new MenuPageHeader();
            header.SetValue(MenuPageHeader.TitleProperty, Resource.MyTasks);
            Grid.SetRow(header, 0);
            rootGrid.Children.Add(header);

            var contentFrame = new Frame
            {
                Margin = new Thickness(0, 5, 0, -10),
                CornerRadius = 30,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(contentFrame, 1);

            var contentGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(40) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Date range filter
            var dateFrame = new Frame
            {
                Padding = new Thickness(10, 5),
                BackgroundColor = Color.Transparent,
                BorderColor = (Color)Application.Current.Resources["LightGray"],
                CornerRadius = 8,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(dateFrame, 0);
            Grid.SetColumn(dateFrame, 0);
            dateFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsGuestViewVisible", converter: inverseBoolConvertor));

            var dateStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };

            var selectDateLabel = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                Text = Resource.SelectDate,
                VerticalOptions = LayoutOptions.Center
            };
            dateStack.Children.Add(selectDateLabel);

            var startFrame = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                HeightRequest = 40
            };
            var startFrameTap = new TapGestureRecognizer();
            startFrameTap.Tapped += TapGestureRecognizer_Tapped;
            startFrame.GestureRecognizers.Add(startFrameTap);

            var startGrid = new Grid();

            Startdatepicker = new DatePicker
            {
                BackgroundColor = Color.Transparent,
                FontFamily = "Nunito_Regular",
                FontSize = 12,
                Format = "dd/MM/yyyy",
                HeightRequest = 40,
                TextColor = Color.Black
            };
            Startdatepicker.SetBinding(DatePicker.DateProperty, "StartDate");
            Startdatepicker.SetBinding(VisualElement.IsVisibleProperty, "IsDatePickerVisible");
            Startdatepicker.Unfocused += Startdatepicker_Unfocused;
            startGrid.Children.Add(Startdatepicker);

            var startDateEntry = new BorderlessEntry
            {
                FontSize = 11,
                HeightRequest = 55,
                HorizontalOptions = LayoutOptions.Fill,
                IsEnabled = false,
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            startDateEntry.SetBinding(VisualElement.IsVisibleProperty, "IsStartDateVisible");
            startDateEntry.SetBinding(Entry.TextProperty, "StartDateText");
            startGrid.Children.Add(startDateEntry);

            var startOverlay = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            var startOverlayTap = new TapGestureRecognizer();
            startOverlayTap.Tapped += TapGestureRecognizer_Tapped;
            startOverlay.GestureRecognizers.Add(startOverlayTap);
            startGrid.Children.Add(startOverlay);

            startFrame.Content = startGrid;
            dateStack.Children.Add(startFrame);

            var separatorLabel = new Label
            {
                FontSize = 15,
                Text = "|",
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dateStack.Children.Add(separatorLabel);

            var endFrame = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                HeightRequest = 40
            };
            var endFrameTap = new TapGestureRecognizer();
            endFrameTap.Tapped += TapGestureRecognizer_Tapped_1;
            endFrame.GestureRecognizers.Add(endFrameTap);

            var endGrid = new Grid();

            Enddatepicker = new DatePicker
            {
                BackgroundColor = Color.Transparent,
                FontFamily = "Nunito_Regular",
                FontSize = 12,
                Format = "dd/MM/yyyy",
                HeightRequest = 40,
                TextColor = Color.Black
            };
            Enddatepicker.SetBinding(DatePicker.DateProperty, "EndDate");
            Enddatepicker.SetBinding(VisualElement.IsVisibleProperty, "IsEndDatePickerVisible");
            Enddatepicker.SetBinding(DatePicker.MinimumDateProperty, "MinimumDatePicker");
            Enddatepicker.Unfocused += Enddatepicker_Unfocused;
            endGrid.Children.Add(Enddatepicker);

            var endDateEntry = new BorderlessEntry
            {
                FontSize = 11,
                HeightRequest = 55,
                HorizontalOptions = LayoutOptions.Fill,
                IsEnabled = false,
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            endDateEntry.SetBinding(VisualElement.IsVisibleProperty, "IsEndDateVisible");
            endDateEntry.SetBinding(Entry.TextProperty, "EndDateText");
            endGrid.Children.Add(endDateEntry);

            var endOverlay = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            var endOverlayTap = new TapGestureRecognizer();
            endOverlayTap.Tapped += TapGestureRecognizer_Tapped_1;
            endOverlay.GestureRecognizers.Add(endOverlayTap);
            endGrid.Children.Add(endOverlay);

            endFrame.Content = endGrid;
            dateStack.Children.Add(endFrame);

            dateFrame.Content = dateStack;
            contentGrid.Children.Add(dateFrame);

            // Status filter
            menubtn = new MaterialMenuButton
            {
                Margin = new Thickness(5, 0)
            };
            Grid.SetRow(menubtn, 0);
            Grid.SetColumn(menubtn, 1);
            menubtn.SetValue(MaterialIconButton.BackgroundColorProperty, Color.Transparent);
            menubtn.SetValue(MaterialIconButton.ButtonTypeProperty, MaterialButtonType.Flat);
            menubtn.SetValue(MaterialIconButton.CornerRadiusProperty, 8);
            menubtn.SetValue(MaterialIconButton.ImageProperty, ImageSource.FromFile("filter"));
            menubtn.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsGuestViewVisible", converter: inverseBoolConvertor));
            menubtn.MenuSelected += menubtn_MenuSelected;
            menubtn.MenuTextColor = (Color)Application.Current.Resources["BlackColor"];
            menubtn.SetValue(MaterialIconButton.PressedBackgroundColorProperty, Color.Transparent);
            menubtn.SetValue(MaterialMenuButton.ChoicesProperty, new string[]
            {
                "All",
                "In-Review",
                "Rejected",
                "Completed",
                "In-Progress",
                "Expired"
            });
            contentGrid.Children.Add(menubtn);

            var shimmerView = new HomePageShimmerView();
            Grid.SetRow(shimmerView, 1);
            Grid.SetColumnSpan(shimmerView, 2);
            shimmerView.SetBinding(VisualElement.IsVisibleProperty, "IsShimmerViewVisible");
            contentGrid.Children.Add(shimmerView);

            // Task list
            tasklist = new ListView
            {
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true,
                SelectionMode = ListViewSelectionMode.Single,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            Grid.SetRow(tasklist, 1);
            Grid.SetColumnSpan(tasklist, 2);
            tasklist.SetBinding(ListView.IsRefreshingProperty, "IsListRefreshing");
            tasklist.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsGuestViewVisible", converter: inverseBoolConvertor));
            tasklist.ItemSelected += tasklist_ItemSelected;
            tasklist.ItemTapped += tasklist_ItemTapped;
            tasklist.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "TaskList");
            tasklist.SetBinding(ListView.RefreshCommandProperty, "RefreshTaskListCommand");

            var infiniteScroll = new InfiniteScrollBehavior();
            infiniteScroll.SetBinding(InfiniteScrollBehavior.IsLoadingMoreProperty, "IsLoading");
            tasklist.Behaviors.Add(infiniteScroll);

            tasklist.ItemTemplate = new DataTemplate(() => new TaskItemCell(this));

            var footer = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start
            };
            footer.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");

            var loadingStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center
            };
            loadingStack.Children.Add(new ActivityIndicator
            {
                HeightRequest = 20,
                IsRunning = true,
                WidthRequest = 20
            });
            loadingStack.Children.Add(new Label
            {
                FontSize = 18,
                Text = "Loading...",
                TextColor = Color.Black
            });
            footer.Children.Add(loadingStack);
            tasklist.Footer = footer;
            contentGrid.Children.Add(tasklist);

            var noRecordLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Text = "No task found",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(noRecordLabel, 1);
            Grid.SetColumnSpan(noRecordLabel, 2);
            noRecordLabel.SetBinding(VisualElement.IsVisibleProperty, "IsNoRecord");
            contentGrid.Children.Add(noRecordLabel);

            var notSignInView = new NotSignInView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRowSpan(notSignInView, 4);
            Grid.SetColumnSpan(notSignInView, 2);
            notSignInView.SetBinding(VisualElement.IsVisibleProperty, "IsGuestViewVisible");
            contentGrid.Children.Add(notSignInView);

            contentFrame.Content = contentGrid;
            rootGrid.Children.Add(contentFrame);
            Content = rootGrid;
        }
    }
}
