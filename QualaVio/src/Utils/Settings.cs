/*
 * Wraps the key-value store returned by CrossSettings.Current in typed static properties, so the
 * rest of the app reads and writes persisted values as if they were plain fields. Every getter and
 * setter goes to the store on each call and nothing is cached here, so a value written anywhere is
 * seen by the next read. Strings fall back to empty, flags to false, counters to 0 and the two
 * service base addresses to the constants below. ClearAllValues resets all of them at once except
 * the push token.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace QualaVio.Utils
{
    /// <summary>
    /// The app's settings, kept on the device through Plugin.Settings. Each value is stored under its
    /// property name; a value never set reads as its default.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Expression-bodied, so CrossSettings.Current is looked up again on every access rather
        /// than captured once; every property below reaches the store through this one getter.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        // Base address of the reports web services; callers append "NotesReportsWS/..." and
        // "/PreviousNotesWS/...".
        private const string ReportsUrlDefault = "https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/";
        /// <summary>
        /// Holds the same text as ReportsUrlDefault, but APIUrl and BaseUrlReports read separate
        /// keys, so storing a value for one leaves the other on its default.
        /// </summary>
        private const string APIUrlDefault = "https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/";

        /// <summary>
        /// Keys come from nameof, so renaming a property also changes its key: a value saved under
        /// the old name stays in the store but is never read, and the renamed property reads its
        /// default until it is written again.
        /// </summary>
        public static string MobilePhone
        {
            get => AppSettings.GetValueOrDefault(nameof(MobilePhone), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(MobilePhone), value);
        }

        public static string Email
        {
            get => AppSettings.GetValueOrDefault(nameof(Email), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Email), value);
        }

        /// <summary>
        /// Like every string property here, this falls back to string.Empty, so a caller cannot
        /// tell a value that was never stored from one stored as empty; one IsNullOrEmpty check
        /// covers both cases.
        /// </summary>
        public static string SessionId
        {
            get => AppSettings.GetValueOrDefault(nameof(SessionId), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(SessionId), value);
        }

        public static string EmployeUUID
        {
            get => AppSettings.GetValueOrDefault(nameof(EmployeUUID), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(EmployeUUID), value);
        }

        public static string FirstName
        {
            get => AppSettings.GetValueOrDefault(nameof(FirstName), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(FirstName), value);
        }

        public static string LastName
        {
            get => AppSettings.GetValueOrDefault(nameof(LastName), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(LastName), value);
        }

        public static string ProfileImage
        {
            get => AppSettings.GetValueOrDefault(nameof(ProfileImage), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(ProfileImage), value);
        }

        /// <summary>
        /// Both bool flags default to false, so on a fresh install or after ClearAllValues they
        /// read false until something stores true.
        /// </summary>
        public static bool isEmailVerified
        {
            get => AppSettings.GetValueOrDefault(nameof(isEmailVerified), false);
            set => AppSettings.AddOrUpdateValue(nameof(isEmailVerified), value);
        }

        public static bool IsFirstVisit
        {
            get => AppSettings.GetValueOrDefault(nameof(IsFirstVisit), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsFirstVisit), value);
        }

        public static string LockPassword
        {
            get => AppSettings.GetValueOrDefault(nameof(LockPassword), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(LockPassword), value);
        }

        public static string DeviceToken
        {
            get => AppSettings.GetValueOrDefault(nameof(DeviceToken), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(DeviceToken), value);
        }

        public static string Id
        {
            get => AppSettings.GetValueOrDefault(nameof(Id), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Id), value);
        }

        public static string AccessToken
        {
            get => AppSettings.GetValueOrDefault(nameof(AccessToken), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(AccessToken), value);
        }

        /// <summary>
        /// Both client indexes default to 0, so an index that was never stored and a stored 0 read
        /// back the same.
        /// </summary>
        public static int indexOfClient
        {
            get => AppSettings.GetValueOrDefault(nameof(indexOfClient), 0);
            set => AppSettings.AddOrUpdateValue(nameof(indexOfClient), value);
        }

        public static int indexOfClientForShifts
        {
            get => AppSettings.GetValueOrDefault(nameof(indexOfClientForShifts), 0);
            set => AppSettings.AddOrUpdateValue(nameof(indexOfClientForShifts), value);
        }

        public static string AssessmentDate
        {
            get => AppSettings.GetValueOrDefault(nameof(AssessmentDate), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(AssessmentDate), value);
        }

        public static string CaregiverEvaluationId
        {
            get => AppSettings.GetValueOrDefault(nameof(CaregiverEvaluationId), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(CaregiverEvaluationId), value);
        }

        public static string EvaluationCG
        {
            get => AppSettings.GetValueOrDefault(nameof(EvaluationCG), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(EvaluationCG), value);
        }

        public static string ClientSign
        {
            get => AppSettings.GetValueOrDefault(nameof(ClientSign), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(ClientSign), value);
        }

        public static string CaregiverSign
        {
            get => AppSettings.GetValueOrDefault(nameof(CaregiverSign), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(CaregiverSign), value);
        }

        public static string Latitute
        {
            get => AppSettings.GetValueOrDefault(nameof(Latitute), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Latitute), value);
        }

        public static string Longitute
        {
            get => AppSettings.GetValueOrDefault(nameof(Longitute), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Longitute), value);
        }

        /// <summary>
        /// badgeCount and messageBadge are separate keys: setting one never changes the other, and
        /// both start at 0.
        /// </summary>
        public static int badgeCount
        {
            get => AppSettings.GetValueOrDefault(nameof(badgeCount), 0);
            set => AppSettings.AddOrUpdateValue(nameof(badgeCount), value);
        }

        public static int messageBadge
        {
            get => AppSettings.GetValueOrDefault(nameof(messageBadge), 0);
            set => AppSettings.AddOrUpdateValue(nameof(messageBadge), value);
        }

        public static int notificationId
        {
            get => AppSettings.GetValueOrDefault(nameof(notificationId), 0);
            set => AppSettings.AddOrUpdateValue(nameof(notificationId), value);
        }

        public static bool NotificationToggle
        {
            get => AppSettings.GetValueOrDefault(nameof(NotificationToggle), false);
            set => AppSettings.AddOrUpdateValue(nameof(NotificationToggle), value);
        }

        /// <summary>
        /// The constant is returned only while nothing is stored under this key. After a set, the
        /// stored text is returned instead, until ClearAllValues removes it and the default comes
        /// back.
        /// </summary>
        public static string BaseUrlReports
        {
            get => AppSettings.GetValueOrDefault(nameof(BaseUrlReports), ReportsUrlDefault);
            set => AppSettings.AddOrUpdateValue(nameof(BaseUrlReports), value);
        }

        public static string APIUrl
        {
            get => AppSettings.GetValueOrDefault(nameof(APIUrl), APIUrlDefault);
            set => AppSettings.AddOrUpdateValue(nameof(APIUrl), value);
        }

        /// <summary>
        /// Removes every stored value (sign out) but the push token, which is the device's, not the user's:
        /// the next login sends it again.
        /// </summary>
        public static void ClearAllValues()
        {
            // The token is copied out before Clear, because reading it afterwards would return the
            // empty default. Writing it back stores it even when it was empty, so after this call
            // DeviceToken is the only key in the store and every other property, both base
            // addresses included, reads its default.
            var deviceToken = DeviceToken;
            AppSettings.Clear();
            DeviceToken = deviceToken;
        }
    }
}
