/*
 * Declares one parameterless void method named for opening settings.
 */
namespace QualaVio.Interfaces
{
    public interface ISettingsService
    {
        void OpenSettings();
    }
}
