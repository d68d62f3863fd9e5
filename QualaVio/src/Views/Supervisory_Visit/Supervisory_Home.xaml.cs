/*
 * Builds a supervisory-visit menu page as a three-by-three grid of tappable tiles. Each tile opens
 * one section screen for the appointment found at clientIndex in Date_Shifts.strAppointmentId.
 * Every time the page appears, LoadUI clears the grid and may record a "Supervisory_Visit" tab
 * entry in the shared AssessmentsView.AllTabsList and the local database. It then rebuilds all
 * nine tiles and reads the stored checked-tab list to turn each tile's small tick image from
 * unchecked to checked. One tap recognizer is shared by every tile, and Tap_Tapped tells tiles
 * apart by ClassId before sending an analytics event and pushing the matching page.
 */
using QualaVio.LocalDB;
using QualaVio.Models.OtherModels;
using QualaVio.Utils;
using QualaVio.Views.Assessments;
using QualaVio.Views.Assessments.Recurring_Assessments.Examination;
using QualaVio.Views.Assessments.Recurring_Assessments.Signature;
using QualaVio.Views.Home;
using QualaVio.Views.Supervisory_Visit;
using Segment;
using Segment.Model;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Supervisory_Visit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Supervisory_Home : ContentPage
    {
        /// <summary>
        /// Database handle taken from DBConnection.DefaultManager in the constructor. LoadUI uses
        /// it to save and read checked-tab records, so it must be set before the page first
        /// appears.
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// Position of the current appointment in Date_Shifts.strAppointmentId. It looks up the
        /// appointment id here and is passed unchanged to every section page opened from a tile. An
        /// index outside that array makes the lookups in LoadUI throw, and LoadUI's catch blocks
        /// absorb the error.
        /// </summary>
        int clientIndex;
        int nurseIndex;
        
        /// <summary>
        /// Runs on every appearance, including when the user returns from a section page, so the
        /// tick marks are rebuilt after each visit.
        /// </summary>
        protected override void OnAppearing()
        {
            // LoadUI is async void and is not awaited. It runs synchronously up to its first
            // database await, then base.OnAppearing runs while the rest of the rebuild continues
            // once that await completes.
            LoadUI();
            base.OnAppearing();
        }

        /// <summary>
        /// Rebuilds the whole tile grid from scratch in a fixed order. It shows the busy overlay
        /// and empties root, may save a tab record, and creates nine frames with their captions and
        /// icon stacks. It then reads the saved tab list to set the tick images, places the frames
        /// in root and hides the overlay. Because root is cleared first, repeated calls never leave
        /// old tiles behind.
        /// </summary>
        async private void LoadUI()
        {
            try
            {
                #region SetOverlay
                // The overlay stays visible through the whole rebuild, including both database
                // awaits. It is hidden either at the end of the try block or in the outer catch.
                overlay.IsVisible = true;
                root.Children.Clear();
                #endregion

                // A single recognizer instance is attached to all nine frames. The tapped frame
                // arrives as the sender, which is why every frame gets a distinct ClassId.
                var tapGestureRecognizer = new TapGestureRecognizer();
                // A "Supervisory_Visit" record is saved only while the shared supervisory counter
                // is below 9. At 9 or more this block is skipped and tile building starts at once.
                // Each appearance below that limit appends one more entry to AllTabsList.
                if (Assessments.AssessmentsView.SupervisoryCount < 9)
                {
                    try
                    {
                        CheckTabsModel checkTabsModel = new CheckTabsModel();
                        var checkTabs = new AddCheckTabs();
                        // The record is tied to the appointment id at clientIndex, the same id
                        // later used to load and filter the saved list.
                        checkTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                        checkTabs.isTabChecked = true;
                        checkTabs.tabName = "Supervisory_Visit";
                        checkTabsModel.DataList.Add(checkTabs);
                        // AllTabsList is static state shared with AssessmentsView. The entry is
                        // added there because the table row below stores that entire list, not
                        // just this one entry.
                        AssessmentsView.AllTabsList.Add(checkTabs);

                        // ListCheckedTabs receives the full shared AllTabsList, which may also
                        // hold entries for other appointments. That is why the reading loop
                        // further down compares appointment ids before setting any tick.
                        var nonLoginModelConnection = new LocalDB.Tables.CheckedTabs_Table()
                        {
                            TabName = "Supervisory_Visit",
                            AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                            IsTabChecked = true,
                            ListCheckedTabs = AssessmentsView.AllTabsList,
                        };
                        // A failure while saving is swallowed by the empty catch, so the tiles are
                        // still drawn. In that case the new entry remains only in the in-memory
                        // AllTabsList.
                        await dBConnection.AddCheckedTabs(nonLoginModelConnection);
                    }
                    catch (Exception)
                    {
                    }
                }
                // Tap_Tapped is the only handler for every tile, and it dispatches on the tapped
                // frame's ClassId.
                tapGestureRecognizer.Tapped += Tap_Tapped;

                //Create frame
                Frame TabSVStart = new Frame
                {
                    HasShadow = false
                };
                // All nine frames share one flat style: no shadow, transparent border, square
                // corners, no padding and the same light gray background. Only the content placed
                // inside differs between tiles.
                TabSVStart.BorderColor = Color.Transparent;
                TabSVStart.CornerRadius = 0;
                TabSVStart.Padding = 0;
                // Each ClassId must equal one string compared in Tap_Tapped, including its case. A
                // mismatch leaves the tile visible, but tapping it does nothing.
                TabSVStart.ClassId = "SVStart";
                TabSVStart.BackgroundColor = Color.FromHex("#f0efed");

                Frame TabEvents = new Frame
                {
                    HasShadow = false
                };
                TabEvents.BorderColor = Color.Transparent;
                TabEvents.CornerRadius = 0;
                TabEvents.Padding = 0;
                TabEvents.ClassId = "Events";
                TabEvents.BackgroundColor = Color.FromHex("#f0efed");

                Frame TabSatisfaction = new Frame
                {
                    HasShadow = false
                };
                TabSatisfaction.BorderColor = Color.Transparent;
                TabSatisfaction.CornerRadius = 0;
                TabSatisfaction.Padding = 0;
                TabSatisfaction.ClassId = "Satisfaction";
                TabSatisfaction.BackgroundColor = Color.FromHex("#f0efed");

                Frame TabVitals = new Frame
                {
                    HasShadow = false
                };
                TabVitals.BorderColor = Color.Transparent;
                TabVitals.CornerRadius = 0;
                TabVitals.Padding = 0;
                TabVitals.ClassId = "Vitals";
                TabVitals.BackgroundColor = Color.FromHex("#f0efed");

                Frame TabMed = new Frame
                {
                    HasShadow = false
                };
                TabMed.BorderColor = Color.Transparent;
                TabMed.CornerRadius = 0;
                TabMed.Padding = 0;
                TabMed.ClassId = "Med";
                TabMed.BackgroundColor = Color.FromHex("#f0efed");

                Frame TabBody = new Frame
                {
                    HasShadow = false
                };
                TabBody.BorderColor = Color.Transparent;
                TabBody.CornerRadius = 0;
                TabBody.Padding = 0;
                TabBody.ClassId = "Body";
                TabBody.BackgroundColor = Color.FromHex("#f0efed");

                Frame TabCommunication = new Frame
                {
                    HasShadow = false
                };
                TabCommunication.BorderColor = Color.Transparent;
                TabCommunication.CornerRadius = 0;
                TabCommunication.Padding = 0;
                // The lowercase "communication" is exactly what Tap_Tapped compares against, so
                // the two strings must change together.
                TabCommunication.ClassId = "communication";
                TabCommunication.BackgroundColor = Color.FromHex("#f0efed");

                Frame TabNeeds = new Frame
                {
                    HasShadow = false
                };
                TabNeeds.BorderColor = Color.Transparent;
                TabNeeds.CornerRadius = 0;
                TabNeeds.Padding = 0;
                TabNeeds.ClassId = "Needs";
                TabNeeds.BackgroundColor = Color.FromHex("#f0efed");

                Frame TabSignature = new Frame
                {
                    HasShadow = false
                };
                TabSignature.BorderColor = Color.Transparent;
                TabSignature.CornerRadius = 0;
                TabSignature.Padding = 0;
                // "SignatureHome" selects the Tap_Tapped branch that opens ClientSignature inside
                // its own try/catch.
                TabSignature.ClassId = "SignatureHome";
                TabSignature.BackgroundColor = Color.FromHex("#f0efed");

                //Add gesture recognizer to frame
                TabSVStart.GestureRecognizers.Add(tapGestureRecognizer);
                // Adding the same recognizer to several frames lets one Tapped subscription serve
                // every tile.
                TabEvents.GestureRecognizers.Add(tapGestureRecognizer);
                TabSatisfaction.GestureRecognizers.Add(tapGestureRecognizer);
                TabVitals.GestureRecognizers.Add(tapGestureRecognizer);
                TabMed.GestureRecognizers.Add(tapGestureRecognizer);
                TabBody.GestureRecognizers.Add(tapGestureRecognizer);
                TabCommunication.GestureRecognizers.Add(tapGestureRecognizer);
                TabNeeds.GestureRecognizers.Add(tapGestureRecognizer);
                TabSignature.GestureRecognizers.Add(tapGestureRecognizer);

                Label lblTabSVStart = new Label
                {
                    Text = "SV Start",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939")
                };
                // Centered text with word wrap lets multiword captions such as "Recent Events" or
                // "Dx/Med Review" wrap inside the tile instead of being cut off when the column is
                // narrow.
                lblTabSVStart.HorizontalTextAlignment = TextAlignment.Center;
                lblTabSVStart.LineBreakMode = LineBreakMode.WordWrap;

                Label lblTabEvents = new Label
                {
                    Text = "Recent Events",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939")
                };
                lblTabEvents.HorizontalTextAlignment = TextAlignment.Center;
                lblTabEvents.LineBreakMode = LineBreakMode.WordWrap;

                Label lblTabSatisfaction = new Label
                {
                    Text = "Satisfaction",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939")
                };
                lblTabSatisfaction.HorizontalTextAlignment = TextAlignment.Center;
                lblTabSatisfaction.LineBreakMode = LineBreakMode.WordWrap;

                Label lblTabVitals = new Label
                {
                    Text = "Vitals",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939")
                };
                lblTabVitals.HorizontalTextAlignment = TextAlignment.Center;
                lblTabVitals.LineBreakMode = LineBreakMode.WordWrap;

                Label lblTabMed = new Label
                {
                    Text = "Dx/Med Review",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939")
                };
                lblTabMed.HorizontalTextAlignment = TextAlignment.Center;
                lblTabMed.LineBreakMode = LineBreakMode.WordWrap;

                Label lblTabBody = new Label
                {
                    Text = "Body Review",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939")
                };
                lblTabBody.HorizontalTextAlignment = TextAlignment.Center;
                lblTabBody.LineBreakMode = LineBreakMode.WordWrap;

                Label lblTabCommunication = new Label
                {
                    Text = "Communication",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939")
                };
                lblTabCommunication.HorizontalTextAlignment = TextAlignment.Center;
                lblTabCommunication.LineBreakMode = LineBreakMode.WordWrap;

                Label lblTabNeeds = new Label
                {
                    Text = "Needs/Progress",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939")
                };
                lblTabNeeds.HorizontalTextAlignment = TextAlignment.Center;
                lblTabNeeds.LineBreakMode = LineBreakMode.WordWrap;
                Label lblTabSignature = new Label
                {
                    Text = "Signature",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939")
                };
                lblTabSignature.HorizontalTextAlignment = TextAlignment.Center;
                lblTabSignature.LineBreakMode = LineBreakMode.WordWrap;
                
                // Each tile body is a vertical stack of a 100 by 100 icon, its caption and a small
                // grid holding the tick image. The same pattern repeats for all nine tiles, each
                // with its own icon file and tick image.
                StackLayout layoutSVmain = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };

                Image imgSVmain = new Image()
                {
                    Source = "sv_start.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };
                layoutSVmain.Children.Add(imgSVmain);
                layoutSVmain.Children.Add(lblTabSVStart);

                // The tick grid uses a single cell at column 0, row 0. Its 20 by 20 image starts
                // as tab_unchecked.png and changes only if the saved list marks this section as
                // done.
                Grid gTikSVmain = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2,
                };
                var sLayout1 = new StackLayout();
                Image imgSth1 = new Image()
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Source = "tab_unchecked.png"
                };
                sLayout1.Children.Add(imgSth1);
                gTikSVmain.Children.Add(sLayout1, 0, 0);

                // The tick grid is added after the caption, so it sits below the title in the
                // stack.
                layoutSVmain.Children.Add(gTikSVmain);


                // Recent Events tile. Its tick image imgSth2 is switched by saved entries whose
                // tabName contains "SV_Recents".
                StackLayout layoutEventsmain = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };

                Image imgEventsmain = new Image()
                {
                    Source = "recent_events.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };
                layoutEventsmain.Children.Add(imgEventsmain);
                layoutEventsmain.Children.Add(lblTabEvents);


                Grid gTikEventsmain = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2,
                };
                var sLayout2 = new StackLayout();
                Image imgSth2 = new Image()
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Source = "tab_unchecked.png"
                };
                sLayout2.Children.Add(imgSth2);
                gTikEventsmain.Children.Add(sLayout2, 0, 0);

                layoutEventsmain.Children.Add(gTikEventsmain);

                // Satisfaction tile. Its tick image imgSth3 is switched by entries containing
                // "SV_Satisfaction".
                StackLayout layoutSatisfaction = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };

                Image imgSatisfaction = new Image()
                {
                    Source = "satisfaction.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };
                layoutSatisfaction.Children.Add(imgSatisfaction);
                layoutSatisfaction.Children.Add(lblTabSatisfaction);

                Grid gTikSatisf = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2,
                };
                var sLayout3 = new StackLayout();
                Image imgSth3 = new Image()
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Source = "tab_unchecked.png"
                };
                sLayout3.Children.Add(imgSth3);
                gTikSatisf.Children.Add(sLayout3, 0, 0);
                layoutSatisfaction.Children.Add(gTikSatisf);


                // Vitals tile. Its tick image imgSth4 has an extra exam-count condition in the
                // reading loop, unlike the other tiles.
                StackLayout layoutVitals = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };

                Image imgVitals = new Image()
                {
                    Source = "NU_Vitals.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };
                layoutVitals.Children.Add(imgVitals);
                layoutVitals.Children.Add(lblTabVitals);

                Grid gTikVitals = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2,
                };
                var sLayout4 = new StackLayout();
                Image imgSth4 = new Image()
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Source = "tab_unchecked.png"
                };
                sLayout4.Children.Add(imgSth4);
                gTikVitals.Children.Add(sLayout4, 0, 0);
                layoutVitals.Children.Add(gTikVitals);

                // Dx/Med Review tile. Its tick image imgSth5 is switched by entries containing
                // "SV_DxReviews".
                StackLayout layoutMed = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };

                Image imgMed = new Image()
                {
                    Source = "dx_review.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };
                layoutMed.Children.Add(imgMed);
                layoutMed.Children.Add(lblTabMed);

                Grid gTikMed = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2,
                };
                var sLayout5 = new StackLayout();
                Image imgSth5 = new Image()
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Source = "tab_unchecked.png"
                };
                sLayout5.Children.Add(imgSth5);
                gTikMed.Children.Add(sLayout5, 0, 0);
                layoutMed.Children.Add(gTikMed);


                // Body Review tile. Its tick image imgSth6 is switched by entries containing
                // "SV_BodyReview".
                StackLayout layoutBody = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };

                Image imgBody = new Image()
                {
                    Source = "body_review.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };
                layoutBody.Children.Add(imgBody);
                layoutBody.Children.Add(lblTabBody);

                Grid gTikBody = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2,
                };
                var sLayout6 = new StackLayout();
                Image imgSth6 = new Image()
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Source = "tab_unchecked.png"
                };
                sLayout6.Children.Add(imgSth6);
                gTikBody.Children.Add(sLayout6, 0, 0);
                layoutBody.Children.Add(gTikBody);

                // Communication tile. Its tick image imgSth7 is switched by entries containing
                // "SV_Communications".
                StackLayout layoutCommunication = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };

                Image imgCommunication = new Image()
                {
                    Source = "communication.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };
                layoutCommunication.Children.Add(imgCommunication);
                layoutCommunication.Children.Add(lblTabCommunication);

                Grid gTikCommunication = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2,
                };
                var sLayout7 = new StackLayout();
                Image imgSth7 = new Image()
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Source = "tab_unchecked.png"
                };
                sLayout7.Children.Add(imgSth7);
                gTikCommunication.Children.Add(sLayout7, 0, 0);
                layoutCommunication.Children.Add(gTikCommunication);

                // Needs/Progress tile. Its tick image imgSth8 is switched by entries containing
                // "SV_Needs".
                StackLayout layoutNeeds = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };

                Image imgNeeds = new Image()
                {
                    Source = "need_progress.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };
                layoutNeeds.Children.Add(imgNeeds);
                layoutNeeds.Children.Add(lblTabNeeds);

                Grid gTikNeeds = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2,
                };
                var sLayout8 = new StackLayout();
                Image imgSth8 = new Image()
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Source = "tab_unchecked.png"
                };
                sLayout8.Children.Add(imgSth8);
                gTikNeeds.Children.Add(sLayout8, 0, 0);
                layoutNeeds.Children.Add(gTikNeeds);

                // Signature tile. Its tick image imgSth9 is switched by entries containing
                // "Recurring_Signature" rather than an SV_ name.
                StackLayout layoutSignature = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0
                };

                Image imgSignature = new Image()
                {
                    Source = "signature.png",
                    HeightRequest = 100,
                    WidthRequest = 100
                };
                layoutSignature.Children.Add(imgSignature);
                layoutSignature.Children.Add(lblTabSignature);

                Grid gTikSign = new Grid
                {
                    Margin = new Thickness(10),
                    ColumnSpacing = 2,
                };
                var sLayout9 = new StackLayout();
                Image imgSth9 = new Image()
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Source = "tab_unchecked.png"
                };
                sLayout9.Children.Add(imgSth9);
                gTikSign.Children.Add(sLayout9, 0, 0);

                layoutSignature.Children.Add(gTikSign);

                try
                {
                    // Loads the saved rows for this appointment id, and only the first row is
                    // examined. If no row comes back, indexing [0] throws, and the catch below
                    // leaves every tick unchecked while the grid is still built.
                    var getCheckTabList = await dBConnection.GetCheckedTabs(Date_Shifts.strAppointmentId[clientIndex]);
                    
                    if (getCheckTabList[0].ListCheckedTabs != null && getCheckTabList[0].ListCheckedTabs.Count > 0)
                    {
                        // ToList iterates over a new list holding the same entries, so a change to
                        // the stored list during the loop does not break the iteration.
                        foreach (var chkTabs in getCheckTabList[0].ListCheckedTabs.ToList())
                        {
                            // Only entries for the current appointment can set ticks, because the
                            // shared list may carry entries for other appointments. An entry with
                            // a null appointemtnId throws here and ends the loop through the
                            // catch, leaving later ticks unset.
                            if (chkTabs.appointemtnId.Equals(Date_Shifts.strAppointmentId[clientIndex]))
                            {
                                // Matching uses Contains, a substring test, so any tabName
                                // containing "SV_Start" counts. The "Supervisory_Visit" entry
                                // saved earlier contains none of these keys and therefore ticks
                                // nothing. Once an image is set to checked, nothing in this loop
                                // sets it back.
                                if (chkTabs.tabName.Contains("SV_Start") && chkTabs.isTabChecked == true)
                                {
                                    imgSth1.Source = "tab_checked.png";
                                }
                                // Vitals needs at least six recorded exams as well as the checked
                                // flag. For example, noOfexam_Vitals of 5 leaves imgSth4
                                // unchecked, while 6 ticks it. Any tabName containing "Vitals"
                                // qualifies, with or without an SV_ prefix.
                                if (chkTabs.tabName.Contains("Vitals") && chkTabs.noOfexam_Vitals >= 6 && chkTabs.isTabChecked == true)
                                {
                                    imgSth4.Source = "tab_checked.png";
                                }
                                if (chkTabs.tabName.Contains("SV_Recents") && chkTabs.isTabChecked == true)
                                {
                                    imgSth2.Source = "tab_checked.png";
                                }
                                if (chkTabs.tabName.Contains("SV_Satisfaction") && chkTabs.isTabChecked == true)
                                {
                                    imgSth3.Source = "tab_checked.png";
                                }
                                if (chkTabs.tabName.Contains("SV_DxReviews") && chkTabs.isTabChecked == true)
                                {
                                    imgSth5.Source = "tab_checked.png";
                                }
                                if (chkTabs.tabName.Contains("SV_BodyReview") && chkTabs.isTabChecked == true)
                                {
                                    imgSth6.Source = "tab_checked.png";
                                }
                                if (chkTabs.tabName.Contains("SV_Communications") && chkTabs.isTabChecked == true)
                                {
                                    imgSth7.Source = "tab_checked.png";
                                }
                                if (chkTabs.tabName.Contains("SV_Needs") && chkTabs.isTabChecked == true)
                                {
                                    imgSth8.Source = "tab_checked.png";
                                }
                                // The signature tick is driven by "Recurring_Signature" entries,
                                // so a signature saved under that name for this appointment ticks
                                // this tile.
                                if (chkTabs.tabName.Contains("Recurring_Signature") && chkTabs.isTabChecked == true)
                                {
                                    imgSth9.Source = "tab_checked.png";
                                }
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                }

                //Set the content for frame
                TabSVStart.Content = layoutSVmain;
                // Frames receive their content only after the tick images are settled, and are
                // then placed in root.
                TabEvents.Content = layoutEventsmain;
                TabSatisfaction.Content = layoutSatisfaction;
                TabVitals.Content = layoutVitals;
                TabMed.Content = layoutMed;
                TabBody.Content = layoutBody;
                TabCommunication.Content = layoutCommunication;
                TabNeeds.Content = layoutNeeds;
                TabSignature.Content = layoutSignature;

                //Add content to Grid
                root.Children.Add(TabSVStart, 0, 0);
                // Children.Add takes column then row. Row 0 holds SV Start, Recent Events and
                // Satisfaction; row 1 holds Vitals, Dx/Med Review and Body Review; row 2 holds
                // Communication, Needs/Progress and Signature.
                root.Children.Add(TabEvents, 1, 0);
                root.Children.Add(TabSatisfaction, 2, 0);
                root.Children.Add(TabVitals, 0, 1);
                root.Children.Add(TabMed, 1, 1);
                root.Children.Add(TabBody, 2, 1);
                root.Children.Add(TabCommunication, 0, 2);
                root.Children.Add(TabNeeds, 1, 2);
                root.Children.Add(TabSignature, 2, 2);

                #region UnSetOverlay
                // Reached only when the whole build finishes without an error escaping the two
                // inner try blocks.
                overlay.IsVisible = false;
                #endregion

            }
            catch (System.Exception)
            {
                // After an error outside the inner try blocks, root may hold only some of the
                // tiles, or none. The overlay is still removed so the page does not stay covered.
                overlay.IsVisible = false;
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            // Sets the application's main page to profileHome instead of pushing it. This replaces
            // the current navigation stack rather than adding to it.
            Application.Current.MainPage = new profileHome();
        }

        /// <summary>
        /// clientIndex is stored and the database handle is obtained during construction, so both
        /// are ready when OnAppearing first calls LoadUI.
        /// </summary>
        public Supervisory_Home(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;

            // Reports a screen view to Segment analytics keyed by Settings.MobilePhone. It runs
            // once per page construction, not once per appearance.
            Analytics.Client.Screen(Settings.MobilePhone, "Supervisory Visit Screen", new Dict
                {
                    { "type", "QualaVio App" }
                });
        }

        /// <summary>
        /// Handles taps from all nine frames. The sender is cast to Frame, which holds because the
        /// recognizer is attached only to frames here. Each branch sends a Track event carrying
        /// Settings.Email and pushes its section page with the same clientIndex. A ClassId matching
        /// no branch does nothing.
        /// </summary>
        async private void Tap_Tapped(object sender, EventArgs e)
        {
            Frame frame = (Frame)sender;
            if (frame.ClassId.Equals("SVStart"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on SV Start", new Dict
                {
                    {  "User Email",  Settings.Email}
                } );
                // When the pushed page is popped, this page appears again and LoadUI rebuilds the
                // tiles with the latest ticks.
                await Navigation.PushAsync(new SVStart(clientIndex));
            }
            else if (frame.ClassId.Equals("Events"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Recent Events", new Dict
                {
                    {  "User Email",  Settings.Email}
                } );
                await Navigation.PushAsync(new Recent_Events(clientIndex));
            }
            else if (frame.ClassId.Equals("Satisfaction"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Satisfaction", new Dict
                {
                    {  "User Email",  Settings.Email}
                } );
                await Navigation.PushAsync(new Satisfaction(clientIndex));
            }
            else if (frame.ClassId.Equals("Vitals"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Vitals from Supervisory Visit", new Dict
                {
                    {  "User Email",  Settings.Email}
                } );
                await Navigation.PushAsync(new Vitals_Home(clientIndex));
            }
            else if (frame.ClassId.Equals("Med"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on DX/MED Review", new Dict
                {
                    {  "User Email",  Settings.Email}
                } );
                await Navigation.PushAsync(new DX_MedReview(clientIndex));
            }
            else if (frame.ClassId.Equals("Body"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Body Review", new Dict
                {
                    {  "User Email",  Settings.Email}
                } );
                await Navigation.PushAsync(new BodySystem_Review(clientIndex));
            }
            else if (frame.ClassId.Equals("SignatureHome"))
            {
                // Only this branch wraps the analytics call and push in try/catch. An error while
                // creating or pushing ClientSignature is swallowed here, whereas errors in the
                // other branches are not caught in this handler.
                try
                {
                    Analytics.Client.Track(Settings.MobilePhone, "Click on Signature from Supervisory Visit", new Dict
                {
                    {  "User Email",  Settings.Email}
                } );
                    await Navigation.PushAsync(new ClientSignature(clientIndex));
                }
                catch (Exception)
                {

                }
            }
            else if (frame.ClassId.Equals("Needs"))
            {
                // The order of the else-if branches does not change the outcome, because ClassId
                // values are compared with exact Equals and every frame's ClassId is distinct.
                Analytics.Client.Track(Settings.MobilePhone, "Click on Needs Progress", new Dict
                {
                    {  "User Email",  Settings.Email}
                } );
                await Navigation.PushAsync(new NeedsProgress(clientIndex));
            }
            else if (frame.ClassId.Equals("communication"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Communication", new Dict
                {
                    {  "User Email",  Settings.Email}
                } );
                // Matches only the lowercase "communication" ClassId set on TabCommunication; any
                // other casing would fall through every branch.
                await Navigation.PushAsync(new Communication(clientIndex));
            }
        }
    }
}
