/*
 * Declares one parameterless bool method, a signature ICheck_LocationAccess also declares
 * separately.
 */
namespace QualaVio.Interfaces
{
    public interface ICheckLocationPermission
    {
        bool GetLocationStatus();
    }
}
