using System.IO;
using System.Threading.Tasks;
using QualaVio.Utils;

namespace QualaVio.Droid.Utlis
{
    /// <summary>
    /// Uploads the files FileStore reads (PDF reports, signatures, voice notes) to the "media" blob
    /// container through the shared uploader, and returns the stored name that the callers join onto
    /// their media address (".../media/" + name).
    /// </summary>
    public class Blob_OfflineUpload
    {
        static Blob_OfflineUpload instance;

        public static Blob_OfflineUpload Instance
        {
            get
            {
                if (instance == null)
                    instance = new Blob_OfflineUpload();
                return instance;
            }
        }

        /// <summary>
        /// Stores the file under a new GUID name that keeps the file's extension (".pdf", ".png",
        /// ".3gpp"), so that reports saved under one fixed file name do not replace each other.
        /// </summary>
        public async Task<string> UploadFileAsync(Stream stream, string fileName)
        {
            using (stream)
            {
                return await BlobTesting.Instance.UploadSignatureAsync(stream, Path.GetExtension(fileName));
            }
        }
    }
}
