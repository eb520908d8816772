// Stand-in for FFImageLoading.Work.ITransformation: turns a decoded bitmap into a new one.
using SkiaSharp;

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        SKBitmap Transform(SKBitmap source);
    }
}
