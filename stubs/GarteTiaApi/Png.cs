// Stand-in for the app's REST backend: draws the small PNG pictures it serves (the default avatar, seeded pictures)
// through SkiaSharp, and tells the pictures the app sends by their first bytes.
using SkiaSharp;

namespace GarteTiaApi
{
    public static class Png
    {
        /// <summary>A size×size disc in the given colour.</summary>
        public static byte[] Disc(string color, int size = 64)
        {
            using var bitmap = new SKBitmap(size, size);
            using (var canvas = new SKCanvas(bitmap))
            using (var paint = new SKPaint { Color = SKColor.Parse(color), IsAntialias = true })
            {
                canvas.Clear(SKColors.Transparent);
                canvas.DrawCircle(size / 2f, size / 2f, size / 2f, paint);
            }
            using var png = bitmap.Encode(SKEncodedImageFormat.Png, 100);
            return png.ToArray();
        }

        /// <summary>The pictures the app sends: PNG (a profile photo) or JPEG (a task's screenshots).</summary>
        public static bool IsImage(byte[] bytes)
        {
            return bytes.Length > 8 && ((bytes[0] == 0x89 && bytes[1] == (byte)'P' && bytes[2] == (byte)'N' && bytes[3] == (byte)'G')
                || (bytes[0] == 0xFF && bytes[1] == 0xD8));
        }

        public static string ContentType(byte[] bytes)
        {
            return bytes.Length > 2 && bytes[0] == 0xFF && bytes[1] == 0xD8 ? "image/jpeg" : "image/png";
        }
    }
}
