/*
 * Shows a page listing a care client's earlier temperature alert thresholds, fetched from a web
 * service when the page opens. The constructor stores which client to use, builds the XAML layout
 * and starts GetPastAlertsHistory. That method posts a JSON request naming the temperature module,
 * the client's UUID and the logged-in employee's UUID. It then turns each returned entry into a
 * bordered card of label rows. A loading overlay covers the page while the request runs. A failed
 * request shows a message and leaves the page, and any exception is reported to Segment analytics.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Segment;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals.PastVitalAlerts
{
    public partial class Past_TempAlerts : ContentPage
    {
        /// <summary>
        /// Position in Home.Date_Shifts.careClientuuid used to pick the client UUID sent in the
        /// request; an index outside that collection throws inside the try block and ends up in the
        /// exception handler.
        /// </summary>
        int clientIndex;

        public Past_TempAlerts(int clientIndex)
        {
            this.clientIndex = clientIndex;
            // InitializeComponent has to run first because GetPastAlertsHistory touches overlay
            // and PastNotesList straight away, and Xamarin.Forms assigns those x:Name elements
            // during InitializeComponent.
            InitializeComponent();
            // The returned task is not awaited, so the constructor returns while the request is
            // still running. The method catches its own exceptions, so nothing propagates from
            // this discarded task.
            GetPastAlertsHistory();
           
        }
        /// <summary>
        /// Runs one POST, renders the result into PastNotesList on success, or alerts and pops the
        /// page on an HTTP failure. The overlay is switched off on every path except an alert
        /// followed by a pop.
        /// </summary>
        async Task GetPastAlertsHistory()
        {
            try
            {
                // Shown before the network call and hidden again after the using block or in the
                // catch block.
                overlay.IsVisible = true;
                using (var client = new HttpClient())
                {

                    var contentType = "application/json";
                    // Request body with three keys. moduleName is fixed to "temperature", so only
                    // temperature alert history is asked for.
                    var obj = new JObject
                {
                    { "moduleName", "temperature"},
                    { "careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex] },
                    { "loginUUID", Utils.Settings.EmployeUUID }
                };
                    // requestObject appears only in the analytics "Req Json" properties. The body
                    // actually posted is built from obj.ToString().
                    var requestObject = JObject.Parse(JsonConvert.SerializeObject(obj));
                    // The endpoint is the configured base URL plus the service path, and the body
                    // is sent as UTF-8 application/json.
                    var result = await client.PostAsync(Constant.Ipaddress.url + "/PreviousNotesWS/getVitalsPreviousAlertValue", new StringContent(obj.ToString(), System.Text.Encoding.UTF8, contentType));
                    if (result.IsSuccessStatusCode)
                    {
                        // This line sits inside the IsSuccessStatusCode branch, so it does not
                        // throw here.
                        result.EnsureSuccessStatusCode();

                        string responseContent = await result.Content.ReadAsStringAsync();
                        var request = JsonConvert.DeserializeObject<Models.Response.JsonResponse_PastVitalAlerts>(responseContent);
                        var status = request.responseCode;
                        Client client1 = Analytics.Client;
                        // Logs a "Response" event keyed by the stored phone number, with email,
                        // endpoint path, HTTP status and request JSON, before any cards are built.
                        client1.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties {
                                { "User Email", Utils.Settings.Email },
                                { "Response WS", "/PreviousNotesWS/getVitalsPreviousAlertValue" },
                                { "Request Status", result.StatusCode },
                                { "Req Json", requestObject }
                            });
                        // Clearing first means a repeated call replaces the cards instead of
                        // appending duplicates.
                        PastNotesList.Children.Clear();
                        // One Frame per entry, so an empty list leaves the page blank with no
                        // message. A null list makes foreach throw, which hides the overlay and is
                        // tracked as an exception.
                        foreach (var item in request.list)
                        {
                            Frame frame = new Frame()
                            {
                                HasShadow = false,
                                Padding = 10,
                                BorderColor=Color.LightGray,
                                BackgroundColor = Color.White,
                                Margin = new Thickness(5)
                            };
                            StackLayout NotesStack = new StackLayout()
                            {
                                Orientation = StackOrientation.Vertical
                            };
                            // Each of the four rows is added only when its field is not null,
                            // empty or whitespace. An entry with all four blank still produces an
                            // empty frame.
                            if (!string.IsNullOrWhiteSpace(item.createdOn))
                            {
                                StackLayout stacklayout1 = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                Label lable1 = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded On: "
                                };
                                Label label2 = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.createdOn,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                stacklayout1.Children.Add(lable1);
                                stacklayout1.Children.Add(label2);
                                NotesStack.Children.Add(stacklayout1);
                            }
                            if (!string.IsNullOrWhiteSpace(item.createdBy))
                            {
                                StackLayout stacklayout1 = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                Label lable1 = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded By: "
                                };
                                Label label2 = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.createdBy,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                stacklayout1.Children.Add(lable1);
                                stacklayout1.Children.Add(label2);
                                NotesStack.Children.Add(stacklayout1);
                            }
                            // Threshold values are shown exactly as the server sent them, as
                            // strings, with no parsing or unit added.
                            if (!string.IsNullOrWhiteSpace(item.CreateAlertWhenTemperatureGreaterThan))
                            {
                                StackLayout stacklayout1 = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                Label lable1 = new Label() { Text = "Alert When Temperature Higher:" };
                                lable1.TextColor = Color.Black;
                                lable1.FontAttributes = FontAttributes.Bold;
                                lable1.FontSize = 18;
                                stacklayout1.Children.Add(lable1);
                                Label lable2 = new Label() { Text = item.CreateAlertWhenTemperatureGreaterThan };
                                lable2.TextColor = Color.Black;
                                lable2.FontSize = 16;
                                lable2.Margin = new Thickness(5, 0, 0, 0);
                                stacklayout1.Children.Add(lable2);
                                NotesStack.Children.Add(stacklayout1);
                            }
                               
                            if (!string.IsNullOrWhiteSpace(item.CreateAlertWhenTemperatureLessThan))
                            {
                                StackLayout stacklayout1 = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                Label lable1 = new Label() { Text = "Alert When Temperature Lower:" };
                                lable1.TextColor = Color.Black;
                                lable1.FontAttributes = FontAttributes.Bold;
                                lable1.FontSize = 18;
                                stacklayout1.Children.Add(lable1);
                                Label lable2 = new Label() { Text = item.CreateAlertWhenTemperatureLessThan };
                                lable2.TextColor = Color.Black;
                                lable2.FontSize = 16;
                                lable2.Margin = new Thickness(5, 0, 0, 0);
                                stacklayout1.Children.Add(lable2);
                                NotesStack.Children.Add(stacklayout1);
                            }
                                
                                // The frame is added whatever the rows contain, so each list entry
                                // always gets a card.
                                frame.Content = NotesStack;
                            PastNotesList.Children.Add(frame);
                        }
                    }
                    else
                    {
                        // Both failure branches show the same "Data not found" alert and then pop
                        // the page. Only a 404 is also tracked in analytics, after the user
                        // dismisses the alert.
                        if (result.StatusCode == HttpStatusCode.NotFound)
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                            Client client1 = Analytics.Client;
                            client1.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties {
                                { "User Email", Utils.Settings.Email },
                                { "Response WS", "/PreviousNotesWS/getVitalsPreviousAlertValue" },
                                { "Request Status", result.StatusCode },
                                { "Req Json", requestObject }
                            });
                            // Removes this page from the navigation stack. Because the overlay is
                            // not hidden on this path, the page leaves with it still showing.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                            await Navigation.PopAsync();
                        }
                        
                    }
                }
                // Reached after rendering or after a failure branch has popped the page. It is
                // skipped when an exception is thrown, which the catch block covers.
                overlay.IsVisible = false;
            }
            catch (Exception e)
            {
                overlay.IsVisible = false;
                // Sends an "Exception" event with the stack trace, message, a fixed location label
                // and the full service URL. The exception is swallowed and no message is shown to
                // the user.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                    { "User Email", Utils.Settings.Email },
                    { "Exception ", e.StackTrace }, 
                    { "Exception Message ", e.Message },
                    { "Exception Class", "PastBPAlerts/GetPastAlertsHistory" },
                    { "Exception WS", Constant.Ipaddress.url+ "/PreviousNotesWS/getVitalsPreviousAlertValue" }
                });
            }
        }
    }
}
