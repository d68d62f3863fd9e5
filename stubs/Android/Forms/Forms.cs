// Stand-in for Xamarin.Forms.Platform.Android's Forms and FormsMaterial: Forms.Init starts the UI thread
// and sets the headless platform (Device.PlatformServices, Device.Info, the phone idiom, the system
// resources and the Application.Properties store in DependencyService) and the dialog catching.
// FormsMaterial.Init has nothing to register when no renderer draws.
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>The activity Forms was initialised with.</summary>
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
                return;
            UiThread.Start();
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessResourcesProvider>();
            DependencyService.Register<IDeserializer, DataFolderDeserializer>();
            HeadlessPlatform.Init();
            IsInitialized = true;
        }
    }

    public static class FormsMaterial
    {
        public static void Init(Context context, Bundle bundle)
        {
        }
    }
}
