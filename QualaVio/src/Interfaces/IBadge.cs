/*
 * Declares one void method taking an int; despite its Get prefix it returns nothing.
 */
namespace QualaVio.Interfaces
{
    public interface IBadge
    {
        void GetNotificationBadge(int badgeNo);
    }
}
