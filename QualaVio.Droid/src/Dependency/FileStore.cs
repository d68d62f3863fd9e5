/*
 * Maps app file names onto device storage paths and moves files to and from them. Get_SavePath
 * writes signature images into a Signatures folder under external storage, or under the personal
 * folder when storage is not emulated. Get_SavedFileStream later reads them back using the same
 * root rule, so both have to keep choosing the root the same way. PDF and voice files are read
 * from their own folders. The three read methods pass the opened stream to
 * Blob_OfflineUpload.Instance.UploadFileAsync and return its result as a string. Get_OfflineDBPath
 * makes sure an empty database file exists before it returns the path.
 */
using System;
using System.IO;
using QualaVio.Interfaces;
using QualaVio.Droid.Dependency;
using System.Threading.Tasks;
using Environment = Android.OS.Environment;
using QualaVio.Droid.Utlis;
using static Android.Provider.ContactsContract.CommonDataKinds;
using Android.Content;
using AndroidX.Core.App;
using AndroidX.Core.Content;

namespace QualaVio.Droid.Dependency
{
    public class FileStore : IFileStore
    {
        private const string permission = Android.Manifest.Permission.WriteExternalStorage;
        public string GetFilePath()
        {
            // Builds a fixed path at the external storage root; it does not check that the file
            // exists.
            return System.IO.Path.Combine(Environment.ExternalStorageDirectory.AbsolutePath, "user.png");                      
        }

        public async Task<string> Get_SavePath(string fileName, MemoryStream stream)
        {
            string content = "";
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, permission) == Android.Content.PM.Permission.Granted)
            {
                String root = null;

                // Emulated external storage gets the external root; otherwise the app's personal
                // folder is used, e.g. root "/storage/emulated/0" gives
                // "/storage/emulated/0/Signatures/name".
                if (Android.OS.Environment.IsExternalStorageEmulated == true)
                {
                    root = Android.OS.Environment.ExternalStorageDirectory.ToString();
                }
                else
                {
                    root = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                }

                Java.IO.File folder = new Java.IO.File(root + "/Signatures");
                // Mkdir and CreateNewFile report failure by their boolean results, which are
                // ignored here. An existing file is kept and then overwritten by the stream below.
                folder.Mkdir();
                Java.IO.File file = new Java.IO.File(folder, fileName);
                file.CreateNewFile();
                try
                {
                    // The whole MemoryStream buffer is written regardless of its Position, and any
                    // write error is swallowed, so the Exists check below only tells whether the
                    // file was created, not whether it was filled.
                    Java.IO.FileOutputStream outs = new Java.IO.FileOutputStream(file);
                    outs.Write(stream.ToArray());
                    outs.Flush();
                    outs.Close();
                }
                catch (System.Exception e)
                {
                }

                if (file.Exists())
                {
                    Android.Net.Uri uri1 = Android.Net.Uri.FromFile(file);
                    content = Android.Net.Uri.FromFile(file).ToString();

                    return content;
                }

                else
                    return "";
            }
            else
            {
                AndroidX.Core.App.ActivityCompat.RequestPermissions(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, new string[] { permission }, 5);

                return content;
            }
        }

        /// <summary>
        /// Opens the file without checking it exists, so a missing signature throws
        /// FileNotFoundException to the caller.
        /// </summary>
        public async Task<string> Get_SavedFileStream(string fileName)
        {
            String root = null;

            if (Android.OS.Environment.IsExternalStorageEmulated == true)
            {
                root = Android.OS.Environment.ExternalStorageDirectory.ToString();
            }
            else
            {
                root = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            }
            var stream = File.OpenRead(root + "/Signatures/" + fileName);

            var data = await Blob_OfflineUpload.Instance.UploadFileAsync(stream, fileName);
            return data.ToString();
        }
        public async Task<string> Get_PDFFileStream(string fileName)
        {
            String root = null;

            if (Android.OS.Environment.IsExternalStorageEmulated == true)
            {
                root = Android.OS.Environment.ExternalStorageDirectory.ToString();
            }
            else
            {
                root = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            }

            var stream = File.OpenRead(root + "/Syncfusion/" + fileName);

            var data = await Blob_OfflineUpload.Instance.UploadFileAsync(stream, fileName);
            return data.ToString();

        }
        /// <summary>
        /// The database lives in the app's personal folder. A missing file is created empty and the
        /// handle is disposed at once so the database library can open the path itself.
        /// </summary>
        public string Get_OfflineDBPath(string dbName)
        {
            var path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments),dbName);

            if (!System.IO.File.Exists(path))
            {
                System.IO.File.Create(path).Dispose();
            }
            return path;          
        }

        public async Task<string> Get_VoiceFileStream(string fileName)
        {
            String root = null;
           
            // Voice recordings are always read from the personal folder, with no emulated-storage
            // branch.
            root = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            
            var stream = File.OpenRead(root + "/SampleRecordings/" + fileName);

            var data = await Blob_OfflineUpload.Instance.UploadFileAsync(stream, fileName);
            return data.ToString();
        }
    }
}
