/*
 * Runs one client's head/neck and skin exam page in a recurring assessment, with the form built in
 * code inside the root grid when the page is created. The tap handlers work out checkbox and radio
 * state from the image file each row shows. They then show or hide the next layout by its position
 * in the parent. On Add, the selections are read back through CheckboxGroup and RadioGroup into an
 * Exam_Skin_Model and posted as JSON. A "102" reply adds a checked "Skin" entry to the shared tab
 * list and the local database, and the other handlers record face ratings per body area or push
 * related pages.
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
using QualaVio.Resx;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using QualaVio.Utils;
using QualaVio.Views.Notifications;
using QualaVio.Views.Skilled.WoundCare;
using Microsoft.WindowsAzure.MobileServices;
using Segment;
using Segment.Model;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Entry = Xamarin.Forms.Entry;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using Image = Xamarin.Forms.Image;
using ListView = Xamarin.Forms.ListView;
using Xamarin.Essentials;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.HeadSkin
{
    public partial class Skin : ContentPage
    {
        #region Declarations
        /// <summary>
        /// Swapped in as the whole page content while a save runs, then swapped out again, so the
        /// form cannot be tapped during the post.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        /// <summary>
        /// Passed unchanged to every page this one opens, so they all look up the same client and
        /// appointment.
        /// </summary>
        int clientIndex;
        int index = 0;
        List<string> list;
        /// <summary>
        /// Holds the form sections in order. CheckBoxclicked_Tapped depends on each "no problems"
        /// section being directly followed in root.Children by the limitation layout it hides.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };
        /// <summary>
        /// Shared helper that builds the styled labels for every checkbox and radio row.
        /// </summary>
        AddElements addElements = new AddElements();
        /// <summary>
        /// Reads selections back out of a checkbox layout, including the text typed for "Other".
        /// </summary>
        CheckboxGroup checkbox = new CheckboxGroup();
        /// <summary>
        /// Reads the chosen option's text out of a radio grid; Addbtn_Clicked gets the wound answer
        /// and decubitis level through it.
        /// </summary>
        RadioGroup radioBtnOption = new RadioGroup();
        /// <summary>
        /// One recognizer serves every checkbox row built on this page; the handler finds the
        /// tapped row through sender.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Shared by every radio row in the same way as checkBoxclicked.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        /// <summary>
        /// Replaced on each createCheckboxGroup call, so after several groups are built this field
        /// points at the last group's "Other" entry.
        /// </summary>
        Entry otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
        /// <summary>
        /// Read by Addbtn_Clicked only when the wound answer is "Yes".
        /// </summary>
        Entry woundLocation, woundTreat, treatPlan;
        Editor otherNotes;
        /// <summary>
        /// Starts hidden; TappedRadio_Tapped shows it when "Yes" is picked in the grid whose
        /// ClassId is "isWound".
        /// </summary>
        StackLayout woundLayout = new StackLayout { IsVisible = false };
        StackLayout noHeadLimits, headLimitationLayout, noSkinLimit, skinLimitationLayout;
        /// <summary>
        /// The radio grids whose selected label text becomes doesHaveWound and decubitisLevel.
        /// </summary>
        Grid anyWoundsLayout, decubitisLevel;
        bool noLimitationHead = false, noLimitationSkin = false;
        List<string> headLimitCheckedList = new List<string>();
        List<string> skinLimitCheckedList = new List<string>();
        string headOtherLimitText, skinOtherLimitsText, anyWounds, locationWoundText, decubitisLevelText,
            woundTreatedByText, treatmentPlanText, otherNotesText;
        /// <summary>
        /// Rating chosen for each body area with the face icons ("Rad", "Good", "Meh", "Bad",
        /// "Awful").
        /// </summary>
        string strShoulderRight, strShoulderLeft, strElbowRight, strElbowLeft, strChest, strHandRight, strHandLeft,
            strKneeRight, strKneeLeft, strFootRight, strFootLeft, strBack, strHipsRight, strHipsLeft;
        #endregion

        /// <summary>
        /// clientIndex is an index into the Date_Shifts.careClientuuid and strAppointmentId arrays.
        /// The form is built by GetExam_Head_Skin once the saved data is loaded.
        /// </summary>
        public Skin(int clientIndex)
        {
            // Stored first so that everything run after this point, including the form load, has
            // the client index.
            this.clientIndex = clientIndex;
            InitializeComponent();
            // Wired once here; rows built later add these same recognizer instances, so no handler
            // is attached per row.
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            // Starts loading the saved exam data and building the form.
            GetExam_Head_Skin();
        }

        /// <summary>
        /// Builds the head/neck and skin record from the form and posts it. A ticked "no problems"
        /// box sends "No" and no limitations.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            // Only Content is replaced, and root stays alive, so the form can be put back with
            // every selection intact.
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            try
            {
                Exam_Skin_Model data = new Exam_Skin_Model();
                data.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
                // A missing "nurseId" property throws here, and the catch below tracks it, so
                // nothing is posted.
                data.nurseUuid = Xamarin.Forms.Application.Current.Properties["nurseId"].ToString();

                // Any entry here means the "no problems" box is ticked. The limitation layout is
                // then not read at all, even if boxes were left ticked in it while hidden.
                var noHead = await checkbox.GetSelectedValue(noHeadLimits);
                if (noHead.Count > 0)
                {
                    // With "No", headNeckLimitationList is never assigned and is serialized at its
                    // default value.
                    data.isCorrespondingLimitation = "No";
                }
                else
                {
                    data.isCorrespondingLimitation = "Yes";
                    var headLimits = await checkbox.GetSelectedValue(headLimitationLayout);
                    // Text of the "Other" entry, used as the name of the "Other" item below.
                    var headOther = await checkbox.GetOtherLimitations(headLimitationLayout);
                    List<HeadLimitation> headList = new List<HeadLimitation>();
                    // Example: if "A" and "Other" are ticked and "B" is typed in the entry, the
                    // list gets {limitationName "A"} and {isOther "yes", limitationName "B"}.
                    foreach (string name in headLimits)
                    {
                        if (name.Equals("Other"))
                        {
                            headList.Add(new HeadLimitation { isOther = "yes", limitationName = headOther });
                        }
                        else
                        {
                            headList.Add(new HeadLimitation { limitationName = name });
                        }
                    }
                    data.headNeckLimitationList = headList.ToArray();
                }

                // Skin limitations follow the same rules as the head section above, but read from
                // the skin layouts.
                SkinData skin = new SkinData();
                var noSkin = await checkbox.GetSelectedValue(noSkinLimit);
                if (noSkin.Count > 0)
                {
                    skin.isCorrespondingLimitation = "No";
                }
                else
                {
                    skin.isCorrespondingLimitation = "Yes";
                    var skinLimits = await checkbox.GetSelectedValue(skinLimitationLayout);
                    var skinOther = await checkbox.GetOtherLimitations(skinLimitationLayout);
                    List<SkinLimitationList> skinList = new List<SkinLimitationList>();
                    foreach (string name in skinLimits)
                    {
                        if (name.Equals("Other"))
                        {
                            skinList.Add(new SkinLimitationList { isOther = "yes", limitationName = skinOther });
                        }
                        else
                        {
                            skinList.Add(new SkinLimitationList { limitationName = name });
                        }
                    }
                    skin.skinLimitationList = skinList.ToArray();
                }

                // The selected option's label text, or blank when no option in the wound grid is
                // chosen.
                skin.doesHaveWound = await radioBtnOption.GetSelectedValue(anyWoundsLayout);
                // Wound details are sent only for "Yes". With "No" or no choice, any text left in
                // the wound fields is not posted.
                if (!string.IsNullOrWhiteSpace(skin.doesHaveWound) && skin.doesHaveWound.Equals("Yes"))
                {
                    skin.locationOfWound = woundLocation.Text;
                    skin.decubitisLevel = await radioBtnOption.GetSelectedValue(decubitisLevel);
                    skin.woundTreatingBy = woundTreat.Text;
                    skin.treatmentPlan = treatPlan.Text;
                }
                // Blank notes leave skin.notes unset instead of sending an empty string.
                if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                {
                    skin.notes = otherNotes.Text;
                }
                data.skin = skin;

                // Awaited so that failures in the post, including a non-success HTTP status, reach
                // the catch below. There they are tracked, and the user sees no alert.
                await AddClientHeadSkinData(data);
            }
            catch (Exception ex)
            {
                // The phone setting serves as the analytics user id; the email and exception
                // details are sent as properties.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS HeadSkinWS/addCareClientHeadNeckInformation", new Properties {
                        { "User Email",Settings.Email},
                        { "Exception Message ",ex.Message},
                        { "Exception ",ex.StackTrace}
                    });
            }
            // Runs on success and on failure alike, wrapping the same root in a new ScrollView so
            // the page can scroll again.
            Content = new Xamarin.Forms.ScrollView
            {
                Content = root
            };
            // Stopped only after the form is back, so the hidden indicator is left idle for the
            // next save.
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Posts the record. Only response code "102" counts as saved and marks the Skin exam tab
        /// done.
        /// </summary>
        public async Task AddClientHeadSkinData(Exam_Skin_Model data1)
        {
            // Serialized with Json.NET defaults, so properties left unset are written as null.
            string json = JsonConvert.SerializeObject(data1);
            // A new client for each save, disposed when the using block ends.
            using (HttpClient client = new HttpClient())
            {
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/HeadSkinWS/addCareClientHeadNeckInformation", content);
                // Any non-2xx status throws HttpRequestException here, before the body is read,
                // and the exception goes to the caller.
                response.EnsureSuccessStatusCode();
                string responseBody = await response.Content.ReadAsStringAsync();
                // The code is compared as a string; a body that does not deserialize to a response
                // object makes the tracking call below throw.
                JsonGetResponse jsonResponse = JsonConvert.DeserializeObject<JsonGetResponse>(responseBody);
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS HeadSkinWS/addCareClientHeadNeckInformation", new Properties {
                        { "User Email",Settings.Email},
                        { "Response Message ",jsonResponse.ResponseMessage},
                        { "Response Code ",jsonResponse.ResponseCode}
                    });
                // Any other code only leaves the tracked response message. There is no alert, and
                // the tab is not marked.
                if (jsonResponse.ResponseCode.Equals("102"))
                {
                    await DisplayAlert("Message", "Data saved successfully", "Ok");
                    try
                    {
                        // Incremented before the local write, so the count stays raised even if
                        // the database write below fails.
                        RecurringAssessment_Home.ExamTabCount = RecurringAssessment_Home.ExamTabCount + 1;
                        CheckTabsModel dataList = new CheckTabsModel();
                        // Records the appointment, the checked flag, the updated exam tab count
                        // and the fixed name "Skin".
                        AddCheckTabs newTab = new AddCheckTabs();
                        newTab.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                        newTab.isTabChecked = true;
                        newTab.examTabCount = RecurringAssessment_Home.ExamTabCount;
                        newTab.tabName = "Skin";
                        dataList.DataList.Add(newTab);
                        // Appended to the shared static list, so each successful save adds one
                        // more "Skin" entry.
                        AssessmentsView.AllTabsList.Add(newTab);
                        // The row stores the whole shared tab list, not only the new entry.
                        var isChecked = new CheckedTabs_Table
                        {
                            TabName = "Skin",
                            AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                            IsTabChecked = true,
                            ListCheckedTabs = AssessmentsView.AllTabsList
                        };
                        // A failure here is caught with no action, so the "saved" alert already
                        // shown stands.
                        await DBConnection.DefaultManager.AddCheckedTabs(isChecked);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// "View Past Notes": fetches the skin notes history, then shows it.
        /// </summary>
        private async void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Skin Past Notes", new Properties(){{"User Email" ,Settings.Email}});
                // The history is fetched for "skin" and awaited before ViewPastNotes is pushed, so
                // a failed fetch skips the navigation and is tracked below.
                NurseNotes_History nurseNotes_History = new NurseNotes_History(clientIndex, "skin");
                await nurseNotes_History.GetNotesHistory("skin");
                await Navigation.PushAsync(new ViewPastNotes(clientIndex));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception"
                , new Properties(){{"User Email" ,Settings.Email},
                {"Exception Message",ex.Message},
                {"Exception",ex.StackTrace},
                {"Exception Class","Skin/TapGestureNotes_Tapped"}});
            }
        }

        /// <summary>
        /// "Past Wound Level Changes": opens the wound history of this client.
        /// </summary>
        private async void TapGestureWoundChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Past Wound Level Changes", new Properties(){{"User Email" ,Settings.Email}});
                // Errors from creating or pushing the page are tracked as exceptions.
                await Navigation.PushAsync(new PastWoundHistory(clientIndex));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception"
                , new Properties(){{"User Email" ,Settings.Email},
                {"Exception Message",ex.Message},
                {"Exception",ex.StackTrace},
                {"Exception Class","Skin/TapGestureWoundChanges_Tapped"}});
            }
        }

        /// <summary>
        /// Opens the wound assessment page for this client. PushAsync is not awaited, so only
        /// errors thrown before its first await reach the catch.
        /// </summary>
        private void AddWoundBody_Clicked(object sender, EventArgs e)
        {
            try
            {
                //Analytics Application
                Analytics.Client.Track(Settings.MobilePhone, "Click on Wound Body Review"
                , new Properties(){{"User Email" ,Settings.Email}
                });
                Navigation.PushAsync(new Wound_Assessment(clientIndex));
            }
            catch (Exception ex) 
            { 
                //Analytics Application
                Analytics.Client.Track(Settings.MobilePhone, "Exception"
                , new Properties(){{"User Email" ,Settings.Email},
                {"Exception Message",ex.Message},
                {"Exception",ex.StackTrace}});
            }
        }

        /// <summary>
        /// Toggles a checkbox row. It expects the row (image, label) inside a Grid with a ClassId,
        /// and that Grid inside a StackLayout whose second child is the "Other" entry, which is the
        /// shape createCheckboxGroup builds.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stk = (StackLayout)sender;
                Grid grd = (Grid)stk.Parent;
                StackLayout stk2 =  (StackLayout)grd.Parent;
                // Enter cell
                Entry enterOther = (Entry)stk2.Children[1];

                Image img = (Image)stk.Children[0];
                Label desc = (Label)stk.Children[1];
                // A source set from a string becomes a FileImageSource, whose ToString gives
                // "File: " plus the file name, so the current image file serves as the checked
                // state.
                if (img.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    img.Source = "NU_check_box_Checked.png";
                    //For Enter Cell
                    if (desc.Text.Equals("Other"))
                    {
                        enterOther.IsVisible = true;
                    }
                    // Ticking a "no problems" box hides the section after its container. Example:
                    // if the container is root child 3, child 4 is hidden. That child must be a
                    // StackLayout, or the cast throws and the catch leaves the rest unchanged.
                    if (grd.ClassId.Equals("noHeadProblems") || grd.ClassId.Equals("noSkinProblems") )
                    {
                       int index = root.Children.IndexOf(stk2);
                       StackLayout sublayout = (StackLayout)root.Children[index+1];
                       sublayout.IsVisible = false;
                    }
                }
                else if (img.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    img.Source = "NU_check_box_Unchecked.png";
                    //For Enter Cell
                    enterOther.IsVisible = false;

                    // Unticking the "no problems" box shows that following section again, with its
                    // earlier ticks still in place.
                    if (grd.ClassId.Equals("noHeadProblems") || grd.ClassId.Equals("noSkinProblems"))
                    {
                        int index = root.Children.IndexOf(stk2);
                        StackLayout sublayout = (StackLayout)root.Children[index + 1];
                        sublayout.IsVisible = true;
                    }
                }
                else if (img.Source.ToString().Equals("File: NU_arrowRight.png"))
                {
                }
            }
            catch (Exception exx)
            {
                // Errors from an unexpected layout shape end up here; the row keeps whatever state
                // it had reached.
                Element img = sender as Element;
                if (img?.ClassId == "diagnosis")
                {
                    
                }else if (img?.ClassId == "devices")
                {
                   
                }
                else
                {
                   
                }
                    
            }

        }

        /// <summary>
        /// Lays options out four to a row. Row i advances after every fourth option, so six options
        /// fill row 0, columns 0 to 3, then row 1, columns 0 and 1. One RowDefinition is added per
        /// option.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {

            // The ClassId is what TappedRadio_Tapped tests; "isWound" ties the grid to
            // woundLayout.
            Grid grid = new Grid { ClassId = id, RowSpacing = 0, ColumnSpacing = 5 };

            int i = 0, j;
            for (j = 0; j < list.Count; j++)
            {
                StackLayout stackLayoutZeroTwo = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                Label label = addElements.addLabels(list[j], "#000000", 10);
                label.VerticalTextAlignment = TextAlignment.Center;


                // Every option starts unchecked; the selection exists only as the image each row
                // shows.
                Image radioButtonImage = new Image
                {
                    Source = "NU_radio_unchecked.png",
                    WidthRequest = 20,
                    HeightRequest = 20
                };

                stackLayoutZeroTwo.Children.Add(radioButtonImage);
                // The image is child 0 and the label child 1; TappedRadio_Tapped reads them by
                // these positions.
                stackLayoutZeroTwo.GestureRecognizers.Add(radioBtn);

                stackLayoutZeroTwo.Children.Add(label);

                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                if (j % 4 == 0)
                {
                    grid.Children.Add(stackLayoutZeroTwo, 0, i);
                }
                else if (j % 4 == 1)
                {
                    grid.Children.Add(stackLayoutZeroTwo, 1, i);
                }
                else if (j % 4 == 2)
                {
                    grid.Children.Add(stackLayoutZeroTwo, 2, i);
                }
                else
                {
                    grid.Children.Add(stackLayoutZeroTwo, 3, i++);
                }
            }

            return grid;
        }

        /// <summary>
        /// Toggles a row built by createCheckboxSubGroup and shows or hides the sub-option grid
        /// placed right after it in the same StackLayout.
        /// </summary>
        private void subCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stk = (StackLayout)sender;
                StackLayout layout = new StackLayout();
                int index = 0;
                bool noRedirect=false;
                // A row whose parent is not a StackLayout, such as a sub item inside the Grid
                // built by createCheckboxSubGroup, fails this cast. It then only has its image
                // toggled.
                try
                {
                    layout = (StackLayout)stk.Parent;
                    index = layout.Children.IndexOf(stk);
                }
                catch(Exception exx)
                {
                    noRedirect = true;
                }


                Image img = (Image)stk.Children[0];
                Label desc = (Label)stk.Children[1];

                if (img.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    img.Source = "NU_check_box_Checked.png";
                    if (!noRedirect)
                    {
                       // index + 1 is the hidden sub-option grid added right after this row, so
                       // ticking reveals its options.
                       Grid grd = (Grid)layout.Children[index + 1];
                       grd.IsVisible = true;
                    }
                }
                else if (img.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    img.Source = "NU_check_box_Unchecked.png";
                    if (!noRedirect)
                    {
                       // Unticking hides the sub options but leaves their own images as they were.
                       Grid grd = (Grid)layout.Children[index + 1];
                       grd.IsVisible = false;
                    }
                }
                else if (img.Source.ToString().Equals("File: NU_arrowRight.png"))
                {
                }
            }
            catch (Exception exx)
            {

            }
        }

        /// <summary>
        /// Single choice per grid. Tapping the selected option clears it and leaves nothing
        /// selected; tapping another selects it and clears every other option. Each child of the
        /// grid must be a StackLayout with its image first, or the casts throw.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout stk = (StackLayout)sender;
            Label label = (Label)stk.Children[1];
            Grid layout = (Grid)stk.Parent;
            int index = layout.Children.IndexOf(stk);
            Image img = (Image)stk.Children[0];

            if (img.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                img.Source = "NU_radio_unchecked.png";
                // Clearing the wound answer hides the wound details, the same as picking "No".
                if (layout.ClassId.Equals("isWound"))
                {
                    woundLayout.IsVisible = false;
                }
            }
            else
            {
                // Visits every option in the grid, so the previous choice is reset without being
                // tracked anywhere.
                for (int i = 0; i < layout.Children.Count; i++)
                {
                    StackLayout stkInner = (StackLayout)layout.Children[i];
                    Image image = (Image)stkInner.Children[0];
                    if (i == index)
                    {
                        image.Source = "NU_checked_radio.png";
                        if (layout.ClassId.Equals("isWound"))
                        {
                            // Only the exact label texts "Yes" and "No" change woundLayout; other
                            // labels in the "isWound" grid leave it as it is.
                            if (label.Text == "Yes")
                            {
                                woundLayout.IsVisible = true;
                            }
                            else if (label.Text == "No")
                            {
                                woundLayout.IsVisible = false;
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
        /// Each item is "label,state". Part 0 becomes the label, and "Checked" in part 1 ticks the
        /// box. An item with no comma throws on list2[1], and the catch makes the method return
        /// null.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            try
            {

                StackLayout stackV = new StackLayout();

                Grid grid = new Grid { ClassId = id, ColumnSpacing = 15 };

                int i = 0, j;
                for ( j = 0; j < list.Count; j++)
                {
                    StackLayout stackLayoutZeroTwo = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal
                    };
                    // Split on every comma, so a label that contains a comma is cut at it and its
                    // second piece is read as the state.
                    string[] list2 = list[j].Split(',');
                    Label label = addElements.addLabels(list2[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    string checkBox="";
                    if (list2[1].Equals("Checked"))
                    {
                        checkBox = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        checkBox = "NU_check_box_Unchecked.png";
                    }
                    Image radioButtonImage = new Image
                    {
                        Source = checkBox,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };
                    
                    stackLayoutZeroTwo.Children.Add(radioButtonImage);
                    stackLayoutZeroTwo.GestureRecognizers.Add(radioBtn);
                    stackLayoutZeroTwo.Children.Add(label);

                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    // Three column definitions are added on the first pass only, one for each of
                    // columns 0 to 2 that receive children.
                    if (j == 0)
                    {
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    }

                    // Three per row. Seven items fill row 0 (items 0 to 2), row 1 (items 3 to 5)
                    // and row 2, column 0 (item 6).
                    if (j % 3 == 0)
                    {
                        grid.Children.Add(stackLayoutZeroTwo, 0, i);
                    }
                    else if (j % 3 == 1)
                    {
                        grid.Children.Add(stackLayoutZeroTwo, 1, i);
                    }
                    else
                    {
                        grid.Children.Add(stackLayoutZeroTwo, 2, i++);
                    }
                    
                }
                stackV.Children.Add(grid);
                // A new hidden entry for each group. It sits at index 1 of the returned stack,
                // where CheckBoxclicked_Tapped finds it through stk2.Children[1].
                otherLimitation = new Entry() { Placeholder = "Enter Here" ,IsVisible=false};
                stackV.Children.Add(otherLimitation);
                return stackV;
            }
            catch (Exception ex)
            {
                // Callers get null for any failure, including a malformed item.
                return null;
            }

        }
        /// <summary>
        /// Builds a list where each main row is followed by a hidden Grid of sub options. Every sub
        /// option sits in row 0 in its own column k, so they appear side by side. Main rows parse
        /// "label,state" like createCheckboxGroup.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout stackV = new StackLayout();
                StackLayout main = new StackLayout { ClassId = id };
                int j,k;
                for (j = 0; j < list.Count; j++)
                {
                    StackLayout stackLayoutZeroTwo = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal
                    };

                    string[] list2 = list[j].Split(',');
                    
                    Label label = addElements.addLabels(list2[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    string checkBox = "";
                    
                    if (list2[1].Equals("Checked"))
                    {
                        checkBox = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        checkBox = "NU_check_box_Unchecked.png";
                    }
                    
                    Image radioButtonImage = new Image
                    {
                        Source = checkBox,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };
                    stackLayoutZeroTwo.Children.Add(radioButtonImage);
                    stackLayoutZeroTwo.GestureRecognizers.Add(radioBtn);

                    
                    stackLayoutZeroTwo.Children.Add(label);

                
                    Grid grid2 = new Grid(){IsVisible=false};
                    for (k = 0; k < subList.Count; k++)
                    {
                        StackLayout sublayout = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Margin = new Thickness(10, 0, 0, 0)
                        };

                        string[] list3 = subList[k].Split(',');
                        

                        Label label2 = addElements.addLabels(list3[0], "#000000", 10);
                        label2.VerticalTextAlignment = TextAlignment.Center;
                        string checkBox2 = "";
                        if (list3[1].Equals("Checked"))
                        {
                            
                        }
                        else
                        {

                        }
                        // Each sub option's image is copied from its parent row's state, so it
                        // starts ticked exactly when the parent does.
                        checkBox2 = checkBox;
                        Image radioButtonImage2 = new Image
                        {
                            Source = checkBox2,
                            WidthRequest = 20,
                            HeightRequest = 20
                        };
                        sublayout.Children.Add(radioButtonImage2);
                        // Sub options use the same recognizer as the main rows.
                        sublayout.GestureRecognizers.Add(radioBtn);


                        sublayout.Children.Add(label2);

                        grid2.Children.Add(sublayout, k, 0);
   
                    }
                    main.Children.Add(stackLayoutZeroTwo);
                    // The row is added first and its grid right after, the pairing
                    // subCheckBoxclicked_Tapped relies on when it looks at index + 1.
                    main.Children.Add(grid2);

                }                
                stackV.Children.Add(main); 
                return stackV;
            }
            catch (Exception ex)
            {
                // Null is returned for any failure, for instance an item or sub item without a
                // comma.
                return null;
            }

        }
        /// <summary>
        /// Rates the right shoulder as "Rad" and swaps icon set 1 so that only the first face shows
        /// its selected image while the other four show their "_first" images.
        /// </summary>
        private void MoodSmile1(object sender, EventArgs args)
        {
            try
            {
                // Each mood handler writes the field of its own body part only.
                strShoulderRight = "Rad";
                icon_smile_mood1.Source = "smile.png";
                icon_good_mood1.Source = "good_first.png";
                icon_meh_mood1.Source = "meh_first.png";
                icon_bad_mood1.Source = "Bad_first.png";
                icon_awful_mood1.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                //Analytics Application
                Analytics.Client.Track(Settings.MobilePhone, "Exception"
                , new Properties(){{"Exception ",ex.StackTrace},
                    {"Exception Message ",ex.Message},
                    {"Exception Class ","Pain"}
                });
                // This handler tracks the exception and then rethrows it, unlike the other mood
                // handlers.
                throw ex;
            }
        }

        /// <summary>
        /// Left shoulder rating, using icon set 2. Errors are tracked and the handler then returns
        /// normally.
        /// </summary>
        private void MoodRad2(object sender, EventArgs args)
        {
            try
            {
                strShoulderLeft = "Rad";
                icon_smile_mood2.Source = "smile.png";
                icon_good_mood2.Source = "good_first.png";
                icon_meh_mood2.Source = "meh_first.png";
                icon_bad_mood2.Source = "Bad_first.png";
                icon_awful_mood2.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                //Analytics Application
                Analytics.Client.Track(Settings.MobilePhone, "Exception"
                , new Properties(){{"Exception ",ex.StackTrace},
                    {"Exception Message ",ex.Message},
                    {"Exception Class ","Pain"}
                });
                ex.GetBaseException();
            }
        }

        /// <summary>
        /// Opens the notifications page. The push is not awaited, so later failures in it do not
        /// reach this catch.
        /// </summary>
        private void OnNotificationCLick(object sender, EventArgs e)
        {
            try
            {
                    Navigation.PushAsync(new Notification_Form());
              
            }
            catch (Exception ex)
            {

                //Analytics Application
                Analytics.Client.Track(Settings.MobilePhone, "Exception"
                , new Properties(){{"Exception ",ex.StackTrace},
                    {"Exception Message ",ex.Message},
                    {"Exception Class ","Pain"}
                });
            }

        }

        /// <summary>
        /// Right elbow rating, icon set 3, with the same icon swap as MoodSmile1.
        /// </summary>
        private void MoodSmile3(object sender, EventArgs args)
        {
            try
            {
                strElbowRight = "Rad";
                icon_smile_mood3.Source = "smile.png";
                icon_good_mood3.Source = "good_first.png";
                icon_meh_mood3.Source = "meh_first.png";
                icon_bad_mood3.Source = "Bad_first.png";
                icon_awful_mood3.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                //Analytics Application
                Analytics.Client.Track(Settings.MobilePhone, "Exception"
                , new Properties(){{"Exception ",ex.StackTrace},
                    {"Exception Message ",ex.Message},
                    {"Exception Class ","Pain"}
                });
                // The call's result is not used, so after tracking, the handler returns normally.
                ex.GetBaseException();
            }
        }

        /// <summary>
        /// Left elbow rating, icon set 4.
        /// </summary>
        private void MoodSmile4(object sender, EventArgs args)
        {
            try
            {
                strElbowLeft = "Rad";
                icon_smile_mood4.Source = "smile.png";
                icon_good_mood4.Source = "good_first.png";
                icon_meh_mood4.Source = "meh_first.png";
                icon_bad_mood4.Source = "Bad_first.png";
                icon_awful_mood4.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                //Analytics Application
                Analytics.Client.Track(Settings.MobilePhone, "Exception"
                , new Properties(){{"Exception ",ex.StackTrace},
                    {"Exception Message ",ex.Message},
                    {"Exception Class ","Pain"}
                });
                ex.GetBaseException();
            }
        }

        /// <summary>
        /// Chest rating, icon set 5.
        /// </summary>
        private void MoodSmile5(object sender, EventArgs args)
        {
            try
            {
                strChest = "Rad";
                icon_smile_mood5.Source = "smile.png";
                icon_good_mood5.Source = "good_first.png";
                icon_meh_mood5.Source = "meh_first.png";
                icon_bad_mood5.Source = "Bad_first.png";
                icon_awful_mood5.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                //Analytics Application
                Analytics.Client.Track(Settings.MobilePhone, "Exception"
                , new Properties(){{"Exception ",ex.StackTrace},
                    {"Exception Message ",ex.Message},
                    {"Exception Class ","Pain"}
                });
                ex.GetBaseException();
            }
        }

        /// <summary>
        /// Right hand rating, icon set 6.
        /// </summary>
        private void MoodSmile6(object sender, EventArgs args)
        {
            try
            {
                strHandRight = "Rad";
                icon_smile_mood6.Source = "smile.png";
                icon_good_mood6.Source = "good_first.png";
                icon_meh_mood6.Source = "meh_first.png";
                icon_bad_mood6.Source = "Bad_first.png";
                icon_awful_mood6.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                //Analytics Application
                Analytics.Client.Track(Settings.MobilePhone, "Exception"
                , new Properties(){{"Exception ",ex.StackTrace},
                    {"Exception Message ",ex.Message},
                    {"Exception Class ","Pain"}
                });
                ex.GetBaseException();
            }
        }

        /// <summary>
        /// Left hand rating, icon set 7.
        /// </summary>
        private void MoodSmile7(object sender, EventArgs args)
        {
            try
            {
                strHandLeft = "Rad";
                icon_smile_mood7.Source = "smile.png";
                icon_good_mood7.Source = "good_first.png";
                icon_meh_mood7.Source = "meh_first.png";
                icon_bad_mood7.Source = "Bad_first.png";
                icon_awful_mood7.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                //Analytics Application
                Analytics.Client.Track(Settings.MobilePhone, "Exception"
                , new Properties(){{"Exception ",ex.StackTrace},
                    {"Exception Message ",ex.Message},
                    {"Exception Class ","Pain"}
                });
                ex.GetBaseException();
            }
        }

        /// <summary>
        /// Right knee rating, icon set 8.
        /// </summary>
        private void MoodSmile8(object sender, EventArgs args)
        {
            try
            {
                strKneeRight = "Rad";
                icon_smile_mood8.Source = "smile.png";
                icon_good_mood8.Source = "good_first.png";
                icon_meh_mood8.Source = "meh_first.png";
                icon_bad_mood8.Source = "Bad_first.png";
                icon_awful_mood8.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                //Analytics Application
                Analytics.Client.Track(Settings.MobilePhone, "Exception"
                , new Properties(){{"Exception ",ex.StackTrace},
                    {"Exception Message ",ex.Message},
                    {"Exception Class ","Pain"}
                });
                ex.GetBaseException();
            }
        }

        /// <summary>
        /// Left knee rating, icon set 9; errors are tracked under the class name "Pain", as in the
        /// other mood handlers.
        /// </summary>
        private void MoodSmile9(object sender, EventArgs args)
        {
            try
            {
                strKneeLeft = "Rad";
                icon_smile_mood9.Source = "smile.png";
                icon_good_mood9.Source = "good_first.png";
                icon_meh_mood9.Source = "meh_first.png";
                icon_bad_mood9.Source = "Bad_first.png";
                icon_awful_mood9.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                //Analytics Application
                Analytics.Client.Track(Settings.MobilePhone, "Exception"
                , new Properties(){{"Exception ",ex.StackTrace},
                    {"Exception Message ",ex.Message},
                    {"Exception Class ","Pain"}
                });
                ex.GetBaseException();
            }
        }
    }
}
