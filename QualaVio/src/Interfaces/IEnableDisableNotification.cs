/*
 * Declares two parameterless void methods whose lower-case names implementers must match exactly.
 */
namespace QualaVio.Interfaces
{
    public interface IEnableDisableNotification
    {
        void enableNotification();
        void disableNotification();
    }
}
