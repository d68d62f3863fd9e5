/*
 * Loads the agency's pharmacy list and the client's saved medication and pharmacy details from web
 * services, then builds a form into the shared root grid for picking pharmacies and answering
 * medication questions. Each appearance of the page runs GetAllPharmacies, which fills
 * AllPharmacyList and then calls ServiceCallGetData. That method draws the cards for already
 * linked pharmacies and then calls createUI for the question sections and the Save button. The
 * combo box choices come from AllFilteredPharmacyList and the save request takes its pharmacy list
 * from reqPharmacyData. The selection and delete handlers keep both lists in step as cards are
 * added and removed. ServiceSaveData posts the answers and, on success, marks the Pharmacy tab as
 * checked in memory and in the local database.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Medication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Pharmacy_Madication : ContentPage
    {
        /// <summary>
        /// Shared busy spinner. The loading and saving methods put it in place of the whole page
        /// content while a request runs, then restore the scroll view that wraps root.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        /// <summary>
        /// Pharmacies that will go into the save request. Each entry carries only a pharmacyUUID.
        /// An entry is added when a saved pharmacy is loaded or a new one is chosen, and removed
        /// when its card is deleted. The adding code checks first, so a UUID appears at most once.
        /// </summary>
        List<PharmacyNamesList> reqPharmacyData = new List<PharmacyNamesList>();
        /// <summary>
        /// Data source of the pharmacy combo box. It holds the agency pharmacies not yet shown as
        /// cards, so a pharmacy cannot be picked twice. Positions in this collection are the combo
        /// box's SelectedIndex values.
        /// </summary>
        ObservableCollection<PharmacyNamesList> AllFilteredPharmacyList = new ObservableCollection<PharmacyNamesList>();
        /// <summary>
        /// Every agency pharmacy with a non-blank name from the last successful load. The delete
        /// handler uses it to put a removed pharmacy back into the combo box source.
        /// </summary>
        ObservableCollection<PharmacyNamesList> AllPharmacyList = new ObservableCollection<PharmacyNamesList>();
        /// <summary>
        /// pharmacyUUID of the client's saved record as returned by the load call. ServiceSaveData
        /// sends it back, or null when it is blank.
        /// </summary>
        string strPharmacyId = "";
        AddElements addElements = new AddElements();
        /// <summary>
        /// Each recognizer is one shared instance attached to many views. The handlers use the
        /// sender to find which view was tapped.
        /// </summary>
        TapGestureRecognizer tappedCheckBox = new TapGestureRecognizer();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer tappedAddPharmacies = new TapGestureRecognizer();
        TapGestureRecognizer tappedDeletePhysicians = new TapGestureRecognizer();
        /// <summary>
        /// Builds the radio grids and later reads the chosen value out of each one when saving.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// The three radio grids kept so ServiceSaveData can read their selections.
        /// </summary>
        Grid gridResponsible, gridAssist, gridLastVisit;
        SfComboBox pickPharmacy;
        /// <summary>
        /// Saved answers from the load call, used to preselect the radio groups. ServiceSaveData
        /// overwrites them with the current selections.
        /// </summary>
        string strResponsible = "", strAssistLevel = "", strlastVisit = "";
        /// <summary>
        /// Single-column grid that holds every section of the form, one row per section.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        Entry pharmacyName, phoneNo, fax, e4, e5, e6, e7, e8, e9;
        Entry entryOthers;
        /// <summary>
        /// strOthers holds the saved free-text "Other" answer and decides whether entryOthers
        /// starts out visible.
        /// </summary>
        string strPharmacyName = "", strPhone = "", strFax = "", strOthers = "";
        Picker picker1, picker2, picker3;
        /// <summary>
        /// Next free row in root. Each method that adds a section places it at row i and then
        /// increments it.
        /// </summary>
        int i = 0;
        DBConnection dBConnection;
        /// <summary>
        /// Index into the static per-client arrays of Date_Shifts, used for the care client UUID
        /// and the appointment id.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Ensures the load paths push AddPharmacies at most once per page instance, so returning
        /// from that page rebuilds this form instead of opening it again.
        /// </summary>
        bool addPharmaciesShown = false;

        /// <summary>
        /// Runs on every appearance, including the return from AddPharmacies, so a pharmacy added
        /// there shows up in the list. The load starts without being awaited and the base call runs
        /// straight away.
        /// </summary>
        protected override void OnAppearing()
        {
            GetAllPharmacies();
            base.OnAppearing();
        }
        /// <summary>
        /// Wires the shared tap handlers once, before any view that uses them is built. The form
        /// itself is built later, when the page appears.
        /// </summary>
        public Pharmacy_Madication(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            dBConnection = DBConnection.DefaultManager;
            tappedAddPharmacies.Tapped += TappedAddPharmacies_Tapped;
            tappedDeletePhysicians.Tapped += TappedDeletePhysicians_Tapped;
        }

        /// <summary>
        /// Removes a pharmacy card from the list under the combo box and makes that pharmacy
        /// selectable again.
        /// </summary>
        private void TappedDeletePhysicians_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The sender is the close image on a card. Its ClassId holds the pharmacy UUID.
                var delete = (Image)sender;

                // Walks up from the image to its StackLayout, then to the card's two-column Grid,
                // then to the Frame. This depends on the nesting built by ServiceCallGetData and
                // PickPharmacy_SelectionChanged.
                var frame = (Frame)delete.Parent.Parent.Parent;
                var rootStack = (StackLayout)frame.Parent;
                // The card's parent is the stack of cards in root, so removing it by index drops
                // only that card.
                var indexD = rootStack.Children.IndexOf(frame);
                rootStack.Children.RemoveAt(indexD);

                // Clears any leftover text or selection in the combo box and closes its drop-down
                // after the card goes.
                pickPharmacy.SelectedItem = string.Empty;

                pickPharmacy.IsFocused = false;
                pickPharmacy.IsDropDownOpen = false;
                Analytics.Client.Track(Settings.MobilePhone, "Click on remove pharmacy", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Selected Id", delete.ClassId));
                // Drops the pharmacy from the save request so the next save no longer links it.
                if (reqPharmacyData.Count > 0)
                {
                    var getReq = reqPharmacyData.Where(arg => arg.pharmacyUUID.Equals(delete.ClassId)).ToList();
                    if (getReq.Count > 0)
                    {
                        reqPharmacyData.Remove(getReq[0]);
                    }
                }
                // Adds the pharmacy back to the combo box source only if it is an agency pharmacy
                // and not already there. It goes at the end, so the positions shift. For example,
                // a source of [P1, P3] becomes [P1, P3, P2] after P2's card is deleted.
                var pharma = AllPharmacyList.Where(arg => arg.UUID.Equals(delete.ClassId)).ToList();
                if (pharma.Count > 0 && AllFilteredPharmacyList.Where(arg => arg.UUID.Equals(delete.ClassId)).ToList().Count == 0)
                {
                    AllFilteredPharmacyList.Add(pharma[0]);
                }
            }
            catch (Exception expDelelet)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Exception Message ", expDelelet.Message)
                    .Add("Exception", expDelelet.StackTrace)
                    .Add("Exception Class", "Pharmacy_Madication/TappedDeletePhysicians_Tapped"));
            }

        }

        /// <summary>
        /// The "+" label opens AddPharmacies. OnAppearing reloads the list when the user comes
        /// back.
        /// </summary>
        private void TappedAddPharmacies_Tapped(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on add new pharmacy", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email));
                Navigation.PushAsync(new AddPharmacies(clientIndex));
            }
            catch (Exception expAddPharmacies)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Exception", expAddPharmacies.StackTrace)
                    .Add("Exception Message", expAddPharmacies.Message)
                    .Add("Exception Class", "Pharmacy_Madication/TappedAddPharmacies_Tapped"));
            }
        }

        /// <summary>
        /// Handles a tap on one option of any radio grid. Each option is a StackLayout holding an
        /// Image at child 0 and a Label at child 1, laid out in a Grid whose ClassId names the
        /// group.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            var stackRadioValueSelected = (StackLayout)sender;
            var gridValues = (Grid)stackRadioValueSelected.Parent;
            // Position of the tapped option in its grid, compared against each child in the loop
            // below.
            var valueIndex = gridValues.Children.IndexOf(stackRadioValueSelected);
            var rootStack = (StackLayout)gridValues.Parent;
            var headingIndex = rootStack.Children.IndexOf(gridValues);
            // Assumes the question label sits directly before the radio grid in the enclosing
            // StackLayout.
            var labelQuestion = (Label)rootStack.Children[headingIndex - 1];
            var Image = (Image)stackRadioValueSelected.Children[0];
            var radioLabel = (Label)stackRadioValueSelected.Children[1];
            // A file image source prints as "File: " plus its file name, so this checks whether
            // the tapped option already shows the checked icon. Tapping a checked option unchecks
            // it and leaves the group with no selection.
            if (Image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                Image.Source = "NU_radio_unchecked.png";
            }
            else
            {
                // Checks the tapped option and unchecks every other one, so at most one option per
                // group is checked. For example, in Yes/No with Yes checked, tapping No sets index
                // 0 to unchecked and index 1 to checked.
                for (int j = 0; j < gridValues.Children.Count; j++)
                {
                    var stack = (StackLayout)gridValues.Children[j];
                    var image = (Image)stack.Children[0];
                    var label = (Label)stack.Children[1];
                    if (j == valueIndex)
                    {
                        image.Source = "NU_checked_radio.png";
                        // Only the responsibility group drives the free-text entry. It becomes
                        // visible when "Other" is chosen and hidden when any other option is
                        // chosen.
                        if (gridValues.ClassId.Equals("Responsible"))
                        {
                            if (label.Text.Equals("Other"))
                            {
                                entryOthers.IsVisible = true;
                            }
                            else
                            {
                                entryOthers.IsVisible = false;
                            }
                        }
                    }
                    else
                    {
                        image.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }

        /// <summary>
        /// Builds the header, the combo box and the saved pharmacy cards, then loads the client's
        /// saved answers and hands off to createUI. GetAllPharmacies must have filled
        /// AllPharmacyList first, because this copies it into the combo box source.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            try
            {
                // The spinner replaces the page while the request runs. Views are still added to
                // root off screen until root is shown again.
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;
                var rootData = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(30, 2, 20, 0) };
                var headingLabel = addElements.addLabels("Pharmacies", "#000000", 10);
                headingLabel.FontAttributes = FontAttributes.Bold;
                headingLabel.VerticalOptions = LayoutOptions.Center;
                rootData.Children.Add(headingLabel);

                var addSign = new Label { Text = "+" };
                addSign.TextColor = Color.FromHex("#FF5A09");
                addSign.FontSize = 50;
                addSign.HorizontalOptions = LayoutOptions.EndAndExpand;
                addSign.VerticalOptions = LayoutOptions.Center;
                rootData.Children.Add(addSign);
                addSign.GestureRecognizers.Add(tappedAddPharmacies);
                // The header goes into row i, which is 0 on a fresh page, and a matching
                // auto-height row is added.
                root.Children.Add(rootData, 0, i);
                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                i = i + 1;

                // The combo box takes the row after the header. PickPharmacy_SelectionChanged
                // expects the card stack to be the very next child of root.
                pickPharmacy = new SfComboBox { Margin = new Thickness(30, 2, 20, 20), HeightRequest = 40, ShowClearButton = false };
                root.Children.Add(pickPharmacy, 0, i);
                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                i = i + 1;
                // Subscribed before createUI sets the DataSource.
                pickPharmacy.SelectionChanged += PickPharmacy_SelectionChanged;

                // Holds the pharmacy cards. It is added to root only after the saved data has
                // loaded, which keeps it the child right after the combo box.
                var stackData = new StackLayout { Margin = new Thickness(30, 2, 20, 10), HorizontalOptions = LayoutOptions.Fill };

                // Starts with every agency pharmacy selectable. Pharmacies already linked to the
                // client are removed further down.
                foreach (var pharma in AllPharmacyList)
                {
                    try
                    {
                        AllFilteredPharmacyList.Add(pharma);
                    }
                    catch (Exception expAdd)
                    {

                    }
                }
                using (HttpClient client = new HttpClient())
                {
                    string contentType = "application/json";
                    JObject body = new JObject();
                    // The saved record is looked up by the care client UUID of the current client.
                    body.Add("careClientUUID", Views.Home.Date_Shifts.careClientuuid[clientIndex]);
                    var json = body.ToString();
                    var response = await client.PostAsync("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMedicationPharmacyInformationWS/getCareClientMedicationPharmacyInformation", new StringContent(json, Encoding.UTF8, contentType));

                    response.EnsureSuccessStatusCode();
                    // EnsureSuccessStatusCode throws on a non-success status, and the catch below
                    // then shows root with only the header and combo box.
                    var data = JsonConvert.DeserializeObject<Response_Pharmacy>(await response.Content.ReadAsStringAsync());
                    string responseCode = data.responseCode;
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    // Shows the page as soon as the response has arrived, before the cards and
                    // sections are added.
                    Content = new ScrollView { Content = root };
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientMedicationPharmacyInformationWS/getCareClientMedicationPharmacyInformation", new Segment.Model.Properties()
                        .Add("User Email", Settings.Email)
                        .Add("Response Code", data.responseCode)
                        .Add("Response Message", data.responseMessage));

                    List<string> reqPhysignData = new List<string>();
                    // "102" is the only code that fills the form with saved data. For any other
                    // code, the sections are still built, empty.
                    if (responseCode.Equals("102"))
                    {

                        reqPhysignData.Clear();
                        // The scalar answers are overwritten for each item, so with several items
                        // the last one wins. strOthers only changes when the item has a non-blank
                        // value.
                        foreach (var item in data.list)
                        {
                            strResponsible = item.responsibleForMedicationPurchaseStorageAndAdministration;
                            strAssistLevel = item.medicalAssistLevel;
                            strlastVisit = item.anyMedicationChanges;
                            strFax = item.fax;
                            strPhone = item.phone;
                            strPharmacyName = item.pharmacyName;
                            if (!string.IsNullOrWhiteSpace(item.otherResponsibleForMedicationValue))
                            {
                                strOthers = item.otherResponsibleForMedicationValue;
                            }
                            strPharmacyId = item.pharmacyUUID;
                            // Pharmacies already linked to this saved record.
                            if (item.pharmacyList != null)
                            {
                                foreach (var pharma in item.pharmacyList)
                                {
                                    // Copies pharmacyUUID into UUID so the lookups below and the
                                    // delete handler, which compare on UUID, match this pharmacy.
                                    pharma.UUID = pharma.pharmacyUUID;
                                    pharma.Phone = pharma.Phone;
                                    pharma.CompanyName = pharma.CompanyName;
                                    // Entries without a company name get no card and are not added
                                    // to the save request, but are still taken out of the combo
                                    // box source below.
                                    if (!string.IsNullOrWhiteSpace(pharma.CompanyName))
                                    {
                                        try
                                        {
                                            var fm = new Frame { HasShadow = false };
                                            fm.BorderColor = Color.FromHex("#393939");
                                            fm.BackgroundColor = Color.White;
                                            // The frame's ClassId is the record's pharmacyUUID.
                                            // The close image below carries the pharmacy's own
                                            // pharmacyUUID, and that is what the delete handler
                                            // reads.
                                            fm.ClassId = item.pharmacyUUID;

                                            var displayStackC = new StackLayout { HorizontalOptions = LayoutOptions.Fill };
                                            // Two-column layout: card text in a star-width column,
                                            // the close button in a 40-unit column added below.
                                            var displayStack = new Grid { HorizontalOptions = LayoutOptions.Fill };
                                            displayStack.ColumnDefinitions.Add(new ColumnDefinition
                                            {
                                                Width = new GridLength(1,
                                        GridUnitType.Star),

                                            });
                                            displayStack.RowDefinitions.Add(new RowDefinition
                                            {
                                                Height = new GridLength(1,
                                        GridUnitType.Auto),

                                            });


                                            var labelName = addElements.addLabelsPastVisit();
                                            FormattedString nameVal = new FormattedString();
                                            nameVal.Spans.Add(new Span
                                            {
                                                Text = "Pharmacy Name : ",
                                                FontAttributes = FontAttributes.Bold,
                                                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                                FontFamily = "Segoe UI",
                                            });
                                            nameVal.Spans.Add(new Span
                                            {
                                                Text = pharma.CompanyName,

                                                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                                FontFamily = "Segoe UI",
                                            });
                                            labelName.FormattedText = nameVal;
                                            displayStackC.Children.Add(labelName);

                                            var getAdd = new List<string>();
                                            if (!string.IsNullOrWhiteSpace(pharma.AddressLine1))
                                            {
                                                getAdd.Add(pharma.AddressLine1);
                                            }
                                            if (!string.IsNullOrWhiteSpace(pharma.AddressLine2))
                                            {
                                                getAdd.Add(pharma.AddressLine2);
                                            }
                                            if (!string.IsNullOrWhiteSpace(pharma.City))
                                            {
                                                getAdd.Add(pharma.City);
                                            }
                                            if (!string.IsNullOrWhiteSpace(pharma.State))
                                            {
                                                getAdd.Add(pharma.State);
                                            }
                                            if (!string.IsNullOrWhiteSpace(pharma.Country))
                                            {
                                                getAdd.Add(pharma.Country);
                                            }
                                            if (!string.IsNullOrWhiteSpace(pharma.Zip))
                                            {
                                                getAdd.Add(pharma.Zip);
                                            }

                                            var labelAddress = addElements.addLabelsPastVisit();
                                            FormattedString addVal = new FormattedString();
                                            addVal.Spans.Add(new Span
                                            {
                                                Text = "Address : ",
                                                FontAttributes = FontAttributes.Bold,
                                                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                                FontFamily = "Segoe UI",
                                            });
                                            addVal.Spans.Add(new Span
                                            {
                                                Text = string.Join(", ", getAdd),

                                                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                                FontFamily = "Segoe UI",
                                            });
                                            labelAddress.FormattedText = addVal;
                                            // The address label is added only when at least one
                                            // part was present, so a pharmacy with no address
                                            // shows no empty "Address :" line.
                                            if (getAdd.Count > 0)
                                            {
                                                displayStackC.Children.Add(labelAddress);
                                            }
                                            // The contact line is shown only when a phone number
                                            // exists.
                                            if (!string.IsNullOrWhiteSpace(pharma.Phone))
                                            {
                                                var labelPhone = addElements.addLabelsPastVisit();
                                                FormattedString phoneVal = new FormattedString();
                                                phoneVal.Spans.Add(new Span
                                                {
                                                    Text = "Contact Number : ",
                                                    FontAttributes = FontAttributes.Bold,
                                                    FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                                    FontFamily = "Segoe UI",
                                                });
                                                phoneVal.Spans.Add(new Span
                                                {
                                                    Text = pharma.Phone,

                                                    FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                                    FontFamily = "Segoe UI",
                                                });
                                                labelPhone.FormattedText = phoneVal;
                                                displayStackC.Children.Add(labelPhone);
                                            }
                                            var stckCancel = new StackLayout { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.EndAndExpand };
                                            // The close button's ClassId identifies the pharmacy
                                            // for TappedDeletePhysicians_Tapped, which this shared
                                            // recognizer invokes.
                                            var imagevCancel = new Image
                                            {
                                                Source = "close_button.png",
                                                HeightRequest = 20,
                                                WidthRequest = 20,
                                                VerticalOptions = LayoutOptions.Start,
                                                ClassId = pharma.pharmacyUUID
                                            };
                                            stckCancel.Children.Add(imagevCancel);
                                            imagevCancel.GestureRecognizers.Add(tappedDeletePhysicians);

                                            // The card text goes in column 0 and the close button
                                            // in column 1 of the same row.
                                            displayStack.Children.Add(displayStackC, 0, 0);
                                            displayStack.ColumnDefinitions.Add(new ColumnDefinition
                                            {
                                                Width = 40
                                            });
                                            displayStack.RowDefinitions.Add(new RowDefinition
                                            {
                                                Height = new GridLength(1,
                                        GridUnitType.Auto),

                                            });
                                            displayStack.Children.Add(stckCancel, 1, 0);
                                            fm.Content = displayStack;
                                            stackData.Children.Add(fm);
                                        }
                                        catch (Exception eexx)
                                        {
                                         
                                        }
                                        var physician = new PharmacyNamesList();
                                        physician.pharmacyUUID = pharma.pharmacyUUID;
                                        physician.CompanyName = pharma.CompanyName;
                                        physician.UUID = pharma.pharmacyUUID;
                                        physician.isChecked = pharma.isChecked;

                                        //Added to send in request
                                        var reqPhy = new PharmacyNamesList();
                                        reqPhy.pharmacyUUID = pharma.pharmacyUUID;
                                        // Registers the linked pharmacy for the save request
                                        // unless its UUID is already there. This matters because
                                        // this method runs again each time the page reappears.
                                        if (reqPharmacyData.Where(arg => arg.pharmacyUUID.Equals(pharma.pharmacyUUID)).ToList().Count == 0)
                                        {
                                            reqPharmacyData.Add(reqPhy);
                                        }


                                        if (AllFilteredPharmacyList.Where(arg => arg.UUID.Equals(pharma.UUID)).ToList().Count > 0)
                                        {
                                            AllFilteredPharmacyList.Remove(physician);
                                        }
                                    }

                                    // Takes the linked pharmacy out of the combo box source so it
                                    // cannot be chosen a second time.
                                    var per = AllFilteredPharmacyList.Where(arg => arg.UUID.Equals(pharma.pharmacyUUID)).ToList();

                                    if (per.Count > 0)
                                    {
                                        AllFilteredPharmacyList.Remove(per[0]);
                                    }
                                }
                            }
                        }
                    }

                    // The card stack goes into the row right after the combo box. On the first
                    // build that is row 2, so createUI starts at row 3.
                    root.RowDefinitions.Add(new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Auto),
                    });
                    root.Children.Add(stackData, 0, i);
                    i = i + 1;

                    // Adds the question sections and the Save button below the cards.
                    await createUI();
                }
            }
            catch (Exception expGet)
            {

                // On any failure, hides the spinner and shows whatever root holds so far, so the
                // page does not stay stuck on the spinner.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
            }


        }

        /// <summary>
        /// Binds the combo box to the filtered pharmacy list and appends the question sections,
        /// each in the next row of root, ending with the Save button. It relies on the saved
        /// answers having been set in ServiceCallGetData.
        /// </summary>
        async Task createUI()
        {
            try
            {
                // Binding to the ObservableCollection lets later removals and re-adds show up in
                // the drop-down. CompanyName is the text shown for each item.
                pickPharmacy.DataSource = AllFilteredPharmacyList;
                pickPharmacy.DisplayMemberPath = "CompanyName";

                // Reused for each radio group to pass its saved answer. It is cleared before each
                // group, so a group only ever receives its own value.
                List<string> pharmacyDatas = new List<string>();
                var headingPurchase = addElements.addLabels("Who is responsible for medication purchase, storage and administration?", "#000000", 10);
                headingPurchase.VerticalTextAlignment = TextAlignment.Center;
                headingPurchase.FontAttributes = FontAttributes.Bold;
                var medicActivity = new List<string>();
                medicActivity.Add("Medical");
                medicActivity.Add("Aide");
                medicActivity.Add("Spouse");
                medicActivity.Add("Child/In Law");
                medicActivity.Add("Friend");
                medicActivity.Add("Parent");
                medicActivity.Add("Self");
                medicActivity.Add("Sibling");
                medicActivity.Add("Other");
                pharmacyDatas.Clear();
                if (!string.IsNullOrWhiteSpace(strResponsible))
                {
                    pharmacyDatas.Add(strResponsible);
                }
                // Builds the responsibility radio grid with the nine options, preselecting
                // strResponsible when present. The ClassId "Responsible" is what
                // TappedRadio_Tapped checks before toggling entryOthers.
                gridResponsible = radioGroup.createRadioGroup(medicActivity, pharmacyDatas, tappedRadioBtn, "Responsible");
                // The helper receives root and the current row counter. i is then advanced so the
                // next section takes the next row.
                addElements.createLayoutStack(headingPurchase, gridResponsible, root, i);
                i = i + 1;

                // Free-text answer for the "Other" responsibility choice. It starts visible only
                // when a saved value exists, and ServiceSaveData reads its text.
                entryOthers = new Entry { Placeholder = "Enter Here", Margin = new Thickness(30, 5, 20, 0) };
                if (!string.IsNullOrWhiteSpace(strOthers))
                {
                    entryOthers.IsVisible = true;
                    entryOthers.Text = strOthers;
                }
                else
                {
                    entryOthers.IsVisible = false;
                }

                // The entry gets its own auto-height row directly under the responsibility group.
                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto),

                });
                root.Children.Add(entryOthers, 0, i);
                i = i + 1;

                var headingAlleries = addElements.addLabels("Medication Allergies", "#000000", 10);
                headingAlleries.VerticalTextAlignment = TextAlignment.Center;
                headingAlleries.FontAttributes = FontAttributes.Bold;
                var stackMedication = new StackLayout { Orientation = StackOrientation.Vertical };
                List<string> medicAllery = new List<string>();
                medicAllery.Add("No Medication Allergies,Unchecked");
                var checkMedication = addElements.createCheckboxGroup(medicAllery, tappedCheckBox, "culturalHistory");
                e4 = new Entry { Placeholder = "Enter Here" };
                stackMedication.Children.Add(checkMedication);
                addElements.createLayout(headingAlleries, stackMedication, root, i);
                i = i + 1;

                var headingFood = addElements.addLabels("Food Allergies", "#000000", 10);
                headingFood.VerticalTextAlignment = TextAlignment.Center;
                headingFood.FontAttributes = FontAttributes.Bold;
                // A new StackLayout and list for each allergy section, so no views are shared
                // between sections.
                stackMedication = new StackLayout { Orientation = StackOrientation.Vertical };
                medicAllery = new List<string>();
                medicAllery.Add("No Food Allergies,Unchecked");
                checkMedication = addElements.createCheckboxGroup(medicAllery, tappedCheckBox, "culturalHistory");
                e5 = new Entry { Placeholder = "Enter Here" };
                stackMedication.Children.Add(e5);
                stackMedication.Children.Add(checkMedication);

                addElements.createLayout(headingFood, stackMedication, root, i);
                i = i + 1;

                var headingEnviron = addElements.addLabels("Environmental Allergies", "#000000", 10);
                headingEnviron.VerticalTextAlignment = TextAlignment.Center;
                headingEnviron.FontAttributes = FontAttributes.Bold;
                stackMedication = new StackLayout { Orientation = StackOrientation.Vertical };
                medicAllery = new List<string>();
                medicAllery.Add("No Environmental Allergies,Unchecked");
                checkMedication = addElements.createCheckboxGroup(medicAllery, tappedCheckBox, "culturalHistory");
                e6 = new Entry { Placeholder = "Enter Here" };
                stackMedication.Children.Add(e6);
                stackMedication.Children.Add(checkMedication);

                addElements.createLayout(headingEnviron, stackMedication, root, i);
                i = i + 1;

                var headingAssist = addElements.addLabels("Medication Assist Level", "#000000", 10);
                headingAssist.VerticalTextAlignment = TextAlignment.Center;
                headingAssist.FontAttributes = FontAttributes.Bold;
                var medicActivity3 = new List<string>();
                medicActivity3.Add("Independent");
                medicActivity3.Add("Standby Assist");
                medicActivity3.Add("Hands On Assist");
                medicActivity3.Add("Dependent");
                pharmacyDatas.Clear();
                if (!string.IsNullOrWhiteSpace(strAssistLevel))
                {
                    pharmacyDatas.Add(strAssistLevel);
                }
                // The assist level group, preselected from strAssistLevel. ServiceSaveData reads
                // it back through gridAssist.
                gridAssist = radioGroup.createRadioGroup(medicActivity3, pharmacyDatas, tappedRadioBtn, "AssistLevel");
                addElements.createLayoutStack(headingAssist, gridAssist, root, i);
                i = i + 1;

                var headingLastVisit = addElements.addLabels("Any medication changes from last visit?", "#000000", 10);
                headingLastVisit.VerticalTextAlignment = TextAlignment.Center;
                headingLastVisit.FontAttributes = FontAttributes.Bold;
                var medicActivity4 = new List<string>();
                medicActivity4.Add("Yes");
                medicActivity4.Add("No");
                pharmacyDatas.Clear();
                if (!string.IsNullOrWhiteSpace(strlastVisit))
                {
                    pharmacyDatas.Add(strlastVisit);
                }
                // Yes/No group for medication changes, preselected from strlastVisit and read back
                // through gridLastVisit.
                gridLastVisit = radioGroup.createRadioGroup(medicActivity4, pharmacyDatas, tappedRadioBtn, "culturalHistory");
                addElements.createLayoutStack(headingLastVisit, gridLastVisit, root, i);
                i = i + 1;

                var labelRefferal = addElements.addLabels("Medication Task Schedule", "#000000", 10);
                labelRefferal.HorizontalOptions = LayoutOptions.Center;
                labelRefferal.Margin = new Thickness(0, 10, 0, 10);
                labelRefferal.VerticalTextAlignment = TextAlignment.Center;
                labelRefferal.FontAttributes = FontAttributes.Bold;

                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1,
                                        GridUnitType.Auto),
                });
                grid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto),
                });
                grid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1,
                                        GridUnitType.Auto),
                });
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1,
                                        GridUnitType.Auto)
                });
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1,
                                        GridUnitType.Auto)
                });
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1,
                                        GridUnitType.Auto)
                });
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1,
                                        GridUnitType.Auto)
                });
                var noSalesLabel = addElements.addLabels("Task", "#000000", 10);
                noSalesLabel.VerticalTextAlignment = TextAlignment.Center;
                noSalesLabel.FontAttributes = FontAttributes.Bold;
                grid.Children.Add(noSalesLabel, 0, 0);

                var deliverLabel = addElements.addLabels("Frequency", "#000000", 10);
                deliverLabel.VerticalTextAlignment = TextAlignment.Center;
                deliverLabel.FontAttributes = FontAttributes.Bold;
                grid.Children.Add(deliverLabel, 1, 0);

                var talkLabel = addElements.addLabels("Specifics", "#000000", 10);
                talkLabel.VerticalTextAlignment = TextAlignment.Center;
                talkLabel.FontAttributes = FontAttributes.Bold;
                grid.Children.Add(talkLabel, 2, 0);

                var frequencyList = new List<string>();
                frequencyList.Add("Daily");
                frequencyList.Add("Weekly");
                frequencyList.Add("PRN");
                frequencyList.Add("Not Required");
                var medrem = addElements.addLabels("Med Reminders", "#000000", 10);
                medrem.VerticalTextAlignment = TextAlignment.Center;
                medrem.FontAttributes = FontAttributes.Bold;
                grid.Children.Add(medrem, 0, 1);
                picker1 = new Picker { Title = "Select" };
                picker1.Items.Add("Daily");
                picker1.Items.Add("Weekly");
                picker1.Items.Add("PRN");
                picker1.Items.Add("Not Required");
                grid.Children.Add(medrem, 1, 1);
                // The Save button takes the last row of root and starts ServiceSaveData.
                var addbtn = addElements.addButtons("Save", "#000000", 20);
                addbtn.BackgroundColor = Color.FromHex("#FF5A09");
                addbtn.FontAttributes = FontAttributes.Bold;
                addbtn.Margin = new Thickness(10);
                addbtn.Clicked += Addbtn_Clicked;
                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1,
                                        GridUnitType.Auto)
                });
                root.Children.Add(addbtn, 0, i);
                i = i + 1;

                // Replaces the page content with the scroll view over root.
                Content = new ScrollView { Content = root };
            }
            catch (Exception expGetq)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Exception Message ", expGetq.Message)
                    .Add("Exception", expGetq.StackTrace)
                    .Add("Exception Class", "Pharmacy_Madication/Addbtn_Clicked"));
            }
        }

        /// <summary>
        /// Loads the agency's pharmacies and then builds the form, or opens AddPharmacies according
        /// to the response code as commented below. It runs on each appearance.
        /// </summary>
        private async Task GetAllPharmacies()
        {
            try
            {
                // Removes the views from a previous build before the form is built again.
                root.Children.Clear();
                using (HttpClient client = new HttpClient())
                {
                    string contentType = "application/json";
                    JObject body = new JObject();
                    // The request names the agency chosen in Settings and asks for the
                    // "pharmacies" type of referral entries.
                    body.Add("jwtToken", Settings.SessionId);
                    body.Add("clients", SwitchAgency.agencyData[Settings.indexOfClient].UUID);
                    body.Add("clientLocationId", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
                    body.Add("type", "pharmacies");
                    var response = await client.PostAsync("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/Referrals/getReferralHospitals", new StringContent(body.ToString(), Encoding.UTF8, contentType));
                    response.EnsureSuccessStatusCode();
                    var responseString = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<Response_Pharmacy>(responseString);
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS Referrals/getReferralHospitals", new Segment.Model.Properties()
                        .Add("User Email", Settings.Email)
                        .Add("Response Code ", data.responseCode)
                        .Add("Response", responseString));
                    // "102" means the agency list came back. "104" opens AddPharmacies the first
                    // time and builds this form after that. Any other code builds nothing.
                    if (data.responseCode.Equals("102"))
                    {
                        // Both lists are rebuilt from scratch for each successful load, so deleted
                        // agency pharmacies do not linger.
                        AllPharmacyList.Clear();
                        AllFilteredPharmacyList.Clear();
                        if (data.referralList != null)
                        {
                            foreach (var pharma in data.referralList)
                            {
                                // Only named entries are kept. UUID is copied into pharmacyUUID so
                                // the two ids agree for every pharmacy in the list.
                                if (!string.IsNullOrWhiteSpace(pharma.CompanyName))
                                {
                                    pharma.CompanyName = pharma.CompanyName;
                                    pharma.pharmacyUUID = pharma.UUID;
                                    pharma.Phone = pharma.Phone;
                                    AllPharmacyList.Add(pharma);
                                }
                            }
                        }
                        // Awaited so the form is built only after AllPharmacyList is complete.
                        await ServiceCallGetData();
                    }
                    else if (data.responseCode.Equals("104"))
                    {
                        if (!addPharmaciesShown)
                        {
                            addPharmaciesShown = true;
                            await Navigation.PushAsync(new AddPharmacies(clientIndex));
                        }
                        else
                        {
                            await ServiceCallGetData();
                        }
                    }
                }
            }
            catch (Exception expGet)
            {
                // Any failure in loading also opens AddPharmacies once, including a non-success
                // HTTP status raised by EnsureSuccessStatusCode.
                if (!addPharmaciesShown)
                {
                    addPharmaciesShown = true;
                    await Navigation.PushAsync(new AddPharmacies(clientIndex));
                }
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Exception WS", "Referrals/getReferralHospitals")
                    .Add("Exception Message ", expGet.Message)
                    .Add("Exception", expGet.StackTrace)
                    .Add("Exception Class", "Pharmacy_Madication/GetAllPharmacies"));
            }
        }

        /// <summary>
        /// Turns a combo box choice into a card under the combo box, moves that pharmacy from the
        /// selectable list into the save request, then resets the combo box so the next choice
        /// starts fresh.
        /// </summary>
        private void PickPharmacy_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            try
            {
                var picker = (SfComboBox)sender;
                var pickerGrid = (Grid)picker.Parent;
                var pickerIndex = root.Children.IndexOf(picker);
                // The card stack is found as the child of root that follows the combo box, which
                // holds because ServiceCallGetData adds them in that order.
                var stack = (StackLayout)pickerGrid.Children[pickerIndex + 1];
                var index = picker.SelectedIndex;
                // Hides the chosen item's text in the box, since the choice shows as a card
                // instead.
                picker.TextColor = Color.Transparent;
                try
                {
                    // The resets at the end can raise this handler again with no selection. The
                    // index check makes that call do nothing.
                    if (index > -1)
                    {

                        var fm = new Frame { HasShadow = false };
                        fm.BorderColor = Color.FromHex("#393939");
                        fm.BackgroundColor = Color.White;
                        // For pharmacies loaded by GetAllPharmacies, pharmacyUUID equals UUID, so
                        // the frame and the close button carry the same id.
                        fm.ClassId = AllFilteredPharmacyList[index].pharmacyUUID;

                        var displayStack = new StackLayout { HorizontalOptions = LayoutOptions.Fill };
                        var displayStackC = new Grid { HorizontalOptions = LayoutOptions.Fill };
                        displayStackC.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width = new GridLength(1,
                                        GridUnitType.Star),

                        });
                        displayStackC.RowDefinitions.Add(new RowDefinition
                        {
                            Height = new GridLength(1,
                                        GridUnitType.Auto),

                        });
                        var labelName = addElements.addLabelsPastVisit();
                        FormattedString nameVal = new FormattedString();
                        if (!string.IsNullOrWhiteSpace(AllFilteredPharmacyList[index].CompanyName))
                        {
                            nameVal.Spans.Add(new Span
                            {
                                Text = "Pharmacy Name : ",
                                FontAttributes = FontAttributes.Bold,
                                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                FontFamily = "Segoe UI"
                            });
                            nameVal.Spans.Add(new Span
                            {
                                Text = AllFilteredPharmacyList[index].CompanyName,

                                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                FontFamily = "Segoe UI"
                            });
                            labelName.FormattedText = nameVal;

                            displayStack.Children.Add(labelName);
                        }

                        var labelAdd = addElements.addLabelsPastVisit();
                        FormattedString addVal = new FormattedString();
                        List<string> storeAdd = new List<string>();
                        // Joins the address parts the same way as the loaded cards. With no parts,
                        // the address label is not added.
                        if (!string.IsNullOrWhiteSpace(AllFilteredPharmacyList[index].AddressLine1))
                        {
                            storeAdd.Add(AllFilteredPharmacyList[index].AddressLine1);
                        }
                        if (!string.IsNullOrWhiteSpace(AllFilteredPharmacyList[index].AddressLine2))
                        {
                            storeAdd.Add(AllFilteredPharmacyList[index].AddressLine2);
                        }
                        if (!string.IsNullOrWhiteSpace(AllFilteredPharmacyList[index].City))
                        {
                            storeAdd.Add(AllFilteredPharmacyList[index].City);
                        }
                        if (!string.IsNullOrWhiteSpace(AllFilteredPharmacyList[index].State))
                        {
                            storeAdd.Add(AllFilteredPharmacyList[index].State);
                        }
                        if (!string.IsNullOrWhiteSpace(AllFilteredPharmacyList[index].Country))
                        {
                            storeAdd.Add(AllFilteredPharmacyList[index].Country);
                        }
                        if (!string.IsNullOrWhiteSpace(AllFilteredPharmacyList[index].Zip))
                        {
                            storeAdd.Add(AllFilteredPharmacyList[index].Zip);
                        }
                        addVal.Spans.Add(new Span
                        {
                            Text = "Address : ",
                            FontAttributes = FontAttributes.Bold,
                            FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                            FontFamily = "Segoe UI"
                        });
                        addVal.Spans.Add(new Span
                        {
                            Text = string.Join(", ", storeAdd),

                            FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                            FontFamily = "Segoe UI"
                        });
                        labelAdd.FormattedText = addVal;

                        if (storeAdd.Count > 0)
                        {
                            displayStack.Children.Add(labelAdd);
                        }
                        if (!string.IsNullOrWhiteSpace(AllFilteredPharmacyList[index].Phone))
                        {
                            var labelPhonw = addElements.addLabelsPastVisit();
                            FormattedString phoneVal = new FormattedString();
                            phoneVal.Spans.Add(new Span
                            {
                                Text = "Contact Number : ",
                                FontAttributes = FontAttributes.Bold,
                                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                FontFamily = "Segoe UI"
                            });
                            phoneVal.Spans.Add(new Span
                            {
                                Text = AllFilteredPharmacyList[index].Phone,

                                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                FontFamily = "Segoe UI"
                            });
                            labelPhonw.FormattedText = phoneVal;
                            displayStack.Children.Add(labelPhonw);
                        }
                        var stckCancel = new StackLayout { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.EndAndExpand };
                        // The close button uses the same shared delete recognizer, attached below.
                        var imagevCancel = new Image
                        {
                            Source = "close_button.png",
                            HeightRequest = 20,
                            WidthRequest = 20,
                            VerticalOptions = LayoutOptions.Start,
                            ClassId = AllFilteredPharmacyList[index].UUID
                        };
                        stckCancel.Children.Add(imagevCancel);

                        displayStackC.Children.Add(displayStack, 0, 0);
                        displayStackC.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width = 40
                        });
                        displayStackC.RowDefinitions.Add(new RowDefinition
                        {
                            Height = new GridLength(1,
                                        GridUnitType.Auto),

                        });
                        displayStackC.Children.Add(stckCancel, 1, 0);
                        imagevCancel.GestureRecognizers.Add(tappedDeletePhysicians);
                        fm.Content = displayStackC;

                        // Removes the chosen pharmacy from the combo box source by its index,
                        // after all the fields it needs have been read.
                        AllFilteredPharmacyList.RemoveAt(index);
                        // Appends the card to the stack built in ServiceCallGetData.
                        stack.Children.Add(fm);

                        // Adds the pharmacy to the save request unless it is already there, so
                        // re-picking a pharmacy after deleting it does not duplicate it.
                        var req = reqPharmacyData.Where(arg => arg.pharmacyUUID.Equals(fm.ClassId)).ToList();
                        if (req.Count == 0)
                        {
                            var reqPhy = new PharmacyNamesList();
                            reqPhy.pharmacyUUID = fm.ClassId;
                            reqPharmacyData.Add(reqPhy);
                        }
                        // Clears every form of selection and closes the drop-down, leaving the
                        // combo box empty for the next pick.
                        picker.SelectedItem = null;
                        picker.SelectedValue = string.Empty;
                        picker.Unfocus();
                        picker.IsDropDownOpen = false;
                        picker.SelectedIndex = -1;
                        index = -1;
                    }
                }
                catch (InvalidOperationException expInval)
                {

                    // If changing the bound list while a selection is in progress raises
                    // InvalidOperationException, the combo box is still reset to no selection.
                    picker.SelectedItem = null;
                    picker.SelectedValue = string.Empty;
                    picker.IsDropDownOpen = false;
                    picker.SelectedIndex = -1;
                    index = -1;
                }
                catch (Exception exxx)
                {

                }
            }
            catch (Exception expPic)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Exception Message ", expPic.Message)
                    .Add("Exception", expPic.StackTrace)
                    .Add("Exception Class", "Pharmacy_Madication/PickPharmacy_SelectionChanged"));
            }

        }

        /// <summary>
        /// Starts the save without waiting for it. ServiceSaveData catches its own failures and
        /// reports them with an alert.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {

                ServiceSaveData();
            }
            catch (Exception expSave)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Exception Message ", expSave.Message)
                    .Add("Exception", expSave.StackTrace)
                    .Add("Exception Class", "Pharmacy_Madication/Addbtn_Clicked"));
            }
        }

        /// <summary>
        /// Builds the save request from the current form state and the selected pharmacies, posts
        /// it, and reports the result. It needs createUI to have run, because it reads entryOthers
        /// and the three radio grids.
        /// </summary>
        public async Task ServiceSaveData()
        {
            // The spinner replaces the page until the response arrives. Every path below puts the
            // scroll view over root back.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {

                Req_Medication_Pharmacy dataJsonArray = new Req_Medication_Pharmacy();

                dataJsonArray.careClientUUID = Views.Home.Date_Shifts.careClientuuid[clientIndex];
                // Reads the nurse id from the application properties. If the key is missing, the
                // indexer throws and the catch shows "Data not saved".
                dataJsonArray.nurseUUID = Application.Current.Properties["nurseId"].ToString();
                // An empty string is sent when the "Other" text is blank.
                if (!string.IsNullOrWhiteSpace(entryOthers.Text))
                {
                    dataJsonArray.otherResponsibleForMedicationValue = entryOthers.Text;
                }
                else
                {
                    dataJsonArray.otherResponsibleForMedicationValue = "";
                }
                // These fields are always sent empty. The selected pharmacies go in pharmacyList
                // instead.
                dataJsonArray.pharmacyName = "";
                dataJsonArray.phone = "";
                dataJsonArray.fax = "";

                // The current radio selections replace the loaded answers, so a later rebuild of
                // the form preselects what was saved.
                strResponsible = await radioGroup.GetSelectedValue(gridResponsible);
                strAssistLevel = await radioGroup.GetSelectedValue(gridAssist);
                strlastVisit = await radioGroup.GetSelectedValue(gridLastVisit);


                // Sends the saved record's pharmacyUUID when one was loaded, otherwise null.
                if (!string.IsNullOrWhiteSpace(strPharmacyId))
                {
                    dataJsonArray.pharmacyUUID = strPharmacyId;
                }
                else
                {
                    dataJsonArray.pharmacyUUID = null;
                }
                // Blank radio answers are left unset on the request rather than sent as empty
                // strings.
                if (!string.IsNullOrWhiteSpace(strResponsible))
                {
                    dataJsonArray.responsibleForMedicationPurchaseStorageAndAdministration = strResponsible;
                }
                if (!string.IsNullOrWhiteSpace(strAssistLevel))
                {
                    dataJsonArray.medicalAssistLevel = strAssistLevel;
                }
                if (!string.IsNullOrWhiteSpace(strlastVisit))
                {
                    dataJsonArray.anyMedicationChanges = strlastVisit;
                }
                // Sends one entry per selected pharmacy, each with only its pharmacyUUID. An empty
                // list gives an empty array.
                dataJsonArray.pharmacyList = reqPharmacyData.ToArray();
                using (HttpClient client = new HttpClient())
                {
                    string contentType = "application/json";
                    var urlPost = "";
                    urlPost = "https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMedicationPharmacyInformationWS/addCareClientMedicationPharmacyInformation";
                    var response = await client.PostAsync(urlPost, new StringContent(JsonConvert.SerializeObject(dataJsonArray), Encoding.UTF8, contentType));
                    string content = JsonConvert.SerializeObject(dataJsonArray);

                    // A non-success status throws and goes to the catch, which shows "Data not
                    // saved".
                    response.EnsureSuccessStatusCode();
                    var data = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());
                    string responseCode = data.responseCode;
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientMedicationPharmacyInformationWS/addCareClientMedicationPharmacyInformation", new Segment.Model.Properties()
                        .Add("User Email", Settings.Email)
                        .Add("Response Code", data.responseCode)
                        .Add("Response Message", data.responseMessage));

                    // Restores the form before any alert, so the user is back on the page when the
                    // message shows.
                    Content = new ScrollView { Content = root };
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    // "102" counts as saved. Any other code keeps the form as it is and shows
                    // "Data not saved".
                    if (responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        try
                        {
                            // Marks the Pharmacy tab as done for this client's appointment, both
                            // in the shared in-memory tab list and in the local database.
                            var tabsData = new CheckTabsModel();
                            var tabs = new AddCheckTabs();
                            tabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            tabs.isTabChecked = true;
                            tabs.tabName = "Pharmacy";
                            tabsData.DataList.Add(tabs);
                            // Each successful save appends a new entry to the shared list, and the
                            // database row stores the whole list.
                            AssessmentsView.AllTabsList.Add(tabs);
                            var data1 = new CheckedTabs_Table { TabName = "Pharmacy", AppointmentId = Date_Shifts.strAppointmentId[clientIndex], IsTabChecked = true, ListCheckedTabs = AssessmentsView.AllTabsList };
                            // Failures while recording the tab are ignored, so the success alert
                            // already shown still stands.
                            await dBConnection.AddCheckedTabs(data1);
                        }
                        catch (Exception eex)
                        {

                        }
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }


                }



            }
            catch (Exception expAdd)
            {
                // Request, network and parsing failures are tracked, the form is restored and the
                // user is told the data was not saved.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CareClientMedicationPharmacyInformationWS/addCareClientMedicationPharmacyInformation", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Exception ", expAdd.StackTrace)
                    .Add("Exception Message", expAdd.Message));
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }
    }
}
