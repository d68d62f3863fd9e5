/*
 * Builds a read-only page that lists a client's past pain-assessment revisions, fetched from a web
 * service. The constructor stores which client and which module to ask for, builds the page from
 * XAML and then starts the load without waiting for it. GetPastPainHistory posts the module name,
 * the client's UUID and the logged-in employee's UUID as JSON. On success it turns each returned
 * item into a bordered card of label/value rows, using one of two layouts chosen by the module
 * name. On a not-found or other failed status it shows an alert and pops the page; thrown
 * exceptions are only logged to analytics.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QualaVio.Models.Response;
using Segment;
using Segment.Model;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory
{
    public partial class PastPainHistory : ContentPage
    {
        /// <summary>
        /// Position of this page's client in Views.Home.Date_Shifts.careClientuuid, read when the
        /// request body is built.
        /// </summary>
        private int clientIndex = 0;
        /// <summary>
        /// Module name sent to the service as "moduleName"; it also picks the card layout, where
        /// only the exact value "general_pain" gets the general layout.
        /// </summary>
        string type = "";

        /// <summary>
        /// Fields are assigned before InitializeComponent and the load because GetPastPainHistory
        /// reads them. The load needs the overlay and PastNotesList elements, which exist only
        /// after InitializeComponent has run.
        /// </summary>
        public PastPainHistory(int clientIndex, string type)
        {
            this.clientIndex = clientIndex;
            this.type = type;

            InitializeComponent();

            // The returned Task is not awaited, so the constructor returns while the request is
            // still running. The overlay shown at the start of the load covers the page until it
            // finishes.
            GetPastPainHistory();
        }

        /// <summary>
        /// Shows the overlay, posts the request and rebuilds PastNotesList from the response. Any
        /// exception thrown inside the try, whether from networking, JSON parsing or the indexing
        /// below, goes to the catch block. That block hides the overlay and logs to analytics,
        /// leaving the page open with whatever the list already held.
        /// </summary>
        async Task GetPastPainHistory()
        {
            this.overlay.IsVisible = true;
            try
            {
                // The client is disposed when this block ends, after every await that uses the
                // response has finished.
                using (var client = new HttpClient())
                {

                    var contentType = "application/json";

                    JObject body = new JObject();
                    body.Add("moduleName", type);
                    // The client UUID is read at request time from the shared Date_Shifts
                    // collection using the index saved by the constructor.
                    body.Add("careClientUuid", Views.Home.Date_Shifts.careClientuuid[this.clientIndex]);
                    body.Add("loginUUID", QualaVio.Utils.Settings.EmployeUUID);
                    // This parsed copy of the body is sent to analytics as "Req Json". The request
                    // itself is built from body.ToString().
                    var obj = JObject.Parse(JsonConvert.SerializeObject(body));
                    var httpContent = new StringContent(body.ToString(), Encoding.UTF8, contentType);

                    // Goes through the shared HttpClient only for this POST. The response status
                    // decides which of the three branches below runs.
                    var response = await client.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory", httpContent);

                    if (response.IsSuccessStatusCode)
                    {
                        response.EnsureSuccessStatusCode();
                        var responseResult = await response.Content.ReadAsStringAsync();

                        // Maps the JSON into JsonResponse_PainHistory. Its list property supplies
                        // one card per element in the loops below.
                        var output = JsonConvert.DeserializeObject<JsonResponse_PainHistory>(responseResult);

                        var status = output.responseCode;

                        // Segment Track call with the stored phone number as the user id,
                        // recording the endpoint path, HTTP status and request JSON for a
                        // successful response.
                        Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Properties()
                        {
                            { "User Email", QualaVio.Utils.Settings.Email },
                            { "Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory" },
                            { "Request Status", response.StatusCode },
                            { "Req Json", obj },

                        });

                        // Removes earlier cards so the list shows only this response's entries.
                        this.PastNotesList.Children.Clear();

                        // Exact, case-sensitive match. Any other value, including "General_Pain",
                        // falls to the specific-pain layout. A null type throws here and is
                        // handled by the catch block.
                        if (type.Equals("general_pain"))
                        {
                            // If list is null the foreach throws and the catch block runs. An
                            // empty list leaves PastNotesList empty, with no message shown.
                            foreach (var item in output.list)
                            {
                                // Each record gets its own frame and grid, so cards are
                                // independent and appear in the order the service returned them.
                                Frame frame = new Frame
                                {
                                    HasShadow = false,
                                    Padding = 10,
                                    BorderColor = Color.LightGray,
                                    BackgroundColor = Color.White,
                                    Margin = new Thickness(5),
                                };

                                Grid grid = new Grid()
                                {
                                    ColumnSpacing = 5,
                                    RowSpacing = 5
                                };

                                // The label column is fixed at 200 units and the value column
                                // takes the remaining width.
                                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 200 });
                                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


                                // A row is filled only when its field has non-blank text. Each
                                // field keeps a fixed row index (0 for date, 1 for author, 2 for
                                // relief). For example, an item with createdBy and relief text but
                                // no createdOn puts its content in rows 1 and 2 and adds two
                                // RowDefinitions.
                                if (!string.IsNullOrWhiteSpace(item.createdOn))
                                {
                                    Label compLable = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Recorded On: ",
                                    };

                                    grid.Children.Add(compLable, 0, 0);

                                    Label value = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.createdOn,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };

                                    grid.Children.Add(value, 1, 0);
                                    // One RowDefinition is added per field shown, so the grid's
                                    // definition count equals the number of non-blank fields, not
                                    // the highest row index used.
                                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                }
                                if (!string.IsNullOrWhiteSpace(item.createdBy))
                                {
                                    Label compLable = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Recorded By: ",
                                    };

                                    grid.Children.Add(compLable, 0, 1);

                                    Label value = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.createdBy,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };

                                    grid.Children.Add(value, 1, 1);
                                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                }

                                
                                // The general layout reads WhatBringReliefFromGeneralPain. The
                                // specific layout below reads WhetBringReliefFromSpecificPain, so
                                // each module shows its own relief field.
                                if (!string.IsNullOrWhiteSpace(item.WhatBringReliefFromGeneralPain))
                                {
                                    Label compLable = new Label
                                    {
                                        Text = "Relief From Pain:",
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                    };

                                    grid.Children.Add(compLable, 0, 2);

                                    Label value = new Label
                                    {
                                        Text = item.WhatBringReliefFromGeneralPain,
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };

                                    grid.Children.Add(value, 1, 2);
                                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                }
                               
                                // The grid becomes the frame's only content, and the frame is
                                // appended after all of that record's rows have been placed.
                                frame.Content = grid;
                                this.PastNotesList.Children.Add(frame);

                            }

                        }
                        else
                        {
                            // Specific-pain layout: the same frame, grid and first three rows as
                            // the general layout, plus a fourth row for the pain location.
                            foreach (var item in output.list)
                            {
                                Frame frame = new Frame
                                {
                                    HasShadow = false,
                                    Padding = 10,
                                    BorderColor = Color.LightGray,
                                    BackgroundColor = Color.White,
                                    Margin = new Thickness(5),
                                };

                                Grid grid = new Grid()
                                {
                                    ColumnSpacing = 5,
                                    RowSpacing = 5
                                };

                                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 200 });
                                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


                                // Same rule as the general layout: row 0 holds the recorded date,
                                // and only when it is non-blank.
                                if (!string.IsNullOrWhiteSpace(item.createdOn))
                                {
                                    Label compLable = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Recorded On: ",
                                    };

                                    grid.Children.Add(compLable, 0, 0);

                                    Label value = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.createdOn,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };

                                    grid.Children.Add(value, 1, 0);
                                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                }
                                // Row 1 holds the author, again skipped when blank without moving
                                // later rows up.
                                if (!string.IsNullOrWhiteSpace(item.createdBy))
                                {
                                    Label compLable = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Recorded By: ",
                                    };

                                    grid.Children.Add(compLable, 0, 1);

                                    Label value = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.createdBy,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };

                                    grid.Children.Add(value, 1, 1);
                                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                }

                                // Row 2 holds the relief text for specific pain.
                                if (!string.IsNullOrWhiteSpace(item.WhetBringReliefFromSpecificPain))
                                {
                                    Label compLable = new Label
                                    {
                                        Text = "Relief From Pain: ",
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                    };

                                    grid.Children.Add(compLable, 0, 2);

                                    Label value = new Label
                                    {
                                        Text = item.WhetBringReliefFromSpecificPain,
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };

                                    grid.Children.Add(value, 1, 2);
                                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                }
                                // Row 3 exists only in this layout. An item whose only non-blank
                                // field is the location puts its label and value at row 3 and adds
                                // a single RowDefinition.
                                if (!string.IsNullOrWhiteSpace(item.LocationOfSpecificPain))
                                {
                                    Label compLable = new Label
                                    {
                                        Text = "Location of Pain: ",
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                    };

                                    grid.Children.Add(compLable, 0, 3);

                                    Label value = new Label
                                    {
                                        Text = item.LocationOfSpecificPain,
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };

                                    grid.Children.Add(value, 1, 3);
                                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                }

                                // Appending per item keeps the display order the same as
                                // output.list.
                                frame.Content = grid;
                                this.PastNotesList.Children.Add(frame);
                            }
                        }
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        // For a 404, the alert is awaited first, so the user dismisses it before
                        // the event is tracked and the page is popped.
                        await DisplayAlert("Message", "Data not found", "Ok");

                        // Logs the 404 with the same properties as a success, so both outcomes can
                        // be compared by "Request Status".
                        Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Properties()
                        {
                            { "User Email", QualaVio.Utils.Settings.Email },
                            { "Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory" },
                            { "Request Status", response.StatusCode },
                            { "Req Json", obj },

                        });

                        // Leaves the page, since there is nothing to show for this client and
                        // module.
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // Any other non-success status gets the same alert and navigation as a
                        // 404, without an analytics event.
                        await DisplayAlert("Message", "Data not found", "Ok");
                        await Navigation.PopAsync();
                    }
                }

                // Reached after every non-throwing branch, including the two that pop the page, so
                // the overlay is hidden in each outcome without an exception.
                this.overlay.IsVisible = false;
            }
            catch (Exception ex)
            {
                // The overlay is hidden before logging so the page is usable again even though no
                // alert is shown.
                this.overlay.IsVisible = false; 
                // Sends the stack trace, message and a fixed class/method tag with the endpoint,
                // under the event name "Exception" and the same phone-number user id as the
                // response events.
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties()
                {
                    { "User Email", QualaVio.Utils.Settings.Email },
                    { "Exception ", ex.StackTrace },
                    { "Exception Message ", ex.Message },
                    { "Exception Class", "PastPainHistory/GetPastPainHistory" },
                    { "Exception WS", "https://api.service.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory" },

                });
            }
        }
    }
}
