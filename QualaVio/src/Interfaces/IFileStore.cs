/*
 * Declares path helpers: two synchronous methods returning strings and four returning
 * Task<string>, of which only Get_SavePath also takes a MemoryStream.
 */
using System.IO;
using System.Threading.Tasks;

namespace QualaVio.Interfaces
{
    public interface IFileStore
    {
        string GetFilePath();
        Task<string> Get_SavePath(string fileName, MemoryStream stream);
        Task<string> Get_SavedFileStream(string fileName);
        Task<string> Get_PDFFileStream(string fileName);
        string Get_OfflineDBPath(string dbName);
        Task<string> Get_VoiceFileStream(string fileName);
    }
}
