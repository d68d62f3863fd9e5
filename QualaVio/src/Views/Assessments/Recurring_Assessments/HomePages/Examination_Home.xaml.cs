/*
 * Builds the examination hub for one appointment: eight tappable tiles (cognitive and mental, head
 * and skin, digestion, cardio and pulmonary, mobility, vitals, nutrition, pain), each showing
 * small tick icons for its sub-sections. Every time the page appears, LoadView may first append an
 * "Examination" entry to the shared AssessmentsView.AllTabsList and save that list through
 * DBConnection. It then reads the saved list back for the appointment chosen by clientIndex and
 * ticks the icons whose tab names match. Tap_Tapped reads the tapped tile's ClassId, sends an
 * analytics event and pushes the matching section page with the same clientIndex, so returning
 * from it redraws the ticks.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Utils;
using QualaVio.Views.Assessments;
using QualaVio.Views.Assessments.Recurring_Assessments.Examination;
using QualaVio.Views.Assessments.Recurring_Assessments.Examination.Nutritions;
using QualaVio.Views.Home;
using Segment;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.HomePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Examination_Home : ContentPage
    {
        /// <summary>
        /// Index into Date_Shifts.strAppointmentId; it picks the appointment whose ticks are saved
        /// and read here, and it is passed unchanged to every section page opened from a tile.
        /// </summary>
        int clientIndex;
        public static int vitalsCount;
        /// <summary>
        /// Shared DefaultManager connection, used both to save the "Examination" entry and to read
        /// the checked tabs back in LoadView.
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// Runs on first display and again whenever a pushed section page is popped, so ticks saved
        /// by those pages show up. LoadView is async void, so it returns at its first pending await
        /// and base.OnAppearing then runs while the rebuild is still going.
        /// </summary>
        protected override void OnAppearing()
        {
            LoadView();
            base.OnAppearing();
        }
        /// <summary>
        /// Only stores state and logs the screen; the tiles are built later in LoadView, on every
        /// appearance rather than once here.
        /// </summary>
        public Examination_Home(int clientIndex)
        {

            this.clientIndex = clientIndex;
            // Must run before LoadView touches the XAML-declared root grid and overlay, which it
            // creates.
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
            // Segment screen event keyed by the stored phone number, logged once per page instance
            // and not on each return to the page.
            Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Examination Home Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
        }

        /// <summary>
        /// Rebuilds every tile from scratch and then sets tick icons from the stored tab list. The
        /// overlay covers the page from the start of the method until the grid is filled, or until
        /// an exception reaches the outer catch.
        /// </summary>
        async void LoadView()
        {
            try
            {

                // Clearing is needed because this method runs on every appearance; without it a
                // second set of eight frames would be added to the same grid cells.
                root.Children.Clear();
                overlay.IsVisible = true;
                // When ExamTabCount is 17 or more, nothing is recorded and the method goes
                // straight to building the tiles; below 17, an "Examination" entry is added and
                // saved first.
                if (RecurringAssessment_Home.ExamTabCount >= 17)
                {

                }

                else
                {
                    try
                    {
                        // Shared static counter, raised by one on each appearance that passes the
                        // ExamTabCount check.
                        AssessmentsView.SupervisoryCount = AssessmentsView.SupervisoryCount + 1;
                        CheckTabsModel checkTabsModel = new CheckTabsModel();
                        AddCheckTabs addCheckTabs = new AddCheckTabs();
                        // An out-of-range clientIndex throws here; the empty inner catch then
                        // skips the save, and building goes on.
                        addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                        addCheckTabs.isTabChecked = true;
                        // Stores the current ExamTabCount in the entry as it stands at this
                        // moment.
                        addCheckTabs.examTabCount = RecurringAssessment_Home.ExamTabCount;
                        addCheckTabs.tabName = "Examination";
                        checkTabsModel.DataList.Add(addCheckTabs);

                        // AllTabsList is static and shared, so each qualifying appearance appends
                        // another "Examination" entry. The whole list, with entries from any
                        // appointment, is what gets saved below.
                        AssessmentsView.AllTabsList.Add(addCheckTabs);
                        // The table row stores the full shared list as ListCheckedTabs. That is
                        // why the read further down filters entries by appointment id.
                        CheckedTabs_Table model = new CheckedTabs_Table
                        {
                            TabName = "Examination",
                            AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                            IsTabChecked = true,
                            ListCheckedTabs = AssessmentsView.AllTabsList
                        };
                        // Awaited before the read further down, so the read-back for this
                        // appointment already sees this save.
                        await dBConnection.AddCheckedTabs(model);
                    }
                    catch (Exception ex)
                    {
                    }
                }
                #region TapGestureRecognizer
                // One recognizer serves all eight frames; Tap_Tapped tells them apart only by each
                // frame's ClassId.
                var Tap = new TapGestureRecognizer();
                Tap.Tapped += Tap_Tapped;

                // Each ClassId below must equal, case and all, a string compared in Tap_Tapped; a
                // frame whose ClassId matches no branch does nothing when tapped.
                Frame cognitiveFrame = new Frame
                {
                    CornerRadius = 0,
                    Padding = 0,
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    ClassId = "cognitive",
                    BackgroundColor = Color.FromHex("f0efed"),
                };
                Frame HeadSkinFrame = new Frame
                {
                    CornerRadius = 0,
                    Padding = 0,
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    ClassId = "head",
                    BackgroundColor = Color.FromHex("f0efed"),
                };
                Frame Digestion_FrameFrame = new Frame
                {
                    CornerRadius = 0,
                    Padding = 0,
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    ClassId = "digestion",
                    BackgroundColor = Color.FromHex("f0efed"),
                };
                Frame Cardio_FrameFrame = new Frame
                {
                    CornerRadius = 0,
                    Padding = 0,
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    ClassId = "cardio",
                    BackgroundColor = Color.FromHex("f0efed"),
                };
                Frame Mobility_FrameFrame = new Frame
                {
                    CornerRadius = 0,
                    Padding = 0,
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    ClassId = "mobility",
                    BackgroundColor = Color.FromHex("f0efed"),
                };
                Frame Vitals_FrameFrame = new Frame
                {
                    CornerRadius = 0,
                    Padding = 0,
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    ClassId = "vitals",
                    BackgroundColor = Color.FromHex("f0efed"),
                };
                Frame Activities_FrameFrame = new Frame
                {
                    CornerRadius = 0,
                    Padding = 0,
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    ClassId = "nutrition",
                    BackgroundColor = Color.FromHex("f0efed"),
                };
                Frame Cue_FrameFrame = new Frame
                {
                    CornerRadius = 0,
                    Padding = 0,
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    ClassId = "pain",
                    BackgroundColor = Color.FromHex("f0efed"),
                };
                // The same recognizer instance is attached to each frame, so a single Tapped
                // handler fires with the frame as sender.
                cognitiveFrame.GestureRecognizers.Add(Tap);
                HeadSkinFrame.GestureRecognizers.Add(Tap);
                Digestion_FrameFrame.GestureRecognizers.Add(Tap);
                Cardio_FrameFrame.GestureRecognizers.Add(Tap);
                Mobility_FrameFrame.GestureRecognizers.Add(Tap);
                Vitals_FrameFrame.GestureRecognizers.Add(Tap);
                Activities_FrameFrame.GestureRecognizers.Add(Tap);
                Cue_FrameFrame.GestureRecognizers.Add(Tap);

                // Captions shown under each tile's picture; only the text differs between them.
                var Cognitive_mentalLabel = new Label
                {
                    Text = "Cognitive & Mental",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromHex("#393939")
                };
                var HeadSkinLabel = new Label
                {
                    Text = "Head & Skin",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromHex("#393939")
                };
                var DigestionLabel = new Label
                {
                    Text = "Digestion",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromHex("#393939")
                };
                var CardioLabel = new Label
                {
                    Text = "Cardio & Pulmonary",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromHex("#393939")
                };
                var MobilityLabel = new Label
                {
                    Text = "Mobility",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromHex("#393939")
                };
                var VitalsLabel = new Label
                {
                    Text = "Vitals",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromHex("#393939")
                };
                var ActivitiesLabel = new Label
                {
                    Text = "Nutrition",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromHex("#393939")
                };
                var CueLabel = new Label
                {
                    Text = "Pain",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromHex("#393939")
                };

                #region Cognitive and Mental content View
                // Each tile is a vertical stack: a 100x100 picture, its caption, then a grid of
                // 20x20 status icons, one per sub-section, at columns 0, 1, 2 of row 0. Every icon
                // starts as tab_unchecked.png and is swapped later by the name rules.
                StackLayout cognitiveStackLayouts = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                };

                Image cognitive_mental = new Image { Source = "cognitive_mental.png", HeightRequest = 100, WidthRequest = 100 };

                cognitiveStackLayouts.Children.Add(cognitive_mental);
                cognitiveStackLayouts.Children.Add(Cognitive_mentalLabel);

                // Three icons: columns 0, 1 and 2 are ticked by tab names containing "Neurology",
                // "Speech" and "Mental".
                Grid cognitive_mentalGrid = new Grid { Margin = new Thickness(10), ColumnSpacing = 2 };
                StackLayout Cognitive_mentalStackLayout_tab1 = new StackLayout();
                Image cognitive_mentalImages_tab1 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Cognitive_mentalStackLayout_tab1.Children.Add(cognitive_mentalImages_tab1);
                cognitive_mentalGrid.Children.Add(Cognitive_mentalStackLayout_tab1, 0, 0);

                StackLayout Cognitive_mentalStackLayou_tab2 = new StackLayout();
                Image cognitive_mentalImages_tab2 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Cognitive_mentalStackLayou_tab2.Children.Add(cognitive_mentalImages_tab2);
                cognitive_mentalGrid.Children.Add(Cognitive_mentalStackLayou_tab2, 1, 0);

                StackLayout Cognitive_mentalStackLayou_tab3 = new StackLayout();
                Image cognitive_mentalImages_tab3 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Cognitive_mentalStackLayou_tab3.Children.Add(cognitive_mentalImages_tab3);
                cognitive_mentalGrid.Children.Add(Cognitive_mentalStackLayou_tab3, 2, 0);
                cognitiveStackLayouts.Children.Add(cognitive_mentalGrid);

                #endregion

                #region  HeadSkin_StackLayout
                // Same tile shape as the cognitive tile, with the head and skin picture and
                // caption.
                StackLayout headSkunStackLayouts = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,

                };
                Image NU_Head_Skin = new Image { Source = "NU_Head_Skin.png", HeightRequest = 100, WidthRequest = 100 };

                headSkunStackLayouts.Children.Add(NU_Head_Skin);
                headSkunStackLayouts.Children.Add(HeadSkinLabel);

                // Three icons: columns 0, 1 and 2 follow "ENT", "Eyes" and "Skin".
                Grid HeadSkin_StackLayout = new Grid { Margin = new Thickness(10), ColumnSpacing = 2 };
                StackLayout HeadSkinStackLayout_tab1 = new StackLayout();
                Image HeadSkunImage_tab1 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                HeadSkinStackLayout_tab1.Children.Add(HeadSkunImage_tab1);
                HeadSkin_StackLayout.Children.Add(HeadSkinStackLayout_tab1, 0, 0);

                StackLayout HeadSkinStackLayout_tab2 = new StackLayout();
                Image HeadSkunImage_tab2 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                HeadSkinStackLayout_tab2.Children.Add(HeadSkunImage_tab2);
                HeadSkin_StackLayout.Children.Add(HeadSkinStackLayout_tab2, 1, 0);

                StackLayout HeadSkinStackLayout_tab3 = new StackLayout();
                Image HeadSkunImage_tab3 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                HeadSkinStackLayout_tab3.Children.Add(HeadSkunImage_tab3);
                HeadSkin_StackLayout.Children.Add(HeadSkinStackLayout_tab3, 2, 0);
                headSkunStackLayouts.Children.Add(HeadSkin_StackLayout);
                #endregion

                #region  Diagestion View
                // Same tile shape, with the digestion picture and caption.
                StackLayout digestionStackLayouts = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                };
                Image NU_Digestion = new Image { Source = "NU_Digestion.png", HeightRequest = 100, WidthRequest = 100 };

                digestionStackLayouts.Children.Add(NU_Digestion);
                digestionStackLayouts.Children.Add(DigestionLabel);

                // Three icons: columns 0, 1 and 2 follow "Mouth", "Gastrointestinal" and
                // "Genitourinary".
                Grid Digestion_StackLayout = new Grid { Margin = new Thickness(10), ColumnSpacing = 2 };
                StackLayout Digestion_StackLayout_tab1 = new StackLayout();
                Image Digestion_Images_tab1 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Digestion_StackLayout_tab1.Children.Add(Digestion_Images_tab1);
                Digestion_StackLayout.Children.Add(Digestion_StackLayout_tab1, 0, 0);

                StackLayout Digestion_StackLayout_tab2 = new StackLayout();
                Image Digestion_Images_tab2 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Digestion_StackLayout_tab2.Children.Add(Digestion_Images_tab2);
                Digestion_StackLayout.Children.Add(Digestion_StackLayout_tab2, 1, 0);
                StackLayout Digestion_StackLayout_tab3 = new StackLayout();
                Image Digestion_Images_tab3 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Digestion_StackLayout_tab3.Children.Add(Digestion_Images_tab3);
                Digestion_StackLayout.Children.Add(Digestion_StackLayout_tab3, 2, 0);
                digestionStackLayouts.Children.Add(Digestion_StackLayout);

                #endregion

                #region  CardioStackLayouts View

                // Same tile shape, with the cardio and pulmonary picture and caption.
                StackLayout cardioStackLayouts = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                };
                Image NU_Cardio_Pulmonary = new Image { Source = "NU_Cardio_Pulmonary.png", HeightRequest = 100, WidthRequest = 100 };

                cardioStackLayouts.Children.Add(NU_Cardio_Pulmonary);
                cardioStackLayouts.Children.Add(CardioLabel);

                // Only two icons here: column 0 follows "Cardiovascular" and column 1 follows
                // "Pulmonary".
                Grid Cardio_StackLayouts = new Grid { Margin = new Thickness(10), ColumnSpacing = 2 };
                StackLayout Cardio_StackLayout_tab1 = new StackLayout();
                Image Cardio_Images_tab1 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Cardio_StackLayout_tab1.Children.Add(Cardio_Images_tab1);
                Cardio_StackLayouts.Children.Add(Cardio_StackLayout_tab1, 0, 0);

                StackLayout Cardio_StackLayout_tab2 = new StackLayout();
                Image Cardio_Images_tab2 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Cardio_StackLayout_tab2.Children.Add(Cardio_Images_tab2);
                Cardio_StackLayouts.Children.Add(Cardio_StackLayout_tab2, 1, 0);
                cardioStackLayouts.Children.Add(Cardio_StackLayouts);

                #endregion

                #region Mobility Satck Layout

                // Same tile shape, with the mobility picture and caption.
                StackLayout MobilityStackLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                };
                Image nu_Mobility = new Image { Source = "nu_mobility.png", HeightRequest = 100, WidthRequest = 100 };

                MobilityStackLayout.Children.Add(nu_Mobility);
                MobilityStackLayout.Children.Add(MobilityLabel);

                // Three icons: column 0 follows "Limitations", column 1 follows "Tasks" (excluding
                // environment and medication tasks) and column 2 follows "ADL".
                Grid Mobility_StackLayout = new Grid { Margin = new Thickness(10), ColumnSpacing = 2 };
                StackLayout Mobility_StackLayout_tab1 = new StackLayout();
                Image Mobility_Images_tab1 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Mobility_StackLayout_tab1.Children.Add(Mobility_Images_tab1);
                Mobility_StackLayout.Children.Add(Mobility_StackLayout_tab1, 0, 0);
                StackLayout Mobility_StackLayout_tab2 = new StackLayout();
                Image Mobility_Images_tab2 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Mobility_StackLayout_tab2.Children.Add(Mobility_Images_tab2);
                Mobility_StackLayout.Children.Add(Mobility_StackLayout_tab2, 1, 0);
                StackLayout Mobility_StackLayout_tab3 = new StackLayout();
                Image Mobility_Images_tab3 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Mobility_StackLayout_tab3.Children.Add(Mobility_Images_tab3);
                Mobility_StackLayout.Children.Add(Mobility_StackLayout_tab3, 2, 0);

                MobilityStackLayout.Children.Add(Mobility_StackLayout);

                #endregion

                #region   Vitals_StackLayoutss

                // Same tile shape, with the vitals picture and caption.
                StackLayout Vitals_StackLayouts = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                };
                Image NU_Vitals = new Image { Source = "NU_Vitals.png", HeightRequest = 100, WidthRequest = 100 };

                Vitals_StackLayouts.Children.Add(NU_Vitals);
                Vitals_StackLayouts.Children.Add(VitalsLabel);

                // A single icon, ticked only when a Vitals entry also reports at least six vitals
                // exams.
                Grid Vitals_StackLayout = new Grid { Margin = new Thickness(10), ColumnSpacing = 2 };
                StackLayout Vitals_StackLayout_tab1 = new StackLayout();
                Image Vitals_Images_tab1 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Vitals_StackLayout_tab1.Children.Add(Vitals_Images_tab1);
                Vitals_StackLayout.Children.Add(Vitals_StackLayout_tab1, 0, 0);
                Vitals_StackLayouts.Children.Add(Vitals_StackLayout);

                #endregion

                #region  Activities_StackLayouts

                // Despite the Activities names, this tile holds the nutrition picture and caption,
                // and its frame's ClassId is "nutrition".
                StackLayout Activities_StackLayouts = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                };
                Image NU_Nutrition = new Image { Source = "NU_Nutrition.png", HeightRequest = 100, WidthRequest = 100 };

                Activities_StackLayouts.Children.Add(NU_Nutrition);
                Activities_StackLayouts.Children.Add(ActivitiesLabel);

                // Two icons: column 0 for names containing "Nutrition" other than
                // Nutrition_Assessment, and column 1 for Nutrition_Assessment.
                Grid Activities_StackLayout = new Grid { Margin = new Thickness(10), ColumnSpacing = 2 };
                StackLayout Activities_StackLayout_tab1 = new StackLayout();
                Image Activities_Images_tab1 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Activities_StackLayout_tab1.Children.Add(Activities_Images_tab1);
                Activities_StackLayout.Children.Add(Activities_StackLayout_tab1, 0, 0);

                StackLayout Activities_StackLayout_tab2 = new StackLayout();
                Image Activities_Images_tab2 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Activities_StackLayout_tab2.Children.Add(Activities_Images_tab2);
                Activities_StackLayout.Children.Add(Activities_StackLayout_tab2, 1, 0);

                Activities_StackLayouts.Children.Add(Activities_StackLayout);
                #endregion

                #region  Cue_StackLayouts
                // Despite the Cue names, this tile holds the pain picture and caption, and its
                // frame's ClassId is "pain".
                StackLayout Cue_StackLayouts = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                };
                Image NU_Pain = new Image { Source = "NU_Pain.png", HeightRequest = 100, WidthRequest = 100 };

                Cue_StackLayouts.Children.Add(NU_Pain);
                Cue_StackLayouts.Children.Add(CueLabel);

                // A single icon, ticked by any entry whose name contains "Pain".
                Grid Cue_StackLayout = new Grid { Margin = new Thickness(10), ColumnSpacing = 2 };
                StackLayout Cue_StackLayout_tab1 = new StackLayout();
                Image Cue_Images_tab1 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                Cue_StackLayout_tab1.Children.Add(Cue_Images_tab1);
                Cue_StackLayout.Children.Add(Cue_StackLayout_tab1, 0, 0);

                Cue_StackLayouts.Children.Add(Cue_StackLayout);

                #endregion

                // This try is local, so a failed read leaves every icon unchecked but still lets
                // the frames be added to the grid below.
                try
                {
                    // An empty result makes responce[0] throw on the next line; the catch then
                    // leaves all icons as tab_unchecked.png.
                    var responce = await dBConnection.GetCheckedTabs(Date_Shifts.strAppointmentId[clientIndex]);
                    // Only the first stored record's list is read; a null or empty list skips the
                    // rules and keeps every icon unchecked.
                    if (responce[0].ListCheckedTabs != null && responce[0].ListCheckedTabs.Count > 0)
                    {
                        // Each entry is tested against every rule. Several entries for one tab
                        // tick the same icon twice, which has no further effect, and no rule ever
                        // turns a tick back off.
                        foreach (var val in responce.ToList()[0].ListCheckedTabs)
                        {
                            // The saved list is the shared AllTabsList, so entries for other
                            // appointments can be present; only those for this appointment's id
                            // are applied.
                            if (val.appointemtnId.Equals(Date_Shifts.strAppointmentId[clientIndex]))
                            {
                                // Each rule below matches by substring with Contains and is tested
                                // on its own rather than as else-if, so the order of the rules does
                                // not matter. Names that hold another tab's keyword
                                // (Nutrition_Assessment, Environment_Tasks, Medication_Tasks) are
                                // kept off the box that keyword ticks.
                                if (val.tabName.Contains("Neurology") && val.isTabChecked == true)
                                {
                                    cognitive_mentalImages_tab1.Source = "tab_checked.png";
                                }
                                if (val.tabName.Contains("Speech") && val.isTabChecked == true)
                                {
                                    cognitive_mentalImages_tab2.Source = "tab_checked.png";
                                }
                                if (val.tabName.Contains("Mental") && val.isTabChecked == true)
                                {
                                    cognitive_mentalImages_tab3.Source = "tab_checked.png";
                                }
                                // Contains here is case-sensitive, so a name like
                                // Environment_Tasks, which holds "ent" only in lower case, does
                                // not tick this box.
                                if (val.tabName.Contains("ENT") && val.isTabChecked == true)
                                {
                                    HeadSkunImage_tab1.Source = "tab_checked.png";
                                }
                                if (val.tabName.Contains("Eyes") && val.isTabChecked == true)
                                {
                                    HeadSkunImage_tab2.Source = "tab_checked.png";
                                }
                                if (val.tabName.Contains("Skin") && val.isTabChecked == true)
                                {
                                    HeadSkunImage_tab3.Source = "tab_checked.png";
                                }
                                if (val.tabName.Contains("Mouth") && val.isTabChecked == true)
                                {
                                    Digestion_Images_tab1.Source = "tab_checked.png";
                                }
                                if (val.tabName.Contains("Gastrointestinal") && val.isTabChecked == true)
                                {
                                    Digestion_Images_tab2.Source = "tab_checked.png";
                                }
                                if (val.tabName.Contains("Genitourinary") && val.isTabChecked == true)
                                {
                                    Digestion_Images_tab3.Source = "tab_checked.png";
                                }
                                if (val.tabName.Contains("Cardiovascular") && val.isTabChecked == true)
                                {
                                    Cardio_Images_tab1.Source = "tab_checked.png";
                                }
                                if (val.tabName.Contains("Pulmonary") && val.isTabChecked == true)
                                {
                                    Cardio_Images_tab2.Source = "tab_checked.png";
                                }
                                if (val.tabName.Contains("Limitations") && val.isTabChecked == true)
                                {
                                    Mobility_Images_tab1.Source = "tab_checked.png";
                                }
                                // Example: "Environment_Tasks" contains "Tasks" but fails the
                                // first exclusion, so it leaves column 1 of mobility unchecked;
                                // any other name containing "Tasks" ticks it.
                                if (val.tabName.Contains("Tasks") && !val.tabName.Contains("Environment_Tasks") && !val.tabName.Contains("Medication_Tasks") && val.isTabChecked == true)
                                {
                                    Mobility_Images_tab2.Source = "tab_checked.png";
                                }
                                if (val.tabName.Contains("ADL") && val.isTabChecked == true)
                                {
                                    Mobility_Images_tab3.Source = "tab_checked.png";
                                }

                                // Example: "Nutrition_Assessment" contains "Nutrition" and is
                                // excluded here, so it ticks only column 1 in the next rule, while
                                // a plain "Nutrition" ticks only column 0.
                                if (val.tabName.Contains("Nutrition") && !val.tabName.Contains("Nutrition_Assessment") && val.isTabChecked == true)
                                {
                                    Activities_Images_tab1.Source = "tab_checked.png";
                                }
                                if (val.tabName.Contains("Nutrition_Assessment") && val.isTabChecked == true)
                                {
                                    Activities_Images_tab2.Source = "tab_checked.png";
                                }
                                if (val.tabName.Contains("Pain") && val.isTabChecked == true)
                                {
                                    Cue_Images_tab1.Source = "tab_checked.png";
                                }
                                // The extra count condition means an entry with noOfexam_Vitals of
                                // 5 leaves the icon unchecked even when marked checked; 6 or more
                                // ticks it.
                                if (val.tabName.Contains("Vitals") && val.noOfexam_Vitals >= 6 && val.isTabChecked == true)
                                {
                                    Vitals_Images_tab1.Source = "tab_checked.png";
                                }

                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }

                #endregion
                #region Tap Framess Data
                // Contents are attached only after the icon sources are set, and the frames reach
                // the screen only when added to root below, so the ticks show up with the first
                // draw of the grid.
                cognitiveFrame.Content = cognitiveStackLayouts;
                HeadSkinFrame.Content = headSkunStackLayouts;
                Digestion_FrameFrame.Content = digestionStackLayouts;
                Cardio_FrameFrame.Content = cardioStackLayouts;
                Mobility_FrameFrame.Content = MobilityStackLayout;
                Vitals_FrameFrame.Content = Vitals_StackLayouts;
                Activities_FrameFrame.Content = Activities_StackLayouts;
                Cue_FrameFrame.Content = Cue_StackLayouts;
                #endregion

                #region Root StackLayouts
                // Grid.Children.Add takes column then row, giving a two-column, four-row layout:
                // cognitive and head in row 0, digestion and cardio in row 1, mobility and vitals
                // in row 2, nutrition and pain in row 3.
                root.Children.Add(cognitiveFrame, 0, 0);
                root.Children.Add(HeadSkinFrame, 1, 0);
                root.Children.Add(Digestion_FrameFrame, 0, 1);
                root.Children.Add(Cardio_FrameFrame, 1, 1);
                root.Children.Add(Mobility_FrameFrame, 0, 2);
                root.Children.Add(Vitals_FrameFrame, 1, 2);
                root.Children.Add(Activities_FrameFrame, 0, 3);
                root.Children.Add(Cue_FrameFrame, 1, 3);
                #endregion


                // Hidden only after all eight frames are in the grid, so the page is never shown
                // half filled on the normal path.
                overlay.IsVisible = false;
            }
            catch (Exception ex)
            {
                // Hides the overlay so the page is not left covered; the grid may then hold none
                // or only some of the tiles, since the outer try covers the whole build.
                overlay.IsVisible = false;
            }
        }
        /// <summary>
        /// Assigns a new profileHome as MainPage, replacing the whole navigation stack instead of
        /// pushing a page onto it.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {

            Application.Current.MainPage = new profileHome();
        }
        /// <summary>
        /// Shared handler for all eight tiles; it branches on the sender frame's ClassId, logs a
        /// Segment track event with the stored email, and pushes the matching section page.
        /// </summary>
        async void Tap_Tapped(System.Object sender, System.EventArgs e)
        {

            // Tapped event
            var tappedFrame = sender as Frame;
            // Equals is an exact, case-sensitive match, so these strings must stay in step with
            // the ClassId values set in LoadView.
            if (tappedFrame.ClassId.Equals("cognitive"))
            {
                // Each branch logs its own event name under the stored phone number, with the
                // stored email as a property.
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Click on Cognitive and Mental", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email } });
                // The section page gets the same clientIndex; popping it brings this page back,
                // and OnAppearing then rebuilds the ticks from the stored list.
                await Navigation.PushAsync(new Cognitive_Mental(clientIndex));
            }
            else if (tappedFrame.ClassId.Equals("head"))
            {
                try
                {
                    // Same pattern as the cognitive branch, but a failure to track or push is
                    // caught and ignored, so the tap simply does nothing.
                    Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Click on Head and Skin", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email } });
                    // Opens the head and skin section, whose saved tabs feed the ENT, Eyes and
                    // Skin icons on return.
                    await Navigation.PushAsync(new Head_Skin(clientIndex));
                }
                catch (Exception ex)
                {

                }
            }
            else if (tappedFrame.ClassId.Equals("digestion"))
            {
                // Same event-then-push pattern as the other tiles, without a catch around it.
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Click on Digestion", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email } });
                // Opens the digestion section, whose saved tabs feed the Mouth, Gastrointestinal
                // and Genitourinary icons.
                await Navigation.PushAsync(new Digestion_Home(clientIndex));
            }
            else if (tappedFrame.ClassId.Equals("cardio"))
            {
                try
                {
                    Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Click on Cardio and Pulmonary", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email } });
                    // Opens the cardio and pulmonary section; any exception is caught and the page
                    // stays where it is.
                    await Navigation.PushAsync(new Cardio_Pulmonary(clientIndex));
                }
                catch (Exception ex)
                {

                }
            }
            else if (tappedFrame.ClassId.Equals("mobility"))
            {
                try
                {
                    Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Click on Mobility", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email } });
                    // Opens the mobility section, whose saved tabs feed the Limitations, Tasks and
                    // ADL icons.
                    await Navigation.PushAsync(new Mobility(clientIndex));
                }
                catch (Exception ex)
                {

                }

            }
            else if (tappedFrame.ClassId.Equals("vitals"))
            {
                try
                {
                    Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Click on Vitals", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email } });
                    // Opens the vitals section; its tick depends on the stored noOfexam_Vitals
                    // count, not only on the tab being checked.
                    await Navigation.PushAsync(new Vitals_Home(clientIndex));
                }
                catch (Exception ex)
                {

                }

            }
            else if (tappedFrame.ClassId.Equals("nutrition"))
            {
                try
                {
                    // The event name here differs from the tile caption ("Nutritions" against
                    // "Nutrition"); the tile is matched by ClassId, not by this text.
                    Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Click on Nutritions", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email } });
                    // Opens the nutrition section, whose saved tabs feed the two nutrition icons
                    // on return.
                    await Navigation.PushAsync(new Home_Nutritions(clientIndex));
                }
                catch (Exception ex)
                {

                }
            }
            else if (tappedFrame.ClassId.Equals("pain"))
            {
                try
                {
                    Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Click on Pain", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email } });
                    // Opens the pain section, whose saved tab ticks the single pain icon.
                    await Navigation.PushAsync(new Pain(clientIndex));
                }
                catch (Exception ex)
                {

                }

            }

        }
    }

}
