// Part of the Syncfusion.Pdf stand-in (no Syncfusion counterpart): the PDFsharp font resolver that
// serves every family name from the DejaVu fonts in /usr/share/fonts/truetype/dejavu. Serif-like
// names (Times, Georgia, Cambria, anything with "Serif") get DejaVu Serif; all others DejaVu Sans.
using System;
using System.Collections.Concurrent;
using System.IO;
using PdfSharp.Fonts;

namespace Syncfusion.Pdf.Graphics
{
    internal class DejaVuFontResolver : IFontResolver
    {
        const string FontFolder = "/usr/share/fonts/truetype/dejavu";
        static readonly object gate = new object();
        static bool installed;
        readonly ConcurrentDictionary<string, byte[]> cache = new ConcurrentDictionary<string, byte[]>();

        /// <summary>Sets the resolver on PDFsharp once per process.</summary>
        internal static void Install()
        {
            lock (gate)
            {
                if (installed)
                    return;
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new DejaVuFontResolver();
                installed = true;
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            string name = (familyName ?? "").ToLowerInvariant();
            bool serif = name.Contains("times") || name.Contains("georgia") || name.Contains("cambria")
                || (name.Contains("serif") && !name.Contains("sans"));
            string face;
            if (serif)
                face = bold ? (italic ? "DejaVuSerif-BoldItalic" : "DejaVuSerif-Bold") : (italic ? "DejaVuSerif-Italic" : "DejaVuSerif");
            else
                face = bold ? (italic ? "DejaVuSans-BoldOblique" : "DejaVuSans-Bold") : (italic ? "DejaVuSans-Oblique" : "DejaVuSans");
            return new FontResolverInfo(face);
        }

        public byte[] GetFont(string faceName)
        {
            return cache.GetOrAdd(faceName, f => File.ReadAllBytes(Path.Combine(FontFolder, f + ".ttf")));
        }
    }
}
