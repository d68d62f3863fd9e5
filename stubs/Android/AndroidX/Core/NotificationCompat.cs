// Stand-in for AndroidX.Core.App.NotificationCompat: the builder of notifications for older Android
// versions; it builds the same Android.App.Notification.
using Android.App;
using Android.Content;

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public class Builder
        {
            readonly Notification.Builder builder;
            Android.Net.Uri sound;

            public Builder(Context context, string channelId)
            {
                builder = new Notification.Builder(context, channelId);
            }

            public Builder SetContentTitle(string title) { builder.SetContentTitle(title); return this; }

            public Builder SetContentText(string text) { builder.SetContentText(text); return this; }

            public Builder SetSmallIcon(int icon) { builder.SetSmallIcon(icon); return this; }

            public Builder SetContentIntent(PendingIntent intent) { builder.SetContentIntent(intent); return this; }

            public Builder SetNumber(int number) { builder.SetNumber(number); return this; }

            public Builder SetChannelId(string channelId) { builder.SetChannelId(channelId); return this; }

            public Builder SetColor(int argb) { builder.SetColor(argb); return this; }

            public Builder SetSound(Android.Net.Uri uri) { sound = uri; return this; }

            /// <summary>
            /// Here a null style still sets a big-text style with no text, whereas AndroidX's
            /// setStyle(null) clears the style.
            /// </summary>
            public Builder SetStyle(BigTextStyle style) { builder.SetStyle(new Notification.BigTextStyle().BigText(style?.Text)); return this; }

            public Builder SetAutoCancel(bool autoCancel) { builder.SetAutoCancel(autoCancel); return this; }

            public Notification Build()
            {
                var notification = builder.Build();
                notification.Sound = sound;
                return notification;
            }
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
    }
}
