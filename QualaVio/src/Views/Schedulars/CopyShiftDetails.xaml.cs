/*
 * Shows a client's most recent shift and lets the user book the same shift again for today. The
 * constructor stores the client identifiers and starts getShiftDetails. That method posts the
 * client, location and login ids to a web service, turns each returned last-shift record into
 * labels grouped in rows, and keeps the records in lastShiftList. CallWSCopyShift, run from an
 * event handler, reads only the first of those records and posts it back with today's date as a
 * new shift. Both requests show the overlay, spinner and loading label while they run, and log the
 * response code and any exception to the analytics client.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Schedulars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CopyShiftDetails : ContentPage
    {
        string clientLName = "";
        /// <summary>
        /// Sent as the "uuid" field of both request bodies and passed on to ChangeShiftDetails.
        /// </summary>
        string clientUUID = "";
        /// <summary>
        /// Used in the confirmation message after a successful copy and passed on to
        /// ChangeShiftDetails.
        /// </summary>
        string strClientName = "";
        /// <summary>
        /// Filled by getShiftDetails from the service response and read by CallWSCopyShift, which
        /// uses only element 0. While it is empty, the copy request fails at that index and only
        /// the exception is logged.
        /// </summary>
        System.Collections.Generic.List<GetLastShiftList> lastShiftList = new System.Collections.Generic.List<GetLastShiftList>();
        /// <summary>
        /// Builds only the XAML: no data is loaded and the client fields stay empty strings.
        /// </summary>
        public CopyShiftDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The fields are set before InitializeComponent and the load call, because getShiftDetails
        /// reads clientUUID when it builds its request. The load's Task is not awaited, so the
        /// constructor returns and the page can be pushed while the request is still running; the
        /// method catches its own exceptions.
        /// </summary>
        public CopyShiftDetails(string strClientName, string clientUUID,string clientLName)
        {
            this.strClientName = strClientName;
            this.clientLName = clientLName;
            this.clientUUID = clientUUID;
            InitializeComponent();

            // Records a screen view in analytics, keyed by the stored phone number.
            Segment.Analytics.Client.Screen(Utils.Settings.MobilePhone, "Copy Shift Screen", new Segment.Model.Properties()
                                             .Add("type", "QualaVio App"));
            getShiftDetails();
        }

        /// <summary>
        /// Loads the last shift and fills the page. Response code "102" renders the records, "104"
        /// shows an alert and closes the page, and any other code shows a generic alert and leaves
        /// the page open. The spinner is hidden on every path except the early return after closing
        /// the page.
        /// </summary>
        private async System.Threading.Tasks.Task getShiftDetails()
        {
            try
            {
                overlay.IsVisible = true;
                indicator.IsVisible = true;
                loadingLabel.IsVisible = true;
                // A new HttpClient for this call, disposed when the using block ends, including
                // when an await inside it throws.
                using (var cl = new HttpClient())
                {
                    // get last shift data of client
                    JObject jObject = new JObject();
                    jObject.Add("uuid", clientUUID);
                    // Reads the location of the currently selected client from the shared agency
                    // list; an index outside that list throws and lands in the outer catch.
                    jObject.Add("clientLocationId", SwitchAgency.agencyData[(Settings.indexOfClient)].ClientLocationId);
                    jObject.Add("loginUUID", Settings.EmployeUUID);                 
                    var content = new StringContent(jObject.ToString(), Encoding.UTF8, "application/json");
                      var response = await cl.PostAsync("https://api.shiftnotes.example/WebServices-0.0.1-SNAPSHOT/api/NotesShiftWS/getClientLastShiftDetailForNotes",
                                                        content);
                    // Throws HttpRequestException for a non-success status, so a failed call skips
                    // all rendering and goes straight to the outer catch, which hides the spinner.
                    response.EnsureSuccessStatusCode();
                    // If the body deserializes to null, reading responseCode for the analytics
                    // call below throws, and the outer catch handles that too.
                    var model = JsonConvert.DeserializeObject<GetShiftDetails>(await response.Content.ReadAsStringAsync());
                    Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS", new Segment.Model.Properties()
                                             .Add("User Email", Settings.Email)
                                              .Add("Response Code ", model.responseCode)
                                              .Add("Response Message ", model.responseMessage)
                                             .Add("WS ", "NotesShiftWS/getClientLastShiftDetailForNotes"));
                    // Codes are compared as exact strings, so any other spelling of a code falls
                    // through to the generic alert.
                    if (model.responseCode.Equals("102"))
                    {
                        // This inner try keeps a rendering failure, such as a date that
                        // DateTime.Parse rejects, from reaching the outer catch. The failure is
                        // logged, the partly built rows are never attached, and the code after
                        // this block still hides the spinner.
                        try
                        {
                            // One horizontal row per field kind. The labels of every record are
                            // appended to these shared rows, so two records show side by side in
                            // each row rather than as separate blocks.
                            StackLayout POCStackLayout = new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal
                            };
                            StackLayout dateStackLayout = new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal
                            };
                            StackLayout timeStackLayout = new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal
                            };
                            StackLayout callTypeStackLayout = new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal
                            };
                            StackLayout billRateStackLayout = new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal
                            };
                            StackLayout payRateStackLayout = new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal
                            };

                            var data = model.dataList;

                            // Every entry of dataList is checked; one entry without details closes
                            // the page even if earlier entries were already turned into labels.
                            for (int l = 0; l < data.Length; l++)
                            {
                                var d = data[l];
                                if (d.lastShiftDetails != null)
                                {
                                    f1.IsVisible = true;
                                    lblSTimeDate.IsVisible = true;
                                    // Overwritten for each entry that has details, so after the
                                    // loop it holds the records of the last such entry, and
                                    // copying uses that list's first record.
                                    lastShiftList = d.lastShiftDetails.ToList();
                                    foreach (var j in d.lastShiftDetails)
                                    {
                                        // Each record with a caregiver overwrites cgName, so the
                                        // label ends up showing the last non-blank caregiver.
                                        if (!string.IsNullOrWhiteSpace(j.caregiver))
                                        {
                                            lblCgName.IsVisible = true;
                                            cgName.Text = j.caregiver;
                                        }

                                        // Dates and times are parsed with the device's current
                                        // culture and reformatted; for example, a startTime of
                                        // "21:30" shows as "Start Time: 09:30 PM". A value that
                                        // does not parse throws and stops the whole rendering.
                                        Label caregiverIdLabel = new Label
                                        {
                                            Text = "Start Date:" + " " + DateTime.Parse(j.startDate).ToString("MM-dd-yyyy"),
                                            TextColor = Color.FromHex("#21194c"),
                                            FontSize = 15
                                        };
                                        // The start date and start time share dateStackLayout,
                                        // while both end values go to timeStackLayout, so the rows
                                        // are split by start and end rather than by date and time.
                                        dateStackLayout.Children.Add(caregiverIdLabel);

                                        Label startTimeLabel = new Label()
                                        {
                                            Text = "Start Time:" + " " + DateTime.Parse(j.startTime).ToString("hh:mm tt"),
                                            TextColor = Color.FromHex("#21194c"),
                                            FontSize = 15
                                        };
                                        dateStackLayout.Children.Add(startTimeLabel);

                                        Label caregiverIdEndLabel = new Label
                                        {
                                            Text = "End Date:" + " " + DateTime.Parse(j.endDate).ToString("MM-dd-yyyy"),
                                            TextColor = Color.FromHex("#21194c"),
                                            FontSize = 15
                                        };
                                        timeStackLayout.Children.Add(caregiverIdEndLabel);

                                        Label endTime = new Label()
                                        {
                                            Text = "End Time:" + " " + DateTime.Parse(j.endTime).ToString("hh:mm tt"),
                                            TextColor = Color.FromHex("#21194c"),
                                            FontSize = 15
                                        };
                                        timeStackLayout.Children.Add(endTime);
                                        // Rows for optional fields appear only when the value is
                                        // non-blank, and their header label is made visible at the
                                        // same time.
                                        if (!string.IsNullOrWhiteSpace(j.poc))
                                        {

                                            lblPOC.IsVisible = true;
                                            // ClassId keeps the raw plan-of-care value, while Text
                                            // may be replaced by a display name below.
                                            Label location = new Label()
                                            {
                                                Text = j.poc,
                                                TextColor = Color.FromHex("#21194c"),
                                                FontSize = 15,
                                                ClassId = j.poc
                                            };
                                            // The comparisons are case-sensitive, so "ltci"
                                            // becomes "LTCI", but "LTCI" or any value not listed
                                            // keeps its raw text; "community" is shown as
                                            // "Facility".
                                            if (j.poc.Equals("ltci"))
                                            {
                                                location.Text = "LTCI";
                                            }
                                            else if (j.poc.Equals("medicaid"))
                                            {
                                                location.Text = "Medicaid";
                                            }
                                            else if (j.poc.Equals("medicare"))
                                            {
                                                location.Text = "Medicare Advantage";
                                            }
                                            else if (j.poc.Equals("privatepay"))
                                            {
                                                location.Text = "Private Pay";
                                            }
                                            else if (j.poc.Equals("va"))
                                            {
                                                location.Text = "VA";
                                            }
                                            else if (j.poc.Equals("workcomp"))
                                            {
                                                location.Text = "Work Comp";
                                            }
                                            else if (j.poc.Equals("community"))
                                            {
                                                location.Text = "Facility";
                                            }
                                            else if (j.poc.Equals("Service Contract"))
                                            {
                                                location.Text = "Service Contract";
                                            }
                                            POCStackLayout.Children.Add(location);
                                        }
                                        if (!string.IsNullOrWhiteSpace(j.callType))
                                        {
                                            lblCallType.IsVisible = true;
                                            Label ServiceLabel = new Label()
                                            {
                                                Text = j.callType,
                                                TextColor = Color.FromHex("#21194c"),
                                                FontSize = 15
                                            };
                                            callTypeStackLayout.Children.Add(ServiceLabel);
                                        }
                                        if (!string.IsNullOrWhiteSpace(j.billRate))
                                        {
                                            lblBillRate.IsVisible = true;
                                            Label billLabel = new Label()
                                            {
                                                Text = j.billRate,

                                                TextColor = Color.FromHex("#21194c"),
                                                FontSize = 15
                                            };
                                            billRateStackLayout.Children.Add(billLabel);
                                        }
                                        if (!string.IsNullOrWhiteSpace(j.payRate))
                                        {
                                            lblPayRate.IsVisible = true;
                                            Label payLabel = new Label()
                                            {

                                                Text = j.payRate,
                                                TextColor = Color.FromHex("#21194c"),
                                                FontSize = 15
                                            };
                                            payRateStackLayout.Children.Add(payLabel);
                                        }
                                    }
                                }
                                else
                                {
                                    // The alert is awaited before the pop, so the page leaves only
                                    // after the user dismisses it. The method then stops, since
                                    // the page has closed.
                                    await DisplayAlert("Message", "To create a shift, call type and plan of care needs to be defined, please create them from Garsania agency dashboard.", "Ok");
                                    await Navigation.PopAsync();
                                    return;
                                }
                            }
                            // Attached once, after every record is processed. Each call adds new
                            // rows without clearing the containers, so a second load would place
                            // another set below the first.
                            POCParentStack.Children.Add(POCStackLayout);
                            timeDateStack.Children.Add(dateStackLayout);
                            timeDateStack.Children.Add(timeStackLayout);
                            callTypeStack.Children.Add(callTypeStackLayout);
                            billRateStack.Children.Add(billRateStackLayout);
                            payRateStack.Children.Add(payRateStackLayout);
                            POCStackLayout = null;
                            dateStackLayout = null;
                            timeStackLayout = null;
                            callTypeStackLayout = null;
                            billRateStackLayout = null;
                            payRateStackLayout = null;
                        }
                        catch (Exception ex)
                        {
                            // Logs the stack trace and message only; the user sees no alert for a
                            // rendering failure.
                            Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                                                             .Add("User Email", Settings.Email)
                                                             .Add("Exception Code ", ex.StackTrace)
                                                             .Add("Exception Message ", ex.Message));
                        }
                    }

                    else if (model.responseCode.Equals("104"))
                    {
                        // Unlike the null-details case in the loop, this path goes on to hide the
                        // spinner after closing the page.
                        await DisplayAlert("Message", "To create a shift, call type and plan of care needs to be defined, please create them from Garsania agency dashboard", "Ok");
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // Any code other than "102" and "104" ends here, and the page stays open
                        // with its rows empty.
                        await DisplayAlert("Alert", "Data not saved, please try again later", "Ok");
                    }
                    overlay.IsVisible = false;
                    indicator.IsVisible = false;
                    loadingLabel.IsVisible = false;
                }
            }
            catch (Exception e)
            { 
                // Network errors, non-success statuses and failures before rendering arrive here;
                // the user gets no alert and only the spinner is hidden.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                                                 .Add("User Email", Settings.Email)
                                                 .Add("Exception Code ", e.StackTrace)
                                                 .Add("Exception Message ", e.Message)
                                                 .Add("Exception Function ", "getShiftDetails"));
                overlay.IsVisible = false;
                indicator.IsVisible = false;
                loadingLabel.IsVisible = false;
            }
        }
        /// <summary>
        /// Event handler that runs the copy request. It is async void, so the try keeps an
        /// exception from being rethrown on the UI synchronization context.
        /// </summary>
        async void CopyShiftClicked(object sender, EventArgs es)
        {
            try
            {
                await CallWSCopyShift();
            }
            catch (Exception e)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                                                 .Add("User Email", Settings.Email)
                                                 .Add("Exception Code ", e.StackTrace)
                                                 .Add("Exception Message ", e.Message)
                                                 .Add("Exception Function ", "CopyShiftClicked"));
            }
        }
        /// <summary>
        /// Books a new shift by copying the first record of lastShiftList onto today's date. Code
        /// "102" shows a confirmation with the client, caregiver and start time, "109" reports the
        /// caregiver as unavailable, and any other code shows a generic failure; the spinner is
        /// hidden on every path.
        /// </summary>
        async System.Threading.Tasks.Task CallWSCopyShift()
        {
            try
            {
                overlay.IsVisible = true;
                indicator.IsVisible = true;
                loadingLabel.IsVisible = true;
                using (var cl = new HttpClient())
                {
                    JObject jObject = new JObject();
                    jObject.Add("uuid", clientUUID);
                    jObject.Add("clientLocationId", SwitchAgency.agencyData[(Settings.indexOfClient)].ClientLocationId);
                    jObject.Add("loginUUID", QualaVio.Utils.Settings.EmployeUUID);
                    // The start is today's date formatted MM-dd-yyyy, a space, and the last
                    // shift's startTime string exactly as the service returned it. This line
                    // throws if lastShiftList is empty, and the catch logs that without telling
                    // the user.
                    jObject.Add("startDate", DateTime.Now.ToString("MM-dd-yyyy") + " " + lastShiftList[0].startTime);
                    // The end time is put on the same calendar day as the start, or on the next
                    // day for a shift that ended after midnight.
                    DateTime endDay = DateTime.Now;
                    DateTime sTime, eTime;
                    // Worked case: start "10:00 PM" and end "06:00 AM" give 06:00 < 22:00, so the
                    // end date moves to tomorrow, while start "09:00 AM" and end "05:00 PM" keep
                    // it today. If either time fails to parse, the end stays on today.
                    if (DateTime.TryParse(lastShiftList[0].startTime, out sTime) && DateTime.TryParse(lastShiftList[0].endTime, out eTime) && eTime.TimeOfDay < sTime.TimeOfDay)
                        endDay = endDay.AddDays(1);
                    jObject.Add("endDate", endDay.ToString("MM-dd-yyyy") + " " + lastShiftList[0].endTime);
                    jObject.Add("caregiverUUID", lastShiftList[0].caregiveruuid);
                    jObject.Add("callTypeId", lastShiftList[0].callTypeId);
                    jObject.Add("billRate", lastShiftList[0].billRate);
                    jObject.Add("payRate", lastShiftList[0].payRate);
                    jObject.Add("mgmtRateId", lastShiftList[0].MgmtRatesId);
                    jObject.Add("mgmtPayrollId", lastShiftList[0].MgmtPayrollId);
                    jObject.Add("carePlanId", lastShiftList[0].pocId);
                    // The session token travels in the JSON body, not in a request header.
                    jObject.Add("jwtToken", QualaVio.Utils.Settings.SessionId);
                    var content = new StringContent(jObject.ToString(), Encoding.UTF8, "application/json");
                    var response = await cl.PostAsync("https://api.shiftnotes.example/WebServices-0.0.1-SNAPSHOT/api/NotesShiftWS/addClientShiftForNotes",
                                                      content);
                    // A non-success status throws into the catch, so in that case the user sees no
                    // alert and only the spinner disappears.
                    response.EnsureSuccessStatusCode();
                    var model = JsonConvert.DeserializeObject<GetShiftDetails>(await response.Content.ReadAsStringAsync());
                    Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS", new Segment.Model.Properties()
                                                 .Add("User Email", Settings.Email)
                                                  .Add("Response Code ", model.responseCode)
                                                  .Add("Response Message ", model.responseMessage)
                                                 .Add("WS ", "NotesShiftWS/addClientShiftForNotes"));
                    if (model.responseCode.Equals("102"))
                    {
                        // Parsed again here only for display. A startTime the current culture
                        // cannot parse throws after the shift was already created, so the
                        // confirmation is skipped and only the exception is logged.
                        DateTime time = DateTime.Parse(lastShiftList[0].startTime);
                        await DisplayAlert("Message", "You have successfully created a shift for " + strClientName+" with "+ lastShiftList[0].caregiver + " starting from "+ time.ToString("hh:mm tt") + "." , "Ok");
                  
                    }
				     
					else if (model.responseCode.Equals("109"))
					{
						await DisplayAlert("Alert", "Caregiver is unavailable for given time.", "Ok");
					}
                    else
                    {
                        await DisplayAlert("Message", "Data not saved, please try again later", "Ok");
                    }
                    // Reached after whichever alert was shown is dismissed, since each
                    // DisplayAlert is awaited.
                    overlay.IsVisible = false;
                    indicator.IsVisible = false;
                    loadingLabel.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                // Hides the spinner before logging, so the page is usable again whichever step
                // failed.
                overlay.IsVisible = false;
                indicator.IsVisible = false;
                loadingLabel.IsVisible = false;
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                                                .Add("User Email", Settings.Email)
                                                .Add("Exception Code ", e.StackTrace)
                                                .Add("Exception Message ", e.Message)
                                                .Add("Exception Function ", "CallWSCopyShift"));
            }
        }
        /// <summary>
        /// Pushes ChangeShiftDetails with the client name and id only; clientLName is not passed
        /// on.
        /// </summary>
        async void ChangeShift(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new ChangeShiftDetails(strClientName,clientUUID));
            }
            catch (Exception es)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                                                 .Add("User Email", Settings.Email)
                                                 .Add("Exception Code ", es.StackTrace)
                                                 .Add("Exception Message ", es.Message)
                                                 .Add("Exception Function ", "ChangeShift"));
            }
        }

        /// <summary>
        /// Replaces the application's root page with profileHome, which discards the whole
        /// navigation stack instead of popping back.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Home.profileHome();
        }
        /// <summary>
        /// Pushes the notification form onto this page's navigation stack without awaiting the
        /// transition.
        /// </summary>
        void ClickNotifications(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Notifications.Notification_Form());
        }
    }

}
