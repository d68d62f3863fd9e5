/*
 * Lets a user pick a start date, load one client's shifts for the seven days from that date,
 * select some of them, sign, and send the approval. The two-argument constructor wires one shared
 * tap handler. GetApproveList posts the date range, draws a bordered frame for each unsigned shift
 * and adds an Approve button at the end. Taps move frames in and out of addApprovedsList. The
 * Approve button opens overlay1, SaveClicked uploads the drawn signature to blob storage, and
 * CallWS_Save posts that image URL with the selected appointment ids.
 */
using QualaVio.Models.Request_Model;
using QualaVio.Models.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QualaVio.Views.Schedulars
{
    public partial class Approve_TimeSheet : ContentPage
    {
        bool flagSign = false;
        /// <summary>
        /// Client id passed in by the opener. It is sent as "uuid" when loading shifts and as
        /// assessorsUUID when saving, and it stays empty when the parameterless constructor is
        /// used.
        /// </summary>
        string selectedClientId = "";
        string strClientName = "";
        /// <summary>
        /// URL of the last uploaded signature. SaveClicked only goes on to the save call when this
        /// is non-blank.
        /// </summary>
        string strImagePath = "";
        /// <summary>
        /// One recognizer is shared by every shift frame, so frameTapped receives the tapped Frame
        /// as sender and reads its StyleId to learn which appointment was hit.
        /// </summary>
        TapGestureRecognizer tapFrame1 = new TapGestureRecognizer();
        /// <summary>
        /// Appointments currently selected, shown as gray frames. Each entry carries only
        /// appointmentId, and CallWS_Save sends the whole list as it stands.
        /// </summary>
        List<AddApprovedSign> addApprovedsList = new List<AddApprovedSign>();
        /// <summary>
        /// Gets one entry per shift drawn on screen. Only its count is read, to decide whether the
        /// Approve button is enabled.
        /// </summary>
        List<string> approvedList = new List<string>();

        /// <summary>
        /// Designer constructor: it sets no client id, no label text and no tap handler, so frames
        /// built by this instance do not react to taps.
        /// </summary>
        public Approve_TimeSheet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fields are set before InitializeComponent and the label after it, because lblClientName
        /// exists only once the XAML has loaded.
        /// </summary>
        public Approve_TimeSheet(string selectedClientId, string strClientName)
        {
            this.selectedClientId = selectedClientId;
            this.strClientName = strClientName;
            InitializeComponent();
            lblClientName.Text = strClientName;
            // Records a screen view with Segment, keyed by the stored phone number.
            Segment.Analytics.Client.Screen(Utils.Settings.MobilePhone, "Approve Sign Screen", new Segment.Model.Properties() {
                    { "type", "QualaVio App" }
                });
                 
            // Subscribed once here, so every frame that later adds tapFrame1 shares this one
            // handler.
            tapFrame1.Tapped += frameTapped;


        }

        private void frameTapped(object sender, EventArgs e)
        {
            try
            {
                // The cast relies on the recognizer being attached only to Frame objects, which is
                // how GetApproveList builds them.
                Frame frame = (Frame)sender;
                string appointId = frame.StyleId;
                // Background color doubles as the selection state. White means unselected, so a
                // tap turns the frame gray #e0e0e0 and appends the appointment id; any other color
                // counts as selected.
                if (frame.BackgroundColor.Equals(Color.White))
                {
                    AddApprovedSign addSign = new AddApprovedSign();
                    frame.BackgroundColor = Color.FromHex("#e0e0e0");
                    addSign.appointmentId = appointId;
                    addApprovedsList.Add(addSign);
                }
                else
                {
                    // Removes the first entry with this id. If none matches, indexing the empty
                    // result throws, the catch ends the handler, and the frame keeps its gray
                    // color.
                    addApprovedsList.Remove(addApprovedsList.Where(addSign => addSign.appointmentId.Equals(appointId)).ToList()[0]);
                    frame.BackgroundColor = Color.White;
                }
            }
            catch(Exception ex)
            {

            }
        }


        /// <summary>
        /// Wired to a date picker. Clearing the drawn shifts and showing the view button again is
        /// what allows another load, because GetApproveList hides that button after drawing.
        /// </summary>
        public void SelectDate(object sender, EventArgs e)
        {
            btnViewTShift.IsVisible = true;
            stackTimeSheetUI.Children.Clear();

        }

        /// <summary>
        /// Shows the busy indicator, posts the week, and on code 102 resets the selection state and
        /// rebuilds the shift frames. Any exception, including an HTTP failure or a date that fails
        /// to parse, lands in the catch, which hides the indicator and only logs.
        /// </summary>
        public async Task GetApproveList()
        {
            actIndicator2.IsRunning = true;
            actIndicator2.IsVisible = true;
            indicatorLayout.IsVisible = true;

            string strFromDate;
            string strToDate;
            try
            {
                DateTime fromDate = pickerFromD.Date;
                strFromDate = fromDate.ToString("MM-dd-yyyy");
                // The range covers seven days inclusive, the chosen start plus 6 days; for
                // example, a Monday gives the following Sunday. The to-date picker is set to match
                // and then made visible.
                strToDate = fromDate.AddDays(6).ToString("MM-dd-yyyy");
                pickerToDate.Date = fromDate.AddDays(6);
                lblTo.IsVisible = true;
                pickerToDate.IsVisible = true;
                // A new HttpClient is created for each call and disposed when the block ends.
                using (var cl = new HttpClient())
                {
                    
                        JObject jsonObject = new JObject();
                        jsonObject.Add("loginUUID", Utils.Settings.EmployeUUID);
                        jsonObject.Add("uuid", selectedClientId);
                        jsonObject.Add("fromDate", strFromDate);
                        jsonObject.Add("toDate", strToDate);

                        var response = await cl.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/ShiftForNotes/getCareClientShiftByDateForAssessor", new StringContent(jsonObject.ToString(), Encoding.UTF8, "application/json"));

                        // If this endpoint does not return HTTP 2xx, this method will throw an exception.
                        response.EnsureSuccessStatusCode();

                        var responseApproveList = JsonConvert.DeserializeObject<ResponseClient_ShiftApproved>(await response.Content.ReadAsStringAsync());

                        string strResponseCode = responseApproveList.responseCode;

                        // Logs the response to Segment before branching, so every parsed response
                        // is tracked whatever its code.
                        Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties() {
                            { "User Email",Utils.Settings.Email  }, 
                            { "Response Message ",responseApproveList.responseCode },
                            { "Response Code ", responseApproveList.responseMessage },
                            {"Response WS ","ShiftForNotes/getCareClientShiftByDateForAssessor"}
                        });

                        // Only code 102 draws anything. Code 104 shows a no-shifts message and
                        // stays on the page, and any other code shows a message and pops back.
                        if (strResponseCode.Equals("102"))
                        {
                            // Both lists are reset before drawing, so selections from an earlier
                            // load never reach a later save.
                            addApprovedsList.Clear();
                            approvedList.Clear();
                            lblClientName.Text = strClientName;


                            foreach (var itemH in responseApproveList.list)
                            {
                                // Only shifts whose nurseSignatureUrl is null, empty or whitespace
                                // get a frame. Shifts that already carry a URL are skipped, so
                                // approvedList counts just the drawn, unsigned ones.
                                if (string.IsNullOrWhiteSpace(itemH.nurseSignatureUrl))
                                {
                                    approvedList.Add(itemH.nurseSignatureUrl);
                                    flagSign = true;
                                    // StyleId stores the shift Id, which frameTapped reads back as
                                    // the appointment id.
                                    Frame frame = new Frame()
                                    {
                                        HasShadow = false,
                                        StyleId = itemH.Id,
                                        BackgroundColor = Color.White,
                                        BorderColor = Color.Black
                                    };
                                    StackLayout dynStackLayout = new StackLayout();
                                    frame.Content = dynStackLayout;
                                    frame.GestureRecognizers.Add(tapFrame1);

                                    // The model fields are overwritten in place with display
                                    // strings. DateTime.Parse uses the device culture and throws
                                    // on text it cannot read, which ends the loop, leaves frames
                                    // already added on screen, and adds no Approve button.
                                    itemH.StartAppointmentDate = DateTime.Parse(itemH.StartAppointmentDate).ToString("MM-dd-yyyy hh:mm tt");
                                    itemH.EndAppointmentDate = DateTime.Parse(itemH.EndAppointmentDate).ToString("MM-dd-yyyy hh:mm tt");
                                    itemH.CheckInDate = DateTime.Parse(itemH.CheckInDate).ToString("MM-dd-yyyy");
                                    itemH.CheckOutDate = DateTime.Parse(itemH.CheckOutDate).ToString("MM-dd-yyyy");

                                    // The name row depends only on FirstName being present, and it
                                    // prints "LastName, FirstName".
                                    if (!string.IsNullOrWhiteSpace(itemH.FirstName))
                                    {
                                        Label label1o = new Label();
                                        var ht1o = new FormattedString();
                                        ht1o.Spans.Add(new Span { Text = "Cagegiver Name: ", FontAttributes = FontAttributes.Bold });
                                        ht1o.Spans.Add(new Span { Text = itemH.LastName + ", " + itemH.FirstName });
                                        label1o.FormattedText = ht1o;
                                        dynStackLayout.Children.Add(label1o);
                                    }
                                   
                                    if (!string.IsNullOrWhiteSpace(itemH.StartAppointmentDate))
                                    {
                                        Label label1o = new Label();
                                        var ht1o = new FormattedString();
                                        ht1o.Spans.Add(new Span { Text = "Shift Scheduled Time:", FontAttributes = FontAttributes.Bold });
                                        ht1o.Spans.Add(new Span { Text = "\n  From: ", FontAttributes = FontAttributes.Bold });
                                        ht1o.Spans.Add(new Span { Text = itemH.StartAppointmentDate });
                                        ht1o.Spans.Add(new Span { Text = "\n  To: ", FontAttributes = FontAttributes.Bold });
                                        ht1o.Spans.Add(new Span { Text = itemH.EndAppointmentDate });
                                        label1o.FormattedText = ht1o;
                                        dynStackLayout.Children.Add(label1o);
                                    }
                                    if (!string.IsNullOrWhiteSpace(itemH.CheckInDate))
                                    {
                                        Label label2o = new Label();
                                        var ht2o = new FormattedString();
                                        ht2o.Spans.Add(new Span { Text = "Shift Actual Time:", FontAttributes = FontAttributes.Bold });
                                        ht2o.Spans.Add(new Span { Text = "\n  From: ", FontAttributes = FontAttributes.Bold });
                                        // The date comes from CheckInDate, and only the clock part
                                        // of CheckInTime is kept. For example, a time parsed as
                                        // 14:05 shows as 02:05 PM after the date.
                                        ht2o.Spans.Add(new Span { Text = itemH.CheckInDate + " " + DateTime.Parse(itemH.CheckInTime).ToString("hh:mm tt") });
                                        ht2o.Spans.Add(new Span { Text = "\n  To: ", FontAttributes = FontAttributes.Bold });
                                        ht2o.Spans.Add(new Span { Text = itemH.CheckOutDate + " " + DateTime.Parse(itemH.CheckOutTime).ToString("hh:mm tt") });
                                        label2o.FormattedText = ht2o;
                                        dynStackLayout.Children.Add(label2o);
                                    }

                                    // A null taskList leaves out the divider and both task
                                    // headings.
                                    if (itemH.taskList != null)
                                    {
                                        dynStackLayout.Children.Add(new BoxView
                                        {
                                            Margin = 5d,
                                            Color = Color.Black,
                                            HeightRequest = 2
                                        });
                                        Label lb1 = new Label();
                                        lb1.Text = "Completed Tasks";
                                        lb1.FontAttributes = FontAttributes.Bold;
                                        dynStackLayout.Children.Add(lb1);
                                        foreach (var itemT in itemH.taskList)
                                        {
                                            // Matching is exact and case-sensitive: "yes" goes
                                            // under completed, "no" under incomplete, and any
                                            // other status appears in neither section.
                                            if (itemT.ActivityStatus.Equals("yes"))
                                            {
                                                Label lb1a = new Label { Text = "    " + itemT.SubCategoryQuestion };
                                                dynStackLayout.Children.Add(lb1a);
                                            }

                                        }
                                        Label lb2 = new Label();
                                        lb2.Text = "Incompleted Tasks";
                                        // The incomplete heading stays hidden until at least one
                                        // "no" task is found. The completed heading is always
                                        // shown once a task list exists.
                                        lb2.IsVisible = false;
                                        lb2.FontAttributes = FontAttributes.Bold;
                                        dynStackLayout.Children.Add(lb2);
                                        foreach (var itemT in itemH.taskList)
                                        {

                                            if (itemT.ActivityStatus.Equals("no"))
                                            {
                                                Label lb2a = new Label { Text = "    " + itemT.SubCategoryQuestion };
                                                lb2.IsVisible = true;
                                                dynStackLayout.Children.Add(lb2a);
                                            }

                                        }
                                    }
                                    stackTimeSheetUI.Children.Add(frame);

                                }
                            }
                            // The button is built on every 102 load and appended after all the
                            // frames.
                            Button btnApprove = new Button { Text = "Approve" };

                            btnApprove.BorderColor = Color.FromHex("#21194c");
                            btnApprove.TextColor = Color.White;
                            btnApprove.BackgroundColor = Color.FromHex("#21194c");
                            btnApprove.FontSize = 20;
                            btnApprove.FontAttributes = FontAttributes.Bold;
                            // When no unsigned shift was drawn, the button becomes a disabled
                            // "Approved" label in white with a gray border.
                            if (approvedList.Count == 0)
                            {
                                btnApprove.Text = "Approved";
                                btnApprove.IsEnabled = false;
                                btnApprove.BackgroundColor = Color.White;
                                btnApprove.BorderColor = Color.FromHex("#e0e0e0");
                            }
                            // Hiding the view button stops a second load from appending duplicate
                            // frames. SelectDate clears the frames and shows the button again.
                            btnViewTShift.IsVisible = false;
                            stackTimeSheetUI.Children.Add(btnApprove);
                            // The Clicked handler is attached here because the button is created
                            // in code, not in XAML.
                            btnApprove.Clicked += BtnApprove_Clicked;
                        }
                        else if (strResponseCode.Equals("104"))
                        {
                            await DisplayAlert("Message", "You don't have any shift for approval.", "Ok");
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                            await Navigation.PopAsync();
                        }

                        actIndicator2.IsRunning = false;
                        actIndicator2.IsVisible = false;
                        indicatorLayout.IsVisible = false;

                    }
            }
            catch (Exception ex)
            {
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;
                // Logs the exception message and stack trace to Segment; the user sees no alert
                // for a failed load.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() {
                    { "User Email",Utils.Settings.Email  }, 
                    { "Exception Message ",ex.Message },
                    { "Exception ", ex.StackTrace },
                    {"Exception Function ","Approve_TimeSheet/GetApproveList"}
                });
                
            }

        }

        /// <summary>
        /// Awaits the load so that any exception surfaces here, although GetApproveList already
        /// catches its own.
        /// </summary>
        public async void ViewShifts_Clicked(object sender, EventArgs es)
        {
            try
            {
                await GetApproveList();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Closes the signature overlay without changing the selection or the pad.
        /// </summary>
        private async void remindLater(object sender, EventArgs e)
        {
            overlay1.IsVisible = false;
        }
        /// <summary>
        /// Requires at least one selected frame before opening the overlay that holds the signature
        /// pad and the save control.
        /// </summary>
        private void BtnApprove_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (addApprovedsList.Count == 0)
                {
                    DisplayAlert("Alert", "Please select any shift.", "Ok");
                }
                else
                {
                    overlay1.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() {
                    { "User Email",Utils.Settings.Email  }, 
                    { "Exception Message ",ex.Message },
                    { "Exception ", ex.StackTrace },
                    {"Exception Function ","Approve_TimeSheet/BtnApprove_Clicked"}
                });
                
            }
        }
        /// <summary>
        /// Exports the pad as a PNG, uploads it and hides the overlay. It then either asks for a
        /// signature when no URL is available or hands off to CallWS_Save.
        /// </summary>
        public async void SaveClicked(object sender, EventArgs e)
        {
            try
            {
                actIndicator2.IsRunning = true;
                actIndicator2.IsVisible = true;
                indicatorLayout.IsVisible = true;
                // The using block disposes the image stream once the upload has read it.
                using (var image1 = await signatureView.GetImageStreamAsync(SignaturePad.Forms.SignatureImageFormat.Png))
                {
                    long length = (image1?.Length)/1000 ?? 0;

                    var points = signatureView.Points;
                    var pointsArray = points.ToArray();
                    int total = pointsArray.Count();
                    int totalZero = pointsArray.Count(p => p == Point.Zero);
                    var isSigned = pointsArray.Length > 0;

                    if (image1 != null)
                    {
                        // The name returned by the uploader is appended to the storage base
                        // address to form the URL sent with the approval.
                        strImagePath = "https://storage.homecare.example/media/"+await Utils.BlobTesting.Instance.UploadSignatureAsync(image1, ".png");
                    }
                }

                overlay1.IsVisible = false;
                // When the stream is null, no upload happens and strImagePath keeps whatever it
                // held before.
                if (string.IsNullOrWhiteSpace(strImagePath))
                {
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                    await DisplayAlert("Alert", "Please draw your sign.", "Ok");
                }
                else
                {
                    // Not awaited: SaveClicked returns at once, and CallWS_Save turns off the
                    // indicator and reports success or failure itself.
                    CallWS_Save();

                }
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() {
                    { "User Email",Utils.Settings.Email  }, 
                    { "Exception Message ",ex.Message },
                    { "Exception ", ex.StackTrace },
                    {"Exception Function ","Approve_TimeSheet/SaveClicked"}
                });
                
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;
            }
        }

        /// <summary>
        /// Posts the signature URL, client id, current local time and selected appointment ids. On
        /// code 102 it confirms and pops the page; otherwise it shows a retry message and keeps the
        /// page and the selections.
        /// </summary>
        private async void CallWS_Save()
        {
            try
            {
                using (var cl = new System.Net.Http.HttpClient())
                {
                    AddApproveSign jObj = new AddApproveSign();
                    jObj.createdBy = Utils.Settings.EmployeUUID;
                    jObj.assessorsUUID = selectedClientId;
                    // Uses local device time in 24-hour form; for example, 2:30 PM is written as
                    // "14:30" after the date.
                    jObj.approvalTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    jObj.url = strImagePath;
                    // The list object itself is assigned, so the request carries exactly the
                    // frames selected when it is sent.
                    jObj.assessorSignatureList= addApprovedsList;

                    var response = await cl.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/AssessorsSignatureWS/addAppointmentsNurseApproval",
                        new StringContent(JsonConvert.SerializeObject(jObj), Encoding.UTF8, "application/json"));

                    // If this endpoint does not return HTTP 2xx, this method will throw an exception.
                    JObject jsonObj = JObject.Parse(JsonConvert.SerializeObject(jObj));
                    response.EnsureSuccessStatusCode();
                    var approveShiftResponse = JsonConvert.DeserializeObject<ResponseClient_ShiftApproved>(await response.Content.ReadAsStringAsync());
                    string respCode = approveShiftResponse.responseCode;
                    Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties() {
                                { "User Email",Utils.Settings.Email  }, 
                                { "Response Message ",approveShiftResponse.responseCode },
                                    { "Response Code ", approveShiftResponse.responseMessage },
                                {"Response WS ","AssessorsSignatureWS/addAppointmentsNurseApproval"}
                    });
                    // Only code 102 counts as success. The signature pad is cleared after either
                    // branch completes.
                    if (respCode.Equals("102"))
                    {
                       
                        await DisplayAlert("Message", "Signature successfully uploaded.", "Ok");
                        await Navigation.PopAsync();
                    }
                    else
                    {
                       
                        await DisplayAlert("Message", "Signature not uploaded, Please try again.", "Ok");

                    }

                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;

                    // The pad is cleared only after a response is handled. If an exception reaches
                    // the catch below, the drawing stays as it was.
                    signatureView.Clear();
                }

            }
            catch (Exception ex)
            {
                 // On any exception it logs to Segment and shows the same retry message as a
                 // non-102 code, and the pad keeps its drawing.
                 Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() {
                    { "User Email",Utils.Settings.Email  }, 
                    { "Exception Message ",ex.Message },
                    { "Exception ", ex.StackTrace },
                    {"Exception Function ","Approve_TimeSheet/CallWS_Save"}
                });
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;
                await DisplayAlert("Message", "Signature not uploaded, Please try again.", "Ok");
                
            }
        }

        /// <summary>
        /// Pushes onto the current navigation stack, so the user can come back to this page.
        /// </summary>
        private void ClickNotifications(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Notifications.Notification_Form());
        }

        /// <summary>
        /// Replaces the whole main page, which discards this page and its navigation stack instead
        /// of popping back.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Home.profileHome();
        }
    }
}
