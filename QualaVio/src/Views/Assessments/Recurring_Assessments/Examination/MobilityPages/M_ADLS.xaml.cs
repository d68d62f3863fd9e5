/*
 * Shows and saves a client's daily-living assessment: an assist level and notes for mobility,
 * grooming, dressing and bathing, a can-do-alone box for the last three, and Hoyer lift waiver
 * boxes. The constructor starts GetClientsMobility_ADL, which posts the client and nurse ids to a
 * web service, copies any saved answers into prefill fields, and then builds the form rows into
 * the root grid and swaps it in for the spinner. The Save handler reads the controls back through
 * the radio and checkbox helpers into one model and passes it to AddMobilityADLData, which posts
 * it. On response code 102 it also marks the tab as done in shared static state and the local
 * database. The tap handlers toggle checkbox and radio images, whose file names hold the checked
 * state, and show or hide dependent controls.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Home;
using Segment;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.MobilityPages
{
    public partial class M_ADLS : ContentPage
    {

        /// <summary>
        /// Spinner that replaces the whole page Content while a web call runs; each method puts the
        /// scroll view over root back once it finishes.
        /// </summary>
        ActivityIndicator indicator;

        AddElements addElements = new AddElements();

        /// <summary>
        /// One recognizer instance per handler, shared by every item built with it, so a single
        /// handler serves all checkboxes or radios of that kind and must work out the tapped item
        /// from the sender.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer subCheckBoxclicked = new TapGestureRecognizer();

        DBConnection dBConnection;

        /// <summary>
        /// Form container: each control goes in column 0 of its own row, and index holds the next
        /// free row number.
        /// </summary>
        Grid root;
        /// <summary>
        /// The same group helpers build every section and later read the selections back from the
        /// layouts they built.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup(); GetClientsData getClientsData = new GetClientsData();

        Editor mobilityNotes, groomingNotes, upperNotes, lowerNotes, bathingNotes;

        /// <summary>
        /// The four assist-level options, reused for each section's radio group.
        /// </summary>
        List<string> list;

        /// <summary>
        /// Next free row in root; every Children.Add uses index++ so rows are filled in build
        /// order.
        /// </summary>
        int index = 0;

        /// <summary>
        /// Starts hidden and is shown or hidden only by TappedRadio_Tapped for a group whose
        /// ClassId is isBowel.
        /// </summary>
        StackLayout woundLayout = new StackLayout() { IsVisible = false };


        /// <summary>
        /// Layouts kept so the Save handler can read each section's selections back; they stay null
        /// until the form has been built.
        /// </summary>
        Grid mobilityAssistLayout, groomingAssistLayout, upperAssistLayout, lowerAssistLayout, bathingAssistLayout;
        StackLayout hoyerWaiverLayout, canDoGroomingLayout, canDoUpperLayout, canDoLowerLayout, canDoBathingLayout;

        /// <summary>
        /// Prefill values copied from the server response; they stay empty when nothing was saved
        /// or the fetch failed, and the form then starts blank.
        /// </summary>
        string mobilityAssistText = "", groomAssistText = "", upperAssistText = "", lowerAssistText = "", bathingAssistText = "";
        string mobNotesText = "", gNotesText = "", uNotesText = "", lNotesText = "", bNotesText = "";

        Entry otherLimitation;
        Entry heartSounds, programSchedule;

        /// <summary>
        /// Can-do-alone flags from the server; only a value of exactly "Yes" sets one to true.
        /// </summary>
        bool canDoG = false, canDoU = false, canDoL = false, canDoB = false;

        DatePicker dateLastBM;

        /// <summary>
        /// Waiver texts already saved for this client; a box whose text is in this list starts
        /// checked.
        /// </summary>
        List<string> hoyerCheckedList = new List<string>();

        /// <summary>
        /// Position of this client in the Date_Shifts arrays, used for the client id, the
        /// appointment id and the past-notes page.
        /// </summary>
        int clientIndex;

        public M_ADLS(int clientIndex)
        {
            indicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            root = new Grid
            {
                Margin = new Thickness(20, 10, 20, 5)
            };

            // Stored before the fetch starts, because GetClientsMobility_ADL reads it to pick the
            // client.
            this.clientIndex = clientIndex;
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
            // Handlers are attached before the form is built, so every control that gets these
            // recognizers already responds to taps.
            subCheckBoxclicked.Tapped += SubCheckBoxclicked_Tapped;
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            // Not awaited: the constructor returns while the request runs, and the page shows the
            // spinner until the method swaps in the form.
            GetClientsMobility_ADL();
        }

        /// <summary>
        /// Reads the current form into one model and posts it. Any exception is caught and shown
        /// as a "Data not saved" message. The form is put back
        /// in both cases.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            // The form is swapped out for the spinner while reading and posting, so it cannot be
            // edited or saved twice during the call.
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            try
            {
                var adlData = new Exam_MobilityADL_Model();
                // An out-of-range clientIndex throws here and ends in the "Data not saved" alert.
                adlData.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
                
                // Reading a missing "nurseId" key from the application properties dictionary
                // throws KeyNotFoundException, which the catch turns into the same alert.
                adlData.nurseUuid = Application.Current.Properties["nurseId"].ToString();
                var adlMobility = new List<ADLMobilityList>();

                //Mobility
                var mobility = new ADLMobilityList();
                mobility.aDLName = $"Assist Level for Mobility";
                // frequency is set only when a radio is picked; with none picked it stays at the
                // model's default instead of holding an empty string.
                var level = await radioGroup.GetSelectedValue(mobilityAssistLayout);
                if (!string.IsNullOrWhiteSpace(level))
                    mobility.frequency = level;
                if(!string.IsNullOrWhiteSpace(mobilityNotes.Text))
                    mobility.notes = mobilityNotes.Text;
                adlMobility.Add(mobility);

                //Grooming
                var grooming = new ADLMobilityList();
                grooming.aDLName = $"Assist Level for Grooming";
                level = await radioGroup.GetSelectedValue(groomingAssistLayout);
                if (!string.IsNullOrWhiteSpace(level))
                    grooming.frequency = level;
                if (!string.IsNullOrWhiteSpace(groomingNotes.Text))
                    grooming.notes = groomingNotes.Text;
                // "Yes" when at least one box in the can-do layout is checked, otherwise "No".
                // Mobility has no such box, so its entry never sets this field.
                if ((await checkbox.GetSelectedValue(canDoGroomingLayout)).Count > 0)
                    grooming.canCompleteThisTaskWithoutAssistance = "Yes";
                else
                    grooming.canCompleteThisTaskWithoutAssistance = "No";
                adlMobility.Add(grooming);

                //Dressing
                var upper = new ADLMobilityList();
                upper.aDLName = $"Assist Level for Dressing";
                level = await radioGroup.GetSelectedValue(upperAssistLayout);
                if (!string.IsNullOrWhiteSpace(level))
                    upper.frequency = level;
                if (!string.IsNullOrWhiteSpace(upperNotes.Text))
                    upper.notes = upperNotes.Text;
                if ((await checkbox.GetSelectedValue(canDoUpperLayout)).Count > 0)
                    upper.canCompleteThisTaskWithoutAssistance = "Yes";
                else
                    upper.canCompleteThisTaskWithoutAssistance = "No";
                adlMobility.Add(upper);

                //Bathing
                var bathing = new ADLMobilityList();
                bathing.aDLName = $"Assist Level for Bathing";
                level = await radioGroup.GetSelectedValue(bathingAssistLayout);
                if (!string.IsNullOrWhiteSpace(level))
                    bathing.frequency = level;
                if (!string.IsNullOrWhiteSpace(bathingNotes.Text))
                    bathing.notes = bathingNotes.Text;
                if ((await checkbox.GetSelectedValue(canDoBathingLayout)).Count > 0)
                    bathing.canCompleteThisTaskWithoutAssistance = "Yes";
                else
                    bathing.canCompleteThisTaskWithoutAssistance = "No";
                adlMobility.Add(bathing);

                // The array always holds four entries in the order Mobility, Grooming, Dressing,
                // Bathing, each with the aDLName that GetClientsMobility_ADL matches on when it
                // reads the data back.
                adlData.aDLList = adlMobility.ToArray();

                // One HoyerLift_Mobility per checked waiver text. With none checked,
                // hoyerLiftWaiverList keeps its default value instead of being set to an empty
                // array.
                var hoyerChecks = await checkbox.GetSubGroupHeadingValue(hoyerWaiverLayout);
                if (hoyerChecks.Count > 0)
                {
                    var hoyerList = new List<HoyerLift_Mobility>();
                    for (int i = 0; i < hoyerChecks.Count; i++)
                    {
                        var hoyer = new HoyerLift_Mobility();
                        hoyer.hoyerLiftWaiverText = hoyerChecks[i];
                        hoyerList.Add(hoyer);
                    }
                    adlData.hoyerLiftWaiverList = hoyerList.ToArray();
                }

                // Awaited so that HTTP failures and a missing response code land in the catch
                // below.
                await AddMobilityADLData(adlData);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
            // Runs on both paths so the form, with the user's entries still in its controls,
            // replaces the spinner.
            Content = new ScrollView { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }


        /// <summary>
        /// Posts the model as JSON. A non-2xx status makes EnsureSuccessStatusCode throw, and the
        /// exception reaches the caller's catch, which shows the alert. A body without ResponseCode
        /// throws at the Equals below, in the same way.
        /// </summary>
        public async Task AddMobilityADLData(Exam_MobilityADL_Model data1)
        {

            // The whole model becomes the request body; any fields left unset keep the values the
            // serializer gives them.
            var dictToJson = JsonConvert.SerializeObject(data1);
            using (var httpClient = new HttpClient())
            {
                const string contentType = "application/json";
                // A new HttpClient is created for each save and disposed when the using block
                // ends.
                var response = await httpClient.PostAsync("https://api.carehome.example/webservices/api/CareClientMobilityWS/addCareClientMobilityADLInformation", new StringContent(dictToJson, Encoding.UTF8, contentType));
                response.EnsureSuccessStatusCode();
                var output = JsonConvert.DeserializeObject<JsonGetResponse>(await response.Content.ReadAsStringAsync());
                var ResponseCode = output.ResponseCode;

                Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientMobilityWS/addCareClientMobilityADLInformation", new Segment.Model.Properties()
                                                {
                                                    {"User Email",Settings.Email },
                                                    {"Response Code ",output.ResponseCode }
                                                });

                // "102" is the only code treated as success; any other code shows "Data not
                // saved".
                if (ResponseCode.Equals("102"))
                {
                    // The alert is awaited first, so the tab bookkeeping below runs only after the
                    // user dismisses it.
                    await DisplayAlert("Message", "Data saved successfully", "Ok");
                    // Exceptions from the bookkeeping are swallowed, so the "saved" message
                    // already shown stands even if the tab record is not written.
                    try
                    {
                        // Static counter, raised once on every successful save, including repeated
                        // saves of this tab; its new value goes into the record.
                        RecurringAssessment_Home.ExamTabCount++;
                        CheckTabsModel checkTabsModel = new CheckTabsModel();
                        AddCheckTabs addCheckTabs = new AddCheckTabs()
                        {
                            appointemtnId = Date_Shifts.strAppointmentId[clientIndex],
                            isTabChecked = true,
                            examTabCount = RecurringAssessment_Home.ExamTabCount,
                            tabName = "ADL"
                        };
                        checkTabsModel.DataList.Add(addCheckTabs);
                        // The static list collects one record per successful save and is stored
                        // whole in ListCheckedTabs below, so the table row carries every tab saved
                        // so far.
                        AssessmentsView.AllTabsList.Add(addCheckTabs);

                        var checkedTabs = new CheckedTabs_Table
                        {
                            TabName = "ADL",
                            AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                            IsTabChecked = true,
                            ListCheckedTabs = AssessmentsView.AllTabsList
                        };
                        // Persists the checked state for this appointment in the local database.
                        await dBConnection.AddCheckedTabs(checkedTabs);

                    }
                    catch (Exception ex)
                    {

                    }

                }
                else
                    await DisplayAlert("Message", "Data not saved", "Ok");
            }
            // Runs only when no exception escapes above; on failure the caller restores the form
            // instead.
            Content = new ScrollView { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        public async Task GetClientsMobility_ADL()
        {
            // Spinner first; the form is built only after the fetch finishes or fails, so it can
            // be prefilled.
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    // The request body holds only the two ids; both lookups are inside the try, so
                    // failing to read them just skips prefilling.
                    var json = new JObject();
                    json.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                    const string contentType = "application/json";
                    var response = await httpClient.PostAsync("https://api.carehome.example/webservices/api/CareClientMobilityWS/getCareClientMobilityADLInformation", new StringContent(json.ToString(), Encoding.UTF8, contentType));
                    response.EnsureSuccessStatusCode();
                    var output = JsonConvert.DeserializeObject<JsonGetResponse>(await response.Content.ReadAsStringAsync());
                    var ResponseCode = output.ResponseCode;

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientMobilityWS/getCareClientMobilityADLInformation", new Segment.Model.Properties()
                                                {
                                                    {"User Email",Settings.Email },
                                                    {"Response Code ",output.ResponseCode }
                                                });

                    // With any other code nothing is copied, and the form is still built with
                    // empty prefills.
                    if (ResponseCode.Equals("102"))
                    {
                        // Every returned entry is merged into the same fields, so when several
                        // carry the same activity the last non-blank value wins.
                        foreach (var output1 in output.list)
                        {
                            if (output1.aDLList != null)
                            {
                                foreach (var adlM in output1.aDLList)
                                {
                                    if (!string.IsNullOrWhiteSpace(adlM.aDLName))
                                    {
                                        //Can do
                                        if (!string.IsNullOrWhiteSpace(adlM.canCompleteThisTaskWithoutAssistance) && !adlM.aDLName.Contains("Mobility"))
                                        {
                                            if (adlM.aDLName.Contains("Grooming"))
                                            {
                                                if (adlM.canCompleteThisTaskWithoutAssistance.Equals("Yes"))
                                                    canDoG = true;
                                                else
                                                    canDoG = false;
                                            }
                                            else if (adlM.aDLName.Contains("Dressing"))
                                            {
                                                if (adlM.canCompleteThisTaskWithoutAssistance.Equals("Yes"))
                                                    canDoU = true;
                                                else
                                                    canDoU = false;
                                            }
                                            else if (adlM.aDLName.Contains("Lower"))
                                            {
                                                if (adlM.canCompleteThisTaskWithoutAssistance.Equals("Yes"))
                                                    canDoL = true;
                                                else
                                                    canDoL = false;
                                            }
                                            else if (adlM.aDLName.Contains("Bathing"))
                                            {
                                                if (adlM.canCompleteThisTaskWithoutAssistance.Equals("Yes"))
                                                    canDoB = true;
                                                else
                                                    canDoB = false;
                                            }
                                        }

                                        //Frequency
                                        if (!string.IsNullOrWhiteSpace(adlM.frequency))
                                        {
                                            if (adlM.aDLName.Contains("Mobility"))
                                            {
                                                mobilityAssistText = adlM.frequency;
                                            }
                                            else if (adlM.aDLName.Contains("Grooming"))
                                            {
                                                groomAssistText = adlM.frequency;
                                            }
                                            else if (adlM.aDLName.Contains("Dressing"))
                                            {
                                                upperAssistText = adlM.frequency;
                                            }
                                            else if (adlM.aDLName.Contains("Lower"))
                                            {
                                                lowerAssistText = adlM.frequency;
                                            }
                                            else if (adlM.aDLName.Contains("Bathing"))
                                            {
                                                bathingAssistText = adlM.frequency;
                                            }
                                        }

                                        //Notes
                                        if (!string.IsNullOrWhiteSpace(adlM.notes))
                                        {
                                            // Same substring dispatch as for frequency; the text
                                            // prefills the matching notes editor.
                                            if (adlM.aDLName.Contains("Mobility"))
                                            {
                                                mobNotesText = adlM.notes;
                                            }
                                            else if (adlM.aDLName.Contains("Grooming"))
                                            {
                                                gNotesText = adlM.notes;
                                            }
                                            else if (adlM.aDLName.Contains("Dressing"))
                                            {
                                                uNotesText = adlM.notes;
                                            }
                                            else if (adlM.aDLName.Contains("Lower"))
                                            {
                                                lNotesText = adlM.notes;
                                            }
                                            else if (adlM.aDLName.Contains("Bathing"))
                                            {
                                                bNotesText = adlM.notes;
                                            }
                                        }
                                    }
                                }
                            }

                            // Texts are appended across all entries without removing duplicates.
                            if (output1.hoyerLiftWaiverList != null)
                            {
                                foreach (var hoyer in output1.hoyerLiftWaiverList)
                                {
                                    hoyerCheckedList.Add(hoyer.hoyerLiftWaiverText);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is only sent to analytics; the code below still builds the form,
                // with whatever prefills were set before the exception.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CareClientMobilityWS/getCareClientMobilityADLInformation", new Segment.Model.Properties()
                                                {
                                                    {"User Email",Settings.Email },
                                                    {"Exception Message ", ex.Message },
                                                    {"Exception ",ex.StackTrace}
                                                });
            }

            //Limitation
            var ansL = addElements.addLabels("Limitations", "#000000", 10);
            ansL.FontSize = ansL.FontSize + 3;
            ansL.FontAttributes = Xamarin.Forms.FontAttributes.Bold;


            #region Mobility
            // Assist Level
            ansL = addElements.addLabels("Assist Level for Mobility", "#000000", 10);
            ansL.FontSize = ansL.FontSize + 3;
            ansL.FontAttributes = FontAttributes.Bold;

            // Shared by all four radio groups, so they offer the same options in the same order.
            list = new List<string>();
            list.Clear();
            list.Add("Independent");
            list.Add("Standby Assist");
            list.Add("Hands On Assist");
            list.Add("Dependent");
            var selListM = new List<string>();
            // Carries the one value to preselect. When it is empty, presumably no option matches
            // and none starts selected.
            selListM.Add(mobilityAssistText);
            mobilityAssistLayout = radioGroup.createRadioGroup(list, selListM, tappedRadioBtn, "assistLevel");
            // A row is added for each control placed. Two rows go in here because the label and
            // the radio group take one each.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(ansL, 0, index++);
            root.Children.Add(mobilityAssistLayout, 0, index++);

            // Notes for mobile

            ansL = addElements.addLabels("General notes on mobility", "#000000", 10);
            ansL.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(ansL, 0, index++);



            var frame = new Frame { CornerRadius = 0 };
            frame.BorderColor = Xamarin.Forms.Color.FromHex("#f0efed");
            // Prefilled from the server notes; the Save handler reads its Text directly.
            mobilityNotes = new Editor { Text = mobNotesText };
            frame.Content = mobilityNotes;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(frame, 0, index++);

            ansL = addElements.addLabels("View Past Notes For Mobility", "#000000", 10);
            ansL.FontSize = ansL.FontSize + 3;
            // StyleId names the section; TapGestureNotes_Tapped passes it on to fetch the past
            // notes for that section.
            ansL.StyleId = "mobility";
            ansL.TextDecorations = TextDecorations.Underline;
            ansL.FontAttributes = FontAttributes.Italic;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(ansL, 0, index++);

            // Each past-notes label gets its own recognizer, all pointing at the same handler.
            var mgr3 = new TapGestureRecognizer();
            mgr3.Tapped += TapGestureNotes_Tapped;
            ansL.GestureRecognizers.Add(mgr3);
            #endregion

            #region Grooming
            // Assist Level
            ansL = addElements.addLabels("Assist Level for Grooming", "#000000", 10);
            ansL.FontSize = ansL.FontSize + 3;
            ansL.FontAttributes = FontAttributes.Bold;
            // selListG holds the single can-do option text, reused for the grooming, dressing and
            // bathing checkboxes.
            var selListG = new List<string>();
            selListG.Add("Client can complete this task without Assistance");
            // selListM is cleared and refilled before each create call, so at the time of each
            // call it holds only that control's preselection.
            selListM.Clear();
            if (canDoG)
                selListM.Add("Client can complete this task without Assistance");
            // The option starts checked only when canDoG was set from the server.
            canDoGroomingLayout = checkbox.createCheckBoxSingleLimit(selListG, selListM, new Entry(), checkBoxclicked, "canDo");

            selListM.Clear();
            selListM.Add(groomAssistText);
            groomingAssistLayout = radioGroup.createRadioGroup(list, selListM, tappedRadioBtn, "assistLevel");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(ansL, 0, index++);
            root.Children.Add(groomingAssistLayout, 0, index++);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(canDoGroomingLayout, 0, index++);

            // Notes
            ansL = addElements.addLabels("Notes", "#000000", 10);
            ansL.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(ansL, 0, index++);

            frame = new Frame { CornerRadius = 0 };
            frame.BorderColor = Xamarin.Forms.Color.FromHex("#f0efed");
            groomingNotes = new Editor { Text = gNotesText, AutoSize = EditorAutoSizeOption.TextChanges };
            frame.Content = groomingNotes;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(frame, 0, index++);

            ansL = addElements.addLabels("View Past Notes For Grooming", "#000000", 10);
            ansL.FontSize = ansL.FontSize + 3;
            ansL.StyleId = "grooming";
            ansL.TextDecorations = TextDecorations.Underline;
            ansL.FontAttributes = FontAttributes.Italic;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(ansL, 0, index++);

            var mgr = new TapGestureRecognizer();
            mgr.Tapped += TapGestureNotes_Tapped;
            ansL.GestureRecognizers.Add(mgr);
            #endregion

            #region Upper

            // Assist Level
            ansL = addElements.addLabels("Assist Level for Dressing", "#000000", 10);
            ansL.FontSize = ansL.FontSize + 3;
            ansL.FontAttributes = FontAttributes.Bold;

            selListM.Clear();
            if (canDoU)
                selListM.Add("Client can complete this task without Assistance");
            canDoUpperLayout = checkbox.createCheckBoxSingleLimit(selListG, selListM, new Entry(), checkBoxclicked, "canDo");

            selListM.Clear();
            selListM.Add(upperAssistText);
            upperAssistLayout = radioGroup.createRadioGroup(list, selListM, tappedRadioBtn, "assistLevel");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(ansL, 0, index++);
            root.Children.Add(upperAssistLayout, 0, index++);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(canDoUpperLayout, 0, index++);

            // Notes
            ansL = addElements.addLabels("Notes", "#000000", 10);
            ansL.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(ansL, 0, index++);

            frame = new Frame { CornerRadius = 0 };
            frame.BorderColor = Xamarin.Forms.Color.FromHex("#f0efed");
            upperNotes = new Editor { Text = uNotesText };
            frame.Content = upperNotes;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(frame, 0, index++);

            ansL = addElements.addLabels("View Past Notes For Dressing", "#000000", 10);
            ansL.FontSize = ansL.FontSize + 3;
            ansL.StyleId = "dressing";
            ansL.TextDecorations = TextDecorations.Underline;
            ansL.FontAttributes = FontAttributes.Italic;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(ansL, 0, index++);

            var mgr1 = new TapGestureRecognizer();
            mgr1.Tapped += TapGestureNotes_Tapped;
            ansL.GestureRecognizers.Add(mgr1);
            #endregion

            #region Bathing

            // Assist Level
            ansL = addElements.addLabels("Assist Level for Bathing", "#000000", 10);
            ansL.FontSize = ansL.FontSize + 3;
            ansL.FontAttributes = FontAttributes.Bold;

            selListM.Clear();
            selListM.Add(bathingAssistText);
            // For bathing the radio group is built before the checkbox, but both are placed in the
            // same label, radio, checkbox row order as grooming and dressing.
            bathingAssistLayout = radioGroup.createRadioGroup(list, selListM, tappedRadioBtn, "assistLevel");

            selListM.Clear();
            if (canDoB)
                selListM.Add("Client can complete this task without Assistance");
            canDoBathingLayout = checkbox.createCheckBoxSingleLimit(selListG, selListM, new Entry(), checkBoxclicked, "canDo");

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(ansL, 0, index++);
            root.Children.Add(bathingAssistLayout, 0, index++);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(canDoBathingLayout, 0, index++);

            // Notes
            ansL = addElements.addLabels("Notes", "#000000", 10);
            ansL.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(ansL, 0, index++);

            frame = new Frame { CornerRadius = 0 };
            frame.BorderColor = Xamarin.Forms.Color.FromHex("#f0efed");
            bathingNotes = new Editor { Text = bNotesText };
            frame.Content = bathingNotes;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(frame, 0, index++);

            ansL = addElements.addLabels("View Past Notes For Bathing", "#000000", 10);
            ansL.FontSize = ansL.FontSize + 3;
            ansL.StyleId = "bathing";
            ansL.TextDecorations = TextDecorations.Underline;
            ansL.FontAttributes = FontAttributes.Italic;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(ansL, 0, index++);

            var mgr2 = new TapGestureRecognizer();
            mgr2.Tapped += TapGestureNotes_Tapped;
            ansL.GestureRecognizers.Add(mgr2);

            #endregion

            // selListG is reused for the two waiver options; their exact texts are what gets
            // posted as hoyerLiftWaiverText when checked.
            selListG.Clear();
            selListG.Add("Client uses a Hoyer Lift.");
            selListG.Add("Educated client that Hoyer Lifts should be used with 2 people assisting transfer. If there is not another person in the home to assist the aide, client agrees to hold Home Care Agency harmless in the event of any accident or injury resulting from use of the Hoyer Lift.");
            selListM.Clear();
            // This points selListM at the saved-waiver list itself; the Clear above acted on the
            // earlier list, not on hoyerCheckedList.
            selListM = hoyerCheckedList;
            // Built with checkBoxclicked, so tapping a waiver only toggles its image; Save reads
            // the checked headings back with GetSubGroupHeadingValue.
            hoyerWaiverLayout = checkbox.createCheckboxSubGroup(selListG, selListM, new List<string>(),null, checkBoxclicked, "canDo");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(ansL, 0, index++);
            root.Children.Add(hoyerWaiverLayout, 0, index++);
            // SAVE is the last row, below every section.
            var addbtn = new Button()
            {
                Text = "SAVE",
                TextColor = Color.White,
                FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                BackgroundColor = Xamarin.Forms.Color.FromHex("#FF5A09"),
                Margin = new Thickness(10, 10, 10, 10),
                HorizontalOptions = LayoutOptions.Fill
            };
            // On iOS the button text uses the Large named size instead of Medium.
            if (Device.RuntimePlatform == Device.iOS)
            {
                addbtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
            }
            // Wired only after the form exists, so the Save handler always finds the layouts and
            // editors it reads.
            addbtn.Clicked += Addbtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(addbtn, 0, index++);

            // Puts the finished form in place of the spinner; this runs whether or not the fetch
            // succeeded.
            Content = new ScrollView { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Response shape for both endpoints: the fetch reads list, the save reads only
        /// ResponseCode.
        /// </summary>
        public class JsonGetResponse
        {
            public string ResponseCode { get; set; }
            public Exam_MobilityADL_Model[] list { get; set; }
        }


        #region Main Tap Gestures
        /// <summary>
        /// Toggles a checkbox made of a horizontal StackLayout holding an Image at child 0 and a
        /// Label at child 1. The checked state exists only as the image file. When the grandparent
        /// layout has an Entry at child 1, as built by the group methods with an Other option,
        /// checking a box labelled "Other" shows it and unchecking any box hides it.
        /// </summary>
        void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The sender is the StackLayout the recognizer was attached to, not the image or
                // label inside it.
                var tappedView = (StackLayout)sender;
                var parentLayout = (StackLayout)tappedView.Parent.Parent;
                var entry = new Entry();
                try
                {
                    // When the grandparent has no Entry at child 1, the placeholder Entry made
                    // above is kept, so the visibility changes below touch a detached control and
                    // have no visible effect.
                    entry = (Entry)parentLayout.Children[1];
                }
                catch (Exception ex){ }

                var image = (Image)tappedView.Children[0];
                var lbl = (Label)tappedView.Children[1];

                // An image source set from a file name is a FileImageSource, whose ToString gives
                // "File: " plus that name; any other source matches neither branch and the tap
                // does nothing.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    // The first path needs the label to equal "Other" exactly; the fallback below
                    // only needs it to contain "Other".
                    if (lbl.Text.Equals("Other"))
                        entry.IsVisible = true;
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    // Hides the Other entry when any box in the group is unchecked, not just the
                    // Other box.
                    entry.IsVisible = false;
                }
            }
            catch (Exception exx)
            {
                // Second attempt after any failure above: it requires the parent to be a Grid and
                // repeats the toggle, and any failure here is ignored.
                try
                {
                    var tappedView = (StackLayout)sender;
                    var parentLayout = (StackLayout)((Grid)tappedView.Parent).Parent;
                    var entry = new Entry();
                    try
                    {
                        entry = (Entry)parentLayout.Children[1];
                    }
                    catch (Exception ex)
                    {
                    }

                    var image = (Image)tappedView.Children[0];
                    var lbl = (Label)tappedView.Children[1];

                    if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                    {
                        image.Source = "NU_check_box_Checked.png";
                        if (lbl.Text.Contains("Other"))
                            entry.IsVisible = true;
                    }
                    else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        image.Source = "NU_check_box_Unchecked.png";
                        entry.IsVisible = false;
                    }

                }
                catch (Exception ex) { }
            }

        }

        /// <summary>
        /// Builds a radio grid with four options per row, all starting unchecked, sharing the given
        /// recognizer and tagged with id as the ClassId that TappedRadio_Tapped inspects.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            var nestedLayoutL1 = new Grid { ClassId = id, RowSpacing=0, ColumnSpacing=5};
            var counter = 0;
            nestedLayoutL1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            for (var i = 0; i < list.Count; i++)
            {
                var nestedLayoutL21 = new StackLayout { Orientation = StackOrientation.Horizontal };
                var nestedLabelL111 = addElements.addLabels(list[i], "#000000", 10);
                nestedLabelL111.VerticalTextAlignment = TextAlignment.Center;
                var nestedImageL111 = new Image { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };
                nestedLayoutL21.Children.Add(nestedImageL111);
                nestedLayoutL21.GestureRecognizers.Add(radioBtn);
                nestedLayoutL21.Children.Add(nestedLabelL111);

                // Column is i mod 4, and the row advances after each fourth item. For example six
                // options land at (0,0), (1,0), (2,0), (3,0), (0,1) and (1,1).
                if (i % 4 == 0)
                {
                    nestedLayoutL1.Children.Add(nestedLayoutL21, 0, counter);
                }
                else if (i % 4 == 1)
                {
                    nestedLayoutL1.Children.Add(nestedLayoutL21, 1, counter);

                }
                else if (i % 4 == 2)
                {
                    nestedLayoutL1.Children.Add(nestedLayoutL21, 2, counter);

                }
                else if (i % 4 == 3)
                {
                    nestedLayoutL1.Children.Add(nestedLayoutL21, 3, counter);
                    counter++;
                }
            }

            return nestedLayoutL1;
        }

        /// <summary>
        /// Toggles a checkbox from createCheckboxSubGroup. A top-level item sits in a StackLayout
        /// and is followed by its hidden sub-option Grid, which checking shows and unchecking
        /// hides. A sub-option sits in that Grid instead, so the parent cast fails and only its
        /// image toggles.
        /// </summary>
        void SubCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                var tappedView = (StackLayout)sender;
                var parentLayout = new StackLayout();
                var tempInd = 0;
                var isSubGroup = false;
                try
                {
                    // This cast fails for sub-options, whose parent is a Grid; that failure is
                    // what marks isSubGroup.
                    parentLayout = (StackLayout)tappedView.Parent;
                    tempInd = parentLayout.Children.IndexOf(tappedView);
                }
                catch (Exception ex)
                {
                    isSubGroup = true;
                }

                var image = (Image)tappedView.Children[0];
                var lbl = (Label)tappedView.Children[1];

                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    // The image changes before the sibling cast, so if the next sibling is not a
                    // Grid the toggle still holds and the cast error is swallowed by the outer
                    // catch.
                    image.Source = "NU_check_box_Checked.png";
                    if (!isSubGroup)
                        ((Grid)parentLayout.Children[tempInd + 1]).IsVisible = true;

                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    if (!isSubGroup)
                        ((Grid)parentLayout.Children[tempInd + 1]).IsVisible = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Handles one radio tap. Every child of the parent Grid must be a StackLayout whose child
        /// 0 is an Image, and the Grid's ClassId must not be null, or the casts and Equals below
        /// throw.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)
        {
            var tappedView = (StackLayout)sender;
            var tappedViewLabel = (Label)tappedView.Children[1];
            var parentLayout = (Grid)tappedView.Parent;
            var i = parentLayout.Children.IndexOf(tappedView);
            var image = (Image)tappedView.Children[0];

            // Tapping the selected option clears it, so a group can be left with nothing selected.
            if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                image.Source = "NU_radio_unchecked.png";
                // For an isBowel group, clearing the selection also hides woundLayout.
                if (parentLayout.ClassId.Equals("isBowel"))
                {
                    woundLayout.IsVisible = false;
                }
            }
            else
            {
                // Checks the tapped option and unchecks every other one, so at most one option per
                // grid is selected.
                for (var j = 0; j < parentLayout.Children.Count; j++)
                {
                    var image1 = (Image)((StackLayout)parentLayout.Children[j]).Children[0];
                    if (j == i)
                    {
                        image1.Source = "NU_checked_radio.png";
                        if (parentLayout.ClassId.Equals("isBowel"))
                        {
                            // Yes shows the wound layout and No hides it; any other label leaves
                            // it as it is.
                            if (tappedViewLabel.Text == "Yes")
                            {
                                woundLayout.IsVisible = true;
                            }
                            else if (tappedViewLabel.Text == "No")
                            {
                                woundLayout.IsVisible = false;
                            }
                        }
                    }
                    else
                        image1.Source = "NU_radio_unchecked.png";
                }
            }
        }


        /// <summary>
        /// Builds a checkbox grid with three options per row. Each item is "label,state", and a
        /// state of exactly "Checked" starts the box checked. For example "Cane,Checked" gives a
        /// checked box labelled Cane. With includeOthers a hidden Entry follows the grid, so
        /// CheckBoxclicked_Tapped can reveal it. Any exception returns null.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id, bool includeOthers)
        {
            try
            {
                var mainLayout = new StackLayout();
                var nestedLayoutL1 = new Grid
                { ClassId = id, ColumnSpacing = 15 };
                var counter = 0;
                for (var i = 0; i < list.Count; i++)
                {
                    var nestedLayoutL21 = new StackLayout { Orientation = StackOrientation.Horizontal };
                    // An item without a comma makes str[1] throw, and the method returns null. A
                    // label with its own comma is cut at the first comma and its state read from
                    // the next piece.
                    var str = list[i].Split(',');

                    var nestedLabelL111 = addElements.addLabels(str[0], "#000000", 10);
                    nestedLabelL111.VerticalTextAlignment = TextAlignment.Center;

                    var val = "";
                    if (str[1].Equals("Checked"))
                    {
                        val = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        val = "NU_check_box_Unchecked.png";
                    }
                    var nestedImageL111 = new Image { Source = val, WidthRequest = 20, HeightRequest = 20 };
                    nestedLayoutL21.Children.Add(nestedImageL111);
                    nestedLayoutL21.GestureRecognizers.Add(radioBtn);
                    nestedLayoutL21.Children.Add(nestedLabelL111);

                    nestedLayoutL1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    nestedLayoutL1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    nestedLayoutL1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    nestedLayoutL1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });


                    // Column is i mod 3, and the row advances after each third item, so items 0 to
                    // 5 fill rows 0 and 1.
                    if (i % 3 == 0)
                    {
                        nestedLayoutL1.Children.Add(nestedLayoutL21, 0, counter);
                    }
                    else if (i % 3 == 1)
                    {
                        nestedLayoutL1.Children.Add(nestedLayoutL21, 1, counter);
                    }
                    else if (i % 3 == 2)
                    {
                        nestedLayoutL1.Children.Add(nestedLayoutL21, 2, counter);
                        counter++;
                    }
                }

                mainLayout.Children.Add(nestedLayoutL1);
                // The Entry is child 1 of mainLayout, the grandparent of each option, which is
                // exactly where CheckBoxclicked_Tapped looks. The field keeps only the Entry from
                // the latest call that adds one.
                if (includeOthers)
                {
                    otherLimitation = new Entry() { Placeholder = "Enter Here", IsVisible = false };
                    mainLayout.Children.Add(otherLimitation);
                }
                return mainLayout;
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        /// <summary>
        /// Builds a vertical checkbox list from "label,state" items, as in createCheckboxGroup.
        /// Without isOther, each item uses the given recognizer and is followed by a hidden
        /// sub-option Grid, the layout SubCheckBoxclicked_Tapped expects. With isOther, items use
        /// checkBoxclicked, get no sub-grid, and a hidden Other Entry follows the list. Any
        /// exception returns null.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id, bool addSubgroup, bool isOther)
        {
            try
            {
                var mainLayout = new StackLayout();
                var nestedLayoutL1 = new StackLayout { ClassId = id };
                for (var i = 0; i < list.Count; i++)
                {
                    var nestedLayoutL21 = new StackLayout { Orientation = StackOrientation.Horizontal };
                    var str = list[i].Split(',');

                    var nestedLabelL111 = addElements.addLabels(str[0], "#000000", 10);
                    nestedLabelL111.VerticalTextAlignment = TextAlignment.Center;
                    var val = "";
                    if (str[1].Equals("Checked"))
                    {
                        val = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        val = "NU_check_box_Unchecked.png";
                    }
                    var nestedImageL111 = new Image { Source = val, WidthRequest = 20, HeightRequest = 20 };
                    nestedLayoutL21.Children.Add(nestedImageL111);
                    // With isOther the given recognizer is ignored in favour of the page's
                    // checkBoxclicked.
                    if (!isOther)
                    {
                        nestedLayoutL21.GestureRecognizers.Add(radioBtn);
                    }
                    else
                    {
                        nestedLayoutL21.GestureRecognizers.Add(checkBoxclicked);
                    }

                    nestedLayoutL21.Children.Add(nestedLabelL111);

                    // Created for every item. When addSubgroup is false it stays empty but is
                    // still added, keeping the item then grid pairing.
                    var subLayout = new Grid { IsVisible = false };
                    if (addSubgroup)
                    {
                        for (var j = 0; j < subList.Count; j++)
                        {
                            var nestedLayoutSubL1 = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 0) };
                            var str1 = subList[j].Split(',');

                            var nestedLabelSubL = addElements.addLabels(str1[0], "#000000", 10);
                            nestedLabelSubL.VerticalTextAlignment = TextAlignment.Center;

                            var val1 = str1[1].Equals("Checked") ? "NU_check_box_Checked.png" : "NU_check_box_Unchecked.png";
                            var nestedImageSubL = new Image { Source = val1, WidthRequest = 20, HeightRequest = 20 };
                            nestedLayoutSubL1.Children.Add(nestedImageSubL);
                            nestedLayoutSubL1.GestureRecognizers.Add(radioBtn);

                            nestedLayoutSubL1.Children.Add(nestedLabelSubL);

                            // Sub-options go side by side in row 0, one column each, and use the
                            // same recognizer as the top-level items.
                            subLayout.Children.Add(nestedLayoutSubL1, j, 0);
                        }
                    }
                    nestedLayoutL1.Children.Add(nestedLayoutL21);
                    // The grid must come right after its item, because SubCheckBoxclicked_Tapped
                    // finds it at the tapped item's index plus one.
                    if (!isOther)
                    {
                        nestedLayoutL1.Children.Add(subLayout);
                    }
                }

                mainLayout.Children.Add(nestedLayoutL1);
                // As in createCheckboxGroup, the Entry becomes child 1 of mainLayout and replaces
                // the otherLimitation field.
                if (isOther)
                {
                    otherLimitation = new Entry() { Placeholder = "Enter Here", IsVisible = false };
                    mainLayout.Children.Add(otherLimitation);
                }
                return mainLayout;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Opens the past-notes page for the section named in the tapped label's StyleId (mobility,
        /// grooming, dressing or bathing).
        /// </summary>
        private async void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                var ans = (Label)sender;
                Analytics.Client.Track(Settings.MobilePhone, $"Click on {ans.StyleId} Past Notes", new Segment.Model.Properties()
                {
                    {  "User Email", Settings.Email }
                });

                // The history request is awaited before navigating, so the page is pushed only
                // after it finishes; if it throws, nothing is pushed and the error goes to
                // analytics.
                var nurseNotes_History = new NurseNotes_History(clientIndex, ans.StyleId);
                await nurseNotes_History.GetNotesHistory(ans.StyleId);
                await Navigation.PushAsync(new ViewPastNotes(clientIndex));
            }
            catch (Exception ex)
            {

                // Failures are only sent to analytics with this method's name, and the user sees
                // nothing.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                    {
                        { "User Email",Settings.Email },
                        { "Exception ",ex.StackTrace },
                        { "Exception Message ", ex.Message},
                        { "Exception Class", "M_ADLS/TapGestureNotes_Tapped"}
                    });
            }

        }
        #endregion
    }
}
