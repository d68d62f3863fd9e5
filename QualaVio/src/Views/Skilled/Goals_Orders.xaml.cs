/*
 * Builds and drives a nursing form page for one care client, covering safety measures, goals,
 * discharge plan and physician's orders. On construction it posts the client id and session token
 * to a web service. It then turns the returned selections into checked and unchecked options and
 * lays the form out as rows of one grid. SAVE reads the selections and the editor text back out
 * and posts them to a second service. Tap handlers keep each option's state only in which image it
 * shows, and a busy indicator replaces the page content during each call.
 */
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Segment;
using QualaVio.Utils;
using Segment.Model;

namespace QualaVio.Views.Skilled
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Goals_Orders : ContentPage
    {
        /// <summary>
        /// Shown as the page's whole content while a web call is running; each call then swaps it
        /// back out for the scroll view over root.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HeightRequest = 50, VerticalOptions = LayoutOptions.Center };
        /// <summary>
        /// Set only when createUI builds the form; ServiceSaveData reads its text as the
        /// physician's orders and falls back to an empty string while it is still unset.
        /// </summary>
        Editor otherNotes;
        /// <summary>
        /// Receives the saved physician's orders during loading and must be set before createUI
        /// runs, because createUI copies it into the editor only once.
        /// </summary>
        string strNotes = "";
        AddElements addElements = new AddElements();
        /// <summary>
        /// Scratch list reused for each option set in createUI; it is cleared and refilled per
        /// section, so any list assigned from it shares that same object.
        /// </summary>
        List<string> list;
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup();
        /// <summary>
        /// Next free row of root. Each element createUI adds takes one auto-height row and moves
        /// this on, so the finished form uses rows 0 to 8 and leaves this at 9.
        /// </summary>
        int index = 0;
        /// <summary>
        /// Only woundLayout gets an instance here, and it starts hidden until a "Yes" radio in the
        /// "changesLast" group shows it; the other layouts stay null until createUI assigns them.
        /// </summary>
        StackLayout stackSafetyMea, prescribeLayout2, educatedLayout1, educatedLayout2, woundLayout = new StackLayout { IsVisible = false };
        /// <summary>
        /// Single-column grid that holds every row of the form.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };
        /// <summary>
        /// checkBoxclicked and tappedRadioBtn get their handlers in the constructor, and
        /// checkBoxclicked is handed to each checkbox group that createUI builds.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer(), tappedRadioBtn = new TapGestureRecognizer(), subCheckBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Position of this client in Home.Date_Shifts.careClientuuid, used to look up the client
        /// id for both service calls.
        /// </summary>
        int clientIndex;

        public Goals_Orders(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            list = new List<string>();
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            // Not awaited, so the constructor returns while the request is pending; the page shows
            // the indicator until ServiceCallGetData puts the form in place.
            ServiceCallGetData();
        }
        /// <summary>
        /// Handler for the SAVE button built in createUI; the save task is started and not awaited.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            ServiceSaveData();
        }
        /// <summary>
        /// Toggles a tapped checkbox row, which is a stack layout whose first child is the image
        /// and whose second child is the label. It tries three nesting layouts in turn, and each
        /// level runs only when the one before it throws, for instance on a cast that does not
        /// match the parents.
        /// </summary>
        void CheckBoxclicked_Tapped(object sender, EventArgs e)//checkbox
        {
            try
            {
                StackLayout cb = (StackLayout)sender;
                // throws when the checkbox is not nested in stack layouts, which falls through to the handlers below
                _ = (StackLayout)((StackLayout)cb.Parent).Parent;
                StackLayout otherLayout = new StackLayout();
                Image img = (Image)cb.Children[0];
                Label txt = (Label)cb.Children[1];
                // Check state is read from the image: a file image source turns to text as "File:
                // " followed by the file name, so these comparisons only match images set from
                // these exact file names.
                if (img.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    img.Source = "NU_check_box_Checked.png";

                    if (txt.Text.Equals("Other"))
                    {
                        otherLayout.IsVisible = true;
                    }
                }
                else if (img.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    img.Source = "NU_check_box_Unchecked.png";
                    otherLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    StackLayout cb = (StackLayout)sender;
                    Label txt = (Label)cb.Children[1];
                    // Second nesting layout: the row sits in a grid whose parent is a stack
                    // layout, and that stack layout is then looked up among root's rows.
                    StackLayout otherLayout = (StackLayout)((Grid)cb.Parent).Parent;
                    StackLayout otherLayout2 = new StackLayout();
                    int ind = 0;
                    // If the group is not in root or has no row after it, the error is swallowed
                    // here and otherLayout2 stays a new layout outside the page, so the image
                    // still toggles but no section changes.
                    try
                    {
                        // For pain options, the row right after the group in root is taken as that
                        // option's detail section, shown when checked and hidden when unchecked.
                        // For example, if the group is root's child 5, child 6 is toggled.
                        if (txt.Text.ToString().Contains("General Pain") || txt.Text.ToString().Contains("Specific Pain"))
                        {
                            ind = root.Children.IndexOf(otherLayout);
                            otherLayout2 = (StackLayout)root.Children[ind + 1];
                        }
                    }
                    catch (Exception e1)
                    {
                    }

                    Image img = (Image)cb.Children[0];
                    Label txt2 = (Label)cb.Children[1];
                    if (img.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                    {
                        img.Source = "NU_check_box_Checked.png";

                        if (txt.Text.ToString().Contains("General Pain") || txt.Text.ToString().Contains("Specific Pain"))
                        {
                            otherLayout2.IsVisible = true;
                        }
                    }
                    else if (img.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        img.Source = "NU_check_box_Unchecked.png";
                        if (txt.Text.ToString().Contains("General Pain") || txt.Text.ToString().Contains("Specific Pain"))
                        {
                            otherLayout2.IsVisible = false;
                        }
                    }
                }
                catch (Exception ex2)
                {
                    // Last nesting layout: only the image is flipped. Any failure here, such as a
                    // sender that is not a stack layout, is ignored and the tap does nothing.
                    try
                    {
                        StackLayout cb = (StackLayout)sender;
                        Image img = (Image)cb.Children[0];
                        Label txt = (Label)cb.Children[1];
                        if (img.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                        {
                            img.Source = "NU_check_box_Checked.png";

                        }
                        else if (img.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                        {
                            img.Source = "NU_check_box_Unchecked.png";
                        }
                    }
                    catch (Exception)
                    {

                    }

                }
            }

        }
        /// <summary>
        /// Radio rows are stack layouts in one grid. Selecting one clears the others, and tapping
        /// the selected row clears it, so a group can end up with no choice.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)//radiogroup tapped event
        {
            StackLayout cb = (StackLayout)sender;
            Label txt = (Label)cb.Children[1];
            Grid groupGrid = (Grid)cb.Parent;
            // Local index, the tapped row's position in its grid; it hides the field of the same
            // name.
            int index = groupGrid.Children.IndexOf(cb);

            Image img = (Image)cb.Children[0];
            if (img.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                img.Source = "NU_radio_unchecked.png";

                // The grid's ClassId must be set, since Equals is called on it; only the
                // "changesLast" group controls woundLayout.
                if (groupGrid.ClassId.Equals("changesLast"))
                {
                    woundLayout.IsVisible = false;
                }
            }
            else
            {
                // Example with three rows and row 0 selected: tapping row 1 sets row 0 unchecked,
                // row 1 checked and row 2 unchecked. Every child of the grid must be a stack
                // layout whose first child is an image, or the cast throws.
                for (int i = 0; i < groupGrid.Children.Count; i++)
                {
                    Image imgChild = (Image)((StackLayout)groupGrid.Children[i]).Children[0];
                    if (i == index)
                    {
                        imgChild.Source = "NU_checked_radio.png";
                        if (groupGrid.ClassId.Equals("changesLast"))
                        {
                            // Only the exact labels "Yes" and "No" change woundLayout; any other
                            // label leaves it as it is.
                            if (txt.Text == "Yes")
                            {
                                woundLayout.IsVisible = true;
                            }
                            else if (txt.Text == "No")
                            {
                                woundLayout.IsVisible = false;
                            }
                        }
                    }
                    else
                    {
                        imgChild.Source = "NU_radio_unchecked.png";
                    }

                }
            }
        }

        /// <summary>
        /// Posts the form's choices and is started by the SAVE button. Any exception, including a
        /// missing "nurseId" property, a failed request or a non-success status, brings the form
        /// back and shows "Data not saved".
        /// </summary>
        public async Task ServiceSaveData()
        {
            // The form is swapped for the spinner, but root keeps its rows, so every exit path can
            // put the same form back.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {

            Req_SafetyMeasure dataJson = new Req_SafetyMeasure();
            // Session token, client id and nurse id identify the record; the nurse id comes from
            // the application properties, so that key must exist.
            dataJson.jwtToken = Settings.SessionId;
            dataJson.careClientUuid = Home.Date_Shifts.careClientuuid[clientIndex];
            dataJson.nurseUuid = Application.Current.Properties["nurseId"].ToString();

            List<string> safetyMerasure = new List<string>();
            // Each group is read from the layout createUI built, and the helper hands back the
            // selections as a list of strings.
            safetyMerasure = await checkbox.GetSelectedValue(stackSafetyMea);
            List<string> safetyGoals = new List<string>();
            safetyGoals = await checkbox.GetVerticalSelectedValue(educatedLayout1);
            List<string> disPlanGoals = new List<string>();
            disPlanGoals = await checkbox.GetVerticalSelectedValue(educatedLayout2);
            // Each selected string becomes one item in the matching request list; an empty
            // selection leaves that list as the request object created it.
            for (int i = 0; i < safetyMerasure.Count; i++)
            {
                AddSafety safetyMea = new AddSafety();
                safetyMea.safetyMeasure = safetyMerasure[i];
                dataJson.safetyMeasuresList.Add(safetyMea);
            }
            for (int i = 0; i < safetyGoals.Count; i++)
            {
                AddGoals goals = new AddGoals();
                goals.goal = safetyGoals[i];
                dataJson.goalsList.Add(goals);
            }
            for (int i = 0; i < disPlanGoals.Count; i++)
            {
                AddDisPlan disPlan = new AddDisPlan();
                disPlan.dischargePlan = disPlanGoals[i];
                dataJson.dischargePlanTypeList.Add(disPlan);
            }

            // otherNotes is null until createUI runs, and in that case the orders are sent as an
            // empty string.
            try
            {
                dataJson.specificOrders = otherNotes.Text;
            }
            catch (Exception e)
            {
                dataJson.specificOrders = "";
            }


            using (HttpClient client = new HttpClient())
            {
                var httpContent = "application/json";
                string url = "";

                url = "https://api.service.example/ws/api/ClientSafetyMeasuresWS/addSafetyMeasuresInformation";//webservicecall

                HttpResponseMessage response = await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, httpContent));
                var full_json = JObject.Parse(JsonConvert.SerializeObject(dataJson));
                // Throws for a non-success HTTP status, which lands in the outer catch.
                response.EnsureSuccessStatusCode();
                var responseString = await response.Content.ReadAsStringAsync();
                var responseModel = JsonConvert.DeserializeObject<Response_Status>(responseString);
                string responseCode = responseModel.responseCode;
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // The form is restored before the outcome alert, so after a failure the user can
                // change the choices and save again.
                Content = new ScrollView { Content = root };
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS ClientSafetyMeasuresWS/addSafetyMeasuresInformation", new Properties
                                           {
                                            { "User Email", Settings.Email },
                                              { "Response Code ", responseModel.responseCode },
                                                  { "Response Message", responseModel.responseMessage },
                                           });
                // The service reports success with the code "102" in its body, and only then is
                // the page closed; any other code keeps the form open.
                if (responseCode.Equals("102"))
                {
                    await DisplayAlert("Message", "Data added successfully.", "Ok");
                    await Navigation.PopAsync();
                }                
                else
                {
                    await DisplayAlert("Message", "Data not saved", "Ok");
                }

            }
            }
            catch (Exception)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }
        /// <summary>
        /// Loads the saved record and builds the form; it is started from the constructor.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            // Filled from the reply and passed to createUI; they stay empty when nothing was saved
            // or the code is not "102".
            List<string> measureList = new List<string>();
            List<string> goalsList = new List<string>();
            List<string> planList = new List<string>();

            try
            {
            using (HttpClient client = new HttpClient())
            {
                var httpContent = "application/json";
                var json = new JObject();
               
                // The request carries only the client id and the session token.
                json.Add("careClientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                json.Add("jwtToken", Settings.SessionId);
                HttpResponseMessage response = await client.PostAsync("https://api.service.example/ws/api/ClientSafetyMeasuresWS/getSafetyMeasuresInformation", new StringContent(json.ToString(), Encoding.UTF8, httpContent));
                response.EnsureSuccessStatusCode();
                var responseString = await response.Content.ReadAsStringAsync();
                var responsee = JsonConvert.DeserializeObject<Response_SafetyMeasure>(responseString);
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS ClientSafetyMeasuresWS/getSafetyMeasuresInformation", new Properties
                                           {
                                            { "User Email", Settings.Email },
                                              { "Response Code ", responsee.responseCode },
                                                  { "Response Message", responsee.responseMessage },
                                           });
                if (responsee.responseCode.Equals("102"))
                {
                    if (responsee.dataList != null)
                    {
                        // The lists are cleared at the start of each entry, so when dataList has
                        // several entries only the last one's measures, goals and plans reach
                        // createUI. strNotes, by contrast, keeps the last non-blank orders of any
                        // entry.
                        foreach (GetMeasures getMeasures in responsee.dataList)
                        {
                            measureList.Clear();
                            goalsList.Clear();
                            planList.Clear();
                            if (getMeasures.safetyMeasuresList != null)
                            {
                                foreach (GetSafetyMeasures getMeasure in getMeasures.safetyMeasuresList)
                                {
                                    measureList.Add(getMeasure.safetyMeasure);
                                }
                            }
                            if (getMeasures.goalsList != null)
                            {
                                foreach (GetSafetyGoals getGoals in getMeasures.goalsList)
                                {
                                    goalsList.Add(getGoals.goal);
                                }
                            }
                            if (getMeasures.dischargePlanTypeList != null)
                            {
                                foreach (GetPlanList getPlans in getMeasures.dischargePlanTypeList)
                                {
                                    planList.Add(getPlans.dischargePlan);
                                }
                            }
                            // Blank orders do not overwrite a value taken from an earlier entry.
                            if (!string.IsNullOrWhiteSpace(getMeasures.specificOrders))
                            {
                                strNotes = getMeasures.specificOrders;
                            }


                        }
                    }
                }
                // Runs for any reply that parsed, with empty lists when the code was not "102", so
                // the form is built in either case.
                createUI(measureList, goalsList, planList);
            }
            }
            catch (Exception)
            {
                // As for an answer other than "102", the form is built with nothing checked.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // createUI appends rows after any that are already there, so it only runs here if
                // nothing was built, which keeps a second copy of the form off the page.
                if (root.Children.Count == 0)
                    createUI(new List<string>(), new List<string>(), new List<string>());
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Data could not be loaded", "Ok");
            }


        }
        /// <summary>
        /// Adds every row of the form to root in order, each in a new auto-height row at index, and
        /// then shows the result. It must run only once per page, because it never clears root.
        /// </summary>
        private void createUI(List<string> measureList, List<string> goalsList, List<string> planList)
        {
            Label lblHead = addElements.addLabels("Safety Measures", "#000000", 10);
            // Each heading is the added label made three points larger and bold.
            lblHead.FontSize = lblHead.FontSize + 3;
            lblHead.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lblHead, 0, index);
            index++;

            list.Clear();
            list.Add("Clear Pathways/Safe");
            list.Add("Sharps Disposal");
            list.Add("Fall Precautions");
            list.Add("Oxygen Safety");
            list.Add("Medication Management");
            list.Add("Bleeding");
            list.Add("IV Safety");
            list.Add("Infection Control");

            // The eight option names and the saved measures both go to the checkbox helper, which
            // builds the group whose rows are tapped through checkBoxclicked.
            stackSafetyMea = checkbox.createCheckboxGroupLimitationTwo(list, measureList, new Entry(), checkBoxclicked, "Safety");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(stackSafetyMea, 0, index);
            index++;

            lblHead = addElements.addLabels("Goals", "#000000", 10);
            lblHead.FontSize = lblHead.FontSize + 3;
            lblHead.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lblHead, 0, index);
            index++;

            list.Clear();
            list.Add("Client will be knowledgeable in all instructions provided.");
            list.Add("Wound/Incision will show signs of healing by discharge date.");
            list.Add("Client will be independent in medication management.");
            list.Add("Client will be independent in IV therapy.");
            list.Add("Client will follow up with physician as instructed and report any complications.");
            // With no saved goals, every goal is marked unchecked.
            if (goalsList.Count == 0)
            {
                list.Clear();
                list.Add("Client will be knowledgeable in all instructions provided.,Unchecked");
                list.Add("Wound/Incision will show signs of healing by discharge date.,Unchecked");
                list.Add("Client will be independent in medication management.,Unchecked");
                list.Add("Client will be independent in IV therapy.,Unchecked");
                list.Add("Client will follow up with physician as instructed and report any complications.,Unchecked");
                goalsList = list;
            }
            else
            {
                // Each goal gets its state by an exact text match against the saved goals, so
                // saved goals that are not among these five are not shown. For example, if only
                // "Client will be independent in IV therapy." was saved, the fourth item ends in
                // ",Checked" and the other four end in ",UnChecked". RemoveAt followed by Insert
                // at the same index keeps the count and order, so the loop bound does not change.
                for (int i = 0; i < list.Count; i++)
                {
                    if (goalsList.IndexOf(list[i]) < 0)
                    {
                        string temp = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, temp + ",UnChecked");
                    }
                    else
                    {
                        string temp = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, temp + ",Checked");
                    }
                }
                // goalsList now points to the shared list object, which is cleared and refilled
                // for the discharge plan after the goals group is built.
                goalsList = list;
            }
            // The goal strings carry their state after a comma; ServiceSaveData later reads
            // educatedLayout1 as the goals.
            educatedLayout1 = checkbox.createCheckboxGroupOne(goalsList, checkBoxclicked, "educated1");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(educatedLayout1, 0, index);
            index++;

            lblHead = addElements.addLabels("Discharge Plan", "#000000", 10);
            lblHead.FontSize = lblHead.FontSize + 3;
            lblHead.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lblHead, 0, index);
            index++;

            list.Clear();
            list.Add("Client will be discharged when skilled nursing services are no longer needed or appropriate.");
            list.Add("Wound/Incision will discharged when independent maintenance of tasks can be managed safely and acccurately by client.");
            list.Add("Client will be discharged if Medicaid services are terminated.(Applicable to medicaid Paid Services)");
            // Same marking as for goals, over the three discharge options; saved plan strings that
            // are not among them are not shown.
            if (planList.Count == 0)
            {
                list.Clear();
                list.Add("Client will be discharged when skilled nursing services are no longer needed or appropriate.,Unchecked");
                list.Add("Wound/Incision will discharged when independent maintenance of tasks can be managed safely and acccurately by client.,Unchecked");
                list.Add("Client will be discharged if Medicaid services are terminated.(Applicable to medicaid Paid Services),Unchecked");
                planList = list;
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (planList.IndexOf(list[i]) < 0)
                    {
                        string temp = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, temp + ",UnChecked");
                    }
                    else
                    {
                        string temp = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, temp + ",Checked");
                    }
                }
                planList = list;
            }
            // ServiceSaveData reads this layout back as the discharge plan list.
            educatedLayout2 = checkbox.createCheckboxGroupOne(planList, checkBoxclicked, "educated2");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(educatedLayout2, 0, index);
            index++;

            
            lblHead = addElements.addLabels("Specific Orders from Physician", "#000000", 10);
            lblHead.FontSize = lblHead.FontSize + 3;
            lblHead.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lblHead, 0, index);
            index++;

            Frame frame = new Frame { CornerRadius = 0 };
            frame.BorderColor = Color.FromHex("#393939");
            // The editor starts with the orders loaded by ServiceCallGetData and is kept in
            // otherNotes for saving.
            otherNotes = new Editor { Text = strNotes };
            frame.Content = otherNotes;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(frame, 0, index);
            index++;



            Button btn = addElements.addButtons("SAVE", "#000000", 20);
            btn.BackgroundColor = Color.FromHex("#FF5A09");
            btn.FontAttributes = FontAttributes.Bold;
            btn.Margin = new Thickness(0, 10, 0, 0);
            // Tapping SAVE starts ServiceSaveData.
            btn.Clicked += Addbtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(btn, 0, index);
            index++;

            // Replaces the spinner with the finished form.
            Content = new ScrollView { Content = root };
        }
    }
}
