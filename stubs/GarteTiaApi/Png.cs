// Stand-in for the app's REST backend: draws the small PNG images it serves (the default avatar, seeded pictures).
using System.IO.Compression;

namespace GarteTiaApi
{
    public static class Png
    {
        private static readonly uint[] CrcTable = BuildCrcTable();

        /// <summary>A size×size picture: a person's head and shoulders in the given colour on a light disc.</summary>
        public static byte[] Avatar(string color, int size = 64)
        {
            var (r, g, b) = ParseColor(color);
            var raw = new byte[size * (size * 4 + 1)];
            double c = (size - 1) / 2.0;
            for (int y = 0; y < size; y++)
            {
                int row = y * (size * 4 + 1);
                for (int x = 0; x < size; x++)
                {
                    int p = row + 1 + x * 4;
                    double dx = x - c, dy = y - c;
                    bool inDisc = dx * dx + dy * dy <= c * c;
                    double hy = y - size * 0.38;
                    bool head = dx * dx + hy * hy <= (size * 0.18) * (size * 0.18);
                    double sy = y - size * 0.95;
                    bool shoulders = dx * dx / 1.2 + sy * sy <= (size * 0.4) * (size * 0.4);
                    if (!inDisc)
                    {
                        continue;
                    }
                    if (head || shoulders)
                    {
                        raw[p] = r; raw[p + 1] = g; raw[p + 2] = b;
                    }
                    else
                    {
                        raw[p] = 0xE0; raw[p + 1] = 0xE0; raw[p + 2] = 0xE0;
                    }
                    raw[p + 3] = 0xFF;
                }
            }
            return Encode(size, size, raw);
        }

        /// <summary>A size×size disc in the given colour with a white ring, for pictures of rewards.</summary>
        public static byte[] Disc(string color, int size = 64)
        {
            var (r, g, b) = ParseColor(color);
            var raw = new byte[size * (size * 4 + 1)];
            double c = (size - 1) / 2.0;
            for (int y = 0; y < size; y++)
            {
                int row = y * (size * 4 + 1);
                for (int x = 0; x < size; x++)
                {
                    int p = row + 1 + x * 4;
                    double d = Math.Sqrt((x - c) * (x - c) + (y - c) * (y - c));
                    if (d > c)
                    {
                        continue;
                    }
                    bool ring = d > c * 0.62 && d < c * 0.72;
                    raw[p] = ring ? (byte)0xFF : r;
                    raw[p + 1] = ring ? (byte)0xFF : g;
                    raw[p + 2] = ring ? (byte)0xFF : b;
                    raw[p + 3] = 0xFF;
                }
            }
            return Encode(size, size, raw);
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

        private static byte[] Encode(int width, int height, byte[] raw)
        {
            using var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            using (var data = new MemoryStream())
            {
                using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
                {
                    z.Write(raw);
                }
                WriteChunk(png, "IDAT", data.ToArray());
            }
            WriteChunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
            {
                head[4 + i] = (byte)type[i];
            }
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++)
            {
                crc = CrcTable[(crc ^ head[i]) & 0xFF] ^ (crc >> 8);
            }
            foreach (byte b in data)
            {
                crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            var tail = new byte[4];
            WriteBigEndian(tail, 0, crc ^ 0xFFFFFFFF);
            s.Write(tail);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint[] BuildCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        private static (byte, byte, byte) ParseColor(string color)
        {
            string hex = color.TrimStart('#');
            return (Convert.ToByte(hex.Substring(0, 2), 16), Convert.ToByte(hex.Substring(2, 2), 16), Convert.ToByte(hex.Substring(4, 2), 16));
        }
    }
}
