/*
 * Collects a client signature and an optional nurse signature on two signature pads, uploads each
 * as a PNG to blob storage, and posts the resulting URLs for the current appointment to the
 * signature web service. The accept handler checks the pads, runs the uploads, and then awaits
 * ServiceSaveData. That method builds the request from fields the handler has just filled. When
 * the server confirms the save, the page marks its tab as done, both in the shared in-memory tab
 * list and in the local database, and navigates back. Segment analytics record the screen view,
 * each service response and each exception.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Utils;
using QualaVio.Views.Assessments;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SignaturePad.Forms;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Skilled
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SkilledNurse_Sign : ContentPage
    {
        /// <summary>
        /// Index into the parallel Date_Shifts arrays that selects which client and appointment
        /// this page signs for; only the indexed constructor sets it.
        /// </summary>
        int clientIndex;
        #region defination
        /// <summary>
        /// One-element holders for the client (first) and nurse (second) signature URLs; they are
        /// re-created on every accept attempt.
        /// </summary>
        string[] strImageSignClient;
        string[] strImageSignClient1;
        AddElements addElements = new AddElements();
        /// <summary>
        /// URLs actually sent to the service; they stay empty unless the matching upload ran during
        /// the current attempt.
        /// </summary>
        string strImagePath = "";
        string strImagePath1 = "";
        Image imageSign = new Image();
        Image imageSign2 = new Image();
        ContentPage content = new ContentPage();
        StackLayout SuperLayout = new StackLayout() { Orientation = StackOrientation.Vertical };
        int z = 4;
        /// <summary>
        /// Set only by the indexed constructor; ServiceSaveData uses it to store the checked tab
        /// locally.
        /// </summary>
        DBConnection dBConnection;
        Frame o1, o2, o3, o4;
        #endregion
        #region SkilledNurse_Sign
        public SkilledNurse_Sign()
        {
            InitializeComponent();
        }
        #endregion

        #region  SkilledNurse_Sign
        /// <summary>
        /// Records a Segment screen view keyed by the phone number stored in Settings before taking
        /// the shared database connection.
        /// </summary>
        public SkilledNurse_Sign(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            

            Segment.Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Skilled Signature Screen", new Segment.Model.Properties()
            {
                    {
                        "type",
                            "QualaVio App"
                    }
            });
            dBConnection = DBConnection.DefaultManager;
        }
        #endregion

        #region ButtonClear_Clicked
        private void ButtonClear_Clicked(object sender, EventArgs e)
        {
            signPad_1.Clear();
        }
        #endregion

        #region ButtonClear_Clicked2
        void ButtonClear_Clicked2(object sender, System.EventArgs e)
        {
            signPad_2.Clear();
        }
        #endregion

        #region ButtonAccept_Clicked
        /// <summary>
        /// Uploads both pads in order, client first, and only then saves, so the request always
        /// carries the URLs from this attempt.
        /// </summary>
        public async void ButtonAccept_Clicked(object sender, System.EventArgs e)
        {
            Button btn = (Button)sender;
            // The client's signature is required; the assessor's pad may be left empty.
            if (signPad_1.IsBlank)
            {
                await DisplayAlert("Alert", "Please take the client's signature", "Ok");
                return;
            }
            // The button stays disabled across all awaits so a second tap cannot start a parallel
            // upload and save; it is re-enabled at the end on both the success and failure paths.
            btn.IsEnabled = false;
            lblLoading.IsVisible = true;
            try
            {
                // Resetting these here keeps a retry from resending URLs left over from an
                // earlier, failed attempt.
                strImageSignClient = new string[1];
                strImageSignClient1 = new string[1];
                strImagePath = "";
                strImagePath1 = "";
                var image = await signPad_1.GetImageStreamAsync(SignatureImageFormat.Png);
                using (image)
                {
                    // Integer division gives whole kilobytes, so a 2,500-byte stream yields 2 and
                    // anything under 1,000 bytes yields 0.
                    var size = (image?.Length ?? 0) / 1000; // KB
                    var points = signPad_1.Points.ToArray();
                    var total = points.Count();
                    // Counts the captured points that equal Point.Zero, alongside the total point
                    // count.
                    var blank = points.Count(p => p == Point.Zero);
                    var hasPoints = points.Length != 0;
                    // A null stream skips the upload, leaving strImagePath empty in the request
                    // body.
                    if (image != null)
                    {
                        lblLoading.IsVisible = true;
                        var url = await BlobTesting.Instance.UploadSignatureAsync(image, ".png");
                        // The upload returns a stored name, and the media prefix turns it into a
                        // full URL; Settings.ClientSign keeps the URL for later use.
                        strImageSignClient[0] = "https://storage.example/media/" + url;
                        QualaVio.Utils.Settings.ClientSign = strImageSignClient[0];

                        strImagePath = "https://storage.example/media/" + url;
                        imageSign = addElements.imageforCapture(QualaVio.Utils.Settings.ClientSign);
                        lblLoading.IsVisible = false;
                    }
                }
                //-------------------------------------------------------------------------------------------------
                image = await signPad_2.GetImageStreamAsync(SignatureImageFormat.Png);
                using (image)
                {
                    var size2 = (image?.Length ?? 0) / 1000; // KB
                    var points2 = signPad_2.Points.ToArray();
                    var total2 = points2.Count();
                    var blank2 = points2.Count(p => p == Point.Zero);
                    var hasPoints2 = points2.Length != 0;
                    if (image != null)
                    {
                        lblLoading.IsVisible = true;
                        var url = await BlobTesting.Instance.UploadSignatureAsync(image, ".png");
                        strImageSignClient1[0] = "https://storage.example/media/" + url;

                        //---------------------------------------------------------
                        strImagePath1 = "https://storage.example/media/" + url;
                        imageSign2 = addElements.imageforCapture(QualaVio.Utils.Settings.CaregiverSign);
                        lblLoading.IsVisible = false;
                    }
                }

                //*****************************************************************************
                await ServiceSaveData();
            }
            catch (Exception ex)
            {
                lblLoading.IsVisible = false;
            }

            btn.IsEnabled = true;
            lblLoading.IsVisible = false;
        }
        #endregion

        #region ServiceForSaveData
        /// <summary>
        /// Posts one JSON object per call. Errors are reported by its own catch and never rethrown,
        /// so the accept handler always goes on to re-enable the button.
        /// </summary>
        public async Task ServiceSaveData()
        {
            try
            {
                var body = new JObject();
                // Both lookups use clientIndex, so the client UUID and appointment ID come from
                // the same position in the Date_Shifts arrays.
                body.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                body.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                body.Add("loginUUID", QualaVio.Utils.Settings.EmployeUUID);
                // Each URL stays an empty string when its pad produced no image stream; the accept
                // handler calls this method only when the client's pad holds a signature.
                body.Add("clientSignatureURL", strImagePath);
                body.Add("nurseSignatureURL", strImagePath1);
                // Reads the nurse ID from the application properties; if the key is absent this
                // throws and the catch below shows the failure alert.
                body.Add("nurseUUID", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());

                // A new HttpClient is created and disposed for each save.
                using (HttpClient client = new HttpClient())
                {
                    string mediaType = "application/json";
                    string url = "";
                    url = "https://api.example/WebServices-0.0.1-SNAPSHOT/api/ClientSignatureWS/addClientSignature";

                    var request = await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, mediaType));

                    // A parsed copy of the request body, sent to analytics as the request JSON.
                    var json = JObject.Parse(JsonConvert.SerializeObject(body));

                    // A non-success status throws here, so the IsSuccessStatusCode check below is
                    // only reached on success; the failure goes to the catch block, which shows
                    // an alert.
                    request.EnsureSuccessStatusCode();

                    // Deserializes the response body into Response_Status; its responseCode
                    // decides success below.
                    Response_Status serviceResponse = JsonConvert.DeserializeObject<Response_Status>(await request.Content.ReadAsStringAsync());
                    string responseCode = serviceResponse.responseCode;

                    Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS ClientSignatureWS/addClientSignature", new Segment.Model.Properties()
{
        {
            "User Email",
            QualaVio.Utils.Settings.Email
        },
        {
            "Response Code",
            serviceResponse.responseCode
        },
        {
            "Response Message",
            serviceResponse.responseMessage
        },
        {
            "Req Json",
            json
        }
    });
                    if (request.IsSuccessStatusCode)
                    {
                        // Only responseCode "102" counts as saved; any other code shows the retry
                        // alert and keeps the page open.
                        if (responseCode.Equals("102"))
                        {

                            await DisplayAlert("Message", "Signature saved successfully .", "Ok");
                            #region code to check the tab when done filling
                            // The tab bookkeeping has its own try, so a local failure here is
                            // ignored and the page still navigates back.
                            try
                            {
                                CheckTabsModel checkTabsModel = new CheckTabsModel();
                                AddCheckTabs addCheckTabs = new AddCheckTabs();
                                addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                                addCheckTabs.isTabChecked = true;
                                addCheckTabs.tabName = "Skilled_Signature";
                                checkTabsModel.DataList.Add(addCheckTabs);
                                // AllTabsList is a static list shared with AssessmentsView; every
                                // successful save appends another entry, even for the same
                                // appointment.
                                QualaVio.Views.Assessments.AssessmentsView.AllTabsList.Add(addCheckTabs);
                                // The stored row carries the whole shared tab list, not just this
                                // tab.
                                CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table
                                {
                                    TabName = "Skilled_Signature",
                                    AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = QualaVio.Views.Assessments.AssessmentsView.AllTabsList
                                };

                                await dBConnection.AddCheckedTabs(checkedTabs_Table);
                            }
                            catch (Exception)
                            { }
                            #endregion
                            // Navigation happens only after a confirmed save, so on any failure
                            // the user stays on the page to retry.
                            await Navigation.PopAsync();

                        }
                        else
                        {
                            await DisplayAlert("Message", "Signature not saved, Please try again later.", "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Message", "Signature not saved, Please try again later.", "Ok");
                    }
                }

            }
            catch (Exception exception)
            {
                // Sends the stack trace and message to analytics, then shows the same failure
                // alert used for a rejected response.
                lblLoading.IsVisible = false;
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS ClientSignatureWS/addClientSignature", new Segment.Model.Properties()
{
        {
            "User Email",
            QualaVio.Utils.Settings.Email
        },
        {
            "Exception ",
            exception.StackTrace
        },
        {
            "Exception Message",
            exception.Message
        }
    });
                await DisplayAlert("Message", "Signature not saved, Please try again later.", "Ok");
            }
        }
        #endregion

    }
}
