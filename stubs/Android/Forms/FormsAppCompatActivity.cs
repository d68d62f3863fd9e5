// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: the activity that hosts the Forms
// application. LoadApplication hands the app to the headless platform; the activity's lifecycle reaches the
// app as on Android (SendStart at the first start, SendSleep when stopped, SendResume when started again);
// the back button goes to the pages first.
using System;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::AndroidX.AppCompat.App.AppCompatActivity
    {
        enum State
        {
            None,
            Create,
            Start,
            Resume,
            Pause,
            Stop,
            Restart,
            Destroy,
        }

        Application application;
        State previous;
        State current;

        /// <summary>The toolbar layout (a resource id; nothing is inflated here).</summary>
        public static int ToolbarResource { get; set; }

        /// <summary>The tab bar layout (a resource id; nothing is inflated here).</summary>
        public static int TabLayoutResource { get; set; }

        protected void LoadApplication(Application application)
        {
            if (application == null)
                throw new ArgumentNullException(nameof(application));
            this.application = application;
            HeadlessPlatform.Load(application);
        }

        void Enter(State state)
        {
            previous = current;
            current = state;
            if (application == null)
                return;
            if (previous == State.Create && current == State.Start)
                application.SendStart();
            else if (previous == State.Restart && current == State.Start)
                application.SendResume();
            else if (previous == State.Pause && current == State.Stop)
                application.SendSleep();
        }

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Enter(State.Create);
        }

        protected override void OnStart()
        {
            base.OnStart();
            Enter(State.Start);
        }

        protected override void OnResume()
        {
            base.OnResume();
            Enter(State.Resume);
        }

        protected override void OnPause()
        {
            base.OnPause();
            Enter(State.Pause);
        }

        protected override void OnStop()
        {
            base.OnStop();
            Enter(State.Stop);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            Enter(State.Restart);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Enter(State.Destroy);
        }

        public override void OnBackPressed()
        {
            if (HeadlessPlatform.SendBackButtonPressed())
                return;
            base.OnBackPressed();
        }
    }
}
