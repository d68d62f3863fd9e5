// Part of the SignaturePad.Forms stand-in: a small RGBA raster with line drawing (Bresenham, round
// pen) and a PNG encoder (zlib stream over Deflate, Adler-32 and CRC-32 written here), used to turn
// the pad's strokes into the PNG that GetImageStreamAsync returns.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    internal class PngCanvas
    {
        private static readonly uint[] CrcTable = MakeCrcTable();

        private readonly int width;
        private readonly int height;
        private readonly byte[] pixels;

        public PngCanvas(int width, int height, Color background)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Set(x, y, background);
                }
            }
        }

        public void Line(int x0, int y0, int x1, int y1, int radius, Color color)
        {
            int dx = Math.Abs(x1 - x0), sx = x0 < x1 ? 1 : -1;
            int dy = -Math.Abs(y1 - y0), sy = y0 < y1 ? 1 : -1;
            int err = dx + dy;
            while (true)
            {
                Dot(x0, y0, radius, color);
                if (x0 == x1 && y0 == y1)
                {
                    break;
                }
                int e2 = 2 * err;
                if (e2 >= dy)
                {
                    err += dy;
                    x0 += sx;
                }
                if (e2 <= dx)
                {
                    err += dx;
                    y0 += sy;
                }
            }
        }

        public byte[] ToPng()
        {
            var raw = new byte[(width * 4 + 1) * height];
            for (int y = 0; y < height; y++)
            {
                raw[y * (width * 4 + 1)] = 0;
                Buffer.BlockCopy(pixels, y * width * 4, raw, y * (width * 4 + 1) + 1, width * 4);
            }
            using (var png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                var header = new byte[13];
                WriteBigEndian(header, 0, (uint)width);
                WriteBigEndian(header, 4, (uint)height);
                header[8] = 8;  // bit depth
                header[9] = 6;  // colour type RGBA
                header[10] = 0; // deflate
                header[11] = 0; // adaptive filtering
                header[12] = 0; // no interlace
                WriteChunk(png, "IHDR", header);
                WriteChunk(png, "IDAT", Zlib(raw));
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private void Dot(int cx, int cy, int radius, Color color)
        {
            for (int y = cy - radius; y <= cy + radius; y++)
            {
                for (int x = cx - radius; x <= cx + radius; x++)
                {
                    if ((x - cx) * (x - cx) + (y - cy) * (y - cy) <= radius * radius)
                    {
                        Set(x, y, color);
                    }
                }
            }
        }

        private void Set(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
            {
                return;
            }
            int i = (y * width + x) * 4;
            pixels[i] = ToByte(color.R);
            pixels[i + 1] = ToByte(color.G);
            pixels[i + 2] = ToByte(color.B);
            pixels[i + 3] = ToByte(color.A);
        }

        private static byte ToByte(double component)
        {
            return (byte)Math.Round(Math.Max(0, Math.Min(1, component)) * 255);
        }

        private static byte[] Zlib(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                output.WriteByte(0x78);
                output.WriteByte(0x9C);
                using (var deflate = new DeflateStream(output, CompressionLevel.Optimal, true))
                {
                    deflate.Write(data, 0, data.Length);
                }
                uint a = 1, b = 0;
                foreach (var d in data)
                {
                    a = (a + d) % 65521;
                    b = (b + a) % 65521;
                }
                var adler = new byte[4];
                WriteBigEndian(adler, 0, (b << 16) | a);
                output.Write(adler, 0, 4);
                return output.ToArray();
            }
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            png.Write(length, 0, 4);
            var typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
            Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);
            png.Write(typeAndData, 0, typeAndData.Length);
            var crc = new byte[4];
            WriteBigEndian(crc, 0, Crc32(typeAndData));
            png.Write(crc, 0, 4);
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var d in data)
            {
                crc = CrcTable[(crc ^ d) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFF;
        }

        private static uint[] MakeCrcTable()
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

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }
}
