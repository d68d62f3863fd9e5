/*
 * Shows and saves a client's disaster-preparedness consent: disaster level, hospital preference,
 * special needs, equipment company, its phone number and notes. The constructor starts
 * ServiceCallGetData without awaiting it. That call posts the client's UUID, copies the returned
 * values into the str fields and the hospital name list, and then calls createUI. createUI builds
 * each row of the single-column root grid through createLayout, using the field i as the shared
 * next-row counter. ServiceSaveData reads the built controls back into a request and posts it; on
 * response code 102 it marks the consent tab as checked in memory and in the local database. While
 * either request runs, the page content is the activity indicator, and afterwards it is set back
 * to a ScrollView over root.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using Syncfusion.SfAutoComplete.XForms;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Consents_Policies
{
    public partial class Disaster_Level : ContentPage
    {
        /// <summary>
        /// Hospital names gathered from the referralHospitals of every returned item. The list is
        /// only ever appended to, and it becomes the picker's items only when it holds at least one
        /// name.
        /// </summary>
        List<string> hospitalPrefList = new List<string>();
        Picker hospitalPrefPicker = new Picker { Title = "Select Hospital" };
        /// <summary>
        /// Builds gridLevel in createUI and reads its selected option back when saving.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        TapGestureRecognizer checkBoxBtn = new TapGestureRecognizer();
        TapGestureRecognizer radioBtn = new TapGestureRecognizer();
        AddElements addElements = new AddElements();
        Button buttonSave;
        TapGestureRecognizer tappedRadio;
        List<string> strRadioList = new List<string>();
        /// <summary>
        /// Single-column page layout. Each section gets its own auto-height row, placed at row
        /// index i.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        Grid gridLevel;
        /// <summary>
        /// Values loaded by ServiceCallGetData and used by createUI to prefill the controls;
        /// strLevel is also overwritten with the current selection on save.
        /// </summary>
        string strLevel = "";
        string strNotes = "";
        string strHospital = "";
        string strEquipmentCompany = "";
        string strSpecialNotes = "";
        string strCompanyPh = "";
        Editor entryNotes;
        StackLayout stackChild = new StackLayout();
        /// <summary>
        /// Next free row of root, shared by createLayout and the direct row additions in createUI.
        /// Every addition must increment it, or two views would land in the same row.
        /// </summary>
        int i = 0;
        StackLayout stackChild1 = new StackLayout { Orientation = StackOrientation.Horizontal };
        StackLayout stackChild2 = new StackLayout { Orientation = StackOrientation.Vertical };
        Entry entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(10, 0, 10, 0), Placeholder = "Enter Here" };
        Entry entryHospital;
        Entry entrySpecialNeeds;
        Entry entryEquipment;
        Entry entryComPh;

        DBConnection dBConnection;
        /// <summary>
        /// Position of this client in the Date_Shifts arrays, used to look up its care-client UUID
        /// and appointment id.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Wires the tap handlers before loading starts, so that the radio grid built later in
        /// createUI can attach tappedRadio.
        /// </summary>
        public Disaster_Level(int clientIndex)
        {
            this.clientIndex = clientIndex;

            InitializeComponent();
            // Records a screen view for this page in Segment analytics, keyed by the stored phone
            // number.
            Segment.Analytics.Client.Screen(Settings.MobilePhone, "Disaster Screen", new Segment.Model.Properties()
                .Add("type", "QualaVio App"));
            dBConnection = DBConnection.DefaultManager;
            tappedRadio = new TapGestureRecognizer();
            tappedRadio.Tapped += TappedRadio_Tapped;
            checkBoxBtn.Tapped += CheckBoxBtn_Tapped;

            // Not awaited, so the constructor returns while the indicator is showing, and the form
            // is built once the response arrives or the request fails.
            ServiceCallGetData();
        }
        async private void ButtonSave_Clicked(object sender, EventArgs e)
        {
            await ServiceSaveData();
        }
        /// <summary>
        /// Appends one auto-height row to root and places a transparent, borderless frame there,
        /// holding child1 above child2 in a stack with 20-unit side margins. Both arguments must be
        /// Views, or the casts throw. It returns the frame after advancing i, so the next section
        /// goes one row lower.
        /// </summary>
        public Frame createLayout(object child1, object child2)
        {
            root.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });
            Frame frame = new Frame
            {
                BorderColor = Color.Transparent,
                HasShadow = false,
                BackgroundColor = Color.Transparent,
                CornerRadius = 0,
                Padding = 0
            };
            StackLayout stackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20, 10, 20, 0)
            };

            stackLayout.Children.Add((View)child1);
            stackLayout.Children.Add((View)child2);
            frame.Content = stackLayout;
            root.Children.Add(frame, 0, i);
            i++;
            return frame;
        }

        /// <summary>
        /// Handles a tap on one option of the radio grid. The sender must be a StackLayout inside a
        /// Grid whose children are all StackLayouts with an Image first. Tapping the checked option
        /// unchecks it, which leaves no level selected; tapping any other option checks it and
        /// unchecks the rest.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            var tappedItem = (StackLayout)sender;
            var parent = (Grid)tappedItem.Parent;
            var index = parent.Children.IndexOf(tappedItem);
            var imageM = (Image)tappedItem.Children[0];
            // FileImageSource.ToString() yields "File: " followed by the file name, which is why
            // the comparison includes that prefix.
            if (imageM.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                imageM.Source = "NU_radio_unchecked.png";
            }
            else
            {
                // This loop's i is a local variable that hides the row counter field, so the field
                // stays unchanged.
                for (int i = 0; i < parent.Children.Count; i++)
                {
                    var imageM1 = (Image)((StackLayout)parent.Children[i]).Children[0];
                    if (i == index)
                    {
                        imageM1.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        imageM1.Source = "NU_radio_unchecked.png";
                    }


                }
            }

        }
        /// <summary>
        /// Toggles a checkbox image between its checked and unchecked files when the sender is a
        /// StackLayout whose first child is an Image. An arrow image is left as it is.
        /// </summary>
        private void CheckBoxBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                var tappedItem = (StackLayout)sender;
                var imageM = (Image)tappedItem.Children[0];

                if (imageM.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    imageM.Source = "NU_check_box_Checked.png";
                }
                else if (imageM.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    imageM.Source = "NU_check_box_Unchecked.png";
                }
                else if (imageM.Source.ToString().Equals("File: NU_arrowRight.png"))
                {

                }
            }
            catch (Exception ex)
            {
                // Reached when the sender is not such a StackLayout. The sender is then treated as
                // an Image and its ClassId is compared, but both branches do nothing.
                var tappedItem = (Image)sender;

                if (tappedItem.ClassId.Equals("diagnosis"))
                {


                }
                else if (tappedItem.ClassId.Equals("devices"))
                {

                }
            }

        }
        /// <summary>
        /// Reads the form into a Req_Consent_Disaster, posts it as JSON and reports the result in
        /// an alert. Text fields that are blank or whitespace are not copied, so those request
        /// properties keep the value the model starts with. Any exception in the outer try shows
        /// "Data not saved", after restoring the form and logging to analytics. This includes a
        /// non-2xx status and a call made before createUI has created the entries.
        /// </summary>
        public async Task ServiceSaveData()
        {
            // The whole page is replaced by the spinner, so the form cannot be used again until
            // the content is restored.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                Req_Consent_Disaster dataJson = new Req_Consent_Disaster();

                dataJson.careClientUUID = Views.Home.Date_Shifts.careClientuuid[clientIndex];
                // Throws KeyNotFoundException when no nurseId is stored in the application
                // properties, which ends in the outer catch.
                dataJson.nurseUUId = Xamarin.Forms.Application.Current.Properties["nurseId"].ToString();

                // The level is whatever radioGroup reports as selected in gridLevel. An empty
                // result leaves clientsDisasterLevel unset, and a previously loaded strLevel is
                // replaced by it.
                strLevel = await radioGroup.GetSelectedValue(gridLevel);
                if (!string.IsNullOrWhiteSpace(strLevel))
                {
                    dataJson.clientsDisasterLevel = strLevel;
                }
                try
                {
                    // A picker with nothing selected has a null SelectedItem, so ToString throws
                    // and the preference is sent as an empty string.
                    dataJson.hospitalPreference = hospitalPrefPicker.SelectedItem.ToString();
                }
                catch (Exception ex)
                {

                    dataJson.hospitalPreference = "";
                }
                if (!string.IsNullOrWhiteSpace(entrySpecialNeeds.Text))
                {

                    dataJson.specialNeedsOfPatients = entrySpecialNeeds.Text;
                }
                if (!string.IsNullOrWhiteSpace(entryEquipment.Text))
                {

                    dataJson.equipmentCompany = entryEquipment.Text;
                }
                if (!string.IsNullOrWhiteSpace(entryComPh.Text))
                {

                    dataJson.equipmentCompanyPhoneNo = entryComPh.Text;
                }
                try
                {
                    // Unlike the entries above, the editor text is sent even when it is blank.
                    dataJson.notes = entryNotes.Text;
                }
                catch (Exception ex)
                {


                }


                using (HttpClient client = new HttpClient())
                {
                    var contentType = "application/json";
                    string url = "";

                    url = "https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/ConsentsWS/addDisasterInformation";

                    HttpResponseMessage response = await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, contentType));
                    var jsonX = JObject.Parse(JsonConvert.SerializeObject(dataJson));
                    // A non-success status throws here, before the page is restored, so the outer
                    // catch restores it instead.
                    response.EnsureSuccessStatusCode();

                    var model = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());

                    string responseCode = model.responseCode;

                    // The form is put back before the alert, so it is visible behind the message.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };
                    Analytics.Client.Track(Settings.MobilePhone,"Response of WS ConsentsWS/addDisasterInformation", new Properties().Add("User Email",Settings.Email)
                    .Add("Response Code", model.responseCode)
                    .Add("Response Message", model.responseMessage));
                    // Code 102 is the only code treated as success. Any other code shows "Data not
                    // saved", and a null code throws and reaches the outer catch, which shows the
                    // same message.
                    if (responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        try
                        {
                            // Each successful save increments the shared consents count and
                            // appends a new entry to AllTabsList. Saving twice on one visit
                            // therefore leaves two Consent_Disaster entries there, the second with
                            // a count one higher.
                            Views.Assessments.Recurring_Assessments.HomePages.RecurringAssessment_Home.ConsentsCount += 1;
                            CheckTabsModel checkTabModel = new CheckTabsModel();
                            AddCheckTabs addCheckTab = new AddCheckTabs();
                            addCheckTab.appointemtnId = Views.Home.Date_Shifts.strAppointmentId[clientIndex];
                            addCheckTab.isTabChecked = true;
                            addCheckTab.examTabCount = Views.Assessments.Recurring_Assessments.HomePages.RecurringAssessment_Home.ConsentsCount;
                            addCheckTab.tabName = "Consent_Disaster";
                            checkTabModel.DataList.Add(addCheckTab);
                            AssessmentsView.AllTabsList.Add(addCheckTab);


                            // The stored row carries the whole shared AllTabsList for this
                            // appointment, not only this tab.
                            var checkedTabTable = new CheckedTabs_Table()
                            {
                                TabName = "Consent_Disaster",
                                AppointmentId = Views.Home.Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,

                                ListCheckedTabs = AssessmentsView.AllTabsList,

                            };
                            // A failure while recording the tab is swallowed, after the success
                            // alert has already been shown.
                            await dBConnection.AddCheckedTabs(checkedTabTable);


                        }
                        catch (Exception ex)
                        {


                        }


                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };

                Analytics.Client.Track(Settings.MobilePhone,"Exception of WS ConsentsWS/addDisasterInformation", new Properties().Add("User Email",Settings.Email)
                    .Add("Exception ", ex.StackTrace)
                    .Add("Exception Message ", ex.Message));
                await DisplayAlert("Message", "Data not saved", "Ok");
            }

        }
        /// <summary>
        /// Fetches the saved disaster information for the client, copies it into the str fields and
        /// the hospital name list, and then builds the form.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            // A failed request or a non-2xx status is caught below, which logs it and builds the
            // form with the empty defaults, since the constructor does not await this task.
            try
            {
            using (HttpClient clientG = new HttpClient())
            {
                var contentType = "application/json";
                JObject jsonObj = new JObject();
                jsonObj.Add("careClientUUID", Views.Home.Date_Shifts.careClientuuid[clientIndex]);
                // The request body holds only the client's care-client UUID.
                HttpResponseMessage responseGet = await clientG.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/ConsentsWS/getDisasterInformation", new StringContent(jsonObj.ToString(), Encoding.UTF8, contentType));

                responseGet.EnsureSuccessStatusCode();

                var modelGet = JsonConvert.DeserializeObject<Response_Consent_Disaster>(await responseGet.Content.ReadAsStringAsync());

                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // root is still empty at this point; createUI fills it and sets the content again.
                Content = new ScrollView { Content = root };
                Analytics.Client.Track(Settings.MobilePhone,"Response of WS ConsentsWS/getDisasterInformation", new Properties().Add("User Email",Settings.Email)
                        .Add("Response Code", modelGet.responseCode)
                        .Add("Response Message", modelGet.responseMessage));
                // Values are loaded only when the response code is 102. When list has several
                // items, each one overwrites the str fields, so the last item's values win, while
                // hospital names from all items accumulate. With any other code, the form is built
                // with empty defaults.
                if (modelGet.responseCode.Equals("102"))
                {
                    foreach (var itemC in modelGet.list)
                    {
                        strLevel = itemC.clientsDisasterLevel;
                        strNotes = itemC.notes;
                        strHospital = itemC.hospitalPreference;
                        strSpecialNotes = itemC.specialNeedsOfPatients;
                        strEquipmentCompany = itemC.equipmentCompany;
                        strCompanyPh = itemC.equipmentCompanyPhoneNo;
                        if (itemC.referralHospitals != null)
                        {
                            foreach (var itemH in itemC.referralHospitals)
                            {
                                hospitalPrefList.Add(itemH.CompanyName);

                            }
                        }
                    }
                }
                createUI();

            }
            }
            catch (Exception ex)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // buttonSave is assigned near the end of createUI, so a null value means the form
                // was not built; it is built here with whatever values were loaded.
                if (buttonSave == null)
                {
                    createUI();
                }
                Content = new ScrollView { Content = root };
                Analytics.Client.Track(Settings.MobilePhone,"Exception of WS ConsentsWS/getDisasterInformation", new Properties().Add("User Email",Settings.Email)
                    .Add("Exception ", ex.StackTrace)
                    .Add("Exception Message ", ex.Message));
            }
        }
        /// <summary>
        /// Builds the form into root in this row order, with i counting up from 0: level label and
        /// radio grid, Past Levels link, hospital picker, special needs, equipment company, contact
        /// number, notes editor, View Past Notes link and Save button. A first build leaves i at 9.
        /// Each control is prefilled from the values loaded by ServiceCallGetData.
        /// </summary>
        void createUI()
        {
            // The four level options are appended on every call, and the radio grid is built from
            // the whole list.
            strRadioList.Add("Level 1- Highest Priority");
            strRadioList.Add("Level 2- Moderate Priority");
            strRadioList.Add("Level 3- Low Priority");
            strRadioList.Add("Level 4- Lowest Priority");
            // At most one level is preselected: the loaded value, when it is not blank, is passed
            // as the already chosen option.
            var alreadyGiven = new List<string>();
            if (!string.IsNullOrWhiteSpace(strLevel))
            {
                alreadyGiven.Add(strLevel);
            }
            // The picker gets items only when at least one referral hospital was returned. The
            // loaded preference is assigned as the selection below either way.
            if (hospitalPrefList.Count>0)
            {
                hospitalPrefPicker.ItemsSource = hospitalPrefList;
            }
            if (!string.IsNullOrWhiteSpace(strHospital))
            {
                hospitalPrefPicker.SelectedItem = strHospital;
            }
            gridLevel = radioGroup.createRadioGroup(strRadioList, alreadyGiven, tappedRadio,"DisasterLevels");
            Label label = addElements.addLabels("Assign client's disaster level based on condition and family support.","#000000",10);

            createLayout(label, gridLevel);
            Label LabelPastLevels = addElements.addLabels("Past Levels", "#000000",10);
            // Both "past" links use the base label size plus 3 and are underlined and italic, so
            // they read as links.
            LabelPastLevels.FontSize = LabelPastLevels.FontSize + 3;
            LabelPastLevels.TextDecorations = TextDecorations.Underline;
            LabelPastLevels.FontAttributes = FontAttributes.Italic;
            LabelPastLevels.Margin = new Thickness(20, 10, 20, 10);
            // A row added directly to root must also add a row definition and advance i, matching
            // what createLayout does.
            root.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });
            root.Children.Add(LabelPastLevels, 0, i);
            i++;
            TapGestureRecognizer ForRedirectToPastPreference = new TapGestureRecognizer();
            ForRedirectToPastPreference.Tapped += TapGesturePreferenceChanges_Tapped;
            LabelPastLevels.GestureRecognizers.Add(ForRedirectToPastPreference);

            label = addElements.addLabels("Hospital Preference", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            entryHospital = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(10, 0, 10, 0), Text=strHospital, Placeholder = "Enter Here" };
            createLayout(label, hospitalPrefPicker);

            label = addElements.addLabels("Special needs of patients that warrant intervention", "#000000",10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            entrySpecialNeeds = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(10, 0, 10, 0)  };
            if (!string.IsNullOrWhiteSpace(strSpecialNotes))
            {
                entrySpecialNeeds.Text = strSpecialNotes;
            }

            entrySpecialNeeds.Placeholder = "Enter Here";
            createLayout(label, entrySpecialNeeds);

            label = addElements.addLabels("Equipment Company", "#000000",10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            entryEquipment = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(10, 0, 10, 0)  };
            entryEquipment.Placeholder = "Enter Here";
            if (!string.IsNullOrWhiteSpace(strEquipmentCompany))
            {
                entryEquipment.Text = strEquipmentCompany;
            }
            createLayout(label, entryEquipment);

            label = addElements.addLabels("Contact Number", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            entryComPh = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(10, 0, 10, 0)  };
            if (!string.IsNullOrWhiteSpace(strCompanyPh))
            {
                entryComPh.Text = strCompanyPh;
            }
            entryComPh.Placeholder = "Enter Here";
            createLayout(label, entryComPh);
            List<string> ListNote = new List<string>();
            ListNote.Add("Discharge Plan: Discharge will occur at client's or company's request or when PSS services are no longer appropriates");

            label = addElements.addLabels("Notes", "#000000",10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            // Wraps the notes editor in a frame with a light border, so the multi-line area is
            // visible against the page.
            Frame frame = new Frame
            {
                CornerRadius = 0,
                BorderColor = Color.FromHex("#f0efed"),
                HasShadow = false,
                BackgroundColor = Color.Transparent


            };
            entryNotes = new Editor { Text = strNotes, HorizontalOptions = LayoutOptions.FillAndExpand };
            frame.Content = entryNotes;
            createLayout(label, frame);

            Label LabelPastNotes = addElements.addLabels("View Past Notes", "#000000",10);
            LabelPastNotes.FontSize = LabelPastNotes.FontSize + 3;
            LabelPastNotes.TextDecorations = TextDecorations.Underline;
            LabelPastNotes.FontAttributes = FontAttributes.Italic;
            LabelPastNotes.Margin = new Thickness(20, 10, 20, 0);
            root.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });
            root.Children.Add(LabelPastNotes, 0, i);
            i++;
            TapGestureRecognizer ForRedirectToPast = new TapGestureRecognizer();
            ForRedirectToPast.Tapped += TapGestureNotes_Tapped;
            LabelPastNotes.GestureRecognizers.Add(ForRedirectToPast);

            // Tablets get a 25-point font, a 60-unit-tall button and side-only margins. Other
            // idioms get a 20-point font, a 40-unit button and a 20-unit margin on every side.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                buttonSave = addElements.addButtons("Save", "#000000",25);
                buttonSave.BackgroundColor = Color.FromHex("#FF5A09");
                buttonSave.FontAttributes = FontAttributes.Bold;
                buttonSave.VerticalOptions = LayoutOptions.EndAndExpand;
                buttonSave.Margin = new Thickness(20, 0, 20, 0);
                buttonSave.Clicked += ButtonSave_Clicked;
                buttonSave.HeightRequest = 60;
            }
            else
            {
                buttonSave = addElements.addButtons("Save", "#000000", 20);
                buttonSave.BackgroundColor = Color.FromHex("#FF5A09");
                buttonSave.FontAttributes = FontAttributes.Bold;
                buttonSave.VerticalOptions = LayoutOptions.EndAndExpand;
                buttonSave.Margin = new Thickness(20);
                buttonSave.Clicked += ButtonSave_Clicked;
                buttonSave.HeightRequest = 40;
            }
            // The Save button takes the last row, after the View Past Notes link.
            root.Children.Add(buttonSave, 0, i);
            i++;
            Content = new ScrollView { Content = root };
        }

        /// <summary>
        /// Loads the past disaster notes through NurseNotes_History before opening ViewPastNotes,
        /// so the page is pushed only after that load completes. Any failure is logged to
        /// analytics, and the page is not opened.
        /// </summary>
        async void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,"Click on Disaster Plan Past Notes", new Properties().Add("User Email",Settings.Email));
                NurseNotes_History nurseNotesHistory = new NurseNotes_History(clientIndex, "disaster");
                await nurseNotesHistory.GetNotesHistory("disaster");
                await Navigation.PushAsync(new ViewPastNotes(clientIndex));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,"Exception", new Properties().Add("User Email",Settings.Email)
                    .Add("Exception ", ex.StackTrace)
                    .Add("Exception Message ", ex.Message)
                    .Add("Exception Class", "Disaster_Level/TapGestureNotes_Tapped"));

            }
        }
        void TapGesturePreferenceChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                // PushAsync is not awaited, so this try catches only errors thrown before the call
                // returns, such as from constructing the history page. Later navigation failures
                // are not logged here.
                Navigation.PushAsync(new PastNotesHistory.PastDisasterLevelsHistory(clientIndex));

            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,"Exception", new Properties().Add("User Email",Settings.Email)
                    .Add("Exception ", ex.StackTrace)
                    .Add("Exception Message ", ex.Message)
                    .Add("Exception Class", "Discharge_Planning/TapGesturePreferenceChanges_Tapped"));
            }
        }
    }

}
