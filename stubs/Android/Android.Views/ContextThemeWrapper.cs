// Stand-in for Android.Views.ContextThemeWrapper: the context with a theme that activities are.
using Android.Content;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
    }
}
