/*
 * Creates the notification detail page from compiled XAML and binds it to a view model instance
 * that each page owns.
 */
using GarteTia.ViewModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarteTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationDetailPage : ContentPage
    {
        NotificationDetailPageViewModel _notificationDetailPageViewModel = new NotificationDetailPageViewModel();
        public NotificationDetailPage()
        {
            InitializeComponent();
            // Assigned after InitializeComponent so the bindings declared in XAML resolve against
            // this view model.
            this.BindingContext = _notificationDetailPageViewModel;
        }
    }
}
