// Stand-in for Android.Graphics.Bitmap, BitmapFactory and Matrix: decoding, scaling, turning and encoding by SkiaSharp.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        private SKBitmap pixels;

        internal Bitmap(SKBitmap pixels)
        {
            this.pixels = pixels;
        }

        public enum CompressFormat
        {
            Jpeg
        }

        public int Width => Pixels.Width;
        public int Height => Pixels.Height;

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (dstWidth <= 0 || dstHeight <= 0)
            {
                throw new ArgumentException("width and height must be > 0");
            }

            var scaled = new SKBitmap(dstWidth, dstHeight, src.Pixels.ColorType, src.Pixels.AlphaType);
            src.Pixels.ScalePixels(scaled, filter ? SKFilterQuality.High : SKFilterQuality.None);
            return new Bitmap(scaled);
        }

        /// <summary>
        /// The x, y, width and height area is not checked against the source here; Android throws
        /// IllegalArgumentException when it runs past the source.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var matrix = m?.Value ?? SKMatrix.Identity;
            var bounds = matrix.MapRect(new SKRect(0, 0, width, height));
            var result = new SKBitmap((int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height), source.Pixels.ColorType, source.Pixels.AlphaType);

            using (var canvas = new SKCanvas(result))
            using (var paint = new SKPaint { FilterQuality = filter ? SKFilterQuality.High : SKFilterQuality.None, IsAntialias = filter })
            {
                canvas.Clear(SKColors.Transparent);
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.Concat(ref matrix);
                canvas.DrawBitmap(source.Pixels, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height), paint);
            }
            return new Bitmap(result);
        }

        /// <summary>
        /// Always returns true and encodes JPEG whatever the format here; Android returns false
        /// when the bitmap can't be written.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using (var image = SKImage.FromBitmap(Pixels))
            using (var data = image.Encode(SKEncodedImageFormat.Jpeg, quality))
            {
                data.SaveTo(stream);
            }
            return true;
        }

        public void Recycle()
        {
            pixels?.Dispose();
            pixels = null;
        }

        protected override void Dispose(bool disposing)
        {
            Recycle();
        }

        private SKBitmap Pixels => pixels ?? throw new InvalidOperationException("Can't use a recycled bitmap");
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeFile(string pathName)
        {
            if (!File.Exists(pathName))
            {
                return null;
            }

            var pixels = SKBitmap.Decode(pathName);
            return pixels == null ? null : new Bitmap(pixels);
        }
    }

    public class Matrix : Java.Lang.Object
    {
        internal SKMatrix Value = SKMatrix.Identity;

        public bool PostRotate(float degrees)
        {
            Value = Value.PostConcat(SKMatrix.CreateRotationDegrees(degrees));
            return true;
        }
    }
}
