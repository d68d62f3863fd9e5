using Xamarin.Forms;

namespace QualaVio.Services
{
    /// <summary>
    /// Short messages to the user; the colour tells how serious the message is.
    /// </summary>
    public class Notify
    {
        public enum ToastNotifyColor
        {
            Success,
            Info,
            Warning,
            Danger
        }

        /// <summary>
        /// Shows the message over the current page without waiting for the user.
        /// </summary>
        public static void ToastNotify(string message, ToastNotifyColor color)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var page = Application.Current?.MainPage;
                if (page != null)
                {
                    string title = color == ToastNotifyColor.Danger ? "Error" : color == ToastNotifyColor.Warning ? "Warning" : color == ToastNotifyColor.Success ? "Success" : "Info";
                    page.DisplayAlert(title, message, "OK");
                }
            });
        }
    }
}
