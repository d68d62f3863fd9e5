// Stand-in for Syncfusion.DocIO.OutlineLevel (paragraph outline level; kept in the model, not drawn).
namespace Syncfusion.DocIO
{
    public enum OutlineLevel
    {
        BodyText,
        Level10,
    }
}
