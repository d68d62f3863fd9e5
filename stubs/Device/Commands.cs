// The device's commands: show, tap, type, enter, pick, check, date, time, item,
// sign, answer, back, menu, tab, photo, push, notification tap, location, device, idle, wait, expect; and
// launch (start the app again after it closed), help, quit. Elements are named by x:Name (or the page's
// field), or by their text or placeholder, or by an address: `Yes#3` the third match, `CheckBox#2` the second
// check box (Ui.Resolve); `"quoted words"` keep spaces together. Item numbers count from 1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace QualaVio.Device
{
    public sealed partial class Phone
    {
        public const string Help =
@"show                          print the screen
tap <text or name>            tap a button, image, label, toolbar item, menu or list row
type <name or placeholder> <text>   set an Entry, Editor or SearchBar
enter <name>                  the keyboard's done/search key on that input
pick <name> <item or number>  Picker, SfComboBox, SfAutoComplete
check <name> on|off           CheckBox, Switch, RadioButton
date <name> <yyyy-MM-dd>      DatePicker (or a day of a schedule)
time <name> <HH:mm>           TimePicker
item <list> <number or text>  tap an item of a ListView / CollectionView (a day yyyy-MM-dd of an SfSchedule)
sign <name>                   draw a signature on a signature pad
answer <button>               answer the open alert or action sheet (a prompt: answer <text>)
back                          Android's back button
menu <title> / tab <title>    open the flyout menu item / select the tab
photo <file>                  the camera or gallery returns this image file
push <type> <title> <body>    a push message arrives
notification tap              tap the last notification
location <lat> <lng>          the device's location fix
device <key> <value>          permission.<name> granted|denied, store.version <v>
idle <seconds>                the app goes to background for that long
wait <seconds>                let timers and calls run
expect <text>                 fail (exit 1) unless the text is on the screen
                              ({otp} in a command: the code of the last SMS; {otp1}..{otp6}: its digits)
                              (<name or text>#n: the n-th match, e.g. Yes#3; <kind>#n: the n-th control of that kind,
                              e.g. CheckBox#3; show prints them where a name or text repeats or is missing)
launch                        start the app again after it closed
quit                          leave";

        /// <summary>Reads commands until the end (or quit) and carries them out; returns the exit code.
        /// Interactive input goes on after a failed command; a script stops there (exit 2; 1 for expect).</summary>
        public int Run(TextReader input, bool interactive, bool echo)
        {
            Say(Show(true, true));
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                    continue;
                if (echo)
                    Say("> " + line);
                if (line == "quit" || line == "exit")
                    break;
                try
                {
                    var reply = Execute(line);
                    if (!string.IsNullOrEmpty(reply))
                        Say(reply.TrimEnd());
                }
                catch (ExpectationFailed e)
                {
                    Say("EXPECT FAILED: " + e.Message);
                    Say(Show(false, true).TrimEnd());
                    if (!interactive)
                        return 1;
                }
                catch (CommandException e)
                {
                    Say("! " + e.Message);
                    if (!interactive)
                        return 2;
                }
            }
            return 0;
        }

        /// <summary>Carries out one command line; returns what to print (the screen for show), or null.</summary>
        public string Execute(string line)
        {
            if (line.Contains("{otp"))
                line = WithCode(line);
            var tokens = Tokenize(line);
            if (tokens.Count == 0)
                return null;
            var verb = tokens[0].ToLowerInvariant();
            var args = tokens.Skip(1).ToList();
            string reply = null;
            var dialog = HeadlessPlatform.TopDialog;
            if (dialog != null && Blocked.Contains(verb) && !(verb == "type" && dialog.Kind == DialogKind.Prompt))
                throw new CommandException("an alert covers the screen: " + dialog + " (answer it, or back)");
            switch (verb)
            {
                case "show":
                    return Show(true, true);
                case "help":
                    return Help;
                case "dump":
                    return OnUi(Dump);
                case "expect":
                    Expect(string.Join(" ", args));
                    return null;
                case "wait":
                    Thread.Sleep(Seconds(args));
                    Settle(SettleMax);
                    return null;
                case "idle":
                    Idle(Seconds(args));
                    break;
                case "back":
                    Back();
                    break;
                case "launch":
                    if (Activity != null)
                        throw new CommandException("the app is running");
                    Launch();
                    return null;
                case "device":
                    if (args.Count < 2)
                        throw new CommandException("device <key> <value>");
                    new StandIn.Device.JsonFileStore("device.json").Set(args[0], string.Join(" ", args.Skip(1)));
                    return null;
                case "tap": RequireApp(); reply = OnUi(() => Tap(args)); break;
                case "type": RequireApp(); reply = OnUi(() => TypeText(args)); break;
                case "enter": RequireApp(); reply = OnUi(() => Enter(args)); break;
                case "pick": RequireApp(); reply = OnUi(() => Pick(args)); break;
                case "check": RequireApp(); reply = OnUi(() => Check(args)); break;
                case "date": RequireApp(); reply = OnUi(() => SetDate(args)); break;
                case "time": RequireApp(); reply = OnUi(() => SetTime(args)); break;
                case "item": RequireApp(); reply = OnUi(() => Item(args)); break;
                case "sign": RequireApp(); reply = OnUi(() => Sign(args)); break;
                case "answer": RequireApp(); reply = OnUi(() => Answer(args)); break;
                case "menu": RequireApp(); reply = OnUi(() => Menu(args)); break;
                case "tab": RequireApp(); reply = OnUi(() => Tab(args)); break;
                case "photo": RequireApp(); Photo(args); break;
                case "push": Push(args); break;
                case "notification":
                    if (args.Count == 0 || !args[0].Equals("tap", StringComparison.OrdinalIgnoreCase))
                        throw new CommandException("notification tap");
                    if (Activity == null)
                    {
                        // the app is closed: the notification's intent starts its activity
                        if (!OnUi(() => Android.App.NotificationManager.TapLast()))
                            throw new CommandException("no notification to tap");
                        Settle(SettleMax);
                        Activity = Android.App.Activity.Running;
                        break;
                    }
                    RequireApp();
                    if (!OnUi(() => Android.App.NotificationManager.TapLast()))
                        throw new CommandException("no notification to tap");
                    break;
                case "location":
                    if (args.Count != 2 || !double.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat) ||
                        !double.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
                        throw new CommandException("location <lat> <lng>");
                    Android.Gms.Location.LocationServices.DeliverFix(lat, lng);
                    break;
                default:
                    throw new CommandException("unknown command '" + verb + "' (help lists them)");
            }
            if (reply != null)
                throw new CommandException(reply);
            Settle(SettleMax);
            return null;
        }

        /// <summary>What a finger on the page does; an open alert (a modal dialog) is in the way.</summary>
        static readonly HashSet<string> Blocked = new HashSet<string>
        {
            "tap", "type", "enter", "pick", "check", "date", "time", "item", "sign", "menu", "tab",
        };

        /// <summary>
        /// The code of the last SMS the phone received, for scripts: `{otp}` is the code, `{otp1}`..`{otp9}` its digits.
        /// </summary>
        string WithCode(string line)
        {
            var sms = Tee.History().LastOrDefault(l => l.StartsWith("SMS ", StringComparison.Ordinal));
            var match = sms == null ? null : System.Text.RegularExpressions.Regex.Matches(sms, @"\b\d{4,8}\b").Cast<System.Text.RegularExpressions.Match>().LastOrDefault();
            if (match == null)
                throw new CommandException("no SMS with a code has arrived");
            var code = match.Value;
            for (int i = 1; i <= 9; i++)
                line = line.Replace("{otp" + i + "}", i <= code.Length ? code[i - 1].ToString() : "");
            return line.Replace("{otp}", code);
        }

        static TimeSpan Seconds(List<string> args)
        {
            if (args.Count != 1 || !double.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var s) || s < 0)
                throw new CommandException("a number of seconds");
            return TimeSpan.FromSeconds(s);
        }

        /// <summary>Words, with "double quotes" keeping spaces together.</summary>
        public static List<string> Tokenize(string line)
        {
            var tokens = new List<string>();
            var current = new StringBuilder();
            bool quoted = false, any = false;
            foreach (var c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any)
                        tokens.Add(current.ToString());
                    current.Clear();
                    any = false;
                }
                else
                {
                    current.Append(c);
                    any = true;
                }
            }
            if (any)
                tokens.Add(current.ToString());
            return tokens;
        }

        // ---- finding elements (UI thread) ----

        sealed class Sight
        {
            public List<Page> Chain;
            public Page Leaf;
            public Dictionary<object, string> Names;
            public List<Node> Nodes;
        }

        Sight Look(bool withMenu = false, bool hidden = false)
        {
            var chain = HeadlessPlatform.ShownPages.ToList();
            var menuPage = chain.OfType<MasterDetailPage>().LastOrDefault();
            var leaf = chain.LastOrDefault(p => !(p is NavigationPage) && !(p is MasterDetailPage) && !(p is FlyoutPage) && !(p is TabbedPage)
                                                && !(menuPage != null && menuPage.Master == p));
            return new Sight { Chain = chain, Leaf = leaf, Names = Ui.Names(chain), Nodes = Ui.Nodes(chain, leaf, withMenu, hidden) };
        }

        /// <summary>The node an address names (`Yes#3`, `CheckBox#2`: Ui.Resolve) if accept takes it; else the first node
        /// (tree order) that accept takes and whose name, else text or placeholder, is target (case-insensitive); else
        /// whose text contains it.</summary>
        static Node Find(Sight view, string target, Func<Element, bool> accept)
        {
            var addressed = Ui.Resolve(view.Nodes, view.Names, target);
            if (addressed != null)
                return accept(addressed.Element) ? addressed : null;
            var candidates = view.Nodes.Where(n => accept(n.Element)).ToList();
            var t = Ui.Norm(target);
            if (t.Length == 0)
                return null;
            bool Eq(string a) => string.Equals(Ui.Norm(a), t, StringComparison.OrdinalIgnoreCase);
            return candidates.FirstOrDefault(n => Eq(Ui.NameOf(n.Element, view.Names)))
                ?? candidates.FirstOrDefault(n => Eq(Ui.TextOf(n.Element)) || Eq(Ui.PlaceholderOf(n.Element)) || Eq(ImageText(n.Element)))
                ?? candidates.FirstOrDefault(n => Eq(Ui.Texts(n.Element)))
                ?? candidates.FirstOrDefault(n => Ui.Norm(Ui.TextOf(n.Element)).IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                  Ui.Norm(Ui.PlaceholderOf(n.Element)).IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        static string ImageText(Element e) => Ui.ImageName(e);

        /// <summary>Splits the words into a target (the longest leading words that name an element) and the rest.</summary>
        static (Node, string) Split(Sight view, List<string> args, Func<Element, bool> accept, bool valueRequired)
        {
            for (int i = args.Count - (valueRequired ? 1 : 0); i >= 1; i--)
            {
                var node = Find(view, string.Join(" ", args.Take(i)), accept);
                if (node != null)
                    return (node, string.Join(" ", args.Skip(i)));
            }
            return (null, null);
        }

        static bool IsInput(Element e) =>
            e is InputView || e is EntryCell || (Ui.IsThirdParty(e) && e.GetType().GetProperty("Text", typeof(string))?.CanWrite == true);

        // ---- commands (UI thread); each returns null when done, else why not ----

        static void Focus(VisualElement element) => HeadlessPlatform.SetFocus(element);

        /// <summary>A picker's dialog closes once a value is chosen: it loses the focus.</summary>
        static void Close(VisualElement picker)
        {
            if (HeadlessPlatform.Focused == picker)
                HeadlessPlatform.SetFocus(null);
        }

        string Tap(List<string> args)
        {
            var target = string.Join(" ", args);
            var view = Look();
            var node = Find(view, target, e => Tapping.TapTarget(e) != null || e is InputView);
            if (node == null)
            {
                var any = Find(view, target, e => true);
                return any == null ? "nothing named or reading '" + target + "' on the screen" : "'" + target + "' does not react to a tap";
            }
            if (node.Element is InputView input && Tapping.TapTarget(input) == null)
            {
                Focus(input);
                return null;
            }
            // an open picker dialog is dismissed by a tap elsewhere; an input keeps the focus (Android's touch mode)
            if (HeadlessPlatform.Focused is Picker || HeadlessPlatform.Focused is DatePicker || HeadlessPlatform.Focused is TimePicker)
                Focus(null);
            return Tapping.TapTarget(node.Element)();
        }

        string TypeText(List<string> args)
        {
            var view = Look();
            var (node, text) = Split(view, args, IsInput, false);
            if (node == null)
            {
                var prompt = HeadlessPlatform.TopDialog;
                if (prompt != null && prompt.Kind == DialogKind.Prompt)
                {
                    prompt.Value = string.Join(" ", args);
                    return null;
                }
                return "no input named '" + string.Join(" ", args) + "' on the screen";
            }
            switch (node.Element)
            {
                case InputView input:
                    if (!input.IsEnabled || input.IsReadOnly)
                        return "that input is not editable";
                    Focus(input);
                    if (input.MaxLength >= 0 && text.Length > input.MaxLength)
                        text = text.Substring(0, input.MaxLength);
                    // The whole text is set at once, replacing what was there, so TextChanged is
                    // raised once with the final value. Typing on an Android device changes it key
                    // by key at the cursor.
                    input.Text = text;
                    return null;
                case EntryCell cell:
                    cell.Text = text;
                    return null;
                default:
                    node.Element.GetType().GetProperty("Text", typeof(string)).SetValue(node.Element, text);
                    return null;
            }
        }

        string Enter(List<string> args)
        {
            var view = Look();
            var node = Find(view, string.Join(" ", args), e => e is Entry || e is Editor || e is SearchBar || e is EntryCell);
            if (node == null)
                return "no input named '" + string.Join(" ", args) + "' on the screen";
            switch (node.Element)
            {
                case SearchBar sb:
                    sb.OnSearchButtonPressed();
                    break;
                case Entry en:
                    en.SendCompleted();
                    break;
                case Editor ed:
                    ed.SendCompleted();
                    break;
                case EntryCell ec:
                    ec.SendCompleted();
                    break;
            }
            Focus(null);
            return null;
        }

        static int? Number(string value)
        {
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n))
                return n;
            return null;
        }

        /// <summary>The index of value among the texts: equal, else containing, else a number counted from 1.</summary>
        static int IndexIn(IList<string> texts, string value)
        {
            var v = Ui.Norm(value);
            for (int i = 0; i < texts.Count; i++)
                if (string.Equals(Ui.Norm(texts[i]), v, StringComparison.OrdinalIgnoreCase))
                    return i;
            var number = Number(v);
            if (number != null)
                return number.Value >= 1 && number.Value <= texts.Count ? number.Value - 1 : -1;
            for (int i = 0; i < texts.Count; i++)
                if (Ui.Norm(texts[i]).IndexOf(v, StringComparison.OrdinalIgnoreCase) >= 0)
                    return i;
            return -1;
        }

        string Pick(List<string> args)
        {
            // a hidden picker opens when the app focuses it: it can be picked from
            var view = Look(hidden: true);
            var (node, value) = Split(view, args, e => e is Picker || (Ui.IsThirdParty(e) && e.GetType().GetMethod("Pick", new[] { typeof(string) }) != null), true);
            if (node == null)
                return "no picker named '" + (args.Count > 0 ? args[0] : "") + "' on the screen";
            if (node.Element is Picker picker)
            {
                if (!picker.IsEnabled)
                    return "disabled";
                var index = IndexIn(picker.Items, value);
                if (index < 0)
                    return "'" + value + "' is not among " + string.Join(" | ", picker.Items);
                picker.SelectedIndex = index;
                Close(picker);
                return null;
            }
            var type = node.Element.GetType();
            var items = type.GetProperty("Items")?.GetValue(node.Element) as IList<string>;
            if (items != null && type.GetMethod("Pick", new[] { typeof(int) }) != null)
            {
                var index = IndexIn(items, value);
                if (index < 0)
                    return "'" + value + "' is not among " + string.Join(" | ", items);
                type.GetMethod("Pick", new[] { typeof(int) }).Invoke(node.Element, new object[] { index });
                return null;
            }
            var result = type.GetMethod("Pick", new[] { typeof(string) }).Invoke(node.Element, new object[] { value });
            return result is bool ok && !ok || result == null && type.GetMethod("Pick", new[] { typeof(string) }).ReturnType != typeof(void)
                ? "'" + value + "' is not among its items" : null;
        }

        static bool? OnOff(string value)
        {
            switch ((value ?? "").Trim().ToLowerInvariant())
            {
                case "on": case "true": case "yes": case "checked": case "1": return true;
                case "off": case "false": case "no": case "unchecked": case "0": return false;
            }
            return null;
        }

        string Check(List<string> args)
        {
            if (args.Count < 2 || OnOff(args.Last()) == null)
                return "check <name> on|off";
            var on = OnOff(args.Last()).Value;
            var view = Look();
            var target = string.Join(" ", args.Take(args.Count - 1));
            var node = Find(view, target, e => e is CheckBox || e is Switch || e is RadioButton || e is SwitchCell);
            if (node == null)
                return "no check box or switch named '" + target + "' on the screen";
            if (node.Element is VisualElement ve && !ve.IsEnabled)
                return "disabled";
            switch (node.Element)
            {
                case CheckBox cb: cb.IsChecked = on; break;
                case Switch sw: sw.IsToggled = on; break;
                // Off unchecks a radio button here, which a tap on a device cannot do, since
                // tapping a checked radio button leaves it checked.
                case RadioButton rb: rb.IsChecked = on; break;
                case SwitchCell sc: sc.On = on; break;
            }
            return null;
        }

        string SetDate(List<string> args)
        {
            if (args.Count < 2 || !DateTime.TryParseExact(args.Last(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                return "date <name> <yyyy-MM-dd>";
            var view = Look(hidden: true);
            var target = string.Join(" ", args.Take(args.Count - 1));
            var node = Find(view, target, e => e is DatePicker || e.GetType().Name == "SfSchedule");
            if (node == null)
                return "no date picker named '" + target + "' on the screen";
            if (node.Element is DatePicker dp)
            {
                if (!dp.IsEnabled)
                    return "disabled";
                if (date < dp.MinimumDate || date > dp.MaximumDate)
                    return "the picker allows " + dp.MinimumDate.ToString("yyyy-MM-dd") + " to " + dp.MaximumDate.ToString("yyyy-MM-dd");
                dp.Date = date;
                Close(dp);
                return null;
            }
            node.Element.GetType().GetMethod("TapDate")?.Invoke(node.Element, new object[] { date });
            return null;
        }

        string SetTime(List<string> args)
        {
            if (args.Count < 2 || !TimeSpan.TryParseExact(args.Last(), @"h\:mm", CultureInfo.InvariantCulture, out var time))
                return "time <name> <HH:mm>";
            var view = Look(hidden: true);
            var target = string.Join(" ", args.Take(args.Count - 1));
            var node = Find(view, target, e => e is TimePicker);
            if (node == null)
                return "no time picker named '" + target + "' on the screen";
            var tp = (TimePicker)node.Element;
            if (!tp.IsEnabled)
                return "disabled";
            tp.Time = time;
            Close(tp);
            return null;
        }

        static bool IsList(Element e) => e is ListView || e is ItemsView || e.GetType().Name == "SfSchedule";

        string Item(List<string> args)
        {
            var view = Look();
            Node node;
            string value;
            var lists = view.Nodes.Where(n => IsList(n.Element)).ToList();
            if (args.Count == 1 && lists.Count == 1)
            {
                node = lists[0];
                value = args[0];
            }
            else
                (node, value) = Split(view, args, IsList, true);
            if (node == null)
                return "no list named '" + (args.Count > 0 ? args[0] : "") + "' on the screen";
            var list = node.Element;
            if (list.GetType().Name == "SfSchedule")
            {
                if (!DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
                    return "item <schedule> <yyyy-MM-dd>";
                list.GetType().GetMethod("TapDate").Invoke(list, new object[] { day });
                return null;
            }
            var texts = list is ListView lv
                ? Ui.Cells(lv).Select(c => Ui.Texts(c.Item1)).ToList()
                : Ui.ItemViews((ItemsView)list).Select(v => Ui.Texts(v.Item1)).ToList();
            var index = IndexIn(texts, value);
            if (index < 0)
                return "no item '" + value + "' in the list (" + texts.Count + " items)";
            return Tapping.TapItem(list, index);
        }

        string Sign(List<string> args)
        {
            var view = Look();
            var target = string.Join(" ", args);
            var pads = view.Nodes.Where(n => n.Element.GetType().Name == "SignaturePadView").ToList();
            var node = args.Count == 0 && pads.Count == 1 ? pads[0] : Find(view, target, e => e.GetType().Name == "SignaturePadView");
            if (node == null)
                return "no signature pad named '" + target + "' on the screen";
            var draw = node.Element.GetType().GetMethod("DrawSample");
            if (draw == null)
                return "the signature pad cannot be drawn on";
            draw.Invoke(node.Element, null);
            return null;
        }

        string Answer(List<string> args)
        {
            var dialog = HeadlessPlatform.TopDialog;
            if (dialog == null)
                return "no alert is open";
            var button = string.Join(" ", args);
            if (dialog.Press(button))
                return null;
            if (dialog.Kind == DialogKind.Prompt)
            {
                dialog.Value = button;
                dialog.Press(dialog.Accept);
                return null;
            }
            return "the alert has no button '" + button + "' (" + string.Join(" ", dialog.AllButtons.Select(b => "[" + b + "]")) + ")";
        }

        string Menu(List<string> args)
        {
            var view = Look(true);
            var md = view.Chain.OfType<MasterDetailPage>().LastOrDefault();
            if (md?.Master == null)
                return "this screen has no menu";
            var title = string.Join(" ", args);
            md.IsPresented = true;
            var nodes = Ui.Walk(md.Master).ToList();
            var menuView = new Sight { Chain = view.Chain, Leaf = md.Master, Names = view.Names, Nodes = nodes };
            var node = Find(menuView, title, e => Tapping.TapTarget(e) != null);
            if (node == null)
                return "the menu has no '" + title + "'";
            return Tapping.TapTarget(node.Element)();
        }

        string Tab(List<string> args)
        {
            var title = Ui.Norm(string.Join(" ", args));
            var tabs = HeadlessPlatform.ShownPages.OfType<TabbedPage>().LastOrDefault();
            if (tabs == null)
                return "this screen has no tabs";
            var page = tabs.Children.FirstOrDefault(c => string.Equals(Ui.Norm(c.Title), title, StringComparison.OrdinalIgnoreCase))
                ?? tabs.Children.FirstOrDefault(c => Ui.Norm(c.Title).IndexOf(title, StringComparison.OrdinalIgnoreCase) >= 0);
            if (page == null)
                return "no tab '" + title + "' (" + string.Join(" | ", tabs.Children.Select(c => c.Title)) + ")";
            tabs.CurrentPage = page;
            return null;
        }

        void Photo(List<string> args)
        {
            var file = string.Join(" ", args);
            if (file.Length == 0)
                throw new CommandException("photo <file>");
            var path = Path.GetFullPath(file);
            if (!File.Exists(path))
                throw new CommandException("no file " + path);
            if (!OnUi(() => Android.Provider.MediaStore.DeliverPhoto(path)))
                throw new CommandException("the app is not waiting for a photo");
        }

        void Push(List<string> args)
        {
            if (args.Count < 2)
                throw new CommandException("push <type> <title> <body>");
            var type = args[0];
            var title = args[1];
            var body = string.Join(" ", args.Skip(2));
            var data = new Dictionary<string, string> { { "type", type }, { "title", title }, { "message", body }, { "body", body } };
            var message = new Firebase.Messaging.RemoteMessage("device", title, body, data);
            // Firebase calls the service on its own worker thread, not the UI thread.
            if (!Firebase.Messaging.FirebaseMessagingService.Deliver(message))
                throw new CommandException("the app has no messaging service");
        }

        /// <summary>Every element of the screen with its depth and type, layouts too (for finding one's way).</summary>
        string Dump()
        {
            var view = Look(true);
            var names = Ui.Addressed(view.Nodes, view.Names);
            var sb = new StringBuilder();
            foreach (var page in view.Chain)
                sb.AppendLine("page " + page.GetType().FullName + " \"" + page.Title + "\"");
            foreach (var node in view.Nodes)
                sb.AppendLine(new string(' ', node.Depth * 2) + node.Element.GetType().Name +
                              (Ui.NameOf(node.Element, names) is string name ? " " + name : "") +
                              (Ui.TextOf(node.Element) is string text && text.Length > 0 ? " \"" + Ui.Norm(text) + "\"" : "") +
                              (node.List != null ? " (item " + (node.ItemIndex + 1) + ")" : ""));
            return sb.ToString();
        }

        void Expect(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                throw new CommandException("expect <text>");
            var screen = Show(false);
            if (screen.IndexOf(text.Trim(), StringComparison.OrdinalIgnoreCase) < 0)
                throw new ExpectationFailed(text);
        }
    }
}
