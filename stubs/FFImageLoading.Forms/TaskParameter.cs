// Stand-in for FFImageLoading.Work.TaskParameter: decodes, downsamples, transforms and encodes through SkiaSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SkiaSharp;

namespace FFImageLoading.Work
{
    public class TaskParameter
    {
        private readonly Func<CancellationToken, Task<Stream>> _stream;
        private readonly List<ITransformation> _transformations = new List<ITransformation>();
        private int _width;
        private int _height;

        internal TaskParameter(Func<CancellationToken, Task<Stream>> stream)
        {
            _stream = stream;
        }

        public TaskParameter Transform(ITransformation transformation)
        {
            _transformations.Add(transformation);
            return this;
        }

        // The image is scaled to fit inside width x height; it is never upscaled.
        public TaskParameter DownSample(int width, int height)
        {
            _width = width;
            _height = height;
            return this;
        }

        public async Task<Stream> AsPNGStreamAsync()
        {
            var bytes = new MemoryStream();
            // Always gets CancellationToken.None, so a load here cannot be cancelled the way
            // FFImageLoading loads can.
            using (var source = await _stream(CancellationToken.None).ConfigureAwait(false))
            {
                await source.CopyToAsync(bytes).ConfigureAwait(false);
            }

            SKBitmap bitmap;
            bytes.Position = 0;
            using (var codec = SKCodec.Create(bytes))
            {
                if (codec == null)
                {
                    throw new InvalidDataException("The stream does not hold an image that can be decoded.");
                }
                bitmap = SKBitmap.Decode(codec);
            }

            bitmap = Replace(bitmap, Scale(bitmap));
            foreach (var transformation in _transformations)
            {
                bitmap = Replace(bitmap, transformation.Transform(bitmap));
            }

            using (bitmap)
            using (var image = SKImage.FromBitmap(bitmap))
            using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
            {
                return new MemoryStream(data.ToArray());
            }
        }

        private SKBitmap Scale(SKBitmap bitmap)
        {
            // A side of 0 leaves the image unscaled here, while FFImageLoading computes that side
            // from the aspect ratio.
            if (_width <= 0 || _height <= 0)
            {
                return bitmap;
            }

            var scale = Math.Min((double)_width / bitmap.Width, (double)_height / bitmap.Height);
            if (scale >= 1)
            {
                return bitmap;
            }

            var width = Math.Max(1, (int)Math.Round(bitmap.Width * scale));
            var height = Math.Max(1, (int)Math.Round(bitmap.Height * scale));
            return bitmap.Resize(new SKImageInfo(width, height), SKFilterQuality.High);
        }

        private static SKBitmap Replace(SKBitmap old, SKBitmap result)
        {
            if (result != old)
            {
                old.Dispose();
            }
            return result;
        }
    }
}
