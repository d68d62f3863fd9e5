// Stand-in for Xamarin.Forms.Platform.Android's AndroidPlatformServices, system resources, ticker,
// isolated storage, device info and Application.Properties serializer: what Xamarin.Forms needs from its
// platform when no renderer draws anything. Named sizes are Android's values; Device.OpenUri prints
// `OPEN <uri>` (the browser, dialer or mail app opening outside the app); isolated storage and the
// application's properties are kept in the device's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class HeadlessPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        /// <summary>Raised with each Uri the app opens (after its OPEN line is printed).</summary>
        public static event Action<Uri> UriOpened;

        /// <summary>Raised when the app asks to quit (after its EXIT line is printed).</summary>
        public static event Action QuitRequested;

        public bool IsInvokeRequired => !UiThread.IsCurrent;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here, whereas Xamarin.Forms' Android services derive it from the system's
        /// night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => UiThread.Post(action);

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Hash(input);

        public string GetMD5Hash(string input) => Hash(input);

        static string Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? ""));
                return string.Concat(bytes.Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// The numbers are fixed here and targetElementType and useOldSizes are ignored, whereas
        /// Xamarin.Forms' Android services vary the result by them and read several sizes from the
        /// theme's text appearances.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 14;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var response = await http.GetAsync(uri, cancellationToken).ConfigureAwait(false))
            {
                if (!response.IsSuccessStatusCode)
                    return null;
                return new MemoryStream(await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new DataFolderStorage();

        /// <summary>
        /// Here it only prints and raises UriOpened, whereas Xamarin.Forms on Android starts an
        /// activity with a view intent for the Uri.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            Console.WriteLine("OPEN " + uri);
            UriOpened?.Invoke(uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback) => UiThread.StartTimer(interval, callback);

        public void QuitApplication()
        {
            Console.WriteLine("EXIT");
            QuitRequested?.Invoke();
        }

        /// <summary>
        /// Always zero by zero here, whereas Xamarin.Forms on Android measures the view's renderer.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(0, 0));

        /// <summary>The frame clock of animations: signals every 16 ms on the UI thread while enabled.</summary>
        sealed class HeadlessTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer()
            {
                timer?.Dispose();
                timer = new Timer(_ => UiThread.Post(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }

    /// <summary>Isolated storage of the app: the folder `isolated` in the device's data folder.</summary>
    sealed class DataFolderStorage : IIsolatedStorageFile
    {
        static string Root
        {
            get
            {
                var path = Path.Combine(StandIn.Device.DataFolder.Path, "isolated");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        static string Full(string path) => Path.Combine(Root, path ?? "");

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) =>
            Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    /// <summary>The platform's system resources: the Device.Styles the app's styles may be based on.</summary>
    sealed class HeadlessResourcesProvider : ISystemResourcesProvider
    {
        ResourceDictionary dictionary;

        public IResourceDictionary GetSystemResources()
        {
            if (dictionary != null)
                return dictionary;
            dictionary = new ResourceDictionary();
            dictionary[Device.Styles.TitleStyleKey] = LabelStyle(24);
            dictionary[Device.Styles.SubtitleStyleKey] = LabelStyle(16);
            dictionary[Device.Styles.BodyStyleKey] = LabelStyle(16);
            dictionary[Device.Styles.CaptionStyleKey] = LabelStyle(12);
            dictionary[Device.Styles.ListItemTextStyleKey] = LabelStyle(16);
            dictionary[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14);
            return dictionary;
        }

        static Style LabelStyle(double size)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = size });
            return style;
        }
    }

    /// <summary>A phone screen of 360 x 640 dp at 3x.</summary>
    sealed class HeadlessDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>Application.Properties, kept as JSON in `properties.json` of the device's data folder.</summary>
    sealed class DataFolderDeserializer : IDeserializer
    {
        static string FilePath => Path.Combine(StandIn.Device.DataFolder.Path, "properties.json");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> values = null;
            try
            {
                if (File.Exists(FilePath))
                    values = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath));
            }
            catch (Exception ex) when (ex is JsonException || ex is IOException)
            {
                values = null;
            }
            return Task.FromResult(values ?? new Dictionary<string, object>());
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(new Dictionary<string, object>(properties)));
            return Task.CompletedTask;
        }
    }
}
