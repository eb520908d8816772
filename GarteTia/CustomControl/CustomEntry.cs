using Xamarin.Forms;

namespace GarteTia.CustomControl
{
    /// <summary>
    /// The app's input field. Padding is the space between the field's edge and its text,
    /// which the InputField style in App.xaml sets.
    /// </summary>
    public class CustomEntry : Entry
    {
        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(CustomEntry), default(Thickness));

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }
    }
}
