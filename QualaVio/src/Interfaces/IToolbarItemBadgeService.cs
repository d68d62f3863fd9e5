using Xamarin.Forms;

namespace QualaVio.Interfaces
{
    /// <summary>
    /// Draws a count badge on a page's toolbar item, e.g. the notification bell with
    /// Settings.badgeCount. The platform supplies the drawing.
    /// </summary>
    public interface IToolbarItemBadgeService
    {
        void SetBadge(Page page, ToolbarItem item, string value, Color backgroundColor, Color textColor);
    }
}
