// Stand-in for Android.Media.ExifInterface: reads the orientation tag of a JPEG's EXIF block (the
// default when the file has none or cannot be read), and the Orientation values.
using System;
using System.IO;

namespace Android.Media
{
    public class ExifInterface
    {
        public const string TagOrientation = "Orientation";

        const int OrientationTag = 0x0112;

        readonly int? orientation;

        public ExifInterface(string filename)
        {
            if (filename == null)
                throw new ArgumentNullException(nameof(filename));
            orientation = ReadOrientation(File.ReadAllBytes(filename));
        }

        public ExifInterface(Stream inputStream)
        {
            using (var copy = new MemoryStream())
            {
                inputStream.CopyTo(copy);
                orientation = ReadOrientation(copy.ToArray());
            }
        }

        /// <summary>
        /// Only Orientation is read here; every other tag gives the default value, where Android
        /// reads all EXIF tags.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue) =>
            tag == TagOrientation && orientation.HasValue ? orientation.Value : defaultValue;

        static int? ReadOrientation(byte[] data)
        {
            try
            {
                // Only JPEG data is read here; Android's ExifInterface also reads other formats
                // such as raw camera images.
                if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
                    return null;
                var pos = 2;
                while (pos + 4 <= data.Length && data[pos] == 0xFF)
                {
                    var marker = data[pos + 1];
                    if (marker == 0xDA || marker == 0xD9)
                        return null;
                    var length = (data[pos + 2] << 8) | data[pos + 3];
                    if (marker == 0xE1 && length >= 8 && pos + 10 <= data.Length &&
                        data[pos + 4] == (byte)'E' && data[pos + 5] == (byte)'x' && data[pos + 6] == (byte)'i' && data[pos + 7] == (byte)'f')
                        return FromTiff(data, pos + 10, Math.Min(data.Length, pos + 2 + length));
                    pos += 2 + length;
                }
            }
            catch (IndexOutOfRangeException)
            {
            }
            return null;
        }

        static int? FromTiff(byte[] data, int start, int end)
        {
            var little = data[start] == (byte)'I';
            int U16(int at) => little ? data[at] | (data[at + 1] << 8) : (data[at] << 8) | data[at + 1];
            int U32(int at) => little
                ? data[at] | (data[at + 1] << 8) | (data[at + 2] << 16) | (data[at + 3] << 24)
                : (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
            var ifd = start + U32(start + 4);
            if (ifd + 2 > end)
                return null;
            var count = U16(ifd);
            for (var i = 0; i < count; i++)
            {
                var entry = ifd + 2 + i * 12;
                if (entry + 12 > end)
                    return null;
                if (U16(entry) == OrientationTag)
                    return U16(entry + 8);
            }
            return null;
        }
    }

    public enum Orientation
    {
        Undefined = 0,
        Normal = 1,
        FlipHorizontal = 2,
        Rotate180 = 3,
        FlipVertical = 4,
        Transpose = 5,
        Rotate90 = 6,
        Transverse = 7,
        Rotate270 = 8,
    }
}
