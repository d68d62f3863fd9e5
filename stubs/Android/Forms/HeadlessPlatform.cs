// Stand-in for Xamarin.Forms.Platform.Android's Platform (the renderer side of navigation and dialogs),
// with nothing drawn: it keeps the shown page, marks each shown page platform-enabled (until then
// DisplayAlert/DisplayActionSheet calls stay queued in the page), sends Appearing/Disappearing when the
// shown page changes (MainPage set, push, pop, modal, MasterDetail Detail, tab), handles the back button as
// Android's platform does, and catches the alerts, action sheets and prompts the pages send through
// MessagingCenter, keeping them open until they are answered (the device answers them from its input).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public enum DialogKind
    {
        Alert,
        ActionSheet,
        Prompt,
    }

    /// <summary>An alert, action sheet or prompt on screen, waiting for its answer.</summary>
    public sealed class Dialog
    {
        readonly Action<string> answer;

        internal Dialog(DialogKind kind, Page page, string title, string message, string accept, string cancel,
            string destruction, IEnumerable<string> buttons, string placeholder, string value, Action<string> answer)
        {
            Kind = kind;
            Page = page;
            Title = title;
            Message = message;
            Accept = accept;
            Cancel = cancel;
            Destruction = destruction;
            Buttons = (buttons ?? Enumerable.Empty<string>()).ToList();
            Placeholder = placeholder;
            Value = value;
            this.answer = answer;
        }

        public DialogKind Kind { get; }

        /// <summary>The page that opened it.</summary>
        public Page Page { get; }

        public string Title { get; }

        public string Message { get; }

        /// <summary>Alert and prompt: the accept button (null for a one-button alert).</summary>
        public string Accept { get; }

        /// <summary>The cancel button (a one-button alert's only button).</summary>
        public string Cancel { get; }

        /// <summary>Action sheet: the destructive button.</summary>
        public string Destruction { get; }

        /// <summary>Action sheet: the other buttons, in order.</summary>
        public IReadOnlyList<string> Buttons { get; }

        /// <summary>Prompt: the placeholder of its text box.</summary>
        public string Placeholder { get; }

        /// <summary>Prompt: the text in its text box (the initial value until typed).</summary>
        public string Value { get; set; }

        public bool IsOpen { get; private set; } = true;

        /// <summary>Every button, in the order Android shows them.</summary>
        public IEnumerable<string> AllButtons
        {
            get
            {
                if (Kind == DialogKind.ActionSheet)
                {
                    if (Destruction != null) yield return Destruction;
                    foreach (var b in Buttons) yield return b;
                    if (Cancel != null) yield return Cancel;
                }
                else
                {
                    if (Accept != null) yield return Accept;
                    if (Cancel != null) yield return Cancel;
                }
            }
        }

        /// <summary>
        /// Presses a button by its text (case-insensitive). An alert answers true for its accept button and
        /// false for cancel; an action sheet answers the button's text (as Android does, the cancel button's too); a prompt answers
        /// its text for accept and null for cancel. False when no button has that text.
        /// </summary>
        public bool Press(string button)
        {
            var match = AllButtons.FirstOrDefault(b => string.Equals(b, button, StringComparison.OrdinalIgnoreCase))
                ?? AllButtons.FirstOrDefault(b => string.Equals(b?.Trim(), button?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (match == null)
                return false;
            if (Kind == DialogKind.ActionSheet)
                Close(match);
            else if (match == Accept)
                Close(Kind == DialogKind.Prompt ? (Value ?? "") : "true");
            else
                Close(null);
            return true;
        }

        /// <summary>Android's back button on the dialog: the cancel answer.</summary>
        public void Dismiss() => Close(null);

        void Close(string result)
        {
            if (!IsOpen)
                return;
            IsOpen = false;
            HeadlessPlatform.Closed(this);
            answer(result);
        }

        /// <summary>One line: `ALERT Title: Message [OK] [Cancel]`.</summary>
        public override string ToString()
        {
            var head = Kind == DialogKind.Alert ? "ALERT" : Kind == DialogKind.ActionSheet ? "SHEET" : "PROMPT";
            var text = string.Join(": ", new[] { Title, Message }.Where(s => !string.IsNullOrEmpty(s)));
            var box = Kind == DialogKind.Prompt ? " \"" + Value + "\"" + (string.IsNullOrEmpty(Placeholder) ? "" : " (" + Placeholder + ")") : "";
            return head + " " + text + box + " " + string.Join(" ", AllButtons.Select(b => "[" + b + "]"));
        }
    }

    public static class HeadlessPlatform
    {
        static readonly object subscriber = new object();
        static readonly object gate = new object();
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static List<Page> shown = new List<Page>();
        static bool initialized;
        static bool syncing;
        static bool syncAgain;
        static readonly HashSet<Element> hooked = new HashSet<Element>();

        /// <summary>The application handed over by LoadApplication.</summary>
        public static Application Application { get; private set; }

        /// <summary>The open dialogs, oldest first (the last one is on top).</summary>
        public static IReadOnlyList<Dialog> Dialogs
        {
            get { lock (gate) return dialogs.ToList(); }
        }

        /// <summary>The dialog on top, or null.</summary>
        public static Dialog TopDialog
        {
            get { lock (gate) return dialogs.LastOrDefault(); }
        }

        /// <summary>The pages shown now, from the root (top modal, else MainPage) to the innermost page.</summary>
        public static IReadOnlyList<Page> ShownPages => UiThread.Invoke(() => Chain());

        /// <summary>The innermost page shown (the page the user looks at), or null.</summary>
        public static Page CurrentPage => UiThread.Invoke(() => Chain().LastOrDefault());

        /// <summary>Raised on the UI thread when a dialog opens.</summary>
        public static event Action<Dialog> DialogOpened;

        /// <summary>Raised on the UI thread when the innermost shown page changes.</summary>
        public static event Action<Page> PageShown;

        /// <summary>Forms.Init: catch the dialogs the pages send, watch the shown page after each UI work item.</summary>
        internal static void Init()
        {
            lock (gate)
            {
                if (initialized)
                    return;
                initialized = true;
            }
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) =>
                Open(new Dialog(DialogKind.Alert, page, args.Title, args.Message, args.Accept, args.Cancel, null, null, null, null,
                    result => args.SetResult(result != null))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, args) =>
                Open(new Dialog(DialogKind.ActionSheet, page, args.Title, null, null, args.Cancel, args.Destruction, args.Buttons, null, null,
                    result => args.SetResult(result))));
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, (page, args) =>
                Open(new Dialog(DialogKind.Prompt, page, args.Title, args.Message, args.Accept, args.Cancel, null, null, args.Placeholder, args.InitialValue,
                    result => args.SetResult(result))));
            UiThread.AfterWork += Sync;
        }

        static void Open(Dialog dialog)
        {
            lock (gate)
                dialogs.Add(dialog);
            DialogOpened?.Invoke(dialog);
        }

        internal static void Closed(Dialog dialog)
        {
            lock (gate)
                dialogs.Remove(dialog);
        }

        /// <summary>LoadApplication: the app is shown from now on.</summary>
        internal static void Load(Application application)
        {
            if (Application != null)
            {
                Application.PropertyChanged -= OnApplicationChanged;
                Application.ModalPushed -= OnModal;
                Application.ModalPopped -= OnModal;
            }
            // the dialogs of an app loaded before went with its pages
            lock (gate)
                dialogs.Clear();
            Application = application;
            Application.Current = application;
            application.PropertyChanged += OnApplicationChanged;
            application.ModalPushed += OnModal;
            application.ModalPopped += OnModal;
            application.DescendantAdded -= OnDescendantAdded;
            application.DescendantAdded += OnDescendantAdded;
            Sync();
        }

        // ---- focus: what the renderers do when the app calls Focus()/Unfocus() ----

        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<VisualElement, object> focusable =
            new System.Runtime.CompilerServices.ConditionalWeakTable<VisualElement, object>();

        static readonly BindablePropertyKey isFocusedKey = (BindablePropertyKey)typeof(VisualElement)
            .GetField("IsFocusedPropertyKey", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
            ?.GetValue(null);

        /// <summary>The element that has the focus (the keyboard's input or an open picker), or null.</summary>
        public static VisualElement Focused { get; private set; }

        static void OnDescendantAdded(object sender, ElementEventArgs e) => HookFocus(e.Element);

        /// <summary>Handles Focus() of the element and of everything under it (once per element).</summary>
        static void HookFocus(Element element)
        {
            if (element is VisualElement ve)
            {
                if (focusable.TryGetValue(ve, out _))
                    return;
                focusable.Add(ve, null);
                ve.FocusChangeRequested += OnFocusChangeRequested;
                if (ve is Page page)
                    page.DescendantAdded += OnDescendantAdded;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                HookFocus(child);
        }

        static void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            var element = (VisualElement)sender;
            if (!element.IsEnabled || !element.IsVisible && !(element is Picker || element is DatePicker || element is TimePicker))
                return;
            SetFocus(e.Focus ? element : (Focused == element ? null : Focused));
            e.Result = true;
        }

        /// <summary>Moves the focus (null: nothing focused); the elements get Unfocused and Focused.</summary>
        public static void SetFocus(VisualElement element)
        {
            var old = Focused;
            if (old == element)
                return;
            Focused = element;
            if (old != null && old.IsFocused && isFocusedKey != null)
                ((IVisualElementController)old).SetValueFromRenderer(isFocusedKey, false);
            if (element != null && !element.IsFocused && isFocusedKey != null)
                ((IVisualElementController)element).SetValueFromRenderer(isFocusedKey, true);
        }

        static void OnApplicationChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                UiThread.Post(Sync);
        }

        static void OnModal(object sender, ModalEventArgs e) => UiThread.Post(Sync);

        static void OnPageChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Detail" || e.PropertyName == "CurrentPage" || e.PropertyName == "Master" || e.PropertyName == "Flyout")
                UiThread.Post(Sync);
        }

        static void OnNavigated(object sender, NavigationEventArgs e) => UiThread.Post(Sync);

        static void Hook(Page page)
        {
            if (!(page is NavigationPage || page is MasterDetailPage || page is FlyoutPage || page is IPageContainer<Page>))
                return;
            lock (gate)
                if (!hooked.Add(page))
                    return;
            page.PropertyChanged += OnPageChanged;
            if (page is NavigationPage nav)
            {
                nav.Pushed += OnNavigated;
                nav.Popped += OnNavigated;
                nav.PoppedToRoot += OnNavigated;
            }
        }

        static List<Page> Chain()
        {
            var chain = new List<Page>();
            var app = Application;
            if (app?.MainPage == null)
                return chain;
            var modals = app.MainPage.Navigation.ModalStack;
            var root = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
            Walk(root, chain);
            return chain;
        }

        static void Walk(Page page, List<Page> chain)
        {
            if (page == null || chain.Contains(page))
                return;
            chain.Add(page);
            Hook(page);
            if (page is MasterDetailPage md)
            {
                if (md.Master != null && !chain.Contains(md.Master))
                    chain.Add(md.Master);
                Walk(md.Detail, chain);
            }
            else if (page is FlyoutPage flyout)
            {
                if (flyout.Flyout != null && !chain.Contains(flyout.Flyout))
                    chain.Add(flyout.Flyout);
                Walk(flyout.Detail, chain);
            }
            else if (page is IPageContainer<Page> container)
                Walk(container.CurrentPage, chain);
        }

        /// <summary>
        /// Brings the pages' lifecycle up to what is shown: new shown pages are platform-enabled and get
        /// Appearing (outer first); pages no longer shown get Disappearing (inner first). Runs on the UI thread.
        /// </summary>
        public static void Sync()
        {
            if (!UiThread.IsCurrent)
            {
                UiThread.Post(Sync);
                return;
            }
            if (syncing)
            {
                syncAgain = true;
                return;
            }
            syncing = true;
            try
            {
                for (int round = 0; round < 20; round++)
                {
                    syncAgain = false;
                    var before = shown;
                    var now = Chain();
                    shown = now;
                    foreach (var page in before.AsEnumerable().Reverse())
                        if (!now.Contains(page))
                            page.SendDisappearing();
                    foreach (var page in now)
                    {
                        if (!page.IsPlatformEnabled)
                            page.IsPlatformEnabled = true;
                        HookFocus(page);
                    }
                    foreach (var page in now)
                        if (!before.Contains(page))
                            page.SendAppearing();
                    if (before.LastOrDefault() != now.LastOrDefault() && now.Count > 0)
                        PageShown?.Invoke(now[now.Count - 1]);
                    if (!syncAgain && Chain().SequenceEqual(shown))
                        break;
                }
            }
            finally
            {
                syncing = false;
            }
        }

        /// <summary>
        /// Android's back button as Xamarin.Forms' platform handles it: an open dialog is dismissed; else the
        /// top page (modal or main) gets it (a NavigationPage pops); an unhandled back on a modal pops the modal.
        /// False when the app did not handle it (the activity then finishes).
        /// </summary>
        public static bool SendBackButtonPressed()
        {
            var dialog = TopDialog;
            if (dialog != null)
            {
                dialog.Dismiss();
                return true;
            }
            var app = Application;
            if (app?.MainPage == null)
                return false;
            var modals = app.MainPage.Navigation.ModalStack;
            var root = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
            bool handled = root.SendBackButtonPressed();
            if (!handled && modals.Count > 0)
            {
                app.MainPage.Navigation.PopModalAsync();
                return true;
            }
            return handled;
        }
    }
}
