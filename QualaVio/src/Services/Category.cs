namespace QualaVio.Services
{
    /// <summary>
    /// One entry of a category list (county, referring source, role...): its code and text.
    /// </summary>
    public class Category
    {
        public string category_cd { get; set; }
        public string category_desc { get; set; }
        public string category_type { get; set; }
    }
}
