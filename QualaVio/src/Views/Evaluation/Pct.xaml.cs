/*
 * Loads, shows and saves one caregiver evaluation's personal care task ratings for the client
 * picked on the home list. The constructor starts getPct, which posts the client, nurse,
 * appointment and evaluation ids to the service and copies the returned ratings into the string
 * fields. getPct then builds a grid with five three-option radio groups, a notes editor and a save
 * button, while the spinner stands in for the page content during the request. All the radio
 * options share one tap recognizer, whose handler keeps at most one option checked per group. Save
 * reads the selections back from the group grids into the same string fields and posts them
 * through addPct, which then puts the same grid back on screen.
 */
using QualaVio.Models.OtherModels;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace QualaVio.Views.Evaluation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Pct : ContentPage
    {
        /// <summary>
        /// Spinner that replaces the page content while a request runs; getPct and addPct each swap
        /// the content back to a ScrollView around root.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        /// <summary>
        /// Page body with one column; every section goes into its own auto-height row, at the row
        /// number held in index.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };

        /// <summary>
        /// Created in getPct; Addbtn_Clicked reads its text as the notes to save.
        /// </summary>
        Editor otherNotes;
        RadioGroup radioGroup = new RadioGroup();
        AddElements addElements = new AddElements();

        /// <summary>
        /// Grids returned by createRadioGroup, one per task, kept so Addbtn_Clicked can read each
        /// group's selection.
        /// </summary>
        Grid dressingLayout;
        Grid bathingLayout;
        Grid toiletingLayout;
        Grid oralLayout;
        Grid specialLayout;


        //String attributes
        private string
            PctDress = "",
            PctBath = "",
            PctToil = "",
            PctOral = "",
            PctSpecial = "",
            PctNotes = "";

        /// <summary>
        /// One recognizer shared by every radio group, so one handler serves all five; it is passed
        /// to createRadioGroup for each group.
        /// </summary>
        TapGestureRecognizer radioBtn = new TapGestureRecognizer();

        /// <summary>
        /// Next free row in root; each section added in getPct uses it and then moves it on by one.
        /// </summary>
        int index = 0;

        /// <param name="clientIndex"> Index of the client selected from the home list</param>
        public Pct(int clientIndex)
        {
            InitializeComponent();
            this.clientIndex = clientIndex;
            getPct();
            radioBtn.Tapped += TappedRadio_Tapped;

            //*******************Segment.io 
            Segment.Analytics.Client.Screen(Utils.Settings.MobilePhone, "Personal Care Tasks Screen", new Properties()
                                .Add("type", "QualaVio App"));
        }

        /// <summary>
        /// Selects the Stacklayout when tapped
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            // The tapped option is a StackLayout holding the radio Image at child 0, and its
            // parent is the group's Grid, so the loop below can reach every sibling option through
            // the parent.
            StackLayout stackLayout = (StackLayout)sender;
            Label textLabel = (Label)stackLayout.Children[1];
            Grid parentLayout = (Grid)stackLayout.Parent;

            int indexNo = parentLayout.Children.IndexOf(stackLayout);
            Image imgBtn = (Image)stackLayout.Children[0];


            // A FileImageSource prints as "File: " plus its file name, so this test checks whether
            // the tapped option is already checked; tapping it again only unchecks it and can
            // leave the group with nothing selected.
            if (imgBtn.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                imgBtn.Source = "NU_radio_unchecked.png";
            }
            else
            {
                // Otherwise the tapped option becomes the only checked one: with three options and
                // the third tapped, i = 2 gets the checked image and i = 0 and 1 get the unchecked
                // one. Every child of the group grid must be a StackLayout with an Image first, or
                // the casts throw.
                for (int i = 0; i < parentLayout.Children.Count; i++)
                {
                    Image checkImageBtn = (Image)((StackLayout)parentLayout.Children[i]).Children[0];
                    if (i == indexNo)
                    {
                        checkImageBtn.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        checkImageBtn.Source = "NU_radio_unchecked.png";

                    }
                }
            }


        }

        /// <summary>
        /// Runs without being awaited from the constructor; its first await happens after the
        /// spinner is shown, so the spinner covers the request and the form build that follows.
        /// </summary>
        public async Task getPct()
        {
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;

            // Same four ids that Addbtn_Clicked sends, which name the evaluation whose ratings are
            // fetched.
            JObject jsonObject = new JObject();
            jsonObject.Add("careClientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
            jsonObject.Add("nurseUUID", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());
            jsonObject.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
            jsonObject.Add("caregiverEvaluationId", Settings.CaregiverEvaluationId);

            try
            {
            using (HttpClient client = new HttpClient())
            {
                string mediaType = "application/json";
                HttpResponseMessage msg = await client.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/SkillsObservationWS/getPersonalCareTask", new StringContent(jsonObject.ToString(), System.Text.Encoding.UTF8, mediaType));

                // This throws on a non-success status. The catch below then leaves the fields
                // empty, and the form is built with nothing selected.
                msg.EnsureSuccessStatusCode();
                var result = await msg.Content.ReadAsStringAsync();
                JsonGetResponse response = JsonConvert.DeserializeObject<JsonGetResponse>(result);
                string value = response.ResponseCode;

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS SkillsObservationWS/getPersonalCareTask", new Properties()
                .Add("User Email", Settings.Email)
                .Add("Response Code", response.ResponseCode)
                .Add("Response Message", response.ResponseMessages));

                // Only the "102" code with a non-empty list fills the fields. With no list or any
                // other code they stay empty, and the groups and notes start blank.
                if (value.Equals("102"))
                {
                    if (response.list != null)
                    {
                        if (response.list.Count > 0)
                        {


                            // Each item overwrites the same fields, so with several items the last
                            // one's values are the ones shown.
                            foreach (JsonGetPct item in response.list)
                            {
                                PctDress = item.dressing;
                                PctBath = item.bathing;
                                PctToil = item.toileting;
                                PctOral = item.oralHygiene;
                                PctSpecial = item.specialNeeds;
                                PctNotes = item.notes;
                            }
                        }
                    }
                }

            }
            }
            catch (Exception) { }


            // Builds rows in this order: employee 0, Dressing 1, Bathing 2, Toileting 3, Oral
            // Hygiene 4, Special Needs 5, notes with save 6, so index ends at 7.
            try
            {
                //selected employee's name
                StackLayout stackLayoutEmployee = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(20, 10, 10, 10),
                };

                Label labelEmployee = addElements.addLabels("Selected Employee: ", "#000000", 10);
                labelEmployee.FontAttributes = FontAttributes.Bold;
                labelEmployee.VerticalTextAlignment = TextAlignment.Center;
                stackLayoutEmployee.Children.Add(labelEmployee);

                labelEmployee = addElements.addLabels(Settings.EvaluationCG, "#000000", 10);
                labelEmployee.VerticalTextAlignment = TextAlignment.Center;
                stackLayoutEmployee.Children.Add(labelEmployee);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(stackLayoutEmployee, 0, index); index++;

                Label label = addElements.addLabels("Dressing", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;
                label.VerticalTextAlignment = TextAlignment.Center;

                // Both option lists hold the same three labels; listAppearance serves Dressing,
                // Toileting and Special Needs, and listAppearance1 serves Bathing and Oral
                // Hygiene.
                List<String> listAppearance = new List<string>(); ;
                listAppearance.Add("Satisfactory");
                listAppearance.Add("Improvement Needed");
                listAppearance.Add("Not Observed");

                // One list is reused for every group; it is cleared and given the single stored
                // value for that task before each createRadioGroup call.
                List<string> listSelected = new List<string>();
                listSelected.Clear();
                listSelected.Add(PctDress);

                // The last argument is a distinct string for each of the five groups.
                dressingLayout = radioGroup.createRadioGroup(listAppearance, listSelected, radioBtn, "pctDress");
                addElements.createLayoutStack(label, dressingLayout, root, index); index++;


                Label label1 = addElements.addLabels("Bathing", "#000000", 10);
                label1.FontAttributes = FontAttributes.Bold;
                label1.VerticalTextAlignment = TextAlignment.Center;

                List<String> listAppearance1 = new List<string>(); ;
                listAppearance1.Add("Satisfactory");
                listAppearance1.Add("Improvement Needed");
                listAppearance1.Add("Not Observed");

                listSelected.Clear();
                listSelected.Add(PctBath);

                bathingLayout = radioGroup.createRadioGroup(listAppearance1, listSelected, radioBtn, "pctBath");
                addElements.createLayoutStack(label1, bathingLayout, root, index); index++;

                Label label2 = addElements.addLabels("Toileting", "#000000", 10);
                label2.VerticalTextAlignment = TextAlignment.Center;
                label2.FontAttributes = FontAttributes.Bold;

                listSelected.Clear();
                listSelected.Add(PctToil);

                toiletingLayout = radioGroup.createRadioGroup(listAppearance, listSelected, radioBtn, "pcttoil");
                addElements.createLayoutStack(label2, toiletingLayout, root, index); index++;

                Label label3 = addElements.addLabels("Oral Hygiene", "#000000", 10);
                label3.FontAttributes = FontAttributes.Bold;
                label3.VerticalTextAlignment = TextAlignment.Center;

                listSelected.Clear();
                listSelected.Add(PctOral);

                oralLayout = radioGroup.createRadioGroup(listAppearance1, listSelected, radioBtn, "pctoral");
                addElements.createLayoutStack(label3, oralLayout, root, index); index++;


                Label label4 = addElements.addLabels("Special Needs", "#000000", 10);
                label4.FontAttributes = FontAttributes.Bold;
                label4.VerticalTextAlignment = TextAlignment.Center;

                listSelected.Clear();
                listSelected.Add(PctSpecial);

                specialLayout = radioGroup.createRadioGroup(listAppearance, listSelected, radioBtn, "pctSpecial"); ;
                addElements.createLayoutStack(label4, specialLayout, root, index); index++;

                StackLayout stackLayConclusion = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    Orientation = StackOrientation.Vertical
                };

                Frame frameConclusion = new Frame
                {
                    BorderColor = Color.FromHex("#393939"),
                    CornerRadius = 0,
                    Margin = new Thickness(5, 0, 5, 0)
                };

                // Starts with the saved notes, or with an empty text when the fetch found nothing.
                otherNotes = new Editor { Text = PctNotes, Margin = new Thickness(2) };

                Label labConclusion = addElements.addLabels("Notes", "#000000", 10);
                labConclusion.FontSize = 18;
                labConclusion.Margin = new Thickness(10, 20, 0, 0);
                labConclusion.FontAttributes = FontAttributes.Bold;

                stackLayConclusion.Children.Add(labConclusion);
                frameConclusion.Content = otherNotes;
                stackLayConclusion.Children.Add(frameConclusion);


                Button btn = new Button
                {
                    Text = "SAVE",
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.White,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                    BackgroundColor = Color.FromHex("#FF5A09"),
                    Margin = new Thickness(10, 10, 10, 10),
                    HorizontalOptions = LayoutOptions.Fill
                };

                // iOS gets the Large named size instead of Medium for the button text.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    btn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                }
                stackLayConclusion.Children.Add(btn);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(stackLayConclusion, 0, index); index++;

                // The handler is attached only once the form exists, since it reads the five group
                // grids and the editor.
                btn.Clicked += Addbtn_Clicked;

                // Swaps the spinner for the finished form; if any step above throws, the empty
                // catch skips this line.
                Content = new ScrollView { Content = root };

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Position of the client in the Home.Date_Shifts arrays; both requests use it to pick the
        /// client and appointment ids.
        /// </summary>
        int clientIndex = 0;
        async void Addbtn_Clicked(object sender, EventArgs e)
        {
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;

            // Carries the same ids as the fetch in getPct, so the save goes to the evaluation that
            // was loaded.
            JObject jsonObject = new JObject();
            jsonObject.Add("careClientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
            jsonObject.Add("nurseUUID", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());
            jsonObject.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
            jsonObject.Add("caregiverEvaluationId", Settings.CaregiverEvaluationId);

            // Overwrites the fetched values with what is selected on screen right now.
            PctDress = await radioGroup.GetSelectedValue(dressingLayout);
            PctBath = await radioGroup.GetSelectedValue(bathingLayout);
            PctToil = await radioGroup.GetSelectedValue(toiletingLayout);
            PctOral = await radioGroup.GetSelectedValue(oralLayout);
            PctSpecial = await radioGroup.GetSelectedValue(specialLayout);
            // If reading the editor throws, the notes are sent as an empty string, so the request
            // still carries a notes key.
            try
            {
                jsonObject.Add("notes", otherNotes.Text);
            }
            catch (Exception) { jsonObject.Add("notes", ""); }
            // Blank ratings are left out of the payload rather than sent as empty strings, so a
            // group with nothing checked adds no key.
            if (!String.IsNullOrWhiteSpace(PctDress)) { jsonObject.Add("dressing", PctDress); }
            if (!String.IsNullOrWhiteSpace(PctBath)) { jsonObject.Add("bathing", PctBath); }
            if (!String.IsNullOrWhiteSpace(PctToil)) { jsonObject.Add("toileting", PctToil); }
            if (!String.IsNullOrWhiteSpace(PctOral)) { jsonObject.Add("oralHygiene", PctOral); }
            if (!String.IsNullOrWhiteSpace(PctSpecial)) { jsonObject.Add("specialNeeds", PctSpecial); }


            // Awaited, so the spinner stays until addPct has shown its alert and put the form
            // back.
            await addPct(jsonObject);
        }

        public async Task addPct(JObject data)
        {
            try
        {
            using (HttpClient client = new HttpClient())
            {
                string mediaType = "application/json";
                // Posts the payload built by Addbtn_Clicked unchanged to the add endpoint.
                HttpResponseMessage msg = await client.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/SkillsObservationWS/addPersonalCareTask", new StringContent(data.ToString(), System.Text.Encoding.UTF8, mediaType));

                msg.EnsureSuccessStatusCode();
                var result = await msg.Content.ReadAsStringAsync();
                JsonGetResponse response = JsonConvert.DeserializeObject<JsonGetResponse>(result);
                string code = response.ResponseCode;


                Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS SkillsObservationWS/addPersonalCareTask", new Properties()
                .Add("User Email", Settings.Email)
                .Add("Response Code", response.ResponseCode)
                .Add("Response Message", response.ResponseMessages));

                // Only "102" brings up the confirmation; any other code is shown as not saved.
                if (code.Equals("102"))
                {
                    await DisplayAlert("Message", "Data saved successfully", "Ok");
                }
                else
                    await DisplayAlert("Message", "Data not saved", "Ok");

            }
            }
            catch (Exception)
            {
                // A failed request, a non-success status or a response that cannot be read all end
                // in the same "not saved" alert.
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
            // Puts back the same root grid, so the selections and notes on screen are kept after
            // the save whatever its result.
            Content = new ScrollView { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;

        }

        /// <summary>
        /// Response shape read from both endpoints: a code and message for every call, and for the
        /// fetch a list of saved ratings.
        /// </summary>
        public class JsonGetResponse
        {
            public string ResponseCode { get; set; }

            public string ResponseMessages { get; set; }

            public List<JsonGetPct> list { get; set; }

        }
    }
}
