/*
 * Shows a care client's past interactions as a list of bordered cards. OnAppearing clears the
 * clientLayout container and starts GetAllClientsList, which posts the session token, client id
 * and selected agency's id as JSON and deserializes the reply into the nested response classes.
 * For code "102" it builds one Frame per interaction; for "104" it shows an alert. The clientId
 * field, set by the one-argument constructor, feeds both the request and the add-interaction
 * handler, which opens ClientInteractionRecords for the same client. Analytics events are sent for
 * the screen, each web service reply, the add click and every caught exception.
 */
using System;
using System.Net.Http;
using System.Text;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Syncfusion.DocIO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Client_Interactions : ContentPage
    {
       
        /// <summary>
        /// Shape of the JSON reply, filled by Json.NET matching JSON keys to these property names.
        /// responseCode stays a string, so the checks below compare it with "102" and "104" as
        /// text.
        /// </summary>
        public class ClientInteraction_Response
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            public Interaction_PreviousClients[] dataList { get; set; }
        }
        /// <summary>
        /// One interaction record. Every field is kept as the received string, and the date and
        /// time fields are only turned into DateTime when a card is built. A value that won't parse
        /// therefore fails during rendering, not during deserialization.
        /// </summary>
        public class Interaction_PreviousClients
        {
            public string interactionMode { get; set; }
            public string interactionDate { get; set; }
            public string notes { get; set; }
            public string createdBy { get; set; }
            public string interactionId { get; set; }
            public string interactionTime { get; set; }
            public string type { get; set; }
            public string followUpReminder { get; set; }
            public string incidentType { get; set; }
            /// <summary>
            /// People the interaction was with. It may be null, and on this page only
            /// InteractionPersonName is displayed.
            /// </summary>
            public Interaction_PersonsList[] interactionUuidList { get; set; }
        }
        public class Interaction_PersonsList
        {
            public string InteractionUUID { get; set; }
            public string InteractionPersonName { get; set; }
            public string InteractionWith { get; set; }
        }
        /// <summary>
        /// This constructor leaves clientId at its initial value and makes no screen analytics
        /// call.
        /// </summary>
        public Client_Interactions()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            // OnAppearing runs each time the page comes back into view, for instance after
            // returning from ClientInteractionRecords. The old cards are cleared first so a reload
            // does not append a second copy of every card.
            clientLayout.Children.Clear();
            // The load is started but not awaited, so OnAppearing returns before the request
            // finishes.
            GetAllClientsList();
        }
        /// <summary>
        /// Client whose interactions are listed; sent as careClientUUID and passed on to the
        /// add-interaction page.
        /// </summary>
        string clientId = "";
        public Client_Interactions(string clientId)
        {
            // It is assigned in the constructor, before the page can appear, so the first
            // OnAppearing load already has the id.
            this.clientId = clientId;
            InitializeComponent();
            // The screen event is recorded once per page construction, not on every appearance.
            Analytics.Client.Screen(Utils.Settings.MobilePhone, "Client Interactions Screen", new Segment.Model.Properties().Add("type", "QualaVio App"));

        }
        /// <summary>
        /// This is async void, so exceptions cannot reach the caller. Every failure is handled by
        /// the catch below, which reports to analytics, hides the spinner and shows an alert.
        /// </summary>
        async void GetAllClientsList()
        {
            try
            {
                // The spinner is shown before any network work so it stays visible across the
                // awaits.
                loading.IsVisible = true;
                // A new HttpClient is created for each load and disposed when the using block
                // ends.
                using (var client = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("jwtToken", Utils.Settings.SessionId);
                    json.Add("careClientUUID", clientId);
                    // This uses Settings.indexOfClient to pick the agency entry. It throws if
                    // agencyData is null or the index is out of range, which ends in the catch.
                    json.Add("createdBy", SwitchAgency.agencyData[Utils.Settings.indexOfClient].UUID);
                    string endUrl = "https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CareClientInteractionWS/getCareClientInteractionByNotesApp";
                    // The JSON object is sent as UTF-8 text with content type application/json.
                    // The await resumes on the captured context, so the view changes below happen
                    // where the call started.
                    var response = await client.PostAsync(endUrl, new StringContent(json.ToString(), System.Text.Encoding.UTF8, "application/json"));

                    // A status outside 200–299 throws here, so the catch runs before any body is
                    // read.
                    response.EnsureSuccessStatusCode();
                    string responseString = await response.Content.ReadAsStringAsync();
                    ClientInteraction_Response responseObj = JsonConvert.DeserializeObject<ClientInteraction_Response>(responseString);
                    // The reply's code and message are tracked before they are checked, so replies
                    // with unexpected codes are still recorded.
                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS", new Segment.Model.Properties().Add("User Email", Utils.Settings.Email).Add("Response Code ", responseObj.responseCode).Add("Response Message ", responseObj.responseMessage).Add("WS ", "CareClientInteractionWS/getCareClientInteractionByNotesApp"));
                    // Only "102" draws cards. Any code other than "102" or "104" draws nothing and
                    // just hides the spinner. A null responseCode makes Equals throw, which ends
                    // in the catch.
                    if (responseObj.responseCode.Equals("102"))
                    {
                        // If responseCode is "102" and dataList is null, this foreach throws and
                        // ends in the catch. Each item becomes one Frame wrapping a
                        // horizontal StackLayout, and a column is added only for the fields that
                        // are not blank.
                        foreach (var item_client in responseObj.dataList)
                        {
                            // Columns sit side by side in this order: Created By, Interaction
                            // Time, FollowUp Reminder Date, Interacted With, Category, Notes.
                            var details = new StackLayout()
                            {
                                Orientation=StackOrientation.Horizontal
                            };
                            // Each interaction gets its own card with 5 units of padding and no
                            // shadow.
                            Frame serviceFrame = new Frame()
                            {
                                Padding = new Thickness(5),
                                OutlineColor = Color.Gray,
                                HasShadow = false,
                                BorderColor = Color.FromHex("#21194c")
                            };
                        if (!string.IsNullOrWhiteSpace(item_client.createdBy))
                        {
                            StackLayout createdInnerLayout = new StackLayout()
                            {
                                Orientation = StackOrientation.Vertical
                            };
                            Label createdLabel = new Label();
                            createdLabel.TextColor = Color.Black;
                            createdLabel.Text = "Created By";
                            createdLabel.FontAttributes = FontAttributes.Bold;
                            createdLabel.VerticalTextAlignment = TextAlignment.Center;
                            createdLabel.HorizontalTextAlignment = TextAlignment.Center;
                            createdInnerLayout.Children.Add(createdLabel);
                            Label createdValue = new Label()
                            {
                                Text = item_client.createdBy
                            };
                            createdValue.TextColor = Color.Black;
                            createdValue.VerticalTextAlignment = TextAlignment.Center;
                            createdValue.HorizontalTextAlignment = TextAlignment.Center;
                            createdInnerLayout.Children.Add(createdValue);
                            details.Children.Add(createdInnerLayout);
                        }
                        if (!string.IsNullOrWhiteSpace(item_client.interactionTime))
                        {
                            StackLayout interactionInnerLayout = new StackLayout()
                            {
                                Orientation = StackOrientation.Vertical
                            };
                            Label timeLabel = new Label();
                            timeLabel.TextColor = Color.Black;
                            timeLabel.Text = "Interaction Time";
                            timeLabel.FontAttributes = FontAttributes.Bold;
                            timeLabel.VerticalTextAlignment = TextAlignment.Center;
                            timeLabel.HorizontalTextAlignment = TextAlignment.Center;
                            interactionInnerLayout.Children.Add(timeLabel);
                            Label timeValue = new Label();
                            // The line uses both interactionDate and interactionTime, but only
                            // interactionTime is checked for blank. If interactionDate is null or
                            // unparsable, only the time is shown.
                            DateTime parsedInteractionDate;
                            // The time uses a 12-hour clock with AM/PM, so an interactionTime of
                            // "14:30" shows as "02:30 PM". A parsable date is put in front as
                            // month abbreviation, two-digit day, comma and four-digit year,
                            // followed by a space. Both parses follow the current culture. If
                            // interactionTime does not parse, Parse throws and the catch stops the
                            // loop, leaving the cards already added on screen.
                            timeValue.Text = (DateTime.TryParse(item_client.interactionDate, out parsedInteractionDate) ? parsedInteractionDate.ToString("MMM dd,yyyy") + " " : "") + DateTime.Parse(item_client.interactionTime).ToString("hh:mm tt");
                            timeValue.TextColor = Color.Black;
                            timeValue.VerticalTextAlignment = TextAlignment.Center;
                            timeValue.HorizontalTextAlignment = TextAlignment.Center;
                            interactionInnerLayout.Children.Add(timeValue);
                            details.Children.Add(interactionInnerLayout);
                        }
                        if (!string.IsNullOrWhiteSpace(item_client.followUpReminder))
                        {
                            StackLayout followUpInnerLayout = new StackLayout()
                            {
                                Orientation = StackOrientation.Vertical
                            };
                            Label followUpLabel = new Label();
                            followUpLabel.TextColor = Color.Black;
                            followUpLabel.Text = "FollowUp Reminder Date";
                            followUpLabel.FontAttributes = FontAttributes.Bold;
                            followUpLabel.VerticalTextAlignment = TextAlignment.Center;
                            followUpLabel.HorizontalTextAlignment = TextAlignment.Center;
                            followUpInnerLayout.Children.Add(followUpLabel);
                            Label followUpValue = new Label();
                            // Parse is used here instead of TryParse, so an unparsable reminder
                            // throws and stops the loop, leaving earlier cards in place.
                            followUpValue.Text = DateTime.Parse(item_client.followUpReminder).ToString("MMM dd,yyyy");
                            followUpValue.TextColor = Color.Black;
                            followUpValue.VerticalTextAlignment = TextAlignment.Center;
                            followUpValue.HorizontalTextAlignment = TextAlignment.Center;
                            followUpInnerLayout.Children.Add(followUpValue);
                            details.Children.Add(followUpInnerLayout);
                        }
                            // The Interacted With column is added to every card, even when no
                            // names follow the heading.
                            StackLayout interactionWithInnerLayout = new StackLayout()
                            {
                                Orientation = StackOrientation.Vertical
                            };
                           Label interactionWithLabel = new Label()
                           {
                               Text = "Interacted With"
                           };
                            interactionWithLabel.TextColor = Color.Black;
                            interactionWithLabel.FontAttributes = FontAttributes.Bold;
                            interactionWithLabel.VerticalTextAlignment = TextAlignment.Center;
                            interactionWithLabel.HorizontalTextAlignment = TextAlignment.Center;
                            interactionWithInnerLayout.Children.Add(interactionWithLabel);
                            // A null list leaves only the heading in this column.
                            if (item_client.interactionUuidList != null)
                            {
                                // Each non-blank name gets its own label, stacked vertically under
                                // the heading.
                                for (int i = 0; i < item_client.interactionUuidList.Length; i++)
                                {
                                    if (!string.IsNullOrWhiteSpace(item_client.interactionUuidList[i].InteractionPersonName))
                                    {
                                        Label interactionWithValue = new Label()
                                        {
                                            Text = item_client.interactionUuidList[i].InteractionPersonName
                                        };
                                        interactionWithValue.TextColor = Color.Black;
                                        interactionWithValue.VerticalTextAlignment = TextAlignment.Center;
                                        interactionWithValue.HorizontalTextAlignment = TextAlignment.Center;
                                        // A comma is appended at every array position but the
                                        // last. For names A, B and C, the labels read "A, ", "B, "
                                        // and "C".
                                        if (i < item_client.interactionUuidList.Length - 1)
                                            interactionWithValue.Text = interactionWithValue.Text + ", ";
                                        interactionWithInnerLayout.Children.Add(interactionWithValue);
                                    }
                                }
                            }
                        // This column is added after the follow-up column and before Category,
                        // whatever fields are present.
                        details.Children.Add(interactionWithInnerLayout);
                        if (!string.IsNullOrWhiteSpace(item_client.incidentType))
                        {
                            StackLayout incidentTypeInnerLayout = new StackLayout()
                            {
                                Orientation = StackOrientation.Vertical
                            };
                            Label incidentTypeLabel = new Label()
                            {
                                Text = "Category"
                            };
                            incidentTypeLabel.TextColor = Color.Black;
                            incidentTypeLabel.FontAttributes = FontAttributes.Bold;
                            incidentTypeLabel.VerticalTextAlignment = TextAlignment.Center;
                            incidentTypeLabel.HorizontalTextAlignment = TextAlignment.Center;
                            incidentTypeInnerLayout.Children.Add(incidentTypeLabel);
                            Label incidentTypeValue = new Label()
                            {
                                Text = item_client.incidentType
                            };
                            incidentTypeValue.TextColor = Color.Black;
                            incidentTypeValue.VerticalTextAlignment = TextAlignment.Center;
                            incidentTypeValue.HorizontalTextAlignment = TextAlignment.Center;
                            incidentTypeInnerLayout.Children.Add(incidentTypeValue);
                            details.Children.Add(incidentTypeInnerLayout);
                        }
                        if (!string.IsNullOrWhiteSpace(item_client.notes))
                        {
                            // The length is taken from the raw notes, including any leading or
                            // trailing spaces.
                            int length = item_client.notes.Length;
                            StackLayout noteslayout = new StackLayout()
                            {
                                Orientation = StackOrientation.Vertical
                            };
                            Label notesLabel = new Label()
                            {
                                Text = "Notes"
                            };
                            notesLabel.TextColor = Color.Black;
                            notesLabel.Margin = new Thickness(0, 0, 10, 0);
                            notesLabel.FontAttributes = FontAttributes.Bold;
                            noteslayout.Children.Add(notesLabel);
                            // The heading column joins the row before the value, so the value
                            // never appears to its left.
                            details.Children.Add(noteslayout);
                            Label notesValue = new Label()
                            {
                                Text = item_client.notes
                            };
                            notesValue.TextColor = Color.Black;
                                // With 10 units on each side, a long note added as its own column
                                // is set apart from the heading.
                                notesValue.Margin = new Thickness(10, 0, 10, 0);
                            // Notes shorter than 10 characters sit under the heading. For example,
                            // "Called" (6) stays in the column, while "Left voicemail" (14)
                            // becomes a separate column to the right of the heading in the
                            // horizontal row.
                            if (length < 10)
                                noteslayout.Children.Add(notesValue);
                            else
                                details.Children.Add(notesValue);
                        }
                        // The row is put into the frame only after all columns are added.
                        serviceFrame.Content = details;
                        // Cards are appended in the order the reply lists them.
                        clientLayout.Children.Add(serviceFrame);
                        // The record element becomes visible once the first card is drawn; setting
                        // it again for later cards changes nothing.
                        record.IsVisible = true;
                        }
                    }
                    else if (responseObj.responseCode.Equals("104"))
                    {
                        // The alert is awaited before the spinner is hidden, so the spinner stays
                        // up until the user dismisses it.
                        await DisplayAlert("Message", "You don't have any interactions.", "Ok");
                    }
                    // The spinner is hidden here on success; when any step above throws (HTTP
                    // failure, non-success status, bad JSON, a date that won't parse), the catch
                    // below hides it instead.
                    loading.IsVisible = false;
                }

            }
            catch (Exception e)
            {
                // The stack trace and message are sent before the spinner is hidden and the alert
                // is awaited.
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", Utils.Settings.Email).Add("Exception ", e.StackTrace).Add("Exception Message ", e.Message));
                loading.IsVisible = false;
                await DisplayAlert("Message", "Unable to load interactions. Please try again.", "Ok");
            }
        }
        private void OnClick(object sender, EventArgs e)
        {
            // The whole MainPage is replaced with a new profileHome, so this page and any
            // navigation stack beneath it are dropped rather than popped.
            Application.Current.MainPage = new profileHome();
        }
        private void Handle_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The click is tracked before navigation, so it is recorded even if the push
                // fails.
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Add New Client Interaction", new Segment.Model.Properties().Add("User Email", Utils.Settings.Email));
                // The same clientId goes to the add page. When the user comes back, OnAppearing
                // here clears and reloads the list.
                Navigation.PushAsync(new ClientInteractionRecords(clientId));
            }
            catch (Exception ep)
            {
                // Exceptions caught here are only tracked; no alert is shown and the page stays as
                // it was.
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", Utils.Settings.Email).Add("Exception ", ep.StackTrace).Add("Exception Message ", ep.Message));
            }
        }
    }
}
