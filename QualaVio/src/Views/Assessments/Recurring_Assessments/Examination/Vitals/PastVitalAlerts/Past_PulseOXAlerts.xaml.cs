/*
 * Loads a client's past pulse-ox alert settings from a web service and shows each returned record
 * as a bordered card of label and value rows. The constructor stores the client index and starts
 * GetPastAlertsHistory without awaiting it. The index picks the client UUID from Date_Shifts, and
 * the request also carries a fixed module name and the signed-in employee UUID from
 * Utils.Settings. Successful loads, not-found replies and exceptions are reported to Segment
 * analytics. A not-found status, any other failed status, or an exception shows an alert and then
 * pops the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using QualaVio.Models.Response;
using QualaVio.Views.Home;
using System.Net;
using System.Text;
using Segment;
using Segment.Model;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals.PastVitalAlerts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Past_PulseOXAlerts : ContentPage
    {
        /// <summary>
        /// Position of this page's client in Date_Shifts.careClientuuid; it is read only when the
        /// request body is built.
        /// </summary>
        int clientIndex;

        public Past_PulseOXAlerts(int clientIndex)
        {
            this.clientIndex = clientIndex;
            // This must run before the load starts, because GetPastAlertsHistory sets overlay at
            // once and later fills PastNotesList, and both come from the XAML.
            InitializeComponent();

            // The task is not awaited, so the constructor returns once the load reaches its first
            // await, and the rest of the method runs when the request completes.
            GetPastAlertsHistory();
        }

        /// <summary>
        /// Posts the request and then branches on the HTTP status. Success rebuilds PastNotesList
        /// from the parsed list. A 404 or any other failure alerts and pops the page. Any exception
        /// thrown in the try is handled by the catch.
        /// </summary>
        async Task GetPastAlertsHistory()
        {
            try
            {
                // Set before the first await so it covers the page while the request is in flight.
                overlay.IsVisible = true;

                // The client is disposed when this block ends, after the response has been fully
                // handled.
                using (var client = new HttpClient())
                {
                    string mediaType = "application/json";

                    JObject jsonReq = new JObject();

                    jsonReq.Add("moduleName", "pulseox");
                    // If clientIndex is outside the collection's range, the lookup throws inside
                    // the try and ends on the catch path.
                    jsonReq.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    jsonReq.Add("loginUUID", Utils.Settings.EmployeUUID);

                    // ReqJson is a separately parsed object built from jsonReq. It is used only as
                    // an analytics property in the success and 404 branches.
                    JObject ReqJson = JObject.Parse(JsonConvert.SerializeObject(jsonReq));

                    // The body is jsonReq's JSON text encoded as UTF-8 with the application/json
                    // media type.
                    HttpResponseMessage response = await client.PostAsync("https://api.careservice.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api//PreviousNotesWS/getVitalsPreviousAlertValue", new StringContent(jsonReq.ToString(), Encoding.UTF8, mediaType));

                    if (response.IsSuccessStatusCode)
                    {
                        // Inside this branch the status is already a success code, so this call
                        // does not throw here.
                        response.EnsureSuccessStatusCode();
                        string result = await response.Content.ReadAsStringAsync();

                        // If the body cannot be read as JsonResponse_PastVitalAlerts,
                        // deserialization throws and the catch path runs.
                        JsonResponse_PastVitalAlerts parsed = JsonConvert.DeserializeObject<JsonResponse_PastVitalAlerts>(result);
                        var respCode = parsed.responseCode;

                        // Sends the response size and request JSON to analytics for every
                        // successful call. The returned data is not sent.
                        Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Properties() {
                                { "User Email", Utils.Settings.Email },
                                { "Response WS", "/PreviousNotesWS/getVitalsPreviousAlertValue"},
                                { "Request Status", response.StatusCode},
                                { "Response", result.Length},
                                { "Req Json", ReqJson},
                                });

                        // Cleared before filling so cards from an earlier load are not kept. An
                        // empty list leaves the container empty and shows no message.
                        PastNotesList.Children.Clear();
                        // Each record becomes one bordered frame; a null list makes this foreach
                        // throw, which lands in the catch with the overlay hidden, an alert shown
                        // and the page closed.
                        foreach (PastVitalAlertsList task in parsed.list)
                        {
                            // The outer card: flat, light-gray border, white fill, 10 units of
                            // inner padding and 5 of outer margin.
                            Frame mainFrame = new Frame
                            {
                                HasShadow = false,
                                Padding = 10,
                                BorderColor = Color.LightGray,
                                BackgroundColor = Color.White,
                                Margin = new Thickness(5),
                            };

                            Frame frame = mainFrame;

                            // Vertical column holding one row per non-blank field. A record whose
                            // four fields are all blank still yields an empty card.
                            StackLayout data = new StackLayout()
                            {
                                Orientation = StackOrientation.Vertical
                            };

                            // Each field gets a row only when it has non-whitespace text. Rows
                            // always appear in the same order: recorded on, recorded by, higher
                            // alert, lower alert.
                            if (!string.IsNullOrWhiteSpace(task.createdOn))
                            {
                                StackLayout stack = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };

                                // Every row pairs a bold size-18 caption with a size-16 value that
                                // is set 5 units to its right.
                                Label label = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded On: " ,
                                };

                                stack.Children.Add(label);

                                Label value = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = task.createdOn,
                                    Margin = new Thickness(5, 0, 0, 0),
                                };

                                stack.Children.Add(value);

                                data.Children.Add(stack);
                            }

                            if (!string.IsNullOrWhiteSpace(task.createdBy))
                            {
                                StackLayout stack = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };

                                Label label = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded By: ",
                                };

                                stack.Children.Add(label);

                                Label value = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = task.createdBy,
                                    Margin = new Thickness(5, 0, 0, 0),
                                };

                                stack.Children.Add(value);

                                data.Children.Add(stack);
                            }

                            // The Sys field is shown under the "Higher" caption.
                            if (!string.IsNullOrWhiteSpace(task.CreateAlertWhenPulseOxSys))
                            {
                                StackLayout stack = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };

                                Label label = new Label
                                {
                                    Text = "Alert When Pulse Ox Higher:",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,

                                };

                                stack.Children.Add(label);

                                Label Value = new Label
                                {
                                    Text = task.CreateAlertWhenPulseOxSys,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0),
                                };

                                stack.Children.Add(Value);

                                data.Children.Add(stack);

                            }

                            // The Dia field is shown under the "Lower" caption.
                            if (!string.IsNullOrWhiteSpace(task.CreateAlertWhenPulseOxDia))
                            {
                                StackLayout stack = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };

                                Label label = new Label
                                {
                                    Text = "Alert When Pulse Ox Lower:",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,

                                };

                                stack.Children.Add(label);

                                Label Value = new Label
                                {
                                    Text = task.CreateAlertWhenPulseOxDia,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0),
                                };

                                stack.Children.Add(Value);

                                data.Children.Add(stack);

                            }
                            
                            // Only the column is placed in the card. Each record therefore becomes
                            // exactly one child of PastNotesList.
                            frame.Content = data;
                            PastNotesList.Children.Add(frame);
                        }

                    }
                    else if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        // The alert is awaited, so tracking and navigation wait until the user
                        // dismisses it.
                        await DisplayAlert("Message", "Data not found", "Ok");

                        Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Properties() {
                                { "User Email", Utils.Settings.Email },
                                { "Response WS", "/PreviousNotesWS/getVitalsPreviousAlertValue"},
                                { "Request Status", response.StatusCode},
                                { "Req Json", ReqJson},
                                });

                        // Removes this page, returning the user to the previous one.
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // Other non-success statuses, such as server errors, show the same message
                        // as a 404 but are not sent to analytics.
                        await DisplayAlert("Message", "Data not found", "Ok");

                        await Navigation.PopAsync();
                    }
                    // Reached after the success branch and also after either failure branch has
                    // popped the page, so the overlay is cleared in all three cases.
                    overlay.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                // The overlay must be hidden here too, since an exception skips the line above;
                // the user is then told the load failed and the page is closed.
                overlay.IsVisible = false;

                await DisplayAlert("Message", "Unable to load data", "Ok");

                // Records the stack trace, the message and a fixed location label, so failures
                // from this page can be told apart from other pages' reports.
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties() {
                                        { "User Email", Utils.Settings.Email },
                                        { "Exception ", e.StackTrace },
                                        { "Exception Message ", e.Message },
                                        { "Exception Class", "Past_PulseOXAlerts/GetPastAlertsHistory" },
                                        { "Exception WS", "https://api.careservice.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api//PreviousNotesWS/getVitalsPreviousAlertValue" }
                                    });

                // As in the failure branches, the page is closed after the alert, whatever caused
                // the exception.
                await Navigation.PopAsync();
            }
        }
    }
}
