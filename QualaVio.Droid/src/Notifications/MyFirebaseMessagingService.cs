/*
 * Receives Firebase push messages and turns each one into a stored record, a higher badge count
 * and a system notification. OnMessageReceived takes title and body from the notification part,
 * or, for data-only messages, the "message" data field with a fixed app title, plus an optional
 * "type" field. SendNotification then saves an unread NotificationTable row, raises App.bagdgeNo
 * and the settings badge count, and tries to draw the count on a toolbar badge. It then posts the
 * notification, whose tap opens MainActivity with the type as an extra. OnNewToken keeps the
 * latest registration token in settings.
 */
using Android.App;
using Android.Content;
using Android.OS;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using Firebase.Messaging;
using System;
using System.Collections.Generic;
using AndroidX.Core.App;
using Android.Media;
using Xamarin.Forms;
using Android.Util;

namespace QualaVio.Droid.Notifications
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        // Shared local database manager, used only by AddNotification.
        DBConnection manager = DBConnection.DefaultManager;
        // Instance field reset at the start of each message, so a type from an earlier message is
        // not carried over.
        string notificationType = "";
        // Static copy of App.bagdgeNo taken for each message and passed to SetNumber on the
        // notification.
        static int badgeCount = 0;
        // Channel that all notifications are posted to; setupChannels creates it with high
        // importance on Android 8 and later.
        public const string URGENT_CHANNEL = "fcmdefaultchannel";

        // Only stores the new registration token in settings.
        public override void OnNewToken(string newToken)
        {
            base.OnNewToken(newToken);
            Android.Util.Log.Info("MyFirebaseMessagingService", "Firebase Token received");
            QualaVio.Utils.Settings.DeviceToken = newToken;
        }

        const string TAG = "MyFirebaseMsgService";

        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                Android.Util.Log.Debug(TAG, "From: " + message.From);
                notificationType = "";

                // Notification messages carry title and body; the type still comes from the data
                // part when present.
                if (message.GetNotification() != null)
                {
                    var body = message.GetNotification().Body;
                    var title = message.GetNotification().Title;

                    try
                    {
                        // The Data indexer throws when "type" is absent, and the empty catch turns
                        // that into an empty type.
                        if (!string.IsNullOrWhiteSpace(message.Data["type"]))
                        {
                            notificationType = message.Data["type"];
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    SendNotification(body, title, notificationType);
                }
                else
                {
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(message.Data["type"]))
                        {
                            notificationType = message.Data["type"];
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    // Not guarded: a data message without a "message" key throws, and the outer
                    // catch reports it without posting anything.
                    var msg = message.Data["message"];
                    //Otherwise we received a null notification and we should treat it specifically
                    Android.Util.Log.Debug(TAG, "Notification message body: " + msg);
                    SendNotification(msg, "QualaVio", notificationType);
                }
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception",
                                                   new Dictionary<string, object> { { "Exception ", ex.StackTrace }
                                                        ,{ "Exception Message ", ex.Message }
                                                        ,{ "Exception Class ", "MyFirebaseMessagingService/OnMessageReceived" }
                                                        ,{ "Line No ", "80" }
                                                        ,});
            }
        }

        /// <summary>
        /// create notification on the drawer.
        /// </summary>
        void SendNotification(string messageBody, string title,string type)
        {
            try
            {
                DateTime dateTime = DateTime.Now;
                // Stored as DateTime.Now.ToString(), so the saved date format follows the device
                // culture.
                var notifdate = dateTime.ToString();
                Bundle bundle = new Bundle();
                var intent = new Intent(this, typeof(MainActivity));

                bundle.PutString("notification_type", type ?? "");

                intent.PutExtra("type", type);
                // ClearTop brings an existing MainActivity forward and closes activities above it
                // instead of stacking another one.
                intent.AddFlags(ActivityFlags.ClearTop);

                // Request code 0 with UpdateCurrent makes all notifications share one
                // PendingIntent whose type extra holds the newest message's value; OneShot lets it
                // fire once.
                var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent);
                NotificationTable table = new NotificationTable()
                {
                    Alert = messageBody,
                    EmailID = QualaVio.Utils.Settings.Email,
                    FlagRead = "UnRead",
                    NotifDate = notifdate
                };

                // The row is inserted before any badge or notification work; if the insert throws,
                // the outer catch skips everything after it.
                AddNotification(table);

                // Running count: 2 before this message becomes 3, and that 3 is stored in settings
                // and shown on the notification and toolbar badge.
                App.bagdgeNo = App.bagdgeNo + 1;
                badgeCount = App.bagdgeNo;
                QualaVio.Utils.Settings.badgeCount = badgeCount;




                try
                {
                    // Expects a MasterDetailPage whose Detail is a NavigationPage; any other
                    // layout throws a cast error that the empty catch ignores, so no badge is
                    // drawn.
                    MasterDetailPage Main = (MasterDetailPage)Xamarin.Forms.Application.Current.MainPage;
                    NavigationPage page = (NavigationPage)Main.Detail;
                    // With items on the navigation page the badge goes on the second item; with
                    // only one item, index 1 throws and is ignored.
                    if (page.ToolbarItems.Count > 0)
                    {
                        ToolbarItemBadgeService toolbarItemBadgeService = new ToolbarItemBadgeService();
                        toolbarItemBadgeService.SetBadge(page, page.ToolbarItems[1], App.bagdgeNo.ToString(), Color.Black, Color.White);
                    }
                    else
                    {
                        // Otherwise the root page's first item gets the badge, but only when that
                        // page has at least two items.
                        ContentPage page2 = (ContentPage)page.RootPage;
                        if (page2.ToolbarItems.Count > 1)
                        {
                            ToolbarItemBadgeService toolbarItemBadgeService = new ToolbarItemBadgeService();
                            toolbarItemBadgeService.SetBadge(page2, page2.ToolbarItems[0], App.bagdgeNo.ToString(), Color.Black, Color.White);
                        }
                    }

                }
                catch (Exception ex) { }

                // Android 8 and later need the channel before posting; older versions use the
                // compat builder and set the notification sound explicitly.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    setupChannels();
                    try
                    {
                        Android.Graphics.Color clr = new Android.Graphics.Color(254, 158, 10);
                        // The channel id given to the constructor is replaced by SetChannelId, so
                        // the notification is posted on URGENT_CHANNEL.
                        var notificationBuilder1 = new Notification.Builder(this, "notification")
                                        .SetContentTitle(title)
                                        .SetContentText(messageBody)
                                        .SetSmallIcon(Resource.Drawable.caryfylog1)
                                        .SetContentIntent(pendingIntent)
                                        .SetNumber(badgeCount)
                                        .SetChannelId(URGENT_CHANNEL)
                                        .SetColor(clr.ToArgb())
                                        .SetStyle(new Notification.BigTextStyle().BigText(messageBody))
                                        .SetAutoCancel(true);
                        var notificationManager1 =
                            GetSystemService(Context.NotificationService) as NotificationManager;
                        // A fixed id, so on this path each new message replaces the previous
                        // notification.
                        notificationManager1.Notify(123789, notificationBuilder1.Build());
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error extracting message: " + ex);
                    }
                }
                else
                {
                    Android.Graphics.Color clr = new Android.Graphics.Color(254, 158, 10);

                    var notificationBuilder = new NotificationCompat.Builder(this, "notification")
                                .SetSmallIcon(Resource.Drawable.caryfylog1)
                                .SetContentTitle(title)
                                .SetContentText(messageBody)
                                .SetStyle(new NotificationCompat.BigTextStyle().BigText(messageBody))
                                .SetContentIntent(pendingIntent)
                                .SetNumber(badgeCount)
                                .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                                .SetChannelId(URGENT_CHANNEL)
                                .SetColor(clr.ToArgb())
                                .SetAutoCancel(true);


                    if (notificationBuilder.Build() != null)
                    {
                        NotificationManager notificationManager =
                            GetSystemService(Context.NotificationService) as NotificationManager;
                        // Each notification on this path gets its own id from settings, which is
                        // then incremented: id 4 is posted and the next message uses 5.
                        notificationManager.Notify(QualaVio.Utils.Settings.notificationId, notificationBuilder.Build());
                        QualaVio.Utils.Settings.notificationId++;
                    }
                }
                Log.Debug(TAG, "SendNotification Called: " + QualaVio.Utils.Settings.badgeCount);

            }
            catch (Exception ex)
            {
                ex.GetBaseException();
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception",
                                    new Dictionary<string, object> { { "Exception ", ex.StackTrace }
                                          ,{ "Exception Message ", ex.Message }
                                          ,{ "Exception Class ", "MyFirebaseMessagingService/SendNotification" }
                                          ,{ "Line No ", "190" }
                                          ,});
            }
        }

        // Called for every message on Android 8 and later. Creating a channel whose id already
        // exists only updates its texts; the importance set here takes effect only on first
        // creation.
        void setupChannels()
        {
            string channelDescription = GetString(Resource.String.channel_description);
            string NOTIFICATION_CHANNEL_NAME = GetString(Resource.String.NOTIFICATION_CHANNE_NAME);
            var notifImportance = NotificationImportance.High;
            var urgentChannel = new NotificationChannel(URGENT_CHANNEL, channelDescription, notifImportance);
            urgentChannel.EnableVibration(true);
            urgentChannel.LockscreenVisibility = NotificationVisibility.Public; //Allow content to appear on lock screen for high-priority notifications

            NotificationManager notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
            notificationManager.CreateNotificationChannel(urgentChannel);
        }

        void AddNotification(NotificationTable item)
        {
            manager.InsertNotification(item);
        }
    }
}
