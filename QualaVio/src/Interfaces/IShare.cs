/*
 * Declares one async method taking title, message, share address and file path strings.
 */
using System.Threading.Tasks;

namespace QualaVio.Interfaces
{
    public interface IShare
    {
        Task Show(string title, string message, string shareUrl, string filePath);
    }
}
