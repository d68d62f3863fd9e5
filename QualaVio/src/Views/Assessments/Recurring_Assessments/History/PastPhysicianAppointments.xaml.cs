/*
 * Fetches a client's revision history for one assessment module from a remote notes service and
 * shows each returned record as a bordered card on this page. The constructor stores the client
 * index and module type, builds the XAML controls, then starts the request without awaiting it, so
 * the page appears first and fills in when the response arrives. A success response is turned into
 * one frame per list entry, each holding a two-column grid of bold captions and values. The module
 * type also decides which set of response fields supplies the appointment date, reason and change
 * details. A failed status shows an alert and closes the page, and any exception only hides the
 * loading overlay and records an analytics event.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QualaVio.Models.Response;
using QualaVio.Views.Home;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PastPhysicianAppointments : ContentPage
    {
        /// <summary>
        /// Position of the client in Date_Shifts.careClientuuid; the request reads that array entry
        /// to get the client's UUID.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Module name sent as "moduleName" in the request body. After a success response it picks
        /// the field set: exactly "physician" (ordinal, case-sensitive) uses the physician fields,
        /// and any other value, including the empty string, uses the alternate fields.
        /// </summary>
        string type = "";
        /// <summary>
        /// Both arguments must be stored before the request starts, because GetPastAppointments
        /// reads them when it builds the body and when it picks the field set.
        /// </summary>
        public PastPhysicianAppointments(int clientIndex, string type)
        {
            this.clientIndex = clientIndex;
            this.type = type;
            // Must run before GetPastAppointments, which at once uses the XAML-named controls
            // overlay and PastNotesList.
            InitializeComponent();

            // Called without await, so the constructor returns while the request is still running.
            // Later UI updates, alerts and navigation all happen after the page has been built.
            GetPastAppointments();
        }

        /// <summary>
        /// Makes one POST, then either rebuilds PastNotesList from the response or alerts and pops
        /// the page. Every exit path hides the overlay: the success path and the failed-status path
        /// both reach the end of the using block, and the catch hides it for exceptions.
        /// </summary>
        async Task GetPastAppointments()
        {
            try
            {
                // Shows the loading overlay for the whole request. Each later path has to set it
                // back to false, or the overlay stays over the page.
                overlay.IsVisible = true;
                // The client is created per call and disposed when the block ends, so nothing is
                // shared between calls.
                using (HttpClient http = new HttpClient())
                {

                    string reqType = "application/json";

                    // Request body with three string properties: the module type, the selected
                    // client's UUID and the signed-in employee's UUID. An out-of-range clientIndex
                    // throws here, before any network call, and the catch handles it.
                    var json = new JObject
                    {
                        { "moduleName", type},
                        { "careClientUuid", Date_Shifts.careClientuuid[clientIndex]},
                        { "loginUUID", Utils.Settings.EmployeUUID}
                    };
                    // Parsed copy of the body that is used only as the "Req Json" property of the
                    // analytics events. The body actually sent comes from json.ToString().
                    JObject Req = JObject.Parse(JsonConvert.SerializeObject(json));

                    // Sends the body as UTF-8 JSON. Network failures surface here as exceptions
                    // and go to the catch, not to the status check below.
                    HttpResponseMessage putResponse = await http.PostAsync("https://api.notes-service.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory", new StringContent(json.ToString(), Encoding.UTF8, reqType));
                    // Only 2xx statuses build the list. Every other status goes to the
                    // alert-and-close branch.
                    if (putResponse.IsSuccessStatusCode)
                    {
                        putResponse.EnsureSuccessStatusCode();
                        // Reads the whole body as a string before deserializing it into
                        // JsonResponse_PastDrVisits.
                        string responseStr = await putResponse.Content.ReadAsStringAsync();
                        // If the body is the JSON literal null, this returns null and the next
                        // line throws a NullReferenceException, which the catch handles with the
                        // overlay hidden and no cards shown.
                        JsonResponse_PastDrVisits jsonResponse = JsonConvert.DeserializeObject<JsonResponse_PastDrVisits>(responseStr);
                        string detail = jsonResponse.responseCode;

                        // Records the successful response with the user's email, endpoint path,
                        // status code and request JSON. It runs before any cards are built, so the
                        // event is sent even if rendering later throws.
                        Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties { { "User Email", Utils.Settings.Email }, { "Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory" }, { "Request Status", putResponse.StatusCode }, { "Req Json", Req } });


                        // Removes the cards from any earlier load so records are not duplicated.
                        // The clear happens before the loop, so if the loop throws, the cards
                        // built up to that point stay visible.
                        PastNotesList.Children.Clear();
                        // The two branches build identical layouts. They differ only in the
                        // properties read for the appointment date, the reason and the change
                        // description.
                        if (type.Equals("physician"))
                        {
                            // One card per entry, in server order. A null list throws here and
                            // goes to the catch. An empty list leaves PastNotesList empty with no
                            // message.
                            foreach (var item in jsonResponse.list)
                            {
                                // Flat white card with a light gray border, a 5-unit margin and 10
                                // units of inner padding around the grid.
                                var frame = new Frame
                                {
                                    HasShadow = false,
                                    Padding = 10,
                                    BorderColor = Color.LightGray,
                                    BackgroundColor = Color.White,
                                    Margin = new Thickness(5)
                                };

                                // Grid of caption/value pairs: captions in column 0, values in
                                // column 1, with 5 units between cells.
                                var input = new Grid()
                                {
                                    ColumnSpacing = 5,
                                    RowSpacing = 5
                                };
                                // Fixed 200-unit caption column, so values line up across every
                                // card whatever the caption length.
                                input.ColumnDefinitions.Add(new ColumnDefinition
                                {
                                    Width = 200
                                });
                                // Star width gives the value column all the remaining width.
                                input.ColumnDefinitions.Add(new ColumnDefinition
                                {
                                    Width = new GridLength(1, GridUnitType.Star)
                                });



                                // Each field gets a fixed row index: 0 recorded on, 1 recorded by,
                                // 2 appointment date, 3 physician, 4 speciality, 5 reason, 6
                                // changes. A field that is null, empty or whitespace is skipped
                                // completely. Fields keep their relative order, but each present
                                // field adds only one RowDefinition, so the definition count
                                // equals the number of present fields, not the highest index used.
                                if (!string.IsNullOrWhiteSpace(item.createdOn))
                                {
                                    var createddateP = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Recorded On: "
                                    };
                                    // Caption goes in column 0 of row 0. Every caption uses bold
                                    // 18-point text, and every value uses 16-point text with a
                                    // 5-unit left margin.
                                    input.Children.Add(createddateP, 0, 0);

                                    var createddate = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.createdOn,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    input.Children.Add(createddate, 1, 0);

                                    // One star-height row is added for each shown field.
                                    input.RowDefinitions.Add(new RowDefinition
                                    {
                                        Height = new GridLength(1, GridUnitType.Star)
                                    });
                                }



                                // Row 1 shows the creator's name. The value is displayed exactly
                                // as the server sent it, with no formatting, as are all values in
                                // these cards.
                                if (!string.IsNullOrWhiteSpace(item.createdBy))
                                {
                                    var recordedByP = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Recorded By: "
                                    };
                                    input.Children.Add(recordedByP, 0, 1);

                                    var recordedBy = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.createdBy,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    input.Children.Add(recordedBy, 1, 1);

                                    input.RowDefinitions.Add(new RowDefinition
                                    {
                                        Height = new GridLength(1, GridUnitType.Star)
                                    });
                                }





                                // In the physician branch the appointment date comes from
                                // DateOfAppointment. The alternate branch reads
                                // PhysicianAppointment for the same row.
                                if (!string.IsNullOrWhiteSpace(item.DateOfAppointment))
                                {
                                    var dateOfAppointmentP = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Date of Appointment:"
                                    };
                                    input.Children.Add(dateOfAppointmentP, 0, 2);

                                    var dateOfAppointment = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.DateOfAppointment,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    input.Children.Add(dateOfAppointment, 1, 2);

                                    input.RowDefinitions.Add(new RowDefinition
                                    {
                                        Height = new GridLength(1, GridUnitType.Star)
                                    });
                                }



                                // Physician name and speciality (rows 3 and 4) read the same
                                // properties in both branches.
                                if (!string.IsNullOrWhiteSpace(item.PhysicianName))
                                {
                                    var physicianNameP = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Physician Name:"
                                    };
                                    input.Children.Add(physicianNameP, 0, 3);

                                    var physicianName = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.PhysicianName,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    input.Children.Add(physicianName, 1, 3);

                                    input.RowDefinitions.Add(new RowDefinition
                                    {
                                        Height = new GridLength(1, GridUnitType.Star)
                                    });
                                }



                                if (!string.IsNullOrWhiteSpace(item.Speciality))
                                {
                                    var specialityP = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Speciality:"
                                    };
                                    input.Children.Add(specialityP, 0, 4);

                                    var speciality = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.Speciality,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    input.Children.Add(speciality, 1, 4);

                                    input.RowDefinitions.Add(new RowDefinition
                                    {
                                        Height = new GridLength(1, GridUnitType.Star)
                                    });
                                }



                                // In the physician branch the reason comes from
                                // ReasonForAppointment. The alternate branch reads ReasonForAppt.
                                if (!string.IsNullOrWhiteSpace(item.ReasonForAppointment))
                                {
                                    var reasonForAppointmentP = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Reason for Appointment:"
                                    };
                                    input.Children.Add(reasonForAppointmentP, 0, 5);

                                    var reasonForAppointment = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.ReasonForAppointment,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    input.Children.Add(reasonForAppointment, 1, 5);

                                    input.RowDefinitions.Add(new RowDefinition
                                    {
                                        Height = new GridLength(1, GridUnitType.Star)
                                    });
                                }




                                // Row 6 starts with the raw answer from
                                // AnyChangesInLastAppointment and may be rewritten on the next
                                // lines.
                                if (!string.IsNullOrWhiteSpace(item.AnyChangesInLastAppointment))
                                {
                                    var anyChangesP = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Any Changes:"
                                    };
                                    input.Children.Add(anyChangesP, 0, 6);

                                    var anyChanges = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.AnyChangesInLastAppointment,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };

                                    // Case-sensitive substring check. For example, "Yes" with
                                    // DescribeTheChange "new medication" shows "Yes (new
                                    // medication)". "Yes" with blank details shows just "Yes",
                                    // "No" shows "No", and lowercase "yes" is not matched, so it
                                    // is shown unchanged.
                                    if (item.AnyChangesInLastAppointment.Contains("Yes") && !string.IsNullOrWhiteSpace(item.DescribeTheChange))
                                        anyChanges.Text = "Yes (" + item.DescribeTheChange + ")";

                                    input.Children.Add(anyChanges, 1, 6);

                                    input.RowDefinitions.Add(new RowDefinition
                                    {
                                        Height = new GridLength(1, GridUnitType.Star)
                                    });
                                }

                                // The grid becomes the frame's only content. The card is added
                                // even if every field was blank, which leaves an empty bordered
                                // frame.
                                frame.Content = input;
                                // Cards are appended in the same order as the response list.
                                PastNotesList.Children.Add(frame);
                            }
                        }
                        else
                        {
                            // Used for every type other than "physician". The layout and row
                            // indices are the same as in the physician branch; only the source
                            // properties for rows 2, 5 and 6 differ.
                            foreach (var item in jsonResponse.list)
                            {
                                var frame = new Frame
                                {
                                    HasShadow = false,
                                    Padding = 10,
                                    BorderColor = Color.LightGray,
                                    BackgroundColor = Color.White,
                                    Margin = new Thickness(5)
                                };

                                // Same two-column grid as in the physician branch: a fixed
                                // 200-unit caption column and a star value column.
                                var input = new Grid()
                                {
                                    ColumnSpacing = 5,
                                    RowSpacing = 5
                                };
                                input.ColumnDefinitions.Add(new ColumnDefinition
                                {
                                    Width = 200
                                });
                                input.ColumnDefinitions.Add(new ColumnDefinition
                                {
                                    Width = new GridLength(1, GridUnitType.Star)
                                });



                                // Recorded-on and recorded-by (rows 0 and 1) read createdOn and
                                // createdBy, the same as in the physician branch.
                                if (!string.IsNullOrWhiteSpace(item.createdOn))
                                {
                                    var createddateP = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Recorded On: "
                                    };
                                    input.Children.Add(createddateP, 0, 0);

                                    var createddate = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.createdOn,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    input.Children.Add(createddate, 1, 0);
                                    input.RowDefinitions.Add(new RowDefinition
                                    {
                                        Height = new GridLength(1, GridUnitType.Star)
                                    });
                                }



                                if (!string.IsNullOrWhiteSpace(item.createdBy))
                                {
                                    var recordedByP = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Recorded By: "
                                    };
                                    input.Children.Add(recordedByP, 0, 1);

                                    var recordedBy = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.createdBy,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    input.Children.Add(recordedBy, 1, 1);

                                    input.RowDefinitions.Add(new RowDefinition
                                    {
                                        Height = new GridLength(1, GridUnitType.Star)
                                    });
                                }





                                // The appointment date for this branch comes from
                                // PhysicianAppointment and goes in row 2.
                                if (!string.IsNullOrWhiteSpace(item.PhysicianAppointment))
                                {
                                    var dateOfAppointmentP = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Date of Appointment:"
                                    };
                                    input.Children.Add(dateOfAppointmentP, 0, 2);

                                    var dateOfAppointment = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.PhysicianAppointment,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    input.Children.Add(dateOfAppointment, 1, 2);

                                    input.RowDefinitions.Add(new RowDefinition
                                    {
                                        Height = new GridLength(1, GridUnitType.Star)
                                    });
                                }



                                if (!string.IsNullOrWhiteSpace(item.PhysicianName))
                                {
                                    var physicianNameP = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Physician Name:"
                                    };
                                    input.Children.Add(physicianNameP, 0, 3);

                                    var physicianName = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.PhysicianName,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    input.Children.Add(physicianName, 1, 3);

                                    input.RowDefinitions.Add(new RowDefinition
                                    {
                                        Height = new GridLength(1, GridUnitType.Star)
                                    });
                                }



                                if (!string.IsNullOrWhiteSpace(item.Speciality))
                                {
                                    var specialityP = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Speciality:"
                                    };
                                    input.Children.Add(specialityP, 0, 4);

                                    var speciality = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.Speciality,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    input.Children.Add(speciality, 1, 4);

                                    input.RowDefinitions.Add(new RowDefinition
                                    {
                                        Height = new GridLength(1, GridUnitType.Star)
                                    });
                                }



                                // The reason comes from ReasonForAppt and goes in row 5.
                                if (!string.IsNullOrWhiteSpace(item.ReasonForAppt))
                                {
                                    var reasonForAppointmentP = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Reason for Appointment:"
                                    };
                                    input.Children.Add(reasonForAppointmentP, 0, 5);

                                    var reasonForAppointment = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.ReasonForAppt,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    input.Children.Add(reasonForAppointment, 1, 5);

                                    input.RowDefinitions.Add(new RowDefinition
                                    {
                                        Height = new GridLength(1, GridUnitType.Star)
                                    });
                                }




                                // Row 6 starts with the raw AnyChanges answer and may be rewritten
                                // on the next lines.
                                if (!string.IsNullOrWhiteSpace(item.AnyChanges))
                                {
                                    var anyChangesP = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        Text = "Any Changes:"
                                    };
                                    input.Children.Add(anyChangesP, 0, 6);

                                    var anyChanges = new Label
                                    {
                                        TextColor = Color.Black,
                                        FontSize = 16,
                                        Text = item.AnyChanges,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };

                                    // Same rule as the physician branch, using ChangesDetails. For
                                    // example, AnyChanges "Yes, since last visit" with
                                    // ChangesDetails "dose reduced" shows "Yes (dose reduced)".
                                    // The whole original answer is replaced, not added to.
                                    if (item.AnyChanges.Contains("Yes") && !string.IsNullOrWhiteSpace(item.ChangesDetails))
                                        anyChanges.Text = "Yes (" + item.ChangesDetails + ")";

                                    input.Children.Add(anyChanges, 1, 6);

                                    input.RowDefinitions.Add(new RowDefinition
                                    {
                                        Height = new GridLength(1, GridUnitType.Star)
                                    });
                                }

                                // Puts the finished grid in the card and appends the card to the
                                // list, the same as in the physician branch.
                                frame.Content = input;
                                PastNotesList.Children.Add(frame);
                            }
                        }

                    }
                    else
                    {
                        // A 404 and every other non-success status show the same "Data not found"
                        // alert. Awaiting it keeps the page open until the user dismisses the
                        // alert.
                        if(putResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                        }
                        
                        
                        
                        // Records the failed status together with the request JSON. It runs after
                        // the alert is dismissed and before the page closes.
                        Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties { { "User Email", Utils.Settings.Email }, { "Response WS", "/PreviousNotesWS/getAssessorModuleRevisionHistory" }, { "Request Status", putResponse.StatusCode }, { "Req Json", Req } });

                        // Removes this page from the navigation stack, so after a failed status
                        // the user goes back to the previous page instead of seeing an empty list.
                        await Navigation.PopAsync();
                    }
                    // Reached after both the success path and the failed-status path. It runs
                    // after PopAsync, so on failure the overlay is hidden on a page that has
                    // already been popped.
                    overlay.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the network call, deserialization, null data, the alert or
                // navigation all end here. The overlay is hidden, no alert is shown, and the page
                // stays open with whatever cards were already added.
                overlay.IsVisible = false;

                // Records the stack trace, the message, a fixed class/method tag and the full
                // endpoint URL. The exception is not rethrown, and because the constructor never
                // awaits this method, nothing else sees the failure.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", Utils.Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class", "PastPhysicianAppointments/GetPastAppointments" }, { "Exception WS", "https://api.notes-service.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory" } });
            }
        }
    }
}
