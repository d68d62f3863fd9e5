/*
 * Declares one read-only string property for implementers to supply version text.
 */
namespace QualaVio.Interfaces
{
    public interface IAppVersionProvider
    {
        string AppVersion { get; }
    }
}
