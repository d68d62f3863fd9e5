/*
 * Declares one parameterless void method that returns no result to callers.
 */
namespace QualaVio.Interfaces
{
    public interface IRateYourApp
    {
        void RateMyApp();
    }
}
