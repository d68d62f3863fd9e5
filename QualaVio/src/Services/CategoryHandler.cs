using System.Collections.Generic;
using System.Linq;

namespace QualaVio.Services
{
    /// <summary>
    /// The category lists the app knows, looked up by type and text.
    /// </summary>
    public static class CategoryHandler
    {
        public static List<Category> Categories { get; set; } = new List<Category>();

        /// <summary>
        /// The category of this type whose text matches desc (case ignored); an empty category
        /// when there is none.
        /// </summary>
        public static Category filterByDescReturnOne(string desc, string type)
        {
            return Categories.FirstOrDefault(c => c.category_type == type && string.Equals(c.category_desc, desc, System.StringComparison.OrdinalIgnoreCase))
                ?? new Category { category_cd = "", category_desc = desc, category_type = type };
        }
    }
}
