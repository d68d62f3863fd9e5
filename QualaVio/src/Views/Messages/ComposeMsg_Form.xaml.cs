/*
 * A message compose page. The user picks a recipient type from a two-option radio group (Caregiver
 * or Agency), the matching recipient list is loaded from a web service into a picker, and the
 * title, body and an optional uploaded photo are posted to a messaging endpoint. Both list loaders
 * fill parallel static arrays by picker position, and the send methods read those arrays at the
 * picker's SelectedIndex, so a list load must finish before a send. The reply constructor
 * preselects a recipient and locks the picker. Handle_Clicked routes on strSendBy, whether the
 * picker is enabled, and whether value1 is set. A photo arrives through a MessagingCenter message
 * and is kept in photoStream until a send uploads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using QualaVio.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Plugin.LatestVersion;
using static QualaVio.Views.Home.Interactions;

namespace QualaVio.Views.Messages
{
    public partial class ComposeMsg_Form : ContentPage
    {
        /// <summary>
        /// Holds the bytes of the last "ImageSelected" message and is passed to the upload at send
        /// time. If the upload throws for any reason, the send still goes ahead with empty photo
        /// fields.
        /// </summary>
        Stream photoStream;
        /// <summary>
        /// One-element array whose slot 0 is sent as the "attachment" field. Each send method
        /// creates a new one before uploading.
        /// </summary>
        private string[] strImagePath;
        /// <summary>
        /// Sent as the "photoUrl" field. Set to the media prefix plus the uploaded file name, or to
        /// empty when the upload throws.
        /// </summary>
        private string strImgPath = "";
        /// <summary>
        /// The grid built by RadioGroup.createRadioGroup. TappedRadio_Tapped reads it back through
        /// GetSelectedValue to learn which option is chosen.
        /// </summary>
        Grid gridSendBy;
        /// <summary>
        /// Recipient type that Handle_Clicked routes on. A tap sets it from the radio group; the
        /// reply constructor sets it from SendMessages_Form.strUserType, which can also give
        /// "Assessor".
        /// </summary>
        private string strSendBy = "";
        /// <summary>
        /// Option labels for the radio group, in order "Caregiver" then "Agency".
        /// </summary>
        List<string> list = new List<string>();
        /// <summary>
        /// Passed to createRadioGroup as the checked values; it holds a single empty string.
        /// </summary>
        List<string> checkedList = new List<string>();
        /// <summary>
        /// Handed to createRadioGroup. Its handler, TappedRadio_Tapped, expects the sender to be an
        /// option's StackLayout.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        string sendBy = "";
        RadioGroup radioGroup = new RadioGroup();

        /// <summary>
        /// Parallel arrays: entry i belongs to picker item i. They are static, so every instance of
        /// this page shares them, and each successful list load replaces them.
        /// </summary>
        public static string[] strCaregiverId;
        public static string[] strClientIdentifier;
        public static string[] strCgIdentifier;
        public static string[] strClientLocation;
        public static string[] strClientId;
        /// <summary>
        /// Write position into the arrays while a list is loading. Each load resets it to 0 before
        /// filling.
        /// </summary>
        int index;
        List<string> sendByList = new List<string>();
        string value1 = "";
        /// <summary>
        /// Position in SendMessages_Form's static arrays of the conversation being replied to. The
        /// reply send reads sender identifiers from there.
        /// </summary>
        private int indexUser;
        /// <summary>
        /// Counts list loads. A load whose number no longer matches when its response arrives
        /// returns early, so a slower older response cannot overwrite newer picker contents.
        /// </summary>
        private int listLoadId;

        /// <summary>
        /// Reply constructor: value is the picker text to preselect, and title is the original
        /// subject shown with a "RE: " prefix. With a non-blank value, the user type at indexUser
        /// picks the list: "Assessor" loads agencies, "Agency" loads caregivers, and any other type
        /// loads nothing. The radio group is still built, but stackPicker stays hidden, so the type
        /// comes from strUserType rather than a tap.
        /// </summary>
        public ComposeMsg_Form(int indexUser, string value, string title)
        {
            InitializeComponent();
            value1 = value;
            this.indexUser = indexUser;
            messageTitle.Text = "RE: " + title;
            stackPicker.IsVisible = false;

            if (!string.IsNullOrWhiteSpace(value1))
            {
                if (SendMessages_Form.strUserType[indexUser].Equals("Assessor"))
                {
                    // Not awaited, because a constructor cannot await. The loader sets
                    // SelectedItem and locks the picker itself once its list arrives.
                    CallServiceAgencyList(value1);
                }
                else if (SendMessages_Form.strUserType[indexUser].Equals("Agency"))
                {
                    CallServiceCaregiverList(value1);
                }
                // Locking the picker is also what Handle_Clicked later reads to tell a reply from
                // a new message of type "Agency".
                thePicker.IsEnabled = false;
            }
            tappedRadioBtn.Tapped += TappedRadio_Tapped;

            list.Clear();
            list.Add("Caregiver");
            list.Add("Agency");

            checkedList.Clear();
            checkedList.Add("");

            // For example, "Agency" here leads Handle_Clicked, with the picker locked, to
            // SendCaregiverMsg. "Assessor" leads to SendReplyAgencyMsg, since value1 is set.
            strSendBy = SendMessages_Form.strUserType[indexUser];

            gridSendBy = radioGroup.createRadioGroup(list, checkedList, tappedRadioBtn, "interactionType");
            stackPicker.Children.Add(gridSendBy);
        }

        /// <summary>
        /// Constructor for a new message: nothing is preselected, value1 stays empty, indexUser
        /// stays 0, and strSendBy stays empty until a radio option is tapped.
        /// </summary>
        public ComposeMsg_Form()
        {
            NavigationPage.SetBackButtonTitle(this, "Back");
            InitializeComponent();
            index = 0;

            list.Clear();
            list.Add("Caregiver");
            list.Add("Agency");

            checkedList.Clear();
            checkedList.Add("");
            tappedRadioBtn.Tapped += TappedRadio_Tapped;

            gridSendBy = radioGroup.createRadioGroup(list, checkedList, tappedRadioBtn, "interactionType");


            // The radio group sits inside stackPicker, which this constructor leaves at its XAML
            // visibility.
            stackPicker.Children.Add(gridSendBy);
        }

        /// <summary>
        /// Handles a tap on a radio option. The sender is the option's StackLayout: child 0 is its
        /// radio image, child 1 its label, and its parent is the group Grid.
        /// </summary>
        private async void TappedRadio_Tapped(object sender, EventArgs e)
        {
            try
            {
                var tappedGrid = (StackLayout)sender;
                var label = (Label)tappedGrid.Children[1];
                var grid = (Grid)tappedGrid.Parent;

                // Position of the tapped option among the grid's children, for example 1 for
                // "Agency".
                var index = grid.Children.IndexOf(tappedGrid);


                // Compares the image source's string form with the checked file. Only when the
                // tapped option is not already checked are all images redrawn: the tapped one
                // checked, the others unchecked. Tapping "Agency" in the two-option grid sets
                // child 1 checked and child 0 unchecked.
                if (!((Image)tappedGrid.Children[0]).Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    for (int i = 0; i < grid.Children.Count; i++)
                    {
                        var temp_image = (Image)((StackLayout)grid.Children[i]).Children[0];
                        if (i == index)
                        {
                            temp_image.Source = "NU_checked_radio.png";
                        }
                        else
                        {
                            temp_image.Source = "NU_radio_unchecked.png";
                        }
                    }
                }

                // The selection is read back from the grid rather than the tapped label. The
                // matching list is then loaded with an empty value, so nothing is preselected and
                // the picker stays enabled.
                strSendBy = await radioGroup.GetSelectedValue(gridSendBy);
                if (strSendBy.Equals("Caregiver"))
                {
                    thePicker.IsVisible = true;
                    thePicker.Title = "Select caregiver";
                    await CallServiceCaregiverList("");
                }
                else if (strSendBy.Equals("Agency"))
                {
                    thePicker.IsVisible = true;
                    thePicker.Title = "Select agency";
                    await CallServiceAgencyList("");
                }
            }
            catch (Exception eTR)
            {
                // Any failure here, including a cast on an unexpected layout, is only reported to
                // analytics. The user sees no alert.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    {"User Email", Settings.Email},
                    {"Exception ",eTR.StackTrace },
                    {"Exception Message ",eTR.Message },


                });
            }
        }


        /// <summary>
        /// Loads the agency list for the signed-in user: a JSON body with the session token and
        /// email goes to getEmployeeConnectAgencyList. On code "102", the picker gets one company
        /// name per entry, and four static arrays are rebuilt at the list length. Each slot is
        /// filled only when its field is non-blank and stays null otherwise. Code "104" shows "Data
        /// not found"; any other code leaves the picker empty. A non-blank value then selects that
        /// item and locks the picker.
        /// </summary>
        async Task CallServiceAgencyList(string value)
        {
            try
            {
                // The load number is taken before the first await, so any load started while this
                // one waits gets a higher number.
                int loadId = ++listLoadId;
                index = 0;
                // The picker is cleared up front, so a failed load leaves it empty. The static
                // arrays keep their old contents until a "102" response replaces them.
                thePicker.Items.Clear();

                sendByList.Clear();

                // The overlay is hidden again after the response, or in the catch.
                indicatorLayout.IsVisible = true;
                actIndicator2.IsVisible = true;
                actIndicator2.IsRunning = true;
                using (var httpclient = new HttpClient())
                {
                    string mediaType = "application/json";
                    var requestbody = new JObject();
                    requestbody.Add("jwtToken", Settings.SessionId);
                    requestbody.Add("emailId", Settings.Email);
                    var response1 = await httpclient.PostAsync("https://api.caremessages.example/WebServices-0.0.1-SNAPSHOT/api/Employees/getEmployeeConnectAgencyList", new StringContent(requestbody.ToString(), System.Text.Encoding.UTF8, mediaType));
                    // A non-success HTTP status throws here. The catch then hides the overlay and
                    // shows the agency-list alert.
                    response1.EnsureSuccessStatusCode();

                    var employee1 = JsonConvert.DeserializeObject<JsonResponseAgencyData>(await response1.Content.ReadAsStringAsync());
                    // A newer load has started, so this response is dropped before it touches the
                    // picker or the arrays. The newer load takes care of the overlay.
                    if (loadId != listLoadId)
                    {
                        return;
                    }

                    var employeeResult = employee1.ResponseCode;

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS Employees/getEmployeeConnectAgencyList", new Segment.Model.Properties()
                    {
                        {"User Email", Settings.Email},
                        {"Response Message",employee1.ResponseMessage },
                        {"Response Code",employee1.ResponseCode },


                    });


                    // Result codes are compared as strings.
                    if (employeeResult.Equals("102"))
                    {
                        // The arrays are sized to the list, so index runs from 0 to Length-1. For
                        // example, three agencies give arrays of length 3 and picker items 0, 1, 2
                        // in the same order.
                        strClientId = new string[employee1.employeeList.Length];
                        strCaregiverId = new string[employee1.employeeList.Length];
                        strClientIdentifier = new string[employee1.employeeList.Length];
                        strCgIdentifier = new string[employee1.employeeList.Length];

                        foreach (Agencylist dir in employee1.employeeList)
                        {
                            thePicker.Items.Add(dir.companyName);
                            if (!string.IsNullOrWhiteSpace(dir.clientId))
                            {
                                strClientId[index] = dir.clientId;
                            }
                            if (!string.IsNullOrWhiteSpace(dir.employeeUid))
                            {
                                strCaregiverId[index] = dir.employeeUid;
                            }
                            if (!string.IsNullOrWhiteSpace(dir.clientIdentifier))
                            {
                                strClientIdentifier[index] = dir.clientIdentifier;
                            }
                            if (!string.IsNullOrWhiteSpace(dir.employeeIdentifier))
                            {
                                strCgIdentifier[index] = dir.employeeIdentifier;
                            }
                            index++;
                        }
                    }
                    else if (employeeResult.Equals("104"))
                    {
                        await DisplayAlert("Message", "Data not found", "Ok");
                    }

                    // Reached for "102", "104" and any other code alike, so the overlay never
                    // stays up after a completed request.
                    indicatorLayout.IsVisible = false;
                    actIndicator2.IsVisible = false;
                    actIndicator2.IsRunning = false;
                }

                // Runs whatever the response code was. With an empty value, as after a radio tap,
                // the picker stays enabled for free choice.
                if (!string.IsNullOrWhiteSpace(value))
                {

                    thePicker.SelectedItem = value;
                    thePicker.IsEnabled = false;
                    thePicker.IsVisible = true;
                }
            }
            catch (Exception e)
            {
                // "Exception Line" is a fixed label, not a computed position.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {{
                        "Exception Message",e.Message  }
                    ,{"Exception ", e.StackTrace }
                    ,{"Exception Line", "232" }
                });
                indicatorLayout.IsVisible = false;
                actIndicator2.IsVisible = false;
                actIndicator2.IsRunning = false;
                await DisplayAlert("Message", "Unable to load the agency list. Please try again.", "Ok");
            }
        }

        /// <summary>
        /// Send button handler. With a type set, title and body are checked first, then the send
        /// method is chosen. "Caregiver" goes to SendCaregiverMsg. "Agency" with an enabled picker
        /// goes to SendReplyAgencyMsg when value1 is set and to SendAgencyMsg otherwise; with a
        /// locked picker it goes to SendCaregiverMsg. "Assessor" chooses reply or new agency send
        /// by value1 alone.
        /// </summary>
        private async void Handle_Clicked(object sender, EventArgs e)
        {
            try
            {
                // With no type chosen, the alert shows only while the picker is visible; otherwise
                // the tap does nothing.
                if (string.IsNullOrWhiteSpace(strSendBy))
                {
                    if (thePicker.IsVisible)
                    {
                        await DisplayAlert("Alert!", "Please select a type!", "OK");
                        return;
                    }
                }
                else
                {

                    // If the field's Text is null, ToString throws, and the catch below shows the
                    // subject-and-body alert instead of these messages.
                    if (messageTitle.Text.ToString().Equals(""))
                    {
                        await DisplayAlert("Alert!", "Please Enter Message Title.!", "OK");
                        return;
                    }
                    if (messageDesc.Text.ToString().Equals(""))
                    {
                        await DisplayAlert("Alert!", "Please Enter Message Description.!", "OK");
                        return;
                    }



                    if (strSendBy.Equals("Caregiver"))
                    {
                        await SendCaregiverMsg();
                    }
                    else if (strSendBy.Equals("Agency"))
                    {
                        // The picker is locked only when a loader was given a preselected value,
                        // as in the reply constructor.
                        if (thePicker.IsEnabled)
                        {
                            if (!string.IsNullOrWhiteSpace(value1))
                            {
                                await SendReplyAgencyMsg();
                            }
                            else
                            {
                                await SendAgencyMsg();
                            }
                        }
                        else
                        {
                            await SendCaregiverMsg();
                        }
                    }
                    else if (strSendBy.Equals("Assessor"))
                    {
                        if (!string.IsNullOrWhiteSpace(value1))
                        {
                            await SendReplyAgencyMsg();
                        }
                        else
                        {
                            await SendAgencyMsg();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures raised inside the send methods are caught there, so this catch mainly
                // sees the checks above.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {{
                        "Exception Message",ex.Message  }
                    ,{"Exception ", ex.StackTrace }
                    ,{"Exception Line", "262" }
                });
                await DisplayAlert("Message", "Please enter Subject and Message Body to continue.", "Ok");
            }
        }

        private void Cancel(object sender, EventArgs e)
        {
            // PopAsync is not awaited, so the handler returns before the page is removed.
            Navigation.PopAsync();
        }

        /// <summary>
        /// Loads the caregiver list for the current agency, taken from SwitchAgency.agencyData at
        /// Settings.indexOfClient, and posts its ClientLocationId. On code "102", each caregiver
        /// becomes a picker item in the form "last, first". Its uuid goes into both strClientId and
        /// strCaregiverId, and its clientIdentifier into strClientIdentifier. strCgIdentifier is
        /// not rebuilt here, so it keeps whatever an earlier agency load stored. The preselection
        /// step works as in the agency loader.
        /// </summary>
        public async Task CallServiceCaregiverList(string value)
        {
            try
            {
                // Shares listLoadId with the agency loader, so switching between Caregiver and
                // Agency invalidates whichever load is still pending.
                int loadId = ++listLoadId;
                index = 0;
                thePicker.Items.Clear();

                sendByList.Clear();

                indicatorLayout.IsVisible = true;
                actIndicator2.IsVisible = true;
                actIndicator2.IsRunning = true;
                using (var httpclient = new HttpClient())
                {
                    string mediaType = "application/json";
                    var requestbody = new JObject();
                    requestbody.Add("jwtToken", Settings.SessionId);
                    // Throws when agencyData is empty or indexOfClient is out of range. The catch
                    // below checks for the empty case.
                    requestbody.Add("clientLocation", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
                    requestbody.Add("letter", "LastName");
                    var response1 = await httpclient.PostAsync("https://api.caremessages.example/WebServices-0.0.1-SNAPSHOT/api/CaregiverContactInformation/getCaregiverContactInformationByName", new StringContent(requestbody.ToString(), System.Text.Encoding.UTF8, mediaType));
                    // A non-success status jumps to the catch, where the alert depends on whether
                    // any agency exists.
                    response1.EnsureSuccessStatusCode();

                    var employee1 =
                JsonConvert.DeserializeObject<Res_CGModel>(await response1.Content.ReadAsStringAsync());
                    // Same drop-if-superseded check as the agency loader: the picker belongs to
                    // the most recent load.
                    if (loadId != listLoadId)
                    {
                        return;
                    }

                    var employeeResult = employee1.responseCode;

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CaregiverContactInformation/getCaregiverContactInformationByName", new Segment.Model.Properties()
                    {{
                            "User Email",Settings.Email  }
                        ,{"Response Message",employee1.responseMessage  }
                        ,{"Response Code", employee1.responseCode }
                    });
                    if (employeeResult.Equals("102"))
                    {
                        // Arrays are sized to the caregiver count, keeping entry i aligned with
                        // picker item i.
                        strClientId = new string[employee1.list.Length];
                        strCaregiverId = new string[employee1.list.Length];
                        strClientIdentifier = new string[employee1.list.Length];

                        foreach (CaregiverList dir in employee1.list)
                        {
                            thePicker.Items.Add(dir.lastName + ", " + dir.firstName);
                            if (!string.IsNullOrWhiteSpace(dir.uuid))
                            {
                                strClientId[index] = dir.uuid;
                            }
                            if (!string.IsNullOrWhiteSpace(dir.uuid))
                            {
                                strCaregiverId[index] = dir.uuid;
                            }
                            if (!string.IsNullOrWhiteSpace(dir.clientIdentifier))
                            {
                                strClientIdentifier[index] = dir.clientIdentifier;
                            }
                            index++;
                        }
                    }
                    else if (employeeResult.Equals("104"))
                    {
                        await DisplayAlert("Message", "Data not found", "Ok");
                    }

                    indicatorLayout.IsVisible = false;
                    actIndicator2.IsVisible = false;
                    actIndicator2.IsRunning = false;
                }

                // Runs for any response code. With no matching item, whatever SelectedItem does,
                // the picker is still locked and shown.
                if (!string.IsNullOrWhiteSpace(value))
                {

                    thePicker.SelectedItem = value;
                    thePicker.IsEnabled = false;
                    thePicker.IsVisible = true;
                }
            }
            catch (Exception expCGWS)
            {
                // The no-agency case gets its own alert. Any other failure hides the loading
                // overlay and shows a generic alert.
                if (SwitchAgency.agencyData.Count == 0)
                {
                    await DisplayAlert("Messages", "You are not connected to any agency, please send us a feedback from left menu", "Ok");

                    Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                    {
                        {"Exception Message",expCGWS.Message  }
                        ,{"Exception ", expCGWS.StackTrace }
                        ,{"Exception Line", "485" }
                    });
                    indicatorLayout.IsVisible = false;
                    actIndicator2.IsVisible = false;
                    actIndicator2.IsRunning = false;

                }
                else
                {
                    indicatorLayout.IsVisible = false;
                    actIndicator2.IsVisible = false;
                    actIndicator2.IsRunning = false;
                    await DisplayAlert("Messages", "Unable to load the caregiver list. Please try again.", "Ok");
                }

                // Runs after both branches, so the no-agency case reaches analytics twice, with
                // different "Exception Line" labels.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {{
                        "Exception Message",expCGWS.Message}
                    ,{"Exception ", expCGWS.StackTrace }
                    ,{"Exception Line", "428" }
                });
            }
        }

        /// <summary>
        /// Sends a new message to the picked entry through sendMessageByNotesApp as form-urlencoded
        /// content. Sender fields come from the current agency record in SwitchAgency.agencyData.
        /// Recipient fields come from strClientId and strClientIdentifier at the picker index. On
        /// "102", the fields are cleared and the page moves on. Any other code shows "Message not
        /// send." and clears the fields as well, so the user must retype.
        /// </summary>
        public async Task SendCaregiverMsg()
        {
            try
            {
                // SelectedIndex is -1 when nothing is chosen. Indexing the arrays with it then
                // throws, and the catch hides the loading overlay and tells the user the
                // message was not sent.
                int pickerIndex = thePicker.SelectedIndex;

                indicatorLayout.IsVisible = true;
                actIndicator2.IsVisible = true;
                actIndicator2.IsRunning = true;

                // A new array for each send, so an earlier send's attachment is not reused when
                // this upload fails.
                strImagePath = new string[1];
                try
                {
                    // Any upload exception is swallowed: both photo fields become empty, and the
                    // message is sent without a photo.
                    var fileName = await BlobTesting.Instance.UploadFileAsync(photoStream);

                    // The URL is the fixed media prefix plus the file name returned by the upload.
                    // The same value goes into both photo fields.
                    strImgPath = "https://mediastore.example/media/" + fileName;
                    strImagePath[0] = "https://mediastore.example/media/" + fileName;
                }
                catch (Exception)
                {
                    strImgPath = "";
                    strImagePath[0] = "";
                }

                using (var httpclient = new HttpClient())
                {
                    var formContent = new FormUrlEncodedContent(new[]
                                                                {
                                                                new KeyValuePair<string, string>("messageTitle", messageTitle.Text.ToString()),
                                                                new KeyValuePair<string, string>("message", messageDesc.Text.ToString()),
                                                                new KeyValuePair<string, string>("sessionId", Settings.SessionId),
                                                                new KeyValuePair<string, string>("patientId", strClientId[pickerIndex]),
                                                                 new KeyValuePair<string, string>("fromIdentifier", SwitchAgency.agencyData[Settings.indexOfClient].Identifier),
                                                                new KeyValuePair<string, string>("toIdentifier", strClientIdentifier[pickerIndex]),
                                                                new KeyValuePair<string, string>("sendBy", SwitchAgency.agencyData[Settings.indexOfClient].UUID),
                                                                 new KeyValuePair<string, string>("clientLocationId", SwitchAgency.agencyData[Settings.indexOfClient].agencyUUID),
                                                                new KeyValuePair<string, string>("photoUrl", strImgPath),
                                                                new KeyValuePair<string, string>("attachment", strImagePath[0]),

                                                                });

                    var response1 = await httpclient.PostAsync("https://api.caremessages.example/WebServices-0.0.1-SNAPSHOT/api/messages/sendMessageByNotesApp", formContent);
                    // A non-success status throws to the catch, which shows "Message not send."
                    // with no response to inspect.
                    response1.EnsureSuccessStatusCode();

                    var sendMsg = JsonConvert.DeserializeObject<JsonResponseComposeMsg>(await response1.Content
                        .ReadAsStringAsync());

                    // Read before the overlay is hidden, so a deserialization failure (a null
                    // sendMsg) lands in the catch with the overlay cleaned up there.
                    var sendMsgResult = sendMsg.ResponseCode;

                    indicatorLayout.IsVisible = false;
                    actIndicator2.IsVisible = false;
                    actIndicator2.IsRunning = false;

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS messages/sendMessageByNotesApp", new Segment.Model.Properties()
                    {{
                            "User Email", Settings.Email}
                        ,{"Response Message",sendMsg.ResponseMessage  }
                        ,{"Response Code",sendMsg.ResponseCode  }
                    });
                    if (sendMsgResult.Equals("102"))
                    {
                        await DisplayAlert("Message", "Message sent successfully", "Ok");

                        messageTitle.Text = "";
                        messageDesc.Text = "";
                        // An empty value1 means the new-message constructor was used. This branch
                        // needs the page's Parent to be a TabbedPage with at least two children;
                        // Children[1] is its second tab.
                        if (string.IsNullOrWhiteSpace(value1))
                        {
                            var tabbedPage = Parent as TabbedPage;
                            tabbedPage.CurrentPage = tabbedPage.Children[1];
                        }
                        else
                        {
                            // A reply returns to the previous page. PopAsync is not awaited.
                            Navigation.PopAsync();
                        }
                    }
                    else
                    {
                        indicatorLayout.IsVisible = false;
                        actIndicator2.IsRunning = false;
                        actIndicator2.IsVisible = false;
                        await DisplayAlert("Message", "Message not send.", "Ok");
                        // Clearing on failure matches the success path, so the form is empty
                        // either way once the alert is closed.
                        messageTitle.Text = "";
                        messageDesc.Text = "";
                    }
                }

            }
            catch (Exception e)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {{
                        "Exception Message",e.Message  }
                    ,{"Exception ", e.StackTrace }
                    ,{"Exception Line", "532" }
                });
                indicatorLayout.IsVisible = false;
                actIndicator2.IsVisible = false;
                actIndicator2.IsRunning = false;
                await DisplayAlert("Message", "Message not send.", "Ok");
            }
        }

        /// <summary>
        /// Sends a reply through sendMessageWithAttachment. fromIdentifier comes from
        /// SendMessages_Form.strToIdentifier at indexUser, and both sendBy and clientLocationId
        /// come from strAssessorUUID at indexUser. patientId and toIdentifier come from the arrays
        /// at the picker index, as filled by the list load the reply constructor started. Upload,
        /// response and navigation handling are the same as in SendCaregiverMsg.
        /// </summary>
        public async Task SendReplyAgencyMsg()
        {
            try
            {
                // With the picker locked on the preselected item, this is that item's position in
                // the loaded list. It is -1 if the preselected text matched no item.
                int pickerIndex = thePicker.SelectedIndex;

                indicatorLayout.IsVisible = true;
                actIndicator2.IsVisible = true;
                actIndicator2.IsRunning = true;

                // Rebuilt per send so a failed upload sends empty photo fields, not a previous
                // URL.
                strImagePath = new string[1];
                try
                {
                    var fileName = await BlobTesting.Instance.UploadFileAsync(photoStream);

                    strImgPath = "https://mediastore.example/media/" + fileName;
                    strImagePath[0] = "https://mediastore.example/media/" + fileName;
                }
                catch (Exception)
                {
                    strImgPath = "";
                    strImagePath[0] = "";
                }

                using (var httpclient = new HttpClient())
                {
                    var formContent = new FormUrlEncodedContent(new[]
                                                                {
                                                                new KeyValuePair<string, string>("messageTitle", messageTitle.Text),
                                    new KeyValuePair<string, string>("message", messageDesc.Text),
                                    new KeyValuePair<string, string>("sessionId", Settings.SessionId),
                                    new KeyValuePair<string, string>("patientId", strClientId[pickerIndex]),
                                    new KeyValuePair<string, string>("fromIdentifier", SendMessages_Form.strToIdentifier[indexUser]),
                                    new KeyValuePair<string, string>("toIdentifier", strClientIdentifier[pickerIndex]),
                                    new KeyValuePair<string, string>("sendBy", SendMessages_Form.strAssessorUUID[indexUser]),
                                    new KeyValuePair<string, string>("clientLocationId", SendMessages_Form.strAssessorUUID[indexUser]),
                                    new KeyValuePair<string, string>("photoUrl", strImgPath),
                                    new KeyValuePair<string, string>("attachment", strImagePath[0]),

                                                                });

                    // Same endpoint as SendAgencyMsg; the two differ only in where the sender
                    // fields come from.
                    var response1 = await httpclient.PostAsync("https://api.caremessages.example/WebServices-0.0.1-SNAPSHOT/api/messages/sendMessageWithAttachment", formContent);

                    response1.EnsureSuccessStatusCode();

                    var sendMsg = JsonConvert.DeserializeObject<JsonResponseComposeMsg>(await response1.Content
                        .ReadAsStringAsync());

                    var sendMsgResult = sendMsg.ResponseCode;

                    indicatorLayout.IsVisible = false;
                    actIndicator2.IsVisible = false;
                    actIndicator2.IsRunning = false;

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS messages/sendMessageWithAttachment", new Segment.Model.Properties()
                    {{
                            "User Email", Settings.Email}
                        ,{"Response Message",sendMsg.ResponseMessage  }
                        ,{"Response Code",sendMsg.ResponseCode  }
                    });

                    if (sendMsgResult.Equals("102"))
                    {
                        await DisplayAlert("Message", "Message sent successfully", "Ok");

                        messageTitle.Text = "";
                        messageDesc.Text = "";
                        // value1 is normally set on this path, so the pop branch is the usual one.
                        // The tab switch applies when an "Assessor" type reaches here with an
                        // empty value1.
                        if (string.IsNullOrWhiteSpace(value1))
                        {
                            var tabbedPage = Parent as TabbedPage;
                            tabbedPage.CurrentPage = tabbedPage.Children[1];
                        }
                        else
                        {
                            Navigation.PopAsync();
                        }
                    }
                    else
                    {
                        indicatorLayout.IsVisible = false;
                        actIndicator2.IsRunning = false;
                        actIndicator2.IsVisible = false;
                        await DisplayAlert("Message", "Message not send.", "Ok");
                        messageTitle.Text = "";
                        messageDesc.Text = "";
                    }
                }

            }
            catch (Exception e)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {{
                        "Exception Message",e.Message}
                    ,{"Exception ", e.StackTrace }
                    ,{"Exception Line", "532" }
                });
                indicatorLayout.IsVisible = false;
                actIndicator2.IsVisible = false;
                actIndicator2.IsRunning = false;
                await DisplayAlert("Message", "Message not send.", "Ok");
            }
        }

        /// <summary>
        /// Sends a new agency message through sendMessageWithAttachment, with every identifier
        /// taken from the arrays at the picker index. fromIdentifier comes from strCgIdentifier,
        /// and sendBy and clientLocationId both come from strCaregiverId. The agency loader fills
        /// these from employeeIdentifier and employeeUid, so this send relies on an agency list
        /// being the latest successful load. Upload, response and navigation handling follow
        /// SendCaregiverMsg.
        /// </summary>
        public async Task SendAgencyMsg()
        {
            try
            {
                // Indexing the arrays with -1, when nothing is picked, throws inside the
                // form-content construction, and the catch reports "Message not send."
                int pickerIndex = thePicker.SelectedIndex;

                indicatorLayout.IsVisible = true;
                actIndicator2.IsVisible = true;
                actIndicator2.IsRunning = true;

                strImagePath = new string[1];
                try
                {
                    // Same swallowed-upload rule as the other send methods: any failure sends
                    // empty photo fields.
                    var fileName = await BlobTesting.Instance.UploadFileAsync(photoStream);

                    strImgPath = "https://mediastore.example/media/" + fileName;
                    strImagePath[0] = "https://mediastore.example/media/" + fileName;
                }
                catch (Exception)
                {
                    strImgPath = "";
                    strImagePath[0] = "";
                }

                using (var httpclient = new HttpClient())
                {
                    var formContent = new FormUrlEncodedContent(new[]
                                                                {
                                                                new KeyValuePair<string, string>("messageTitle", messageTitle.Text),
                                    new KeyValuePair<string, string>("message", messageDesc.Text),
                                    new KeyValuePair<string, string>("sessionId", Settings.SessionId),
                                    new KeyValuePair<string, string>("patientId", strClientId[pickerIndex]),
                                    new KeyValuePair<string, string>("fromIdentifier", strCgIdentifier[pickerIndex]),
                                    new KeyValuePair<string, string>("toIdentifier", strClientIdentifier[pickerIndex]),
                                    new KeyValuePair<string, string>("sendBy", strCaregiverId[pickerIndex]),
                                    new KeyValuePair<string, string>("clientLocationId", strCaregiverId[pickerIndex]),
                                    new KeyValuePair<string, string>("photoUrl", strImgPath),
                                    new KeyValuePair<string, string>("attachment", strImagePath[0]),

                                                                });

                    var response1 = await httpclient.PostAsync("https://api.caremessages.example/WebServices-0.0.1-SNAPSHOT/api/messages/sendMessageWithAttachment", formContent);

                    response1.EnsureSuccessStatusCode();

                    var sendMsg = JsonConvert.DeserializeObject<JsonResponseComposeMsg>(await response1.Content
                        .ReadAsStringAsync());

                    var sendMsgResult = sendMsg.ResponseCode;

                    indicatorLayout.IsVisible = false;
                    actIndicator2.IsVisible = false;
                    actIndicator2.IsRunning = false;

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS messages/sendMessageWithAttachment", new Segment.Model.Properties()
                    {{
                            "User Email", Settings.Email}
                        ,{"Response Message",sendMsg.ResponseMessage  }
                        ,{"Response Code",sendMsg.ResponseCode  }
                    });
                    

                    // Success with an empty value1 switches the parent TabbedPage to its second
                    // tab, as in the other send methods.
                    if (sendMsgResult.Equals("102"))
                    {
                        await DisplayAlert("Message", "Message sent successfully", "Ok");

                        messageTitle.Text = "";
                        messageDesc.Text = "";
                        if (string.IsNullOrWhiteSpace(value1))
                        {
                            var tabbedPage = Parent as TabbedPage;
                            tabbedPage.CurrentPage = tabbedPage.Children[1];
                        }
                        else
                        {
                            Navigation.PopAsync();
                        }
                    }
                    else
                    {
                        indicatorLayout.IsVisible = false;
                        actIndicator2.IsRunning = false;
                        actIndicator2.IsVisible = false;
                        await DisplayAlert("Message", "Message not send.", "Ok");
                        messageTitle.Text = "";
                        messageDesc.Text = "";
                    }
                }

            }
            catch (Exception e)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {{
                        "Exception Message",e.Message  }
                    ,{"Exception ", e.StackTrace }
                    ,{"Exception Line", "532" }
                });
                indicatorLayout.IsVisible = false;
                actIndicator2.IsVisible = false;
                actIndicator2.IsRunning = false;
                await DisplayAlert("Message", "Message not send.", "Ok");
            }
        }

        /// <summary>
        /// Photo button. An action sheet is shown on the main thread. Gallery or camera is then
        /// started through the platform ImagePicker dependency: Android gets a file name from
        /// SetImageFileName, and iOS uses the BringUp methods. The chosen image comes back later as
        /// an "ImageSelected" message whose sender is the image's byte array.
        /// </summary>
        private async void CameraButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // BeginInvokeOnMainThread returns at once, so the subscription below is registered
                // before the user picks anything.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var action =
                        await DisplayActionSheet("Add Photo", "Cancel", null, "Choose Existing", "Take Photo");
                    // The pressed button's text is compared with AppResources strings. A branch
                    // runs only when the resource text equals the literal sheet label; "Cancel" or
                    // a dismissal matches neither.
                    if (action == AppResources.imageupload_gallery)
                    {
                        if (Device.RuntimePlatform == "Android")
                        {
                            var newfilename = SetImageFileName();
                            DependencyService.Get<ImagePicker>().LaunchGallery(QualaVio.Utils.FileFormat_Enum.JPEG, newfilename);
                        }
                        else if (Device.RuntimePlatform == "iOS")
                        {
                            DependencyService.Get<ImagePicker>().BringUpPhotoGallery();
                        }
                    }
                    else if (action == AppResources.imageupload_camera)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (Device.RuntimePlatform == "Android")
                            {
                                var newfilename1 = SetImageFileName();
                                DependencyService.Get<ImagePicker>().LaunchCamera(QualaVio.Utils.FileFormat_Enum.JPEG, newfilename1);
                            }
                            else if (Device.RuntimePlatform == "iOS")
                            {
                                DependencyService.Get<ImagePicker>().BringUpCamera();
                            }
                        });
                    }
                });

                // Registered on every click of the photo button, with this page as the subscriber.
                MessagingCenter.Subscribe<byte[]>(this, "ImageSelected", (args) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Two MemoryStreams over the same bytes: one is kept for the upload, and
                        // the preview gets a fresh one on each FromStream call. Reading for
                        // display therefore never moves the upload stream's position.
                        photoStream = new MemoryStream(args);
                        PhotoImage.Source = ImageSource.FromStream(() => new MemoryStream(args));
                    });
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the name for the next saved image and records it in App.ImageIdToSave. On
        /// Android, the given name is used, or App.DefaultImageId when none is given. On other
        /// platforms, the given name is stored and returned; with no name, null is returned and
        /// ImageIdToSave is left unchanged. This page calls it with no argument and only on
        /// Android, so it gets DefaultImageId.
        /// </summary>
        public static string SetImageFileName(string fileName = null)
        {
            // image taking on Android
            if (Device.RuntimePlatform == "Android")
            {
                if (fileName != null)
                {
                    App.ImageIdToSave = fileName;
                }
                else
                {
                    App.ImageIdToSave = App.DefaultImageId;
                }

                return App.ImageIdToSave;
            }

            // image taking on iOS
            else
            {
                if (fileName != null)
                {
                    App.ImageIdToSave = fileName;
                    return fileName;
                }

                return null;
            }
        }

        /// <summary>
        /// Response shape for both send endpoints. Only ResponseCode and ResponseMessage are read
        /// here; "102" means the message was sent.
        /// </summary>
        private class JsonResponseComposeMsg
        {
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public string EmployeeUniqueId { get; set; }
        }


        /// <summary>
        /// Response shape for the agency list. On "102", employeeList.Length is read to size the
        /// arrays, so the list must be present whenever that code is returned.
        /// </summary>
        private class JsonResponseAgencyData
        {
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public Agencylist[] employeeList { get; set; }
        }
    }
}
