// Stand-in for Plugin.LatestVersion (Plugin.LatestVersion.Abstractions): the ILatestVersion that
// CrossLatestVersion.Current returns (implemented in CrossLatestVersion.cs).
using System.Threading.Tasks;

namespace Plugin.LatestVersion.Abstractions
{
    public interface ILatestVersion
    {
        Task<bool> IsUsingLatestVersion();

        Task OpenAppInStore();
    }
}
