using System;
using System.Linq;
using Syncfusion.XForms.ComboBox;

namespace QualaVio.Services
{
    public static class ComboBoxHandler
    {
        /// <summary>
        /// The combo box's item for a category code: the known category of that code whose text the
        /// combo box offers, or else the item equal to the code; null when it has none.
        /// </summary>
        public static Category FindByItemId(SfComboBox picker, string itemId)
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
