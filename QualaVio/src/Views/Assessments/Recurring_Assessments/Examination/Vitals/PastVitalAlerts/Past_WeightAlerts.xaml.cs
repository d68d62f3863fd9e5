/*
 * Loads the weight-alert history for one care client from a web service and shows it as a vertical
 * list of cards on this page. The constructor stores which client to use and starts the load.
 * GetPastAlertsHistory posts a JSON request naming the weight module, the client's id and the
 * logged-in employee, then turns each returned alert into a framed card. A loading overlay covers
 * the page while the request runs. On a not-found or other failed status the user sees a message
 * and the page is popped off the navigation stack, while any exception hides the overlay and is
 * reported to Segment analytics.
 */
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals.PastVitalAlerts
{
    public partial class Past_WeightAlerts : ContentPage
    {
        /// <summary>
        /// Position of the client in Date_Shifts.careClientuuid, set once by the constructor and
        /// read when the request is built.
        /// </summary>
        int clientIndex = 0;
         public Past_WeightAlerts(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            // InitializeComponent must run first because the load touches overlay and
            // PastNotesList, which come from the XAML. The task is not awaited, so the constructor
            // returns while the request is still in progress and the cards are built when the
            // response arrives.
            GetPastAlertsHistory();
        }

        // This method get se list of alerts history like Created on,Created by,Alert when weight higher and lower
        private async Task GetPastAlertsHistory()
        {
            try
            {
                //overlay visible
                overlay.IsVisible = true;
                // http client call
                using (var client = new HttpClient())
                {
                    string ContentType = "application/json";
                    //Creat json object for request
                    JObject json = new JObject();
                    json.Add("moduleName", "weight");
                    // An index outside the bounds of careClientuuid throws here, which lands in
                    // the catch block, hides the overlay and records the exception.
                    json.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("loginUUID", Settings.EmployeUUID);
                    // A re-parsed copy of the request, used only as the "Req Json" property in the
                    // analytics events; the body actually sent is built from json itself.
                    JObject payload = JObject.Parse(JsonConvert.SerializeObject(json));


                    // The body is the JSON text of json, shaped like
                    // {"moduleName":"weight","careClientUuid":...,"loginUUID":...}, sent as UTF-8
                    // with the application/json content type.
                    var response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api//PreviousNotesWS/getVitalsPreviousAlertValue", new StringContent(json.ToString(), Encoding.UTF8, ContentType));
                    if (response.IsSuccessStatusCode)
                    {
                        response.EnsureSuccessStatusCode();
                        string responseString = await response.Content.ReadAsStringAsync();
                        // The response is expected to carry a list of PastVitalAlertsList entries.
                        // If the body deserializes to null, reading responseCode on the next line
                        // throws and the catch block handles it. The tracked event below records
                        // only the response length, not its text.
                        JsonResponse_PastVitalAlerts responseData = JsonConvert.DeserializeObject<JsonResponse_PastVitalAlerts>(responseString);
                        _ = responseData.responseCode;
                        //segment track response
                        Analytics.Client.Track(Settings.MobilePhone, "Response", new Properties()
                        {
                            {"User Email",Settings.Email },
                            { "Response WS", "/PreviousNotesWS/getVitalsPreviousAlertValue" },
                            { "Request Status",response.StatusCode },
                            { "Response",responseString.Length},
                            { "Req Json",payload }
                        });
                        // Clearing first keeps cards from an earlier load from staying on screen
                        // when the list is rebuilt.
                        PastNotesList.Children.Clear();
                        // One card is made per entry, in the order the service returns them. An
                        // empty list leaves the container empty with no message shown.
                        foreach (PastVitalAlertsList item in responseData.list)
                        {
                            // The outer card is white with a light gray border, 10 units of
                            // padding and a 5-unit margin on each side.
                            Frame mainFrame = new Frame()
                            {
                                HasShadow = false, Padding = 10,BorderColor=Color.LightGray,BackgroundColor=Color.White,Margin=new Thickness(5)
                               
                            };
                            StackLayout stackItems = new StackLayout()
                            {
                                Orientation = StackOrientation.Vertical
                            };
                            //add created on
                            if (!String.IsNullOrWhiteSpace(item.createdOn))
                            {
                                // Each row is a horizontal pair: a bold 18-point caption followed
                                // by the 16-point value indented 5 units. A row appears only when
                                // its field is non-blank, so an entry with all four fields blank
                                // becomes an empty card.
                                StackLayout createdOn = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                Label createdLabel = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded On: "
                                };
                                createdOn.Children.Add(createdLabel);
                                Label createdValue = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text =item.createdOn,
                                    Margin=new Thickness(5,0,0,0)

                                };
                                createdOn.Children.Add(createdValue);
                                stackItems.Children.Add(createdOn);

                            }
                            //add created by 
                            if (!String.IsNullOrWhiteSpace(item.createdBy))
                            {
                                // Same layout as the Recorded On row, filled from createdBy.
                                StackLayout createdBy = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                Label createdLabel = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded By: "
                                };
                                createdBy.Children.Add(createdLabel);
                                Label createdValue = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.createdBy,
                                    Margin = new Thickness(5, 0, 0, 0)

                                };
                                createdBy.Children.Add(createdValue);
                                stackItems.Children.Add(createdBy);

                            }
                            //alert set when weight greater
                            if (!String.IsNullOrWhiteSpace(item.CreateAlertAtWeightGreaterThan))
                            {
                                StackLayout setWhenGreater = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                // Both thresholds are shown as the raw strings from the service,
                                // with no unit or number formatting added.
                                Label setLabel = new Label() { Text = "Alert When Weight Higher:" };
                                    setLabel.TextColor = Color.Black;
                                    setLabel.FontAttributes = FontAttributes.Bold;
                                    setLabel.FontSize = 18;
                                    setWhenGreater.Children.Add(setLabel);
                                    Label setWhenValue = new Label() { Text = item.CreateAlertAtWeightGreaterThan};
                                    setWhenValue.TextColor = Color.Black;
                                    setWhenValue.FontSize = 16;
                                    
                                    setWhenValue.Margin = new Thickness(5, 0, 0, 0);
                                    setWhenGreater.Children.Add(setWhenValue);
                                    stackItems.Children.Add(setWhenGreater);

                                
                            }
                            //alert set when weight lesser
                            if (!String.IsNullOrWhiteSpace(item.CreateAlertAtWeightLessThan))
                            {
                                StackLayout setWhenLesser = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                // The lower-threshold row, built the same way as the higher one.
                                Label setLabel = new Label() { Text = "Alert When Weight Lower:" };
                                setLabel.TextColor = Color.Black;
                                setLabel.FontAttributes = FontAttributes.Bold;
                                setLabel.FontSize = 18;
                                setWhenLesser.Children.Add(setLabel);
                                Label setWhenValue = new Label() { Text = item.CreateAlertAtWeightLessThan };
                                setWhenValue.TextColor = Color.Black;
                                setWhenValue.FontSize = 16;

                                setWhenValue.Margin = new Thickness(5, 0, 0, 0);
                                setWhenLesser.Children.Add(setWhenValue);
                                stackItems.Children.Add(setWhenLesser);


                            }
                            // The rows go inside the frame, and the frame is then appended to
                            // PastNotesList, the container declared in the XAML.
                            mainFrame.Content = stackItems;
                            PastNotesList.Children.Add(mainFrame);
                        }
                    }
                    else if(response.StatusCode==HttpStatusCode.NotFound)
                        {
                            // Every non-success status shows the same message, but only a 404 is
                            // also tracked in analytics. Both branches then leave the page with
                            // PopAsync.
                            await DisplayAlert("Message", "Data not found", "Ok");
                            //segment track response
                            Analytics.Client.Track(Settings.MobilePhone, "Response", new Properties()
                            {
                                {"User Email",Settings.Email },
                                { "Response WS", "/PreviousNotesWS/getVitalsPreviousAlertValue" },
                                {"Request Status",response.StatusCode },
                                {"Req Json",payload }
                            });
                            // Popping returns to the previous page. The overlay is hidden
                            // afterwards, on the page that has just been removed.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                            await Navigation.PopAsync();
                        }
                    }
                //overlay not visible
                overlay.IsVisible = false;

            }
                catch (Exception ex)
            {
                // Hiding the overlay here matters because an exception skips the normal hide after
                // the using block, which would otherwise leave the page covered.
                overlay.IsVisible = false;
                // The exception event names the class, method and service path so reports can be
                // traced to this call, and sends the stack trace and message as properties.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                            {
                                {"User Email",Settings.Email },
                                { "Exception ", ex.StackTrace },
                                { "Exception Message ", ex.Message },
                                { "Exception Class", "Past_WeightAlerts/GetPastAlertsHistory" },
                                { "Exception WS", "https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api//PreviousNotesWS/getVitalsPreviousAlertValue" },
                            });
            }
        }
    }
}
