/*
 * Shows the hub page of a recurring assessment: a 3x3 grid of section tiles, each with small ticks
 * marking which of its sub-tabs are done for the current appointment. The three-argument
 * constructor stores the appointment index, the nurse index and the database manager. OnAppearing
 * then runs LoadUI, which rebuilds every tile, asks the database for the checked tabs of that
 * appointment and flips the matching ticks. Only then does it place the tiles in root and hide the
 * overlay. A tap on a tile goes through Tap_Tapped, which tracks the tap and pushes that section's
 * page with the same appointment index. Coming back from a pushed page raises OnAppearing again,
 * so the ticks are rebuilt from fresh data each time.
 */
using System;
using QualaVio.LocalDB;
using QualaVio.Models.OtherModels;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.BillingFinancial;
using QualaVio.Views.Home;
using QualaVio.Views.Notifications;
using Segment;
using Segment.Model;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.HomePages
{
    public partial class RecurringAssessment_Home : ContentPage
    {
        /// <summary>
        /// Set only by the three-argument constructor and read only by the GetCheckedTabs call in
        /// LoadUI. After the parameterless constructor it stays null, so that call throws inside
        /// the inner try.
        /// </summary>
        private DBConnection dBConnection;
        /// <summary>
        /// Static, so one value is shared by every instance of this page and by any other code that
        /// names the class, instead of belonging to a single page.
        /// </summary>
        public static int ExamTabCount;
        /// <summary>
        /// Static like ExamTabCount, so it is not reset when a new page instance is created.
        /// </summary>
        public static int ConsentsCount;
        /// <summary>
        /// One value serves two purposes: it picks the appointment id for the tick lookup, and it
        /// is the argument handed to each section page. Both refer to the same appointment as long
        /// as Date_Shifts.strAppointmentId does not change order.
        /// </summary>
        private int clientIndex;
        /// <summary>
        /// Not used by the lookup. After the parameterless constructor it stays 0, and that 0 is
        /// what the Demographics page receives.
        /// </summary>
        private int nurseIndex;

        /// <summary>
        /// Runs on first display and again on each pop back from a page pushed from here, whether a
        /// section page or the notifications form.
        /// </summary>
        protected override void OnAppearing()
        {
            // LoadUI is async void and returns at its first await, so base.OnAppearing runs before
            // the tick lookup finishes. Tiles are added to root only after that lookup, and the
            // overlay covers the page until then.
            LoadUI();
            base.OnAppearing();
        }

        /// <summary>
        /// Only defers to the base class. The tiles stay in root while the page is hidden and are
        /// removed by the Clear at the start of the next LoadUI.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Only the three-argument constructor sets dBConnection, clientIndex and nurseIndex. With
        /// this one they keep their defaults, so the tick lookup fails inside its catch and every
        /// tick shows unchecked.
        /// </summary>
        public RecurringAssessment_Home()
        {
            // InitializeComponent creates the elements named in the page's XAML, including root
            // and overlay. LoadUI uses both, so this has to run before the page appears.
            InitializeComponent();

        }

        void OnClick(object sender, System.EventArgs e)
        {
            // Replacing MainPage discards this page's navigation stack, unlike the PushAsync used
            // for the sections, so Back does not return here.
            Application.Current.MainPage = new profileHome();
        }

        /// <summary>
        /// index selects this page's appointment in Date_Shifts.strAppointmentId and is handed on
        /// to every section page. nurseIndex is passed only to the Demographics page.
        /// </summary>
        public RecurringAssessment_Home(string type, int index, int nurseIndex)
        {
            // Runs first so that root and overlay exist. The fields set below are read later, when
            // the page appears, not during construction.
            InitializeComponent();
            // Not range-checked here. An index past the end of Date_Shifts.strAppointmentId only
            // surfaces in the lookup, whose inner catch leaves every tick unchecked. The same
            // index is still handed to every section page.
            clientIndex = index;
            this.nurseIndex = nurseIndex;
            // Taken from the static DefaultManager property rather than created here. It is not
            // used until LoadUI awaits GetCheckedTabs.
            dBConnection = DBConnection.DefaultManager;
        }

        /// <summary>
        /// Builds the nine section tiles and their sub-tab ticks, then sets the ticks already
        /// completed for the current appointment. Tiles are placed in root only after the lookup,
        /// whether it succeeds or fails.
        /// </summary>
        async void LoadUI()
        {
            // There are two levels of try. This outer one covers building, analytics and
            // placement. The inner one, around the lookup, only decides whether ticks get checked.
            // A failure caught by the inner block still lets all nine tiles be placed. A failure
            // caught here leaves root with only the tiles added before it, which is none if it
            // happens before the placement block.
            try
            {
                // LoadUI runs on every OnAppearing, so the grid is emptied first. Without this,
                // each return to the page would stack a second set of tiles in the same cells.
                // Rebuilding is also what refreshes the ticks after a section has been completed.
                root.Children.Clear();
                // A screen view is tracked on every appearance, including each return from a
                // section, not once per page instance.
                Analytics.Client.Screen(Settings.MobilePhone, "Recurring Assements Home Screen",
                    new Segment.Model.Properties().Add("type", "QualaVio App"));
                // Shown after the grid has been emptied. While the lookup is awaited, the user
                // sees this cover over an empty grid.
                overlay.IsVisible = true;
                // One recognizer is shared by all nine tiles, and Tap_Tapped tells them apart by
                // ClassId. Each ClassId set below must equal the string its branch compares, case
                // included, or the tap does nothing.
                var tapGestureRecognizer = new TapGestureRecognizer();
                // A new recognizer and new frames are built on every load, and Clear drops the old
                // frames. The handler is therefore attached once to each tile on screen and does
                // not pile up across appearances.
                tapGestureRecognizer.Tapped += Tap_Tapped;

                // Each tile uses the page colour #f0efed over root's #393939 background. Root's
                // 0.5 spacing and padding therefore show as thin dark lines between the tiles.
                var info = new Frame { HasShadow = false };
                // No shadow, a transparent border, zero corner radius and zero padding make each
                // Frame a flat square that fills its cell. The other eight frames repeat the same
                // four settings, so all tiles look alike.
                info.BorderColor = Color.Transparent;
                info.CornerRadius = 0;
                info.Padding = 0;
                info.ClassId = "info";
                info.BackgroundColor = Color.FromHex("#f0efed");

                var history = new Frame { HasShadow = false };
                history.BorderColor = Color.Transparent;
                history.CornerRadius = 0;
                history.Padding = 0;
                history.ClassId = "history";
                history.BackgroundColor = Color.FromHex("#f0efed");

                var currentMedical = new Frame { HasShadow = false };
                currentMedical.BorderColor = Color.Transparent;
                currentMedical.CornerRadius = 0;
                currentMedical.Padding = 0;
                currentMedical.ClassId = "currentMedical";
                currentMedical.BackgroundColor = Color.FromHex("#f0efed");

                var homeE = new Frame { HasShadow = false };
                homeE.BorderColor = Color.Transparent;
                homeE.CornerRadius = 0;
                homeE.Padding = 0;
                // homeE is the key for the Environment tile. Tap_Tapped compares these keys, never
                // the label text, so changing a label does not affect routing.
                homeE.ClassId = "homeE";
                homeE.BackgroundColor = Color.FromHex("#f0efed");

                var medication = new Frame { HasShadow = false };
                medication.BorderColor = Color.Transparent;
                medication.CornerRadius = 0;
                medication.Padding = 0;
                medication.ClassId = "medication";
                medication.BackgroundColor = Color.FromHex("#f0efed");

                var examination = new Frame { HasShadow = false };
                examination.BorderColor = Color.Transparent;
                examination.CornerRadius = 0;
                examination.Padding = 0;
                examination.ClassId = "examination";
                examination.BackgroundColor = Color.FromHex("#f0efed");

                var billing = new Frame { HasShadow = false };
                billing.BorderColor = Color.Transparent;
                billing.CornerRadius = 0;
                billing.Padding = 0;
                // billing is the key for the Billing/Financial tile, which Tap_Tapped sends to
                // Home_BillingFinancial.
                billing.ClassId = "billing";
                billing.BackgroundColor = Color.FromHex("#f0efed");

                var consents = new Frame { HasShadow = false };
                consents.BorderColor = Color.Transparent;
                consents.CornerRadius = 0;
                consents.Padding = 0;
                consents.ClassId = "consents";
                consents.BackgroundColor = Color.FromHex("#f0efed");

                var review = new Frame { HasShadow = false };
                review.BorderColor = Color.Transparent;
                review.CornerRadius = 0;
                review.Padding = 0;
                // review is the key for the tile labelled Signature, and Tap_Tapped opens
                // Signature_Home for it.
                review.ClassId = "review";
                review.BackgroundColor = Color.FromHex("#f0efed");

                /* Gesture recognizing */
                info.GestureRecognizers.Add(tapGestureRecognizer);
                history.GestureRecognizers.Add(tapGestureRecognizer);
                currentMedical.GestureRecognizers.Add(tapGestureRecognizer);
                homeE.GestureRecognizers.Add(tapGestureRecognizer);
                medication.GestureRecognizers.Add(tapGestureRecognizer);
                examination.GestureRecognizers.Add(tapGestureRecognizer);
                billing.GestureRecognizers.Add(tapGestureRecognizer);
                consents.GestureRecognizers.Add(tapGestureRecognizer);
                review.GestureRecognizers.Add(tapGestureRecognizer);

                // All nine labels share one style: 16-point dark text centred both ways, with word
                // wrap. Longer titles such as Current Medical or Billing/Financial can then break
                // onto a second line instead of being cut at the cell edge.
                var lblInfo = new Label
                {
                    Text = "Demographics",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap
                }; var lblHistory = new Label
                {
                    Text = "History",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap
                }; var lblCurrentMedical = new Label
                {
                    Text = "Current Medical",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                var lblHomeE = new Label
                {
                    Text = "Environment",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                var lblMedication = new Label
                {
                    Text = "Medication",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                var lblExamination = new Label
                {
                    Text = "Examination",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap
                };

                // The slash is plain text in the label and plays no part in routing. The tile's
                // key is billing.
                var lblBilling = new Label
                {
                    Text = "Billing/Financial",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                var lblConsents = new Label
                {
                    Text = "Consents",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap
                }; var lblReview = new Label
                {
                    Text = "Signature",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap
                };

                // Each tile's content is a vertical stack of a 100x100 icon, the title label and
                // the ticks grid, in that order. Spacing 0 keeps the three flush, and centring
                // both ways keeps the stack in the middle of its tile.
                var stackDemo = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };
                // A plain file name is given as Source, which Xamarin.Forms converts into a file
                // image source.
                Image demoImg = new Image
                {
                    Source = "demographics.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };

                // The icon is added before the label, so it sits above it. The ticks grid is
                // appended after both, under the label.
                stackDemo.Children.Add(demoImg);
                stackDemo.Children.Add(lblInfo);

                // The ticks grid declares no column definitions, so its columns come from the
                // indices passed to Children.Add. Margin 10 keeps the ticks clear of the label and
                // the tile edges, and ColumnSpacing 2 is the gap between neighbouring ticks.
                var demoTabsGrid = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2
                };
                // Each section has one 20x20 tick per sub-tab, in columns 0, 1 and 2 of its own
                // grid. For Demographics these are the Contacts, Social and Appearance ticks, in
                // that order.
                var stackDT0 = new StackLayout();
                // Every tick starts as tab_unchecked.png. Only the lookup below changes Source,
                // and it reaches each tick through its local variable. Which variable a name check
                // assigns therefore decides which tick lights up, whatever column the tick sits
                // in.
                var ContactsImage1 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackDT0.Children.Add(ContactsImage1);
                // Each tick sits in its own StackLayout at column 0, 1 or 2 of row 0. The column
                // sets only its left-to-right place.
                demoTabsGrid.Children.Add(stackDT0, 0, 0);

                var stackDT1 = new StackLayout();
                var SocialImage1 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackDT1.Children.Add(SocialImage1);
                demoTabsGrid.Children.Add(stackDT1, 1, 0);

                var stackDT2 = new StackLayout();
                var AppearanceImage1 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackDT2.Children.Add(AppearanceImage1);
                demoTabsGrid.Children.Add(stackDT2, 2, 0);
                stackDemo.Children.Add(demoTabsGrid);

                var stackHis = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };
                Image hisImg = new Image
                {
                    Source = "NU_History.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };

                stackHis.Children.Add(hisImg);
                stackHis.Children.Add(lblHistory);

                var hisTabsGrid = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2
                };
                // History ticks, in column order: Medical, Surgeries, Events.
                var stackHT0 = new StackLayout();
                // Set by any tab name containing Medical, not only one equal to it.
                var MedicalImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackHT0.Children.Add(MedicalImage);
                hisTabsGrid.Children.Add(stackHT0, 0, 0);

                var stackHT1 = new StackLayout();
                var SurgeriesImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackHT1.Children.Add(SurgeriesImage);
                hisTabsGrid.Children.Add(stackHT1, 1, 0);

                var stackHT2 = new StackLayout();
                var EventsImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackHT2.Children.Add(EventsImage);
                hisTabsGrid.Children.Add(stackHT2, 2, 0);
                stackHis.Children.Add(hisTabsGrid);

                var stackCurrentMed = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };
                Image curMedImg = new Image
                {
                    Source = "NU_Medical_Treatments.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };

                stackCurrentMed.Children.Add(curMedImg);
                stackCurrentMed.Children.Add(lblCurrentMedical);

                var curMedTabsGrid = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2
                };
                // Current Medical ticks, in column order: Diagnosis, DME, Treatment.
                var stackCMT0 = new StackLayout();
                // The Current Medical ticks are set by names containing Diagnosis, DME and
                // Treatment respectively.
                var DiagnosisImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackCMT0.Children.Add(DiagnosisImage);
                curMedTabsGrid.Children.Add(stackCMT0, 0, 0);

                var stackCMT1 = new StackLayout();
                var DMEImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackCMT1.Children.Add(DMEImage);
                curMedTabsGrid.Children.Add(stackCMT1, 1, 0);

                var stackCMT2 = new StackLayout();
                var TreatmentImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackCMT2.Children.Add(TreatmentImage);
                curMedTabsGrid.Children.Add(stackCMT2, 2, 0);

                stackCurrentMed.Children.Add(curMedTabsGrid);

                var stackHomeE = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };
                Image divImH = new Image
                {
                    Source = "NU_Home_Environment.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };

                stackHomeE.Children.Add(divImH);
                stackHomeE.Children.Add(lblHomeE);

                var homeETabsGrid = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2
                };
                // Environment ticks, in column order: Household, Environment_Tasks,
                // Transportation.
                var stackHET0 = new StackLayout();
                // The variable names differ from the keys here. HouseImage answers to Household,
                // EnvironmentTasksImage to Environment_Tasks and TransportImage to Transportation.
                var HouseImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackHET0.Children.Add(HouseImage);
                homeETabsGrid.Children.Add(stackHET0, 0, 0);

                var stackHET1 = new StackLayout();
                var EnvironmentTasksImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackHET1.Children.Add(EnvironmentTasksImage);
                homeETabsGrid.Children.Add(stackHET1, 1, 0);

                var stackHET2 = new StackLayout();
                var TransportImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackHET2.Children.Add(TransportImage);
                homeETabsGrid.Children.Add(stackHET2, 2, 0);
                stackHomeE.Children.Add(homeETabsGrid);

                var stackMed = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };
                Image divImM = new Image
                {
                    Source = "NU_Medication.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };

                stackMed.Children.Add(divImM);
                stackMed.Children.Add(lblMedication);

                var medTabsGrid = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2
                };
                // Medication ticks, in column order: Pharmacy, Medication_Tasks, List.
                var stackMT0 = new StackLayout();
                // PharmacyImage answers to Pharmacy, MedicationTasksImage to Medication_Tasks and
                // ListImage to List. ListImage is the Medication tick, not the Consents one, which
                // is ListImage1.
                var PharmacyImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackMT0.Children.Add(PharmacyImage);
                medTabsGrid.Children.Add(stackMT0, 0, 0);

                var stackMT1 = new StackLayout();
                var MedicationTasksImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackMT1.Children.Add(MedicationTasksImage);
                medTabsGrid.Children.Add(stackMT1, 1, 0);

                var stackMT2 = new StackLayout();
                var ListImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackMT2.Children.Add(ListImage);
                medTabsGrid.Children.Add(stackMT2, 2, 0);

                stackMed.Children.Add(medTabsGrid);

                var stackMedExam = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };
                Image diviImG = new Image
                {
                    Source = "NU_Examination.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };
                stackMedExam.Children.Add(diviImG);
                stackMedExam.Children.Add(lblExamination);

                var examTabsGrid = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2
                };
                // Examination, Billing, Consents and Signature have a single tick each, in column
                // 0.
                var stackExmT0 = new StackLayout();
                // The single Examination tick, set by any tab name containing Examination.
                var ExaminationImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackExmT0.Children.Add(ExaminationImage);
                examTabsGrid.Children.Add(stackExmT0, 0, 0);

                // Even with a single tick, the grid keeps the same margin as the three-tick tiles,
                // so the tick sits at the same height as in the tiles around it.
                stackMedExam.Children.Add(examTabsGrid);

                var stackMedBilling = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };
                Image diviImP = new Image
                {
                    Source = "billing_financial.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };
                stackMedBilling.Children.Add(diviImP);
                stackMedBilling.Children.Add(lblBilling);
                var billingTabsGrid = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2
                };
                var stackBillT0 = new StackLayout();
                // SchedImage is the Billing tile's only tick. It is set by names containing
                // Schedule, not Billing.
                var SchedImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackBillT0.Children.Add(SchedImage);
                billingTabsGrid.Children.Add(stackBillT0, 0, 0);

                stackMedBilling.Children.Add(billingTabsGrid);

                var stackMedConsents = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };
                Image diviImP1 = new Image
                {
                    Source = "NU_Consents.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };
                stackMedConsents.Children.Add(diviImP1);
                stackMedConsents.Children.Add(lblConsents);
                var consentsTabsGrid = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2
                };
                var stackExmT00 = new StackLayout();
                // ListImage1 is the Consents tick and answers to names containing Consents. The
                // similarly named ListImage belongs to Medication.
                var ListImage1 = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                stackExmT00.Children.Add(ListImage1);
                consentsTabsGrid.Children.Add(stackExmT00, 0, 0);

                stackMedConsents.Children.Add(consentsTabsGrid);

                var stackMedRev = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };
                Image diviImJ = new Image
                {
                    Source = "nu_signature.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };

                stackMedRev.Children.Add(diviImJ);
                stackMedRev.Children.Add(lblReview);

                var reviewTabsGrid = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2
                };
                var reviewTabsGridT0 = new StackLayout();
                // ReviewImage answers only to the full key Recurring_Signature. A tab name
                // containing just Signature does not tick it.
                var ReviewImage = new Image { HeightRequest = 20, WidthRequest = 20, Source = "tab_unchecked.png" };
                reviewTabsGridT0.Children.Add(ReviewImage);
                reviewTabsGrid.Children.Add(reviewTabsGridT0, 0, 0);

                stackMedRev.Children.Add(reviewTabsGrid);

                //override the tab checked here--------------------------------------------
                try
                {
                    // The lookup is keyed by the appointment at clientIndex in
                    // Date_Shifts.strAppointmentId, so the ticks belong to the current appointment
                    // only. Any failure here, including an index outside that collection, is
                    // swallowed by the empty catch below. In that case every tick stays unchecked,
                    // but the tiles are still added.
                    var TabDetails = await dBConnection.GetCheckedTabs(Date_Shifts.strAppointmentId[clientIndex]);

                    // Only the first record returned is read. If the result is null or empty, this
                    // indexing throws and the inner catch keeps all ticks unchecked. A null or
                    // empty ListCheckedTabs skips the loop with the same outcome.
                    if (TabDetails[0].ListCheckedTabs != null && TabDetails[0].ListCheckedTabs.Count > 0)
                    {
                        // ToList builds a list before index 0 is taken. Element 0 is the same
                        // first record whose ListCheckedTabs was tested just above.
                        var checkedTabs = TabDetails.ToList()[0].ListCheckedTabs;

                        // Worked example: the records (Contacts, checked), (Social, not checked)
                        // and (Recurring_Signature, checked) for this appointment turn
                        // ContactsImage1 and ReviewImage checked and leave SocialImage1 unchecked.
                        // An unchecked record never clears a tick set by another record. If a
                        // record has a null tabName or appointemtnId, the call on it throws and
                        // the loop stops. Ticks set before that stay checked, and later records
                        // are skipped.
                        foreach (var tab in checkedTabs)
                        {
                            // Each entry is filtered again by appointment id, so entries that
                            // belong to another appointment never set a tick.
                            if (tab.appointemtnId.Equals(Date_Shifts.strAppointmentId[clientIndex]))
                            {
                                // Tab names are matched by substring, not equality. One name can
                                // set more than one tick when it contains two of these keys, and
                                // the order of the checks does not change the result. A check can
                                // only move a tick to checked. Every tick starts unchecked because
                                // all images are rebuilt on each load.
                                if (tab.tabName.Contains("Contacts") && tab.isTabChecked)
                                {
                                    // string.Contains is ordinal and case-sensitive, so a name
                                    // with contacts in lower case does not match this key.
                                    ContactsImage1.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Social") && tab.isTabChecked)
                                {
                                    SocialImage1.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Appearance") && tab.isTabChecked)
                                {
                                    AppearanceImage1.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Medical") && tab.isTabChecked)
                                {
                                    // Any checked name containing Medical sets the History tab's
                                    // Medical tick, whatever section the name comes from.
                                    MedicalImage.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Surgeries") && tab.isTabChecked)
                                {
                                    SurgeriesImage.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Events") && tab.isTabChecked)
                                {
                                    EventsImage.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Diagnosis") && tab.isTabChecked)
                                {
                                    DiagnosisImage.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("DME") && tab.isTabChecked)
                                {
                                    DMEImage.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Treatment") && tab.isTabChecked)
                                {
                                    TreatmentImage.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Household") && tab.isTabChecked)
                                {
                                    // The Environment tile's first tick, set by names containing
                                    // Household.
                                    HouseImage.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Environment_Tasks") && tab.isTabChecked)
                                {
                                    EnvironmentTasksImage.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Transportation") && tab.isTabChecked)
                                {
                                    TransportImage.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Pharmacy") && tab.isTabChecked)
                                {
                                    PharmacyImage.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Medication_Tasks") && tab.isTabChecked)
                                {
                                    MedicationTasksImage.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("List") && tab.isTabChecked)
                                {
                                    // List is a short key. Any checked name containing it, in any
                                    // section, sets the Medication List tick.
                                    ListImage.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Examination") && tab.isTabChecked)
                                {
                                    ExaminationImage.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Schedule") && tab.isTabChecked)
                                {
                                    // The Billing tick, set through the Schedule key.
                                    SchedImage.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Consents") && tab.isTabChecked)
                                {
                                    // The Consents tile's tick, reached through the ListImage1
                                    // variable.
                                    ListImage1.Source = "tab_checked.png";
                                }
                                if (tab.tabName.Contains("Recurring_Signature") && tab.isTabChecked)
                                {
                                    // The Signature tile's tick, the last check made for each
                                    // record.
                                    ReviewImage.Source = "tab_checked.png";
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }

                //------------------------------------------------------------------------
                info.Content = stackDemo;
                // Each Frame gets exactly one stack as Content, and this pairing decides what a
                // tile shows. ClassId decides only which page the tile opens, so the two must name
                // the same section.
                history.Content = stackHis;
                currentMedical.Content = stackCurrentMed;
                homeE.Content = stackHomeE;
                medication.Content = stackMed;
                examination.Content = stackMedExam;
                billing.Content = stackMedBilling;
                consents.Content = stackMedConsents;
                review.Content = stackMedRev;

                #region Grid Content Setting
                // root is filled as a 3x3 grid by (column, row). Row 0 holds Demographics, History
                // and Current Medical. Row 1 holds Environment, Medication and Examination. Row 2
                // holds Billing, Consents and Signature.
                root.Children.Add(info, 0, 0);
                // Children.Add takes the view, then the column, then the row. History at (1, 0) is
                // therefore the middle cell of the top row.
                root.Children.Add(history, 1, 0);
                root.Children.Add(currentMedical, 2, 0);
                root.Children.Add(homeE, 0, 1);
                root.Children.Add(medication, 1, 1);
                root.Children.Add(examination, 2, 1);
                root.Children.Add(billing, 0, 2);
                root.Children.Add(consents, 1, 2);
                // The Signature tile at (2, 2) is the bottom-right cell and the last one placed.
                // The overlay is hidden only after this.
                root.Children.Add(review, 2, 2);
                #endregion
                // The overlay is hidden only once all nine tiles are in place.
                overlay.IsVisible = false;
            }
            catch (Exception ex)
            {
                // Hidden here as well, so an exception while building never leaves the loading
                // cover on screen.
                overlay.IsVisible = false;
                // Sent through Segment with Settings.MobilePhone as the user id and the stack
                // trace and message as properties. The exception is not rethrown, so the page
                // stays up with whatever tiles were placed before the failure.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                    {"Exception ", ex.StackTrace},
                    {"Exception Message ", ex.Message},
                    {"Exception Function ", "RecurringAssessment_Home, Constructor"}
                });
            }
        }

        /// <summary>
        /// Opens the section page for the tapped tile and tracks the tap first. The tile is
        /// identified only by the ClassId set in LoadUI.
        /// </summary>
        async void Tap_Tapped(object sender, EventArgs e)
        {
            // Only the nine Frames carry the recognizer, so sender is always one of them.
            var tappedFrame = (Frame)sender;
            // The ClassId comparisons run in order and stop at the first match, so each tap pushes
            // at most one page.
            if (tappedFrame.ClassId.Equals("info"))
            {
                try
                {
                    // Tracking comes before the push in every branch, so the tap is recorded even
                    // when building or pushing the section page throws.
                    Analytics.Client.Track(Settings.MobilePhone, "Click on Information",
                        new Segment.Model.Properties().Add("User Email", Settings.Email));
                    // Demographics is the only section that receives a mode string and nurseIndex.
                    // The other sections get clientIndex alone.
                    await Navigation.PushAsync(new Information_Home("new", clientIndex, nurseIndex));
                }
                catch (Exception)
                {
                }
            }
            else if (tappedFrame.ClassId.Equals("contacts"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Contacts",
                    new Segment.Model.Properties().Add("User Email", Settings.Email));
            }
            else if (tappedFrame.ClassId.Equals("history"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on History",
                    new Segment.Model.Properties().Add("User Email", Settings.Email));
                // Unlike the Demographics, Signature, Environment and Billing branches, this push
                // has no try around it, so an exception from it is not caught in this method.
                await Navigation.PushAsync(new History_Home(clientIndex));
            }
            else if (tappedFrame.ClassId.Equals("currentMedical"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Current Medical",
                    new Segment.Model.Properties().Add("User Email", Settings.Email));
                // The Current Medical tile opens Treatments_HomePage with the same clientIndex, so
                // that page works on the appointment whose ticks this page reads.
                await Navigation.PushAsync(new Treatments_HomePage(clientIndex));
            }
            else if (tappedFrame.ClassId.Equals("medication"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Medication",
                    new Segment.Model.Properties().Add("User Email", Settings.Email));
                // The Medication tile opens Meication_Home, given only clientIndex.
                await Navigation.PushAsync(new Meication_Home(clientIndex));
            }
            else if (tappedFrame.ClassId.Equals("examination"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Examination",
                    new Segment.Model.Properties().Add("User Email", Settings.Email));
                // The Examination tile opens Examination_Home, given only clientIndex.
                await Navigation.PushAsync(new Examination_Home(clientIndex));
            }
            else if (tappedFrame.ClassId.Equals("consents"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Consents",
                    new Segment.Model.Properties().Add("User Email", Settings.Email));
                // The Consents tile opens ConsentsList with the same appointment index.
                await Navigation.PushAsync(new ConsentsList(clientIndex));
            }
            else if (tappedFrame.ClassId.Equals("review"))
            {
                try
                {
                    Analytics.Client.Track(Settings.MobilePhone, "Click on Signature",
                        new Segment.Model.Properties().Add("User Email", Settings.Email));
                    // The tile keyed review leads here. An exception from this push is dropped
                    // without being tracked.
                    await Navigation.PushAsync(new Signature_Home(clientIndex));
                }
                catch (Exception)
                {
                }
            }
            else if (tappedFrame.ClassId.Equals("homeE"))
            {
                try
                {
                    Analytics.Client.Track(Settings.MobilePhone, "Click on Environment",
                        new Segment.Model.Properties().Add("User Email", Settings.Email));
                    // The tile keyed homeE opens Home_Environment. As in the Signature branch, a
                    // failure here is dropped silently.
                    await Navigation.PushAsync(new Home_Environment(clientIndex));
                }
                catch (Exception)
                {
                }
            }
            else if (tappedFrame.ClassId.Equals("billing"))
            {
                try
                {
                    Analytics.Client.Track(Settings.MobilePhone, "Click on Billing/Financial",
                        new Segment.Model.Properties().Add("User Email", Settings.Email));
                    // Billing is the only branch that reports a failed push to analytics. The
                    // Demographics, Signature and Environment branches drop the exception
                    // silently.
                    await Navigation.PushAsync(new Home_BillingFinancial(clientIndex));
                }
                catch (Exception ex)
                {
                    // Unlike the LoadUI report, this event also carries Settings.Email, and its
                    // function label names the billing tap.
                    Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties
                        {
                            {"User Email", Settings.Email},
                            {"Exception Function", "Click on Billing/Financial"},
                            {"Exception", ex.StackTrace},
                            {"Exception Message", ex.Message}
                        });
                }
            }
        }

        /// <summary>
        /// PushAsync keeps this page underneath, so Back returns here, and OnAppearing then
        /// rebuilds the tiles and ticks.
        /// </summary>
        void ClickNotifications(object sender, EventArgs e)
        {
            // The push is not awaited, so the handler returns before the notifications page is
            // shown.
            Navigation.PushAsync(new QualaVio.Views.Notifications.Notification_Form());
        }
    }
}
