// The phone's screen as text: the shown page's title and type, each visible element on one line in tree
// order (`[Entry phoneEntry] "5551234567" (Mobile number)`, `[Button] CONTINUE`, `[List lstClients] 2 items:
// Ann Lee | Bob Roy`), the open alert, and what happened outside the app since the last screen (toasts,
// notifications, started activities, saved files); the device's `show` also tags a control whose name repeats or
// is missing with its address (`[Label Yes#3]`, `[CheckBox#2]`). Built on the UI thread.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace QualaVio.Device
{
    public static class Screen
    {
        /// <summary>The screen of what is shown now, without the outside events.</summary>
        public static string Render() => Render(false);

        /// <summary>The screen; with addresses, a control whose name repeats or is missing is tagged with its address
        /// (`[Label Yes#3]`, `[CheckBox#2]`), numbered over the nodes the commands look at (the page, its toolbar, the open menu).</summary>
        public static string Render(bool addresses)
        {
            var sb = new StringBuilder();
            var chain = HeadlessPlatform.ShownPages.ToList();
            var leaf = chain.LastOrDefault(p => !(p is NavigationPage) && !(p is MasterDetailPage) && !(p is FlyoutPage) && !(p is TabbedPage) && !IsMenu(p, chain));
            if (leaf == null)
            {
                sb.AppendLine("== (nothing shown) ==");
                return sb.ToString();
            }
            var names = Ui.Names(chain);
            var menu = chain.OfType<MasterDetailPage>().LastOrDefault();
            if (addresses)
                names = Ui.Addressed(Ui.Nodes(chain, leaf, false), names);
            var title = string.IsNullOrEmpty(leaf.Title) ? chain.Where(p => !IsMenu(p, chain)).Select(p => p.Title).LastOrDefault(t => !string.IsNullOrEmpty(t)) ?? "" : leaf.Title;
            sb.AppendLine("== " + (string.IsNullOrEmpty(title) ? "" : title + " ") + "(" + leaf.GetType().Name + ") ==");

            foreach (var tabs in chain.OfType<TabbedPage>())
                sb.AppendLine("[Tabs] " + string.Join(" | ", tabs.Children.Select(c => (c == tabs.CurrentPage ? "*" : "") + c.Title)));

            foreach (var page in chain.AsEnumerable().Reverse())
                foreach (var item in page.ToolbarItems)
                    sb.AppendLine(Line(item, names));

            foreach (var node in Ui.Walk(leaf))
                if (node.List == null)
                {
                    var line = Line(node.Element, names);
                    if (line != null)
                        sb.AppendLine(line);
                }

            if (menu != null && menu.IsPresented && menu.Master != null)
            {
                sb.AppendLine("-- menu --");
                foreach (var node in Ui.Walk(menu.Master))
                    if (node.List == null)
                    {
                        var line = Line(node.Element, names);
                        if (line != null)
                            sb.AppendLine(line);
                    }
            }

            foreach (var dialog in HeadlessPlatform.Dialogs)
                sb.AppendLine(dialog.ToString());

            // a focused picker is open as Android's picker dialog
            switch (HeadlessPlatform.Focused)
            {
                case Picker p:
                    sb.AppendLine("PICKER " + Tag(p, names) + (string.IsNullOrEmpty(p.Title) ? "" : " " + p.Title) + ": " + string.Join(" | ", p.Items));
                    break;
                case DatePicker dp:
                    sb.AppendLine("PICKER " + Tag(dp, names) + " " + dp.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                    break;
                case TimePicker tp:
                    sb.AppendLine("PICKER " + Tag(tp, names) + " " + tp.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture));
                    break;
            }
            return sb.ToString();
        }

        static bool IsMenu(Page page, List<Page> chain) =>
            chain.OfType<MasterDetailPage>().Any(m => m.Master == page) || chain.OfType<FlyoutPage>().Any(f => f.Flyout == page);

        static string Tag(Element e, Dictionary<object, string> names)
        {
            var kind = Ui.Kind(e);
            var name = Ui.NameOf(e, names);
            if (name != null && name.StartsWith(kind + "#", StringComparison.Ordinal))
                return "[" + name + "]";
            return "[" + kind + (string.IsNullOrEmpty(name) ? "" : " " + name) + "]";
        }

        static string Quote(string s) => "\"" + (s ?? "") + "\"";

        static string Flags(Element e)
        {
            var flags = "";
            if (e is VisualElement v && !v.IsEnabled)
                flags += " (disabled)";
            if (e is InputView && e is VisualElement f && f.IsFocused)
                flags += " (focused)";
            return flags;
        }

        static string Tap(Element e) => Tapping.TapTarget(e) != null && !(e is Button) && !(e is ImageButton) ? " (tap)" : "";

        /// <summary>One element's line, or null for elements not shown as lines (layouts, empty labels).</summary>
        public static string Line(Element e, Dictionary<object, string> names)
        {
            switch (e)
            {
                case ToolbarItem ti:
                    return Tag(ti, names) + " " + (string.IsNullOrEmpty(ti.Text) ? Ui.SourceText(ti.IconImageSource) : ti.Text) +
                           (ti.IsEnabled ? "" : " (disabled)");
                case Label l:
                    var text = Ui.LabelText(l);
                    if (string.IsNullOrWhiteSpace(text))
                        return null;
                    return Tag(l, names) + " " + text.Replace("\r", "").Replace("\n", " / ") + Tap(l);
                case Button b:
                    return Tag(b, names) + " " + b.Text + Flags(b);
                case ImageButton ib:
                    return Tag(ib, names) + " " + Ui.SourceText(ib.Source) + Flags(ib);
                case Image img:
                    var source = Ui.SourceText(img.Source);
                    return Tag(img, names) + (string.IsNullOrEmpty(source) ? "" : " " + source) + Tap(img);
                case Entry en:
                    return Tag(en, names) + " " + Quote(en.IsPassword ? new string('*', (en.Text ?? "").Length) : en.Text) +
                           (string.IsNullOrEmpty(en.Placeholder) ? "" : " (" + en.Placeholder + ")") + Flags(en);
                case Editor ed:
                    return Tag(ed, names) + " " + Quote(ed.Text) + (string.IsNullOrEmpty(ed.Placeholder) ? "" : " (" + ed.Placeholder + ")") + Flags(ed);
                case SearchBar sb:
                    return Tag(sb, names) + " " + Quote(sb.Text) + (string.IsNullOrEmpty(sb.Placeholder) ? "" : " (" + sb.Placeholder + ")");
                case Picker p:
                    return Tag(p, names) + " " + Quote(Ui.TextOf(p)) + (string.IsNullOrEmpty(p.Title) ? "" : " (" + p.Title + ")") +
                           " " + p.Items.Count + " items" + Flags(p);
                case DatePicker dp:
                    return Tag(dp, names) + " " + dp.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + Flags(dp);
                case TimePicker tp:
                    return Tag(tp, names) + " " + tp.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture) + Flags(tp);
                case CheckBox cb:
                    return Tag(cb, names) + " " + (cb.IsChecked ? "on" : "off") + Flags(cb);
                case Switch sw:
                    return Tag(sw, names) + " " + (sw.IsToggled ? "on" : "off") + Flags(sw);
                case RadioButton rb:
                    return Tag(rb, names) + " " + (rb.IsChecked ? "on" : "off") + " " + Ui.Texts(rb) + (rb.Content is string s ? s : "") + Flags(rb);
                case Slider sl:
                    return Tag(sl, names) + " " + sl.Value.ToString(CultureInfo.InvariantCulture);
                case Stepper st:
                    return Tag(st, names) + " " + st.Value.ToString(CultureInfo.InvariantCulture);
                case ActivityIndicator ai:
                    return ai.IsRunning ? Tag(ai, names) : null;
                case ProgressBar pb:
                    return Tag(pb, names) + " " + pb.Progress.ToString("0.##", CultureInfo.InvariantCulture);
                case WebView wv:
                    return Tag(wv, names) + " " + (wv.Source is UrlWebViewSource u ? u.Url : "html");
                case ListView lv:
                    return ListLine(lv, Ui.Cells(lv).Select(c => Ui.Texts(c.Item1)).ToList(), names);
                case ItemsView iv:
                    var views = Ui.ItemViews(iv);
                    if (views.Count == 0 && iv.EmptyView is string emptyText)
                        return Tag(iv, names) + " 0 items: " + emptyText;
                    return ListLine(iv, views.Select(v => Ui.Texts(v.Item1)).ToList(), names);
                case TextCell tc:
                    return Tag(tc, names) + " " + tc.Text + (string.IsNullOrEmpty(tc.Detail) ? "" : " " + tc.Detail);
                case SwitchCell sc:
                    return Tag(sc, names) + " " + (sc.On ? "on" : "off") + " " + sc.Text;
                case EntryCell ec:
                    return Tag(ec, names) + " " + ec.Label + " " + Quote(ec.Text);
            }
            if (Ui.IsThirdParty(e))
                return ThirdPartyLine(e, names);
            return null;
        }

        static string ListLine(Element list, List<string> items, Dictionary<object, string> names) =>
            Tag(list, names) + " " + items.Count + (items.Count == 1 ? " item" : " items") +
            (items.Count == 0 ? "" : ": " + string.Join(" | ", items.Select(t => string.IsNullOrWhiteSpace(t) ? "(blank)" : t)));

        static string ThirdPartyLine(Element e, Dictionary<object, string> names)
        {
            var type = e.GetType();
            string Prop(string name) => type.GetProperty(name)?.GetValue(e)?.ToString();
            switch (type.Name)
            {
                case "SignaturePadView":
                    return Tag(e, names) + " " + (Prop("IsBlank") == "True" ? "blank" : "signed");
                case "SfSchedule":
                    var appointments = type.GetProperty("Appointments")?.GetValue(e) as System.Collections.ICollection;
                    var month = type.GetProperty("VisibleMonth")?.GetValue(e) is DateTime m ? m.ToString("yyyy-MM", CultureInfo.InvariantCulture) : "";
                    var selected = type.GetProperty("SelectedDate")?.GetValue(e) is DateTime d ? " selected " + d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "";
                    return Tag(e, names) + " " + month + (appointments == null ? "" : ", " + appointments.Count + " appointments") + selected;
                default:
                    var text = Prop("Text");
                    var hint = Prop("Watermark");
                    var count = type.GetProperty("Items")?.GetValue(e) is System.Collections.ICollection items ? " " + items.Count + " items" : "";
                    return Tag(e, names) + " " + Quote(text) + (string.IsNullOrEmpty(hint) ? "" : " (" + hint + ")") + count + Flags(e);
            }
        }
    }
}
