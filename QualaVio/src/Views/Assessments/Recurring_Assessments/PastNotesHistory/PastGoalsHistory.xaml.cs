/*
 * Shows one care client's goals revision history as a stack of cards. The constructor stores the
 * client's index and starts GetGoalsHistory, which posts a JSON request naming the "goals" module,
 * the client's UUID and the logged-in employee's UUID. A successful reply is turned into one
 * framed grid per history entry, added to PastNotesList. On a failed status the page alerts and
 * pops itself. Any exception is sent to analytics. The loading overlay is hidden once the call
 * finishes.
 */
using QualaVio.Models.Response;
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
    public partial class PastGoalsHistory : ContentPage
    {
        /// <summary>
        /// Position in Views.Home.Date_Shifts.careClientuuid that picks which client's history to
        /// request.
        /// </summary>
        int clientIndex;
        public PastGoalsHistory(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            // Not awaited, so the constructor returns while the request is still running.
            // Everything that touches the UI runs after InitializeComponent, because overlay and
            // PastNotesList must already exist.
            GetGoalsHistory();
        }



        /// <summary>
        /// Every failure is handled here and none is rethrown. Errors are reported through an alert
        /// or an analytics event, and the overlay is hidden at the end on every path.
        /// </summary>
        async Task GetGoalsHistory()
        {

            try
            {
                overlay.IsVisible = true;
                using (var client = new HttpClient())
                {

                    string mediaType = "application/json";

                    Newtonsoft.Json.Linq.JObject jsonObj = new Newtonsoft.Json.Linq.JObject();
                    jsonObj.Add("moduleName", "goals");
                    // clientIndex has to fall inside careClientuuid. Anything thrown while reading
                    // it is caught by the handler below.
                    jsonObj.Add("careClientUuid", Views.Home.Date_Shifts.careClientuuid[clientIndex]);
                    jsonObj.Add("loginUUID", Utils.Settings.EmployeUUID);

                    // A parsed copy of the request, used only as the "Req Json" property of the
                    // analytics events. The request body itself is built from jsonObj.
                    Newtonsoft.Json.Linq.JObject obj = Newtonsoft.Json.Linq.JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(jsonObj));
                    var response = await client.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory", new StringContent(jsonObj.ToString(), Encoding.UTF8, mediaType));
                    if (response.IsSuccessStatusCode)
                    {
                        response.EnsureSuccessStatusCode(); //Throw if not a success code. 
                        var responseString = await response.Content.ReadAsStringAsync();
                        // The reply must deserialize into JsonResponse_PastGoals with a list. If
                        // list is null, the foreach below throws, and the catch block handles it.
                        JsonResponse_PastGoals jsonResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_PastGoals>(responseString);
                        string responseCode = jsonResponse.responseCode;
                        Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email }, { "Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory" }, { "Request Status", response.StatusCode }, { "Response", responseString }, { "Req Json", obj } });
                        // Clearing first means a repeated call replaces the cards instead of
                        // appending to them. An empty list leaves the stack blank and shows no
                        // message.
                        PastNotesList.Children.Clear();
                        foreach (PastGoalsList pastGoals in jsonResponse.list)
                        {
                            Frame frame = new Frame
                            {
                                Padding = 10,
                                HasShadow = false,
                                BorderColor = Color.LightGray,
                                BackgroundColor = Color.White,
                                Margin = new Thickness(5)
                            };
                            // Two columns: a fixed 200-unit caption column, and a star column
                            // where the value takes the remaining width.
                            Grid grid = new Grid() { ColumnSpacing = 5, RowSpacing = 5 };
                            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 200 });
                            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                            // Each field is shown only if it is non-blank. Its labels go to a
                            // fixed row (0, 1 or 2), and one star row definition is added for each
                            // field shown. So with createdOn blank, "Recorded By" still goes to
                            // row 1 while only two row definitions exist.
                            if (string.IsNullOrWhiteSpace(pastGoals.createdOn) == false)
                            {
                                Label label1 = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded On: "
                                };
                                grid.Children.Add(label1, 0, 0);
                                Label label2 = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = pastGoals.createdOn,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                grid.Children.Add(label2, 1, 0);
                                // Star heights split the grid's height evenly among the defined
                                // rows.
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            }
                            if (string.IsNullOrWhiteSpace(pastGoals.createdBy) == false)
                            {
                                Label label1 = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded By: "
                                };
                                grid.Children.Add(label1, 0, 1);
                                Label label2 = new Label()
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = pastGoals.createdBy,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                grid.Children.Add(label2, 1, 1);
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            }

                            // Goals uses row 2, below the two metadata rows.
                            if (string.IsNullOrWhiteSpace(pastGoals.Goals) == false)
                            {
                                Label label1 = new Label()
                                {
                                    Text = "Goals:",
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,

                                };
                                grid.Children.Add(label1, 0, 2);
                                Label label2 = new Label()
                                {
                                    Text = pastGoals.Goals,
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                grid.Children.Add(label2, 1, 2);
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            }


                            // Each entry is wrapped in its own Frame, which gives it a border and
                            // a 5-unit margin around it.
                            frame.Content = grid;
                            PastNotesList.Children.Add(frame);
                        }
                    }
                    else
                    {
                        // Every non-success status gives the same alert and closes the page. Only
                        // a 404 also logs a "Response" analytics event.
                        if (response.StatusCode == HttpStatusCode.NotFound)
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                            Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email }, { "Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory" }, { "Request Status", response.StatusCode }, { "Req Json", obj } });
                            // Popping removes this page from the navigation stack, which returns
                            // the user to the previous screen.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                            await Navigation.PopAsync();

                        }
                    }
                }

            }
            catch (Exception e)
            {
                // The exception's stack trace and message are logged under the name
                // "PastGoals/GetGoalsHistory". No alert is shown, so the page stays open with
                // whatever cards were already added.
                overlay.IsVisible = false;
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email }, { "Exception ", e.StackTrace }, { "Exception Message ", e.Message }, { "Exception Class", "PastGoals/GetGoalsHistory" }, { "Exception WS", "https://api.service.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory" } });
            }
            // Runs after success, after the alert branches and after the catch block, so the
            // overlay is hidden whichever way the method ends.
            overlay.IsVisible = false;

        }

    }

}
