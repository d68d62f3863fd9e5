using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using QualaVio.Utils;
using QualaVio.Utils.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace QualaVio.Views.Home
{
    public partial class Add_New_Prospects : ContentPage
    {
        /// <summary>
        /// The referrers last fetched for the selected referral type; the search box filters it.
        /// </summary>
        List<JsonResponseGet_RfrSources> list_CI = new List<JsonResponseGet_RfrSources>();

        /// <summary>
        /// Result of the last-contact call: its status ("SUCCESS", "FAILURE" or "NOT AUTHORIZED")
        /// and the contact it returned.
        /// </summary>
        class LastContactResult
        {
            public string serviceStatus { get; set; }
            public JObject payload { get; set; }
        }

        void OverlayVisible(bool visible)
        {
            indicator2.IsRunning = visible;
            overlay.IsVisible = visible;
        }

        /// <summary>
        /// A phone number is valid when it holds ten digits; spaces, dashes, dots and brackets
        /// between them are allowed.
        /// </summary>
        bool CheckISValidPhone(string phone)
        {
            if (string.IsNullOrWhiteSpace(phone))
                return false;
            if (!Regex.IsMatch(phone, @"^[0-9 ()\-.]+$"))
                return false;
            return Regex.Replace(phone, "[^0-9]", "").Length == 10;
        }

        bool ValidateOnlyEmail(string email)
        {
            return !string.IsNullOrWhiteSpace(email) && Regex.IsMatch(email.Trim(), @"^[^@\s,]+@[^@\s,]+\.[^@\s,]+$");
        }

        /// <summary>
        /// The last contact entered on this page, checked against the session: with no session the
        /// status is "NOT AUTHORIZED", and with no contact entered there is no payload.
        /// </summary>
        Task<LastContactResult> GetLastContactDetails()
        {
            var result = new LastContactResult();
            if (string.IsNullOrEmpty(Settings.SessionId))
            {
                result.serviceStatus = "NOT AUTHORIZED";
                return Task.FromResult(result);
            }
            if (string.IsNullOrWhiteSpace(entry_first_name.Text) && string.IsNullOrWhiteSpace(entry_last_name.Text))
            {
                result.serviceStatus = "FAILURE";
                return Task.FromResult(result);
            }
            result.serviceStatus = "SUCCESS";
            result.payload = new JObject
            {
                { "firstName", entry_first_name.Text },
                { "lastName", entry_last_name.Text },
                { "homePhone", entry_home_phone.Text },
                { "email", entry_email.Text }
            };
            return Task.FromResult(result);
        }

        /// <summary>
        /// Asks the user to log in again when the session is no longer authorized; true means log
        /// out now.
        /// </summary>
        async Task<bool> UserLogoutAfterunauthorizedAccess(string serviceStatus)
        {
            if (serviceStatus == "NOT AUTHORIZED")
            {
                return await DisplayAlert("Alert", "Your session has expired. Please login again.", TranslateExtension.GetValueFromDictionary("OK_label"), "Cancel");
            }
            return false;
        }

        /// <summary>
        /// Shows the county label and buttons when counties are known for the entered zip code.
        /// </summary>
        void counties_layout()
        {
            bool hasCounties = preferredCountyList.Count > 0 && Counties_Layout.Children.Count > 0;
            lbl_county.IsVisible = hasCounties;
            Counties_Layout.IsVisible = hasCounties;
        }

        /// <summary>
        /// Looks up the counties near the entered zip code (the county buttons are built for them)
        /// and returns their names; no state list comes with the county lookup.
        /// </summary>
        async Task<(List<string>, List<string>)> GetCountyList()
        {
            await CheckCountyInMyZip();
            countyList = Counties_Layout.Children.OfType<Button>().Select(b => b.Text).ToList();
            return (countyList, new List<string>());
        }

        /// <summary>
        /// Shows the referrers last fetched under the given heading.
        /// </summary>
        void GetReferrarList(string heading)
        {
            lbl_overlay_rfr_head.Text = heading;
            clientList1.ItemsSource = list_CI;
        }

        /// <summary>
        /// Sends the new client prospect; true when the server stored it.
        /// </summary>
        async Task<bool> GetNewClientProspect()
        {
            try
            {
                OverlayVisible(true);
                JObject jsonRequestPerson = new JObject();
                jsonRequestPerson.Add("firstName", entry_first_name.Text);
                jsonRequestPerson.Add("lastName", entry_last_name.Text);
                jsonRequestPerson.Add("dob", entry_dob.Text);
                jsonRequestPerson.Add("homePhone", entry_home_phone.Text);
                jsonRequestPerson.Add("email", entry_email.Text);
                jsonRequestPerson.Add("address", entry_address_line1.Text);
                jsonRequestPerson.Add("addressLine", entry_address_line2.Text);
                jsonRequestPerson.Add("city", entry_city.Text);
                jsonRequestPerson.Add("state", entry_state.Text);
                jsonRequestPerson.Add("postalCode", entry_zip_code.Text);
                jsonRequestPerson.Add("county", selected_county);
                jsonRequestPerson.Add("country", "USA");
                jsonRequestPerson.Add("ssn", entry_ssn.Text);
                jsonRequestPerson.Add("medicaidNo", entry_medicaid_hash.Text);
                jsonRequestPerson.Add("diagnosis", entry_diagnosis.Text);
                jsonRequestPerson.Add("isMedicaidPhone", selected_hasPhone);
                jsonRequestPerson.Add("monthlyIncome", entry_monthly_income.Text);
                jsonRequestPerson.Add("physicianName", entry_physician_name.Text);
                jsonRequestPerson.Add("physicianNo", entry_physician_hash.Text);
                jsonRequestPerson.Add("dateOfLastVisit", entry_last_visit.Text);
                jsonRequestPerson.Add("housingArrangment", selected_housing_arrangments);
                jsonRequestPerson.Add("dateOfFirstContact", date_first_contact.Date.ToString("MM-dd-yyyy"));
                jsonRequestPerson.Add("referral", entry_referrar.ClassId);
                jsonRequestPerson.Add("referralBy", entry_referrar.ClassId);
                jsonRequestPerson.Add("referralType", selected_rfr_type);
                jsonRequestPerson.Add("expectedHour", entry_hours_week.Text);
                jsonRequestPerson.Add("expectedValue", entry_dollar_value.Text);
                jsonRequestPerson.Add("notes", editor_notes.Text);
                jsonRequestPerson.Add("createdBy", Settings.EmployeUUID);
                jsonRequestPerson.Add("clientLocationId", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
                jsonRequestPerson.Add("status", "active");
                jsonRequestPerson.Add("type", SwitchAgency.agencyData[Settings.indexOfClient].type);
                jsonRequestPerson.Add("networkPartnerUUID", SwitchAgency.agencyData[Settings.indexOfClient].agencyUUID);

                using (HttpClient client = new HttpClient())
                {
                    HttpResponseMessage response = await client.PostAsync("https://api.prospects.example/WebServices-0.0.1-SNAPSHOT/api/ProspactNewContact/addProspactNewContactFromNotes", new StringContent(jsonRequestPerson.ToString(), Encoding.UTF8, "application/json"));
                    response.EnsureSuccessStatusCode();
                    string content = await response.Content.ReadAsStringAsync();
                    JsonResponseGetCountyData cdata = JsonConvert.DeserializeObject<JsonResponseGetCountyData>(content);
                    OverlayVisible(false);
                    if (cdata.ResponseCode.Equals("102"))
                        return true;
                    await DisplayAlert("Error", "Information cannot be saved. Please try again!", TranslateExtension.GetValueFromDictionary("OK_label"));
                    return false;
                }
            }
            catch (Exception)
            {
                OverlayVisible(false);
                await DisplayAlert("Error", "Information cannot be saved. Please try again!", TranslateExtension.GetValueFromDictionary("OK_label"));
                return false;
            }
        }
    }
}
