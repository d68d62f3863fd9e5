/*
 * Builds a page of six consent tiles for one client's appointment and opens the matching consent
 * page when a tile is tapped. Each time the page appears, LoadView rebuilds the tiles in code from
 * scratch. It first records the Consents tab itself as checked once
 * RecurringAssessment_Home.ConsentsCount reaches 6. It then reads the saved checked-tab list for
 * the appointment and swaps each tile's unchecked icon for a checked one. The appointment id is
 * Date_Shifts.strAppointmentId at the client index given to the constructor, and that same index
 * is passed to every pushed page, while each tile's ClassId lets Tap_Tapped pick the destination
 * and analytics event.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.Consents_Policies;
using QualaVio.Views.Home;
using Segment;
using Segment.Model;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Recurring_Assessments.HomePages
{
    public partial class ConsentsList : ContentPage
    {
        /// <summary>
        /// clientIndex selects this client's entry in Date_Shifts.strAppointmentId and is passed
        /// unchanged to each consent page; it must be a valid index there, or the lookups in
        /// LoadView throw.
        /// </summary>
        int z, clientIndex;
        /// <summary>
        /// Local database manager, taken from DBConnection.DefaultManager once in the constructor
        /// and used both to save and to read checked-tab records.
        /// </summary>
        DBConnection dBConnection;
        public ConsentsList(int clientIndex)
        {
            this.clientIndex = clientIndex;
            // Sets the text of the back button shown on pages pushed from this one, so the consent
            // forms show "Back" instead of this page's title.
            NavigationPage.SetBackButtonTitle(this, "Back");
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
            // Reports a screen view to Segment keyed by the stored phone number; this runs once
            // per page instance, not on each reappearance.
            Analytics.Client.Screen(Settings.MobilePhone, "Consents Home Screen", new Properties()
            {
                ["type"] = "QualaVio App",
            });
        }

        protected override void OnAppearing()
        {
            // LoadView is async void and is not awaited, so base.OnAppearing runs as soon as
            // LoadView reaches its first await, while the tiles are still being built behind the
            // overlay. Rebuilding here, rather than in the constructor, is what makes checkmarks
            // refresh after returning from a consent page.
            LoadView();
            base.OnAppearing();
        }

        private async void LoadView()
        {
            try
            {
                // The overlay covers the page while tiles are built and the database is read; both
                // the normal path and the outer catch hide it again.
                overlay.IsVisible = true;
                // Clearing first keeps repeated appearances from stacking a second set of six
                // tiles in the grid.
                root.Children.Clear();
                // One recognizer is shared by all six frames; Tap_Tapped tells them apart through
                // the sender's ClassId.
                var Tap = new TapGestureRecognizer();
                // Any exception in this block, such as an index outside strAppointmentId or a
                // database error, is swallowed so the tiles below are still built.
                try
                {
                    // At a count of 6 or more the Consents section as a whole is recorded as
                    // checked. Each such appearance appends one more record to the static
                    // AssessmentsView.AllTabsList and saves a row whose ListCheckedTabs is that
                    // whole list, so the stored list carries every tab recorded in it so far, not
                    // only this one.
                    if (RecurringAssessment_Home.ConsentsCount >= 6)
                    {
                        var addCheckTabs = new AddCheckTabs()
                        {
                            appointemtnId = Date_Shifts.strAppointmentId[clientIndex],
                            isTabChecked = true,
                            examTabCount = RecurringAssessment_Home.ConsentsCount,
                            tabName = "Consents"
                        };
                        var checkTabsModel = new CheckTabsModel();
                        checkTabsModel.DataList.Add(addCheckTabs);
                        AssessmentsView.AllTabsList.Add(addCheckTabs);
                        var checkTab_LocalDb = new CheckedTabs_Table
                        {
                            TabName = "Consents",
                            AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                            IsTabChecked = true,
                            ListCheckedTabs = AssessmentsView.AllTabsList
                        };
                        await dBConnection.AddCheckedTabs(checkTab_LocalDb);
                    }
                }
                catch (Exception ex)
                {

                }
                Tap.Tapped += Tap_Tapped;
                // Each tile is a flat, borderless frame on a light background. The ClassId strings
                // set on these frames must match the ones compared in Tap_Tapped exactly, or
                // tapping the tile does nothing.
                var ConsentDischarge = new Frame { HasShadow = false };
                ConsentDischarge.BorderColor = Color.Transparent;
                ConsentDischarge.CornerRadius = 0;
                ConsentDischarge.Padding = 0;
                ConsentDischarge.ClassId = "Discharge";
                ConsentDischarge.BackgroundColor = Color.FromHex("#f0efed");

                var ConsentDisaster = new Frame { HasShadow = false };
                ConsentDisaster.BorderColor = Color.Transparent;
                ConsentDisaster.CornerRadius = 0;
                ConsentDisaster.Padding = 0;
                ConsentDisaster.ClassId = "Disaster";
                ConsentDisaster.BackgroundColor = Color.FromHex("#f0efed");

                var ConsentPolicies = new Frame { HasShadow = false };
                ConsentPolicies.BorderColor = Color.Transparent;
                ConsentPolicies.CornerRadius = 0;
                ConsentPolicies.Padding = 0;
                ConsentPolicies.ClassId = "Policies";
                ConsentPolicies.BackgroundColor = Color.FromHex("#f0efed");

                var ConsentsGoals = new Frame { HasShadow = false };
                ConsentsGoals.BorderColor = Color.Transparent;
                ConsentsGoals.CornerRadius = 0;
                ConsentsGoals.Padding = 0;
                ConsentsGoals.ClassId = "Goals";
                ConsentsGoals.BackgroundColor = Color.FromHex("#f0efed");

                var ConsentsTeaching = new Frame { HasShadow = false };
                ConsentsTeaching.BorderColor = Color.Transparent;
                ConsentsTeaching.CornerRadius = 0;
                ConsentsTeaching.Padding = 0;
                ConsentsTeaching.ClassId = "Teaching";
                ConsentsTeaching.BackgroundColor = Color.FromHex("#f0efed");

                var ConsentAdvanceDirectives = new Frame { HasShadow = false };
                ConsentAdvanceDirectives.BorderColor = Color.Transparent;
                ConsentAdvanceDirectives.CornerRadius = 0;
                ConsentAdvanceDirectives.Padding = 0;
                ConsentAdvanceDirectives.ClassId = "AdvanceD";
                ConsentAdvanceDirectives.BackgroundColor = Color.FromHex("#f0efed");

                // Attaching the recognizer to the frame makes the whole tile, icon, caption and
                // checkmark included, the tap target.
                ConsentDischarge.GestureRecognizers.Add(Tap);
                ConsentDisaster.GestureRecognizers.Add(Tap);
                ConsentPolicies.GestureRecognizers.Add(Tap);
                ConsentsGoals.GestureRecognizers.Add(Tap);
                ConsentsTeaching.GestureRecognizers.Add(Tap);
                ConsentAdvanceDirectives.GestureRecognizers.Add(Tap);

                // Captions shown under each tile's icon; only the text differs between the six
                // labels.
                var Discharge = new Label()
                {
                    Text = "Discharge",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                };

                var Disaster = new Label()
                {
                    Text = "Disaster",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                };

                var Policies = new Label()
                {
                    Text = "Policies",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                };

                var Goals = new Label()
                {
                    Text = "Goals",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                };

                var Teaching = new Label()
                {
                    Text = "Teaching",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                };

                var AdvanceDirectives = new Label()
                {
                    Text = "Advance Directives",
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#393939"),
                };

                // Each tile stacks a 100x100 icon, its caption and then a small grid holding the
                // checkmark image, all centred with no spacing between them.
                var StackDischarge = new StackLayout
                {
                    Children =
                    {
                        new Image { Source = "NU_discharge.png",HeightRequest=100,WidthRequest=100 },
                        Discharge,
                    },
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                };

                var DischargeTap = new Grid { Margin = new Thickness(10), ColumnSpacing = 2 };
                // Every checkmark starts as tab_unchecked.png; only the database pass below can
                // switch it to tab_checked.png, so a tile shows checked only when a matching saved
                // record says so.
                var DischargeCheck = new Image { Source = "tab_unchecked.png", HeightRequest = 20, WidthRequest = 20 };
                var DischargeImg = new StackLayout
                {
                    Children =
                    {
                         DischargeCheck,

                     }
                };
                DischargeTap.Children.Add(DischargeImg, 0, 0);
                StackDischarge.Children.Add(DischargeTap);

                // Same three-part layout as the Discharge tile: icon, caption, then its own
                // checkmark grid.
                var StackDisaster = new StackLayout
                {
                    Children =
                    {
                        new Image { Source = "NU_disaster.png",HeightRequest=100,WidthRequest=100 },
                        Disaster,
                    },
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                };

                var DisasterTap = new Grid { Margin = new Thickness(10), ColumnSpacing = 2 };
                var DisasterCheck = new Image { Source = "tab_unchecked.png", HeightRequest = 20, WidthRequest = 20 };
                var DisasterImg = new StackLayout
                {
                    Children =
                     {
                         DisasterCheck,

                     }
                };
                DisasterTap.Children.Add(DisasterImg, 0, 0);
                StackDisaster.Children.Add(DisasterTap);

                var StackPolicies = new StackLayout
                {
                    Children =
                    {
                        new Image { Source = "NU_Policies.png",HeightRequest=100,WidthRequest=100 },
                        Policies,
                    },
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                };

                var PoliciesTap = new Grid { Margin = new Thickness(10), ColumnSpacing = 2 };
                var PoliciesCheck = new Image { Source = "tab_unchecked.png", HeightRequest = 20, WidthRequest = 20 };
                var PoliciesImg = new StackLayout
                {
                    Children =
                    {
                         PoliciesCheck,

                     }
                };
                PoliciesTap.Children.Add(PoliciesImg, 0, 0);
                StackPolicies.Children.Add(PoliciesTap);

                var StackGoals = new StackLayout
                {
                    Children =
                    {
                        new Image { Source = "NU_Goals.png",HeightRequest=100,WidthRequest=100 },
                        Goals,
                    },
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                };

                var GoalsTap = new Grid { Margin = new Thickness(10), ColumnSpacing = 2 };
                var GoalsCheck = new Image { Source = "tab_unchecked.png", HeightRequest = 20, WidthRequest = 20 };
                var GoalsImg = new StackLayout
                {
                    Children =
                     {
                         GoalsCheck,

                     }
                };
                GoalsTap.Children.Add(GoalsImg, 0, 0);
                StackGoals.Children.Add(GoalsTap);

                var StackTeaching = new StackLayout
                {
                    Children =
                    {
                        new Image { Source = "NU_Teaching.png",HeightRequest=100,WidthRequest=100 },
                        Teaching,
                    },
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                };

                var TeachingTap = new Grid { Margin = new Thickness(10), ColumnSpacing = 2 };
                var TeachingCheck = new Image { Source = "tab_unchecked.png", HeightRequest = 20, WidthRequest = 20 };
                var TeachingImg = new StackLayout
                {
                    Children =
                      {
                         TeachingCheck,

                     }
                };
                TeachingTap.Children.Add(TeachingImg, 0, 0);
                StackTeaching.Children.Add(TeachingTap);

                var StackAdvanceD = new StackLayout
                {
                    Children =
                      {
                        new Image { Source = "NU_Advance_Directive.png",HeightRequest=100,WidthRequest=100 },
                        AdvanceDirectives,
                    },
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                };

                var AdvanceDTap = new Grid { Margin = new Thickness(10), ColumnSpacing = 2 };
                var AdvanceDCheck = new Image { Source = "tab_unchecked.png", HeightRequest = 20, WidthRequest = 20 };
                var AdvanceDImg = new StackLayout
                {
                    Children =
                     {
                         AdvanceDCheck,

                     }
                };
                AdvanceDTap.Children.Add(AdvanceDImg, 0, 0);
                StackAdvanceD.Children.Add(AdvanceDTap);
                try
                {
                    // Reads the saved checked-tab rows for this appointment. Only the first row's
                    // ListCheckedTabs is inspected; an empty result makes list[0] throw, which the
                    // catch below absorbs, leaving every tile unchecked.
                    ObservableCollection<CheckedTabs_Table> list = await dBConnection.GetCheckedTabs(Date_Shifts.strAppointmentId[clientIndex]);
                    // A null or empty ListCheckedTabs on the first row skips the loop, so all six
                    // icons stay unchecked.
                    if (list[0].ListCheckedTabs != null && list[0].ListCheckedTabs.Count > 0)
                    {
                        foreach (AddCheckTabs obj in list.ToList()[0].ListCheckedTabs)
                        {
                            // Only entries whose appointment id equals the current one can check a
                            // tile.
                            if (obj.appointemtnId.Equals(Date_Shifts.strAppointmentId[clientIndex]))
                            {
                                // Tab names are matched by substring with separate ifs, so one
                                // entry can check more than one tile if its name contains several
                                // keys. Example: an entry for this appointment named
                                // "Consent_Goals" with isTabChecked true turns GoalsCheck to
                                // tab_checked.png; the same entry with isTabChecked false changes
                                // nothing, since an icon is never set back to unchecked here.
                                if (obj.tabName.Contains("Consent_Discharge"))
                                {
                                    if (obj.isTabChecked)
                                    {
                                        DischargeCheck.Source = "tab_checked.png";
                                    }
                                }
                                // Any exception while walking the list, for example a null tabName
                                // or appointment id, ends the loop; icons already switched stay
                                // checked and the rest stay unchecked.
                                if (obj.tabName.Contains("Consent_Disaster"))
                                {
                                    if (obj.isTabChecked)
                                    {
                                        DisasterCheck.Source = "tab_checked.png";
                                    }
                                }
                                if (obj.tabName.Contains("Consent_Goals"))
                                {
                                    if (obj.isTabChecked)
                                    {
                                        GoalsCheck.Source = "tab_checked.png";
                                    }
                                }
                                if (obj.tabName.Contains("Consent_Policies"))
                                {
                                    if (obj.isTabChecked)
                                    {
                                        PoliciesCheck.Source = "tab_checked.png";
                                    }
                                }
                                if (obj.tabName.Contains("Consent_Teaching"))
                                {
                                    if (obj.isTabChecked)
                                    {
                                        TeachingCheck.Source = "tab_checked.png";
                                    }
                                }
                                // The Advance Directives tile is driven by the key
                                // "Consent_Directive", not by its ClassId "AdvanceD".
                                if (obj.tabName.Contains("Consent_Directive"))
                                {
                                    if (obj.isTabChecked)
                                    {
                                        AdvanceDCheck.Source = "tab_checked.png";
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                }

                // Frames get their content only after the checkmarks have been resolved, so each
                // tile is shown in its final state.
                ConsentDischarge.Content = StackDischarge;
                ConsentDisaster.Content = StackDisaster;
                ConsentPolicies.Content = StackPolicies;
                ConsentsGoals.Content = StackGoals;
                ConsentsTeaching.Content = StackTeaching;
                ConsentAdvanceDirectives.Content = StackAdvanceD;

                // Grid.Children.Add takes column then row, so the tiles fill two columns over
                // three rows: Discharge and Disaster on top, Policies and Goals in the middle,
                // Teaching and Advance Directives at the bottom.
                root.Children.Add(ConsentDischarge, 0, 0);
                root.Children.Add(ConsentDisaster, 1, 0);
                root.Children.Add(ConsentPolicies, 0, 1);
                root.Children.Add(ConsentsGoals, 1, 1);
                root.Children.Add(ConsentsTeaching, 0, 2);
                root.Children.Add(ConsentAdvanceDirectives, 1, 2);

                // Reached only after all six tiles are in the grid.
                overlay.IsVisible = false;
            }
            catch (Exception ex)
            {
                // Hides the overlay after any unexpected failure so the page is not left blocked;
                // the grid may then be empty, because the earlier clear ran and tiles are only
                // added at the end.
                overlay.IsVisible = false;
            }
        }

        /// <summary>
        /// Handles taps from all six tiles. For a known ClassId it sends a Segment track event
        /// tagged with the stored email, then pushes the matching consent page with the same
        /// clientIndex so that page works on the same appointment. A ClassId not listed here causes
        /// no event and no navigation.
        /// </summary>
        private async void Tap_Tapped(object sender, EventArgs e)
        {
            // The sender is the frame the shared recognizer fired on, which is why one handler can
            // serve every tile.
            var TappedFrame = sender as Frame;

            if (TappedFrame.ClassId.Equals("Discharge"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Discharge", new Properties()
                {
                    ["User Email"] = Settings.Email
                });
                // The pushed page covers this one; when it is popped, OnAppearing fires again and
                // LoadView redraws the checkmarks from the database.
                await Navigation.PushAsync(new Discharge_Planning(clientIndex));
            }
            else if (TappedFrame.ClassId.Equals("Disaster"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Disaster", new Properties()
                {
                    ["User Email"] = Settings.Email
                });
                await Navigation.PushAsync(new Disaster_Level(clientIndex));
            }
            else if (TappedFrame.ClassId.Equals("Policies"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Policies", new Properties()
                {
                    ["User Email"] = Settings.Email
                });
                await Navigation.PushAsync(new Policies(clientIndex));
            }
            else if (TappedFrame.ClassId.Equals("Goals"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Goals", new Properties()
                {
                    ["User Email"] = Settings.Email
                });
                await Navigation.PushAsync(new Goals_Objectives(clientIndex));

            }
            else if (TappedFrame.ClassId.Equals("Teaching"))
            {

                Analytics.Client.Track(Settings.MobilePhone, "Click on Teaching", new Properties()
                {
                    ["User Email"] = Settings.Email
                });
                await Navigation.PushAsync(new Teaching_Provided(clientIndex));
            }
            else if (TappedFrame.ClassId.Equals("AdvanceD"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Advance Directives", new Properties()
                {
                    ["User Email"] = Settings.Email
                });
                // ClassId "AdvanceD" routes here, matching the tag set on the Advance Directives
                // frame in LoadView.
                await Navigation.PushAsync(new Advance_Directive(clientIndex));
            }
        }
    }
}
