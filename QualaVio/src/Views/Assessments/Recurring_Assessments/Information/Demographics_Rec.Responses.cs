/*
 * Plain data classes nested in Demographics_Rec that a JSON reply is read into. Each response
 * carries a code, a message and a list array. JsonClientInfo holds one client's personal details,
 * primary and care-delivery addresses, phones, and nested hospital, physician and referral arrays.
 */
using QualaVio.Models.Response;
using QualaVio.Models.Responses;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    /// <summary>
    /// The response shapes the Demographics pieces read: the client's contact information
    /// (CareContactInformation/getCareClientContactInfoByUUID, and the plain code of the
    /// delete call) and the client's emergency contacts.
    /// </summary>
    public partial class Demographics_Rec : ContentPage
    {
        public class JsonResponse
        {
            /// <summary>
            /// The code and message are strings, so callers compare the response code as text.
            /// </summary>
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public JsonClientInfo[] list { get; set; }
        }

        /// <summary>
        /// Every scalar here is a string, including dob, isVeteran, startOfCase and
        /// isPrimaryAddressAsCareDelivery, so any date or yes/no meaning is worked out by the
        /// reader, not by deserialization.
        /// </summary>
        public class JsonClientInfo
        {
            public string imgUrl { get; set; }
            public string firstName { get; set; }
            public string lastName { get; set; }
            public string dob { get; set; }
            public string clientSSN { get; set; }
            public string gender { get; set; }
            public string maritalStatus { get; set; }
            public string spouseName { get; set; }
            public string isVeteran { get; set; }
            public string startOfCase { get; set; }
            public string status { get; set; }
            public string language { get; set; }
            public string officeNotes { get; set; }
            public string address { get; set; }
            public string addressline1 { get; set; }
            public string city { get; set; }
            public string state { get; set; }
            public string country { get; set; }
            public string postalCode { get; set; }
            public string isPrimaryAddressAsCareDelivery { get; set; }
            public string careDeliveryAddress { get; set; }
            public string careDeliveryAddressLine2 { get; set; }
            public string careDeliveryCity { get; set; }
            public string careDeliveryState { get; set; }
            public string careDeliveryCountry { get; set; }
            public string careDeliveryZipCode { get; set; }
            public string email { get; set; }
            public string homePhone { get; set; }
            public string mobilePhone { get; set; }
            /// <summary>
            /// Hospitals and physicians share the JsonClientHospitalModel element type.
            /// </summary>
            public JsonClientHospitalModel[] hospitalList { get; set; }
            public JsonClientHospitalModel[] physicianList { get; set; }
            public ClientAboutReferrals[] aboutReferrals { get; set; }
        }

        /// <summary>
        /// Same code, message and list shape as JsonResponse, but the list holds
        /// JsonEmergencyContacts.
        /// </summary>
        public class JsonResponseEmergency
        {
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public JsonEmergencyContacts[] list { get; set; }
        }
    }
}
