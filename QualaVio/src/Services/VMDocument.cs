using Xamarin.Forms;

namespace QualaVio.Services
{
    /// <summary>
    /// View model of the documents carousel; it keeps the page's Navigation so it can open and
    /// close pages itself.
    /// </summary>
    public class VMDocument
    {
        public INavigation Navigation { get; }

        public VMDocument(INavigation navigation)
        {
            Navigation = navigation;
        }
    }
}
