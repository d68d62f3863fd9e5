/*
 * Loads, shows and saves a nutrition skills-observation form for one client appointment. The
 * constructor starts ServiceCallGetData, which posts the client, appointment and evaluation IDs,
 * copies any returned answers into the string fields, and then calls createUI to build five
 * three-option radio groups and a notes editor inside the root grid. Tapping an option runs
 * TappedRadio_Tapped, which updates the check images within that option's group. SAVE runs
 * ServiceSaveData, which reads the five selections back from the same grids, posts them with the
 * notes, and shows a message. During each request the page content is swapped to the activity
 * indicator, and afterwards it is set back to a scroll view around root.
 */
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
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
    public partial class Nutrition : ContentPage
    {
        /// <summary>
        /// Shown as the whole page content while a request runs, in place of the form.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };

        /// <summary>
        /// Single-column grid that holds the form, with one row per section; createUI places each
        /// section at the row given by the index counter.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        Editor otherNotes;
        /// <summary>
        /// Notes returned by the server, used to seed the editor text when createUI runs.
        /// </summary>
        string strNotes = "";

        /// <summary>
        /// Shared helper that builds each radio grid and later reads the selected value back from
        /// it.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        AddElements addElements = new AddElements();

        /// <summary>
        /// Kept so ServiceSaveData can read selections from the grids createUI built; they stay
        /// null until createUI has run.
        /// </summary>
        Grid fluidsLayout, prepareLayout, assistLayout, observeLayout, observeeqLayout;


        /// <summary>
        /// One recognizer shared by every option in all five groups; the handler works out which
        /// group was tapped from the sender's parent.
        /// </summary>
        TapGestureRecognizer RadioBtn = new TapGestureRecognizer();

        /// <summary>
        /// These hold the server's answers before the form is built, and the user's selections
        /// after ServiceSaveData reads them back.
        /// </summary>
        string  strFluids = "", strPrepare = "", strAssist = "", strObserve = "", strObserveQ = "";


        public Nutrition(int clientIndex)
        {
            InitializeComponent();
            RadioBtn.Tapped += TappedRadio_Tapped;

            Segment.Analytics.Client.Screen(Settings.MobilePhone, "Skills Observation Nutrition Screen", new Segment.Model.Properties().Add("type", "QualaVio App"));
            // Assigned before ServiceCallGetData runs, because that method indexes the Date_Shifts
            // arrays with clientIndex.
            this.clientIndex = clientIndex;

            // The returned task is not awaited, so the constructor returns with the indicator
            // showing, and the form appears when the request finishes.
            ServiceCallGetData();
        }

        public async Task ServiceCallGetData()
        {
            try
            {
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;
                using (var client = new HttpClient())
                {
                    var contentType = "application/json";
                    JObject json = new JObject();
                    // Both Date_Shifts arrays are indexed by clientIndex, so it must be a valid
                    // position in each of them.
                    json.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    json.Add("caregiverEvaluationId", Settings.CaregiverEvaluationId);

                    var response = await client.PostAsync("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/SkillsObservationWS/getNutrition", new StringContent(json.ToString(), Encoding.UTF8, contentType));
                    // Throws on a non-success status, which skips answer copying and createUI and
                    // sends control to the catch block.
                    response.EnsureSuccessStatusCode();
                    var responseString = await response.Content.ReadAsStringAsync();
                    Response_EmpNutrition model = JsonConvert.DeserializeObject<Response_EmpNutrition>(responseString);
                    var responseCode = model.responseCode;
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView
                    {
                        Content = root
                    };

                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS SkillsObservationWS/getNutrition", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Response Code", model.responseCode).Add("Response Message", model.responseMessage));

                    // Answers are copied only when responseCode equals "102"; for any other code
                    // the fields stay empty, and the form is built with nothing selected.
                    if (responseCode.Equals("102"))
                    {
                        // Each item overwrites the same fields, so with several items the last one
                        // wins; an empty list leaves the defaults, and a null list throws into the
                        // catch block.
                        foreach (var item2 in model.dataList)
                        {
                            strFluids = item2.fluidsWithinReach;
                            strPrepare = item2.prepareMealsOrCleanUp;
                            strObserve = item2.observeExpirations;
                            strObserveQ = item2.observeEquipment;
                            strAssist = item2.assistWithEating;
                            strNotes = item2.notes;
                        }

                    }

                    // createUI is reached only after a successful HTTP status. When an exception
                    // occurs before it, the catch block builds the form with nothing selected.
                    createUI();
                }
            }
            catch (Exception e1)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView
                {
                    Content = root
                };
                // index is still 0 only if createUI has not yet added any rows, so this guard
                // stops a second copy of the form from being stacked below a partly built one.
                if (index == 0)
                {
                    createUI();
                }

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception of WS SkillsObservationWS/getNutrition", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception ", e1.StackTrace).Add("Exception Message", e1.Message));
            }
        }

        //========================= create UI ==========================//
        int index = 0;
        /// <summary>
        /// Position of this client in the Date_Shifts arrays, set once by the constructor.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Builds the form top to bottom, using index as the next grid row: employee row 0, fluids
        /// 1, prepare 2, assist 3, expirations 4, equipment 5, then notes and SAVE at 6. Each
        /// section increments index after it is placed, so the order of these blocks fixes the
        /// on-screen order.
        /// </summary>
        void createUI()
        {


            StackLayout stackemp = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(20, 10, 10, 10) };

            Label lblCareEmpTitle = addElements.addLabels("Selected Employee: ", "#000000");
            lblCareEmpTitle.FontAttributes = FontAttributes.Bold;
            lblCareEmpTitle.VerticalTextAlignment = TextAlignment.Center;
            stackemp.Children.Add(lblCareEmpTitle);

            Label lblCareName = addElements.addLabels(Settings.EvaluationCG, "#000000");
            lblCareName.VerticalTextAlignment = TextAlignment.Center;
            stackemp.Children.Add(lblCareName);

            // Auto height lets the row size to its content.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(stackemp, 0, index);
            index++;

            Label lblFluids = addElements.addLabels("Fluids within Reach", "#000000");
            lblFluids.FontAttributes = FontAttributes.Bold;
            lblFluids.VerticalTextAlignment = TextAlignment.Center;

            List<string> sampleRadioList = new List<string>();
            List<string> listHaveSelected = new List<string>();
            sampleRadioList.Add("Satisfactory");
            sampleRadioList.Add("Improvement Needed");
            sampleRadioList.Add("Not Observed");

            // A blank or whitespace answer adds nothing, so the group starts with no option
            // selected.
            if (!string.IsNullOrWhiteSpace(strFluids))
            {
                listHaveSelected.Add(strFluids);
            }
            // The RadioBtn recognizer is passed in so taps on this group's options reach
            // TappedRadio_Tapped.
            fluidsLayout = radioGroup.createRadioGroup(sampleRadioList, listHaveSelected, RadioBtn, "nutfluids");
            fluidsLayout.Margin = new Thickness(0, 0, 0, 14);

            addElements.createLayoutStack(lblFluids, fluidsLayout, root, index);
            index++;

            Label lblPrepare = addElements.addLabels("Prepare Meals/Clean Up", "#000000");
            lblPrepare.FontAttributes = FontAttributes.Bold;
            lblPrepare.VerticalTextAlignment = TextAlignment.Center;

            // The option list is refilled here and then reused unchanged by the later groups;
            // listHaveSelected is cleared before each group so only that group's stored answer is
            // preselected.
            sampleRadioList.Clear();
            sampleRadioList.Add("Satisfactory");
            sampleRadioList.Add("Improvement Needed");
            sampleRadioList.Add("Not Observed");
            listHaveSelected.Clear();
            if (!string.IsNullOrWhiteSpace(strPrepare))
            {
                listHaveSelected.Add(strPrepare);
            }
            prepareLayout = radioGroup.createRadioGroup(sampleRadioList, listHaveSelected, RadioBtn, "nutprepare");

            addElements.createLayoutStack(lblPrepare, prepareLayout, root, index);
            index++;

            Label lblAssist = addElements.addLabels("Assist with Eating", "#000000");
            lblAssist.FontAttributes = FontAttributes.Bold;
            lblAssist.VerticalTextAlignment = TextAlignment.Center;

            listHaveSelected.Clear();
            if (!string.IsNullOrWhiteSpace(strAssist))
            {
                listHaveSelected.Add(strAssist);
            }
            assistLayout = radioGroup.createRadioGroup(sampleRadioList, listHaveSelected, RadioBtn, "nutassist");

            addElements.createLayoutStack(lblAssist, assistLayout, root, index);
            index++;


            Label lblObserve = addElements.addLabels("Observe Expirations", "#000000");
            lblObserve.FontAttributes = FontAttributes.Bold;
            lblObserve.VerticalTextAlignment = TextAlignment.Center;

            listHaveSelected.Clear();
            if (!string.IsNullOrWhiteSpace(strObserve))
            {
                listHaveSelected.Add(strObserve);
            }
            // Same pattern as the groups above: preselect the stored expirations answer if there
            // is one, build the grid, and place it at the current row.
            observeLayout = radioGroup.createRadioGroup(sampleRadioList, listHaveSelected, RadioBtn, "nutobserve");

            addElements.createLayoutStack(lblObserve, observeLayout, root, index);
            index++;


            Label lblObserve1 = addElements.addLabels("Observe Equipment", "#000000");
            lblObserve1.FontAttributes = FontAttributes.Bold;
            lblObserve1.VerticalTextAlignment = TextAlignment.Center;

            listHaveSelected.Clear();
            if (!string.IsNullOrWhiteSpace(strObserveQ))
            {
                listHaveSelected.Add(strObserveQ);
            }
            observeeqLayout = radioGroup.createRadioGroup(sampleRadioList, listHaveSelected, RadioBtn, "nutObEq");

            addElements.createLayoutStack(lblObserve1, observeeqLayout, root, index);
            index++;


            // Vertical stack that holds the notes label, the framed editor and the SAVE button,
            // all placed in one grid row.
            StackLayout stack4 = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Vertical
            };

            Frame framefinal = new Frame
            {
                CornerRadius = 0,
                BorderColor = Color.FromHex("#393939"),
                Margin = new Thickness(5, 0, 5, 0)
            };

            // Kept as a field so ServiceSaveData can read the notes text; it starts with the
            // server's notes, or empty.
            otherNotes = new Editor
            {
                Text = strNotes,
                Margin = new Thickness(2),
            };

            Label customdmeLabel6 = addElements.addLabels("Notes", "#000000");
            customdmeLabel6.FontSize = 18;
            customdmeLabel6.Margin = new Thickness(10, 20, 0, 0);
            customdmeLabel6.FontAttributes = FontAttributes.Bold;
            stack4.Children.Add(customdmeLabel6);

            framefinal.Content = otherNotes;
            stack4.Children.Add(framefinal);

            //=============================== Add btn =======================================//
            Button addBtn = new Button()
            {
                Text = "SAVE",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                BackgroundColor = Color.FromHex("#FF5A09"),
                Margin = 10,
                HorizontalOptions = LayoutOptions.Fill
            };
            // On iOS the button text uses the Large named size in place of Medium.
            if (Device.RuntimePlatform == Device.iOS)
            {
                addBtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
            }
            stack4.Children.Add(addBtn);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(stack4, 0, index);
            index++;

            addBtn.Clicked += Addbtn_Clicked;

            // Resets the page to the scroll view, so the finished form replaces whatever content
            // was showing.
            Content = new ScrollView
            {
                Content = root
            };
        }

        //================================== addbtn_clicked ==========================//
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            // The save task is not awaited; the handler returns at once while the request runs.
            ServiceSaveData();
        }

        /// <summary>
        /// The sender is one option's StackLayout, with its image at child 0 and its label at child
        /// 1; its parent grid is the whole group. A tapped checked option becomes unchecked, so a
        /// group can be left with no answer. Otherwise the loop checks only the tapped option. For
        /// example, tapping the second of three gives index 1, so options 0 and 2 are unchecked and
        /// 1 is checked.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout stackLay1 = (StackLayout)sender;
            Label lbl = (Label)stackLay1.Children[1];
            Grid groupGrid = (Grid)stackLay1.Parent;
            int index = groupGrid.Children.IndexOf(stackLay1);
            Image img = (Image)stackLay1.Children[0];
            // The check works on the image source's text form, so a checked image whose text does
            // not match "File: NU_checked_radio.png" goes down the select branch instead.
            if (img.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                img.Source = "NU_radio_unchecked.png";
            }
            else
            {
                // Casts every child of the group grid to StackLayout and reads its first child as
                // an Image, so each group must contain only option stacks laid out this way.
                for (int i = 0; i < groupGrid.Children.Count; i++)
                {
                    StackLayout stack = (StackLayout)groupGrid.Children[i];
                    Image img1 = (Image)stack.Children[0];
                    if (i == index)
                    {
                        img1.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        img1.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }


        //===============================================  ServiceCall SaveData ===============================//
        public async Task ServiceSaveData()
        {
            // The indicator replaces the form before any request data is collected.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            Req_Nutrition dataJson = new Req_Nutrition();
            dataJson.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
            // The nurse ID is read from the application's stored properties under the key
            // "nurseId".
            dataJson.nurseUUID = Application.Current.Properties["nurseId"].ToString();
            dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];
            dataJson.caregiverEvaluationId = Settings.CaregiverEvaluationId;

            // Reads the current selection from each grid and overwrites the fields that createUI
            // used to preselect.
            strFluids = await radioGroup.GetSelectedValue(fluidsLayout);
            strAssist = await radioGroup.GetSelectedValue(assistLayout);
            strObserve = await radioGroup.GetSelectedValue(observeLayout);
            strPrepare = await radioGroup.GetSelectedValue(prepareLayout);
            strObserveQ = await radioGroup.GetSelectedValue(observeeqLayout);


            // Blank selections leave the matching property unset (null), so the server receives no
            // value for that question.
            if (!string.IsNullOrWhiteSpace(strFluids))
            {
                dataJson.fluidsWithinReach = strFluids;
            }
            if (!string.IsNullOrWhiteSpace(strAssist))
            {
                dataJson.assistWithEating = strAssist;
            }
            if (!string.IsNullOrWhiteSpace(strObserve))
            {
                dataJson.observeExpirations = strObserve;
            }

            if (!string.IsNullOrWhiteSpace(strObserveQ))
            {
                dataJson.observeEquipment = strObserveQ;
            }

            if (!string.IsNullOrWhiteSpace(strPrepare))
            {
                dataJson.prepareMealsOrCleanUp = strPrepare;
            }
            // If createUI never ran, otherNotes is null, and the catch sends empty notes.
            try
            {
                dataJson.notes = otherNotes.Text;
            }
            catch (Exception)
            {
                dataJson.notes = "";
            }

            try
            {
            using (var client = new HttpClient())
            {
                var contentType = "application/json";
                string URL = "";
                
                URL = "https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/SkillsObservationWS/addNutrition";
                // The request body is the JSON form of Req_Nutrition, so its property names become
                // the posted keys.
                var response = await client.PostAsync(URL, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, contentType));
                JObject json = JObject.Parse(JsonConvert.SerializeObject(dataJson));
                // A non-success status throws, and the catch block restores the form and shows
                // "Data not saved".
                response.EnsureSuccessStatusCode();
                var responseString = await response.Content.ReadAsStringAsync();
                Response_Status model = JsonConvert.DeserializeObject<Response_Status>(responseString);
                var responseCode = model.responseCode;
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView
                {
                    Content = root
                };

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS SkillsObservationWS/addNutrition", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Response Code", model.responseCode).Add("Response Message", model.responseMessage));

                // Only responseCode "102" is reported as success; any other code shows the failure
                // message, although the form stays on screen either way.
                if (responseCode.Equals("102"))
                {
                    await DisplayAlert("Message", "Data added successfully.", "Ok");
                }
                else
                {
                    await DisplayAlert("Message", "Data not saved", "Ok");
                }
            }
            }
            catch (Exception e1)
            {
                // Restores the form, logs the exception text and stack trace to analytics, and
                // then tells the user the save failed.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView
                {
                    Content = root
                };

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception of WS SkillsObservationWS/addNutrition", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception ", e1.StackTrace).Add("Exception Message", e1.Message));
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }

        /// <summary>
        /// Request payload for the save call; with Newtonsoft's default settings each property name
        /// is used as-is as a JSON key, so renaming a property changes the posted field name.
        /// </summary>
        class Req_Nutrition
        {
            public string careClientUUID { get; set; }
            public string nurseUUID { get; set; }
            public string fluidsWithinReach { get; set; }
            public string prepareMealsOrCleanUp { get; set; }
            public string observeExpirations { get; set; }
            public string observeEquipment { get; set; }
            public string notes { get; set; }
            public string assistWithEating { get; set; }
            public string appointmentId { get; set; }
            public string caregiverEvaluationId { get; set; }
        }

    }
}
