/*
 * Loads a care client's earlier weight record from a web service, builds an editable form for it
 * in code, and posts the edited values back. The constructor starts ServiceCallGetData, which
 * copies the response into the page's string and bool fields and only then calls createUI and
 * SetPickersData, because both read those fields to seed the controls. While the user edits, the
 * tap and checked handlers write back into the same fields (strRefused, strNoDX, boolAlertMe,
 * boolAlertFamily). Save runs ServiceSaveData, which reads the controls and fields into one JSON
 * payload. On the code "102" it records the Vitals_Weight tab as done in memory and in the local
 * database, then leaves the page.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Utils;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Models.Request_Model;
using QualaVio.Models;
using QualaVio.Views.Home;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Add_Weight : ContentPage
    {
        #region widgetsClasses
        /// <summary>
        /// Seeded from the loaded alertMe/alertFamily values, used as the checkboxes' initial
        /// state, updated by their CheckedChanged handlers and sent as-is in the save payload.
        /// </summary>
        bool boolAlertMe, boolAlertFamily;
        /// <summary>
        /// Reason box beside the refused checkbox. It is visible only while refused is checked, and
        /// its text is sent as refusedReason when not blank.
        /// </summary>
        Entry entry_Refused;
        /// <summary>
        /// strNoDX holds the no-diagnosis checkbox label while that box is checked and is empty
        /// otherwise; a non-blank value hides the diagnosis pickers. strFirstDX and strSecondDX
        /// preselect the two pickers after their items are filled.
        /// </summary>
        string strNoDX = "", strSecondDX = "", strFirstDX = "";
        /// <summary>
        /// One recognizer serves both radio groups; TappedRadio_Tapped works out which group was
        /// tapped from the sender's parent grid.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        /// <summary>
        /// The two diagnosis pickers are created with the page, so SetPickersData can fill them
        /// whether or not createUI has placed them yet.
        /// </summary>
        Picker dxListPicker = new Picker(), dxPicker1 = new Picker { Title = "Select" }, dxPicker2 = new Picker { Title = "Select" };
        /// <summary>
        /// Block holding both diagnosis pickers and their labels; the noDX checkbox and an empty
        /// diagnosis list hide it.
        /// </summary>
        StackLayout stackDxLayout;

        /// <summary>
        /// Single-column grid that receives every form section as its own Auto row. It is kept as a
        /// field so the form can be restored by wrapping it in a new ScrollView after the spinner
        /// has replaced the page content.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5), VerticalOptions = LayoutOptions.Fill };
        DBConnection dBConnection;
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// Swapped in as the whole page Content while loading or saving, which also takes the form
        /// and its Save button off screen until the form is restored.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        AddElements addElements = new AddElements();
        Entry entryWeight, entryWLess, entryWGrater;
        /// <summary>
        /// Values loaded from the server, used only as the initial text of the matching entries;
        /// saving reads the entries themselves.
        /// </summary>
        string strRefused = "", strWless = "", strWGrater = "", strWeight = "";
        /// <summary>
        /// Items use the "Label,Checked" or "Label,Unchecked" form that createCheckboxGroup takes.
        /// </summary>
        List<string> listRefused;
        /// <summary>
        /// Shared by the refused and noDX checkbox groups; CheckBoxclicked_Tapped tells them apart
        /// by the group's ClassId.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// index is the next free row of root; every section adds a row definition, places its view
        /// at index and increments it. clientIndex selects this client's entry in the Date_Shifts
        /// arrays.
        /// </summary>
        int index = 0, clientIndex;
        Editor otherNotes;
        string strNotes = "", strRefusedReason = "";
        Grid gridMonitoring, gridShiftStatus;
        string strMonitoring = "", strShift = "";
        #endregion widgetsClasses
        #region Constructor
        /// <summary>
        /// The load is started without awaiting, so the constructor returns while the request runs
        /// and the spinner is showing. The checkbox handler is subscribed after the call, but the
        /// recognizer object itself is what gets handed to the checkbox groups, so the subscription
        /// takes effect even if the form was built first.
        /// </summary>
        public Add_Weight(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            Segment.Analytics.Client.Screen(Utils.Settings.MobilePhone, "Weight Screen",
                   new Segment.Model.Properties()
                       .Add("type", "QualaVio App"));
            dBConnection = DBConnection.DefaultManager;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            // Everything up to the first await inside runs here, including setting the spinner as
            // Content; the form is built when the load completes or fails.
            ServiceCallGetData();
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
        }

        /// <summary>
        /// Builds the whole form from the loaded fields, section by section, as rows of root, and
        /// sets Content only at the end. It is async void and awaits the diagnosis lookup partway
        /// through, so callers continue before the form is on screen.
        /// </summary>
        async void createUI()
        {
            try
            {
                StackLayout mainLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(10),
                    VerticalOptions = LayoutOptions.Fill
                };

                Label label = addElements.addLabels("Weight", "#000000", 10);

                label.FontSize = label.FontSize + 3;
                label.FontAttributes = FontAttributes.Bold;
                mainLayout.Children.Add(label);

                //WNL

                StackLayout layoutNormalWNL = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                };

                // Seeded with strWeight; saving reads this entry's current Text, not strWeight.
                entryWeight = new Entry
                {
                    Placeholder = "Weight",
                    Text = strWeight,
                    Keyboard = Keyboard.Numeric,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                layoutNormalWNL.Children.Add(entryWeight);

                label = addElements.addLabels("lb", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;

                layoutNormalWNL.Children.Add(label);
                mainLayout.Children.Add(layoutNormalWNL);

                //WNL

                //Previous Field


                listRefused = new List<string>();

                StackLayout stackRefused = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                };
                entry_Refused = new Entry { Placeholder = "Enter reason", Margin = new Thickness(10, 0, 10, 0), Text = strRefusedReason, HorizontalOptions = LayoutOptions.FillAndExpand };
                // Only the exact value "Refused" starts the box checked with the reason showing.
                // Any other value, including empty, starts it unchecked and blanks the reason,
                // even if a refusedReason was loaded. For example, refused "Refused" with reason
                // "ill" gives ["Refused,Checked"] and a visible entry reading "ill".
                if (strRefused.Equals("Refused"))
                {
                    listRefused.Add("Refused,Checked");
                    entry_Refused.IsVisible = true;
                }
                else
                {
                    listRefused.Add("Refused,Unchecked");
                    entry_Refused.IsVisible = false;
                    entry_Refused.Text = "";
                }

                // The click handler treats every group whose ClassId is not "noDX" as the refused
                // group, so this ClassId only has to differ from "noDX".
                StackLayout stackRefusedCheckbox = addElements.createCheckboxGroup(listRefused, checkBoxclicked, "refused");
                stackRefusedCheckbox.VerticalOptions = LayoutOptions.Center;
                stackRefusedCheckbox.HorizontalOptions = LayoutOptions.Center;

                stackRefused.Children.Add(stackRefusedCheckbox);
                stackRefused.Children.Add(entry_Refused);
                mainLayout.Children.Add(stackRefused);


                //Previous Field

                //Weight Greater
                label = addElements.addLabels("Create Alert When", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;
                mainLayout.Children.Add(label);
                StackLayout stackWGreater = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                };

                // Upper alert threshold; its text is sent as createAlertAtWeightGreaterThan.
                label = addElements.addLabels("Weight >   ", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;

                stackWGreater.Children.Add(label);
                entryWGrater = new Entry
                {
                    Placeholder = "Weight",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = strWGrater,
                    Keyboard = Keyboard.Numeric,
                };

                stackWGreater.Children.Add(entryWGrater);

                label = addElements.addLabels("lb", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;

                stackWGreater.Children.Add(label);
                mainLayout.Children.Add(stackWGreater);
                //Weight Greater

                //Weight less
                StackLayout stackWLess = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                };

                // Lower alert threshold; its text is sent as createAlertAtWeightLessThan.
                label = addElements.addLabels("Weight <   ", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;

                stackWLess.Children.Add(label);
                entryWLess = new Entry
                {
                    Placeholder = "Weight",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = strWless,
                    Keyboard = Keyboard.Numeric,
                };

                stackWLess.Children.Add(entryWLess);

                label = addElements.addLabels("lb", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;

                stackWLess.Children.Add(label);
                mainLayout.Children.Add(stackWLess);
                //Weight less

                StackLayout stackBtn = new StackLayout { VerticalOptions = LayoutOptions.End };

                // First row of root: title, weight entry, refused row and both thresholds, stacked
                // in mainLayout.
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(mainLayout, 0, index);
                index++;

                // The alert checkboxes start from the loaded flags and write changes straight back
                // to boolAlertMe and boolAlertFamily.
                StackLayout layoutAlertMe = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                };

                layoutAlertMe.Margin = new Thickness(10, 0, 0, 0);

                layoutAlertMe.BackgroundColor = Color.White;
                label = addElements.addLabels("Alert Me", "#000000", 8);
                label.FontAttributes = FontAttributes.Bold;
                label.VerticalOptions = LayoutOptions.Center;
                layoutAlertMe.Children.Add(label);

                CheckBox checkBoxAlertMe = new CheckBox()
                {
                    Visual = VisualMarker.Material,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    Color = Color.Black,
                    IsChecked = boolAlertMe
                };
                checkBoxAlertMe.CheckedChanged += CheckBoxAlertMe_CheckedChanged;

                layoutAlertMe.Children.Add(checkBoxAlertMe);


                label = addElements.addLabels("Alert Family", "#000000", 8);
                label.FontAttributes = FontAttributes.Bold;
                label.VerticalOptions = LayoutOptions.Center;
                layoutAlertMe.Children.Add(label);

                CheckBox checkBoxAlertFamily = new CheckBox()
                {
                    Visual = VisualMarker.Material,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    Color = Color.Black,
                    IsChecked = boolAlertFamily
                };
                checkBoxAlertFamily.CheckedChanged += CheckBoxAlertFamily_CheckedChanged;

                layoutAlertMe.Children.Add(checkBoxAlertFamily);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(layoutAlertMe, 0, index);
                index++;

                // Tapping this label opens the client's past weight alerts.
                label = addElements.addLabels("Past Alerts", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.TextDecorations = TextDecorations.Underline;
                label.FontAttributes = FontAttributes.Italic;
                label.Margin = new Thickness(10, 0, 10, 10);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label, 0, index);
                index++;
                TapGestureRecognizer tapGestureAlertsChanges = new TapGestureRecognizer();
                tapGestureAlertsChanges.Tapped += TapGestureAlertsChanges_Tapped;
                label.GestureRecognizers.Add(tapGestureAlertsChanges);


                // Two equal star columns: monitoring schedule on the left, split shift on the
                // right, with headings in row 0 and the radio groups in row 1.
                Grid mGrid = new Grid { Margin = new Thickness(0, 10, 0, 0) };
                mGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                mGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                label = addElements.addLabels("Weight Monitoring Schedule", "#000000", 8);
                label.FontAttributes = FontAttributes.Bold;

                mGrid.Children.Add(label, 0, 0);

                label = addElements.addLabels("Split Shift", "#000000", 8);
                label.FontAttributes = FontAttributes.Bold;
                mGrid.Children.Add(label, 1, 0);
                // The same two lists are cleared and refilled for each radio group.
                List<string> _options = new List<string>(), _selectedOp = new List<string>();

                _options.Clear();
                _options.Add("Daily");
                _options.Add("Weekly");
                _options.Add("Waived/PRN");
                _options.Add("Waived/Refused");
                _options.Add("Not Required");
                _selectedOp.Clear();
                // An option is preselected only when the loaded value is non-blank. With none
                // selected, saving stops with the monitoring schedule alert until the user picks
                // one.
                if (!string.IsNullOrWhiteSpace(strMonitoring))
                {
                    _selectedOp.Add(strMonitoring);
                }
                // The ClassIds "gridMonitoring" and "shiftStatus" match neither special case in
                // TappedRadio_Tapped, so both groups just select one option and clear the rest.
                gridMonitoring = radioGroup.createRadioGroupVertical(_options, _selectedOp, tappedRadioBtn, "gridMonitoring");
                gridMonitoring.Margin = new Thickness(10, 0, 0, 0);
                mGrid.Children.Add(gridMonitoring, 0, 1);


                _options.Clear();
                _options.Add("AM");
                _options.Add("PM");
                _options.Add("All Shifts");
                _options.Add("Waived");
                _options.Add("Not Required");
                _selectedOp.Clear();
                if (!string.IsNullOrWhiteSpace(strShift))
                {
                    _selectedOp.Add(strShift);
                }
                gridShiftStatus = radioGroup.createRadioGroupVertical(_options, _selectedOp, tappedRadioBtn, "shiftStatus");
                gridShiftStatus.Margin = new Thickness(10, 0, 0, 0);
                mGrid.Children.Add(gridShiftStatus, 1, 1);


                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(mGrid, 0, index);
                index++;



                //START
                StackLayout diagnosisStack = new StackLayout();
                _options.Clear();
                // A non-blank loaded isCorrespondingDiagnosis starts the box checked and hides the
                // pickers; the next test keeps the two in step.
                if (!string.IsNullOrWhiteSpace(strNoDX))
                {
                    _options.Add("No corresponding Diagnosis for Weight,Checked");
                }
                else
                {
                    _options.Add("No corresponding Diagnosis for Weight,Unchecked");
                }

                // The ClassId "noDX" routes taps on this box to the diagnosis branch of
                // CheckBoxclicked_Tapped.
                StackLayout stackDxChk = addElements.createCheckboxGroup(_options, checkBoxclicked, "noDX");
                diagnosisStack.Children.Add(stackDxChk);

                stackDxLayout = new StackLayout
                {
                    Margin = new Thickness(10, 0, 0, 10),
                };

                if (!string.IsNullOrWhiteSpace(strNoDX))
                {
                    stackDxLayout.IsVisible = false;
                }
                else
                {
                    stackDxLayout.IsVisible = true;
                }

                label = addElements.addLabels("1st corresponding Diagnosis for Weight", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;

                stackDxLayout.Children.Add(label);
                stackDxLayout.Children.Add(dxPicker1);

                label = addElements.addLabels("2nd corresponding Diagnosis for Weight", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;

                stackDxLayout.Children.Add(label);
                stackDxLayout.Children.Add(dxPicker2);

                diagnosisStack.Children.Add(stackDxLayout);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(diagnosisStack, 0, index);
                index++;

                List<string> list = new List<string>();
                GetClientsData getClientsData = new GetClientsData();
                // This await runs before Content is set below. The form appears only after the
                // diagnosis list arrives. A failed lookup (the load's catch also builds this form)
                // counts as no diagnoses.
                try { list = await getClientsData.GetDiagnosisName(clientIndex); } catch (Exception) { }
                // An empty diagnosis list hides the checkbox and the pickers whatever strNoDX
                // says. For example, a client with zero diagnoses sees neither the "No
                // corresponding Diagnosis" box nor the pickers.
                if (list.Count <= 0)
                {
                    stackDxChk.IsVisible = false;
                    stackDxLayout.IsVisible = false;
                }
                //END 



                Frame frame = new Frame
                {
                    CornerRadius = 0,
                    BorderColor = Color.White,
                    Margin = new Thickness(10, 0, 10, 5)
                };
                // Seeded with the loaded notes; saving sends its text only when it is not blank.
                otherNotes = new Editor { Text = strNotes, AutoSize = EditorAutoSizeOption.TextChanges };
                label = addElements.addLabels("Notes", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.Margin = new Thickness(10, 0, 10, 3);
                label.FontAttributes = FontAttributes.Bold;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label, 0, index);
                index++;

                frame.Content = otherNotes;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(frame, 0, index);
                index++;

                // Tapping this label opens past notes filed under the "Weight" key.
                label = addElements.addLabels("View Past Notes", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.TextDecorations = TextDecorations.Underline;
                label.FontAttributes = FontAttributes.Italic;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label, 0, index);
                index++;

                TapGestureRecognizer gestureRecognizer = new TapGestureRecognizer();
                gestureRecognizer.Tapped += TapGestureNotes_Tapped;
                label.GestureRecognizers.Add(gestureRecognizer);

                // The Save button goes in the last row of root and triggers ServiceSaveData.
                Button btn = addElements.addButtons("Save", "#000000", 20);
                btn.BackgroundColor = Color.FromHex("#FF5A09");
                btn.FontAttributes = FontAttributes.Bold;
                btn.Clicked += Addbtn_Clicked;
                btn.VerticalOptions = LayoutOptions.End;
                stackBtn.Children.Add(btn);
                btn.Margin = new Thickness(0, 10, 0, 0);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(btn, 0, index);
                index++;

                // Wrapping root in a ScrollView lets the tall form scroll. This replaces the
                // spinner that has been the Content since the load began.
                Content = new ScrollView { Content = root };
            }
            catch (Exception)
            {
            }
        }
        #endregion Constructor

        #region EventHandlers
        /// <summary>
        /// Only the stored flag matters; ServiceSaveData sends boolAlertMe as alertMe.
        /// </summary>
        private void CheckBoxAlertMe_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                bool isChecked = e.Value;
                boolAlertMe = e.Value;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// PushAsync is not awaited, so this catch sees only exceptions raised before the task is
        /// returned.
        /// </summary>
        private void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new ViewPastNotes(clientIndex, "Weight"));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The sender is one option row: child 0 is its radio image, child 1 its label, and its
        /// parent grid is the whole group. The checked state is read from the image source. Tapping
        /// a checked option unchecks it and leaves the group empty; tapping an unchecked one checks
        /// it and unchecks every sibling. The "isDiabetic" and "WNLAbnormal" groups also show or
        /// hide a related block.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout innerLayout = (StackLayout)sender;


                Label label = (Label)innerLayout.Children[1];

                Grid mainGrid = (Grid)innerLayout.Parent;
                // An empty grid is used when the group does not sit inside a StackLayout within a
                // Grid. On this page the radio groups sit directly in mGrid, so the cast fails and
                // this empty grid remains; only the isDiabetic branch reads it.
                Grid parentMainGrid = new Grid();
                try
                {
                    parentMainGrid = (Grid)((StackLayout)mainGrid.Parent).Parent;
                }
                catch (Exception)
                {
                }
                int tappedIndex = mainGrid.Children.IndexOf(innerLayout);
                Image indexImage = (Image)innerLayout.Children[0];

                // The comparison uses the text a file image source gives from ToString, so images
                // set from other kinds of source never count as checked.
                if (indexImage.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    indexImage.Source = "NU_radio_unchecked.png";
                    if (mainGrid.ClassId.Equals("isDiabetic"))
                    {
                        StackLayout stack = (StackLayout)parentMainGrid.Children[1];
                        stack.IsVisible = false;
                        dxListPicker.IsVisible = false;
                    }
                    else if (mainGrid.ClassId.Equals("WNLAbnormal"))
                    {
                        // For this group, the row right after it in its parent grid is the block
                        // that Abnormal reveals.
                        Grid parent = (Grid)mainGrid.Parent;
                        int index = parent.Children.IndexOf(mainGrid);
                        StackLayout stack = (StackLayout)parent.Children[index + 1];
                        stack.IsVisible = false;
                    }
                }
                else
                {
                    // Every child of the group is taken to be an option row with its image first.
                    // For example, tapping Weekly while Daily is checked gives tappedIndex 1: row
                    // 1 gets the checked image, and rows 0, 2, 3 and 4 get the unchecked image.
                    for (int i = 0; i < mainGrid.Children.Count; i++)
                    {
                        Image image = (Image)((StackLayout)mainGrid.Children[i]).Children[0];
                        if (i == tappedIndex)
                        {
                            image.Source = "NU_checked_radio.png";
                            if (mainGrid.ClassId.Equals("isDiabetic"))
                            {
                                StackLayout stack = (StackLayout)parentMainGrid.Children[1];
                                if (label.Text == "Yes")
                                {
                                    stack.IsVisible = true;
                                    dxListPicker.IsVisible = true;
                                }
                                else if (label.Text == "No")
                                {
                                    stack.IsVisible = false;
                                    dxListPicker.IsVisible = false;
                                }
                            }
                            else if (mainGrid.ClassId.Equals("WNLAbnormal"))
                            {
                                Grid parent = (Grid)mainGrid.Parent;
                                int index = parent.Children.IndexOf(mainGrid);
                                StackLayout stack = (StackLayout)parent.Children[index + 1];

                                if (label.Text == "Abnormal")
                                {
                                    stack.IsVisible = true;
                                }
                                else
                                {
                                    stack.IsVisible = false;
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
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only the stored flag matters; ServiceSaveData sends boolAlertFamily as alertFamily.
        /// </summary>
        private void CheckBoxAlertFamily_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                bool isChecked = e.Value;
                boolAlertFamily = e.Value;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This handler serves both the "refused" and "noDX" checkbox groups. The refused-state
        /// lines run only for the "refused" group; only the ClassId test tells the groups apart.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The row's parent is the checkbox group, whose ClassId picks the branch below.
                StackLayout stackCheckbox = (StackLayout)sender;
                StackLayout stackLayout = (StackLayout)stackCheckbox.Parent;
                Image checkboxImage = (Image)stackCheckbox.Children[0];
                Label label = (Label)stackCheckbox.Children[1];
                // The state is read from the image file. An image in neither state changes
                // nothing.
                if (checkboxImage.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    checkboxImage.Source = "NU_check_box_Checked.png";

                    if (stackLayout.ClassId.Equals("noDX"))
                    {
                        // The label text becomes strNoDX and is later sent as
                        // isCorrespondingDiagnosis, e.g. "No corresponding Diagnosis for Weight".
                        strNoDX = label.Text;
                        stackDxLayout.IsVisible = false;
                    }
                    else
                    {
                        // Checking refused clears and locks the weight entry, so the payload then
                        // carries an empty weightReading with refused "Refused".
                        entryWeight.IsEnabled = false;
                        entryWeight.Text = "";
                        strRefused = "Refused";
                        entry_Refused.IsVisible = true;
                    }

                }
                else if (checkboxImage.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    checkboxImage.Source = "NU_check_box_Unchecked.png";

                    if (stackLayout.ClassId.Equals("noDX"))
                    {
                        // Unchecking clears strNoDX and shows the pickers again; any picker
                        // selection made earlier is kept and still sent.
                        strNoDX = "";
                        stackDxLayout.IsVisible = true;
                    }
                    else
                    {
                        // Unchecking refused also clears the reason, so refusedReason drops out of
                        // the payload unless the box is checked again and a reason is typed.
                        entryWeight.IsEnabled = true;
                        strRefused = "";
                        entry_Refused.Text = "";
                        entry_Refused.IsVisible = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The returned task is not awaited; ServiceSaveData catches its own failures and restores
        /// the form itself.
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

        //Methods
        public class GetWeightData
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            public GetWeightDataList[] list { get; set; }
        }
        /// <summary>
        /// One stored weight entry. Every field is a string except the two alert flags, which
        /// arrive as booleans.
        /// </summary>
        public class GetWeightDataList
        {
            public string careClientUUID { get; set; }
            public string nurseUUID { get; set; }
            public string weightReading { get; set; }
            public string refused { get; set; }
            public string createAlertAtWeightLessThan { get; set; }
            public string createAlertAtWeightGreaterThan { get; set; }
            public string jwtToken { get; set; }
            public string notes { get; set; }
            public bool alertMe { get; set; }
            public bool alertFamily { get; set; }
            public string refusedReason { get; set; }
            public string isCorrespondingDiagnosis { get; set; }
            public string firstCorrespondingDiagnosis { get; set; }
            public string secondCorrespondingDiagnosis { get; set; }
            public string weightMonitoringSchedule { get; set; }
            public string splitShift { get; set; }
        }

        /// <summary>
        /// Shows the spinner, collects the payload and posts it only when a monitoring schedule is
        /// selected. Every path puts the form back as Content: after the server reply, after the
        /// missing-schedule alert, or in the catch.
        /// </summary>
        public async Task ServiceSaveData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                JObject dataJson = new JObject();

                // The client's UUID and appointment ID come from the shared Date_Shifts arrays at
                // clientIndex.
                dataJson.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                // The indexer throws if "nurseId" is absent. The outer catch then tracks the
                // exception, restores the form and tells the user.
                dataJson.Add("nurseUUID", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());
                try
                {
                    // Reading the selections also refreshes strMonitoring, which decides below
                    // whether the post happens.
                    strMonitoring = await radioGroup.GetSelectedValue(gridMonitoring);
                    strShift = await radioGroup.GetSelectedValue(gridShiftStatus);

                    dataJson.Add("weightMonitoringSchedule", strMonitoring);
                    dataJson.Add("splitShift", strShift);
                }
                catch (Exception)
                {
                }
                try
                {
                    // If Text is null, for example when it was seeded from a null weightReading,
                    // ToString throws and the catch sends an empty string instead.
                    dataJson.Add("weightReading", entryWeight.Text.ToString());
                }
                catch (Exception)
                {
                    dataJson.Add("weightReading", "");
                }
                dataJson.Add("refused", strRefused);
                try
                {
                    dataJson.Add("createAlertAtWeightLessThan", entryWLess.Text.ToString());
                }
                catch (Exception)
                {
                    dataJson.Add("createAlertAtWeightLessThan", "");
                }
                try
                {
                    dataJson.Add("createAlertAtWeightGreaterThan", entryWGrater.Text.ToString());
                }
                catch (Exception)
                {
                    dataJson.Add("createAlertAtWeightGreaterThan", "");
                }
                try
                {
                    // A blank note leaves the notes key out of the payload entirely.
                    if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                    {
                        dataJson.Add("notes", otherNotes.Text);
                    }
                }
                catch (Exception)
                {
                }

                dataJson.Add("jwtToken", Settings.SessionId);
                dataJson.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                dataJson.Add("alertMe", boolAlertMe);
                dataJson.Add("alertFamily", boolAlertFamily);

                // A blank reason leaves the refusedReason key out.
                if (!string.IsNullOrWhiteSpace(entry_Refused.Text))
                {
                    dataJson.Add("refusedReason", entry_Refused.Text);
                }
                // isCorrespondingDiagnosis is always added. A picker with no selection leaves its
                // key out. For example, if the first picker is set and the second is empty, the
                // payload carries isCorrespondingDiagnosis and firstCorrespondingDiagnosis only.
                try
                {
                    dataJson.Add("isCorrespondingDiagnosis", strNoDX);
                    if (dxPicker1.SelectedItem != null) dataJson.Add("firstCorrespondingDiagnosis", dxPicker1.SelectedItem.ToString());
                    if (dxPicker2.SelectedItem != null) dataJson.Add("secondCorrespondingDiagnosis", dxPicker2.SelectedItem.ToString());
                }
                catch (Exception)
                {
                }
                // The split shift is optional, but without a monitoring schedule nothing is posted
                // and the user is told to pick one.
                if (!string.IsNullOrWhiteSpace(strMonitoring))
                {
                    using (var client = new HttpClient())
                    {
                        var contentType = "application/json";

                        var sendUrl = "";

                        sendUrl = "https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CareClientWeightWS/addCareClientWeightInformation";


                        // The whole payload is serialized once and posted as UTF-8 JSON.
                        var response = await client.PostAsync(sendUrl, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, contentType));

                        // A non-success HTTP status throws here and is handled by the outer catch:
                        // the error is tracked, the form is restored and a retry message is shown.
                        response.EnsureSuccessStatusCode();

                        Response_Status responseStatus =
                            JsonConvert.DeserializeObject<Response_Status>
                            (await response.Content.ReadAsStringAsync());
                        string responseCode = responseStatus.responseCode;
                        Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS CareClientWeightWS/addCareClientWeightInformation",
                            new Segment.Model.Properties()
                                .Add("User Email", Utils.Settings.Email)
                                .Add("Response Code ", responseStatus.responseCode)
                                .Add("Response Message", responseStatus.responseMessage));
                        // Only "102" is handled as success; any other code shows the retry message
                        // and keeps the user on the form.
                        if (responseCode.Equals("102"))
                        {
                            await DisplayAlert("Message", "Data added successfully.", "Ok");
                            try
                            {
                                // Both vitals counters are incremented and the tab is recorded in
                                // AllTabsList, which is then stored with the Vitals_Weight row
                                // through AddCheckedTabs. A failure in this bookkeeping is
                                // swallowed, and the page still closes.
                                AssessmentsView.SkilledVitalsCount++;
                                Views.Assessments.Recurring_Assessments.HomePages.Examination_Home.vitalsCount++;
                                CheckTabsModel model = new CheckTabsModel();
                                AddCheckTabs addCheckTabs = new AddCheckTabs();

                                addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                                addCheckTabs.isTabChecked = true;
                                addCheckTabs.tabName = "Vitals_Weight";
                                addCheckTabs.noOfexam_Vitals = Views.Assessments.Recurring_Assessments.HomePages.Examination_Home.vitalsCount;

                                model.DataList.Add(addCheckTabs);
                                AssessmentsView.AllTabsList.Add(addCheckTabs);

                                CheckedTabs_Table table = new CheckedTabs_Table
                                {
                                    TabName = "Vitals_Weight",
                                    AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = AssessmentsView.AllTabsList
                                };

                                await dBConnection.AddCheckedTabs(table);
                            }
                            catch (Exception)
                            {
                            }
                            // After the page has left the stack, the lines below still run and put
                            // the form back on the popped page.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not added please try again later.", "Ok");
                        }


                        indicator.IsVisible = false;
                        indicator.IsRunning = false;
                        Content = new ScrollView { Content = root };
                        return;
                    }
                }

                // Reached only when no monitoring schedule was selected.
                await DisplayAlert("Alert", "Please select a monitoring schedule", "Ok");
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
            }
            catch (Exception e)
            {
                // Exception details are sent to analytics before the form is restored and the user
                // is alerted.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS CareClientWeightWS/addCareClientWeightInformation",
                     new Segment.Model.Properties()
                         .Add("User Email", Utils.Settings.Email)
                         .Add("Exception ", e.StackTrace)
                         .Add("Exception Message", e.Message));
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Data not added please try again later.", "Ok");
            }
        }

        /// <summary>
        /// Posts the client and appointment IDs with the session token, copies any returned entry
        /// into the seed fields, then builds the form. A failed request builds the same form from
        /// whatever the fields hold and then warns that earlier data could not be loaded.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            try
            {

                // The spinner replaces the page content until createUI sets the form.
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;

                using (var client = new HttpClient())
                {
                    var contentType = "application/json";

                    JObject dataJson = new JObject();
                    dataJson.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    dataJson.Add("jwtToken", Settings.SessionId);
                    dataJson.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var response = await client.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CareClientWeightWS/getCareClientWeightInformation",
                        new StringContent(dataJson.ToString(), Encoding.UTF8, contentType));

                    response.EnsureSuccessStatusCode();

                    GetWeightData responseStatus =
                        JsonConvert.DeserializeObject<GetWeightData>
                        (await response.Content.ReadAsStringAsync());
                    string responseCode = responseStatus.responseCode;
                    Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS CareClientWeightWS/getCareClientWeightInformation",
                        new Segment.Model.Properties()
                            .Add("User Email", Utils.Settings.Email)
                            .Add("Response Code", responseStatus.responseCode)
                            .Add("Response Message", responseStatus.responseMessage));
                    // With any code other than "102", the fields keep their defaults and an empty
                    // form is built.
                    if (responseCode.Equals("102"))
                    {
                        if (responseStatus.list != null)
                        {
                            // Each list item overwrites the fields in turn. Unconditional fields
                            // end up with the last item's values, including nulls, and conditional
                            // ones with the last non-blank value. For example, refused "Refused"
                            // in the first item followed by a blank refused in the second still
                            // leaves strRefused as "Refused".
                            foreach (GetWeightDataList p in responseStatus.list)
                            {
                                if (!string.IsNullOrWhiteSpace(p.refused))
                                {
                                    strRefused = p.refused;
                                }
                                strWless = p.createAlertAtWeightLessThan;
                                strWGrater = p.createAlertAtWeightGreaterThan;
                                strWeight = p.weightReading;
                                strNotes = p.notes;

                                boolAlertMe = p.alertMe;
                                boolAlertFamily = p.alertFamily;
                                if (!string.IsNullOrWhiteSpace(p.refusedReason))
                                {
                                    strRefusedReason = p.refusedReason;
                                }
                                if (!string.IsNullOrWhiteSpace(p.isCorrespondingDiagnosis))
                                {
                                    strNoDX = p.isCorrespondingDiagnosis;
                                }
                                if (!string.IsNullOrWhiteSpace(p.firstCorrespondingDiagnosis))
                                {
                                    strFirstDX = p.firstCorrespondingDiagnosis;
                                }
                                if (!string.IsNullOrWhiteSpace(p.secondCorrespondingDiagnosis))
                                {
                                    strSecondDX = p.secondCorrespondingDiagnosis;
                                }
                                if (!string.IsNullOrWhiteSpace(p.weightMonitoringSchedule))
                                {
                                    strMonitoring = p.weightMonitoringSchedule;
                                }
                                if (!string.IsNullOrWhiteSpace(p.splitShift))
                                {
                                    strShift = p.splitShift;
                                }
                            }
                        }
                    }


                    indicator.IsVisible = false;
                    indicator.IsRunning = false;

                    // createUI is async void and SetPickersData's task is not awaited, so both run
                    // at once and each fetches the diagnosis list on its own.
                    createUI();
                    SetPickersData();
                }
            }
            catch (Exception e)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS CareClientWeightWS/getCareClientWeightInformation",
                    new Segment.Model.Properties()
                        .Add("User Email", Utils.Settings.Email)
                        .Add("Exception ", e.StackTrace)
                        .Add("Exception Message", e.Message));
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // The fields hold whatever was copied before the failure, so the form may be
                // partly filled. The alert can appear before the form, because createUI waits on
                // the diagnosis list before setting Content.
                createUI();
                SetPickersData();
                await DisplayAlert("Message", "Earlier data could not be loaded.", "Ok");
            }
        }

        /// <summary>
        /// Fills both pickers with the client's diagnosis names, then selects the loaded first and
        /// second diagnoses if they were non-blank. If the lookup fails, the pickers stay empty
        /// with nothing selected.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {
                List<string> listDX = new List<string>();
                GetClientsData getClientsData = new GetClientsData();
                listDX = await getClientsData.GetDiagnosisName(clientIndex);

                // Both pickers share the same list instance as their items.
                dxPicker1.ItemsSource = listDX;
                dxPicker2.ItemsSource = listDX;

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
        /// Opens the client's past weight alerts; a failure raised while starting the push is sent
        /// to analytics along with this handler's name.
        /// </summary>
        private void TapGestureAlertsChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new PastVitalAlerts.Past_WeightAlerts(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception",
               new Segment.Model.Properties()
                   .Add("User Email", Utils.Settings.Email)
                   .Add("Exception ", ex.StackTrace)
                   .Add("Exception Message ", ex.Message)
                   .Add("Exception Class", "Add_Weight/TapGestureAlertsChanges_Tapped"));
            }
        }
        #endregion EventHandlers


    }
}
