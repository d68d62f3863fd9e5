/*
 * Handles the taps on a recurring assessment's demographics page. These taps save the client's
 * home and care-delivery address, open the emergency or medical contact editor, open the
 * services-offered page, and save the chosen physicians and hospitals. Both save handlers follow
 * the same path: they swap the page content for the busy indicator, build a JSON body from the
 * page's entries and shared state, POST it, and report the outcome in an alert. On success they
 * also record a checked "Contacts" tab in AssessmentsView.AllTabsList and in the local database.
 * The index z picks the current client and appointment out of the Date_Shifts arrays everywhere,
 * and most steps also send a Segment analytics event keyed by Settings.MobilePhone.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.Contacts;
using QualaVio.Views.Home;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    public partial class Demographics_Rec : ContentPage
    {

        #region Change Address

        /// <summary>
        /// Saves the client's home address and care-delivery address in one request, then leaves
        /// the page with PopAsync whether the save succeeded, failed or threw, so the page's layout
        /// is never put back after the indicator replaces it.
        /// </summary>
        public async void ButtonChangeAddress_Tapped(object sender, EventArgs es)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Update Address Clicked", new Dict
                {
                {"User Email", Settings.Email},
                {"Function ","Demographics_Rec/ButtonChangeAddress_Tapped" }
                });

                // Precondition: a care delivery address type must already be chosen. If it is
                // blank, the user sees an alert and the method returns before the indicator is
                // shown or anything is sent.
                if (string.IsNullOrWhiteSpace(strCareDeliveryAddessType))
                {
                    await DisplayAlert("Alert", "Please select Care Delivery Address", "Ok");
                    return;
                }

                indicator.IsRunning = true;
                indicator.IsVisible = true;
                // Replaces the whole page layout with the indicator. This handler does not restore
                // the layout; it relies on popping the page instead.
                Content = indicator;

                using (var cl = new HttpClient())
                {
                    var conttype = "application/json";
                    JObject joReq = new JObject();
                    joReq.Add("jwtToken", Settings.SessionId);
                    // z selects the client here, and the same z later selects the appointment id,
                    // so both must refer to the same shift.
                    joReq.Add("uuid", Date_Shifts.careClientuuid[z]);

                    // Every address key is always sent. A null, empty or whitespace-only entry
                    // becomes "", so an entry holding "   " is sent as an empty string rather than
                    // the spaces or a missing key.
                    if (!string.IsNullOrWhiteSpace(entryPAdd1.Text))
                    {
                        joReq.Add("address", entryPAdd1.Text);
                    }
                    else
                    {

                        joReq.Add("address", "");
                    }

                    if (!string.IsNullOrWhiteSpace(entryPAdd2.Text))
                    {
                        joReq.Add("addressline1", entryPAdd2.Text);
                    }
                    else
                    {

                        joReq.Add("addressline1", "");
                    }

                    if (!string.IsNullOrWhiteSpace(entryPAddPostal.Text))
                    {
                        joReq.Add("postalCode", entryPAddPostal.Text);
                    }
                    else
                    {

                        joReq.Add("postalCode", "");
                    }

                    if (!string.IsNullOrWhiteSpace(entryPAddCity.Text))
                    {
                        joReq.Add("city", entryPAddCity.Text);
                    }
                    else
                    {

                        joReq.Add("city", "");
                    }

                    if (!string.IsNullOrWhiteSpace(entryPAddState.Text))
                    {
                        joReq.Add("state", entryPAddState.Text);
                    }
                    else
                    {

                        joReq.Add("state", "");
                    }

                    if (!string.IsNullOrWhiteSpace(entryPAddCountry.Text))
                    {
                        joReq.Add("country", entryPAddCountry.Text);
                    }
                    else
                    {

                        joReq.Add("country", "");
                    }

                    // The Contains test is an ordinal, case-sensitive substring match, so "yes"
                    // matches but "Yes" does not. A null flag throws here and ends in the outer
                    // catch, which pops the page. When it matches, the care-delivery keys are
                    // filled from the home address entries.
                    if (strIsCareAsSamePrimaryAdd.Contains("yes"))
                    {
                        if (!string.IsNullOrWhiteSpace(entryPAdd1.Text))
                        {
                            joReq.Add("careDeliveryAddress", entryPAdd1.Text);
                        }
                        else
                        {

                            joReq.Add("careDeliveryAddress", "");
                        }

                        // The second home address line feeds careDeliveryAddressLine2, while the
                        // same entry was sent above as addressline1.
                        if (!string.IsNullOrWhiteSpace(entryPAdd2.Text))
                        {
                            joReq.Add("careDeliveryAddressLine2", entryPAdd2.Text);
                        }
                        else
                        {

                            joReq.Add("careDeliveryAddressLine2", "");
                        }

                        if (!string.IsNullOrWhiteSpace(entryPAddCity.Text))
                        {
                            joReq.Add("careDeliveryCity", entryPAddCity.Text);
                        }
                        else
                        {

                            joReq.Add("careDeliveryCity", "");
                        }

                        if (!string.IsNullOrWhiteSpace(entryPAddCountry.Text))
                        {
                            joReq.Add("careDeliveryCountry", entryPAddCountry.Text);
                        }
                        else
                        {

                            joReq.Add("careDeliveryCountry", "");
                        }

                        if (!string.IsNullOrWhiteSpace(entryPAddState.Text))
                        {
                            joReq.Add("careDeliveryState", entryPAddState.Text);
                        }
                        else
                        {

                            joReq.Add("careDeliveryState", "");
                        }

                        if (!string.IsNullOrWhiteSpace(entryPAddPostal.Text))
                        {
                            joReq.Add("careDeliveryZipCode", entryPAddPostal.Text);
                        }
                        else
                        {

                            joReq.Add("careDeliveryZipCode", "");
                        }
                    }
                    else
                    {
                        // Otherwise the care-delivery keys come from the separate care address
                        // entries, blanking each empty one in the same way.
                        if (!string.IsNullOrWhiteSpace(entryCareAdd1.Text))
                        {
                            joReq.Add("careDeliveryAddress", entryCareAdd1.Text);
                        }
                        else
                        {

                            joReq.Add("careDeliveryAddress", "");
                        }

                        if (!string.IsNullOrWhiteSpace(entryCareAdd2.Text))
                        {
                            joReq.Add("careDeliveryAddressLine2", entryCareAdd2.Text);
                        }
                        else
                        {

                            joReq.Add("careDeliveryAddressLine2", "");
                        }

                        if (!string.IsNullOrWhiteSpace(entryCareCity.Text))
                        {
                            joReq.Add("careDeliveryCity", entryCareCity.Text);
                        }
                        else
                        {

                            joReq.Add("careDeliveryCity", "");
                        }

                        if (!string.IsNullOrWhiteSpace(entryCareCountry.Text))
                        {
                            joReq.Add("careDeliveryCountry", entryCareCountry.Text);
                        }
                        else
                        {

                            joReq.Add("careDeliveryCountry", "");
                        }

                        if (!string.IsNullOrWhiteSpace(entryCareState.Text))
                        {
                            joReq.Add("careDeliveryState", entryCareState.Text);
                        }
                        else
                        {

                            joReq.Add("careDeliveryState", "");
                        }

                        if (!string.IsNullOrWhiteSpace(entryCarePostal.Text))
                        {
                            joReq.Add("careDeliveryZipCode", entryCarePostal.Text);
                        }
                        else
                        {

                            joReq.Add("careDeliveryZipCode", "");
                        }
                    }

                    // The flag string is sent exactly as held, so the server receives the same
                    // value that chose the branch above.
                    joReq.Add("isPrimaryAddressAsCareDelivery", strIsCareAsSamePrimaryAdd);
                    joReq.Add("careDeliveryAddessType", strCareDeliveryAddessType);

                    //Add person uuid emtpy in this request
                    joReq.Add("careDeliveryAddressPersonUUID", "");


                    // The JObject text is posted as UTF-8 application/json. The HttpClient is
                    // disposed when the using block ends.
                    HttpResponseMessage request = await cl.PostAsync("https://api.careapp.example/WebServices-0.0.1-SNAPSHOT/api/CareContactInformation/updateClientAddressByApp", new StringContent(joReq.ToString(), Encoding.UTF8, conttype));

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareContactInformation/updateClientAddressByApp", new Dict
                {
                {"User Email", Settings.Email},
                {"Status Code ", request.StatusCode},
                {"Req Message ", request.RequestMessage},

                });
                    // Only a 2xx status reaches this branch, so the EnsureSuccessStatusCode call
                    // that follows cannot throw here.
                    if (request.IsSuccessStatusCode)
                    {
                        request.EnsureSuccessStatusCode();
                        // The ResponseCode in the reply body is only logged; the success alert
                        // depends on the HTTP status alone.
                        var response = JsonConvert.DeserializeObject<JsonResponseEmergency>(await request.Content.ReadAsStringAsync());

                        Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareContactInformation/updateClientAddressByApp", new Dict
                    {
                    {"User Email", Settings.Email},
                    {"Response Code ", response.ResponseCode},

                    });

                        await DisplayAlert("Message", "Data saved successfully.", "Ok");

                        // Marks the Contacts tab as done for the current appointment. The entry is
                        // appended to the shared AllTabsList, and the saved row refers to that
                        // whole list. Any error here is swallowed so that a local save failure
                        // still lets the page pop.
                        try
                        {
                            CheckTabsModel checkTabsModel = new CheckTabsModel();
                            AddCheckTabs addCheckTabs = new AddCheckTabs();
                            addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[z];
                            addCheckTabs.isTabChecked = true;
                            addCheckTabs.tabName = "Contacts";
                            checkTabsModel.DataList.Add(addCheckTabs);

                            //Add all checked tabs locally
                            AssessmentsView.AllTabsList.Add(addCheckTabs);

                            //Save the tab name to local db according to the service against appointmentid
                            CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table();
                            checkedTabs_Table.AppointmentId = Date_Shifts.strAppointmentId[z];
                            checkedTabs_Table.IsTabChecked = true;
                            checkedTabs_Table.TabName = "Contacts";
                            checkedTabs_Table.ListCheckedTabs = AssessmentsView.AllTabsList;

                            await dBConnection.AddCheckedTabs(checkedTabs_Table);
                        }
                        catch (Exception)
                        {
                        }
                        // Returns to the previous page after a successful save.
                        await Navigation.PopAsync();
                    }
                    else
                    {

                        // A non-2xx reply shows a retry message but still pops the page, so the
                        // entered address is not kept on screen.
                        await DisplayAlert("Message", "Data not saved, Please try again.", "Ok");
                        await Navigation.PopAsync();
                    }

                    // This runs after the pop, while the page's content is still the indicator.
                    indicator.IsRunning = false;
                    indicator.IsVisible = false;
                }
            }
            catch (Exception fm)
            {
                // Any exception, including a network failure or a null flag, is logged with its
                // message and stack trace. The page is then popped without showing the user an
                // alert.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Dict
                {
                {"User Email", Settings.Email},
                {"Exception Message ", fm.Message},
                {"Exception Function ", "Demographics_Rec/ButtonChangeAddress_Tapped"},
                {"Exception ", fm.StackTrace},
                });
                await Navigation.PopAsync();
            }
        }
        #endregion

        #region Emergency Contacts

        /// <summary>
        /// Opens the contact editor with -1 and no contact, the same arguments the "Add New"
        /// buttons below use, plus the current z.
        /// </summary>
        public async void ButtonNewContact_Tapped(object sender, EventArgs e)
        {
            try
            {

                Analytics.Client.Track(Settings.MobilePhone, "Click on Add New Emergency Contact", new Dict
                {
                {"User Email", Settings.Email},

                });
                await Navigation.PushAsync(new EmergencyContacts(-1, null, z));


            }
            catch (Exception)
            {

            }
        }

        public async void EditContact_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The tapped image's ClassId holds an index into listEmergency. A non-numeric or
                // out-of-range value throws, the empty catch swallows it, and nothing opens.
                int id = int.Parse(((Image)sender).ClassId);

                Analytics.Client.Track(Settings.MobilePhone, "Click on Edit Emergency Contact", new Dict
                {
                {"User Email", Settings.Email},

                });
                // Passes the index together with the contact at that index, so the editor receives
                // both the position and the existing data.
                await Navigation.PushAsync(new EmergencyContacts(id, listEmergency[id], z));


            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Chooses the action by comparing the button's visible Text exactly, so text differing in
        /// case or spacing matches no branch and nothing happens. The edit branches read the
        /// contact index from ClassId.
        /// </summary>
        public async void ButtonClicked_Tapped(object sender, EventArgs e)
        {

            Button button = (Button)sender;
            if (button.Text.Equals("Edit this Emergency Contact"))
            {
                int id = int.Parse(button.ClassId);

                Analytics.Client.Track(Settings.MobilePhone, "Click on Edit this Emergency Contact", new Dict
                {
                {"User Email", Settings.Email},

                });
                // The same index is used twice, once to identify the contact and once to read it
                // from listEmergency.
                await Navigation.PushAsync(new EmergencyContacts(id, listEmergency[id], z));

            }
            else if (button.Text.Equals("Add New Emergency Contact"))
            {

                Analytics.Client.Track(Settings.MobilePhone, "Click on Add New Emergency Contact", new Dict
                {
                {"User Email", Settings.Email},

                });
                await Navigation.PushAsync(new EmergencyContacts(-1, null, z));
            }
            else if (button.Text.Equals("Edit this Medical Contact"))
            {
                // Medical contacts use the same listEmergency list and the same EmergencyContacts
                // editor as emergency contacts, told apart only by the button text.
                Analytics.Client.Track(Settings.MobilePhone, "Click on Edit this Medical Contact", new Dict
                {
                {"User Email", Settings.Email},

                });
                int id = int.Parse(button.ClassId);
                await Navigation.PushAsync(new EmergencyContacts(id, listEmergency[id], z));
            }
            else if (button.Text.Equals("Add New Medical Contact"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Add New Medical Contact", new Dict
                {
                {"User Email", Settings.Email},

                });
                await Navigation.PushAsync(new EmergencyContacts(-1, null, z));
            }
        }




        #endregion


        #region CallServiceGetClientInfo

        /// <summary>
        /// Requests the client's contact information again; webService rebuilds the page from the
        /// reply.
        /// </summary>
        private void CallServiceGetClientInfo()
        {
            webService(true);
        }

        /// <summary>
        /// PushAsync is not awaited, so this catch sees only errors raised before the push returns
        /// its task.
        /// </summary>
        private void ServiceOffered_Clicked(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on services offered", new Dict
                {
                {"User Email", Settings.Email},

                });
                Navigation.PushAsync(new ClientOffered_Services(z));
            }
            catch (Exception f)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Dict
                {
                {"User Email", Settings.Email},
                {"Exception Message ", f.Message},
                {"Exception Function ", "Demographics_Rec/ServiceOffered_Clicked"},
                {"Exception ", f.StackTrace},
                });
            }
        }
        #endregion

        /// <summary>
        /// Saves the client's primary physician, other physicians and hospitals. Unlike the address
        /// save, the page stays open and its layout is restored afterward on every path.
        /// </summary>
        private async void UpdatePhysiciansClicked(object sender, EventArgs e)
        {
            try
            {
                indicator.IsRunning = true;
                indicator.IsVisible = true;
                // Swaps in the busy indicator; the saved root layout is put back at the end of the
                // try block or in the catch.
                Content = indicator;

                ReqUpdateClientHealthCareInfo reqUpdateClientHealthCareInfo = new ReqUpdateClientHealthCareInfo();

                // The logged-in employee's UUID goes with the request alongside the client chosen
                // by z.
                reqUpdateClientHealthCareInfo.loginUUID = Settings.EmployeUUID;
                reqUpdateClientHealthCareInfo.uuid = Date_Shifts.careClientuuid[z];


                // primary is true only when a primary physician UUID has been chosen. Otherwise
                // primaryPhysicanUUID is left unset and only the flag says there is none.
                if (!string.IsNullOrWhiteSpace(strPrimaryPhysicianUUID))
                {
                    reqUpdateClientHealthCareInfo.primary = true;
                    reqUpdateClientHealthCareInfo.primaryPhysicanUUID = strPrimaryPhysicianUUID;
                }
                else
                {
                    reqUpdateClientHealthCareInfo.primary = false;
                }


                // ToArray copies the lists as they stand at tap time; empty lists are sent as
                // empty arrays.
                reqUpdateClientHealthCareInfo.physicianList = reqOtherPhysiciansData.ToArray();
                reqUpdateClientHealthCareInfo.hospitalList = reqHospitalsData.ToArray();

                // Newtonsoft serializes the request object, so the JSON property names follow its
                // member names.
                var json = JsonConvert.SerializeObject(reqUpdateClientHealthCareInfo);

                //call web service

                using (var cl = new HttpClient())
                {
                    var conttype = "application/json";

                    var request = await cl.PostAsync("https://api.careapp.example/WebServices-0.0.1-SNAPSHOT/api/CareContactInformation/assignReferralToClientByApp", new StringContent(json.ToString(), Encoding.UTF8, conttype));

                    // The reply body is parsed before the status is checked. An empty body gives
                    // null and a malformed body throws, and either way the catch restores the page
                    // without any alert.
                    var response = JsonConvert.DeserializeObject<GetClientsData.JsonGetResponse>(await request.Content.ReadAsStringAsync());

                    string responsecode = response.ResponseCode;

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareContactInformation/assignReferralToClientByApp", new Dict
                {
                {"User Email", Settings.Email},
                {"Response Code ", response.ResponseCode},
                {"Response ",response},
                {"Request ",json }
                });

                    // The outcome is read from the HTTP status: 2xx is a success and marks the
                    // Contacts tab, 400 is taken to mean nothing was selected, and any other
                    // status shows a generic failure.
                    if (request.IsSuccessStatusCode)
                    {

                        await DisplayAlert("Message", "Healthcare information updated successfully", "OK");
                        try
                        {
                            CheckTabsModel checkTabsModel = new CheckTabsModel();
                            AddCheckTabs addCheckTabs = new AddCheckTabs();
                            addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[z];
                            addCheckTabs.isTabChecked = true;
                            addCheckTabs.tabName = "Contacts";
                            checkTabsModel.DataList.Add(addCheckTabs);

                            //Add all checked tabs locally
                            AssessmentsView.AllTabsList.Add(addCheckTabs);

                            //Save the tab name to local db according to the service against appointmentid
                            CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table();
                            checkedTabs_Table.AppointmentId = Date_Shifts.strAppointmentId[z];
                            checkedTabs_Table.IsTabChecked = true;
                            checkedTabs_Table.TabName = "Contacts";
                            checkedTabs_Table.ListCheckedTabs = AssessmentsView.AllTabsList;

                            await dBConnection.AddCheckedTabs(checkedTabs_Table);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (request.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        // Explains a 400 reply to the user as nothing having been chosen.
                        await DisplayAlert("Message", "Please select a physician or hospital", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not added", "OK");
                    }

                    // Puts the page's root layout back inside a ScrollView in place of the
                    // indicator, so the user can keep editing.
                    Content = new ScrollView
                    {
                        Content = root
                    };
                }
            }
            catch (Exception b)
            {
                // The same restore is done here so that an exception does not leave the indicator
                // on screen. The failure is only logged to analytics, together with the service
                // name.
                Content = new ScrollView
                {
                    Content = root
                };

                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Dict
                {
                {"User Email", Settings.Email},
                {"Exception WS","CareContactInformation/assignReferralToClientByApp" },
                {"Exception Message ", b.Message},
                {"Exception", b.StackTrace},
                });
            }
        }
    }
}
