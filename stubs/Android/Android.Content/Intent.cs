// Stand-in for Android.Content.Intent: action, data, type, flags, component and extras, as the head
// builds them (share, store link, camera, gallery chooser, notification tap to MainActivity).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Content
{
    public class Intent : IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        Bundle extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            // The context is ignored and the component is the class itself, where Android builds a
            // ComponentName from the context's package and the class name.
            Component = type;
        }

        public Intent(Intent other)
        {
            if (other != null)
            {
                Action = other.Action;
                Data = other.Data;
                Type = other.Type;
                Flags = other.Flags;
                Component = other.Component;
                if (other.extras != null)
                    extras = new Bundle(other.extras);
            }
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string Type { get; set; }

        public ActivityFlags Flags { get; set; }

        /// <summary>The activity class the intent names (explicit intent), or null.</summary>
        public Type Component { get; set; }

        /// <summary>The extras, or null when none were put (as on Android).</summary>
        public Bundle Extras => extras == null || extras.IsEmpty ? null : new Bundle(extras);

        Bundle Bag => extras ?? (extras = new Bundle());

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetClass(Context packageContext, Type type)
        {
            Component = type;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            Bag.PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            Bag.Put(name, value);
            return this;
        }

        public Intent PutExtras(Bundle bundle)
        {
            Bag.PutAll(bundle);
            return this;
        }

        public string GetStringExtra(string name) => extras?.GetString(name);

        public IParcelable GetParcelableExtra(string name) => extras?.Get(name) as IParcelable;

        /// <summary>The activity that handles this intent: on the device every implicit intent has one
        /// (the device shows it), an explicit one resolves to its class.</summary>
        public ComponentName ResolveActivity(Android.Content.PM.PackageManager pm) =>
            new ComponentName(Component?.FullName ?? Action ?? "");

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Bag.Put(ExtraIntent, target);
            if (title != null)
                chooser.Bag.PutString(ExtraTitle, title);
            return chooser;
        }

        /// <summary>`<action> <data> <type> <extras>` on one line ("-" for an empty field); a chooser shows
        /// the intent it wraps, with the chooser's title among the extras.</summary>
        public string Describe()
        {
            var shown = this;
            var title = (string)null;
            if (Action == ActionChooser && extras?.Get(ExtraIntent) is Intent target)
            {
                shown = target;
                title = extras.GetString(ExtraTitle);
            }
            var pairs = new List<string>();
            if (shown.extras != null)
                foreach (var key in shown.extras.KeySet())
                    pairs.Add(key + "=" + Show(shown.extras.Get(key)));
            if (title != null)
                pairs.Add("chooser=" + title);
            return string.Join(" ",
                Field(shown.Action ?? shown.Component?.Name),
                Field(shown.Data?.ToString()),
                Field(shown.Type),
                pairs.Count == 0 ? "{}" : "{" + string.Join(", ", pairs) + "}");
        }

        static string Field(string value) => string.IsNullOrEmpty(value) ? "-" : OneLine(value);

        static string Show(object value)
        {
            return OneLine(value?.ToString() ?? "null");
        }

        static string OneLine(string text) => text.Replace("\r", "").Replace("\n", "\\n");

        public override string ToString() => "Intent { " + Describe() + " }";
    }

    public class ComponentName
    {
        public ComponentName(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; }

        public override string ToString() => ClassName;
    }

    [Flags]
    public enum ActivityFlags
    {
        None = 0,
        GrantReadUriPermission = 0x1,
        GrantWriteUriPermission = 0x2,
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        ClearTask = 0x00008000,
    }
}
