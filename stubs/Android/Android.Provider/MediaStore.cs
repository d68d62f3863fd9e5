// Stand-in for Android.Provider.MediaStore: the camera intent's names, the gallery's images table
// (Images.Media: ExternalContentUri, _id and _data columns, GetBitmap), and the device's side of the
// camera and gallery: DeliverPhoto hands an image file to the activity that asked for one.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";

        const string DocumentPrefix = "content://com.android.providers.media.documents/document/image%3A";

        static readonly object gate = new object();
        static readonly List<string> gallery = new List<string>();

        /// <summary>Adds a file to the gallery and returns the document URI a picker answers with.</summary>
        public static Android.Net.Uri AddToGallery(string path)
        {
            int id;
            lock (gate)
            {
                gallery.Add(System.IO.Path.GetFullPath(path));
                id = gallery.Count;
            }
            return Android.Net.Uri.Parse(DocumentPrefix + id);
        }

        static string GalleryPath(string id)
        {
            lock (gate)
                return int.TryParse(id, out var n) && n >= 1 && n <= gallery.Count ? gallery[n - 1] : null;
        }

        internal static ICursor Query(Android.Net.Uri uri, string selection, string[] selectionArgs)
        {
            var text = uri?.ToString() ?? "";
            if (text.StartsWith(DocumentPrefix))
            {
                var id = text.Substring(DocumentPrefix.Length);
                if (GalleryPath(id) == null)
                    return null;
                var cursor = new MatrixCursor(new[] { "document_id", "_display_name" });
                cursor.AddRow(new object[] { "image:" + id, System.IO.Path.GetFileName(GalleryPath(id)) });
                return cursor;
            }
            if (text == Images.Media.ExternalContentUri.ToString())
            {
                var cursor = new MatrixCursor(new[] { Images.Media.InterfaceConsts.Id, Images.Media.InterfaceConsts.Data });
                List<string> paths;
                lock (gate)
                    paths = gallery.ToList();
                for (var i = 0; i < paths.Count; i++)
                {
                    var id = (i + 1).ToString();
                    if (selection == null || (selectionArgs != null && selectionArgs.Length > 0 && selectionArgs[0] == id))
                        cursor.AddRow(new object[] { id, paths[i] });
                }
                return cursor;
            }
            return null;
        }

        /// <summary>The file behind a file://, gallery or FileProvider URI, or null.</summary>
        public static string PathOf(Android.Net.Uri uri)
        {
            if (uri == null)
                return null;
            var text = uri.ToString();
            if (text.StartsWith("file://"))
                return uri.Path;
            if (text.StartsWith(DocumentPrefix))
                return GalleryPath(text.Substring(DocumentPrefix.Length));
            var media = Images.Media.ExternalContentUri + "/";
            if (text.StartsWith(media))
                return GalleryPath(text.Substring(media.Length));
            return AndroidX.Core.Content.FileProvider.PathOf(uri);
        }

        /// <summary>
        /// The device's `photo &lt;file&gt;`: answers the pending camera or gallery request with that image.
        /// The camera writes the image to the URI it was given (EXTRA_OUTPUT) and answers Ok with no data;
        /// the gallery adds the image to itself and answers Ok with its URI. Returns false when no camera
        /// or gallery is open.
        /// </summary>
        public static bool DeliverPhoto(string file)
        {
            var pending = Activity.Pending;
            if (pending == null)
                return false;
            var target = pending.Target;
            if (target.Action == ActionImageCapture)
            {
                var output = PathOf(target.GetParcelableExtra(ExtraOutput) as Android.Net.Uri);
                if (output != null)
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(output));
                    System.IO.File.Copy(file, output, true);
                }
                Xamarin.Forms.Platform.Android.UiThread.Post(() => pending.Answer(Result.Ok, null));
                return true;
            }
            if (target.Action == Intent.ActionGetContent || target.Action == Intent.ActionPick)
            {
                var data = new Intent().SetData(AddToGallery(file));
                Xamarin.Forms.Platform.Android.UiThread.Post(() => pending.Answer(Result.Ok, data));
                return true;
            }
            return false;
        }

        public static class Images
        {
            public static class Media
            {
                public static readonly Android.Net.Uri ExternalContentUri = Android.Net.Uri.Parse("content://media/external/images/media");

                public static class InterfaceConsts
                {
                    public const string Id = "_id";
                    public const string Data = "_data";
                    public const string DisplayName = "_display_name";
                }

                /// <summary>Decodes the image behind the URI; throws FileNotFoundException when there is none.</summary>
                public static Bitmap GetBitmap(ContentResolver cr, Android.Net.Uri url)
                {
                    var path = PathOf(url);
                    if (path == null || !System.IO.File.Exists(path))
                        throw new System.IO.FileNotFoundException("No content provider: " + url, path);
                    return BitmapFactory.DecodeFile(path);
                }
            }
        }
    }
}
