/*
 * Fetches the stored pulse alert thresholds for one care client and shows each returned record as
 * a bordered card on the page. The constructor saves the client position and starts the load. The
 * load method builds a JSON request from that client's identifier and the logged-in employee,
 * posts it, and on success clears PastNotesList and adds one Frame per record. A 404 or any other
 * failure status shows a message and pops the page, while exceptions are sent to Segment analytics
 * instead. The overlay control is shown for the length of the request and hidden again on every
 * exit path.
 */
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals.PastVitalAlerts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Past_PulseAlerts : ContentPage
    {
        /// <summary>
        /// Position in Date_Shifts.careClientuuid that picks which client's alerts are requested;
        /// it is read once, when the request body is built.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// InitializeComponent must run before the load starts, because the load writes to overlay
        /// and PastNotesList, which exist only after the XAML is loaded. The load task is started
        /// without waiting, so the constructor returns before the request finishes.
        /// </summary>
        public Past_PulseAlerts(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            GetPastAlertsHistory();
        }

        /// <summary>
        /// Runs the whole request-and-render cycle; every exception is caught inside, so no failure
        /// reaches the caller.
        /// </summary>
        async Task GetPastAlertsHistory()
        {
            try
            {
                // Shown first so it covers the page during the network call; each status branch
                // and the catch block hide it again.
                overlay.IsVisible = true;
                using (var client = new System.Net.Http.HttpClient())
                {
                    var contentType = "application/json";
                    // The request body has three fields: the module name fixed to "pulse", the
                    // selected client's identifier and the employee identifier from Settings. An
                    // out-of-range clientIndex throws here and lands in the catch block before any
                    // request is sent.
                    var json = new Newtonsoft.Json.Linq.JObject();
                    json.Add("moduleName", "pulse");
                    json.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("loginUUID", Settings.EmployeUUID);
                    // The serialize-then-parse round trip yields a separate JObject that is used
                    // only as the "Req Json" value in analytics events; the body actually sent
                    // comes from json.ToString().
                    string model = Newtonsoft.Json.JsonConvert.SerializeObject(json);
                    var reqJson = JObject.Parse(model);
                    // A network failure makes PostAsync throw, which goes to the catch block
                    // rather than to any of the status branches below.
                    var response = await client.PostAsync("https://api.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getVitalsPreviousAlertValue", new StringContent(json.ToString(), Encoding.UTF8, contentType));
                    // Three outcomes: any 2xx status renders the list; 404 shows a message, logs
                    // the event and leaves the page; any other status shows the same message and
                    // leaves without logging.
                    if (response.IsSuccessStatusCode)
                    {
                        response.EnsureSuccessStatusCode();

                        var responseData = await response.Content.ReadAsStringAsync();
                        // If the body has no list, the foreach below throws after the page has
                        // already been cleared, and the catch block handles it.
                        var model2 = JsonConvert.DeserializeObject<JsonResponse_PastVitalAlerts>(responseData);
                        var res = model2.responseCode;
                        // Sends the response size and the request to analytics on every
                        // successful load.
                        Segment.Analytics.Client.Track(Settings.MobilePhone, "Response",
                            new Segment.Model.Properties {
                                { "User Email", Settings.Email },
                                { "Response WS", "/PreviousNotesWS/getVitalsPreviousAlertValue" },
                                { "Request Status", response.StatusCode },
                                { "Response", responseData.Length },
                                { "Req Json", reqJson }
                            }
                        );

                        // Clearing before the loop makes a repeated load replace the cards rather
                        // than append to them; an empty list leaves the page blank.
                        PastNotesList.Children.Clear();
                        // Each record becomes one Frame holding a vertical stack of up to four
                        // label rows in a fixed order: date, author, upper limit, lower limit.
                        foreach (var datalist in model2.list)
                        {
                            var borderFrame = new Frame
                            {
                                HasShadow = false,
                                Padding = 10,
                                BorderColor = Color.LightGray,
                                BackgroundColor = Color.White,
                                Margin = new Thickness(5)
                            };
                            var stackFrame = new StackLayout
                            {
                                Orientation = StackOrientation.Vertical
                            };

                            // Each row is added only when its field has visible text, so a null,
                            // empty or whitespace value drops that row. A record with all four
                            // fields empty still yields an empty bordered card.
                            if (!string.IsNullOrWhiteSpace(datalist.createdOn))
                            {
                                var stacktime = new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                var noteDate = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded On: "
                                };
                                stacktime.Children.Add(noteDate);

                                var noteDateLabel = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = datalist.createdOn,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                stacktime.Children.Add(noteDateLabel);
                                stackFrame.Children.Add(stacktime);

                            }

                            // The author row follows the same rule and is built the same way: a
                            // bold caption plus a value label indented 5 units, laid out
                            // horizontally.
                            if (!string.IsNullOrWhiteSpace(datalist.createdBy))
                            {
                                var stacktime2 = new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                var systole1 = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded By: "
                                };
                                stacktime2.Children.Add(systole1);

                                var systole1score = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = datalist.createdBy,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                stacktime2.Children.Add(systole1score);
                                stackFrame.Children.Add(stacktime2);


                            }

                            // CreateAlertWhenPulseSys is shown under the "Higher" caption and
                            // CreateAlertWhenPulseDia under "Lower", so swapping the two fields on
                            // the model would swap the captions on screen.
                            if (!string.IsNullOrWhiteSpace(datalist.CreateAlertWhenPulseSys))
                            {
                                var stacktime2 = new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                var systole1 = new Label
                                {
                                    Text = "Alert When Pulse Higher:",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,

                                };
                                stacktime2.Children.Add(systole1);

                                var systole1score = new Label
                                {
                                    Text = datalist.CreateAlertWhenPulseSys,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                stacktime2.Children.Add(systole1score);
                                stackFrame.Children.Add(stacktime2);


                            }

                            // The lower-limit row is added last, so it always appears at the
                            // bottom of a card when present.
                            if (!string.IsNullOrWhiteSpace(datalist.CreateAlertWhenPulseDia))
                            {
                                var stacktime2 = new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                var systole1 = new Label
                                {
                                    Text = "Alert When Pulse Lower:",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18
                                };
                                stacktime2.Children.Add(systole1);

                                var systole1score = new Label
                                {
                                    Text = datalist.CreateAlertWhenPulseDia,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                stacktime2.Children.Add(systole1score);
                                stackFrame.Children.Add(stacktime2);


                            }

                            // The card is attached to the page only after all its rows are built,
                            // so each record is added to PastNotesList exactly once.
                            borderFrame.Content = stackFrame;
                            PastNotesList.Children.Add(borderFrame);
                        }

                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        // The alert is awaited before logging and popping, so the page leaves only
                        // after the user dismisses the message.
                        await DisplayAlert("Message", "Data not found", "Ok");
                        Segment.Analytics.Client.Track(Settings.MobilePhone, "Response",
                            new Segment.Model.Properties {
                                { "User Email", Settings.Email },
                                { "Response WS", "/PreviousNotesWS/getVitalsPreviousAlertValue" },
                                { "Request Status", response.StatusCode },
                                { "Req Json", reqJson }
                            }
                        );
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // This branch shows the same message as the 404 branch but sends no
                        // analytics event.
                        await DisplayAlert("Message", "Data not found", "Ok");
                        await Navigation.PopAsync();
                    }
                    // Reached after all three branches; in the two failure branches the page has
                    // already been popped by the time the overlay is hidden.
                    overlay.IsVisible = false;
                    reqJson = null;
                    response = null;
                }
            }
            catch (Exception btn)
            {
                // The catch path hides the overlay but shows no message and does not pop the page,
                // so the user stays on whatever the page showed at the moment of failure. The
                // event records the stack trace, message and endpoint.
                overlay.IsVisible = false;
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties {
                        { "User Email", Settings.Email },
                        { "Exception ", btn.StackTrace },
                        { "Exception Message ", btn.Message },
                        { "Exception Class", "Past_RespAlerts/GetPastAlertsHistory" },
                        { "Exception WS", "https://api.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getVitalsPreviousAlertValue" }
                    }
                );
            }
        }
    }
}
