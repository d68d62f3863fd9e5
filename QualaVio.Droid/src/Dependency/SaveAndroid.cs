using System;
using System.IO;
using System.Threading.Tasks;
using QualaVio.Interfaces;

namespace QualaVio.Droid.Dependency
{
    /// <summary>
    /// Saves the generated reports under the "Syncfusion" folder of the external storage root (the
    /// app's documents folder when storage is not emulated), where FileStore.Get_PDFFileStream reads
    /// them back for upload.
    /// </summary>
    public class SaveAndroid : ISave
    {
        public async Task Save(string fileName, string contentType, MemoryStream stream)
        {
            string root = null;

            // The same root choice as FileStore.Get_PDFFileStream, which opens the file after the save.
            if (Android.OS.Environment.IsExternalStorageEmulated == true)
            {
                root = Android.OS.Environment.ExternalStorageDirectory.ToString();
            }
            else
            {
                root = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            }

            Java.IO.File myDir = new Java.IO.File(root + "/Syncfusion");
            myDir.Mkdir();

            Java.IO.File file = new Java.IO.File(myDir, fileName);

            // An older report of the same name is replaced.
            if (file.Exists())
            {
                file.Delete();
            }

            try
            {
                Java.IO.FileOutputStream outs = new Java.IO.FileOutputStream(file);
                outs.Write(stream.ToArray());
                outs.Flush();
                outs.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            if (file.Exists())
            {
                Console.WriteLine("SAVED " + file.AbsolutePath);
            }
        }
    }
}
