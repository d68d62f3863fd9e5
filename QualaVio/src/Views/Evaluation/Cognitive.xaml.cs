/*
 * A Xamarin.Forms page that loads one client's cognitive skills evaluation from a web service,
 * shows it as five three-choice radio groups and a notes editor, and posts the answers back when
 * the user saves. The constructor builds an empty grid and starts getCoginitiveEmp without
 * awaiting it. That method sends the client, nurse, appointment and evaluation ids, copies any
 * returned answers into the text fields, and then appends rows to root using the shared index
 * counter. The shared tap recognizer is handed to each radio group, and its handler swaps check
 * images within the tapped option's grid. Saving reads the checked values back through radioGroup,
 * and addCognitive posts them and shows the result in an alert.
 */
using QualaVio.Models.OtherModels;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Evaluation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Cognitive : ContentPage
    {
        /// <summary>
        /// The page body. Rows are only ever appended, each at the row number held in index, and
        /// root is put back as Content after each spinner phase.
        /// </summary>
        Grid root;
        ActivityIndicator indicator;
        Editor otherNotes;

        /// <summary>
        /// radioGroup builds the option grids and later reads the checked value back from them.
        /// addElements builds the labels and the label-plus-options rows.
        /// </summary>
        RadioGroup radioGroup;
        AddElements addElements;
        /// <summary>
        /// The five option grids are kept so that Addbtn_Clicked can read each group's selection
        /// when saving.
        /// </summary>
        Grid puzzlesLayout, billLayout, caregiverLayout, readingLayout, mentalLayout;
        /// <summary>
        /// A single recognizer is shared by every option in every group, so TappedRadio_Tapped has
        /// to work out the group from the sender.
        /// </summary>
        TapGestureRecognizer radioBtn;

        /// <summary>
        /// These fields first hold the loaded answers used to preselect the options. Addbtn_Clicked
        /// then overwrites them with the user's current selections.
        /// </summary>
        string puzzleSocioText, billPayingText, cgReliefText, readingText, mentalText, otherNotesText;
        /// <summary>
        /// The next free row in root. It goes up by one after each row is added and is never reset
        /// in this code.
        /// </summary>
        int index;
        /// <summary>
        /// The position used in the parallel arrays Date_Shifts.careClientuuid and
        /// Date_Shifts.strAppointmentId, for both loading and saving.
        /// </summary>
        int clientIndex;

        public Cognitive(int clientIndex)
        {
            // Zero spacing keeps the section rows flush against each other.
            root = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };

            radioGroup = new RadioGroup();
            addElements = new AddElements();
            radioBtn = new TapGestureRecognizer();

            // The fields start empty so that a failed or empty load still builds every group, with
            // an empty preselected value.
            puzzleSocioText = ""; billPayingText = ""; cgReliefText = ""; readingText = ""; mentalText = ""; otherNotesText = "";
            this.clientIndex = clientIndex;
            InitializeComponent();
            // The handler is attached before any radio group receives radioBtn.
            radioBtn.Tapped += TappedRadio_Tapped;
            Segment.Analytics.Client.Screen(Settings.MobilePhone,"Cognitive Screen",
                                            new Segment.Model.Properties { { "type", "QualaVio App" } });
            // This call is not awaited. The method runs up to its first network await, and the
            // form rows are added when the request ends.
            getCoginitiveEmp();

            // getCoginitiveEmp has already set Content to the spinner before its first await. This
            // line replaces the spinner with the still-empty root, which fills in when the request
            // finishes.
            Content = new ScrollView { Content = root };
        }

        /// <summary>
        /// Loading and building sit in separate try blocks. The form is therefore built even when
        /// the request, status check or parsing throws, and it then shows empty selections.
        /// </summary>
        public async Task getCoginitiveEmp()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            // The request body uses the same four id keys that Addbtn_Clicked sends when saving.
            JObject oJsonObject = new JObject();
            oJsonObject.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
            oJsonObject.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
            oJsonObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
            oJsonObject.Add("caregiverEvaluationId", Settings.CaregiverEvaluationId);

            try
            {
            // A new HttpClient is created for each call and disposed when the using block ends.
            using (var cl = new HttpClient())
            {
                var content = "application/json";
                var response = await cl.PostAsync("https://api.care-service.example/WebServices-0.0.1-SNAPSHOT/api/SkillsObservationWS/getCognitive",
                                                  new StringContent(oJsonObject.ToString(), Encoding.UTF8, content));
                // This throws HttpRequestException on a non-success status. The catch below then
                // leaves the fields empty, and the form is still built.
                response.EnsureSuccessStatusCode();

                var responseString = await response.Content.ReadAsStringAsync();
                JsonGetResponse responseMessage = JsonConvert.DeserializeObject<JsonGetResponse>(responseString);

                var outputResponse = responseMessage.ResponseCode;

                // The response code and message are tracked against the user's phone and email.
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS SkillsObservationWS/getCognitive",
                    new Segment.Model.Properties { { "User Email", Settings.Email }, { "Response Code ", responseMessage.ResponseCode }, { "Response Message", responseMessage.ResponseMessages } });

                // Only code "102" with a non-empty dataList fills the fields. Each item overwrites
                // the previous one, so the last item wins: with two items, the second item's
                // values are shown.
                if (outputResponse.Equals("102") && responseMessage.dataList != null && responseMessage.dataList.Count > 0)
                {
                    foreach (var i in responseMessage.dataList)
                    {
                        puzzleSocioText = i.puzzlesSocialization;
                        readingText = i.readingAndInterpreting;
                        mentalText = i.mentalStimulation;
                        billPayingText = i.billPaying;
                        cgReliefText = i.caregiverRelief;
                        otherNotesText = i.notes;
                    }
                }
                // This runs only on the success path. On failure the content is restored later,
                // when the build step finishes.
                Content = new ScrollView { Content = root };
                indicator.IsRunning = false;
                indicator.IsVisible = false;
            }
            }
            catch (Exception) { }

            try
            {
                // The header row shows the evaluated caregiver's name from Settings.EvaluationCG.
                StackLayout stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(20, 10, 10, 10),
                };
                Label label0 = addElements.addLabels("Selected Employee: ", "#000000", 10);
                label0.FontAttributes = FontAttributes.Bold;
                label0.VerticalTextAlignment = TextAlignment.Center;
                stackLayout.Children.Add(label0);
                label0 = addElements.addLabels(Settings.EvaluationCG, "#000000", 10);
                label0.VerticalTextAlignment = TextAlignment.Center;
                stackLayout.Children.Add(label0);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                // Placed in column 0 at the current row, after which index moves to the next row.
                root.Children.Add(stackLayout, 0, index); index++;                  

                Label label1 = addElements.addLabels("Puzzles, Socialization", "#000000", 10);
                label1.FontAttributes = FontAttributes.Bold;
                label1.VerticalTextAlignment = TextAlignment.Center;
                // priority1List and priority2List hold the same three options. The groups
                // alternate between them.
                List<string> priority1List = new List<string> { "Satisfactory", "Improvement Needed", "Not Observed" };
                // One list is reused for every group. It is cleared and refilled with that group's
                // single loaded value before each createRadioGroup call.
                List<string> priority1SelectedList = new List<string>();
                priority1SelectedList.Clear();
                priority1SelectedList.Add(puzzleSocioText);
                // The last argument is the group's name tag, which differs for each of the five
                // groups.
                puzzlesLayout = radioGroup.createRadioGroup(priority1List, priority1SelectedList, radioBtn, "cogPuzzles");
                // The label and its options become one row at the current index.
                addElements.createLayoutStack(label1, puzzlesLayout, root, index);  index++;                

                Label label2 = addElements.addLabels("Bill Paying", "#000000", 10);
                label2.FontAttributes = FontAttributes.Bold;
                label2.VerticalTextAlignment = TextAlignment.Center;
                List<string> priority2List = new List<string> { "Satisfactory", "Improvement Needed", "Not Observed" };
                priority1SelectedList.Clear();
                priority1SelectedList.Add(billPayingText);
                billLayout = radioGroup.createRadioGroup(priority2List, priority1SelectedList, radioBtn, "cogbill");
                addElements.createLayoutStack(label2, billLayout, root, index); index++;                

                Label label3 = addElements.addLabels("Caregiver Relief", "#000000", 10);
                label3.FontAttributes = FontAttributes.Bold;
                label3.VerticalTextAlignment = TextAlignment.Center;
                priority1SelectedList.Clear();
                priority1SelectedList.Add(cgReliefText);
                caregiverLayout = radioGroup.createRadioGroup(priority1List, priority1SelectedList, radioBtn, "cogcare");
                addElements.createLayoutStack(label3, caregiverLayout, root, index); index++;                

                Label label4 = addElements.addLabels("Reading and Interpreting", "#000000", 10);
                label4.FontAttributes = FontAttributes.Bold;
                label4.VerticalTextAlignment = TextAlignment.Center;
                priority1SelectedList.Clear();
                priority1SelectedList.Add(readingText);
                readingLayout = radioGroup.createRadioGroup(priority2List, priority1SelectedList, radioBtn, "cogread");
                addElements.createLayoutStack(label4, readingLayout, root, index); index++;                

                Label label5 = addElements.addLabels("Mental Stimulation", "#000000", 10);
                label5.FontAttributes = FontAttributes.Bold;
                label5.VerticalTextAlignment = TextAlignment.Center;
                priority1SelectedList.Clear();
                priority1SelectedList.Add(mentalText);
                mentalLayout = radioGroup.createRadioGroup(priority1List, priority1SelectedList, radioBtn, "cogmental");
                addElements.createLayoutStack(label5, mentalLayout, root, index); index++;                

                // The notes editor and the save button share the final row.
                StackLayout mainlayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    Orientation = StackOrientation.Vertical
                };

                // The 1-unit padding over a dark background draws a thin border around the white
                // editor.
                StackLayout labelLayout = new StackLayout
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromHex("#393939"),
                    Margin = new Thickness(10),
                };
                // The editor is prefilled with the loaded notes, or is empty when nothing loaded.
                otherNotes = new Editor { Text = otherNotesText, BackgroundColor = Color.White };
                Label label = addElements.addLabels("Notes", "#000000", 10);
                label.FontSize = 18;
                label.Margin = new Thickness(10, 20, 0, 0);
                label.FontAttributes = FontAttributes.Bold;
                mainlayout.Children.Add(label);
                labelLayout.Children.Add(otherNotes);
                mainlayout.Children.Add(labelLayout);

                Button btn = new Button { Text = "SAVE", FontAttributes = FontAttributes.Bold };
                btn.TextColor = Color.White;
                btn.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
                btn.BackgroundColor = Color.FromHex("#FF5A09");
                btn.Margin = new Thickness(10);
                btn.HorizontalOptions = LayoutOptions.Fill;
                // On iOS the button font is raised from Medium to Large.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    btn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                }
                mainlayout.Children.Add(btn);
                btn.Clicked += Addbtn_Clicked;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(mainlayout, 0, index); index++;
                // This sets the finished form as the page content, whether or not loading
                // succeeded.
                Content = new ScrollView { Content = root };

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds the save payload and hands it to addCognitive. The five selections are awaited
        /// one after another in a fixed order before anything is sent.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;

            JObject oJsonObject = new JObject();
            oJsonObject.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
            oJsonObject.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
            oJsonObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
            oJsonObject.Add("caregiverEvaluationId", Settings.CaregiverEvaluationId);
            // Reading the selections back overwrites the loaded values held in the fields.
            puzzleSocioText = await radioGroup.GetSelectedValue(puzzlesLayout);
            billPayingText = await radioGroup.GetSelectedValue(billLayout);
            cgReliefText = await radioGroup.GetSelectedValue(caregiverLayout);
            readingText = await radioGroup.GetSelectedValue(readingLayout);
            mentalText = await radioGroup.GetSelectedValue(mentalLayout);

            // If reading the editor throws, notes is still sent, as an empty string.
            try
            {
                oJsonObject.Add("notes", otherNotes.Text);
            }
            catch (Exception) { oJsonObject.Add("notes", ""); }

            // Blank or whitespace answers are left out of the payload instead of being sent empty.
            // For example, if only Bill Paying is set to "Satisfactory", the body holds the four
            // ids, notes and billPaying.
            if (!string.IsNullOrWhiteSpace(puzzleSocioText)) { oJsonObject.Add("puzzlesSocialization", puzzleSocioText); }
            if (!string.IsNullOrWhiteSpace(billPayingText)) { oJsonObject.Add("billPaying", billPayingText); }
            if (!string.IsNullOrWhiteSpace(cgReliefText)) { oJsonObject.Add("caregiverRelief", cgReliefText); }
            if (!string.IsNullOrWhiteSpace(readingText)) { oJsonObject.Add("readingAndInterpreting", readingText); }
            if (!string.IsNullOrWhiteSpace(mentalText)) { oJsonObject.Add("mentalStimulation", mentalText); }

            await addCognitive(oJsonObject);
        }

        /// <summary>
        /// Posts the payload and reports the outcome in an alert. The content and spinner reset
        /// comes after the try/catch, so it runs on success, on a non-102 code and on any
        /// exception.
        /// </summary>
        public async Task addCognitive(JObject data)
        {
            try
        {
            using (var cl = new HttpClient())
            {
                var content = "application/json";
                var response = await cl.PostAsync("https://api.care-service.example/WebServices-0.0.1-SNAPSHOT/api/SkillsObservationWS/addCognitive",
                                                        new StringContent(data + "", Encoding.UTF8, content));
                // A non-success status throws here and ends in the "Data not saved" alert.
                response.EnsureSuccessStatusCode();

                var responseString = await response.Content.ReadAsStringAsync();
                JsonGetResponse responseMessage = JsonConvert.DeserializeObject<JsonGetResponse>(responseString);

                var outputResponse = responseMessage.ResponseCode;
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS SkillsObservationWS/addCognitive",
                    new Segment.Model.Properties
                    {
                        { "User Email", Settings.Email },
                        { "Response Code ", responseMessage.ResponseCode },
                        { "Response Message", responseMessage.ResponseMessages }
                    });
                // Only response code "102" is reported as saved. Any other code is shown as not
                // saved.
                if (outputResponse.Equals("102"))
                {
                    await DisplayAlert("Message", "Data saved successfully", "Ok");
                }
                else
                    await DisplayAlert("Message", "Data not saved", "Ok");
            }
            }
            catch (Exception)
            {
                await DisplayAlert("Message", "Data not saved", "Ok");
            }

            // Because each DisplayAlert is awaited, the form comes back only after the user
            // dismisses the alert.
            Content = new ScrollView { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Expects the sender to be a StackLayout with a check Image at child 0, inside a Grid
        /// whose children are all such layouts. Any other shape makes a cast throw.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)
        {
            var layout = (StackLayout)sender;
            var label = (Label)layout.Children[1];

            var grid = (Grid)layout.Parent;
            var childIndex = grid.Children.IndexOf(layout);

            Image check = (Image)layout.Children[0];
            // A FileImageSource's ToString gives "File: " followed by the file name. Tapping an
            // option that is already checked unchecks it, so a group can end with nothing
            // selected, and saving then leaves that answer out.
            if (check.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                check.Source = "NU_radio_unchecked.png";
            }
            else
            {
                // The loop variable hides the index field, so the page's row counter is untouched.
                // For example, tapping the second of three options gives childIndex 1: option 1 is
                // checked and options 0 and 2 are unchecked.
                for (int index = 0; index < grid.Children.Count; index++)
                {
                    StackLayout labelLayout = (StackLayout)grid.Children[index];
                    Image checkImage = (Image)labelLayout.Children[0];
                    if (index == childIndex)
                    {
                        checkImage.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        checkImage.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }

        /// <summary>
        /// The reply shape parsed from both services. Only the load reads dataList, and only when
        /// ResponseCode is "102".
        /// </summary>
        public class JsonGetResponse
        {
            public string ResponseCode { get; set; }
            public string ResponseMessages { get; set; }
            public List<JsonGetEmpCognitive> dataList { get; set; }

        }

    }
}
