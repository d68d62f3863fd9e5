// Stand-in for Android.App.Activity: the lifecycle the head overrides (OnCreate, OnStart, OnResume,
// OnPause, OnStop, OnRestart, OnDestroy, OnNewIntent, OnActivityResult, OnRequestPermissionsResult) and
// the calls it makes (Intent, StartActivityForResult, RunOnUiThread, SetTheme). Android's
// own driver (ActivityThread) is the device: it calls the Perform* methods, as Android calls
// performCreate and the rest.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextThemeWrapper
    {
        static readonly object gate = new object();
        static Activity running;
        static PendingActivityResult pending;

        /// <summary>The activity created last and not yet destroyed (the one on screen), or null.</summary>
        public static Activity Running
        {
            get { lock (gate) return running; }
        }

        /// <summary>The last StartActivityForResult not yet answered (camera, gallery, location settings), or null.</summary>
        public static PendingActivityResult Pending
        {
            get { lock (gate) return pending; }
        }

        public Intent Intent { get; set; }

        public int ThemeResId { get; private set; }

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed { get; private set; }

        public override Context ApplicationContext => Application.Context;

        public virtual void SetTheme(int resId)
        {
            ThemeResId = resId;
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            lock (gate)
                running = this;
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
            lock (gate)
                running = this;
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
            IsDestroyed = true;
            lock (gate)
                if (running == this)
                    running = null;
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void Finish()
        {
            IsFinishing = true;
        }

        /// <summary>Prints the START line and keeps the request, so that the device can answer it
        /// (PerformActivityResult, or Android.Provider.MediaStore.DeliverPhoto for the camera and gallery).</summary>
        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            lock (gate)
                pending = new PendingActivityResult(this, intent, requestCode);
            Context.Record(intent);
        }

        public void RunOnUiThread(Action action)
        {
            Xamarin.Forms.Platform.Android.UiThread.Post(action);
        }

        // The driver: what Android's ActivityThread calls. The device boots and steps the activity through these.

        /// <summary>Creates the activity of that class for the intent (ActionMain when null), runs OnCreate,
        /// OnStart and OnResume, and returns it.</summary>
        public static Activity Launch(Type activityType, Intent intent = null, Bundle savedInstanceState = null)
        {
            var activity = (Activity)System.Activator.CreateInstance(activityType);
            activity.Intent = intent ?? new Intent(Intent.ActionMain);
            activity.PerformCreate(savedInstanceState);
            activity.PerformStart();
            activity.PerformResume();
            return activity;
        }

        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        public void PerformStart() => OnStart();

        public void PerformRestart() => OnRestart();

        public void PerformResume() => OnResume();

        public void PerformPause() => OnPause();

        public void PerformStop() => OnStop();

        public void PerformDestroy() => OnDestroy();

        public void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        public void PerformRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) =>
            OnRequestPermissionsResult(requestCode, permissions, grantResults);

        /// <summary>Answers a request: clears it if it is the pending one, then calls OnActivityResult.</summary>
        public void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            lock (gate)
                if (pending != null && pending.Activity == this && pending.RequestCode == requestCode)
                    pending = null;
            OnActivityResult(requestCode, resultCode, data);
        }
    }

    /// <summary>A StartActivityForResult waiting for its answer.</summary>
    public class PendingActivityResult
    {
        public PendingActivityResult(Activity activity, Intent intent, int requestCode)
        {
            Activity = activity;
            Intent = intent;
            RequestCode = requestCode;
        }

        public Activity Activity { get; }

        public Intent Intent { get; }

        public int RequestCode { get; }

        /// <summary>The intent that was asked for, a chooser unwrapped.</summary>
        public Intent Target =>
            Intent.Action == Intent.ActionChooser && Intent.GetParcelableExtra(Intent.ExtraIntent) is Intent inner ? inner : Intent;

        public void Answer(Result resultCode, Intent data) => Activity.PerformActivityResult(RequestCode, resultCode, data);
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }
}
