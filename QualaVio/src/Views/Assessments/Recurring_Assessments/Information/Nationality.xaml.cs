/*
 * Loads one client's social history from a web service, builds an entry form from it and posts the
 * edited answers back. The constructor starts GetSocialActivity without awaiting it. That method
 * sends the client and nurse ids, copies the reply into buffer fields and flags, then builds every
 * control into the shared root grid, adding the save button last. The tap handlers keep boolean
 * flags and selected-text fields in step with radio and checkbox images, choosing the field by the
 * ClassId of the tapped option's parent layout. Addbtn_Clicked turns those flags and the entries'
 * text into a JObject, and AddSocialActivity adds the ids, posts it, and on success records a
 * checked "Social" tab in the local database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using QualaVio.Views.Controls;
using QualaVio.Views.Home;
using QualaVio.Models.OtherModels;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using Plugin.Multilingual;
using QualaVio.Utils;
using QualaVio.Models.Responses;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    public partial class Nationality : ContentPage
    {

        /// <summary>
        /// indicator is a single ActivityIndicator reused as the entire page content during both
        /// the load and the save. lblReValue is the underlined label that opens the satisfaction
        /// survey.
        /// </summary>
        ActivityIndicator indicator; Label lblReValue;
        /// <summary>
        /// Loaded values are buffered here because the Entry controls do not exist until the form
        /// is built after the load. smokeYesNo, drinkYesNo and drugsYesNo keep the raw answer so
        /// that an explicit "no" can be shown differently from no answer.
        /// </summary>
        string culturalText = "", religionText = "", effectSpecificText = "", nativeLangTex = "", primaryText = "", smokeAmountText = "", smokeYearsText = "", smokeYesNo = "",
         drinkYesNo = "", drugsYesNo = "", smokeLastUSeText = "", alcoholAmountText = "", alcoholLastUseText = "", alcoholYearsText = "", drugAmountText = "",
         drugYearsText = "", drugLastUseText = "";

        /// <summary>
        /// One shared builder for the form's labels and option groups. Parts of this page index
        /// into the children of the layouts it returns: the tap handlers and the three
        /// acknowledgement checkboxes.
        /// </summary>
        AddElements addElements = new AddElements();
        /// <summary>
        /// Each recognizer instance is shared by many views, and the handlers work out which option
        /// was tapped from sender. tappedRadioBtn serves every radio option and is also passed to
        /// the acknowledgement checkbox groups, which then remove it from their option rows.
        /// tappedCheckBox serves both "Refused to Disclose" boxes.
        /// </summary>
        TapGestureRecognizer tappedCheckBox = new TapGestureRecognizer(), tappedRadioBtn = new TapGestureRecognizer();

        /// <summary>
        /// root is the one grid the whole form is built into. It is created once for the page's
        /// lifetime and has a single column, with every view placed in column 0. Both spinner
        /// phases restore it by wrapping it in a new ScrollView, so the controls and their entered
        /// text are kept across a save.
        /// </summary>
        Grid root = new Grid { RowSpacing = 3, ColumnSpacing = 0, Margin = 5 };

        /// <summary>
        /// Each entry is created once, during the build pass in GetSocialActivity, with its Text
        /// taken from the matching buffer field. From then on Addbtn_Clicked reads the entries'
        /// Text directly, so the user's edits live in the entries and the buffer fields are not
        /// updated again.
        /// </summary>
        Entry cultural, religion, cultureEffect, effectSpecifics, nativeLang, primaryLang, smokeAmount, smokeYears, smokeLastUse, alcoholAmount,
        alcoholYears, alcoholLastUse, drugAmount, drugYears, drugLastUse;

        /// <summary>
        /// These flags, not the radio or checkbox images, are what Addbtn_Clicked sends. The tap
        /// handlers keep them in step with the images.
        /// </summary>
        bool isSmoker = false, isDrinker = false, isDrugAddict = false, isTeachingAffected = false, canSpeakEnglish = false, refusedCultural = false, refusedReligion = false,assementAssement=false;
        /// <summary>
        /// An empty string means no option is selected. Addbtn_Clicked leaves educationLevel out of
        /// the payload when it is blank.
        /// </summary>
        string educationLevel = "", strAssementReason = "",strAssementDate="";

        /// <summary>
        /// The shared DefaultManager instance. It is used only after a successful save, to store
        /// the checked-tab row.
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// i is the next free row of root; every block places its view at row i and then increments
        /// it.
        /// </summary>
        int i; int clientIndex;

        /// <summary>
        /// radioGroup builds only the vertical assessment-reason group. Every other radio group on
        /// the page comes from addElements.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// The picker is created with the page and added to the form once. The load sets its Date
        /// from the stored assessment date, and the save formats Date with the same "MM-dd-yyyy"
        /// pattern used for its Format.
        /// </summary>
        CustomPicker dpAssement=new CustomPicker() { Format = "MM-dd-yyyy" };

        /// <summary>
        /// The load is started without await, so the constructor returns while the spinner is
        /// shown. The form, including the save button, exists only once the load finishes.
        /// </summary>
        public Nationality(int clientIndex)
        {
            // Centered in both directions because it becomes the whole page content, so nothing
            // else is visible while a request is running.
            indicator = new ActivityIndicator()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            this.clientIndex = clientIndex;
            // Whatever InitializeComponent loads from the XAML is replaced straight away, when
            // GetSocialActivity sets Content to the spinner.
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
            // Handlers are attached before the load starts, so every option group built later
            // receives recognizers that are already wired.
            tappedRadioBtn.Tapped += TappedRadioBtn_Tapped;
            tappedCheckBox.Tapped += CheckBoxBtn_Tapped;
            this.clientIndex = clientIndex;
            // Not awaited; exceptions inside are caught by the method itself.
            GetSocialActivity();
        }

        /// <summary>
        /// Builds the save payload from the answer flags, the selected-text fields and the entries.
        /// It posts the payload through AddSocialActivity only when isJsonNotNull ends up true. The
        /// method is async void because it is a Clicked handler, so the button returns immediately
        /// while the work continues.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            // Replaces the whole page with the spinner. root itself is kept and reattached at the
            // end, so entered values survive the save.
            Content = indicator;
            // IsRunning and IsVisible are both set because the same indicator is turned off again
            // at the end of this method and of the load.
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            // Sent to Segment analytics under the phone number from Settings, with the email as a
            // property. It comes before any validation, so every tap on the button is recorded
            // whether or not the save goes ahead.
            Analytics.Client.Track(Settings.MobilePhone, "Click on Save Button", new Segment.Model.Properties()
            {
                { "User Email", Settings.Email }
            });
            // Everything below, including the request, sits in a catch that tells the user the
            // data was not saved. The form is restored after it either way.
            try
            {
                // Becomes true only for a positive answer or a filled field: a "yes", non-blank
                // language text or an education level. A "no" answer, a refusal or cultural and
                // religion text on its own does not set it.
                bool isJsonNotNull = false;
                // A new object is created on every tap. Keys appear in the order they are added,
                // and a blank optional field leaves its key out entirely rather than sending an
                // empty string.
                JObject oJson = new JObject();

                // The exact text "Refused to Disclose" is what GetSocialActivity looks for with
                // Contains when reloading, so changing it here breaks the round trip. When
                // refused, the entry text is ignored. When not refused and blank, the key is left
                // out entirely.
                if (!refusedCultural)
                {
                    // IsNullOrWhiteSpace means text made only of spaces counts as blank. Any other
                    // text is sent exactly as typed, including leading or trailing spaces.
                    if (!string.IsNullOrWhiteSpace(cultural.Text))
                    {
                        oJson.Add("culturalHistory", cultural.Text);
                    }
                }
                else
                {
                    oJson.Add("culturalHistory", "Refused to Disclose");
                }
                if (!refusedReligion)
                {
                    if (!string.IsNullOrWhiteSpace(religion.Text))
                    {
                        oJson.Add("religion", religion.Text);
                    }
                }
                else
                {
                    oJson.Add("religion", "Refused to Disclose");
                }

                // Answers are written in lowercase because loading compares with a case-sensitive
                // Equals("yes"); anything else reads back as false.
                if (isTeachingAffected)
                {
                    oJson.Add("religionAffectTeaching", "yes");
                    // The specifics entry stays editable whatever the answer, but its text is sent
                    // only under "yes". With "no" a filled specifics entry is dropped and is empty
                    // on the next load.
                    if (!string.IsNullOrWhiteSpace(effectSpecifics.Text))
                    {
                        oJson.Add("specifies", effectSpecifics.Text);
                    }
                    isJsonNotNull = true;
                }
                else
                {
                    oJson.Add("religionAffectTeaching", "no");
                }

                // Unlike the yes/no answers, the language fields have no refusal option. Blank
                // text simply omits the key.
                if (!string.IsNullOrWhiteSpace(nativeLang.Text))
                {
                    oJson.Add("nativeLanguage", nativeLang.Text);
                    isJsonNotNull = true;
                }

                if (!string.IsNullOrWhiteSpace(primaryLang.Text))
                {
                    oJson.Add("primaryLanguage", primaryLang.Text);
                    isJsonNotNull = true;
                }

                // isEnglish is sent in both branches, so the key is always present.
                if (canSpeakEnglish)
                {
                    oJson.Add("isEnglish", "yes");
                    isJsonNotNull = true;
                }
                else
                {
                    oJson.Add("isEnglish", "no");
                    isJsonNotNull = true;
                }

                // educationLevel holds the label text of the tapped option, so a value is either
                // one of the nine option texts or a stored value the load kept unchanged.
                if (!string.IsNullOrWhiteSpace(educationLevel))
                {
                    oJson.Add("educationLevel", educationLevel);
                    isJsonNotNull = true;
                }


                // Key spellings such as smokAmount, smokYear, drinkYear and isDrugAdict match the
                // properties GetSocialActivity reads back, so renaming one drops that value on the
                // next load. Detail fields are sent only with "yes". Choosing "no" leaves them out
                // even if the entries still hold text, so the next load shows them empty.
                if (isSmoker)
                {
                    // Worked example: with Yes checked and only the years entry holding "10", the
                    // payload gets isSmoker "yes" and smokYear "10", while smokAmount and
                    // smokLastUse are absent.
                    oJson.Add("isSmoker", "yes");
                    if (!string.IsNullOrWhiteSpace(smokeAmount.Text))
                    {
                        oJson.Add("smokAmount", smokeAmount.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(smokeLastUse.Text))
                    {
                        oJson.Add("smokLastUse", smokeLastUse.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(smokeYears.Text))
                    {
                        oJson.Add("smokYear", smokeYears.Text);
                    }
                    isJsonNotNull = true;
                }
                else
                {
                    oJson.Add("isSmoker", "no");
                }

                if (isDrinker)
                {
                    oJson.Add("isDrinker", "yes");
                    if (!string.IsNullOrWhiteSpace(alcoholAmount.Text))
                    {
                        oJson.Add("drinkAmount", alcoholAmount.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(alcoholLastUse.Text))
                    {
                        oJson.Add("drinkLastUse", alcoholLastUse.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(alcoholYears.Text))
                    {
                        oJson.Add("drinkYear", alcoholYears.Text);
                    }
                    isJsonNotNull = true;
                }
                else
                {
                    oJson.Add("isDrinker", "no");
                }

                if (isDrugAddict)
                {
                    oJson.Add("isDrugAdict", "yes");
                    if (!string.IsNullOrWhiteSpace(drugAmount.Text))
                    {
                        oJson.Add("drugAmount", drugAmount.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(drugLastUse.Text))
                    {
                        oJson.Add("drugLastUse", drugLastUse.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(drugYears.Text))
                    {
                        oJson.Add("drugYear", drugYears.Text);
                    }
                    isJsonNotNull = true;
                }
                else
                {
                    oJson.Add("isDrugAdict", "no");
                }

                // The key is always present; an empty reason is sent as a JSON null rather than
                // left out.
                if (!string.IsNullOrWhiteSpace(strAssementReason)) { oJson.Add("reasonForAssessment", strAssementReason); } else { oJson.Add("reasonForAssessment", null); }
                // Settings.AssessmentDate is written before the request, so it changes even if the
                // save later fails. The format is a two-digit month, a two-digit day and a
                // four-digit year, joined by dashes and month first; month 7, day 3 gives "07-03-"
                // followed by the year.
                try
                {
                    Settings.AssessmentDate = dpAssement.Date.ToString("MM-dd-yyyy");
                    // The same pattern is used for Settings and for the payload, so the locally
                    // stored date and the date sent to the service read the same.
                    oJson.Add("assessmentDate", dpAssement.Date.ToString("MM-dd-yyyy"));
                }
                catch (Exception ex)
                {
                    // If formatting throws, the key is still present, sent as a JSON null. A
                    // Settings value already written keeps its earlier content.
                    oJson.Add("assessmentDate",null);
                }

                // Only this branch reaches the network. The other shows an alert and leaves the
                // form as it was.
                if (isJsonNotNull)
                {
                    // Awaited so that the form is not put back until the request and any alert it
                    // shows have finished.
                    await AddSocialActivity(oJson);
                }
                else
                {
                    await DisplayAlert("Alert", "Please select any choice", "Ok");
                }
            }
            catch (Exception ex)
            {
                // This also catches exceptions thrown out of AddSocialActivity, such as a network
                // error, a non-2xx status or a missing nurseId. For those the user sees this
                // alert, not the one inside that method.
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
            // Runs after the save, after the validation alert, and after a caught exception, so
            // the spinner is always taken down here.
            Content = new ScrollView() { Content = root };
            // The indicator is stopped after Content is switched back, so it is never visible on
            // top of the form.
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Adds the client and nurse ids to the payload, posts it, and treats the response code
        /// "102" as success. It shows its own alert for every reply it can read. Exceptions from
        /// the request or from parsing are not caught here and propagate to the caller. On success
        /// it also records a checked "Social" tab for the appointment.
        /// </summary>
        public async Task AddSocialActivity(JObject oJson)
        {
            // A new HttpClient is created and disposed for each save, inside the using block.
            using (var cl = new HttpClient())
            {
                // Passed to StringContent below so the body is sent as UTF-8 JSON.
                string content_type = "application/json"; 
                // JObject.Add throws when the key already exists, so the object passed in must not
                // already hold clientUuid or nurseUuid. Addbtn_Clicked builds a fresh object on
                // every tap, which keeps this valid.
                oJson.Add("clientUuid", Date_Shifts.careClientuuid[clientIndex]);
                // Throws KeyNotFoundException if "nurseId" was never stored in the application
                // properties. This is a precondition for both the load and the save.
                oJson.Add("nurseUuid", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());
                // The body is the payload's JSON text, including the two ids added just above.
                var response = await cl.PostAsync("https://api.example/WebServices-0.0.1-SNAPSHOT/api/ClientSocialActivityWS/addClientSocialActivity", new StringContent(oJson.ToString(), Encoding.UTF8, content_type));
                // A non-2xx status throws here, before the response code is read. From the save
                // button the exception ends in that method's catch.
                response.EnsureSuccessStatusCode();
                JsonConvert.SerializeObject(oJson);
                // Only ResponseCode is read from the reply. Any other properties in the body are
                // ignored by the JsonResponse type.
                var json_response = JsonConvert.DeserializeObject<JsonResponse>(await response.Content.ReadAsStringAsync());
                // ResponseCode is compared as a string. A body without it leaves rCode null, and
                // the Equals call below then throws.
                string rCode = json_response.ResponseCode;
                // Logged before the code is checked, for every reply that passed
                // EnsureSuccessStatusCode.
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS ClientSocialActivityWS/addClientSocialActivity", new Segment.Model.Properties()
                {
                    {"User Email",Settings.Email },
                    {"Response Code ",json_response.ResponseCode },
                });
                // Only "102" counts as success; any other code shows "Data not saved".
                if (rCode.Equals("102"))
                {
                    // DisplayAlert is awaited, so the local tab record is written only after the
                    // user dismisses this message.
                    await DisplayAlert("Message", "Data added succesfully", "Ok");
                    // By this point the server save has succeeded and the user has been told so. A
                    // failure in the local tab bookkeeping is swallowed so it cannot turn that
                    // into an error.
                    try
                    {
                        CheckTabsModel tabsmodel = new CheckTabsModel();
                        AddCheckTabs addCheckTabs = new AddCheckTabs();
                        // The appointment id comes from the same clientIndex as the client uuid,
                        // so the two static arrays on Date_Shifts must line up entry for entry.
                        addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                        addCheckTabs.isTabChecked = true;
                        addCheckTabs.tabName = "Social";
                        tabsmodel.DataList.Add(addCheckTabs);
                        // Every successful save appends another "Social" entry to the shared list,
                        // and the stored row carries the whole list, not just this tab.
                        AssessmentsView.AllTabsList.Add(addCheckTabs);
                        // One row per save, holding this tab's flag and name alongside the full
                        // shared tab list.
                        CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table()
                        {
                            AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                            IsTabChecked = true,
                            TabName = "Social",
                            ListCheckedTabs = AssessmentsView.AllTabsList
                        };
                        // Awaited inside the try, so a database failure lands in the empty catch
                        // below and the success message already shown stands.
                        await dBConnection.AddCheckedTabs(checkedTabs_Table);
                    }
                    catch (Exception ex) { }

                }
                else
                {
                    // Reached for any readable reply whose code is not "102". Nothing is written
                    // locally in that case.
                    await DisplayAlert("Message", "Data not saved", "Ok");
                }

            }
        }

        /// <summary>
        /// Loads first, then builds the whole form in one pass. The form is built whatever the
        /// response code; a code other than "102" just leaves every field at its default.
        /// </summary>
        public async Task GetSocialActivity()
        {
            // The spinner replaces the page before the request starts, so the form cannot be
            // touched while the buffers are still being filled.
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            try
            {
                using (var client = new HttpClient())
                {
                    // The request body carries only the client and nurse ids, the same two values
                    // the save adds to its payload.
                    JObject oJsonPatient = new JObject();

                    string content_type = "application/json";
                    // clientIndex indexes the static uuid array. An index outside that array
                    // throws into the outer catch, which shows root before any field has been
                    // added to it.
                    oJsonPatient.Add("clientUuid",Date_Shifts.careClientuuid[clientIndex]);
                    oJsonPatient.Add("nurseUuid", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());
                    var response = await client.PostAsync("https://api.example/WebServices-0.0.1-SNAPSHOT/api/ClientSocialActivityWS/getClientSocialActivity", new StringContent(oJsonPatient.ToString(), Encoding.UTF8, content_type));
                    // A non-2xx status throws into the outer catch, which logs the exception and
                    // shows root before any field has been added to it.
                    response.EnsureSuccessStatusCode();
                    // The reply is mapped onto JsonGetResponse. Each item's properties are matched
                    // by name to the keys the save writes.
                    var json_response = JsonConvert.DeserializeObject<JsonGetResponse>(await response.Content.ReadAsStringAsync());
                    string rCode = json_response.ResponseCode;
                    // Logs the message and the code for every reply that passed
                    // EnsureSuccessStatusCode, before the code is checked.
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS ClientSocialActivityWS/getClientSocialActivity", new Segment.Model.Properties()
                    {
                        {"User Email",Settings.Email },
                        {"Response Message ",json_response.responseMessage },
                        {"Response Code ",json_response.ResponseCode }
                    });
                    // A reply without ResponseCode makes rCode null, so this Equals call throws
                    // into the outer catch. The form is then not built at all, rather than built
                    // with default values.
                    if (rCode.Equals("102"))
                    {
                        // With several items, later ones overwrite earlier ones field by field,
                        // but only with non-blank values, so a blank in a later item keeps the
                        // earlier value.
                        foreach (var item in json_response.list)
                        {
                            // Blank values are skipped, so an item without a culturalHistory
                            // neither sets nor clears the refusal flag.
                            if (!string.IsNullOrWhiteSpace(item.culturalHistory))
                            {
                                // Contains, not Equals, so any stored text that includes the
                                // phrase counts as a refusal, and the rest of that text is not
                                // shown.
                                if (item.culturalHistory.Contains("Refused to Disclose"))
                                {
                                    refusedCultural = true;
                                }
                                else
                                {
                                    // Only the non-refused case fills the buffer. After a refusal
                                    // the cultural entry starts empty and its box starts checked.
                                    culturalText = item.culturalHistory;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(item.religion))
                            {
                                if (item.religion.Contains("Refused to Disclose"))
                                {
                                    refusedReligion = true;
                                }
                                else
                                {
                                    religionText = item.religion;
                                }

                            }
                            if (!string.IsNullOrWhiteSpace(item.nativeLanguage))
                            {
                                nativeLangTex = item.nativeLanguage;
                            }
                            if (!string.IsNullOrWhiteSpace(item.primaryLanguage))
                            {
                                primaryText = item.primaryLanguage;
                            }
                            // A blank or missing value leaves the flag as it was; only an exact
                            // lowercase "yes" sets it.
                            if (!string.IsNullOrWhiteSpace(item.religionAffectTeaching))
                            {
                                if (item.religionAffectTeaching.Equals("yes"))
                                {
                                    isTeachingAffected = true;

                                    // Specifics are read only under "yes". Stored specifics next
                                    // to any other answer are ignored and the entry starts empty.
                                    if (!string.IsNullOrWhiteSpace(item.specifies))
                                    {
                                        effectSpecificText = item.specifies;
                                    }
                                }
                                else
                                {
                                    // Any non-blank value other than "yes" actively resets the
                                    // flag, so a later item can undo an earlier "yes" even though
                                    // blank values never do.
                                    isTeachingAffected = false;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(item.isEnglish))
                            {
                                if (item.isEnglish.Equals("yes"))
                                {
                                    canSpeakEnglish = true;
                                }
                                else
                                {
                                    canSpeakEnglish = false;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(item.educationLevel))
                            {
                                // Any non-blank text is kept as is, even one outside the option
                                // list. The radio group then shows nothing checked, but the value
                                // survives to the next save.
                                educationLevel = item.educationLevel;
                            }
                            if (!string.IsNullOrWhiteSpace(item.isSmoker))
                            {
                                smokeYesNo = item.isSmoker;
                                // smokeYesNo keeps the raw value for the three-state radio below.
                                if (item.isSmoker.Equals("yes"))
                                {
                                    isSmoker = true;
                                    if (!string.IsNullOrWhiteSpace(item.smokAmount))
                                    {
                                        smokeAmountText = item.smokAmount;
                                    }
                                    if (!string.IsNullOrWhiteSpace(item.smokLastUse))
                                    {
                                        smokeLastUSeText = item.smokLastUse;
                                    }
                                    if (!string.IsNullOrWhiteSpace(item.smokYear))
                                    {
                                        smokeYearsText = item.smokYear;
                                    }
                                }
                                else
                                {
                                    isSmoker = false;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(item.isDrinker))
                            {
                                // drinkYesNo keeps the raw answer for the three-state radio, just
                                // as smokeYesNo does for smoking.
                                drinkYesNo = item.isDrinker;
                                if (item.isDrinker.Equals("yes"))
                                {
                                    isDrinker = true;
                                    if (!string.IsNullOrWhiteSpace(item.drinkAmount))
                                    {
                                        alcoholAmountText = item.drinkAmount;
                                    }
                                    if (!string.IsNullOrWhiteSpace(item.drinkLastUse))
                                    {
                                        alcoholLastUseText = item.drinkLastUse;
                                    }
                                    if (!string.IsNullOrWhiteSpace(item.drinkYear))
                                    {
                                        alcoholYearsText = item.drinkYear;
                                    }
                                }
                                else
                                {
                                    isDrinker = false;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(item.isDrugAdict))
                            {
                                // drugsYesNo plays the same role for the drug radio group.
                                drugsYesNo = item.isDrugAdict;
                                if (item.isDrugAdict.Equals("yes"))
                                {
                                    isDrugAddict = true;
                                    if (!string.IsNullOrWhiteSpace(item.drugAmount))
                                    {
                                        drugAmountText = item.drugAmount;
                                    }
                                    if (!string.IsNullOrWhiteSpace(item.drugLastUse))
                                    {
                                        drugLastUseText = item.drugLastUse;
                                    }
                                    if (!string.IsNullOrWhiteSpace(item.drugYear))
                                    {
                                        drugYearsText = item.drugYear;
                                    }
                                }
                                else
                                {
                                    isDrugAddict = false;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(item.assessmentDate))
                            {
                                // DateTime.Parse uses the device's current culture, so the
                                // service's date string must be readable in it. A string that
                                // cannot be parsed throws into the outer catch before any control
                                // is built.
                                dpAssement.Date = DateTime.Parse(item.assessmentDate);
                                // Settings.AssessmentDate is overwritten on load as well as on
                                // save, so it holds the last date this page loaded or saved.
                                Settings.AssessmentDate = DateTime.Parse(item.assessmentDate).ToString("MM-dd-yyyy");
                            }
                            if (!string.IsNullOrWhiteSpace(item.reasonForAssessment))
                            {
                                // Kept as the raw stored text. It is handed to the reason group as
                                // the selected entry below.
                                strAssementReason = item.reasonForAssessment;
                            }

                        }
                    }
                    // Any exception while building is swallowed, and whatever was added to root up
                    // to that point is still shown.
                    try
                    {
                        // grid1 is reused as the variable for each two-column row. Every new
                        // instance gets two star columns, so its two frames split the width
                        // equally.
                        Grid grid1 = new Grid() { ColumnSpacing = 5, Margin = new Thickness(0, 15, 0, 0) };
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                        Label dt = addElements.addLabels("Assessment Date", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;

                        // The date label and picker are stacked in their own layout, so they
                        // occupy a single root row.
                        StackLayout sdt = new StackLayout { Margin = new Thickness(30, 10, 20, 0) };
                        sdt.Children.Add(dt);
                        sdt.Children.Add(dpAssement);
                        // Each view placed in root is preceded by a new Auto row. createLayout
                        // also adds root rows of its own, so root ends up with more row
                        // definitions than placed views, and the extra rows hold nothing.
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        // i is 0 here, so the date takes the first row.
                        root.Children.Add(sdt, 0, i);
                        i++;

                        // dt is reused for every label in the build, and each assignment replaces
                        // the reference held before.
                        dt = addElements.addLabels("Reason for Assessment", "#000000", 10);
                        dt.Margin = new Thickness(30, 10, 20, 0);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        // The three reason texts are also the values that can be stored, because
                        // the radio handler copies the tapped option's text into
                        // strAssementReason.
                        List<string> lstAssessmentReasons = new List<string>();
                        lstAssessmentReasons.Add("New Admission");
                        lstAssessmentReasons.Add("Revaluation");
                        lstAssessmentReasons.Add("Change in Condition");
                        List<string> lstSelectedReason = new List<string>();
                        if (!string.IsNullOrWhiteSpace(strAssementReason))
                        {
                            lstSelectedReason.Add(strAssementReason);
                        }
                        // The name passed here must equal the "assementReason" branch in
                        // TappedRadioBtn_Tapped. Otherwise a tap changes only the images and
                        // strAssementReason keeps its old value.
                        Grid grdAssessmentReason = radioGroup.createRadioGroupVertical(lstAssessmentReasons, lstSelectedReason, tappedRadioBtn, "assementReason");
                        grdAssessmentReason.Margin = new Thickness(30, 0, 20, 0);

                        StackLayout sstack = new StackLayout();
                        sstack.Children.Add(dt);
                        sstack.Children.Add(grdAssessmentReason);
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        // Placed at fixed row 1, which equals i at this point because only the
                        // date row comes before it. Inserting a row above would make the two
                        // overlap.
                        root.Children.Add(sstack, 0, 1);
                        i++;

                        // FontSize is raised by 3 from whatever size addLabels gave the label,
                        // rather than set to a fixed value.
                        lblReValue = addElements.addLabels("Satisfaction Survey", "#000000", 10);
                        lblReValue.FontSize += 3;
                        lblReValue.Margin = new Thickness(30, 5, 20, 0);
                        lblReValue.TextDecorations = TextDecorations.Underline;
                        lblReValue.FontAttributes = FontAttributes.Italic;
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        // Tapping this label opens the satisfaction survey screen through
                        // TapGestureNotes_Tapped.
                        root.Children.Add(lblReValue, 0, i);
                        i++;
                        // A separate recognizer, not one of the shared ones, so taps on this label
                        // go only to TapGestureNotes_Tapped.
                        TapGestureRecognizer tapGestureNotes = new TapGestureRecognizer();
                        tapGestureNotes.Tapped += TapGestureNotes_Tapped;
                        lblReValue.GestureRecognizers.Add(tapGestureNotes);

                        dt = addElements.addLabels("Cultural History/Nationality", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;

                        // Despite its name, the layout is vertical: the entry sits above its
                        // refusal box.
                        StackLayout horizontalstack = new StackLayout { Orientation = StackOrientation.Vertical };
                        List<string> items = new List<string>();
                        items.Clear();
                        // The text after the comma sets the initial box state. The refusal flag
                        // drives it, not the entry text.
                        if (!refusedCultural)
                        {
                            items.Add("Refused to Disclose,Unchecked");
                        }
                        else
                        {
                            items.Add("Refused to Disclose,Checked");
                        }
                        // The ClassId "refusedCultural" passed here is what CheckBoxBtn_Tapped
                        // matches on the parent layout.
                        StackLayout stackLayout = addElements.createCheckboxGroup(items, tappedCheckBox, "refusedCultural");
                        cultural = new Entry { Placeholder = "Enter Here", Text = culturalText };
                        horizontalstack.Children.Add(cultural);
                        horizontalstack.Children.Add(stackLayout);
                        // createLayout appends a row to root, but the frame it returns is placed
                        // in grid1, not in root.
                        Frame lay=createLayout(dt, horizontalstack);
                        grid1.Children.Add(lay, 0, 1);


                        items.Clear();
                        if (!refusedReligion)
                        {
                            items.Add("Refused to Disclose,Unchecked");
                        }
                        else
                        {
                            items.Add("Refused to Disclose,Checked");
                        }
                        dt = addElements.addLabels("Religion", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        horizontalstack = new StackLayout { Orientation = StackOrientation.Vertical };
                        stackLayout = addElements.createCheckboxGroup(items, tappedCheckBox, "refusedReligion");
                        religion = new Entry { Placeholder = "Enter Here", Text = religionText };
                        horizontalstack.Children.Add(religion);
                        horizontalstack.Children.Add(stackLayout);
                        lay = createLayout(dt, horizontalstack);
                        grid1.Children.Add(lay, 1, 1);

                        // The cultural and religion frames share this one root row, placed side by
                        // side in grid1's two columns.
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        root.Children.Add(grid1, 0, i);
                        i++;


                        grid1 = new Grid() {  ColumnSpacing = 5, Margin = new Thickness(0, 0, 0, 0) };
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                        dt = addElements.addLabels("Will culture/religion affect care or teaching?", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        items = new List<string>();
                        // Unlike the smoking, drinking and drug groups, this group has only two
                        // starting states: anything other than a loaded "yes", including no stored
                        // answer, starts with No checked.
                        if (isTeachingAffected)
                        {
                            items.Add("Yes,Checked"); items.Add("No,Unchecked");
                        }
                        else
                        {
                            items.Add("Yes,Unchecked"); items.Add("No,Checked");
                        }
                        // The last argument becomes the group's ClassId, which
                        // TappedRadioBtn_Tapped matches. It must be one of the names listed in
                        // that handler or taps change only the images.
                        Grid grid2 = addElements.createRadioGroup1(items, tappedRadioBtn, "isTeachingAffected");
                        lay = createLayout(dt, grid2);
                        grid1.Children.Add(lay, 0, 0);

                        dt = addElements.addLabels("If yes, list specifics:", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        // effectSpecifics takes the right-hand column beside the yes/no group, in
                        // the same root row.
                        effectSpecifics = new Entry { Placeholder = "Enter Here", Text = effectSpecificText };
                        lay = createLayout(dt, effectSpecifics);
                        grid1.Children.Add(lay, 1, 0);

                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        root.Children.Add(grid1, 0, i);
                        i++;

                        grid1 = new Grid() { ColumnSpacing = 5, Margin =new Thickness(0, 0, 0, 0) };
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                        dt = addElements.addLabels("Native Language", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        // The two language entries share one row and map to nativeLanguage and
                        // primaryLanguage in the payload.
                        nativeLang = new Entry { Placeholder = "Enter Here", Text = nativeLangTex };
                        lay = createLayout(dt, nativeLang);
                        grid1.Children.Add(lay, 0, 0);


                        dt = addElements.addLabels("Primary Language", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        primaryLang = new Entry { Placeholder = "Enter Here", Text = primaryText };
                        lay = createLayout(dt, primaryLang);
                        grid1.Children.Add(lay, 1, 0);
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        root.Children.Add(grid1, 0, i);
                        i++;
                        grid1 = new Grid() { ColumnSpacing = 5, Margin = new Thickness(0, 0, 0, 0) };
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                        dt = addElements.addLabels("Is client able to communicate in English?", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        items = new List<string>();
                        // Same two starting states as the teaching question: No is checked unless
                        // the loaded answer was exactly "yes".
                        if (canSpeakEnglish) { items.Add("Yes,Checked"); items.Add("No,Unchecked"); } else { items.Add("Yes,Unchecked"); items.Add("No,Checked"); }
                        grid2 = addElements.createRadioGroup1(items, tappedRadioBtn, "canSpeakEnglish");
                        lay = createLayout(dt, grid2);
                        // Start keeps this frame at the top of its cell instead of centering it
                        // vertically in the row.
                        lay.VerticalOptions = LayoutOptions.Start;
                        grid1.Children.Add(lay, 0, 0);


                        dt = addElements.addLabels("Education level", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        items = new List<string>();
                        // Option labels double as stored values: tapping an option stores its
                        // label text in educationLevel, and loading checks by exact,
                        // case-sensitive match. Labels such as "Elementry School" must therefore
                        // stay spelled as the service stores them. A stored value outside this
                        // list shows no option checked, but it stays in educationLevel and is sent
                        // back on save unless another option is tapped.
                        if (!string.IsNullOrWhiteSpace(educationLevel))
                        {
                            // Worked example: educationLevel "High School" matches the fifth
                            // branch, which builds nine items with only the fifth, "High School",
                            // marked Checked. The option order is the same in every branch.
                            if (educationLevel.Equals("Unknown"))
                            {
                                items.Add("Unknown,Checked");
                                items.Add("No Formal Education,UnChecked");
                                items.Add("Elementry School,UnChecked");
                                items.Add("Middle School,UnChecked");
                                items.Add("High School,UnChecked");
                                items.Add("Some College,UnChecked");
                                items.Add("Bachelor's,UnChecked");
                                items.Add("Master's,UnChecked");
                                items.Add("PHD,UnChecked");
                            }
                            else if (educationLevel.Equals("No Formal Education"))
                            {
                                items.Add("Unknown,UnChecked");
                                items.Add("No Formal Education,Checked");
                                items.Add("Elementry School,UnChecked");
                                items.Add("Middle School,UnChecked");
                                items.Add("High School,UnChecked");
                                items.Add("Some College,UnChecked");
                                items.Add("Bachelor's,UnChecked");
                                items.Add("Master's,UnChecked");
                                items.Add("PHD,UnChecked");
                            }
                            else if (educationLevel.Equals("Elementry School"))
                            {
                                items.Add("Unknown,UnChecked");
                                items.Add("No Formal Education,UnChecked");
                                items.Add("Elementry School,Checked");
                                items.Add("Middle School,UnChecked");
                                items.Add("High School,UnChecked");
                                items.Add("Some College,UnChecked");
                                items.Add("Bachelor's,UnChecked");
                                items.Add("Master's,UnChecked");
                                items.Add("PHD,UnChecked");
                            }
                            else if (educationLevel.Equals("Middle School"))
                            {
                                items.Add("Unknown,UnChecked");
                                items.Add("No Formal Education,UnChecked");
                                items.Add("Elementry School,UnChecked");
                                items.Add("Middle School,Checked");
                                items.Add("High School,UnChecked");
                                items.Add("Some College,UnChecked");
                                items.Add("Bachelor's,UnChecked");
                                items.Add("Master's,UnChecked");
                                items.Add("PHD,UnChecked");
                            }
                            else if (educationLevel.Equals("High School"))
                            {
                                items.Add("Unknown,UnChecked");
                                items.Add("No Formal Education,UnChecked");
                                items.Add("Elementry School,UnChecked");
                                items.Add("Middle School,UnChecked");
                                items.Add("High School,Checked");
                                items.Add("Some College,UnChecked");
                                items.Add("Bachelor's,UnChecked");
                                items.Add("Master's,UnChecked");
                                items.Add("PHD,UnChecked");
                            }
                            else if (educationLevel.Equals("Some College"))
                            {
                                items.Add("Unknown,UnChecked");
                                items.Add("No Formal Education,UnChecked");
                                items.Add("Elementry School,UnChecked");
                                items.Add("Middle School,UnChecked");
                                items.Add("High School,UnChecked");
                                items.Add("Some College,Checked");
                                items.Add("Bachelor's,UnChecked");
                                items.Add("Master's,UnChecked");
                                items.Add("PHD,UnChecked");
                            }
                            else if (educationLevel.Equals("Bachelor's"))
                            {
                                items.Add("Unknown,UnChecked");
                                items.Add("No Formal Education,UnChecked");
                                items.Add("Elementry School,UnChecked");
                                items.Add("Middle School,UnChecked");
                                items.Add("High School,UnChecked");
                                items.Add("Some College,UnChecked");
                                items.Add("Bachelor's,Checked");
                                items.Add("Master's,UnChecked");
                                items.Add("PHD,UnChecked");
                            }
                            else if (educationLevel.Equals("Master's"))
                            {
                                items.Add("Unknown,UnChecked");
                                items.Add("No Formal Education,UnChecked");
                                items.Add("Elementry School,UnChecked");
                                items.Add("Middle School,UnChecked");
                                items.Add("High School,UnChecked");
                                items.Add("Some College,UnChecked");
                                items.Add("Bachelor's,UnChecked");
                                items.Add("Master's,Checked");
                                items.Add("PHD,UnChecked");
                            }
                            else if (educationLevel.Equals("PHD"))
                            {
                                items.Add("Unknown,UnChecked");
                                items.Add("No Formal Education,UnChecked");
                                items.Add("Elementry School,UnChecked");
                                items.Add("Middle School,UnChecked");
                                items.Add("High School,UnChecked");
                                items.Add("Some College,UnChecked");
                                items.Add("Bachelor's,UnChecked");
                                items.Add("Master's,UnChecked");
                                items.Add("PHD,Checked");
                            }
                            else
                            {
                                items.Add("Unknown,UnChecked");
                                items.Add("No Formal Education,UnChecked");
                                items.Add("Elementry School,UnChecked");
                                items.Add("Middle School,UnChecked");
                                items.Add("High School,UnChecked");
                                items.Add("Some College,UnChecked");
                                items.Add("Bachelor's,UnChecked");
                                items.Add("Master's,UnChecked");
                                items.Add("PHD,UnChecked");
                            }
                        }
                        else
                        {
                            // With no stored level, all nine options start unchecked and
                            // educationLevel stays empty until one is tapped.
                            items.Add("Unknown,UnChecked");
                            items.Add("No Formal Education,UnChecked");
                            items.Add("Elementry School,UnChecked");
                            items.Add("Middle School,UnChecked");
                            items.Add("High School,UnChecked");
                            items.Add("Some College,UnChecked");
                            items.Add("Bachelor's,UnChecked");
                            items.Add("Master's,UnChecked");
                            items.Add("PHD,UnChecked");
                        }
                        // "educationLevel" is the group name the radio handler matches to store
                        // the tapped option's text.
                        Grid radioStack = addElements.createRadioGroupThree(items, tappedRadioBtn, "educationLevel");
                        // Despite the name grid3, this is the Frame returned by createLayout. It
                        // is placed alone on a full-width root row.
                        Frame grid3 = createLayout(dt, radioStack);
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        // grid1 holds the English question; grid3 holds education level on its own
                        // full-width row below it.
                        root.Children.Add(grid1, 0, i);
                        // The English question row is placed first, then the education frame on
                        // the next row.
                        i++;
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        root.Children.Add(grid3, 0, i);
                        i++;

                        grid1 = new Grid() {  ColumnSpacing = 5, Margin = new Thickness(0, 0, 0, 0) };
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                        // The smoking section is one bordered frame. backStackSmoke stacks its
                        // title, the question and cigarettes row, the years and last-use row, and
                        // the acknowledgement, in that order.
                        StackLayout backStackSmoke = new StackLayout { Margin = new Thickness(5) };
                        Frame frame = new Frame() { HasShadow = false, BorderColor = Color.FromHex("#393939"), CornerRadius = 0, Padding = 5, Margin = new Thickness(0, 10, 0, 0), Content = backStackSmoke };
                        dt = addElements.addLabels("Smoking", "#000000", 10);
                        dt.HorizontalOptions = LayoutOptions.Center;
                        dt.Margin = new Thickness(0, 10, 0, 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        backStackSmoke.Children.Add(dt);
                        // The question label and its radio group share the left column of the
                        // first row inside the frame.
                        dt = addElements.addLabels("Does the client smoke?", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        items.Clear();
                        // There are three states: "yes" checks Yes, a stored answer containing
                        // "no" checks No, and no answer checks neither. With neither checked,
                        // isSmoker stays false and a save sends "no".
                        if (isSmoker) { items.Add("Yes,Checked"); items.Add("No,Unchecked"); }
                        else if (smokeYesNo.Contains("no")) { items.Add("Yes,Unchecked"); items.Add("No,Checked"); }
                        else { items.Add("Yes,Unchecked"); items.Add("No,Unchecked"); }
                        // "isSmoker" is the name TappedRadioBtn_Tapped matches to set or clear
                        // isSmoker.
                        Grid smokingGrid = addElements.createRadioGroup1(items, tappedRadioBtn, "isSmoker");
                        Frame layStack = createLayout(dt, smokingGrid);
                        grid1.Children.Add(layStack, 0, 0);

                        dt = addElements.addLabels("Number of Cigarettes/Day", "#000000", 10);
                        dt.ClassId = "Smoker";
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        // Prefilled only when the loaded answer was "yes", since the load copies
                        // the details only in that case.
                        smokeAmount = new Entry { Placeholder = "Enter Here", Text = smokeAmountText };
                        layStack = createLayout(dt, smokeAmount);
                        grid1.Children.Add(layStack, 1, 0);
                        backStackSmoke.Children.Add(grid1);
                        // A new row grid for years and last use. Its 15 top margin separates it
                        // from the question row above.
                        grid1 = new Grid() {  ColumnSpacing = 5, Margin = new Thickness(0, 15, 0, 0) };
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        dt = addElements.addLabels("Years", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        dt.ClassId = "Smoker";
                        smokeYears = new Entry { Placeholder = "Enter Here", Text = smokeYearsText };
                        layStack = createLayout(dt, smokeYears);
                        grid1.Children.Add(layStack, 0, 0);
                        dt = addElements.addLabels("Last Use", "#000000", 10);
                        dt.ClassId = "Smoker";
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        smokeLastUse = new Entry { Placeholder = "Enter Here", Text = smokeLastUSeText };
                        items = new List<string>();
                        // The text after the last comma gives the initial state. None of the three
                        // acknowledgement texts contains another comma.
                        items.Add("Educated client on the dangers of smoking while oxygen is present in the home.,Checked");
                        // The group name "none" matches no branch in either tap handler, and the
                        // recognizer is taken off the option row just below.
                        StackLayout chbxGrd = addElements.createCheckboxGroup(items, tappedRadioBtn, "none");
                        chbxGrd.Margin = new Thickness(20, 15, 10, 0);

                        // Relies on createCheckboxGroup returning a layout whose first child is
                        // the option row, with the check Image as that row's first child. Removing
                        // the recognizer fixes the acknowledgement as checked. It is display only
                        // and is not part of the saved JSON.
                        StackLayout aStackLastUse = (StackLayout)chbxGrd.Children[0];
                        aStackLastUse.GestureRecognizers.Remove(tappedRadioBtn);
                        ((Image)aStackLastUse.Children[0]).Source = "NU_check_box_Checked.png";
                        StackLayout layLastUse = new StackLayout { Orientation = StackOrientation.Vertical };
                        layLastUse.Children.Add(smokeLastUse);
                        layLastUse.Children.Add(chbxGrd);
                        layStack = createLayout(dt, smokeLastUse);
                        grid1.Children.Add(layStack, 1, 0);
                        backStackSmoke.Children.Add(grid1);
                        // The acknowledgement sits below the years and last-use row, inside the
                        // smoking frame.
                        backStackSmoke.Children.Add(chbxGrd);
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        // The whole smoking frame takes a single root row.
                        root.Children.Add(frame, 0, i);
                        i++;
                        // The drinking section follows the same layout as smoking, inside its own
                        // bordered frame.
                        grid1 = new Grid() {  ColumnSpacing = 5, Margin = new Thickness(0, 15, 0, 0) };
                        StackLayout backDrinkStack = new StackLayout { Margin = new Thickness(5) };
                        Frame frameDrink = new Frame() { HasShadow = false, BorderColor = Color.FromHex("#393939"), CornerRadius = 0, Padding = 5, Content = backDrinkStack };
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                        dt = addElements.addLabels("Alcohol", "#000000", 10);
                        dt.HorizontalOptions = LayoutOptions.Center;
                        dt.Margin = new Thickness(0, 20, 0, 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        backDrinkStack.Children.Add(dt);
                        dt = addElements.addLabels("Does the client drink?", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        items = new List<string>();
                        // Worked example of the three states: a stored "no" checks No, and a
                        // stored "yes" has already set isDrinker and checks Yes. A stored "No"
                        // with a capital N contains no lowercase "no", so neither option is
                        // checked.
                        if (isDrinker) { items.Add("Yes,Checked"); items.Add("No,Unchecked"); }
                        else if (drinkYesNo.Contains("no")) { items.Add("Yes,Unchecked"); items.Add("No,Checked"); }
                        else { items.Add("Yes,Unchecked"); items.Add("No,Unchecked"); }
                        // "isDrinker" is the group name the radio handler matches for this flag.
                        Grid drinkGrid = addElements.createRadioGroup1(items, tappedRadioBtn, "isDrinker");

                        layStack = createLayout(dt, drinkGrid);
                        grid1.Children.Add(layStack, 0, 0);

                        dt = addElements.addLabels("Amount", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        dt.ClassId = "Alcohol";
                        alcoholAmount = new Entry { Placeholder = "Enter Here", Text = alcoholAmountText };
                        layStack = createLayout(dt, alcoholAmount);
                        grid1.Children.Add(layStack, 1, 0);
                        backDrinkStack.Children.Add(grid1);
                        grid1 = new Grid() {  ColumnSpacing = 5, Margin = new Thickness(0, 15, 0, 0) };
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        dt = addElements.addLabels("Years", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        dt.ClassId = "Alcohol";
                        alcoholYears = new Entry { Placeholder = "Enter Here", Text = alcoholYearsText };
                        layStack = createLayout(dt, alcoholYears);
                        grid1.Children.Add(layStack, 0, 0);
                        // This grid is added to backDrinkStack before its right-hand frame is
                        // filled at a later line. It is the same object, so the last-use entry
                        // still appears beside years.
                        backDrinkStack.Children.Add(grid1);
                        dt = addElements.addLabels("Last Use", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        dt.ClassId = "Alcohol";
                        alcoholLastUse = new Entry { Placeholder = "Enter Here", Text = alcoholLastUseText };
                        items = new List<string>();
                        // Checked at build time, and like the smoking one it is fixed by removing
                        // the recognizer from its row.
                        items.Add("Educated client that aides will not serve transport and purchase or take away alcohol products.,Checked");
                        StackLayout chbxAlcohol = addElements.createCheckboxGroup(items, tappedRadioBtn, "none");
                        chbxAlcohol.Margin = new Thickness(20, 15, 0, 5);
                        chbxAlcohol.Padding = 5;
                        StackLayout alcoholChk = (StackLayout)chbxAlcohol.Children[0];
                        alcoholChk.GestureRecognizers.Remove(tappedRadioBtn);
                        ((Image)alcoholChk.Children[0]).Source = "NU_check_box_Checked.png";
                        StackLayout drinkLayout = new StackLayout { Orientation = StackOrientation.Vertical };
                        layStack = createLayout(dt, alcoholLastUse);
                        grid1.Children.Add(layStack, 1, 0);
                        // The acknowledgement goes below the years and last-use row, the last
                        // child of the drinking frame.
                        backDrinkStack.Children.Add(chbxAlcohol);
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        // The drinking frame takes the next root row after smoking.
                        root.Children.Add(frameDrink, 0, i);
                        i++;
                        // The drug section repeats the drinking layout in its own bordered frame,
                        // filled in backSstack.
                        StackLayout backSstack = new StackLayout { Margin = new Thickness(5) };
                        Frame frameDrugs = new Frame() { HasShadow = false, BorderColor = Color.FromHex("#393939"), CornerRadius = 0, Padding = 5, Content = backSstack };
                        grid1 = new Grid() {  ColumnSpacing = 5, Margin = new Thickness(0, 15, 0, 0) };
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                        dt = addElements.addLabels("Recreational Drug Use", "#000000", 10);
                        dt.HorizontalOptions = LayoutOptions.Center;
                        dt.Margin = new Thickness(0, 20, 0, 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        backSstack.Children.Add(dt);
                        dt = addElements.addLabels("Does the client use recreational/illegal drugs?", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        items = new List<string>();
                        // Same three-state rule as smoking and drinking, using the raw drugsYesNo
                        // value.
                        if (isDrugAddict) { items.Add("Yes,Checked"); items.Add("No,Unchecked"); }
                        else if (drugsYesNo.Contains("no")) { items.Add("Yes,Unchecked"); items.Add("No,Checked"); }
                        else { items.Add("Yes,Unchecked"); items.Add("No,Unchecked"); }
                        // "isDrugAddict" is the name TappedRadioBtn_Tapped matches for this flag.
                        Grid drugGrid = addElements.createRadioGroup1(items, tappedRadioBtn, "isDrugAddict");

                        layStack = createLayout(dt, drugGrid);
                        grid1.Children.Add(layStack, 0, 0);
                        // Added before its right-hand frame is filled. It is the same grid object,
                        // so the amount entry still ends up beside the question.
                        backSstack.Children.Add(grid1);
                        dt = addElements.addLabels("Type and Amount", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        dt.ClassId = "Drugs";
                        drugAmount = new Entry { Placeholder = "Enter Here", Text = drugAmountText };
                        layStack = createLayout(dt, drugAmount);
                        grid1.Children.Add(layStack, 1, 0);
                        // The second drug row holds years and last use, mapped to drugYear and
                        // drugLastUse in the payload.
                        grid1 = new Grid() { ColumnSpacing = 5, Margin = new Thickness(0, 15, 0, 0) };
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                        dt = addElements.addLabels("Years", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        dt.ClassId = "Drugs";
                        drugYears = new Entry { Placeholder = "Enter Here", Text = drugYearsText };

                        layStack = createLayout(dt, drugYears);
                        grid1.Children.Add(layStack, 0, 0);
                        backSstack.Children.Add(grid1);


                        dt = addElements.addLabels("Last Use", "#000000", 10);
                        dt.VerticalTextAlignment = TextAlignment.Center;
                        dt.FontAttributes = FontAttributes.Bold;
                        dt.ClassId = "Drugs";
                        drugLastUse = new Entry { Placeholder = "Enter Here", Text = drugLastUseText };
                        items = new List<string>();
                        items.Add("Educated clients that home care services will not be provided in a home with recreational/illegal drug use regardless of which person in the home is using the drug.,Checked");
                        StackLayout checkboxGridD = addElements.createCheckboxGroup(items, tappedRadioBtn, "none");
                        checkboxGridD.Margin = new Thickness(20, 15, 0, 5);
                        checkboxGridD.Padding = 5;

                        // Same child layout as the smoking acknowledgement: the option row first,
                        // its check Image first within it.
                        StackLayout theCheckDrugs = (StackLayout)checkboxGridD.Children[0];
                        theCheckDrugs.GestureRecognizers.Remove(tappedRadioBtn);
                        ((Image)theCheckDrugs.Children[0]).Source = "NU_check_box_Checked.png";
                        StackLayout lastUseDrug = new StackLayout { Orientation = StackOrientation.Vertical };
                        layStack = createLayout(dt, drugLastUse);
                        grid1.Children.Add(layStack, 1, 0);
                        lastUseDrug.Children.Add(checkboxGridD);
                        backSstack.Children.Add(checkboxGridD);
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        // The drug frame is the last section before the save button.
                        root.Children.Add(frameDrugs, 0, i);
                        i++;

                        // The button is built in code, like the rest of the form, rather than in
                        // the XAML.
                        var buttonSave = new Button { Text = "SAVE", FontAttributes = FontAttributes.Bold };
                        buttonSave.TextColor = Color.White;
                        // The medium named size applies on every platform unless the iOS check
                        // below replaces it.
                        buttonSave.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
                        buttonSave.BackgroundColor = Color.FromHex("#FF5A09");
                        buttonSave.Margin = new Thickness(10, 10, 10, 10);
                        buttonSave.HorizontalOptions = LayoutOptions.Fill;
                        buttonSave.HeightRequest = 50;

                        // iOS gets the larger named size for the save button.
                        if (Device.RuntimePlatform == "iOS")
                        {
                            buttonSave.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                        }
                        // The save button is added last, so it can only be tapped after every
                        // Entry it reads has been created.
                        buttonSave.Clicked += Addbtn_Clicked;
                        // The button takes the final root row, after the drug frame.
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        root.Children.Add(buttonSave, 0, i);
                        i++;
                    }
                    catch(Exception ex)
                    {

                    }
                }
                // Runs after the build try whether or not it completed, so the spinner goes away
                // even if building stopped partway.
                indicator.IsRunning = false;
                indicator.IsVisible = false;
                // A new ScrollView wraps root each time the page is restored, since the form is
                // taller than a screen.
                Content =new ScrollView() { Content = root };
            }
            catch (Exception ex)
            {
                // The page is restored from the catch as well, so a failed load does not leave the
                // spinner up.
                indicator.IsRunning = false;
                indicator.IsVisible = false;
                Content = new ScrollView() { Content = root };
                // Logs the message and stack trace to analytics, keyed by Settings.MobilePhone.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS ClientSocialActivityWS/getClientSocialActivity", new Segment.Model.Properties()
                {
                    {"User Email",Settings.Email },
                    {"Exception Message ",ex.Message },
                    {"Exception ",ex.StackTrace }
                });
            }
        }
        /// <summary>
        /// Newtonsoft matches JSON names to these properties case-insensitively by default, so the
        /// differing casing of ResponseCode and responseMessage only matters in C#.
        /// </summary>
        public class JsonResponse
        {
            /// <summary>
            /// Kept as a string and compared with "102". A numeric code in the JSON is still read
            /// into this string.
            /// </summary>
            public string ResponseCode { get; set; }
        }
        /// <summary>
        /// The shape of the load reply: a code, a message and the array of stored items the load
        /// loop walks through.
        /// </summary>
        public class JsonGetResponse
        {
            public string ResponseCode { get; set; }
            /// <summary>
            /// Used only for the analytics event; it never affects which fields are filled.
            /// </summary>
            public string responseMessage { get; set; }
            /// <summary>
            /// This is null when the reply has no list, and the foreach over it then throws into
            /// the outer catch.
            /// </summary>
            public JsonGetClientSocialActivity[] list { get; set; }
        }
        /// <summary>
        /// Handles a tap on a radio option. sender must be the option's StackLayout, with the check
        /// Image first and the Label second, inside a Grid whose ClassId names the group. Every
        /// child of that Grid must be such a StackLayout or the cast throws, and nothing in this
        /// handler catches it.
        /// </summary>
        private void TappedRadioBtn_Tapped(object sender, EventArgs e)
        {
            // sender is the tapped option's own StackLayout, since the recognizer is attached to
            // each option row.
            StackLayout senderCheckBox = (StackLayout)sender;
            // The option's parent must be the group Grid. Its ClassId picks which field this tap
            // updates.
            Grid gridRadio = (Grid)senderCheckBox.Parent;
            // childIndex is where the tapped option sits among the group's children. The loop
            // below checks only that position and unchecks every other one.
            int childIndex = gridRadio.Children.IndexOf(senderCheckBox);
            Image imgCheck = (Image)senderCheckBox.Children[0];
            // txtChoice is the tapped option's label. It alone decides the stored value, while the
            // loop only changes images.
            Label txtChoice = (Label)senderCheckBox.Children[1];
            StackLayout linear = null;
            // The check relies on Xamarin's FileImageSource.ToString() returning "File: " followed
            // by the file name. It also relies on AddElements using this same file name for an
            // option that starts checked. Tapping the option that is already checked unchecks it
            // and clears the group's value, so a yes/no group can end with neither option
            // selected. The flag is then false and a save sends "no".
            if (imgCheck.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                imgCheck.Source = "NU_radio_unchecked.png";
                // A ClassId not listed here, such as "none", leaves every field unchanged and only
                // swaps the image.
                if (gridRadio.ClassId.Equals("isSmoker"))
                {
                    isSmoker = false;
                }
                else if (gridRadio.ClassId.Equals("isDrinker"))
                {
                    isDrinker = false;
                }
                else if (gridRadio.ClassId.Equals("isDrugAddict"))
                {
                    isDrugAddict = false;
                }
                else if (gridRadio.ClassId.Equals("isTeachingAffected"))
                {
                    isTeachingAffected = false;
                }
                else if (gridRadio.ClassId.Equals("canSpeakEnglish"))
                {
                    canSpeakEnglish = false;
                }
                else if (gridRadio.ClassId.Equals("educationLevel"))
                {
                    // With no level selected, the save leaves educationLevel out of the payload.
                    educationLevel = "";
                }
                else if (gridRadio.ClassId.Equals("assementReason"))
                {
                    strAssementReason = "";
                }
            }
            else
            {
                // This i is a local loop counter and leaves the row field untouched.
                for (int i = 0; i < gridRadio.Children.Count; i++)
                {
                    // Worked example: tapping No, at index 1, in a yes/no group where Yes is
                    // checked. Index 0 is set unchecked, index 1 checked, and because the label is
                    // "No" the flag becomes false.
                    linear = (StackLayout)gridRadio.Children[i];
                    imgCheck = (Image)linear.Children[0];
                    if (i == childIndex)
                    {
                        // Only the option at childIndex gets the checked image. Each field is
                        // updated once, in that pass of the loop.
                        imgCheck.Source = "NU_checked_radio.png";
                        if (gridRadio.ClassId.Equals("isSmoker"))
                        {
                            // Only the exact label "Yes" sets the flag; "No" or any other label
                            // clears it.
                            if (txtChoice.Text.Equals("Yes"))
                            {
                                isSmoker = true;
                            }
                            else
                            {
                                isSmoker = false;
                            }
                        }
                        else if (gridRadio.ClassId.Equals("isDrinker"))
                        {
                            if (txtChoice.Text.Equals("Yes"))
                            {
                                isDrinker = true;
                            }
                            else
                            {
                                isDrinker = false;
                            }
                        }
                        else if (gridRadio.ClassId.Equals("isDrugAddict"))
                        {
                            if (txtChoice.Text.Equals("Yes"))
                            {
                                isDrugAddict = true;
                            }
                            else
                            {
                                isDrugAddict = false;
                            }
                        }
                        else if (gridRadio.ClassId.Equals("isTeachingAffected"))
                        {
                            if (txtChoice.Text.Equals("Yes"))
                            {
                                isTeachingAffected = true;
                            }
                            else
                            {
                                isTeachingAffected = false;
                            }
                        }
                        else if (gridRadio.ClassId.Equals("canSpeakEnglish"))
                        {
                            if (txtChoice.Text.Equals("Yes"))
                            {
                                canSpeakEnglish = true;
                            }
                            else
                            {
                                canSpeakEnglish = false;
                            }
                        }
                        else if (gridRadio.ClassId.Equals("educationLevel"))
                        {
                            // The option's label text itself becomes the value sent to the
                            // service.
                            educationLevel = txtChoice.Text;
                        }
                        else if (gridRadio.ClassId.Equals("assementReason"))
                        {
                            // Same rule as education level: the option text is sent as
                            // reasonForAssessment.
                            strAssementReason = txtChoice.Text;
                        }
                    }
                    else
                    {
                        // Every option other than the tapped one is reset, which keeps at most one
                        // option checked per group.
                        imgCheck.Source = "NU_radio_unchecked.png";
                    }
                }
            }

        }

        /// <summary>
        /// Wraps a label and a control in a borderless white frame. Both arguments must be Views or
        /// the cast throws. Each call also appends an Auto row to root, separately from the rows
        /// the form adds when it places views.
        /// </summary>
        public Frame createLayout(Object child1, Object child2)
        {
            Frame frame = null;
            // The row is added to root even when the caller places the frame inside a row grid
            // instead.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            // The frame has no shadow, a transparent border and square corners, so it reads as a
            // plain white panel.
            frame = new Frame() { HasShadow=false,BorderColor = Color.Transparent, BackgroundColor = Color.White, CornerRadius = 0, Padding = 2 };
            // The label goes first and the control second, stacked vertically with fixed margins
            // on all sides.
            StackLayout lay = new StackLayout { HorizontalOptions=LayoutOptions.Fill, VerticalOptions=LayoutOptions.Center, Margin= new Thickness(30, 20, 20, 10)  };
            lay.Children.Add((View)child1);
            lay.Children.Add((View)child2);
            frame.Content = lay;
            return frame;
        }

        /// <summary>
        /// Toggles a "Refused to Disclose" box. The parent layout's ClassId picks which flag and
        /// entry it drives. Disabling the entry only blocks editing, since Addbtn_Clicked ignores
        /// the text once the flag is set. Errors here, including taps before the entries exist, are
        /// swallowed.
        /// </summary>
        private void CheckBoxBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                // sender is the checkbox option's row, with the check Image as its first child.
                StackLayout checkboxSender = (StackLayout)sender;
                // The parent layout carries the group name, "refusedCultural" or
                // "refusedReligion", set when the form was built.
                StackLayout gridChkbx = (StackLayout)checkboxSender.Parent;
                Image imgCheck = (Image)checkboxSender.Children[0];
                // Uses the same "File: " prefix rule as the radio handler. A source matching
                // neither name leaves the state untouched.
                if (imgCheck.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    imgCheck.Source = "NU_check_box_Checked.png";
                    if (gridChkbx.ClassId.Equals("refusedCultural"))
                    {
                        refusedCultural = true;
                        cultural.IsEnabled = false;
                    }
                    else if(gridChkbx.ClassId.Equals("refusedReligion"))
                    {
                        // The religion box mirrors the cultural one: the flag makes the save send
                        // the refusal text instead of the entry's text.
                        refusedReligion = true;
                        religion.IsEnabled = false;
                    }

                }
                else if (imgCheck.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    imgCheck.Source = "NU_check_box_Unchecked.png";
                    if (gridChkbx.ClassId.Equals("refusedCultural"))
                    {
                        refusedCultural = false;
                        // Unchecking re-enables the entry. Any text it held while disabled is
                        // kept, and it will be sent again on the next save.
                        cultural.IsEnabled = true;
                    }
                    else if (gridChkbx.ClassId.Equals("refusedReligion"))
                    {
                        refusedReligion = false;
                        religion.IsEnabled = true;
                    }
                }
            }
            catch (Exception exch)
            {

            }


        }

        /// <summary>
        /// Opens the satisfaction survey for the same client index. PushAsync is not awaited, so
        /// the catch sees only exceptions thrown while creating the page or starting the push.
        /// </summary>
        private void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Passes "Revaluation", the same text as the assessment reason option of that
                // name.
                Navigation.PushAsync(new Supervisory_Visit.Satisfaction(clientIndex,"Revaluation"));
            }
            catch (Exception ex)
            {

            }
        }
    }
}
