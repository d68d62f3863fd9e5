using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.Information;
using QualaVio.Views.Controls;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using SignaturePad.Forms;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Medication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class List : ContentPage
    {
        /// <summary>
        /// Created in GetClientsMedicData as the missed-medicine box, fed from autoMedicationList.
        /// AddClientsMedicData and UpdateClientsMedicData read its Text inside a try, so while it
        /// is still null that read throws and the missed days, missed reason and nurse notes are
        /// left out of the request, while medicinePurpose, assigned first, is still sent.
        /// </summary>
        SfAutoComplete autoComplete;
        /// <summary>
        /// Counts the time slots added or removed by the stepper.
        /// </summary>
        int indexPickerUI = 1;
        /// <summary>
        /// Time picker of the first slot, placed by LoadMainUI in row 0 of gridTDAUI.
        /// BtnUpdate_Clicked clears that grid and rebuilds it with new pickers, after which this
        /// field no longer refers to a shown control.
        /// </summary>
        TimePicker timePicker1 = new TimePicker { Format = "hh:mm tt" };
        /// <summary>
        /// Grid of time slots, one Frame per row, row n holding slot n + 1. The handlers do not use
        /// this field; they reach the same grid by position, as child 1 of gridFirst inside root's
        /// child 3, so the field and that positional path must keep pointing at the same object.
        /// </summary>
        Grid gridTDAUI = new Grid();
        /// <summary>
        /// Local database handle, used here only by AddCheckedTabs after a save or allergy save
        /// returns "102".
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// Missed-medicine reason picker built in GetClientsMedicData. Its item 0, "Not Selected",
        /// counts as no reason both when saving and when a medication is loaded for edit.
        /// </summary>
        Picker reasonPicker;
        /// <summary>
        /// Hidden date picker behind entryDateP: focusing the entry moves focus here, and
        /// DatePicker_DateSelected writes the chosen date back into the entry.
        /// </summary>
        CustomPicker datePicker;
        StackLayout stackMedDate;
        /// <summary>
        /// The visible change-date field. Its text, not the picker's date, is what
        /// ButtonAddNew_Clicked stores as medicationChangeDate, and TappedRadio_Tapped clears it
        /// whenever the status moves away from "Change".
        /// </summary>
        Entry entryDateP;
        /// <summary>
        /// Last date chosen in datePicker, kept as a DateTime; the value sent with a medication
        /// comes from entryDateP's text instead.
        /// </summary>
        public DateTime? SelectedDate;
        /// <summary>
        /// Set to "MM-dd-yyyy" on every date selection.
        /// </summary>
        public String Format { get; set; }
        /// <summary>
        /// strReason holds the discontinue reason: set by the reason picker, replaced by the Other
        /// text when adding, loaded from a saved medication on edit, and cleared on status changes
        /// and after each add.
        /// </summary>
        string strReason = "", strOtherValue = "";
        /// <summary>
        /// One pad for the whole page, placed in the signature stack by GetClientsMedicData and
        /// cleared only after a save returns "102", so a failed save keeps the drawing for a retry.
        /// </summary>
        SignaturePadView signaturePadView = new SignaturePadView();
        /// <summary>
        /// Save button of the signature stack; ButtonSaveData_Clicked passes it to
        /// RemovePreviousView, which hides its parent once nothing is pending.
        /// </summary>
        Button buttonSave;
        Editor editorNotes;
        /// <summary>
        /// Number of missed days, sent as typed text with no numeric check.
        /// </summary>
        Entry entryNoDays;
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        /// <summary>
        /// Helper whose addLabels, addButtons and createLayoutStack build the repeated labels,
        /// buttons and rows of this page.
        /// </summary>
        AddElements addElements = new AddElements();
        /// <summary>
        /// Builds the route and status radio grids and reads, clears and sets their selection; the
        /// same instance serves both grids.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// Stack holding the purpose checkbox, missed-medicine row, nurse notes, signature pad and
        /// Save. It starts hidden and only ButtonAddNew_Clicked shows it, so Save is reachable only
        /// after at least one card has been added in this session.
        /// </summary>
        StackLayout stackSignPad;
        /// <summary>
        /// Purpose checkbox state: empty means unchecked, otherwise it holds the checkbox's label
        /// text. It is sent with every add or update request and is replaced by the saved value of
        /// a medication opened for edit when that value is not blank.
        /// </summary>
        string strMedicinePurpose = "";
        /// <summary>
        /// Form grid, hidden until the "View Medication" header is tapped. Its children are found
        /// by index: 0 is the previously-added list stack, 2 the name and type row, 3 the frequency
        /// stack holding the time slots, 8 the route and status row, 12 the DME Review label and 13
        /// the "Add Another" button.
        /// </summary>
        Grid root = new Grid
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(15, 20, 10, 0),
            IsVisible = false
        };
        /// <summary>
        /// Content of scroll_Link. Child 0 is the medication header and child 1 is root; createUI
        /// later adds the allergy header as child 2 and rootAllergy as child 3, the positions
        /// Tapped_MedicationLayout and Tapped_AllergiesLayout read.
        /// </summary>
        StackLayout parentStack = new StackLayout
        {
            Margin = new Thickness(20, 20, 20, 0),
            HorizontalOptions = LayoutOptions.Fill
        };
        /// <summary>
        /// Next free row of root, advanced after each row added by LoadMainUI, createLayout and
        /// GetClientsMedicData. The loop counters named i in ButtonAddNew_Clicked and
        /// ServiceSaveData and the local i in createCheckboxGroup are separate variables and leave
        /// it unchanged.
        /// </summary>
        int i;
        /// <summary>
        /// Label text of the option last checked by TappedRadio_Tapped, reset to empty when an
        /// option is unchecked.
        /// </summary>
        string isCompleted;
        /// <summary>
        /// One recognizer per kind is shared by many views; each handler tells the tapped view
        /// apart through sender, not through the recognizer.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer(), tappedMedLayout = new TapGestureRecognizer(), tappedAllergiesLayout = new TapGestureRecognizer();
        /// <summary>
        /// Reassigned each time a slot is built, so after the stepper or an edit adds slots these
        /// point at the columns of the latest slot only.
        /// </summary>
        StackLayout stackAmount, stackDosage;
        /// <summary>
        /// medicationName must hold non-blank text before a medication can be added; its
        /// placeholder turns red when it is missing and back to black after a successful add.
        /// </summary>
        Entry medicationName, route;
        Editor emergencyInstruction;
        Editor entryPrecautions;
        string nameText = "", dosageText = "", amtText = "", freqText = "", instructText = "";
        /// <summary>
        /// Medication type picker. A selection is required before adding, is sent as amountUnit,
        /// and repopulates the first slot's unitPicker through
        /// AmountUnitPicker_SelectedIndexChanged.
        /// </summary>
        Picker amountUnitPicker = new Picker();
        /// <summary>
        /// Discontinue reason picker; its last item, "Other", reveals entryOthers.
        /// </summary>
        Picker disc_reasonsPicker = new Picker();
        /// <summary>
        /// Frequency stepper limited to 1 through 5; each step up or down adds or removes one time
        /// slot frame.
        /// </summary>
        Stepper stepperFrequency;
        /// <summary>
        /// Shows the frequency. ButtonAddNew_Clicked reads its text as the frequency sent, so a
        /// value loaded here on edit takes effect even though the stepper itself is not moved.
        /// </summary>
        Label lblFrequencyValue;
        StackLayout stackReasons, stackROthers;
        Entry entryOthers;
        /// <summary>
        /// Frequency text, refreshed from the stepper or from lblFrequencyValue and set to null
        /// after each add.
        /// </summary>
        string strFrequencyValue = "";

        /// <summary>
        /// Status radio grid, created with id "medicationStatus"; TappedRadio_Tapped shows or hides
        /// the reason and date rows from its selection.
        /// </summary>
        Grid medicStatus;
        /// <summary>
        /// Route radio grid, created with id "routeOption"; a route must be chosen before adding.
        /// </summary>
        Grid routeOptions;

        string statusText = "";
        string routeText = "";

        /// <summary>
        /// Saved medications that can still be edited, positioned to match the cards under the list
        /// title. BtnUpdate_Clicked reads one entry and then removes it together with its card,
        /// which keeps the two aligned.
        /// </summary>
        public List<Med_List> allMedicalList;
        private List<Med_List> medicationList = new List<Med_List>();
        /// <summary>
        /// Scratch list reused by every add: cleared, filled with one TimeOfDay per slot, then
        /// copied by ToArray into the new Med_List.
        /// </summary>
        private List<TimeOfDay> timeOfDaysList = new List<TimeOfDay>();
        public MedicationData_List[] addAllMedicationList;
        /// <summary>
        /// Reassigned for every fetched card; a click is handled through sender, so the field ends
        /// up holding only the last card's button.
        /// </summary>
        Button btnUpdateMedication, buttonAddNewMed;
        /// <summary>
        /// Index into Date_Shifts.careClientuuid and Date_Shifts.strAppointmentId that picks the
        /// client and appointment for every request and tab record on this page.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// True from the moment a saved card's "Update Medication" is tapped until an update
        /// returns "102"; while true, Save goes to the update service and stepper-added slots span
        /// three columns.
        /// </summary>
        bool isEdit = false;
        /// <summary>
        /// Names of the fetched medications in card order, duplicates included. It feeds the
        /// missed-medicine autocomplete and, when empty, the missed-medicine question is hidden and
        /// the box disabled.
        /// </summary>
        private List<string> autoMedicationList = new List<string>();
        /// <summary>
        /// Allergy form grid, hidden until its header is tapped.
        /// </summary>
        Grid rootAllergy = new Grid { IsVisible = false };
        StackLayout allergylayout = new StackLayout();
        /// <summary>
        /// Next free row of rootAllergy, advanced by createUI.
        /// </summary>
        int aIndex;
        /// <summary>
        /// Set while an edit rebuilds the slots, and cleared by the next stepper change.
        /// </summary>
        bool stepper1Time;
        /// <summary>
        /// Shared by every checkbox item: the three None boxes, the purpose box and the allergy
        /// questions.
        /// </summary>
        TapGestureRecognizer tappedCheckBox = new TapGestureRecognizer();
        List<string> checkedList = new List<string>();
        /// <summary>
        /// Passed to createRadioGroup for the route grid; BtnUpdate_Clicked appends the saved route
        /// of each medication opened for edit.
        /// </summary>
        List<string> checkedListRoute = new List<string>();
        /// <summary>
        /// Status counterpart of checkedListRoute; cleared just before the status grid is built.
        /// </summary>
        List<string> checkedListStatus = new List<string>();
        /// <summary>
        /// One flag each for medical, food and environmental allergies: empty means the None box is
        /// unchecked, otherwise it holds the box's label, "None". They are sent as
        /// isMedicalAllergy, isFoodAllergy and isEnvironmentalAllergy.
        /// </summary>
        string strAllergiesNone1 = "", strAllergiesNone2 = "", strAllergiesNone3 = "";
        /// <summary>
        /// Saved allergy texts from the service, put back into the editors when a None box is
        /// unchecked.
        /// </summary>
        string strEditor1 = "", strEditor2 = "", strEditor3 = "";
        /// <summary>
        /// Question ids, parallel to allergiesQuestions: position k in one list belongs to position
        /// k in the other, which is how a tapped label is turned into an id.
        /// </summary>
        List<string> quesID = new List<string>();
        List<string> allergiesQuestions = new List<string>();
        /// <summary>
        /// Texts of the questions that start checked, passed to the question checkbox group.
        /// </summary>
        List<string> allergiesAnswers = new List<string>();
        /// <summary>
        /// Ids of the questions currently checked, seeded from saved "yes" answers and changed by
        /// each tap; ServiceSaveData sends exactly these.
        /// </summary>
        List<string> answerId = new List<string>();
        Editor foodAllergy, environmentAllergy, meicalAllergy;
        /// <summary>
        /// Builds the allergy question checkboxes in createUI.
        /// </summary>
        CheckboxGroup checkbox = new CheckboxGroup();
        /// <summary>
        /// Dosage unit picker of the first slot, the only one whose items follow the medication
        /// type; stepper-added and edit-built slots get their own fixed unit lists.
        /// </summary>
        Picker unitPicker = new Picker();

        /// <summary>
        /// Sets up only the XAML part and the database handle; without a client index no form is
        /// built, no taps are wired and nothing is fetched.
        /// </summary>
        public List()
        {
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
        }

        /// <summary>
        /// The four shared recognizers get their handlers before LoadMainUI attaches them to views.
        /// LoadMainUI starts the medication fetch without awaiting it, so the constructor returns
        /// while the request is still running.
        /// </summary>
        public List(int clientIndex)
        {
            InitializeComponent();
            this.clientIndex = clientIndex;
            dBConnection = DBConnection.DefaultManager;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            tappedMedLayout.Tapped += Tapped_MedicationLayout;
            tappedAllergiesLayout.Tapped += Tapped_AllergiesLayout;
            tappedCheckBox.Tapped += CheckBoxclicked_Tapped;

            LoadMainUI();
        }
        /// <summary>
        /// Stores the chosen discontinue reason and shows the free-text row only for "Other". When
        /// ButtonAddNew_Clicked resets the picker to index -1, SelectedItem is null, ToString
        /// throws, and the catch leaves strReason and the Other row as they were; the caller then
        /// clears strReason itself.
        /// </summary>
        private void Disc_reasonsPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Picker p = (Picker)sender;
                var s = p.SelectedItem;
                strReason = p.SelectedItem.ToString();
                if (p.SelectedItem.Equals("Other"))
                {
                    stackROthers.IsVisible = true;

                }
                else
                {
                    stackROthers.IsVisible = false;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Builds the medication form once, row by row, in the order root's child indices depend
        /// on. Whether building finishes or throws, it ends by starting GetClientsMedicData without
        /// awaiting it, so the saved cards, signature stack and allergy section are added after the
        /// form rows.
        /// </summary>
        private void LoadMainUI()
        {
            try
            {

                root.Children.Clear();
                StackLayout tapAddLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                tapAddLayout.Padding = new Thickness(5);
                Image image1 = new Image { Source = "careplan_plus.png", HorizontalOptions = LayoutOptions.Center, HeightRequest = 20, WidthRequest = 20 };
                tapAddLayout.Children.Add(image1);

                Label addLabel1 = addElements.addLabels("View Medication", "#000000", 10);
                addLabel1.FontAttributes = FontAttributes.Bold;
                addLabel1.FontSize = addLabel1.FontSize + 3;
                addLabel1.VerticalTextAlignment = TextAlignment.Center;
                tapAddLayout.Children.Add(addLabel1);
                // Tapping this header toggles root through Tapped_MedicationLayout, which expects
                // the image at the header's child 0.
                tapAddLayout.GestureRecognizers.Add(tappedMedLayout);
                parentStack.Children.Add(tapAddLayout);

                StackLayout stackPrevList = new StackLayout();
                Label prevLabelT = addElements.addLabels("Previously Added Medication", "#000000", 10);
                prevLabelT.VerticalTextAlignment = TextAlignment.Center;
                prevLabelT.FontAttributes = FontAttributes.Bold;
                stackPrevList.Children.Add(prevLabelT);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                // Root child 0. The title here is child 0 of this stack; fetched cards are
                // appended after it and new cards are inserted before the stack's last child, the
                // signature stack.
                root.Children.Add(stackPrevList, 0, i);

                i++;

                StackLayout boxLayout1 = new StackLayout();
                var labelAddNew = new StackLayout();
                var labelAdd = addElements.addLabels("Add New Medication", "#000000", 10);
                labelAdd.VerticalTextAlignment = TextAlignment.Center;
                labelAdd.FontAttributes = FontAttributes.Bold;
                labelAdd.FontSize = labelAdd.FontSize + 3;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(labelAdd, 0, i);
                i++;
                labelAdd = addElements.addLabels("Medication Name", "#000000", 10);
                labelAdd.VerticalTextAlignment = TextAlignment.Center;
                labelAdd.FontAttributes = FontAttributes.Bold;
                medicationName = new Entry
                {
                    Placeholder = "Enter here",
                    Margin = new Thickness(10, 0, 20, 0)
                };
                boxLayout1.Children.Add(labelAdd);
                boxLayout1.Children.Add(medicationName);

                labelAdd = addElements.addLabels("Medication Type", "#000000", 10);
                labelAdd.VerticalTextAlignment = TextAlignment.Center;
                labelAdd.FontAttributes = FontAttributes.Bold;

                labelAddNew.Children.Add(labelAdd);

                amountUnitPicker.Title = "Select a type";
                amountUnitPicker.Items.Add("Tablet");
                amountUnitPicker.Items.Add("Syrup");
                amountUnitPicker.Items.Add("Ointment");
                amountUnitPicker.Items.Add("Capsule");
                amountUnitPicker.Items.Add("Syringes");
                amountUnitPicker.Items.Add("Powder");
                labelAddNew.Children.Add(amountUnitPicker);

                // Attached after the items are filled and before any selection exists, so
                // unitPicker stays empty until a type is picked.
                amountUnitPicker.SelectedIndexChanged += AmountUnitPicker_SelectedIndexChanged;

                // Name on the left and type on the right become root child 2.
                createLayout(boxLayout1, labelAddNew);

                StackLayout frequencyLayout = new StackLayout();
                Grid gridFirst = new Grid();
                gridFirst.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                StackLayout frequencyLayout1 = new StackLayout();
                gridFirst.Children.Add(frequencyLayout1, 0, 0);

                Label labelForFrequency = addElements.addLabels("Frequency in a day", "#000000", 10);
                labelForFrequency.VerticalTextAlignment = TextAlignment.Center;
                labelForFrequency.FontAttributes = FontAttributes.Bold;
                frequencyLayout1.Children.Add(labelForFrequency);

                StackLayout frequencyStepperL = new StackLayout { Orientation = StackOrientation.Horizontal };

                // Maximum 5 caps the slot rows the stepper handler can fill at five, and Minimum 1
                // keeps the first slot from being removed.
                stepperFrequency = new Stepper
                {
                    Value = 1,
                    Minimum = 1,
                    Maximum = 5,
                    Increment = 1,
                };

                stepperFrequency.ValueChanged += OnStepperValueChanged;

                frequencyStepperL.Children.Add(stepperFrequency);
                lblFrequencyValue = new Label ()
                {
                    Text = $"{stepperFrequency.Value}",
                    VerticalOptions = LayoutOptions.Center
                };
                lblFrequencyValue.TextColor = Color.Black;

                frequencyStepperL.Children.Add(lblFrequencyValue);

                frequencyLayout1.Children.Add(frequencyStepperL);

                // First slot, built here without a column span; slots added by the stepper in edit
                // mode and slots rebuilt by BtnUpdate_Clicked span three columns.
                Frame mFrameTD = new Frame { HasShadow = false };

                StackLayout mStackTD = new StackLayout { Orientation = StackOrientation.Horizontal };
                mFrameTD.Content = mStackTD;
                gridTDAUI.Children.Add(mFrameTD, 0, 0);

                StackLayout stackTimePicker = new StackLayout();

                Label timeLabel = addElements.addLabels("Time of Day", "#000000", 10);
                timeLabel.VerticalTextAlignment = TextAlignment.Center;
                timeLabel.FontAttributes = FontAttributes.Bold;
                stackTimePicker.Children.Add(timeLabel);
                stackTimePicker.Children.Add(timePicker1);
                mStackTD.Children.Add(stackTimePicker);

                stackDosage = new StackLayout();

                Label DosageLabel = addElements.addLabels("Dosage", "#000000", 10);
                DosageLabel.VerticalTextAlignment = TextAlignment.Center;
                DosageLabel.FontAttributes = FontAttributes.Bold;
                DosageLabel.Margin = new Thickness(20, 0, 0, 0);
                stackDosage.Children.Add(DosageLabel);

                mStackTD.Children.Add(stackDosage);

                // Each slot has three columns: time, dosage and amount. The dosage column's child
                // 1 is this horizontal stack of Entry then unit Picker, the shape
                // ButtonAddNew_Clicked checks with GetType to tell the columns apart.
                StackLayout stackEntryDosage = new StackLayout { Orientation = StackOrientation.Horizontal };
                Entry entryDosage = new Entry
                {
                    Placeholder = "Enter here",
                    Margin = new Thickness(10, 0, 20, 0)
                };
                stackEntryDosage.Children.Add(entryDosage);

                // The page-level picker is placed here, so type changes affect this first slot
                // only.
                unitPicker.Title = "Select Unit";
                stackEntryDosage.Children.Add(unitPicker);

                stackDosage.Children.Add(stackEntryDosage);

                stackAmount = new StackLayout();

                Label AmountLabel = addElements.addLabels("Amount", "#000000", 10);
                AmountLabel.VerticalTextAlignment = TextAlignment.Center;
                AmountLabel.FontAttributes = FontAttributes.Bold;
                AmountLabel.Margin = new Thickness(20, 0, 0, 0);
                Entry entryAmount = new Entry
                {
                    Placeholder = "Enter here",
                    Keyboard = Keyboard.Numeric,
                    Margin = new Thickness(10, 0, 20, 0)
                };

                // Amount column: label, then a numeric Entry at child 1.
                stackAmount.Children.Add(AmountLabel);
                stackAmount.Children.Add(entryAmount);

                mStackTD.Children.Add(stackAmount);

                // gridTDAUI becomes child 1 of gridFirst, spanning three columns;
                // OnStepperValueChanged, ButtonAddNew_Clicked and BtnUpdate_Clicked reach it
                // through that index.
                gridFirst.Children.Add(gridTDAUI, 0, 1);
                Grid.SetColumnSpan(gridTDAUI, 3);

                frequencyLayout.Children.Add(gridFirst);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                // The frequency stack is root child 3; the time slot grid sits two levels inside
                // it.
                root.Children.Add(frequencyLayout, 0, i);

                i++;
                labelAdd = addElements.addLabels("Precautions", "#000000", 10);
                labelAdd.VerticalTextAlignment = TextAlignment.Center;
                labelAdd.FontAttributes = FontAttributes.Bold;
                entryPrecautions = new Editor
                {
                    AutoSize = EditorAutoSizeOption.TextChanges,
                };
                Frame entryPFrame = new Frame
                {
                    CornerRadius = 0,
                    BorderColor = Color.FromHex("#f0efed"),
                    Content = entryPrecautions
                };

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(labelAdd, 0, i);
                i++;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(entryPFrame, 0, i);
                i++;

                labelAdd = addElements.addLabels("Instructions", "#000000", 10);
                labelAdd.VerticalTextAlignment = TextAlignment.Center;
                labelAdd.FontAttributes = FontAttributes.Bold;
                Frame entryIFrame = new Frame
                {
                    CornerRadius = 0,
                    BorderColor = Color.LightGray,
                    Content = emergencyInstruction = new Editor
                    {
                        AutoSize = EditorAutoSizeOption.TextChanges
                    }
                };

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(labelAdd, 0, i);
                i++;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(entryIFrame, 0, i);
                i++;

                StackLayout boxLayout = new StackLayout();
                StackLayout labelLayout = new StackLayout();
                labelAdd = addElements.addLabels("Route", "#000000", 10);
                labelAdd.VerticalTextAlignment = TextAlignment.Center;
                labelAdd.FontAttributes = FontAttributes.Bold;
                route = new Entry
                {
                    Placeholder = "Enter here",
                    Margin = new Thickness(10, 0, 20, 0)
                };
                List<string> checkboxList = new List<string>();
                checkboxList.Clear();
                checkboxList.Add("Oral");
                checkboxList.Add("Sublingual");
                checkboxList.Add("Rectal");
                checkboxList.Add("Topical");
                checkboxList.Add("Parenteral");
                checkboxList.Add("Injection");
                // Created with id "routeOption", which TappedRadio_Tapped does not treat
                // specially, so tapping a route only moves the check and updates isCompleted.
                routeOptions = radioGroup.createRadioGroup(checkboxList, checkedListRoute, tappedRadioBtn, "routeOption");
                boxLayout.Children.Add(labelAdd);
                boxLayout.Children.Add(routeOptions);

                labelAdd = addElements.addLabels("Status", "#000000", 10);
                labelAdd.VerticalTextAlignment = TextAlignment.Center;
                labelAdd.FontAttributes = FontAttributes.Bold;

                // The same string list is cleared and refilled for the status options.
                checkboxList.Clear();
                checkboxList.Add("New");
                checkboxList.Add("Current");
                checkboxList.Add("Change");
                checkboxList.Add("Discontinued");
                checkedListStatus.Clear();
                medicStatus = radioGroup.createRadioGroup(checkboxList, checkedListStatus, tappedRadioBtn, "medicationStatus");
                medicStatus.Margin = new Thickness(5, 0, 20, 0);
                labelLayout.Children.Add(labelAdd);
                labelLayout.Children.Add(medicStatus);

                // Route on the left and status on the right become root child 8.
                createLayout(boxLayout, labelLayout);

                // Hidden until "Discontinued" is checked or a medication with a saved reason is
                // opened for edit.
                stackReasons = new StackLayout { IsVisible = false };
                labelAdd = addElements.addLabels("Select a reason", "#000000", 10);
                labelAdd.VerticalTextAlignment = TextAlignment.Center;
                labelAdd.FontAttributes = FontAttributes.Bold;
                stackReasons.Children.Add(labelAdd);

                //string picker
                disc_reasonsPicker.Title = "Reasons";
                disc_reasonsPicker.Items.Add("Inappropriate Drug Reactions");
                disc_reasonsPicker.Items.Add("Ineffective Drug Therapy");
                disc_reasonsPicker.Items.Add("Food & Drug Interactions / Duplicate Drug Therapy");
                disc_reasonsPicker.Items.Add("Other");
                stackReasons.Children.Add(disc_reasonsPicker);
                disc_reasonsPicker.SelectedIndexChanged += Disc_reasonsPicker_SelectedIndexChanged;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(stackReasons, 0, i);
                i++;

                // Hidden until "Other" is chosen in the reason picker.
                stackROthers = new StackLayout { IsVisible = false };
                entryOthers = new Entry
                {
                    Placeholder = "Enter Here"
                };
                stackROthers.Children.Add(entryOthers);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(stackROthers, 0, i);
                i++;


                // Shown while status "Change" is checked or loaded for edit.
                stackMedDate = new StackLayout { IsVisible = false };
                labelAdd = addElements.addLabels("Change Medication Date", "#000000", 10);
                labelAdd.VerticalTextAlignment = TextAlignment.Center;
                labelAdd.FontAttributes = FontAttributes.Bold;
                stackMedDate.Children.Add(labelAdd);

                StackLayout entryDateLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                // The picker itself stays hidden; entryDateP acts as its visible field.
                datePicker = new CustomPicker { IsVisible = false };
                datePicker.DateSelected += DatePicker_DateSelected;
                entryDateLayout.Children.Add(datePicker);
                entryDateP = new Entry { Placeholder = "Select Date", HorizontalOptions = LayoutOptions.FillAndExpand };
                entryDateP.Focused += Text_OnFocused;
                entryDateLayout.Children.Add(entryDateP);
                stackMedDate.Children.Add(entryDateLayout);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(stackMedDate, 0, i);
                i++;

                Label reviewLabel = addElements.addLabels("DME Review", "#000000", 10);
                reviewLabel.FontSize = reviewLabel.FontSize + 3;
                reviewLabel.TextDecorations = TextDecorations.Underline;
                reviewLabel.FontAttributes = FontAttributes.Italic;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(reviewLabel, 0, i);
                i++;
                // Tapping the "DME Review" label opens InitialInfo_Rec for this client with
                // "Medications".
                TapGestureRecognizer tapGestureDME = new TapGestureRecognizer();
                tapGestureDME.Tapped += TapGestureDME_Tapped;
                reviewLabel.GestureRecognizers.Add(tapGestureDME);

                // Root child 13. Its Parent is root, which ButtonAddNew_Clicked uses to find the
                // list stack and the time grid. In edit mode its ClassId holds the medication id
                // and its text reads "Update Medication".
                buttonAddNewMed = addElements.addButtons("Add Another", "#FF5A09", 20);
                buttonAddNewMed.BackgroundColor = Color.White;
                buttonAddNewMed.TextColor = Color.FromHex("#FF5A09");
                buttonAddNewMed.BorderColor = Color.FromHex("#FF5A09");
                buttonAddNewMed.BorderWidth = 1;
                buttonAddNewMed.FontAttributes = FontAttributes.Bold;
                buttonAddNewMed.HorizontalOptions = LayoutOptions.Center;
                buttonAddNewMed.WidthRequest = 250;
                buttonAddNewMed.Clicked += ButtonAddNew_Clicked;
                buttonAddNewMed.Margin = new Thickness(20, 20, 20, 20);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(buttonAddNewMed, 0, i);
                i++;


                // root becomes parentStack child 1.
                parentStack.Children.Add(root);

                scroll_Link.Content = parentStack;

                // Not awaited: the fetch fills the page after the constructor has returned.
                GetClientsMedicData();
            }
            catch (Exception ex)
            {
                // Runs the fetch even if building the form failed part way.
                GetClientsMedicData();
            }
        }


        /// <summary>
        /// Opens the DME review page; PushAsync is not awaited, so the catch sees only errors
        /// thrown before the push starts.
        /// </summary>
        private void TapGestureDME_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new InitialInfo_Rec(clientIndex, "Medications"));
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Refills the first slot's unit list from the medication type. For example "Ointment" or
        /// "Powder" leave only "gm", "Syringes" only "ml", and "Syrup" gives "ml" plus the two
        /// spoon units. The final else covers an item outside the six types and offers all five
        /// units.
        /// </summary>
        private void AmountUnitPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var p = (Picker)sender;
                var selectPicker = p.SelectedItem;

                if (selectPicker.Equals("Tablet"))
                {
                    unitPicker.Items.Clear();
                    unitPicker.Items.Add("mg");
                    unitPicker.Items.Add("(tbsp)Tablespoon");
                    unitPicker.Items.Add("(tsp)Teaspoon");
                }
                else if (selectPicker.Equals("Syrup"))
                {
                    unitPicker.Items.Clear();
                    unitPicker.Items.Add("ml");
                    unitPicker.Items.Add("(tbsp)Tablespoon");
                    unitPicker.Items.Add("(tsp)Teaspoon");
                }
                else if (selectPicker.Equals("Ointment"))
                {
                    unitPicker.Items.Clear();
                    unitPicker.Items.Add("gm");
                }
                else if (selectPicker.Equals("Capsule"))
                {
                    unitPicker.Items.Clear();
                    unitPicker.Items.Add("mg");
                    unitPicker.Items.Add("(tbsp)Tablespoon");
                    unitPicker.Items.Add("(tsp)Teaspoon");
                }
                else if (selectPicker.Equals("Syringes"))
                {
                    unitPicker.Items.Clear();
                    unitPicker.Items.Add("ml");
                }
                else if (selectPicker.Equals("Powder"))
                {
                    unitPicker.Items.Clear();
                    unitPicker.Items.Add("gm");
                }
                else
                {
                    unitPicker.Items.Clear();
                    unitPicker.Items.Add("ml");
                    unitPicker.Items.Add("mg");
                    unitPicker.Items.Add("(tbsp)Tablespoon");
                    unitPicker.Items.Add("(tsp)Teaspoon");
                    unitPicker.Items.Add("gm");
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Adds or removes one time slot per step. Example: going from 2 to 3 places a new frame at
        /// row 2 of the slot grid; going from 3 to 2 removes the grid's last child, which is the
        /// bottom slot as long as slots were added in row order. New slots get a fixed five-unit
        /// list, not the type-based list of the first slot.
        /// </summary>
        private void OnStepperValueChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                Stepper stepper = (Stepper)sender;
                StackLayout stackLayout = ((StackLayout)stepper.Parent);
                StackLayout stackTimePresend = (StackLayout)stackLayout.Parent;
                // The stepper, its row and the time grid share one Grid: the stepper sits two
                // parents up, and the time slot grid is that Grid's child 1 (gridTDAUI). Changing
                // the nesting in LoadMainUI or the edit path breaks these casts, and the catch
                // below hides the failure.
                Grid gridTimeSelector = (Grid)((Grid)stackTimePresend.Parent).Children[1];//Grid where we are putting TimePicker

                // The label and strFrequencyValue follow the stepper on every step, in either
                // direction.
                strFrequencyValue = e.NewValue + "";
                lblFrequencyValue.Text = $"{e.NewValue}";

                StackLayout firstLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

                Frame mFrame = new Frame { HasShadow = false };
                StackLayout mStack = new StackLayout { Orientation = StackOrientation.Horizontal };
                mFrame.Content = mStack;

                StackLayout mStack1 = new StackLayout();
                Label timeLabel = addElements.addLabels("Time of Day", "#000000", 10);
                timeLabel.VerticalTextAlignment = TextAlignment.Center;
                timeLabel.FontAttributes = FontAttributes.Bold;
                mStack1.Children.Add(timeLabel);
                TimePicker timePicker = new TimePicker { Format = "hh:mm tt" };
                mStack1.Children.Add(timePicker);
                mStack.Children.Add(mStack1);

                stackDosage = new StackLayout();
                Label DosageLabel = addElements.addLabels("Dosage", "#000000", 10);
                DosageLabel.VerticalTextAlignment = TextAlignment.Center;
                DosageLabel.FontAttributes = FontAttributes.Bold;
                DosageLabel.Margin = new Thickness(20, 0, 0, 0);
                stackDosage.Children.Add(DosageLabel);

                StackLayout stackDosageLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Entry DosageEntry = new Entry
                {
                    Placeholder = "Enter here",
                    Margin = new Thickness(10, 0, 20, 0)
                };
                stackDosageLayout.Children.Add(DosageEntry);

                Picker unitPicker = new Picker();
                unitPicker.Title = "Select Unit";
                unitPicker.Items.Add("ml");
                unitPicker.Items.Add("mg");
                unitPicker.Items.Add("(tbsp)Tablespoon");
                unitPicker.Items.Add("(tsp)Teaspoon");
                unitPicker.Items.Add("gm");
                stackDosageLayout.Children.Add(unitPicker);

                stackDosage.Children.Add(stackDosageLayout);

                mStack.Children.Add(stackDosage);

                stackAmount = new StackLayout();

                Label AmountLabel = addElements.addLabels("Amount", "#000000", 10);
                AmountLabel.VerticalTextAlignment = TextAlignment.Center;
                AmountLabel.FontAttributes = FontAttributes.Bold;
                AmountLabel.Margin = new Thickness(20, 0, 0, 0);
                Entry entryAmount = new Entry
                {
                    Placeholder = "Enter here",
                    Keyboard = Keyboard.Numeric,
                    Margin = new Thickness(10, 0, 20, 0)
                };

                stackAmount.Children.Add(AmountLabel);
                stackAmount.Children.Add(entryAmount);

                mStack.Children.Add(stackAmount);

                // A new slot frame is always built, but it is only attached when the value goes
                // up. With Maximum = 5, at most five slots exist at rows 0 to 4, each placed at
                // row NewValue - 1.
                if (e.NewValue > e.OldValue)
                {
                    root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    gridTimeSelector.Children.Add(mFrame, 0, (int)e.NewValue - 1);

                    if(isEdit)
                        Grid.SetColumnSpan(mFrame, 3);

                    // indexPickerUI mirrors the slot count: 1, plus one per rise, minus one per
                    // fall.
                    indexPickerUI++;
                }
                else
                    if (e.NewValue >= 1)
                {
                    root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    gridTimeSelector.Children.Remove(gridTimeSelector.Children[gridTimeSelector.Children.Count - 1]);
                    indexPickerUI--;
                }

                stepper1Time = false;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Keeps the raw date in SelectedDate and writes its MM-dd-yyyy text into entryDateP, which
        /// is the value later sent with the medication.
        /// </summary>
        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                (SelectedDate) = e.NewDate;
                Format = "MM-dd-yyyy";

                if (!string.IsNullOrEmpty(Format))
                {
                    e.NewDate.ToString("MM-dd-yyyy");
                }
                else
                {
                    e.NewDate.ToString(Format);
                }

                // Format is always set just above, so the date is always shown as MM-dd-yyyy.
                entryDateP.Text = string.IsNullOrEmpty(Format) ? e.NewDate.ToString(Format) : e.NewDate.ToString("MM-dd-yyyy");
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Focusing the date entry moves focus to the hidden picker, so the entry never keeps focus
        /// and its text is set only through DatePicker_DateSelected or by code.
        /// </summary>
        private void Text_OnFocused(object sender, FocusEventArgs e)
        {
            try
            {
                // On iOS the focus swap is posted to the main thread so the date picker opens
                // after the entry's own focus handling finishes.
                if (Device.RuntimePlatform == "iOS")
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        entryDateP.Unfocus();
                        datePicker.Focus();
                    });
                }
                else
                {
                    entryDateP.Unfocus();
                    datePicker.Focus();
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Toggles the allergy form: sender is the allergy header, whose image at child 0 switches
        /// between plus and minus.
        /// </summary>
        private void Tapped_AllergiesLayout(object sender, EventArgs e)
        {
            try
            {
                StackLayout addNewLayout = (StackLayout)sender;

                Image imageP = (Image)addNewLayout.Children[0];

                StackLayout stackAddnew = (StackLayout)addNewLayout.Parent;
                // This assumes the tapped header's parent stack holds the answers Grid at child 3.
                StackLayout stackPrev = (StackLayout)stackAddnew.Children[2];
                Grid gridAnswers = (Grid)stackAddnew.Children[3];
                if (!gridAnswers.IsVisible)
                {
                    imageP.Source = "careplan_minus.png";
                    gridAnswers.IsVisible = true;
                }
                else
                {
                    gridAnswers.IsVisible = false;
                    imageP.Source = "careplan_plus.png";

                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Loads saved allergy answers and the question list, then builds the allergy section with
        /// createUI. It has no try of its own: a failed request or a non-success status throws to
        /// the caller, GetClientsMedicData, whose catch tracks it, and the allergy section is then
        /// not built.
        /// </summary>
        public async Task ServiceCallGetAllergyData()
        {
            indicator_layout.IsVisible = true;

            using (var client = new HttpClient())
            {
                var json = "application/json";

                JObject keyValues4 = new JObject();
                keyValues4.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                // Throws if "nurseId" is missing from Application.Current.Properties.
                keyValues4.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());

                var response = await client.PostAsync("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/CareClientAllergyInformationWS/getCareClientAllergyInformation", new StringContent(keyValues4.ToString(), Encoding.UTF8, json));
                response.EnsureSuccessStatusCode();
                var jsonString = await response.Content.ReadAsStringAsync();
                Response_Treat_Allergies result = JsonConvert.DeserializeObject<Response_Treat_Allergies>(jsonString);
                String responseCode = result.responseCode;

                #region Segment.Io Response
                // Each service reply is tracked through the analytics client under an event name,
                // with the user's email, the response code and the message.
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS CareClientAllergyInformationWS/getCareClientAllergyInformation",
                new Properties()
                .Add("User Email", QualaVio.Utils.Settings.Email)
                .Add("Response Code ", result.responseCode)
                .Add("Response Message ", result.responseMessage));
                #endregion Segment Io

                scroll_Link.Content = parentStack;

                List<string> LoadcheckboxList = new List<string>();

                // Code "102" carries saved allergy answers and the None flags. "104" carries only
                // the question list. Any other code builds the UI with no questions.
                if (responseCode.Equals("102"))
                {
                    LoadcheckboxList.Clear();

                    // With several elements, the None flags and editor texts of the last one win,
                    // while questions from all elements are appended.
                    foreach (TreatAllergiesList element in result.list)
                    {
                        strAllergiesNone1 = element.isMedicalAllergy;
                        strAllergiesNone2 = element.isFoodAllergy;
                        strAllergiesNone3 = element.isEnvironmentalAllergy;

                        strEditor1 = element.medicalAllergy;
                        strEditor2 = element.foodAllergy;
                        strEditor3 = element.environmentalAllergy;

                        if (element.allergyList != null)
                        {
                            foreach (Allergies_Defined data in element.allergyList)
                            {
                                quesID.Add(data.queId);
                                allergiesQuestions.Add(data.questions);
                                // Only questions answered exactly "yes" start checked, and their
                                // ids seed answerId, which ServiceSaveData sends back.
                                if (!string.IsNullOrWhiteSpace(data.answer) && data.answer.Equals("yes"))
                                {
                                    allergiesAnswers.Add(data.questions);
                                    answerId.Add(data.queId);
                                }
                            }
                        }
                    }
                }
                else if (responseCode.Equals("104"))
                {
                    // Code "104" leaves the None flags and editor texts empty, so all three
                    // editors start enabled and blank.
                    foreach (TreatAllergiesList element in result.list)
                    {
                        if (element.allergyList != null)
                        {
                            foreach (Allergies_Defined data in element.allergyList)
                            {
                                quesID.Add(data.queId);
                                allergiesQuestions.Add(data.questions);
                                if (!string.IsNullOrWhiteSpace(data.answer) && data.answer.Equals("yes"))
                                {
                                    allergiesAnswers.Add(data.questions);
                                    answerId.Add(data.queId);
                                }
                            }
                        }
                    }
                }
                // The allergy section is built only after the response has filled the question
                // lists, because createUI reads them once.
                createUI();
            }

            indicator_layout.IsVisible = false;
        }

        /// <summary>
        /// Toggles root the same way: sender is the "View Medication" header at parentStack child
        /// 0, and child 1 is root.
        /// </summary>
        private void Tapped_MedicationLayout(object sender, EventArgs e)
        {
            try
            {
                StackLayout addNewLayout = (StackLayout)sender;

                Image imageP = (Image)addNewLayout.Children[0];

                StackLayout stackAddnew = (StackLayout)addNewLayout.Parent;
                StackLayout stackPrev = (StackLayout)stackAddnew.Children[0];
                Grid gridAnswers = (Grid)stackAddnew.Children[1];

                if (!gridAnswers.IsVisible)
                {
                    imageP.Source = "careplan_minus.png";
                    gridAnswers.IsVisible = true;
                }
                else
                {
                    gridAnswers.IsVisible = false;
                    imageP.Source = "careplan_plus.png";

                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Validates the form, turns it into one Med_List appended to medicationList, draws a
        /// summary card and resets the form for the next entry. Checks run in the order name, type,
        /// route, status; the first one that fails marks its control and returns before the busy
        /// indicator appears, leaving everything else untouched.
        /// </summary>
        private async void ButtonAddNew_Clicked(object sender, EventArgs e)
        {
            try
            {
                Med_List_Model medicationModel = new Med_List_Model();
                List<Med_List> newMedicationList = new List<Med_List>();
                medicationModel.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                medicationModel.nurseUUID = Application.Current.Properties["nurseId"].ToString();

                Button button = (Button)sender;

                Med_List addList = new Med_List();
                // The frequency is read from the label, which can hold a value loaded by
                // BtnUpdate_Clicked rather than the stepper's own value.
                strFrequencyValue = lblFrequencyValue.Text;
                // In edit mode the id comes from the button's ClassId, which BtnUpdate_Clicked
                // sets from the medication being edited.
                if (isEdit)
                    addList.medicationId = button.ClassId;

                if (string.IsNullOrWhiteSpace(medicationName.Text))
                {
                    medicationName.PlaceholderColor = Color.Red;
                    medicationName.Focus();
                    return;
                }

                if (amountUnitPicker.SelectedIndex < 0)
                {
                    amountUnitPicker.Focus();
                    return;
                }

                // GetSelectedValue yields the text of the checked route, or blank when none is
                // checked.
                var routeOp = await radioGroup.GetSelectedValue(routeOptions);

                if (string.IsNullOrWhiteSpace(routeOp))
                {
                   // Red marks the missing choice; a successful add sets both radio grids back to
                   // white.
                   routeOptions.BackgroundColor = Color.Red;
                    return;
                }

                var statusOp = await radioGroup.GetSelectedValue(medicStatus);
                if (string.IsNullOrWhiteSpace(statusOp))
                {
                    medicStatus.BackgroundColor = Color.Red;
                    return;
                }

                // Shown only once validation has passed; the lines after the outer catch hide it
                // again.
                indicator_layout.IsVisible = true;

                addList.medicationName = medicationName.Text;
                addList.amountUnit = amountUnitPicker.SelectedItem + "";
                addList.frequency = strFrequencyValue;
                addList.route = routeOp;
                addList.status = statusOp;
                if (!string.IsNullOrWhiteSpace(entryPrecautions.Text))
                {
                    addList.precautions = entryPrecautions.Text;
                }
                if (!string.IsNullOrWhiteSpace(emergencyInstruction.Text))
                {
                    addList.instructions = emergencyInstruction.Text;
                }
                // An "Other" free-text reason replaces the picker choice, but only when text was
                // typed and the entry is shown under a shown reason picker.
                if (stackReasons.IsVisible && stackROthers.IsVisible && !string.IsNullOrWhiteSpace(entryOthers.Text))
                {
                    strReason = entryOthers.Text;
                }
                if (!string.IsNullOrWhiteSpace(strReason))
                {
                    addList.discontinuedReason = strReason;
                }
                else
                {
                    // Empty strings rather than null are stored when there is no reason or no
                    // date.
                    addList.discontinuedReason = "";
                }
                if (!string.IsNullOrWhiteSpace(entryDateP.Text))
                {
                    addList.medicationChangeDate = entryDateP.Text;
                }
                else
                {
                    addList.medicationChangeDate = "";
                }

                newMedicationList.Add(addList);
                // medicationList collects every card added since the last successful save. The
                // whole list is sent by AddClientsMedicData or UpdateClientsMedicData and cleared
                // only on response code "102".
                medicationList.Add(addList);

                // The button's parent is root, and root's child 0 is the "Previously Added
                // Medication" stack. The new summary card is inserted into that stack.
                Grid mainLayoutParent = (Grid)button.Parent;
                // Root child 0, the list stack that receives the new card.
                StackLayout mainLayoutList = (StackLayout)mainLayoutParent.Children[0];

                //Add new list field view!
                Frame mainViewLayout = new Frame { HasShadow = false };
                mainViewLayout.BorderColor = Color.FromHex("#393939");
                mainViewLayout.Margin = new Thickness(0, 0, 0, 10);
                Grid addLabelListLayout = new Grid();
                mainViewLayout.Content = addLabelListLayout;
                addLabelListLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                addLabelListLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                addLabelListLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                // Card positions as (column, row): Name (0,0), Dosage (1,0), Amount (0,1),
                // Frequency (1,1), Route (0,2), Status (1,2), Time of Day (0,3), Medication Date
                // (1,3), then Reason, Precautions and Instructions spanning both columns in rows 4
                // to 6. Fetched cards use another layout, with precautions at (1,3) and the date
                // and reason in row 4.
                Label addBoxLabel = addElements.addLabels("Name: " + medicationName.Text, "#000000", 10);
                addLabelListLayout.Children.Add(addBoxLabel, 0, 0);

                addBoxLabel = addElements.addLabels("Frequency: " + strFrequencyValue, "#000000", 10);
                addLabelListLayout.Children.Add(addBoxLabel, 1, 1);

                addBoxLabel = addElements.addLabels("Route: " + routeOp, "#000000", 10);
                addLabelListLayout.Children.Add(addBoxLabel, 0, 2);

                addBoxLabel = addElements.addLabels("Status: " + statusOp, "#000000", 10);
                addLabelListLayout.Children.Add(addBoxLabel, 1, 2);

                // Child 3 of the button's parent Grid is the frequency StackLayout built in
                // LoadMainUI, which holds gridFirst. Its child 1 is gridTDAUI, the grid of time
                // slots. This depends on the rows in LoadMainUI being added in their current
                // order.
                var viewParent = (Grid)((StackLayout)((Grid)button.Parent).Children[3]).Children[0];

                // The time slot grid, gridTDAUI, reached by position.
                Grid viewParentG = (Grid)viewParent.Children[1];

                try
                {
                    // Cleared here, filled by the loop below and copied into addList after it.
                    timeOfDaysList.Clear();

                    FormattedString strDosage = new FormattedString();
                    strDosage.Spans.Add(new Span { Text = "Dosage: " });

                    FormattedString strAmount = new FormattedString();
                    strAmount.Spans.Add(new Span { Text = "Amount: " });

                    List<TimeOfDay> listOfTimeOfDays = new List<TimeOfDay>();
                    List<string> dosageStack = new List<string>();
                    List<string> amountStack = new List<string>();
                    List<string> timeStack = new List<string>();

                    try
                    {
                        // Each child of the time grid is expected to be a Frame whose content is a
                        // horizontal StackLayout of three columns: time, dosage and amount. Each
                        // column is a StackLayout whose child 1 marks what it holds.
                        for (int i = 0; i < viewParentG.Children.Count; i++) //iteration through each Picker1 stack
                        {
                            // A child that is not a Frame makes this cast throw; the catch then
                            // skips the remaining slots and the card's Dosage, Amount and Time
                            // labels.
                            StackLayout stackT = (StackLayout)((Frame)viewParentG.Children[i]).Content;

                            TimeOfDay timeOfDay1 = new TimeOfDay();

                            // The foreach casts each column to StackLayout; every column built on
                            // this page is one.
                            foreach (StackLayout s1 in stackT.Children)
                            {
                                // Child 1 being a TimePicker marks the time column. The TimeSpan
                                // is formatted through DateTime.Parse so it is stored as "hh:mm
                                // tt", for example 14:30 becomes "02:30 PM".
                                if (s1.Children[1].GetType().Equals(typeof(TimePicker)))
                                {
                                    try
                                    {
                                        // Time pickers are not reset after reading, so the next
                                        // medication starts with the same times.
                                        TimePicker pickerTime = (TimePicker)s1.Children[1];

                                        var time1 = pickerTime.Time;

                                        time1 = pickerTime.Time;
                                        DateTime dt = DateTime.Parse(time1 + string.Empty);
                                        var getTimec = dt.ToString("hh:mm tt");
                                        timeOfDay1.timeofDay = getTimec;
                                        timeStack.Add(getTimec);
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }

                                // Child 1 being a StackLayout marks the dosage column, holding
                                // Entry then unit Picker. The entry and picker are cleared after
                                // reading so the next medication starts empty.
                                if (s1.Children[1].GetType().Equals(typeof(StackLayout)))
                                {
                                    try
                                    {
                                        StackLayout getDetailStack = (StackLayout)s1.Children[1];

                                        Entry getEntry0 = (Entry)getDetailStack.Children[0];
                                        Picker getPicker0 = (Picker)getDetailStack.Children[1];

                                        if (!string.IsNullOrWhiteSpace(getEntry0.Text))
                                        {
                                            timeOfDay1.dosage = getEntry0.Text;
                                            // Example: "5" with unit "mg" shows "5 mg" on the
                                            // card. A blank dosage is left off the card but still
                                            // stored on the slot as an empty string.
                                            dosageStack.Add(getEntry0.Text + " " + getPicker0.SelectedItem);
                                        }
                                        else
                                        {
                                            timeOfDay1.dosage = "";
                                        }
                                        if (getPicker0.SelectedItem != null)
                                        {
                                            timeOfDay1.dosageUnit = getPicker0.SelectedItem + "";
                                        }
                                        else
                                        {
                                            timeOfDay1.dosageUnit = "";
                                        }

                                        getPicker0.SelectedItem = null;
                                        getEntry0.Text = "";
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }

                                // Child 1 being an Entry marks the amount column.
                                if (s1.Children[1].GetType().Equals(typeof(Entry)))
                                {
                                    try
                                    {
                                        Entry getEntry0 = (Entry)s1.Children[1];
                                        if (!string.IsNullOrWhiteSpace(getEntry0.Text))
                                        {
                                            amountStack.Add(getEntry0.Text);
                                            timeOfDay1.amount = getEntry0.Text;
                                        }
                                        else
                                        {
                                            timeOfDay1.amount = "";
                                        }

                                        getEntry0.Text = "";
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }
                            }

                            // One TimeOfDay is added per slot frame, even when its dosage and
                            // amount are empty, so the count matches the number of slots shown.
                            timeOfDaysList.Add(timeOfDay1);

                        }

                        Label addList1Label;
                        // Example: two slots with "5 mg" and "10 ml" show "Dosage: 5 mg, 10 ml".
                        // The label is made with the joined text, then its FormattedText replaces
                        // it with the prefix span followed by that text.
                        addList1Label = addElements.addLabels($"{String.Join(", ", dosageStack)}", "#000000", 10);
                        strDosage.Spans.Add(new Span { Text = addList1Label.Text, TextColor = Color.FromHex("#000000") });
                        addList1Label.FormattedText = strDosage;
                        addLabelListLayout.Children.Add(addList1Label, 1, 0);

                        addList1Label = addElements.addLabels($"{String.Join(", ", amountStack)}", "#000000", 10);
                        strAmount.Spans.Add(new Span { Text = addList1Label.Text, TextColor = Color.FromHex("#000000") });
                        addList1Label.FormattedText = strAmount;
                        addLabelListLayout.Children.Add(addList1Label, 0, 1);

                        FormattedString strTime = new FormattedString();
                        strTime.Spans.Add(new Span { Text = "Time of Day: " });

                        addList1Label = addElements.addLabels($"{String.Join(", ", timeStack)}", "#000000", 10);
                        strTime.Spans.Add(new Span { Text = addList1Label.Text, TextColor = Color.FromHex("#000000") });
                        addList1Label.FormattedText = strTime;
                        addLabelListLayout.Children.Add(addList1Label, 0, 3);

                        // Example: three slots normally give "3", since each slot's picker
                        // contributes one time. The label is overwritten again further down with
                        // the frame count.
                        lblFrequencyValue.Text = $"{timeStack.Count}";

                    }
                    catch (Exception ex)
                    {

                    }

                }

                catch (Exception ex)
                {

                }

                // ToArray gives the medication its own array, so clearing timeOfDaysList on the
                // next add does not change it.
                addList.timeofDayList = timeOfDaysList.ToArray();

                if (!string.IsNullOrWhiteSpace(entryDateP.Text))
                {
                    addBoxLabel = addElements.addLabels("Medication Date: " + entryDateP.Text, "#000000", 10);
                    addLabelListLayout.Children.Add(addBoxLabel, 1, 3);
                }

                // strReason can hold the Other text here, since it was replaced above.
                if (!string.IsNullOrWhiteSpace(strReason))
                {
                    addBoxLabel = addElements.addLabels("Reason: " + strReason, "#000000", 10);
                    addLabelListLayout.Children.Add(addBoxLabel, 0, 4);
                    Grid.SetColumnSpan(addBoxLabel, 2);
                }

                if (!string.IsNullOrWhiteSpace(entryPrecautions.Text))
                {
                    addBoxLabel = addElements.addLabels("Precautions: " + entryPrecautions.Text, "#000000", 10);
                    addLabelListLayout.Children.Add(addBoxLabel, 0, 5);
                    Grid.SetColumnSpan(addBoxLabel, 2);
                }

                if (!string.IsNullOrWhiteSpace(emergencyInstruction.Text))
                {
                    addBoxLabel = addElements.addLabels("Instructions: " + emergencyInstruction.Text, "#000000", 10);

                    addLabelListLayout.Children.Add(addBoxLabel, 0, 6);
                    Grid.SetColumnSpan(addBoxLabel, 2);
                }

                // The card is inserted before the last child of the list stack, so the
                // signature/save stack appended in GetClientsMedicData stays at the bottom.
                mainLayoutList.Children.Insert(mainLayoutList.Children.Count - 1, mainViewLayout);
                // Showing the signature stack makes Save reachable from the first added card on.
                stackSignPad.IsVisible = true;

                // Radio selections are cleared so the next medication starts with none;
                // checkedListRoute and checkedListStatus are not touched here.
                await radioGroup.UnsetAllValues(routeOptions);
                await radioGroup.UnsetAllValues(medicStatus);

                entryDateP.Text = "";
                // Setting -1 raises Disc_reasonsPicker_SelectedIndexChanged, whose null read is
                // caught there; strReason is cleared two lines down instead.
                disc_reasonsPicker.SelectedIndex = -1;
                entryOthers.Text = "";
                strReason = "";

                // ClassId is cleared, but isEdit stays true until an update returns "102", so
                // medications added after an edit carry a null medicationId and the next Save
                // still goes to the update service.
                buttonAddNewMed.Text = "Add Another";
                buttonAddNewMed.ClassId = null;

                // Example: two slot frames give "2". The stepper's Value is not changed here.
                lblFrequencyValue.Text = $"{viewParentG.Children.Count}";

                mainLayoutParent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                routeOptions.BackgroundColor = Color.White;
                medicStatus.BackgroundColor = Color.White; 
                // The name, precautions and instructions are cleared; the type picker keeps its
                // selection and the slot times keep their values.
                medicationName.Text = null;
                strFrequencyValue = null;
                route.Text = null;
                emergencyInstruction.Text = null;
                entryPrecautions.Text = null;
                medicationName.PlaceholderColor = Color.Black;
                newMedicationList = null;
                button = null;
                button = null;
                addList = null;
                mainLayoutParent = null;
                viewParentG = null;
            }
            catch (Exception ex)
            {

            }

            // Validation returns skip these two lines; they run after a completed add or a caught
            // failure.
            scroll_Link.Content = parentStack;
            indicator_layout.IsVisible = false;
        }

        /// <summary>
        /// Sends every pending medication in one request, together with the client, nurse,
        /// signature URL, session token and the page-level purpose, missed-medicine and notes
        /// fields, which apply to the whole batch. Only code "102" clears medicationList and the
        /// pad and records the "List" tab; other outcomes alert and keep both for a retry.
        /// Exceptions are tracked but show no alert.
        /// </summary>
        public async Task AddClientsMedicData(string strImagePath)
        {
            try
            {
                Med_List_Model meidcationJsonArray = new Med_List_Model();

                meidcationJsonArray.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                meidcationJsonArray.nurseUUID = Application.Current.Properties["nurseId"].ToString();
                meidcationJsonArray.signatureURL = strImagePath;
                // The session token travels in the JSON body, not in a header.
                meidcationJsonArray.jwtToken = Settings.SessionId;

                try
                {
                    // Assigned before the reads below, so it is sent even if one of them throws.
                    meidcationJsonArray.medicinePurpose = strMedicinePurpose;

                    if (!string.IsNullOrWhiteSpace(autoComplete.Text))
                    {
                        meidcationJsonArray.missedMedicineName = autoComplete.Text;
                    }

                    if (!string.IsNullOrWhiteSpace(entryNoDays.Text))
                    {
                        meidcationJsonArray.missedDays = entryNoDays.Text;
                    }
                    // "Not Selected" is the picker's placeholder item and is never sent as a
                    // missed reason.
                    if (!string.IsNullOrWhiteSpace(reasonPicker.SelectedItem + "") && !reasonPicker.SelectedItem.Equals("Not Selected"))
                    {
                        meidcationJsonArray.missedReason = reasonPicker.SelectedItem + "";
                    }
                    if (!string.IsNullOrWhiteSpace(editorNotes.Text))
                    {
                        meidcationJsonArray.nurseNotes = editorNotes.Text;
                    }
                }
                catch (Exception ex)
                {

                }

                // The array is a snapshot; medicationList itself is cleared only on a "102" reply.
                meidcationJsonArray.medicationList = medicationList.ToArray();

                String meidcationJsonArrayText = JsonConvert.SerializeObject(meidcationJsonArray);

                using (var client = new HttpClient())
                {
                    var json = "application/json";

                    var response = await client.PostAsync(
                        "https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMedicationListInformationWS/addClientMedications",
                        new StringContent(meidcationJsonArrayText, Encoding.UTF8, json));

                    #region Segment.Io Response
                    // The HTTP status is tracked before the body is read, so failed requests are
                    // tracked too.
                    Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS CareClientMedicationListInformationWS/addClientMedications",
                             new Properties()
                             .Add("User Email", QualaVio.Utils.Settings.Email)
                             .Add("Request Status", response.StatusCode));
                    #endregion Segment Io

                    // Non-success HTTP statuses show the retry alert and keep medicationList, so
                    // the next save resends the same items.
                    if (response.IsSuccessStatusCode)
                    {
                        response.EnsureSuccessStatusCode();
                        var jsonString = await response.Content.ReadAsStringAsync();
                        // The add service's reply is read with the same wrapper as the fetch,
                        // using only ResponseCode.
                        JsonGetResponse result = JsonConvert.DeserializeObject<JsonGetResponse>(jsonString);
                        String responseCode = result.ResponseCode;

                        #region Segment.Io Response
                        Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS CareClientMedicationListInformationWS/addClientMedications",
                                        new Properties()
                         .Add("User Email", QualaVio.Utils.Settings.Email)
                                        .Add("Response Code", result.ResponseCode));
                        #endregion Segment Io

                        if (responseCode.Equals("102"))
                        {
                            await DisplayAlert("Message", "Data saved successfully", "Ok");
                            medicationList.Clear();
                            signaturePadView.Clear();
                            try
                            {

                                // Marks the "List" tab done: the entry goes into the shared
                                // AssessmentsView.AllTabsList, and that whole list is stored with
                                // the row. Each successful save appends another entry, and any
                                // failure here is swallowed after the success alert.
                                CheckTabsModel checkTabsModel = new CheckTabsModel();
                                AddCheckTabs addCheckTabs = new AddCheckTabs();
                                addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                                addCheckTabs.isTabChecked = true;
                                addCheckTabs.tabName = "List";

                                checkTabsModel.DataList.Add(addCheckTabs);
                                AssessmentsView.AllTabsList.Add(addCheckTabs);
                                CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table
                                {
                                    TabName = "List",
                                    AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = AssessmentsView.AllTabsList
                                };
                                await dBConnection.AddCheckedTabs(checkedTabs_Table);
                            }
                            catch (Exception ex)
                            {

                            }

                        }
                        else
                        {
                            // A success status with any code other than "102" shows the retry
                            // alert and keeps medicationList.
                            await DisplayAlert("Message", "Data not added, Please try again.", "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not added, Please try again.", "Ok");
                    }

                }

                scroll_Link.Content = parentStack;
            }
            catch (Exception ex)
            {
                // The catch restores the page content and tracks the stack trace and message; the
                // user sees no alert.
                scroll_Link.Content = parentStack;

                #region Segment.Io Exception
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception",
                           new Properties()
                           .Add("User Email", QualaVio.Utils.Settings.Email)
                           .Add("Exception", ex.StackTrace)
                           .Add("Exception Message", ex.Message)
                           .Add("Exception Function", "List/AddClientsMedicData")
                           .Add("WS", "CareClientMedicationListInformationWS/addClientMedications"));
                #endregion Segment Io
            }
        }

        /// <summary>
        /// Fetches saved medications and draws one card per item. Then, whatever the response code,
        /// it builds the signature stack and awaits the allergy load. A network failure or
        /// non-success status skips both and is only tracked; the indicator is hidden at the end in
        /// every case.
        /// </summary>
        public async Task GetClientsMedicData()
        {
            indicator_layout.IsVisible = true;

            try
            {
                using (var client = new HttpClient())
                {
                    var json = "application/json";

                    JObject keyValues4 = new JObject();
                    // Only the client id is sent; this request carries no nurse id.
                    keyValues4.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);

                    var response = await client.PostAsync(
                        "https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMedicationListInformationWS/getCareClientMedicationListInformation",
                        new StringContent(keyValues4.ToString(), Encoding.UTF8, json));

                    // A non-success status throws here into the outer catch, skipping the
                    // signature stack and the allergy load.
                    response.EnsureSuccessStatusCode();
                    var jsonString = await response.Content.ReadAsStringAsync();
                    JsonGetResponse responseList = JsonConvert.DeserializeObject<JsonGetResponse>(jsonString);
                    String responseCode = responseList.ResponseCode;

                    #region Segment.Io Response
                    Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS CareClientMedicationListInformationWS/getCareClientMedicationListInformation",
         new Properties()
         .Add("User Email", QualaVio.Utils.Settings.Email)
         .Add("Response Code", responseList.ResponseCode));
                    #endregion Segment Io

                    try
                    {
                        if (responseCode.Equals("102"))
                        {

                            // A null list throws into the inner catch below, which still lets the
                            // signature stack be built.
                            foreach (Med_List_Model element in responseList.list)
                            {
                                // Each response element overwrites allMedicalList, so with several
                                // elements only the last one's medications stay editable, while
                                // cards are drawn for all of them.
                                allMedicalList = element.medicationList.ToList();

                                foreach (Med_List data in element.medicationList)
                                {
                                    // root's child 0 is the "Previously Added Medication" stack.
                                    // Cards are appended after its title label, which the edit
                                    // index mapping relies on.
                                    StackLayout mainLayoutParent = (StackLayout)root.Children[0];

                                    Frame mainViewLayout = new Frame { HasShadow = false };
                                    mainViewLayout.BorderColor = Color.FromHex("#393939");
                                    mainViewLayout.Margin = new Thickness(0, 0, 0, 10);
                                    mainViewLayout.Padding = 5;
                                    Grid addLabelListLayout = new Grid();


                                    // Each card's button carries the medication id in ClassId and
                                    // opens BtnUpdate_Clicked.
                                    btnUpdateMedication = new Button { Text = "Update Medication", BackgroundColor = Color.White, FontAttributes = FontAttributes.Bold, TextColor = Color.FromHex("#FF5A09"), BorderWidth = 1, BorderColor = Color.FromHex("#FF5A09"), HorizontalOptions = LayoutOptions.Center, ClassId = data.medicationId, Margin = new Thickness(0, 2, 0, 5), WidthRequest = 250 };
                                    btnUpdateMedication.Clicked += BtnUpdate_Clicked;
                                    mainViewLayout.Content = addLabelListLayout;
                                    if (!string.IsNullOrWhiteSpace(data.medicationName))
                                    {
                                        // Fetched card positions as (column, row): Name (0,0),
                                        // Dosage (1,0), Amount (0,1), Frequency (1,1), Route
                                        // (0,2), Status (1,2), Time (0,3), Precautions (1,3), Date
                                        // (0,4), Reason (1,4), Missed Medicine (0,5), Missed Days
                                        // (1,5), then Missed Reason, Nurse Notes and Instructions
                                        // spanning rows 6 to 8, with the button under the last of
                                        // them.
                                        addLabelListLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                                        Label addBoxLabel = addElements.addLabels("Name: " + data.medicationName, "#000000", 10);
                                        addLabelListLayout.Children.Add(addBoxLabel, 0, 0);
                                        // Names are collected as they come, so a repeated name
                                        // appears twice in the suggestions.
                                        autoMedicationList.Add(data.medicationName);
                                    }
                                    if (!string.IsNullOrWhiteSpace(data.frequency))
                                    {
                                        Label addBoxLabel = addElements.addLabels("Frequency: " + data.frequency, "#000000", 10);
                                        addLabelListLayout.Children.Add(addBoxLabel, 1, 1);
                                    }

                                    if (!string.IsNullOrWhiteSpace(data.route))
                                    {
                                        addLabelListLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                        Label addBoxLabel = addElements.addLabels("Route: " + data.route, "#000000", 10);
                                        addLabelListLayout.Children.Add(addBoxLabel, 0, 2);
                                    }

                                    if (!string.IsNullOrWhiteSpace(data.status))
                                    {
                                        Label addBoxLabel = addElements.addLabels("Status: " + data.status, "#000000", 10);
                                        addLabelListLayout.Children.Add(addBoxLabel, 1, 2);
                                    }

                                    try
                                    {
                                        //Time List
                                        FormattedString strDosage = new FormattedString();
                                        strDosage.Spans.Add(new Span { Text = "Dosage: " });

                                        FormattedString strAmount = new FormattedString();
                                        strAmount.Spans.Add(new Span { Text = "Amount: " });

                                        List<string> dosageStack = new List<string>();
                                        List<string> amountStack = new List<string>();
                                        List<string> timeStack = new List<string>();

                                        // A null timeofDayList throws into the catch below,
                                        // leaving the card without Dosage, Amount and Time rows.
                                        foreach (TimeOfDay data1 in data.timeofDayList)
                                        {
                                            if (!string.IsNullOrWhiteSpace(data1.dosage))
                                            {
                                                dosageStack.Add(data1.dosage + " " + data1.dosageUnit);
                                            }
                                            addLabelListLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                                            if (!string.IsNullOrWhiteSpace(data1.amount))
                                            {
                                                amountStack.Add(data1.amount);
                                            }

                                            if (!string.IsNullOrWhiteSpace(data1.timeofDay))
                                            {
                                                // Example: "02:30 PM" parses and is shown back as
                                                // "02:30 PM". Text the current culture cannot parse
                                                // throws into the catch, which drops the card's
                                                // Dosage, Amount and Time rows.
                                                DateTime dtT = DateTime.Parse(data1.timeofDay, System.Globalization.CultureInfo.CurrentCulture);
                                                var timeT = dtT.ToString("hh:mm tt");

                                                timeStack.Add(timeT);
                                            }
                                        }

                                        Label addList1Label;
                                        addList1Label = addElements.addLabels($"{String.Join(", ", dosageStack)}", "#000000", 10);
                                        strDosage.Spans.Add(new Span { Text = addList1Label.Text, TextColor = Color.FromHex("#000000") });
                                        addList1Label.FormattedText = strDosage;
                                        addLabelListLayout.Children.Add(addList1Label, 1, 0);

                                        addList1Label = addElements.addLabels($"{String.Join(", ", amountStack)}", "#000000", 10);
                                        strAmount.Spans.Add(new Span { Text = addList1Label.Text, TextColor = Color.FromHex("#000000") });
                                        addList1Label.FormattedText = strAmount;
                                        addLabelListLayout.Children.Add(addList1Label, 0, 1);

                                        FormattedString strTime = new FormattedString();
                                        strTime.Spans.Add(new Span { Text = "Time of Day: " });

                                        addList1Label = addElements.addLabels($"{String.Join(", ", timeStack)}", "#000000", 10);
                                        strTime.Spans.Add(new Span { Text = addList1Label.Text, TextColor = Color.FromHex("#000000") });
                                        addList1Label.FormattedText = strTime;
                                        addLabelListLayout.Children.Add(addList1Label, 0, 3);

                                    }
                                    catch (Exception ex)
                                    {

                                    }

                                    if (!string.IsNullOrWhiteSpace(data.precautions))
                                    {
                                        Label addBoxLabel = addElements.addLabels("Precautions: " + data.precautions, "#000000", 10);
                                        addLabelListLayout.Children.Add(addBoxLabel, 1, 3);
                                    }

                                    addLabelListLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                    if (!string.IsNullOrWhiteSpace(data.medicationChangeDate))
                                    {
                                        Label addBoxLabel = addElements.addLabels("Medication Date: " + data.medicationChangeDate, "#000000", 10);
                                        addLabelListLayout.Children.Add(addBoxLabel, 0, 4);
                                    }
                                    if (!string.IsNullOrWhiteSpace(data.discontinuedReason))
                                    {
                                        Label addBoxLabel = addElements.addLabels("Discontinue Reason: " + data.discontinuedReason, "#000000", 10);
                                        addLabelListLayout.Children.Add(addBoxLabel, 1, 4);
                                    }

                                    addLabelListLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                    if (!string.IsNullOrWhiteSpace(data.missedMedicineName))
                                    {
                                        Label addBoxLabel = addElements.addLabels("Missed Medicine: " + data.missedMedicineName, "#000000", 10);
                                        addLabelListLayout.Children.Add(addBoxLabel, 0, 5);
                                    }
                                    if (!string.IsNullOrWhiteSpace(data.missedDays))
                                    {
                                        Label addBoxLabel = addElements.addLabels("Missed Days: " + data.missedDays, "#000000", 10);
                                        addLabelListLayout.Children.Add(addBoxLabel, 1, 5);
                                    }

                                    addLabelListLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                    if (!string.IsNullOrWhiteSpace(data.missedReason))
                                    {
                                        Label addBoxLabel = addElements.addLabels("Missed Medicine Reason: " + data.missedReason, "#000000", 10);
                                        addLabelListLayout.Children.Add(addBoxLabel, 0, 6);
                                        Grid.SetColumnSpan(addBoxLabel, 2);
                                    }

                                    addLabelListLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                    addLabelListLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                    if (!string.IsNullOrWhiteSpace(data.nurseNotes))
                                    {
                                        Label addBoxLabel = addElements.addLabels("Nurse Notes: " + data.nurseNotes, "#000000", 10);
                                        addLabelListLayout.Children.Add(addBoxLabel, 0, 7);
                                        Grid.SetColumnSpan(addBoxLabel, 2);
                                    }

                                    // The button goes to row 9 when Instructions occupy row 8,
                                    // otherwise to row 8.
                                    if (!string.IsNullOrWhiteSpace(data.instructions))
                                    {
                                        Label addBoxLabel = addElements.addLabels("Instructions: " + data.instructions, "#000000", 10);
                                        addLabelListLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                        addLabelListLayout.Children.Add(addBoxLabel, 0, 8);
                                        Grid.SetColumnSpan(addBoxLabel, 2);

                                        addLabelListLayout.Children.Add(btnUpdateMedication, 0, 9);
                                        Grid.SetColumnSpan(btnUpdateMedication, 2);
                                    }
                                    else
                                    {
                                        addLabelListLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                        addLabelListLayout.Children.Add(btnUpdateMedication, 0, 8);
                                        Grid.SetColumnSpan(btnUpdateMedication, 2);
                                    }

                                    // Cards are appended in response order, which matches
                                    // allMedicalList positions when the response has one element.
                                    mainLayoutParent.Children.Add(mainViewLayout);
                                }

                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        StackLayout stackLayout = (StackLayout)root.Children[0];

                        // Hidden until ButtonAddNew_Clicked shows it.
                        stackSignPad = new StackLayout { IsVisible = false };

                        var straMP = new List<string>();
                        // On the load started by the constructor this field is still empty, so the
                        // box starts unchecked. createCheckboxGroup splits the text at its single
                        // comma into the label and "Checked" or "Unchecked".
                        if (!string.IsNullOrWhiteSpace(strMedicinePurpose))
                        {
                            straMP.Add("Explained the purpose of taking the medication that the doctor prescribed\nat the right time and correct dosage,Checked");
                        }
                        else
                        {
                            straMP.Add("Explained the purpose of taking the medication that the doctor prescribed\nat the right time and correct dosage,Unchecked");
                        }

                        // Id "explainPurpose": CheckBoxclicked_Tapped stores the label in
                        // strMedicinePurpose on check and clears it on uncheck.
                        var getCheckboxes = createCheckboxGroup(straMP, tappedCheckBox, "explainPurpose");
                        stackSignPad.Children.Add(getCheckboxes);

                        Label labelMD = addElements.addLabels("Have client missed any days of taking medication since the last visit?", "#000000", 10);
                        labelMD.Margin = new Thickness(5);
                        labelMD.FontAttributes = FontAttributes.Bold;
                        stackSignPad.Children.Add(labelMD);

                        // Three columns: 200 for the autocomplete, 100 for the days entry, Auto
                        // for the reason picker.
                        Grid gridMissedDays = new Grid { ColumnSpacing = 10 , RowSpacing = 0 };
                        gridMissedDays.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(200) });
                        gridMissedDays.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
                        gridMissedDays.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                        gridMissedDays.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                        // Suggests names from autoMedicationList that contain the typed text,
                        // highlighting the first occurrence.
                        autoComplete = new SfAutoComplete
                        {
                            WidthRequest = 100,
                            SuggestionMode = Syncfusion.SfAutoComplete.XForms.SuggestionMode.Contains,
                            AutoCompleteSource = autoMedicationList,
                            TextHighlightMode = OccurrenceMode.FirstOccurrence,
                            ShowSuggestionsOnFocus = true,
                            Watermark = "Select medicine",
                            NoResultsFoundText="No results found"
                        };

                        // The missed-medicine prompt is shown only when earlier medications exist
                        // to suggest.
                        if (autoMedicationList.Count > 0)
                        {
                            labelMD.IsVisible = true;
                            autoComplete.IsEnabled = true;
                            gridMissedDays.IsVisible = true;
                        }
                        else {
                            autoComplete.IsEnabled = false;
                            labelMD.IsVisible = false;
                            gridMissedDays.IsVisible = true;

                        }
                        gridMissedDays.Children.Add(autoComplete, 0, 0);
                        entryNoDays = new Entry
                        {
                            Placeholder = "No of days",
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center
                        };
                        gridMissedDays.Children.Add(entryNoDays,1,0);

                        reasonPicker = new Picker { Title = "Select Reason" };

                        // "Not Selected" comes first and counts as no reason.
                        reasonPicker.Items.Add("Not Selected");
                        reasonPicker.Items.Add("Drug not taken - dislike taste");
                        reasonPicker.Items.Add("Drug not taken - dislike form");
                        reasonPicker.Items.Add("Drug not taken - side-effects");
                        reasonPicker.Items.Add("Drug not taken - inconvenient");
                        reasonPicker.Items.Add("Drug not taken - pat disbelief");
                        reasonPicker.Items.Add("Treatment stopped - alternative therapy undertaken");
                        reasonPicker.Items.Add("Drug not taken - patient lost tablets");
                        reasonPicker.Items.Add("Drug discontinued - reason unknown");
                        reasonPicker.Items.Add("Drug discontinued - patient fear/risk");
                        reasonPicker.Items.Add("Drug treatment stopped - patient ran out of tablets");
                        reasonPicker.Items.Add("Treatment stopped - patient unable to concentrate");
                        reasonPicker.Items.Add("Drug not taken - problem swallowing");
                        reasonPicker.Items.Add("Tablets too large to swallow");
                        gridMissedDays.Children.Add(reasonPicker,2,0);
                        stackSignPad.Children.Add(gridMissedDays);

                        Label labelNotes = addElements.addLabels("Nurse Notes:", "#000000", 10);
                        stackSignPad.Children.Add(labelNotes);

                        Frame mFrameEditorN = new Frame();
                        mFrameEditorN.Padding = 0;
                        mFrameEditorN.BorderColor = Color.FromHex("#393939");
                        mFrameEditorN.HasShadow = false;
                        editorNotes = new Editor { Placeholder = "Enter here", AutoSize = EditorAutoSizeOption.TextChanges };
                        mFrameEditorN.Content = editorNotes;
                        stackSignPad.Children.Add(mFrameEditorN);


                        Label label = addElements.addLabels("Draw your signature", "#000000", 10);
                        label.VerticalTextAlignment = TextAlignment.Center;
                        label.FontAttributes = FontAttributes.Bold;
                        stackSignPad.Children.Add(label);

                        //signature panel
                        signaturePadView.HeightRequest = 200;
                        signaturePadView.ClearTextColor = Color.FromHex("#FF5A09");
                        signaturePadView.ClearFontSize = 20;

                        Frame mFrameSP = new Frame { Content = signaturePadView , Margin = new Thickness(0,15,0,5) };

                        stackSignPad.Children.Add(mFrameSP);
                        mFrameSP.HasShadow = false;
                        mFrameSP.CornerRadius = 0;

                        mFrameSP.BorderColor = Color.FromHex("#393939");
                        // Save runs ButtonSaveData_Clicked.
                        buttonSave = addElements.addButtons("Save", "#ffffff", 20);
                        buttonSave.BackgroundColor = Color.FromHex("#FF5A09");
                        buttonSave.TextColor = Color.White;
                        buttonSave.BorderColor = Color.FromHex("#FF5A09");
                        buttonSave.BorderWidth = 1;
                        buttonSave.FontAttributes = FontAttributes.Bold;
                        buttonSave.VerticalOptions = LayoutOptions.FillAndExpand;
                        buttonSave.Clicked += ButtonSaveData_Clicked;
                        buttonSave.Margin = new Thickness(10);
                        root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        root.Children.Add(buttonSave, 0, i);
                        i++;
                        stackSignPad.Children.Add(buttonSave);
                        // Appended after every fetched card, so it is the last child that
                        // ButtonAddNew_Clicked inserts new cards in front of.
                        stackLayout.Children.Add(stackSignPad);
                    }
                    catch (Exception ex)
                    {

                    }

                    // The allergy load waits until the medication UI is built, so the allergy
                    // section comes after it in parentStack.
                    await ServiceCallGetAllergyData();
                }
            }
            catch (Exception ex)
            {
                #region Segment.Io Exception
                // Any failure of the fetch or of the awaited allergy load lands here and is only
                // tracked.
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS CareClientMedicationListInformationWS/getCareClientMedicationListInformation",
                           new Properties()
                           .Add("User Email", QualaVio.Utils.Settings.Email)
                           .Add("Exception ", ex.StackTrace)
                           .Add("Exception Message ", ex.Message));
                #endregion Segment Io
            }

            scroll_Link.Content = parentStack;
            indicator_layout.IsVisible = false;
        }

        /// <summary>
        /// Signature pad and Save button UI
        /// </summary>
        private async void ButtonSaveData_Clicked(object sender, EventArgs e)
        {
            // Uploads the drawn signature, refuses to continue without one, then sends the pending
            // list to the update service when isEdit is set or the add service otherwise.
            try
            {
                indicator_layout.IsVisible = true;

                string signatureImageURL = "";

                // GetImageStreamAsync returns null for an empty pad. The URL then stays empty and
                // the save is refused.
                using (Stream imageStream = await signaturePadView.GetImageStreamAsync(SignatureImageFormat.Png, true, true))
                {
                    if (imageStream != null)
                    {
                        // The PNG stream is uploaded and the returned name becomes the last path
                        // part of the signature URL. An upload failure throws to the catch below,
                        // which restores the page without an alert.
                        string image_name = await BlobTesting.Instance.UploadSignatureAsync(imageStream, ".png");
                        signatureImageURL = $"https://signatures.careservice.example/media/{image_name}";
                    }
                }

                if (string.IsNullOrWhiteSpace(signatureImageURL))
                {
                    indicator_layout.IsVisible = false;
                    await DisplayAlert("Alert", "Please draw your sign.", "Ok");

                    scroll_Link.Content = parentStack;
                    return;
                }



                // isEdit is set by BtnUpdate_Clicked and cleared only after a successful update.
                if (isEdit)
                    await UpdateClientsMedicData(signatureImageURL);
                else
                    await AddClientsMedicData(signatureImageURL);

                // Only a "102" reply clears medicationList, so a successful save hides the Save
                // button's parent and a failed one leaves it for a retry.
                Button button = (Button)sender;
                if (medicationList.Count == 0)
                    await RemovePreviousView(button);
            }
            catch (Exception ex)
            {
                scroll_Link.Content = parentStack;
            }

            indicator_layout.IsVisible = false;
        }

        /// <summary>
        /// Hides the given button's parent layout. It awaits nothing, so it completes
        /// synchronously.
        /// </summary>
        async Task RemovePreviousView(Button btn)
        {
            try
            {
                StackLayout parentButton = (StackLayout)btn.Parent;
                parentButton.IsVisible = false;
            }
            catch (Exception ex)
            {

            }
        }

     /// <summary>
     /// Loads a saved medication into the form for editing. The card's position under the list
     /// title picks its entry in allMedicalList; the slots are rebuilt from its times, the
     /// page-level missed-medicine, notes and purpose fields are filled from it, and the Add button
     /// switches to update mode carrying the medication id. The card and its entry are then
     /// removed, so the edited medication exists only in the form until it is added again.
     /// </summary>
     async   void BtnUpdate_Clicked(object sender, System.EventArgs e)
        {

            try
            {
                int indexLayout = 0;

                // Set first, so even if a later step fails the next Save goes to the update
                // service.
                isEdit = true;

                Button btnSender = (Button)sender;

                // Button, then card grid, then card Frame, then list stack: the nesting
                // GetClientsMedicData builds.
                Grid gridParent = (Grid)btnSender.Parent;
                Frame frameParent = (Frame)gridParent.Parent;
                StackLayout mainStackLayout = (StackLayout)frameParent.Parent;
                // currentView counts the list stack's children. Index 0 is the "Previously Added
                // Medication" label, so card n maps to allMedicalList[n - 1]. This only holds
                // while the cards appear in allMedicalList order with nothing inserted before
                // them.
                int currentView = mainStackLayout.Children.IndexOf(frameParent);

                stepper1Time = true;

                try
                {
                    // Same positional path as ButtonAddNew_Clicked: the list stack's parent is
                    // root, whose child 3 is the frequency stack, its child 0 gridFirst, and that
                    // grid's child 1 the slot grid.
                    Grid timeLayoutMainT = (Grid)((StackLayout)((Grid)mainStackLayout.Parent).Children[3]).Children[0];
                    Grid timeLayoutMain = (Grid)timeLayoutMainT.Children[1];
                    Frame frame1 = (Frame)timeLayoutMain.Children[0];
                    StackLayout getOldStack1 = (StackLayout)frame1.Content;

                    // All slot frames are removed because the loop below rebuilds one frame
                    // per saved time, starting at row 0.
                    timeLayoutMain.Children.Clear(); //Remove them first! ReAdd in While

                    try
                    {
                        // Example: the first card sits at index 1, after the title, so it reads
                        // allMedicalList[0].
                        if (!string.IsNullOrWhiteSpace(allMedicalList[currentView - 1].frequency))
                        {
                            lblFrequencyValue.Text = allMedicalList[currentView - 1].frequency;
                            strFrequencyValue = allMedicalList[currentView - 1].frequency;
                        }

                        if (!string.IsNullOrWhiteSpace(allMedicalList[currentView - 1].missedMedicineName))
                        {
                            // These fill the shared signature stack fields, so they are sent with
                            // the whole batch on the next save.
                            autoComplete.Text = allMedicalList[currentView - 1].missedMedicineName;
                        }

                        if (!string.IsNullOrWhiteSpace(allMedicalList[currentView - 1].missedDays))
                        {
                            entryNoDays.Text = allMedicalList[currentView - 1].missedDays;
                        }

                        // The placeholder "Not Selected" is never loaded as a missed reason.
                        if (!string.IsNullOrWhiteSpace(allMedicalList[currentView - 1].missedReason) && !allMedicalList[currentView - 1].missedReason.Equals("Not Selected"))
                        {
                            reasonPicker.SelectedItem = allMedicalList[currentView - 1].missedReason;
                        }

                        if (!string.IsNullOrWhiteSpace(allMedicalList[currentView - 1].nurseNotes))
                        {
                            editorNotes.Text = allMedicalList[currentView - 1].nurseNotes;
                        }

                        if (!string.IsNullOrWhiteSpace(allMedicalList[currentView-1].medicinePurpose))
                        {
                            strMedicinePurpose = allMedicalList[currentView - 1].medicinePurpose;
                        }                    

                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        // One frame per saved time, placed at rows 0, 1, 2 and so on through
                        // indexLayout, each spanning three columns.
                        foreach (TimeOfDay data1 in allMedicalList[currentView - 1].timeofDayList)
                        {
                            Frame mFrame = new Frame { HasShadow = false };
                            StackLayout stackTimeOpt = new StackLayout { Orientation = StackOrientation.Horizontal };
                            mFrame.Content = stackTimeOpt;

                            StackLayout stackTimeLayout = new StackLayout();
                            Label timeLabel = addElements.addLabels("Time of Day", "#000000", 10);
                            timeLabel.VerticalTextAlignment = TextAlignment.Center;
                            timeLabel.FontAttributes = FontAttributes.Bold;
                            stackTimeLayout.Children.Add(timeLabel);
                            TimePicker timePicker = new TimePicker { Format = "hh:mm tt" };
                            if (!string.IsNullOrWhiteSpace(data1.timeofDay))
                            {
                                // Stored times are in "hh:mm tt" form. If DateTime.Parse rejects
                                // one, the catch around the loop stops the rebuild at that entry.
                                timePicker.Time = DateTime.Parse(data1.timeofDay, System.Globalization.CultureInfo.CurrentCulture).TimeOfDay;
                            }
                            stackTimeLayout.Children.Add(timePicker);
                            stackTimeOpt.Children.Add(stackTimeLayout);

                            stackDosage = new StackLayout();
                            Label DosageLabel = addElements.addLabels("Dosage", "#000000", 10);
                            DosageLabel.VerticalTextAlignment = TextAlignment.Center;
                            DosageLabel.FontAttributes = FontAttributes.Bold;
                            DosageLabel.Margin = new Thickness(20, 0, 0, 0);
                            stackDosage.Children.Add(DosageLabel);

                            StackLayout stackTimeOpt1 = new StackLayout { Orientation = StackOrientation.Horizontal };
                            Entry entryDosage = new Entry
                            {
                                Placeholder = "Enter here",
                                Margin = new Thickness(10, 0, 20, 0)
                            };
                            if (!string.IsNullOrWhiteSpace(data1.dosage))
                            {
                                entryDosage.Text = data1.dosage;
                            }
                            stackTimeOpt1.Children.Add(entryDosage);

                            // A local picker shadowing the field; its list adds "Other", which
                            // stepper-built slots lack.
                            Picker unitPicker = new Picker();
                            unitPicker.Items.Clear();
                            unitPicker.Title = "Select Unit";
                            unitPicker.Items.Add("ml");
                            unitPicker.Items.Add("mg");
                            unitPicker.Items.Add("(tbsp)Tablespoon");
                            unitPicker.Items.Add("(tsp)Teaspoon");
                            unitPicker.Items.Add("gm");
                            unitPicker.Items.Add("Other");
                            stackTimeOpt1.Children.Add(unitPicker);

                            stackDosage.Children.Add(stackTimeOpt1);

                            if (!string.IsNullOrWhiteSpace(data1.dosageUnit))
                            {
                                // The page-level unitPicker is also set here, and ends up holding
                                // the last slot's unit.
                                this.unitPicker.SelectedItem = data1.dosageUnit;
                                unitPicker.SelectedItem = data1.dosageUnit + "";
                            }

                            stackAmount = new StackLayout();

                            Label AmountLabel = addElements.addLabels("Amount", "#000000", 10);
                            AmountLabel.VerticalTextAlignment = TextAlignment.Center;
                            AmountLabel.FontAttributes = FontAttributes.Bold;
                            AmountLabel.Margin = new Thickness(20, 0, 0, 0);
                            Entry entryAmount = new Entry
                            {
                                Placeholder = "Enter here",
                                Keyboard = Keyboard.Numeric,
                                Margin = new Thickness(10, 0, 20, 0)
                            };
                            if (!string.IsNullOrWhiteSpace(data1.amount))
                            {
                                entryAmount.Text = data1.amount;
                            }

                            stackAmount.Children.Add(AmountLabel);
                            stackAmount.Children.Add(entryAmount);

                            stackTimeOpt.Children.Add(stackDosage);
                            stackTimeOpt.Children.Add(stackAmount);

                            timeLayoutMain.Children.Add(mFrame, 0, indexLayout);
                            Grid.SetColumnSpan(mFrame, 3);
                            indexLayout++;

                        }
                    }
                    catch (Exception ex)
                    {

                    }

                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception in update TimeView " + ex);
                }


                String stReferID = btnSender.ClassId;

                medicationName.Text = allMedicalList[currentView - 1].medicationName;

                if (!string.IsNullOrEmpty(allMedicalList[currentView - 1].route))
                {
                    // SelectValue_Radio returns the grid that replaces the field.
                    routeOptions = await radioGroup.SelectValue_Radio(routeOptions, allMedicalList[currentView - 1].route);
                    // The saved values are appended to the lists that were passed to
                    // createRadioGroup.
                    checkedListRoute.Add(allMedicalList[currentView - 1].route);
                }

                if (!string.IsNullOrEmpty(allMedicalList[currentView - 1].status))
                {
                    medicStatus = await radioGroup.SelectValue_Radio(medicStatus, allMedicalList[currentView - 1].status);
                    checkedListStatus.Add(allMedicalList[currentView - 1].status);

                    // "Change" shows the date row with the saved date; "Discontinued" shows the
                    // reason row.
                    if (allMedicalList[currentView - 1].status.Equals("Change"))
                    {
                        stackReasons.IsVisible = false; 
                        stackMedDate.IsVisible = true;
                        if (!string.IsNullOrWhiteSpace(allMedicalList[currentView - 1].medicationChangeDate))
                        {
                            entryDateP.Text = allMedicalList[currentView - 1].medicationChangeDate;
                        }

                    }
                    else if(allMedicalList[currentView - 1].status.Equals("Discontinued"))
                    {
                        stackReasons.IsVisible = true;
                        stackMedDate.IsVisible = false;
                    }
                }

                // A saved reason shows the reason row and clears the date text, whatever the
                // status is. strReason is set directly, so the saved text is sent again on add
                // even if the picker has no matching item.
                if (!string.IsNullOrWhiteSpace(allMedicalList[currentView - 1].discontinuedReason))
                {
                    strReason = allMedicalList[currentView - 1].discontinuedReason;
                    disc_reasonsPicker.SelectedItem = allMedicalList[currentView - 1].discontinuedReason;
                    stackReasons.IsVisible = true;

                    entryDateP.Text = "";

                    if (strReason.Equals("Other"))
                    {
                        stackROthers.IsVisible = true;
                    }

                }

                if (!string.IsNullOrWhiteSpace(allMedicalList[currentView - 1].amountUnit))
                {
                      amountUnitPicker.SelectedItem = allMedicalList[currentView - 1].amountUnit;
                }

                    if(!string.IsNullOrWhiteSpace(allMedicalList[currentView - 1].precautions))
                    {
                        entryPrecautions.Text = allMedicalList[currentView - 1].precautions;
                    }
                    if(!string.IsNullOrWhiteSpace(allMedicalList[currentView - 1].instructions))
                    {
                        emergencyInstruction.Text = allMedicalList[currentView - 1].instructions;
                    }


                if (!string.IsNullOrWhiteSpace(allMedicalList[currentView - 1].medicationId))
                {
                    // The id rides on the Add button's ClassId until ButtonAddNew_Clicked copies
                    // it into the new Med_List.
                    buttonAddNewMed.ClassId = (allMedicalList[currentView - 1].medicationId);
                }

                buttonAddNewMed.Text = "Update Medication";

                medicationName.Focus();

                // The card and its source entry are removed together so that the index mapping for
                // the remaining cards stays aligned.
                mainStackLayout.Children.Remove(frameParent);
                allMedicalList.RemoveAt(currentView - 1);
            }
            catch(Exception ex)
            {

            }
        }

        /// <summary>
        /// Handles every radio option on the page. sender is an option stack with the image at
        /// child 0 and the label at child 1, and the parent Grid's ClassId chooses the side
        /// effects. Tapping a checked option unchecks it, so a group can end with no selection.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            var lblTapped = (StackLayout)sender;
            Label label1 = (Label)lblTapped.Children[1]; //Label
            int indexAns = ((Grid)lblTapped.Parent).Children.IndexOf(lblTapped);

            Image image = (Image)lblTapped.Children[0];
            Label labelText = (Label)lblTapped.Children[1]; //Label

            // A radio image's source ToString reads "File: " plus the file name. This is how
            // checked state is detected, so a different image source form would never match.
            if (image.Source.ToString() == "File: NU_checked_radio.png")
            {
                isCompleted = "";

                image.Source = "NU_radio_unchecked.png";

                if (!((Grid)lblTapped.Parent).ClassId.Equals("isBowel"))
                {
                    if (((Grid)lblTapped.Parent).ClassId.Equals("WNLAbnormal"))
                    {
                        StackLayout layoutParent1 = (StackLayout)((Grid)lblTapped.Parent).Parent;
                        StackLayout s1 = (StackLayout)layoutParent1.Children[(layoutParent1.Children.IndexOf((Grid)lblTapped.Parent)) + 1];
                        s1.IsVisible = false;

                    }
                    //medication
                    else if (((Grid)lblTapped.Parent).ClassId.Equals("medicationStatus"))
                    {
                        // Unchecking "Discontinued" hides the reason row and clears strReason;
                        // unchecking "Change" hides the date row and clears its text.
                        if (labelText.Text.Contains("Discontinued"))
                        {
                            stackReasons.IsVisible = false;
                            strReason = "";
                        }
                        else if (labelText.Text.Contains("Change"))
                        {
                            stackMedDate.IsVisible = false;
                            entryDateP.Text = "";
                        }
                    }
                }


            }
            else
            {
                // Tapping an unchecked option checks it and unchecks every sibling in the same
                // Grid, so each group has one selection at most.
                for (int k = 0; k < ((Grid)lblTapped.Parent).Children.Count; k++)
                {
                    Image image1 = (Image)((StackLayout)((Grid)lblTapped.Parent).Children[k]).Children[0];
                    if (k == indexAns)
                    {
                        image1.Source = "NU_checked_radio.png";
                        isCompleted = label1.Text.ToString();

                        if (!((Grid)lblTapped.Parent).ClassId.Equals("isBowel"))
                        {
                            // For a "WNLAbnormal" group, the stack right after the grid in its
                            // parent is shown only while "Abnormal" is checked.
                            if (((Grid)lblTapped.Parent).ClassId.Equals("WNLAbnormal"))
                            {
                                StackLayout layoutParent1 = (StackLayout)((Grid)lblTapped.Parent).Parent;
                                StackLayout s1 = (StackLayout)layoutParent1.Children[(layoutParent1.Children.IndexOf((Grid)lblTapped.Parent)) + 1];
                                if (label1.Text == "Abnormal")
                                {
                                    s1.IsVisible = true;
                                }
                                else
                                {
                                    s1.IsVisible = false;
                                }
                            }

                            else if (((Grid)lblTapped.Parent).ClassId.Equals("medicationStatus"))
                            {
                                // Example: checking "Discontinued" shows reasons and clears the
                                // date; "Change" shows the date and clears strReason; "New" or
                                // "Current" hide both rows and clear both values.
                                if (labelText.Text.Contains("Discontinued"))
                                {
                                    stackReasons.IsVisible = true;
                                    stackMedDate.IsVisible = false;
                                    entryDateP.Text = "";

                                }
                                else if (labelText.Text.Contains("Change"))
                                {
                                    stackMedDate.IsVisible = true;
                                    stackReasons.IsVisible = false;
                                    strReason = "";
                                }
                                else
                                {
                                    stackReasons.IsVisible = false;
                                    stackMedDate.IsVisible = false;
                                    strReason = "";
                                    entryDateP.Text = "";
                                }
                            }

                        }
                    }
                    else
                    {
                        image1.Source = "NU_radio_unchecked.png";
                    }
                }


            }
        }

        /// <summary>
        /// Adds a two-column, equal-width row to root at the next index i. It must be called in the
        /// same order as the other root rows, because later code finds children by position.
        /// </summary>
        public Frame createLayout(object child1, object child2)
        {
            // Example: LoadMainUI's first call runs with i = 2 and fills root row 2; the second
            // runs with i = 8 and fills row 8.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            // White, shadowless, square-cornered frame wrapping the pair.
            var frameE = new Frame { HasShadow = false,BorderColor=Color.White, BackgroundColor=Color.White, CornerRadius = 0f };
            frameE.Padding = 5;

            Grid gridL = new Grid { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Center};
            gridL.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gridL.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            gridL.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            gridL.Children.Add((View)child1, 0, 0);
            gridL.Children.Add((View)child2, 1, 0);

            frameE.Content = gridL;

            root.Children.Add(frameE, 0, i);
            i++;

            return frameE;
        }

        /// <summary>
        /// Builds the allergy section from the values ServiceCallGetAllergyData stored: a header
        /// that toggles rootAllergy, then for medical, food and environmental allergies a None box
        /// followed by its editor, then the question checkboxes and a Save button, in rows 0 to 7.
        /// Each editor starts with its saved text and is disabled while its None flag is set.
        /// </summary>
        private void createUI()
        {
            StackLayout tapAddLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            tapAddLayout.Padding = new Thickness(5);
            Image image1 = new Image { Source = "careplan_plus.png", HorizontalOptions = LayoutOptions.Center, HeightRequest = 20, WidthRequest = 20 };
            tapAddLayout.Children.Add(image1);

            Label addLabel1 = addElements.addLabels("Medication Allergy", "#000000", 10);
            addLabel1.FontAttributes = FontAttributes.Bold;
            addLabel1.FontSize = addLabel1.FontSize + 3;
            addLabel1.VerticalTextAlignment = TextAlignment.Center;
            tapAddLayout.Children.Add(addLabel1);
            // The header becomes parentStack child 2.
            tapAddLayout.GestureRecognizers.Add(tappedAllergiesLayout);
            parentStack.Children.Add(tapAddLayout);

            List<string> checkboxList = new List<string>();
            if (!string.IsNullOrWhiteSpace(strAllergiesNone1))
            {
                // "None,Checked" is split at its comma by createCheckboxGroup: the label is "None"
                // and the image starts checked.
                checkboxList.Add("None,Checked");
            }
            else
            {
                checkboxList.Add("None,Unchecked");
            }


            // The group id lets CheckBoxclicked_Tapped tell the three None boxes apart.
            StackLayout layout1Checkbox = createCheckboxGroup(checkboxList, tappedCheckBox, "noneAllergies");
            layout1Checkbox.Margin = new Thickness(30, 20, 20, 0);

            rootAllergy.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            rootAllergy.Children.Add(layout1Checkbox, 0, aIndex);
            aIndex++;

            var label1 = addElements.addLabels("Medical Allergy", "#000000", 10);
            label1.FontAttributes = FontAttributes.Bold;
            label1.VerticalTextAlignment = TextAlignment.Center;
            meicalAllergy = new Editor { HeightRequest = 50,Text= strEditor1, AutoSize = EditorAutoSizeOption.TextChanges };

            // A set None flag means the editor starts disabled, holding whatever saved text came
            // with it.
            if (!string.IsNullOrWhiteSpace(strAllergiesNone1))
            {
                meicalAllergy.IsEnabled = false;
            }
            else
            {
                meicalAllergy.IsEnabled = true;
            }
            Frame fraL = new Frame { BorderColor = Color.LightGray, BackgroundColor = Color.White, Content = meicalAllergy, HasShadow = false, Padding = 0 };
            addElements.createLayoutStack(label1, fraL, rootAllergy, aIndex);
            aIndex++;

            checkboxList.Clear();

            if (!string.IsNullOrWhiteSpace(strAllergiesNone2))
            {
                checkboxList.Add("None,Checked");
            }
            else
            {
                checkboxList.Add("None,Unchecked");
            }


            StackLayout layout2Checkbox = createCheckboxGroup(checkboxList, tappedCheckBox, "noneFoodAllergies");
            layout2Checkbox.Margin = new Thickness(30, 20, 20, 0);
            rootAllergy.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            rootAllergy.Children.Add(layout2Checkbox, 0, aIndex);
            aIndex++;

            label1 = addElements.addLabels("Food Allergy", "#000000", 10);
            label1.FontAttributes = FontAttributes.Bold;
            label1.VerticalTextAlignment = TextAlignment.Center;
            foodAllergy = new Editor { HeightRequest = 50,Text=strEditor2, AutoSize = EditorAutoSizeOption.TextChanges };

            if (!string.IsNullOrWhiteSpace(strAllergiesNone2))
            {
                foodAllergy.IsEnabled = false;
            }
            else
            {
                foodAllergy.IsEnabled = true;
            }

            Frame fraL1 = new Frame { BorderColor = Color.LightGray, BackgroundColor = Color.White, Content = foodAllergy, Padding = 0, HasShadow = false };
            addElements.createLayoutStack(label1, fraL1, rootAllergy, aIndex);
            aIndex++;

            checkboxList.Clear();
            if (!string.IsNullOrWhiteSpace(strAllergiesNone3))
            {
                checkboxList.Add("None,Checked");
            }
            else
            {
                checkboxList.Add("None,Unchecked");
            }


            StackLayout layout3Checkbox = createCheckboxGroup(checkboxList, tappedCheckBox, "noneEnAllergies");
            layout3Checkbox.Margin = new Thickness(30, 20, 20, 0);
            rootAllergy.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            rootAllergy.Children.Add(layout3Checkbox, 0, aIndex);
            aIndex++;

            label1 = addElements.addLabels("Environmental Allergy", "#000000", 10);
            label1.FontAttributes = FontAttributes.Bold;
            label1.VerticalTextAlignment = TextAlignment.Center;
            environmentAllergy = new Editor { HeightRequest = 50,Text=strEditor3, AutoSize = EditorAutoSizeOption.TextChanges };

            if (!string.IsNullOrWhiteSpace(strAllergiesNone3))
            {
                environmentAllergy.IsEnabled = false;
            }
            else
            {
                environmentAllergy.IsEnabled = true;
            }

            Frame fraL3 = new Frame { BorderColor = Color.LightGray, BackgroundColor = Color.White,  Content = environmentAllergy, Padding = 0, HasShadow = false };
            addElements.createLayoutStack(label1, fraL3, rootAllergy, aIndex);
            aIndex++;

            // The "allergyDefined" items use the Grid-parent path of CheckBoxclicked_Tapped, which
            // keeps answerId in step with the checks.
            allergylayout = checkbox.createCheckboxGroupLimitationTwo(allergiesQuestions, allergiesAnswers, new Entry(), tappedCheckBox, "allergyDefined");
            allergylayout.Margin = new Thickness(30, 20, 20, 0);

            rootAllergy.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            rootAllergy.Children.Add(allergylayout, 0, aIndex);
            aIndex++;

            Button button = addElements.addButtons("Save", "#000000", 20);
            button.BackgroundColor = Color.FromHex("#FF5A09");
            button.FontAttributes = FontAttributes.Bold;
            button.Margin = new Thickness(10);

            // Save sends the allergy form through ServiceSaveData.
            button.Clicked += Addbtn_Clicked;

            rootAllergy.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            rootAllergy.Children.Add(button, 0, aIndex);
            aIndex++;

            // rootAllergy becomes child 3 of parentStack.
            parentStack.Children.Add(rootAllergy);
            scroll_Link.Content = parentStack;
        }

        /// <summary>
        /// Same request as AddClientsMedicData, with the same page-level fields and pending list,
        /// sent to the update service instead. Only code "102" clears medicationList and the pad,
        /// clears isEdit and records the "List" tab; other outcomes alert and keep everything for a
        /// retry.
        /// </summary>
        public async Task UpdateClientsMedicData(string strImagePath)
        {
            try
            {
                Med_List_Model meidcationJsonArray = new Med_List_Model();

                meidcationJsonArray.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                meidcationJsonArray.nurseUUID = Application.Current.Properties["nurseId"].ToString();
                meidcationJsonArray.signatureURL = strImagePath;
                meidcationJsonArray.jwtToken = Settings.SessionId;

                try
                {
                    meidcationJsonArray.medicinePurpose = strMedicinePurpose;

                    if (!string.IsNullOrWhiteSpace(autoComplete.Text))
                    {
                        meidcationJsonArray.missedMedicineName = autoComplete.Text;
                    }

                    if (!string.IsNullOrWhiteSpace(entryNoDays.Text))
                    {
                        meidcationJsonArray.missedDays = entryNoDays.Text;
                    }
                    if (!string.IsNullOrWhiteSpace(reasonPicker.SelectedItem + "") && !reasonPicker.SelectedItem.Equals("Not Selected"))
                    {
                        meidcationJsonArray.missedReason = reasonPicker.SelectedItem + "";
                    }
                    if (!string.IsNullOrWhiteSpace(editorNotes.Text))
                    {
                        meidcationJsonArray.nurseNotes = editorNotes.Text;
                    }
                }
                catch (Exception ex)
                {

                }

                // The batch can mix the edited medication, which carries its id, with items added
                // before or after it that carry no id.
                meidcationJsonArray.medicationList = medicationList.ToArray();

                String meidcationJsonArrayText = JsonConvert.SerializeObject(meidcationJsonArray);

                using (var client = new HttpClient())
                {
                    var json = "application/json";

                    var response = await client.PostAsync(
                        "https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMedicationListInformationWS/updateClientMedications",
                        new StringContent(meidcationJsonArrayText, Encoding.UTF8, json));

                    #region Segment.Io Response
                    Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS CareClientMedicationListInformationWS/updateClientMedications",
                             new Properties()
                             .Add("User Email", QualaVio.Utils.Settings.Email)
                             .Add("Request Status", response.StatusCode));
                    #endregion Segment Io

                    if (response.IsSuccessStatusCode)
                    {
                        response.EnsureSuccessStatusCode();
                        var jsonString = await response.Content.ReadAsStringAsync();
                        JsonGetResponse result = JsonConvert.DeserializeObject<JsonGetResponse>(jsonString);
                        String responseCode = result.ResponseCode;

                        #region Segment.Io Response
                        Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS CareClientMedicationListInformationWS/addClientMedications",
                                        new Properties()
                         .Add("User Email", QualaVio.Utils.Settings.Email)
                                        .Add("Response Code", result.ResponseCode));
                        #endregion Segment Io

                        if (responseCode.Equals("102"))
                        {
                            await DisplayAlert("Message", "Data saved successfully", "Ok");
                            medicationList.Clear();
                            signaturePadView.Clear();
                            // Clearing isEdit here is what returns Save to the add service.
                            isEdit = false;
                            try
                            {

                                CheckTabsModel checkTabsModel = new CheckTabsModel();
                                AddCheckTabs addCheckTabs = new AddCheckTabs();
                                addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                                addCheckTabs.isTabChecked = true;
                                addCheckTabs.tabName = "List";

                                checkTabsModel.DataList.Add(addCheckTabs);
                                AssessmentsView.AllTabsList.Add(addCheckTabs);
                                CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table
                                {
                                    TabName = "List",
                                    AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = AssessmentsView.AllTabsList
                                };
                                await dBConnection.AddCheckedTabs(checkedTabs_Table);
                            }
                            catch (Exception ex)
                            {

                            }

                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not added, Please try again.", "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not added, Please try again.", "Ok");
                    }

                }

                scroll_Link.Content = parentStack;
            }
            catch (Exception ex)
            {
                scroll_Link.Content = parentStack;
                #region Segment.Io Exception
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception",
                           new Properties()
                           .Add("User Email", QualaVio.Utils.Settings.Email)
                           .Add("Exception", ex.StackTrace)
                           .Add("Exception Message", ex.Message)
                           .Add("Exception Function", "List/UpdateClientsMedicData")
                           .Add("WS", "CareClientMedicationListInformationWS/updateClientMedications"));
                #endregion Segment Io
            }

            scroll_Link.Content = parentStack;
        }

        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                // ServiceSaveData is not awaited. It reports its own errors, so this catch sees
                // only synchronous failures.
                ServiceSaveData();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Toggles a checkbox item and updates the state its group stands for. sender is the item
        /// stack, its parent's ClassId names the group, and child 1 of the grandparent, when it is
        /// an Entry, is the free-text field shown for "Other". Example: checking the food None box
        /// stores "None" in strAllergiesNone2 and disables and empties the food editor; unchecking
        /// restores strEditor2, the saved text, not what was typed before.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stackS = (StackLayout)sender; //StackLayout
                StackLayout stackP = (StackLayout)stackS.Parent; //AllergiesTitle
                StackLayout stackP2 = (StackLayout)stackP.Parent;//Allergies
                // The throwaway Entry stands in when the grandparent has no Entry at child 1, so
                // the IsVisible changes below then have no effect on screen.
                var entryN = new Entry();
                try
                {
                    entryN = (Entry)stackP2.Children[1];
                }
                catch (Exception ex)
                {

                }
                Image image = (Image)stackS.Children[0];
                Label labelText = (Label)stackS.Children[1]; //Label


                // The first attempt assumes the checkbox's parent is a StackLayout. Items built by
                // createCheckboxGroup sit in a Grid, so that cast throws and the catch runs the
                // Grid variant below. Any change must be made in both branches.
                if (image.Source.ToString() == "File: NU_check_box_Unchecked.png")
                {
                    image.Source = "NU_check_box_Checked.png";

                    if (labelText.Text.Equals("Other"))
                    {
                        entryN.IsVisible = true;
                    }

                    if (stackP.ClassId.Equals("noneAllergies"))
                    {
                        strAllergiesNone1 = labelText.Text;
                        meicalAllergy.IsEnabled = false;
                        meicalAllergy.Text = "";
                    }
                else
                    if (stackP.ClassId.Equals("noneFoodAllergies"))
                    {
                        strAllergiesNone2 = labelText.Text;
                        foodAllergy.IsEnabled = false;
                        foodAllergy.Text = "";
                    }
                    else if (stackP.ClassId.Equals("noneEnAllergies"))
                    {
                        strAllergiesNone3 = labelText.Text;
                        environmentAllergy.IsEnabled = false;
                        environmentAllergy.Text = "";
                    }
                    else if (stackP.ClassId.Equals("explainPurpose"))
                    {
                        // Checking the purpose box stores its full label text, which is what makes
                        // strMedicinePurpose non-empty.
                        strMedicinePurpose = labelText.Text;
                    }
                }
                else if (image.Source.ToString() == "File: NU_check_box_Checked.png")
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    entryN.IsVisible = false;
                    if (stackP.ClassId.Equals("noneAllergies"))
                    {
                        strAllergiesNone1 = "";
                        meicalAllergy.IsEnabled = true;
                        meicalAllergy.Text = strEditor1;
                    }
                    else
                    if (stackP.ClassId.Equals("noneFoodAllergies"))
                    {
                        strAllergiesNone2 = "";
                        foodAllergy.IsEnabled = true;
                        foodAllergy.Text = strEditor2;
                    }
                    else if (stackP.ClassId.Equals("noneEnAllergies"))
                    {
                        strAllergiesNone3 = "";
                        environmentAllergy.IsEnabled = true;
                        environmentAllergy.Text = strEditor3;
                    }
                    else if (stackP.ClassId.Equals("explainPurpose"))
                    {
                        strMedicinePurpose = "";
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    StackLayout stackS = (StackLayout)sender; //StackLayout
                    Grid stackP = (Grid)stackS.Parent; //AllergiesTitle
                    StackLayout stackP2 = (StackLayout)stackP.Parent;//Allergies
                    Entry entryN = new Entry();
                    try
                    {
                        entryN = (Entry)stackP2.Children[1];
                    }
                    catch (Exception exx)
                    {

                    }
                    Image image = (Image)stackS.Children[0];
                    Label labelText = (Label)stackS.Children[1]; //Label

                    if (image.Source.ToString() == "File: NU_check_box_Unchecked.png")
                    {
                        image.Source = "NU_check_box_Checked.png";

                        if (labelText.Text.Contains("Other"))
                        {
                            entryN.IsVisible = true;
                        }

                        if (stackP.ClassId.Equals("noneAllergies"))
                        {
                            strAllergiesNone1 = labelText.Text;
                            meicalAllergy.IsEnabled = false;
                            meicalAllergy.Text = "";
                        }
                        else
                      if (stackP.ClassId.Equals("noneFoodAllergies"))
                        {
                            strAllergiesNone2 = labelText.Text;
                            foodAllergy.IsEnabled = false;
                            foodAllergy.Text = "";
                        }
                        else if (stackP.ClassId.Equals("noneEnAllergies"))
                        {
                            strAllergiesNone3 = labelText.Text;
                            environmentAllergy.IsEnabled = false;
                            environmentAllergy.Text = "";
                        }
                        else if (stackP.ClassId.Equals("allergyDefined"))
                        {
                            // The tapped label text is looked up in allergiesQuestions to find the
                            // matching question id. Duplicate question texts resolve to the first
                            // match, and an unknown text gives -1, which throws.
                            int index = allergiesQuestions.IndexOf(labelText.Text);
                            answerId.Add(quesID[index]);
                        }
                        else if (stackP.ClassId.Equals("explainPurpose"))
                        {
                            strMedicinePurpose = labelText.Text;
                        }
                    }
                    else if (image.Source.ToString() == "File: NU_check_box_Checked.png")
                    {
                        image.Source = "NU_check_box_Unchecked.png";
                        entryN.IsVisible = false;
                        if (stackP.ClassId.Equals("noneAllergies"))
                        {
                            strAllergiesNone1 = "";
                            meicalAllergy.IsEnabled = true;
                            meicalAllergy.Text = strEditor1;
                        }
                        else
                        if (stackP.ClassId.Equals("noneFoodAllergies"))
                        {
                            strAllergiesNone2 = "";
                            foodAllergy.IsEnabled = true;
                            foodAllergy.Text = strEditor2;
                        }
                        else if (stackP.ClassId.Equals("noneEnAllergies"))
                        {
                            strAllergiesNone3 = "";
                            environmentAllergy.IsEnabled = true;
                            environmentAllergy.Text = strEditor3;
                        }
                        else if (stackP.ClassId.Equals("allergyDefined"))
                        {
                            int index = allergiesQuestions.IndexOf(labelText.Text);
                            // Remove drops the first matching id from answerId.
                            answerId.Remove(quesID[index]);
                        }
                        else if (stackP.ClassId.Equals("explainPurpose"))
                        {
                            strMedicinePurpose = "";
                        }
                    }
                }
                catch (Exception exxx)
                {

                }

            }
        }

    /// <summary>
    /// Builds a checkbox group from "label,Checked" or "label,Unchecked" strings: a StackLayout
    /// wrapping a Grid whose ClassId is id, each item a horizontal stack of image then label
    /// sharing the given recognizer. If any step throws, for example on an entry with no comma, it
    /// returns null.
    /// </summary>
    public    StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn,string id)
        {
            try
            {

                StackLayout frameLayout = new StackLayout
                {

                };
                // The Grid's ClassId is what CheckBoxclicked_Tapped reads in its Grid branch.
                Grid gridLayout = new Grid { ClassId = id };
                gridLayout.ColumnSpacing = 15;
                var i = 0;
                for( int p=0; p<list.Count; p++)
                {

                    StackLayout stackParent = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal
                    };
                    // Each entry is "label,Checked" or "label,Unchecked". A label that contains a
                    // comma would be split at that comma.
                    string[] text = list[p].Split(',');
                    Label label = addElements.addLabels(text[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    string strDrawable = "";
                        // text[1] throws for an entry with no comma, which sends the method to its
                        // null return.
                        if (text[1].Equals("Checked"))
                    {
                        strDrawable = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        strDrawable = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image
                    {
                        Source = strDrawable,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };
                    stackParent.Children.Add(image);
                    stackParent.GestureRecognizers.Add(radioBtn);
                    stackParent.Children.Add(label);
                    // A row and three columns are added per item, so the grid ends with more
                    // definitions than it uses. The extra Auto rows and columns are empty and take
                    // no space.
                    gridLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                    // Items are laid out three per row. For example, item 4 (p = 3) goes in column
                    // 0 of row 1, because the row index increases after column 2.
                    if (p % 3 == 0)
                    {
                        gridLayout.Children.Add(stackParent, 0, i);
                    }
                    else if (p % 3 == 1)
                    {
                        gridLayout.Children.Add(stackParent, 1, i);
                    }
                    else
                    {
                        gridLayout.Children.Add(stackParent, 2, i);
                        i++;
                    }
                }
                frameLayout.Children.Add(gridLayout);
                return frameLayout;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the allergy form: the three None flags, the ids in answerId and the three editor
        /// texts. Code "102" alerts success and records the "List" tab; any other code shows "Data
        /// not found". Exceptions, including non-success statuses, are only tracked, and the
        /// indicator is hidden afterward in every case.
        /// </summary>
        public async Task ServiceSaveData()
        {
            indicator_layout.IsVisible = true;
            try
            {
                Req_Treat_Allergies dataJsonArray = new Req_Treat_Allergies();
                dataJsonArray.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                dataJsonArray.nurseUUID = Application.Current.Properties["nurseId"].ToString();
                // Each flag is "None" when its box is checked and empty otherwise.
                dataJsonArray.isMedicalAllergy = strAllergiesNone1;
                dataJsonArray.isFoodAllergy = strAllergiesNone2;
                dataJsonArray.isEnvironmentalAllergy = strAllergiesNone3;
                List<Req_AllergyDefined> listDefAS = new List<Req_AllergyDefined>();

                // Only the ids of questions checked "yes" are sent. Unchecked questions are
                // omitted, not sent as "no".
                for (int i = 0; i < answerId.Count; i++)
                {
                    Req_AllergyDefined req_Allergy_Defined = new Req_AllergyDefined();
                    req_Allergy_Defined.queId = answerId[i];

                    listDefAS.Add(req_Allergy_Defined);
                }

                dataJsonArray.allergyList = listDefAS.ToArray();

                // If the editors have not been built, reading their Text throws and all three
                // texts are sent empty.
                try
                {
                    dataJsonArray.environmentalAllergy = environmentAllergy.Text;
                    dataJsonArray.foodAllergy = foodAllergy.Text;
                    dataJsonArray.medicalAllergy = meicalAllergy.Text;
                }
                catch (Exception ex)
                {
                    dataJsonArray.environmentalAllergy = "";
                    dataJsonArray.foodAllergy = "";
                    dataJsonArray.medicalAllergy = "";
                }


                String dataJson = JsonConvert.SerializeObject(dataJsonArray);

                using (var client = new HttpClient())
                {
                    var json = "application/json";
                    String serviceCall = "";

                    serviceCall = "https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/CareClientAllergyInformationWS/addCareClientAllergyInformation";

                    var response = await client.PostAsync(serviceCall, new StringContent(dataJson.ToString(), Encoding.UTF8, json));
                    // The parsed result is discarded.
                    JObject.Parse(dataJson);

                    // A non-success status throws here into the outer catch, which only tracks it.
                    response.EnsureSuccessStatusCode();
                    var responseContent1 = await response.Content.ReadAsStringAsync();
                    Response_Status result = JsonConvert.DeserializeObject<Response_Status>(responseContent1);
                    String responseCode = result.responseCode;
                    #region Segment.Io Response
                    Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS CareClientAllergyInformationWS/addCareClientAllergyInformation",
                               new Properties()
                               .Add("User Email", QualaVio.Utils.Settings.Email)
                               .Add("Response Code ", result.responseCode)
                               .Add("Response Message ", result.responseMessage));
                    #endregion Segment Io
                    scroll_Link.Content = parentStack;

                    if (responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        try
                        {
                            CheckTabsModel checkTabsModel = new CheckTabsModel();
                            AddCheckTabs addCheckTabs = new AddCheckTabs();
                            addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex]; 
                            addCheckTabs.isTabChecked = true;
                            addCheckTabs.tabName = "List";

                            checkTabsModel.DataList.Add(addCheckTabs);
                            AssessmentsView.AllTabsList.Add(addCheckTabs);
                            CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table
                            {
                                TabName = "List",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
                            await dBConnection.AddCheckedTabs(checkedTabs_Table);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    else
                    {
                        // Any code other than "102" lands here, including a reply with a null
                        // code, which instead throws into the outer catch.
                        await DisplayAlert("Message", "Data not found", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                #region Segment.Io Exception
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS CareClientAllergyInformationWS/addCareClientAllergyInformation",
                           new Properties()
                           .Add("User Email", QualaVio.Utils.Settings.Email)
                           .Add("Exception ", ex.StackTrace)
                           .Add("Exception Message ", ex.Message));
                #endregion Segment Io
            }

            indicator_layout.IsVisible = false;
        }

        /// <summary>
        /// The medication list service wraps its data as a response code plus an array of
        /// Med_List_Model.
        /// </summary>
        public class JsonGetResponse
        {
            /// <summary>
            /// Compared against "102" by GetClientsMedicData, AddClientsMedicData and
            /// UpdateClientsMedicData; a missing code leaves it null and the Equals call throws
            /// into their catches.
            /// </summary>
            public string ResponseCode { get; set; }
            /// <summary>
            /// Null when the reply has no list; GetClientsMedicData's inner catch then skips
            /// drawing cards.
            /// </summary>
            public Med_List_Model[] list { get; set; }
        }

    }
}
