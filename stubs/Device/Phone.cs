// The phone: boots the Android head as Android does (the head's Application, then MainActivity through
// OnCreate, OnStart and OnResume), with the server stand-in and the network redirect in place, and carries
// out the device's commands: each command runs on the UI thread, then the phone lets the queued
// work run (the UI thread idle and no request under way, at most a couple of seconds) before the next.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidActivity = Android.App.Activity;

namespace QualaVio.Device
{
    /// <summary>A command the phone could not carry out.</summary>
    public sealed class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }

    /// <summary>An `expect` whose text is not on the screen.</summary>
    public sealed class ExpectationFailed : Exception
    {
        public ExpectationFailed(string message) : base(message)
        {
        }
    }

    public sealed partial class Phone : IDisposable
    {
        public const string HeadActivity = "QualaVio.Droid.MainActivity";

        /// <summary>The device's data folder (QUALAVIO_DATA).</summary>
        public string DataFolder { get; private set; }

        /// <summary>The server stand-in hosted in this process, or null when QUALAVIO_SERVER names another.</summary>
        public QualaVio.Server.BackendServer Server { get; private set; }

        /// <summary>Where the backend's requests go.</summary>
        public Uri ServerUri { get; private set; }

        public ConsoleTee Tee { get; private set; }

        public HttpRedirect Http { get; private set; }

        /// <summary>The activity on screen (null once the app is closed).</summary>
        public AndroidActivity Activity { get; private set; }

        /// <summary>True when the head was found; false when the device booted QualaVio.App directly.</summary>
        public bool BootedHead { get; private set; }

        /// <summary>How long a command's queued work may run before the next command (default 2 s, QUALAVIO_SETTLE in ms).</summary>
        public TimeSpan SettleMax { get; set; } = TimeSpan.FromSeconds(2);

        /// <summary>Each line the phone shows (screens, replies).</summary>
        public event Action<string> Output;

        Android.App.Application application;
        Type activityType;
        static ConsoleTee sharedTee;
        static string blobSetByDevice;

        /// <summary>
        /// Sets up the device: the data folder (null: QUALAVIO_DATA, else `.device` under the current folder),
        /// the server (QUALAVIO_SERVER, else one in this process keeping its data in the data folder), the
        /// blob store setting, the network redirect and the console. Then Boot starts the app.
        /// </summary>
        public static Phone Create(string dataFolder = null)
        {
            var phone = new Phone();
            dataFolder = dataFolder ?? Environment.GetEnvironmentVariable("QUALAVIO_DATA");
            if (string.IsNullOrEmpty(dataFolder))
                dataFolder = Path.Combine(Directory.GetCurrentDirectory(), ".device");
            phone.DataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(phone.DataFolder);
            Environment.SetEnvironmentVariable("QUALAVIO_DATA", phone.DataFolder);

            var settle = Environment.GetEnvironmentVariable("QUALAVIO_SETTLE");
            if (int.TryParse(settle, out var ms) && ms > 0)
                phone.SettleMax = TimeSpan.FromMilliseconds(ms);

            lock (typeof(Phone))
            {
                if (sharedTee == null)
                {
                    sharedTee = new ConsoleTee(Console.Out, Console.Error);
                    Console.SetOut(TextWriter.Synchronized(sharedTee));
                }
                phone.Tee = sharedTee;
                phone.Tee.Take();
            }

            var external = Environment.GetEnvironmentVariable("QUALAVIO_SERVER");
            if (!string.IsNullOrEmpty(external))
                phone.ServerUri = new Uri(external);
            else
            {
                phone.Server = QualaVio.Server.BackendServer.Start(0, Path.Combine(phone.DataFolder, "server.json"));
                phone.ServerUri = new Uri(phone.Server.BaseUrl);
            }
            // the app's blob store (QualaVio.Utils.BlobTesting reads QUALAVIO_BLOB) is the server's, unless set outside
            var blobSetting = Environment.GetEnvironmentVariable("QUALAVIO_BLOB");
            if (string.IsNullOrEmpty(blobSetting) || blobSetting == blobSetByDevice)
            {
                blobSetByDevice = phone.Server != null
                    ? phone.Server.BlobConnectionString
                    : "BlobEndpoint=" + phone.ServerUri.GetLeftPart(UriPartial.Authority) + "/devstoreaccount1;";
                Environment.SetEnvironmentVariable("QUALAVIO_BLOB", blobSetByDevice);
                // a phone made earlier in this process already had the setting read: point it at this server
                var field = Type.GetType("QualaVio.Utils.BlobTesting, QualaVio")?.GetField("ConnectionString", BindingFlags.Public | BindingFlags.Static);
                if (field != null && !field.IsInitOnly && !field.IsLiteral)
                    field.SetValue(null, blobSetByDevice);
            }
            if (Environment.GetEnvironmentVariable("QUALAVIO_TRACE") == "1")
                AppDomain.CurrentDomain.FirstChanceException += (s, e) =>
                    Console.Error.WriteLine("device: exception " + e.Exception.GetType().Name + ": " + e.Exception.Message +
                                            Environment.NewLine + new System.Diagnostics.StackTrace(1, true));
            phone.Http = new HttpRedirect(phone.ServerUri);
            phone.Http.Start();
            Console.Error.WriteLine("device: data folder " + phone.DataFolder + ", server " + phone.ServerUri);
            return phone;
        }

        void Say(string text)
        {
            Tee.Out(text);
            Output?.Invoke(text);
        }

        // ---- boot and lifecycle ----

        static Assembly TryLoad(string name)
        {
            try { return Assembly.Load(name); }
            catch (Exception) { return null; }
        }

        static IEnumerable<Type> TypesOf(Assembly assembly)
        {
            if (assembly == null)
                return Enumerable.Empty<Type>();
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>
        /// Starts the app as Android does: the head's Application (if it has one) is created and gets
        /// OnCreate, then the launcher activity gets OnCreate, OnStart, OnResume; then the phone waits until
        /// the first page has moved on (the splash), at most 10 s. Without the head, QualaVio.App is loaded
        /// by a plain FormsAppCompatActivity.
        /// </summary>
        public void Boot()
        {
            Xamarin.Forms.Platform.Android.UiThread.Start();
            var head = TryLoad("QualaVio.Droid");
            var types = TypesOf(head).ToList();
            activityType = types.FirstOrDefault(t => t.FullName == HeadActivity)
                ?? types.FirstOrDefault(t => typeof(AndroidActivity).IsAssignableFrom(t) &&
                       t.GetCustomAttributes().Any(a => a.GetType().Name == "ActivityAttribute" && (a.GetType().GetProperty("MainLauncher")?.GetValue(a) as bool? ?? false)));
            BootedHead = activityType != null;
            if (activityType == null)
            {
                activityType = typeof(FallbackActivity);
                Console.Error.WriteLine("device: the Android head (QualaVio.Droid) is not built; booting QualaVio.App directly");
            }
            var appType = types.FirstOrDefault(t => typeof(Android.App.Application).IsAssignableFrom(t) && !t.IsAbstract);
            Xamarin.Forms.Platform.Android.UiThread.Invoke(() =>
            {
                if (appType != null && application == null)
                {
                    application = (Android.App.Application)Activator.CreateInstance(appType);
                    Android.App.Application.SetCurrent(application);
                    application.OnCreate();
                }
            });
            Launch();
        }

        void Launch()
        {
            HeadlessPlatform.PageShown -= OnPageShown;
            HeadlessPlatform.DialogOpened -= OnDialogOpened;
            HeadlessPlatform.PageShown += OnPageShown;
            HeadlessPlatform.DialogOpened += OnDialogOpened;
            Activity = Xamarin.Forms.Platform.Android.UiThread.Invoke(() => AndroidActivity.Launch(activityType));
            var first = CurrentPage();
            var end = DateTime.UtcNow + TimeSpan.FromSeconds(10);
            Settle(SettleMax);
            while (DateTime.UtcNow < end && CurrentPage() == first && HeadlessPlatform.TopDialog == null)
                Settle(TimeSpan.FromMilliseconds(500));
            Settle(SettleMax);
        }

        void OnPageShown(Page page) => Say("-> " + Header(page));

        void OnDialogOpened(Dialog dialog) => Say("-> " + dialog);

        static string Header(Page page) => (string.IsNullOrEmpty(page.Title) ? "" : page.Title + " ") + "(" + page.GetType().Name + ")";

        static Page CurrentPage() => HeadlessPlatform.CurrentPage;

        /// <summary>Lets queued work run: returns once the UI thread is idle with no request under way for 200 ms, or after max.</summary>
        public void Settle(TimeSpan max)
        {
            var end = DateTime.UtcNow + max;
            DateTime? quiet = null;
            while (DateTime.UtcNow < end)
            {
                Thread.Sleep(15);
                bool busy = !Xamarin.Forms.Platform.Android.UiThread.IsIdle || Http.InFlight > 0;
                if (busy)
                {
                    quiet = null;
                    continue;
                }
                if (quiet == null)
                    quiet = DateTime.UtcNow;
                else if (DateTime.UtcNow - quiet.Value >= TimeSpan.FromMilliseconds(200))
                    return;
            }
        }

        void OnUi(Action action) => Xamarin.Forms.Platform.Android.UiThread.Invoke(action);

        T OnUi<T>(Func<T> func) => Xamarin.Forms.Platform.Android.UiThread.Invoke(func);

        void RequireApp()
        {
            if (Activity == null)
                throw new CommandException("the app is closed (`launch` starts it again)");
        }

        /// <summary>The app goes to the background (home button): OnPause, OnStop; after the time, back: OnRestart, OnStart, OnResume.</summary>
        public void Idle(TimeSpan time)
        {
            RequireApp();
            OnUi(() => Activity.PerformPause());
            OnUi(() => Activity.PerformStop());
            Settle(SettleMax);
            Thread.Sleep(time);
            OnUi(() => Activity.PerformRestart());
            OnUi(() => Activity.PerformStart());
            OnUi(() => Activity.PerformResume());
        }

        /// <summary>Android's back button; when the app does not handle it the activity finishes and the app closes.</summary>
        public void Back()
        {
            RequireApp();
            OnUi(() => Activity.OnBackPressed());
            if (Activity.IsFinishing)
            {
                OnUi(() => Activity.PerformPause());
                OnUi(() => Activity.PerformStop());
                OnUi(() => Activity.PerformDestroy());
                Activity = null;
                Say("-> (the app closed)");
            }
        }

        // ---- the screen ----

        /// <summary>The screen: pages and elements, open dialogs, then the events since the last shown screen.</summary>
        public string Show(bool consume = true) => Show(consume, false);

        /// <summary>The screen; with addresses, as the device prints it: the address of each control whose name repeats
        /// or is missing (Screen.Render).</summary>
        public string Show(bool consume, bool addresses)
        {
            var text = Activity == null ? "== (home screen: the app is closed) ==" + Environment.NewLine : OnUi(() => Screen.Render(addresses));
            var events = consume ? Tee.Take() : Tee.Peek();
            foreach (var e in events)
                text += e + Environment.NewLine;
            return text;
        }

        /// <summary>Closes the app (if open), the network redirect and the server hosted here.</summary>
        public void Dispose()
        {
            HeadlessPlatform.PageShown -= OnPageShown;
            HeadlessPlatform.DialogOpened -= OnDialogOpened;
            try
            {
                if (Activity != null)
                {
                    var activity = Activity;
                    Activity = null;
                    OnUi(() => activity.PerformPause());
                    OnUi(() => activity.PerformStop());
                    OnUi(() => activity.PerformDestroy());
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("device: closing the app: " + e.Message);
            }
            Http?.Dispose();
            Server?.Dispose();
        }

        /// <summary>Boots QualaVio.App when the head is not built: what MainActivity does for Forms, nothing more.</summary>
        sealed class FallbackActivity : FormsAppCompatActivity
        {
            protected override void OnCreate(Android.OS.Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);
                Forms.Init(this, savedInstanceState);
                FormsMaterial.Init(this, savedInstanceState);
                var app = (Xamarin.Forms.Application)Activator.CreateInstance(Type.GetType("QualaVio.App, QualaVio", true));
                LoadApplication(app);
            }
        }
    }
}
