/*
 * Fetches a client's past glucose alert thresholds from a web service and shows each record as a
 * card. The constructor stores the client index, builds the XAML page, then starts
 * GetPastAlertsHistory without awaiting it. That method posts a JSON request built from the index
 * and values in Settings, then takes one of three paths. On success it fills PastNotesList with
 * one frame per returned item. On a 404 or any other failure status it shows a message and pops
 * the page. An exception is only logged. The overlay stays visible until one of these paths ends.
 */
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Segment;
using Segment.Model;

using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals.PastVitalAlerts
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Past_GlucoseAlerts : ContentPage
    {
        /// <summary>
        /// Position in Date_Shifts.careClientuuid of the client whose alerts are fetched; it is set
        /// once, in the constructor.
        /// </summary>
        int clientIndex;
        public Past_GlucoseAlerts(int clientIndex)
        {
             // Stored before loading starts, because GetPastAlertsHistory reads it to pick the
             // client UUID.
             this.clientIndex = clientIndex;
            // Must run before GetPastAlertsHistory, since that method uses overlay and
            // PastNotesList, which the XAML creates.
            InitializeComponent();
             // The returned task is not awaited, so the constructor returns when PostAsync first
             // yields and the rest runs later; exceptions inside are handled by the method's own
             // catch.
             GetPastAlertsHistory();
        }

        /// <summary>
        /// Posts the request, branches on the HTTP status and rebuilds the card list from the
        /// response; every outcome ends with the overlay hidden.
        /// </summary>
        async Task GetPastAlertsHistory()
        {
            try
            {
            // Shown for the whole request; it is hidden again after any of the three status
            // branches or in the catch.
            overlay.IsVisible = true;
                using (var httpClient = new HttpClient())
                {
                    var content = "application/json";
                    // The request body has three fields: a fixed module name "glucose", the client
                    // UUID at clientIndex (index 2 picks the third entry of the array), and the
                    // employee UUID from Settings.
                    var outerJsonObject = new JObject();
                    outerJsonObject.Add("moduleName", "glucose");
                    outerJsonObject.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    outerJsonObject.Add("loginUUID", Settings.EmployeUUID);
                    // A parsed copy of the same object; it is used only as the "Req Json" value in
                    // the analytics events.
                    var requestString = JObject.Parse(JsonConvert.SerializeObject(outerJsonObject));
                    // The body is the text of outerJsonObject sent as UTF-8 with the JSON media
                    // type.
                    var postResponse = await httpClient.PostAsync("https://api.example/services/api//PreviousNotesWS/getVitalsPreviousAlertValue", new StringContent(outerJsonObject.ToString(), Encoding.UTF8, content));
                    // True for any 2xx status, so only these responses are deserialized and
                    // rendered.
                    if (postResponse.IsSuccessStatusCode)
                    {
                        postResponse.EnsureSuccessStatusCode();
                        var responseContent = await postResponse.Content.ReadAsStringAsync();
                        // Maps the body onto JsonResponse_PastVitalAlerts, whose list property
                        // drives the loop that builds the cards.
                        var json = JsonConvert.DeserializeObject<JsonResponse_PastVitalAlerts>(responseContent);
                        var responseCode = json.responseCode;
                        // Records the call against the phone number, logging the response length
                        // rather than the body itself.
                        Analytics.Client.Track(Settings.MobilePhone, "Response", new Properties()
                        {

                                {"User Email",Settings.Email },
                                { "Response WS","/PreviousNotesWS/getVitalsPreviousAlertValue" },
                                { "Request Status",postResponse.StatusCode },
                                { "Response",responseContent.Length },
                                { "Req Json",requestString }
                        });
                        // Removes any existing children so that the container holds only the cards
                        // from this response.
                        PastNotesList.Children.Clear();
                        // Builds one card per item, in the order the server returned them.
                        foreach (var item in json.list)
                        {
                            var frame = new Frame
                            {
                                HasShadow = false,
                                Padding = 10,
                                BorderColor = Color.LightGray,
                                BackgroundColor = Color.White,
                                Margin = new Thickness(5),

                            };
                            // Vertical stack holding up to four caption/value rows.
                            var sl = new StackLayout
                            {
                                Orientation = StackOrientation.Vertical,
                            };
                            // Each row is added only when its field is non-blank. An item whose
                            // four fields are all blank still produces a frame, but that frame is
                            // empty.
                            if (!String.IsNullOrWhiteSpace(item.createdOn))
                            {
                                var sl_CreateDate = new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                // Every row follows the same pattern: a bold size-18 caption, then
                                // the value at size 16 with a 5-unit left margin.
                                Label pre = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded On: "
                                };
                                sl_CreateDate.Children.Add(pre);
                                Label labelResponse = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.createdOn,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                sl_CreateDate.Children.Add(labelResponse);
                                sl.Children.Add(sl_CreateDate);
                            }
                            // Recorded By row, shown only when createdBy has text.
                            if (!String.IsNullOrWhiteSpace(item.createdBy))
                            {
                                var sl_Recordedby = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                Label pre = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded By: "
                                };
                                sl_Recordedby.Children.Add(pre);
                                Label labelResponse = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.createdBy,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                sl_Recordedby.Children.Add(labelResponse);
                                sl.Children.Add(sl_Recordedby);
                            }
                            // The upper alert threshold comes from CreateAlertWhenBloodSugarSys.
                            if (!String.IsNullOrWhiteSpace(item.CreateAlertWhenBloodSugarSys))
                            {
                                var sl_Alert_preBP = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                Label pre = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Alert When Blood Sugar Higher:"
                                };
                                sl_Alert_preBP.Children.Add(pre);
                                Label labelResponse = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.CreateAlertWhenBloodSugarSys,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                sl_Alert_preBP.Children.Add(labelResponse);
                                sl.Children.Add(sl_Alert_preBP);
                            }
                            
                            // The lower alert threshold comes from CreateAlertWhenBloodSugarDia.
                            if (!String.IsNullOrWhiteSpace(item.CreateAlertWhenBloodSugarDia))
                            {
                                var sl_Alert_postBP = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                Label pre = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Alert Blood Sugar Lower:"
                                };
                                sl_Alert_postBP.Children.Add(pre);
                                Label labelResponse = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.CreateAlertWhenBloodSugarDia,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                sl_Alert_postBP.Children.Add(labelResponse);
                                sl.Children.Add(sl_Alert_postBP);
                            }

                            // The stack becomes the frame's only content, and the frame is then
                            // appended to the list.
                            frame.Content = sl;
                            PastNotesList.Children.Add(frame);
                        }
                    }
                    else if (postResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        // For 404, the user is told there is no data. The analytics event omits
                        // the response fields, since no body is read. The page then closes.
                        await DisplayAlert("Message", "Data not found", "Ok");
                        Analytics.Client.Track(Settings.MobilePhone, "Response", new Properties()
                        {
                            {"User Email",Settings.Email },
                            { "Response WS","/PreviousNotesWS/getVitalsPreviousAlertValue" },
                            { "Request Status",postResponse.StatusCode },
                            { "Req Json",requestString }

                        });
                        // Returns to the previous page, so the user is not left on an empty list.
                        await Navigation.PopAsync();

                    }
                    else
                    {
                        // Any other non-success status gets the same message and closes the page,
                        // but sends no analytics event.
                        await DisplayAlert("Message", "Data not found", "Ok");
                        await Navigation.PopAsync();

                    }
                    // Runs after whichever status branch was taken, including after the page has
                    // been popped.
                    overlay.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                // On an exception the overlay is hidden, and the stack trace and message are
                // logged with the class/method name. No message is shown, and the page stays open
                // with whatever it already held.
                overlay.IsVisible = false;
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties() {
                    {"User Email",Settings.Email },
                    { "Exception ",e.StackTrace },
                    { "Exception Message ",e.Message },
                    {"Exception Class","Past_GlucoseAlerts/GetPastAlertsHistory" },
                    {"Exception WS","https://api.example/services/api//PreviousNotesWS/getVitalsPreviousAlertValue" }
                });

            }
        }


    }
}
