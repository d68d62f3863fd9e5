// What a finger on the screen does: a tap on an element reaches the nearest thing that reacts to it, going
// up from the element (a Button or ImageButton is clicked, a toolbar or menu item activated, a tap gesture
// recognizer fires, a ListView row is tapped, a CollectionView item is selected, a CheckBox, Switch or
// RadioButton toggles). Runs on the UI thread.
using System;
using System.Linq;
using Xamarin.Forms;

namespace QualaVio.Device
{
    public static class Tapping
    {
        /// <summary>What tapping the element does, or null when nothing reacts to it.</summary>
        public static Func<string> TapTarget(Element element)
        {
            Element previous = null;
            for (var e = element; e != null && !(e is Page); previous = e, e = e.Parent)
            {
                var target = e;
                if (e is VisualElement ve && !ve.IsEnabled && (e is Button || e is ImageButton || e is CheckBox || e is Switch || e is RadioButton))
                    return () => "disabled";
                switch (e)
                {
                    case Button b:
                        return () => { b.SendClicked(); return null; };
                    case ImageButton ib:
                        return () => { ib.SendClicked(); return null; };
                    case MenuItem mi:
                        return () =>
                        {
                            if (!mi.IsEnabled)
                                return "disabled";
                            ((IMenuItemController)mi).Activate();
                            return null;
                        };
                    case CheckBox cb:
                        return () => { cb.IsChecked = !cb.IsChecked; return null; };
                    case Switch sw:
                        return () => { sw.IsToggled = !sw.IsToggled; return null; };
                    case RadioButton rb:
                        return () => { rb.IsChecked = true; return null; };
                }
                if (e is View view)
                {
                    var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault(t => t.NumberOfTapsRequired <= 1)
                              ?? view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (tap != null)
                        return () =>
                        {
                            if (!view.IsEnabled)
                                return "disabled";
                            tap.SendTapped(view);
                            return null;
                        };
                }
                if (e is Cell cell && cell.Parent is ListView lv)
                    return () => TapRow(lv, cell);
                if (e is ItemsView iv && previous is View itemView)
                {
                    var item = itemView.BindingContext;
                    if (iv is SelectableItemsView sv && sv.SelectionMode != SelectionMode.None)
                        return () =>
                        {
                            if (sv.SelectionMode == SelectionMode.Multiple)
                            {
                                if (!sv.SelectedItems.Contains(item))
                                    sv.SelectedItems.Add(item);
                            }
                            else
                                sv.SelectedItem = item;
                            return null;
                        };
                    return null;
                }
            }
            return null;
        }

        /// <summary>Taps a ListView row as the platform does (selection, ItemTapped, the cell's Tapped).</summary>
        public static string TapRow(ListView lv, Cell cell)
        {
            var flat = Ui.CellIndex(cell);
            var cells = Ui.Cells(lv);
            if (flat < 0)
                flat = cells.FindIndex(c => c.Item1 == cell);
            if (flat < 0 || flat >= cells.Count)
                return "that row is gone";
            if (!cell.IsEnabled)
                return "disabled";
            var (group, index) = Ui.CellPosition(lv, flat);
            lv.NotifyRowTapped(group, index, cell);
            return null;
        }

        /// <summary>Taps the list's item number `index` (0-based): a ListView row or a CollectionView item.</summary>
        public static string TapItem(Element list, int index)
        {
            switch (list)
            {
                case ListView lv:
                    var cells = Ui.Cells(lv);
                    if (index < 0 || index >= cells.Count)
                        return "no item " + (index + 1) + " (" + cells.Count + " items)";
                    return TapRow(lv, cells[index].Item1);
                case ItemsView iv:
                    var views = Ui.ItemViews(iv);
                    if (index < 0 || index >= views.Count)
                        return "no item " + (index + 1) + " (" + views.Count + " items)";
                    var tap = TapTarget(views[index].Item1);
                    return tap == null ? "the item does not react to a tap" : tap();
            }
            return "not a list";
        }
    }
}
