/*
 * Shows the saved catheter-care assessment history for one care client as a scrollable list of
 * cards. The constructor stores the client's position and starts GetCatheterHistory, which posts a
 * JSON request naming the module, the client's identifier and the logged-in employee's identifier.
 * On success it turns each returned record into a frame holding a two-column grid of labels and
 * adds it to PastNotesList. On a failed status it shows an alert and leaves the page. Request
 * outcomes and exceptions are sent to Segment analytics, and the overlay is visible while the
 * request runs.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using System;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory
{
    public partial class CatheterCareHistory : ContentPage
    {
        /// <summary>
        /// Position in Date_Shifts.careClientuuid that picks which client's history to request; it
        /// is read only inside GetCatheterHistory.
        /// </summary>
        private int clientIndex;
        public CatheterCareHistory(int clientIndex)
        {
            // The index must be stored before the load starts, because GetCatheterHistory reads it
            // to build the request.
            this.clientIndex = clientIndex;
            InitializeComponent();
            // The returned task is not awaited, so the constructor returns while the request is
            // still running and the list fills in later. The named UI elements exist here because
            // InitializeComponent ran on the line above.
            GetCatheterHistory();
        }

        /// <summary>
        /// Any exception in the request, parsing or list building is caught below and sent to
        /// analytics. The user sees no alert and the page stays open.
        /// </summary>
        async System.Threading.Tasks.Task GetCatheterHistory()
        {
            try
            {
                // The overlay covers the page while the request runs. It is hidden again after
                // every branch and in the catch.
                overlay.IsVisible = true;
                using (HttpClient client = new HttpClient())
                {
                    // Making JSON request
                    string mediaType = "application/json";
                    // Request body with three string fields: moduleName is fixed to catheter_care
                    // so only that module's revisions come back, and the other two identify the
                    // client and the employee.
                    var jsonObj = new JObject();
                    jsonObj.Add("moduleName", "catheter_care");
                    // An index outside the array's bounds throws here, and the catch handles it.
                    jsonObj.Add("careClientUuid", QualaVio.Views.Home.Date_Shifts.careClientuuid[clientIndex]);
                    jsonObj.Add("loginUUID", QualaVio.Utils.Settings.EmployeUUID);
                    HttpResponseMessage message = await client.PostAsync("https://api.carenotes.example/CareServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory", new StringContent(jsonObj.ToString(), Encoding.UTF8, mediaType));

                    // Any 2xx status goes down this branch. 404 and all other statuses go to the
                    // alert branches below.
                    if (message.IsSuccessStatusCode)
                    {
                        message.EnsureSuccessStatusCode();
                        var response = await message.Content.ReadAsStringAsync();
                        // The body is parsed into the catheter-history response model. A null
                        // result or a null list makes the lines below throw, and the catch handles
                        // that.
                        QualaVio.Models.Response.JsonResponse_CatheterHistory responseInfo = JsonConvert.DeserializeObject<QualaVio.Models.Response.JsonResponse_CatheterHistory>(response);

                        // The service's own response code is sent to analytics alongside the HTTP
                        // status.
                        string responseCode = responseInfo.responseCode;
                        // Sends the response code, keyed by the stored mobile phone number.
                        Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties()
                        {
                            { "User Email", QualaVio.Utils.Settings.Email },
                            { "Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory" },
                            { "Request Status", message.StatusCode },
                            { "Response",responseCode },
                        });

                        // Clearing first means a repeat load replaces the cards instead of
                        // appending duplicates.
                        PastNotesList.Children.Clear();
                        // Each record becomes one card, in the order the service returns them.
                        foreach (QualaVio.Models.Response.PastCatheterCareList list in responseInfo.list)
                        {
                            var profileFrame = new Frame
                            {
                                HasShadow = false,
                                Padding = 10,
                                BorderColor = Color.LightGray,
                                BackgroundColor = Color.White,
                                Margin = new Thickness(5)
                            };
                            var grid = new Grid
                            {
                                ColumnSpacing = 5,
                                RowSpacing = 5
                            };
                            // Fixed 200-unit column for the bold captions; the star column gives
                            // the values the remaining width.
                            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 200 });
                            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                            // Each field has a fixed row (recorded on 0, recorded by 1, required
                            // catheter 2, catheter type 3). A field that is null, empty or
                            // whitespace adds no labels and no row definition, but the later
                            // fields keep their fixed row numbers.
                            if (!string.IsNullOrWhiteSpace(list.createdOn))
                            {
                                var createdOnLabel = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded On: "
                                };
                                // Grid.Children.Add takes the column first, then the row, so this
                                // caption goes in column 0, row 0.
                                grid.Children.Add(createdOnLabel, 0, 0);
                                var createdOnValue = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = list.createdOn,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                grid.Children.Add(createdOnValue, 1, 0);
                                // Row definitions are added one per field shown. With all four
                                // fields present, this gives four equal star rows.
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            }
                            if (!string.IsNullOrWhiteSpace(list.createdBy))
                            {
                                var createdByLabel = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded By: "
                                };
                                grid.Children.Add(createdByLabel, 0, 1);
                                var createdByValue = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = list.createdBy,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                grid.Children.Add(createdByValue, 1, 1);
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            }
                            // The value is shown as the service returns it, as a string, without
                            // converting it to yes/no.
                            if (!string.IsNullOrWhiteSpace(list.IsRequireCatheter))
                            {
                                var requireCatheterLabel = new Label
                                {
                                    Text = "Required Catheter:",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18
                                };
                                grid.Children.Add(requireCatheterLabel, 0, 2);
                                var requireCatheterValue = new Label
                                {
                                    Text = list.IsRequireCatheter,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                grid.Children.Add(requireCatheterValue, 1, 2);
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            }
                            if (!string.IsNullOrWhiteSpace(list.CatheterType))
                            {
                                var catheterTypeLabel = new Label
                                {
                                    Text = "Catheter Type:",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18
                                };
                                grid.Children.Add(catheterTypeLabel, 0, 3);
                                var catheterTypeValue = new Label
                                {
                                    Text = list.CatheterType,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                grid.Children.Add(catheterTypeValue, 1, 3);
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            }
                            // The grid becomes the card's content and the card is appended to the
                            // page's list container.
                            profileFrame.Content = grid;
                            PastNotesList.Children.Add(profileFrame);
                        }
                    }
                    else if (message.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        // The alert is awaited, so the user dismisses it before the page is
                        // popped.
                        await DisplayAlert("Message", "Data not found", "Ok");
                        Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties()
                        {
                            { "User Email", QualaVio.Utils.Settings.Email },
                            { "Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory" },
                            { "Request Status", message.StatusCode }
                        });
                        // The page is removed from the navigation stack, returning to the previous
                        // page.
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // Every other non-success status gives the same alert and pop as 404, but
                        // sends nothing to analytics.
                        await DisplayAlert("Message", "Data not found", "Ok");
                        await Navigation.PopAsync();
                    }
                    // Runs after all three branches. On the failure branches the page has already
                    // been popped by this point.
                    overlay.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                // Hides the overlay so a failure during the request does not leave it covering the
                // page.
                overlay.IsVisible = false;
                // Records the stack trace, the message and the method where the exception
                // happened, under the same phone-number key as the response events.
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", QualaVio.Utils.Settings.Email },
                    { "Exception ", e.StackTrace },
                    { "Exception Message ", e.Message },
                    { "Exception Class", "CatheterCareHistory/GetCatheterHistory" },
                    { "Exception WS", "https://api.carenotes.example/CareServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory" }
                });
            }
        }
    }
}
