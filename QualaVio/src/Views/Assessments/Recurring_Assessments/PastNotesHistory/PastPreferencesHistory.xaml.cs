/*
 * Shows a care client's recorded discharge preferences as a history: the constructor starts a POST
 * to the revision-history web service for the "discharge_preferance" module and turns the reply
 * into one bordered card per entry. The client is picked by the index passed in, looked up in the
 * shared Date_Shifts.careClientuuid collection, and the employee UUID from Settings is sent with
 * it. An overlay covers the page while the request runs and is hidden again after success, after a
 * non-success reply and in the catch block. A non-success status shows an alert and pops the page;
 * success, a 404 and exceptions are reported to Segment analytics.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QualaVio.Models;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Segment;
using QualaVio.Models.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class PastPreferencesHistory : ContentPage
    {
        /// <summary>
        /// Position of the client in Date_Shifts.careClientuuid, read only when the request body is
        /// built.
        /// </summary>
        int clientIndex;
        public PastPreferencesHistory(int clientIndex)
        {
            this.clientIndex = clientIndex;
            // Must run before the fetch starts, because the method uses the overlay and
            // PastNotesList elements created here.
            InitializeComponent();
            // Not awaited, so the constructor returns before the reply arrives. The method catches
            // its own exceptions, so a failure shows up only as the overlay being hidden and an
            // analytics event, never as an exception to the caller.
            GetPastPreferences();
        }

        /// <summary>
        /// Builds the request, posts it, and on success rebuilds PastNotesList from the returned
        /// list. On failure it leaves the page instead.
        /// </summary>
        async Task GetPastPreferences()
        {
            try
            {
                // Blocks the page until one of the exit paths hides the overlay again.
                overlay.IsVisible = true;

                // The client is disposed when this block ends, so each load opens a new
                // HttpClient.
                using (var client = new HttpClient())
                {
                    string mediaType = "application/json";

                    // The body has three fields: the module name, the client's UUID and the
                    // logged-in employee's UUID.
                    JObject JsonObject = new JObject();
                    JsonObject.Add("moduleName", "discharge_preferance");
                    // An index outside the collection throws here, before any request is sent, and
                    // execution jumps to the catch block.
                    JsonObject.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    JsonObject.Add("loginUUID", Settings.EmployeUUID);

                    // A parsed copy of the same body, used only in the analytics events. The
                    // request itself sends JsonObject.ToString().
                    JObject jo = JObject.Parse(JsonConvert.SerializeObject(JsonObject));

                    var response = await client.PostAsync("https://api.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory", new StringContent(JsonObject.ToString(), Encoding.UTF8, mediaType));
                    if (response.IsSuccessStatusCode)
                    {
                        response.EnsureSuccessStatusCode();
                        var result = await response.Content.ReadAsStringAsync();
                        // If the reply has no list, the foreach below throws and the catch block
                        // runs. The overlay is hidden, no alert appears and the page stays open.
                        JsonResponse_PastPreferences data = JsonConvert.DeserializeObject<JsonResponse_PastPreferences>(result);
                        string status = data.responseCode;

                        Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties()
                        {
                            {"User Email", Settings.Email},
                            {"Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory" },
                            {"Request Status", response.StatusCode},
                            {"Response", result},
                            {"Req Json", jo}

                        });

                        // Cleared first so the new cards replace any earlier ones. An empty list
                        // leaves the page blank.
                        PastNotesList.Children.Clear();
                        foreach (PastPreferencesList notes in data.list)
                        {
                            Frame mainFrame = new Frame()
                            {
                                HasShadow = false,
                                Padding = 10,
                                BorderColor = Color.LightGray,
                                BackgroundColor = Color.Transparent,
                                Margin = new Thickness(5)
                            };
                            Grid mainGrid = new Grid()
                            {
                                ColumnSpacing = 5,
                                RowSpacing = 5
                            };
                            // The caption column is fixed at 200 units and the value column takes
                            // the remaining width.
                            mainGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = 200 });
                            mainGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                            // Each of the six fields has a fixed row index from 0 to 5, and a
                            // star-height row definition is added only when that field is
                            // non-blank. For example, an entry with all six fields filled gets six
                            // rows with labels in rows 0 through 5, while one with only createdOn
                            // and createdBy gets two rows.
                            if (!string.IsNullOrWhiteSpace(notes.createdOn))
                            {
                                // Each present field gives a bold 18-point caption in column 0 and
                                // a 16-point value with a small left margin in column 1.
                                Label lblF = new Label { TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 18 };
                                lblF.Text = "Recorded On: ";
                                mainGrid.Children.Add(lblF, 0, 0);
                                Label lblL = new Label { TextColor = Color.Black, FontSize = 16, Margin = new Thickness(5, 0, 0, 0) };
                                lblL.Text = notes.createdOn;
                                mainGrid.Children.Add(lblL, 1, 0);
                                mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                            }
                            if (!string.IsNullOrWhiteSpace(notes.createdBy))
                            {
                                Label lblF = new Label { TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 18 };
                                lblF.Text = "Recorded By: ";
                                mainGrid.Children.Add(lblF, 0, 1);
                                Label lblL = new Label { TextColor = Color.Black, FontSize = 16, Margin = new Thickness(5, 0, 0, 0) };
                                lblL.Text = notes.createdBy;
                                mainGrid.Children.Add(lblL, 1, 1);
                                mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                            }
                            if (!string.IsNullOrWhiteSpace(notes.ChoiceOfArrangementOfFirstPreference))
                            {
                                // The four preference fields set Text in the initializer, while
                                // the two fields above set it afterwards; the result is the same.
                                Label lblF = new Label { Text = "First Arrangment Preference:", TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 18 };
                                mainGrid.Children.Add(lblF, 0, 2);
                                Label lblL = new Label { Text = notes.ChoiceOfArrangementOfFirstPreference, TextColor = Color.Black, FontSize = 16, Margin = new Thickness(5, 0, 0, 0) };
                                mainGrid.Children.Add(lblL, 1, 2);
                                mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                            }
                            if (!string.IsNullOrWhiteSpace(notes.SpecificsOfFirstPreference))
                            {
                                Label lblF = new Label { Text = "First Specific Preference:", TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 18 };
                                mainGrid.Children.Add(lblF, 0, 3);
                                Label lblL = new Label { Text = notes.SpecificsOfFirstPreference, TextColor = Color.Black, FontSize = 16, Margin = new Thickness(5, 0, 0, 0) };
                                mainGrid.Children.Add(lblL, 1, 3);
                                mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                            }
                            if (!string.IsNullOrWhiteSpace(notes.ChoiceOfArrangementOfSecondPreference))
                            {
                                Label lblF = new Label { Text = "Second Arrangment Preference:", TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 18 };
                                mainGrid.Children.Add(lblF, 0, 4);
                                Label lblL = new Label { Text = notes.ChoiceOfArrangementOfSecondPreference, TextColor = Color.Black, FontSize = 16, Margin = new Thickness(5, 0, 0, 0) };
                                mainGrid.Children.Add(lblL, 1, 4);
                                mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                            }
                            if (!string.IsNullOrWhiteSpace(notes.SpecificsOfSecondPreference))
                            {
                                Label lblF = new Label { Text = "Second Specific Preference:", TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 18 };
                                mainGrid.Children.Add(lblF, 0, 5);
                                Label lblL = new Label { Text = notes.SpecificsOfSecondPreference, TextColor = Color.Black, FontSize = 16, Margin = new Thickness(5, 0, 0, 0) };
                                mainGrid.Children.Add(lblL, 1, 5);
                                mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                            }
                            // The card holds the grid and is appended in list order, so cards
                            // appear in the order the service returns them.
                            mainFrame.Content = mainGrid;
                            PastNotesList.Children.Add(mainFrame);
                        }
                    }
                    else
                    {
                        // Only a 404 is tracked, and that event carries the status and request but
                        // no response body. Any other non-success status shows the same alert and
                        // pops the page without tracking.
                        if (response.StatusCode == HttpStatusCode.NotFound)
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");

                            Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties()
                            {

                                {"User Email", Settings.Email},

                                {"Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory" },

                                {"Request Status", response.StatusCode},

                                {"Req Json", jo}

                            });

                            // Removes this page from the navigation stack, returning the user to
                            // the previous screen.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                            await Navigation.PopAsync();
                        }
                    }
                }
                // Also runs after the failure paths, so the overlay is hidden even when the page
                // has already been popped.
                overlay.IsVisible = false;
            }
            catch (Exception btn)
            {
                // Hidden first so the page is usable again; no alert is shown, so after an
                // exception the page stays open with whatever PastNotesList holds.
                overlay.IsVisible = false;

                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    {"User Email", Settings.Email},
                    {"Exception ", btn.StackTrace},
                    {"Exception Message ", btn.Message},
                    {"Exception Class", "PastPreferencesHistory/GetPastPreferences" },
                    {"Exception WS", "https://api.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory" }

                });
            }
        }
    }
}
