// Stands in for Syncfusion's SfComboBox (assembly Syncfusion.SfComboBox.XForms, namespace
// Syncfusion.XForms.ComboBox), which is paid and not served here. Only what the QualaVio pages use is
// written: a list bound through DataSource/DisplayMemberPath, the selection (index, item, value, text)
// and SelectionChanged, raised whenever the selection changes. Nothing is drawn; a host program picks
// an item with Pick and lists the choices with Items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public class SfComboBox : View
    {
        private int selectedIndex = -1;
        private object selectedItem;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable DataSource { get; set; }

        /// <summary>The property of each item shown as its text; the item's ToString() when not set.</summary>
        public string DisplayMemberPath { get; set; }

        public string Text { get; set; }

        public Color TextColor { get; set; } = Color.Default;

        public bool ShowClearButton { get; set; } = true;

        public bool IsDropDownOpen { get; set; }

        public object SelectedValue { get; set; }

        /// <summary>Settable here (the pages set it to false), unlike VisualElement.IsFocused.</summary>
        public new bool IsFocused { get; set; }

        /// <summary>-1 when nothing is selected. Setting it selects that item and raises SelectionChanged.</summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex)
                {
                    return;
                }
                var list = ItemList();
                Select(value, value >= 0 && value < list.Count ? list[value] : null);
            }
        }

        /// <summary>Setting it selects that item (index -1 when it is not in the DataSource) and raises SelectionChanged.</summary>
        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(value, selectedItem))
                {
                    return;
                }
                Select(ItemList().IndexOf(value), value);
            }
        }

        /// <summary>The text shown for each item of the DataSource, in order.</summary>
        public List<string> Items
        {
            get { return ItemList().Select(DisplayText).ToList(); }
        }

        /// <summary>The items whose text contains the given text (ignoring case), as a typed filter shows them.</summary>
        public List<string> FilteredItems(string text)
        {
            return Items.Where(s => s != null && s.IndexOf(text ?? "", StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }

        /// <summary>
        /// A user's pick from the drop-down: the item whose text equals the given text (ignoring
        /// case), else the first one containing it, else the item at that index when the text is a
        /// number. Returns false when none matches.
        /// </summary>
        public bool Pick(string text)
        {
            var items = Items;
            int index = items.FindIndex(s => string.Equals(s, text, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                index = items.FindIndex(s => s != null && s.IndexOf(text ?? "", StringComparison.OrdinalIgnoreCase) >= 0);
            }
            if (index < 0 && int.TryParse(text, out int number) && number >= 0 && number < items.Count)
            {
                index = number;
            }
            if (index < 0)
            {
                return false;
            }
            IsDropDownOpen = false;
            SelectedIndex = index;
            return true;
        }

        /// <summary>A user's pick of the item at the given index.</summary>
        public void Pick(int index)
        {
            IsDropDownOpen = false;
            SelectedIndex = index;
        }

        public string DisplayText(object item)
        {
            if (item == null)
            {
                return null;
            }
            if (!string.IsNullOrEmpty(DisplayMemberPath))
            {
                var property = item.GetType().GetRuntimeProperty(DisplayMemberPath)
                    ?? item.GetType().GetRuntimeProperties().FirstOrDefault(p => string.Equals(p.Name, DisplayMemberPath, StringComparison.OrdinalIgnoreCase));
                if (property != null)
                {
                    return property.GetValue(item)?.ToString();
                }
            }
            return item.ToString();
        }

        private void Select(int index, object item)
        {
            selectedIndex = index;
            selectedItem = item;
            Text = DisplayText(item);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(item));
        }

        private List<object> ItemList()
        {
            return DataSource == null ? new List<object>() : DataSource.Cast<object>().ToList();
        }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object value)
        {
            Value = value;
        }

        /// <summary>The item now selected; null when the selection was cleared.</summary>
        public object Value { get; set; }
    }
}
