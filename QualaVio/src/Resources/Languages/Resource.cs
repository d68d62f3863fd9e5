/*
 * Supplies fixed English texts as read-only properties; each getter returns the same literal on
 * every call.
 */
namespace QualaVio.Resources.Languages
{
    /// <summary>
    /// Texts of the Add Prospect page.
    /// </summary>
    public static class Resource
    {
        /// <summary>
        /// No lookup by culture happens, so every language sees these exact strings.
        /// </summary>
        public static string client_added_successfully => "Client added successfully.";
        public static string client_created_message => "The client has been created.";
        public static string ok => "OK";
        public static string please_check_email_number_not_duplicated => "Please check that the email address and phone number are not used by another client.";
        public static string post_error_occurred => "An error occurred while saving. Please try again.";
        public static string prospect_added => "Prospect added successfully.";
    }
}
