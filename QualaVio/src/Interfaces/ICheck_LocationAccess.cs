/*
 * Same single bool-returning GetLocationStatus as ICheckLocationPermission, but as a distinct
 * type.
 */
namespace QualaVio.Interfaces
{
    public interface ICheck_LocationAccess
    {
        bool GetLocationStatus();
    }
}
