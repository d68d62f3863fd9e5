// Stand-in for Plugin.CurrentActivity: the activity the app runs in (Init stores it; the activity on
// screen after that).
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        static readonly ICurrentActivity current = new CurrentActivityImplementation();

        public static ICurrentActivity Current => current;

        sealed class CurrentActivityImplementation : ICurrentActivity
        {
            Activity activity;

            /// <summary>The activity on screen (Activity.Running), else the one given to Init.</summary>
            public Activity Activity
            {
                get => Activity.Running ?? activity;
                set => activity = value;
            }

            public void Init(Activity activity, Bundle bundle) => this.activity = activity;
        }
    }
}
