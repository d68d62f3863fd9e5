/*
 * Fetches and shows the bowel program revision history for one care client, drawn as a stack of
 * cards on a page. The constructor stores the client index and then starts GetBowelHistory without
 * awaiting it, so the page appears while the request is still running. GetBowelHistory posts a
 * JSON request that names the module, the client UUID taken from Date_Shifts.careClientuuid at
 * that index, and the logged-in employee. On success it rebuilds PastNotesList with one card per
 * returned entry. On a 404 or any other failure status it alerts the user and pops the page, and
 * any exception hides the overlay and is sent to Segment analytics.
 */
using QualaVio.Models.Response;
using Segment;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BowelMonitorHistory : ContentPage
    {
        /// <summary>
        /// Position in Views.Home.Date_Shifts.careClientuuid; GetBowelHistory reads it to pick the
        /// client's UUID, so it must be set before that call.
        /// </summary>
        int clientIndex;
        public BowelMonitorHistory(int clientIndex)
        {
            this.clientIndex = clientIndex;
            // Must run before GetBowelHistory, because that method uses the XAML-defined overlay
            // and PastNotesList elements.
            InitializeComponent();
            GetBowelHistory();
        }

        /// <summary>
        /// Called only from the constructor; it catches every exception itself, so the unobserved
        /// Task never faults.
        /// </summary>
        private async Task GetBowelHistory()
        {
            try
            {
                // The loading overlay stays visible until one of the branches below finishes, or
                // until the catch block hides it.
                overlay.IsVisible = true;
                using (var client = new HttpClient())
                {

                    string mediaType = "application/json";

                    JObject jObject = new JObject();
                    jObject.Add("moduleName", "bowel_program");
                    // An index outside careClientuuid throws here; the catch block then hides the
                    // overlay and logs the exception, and no alert is shown.
                    jObject.Add("careClientUuid", Views.Home.Date_Shifts.careClientuuid[clientIndex]);
                    jObject.Add("loginUUID",Utils.Settings.EmployeUUID);

                    // This parsed copy of the request is only used as "Req Json" in analytics. The
                    // body actually posted is jObject.ToString().
                    var reqJson = JObject.Parse(JsonConvert.SerializeObject(jObject));
                    // The body is a flat object with moduleName "bowel_program", careClientUuid
                    // and loginUUID; the response status decides which branch follows.
                    var postRes = await client.PostAsync("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory", new StringContent(jObject.ToString(), Encoding.UTF8, mediaType));
                    
                    
                    if (postRes.IsSuccessStatusCode)
                    {
                        // The status is already known to be a success here, so this call does not
                        // throw.
                        postRes.EnsureSuccessStatusCode();
                        var content = await postRes.Content.ReadAsStringAsync();
                        // If the response body is the JSON literal null, values is null and the
                        // values.list access below throws into the catch block, as it does if list
                        // itself is missing.
                        var values = JsonConvert.DeserializeObject<JsonResponse_BowelHistory>(content);
                        var items = values.responseCode;

                        // Tracked only after the body has been read and deserialized, so a bad
                        // body is logged as an Exception event instead of a Response event.
                        Analytics.Client.Track(Utils.Settings.MobilePhone,
                    "Response", new Segment.Model.Properties
                    {
                     {"User Email",Utils.Settings.Email },
                        { "Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory"},
                {"Request Status",postRes.StatusCode },
                                    { "Req Json" ,reqJson}
            });

                        // Removes cards from any earlier load so entries are not shown twice.
                        PastNotesList.Children.Clear();
                        foreach (var list in values.list)
                        {
                            // Each entry becomes a light-bordered card that holds a two-column
                            // grid of title and value labels.
                            var cardFrame = new Frame()
                            {
                                HasShadow = false,
                                Padding = 10,
                                BorderColor = Color.LightGray,
                                BackgroundColor = Color.White,
                                Margin = new Thickness(5)
                            };

                            var panel = new Grid()
                            {
                                ColumnSpacing = 5,
                                RowSpacing = 5
                            };

                            // Titles go in a fixed 200-unit first column, and values fill the
                            // remaining width in the second.
                            panel.ColumnDefinitions.Add(new ColumnDefinition()
                            {
                                Width = new GridLength(200)
                            });
                            panel.ColumnDefinitions.Add(new ColumnDefinition()
                            {
                                Width = new GridLength(1, GridUnitType.Star)
                            });

                            // Each field has a fixed grid row (date 0, recorder 1, performer 2)
                            // and is drawn only when it is not null, empty or whitespace.
                            if (!string.IsNullOrWhiteSpace(list.createdOn))
                            {
                                //Display title for the section
                                var noLabel = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded On: "
                                };
                                panel.Children.Add(noLabel, 0, 0);

                                //Display recorded date
                                var noLabelVal = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = list.createdOn,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                panel.Children.Add(noLabelVal, 1, 0);

                                // A star-height row is added only when its field is shown, so an
                                // entry with no non-blank fields gets an empty card.
                                panel.RowDefinitions.Add(new RowDefinition()
                                {
                                    Height = new GridLength(1, GridUnitType.Star)
                                });
                            }

                            if (!string.IsNullOrWhiteSpace(list.createdBy))
                            {
                                //Display title for the section
                                var noLabel = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded By: "
                                };
                                panel.Children.Add(noLabel, 0, 1);

                                //Display who recorded it
                                var noLabelVal = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = list.createdBy,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                panel.Children.Add(noLabelVal, 1, 1);

                                panel.RowDefinitions.Add(new RowDefinition()
                                {
                                    Height = new GridLength(1, GridUnitType.Star)
                                });
                            }

                            // BowelProgramPerformBy is the only module-specific field; the other
                            // two are common record metadata.
                            if (!string.IsNullOrWhiteSpace(list.BowelProgramPerformBy))
                            {
                                //Display title for the section
                                var akLabel = new Label
                                {
                                    Text = "Performed By:",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18
                                };
                                panel.Children.Add(akLabel, 0,2);

                                //Display who performed it
                                var akResponse = new Label
                                {
                                    Text = list.BowelProgramPerformBy,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                panel.Children.Add(akResponse, 1, 2);

                                panel.RowDefinitions.Add(new RowDefinition()
                                {
                                    Height = new GridLength(1, GridUnitType.Star)
                                });
                            }

                            cardFrame.Content = panel;
                            PastNotesList.Children.Add(cardFrame);
                        }
                        
                    }
                    else if (postRes.StatusCode == HttpStatusCode.NotFound)
                    {
                        // The alert is awaited first, so the page pops only after the user
                        // dismisses it.
                        await DisplayAlert("Message", "Data not found", "Ok");

                        Analytics.Client.Track(Utils.Settings.MobilePhone,
                    "Response", new Segment.Model.Properties
                    {
                    {"User Email",Utils.Settings.Email },
                        { "Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory"},
                {"Request Status",postRes.StatusCode },
                                    { "Req Json" ,reqJson}

            });

                        // Leaves the history page, because there is nothing to show.
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // Other non-success statuses get the same message and navigation, but no
                        // analytics event is sent.
                        await DisplayAlert("Message", "Data not found", "Ok");
                        await Navigation.PopAsync();
                    }
                    // Reached after every status branch; in the failure branches this runs after
                    // the page has already been popped.
                    overlay.IsVisible = false;
                    jObject = null;
                    postRes = null;
                }
            }
            catch (Exception ex)
            {
                // The catch block does not alert or navigate, so after a failure the user stays on
                // a page with no cards.
                overlay.IsVisible = false;
                // The stack trace, message, a fixed class/method tag and the endpoint URL are sent
                // so the failure can be traced without a device log.
                Analytics.Client.Track(Utils.Settings.MobilePhone,
                        "Exception", new Segment.Model.Properties
                        {
            {"User Email",Utils.Settings.Email },
                {"Exception ",ex.StackTrace },
                { "Exception Message " ,ex.Message},
                { "Exception Class" ,"BowelMonitorHistory/GetBowelHistory"},
                { "Exception WS" ,"https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory"}

            });
            }
        }
    }
}
