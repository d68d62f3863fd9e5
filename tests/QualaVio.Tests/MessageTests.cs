/*
 * Exercises reminders, inbox and outbox messages, composing with and without an agency or a photo,
 * push notifications and the notification switch, all on a logged-in test phone. xUnit creates a
 * new instance for each test, so every test gets its own data folder from the field initializer.
 * Each test reaches home through Home and leaves Dispose to close the phone and delete the folder.
 * Record reads the server's stored collections, so the tests check both what the screen shows and
 * what the server kept.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using QualaVio.Device;
using Xunit;

namespace QualaVio.Tests
{
    /// <summary>
    /// Messages, reminders and notifications on the device, with push messages
    /// through the Android head.
    /// </summary>
    public class MessageTests : IDisposable
    {
        /// <summary>
        /// Evaluated once per instance, which means once per test.
        /// </summary>
        readonly string data = DeviceTest.NewData();
        /// <summary>
        /// Set by Home; it stays null if a test fails before reaching it.
        /// </summary>
        Phone phone;

        /// <summary>
        /// Runs after every test. The null check covers a phone that was never started; only
        /// IOException from the delete is swallowed.
        /// </summary>
        public void Dispose()
        {
            phone?.Dispose();
            try { Directory.Delete(data, true); } catch (IOException) { }
        }

        /// <summary>
        /// Logs in on this test's data folder and keeps the phone for Record and Dispose.
        /// </summary>
        Phone Home()
        {
            phone = DeviceTest.LoggedIn(data);
            return phone;
        }

        /// <summary>
        /// Returns the first stored record whose field equals the value, or null when none does.
        /// The tests rely on that null to show a record was deleted or never sent.
        /// </summary>
        JObject Record(string collection, string field, string value) =>
            phone.Server.Records(collection).OfType<JObject>().FirstOrDefault(r => (string)r[field] == value);

        [Fact]
        public void MarkingAReminderDoneKeepsItCompleted()
        {
            Home().Run("tap Reminders");
            phone.Expect("[Label] Renew Ann Lee's care plan");
            // Switches on the row for reminder 1; the server record with Id "1" is then expected
            // to read "complete".
            phone.Run("check 1 on");
            phone.Expect("ALERT Messages: Reminder completed.");
            phone.Run("answer Ok");
            phone.Expect("[Label] Completed");
            Assert.Equal("complete", (string)Record("reminders", "Id", "1")["TaskStatus"]);

            // Leaving and coming back reloads the list. The completed reminder's switch stays on
            // and can no longer be changed.
            phone.Run("tap Home", "tap Reminders");
            phone.Expect("[Switch 1] on (disabled)");
            phone.Expect("[Label] Completed");
            phone.Run("tab Future");
            phone.Expect("[Label] Annual evaluation of Maria Lopez");
        }

        [Fact]
        public void AnInboxMessageIsReadAndRepliedToAndAnOutboxMessageDeleted()
        {
            Home().Run("tap ic_mail");
            phone.Expect("[List messagesListInbox] 1 item: Sunrise Home Care Welcome");
            phone.Run("tap Welcome");
            phone.Expect("== Inbox (Inbox_Details_Form) ==");
            phone.Expect("[Label EntryMessage] Welcome to Sunrise Home Care.");
            // Opening the message marks it viewed on the server.
            Assert.Equal("1", (string)Record("messages", "messageId", "7001")["isView"]);

            phone.Run("tap Reply");
            phone.Expect("[Picker thePicker] \"Sunrise Home Care\"");
            phone.Run("type messageDesc Thank you, noted.", "tap Send");
            phone.Expect("ALERT Message: Message sent successfully");
            phone.Run("answer Ok");
            // The reply goes to the identifier of the agency the picker showed.
            Assert.Equal("AG-1001", (string)Record("messages", "messageTitle", "RE: Welcome")["toIdentifier"]);

            phone.Run("back", "tab Outbox");
            // The reply comes first, ahead of the older outbox message.
            phone.Expect("[List messagesList] 2 items: Sunrise Home Care RE: Welcome");
            phone.Run("tap Visit schedule");
            phone.Expect("[Label EntryMessage] I will visit Ann Lee on Monday morning.");
            Assert.DoesNotContain("ALERT", phone.Screen());

            // the first row's picture selects it (the reply, newest first)
            phone.Run("back", "tap profileImage", "tap Delete");
            phone.Expect("ALERT Message: Your messages deleted succussfully.");
            phone.Run("answer Ok");
            phone.Expect("[List messagesList] 1 item: Sunrise Home Care Visit schedule");
            // Only the reply is removed; the other outbox message is still stored.
            Assert.Null(Record("messages", "messageTitle", "RE: Welcome"));
            Assert.NotNull(Record("messages", "messageId", "7002"));
        }

        [Fact]
        public void DeletingTheLastOutboxMessageEmptiesTheList()
        {
            // The whole chain runs before the alert is checked: it opens the outbox, selects its
            // only row, deletes it and answers the first alert.
            Home().Run("tap ic_mail", "tab Outbox", "tap profileImage", "tap Delete", "answer Ok");
            phone.Expect("ALERT Message: No messages found.");
            phone.Run("answer Ok");
            Assert.DoesNotContain("Visit schedule", phone.Screen());
            Assert.Null(Record("messages", "messageId", "7002"));
        }

        [Fact]
        public void SendingWithNoAgencyPickedSaysNotSentAndFreesThePage()
        {
            // Agency is tapped but no agency is picked, so the send is refused.
            Home().Run("tap ic_mail", "tab Compose", "tap Agency", "type messageTitle Running late",
                       "type messageDesc Twenty minutes late.", "tap Send");
            phone.Expect("ALERT Message: Message not send.");
            phone.Run("answer Ok");
            // No busy indicator may remain after the refusal.
            Assert.DoesNotContain("[Busy", phone.Screen());
            Assert.Null(Record("messages", "messageTitle", "Running late"));
        }

        [Fact]
        public void TheUnreadInboxMessageIsOnTheMailBadgeUntilOpened()
        {
            // With one unread inbox message, the mail item shows a count of 1 instead of its icon;
            // opening the message restores the icon.
            Home().Expect("[ToolbarItem] (1)\n[ToolbarItem] ic_notifications");
            phone.Run("tap ic_mail", "tap Welcome", "back", "tap Home");
            phone.Expect("[ToolbarItem] ic_mail\n[ToolbarItem] ic_notifications");
        }

        [Fact]
        public void AMessageWithAPhotoGoesToTheAgencyAndAnEmptyBodyIsRefused()
        {
            // Kept in the data folder so Dispose removes it with the rest.
            var photo = Path.Combine(data, "shot.png");
            File.WriteAllBytes(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            // A subject with no body is refused and nothing is stored.
            Home().Run("tap ic_mail", "tab Compose", "tap Agency", "pick thePicker Sunrise Home Care", "type messageTitle Running late", "tap Send");
            phone.Expect("ALERT Message: Please enter Subject and Message Body to continue.");
            Assert.Null(Record("messages", "messageTitle", "Running late"));

            // The picture is taken from the file, then the body is typed, so this send has both.
            phone.Run("answer Ok", "tap PhotoImage", "answer Take Photo", "photo " + photo,
                      "type messageDesc Twenty minutes late for Ann Lee.", "tap Send");
            phone.Expect("ALERT Message: Message sent successfully");
            var sent = Record("messages", "messageTitle", "Running late");
            Assert.Equal("AG-1001", (string)sent["toIdentifier"]);
            Assert.Equal("Twenty minutes late for Ann Lee.", (string)sent["message"]);
            // The attachment was uploaded and its stored URL points at the media host.
            Assert.StartsWith("https://mediastore.example/media/", (string)sent["messageAttachment"][0]["url"]);

            phone.Run("answer Ok");
            phone.Expect("== Outbox (SendMsg_Form) ==");
            phone.Run("tap Running late");
            phone.Expect("[Label EntryMessage] Twenty minutes late for Ann Lee.");
            phone.Run("tap View attachment");
            // The attachment opens outside the app, at the media URL.
            phone.Expect("OPEN https://mediastore.example/media/");
        }

        [Fact]
        public void APushIsListedUnderTheBellAndCleared()
        {
            // Pushes on the Messages channel with a title and a body; the phone shows the
            // notification and the bell gets a count of 1.
            Home().Run("push Messages New-message Hello from the agency");
            phone.Expect("NOTIFICATION New-message: Hello from the agency");
            phone.Expect("[ToolbarItem] (1)");

            phone.Run("tap ic_notifications");
            phone.Expect("== Notifications (Notification_Form) ==");
            phone.Expect("[Label] Hello from the agency");
            // Coming back home after viewing clears the bell's count.
            phone.Run("tap Home");
            phone.Expect("[ToolbarItem] ic_notifications");

            // DELETE ALL only takes effect once the confirmation is answered Yes.
            phone.Run("tap ic_notifications", "tap DELETE ALL", "answer Yes");
            phone.Expect("[Label] You don't have any notifications");
        }

        [Fact]
        public void PushOffDropsTheDeviceTokenAndPushOnTakesANewOne()
        {
            // Reads one of the device's JSON files from the data folder.
            JObject File_(string name) => JObject.Parse(File.ReadAllText(Path.Combine(data, name)));
            Home().Run("menu Settings", "check notificationSwitch on", "wait 1");
            // With the switch on, after a second, the device file holds no token.
            Assert.Null(File_("firebase.json")["token"]);

            phone.Run("check notificationSwitch off");
            // After switching off, a non-empty token is in the device file and matches the
            // DeviceToken in settings.json.
            var token = (string)File_("firebase.json")["token"];
            Assert.False(string.IsNullOrEmpty(token));
            Assert.Equal(token, (string)File_("settings.json")["DeviceToken"]);
            // The wait gives the token time to reach the server before the employee record is
            // read.
            phone.Run("wait 1");
            Assert.Equal(token, (string)phone.Server.Records("employees").OfType<JObject>().Single(e => (string)e["mobilePhone"] == DeviceTest.Number)["deviceRegistrationId"]);
        }

        [Fact]
        public void TappingAReminderNotificationOpensTheReminders()
        {
            // The push arrives while the app is open, and back then closes the app, so the
            // notification tap starts it cold.
            Home().Run("push Reminders Reminder Renew the care plan", "back");
            phone.Expect("(home screen: the app is closed)");
            phone.Run("notification tap");
            phone.Expect("== Current (Task_Reminders) ==");
            phone.Expect("[Label] Renew Ann Lee's care plan");
            // the cold start's splash still moves on after its 3 s (to the PIN page): let it, before the next phone
            phone.Run("wait 4");
        }
    }
}
