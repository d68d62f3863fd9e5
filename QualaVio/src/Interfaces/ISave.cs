/*
 * Declares one async save taking a file name, content type and memory stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace QualaVio.Interfaces
{
    public interface ISave
    {
        Task Save(string filename, string contentType, MemoryStream stream);
    }
}
