/*
 * A Xamarin.Forms page that schedules a new shift for one client, filling its form from that
 * client's last shift and posting the result to a web service. The two-argument constructor stores
 * the client name and id and starts getShiftDetails, which fills the plan-of-care and call-type
 * pickers and preselects the last caregiver. The picker handlers copy ids and rates from the
 * parallel lists pocList and callT into fields. Handle_Clicked loads caregivers free in the chosen
 * range into a searchable list shared through ChangeCG.list_CG, and picking one replaces the
 * caregiver label. ChangeShift validates the form, then CallWSCopyShift sends it; every request
 * logs its response or exception to Segment analytics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.LatestVersion;

using Segment;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Schedulars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ChangeShiftDetails : ContentPage
    {
        /// <summary>
        /// Id of the client the shift is for, sent as "uuid" to both shift services; only the
        /// two-argument constructor sets it, so it stays empty with the parameterless one.
        /// </summary>
        string clientUUID = "";
        private Models.Response.GetCallTypes getCallList = new Models.Response.GetCallTypes();
        List<string> billRateList = new List<string>();
        List<string> payRateList = new List<string>();
        /// <summary>
        /// Call types from the last-shift response, kept in the same order as pickerCallT's items
        /// so the picker's selected index maps straight to an entry here.
        /// </summary>
        List<Models.Response.GetCallTypes> callT = new List<Models.Response.GetCallTypes>();
        /// <summary>
        /// Plan-of-care entries in the same order as pickerPOC's items; pocIndexChanged looks up an
        /// entry by the picker's selected index.
        /// </summary>
        List<Models.Response.GetPOCList> pocList = new List<Models.Response.GetPOCList>();
        /// <summary>
        /// Ids set by the call-type picker; they stay empty until a call type is chosen, and
        /// ChangeShift refuses to submit while callTypeId is blank.
        /// </summary>
        string callTypeId = "";
        string mgmtPayId = "";
        string mgmtRateID = "";
        /// <summary>
        /// Set by pocIndexChanged; ChangeShift rejects the form while it is blank.
        /// </summary>
        string pocId = "";
        /// <summary>
        /// Used only in the success message shown after a shift is created.
        /// </summary>
        string strClientName = "";

        /// <summary>
        /// Builds the XAML only; clientUUID stays empty and no shift details are loaded.
        /// </summary>
        public ChangeShiftDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fetches the caregivers available between the start and end picker values and shows them
        /// in cgList for the user to pick from.
        /// </summary>
        private async void Handle_Clicked(object sender, EventArgs e)
        {
            // The catch block below does not return, so the overlay is hidden by the last three
            // lines on both the success and the failure path.
            overlay.IsVisible = true;
            indicator.IsVisible = true;
            loadingLabel.IsVisible = true;

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    JObject jObject = new JObject();
                    jObject.Add("jwtToken", Utils.Settings.SessionId);
                    // The agency entry at Settings.indexOfClient supplies the location of the
                    // agency currently selected.
                    jObject.Add("clientLocation", Home.SwitchAgency.agencyData[Utils.Settings.indexOfClient].ClientLocationId);
                    // Sends the logged-in employee id from settings as clientId, not this page's
                    // clientUUID.
                    jObject.Add("clientId", Utils.Settings.EmployeUUID);
                    // The date is written month-day-year with dashes, followed by the TimeSpan's
                    // default text, so a 9:30 time adds "09:30:00".
                    jObject.Add("startDateTime", startDatePicker.Date.ToString("MM-dd-yyyy") + " " + startTimePicker.Time.ToString());
                    jObject.Add("endDateTime", endDatePicker.Date.ToString("MM-dd-yyyy") + " " + endTimePicker.Time.ToString());

                    var response = await client.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/CaregiverContactInformation/getAvailableCaregiverList", new StringContent(jObject.ToString(), Encoding.UTF8, "application/json"));
                    // A non-success HTTP status throws here, so control goes to the catch, which
                    // only logs; the user sees no alert.
                    response.EnsureSuccessStatusCode();
                    var values = await response.Content.ReadAsStringAsync();
                    ChangeCG.ResponseGetAllCG responseObj = JsonConvert.DeserializeObject<ChangeCG.ResponseGetAllCG>(values);
                    var checkResponse = responseObj.responseCode;

                    // Tracked before the code is checked, so every parsed response is recorded
                    // whatever its outcome.
                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties
                    {
                        {"User Email", Utils.Settings.Email },
                        {"Response Message " , responseObj.responseCode },
                        {"Response Code " , responseObj.responseMessage },
                        {"Response WS ", "CaregiverContactInformation/getAvailableCaregiverList" }
                    });

                    // The shared list is emptied before the code is checked, so after "104" or any
                    // other code the search filter in Handle_TextChanged works on an empty list
                    // while cgList keeps what it showed before.
                    ChangeCG.list_CG.Clear();
                    // "102" is the code that carries a caregiver list.
                    if (checkResponse.Equals("102"))
                    {
                        clientList.IsVisible = true;
                        foreach (ChangeCG.CGList item in responseObj.list)
                        {
                            // Display name is last name then first name: lastName "B" and
                            // firstName "A" give "B A". Handle_TextChanged searches this Name and
                            // Handle_ItemSelected copies it into the label.
                            item.Name = item.lastName + " " + item.firstName;
                            // An empty URL, or one that points to the relative placeholder image,
                            // is replaced with the default profile picture URL.
                            if (!String.IsNullOrWhiteSpace(item.imgUrl))
                            {
                                if (item.imgUrl.Contains("../../resources/img/icons/nouser.jpg"))
                                {
                                    item.imgUrl = "https://photos.homecare.example/image/profile_pic.jpg";
                                }
                            }
                            else
                            {
                                item.imgUrl = "https://photos.homecare.example/image/profile_pic.jpg";
                            }
                        }

                        // The list is bound as is, and a copy goes into the static list so later
                        // filtering always starts from the full result.
                        cgList.ItemsSource = responseObj.list;

                        ChangeCG.list_CG = responseObj.list.ToList();
                    }
                    else if (checkResponse.Equals("104"))
                    {
                        // "104" means the service found no caregiver for the range.
                        await DisplayAlert("Message", "No preferred caregiver found.", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                    {"User Email", Utils.Settings.Email },
                    {"Exception Code " , ex.StackTrace },
                    {"Exception Message " , ex.Message }

                });
            }

            indicator.IsVisible = false;
            loadingLabel.IsVisible = false;
            overlay.IsVisible = false;
        }

        /// <summary>
        /// Fields are set before InitializeComponent and the load starts afterwards.
        /// getShiftDetails is not awaited, so the constructor returns while the request runs and
        /// the form fills in later.
        /// </summary>
        public ChangeShiftDetails(string strClientName, string clientUUID)
        {
            this.strClientName = strClientName;
            this.clientUUID = clientUUID;

            InitializeComponent();
            Analytics.Client.Screen(Utils.Settings.MobilePhone, "Change Shift Details Screen", new Segment.Model.Properties
            {
                {"type", "QualaVio App" }
            });
            getShiftDetails();
        }

        /// <summary>
        /// Loads the client's last shift and the agency's plans of care and call types, and fills
        /// the caregiver label and both pickers from them.
        /// </summary>
        private async Task getShiftDetails()
        {
            try
            {
                overlay.IsVisible = true;
                indicator.IsVisible = true;
                loadingLabel.IsVisible = true;
                using (HttpClient client = new HttpClient())
                {
                    JObject jObject = new JObject();
                    jObject.Add("uuid", clientUUID);
                    jObject.Add("clientLocationId", Home.SwitchAgency.agencyData[Utils.Settings.indexOfClient].ClientLocationId);
                    jObject.Add("loginUUID", Utils.Settings.EmployeUUID);

                    var response = await client.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/NotesShiftWS/getClientLastShiftDetailForNotes", new StringContent(jObject.ToString(), Encoding.UTF8, "application/json"));
                    response.EnsureSuccessStatusCode();
                    var values = await response.Content.ReadAsStringAsync();
                    var responseObj = JsonConvert.DeserializeObject<Models.Response.GetShiftDetails>(values);

                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS", new Segment.Model.Properties
                    {
                        {"User Email", Utils.Settings.Email },
                        {"Response Code " , responseObj.responseCode },
                        {"Response Message " , responseObj.responseMessage },
                        {"WS ", "NotesShiftWS/getClientLastShiftDetailForNotes" }
                    });

                    // On "102" every item of dataList is applied to the form in turn.
                    if (responseObj.responseCode.Equals("102"))
                    {
                        try
                        {
                            foreach (var item in responseObj.dataList)
                            {
                                // The caregiver of the first entry of lastShiftDetails is
                                // preselected; its uuid is kept in the label's StyleId, which
                                // CallWSCopyShift later sends as caregiverUUID.
                                if (item.lastShiftDetails != null && !String.IsNullOrWhiteSpace(item.lastShiftDetails[0].caregiver))
                                {
                                    lblCGName.IsVisible = true;
                                    lblCGName.StyleId = item.lastShiftDetails[0].caregiveruuid;
                                    lblCGName.Text = item.lastShiftDetails[0].caregiver;
                                }

                                // The shift form is shown only when both plans of care and call
                                // types exist; otherwise an alert is shown but the page stays
                                // open, unlike the "104" branch, which pops it.
                                if (item.poc.Length != 0 && item.callTypes.Length != 0)
                                {
                                    createShiftLayout.IsVisible = true;
                                    foreach (var itemP in item.poc)
                                    {
                                        // Known plan names get display labels, and any other name
                                        // is uppercased, so "hmo" shows as "HMO". The comparisons
                                        // are case-sensitive, so "LTCI" falls to the last branch
                                        // but still shows as "LTCI". Each entry adds exactly one
                                        // item, which keeps picker positions aligned with pocList.
                                        if (itemP.name.Equals("ltci"))
                                        {
                                            pickerPOC.Items.Add("LTCI");
                                        }
                                        else if (itemP.name.Equals("medicaid"))
                                        {
                                            pickerPOC.Items.Add("Medicaid");
                                        }
                                        else if (itemP.name.Equals("medicare"))
                                        {
                                            pickerPOC.Items.Add("Medicare Advantage");
                                        }
                                        else if (itemP.name.Equals("privatepay"))
                                        {
                                            pickerPOC.Items.Add("Private Pay");
                                        }
                                        else if (itemP.name.Equals("va"))
                                        {
                                            pickerPOC.Items.Add("VA");
                                        }
                                        else if (itemP.name.Equals("workcomp"))
                                        {
                                            pickerPOC.Items.Add("Work Comp");
                                        }
                                        else if (itemP.name.Equals("community"))
                                        {
                                            pickerPOC.Items.Add("Facility");
                                        }
                                        else if (itemP.name.Equals("Service Contract"))
                                        {
                                            pickerPOC.Items.Add("Service Contract");
                                        }
                                        else
                                        {
                                            pickerPOC.Items.Add(itemP.name.ToUpper());
                                        }
                                    }

                                    // Stored so the picker handlers can turn a selected index into
                                    // ids and rates.
                                    callT = item.callTypes.ToList();
                                    pocList = item.poc.ToList();
                                    // Names are added in the same order as callT, keeping picker
                                    // index and list index equal.
                                    foreach (var calls in item.callTypes)
                                    {
                                        pickerCallT.Items.Add(calls.name);
                                    }
                                }
                                else
                                {
                                    await DisplayAlert("Message", "To create a shift, call type and plan of care needs to be defined, please create them from Garsania agency dashboard", "Ok");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors while filling the form are logged here, and the method
                            // carries on to hide the overlay.
                            Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
                            {
                                {"User Email", Utils.Settings.Email },
                                {"Exception Code " , ex.StackTrace },
                                {"Exception Message " , ex.Message }
                            });
                        }
                    }
                    else if (responseObj.responseCode.Equals("104"))
                    {
                        // With "104" nothing can be scheduled, so after the alert the page is
                        // popped off the navigation stack.
                        await DisplayAlert("Message", "To create a shift, call type and plan of care needs to be defined, please create them from Garsania agency dashboard", "Ok");
                        await Navigation.PopAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                    {"User Email", Utils.Settings.Email },
                    {"Exception Code " , ex.StackTrace },
                    {"Exception Message " , ex.Message },
                    {"Exception Function ", "getShiftDetails" }
                });

                // The overlay is hidden here and again below; both paths end with it hidden.
                overlay.IsVisible = false;
                indicator.IsVisible = false;
                loadingLabel.IsVisible = false;
            }

            overlay.IsVisible = false;
            indicator.IsVisible = false;
            loadingLabel.IsVisible = false;
        }

        /// <summary>
        /// Maps the selected plan-of-care index to its id. With no selection SelectedIndex is -1,
        /// the list lookup throws and is logged, and pocId keeps its previous value.
        /// </summary>
        private void pocIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int selectedIndex = ((Picker)sender).SelectedIndex;
                pocId = pocList[selectedIndex].id;
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                    {"User Email", Utils.Settings.Email },
                    {"Exception ", ex.StackTrace },
                    {"Exception Message", ex.Message },
                    {"Exception Function ", "pocIndexChanged" }
                });
            }
        }

        /// <summary>
        /// Copies the chosen call type's rates and ids into the fields and shows the rate rows. A
        /// -1 index throws, is logged and leaves the previous values.
        /// </summary>
        private void Handle_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int selectedIndex = ((Picker)sender).SelectedIndex;

                string billRate = callT[selectedIndex].billRate;
                string payRate = callT[selectedIndex].payRate;
                callTypeId = callT[selectedIndex].id;
                mgmtRateID = callT[selectedIndex].mgmtRateId;
                mgmtPayId = callT[selectedIndex].mgmtPayrollId;

                this.billRate.IsVisible = true;
                this.payRate.IsVisible = true;
                // The label text is what CallWSCopyShift sends as billRate and payRate, so the
                // displayed rate is the submitted rate.
                lblBillR.Text = billRate;
                lblPayR.Text = payRate;
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                    {"User Email", Utils.Settings.Email },
                    {"Exception ", ex.StackTrace },
                    {"Exception Message", ex.Message },
                    {"Exception Function ", "Handle_SelectedIndexChanged" }
                });
            }
        }

        /// <summary>
        /// Validates the form in a fixed order and shows an alert for the first failing check:
        /// start not in the past, start not after end, start and end times not equal, plan of care
        /// chosen, call type chosen.
        /// </summary>
        private async void ChangeShift(object sender, EventArgs e)
        {
            try
            {
                // Start and end are rebuilt from their date and time pickers; a parse failure
                // lands in the catch and is only logged.
                DateTime startDate = DateTime.Parse(startDatePicker.Date.ToString("MM-dd-yyyy") + " " + startTimePicker.Time.ToString());

                DateTime endDate = DateTime.Parse(endDatePicker.Date.ToString("MM-dd-yyyy") + " " + endTimePicker.Time.ToString());


                // The current time is formatted to the minute and reparsed, so the comparison is
                // against the current time rebuilt through that string rather than DateTime.Now;
                // starting in the past is rejected here.
                if (startDate < DateTime.Parse(DateTime.Now.ToString("MM-dd-yyyy HH:mm")))
                {
                    await DisplayAlert("Alert", "Shift Start Date/Time should be a future Date/Time", "Ok");
                    return;
                }
                else if (startDate > endDate)
                {
                    await DisplayAlert("Alert", "Shift Start Date/Time should be less than Shift End Date/Time", "Ok");
                    return;
                }
                // Each time is formatted with its picker's own Format, so a Format of "hh:mm tt"
                // turns 14:30 into "02:30 PM". These strings, not the TimeSpans, go into the
                // request.
                String startTime = DateTime.Today.Add(startTimePicker.Time).ToString(startTimePicker.Format);
                String endTime = DateTime.Today.Add(endTimePicker.Time).ToString(endTimePicker.Format);
                // Only the time strings are compared, so 09:00 to 09:00 on the next day is
                // rejected as well.
                if (startTime.Equals(endTime))
                {
                    await DisplayAlert("Alert", "Start and end time should not be same", "Ok");
                    return;
                }
                else if (String.IsNullOrWhiteSpace(pocId))
                {
                    await DisplayAlert("Alert", "Please select Plan of care", "Ok");
                    return;
                }
                else if (String.IsNullOrWhiteSpace(callTypeId))
                {
                    await DisplayAlert("Alert", "Please select call type", "Ok");
                    return;
                }
                // Reached only after every check passes.
                await CallWSCopyShift(startTime, endTime);
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                    {"User Email", Utils.Settings.Email },
                    {"Exception ", ex.StackTrace },
                    {"Exception Message", ex.Message },
                    {"Exception Function ", "ChangeShift" }
                });
            }
        }

        /// <summary>
        /// Posts the new shift with the client, the caregiver, the dates, the call type, the rates
        /// and the plan of care, then reports the service's result to the user.
        /// </summary>
        private async Task CallWSCopyShift(String sTime, String eTime)
        {
            try
            {
                overlay.IsVisible = true;
                indicator.IsVisible = true;
                loadingLabel.IsVisible = true;
                using (HttpClient client = new HttpClient())
                {
                    JObject jObject = new JObject();
                    jObject.Add("uuid", clientUUID);
                    jObject.Add("clientLocationId", Home.SwitchAgency.agencyData[Utils.Settings.indexOfClient].ClientLocationId);
                    jObject.Add("loginUUID", Utils.Settings.EmployeUUID);
                    // Date parts come from the pickers, and the time parts come from the formatted
                    // strings made by ChangeShift.
                    jObject.Add("startDate", startDatePicker.Date.ToString("MM-dd-yyyy") + " " + sTime);
                    jObject.Add("endDate", endDatePicker.Date.ToString("MM-dd-yyyy") + " " + eTime);
                    // StyleId holds either the last shift's caregiver or the one picked in
                    // Handle_ItemSelected; it stays empty if neither set it.
                    jObject.Add("caregiverUUID", lblCGName.StyleId);
                    jObject.Add("callTypeId", callTypeId);
                    jObject.Add("billRate", lblBillR.Text);
                    jObject.Add("payRate", lblPayR.Text);
                    jObject.Add("mgmtRateId", mgmtRateID);
                    jObject.Add("mgmtPayrollId", mgmtPayId);
                    jObject.Add("carePlanId", pocId);
                    jObject.Add("jwtToken", Utils.Settings.SessionId);

                    var response = await client.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/NotesShiftWS/addClientShiftForNotes", new StringContent(jObject.ToString(), Encoding.UTF8, "application/json"));
                    response.EnsureSuccessStatusCode();
                    var values = await response.Content.ReadAsStringAsync();
                    var responseObj = JsonConvert.DeserializeObject<Models.Response.GetShiftDetails>(values);

                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS", new Segment.Model.Properties
                    {
                        {"User Email", Utils.Settings.Email },
                        {"Response Code " , responseObj.responseCode },
                        {"Response Message " , responseObj.responseMessage },
                        {"WS ", "NotesShiftWS/addClientShiftForNotes" }
                    });

                    // The overlay is hidden before the awaited alerts, so the result is not read
                    // through the loading screen.
                    overlay.IsVisible = false;
                    indicator.IsVisible = false;
                    loadingLabel.IsVisible = false;


                    // "102" means created, "109" means the caregiver is busy at that time, and any
                    // other code gets the generic failure alert. The page stays open in each case.
                    if (responseObj.responseCode.Equals("102"))
                    {
                        // The start is rebuilt from the pickers and shown in 12-hour form, so
                        // 14:30 appears as "02:30 PM".
                        await DisplayAlert("Message", "You have successfully created a shift for " + strClientName + " with " + lblCGName.Text + " starting from " + DateTime.Parse(startDatePicker.Date.ToString("MM-dd-yyyy") + " " + startTimePicker.Time.ToString()).ToString("hh:mm tt") + ".", "Ok");
                    }
                    else if (responseObj.responseCode.Equals("109"))
                    {
                        await DisplayAlert("Alert", "Caregiver is not available for the selected shift timings. Please change the shift time or the caregiver.", "Ok");
                    }
                    else
                    {
                        await DisplayAlert("Alert", "Data not saved, please try again later", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                // Network, HTTP-status and parse errors are logged only, with no alert shown.
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                    {"User Email", Utils.Settings.Email },
                    {"Exception Code " , ex.StackTrace },
                    {"Exception Message " , ex.Message },
                    {"Exception Function ", "CallWSCopyShift" }
                });

                overlay.IsVisible = false;
                indicator.IsVisible = false;
                loadingLabel.IsVisible = false;
            }
        }

        /// <summary>
        /// Filters the caregiver list by a case-insensitive substring of Name; empty or whitespace
        /// text restores the full shared list. Where is lazy, so the filter runs when cgList
        /// enumerates it.
        /// </summary>
        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            var filter = (Entry)sender;
            if (String.IsNullOrWhiteSpace(filter.Text))
            {
                cgList.ItemsSource = ChangeCG.list_CG;
            }
            else
            {
                cgList.ItemsSource = ChangeCG.list_CG.Where(o => o.Name.ToLower().Contains(filter.Text.ToLower()));
            }
        }

        /// <summary>
        /// Puts the chosen caregiver's name and uuid on the label used by CallWSCopyShift and hides
        /// the list. If the selection is cleared, SelectedItem is null, the member access throws,
        /// and the error is logged.
        /// </summary>
        private void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var selectedItem = (ChangeCG.CGList)e.SelectedItem;

                lblCGName.Text = selectedItem.Name;
                lblCGName.StyleId = selectedItem.uuid;
                clientList.IsVisible = false;
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                    {"User Email", Utils.Settings.Email },
                    {"Exception Code " , ex.StackTrace },
                    {"Exception Message " , ex.Message }
                });
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            // Replaces the whole MainPage, dropping the current navigation stack.
            Application.Current.MainPage = new Home.profileHome();
        }

        private void ClickNotifications(object sender, EventArgs e)
        {
            // Pushes the notifications page on top of this one without awaiting the push.
            Navigation.PushAsync(new Notifications.Notification_Form());
        }
    }
}
