/*
 * Builds a form for recording how a supervisory visit was communicated: a narrative text box, a
 * checkbox group of people the visit was shared with, and a save button. On construction it posts
 * the client and appointment ids to a web service and pre-fills the form from the reply. Whether
 * that fetch succeeds or fails, the same `createUI` builds the form. Saving posts the notes and
 * the checked names, marks the "SV_Communications" tab as done in memory and in the local
 * database, and then closes the page. All calls share the `root` grid, the `index` row counter and
 * the controls that `createUI` stores in fields.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Assessments;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QualaVio.Views.Supervisory_Visit
{
    public partial class Communication : ContentPage
    {
        /// <summary>
        /// Row counter for `root`, starting at 0. `createUI` places the five rows in this order:
        /// label 0, notes editor 1, second label 2, checkbox group 3, save button 4.
        /// </summary>
        AddElements addElements = new AddElements();
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Narrative loaded from the service. It stays empty when the fetch gives nothing, and
        /// `createUI` copies it into the editor.
        /// </summary>
        string strNotes = "";
        int clientIndex;
        Editor entryNotes;
        int index;
        CheckboxGroup checkbox = new CheckboxGroup();
        StackLayout stackVisits;
        DBConnection dBConnection;
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        /// <summary>
        /// The one grid that every call re-wraps in a `ScrollView` after the loading indicator has
        /// replaced the page content.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };
        /// <summary>
        /// `clientIndex` selects the entry in the shared `Date_Shifts` arrays for both the client
        /// UUID and the appointment id. It must be a valid index into both arrays.
        /// </summary>
        public Communication(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
            Analytics.Client.Screen(Settings.MobilePhone, "Communication Screen", new Properties()
            .Add("type", "QualaVio App"));
            // Not awaited, so the constructor returns while the request runs. The page shows the
            // spinner until `ServiceCallGetData` puts the form in place.
            ServiceCallGetData();
        }

        /// <summary>
        /// Swaps the page content for a spinner and posts `careClientUUID` and `appointmentId`. On
        /// response code "102" it collects every shared-with name from every returned record. Names
        /// accumulate across records while the narrative is overwritten, so the last record's text
        /// wins. For example, records with people [A] and [B, C] give the list [A, B, C], and the
        /// notes come from the second record.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            List<string> checkBoxCommunication = new List<string>();
            try
            {
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;
                using (var client = new HttpClient())
                {
                    var mediaType = "application/json";
                    JObject jObject = new JObject();
                    jObject.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    jObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);

                    HttpResponseMessage response = await client.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/CommunicationInfoemationForSVWS/getCommunication", new StringContent(jObject.ToString(), Encoding.UTF8, mediaType));
                    // A non-success HTTP status throws here and goes to the catch, which still
                    // builds an empty form.
                    response.EnsureSuccessStatusCode();

                    var contents = await response.Content.ReadAsStringAsync();
                    var getCommunicationData = JsonConvert.DeserializeObject<Response_Communication>(contents);
                    var statusCode = getCommunicationData.responseCode;

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CommunicationInfoemationForSVWS/getCommunication", new Properties()
                    .Add("User Email", Settings.Email).Add("Response Code", getCommunicationData.responseCode).Add("Response Message", getCommunicationData.responseMessage));

                    // Any other response code leaves the list empty and `strNotes` unchanged, so
                    // the form opens blank.
                    if (statusCode.Equals("102"))
                    {
                        foreach (var data in getCommunicationData.dataList)
                        {
                            if (data.sharedWithList != null)
                            {
                                for (int j = 0; j < data.sharedWithList.Count; j++)
                                {
                                    checkBoxCommunication.Add(data.sharedWithList[j].people);
                                }
                            }
                            strNotes = data.narrativeInforamtion;
                        }
                    }
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;

                    Content = new ScrollView
                    {
                        Content = root
                    };
                    // Each name in the list is passed to the checkbox group as a value to show as
                    // already checked.
                    createUI(checkBoxCommunication);
                }

            }
            catch (Exception e)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;

                Content = new ScrollView
                {
                    Content = root
                };

                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CommunicationInfoemationForSVWS/getCommunication", new Properties()
                    .Add("User Email", Settings.Email).Add("Exception ", e.StackTrace).Add("Exception Message", e.Message));
                createUI(checkBoxCommunication);

            }
        }
        /// <summary>
        /// Adds rows to `root` at the current `index` and stores `entryNotes` and `stackVisits` in
        /// fields, which `ServiceSaveData` reads later. Each call subscribes the tap handler again
        /// and appends more rows, so it is meant to run once per page.
        /// </summary>
        private void createUI(List<string> checkBoxCommunication)
        {


            Label lblnotes = addElements.addLabels("Please write a brief narrative about the visit today. Include pertinent details of any incidents.", "#000000", 10);
            lblnotes.VerticalTextAlignment = TextAlignment.Center;
            lblnotes.FontAttributes = FontAttributes.Bold;

            // This single recognizer instance is handed to the checkbox group below, so every
            // checkbox row reports taps to `CheckBoxclicked_Tapped`.
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;

            Frame notesLayout = new Frame
            {
                Padding = 0,
                HasShadow = false,
                BorderColor = Color.FromHex("#FF5A09"),
                CornerRadius = 0,
                Content = entryNotes = new Editor
                {
                    Text = strNotes,
                    AutoSize = EditorAutoSizeOption.TextChanges,
                }
            };


            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lblnotes, 0, index);
            index++;
            root.Children.Add(notesLayout, 0, index);
            index++;
            lblnotes = addElements.addLabels("Details of this supervisory visit were shared with the following people or entities(choose all that apply)", "#000000", 10);
            lblnotes.FontSize = lblnotes.FontSize + 3;
            lblnotes.Margin = new Thickness(20, 10, 20, 0);
            lblnotes.FontAttributes = FontAttributes.Bold;
            List<string> visitsList = new List<string>();
            visitsList.Clear();
            visitsList.Add("Family Representative");
            visitsList.Add("Physician");
            visitsList.Add("Director of nursing");
            visitsList.Add("Aides providing care");
            visitsList.Add("Case manager");

            // The five fixed option labels are matched against the previously saved names passed
            // as the second argument. The throwaway `Entry` and the "aideList" tag are passed
            // through as the helper requires.
            stackVisits = checkbox.createCheckboxGroupLimitationTwo(visitsList, checkBoxCommunication, new Entry(), checkBoxclicked, "aideList");
            stackVisits.Margin = new Thickness(20, 10, 20, 0);
            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lblnotes, 0, index);
            index++;
            root.Children.Add(stackVisits, 0, index);
            index++;

            Button saveBtn = new Button { Text = "SAVE", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button)), FontAttributes = FontAttributes.Bold, BackgroundColor = Color.FromHex("#FF5A09"), Margin = new Thickness(0, 10, 0, 0), HeightRequest = 50 };
            // On iOS the button gets a smaller font and a 40-unit height instead of 50.
            if (Device.RuntimePlatform == "iOS")
            {
                saveBtn.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
                saveBtn.HeightRequest = 40;
            }


            saveBtn.Clicked += SaveBtn_Clicked;

            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(saveBtn, 0, index);
            index++;
            Content = new ScrollView
            {
                Content = root
            };


        }
        /// <summary>
        /// Async void event handler. `ServiceSaveData` catches its own exceptions, so nothing
        /// escapes to the UI thread from the save itself.
        /// </summary>
        async void SaveBtn_Clicked(object sender, EventArgs e)
        {
            await ServiceSaveData();
        }
        /// <summary>
        /// Builds a `Req_Communication` from the editor text and the checked names, then posts it.
        /// On code "102" it confirms, records the completed tab and pops the page. Otherwise, or on
        /// any exception, it restores the form with its current input and shows "Data not saved".
        /// </summary>
        public async Task ServiceSaveData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
            Req_Communication dataJson = new Req_Communication();
            dataJson.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
            // Throws if "nurseId" has not been stored in the application properties before saving;
            // the catch below then restores the form and shows "Data not saved".
            dataJson.nurseUUID = Application.Current.Properties["nurseId"].ToString();
            // If reading the editor text throws, the narrative is sent as an empty string instead
            // of aborting the save.
            try
            {
                dataJson.narrativeInforamtion = entryNotes.Text;
            }
            catch (Exception)
            {
                dataJson.narrativeInforamtion = "";
            }

            // One `AddCommunication` entry is created per selected label, in the order returned.
            // No selection sends an empty `sharedWithList`.
            List<string> selectedAide = await checkbox.GetSelectedValue(stackVisits);

            List<AddCommunication> addComList = new List<AddCommunication>();
            for (var j = 0; j < selectedAide.Count; j++)
            {
                var addCom = new AddCommunication();
                addCom.people = selectedAide[j];
                addComList.Add(addCom);
            }
            dataJson.sharedWithList = addComList;
            dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];

            using (var client = new HttpClient())
            {
                var mediaType = "application/json";
                var url = "";
                url = "https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/CommunicationInfoemationForSVWS/addCommunication";

                HttpResponseMessage response = await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, mediaType));
                var jsonStr = JsonConvert.SerializeObject(dataJson);
                var ParsedData = JObject.Parse(jsonStr);
                // As with the fetch, an HTTP error status jumps to the outer catch. The form is
                // restored and the user sees "Data not saved".
                response.EnsureSuccessStatusCode();

                var contents = await response.Content.ReadAsStringAsync();
                var responseAddComm = JsonConvert.DeserializeObject<Response_Status>(contents);
                var statusCode = responseAddComm.responseCode;

                indicator.IsVisible = false;
                indicator.IsRunning = false;

                // The form is put back before any alert, so the user's input is visible again
                // whether or not the save succeeded.
                Content = new ScrollView
                {
                    Content = root
                };


                Analytics.Client.Track(Settings.MobilePhone, "Response of WS CommunicationInfoemationForSVWS/addCommunication", new Properties().Add("User Email",
               Settings.Email).Add("Response Code", responseAddComm.responseCode).Add("Response Message", responseAddComm.responseMessage));


                if (statusCode.Equals("102"))
                {
                    await DisplayAlert("Message", "Data added successfully.", "Ok");

                    // Tab bookkeeping runs only after the success alert is dismissed. The shared
                    // `SupervisoryCount` is incremented first and its new value is stored on the
                    // tab entry. For example, a count of 2 becomes 3, and 3 is saved.
                    try
                    {
                        AssessmentsView.SupervisoryCount = AssessmentsView.SupervisoryCount + 1;
                        CheckTabsModel checkTabsModel = new CheckTabsModel();
                        AddCheckTabs checkTabs = new AddCheckTabs();

                        checkTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                        checkTabs.isTabChecked = true;
                        checkTabs.supervisoryTabCount = AssessmentsView.SupervisoryCount;
                        checkTabs.tabName = "SV_Communications";
                        checkTabsModel.DataList.Add(checkTabs);
                    
                        // The whole in-memory tab list, including the new entry, is written with
                        // the database row. The row therefore carries every tab checked so far,
                        // not just this one.
                        AssessmentsView.AllTabsList.Add(checkTabs);

                        CheckedTabs_Table checkTabSave = new CheckedTabs_Table()
                        {
                            TabName = "SV_Communications",
                            AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                            IsTabChecked = true,
                            ListCheckedTabs = AssessmentsView.AllTabsList
                        };
                        await dBConnection.AddCheckedTabs(checkTabSave);
                    }
                    catch (Exception)
                    {

                    }
                    await Navigation.PopAsync();
                }
                else
                {
                    // A non-"102" reply keeps the page open with the entered data so the user can
                    // retry.
                    await DisplayAlert("Message", "Data not saved", "Ok");
                }
            }
            }
            catch (Exception ex)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;

                Content = new ScrollView
                {
                    Content = root
                };

                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CommunicationInfoemationForSVWS/addCommunication", new Properties()
                    .Add("User Email", Settings.Email).Add("Exception ", ex.StackTrace).Add("Exception Message", ex.Message));
                await DisplayAlert("Message", "Data not saved", "Ok");
            }

        }
        /// <summary>
        /// Toggles a checkbox row by swapping its image. It expects the tapped `StackLayout` to
        /// hold an `Image` at child 0 and a `Label` at child 1. Two levels up there must be a
        /// `StackLayout` whose child 1 is an `Entry`. Any layout that breaks these casts makes the
        /// tap do nothing, because the catch swallows the exception.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                var tappedLayout = (StackLayout)sender;
                var TempGrid = (Grid)tappedLayout.Parent;
                var parentLayout = (StackLayout)TempGrid.Parent;

                Entry entryIdOther = (Entry)parentLayout.Children[1];

                Image imgCheckBox = (Image)tappedLayout.Children[0];
                Label imgLabel = (Label)tappedLayout.Children[1];

                // The image source is compared through its string form, which for a file source is
                // "File: " followed by the file name. The comparison depends on the exact file
                // names used by the checkbox group.
                if (imgCheckBox.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    imgCheckBox.Source = "NU_check_box_Checked.png";
                    // Only a row labelled "Other" reveals its text entry when checked. Unchecking
                    // any row hides that entry.
                    if (imgLabel.Text.Equals("Other"))
                    {
                        entryIdOther.IsVisible = true;
                    }
                }
                else if (imgCheckBox.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    imgCheckBox.Source = "NU_check_box_Unchecked.png";
                    entryIdOther.IsVisible = false;
                }
                else if (imgCheckBox.Source.ToString().Equals("File: NU_arrowRight.png"))
                {
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
