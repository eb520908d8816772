// Stand-in for Android.Media.ExifInterface: reads a JPEG's EXIF orientation through SkiaSharp's codec.
using System.IO;
using SkiaSharp;

namespace Android.Media
{
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        private readonly int? orientation;

        public ExifInterface(string filename)
        {
            using (var stream = File.OpenRead(filename))
            using (var codec = SKCodec.Create(stream))
            {
                orientation = codec == null ? (int?)null : (int)codec.EncodedOrigin;
            }
        }

        public int GetAttributeInt(string tag, int defaultValue)
        {
            // Any tag but Orientation gives defaultValue in this stub; Android reads every integer
            // tag.
            return tag == TagOrientation && orientation.HasValue ? orientation.Value : defaultValue;
        }
    }

    public enum Orientation
    {
        Normal = 1,
        Rotate180 = 3,
        Rotate90 = 6,
        Rotate270 = 8
    }
}
