/*
 * Shows a page where a nurse draws a signature for an employee evaluation, uploads it as a PNG and
 * posts it with the client, appointment and evaluation ids to a web service. The constructor
 * builds the form in code as a one-column grid. The save handler gets the pad image, uploads it,
 * keeps the returned address in a field and then calls ServiceSaveData, which sends the request
 * and navigates back on success. While either step runs, the whole page content is swapped for the
 * activity indicator. Afterwards the stored root grid is wrapped in a fresh ScrollView and put
 * back.
 */
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Segment;
using Segment.Model;
using SignaturePad.Forms;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Evaluation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NurseSign : ContentPage
    {
        /// <summary>
        /// Shown as the page's entire Content while uploading or posting, so the form cannot be
        /// touched during those awaits.
        /// </summary>
        ActivityIndicator indicator;
        Image imageSign;
        string[] strImagePath;
        /// <summary>
        /// Recreated on each save; element 0 carries the uploaded signature address from
        /// ButtonAccept_Clicked to ServiceSaveData.
        /// </summary>
        string[] strImageSignClient;
        /// <summary>
        /// Next free grid row; it starts at 0 because int fields default to zero and rises by one
        /// per added control.
        /// </summary>
        int index;
        Frame signatureFrame;
        SignaturePadView signaturePadView = new SignaturePadView();
        AddElements addElements = new AddElements();
        Button buttonClear, buttonAccept;
        /// <summary>
        /// Kept as a field so the same built form can be restored after the indicator has replaced
        /// the page content.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(5, 0, 0, 0), Padding = 10 };
        /// <summary>
        /// Position used to pick this client's entries from the Date_Shifts careClientuuid and
        /// strAppointmentId arrays.
        /// </summary>
        int clientIndex;

        public NurseSign(int clientIndex)
        {
            indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };

            this.clientIndex = clientIndex;


            // The page content set from XAML here is replaced at the end of the constructor by the
            // code-built ScrollView.
            InitializeComponent();

            StackLayout sl = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 10, 2)
            };
            Label l1 = addElements.addLabels("Selected Employee: ", "#000000", 18);
            l1.FontAttributes = FontAttributes.Bold;
            l1.FontSize = 18;
            l1.VerticalTextAlignment = TextAlignment.Center;
            sl.Children.Add(l1);
            // The second label on the header row shows the employee name held in
            // Settings.EvaluationCG.
            l1 = addElements.addLabels(Settings.EvaluationCG, "#000000",18);
            l1.VerticalTextAlignment = TextAlignment.Center;
            l1.FontSize = 18;
            sl.Children.Add(l1);
            
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // Every control follows the same pattern of adding an Auto-height row, placing the
            // control at index and incrementing it, giving rows 0 to 5.
            root.Children.Add(sl, 0, index);
            index++;

            l1 = addElements.addLabels("Nurse E-Signature", "#000000", 10);
            l1.FontSize = 18;
            l1.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(l1, 0, index);
            index++;

            signaturePadView.HeightRequest = 200;
            // This only colours the pad's own clear label; the separate Clear button below also
            // wipes the pad.
            signaturePadView.ClearTextColor = Color.White;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            signatureFrame = new Frame()
            {
                Content = signaturePadView,
                Margin = new Thickness(0, 15, 0, 5)
            };
            root.Children.Add(signatureFrame, 0, index);
            index++;
            l1 = addElements.addLabels("I confirm all the information is accurate to the best of my knowledge.", "#808080", 15);
            l1.FontAttributes = FontAttributes.None;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(l1, 0, index);
            index++;
            buttonClear = addElements.addButtons("Clear", "#FF5A09", 15);
            buttonClear.BackgroundColor = Color.White;
            buttonClear.BorderWidth = 1;
            buttonClear.TextColor = Color.FromHex("#FF5A09");
            buttonClear.BorderColor = Color.FromHex("#FF5A09");
            buttonClear.Margin = new Thickness(0, 5, 0, 0);
            buttonClear.Clicked += ButtonClear_Clicked;
            buttonClear.HeightRequest = 40;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(buttonClear, 0, index);
            index++;
            buttonAccept = addElements.addButtons("Save signature", "#000000", 15);
            buttonAccept.BackgroundColor = Color.FromHex("#FF5A09");
            buttonAccept.FontAttributes = FontAttributes.Bold;
            buttonAccept.Margin = new Thickness(0, 5, 0, 0);
            buttonAccept.Clicked += ButtonAccept_Clicked;
            buttonAccept.HeightRequest = 40;
            buttonAccept.IsVisible = true;
            // Android gets taller buttons, 50 instead of 40.
            if (Device.RuntimePlatform == "Android")
            {
                buttonClear.HeightRequest = 50;
                buttonAccept.HeightRequest = 50;
            }
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(buttonAccept, 0, index);
            index++;
            ScrollView sView = new ScrollView { Content = root };
            Content = sView;
        }
        void ButtonClear_Clicked(object sender, EventArgs e)
        {
            // Only the drawn strokes are removed; the next save allocates new arrays, so no
            // earlier address is reused.
            signaturePadView.Clear();
        }
        /// <summary>
        /// A save runs in order: get the image, upload it, check that an address was produced, then
        /// post. Any exception in these steps, including ones from ServiceSaveData, lands in the
        /// catch block.
        /// </summary>
        async void ButtonAccept_Clicked(object sender, EventArgs e)
        {
            try{

                // With fresh arrays, tapping again with no image yields a null address and the
                // alert, not a repost of the previous signature.
                strImagePath = new string[1];
                strImageSignClient = new string[1];

                // If the pad yields no stream, the upload is skipped and strImageSignClient[0]
                // stays null, so the user is asked to sign and nothing is posted.
                using (var stream = await signaturePadView.GetImageStreamAsync(SignatureImageFormat.Png))
                {
                    if (stream != null)
                    {
                        Content = indicator;
                        indicator.IsVisible = true;
                        indicator.IsRunning = true;
                        // The upload returns an id that is appended to the media base path to form
                        // the address sent to the service.
                        var guid = await BlobTesting.Instance.UploadSignatureAsync(stream, ".png");
                        strImageSignClient[0] = "https://mediastorage.example/media/" + guid;
                        imageSign = addElements.imageforCapture(Settings.CaregiverSign);
                        // A new ScrollView is built around root because the earlier one was
                        // dropped when Content was set to the indicator.
                        ScrollView sView = new ScrollView { Content = root };
                        Content = sView;
                        indicator.IsVisible = false;
                        indicator.IsRunning = false;
                    }
                }
                if (strImageSignClient[0] == null)
                {
                    await DisplayAlert("Message", "Please add your signature.", "Ok");
                    return;
                }
                // This is awaited so that failures in the post propagate into the catch below.
                await ServiceSaveData();
            }
            catch(Exception ex)
            {
                // The form is restored and the indicator stopped at whatever step failed. The user
                // gets no alert; the error is only tracked in analytics under the phone number.
                ScrollView sView = new ScrollView { Content = root };
                Content = sView;
                indicator.IsVisible = false;
                indicator.IsRunning = false;

                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties
                {

                    { "User Email", Settings.Email },
                    { "Exception Message ", ex.Message },
                    { "Exception", ex.StackTrace },
                    { "Exception WS ", "NurseSignatureWS/addNurseSignatureForEmployeeEvaluation" }

                });
            }
        }

        /// <summary>
        /// Builds the request from shared state and posts it as JSON. It expects clientIndex to be
        /// within the Date_Shifts arrays and a "nurseId" entry in the application properties;
        /// otherwise the lookups throw before anything is sent.
        /// </summary>
        public async Task ServiceSaveData()
        {
           
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            EmpNurseSign dataJson = new EmpNurseSign();

            dataJson.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
            dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];
            dataJson.caregiverEvaluationId = Settings.CaregiverEvaluationId;
            dataJson.nurseUUID = Application.Current.Properties["nurseId"].ToString();
            dataJson.nurseSignature = strImageSignClient[0];
            using (HttpClient client = new HttpClient())
            {
                var contentType = "application/json";
                string requestUrl = "";

                requestUrl = "https://api.care-services.example/WebServices-0.0.1-SNAPSHOT/api/NurseSignatureWS/addNurseSignatureForEmployeeEvaluation";

                HttpResponseMessage response = await client.PostAsync(
                    requestUrl,
                      new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8,
                                      contentType));
                // A non-success status throws here, so the indicator stays up until the caller's
                // catch restores the form.
                response.EnsureSuccessStatusCode();
                var result = await response.Content.ReadAsStringAsync();
                Response_Status Res = JsonConvert.DeserializeObject<Response_Status>(result);
                string strResponse = Res.responseCode;
                Analytics.Client.Track(Settings.MobilePhone, "Response", new Properties
                {

                    { "User Email", Settings.Email },
                    { "Response Message ", Res.responseCode },
                    { "Response Code ", Res.responseMessage },
                    { "Response WS ", "NurseSignatureWS/addNurseSignatureForEmployeeEvaluation" }

                });
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                ScrollView sView = new ScrollView { Content = root };
                Content = sView;
                // Only the response code "102" counts as saved. Any other code shows "Data not
                // saved" and leaves the page open for another try.
                if (strResponse.Equals("102"))
                {
                    
                    await DisplayAlert("Message", "Evaluation for employee is completed.", "Ok");
                  
                    // The page at stack position 3 is removed first and then this page is popped.
                    // For a stack of five pages, positions 0 to 2 remain, so the user lands two
                    // levels back. The stack needs at least four entries.
                    Navigation.RemovePage(Navigation.NavigationStack[3]);
                    await Navigation.PopAsync();

                }
                else
                {
                    await DisplayAlert("Message", "Data not saved", "Ok");
                }
              
            }
        }
        /// <summary>
        /// Request body serialized with Newtonsoft's default settings, so properties not set here,
        /// such as the response fields and list, are sent as null.
        /// </summary>
        private class EmpNurseSign
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            public string careClientUUID { get; set; }
            public string nurseUUID { get; set; }
            public string nurseSignature { get; set; }
            public string appointmentId { get; set; }
            public string caregiverEvaluationId { get; set; }
            public EmpSignList[] list { get; set; }
        }

        /// <summary>
        /// Element type of the list property, which ServiceSaveData does not fill.
        /// </summary>
        private class EmpSignList
        {
           
            public string nurseSignature { get; set; }
        }
    }
}
