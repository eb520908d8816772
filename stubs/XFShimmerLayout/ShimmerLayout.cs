// Stand-in for XFShimmerLayout's ShimmerLayout: a layout holding the view it shimmers over (no renderer draws it).
using Xamarin.Forms;

namespace XFShimmerLayout.Controls
{
    [ContentProperty(nameof(PackedView))]
    public class ShimmerLayout : ContentView
    {
        public View PackedView
        {
            get => Content;
            set => Content = value;
        }

        public double Angle { get; set; }

        public Color BackgroundGradientColor { get; set; }

        public Color ForegroundGradientColor { get; set; }

        public double GradientSize { get; set; }

        public bool IsLoading { get; set; }

        public int Duration { get; set; }
    }
}
