// Stand-in for FFImageLoading.Transformations.CircleTransformation: crops the centre square to a circle.
using FFImageLoading.Work;
using SkiaSharp;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public SKBitmap Transform(SKBitmap source)
        {
            var side = System.Math.Min(source.Width, source.Height);
            var result = new SKBitmap(new SKImageInfo(side, side, SKColorType.Rgba8888, SKAlphaType.Premul));
            using (var canvas = new SKCanvas(result))
            using (var path = new SKPath())
            {
                canvas.Clear(SKColors.Transparent);
                path.AddCircle(side / 2f, side / 2f, side / 2f);
                canvas.ClipPath(path, SKClipOperation.Intersect, true);
                canvas.DrawBitmap(source, (side - source.Width) / 2f, (side - source.Height) / 2f);
            }
            return result;
        }
    }
}
