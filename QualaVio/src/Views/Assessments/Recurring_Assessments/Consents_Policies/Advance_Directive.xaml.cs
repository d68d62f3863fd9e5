/*
 * Shows a form that loads one client's advance directive answers from a web service, lets the
 * nurse edit them, and posts them back. The constructor starts ServiceCallGetData, which fills the
 * string fields and the document list and then calls createUI. createUI builds every section into
 * the single-column grid root, one Auto row per section, using the shared row counter i.
 * ServiceSaveData reads the current selections back from the grids, the checkbox stack and the
 * editors that createUI stored in fields, so saving only works after createUI has run. On a
 * successful save it also adds a checked-tab entry for the appointment to a shared list and stores
 * that list locally.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Consents_Policies
{
    public partial class Advance_Directive : ContentPage
    {
        /// <summary>
        /// Radio grid for the client's statement; createUI builds it and ServiceSaveData reads its
        /// selection.
        /// </summary>
        Grid gridClientInfo;
        string strClientInfo = "";
        Grid gridCopyDirective;
        Grid gridDNR1, gridDNR2;
        /// <summary>
        /// ServiceCallGetData fills these from the saved record and createUI uses them as initial
        /// selections and editor text. On save, the four radio values are overwritten with the
        /// current selections before they are sent.
        /// </summary>
        string strCopyDirective = "", strLocation = "", strNotes = "", strDNR1 = "", strDNR2 = "";
        StackLayout stackDocuments;
        /// <summary>
        /// During each network call this spinner replaces the whole page content, and root is put
        /// back afterwards.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        /// <summary>
        /// One recognizer is shared by every document checkbox row, so its handler works out the
        /// row from the sender.
        /// </summary>
        TapGestureRecognizer checkBoxBtn = new TapGestureRecognizer();
        TapGestureRecognizer radioBtn = new TapGestureRecognizer();
        /// <summary>
        /// The same helper both builds the radio grids in createUI and reads their selections in
        /// ServiceSaveData.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// The same helper builds the document checkbox stack and later returns its checked labels
        /// for saving.
        /// </summary>
        CheckboxGroup checkbox = new CheckboxGroup();
        AddElements addElements = new AddElements();
        Button buttonSave;
        /// <summary>
        /// Shared by all four radio groups; the handler tells the groups apart by the parent grid's
        /// ClassId.
        /// </summary>
        TapGestureRecognizer tappedRadio;
        /// <summary>
        /// Holds the option texts for whichever radio group createUI is building at the moment.
        /// </summary>
        List<string> strRadioList = new List<string>();
        /// <summary>
        /// Holds the DNR question; it stays hidden until the DNR box is checked or a saved DNR
        /// answer exists.
        /// </summary>
        StackLayout stackDNRQ = new StackLayout { Orientation = StackOrientation.Vertical, Margin = new Thickness(20, 10, 20, 0), IsVisible = false };
        /// <summary>
        /// Holds the follow-up DNR copy question; it is shown when the first DNR answer is "Yes" or
        /// a saved follow-up answer exists. ServiceSaveData only sends this answer while it is
        /// visible.
        /// </summary>
        StackLayout stackDNRQ2 = new StackLayout { Orientation = StackOrientation.Vertical, Margin = new Thickness(20, 10, 20, 0), IsVisible = false };
        /// <summary>
        /// Every section is added to this grid as a new row in column 0, and the grid is the
        /// content of the page's ScrollView.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        StackLayout stackChild = new StackLayout();
        /// <summary>
        /// Index of the next free row in root; each placement increments it, so sections appear in
        /// the order they are added.
        /// </summary>
        int i = 0;
        StackLayout stackChild1 = new StackLayout { Orientation = StackOrientation.Vertical };
        StackLayout stackChild2 = new StackLayout { Orientation = StackOrientation.Vertical };
        /// <summary>
        /// Location editor; it is prefilled with strLocation and its text is sent as
        /// locationOfDocument.
        /// </summary>
        Editor editorLocation = new Editor { HorizontalOptions = LayoutOptions.FillAndExpand, 
            Margin = new Thickness(10, 0, 10, 0), Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges,  
            BackgroundColor = Color.Transparent, HeightRequest = 100, TextColor = Color.Black};

        /// <summary>
        /// Notes editor; it is prefilled with strNotes and its text is sent as notes.
        /// </summary>
        Editor editor = new Editor { Margin = new Thickness(10, 0, 10, 0),  BackgroundColor = Color.Transparent,
            HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.FillAndExpand,  HeightRequest = 100, TextColor = Color.Black};

        /// <summary>
        /// Index into the parallel Date_Shifts arrays, used for both the client UUID and the
        /// appointment id.
        /// </summary>
        int clientIndex;
        DBConnection dBConnection;

        /// <summary>
        /// The load call is not awaited, so the constructor returns at once and the form appears
        /// when the response or the failure arrives.
        /// </summary>
        public Advance_Directive(int clientIndex)
        {
            this.clientIndex = clientIndex;

            InitializeComponent();

            tappedRadio = new TapGestureRecognizer();
            tappedRadio.Tapped += TappedRadio_Tapped;

            checkBoxBtn.Tapped += CheckBoxBtn_Tapped;

            // Records an analytics screen view for this page, keyed by the stored phone number.
            Analytics.Client.Screen(Settings.MobilePhone, "Advance Directives Screen", new Properties { {"type", "QualaVio App" } });

            dBConnection = DBConnection.DefaultManager;

            ServiceCallGetData();
        }

        public void ButtonSave_Clicked(object sender, EventArgs e)
        {
            // The save is not awaited; ServiceSaveData handles its own failures, tracks them and
            // shows an alert.
            ServiceSaveData();
        }

        public async Task ServiceSaveData()
        {
            // The form is swapped for the spinner; both the success path and the catch put root
            // back inside a new ScrollView.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
                Req_Consents_AdvDirective dataJson = new Req_Consents_AdvDirective();
                // An index outside the Date_Shifts array throws here, and the outer catch then
                // shows "Data not saved".
                dataJson.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                // If the "nurseId" property is missing, the dictionary lookup throws and the save
                // goes to the outer catch.
                dataJson.nurseUUID = Application.Current.Properties["nurseId"].ToString();

                try
                {
                    dataJson.locationOfDocument = editorLocation.Text;
                }
                catch (Exception)
                {
                    dataJson.locationOfDocument = null;
                }

                try
                {
                    dataJson.notes = editor.Text;
                }
                catch (Exception)
                { }

                // Reads each grid's current choice; both DNR grids are read even while their
                // stacks are hidden.
                strClientInfo = await radioGroup.GetSelectedValue(gridClientInfo);
                strCopyDirective = await radioGroup.GetSelectedValue(gridCopyDirective);
                strDNR1 = await radioGroup.GetSelectedValue(gridDNR1);
                strDNR2 = await radioGroup.GetSelectedValue(gridDNR2);

                // A blank selection leaves the request property unset instead of sending an empty
                // string.
                if (!string.IsNullOrWhiteSpace(strClientInfo))
                    dataJson.answerForAdvanceDirective = strClientInfo;

                if (!string.IsNullOrWhiteSpace(strCopyDirective))
                    dataJson.didClientGiveCopy = strCopyDirective;

                if (!string.IsNullOrWhiteSpace(strDNR1))
                    dataJson.hospiceAgency = strDNR1;

                // Checking visibility drops a stale follow-up answer once the DNR question is
                // deselected or answered "No". hospiceAgency is sent whether or not stackDNRQ is
                // visible.
                if (stackDNRQ2.IsVisible && !string.IsNullOrWhiteSpace(strDNR2))
                    dataJson.copyOfDNR = strDNR2;

                List<string> list1 = new List<string>();
                // Each checked document label becomes one docList entry, in the order the helper
                // returns them.
                list1 = await checkbox.GetVerticalSelectedValue(stackDocuments);

                for (int i = 0; i < list1.Count; i++)
                {
                    AddAdvDirectiveList list = new AddAdvDirectiveList();
                    list.docType = list1[i];

                    dataJson.docList.Add(list);
                }

                using (var client = new HttpClient())
                {
                    var content = "application/json";
                    var url = "";

                    url = "https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/ConsentsWS/addAdvanceDirectiveInformation";

                    // The request object is serialized with Json.NET and posted as a UTF-8 JSON
                    // body.
                    var response = await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, content));
                    var requareJson = JObject.Parse(JsonConvert.SerializeObject(dataJson));

                    // A non-success HTTP status throws here, so the reply is not parsed and the
                    // outer catch reports the failure.
                    response.EnsureSuccessStatusCode();

                    // Only responseCode and responseMessage of the reply are used below.
                    Response_Status responses = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());

                    string apiResponse = responses.responseCode;

                    // The form is restored before the alert so it sits behind the message.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    this.Content = new ScrollView { Content = root };

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS ConsentsWS/addAdvanceDirectiveInformation", new Properties
                            {
                                {"User Email", Settings.Email},
                                {"Response Code", responses.responseCode },
                                { "Response Message",responses.responseMessage}
                            });

                    // Only the code "102" leads to the success alert and tab bookkeeping; any
                    // other code shows "Data not saved" without throwing.
                    if (apiResponse.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");

                        try
                        {
                            // The shared consent counter goes up once per successful save and is
                            // stored in the entry as examTabCount.
                            RecurringAssessment_Home.ConsentsCount++;

                            CheckTabsModel list = new CheckTabsModel();

                            AddCheckTabs addCheck = new AddCheckTabs();
                            addCheck.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            addCheck.isTabChecked = true;
                            addCheck.examTabCount = RecurringAssessment_Home.ConsentsCount;
                            // "Consent_Directive" is the tab name used both in this entry and in
                            // the local table row.
                            addCheck.tabName = "Consent_Directive";

                            list.DataList.Add(addCheck);
                            // The entry is appended to the static list of all tabs, and the whole
                            // list is stored in the row below, so each successful save adds one
                            // more entry.
                            AssessmentsView.AllTabsList.Add(addCheck);

                            CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table
                            {
                                TabName = "Consent_Directive",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };

                            // Any failure in this block is swallowed after the success alert, so
                            // the user is not told if the local record fails.
                            await dBConnection.AddCheckedTabs(checkedTabs_Table);
                        }
                        catch (Exception) { }
                    }
                    else
                        await DisplayAlert("Message", "Data not saved", "Ok");
                }
            }
            catch (Exception e1)
            {
                // Any failure in building the request, posting it or parsing the reply ends here.
                // It is tracked, the form is shown again and an alert is shown.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS ConsentsWS/addAdvanceDirectiveInformation", new Properties
                            {
                                {"User Email", Settings.Email},
                                {"Exception ", e1.StackTrace },
                                {"Exception Message", e1.Message}
                            });

                indicator.IsVisible = false;
                indicator.IsRunning = false;
                this.Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }

        /// <summary>
        /// Adds one Auto row to root, puts both views in a padded StackLayout inside a borderless,
        /// transparent Frame, and places the frame at row i before advancing i. For example, the
        /// first call places its frame at row 0 and leaves i at 1. Both arguments are cast to View,
        /// so passing anything else throws InvalidCastException.
        /// </summary>
        public Frame createLayout(object child1, object child2)
        {
            root.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            Frame frameVendor = new Frame
            {
                HasShadow = false,
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                CornerRadius = 0,
                Padding = 0
            };

            StackLayout stackForChildren = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20, 10, 20, 0)
            };

            stackForChildren.Children.Add((View)child1);
            stackForChildren.Children.Add((View)child2);

            frameVendor.Content = stackForChildren;

            root.Children.Add(frameVendor, 0, i);

            i++;

            return frameVendor;
        }

        /// <summary>
        /// The sender is the tapped option row, and its parent grid holds every option row of that
        /// group. Tapping an option that is already selected clears it, so a group can end up with
        /// no answer; otherwise the tapped option becomes the only selected one. The selection is
        /// kept only in the image sources, which the helper reads back on save.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout stackLayout = (StackLayout)sender;

            Grid stackParrent = (Grid)stackLayout.Parent;

            // The tapped row's position picks which row gets the checked image in the loop below.
            int position = stackParrent.Children.IndexOf(stackLayout);

            var RadioButtonImg = (Image)stackLayout.Children[0];
            var RadioText = (Label)stackLayout.Children[1];

            // A file image source prints as "File: " followed by the file name, so the selected
            // state is detected from that text.
            if (RadioButtonImg.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                RadioButtonImg.Source = "NU_radio_unchecked.png";

                // Clearing any DNR1 option hides the follow-up question, and ServiceSaveData then
                // stops sending its answer.
                if (stackParrent.ClassId.Equals("DNR1"))
                {
                    stackDNRQ2.IsVisible = false;
                }
            }
            else
            {
                // Each pass uses the tapped row's label, not the current row's, so the follow-up
                // visibility ends up depending only on whether the tapped option reads "Yes".
                for (int i = 0; i < stackParrent.Children.Count; i++)
                {
                    StackLayout stackItem = (StackLayout)stackParrent.Children[i];
                    var img = (Image)stackItem.Children[0];

                    if (i == position)
                    {
                        img.Source = "NU_checked_radio.png";

                        if (stackParrent.ClassId.Equals("DNR1"))
                        {
                            if (RadioText.Text.Equals("Yes"))
                            {
                                stackDNRQ2.IsVisible = true;
                            }
                            else
                            {
                                stackDNRQ2.IsVisible = false;
                            }
                        }
                    }
                    else
                    {
                        img.Source = "NU_radio_unchecked.png";

                        if (stackParrent.ClassId.Equals("DNR1"))
                        {
                            if (RadioText.Text.Equals("Yes"))
                            {
                                stackDNRQ2.IsVisible = true;
                            }
                            else
                            {
                                stackDNRQ2.IsVisible = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles one checkbox row between its checked and unchecked images, and checking or
        /// unchecking "DNR" shows or hides the first DNR question. Any exception, such as a row
        /// whose first two children are not an Image and a Label, is ignored.
        /// </summary>
        private void CheckBoxBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stackLayout = (StackLayout)sender;

                var imgCheckbox = (Image)stackLayout.Children[0];
                var labelText = (Label)stackLayout.Children[1];

                // Only these two exact source strings are handled; a row with any other source is
                // left unchanged.
                if (imgCheckbox.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    imgCheckbox.Source = "NU_check_box_Checked.png";

                    if (labelText.Text.Equals("DNR"))
                    {
                        stackDNRQ.IsVisible = true;
                    }
                }
                else if (imgCheckbox.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    imgCheckbox.Source = "NU_check_box_Unchecked.png";

                    if (labelText.Text.Equals("DNR"))
                    {
                        stackDNRQ.IsVisible = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a StackLayout tagged with id, with one horizontal row per option in list order:
        /// an unchecked radio image, then the label, with the given recognizer on the row. Both
        /// branches of the parity test add the row, so each option gets its own line.
        /// </summary>
        public StackLayout createRadioGroup(List<string> list,
                               TapGestureRecognizer radioBtn, string id)
        {
            StackLayout stack_Radio_Buttons = new StackLayout();
            stack_Radio_Buttons.ClassId = id;

            int height = 0;

            for (int i = 0; i < list.Count; i++)
            {
                StackLayout stackVertical = new StackLayout { Orientation = StackOrientation.Horizontal };

                Label labelRadio = addElements.addLabels(list[i], "#000000", 10);
                labelRadio.VerticalTextAlignment = TextAlignment.Center;

                Image image2 = new Image
                {
                    Source = "NU_radio_unchecked.png",
                    WidthRequest = 20,
                    HeightRequest = 20
                };

                stackVertical.Children.Add(image2);
                stackVertical.GestureRecognizers.Add(radioBtn);
                stackVertical.Children.Add(labelRadio);

                if ((i % 2) == 0)
                    stack_Radio_Buttons.Children.Add(stackVertical);
                else
                {
                    stack_Radio_Buttons.Children.Add(stackVertical);
                    height++;
                }
            }

            return stack_Radio_Buttons;
        }

        /// <summary>
        /// If the request fails or returns a non-success status, the form is built with no saved
        /// answers.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            // Posts the client UUID and waits for the reply; the saved answers are loaded into the
            // fields before createUI builds the form from them.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            List<string> documentsList = new List<string>();

            using (var client = new HttpClient())
            {
                var content = "application/json";
                var url = "https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/ConsentsWS/getAdvanceDirectiveInformation";

                JObject jObject = new JObject();
                // The request body is a single JSON object with the "careClientUUID" property.
                jObject.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);

                HttpResponseMessage response;

                try
                {
                    response = await client.PostAsync(url, new StringContent(jObject.ToString(), Encoding.UTF8, content));

                    response.EnsureSuccessStatusCode();
                }
                catch (Exception)
                {
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    createUI(documentsList);
                    return;
                }

                Response_Consent_AdvDirective responses = JsonConvert.DeserializeObject<Response_Consent_AdvDirective>(await response.Content.ReadAsStringAsync());

                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // root is shown now, even while still empty, and createUI sets the content again
                // once every section is added.
                this.Content = new ScrollView { Content = root };

                Analytics.Client.Track(Settings.MobilePhone, "Response of WS ConsentsWS/getAdvanceDirectiveInformation", new Properties
                            {
                                {"User Email", Settings.Email},
                                {"Response Code", responses.responseCode },
                                { "Response Message", responses.responseMessage}
                            });

                // With any code other than "102", the fields keep their empty defaults and
                // documentsList stays empty, so the form opens blank.
                if (responses.responseCode.Equals("102"))
                {
                    foreach (var itemResult in responses.list)
                    {
                        // Each record clears and refills the list and overwrites the fields, so
                        // when several records come back only the last one is shown. For example,
                        // with two records only the second record's documents and answers are
                        // used.
                        documentsList.Clear();

                        foreach (var item in itemResult.docList)
                        {
                            documentsList.Add(item.docType);
                        }

                        strCopyDirective = itemResult.didClientGiveCopy;
                        strClientInfo = itemResult.answerForAdvanceDirective;
                        strNotes = itemResult.notes;
                        strLocation = itemResult.locationOfDocument;
                        strDNR1 = itemResult.hospiceAgency;
                        strDNR2 = itemResult.copyOfDNR;
                    }
                }

                createUI(documentsList);
            }
        }

        /// <summary>
        /// Builds every section in order: the client statement, the copy question, the document
        /// checkboxes, the two DNR questions, location, notes, the past-notes link and the Save
        /// button. It appends to root, to strRadioList and to the section stacks, so it is meant to
        /// run once per page instance.
        /// </summary>
        private void createUI(List<string> documentsList)
        {
            var label = addElements.addLabels("Payer Source", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            stackChild.Children.Add(label);

            // This row is added before any child is placed; the first createLayout call adds its
            // own row as well.
            root.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            label = addElements.addLabels("This information applies to Medicaid clients only. Skip this form if client is Private Pay.", "#000000", 10);
            stackChild.Children.Add(label);


            label = addElements.addLabels("Advance Directives are written documents in indicating a client's wishes for healthcare action in the event of incapacitation." +
            "These are legal documents and should be notarized.", "#000000", 10);
            stackChild.Children.Add(label);

            label = addElements.addLabels("Read each statement below to client and indicate the most appropriate answer.", "#000000", 10);
            stackChild.Children.Add(label);

            strRadioList.Add("I have executed an Advance Directive and will provide Home Care agency with a copy.");
            strRadioList.Add("I decline to give Home Care agency a copy of my Advance Directive.");
            strRadioList.Add("I do not have an Advance Directive and do not wish to discuss the matter further.");
            strRadioList.Add("I do not have an Advance Directive but would like more information.");

            // Holds at most one preselected answer for the group being built; it is cleared before
            // each new group.
            List<string> strings = new List<string>();

            // A blank saved answer gives an empty list, so no option starts selected.
            if (!string.IsNullOrWhiteSpace(strClientInfo))
                strings.Add(strClientInfo);

            gridClientInfo = radioGroup.createRadioGroupVertical(strRadioList, strings, tappedRadio, "clientInfo");
            createLayout(stackChild, gridClientInfo);

            label = addElements.addLabels("Did client give a copy of the Advance Directive?", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            strRadioList = new List<string>();
            strRadioList.Add("Yes");
            strRadioList.Add("No");

            strings.Clear();

            if (!string.IsNullOrWhiteSpace(strCopyDirective))
                strings.Add(strCopyDirective);

            gridCopyDirective = radioGroup.createRadioGroupVertical(strRadioList, strings, tappedRadio, "copyDirective");
            createLayout(label, gridCopyDirective);

            label = addElements.addLabels("Healthcare Documents in the Home", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            stackChild2.Children.Add(label);

            label = addElements.addLabels("If client has any of these documents, place a checkmark next to the name.", "#000000", 10);
            stackChild2.Children.Add(label);

            List<string> listDocuments = new List<string>();
            listDocuments.Add("Living Will");
            listDocuments.Add("DNR");
            listDocuments.Add("Hospice");
            listDocuments.Add("Advance Directive");
            listDocuments.Add("No Healthcare Documents");

            // Each entry is passed as "label,state" for the checkbox helper. With no saved
            // documents all five get ",Unchecked". Otherwise each label is matched exactly against
            // the saved docTypes; for example, a saved list of just "DNR" gives "DNR,Checked" and,
            // for the rest, entries such as "Living Will,UnChecked".
            if (documentsList.Count == 0)
            {
                listDocuments.Clear();
                listDocuments.Add("Living Will,Unchecked");
                listDocuments.Add("DNR,Unchecked");
                listDocuments.Add("Hospice,Unchecked");
                listDocuments.Add("Advance Directive,Unchecked");
                listDocuments.Add("No Healthcare Documents,Unchecked");

                documentsList = listDocuments;
            }
            else
            {
                for (int i = 0; i < listDocuments.Count; i++)
                {
                    if (documentsList.IndexOf(listDocuments[i]) < 0)
                    {
                        var item = listDocuments[i];
                        // Removing and inserting at the same index keeps the order and the Count,
                        // so the loop index stays valid.
                        listDocuments.RemoveAt(i);
                        listDocuments.Insert(i, item + ",UnChecked");
                    }
                    else
                    {
                        var item = listDocuments[i];
                        listDocuments.RemoveAt(i);
                        listDocuments.Insert(i, item + ",Checked");
                    }
                }

                documentsList = listDocuments;
            }

            stackDocuments = checkbox.createCheckboxGroupOne(
            documentsList, checkBoxBtn, "Reviews");
            createLayout(stackChild2, stackDocuments);

            label = addElements.addLabels("Does this client have a DNR, including a DNR order through a hospice agency?", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            stackDNRQ.Children.Add(label);

            strRadioList.Clear();
            strRadioList.Add("Yes");
            strRadioList.Add("No");

            strings.Clear();

            // A saved DNR answer shows the question even when the DNR box starts unchecked.
            if (!string.IsNullOrWhiteSpace(strDNR1))
            {
                strings.Add(strDNR1);
                stackDNRQ.IsVisible = true;
            }

            gridDNR1 = radioGroup.createRadioGroupVertical(strRadioList, strings, tappedRadio, "DNR1");
            stackDNRQ.Children.Add(gridDNR1);

            // The DNR stacks are placed straight into root rather than through createLayout; their
            // own margins give the inset, and they take a row even while hidden.
            root.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            root.Children.Add(stackDNRQ, 0, i);
            i++;

            label = addElements.addLabels("If yes, did nurse leave the assessment with a copy of this DNR?", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            stackDNRQ2.Children.Add(label);

            strRadioList.Clear();
            strRadioList.Add("Yes");
            strRadioList.Add("No");

            strings.Clear();

            // A saved follow-up answer shows the follow-up question whatever the first DNR answer
            // is.
            if (!string.IsNullOrWhiteSpace(strDNR2))
            {
                strings.Add(strDNR2);
                stackDNRQ2.IsVisible = true;
            }

            gridDNR2 = radioGroup.createRadioGroupVertical(strRadioList, strings, tappedRadio, "DNR2");
            stackDNRQ2.Children.Add(gridDNR2);

            label = addElements.addLabels("**Note: Inform client that if a copy of the DNR is not given, caregivers will provide CPR until a clear copy of the DNR order is received on put on client's file.", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            stackDNRQ2.Children.Add(label);

            root.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            root.Children.Add(stackDNRQ2, 0, i);
            i++;

            Frame frameVendor = new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                BorderColor = Color.Transparent,
                Padding = 0
            };

            label = addElements.addLabels("Location of above documents ", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            // The editors start with the loaded text, and ServiceSaveData reads their current text
            // back.
            editorLocation.Text = strLocation;
            frameVendor.Content = editorLocation;
            createLayout(label, frameVendor);



            Frame frameNotes = new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                BorderColor = Color.Transparent,
                Padding = 0
            };

            label = addElements.addLabels("Notes", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            editor.Text = strNotes;
            frameNotes.Content = editor;
            createLayout(label, frameNotes);

            // Tapping this label opens the notes history through TapGestureNotes_Tapped.
            Label labelPastNotes = addElements.addLabels("View Past Notes", "#000000", 10);
            labelPastNotes.FontSize = labelPastNotes.FontSize + 3;
            labelPastNotes.TextDecorations = TextDecorations.Underline;
            labelPastNotes.FontAttributes = FontAttributes.Italic;
            labelPastNotes.Margin = new Thickness(20, 10, 20, 0);

            root.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            root.Children.Add(labelPastNotes, 0, i);
            i++;

            var tap = new TapGestureRecognizer();
            tap.Tapped += TapGestureNotes_Tapped;
            labelPastNotes.GestureRecognizers.Add(tap);

            // Tablets get a larger font and a taller button; both variants are wired to the same
            // save handler.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                buttonSave = addElements.addButtons("Save", "#000000", 25);
                buttonSave.BackgroundColor = Color.FromHex("#FF5A09");
                buttonSave.FontAttributes = FontAttributes.Bold;
                buttonSave.VerticalOptions = LayoutOptions.EndAndExpand;
                buttonSave.Margin = new Thickness(20, 20, 20, 20);
                buttonSave.Clicked += ButtonSave_Clicked;
                buttonSave.HeightRequest = 60;
            }
            else
            {
                buttonSave = addElements.addButtons("Save", "#000000", 20);
                buttonSave.BackgroundColor = Color.FromHex("#FF5A09");
                buttonSave.FontAttributes = FontAttributes.Bold;
                buttonSave.VerticalOptions = LayoutOptions.EndAndExpand;
                buttonSave.Margin = new Thickness(20, 20, 20, 20);
                buttonSave.Clicked += ButtonSave_Clicked;
                buttonSave.HeightRequest = 40;
            }

            // The Save button takes the last row, after all the sections.
            root.Children.Add(buttonSave, 0, i);

            i++;

            this.Content = new ScrollView { Content = root };
        }

        /// <summary>
        /// Tracks the tap, awaits GetNotesHistory for "advance_directive", and only then pushes
        /// ViewPastNotes for the same client. If either step throws, the exception is tracked and
        /// no page is pushed.
        /// </summary>
        private async void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Advance Directive Past Notes", new Properties {
                    {"User Email", Settings.Email },
                });

                NurseNotes_History nurseNotes_History = new NurseNotes_History(clientIndex, "advance_directive");
                await nurseNotes_History.GetNotesHistory("advance_directive");
                await Navigation.PushAsync(new ViewPastNotes(clientIndex));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties {
                    {"User Email", Settings.Email },
                    {"Exception ", ex.StackTrace},
                    {"Exception Message ", ex.Message},
                    {"Exception Class", "Advance_Directive/TapGestureNotes_Tapped"}
                });
            }
        }
    }
}
