/*
 * Stores in App.ImageIdToSave the name for the next camera or gallery image and returns that name.
 */
using Xamarin.Forms;

namespace QualaVio.Utils
{
    /// <summary>
    /// Names the image the Android camera or gallery picker is about to return.
    /// </summary>
    public static class SaveImageName
    {
        public static string SetImageFileName(string fileName = null)
        {
            // On Android a null name falls back to App.DefaultImageId, so a name is always stored.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (fileName != null)
                    App.ImageIdToSave = fileName;
                else
                    App.ImageIdToSave = App.DefaultImageId;

                return App.ImageIdToSave;
            }
            else
            {
                if (fileName != null)
                {
                    App.ImageIdToSave = fileName;

                    return fileName;
                }
                else
                {
                    // On other platforms a null name leaves App.ImageIdToSave unchanged and
                    // returns null.
                    return null;
                }
            }
        }
    }
}
