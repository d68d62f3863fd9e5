/*
 * Declares a parameterless void start and stop pair for clock-in location work.
 */
namespace QualaVio.Interfaces
{
    public interface IMyLocation
    {
        void Start_ClockInLocation();

        void Stop_ClockInLocation();
    }
}
