/*
 * Loads, shows and saves a client-satisfaction form for one appointment. Each constructor stores
 * an index into the shared Date_Shifts arrays, hooks the tap handlers, logs a screen view and
 * starts ServiceCallGetData. That method shows a spinner, posts the client and appointment ids,
 * and copies any returned answers into string fields. It then calls createUI, which fills a
 * single-column grid row by row, using the counter i, with seven radio questions, a notes editor,
 * an aide checklist and a SAVE button. Saving reads the selections back and posts them; on a "102"
 * response it records the tab as checked in the local database and pops the page.
 */
using QualaVio.LocalDB.Tables;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Views.Assessments;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Models.OtherModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Segment;
using QualaVio.LocalDB;
using QualaVio.Utils;

namespace QualaVio.Views.Supervisory_Visit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class Satisfaction : ContentPage
    {
        /// <summary>
        /// While a request runs, this spinner replaces the whole page content. Every request path
        /// puts a ScrollView around root back as the content afterwards, which also brings back the
        /// form the user had filled in.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };

        Editor entryNotes;
        /// <summary>
        /// Each question grid holds that question's radio buttons. ServiceSaveData hands it to
        /// radioGroup.GetSelectedValue to read the answer back.
        /// </summary>
        Grid gridPunchl;
        Grid gridProfess;
        /// <summary>
        /// The answer strings start empty and are filled from the server response. createUI uses a
        /// non-blank value to preselect that option, and ServiceSaveData overwrites each one with
        /// the current selection.
        /// </summary>
        string strProfess="";
        Grid gridAdhere;
        string strAdhere="";
        Grid gridPrecautions;
        string strPrecautions="";
        Grid gridConfident;
        string strConfident="";
        Grid gridCommunication;
        string strCommunication="";

        Grid gridCarePlan;
        string strCarePlan="";
        /// <summary>
        /// Prefills the notes editor when the server returned notes.
        /// </summary>
        string strNotes="";
        string strPunchl="";
        AddElements addElements = new AddElements();
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// One recognizer is shared by all seven radio groups. TappedRadio_Tapped finds the group
        /// it acts on through the tapped view's parent grid.
        /// </summary>
        TapGestureRecognizer tappedRadio;

        CheckboxGroup checkbox = new CheckboxGroup();
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();

        /// <summary>
        /// Assigned only when the aide checklist is built, so it stays null in re-evaluation mode.
        /// </summary>
        StackLayout stackAide;
        DBConnection dBConnection;

        /// <summary>
        /// Single-column grid that holds every row of the form. A child is always placed at row i,
        /// and i is then advanced.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        Picker picker2, picker3, picker4, picker5, picker6, picker7;
        List<string> satisfactionOptions = new List<string>();
        /// <summary>
        /// i is the next free row in root. It grows by one for each child placed and is never
        /// reset. clientIndex selects the entries in Date_Shifts.careClientuuid and
        /// Date_Shifts.strAppointmentId that are used by both requests.
        /// </summary>
        int i = 0, clientIndex;

        /// <summary>
        /// Constructor for a supervisory visit: strRevaluation stays empty, so both requests send
        /// type "SupervisoryVisit" and the aide checklist is shown.
        /// </summary>
        public Satisfaction(int clientIndex)
        {

            this.clientIndex = clientIndex;
            InitializeComponent();
            tappedRadio = new TapGestureRecognizer();
            tappedRadio.Tapped += TappedRadio_Tapped;
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;

            Analytics.Client.Screen(Utils.Settings.MobilePhone, "Satisfaction Screen", new Segment.Model.Properties()
            {
                { "type", "QualaVio App" }
            }) ;
                      

           

            dBConnection = DBConnection.DefaultManager;
            // The call is not awaited, so the constructor returns while the request is still
            // pending and the page shows the spinner until it finishes.
            ServiceCallGetData();
        }
        string strRevaluation = "";
        /// <summary>
        /// A non-blank revaluation string makes both requests send type "recurring" and leaves the
        /// aide checklist out of the form. Otherwise this constructor does the same as the one
        /// above.
        /// </summary>
        public Satisfaction(int clientIndex, string revaluation)
        {
            this.clientIndex = clientIndex;
            strRevaluation = revaluation;
            InitializeComponent();
            tappedRadio = new TapGestureRecognizer();
            tappedRadio.Tapped += TappedRadio_Tapped;
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;

            Analytics.Client.Screen(Utils.Settings.MobilePhone, "Satisfaction Screen", new Segment.Model.Properties()
            {
                { "type", "QualaVio App" }
            }) ;
         
            dBConnection = DBConnection.DefaultManager;
            ServiceCallGetData();
        }

        /// <summary>
        /// SAVE button handler. All saving, alerts and navigation happen in ServiceSaveData.
        /// </summary>
        private async void SaveBtn_Clicked(object sender, EventArgs e)
        {
            await ServiceSaveData();
        }
        /// <summary>
        /// Adds a star-height row at position i, wraps the two views in a grey frame with a
        /// horizontal margin, and places it in root. Both arguments are cast to View, so passing
        /// anything else throws.
        /// </summary>
        public Frame createLayout(object child1, object child2)
        {
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            Frame frame = new Frame()
            {
                HasShadow = false,
                BorderColor = Color.FromHex("#f0efed"),
                BackgroundColor = Color.FromHex("#f0efed"),
                CornerRadius = 0,
                Padding = 0
            };
            var stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 0, 20, 0)
            };
            stack.Children.Add((View)child1);
            stack.Children.Add((View)child2);
            frame.Content = stack;
            root.Children.Add(frame, 0, i);
            i++;
            return frame;
        }
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {


            try
            {
                StackLayout stack = (StackLayout)sender;
                // The "Other" text entry is expected as the second child of the StackLayout that
                // holds the checkbox's parent grid. A different layout makes this cast throw, and
                // the catch below ignores it, so the tap has no effect.
                Entry entry = (Entry)((StackLayout)((Grid)stack.Parent).Parent).Children[1];

                Image image = (Image)stack.Children[0];
                Label label = (Label)stack.Children[1];
                // The state is read from the image source's string form, which carries a "File: "
                // prefix. Each set below uses the bare file name, so the next tap sees the changed
                // state.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    // Checking reveals the text entry only for the item labelled "Other".
                    if (label.Text.Equals("Other"))
                    {
                        entry.IsVisible = true;
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    // Unchecking hides the entry whatever the label is.
                    entry.IsVisible = false;
                }
                else if (image.Source.ToString().Equals("File: NU_arrowRight.png"))
                {

                }
            }
            catch (Exception ex)
            {

            }
        }
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout stk = (StackLayout)sender;
            Grid grid = (Grid)stk.Parent;
            // The tapped StackLayout's position in its parent grid tells which option of this
            // question was chosen.
            int index = grid.Children.IndexOf(stk);
            Image img = (Image)((StackLayout)grid.Children[index]).Children[0];
            // Tapping the option that is already selected clears it, so a question can go back to
            // having no answer.
            if (img.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                img.Source = "NU_radio_unchecked.png";

            }
            else
            {
                // This loop's i is local and does not touch the row counter field. Every child of
                // the grid must be a StackLayout with an Image first, or the casts throw; this
                // handler has no catch.
                for (int i = 0; i < grid.Children.Count; i++)
                {
                    Image img1 = (Image)((StackLayout)grid.Children[i]).Children[0];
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

        /// <summary>
        /// Fetches the saved answers for the current client and appointment and then builds the
        /// form. The form is built once on success, or blank through the catch when anything fails
        /// before createUI runs.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            // Declared outside the try so that the catch can still pass on any names collected
            // before a failure.
            List<string> aideNameList = new List<string>();
            try
            {
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;

                using (var httpClient = new HttpClient())
                {
                    // POST Service Call
                    var httpContent = "application/json";
                    var jsonObject = new JObject();
                    // Both ids come from static arrays at clientIndex. An index outside them
                    // throws here and ends in the catch.
                    jsonObject.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    jsonObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                  
                    // Must match the type chosen in ServiceSaveData so that loading and saving
                    // refer to the same record kind.
                    if(!string.IsNullOrWhiteSpace(strRevaluation))
                    {
                        jsonObject.Add("type", "recurring");
                    }else
                    {
                        jsonObject.Add("type", "SupervisoryVisit");
                    }
                    var response = await httpClient.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/SatisfactionInformation/getSatisfactionInformation", new StringContent(jsonObject.ToString(), Encoding.UTF8, httpContent));
                   
                    // A non-success HTTP status throws here, before the spinner is cleared, so the
                    // catch takes over.
                    response.EnsureSuccessStatusCode();
                    var responseContent = await response.Content.ReadAsStringAsync();
                  
                    Response_Satisfaction responseData = JsonConvert.DeserializeObject<Response_Satisfaction>(responseContent);
                    var status = responseData.responseCode;
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    // The ScrollView is set before createUI runs. createUI sets the content again
                    // once the rows are built.
                    Content = new ScrollView { Content = root };
                    List<SatisfactionList> dxList = new List<SatisfactionList>(); ;
                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS SatisfactionInformation/getSatisfactionInformation", new Segment.Model.Properties()
                    {
                        { "User Email", Utils.Settings.Email },
                        { "Response Code", responseData.responseCode },
                        { "Response Message", responseData.responseMessage }
                    });
                    // Only the response code "102" is read as carrying data. Any other code leaves
                    // the form blank, but without the error alert.
                    if (status.Equals("102"))
                    {
                        // With several entries, each one overwrites the answer strings, so the
                        // last entry's answers are shown. Aide names, in contrast, build up across
                        // all entries.
                        foreach (var satis in responseData.list)
                        {

                           
                            strPunchl = satis.aidePunctuality;
                            strProfess = satis.aideProfessionalism;
                            strAdhere = satis.scheduleAdherence;
                            strPrecautions = satis.universalPrecations;
                            strConfident = satis.aideConfidentiality;
                            strCommunication = satis.aideCommunication;
                            strCarePlan = satis.carePlanAdherence;
                            strNotes = satis.notes;
                            if (satis.aideNameList != null)
                            {
                                for (int j = 0; j < satis.aideNameList.Count; j++)
                                {
                                    aideNameList.Add(satis.aideNameList[j].aideName);
                                }
                            }


                        }
                    }
                    // This is reached only when the request and the parsing succeed. A failed
                    // call, a non-success HTTP status, or a null body jumps to the catch, which
                    // builds the form blank and says the data could not be loaded.
                    createUI(aideNameList, dxList);
                }
            }
            catch (Exception ex)
            {
           
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                // i stays 0 until createUI adds its first row. This check keeps a failure that
                // happens inside or after createUI from adding a second copy of the rows.
                if (i == 0)
                {
                    createUI(aideNameList, new List<SatisfactionList>());
                }
                // The alert is shown after the fallback form is built, so the user sees an empty
                // but usable form behind it.
                await DisplayAlert("Message", "Data could not be loaded", "Ok");
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS SatisfactionInformation/getSatisfactionInformation", new Segment.Model.Properties()
                {
                    { "User Email", Utils.Settings.Email },
                     { "Exception ", ex.StackTrace },
                    { "Exception Message", ex.Message }
                }) ;
              
            }
        }
        /// <summary>
        /// Builds the form top to bottom. Each block adds a RowDefinition and places its view at
        /// row i before advancing i. listNew carries the aide names gathered from the server, and
        /// dxModelList is not read here.
        /// </summary>
        private void createUI(List<string >listNew, List<SatisfactionList> dxModelList)
        {
            Label label;
            label = addElements.addLabels("Speak with the client or client's family about their overall satisfaction of service. Anyresponses of Dissatisfied or Extremely Dissatisfied will require notation.", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            label.Margin = new Thickness(20, 10, 20, 0);
            // Auto-height row for the instructions. The question rows that createLayout adds use
            // star height instead.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, i);
            i++;

            label = addElements.addLabels("Aide Punctuality", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            // All seven questions below are built from satisfactionOptions. Changing these strings changes the
            // options of every question at once.
            satisfactionOptions.Add("Extremly Satisfied");
            satisfactionOptions.Add("Satisfied");
            satisfactionOptions.Add("Neutral");
            satisfactionOptions.Add("Dissatisfied");
            satisfactionOptions.Add("Extremly Dissatisfied");
            // One list is reused for every question. It is cleared before each question and holds
            // at most one entry, the stored answer, which is used for preselection.
            List<string> list = new List<string>();
            if (!string.IsNullOrWhiteSpace(strPunchl))
            {
                list.Add(strPunchl);
            }
            // The last argument is a per-group name passed to createRadioGroup. The seven names
            // differ, so each group gets its own.
            gridPunchl = radioGroup.createRadioGroup(satisfactionOptions, list, tappedRadio, "AidePunctuality");
            createLayout(label, gridPunchl);


            label = addElements.addLabels("Aide Professionalism", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            picker2 = new Picker
            {
                Title = "Select"
            };
            picker2.Items.Add("Extremly Satisfied");
            picker2.Items.Add("Satisfied");
            picker2.Items.Add("Neutral");
            picker2.Items.Add("Dissatisfied");
            picker2.Items.Add("Extremly Dissatisfied");
            list.Clear();
            if (!string.IsNullOrWhiteSpace(strProfess))
            {
                list.Add(strProfess);
            }
            gridProfess = radioGroup.createRadioGroup(satisfactionOptions,list, tappedRadio, "AideProf");
            createLayout(label, gridProfess);

            label = addElements.addLabels("Schedule Adherence", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            picker3 = new Picker
            {
                Title = "Select"
            };
            picker3.Items.Add("Extremly Satisfied");
            picker3.Items.Add("Satisfied");
            picker3.Items.Add("Neutral");
            picker3.Items.Add("Dissatisfied");
            picker3.Items.Add("Extremly Dissatisfied");
             list.Clear();
            if (!string.IsNullOrWhiteSpace(strAdhere))
            {
                list.Add(strAdhere);
            }
            gridAdhere = radioGroup.createRadioGroup(satisfactionOptions,list, tappedRadio, "Schedule");
            createLayout(label, gridAdhere);



            label = addElements.addLabels("Universal Precautions", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            picker4 = new Picker
            {
                Title = "Select"
            };

            picker4.Items.Add("Extremly Satisfied");
            picker4.Items.Add("Satisfied");
            picker4.Items.Add("Neutral");
            picker4.Items.Add("Dissatisfied");
            picker4.Items.Add("Extremly Dissatisfied");
            list.Clear();
            if (!string.IsNullOrWhiteSpace(strPrecautions))
            {
                list.Add(strPrecautions);
            }
            gridPrecautions = radioGroup.createRadioGroup(satisfactionOptions, list, tappedRadio, "Universal");
            createLayout(label, gridPrecautions);



            label = addElements.addLabels("Aide Confidentiality", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            picker5 = new Picker
            {
                Title = "Select"
            };

            picker5.Items.Add("Extremly Satisfied");
            picker5.Items.Add("Satisfied");
            picker5.Items.Add("Neutral");
            picker5.Items.Add("Dissatisfied");
            picker5.Items.Add("Extremly Dissatisfied");
            list.Clear();
            if (!string.IsNullOrWhiteSpace(strConfident))
            {
                list.Add(strConfident);
            }
            gridConfident = radioGroup.createRadioGroup(satisfactionOptions, list, tappedRadio, "AideConfidentiality");
            createLayout(label, gridConfident);


            label = addElements.addLabels("Aide Communication", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            picker6 = new Picker
            {
                Title = "Select"
            };

            picker6.Items.Add("Extremly Satisfied");
            picker6.Items.Add("Satisfied");
            picker6.Items.Add("Neutral");
            picker6.Items.Add("Dissatisfied");
            picker6.Items.Add("Extremly Dissatisfied");
            list.Clear();
            if (!string.IsNullOrWhiteSpace(strCommunication))
            {
                list.Add(strCommunication);
            }
            gridCommunication = radioGroup.createRadioGroup(satisfactionOptions, list, tappedRadio, "AideCommmunication");
            createLayout(label, gridCommunication);


            label = addElements.addLabels("Care Plan Adherence", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            picker7 = new Picker
            {
                Title = "Select"
            };
            picker7.Items.Add("Extremly Satisfied");
            picker7.Items.Add("Satisfied");
            picker7.Items.Add("Neutral");
            picker7.Items.Add("Dissatisfied");
            picker7.Items.Add("Extremly Dissatisfied");
            list.Clear();
            if (!string.IsNullOrWhiteSpace(strCarePlan))
            {
                list.Add(strCarePlan);
            }
            gridCarePlan = radioGroup.createRadioGroup(satisfactionOptions, list, tappedRadio, "CarePlan");
            createLayout(label, gridCarePlan);




            // Notes sit in an orange-bordered frame. The editor grows as text is typed and starts
            // with any notes the server returned.
            StackLayout stackNotes = new StackLayout();
            stackNotes.Margin = new Thickness(20, 10, 20, 0);
            label = addElements.addLabels("Notes", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            Frame frame = new Frame()
            {
                HasShadow = false,
                BorderColor = Color.FromHex("#FF5A09"),
                CornerRadius = 0,
                Padding = 0
            };
            entryNotes = new Editor()
            {
                AutoSize = EditorAutoSizeOption.TextChanges,
                Text = strNotes
            };

            frame.Content = entryNotes;
            stackNotes.Children.Add(label);
            stackNotes.Children.Add(frame);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(stackNotes, 0, i);
            i++;

            // The aide checklist appears only for supervisory visits. In re-evaluation mode
            // stackAide stays null, and saving sends an empty aide list.
            if(string.IsNullOrWhiteSpace(strRevaluation))
            {
                label = addElements.addLabels("If aide is present, check all that apply", "#000000", 10);
                label.FontSize += 3;
                label.Margin = new Thickness(20, 10, 20, 0);
                label.FontAttributes = FontAttributes.Bold;
                list = new List<string>();
                list.Clear();
                list.Add("Wearing Name Tag");
                list.Add("Univ Precautions");
                list.Add("Appropriately Dressed");
                list.Add("Follows care plan");
                list.Add("Attentive");
                list.Add("Knowledgeable of conditions");
                list.Add("Able to locate care plan");

                // The fixed checklist items are passed together with the aide names from the
                // server and the shared checkBoxclicked recognizer. A new Entry is passed for the
                // "Other" text.
                stackAide = checkbox.createCheckboxGroupLimitationTwo(list, listNew, new Entry(), checkBoxclicked, "aideList");
                stackAide.Margin = new Thickness(20, 10, 20, 0);
                // Two auto-height rows are added: one for the heading and one for the checklist,
                // placed at i and i+1.
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label, 0, i);
                i++;
                root.Children.Add(stackAide, 0, i);
                i++;
            }



            var button = new Button
            {
                Text = "SAVE",
                FontAttributes = FontAttributes.Bold,
                TextColor= Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                BackgroundColor = Color.FromHex("#FF5A09"),
                Margin = new Thickness(10, 10, 10, 10),
                HeightRequest = 50
            };
            // On iOS the button uses a larger font and a shorter height than the defaults set
            // above.
            if (Device.RuntimePlatform == Device.iOS)
            {
                button.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                button.HeightRequest = 40;
            }
          
            button.Clicked += SaveBtn_Clicked;
           
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(button, 0, i);
            i++;

            // Swaps in the finished grid. Until this line runs, the page shows whatever content
            // was set before.
            Content = new ScrollView { Content = root };

        }
        /// <summary>
        /// Reads the current form, posts it, and on success records the tab and leaves the page.
        /// The outer catch turns any failure into a "Data not saved" alert and keeps the form on
        /// screen.
        /// </summary>
        public async Task ServiceSaveData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
               
                Req_Satisfaction dataJson = new Req_Satisfaction();
                dataJson.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                // If the application properties hold no "nurseId" key, the indexer throws and the
                // outer catch reports "Data not saved".
                dataJson.nurseUUID = Application.Current.Properties["nurseId"].ToString();
                // Re-reads every question from its grid. A question cleared by a second tap comes
                // back blank here.
                strPunchl = await radioGroup.GetSelectedValue(gridPunchl);
                strProfess = await radioGroup.GetSelectedValue(gridProfess);
                strAdhere = await radioGroup.GetSelectedValue(gridAdhere);
                strPrecautions = await radioGroup.GetSelectedValue(gridPrecautions);
                strConfident = await radioGroup.GetSelectedValue(gridConfident);
                strCommunication = await radioGroup.GetSelectedValue(gridCommunication);
                strCarePlan = await radioGroup.GetSelectedValue(gridCarePlan);
                // Blank answers leave that request field unassigned rather than sending an empty
                // string.
                if (!string.IsNullOrWhiteSpace(strPunchl))
                {
                    dataJson.aidePunctuality = strPunchl;
                }
                if (!string.IsNullOrWhiteSpace(strProfess))
                {
                    dataJson.aideProfessionalism = strProfess;
                }
                if (!string.IsNullOrWhiteSpace(strAdhere))
                {
                    dataJson.scheduleAdherence = strAdhere;
                }
                if (!string.IsNullOrWhiteSpace(strPrecautions))
                {
                    dataJson.universalPrecations = strPrecautions;
                }
                if (!string.IsNullOrWhiteSpace(strConfident))
                {
                    dataJson.aideConfidentiality = strConfident;
                }
                if (!string.IsNullOrWhiteSpace(strCommunication))
                {
                    dataJson.aideCommunication = strCommunication;
                }
                if (!string.IsNullOrWhiteSpace(strCarePlan))
                {
                    dataJson.carePlanAdherence = strCarePlan;
                }
                // If reading the editor throws, notes are sent as an empty string instead of
                // aborting the save.
                try
                {
                    dataJson.notes = entryNotes.Text;
                }
                catch (Exception ex)
                {
                    dataJson.notes = "";
                }
                List<AddSatisfaction> satisfactionsList = new List<AddSatisfaction>();
                // Any exception while reading the checkboxes is caught. In that case no names were
                // added, so an empty aide list is sent.
                try
                {
                    List<string> list = await checkbox.GetSelectedValue(stackAide);
                    for (int i = 0; i < list.Count; i++)
                    {
                        AddSatisfaction satisfaction = new AddSatisfaction();
                        satisfaction.aideName = list[i];
                        satisfactionsList.Add(satisfaction);
                    }
                }
                catch (Exception ex)
                {
                }
                // Uses the same revaluation test as the load request, so a record saved as
                // "recurring" is loaded as "recurring".
                if (!string.IsNullOrWhiteSpace(strRevaluation))
                {
                    dataJson.type = "recurring";
                }
                else
                {
                    dataJson.type = "SupervisoryVisit";
                }
                dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];
                dataJson.aideNameList = satisfactionsList;
                using (var httpClient = new HttpClient())
                {
                    // POST Service Call
                    var httpContent = "application/json";

                    var url = "";
                    url = "https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/SatisfactionInformation/addSatisfactionInformation";

                    // The request body is the serialized Req_Satisfaction object, sent as UTF-8
                    // JSON.
                    var response = await httpClient.PostAsync(url, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, httpContent));
                    var jsonBody = JObject.Parse(JsonConvert.SerializeObject(dataJson));
                    // A non-success status throws into the outer catch, which restores the form
                    // and shows "Data not saved".
                    response.EnsureSuccessStatusCode();
                    var responseContent = await response.Content.ReadAsStringAsync();

                    Response_Status responseData = JsonConvert.DeserializeObject<Response_Status>(responseContent);
                    var status = responseData.responseCode;
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };
                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS SatisfactionInformation/addSatisfactionInformation", new Segment.Model.Properties()
                    {
                        { "User Email", Utils.Settings.Email },
                        { "Response Code", responseData.responseCode },
                        { "Response Message", responseData.responseMessage }
                    });
                    // Only "102" counts as success. Any other code shows "Data not saved" and
                    // keeps the user on the form with their entries.
                    if (status.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        try
                        {
                            // The count goes up by one for each successful save and is stored with
                            // the tab record, so saving the same appointment twice counts twice.
                            AssessmentsView.SupervisoryCount++;
                            CheckTabsModel checkTabs = new CheckTabsModel();
                            AddCheckTabs addCheckTabs = new AddCheckTabs();
                            addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            addCheckTabs.isTabChecked = true;
                            addCheckTabs.supervisoryTabCount = AssessmentsView.SupervisoryCount;
                            addCheckTabs.tabName = "SV_Satisfaction";
                            checkTabs.DataList.Add(addCheckTabs);
                            AssessmentsView.AllTabsList.Add(addCheckTabs);
                            // The database row stores the whole AssessmentsView.AllTabsList,
                            // including the entry just added, under the "SV_Satisfaction" tab
                            // name.
                            CheckedTabs_Table checkedTabs = new CheckedTabs_Table
                            {
                                TabName = "SV_Satisfaction",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList,
                            };
                            // Failures in recording the tab are caught and ignored, so a local
                            // database error still lets the page close after a successful server
                            // save.
                            await dBConnection.AddCheckedTabs(checkedTabs);
                        }
                        catch (Exception ex)
                        {

                        }
                     

                        // Navigation happens only after the user dismisses the success alert.
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }
                }
            }catch(Exception ex)
            {
                // Runs for failures anywhere in the save, including a failure before the request
                // was sent. It restores the form so the user can retry.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS SatisfactionInformation/addSatisfactionInformation", new Segment.Model.Properties()
                {
                    { "User Email", Utils.Settings.Email },
                    { "Exception ", ex.StackTrace },
                    { "Exception Message", ex.Message }
                }) ;
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }
    }
}
