// Stand-in for FFImageLoading.Transformations.RotateTransformation: turns the image clockwise by the given degrees.
using System;
using FFImageLoading.Work;
using SkiaSharp;

namespace FFImageLoading.Transformations
{
    public class RotateTransformation : ITransformation
    {
        private readonly double _degrees;

        public RotateTransformation(double degrees)
        {
            _degrees = degrees;
        }

        public SKBitmap Transform(SKBitmap source)
        {
            var radians = _degrees * Math.PI / 180;
            var sin = Math.Abs(Math.Sin(radians));
            var cos = Math.Abs(Math.Cos(radians));
            var width = (int)Math.Round(source.Width * cos + source.Height * sin);
            var height = (int)Math.Round(source.Width * sin + source.Height * cos);
            var result = new SKBitmap(new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Premul));
            using (var canvas = new SKCanvas(result))
            {
                canvas.Clear(SKColors.Transparent);
                canvas.Translate(width / 2f, height / 2f);
                canvas.RotateDegrees((float)_degrees);
                canvas.Translate(-source.Width / 2f, -source.Height / 2f);
                canvas.DrawBitmap(source, 0, 0);
            }
            return result;
        }
    }
}
