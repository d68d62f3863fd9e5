/*
 * Shows a client's assessment menu as a three-row, two-column grid of six tappable tiles, each
 * opening a workflow for the client that clientIndex selects in the static arrays of Date_Shifts.
 * All tiles share one tap recognizer, and Tap_Tapped picks the action by the tapped frame's
 * ClassId, logging a Segment event before each navigation. Each time the page appears, GetCGList
 * posts the client and appointment to a web service and fills ListAllCG and the pickCG picker in
 * the same order. The Employee Evaluation tile only reveals overlayCaregivers. Picking a caregiver
 * there registers the evaluation, stores its id in Settings and opens the evaluation page, with
 * the overlay element acting as a loading cover during that request.
 */
using QualaVio.Interfaces;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Assessments.CarePlan;
using QualaVio.Views.Assessments.Print;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Evaluation;
using QualaVio.Views.Home;
using QualaVio.Views.Skilled;
using QualaVio.Views.Supervisory_Visit;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssessmentsView : ContentPage
    {
        /// <summary>
        /// Static, so a single list is shared by every instance of this page.
        /// </summary>
        public static List<AddCheckTabs> AllTabsList = new List<AddCheckTabs>();
        /// <summary>
        /// Index into the parallel static arrays of Date_Shifts (careClientuuid, strAppointmentId,
        /// strCarePlanType); set once in the constructor and passed to every child page.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Passed on only to the recurring assessment page.
        /// </summary>
        int nurseIndex;
        /// <summary>
        /// Kept in the same order as pickCG.Items, so the picker's SelectedIndex can index this
        /// list directly.
        /// </summary>
        List<CGEvaluationModel> ListAllCG = new List<CGEvaluationModel>();
        public static int SupervisoryCount = 0;
        public static int SkilledVitalsCount = 0;
        /// <summary>
        /// Runs every time the page becomes visible, so the caregiver list is fetched again
        /// whenever the user returns from a child page.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                // The returned task is not awaited, so OnAppearing finishes before the request
                // does and the picker fills in later; GetCGList catches and logs its own
                // exceptions.
                GetCGList();

                // On Android the badge goes on the first toolbar item, showing Settings.badgeCount
                // in red with white text; the Count check avoids indexing an empty toolbar, and
                // badge errors are swallowed so they cannot stop the page from appearing.
                Device.OnPlatform(Android: () =>
                {
                    try
                    {
                        if (this.ToolbarItems.Count > 0)
                        {
                            DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, this.ToolbarItems[0], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            catch (Exception ex)
            {
                // Failures during appearing are only written to the console; the page stays as it
                // was.
                Console.WriteLine("Exception in OnAppear profileHome" + ex.StackTrace);
            }
        }

        private async void LoadUI()
        {
        }
        /// <summary>
        /// Builds the six tiles in code on top of the XAML layout; index chooses the client and
        /// nurseIndex is forwarded to the recurring assessment page.
        /// </summary>
        public AssessmentsView(int index,int nurseIndex)
        {
            // Sets the back-button text shown on pages pushed from this one.
            NavigationPage.SetBackButtonTitle(this, "Back");
            Segment.Analytics.Client.Screen(Settings.MobilePhone, "Assements Home Screen", new Segment.Model.Properties().Add("type", "QualaVio App"));

            // Must run before root, overlay and the other XAML-named elements are used below,
            // because it is what creates them.
            InitializeComponent();

          
            clientIndex = index;
            this.nurseIndex = nurseIndex;

            try
            {
               

                // One recognizer serves all six frames; Tap_Tapped tells them apart by the
                // sender's ClassId.
                var tapRecognizer = new TapGestureRecognizer();
                // Three star-sized rows and two star-sized columns give a 3x2 grid whose cells
                // share the available space equally.
                root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                root.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                root.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                tapRecognizer.Tapped += Tap_Tapped;

                try
                {
                    // On iOS the badge is placed on the second toolbar item instead; any failure
                    // is swallowed by the nested catches.
                    Device.OnPlatform(iOS: () =>
                    {
                        try
                        {
                            if (this.ToolbarItems.Count > 0)
                            {
                                DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, this.ToolbarItems[1], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    });
                }
                catch (Exception)
                {
                }

                
                // Each frame's ClassId is the key Tap_Tapped matches against, so a ClassId changed
                // here without changing it there leaves that tile doing nothing when tapped.
                Frame frameRecurring = new Frame
                {
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    CornerRadius = 0,
                    Padding = 0,
                    ClassId = "recurring",
                    BackgroundColor = Color.FromHex ("#f0efed"),
                };

                Frame frameSuper = new Frame
                {
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    CornerRadius = 0,
                    Padding = 0,
                    ClassId = "super",
                    BackgroundColor = Color.FromHex("#f0efed"),
                };

                Frame framePrint = new Frame
                {
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    CornerRadius = 0,
                    Padding = 0,
                    ClassId = "print",
                    BackgroundColor = Color.FromHex("#f0efed"),
                };

                Frame frameEmployee = new Frame
                {
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    CornerRadius = 0,
                    Padding = 0,
                    ClassId = "employee",
                    BackgroundColor = Color.FromHex("#f0efed"),
                };

                Frame frameskilledNursing = new Frame
                {
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    CornerRadius = 0,
                    Padding = 0,
                    ClassId = "skilledNursing",
                    BackgroundColor = Color.FromHex("#f0efed"),
                };

                Frame framecareplanNurse = new Frame
                {
                    HasShadow = false,
                    BorderColor = Color.Transparent,
                    CornerRadius = 0,
                    Padding = 0,
                    ClassId = "careplanNurse",
                    BackgroundColor = Color.FromHex("#f0efed"),
                };

                // The same recognizer instance is attached to every tile frame, so tapping any of
                // them raises Tap_Tapped with that frame as sender.
                frameRecurring.GestureRecognizers.Add(tapRecognizer);
                frameSuper.GestureRecognizers.Add(tapRecognizer);
                framePrint.GestureRecognizers.Add(tapRecognizer);
                frameEmployee.GestureRecognizers.Add(tapRecognizer);
                frameskilledNursing.GestureRecognizers.Add(tapRecognizer);
                framecareplanNurse.GestureRecognizers.Add(tapRecognizer);

                // The tile captions all share one font size, centring and colour; only the text
                // differs.
                Label lblHome1 = new Label
                {
                    Text = "Recurring Assessment",
                    FontSize = 16,
                    HorizontalOptions=LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#393939"),
                };

                Label lblHome2 = new Label
                {
                    Text = "Supervisory Visit",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#393939"),
                };

                Label lblHome3 = new Label
                {
                    Text = "Reports",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#393939"),
                };

                Label lblHome5 = new Label
                {
                    Text = "Employee Evaluation",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#393939"),
                };

                Label lblHome6 = new Label
                {
                    Text = "Skilled Nursing",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#393939"),
                };

                Label lblHome7 = new Label
                {
                    Text = "Update Care Plan",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#393939"),
                };

                // Each tile is a centred 100x100 icon stacked directly above its caption with no
                // spacing.
                var stackRecurring = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
    
                    Spacing = 0,
                    Children =
                    {
                        new Image {
                        Source = "NU_nurseAssess_Head.png",
                        HeightRequest = 100,
                        WidthRequest = 100
                        },
          
                        lblHome1,
                    }
                };
                
                var stackSuper = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
          
                    Spacing = 0,
                    Children =
                    {
                        new Image {
                        Source = "supervisit_Home.png",
                        HeightRequest = 100,
                        WidthRequest = 100
                        },
          
                        lblHome2,
                    }
                };

                var stackPrint = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
          
                    Spacing = 0,
                    Children =
                    {
                        new Image {
                        Source = "NU_printer.png",
                        HeightRequest = 100,
                        WidthRequest = 100
                        },
          
                        lblHome3,
                    }
                };

                var stackEmployee = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
          
                    Spacing = 0,
                    Children =
                    {
                        new Image {
                        Source = "NU_EmployeeEvaluation.png",
                        HeightRequest = 100,
                        WidthRequest = 100
                        },
          
                        lblHome5,
                    }
                };
                
                var stackskilledNursing = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
          
                    Spacing = 0,
                    Children =
                    {
                        new Image {
                            Source = "skilledns_tab.png",
                        HeightRequest = 100,
                        WidthRequest = 100
                        },
          
                        lblHome6,
                    }
                };
                var carePlanEmployee = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
          
                    Spacing = 0,
                    Children =
                    {
                        new Image {
                            Source = "careplan_nurse.png",
                        HeightRequest = 100,
                        WidthRequest = 100
                        },
          
                        lblHome7,
                    }
                };


                
                // Each stack becomes the content of its frame, so a tap anywhere on the image or
                // label is caught by the frame's recognizer.
                frameRecurring.Content = stackRecurring;
                frameSuper.Content = stackSuper;
                framePrint.Content =
               stackPrint;
                frameEmployee.Content = stackEmployee;
                frameskilledNursing.Content =
                stackskilledNursing;
                framecareplanNurse.Content =
                carePlanEmployee;

                // Grid.Children.Add takes the column before the row, giving row 0: Recurring and
                // Supervisory, row 1: Care Plan and Reports, row 2: Employee Evaluation and
                // Skilled Nursing.
                root.Children.Add(frameRecurring, 0, 0);
                root.Children.Add(frameSuper, 1, 0);
                root.Children.Add(framePrint, 1, 1);
                root.Children.Add(frameEmployee, 0, 2);
                root.Children.Add(frameskilledNursing, 1, 2);
                root.Children.Add(framecareplanNurse, 0, 1);

                // The loading overlay is hidden once the tiles exist, and again in the catch, so a
                // failed build does not leave the page covered.
                overlay.IsVisible = false;
            }
            catch (Exception)
            {
                overlay.IsVisible = false;
            }
           
        }

        /// <summary>
        /// Handles taps from every tile; each branch tracks a Segment event and then pushes a page
        /// built with clientIndex.
        /// </summary>
        async void Tap_Tapped(object sender, EventArgs e)
        {
            try
            {

                // Disables the master-detail swipe so the side menu cannot be dragged open over
                // the pushed page; if MainPage is not a MasterDetailPage the cast throws and is
                // ignored.
                try
                {
                    ((MasterDetailPage)(Xamarin.Forms.Application.Current).MainPage).IsGestureEnabled = false;
                }
                catch (Exception)
                {
                }

                // The recognizer is attached only to the tile frames, so the sender is always one
                // of them.
                Frame img = (Frame)sender;

                if (img.ClassId.Equals("recurring"))
                {
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Recurring Assessment", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email));
                    // The recurring assessment page receives "new" together with both the client
                    // and nurse indexes.
                    await Navigation.PushAsync(new RecurringAssessment_Home("new", clientIndex, nurseIndex));
                }
                else if (img.ClassId.Equals("home"))
                {
                }
                else if (img.ClassId.Equals("print"))
                {
                    // The reports branch has its own try, so a failure here, such as a clientIndex
                    // beyond strCarePlanType, is logged under its own event name and the outer
                    // handler is not reached.
                    try
                    {
                        // Adds the client's care plan type to the event properties.
                        Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Print Summary", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Care Plan Type", Date_Shifts.strCarePlanType[clientIndex]));

                        await Navigation.PushAsync(new Reports_HomeTab(clientIndex));
                    }
                    catch (Exception ex)
                    {
                        Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Print Summary", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Exception Message ", ex.Message).Add("Exception ", ex.StackTrace));
                    }

                }
                else if (img.ClassId.Equals("super"))
                {
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Supervisory Visit", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email));
                    await Navigation.PushAsync(new Supervisory_Home(clientIndex));
                }
                else if (img.ClassId.Equals("employee"))
                {
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Employee Evaluation", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email));

                    // No navigation happens here; the caregiver picker panel is shown and the flow
                    // continues in pickCG_SelectedIndexChanged.
                    overlayCaregivers.IsVisible = true;
                }
                else if (img.ClassId.Equals("skilledNursing"))
                {
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Skilled Nursing", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email));
                    await Navigation.PushAsync(
						new Home_Skilled(clientIndex));
                }
                else if (img.ClassId.Equals("careplanNurse"))
                {
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Care Plan", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email));
                    await Navigation.PushAsync(new CarePlanTypes(clientIndex));
                }

            }
            catch (Exception ex)
            {
                // Any other exception from the handler is tracked with its stack trace and message
                // and then swallowed.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception Click on Save ENT", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Exception ", ex.StackTrace).Add("Exception Message ", ex.Message));
            }
        }


        /// <summary>
        /// Fetches the caregivers who worked this client's shifts and loads them into ListAllCG and
        /// the picker.
        /// </summary>
        async Task GetCGList()
        {
            try
            {
                var req = new JObject();
                // The request body holds the client's uuid, the logged-in employee's UUID and the
                // appointment id, the first and last both looked up by clientIndex.
                req.Add("uuid", QualaVio.Views.Home.Date_Shifts.careClientuuid[clientIndex]);
                req.Add("loginUUID", QualaVio.Utils.Settings.EmployeUUID);
                req.Add("appointmentId", QualaVio.Views.Home.Date_Shifts.strAppointmentId[clientIndex]);

                    // Parsed copy used only for the analytics event; the HTTP body itself comes
                    // from req.ToString().
                    var json = JObject.Parse(JsonConvert.SerializeObject(req));

                    // Both collections are cleared before the request, keeping them aligned and
                    // stopping names from repeating each time OnAppearing calls this method.
                    ListAllCG.Clear();
                    pickCG.Items.Clear();
                    // A new HttpClient is created per call and disposed when the using block ends.
                    using (var httpClient = new HttpClient())
                    {
                        var contentType = "application/json";
                        var request = await httpClient
                            .PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CaregiverContactInformation/getCaregiverListOfCareClientShifts", new StringContent((req).ToString(), Encoding.UTF8, contentType));

                        // A non-success status throws here and control goes to the catch below,
                        // leaving the list and picker empty.
                        request.EnsureSuccessStatusCode();

                        var dataResponse = await request.Content.ReadAsStringAsync();

                        var res = JsonConvert.DeserializeObject<Response_CGEvaluations>(dataResponse);

                        var respoCode = res.responseCode;

                    // Tracks the response code, message, request JSON and the raw response body
                    // for this call.
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS CaregiverContactInformation/getCaregiverListOfCareClientShifts", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Response Code", res.responseCode).Add("Response Message", res.responseMessage).Add("Req Json", json).Add("Response", dataResponse));

                    // A null list leaves both collections empty, so the picker shows no
                    // caregivers.
                    if (request.IsSuccessStatusCode && res.list != null)
                        {
                            ListAllCG = res.list.ToList();
                            foreach (var item in ListAllCG)
                            {
                                // Each picker entry is "FirstName LastName", added in list order
                                // so entry i matches ListAllCG[i].
                                pickCG.Items.Add(item.FirstName + " " + item.LastName);
                            }
                        }
                    }

                
            }
            catch (Exception ex) { Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Exception", ex.StackTrace).Add("Exception Message", ex.Message).Add("Exception WS", "CaregiverContactInformation/getCaregiverListOfCareClientShifts").Add("Exception Class", "AssessmentView/GetCGList"));
            }
        }
        /// <summary>
        /// Replaces the whole MainPage with profileHome rather than pushing it, so the current
        /// navigation stack is dropped.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            Xamarin.Forms.Application.Current.MainPage
               = new profileHome();
        }

        void ClickNotifications(object sender, System.EventArgs e)
        {
            // Opens the notification form on the current stack; the push is not awaited.
            Navigation.PushAsync(new Notifications.Notification_Form());

        }

        /// <summary>
        /// Registers the chosen caregiver for evaluation and, when the server returns an evaluation
        /// id, opens the evaluation page.
        /// </summary>
        async void pickCG_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var selectedIndex = (Picker)sender;

                // SelectedIndex is -1 when nothing is selected, and indexing ListAllCG with it
                // throws, which the catch below handles by hiding the overlay and logging.
                var selectItem = ListAllCG[selectedIndex.SelectedIndex];

                var req = new JObject();
                // The body holds the chosen caregiver's UUID, the logged-in employee's UUID sent
                // as the nurse, and the client's appointment id.
                req.Add("caregiverUUID", selectItem.UUID);
                req.Add("nurseUUID", QualaVio.Utils.Settings.EmployeUUID);
                req.Add("appointmentId", QualaVio.Views.Home.Date_Shifts.strAppointmentId[clientIndex]);

                var json = JObject.Parse(JsonConvert.SerializeObject(req));
                using (var httpClient = new HttpClient())
                {
                    // The picker panel is hidden and the loading overlay shown while the request
                    // runs.
                    overlayCaregivers.IsVisible = false;
                    overlay.IsVisible = true;
                    var contentType = "application/json";

                    var request = await httpClient
                        .PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/TrainingEmployeeEvalutionWS/addCaregiverForEvalution", new StringContent((req).ToString(), Encoding.UTF8, contentType));

                    // A non-success status throws here and ends in the catch, which hides the
                    // loading overlay.
                    request.EnsureSuccessStatusCode();

                    var dataResponse = await request.Content.ReadAsStringAsync();

                    var res = JsonConvert.DeserializeObject<Response_CGEvaluations>(dataResponse);

                    var respoCode = res.responseCode;

                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS TrainingEmployeeEvalutionWS/addCaregiverForEvalution", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Response Code", res.responseCode).Add("Response Message", res.responseMessage).Add("Req Json", json).Add("Response", dataResponse));

                    if (request.IsSuccessStatusCode)
                    {
                        // Navigation happens only when the response carries a non-blank
                        // caregiverEvaluationId; otherwise the user stays on this page with no
                        // message and the overlay is hidden below.
                        if(!string.IsNullOrWhiteSpace(res.caregiverEvaluationId))
                        {
                            overlayCaregivers.IsVisible = false;
                            // The caregiver's display name and evaluation id are stored in
                            // Settings before the push, so they are in place when the evaluation
                            // page is created.
                            Settings.EvaluationCG = selectItem.FirstName + " " + selectItem.LastName;
                            Settings.CaregiverEvaluationId = res.caregiverEvaluationId;

                            // The selected caregiver model is passed along with clientIndex.
                            await Navigation.PushAsync(
                        new EmpEvaluation(clientIndex, selectItem));
                        }
                        
                    }
                    else
                    {
                        await DisplayAlert("Message", "Can't Proceed now, Please try again later.", "Ok");
                    }

                    // Runs after the awaited push or alert, so the overlay is gone when the user
                    // comes back to this page.
                    overlay.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Keeps a failed request from leaving the page covered by the loading overlay.
                overlay.IsVisible = false;
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Exception", ex.StackTrace).Add("Exception Message", ex.Message).Add("Exception WS", "TrainingEmployeeEvalutionWS/addCaregiverForEvalution").Add("Exception Class", "AssessmentView/pickCG_SelectedIndexChanged"));
            }
        }

        private void CloseRecognizer_Tapped(object sender, EventArgs e)
        {
            // Only hides the caregiver panel; the picker keeps its items for the next time
            // Employee Evaluation is tapped.
            overlayCaregivers.IsVisible = false;
        }
    }
}
