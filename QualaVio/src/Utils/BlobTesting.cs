using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace QualaVio.Utils
{
    /// <summary>
    /// Uploads pictures and signatures to the "media" blob container and returns the stored
    /// name, which the callers join onto their media address (".../media/" + name).
    /// </summary>
    public class BlobTesting
    {
        /// <summary>
        /// The blob store's connection string: the QUALAVIO_BLOB environment variable when it is
        /// set, else the blob host on 127.0.0.1. Set before the first upload to use another store.
        /// </summary>
        public static string ConnectionString =
            Environment.GetEnvironmentVariable("QUALAVIO_BLOB") ?? DefaultConnectionString;

        public const string DefaultConnectionString = "BlobEndpoint=http://127.0.0.1:10000/devstoreaccount1;";

        public const string ContainerName = "media";

        static BlobTesting instance;

        public static BlobTesting Instance
        {
            get
            {
                if (instance == null)
                    instance = new BlobTesting();
                return instance;
            }
        }

        CloudBlobContainer GetContainer()
        {
            CloudStorageAccount account = CloudStorageAccount.Parse(ConnectionString);
            CloudBlobClient client = account.CreateCloudBlobClient();
            return client.GetContainerReference(ContainerName);
        }

        /// <summary>
        /// Stores a picture under a new GUID name and returns that name. A seekable stream is
        /// rewound first, so a picture handed again after an earlier upload is stored whole.
        /// </summary>
        public async Task<string> UploadFileAsync(Stream stream)
        {
            string name = Guid.NewGuid().ToString();
            CloudBlockBlob blob = GetContainer().GetBlockBlobReference(name);
            if (stream.CanSeek) stream.Position = 0;
            await blob.UploadFromStreamAsync(stream);
            return name;
        }

        /// <summary>
        /// Stores a signature image under a new GUID name with the given extension (".png") and
        /// returns that name.
        /// </summary>
        public async Task<string> UploadSignatureAsync(Stream stream, string extension)
        {
            string name = Guid.NewGuid().ToString() + extension;
            CloudBlockBlob blob = GetContainer().GetBlockBlobReference(name);
            if (extension == ".png")
                blob.Properties.ContentType = "image/png";
            await blob.UploadFromStreamAsync(stream);
            return name;
        }
    }
}
