using Xamarin.Forms;

namespace QualaVio.Utils
{
    /// <summary>
    /// A profile picture shown as a circle; the platform renderer clips the image round.
    /// </summary>
    public class Custom_ImageCircle : Image
    {
    }
}
