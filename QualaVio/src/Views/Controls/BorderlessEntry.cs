/*
 * Declares an Entry subtype that adds no members of its own.
 */
using Xamarin.Forms;

namespace QualaVio.Views.Controls
{
    public class BorderlessEntry : Entry
    {

    }
}
