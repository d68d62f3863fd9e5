/*
 * Loads the wound-assessment revision history for one care client from a web service and shows
 * each revision as a card of label/value rows on this page. The constructor stores the client's
 * index, builds the XAML and starts the load without awaiting it. The load shows a loading
 * overlay, POSTs a JSON request built from the shared shift data and saved settings, and on
 * success rebuilds the PastNotesList layout from the response. On a failed status it alerts the
 * user and pops the page, and any exception hides the overlay and is reported to analytics.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Models.Response;
using QualaVio.Utils;
using Segment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PastWoundHistory : ContentPage
    {
        /// <summary>
        /// Position of the client in Home.Date_Shifts.careClientuuid, used to pick the client's
        /// UUID for the request.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// InitializeComponent has to run before GetPastWoundHistory, because the load reads the
        /// XAML-named elements overlay and PastNotesList, which are assigned during
        /// InitializeComponent. The returned Task is not awaited, so the constructor returns at the
        /// load's first await and the rest finishes later on the UI context.
        /// </summary>
        public PastWoundHistory(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            GetPastWoundHistory();
        }

        /// <summary>
        /// Does all the work of the page: request, analytics, and building or closing the view.
        /// Every exception is caught here, so the un-awaited call in the constructor does not
        /// surface errors.
        /// </summary>
        private async Task GetPastWoundHistory()
        {
            try
            {
                // The overlay is shown before the network call so the user sees a loading state
                // while the request is in flight.
                overlay.IsVisible = true;

                // The client lives only for this one request and is disposed when the using block
                // ends, including when an exception leaves it.
                using (var client = new System.Net.Http.HttpClient())
                {
                    string mediaType = "application/json";
                    // Request body with three keys: the module name fixed to "wound", the selected
                    // client's UUID and the logged-in employee's UUID from Settings.
                    var json = new Newtonsoft.Json.Linq.JObject
                    {
                        { "moduleName", "wound" }, { "careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex] }, {"loginUUID", Settings.EmployeUUID }
                    };
                    // The body is sent as UTF-8 text with a JSON content type so the service
                    // parses it as JSON.
                    HttpContent content = new StringContent(json.ToString(), Encoding.UTF8, mediaType);

                    var response = await client.PostAsync("https://api.careservice.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory", content);

                    if (response.IsSuccessStatusCode)
                    {
                        response.EnsureSuccessStatusCode();
                        var data = await response.Content.ReadAsStringAsync();

                        // The whole response string is mapped onto JsonResponse_WoundHistory,
                        // whose list holds one PastWoundList entry per recorded revision.
                        JsonResponse_WoundHistory root = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_WoundHistory>(data);

                        string resCode = root.responseCode;

                        // The web service name and request status are sent to analytics on every
                        // successful call.
                        Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties() {
                    { "User Email",Settings.Email },
                    { "Response WS","/PreviousNotesWS/getAssessorModuleRevisionHistory" },
                    { "Request Status",response.StatusCode }
                    });


                        // Existing cards are removed first, so a second load replaces the history
                        // instead of appending duplicates.
                        PastNotesList.Children.Clear();

                        // Each history entry becomes one bordered Frame holding a two-column Grid.
                        // If root.list is null the loop throws, and the catch below hides the
                        // overlay and reports it; cards already added stay on screen.
                        foreach (PastWoundList g in root.list)
                        {

                            Frame mainFrame = new Frame
                            {
                                HasShadow = false,
                                Padding = 10,
                                BorderColor = Color.LightGray,
                                BackgroundColor = Color.White,
                                Margin = new Thickness(5)
                            };

                            Grid mainGrid = new Grid
                            {
                                ColumnSpacing = 5,
                                RowSpacing = 5
                            };
                            // Column 0 has a fixed width of 200 for the bold captions, and column
                            // 1 takes the remaining width for the values.
                            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 200 });
                            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                            // Each of the six fields has its own block with a fixed row index from
                            // 0 to 5. A field that is null, empty or whitespace is skipped
                            // entirely, but later fields keep their own row index rather than
                            // moving up. For example, with only createdBy and TreatmentPlan
                            // present, the labels go to rows 1 and 5.
                            if (!string.IsNullOrWhiteSpace(g.createdOn))
                            {
                                Label lbl1 = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded On: "
                                };
                                mainGrid.Children.Add(lbl1, 0, 0);

                                Label lbl2 = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = g.createdOn,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                mainGrid.Children.Add(lbl2, 1, 0);

                                // One star-height RowDefinition is added per field that is
                                // actually shown. The count of definitions therefore equals the
                                // number of present fields, not the highest row index used.
                                mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            }

                            if (!string.IsNullOrWhiteSpace(g.createdBy))
                            {
                                Label lbl1 = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded By: "
                                };
                                mainGrid.Children.Add(lbl1, 0, 1);

                                Label lbl2 = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = g.createdBy,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                mainGrid.Children.Add(lbl2, 1, 1);

                                mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            }

                            if (!string.IsNullOrWhiteSpace(g.LocationOfWound))
                            {
                                Label lbl1 = new Label
                                {
                                    Text = "Location Of Wounds: ",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                };
                                mainGrid.Children.Add(lbl1, 0, 2);

                                Label lbl2 = new Label
                                {
                                    Text = g.LocationOfWound,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                mainGrid.Children.Add(lbl2, 1, 2);

                                mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            }

                            if (!string.IsNullOrWhiteSpace(g.DecubitisLevel))
                            {
                                Label lbl1 = new Label
                                {
                                    Text = "Decubitis Level: ",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18
                                };

                                mainGrid.Children.Add(lbl1, 0, 3);

                                Label lbl2 = new Label
                                {
                                    Text = g.DecubitisLevel,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                mainGrid.Children.Add(lbl2, 1, 3);

                                mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            }

                            if (!string.IsNullOrWhiteSpace(g.WoundTreatingBy))
                            {
                                Label lbl1 = new Label
                                {
                                    Text = "Treated By: ",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18
                                };

                                mainGrid.Children.Add(lbl1, 0, 4);

                                Label lbl2 = new Label
                                {
                                    Text = g.WoundTreatingBy,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                mainGrid.Children.Add(lbl2, 1, 4);

                                mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            }

                            if (!string.IsNullOrWhiteSpace(g.TreatmentPlan))
                            {
                                Label lbl1 = new Label
                                {
                                    Text = "Treatment Plan: ",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18
                                };

                                mainGrid.Children.Add(lbl1, 0, 5);

                                Label lbl2 = new Label
                                {
                                    Text = g.TreatmentPlan,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                mainGrid.Children.Add(lbl2, 1, 5);

                                mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            }
                            // The card is only attached to the page after all its rows are filled
                            // in, so an entry with all six fields blank still adds an empty frame.
                            mainFrame.Content = mainGrid;
                            PastNotesList.Children.Add(mainFrame);
                        }
                    }
                    else
                    {
                        // A 404 is reported to the user, tracked in analytics with its status, and
                        // the page is closed.
                        if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                            Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties() {
                        { "User Email",Settings.Email },
                        { "Response WS","/PreviousNotesWS/getAssessorModuleRevisionHistory" },
                        { "Request Status",response.StatusCode }
                        });
                            // Popping while the constructor's fire-and-forget call is still
                            // running means the page can close before it finished appearing. The
                            // overlay is hidden afterwards at line 279, on a page that is no
                            // longer shown.
                            await Navigation.PopAsync();
                        }
                        else
                        {

                            // Any other failed status gets the same alert and the page is closed,
                            // but no analytics event is sent for it.
                            await DisplayAlert("Message", "Data not found", "Ok");
                            await Navigation.PopAsync();
                        }
                    }
                }

                
                // Reached after the success path and after both failure paths, so the overlay is
                // cleared whether the list was drawn or the page was popped.
                overlay.IsVisible = false;
            }
            catch (Exception ex)
            {
                // The overlay is hidden again here because the exception skipped line 279. Without
                // this, the loading screen would cover the page indefinitely.
                overlay.IsVisible = false;

                // The stack trace, message, a fixed location string and the service URL are sent
                // as one "Exception" event keyed by the user's phone number. The user sees no
                // alert on this path, only the page without its overlay.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() {
                    { "User Email",Settings.Email },
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message },
                    { "Exception Class","PastWoundHistory/GetPastWoundHistory" },
                    { "Exception WS","https://api.careservice.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory" }
                });
            }
        }
    }
}
