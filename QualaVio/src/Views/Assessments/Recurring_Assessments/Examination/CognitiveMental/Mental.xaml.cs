/*
 * Edits the mental and cognitive examination of one client appointment, chosen by clientIndex in
 * the Date_Shifts arrays. The constructor starts ServiceCallGetData, which posts the client, nurse
 * and appointment ids, copies saved answers into fields and tick lists, fills the diagnosis
 * pickers and calls createUI to build every section into the root grid. Tap handlers keep checked
 * state in image sources, mirror ticked names into the field lists, and hide or show the root
 * child after some groups, so root's child order matters. The SAVE button runs ServiceSaveData,
 * which posts all of this and, on code "102", marks the Mental tab done.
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
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.CognitiveMental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Mental : ContentPage
    {
        /// <summary>
        /// Assigned from DBConnection.DefaultManager in the constructor. In this page it is used
        /// only after a successful save, to store the checked-tab record for the appointment.
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// Holds the first corresponding diagnosis. SetPickersData fills its items,
        /// ServiceCallGetData restores the selection from strFirstDX, createUI places it inside
        /// flDX, and ServiceSaveData reads SelectedItem.
        /// </summary>
        Picker dxPicker1 = new Picker
        {
            Title = "Select",
        };
        /// <summary>
        /// Holds the second corresponding diagnosis. It is filled from the same list instance as
        /// dxPicker1, restored from strSecondDX, and read on save with its own try, so an empty
        /// selection here does not affect the first diagnosis.
        /// </summary>
        Picker dxPicker2 = new Picker
        {
            Title = "Select",
        };
        /// <summary>
        /// Swapped in as the whole page Content while a request is in flight. Both service methods
        /// stop it and put root back inside a new ScrollView when the reply or an exception
        /// arrives.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center};
        /// <summary>
        /// Builds labels and the checkbox groups for Grief, Memory Loss and the no-diagnosis box.
        /// Groups built through it are handled by CheckBoxBtn_Tapped2, not by
        /// CheckBoxclicked_Tapped, because their row parent is a StackLayout and not a Grid.
        /// </summary>
        AddElements addElements = new AddElements();
        /// <summary>
        /// Set when the saved isCorrespondingLimitation is "No". It ticks the opt-out box and hides
        /// the limitation list.
        /// </summary>
        bool noLimitationExist = false;
        /// <summary>
        /// Diagnosis names loaded from the saved entry. A blank value leaves the matching picker
        /// with no selection, so ServiceSaveData then skips that diagnosis field.
        /// </summary>
        String strSecondDX = "", strFirstDX = "";
        /// <summary>
        /// Builds the assist, money and task frequency radio grids in createUI, and reads the
        /// selected option back from each grid in ServiceSaveData.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// The four task frequency grids. createUI assigns them, and ServiceSaveData passes them to
        /// GetSelectedValue to get the frequency that decides whether each task is sent.
        /// </summary>
        Grid puzzleFrequency, readingFrequency, mentalFrequency, watchfulFrequency;
        /// <summary>
        /// A non-empty strDX holds the noDX box's label text and means no corresponding diagnosis.
        /// </summary>
        String strPuzzleSpecific = "", strReadingSpecific = "", strMentalSpecific = "", strWatchfulSpecific = "", strDX = "", notesText = "";
        // gesture recognizers
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Shared by every radio grid on the page. TappedRadio_Tapped tells the grids apart by
        /// ClassId and by whether the grid's parent is a StackLayout or root.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        /// <summary>
        /// Shared by the groups built through AddElements.createCheckboxGroup. Its handler,
        /// CheckBoxBtn_Tapped2, expects each row's parent to be a StackLayout that carries the
        /// ClassId.
        /// </summary>
        TapGestureRecognizer tappedCheckVertical = new TapGestureRecognizer();
        // Extra data
        String strOthetLimit = "";
        /// <summary>
        /// Each section list holds the label texts of the ticked boxes and is what ServiceSaveData
        /// sends. ServiceCallGetData seeds these lists with saved names, and the tap handlers add
        /// or remove a name as a box changes. TappedRadio_Tapped keeps the three task lists in step
        /// with radio taps.
        /// </summary>
        List<String> orientationList = new List<string>(), negativeBehaviourList = new List<string>(), personalityList = new List<string>(), grifList = new List<string>(), memoryList = new List<string>(),
            limitationsList = new List<string>(), taskListFrequence = new List<string>(), taskListName = new List<string>(), taskListSpecific = new List<string>();
        // Mental Tasks
        String strPuzzlesName = "", strPuzzlesFrequency = "", strReading = "", strReadingFreq = "", strMental = "", strMentalFreq = "", strWatchful = "", strWatchfulFreq = "";
        /// <summary>
        /// Read by ServiceSaveData when "Other" is in limitationsList. Its text replaces "Other" as
        /// the limitation name sent to the service.
        /// </summary>
        Entry otherLimitation;
        /// <summary>
        /// The single form grid. The order of its children matters to the tap handlers.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };
        /// <summary>
        /// Before createUI these hold the loaded values that preselect the assist and money grids.
        /// ServiceSaveData overwrites both with the current grid selections before building the
        /// request.
        /// </summary>
        String strAssistValue = "", strHandlingMoney = "";
        /// <summary>
        /// Both grids are children of root, not of a StackLayout, so their taps fail the
        /// StackLayout cast in TappedRadio_Tapped and are handled by its catch branch.
        /// </summary>
        Grid gridAssist, gridMoney;
        /// <summary>
        /// Created in createUI with the loaded notesText. ServiceSaveData sends its text only when
        /// it is not blank, so clearing the notes leaves the notes field out of the request.
        /// </summary>
        Editor otherNotes;
        /// <summary>
        /// A scratch list that createUI refills for each section. The checkbox groups copy from it
        /// while they are built, so clearing it for the next section does not change controls
        /// already made.
        /// </summary>
        List<String> list;
        /// <summary>
        /// Next free row in root.
        /// </summary>
        int index = 0;
        /// <summary>
        /// The per-task specifics editors, each started with the loaded text. Save reads their text
        /// at that moment, while TappedRadio_Tapped copies their text into taskListSpecific when a
        /// frequency is tapped.
        /// </summary>
        Editor puzzleSpecific, readingSpecific, mentalSpecific, watchfulSpecific;
        /// <summary>
        /// Index into Date_Shifts.careClientuuid and Date_Shifts.strAppointmentId, and the client
        /// key for GetDiagnosisName and ViewPastNotes.
        /// </summary>
        int clientIndex;
        List<MentalList.MentalTaskList> taskListRoot = new List<MentalList.MentalTaskList>();
        /// <summary>
        /// clientIndex indexes the Date_Shifts arrays for client and appointment.
        /// ServiceCallGetData reads it, so it is set first.
        /// </summary>
        public Mental(int clientIndex)
        {
            this.clientIndex = clientIndex;
            // Any content the XAML sets is replaced right away, because ServiceCallGetData sets
            // Content to the spinner and later to root.
            InitializeComponent();
            // Kept for the local checked-tabs write after a successful save.
            dBConnection = DBConnection.DefaultManager;
            // The call runs up to its first await and then returns, so the constructor goes on
            // while the request is in flight. The form is built later from the reply or from the
            // catch.
            ServiceCallGetData();
            // gesture recognizers
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            // Handlers can be subscribed after ServiceCallGetData starts, because createUI
            // attaches these same recognizer instances to the controls, so a later subscription
            // still receives their taps.
            tappedCheckVertical.Tapped += CheckBoxBtn_Tapped2;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
        }
        /// <summary>
        /// ServiceSaveData is not awaited. Its own catch handles failures after the first await,
        /// and this try only sees what is thrown before it.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                // While saving, Content is the spinner, so the SAVE button is off screen until the
                // reply puts root back.
                ServiceSaveData();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Builds a radio grid with four options per row from items of the form "label,state". For
        /// example, 6 items go to (0,0), (1,0), (2,0), (3,0), (0,1) and (1,1). An item with no
        /// comma throws IndexOutOfRangeException, and there is no catch here, so the exception goes
        /// to the caller.
        /// </summary>
        public Grid createRadioGroup4(List<String> list, TapGestureRecognizer radioBtn, String id)
        {
            // ClassId carries the id the tap handlers branch on.
            Grid grid = new Grid { ClassId=id};
            grid.RowSpacing = 0;
            grid.ColumnSpacing = 5;
            int row = 0;
            for (int i = 0; i < list.Count; i++)
            {
                // Each option is a horizontal StackLayout with the image at child 0 and the label
                // at child 1, which is the shape the radio handler reads.
                StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                // The text is split on every comma, so a label with its own comma is cut. For
                // example, "Encourage puzzles,socialization,Checked" gives the label "Encourage
                // puzzles" and the state "socialization".
                String[] values = list[i].Split(',');
                Label label = addElements.addLabels(values[0], "#000000", 10);
                label.VerticalTextAlignment = TextAlignment.Center;
                String strRadio = "";
                // Only the exact text "Checked" selects the option; any other suffix leaves it
                // unselected.
                if (values[1].Equals("Checked"))
                {
                    strRadio = "NU_checked_radio.png";
                }
                else
                {
                    strRadio = "NU_radio_unchecked.png";
                }
                Image imgGreen = new Image { Source = strRadio };
                imgGreen.WidthRequest = 20;
                imgGreen.HeightRequest = 20;
                stackLayout.Children.Add(imgGreen);
                // The recognizer sits on the row StackLayout, so the handler's sender is that
                // StackLayout and not the image or label.
                stackLayout.GestureRecognizers.Add(radioBtn);
                stackLayout.Children.Add(label);
                // One row definition is added per item, although only one row in four receives
                // children, so the rest stay empty.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                if (i % 4 == 0)
                {
                    grid.Children.Add(stackLayout, 0, row);
                }
                else if (i % 4 == 1)
                {
                    grid.Children.Add(stackLayout, 1, row);
                }
                else if (i % 4 == 2)
                {
                    grid.Children.Add(stackLayout, 2, row);
                }
                else if (i % 4 == 3)
                {
                    grid.Children.Add(stackLayout, 3, row);
                    // The row advances only after the fourth column is filled.
                    row++;
                }
            }
            return grid;
        }
        /// <summary>
        /// Tap handler for groups built by AddElements.createCheckboxGroup. Here the row's parent
        /// is a StackLayout, and its ClassId selects the section.
        /// </summary>
        private void CheckBoxBtn_Tapped2(object sender, EventArgs e)
        {
            try
            {
                // The sender is the tapped row, with the image at child 0 and the label at child
                // 1.
                StackLayout stackLayout = (StackLayout)sender;
                // In groups built by AddElements the row's parent is a StackLayout, and this cast
                // depends on that. Its ClassId picks the section below.
                StackLayout grid = (StackLayout)stackLayout.Parent;
                Image image = (Image)stackLayout.Children[0];
                Label label = (Label)stackLayout.Children[1];
                // FileImageSource.ToString() yields "File: " followed by the path, so the check
                // compares the whole string. A source of another kind matches neither branch, and
                // the tap does nothing.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    // Grief names are the label texts and are sent as the grief list on save.
                    if (grid.ClassId.Equals("Grif"))
                    {
                        // The IndexOf guard keeps a name from being added twice when the same box
                        // is ticked again.
                        if (grifList.IndexOf(label.Text) < 0)
                        {
                            grifList.Add(label.Text);
                        }
                    }
                    else if (grid.ClassId.Equals("MemoryLoss"))
                    {
                        // Memory loss names go to memoryList, which save sends as
                        // memoryLossTypeList.
                        if (memoryList.IndexOf(label.Text) < 0)
                        {
                            memoryList.Add(label.Text);
                        }
                    }
                    else if (grid.ClassId.Equals("noDX"))
                    {
                        // Storing the label text marks "no corresponding diagnosis". It is sent as
                        // isCorrespondingDiagnosis, and a non-blank value on load ticks this box
                        // again.
                        strDX = label.Text;
                        // flDX is added to root right after flNoDX, so viewIndex + 1 hides the
                        // diagnosis pickers.
                        int viewIndex = root.Children.IndexOf(grid);
                        root.Children[viewIndex + 1].IsVisible = false;
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    // Unticking clears the matching name, so the saved lists follow the visible
                    // boxes.
                    image.Source = "NU_check_box_Unchecked.png";
                    if (grid.ClassId.Equals("Grif"))
                    {
                        if (grifList.IndexOf(label.Text) >= 0)
                        {
                            grifList.Remove(label.Text);
                        }
                    }
                    else if (grid.ClassId.Equals("MemoryLoss"))
                    {
                        if (memoryList.IndexOf(label.Text) >= 0)
                        {
                            memoryList.Remove(label.Text);
                        }
                    }
                    else if (grid.ClassId.Equals("noDX"))
                    {
                        // A blank strDX means a diagnosis is expected, so the pickers come back.
                        strDX = "";
                        // root.Children keeps insertion order, so the child after flNoDX is flDX,
                        // which is shown again here.
                        int viewIndex = root.Children.IndexOf(grid);
                        root.Children[viewIndex + 1].IsVisible = true;
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Builds a two-column checkbox group from items of the form "label,state", wraps it in an
        /// outer StackLayout and returns it, or null if any step throws. CheckBoxclicked_Tapped
        /// walks up from the tapped row to this grid and outer layout.
        /// </summary>
        public StackLayout createCheckboxGroup(List<String> list, TapGestureRecognizer radioBtn, String id)
        {
            try
            {
                // The outer layout holds the grid as child 0 and the hidden entry as child 1.
                StackLayout flMainLayout = new StackLayout { Spacing = 2 };
                // ClassId names the section and is read by CheckBoxclicked_Tapped to choose which
                // list to update.
                Grid grid = new Grid { ClassId = id };
                grid.ColumnSpacing = 1;
                grid.RowSpacing = 1;
                int row = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    // Each row holds the image at child 0 and the label at child 1, in that order,
                    // for the tap handler.
                    StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    
                    // Split on commas like the radio rows, so a checkbox label cannot contain a
                    // comma.
                    var values = list[i].Split(',');
                    Label label = addElements.addLabels(values[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    String strCheck = "";
                    // Matched by exact text, so renaming this option in createUI drops the bold.
                    if (label.Text.Equals("No Medical Mental Problems"))
                    {
                        label.FontAttributes = FontAttributes.Bold;
                    }
                    else
                    {
                        label.FontAttributes = FontAttributes.None;
                    }
                    // Only the exact suffix "Checked" ticks the box. createUI emits both
                    // "Unchecked" and "UnChecked", and both end up unchecked. An item with no
                    // comma throws IndexOutOfRangeException, and the catch returns null.
                    if (values[1].Equals("Checked"))
                    {
                        strCheck = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        strCheck = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image { Source = strCheck };
                    image.WidthRequest = 20;
                    image.HeightRequest = 20;
                    stackLayout.Children.Add(image);
                    // The recognizer sits on the row, so the tapped sender is the row StackLayout.
                    stackLayout.GestureRecognizers.Add(radioBtn);
                    stackLayout.Children.Add(label);
                    // Three column definitions are added per item, but items go only into columns
                    // 0 and 1, two per row.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    // For example, 5 items fill (0,0), (1,0), (0,1), (1,1) and (0,2).
                    if (i % 2 == 0)
                    {
                        grid.Children.Add(stackLayout, 0, row);
                    }
                    else
                    {
                        grid.Children.Add(stackLayout, 1, row);
                        row++;
                    }
                }
                // The grid is added first so that the entry added next is child 1.
                flMainLayout.Children.Add(grid);
                // Every group built here gets its own hidden Entry as child 1 of the returned
                // StackLayout, and CheckBoxclicked_Tapped and createUI both rely on that position.
                // The field is overwritten on each call. After createUI it refers to the
                // Limitations entry only because Limitations is the last group built with this
                // method.
                otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                flMainLayout.Children.Add(otherLimitation);
                // The caller adds this layout to root, and the tap handler reads its child 1 as
                // the "Other" entry.
                return flMainLayout;
            }
            catch (Exception) { return null; }
        }
        /// <summary>
        /// Shared tap handler for groups built by createCheckboxGroup. The chain is row
        /// StackLayout, then Grid (whose ClassId names the section), then an outer StackLayout
        /// whose child 1 is the "Other" entry.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The sender is the row StackLayout that the recognizer was attached to.
                StackLayout stackLayout = (StackLayout)sender;
                // The row's parent must be the Grid built by createCheckboxGroup; any other shape
                // throws and the catch does nothing.
                Grid grid = (Grid)stackLayout.Parent;
                StackLayout outerStack = (StackLayout)grid.Parent;
                // The entry belongs to the tapped group, so revealing or hiding it only affects
                // that group.
                Entry otherEntry = (Entry)outerStack.Children[1];
                Image image = (Image)stackLayout.Children[0];
                Label label = (Label)stackLayout.Children[1];
                // The image source is the only checked state, and the lists below mirror it. The
                // IndexOf guards keep a label from being added twice.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    // A tap on "Other" reveals the entry of that same group; only the Limitations
                    // group offers that option.
                    if (label.Text.Equals("Other"))
                    {
                        otherEntry.IsVisible = true;
                    }
                    // Orientation names are kept in orientationList and sent as AddOrientations
                    // items.
                    if (grid.ClassId.Equals("Orientation"))
                    {
                        if (orientationList.IndexOf(label.Text) < 0)
                        {
                            orientationList.Add(label.Text);
                        }
                    }
                    else if (grid.ClassId.Equals("noMentalProblems"))
                    {
                        // root.Children keeps insertion order, so viewIndex + 1 is flLimits, which
                        // createUI adds right after this group. Ticking "No Medical Mental
                        // Problems" hides the limitation choices. The hidden boxes keep their
                        // state, and their names stay in limitationsList.
                        int viewIndex = root.Children.IndexOf(outerStack);
                        root.Children[viewIndex + 1].IsVisible = false;
                    }
                    else if (grid.ClassId.Equals("noSurgery") || grid.ClassId.Equals("noDX"))
                    {
                        int viewIndex = root.Children.IndexOf(outerStack);
                        root.Children[viewIndex + 1].IsVisible = false;
                    }
                    else if (grid.ClassId.Equals("Behaviours"))
                    {
                        // Behaviour names go to negativeBehaviourList, which save sends as
                        // negativeBehavioursList.
                        if (negativeBehaviourList.IndexOf(label.Text) < 0)
                        {
                            negativeBehaviourList.Add(label.Text);
                        }
                    }
                    else if (grid.ClassId.Equals("Personality"))
                    {
                        // Personality names go to personalityList, sent as personalityType values.
                        if (personalityList.IndexOf(label.Text) < 0)
                        {
                            personalityList.Add(label.Text);
                        }
                    }
                    else if (grid.ClassId.Equals("Limitations"))
                    {
                        // "Other" is stored as that literal text here, and ServiceSaveData swaps
                        // in the typed text at send time.
                        if (limitationsList.IndexOf(label.Text) < 0)
                        {
                            limitationsList.Add(label.Text);
                        }
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    // Unchecking any box in the group hides the group's entry, not only unchecking
                    // "Other".
                    otherEntry.IsVisible = false;
                    if (grid.ClassId.Equals("Orientation"))
                    {
                        if (orientationList.IndexOf(label.Text) >= 0)
                        {
                            orientationList.Remove(label.Text);
                        }
                    }
                    else if (grid.ClassId.Equals("noMentalProblems"))
                    {
                        // Unticking "No Medical Mental Problems" shows flLimits again, with the
                        // boxes ticked as they were before.
                        int viewIndex = root.Children.IndexOf(outerStack);
                        root.Children[viewIndex + 1].IsVisible = true;
                    }
                    else if (grid.ClassId.Equals("noSurgery") || grid.ClassId.Equals("noDX"))
                    {
                        int viewIndex = root.Children.IndexOf(outerStack);
                        root.Children[viewIndex + 1].IsVisible = true;
                    }
                    else if (grid.ClassId.Equals("Behaviours"))
                    {
                        // Removal is by label text, so it clears the name whether it came from a
                        // tap or from the loaded data.
                        if (negativeBehaviourList.IndexOf(label.Text) >= 0)
                        {
                            negativeBehaviourList.Remove(label.Text);
                        }
                    }
                    else if (grid.ClassId.Equals("Personality"))
                    {
                        if (personalityList.IndexOf(label.Text) >= 0)
                        {
                            personalityList.Remove(label.Text);
                        }
                    }
                    else if (grid.ClassId.Equals("Limitations"))
                    {
                        if (limitationsList.IndexOf(label.Text) >= 0)
                        {
                            limitationsList.Remove(label.Text);
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Handles taps on every radio option. For task grids it toggles the image and updates the
        /// three task lists from the task label and its specifics editor. For grids placed straight
        /// in root the casts throw, and the catch does the image toggle alone.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            try
            {
                Label label;
                // The sender is the tapped option's StackLayout, with the image at child 0 and the
                // label at child 1.
                StackLayout stackLayout = (StackLayout)sender;
                // frequency grid
                Grid grid = (Grid)stackLayout.Parent;
                // The position of the tapped option in its grid, used below to decide which option
                // becomes selected.
                int _viewIndex = grid.Children.IndexOf(stackLayout);
                // For task grids the parent is the StackLayout that holds the task label. For the
                // assist-level and money grids, which sit directly in root, the parent is a Grid,
                // so this cast throws and the catch below does only the image toggle.
                StackLayout s2 = (StackLayout)grid.Parent;
                // The grid's position inside the task StackLayout, so the label just before it can
                // be read.
                int viewIndex = s2.Children.IndexOf(grid);
                // The task name is the Label added to the same StackLayout just before the
                // frequency grid. createUI must keep adding the label first and then the grid.
                Label taskName = (Label)s2.Children[viewIndex - 1];

                // The image and label of the tapped option; the image source is the selection
                // state.
                Image image = (Image)stackLayout.Children[0];
                label = (Label)stackLayout.Children[1];
                // Selection state lives only in the image source; FileImageSource.ToString()
                // yields "File: " followed by the path. Tapping a selected option clears it, so a
                // group can end with nothing selected, and ServiceSaveData then reads it as blank.
                if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    image.Source = "NU_radio_unchecked.png";
                    // ClassId picks which task's editor supplies the specifics text, for example
                    // "mentalTask" pairs with mentalSpecific.
                    if (grid.ClassId.Equals("mentalTask"))
                    {
                        // Lists are updated by value with Remove, which drops the first equal
                        // entry and is a no-op when none matches.
                        taskListFrequence.Remove(label.Text);
                        taskListName.Remove(taskName.Text);
                        taskListSpecific.Remove(mentalSpecific.Text);

                    }
                    else if (grid.ClassId.Equals("puzzlesTask"))
                    {
                        taskListFrequence.Remove(label.Text);
                        taskListName.Remove(taskName.Text);
                        taskListSpecific.Remove(puzzleSpecific.Text);
                    }
                    else if (grid.ClassId.Equals("watchfulTask"))
                    {
                        taskListFrequence.Remove(label.Text);
                        taskListName.Remove(taskName.Text);
                        taskListSpecific.Remove(watchfulSpecific.Text);
                    }
                    else if (grid.ClassId.Equals("readingTask"))
                    {
                        taskListFrequence.Remove(label.Text);
                        taskListName.Remove(taskName.Text);
                        taskListSpecific.Remove(readingSpecific.Text);
                    }
                }
                else
                {
                    // Selecting one option turns every other option in the same grid off, so at
                    // most one stays selected.
                    for (int i = 0; i < grid.Children.Count; i++)
                    {
                        // Every grid child is expected to be an option StackLayout; any other
                        // child throws and sends control to the catch.
                        StackLayout s1 = (StackLayout)grid.Children[i];
                        Image image1 = (Image)s1.Children[0];
                        Label label2 = (Label)s1.Children[1];
                        // Only the tapped option is set to checked, and every other option in the
                        // grid is set to unchecked in the same pass.
                        if (i == _viewIndex)
                        {
                            image1.Source = "NU_checked_radio.png";
                            if (grid.ClassId.Equals("mentalTask"))
                            {
                                // Add appends the frequency, task name and current specifics text
                                // as they are at tap time. Later edits to the editor are not
                                // reflected in taskListSpecific.
                                taskListFrequence.Add(label2.Text);
                                taskListName.Add(taskName.Text);
                                taskListSpecific.Add(mentalSpecific.Text);
                            }
                            else if (grid.ClassId.Equals("puzzlesTask"))
                            {
                                taskListFrequence.Add(label2.Text);
                                taskListName.Add(taskName.Text);
                                taskListSpecific.Add(puzzleSpecific.Text);
                            }
                            else if (grid.ClassId.Equals("watchfulTask"))
                            {
                                taskListFrequence.Add(label2.Text);
                                taskListName.Add(taskName.Text);
                                taskListSpecific.Add(watchfulSpecific.Text);
                            }
                            else if (grid.ClassId.Equals("readingTask"))
                            {
                                taskListFrequence.Add(label2.Text);
                                taskListName.Add(taskName.Text);
                                taskListSpecific.Add(readingSpecific.Text);
                            }
                        }
                        else
                        {
                            // Non-tapped options are reset even if they were already unchecked,
                            // which keeps at most one selected.
                            image1.Source = "NU_radio_unchecked.png";
                            if (grid.ClassId.Equals("mentalTask"))
                            {
                                taskListFrequence.Remove(label2.Text);
                                taskListName.Remove(taskName.Text);
                                taskListSpecific.Remove(mentalSpecific.Text);

                            }
                            else if (grid.ClassId.Equals("puzzlesTask"))
                            {
                                taskListFrequence.Remove(label2.Text);
                                taskListName.Remove(taskName.Text);
                                taskListSpecific.Remove(puzzleSpecific.Text);
                            }
                            else if (grid.ClassId.Equals("watchfulTask"))
                            {
                                taskListFrequence.Remove(label2.Text);
                                taskListName.Remove(taskName.Text);
                                taskListSpecific.Remove(watchfulSpecific.Text);
                            }
                            else if (grid.ClassId.Equals("readingTask"))
                            {
                                taskListFrequence.Remove(label2.Text);
                                taskListName.Remove(taskName.Text);
                                taskListSpecific.Remove(readingSpecific.Text);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Reached for radio grids placed directly in root (assist level, handling money).
                // It does the same image toggle as above, with no task bookkeeping.
                StackLayout stackLayout = (StackLayout)sender;
                // frequency grid
                Grid grid = (Grid)stackLayout.Parent;
                // Same lookup as in the try, repeated here because the try's locals are out of
                // scope in the catch.
                int _viewIndex = grid.Children.IndexOf(stackLayout);
                Image image = (Image)stackLayout.Children[0];
                // The label is read but not used in this branch.
                var n = (Label)stackLayout.Children[1];
                // Tapping the selected option clears it, so the group can end with nothing
                // selected.
                if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    image.Source = "NU_radio_unchecked.png";
                }
                else
                {
                    // Selecting one option resets every other child of the grid, so at most one
                    // stays selected.
                    for (int i = 0; i < grid.Children.Count; i++)
                    {
                        StackLayout s1 = (StackLayout)grid.Children[i];
                        Image image1 = (Image)s1.Children[0];
                        if (i == _viewIndex)
                        {
                            image1.Source = "NU_checked_radio.png";
                        }
                        else
                        {
                            image1.Source = "NU_radio_unchecked.png";
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Collects the page state into a Mental_Request and posts it. On response code "102" the
        /// Mental tab is marked done, both in memory and in the local database. Every failure,
        /// including a non-success HTTP status, ends in the catch, which logs to analytics, puts
        /// the form back and shows "Data not saved".
        /// </summary>
        public async Task ServiceSaveData()
        {
            // The page shows only the spinner until the reply arrives, and root is put back in the
            // response path or in the catch.
            Content = indicator;
            // The spinner runs until the reply path or the catch stops it.
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                // The request is filled field by field below, and fields never set are serialized
                // with their default values.
                Mental_Request dataJson = new Mental_Request();
                // careClientUuid and appointmentId come from the same clientIndex, so they always
                // refer to one appointment.
                dataJson.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
                // Throws KeyNotFoundException if "nurseId" was never stored; the outer catch
                // handles it.
                dataJson.nurseUuid = Application.Current.Properties["nurseId"].ToString();
                // Sent as it is, blank or not; a non-blank value marks that no diagnosis applies.
                dataJson.isCorrespondingDiagnosis = strDX;
                dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];
                // Notes are set before the pickers because SelectedItem is null when nothing is
                // picked, and ToString then throws. Each picker has its own catch, so an empty
                // first picker does not skip the second.
                try
                {
                    // Blank or whitespace notes are left out of the request.
                    if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                    {
                        dataJson.notes = otherNotes.Text;
                    }
                    dataJson.firstCorrespondingDiagnosis = dxPicker1.SelectedItem.ToString();
                }
                catch (Exception) { }
                try
                {
                    dataJson.secondCorrespondingDiagnosis = dxPicker2.SelectedItem.ToString();
                }
                catch (Exception) { }
                // Each ticked orientation name becomes one AddOrientations item, in the order the
                // names were added.
                for (int i = 0; i < orientationList.Count; i++)
                {
                    AddOrientations addOrientations = new AddOrientations();
                    addOrientations.orientationName = orientationList[i];
                    dataJson.orientationList.Add(addOrientations);
                }
                // Each behaviour name becomes one AddNegativeBList item.
                for (int i = 0; i < negativeBehaviourList.Count; i++)
                {
                    AddNegativeBList addNegativeBList = new AddNegativeBList();
                    addNegativeBList.behaviourName = negativeBehaviourList[i];
                    dataJson.negativeBehavioursList.Add(addNegativeBList);
                }
                // Each personality name becomes one AddPersonality item.
                for (int i = 0; i < personalityList.Count; i++)
                {
                    AddPersonality addPersonality = new AddPersonality();
                    addPersonality.personalityType = personalityList[i];
                    dataJson.personalityList.Add(addPersonality);
                }
                // Each grief name becomes one AddGrif item under griefList.
                for (int i = 0; i < grifList.Count; i++)
                {
                    AddGrif addGrif = new AddGrif();
                    addGrif.grief = grifList[i];
                    dataJson.griefList.Add(addGrif);
                }
                // Each memory loss name becomes one AddMemory item under memoryLossTypeList.
                for (int i = 0; i < memoryList.Count; i++)
                {
                    AddMemory addMemory = new AddMemory();
                    addMemory.memoryLossType = memoryList[i];
                    dataJson.memoryLossTypeList.Add(addMemory);
                }
                // limitationsList is created with the page and only has items added or removed, so
                // this check does not change which branch runs.
                if (limitationsList != null)
                {
                    if (limitationsList.Count == 0)
                    {
                        // "No" is sent only when nothing is ticked. On load it sets
                        // noLimitationExist, which ticks "No Medical Mental Problems" and hides
                        // the list. When limitations exist, the field is left unset.
                        dataJson.isCorrespondingLimitation = "No";
                    }
                    else
                    {
                        // Each ticked limitation becomes one AddLimitations item with an isOther
                        // flag.
                        for (int i = 0; i < limitationsList.Count; i++)
                        {
                            AddLimitations addLimitation = new AddLimitations();
                            addLimitation.limitationName = limitationsList[i];
                            // "Other" is sent as the typed text with isOther "yes", and blank text
                            // sends a null name. ServiceCallGetData reverses this by moving the
                            // name into strOthetLimit and renaming the item back to "Other".
                            if (limitationsList[i].Equals("Other"))
                            {
                                // otherLimitation refers to the Limitations group's entry, because
                                // that group is built last by createCheckboxGroup.
                                if (!string.IsNullOrWhiteSpace(otherLimitation.Text))
                                {
                                    // The typed text replaces "Other" as the name sent to the
                                    // service.
                                    addLimitation.limitationName = otherLimitation.Text;
                                }
                                else
                                {
                                    addLimitation.limitationName = null;
                                }
                                // The "yes" flag is what ServiceCallGetData reads to turn the item
                                // back into the "Other" box.
                                addLimitation.isOther = "yes";
                            }
                            else
                            {
                                // Fixed limitations are sent with isOther "no" and their label
                                // text.
                                addLimitation.isOther = "no";
                            }
                            dataJson.limitationList.Add(addLimitation);
                        }
                    }
                }
                // mental radio, reading, puzzle, watchful, frequency radio
                strPuzzlesFrequency = await radioGroup.GetSelectedValue(puzzleFrequency);
                strReadingFreq = await radioGroup.GetSelectedValue(readingFrequency);
                strMentalFreq = await radioGroup.GetSelectedValue(mentalFrequency);
                strWatchfulFreq = await radioGroup.GetSelectedValue(watchfulFrequency);
                // assist level
                strAssistValue = await radioGroup.GetSelectedValue(gridAssist);
                // handling money
                strHandlingMoney = await radioGroup.GetSelectedValue(gridMoney);

                // Blank means no option is selected, and the field is then left out.
                if (!string.IsNullOrWhiteSpace(strAssistValue))
                {
                    // The assist level is the selected option text of gridAssist.
                    dataJson.assistLevel = strAssistValue;
                }
                if (!string.IsNullOrWhiteSpace(strHandlingMoney))
                {
                    // The handling money value is the selected option text of gridMoney.
                    dataJson.handlingMoney = strHandlingMoney;
                }
                // A task is sent only when a frequency is selected. Its name is the label text
                // captured in createUI, which the load code matches by substring.
                if (!string.IsNullOrWhiteSpace(strPuzzlesFrequency))
                {
                    // Specifics are read from the editor at save time, so edits made after tapping
                    // a frequency are still sent.
                    AddTaskList task = new AddTaskList();
               
                    task.taskName = strPuzzlesName;
                    task.taskFrequency = strPuzzlesFrequency;
                    task.taskSpecifics = puzzleSpecific.Text;
                    dataJson.taskList.Add(task);
                }
                if (!string.IsNullOrWhiteSpace(strReadingFreq))
                {
                    AddTaskList task = new AddTaskList();
                    // The reading task name is the label text kept in strReading by createUI.
                    task.taskName = strReading;
                    task.taskFrequency = strReadingFreq;
                    task.taskSpecifics = readingSpecific.Text;
                    dataJson.taskList.Add(task);
                }
                if (!string.IsNullOrWhiteSpace(strMentalFreq))
                {
                    AddTaskList task = new AddTaskList();
                    // The mental stimulation task name is the label text kept in strMental.
                    task.taskName = strMental;
                    task.taskFrequency = strMentalFreq;
                    task.taskSpecifics = mentalSpecific.Text;
                    dataJson.taskList.Add(task);
                }
                if (!string.IsNullOrWhiteSpace(strWatchfulFreq))
                {
                    AddTaskList task = new AddTaskList();
                    // The watchful supervision task name is the label text kept in strWatchful.
                    task.taskName = strWatchful;
                    task.taskFrequency = strWatchfulFreq;
                    task.taskSpecifics = watchfulSpecific.Text;
                    dataJson.taskList.Add(task);
                }

                // A new HttpClient is made for this request and disposed when the using block
                // ends.
                using (var client = new HttpClient())
                {
                    var jcontent = "application/json";
                    String url = "";
                    url = "https://api.carehub.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMentalInformationWS/addcareClientMentalInformation";
                    // The request is serialized with Newtonsoft.Json and sent as a UTF-8 JSON
                    // body.
                    var response = await client.PostAsync(url,
                                 new StringContent(JsonConvert.SerializeObject(dataJson).ToString(), System.Text.Encoding.UTF8, jcontent));
                    // A non-2xx status throws HttpRequestException, which skips the alerts and
                    // goes to the catch.
                    response.EnsureSuccessStatusCode();
                    // The body is parsed into Response_Status. A null responseCode makes the
                    // Equals call below throw, and the catch then shows "Data not saved".
                    Response_Status response_Status = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());
                    String responseCode = response_Status.responseCode;
                    // The form comes back before the alerts, whatever the response code.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };
                    // Segment Analytics tracks the reply under the user's mobile phone, with
                    // email, code and message as properties.
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientMentalInformationWS/addcareClientMentalInformation", new Properties{
                        { "User Email", Settings.Email },
                        { "Response Code ", response_Status.responseCode },
                        { "Response Message ", response_Status.responseMessage },
                    });
                    // "102" is the success code. Any other code leaves the page open for another
                    // try.
                    if (responseCode.Equals("102"))
                    {
                        // The success alert is awaited before the tab bookkeeping, so that work
                        // starts after the user closes it.
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        try
                        {
                            // The counter goes up before it is copied into the record, so the
                            // stored examTabCount includes this tab.
                            RecurringAssessment_Home.ExamTabCount++;
                            CheckTabsModel checkTabsModel = new CheckTabsModel();
                            AddCheckTabs addCheckTabs = new AddCheckTabs();
                            // The checked-tab record is tied to this appointment and names the
                            // Mental tab.
                            addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            addCheckTabs.isTabChecked = true;
                            addCheckTabs.examTabCount = RecurringAssessment_Home.ExamTabCount;
                            addCheckTabs.tabName = "Mental";
                            checkTabsModel.DataList.Add(addCheckTabs);
                            // AllTabsList is shared across tabs, and the stored record lists every
                            // tab added to it so far, including this one.
                            AssessmentsView.AllTabsList.Add(addCheckTabs);
                            CheckedTabs_Table _checkedTabsTable = new CheckedTabs_Table
                            {
                                TabName = "Mental",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
                            // Stores the record through the local database manager.
                            await dBConnection.AddCheckedTabs(_checkedTabsTable);
                            // Returns after storing. A failure in the local database step is
                            // swallowed after the success alert has already been shown.
                            return;
                        }
                        catch (Exception) { }
                    }
                    else
                    {
                        // Any code other than "102" shows this alert and leaves the form as it
                        // was.
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }
                }
            }
            catch (Exception er)
            {
                // The stack trace and message of the exception are sent to analytics before the
                // form is put back.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CareClientMentalInformationWS/addcareClientMentalInformation", new Properties{
                    { "User Email", Settings.Email },
                    { "Exception ", er.StackTrace },
                    { "Exception Message ", er.Message }
                });
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // root is wrapped in a new ScrollView, so the entered answers stay on the page for
                // another try.
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }
        /// <summary>
        /// A task row with name, frequency and specifics, the same three values sent per task on
        /// save.
        /// </summary>
        public class MentalTasks
        {
            public String taskName { get; set; }
            public String taskFrequency { get; set; }
            public String taskSpecifics { get; set; }
        }
        /// <summary>
        /// Loads the saved answers for this client and appointment, then builds the whole form. The
        /// constructor does not await it, so the spinner stays until the reply. With no saved data,
        /// or with a code other than "102", the form is built with every box unchecked.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            // The spinner shows until the reply arrives or the catch builds the empty form.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
            using (var client = new HttpClient())
            {
                var jcontent = "application/json";
                // The request body carries only the client, nurse and appointment ids.
                JObject jsonObj = new JObject();
                jsonObj.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                // A missing "nurseId" throws here, and the catch builds an empty form and shows
                // "Data not loaded".
                jsonObj.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                jsonObj.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                var response = await client.PostAsync("https://api.carehub.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMentalInformationWS/getcareClientMentalInformation",
                             new StringContent(jsonObj.ToString(), System.Text.Encoding.UTF8, jcontent));
                // A non-2xx status throws here and goes to the same catch.
                response.EnsureSuccessStatusCode();
                // The reply is parsed into Mental_Info_Response, whose list holds the saved
                // entries.
                Mental_Info_Response mental_Info_Response = JsonConvert.DeserializeObject<Mental_Info_Response>(await response.Content.ReadAsStringAsync());
                String responseCode = mental_Info_Response.responseCode;
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // root is still empty here. createUI fills this same Grid at the end, so the
                // controls appear in place.
                Content = new ScrollView { Content = root };
                // The checkBox* lists decide which boxes createUI ticks; the field lists decide
                // what save sends.
                List<String> checkBoxOrientations = new List<string>(), checkBoxGriefs = new List<string>(), checkBoxPersonality = new List<string>(),
                    checkBoxMemory = new List<string>(), checkBoxNBehaviour = new List<string>(), checkBoxLimitations = new List<string>(), radioTasks = new List<string>();
                // The load reply is tracked in Segment Analytics like the save reply.
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientMentalInformationWS/getcareClientMentalInformation", new Properties{
                    { "User Email", Settings.Email },
                    { "Response Code ", mental_Info_Response.responseCode },
                    { "Response Message ", mental_Info_Response.responseMessage },
                });
                // Saved values are copied into the fields only on "102".
                if (responseCode.Equals("102"))
                {
                    // orientationList is cleared before the entries are read. The other field
                    // lists start empty, since this load runs once from the constructor.
                    orientationList.Clear();
                    try
                    {
                        // The checkBox* lists are cleared for each entry, so only the last entry
                        // decides which boxes start ticked. The field lists used for saving
                        // collect items from every entry.
                        foreach (MentalList list in mental_Info_Response.list)
                        {
                            // Clearing here means only the last entry's names are used for the
                            // initial ticks.
                            checkBoxOrientations.Clear();
                            checkBoxGriefs.Clear();
                            checkBoxPersonality.Clear();
                            checkBoxMemory.Clear();
                            checkBoxNBehaviour.Clear();
                            checkBoxLimitations.Clear();
                            radioTasks.Clear();
                            if (!string.IsNullOrWhiteSpace(list.handlingMoney))
                            {
                                strHandlingMoney = list.handlingMoney;
                            }
                            if (list.orientationList != null)
                            {
                                // Each name goes into both the save list and the tick list, so a
                                // loaded box counts as ticked for save without being tapped.
                                for (int i = 0; i < list.orientationList.Length; i++)
                                {
                                    orientationList.Add(list.orientationList[i].orientationName);
                                    checkBoxOrientations.Add(list.orientationList[i].orientationName);
                                }
                            }
                            if (list.griefList != null)
                            {
                                for (int i = 0; i < list.griefList.Length; i++)
                                {
                                    // Grief names are copied the same way into checkBoxGriefs and
                                    // grifList.
                                    checkBoxGriefs.Add(list.griefList[i].grief);
                                    grifList.Add(list.griefList[i].grief);
                                }
                            }
                            if (list.personalityList != null)
                            {
                                for (int i = 0; i < list.personalityList.Length; i++)
                                {
                                    checkBoxPersonality.Add(list.personalityList[i].personalityType);
                                    personalityList.Add(list.personalityList[i].personalityType);
                                }
                            }
                            if (list.memoryLossTypeList != null)
                            {
                                for (int i = 0; i < list.memoryLossTypeList.Length; i++)
                                {
                                    // Memory loss names go to both memoryList and checkBoxMemory.
                                    memoryList.Add(list.memoryLossTypeList[i].memoryLossType);
                                    checkBoxMemory.Add(list.memoryLossTypeList[i].memoryLossType);
                                }
                            }
                            if (list.negativeBehavioursList != null)
                            {
                                for (int i = 0; i < list.negativeBehavioursList.Length; i++)
                                {
                                    // Behaviour names go to both negativeBehaviourList and
                                    // checkBoxNBehaviour.
                                    negativeBehaviourList.Add(list.negativeBehavioursList[i].behaviourName);
                                    checkBoxNBehaviour.Add(list.negativeBehavioursList[i].behaviourName);
                                }
                            }
                            if (list.limitationList != null)
                            {
                                for (int i = 0; i < list.limitationList.Length; i++)
                                {
                                    // isOther "yes" marks free text. The text goes to
                                    // strOthetLimit for the entry, and the item becomes "Other" so
                                    // it matches the fixed checkbox label.
                                    if (!string.IsNullOrWhiteSpace(list.limitationList[i].isOther) && list.limitationList[i].isOther.Equals("yes"))
                                    {
                                        if (!string.IsNullOrWhiteSpace(list.limitationList[i].limitationName))
                                        {
                                            strOthetLimit = list.limitationList[i].limitationName;
                                        }
                                        // The entry in the reply is rewritten in place, so the
                                        // later checks and the tick list see "Other".
                                        list.limitationList[i].limitationName = "Other";
                                    }
                                    if (!string.IsNullOrWhiteSpace(list.limitationList[i].limitationName))
                                    {
                                        // Blank names are not added to limitationsList, so save
                                        // does not send them back.
                                        limitationsList.Add(list.limitationList[i].limitationName);
                                    }
                                    // Added even when blank; a null never matches a label in
                                    // createUI.
                                    checkBoxLimitations.Add(list.limitationList[i].limitationName);
                                }
                            }
                            // A missing flag leaves noLimitationExist as it was.
                            if (!string.IsNullOrWhiteSpace(list.isCorrespondingLimitation))
                            {
                                // Only the exact text "No" sets the flag; any other non-blank
                                // value clears it.
                                if (list.isCorrespondingLimitation.Equals("No"))
                                {
                                    noLimitationExist = true;
                                }
                                else
                                {
                                    noLimitationExist = false;
                                }
                            }
                            if (list.taskList != null)
                            {
                                foreach (MentalList.MentalTaskList mentalTask in list.taskList)
                                {
                                    // Tasks are matched by a substring of the label texts set in
                                    // createUI: "Encourage puzzles,socialization", "Reading,
                                    // writing, interpreting", "Mental stimulation", "Watchful
                                    // Supervision". Renaming a label there must keep these words.
                                    if (mentalTask.taskName.Contains("Encourage"))
                                    {
                                        // A task name matching more than one word sets more than
                                        // one task, because these checks are separate ifs and not
                                        // else-ifs.
                                        strPuzzlesFrequency = mentalTask.taskFrequency;
                                        strPuzzleSpecific = mentalTask.taskSpecifics;
                                    }
                                    if (mentalTask.taskName.Contains("Reading"))
                                    {
                                        strReadingFreq = mentalTask.taskFrequency;
                                        strReadingSpecific = mentalTask.taskSpecifics;
                                    }
                                    if (mentalTask.taskName.Contains("Mental"))
                                    {
                                        strMentalFreq = mentalTask.taskFrequency;
                                        strMentalSpecific = mentalTask.taskSpecifics;
                                    }
                                    if (mentalTask.taskName.Contains("Watchful"))
                                    {
                                        strWatchfulFreq = mentalTask.taskFrequency;
                                        strWatchfulSpecific = mentalTask.taskSpecifics;
                                    }
                                }
                            }
                                    // These are read once per entry, whether or not it has tasks.
                                    // handlingMoney here overwrites the value taken above, even
                                    // when blank.
                                    if (!string.IsNullOrWhiteSpace(list.firstCorrespondingDiagnosis))
                                    {
                                        // Only a non-blank diagnosis replaces the value kept from
                                        // an earlier entry.
                                        strFirstDX = list.firstCorrespondingDiagnosis;
                                    }
                                    if (!string.IsNullOrWhiteSpace(list.secondCorrespondingDiagnosis))
                                    {
                                        strSecondDX = list.secondCorrespondingDiagnosis;
                                    }
                                    // Notes, assist level and handling money come from the last
                                    // entry read, even when that entry leaves them null.
                                    notesText = list.notes;
                                    strAssistValue = list.assistLevel;
                                    strHandlingMoney = list.handlingMoney;
                                    // A non-blank value ticks the no-diagnosis box and hides the
                                    // pickers in createUI.
                                    strDX = list.isCorrespondingDiagnosis;
                        }
                    }
                    catch (Exception) { }
                }
                // The pickers are filled before createUI adds them to the page.
                await SetPickersData();
                if (!string.IsNullOrWhiteSpace(strFirstDX))
                {
                    // Set after SetPickersData so the pickers already hold the diagnosis names
                    // when the selection is restored.
                    dxPicker1.SelectedItem = strFirstDX;
                }
                if (!string.IsNullOrWhiteSpace(strSecondDX))
                {
                    dxPicker2.SelectedItem = strSecondDX;
                }
                // createUI is async void and is not awaited, so this method finishes while the
                // diagnosis part of the form is still being built.
                createUI(checkBoxOrientations, checkBoxGriefs, checkBoxMemory, checkBoxNBehaviour, checkBoxLimitations, checkBoxPersonality, radioTasks);
            }
            }
            catch (Exception)
            {
                // The error path builds the same form with every box unchecked, after stopping the
                // spinner.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                // The pickers are filled here too, because the try may have failed before
                // SetPickersData ran.
                await SetPickersData();
                createUI(new List<string>(), new List<string>(), new List<string>(), new List<string>(), new List<string>(), new List<string>(), new List<string>());
                // The alert comes after the empty form is built, so the user can still fill it in
                // and save.
                await DisplayAlert("Message", "Data not loaded", "Ok");
            }
        }
        /// <summary>
        /// Builds every section into root in a fixed order, and each saved list picks which boxes
        /// start ticked. The order matters: the tap handlers hide root.Children[index + 1], so
        /// flNoLimits must come right before flLimits and flNoDX right before flDX.
        /// </summary>
        private async void createUI(List<String> orient, List<String> grifs, List<String> memory, List<String> behaviour, List<String> limits, List<String> personality, List<String> taskListRadio)
        {
            // Section heading for the Orientation group.
            Label label = addElements.addLabels("Orientation", "#000000", 10);
            // Section headings are enlarged and made bold; the same pattern repeats for each
            // heading below.
            label.FontSize += 3;
            label.FontAttributes = FontAttributes.Bold;

            // The field list is reused from section to section. Each section's group is built
            // before list is cleared for the next one.
            list = new List<string>();
            list.Add("Person");
            list.Add("Place");
            list.Add("Time");
            list.Add("Situation");
            // Nothing saved, so every option starts unchecked.
            if (orient.Count == 0)
            {
                // The list is rebuilt with the "Unchecked" suffix, which createCheckboxGroup
                // treats as unchecked like any suffix other than "Checked".
                list.Clear();
                list.Add("Person,Unchecked");
                list.Add("Place,Unchecked");
                list.Add("Time,Unchecked");
                list.Add("Situation,Unchecked");
                // orient now refers to the shared list, which createCheckboxGroup reads before the
                // list is cleared for the next section.
                orient = list;
            }
            else
            {
                // Each option is swapped in place for "name,Checked" or "name,UnChecked". RemoveAt
                // then Insert at the same index keeps the order and the count. For example, saved
                // ["Place"] gives ["Person,UnChecked", "Place,Checked", "Time,UnChecked",
                // "Situation,UnChecked"]. Matching is exact and case-sensitive.
                for (int i = 0; i < list.Count; i++)
                {
                    // A saved name ticks the box only when it equals the label text exactly.
                    if (orient.IndexOf(list[i]) < 0)
                    {
                        String s = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, s + ",UnChecked");
                    }
                    else
                    {
                        var s = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, s + ",Checked");
                    }
                }
                orient = list;
            }
            // Built with checkBoxclicked, so its taps go to CheckBoxclicked_Tapped under the
            // "Orientation" ClassId.
            StackLayout stackLayout = createCheckboxGroup(orient, checkBoxclicked, "Orientation");
            stackLayout.Margin = new Thickness(6, 0, 0, 0);
            stackLayout.Spacing = 0;

            // index is the next free row of root; every child takes one row and bumps it.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stackLayout, 0, index);
            index = index + 1;
            // Section heading for Negative Behaviours.
            label = addElements.addLabels("Negative Behaviours", "#000000", 10);
            label.FontSize += 3;
            label.FontAttributes = FontAttributes.Bold;
            list.Clear();
            list.Add("None");
            list.Add("Violent");
            list.Add("Aggressive");
            list.Add("Suicidal");
            if (behaviour.Count == 0)
            {
                list.Clear();
                list.Add("None,Unchecked");
                list.Add("Violent,Unchecked");
                list.Add("Aggressive,Unchecked");
                list.Add("Suicidal,Unchecked");
                behaviour = list;
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Saved behaviour names are matched against the labels exactly, as for
                    // Orientation.
                    if (behaviour.IndexOf(list[i]) < 0)
                    {
                        String s = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, s + ",UnChecked");
                    }
                    else
                    {
                        var s = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, s + ",Checked");
                    }
                }
                behaviour = list;
            }
            // The "Behaviours" ClassId routes taps into negativeBehaviourList.
            StackLayout flBehaviours = createCheckboxGroup(behaviour, checkBoxclicked, "Behaviours");
            flBehaviours.Margin = new Thickness(6, 0, 0, 0);
            flBehaviours.Spacing = 0;
            // Two rows are added first, then the heading and the group fill them, which gives the
            // same layout as adding one row per child.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;
            root.Children.Add(flBehaviours, 0, index);
            index = index + 1;
            label = addElements.addLabels("Personality", "#000000", 10);
            label.FontSize += 3;
            label.FontAttributes = FontAttributes.Bold;
            list.Clear();
            list.Add("Calm");
            list.Add("Cooperative");
            // With no saved personality, both options start unchecked.
            if (personality.Count == 0)
            {
                list.Clear();
                list.Add("Calm,Unchecked");
                list.Add("Cooperative,Unchecked");
                personality = list;
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (personality.IndexOf(list[i]) < 0)
                    {
                        String s = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, s + ",UnChecked");
                    }
                    else
                    {
                        var s = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, s + ",Checked");
                    }
                }
                personality = list;
            }
            // The "Personality" ClassId routes taps into personalityList; only the margin is
            // changed here.
            StackLayout flPersonality = createCheckboxGroup(personality, checkBoxclicked, "Personality");
            flPersonality.Margin = new Thickness(6, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;
            root.Children.Add(flPersonality, 0, index);
            index = index + 1;
            label = addElements.addLabels("Grief Management", "#000000", 10);
            label.FontSize += 3;
            label.FontAttributes = FontAttributes.Bold;
            list.Clear();
            list.Add("Good Coping Ability");
            list.Add("Delayed Grieving");
            list.Add("Family Support");
            // With no saved grief names, all three options start unchecked.
            if (grifs.Count == 0)
            {
                list.Clear();
                list.Add("Good Coping Ability,Unchecked");
                list.Add("Delayed Grieving,Unchecked");
                list.Add("Family Support,Unchecked");
                grifs = list;
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (grifs.IndexOf(list[i]) < 0)
                    {
                        String s = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, s + ",UnChecked");
                    }
                    else
                    {
                        var s = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, s + ",Checked");
                    }
                }
                grifs = list;
            }
            // Built through AddElements with tappedCheckVertical, so CheckBoxBtn_Tapped2 handles
            // its taps under the "Grif" ClassId.
            StackLayout flGrifs = addElements.createCheckboxGroup(grifs, tappedCheckVertical, "Grif");
            flGrifs.Margin = new Thickness(6, 0, 0, 0);
            flGrifs.Spacing = 0;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(flGrifs, 0, index);
            index = index + 1;
            label = addElements.addLabels("Memory Loss", "#000000", 10);
            label.FontSize += 3;
            label.FontAttributes = FontAttributes.Bold;
            list.Clear();
            list.Add("Short Term Memory Loss");
            list.Add("Long Term Memory Loss");
            list.Add("Cannot be Left Alone");
            list.Add("Safe to be Alone");
            // With no saved memory names, all four options start unchecked.
            if (memory.Count == 0)
            {
                list.Clear();
                list.Add("Short Term Memory Loss,Unchecked");
                list.Add("Long Term Memory Loss,Unchecked");
                list.Add("Cannot be Left Alone,Unchecked");
                list.Add("Safe to be Alone,Unchecked");
                memory = list;
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (memory.IndexOf(list[i]) < 0)
                    {
                        String s = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, s + ",UnChecked");
                    }
                    else
                    {
                        var s = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, s + ",Checked");
                    }
                }
                memory = list;
            }
            // Also built through AddElements, with the "MemoryLoss" ClassId read by
            // CheckBoxBtn_Tapped2.
            StackLayout flMemory = addElements.createCheckboxGroup(memory, tappedCheckVertical, "MemoryLoss");
            flMemory.Margin = new Thickness(6, 0, 0, 0);
            flMemory.Spacing = 0;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(flMemory, 0, index);
            index = index + 1;
            // Heading for the assist level radio group.
            label = addElements.addLabels("Assist Level for Cognitive Abilities", "#000000", 10);
            label.FontSize += 3;
            label.FontAttributes = FontAttributes.Bold;
            list.Clear();
            list.Add("Independent");
            list.Add("Standby Assist");
            list.Add("Hands on Assist");
            list.Add("Dependent");
            // gridRadio holds at most one value, the option to preselect in the radio grid.
            List<String> gridRadio = new List<string>();
            gridRadio.Clear();
            // An empty gridRadio means no option starts selected.
            if (!string.IsNullOrWhiteSpace(strAssistValue))
            {
                gridRadio.Add(strAssistValue);
            }
            // gridAssist sits directly in root, so its taps use the catch branch of
            // TappedRadio_Tapped.
            gridAssist = radioGroup.createRadioGroup(list, gridRadio, tappedRadioBtn, "assistLevel");
            gridAssist.Margin = new Thickness(6, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;
            root.Children.Add(gridAssist, 0, index);
            index = index + 1;
            // Heading for the handling money radio group.
            label = addElements.addLabels("Assist Level for Handling Money", "#000000", 10);
            label.FontSize += 3;
            label.FontAttributes = FontAttributes.Bold;
            // A new list instance is used here, separate from the one passed to the assist grid.
            list = new List<string>();
            list.Clear();
            list.Add("Without Assist");
            list.Add("Uses Device");
            list.Add("With Assist");
            list.Add("Device Assist");
            list.Add("N/A");
            gridRadio = new List<string>();
            gridRadio.Clear();
            if (!string.IsNullOrWhiteSpace(strHandlingMoney))
            {
                gridRadio.Add(strHandlingMoney);
            }
            // gridMoney is also placed directly in root and is read on save through
            // GetSelectedValue.
            gridMoney = radioGroup.createRadioGroup(list, gridRadio, tappedRadioBtn, "assistMoney");
            gridMoney.Margin = new Thickness(6, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;
            root.Children.Add(gridMoney, 0, index);
            index = index + 1;
            // Heading for the Limitations section, which has an opt-out box and the limitation
            // list.
            label = addElements.addLabels("Limitations", "#000000", 10);
            label.FontSize += 3;
            label.FontAttributes = FontAttributes.Bold;
            List<String> noLimitsList = new List<string>();
            // A single opt-out box, unchecked unless the saved flag says there are no limitations.
            noLimitsList.Add("No Medical Mental Problems,Unchecked");
            // Ticked when the saved isCorrespondingLimitation was "No".
            if (noLimitationExist)
            {
                noLimitsList.Clear();
                noLimitsList.Add("No Medical Mental Problems,Checked");
            }
            // The "noMentalProblems" ClassId makes ticking this box hide the root child after it.
            StackLayout flNoLimits = createCheckboxGroup(noLimitsList, checkBoxclicked, "noMentalProblems");
            list.Clear();
            // A new list instance is started after the clear, so the limitation group does not
            // share items with earlier sections.
            list = new List<string>();
            list.Add("Comatose");
            list.Add("Depression");
            list.Add("Lethargic");
            list.Add("Abnormal Thought Process");
            list.Add("Forgetful");
            list.Add("Disoriented");
            list.Add("Agitated");
            // Option texts are matched exactly against saved names, so the spelling here must
            // match what was saved.
            list.Add("Unusally Poor Hygiene");
            list.Add("Confusion");
            list.Add("Delusions");
            list.Add("Hallucinations");
            list.Add("Anxiety");
            list.Add("Anger Issues");
            list.Add("Inappropriate Decision Making");
            // "Other" must keep this exact text: the tap handler reveals the entry on it, and save
            // and load map it to free text.
            list.Add("Other");
            // With no saved limitations, every option starts unchecked, including "Other".
            if (limits.Count == 0)
            {
                list.Clear();
                list.Add("Comatose,Unchecked");
                list.Add("Depression,Unchecked");
                list.Add("Lethargic,Unchecked");
                list.Add("Abnormal Thought Process,Unchecked");
                list.Add("Forgetful,Unchecked");
                list.Add("Disoriented,Unchecked");
                list.Add("Agitated,Unchecked");
                list.Add("Unusally Poor Hygiene,Unchecked");
                list.Add("Confusion,Unchecked");
                list.Add("Delusions,Unchecked");
                list.Add("Hallucinations,Unchecked");
                list.Add("Anxiety,Unchecked");
                list.Add("Anger Issues,Unchecked");
                list.Add("Inappropriate Decision Making,Unchecked");
                list.Add("Other,Unchecked");
                limits = list;
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // A saved "Other", rewritten on load from free text, ticks the "Other" box
                    // here.
                    if (limits.IndexOf(list[i]) < 0)
                    {
                        String s = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, s + ",UnChecked");
                    }
                    else
                    {
                        var s = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, s + ",Checked");
                    }
                }
                limits = list;
            }
            // Built last with createCheckboxGroup, which leaves otherLimitation pointing at this
            // group's entry.
            StackLayout flLimits = createCheckboxGroup(limits, checkBoxclicked, "Limitations");
            flLimits.Margin = new Thickness(6, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Three rows are added for the heading, the opt-out box and the list.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;
            root.Children.Add(flNoLimits, 0, index);
            index = index + 1;
            root.Children.Add(flLimits, 0, index);
            index = index + 1;
            // Child 1 is the hidden entry that createCheckboxGroup appends. It is shown when there
            // is saved free text.
            Entry entry = (Entry)flLimits.Children[1];
            // Saved free text fills the entry and shows it, so it can be edited and sent again.
            if (!string.IsNullOrWhiteSpace(strOthetLimit))
            {
                entry.Text = strOthetLimit;
                entry.IsVisible = true;
            }
            else
            {
                entry.IsVisible = false;
            }
            // Starts hidden to match the ticked opt-out box above.
            if (noLimitationExist)
            {
                // Hidden here only; the boxes inside keep their state and their names stay in
                // limitationsList.
                flLimits.IsVisible = false;
            }
            // mental task
            label = addElements.addLabels("Task Schedule for Mental", "#000000", 10);
            label.FontSize += 3;
            label.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;
            // The four frequency options shared by all task grids.
            list.Clear();
            list.Add("Daily");
            list.Add("Weekly");
            list.Add("PRN");
            list.Add("Not Required");

            // One StackLayout holds all four tasks, each as task label, frequency grid,
            // "Specifics" label and editor frame, in that order.
            StackLayout flMainLayout = new StackLayout();
            flMainLayout.Margin = new Thickness(6, 0, 0, 0);

            // puzzles

            label = addElements.addLabels("Encourage puzzles,socialization", "#000000", 10);
            // The label text is the task name sent on save and the key the load code matches.
            strPuzzlesName = label.Text;
            label.FontAttributes = FontAttributes.Bold;
            // gridRadio is reused and holds the saved puzzle frequency, if any, to preselect it.
            gridRadio.Clear();
            if (!string.IsNullOrWhiteSpace(strPuzzlesFrequency))
            {
                gridRadio.Add(strPuzzlesFrequency);
            }
            // The "puzzlesTask" ClassId makes TappedRadio_Tapped pair this grid with
            // puzzleSpecific.
            puzzleFrequency = radioGroup.createRadioGroup(list, gridRadio, tappedRadioBtn, "puzzlesTask");
            // Cleared only after the grid is built, then refilled below. The reading, mental and
            // watchful grids share this one refilled list.
            list.Clear();
            flMainLayout.Children.Add(label);
            flMainLayout.Children.Add(puzzleFrequency);
            label = addElements.addLabels("Specifics", "#000000", 10);
            // Editors start with the loaded specifics, and save reads their current text.
            puzzleSpecific = new Editor { Placeholder = "Enter Here", Text = strPuzzleSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            // Each editor sits in a light-bordered frame; the same frame setup repeats for each
            // task.
            Frame frame = new Frame { Padding = 5, BorderColor = Color.LightGray, BackgroundColor = Color.White, HasShadow = false };
            frame.Content = puzzleSpecific;
            flMainLayout.Children.Add(label);
            flMainLayout.Children.Add(frame);
            // reading
            list.Add("Daily");
            list.Add("Weekly");
            list.Add("PRN");
            list.Add("Not Required");
            label = addElements.addLabels("Reading, writing, interpreting", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            // The reading label text becomes the task name sent on save.
            strReading = label.Text;
            gridRadio.Clear();
            if (!string.IsNullOrWhiteSpace(strReadingFreq))
            {
                gridRadio.Add(strReadingFreq);
            }
            // The "readingTask" ClassId pairs this grid with readingSpecific.
            readingFrequency = radioGroup.createRadioGroup(list, gridRadio, tappedRadioBtn, "readingTask");
            flMainLayout.Children.Add(label);
            flMainLayout.Children.Add(readingFrequency);
            label = addElements.addLabels("Specifics", "#000000", 10);
            // The reading editor starts with the loaded specifics text.
            readingSpecific = new Editor { Placeholder = "Enter Here", Text = strReadingSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame = new Frame { Padding = 5, BorderColor = Color.LightGray, BackgroundColor = Color.White, HasShadow = false };
            frame.Content = readingSpecific;
            flMainLayout.Children.Add(label);
            flMainLayout.Children.Add(frame);
            // mental stimulation
            label = addElements.addLabels("Mental stimulation", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            gridRadio.Clear();
            // The mental stimulation label text becomes the task name sent on save.
            strMental = label.Text;
            if (!string.IsNullOrWhiteSpace(strMentalFreq))
            {
                gridRadio.Add(strMentalFreq);
            }
            // The "mentalTask" ClassId pairs this grid with mentalSpecific.
            mentalFrequency = radioGroup.createRadioGroup(list, gridRadio, tappedRadioBtn, "mentalTask");
            flMainLayout.Children.Add(label);
            flMainLayout.Children.Add(mentalFrequency);
            label = addElements.addLabels("Specifics", "#000000", 10);
            mentalSpecific = new Editor { Placeholder = "Enter Here", Text = strMentalSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame = new Frame { Padding = 5, BorderColor = Color.LightGray, BackgroundColor = Color.White, HasShadow = false };
            frame.Content = mentalSpecific;
            flMainLayout.Children.Add(label);
            flMainLayout.Children.Add(frame);

            // watchful 
            label = addElements.addLabels("Watchful Supervision", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            // The watchful label text becomes the task name sent on save.
            strWatchful = label.Text;
            gridRadio.Clear();
            if (!string.IsNullOrWhiteSpace(strWatchfulFreq))
            {
                gridRadio.Add(strWatchfulFreq);
            }
            // The "watchfulTask" ClassId pairs this grid with watchfulSpecific.
            watchfulFrequency = radioGroup.createRadioGroup(list, gridRadio, tappedRadioBtn, "watchfulTask");
            flMainLayout.Children.Add(label);
            flMainLayout.Children.Add(watchfulFrequency);
            label = addElements.addLabels("Specifics", "#000000", 10);
            watchfulSpecific = new Editor { Placeholder = "Enter Here", Text = strWatchfulSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame = new Frame { Padding = 5, BorderColor = Color.LightGray, BackgroundColor = Color.White, HasShadow = false };
            frame.Content = watchfulSpecific;
            flMainLayout.Children.Add(label);
            flMainLayout.Children.Add(frame);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // The whole task block takes a single row of root.
            root.Children.Add(flMainLayout, 0, index);
            index = index + 1;

            list.Clear();
            // A non-blank strDX means "no corresponding diagnosis" was saved, so the box starts
            // ticked and the pickers hidden.
            if (!string.IsNullOrWhiteSpace(strDX))
            {
                // The label text of this box is stored in strDX when ticked, and that text is what
                // marks "no diagnosis".
                list.Add("No corresponding Diagnosis for Mental,Checked");
            }
            else
            {
                list.Add("No corresponding Diagnosis for Mental,Unchecked");
            }
            // Built through AddElements, so CheckBoxBtn_Tapped2 handles it and hides the next root
            // child, flDX.
            StackLayout flNoDX = addElements.createCheckboxGroup(list, tappedCheckVertical, "noDX");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(flNoDX, 0, index);
            index = index + 1;
            // flDX is added right after flNoDX, the position both checkbox handlers rely on.
            StackLayout flDX = new StackLayout();
            if (!string.IsNullOrWhiteSpace(strDX))
            {
                flDX.IsVisible = false;
            }
            else
            {
                flDX.IsVisible = true;
            }
            List<String> dxList = new List<string>();
            // The diagnosis names are fetched again here; everything after this await, including
            // notes and the SAVE button, is added once it returns.
            dxList = await new GetClientsData().GetDiagnosisName(clientIndex);
            // With no diagnoses for the client, both the opt-out box and the pickers are hidden,
            // so strDX can only keep its loaded value.
            if (dxList.Count <= 0)
            {
                // Hiding both leaves no way to change the diagnosis fields on this page for a
                // client with no diagnoses.
                flDX.IsVisible = false;
                flNoDX.IsVisible = false;
            }
            label = addElements.addLabels("1st corresponding Diagnosis for Mental", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            flDX.Children.Add(label);
            // The pickers were filled by SetPickersData before createUI ran.
            flDX.Children.Add(dxPicker1);
            label = addElements.addLabels("2nd corresponding Diagnosis for Mental", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            flDX.Children.Add(label);
            flDX.Children.Add(dxPicker2);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(flDX, 0, index);
            index = index + 1;
            // notes
            Frame notesFrame = new Frame { CornerRadius = 0 };
            notesFrame.BorderColor = Color.FromHex("#f0efed");
            // Starts with the loaded notes, which save sends back only if not blank.
            otherNotes = new Editor { Text = notesText, AutoSize = EditorAutoSizeOption.TextChanges };
            label = addElements.addLabels("Notes", "#000000", 10);
            label.FontSize += 3;
            label.Margin = new Thickness(10, 0, 10, 0);
            label.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;
            notesFrame.Content = otherNotes;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(notesFrame, 0, index);
            index = index + 1;
            notesFrame.Content = otherNotes;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(notesFrame, 0, index);
            index = index + 1;
            // A tappable underlined label that opens the past notes for this client.
            label = addElements.addLabels("View Past Notes", "#000000", 10);
            label.FontSize += 3;
            label.TextDecorations = TextDecorations.Underline;
            label.FontAttributes = FontAttributes.Italic;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            // Each build adds a new recognizer, and its tap opens ViewPastNotes.
            tapGestureRecognizer.Tapped += TapGestureNotes_Tapped;
            label.GestureRecognizers.Add(tapGestureRecognizer);
            // The SAVE button is the last row of root.
            Button addBtn = new Button { Text = "SAVE", FontAttributes = FontAttributes.Bold};
            addBtn.TextColor = Color.White;
            addBtn.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
            addBtn.BackgroundColor = Color.FromHex("#FF5A09");
            addBtn.Margin = new Thickness(0, 10, 0, 0);
            addBtn.HorizontalOptions = LayoutOptions.Fill;
            addBtn.HeightRequest = 50;
            // iOS gets a larger button font.
            if (Device.RuntimePlatform == Device.iOS)
            {
                addBtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
            }
            // Addbtn_Clicked starts ServiceSaveData without awaiting it.
            addBtn.Clicked += Addbtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(addBtn, 0, index);
            index = index + 1;
            // The page is given a new ScrollView around the same root, now holding every section.
            Content = new ScrollView { Content = root };
        }
        /// <summary>
        /// Fills both pickers from the client's diagnosis names. Failures are swallowed, leaving
        /// the pickers as they were.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {
                // The list is replaced by the result of GetDiagnosisName for this client.
                List<String> dxList = new List<string>();
                GetClientsData getClientsData = new GetClientsData();
                dxList = await getClientsData.GetDiagnosisName(clientIndex);
                // A non-empty list becomes the items of both pickers.
                if (dxList.Count > 0)
                {
                    // Items are cleared before a new source is set, so names from an earlier call
                    // do not stay.
                    dxPicker1.Items.Clear();
                    dxPicker2.Items.Clear();
                    // Both pickers share one list instance as their source.
                    dxPicker1.ItemsSource = dxList;
                    dxPicker2.ItemsSource = dxList;
                }
                else
                {
                    // With no diagnosis names, each picker gets the single placeholder item.
                    dxPicker1.Items.Clear();
                    dxPicker2.Items.Clear();
                    // The placeholder is a real item, but flDX is hidden in createUI when the list
                    // is empty, so it is not offered.
                    dxPicker1.Items.Add("Diagnosis list not found.");
                    dxPicker2.Items.Add("Diagnosis list not found.");
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Opens the past notes page for this client, filtered to the Mental tab.
        /// </summary>
        private void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The push is not awaited, so only synchronous errors reach the catch.
                Navigation.PushAsync(new ViewPastNotes(clientIndex, "Mental"));
            }
            catch (Exception) { }
        }
    }
}
