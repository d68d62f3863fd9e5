/*
 * Loads a care client's earlier respiration alert thresholds from a web service and shows each
 * record as a card on the page. The constructor stores the client's position, builds the XAML
 * elements, then starts the load. The load posts the module name, the client's UUID looked up by
 * that position and the logged-in employee's UUID. On success it rebuilds the PastNotesList
 * children from the returned list; a failed status shows a message and pops the page. Any
 * exception is caught, hides the loading overlay and is tracked in Segment, as are the response
 * events.
 */
using QualaVio.Models.Response;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals.PastVitalAlerts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Past_RespAlerts : ContentPage
    {
        /// <summary>
        /// Position into Views.Home.Date_Shifts.careClientuuid, read only when the request is
        /// built. An index outside that array therefore throws inside the load's try block and
        /// lands in its catch, not in the constructor.
        /// </summary>
        int clientIndex;
        public Past_RespAlerts(int clientIndex)
        {
            this.clientIndex = clientIndex;
            // InitializeComponent has to run before the load starts, because the load touches
            // overlay and PastNotesList, which exist only once the XAML is built.
            InitializeComponent();
            // The returned Task is not awaited, so the constructor returns at the load's first
            // await. The page can appear while the overlay is still shown, and failures stay
            // inside the load's own try/catch.
            GetPastAlertsHistory();
        }
        /// <summary>
        /// Runs one full fetch-and-render cycle per call; a later successful call clears and
        /// rebuilds the cards.
        /// </summary>
        async Task GetPastAlertsHistory()
        {
            try
            {
                // The overlay stays visible for the whole request and is hidden either after the
                // branches below or in the catch.
                overlay.IsVisible = true;
                using (var client = new HttpClient())
                {
                    // Serializing an anonymous object and parsing it back yields a JObject whose
                    // property names match the anonymous members, e.g.
                    // {"moduleName":"respirations","careClientUuid":...,"loginUUID":...}. The same
                    // object is the request body and is also attached to the analytics events.
                    var json = JObject.Parse(JsonConvert.SerializeObject(new                     
                        {
                        moduleName = "respirations",
                        careClientUuid = Views.Home.Date_Shifts.careClientuuid[clientIndex],
                        loginUUID = Settings.EmployeUUID
                        }));
                    // JObject.ToString() produces indented JSON, which is sent as UTF-8 with an
                    // application/json content type.
                    HttpResponseMessage Response = await client.PostAsync("https://api.caremobile.example/WebServicesCare-0.0.1-SNAPSHOT/api//PreviousNotesWS/getVitalsPreviousAlertValue", new StringContent(json.ToString(), Encoding.UTF8, "application/json"));
                    if (Response.IsSuccessStatusCode)
                    {
                        Response.EnsureSuccessStatusCode();
                        string json_response = await Response.Content.ReadAsStringAsync();
                        var JsonResponse = JsonConvert.DeserializeObject<JsonResponse_PastVitalAlerts>(json_response);
                        var Status = JsonResponse.responseCode;
                        // Logs the response size to analytics before the cards are built. The
                        // data the service returns, including createdBy, is not sent to Segment.
                        Segment.Analytics.Client.Track(Settings.MobilePhone, "Response",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response WS" , "/PreviousNotesWS/getVitalsPreviousAlertValue" },
                                { "Request Status" , Response.StatusCode },
                                { "Response" , json_response.Length },
                                { "Req Json" , json },
                            });
                        // Clearing first makes a repeat load replace the earlier cards instead of
                        // appending to them. If list deserializes as null, the foreach throws, and
                        // the catch hides the overlay and tracks the exception, leaving the page
                        // empty.
                        PastNotesList.Children.Clear();
                        foreach (PastVitalAlertsList data in JsonResponse.list)
                        {
                            // One card per record: a bordered Frame holding a vertical stack of
                            // label/value rows.
                            Frame FormFrame = new Frame
                            {
                                HasShadow = false,
                                Padding = 10,
                                BorderColor = Color.LightGray,
                                BackgroundColor = Color.White,
                                Margin = new Thickness(5, 5, 5, 5)
                            };
                            StackLayout Stack = new StackLayout
                            {
                                Orientation = StackOrientation.Vertical
                            };
                            // A row is added only when its field has non-whitespace text, so
                            // missing values leave no empty label. A record with all four fields
                            // blank still yields an empty framed card.
                            if (!String.IsNullOrWhiteSpace(data.createdOn))
                            {
                                StackLayout createdOn = new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                Label lbl_createdOn = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded On: "
                                };
                                createdOn.Children.Add(lbl_createdOn);
                                Label createdOnValue = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = data.createdOn,
                                    Margin = new Thickness(5,0,0,0)
                                };
                                createdOn.Children.Add(createdOnValue);
                                Stack.Children.Add(createdOn);
                            }
                            // Follows the same pattern as the row above, showing who recorded the
                            // thresholds.
                            if (!String.IsNullOrWhiteSpace(data.createdBy))
                            {
                                StackLayout createdBy = new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                Label lbl_createdBy = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded By: "
                                };
                                createdBy.Children.Add(lbl_createdBy);
                                Label createdByValue = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = data.createdBy,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                createdBy.Children.Add(createdByValue);
                                Stack.Children.Add(createdBy);
                            }
                            // The upper threshold is shown as the raw string the service returned,
                            // with no parsing or units added; "24" is displayed exactly as "24".
                            if (!String.IsNullOrWhiteSpace(data.CreateAlertWhenRespirationGreaterthan))
                            {
                                StackLayout CreateAlertWhenRespirationGreaterthan = new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                Label lbl_greaterthan = new Label
                                {
                                    Text = "Alert When Respiration Higher:",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18
                                };
                                CreateAlertWhenRespirationGreaterthan.Children.Add(lbl_greaterthan);
                                Label CreateAlertWhenRespirationGreaterthanValue = new Label
                                {
                                    Text = data.CreateAlertWhenRespirationGreaterthan,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                CreateAlertWhenRespirationGreaterthan.Children.Add(CreateAlertWhenRespirationGreaterthanValue);
                                Stack.Children.Add(CreateAlertWhenRespirationGreaterthan);
                            }
                            // Lower-threshold row, built the same way as the upper one.
                            if (!String.IsNullOrWhiteSpace(data.CreateAlertWhenRespirationLessthan))
                            {
                                StackLayout CreateAlertWhenRespirationLessthan = new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                Label lbl_lessthan = new Label
                                {
                                    Text = "Alert When Respiration Lower:",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18
                                };
                                CreateAlertWhenRespirationLessthan.Children.Add(lbl_lessthan);
                                Label CreateAlertWhenRespirationLessthanValue = new Label
                                {
                                    Text = data.CreateAlertWhenRespirationLessthan,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                CreateAlertWhenRespirationLessthan.Children.Add(CreateAlertWhenRespirationLessthanValue);
                                Stack.Children.Add(CreateAlertWhenRespirationLessthan);
                            }
                            FormFrame.Content = Stack;
                            // The card is added only once its stack is complete, and cards appear
                            // in the order of the returned list.
                            PastNotesList.Children.Add(FormFrame);
                        }
                    }
                    else if (Response.StatusCode == HttpStatusCode.NotFound)
                    {
                        // On a 404 the user sees the message before the event is tracked. The page
                        // is popped afterwards, returning the user to the previous screen.
                        await DisplayAlert("Message", "Data not found", "Ok");
                        Segment.Analytics.Client.Track(Settings.MobilePhone, "Response",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response WS" , "/PreviousNotesWS/getVitalsPreviousAlertValue" },
                                { "Request Status" , Response.StatusCode },
                                { "Req Json" , json }
                            });
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // Any other non-success status shows the same message and pops the page
                        // but sends no analytics event.
                        await DisplayAlert("Message", "Data not found", "Ok");
                        await Navigation.PopAsync();
                    }
                }
                // Reached after every branch that doesn't throw, including after the page has
                // already been popped.
                overlay.IsVisible = false;
            }
            catch (Exception e)
            {
                // The overlay must be hidden here as well, because an exception skips the line
                // above. The exception is only tracked, not shown, so the user gets no message.
                overlay.IsVisible = false;
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                               new Segment.Model.Properties()
                               {
                                   { "User Email", Settings.Email},
                                   { "Exception " , e.StackTrace},
                                   { "Exception Message " , e.Message },
                                   { "Exception Class" , "Past_RespAlerts/GetPastAlertsHistory" },
                                   { "Exception WS" , "https://api.caremobile.example/WebServicesCare-0.0.1-SNAPSHOT/api//PreviousNotesWS/getVitalsPreviousAlertValue" }
                               });                
            }
        }
    }
}
