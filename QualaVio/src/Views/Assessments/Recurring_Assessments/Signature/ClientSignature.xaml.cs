/*
 * Handles the signature page for one client visit, chosen by clientIndex. The constructor records
 * a screen view and takes the shared DBConnection, and each Clear button empties its own pad.
 * Accept requires the first pad, uploads each non-blank pad as a PNG and keeps the resulting URLs
 * in fields and Settings. ServiceSaveData then posts them with the client and appointment ids. A
 * response code of "102" records the Recurring_Signature tab as checked, in memory and in the
 * local database, and pops the page; any other result leaves the page open.
 */
using QualaVio.Data;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SignaturePad.Forms;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Signature
{
    /// <summary>
    /// The client's and the assessor's signatures for the visit, from the recurring assessment's
    /// Signature tab and from the supervisory visit. Each pad's image is uploaded to the blob store
    /// and both addresses are sent to ClientSignatureWS.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientSignature : ContentPage
    {
        /// <summary>
        /// clientIndex is used as an index into both Date_Shifts.careClientuuid and
        /// Date_Shifts.strAppointmentId, so it must be in range for both arrays.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// strImagePath holds the first pad's uploaded URL and strImagePath1 the second's. Both
        /// stay blank until an upload completes.
        /// </summary>
        string strImagePath = "";
        string strImagePath1 = "";
        DBConnection dBConnection;

        public ClientSignature(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            Segment.Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Client Signature Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
            dBConnection = DBConnection.DefaultManager;
        }

        private void ButtonClear_Clicked(object sender, EventArgs e)
        {
            signPad_1.Clear();
        }

        void ButtonClear_Clicked2(object sender, System.EventArgs e)
        {
            signPad_2.Clear();
        }

        /// <summary>
        /// Uploads each pad that holds a drawing, then saves both addresses. A pad left empty
        /// sends an empty address for that signer.
        /// </summary>
        public async void ButtonAccept_Clicked(object sender, System.EventArgs e)
        {
            Button btn = (Button)sender;
            // The first pad is the only required one. When it is blank, Accept stops with an alert
            // before the button is disabled.
            if (signPad_1.IsBlank)
            {
                await DisplayAlert("Alert", "Please take the client's signature", "Ok");
                return;
            }
            // The button stays disabled and the loading label shown through both uploads and the
            // post, so a second tap cannot start another save meanwhile.
            btn.IsEnabled = false;
            lblLoading.IsVisible = true;
            try
            {
                // Both paths are cleared first, so a URL from an earlier attempt is not sent when
                // this attempt yields no image.
                strImagePath = "";
                strImagePath1 = "";
                var image = await signPad_1.GetImageStreamAsync(SignatureImageFormat.Png);
                using (image)
                {
                    if (image != null)
                    {
                        var url = await BlobTesting.Instance.UploadSignatureAsync(image, ".png");
                        // The value returned by the upload is appended to blobImgURI to form the
                        // address that is sent to the service and stored in Settings.ClientSign.
                        strImagePath = Constants.blobImgURI + url;
                        QualaVio.Utils.Settings.ClientSign = strImagePath;
                    }
                }
                if (!signPad_2.IsBlank)
                {
                    // The image variable is reused here; the first stream was already disposed by
                    // the using block above.
                    image = await signPad_2.GetImageStreamAsync(SignatureImageFormat.Png);
                    using (image)
                    {
                        if (image != null)
                        {
                            var url = await BlobTesting.Instance.UploadSignatureAsync(image, ".png");
                            strImagePath1 = Constants.blobImgURI + url;
                            QualaVio.Utils.Settings.CaregiverSign = strImagePath1;
                        }
                    }
                }
                // ServiceSaveData runs only after both uploads finish, so it reads the paths set
                // above.
                await ServiceSaveData();
            }
            catch (Exception)
            {
            }
            // Reached after a save, a rejected save or any exception in the try, so the button and
            // label are restored in every case.
            btn.IsEnabled = true;
            lblLoading.IsVisible = false;
        }

        public async Task ServiceSaveData()
        {
            try
            {
                var body = new JObject();
                body.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                body.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                body.Add("loginUUID", QualaVio.Utils.Settings.EmployeUUID);
                body.Add("clientSignatureURL", strImagePath);
                body.Add("nurseSignatureURL", strImagePath1);
                // Application properties is a dictionary, so a missing "nurseId" key throws here.
                // That exception reaches the catch below, which only tracks it.
                body.Add("nurseUUID", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());

                using (HttpClient client = new HttpClient())
                {
                    var request = await client.PostAsync(Constants.baseUrlProduction + Constants.addSignature,
                        new StringContent(body.ToString(), Encoding.UTF8, Constants.sContentType));
                    // A non-success HTTP status throws here and goes to the same catch, which
                    // hides the loading label and tracks the exception without showing an alert.
                    request.EnsureSuccessStatusCode();

                    Response_Status serviceResponse = JsonConvert.DeserializeObject<Response_Status>(await request.Content.ReadAsStringAsync());
                    Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS ClientSignatureWS/addClientSignature", new Segment.Model.Properties()
                    {
                        { "User Email", QualaVio.Utils.Settings.Email },
                        { "Response Code", serviceResponse.responseCode },
                        { "Response Message", serviceResponse.responseMessage }
                    });
                    // Only the code "102" counts as saved. Any other code shows the retry message
                    // and keeps the page open.
                    if (serviceResponse.responseCode.Equals("102"))
                    {
                        lblLoading.IsVisible = false;
                        await DisplayAlert("Message", "Signature saved successfully .", "Ok");
                        try
                        {
                            // The checked tab is appended to the shared AllTabsList, and the whole
                            // list is stored with the table row. Any failure in this block is
                            // ignored, so the page still pops.
                            AddCheckTabs checkTabs = new AddCheckTabs();
                            checkTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            checkTabs.isTabChecked = true;
                            checkTabs.tabName = "Recurring_Signature";
                            AssessmentsView.AllTabsList.Add(checkTabs);
                            CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table
                            {
                                TabName = "Recurring_Signature",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
                            await dBConnection.AddCheckedTabs(checkedTabs_Table);
                        }
                        catch (Exception)
                        { }
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        lblLoading.IsVisible = false;
                        await DisplayAlert("Message", "Signature not saved, Please try again later.", "Ok");
                    }
                }
            }
            catch (Exception exception)
            {
                lblLoading.IsVisible = false;
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS ClientSignatureWS/addClientSignature", new Segment.Model.Properties()
                {
                    { "User Email", QualaVio.Utils.Settings.Email },
                    { "Exception ", exception.StackTrace },
                    { "Exception Message", exception.Message }
                });
            }
        }
    }
}
