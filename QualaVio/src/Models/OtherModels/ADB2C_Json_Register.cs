/*
 * Plain data classes for a registration payload, holding no logic: an account with sign-in names,
 * a password profile, and name, contact and job fields. The lowercase property names are written
 * as JSON keys exactly as they stand by any serializer that keeps names unchanged.
 */
namespace QualaVio.Models.OtherModels
{
    public class ADB2C_Json_Register
    {
        public bool accountEnabled { get; set; }
        /// <summary>
        /// Array of type/value pairs, one per way of signing in; it stays null unless the caller
        /// sets it.
        /// </summary>
        public SignUpTypes[] signInNames { get; set; }
        public PasswordProfile passwordProfile { get; set; }
        public string creationType { get; set; }

        public string givenName { get; set; }
        public string displayName { get; set; }
        public string surname { get; set; }

        public string mailNickname { get; set; }
        public string passwordPolicies { get; set; }
        public string jobTitle { get; set; }

        public string postalCode { get; set; }
        public string mobile { get; set; }



    }

    public class SignUpTypes
    {
        public string type { get; set; }
        public string value { get; set; }
    }

    public class PasswordProfile
    {
        public string password { get; set; }
        /// <summary>
        /// Defaults to false when left unset.
        /// </summary>
        public bool forceChangePasswordNextLogin { get; set; }
    }
}
