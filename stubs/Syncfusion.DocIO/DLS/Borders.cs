// Stand-in for Syncfusion.DocIO.DLS.Borders: a cell's border lines (a thin single line unless None).
namespace Syncfusion.DocIO.DLS
{
    public class Borders
    {
        public BorderStyle BorderType { internal get; set; }
    }
}
