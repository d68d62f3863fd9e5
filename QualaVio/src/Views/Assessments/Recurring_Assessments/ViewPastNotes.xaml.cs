/*
 * Shows a care client's past notes as a stack of bordered cards on a page. The notes come either
 * from a shared in-memory nurse-notes history list or from a web service chosen by a view-type
 * string. The two-argument constructor maps the view type to a relative endpoint and starts the
 * request. The one-argument constructor renders the history list instead. Both paths build the
 * same Frame > Grid layout per note, skip entries whose Notes text is blank, and report exceptions
 * to analytics instead of rethrowing them.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Models.Response;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments
{
    [XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ViewPastNotes : ContentPage
    {
        /// <summary>
        /// Selects the web-service endpoint. It is compared by exact, case-sensitive string
        /// equality, so it must match one of the literal names below as spelled, including
        /// "Nuerology".
        /// </summary>
        string viewType = "";
        /// <summary>
        /// Index into Date_Shifts.careClientuuid. GetPastNotes reads that index to build the
        /// request, so it must be in range when the call is made.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Relative endpoint path that GetPastNotes appends to the base API address. It stays empty
        /// when the view type matches none of the branches, and for the one-argument constructor.
        /// </summary>
        string WSUrl = "";

        /// <summary>
        /// Opens the page for one assessment type and fetches its past notes from the server.
        /// </summary>
        public ViewPastNotes(int clientIndex,string viewType)
        {
            this.clientIndex = clientIndex;
            this.viewType = viewType;
            // This must run before GetPastNotes, because that method touches the XAML elements
            // overlay and PastNotesList.
            InitializeComponent();
            // Each branch picks the service path for one view type. For example, "Temperature"
            // yields "PreviousNotesWS/getCareClientTemperaturePastNotes". The vital types other
            // than BloodPressure share the PreviousNotesWS prefix.
            if (viewType.Equals("Nuerology"))
            {
                WSUrl = "CareClientNeurologyWS/getCareClientNeurologyPastNotes";
            }
            else if (viewType.Equals("Speech"))
            {
                WSUrl = "CareClientSpeechInformationWS/getCareClientSpeechPastNotes";
            }
            else if (viewType.Equals("Mental"))
            {
                WSUrl = "CareClientMentalInformationWS/getCareClientMentalPastNotes";
            }
            else if (viewType.Equals("MobilityLimitation"))
            {
                WSUrl = "CareClientMobilityWS/getCareClientMobilityPastNotes";
            }
            else if (viewType.Equals("BloodPressure"))
            {
                WSUrl = "VitalWS/getCareClientBloodPressurePastNotes";
            }
            else if (viewType.Equals("Temperature"))
            {
                WSUrl = "PreviousNotesWS/getCareClientTemperaturePastNotes";
            }
            else if (viewType.Equals("Respiration"))
            {
                WSUrl = "PreviousNotesWS/getCareClientRespirationsPastNotes";
            }
            else if (viewType.Equals("Weight"))
            {
                WSUrl = "PreviousNotesWS/getCareClientWeightPastNotes";
            }
            else if (viewType.Equals("Pulse"))
            {
                WSUrl = "PreviousNotesWS/getCareClientPulsePastNotes";
            }
            else if (viewType.Equals("Glucose"))
            {
                WSUrl = "PreviousNotesWS/getCareClientGlucosePastNotes";
            }
            else if (viewType.Equals("PulseOX"))
            {
                WSUrl = "PreviousNotesWS/getCareClientPulseOxPastNotes";
            }
            // An unrecognised view type leaves WSUrl empty, so no request is sent and the page
            // stays blank with no message.
            if (!string.IsNullOrWhiteSpace(WSUrl))
            {
               // Fire-and-forget: the constructor cannot await. GetPastNotes catches its own
               // exceptions, so the discarded task does not surface failures to the caller.
               _= GetPastNotes();
            }
        }
        /// <summary>
        /// Opens the page for the general nurse-notes history. This draws from
        /// NurseNotes_History.notesHistoryList, which is reached through the type rather than an
        /// instance, instead of calling a service.
        /// </summary>
        public ViewPastNotes(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            // Started without awaiting, like GetPastNotes in the other constructor. Its exceptions
            // are handled inside.
            _ = GetNotesHistory();
        }
        /// <summary>
        /// Renders one card per entry in the shared history list. The list must already be filled
        /// before this page is constructed, because it is read once and not refreshed.
        /// </summary>
        async Task GetNotesHistory()
        {
            try
            {
                
                // An empty list shows a message and closes the page. A non-empty list whose
                // entries all have blank Notes shows an empty page with no message.
                if (NurseNotes_History.notesHistoryList.Count > 0)
                {
                    foreach (var item in NurseNotes_History.notesHistoryList)
                    {
                        // Entries with blank or whitespace-only notes are skipped entirely, even
                        // if they carry a date or author.
                        if (!string.IsNullOrWhiteSpace(item.Notes))
                        {
                            var pastNotesView = new Frame()
                            {
                                Padding = 10,
                                BorderColor = Color.LightGray,

                                BackgroundColor = Color.White,
                                HasShadow = false,
                                Margin = new Thickness(5)
                            };
                            // Two columns: a fixed 150-unit column for the bold captions and a
                            // star column that takes the remaining width for the values.
                            var grid = new Grid()
                            {
                                ColumnSpacing = 5,
                                RowSpacing = 5,
                                
                            };
                            // A plain number converts to an absolute GridLength of 150 units.
                            grid.ColumnDefinitions.Add(new ColumnDefinition
                            {
                                Width = 150
                            });
                            grid.ColumnDefinitions.Add(new ColumnDefinition
                            {
                                Width = new GridLength(1, GridUnitType.Star),
                            });
                            // The date row is added only when createdOn has text. Whatever is
                            // present, the children go to fixed rows: 0 for date, 1 for author, 2
                            // for notes.
                            if (!string.IsNullOrWhiteSpace(item.createdOn))
                            {
                                var recordedOnValueLabel = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded On: "
                                };
                                grid.Children.Add(recordedOnValueLabel, 0, 0);
                                var recordedOnLabel = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.createdOn,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                grid.Children.Add(recordedOnLabel, 1, 0);
                                // A row definition is appended only for each row actually filled,
                                // so the definition count varies from 1 to 3 per card.
                                grid.RowDefinitions.Add(new RowDefinition
                                {
                                    Height = new GridLength(1, GridUnitType.Star),
                                });
                            }
                            if (!string.IsNullOrWhiteSpace(item.createdBy))
                            {
                                var recordedByValueLabel = new Label
                                {
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 18,
                                    Text = "Recorded By: "
                                };
                                grid.Children.Add(recordedByValueLabel, 0, 1);
                                var recordedByLabel = new Label
                                {
                                    TextColor = Color.Black,
                                    FontSize = 16,
                                    Text = item.createdBy,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };
                                grid.Children.Add(recordedByLabel, 1, 1);
                                grid.RowDefinitions.Add(new RowDefinition
                                {
                                    Height = new GridLength(1, GridUnitType.Star),
                                });
                            }
                            Label notesValueLabel = new Label
                            {
                                Text = "Notes: ",
                                TextColor = Color.Black,
                                FontAttributes = FontAttributes.Bold,
                                FontSize = 18,
                            };
                            // Notes always go in row 2 and are always present here, because blank
                            // notes were filtered out above.
                            grid.Children.Add(notesValueLabel, 0, 2);
                            Label notesLabel = new Label
                            {
                                Text = item.Notes,
                                TextColor = Color.Black,
                                FontSize = 16,
                                Margin = new Thickness(5, 0, 0, 0)
                            };
                          
                            grid.Children.Add(notesLabel, 1, 2);
                            grid.RowDefinitions.Add(new RowDefinition
                            {
                                Height = new GridLength(1, GridUnitType.Star),
                            });
                            // The grid becomes the frame's content, and the frame is appended to
                            // the PastNotesList container in list order.
                            pastNotesView.Content = grid;
                            PastNotesList.Children.Add(pastNotesView);
                        }
                    }
                }
                else
                {
                    // Awaiting the alert means the page pops only after the user dismisses it.
                    await DisplayAlert("Message","No Previous Notes", "Ok");
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged to analytics, with the phone number as the user id
                // and the email, stack trace, message and a method tag as properties. The user
                // sees no error.
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    {"User Email",QualaVio.Utils.Settings.Email },
                    {"Exception ",ex.StackTrace },
                    {"Exception Message ",ex.Message },
                    {"Exception Class","ViewPastNotes/GetNotesHistory" }
                });
            }
        }
        /// <summary>
        /// Posts the client and nurse identifiers to the endpoint in WSUrl and renders the returned
        /// notes as cards. A busy overlay stays visible while the request runs.
        /// </summary>
        public async Task GetPastNotes()
        {
            try
            {
                overlay.IsVisible = true;
                // A new HttpClient is created for each call and disposed when the block ends.
                using (HttpClient httpClient = new HttpClient())
                {
                    // The request body has two string fields, for example {"careClientUuid":
                    // "<client uuid>", "nurseUuid": "<employee uuid>"}. The client uuid is looked
                    // up by this.clientIndex, so an out-of-range index throws into the catch
                    // below.
                    var jsonObj = new JObject();
                    jsonObj.Add("careClientUuid", Date_Shifts.careClientuuid[this.clientIndex]);
                    jsonObj.Add("nurseUuid", Utils.Settings.EmployeUUID);
                    // A parsed copy of the request object. It is used only as the "Request Json"
                    // property in the analytics event.
                    JObject jObject = JObject.Parse(JsonConvert.SerializeObject(jsonObj));
                    var url = $"https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/{WSUrl}";
                    // The body is sent as UTF-8 text with content type application/json.
                    var response = await httpClient.PostAsync(url, new StringContent(jsonObj.ToString(), Encoding.UTF8, "application/json"));
                    // A 404 is treated as "no notes exist" rather than as an error. The user is
                    // told so and the page is closed.
                    if(response.StatusCode == HttpStatusCode.NotFound)
                    {
                        await DisplayAlert("Message", "No Previous Notes", "Ok");
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // Any other non-success status throws HttpRequestException here. Control
                        // jumps to the catch, which hides the overlay and logs the failure.
                        response.EnsureSuccessStatusCode();
                        var responseString = await response.Content.ReadAsStringAsync();
                        // An empty body or a literal null deserializes to null. The property reads
                        // just below would then throw into the catch.
                        var previousNotes = JsonConvert.DeserializeObject<PastNotes_Model>(responseString);
                        // Each successful call is recorded with the service response code and
                        // message, the endpoint, the HTTP status and the request JSON.
                        Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS", new Segment.Model.Properties()
                        {
                            {"User Email",Utils.Settings.Email },
                            {"Response Code ",previousNotes.responseCode },
                            {"Response Message ",previousNotes.responseMessage },
                            {"WS ",WSUrl },
                            {"Request Status ",response.StatusCode },
                            {"Request Json",jObject }
                        });
                        if (response.IsSuccessStatusCode)
                        {
                            // Existing cards are removed first, so calling this method again
                            // replaces the list instead of appending duplicates.
                            PastNotesList.Children.Clear();
                            // A missing list leaves the page empty with no message, while the
                            // overlay is still hidden afterwards.
                            if (previousNotes.list != null)
                            {
                                foreach (Res_PastNotes c in previousNotes.list)
                                {
                                    // As in GetNotesHistory, entries without note text are
                                    // skipped, and the same fixed rows are used: 0 date, 1 author,
                                    // 2 notes.
                                    if (!string.IsNullOrWhiteSpace(c.Notes))
                                    {
                                        // Same card layout as the history view, but with a
                                        // transparent background instead of white.
                                        var pastNotesView = new Frame()
                                        {
                                            Padding = 10,
                                            BorderColor = Color.LightGray,

                                            BackgroundColor = Color.Transparent,
                                            HasShadow = false,
                                            Margin = new Thickness(5)
                                        };
                                        var grid = new Grid()
                                        {
                                            ColumnSpacing = 5,
                                            RowSpacing = 5
                                        };
                                        grid.ColumnDefinitions.Add(new ColumnDefinition
                                        {
                                            Width = 150
                                        });
                                        grid.ColumnDefinitions.Add(new ColumnDefinition
                                        {
                                            Width = new GridLength(1, GridUnitType.Star),
                                        });
                                        if (!string.IsNullOrWhiteSpace(c.createdOn))
                                        {
                                            var recordedOnValueLabel = new Label
                                            {
                                                TextColor = Color.Black,
                                                FontAttributes = FontAttributes.Bold,
                                                FontSize = 18,
                                                Text = "Recorded On: "
                                            };
                                            grid.Children.Add(recordedOnValueLabel, 0, 0);
                                            var recordedOnLabel = new Label
                                            {
                                                TextColor = Color.Black,
                                                FontSize = 16,
                                                Text = c.createdOn,
                                                Margin = new Thickness(5, 0, 0, 0)
                                            };
                                            grid.Children.Add(recordedOnLabel, 1, 0);
                                            grid.RowDefinitions.Add(new RowDefinition
                                            {
                                                Height = new GridLength(1, GridUnitType.Star),
                                            });
                                        }
                                        if (!string.IsNullOrWhiteSpace(c.createdBy))
                                        {
                                            var recordedByValueLabel = new Label
                                            {
                                                TextColor = Color.Black,
                                                FontAttributes = FontAttributes.Bold,
                                                FontSize = 18,
                                                Text = "Recorded By: "
                                            };
                                            grid.Children.Add(recordedByValueLabel, 0, 1);
                                            var recordedByLabel = new Label
                                            {
                                                TextColor = Color.Black,
                                                FontSize = 16,
                                                Text = c.createdBy,
                                                Margin = new Thickness(5, 0, 0, 0)
                                            };
                                            grid.Children.Add(recordedByLabel, 1, 1);
                                            grid.RowDefinitions.Add(new RowDefinition
                                            {
                                                Height = new GridLength(1, GridUnitType.Star),
                                            });
                                        }
                                        Label notesValueLabel = new Label
                                        {
                                            Text = "Notes: ",
                                            TextColor = Color.Black,
                                            FontAttributes = FontAttributes.Bold,
                                            FontSize = 18,
                                        };
                                        grid.Children.Add(notesValueLabel, 0, 2);
                                        
                                        
                                        // Unlike the history view, the note text is centred within
                                        // its cell both vertically and horizontally.
                                        Label notesLabel = new Label
                                        {
                                            Text = c.Notes,
                                            TextColor = Color.Black,
                                            FontSize = 16,
                                            VerticalOptions = LayoutOptions.Center,
                                            HorizontalOptions = LayoutOptions.Center,
                                            Margin = new Thickness(5, 0, 0, 0)
                                        };
                                        grid.Children.Add(notesLabel,1, 2);
                                        // The notes row definition is added last, after any
                                        // optional date and author rows.
                                        grid.RowDefinitions.Add(new RowDefinition
                                        {
                                            Height = new GridLength(1, GridUnitType.Star),
                                        });
                                        pastNotesView.Content = grid;
                                        PastNotesList.Children.Add(pastNotesView);
                                    }
                                }
                            }
                        }
                        else
                        {
                            await DisplayAlert("Message", "No Previous Notes", "Ok");
                            await Navigation.PopAsync();
                        }
                        // The overlay is hidden once the cards are built or the alert has run. The
                        // catch block hides it on any exception.
                        overlay.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                overlay.IsVisible = false;
                // The analytics event name includes the endpoint, so failures can be told apart by
                // service. As in GetNotesHistory, the exception is swallowed after logging.
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, $"Exception of WS {WSUrl}", new Segment.Model.Properties()
                {
                    {"User Email",QualaVio.Utils.Settings.Email },
                    {"Exception ",ex.StackTrace },
                    {"Exception Message ",ex.Message }
                });
            }

        }
    }
}
