// Stand-in for Android.Net.Uri: parse, file:// URIs of files (Uri.FromFile), content:// URIs of the
// gallery's images, and the string form.
using System;
using Android.OS;

namespace Android.Net
{
    public class Uri : IParcelable
    {
        readonly string text;

        protected Uri(string text)
        {
            this.text = text ?? "";
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public string Scheme
        {
            get
            {
                var colon = text.IndexOf(':');
                return colon > 0 ? text.Substring(0, colon) : null;
            }
        }

        /// <summary>The path part: for file:// URIs the file's path.</summary>
        public string Path
        {
            get
            {
                if (System.Uri.TryCreate(text, UriKind.Absolute, out var uri))
                    return System.Uri.UnescapeDataString(uri.AbsolutePath);
                return text;
            }
        }

        public string LastPathSegment
        {
            get
            {
                var path = Path.TrimEnd('/');
                return path.Substring(path.LastIndexOf('/') + 1);
            }
        }

        public override string ToString() => text;

        public override bool Equals(object obj) => obj is Uri other && other.text == text;

        public override int GetHashCode() => text.GetHashCode();
    }
}
