/*
 * Shapes a category result in two levels: the response holds CategoryAList entries and each entry
 * holds SubCategory entries. dateOfAdmission is kept as text, so nothing here parses or checks a
 * date format.
 */
namespace QualaVio.Models.Response
{
    public class Res_ReportCategory
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public CategoryAList[] dataList { get; set; }
    }

    public class CategoryAList
    {
        public string Id { get; set; }
        public string dateOfAdmission { get; set; }
        public string NotesReportsCategory { get; set; }
        public SubCategory[] reportsSubCategory { get; set; }
    }

    public class SubCategory
    {
        public string Id { get; set; }
        public string NotesReportsSubCategory { get; set; }
        public bool isClientReport { get; set; }
    }
}
