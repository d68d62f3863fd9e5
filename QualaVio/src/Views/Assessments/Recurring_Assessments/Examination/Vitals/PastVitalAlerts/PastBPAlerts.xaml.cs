/*
 * Loads the blood pressure alert thresholds set earlier for one care client and shows them as a
 * list of cards. The constructor stores the client position, builds the XAML page and starts the
 * load. The load posts a JSON request to the vitals web service, turns each returned record into a
 * framed row of label pairs, and logs the response to Segment analytics. A failed status shows a
 * message and leaves the page. A thrown exception is logged, and the page stays open as it was.
 */
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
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
    public partial class PastBPAlerts : ContentPage
    {
        /// <summary>
        /// Position of the client in Date_Shifts.careClientuuid, used only to pick the UUID sent in
        /// the request.
        /// </summary>
        private int clientIndex;
        public PastBPAlerts(int clientIndex)
        {
            this.clientIndex = clientIndex;
            // InitializeComponent must run before the load starts, because the load at once uses
            // the XAML elements overlay and PastNotesList.
            InitializeComponent();
            // The returned task is not awaited, so the constructor returns before the request ends
            // and the cards appear later. Any exception inside the method is caught there and does
            // not reach the caller.
            GetPastAlertsHistory();
        }

        /// <summary>
        /// Runs the whole fetch and render in one try block. Whatever throws, whether the index,
        /// the network, the parse or the UI building, ends in the catch, which hides the overlay
        /// and logs the error.
        /// </summary>
        private async Task GetPastAlertsHistory()
        {
            try
            {
                // Shows the busy overlay for the length of the request. It is hidden again after
                // both status branches, or in the catch.
                overlay.IsVisible = true;
                using (HttpClient client = new HttpClient())
                {
                    string contentType = "application/json";

                    // The request body has three fields: the module, fixed to "bp" so only blood
                    // pressure alerts are asked for, the client UUID picked by clientIndex, and
                    // the logged-in employee UUID. If clientIndex is out of range for
                    // careClientuuid, the lookup throws before any request is sent.
                    JObject js = new JObject();
                    js.Add("moduleName", "bp");
                    js.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    js.Add("loginUUID", Settings.EmployeUUID);

                    JObject jsonObject = JObject.Parse(JsonConvert.SerializeObject(js));

                    // Sends the body as a UTF-8 string with an application/json content type. A
                    // transport failure throws here and is handled by the catch.
                    HttpResponseMessage httpResponse = await client.PostAsync("https://api.vitalsapp.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getVitalsPreviousAlertValue", new StringContent(js.ToString(), Encoding.UTF8, contentType));

                    if (httpResponse.IsSuccessStatusCode)
                    {
                        httpResponse.EnsureSuccessStatusCode();
                        string content = await httpResponse.Content.ReadAsStringAsync();
                        // Maps the response text onto JsonResponse_PastVitalAlerts. If the text or
                        // its list comes back null, the foreach below throws and control goes to
                        // the catch, leaving the list as it was.
                        var responseJson = JsonConvert.DeserializeObject<JsonResponse_PastVitalAlerts>(content);

                        //Tracking For Analytics
                        Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Response WS", "/PreviousNotesWS/getVitalsPreviousAlertValue").Add("Request Status", httpResponse.StatusCode));
                        // Clears the container before adding cards, so running the load again does
                        // not stack a second copy of the records. An empty list leaves the page
                        // blank and shows no message.
                        PastNotesList.Children.Clear();
                        foreach (var item in responseJson.list)
                        {
                            // One bordered card per alert record, with cards kept in the order the
                            // service returned them.
                            Frame frame = new Frame
                            {
                                HasShadow = false,
                                Padding = 10,
                                BorderColor = Color.LightGray,
                                BackgroundColor = Color.White,
                                Margin = new Thickness(5)
                            };

                            // The horizontal stack holds up to six label columns, each a bold
                            // caption above its value.
                            var stackView = new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal
                            };

                            // Each of the six fields is added only when it holds visible text. For
                            // example, a record with only createdOn and CreateAlertAtBPSys set
                            // shows just two columns, "Recorded On" and "Alert When Blood Pressure
                            // Systolic Higher".
                            if (!string.IsNullOrWhiteSpace(item.createdOn))
                            {
                                var linkStack = new StackLayout { Orientation = StackOrientation.Vertical };
                                var labelinktxt = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded On: "
                                };
                                linkStack.Children.Add(labelinktxt);
                                var labelink = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.createdOn,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                linkStack.Children.Add(labelink);
                                stackView.Children.Add(linkStack);
                            }
                            if (!string.IsNullOrWhiteSpace(item.createdBy))
                            {
                                var linkStack = new StackLayout { Orientation = StackOrientation.Vertical };
                                var labelinktxt = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded By: "
                                };
                                linkStack.Children.Add(labelinktxt);
                                var labelink = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.createdBy,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                linkStack.Children.Add(labelink);
                                stackView.Children.Add(linkStack);
                            }

                            // The systolic upper threshold is shown as received, as text, with no
                            // number parsing.
                            if (!string.IsNullOrWhiteSpace(item.CreateAlertAtBPSys))
                            {
                                var linkStack = new StackLayout { Orientation = StackOrientation.Vertical };
                                var labelinktxt = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Alert When Blood Pressure Systolic Higher:"
                                };
                                linkStack.Children.Add(labelinktxt);
                                var labelink = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.CreateAlertAtBPSys,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                linkStack.Children.Add(labelink);
                                stackView.Children.Add(linkStack);
                            }

                            if (!string.IsNullOrWhiteSpace(item.CreateAlertAtBPSysLower))
                            {
                                var linkStack = new StackLayout { Orientation = StackOrientation.Vertical };
                                var labelinktxt = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Alert When Blood Pressure Systolic Lower:"
                                };
                                linkStack.Children.Add(labelinktxt);
                                var labelink = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.CreateAlertAtBPSysLower,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                linkStack.Children.Add(labelink);
                                stackView.Children.Add(linkStack);
                            }

                            // CreateAlertAtBPDiaHigher fills the "Diastolic Higher" caption.
                            // CreateAlertAtBPDia, in the next block, fills "Diastolic Lower".
                            if (!string.IsNullOrWhiteSpace(item.CreateAlertAtBPDiaHigher))
                            {
                                var linkStack = new StackLayout { Orientation = StackOrientation.Vertical };
                                var labelinktxt = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Alert When Blood Pressure Diastolic Higher:"
                                };
                                linkStack.Children.Add(labelinktxt);
                                var labelink = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.CreateAlertAtBPDiaHigher,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                linkStack.Children.Add(labelink);
                                stackView.Children.Add(linkStack);
                            }

                            if (!string.IsNullOrWhiteSpace(item.CreateAlertAtBPDia))
                            {
                                var linkStack = new StackLayout { Orientation = StackOrientation.Vertical };
                                var labelinktxt = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Alert When Blood Pressure Diastolic Lower:"
                                };
                                linkStack.Children.Add(labelinktxt);
                                var labelink = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.CreateAlertAtBPDia,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                linkStack.Children.Add(labelink);
                                stackView.Children.Add(linkStack);
                            }
                            // The card content is set only after all the checks, so a record with
                            // every field blank still adds an empty card.
                            frame.Content = stackView;

                            // Cards are added one at a time inside the loop, so the page layout
                            // grows with each record.
                            PastNotesList.Children.Add(frame);
                        }
                    }
                    else
                    {
                        // A 404 and any other failing status both show the same message and pop
                        // this page off the navigation stack. Only the 404 path sends an analytics
                        // event.
                        if (httpResponse.StatusCode == HttpStatusCode.NotFound)
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                            //Tracking For Analytics
                            Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Response WS", "/PreviousNotesWS/getVitalsPreviousAlertValue").Add("Request Status", httpResponse.StatusCode));

                            // Returns the user to the previous page once they close the alert.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                            await Navigation.PopAsync();
                        }
                    }
                    // Runs after both the success and failure branches. On a failure it runs after
                    // the page has already been popped.
                    overlay.IsVisible = false;
                    jsonObject = null;
                    httpResponse = null;
                }
            }
            catch (Exception e)
            {
                // Hides the overlay so the page does not stay locked. No alert is shown, so the
                // user sees whatever cards were already built. The stack trace, the message, the
                // method name and the service path are sent to analytics.
                overlay.IsVisible = false;
                //Tracking For Exception
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception ", e.StackTrace).Add("Exception Message ", e.Message).Add("Exception Class", "PastBPAlerts/GetPastAlertsHistory").Add("Exception WS", "https://api.vitalsapp.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getVitalsPreviousAlertValue"));
            }
        }
    }
}
