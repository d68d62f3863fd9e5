// Stand-in for AndroidX.Core.Content.FileProvider: content:// URIs for the app's files
// (content://<authority>/root/<path>) for an authority the app's manifest declares, and the file behind such a URI.
using System;
using Android.Content;

namespace AndroidX.Core.Content
{
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (!Android.Content.PM.AppPackage.HasProvider(authority))
                throw new ArgumentException("Couldn't find meta-data for provider with authority " + authority);
            return Android.Net.Uri.Parse("content://" + authority + "/root" +
                string.Join("/", file.AbsolutePath.Split('/')).Replace(" ", "%20"));
        }

        /// <summary>The file behind a URI this provider gave, or null.</summary>
        public static string PathOf(Android.Net.Uri uri)
        {
            var text = uri?.ToString() ?? "";
            if (!text.StartsWith("content://"))
                return null;
            var rest = text.Substring("content://".Length);
            var slash = rest.IndexOf('/');
            if (slash < 0 || !rest.Substring(slash).StartsWith("/root/"))
                return null;
            return Uri.UnescapeDataString(rest.Substring(slash + "/root".Length));
        }
    }
}
