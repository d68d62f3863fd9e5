/*
 * Builds and saves a glucose vitals form for the client at clientIndex in the Date_Shifts arrays.
 * The constructor starts ServiceCallGetData. That method posts for the saved glucose record and
 * copies its values into the string and bool fields. It then awaits GetDiagnosisList and createUI,
 * and finally calls SetPickersData. createUI reads those fields as the starting state of every
 * control, so they must be loaded before it runs. Checkbox and radio rows are StackLayouts holding
 * an Image and a Label; the tap handlers find the group from the parent's ClassId, flip the image,
 * and show or hide nearby controls by walking the Parent chain. The Save button runs
 * ServiceSaveData, which reads the controls back, posts only when a monitoring schedule is chosen,
 * and on success records the Vitals_Glucose tab before leaving the page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Assessments.Recurring_Assessments.Treatment;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Glucose : ContentPage
    {
        #region Variable Declaration

        /// <summary>
        /// Alert flags come from the loaded record and set the starting IsChecked of the two
        /// Material checkboxes. The CheckedChanged handlers keep them current, and ServiceSaveData
        /// sends them as alertMe and alertFamily.
        /// </summary>
        bool boolAlertMe, boolAlertFamily;
        /// <summary>
        /// entry_Refused is created in createUI beside the Refused checkbox and shown only while
        /// that box is checked. otherLimitation is assigned only when createCheckboxGroup is called
        /// with includeOthers set.
        /// </summary>
        Entry entry_Refused, otherLimitation;
        /// <summary>
        /// The refusal reason from the loaded record, used as the starting text of entry_Refused.
        /// createUI clears it again when the record is not marked Refused.
        /// </summary>
        String strRefusedReason = "";
        /// <summary>
        /// The indicator is swapped in as the whole page Content while a request runs. Every path
        /// puts back a new ScrollView around root afterwards, so the form is never lost, only
        /// hidden.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        /// <summary>
        /// Diagnosis names appended by GetDiagnosisList. createUI gives them to dxListPicker only
        /// when at least one was found. Nothing clears this list, so a second load would append the
        /// same names again.
        /// </summary>
        List<string> dxListSource = new List<string>();
        AddElements addElements = new AddElements();
        LocalDB.DBConnection dBConnection;
        /// <summary>
        /// Helper that builds the vertical radio grids and later reads the selected label back out
        /// of a grid for the save.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup customCheckbox = new CheckboxGroup();
        /// <summary>
        /// Replaced in createUI by the "Glucose managed by" checkbox stack. ServiceSaveData asks
        /// the checkbox helper which boxes in it are checked.
        /// </summary>
        StackLayout stackManagedBy = new StackLayout();
        /// <summary>
        /// checkBoxclicked and tappedRadioBtn are shared by every row they are attached to. The
        /// handlers use the sender, which is the tapped row StackLayout, and its parent's ClassId
        /// to tell rows and groups apart.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer(), tappedRadioBtn = new TapGestureRecognizer(), subCheckBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Pickers for the first and second corresponding diagnosis. SetPickersData gives both of
        /// them the same item list and restores their loaded selections.
        /// </summary>
        Picker dxPicker1 = new Picker { Title = "Select" }, dxPicker2 = new Picker { Title = "Select" };
        /// <summary>
        /// Scratch list reused for every option group. createUI clears it and refills it before it
        /// builds each group.
        /// </summary>
        List<string> list;
        /// <summary>
        /// gridIsDibabetic, gridMonitoring and gridShiftStatus are kept so ServiceSaveData can read
        /// their selected radio labels.
        /// </summary>
        Grid gridIsDibabetic, gridDibeticType, gridMonitoring, gridShiftStatus;
        /// <summary>
        /// Holds the "Who performs testing?" checkboxes after createUI replaces it. The save reads
        /// the checked labels from it.
        /// </summary>
        StackLayout checPerform = new StackLayout();
        /// <summary>
        /// Helper that builds the label-list checkbox stacks and returns the checked labels when
        /// the form is saved.
        /// </summary>
        CheckboxGroup checkbox = new CheckboxGroup();

        /// <summary>
        /// Loaded values that seed the controls in createUI. strRefused and strNoDX are also
        /// changed by the tap handlers and sent directly on save, while the others are read again
        /// from their controls.
        /// </summary>
        string strIsDibatic = "", strDibaticType = "", strMonitoring = "", strShift = "", strRefused = "", strSys = "", strDia = "", strNormalGly = "", strNoDX = "";
        /// <summary>
        /// Holds the two diagnosis pickers. It is the child right after the no-diagnosis checkbox
        /// stack, which the noDX tap branch relies on when it shows or hides it by index.
        /// </summary>
        StackLayout stackDxLayout;

        /// <summary>
        /// The tap handler adds and removes labels in managedList and testingList as boxes change.
        /// ServiceSaveData clears both and replaces them with what the checkbox stacks report.
        /// </summary>
        List<string> managedList = new List<string>();
        List<string> testingList = new List<string>();

        /// <summary>
        /// The "Diabetes Type?" picker. Its items are the client's diagnoses from GetDiagnosisList,
        /// and its selection is sent as diabetesType.
        /// </summary>
        Picker dxListPicker = new Picker();
        /// <summary>
        /// upperSystolic and lowerDistolic are the "Blood Sugar &gt;" and "Blood Sugar &lt;" alert
        /// thresholds, sent as createAlertWhenBloodSugarSys and createAlertWhenBloodSugarDia.
        /// entryReading holds the current reading in mg/dl.
        /// </summary>
        Entry mmBP, hgBp, upperSystolic, lowerDistolic, entryReading;
        Entry normalGlucose;
        DatePicker dateLastBM;
        string strGluReading = "";
        /// <summary>
        /// Single-column grid that holds the whole form. Each section is appended as a new
        /// Auto-height row.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };
        /// <summary>
        /// index is the next free row of root and is incremented after every row createUI adds.
        /// clientIndex picks the entry in the parallel Date_Shifts arrays careClientuuid and
        /// strAppointmentId.
        /// </summary>
        int index = 0, clientIndex;
        /// <summary>
        /// Notes editor. It is sent as notes only when it holds more than whitespace.
        /// </summary>
        Editor otherNotes;
        string strNotes = "", strSecondDX = "", strFirstDX = "";

        StackLayout woundLayout = new StackLayout { IsVisible = false };

        #endregion

        //Constructor
        public Glucose(int clientIndex)
        {
            // Loads the XAML page. Its content is replaced first by the indicator and then by the
            // generated root grid.
            InitializeComponent();
            // The shared local database manager, used only after a successful save to store the
            // checked-tab record.
            dBConnection = LocalDB.DBConnection.DefaultManager;

            // Records a screen view under the user's phone number with a fixed type property.
            Analytics.Client.Screen(Settings.MobilePhone, "Glucose Screen", new Properties()
              .Add("type", "QualaVio App"));

            // Both handlers are attached before loading starts, because createUI passes these
            // recognizers to every checkbox and radio row it builds.
            checkBoxclicked.Tapped += new EventHandler(CheckBoxclicked_Tapped);
            tappedRadioBtn.Tapped += new EventHandler(TappedRadio_Tapped);
            list = new List<string>();
            // Must be set before ServiceCallGetData, which reads Date_Shifts at this index.
            this.clientIndex = clientIndex;
            // The task is not awaited, so the constructor returns at once and the page shows the
            // indicator until the load builds the form.
            ServiceCallGetData();
        }

        /// <summary>
        /// Handler for the Save button added at the end of createUI.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)     // Add button clicked
        {
            try
            {
                // The save task is not awaited, so the handler returns while the request runs.
                // ServiceSaveData catches and tracks its own exceptions.
                ServiceSaveData();

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a checkbox group from "Label,State" strings, where a State of exactly "Checked"
        /// shows the checked image. Rows fill two columns: for three items, item 0 goes to (0,0),
        /// item 1 to (1,0) and item 2 to (0,1). The grid carries id as its ClassId, which the tap
        /// handler reads to choose its branch. Any exception returns null.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id, bool includeOthers)
        {
            try
            {
                StackLayout stack = new StackLayout();

                Grid grid = new Grid { ClassId = id };

                int count = 0;

                for (int i = 0; i < list.Count; i++)            // Loop to check the count of the checkbox list
                {
                    StackLayout layout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    // Only the text before the first comma becomes the label, and an item without
                    // a comma throws on strArr[1], which makes the method return null.
                    string[] strArr = list[i].Split(',');             //Splitting the string sent through the list

                    Label lbl = addElements.addLabels(strArr[0], "#000000", 8);
                    lbl.VerticalTextAlignment = TextAlignment.Center;

                    string strChkValue = "";

                    // The image file itself records the state. The tap handlers compare the image
                    // source string to decide whether the box is checked.
                    if (strArr[1].Equals("Checked"))                    // Checking if the checkbox is checked
                        strChkValue = "NU_check_box_Checked.png";

                    else
                        strChkValue = "NU_check_box_Unchecked.png";     //  if not checked, unchecked checkbox

                    Image image = new Image { Source = strChkValue, WidthRequest = 20, HeightRequest = 20 };

                    layout.Children.Add(image);
                    // Every row gets the same recognizer, and the sender passed to the handler is
                    // this row layout. Because the row sits directly in a Grid,
                    // CheckBoxclicked_Tapped handles it in its Grid fallback path.
                    layout.GestureRecognizers.Add(radioBtn);
                    layout.Children.Add(lbl);

                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                    // Even indices start a new row in column 0, and odd indices fill column 1 and
                    // then advance count to the next row.
                    if (i % 2 == 0)
                    {
                        grid.Children.Add(layout, 0, count);
                    }
                    else if (i % 2 == 1)
                    {
                        grid.Children.Add(layout, 1, count);
                        count++;
                    }
                }

                //Add Stack layout to the grid
                stack.Children.Add(grid);

                // When requested, a hidden Entry becomes child 1 of the returned stack. That is
                // the slot where CheckBoxclicked_Tapped looks for an entry to show for an "Other"
                // option.
                if (includeOthers)
                {
                    // Create a new entry for the other option
                    otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };

                    //Adding to the stack layout
                    stack.Children.Add(otherLimitation);
                }

                //Return the stack created
                return stack;

            }
            catch (Exception)
            {
                // Callers receive null instead of a layout when building fails.
                return null;
            }
        }

        /// <summary>
        /// Toggles a checkbox row whose parent and grandparent are StackLayouts. When checked, it
        /// shows the sibling after the row, records the noDX or refused choice, and hides the next
        /// block after the grandparent for noDX. Unchecking reverses these steps.
        /// </summary>
        private void subCheckBoxclicked_Tapped(object sender, EventArgs e) //Method for checkbox clicked
        {
            try
            {
                // sender is the row; parentLayout1 is the group it sits in, and parentGrid is the
                // layout that holds the group.
                var parentLayout = (StackLayout)sender;
                var parentLayout1 = (StackLayout)parentLayout.Parent;
                var parentGrid = (StackLayout)parentLayout1.Parent;
                int j = 0;
                bool flag = false;

                try
                {
                    parentLayout1 = (StackLayout)parentLayout.Parent;
                    // j is the row's position in its group, so j + 1 is the control placed right
                    // after it, which is shown or hidden with the box.
                    j = parentLayout1.Children.IndexOf(parentLayout);
                }
                catch (Exception)
                {
                    flag = true;
                }
                Image image = (Image)parentLayout.Children[0];
                Label label = (Label)parentLayout.Children[1];

                // A file image source turns into "File: " followed by the file name, so the check
                // compares against that full text.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))             // Checking if the checkbox is unchecked
                {
                    image.Source = "NU_check_box_Checked.png";                                      // If unchecked now the checkbox is checked

                    if (!flag) parentLayout1.Children[j + 1].IsVisible = true;                      // Check for the other option
                    else if (parentLayout1.ClassId.Equals("noDX"))
                    {
                        strNoDX = label.Text;
                        var administerRow = (StackLayout)parentGrid.Parent;
                        int i = administerRow.Children.IndexOf(parentGrid);

                        administerRow.Children[i + 1].IsVisible = false;
                    }

                    // A refused reading disables and clears the reading entry and shows the reason
                    // entry. Unchecking enables it again and clears the reason.
                    if (parentLayout1.ClassId.Equals("refused"))
                    {
                        strRefused = label.Text;
                        entryReading.IsEnabled = false;
                        entryReading.Text = "";
                        entry_Refused.IsVisible = true;
                    }
                }
                else
                {
                    if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        image.Source = "NU_check_box_Unchecked.png";

                        if (!flag)
                        {
                            parentLayout1.Children[j + 1].IsVisible = false;
                        }

                        if (parentLayout1.ClassId.Equals("noDX"))
                        {
                            strNoDX = "";
                            var administerRow = (StackLayout)parentGrid.Parent;
                            int i = administerRow.Children.IndexOf(parentGrid);

                            administerRow.Children[i + 1].IsVisible = true;
                        }
                        else if (parentLayout1.ClassId.Equals("refused"))
                        {
                            strRefused = "";
                            entryReading.IsEnabled = true;
                            entry_Refused.IsVisible = false;
                            entry_Refused.Text = "";
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles taps on radio rows. Tapping the selected row clears it and leaves the group with
        /// nothing chosen. Tapping any other row selects it and clears every other row in the same
        /// grid. The isDiabetic group also shows or hides the diabetes-type and diagnosis sections.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            try
            {
                var parentLayout = (StackLayout)sender;
                var label = (Label)parentLayout.Children[1];
                // The row's parent is the radio grid, and its ClassId names the group.
                var parentGrid = (Grid)parentLayout.Parent;
                Grid grid = new Grid();

                try
                {
                    // For the isDiabetic group this walks radio grid → label stack → grid1, whose
                    // child 1 is the "Diabetes Type?" section. In groups nested differently the
                    // cast throws and grid stays empty, which is harmless because only the
                    // isDiabetic branch uses it.
                    grid = (Grid)((StackLayout)parentGrid.Parent).Parent;
                }
                catch (Exception)
                {
                }

                // The tapped row's index is compared with every child in the loop below to decide
                // which image becomes checked.
                int tappedIndex = parentGrid.Children.IndexOf(parentLayout);
                var image = (Image)parentLayout.Children[0];
                // Radio state, like checkbox state, is read from the image source string.
                if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    image.Source = "NU_radio_unchecked.png";

                    // Clearing the isDiabetic answer hides the type section, the type picker and
                    // the diagnosis pickers together.
                    if (parentGrid.ClassId.Equals("isDiabetic"))
                    {
                        ((StackLayout)grid.Children[1]).IsVisible = false;
                        dxListPicker.IsVisible = false;
                        stackDxLayout.IsVisible = false;
                    }
                    else if (parentGrid.ClassId.Equals("WNLAbnormal"))
                    {
                        Grid administerRow = (Grid)parentGrid.Parent;
                        int i = administerRow.Children.IndexOf(parentGrid);

                        var staAdministrationTime = (StackLayout)administerRow.Children[i + 1];
                        staAdministrationTime.IsVisible = false;
                    }
                }
                else
                {
                    // Assumes every child of the radio grid is a row StackLayout whose first child
                    // is its Image.
                    for (int i = 0; i < parentGrid.Children.Count; i++)
                    {
                        var imageBtn = (Image)((StackLayout)parentGrid.Children[i]).Children[0];
                        if (i == tappedIndex)
                        {
                            imageBtn.Source = "NU_checked_radio.png";

                            if (parentGrid.ClassId.Equals("isDiabetic"))
                            {
                                var stack = (StackLayout)grid.Children[1];
                                // "Yes" shows the type section and the diagnosis pickers, and sets
                                // the no-diagnosis checkbox image to unchecked. That image is
                                // found through stackDxLayout's parent, then the checkbox stack,
                                // its grid, and the first row. Only the image changes: strNoDX
                                // keeps its value until the checkbox itself is tapped.
                                if (label.Text == "Yes")
                                {
                                    stack.IsVisible = true;
                                    dxListPicker.IsVisible = true;
                                    stackDxLayout.IsVisible = true;
                                    ((Image)((StackLayout)((Grid)((StackLayout)((StackLayout)stackDxLayout.Parent).Children[0]).Children[0]).Children[0]).Children[0]).Source = "NU_check_box_Unchecked.png";
                                }
                                else if (label.Text == "No")
                                {
                                    stack.IsVisible = false;
                                    dxListPicker.IsVisible = false;
                                    stackDxLayout.IsVisible = false;
                                    ((Image)((StackLayout)((Grid)((StackLayout)((StackLayout)stackDxLayout.Parent).Children[0]).Children[0]).Children[0]).Children[0]).Source = "NU_check_box_Checked.png";
                                    strFirstDX = "";
                                    strSecondDX = "";
                                    dxPicker1.SelectedItem = "";
                                    dxPicker2.SelectedItem = "";
                                }
                            }
                            else if (parentGrid.ClassId.Equals("WNLAbnormal"))
                            {
                                Grid administerRow = (Grid)parentGrid.Parent;

                                int i1 = administerRow.Children.IndexOf(parentGrid);

                                var staAdministrationTime = (StackLayout)administerRow.Children[i1 + 1];

                                if (label.Text == "Abnormal")
                                {
                                    staAdministrationTime.IsVisible = true;
                                }
                                else
                                {
                                    staAdministrationTime.IsVisible = false;
                                }
                            }
                        }
                        else
                        {
                            imageBtn.Source = "NU_radio_unchecked.png";
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        //CheckboxClicked
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            // Handles taps on checkbox rows. The first path expects row → group StackLayout →
            // holder StackLayout. If the group is a Grid instead, as with createCheckboxGroup in
            // this class, the cast throws and the catch repeats the same logic with a Grid parent.
            // In both paths the group's ClassId decides which list or field changes.
            try
            {
                var parentLayout = (StackLayout)sender;
                var parentGrid = (StackLayout)parentLayout.Parent;
                var administerRow = (StackLayout)parentGrid.Parent;
                // Placeholder entry. It is replaced when the holder's child 1 is an Entry;
                // otherwise visibility changes below act on this unseen entry.
                Entry entry = new Entry();

                try
                {
                    // A missing child 1, or one that is not an Entry, throws here and is ignored.
                    entry = (Entry)administerRow.Children[1];
                }
                catch (Exception)
                {
                }

                var image = (Image)parentLayout.Children[0];
                Label label = (Label)parentLayout.Children[1];

                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))         // Checking if the image source is unchecked
                {
                    image.Source = "NU_check_box_Checked.png";                                  // If unchecked now the checkbox is checked

                    // Only a label that is exactly "Other" shows the free-text entry on this path.
                    if (label.Text.Equals("Other"))
                    {
                        entry.IsVisible = true;
                    }

                    // Both checkbox stacks in createUI pass the id monitorSchedule, so taps in
                    // either one update managedList. The save reads each group again from its own
                    // stack.
                    if (parentGrid.ClassId.Equals("monitorSchedule"))
                    {
                        // The IndexOf check keeps a label from being added twice when its box is
                        // tapped again.
                        if (managedList.IndexOf(label.Text) < 0) managedList.Add(label.Text);       // Parent Grid contains monitorSchedule class id
                    }
                    else if (parentGrid.ClassId.Equals("testing"))         //testing class id
                    {
                        if (testingList.IndexOf(label.Text) < 0) testingList.Add(label.Text);
                    }
                    else if (parentGrid.ClassId.Equals("refused"))          //  refused class id
                    {
                        // Checking Refused stores the label, disables and clears the reading
                        // entry, and shows the reason entry.
                        strRefused = label.Text;
                        entryReading.IsEnabled = false;
                        entry_Refused.IsVisible = true;
                        entryReading.Text = "";
                    }
                    else if (parentGrid.ClassId.Equals("noDX"))
                    {
                        // Checking no-diagnosis stores the label and hides the next child of the
                        // holder's parent, which is stackDxLayout with the two diagnosis pickers.
                        strNoDX = label.Text;

                        var innerGrid = (StackLayout)administerRow.Parent;
                        int i = innerGrid.Children.IndexOf(administerRow);

                        innerGrid.Children[i + 1].IsVisible = false;
                    }

                }

                else
                {
                    if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))          // Checking if the image source is checked
                    {
                        image.Source = "NU_check_box_Unchecked.png";                               // If checked now the checkbox is unchecked
                        // Unchecking always hides the entry, whatever the label says.
                        entry.IsVisible = false;
                        if (parentGrid.ClassId.Equals("monitorSchedule"))
                        {
                            if (managedList.IndexOf(label.Text) >= 0) managedList.Remove(label.Text);       //  Parent Grid contains monitorSchedule class id
                        }
                        else if (parentGrid.ClassId.Equals("testing"))          // testing class id
                        {
                            if (testingList.IndexOf(label.Text) >= 0) testingList.Remove(label.Text);
                        }
                        else if (parentGrid.ClassId.Equals("refused"))          // refused class id
                        {
                            strRefused = "";
                            entryReading.IsEnabled = true;
                            entry_Refused.IsVisible = false;
                            entry_Refused.Text = "";
                        }
                        else if (parentGrid.ClassId.Equals("noDX"))
                        {
                            // Unchecking no-diagnosis clears the stored value and shows the
                            // diagnosis pickers again.
                            strNoDX = "";

                            var innerGrid = (StackLayout)administerRow.Parent;
                            int i = innerGrid.Children.IndexOf(administerRow);

                            innerGrid.Children[i + 1].IsVisible = true;
                        }

                    }
                }
            }
            catch (Exception)
            {
                // Checkbox placed inside a grid
                try
                {
                    // Grid-parent path used by rows from createCheckboxGroup in this class. For
                    // the noDX group the holder is stack3 with no child 1, so the entry stays a
                    // placeholder, and the next sibling of stack3 in its layout is stackDxLayout.
                    var parentLayout = (StackLayout)sender;
                    var parentGrid = (Grid)parentLayout.Parent;
                    var administerRow = (StackLayout)parentGrid.Parent;
                    Entry entry = new Entry();

                    try
                    {
                        entry = (Entry)administerRow.Children[1];
                    }
                    catch (Exception)
                    {
                    }

                    var image = (Image)parentLayout.Children[0];
                    Label label = (Label)parentLayout.Children[1];

                    if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                    {
                        image.Source = "NU_check_box_Checked.png";

                        // On this path any label containing "Other", such as "Others", shows the
                        // entry.
                        if (label.Text.Contains("Other"))
                        {
                            entry.IsVisible = true;
                        }

                        if (parentGrid.ClassId.Equals("monitorSchedule"))
                        {
                            if (managedList.IndexOf(label.Text) < 0) managedList.Add(label.Text);
                        }
                        else if (parentGrid.ClassId.Equals("testing"))
                        {
                            if (testingList.IndexOf(label.Text) >= 0) testingList.Add(label.Text);
                        }
                        else if (parentGrid.ClassId.Equals("refused"))
                        {
                            // On this path Refused only disables and clears the reading;
                            // entry_Refused visibility is left as it is.
                            strRefused = label.Text;
                            entryReading.IsEnabled = false;
                            entryReading.Text = "";
                        }
                        else if (parentGrid.ClassId.Equals("noDX"))
                        {
                            strNoDX = label.Text;

                            var innerGrid = (StackLayout)administerRow.Parent;
                            int i = innerGrid.Children.IndexOf(administerRow);

                            innerGrid.Children[i + 1].IsVisible = false;
                        }
                    }
                    else
                    {
                        if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                        {
                            image.Source = "NU_check_box_Unchecked.png";
                            entry.IsVisible = false;
                            if (parentGrid.ClassId.Equals("monitorSchedule"))
                            {
                                if (managedList.IndexOf(label.Text) >= 0) managedList.Remove(label.Text);
                            }
                            else if (parentGrid.ClassId.Equals("testing"))
                            {
                                if (testingList.IndexOf(label.Text) >= 0) testingList.Remove(label.Text);
                            }
                            else if (parentGrid.ClassId.Equals("refused"))
                            {
                                strRefused = "";
                                entryReading.IsEnabled = true;
                                entryReading.Text = "";
                            }
                            else if (parentGrid.ClassId.Equals("noDX"))
                            {
                                strNoDX = "";

                                var innerGrid = (StackLayout)administerRow.Parent;
                                int i = innerGrid.Children.IndexOf(administerRow);

                                innerGrid.Children[i + 1].IsVisible = true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        //Service Call (save data)
        public async Task ServiceSaveData()
        {
            // The indicator replaces the form during the save, and every exit path below restores
            // the form. The method reads controls that createUI creates, so it depends on the form
            // having been built.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
                Model_Vitals_Glucose dataJsonArray = new Model_Vitals_Glucose();

                AddDataGlucose dataJson = new AddDataGlucose();

                // Client and appointment come from the Date_Shifts arrays at clientIndex. A
                // missing "nurseId" application property throws here and is handled by the outer
                // catch.
                dataJson.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
                dataJson.nurseUuid = Application.Current.Properties["nurseId"].ToString();

                try
                {
                    // A blank reading and blank thresholds are sent as empty strings, while blank
                    // notes leave the model's notes untouched.
                    if (!string.IsNullOrWhiteSpace(entryReading.Text))
                    {
                        dataJson.currentGlucoseReading = entryReading.Text;
                    }
                    else
                    {
                        dataJson.currentGlucoseReading = "";
                    }

                    if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                        dataJson.notes = otherNotes.Text;

                    if (!string.IsNullOrWhiteSpace(lowerDistolic.Text))
                        dataJson.createAlertWhenBloodSugarDia = lowerDistolic.Text;
                    else dataJson.createAlertWhenBloodSugarDia = "";

                    if (!string.IsNullOrWhiteSpace(upperSystolic.Text))
                        dataJson.createAlertWhenBloodSugarSys = upperSystolic.Text;
                    else dataJson.createAlertWhenBloodSugarSys = "";
                }
                catch (Exception)
                {
                }

                // Radio selections are read back from the grids, and blank results leave the
                // matching model fields unset.
                strIsDibatic = await radioGroup.GetSelectedValue(gridIsDibabetic);
                // With no picker selection, SelectedItem is null and the type becomes an empty
                // string.
                strDibaticType = dxListPicker.SelectedItem?.ToString() ?? "";    // To check if null or not
                strMonitoring = await radioGroup.GetSelectedValue(gridMonitoring);
                strShift = await radioGroup.GetSelectedValue(gridShiftStatus);

                if (!string.IsNullOrWhiteSpace(strIsDibatic))
                    dataJson.clientDiabetic = strIsDibatic;

                if (!string.IsNullOrWhiteSpace(strDibaticType))
                    dataJson.diabetesType = strDibaticType;

                if (!string.IsNullOrWhiteSpace(strMonitoring))
                    dataJson.glucoseMonitoringSchedule = strMonitoring;

                if (!string.IsNullOrWhiteSpace(strShift))
                    dataJson.splitShift = strShift;

                try
                {
                    // strNoDX holds the no-diagnosis label when that box is checked and is empty
                    // otherwise.
                    dataJson.isCorrespondingDiagnosis = strNoDX;
                    // A picker with no selection leaves its diagnosis null. strNoDX is assigned
                    // first and is always set.
                    dataJson.firstCorrespondingDiagnosis = dxPicker1.SelectedItem?.ToString();
                    dataJson.secondCorrespondingDiagnosis = dxPicker2.SelectedItem?.ToString();
                }
                catch (Exception)
                {

                }

                try
                {
                    // The lists kept by the tap handler are dropped here. The saved values are the
                    // checked labels that the checkbox helper reads from each stack.
                    managedList.Clear();

                    managedList = await checkbox.GetSelectedValue(stackManagedBy);

                    for (int i = 0; i < managedList.Count; i++)
                    {
                        Management management = new Management();

                        management.managed = managedList[i];

                        // Each checked label becomes one Management entry; for example, Diet and
                        // Insulin checked give two entries.
                        dataJson.managedBy.Add(management);
                    }

                    //Get checked testing checkboxes
                    testingList.Clear();
                    testingList = await checkbox.GetSelectedValue(checPerform);
                    for (int i = 0; i < testingList.Count; i++)
                    {
                        TestPerform testPerform = new TestPerform();

                        testPerform.testingPerformBy = testingList[i];

                        dataJson.PerformBy.Add(testPerform);
                    }

                    // The refused label comes from the tap handler or the loaded record, not from
                    // reading the checkbox image.
                    dataJson.refused = strRefused;

                    dataJson.alertMe = boolAlertMe;
                    dataJson.alertFamily = boolAlertFamily;
                    dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];

                    if (!string.IsNullOrWhiteSpace(entry_Refused.Text))
                        dataJson.refusedReason = entry_Refused.Text;

                    if (!string.IsNullOrWhiteSpace(normalGlucose.Text))
                        dataJson.normalGlucose = normalGlucose.Text;

                    // The request always carries at most this single record in DataList.
                    dataJsonArray.DataList.Add(dataJson);
                }
                catch (Exception)
                {
                    // The form is restored here, and the method then goes on to the monitoring
                    // check below.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };
                }

                // A monitoring schedule is required. Without one, nothing is posted and the user
                // is asked to choose one.
                if (!string.IsNullOrWhiteSpace(strMonitoring))
                {
                    using (var client = new System.Net.Http.HttpClient())
                    {

                        var content = "application/json";
                        // The whole DataList wrapper is serialized and sent as UTF-8 JSON.
                        var stringContent = JsonConvert.SerializeObject(dataJsonArray);
                        var buffer = new System.Net.Http.StringContent(stringContent, System.Text.Encoding.UTF8, content);

                        var url = "";

                        url = "https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/VitalWS/" +
                              "addCareClientGlucoseInformation";

                        var res = await client.PostAsync(url, buffer);
                        var stringContent1 = JsonConvert.SerializeObject(dataJsonArray);
                        var jObject = JObject.Parse(stringContent1);
                        // A non-success HTTP status throws into the outer catch, which restores
                        // the form and tracks the exception without showing an alert.
                        res.EnsureSuccessStatusCode();

                        // The response's responseCode and responseMessage are tracked before the
                        // result is shown.
                        var response = JsonConvert.DeserializeObject<Response_Status>(await res.Content.ReadAsStringAsync());
                        string respCode = response.responseCode;

                        Analytics.Client.Track(Settings.MobilePhone, "Response of WS VitalWS/addCareClientGlucoseInformation", new Properties()
                   .Add("User Email", Settings.Email)
                   .Add("Response Code", response.responseCode)
                   .Add("Response Message", response.responseMessage));

                        // The form is restored before any alert, so it stays visible on both
                        // success and failure.
                        indicator.IsVisible = false;
                        indicator.IsRunning = false;
                        Content = new ScrollView { Content = root };

                        // Only the code "102" counts as success. Any other code shows "Data not
                        // found" and the user stays on the page.
                        if (respCode.Equals("102"))
                        {
                            await DisplayAlert("Message", "Data added successfully.", "Ok");

                            try
                            {
                                // These static counters are shared with other pages. The tab item
                                // records vitalsCount after the increment, so a count of 2 before
                                // the save is stored as 3.
                                Examination_Home.vitalsCount++;
                                AssessmentsView.SkilledVitalsCount++;

                                var objWoundTab = new Models.OtherModels.CheckTabsModel();
                                var itemWoundTab = new Models.OtherModels.AddCheckTabs();
                                itemWoundTab.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                                itemWoundTab.isTabChecked = true;
                                itemWoundTab.tabName = "Vitals_Glucose";
                                itemWoundTab.noOfexam_Vitals = Examination_Home.vitalsCount;

                                objWoundTab.DataList.Add(itemWoundTab);

                                // The item goes into the shared AllTabsList, and the whole list is
                                // stored with the Vitals_Glucose row in the local database.
                                AssessmentsView.AllTabsList.Add(itemWoundTab);

                                var model = new CheckedTabs_Table
                                {
                                    TabName = "Vitals_Glucose",
                                    AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = AssessmentsView.AllTabsList
                                };

                                // A failure to store the tab is ignored, and the page still
                                // closes.
                                await dBConnection.AddCheckedTabs(model);
                            }
                            catch (Exception)
                            {
                            }

                            // Returns to the previous page only after a successful save.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                        }
                    }
                }
                else
                {
                    await DisplayAlert("Alert", "Please select a monitoring schedule", "Ok");

                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };
                }
            }
            catch (Exception e)
            {
                // Any failure in the save restores the form and sends the stack trace and message
                // to analytics.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };

                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS VitalWS/addCareClientGlucoseInformation", new Properties()
                   .Add("User Email", Settings.Email)
                   .Add("Exception ", e.StackTrace)
                   .Add("Exception Message", e.Message));
            }
        }

        //Service Call (Getting data)
        public async Task ServiceCallGetData()
        {
            // A failed request is tracked and the form is then built empty.
            Content = indicator;
            // The body names client, nurse and appointment, taken the same way as in the save.
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            using (var client = new System.Net.Http.HttpClient())
            {
                var content = "application/json";

                JObject jsonObject = new JObject();
                jsonObject.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                jsonObject.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                jsonObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);

                var buffer = new System.Net.Http.StringContent(jsonObject.ToString(), System.Text.Encoding.UTF8, content);

                string urlWithParams = "https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/VitalWS/getCareClientGlucoseInformation";

                // Stays null when the request, status check or parsing fails, and the code below
                // tolerates that.
                Vitals_Glucose_Response response = null;
                try
                {
                    var res = await client.PostAsync(urlWithParams, buffer);
                    // A non-success status throws here and is tracked below.
                    res.EnsureSuccessStatusCode();

                    response = JsonConvert.DeserializeObject<Vitals_Glucose_Response>(await res.Content.ReadAsStringAsync());
                }
                catch (Exception e)
                {
                    Analytics.Client.Track(Settings.MobilePhone, "Exception of WS VitalWS/getCareClientGlucoseInformation", new Properties()
                       .Add("User Email", Settings.Email)
                       .Add("Exception ", e.StackTrace)
                       .Add("Exception Message", e.Message));
                }
                // A missing response gives an empty code, so the Equals check below stays safe and
                // skips the copy.
                string responseCode = response?.responseCode ?? "";

                // The response event is tracked even after a failure, with null code and message.
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS VitalWS/getCareClientGlucoseInformation", new Properties()
                   .Add("User Email", Settings.Email)
                   .Add("Response Code", response?.responseCode)
                   .Add("Response Message", response?.responseMessage));

                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // root is still empty here, because createUI has not run yet.
                Content = new ScrollView { Content = root };

                List<string> checkBoxManaged = new List<string>();
                List<string> checkBoxTest = new List<string>();

                // Only a "102" response copies stored values into the fields that createUI reads.
                if (responseCode.Equals("102"))
                {
                    // Every record overwrites the fields, so the last one wins for each value it
                    // carries. If record 1 has "Daily" and record 2 has "Weekly", strMonitoring
                    // ends as "Weekly"; if record 2's schedule is blank, "Daily" stays. The
                    // checkbox lists are cleared for each record and hold only the last record's
                    // labels.
                    foreach (GlucoseList glucoseList in response.list)
                    {
                        checkBoxManaged.Clear();
                        checkBoxTest.Clear();

                        if (!string.IsNullOrWhiteSpace(glucoseList.diabetesType))
                        {
                            strDibaticType = glucoseList.diabetesType;

                            // A stored type preselects the type picker and makes it visible.
                            dxListPicker.SelectedItem = strDibaticType;
                            dxListPicker.IsVisible = true;
                        }

                        if (!string.IsNullOrWhiteSpace(glucoseList.clientDiabetic))
                        {
                            strIsDibatic = glucoseList.clientDiabetic;
                        }

                        if (!string.IsNullOrWhiteSpace(glucoseList.glucoseMonitoringSchedule))
                        {
                            strMonitoring = glucoseList.glucoseMonitoringSchedule;
                        }

                        if (!string.IsNullOrWhiteSpace(glucoseList.splitShift))
                        {
                            strShift = glucoseList.splitShift;
                        }

                        // Reading, thresholds and notes are copied even when blank or null, and
                        // the entries then start empty.
                        strGluReading = glucoseList.currentGlucoseReading;

                        if (!string.IsNullOrWhiteSpace(glucoseList.refused))
                        {
                            strRefused = glucoseList.refused;
                        }

                        strSys = glucoseList.createAlertWhenBloodSugarSys;
                        strDia = glucoseList.createAlertWhenBloodSugarDia;
                        strNotes = glucoseList.notes;

                        if (glucoseList.managedBy != null)
                        {
                            for (int i = 0; i < glucoseList.managedBy.Length; i++)
                            {
                                // Response entries expose the label as manage, while the save
                                // model writes it as managed.
                                checkBoxManaged.Add(glucoseList.managedBy[i].manage);
                            }
                        }

                        if (glucoseList.testingPerform != null)
                        {
                            for (int i = 0; i < glucoseList.testingPerform.Length; i++)
                            {
                                checkBoxTest.Add(glucoseList.testingPerform[i].testingPerformBy);
                            }
                        }

                        // The alert flags are taken from each record as they are, so the last
                        // record decides them.
                        boolAlertMe = glucoseList.alertMe;
                        boolAlertFamily = glucoseList.alertFamily;

                        if (!string.IsNullOrWhiteSpace(glucoseList.refusedReason))
                            strRefusedReason = glucoseList.refusedReason;

                        // A non-blank value here starts the form with the no-diagnosis box checked
                        // and the pickers hidden.
                        if (!string.IsNullOrWhiteSpace(glucoseList.isCorrespondingDiagnosis))
                        {
                            strNoDX = glucoseList.isCorrespondingDiagnosis;
                        }

                        if (!string.IsNullOrWhiteSpace(glucoseList.firstCorrespondingDiagnosis))
                            strFirstDX = glucoseList.firstCorrespondingDiagnosis;

                        if (!string.IsNullOrWhiteSpace(glucoseList.secondCorrespondingDiagnosis))
                            strSecondDX = glucoseList.secondCorrespondingDiagnosis;

                        if (!string.IsNullOrWhiteSpace(glucoseList.normalGlucose))
                            strNormalGly = glucoseList.normalGlucose;
                    }
                }


                // The diagnosis list must load first, because createUI fills dxListPicker only
                // when dxListSource has items.
                await GetDiagnosisList();
                await createUI(checkBoxManaged, checkBoxTest);
                // Not awaited; the picker items and selections arrive after the form is shown.
                SetPickersData();
            }
        }

        //Set the data to the pickers
        public async Task SetPickersData()
        {
            // Fills both diagnosis pickers with the client's diagnosis names and restores the
            // loaded first and second diagnoses. Any failure leaves the pickers empty without a
            // message.
            try
            {
                List<string> getClientsData = new List<string>();

                Models.OtherModels.GetClientsData getClients = new Models.OtherModels.GetClientsData();

                getClientsData = await getClients.GetDiagnosisName(clientIndex);
                // Both pickers share the same item list object.
                dxPicker1.ItemsSource = getClientsData;
                dxPicker2.ItemsSource = getClientsData;

                // A blank loaded diagnosis leaves that picker without a selection.
                if (!string.IsNullOrWhiteSpace(strFirstDX))
                    dxPicker1.SelectedItem = strFirstDX;

                if (!string.IsNullOrWhiteSpace(strSecondDX))
                    dxPicker2.SelectedItem = strSecondDX;
            }
            catch (Exception)
            {

            }
        }


        //create UI Method
        private async Task createUI(List<string> checkBoxManaged, List<string> checkBoxTest)
        {
            // Builds every section in order and appends each one to root at index before advancing
            // index. The rows are: diabetic and type, reading with refused and thresholds, alert
            // checkboxes, Past Alerts link, normal glucose, schedule and shift, managed by and
            // testing, no-diagnosis with pickers, notes, View Past Notes and Save. Another call
            // would append a second copy, because root and index keep their values.
            Grid grid1 = new Grid { ColumnSpacing = 5, Margin = new Thickness(0, 15, 0, 0) };
            StackLayout stack1 = new StackLayout();

            grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            Label label = addElements.addLabels("Is client Diabetic?", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;

            // The Yes/No radio choices for the isDiabetic group.
            list.Add("Yes");
            list.Add("No");

            List<string> selectedList = new List<string>();

            // selectedList carries the loaded answer, so the matching radio starts selected.
            if (!string.IsNullOrWhiteSpace(strIsDibatic))
                selectedList.Add(strIsDibatic);

            // The ClassId isDiabetic makes TappedRadio_Tapped toggle the type section and the
            // diagnosis pickers.
            gridIsDibabetic = radioGroup.createRadioGroupVertical(list, selectedList, tappedRadioBtn, "isDiabetic");
            gridIsDibabetic.Margin = new Thickness(10, 0, 0, 0);

            stack1.Children.Add(label);
            stack1.Children.Add(gridIsDibabetic);

            grid1.Children.Add(stack1, 0, 0);

            label = addElements.addLabels("Diabetes Type?", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;

            // With no diagnoses the picker keeps no items and its default title.
            if (dxListSource.Count > 0)
            {
                dxListPicker.Title = "Select diagnosis";
                dxListPicker.ItemsSource = dxListSource;
            }

            list.Clear();

            list.Add("Type I");
            list.Add("Type II");

            // The type section is shown only when a type was loaded. It must be child 1 of grid1,
            // where the isDiabetic handler looks for it.
            StackLayout stackLayout3 = new StackLayout { IsVisible = false };

            if (!string.IsNullOrWhiteSpace(strDibaticType))
            {
                stackLayout3.IsVisible = true;
            }

            stackLayout3.Children.Add(label);
            stackLayout3.Children.Add(dxListPicker);

            grid1.Children.Add(stackLayout3, 1, 0);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(grid1, 0, index); 
            index++;

            StackLayout stackLayout1 = new StackLayout();


            Grid grid = new Grid { ColumnSpacing = 5, Margin = new Thickness(0, 15, 0, 0) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            label = addElements.addLabels("Current Glucose Reading?", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;

            // The reading entry starts with the loaded reading.
            entryReading = new Entry { Placeholder = "mg/dl", Text = strGluReading, HorizontalOptions = LayoutOptions.FillAndExpand };

            list.Clear();

            StackLayout mainRefusedStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            entry_Refused = new Entry { Placeholder = "Enter reason", Margin = new Thickness(10, 0, 0, 0), Text = strRefusedReason, HorizontalOptions = LayoutOptions.FillAndExpand };

            // Only the exact text "Refused" starts the box checked with the reason visible.
            // Otherwise the reason entry is hidden and its loaded text is cleared.
            if (strRefused.Equals("Refused"))
            {
                list.Add("Refused,Checked");
                entry_Refused.IsVisible = true;
            }
            else
            {
                list.Add("Refused,Unchecked");
                entry_Refused.IsVisible = false;
                entry_Refused.Text = "";
            }

            // Uses the AddElements helper with ClassId "refused", so taps reach the refused branch
            // of the checkbox handler.
            StackLayout stackRefused = addElements.createCheckboxGroup(list, checkBoxclicked, "refused");
            stackRefused.VerticalOptions = LayoutOptions.Center;
            stackRefused.HorizontalOptions = LayoutOptions.Center;

            mainRefusedStackLayout.Children.Add(stackRefused);
            mainRefusedStackLayout.Children.Add(entry_Refused);

            stackLayout1.Children.Add(label);
            stackLayout1.Children.Add(entryReading);
            stackLayout1.Children.Add(mainRefusedStackLayout);
            stackLayout1.Margin = new Thickness(10, 0, 0, 0);

            grid.Children.Add(stackLayout1, 0, 0);


            stackLayout1 = new StackLayout();
            stackLayout1.Margin = new Thickness(10, 0, 0, 0);

            label = addElements.addLabels("Create Alert When", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            stackLayout1.Children.Add(label);

            StackLayout stackThreshHold = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 10) };
            label = addElements.addLabels("Blood Sugar   >   ", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;

            stackThreshHold.Children.Add(label);

            // Upper alert threshold; its text is sent as createAlertWhenBloodSugarSys.
            upperSystolic = new Entry { Placeholder = "mg/dl", HorizontalOptions = LayoutOptions.FillAndExpand, Text = strSys };

            stackThreshHold.Children.Add(upperSystolic);

            stackLayout1.Children.Add(stackThreshHold);

            stackThreshHold = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 10) };
            label = addElements.addLabels("Blood Sugar   <   ", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;

            stackThreshHold.Children.Add(label);
            // Lower alert threshold; its text is sent as createAlertWhenBloodSugarDia.
            lowerDistolic = new Entry { Placeholder = "mg/dl", HorizontalOptions = LayoutOptions.FillAndExpand, Text = strDia };
            stackThreshHold.Children.Add(lowerDistolic);
            stackLayout1.Children.Add(stackThreshHold);


            grid.Children.Add(stackLayout1, 1, 0);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(grid, 0, index);
            index++;


            StackLayout grideSubAlert = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 0), BackgroundColor = Color.White };

            // Each alert checkbox starts from its loaded flag, and its CheckedChanged handler
            // keeps the matching field current for the save.
            label = addElements.addLabels("Alert Me", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            label.VerticalOptions = LayoutOptions.Center;
            grideSubAlert.Children.Add(label);

            //Create the CheckBox button
            CheckBox cBox = new CheckBox
            {
                Visual = VisualMarker.Material,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Color = Color.Black,
                IsChecked = boolAlertMe
            };

            //Associate with the checkbox clicked behaviour
            cBox.CheckedChanged += CheckBoxAlertMe_CheckedChanged;

            //Add it to the stack
            grideSubAlert.Children.Add(cBox);

            label = addElements.addLabels("Alert Family", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            label.VerticalOptions = LayoutOptions.Center;
            grideSubAlert.Children.Add(label);

            cBox = new CheckBox
            {
                Visual = VisualMarker.Material,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Color = Color.Black,
                IsChecked = boolAlertFamily
            };

            // Keeps boolAlertFamily in step with the second checkbox.
            cBox.CheckedChanged += CheckBoxAlertFamily_CheckedChanged;


            grideSubAlert.Children.Add(cBox);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(grideSubAlert, 0, index);
            index++;




            // Link-styled label that opens the past glucose alerts page when tapped.
            label = addElements.addLabels("Past Alerts", "#000000", 10);
            // Three points larger than the size the helper set.
            label.FontSize = label.FontSize + 3;
            label.TextDecorations = TextDecorations.Underline;
            label.FontAttributes = FontAttributes.Italic;
            label.Margin = new Thickness(10, 0, 10, 10);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;
            var TgrAlertsChanges = new TapGestureRecognizer();
            TgrAlertsChanges.Tapped += TapGestureAlertsChanges_Tapped;
            label.GestureRecognizers.Add(TgrAlertsChanges);


            label = addElements.addLabels("Normal Glucose Range", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;

            // The normal range is sent only when it holds more than whitespace.
            normalGlucose = new Entry { Placeholder = "Enter Here", HorizontalOptions = LayoutOptions.FillAndExpand, Text = strNormalGly };

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(normalGlucose, 0, index);
            index++;


            //third set
            grid = new Grid { Margin = new Thickness(0, 15, 0, 0) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            label = addElements.addLabels("Glucose Monitoring Schedule", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            grid.Children.Add(label, 0, 0);

            label = addElements.addLabels("Split Shift", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            grid.Children.Add(label, 1, 0);

            label = addElements.addLabels("Diabetes Type:", "#000000", 8);
            label.HorizontalOptions = LayoutOptions.Center;
            label.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Daily");
            list.Add("Weekly");
            list.Add("Waived/PRN");
            list.Add("Waived/Refused");
            list.Add("Not Required");

            selectedList.Clear();
            if (!string.IsNullOrWhiteSpace(strMonitoring))
                selectedList.Add(strMonitoring);

            // The monitoring schedule choices. This ClassId gets no special handling in the radio
            // handler, so taps just move the selection. The save requires a choice here.
            gridMonitoring = radioGroup.createRadioGroupVertical(list, selectedList, tappedRadioBtn, "gridMonitoring");
            gridMonitoring.Margin = new Thickness(10, 0, 0, 0);
            grid.Children.Add(gridMonitoring, 0, 1);

            

            list.Clear();

            list.Add("AM");
            list.Add("PM");
            list.Add("All Shifts");
            list.Add("Waived");
            list.Add("Not Required");

            selectedList.Clear();
            if (!string.IsNullOrWhiteSpace(strShift))
                selectedList.Add(strShift);

            // The shift choices, which behave like the schedule group and are sent as splitShift
            // when chosen.
            gridShiftStatus = radioGroup.createRadioGroupVertical(list, selectedList, tappedRadioBtn, "shiftStatus");
            gridShiftStatus.Margin = new Thickness(10, 0, 0, 0);
            grid.Children.Add(gridShiftStatus, 1, 1);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(grid, 0, index);
            index++;
            //fourth set

            grid = new Grid { Margin = new Thickness(0, 15, 0, 0) };
            stack1 = new StackLayout();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            label = addElements.addLabels("Glucose managed by:", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            stack1.Children.Add(label);

            //Clear the lists
            list.Clear();

            //Set the check box names into the list
            list.Add("Diet");
            list.Add("Insulin");
            list.Add("Medication");

            //Create the checkbox list and store it into a stack Layout
            stackManagedBy = checkbox.createCheckboxGroupLimitationTwo(list, checkBoxManaged, new Entry(), checkBoxclicked, "monitorSchedule");
            stackManagedBy.Margin = new Thickness(3, 0, 0, 0);
            stack1.Children.Add(stackManagedBy);

            grid.Children.Add(stack1, 0, 0);

            label = addElements.addLabels("Who performs testing?", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            stack1 = new StackLayout();
            stack1.Children.Add(label);

           

            list.Clear();
            //Set the check box names into the list
            list.Add("Son");
            list.Add("Daughter");
            list.Add("Spouse");
            list.Add("Brother");
            list.Add("Sister");
            list.Add("Grand Daughter");
            list.Add("Grand Son");
            list.Add("Self");
            list.Add("Others");

            //Create the checkbox list and store it into a stack Layout
            checPerform = checkbox.createCheckboxGroupLimitationTwo(list, checkBoxTest, null, checkBoxclicked, "monitorSchedule");
            checPerform.HorizontalOptions = LayoutOptions.CenterAndExpand;
            stack1.Children.Add(checPerform);

            grid.Children.Add(stack1, 1, 0);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(grid, 0, index);
            index++;

            //Add NU does not have corresponding Diagnosis
            StackLayout layout = new StackLayout();

            //Clear the list
            list.Clear();

            // Any non-blank loaded strNoDX starts the box checked.
            if (string.IsNullOrWhiteSpace(strNoDX))
                list.Add("No corresponding Diagnosis for Glucose,Unchecked");
            else
                list.Add("No corresponding Diagnosis for Glucose,Checked");

            //Create the checkbox list and store it into a stack Layout (stack3)
            StackLayout stack3 = createCheckboxGroup(list, checkBoxclicked, "noDX", false);


            //Add it to the layout
            layout.Children.Add(stack3);

            //Add NU does not have corresponding Diagnosis

            stackDxLayout = new StackLayout { Margin = new Thickness(10, 0, 0, 10) };

            // The diagnosis pickers start hidden when no-diagnosis is checked, and shown
            // otherwise.
            if (!string.IsNullOrWhiteSpace(strNoDX))
            {
                stackDxLayout.IsVisible = false;
            }
            else
            {
                stackDxLayout.IsVisible = true;
            }

            label = addElements.addLabels("1st corresponding Diagnosis for Glucose", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;

            stackDxLayout.Children.Add(label);
            // dxPicker1 and dxPicker2 get their items later from SetPickersData.
            stackDxLayout.Children.Add(dxPicker1);

            label = addElements.addLabels("2nd corresponding Diagnosis for Glucose", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;

            stackDxLayout.Children.Add(label);
            stackDxLayout.Children.Add(dxPicker2);

            layout.Children.Add(stackDxLayout);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(layout, 0, index);
            index++;

            List<string> getClientsData = new List<string>();

            Models.OtherModels.GetClientsData getClients = new Models.OtherModels.GetClientsData();

            // If the client has no diagnoses, the no-diagnosis checkbox and both pickers are
            // hidden, whatever was loaded. A failed lookup (the load also builds this form after
            // a failed request) counts as no diagnoses.
            try { getClientsData = await getClients.GetDiagnosisName(clientIndex); } catch (Exception) { }

            // With no diagnoses, both the no-diagnosis box and the pickers stay hidden, overriding
            // the loaded state.
            if (getClientsData.Count <= 0)
            {
                stack3.IsVisible = false;
                stackDxLayout.IsVisible = false;
            }

            Frame frame = new Frame { CornerRadius = 0, BorderColor = Color.White, BackgroundColor = Color.White };

            // The editor grows as text is typed, and starts with the loaded notes.
            otherNotes = new Editor { Text = strNotes, AutoSize = EditorAutoSizeOption.TextChanges };

            label = addElements.addLabels("Notes", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;

            frame.Content = otherNotes;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(frame, 0, index);
            index++;

            // Link-styled label that opens the past notes page for the Glucose category.
            label = addElements.addLabels("View Past Notes", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.TextDecorations = TextDecorations.Underline;
            label.FontAttributes = FontAttributes.Italic;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;
            var TgrNotes = new TapGestureRecognizer();
            TgrNotes.Tapped += TapGestureNotes_Tapped;
            label.GestureRecognizers.Add(TgrNotes);

            // The only route to ServiceSaveData.
            Button btnAdd = addElements.addButtons("Save", "#000000", 20);
            btnAdd.BackgroundColor = Color.FromHex("#FF5A09");
            btnAdd.FontAttributes = FontAttributes.Bold;
            btnAdd.Clicked += new EventHandler(Addbtn_Clicked);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(btnAdd, 0, index);
            index++;

            // Shows the finished form in place of the indicator.
            Content = new ScrollView { Content = root };
        }

        private void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Not awaited; the past notes page is pushed with this client and the "Glucose"
                // category.
                Navigation.PushAsync(new ViewPastNotes(clientIndex, "Glucose"));
            }
            catch (Exception)
            {
            }
        }

        private void CheckBoxAlertMe_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                // e.Value is the checkbox's new state, read when ServiceSaveData builds the
                // request.
                boolAlertMe = e.Value;
            }
            catch (Exception)
            {
            }
        }

        private void CheckBoxAlertFamily_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                boolAlertFamily = e.Value;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Posts the client, nurse and appointment to the diagnosis service. On "102" it appends
        /// each diagnosis name from the first result to dxListSource. Any failure is tracked, the
        /// list is left as it was, and the form is restored either way.
        /// </summary>
        public async Task GetDiagnosisList()
        {
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            this.Content = indicator;

            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    JObject jsonObject = new JObject();
                    jsonObject.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    jsonObject.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                    jsonObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);

                    var content = "application/json";

                    var buffer = new System.Net.Http.StringContent(jsonObject.ToString(), System.Text.Encoding.UTF8, content);

                    string url = "https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientDiagnosisWS/getCareClientDiagnosis";

                    var res = await client.PostAsync(url, buffer);
                    // A non-success status throws into the catch below, and no names are added.
                    res.EnsureSuccessStatusCode();

                    Diagnoses_Rec.JsonGetResponseDiagnosis response = JsonConvert.DeserializeObject<Diagnoses_Rec.JsonGetResponseDiagnosis>(await res.Content.ReadAsStringAsync());
                    string resCode = response.ResponseCode;

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientDiagnosisWS/getCareClientDiagnosis", new Properties()
                                  .Add("User Email", Settings.Email)
                                  .Add("Response Code ", response.ResponseCode));

                    if (resCode.Equals("102"))
                    {
                        try
                        {
                            // An empty result list throws on list[0], which is ignored and leaves
                            // dxListSource unchanged.
                            foreach (Diagnoses_Rec.SingleDx dx in response.list[0].diagnosisList)
                            {
                                dxListSource.Add(dx.diagnosis);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CareClientDiagnosisWS/getCareClientDiagnosis", new Properties()
                         .Add("User Email", Settings.Email)
                         .Add("Exception ", e.StackTrace)
                         .Add("Exception Message ", e.Message));
            }

            // Restores root, which is still empty when this runs during loading.
            indicator.IsRunning = false;
            indicator.IsVisible = false;
            this.Content = new ScrollView { Content = root };
        }

        private void TapGestureAlertsChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Opens the past glucose alerts page for this client. Failures are tracked with
                // the handler's name.
                Navigation.PushAsync(new PastVitalAlerts.Past_GlucoseAlerts(clientIndex));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                            .Add("User Email", Settings.Email)
                            .Add("Exception ", ex.StackTrace)
                            .Add("Exception Message ", ex.Message)
                            .Add("Exception Class", "Glucose/TapGestureAlertsChanges_Tapped"));
            }
        }
    }
}
