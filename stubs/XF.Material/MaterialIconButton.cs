// Stand-in for XF.Material's MaterialIconButton: a button showing an image, holding its look.
using Xamarin.Forms;

namespace XF.Material.Forms.UI
{
    public enum MaterialButtonType
    {
        Flat
    }

    public class MaterialIconButton : View
    {
        public static readonly BindableProperty ButtonTypeProperty =
            BindableProperty.Create("ButtonType", typeof(MaterialButtonType), typeof(MaterialIconButton), MaterialButtonType.Flat);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create("CornerRadius", typeof(int), typeof(MaterialIconButton), 4);

        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create("Image", typeof(ImageSource), typeof(MaterialIconButton));

        public static readonly BindableProperty PressedBackgroundColorProperty =
            BindableProperty.Create("PressedBackgroundColor", typeof(Color), typeof(MaterialIconButton), Color.Default);
    }
}
