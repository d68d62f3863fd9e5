using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

// The data folder is an environment variable and Forms is process-wide: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QualaVio.Tests
{
    /// <summary>
    /// The test process as the app's own: its Android head is loaded from the start (DependencyService looks for
    /// the [assembly: Dependency] classes once, in the assemblies loaded then); and its clock reads seven in the
    /// morning, so that today's seeded shifts (9:00 and later) are still to come whatever the hour the tests run.
    /// </summary>
    static class TestProcess
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Start()
        {
            typeof(QualaVio.Droid.MainActivity).Assembly.GetName();
            int hours = (7 - DateTime.UtcNow.Hour + 36) % 24 - 12;
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (hours > 0 ? "-" : "+") + Math.Abs(hours));
            TimeZoneInfo.ClearCachedData();
        }
    }

    /// <summary>Each test: a fresh data folder (QUALAVIO_DATA) and the headless Forms platform.</summary>
    public abstract class AppTest : IDisposable
    {
        protected readonly string Data = Directory.CreateTempSubdirectory("qualavio-").FullName;

        protected AppTest()
        {
            Environment.SetEnvironmentVariable("QUALAVIO_DATA", Data);
            Xamarin.Forms.Forms.Init(null, null);
        }

        public void Dispose()
        {
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }

        protected static T OnUi<T>(Func<T> work) => UiThread.Invoke(work);

        protected static void OnUi(Action work) => UiThread.Invoke(work);

        /// <summary>Makes the page on the UI thread and shows it as the app's main page, inside a NavigationPage.</summary>
        protected static T Show<T>(Func<T> create) where T : Page => OnUi(() =>
        {
            var page = create();
            new Host().Load(new NavigationPage(page));
            return page;
        });

        protected static void Until(Func<bool> done, string what)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(30))
                Thread.Sleep(50);
            Assert.True(done(), "timed out waiting for " + what);
        }

        class Host : FormsAppCompatActivity
        {
            public void Load(Page page) => LoadApplication(new Application { MainPage = page });
        }
    }
}
