// Stand-in for Android.Content.ContentResolver: queries of the device's gallery (the images the device
// hands to a gallery pick, see Android.Provider.MediaStore).
using Android.Database;

namespace Android.Content
{
    public class ContentResolver
    {
        /// <summary>A picked image's document row (`document_id` "image:&lt;id&gt;"), or the gallery's rows
        /// matching `_id =? ` (columns `_id`, `_data`); null for any other URI.</summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
            Android.Provider.MediaStore.Query(uri, selection, selectionArgs);
    }
}
