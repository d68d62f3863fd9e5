// Stand-in for Android.App.Application: the app's process-wide context (Application.Context).
using System;
using Android.Content;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static Application current;

        public Application()
        {
            if (current == null)
                current = this;
        }

        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : this()
        {
        }

        /// <summary>The application's context: the Application the device created, or a plain one.</summary>
        public static Context Context => current ?? (current = new Application());

        public override Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }

        /// <summary>The device makes this the process's Application before it runs OnCreate.</summary>
        public static void SetCurrent(Application application) => current = application;
    }

    public class Service : ContextWrapper
    {
        public virtual void OnCreate()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }
}
