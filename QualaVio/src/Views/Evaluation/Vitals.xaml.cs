/*
 * Shows and saves one employee's vitals evaluation for one client appointment. The constructor
 * starts getVitals, which swaps in a spinner and posts the client, nurse, appointment and
 * evaluation ids to the service. On response code "102" it copies the returned ratings and notes
 * into the Vital* fields. It then builds a grid of five three-option radio groups, a notes editor
 * and a SAVE button inside a scroll view. SAVE reads each group's selection, posts it with the
 * notes through addVitals, shows the result in an alert and puts the same grid back. All radio
 * options share one tap recognizer, whose handler keeps at most one option per group checked.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Evaluation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Vitals : ContentPage
    {
        /// <summary>
        /// Replaces the whole page content while a request runs; the form is swapped back in
        /// afterwards.
        /// </summary>
        ActivityIndicator indicator;
        /// <summary>
        /// Single-column grid that holds the form; it is built once in getVitals and reused by
        /// addVitals, so the form keeps its state across saves.
        /// </summary>
        Grid root;
        Editor otherNotes;
        RadioGroup radioGroup;
        AddElements addElements;
        /// <summary>
        /// One radio grid per vital, built in getVitals and read back in Addbtn_Clicked; they stay
        /// null until the form has been built.
        /// </summary>
        Grid bloodPressureLayout, temperatureLayout, respirationsLayout, pulseLayout, weightLayout;
        /// <summary>
        /// One tap recognizer shared by every radio option; the handler tells the options apart by
        /// its sender.
        /// </summary>
        TapGestureRecognizer radioBtn;

        /// <summary>
        /// These start empty, so a group gets an empty value when nothing is loaded; getVitals
        /// fills them from the service, and Addbtn_Clicked overwrites the five ratings with the
        /// current selections.
        /// </summary>
        string VitalBP = "",
            VitalTemp = "",
            VitalRes = "",
            VitalPul = "",
            VitalWt = "",
            VitalNotes = "";

        /// <summary>
        /// index is the next free row of root and goes up after each row is placed; clientIndex
        /// picks the entry of the Date_Shifts arrays used in every request.
        /// </summary>
        int index, clientIndex;

        object oJsonObject;
        
        /// <summary>
        /// getVitals is started without being awaited, so the constructor returns while the request
        /// runs and the page shows the spinner meanwhile. Subscribing to Tapped afterwards still
        /// reaches every option, because the recognizer raises its event only when a tap happens.
        /// </summary>
        public Vitals(int clientIndex)
        {
            indicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };

            root = new Grid { RowSpacing = 0, ColumnSpacing = 0};

            radioGroup = new RadioGroup();
            addElements = new AddElements();
            radioBtn = new TapGestureRecognizer();

            InitializeComponent();

            this.clientIndex = clientIndex; 
            getVitals();
            
            radioBtn.Tapped += TappedRadio_Tapped; 

            //Tracking
            Segment.Analytics.Client.Screen(Settings.MobilePhone, "Skills Observation Vitals Screen", new Segment.Model.Properties()
            {
                { "type", "QualaVio App" }
            });

        }

        
        void TappedRadio_Tapped(object sender, EventArgs e)
        {
            // The sender is an option's StackLayout: child 0 is its radio image and child 1 its
            // label.
            StackLayout s = (StackLayout)sender;
            Label t = (Label)s.Children[1];

            // The option's parent grid is its group. Every child of that grid must be such a
            // StackLayout, or the casts in the loop below throw.
            var grid = (Grid)s.Parent;
            int radioPosition = grid.Children.IndexOf(s);

            Image imagen = (Image)s.Children[0];

            // A FileImageSource prints as "File: " followed by the file name, so this matches a
            // checked option; tapping it unchecks it and leaves the group with no selection.
            if (imagen.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                imagen.Source = "NU_radio_unchecked.png";
                return;
            }
            // Otherwise the tapped option is checked and the rest unchecked; for example, tapping
            // the second of three options unchecks positions 0 and 2 and checks position 1.
            for (int i = 0; i < grid.Children.Count; i++)
            {
                Image checkImage = (Image)((StackLayout)grid.Children[i]).Children[0];
                if (i == radioPosition)
                {
                    checkImage.Source = "NU_checked_radio.png";
                }
                else
                {
                    checkImage.Source = "NU_radio_unchecked.png";
                }
            }
        }
        
        public async Task getVitals()
        { 
            // The spinner stays as the page until the form is assigned at the end of the second
            // try.
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;

            // These lookups run outside the try, so a missing "nurseId" property or an
            // out-of-range clientIndex throws out of getVitals before any form is built.
            JObject oJsonObject = new JObject();
            oJsonObject.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
            oJsonObject.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
            oJsonObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
            oJsonObject.Add("caregiverEvaluationId", Settings.CaregiverEvaluationId);

            try
            {
            using (var client = new HttpClient())
            {
                var content = "application/json";
                HttpResponseMessage response = await client.PostAsync("https://api.vitals-service.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/SkillsObservationWS/getVitalsEmployeeEvalution", new StringContent(oJsonObject.ToString(), System.Text.Encoding.UTF8, content));
                // A non-success HTTP status throws here, before tracking. The catch below then
                // leaves the vitals empty, and the form is still built.
                response.EnsureSuccessStatusCode();
                JsonGetResponse items = JsonConvert.DeserializeObject<JsonGetResponse>(await response.Content.ReadAsStringAsync());

                // A reply without a ResponseCode makes the Equals call below throw, and the empty
                // catch absorbs that like any other failure.
                string responseCode = items.ResponseCode;

                //Tracking
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS SkillsObservationWS/getVitalsEmployeeEvalution", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email },
                    { "Response Code", items.ResponseCode },
                    { "Response Message", items.ResponseMessages }
                });
                
                // "102" is the code treated as success here and in addVitals; any other code
                // leaves the fields as they were.
                if (responseCode.Equals("102"))
                {
                    if (items.list != null)
                    {
                        if (items.list.Count > 0)
                        {
                            // Each item overwrites all six fields, so with several items the last
                            // one wins; for example, two items rating blood pressure
                            // "Satisfactory" and then "Not Observed" leave VitalBP as "Not
                            // Observed".
                            foreach (var model in items.list)
                            {
                                VitalBP = model.bloodPressure;
                                VitalTemp = model.temperature;
                                VitalRes = model.respirations;
                                VitalPul = model.pulse;
                                VitalWt = model.weight;
                                VitalNotes = model.notes;
                            }
                        }
                    }
                }
            }
            }
            catch (Exception) { }

            try
            {
                // Rows go down column 0 of root in this order, with index counting up from 0:
                // heading, blood pressure, temperature, respirations, pulse, weight, then notes
                // with the SAVE button.
                StackLayout headingLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(20, 10, 10, 10) };
                Label labelCaregiverName = addElements.addLabels("Selected Employee: ", "#000000", 10);
                labelCaregiverName.FontAttributes = FontAttributes.Bold;
                labelCaregiverName.VerticalTextAlignment = TextAlignment.Center;
                headingLayout.Children.Add(labelCaregiverName);

                Label emlpoyeeName = addElements.addLabels(Settings.EvaluationCG, "#000000", 10);
                emlpoyeeName.VerticalTextAlignment = TextAlignment.Center;
                headingLayout.Children.Add(emlpoyeeName);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(headingLayout, 0, index);
                index += 1;
                //End Caregiver

                Label BloodP = addElements.addLabels("Blood Pressure", "#000000", 10);
                BloodP.FontAttributes = FontAttributes.Bold;
                BloodP.VerticalTextAlignment = TextAlignment.Center;

                List<string> BloodPL = new List<string>();
                BloodPL.Add("Satisfactory");
                BloodPL.Add("Improvement Needed");
                BloodPL.Add("Not Observed");
                // valuesP is one list, cleared and refilled before each group with that vital's
                // loaded value, and createRadioGroup receives it together with the option names.
                List<string> valuesP = new List<string>();
                valuesP.Clear();
                valuesP.Add(VitalBP);

                bloodPressureLayout = radioGroup.createRadioGroup(BloodPL, valuesP, radioBtn, "vitalsBP");
                addElements.createLayoutStack(BloodP, bloodPressureLayout, root, index);
                index += 1;


                //BloodPressure end
                Label Temp = addElements.addLabels("Temperature", "#000000", 10);
                Temp.FontAttributes = FontAttributes.Bold;
                Temp.VerticalTextAlignment = TextAlignment.Center;

                List<string> Temper = new List<string>();
                Temper.Add("Satisfactory");
                Temper.Add("Improvement Needed");
                Temper.Add("Not Observed");
                valuesP.Clear();
                valuesP.Add(VitalTemp);
                temperatureLayout = radioGroup.createRadioGroup(Temper, valuesP, radioBtn, "vitalTemp");
                addElements.createLayoutStack(Temp, temperatureLayout, root, index);
                index += 1;
                //Temperature end

                Label Respirations = addElements.addLabels("Respirations", "#000000", 10);
                Respirations.FontAttributes = FontAttributes.Bold;
                valuesP.Clear();
                valuesP.Add(VitalRes);
                // Respirations and weight reuse BloodPL and pulse reuses Temper; all of these
                // lists hold the same three options.
                respirationsLayout = radioGroup.createRadioGroup(BloodPL, valuesP, radioBtn, "vitalRes");
                addElements.createLayoutStack(Respirations, respirationsLayout, root, index);
                index += 1;
                //Respirations end

                Label Pul = addElements.addLabels("Pulse", "#000000", 10);
                Pul.FontAttributes = FontAttributes.Bold;
                valuesP.Clear();
                valuesP.Add(VitalPul);
                pulseLayout = radioGroup.createRadioGroup(Temper, valuesP, radioBtn, "vitalPul");
                addElements.createLayoutStack(Pul, pulseLayout, root, index);
                index += 1;
                //Pulse end

                Label Weight = addElements.addLabels("Weight", "#000000", 10);
                Weight.FontAttributes = FontAttributes.Bold;
                Weight.VerticalTextAlignment = TextAlignment.Center;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                valuesP.Clear();
                valuesP.Add(VitalWt);
                weightLayout = radioGroup.createRadioGroup(BloodPL, valuesP, radioBtn, "vitalWt");
                addElements.createLayoutStack(Weight, weightLayout, root, index);
                index += 1;
                //Weight end

                //Notes
                StackLayout otherNoteslayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    Orientation = StackOrientation.Vertical
                };

                Frame notesFrame = new Frame
                {
                    CornerRadius = 0,
                    BorderColor = Color.FromHex("#393939"),
                    Margin = new Thickness(5, 0, 5, 0)
                };

                // The editor starts with the loaded notes, and its text is read back as the notes
                // value on save.
                otherNotes = new Editor
                {
                    Text = VitalNotes,
                    Margin = new Thickness(2),
                };

                Label Notes = addElements.addLabels("Notes", "#000000", 10);
                Notes.FontSize = 18;
                Notes.Margin = new Thickness(10, 20, 0, 0);
                Notes.FontAttributes = FontAttributes.Bold;
                otherNoteslayout.Children.Add(Notes);
                notesFrame.Content = otherNotes;
                otherNoteslayout.Children.Add(notesFrame);
                //Notes end

                Button add = new Button
                {
                    Text = "SAVE",
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.White,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                    BackgroundColor = Color.FromHex("#FF5A09"),
                    Margin = new Thickness(10, 10, 10, 10),
                    HorizontalOptions = LayoutOptions.Fill
                };
                // On iOS the button text uses the Large named size instead of Medium.
                if(Device.RuntimePlatform == "iOS")
                {
                    add.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                }
                otherNoteslayout.Children.Add(add);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(otherNoteslayout, 0, index);
                index += 1;
                // Addbtn_Clicked reads the five layouts and otherNotes assigned above, and the
                // handler is wired only after they exist.
                add.Clicked += Addbtn_Clicked;

                // The scrolled form replaces the spinner only if every step above succeeded; if
                // one throws, the catch reports it and the spinner stays as the page content.
                Content = new ScrollView
                {
                    Content = root
                };
            }
            catch (Exception e)
            {
                // Sends the exception's stack trace and message to Segment, keyed by the user's
                // phone number and email.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception of WS SkillsObservationWS/getVitalsEmployeeEvalution", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email },
                    { "Exception ", e.StackTrace },
                    { "Exception Message", e.Message }
                });
            }
        }

        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;

            // The payload carries the same four ids as getVitals, plus the notes and whichever
            // ratings are selected.
            JObject oJsonObject = new JObject();
            oJsonObject.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
            oJsonObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
            oJsonObject.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
            oJsonObject.Add("caregiverEvaluationId", Settings.CaregiverEvaluationId);

            // Selections are read group by group, each awaited in turn, and they replace the
            // loaded values in the Vital* fields.
            VitalBP = await radioGroup.GetSelectedValue(bloodPressureLayout);
            VitalTemp = await radioGroup.GetSelectedValue(temperatureLayout);
            VitalRes = await radioGroup.GetSelectedValue(respirationsLayout);
            VitalPul = await radioGroup.GetSelectedValue(pulseLayout);
            VitalWt = await radioGroup.GetSelectedValue(weightLayout);

            try
            {
                // If adding the editor text throws, notes is sent as an empty string instead.
                oJsonObject.Add("notes", otherNotes.Text);
            }
            catch (Exception)
            {
                oJsonObject.Add("notes", "");
            }

            // A rating key is added only when its group has a non-blank selection, so an
            // unselected group is left out rather than sent empty. For example, blood pressure
            // "Satisfactory" with no temperature chosen sends bloodPressure and no temperature
            // key.
            if (!String.IsNullOrWhiteSpace(VitalBP))
            {
                oJsonObject.Add("bloodPressure", VitalBP);
            }
            if (!String.IsNullOrWhiteSpace(VitalTemp))
            {
                oJsonObject.Add("temperature", VitalTemp);
            }
            if (!String.IsNullOrWhiteSpace(VitalRes))
            {
                oJsonObject.Add("respirations", VitalRes);
            }
            if (!String.IsNullOrWhiteSpace(VitalPul))
            {
                oJsonObject.Add("pulse", VitalPul);
            }
            if (!String.IsNullOrWhiteSpace(VitalWt))
            {
                oJsonObject.Add("weight", VitalWt);
            }

            // addVitals puts the form back and stops the spinner when it finishes, whatever the
            // outcome.
            await addVitals(oJsonObject);
        }
        
        /// <summary>
        /// Posts the payload and reports the result in an alert. It then puts the form back in
        /// place of the spinner. A failed request or a non-success HTTP status is reported as not
        /// saved.
        /// </summary>
        public async Task addVitals(JObject data)
        {
            try
        {
            using (var client = new HttpClient())
            {
                var content = "application/json";
                HttpResponseMessage response = await client.PostAsync("https://api.vitals-service.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/SkillsObservationWS/addVitalsEmployeeEvalution", new StringContent(data.ToString(), System.Text.Encoding.UTF8, content));
                response.EnsureSuccessStatusCode();
                JsonGetResponse items = JsonConvert.DeserializeObject<JsonGetResponse>(await response.Content.ReadAsStringAsync());

                string responseCode = items.ResponseCode;

                //Tracking
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS SkillsObservationWS/addVitalsEmployeeEvalution", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email },
                    { "Response Code ", items.ResponseCode },
                    { "Response Message", items.ResponseMessages }
                });
                
                // Only "102" counts as saved; any other code, even in a reply with a success HTTP
                // status, shows the not-saved alert.
                if (responseCode.Equals("102"))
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

            // The same root grid is put back, so the form still shows the selections and notes
            // that were just sent.
            Content = new ScrollView
            {
                Content = root
            };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Reply shape shared by both endpoints: ResponseCode decides success, ResponseMessages
        /// goes only to tracking, and list carries the stored vitals that getVitals reads.
        /// </summary>
        public class JsonGetResponse
        {
            public String ResponseCode { get; set; }
            public String ResponseMessages { get; set; }
            public List<JsonGetVitals> list { get; set; }
        }


    }

}
