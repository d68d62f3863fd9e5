// Stand-in for Android's notifications (Android.App.NotificationManager, Notification and its Builder,
// NotificationChannel, PendingIntent): posted notifications are printed `NOTIFICATION <title>: <text>`
// and kept in NotificationManager.Posted; the device's `notification tap` is NotificationManager.TapLast,
// which sends the notification's PendingIntent to its activity (OnNewIntent of the running one).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App
{
    public class NotificationManager
    {
        internal static readonly NotificationManager Instance = new NotificationManager();

        static readonly object gate = new object();
        static readonly List<Notification> posted = new List<Notification>();
        static readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        /// <summary>The notifications in the drawer, oldest first.</summary>
        public static IReadOnlyList<Notification> Posted
        {
            get { lock (gate) return posted.ToList(); }
        }

        public static IReadOnlyList<NotificationChannel> Channels
        {
            get { lock (gate) return channels.Values.ToList(); }
        }

        /// <summary>Raised with each posted notification after its NOTIFICATION line is printed.</summary>
        public static event Action<Notification> NotificationPosted;

        /// <summary>Posts (or, with the same id, replaces) a notification.</summary>
        public void Notify(int id, Notification notification)
        {
            notification.Id = id;
            lock (gate)
            {
                posted.RemoveAll(n => n.Id == id);
                posted.Add(notification);
            }
            Console.WriteLine("NOTIFICATION " + notification.Title + ": " + (notification.Text ?? "").Replace("\n", "\\n"));
            NotificationPosted?.Invoke(notification);
        }

        public void Cancel(int id)
        {
            lock (gate)
                posted.RemoveAll(n => n.Id == id);
        }

        /// <summary>Creating a channel that exists keeps the existing one, as on Android.</summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (gate)
                if (!channels.ContainsKey(channel.Id))
                    channels[channel.Id] = channel;
        }

        /// <summary>The user taps the notification: it leaves the drawer when auto-cancel is set and its
        /// content intent is sent. False when it has no content intent.</summary>
        public static bool Tap(Notification notification)
        {
            if (notification.AutoCancel)
                lock (gate)
                    posted.Remove(notification);
            if (notification.ContentIntent == null)
                return false;
            notification.ContentIntent.Send();
            return true;
        }

        /// <summary>Taps the notification posted last; false when the drawer is empty.</summary>
        public static bool TapLast()
        {
            Notification last;
            lock (gate)
                last = posted.LastOrDefault();
            return last != null && Tap(last);
        }
    }

    public class Notification
    {
        public int Id { get; internal set; }

        public string ChannelId { get; internal set; }

        public string Title { get; internal set; }

        public string Text { get; internal set; }

        public string BigText { get; internal set; }

        public int SmallIcon { get; internal set; }

        public int Number { get; internal set; }

        public int Color { get; internal set; }

        public bool AutoCancel { get; internal set; }

        public Android.Net.Uri Sound { get; internal set; }

        public PendingIntent ContentIntent { get; internal set; }

        public DateTime When { get; } = DateTime.Now;

        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetContentTitle(string title) { notification.Title = title; return this; }

            public Builder SetContentText(string text) { notification.Text = text; return this; }

            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }

            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }

            public Builder SetNumber(int number) { notification.Number = number; return this; }

            public Builder SetChannelId(string channelId) { notification.ChannelId = channelId; return this; }

            public Builder SetColor(int argb) { notification.Color = argb; return this; }

            public Builder SetStyle(BigTextStyle style) { notification.BigText = style?.Text; return this; }

            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }

            public Notification Build() => notification.Copy();
        }

        public class BigTextStyle
        {
            internal string Text { get; private set; }

            public BigTextStyle BigText(string text)
            {
                Text = text;
                return this;
            }
        }

        internal Notification Copy() => (Notification)MemberwiseClone();
    }

    public class NotificationChannel
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }

        public bool VibrationEnabled { get; private set; }

        public NotificationVisibility LockscreenVisibility { get; set; }

        public void EnableVibration(bool vibration) => VibrationEnabled = vibration;
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5,
    }

    public enum NotificationVisibility
    {
        Secret = -1,
        Private = 0,
        Public = 1,
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x08000000,
        Immutable = 0x04000000,
    }

    /// <summary>
    /// An intent to start an activity later. As on Android, GetActivity with the same request code and
    /// activity gives back the same PendingIntent (UpdateCurrent puts the new extras in it); a OneShot one
    /// can be sent once.
    /// </summary>
    public class PendingIntent
    {
        static readonly object gate = new object();
        static readonly Dictionary<(int, Type), PendingIntent> live = new Dictionary<(int, Type), PendingIntent>();

        PendingIntent(int requestCode, Intent intent, PendingIntentFlags flags)
        {
            RequestCode = requestCode;
            Intent = new Intent(intent);
            Flags = flags;
        }

        public int RequestCode { get; }

        public Intent Intent { get; private set; }

        public PendingIntentFlags Flags { get; }

        public bool Canceled { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            var key = (requestCode, intent.Component);
            lock (gate)
            {
                if (live.TryGetValue(key, out var existing) && !existing.Canceled && (flags & PendingIntentFlags.CancelCurrent) == 0)
                {
                    if ((flags & PendingIntentFlags.UpdateCurrent) != 0)
                        existing.Intent = new Intent(intent);
                    return existing;
                }
                if ((flags & PendingIntentFlags.NoCreate) != 0)
                    return null;
                if (existing != null)
                    existing.Canceled = true;
                var created = new PendingIntent(requestCode, intent, flags);
                live[key] = created;
                return created;
            }
        }

        public void Cancel()
        {
            lock (gate)
            {
                Canceled = true;
                var key = (RequestCode, Intent.Component);
                if (live.TryGetValue(key, out var existing) && existing == this)
                    live.Remove(key);
            }
        }

        /// <summary>Starts the intent's activity: the running activity of that class gets it in OnNewIntent
        /// (on the UI thread); with none running a new one is launched with it.</summary>
        public void Send()
        {
            if (Canceled)
                throw new CanceledException();
            if ((Flags & PendingIntentFlags.OneShot) != 0)
                Cancel();
            var intent = new Intent(Intent);
            var running = Activity.Running;
            if (intent.Component == null)
                Context.Record(intent);
            else if (running != null && intent.Component.IsInstanceOfType(running))
                Xamarin.Forms.Platform.Android.UiThread.Post(() => running.PerformNewIntent(intent));
            else
                Xamarin.Forms.Platform.Android.UiThread.Post(() => Activity.Launch(intent.Component, intent));
        }

        public class CanceledException : Exception
        {
            public CanceledException()
                : base("PendingIntent was canceled")
            {
            }
        }
    }
}
