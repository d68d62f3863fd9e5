using QualaVio.Utils;
using Xamarin.Essentials;

namespace QualaVio.Resources
{
    /// <summary>
    /// The signed-in user's agency, role and backend, kept in the app's preferences.
    /// </summary>
    public static class Static_Data
    {
        /// <summary>
        /// The preference key that holds which backend the app talks to.
        /// </summary>
        public const string CurrentBackendTypeValue = "CurrentBackendType";

        public static class CurrentBackendTypeValues
        {
            public const string MemberConnection = "MemberConnection";
        }

        public class UserInfo
        {
            public string worker_id { get; set; }
        }

        public static string GetPartnerId()
        {
            return Preferences.Get("partner_id", "");
        }

        public static UserInfo GetUserSilent()
        {
            return new UserInfo { worker_id = Settings.EmployeUUID };
        }

        public static string GetRoleS()
        {
            return Preferences.Get("role", "");
        }

        public static string GetMemberType()
        {
            return Preferences.Get("member_type", "");
        }
    }
}
