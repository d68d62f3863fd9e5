// Stand-in for Android.Graphics (Bitmap, BitmapFactory, Matrix, Color): an image kept as its encoded
// bytes. Decoding reads the size; CreateBitmap with a rotation matrix rotates; Compress writes the
// bytes unchanged when nothing changed and the format is the same, else re-encodes (SkiaSharp).
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        readonly byte[] encoded;
        readonly SKEncodedImageFormat format;
        readonly int rotation;

        Bitmap(byte[] encoded, SKEncodedImageFormat format, int width, int height, int rotation)
        {
            this.encoded = encoded;
            this.format = format;
            this.rotation = ((rotation % 360) + 360) % 360;
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        internal static Bitmap Decode(byte[] bytes)
        {
            using (var codec = SKCodec.Create(new MemoryStream(bytes)))
            {
                if (codec == null)
                    return null;
                return new Bitmap(bytes, codec.EncodedFormat, codec.Info.Width, codec.Info.Height, 0);
            }
        }

        /// <summary>The part of the source at (x, y) of that size with the matrix's rotation (a quarter turn
        /// or a half turn) applied; the whole image is the only part the head takes.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            if (x != 0 || y != 0 || width != source.Width || height != source.Height)
                throw new NotSupportedException("Only the whole bitmap can be taken");
            var degrees = (int)Math.Round(m?.Degrees ?? 0);
            var turned = ((degrees % 180) + 180) % 180 == 90;
            return new Bitmap(source.encoded, source.format,
                turned ? source.Height : source.Width, turned ? source.Width : source.Height,
                source.rotation + degrees);
        }

        /// <summary>Writes the image in that format and quality (0-100).</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var target = format == CompressFormat.Png ? SKEncodedImageFormat.Png
                : format == CompressFormat.Webp ? SKEncodedImageFormat.Webp : SKEncodedImageFormat.Jpeg;
            if (rotation == 0 && target == this.format)
            {
                stream.Write(encoded, 0, encoded.Length);
                return true;
            }
            using (var decoded = SKBitmap.Decode(encoded))
            using (var rotated = new SKBitmap(Width, Height))
            {
                using (var canvas = new SKCanvas(rotated))
                {
                    canvas.Clear(SKColors.White);
                    canvas.Translate(Width / 2f, Height / 2f);
                    canvas.RotateDegrees(rotation);
                    canvas.Translate(-decoded.Width / 2f, -decoded.Height / 2f);
                    canvas.DrawBitmap(decoded, 0, 0);
                }
                using (var image = SKImage.FromBitmap(rotated))
                using (var data = image.Encode(target, quality))
                    data.SaveTo(stream);
            }
            return true;
        }

        public enum CompressFormat
        {
            Jpeg,
            Png,
            Webp,
        }
    }

    public static class BitmapFactory
    {
        /// <summary>The image in the file, or null when it is no image.</summary>
        public static Bitmap DecodeFile(string pathName) =>
            File.Exists(pathName) ? Bitmap.Decode(File.ReadAllBytes(pathName)) : null;

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            return Bitmap.Decode(bytes);
        }

        public static Bitmap DecodeStream(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return Bitmap.Decode(copy.ToArray());
            }
        }
    }

    /// <summary>A transform; the head only rotates.</summary>
    public class Matrix
    {
        internal float Degrees { get; private set; }

        public bool PreRotate(float degrees)
        {
            Degrees += degrees;
            return true;
        }

        public bool PostRotate(float degrees)
        {
            Degrees += degrees;
            return true;
        }
    }

    public struct Color
    {
        public Color(int r, int g, int b)
            : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public byte A { get; }

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;
    }
}
