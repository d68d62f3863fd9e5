/*
 * Shows a supervisory-visit form where a nurse answers four Yes/No questions about a client's
 * diagnoses and medications, adds notes, and sends the answers to a web service. On construction
 * the page posts the client and appointment IDs to a get endpoint and copies any returned answers
 * into string fields. Only then does createUI build the form, so those answers can be passed in as
 * preselections. While a request runs, the whole page content is swapped for a spinner, and a
 * ScrollView around the shared root grid is put back afterwards. Saving reads the radio grids and
 * the notes editor built by createUI and posts them. On the success code it records the tab as
 * checked, both in memory and in the local database, before leaving the page.
 */
using QualaVio.LocalDB;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Views.Assessments;
using QualaVio.Views.Assessments.Recurring_Assessments.Medication;
using QualaVio.Views.Assessments.Recurring_Assessments.Treatment;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Supervisory_Visit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DX_MedReview : ContentPage
    {
        /// <summary>
        /// clientIndex picks this client's entries in the Home.Date_Shifts ID arrays used by both
        /// requests. index is the next free row of root; it starts at 0 and createUI advances it as
        /// it appends rows.
        /// </summary>
        int clientIndex, index = 0;
        AddElements addElements = new AddElements();
        /// <summary>
        /// One RadioGroup builds all four answer grids and later reads their selections back.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// A single tap recognizer is shared by every option of every radio group. Its handler
        /// works out which group was tapped from the sender's parent.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        /// <summary>
        /// These hold answers loaded from the service before the form is built. When saving, they
        /// are overwritten with the on-screen selections.
        /// </summary>
        string strNewDiagnoses = "", strMedications = "", strDXList = "", strProfile = "";
        /// <summary>
        /// These grids are set by createUI and read back by ServiceSaveData. The save button exists
        /// only after createUI runs, so the grids are assigned before any save.
        /// </summary>
        Grid gridNewDiagnoses;
        Grid gridMedications;
        Grid gridDXList;
        Grid gridProfile;
        /// <summary>
        /// This stays null until createUI runs; ServiceSaveData falls back to empty notes if
        /// reading it throws.
        /// </summary>
        Editor editorNotes;
        /// <summary>
        /// Notes text returned by the service, used as the editor's starting text.
        /// </summary>
        string strNotes = "";
        /// <summary>
        /// Shown as the entire page Content while a request is in flight.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        /// <summary>
        /// Holds the whole form. A new ScrollView is wrapped around it each time the spinner is
        /// removed.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        DBConnection dBConnection;
        public DX_MedReview(int clientIndex)
        {
            // Set before ServiceCallGetData starts, because that call reads it to pick the IDs.
            this.clientIndex = clientIndex;
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            Segment.Analytics.Client.Screen(Utils.Settings.MobilePhone, "DX/Med Review Screen", new Segment.Model.Properties { { "type", "QualaVio App" } });
            // The constructor returns while this load is still running; the form appears only once
            // the load finishes or fails.
            ServiceCallGetData();
        }
        async void SaveBtn_Clicked(object sender, EventArgs e)
        {
            // ServiceSaveData reports success or failure itself through alerts.
            ServiceSaveData();
        }
        async void UpdateMedical_Clicked(object sender, EventArgs e)
        {
            Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Review Dignoses", new Segment.Model.Properties { { "User Email", Utils.Settings.Email } });
            // Opens the diagnoses screen for the same client index, leaving this page on the
            // navigation stack underneath.
            await Navigation.PushAsync(new Diagnoses_Rec(clientIndex));
        }
        async void UpdateMedical1_Clicked(object sender, EventArgs e)
        {
            Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Review Medications", new Segment.Model.Properties { { "User Email", Utils.Settings.Email } });
            // Opens the List page for the same client index, leaving this page on the navigation
            // stack underneath.
            await Navigation.PushAsync(new List(clientIndex));
        }
        /// <summary>
        /// Gives radio-button behaviour to image-and-label stacks that are shared across groups.
        /// The tapped stack's parent grid defines which options are exclusive with each other.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The sender is one option: a StackLayout with the Image at child 0 and the Label
                // at child 1, placed inside the group's Grid.
                var selectedStack = (StackLayout)sender;
                var selectedGrid = (Grid)selectedStack.Parent;
                var index = selectedGrid.Children.IndexOf(selectedStack);

                // The group's grid is expected to sit right after its question label inside a
                // StackLayout, as createUI lays it out; child indexFrame - 1 is that label.
                var selectedFm = (StackLayout)selectedGrid.Parent;
                var indexFrame = selectedFm.Children.IndexOf(selectedGrid);
                var myGridTitle = (Label)selectedFm.Children[indexFrame - 1];

                var myImage = (Image)selectedStack.Children[0];
                var myLabel = (Label)selectedStack.Children[1];

                // FileImageSource.ToString gives "File: " plus the file name, so this tests
                // whether the tapped option is already checked. Tapping a checked option clears it
                // and leaves the group with no answer.
                if (myImage.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    myImage.Source = "NU_radio_unchecked.png";
                }
                else
                {
                    // Otherwise the tapped option is checked and every sibling is cleared. For
                    // example, tapping No (index 1) in a Yes/No grid unchecks Yes and checks No.
                    for (int i = 0; i < selectedGrid.Children.Count; i++)
                    {
                        var stack = (StackLayout)selectedGrid.Children[i];
                        var imageA = (Image)stack.Children[0];
                        var labelA = (Label)stack.Children[1];
                        if (i == index)
                        {
                            imageA.Source = "NU_checked_radio.png";
                        }
                        else
                        {
                            imageA.Source = "NU_radio_unchecked.png";
                        }
                    }
                }
            }
            catch (Exception ex2)
            {
                // Reached when the lookup above throws, for example when the grid is not inside a
                // StackLayout or is its first child. The toggle below is the same, minus the title
                // lookup.
                var selectedStack = (StackLayout)sender;
                var selectedGrid = (Grid)selectedStack.Parent;
                var index = selectedGrid.Children.IndexOf(selectedStack);


                var myImage = (Image)selectedStack.Children[0];
                var myLabel = (Label)selectedStack.Children[1];

                if (myImage.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    myImage.Source = "NU_radio_unchecked.png";
                }
                else
                {
                    for (int i = 0; i < selectedGrid.Children.Count; i++)
                    {
                        var stack = (StackLayout)selectedGrid.Children[i];
                        var imageA = (Image)stack.Children[0];
                        var labelA = (Label)stack.Children[1];
                        if (i == index)
                        {
                            imageA.Source = "NU_checked_radio.png";
                        }
                        else
                        {
                            imageA.Source = "NU_radio_unchecked.png";
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Posts the current selections and notes for this client's appointment. On response code
        /// 102 it records the supervisory tab as done and pops the page; every other outcome ends
        /// in a "Data not saved" alert with the form restored.
        /// </summary>
        public async Task ServiceSaveData()
        {
            // Replaces the form with the spinner; every path below puts a ScrollView around root
            // back.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                Req_DXMedReview dataJson = new Req_DXMedReview();
                dataJson.careClientUUID = Home.Date_Shifts.careClientuuid[clientIndex];
                dataJson.nurseUUID = Application.Current.Properties["nurseId"].ToString();
                // Selections are read from the grids made by createUI, replacing whatever the load
                // put in these fields.
                strNewDiagnoses = await radioGroup.GetSelectedValue(gridNewDiagnoses);
                strDXList = await radioGroup.GetSelectedValue(gridDXList);
                strMedications = await radioGroup.GetSelectedValue(gridMedications);
                strProfile = await radioGroup.GetSelectedValue(gridProfile);
                dataJson.appointmentId = Home.Date_Shifts.strAppointmentId[clientIndex];
                // Blank selections leave the request property unset, so that property keeps its
                // initial value in the JSON.
                if (!string.IsNullOrWhiteSpace(strNewDiagnoses))
                {
                    dataJson.anyNewDiagnoses = strNewDiagnoses;
                }
                if (!string.IsNullOrWhiteSpace(strDXList))
                {
                    dataJson.dXListUpdated = strDXList;
                }
                if (!string.IsNullOrWhiteSpace(strMedications))
                {
                    dataJson.anyChangeToMedication = strMedications;
                }
                if (!string.IsNullOrWhiteSpace(strProfile))
                {
                    dataJson.medicationProfileUpdated = strProfile;
                }
                // Covers the case where editorNotes is still null.
                try
                {
                    dataJson.notes = editorNotes.Text;
                }
                catch (Exception)
                {
                    dataJson.notes = "";
                }
                using (var httpClient = new HttpClient())
                {
                    var contenType = "application/json";
                    var methodGet = "";
                    methodGet = "https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/DxOrMedReviewWS/addDxOrMedReview";
                    // The request body is the serialized Req_DXMedReview, sent as UTF-8 JSON.
                    var response = await httpClient.PostAsync(methodGet, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, contenType));
                    var dynObj = JObject.Parse((JsonConvert.SerializeObject(dataJson)));
                    // A non-success HTTP status throws into the outer catch. That path hides the
                    // indicator, tracks the exception and shows an alert.
                    response.EnsureSuccessStatusCode();
                    Response_Status info = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());
                    string responseCode = info.responseCode;
                    // The form is restored before any alert, so the user sees it behind the
                    // message.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };
                    Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS DxOrMedReviewWS/addDxOrMedReview", new Segment.Model.Properties
                    {
                        { "User Email", Utils.Settings.Email },
                        { "Response Code", info.responseCode },
                        { "Response Message", info.responseMessage },
                    });
                    // Only responseCode "102" shows the success alert, records the tab and leaves
                    // the page. Any other code keeps the form open with its answers. A null
                    // responseCode throws here and ends in the outer catch's alert.
                    if (responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        // Failures in this tab bookkeeping are caught, so the page still closes
                        // after the success alert.
                        try
                        {
                            // The shared supervisory counter goes up by one per successful save,
                            // and the new value is stored on the tab record.
                            AssessmentsView.SupervisoryCount += 1;

                            var checkModel = new CheckTabsModel();
                            var dataCheck = new AddCheckTabs();
                            dataCheck.appointemtnId = Home.Date_Shifts.strAppointmentId[clientIndex];
                            dataCheck.isTabChecked = true;
                            dataCheck.supervisoryTabCount = AssessmentsView.SupervisoryCount;
                            dataCheck.tabName = "SV_DxReviews";
                            checkModel.DataList.Add(dataCheck);
                            // The record is added to the shared AllTabsList, and the whole list is
                            // stored with the local row for this appointment.
                            AssessmentsView.AllTabsList.Add(dataCheck);
                            var tabs = new LocalDB.Tables.CheckedTabs_Table
                            {
                                TabName = "SV_DxReviews",
                                AppointmentId = Home.Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
                            await dBConnection.AddCheckedTabs(tabs);
                        }
                        catch (Exception e)
                        {

                        }
                        // Returns to the previous page only after the save succeeded.
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }
                }

            }
            catch (Exception e)
            {
                // Covers a network error, a non-success status, an unreadable response body or a
                // missing value. In each case the form comes back with the user's selections still
                // in place, and the save is reported as failed.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS DxOrMedReviewWS/addDxOrMedReview", new Segment.Model.Properties
                {
                    { "User Email", Utils.Settings.Email },
                    { "Exception ", e.StackTrace },
                    { "Exception Message", e.Message },
                });
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }
        /// <summary>
        /// Loads earlier answers for this client and appointment into the string fields, then
        /// builds the form. On any failure the form is still built, without the loaded values.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            try
            {
                // The spinner replaces the page until the response is handled.
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;
                using (var httpClient = new HttpClient())
                {
                    var contenType = "application/json";
                    var methodGet = "";
                    methodGet = "https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/DxOrMedReviewWS/getDxOrMedReview";
                    var request = new JObject();
                    // The lookup key is the client UUID plus the appointment ID for clientIndex.
                    request.Add("careClientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    request.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
                    var response = await httpClient.PostAsync(methodGet, new StringContent(request.ToString(), Encoding.UTF8, contenType));
                    response.EnsureSuccessStatusCode();
                    Response_DXReview info = JsonConvert.DeserializeObject<Response_DXReview>(await response.Content.ReadAsStringAsync());
                    string responseCode = info.responseCode;
                    Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS DxOrMedReviewWS/getDxOrMedReview", new Segment.Model.Properties
                    {
                        { "User Email", Utils.Settings.Email },
                        { "Response Code", info.responseCode },
                        { "Response Message", info.responseMessage },
                    });
                    // Answers are copied only on code 102. Otherwise the fields keep their empty
                    // starting values and the form comes up blank.
                    if (responseCode.Equals("102"))
                    {
                        // When several records come back, the last one wins. For example, with two
                        // records, the second record's answers and notes fill the form.
                        foreach (var item in info.dataList)
                        {
                            strDXList = item.dXListUpdated;
                            strProfile = item.medicationProfileUpdated;
                            strMedications = item.anyChangeToMedication;
                            strNewDiagnoses = item.anyNewDiagnoses;
                            strNotes = item.notes;
                        }
                    }
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };
                    // Called only after the fields are filled, since createUI reads them to
                    // preselect answers and prefill the notes.
                    createUI();

                }

            }
            catch (Exception ex)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS DxOrMedReviewWS/getDxOrMedReview", new Segment.Model.Properties
                {
                    { "User Email", Utils.Settings.Email },
                    { "Exception ", ex.StackTrace },
                    { "Exception Message", ex.Message },
                });
                // The form is still built on failure, from whatever the fields held (empty on a
                // first load), so the user can answer from scratch.
                createUI();
                await DisplayAlert("Message", "Earlier answers could not be loaded.", "Ok");
            }
        }

        /// <summary>
        /// Appends the whole form to root, starting at row index. Its parts are the question grid,
        /// the note label, the notes editor and the save button. It also stores the four radio
        /// grids and the editor in fields for ServiceSaveData.
        /// </summary>
        void createUI()
        {
            // Two-column grid: row 0 holds the two review buttons, and rows 1 and 2 hold the four
            // Yes/No questions, left column then right.
            Grid grd = new Grid
            {
                ColumnSpacing = 5,
                Margin = new Thickness(20, 10, 20, 0)
            };
            StackLayout stack1 = new StackLayout();
            Button statusBtn = new Button
            {
                Text = "Review Diagnoses",
                BorderColor = Color.FromHex("#FF5A09"),
                TextColor = Color.FromHex("#FF5A09"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
            };
            statusBtn.Clicked += UpdateMedical_Clicked;
            stack1.Children.Add(statusBtn);
            grd.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grd.Children.Add(stack1, 0, 0);

            stack1 = new StackLayout();
            Button statusBtn1 = new Button
            {
                Text = "Review medications",
                BorderColor = Color.FromHex("#FF5A09"),
                TextColor = Color.FromHex("#FF5A09"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
            };
            statusBtn1.Clicked += UpdateMedical1_Clicked;
            stack1.Children.Add(statusBtn1);
            grd.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grd.Children.Add(stack1, 1, 0);

            stack1 = new StackLayout();
            var dx = addElements.addLabels("Any new diagnoses?", "#000000", 10);
            dx.FontSize = dx.FontSize + 3;
            dx.Margin = new Thickness(0, 20, 0, 0);
            dx.FontAttributes = FontAttributes.Bold;
            // Both lists are cleared and reused for each question. radioValues holds at most the
            // loaded answer and stays empty when that answer is blank.
            List<string> radioButtons = new List<string>();
            List<string> radioValues = new List<string>();
            radioButtons.Clear();
            radioButtons.Add("Yes");
            radioButtons.Add("No");
            radioValues.Clear();
            if (!string.IsNullOrWhiteSpace(strNewDiagnoses))
            {
                radioValues.Add(strNewDiagnoses);
            }
            // Each group gets the shared tap recognizer and its own name as the last argument.
            gridNewDiagnoses = radioGroup.createRadioGroup(radioButtons, radioValues, tappedRadioBtn, "phyChanges");
            stack1.Children.Add(dx);
            stack1.Children.Add(gridNewDiagnoses);
            grd.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grd.Children.Add(stack1, 0, 1);

            stack1 = new StackLayout();
            dx = addElements.addLabels("Any changes to Medications?", "#000000", 10);
            dx.FontSize = dx.FontSize + 3;
            dx.Margin = new Thickness(0, 20, 0, 0);
            dx.FontAttributes = FontAttributes.Bold;
            radioValues.Clear();
            radioButtons.Clear();
            radioButtons.Add("Yes");
            radioButtons.Add("No");
            radioValues.Clear();
            if (!string.IsNullOrWhiteSpace(strMedications))
            {
                radioValues.Add(strMedications);
            }
            gridMedications = radioGroup.createRadioGroup(radioButtons, radioValues, tappedRadioBtn, "Medications");
            stack1.Children.Add(dx);
            stack1.Children.Add(gridMedications);
            grd.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grd.Children.Add(stack1, 1, 1);

            stack1 = new StackLayout();
            dx = addElements.addLabels("Diagnosis List updated?", "#000000", 10);
            dx.FontSize = dx.FontSize + 3;
            dx.FontAttributes = FontAttributes.Bold;
            radioValues.Clear();
            radioButtons.Clear();
            radioButtons.Add("Yes");
            radioButtons.Add("No");
            radioValues.Clear();
            if (!string.IsNullOrWhiteSpace(strDXList))
            {
                radioValues.Add(strDXList);
            }
            gridDXList = radioGroup.createRadioGroup(radioButtons, radioValues, tappedRadioBtn, "DXList");
            stack1.Children.Add(dx);
            stack1.Children.Add(gridDXList);
            grd.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grd.Children.Add(stack1, 0, 2);

            stack1 = new StackLayout();
            dx = addElements.addLabels("Was the medication profile updated?", "#000000", 10);
            dx.FontSize = dx.FontSize + 3;
            dx.FontAttributes = FontAttributes.Bold;
            radioValues.Clear();
            radioButtons.Clear();
            radioButtons.Add("Yes");
            radioButtons.Add("No");
            radioValues.Clear();
            if (!string.IsNullOrWhiteSpace(strProfile))
            {
                radioValues.Add(strProfile);
            }
            gridProfile = radioGroup.createRadioGroup(radioButtons, radioValues, tappedRadioBtn, "mediProfile");
            stack1.Children.Add(dx);
            stack1.Children.Add(gridProfile);
            grd.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grd.Children.Add(stack1, 1, 2);
            // The question grid takes root's current free row, then index moves on so the
            // following rows stack beneath it.
            root.Children.Add(grd, 0, index);
            index++;
            dx = addElements.addLabels("Note: Do not remove any diagnoses. Only add to the bottom of the list with the source of the dx.If client requests for diagnoses to be removed, enter it below and the physician will be contacted.", "#000000", 10);
            dx.FontSize = dx.FontSize + 3;
            dx.Margin = new Thickness(20, 10, 20, 0);
            dx.FontAttributes = FontAttributes.Bold;
            // The notes editor is assigned to editorNotes inside the initializer, which is how
            // ServiceSaveData later reaches it. It starts with the loaded notes.
            Frame frame = new Frame
            {
                HasShadow = false,
                BorderColor = Color.FromHex("#FF5A09"),
                CornerRadius = 0f,
                Padding = 0,
                Content = editorNotes = new Editor { AutoSize = EditorAutoSizeOption.TextChanges, Text = strNotes },
                Margin = new Thickness(20, 5, 20, 0)
            };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(dx, 0, index);
            index++;
            root.Children.Add(frame, 0, index);
            index++;

            Button saveBtn = new Button
            {
                Text = "SAVE",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                BackgroundColor = Color.FromHex("#FF5A09"),
                Margin = new Thickness(0, 20, 0, 0),
                HeightRequest = 50,
            };
            // On iOS the save button uses the large font and a height of 40 instead of medium and
            // 50.
            if (Device.RuntimePlatform == Device.iOS)
            {
                saveBtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                saveBtn.HeightRequest = 40;
            }
            saveBtn.Clicked += SaveBtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(saveBtn, 0, index);
            index++;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Replaces the ScrollView set just before createUI was called, now that root holds the
            // full form.
            Content = new ScrollView { Content = root };
        }
    }
}
