/*
 * Shows seven vital-sign tiles for one client's visit and opens the entry page for the tile that
 * is tapped. Each time the page appears, LoadView may first record the whole Vitals tab as
 * checked, in the shared AssessmentsView.AllTabsList and in the local database. It then rebuilds
 * every tile in the root grid and marks a tile as done when a stored checked-tab entry for the
 * same appointment names it. The appointment is looked up through clientIndex in
 * Home.Date_Shifts.strAppointmentId, and the same index is passed on to every vitals page. All
 * tiles share one tap handler, which tells them apart by the ClassId set on each frame.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.LocalDB.Tables;
using QualaVio.LocalDB;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Vitals_Home : ContentPage
    {
        /// <summary>
        /// Taken from DBConnection.DefaultManager in both constructors; LoadView uses it both to
        /// save the Vitals tab entry and to read back the checked tabs for the appointment.
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// Set inline while the blood pressure tile is built in LoadView, so after each load it
        /// refers to the large image of that tile.
        /// </summary>
        Image img1;

        /// <summary>
        /// Position of this client in Home.Date_Shifts.strAppointmentId; every lookup of the
        /// appointment id goes through it, and it is handed unchanged to each vitals page opened
        /// from here.
        /// </summary>
        int clientIndex;

        /// <summary>
        /// Used when the caller has no skilled-nursing flag, so fromSkilledNursing keeps its
        /// default of false.
        /// </summary>
        public Vitals_Home(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            this.dBConnection = DBConnection.DefaultManager;
            // Reports a screen view to Segment under the phone number from settings, each time a
            // page instance is constructed rather than each time it appears.
            Segment.Analytics.Client.Screen(Utils.Settings.MobilePhone
                 , "Vitals Home Screen", new Segment.Model.Properties { { "type", "QualaVio App" } });

        }

        /// <summary>
        /// Stays false unless the second constructor is used; it is stored for the page's lifetime
        /// and not read anywhere in this file.
        /// </summary>
        bool fromSkilledNursing = false;
        /// <summary>
        /// Same setup as the first constructor, plus the skilled-nursing flag, which is assigned
        /// before InitializeComponent like clientIndex.
        /// </summary>
        public Vitals_Home(int clientIndex, bool fromSkilledNursing)
        {
            this.clientIndex = clientIndex;
            this.fromSkilledNursing = fromSkilledNursing;
            InitializeComponent();
            this.dBConnection = DBConnection.DefaultManager;
            Segment.Analytics.Client.Screen(Utils.Settings.MobilePhone
                 , "Vitals Home Screen", new Segment.Model.Properties { { "type", "QualaVio App" } });
        }

        /// <summary>
        /// Leaves the navigation stack behind by replacing the application's main page with a new
        /// profileHome page rather than popping back.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Home.profileHome();
        }

        /// <summary>
        /// Runs on first display and again when a pushed vitals page is popped, so the tiles are
        /// rebuilt from the current stored state each time.
        /// </summary>
        protected override void OnAppearing()
        {
            // LoadView is async void and is not awaited, so base.OnAppearing runs as soon as
            // LoadView reaches its first await; the tiles appear once loading finishes.
            LoadView();
            base.OnAppearing();
        }

        /// <summary>
        /// Two phases in order: the optional Vitals tab record, then the tile rebuild. The rebuild
        /// reads the database after the record has been saved, so a new Vitals entry is already
        /// stored when the tiles are drawn.
        /// </summary>
        private async void LoadView()
        {
            // Any failure while the tiles are built lands in the outer catch, which only hides the
            // overlay, so the page can be left with an empty root grid.
            try
            {
                // Seven is the number of vital tiles on this page. Once the shared count reaches
                // it, the whole Vitals tab is recorded as checked for the visit. This is done only
                // while no Vitals entry for this appointment is in the shared list yet.
                if (HomePages.Examination_Home.vitalsCount >= 7
                    && AssessmentsView.AllTabsList?.Any(t => t.tabName == "Vitals"
                        && Equals(t.appointemtnId, Home.Date_Shifts.strAppointmentId[clientIndex])) != true)
                {
                    // The raised count is copied into the new entry below. For example, if
                    // ExamTabCount was 2 it becomes 3, and the Vitals entry records examTabCount
                    // 3.
                    HomePages.RecurringAssessment_Home.ExamTabCount = HomePages.RecurringAssessment_Home.ExamTabCount + 1;
                    AssessmentsView.SupervisoryCount = AssessmentsView.SupervisoryCount + 1;

                    try
                    {

                        AssessmentsView.SupervisoryCount = AssessmentsView.SupervisoryCount + 1;
                        // tabsLIst is only a local holder; the entry also goes into
                        // AssessmentsView.AllTabsList, which is what gets stored.
                        var tabsLIst = new Models.OtherModels.CheckTabsModel();
                        var obj = new Models.OtherModels.AddCheckTabs();
                        // The appointment id stored here is the one the guard above searches for,
                        // so once this entry is in AllTabsList the block does not run again for
                        // the same appointment.
                        obj.appointemtnId = Home.Date_Shifts.strAppointmentId[clientIndex];
                        obj.isTabChecked = true;
                        obj.examTabCount = HomePages.RecurringAssessment_Home.ExamTabCount;
                        obj.tabName = "Vitals";
                        tabsLIst.DataList.Add(obj);

                        // The entry is added to the shared list before the table row is built, so
                        // ListCheckedTabs holds the full list including this new Vitals entry.
                        AssessmentsView.AllTabsList.Add(obj);
                        var local = new CheckedTabs_Table
                        {
                            TabName = "Vitals",
                            AppointmentId = Home.Date_Shifts.strAppointmentId[clientIndex],
                            IsTabChecked = true,
                            ListCheckedTabs = AssessmentsView.AllTabsList
                        };

                        // Saves the row for this appointment with the whole shared list attached.
                        // Any failure is swallowed by the inner catch, so the page still goes on
                        // to build its tiles.
                        await dBConnection.AddCheckedTabs(local);
                    }
                    catch (Exception ex) { }
                }
                // Clearing first keeps repeated appearances from adding a second set of tiles on
                // top of the old ones.
                root.Children.Clear();
                // The overlay stays visible until the tiles are placed. Both the normal end and
                // the outer catch hide it again.
                overlay.IsVisible = true;

                // One recognizer is shared by all seven frames; Tap_Tapped learns which frame was
                // hit from the sender's ClassId.
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += Tap_Tapped;

                // Each tile frame has the same flat look; only its ClassId differs, and that value
                // must match a branch in Tap_Tapped or tapping the tile does nothing.
                var f1 = new Frame { HasShadow = false };
                f1.BorderColor = Color.Transparent
                    ;
                f1.BackgroundColor = Color.FromHex("#f0efed");
                f1.CornerRadius = 0;
                f1.Padding = new Thickness(0, 0, 0, 0);
                // Tap_Tapped compares this exact string, so a change here must be matched there.
                f1.ClassId = "bp";


                var t1 = new Frame { HasShadow = false };
                t1.BorderColor = Color.Transparent
                    ;
                t1.BackgroundColor = Color.FromHex("#f0efed");
                t1.CornerRadius = 0;
                t1.Padding = new Thickness(0, 0, 0, 0);
                t1.ClassId = "temperature";

                var r1 = new Frame { HasShadow = false };
                r1.BorderColor = Color.Transparent
                    ;
                r1.BackgroundColor = Color.FromHex("#f0efed");
                r1.CornerRadius = 0;
                r1.Padding = new Thickness(0, 0, 0, 0);
                r1.ClassId = "respirations";


                var pulseFrame = new Frame { HasShadow = false };
                pulseFrame.BorderColor = Color.Transparent
                    ;
                pulseFrame.BackgroundColor = Color.FromHex("#f0efed");
                pulseFrame.CornerRadius = 0;
                pulseFrame.Padding = new Thickness(0, 0, 0, 0);
                pulseFrame.ClassId = "pulse";

                var weightFrame = new Frame { HasShadow = false };
                weightFrame.BorderColor = Color.Transparent
                    ;
                weightFrame.BackgroundColor = Color.FromHex("#f0efed");
                weightFrame.CornerRadius = 0;
                weightFrame.Padding = new Thickness(0, 0, 0, 0);
                weightFrame.ClassId = "weight";

                var g1 = new Frame { HasShadow = false };
                g1.BorderColor = Color.Transparent
                    ;
                g1.BackgroundColor = Color.FromHex("#f0efed");
                g1.CornerRadius = 0;
                g1.Padding = new Thickness(0, 0, 0, 0);
                g1.ClassId = "glucose";
                var p1 = new Frame { HasShadow = false };
                p1.BorderColor = Color.Transparent
                    ;
                p1.BackgroundColor = Color.FromHex("#f0efed");
                p1.CornerRadius = 0;
                p1.Padding = new Thickness(0, 0, 0, 0);
                p1.ClassId = "pulseOX";

                // The frames get their gesture before their content is set; the tap is caught on
                // the whole frame, image and label included.
                f1.GestureRecognizers.Add(tapGestureRecognizer);
                t1.GestureRecognizers.Add(tapGestureRecognizer);
                r1.GestureRecognizers.Add(tapGestureRecognizer);
                pulseFrame.GestureRecognizers.Add(tapGestureRecognizer);
                weightFrame.GestureRecognizers.Add(tapGestureRecognizer);
                g1.GestureRecognizers.Add(tapGestureRecognizer);
                p1.GestureRecognizers.Add(tapGestureRecognizer);
                // The six tile captions share font, colour and centring; the Pulse OX caption is
                // built further down with an extra top margin.
                Label bpText = new Label
                {
                    Text = "Blood Pressure",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),

                };
                // Centres the caption's text lines within the label, and word wrap lets longer
                // captions break onto two lines instead of being clipped.
                bpText.XAlign = TextAlignment.Center;
                bpText.LineBreakMode = LineBreakMode.WordWrap;

                Label tempText = new Label
                {
                    Text = "Temperature",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),

                };
                tempText.XAlign = TextAlignment.Center;
                tempText.LineBreakMode = LineBreakMode.WordWrap;

                Label resText = new Label
                {
                    Text = "Respirations",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),

                };
                resText.XAlign = TextAlignment.Center;
                resText.LineBreakMode = LineBreakMode.WordWrap;
                Label pulseText = new Label
                {
                    Text = "Pulse",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),

                };
                pulseText.XAlign = TextAlignment.Center;
                pulseText.LineBreakMode = LineBreakMode.WordWrap;
                Label weightText = new Label
                {
                    Text = "Weight",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),

                };
                weightText.XAlign = TextAlignment.Center;
                weightText.LineBreakMode = LineBreakMode.WordWrap;
                Label glucoseText = new Label
                {
                    Text = "Glucose",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),

                };
                glucoseText.XAlign = TextAlignment.Center;
                glucoseText.LineBreakMode = LineBreakMode.WordWrap;
                // Every tile stack keeps the same child order: large icon at index 0, caption at
                // 1, a Grid at 2 holding a StackLayout whose first child is the small check image.
                // The check-mark code below reaches that image by these fixed indexes, so
                // reordering the children breaks the casts.
                var img1_stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,

                    VerticalOptions = LayoutOptions.Center,

                    Spacing = 0,
                    Children = {
                                (img1=new Image
                                {
                                    HeightRequest = 100,
                                    WidthRequest = 100,
                                    Source="nu_blood_pressure.png"
                                }),
                                bpText,

                                new Grid {
                                    Margin = new Thickness(10),
                                    ColumnSpacing=2,
                                    Children={
                                                new  StackLayout{
                                                    Children={
                                                        new Image
                                                        {
                                                            // The check image starts unchecked on every rebuild;
                                                            // only a matching stored entry switches it to the
                                                            // checked picture.
                                                            HeightRequest=20,
                                                            WidthRequest=20,
                                                            Source ="tab_unchecked.png"
                                                        }
                                                            }
                                                }}
                                            }
                                }
                };
                // Temperature tile, laid out exactly like the blood pressure stack so that the
                // same index path reaches its check image.
                var img2_stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,

                    VerticalOptions = LayoutOptions.Center,

                    Spacing = 0,

                    Children = {
                                new Image
                                {
                                    HeightRequest = 100,
                                    WidthRequest = 100,
                                    Source="nu_temperature.png"
                                    },
                                tempText,
                                            new Grid {
                    Margin = new Thickness(10),
                    ColumnSpacing=2,
                    Children={
                                new  StackLayout{
                                    Children={
                                        new Image
                                        {
                                            HeightRequest=20,
                                            WidthRequest=20,
                                            Source ="tab_unchecked.png"
                                        }
                                            }
                                }}
                            }
                                }
                };
                // Respirations tile; it must keep the Grid as its third child for the check-mark
                // lookup.
                var img3_stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,

                    VerticalOptions = LayoutOptions.Center,

                    Spacing = 0,
                    Children = { new Image { HeightRequest = 100, WidthRequest = 100, Source = "nu_respirations.png" }, resText,

                            new Grid {
                    Margin = new Thickness(10),
                    ColumnSpacing=2,
                    Children={
                                new  StackLayout{
                                    Children={
                                        new Image
                                        {
                                            HeightRequest=20,
                                            WidthRequest=20,
                                            Source ="tab_unchecked.png"
                                        }
                                            }
                                }}
                            }
                    }
                };
                // Pulse tile; the same three-child layout as the others.
                var img4_stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,

                    VerticalOptions = LayoutOptions.Center,

                    Spacing = 0,

                    Children = { new Image { HeightRequest = 100, WidthRequest = 100, Source = "nu_pulse.png" }, pulseText,

                            new Grid {
                    Margin = new Thickness(10),
                    ColumnSpacing=2,
                    Children={
                                new  StackLayout{
                                    Children={
                                        new Image
                                        {
                                            HeightRequest=20,
                                            WidthRequest=20,
                                            Source ="tab_unchecked.png"
                                        }
                                            }
                                }}
                            }
                    }
                };
                // Weight tile; the same three-child layout, opened through Add_Weight on tap.
                var img5_stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,

                    VerticalOptions = LayoutOptions.Center,

                    Spacing = 0,
                    Children = { new Image { HeightRequest = 100, WidthRequest = 100, Source = "nu_weight.png" }, weightText,

                            new Grid {
                    Margin = new Thickness(10),
                    ColumnSpacing=2,
                    Children={
                                new  StackLayout{
                                    Children={
                                        new Image
                                        {
                                            HeightRequest=20,
                                            WidthRequest=20,
                                            Source ="tab_unchecked.png"
                                        }
                                            }
                                }}
                            }
                    }
                };
                // Glucose tile; the same three-child layout as the others.
                var img6_stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,

                    VerticalOptions = LayoutOptions.Center,

                    Spacing = 0,
                    Children = { new Image { HeightRequest = 100, WidthRequest = 100, Source = "nu_glucose.png" }, glucoseText,

                             new Grid {
                    Margin = new Thickness(10),
                    ColumnSpacing=2,
                    Children={
                                new  StackLayout{
                                    Children={
                                        new Image
                                        {
                                            HeightRequest=20,
                                            WidthRequest=20,
                                            Source ="tab_unchecked.png"
                                        }
                                            }
                                }}
                            }
                    }
                };
                // Unlike the other captions, this one gets a top margin of 10 and uses
                // HorizontalTextAlignment, since this tile sits alone on the last row.
                Label text1 = new Label
                {
                    Text = "Pulse OX",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                    Margin = new Thickness(0,10, 0, 0)

                };
                text1.HorizontalTextAlignment = TextAlignment.Center;
                text1.LineBreakMode = LineBreakMode.WordWrap;
                // Pulse OX tile; its icon is also centred on both axes, and its check image sits
                // at the same index path as in the other stacks.
                var img7_stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                    Children = { new Image { HeightRequest = 100, WidthRequest = 100, Source = "nu_pulseox.png", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center }, text1,

                            new Grid {
                    Margin = new Thickness(10),
                    ColumnSpacing=2,
                    Children={
                                new  StackLayout{
                                    Children={
                                        new Image
                                        {
                                            HeightRequest=20,
                                            WidthRequest=20,
                                            Source ="tab_unchecked.png"
                                        }
                                            }
                                }}
                            }
                    }
                };


                // Failures while reading checked tabs are swallowed here, so the tiles are still
                // placed, only without check marks.
                try
                {
                    // Fetches the stored checked-tab rows for this visit's appointment id; only
                    // the first row's list is used below.
                    var reslt_1 = await dBConnection.GetCheckedTabs(Home.Date_Shifts.strAppointmentId[clientIndex]);
                    // An empty result makes reslt_1[0] throw, which the catch below absorbs,
                    // leaving every tile unchecked.
                    if (reslt_1[0].ListCheckedTabs != null && reslt_1[0].ListCheckedTabs.Count > 0)
                    {
                        // Walks the stored list of tab entries; it can hold entries for several
                        // appointments and for the whole Vitals tab.
                        foreach (var temp in reslt_1.ToList()[0].ListCheckedTabs)
                        {
                            // Only entries for this appointment can mark a tile, even though the
                            // list itself was fetched by the same id.
                            if (temp.appointemtnId.Equals(Home.Date_Shifts.strAppointmentId[clientIndex]))
                            {
                                // Contains also matches longer names that include this text; an
                                // entry must also have isTabChecked set to count.
                                if (temp.tabName.Contains("Vitals_BloodPressure") && temp.isTabChecked)
                                {
                                    (((StackLayout)((Grid)img1_stack.Children[2]).Children[0]).Children[0] as Image).Source = "tab_checked.png";
                                }
                                if (temp.tabName.Contains("Vitals_Temperature") && temp.isTabChecked)
                                {
                                    (((StackLayout)((Grid)img2_stack.Children[2]).Children[0]).Children[0] as Image).Source = "tab_checked.png";
                                }
                                if (temp.tabName.Contains("Vitals_Respiration") && temp.isTabChecked)
                                {
                                    (((StackLayout)((Grid)img3_stack.Children[2]).Children[0]).Children[0] as Image).Source = "tab_checked.png";
                                }
                                // Equals is needed here because "Vitals_Pulse" is contained in
                                // "Vitals_PulseOX"; with Contains, a checked Pulse OX entry would
                                // also tick the Pulse tile.
                                if (temp.tabName.Equals("Vitals_Pulse") && temp.isTabChecked)
                                {
                                    (((StackLayout)((Grid)img4_stack.Children[2]).Children[0]).Children[0] as Image).Source = "tab_checked.png";
                                }
                                if (temp.tabName.Contains("Vitals_Weight") && temp.isTabChecked)
                                {
                                    (((StackLayout)((Grid)img5_stack.Children[2]).Children[0]).Children[0] as Image).Source = "tab_checked.png";
                                }
                                if (temp.tabName.Contains("Vitals_Glucose") && temp.isTabChecked)
                                {
                                    (((StackLayout)((Grid)img6_stack.Children[2]).Children[0]).Children[0] as Image).Source = "tab_checked.png";
                                }
                                // Exact match, in step with the Pulse check above, so only a
                                // "Vitals_PulseOX" entry ticks this tile.
                                if (temp.tabName.Equals("Vitals_PulseOX") && temp.isTabChecked)
                                {
                                    (((StackLayout)((Grid)img7_stack.Children[2]).Children[0]).Children[0] as Image).Source = "tab_checked.png";
                                }
                            }
                        }
                    }
                }
                catch (Exception ex) { }

                // The stacks are put into the frames only after their check images are set, so
                // each tile appears already in its final state.
                f1.Content = img1_stack;
                t1.Content = img2_stack;
                r1.Content = img3_stack;
                pulseFrame.Content = img4_stack;
                weightFrame.Content = img5_stack;
                g1.Content = img6_stack;
                p1.Content = img7_stack;

                // Grid.Children.Add takes column then row; the six tiles fill two columns across
                // rows 0 to 2, for example weightFrame at column 0, row 2.
                root.Children.Add(f1, 0, 0);
                root.Children.Add(t1, 1, 0);
                root.Children.Add(r1, 0, 1);
                root.Children.Add(pulseFrame, 1, 1);
                root.Children.Add(weightFrame, 0, 2);
                root.Children.Add(g1, 1, 2);
                // Pulse OX goes alone on row 3, starting in column 0.
                root.Children.Add(p1, 0, 3);
                // Spanning both columns lets the last tile use the full width instead of leaving
                // column 1 empty on that row.
                Grid.SetColumnSpan(p1, 2);

                // Reached only when every tile has been placed.
                overlay.IsVisible = false;
            }
            catch (Exception)
            {
                // Hides the overlay even when building the page fails, so the loading cover does
                // not stay on screen.
                overlay.IsVisible = false;
            }
        }
        /// <summary>
        /// Shared handler for all seven tiles: it sends a Segment click event with the user's
        /// email, then pushes the matching vitals page with the same clientIndex. A ClassId that
        /// matches no branch does nothing.
        /// </summary>
        async void Tap_Tapped(object sender, EventArgs e)
        {

            // The sender is always one of the seven frames, since the recognizer is attached only
            // to them.
            var selectedClient = (Frame)sender;

            // The branch order does not matter, because the ClassId values are all different and
            // each is compared exactly.
            if (selectedClient.ClassId.Equals("bp"))
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Blood Pressure",
                    new Segment.Model.Properties { { "User Email", Utils.Settings.Email } });
                // Pushing keeps this page on the stack; popping back raises OnAppearing, which
                // rebuilds the tiles so a newly saved vital shows its check mark.
                await Navigation.PushAsync(new Vitals.BloodPressure(clientIndex));
            }
            else if (selectedClient.ClassId.Equals("glucose"))

            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Glucose",
                    new Segment.Model.Properties { { "User Email", Utils.Settings.Email } });
                // Glucose entry page, opened for the same client position as this page.
                await Navigation.PushAsync(new Vitals.Glucose(clientIndex));
            }
            else if (selectedClient.ClassId.Equals("temperature"))
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Temperature",
                    new Segment.Model.Properties { { "User Email", Utils.Settings.Email } });
                // Temperature entry page; its tile has ClassId "temperature".
                await Navigation.PushAsync(new Vitals.Temperature(clientIndex));
            }
            else if (selectedClient.ClassId.Equals("respirations"))
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Respirations",
                    new Segment.Model.Properties { { "User Email", Utils.Settings.Email } });
                // Respirations entry page; its tile has ClassId "respirations".
                await Navigation.PushAsync(new Vitals.Respirations(clientIndex));
            }
            else if (selectedClient.ClassId.Equals("pulse"))
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Pulse",
                    new Segment.Model.Properties { { "User Email", Utils.Settings.Email } });
                // Pulse entry page; its tile has ClassId "pulse", which does not match "pulseOX"
                // under exact comparison.
                await Navigation.PushAsync(new Vitals.Pulse(clientIndex));
            }
            else if (selectedClient.ClassId.Equals("weight"))
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Weight",
                    new Segment.Model.Properties { { "User Email", Utils.Settings.Email } });
                // The weight tile opens the Add_Weight page rather than a page named after the
                // tile.
                await Navigation.PushAsync(new Vitals.Add_Weight(clientIndex));
            }
            else if (selectedClient.ClassId.Equals("pulseOX"))
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Pulse OX",
                    new Segment.Model.Properties { { "User Email", Utils.Settings.Email } });
                // Pulse OX entry page; this is the last branch, so any other ClassId falls through
                // without navigating.
                await Navigation.PushAsync(new Vitals.PulseOx(clientIndex));
            }
        }


    }
}
