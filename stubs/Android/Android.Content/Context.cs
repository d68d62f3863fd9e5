// Stand-in for Android.Content.Context / ContextWrapper: the calls the head makes on a context
// (StartActivity, GetSystemService, GetString, GetExternalFilesDir, PackageManager, PackageName,
// ContentResolver). Started activities are printed as one line `START <action> <data> <type> <extras>`
// (the device shows them as what opens outside the app) and kept in Context.Started.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;

namespace Android.Content
{
    public abstract class Context
    {
        public const string NotificationService = "notification";
        public const string LocationService = "location";

        static readonly object gate = new object();
        static readonly List<Intent> started = new List<Intent>();

        /// <summary>Every intent started outside the app (share sheet, browser, store, camera, gallery...), oldest first.</summary>
        public static IReadOnlyList<Intent> Started
        {
            get { lock (gate) return started.ToList(); }
        }

        /// <summary>Raised with each started intent after its START line is printed.</summary>
        public static event Action<Intent> ActivityStarted;

        internal static void Record(Intent intent)
        {
            lock (gate)
                started.Add(intent);
            Console.WriteLine("START " + intent.Describe());
            ActivityStarted?.Invoke(intent);
        }

        public virtual string PackageName => Android.Content.PM.AppPackage.Package;

        public virtual PackageManager PackageManager { get; } = new PackageManager();

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual Context ApplicationContext => Application.Context;

        public virtual void StartActivity(Intent intent)
        {
            Record(intent);
        }

        public virtual object GetSystemService(string name)
        {
            switch (name)
            {
                case NotificationService:
                    return NotificationManager.Instance;
                default:
                    return null;
            }
        }

        /// <summary>The resource string: read from the head's strings (Resources.Strings) by the id's name in Resource.String.</summary>
        public virtual string GetString(int resId) => Android.Content.Res.Resources.GetString(resId);

        /// <summary>An app-specific folder of the device's external storage (created on demand).</summary>
        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            var path = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath,
                "Android", "data", PackageName, "files");
            if (!string.IsNullOrEmpty(type))
                path = System.IO.Path.Combine(path, type);
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        public virtual Java.IO.File FilesDir
        {
            get
            {
                var path = System.IO.Path.Combine(StandIn.Device.DataFolder.Path, "files");
                System.IO.Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(Context baseContext)
        {
            BaseContext = baseContext;
        }

        public Context BaseContext { get; protected set; }
    }
}
