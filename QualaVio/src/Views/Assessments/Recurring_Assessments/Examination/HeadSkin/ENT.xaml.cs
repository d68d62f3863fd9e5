/*
 * Builds and runs the ENT examination form for one care client: it loads the client's saved ear
 * and nose/throat answers, draws an editable form from them, and posts the edited answers back.
 * The constructor wires the shared tap recognizers and starts GetClientsENTInfo. That method posts
 * the client and nurse ids, copies each returned record into page fields, then builds every
 * section into the root grid row by row and replaces the loading indicator with a scroll view.
 * CheckedChanged and tap handlers then show or hide dependent sections and keep flags current. The
 * save button reads controls and flags into an Exam_ENT_Model, which AddClientsENTData posts;
 * response code "102" marks the ENT tab as done in shared lists and the local database. The fields
 * are state shared by load, build, handlers and save, so save only works on layouts that the build
 * step has already created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.HeadSkin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ENT : ContentPage
    {
        /// <summary>
        /// Spinner shown alone as the page Content while loading or saving. The form comes back by
        /// wrapping root in a new ScrollView, which both the load and save paths do when they
        /// finish.
        /// </summary>
        ActivityIndicator indicator;
        AddElements addElements = new AddElements();
        /// <summary>
        /// True when the client has no ear problems. It is set from a loaded record's
        /// ear.isCorrespondingLimitation being "No", and by ticking or unticking the ear
        /// no-problems box. While it is true, save sends no ear limitation list at all, whatever
        /// the ear boxes hold.
        /// </summary>
        bool noLimitationEars;
        /// <summary>
        /// Nose/throat counterpart of noLimitationEars. It is set from a loaded record's top-level
        /// isCorrespondingLimitation and by the nose no-problems tap. It also decides whether
        /// noseLimitationsLayout starts visible.
        /// </summary>
        bool noLimitationNose;
        /// <summary>
        /// Free-text box under the ear Other checkbox. It is created in GetClientsENTInfo and shown
        /// by the Other checkbox or by loaded Other text. Save reads its Text only while IsOther is
        /// true.
        /// </summary>
        Entry entryOther;
        /// <summary>
        /// Each recognizer is a single instance attached to many rows, so the handlers identify the
        /// tapped row only through sender and its parent chain, never through the recognizer
        /// itself.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer subCheckBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Assigned by createCheckboxGroup to the Entry it appends; each call replaces the previous
        /// one, so only the last group built through that method is reachable here.
        /// </summary>
        Entry otherLimitation;
        /// <summary>
        /// Single-column grid that holds every section of the form. Each child is placed at row
        /// index. The no-problem tap handlers find the section to hide as the root child right
        /// after the tapped group, so child order must match row order.
        /// </summary>
        Grid root = new Grid() { Margin = new Thickness(20, 10, 20, 5) };
        Editor otherNotes;
        List<string> list;
        /// <summary>
        /// Next free row in root; it starts at 0 and is raised by one after each child is placed.
        /// </summary>
        int index;
        /// <summary>
        /// Position of this client in the parallel Date_Shifts arrays (careClientuuid,
        /// strAppointmentId). The same value is passed to GetClientsData and to the past-notes
        /// pages.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// GetClientsENTInfo declares a local with this same name, so the checked lists handed to
        /// the group builders are that local and not this field.
        /// </summary>
        List<string> earCheckedList = new List<string>();
        /// <summary>
        /// Ear limitation array of the last loaded record that had an ear section. An Other entry
        /// with typed text has already had its name replaced by "Other".
        /// </summary>
        EarLimitations[] earLimitsList;
        /// <summary>
        /// Names of saved nose/throat limitations, with "Other" standing in for free text. It grows
        /// across every loaded record rather than being replaced, and the builder hands this same
        /// list to the nose limitations group as its checked items.
        /// </summary>
        List<string> noseTCheckedList = new List<string>();
        /// <summary>
        /// Group builders that also read selections back. Save queries them with the very layouts
        /// they built, so a layout must come from the same helper that reads it.
        /// </summary>
        RadioGroup radioBtn = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup();
        /// <summary>
        /// Used by the builder to hide the diagnosis and surgery sections when the client has no
        /// names of that kind.
        /// </summary>
        GetClientsData getClientsData = new GetClientsData();
        /// <summary>
        /// Each picker is created once here, and SetPickersData fills its items. The builder places
        /// these same instances in the layout, so the second SetPickersData run, after loading,
        /// changes what the user sees.
        /// </summary>
        Picker dxPicker1 = new Picker() { Title = "Select" }, dxPicker2 = new Picker() { Title = "Select" },
            surgeryPicker1 = new Picker() { Title = "Select" }, surgeryPicker2 = new Picker() { Title = "Select" };
        /// <summary>
        /// Section containers that are assigned only while GetClientsENTInfo builds the form. The
        /// save handler and the tap handlers read them, so they stay null until that build has run.
        /// </summary>
        StackLayout noEarLimitations, earLimitationLayout, earMoreLimits, noDxLayout, noSurgeryLayout,
            noNoseLimits, noseLimitationsLayout;
        /// <summary>
        /// Radio groups for hearing loss level and assist level; save passes each to
        /// radioBtn.GetSelectedValue.
        /// </summary>
        Grid assistLayout, lossLayout;
        /// <summary>
        /// Default true stands for no saved "No" answer: the no-diagnosis and no-surgery boxes
        /// start unticked and the pickers start visible.
        /// </summary>
        bool isDx = true, isSurgery = true;
        /// <summary>
        /// Saved values copied from loaded records. An empty string means nothing was saved, and
        /// then no picker selection or radio choice is restored.
        /// </summary>
        string levelHearingLossText = "", assistHearingText = "", firstDXText = "", twoDxText = "",
            firstSurgeryText = "", twoSurgeryText = "", otherNoseLimitText = "", otherEarLimitText = "",
            otherNotesText = "";
        /// <summary>
        /// Local store in which a successful save records the ENT tab as checked.
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// Main rows for the six ear limitations that have a per-ear choice. Save reads IsChecked
        /// on these boxes directly.
        /// </summary>
        CheckBox checkBHearing, checkBDeaf, checkBAids, checkBPain, checkBRinging, checkBEarache;
        /// <summary>
        /// Per-ear rows, each hidden until its main box is ticked. Child 0 is the right-ear
        /// CheckBox, 1 its label, 2 the left-ear CheckBox and 3 its label; save depends on this
        /// order.
        /// </summary>
        StackLayout stackHearingSub, stackDeafSub, stackAidsSub, stackPainSub, stackRingSub, stackEracheSub, 
            stackBleedingSub;

        /// <summary>
        /// Per-ear answers copied from loaded records. They give the sub-checkboxes their initial
        /// state and decide which sub rows start open.
        /// </summary>
        bool IsHearLeft, IsDeafLeft, IsAidsLeft, IsPainLeft, IsRingLeft, IsEracheLeft,  IsBleedLeft;
        bool IsHearRight, IsDeafRight, IsAidsRight, IsPainRight, IsRingRight, IsEracheRight, IsBleedRight;
        /// <summary>
        /// Whole-limitation answers. IsTinnitus, IsVertigo and IsOther are also kept current by
        /// CheckBHearing_CheckedChanged, because save reads these flags instead of their
        /// checkboxes, which exist only as locals in the builder.
        /// </summary>
        bool IsHear, IsDeaf, IsAids, IsPain, IsRinging, IsErache, IsBleed, IsTinnitus, IsVertigo, IsOther;

        /// <summary>
        /// Stores the client position, wires the shared recognizers and starts loading. Neither
        /// SetPickersData nor GetClientsENTInfo is awaited, so the constructor returns while both
        /// run. The page shows only the indicator until GetClientsENTInfo puts the form in place.
        /// </summary>
        public ENT(int clientIndex)
        {
            // Centered spinner used by both the load and the save paths.
            indicator = new ActivityIndicator {HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center};

            this.clientIndex = clientIndex;
            InitializeComponent();

            // Handlers are attached once here, so every row that later receives one of these
            // recognizers runs the same handler.
            subCheckBoxclicked.Tapped += SubCheckBoxclicked_Tapped;
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;

            // Shared default connection, later used only to store the checked-tab record after a
            // successful save.
            dBConnection = DBConnection.DefaultManager;

            // Every ear flag starts false; a loaded record then sets only the flags for the
            // limitations it contains.
            IsHearLeft = false; IsDeafLeft = false; IsAidsLeft = false; IsPainLeft = false; IsRingLeft = false;
            IsEracheLeft = false; IsBleedLeft = false; IsHearRight = false; IsDeafRight = false; IsAidsRight = false;
            IsPainRight = false; IsRingRight = false; IsEracheRight = false; IsBleedRight = false; IsHear = false;
            IsDeaf = false; IsAids = false; IsPain = false; IsRinging = false; IsErache = false; IsBleed = false;

            // This first run fills the pickers with the client's diagnosis and surgery names while
            // the saved texts are still empty. GetClientsENTInfo runs it again once loading has
            // filled those texts.
            SetPickersData();
            GetClientsENTInfo();
        }

        /// <summary>
        /// Save handler. It swaps in the indicator, builds an Exam_ENT_Model from the controls and
        /// flags, awaits AddClientsENTData and then restores the form whatever the outcome. An
        /// exception while building or posting is sent to Segment analytics and is not shown to the
        /// user.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {

            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;

            try
            {
                Exam_ENT_Model entData = new Exam_ENT_Model();

                // clientIndex selects this client's id from the shared array. nurseId comes from
                // the application property dictionary, whose indexer throws when the key is
                // absent; that throw ends the save in the catch below.
                entData.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
                entData.nurseUuid = Application.Current.Properties["nurseId"].ToString();

                EarData earData = new EarData();

                // The group's current selection is read as well as the noLimitationEars flag. The
                // ear list is built only when the flag is false and nothing is selected in this
                // group.
                List<string> selectedNoLimits = await checkbox.GetSelectedValue(noEarLimitations);
               
                
                if (!noLimitationEars)
                {
                    if (selectedNoLimits.Count==0)
                    {
                         
                        // Entries are added in a fixed order: Tinnitus, Vertigo, Other, then the
                        // six per-ear limitations in screen order.
                        List<EarLimitations> ear_Limits_List = new List<EarLimitations>();
                        // Tinnitus and Vertigo have no per-ear choice, so both ears are always
                        // sent as "No".
                        if (IsTinnitus)
                        {

                            EarLimitations earLimitation = new EarLimitations();
                        earLimitation.isother = "No";
                        earLimitation.limitationName = "Tinnitus";
                        earLimitation.rightEar = "No";
                        earLimitation.leftEar = "No";
                        ear_Limits_List.Add(earLimitation);
                        }
                        if(IsVertigo)
                        {
                        EarLimitations earLimitation = new EarLimitations();
                        earLimitation.isother = "No";
                        earLimitation.limitationName = "Vertigo";
                        earLimitation.rightEar = "No";
                        earLimitation.leftEar = "No";
                        ear_Limits_List.Add(earLimitation);
                        }
                        // Other is sent even when its text is blank, with a null name. On reload
                        // the loader skips any entry with a blank name, so such an Other entry
                        // does not tick the Other box again.
                        if(IsOther)
                        {
                            if(!string.IsNullOrWhiteSpace(entryOther.Text))
                            {
                            EarLimitations earLimitation = new EarLimitations();
                            earLimitation.isother = "yes";
                            earLimitation.limitationName = entryOther.Text;
                            earLimitation.rightEar = "No";
                            earLimitation.leftEar = "No";
                            ear_Limits_List.Add(earLimitation);
                            }
                            else
                            {
                            EarLimitations earLimitation = new EarLimitations();
                            earLimitation.isother = "yes";
                            earLimitation.limitationName = null;
                            earLimitation.rightEar = "No";
                            earLimitation.leftEar = "No";
                            ear_Limits_List.Add(earLimitation);
                            }
                        }

                        // Children 0 and 2 of the sub row are the right and left boxes, so
                        // reordering the sub row changes which ear is saved. A ticked main box
                        // with neither ear ticked still sends the limitation, with both ears "No".
                        if (checkBHearing.IsChecked)
                        {
                            CheckBox right = (CheckBox) stackHearingSub.Children[0];
                            CheckBox left = (CheckBox)stackHearingSub.Children[2];
                            EarLimitations earLimitation = new EarLimitations();
                            earLimitation.limitationName = "Hard of Hearing";
                            if (right.IsChecked)
                            {
                                earLimitation.rightEar = "Yes";
                            }
                            else
                            {
                                earLimitation.rightEar = "No";
                            }

                            // The loader compares isother only against "yes", so any other value
                            // written here reads back as not Other.
                            earLimitation.isother = "no";

                            if (left.IsChecked)
                            {
                                earLimitation.leftEar = "Yes";
                            }
                            else
                            {
                                earLimitation.leftEar = "No";
                            }
                            ear_Limits_List.Add(earLimitation);
                            
                        }
                        if (checkBDeaf.IsChecked)
                        {
                            CheckBox right = (CheckBox)stackDeafSub.Children[0];
                            CheckBox left = (CheckBox)stackDeafSub.Children[2];
                            EarLimitations earLimitation = new EarLimitations();
                            earLimitation.limitationName = "Deaf";
                            if (right.IsChecked)
                            {
                                earLimitation.rightEar = "Yes";
                            }
                            else
                            {
                                earLimitation.rightEar = "No";
                            }
                            if (left.IsChecked)
                            {
                                earLimitation.leftEar = "Yes";
                            }
                            else
                            {
                                earLimitation.leftEar = "No";
                            }
                            earLimitation.isother = "no"; 
                            ear_Limits_List.Add(earLimitation);
                        }
                        if (checkBAids.IsChecked)
                        {
                            CheckBox right = (CheckBox)stackAidsSub.Children[0];
                            CheckBox left = (CheckBox)stackAidsSub.Children[2];
                            EarLimitations earLimitation = new EarLimitations();
                            earLimitation.limitationName = "Wears Hearing Aids";
                            if (right.IsChecked)
                            {
                                earLimitation.rightEar = "Yes";
                            }
                            else
                            {
                                earLimitation.rightEar = "No";
                            }
                            if (left.IsChecked)
                            {
                                earLimitation.leftEar = "Yes";
                            }
                            else
                            {
                                earLimitation.leftEar = "No";
                            }
                            earLimitation.isother = "no"; 
                            ear_Limits_List.Add(earLimitation);
                        }
                        if (checkBPain.IsChecked)
                        {
                            CheckBox right = (CheckBox)stackPainSub.Children[0];
                            CheckBox left = (CheckBox)stackPainSub.Children[2];
                            EarLimitations earLimitation = new EarLimitations();
                            earLimitation.limitationName = "Pain";
                            if (right.IsChecked)
                            {
                                earLimitation.rightEar = "Yes";
                            }
                            else
                            {
                                earLimitation.rightEar = "No";
                            }
                            if (left.IsChecked)
                            {
                                earLimitation.leftEar = "Yes";
                            }
                            else
                            {
                                earLimitation.leftEar = "No";
                            }
                            earLimitation.isother = "no"; 
                            ear_Limits_List.Add(earLimitation);
                        }
                        if (checkBRinging.IsChecked)
                        {
                            CheckBox right = (CheckBox)stackRingSub.Children[0];
                            CheckBox left = (CheckBox)stackRingSub.Children[2];
                            EarLimitations earLimitation = new EarLimitations();
                            earLimitation.limitationName = "Ringing";
                            if (right.IsChecked)
                            {
                                earLimitation.rightEar = "Yes";
                            }
                            else
                            {
                                earLimitation.rightEar = "No";
                            }
                            if (left.IsChecked)
                            {
                                earLimitation.leftEar = "Yes";
                            }
                            else
                            {
                                earLimitation.leftEar = "No";
                            }
                            earLimitation.isother = "no"; 
                            ear_Limits_List.Add(earLimitation);
                        }
                        if (checkBEarache.IsChecked)
                        {
                            CheckBox right = (CheckBox)stackEracheSub.Children[0];
                            CheckBox left = (CheckBox)stackEracheSub.Children[2];
                            EarLimitations earLimitation = new EarLimitations();
                            earLimitation.limitationName = "Earache";
                            if (right.IsChecked)
                            {
                                earLimitation.rightEar = "Yes";
                            }
                            else
                            {
                                earLimitation.rightEar = "No";
                            }
                            if (left.IsChecked)
                            {
                                earLimitation.leftEar = "Yes";
                            }
                            else
                            {
                                earLimitation.leftEar = "No";
                            }
                            earLimitation.isother = "no"; 
                            ear_Limits_List.Add(earLimitation);
                        }

                        // "Yes" is sent even when no box was ticked; the list is then empty rather
                        // than null.
                        earData.isCorrespondingLimitation = "Yes";
                        earData.earLimitationList = ear_Limits_List.ToArray();
                    }
                    else
                    {
                        // A ticked no-problems box sends "No" with no list, whatever the
                        // per-limitation boxes still hold.
                        earData.isCorrespondingLimitation = "No";
                        earData.earLimitationList = null;
                    }
                }
                else
                {
                    earData.earLimitationList = null;
                    earData.isCorrespondingLimitation = "No";
                }

                // GetSelectedValue returns the chosen option's text. When nothing is chosen the
                // field is not assigned, so the model's own default is sent.
                string hLossLevel = await radioBtn.GetSelectedValue(lossLayout);
                if (!string.IsNullOrWhiteSpace(hLossLevel))
                {
                    earData.levelOfHearingLoss = hLossLevel;
                }

                string assistLevel = await radioBtn.GetSelectedValue(assistLayout);
                if (!string.IsNullOrWhiteSpace(assistLevel))
                {
                    earData.assstLevelForHearing = assistLevel;
                }

                // Any exception while reading the editor leaves notes empty instead of ending the
                // save.
                try
                {
                    if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                    {
                        entData.notes = otherNotes.Text;
                    }

                    else
                    {
                        entData.notes = string.Empty;
                    }
                }
                catch (Exception exc)
                {
                    entData.notes = "";
                }

                try
                {
                    // A ticked no-diagnosis box sends "No" with both diagnoses null. Otherwise
                    // "Yes" is sent with each picker's item text, or null for a picker with no
                    // usable selection. An exception clears both diagnoses and lets the rest of
                    // the save go on.
                    List<string> noDx = await checkbox.GetSelectedValue(noDxLayout);
                    if (noDx.Count > 0)
                    {
                        earData.isCorrespondingDXforHearing = "No";
                        earData.firstCorrespondingDiagnosis = null;
                        earData.secondCorrespondingDiagnosis = null;
                    }
                    else
                    {
                        earData.isCorrespondingDXforHearing = "Yes";
                        if (dxPicker1.SelectedItem != null && !string.IsNullOrWhiteSpace(dxPicker1.SelectedItem.ToString()))
                        {
                            earData.firstCorrespondingDiagnosis = dxPicker1.SelectedItem.ToString();
                        }
                        else
                        {
                            earData.firstCorrespondingDiagnosis = null;
                        }

                        if (dxPicker2.SelectedItem != null && !string.IsNullOrWhiteSpace(dxPicker2.SelectedItem.ToString()))
                        {
                            earData.secondCorrespondingDiagnosis = dxPicker2.SelectedItem.ToString();
                        }
                        else
                        {
                            earData.secondCorrespondingDiagnosis = null;
                        }
                    }

                }
                catch (Exception exc)
                {
                    earData.firstCorrespondingDiagnosis = null;
                    earData.secondCorrespondingDiagnosis = null;
                }

                try
                {
                    // Same rule as diagnoses, except that a selected surgery item is taken without
                    // a blank-text check.
                    List<string> noSurgery = await checkbox.GetSelectedValue(noSurgeryLayout);
                    if (noSurgery.Count > 0)
                    {
                        earData.isCorrespondingSurgery = "No";
                        earData.firstCorrespondingSurgery = null;
                        earData.secondCorrespondingSurgery = null;
                    }
                    else
                    {
                        earData.isCorrespondingSurgery = "Yes";

                        if(surgeryPicker1.SelectedItem!=null)
                        {
                        earData.firstCorrespondingSurgery = surgeryPicker1.SelectedItem.ToString();
                        }
                        else
                        {
                            earData.firstCorrespondingSurgery = null; 
                        }

                        if (surgeryPicker2.SelectedItem != null)
                        {
                            earData.secondCorrespondingSurgery = surgeryPicker2.SelectedItem.ToString();
                        }
                        else
                        {
                           earData.secondCorrespondingSurgery = null;
                        }
                    }

                }
                catch (Exception exc)
                {
                    earData.firstCorrespondingSurgery = null;
                    earData.secondCorrespondingSurgery = null;
                }

                // The nose/throat list is built only when the no-problems box is unticked. If that
                // leaves no ticked limitation, neither isCorrespondingLimitation nor
                // noseLimitationList is assigned on the model.
                List<string> noLimitationNoseSelected = await checkbox.GetSelectedValue(noNoseLimits);

                if(noLimitationNoseSelected.Count==0)
                {
                    List<string> noseTLimitation = await checkbox.GetSelectedValue(noseLimitationsLayout);
                    // Text from the nose group's free-text Entry; it is used only for the Other
                    // entry.
                    string othersNoseLimitation = await checkbox.GetOtherLimitations(noseLimitationsLayout);

                    if(noseTLimitation.Count>0)
                    {
                        List<NoseLimitations> noseLimitations = new List<NoseLimitations>();
                        for (int i = 0; i < noseTLimitation.Count; i++)
                        {
                            // Example: ticked Congestion and Other with the text "Dry mouth" gives
                            // [{isOther "no", Congestion}, {isOther "yes", Dry mouth}]. Other with
                            // blank text is dropped entirely.
                            if (!noseTLimitation[i].Equals("Other"))
                            {
                                NoseLimitations noseLimitation = new NoseLimitations();
                                noseLimitation.isOther = "no";
                                noseLimitation.limitationName = noseTLimitation[i];
                                noseLimitations.Add(noseLimitation);
                            }
                            else
                            {
                                if(!string.IsNullOrWhiteSpace(othersNoseLimitation))
                                {
                                NoseLimitations noseLimitation = new NoseLimitations();
                                noseLimitation.isOther = "yes";
                                noseLimitation.limitationName = othersNoseLimitation;
                                noseLimitations.Add(noseLimitation);
                                }
                            }
                        }

                        // "Yes" is set even when the only tick was a blank Other, which leaves an
                        // empty list.
                        entData.isCorrespondingLimitation = "Yes";
                        entData.noseLimitationList = noseLimitations.ToArray();
                    }
                    
                }
                else
                {
                    // Only the flag is sent in this case; no nose list is assigned.
                    entData.isCorrespondingLimitation = "No";
                }

                entData.ear = earData;

                // Awaited so that the form is restored below only after the request and any
                // success alert have finished.
                await AddClientsENTData(entData);
            }
            catch (Exception exception1)
            {
                // Tracked with the phone setting as user id, together with email, stack trace and
                // message; the user sees no alert.
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception Click on Save ENT", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception ", exception1.StackTrace }, { "Exception Message ", exception1.Message } });
            }

            // The form is restored even after a failure, and the indicator is turned off.
            Content = new ScrollView() { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Serializes the model with Json.NET and posts it as UTF-8 JSON. Only the response code
        /// string "102" counts as success; it shows an alert and records the ENT tab as done. Any
        /// exception, including a non-success HTTP status, is only tracked, and the caller then
        /// restores the form.
        /// </summary>
        public async Task AddClientsENTData(Exam_ENT_Model data1)
        {
            try
            {
                // Json.NET serializes the model's public properties, so the model's property names
                // become the JSON keys the service receives.
                var JsonStr = JsonConvert.SerializeObject(data1);

                using (HttpClient client = new HttpClient())
                {

                    String contentType = "application/json";

                    var StrContent = new StringContent(JsonStr, Encoding.UTF8, contentType);

                    // A new HttpClient is created and disposed for each save, and the JSON is
                    // posted to the service's add operation.
                    HttpResponseMessage response = await client.PostAsync("https://api.clinicapp.example/WebServices-0.0.1-SNAPSHOT/api/HeadSkinWS/addCareClientNoseThroatInformation", StrContent);

                    // Throws for any non-2xx status. That skips the alert, the tab bookkeeping and
                    // the form restore inside this try and lands in the outer catch.
                    response.EnsureSuccessStatusCode();
                    var result = await response.Content.ReadAsStringAsync();
                    var deserializedResponse = JsonConvert.DeserializeObject<JsonGetResponse>(result);
                    // If the body carries no ResponseCode, status is null and the Equals call
                    // below throws into the outer catch.
                    string status = deserializedResponse.ResponseCode;

                    Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS HeadSkinWS/addCareClientNoseThroatInformation", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Code ", deserializedResponse.ResponseCode }, { "Response Message ", deserializedResponse.responseMessages } });

                    if (status.Equals("102"))
                    {
                        // The alert is shown before the tab bookkeeping, so a failure there still
                        // leaves the user told that the data was saved.
                        await DisplayAlert("Message", "Data saved successfully","Ok");

                        try
                        {
                            // Shared static count of completed exam tabs. Every successful save
                            // adds one, so saving this page twice counts it twice.
                            RecurringAssessment_Home.ExamTabCount++;
                            CheckTabsModel checkList = new CheckTabsModel();
                            AddCheckTabs addCheckTabs = new AddCheckTabs();
                            // clientIndex also selects the appointment id from the parallel array.
                            addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            addCheckTabs.isTabChecked = true;
                            addCheckTabs.examTabCount = RecurringAssessment_Home.ExamTabCount;

                            addCheckTabs.tabName = "ENT";
                            checkList.DataList.Add(addCheckTabs);
                            // Appended to the shared static tab list; each successful save appends
                            // another entry.
                            AssessmentsView.AllTabsList.Add(addCheckTabs);

                            // The stored row carries the whole shared list, so the database
                            // receives every tab recorded so far and not only ENT.
                            CheckedTabs_Table checkedTabs = new CheckedTabs_Table
                            {
                                TabName = "ENT",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList,
                            };
                            // Failures in this bookkeeping are swallowed, after the success alert
                            // has already been shown.
                            await dBConnection.AddCheckedTabs(checkedTabs);
                        }
                        catch(Exception) { }
                    }
                }
                // The form is restored here on the success path; Addbtn_Clicked restores it once
                // more after this returns.
                Content = new ScrollView() { Content = root };
                indicator.IsRunning = false;
                indicator.IsVisible = false;
            }
            catch(Exception ee)
            {
                // Tracked with the same fields as the caller's catch, under this operation's name.
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS HeadSkinWS/addCareClientNoseThroatInformation", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception ", ee.StackTrace }, { "Exception Message ", ee.Message } });

            }
        }


        /// <summary>
        /// Loads saved answers, then builds the whole form. It posts the client and nurse ids and,
        /// for response code "102", walks every returned record, copying its values into page
        /// fields. Later records overwrite single values, while the nose names accumulate. Whether
        /// or not the request succeeds, the form is then built from those fields into root row by
        /// row and replaces the indicator, so a failed load shows an empty form.
        /// </summary>
        public async Task GetClientsENTInfo()
        {
            // The indicator replaces the page content until the build at the end puts a new
            // ScrollView in place.
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;

            try
            {
                // The request body is a JSON object holding only careClientUuid and nurseUuid.
                JObject data = new JObject();
                data.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                data.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());

                string contentType = "application/json";

                using (HttpClient client = new HttpClient())
                {

                    HttpResponseMessage response = await client.PostAsync("https://api.clinicapp.example/WebServices-0.0.1-SNAPSHOT/api/HeadSkinWS/getCareClientNoseThroatInformation", new StringContent(data.ToString(), System.Text.Encoding.UTF8, contentType));
                    response.EnsureSuccessStatusCode();
                    var result = await response.Content.ReadAsStringAsync();
                    var deserializedResponse = JsonConvert.DeserializeObject<JsonGetResponse>(result);
                    string status = deserializedResponse.ResponseCode;

                    Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS HeadSkinWS/getCareClientNoseThroatInformation", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Code ", deserializedResponse.ResponseCode }, { "Response Message ", deserializedResponse.responseMessages } });

                    // Any other code leaves every field at its default, which then builds an empty
                    // form.
                    if (status == "102")
                    {
                        // A null list here throws into the outer catch, which skips the remaining
                        // records; the build below still runs.
                        foreach (Exam_ENT_Model dict in deserializedResponse.list)
                        {
                            // Each record has its own try, so a throw inside one record skips only
                            // the rest of that record. Values copied before the throw are kept.
                            try
                            {
                                // A blank flag leaves noLimitationNose as it was, which may be the
                                // value from an earlier record.
                                if(!string.IsNullOrWhiteSpace(dict.isCorrespondingLimitation))
                                {
                                    if(dict.isCorrespondingLimitation.Equals("No"))
                                    {
                                        noLimitationNose = true;
                                    }
                                    else
                                    {
                                        noLimitationNose = false;
                                    }
                                }

                                    // A null list leaves the checked nose names unchanged.
                                    if (dict.noseLimitationList != null)
                                    {
                                        foreach (NoseLimitations limitations in dict.noseLimitationList)
                                        {
                                        // Any non-null isOther marks the entry as Other: "Other"
                                        // goes into the checked list and the entry's name becomes
                                        // the free-text value.
                                        if (limitations.isOther != null)
                                        {
                                            noseTCheckedList.Add("Other");
                                            otherNoseLimitText = limitations.limitationName;
                                        }
                                        else
                                        {
                                            noseTCheckedList.Add(limitations.limitationName);
                                        }
                                        }
                                    }

                                // Without an ear section, only the notes are taken from this
                                // record.
                                if (dict.ear != null)
                                {
                                    EarData earData = dict.ear;

                                    if (earData.earLimitationList != null)
                                    {
                                        foreach(EarLimitations limitations in earData.earLimitationList)
                                        {

                                            // Names are matched exactly and case-sensitively. The
                                            // six per-ear names set a flag plus left and right
                                            // flags; Tinnitus and Vertigo set only their flag.
                                            if(!string.IsNullOrWhiteSpace(limitations.limitationName))
                                            {
                                                
                                                if (limitations.limitationName.Equals("Hard of Hearing"))
                                                {
                                                    IsHear = true;
                                                    // leftEar and rightEar must be non-null here. A null
                                                    // one throws, and the record's catch skips the rest
                                                    // of that record.
                                                    if(limitations.leftEar.Equals("Yes"))
                                                    {
                                                        IsHearLeft = true;
                                                    }
                                                    else
                                                    {
                                                        IsHearLeft = false;
                                                    }
                                                    if (limitations.rightEar.Equals("Yes"))
                                                    {
                                                    IsHearRight = true;
                                                    }
                                                    else
                                                    {
                                                        IsHearRight = false;
                                                    }
                                                }
                                                else if (limitations.limitationName.Equals("Deaf"))
                                                {
                                                    IsDeaf = true;
                                                    if (limitations.leftEar.Equals("Yes"))
                                                    {
                                                        IsDeafLeft = true;
                                                    }
                                                    else
                                                    {
                                                        IsDeafLeft = false;
                                                    }
                                                    if (limitations.rightEar.Equals("Yes"))
                                                    {
                                                        IsDeafRight = true;
                                                    }
                                                    else
                                                    {
                                                        IsDeafRight = false;
                                                    }
                                                }
                                                else if (limitations.limitationName.Equals("Wears Hearing Aids"))
                                                {
                                                    IsAids = true;
                                                    if (limitations.leftEar.Equals("Yes"))
                                                    {
                                                        IsAidsLeft = true;
                                                    }
                                                    else
                                                    {
                                                        IsAidsLeft = false;
                                                    }
                                                    if (limitations.rightEar.Equals("Yes"))
                                                    {
                                                        IsAidsRight = true;
                                                    }
                                                    else
                                                    {
                                                        IsAidsRight = false;
                                                    }
                                                }
                                                else if (limitations.limitationName.Equals("Pain"))
                                                {
                                                    IsPain = true;
                                                    if (limitations.leftEar.Equals("Yes"))
                                                    {
                                                        IsPainLeft = true;
                                                    }
                                                    else
                                                    {
                                                        IsPainLeft = false;
                                                    }
                                                    if (limitations.rightEar.Equals("Yes"))
                                                    {
                                                        IsPainRight = true;
                                                    }
                                                    else
                                                    {
                                                        IsPainRight = false;
                                                    }
                                                }
                                                else if (limitations.limitationName.Equals("Ringing"))
                                                {
                                                    IsRinging = true;
                                                    if (limitations.leftEar.Equals("Yes"))
                                                    {
                                                        IsRingLeft = true;
                                                    }
                                                    else
                                                    {
                                                        IsRingLeft = false;
                                                    }
                                                    if (limitations.rightEar.Equals("Yes"))
                                                    {
                                                        IsRingRight = true;
                                                    }
                                                    else
                                                    {
                                                        IsRingRight = false;
                                                    }
                                                }
                                                else if (limitations.limitationName.Equals("Earache"))
                                                {
                                                    IsErache = true;
                                                    if (limitations.leftEar.Equals("Yes"))
                                                    {
                                                        IsEracheLeft = true;
                                                    }
                                                    else
                                                    {
                                                        IsEracheLeft = false;
                                                    }
                                                    if (limitations.rightEar.Equals("Yes"))
                                                    {
                                                        IsEracheRight = true;
                                                    }
                                                    else
                                                    {
                                                        IsEracheRight = false;
                                                    }
                                                }
                                                else if (limitations.limitationName.Equals("Tinnitus"))
                                                {
                                                   IsTinnitus = true;
                                                }
                                            else if (limitations.limitationName.Equals("Vertigo"))
                                            { 
                                                IsVertigo = true;
                                            }

                                            else if (limitations.isother.Equals("yes"))
                                                {
                                                    

                                                    // Reached only when the name matches none of the
                                                    // fixed names and isother is exactly "yes". A null
                                                    // isother throws before this point into the record's
                                                    // catch.
                                                    IsOther = true;

                                                    if(!string.IsNullOrWhiteSpace(limitations.limitationName))
                                                    {
                                                        otherEarLimitText = limitations.limitationName;
                                                        // The record's own entry is renamed, so
                                                        // earLimitsList below holds "Other" for it, while
                                                        // the typed text is kept in otherEarLimitText.
                                                        limitations.limitationName = "Other";
                                                    }
                                                }
                                            }
                                        }
                                }

                                    // A blank flag leaves noLimitationEars unchanged.
                                    if(!string.IsNullOrWhiteSpace(dict.ear.isCorrespondingLimitation))
                                    {
                                        if (dict.ear.isCorrespondingLimitation.Equals("No"))
                                        {
                                            noLimitationEars = true;
                                        }
                                    else
                                        {
                                        noLimitationEars = false;
                                        }
                                    }


                                    earLimitsList = earData.earLimitationList;


                                    // Each text is copied only when non-blank, so a blank value in
                                    // a later record keeps an earlier record's value.
                                    if (!string.IsNullOrWhiteSpace(earData.levelOfHearingLoss))
                                    {
                                        levelHearingLossText = earData.levelOfHearingLoss;
                                    }

                                    // Notes are also read after the ear block, so they are copied
                                    // even for records without an ear section.
                                    if (!string.IsNullOrWhiteSpace(dict.notes))
                                    {
                                        otherNotesText = dict.notes;
                                    }

                                    if (!string.IsNullOrWhiteSpace(earData.assstLevelForHearing))
                                    {
                                        assistHearingText = earData.assstLevelForHearing;
                                    }

                                    if (!string.IsNullOrWhiteSpace(earData.firstCorrespondingDiagnosis))
                                    {
                                        firstDXText = earData.firstCorrespondingDiagnosis;
                                    }

                                    if (!string.IsNullOrWhiteSpace(earData.secondCorrespondingDiagnosis))
                                    {
                                        twoDxText = earData.secondCorrespondingDiagnosis;
                                    }

                                    if (!string.IsNullOrWhiteSpace(earData.firstCorrespondingSurgery))
                                    {
                                        firstSurgeryText = earData.firstCorrespondingSurgery;
                                    }

                                    if (!string.IsNullOrWhiteSpace(earData.secondCorrespondingSurgery))
                                    {
                                        twoSurgeryText = earData.secondCorrespondingSurgery;
                                    }

                                    // Only an exact "Yes" keeps isDx true. Any other non-blank
                                    // value ticks the no-diagnosis box and hides the pickers
                                    // during the build.
                                    if (!string.IsNullOrWhiteSpace(earData.isCorrespondingDXforHearing))
                                    {
                                        if (earData.isCorrespondingDXforHearing.Equals("Yes"))
                                        {
                                            isDx = true;
                                        }
                                        else
                                        {
                                            isDx = false;
                                        }
                                    }

                                    

                                    // Same rule for surgery: any non-blank value other than "Yes"
                                    // ticks the no-surgery box at build time.
                                    if (!string.IsNullOrWhiteSpace(earData.isCorrespondingSurgery))
                                    {
                                        if (earData.isCorrespondingSurgery.Equals("Yes"))
                                        {
                                            isSurgery = true;
                                        }
                                        else
                                        {
                                            isSurgery = false;
                                        }
                                    }
                            }

                            // Notes are read even for a record with no ear section.
                            if (!string.IsNullOrWhiteSpace(dict.notes))
                                {
                                    otherNotesText = dict.notes;
                                }
                            }
                            catch (Exception exception)
                            {



                            }

                        }
                    }
                }
            }
            catch(Exception ee)
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS HeadSkinWS/getCareClientNoseThroatInformation", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception ", ee.StackTrace }, { "Exception Message ", ee.Message } });

            }

            // Runs again now that the saved selections are loaded, so they reach the pickers.
            await SetPickersData();

            //Earsheading
            var headeingEars = addElements.addLabels("Ears", "#000000", 10);
            // Headings enlarge addLabels' default font size by 3 and use bold.
            headeingEars.FontSize = headeingEars.FontSize + 3;
            headeingEars.HorizontalOptions = LayoutOptions.Center;
            headeingEars.Margin = new Thickness(0, 20, 0, 0);
            headeingEars.FontAttributes = FontAttributes.Bold;
            // Each child gets its own star row and is placed at index; index then moves on so that
            // the next child goes below it.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(headeingEars, 0, index);
            index++;

            //Limitations label

            var limitationLabel = addElements.addLabels("Limitations", "#000000", 10);
            limitationLabel.FontSize = limitationLabel.FontSize + 3;
            limitationLabel.FontAttributes = FontAttributes.Bold;

            var noHeaingProbs = new List<string>();
            noHeaingProbs.Add("No Medical Hearing Problems");

            // This local shadows the field of the same name; from here on the builder uses the
            // local.
            var earCheckedList = new List<string>();
            // The no-problems box starts ticked from the loaded flag.
            if(noLimitationEars)
            {
                earCheckedList.Add("No Medical Hearing Problems");
            }
            // Its id "noEarProblems" is one of the ClassId values that CheckBoxclicked_Tapped
            // branches on.
            noEarLimitations = checkbox.createCheckboxGroupLimitationThree(noHeaingProbs, earCheckedList, new Entry(), checkBoxclicked, "noEarProblems");

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(limitationLabel, 0, index);
            index++;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // noEarLimitations must be the root child right before earLimitationLayout, because
            // ticking it hides the next root child.
            root.Children.Add(noEarLimitations, 0, index);
            index++;

            list = new List<string>();
            list.Add("Hard of Hearing");
            list.Add("Deaf");
            list.Add("Wears Hearing Aids");
            list.Add("Pain");
            list.Add("Ringing");
            list.Add("Earache");
            list.Add("Bleeding Gums");

            // Vertical stack in which each main row is followed by its hidden per-ear row. The ear
            // no-problems tap hides this whole stack.
            earLimitationLayout = new StackLayout { Spacing = 0 , Orientation=StackOrientation.Vertical};

            // Checkbox for Hearing
            StackLayout CheckLayoutHear = new StackLayout { Orientation = StackOrientation.Horizontal };
            // IsChecked is set in the initializer before CheckedChanged is attached, so building
            // the row does not run the handler.
            checkBHearing = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, IsChecked = IsHear };
            checkBHearing.CheckedChanged += CheckBHearing_CheckedChanged;
            CheckLayoutHear.Children.Add(checkBHearing);
            Label lblHear = new Label { Text = "Hard of Hearing", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            CheckLayoutHear.Children.Add(lblHear);

            earLimitationLayout.Children.Add(CheckLayoutHear);
            //Checkbox for Hearing

            stackHearingSub = new StackLayout { IsVisible = false, Orientation = StackOrientation.Horizontal, Margin = new Thickness(5, 0, 0, 0) };

            //Hearing right
            CheckBox checkBHearingRight = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, StyleId = "HardHearing", IsChecked = IsHearRight };
            // Child 0 of the sub row is the right-ear box; save reads this position.
            stackHearingSub.Children.Add(checkBHearingRight);
            // Sub boxes share the main handler. Their label reads "Right Ear" or "Left Ear", which
            // matches no branch, so ticking them changes only their own state.
            checkBHearingRight.CheckedChanged += CheckBHearing_CheckedChanged;

            Label lblHearingR = new Label { Text = "Right Ear", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            stackHearingSub.Children.Add(lblHearingR);

            //Hearing Left

            CheckBox checkBHearingLeft = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, StyleId = "HardHearing", IsChecked = IsHearLeft };
            // Child 2 of the sub row is the left-ear box.
            stackHearingSub.Children.Add(checkBHearingLeft);
            checkBHearingLeft.CheckedChanged += CheckBHearing_CheckedChanged;

            Label lblHearingL = new Label { Text = "Left Ear", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            stackHearingSub.Children.Add(lblHearingL);


            // The sub row opens from the per-ear flags, not from IsHear. A loaded Hard of Hearing
            // with both ears "No" therefore shows a ticked main box with its ear row hidden.
            if(IsHearLeft||IsHearRight)
            {
                stackHearingSub.IsVisible = true;
            }
            else
            {
                stackHearingSub.IsVisible = false;
            }

            earLimitationLayout.Children.Add(stackHearingSub);
            // Deaf, Wears Hearing Aids, Pain, Ringing and Earache repeat the hearing pattern: a
            // main row, then a sub row with the right box at child 0 and the left box at child 2,
            // opened only from the loaded per-ear flags.
            StackLayout CheckLayoutDeaf = new StackLayout { Orientation = StackOrientation.Horizontal };
            checkBDeaf = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, IsChecked = IsDeaf };
            checkBDeaf.CheckedChanged += CheckBHearing_CheckedChanged;
            CheckLayoutDeaf.Children.Add(checkBDeaf);
            Label lblDeaf = new Label { Text = "Deaf", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            CheckLayoutDeaf.Children.Add(lblDeaf);

            earLimitationLayout.Children.Add(CheckLayoutDeaf);

            //deafmore layout
            stackDeafSub = new StackLayout { IsVisible = false, Orientation = StackOrientation.Horizontal, Margin = new Thickness(5, 0, 0, 0) };

            //Deaf Right

            CheckBox checkBDeafRight = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, StyleId = "_Deaf", IsChecked = IsDeafRight };
            checkBDeafRight.CheckedChanged += CheckBHearing_CheckedChanged;
            stackDeafSub.Children.Add(checkBDeafRight);
            Label lblDeafR = new Label { Text = "Right Ear", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            stackDeafSub.Children.Add(lblDeafR);


            //Deaf left
            CheckBox checkBDeafLeft = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, StyleId = "_Deaf", IsChecked = IsDeafLeft };
            checkBDeafLeft.CheckedChanged += CheckBHearing_CheckedChanged;
            stackDeafSub.Children.Add(checkBDeafLeft);
            Label lblDeafL = new Label { Text = "Left Ear", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            stackDeafSub.Children.Add(lblDeafL);
            if (IsDeafLeft || IsDeafRight)
            {
                stackDeafSub.IsVisible = true;
            }
            else
            {
                stackDeafSub.IsVisible = false;
            }


            earLimitationLayout.Children.Add(stackDeafSub);

            //end
            StackLayout CheckLayoutAids = new StackLayout { Orientation = StackOrientation.Horizontal };
            checkBAids = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, IsChecked = IsAids };
            checkBAids.CheckedChanged += CheckBHearing_CheckedChanged;
            CheckLayoutAids.Children.Add(checkBAids);
            Label lblAids = new Label { Text = "Wears Hearing Aids", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            CheckLayoutAids.Children.Add(lblAids);

            earLimitationLayout.Children.Add(CheckLayoutAids);
            // Aids
            stackAidsSub = new StackLayout { IsVisible = false, Orientation = StackOrientation.Horizontal, Margin = new Thickness(5, 0, 0, 0) };


            //Aids right
            CheckBox checkBAidsRight = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, StyleId = "WAids", IsChecked = IsAidsRight };
            checkBAidsRight.CheckedChanged += CheckBHearing_CheckedChanged;

            //Layout for items under Wears hearing Aids
            stackAidsSub.Children.Add(checkBAidsRight);
            Label lblWAidsR = new Label { Text = "Right Ear", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            stackAidsSub.Children.Add(lblWAidsR);

            //Aids left
            CheckBox checkBAidsLeft = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, StyleId = "WAids", IsChecked = IsAidsLeft };
            checkBAidsLeft.CheckedChanged += CheckBHearing_CheckedChanged;

            //Layout for items under Wears hearing Aids
            stackAidsSub.Children.Add(checkBAidsLeft);
            Label lblWAidsL = new Label { Text = "Left Ear", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            stackAidsSub.Children.Add(lblWAidsL);

            if (IsAidsLeft || IsAidsRight)
            {
                stackAidsSub.IsVisible = true;
            }
            else
            {
                stackAidsSub.IsVisible = false;
            }


            //Aids  ends

            earLimitationLayout.Children.Add(stackAidsSub);
            StackLayout CheckLayoutWAids = new StackLayout { Orientation = StackOrientation.Horizontal };
            checkBPain = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, IsChecked = IsPain };
            checkBPain.CheckedChanged += CheckBHearing_CheckedChanged;
            CheckLayoutWAids.Children.Add(checkBPain);
            Label lblWAid = new Label { Text = "Pain", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            CheckLayoutWAids.Children.Add(lblWAid);
            earLimitationLayout.Children.Add(CheckLayoutWAids);



            //Pain holder
            stackPainSub = new StackLayout { IsVisible = false, Orientation = StackOrientation.Horizontal, Margin = new Thickness(5, 0, 0, 0) };

            //Pain right

            CheckBox checkBPainRight = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, StyleId = "_Pain", IsChecked = IsPainRight };
            checkBPainRight.CheckedChanged += CheckBHearing_CheckedChanged;

            //pain right options
            stackPainSub.Children.Add(checkBPainRight);
            Label lblPainR = new Label { Text = "Right Ear", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            stackPainSub.Children.Add(lblPainR);

            //Pain left

            CheckBox checkBPainLeft = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, StyleId = "_Pain", IsChecked = IsPainLeft };
            checkBPainLeft.CheckedChanged += CheckBHearing_CheckedChanged;

            //pain left options
            stackPainSub.Children.Add(checkBPainLeft);
            Label lblPainL = new Label { Text = "Left Ear", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            stackPainSub.Children.Add(lblPainL);

            if (IsPainLeft || IsPainRight)
            {
                stackPainSub.IsVisible = true;
            }
            else
            {
                stackPainSub.IsVisible = false;
            }


            //Pain ends
            earLimitationLayout.Children.Add(stackPainSub);

            //Ringing
            StackLayout CheckLayoutRinging = new StackLayout { Orientation = StackOrientation.Horizontal };
            checkBRinging = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, IsChecked = IsRinging };
            checkBRinging.CheckedChanged += CheckBHearing_CheckedChanged;
            CheckLayoutRinging.Children.Add(checkBRinging);
            Label lblRinging = new Label { Text = "Ringing", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            CheckLayoutRinging.Children.Add(lblRinging);
            earLimitationLayout.Children.Add(CheckLayoutRinging);
            //Ringing Holder
            stackRingSub = new StackLayout { IsVisible = false, Orientation = StackOrientation.Horizontal, Margin = new Thickness(5, 0, 0, 0) };

            //Ringing right ear
            CheckBox checkBRingingRight = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, StyleId = "Ring", IsChecked = IsRingRight };
            checkBRingingRight.CheckedChanged += CheckBHearing_CheckedChanged;
            stackRingSub.Children.Add(checkBRingingRight);
            Label lblRingingR = new Label { Text = "Right Ear", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            stackRingSub.Children.Add(lblRingingR);

            //Ringing left ear
            CheckBox checkBRingingLeft = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, StyleId = "Ring", IsChecked = IsRingLeft };
            checkBRingingLeft.CheckedChanged += CheckBHearing_CheckedChanged;
            stackRingSub.Children.Add(checkBRingingLeft);
            Label lblRingingL = new Label { Text = "Left Ear", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            stackRingSub.Children.Add(lblRingingL);

            if (IsRingLeft || IsRingRight)
            {
                stackRingSub.IsVisible = true;
            }
            else
            {
                stackRingSub.IsVisible = false;
            }

            //Ringing ends
            earLimitationLayout.Children.Add(stackRingSub);


            //Earache
            StackLayout CheckLayoutEarache = new StackLayout { Orientation = StackOrientation.Horizontal };
            checkBEarache = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, IsChecked = IsErache };
            checkBEarache.CheckedChanged += CheckBHearing_CheckedChanged;
            CheckLayoutEarache.Children.Add(checkBEarache);
            Label lblEarache = new Label { Text = "Earache", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            CheckLayoutEarache.Children.Add(lblEarache);
            earLimitationLayout.Children.Add(CheckLayoutEarache);


            //Earache holder
            stackEracheSub = new StackLayout { IsVisible = false, Orientation = StackOrientation.Horizontal, Margin = new Thickness(5, 0, 0, 0) };

            //Right option with Earache
            CheckBox checkBEaracheRight = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, StyleId = "Earache", IsChecked = IsEracheRight };
            checkBEaracheRight.CheckedChanged += CheckBHearing_CheckedChanged;
            stackEracheSub.Children.Add(checkBEaracheRight);
            Label lblEracheR = new Label { Text = "Right Ear", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            stackEracheSub.Children.Add(lblEracheR);



            //Left option with Earache
            CheckBox checkBEaracheLeft = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, StyleId = "Earache", IsChecked = IsEracheLeft };
            checkBEaracheLeft.CheckedChanged += CheckBHearing_CheckedChanged;
            stackEracheSub.Children.Add(checkBEaracheLeft);
            Label lblEarcheL = new Label { Text = "Left Ear", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            stackEracheSub.Children.Add(lblEarcheL);
            if (IsEracheLeft || IsEracheRight)
            {
                stackEracheSub.IsVisible = true;
            }
            else
            {
                stackEracheSub.IsVisible = false;
            }

            //Earache Ends
            earLimitationLayout.Children.Add(stackEracheSub);
          
            // The local checked list is cleared before its reuse by the later sections.
            earCheckedList.Clear();
            list.Clear();
            list.Add("Tinnitus");
            list.Add("Vertigo");
            list.Add("Other");

            // Tinnitus, Vertigo and Other have no sub row. Their boxes are locals, so the handler
            // mirrors them into IsTinnitus, IsVertigo and IsOther, which save reads.
            StackLayout CheckLayoutTinitus = new StackLayout { Orientation = StackOrientation.Horizontal };
            CheckBox checkBTinnitus = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, IsChecked = IsTinnitus };
            checkBTinnitus.CheckedChanged += CheckBHearing_CheckedChanged;
            CheckLayoutTinitus.Children.Add(checkBTinnitus);
            Label lblTinnitus = new Label { Text = "Tinnitus", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            CheckLayoutTinitus.Children.Add(lblTinnitus);
            earLimitationLayout.Children.Add(CheckLayoutTinitus);

            StackLayout CheckLayoutVertigo = new StackLayout { Orientation = StackOrientation.Horizontal };
            CheckBox checkBVertigo = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, IsChecked = IsVertigo };
            checkBVertigo.CheckedChanged += CheckBHearing_CheckedChanged;
            CheckLayoutVertigo.Children.Add(checkBVertigo);
            Label lblVertigo = new Label { Text = "Vertigo", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            CheckLayoutVertigo.Children.Add(lblVertigo);
            earLimitationLayout.Children.Add(CheckLayoutVertigo);

            StackLayout CheckLayoutOther = new StackLayout { Orientation = StackOrientation.Horizontal };
            CheckBox checkBOther = new CheckBox { HeightRequest = 30, WidthRequest = 30, Visual = VisualMarker.Material, IsChecked = IsOther };
            checkBOther.CheckedChanged += CheckBHearing_CheckedChanged;
            CheckLayoutOther.Children.Add(checkBOther);
            Label lbloTHER = new Label { Text = "Other", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            CheckLayoutOther.Children.Add(lbloTHER);
            earLimitationLayout.Children.Add(CheckLayoutOther);

            // Hidden by default and shown only when saved Other text exists. A loaded Other with
            // no text therefore cannot occur, because the loader skipped it.
            entryOther = new Entry { Placeholder = "Enter Here", IsVisible = false };
            earLimitationLayout.Children.Add(entryOther);

            // When text exists, the entry is shown even though IsOther may be false, for example
            // if that record threw before IsOther was set.
            if(!string.IsNullOrWhiteSpace(otherEarLimitText))
            {
                entryOther.Text = otherEarLimitText;
                entryOther.IsVisible = true;
            }

            //Add elements to root layout
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // The whole ear limitations stack takes a single row of root.
            root.Children.Add(earLimitationLayout, 0, index);
            index++;


            list.Clear();
            list.Add("None");
            list.Add("Mild");
            list.Add("Moderate");
            list.Add("Severe");
            list.Add("Total");

            earCheckedList.Clear();
            // The checked list holds one value: the saved level, or an empty string when nothing
            // was saved.
            earCheckedList.Add(levelHearingLossText);
            var lbllevel = addElements.addLabels("Level of Hearing Loss", "#000000", 10);
            lbllevel.FontSize = lbllevel.FontSize + 3;
            lbllevel.FontAttributes = FontAttributes.Bold;

            // Id "hearingLoss". Its rows share tappedRadioBtn, whose handler keeps at most one
            // choice selected.
            lossLayout = radioBtn.createRadioGroup(list, earCheckedList, tappedRadioBtn, "hearingLoss");

            // Two rows are added first, then the label and the group are placed in them one after
            // the other.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lbllevel, 0, index);
            index++;

            root.Children.Add(lossLayout, 0, index);
            index++;

            list.Clear();
            list.Add("Independent");
            list.Add("Standby Assist");
            list.Add("Hands On Assist");
            list.Add("Dependent");

            var lblaccist = addElements.addLabels("Assist Level for Hearing", "#000000", 10);
            lblaccist.FontSize = lblaccist.FontSize + 3;
            lblaccist.FontAttributes = FontAttributes.Bold;

            earCheckedList.Clear();
            earCheckedList.Add(assistHearingText);
            // Same pattern as the hearing loss group, with the saved assist level as the only
            // checked value.
            assistLayout = radioBtn.createRadioGroup(list, earCheckedList, tappedRadioBtn, "assistLevel");

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lblaccist, 0, index);
            index++;

            root.Children.Add(assistLayout, 0, index);
            index++;

            list.Clear();
            list.Add("No corresponding Diagnosis for hearing");

            earCheckedList.Clear();
            // A saved answer other than "Yes" to corresponding diagnosis starts this box ticked.
            if(!isDx)
            {
                earCheckedList.Add("No corresponding Diagnosis for hearing");
            }

            // noDxLayout must sit right before diagnosisInnerLayout in root, because ticking the
            // noDX box hides the next root child.
            noDxLayout = checkbox.createCheckboxGroupLimitationThree(list, earCheckedList, new Entry(), checkBoxclicked, "noDX");

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(noDxLayout, 0, index);
            index++;



            // The pickers' container starts hidden when the no-diagnosis box starts ticked.
            var diagnosisInnerLayout = new StackLayout();
            if(!isDx)
            {
                diagnosisInnerLayout.IsVisible = false;
            }

            //DropDowns
            if ((await getClientsData.GetDiagnosisName(clientIndex)).Count <= 0)
            {
                // When the client has no diagnosis names, both the box and the pickers are hidden
                // whatever was saved. Save still reads them, so it then sends "Yes" with null
                // diagnoses unless the box was ticked.
                noDxLayout.IsVisible = false;
                diagnosisInnerLayout.IsVisible = false;
            }

            var pickerLabel1 = addElements.addLabels("1st corresponding Diagnosis for hearing", "#000000", 10);
            pickerLabel1.FontAttributes = FontAttributes.Bold;
            diagnosisInnerLayout.Children.Add(pickerLabel1);
            diagnosisInnerLayout.Children.Add(dxPicker1);

            var pickerLabel2 = addElements.addLabels("2nd corresponding Diagnosis for hearing", "#000000", 10);
            pickerLabel2.FontAttributes = FontAttributes.Bold;
            diagnosisInnerLayout.Children.Add(pickerLabel2);
            diagnosisInnerLayout.Children.Add(dxPicker2);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(diagnosisInnerLayout, 0, index);
            index++;

            //List ends


            //Surgery Picker check1
            list.Clear();
            earCheckedList.Clear();
            list.Add("No corresponding surgery");
            if(!isSurgery)
            {
                earCheckedList.Add("No corresponding surgery");
            }
            // Id "noSurgery". It must sit right before the surgery pickers' container for the
            // next-child lookup.
            noSurgeryLayout = checkbox.createCheckboxGroupLimitationThree(list, earCheckedList, new Entry(), checkBoxclicked, "noSurgery");

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(noSurgeryLayout, 0, index);
            index++;

            //DropDowns
            diagnosisInnerLayout = new StackLayout();
            // The same variable is reused for the surgery pickers' container; the diagnosis
            // container is already placed in root.
            if (!isSurgery)
            {
                diagnosisInnerLayout.IsVisible = false;
            }

            pickerLabel1 = addElements.addLabels("1st corresponding surgery", "#000000", 10);
            pickerLabel1.FontAttributes = FontAttributes.Bold;
            diagnosisInnerLayout.Children.Add(pickerLabel1);
            diagnosisInnerLayout.Children.Add(surgeryPicker1);

            pickerLabel2 = addElements.addLabels("2nd corresponding surgery", "#000000", 10);
            pickerLabel2.FontAttributes = FontAttributes.Bold;
            diagnosisInnerLayout.Children.Add(pickerLabel2);
            diagnosisInnerLayout.Children.Add(surgeryPicker2);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(diagnosisInnerLayout, 0, index);
            index++;

            // Checked after the container is placed; the hide applies to the surgery box and to
            // its container.
            if ((await getClientsData.GetSurgeriesName(clientIndex)).Count <= 0)
            {
                noSurgeryLayout.IsVisible = false;
                diagnosisInnerLayout.IsVisible = false;
            }
            //List ends

            //Nose heading
            var headerNose = addElements.addLabels("Nose/Throat", "#000000", 10);
            headerNose.FontSize = headerNose.FontSize + 3;
            headerNose.HorizontalOptions = LayoutOptions.Center;
            headerNose.Margin = new Thickness(0, 20, 0, 0);
            headerNose.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(headerNose, 0, index);
            index++;

            //Limitations label

            var limitationLabelNose = addElements.addLabels("Limitations", "#000000", 10);
            limitationLabelNose.FontSize = limitationLabelNose.FontSize + 3;
            limitationLabelNose.FontAttributes = FontAttributes.Bold;

            var noHeaingProbsNose = new List<string>();
            noHeaingProbsNose.Add("No Medical Nose or Throat Problems");

            // The list is replaced only when the saved answer was no nose or throat problems;
            // otherwise it still holds what the surgery section left in it.
            if(noLimitationNose)
            {
                earCheckedList.Clear();
                earCheckedList.Add("No Medical Nose or Throat Problems");
            }
            

            // Id "noNoseTProblem". Ticking it hides the next root child, noseLimitationsLayout,
            // and sets noLimitationNose.
            noNoseLimits = checkbox.createCheckboxGroupLimitationThree(noHeaingProbsNose, earCheckedList, new Entry(), checkBoxclicked, "noNoseTProblem");


            list = new List<string>();
            list.Add("Congestion");
            list.Add("Hoarseness");
            list.Add("Loss of Smell");
            list.Add("Sore Throat");
            list.Add("Dysphagia");
            list.Add("Sinus Problem");
            list.Add("Other");

            earCheckedList.Clear();
            // The local now refers to the loaded nose names list itself, not to a copy.
            earCheckedList = noseTCheckedList;

            // ClassId "limitations". Its Entry carries the free-text Other value that save reads
            // through GetOtherLimitations. The builder makes that Entry itself, so the loaded Other
            // text is placed in it here.
            noseLimitationsLayout = checkbox.createCheckboxGroupLimitationThree(list, earCheckedList, new Entry(), checkBoxclicked, "limitations");
            // Child 1 of the group is its Entry, the same position that CheckBoxclicked_Tapped
            // shows or hides.
            if (!string.IsNullOrWhiteSpace(otherNoseLimitText) && noseLimitationsLayout.Children.Count > 1)
            {
                Entry otherNoseEntry = (Entry)noseLimitationsLayout.Children[1];
                otherNoseEntry.Text = otherNoseLimitText;
                otherNoseEntry.IsVisible = true;
            }



            // Three rows are added, for the label, the no-problems box and the limitations group.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(limitationLabelNose, 0, index);
            index++;

            root.Children.Add(noNoseLimits, 0, index);
            index++;
            // noseLimitationsLayout must follow noNoseLimits directly for the tap handler's
            // next-child lookup.
            root.Children.Add(noseLimitationsLayout, 0, index);
            index++;

            // Initial visibility follows the loaded flag; the nose tap changes it afterwards.
            if(noLimitationNose)
            {
                noseLimitationsLayout.IsVisible = false;
            }
            else
            {
                noseLimitationsLayout.IsVisible = true;
            }



            var frameComments = new Frame { CornerRadius = 0};
            frameComments.BorderColor = Color.FromHex("#f0efed");
            // The editor starts with the loaded notes and grows with its text; save copies its
            // text into notes.
            otherNotes = new Editor { Text = otherNotesText, AutoSize = EditorAutoSizeOption.TextChanges };
            
            var lblComments = addElements.addLabels("Notes", "#000000", 10);
            lblComments.FontSize = lblComments.FontSize + 3;
            lblComments.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lblComments, 0, index);
            index++;

            frameComments.Content = otherNotes;
            
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(frameComments, 0, index);
            index++;

            //View past notes

            var lblViewNotes = addElements.addLabels("View Past Notes", "#000000", 10);
            lblViewNotes.FontSize = lblViewNotes.FontSize + 3;
            lblViewNotes.TextDecorations = TextDecorations.Underline;
            lblViewNotes.FontAttributes = FontAttributes.Italic;


            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lblViewNotes, 0, index);
            index++;

            // The recognizer is created for this label only; tapping it opens the past notes.
            TapGestureRecognizer TapGestureNotes = new TapGestureRecognizer();
            TapGestureNotes.Tapped += TapGestureNotes_Tapped;
            lblViewNotes.GestureRecognizers.Add(TapGestureNotes);
            //List ends

            Button SignupBtn = new Button { Text = "SAVE", FontAttributes = FontAttributes.Bold, TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)), BackgroundColor = Color.FromHex("#FF5A09"), Margin = new Thickness(10, 10, 10, 10), HorizontalOptions = LayoutOptions.Fill };
            // iOS gets the larger named font size.
            if (Device.RuntimePlatform == "iOS")
            {
                SignupBtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
            }
            // The save handler is attached only after every control it reads has been built.
            SignupBtn.Clicked += Addbtn_Clicked;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(SignupBtn, 0, index);
            index++;




            // Replaces the indicator with the finished form.
            Content = new ScrollView() { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;

        }

        /// <summary>
        /// Shared handler for every ear CheckBox. It reads the row's label as child 1 of the box's
        /// parent and, by its text, opens or closes that limitation's per-ear row. For Tinnitus,
        /// Vertigo and Other it updates the flag that save reads, and Other also shows or hides its
        /// entry. Unchecking hides the sub row but leaves its ear boxes as they were; save ignores
        /// them because it checks the main box first. Any exception is swallowed.
        /// </summary>
        private void CheckBHearing_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                CheckBox checkBox1 = (CheckBox)sender;
                StackLayout stackLayout = (StackLayout)checkBox1.Parent;
                // Child 1 is the label in every main row and every sub row. For sub rows it reads
                // "Right Ear" or "Left Ear", which no branch matches.
                Label label1 = (Label)stackLayout.Children[1];

                if (checkBox1.IsChecked)
                {
                    if (label1.Text.Equals("Hard of Hearing"))
                    {
                        stackHearingSub.IsVisible = true;
                    }
                    else if (label1.Text.Equals("Deaf"))
                    {
                        stackDeafSub.IsVisible = true;

                    }
                    else if (label1.Text.Equals("Wears Hearing Aids"))
                    {
                        stackAidsSub.IsVisible = true;
                    }
                    else if (label1.Text.Equals("Pain"))
                    {
                        stackPainSub.IsVisible = true;
                    }
                    else if (label1.Text.Equals("Ringing"))
                    {
                        stackRingSub.IsVisible = true;
                    }
                    else if (label1.Text.Equals("Earache"))
                    {
                        stackEracheSub.IsVisible = true;
                    }
                    else if (label1.Text.Equals("Bleeding Gums"))
                    {
                        stackBleedingSub.IsVisible = true;
                    }
                else if (label1.Text.Equals("Tinnitus"))
                {
                    IsTinnitus = true;
                }
                else if (label1.Text.Equals("Vertigo"))
                {
                    IsVertigo = true;
                }
                else if(label1.Text.Equals("Other"))
                    {
                        // Showing the entry is what lets save read typed Other text.
                        IsOther = true;
                        entryOther.IsVisible = true;
                    }
                }
                else
                {
                    if (label1.Text.Equals("Bleeding Gums"))
                    {
                        stackBleedingSub.IsVisible = false;

                    }
                    else if (label1.Text.Equals("Earache"))
                    {
                        stackEracheSub.IsVisible = false;

                    }
                    else if (label1.Text.Equals("Ringing"))
                    {
                        stackRingSub.IsVisible = false;
                    }
                    else if (label1.Text.Equals("Pain"))
                    {
                        stackPainSub.IsVisible = false;
                    }
                    else if (label1.Text.Equals("Wears Hearing Aids"))
                    {
                        stackAidsSub.IsVisible = false;
                    }
                    else if (label1.Text.Equals("Deaf"))
                    {
                        stackDeafSub.IsVisible = false;

                    }
                    else if (label1.Text.Equals("Hard of Hearing"))
                    {
                        stackHearingSub.IsVisible = false;

                    }
                else if (label1.Text.Equals("Tinnitus"))
                {
                    IsTinnitus = false;
                }
                else if (label1.Text.Equals("Vertigo"))
                {
                    IsVertigo = false;
                }
                else if(label1.Text.Equals("Other"))
                    {
                        IsOther = false; 
                        // Hiding keeps the typed text, but save ignores it while IsOther is false.
                        entryOther.IsVisible = false;

                    }

                }

            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Fetches the client's diagnosis and surgery names and gives both pickers of each pair the
        /// same list, then selects any saved texts. It runs from the constructor before loading,
        /// when the saved texts are empty, and again after loading. Any exception is swallowed, so
        /// pickers assigned before it keep their new values.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {
                var dxList = new List<string>();
                var surgeryList = new List<string>();

                QualaVio.Models.OtherModels.GetClientsData getData = new GetClientsData();
                // A fresh GetClientsData instance is used here rather than the field.
                dxList = await getData.GetDiagnosisName(clientIndex);
                surgeryList = await getData.GetSurgeriesName(clientIndex);

                dxPicker1.ItemsSource = dxList;
                // A blank saved text leaves the picker's selection untouched.
                if (!string.IsNullOrWhiteSpace(firstDXText))
                {
                    dxPicker1.SelectedItem = firstDXText;
                }
                // The second picker shares the first one's list, so both can show the same item.
                dxPicker2.ItemsSource = dxList;
                if (!string.IsNullOrWhiteSpace(twoDxText))
                {
                    dxPicker2.SelectedItem = twoDxText;
                }

                surgeryPicker1.ItemsSource = surgeryList;
                if (!string.IsNullOrWhiteSpace(firstSurgeryText))
                {
                    surgeryPicker1.SelectedItem = firstSurgeryText;
                }

                surgeryPicker2.ItemsSource = surgeryList;
                if (!string.IsNullOrWhiteSpace(twoSurgeryText))
                {
                    surgeryPicker2.SelectedItem = twoSurgeryText;
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Handles taps on image-based checkbox rows made by the group builders. It walks up from
        /// the tapped row: its parent Grid carries the group ClassId, and that Grid's parent
        /// StackLayout is the whole group, whose child 1 is its free-text Entry. The tick state is
        /// the image itself. For the no-problem, no-diagnosis and no-surgery ids, the root child
        /// right after the group is hidden on tick and shown again on untick.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stackLayout = (StackLayout)sender;
                Grid grid = (Grid)stackLayout.Parent;
                StackLayout mStackLayout = (StackLayout)grid.Parent;
                // A group without an Entry at child 1 throws on this cast, and the tap does
                // nothing.
                Entry enter = (Entry)mStackLayout.Children[1];
                Image image = (Image)stackLayout.Children[0];
                Label label = (Label)stackLayout.Children[1];

                // FileImageSource's string form is "File: " followed by the file name, so only
                // these two exact names are recognized; any other source leaves the row unchanged.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";

                    if (label.Text.Equals("Other"))
                    {
                        // Only a row labelled Other opens the entry.
                        enter.IsVisible = true;
                    }

                    if (grid.ClassId.Equals("noVisionProblems") || grid.ClassId.Equals("noNoseTProblem"))
                    {
                        // Example: with the nose no-problems group at root child n, child n+1
                        // (noseLimitationsLayout) is hidden; the next line hides it by name as
                        // well.
                        int index = root.Children.IndexOf(mStackLayout);
                        StackLayout nextLayout = (StackLayout)root.Children[index + 1];
                        nextLayout.IsVisible = false;
                        noseLimitationsLayout.IsVisible = false;
                        noLimitationNose = true;
                    }
                    else if (grid.ClassId.Equals("noSurgery") || grid.ClassId.Equals("noDX"))
                    {
                        // Hides the pickers' container that was placed right after the tapped
                        // group.
                        int index = root.Children.IndexOf(mStackLayout);
                        StackLayout nextLayout = (StackLayout)root.Children[index + 1];
                        nextLayout.IsVisible = false;

                    }
                    else if(grid.ClassId.Equals("noEarProblems"))
                    {

                        int index = root.Children.IndexOf(mStackLayout);
                        StackLayout nextLayout = (StackLayout)root.Children[index + 1];
                        nextLayout.IsVisible = false;

                        // Clears the per-ear and per-limitation flags but leaves IsTinnitus,
                        // IsVertigo, IsOther and the CheckBoxes themselves untouched. Save ignores
                        // all of them while noLimitationEars is true.
                        IsHearLeft = false; IsDeafLeft =false; IsAidsLeft = false; IsPainLeft = false; IsRingLeft = false;
                        IsEracheLeft = false; IsBleedLeft = false;IsHearRight = false; IsDeafRight = false; IsAidsRight = false;
                        IsPainRight = false; IsRingRight = false; IsEracheRight = false; IsBleedRight = false; IsHear = false;
                        IsDeaf = false;  IsAids = false; IsPain = false; IsRinging = false; IsErache = false; IsBleed = false;
                        noLimitationEars = true;
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    // Unticking any row hides the group's entry, not only the Other row.
                    enter.IsVisible = false;
                    if (grid.ClassId.Equals("noVisionProblems") || grid.ClassId.Equals("noNoseTProblem"))
                    {
                        int index = root.Children.IndexOf(mStackLayout);
                        StackLayout nextLayout = (StackLayout)root.Children[index + 1];
                        nextLayout.IsVisible = true;
                        noseLimitationsLayout.IsVisible = true;
                        noLimitationNose = false;
                    }
                    else if (grid.ClassId.Equals("noSurgery") || grid.ClassId.Equals("noDX"))
                    {
                        int index = root.Children.IndexOf(mStackLayout);
                        StackLayout nextLayout = (StackLayout)root.Children[index + 1];
                        nextLayout.IsVisible = true;

                    }
                    else if (grid.ClassId.Equals("noEarProblems"))
                    {

                        // Unticking brings the ear section back without restoring the cleared
                        // flags. The CheckBoxes still hold their states, and save reads those.
                        int index = root.Children.IndexOf(mStackLayout);
                        StackLayout nextLayout = (StackLayout)root.Children[index + 1];
                        nextLayout.IsVisible = true;
                        noLimitationEars = false;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Lays the options out four per row, each with an unticked radio image and a label, all
        /// sharing the given recognizer. Example: six options fill columns 0 to 3 of row 0 and
        /// columns 0 and 1 of row 1. One row definition is added per option, so the grid holds more
        /// definitions than rows in use.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            // The id becomes the Grid's ClassId, the same property that the checkbox tap handler
            // branches on.
            Grid radioButtonGroup = new Grid(); radioButtonGroup.ClassId = id; radioButtonGroup.RowSpacing = 0; radioButtonGroup.ColumnSpacing = 5;
            int j = 0;
            for (int i = 0; i < list.Count; i++)
            {
                StackLayout radioLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label lblRadio = addElements.addLabels(list[i], "#000000", 10); lblRadio.VerticalTextAlignment = TextAlignment.Center;
                Image image = new Image { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };
                radioLayout.Children.Add(image);
                radioLayout.GestureRecognizers.Add(radioBtn);
                radioLayout.Children.Add(lblRadio);

                radioButtonGroup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                if (i % 4 == 0)
                {
                    radioButtonGroup.Children.Add(radioLayout, 0, j);
                }
                else if (i % 4 == 1)
                {
                    radioButtonGroup.Children.Add(radioLayout, 1, j);
                }
                else if (i % 4 == 2)
                {
                    radioButtonGroup.Children.Add(radioLayout, 2, j);
                }
                else
                {


                    radioButtonGroup.Children.Add(radioLayout, 3, j);
                    j++;
                }
            }

            return radioButtonGroup;
        }

        /// <summary>
        /// Toggles an image checkbox row from createCheckboxSubGroup. For a main row it also shows
        /// or hides the sub-option Grid that follows it in the parent stack, at child index + 1.
        /// Sub-option rows only toggle their own image.
        /// </summary>
        private void SubCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stackLayout = (StackLayout)sender;
                StackLayout stackLayout1 = new StackLayout();
                // index locates the tapped row in its parent stack; the sub-option Grid sits
                // directly after it.
                int index = 0;
                bool isSubGroup = false;
                try
                {
                    // Sub-option rows sit inside a Grid, so this cast throws for them. isSubGroup then
                    // marks the tap as image-only.
                    stackLayout1 = (StackLayout)stackLayout.Parent;
                    index = stackLayout1.Children.IndexOf(stackLayout);
                }
                catch(Exception exc)
                {
                    isSubGroup = true;
                }
               
                Image image = (Image)stackLayout.Children[0];
                Label label = (Label)stackLayout.Children[1];

                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    if(!isSubGroup)
                    {
                    ((Grid)stackLayout1.Children[index + 1]).IsVisible = true;

                    }

                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    if (!isSubGroup)
                    {
                        ((Grid)stackLayout1.Children[index + 1]).IsVisible = false;
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Single-choice toggle for radio rows. Tapping the selected row clears it, leaving none
        /// selected; tapping any other row selects it and clears every sibling. Each child of the
        /// Grid must be a StackLayout with its Image first, or the cast throws.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout stackLayout = (StackLayout)sender;
            Grid grid = (Grid)stackLayout.Parent;
            int index = grid.Children.IndexOf(stackLayout);

            Image image = (Image)stackLayout.Children[0];

            // The image's string form identifies the selected state, the same way the checkbox
            // handlers read theirs.
            if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                image.Source = "NU_radio_unchecked.png";
                return;
            }
            for (int i = 0; i < grid.Children.Count; i++)
            {
                Image tempImage = (Image)(((StackLayout)grid.Children[i])).Children[0];

                if (i == index)
                {
                    tempImage.Source = "NU_checked_radio.png";
                }
                else
                {
                    tempImage.Source = "NU_radio_unchecked.png";
                }
            }
        }
        /// <summary>
        /// Each item has the form "Label,State", split on commas, and the state "Checked" ticks the
        /// image. Items fill three columns per row. A hidden Entry stored in otherLimitation
        /// follows the Grid as child 1, the position CheckBoxclicked_Tapped reads. An item without
        /// a comma makes aux[1] throw, and the method then returns null.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout checkboxGroupAll = new StackLayout();

                Grid checkboxGroup = new Grid(); checkboxGroup.ClassId = id;
                checkboxGroup.ColumnSpacing = 15;
                int j = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout checkboxLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    // Example: "Pain,Checked" gives a ticked Pain row. A label that contains a
                    // comma is cut at its first comma.
                    string[] aux = list[i].Split(',');
                    Label lblRadio = addElements.addLabels(aux[0], "#000000", 10); lblRadio.VerticalTextAlignment = TextAlignment.Center;
                    string source = "";
                    if (aux[1].Equals("Checked"))
                    {
                        source = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        source = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image { Source = source, WidthRequest = 20, HeightRequest = 20 };
                    checkboxLayout.Children.Add(image);  checkboxLayout.GestureRecognizers.Add(radioBtn);
                    checkboxLayout.Children.Add(lblRadio);

                    checkboxGroup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    checkboxGroup.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    checkboxGroup.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    checkboxGroup.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    // Items 0, 1 and 2 go to columns 0, 1 and 2; j moves to the next row only
                    // after the third column.
                    if (i % 3 == 0)
                    {
                        checkboxGroup.Children.Add(checkboxLayout, 0, j);
                    }
                    else if (i % 3 == 1)
                    {
                        checkboxGroup.Children.Add(checkboxLayout, 1, j);
                    }
                    else
                    {
                        checkboxGroup.Children.Add(checkboxLayout, 2, j);
                        j++;
                    }
                }

                checkboxGroupAll.Children.Add(checkboxGroup);

                otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                checkboxGroupAll.Children.Add(otherLimitation);

                return checkboxGroupAll;
            }

            catch (Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// Vertical stack in which each item row is followed by a hidden Grid of its sub-options,
        /// laid out in one row with column j for sub item j. Every item gets the same sub list, in
        /// the same "Label,State" form as createCheckboxGroup. SubCheckBoxclicked_Tapped depends on
        /// this row-then-grid order. A malformed item makes the method return null.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout checkboxGroupAll = new StackLayout();

                StackLayout checkboxGroup = new StackLayout();
                checkboxGroup.ClassId = id;

                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout checkboxLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] aux = list[i].Split(',');
                    Label lblRadio = addElements.addLabels(aux[0], "#000000", 10); lblRadio.VerticalTextAlignment = TextAlignment.Center;
                    string source = "";
                    if (aux[1].Equals("Checked"))
                    {
                        source = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        source = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image { Source = source, WidthRequest = 20, HeightRequest = 20 };
                    checkboxLayout.Children.Add(image); checkboxLayout.GestureRecognizers.Add(radioBtn);
                    checkboxLayout.Children.Add(lblRadio);

                    Grid Additionalgrid = new Grid { IsVisible = false };
                    for (int j = 0; j < subList.Count; j++)
                    {
                        StackLayout tempchecklist = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10,0,0,0) };
                        string[] subAux = subList[j].Split(',');
                        Label lblsubRadio = addElements.addLabels(subAux[0], "#000000", 10); lblsubRadio.VerticalTextAlignment = TextAlignment.Center;
                        // Sub images take the parent item's source, so each sub-option starts in
                        // its parent's tick state; only the label part of the sub item is used.
                        Image subImage = new Image { Source = source, WidthRequest = 20, HeightRequest = 20 };
                        tempchecklist.Children.Add(subImage); tempchecklist.GestureRecognizers.Add(radioBtn);
                        tempchecklist.Children.Add(lblsubRadio);

                        Additionalgrid.Children.Add(tempchecklist, j, 0);
                    }
                    checkboxGroup.Children.Add(checkboxLayout);
                    checkboxGroup.Children.Add(Additionalgrid);
                }

                checkboxGroupAll.Children.Add(checkboxGroup);
                return checkboxGroupAll;
            }

            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Tracks the tap, loads the nose_throat notes history through NurseNotes_History and only
        /// then opens ViewPastNotes for the same client. If either step throws, the exception is
        /// tracked and no page is opened.
        /// </summary>
        private async void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Click on ENT Past Notes", new Segment.Model.Properties() { { "User Email", Settings.Email } });

                NurseNotes_History nurse_notes_history = new NurseNotes_History(clientIndex, "nose_throat");
                await nurse_notes_history.GetNotesHistory("nose_throat");


                await Navigation.PushAsync(new ViewPastNotes(clientIndex));

            }
            catch (Exception exception1)
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception ", exception1.StackTrace }, { "Exception Message ", exception1.Message }, {"Exception Class","ENT/TapGestureNotes_Tapped" } });

            }
        }

        /// <summary>
        /// Response shape used by both calls. Save reads only ResponseCode and responseMessages,
        /// while load also walks list.
        /// </summary>
        public class JsonGetResponse
        {
            public string ResponseCode { get; set; }
            public string responseMessages { get; set; }
            public Exam_ENT_Model[] list { get; set; }
        }
    }
}
