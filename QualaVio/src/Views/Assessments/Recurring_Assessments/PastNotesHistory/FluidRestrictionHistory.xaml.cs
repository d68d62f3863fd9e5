/*
 * Shows one care client's past fluid-restriction records as a stack of cards, fetched from a
 * revision-history web service when the page is built. The constructor stores which client to show
 * and starts the fetch. The fetch reads the client's identifier from the shared
 * Date_Shifts.careClientuuid array at that index and the employee's identifier from
 * Utils.Settings. On success each returned record becomes a bordered card of caption and value
 * labels in PastNotesList; on a failing status the user is told no data was found and the page is
 * popped. Responses and exceptions are reported to Segment analytics, and the overlay covers the
 * page while the request runs.
 */
using QualaVio.Models.Response;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FluidRestrictionHistory : ContentPage
    {
        /// <summary>
        /// This is a position in Date_Shifts.careClientuuid, not the identifier itself; if it is
        /// outside that array's bounds, building the request throws and the catch path runs.
        /// </summary>
        int clientIndex;
        public FluidRestrictionHistory(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            // This must follow InitializeComponent because the fetch touches overlay and
            // PastNotesList, which the XAML creates; the call is not awaited, so the constructor
            // returns while the request is still in flight.
            GetFluidHistory();
        }

        /// <summary>
        /// Posts three identifying values as JSON, then rebuilds PastNotesList from the reply; the
        /// overlay is hidden at the end of every path, including the catch.
        /// </summary>
        private async Task GetFluidHistory()
        {
            try
            {
                overlay.IsVisible = true;
                // The client is disposed only when this block ends, after the alerts and
                // navigation below have completed.
                using (var client = new System.Net.Http.HttpClient())
                {

                    var content_Type = "application/json";
                    // The request body has exactly these three keys.
                    var json = new JObject();
                    json.Add("moduleName", "fluid_restriction");
                    json.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("loginUUID", Utils.Settings.EmployeUUID);

                    // This parsed copy is used only as the "Req Json" property of analytics
                    // events; the posted body comes from json.ToString() instead.
                    JObject reqJson = JObject.Parse(JsonConvert.SerializeObject(json));

                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory", new StringContent(json.ToString(), Encoding.UTF8, content_Type));

                    if (response.IsSuccessStatusCode)
                    {
                        response.EnsureSuccessStatusCode();
                        string strresult = await response.Content.ReadAsStringAsync();

                        // Each entry of the reply's list becomes one card below.
                        JsonResponse_FluidHistory getData = JsonConvert.DeserializeObject<JsonResponse_FluidHistory>(strresult);

                        var responseCode = getData.responseCode;

                        // The event uses the stored mobile phone setting as the user id and
                        // carries the email, endpoint path, HTTP status and request body.
                        Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response",
                            new Segment.Model.Properties().Add("User Email", Utils.Settings.Email)
                            .Add("Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory")
                           .Add("Request Status", response.StatusCode)
                           .Add("Req Json", reqJson)
                           
                            );

                        // Cleared before adding so the list holds only this reply's records.
                        PastNotesList.Children.Clear();
                        foreach (var item in getData.list)
                        {
                            // Each card is a two-column grid: a fixed 200-unit caption column and
                            // a value column that takes the remaining width; rows are declared
                            // only as fields are shown.
                            var frame = new Frame
                            {
                                HasShadow = false,
                                Padding = 10,
                                BorderColor = Color.LightGray,
                                BackgroundColor = Color.White,
                                Margin = new Thickness(5,5,5,5),
                                Content = new Grid
                                {
                                    ColumnSpacing = 5,
                                    RowSpacing = 5,
                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition{ Width = new GridLength(200) },
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                    },
                                    Children =
                                    {

                                    }
                                }
                            };

                            // Each field appears only when non-blank, and each uses a fixed row
                            // (created on 0, created by 1, CCs per day 2) whatever earlier fields
                            // were skipped. For example, a record with only CCsPerDay gets one row
                            // definition but places its labels in row 2.
                            if (!string.IsNullOrWhiteSpace(item.createdOn))
                            {
                                var label = new Label { TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 18, Text = "Recorded On: " };
                                ((Grid)frame.Content).Children.Add(label, 0, 0);

                                var label1 = new Label { TextColor = Color.Black, FontSize = 16, Text = item.createdOn, Margin = new Thickness(5, 0, 0, 0) };
                                ((Grid)frame.Content).Children.Add(label1, 1, 0);
                                ((Grid)frame.Content).RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });


                            }

                            if (!string.IsNullOrWhiteSpace(item.createdBy))
                            {
                                var label2 = new Label {  TextColor = Color.Black,FontAttributes = FontAttributes.Bold, FontSize = 18, Text = "Recorded By: " };
                                ((Grid)frame.Content).Children.Add(label2, 0, 1);
                                
                                var label3 = new Label { TextColor = Color.Black,  FontSize = 16, Text = item.createdBy, Margin = new Thickness(5, 0, 0, 0) };
                                ((Grid)frame.Content).Children.Add(label3, 1, 1);
                                ((Grid)frame.Content).RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });


                            }


                            if (!string.IsNullOrWhiteSpace(item.CCsPerDay))
                            {
                                var label4 = new Label { Text = "CCs Per Day:", TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 18 };
                                ((Grid)frame.Content).Children.Add(label4, 0, 2);

                                var label5 = new Label { Text = item.CCsPerDay, TextColor = Color.Black, FontSize = 16, Margin = new Thickness(5, 0, 0, 0) };
                                ((Grid)frame.Content).Children.Add(label5, 1, 2);
                                ((Grid)frame.Content).RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });


                            }

                            // A card is added even when all three fields are blank, which leaves
                            // an empty frame.
                            PastNotesList.Children.Add(frame);
                        }
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        // A 404 shows the alert, logs the same response event as a success, then
                        // leaves the page.
                        await DisplayAlert("Message", "Data not found", "Ok");
                        Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response",
                            new Segment.Model.Properties().Add("User Email", Utils.Settings.Email)
                            .Add("Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory")
                           .Add("Request Status", response.StatusCode)
                           .Add("Req Json", reqJson)
                            );
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // Other failing statuses show the alert and leave the page without an
                        // analytics event.
                        await DisplayAlert("Message", "Data not found", "Ok");
                        await Navigation.PopAsync();
                    }
                    // Reached on every path that does not throw, after any navigation has already
                    // finished.
                    overlay.IsVisible = false;
                }
            }
            catch (Exception ep)
            {
                // On an exception the overlay is hidden, but no alert is shown and the page stays
                // open with whatever PastNotesList already held.
                overlay.IsVisible = false;
                // Records the stack trace, the message, a class and method tag, and the endpoint
                // address.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties().Add("User Email", Utils.Settings.Email)
                    .Add("Exception ", ep.StackTrace)
                     .Add("Exception Message ", ep.Message)
                     .Add("Exception Class", "FluidRestrictionHistory/GetFluidHistory")
                     .Add("Exception WS", "https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory"));

            }
        }

    }
}
