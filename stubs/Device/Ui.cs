// The phone's view of the screen: walks the shown pages' elements in tree order (visible ones only), names
// them (x:Name from the page's fields or the XAML name scope, else StyleId/AutomationId), tells their text,
// builds the items of lists (ListView cells, CollectionView item views) as the platform would, and gives the
// controls whose name repeats or is missing an address (`Yes#3`, `CheckBox#2`) that the commands take.
// Runs on the UI thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace QualaVio.Device
{
    /// <summary>An element on screen, with where it sits.</summary>
    public sealed class Node
    {
        public Node(Element element, int depth, Node list = null, int itemIndex = -1, object item = null)
        {
            Element = element;
            Depth = depth;
            List = list;
            ItemIndex = itemIndex;
            Item = item;
        }

        public Element Element { get; }

        public int Depth { get; }

        /// <summary>The list node this element is an item of (or inside an item of), else null.</summary>
        public Node List { get; }

        /// <summary>The item's index in its list (0-based), else -1.</summary>
        public int ItemIndex { get; }

        public object Item { get; }
    }

    public static class Ui
    {
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews =
            new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();

        static readonly ConditionalWeakTable<Cell, object> cellIndexes = new ConditionalWeakTable<Cell, object>();

        /// <summary>The flat index a ListView cell was made for (cells of a recycling list are made anew each time).</summary>
        public static int CellIndex(Cell cell) => cellIndexes.TryGetValue(cell, out var index) ? (int)index : -1;

        static readonly FieldInfo namesField = typeof(NameScope).GetField("_names", BindingFlags.NonPublic | BindingFlags.Instance);

        // ---- names ----

        /// <summary>Names of the page's elements: the page's fields holding elements (x:Name or code), per page class.</summary>
        public static Dictionary<object, string> Names(IEnumerable<Page> pages)
        {
            var names = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
            foreach (var page in pages)
            {
                for (var type = page.GetType(); type != null && type.Assembly != typeof(Page).Assembly; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!typeof(BindableObject).IsAssignableFrom(field.FieldType) || field.Name.Contains("<"))
                            continue;
                        if (field.GetValue(page) is BindableObject value && !names.ContainsKey(value))
                            names[value] = field.Name;
                    }
                }
            }
            return names;
        }

        /// <summary>The element's name: a field of its page, a name in a XAML name scope, StyleId, or AutomationId.</summary>
        public static string NameOf(Element element, Dictionary<object, string> names)
        {
            if (element == null)
                return null;
            if (names != null && names.TryGetValue(element, out var name))
                return name;
            if (!string.IsNullOrEmpty(element.StyleId))
                return element.StyleId;
            if (!string.IsNullOrEmpty(element.AutomationId))
                return element.AutomationId;
            // a name in the scope of a template or page the fields did not cover
            for (Element e = element; e != null; e = e.Parent)
            {
                if (NameScope.GetNameScope(e) is NameScope scope && namesField?.GetValue(scope) is Dictionary<string, object> all)
                {
                    foreach (var pair in all)
                        if (ReferenceEquals(pair.Value, element))
                            return pair.Key;
                }
            }
            return null;
        }

        // ---- the tree ----

        static bool IsVisible(Element element) => !(element is VisualElement v) || v.IsVisible;

        /// <summary>The visible elements under root, root first, in tree order, list items included.</summary>
        public static IEnumerable<Node> Walk(Element root, int depth = 0, Node list = null, int itemIndex = -1, object item = null, bool hidden = false)
        {
            if (root == null || !hidden && !IsVisible(root))
                yield break;
            var node = new Node(root, depth, list, itemIndex, item);
            yield return node;
            switch (root)
            {
                case ListView lv:
                    int i = 0;
                    foreach (var (cell, cellItem) in Cells(lv))
                    {
                        foreach (var n in Walk(cell, depth + 1, node, i, cellItem, hidden))
                            yield return n;
                        i++;
                    }
                    yield break;
                case ItemsView iv:
                    int j = 0;
                    var views = ItemViews(iv);
                    if (views.Count == 0 && iv.EmptyView is View empty)
                    {
                        foreach (var n in Walk(empty, depth + 1, list, itemIndex, item, hidden))
                            yield return n;
                        yield break;
                    }
                    foreach (var (view, viewItem) in views)
                    {
                        foreach (var n in Walk(view, depth + 1, node, j, viewItem, hidden))
                            yield return n;
                        j++;
                    }
                    yield break;
                case TableView tv:
                    foreach (var section in tv.Root)
                        foreach (var cell in section)
                            foreach (var n in Walk(cell, depth + 1, list, itemIndex, item, hidden))
                                yield return n;
                    yield break;
                case ViewCell vc:
                    foreach (var n in Walk(vc.View, depth + 1, list, itemIndex, item, hidden))
                        yield return n;
                    yield break;
                case ContentPage cp:
                    foreach (var n in Walk(cp.Content, depth + 1, list, itemIndex, item, hidden))
                        yield return n;
                    yield break;
                case Page _:
                    yield break;
            }
            IEnumerable<Element> children;
            if (root is ILayoutController layout)
                children = layout.Children;
            else if (root.GetType().GetProperty("InlineViews")?.GetValue(root) is IEnumerable<View> inline)
                children = inline;
            else
                children = ((IElementController)root).LogicalChildren;
            foreach (var child in children.ToList())
                foreach (var n in Walk(child, depth + 1, list, itemIndex, item, hidden))
                    yield return n;
        }

        /// <summary>A ListView's cells (group headers left out) with their items, built by the list's own templates.</summary>
        public static List<(Cell, object)> Cells(ListView lv)
        {
            var result = new List<(Cell, object)>();
            var templated = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
            if (lv.IsGroupingEnabled)
            {
                for (int g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    for (int k = 0; k < group.Count; k++)
                        result.Add((group[k], group.ListProxy[k]));
                }
            }
            else
            {
                for (int k = 0; k < templated.Count; k++)
                    result.Add((templated[k], templated.ListProxy[k]));
            }
            for (int k = 0; k < result.Count; k++)
                cellIndexes.AddOrUpdate(result[k].Item1, k);
            return result;
        }

        /// <summary>Where a ListView cell of that flat index is: (group, index in group).</summary>
        public static (int, int) CellPosition(ListView lv, int flat)
        {
            var templated = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
            if (!lv.IsGroupingEnabled)
                return (0, flat);
            for (int g = 0; g < templated.Count; g++)
            {
                var count = templated.GetGroup(g).Count;
                if (flat < count)
                    return (g, flat);
                flat -= count;
            }
            return (-1, -1);
        }

        /// <summary>A CollectionView's (or CarouselView's) item views, made by its ItemTemplate once per item and kept.</summary>
        public static List<(View, object)> ItemViews(ItemsView iv)
        {
            var result = new List<(View, object)>();
            if (!(iv.ItemsSource is IEnumerable source))
                return result;
            var cache = itemViews.GetOrCreateValue(iv);
            var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
            foreach (var item in source.Cast<object>().ToList())
            {
                var key = item ?? "";
                seen.Add(key);
                if (!cache.TryGetValue(key, out var view))
                {
                    var template = iv.ItemTemplate;
                    if (template is DataTemplateSelector selector)
                        template = selector.SelectTemplate(item, iv);
                    view = template?.CreateContent() as View;
                    if (view == null)
                        view = new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    iv.AddLogicalChild(view);
                    cache[key] = view;
                }
                result.Add((view, item));
            }
            foreach (var stale in cache.Keys.Where(k => !seen.Contains(k)).ToList())
            {
                iv.RemoveLogicalChild(cache[stale]);
                cache.Remove(stale);
            }
            return result;
        }

        // ---- texts ----

        static string Str(object o) => o?.ToString() ?? "";

        public static string LabelText(Label label)
        {
            if (label.FormattedText != null)
                return string.Concat(label.FormattedText.Spans.Select(s => s.Text));
            return label.Text ?? "";
        }

        /// <summary>The text a user reads on the element (its label, button text, entry text...), or null.</summary>
        public static string TextOf(Element e)
        {
            switch (e)
            {
                case Label l: return LabelText(l);
                case Button b: return b.Text;
                case Entry en: return en.Text;
                case Editor ed: return ed.Text;
                case SearchBar sb: return sb.Text;
                case TextCell tc: return tc.Text;
                case EntryCell ec: return ec.Label;
                case SwitchCell sc: return sc.Text;
                case ToolbarItem ti: return ti.Text;
                case MenuItem mi: return mi.Text;
                case Picker p: return p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : null;
                case RadioButton rb: return rb.Content as string;
                case Span span: return span.Text;
            }
            var text = e.GetType().GetProperty("Text", typeof(string))?.GetValue(e) as string;
            return text;
        }

        /// <summary>The placeholder (or title, watermark) shown in an empty input.</summary>
        public static string PlaceholderOf(Element e)
        {
            switch (e)
            {
                case InputView iv: return iv.Placeholder;
                case Picker p: return p.Title;
            }
            return e.GetType().GetProperty("Watermark", typeof(string))?.GetValue(e) as string
                ?? e.GetType().GetProperty("Placeholder", typeof(string))?.GetValue(e) as string;
        }

        /// <summary>An image source as a short text: the file name or the address.</summary>
        public static string SourceText(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource f: return f.File;
                case UriImageSource u: return u.Uri?.ToString();
                case null: return "";
                default: return source.GetType().Name.Replace("ImageSource", "").ToLowerInvariant();
            }
        }

        /// <summary>The texts inside an element (its own and its visible descendants'), joined by spaces.</summary>
        public static string Texts(Element e)
        {
            var parts = new List<string>();
            foreach (var n in Walk(e))
            {
                var t = TextOf(n.Element);
                if (n.Element is Entry en && en.IsPassword || n.Element is Picker)
                    t = TextOf(n.Element) is string s && n.Element is Entry ? new string('*', s.Length) : t;
                if (n.Element is TextCell tc && !string.IsNullOrEmpty(tc.Detail))
                    t = tc.Text + " " + tc.Detail;
                if (!string.IsNullOrWhiteSpace(t))
                    parts.Add(t.Trim());
            }
            return string.Join(" ", parts);
        }

        public static bool HasTap(Element e) =>
            e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        public static bool IsLeafControl(Element e) =>
            e is Label || e is Button || e is ImageButton || e is InputView || e is Picker || e is DatePicker || e is TimePicker ||
            e is CheckBox || e is Switch || e is RadioButton || e is Slider || e is Stepper || e is Image || e is ActivityIndicator ||
            e is ProgressBar || e is ListView || e is ItemsView || IsThirdParty(e);

        public static bool IsThirdParty(Element e)
        {
            var ns = e.GetType().Namespace ?? "";
            return ns.StartsWith("Syncfusion", StringComparison.Ordinal) || ns.StartsWith("SignaturePad", StringComparison.Ordinal);
        }

        /// <summary>The nodes the commands look at: the leaf page's elements, the pages' toolbar items (innermost page
        /// first), and the side menu's elements when it is open (always with withMenu).</summary>
        public static List<Node> Nodes(List<Page> chain, Page leaf, bool withMenu, bool hidden = false)
        {
            var nodes = new List<Node>();
            if (leaf != null)
                nodes.AddRange(Walk(leaf, hidden: hidden));
            foreach (var page in chain.AsEnumerable().Reverse())
                foreach (var item in page.ToolbarItems)
                    nodes.Add(new Node(item, 0));
            var menu = chain.OfType<MasterDetailPage>().LastOrDefault();
            if (menu?.Master != null && (withMenu || menu.IsPresented))
                nodes.AddRange(Walk(menu.Master));
            return nodes;
        }

        // ---- addresses: the n-th match (`Yes#3`, `lblName#2`) and an unnamed control by kind and position (`CheckBox#3`) ----

        /// <summary>The element's kind as the screen tags it (`[Image]`, `[List]`, `[SignaturePad]`...); a layout's type name.</summary>
        public static string Kind(Element e)
        {
            switch (e)
            {
                case ToolbarItem _: return "ToolbarItem";
                case Label _: return "Label";
                case Button _: return "Button";
                case ImageButton _: return "ImageButton";
                case Image _: return "Image";
                case Entry _: return "Entry";
                case Editor _: return "Editor";
                case SearchBar _: return "SearchBar";
                case Picker _: return "Picker";
                case DatePicker _: return "DatePicker";
                case TimePicker _: return "TimePicker";
                case CheckBox _: return "CheckBox";
                case Switch _: return "Switch";
                case RadioButton _: return "RadioButton";
                case Slider _: return "Slider";
                case Stepper _: return "Stepper";
                case ActivityIndicator _: return "Busy";
                case ProgressBar _: return "Progress";
                case WebView _: return "WebView";
                case ListView _: case ItemsView _: return "List";
                case TextCell _: return "Cell";
                case SwitchCell _: return "SwitchCell";
                case EntryCell _: return "EntryCell";
            }
            switch (e.GetType().Name)
            {
                case "SignaturePadView": return "SignaturePad";
                case "SfSchedule": return "Schedule";
            }
            return e.GetType().Name;
        }

        static bool Same(string a, string b) => string.Equals(Norm(a), Norm(b), StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(Norm(a));

        /// <summary>The text on one line, trimmed.</summary>
        public static string Norm(string s) => (s ?? "").Replace("\r", "").Replace("\n", " ").Trim();

        /// <summary>An image's (image button's, toolbar icon's) file name without extension, else null.</summary>
        public static string ImageName(Element e)
        {
            var source = e is Image i ? i.Source : e is ImageButton b ? b.Source : e is ToolbarItem ti ? ti.IconImageSource : null;
            return source == null ? null : System.IO.Path.GetFileNameWithoutExtension(SourceText(source));
        }

        /// <summary>The element reads the text (its text or placeholder).</summary>
        static bool Reads(Element e, string text) => Same(TextOf(e), text) || Same(PlaceholderOf(e), text);

        static bool IsKind(Element e, string kind) => Same(Kind(e), kind) || Same(e.GetType().Name, kind);

        /// <summary>Shown: neither it nor a parent is hidden.</summary>
        static bool Shown(Element e)
        {
            for (; e != null && !(e is Page); e = e.Parent)
                if (!IsVisible(e))
                    return false;
            return true;
        }

        /// <summary>Something a command acts on: tapped, typed into, picked, checked, a list or a signature pad.</summary>
        static bool Acts(Element e) =>
            Tapping.TapTarget(e) != null || e is InputView || e is Picker || e is DatePicker || e is TimePicker || e is CheckBox ||
            e is Switch || e is RadioButton || e is SwitchCell || e is EntryCell || e is ListView || e is ItemsView || IsThirdParty(e);

        /// <summary>
        /// The node an address names, among the shown nodes: `<name or text>#n`, the n-th element of that name, else
        /// the n-th that reads that text, else the n-th image of that file (`printer#2`); else `<kind>#n`, the n-th of
        /// that kind. Null when target is no address.
        /// </summary>
        public static Node Resolve(IList<Node> nodes, Dictionary<object, string> names, string target)
        {
            var m = System.Text.RegularExpressions.Regex.Match(Norm(target), @"^(.+)#(\d+)$");
            if (!m.Success || !int.TryParse(m.Groups[2].Value, out var n) || n < 1)
                return null;
            var word = Norm(m.Groups[1].Value);
            var shown = nodes.Where(x => Shown(x.Element)).ToList();
            Node Nth(Func<Element, bool> match)
            {
                var found = shown.Where(x => match(x.Element)).ToList();
                return found.Count >= n ? found[n - 1] : null;
            }
            return Nth(e => Same(NameOf(e, names), word)) ?? Nth(e => Reads(e, word)) ?? Nth(e => Same(ImageName(e), word)) ?? Nth(e => IsKind(e, word));
        }

        /// <summary>
        /// The names with the address of each control whose name repeats (`lblName#2`) or that has none: the n-th of
        /// its text where the text repeats (`Yes#3`), else its kind and position (`CheckBox#3`). Resolve finds them.
        /// </summary>
        public static Dictionary<object, string> Addressed(IList<Node> nodes, Dictionary<object, string> names)
        {
            var result = new Dictionary<object, string>(names, ReferenceEqualityComparer.Instance);
            var shown = nodes.Where(x => Shown(x.Element)).Select(x => x.Element).ToList();
            // who bears each name, reads each text, is of each kind (in order), each worked out once
            var byName = new Dictionary<string, List<Element>>();
            var byText = new Dictionary<string, List<Element>>();
            var byKind = new Dictionary<string, List<Element>>();
            void Add(Dictionary<string, List<Element>> map, string key, Element e)
            {
                key = Norm(key).ToLowerInvariant();
                if (key.Length == 0)
                    return;
                if (!map.TryGetValue(key, out var list))
                    map[key] = list = new List<Element>();
                if (list.LastOrDefault() != e)
                    list.Add(e);
            }
            foreach (var e in shown)
            {
                Add(byName, NameOf(e, names), e);
                Add(byText, TextOf(e), e);
                Add(byText, PlaceholderOf(e), e);
                Add(byKind, Kind(e), e);
                Add(byKind, e.GetType().Name, e);
            }
            List<Element> Of(Dictionary<string, List<Element>> map, string key) =>
                map.TryGetValue(Norm(key).ToLowerInvariant(), out var list) ? list : new List<Element>();
            foreach (var e in shown)
            {
                if (!Acts(e))
                    continue;
                var name = NameOf(e, names);
                if (!string.IsNullOrEmpty(name))
                {
                    if (Of(byName, name).Count > 1)
                        result[e] = name + "#" + (Of(byName, name).IndexOf(e) + 1);
                    continue;
                }
                // an input's own text changes as it is typed into, an image's with its state: not an address
                var text = Norm(e is InputView || e is Picker || e is DatePicker || e is TimePicker ? PlaceholderOf(e) : TextOf(e) ?? PlaceholderOf(e));
                if (text.Length > 0 && text.Length <= 40 && text.IndexOfAny(new[] { '"', '#' }) < 0 && Of(byName, text).Count == 0)
                {
                    if (Of(byText, text).Count > 1)
                        result[e] = text + "#" + (Of(byText, text).IndexOf(e) + 1);
                    continue;
                }
                result[e] = Kind(e) + "#" + (Of(byKind, Kind(e)).IndexOf(e) + 1);
            }
            return result;
        }
    }
}
