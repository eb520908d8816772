// Stand-in for FFImageLoading.Transformations.RoundedTransformation: rounds the corners by Radius pixels.
using System;
using FFImageLoading.Work;
using SkiaSharp;

namespace FFImageLoading.Transformations
{
    public class RoundedTransformation : ITransformation
    {
        public double Radius { get; set; }

        public SKBitmap Transform(SKBitmap source)
        {
            var radius = (float)Math.Min(Radius, Math.Min(source.Width, source.Height) / 2.0);
            var result = new SKBitmap(new SKImageInfo(source.Width, source.Height, SKColorType.Rgba8888, SKAlphaType.Premul));
            using (var canvas = new SKCanvas(result))
            using (var corners = new SKRoundRect(new SKRect(0, 0, source.Width, source.Height), radius, radius))
            {
                canvas.Clear(SKColors.Transparent);
                canvas.ClipRoundRect(corners, SKClipOperation.Intersect, true);
                canvas.DrawBitmap(source, 0, 0);
            }
            return result;
        }
    }
}
