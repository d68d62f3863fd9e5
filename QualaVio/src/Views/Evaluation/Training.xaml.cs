/*
 * Loads and saves the training topics recorded for one caregiver evaluation, tied to the client
 * chosen by clientIndex. When the page is built it asks the getTrainingInformation service for
 * stored records, ticks each checkbox whose label text matches a returned topic, and fills the
 * notes box. When the add button is pressed, the ticked checkboxes become topic labels again, the
 * drawn signature is uploaded as a PNG, and ServiceSaveData posts the topics, signature URL, notes
 * and date to addTrainingInformation. Saving and loading rely on the same fixed label strings, and
 * both treat a responseCode of "102" as success.
 */
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using SignaturePad.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Evaluation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Training : ContentPage
    {
        /// <summary>
        /// Topics ticked at the last press of the add button. Addbtn_Clicked rebuilds it and
        /// ServiceSaveData sends it as it stands, so the list must be built before the save reads
        /// it.
        /// </summary>
        List<EmpTrainingList> empTrainingLists = new List<EmpTrainingList>();
        AddElements addElements = new AddElements();
        CheckboxGroup checkboxOption = new CheckboxGroup();
        RadioGroup radioBtnOption = new RadioGroup();
        /// <summary>
        /// Public URL of the uploaded signature, empty until an upload succeeds. It is never reset,
        /// so a press whose signature stream is null sends the URL from an earlier upload.
        /// </summary>
        string strImagePath = "";
        string strEvalDate = "";
        string strNotes = "";
        List<string> list;
        /// <summary>
        /// Receives every topic name the load returns, blank ones included; names from all records
        /// accumulate here and are not cleared on this page.
        /// </summary>
        List<string> checkedLimitations = new List<string>();
        StackLayout noLimitation, stackLimitation, noDx, noSurgery;
        int index;
        /// <summary>
        /// Position of the selected client in the Date_Shifts collections; the client UUID and
        /// appointment id at this position identify the evaluation on both load and save.
        /// </summary>
        int clientIndex;
        public Training(int clientIndex)
        {

            // Must be set before ServiceCallGetData runs, because its request reads the
            // Date_Shifts entries at this index.
            this.clientIndex = clientIndex;

            InitializeComponent();
            // Records a screen view in Segment, using the stored phone number as the user id.
            Analytics.Client.Screen(Settings.MobilePhone, "Emp Evaluation Training Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });

            selectedCG.Text = Settings.EvaluationCG;
            // Starts the load without awaiting it, so the constructor returns while the request is
            // still running; indicatorLayout stays visible until the request ends.
            ServiceCallGetData();
        }

        /// <summary>
        /// Turns each ticked checkbox into one topic entry, in the order the checks appear below,
        /// then uploads the signature and hands off to ServiceSaveData. Any exception here,
        /// including a failed upload, goes to analytics and no alert is shown.
        /// </summary>
        async void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Cleared first so a repeated press sends only the current ticks, not the ticks
                // from earlier presses as well.
                empTrainingLists.Clear();

                if (cbRespiration.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    // Each label must match the string ServiceCallGetData compares against,
                    // character for character; otherwise a saved topic will not tick its box when
                    // the page loads again.
                    empTrainingList.trainingProvided = "Respirations";
                    empTrainingLists.Add(empTrainingList);
                }
                if (cbHoyer.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "Hoyer";
                    empTrainingLists.Add(empTrainingList);
                }

                if (cbBowelP.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "Bowel Program";
                    empTrainingLists.Add(empTrainingList);
                }

                if (cbBP.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "Blood Pressure";
                    empTrainingLists.Add(empTrainingList);
                }

                if (cbTemperature.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "Temperature";
                    empTrainingLists.Add(empTrainingList);
                }
                if (cbCatheter.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "Catheter Care";
                    empTrainingLists.Add(empTrainingList);
                }

                if (cbTransfers.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "Transfers";
                    empTrainingLists.Add(empTrainingList);
                }

                if (cbTubeF.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "Tube Feeding (Proxy Only)";
                    empTrainingLists.Add(empTrainingList);
                }

                if (cbDietReq.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "Diet Requirements";
                    empTrainingLists.Add(empTrainingList);
                }
                if (cbBodyM.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "Body Mechanics";
                    empTrainingLists.Add(empTrainingList);
                }

                if (cbSRFDoc.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "SRF Documentation";
                    empTrainingLists.Add(empTrainingList);
                }

                if (cbInfection.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "Infection Control";
                    empTrainingLists.Add(empTrainingList);
                }

                if (cbDementia.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "Dementia Training";
                    empTrainingLists.Add(empTrainingList);
                }

                if (cbDisease.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "Disease Process";
                    empTrainingLists.Add(empTrainingList);
                }

                if (cbPolicies.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "Policies";
                    empTrainingLists.Add(empTrainingList);
                }
                if (cbAccuCheck.IsChecked == true)
                {
                    EmpTrainingList empTrainingList = new EmpTrainingList();
                    empTrainingList.trainingProvided = "AccuCheck";
                    empTrainingLists.Add(empTrainingList);
                }

                // For example, with only Hoyer and Policies ticked the list holds two entries,
                // "Hoyer" then "Policies", and the save goes ahead. With nothing ticked the alert
                // below is shown and nothing is uploaded or posted.
                if (empTrainingLists.Count > 0)
                {
                    // Renders the drawn strokes as a PNG. The stream is disposed when the block
                    // ends, after the awaited upload has finished reading it.
                    using (var image = await this.signatureView.GetImageStreamAsync(SignatureImageFormat.Png))
                    {
                        var stream = (image?.Length ?? 0L) / 1000;
                        var points = signatureView.Points.ToArray();
                        var allStrokePoints = points.Count();
                        var emptyPointCount = points.Count(p => p == Point.Zero);
                        var add = points.Length > 0;

                        if (image != null)
                        {
                            // The upload returns a name that is appended to the storage base
                            // address, giving the URL stored with the evaluation.
                            strImagePath = "https://storage.example/media/" + await BlobTesting.Instance.UploadSignatureAsync(image, ".png");
                        }
                    }

                    // Called without await, so exceptions inside ServiceSaveData never reach the
                    // catch below; the save reports its own result through alerts.
                    ServiceSaveData();
                }
                else
                {
                    // Not awaited, so the handler returns while the alert is still open.
                    DisplayAlert("Alert", "Please select a training type", "Ok");
                }
            }
            catch (Exception ex)
            {
                // Sends the user's email, the exception message, the stack trace and the handler
                // name to Segment.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    {
                        "User Email", Settings.Email
                    },
                    {
                        "Exception Message ", ex.Message
                    },
                    {
                        "Exception ",  ex.StackTrace
                    },
                    {
                        "Exception Function ",  "Training/Addbtn_Clicked"
                    }
                });
            }
        }

        /// <summary>
        /// Posts the evaluation with the current topics, signature URL, notes and date. The overlay
        /// is hidden when the request ends; a network or HTTP failure is reported as not saved.
        /// </summary>
        public async Task ServiceSaveData()
        {
            // Shown before the body is built and hidden only after the post and its alert have
            // both finished.
            indicatorLayout.IsVisible = true;

            Response_Training dataJson = new Response_Training();
            // The client UUID and appointment id come from the same clientIndex position.
            // "nurseId" must already be in the application properties, because the dictionary
            // indexer throws for a missing key. These lines sit outside both try blocks, so such a
            // failure ends the method as a faulted task.
            dataJson.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
            dataJson.nurseUUID = Xamarin.Forms.Application.Current.Properties["nurseId"].ToString();
            dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];
            dataJson.caregiverEvaluationId = Settings.CaregiverEvaluationId;
            // Still an empty string if no signature upload has ever succeeded.
            dataJson.caregiverSignature = strImagePath;
            dataJson.trainingProvidedList = empTrainingLists;

            try
            {
                // Blank or whitespace-only notes are sent as an empty string instead of the raw
                // text.
                if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                {
                    dataJson.notes = otherNotes.Text;
                }
                else
                {
                    dataJson.notes = string.Empty;
                }
                // Formats the picker date as a two-digit month, two-digit day and four-digit year
                // joined by hyphens. If anything in this block throws, notes is set to empty and
                // evaluationDate stays null in the request.
                dataJson.evaluationDate = Convert.ToDateTime(dateLastBM.Date).ToString("MM-dd-yyyy");
            }
            catch (Exception ex)
            {
                dataJson.notes = "";
            }

            using (var cl = new HttpClient())
            {
                const string ContentType = "application/json";

                string webAddress = "";

                // Fixed endpoint. The body is the serialized Response_Training, so its
                // response-only fields (responseCode, responseMessage, list) are sent as null
                // under the default Newtonsoft settings.
                webAddress = "https://api.example/WebServices-0.0.1-SNAPSHOT/api/TrainingEmployeeEvalutionWS/addTrainingInformation";


                try
                {
                var r = await cl.PostAsync(webAddress, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, ContentType));


                var json = JsonConvert.SerializeObject(dataJson);
                var j = JObject.Parse(json);

                // Throws for any non-success HTTP status, which the catch below turns into the
                // not-saved alert.
                r.EnsureSuccessStatusCode(); 
                var result = JsonConvert.DeserializeObject<Response_Status>(await r.Content.ReadAsStringAsync());
                string responseCode = result.responseCode;

                Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties()
                {
                    {
                        "User Email",Settings.Email
                    },
                    {
                        "Response Message ", result.responseCode
                    },
                    {
                        "Response Code ", result.responseMessage
                    },
                    {
                        "Response WS ", "TrainingEmployeeEvalutionWS/addTrainingInformation"
                    }
                });
                // Only "102" counts as saved. Any other code leads to the not-saved alert. A
                // response with no code does too, because calling Equals on the null code throws
                // into the catch.
                if (responseCode.Equals("102"))
                {
                    await this.DisplayAlert("Message", "Data added successfully.", "Ok");

                }
                else
                {
                    await this.DisplayAlert("Message", "Data not saved", "Ok");
                }
                }
                catch (Exception)
                {
                    await this.DisplayAlert("Message", "Data not saved", "Ok");
                }

                // Runs only after whichever alert was shown has been dismissed, since every alert
                // in this block is awaited.
                indicatorLayout.IsVisible = false;
            }
        }


        /// <summary>
        /// Fetches the stored training records for the current client, appointment and evaluation,
        /// and shows them on the page. A non-success status, a missing list or any other failure
        /// hides the overlay and logs to analytics; boxes ticked before the failure stay ticked.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            List<string> checkBoxLimitations = new List<string>();
            try
            {
                indicatorLayout.IsVisible = true;
                using (var cl = new HttpClient())
                {
                    const string ContentType = "application/json";
                    string webAddress = "https://api.example/WebServices-0.0.1-SNAPSHOT/api/TrainingEmployeeEvalutionWS/getTrainingInformation";

                    // Carries the three keys that identify the evaluation, with the same values
                    // ServiceSaveData sends.
                    var o = new JObject();
                    o.Add("careClientUUID",Date_Shifts.careClientuuid[clientIndex]);
                    o.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    o.Add("caregiverEvaluationId", Settings.CaregiverEvaluationId);


                    var r = await cl.PostAsync(webAddress, new StringContent(o.ToString(), Encoding.UTF8, ContentType));

                    r.EnsureSuccessStatusCode();
                    var result = JsonConvert.DeserializeObject<Response_Training>(await r.Content.ReadAsStringAsync());
                    string responseCode = result.responseCode;

                    Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties()
                    {
                        {
                            "User Email",Settings.Email
                        },
                        {
                            "Response Message ", result.responseCode
                        },
                        {
                            "Response Code ", result.responseMessage
                        },
                        {
                            "Response WS ", "TrainingEmployeeEvalutionWS/getTrainingInformation"
                        }
                    });
                    // Only "102" updates the page; any other code just falls through to hiding the
                    // overlay.
                    if (responseCode.Equals("102"))
                    {
                        // Records are applied in the order returned. Boxes are only ever set,
                        // never cleared, so the ticks from all records combine. A null list throws
                        // and lands in the catch.
                        foreach (var caregiver in result.list)
                        {
                            checkBoxLimitations.Clear();
                            for (int i = 0; i < caregiver.trainingProvidedList.Count; i++)
                            {
                                checkedLimitations.Add(caregiver.trainingProvidedList[i].trainingProvided);


                                // Blank names are skipped. The others are matched exactly and
                                // case-sensitively against the labels used in Addbtn_Clicked, so
                                // for example "hoyer" ticks nothing.
                                if (!string.IsNullOrWhiteSpace(caregiver.trainingProvidedList[i].trainingProvided))
                                {
                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("Respirations"))
                                    {
                                        cbRespiration.IsChecked = true;
                                    }

                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("Hoyer"))
                                    {
                                        cbHoyer.IsChecked = true;
                                    }

                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("Bowel Program"))
                                    {
                                        cbBowelP.IsChecked = true;
                                    }

                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("Blood Pressure"))
                                    {
                                        cbBP.IsChecked = true;
                                    }

                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("AccuCheck"))
                                    {
                                        cbAccuCheck.IsChecked = true;
                                    }
                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("Temperature"))
                                    {
                                        cbTemperature.IsChecked = true;
                                    }
                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("Catheter Care"))
                                    {
                                        cbCatheter.IsChecked = true;
                                    }
                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("Transfers"))
                                    {
                                        cbTransfers.IsChecked = true;
                                    }
                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("Tube Feeding (Proxy Only)"))
                                    {
                                        cbTubeF.IsChecked = true;
                                    }
                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("Diet Requirements"))
                                    {
                                        cbDietReq.IsChecked = true;
                                    }
                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("Body Mechanics"))
                                    {
                                        cbBodyM.IsChecked = true;
                                    }

                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("SRF Documentation"))
                                    {
                                        cbSRFDoc.IsChecked = true;
                                    }

                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("Infection Control"))
                                    {
                                        cbInfection.IsChecked = true;
                                    }
                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("Dementia Training"))
                                    {
                                        cbDementia.IsChecked = true;
                                    }
                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("Disease Process"))
                                    {
                                        cbDisease.IsChecked = true;
                                    }

                                    if (caregiver.trainingProvidedList[i].trainingProvided.Equals("Policies"))
                                    {
                                        cbPolicies.IsChecked = true;
                                    }
                                }
                            }
                            // Overwritten for each record, so the notes of the last record are the
                            // ones left showing.
                            otherNotes.Text = caregiver.notes;
                        }
                    }
                    // Reached only when nothing threw; on failure the catch hides the overlay
                    // instead.
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                indicatorLayout.IsVisible = false;

                // Logs the failure with the user's email, message, stack trace and method name.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    {
                        "User Email", Settings.Email
                    },
                    {
                        "Exception Message ", ex.Message
                    },
                    {
                        "Exception ",  ex.StackTrace
                    },
                    {
                        "Exception Function ",  "Training/ServiceCallGetData"
                    }
                });
            }

        }

        /// <summary>
        /// Used both as the body ServiceSaveData posts and as the response ServiceCallGetData
        /// reads; responseCode, responseMessage and list are filled only in responses. Property
        /// names match the JSON keys exchanged with the service.
        /// </summary>
        private class Response_Training
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            public string careClientUUID { get; set; }
            public string caregiverEvaluationId { get; set; }
            public string appointmentId { get; set; }
            public string caregiverSignature { get; set; }
            public string nurseUUID { get; set; }
            public string notes { get; set; }
            public string evaluationDate { get; set; }
            public List<EmpTrainingList> trainingProvidedList { get; set; }
            public Res_DataList[] list { get; set; }
        }

        /// <summary>
        /// One training topic; trainingProvided holds the label text shared by the save mapping and
        /// the load mapping.
        /// </summary>
        public class EmpTrainingList
        {
            public string trainingProvided { get; set; }
        }

        /// <summary>
        /// One stored record from the load response; only notes and trainingProvidedList are read
        /// on this page.
        /// </summary>
        public class Res_DataList
        {
            public string careClientUUID { get; set; }
            public string nurseUUID { get; set; }
            public string notes { get; set; }

            public string evaluationDate { get; set; }

            public List<EmpTrainingList> trainingProvidedList { get; set; }

        }
    }
}
