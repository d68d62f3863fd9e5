/*
 * Loads one caregiver's interaction history from a web service and shows each record as a bordered
 * card of label rows. Each time the page appears, OnAppearing empties clientLayout and calls
 * GetAllClientsList. That method posts the session token, caregiverId and the selected agency's
 * UUID, deserializes the reply into the nested response classes, and builds the cards in code.
 * caregiverId, set by the constructor, is the state that the load and Handle_Clicked share;
 * Handle_Clicked opens the page for adding a record. OnClick swaps the app's root page for
 * profileHome, and Segment events record the screen, the service reply, clicks and caught
 * exceptions.
 */
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Caregiver_Interactions : ContentPage
    {
        /// <summary>
        /// Runs on first display and again when the user comes back from a pushed page, such as the
        /// add-record page, so the list is rebuilt from the service each time.
        /// </summary>
        protected override void OnAppearing()
        {
            // Clearing first matters because GetAllClientsList only appends cards; without it
            // every return to the page would add a second copy of each card.
            clientLayout.Children.Clear();
            GetAllClientsList();
        }
        /// <summary>
        /// Top-level shape of the service reply. Newtonsoft matches JSON keys to these property
        /// names without regard to case, and keys with no matching property are ignored.
        /// </summary>
        public class CaregiverInteraction_Response
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            /// <summary>
            /// One entry per interaction; each entry becomes one card when responseCode is "102".
            /// </summary>
            public Interaction_PreviousClients[] dataList { get; set; }
        }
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
            /// People involved in the interaction; only their names are shown, joined into the
            /// "Interacted With" row.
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
        /// Sent as careGiverUUID in the request and passed on to the add-record page. The
        /// parameterless constructor leaves it as an empty string.
        /// </summary>
        string caregiverId = "";
        public Caregiver_Interactions()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Also sends a Segment screen event. The parameterless constructor does not send it.
        /// </summary>
        public Caregiver_Interactions(string caregiverId)
        {
            this.caregiverId = caregiverId;
            InitializeComponent();
            Segment.Analytics.Client.Screen(Utils.Settings.MobilePhone, "Caregiver Interactions Screen", new Segment.Model.Properties().Add("type", "QualaVio App"));
        }
        /// <summary>
        /// async void, so OnAppearing does not wait for it. Control returns to the page at the
        /// first await, and the cards appear once the reply has been processed.
        /// </summary>
        async void GetAllClientsList()
        {
            try
            {
                // Shows the spinner before the request. The normal path or the catch hides it
                // again.
                loading.IsVisible = true;
                using (var client = new HttpClient())
                {
                    var jsonString = new JObject();
                    jsonString.Add("jwtToken", Utils.Settings.SessionId);
                    jsonString.Add("careGiverUUID", caregiverId);
                    // createdBy is the UUID of the agencyData entry at Settings.indexOfClient, so
                    // that index must point to a loaded entry before this page appears.
                    jsonString.Add("createdBy", SwitchAgency.agencyData[Utils.Settings.indexOfClient].UUID);

                    var response = await client.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CareGiverInteractionWS/getCareGiverInteractionByNotesApp",
                        new StringContent(jsonString.ToString(), Encoding.UTF8, "application/json"));

                    // A non-2xx status throws HttpRequestException here, which sends control to
                    // the catch and its error alert before anything is deserialized.
                    response.EnsureSuccessStatusCode();

                    CaregiverInteraction_Response item = JsonConvert.DeserializeObject<CaregiverInteraction_Response>(await response.Content.ReadAsStringAsync());
                    // Logs the reply's code and message before branching, so codes that match
                    // neither branch are still recorded.
                    Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS", new Segment.Model.Properties()
                    .Add("User Email", Utils.Settings.Email)
                    .Add("Response Code ", item.responseCode)
                    .Add("Response Message ", item.responseMessage)
                    .Add("WS ", "CareGiverInteractionWS/getCareGiverInteractionByNotesApp"));
                    // "102" means interactions are returned and cards are built. "104" only shows
                    // record. Any other code leaves the page empty apart from hiding the spinner.
                    if (item.responseCode.Equals("102"))
                    {
                        foreach (var interaction in item.dataList)
                        {
                            var stack = new StackLayout() { Orientation = StackOrientation.Vertical };
                            Frame myFrame = new Frame();
                            myFrame.Padding = new Thickness(5);
                            myFrame.OutlineColor = Color.Gray;
                            myFrame.HasShadow = false;
                            myFrame.BorderColor = Color.FromHex("#21194c");
                            // Frame derives from ContentView, so this is the same object as
                            // myFrame. Its Content is set only after the whole stack of rows is
                            // built.
                            ContentView FrameContent = myFrame;
                            // Every optional row follows the same pattern: a horizontal
                            // StackLayout holds a bold caption and a value label, and the row is
                            // skipped when the field is null, empty or whitespace.
                            if (!string.IsNullOrWhiteSpace(interaction.createdBy))
                            {
                                var createdBy = new StackLayout() { Orientation = StackOrientation.Horizontal };
                                Label createdLabel = new Label();
                                createdLabel.TextColor = Color.Black;
                                createdLabel.Text = "Created By";
                                createdLabel.FontAttributes = FontAttributes.Bold;
                                createdLabel.VerticalTextAlignment = TextAlignment.Center;
                                createdLabel.HorizontalTextAlignment = TextAlignment.Center;
                                createdBy.Children.Add(createdLabel);
                                Label createdValue = new Label()
                                {
                                    Text = interaction.createdBy,
                                };
                                createdValue.TextColor = Color.Black;
                                createdValue.VerticalTextAlignment = TextAlignment.Center;
                                createdValue.HorizontalTextAlignment = TextAlignment.Center;
                                createdBy.Children.Add(createdValue);
                                stack.Children.Add(createdBy);
                            }
                            if (!string.IsNullOrWhiteSpace(interaction.interactionTime))
                            {
                                var time = new StackLayout() { Orientation = StackOrientation.Horizontal };
                                Label timeLabel = new Label();
                                timeLabel.TextColor = Color.Black;
                                timeLabel.Text = "Interaction Time";
                                timeLabel.FontAttributes = FontAttributes.Bold;
                                timeLabel.VerticalTextAlignment = TextAlignment.Center;
                                timeLabel.HorizontalTextAlignment = TextAlignment.Center;
                                time.Children.Add(timeLabel);
                                // Only interactionTime is checked for blank; if interactionDate is
                                // null or unparsable, only the time is shown.
                                DateTime parsedInteractionDate;
                                // The time is shown in 12-hour form, so "14:05" becomes "02:05
                                // PM". When interactionDate parses, it comes first as the month
                                // abbreviation, a two-digit day, a comma and the year.
                                // DateTime.Parse throws on an unparsable interactionTime, which
                                // ends the load in the catch.
                                Label timeValue = new Label()
                                {
                                    Text = (DateTime.TryParse(interaction.interactionDate, out parsedInteractionDate) ? parsedInteractionDate.ToString("MMM dd,yyyy") + " " : "") + DateTime.Parse(interaction.interactionTime).ToString("hh:mm tt"),
                                };
                                timeValue.TextColor = Color.Black;
                                timeValue.VerticalTextAlignment = TextAlignment.Center;
                                timeValue.HorizontalTextAlignment = TextAlignment.Center;
                                time.Children.Add(timeValue);
                                stack.Children.Add(time);
                            }
                            if (!string.IsNullOrWhiteSpace(interaction.followUpReminder))
                            {
                                var reminder = new StackLayout() { Orientation = StackOrientation.Horizontal };
                                Label reminderLabel = new Label();
                                reminderLabel.TextColor = Color.Black;
                                reminderLabel.Text = "FollowUp Reminder Date";
                                reminderLabel.FontAttributes = FontAttributes.Bold;
                                reminderLabel.VerticalTextAlignment = TextAlignment.Center;
                                reminderLabel.HorizontalTextAlignment = TextAlignment.Center;
                                reminder.Children.Add(reminderLabel);
                                Label reminderValue = new Label()
                                {
                                    Text = $"{DateTime.Parse(interaction.followUpReminder).ToString("MMM dd,yyyy")}"
                                };
                                reminderValue.TextColor = Color.Black;
                                reminderValue.VerticalTextAlignment = TextAlignment.Center;
                                reminderValue.HorizontalTextAlignment = TextAlignment.Center;
                                reminder.Children.Add(reminderValue);
                                stack.Children.Add(reminder);
                            }

                            // Unlike the other rows, this one is always added, even when
                            // interactionUuidList is null; it then holds only its caption.
                            var interactWith = new StackLayout() { Orientation = StackOrientation.Horizontal };
                            Label interactLabel = new Label() { Text = "Interacted With" };
                            interactLabel.TextColor = Color.Black;
                            interactLabel.FontAttributes = FontAttributes.Bold;
                            interactLabel.VerticalTextAlignment = TextAlignment.Center;
                            interactLabel.HorizontalTextAlignment = TextAlignment.Center;
                            interactWith.Children.Add(interactLabel);
                            if (interaction.interactionUuidList != null)
                            {
                                for (int i = 0; i < interaction.interactionUuidList.Length; i++)
                                {
                                    // Entries with a blank name get no label.
                                    if (!string.IsNullOrWhiteSpace(interaction.interactionUuidList[i].InteractionPersonName))
                                    {
                                        Label interact = new Label() { Text = interaction.interactionUuidList[i].InteractionPersonName };
                                        interact.TextColor = Color.Black;
                                        interact.VerticalTextAlignment = TextAlignment.Center;
                                        interact.HorizontalTextAlignment = TextAlignment.Center;
                                        // The separator depends on the index in the full array.
                                        // For names A, B and C the labels read "A, ", "B, " and
                                        // "C", so the last entry carries no comma.
                                        if (i < interaction.interactionUuidList.Length - 1)
                                        {
                                            interact.Text = interact.Text + ", ";
                                        }
                                        interactWith.Children.Add(interact);
                                    }
                                }
                            }
                            stack.Children.Add(interactWith);
                            if (!string.IsNullOrWhiteSpace(interaction.incidentType))
                            {
                                var category = new StackLayout() { Orientation = StackOrientation.Horizontal };
                                Label categoryLabel = new Label() { Text = "Category" };
                                categoryLabel.TextColor = Color.Black;
                                categoryLabel.FontAttributes = FontAttributes.Bold;
                                categoryLabel.VerticalTextAlignment = TextAlignment.Center;
                                categoryLabel.HorizontalTextAlignment = TextAlignment.Center;
                                category.Children.Add(categoryLabel);
                                Label categoryValue = new Label() { Text = interaction.incidentType };
                                categoryValue.TextColor = Color.Black;
                                categoryValue.VerticalTextAlignment = TextAlignment.Center;
                                categoryValue.HorizontalTextAlignment = TextAlignment.Center;
                                category.Children.Add(categoryValue);
                                stack.Children.Add(category);
                            }

                            if (!string.IsNullOrWhiteSpace(interaction.notes))
                            {
                                // The note's length decides its layout further down, at the count
                                // < 10 check.
                                int count = interaction.notes.Length;
                                var notes = new StackLayout() { Orientation = StackOrientation.Horizontal };
                                Label notesLabel = new Label() { Text = "Notes" };
                                notesLabel.TextColor = Color.Black;
                                notesLabel.Margin = new Thickness(0, 0, 10, 0);
                                notesLabel.FontAttributes = FontAttributes.Bold;
                                notes.Children.Add(notesLabel);
                                // The caption row is added to the card before the value, so a long
                                // note placed directly in the vertical stack appears below its
                                // caption.
                                stack.Children.Add(notes);


                                Label notesValue = new Label()
                                {
                                    Text = interaction.notes,
                                };
                                notesValue.TextColor = Color.Black;
                                notesValue.Margin = new Thickness(10, 0, 10, 0);
                                // Notes shorter than 10 characters, such as "Ok" with 2, sit
                                // beside the caption in the horizontal row. Notes of 10 or more,
                                // such as "Called about meds" with 17, get their own full-width
                                // line so they can wrap.
                                if (count < 10)
                                {
                                    notes.Children.Add(notesValue);
                                }
                                else
                                {
                                    stack.Children.Add(notesValue);
                                }
                            }

                            FrameContent.Content = stack;

                            clientLayout.Children.Add(FrameContent);
                            // Set once per card. With at least one interaction, record ends up
                            // visible, the same as in the "104" branch.
                            record.IsVisible = true;
                        }
                    }
                    else if (item.responseCode.Equals("104"))
                    {
                        record.IsVisible = true;
                    }
                    // Reached only on a normal return. The catch below hides the spinner after a
                    // failed load.
                    loading.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // The catch hides the spinner, tracks the exception and tells the user. The page
                // keeps whatever cards were added before the failure.
                loading.IsVisible = false;
                // The stack trace and message go to Segment before the alert, so the failure is
                // logged even if the user dismisses the dialog.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                        .Add("User Email", Utils.Settings.Email)
                        .Add("Exception ", ex.StackTrace)
                         .Add("Exception Message ", ex.Message)
                        .Add("Exception Line ", "225"));
                await DisplayAlert("Error", "Unable to load interactions. Please try again.", "OK");
            }

        }
        private void Handle_Clicked(object sender, EventArgs e)
        {

            try
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Add New Caregiver Interaction", new Segment.Model.Properties()
                .Add("User Email", Utils.Settings.Email));
                // Passes the same caregiverId so the new record is tied to this caregiver. When
                // that page is popped, OnAppearing runs here and reloads the list.
                Navigation.PushAsync(new Views.Home.Caregiver_InteractionRecords(caregiverId));
            }
            catch (Exception ex)
            {
                // Only the exception is logged; the user sees no alert on this path.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                         .Add("User Email", Utils.Settings.Email)
                         .Add("Exception ", ex.StackTrace)
                         .Add("Exception Message ", ex.Message));
            }
        }

        void OnClick(Object sender, EventArgs e)
        {
            // Replacing MainPage, rather than pushing, discards the current navigation stack, so
            // this page cannot be reached again with Back.
            App.Current.MainPage = new Views.Home.profileHome();
        }
    }
}
