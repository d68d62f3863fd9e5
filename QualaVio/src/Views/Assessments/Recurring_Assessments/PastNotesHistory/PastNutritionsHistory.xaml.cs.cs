/*
 * Loads one client's nutrition revision history from a web service and shows each entry as a
 * bordered card on this page. The constructor stores the client index and starts the asynchronous
 * load without awaiting it, so the page opens first and fills in when the response arrives. The
 * request names the module, the client's UUID looked up by that index and the logged-in employee's
 * UUID. A success response is deserialized and turned into one frame per entry, while a 404 or any
 * other failure status shows an alert and pops the page. Outcomes are reported to Segment
 * analytics, and a busy overlay covers the page during the call.
 */
using QualaVio.Models;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Multilingual;
using Segment;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PastNutritionsHistory : ContentPage
    {
        /// <summary>
        /// Position of this client in Date_Shifts.careClientuuid; it is read only when the request
        /// body is built.
        /// </summary>
        int clientIndex;
        public PastNutritionsHistory(int clientIndex)
        {
            this.clientIndex = clientIndex;
            // InitializeComponent must run before the load starts, because the load immediately
            // touches overlay and PastNotesList, which exist only once the XAML is built.
            InitializeComponent();
            // The returned task is not awaited, so the constructor returns at the first await
            // inside. Any exception is handled by the method's own catch block rather than
            // reaching the caller.
            GetNutritionsHistory();
        }

        /// <summary>
        /// Runs the full fetch-and-render cycle. Failures are reported only through analytics; on
        /// an exception the page stays open with whatever it already showed, since the catch block
        /// neither alerts nor navigates.
        /// </summary>
        private async Task GetNutritionsHistory()
        {
            try
            {
                // Shown before the request. The success and failure branches hide it again at the
                // end of the try, and the catch block hides it when an exception cuts that path
                // short.
                overlay.IsVisible = true;
                using (HttpClient httpClient = new HttpClient())
                {
                    var contentType = "application/json";
                    // Request body: the fixed module name "nutrition", the UUID found at
                    // clientIndex and the logged-in employee's UUID. If the UUID lookup throws,
                    // control goes straight to the catch block.
                    JObject jsonrequestObj = new JObject
                    {
                        { "moduleName", "nutrition" },
                        { "careClientUuid", Date_Shifts.careClientuuid[clientIndex]},
                        { "loginUUID", Settings.EmployeUUID }

                    };
                    // A second copy of the request as a parsed JObject. It is used only as the
                    // "Req Json" value in the analytics events; the body actually posted is
                    // jsonrequestObj.ToString().
                    var jsonrequest = JObject.Parse(JsonConvert.SerializeObject(jsonrequestObj));
                    // PostAsync returns normally for error statuses, so those are handled by the
                    // branches below. Transport failures throw and end in the catch block.
                    var responseMessage = await httpClient.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory", new StringContent(jsonrequestObj.ToString(), Encoding.UTF8, contentType));
                    if (responseMessage.IsSuccessStatusCode)
                    {
                        responseMessage.EnsureSuccessStatusCode();

                        var responseBody = await responseMessage.Content.ReadAsStringAsync();

                        // Maps the body onto JsonResponse_NutritionHistory; the entries to display
                        // come from its list property.
                        var response = JsonConvert.DeserializeObject<JsonResponse_NutritionHistory>(responseBody);
                        var statusCode = response.responseCode;
                        // Records the call under the phone number as user id, including the
                        // status, the full response body and the request.
                        Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties()
                        {
                            {"User Email", Settings.Email },
                            {"Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory" },
                            {"Request Status", responseMessage.StatusCode },
                            {"Response", responseBody},
                            {"Req Json", jsonrequest}
                        });
                        // Cleared first so a repeated load replaces the cards instead of appending
                        // a second set.
                        PastNotesList.Children.Clear();
                        // One frame per entry, in the order the service returns them. An empty
                        // list leaves the page blank, and a null list throws into the catch block.
                        foreach (var items in response.list)
                        {
                            Frame frame = new Frame
                            {
                                HasShadow = false,
                                Padding = 10,
                                BorderColor = Color.LightGray,
                                BackgroundColor = Color.White,
                                Margin = 5,
                            };
                            // Two columns: a fixed 200-unit column for the bold caption and a star
                            // column that takes the remaining width for the value.
                            Grid grid = new Grid
                            {
                                ColumnSpacing = 5,
                                RowSpacing = 5,
                                ColumnDefinitions = {
                                    new ColumnDefinition
                                    {
                                        Width = 200
                                    },
                                    new ColumnDefinition
                                    {
                                        Width = new GridLength(1, GridUnitType.Star)
                                    }
                                }
                            };
                            // Each field is shown only when it is not blank, and always at its own
                            // fixed row index (0 for date through 4 for needs). A missing field
                            // therefore leaves its index unused instead of moving later fields up.
                            // One star-height row definition is appended for each field that is
                            // shown.
                            if (!string.IsNullOrWhiteSpace(items.createdOn))
                            {
                                var labelx = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded On: ",
                                };
                                grid.Children.Add(labelx, 0, 0);
                                var value = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = items.createdOn,
                                    Margin = new Thickness(5, 0, 0, 0),
                                };
                                grid.Children.Add(value, 1, 0);
                                grid.RowDefinitions.Add(new RowDefinition
                                {
                                    Height = new GridLength(1, GridUnitType.Star)
                                });
                            }
                            // Row 1; present only when the entry has a non-blank author.
                            if (!string.IsNullOrWhiteSpace(items.createdBy))
                            {
                                var labelx = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded By: ",
                                };
                                grid.Children.Add(labelx, 0, 1);
                                var value = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = items.createdBy,
                                    Margin = new Thickness(5, 0, 0, 0),
                                };
                                grid.Children.Add(value, 1, 1);
                                grid.RowDefinitions.Add(new RowDefinition
                                {
                                    Height = new GridLength(1, GridUnitType.Star)
                                });
                            }
                            // Row 2; the schedule text is shown as returned, without reformatting.
                            if (!string.IsNullOrWhiteSpace(items.TubeFeedingSchedule))
                            {
                                var labelx = new Label
                                {
                                    Text = "Tube Feeding Schedule:",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                };
                                grid.Children.Add(labelx, 0, 2);
                                var value = new Label
                                {
                                    Text = items.TubeFeedingSchedule,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0),
                                };
                                grid.Children.Add(value, 1, 2);
                                grid.RowDefinitions.Add(new RowDefinition
                                {
                                    Height = new GridLength(1, GridUnitType.Star)
                                });
                            }
                            // Row 3.
                            if (!string.IsNullOrWhiteSpace(items.SupplementsTaken))
                            {
                                var labelx = new Label
                                {
                                    Text = "Supplements:",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                };
                                grid.Children.Add(labelx, 0, 3);
                                var value = new Label
                                {
                                    Text = items.SupplementsTaken,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0),
                                };
                                grid.Children.Add(value, 1, 3);
                                grid.RowDefinitions.Add(new RowDefinition
                                {
                                    Height = new GridLength(1, GridUnitType.Star)
                                });
                            }
                            // Row 4, the last field; the grid never uses more than five rows.
                            if (!string.IsNullOrWhiteSpace(items.NutritionNeeds))
                            {
                                var labelx = new Label
                                {
                                    Text = "Nutrition Needs:",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                };
                                grid.Children.Add(labelx, 0, 4);
                                var value = new Label
                                {
                                    Text = items.NutritionNeeds,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0),
                                };
                                grid.Children.Add(value, 1, 4);
                                grid.RowDefinitions.Add(new RowDefinition
                                {
                                    Height = new GridLength(1, GridUnitType.Star)
                                });
                            }

                            // The grid becomes the card's content, and the card is added below
                            // those from earlier entries.
                            frame.Content = grid;
                            PastNotesList.Children.Add(frame);
                        }
                    }
                    else if (responseMessage.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        // The alert is awaited before the page is popped, so the user dismisses it
                        // while still on this page. This event carries no response body, unlike
                        // the success event.
                        await DisplayAlert("Message", "Data not found", "Ok");
                        Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties()
                        {
                            {"User Email", Settings.Email },
                            {"Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory" },
                            {"Request Status", responseMessage.StatusCode },
                            {"Req Json", jsonrequest}
                        });
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // Any other non-success status shows the same alert and leaves the page,
                        // but sends no analytics event.
                        await DisplayAlert("Message", "Data not found", "Ok");
                        await Navigation.PopAsync();
                    }
                    // Reached after all three branches, including after PopAsync in the failure
                    // branches.
                    overlay.IsVisible = false;
                    jsonrequest = null;
                    responseMessage = null;
                }
            }
            catch (Exception ex)
            {
                overlay.IsVisible = false;
                // Records the exception's stack trace and message together with the endpoint URL
                // under the same phone-number user id.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email },
                    { "Exception ", ex.StackTrace },
                    { "Exception Message ", ex.Message },
                    { "Exception Class", "CatheterCareHistory/GetCatheterHistory" },
                    { "Exception WS", "https://api.service.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory" }
                });
            }
        }
    }
}
