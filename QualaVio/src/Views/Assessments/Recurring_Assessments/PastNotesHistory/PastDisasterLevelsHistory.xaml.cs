/*
 * Fetches one care client's past disaster-level records from a web service and shows each record
 * as a row of labels on this page. The constructor stores the client index, builds the XAML and
 * starts the fetch without awaiting it. The fetch posts a JSON body with the module name, the
 * client uuid found by index in Date_Shifts.careClientuuid and the employee uuid from Settings. On
 * success it rebuilds PastNotesList with one frame per returned item; on any other status it
 * alerts and pops the page, and exceptions are reported to Segment analytics.
 */
namespace QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory
{
    using QualaVio.Utils;
    using QualaVio.Views.Home;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Segment;
    using System;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PastDisasterLevelsHistory : ContentPage
    {
        /// <summary>
        /// Index into Date_Shifts.careClientuuid; an out-of-range value makes the lookup in the
        /// request body throw, which the catch block in GetPastPreferences handles.
        /// </summary>
        private int clientIndex;

        public PastDisasterLevelsHistory(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            // Not awaited, so the constructor returns before the request finishes; the method's
            // own try/catch covers its failures.
            GetPastPreferences();
        }

        private async Task GetPastPreferences()
        {
            try
            {
                // The overlay stays visible while the request runs; it is hidden again after
                // either response branch and in the catch block.
                overlay.IsVisible = true;

                using (HttpClient httpClient = new HttpClient())
                {
                    string url = "https://api.carehub.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory";
                    string mediaType = "application/json";
                    JObject obj = new JObject();
                    obj.Add("moduleName", "disaster_level");
                    obj.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    obj.Add("loginUUID", Settings.EmployeUUID);
                    // A separate JObject parsed from the serialized body, used only as the "Req
                    // Json" property in the analytics calls.
                    JObject jObject = JObject.Parse(JsonConvert.SerializeObject(obj));
                    // The body is obj.ToString(), sent as UTF-8 with the application/json content
                    // type.
                    HttpResponseMessage response = await httpClient.PostAsync(url, new StringContent(obj.ToString(), Encoding.UTF8, mediaType));
                    if (response.IsSuccessStatusCode)
                    {
                        // Cannot throw here because the status was already checked to be a
                        // success.
                        response.EnsureSuccessStatusCode();
                        string result = await response.Content.ReadAsStringAsync();

                        {
                            // A body that does not fit this type throws, and the catch block
                            // handles it; in that case PastNotesList is not cleared.
                            var jsonData = JsonConvert.DeserializeObject<QualaVio.Models.Response.JsonResponse_PastDisaster_Level>(result);
                            string responseCode = jsonData.responseCode;

                            // Sends the full response text and request JSON as an analytics event
                            // keyed by Settings.MobilePhone.
                            Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory" }, { "Request Status", response.StatusCode }, { "Response", result }, { "Req Json", jObject } });

                            // Clearing first means a repeated fetch replaces the rows instead of
                            // appending duplicates.
                            PastNotesList.Children.Clear();

                            // Items are rendered in the order the service returns them; an empty
                            // list leaves the page blank with no message.
                            foreach (var item in jsonData.list)
                            {
                                Frame frame = new Frame()
                                {
                                    HasShadow = false,
                                    Padding = 10,
                                    BorderColor = Color.Transparent,
                                    BackgroundColor = Color.Transparent,
                                    Margin = new Thickness(5)
                                };

                                Grid grid = new Grid
                                {
                                    ColumnSpacing = 5,
                                    RowSpacing = 5
                                };
                                // The label column is a fixed 200 units wide and the value column
                                // takes the remaining width.
                                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(200) });
                                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                                // Rows use fixed indexes 0, 1 and 2 regardless of which fields are
                                // present, so a blank createdOn does not move createdBy up from
                                // row 1; a RowDefinition is added only for each field that is
                                // shown.
                                if (!string.IsNullOrWhiteSpace(item.createdOn))
                                {
                                    Label labelNameText = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Recorded On: "
                                    };
                                    grid.Children.Add(labelNameText, 0, 0);

                                    Label label = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.createdOn,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    grid.Children.Add(label, 1, 0);
                                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                }
                                // Same label and value pattern as the Recorded On row, placed in
                                // row 1.
                                if (!string.IsNullOrWhiteSpace(item.createdBy))
                                {
                                    Label labelNameText = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Recorded By: "
                                    };
                                    grid.Children.Add(labelNameText, 0, 1);
                                    Label label = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.createdBy,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    grid.Children.Add(label, 1, 1);
                                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                }
                                // Same pattern again for row 2, written with property setters
                                // instead of an object initializer.
                                if (!string.IsNullOrWhiteSpace(item.ClientsDisasterLevel))
                                {
                                    Label labelNameText = new Label() { Text = "Disaster Level:" };
                                    labelNameText.TextColor = Color.Black;
                                    labelNameText.FontAttributes = FontAttributes.Bold;
                                    labelNameText.FontSize = 18;
                                    grid.Children.Add(labelNameText, 0, 2);
                                    Label label = new Label { Text = item.ClientsDisasterLevel };
                                    label.TextColor = Color.Black;
                                    label.FontSize = 16;
                                    label.Margin = new Thickness(5, 0, 0, 0);
                                    grid.Children.Add(label, 1, 2);
                                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                }

                                frame.Content = grid;
                                // One frame per item, appended after any frames already added in
                                // this loop.
                                PastNotesList.Children.Add(frame);
                            }
                        }
                    }
                    else
                    {
                        // The not-found branch logs the status and request JSON but no body; the
                        // alert is awaited so the user dismisses it before the page is popped.
                        if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");

                            Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory" }, { "Request Status", response.StatusCode }, { "Req Json", jObject } });


                            await Navigation.PopAsync();
                        }
                        else
                        {
                            // Every other failing status shows the same alert and leaves the page,
                            // without an analytics event.
                            await DisplayAlert("Message", "Data not found", "Ok");
                            await Navigation.PopAsync();
                        }
                    }

                    // Reached after both the success and the failure branch; an exception skips
                    // this, so the catch block hides the overlay itself.
                    overlay.IsVisible = false;
                    // These nulls only drop local references; the HttpClient is disposed when the
                    // using block ends.
                    obj = null;
                    response = null;
                }
            }
            catch (Exception ex)
            {
                overlay.IsVisible = false;
                // Reports the stack trace and message under a fixed class label and the service
                // URL; no alert is shown, so the page keeps whatever rows were already built.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class", "PastDisasterLevelsHistory/GetPastPainHistory" }, { "Exception WS", "https://api.carehub.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory" } });
            }
        }
    }
}
