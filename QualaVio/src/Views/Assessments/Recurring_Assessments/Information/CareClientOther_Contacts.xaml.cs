/*
 * Shows a care client's other contacts as a stack of cards. The constructor that takes an index
 * builds the XAML layout and then starts GetClientOtherContacts. That method posts the client's
 * UUID, read from Date_Shifts.careClientuuid at that index, as JSON to a web service and
 * deserializes the reply. It reports the response code to Segment analytics, and for code "102" it
 * turns each contact into a bordered card that it appends to rootStack. Any other code shows an
 * alert and pops the page, and exceptions are only reported to analytics, with the busy indicator
 * hidden in both outcomes.
 */
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using System;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CareClientOther_Contacts : ContentPage
    {  
        /// <summary>
        /// Position of the client in the shared Date_Shifts.careClientuuid collection; it selects
        /// whose contacts are requested.
        /// </summary>
        int indexClient;
        /// <summary>
        /// Builds the page without loading contacts, so indexClient keeps its default of 0 and
        /// rootStack stays empty.
        /// </summary>
        public CareClientOther_Contacts()
        {
            InitializeComponent();
        }

        public CareClientOther_Contacts(int indexClient)
        {
            // Must be set before GetClientOtherContacts runs, because the request body reads the
            // UUID at this index.
            this.indexClient = indexClient;
            // InitializeComponent has to come before the load, since GetClientOtherContacts
            // touches indicatorLayout and rootStack, which the XAML creates.
            InitializeComponent();
            // The returned task is not awaited, so the constructor returns at the first await
            // inside, and the cards are added later when the response arrives.
            GetClientOtherContacts();
        }

        public async System.Threading.Tasks.Task GetClientOtherContacts()
        {
            try
            {
                // The indicator stays visible until the response has been handled or an exception
                // is caught.
                indicatorLayout.IsVisible = true;
                // A new HttpClient is created for each load and disposed when this block ends.
                using (var client = new HttpClient())
                {
                    string uri = "https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/CareOtherContact/getCareOtherContact";
                    // The request body holds one property, careClientUUID, for example
                    // {"careClientUUID": "<uuid at indexClient>"}.
                    var json = new JObject();
                    json.Add("careClientUUID", QualaVio.Views.Home.Date_Shifts.careClientuuid[indexClient]);
                    var content = json.ToString();
                    var responses = await client.PostAsync(uri, new StringContent(content, Encoding.UTF8, "application/json"));
                    // A non-success HTTP status throws here and skips straight to the catch block,
                    // so the page stays open with no cards and no alert.
                    responses.EnsureSuccessStatusCode();
                    var resp_Data = await responses.Content.ReadAsStringAsync();
                    // Uses the response type declared in Demographics_Rec; its list holds
                    // JsonEmergencyContacts items, one per card.
                    var jsonResponse = JsonConvert.DeserializeObject<Demographics_Rec.JsonResponseEmergency>(resp_Data);

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareOtherContact/getCareOtherContact",
                            new Segment.Model.Properties() {
                                {
                                    "User Email", Settings.Email
                                },
                                {
                                    "Response Code ", jsonResponse.ResponseCode
                                }
                    });

                    // Only the exact string "102" leads to cards; if ResponseCode is null, this
                    // call throws and the catch block handles it.
                    if (jsonResponse.ResponseCode.Equals("102"))
                    {

                        // A "102" reply with a null list adds nothing, and the indicator is then
                        // hidden at the end.
                        if (jsonResponse.list != null)
                        {
                            foreach (QualaVio.Models.Responses.JsonEmergencyContacts contact in jsonResponse.list)
                            {
                                // One bordered Frame per contact, with a 10-unit horizontal
                                // margin, wrapping a Grid of bold-caption labels.
                                Frame f = new Frame
                                {
                                    HasShadow = false
                                };
                                f.BorderColor = Color.FromHex("#393939");
                                f.Margin = new Thickness(10, 0, 10, 0);

                                Grid grid = new Grid();

                                var lblLastName = new Label
                                {
                                    TextColor = Color.Black
                                };

                                var Formatted_LastName = new FormattedString();
                                Formatted_LastName.Spans.Add(new Span { Text = "Last Name : ", ForegroundColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 15 });
                                Formatted_LastName.Spans.Add(new Span { Text = contact.lastName, ForegroundColor = Color.Black, FontSize = 15 });
                                lblLastName.FormattedText = Formatted_LastName;

                                // Grid.Children.Add takes (view, column, row), so two columns
                                // appear implicitly. Last name and first name share row 0,
                                // relationship and mobile row 1, and fax sits alone in row 2.
                                grid.Children.Add(lblLastName, 0, 0);

                                var lblFirstName = new Label
                                {
                                    TextColor = Color.Black
                                };
                                var Formatted_FirstName = new FormattedString();
                                Formatted_FirstName.Spans.Add(new Span { Text = "First Name : ", ForegroundColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 15 });
                                Formatted_FirstName.Spans.Add(new Span { Text = contact.firstName, ForegroundColor = Color.Black, FontSize = 15 });
                                lblFirstName.FormattedText = Formatted_FirstName;
                                // Five auto-height rows are added in total, one for each grid row
                                // 0 to 4, so each row sizes to its label. The mobile label reuses
                                // row 1 and adds none.
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                grid.Children.Add(lblFirstName, 1, 0);


                                var lblRelationship = new Label
                                {
                                    TextColor = Color.Black
                                };
                                var Formatted_Relationship = new FormattedString();
                                Formatted_Relationship.Spans.Add(new Span { Text = "Relationship : ", ForegroundColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 15 });
                                Formatted_Relationship.Spans.Add(new Span { Text = contact.relationship, ForegroundColor = Color.Black, FontSize = 15 });
                                lblRelationship.FormattedText = Formatted_Relationship;
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                grid.Children.Add(lblRelationship, 0, 1);

                                var lblMobile = new Label
                                {
                                    TextColor = Color.Black
                                };
                                var Formatted_Mobile = new FormattedString();
                                Formatted_Mobile.Spans.Add(new Span { Text = "Mobile : ", ForegroundColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 15 });
                                Formatted_Mobile.Spans.Add(new Span { Text = contact.mobilePhone, ForegroundColor = Color.Black, FontSize = 15 });
                                lblMobile.FormattedText = Formatted_Mobile;
                                grid.Children.Add(lblMobile, 1, 1);

                                var lblFax = new Label
                                {
                                    TextColor = Color.Black
                                };
                                var Formatted_Fax = new FormattedString();
                                Formatted_Fax.Spans.Add(new Span { Text = "Fax : ", ForegroundColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 15 });
                                Formatted_Fax.Spans.Add(new Span { Text = contact.faxNumber, ForegroundColor = Color.Black, FontSize = 15 });
                                lblFax.FormattedText = Formatted_Fax;
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                grid.Children.Add(lblFax, 0, 2);

                                // Built from the flags below, each matched only by the exact
                                // lowercase "yes". The null checks stop Equals from throwing on
                                // absent flags.
                                var responsibility = "";

                                var lblResponsibility = new Label
                                {
                                    TextColor = Color.Black
                                };

                                if (contact.carePlan != null && contact.carePlan.Equals("yes"))
                                {
                                    // Each match appends its text in this fixed order. For
                                    // example, carePlan, emergency and physician set to "yes" give
                                    // "Available on Care Plan, Emergency,  Physician", while
                                    // primary alone gives "Primary, ".
                                    responsibility = "Available on Care Plan, ";
                                }
                                if (contact.primary != null && contact.primary.Equals("yes"))
                                {
                                    responsibility = responsibility + "Primary, ";
                                }
                                if (contact.emergency != null && contact.emergency.Equals("yes"))
                                {
                                    responsibility = responsibility + "Emergency, ";
                                }
                                if (contact.financialPOA != null && contact.financialPOA.Equals("yes"))
                                {
                                    responsibility = responsibility + "Financial POA, ";
                                }
                                if (contact.healthPOA != null && contact.healthPOA.Equals("yes"))
                                {
                                    responsibility = responsibility + "Health POA, ";
                                }
                                if (contact.payer != null && contact.payer.Equals("yes"))
                                {
                                    responsibility = responsibility + "Payer, ";
                                }
                                if (contact.emailInvoice != null && contact.emailInvoice.Equals("yes"))
                                {
                                    responsibility = responsibility + "Email Invoice, ";
                                }
                                if (contact.physician != null && contact.physician.Equals("yes"))
                                {
                                    // Unlike the others, this text has a leading space and no
                                    // trailing comma.
                                    responsibility = responsibility + " Physician";
                                }


                                var Formatted_Responsibility = new FormattedString();
                                Formatted_Responsibility.Spans.Add(new Span { Text = "Responsibility : ", ForegroundColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 15 });
                                Formatted_Responsibility.Spans.Add(new Span { Text = responsibility, ForegroundColor = Color.Black, FontSize = 15 });
                                lblResponsibility.FormattedText = Formatted_Responsibility;
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                // Responsibility and address each take a full row, spanning both
                                // columns.
                                grid.Children.Add(lblResponsibility, 0, 3);
                                Grid.SetColumnSpan(lblResponsibility, 2);

                                var lblAddress = new Label
                                {
                                    TextColor = Color.Black
                                };
                                var Formatted = new FormattedString();
                                Formatted.Spans.Add(new Span { Text = "Address : ", ForegroundColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 15 });
                                // The parts are joined with ", " whatever their values. A null
                                // part adds nothing in C# concatenation, so a missing city gives
                                // "street, , state, country".
                                Formatted.Spans.Add(new Span { Text = contact.address + ", " + contact.city + ", " + contact.state + ", " + contact.country, ForegroundColor = Color.Black, FontSize = 15 });
                                lblAddress.FormattedText = Formatted;
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                grid.Children.Add(lblAddress, 0, 4);
                                Grid.SetColumnSpan(lblAddress, 2);

                                f.Content = grid;

                                // Cards are appended in list order, and nothing clears rootStack
                                // first, so each completed call adds another full set.
                                rootStack.Children.Add(f);

                            }
                        }

                    }
                    else
                    {
                        // Reached for any response code other than "102". The alert is awaited
                        // before the page is popped off the navigation stack.
                        await DisplayAlert("Message", "No other care delivery addresses found.", "Ok");
                        await Navigation.PopAsync();
                    }

                    // Hides the indicator on both the "102" path and the alert path, after the pop
                    // has been awaited.
                    indicatorLayout.IsVisible = false;

                }
            }
            catch (Exception ex)
            {
                // Every exception from the request, the parsing or the card building ends here.
                // The indicator is hidden and the cards added so far remain.
                indicatorLayout.IsVisible = false;

                // The failure is reported to analytics with its message, the method name and the
                // stack trace; the user sees no message.
                Analytics.Client.Track(Settings.MobilePhone, "Exception",
                                                    new Segment.Model.Properties() {
                                    {
                                        "User Email", Settings.Email
                                    },
                                    {
                                        "Exception Message ", ex.Message
                                    },
                                    {
                                        "Exception Function ", "CareClientOther_Contacts/GetClientOtherContacts"
                                    },
                                    {
                                        "Exception ", ex.StackTrace
                                    }
                });

            }
        }
    }
}
