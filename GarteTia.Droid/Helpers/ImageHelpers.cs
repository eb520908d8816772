using Android.Graphics;
using Android.Media;
using System;
using System.IO;

namespace GarteTia.Droid.Helpers
{
    public static class ImageHelpers
    {
        /// <summary>
        /// Rotate the image to the appropriate angle.
        /// <para>
        /// Parameters
        /// </para>
        /// <para>
        /// path : file path of the image to act upon.
        /// </para>
        /// <para>
        /// scaleFactor : float value indicating the scale factor to use, 0.6 = 60%, 0.3 = 30% respectively.
        /// </para>
        /// <para>
        /// quality : JPEG compression quality.
        /// </para>
        /// </summary>
        /// <param name="path"></param>
        /// <param name="scaleFactor"></param>
        /// <param name="quality"></param>
        /// <returns>Rotated Image Bytes</returns>
        public static byte[] RotateImage(string path, float scaleFactor, int quality = 90)
        {
            // DecodeFile returns null for a missing or undecodable file, and the Width read below
            // then throws.
            Bitmap originalImage = BitmapFactory.DecodeFile(path);

            // DecodeFile ignores EXIF orientation, so the angle is read from the file and applied
            // by hand.
            var rotation = GetRotation(path);

            // The casts below truncate: 4000x3000 at 0.3 gives 1200x900. A factor small enough to
            // give 0 makes CreateScaledBitmap throw.
            float width = originalImage.Width * scaleFactor;
            float height = originalImage.Height * scaleFactor;

            var resizedBitmap = Bitmap.CreateScaledBitmap(originalImage, (int)width, (int)height, true);

            Bitmap rotatedBitmap = resizedBitmap;
            byte[] imageBytes;

            // Rotation happens after scaling, so 90 or 270 swaps the sides and 1200x900 becomes
            // 900x1200.
            if (rotation != 0)
            {
                Matrix matrix = new Matrix();
                matrix.PostRotate(rotation);
                rotatedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix, true);

                // Freed only here because without rotation rotatedBitmap is this same object,
                // disposed below.
                resizedBitmap.Recycle();
                resizedBitmap.Dispose();
            }

            using (MemoryStream stream = new MemoryStream())
            {
                rotatedBitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, stream);
                imageBytes = stream.ToArray();
            }

            originalImage?.Dispose();
            rotatedBitmap?.Dispose();
            GC.Collect();

            return imageBytes;
        }

        /// <summary>
        /// Gets the rotation angle from exif interface.
        /// <para>
        /// Parameters
        /// </para>
        /// <para>
        /// filePath: filePath of image to check angle for.
        /// </para>
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private static int GetRotation(string filePath)
        {
            using (var exif = new ExifInterface(filePath))
            {
                // A missing tag reads as Normal. Mirrored orientations also map to 0, so they are
                // left unflipped.
                var orientation = (Orientation)exif.GetAttributeInt(ExifInterface.TagOrientation, (int)Orientation.Normal);

                switch (orientation)
                {
                    case Orientation.Rotate90: { return 90; }
                    case Orientation.Rotate180: { return 180; }
                    case Orientation.Rotate270: { return 270; }
                    default: { return 0; }
                }
            }
        }
    }
}
