/*
 * Lets agency staff record a manual clock-in or clock-out, with a reason, for the shift at
 * Settings.indexOfClientForShifts in the Client_ShiftDetails arrays. When the page appears it asks
 * the server for that shift's check-in status, and the reply sets the button label, the title, the
 * pickers and the stored check-in id. The save handler reads the button label to choose between
 * the check-in post and the check-out post. Both posts send the picker date and time, the chosen
 * reason and the coordinates in Settings. The status call must succeed before a clock-out so that
 * strCheckInId holds the id the check-out post sends; every call toggles the same loading
 * indicator and reports failures to Segment analytics.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using QualaVio.Utils;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Schedulars
{
    public partial class AgencyClockInOut : ContentPage
    {
        /// <summary>
        /// Builds the view only: selectedClientId stays empty, and the shift date, shift time and
        /// reason list that the other constructor loads are not set here.
        /// </summary>
        public AgencyClockInOut()
        {
            InitializeComponent();
        }

        /// <summary>
        /// State shared by the handlers. selectedClientId is sent as careClientUUID on clock-in.
        /// strReason is filled from the picker or the free-text box and is sent with either post.
        /// strCheckInId comes from the status call and is sent on clock-out.
        /// </summary>
        string selectedClientId = "";
        string strReason = "";
        string strCheckInId = "";

        protected override async void OnAppearing()
        {
            try
            {
                // Started without being awaited, so the location start on the next line runs while
                // the status request is still pending, and the status reply updates the page
                // whenever it arrives.
                CallServiceCheckedIn();
                // Paired with Stop_ClockInLocation in OnDisappearing, so location tracking runs
                // only while this page is shown.
                DependencyService.Get<IMyLocation>().Start_ClockInLocation(); 
            }
            catch (Exception es)
            {
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                DependencyService.Get<IMyLocation>().Stop_ClockInLocation(); 
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills the pickers from the selected shift's start and loads the fixed reason list. The
        /// Client_ShiftDetails arrays must already hold an entry at
        /// Settings.indexOfClientForShifts; a missing entry or an unparsable date throws out of the
        /// constructor.
        /// </summary>
        public AgencyClockInOut(string selectedClientId)
        {
            this.selectedClientId = selectedClientId;
            InitializeComponent();
            Segment.Analytics.Client.Screen(Settings.MobilePhone, "Agency Clock-In/Out Screen", new Segment.Model.Properties().Add("type", "QualaVio App"));
            // Taking the Date part drops the time part, so the date picker
            // gets midnight of the shift start day.
            startDatePicker.Date = DateTime.Parse(Client_ShiftDetails.startTimeDate[Settings.indexOfClientForShifts]).Date;
            // Formatting to HH:mm and parsing back keeps only hours and minutes: a start of
            // 14:45:30 gives a TimeSpan of 14:45:00.
            startTimePicker.Time = TimeSpan.Parse(DateTime.Parse(Client_ShiftDetails.startTimeDate[Settings.indexOfClientForShifts]).ToString("HH:mm"));
            TimeSpan endTimeMinimum = TimeSpan.Parse(DateTime.Parse(Client_ShiftDetails.endTimeDate[Settings.indexOfClientForShifts]).ToString("HH:mm"));
            List<string> reasons = new List<string>();
            reasons.Add("No Wifi or Internet Signal Available");
            reasons.Add("Mobile Battery Down");
            reasons.Add("Lost Mobile Phone");
            // Handle_SelectedIndexChanged compares against this exact text to show the free-text
            // box, so both places must use the same string.
            reasons.Add("Others");
            reasonPicker.ItemsSource = reasons;
        }

        void Handle_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Picker picker = (Picker)sender;
                if (picker.SelectedItem.Equals("Others"))
                {
                    otherReason.IsVisible = true;
                }
                else
                {
                    otherReason.IsVisible = false;
                    // Clearing the box matters because SaveClicked lets any non-blank otherReason
                    // text override the picked reason.
                    otherReason.Text = "";
                }
                // If nothing is selected, SelectedItem is null and the comparison above throws, so
                // the catch leaves strReason at its previous value.
                strReason = picker.SelectedItem.ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works out the reason first, then posts a check-in or a check-out depending on the
        /// current button label.
        /// </summary>
        async void SaveClicked(object sender, EventArgs es)
        {
            try
            {
                // Typed text wins over the picker: with 'Others' picked and 'Phone left at home'
                // typed, strReason becomes the typed text.
                if (!String.IsNullOrWhiteSpace(otherReason.Text))
                {
                    strReason = otherReason.Text;
                }
                if (String.IsNullOrWhiteSpace(strReason))
                {
                    await DisplayAlert("Alert", "Please select a reason", "Ok");
                    return;
                }
                // The button label is the mode flag set by CallServiceCheckedIn and
                // CallServiceClockInDone. Any label other than exactly 'Caregiver Clock-In' leads
                // to a clock-out, so these strings must be changed together.
                if (btnClockInOut.Text.Equals("Caregiver Clock-In"))
                {
                    await CallServiceClockInDone();
                    return;
                }
                await CallServiceFinalClockOut();
            }
            catch (Exception)
            {
            }
        }

        public async Task CallServiceCheckedIn()
        {
            try
            {
                // Shows the loading indicator; both the success path and the catch hide it again.
                indicatorLayout.IsVisible = true;
                actIndicator2.IsRunning = true;
                actIndicator2.IsVisible = true;
                using (HttpClient cl = new HttpClient())
                {
                    // Identifies the shift by caregiver, client location and appointment, all
                    // taken at the same index the constructor used.
                    var content = new FormUrlEncodedContent(new[]{
                            new KeyValuePair<string, string>("employeeId",Client_ShiftDetails.strCaregiverId[Settings.indexOfClientForShifts]),
                            new KeyValuePair<string, string>("sessionId",Settings.SessionId),
                            new KeyValuePair<string, string>("clientLocationId",Client_ShiftDetails.clientLocationId[Settings.indexOfClientForShifts]),
                            new KeyValuePair<string, string>("appointmentId",Client_ShiftDetails.strAppointmentId[Settings.indexOfClientForShifts])  });
                    var response = await cl.PostAsync("https://api.clockservice.example/WebServices-0.0.1-SNAPSHOT/api/PatientCheckIn/isCheckedIn", content);
                    // A non-success HTTP status throws here, so the catch hides the indicator and
                    // tracks the exception without changing the button or the title.
                    response.EnsureSuccessStatusCode();
                    string result = await response.Content.ReadAsStringAsync();
                    // The reply's ResponseCode, checkInTime, checkOutTime and checkInId drive the
                    // branches below. A null ResponseCode makes the next line throw into the
                    // catch.
                    var jsonObject = JsonConvert.DeserializeObject<ResponseGetClockInOutStatus>(result);
                    string responseCode = jsonObject.ResponseCode;
                    // Only codes 102 and 104 change the page; any other code just hides the
                    // indicator.
                    if (responseCode.Equals("102"))
                    {
                        // When a check-out time is already present, nothing on the page changes.
                        if (String.IsNullOrWhiteSpace(jsonObject.checkOutTime))
                        {
                            if (!String.IsNullOrWhiteSpace(jsonObject.checkInTime))
                            {
                                // Checked in but not checked out: the page switches to clock-out
                                // mode and the pickers move to the scheduled end, so the default
                                // check-out time is the end of the shift.
                                btnClockInOut.Text = "Caregiver Clock-Out";
                                btnClockInOut.TextColor = Color.White;
                                Title = "Caregiver Clock-Out";
                                startDatePicker.Date = DateTime.Parse(Client_ShiftDetails.endTimeDate[Settings.indexOfClientForShifts]).Date;
                                startTimePicker.Time = TimeSpan.Parse(DateTime.Parse(Client_ShiftDetails.endTimeDate[Settings.indexOfClientForShifts]).ToString("HH:mm"));
                            }
                            else if (String.IsNullOrWhiteSpace(jsonObject.checkInTime))
                            {
                                Title = "Caregiver Clock-In";
                                btnClockInOut.TextColor = Color.White;
                                btnClockInOut.Text = "Caregiver Clock-In";
                            }
                            // Kept for CallServiceFinalClockOut. If the reply carries no id, the
                            // earlier value, which starts empty, stays in place.
                            if (!String.IsNullOrWhiteSpace(jsonObject.checkInId))
                            {
                                strCheckInId = jsonObject.checkInId;
                            }
                        }
                    }
                    else if (responseCode.Equals("104"))
                    {
                        // Here only the button changes; the title and the pickers keep their
                        // current values.
                        if (String.IsNullOrWhiteSpace(jsonObject.checkInTime))
                        {
                            btnClockInOut.Text = "Caregiver Clock-In";
                            btnClockInOut.TextColor = Color.White;
                        }
                    }
                    indicatorLayout.IsVisible = false;
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                }
            }
            catch (Exception es)
            {
                indicatorLayout.IsVisible = false;
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("Exception ", es.StackTrace).Add("Exception Message ", es.Message).Add("Exception Class ", "AgencyClockInOut"));
            }
        }

        public async Task CallServiceClockInDone()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                actIndicator2.IsRunning = true;
                actIndicator2.IsVisible = true;
                // Connectivity is checked first; without internet access the user gets an alert
                // and no request is sent.
                NetworkAccess acc = Connectivity.NetworkAccess;
                if (acc.Equals(NetworkAccess.Internet))
                {
                    using (HttpClient cl = new HttpClient())
                    {
                        // The date comes out as yyyy-MM-dd, then a space, then the TimeSpan's
                        // default hh:mm:ss form, then '.000'; a picker time of 9:30 ends the
                        // string with '09:30:00.000'.
                        string checkInTime = startDatePicker.Date.ToString("yyyy-MM-dd") + " " + startTimePicker.Time.ToString() + ".000";
                        FormUrlEncodedContent content;
                        string url;
                        // patientId carries the caregiver id from strCaregiverId, clockInOverRule
                        // is sent empty and checkedBy is the fixed value 'Notes'.
                        content = new FormUrlEncodedContent(new[]{
                            new KeyValuePair<string, string>("inLatitude",Settings.Latitute),
                            new KeyValuePair<string, string>("inLongitude",Settings.Longitute),
                            new KeyValuePair<string, string>("sessionId",Settings.SessionId),
                            new KeyValuePair<string, string>("patientId",Client_ShiftDetails.strCaregiverId[Settings.indexOfClientForShifts]),
                            new KeyValuePair<string, string>("clockInReason",strReason),
                            new KeyValuePair<string, string>("clientLocationId",Client_ShiftDetails.clientLocationId[Settings.indexOfClientForShifts]),
                            new KeyValuePair<string, string>("checkInTime",checkInTime),
                            new KeyValuePair<string, string>("appointmentId",Client_ShiftDetails.strAppointmentId[Settings.indexOfClientForShifts]),
                            new KeyValuePair<string, string>("careClientUUID",selectedClientId),
                            new KeyValuePair<string, string>("checkedBy","Notes"),
                            new KeyValuePair<string, string>("agencyUUID",Settings.EmployeUUID),
                            new KeyValuePair<string, string>("clockInOverRule","")});
                        url = "PatientCheckIn/checkIn";
                        string result = null;
                        ResponseGetClockInOutStatus jsonObject = null;
                        // Request, HTTP status and parse failures in this block are tracked as
                        // 'Clock in Failed' with no alert to the user. Control then falls through
                        // and hides the indicator.
                        try
                        {
                            var response = await cl.PostAsync("https://api.clockservice.example/WebServices-0.0.1-SNAPSHOT/api/" + url, content);
                            response.EnsureSuccessStatusCode();
                            result = await response.Content.ReadAsStringAsync();
                            jsonObject = JsonConvert.DeserializeObject<ResponseGetClockInOutStatus>(result);
                            if (jsonObject.ResponseCode.Equals("102"))
                            {
                                Segment.Analytics.Client.Track(Settings.MobilePhone, "Clock in successfully", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("AppointmentId", Client_ShiftDetails.strAppointmentId[Settings.indexOfClientForShifts]).Add("Client Location Id", Client_ShiftDetails.clientLocationId[Settings.indexOfClientForShifts]));
                                // Refreshing the status after a check-in loads strCheckInId and
                                // moves the pickers to the shift end, which a later clock-out on
                                // this page relies on.
                                await CallServiceCheckedIn();
                                await DisplayAlert("Message", "Clock in successful", "Ok");
                                // Set again after the refresh so the page is in clock-out mode
                                // even if the status reply did not switch it.
                                btnClockInOut.Text = "Caregiver Clock-Out";
                                btnClockInOut.TextColor = Color.White;
                            }
                            else
                            {
                                await DisplayAlert("Message", "Server is down please try again.", "Ok");
                                Segment.Analytics.Client.Track(Settings.MobilePhone, "Server is down clock in Failed", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Appointment Id", Client_ShiftDetails.strAppointmentId[Settings.indexOfClientForShifts]).Add("Response Message", jsonObject.ResponseMessage).Add("Response Code", jsonObject.ResponseCode).Add("Response", result).Add("Client Location Id", Client_ShiftDetails.clientLocationId[Settings.indexOfClientForShifts]));
                            }
                            result = null;
                            jsonObject = null;
                        }
                        catch (Exception es)
                        {
                            Segment.Analytics.Client.Track(Settings.MobilePhone, "Clock in Failed", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Appointment Id", Client_ShiftDetails.strAppointmentId[Settings.indexOfClientForShifts]).Add("Exception", es.StackTrace).Add("Exception Message", es.Message).Add("Client Location Id", Client_ShiftDetails.clientLocationId[Settings.indexOfClientForShifts]));
                        }
                    }
                }
                else
                {
                    await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                }
                // Reached after the online branch, the offline branch and the inner catch alike.
                indicatorLayout.IsVisible = false;
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
            }
            catch (Exception es)
            {
                indicatorLayout.IsVisible = false;
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("Exception ", es.StackTrace).Add("Exception Message ", es.Message).Add("Exception Class ", "AgencyClockInOut"));
            }
        }

        /// <summary>
        /// Reply shape for check-out. Json.NET matches JSON property names case-insensitively by
        /// default, so these lower-case properties bind to the reply's code and message.
        /// </summary>
        public class JsonResponseClockOut
        {
            public string responseCode
            {
                get;
                set;
            }
            public string responseMessage
            {
                get;
                set;
            }
        }

        public async Task CallServiceFinalClockOut()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                actIndicator2.IsRunning = true;
                actIndicator2.IsVisible = true;
                // Uses the same format as the check-in time. Once the status call has switched the
                // page to clock-out mode, the pickers default to the shift's scheduled end.
                string checkOutTime = startDatePicker.Date.ToString("yyyy-MM-dd") + " " + startTimePicker.Time.ToString() + ".000";
                NetworkAccess acc = Connectivity.NetworkAccess;
                if (acc.Equals(NetworkAccess.Internet))
                {
                    using (HttpClient cl = new HttpClient())
                    {
                        // strCheckInId ties this check-out to the earlier check-in; it is empty
                        // unless CallServiceCheckedIn received an id.
                        var content = new FormUrlEncodedContent(new[]{
                            new KeyValuePair<string, string>("sessionId",Settings.SessionId),
                            new KeyValuePair<string, string>("appointmentId",Client_ShiftDetails.strAppointmentId[Settings.indexOfClientForShifts]),
                            new KeyValuePair<string, string>("checkInId",strCheckInId),
                            new KeyValuePair<string, string>("outLatitude",Settings.Latitute),
                            new KeyValuePair<string, string>("outLongitude",Settings.Longitute),
                            new KeyValuePair<string, string>("clientLocationId",Client_ShiftDetails.clientLocationId[Settings.indexOfClientForShifts]),
                            new KeyValuePair<string, string>("checkOutTime",checkOutTime),
                            new KeyValuePair<string, string>("checkedBy","Notes"),
                            new KeyValuePair<string, string>("agencyUUID",Settings.EmployeUUID),
                            new KeyValuePair<string, string>("caregiverUUID",Client_ShiftDetails.strCaregiverId[Settings.indexOfClientForShifts]),
                            new KeyValuePair<string, string>("clockOutOverRule",""),
                            new KeyValuePair<string, string>("clockOutReason",strReason)});
                        var response = await cl.PostAsync("https://api.clockservice.example/WebServices-0.0.1-SNAPSHOT/api/PatientCheckIn/checkOut", content);
                        // A non-success status throws to the outer catch, which hides the
                        // indicator and tracks the exception without an alert.
                        response.EnsureSuccessStatusCode();
                        string result = await response.Content.ReadAsStringAsync();
                        var res = JsonConvert.DeserializeObject<JsonResponseClockOut>(result);
                        string responseCode = res.responseCode;
                        if (responseCode.Equals("102"))
                        {
                            await DisplayAlert("Message", "Clock out successful", "Ok");
                            Segment.Analytics.Client.Track(Settings.MobilePhone, "ClockOut Successfully", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Appointment Id", Client_ShiftDetails.strAppointmentId[Settings.indexOfClientForShifts]).Add("Response Message", res.responseMessage).Add("Response Code", res.responseCode).Add("Client Location Id", Client_ShiftDetails.clientLocationId[Settings.indexOfClientForShifts]));
                            // The page is left only on success; location tracking then stops in
                            // OnDisappearing.
                            await Navigation.PopAsync();
                        }
                        else if (responseCode.Equals("104"))
                        {
                            // The user stays on the page and can save again with the same reason
                            // and time.
                            await DisplayAlert("Message", "Clock out failed, please try again later.", "Ok");
                            Segment.Analytics.Client.Track(Settings.MobilePhone, "Clock out failed", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Response Message", res.responseMessage).Add("Response Code", res.responseCode).Add("Appointment Id", Client_ShiftDetails.strAppointmentId[Settings.indexOfClientForShifts]).Add("Client Location Id", Client_ShiftDetails.clientLocationId[Settings.indexOfClientForShifts]));
                        }
                        else
                        {
                            // Any other code is only tracked; the user sees no alert and stays on
                            // the page.
                            Segment.Analytics.Client.Track(Settings.MobilePhone, "Clock out failed", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Appointment Id", Client_ShiftDetails.strAppointmentId[Settings.indexOfClientForShifts]).Add("Response Message", res.responseMessage).Add("Response Code", res.responseCode).Add("Client Location Id", Client_ShiftDetails.clientLocationId[Settings.indexOfClientForShifts]));
                        }
                    }
                }
                else
                {
                    await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                }
                indicatorLayout.IsVisible = false;
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
            }
            catch (Exception es)
            {
                // Reached on connection failures, non-success statuses, unparsable replies or a
                // missing code. The indicator is hidden and the exception is tracked without
                // telling the user.
                indicatorLayout.IsVisible = false;
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("Exception ", es.StackTrace).Add("Exception Message ", es.Message).Add("Exception Class ", "AgencyClockInOut"));
            }
        }
    }
}
