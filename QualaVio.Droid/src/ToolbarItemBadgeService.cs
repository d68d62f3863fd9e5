using QualaVio.Droid;
using QualaVio.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(ToolbarItemBadgeService))]
namespace QualaVio.Droid
{
    /// <summary>
    /// Shows a count badge on a toolbar item (the notification bell, the mail icon). With no native
    /// toolbar to draw on, the badge is kept on the item as its text, "(value)" after the item's own
    /// text, and an empty or "0" value removes it. The colours are kept for whoever draws the item.
    /// </summary>
    public class ToolbarItemBadgeService : IToolbarItemBadgeService
    {
        public static readonly BindableProperty BadgeProperty =
            BindableProperty.CreateAttached("Badge", typeof(string), typeof(ToolbarItemBadgeService), null);

        public static readonly BindableProperty BadgeBackgroundColorProperty =
            BindableProperty.CreateAttached("BadgeBackgroundColor", typeof(Color), typeof(ToolbarItemBadgeService), Color.Default);

        public static readonly BindableProperty BadgeTextColorProperty =
            BindableProperty.CreateAttached("BadgeTextColor", typeof(Color), typeof(ToolbarItemBadgeService), Color.Default);

        static readonly BindableProperty PlainTextProperty =
            BindableProperty.CreateAttached("PlainText", typeof(string), typeof(ToolbarItemBadgeService), null);

        public static string GetBadge(ToolbarItem item) => (string)item.GetValue(BadgeProperty);

        public void SetBadge(Page page, ToolbarItem item, string value, Color backgroundColor, Color textColor)
        {
            if (item == null)
                return;

            // Runs on the UI thread: the messaging service calls this from its own thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The item's own text is kept once, so that each new value replaces the old badge.
                if (!item.IsSet(PlainTextProperty))
                    item.SetValue(PlainTextProperty, item.Text ?? "");
                string plainText = (string)item.GetValue(PlainTextProperty);

                bool hasBadge = !string.IsNullOrWhiteSpace(value) && value != "0";
                item.SetValue(BadgeProperty, hasBadge ? value : null);
                item.SetValue(BadgeBackgroundColorProperty, backgroundColor);
                item.SetValue(BadgeTextColorProperty, textColor);
                item.Text = hasBadge ? (plainText.Length > 0 ? plainText + " (" + value + ")" : "(" + value + ")") : plainText;
            });
        }
    }
}
