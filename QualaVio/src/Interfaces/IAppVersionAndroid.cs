/*
 * Declares a contract returning a version string and an integer build number.
 */
namespace QualaVio.Interfaces
{
    public interface IAppVersionAndroid
    {
        string GetVersion();
        int GetBuild();
    }
}
