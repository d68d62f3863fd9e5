/*
 * Collects a supervisory visit's body system review for one client. It fetches the answers already
 * saved for the client's appointment, builds the question form in code with those answers
 * preselected, and posts the current answers back. The fetch writes saved values into the string
 * fields and the build step reads them as defaults. The save handler then overwrites the answer
 * strings with the live radio selections before building the request. One shared tap handler keeps
 * each group to a single choice and shows, hides or clears the fields tied to an answer. A
 * successful save also records the tab as checked in the local database and closes the page.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Supervisory_Visit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BodySystem_Review : ContentPage
    {
        /// <summary>
        /// One recognizer instance is handed to every radio group, so all taps arrive in
        /// TappedRadio_Tapped and are told apart by the group's ClassId.
        /// </summary>
        private TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        /// <summary>
        /// Each frame holds one system's notes editor and is the box the user sees appear or
        /// disappear. Frames start hidden. They are opened either by saved notes during the build
        /// or by a "Yes" selection in TappedRadio_Tapped, which switches the frame and its editor
        /// together.
        /// </summary>
        Frame fmBodySystem, fmMental, fmCardio, fmPulmonary, fmGastro, fmSkin, fmNuero, fmPain, fmBehavior;
        /// <summary>
        /// These are the nine notes editors, one per body system. Besides holding the text that
        /// goes into reviewNotes, each editor's ClassId is read on save as the bodyReviewId of its
        /// system. Changing a ClassId therefore changes which review record the service receives.
        /// </summary>
        Editor entryMobilityYesNo, entryMentalYesNo, entryCardioYesNo, entryPulmonaryYesNo,
        entryGastroYesNo, entrySkinYesNo, entryNeuroYesNo, entryPainYesNo, entryBehaviorYesNo;
        /// <summary>
        /// This is the index into the parallel Date_Shifts arrays. It is read by the fetch, by the
        /// request in Save_Clicked and again when storing the tab status. An index outside those
        /// arrays throws: during the fetch that is caught and the form is built blank, and during a
        /// save it ends in the 'not saved' alert.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// The local database connection is used only after a successful save, to record that this
        /// tab has been completed for the appointment.
        /// </summary>
        QualaVio.LocalDB.DBConnection dBConnection;
        /// <summary>
        /// These are the radio groups returned by createRadioGroup, one per question. Save_Clicked
        /// reads each of them with GetSelectedValue. The tap handler never uses these fields and
        /// instead reaches the group through the Parent of the tapped option.
        /// </summary>
        Grid mobilitySystems, mentalSystem, cardioSystem, pulmonary, gastro, gridSkin, gridNuero, gridPain, behavior, haveCatheter,
            haveCleanCatheter, bowelProgram, complicate;
        /// <summary>
        /// These hold the yes or no answers. The fetch fills them with saved values, the build step
        /// passes each one as the default for its group, and Save_Clicked overwrites them with the
        /// current selections. An empty or whitespace-only value counts as unanswered, and
        /// unanswered questions are left out of the request.
        /// </summary>
        String strMobility = "", strMental = "", strCardio = "", strPulmonary = "", strGastro = "", strSkin = "", strNuero = "",
            strPain = "", strBehavior = "", strCatheter = "", strCleanCatheter = "", strComplications = "", strBowel = "";
        /// <summary>
        /// This helper builds every label on the page. Each call here passes the label text, the
        /// colour "#000000" and the base size 10.
        /// </summary>
        AddElements addElements = new AddElements();
        /// <summary>
        /// One helper instance both builds every radio group and reads back its selection, so the
        /// build step and Save_Clicked go through the same object.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// These are the free-text detail entries for catheter type, clean-catheter details, who
        /// performs the bowel program and complication details. Their ClassId values are sent as
        /// review ids on save. The tap handler can empty the first, second and fourth of them, but
        /// it never changes the performer entry.
        /// </summary>
        Entry catheterDetails, cleanCatheter, prformProgram, complecations;
        /// <summary>
        /// These are the containers for the three conditional detail entries. Each is created
        /// hidden in the build step, opened by a matching saved answer or by saved notes, and
        /// afterwards shown or hidden by the tap handler.
        /// </summary>
        StackLayout stackCDetails, stackCleanCatheter, stackComplicte;
        /// <summary>
        /// These hold the saved notes from the fetch. They are used only to prefill the editors and
        /// entries during the build. Save_Clicked reads the controls' Text instead, so edits made
        /// on screen take precedence over what was loaded.
        /// </summary>
        String strMobilityReview = "", strMentalReview = "", strCardioReview = "", strPulmonaryReview = "", strGastroReview = "",
            strSkinReview = "", strNueroReview = "", strPainReview = "", strBehaviorReview = "", strCatheterReview = "",
            strCleanReview = "", strPerformReview = "", strCompReview = "";
        /// <summary>
        /// The list starts empty so that the field is never null. A successful fetch replaces it
        /// with the service's list.
        /// </summary>
        List<GetBodyReview> AllBodyReviews = new List<GetBodyReview>();
        /// <summary>
        /// These hold the saved wound answers. They are filled only when the saved Skin answer is
        /// "Yes", so after any other Skin answer the wound controls are built with empty values.
        /// </summary>
        String anyWounds = "", locationWoundText = "", decubitisLevelText = "", woundTreatedByText = "", treatmentPlanText = "";
        /// <summary>
        /// This stack starts hidden and is shown only through the Skin answer, or through saved
        /// wound data when loading.
        /// </summary>
        StackLayout stackWound = new StackLayout
        {
            IsVisible = false
        };
        /// <summary>
        /// These are the wound radio groups, named "isWound" and "decubitisLevel". The tap handler
        /// has no branch for either name, so tapping them only moves the checked image. The
        /// visibility of the wound section is driven by the Skin answer instead.
        /// </summary>
        Grid anyWoundsLayout, decubitisLevel;
        /// <summary>
        /// These are the wound text entries. Save_Clicked reads them only when both the Skin answer
        /// and the wound answer are "Yes".
        /// </summary>
        Entry woundLocation, woundTreat, treatPlan;

        /// <summary>
        /// clientIndex is the client's position in the Date_Shifts arrays. It is used for both
        /// loading and saving.
        /// </summary>
        public BodySystem_Review(int clientIndex)
        {
            // The index is stored before the load starts because ServiceCallGetData reads it
            // synchronously, before its first await, to build the request body.
            this.clientIndex = clientIndex;
            // InitializeComponent has to come before the load. The fetch immediately shows the
            // overlay, and the build step adds controls to stackSystems, and both are named
            // elements from the XAML.
            InitializeComponent();
            // DefaultManager supplies the shared local database object. It is used only later, in
            // Save_Clicked.
            dBConnection = QualaVio.LocalDB.DBConnection.DefaultManager;
            // The handler is attached once to the shared recognizer before any radio group exists.
            // Every group created later by the build step therefore already reports its taps to
            // it.
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            // The load is started without awaiting it, so the constructor returns before the
            // controls exist. The form is only built after the fetch finishes, and until then the
            // radio group and entry fields are null.
            ServiceCallGetData();
        }

        /// <summary>
        /// This method loads the saved answers for the current client and appointment, then builds
        /// all the question controls into stackSystems using those answers as defaults.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            // The overlay covers the page while the fetch runs. It is hidden either at the end of
            // the success branch or in the catch, and both happen before the form is built.
            overlay.IsVisible = true;
            try
            {
                // A new HttpClient is created for this single request and is disposed when the
                // using block ends.
                using (var httpClient = new HttpClient())
                {
                    // Both the request body and the expected response body are JSON.
                    String cType = "application/json";
                    // This is the request body for the lookup. The client and appointment both
                    // come from clientIndex, and the login id comes from the stored settings. For
                    // example, index 2 sends careClientuuid[2] together with strAppointmentId[2],
                    // so the two arrays must line up.
                    JObject jobject = new JObject
                    {
                        { "careClientUUID", QualaVio.Views.Home.Date_Shifts.careClientuuid[clientIndex] },
                        { "loginUUID", Utils.Settings.EmployeUUID },
                        {"appointmentId", QualaVio.Views.Home.Date_Shifts.strAppointmentId[clientIndex] }
                    };
                    // This parsed copy of the request body is used only for the analytics event.
                    // The POST itself sends jobject's text.
                    JObject content = JObject.Parse(JsonConvert.SerializeObject(jobject));
                    // The lookup is a POST with the three ids in the JSON body. The saved answers
                    // come back as the response body.
                    var httpResponse = await httpClient.PostAsync("https://api.visits.example/webservices/api/SupervisoryVisitBodyReviewWS/getSupervisoryVisitBodyReviewByAppointmentId", new StringContent(jobject.ToString(), Encoding.UTF8, cType));
                    // A status outside the 2xx range makes EnsureSuccessStatusCode throw
                    // HttpRequestException, so the parse and the analytics event below are
                    // skipped.
                    httpResponse.EnsureSuccessStatusCode();
                    var body = await httpResponse.Content.ReadAsStringAsync();
                    // The body is parsed into a Response_BodyReview that holds a code, a message
                    // and a list of reviews. If the list is missing, the foreach below throws and
                    // the catch hides the overlay. The form is still built, with empty defaults.
                    Response_BodyReview response = JsonConvert.DeserializeObject<Response_BodyReview>(body);
                    string status = response.responseCode;

                    //Add to segment analytics
                    Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS SupervisoryVisitBodyReviewWS/getSupervisoryVisitBodyReviewByAppointmentId", new Properties() {
                        {"User Email", Utils.Settings.Email },
                        { "Response Code", response.responseCode },
                        {"Response Message", response.responseMessage },
                        {"Req Json", content }
                    });
                    // A non-success status has already thrown at EnsureSuccessStatusCode and gone
                    // to the catch below. By this point the response is a success, and the overlay
                    // is hidden here on that path.
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        // Reviews are handled in the order the service returns them. If two
                        // reviews carry the same bodyReview text, the later one overwrites the
                        // earlier one's values wherever its own fields are not blank.
                        foreach (GetBodyReview review in response.list)
                        {
                            // Reviews whose bodyReviewDetail is null are skipped, so the question
                            // keeps its empty default and shows with nothing selected.
                            if (review.bodyReviewDetail != null)
                            {
                                // Matching is on the exact bodyReview text from the service,
                                // including spelling and punctuation such as "Gastro/Genit",
                                // "Behaviour" and the full question wording. A mismatch means that
                                // answer never loads.
                                if (review.bodyReview.Equals("Mobility"))
                                {
                                    // Only the first entry of bodyReviewDetail is read for each
                                    // review. Any further entries are ignored.
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].reviewNotes))
                                    {
                                        // Blank or whitespace-only notes are not copied. The field
                                        // keeps its empty string, and the editor later shows only
                                        // its placeholder.
                                        strMobilityReview = review.bodyReviewDetail[0].reviewNotes;
                                    }
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].isBodyReview))
                                    {
                                        // The saved answer is kept exactly as sent and later
                                        // becomes the single default handed to the Mobility radio
                                        // group.
                                        strMobility = review.bodyReviewDetail[0].isBodyReview;
                                    }
                                }
                                else if (review.bodyReview.Equals("Mental"))
                                {
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].reviewNotes))
                                    {
                                        strMentalReview = review.bodyReviewDetail[0].reviewNotes;
                                    }
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].isBodyReview))
                                    {
                                        strMental = review.bodyReviewDetail[0].isBodyReview;
                                    }
                                }
                                else if (review.bodyReview.Equals("Cardio"))
                                {
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].reviewNotes))
                                    {
                                        strCardioReview = review.bodyReviewDetail[0].reviewNotes;
                                    }
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].isBodyReview))
                                    {
                                        strCardio = review.bodyReviewDetail[0].isBodyReview;
                                    }
                                }
                                else if (review.bodyReview.Equals("Pulmonary"))
                                {
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].reviewNotes))
                                    {
                                        strPulmonaryReview = review.bodyReviewDetail[0].reviewNotes;
                                    }
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].isBodyReview))
                                    {
                                        strPulmonary = review.bodyReviewDetail[0].isBodyReview;
                                    }
                                }
                                else if (review.bodyReview.Equals("Gastro/Genit"))
                                {
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].reviewNotes))
                                    {
                                        strGastroReview = review.bodyReviewDetail[0].reviewNotes;
                                    }
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].isBodyReview))
                                    {
                                        strGastro = review.bodyReviewDetail[0].isBodyReview;
                                    }
                                }
                                else if (review.bodyReview.Equals("Skin"))
                                {
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].reviewNotes))
                                    {
                                        strSkinReview = review.bodyReviewDetail[0].reviewNotes;
                                    }
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].isBodyReview))
                                    {
                                        // strSkin is set before the "Yes" test. A saved "No" still
                                        // preselects the Skin answer but loads no wound details.
                                        strSkin = review.bodyReviewDetail[0].isBodyReview;
                                        // Wound details are loaded only when the saved Skin answer
                                        // is "Yes". The same rule applies on save, where wound
                                        // fields are sent only for Skin "Yes".
                                        if (review.bodyReviewDetail[0].isBodyReview.Equals("Yes"))
                                        {
                                            // Each wound field is copied only when it has
                                            // non-blank text. Blank fields keep their empty
                                            // default, so the matching control is built empty.
                                            if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].doesHaveWound))
                                            {
                                                anyWounds = review.bodyReviewDetail[0].doesHaveWound;
                                            }
                                            if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].locationOfWound))
                                            {
                                                locationWoundText = review.bodyReviewDetail[0].locationOfWound;
                                            }
                                            if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].decubitisLevel))
                                            {
                                                // The stage text is kept as sent and is used later
                                                // as the default for the four-stage group.
                                                decubitisLevelText = review.bodyReviewDetail[0].decubitisLevel;
                                            }
                                            if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].woundTreatingBy))
                                            {
                                                woundTreatedByText = review.bodyReviewDetail[0].woundTreatingBy;
                                            }
                                            if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].treatmentPlan))
                                            {
                                                treatmentPlanText = review.bodyReviewDetail[0].treatmentPlan;
                                            }
                                            // stackWound is created as a field initialiser so that
                                            // the fetch can make it visible before the form is
                                            // built and the section is added to the page.
                                            stackWound.IsVisible = true;
                                        }
                                    }
                                }
                                else if (review.bodyReview.Equals("Neuro"))
                                {
                                    // The service text matched here is "Neuro", while the fields
                                    // it fills are spelled strNueroReview and strNuero.
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].reviewNotes))
                                    {
                                        strNueroReview = review.bodyReviewDetail[0].reviewNotes;
                                    }
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].isBodyReview))
                                    {
                                        strNuero = review.bodyReviewDetail[0].isBodyReview;
                                    }
                                }
                                else if (review.bodyReview.Equals("Pain"))
                                {
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].reviewNotes))
                                    {
                                        strPainReview = review.bodyReviewDetail[0].reviewNotes;
                                    }
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].isBodyReview))
                                    {
                                        strPain = review.bodyReviewDetail[0].isBodyReview;
                                    }
                                }
                                else if (review.bodyReview.Equals("Behaviour"))
                                {
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].reviewNotes))
                                    {
                                        strBehaviorReview = review.bodyReviewDetail[0].reviewNotes;
                                    }
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].isBodyReview))
                                    {
                                        strBehavior = review.bodyReviewDetail[0].isBodyReview;
                                    }
                                }
                                else if (review.bodyReview.Equals("Does client have a catheter?"))
                                {
                                    // The catheter notes loaded here later fill the catheter type
                                    // entry, not a notes editor.
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].reviewNotes))
                                    {
                                        strCatheterReview = review.bodyReviewDetail[0].reviewNotes;
                                    }
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].isBodyReview))
                                    {
                                        strCatheter = review.bodyReviewDetail[0].isBodyReview;
                                    }
                                }
                                else if (review.bodyReview.Equals("Does client require a bowel program?"))
                                {
                                    // The bowel program question stores only the yes or no answer.
                                    // It has no notes field.
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].isBodyReview))
                                    {
                                        strBowel = review.bodyReviewDetail[0].isBodyReview;
                                    }
                                }
                                else if (review.bodyReview.Equals("Who performs program"))
                                {
                                    // "Who performs program" stores only its notes text. On save
                                    // its answer is always "Yes".
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].reviewNotes))
                                    {
                                        strPerformReview = review.bodyReviewDetail[0].reviewNotes;
                                    }
                                }
                                else if (review.bodyReview.Equals("Is catheter clean, clear from clogs and functioning properly?"))
                                {
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].reviewNotes))
                                    {
                                        strCleanReview = review.bodyReviewDetail[0].reviewNotes;
                                    }
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].isBodyReview))
                                    {
                                        // The saved clean-catheter answer later decides whether
                                        // the details section starts open, which happens only for
                                        // "No".
                                        strCleanCatheter = review.bodyReviewDetail[0].isBodyReview;
                                    }
                                }
                                else if (review.bodyReview.Equals("Any complications?"))
                                {
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].reviewNotes))
                                    {
                                        strCompReview = review.bodyReviewDetail[0].reviewNotes;
                                    }
                                    if (!string.IsNullOrWhiteSpace(review.bodyReviewDetail[0].isBodyReview))
                                    {
                                        // A saved complications answer of "Yes" later opens the
                                        // details section during the build.
                                        strComplications = review.bodyReviewDetail[0].isBodyReview;
                                    }
                                }
                            }
                        }
                        // The raw list is kept in this field.
                        AllBodyReviews = response.list;
                        overlay.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while fetching, including a non-success status or a failure to
                // parse, is logged under this class and method name. The overlay is then hidden so
                // the page stays usable.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties() {
                    { "User Email", Utils.Settings.Email},
                    { "Exception", ex.StackTrace},
                    { "Exception Message", ex.Message},
                    { "Exception Class", "BodySystem_Review/ServiceCallGetData"}
                });
                overlay.IsVisible = false;
            }

            // This block runs whether or not the fetch above succeeded. After a failed fetch the
            // form is still built, with every default left as an empty string.
            try
            {
                //Have there been any significant changes or updates in the body system function below? For each system, answer yes or no.
                //If yes, indicate the details beside each system.
                Label labelNotice = addElements.addLabels(
                    "Have there been any significant changes or updates in the body system function below? " +
                    "For each system, answer yes or no. If yes, indicate the details beside each system.", "#000000", 10);
                // Section headings are made 3 points larger than the base size given to addLabels
                // and set in bold. Sub-questions keep the base size.
                labelNotice.FontSize += 3;
                // The bottom margin of 10 separates the instructions from the first question.
                labelNotice.Margin = new Thickness(0, 0, 0, 10);
                labelNotice.FontAttributes = FontAttributes.Bold;
                // Controls are appended to stackSystems in display order. The order of these Add
                // calls is therefore the order the questions appear on screen.
                stackSystems.Children.Add(labelNotice);

                //Mobility
                Label labelMobility = addElements.addLabels("Mobility", "#000000", 10);
                labelMobility.FontSize += 3;
                labelMobility.FontAttributes = FontAttributes.Bold;
                stackSystems.Children.Add(labelMobility);
                // This list of Yes and No options is shared by every Yes/No group below rather
                // than rebuilt for each question.
                List<String> radioListOYN = new List<String>();
                radioListOYN.Clear();
                radioListOYN.Add("Yes");
                radioListOYN.Add("No");
                // Each Yes/No question gets a new default list holding its one saved answer. The
                // wound section is the exception, because it clears and refills a single list.
                List<String> defaultRadioList = new List<String>();
                defaultRadioList.Clear();
                defaultRadioList.Add(strMobility);
                // A one-item default list preselects the saved answer. When nothing was saved the
                // item is an empty string, which matches neither "Yes" nor "No".
                mobilitySystems = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "bodySystem");
                stackSystems.Children.Add(mobilitySystems);

                // The frame holds the Mobility notes editor and starts hidden. Padding 5, a light
                // grey border, a white background and no shadow give every notes box the same
                // look, and the other systems repeat these settings.
                fmBodySystem = new Frame
                {
                    Padding = 5,
                    BorderColor = Color.LightGray,
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    IsVisible = false
                };

                ////YesNo entries of all systems
                entryMobilityYesNo = new Editor
                {
                    AutoSize = EditorAutoSizeOption.TextChanges,
                    Placeholder = "Notes",
                    ClassId = "1"
                };

                // A saved note opens the Mobility notes frame whatever the saved yes or no answer
                // is, so notes made earlier are never hidden on reload.
                if (!string.IsNullOrWhiteSpace(strMobilityReview))
                {
                    entryMobilityYesNo.Text = strMobilityReview;
                    // Only the Mobility branch sets stackSystems visible. The other questions
                    // leave its visibility unchanged.
                    stackSystems.IsVisible = true;
                    fmBodySystem.IsVisible = true;
                    entryMobilityYesNo.IsVisible = true;
                }

                // The frame content is set whether or not notes were loaded, so a later "Yes" tap
                // only has to change visibility.
                fmBodySystem.Content = entryMobilityYesNo;
                stackSystems.Children.Add(fmBodySystem);

                // Mental follows the same pattern as Mobility: a bold heading, a Yes/No group, a
                // hidden notes frame, and notes prefilled and opened only when saved text exists.
                Label labelMental = addElements.addLabels("Mental", "#000000", 10);
                labelMental.FontSize += 3;
                labelMental.FontAttributes = FontAttributes.Bold;
                stackSystems.Children.Add(labelMental);
                defaultRadioList = new List<String>();
                defaultRadioList.Clear();
                defaultRadioList.Add(strMental);
                // The group name "bodyMental" is the key the tap handler matches on to open or
                // close the Mental notes.
                mentalSystem = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "bodyMental");
                stackSystems.Children.Add(mentalSystem);

                fmMental = new Frame
                {
                    Padding = 5,
                    BorderColor = Color.LightGray,
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    IsVisible = false
                };

                // Unlike Mobility, the other notes editors start hidden. A Mobility editor without
                // saved notes is still hidden because its frame starts hidden.
                entryMentalYesNo = new Editor
                {
                    AutoSize = EditorAutoSizeOption.TextChanges,
                    Placeholder = "Notes",
                    ClassId = "2",
                    IsVisible = false
                };

                if (!string.IsNullOrWhiteSpace(strMentalReview))
                {
                    entryMentalYesNo.Text = strMentalReview;
                    entryMentalYesNo.IsVisible = true;
                    fmMental.IsVisible = true;
                }

                fmMental.Content = entryMentalYesNo;
                stackSystems.Children.Add(fmMental);

                // Cardio repeats the Mental layout with its own frame and its own editor. Its
                // group name for the tap handler is "bodyCardio".
                Label labelCardio = addElements.addLabels("Cardio", "#000000", 10);
                labelCardio.FontSize += 3;
                labelCardio.FontAttributes = FontAttributes.Bold;
                stackSystems.Children.Add(labelCardio);
                defaultRadioList = new List<String>();
                defaultRadioList.Clear();
                defaultRadioList.Add(strCardio);
                cardioSystem = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "bodyCardio");
                stackSystems.Children.Add(cardioSystem);

                fmCardio = new Frame
                {
                    Padding = 5,
                    BorderColor = Color.LightGray,
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    IsVisible = false
                };

                entryCardioYesNo = new Editor
                {
                    AutoSize = EditorAutoSizeOption.TextChanges,
                    Placeholder = "Notes",
                    ClassId = "3",
                    IsVisible = false
                };

                if (!string.IsNullOrWhiteSpace(strCardioReview))
                {
                    entryCardioYesNo.Text = strCardioReview;
                    entryCardioYesNo.IsVisible = true;
                    fmCardio.IsVisible = true;
                }

                fmCardio.Content = entryCardioYesNo;
                stackSystems.Children.Add(fmCardio);

                // Pulmonary uses the same heading, group, frame and editor layout as the systems
                // above it.
                Label labelPulmonary = addElements.addLabels("Pulmonary", "#000000", 10);
                labelPulmonary.FontSize += 3;
                labelPulmonary.FontAttributes = FontAttributes.Bold;
                stackSystems.Children.Add(labelPulmonary);
                defaultRadioList = new List<String>();
                defaultRadioList.Clear();
                defaultRadioList.Add(strPulmonary);
                pulmonary = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "bodyPulmonary");
                stackSystems.Children.Add(pulmonary);

                fmPulmonary = new Frame
                {
                    Padding = 5,
                    BorderColor = Color.LightGray,
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    IsVisible = false
                };

                entryPulmonaryYesNo = new Editor
                {
                    AutoSize = EditorAutoSizeOption.TextChanges,
                    Placeholder = "Notes",
                    ClassId = "4",
                    IsVisible = false
                };
                // From Pulmonary on, the frame is added to the page before saved notes are
                // applied. Setting text and visibility after the add gives the same result as
                // setting them before.
                fmPulmonary.Content = entryPulmonaryYesNo;
                stackSystems.Children.Add(fmPulmonary);
                if (!string.IsNullOrWhiteSpace(strPulmonaryReview))
                {
                    entryPulmonaryYesNo.Text = strPulmonaryReview;
                    entryPulmonaryYesNo.IsVisible = true;
                    fmPulmonary.IsVisible = true;
                }

                // The heading reads "Gastro/Genit", the same text the fetch matches for this
                // system.
                Label labelGastro = addElements.addLabels("Gastro/Genit", "#000000", 10);
                labelGastro.FontSize += 3;
                labelGastro.FontAttributes = FontAttributes.Bold;
                stackSystems.Children.Add(labelGastro);
                defaultRadioList = new List<String>();
                defaultRadioList.Clear();
                defaultRadioList.Add(strGastro);
                gastro = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "bodyGastro");
                stackSystems.Children.Add(gastro);

                fmGastro = new Frame
                {
                    Padding = 5,
                    BorderColor = Color.LightGray,
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    IsVisible = false
                };

                entryGastroYesNo = new Editor
                {
                    AutoSize = EditorAutoSizeOption.TextChanges,
                    Placeholder = "Notes",
                    ClassId = "5",
                    IsVisible = false
                };
                fmGastro.Content = entryGastroYesNo;
                stackSystems.Children.Add(fmGastro);

                if (!string.IsNullOrWhiteSpace(strGastroReview))
                {
                    entryGastroYesNo.Text = strGastroReview;
                    entryGastroYesNo.IsVisible = true;
                    fmGastro.IsVisible = true;
                }

                // Skin is the only system with a nested section. Its group comes first, then the
                // wound section, then its notes frame.
                Label labelSkin = addElements.addLabels("Skin", "#000000", 10);
                labelSkin.FontSize += 3;
                labelSkin.FontAttributes = FontAttributes.Bold;
                stackSystems.Children.Add(labelSkin);
                defaultRadioList = new List<String>();
                defaultRadioList.Clear();
                defaultRadioList.Add(strSkin);
                gridSkin = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "bodySkin");
                stackSystems.Children.Add(gridSkin);

                // The wound heading and questions go into stackWound rather than stackSystems, so
                // one visibility switch shows or hides the whole wound section.
                Label labelSWounds = addElements.addLabels("Wounds", "#000000", 10);
                labelSWounds.FontSize += 3;
                labelSWounds.FontAttributes = FontAttributes.Bold;
                stackWound.Children.Add(labelSWounds);

                // Sub-question labels in the wound section are bold but keep the base size, unlike
                // the section headings.
                Label labelAnyWounds = addElements.addLabels("Does Client have any wounds?", "#000000", 10);
                labelAnyWounds.FontAttributes = FontAttributes.Bold;
                stackWound.Children.Add(labelAnyWounds);
                // radioListOYN is reused here. It is refilled with Yes and No for the wound
                // question, then set to the four stages for the decubitis level, and set back to
                // Yes and No further down.
                radioListOYN.Clear();
                radioListOYN.Add("Yes");
                radioListOYN.Add("No");
                // This clears the list object that was just passed for the Skin group. The two
                // wound groups below reuse that same object.
                defaultRadioList.Clear();

                // The wound question is preselected only when a value was saved. A saved "Yes"
                // also makes the wound section visible.
                if (!string.IsNullOrWhiteSpace(anyWounds))
                {
                    // When nothing was saved the list stays empty rather than holding an empty
                    // string, so no wound answer is preselected.
                    defaultRadioList.Add(anyWounds);
                    if (anyWounds.Equals("Yes")) {
                        stackWound.IsVisible = true;
                    }
                }
                // This group is named "isWound". Save_Clicked reads it through anyWoundsLayout,
                // and only when Skin is "Yes".
                anyWoundsLayout = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "isWound");
                stackWound.Children.Add(anyWoundsLayout);
                Label labelLocationOfWounds = addElements.addLabels("Location of wounds", "#000000", 10);
                labelLocationOfWounds.FontAttributes = FontAttributes.Bold;
                // The entry is prefilled with the saved location. When none was loaded it gets the
                // empty string and shows its placeholder.
                woundLocation = new Entry
                {
                    Placeholder = "Enter Here",
                    Text = locationWoundText
                };
                stackWound.Children.Add(labelLocationOfWounds);
                stackWound.Children.Add(woundLocation);

                // The Decubitis Level question offers four stage options instead of Yes and No.
                Label labelDecubitisLevel = addElements.addLabels("Decubitis Level", "#000000", 10);
                labelDecubitisLevel.FontAttributes = FontAttributes.Bold;
                radioListOYN.Clear();
                radioListOYN.Add("Stage 1");
                radioListOYN.Add("Stage 2");
                radioListOYN.Add("Stage 3");
                radioListOYN.Add("Stage 4");
                defaultRadioList.Clear();
                // The saved stage text, for example "Stage 2", preselects the matching option. An
                // empty value preselects none.
                defaultRadioList.Add(decubitisLevelText);
                // The stage group is built from the radio list after the list has been switched to
                // the four stage texts.
                decubitisLevel = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "decubitisLevel");
                stackWound.Children.Add(labelDecubitisLevel);
                stackWound.Children.Add(decubitisLevel);

                Label labelWoundsTreatedBy = addElements.addLabels("Who is treating wounds?", "#000000", 10);
                labelWoundsTreatedBy.FontAttributes = FontAttributes.Bold;
                // This entry is prefilled from the saved woundTreatingBy value and is sent back
                // under the same name.
                woundTreat = new Entry
                {
                    Placeholder = "Enter Here",
                    Text = woundTreatedByText
                };
                stackWound.Children.Add(labelWoundsTreatedBy);
                stackWound.Children.Add(woundTreat);

                Label labelTreatmentPlan = addElements.addLabels("Treatment Plan", "#000000", 10);
                labelTreatmentPlan.FontAttributes = FontAttributes.Bold;
                // This entry is prefilled from the saved treatment plan and is sent back as
                // treatmentPlan.
                treatPlan = new Entry
                {
                    Placeholder = "Enter Here",
                    Text = treatmentPlanText
                };
                stackWound.Children.Add(labelTreatmentPlan);
                stackWound.Children.Add(treatPlan);

                // The wound section is inserted after the Skin radio group and before the Skin
                // notes frame.
                stackSystems.Children.Add(stackWound);

                // The Skin notes frame sits after the wound section. When both are visible, the
                // notes appear below the wound questions.
                fmSkin = new Frame
                {
                    Padding = 5,
                    BorderColor = Color.LightGray,
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    IsVisible = false
                };

                entrySkinYesNo = new Editor
                {
                    AutoSize = EditorAutoSizeOption.TextChanges,
                    Placeholder = "Notes",
                    ClassId = "6",
                    IsVisible = false
                };
                fmSkin.Content = entrySkinYesNo;
                stackSystems.Children.Add(fmSkin);

                if (!string.IsNullOrWhiteSpace(strSkinReview))
                {
                    entrySkinYesNo.Text = strSkinReview;
                    entrySkinYesNo.IsVisible = true;
                    fmSkin.IsVisible = true;
                }

                // The list goes back to Yes and No after the stage options, so Neuro and every
                // later question get Yes and No again.
                radioListOYN.Clear();
                radioListOYN.Add("Yes");
                radioListOYN.Add("No");

                // The heading reads "Neuro", but the group name, frame and field names use
                // "Nuero". The tap handler matches the group name "Nuero".
                Label labelNuero = addElements.addLabels("Neuro", "#000000", 10);
                labelNuero.FontSize += 3;
                labelNuero.FontAttributes = FontAttributes.Bold;
                stackSystems.Children.Add(labelNuero);
                defaultRadioList = new List<String>();
                defaultRadioList.Clear();
                defaultRadioList.Add(strNuero);
                gridNuero = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "Nuero");
                stackSystems.Children.Add(gridNuero);

                fmNuero = new Frame
                {
                    Padding = 5,
                    BorderColor = Color.LightGray,
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    IsVisible = false
                };

                entryNeuroYesNo = new Editor
                {
                    AutoSize = EditorAutoSizeOption.TextChanges,
                    Placeholder = "Notes",
                    ClassId = "7",
                    IsVisible = false
                };
                fmNuero.Content = entryNeuroYesNo;
                stackSystems.Children.Add(fmNuero);

                if (!string.IsNullOrWhiteSpace(strNueroReview))
                {
                    entryNeuroYesNo.Text = strNueroReview;
                    entryNeuroYesNo.IsVisible = true;
                    fmNuero.IsVisible = true;
                }

                // Pain uses the standard system layout, and its group name for the tap handler is
                // "bodyPain".
                Label labelPain = addElements.addLabels("Pain", "#000000", 10);
                labelPain.FontSize += 3;
                labelPain.FontAttributes = FontAttributes.Bold;
                stackSystems.Children.Add(labelPain);
                defaultRadioList = new List<String>();
                defaultRadioList.Clear();
                defaultRadioList.Add(strPain);
                gridPain = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "bodyPain");
                stackSystems.Children.Add(gridPain);

                fmPain = new Frame
                {
                    Padding = 5,
                    BorderColor = Color.LightGray,
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    IsVisible = false
                };

                entryPainYesNo = new Editor
                {
                    AutoSize = EditorAutoSizeOption.TextChanges,
                    Placeholder = "Notes",
                    ClassId = "8",
                    IsVisible = false
                };
                fmPain.Content = entryPainYesNo;
                stackSystems.Children.Add(fmPain);

                if (!string.IsNullOrWhiteSpace(strPainReview))
                {
                    entryPainYesNo.Text = strPainReview;
                    entryPainYesNo.IsVisible = true;
                    fmPain.IsVisible = true;
                }

                // Behavior uses the standard system layout, and its group name for the tap handler
                // is "bodyBehavior".
                Label labelBehavior = addElements.addLabels("Behavior", "#000000", 10);
                labelBehavior.FontSize += 3;
                labelBehavior.FontAttributes = FontAttributes.Bold;
                stackSystems.Children.Add(labelBehavior);
                defaultRadioList = new List<String>();
                defaultRadioList.Clear();
                defaultRadioList.Add(strBehavior);
                behavior = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "bodyBehavior");
                stackSystems.Children.Add(behavior);

                fmBehavior = new Frame
                {
                    Padding = 5,
                    BorderColor = Color.LightGray,
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    IsVisible = false
                };

                entryBehaviorYesNo = new Editor
                {
                    AutoSize = EditorAutoSizeOption.TextChanges,
                    Placeholder = "Notes",
                    ClassId = "9",
                    IsVisible = false
                };
                fmBehavior.Content = entryBehaviorYesNo;
                stackSystems.Children.Add(fmBehavior);

                if (!string.IsNullOrWhiteSpace(strBehaviorReview))
                {
                    entryBehaviorYesNo.Text = strBehaviorReview;
                    entryBehaviorYesNo.IsVisible = true;
                    fmBehavior.IsVisible = true;
                }

                // From here on, the questions have no notes frame. The catheter question uses a
                // detail entry in its own stack instead.
                Label haveCatheterLabel = addElements.addLabels("Does client have a catheter?", "#000000", 10);
                haveCatheterLabel.FontSize += 3;
                haveCatheterLabel.FontAttributes = FontAttributes.Bold;
                stackSystems.Children.Add(haveCatheterLabel);
                defaultRadioList = new List<String>();
                defaultRadioList.Clear();
                defaultRadioList.Add(strCatheter);
                haveCatheter = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "haveCatheter");
                stackSystems.Children.Add(haveCatheter);

                // The catheter detail section is shown only for a saved "Yes". Any other value, or
                // none, leaves it hidden.
                stackCDetails = new StackLayout { IsVisible = false };
                if (!string.IsNullOrWhiteSpace(strCatheter))
                {
                    if (strCatheter.Equals("Yes"))
                    {
                        stackCDetails.IsVisible = true;
                    }
                    else
                    {
                        stackCDetails.IsVisible = false;
                    }
                }
                else
                {
                    stackCDetails.IsVisible = false;
                }

                // The type label sits inside stackCDetails, so it hides together with the entry.
                Label haveCatheterText = addElements.addLabels("If yes, type:", "#000000", 10);
                haveCatheterText.FontSize += 3;
                haveCatheterText.FontAttributes = FontAttributes.Bold;
                stackCDetails.Children.Add(haveCatheterText);

                // catheterDetails carries ClassId "10", which Save_Clicked sends as this
                // question's review id.
                catheterDetails = new Entry
                {
                    Placeholder = "Enter Here",
                    ClassId = "10"
                };
                stackCDetails.Children.Add(catheterDetails);
                // The detail stack is added right after the catheter group, so the type field
                // appears directly below the answer.
                stackSystems.Children.Add(stackCDetails);

                // Saved catheter notes force the detail section open even when the saved answer is
                // not "Yes".
                if (!string.IsNullOrWhiteSpace(strCatheterReview))
                {
                    catheterDetails.Text = strCatheterReview;
                    catheterDetails.IsVisible = true;
                    stackCDetails.IsVisible = true;
                }

                Label doesCatheter = addElements.addLabels("Is catheter clean, clear from clogs and functioning properly?", "#000000", 10);
                doesCatheter.FontSize += 3;
                doesCatheter.FontAttributes = FontAttributes.Bold;
                stackSystems.Children.Add(doesCatheter);
                defaultRadioList = new List<String>();
                defaultRadioList.Clear();
                defaultRadioList.Add(strCleanCatheter);
                // The group name "cleanCatheter" is what the tap handler matches to open the
                // details for a "No".
                haveCleanCatheter = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "cleanCatheter");
                stackSystems.Children.Add(haveCleanCatheter);

                // The clean-catheter section works the other way from the other detail sections:
                // its details show for "No".
                stackCleanCatheter = new StackLayout { IsVisible = false };
                if (!string.IsNullOrWhiteSpace(strCleanCatheter))
                {
                    if (strCleanCatheter.Equals("No"))
                    {
                        stackCleanCatheter.IsVisible = true;
                    }
                    else
                    {
                        stackCleanCatheter.IsVisible = false;
                    }
                }
                else
                {
                    stackCleanCatheter.IsVisible = false;
                }

                Label labelCleanIfYes = addElements.addLabels("If No, details:", "#000000", 10);
                labelCleanIfYes.FontSize += 3;
                labelCleanIfYes.FontAttributes = FontAttributes.Bold;
                stackCleanCatheter.Children.Add(labelCleanIfYes);

                // cleanCatheter carries ClassId "13", which is its review id on save.
                cleanCatheter = new Entry
                {
                    Placeholder = "Enter Here",
                    ClassId = "13"
                };
                stackCleanCatheter.Children.Add(cleanCatheter);
                stackSystems.Children.Add(stackCleanCatheter);
                // Saved clean-catheter notes force the detail section open whatever the saved
                // answer is.
                if (!string.IsNullOrWhiteSpace(strCleanReview))
                {
                    cleanCatheter.Text = strCleanReview;
                    cleanCatheter.IsVisible = true;
                    stackCleanCatheter.IsVisible = true;
                }

                // The bowel question is a plain Yes/No group with no notes or detail controls of
                // its own.
                Label bowelProgramLabel = addElements.addLabels("Does client require a bowel program?", "#000000", 10);
                bowelProgramLabel.FontSize += 3;
                bowelProgramLabel.FontAttributes = FontAttributes.Bold;
                stackSystems.Children.Add(bowelProgramLabel);
                defaultRadioList = new List<String>();
                defaultRadioList.Clear();
                defaultRadioList.Add(strBowel);
                // The tap handler has no branch for "bowelProgram". Answering it only moves the
                // checked image and leaves every other field unchanged.
                bowelProgram = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "bowelProgram");
                stackSystems.Children.Add(bowelProgram);

                Label prformProgramLabel = addElements.addLabels("Who performs program?", "#000000", 10);
                prformProgramLabel.FontSize += 3;
                prformProgramLabel.FontAttributes = FontAttributes.Bold;
                stackSystems.Children.Add(prformProgramLabel);
                // The performer entry's ClassId "12" is its review id on save. The entry is added
                // straight to stackSystems with no wrapper stack.
                prformProgram = new Entry
                {
                    Placeholder = "Enter Here",
                    ClassId = "12"
                };
                stackSystems.Children.Add(prformProgram);
                // The performer entry is always on screen. Saved text only fills it in.
                if (!string.IsNullOrWhiteSpace(strPerformReview))
                {
                    prformProgram.Text = strPerformReview;
                    prformProgram.IsVisible = true;
                }

                // Complications is the last question and follows the catheter pattern: a Yes/No
                // group, then a hidden detail stack.
                Label complicatoLabel = addElements.addLabels("Any complications?", "#000000", 10);
                complicatoLabel.FontSize += 3;
                complicatoLabel.FontAttributes = FontAttributes.Bold;
                stackSystems.Children.Add(complicatoLabel);
                defaultRadioList = new List<String>();
                defaultRadioList.Clear();
                defaultRadioList.Add(strComplications);
                complicate = radioGroup.createRadioGroup(radioListOYN, defaultRadioList, tappedRadioBtn, "Complications");
                stackSystems.Children.Add(complicate);

                // Complication details show only for a saved "Yes", unless saved notes at the end
                // of this block open them.
                stackComplicte = new StackLayout { IsVisible = false };
                if (!string.IsNullOrWhiteSpace(strComplications))
                {
                    if (strComplications.Equals("Yes"))
                    {
                        stackComplicte.IsVisible = true;
                    }
                    else
                    {
                        stackComplicte.IsVisible = false;
                    }
                }
                else
                {
                    stackComplicte.IsVisible = false;
                }
                // The details label and entry live inside stackComplicte and hide with it.
                Label labelCompliactIfYes = addElements.addLabels("If yes, details:", "#000000", 10);
                labelCompliactIfYes.FontSize += 3;
                labelCompliactIfYes.FontAttributes = FontAttributes.Bold;
                stackComplicte.Children.Add(labelCompliactIfYes);

                // complecations carries ClassId "14", which is its review id on save.
                complecations = new Entry
                {
                    Placeholder = "Enter Here",
                    ClassId = "14"
                };
                stackComplicte.Children.Add(complecations);
                stackSystems.Children.Add(stackComplicte);
                if (!string.IsNullOrWhiteSpace(strCompReview))
                {
                    complecations.Text = strCompReview;
                    complecations.IsVisible = true;
                    stackComplicte.IsVisible = true;
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// This handler reads the current radio selections and entries and builds one request item
        /// per answered question. It posts them, then records the tab as done locally and closes
        /// the page.
        /// </summary>
        async void Save_Clicked(object sender, EventArgs es)
        {
            // Everything from reading the selections to posting runs in one try. Any exception
            // ends in the catch below, which logs it, hides the overlay and shows the 'not saved'
            // alert.
            try
            {
                // One ReqBodyList item is collected per answered question, in a fixed order: the
                // nine systems, then catheter, bowel program, performer, clean catheter and
                // complications.
                List<ReqBodyList> reqList = new List<ReqBodyList>();
                // The request wrapper is given its ids and item array only after at least one item
                // exists.
                Req_BodySystemReview request = new Req_BodySystemReview();

                // Selections are read fresh from the radio groups. They replace the values loaded
                // from the service, so the saved request reflects only what is on screen now.
                strMobility = await radioGroup.GetSelectedValue(mobilitySystems);
                // The selections are awaited one after another. Each call reads a different group,
                // so their order does not affect the result.
                strMental = await radioGroup.GetSelectedValue(mentalSystem);
                strCardio = await radioGroup.GetSelectedValue(cardioSystem);
                strPulmonary = await radioGroup.GetSelectedValue(pulmonary);
                strGastro = await radioGroup.GetSelectedValue(gastro);
                strSkin = await radioGroup.GetSelectedValue(gridSkin);
                strNuero = await radioGroup.GetSelectedValue(gridNuero);
                strPain = await radioGroup.GetSelectedValue(gridPain);
                strBehavior = await radioGroup.GetSelectedValue(behavior);
                strCatheter = await radioGroup.GetSelectedValue(haveCatheter);
                strCleanCatheter = await radioGroup.GetSelectedValue(haveCleanCatheter);
                strBowel = await radioGroup.GetSelectedValue(bowelProgram);
                strComplications = await radioGroup.GetSelectedValue(complicate);

                //Mobility
                if (!string.IsNullOrWhiteSpace(strMobility))
                {
                    // For example, Mobility answered "Yes" with the note "uses a walker" yields an
                    // item with id "1", answer "Yes" and that note. Answered "No", it yields id
                    // "1" and "No" with no notes, because selecting "No" emptied the editor.
                    ReqBodyList reqBody = new ReqBodyList();
                    // The ClassId of each notes control doubles as the body review id sent to the
                    // web service. The numbers used are 1 to 9 for the systems, 10 for catheter,
                    // 12 for who performs the program, 13 for clean catheter and 14 for
                    // complications.
                    reqBody.bodyReviewId = entryMobilityYesNo.ClassId;
                    // The answer string goes in as read from the group, for example "Yes" or "No".
                    reqBody.isBodyReview = strMobility;
                    // Blank notes are left unset rather than sent as empty strings.
                    if (!string.IsNullOrWhiteSpace(entryMobilityYesNo.Text))
                    {
                        reqBody.reviewNotes = entryMobilityYesNo.Text;
                    }
                    // The item is added only inside this block, so an unanswered Mobility sends
                    // nothing for that system.
                    reqList.Add(reqBody);
                }
                //Mental
                if (!string.IsNullOrWhiteSpace(strMental))
                {
                    ReqBodyList reqBody = new ReqBodyList();
                    reqBody.bodyReviewId = entryMentalYesNo.ClassId;
                    reqBody.isBodyReview = strMental;
                    if (!string.IsNullOrWhiteSpace(entryMentalYesNo.Text))
                    {
                        reqBody.reviewNotes = entryMentalYesNo.Text;
                    }
                    reqList.Add(reqBody);
                }
                //Cardio
                if (!string.IsNullOrWhiteSpace(strCardio))
                {
                    ReqBodyList reqBody = new ReqBodyList();
                    reqBody.bodyReviewId = entryCardioYesNo.ClassId;
                    reqBody.isBodyReview = strCardio;
                    if (!string.IsNullOrWhiteSpace(entryCardioYesNo.Text))
                    {
                        reqBody.reviewNotes = entryCardioYesNo.Text;
                    }
                    reqList.Add(reqBody);
                }
                //Pulmonart
                if (!string.IsNullOrWhiteSpace(strPulmonary))
                {
                    ReqBodyList reqBody = new ReqBodyList();
                    reqBody.bodyReviewId = entryPulmonaryYesNo.ClassId;
                    reqBody.isBodyReview = strPulmonary;
                    if (!string.IsNullOrWhiteSpace(entryPulmonaryYesNo.Text))
                    {
                        reqBody.reviewNotes = entryPulmonaryYesNo.Text;
                    }
                    reqList.Add(reqBody);
                }
                //Gastro/genit
                if (!string.IsNullOrWhiteSpace(strGastro))
                {
                    ReqBodyList reqBody = new ReqBodyList();
                    reqBody.bodyReviewId = entryGastroYesNo.ClassId;
                    reqBody.isBodyReview = strGastro;
                    if (!string.IsNullOrWhiteSpace(entryGastroYesNo.Text))
                    {
                        reqBody.reviewNotes = entryGastroYesNo.Text;
                    }
                    reqList.Add(reqBody);
                }
                //Skin
                if (!string.IsNullOrWhiteSpace(strSkin))
                {
                    // Skin starts like the other systems. It is then extended with the wound
                    // fields before it is added to the list.
                    ReqBodyList reqBody = new ReqBodyList();
                    reqBody.bodyReviewId = entrySkinYesNo.ClassId;
                    reqBody.isBodyReview = strSkin;
                    if (!string.IsNullOrWhiteSpace(entrySkinYesNo.Text))
                    {
                        reqBody.reviewNotes = entrySkinYesNo.Text;
                    }
                    // Wound details are sent only when Skin is "Yes" and the wound question is
                    // "Yes". A "No" to wounds still sends doesHaveWound without the other wound
                    // fields.
                    if (strSkin.Equals("Yes"))
                    {   
                        // This local variable hides the field of the same name. The loaded value
                        // stays untouched and the current selection is used.
                        String anyWounds = await radioGroup.GetSelectedValue(anyWoundsLayout);
                        // For example, Skin "Yes", wounds "Yes", location "left heel" and "Stage
                        // 2" give one item with id "6", doesHaveWound "Yes", locationOfWound "left
                        // heel" and decubitisLevel "Stage 2". With Skin "No" the wound entries are
                        // ignored even if they still hold text.
                        if (!string.IsNullOrWhiteSpace(anyWounds))
                        {
                            reqBody.doesHaveWound = anyWounds;
                            if (anyWounds.Equals("Yes"))
                            {
                                if (!string.IsNullOrWhiteSpace(woundLocation.Text))
                                {
                                    reqBody.locationOfWound = woundLocation.Text;
                                }
                                // this.decubitisLevel refers to the radio Grid, because the local
                                // string declared here hides the field name.
                                String decubitisLevel = await radioGroup.GetSelectedValue(this.decubitisLevel);
                                if (!string.IsNullOrWhiteSpace(decubitisLevel))
                                {
                                    reqBody.decubitisLevel = decubitisLevel;
                                }
                                if (!string.IsNullOrWhiteSpace(woundTreat.Text))
                                {
                                    reqBody.woundTreatingBy = woundTreat.Text;
                                }
                                if (!string.IsNullOrWhiteSpace(treatPlan.Text))
                                {
                                    reqBody.treatmentPlan = treatPlan.Text;
                                }
                            }
                        }
                    }
                    // The Skin item is added only after its wound fields are filled, so the
                    // service receives them in the same record.
                    reqList.Add(reqBody);
                }
                //Neuro
                if (!string.IsNullOrWhiteSpace(strNuero))
                {
                    ReqBodyList reqBody = new ReqBodyList();
                    reqBody.bodyReviewId = entryNeuroYesNo.ClassId;
                    reqBody.isBodyReview = strNuero;
                    if (!string.IsNullOrWhiteSpace(entryNeuroYesNo.Text))
                    {
                        reqBody.reviewNotes = entryNeuroYesNo.Text;
                    }
                    reqList.Add(reqBody);
                }
                //Pain
                if (!string.IsNullOrWhiteSpace(strPain))
                {
                    ReqBodyList reqBody = new ReqBodyList();
                    reqBody.bodyReviewId = entryPainYesNo.ClassId;
                    reqBody.isBodyReview = strPain;
                    if (!string.IsNullOrWhiteSpace(entryPainYesNo.Text))
                    {
                        reqBody.reviewNotes = entryPainYesNo.Text;
                    }
                    reqList.Add(reqBody);
                }
                //Behavior
                if (!string.IsNullOrWhiteSpace(strBehavior))
                {
                    ReqBodyList reqBody = new ReqBodyList();
                    reqBody.bodyReviewId = entryBehaviorYesNo.ClassId;
                    reqBody.isBodyReview = strBehavior;
                    if (!string.IsNullOrWhiteSpace(entryBehaviorYesNo.Text))
                    {
                        reqBody.reviewNotes = entryBehaviorYesNo.Text;
                    }
                    reqList.Add(reqBody);
                }
                //Catheter
                if (!string.IsNullOrWhiteSpace(strCatheter))
                {
                    // The catheter item uses catheterDetails' ClassId as its id and the type text
                    // as its notes.
                    ReqBodyList reqBody = new ReqBodyList();
                    reqBody.bodyReviewId = catheterDetails.ClassId;
                    reqBody.isBodyReview = strCatheter;
                    if (!string.IsNullOrWhiteSpace(catheterDetails.Text))
                    {
                        reqBody.reviewNotes = catheterDetails.Text;
                    }
                    else
                    {
                        // Notes are set to null on purpose so that blank catheter text goes out as
                        // null.
                        reqBody.reviewNotes = null;
                    }
                    reqList.Add(reqBody);
                }

                // The bowel program item is added only when one of its options is selected.
                if (!string.IsNullOrWhiteSpace(strBowel))
                {
                    ReqBodyList reqBody = new ReqBodyList();
                    // The bowel question has no notes control to carry an id, so its id "11" is
                    // written here directly. It fills the gap between 10 and 12 in the ids used by
                    // the other questions.
                    reqBody.bodyReviewId = "11";
                    reqBody.isBodyReview = strBowel;
                    reqBody.reviewNotes = null;
                    reqList.Add(reqBody);
                }

                // The performer row is sent whenever its text is non-blank, with the answer fixed
                // to "Yes". This does not depend on how the bowel program question was answered.
                if (!string.IsNullOrWhiteSpace(prformProgram.Text))
                {
                    // The performer item takes its id from prformProgram's ClassId and its notes
                    // from the entry text.
                    ReqBodyList reqBody = new ReqBodyList();
                    reqBody.bodyReviewId = prformProgram.ClassId;
                    reqBody.isBodyReview = "Yes";
                    reqBody.reviewNotes = prformProgram.Text;
                    reqList.Add(reqBody);
                }

                if (!string.IsNullOrWhiteSpace(strCleanCatheter))
                {
                    // Clean catheter uses its details entry's id and text. Selecting "Yes" empties
                    // that text, so notes usually accompany only a "No".
                    ReqBodyList reqBody = new ReqBodyList();
                    reqBody.bodyReviewId = cleanCatheter.ClassId;
                    reqBody.isBodyReview = strCleanCatheter;
                    if (!string.IsNullOrWhiteSpace(cleanCatheter.Text))
                    {
                        reqBody.reviewNotes = cleanCatheter.Text;
                    }
                    else
                    {
                        reqBody.reviewNotes = null;
                    }
                    reqList.Add(reqBody);
                }

                if (!string.IsNullOrWhiteSpace(strComplications))
                {
                    // The complications item takes its id from the details entry's ClassId.
                    ReqBodyList reqBody = new ReqBodyList();
                    reqBody.bodyReviewId = complecations.ClassId;
                    reqBody.isBodyReview = strComplications;
                    // strComplications was already checked above, so this branch always runs. The
                    // complications text is copied as it stands, even when empty.
                    if (!string.IsNullOrWhiteSpace(strComplications))
                    {
                        reqBody.reviewNotes = complecations.Text;
                    }
                    else
                    {
                        reqBody.reviewNotes = null;
                    }
                    reqList.Add(reqBody);
                }

                // At least one answered question is needed before anything is posted. Otherwise
                // the user is asked to select a choice.
                if (reqList.Count > 0)
                {
                    // clientIndex picks the client and appointment from the parallel arrays in
                    // Date_Shifts. The same index must be valid in both arrays.
                    request.careClientUUID = QualaVio.Views.Home.Date_Shifts.careClientuuid[clientIndex];
                    // The login id comes from the stored settings, as it does in the fetch.
                    request.loginUUID = Utils.Settings.EmployeUUID;
                    request.appointmentId = QualaVio.Views.Home.Date_Shifts.strAppointmentId[clientIndex];
                    // The collected items become the array that the request type holds.
                    request.list = reqList.ToArray();

                    using (var httpClient = new HttpClient())
                    {
                        // The overlay is shown only once a request is about to be posted. The
                        // 'select a choice' path never shows it.
                        overlay.IsVisible = true;
                        // edtrReview lives inside a frame that is hidden in the XAML. Resetting
                        // its placeholder colour has no visible effect on this page.
                        edtrReview.PlaceholderColor = Color.Default;
                        String cType = "application/json";
                        String strURL = "";
                        strURL = "https://api.visits.example/webservices/api/SupervisoryVisitBodyReviewWS/addSupervisoryVisitBodyReview";

                        // The whole request object is serialised as the JSON body of the POST.
                        var httpResponse = await httpClient.PostAsync(strURL,
                            new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, cType));
                        // The request is serialised a second time here only so the analytics event
                        // can carry it as JSON.
                        JObject content = JObject.Parse(JsonConvert.SerializeObject(request));
                        // A non-success status throws at this point and is logged by the outer
                        // catch, which shows the 'not saved' alert.
                        httpResponse.EnsureSuccessStatusCode();
                        var body = await httpResponse.Content.ReadAsStringAsync();
                        // The response body is parsed with the same Req_BodySystemReview type used
                        // for the request. Only its code and message are read, for the analytics
                        // event.
                        Req_BodySystemReview response = JsonConvert.DeserializeObject<Req_BodySystemReview>(body);
                        string status = response.responseCode;

                        //Add to segment analytics
                        Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS SupervisoryVisitBodyReviewWS/addSupervisoryVisitBodyReview", new Properties() {
                            {"User Email", Utils.Settings.Email },
                            { "Response Code", response.responseCode },
                            {"Response Message", response.responseMessage },
                            {"Req Json", content },
                            {"Res Json", body}
                        });
                        if (httpResponse.IsSuccessStatusCode)
                        {
                            // The success alert is awaited first, so the tab status is stored and
                            // the page closed only after the user dismisses it.
                            await DisplayAlert("Message", "Data added successfully.", "Ok");

                            //Store Status In Database
                            try
                            {
                                // The shared supervisory counter goes up once per successful save.
                                // Its new value is stored with the tab record.
                                Views.Assessments.AssessmentsView.SupervisoryCount++;
                                CheckTabsModel tabsModel = new CheckTabsModel();
                                AddCheckTabs addCheckTabs = new AddCheckTabs();
                                // The tab record uses the same appointment id that the request
                                // carried.
                                addCheckTabs.appointemtnId = Views.Home.Date_Shifts.strAppointmentId[clientIndex];
                                addCheckTabs.isTabChecked = true;
                                // The counter value after the increment is stored in this entry,
                                // so each successful save records a higher count than the one
                                // before.
                                addCheckTabs.supervisoryTabCount = Views.Assessments.AssessmentsView.SupervisoryCount;
                                // The tab name "SV_BodyReview" is written here and again in the
                                // table row below, and both must carry the same text.
                                addCheckTabs.tabName = "SV_BodyReview";
                                tabsModel.DataList.Add(addCheckTabs);
                                // The new tab entry is appended to the shared list, and that whole
                                // list is stored with the table row.
                                QualaVio.Views.Assessments.AssessmentsView.AllTabsList.Add(addCheckTabs);

                                // The row stores the tab name, the appointment and the completion
                                // flag, together with the whole shared tabs list.
                                CheckedTabs_Table model = new CheckedTabs_Table()
                                {
                                    TabName = "SV_BodyReview",
                                    AppointmentId = Views.Home.Date_Shifts.strAppointmentId[clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = Views.Assessments.AssessmentsView.AllTabsList
                                };
                                // Failures while storing the tab status are swallowed, so a saved
                                // answer still closes the page even if the local record is not
                                // written.
                                await dBConnection.AddCheckedTabs(model);
                            }
                            catch (Exception)
                            {
                            }

                            // The page is popped only on a successful save. When an error occurs
                            // the user stays on the form.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
                        }
                        // This runs after the alert and the navigation above have completed.
                        overlay.IsVisible = false;
                    }
                }
                else
                {
                    // This is reached when every question is unanswered and the performer entry is
                    // blank. Nothing is posted and the page stays open.
                    await DisplayAlert("Alert", "Please select any choice", "Ok");
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the tag "BodySystem_Review/Save_Clicked", in the
                // same form as the fetch's tag.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties() {
                    { "User Email", Utils.Settings.Email},
                    { "Exception", ex.StackTrace},
                    { "Exception Message", ex.Message},
                    { "Exception Class", "BodySystem_Review/Save_Clicked"}
                });
                // The overlay is hidden on every failure path, so the form becomes usable again
                // after an error.
                overlay.IsVisible = false;
                // The alert comes after the overlay is hidden, so the user can retry from the same
                // form with their answers intact.
                await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
            }
        }

        /// <summary>
        /// This is the shared tap handler for every radio group on the page. It updates the checked
        /// images and shows, hides or clears the detail fields that depend on the tapped answer.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            // Every radio option is expected to be a StackLayout with the Image at child 0 and the
            // Label at child 1. Its parent must be the Grid returned by createRadioGroup, because
            // the casts below throw if that shape changes.
            StackLayout stack = (StackLayout)sender;
            // The label text, which is "Yes", "No" or a stage name, decides which detail fields to
            // show or clear.
            Label label = (Label)stack.Children[1];
            // The Grid's ClassId holds the group name passed to createRadioGroup ("bodySystem",
            // "haveCatheter" and so on). Every branch below dispatches on that string, so renaming
            // a group means changing both places.
            Grid group = (Grid)stack.Parent;
            // This is the position of the tapped option among the Grid's children, and the loop
            // below uses it to decide which image gets checked.
            int position = group.Children.IndexOf(stack);
            // The image is the only thing inspected to decide whether this tap selects or
            // unselects.
            Image imgView = (Image)stack.Children[0];
            // A tapped option that is already checked is recognised by its image source text,
            // which has the form "File: <name>" for a file image. Such a tap unchecks it, so a
            // group can end up with no option selected at all.
            if (imgView.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                // Unchecking changes only this image. No other option is checked in its place, so
                // the group is left with nothing selected.
                imgView.Source = "NU_radio_unchecked.png";
                // Unchecking either catheter answer hides the detail section and clears its text,
                // so stale details are not sent.
                if (group.ClassId.Equals("haveCatheter"))
                {
                    stackCDetails.IsVisible = false;
                    catheterDetails.Text = string.Empty;
                }
                else if (group.ClassId.Equals("cleanCatheter"))
                {
                    if (label.Text.Equals("No"))
                    {
                        stackCleanCatheter.IsVisible = true;
                    }
                    else
                    {
                        stackCleanCatheter.IsVisible = false;
                        cleanCatheter.Text = string.Empty;
                    }
                }
                else if (group.ClassId.Equals("Complications"))
                {
                    if (label.Text.Equals("Yes"))
                    {
                        stackComplicte.IsVisible = true;
                    }
                    else
                    {
                        stackComplicte.IsVisible = false;
                        complecations.Text = string.Empty;
                    }
                }
                else if (group.ClassId.Equals("bodySystem"))
                {
                    if (label.Text.Equals("Yes"))
                    {
                        entryMobilityYesNo.IsVisible = true;
                        fmBodySystem.IsVisible = true;
                    }
                    else
                    {
                        // Clearing the notes when the answer is not "Yes" means hidden notes are
                        // never saved.
                        entryMobilityYesNo.Text = string.Empty;
                        entryMobilityYesNo.IsVisible = false;
                        fmBodySystem.IsVisible = false;
                    }
                }
                else if (group.ClassId.Equals("bodyMental"))
                {
                    if (label.Text.Equals("Yes"))
                    {
                        entryMentalYesNo.IsVisible = true;
                        fmMental.IsVisible = true;
                    }
                    else
                    {
                        entryMentalYesNo.IsVisible = false;
                        fmMental.IsVisible = false;
                        entryMentalYesNo.Text = string.Empty;
                    }
                }
                else if (group.ClassId.Equals("bodyCardio"))
                {
                    if (label.Text.Equals("Yes"))
                    {
                        entryCardioYesNo.IsVisible = true;
                        fmCardio.IsVisible = true;
                    }
                    else
                    {
                        entryCardioYesNo.IsVisible = false;
                        fmCardio.IsVisible = false;
                        entryCardioYesNo.Text = string.Empty;
                    }
                }
                else if (group.ClassId.Equals("bodyPulmonary"))
                {
                    if (label.Text.Equals("Yes"))
                    {
                        entryPulmonaryYesNo.IsVisible = true;
                        fmPulmonary.IsVisible = true;
                    }
                    else
                    {
                        entryPulmonaryYesNo.IsVisible = false;
                        fmPulmonary.IsVisible = false;
                        entryPulmonaryYesNo.Text = string.Empty;
                    }
                }
                else if (group.ClassId.Equals("bodyGastro"))
                {
                    if (label.Text.Equals("Yes"))
                    {
                        entryGastroYesNo.IsVisible = true;
                        fmGastro.IsVisible = true;
                    }
                    else
                    {
                        entryGastroYesNo.IsVisible = false;
                        fmGastro.IsVisible = false;
                        entryGastroYesNo.Text = string.Empty;
                    }
                }
                else if (group.ClassId.Equals("bodySkin"))
                {
                    if (label.Text.Equals("Yes"))
                    {
                        entrySkinYesNo.IsVisible = true;
                        fmSkin.IsVisible = true;
                        // The Skin answer also controls the wound section. "Yes" shows it, while
                        // any other answer hides it but leaves the wound fields' contents as they
                        // are.
                        stackWound.IsVisible = true;
                    }
                    else
                    {
                        entrySkinYesNo.IsVisible = false;
                        fmSkin.IsVisible = false;
                        entrySkinYesNo.Text = string.Empty;
                        stackWound.IsVisible = false;
                    }
                }
                else if (group.ClassId.Equals("bodyPain"))
                {
                    if (label.Text.Equals("Yes"))
                    {
                        entryPainYesNo.IsVisible = true;
                        fmPain.IsVisible = true;
                    }
                    else
                    {
                        entryPainYesNo.IsVisible = false;
                        fmPain.IsVisible = false;
                        entryPainYesNo.Text = string.Empty;
                    }
                }
                else if (group.ClassId.Equals("bodyBehavior"))
                {
                    if (label.Text.Equals("Yes"))
                    {
                        entryBehaviorYesNo.IsVisible = true;
                        fmBehavior.IsVisible = true;
                    }
                    else
                    {
                        entryBehaviorYesNo.IsVisible = false;
                        fmBehavior.IsVisible = false;
                        entryBehaviorYesNo.Text = string.Empty;
                    }
                }
                else if (group.ClassId.Equals("Nuero"))
                {
                    if (label.Text.Equals("Yes"))
                    {
                        entryNeuroYesNo.IsVisible = true;
                        fmNuero.IsVisible = true;
                    }
                    else
                    {
                        entryNeuroYesNo.IsVisible = false;
                        fmNuero.IsVisible = false;
                        entryNeuroYesNo.Text = string.Empty;
                    }
                }
            }
            else
            {
                // This branch gives single selection. Only the tapped position gets the checked
                // image and every other option in the same Grid is reset to unchecked.
                for (int i = 0; i < group.Children.Count; i++)
                {
                    // Each child of the Grid is cast to a StackLayout whose first child is an
                    // Image. The Grid must therefore contain nothing but option stacks.
                    Image imgChild = (Image)((StackLayout)group.Children[i]).Children[0];
                    if (i == position)
                    {
                        // The group-specific work below sits inside the loop but runs only once
                        // per tap, when the loop reaches the tapped position.
                        imgChild.Source = "NU_checked_radio.png";
                        // For example, tapping "Yes" for the catheter question checks "Yes",
                        // unchecks "No" and shows the type field. Tapping "No" afterwards hides
                        // the field and empties it.
                        if (group.ClassId.Equals("haveCatheter"))
                        {
                            // Choosing "Yes" for catheter reveals the type field. Choosing "No"
                            // hides it and empties it.
                            if (label.Text.Equals("Yes"))
                            {
                                stackCDetails.IsVisible = true;
                            }
                            else
                            {
                                stackCDetails.IsVisible = false;
                                catheterDetails.Text = string.Empty;
                            }
                        }
                        else if (group.ClassId.Equals("cleanCatheter"))
                        {
                            // Choosing "No" for the clean-catheter question reveals the details
                            // field. "Yes" hides it and empties it.
                            if (label.Text.Equals("No"))
                            {
                                stackCleanCatheter.IsVisible = true;
                            }
                            else
                            {
                                stackCleanCatheter.IsVisible = false;
                                cleanCatheter.Text = string.Empty;
                            }
                        }
                        else if (group.ClassId.Equals("Complications"))
                        {
                            if (label.Text.Equals("Yes"))
                            {
                                stackComplicte.IsVisible = true;
                            }
                            else
                            {
                                stackComplicte.IsVisible = false;
                                complecations.Text = string.Empty;
                            }
                        }
                        else if (group.ClassId.Equals("bodySystem"))
                        {
                            // Mobility example: tapping "Yes" opens its notes frame. Tapping "No"
                            // afterwards checks "No", unchecks "Yes", hides the frame and empties
                            // the notes.
                            if (label.Text.Equals("Yes"))
                            {
                                entryMobilityYesNo.IsVisible = true;
                                fmBodySystem.IsVisible = true;
                            }
                            else
                            {
                                entryMobilityYesNo.IsVisible = false;
                                fmBodySystem.IsVisible = false;
                                entryMobilityYesNo.Text = string.Empty;
                            }
                        }
                        else if (group.ClassId.Equals("bodyMental"))
                        {
                            if (label.Text.Equals("Yes"))
                            {
                                entryMentalYesNo.IsVisible = true;
                                fmMental.IsVisible = true;
                            }
                            else
                            {
                                entryMentalYesNo.IsVisible = false;
                                fmMental.IsVisible = false;
                                entryMentalYesNo.Text = string.Empty;
                            }
                        }
                        else if (group.ClassId.Equals("bodyCardio"))
                        {
                            if (label.Text.Equals("Yes"))
                            {
                                entryCardioYesNo.IsVisible = true;
                                fmCardio.IsVisible = true;
                            }
                            else
                            {
                                entryCardioYesNo.IsVisible = false;
                                fmCardio.IsVisible = false;
                                entryCardioYesNo.Text = string.Empty;
                            }
                        }
                        else if (group.ClassId.Equals("bodyPulmonary"))
                        {
                            if (label.Text.Equals("Yes"))
                            {
                                entryPulmonaryYesNo.IsVisible = true;
                                fmPulmonary.IsVisible = true;
                            }
                            else
                            {
                                entryPulmonaryYesNo.IsVisible = false;
                                fmPulmonary.IsVisible = false;
                                entryPulmonaryYesNo.Text = string.Empty;
                            }
                        }
                        else if (group.ClassId.Equals("bodyGastro"))
                        {
                            if (label.Text.Equals("Yes"))
                            {
                                entryGastroYesNo.IsVisible = true;
                                fmGastro.IsVisible = true;
                            }
                            else
                            {
                                entryGastroYesNo.IsVisible = false;
                                fmGastro.IsVisible = false;
                                entryGastroYesNo.Text = string.Empty;
                            }
                        }
                        else if (group.ClassId.Equals("bodySkin"))
                        {
                            // Selecting Skin "Yes" opens both the notes frame and the wound
                            // section. Selecting "No" hides both but empties only the Skin notes.
                            if (label.Text.Equals("Yes"))
                            {
                                entrySkinYesNo.IsVisible = true;
                                fmSkin.IsVisible = true;
                                stackWound.IsVisible = true;
                            }
                            else
                            {
                                entrySkinYesNo.IsVisible = false;
                                fmSkin.IsVisible = false;
                                entrySkinYesNo.Text = string.Empty;
                                stackWound.IsVisible = false;
                            }
                        }
                        else if (group.ClassId.Equals("bodyPain"))
                        {
                            if (label.Text.Equals("Yes"))
                            {
                                entryPainYesNo.IsVisible = true;
                                fmPain.IsVisible = true;
                            }
                            else
                            {
                                entryPainYesNo.IsVisible = false;
                                fmPain.IsVisible = false;
                                entryPainYesNo.Text = string.Empty;
                            }
                        }
                        else if (group.ClassId.Equals("bodyBehavior"))
                        {
                            if (label.Text.Equals("Yes"))
                            {
                                entryBehaviorYesNo.IsVisible = true;
                                fmBehavior.IsVisible = true;
                            }
                            else
                            {
                                entryBehaviorYesNo.IsVisible = false;
                                fmBehavior.IsVisible = false;
                                entryBehaviorYesNo.Text = string.Empty;
                            }
                        }
                        else if (group.ClassId.Equals("Nuero"))
                        {
                            if (label.Text.Equals("Yes"))
                            {
                                entryNeuroYesNo.IsVisible = true;
                                fmNuero.IsVisible = true;
                            }
                            else
                            {
                                entryNeuroYesNo.IsVisible = false;
                                fmNuero.IsVisible = false;
                                entryNeuroYesNo.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        // Every option other than the tapped one is reset to unchecked, whatever
                        // its previous state.
                        imgChild.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }
    }
}
