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
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Pulse : ContentPage
    {

        /// <summary>
        /// Reason entry placed beside the Refused checkbox. createUI creates it, and
        /// CheckBoxclicked_Tapped shows it, hides it and clears it as the box toggles.
        /// ServiceSaveData sends its text as refusedReason only when the text is not blank.
        /// </summary>
        Entry entry_Refused;
        /// <summary>
        /// Filled from the last non-blank refusedReason in the load reply. createUI uses it as the
        /// starting text of entry_Refused, but then clears that text unless strRefused is exactly
        /// "Refused".
        /// </summary>
        string strRefusedReason = "";
        /// <summary>
        /// One instance builds every vertical radio group in createUI, and ServiceSaveData uses it
        /// again to read each group's selected value through GetSelectedValue.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// Set from the load reply and used as the starting IsChecked of the two Material
        /// checkboxes. The CheckedChanged handlers keep them current, and ServiceSaveData sends
        /// them as alertMe and alertFamily.
        /// </summary>
        bool boolAlertMe;
        bool boolAlertFamily;
        /// <summary>
        /// Swapped in as the whole page Content while the load or save request runs. Each path that
        /// finishes removes it by wrapping root in a new ScrollView.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        /// <summary>
        /// Helper for labels and buttons. createUI also uses its own createCheckboxGroup for the
        /// Refused box, which differs from this page's method of the same name.
        /// </summary>
        AddElements addElements = new AddElements();
        int z, i;
        /// <summary>
        /// One instance of each recognizer is attached to many rows. The handlers tell rows apart
        /// only through the sender StackLayout and its parent chain, never through the recognizer
        /// itself.
        /// </summary>
        TapGestureRecognizer
        checkBoxclicked = new TapGestureRecognizer(),
        tappedRadioBtn = new TapGestureRecognizer(),
        subCheckBoxclicked = new TapGestureRecognizer();

        //Assigning Data to Variables
        string strRefused = "", strAbnormalWNL = "", strAbnormalType = "", strPulseMonitor = "", strSplitShifts = "", strClientLevel = "", strNoDX = "", strArms = "", strSecondDX = "", strFirstDX = "", strPulseReadingDia = "", strPulseReadingSys = "", strUpperSys = "", strLowerDis = "";
        /// <summary>
        /// Radio-group grids that createUI assigns. ServiceSaveData reads them back in this order:
        /// reading specifics, client position, arm, monitoring schedule, split shift, abnormality
        /// type.
        /// </summary>
        Grid gridReadingSpecific, gridAbnormalType, gridClientSitting, gridArms, girdBloodMonitoring, gridSplitShift;
        /// <summary>
        /// Local database manager. It is used only after a successful save, to store the
        /// "Vitals_Pulse" checked-tab record.
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// Created with the page, so they exist before createUI adds them to layoutMain1 and before
        /// SetPickersData sets their items and reselects saved names. With no selection, their
        /// SelectedItem is null.
        /// </summary>
        Picker dxPicker1 = new Picker() { Title = "Select" }, dxPicker2 = new Picker() { Title = "Select" };
        /// <summary>
        /// otherLimitation is replaced each time a group builder adds an "Other" entry. highPulse,
        /// lowPulse and mmBP are created in createUI and read on save as the upper alert limit, the
        /// lower alert limit and the current reading.
        /// </summary>
        Entry otherLimitation, highPulse, lowPulse, temp, mmBP;
        DatePicker dateLastBM;
        /// <summary>
        /// Static, so the value is shared by every Pulse page. It starts as "False" and becomes
        /// "Completed" on any checkbox or radio change.
        /// </summary>
        public static string isCompleted = "False";
        /// <summary>
        /// The form's single-column grid. createUI fills it one row at a time, and each time the
        /// spinner is removed, a new ScrollView wraps this same root instance.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };
        /// <summary>
        /// Notes editor created in createUI with strNotes as its text. ServiceSaveData sends its
        /// Text unchanged, blank or not.
        /// </summary>
        Editor otherNotes;
        string strNotes = "";
        /// <summary>
        /// Scratch list of option labels that createUI clears and refills before building each
        /// checkbox or radio group.
        /// </summary>
        List<string> list;
        /// <summary>
        /// Next free row of root. createUI adds a RowDefinition, places a view at this row and then
        /// increments it. Because it is a field, a second createUI call would continue below the
        /// rows already added.
        /// </summary>
        int index = 0;
        /// <summary>
        /// Shown only by a "Yes" in a radio group with ClassId "isBowel".
        /// </summary>
        StackLayout woundLayout = new StackLayout { IsVisible = false };
        /// <summary>
        /// Position of this client in the Date_Shifts arrays. It is used for the ids in both
        /// requests, for the diagnosis lookup and for the pages opened from the two link labels.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Builds nothing by itself. It wires the two shared tap handlers and starts the load, and
        /// the load builds the form when the reply arrives or the request fails.
        /// </summary>
        public Pulse(int clientIndex)
        {
            
            // Any exception in setup is swallowed, so a failure here leaves a page with whatever
            // content was set before the failure.
            try
            {
                

                // clientIndex must be a valid index into the Date_Shifts arrays. Both the load and
                // the save read them.
                this.clientIndex = clientIndex;
                this.Title = "Pulse";
                InitializeComponent();
                dBConnection = DBConnection.DefaultManager;
                // Only these two recognizers get handlers here. Rows carrying subCheckBoxclicked
                // fire no handler from this constructor.
                checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
                tappedRadioBtn.Tapped += TappedRadio_Tapped;
                list = new List<string>();
                // Not awaited: the page first shows the spinner, and the form is built after the
                // fetch returns.
                ServiceCallGetData();
                // Records a screen view in Segment analytics, keyed by the stored mobile phone
                // setting.
                Segment.Analytics.Client.Screen(Settings.MobilePhone, "Pulse Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
            }
            catch (Exception a)
            {
            }


        }

        /// <summary>
        /// Builds a single-select radio grid whose ClassId is id, so TappedRadio_Tapped can branch
        /// on it. Each cell is a horizontal StackLayout holding the Image at index 0 and the Label
        /// at index 1, with radioBtn attached to the row, which is the exact shape the radio
        /// handler casts.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid mainGrid = new Grid();
            mainGrid.ClassId = id;
            mainGrid.RowSpacing = 0;
            mainGrid.ColumnSpacing = 20;
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Current row. It advances after every fourth item.
            int j = 0;
            for (int i = 0; i < list.Count; i++)
            {
                StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label label = addElements.addLabels(list[i], "#000000", 10);
                label.VerticalTextAlignment = TextAlignment.Center;
                // Every option starts unselected; this builder takes no saved value to preselect.
                Image image = new Image { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };
                stackLayout.Children.Add(image);
                // The recognizer sits on the row, not on the image, so tapping either the circle
                // or the label makes the row the sender.
                stackLayout.GestureRecognizers.Add(radioBtn);
                stackLayout.Children.Add(label);
                // Four columns; a row definition is added only when the fourth item of a row is
                // placed. For example, 6 items fill row 0 with items 0–3 and put items 4–5 in row
                // 1, columns 0–1.
                if (i % 4 == 0)
                {
                    mainGrid.Children.Add(stackLayout, 0, j);
                }
                else if (i % 4 == 1)
                {
                    mainGrid.Children.Add(stackLayout, 1, j);
                }
                else if (i % 4 == 2)
                {
                    mainGrid.Children.Add(stackLayout, 2, j);

                }
                else
                {
                    mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    mainGrid.Children.Add(stackLayout, 3, j);
                    j++;
                }
            }
            return mainGrid;
        }
        /// <summary>
        /// Tap handler for the hand-drawn checkboxes. The first pass assumes the tapped row sits in
        /// a StackLayout. When the row sits in a Grid, as in createCheckboxGroup, the StackLayout
        /// cast throws and the catch block repeats the same logic with a Grid parent. Both passes
        /// must stay in step.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            // Any checkbox tap marks the shared static flag, even one that only unticks.
            isCompleted = "Completed";
            
            try
            {
                // First pass: the row, its StackLayout group (which carries the ClassId) and that
                // group's StackLayout wrapper. createCheckboxSubGroup builds "Other" rows this
                // way, with the group's ClassId set to its id.
                StackLayout layout = (StackLayout)sender;
                StackLayout parentgridlayout = (StackLayout)layout.Parent;
                StackLayout parentlayout = (StackLayout)parentgridlayout.Parent;
                
                Entry entryOther = new Entry();
                // Index 1 of the enclosing layout holds the "Other" entry only when the group was
                // built with one. Otherwise the cast or index throws, and the throwaway Entry
                // above keeps the later IsVisible writes harmless.
                try
                {
                    entryOther = (Entry)parentlayout.Children[1];
                }
                catch (Exception)
                {
                }
                // The row must hold the Image at index 0 and the Label at index 1, as every
                // builder in this page adds them.
                Image image = (Image)layout.Children[0];
                Label label = (Label)layout.Children[1];
                



                // FileImageSource.ToString() yields "File: " plus the file name. Checked state is
                // read back from the image this way, so renaming the png files also changes these
                // literals.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    // Exact match here; the Grid pass below uses Contains. A label such as "Other
                    // limitation" therefore reveals the entry only when its row sits in a Grid.
                    if (label.Text.Equals("Other"))
                    {
                        entryOther.IsVisible = true;
                    }
                    // Ticking "Refused" clears and locks the reading entry and shows the reason
                    // entry. Unticking reverses this, and the reason text is dropped.
                    if (parentgridlayout.ClassId.Equals("refused"))
                    {
                        // The ticked label text becomes RefusedForCurrentPulseReading on save.
                        // createUI later restores the ticked state only when that stored text is
                        // exactly "Refused".
                        strRefused = label.Text;
                        // Clearing the reading means a refused save sends an empty
                        // CurrentPulseReading.
                        mmBP.IsEnabled = false;
                        mmBP.Text = "";
                        entry_Refused.IsVisible = true;
                    }
                    else if (parentgridlayout.ClassId.Equals("noDX"))
                    {
                        // The label text itself is stored. createUI treats any non-blank stored
                        // value as ticked.
                        strNoDX = label.Text;
                        
                        // Relies on layout order: the pickers block must be the very next sibling
                        // after the "noDX" checkbox group. In createUI that block is layoutMain1,
                        // added straight after valueNoDX.
                        StackLayout stackLayout = (StackLayout)parentlayout.Parent;
                        int index = stackLayout.Children.IndexOf(parentlayout);
                        
                        StackLayout there1 = (StackLayout)stackLayout.Children[index + 1];
                        // Hiding the pickers does not clear them, so ServiceSaveData still sends
                        // any diagnoses already picked.
                        there1.IsVisible = false;

                    }

                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    // Unticking hides the Other entry whatever the label says; only ticking checks
                    // for "Other".
                    image.Source = "NU_check_box_Unchecked.png";
                    entryOther.IsVisible = false;
                    if (parentgridlayout.ClassId.Equals("refused"))
                    {
                        strRefused = "";
                        // This pass re-enables the reading entry without clearing it, while the
                        // Grid pass below also clears mmBP.Text on untick.
                        mmBP.IsEnabled = true;
                        entry_Refused.IsVisible = false;
                        entry_Refused.Text = "";
                    }
                    else if (parentgridlayout.ClassId.Equals("noDX"))
                    {
                        StackLayout stackLayout = (StackLayout)parentlayout.Parent;
                        strNoDX = "";
                        int index = stackLayout.Children.IndexOf(parentlayout);
                        
                        StackLayout there1 = (StackLayout)stackLayout.Children[index + 1];
                        there1.IsVisible = true;

                    }
                }
            }
            catch (Exception)
            {
                // Grid pass: runs when the first pass threw, which happens for rows built by this
                // page's createCheckboxGroup, where the row's parent is a Grid.
                isCompleted = "Completed";
                try
                {
                    StackLayout layout = (StackLayout)sender;
                    // Here the group is the Grid carrying the ClassId, and its parent is the outer
                    // StackLayout returned by createCheckboxGroup. Child 1 of that StackLayout is
                    // the Other entry when the group was built with includeOthers.
                    Grid parentgridlayout = (Grid)layout.Parent;
                    StackLayout parentlayout = (StackLayout)parentgridlayout.Parent;


                    Entry entryOther = new Entry();
                    try
                    {
                        
                        entryOther = (Entry)parentlayout.Children[1];
                    }
                    catch (Exception)
                    {
                    }
                    Image image = (Image)layout.Children[0];
                    Label label = (Label)layout.Children[1];
                    if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                    {
                        image.Source = "NU_check_box_Checked.png";
                        // Contains rather than Equals, so any label containing "Other" shows the
                        // entry.
                        if (label.Text.Contains("Other"))
                        {
                            entryOther.IsVisible = true;
                        }
                        if (parentgridlayout.ClassId.Equals("refused"))
                        {
                            strRefused = label.Text;
                            mmBP.IsEnabled = false;
                            mmBP.Text = "";
                            entry_Refused.IsVisible = true;
                        }
                        else if (parentgridlayout.ClassId.Equals("noDX"))
                        {
                            strNoDX = label.Text;
                            
                            // For the "noDX" group built in createUI, the trace is row → Grid →
                            // valueNoDX → woundLocationLayout_middle. The index of valueNoDX plus
                            // 1 is layoutMain1, the picker block.
                            StackLayout stackLayout = (StackLayout)parentlayout.Parent;
                            int index = stackLayout.Children.IndexOf(parentlayout);
                            
                            StackLayout there1 = (StackLayout)stackLayout.Children[index + 1];
                            there1.IsVisible = false;

                        }

                    }
                    else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        image.Source = "NU_check_box_Unchecked.png";
                        entryOther.IsVisible = false;
                        if (parentgridlayout.ClassId.Equals("refused"))
                        {
                            strRefused = "";
                            mmBP.IsEnabled = true;
                            mmBP.Text = "";
                            entry_Refused.IsVisible = false;
                            entry_Refused.Text = "";
                        }
                        else if (parentgridlayout.ClassId.Equals("noDX"))
                        {
                            StackLayout stackLayout = (StackLayout)parentlayout.Parent;
                            strNoDX = "";
                            
                            int index = stackLayout.Children.IndexOf(parentlayout);
                            
                            StackLayout there1 = (StackLayout)stackLayout.Children[index + 1];
                            there1.IsVisible = true;

                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            
        }

        /// <summary>
        /// Replaces the application's root page with profileHome instead of pushing onto this
        /// page's navigation stack.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            
            Application.Current.MainPage = new QualaVio.Views.Home.profileHome();
        }
        /// <summary>
        /// Same row shape as createRadioGroup4, with the Image at index 0 and the Label at index 1
        /// in a tappable StackLayout, so TappedRadio_Tapped serves both. The Grid's ClassId is id.
        /// </summary>
        public Grid createRadioGroup3(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid mainGrid = new Grid();
            mainGrid.ClassId = id;
            mainGrid.RowSpacing = 0;
            mainGrid.ColumnSpacing = 20;
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Current row. It advances after every third item.
            int j = 0;
            // Three columns, and only the first row gets an explicit definition. For example,
            // items 3–5 go to row 1.
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            for (int i = 0; i < list.Count; i++)
            {
                StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label label = addElements.addLabels(list[i], "#000000", 10);
                label.VerticalTextAlignment = TextAlignment.Center;
                Image image = new Image { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };
                stackLayout.Children.Add(image);
                stackLayout.GestureRecognizers.Add(radioBtn);
                stackLayout.Children.Add(label);
                if (i % 3 == 0)
                {
                    mainGrid.Children.Add(stackLayout, 0, j);
                }
                else if (i % 3 == 1)
                {
                    mainGrid.Children.Add(stackLayout, 1, j);
                }
                else if (i % 3 == 2)
                {
                    mainGrid.Children.Add(stackLayout, 2, j);
                    j++;
                }
            }
            return mainGrid;
        }
        /// <summary>
        /// Toggles a row built by createCheckboxSubGroup and shows or hides the hidden sub-grid
        /// added straight after it. Rows whose parent is not a StackLayout, such as the sub-items
        /// inside that sub-grid, only flip their own image because isStackNull is set.
        /// </summary>
        void subCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {


                StackLayout layout = (StackLayout)sender;
                // Placeholder, so the variable is assigned even when the parent cast fails.
                // Nothing below uses it in that case.
                StackLayout parentlayout = new StackLayout();
                int index = 0;
                bool isStackNull = false;
                try
                {
                    parentlayout = (StackLayout)layout.Parent;
                    index = parentlayout.Children.IndexOf(layout);
                }
                catch (Exception)
                {
                    isStackNull = true;
                }

                // Any failure here, for example a row without an Image at index 0, is swallowed by
                // the outer catch and leaves the row unchanged.
                Image image = (Image)layout.Children[0];
                Label label = (Label)layout.Children[1];
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    if (!isStackNull)
                    {
                        // The sub-grid must be the sibling directly after the tapped row, which is
                        // how createCheckboxSubGroup adds it.
                        Grid grid = (Grid)parentlayout.Children[index + 1];
                        grid.IsVisible = true;
                    }

                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    if (!isStackNull)
                    {
                        Grid grid = (Grid)parentlayout.Children[index + 1];
                        grid.IsVisible = false;
                    }
                }
            }
            catch (Exception)
            {

            }

        }


        /// <summary>
        /// Radio handler for groups whose rows sit directly in a Grid tagged by ClassId. It finds
        /// the tapped row's position among the Grid's children and decides between clearing it and
        /// selecting it by the row's current image file. There is no try block, so a row of another
        /// shape throws from the handler.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout layout = (StackLayout)sender;
            Label label = (Label)layout.Children[1];
            Grid parentlayout = (Grid)layout.Parent;
            int index = parentlayout.Children.IndexOf(layout);
            Image image = (Image)layout.Children[0];
            // Tapping the selected radio again clears it, so a group can end with nothing
            // selected. That empty value is then skipped when saving.
            if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                // Only this clearing branch sets isCompleted; selecting an option in the branch
                // below leaves it as it was.
                isCompleted = "Completed";
                image.Source = "NU_radio_unchecked.png";
                if (parentlayout.ClassId.Equals("isBowel"))
                {
                    woundLayout.IsVisible = false;
                }
                else if (parentlayout.ClassId.Equals("WNLAbnormal"))
                {
                    StackLayout simpleLayout = (StackLayout)parentlayout.Parent;
                    // The abnormality-type block must directly follow the WNL/Abnormal group in
                    // the same StackLayout. createUI adds woundLocationLayout_middle1 right after
                    // gridReadingSpecific for this.
                    StackLayout there1 = (StackLayout)simpleLayout.Children[simpleLayout.Children.IndexOf(parentlayout) + 1];
                    there1.IsVisible = false;
                }
            }
            else
            {
                // Single-select: every child of the group must be a StackLayout with its Image at
                // index 0, or the cast here throws.
                for (int i = 0; i < parentlayout.Children.Count; i++)
                {
                    Image tickImg = (Image)(((StackLayout)parentlayout.Children[i]).Children[0]);
                    if (i == index)
                    {
                        tickImg.Source = "NU_checked_radio.png";
                        if (parentlayout.ClassId.Equals("isBowel"))
                        {
                            // Any other label in an "isBowel" group leaves woundLayout as it was.
                            if (label.Text == "Yes")
                            {
                                woundLayout.IsVisible = true;
                            }
                            else if (label.Text == "No")
                            {
                                woundLayout.IsVisible = false;
                            }
                        }
                        else if (parentlayout.ClassId.Equals("WNLAbnormal"))
                        {
                            StackLayout simpleLayout = (StackLayout)parentlayout.Parent;
                            StackLayout there1 = (StackLayout)simpleLayout.Children[simpleLayout.Children.IndexOf(parentlayout) + 1];
                            // Any choice other than "Abnormal" hides the abnormality-type block.
                            // The block's own selection stays, so it is still read on save.
                            if (label.Text == "Abnormal")
                            {
                                there1.IsVisible = true;
                            }
                            else
                            {
                                there1.IsVisible = false;
                            }

                        }

                    }
                    else
                    {
                        tickImg.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }
        /// <summary>
        /// Returns a StackLayout whose child 0 is the Grid of rows, carrying id as its ClassId, and
        /// whose child 1, when includeOthers is set, is a hidden "Other" entry. This is the nesting
        /// that the Grid pass of CheckBoxclicked_Tapped walks.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id, bool includeOthers)
        {
            try
            {
                // Outer wrapper; its Parent is what CheckBoxclicked_Tapped searches for the next
                // sibling block.
                StackLayout sl = new StackLayout();
                Grid mainGrid = new Grid();
                mainGrid.ClassId = id;
                mainGrid.ColumnSpacing = 15;
                int j = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    // Each item is "Label,Checked" or "Label,Unchecked". The label therefore
                    // cannot contain a comma. An item with no comma throws, and the method returns
                    // null.
                    string[] textArray = list[i].Split(',');
                    Label label = addElements.addLabels(textArray[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;

                    string imageText = "";
                    // Anything other than the exact word "Checked" starts unticked, for example
                    // "Unchecked" or "checked".
                    if (textArray[1].Equals("Checked"))
                    {
                        imageText = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        imageText = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image { Source = imageText, WidthRequest = 20, HeightRequest = 20 };
                    stackLayout.Children.Add(image);
                    stackLayout.GestureRecognizers.Add(radioBtn);
                    stackLayout.Children.Add(label);
                    // Each item adds one row and three star columns, so 5 items declare 5 rows and
                    // 15 columns, although they use only rows 0–1 and columns 0–2.
                    mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    // Items flow three to a row. For example, 5 items fill row 0 with items 0–2
                    // and row 1 with items 3–4.
                    if (i % 3 == 0)
                    {
                        mainGrid.Children.Add(stackLayout, 0, j);
                    }
                    else if (i % 3 == 1)
                    {
                        mainGrid.Children.Add(stackLayout, 1, j);
                    }
                    else
                    {
                        mainGrid.Children.Add(stackLayout, 2, j);
                        j++;
                    }
                }
                sl.Children.Add(mainGrid);
                if (includeOthers)
                {
                    // Each call with includeOthers replaces the shared otherLimitation field, so
                    // only the last group built keeps its entry there.
                    otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                    sl.Children.Add(otherLimitation);
                }
                return sl;
            }
            catch (Exception)
            {
                // Any exception, such as an item with no comma, returns null instead of a partly
                // built layout.
                return null;
            }

        }
        /// <summary>
        /// Builds rows stacked in a StackLayout with ClassId id, instead of a Grid. With isOther,
        /// rows use checkBoxclicked and are handled by the first, StackLayout, pass of
        /// CheckBoxclicked_Tapped. Otherwise rows use radioBtn, and each is followed by a hidden
        /// Grid of sub-items. subList is read only when addSubgroup is true.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list,List<string> subList, TapGestureRecognizer radioBtn, string id, bool addSubgroup,bool isOther)
        {
            try
            {
                
                StackLayout sl = new StackLayout();
                StackLayout mainGrid = new StackLayout();
                mainGrid.ClassId = id;
               
                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] textArray = list[i].Split(',');
                    Label label = addElements.addLabels(textArray[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    string imageText = "";
                    if (textArray[1].Equals("Checked"))
                    {
                        imageText = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        imageText = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image { Source = imageText, WidthRequest = 20, HeightRequest = 20 };
                    stackLayout.Children.Add(image);
                    // For "Other" groups, rows use the page's checkbox handler and get no
                    // sub-grid. Otherwise each row is followed by a hidden sub-grid that the tap
                    // handler reveals.
                    if (!isOther)
                    {
                        stackLayout.GestureRecognizers.Add(radioBtn);
                    }
                    else
                    {
                        stackLayout.GestureRecognizers.Add(checkBoxclicked);
                    }
                    stackLayout.Children.Add(label);
                    // A sub-grid is created for every row, but it is added to the layout only when
                    // isOther is false.
                    Grid grid = new Grid { IsVisible = false };
                    if (addSubgroup)
                    {
                        for (int j = 0; j < subList.Count; j++)
                        {
                            StackLayout sLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 0) };

                            string[] textArray1 = subList[j].Split(',');
                            Label label1 = addElements.addLabels(textArray1[0], "#000000", 10);
                            label1.VerticalTextAlignment = TextAlignment.Center;

                            string imageText1 = "";
                            if (textArray1[1].Equals("Checked"))
                            {
                                imageText1 = "NU_check_box_Checked.png";
                            }
                            else
                            {
                                imageText1 = "NU_check_box_Unchecked.png";
                            }
                            Image image1 = new Image { Source = imageText1, WidthRequest = 20, HeightRequest = 20 };
                            sLayout.Children.Add(image1);
                            // Sub-items carry the same recognizer as their parent row. In
                            // subCheckBoxclicked_Tapped their parent is this Grid, so only their
                            // own image toggles.
                            sLayout.GestureRecognizers.Add(radioBtn);
                            sLayout.Children.Add(label1);
                            // Sub-items are laid out in one row, one column each.
                            grid.Children.Add(sLayout, j, 0);
                        }
                    }

                    mainGrid.Children.Add(stackLayout);
                    if (!isOther)
                    {
                        // Placed right after its row, so index + 1 in subCheckBoxclicked_Tapped
                        // finds it.
                        mainGrid.Children.Add(grid);
                    }
                }
                sl.Children.Add(mainGrid);
                if (isOther)
                {
                    // Replaces the shared otherLimitation field, as createCheckboxGroup does with
                    // includeOthers.
                    otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                    sl.Children.Add(otherLimitation);
                }
                return sl;
            }
            catch (Exception)
            {
                return null;
            }

        }

        //**********************************************************************************************
        //                                SAVE PULSE DATA
        //**********************************************************************************************

        public async Task ServiceSaveData()
        {
            // The form is swapped for the spinner. Every exit path below, including the catch,
            // must put back the ScrollView around root.
            Content = indicator;

            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                // Request wrapper; exactly one AddDataPulse entry is added to its DataList before
                // posting.
                var dataJsonArray = new Req_Vitals_Pulse();

                var dataJson = new AddDataPulse();
                // clientIndex must be in range for Date_Shifts.careClientuuid, or this throws into
                // the outer catch.
                dataJson.CareClientUuid = Date_Shifts.careClientuuid[clientIndex];
                // "nurseId" must already be in Application.Current.Properties, or the lookup
                // throws.
                dataJson.NurseUuid = Application.Current.Properties["nurseId"].ToString();
                // Inner try: an exception from any read in this block skips the rest of the block,
                // and the reads after it still run.
                try
                {
                    if (!string.IsNullOrWhiteSpace(mmBP.Text))
                    {
                        dataJson.CurrentPulseReading = mmBP.Text;
                    }
                    else
                    {
                        dataJson.CurrentPulseReading = "";
                    }
                    if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                    {
                        dataJson.Notes = otherNotes.Text;
                    }

                    // These unconditional assignments run after the checks above and replace their
                    // results. The entry and editor Text go out as they are.
                    dataJson.CurrentPulseReading = mmBP.Text;
                    dataJson.Notes = otherNotes.Text;
                    // The upper limit ("Pulse >") is sent in the Sys field and the lower limit
                    // ("Pulse <") in the Dia field. ServiceCallGetData reads them back with the
                    // same mapping.
                    dataJson.CreateAlertWhenPulseSys = highPulse.Text;
                    dataJson.CreateAlertWhenPulseDia = lowPulse.Text;
                    // A missing picker selection throws on ToString and is ignored here. The try
                    // blocks after the radio reads set the final picker values.
                    try
                    {
                        dataJson.FirstCorrespondingDxForPulse = dxPicker1.SelectedItem.ToString();
                    }
                    catch (Exception)
                    {

                    }
                    
                        try
                        {
                            dataJson.SecondCorrespondingDxForPulse = dxPicker2.SelectedItem.ToString();
                        }
                        catch (Exception)
                        {

                        }
                    
                    

                }
                catch (Exception)
                {

                }
                
                
                // Each awaited read returns the chosen option's value for one grid built in
                // createUI. A blank result leaves the matching request property unset rather than
                // sending an empty string.
                strAbnormalWNL = await radioGroup.GetSelectedValue(gridReadingSpecific);
                strClientLevel = await radioGroup.GetSelectedValue(gridClientSitting);
                strArms = await radioGroup.GetSelectedValue(gridArms);
                // This value also decides below whether the request is posted at all.
                strPulseMonitor = await radioGroup.GetSelectedValue(girdBloodMonitoring);
                strSplitShifts = await radioGroup.GetSelectedValue(gridSplitShift);
                strAbnormalType = await radioGroup.GetSelectedValue(gridAbnormalType);
                

                if (!string.IsNullOrWhiteSpace(strAbnormalWNL))
                {
                    dataJson.Situation = strAbnormalWNL;
                }
                if(!string.IsNullOrWhiteSpace(strClientLevel))
                {
                    dataJson.Positions = strClientLevel;
                }
                if (!string.IsNullOrWhiteSpace(strArms))
                {
                    dataJson.Location = strArms;
                }
                if (!string.IsNullOrWhiteSpace(strPulseMonitor))
                {
                    dataJson.PulseMonitoringSchedule = strPulseMonitor;
                }
                if(!string.IsNullOrWhiteSpace(strSplitShifts))
                {
                    dataJson.SplitShiftMonitoring = strSplitShifts;
                }
                if (!string.IsNullOrWhiteSpace(strAbnormalType))
                {
                    dataJson.AbnoramlType = strAbnormalType;
                }
                // With no picker selection, SelectedItem is null and ToString throws. The catch
                // then sends an empty string instead.
                try
                {
                    dataJson.FirstCorrespondingDxForPulse = dxPicker1.SelectedItem.ToString();
                }
                catch (Exception)
                {
                    dataJson.FirstCorrespondingDxForPulse = "";
                }
                
                try
                {
                    dataJson.SecondCorrespondingDxForPulse = dxPicker2.SelectedItem.ToString();
                }
                catch (Exception)
                {
                    dataJson.SecondCorrespondingDxForPulse = "";
                }
                
                // Sent with the same appointment id used by the load request and by the
                // checked-tab record.
                dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];
                // Empty when Refused is unticked; otherwise it is the ticked label text.
                dataJson.RefusedForCurrentPulseReading = strRefused;
                dataJson.NoCorrespondingDxForPulse = strNoDX;
                // Values kept current by the two CheckedChanged handlers.
                dataJson.alertMe = boolAlertMe;
                dataJson.alertFamily = boolAlertFamily;
                // A blank reason leaves refusedReason at its default instead of sending
                // whitespace.
                if (!string.IsNullOrWhiteSpace(entry_Refused.Text))
                {
                    dataJson.refusedReason = entry_Refused.Text;
                }
                dataJsonArray.DataList.Add(dataJson);
                // The monitoring schedule is the only required field. Without it nothing is
                // posted, and the spinner is replaced by the form again.
                if (!string.IsNullOrWhiteSpace(strPulseMonitor))
                {
                    // A new HttpClient is created for this request and disposed when the using
                    // block ends.
                    using (var client = new HttpClient())
                    {
                        const string contentType = "application/json";
                        var urlAddress = "";


                        urlAddress = "https://api.vitalscare.example/WebServices-0.0.1-SNAPSHOT/api/VitalWS/addcareClientPulseInformation";
                        // Serializes the whole wrapper with Newtonsoft.Json and posts it as a
                        // UTF-8 application/json body.
                        var response = await client.PostAsync(urlAddress, new StringContent(JsonConvert.SerializeObject(dataJsonArray), Encoding.UTF8, contentType));


                        // A non-success HTTP status throws here and lands in the outer catch. That
                        // catch restores the form and logs the exception, with no alert to the
                        // user.
                        response.EnsureSuccessStatusCode();

                        // responseCode is compared as a string. A reply without it makes Equals
                        // below throw into the outer catch, after the form has been restored.
                        var DeserializeResponse = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());
                        var responseCode = DeserializeResponse.responseCode;


                        // The form is restored before the alert, so the alert appears over the
                        // form rather than over the spinner.
                        indicator.IsVisible = false;
                        indicator.IsRunning = false;
                        Content = new ScrollView { Content = root };

                        Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS VitalWS/addcareClientPulseInformation", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Code", DeserializeResponse.responseCode }, { "Response Message", DeserializeResponse.responseMessage } });

                        // "102" is the service's success code. Any other code leaves the page open
                        // with a message, and no tab bookkeeping is done.
                        if (responseCode.Equals("102"))
                        {
                            await DisplayAlert("Message", "Data added successfully.", "Ok");
                            // Bumps the vitals counters and records the "Vitals_Pulse" tab as
                            // done, both in memory and in the local DB. A failure here is
                            // swallowed, so the page still closes.
                            try
                            {
                                // Both counters are static and grow by one on each successful
                                // save, so saving the pulse twice counts twice.
                                Recurring_Assessments.HomePages.Examination_Home.vitalsCount++;
                                AssessmentsView.SkilledVitalsCount++;
                                CheckTabsModel checkTabsModel = new CheckTabsModel();
                                AddCheckTabs addCheckTabs = new AddCheckTabs();
                                addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                                addCheckTabs.isTabChecked = true;
                                addCheckTabs.tabName = "Vitals_Pulse";
                                addCheckTabs.noOfexam_Vitals = Recurring_Assessments.HomePages.Examination_Home.vitalsCount;
                                checkTabsModel.DataList.Add(addCheckTabs);
                                // AllTabsList keeps growing across saves, and the whole list is
                                // stored with this table row.
                                AssessmentsView.AllTabsList.Add(addCheckTabs);
                                CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table { TabName = "Vitals_Pulse", AppointmentId = Date_Shifts.strAppointmentId[clientIndex], IsTabChecked = true, ListCheckedTabs = AssessmentsView.AllTabsList };
                                await dBConnection.AddCheckedTabs(checkedTabs_Table);
                            }
                            catch (Exception)
                            {
                            }
                            
                            // Runs after the success alert is dismissed and whether or not the tab
                            // bookkeeping succeeded.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            // Every code other than "102" gets this same message.
                            await DisplayAlert("Message", "Data not found", "Ok");
                        }
                    }
                }
                else
                {
                    // The alert is awaited before the form is restored, so the spinner stays
                    // behind the alert until it is dismissed.
                    await DisplayAlert("Alert", "Please select a monitoring schedule", "Ok");
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };

                }
            }
            catch (Exception x)
            {
                // Also reached when "nurseId" is missing or clientIndex is out of range, because
                // those lookups sit inside the outer try.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception of WS VitalWS/addcareClientPulseInformation", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception ", x.StackTrace }, { "Exception Message", x.Message } });

            }
        }

        public async Task ServiceCallGetData()
        {

            // Shows the spinner while the stored values are fetched; root is still empty at this
            // point.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
            // A new HttpClient is used for this one request and disposed afterwards.
            using (var client = new HttpClient())
            {
                const string contentType = "application/json";
                var json = new JObject();
                // The request body carries the client, nurse and appointment ids. The save request
                // sends the same three values in its DataList entry.
                json.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                json.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);

                var urlAddress = "";


                urlAddress = "https://api.vitalscare.example/WebServices-0.0.1-SNAPSHOT/api/VitalWS/getcareClientPulseInformation";
                // Posts the JObject as UTF-8 JSON; the ids here must match those sent by
                // ServiceSaveData for the stored record to be found.
                var response = await client.PostAsync(urlAddress, new StringContent(json.ToString(), Encoding.UTF8, contentType));

                // A non-success status goes to the catch, which still builds an empty form.
                response.EnsureSuccessStatusCode();

                // The reply carries responseCode, responseMessage and a list of saved pulse
                // records.
                var DeserializeResponse = JsonConvert.DeserializeObject<Response_Vitals_Pulse>(await response.Content.ReadAsStringAsync());
                var responseCode = DeserializeResponse.responseCode;
                
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // Restores a ScrollView around root before createUI has added any rows; createUI
                // sets Content again when it finishes.
                Content = new ScrollView { Content = root };
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS VitalWS/getcareClientPulseInformation", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Code", DeserializeResponse.responseCode }, { "Response Message", DeserializeResponse.responseMessage } });
                List<string> checkBoxSpeech = new List<string>();
                // Only code "102" copies values. With any other code, the form is built from
                // whatever the fields hold, which is their initial empty values on a fresh page.
                if (responseCode.Equals("102"))
                {
                    // A null list throws in the loop below and lands in the catch, which still
                    // builds the form.
                    checkBoxSpeech.Clear();
                    // When the list has several entries, plain assignments take the last entry's
                    // value. Guarded fields keep the last non-blank value, so they can mix
                    // entries.
                    foreach (VitalsPulseList obj in  DeserializeResponse.list)
                    {
                        if(!string.IsNullOrWhiteSpace(obj.refusedForCurrentPulseReading))
                        {
                            strRefused = obj.refusedForCurrentPulseReading;
                        }

                        // Unguarded: a null value from the service replaces the field. createUI
                        // tests these fields with IsNullOrWhiteSpace, so null reads as no
                        // selection.
                        strAbnormalWNL = obj.situation;
                        strAbnormalType = obj.abnoramlType;
                        strPulseMonitor = obj.pulseMonitoringSchedule;
                        strSplitShifts = obj.splitShiftMonitoring;
                        strNoDX = obj.noCorrespondingDxForPulse;
                        strArms = obj.location;
                        strClientLevel = obj.positions;
                        if (!string.IsNullOrWhiteSpace(obj.notes))
                        {
                            strNotes = obj.notes;
                        }

                        if (!string.IsNullOrWhiteSpace(obj.currentPulseReading))
                        {
                            // The current reading is kept in the Dia-named field. createUI puts it
                            // into mmBP.
                            strPulseReadingDia = obj.currentPulseReading;
                        }

                        if (!string.IsNullOrWhiteSpace(obj.createAlertWhenPulseDia))
                        {
                            strLowerDis = obj.createAlertWhenPulseDia;
                        }
                        if (!string.IsNullOrWhiteSpace(obj.createAlertWhenPulseSys))
                        {
                            strUpperSys = obj.createAlertWhenPulseSys;
                        }
                        if (!string.IsNullOrWhiteSpace(obj.firstCorrespondingDxForPulse))
                        {
                            strFirstDX = obj.firstCorrespondingDxForPulse;
                        }
                        if (!string.IsNullOrWhiteSpace(obj.secondCorrespondingDxForPulse))
                        {
                            strSecondDX = obj.secondCorrespondingDxForPulse;
                        }

                        // Plain bools, so the last record's flags win, even when they are false.
                        boolAlertMe = obj.alertMe;
                        boolAlertFamily = obj.alertFamily;
                        if (!string.IsNullOrWhiteSpace(obj.refusedReason))
                        {
                            strRefusedReason = obj.refusedReason;
                        }
                    }

                }
                // The form is built whatever the response code, using the default empty values
                // when nothing came back.
                createUI(checkBoxSpeech);
                // createUI is async void and returns at its first await, the diagnosis lookup, so
                // this starts while the rest of createUI is still pending. The pickers are page
                // fields, so filling them does not wait for that rest.
                await SetPickersData();
            }
            }
            catch (Exception x)
            {
                // The catch repeats the success path's steps: restore the form container, build
                // the form from current field values and fill the pickers.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                createUI(new List<string>());
                await SetPickersData();
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception of WS VitalWS/getcareClientPulseInformation", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception ", x.StackTrace }, { "Exception Message", x.Message } });
            }
        }



        /// <summary>
        /// async void: the caller cannot await it. The part after the diagnosis lookup runs later,
        /// while SetPickersData may already be running. Rows go into root one at a time, and each
        /// gets a RowDefinition before index moves on.
        /// </summary>
        private async void createUI(List<string> checkBoxSpeech)
        {
            // First block: listFourth holds the current-reading block in row 0 and the alert-limit
            // block in row 1. Only row 0 gets an explicit RowDefinition.
            StackLayout layoutFourth = new StackLayout();
            Grid listFourth = new Grid { ColumnSpacing = 5 };
            listFourth.Margin = new Thickness(0, 15, 0, 0);
            listFourth.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            listFourth.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            //CurrentPulseReading 
            Label label = addElements.addLabels("Current Pulse Reading", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            StackLayout stackLayout = new StackLayout { Margin = new Thickness(10, 0, 0, 0) };
            stackLayout.Orientation = StackOrientation.Horizontal;

            // The saved current reading, held in strPulseReadingDia, becomes the entry's starting
            // text.
            mmBP = new Entry() { Placeholder = "bpm", HorizontalOptions = LayoutOptions.FillAndExpand, Text = strPulseReadingDia };
            stackLayout.Children.Add(mmBP);
            // list is reused for each group below, so it is cleared before each group's options
            // are added.
            list.Clear();
            StackLayout stackLayout1 = new StackLayout { Orientation = StackOrientation.Horizontal };
            entry_Refused = new Entry { Placeholder = "Enter reason", Margin = new Thickness(10, 0, 0, 0),Text = strRefusedReason, HorizontalOptions = LayoutOptions.FillAndExpand };
            // Only the exact value "Refused" restores the ticked state. Any other stored value
            // shows unticked, and the reason text is cleared.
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
            
            
            
            // The Refused box is built by the AddElements helper with the page's checkBoxclicked
            // handler and the id "refused", which the handler compares against the group's
            // ClassId.
            Layout<View> value1 = addElements.createCheckboxGroup(list, checkBoxclicked, "refused");
            value1.VerticalOptions = LayoutOptions.Center;
            value1.HorizontalOptions = LayoutOptions.Center;
            stackLayout1.Children.Add(value1);
            stackLayout1.Children.Add(entry_Refused);

            layoutFourth.Children.Add(label);
            layoutFourth.Children.Add(stackLayout);
            layoutFourth.Children.Add(stackLayout1);
            layoutFourth.Margin = new Thickness(10, 0, 0, 0);
            listFourth.Children.Add(layoutFourth, 0, 0);

            //Alert Stack

            layoutFourth = new StackLayout();
            
            layoutFourth.Margin = new Thickness(10, 0, 0, 0);
            label = addElements.addLabels("Create Alert When", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            layoutFourth.Children.Add(label);
            stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal,Margin=new Thickness(10,0,0,10) };
            label = addElements.addLabels("Pulse   >   ", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            stackLayout.Children.Add(label);

            // The upper limit, sent on save as CreateAlertWhenPulseSys.
            highPulse = new Entry { Placeholder = "bpm",Text=strUpperSys, HorizontalOptions = LayoutOptions.FillAndExpand };
            stackLayout.Children.Add(highPulse);

            layoutFourth.Children.Add(stackLayout);
            stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 10) };
            label = addElements.addLabels("Pulse   <   ", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            stackLayout.Children.Add(label);
            // The lower limit, sent on save as CreateAlertWhenPulseDia.
            lowPulse = new Entry { Placeholder = "bpm" , HorizontalOptions = LayoutOptions.FillAndExpand,Text= strLowerDis };
            stackLayout.Children.Add(lowPulse);

            layoutFourth.Children.Add(stackLayout);
            listFourth.Children.Add(layoutFourth, 0, 1);
            // root now gets its first row, at index 0 on a fresh page.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(listFourth, 0, index);
            index = index + 1;

            stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal,Margin = new Thickness(10, 0, 0, 0), BackgroundColor =Color.White };
            label = addElements.addLabels("Alert Me", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            label.VerticalOptions = LayoutOptions.Center;
            stackLayout.Children.Add(label);
            // IsChecked is set before the handler is attached, so seeding the box from the loaded
            // value does not run CheckBoxAlertMe_CheckedChanged.
            CheckBox checkAlertMe = new CheckBox { Visual = VisualMarker.Material, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, Color = Color.Black, IsChecked = boolAlertMe };
            checkAlertMe.CheckedChanged += CheckBoxAlertMe_CheckedChanged;
            stackLayout.Children.Add(checkAlertMe);
            label = addElements.addLabels("Alert Family", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            label.VerticalOptions = LayoutOptions.Center;
            stackLayout.Children.Add(label);
            // Same order as the Alert Me box: seeded first, then wired.
            CheckBox checkAlertFamily = new CheckBox { Visual = VisualMarker.Material, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, Color = Color.Black, IsChecked = boolAlertFamily };
            checkAlertFamily.CheckedChanged += CheckBoxAlertFamily_CheckedChanged;
            stackLayout.Children.Add(checkAlertFamily);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stackLayout, 0, index);
            index = index + 1;
            //Pulse Alert Action
            label = addElements.addLabels("Past Alerts", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.TextDecorations = TextDecorations.Underline;
            label.FontAttributes = FontAttributes.Italic;
            label.Margin = new Thickness(10, 0, 10, 10);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;
            TapGestureRecognizer tapGestureNotes = new TapGestureRecognizer();
            tapGestureNotes.Tapped += TapGestureAlertsChanges_Tapped;
            label.GestureRecognizers.Add(tapGestureNotes);

            list.Clear();
            //Reading Specifics
            list.Add("WNL");
            list.Add("Abnormal");
            label = addElements.addLabels("Reading Specifics", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            // Holds at most one saved option, to preselect in the next radio group; it is cleared
            // and refilled for each group.
            List<string> value = new List<string>();
            if (!string.IsNullOrWhiteSpace(strAbnormalWNL))
            {
                value.Add(strAbnormalWNL);
            }
            // ClassId "WNLAbnormal" is what makes TappedRadio_Tapped show or hide the
            // abnormality-type block.
            gridReadingSpecific = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "WNLAbnormal");
            gridReadingSpecific.Margin = new Thickness(10, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;

            Grid row1Grid = new Grid { ColumnSpacing = 10 };
            row1Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            row1Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            row1Grid.Margin = new Thickness(0, 15, 0, 0);
            list.Clear();
            list.Add("Low");
            list.Add("High");
            StackLayout layout1 = new StackLayout();
            layout1.Children.Add(gridReadingSpecific);
            // Must stay the next sibling of gridReadingSpecific inside layout1, because
            // TappedRadio_Tapped finds it by index + 1. It starts hidden even when a saved value
            // is "Abnormal".
            StackLayout woundLocationLayout_middle1 = new StackLayout { IsVisible = false, Margin = new Thickness(10, 0, 0, 10) };
            layout1.Children.Add(woundLocationLayout_middle1);
            label = addElements.addLabels("Select Abnormality Type", "#000000", 10);
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strAbnormalType))
            {
                value.Add(strAbnormalType);
            }
            // ClassId "abnormalType" matches no branch in TappedRadio_Tapped, so this group is
            // plain single-select.
            gridAbnormalType = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "abnormalType");
            woundLocationLayout_middle1.Children.Add(label);
            woundLocationLayout_middle1.Children.Add(gridAbnormalType);

            row1Grid.Children.Add(layout1, 0, 0);

            list.Clear();
            list.Add("Client Sitting");
            list.Add("Client Standing");
            list.Add("Client Lying Down");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strClientLevel))
            {
                value.Add(strClientLevel);
            }
            // Shares the ClassId "assistLevel1" with gridSplitShift. Selection is per Grid
            // instance, and no handler branch uses this id, so the two groups stay independent.
            gridClientSitting = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "assistLevel1");
            row1Grid.Children.Add(gridClientSitting, 1, 0);
            gridClientSitting.Margin = new Thickness(10, 0, 0, 10);
            list.Clear();
            list.Add("Right Arm");
            list.Add("Left Arm");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strArms))
            {
                value.Add(strArms);
            }
            gridArms = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "armsLevel");
            gridArms.Margin = new Thickness(10, 0, 0, 10);
            row1Grid.Children.Add(gridArms, 2, 0);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(row1Grid, 0, index);
            index = index + 1;

            row1Grid = new Grid { ColumnSpacing = 10 };
            row1Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            row1Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            row1Grid.Margin = new Thickness(0, 15, 0, 0);

            StackLayout woundLocationLayout_middle = new StackLayout();
            label = addElements.addLabels("Pulse Monitoring Schedule", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Daily");
            list.Add("Weekly");
            list.Add("Waived/PRN");
            list.Add("Waived/Refused");
            list.Add("Not Required");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strPulseMonitor))
            {
                value.Add(strPulseMonitor);
            }
            // The monitoring schedule read from this group is the field ServiceSaveData requires
            // before posting.
            girdBloodMonitoring = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "assistLevel");
            girdBloodMonitoring.Margin = new Thickness(10, 0, 0, 10);
            woundLocationLayout_middle.Children.Add(label);
            woundLocationLayout_middle.Children.Add(girdBloodMonitoring);
            row1Grid.Children.Add(woundLocationLayout_middle, 0, 0);
            label = addElements.addLabels("Split Shift Monitoring", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            woundLocationLayout_middle = new StackLayout();
            woundLocationLayout_middle.Children.Add(label);
            list.Clear();
            list.Add("AM");
            list.Add("PM");
            list.Add("All Shifts");
            list.Add("Waived");
            list.Add("Not Required");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strSplitShifts))
            {
                value.Add(strSplitShifts);
            }
            gridSplitShift = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "assistLevel1");
            gridSplitShift.Margin = new Thickness(10, 0, 0, 10);
            woundLocationLayout_middle.Children.Add(gridSplitShift);
            row1Grid.Children.Add(woundLocationLayout_middle, 1, 0);


            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(row1Grid, 0, index);
            index = index + 1;

            row1Grid = new Grid { ColumnSpacing = 10 };
            row1Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row1Grid.Margin = new Thickness(0, 15, 0, 0);

            woundLocationLayout_middle = new StackLayout();
            list.Clear();
            // Any non-blank saved value ticks the box and hides the pickers below it.
            if (!string.IsNullOrWhiteSpace(strNoDX))
            {
                list.Add("No corresponding Diagnosis for Pulse,Checked");
            }
            else
            {
                list.Add("No corresponding Diagnosis for Pulse,Unchecked");
            }
            // Uses this page's own createCheckboxGroup, so the row sits in a Grid and taps take
            // the Grid pass of CheckBoxclicked_Tapped.
            Layout<View> valueNoDX = createCheckboxGroup(list, checkBoxclicked, "noDX", false);
            woundLocationLayout_middle.Children.Add(valueNoDX);
            StackLayout layoutMain1 = new StackLayout { Margin = new Thickness(10, 0, 0, 10) };
            // Must match the tick state above, so the pickers show only while the box is unticked.
            if (!string.IsNullOrWhiteSpace(strNoDX))
            {
                layoutMain1.IsVisible = false;
            }
            else
            {
                layoutMain1.IsVisible = true;
            }
            label = addElements.addLabels("1st corresponding Diagnosis for Pulse", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            layoutMain1.Children.Add(label);
            // The page-level pickers are placed here, so items set by SetPickersData show in this
            // block.
            layoutMain1.Children.Add(dxPicker1);
            label = addElements.addLabels("2nd corresponding Diagnosis for Pulse", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            layoutMain1.Children.Add(label);
            layoutMain1.Children.Add(dxPicker2);
            woundLocationLayout_middle.Children.Add(layoutMain1);

            row1Grid.Children.Add(woundLocationLayout_middle, 0, 0);


            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(row1Grid, 0, index);
            index = index + 1;
            List<string> pickerList = new List<string>();
            
            // A failed lookup (the load's catch also builds this form) counts as no diagnoses.
            List<string> dxList = new List<string>();
            try { dxList = await new GetClientsData().GetDiagnosisName(clientIndex); } catch (Exception) { }
            // With no diagnoses for the client, both the "no diagnosis" checkbox and the pickers
            // are hidden.
            if(dxList.Count<=0)
            {
                valueNoDX.IsVisible = false;
                layoutMain1.IsVisible = false;
            }
            Frame frame = new Frame { CornerRadius = 0 };
            frame.BorderColor = Color.White;
            frame.Margin = new Thickness(10, 0, 10, 5);
            // Starts with the last non-blank saved notes.
            otherNotes = new Editor
            {
                Text=strNotes
            };

            label = addElements.addLabels("Notes", "#000000", 8);
            label.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;
            frame.Content = otherNotes;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(frame, 0, index);
            index = index + 1;
            // Link-style label that opens ViewPastNotes for this client with the "Pulse" section
            // name.
            label = addElements.addLabels("View Past Notes", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.TextDecorations = TextDecorations.Underline;
            label.FontAttributes = FontAttributes.Italic;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(label, 0, index);
            index = index + 1;
            TapGestureRecognizer tapGestureNotes1 = new TapGestureRecognizer();
            tapGestureNotes1.Tapped += TapGestureNotes_Tapped;
            label.GestureRecognizers.Add(tapGestureNotes1);
            // Save is the last row; its click runs ServiceSaveData.
            Button addbtn = addElements.addButtons("Save", "#000000", 20);
            addbtn.BackgroundColor = Color.FromHex("#FF5A09");
            addbtn.FontAttributes = FontAttributes.Bold;
            addbtn.Clicked += Addbtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(addbtn, 0, index);
            index = index + 1;
            // Wraps root in a new ScrollView once every row has been added.
            Content = new ScrollView { Content = root };
            
        }
        /// <summary>
        /// PushAsync is not awaited, so this catch sees only exceptions raised before it returns,
        /// such as from the ViewPastNotes constructor.
        /// </summary>
        private void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new ViewPastNotes(clientIndex, "Pulse"));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Keeps the field in step with the box. The field is read when saving.
        /// </summary>
        private void CheckBoxAlertMe_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                // e.Value is the new checked state after the change.
                var isChecked = e.Value;
                boolAlertMe = e.Value;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Mirror of the Alert Me handler for the family flag.
        /// </summary>
        private void CheckBoxAlertFamily_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                var isChecked = e.Value;
                boolAlertFamily = e.Value;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ServiceSaveData is not awaited, so this catch sees only a synchronous start failure.
        /// Errors after that are handled inside the method.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                ServiceSaveData();
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Fills both diagnosis pickers from one lookup and reselects the stored names. Any
        /// failure, including in the lookup, is swallowed and leaves the pickers as they were.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {

                List<string> dxList1 = new List<string>();
                GetClientsData getClientsData = new GetClientsData();

                // The same list instance becomes the ItemsSource of both pickers.
                dxList1 = await getClientsData.GetDiagnosisName(clientIndex);
                    dxPicker1.ItemsSource = dxList1;
                
                
                    dxPicker2.ItemsSource = dxList1;
                
                
                // Reselects the saved diagnoses by their text, so they only show if the same names
                // come back in the list.
                if (!string.IsNullOrWhiteSpace(strFirstDX))
                {
                    dxPicker1.SelectedItem = strFirstDX;
                }
                if (!string.IsNullOrWhiteSpace(strSecondDX))
                {
                    dxPicker2.SelectedItem = strSecondDX;
                }
                

            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Opens the past pulse alerts page for this client.
        /// </summary>
        private void TapGestureAlertsChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Opens the past pulse alerts for this client. A failure is logged to analytics
                // instead of being thrown.
                Navigation.PushAsync(new PastVitalAlerts.Past_PulseAlerts(clientIndex));
            }
            catch (Exception a)
            {
                // Only exceptions raised before PushAsync returns its task reach here, such as
                // from the Past_PulseAlerts constructor; the log entry names this handler.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception ", a.StackTrace }, { "Exception Message ", a.Message }, { "Exception Class", "Pulse/TapGestureAlertsChanges_Tapped" } });
            }
        }
    }
}
