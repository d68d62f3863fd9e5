/*
 * Declares two parameterless void methods; neither returns a location to the caller.
 */
namespace QualaVio.Interfaces
{
    public interface IFetchLocation
    {
        void GetUpdatedLocation();
        void StopUpdatingLocation();
    }
}
