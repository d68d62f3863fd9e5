using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using QualaVio.Device;
using Xunit;

namespace QualaVio.Tests
{
    /// <summary>
    /// Tests driven through the device in-process (stubs/Device): a phone on a data folder, booted as Android
    /// does, taking the device's commands. Login brings a phone to Home with the seeded assessor.
    /// </summary>
    public static class DeviceTest
    {
        /// <summary>The seeded assessor's number and the PIN the tests set.</summary>
        public const string Number = "5551234567";
        public const string Pin = "1234";

        /// <summary>A fresh, empty data folder.</summary>
        public static string NewData() => Directory.CreateTempSubdirectory("qualavio-device-").FullName;

        static readonly ConditionalWeakTable<Phone, List<string>> logs = new ConditionalWeakTable<Phone, List<string>>();

        /// <summary>A phone on the data folder (null: a fresh one), booted: past the splash.</summary>
        public static Phone Start(string data = null)
        {
            // a new start is a new process: the statics the last phone left set (the lock flag of its OnStop, the badge count) go with the old one
            QualaVio.Views.LockScreen.PinAuthPage.isLocked = false;
            QualaVio.App.bagdgeNo = 0;
            // and the visit hubs' counters of saved sections and their shared list of ticks, which the hubs stop writing past a count
            QualaVio.Views.Assessments.AssessmentsView.AllTabsList = new List<QualaVio.Models.OtherModels.AddCheckTabs>();
            QualaVio.Views.Assessments.AssessmentsView.SupervisoryCount = QualaVio.Views.Assessments.AssessmentsView.SkilledVitalsCount = 0;
            QualaVio.Views.Assessments.Recurring_Assessments.HomePages.RecurringAssessment_Home.ExamTabCount = 0;
            QualaVio.Views.Assessments.Recurring_Assessments.HomePages.RecurringAssessment_Home.ConsentsCount = 0;
            QualaVio.Views.Assessments.Recurring_Assessments.HomePages.Examination_Home.vitalsCount = 0;
            // and DependencyService forgets the interfaces it found no class for before a MainActivity registered the head's
            var lookups = (System.Collections.IDictionary)typeof(Xamarin.Forms.DependencyService)
                .GetField("DependencyImplementations", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (var type in lookups.Keys.Cast<Type>().Where(t => lookups[t] == null).ToList())
                lookups.Remove(type);
            var phone = Phone.Create(data ?? NewData());
            // and the app's local store (a static) opens in this phone's data folder
            typeof(QualaVio.LocalDB.DBConnection).GetProperty("DefaultManager").SetValue(null, new QualaVio.LocalDB.DBConnection());
            var log = logs.GetOrCreateValue(phone);
            phone.Output += line => { lock (log) log.Add(line); };
            phone.Boot();
            return phone;
        }

        /// <summary>What the phone has shown since it started: the pages as they opened ("-> Title (Page)"), the alerts.</summary>
        public static string Log(this Phone phone)
        {
            var log = logs.GetOrCreateValue(phone);
            lock (log) return string.Join("\n", log);
        }

        /// <summary>Carries out the commands one by one (a failed command or expect throws).</summary>
        public static Phone Run(this Phone phone, params string[] lines)
        {
            foreach (var line in lines)
                phone.Execute(line);
            return phone;
        }

        /// <summary>The screen, alerts and events since the last look.</summary>
        public static string Screen(this Phone phone) => phone.Show();

        /// <summary>Fails unless the text is on the screen.</summary>
        public static void Expect(this Phone phone, string text)
        {
            var screen = phone.Show(false);
            Assert.True(screen.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0, "expected '" + text + "' on:\n" + screen);
        }

        /// <summary>
        /// A phone on the data folder (null: a fresh one) at Home: a first login with the OTP, the PIN set,
        /// the agency; or, when the data folder was logged in before, the PIN page answered.
        /// </summary>
        public static Phone LoggedIn(string data = null)
        {
            var phone = Start(data);
            if (phone.Show(false).Contains("(PinAuthPage)"))
                phone.Run("type Entry_Passcode " + Pin, "tap btnUnlock");
            else
                phone.Run("type phoneEntry " + Number, "check checkBox on", "tap CONTINUE",
                          "type otp1 {otp1}", "type otp2 {otp2}", "type otp3 {otp3}",
                          "type otp4 {otp4}", "type otp5 {otp5}", "type otp6 {otp6}", "tap CONFIRM",
                          "type Entry_Passcode " + Pin, "type Entry_ConfmPasscode " + Pin, "tap btnSave");
            phone.Expect("== Home");
            return phone;
        }
    }
}
