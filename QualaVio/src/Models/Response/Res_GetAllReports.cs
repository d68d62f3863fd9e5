/*
 * Describes a reports result in three nested levels: a status pair with an array of
 * Res_ReportsList, each holding a Tags string and an array of AllTagsReports entries. Every member
 * is a public settable auto-property with no logic.
 */
namespace QualaVio.Models.Response
{
    public class Res_GetAllReports
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public Res_ReportsList[] dataList { get; set; }
    }

    public class Res_ReportsList
    {
        public string Id { get; set; }
        public string uuid { get; set; }
        public string Tags { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until assigned; code walking the tree should check
        /// each level's array before iterating.
        /// </summary>
        public AllTagsReports[] reportsSubCategory { get; set; }
    }

    public class AllTagsReports
    {
        public string uuid { get; set; }
        public string Urls { get; set; }
        public string TagName { get; set; }
        public string Id { get; set; }
        public string reportsTagsId { get; set; }
        public string categoryId { get; set; }
        public string NotesReportsSubCategory { get; set; }
        /// <summary>
        /// The only bool in these types, so it reads false unless set.
        /// </summary>
        public bool isView { get; set; }
    }
}
