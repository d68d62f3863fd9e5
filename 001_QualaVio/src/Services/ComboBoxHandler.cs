using System;
using System.Linq;
using Xamarin.Forms;

namespace QualaVio.Services
{
    public static class ComboBoxHandler
    {
        /// <summary>
        /// The picker's item for a category code: the known category of that code whose text the
        /// picker offers, or else the picker item equal to the code; null when the picker has none.
        /// </summary>
        public static Category FindByItemId(Picker picker, string itemId)
        {
            if (picker == null || string.IsNullOrEmpty(itemId))
                return null;
            var known = CategoryHandler.Categories.FirstOrDefault(c => c.category_cd == itemId && picker.Items.Any(i => string.Equals(i, c.category_desc, StringComparison.OrdinalIgnoreCase)));
            if (known != null)
                return known;
            var item = picker.Items.FirstOrDefault(i => string.Equals(i, itemId, StringComparison.OrdinalIgnoreCase));
            return item == null ? null : new Category { category_cd = itemId, category_desc = item };
        }
    }
}
