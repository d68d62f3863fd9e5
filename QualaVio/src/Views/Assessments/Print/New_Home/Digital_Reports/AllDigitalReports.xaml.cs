using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Segment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace QualaVio.Views.Assessments.Print.New_Home.Digital_Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllDigitalReports : ContentPage
    {
        /// <summary>
        /// These lists are fields, so they keep their contents between taps. A fetch that fails or
        /// returns a non-"102" code leaves the previous tap's data in place for the report built
        /// afterwards.
        /// </summary>
        List<GetSVDataList> supervisoryVisitList = new List<GetSVDataList>();
        /// <summary>
        /// Replaced as a whole by PrintServiceReport when a "102" reply carries at least one row,
        /// and read by the service record builder. Nothing on this page clears it, so it holds
        /// whatever the last successful fetch returned.
        /// </summary>
        List<GetServiceRecordsList> serviceRecordsList = new List<GetServiceRecordsList>();
        /// <summary>
        /// Unlike the other lists, this one is filled in place: printSVReport clears it and then
        /// appends the sVStartData entries of every item in the reply, so it ends up as one flat
        /// list drawn from all items.
        /// </summary>
        List<GetSVStartData> svStartList = new List<GetSVStartData>();
        /// <summary>
        /// Written only by PrintMedication. Its element type is nested inside
        /// GetMedicationProfileReport, the same model that method deserializes the reply into.
        /// </summary>
        List<GetMedicationProfileReport.GetMedicationList> medicationProfileList = new List<GetMedicationProfileReport.GetMedicationList>();
        /// <summary>
        /// Written only by PrintVitalsConsents and passed to that report's builder. It is never
        /// cleared.
        /// </summary>
        List<GetVitalsConsentsList> vitalsConsentsList = new List<GetVitalsConsentsList>();
        /// <summary>
        /// Four Print methods write and read this one field: the policy, transportation, complaint
        /// and discharge reports. Each clears it before sending its own request, so a failed
        /// request in any of them normally leaves it empty, not filled with another report's rows.
        /// </summary>
        List<GetDischargePlanList> dischargePlanList = new List<GetDischargePlanList>();
        /// <summary>
        /// Shares its element type with clientResponseList but is a separate field. Only
        /// PrintDisasterPlan writes it and nothing clears it, so a disaster fetch that fails or
        /// returns another code reuses the previous rows.
        /// </summary>
        List<GetDisasterPlanList.GetDisasterPlanListData> disasterPlanList = new List<GetDisasterPlanList.GetDisasterPlanListData>();
        /// <summary>
        /// Written by the supervision and responsibilities fetches, and cleared by those two and by
        /// the personal support path. Whichever of these three ran last decides what the list holds
        /// when the next of them starts.
        /// </summary>
        List<GetDisasterPlanList.GetDisasterPlanListData> clientResponseList = new List<GetDisasterPlanList.GetDisasterPlanListData>();
        /// <summary>
        /// Written only by PrintConsentServices, which never clears it, so it keeps its rows until
        /// a "102" reply with a non-null list replaces them.
        /// </summary>
        List<GetPersonalList> personalSupportList = new List<GetPersonalList>();
        /// <summary>
        /// Three reports fill this field from the same advance directive endpoint, and those three
        /// plus the rebroker path clear it when they start.
        /// </summary>
        List<GetAdvanceDirList> advanceDirList = new List<GetAdvanceDirList>();
        /// <summary>
        /// Written only by PrintClientRebroker, and only when a "102" reply carries at least one
        /// row.
        /// </summary>
        List<GetClientRebrokerList> clientRebroker_List = new List<GetClientRebrokerList>();
        /// <summary>
        /// Each list from here down to costShareList belongs to exactly one Print method. That
        /// method reassigns it only when a "102" reply carries at least one row, and nothing clears
        /// it.
        /// </summary>
        List<GetServiceWaiversList> serviceWaiversList = new List<GetServiceWaiversList>();
        List<GetClientRefList> clientsRefList = new List<GetClientRefList>();
        List<GetEmergencyContactsList> emergencyContactsList = new List<GetEmergencyContactsList>();
        List<GetApendixL_List> apendixL_List = new List<GetApendixL_List>();
        List<GetCostShareList> costShareList = new List<GetCostShareList>();
        /// <summary>
        /// Both agreement lists are filled from the same agreement endpoint, and the plan type
        /// decides which one a tap fills. This Medicaid list is never cleared, so a failed or empty
        /// reply leaves the previous rows in it.
        /// </summary>
        List<GetMedicaidServiceList> medicaideAgreeList = new List<GetMedicaidServiceList>();
        /// <summary>
        /// The private pay field is cleared at the start of every private pay fetch, so it holds
        /// either the current reply's rows or nothing. The Dx path declares a local list of the
        /// same name and does not touch this field.
        /// </summary>
        List<GetMedicaidServiceList> privatePayAgreeList = new List<GetMedicaidServiceList>();
        /// <summary>
        /// Filled only by PrintClientInfoForm, from a reply parsed as GetClientInfoFOrm, and
        /// replaced only when that reply's list has at least one element.
        /// </summary>
        List<CareClientInfoForm> CareClientInfoForms = new List<CareClientInfoForm>();
        /// <summary>
        /// Filled only by PrintAdmissionServicesForm and passed to the admission builder whatever
        /// the outcome of the fetch.
        /// </summary>
        List<AdmissionForm> AdmissionForms = new List<AdmissionForm>();
        /// <summary>
        /// strReportId is overwritten on each tap before dispatch and read by every report builder.
        /// </summary>
        string strReportId = "";
        Print_Model carePlan;
        /// <summary>
        /// Stays 0 when the parameterless constructor is used. Besides indexing the request fields,
        /// it is passed unchanged as the first argument to every report builder and to the
        /// dashboard poster.
        /// </summary>
        int clientIndex = 0;
        /// <summary>
        /// False until the first tap. Each tap overwrites it before any Print method runs, so every
        /// builder receives the value of the tile that was just tapped.
        /// </summary>
        bool isClientReport = false;
        /// <summary>
        /// One recognizer object is shared by every tile, so removing or replacing its handler
        /// would change the behaviour of all tiles at once.
        /// </summary>
        TapGestureRecognizer report_tap = new TapGestureRecognizer();
        /// <summary>
        /// This constructor creates neither the care plan nor the tap handler, and it does not load
        /// categories, so the page stays empty.
        /// </summary>
        public AllDigitalReports()
        {
            // Creates the XAML-named elements, such as indicatorLayout and stackList, that the
            // rest of the page uses. No request is sent from here.
            InitializeComponent();
        }
        public AllDigitalReports(int clientIndex)
        {
            // Stored before anything else, so GetCategory and every later fetch read the same
            // index.
            this.clientIndex = clientIndex;
            // Must run before GetCategory, because GetCategory sets indicatorLayout and fills
            // stackList, and those named elements exist only after the XAML has loaded.
            InitializeComponent();
            // The clientIndex given here indexes the parallel Date_Shifts arrays in every request.
            // It must be a valid index into all of them, or each fetch throws and is caught.
            carePlan = new Print_Model(clientIndex);
            // The handler is attached once. The same recognizer is added to every tile, and the
            // tapped Frame arrives as sender.
            report_tap.Tapped += BtnCategory_Clicked;
            // The assessment date is filled from this appointment's start date only when it is
            // empty. An existing value is kept, and the upload file names below end with it.
            if (string.IsNullOrWhiteSpace(Settings.AssessmentDate))
            {
                // No try surrounds this read, so an index that is not valid for strStartDate makes
                // the constructor itself throw before any category request is sent.
                Settings.AssessmentDate = Date_Shifts.strStartDate[clientIndex];
            }
            // This call is not awaited, so the constructor returns before the categories arrive.
            // Faults inside GetCategory are caught and tracked there and never reach the caller.
            GetCategory();
        }
        /// <summary>
        /// Posts the agency login id, client location, session token and plan type, then rebuilds
        /// stackList from the reply. Everything up to the first await, including showing the
        /// overlay and building the JSON, runs synchronously inside the constructor call. After
        /// that the rest continues later on the page's context.
        /// </summary>
        async Task GetCategory()
        {
            try
            {
                // Shown before any Date_Shifts index or agency row is read, so a failed lookup in
                // the lines below is caught with the overlay already visible.
                indicatorLayout.IsVisible = true;
                // The client is created for this one call and disposed when the using block ends.
                // The reply body is read inside the block, before disposal.
                using (var cl = new HttpClient())
                {

                    JObject json = new JObject();
                    // loginUUID comes from the agency id entry at clientIndex. An index past its
                    // end throws here, and the catch records it.
                    json.Add("loginUUID", Date_Shifts.strAgencyuuid[clientIndex]);
                    // The agency row is chosen by Settings.indexOfClient, not by clientIndex, so
                    // the two indexes must refer to the same client.
                    json.Add("clientLocationId", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
                    // This request sends the stored session id as its token.
                    json.Add("jwtToken", Settings.SessionId);
                    // The same plan type string is later compared with "privatepay" when an
                    // agreement tile is tapped, so both decisions follow the one value.
                    json.Add("carePlan", Date_Shifts.strCarePlanType[clientIndex]);
                    var data = "application/json";
                    // Unlike the report fetches, this call does not check the status code. A
                    // non-success body is still deserialized, and a body without responseCode
                    // throws at the Equals check, which lands in the catch.
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsCategoryWS/getNotesReportsCategory",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    JsonConvert.SerializeObject(json);
                    var content = await response.Content.ReadAsStringAsync();
                    // A body that cannot be parsed throws inside DeserializeObject. A body that
                    // parses to null makes the obj member reads in the tracking call throw. Both
                    // paths end in the catch.
                    var obj = JsonConvert.DeserializeObject<Res_ReportCategory>(content);
                        // The code and message are tracked before the code is checked, so every
                        // parsed reply is recorded, whatever its code.
                        Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsCategoryWS/getNotesReportsCategory",
                            new Segment.Model.Properties()
                            {
                                {"User Email", Settings.Email},
                                {"Response Code ", obj.responseCode},
                                { "Response Message ", obj.responseMessage}
                            }
                        );

                        // "102" is the success code. "104" is handled below as "no data", and
                        // every other code shows the generic retry message.
                        if (obj.responseCode.Equals("102"))
                        {
                            // Categories are visited in the order the server sent them. A null
                            // dataList makes this loop throw into the catch.
                            foreach (var items in obj.dataList)
                            {
                                // Blank names are skipped before the phrase test, so Contains is
                                // never called on a null category name.
                                if (!string.IsNullOrWhiteSpace(items.NotesReportsCategory))
                                {
                                    // Contains is ordinal and case-sensitive here. For example, a
                                    // name written "with digital signature" in lower case matches
                                    // nothing, so no tile is built and stackList keeps whatever
                                    // the XAML put in it.
                                    if (items.NotesReportsCategory.Contains("With Digital Signature"))
                                    {
                                        // The list is cleared inside the loop for each category
                                        // whose name contains "With Digital Signature". If several
                                        // categories match, only the tiles of the last one remain.
                                        stackList.Children.Clear();
                                        // When the matching category has no sub-category list, the
                                        // clear above has already run, so the page ends with no
                                        // tiles at all.
                                        if (items.reportsSubCategory != null)
                                        {
                                            // Tiles are added in the order the sub-categories
                                            // arrive, which is the order they appear on the page.
                                            foreach (var subCat in items.reportsSubCategory)
                                            {
                                                // Sub-categories with blank titles get no tile,
                                                // because an empty title would match none of the
                                                // dispatch phrases.
                                                if (!string.IsNullOrWhiteSpace(subCat.NotesReportsSubCategory))
                                                {
                                                    // StyleId stores the sub-category title for the
                                                    // Contains dispatch in BtnCategory_Clicked, and
                                                    // ClassId stores its Id. Changing either breaks
                                                    // dispatch or the report id.
                                                    Frame frame = new Frame
                                                    {
                                                        BackgroundColor = Color.White,
                                                        BorderColor = Color.Gray,
                                                        Padding = 5,
                                                        HasShadow = false,
                                                        StyleId = subCat.NotesReportsSubCategory,
                                                        ClassId = subCat.Id
                                                    };
                                                    // IsClippedToBounds doubles as the client-report
                                                    // flag read back on tap, so keep it set if the
                                                    // layout changes.
                                                    StackLayout sl = new StackLayout
                                                    {
                                                        Orientation = StackOrientation.Horizontal,
                                                        IsClippedToBounds = true
                                                    };
                                                    // BtnCategory_Clicked casts Content back to
                                                    // StackLayout, so using any other layout type here
                                                    // would make every tap fail at that cast.
                                                    frame.Content = sl;
                                                    // The label repeats the title and id, but taps read
                                                    // them only from the Frame, because the recognizer
                                                    // is attached to the Frame and the Frame is what
                                                    // arrives as sender.
                                                    Label title = new Label
                                                    {
                                                        Text = subCat.NotesReportsSubCategory,
                                                        TextColor = Color.Black,
                                                        BackgroundColor = Color.White,
                                                        Margin = new Thickness(2),
                                                        FontAttributes = FontAttributes.Bold,
                                                        StyleId = subCat.NotesReportsSubCategory,
                                                        FontSize = 22,
                                                        ClassId = subCat.Id
                                                    };
                                                    sl.Children.Add(title);
                                                    // The icon is added after the title. EndAndExpand
                                                    // gives it the spare width of the horizontal row and
                                                    // aligns it to the right edge, while the title keeps
                                                    // its natural width on the left.
                                                    Image img = new Image
                                                    {
                                                        Source = "view_report.png",
                                                        HeightRequest = 30,
                                                        WidthRequest = 30,
                                                        VerticalOptions = LayoutOptions.Center,
                                                        HorizontalOptions = LayoutOptions.EndAndExpand,
                                                        Margin = new Thickness(0, 0, 5, 0)
                                                    };
                                                    sl.Children.Add(img);
                                                    // Each frame joins stackList as soon as it is
                                                    // complete, so an exception partway through the loop
                                                    // leaves the tiles built so far on the page.
                                                    stackList.Children.Add(frame);
                                                    // Adding the shared recognizer makes a tap on this
                                                    // Frame raise BtnCategory_Clicked with this Frame as
                                                    // the sender.
                                                    frame.GestureRecognizers.Add(report_tap);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The overlay is hidden only on the "102" path. The alert paths and
                            // the catch block below leave it unchanged.
                            indicatorLayout.IsVisible = false;
                        }
                        else
                        {
                            // Only the exact string "104" gets the shorter message. A null code
                            // never reaches this point, because the "102" test above would already
                            // have thrown.
                            if (obj.responseCode.Equals("104"))
                            {
                                await DisplayAlert("Message", "Data not found", "Ok");
                            }
                            else
                            {
                               await DisplayAlert("Message", "Data not found, Please try again later.", "Ok");
                            }
                        }
                }
            }
            catch (Exception e)
            {
                // Failures are recorded with only the stack trace and message. No alert is shown,
                // so the user sees the overlay and any tiles added before the failure.
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception Code ", e.StackTrace },
                                        {"Exception Message ", e.Message },
                                        {"Exception Class ", "MedicaidReport" },
                                        {"Exception Function ", "GetCategory" }
                                    }
                );
            }
        }

        /// <summary>
        /// This handler shows the overlay, records the click, dispatches on the tile title and then
        /// hides the overlay. A title that matches no branch only toggles the overlay.
        /// </summary>
        async void BtnCategory_Clicked(Object sender, EventArgs e)
        {
            // One try covers the casts, the tracking call and the whole dispatch. An exception
            // that escapes a Print method is recorded here and does not leave this async void
            // handler.
            try
            {
                // Shown before the casts so it also covers reports whose methods never show it
                // themselves, such as the private pay agreement and the two PDFs rendered on the
                // device.
                indicatorLayout.IsVisible = true;
                // The casts assume the sender is a Frame whose Content is a StackLayout, as built
                // in GetCategory. Any other sender throws into the catch below.
                Frame frame = (Frame)sender;
                StackLayout content = (StackLayout)frame.Content;
                // Every tile built in GetCategory sets IsClippedToBounds to true on its inner
                // StackLayout, so this flag is true for any tile from this page. The layout
                // property carries the value, and it is forwarded as isClientReport to each report
                // builder.
                isClientReport = content.IsClippedToBounds;
                // The tap is recorded with the tile title before the report id is stored. A
                // tracking failure therefore goes to the catch before any report starts.
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Report Click Event Fire",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Mobile", Settings.MobilePhone},
                                        {"Click On ", frame.StyleId }
                                    }
                );
                // ClassId holds the sub-category Id set when the tile was built. It is passed to
                // every report builder as the report id, so it must be set before the dispatch
                // below.
                strReportId = frame.ClassId;
                 // Matching uses Contains on the tile title, and the first matching branch wins. A
                 // title that holds two of these phrases goes to whichever test comes earlier, so
                 // reordering the branches changes which report is built.
                 if (frame.StyleId.Contains("Advance Directives"))
                {
                    // Each branch awaits its method, so the final hide below runs only after the
                    // awaited method has returned.
                    await PrintAdvanceDir();
                }
                else if (frame.StyleId.Contains("Client's Choice to Rebroker"))
                {
                    await PrintClientRebroker();
                }
                else if (frame.StyleId.Contains("Client's Responsibilities"))
                {
                    // The Client's Responsibilities and Supervision of Services paths both end in
                    // a method named ClientResponse_Report, but on different builder classes.
                    await PrintClientResponsbility();
                }
                else if (frame.StyleId.Contains("Diagnosis List"))
                {
                    // A "Diagnosis List" title leads to the Dx builder, which is reached only
                    // after a fetch from the service agreement endpoint.
                    await PrintDiagnosis();
                }
                else if (frame.StyleId.Contains("Discharge Planning"))
                {
                    // The discharge branch and the service policy branch post to the same
                    // discharge plan endpoint. They differ only in the builder that receives the
                    // rows.
                    await PrintDischargePlan();
                }
                else if (frame.StyleId.Contains("Disaster Plan Triage Level"))
                {
                    await PrintDisasterPlan();
                }
                else if (frame.StyleId.Contains("Extended Care Plan"))
                {
                   // The extended care plan branch sends no request from this page. Its builder is
                   // given only the index, the report id and the client flag.
                   await PrintExtendedCarePlan();
                }
                else if (frame.StyleId.Contains("HIPAA Notice of Privacy Practices"))
                {
                    await PrintHIPAA();
                }
                else if (frame.StyleId.Contains("Investigation of Complaints"))
                {
                    await PrintInvestigation();
                }
                else if (frame.StyleId.Contains("Medication Profile"))
                {
                    await PrintMedication();
                }
                else if (frame.StyleId.Contains("Personal Support Services"))
                {
                    await PrintConsentServices();
                }
                else if (frame.StyleId.Contains("Service Policies"))
                {
                    await PrintProsperHCA();
                }
                else if (frame.StyleId.Contains("Statement of Client's Rights"))
                {
                    await PrintClientsRight();
                }
                else if (frame.StyleId.Contains("Transportation Policy"))
                {
                    await PrintTransportationPolicy();
                }
                else if (frame.StyleId.Contains("Vitals Waiver"))
                {
                    // Vitals Waiver is tested before Service Waivers. Neither phrase contains the
                    // other, so swapping these two tests would not change which report a title
                    // builds.
                    await PrintVitalsConsents();
                }
                else if (frame.StyleId.Contains("Service Waivers"))
                {
                    await PrintServiceWaivers();
                }
                else if (frame.StyleId.Contains("Place on clients refrigerator"))
                {
                    // The phrase uses lower-case "clients" with no apostrophe, so a title written
                    // "Place on Client's refrigerator" would match none of the branches.
                    await PrintClientRefrigrator();
                }
                else if (frame.StyleId.Contains("Emergency Contacts Authorization"))
                {
                    await PrintEmergencyContacts();
                }
                else if (frame.StyleId.Contains("Confirmation Form"))
                {
                    // Confirmation Form and Financial Agreement are the two tiles whose PDFs are
                    // rendered on the device and posted, not filled from a report endpoint.
                    await PrintConfirmation();
                }
                else if (frame.StyleId.Contains("Financial Agreement"))
                {
                    await PrintFinancialAgreement();
                }
                else if (frame.StyleId.Contains("Appendix L"))
                {
                    await PrintApendixL();
                }
                else if (frame.StyleId.Contains("Cost Share Collection Policy"))
                {
                    await PrintCostSharePolicy();
                }
                else if (frame.StyleId.Contains("Service Record Form"))
                {
                    await PrintServiceReport();
                }
                else if (frame.StyleId.Contains("Medicaid Service Agreement"))
                {
                    // The inner try sends any failure of the plan lookup or of either agreement
                    // method to an empty catch. Nothing is tracked, and control moves on to the
                    // final hide of the overlay.
                    try
                    {
                         // The plan type is compared case-sensitively with "privatepay". Any other
                         // value, including a different casing, takes the Medicaid path.
                         if (Date_Shifts.strCarePlanType[clientIndex].Equals("privatepay"))
                        {
                            // For a "privatepay" plan the private builder runs. That method hides
                            // the overlay only on failure, so on success the dispatcher's last
                            // line is what hides it.
                            await PrintPrivateServiceAgreement();
                        }
                        else
                        {
                            await PrintMedicadeAgreement();
                        }
                    }
                    catch (Exception) { }
                }
                else if (frame.StyleId.Contains("Service Agreement"))
                {
                    // This branch has the same body as the Medicaid one. A "Service Agreement"
                    // title and a "Medicaid Service Agreement" title therefore produce the same
                    // report for a given plan type.
                    try
                    {
                        if (Date_Shifts.strCarePlanType[clientIndex].Equals("privatepay"))
                        {
                            await PrintPrivateServiceAgreement();
                        }
                        else
                        {
                            await PrintMedicadeAgreement();
                        }
                    }
                    catch (Exception) { }
                }
                else if (frame.StyleId.Contains("Private Pay Service Agreement"))
                {
                     try
                    {
                        if (Date_Shifts.strCarePlanType[clientIndex].Equals("privatepay"))
                        {
                            await PrintPrivateServiceAgreement();
                        }
                        else
                        {
                            await PrintMedicadeAgreement();
                        }
                    }
                    catch (Exception) { }
                }
                else if (frame.StyleId.Contains("Supervision of Services"))
                {
                    // Supervision of Services is tested before Supervisory Visit. Neither phrase
                    // contains the other, so either order builds the same report for a given
                    // title.
                    await PrintSuperVServices();
                }
                else if (frame.StyleId.Contains("Supervisory Visit"))
                {
                    // The supervisory visit path is the only report path on this page that shows
                    // an alert and builds nothing when the code is not "102".
                    await printSVReport();
                }
                else if (frame.StyleId.Contains("Admission to Services"))
                {
                    // The admission and client information forms are tested last, so a title that
                    // also contains any earlier phrase goes to that earlier report.
                    await PrintAdmissionServicesForm();
                }
                else if (frame.StyleId.Contains("Client Information Form"))
                {
                    await PrintClientInfoForm();
                }
                // Print methods that already hid the overlay make this a second hide, which has no
                // further effect.
                indicatorLayout.IsVisible = false;
            }
            catch (Exception ex)
            {
                // The overlay is hidden before tracking so a failing report does not leave the
                // page blocked.
                indicatorLayout.IsVisible = false;
                // This catch receives failures of the casts, of the tracking call, and of builder
                // calls placed after a Print method's own try, as in most of the list-based
                // reports.
                Analytics.Client.Track(Settings.MobilePhone,
                                     "Exception ",
                                     new Segment.Model.Properties()
                                     {
                                        {"User Email", Settings.Email},
                                        {"Exception Code ", ex.StackTrace },
                                        {"Exception Message ", ex.Message },
                                        {"Exception Class ", "MedicaidReport" },
                                        {"Exception Function ", "BtnPrintPdf_Clicked" }
                                     }
                 );
            }
        }
        /// <summary>
        /// This method fetches supervisory visit data for the current appointment and builds the
        /// report only on a "102" response. Any other code shows "Data not found", and no report is
        /// built.
        /// </summary>
        async Task printSVReport()
        {
            // Both the request and the builder run inside this try. A builder failure is therefore
            // tracked here along with fetch failures and never reaches the tap handler.
            try
            {
                indicatorLayout.IsVisible = true;
                // The click is tracked before the request, so it is recorded even when the fetch
                // fails.
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Supervisory Visit",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    // This request names its client key "clientUUID", while the NotesReportsWS
                    // requests use "careclientUUID". Both read the same careClientuuid entry.
                    json.Add("clientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    // The cast and the indexer throw if "nurseId" is missing from the application
                    // properties. The catch below handles that case.
                    json.Add("nurseUuid", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "SVVisitReportWS/getSVVisitReportData",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    // EnsureSuccessStatusCode throws on any non-2xx status, so HTTP failures go to
                    // the catch instead of being parsed.
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    // Res_SVReportData exposes its rows as list, and each row carries its own
                    // sVStartData collection, which is gathered below.
                    var obj = JsonConvert.DeserializeObject<Res_SVReportData>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                        "Response of WS SVVisitReportWS/getSVVisitReportData",
                        new Segment.Model.Properties()
                        {
                           { "User Email", Settings.Email},
                           { "Response Code ", obj.responseCode},
                           { "Response Message ", obj.responseMessage},
                        }
                    );
                    if (obj.responseCode.Equals("102"))
                    {
                        // Cleared only on a "102" reply and just before the appends. For example,
                        // two taps that each return three start entries leave three entries, not
                        // six.
                        svStartList.Clear();
                        // A null list throws here into the catch. For a "102" reply with an empty
                        // list the loop never runs, so supervisoryVisitList keeps the previous
                        // tap's rows while svStartList stays empty after the clear.
                        foreach (var items in obj.list)
                        {
                            // This assignment sits inside the loop, so it repeats once per item
                            // with the same result, and it happens only when at least one item
                            // exists.
                            if (obj.list != null)
                            {
                                // OfType drops null elements as well as filtering by type, so the
                                // report never receives a null entry from this list.
                                supervisoryVisitList = obj.list.OfType<GetSVDataList>().ToList();
                            }
                            // Items without start data are skipped, and they add nothing to
                            // svStartList.
                            if (items.sVStartData != null)
                            {
                                // Start data is appended to svStartList, which is cleared above
                                // on each successful fetch.
                                foreach (var startData in items.sVStartData)
                                {
                                    svStartList.Add(startData);
                                }
                            }
                        }
                        // The second argument is false in every builder call on this page. The
                        // report id and client flag come from the tapped tile.
                        Print_SupervisoryVisits svReport = new Print_SupervisoryVisits(clientIndex, false, strReportId, isClientReport);
                        // The visit rows and the flattened start list go to PrintSVData together.
                        // The builder is awaited before the overlay is hidden.
                        await svReport.PrintSVData(supervisoryVisitList, svStartList);
                        indicatorLayout.IsVisible = false;
                    }
                    else
                    {
                        // The overlay is hidden before the alert, so the alert is not shown behind
                        // the overlay.
                        indicatorLayout.IsVisible = false;
                        await DisplayAlert("Message", "Data not found", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                // No alert is shown on failure. The exception is only tracked, under an event
                // named for this report.
                indicatorLayout.IsVisible = false;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Supervisory Visit ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ", ex.StackTrace},
                                        { "Exception Message ", ex.Message}
                                    });
            }
        }

        /// <summary>
        /// The report is built after the try, so it is produced even when the fetch fails. In that
        /// case it uses clientResponseList as cleared at the start, or as left by an earlier tap if
        /// the failure happened before the clear.
        /// </summary>
        async Task PrintSuperVServices()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Supervision of Services",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    // The clear runs before the request, so a fetch that fails after this point
                    // builds an empty report instead of reusing Client's Responsibilities data
                    // that shares this list.
                    clientResponseList.Clear();
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getRequiredSupervisionOfServices",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    // This response shares its model with the disaster plan and client
                    // responsibilities endpoints.
                    var parseData = JsonConvert.DeserializeObject<GetDisasterPlanList>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                        "Response of WS NotesReportsWS/getRequiredSupervisionOfServices",
                        new Segment.Model.Properties()
                        {
                            { "User Email", Settings.Email},
                            { "Response Code ", parseData.responseCode},
                            { "Response Message ", parseData.responseMessage}
                        }
                    );
                    // On any code other than "102", clientResponseList stays empty, because it was
                    // cleared before the request.
                    if (parseData.responseCode.Equals("102"))
                    {
                        // For a "102" reply with an empty list the loop body never runs and the
                        // cleared list stays empty. With one or more rows, the field is replaced
                        // by a new filtered list.
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                clientResponseList = parseData.list.OfType<GetDisasterPlanList.GetDisasterPlanListData>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Supervision of Services ",
                                    new Segment.Model.Properties()
                                    {
                                        { "User Email", Settings.Email},
                                        { "Exception ",ex.StackTrace},
                                        { "Exception Message ", ex.Message}
                                    });
            }
            // This builder call is outside the try, so its exceptions pass to the tap handler's
            // catch and are not tracked under this method's event name.
            SupervisionServices supervisionServices = new SupervisionServices(clientIndex, false, strReportId, isClientReport);
            await supervisionServices.ClientResponse_Report(clientResponseList);
            // Reached only when the builder finishes. If the builder throws, the tap handler's
            // catch hides the overlay instead.
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// The ssn stays empty unless the response code is "102". The report is built either way,
        /// so a failed fetch yields a report with the previous list and an empty ssn.
        /// </summary>
        async Task PrintMedicadeAgreement()
        {
            string ssn = "";
            try
            {
                indicatorLayout.IsVisible = true;
                Analytics.Client.Track(Settings.MobilePhone,
                                "Click on Medicaid Service Agreement",
                                new Segment.Model.Properties()
                                {
                                    { "User Email", Settings.Email }
                                });
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    // The Medicaid, private pay and Dx paths all post to this same agreement
                    // endpoint with the same four key names.
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getMedicaidServiceAgreement",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<GetMedicaidServiceData>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getMedicaidServiceAgreement",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    if (parseData.responseCode.Equals("102"))
                    {
                        // The ssn is taken as soon as the code is "102", even when the list is
                        // empty and the list field is left as it was.
                        ssn = parseData.ssn;
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                // Only medicaideAgreeList is written here. privatePayAgreeList is
                                // filled by the private pay method alone.
                                medicaideAgreeList = parseData.list.OfType<GetMedicaidServiceList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Medicaid Service Agreement ",
                                    new Segment.Model.Properties()
                                    {
                                        { "User Email", Settings.Email},
                                        { "Exception ",ex.StackTrace},
                                        { "Exception Message ", ex.Message}
                                    });
            }
            // Like the other list-based builders, this one is called outside the try, so its
            // failure passes to the caller. Here the caller is the agreement branch's empty catch,
            // and the failure is not recorded.
            MedicaidServiceAgreement medicadeAgreement = new MedicaidServiceAgreement(clientIndex, false, strReportId, isClientReport);
            await medicadeAgreement.MedicadeService_Report(medicaideAgreeList, ssn);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Unlike the Medicaid path, the report is built inside the try. A failed fetch skips the
        /// report entirely, and the overlay is hidden only in the catch.
        /// </summary>
        async Task PrintPrivateServiceAgreement()
        {
            string ssn = "";
            // This method does not show the overlay itself. It relies on the tap handler having
            // shown it before dispatch.
            try
            {
                // The list is cleared first so a "102" response with a null list gives an empty
                // report rather than older data.
                privatePayAgreeList.Clear();
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    // This request sends the session id as the token, while the sibling fetches on
                    // this page send the nurse id.
                    json.Add("jwtToken", Settings.SessionId);
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getMedicaidServiceAgreement",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<GetMedicaidServiceData>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getMedicaidServiceAgreement",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email },
                                { "Response Code ", parseData.responseCode },
                                { "Response Message ", parseData.responseMessage }
                            }
                        );
                    if (parseData.responseCode.Equals("102"))
                    {
                        // For example, a "102" reply with a null list sets ssn and then throws at
                        // the loop, so neither the report nor the ssn is used.
                        ssn = parseData.ssn;
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                privatePayAgreeList = parseData.list.OfType<GetMedicaidServiceList>().ToList();
                            }
                        }
                    }
                }
                // A failure inside the builder is tracked here under this method's name instead of
                // reaching the tap handler.
                PrivatePay_ServiceAgreement privatePayService = new PrivatePay_ServiceAgreement(clientIndex, false, strReportId, isClientReport);
                await privatePayService.PrivateService_Report(privatePayAgreeList, ssn);

            }
            catch (Exception ex)
            {
                indicatorLayout.IsVisible = false;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception",
                                    new Segment.Model.Properties()
                                    {
                                        { "User Email", Settings.Email},
                                        { "Exception Code ", ex.StackTrace },
                                        { "Exception Message ", ex.Message },
                                        { "Exception Class ", "AllDigitalReports" },
                                        { "Exception Function ", "PrintPrivateServiceAgreement" }
                                    });
            }
        }

        /// <summary>
        /// The service record report is built after the try, so it always runs, with fresh data on
        /// "102" and with the previous list otherwise.
        /// </summary>
        async Task PrintServiceReport()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click On Service Record Form",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    // The home care service record endpoint is the only source of
                    // serviceRecordsList, and no other method touches that field.
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getHomeCareServiceRecord",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<ServiceRecords_Response>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getHomeCareServiceRecord",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage},

                            }
                        );
                    // For instance, if a first tap receives two records and a second tap gets a
                    // non-"102" code, both taps build a report with the same two records.
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                serviceRecordsList = parseData.list.OfType<GetServiceRecordsList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Service Record Form ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace},
                                        {"Exception Message ", ex.Message}
                                    });
            }
            // Outside the try, so an exception from this builder reaches the tap handler, which
            // hides the overlay in its catch.
            HCService_Records service_Records = new HCService_Records(clientIndex, false, strReportId, isClientReport);
            await service_Records.Service_Records(serviceRecordsList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// The cost share report is always built after the fetch, using whatever the field holds
        /// when the fetch fails.
        /// </summary>
        async Task PrintCostSharePolicy()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Cost Share Policy",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    // The cost share reply is parsed as CostShareReport, and only its list and
                    // code are used.
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getCostShareCollectionPolicy",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<CostShareReport>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getCostShareCollectionPolicy",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    // A reply without responseCode cannot pass this point. The exception goes to
                    // the catch, and the report is then built from costShareList as it was.
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                costShareList = parseData.list.OfType<GetCostShareList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Cost Share Policy ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace},
                                        {"Exception Message ", ex.Message}
                                    });
            }
            CostShare_Report costshareReport = new CostShare_Report(clientIndex, false, strReportId, isClientReport);
            await costshareReport.CostShareCol_Report(costShareList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// The catch hides the overlay, and the lines after it then build the report and hide the
        /// overlay again, so the report still runs after a failure.
        /// </summary>
        async Task PrintApendixL()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click On Place on Apendix L",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getAppendixLData",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<ApendixL_Response>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getAppendixLData",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                apendixL_List = parseData.list.OfType<GetApendixL_List>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Place on Apendix L",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace},
                                        {"Exception Message ", ex.Message}
                                    });
                indicatorLayout.IsVisible = false;
            }
            // Because the builder also runs after the catch, a failed fetch renders apendixL_List
            // as an earlier tap left it, or as the empty list the field started with.
            ApendixL_Report appendixReport = new ApendixL_Report(clientIndex, false, strReportId, isClientReport);
            await appendixReport.ApendixList(apendixL_List);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// This report needs no server data. The PDF is built locally, saved on the device, and its
        /// stored path is posted to the dashboard.
        /// </summary>
        async Task PrintFinancialAgreement()
        {
            // Created before the try, so a failure in this constructor is not tracked here and
            // goes to the tap handler's catch. It takes only the index and a false flag, not the
            // report id or client flag.
            Print_FinancialAgreement printFinanacial = new Print_FinancialAgreement(clientIndex, false);
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Print Financial Agreement",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                MemoryStream print = await printFinanacial.printFinancialAgreement();
                // The PDF must be saved before the file-store lookup, because that lookup resolves
                // the path of the file just written under the same name.
                await DependencyService.Get<ISave>().Save("Finanacial_Agreement.pdf", "application/pdf", print);
                // The returned string is the stored file's path as the file store reports it. It
                // is inserted into the URL below as is.
                string deviceDocumentUrl = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Finanacial_Agreement.pdf");
                // A fixed media prefix plus the stored path forms the URL that uploadPDFUrl
                // receives.
                var finacialAurl = $"https://storage.example/media/{deviceDocumentUrl}";
                // A new poster is created for each tap and tied to this appointment's index. The
                // report id and client flag are passed on the upload call.
                var PostPdfOnDashboard = new PostPdfOnDashboard(clientIndex);
                // The upload name appends the assessment date. For a date string D it becomes
                // "Finanacial_Agreement_" + D + ".pdf", so an empty date gives
                // "Finanacial_Agreement_.pdf".
                PostPdfOnDashboard.uploadPDFUrl(finacialAurl, "Finanacial_Agreement_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
            }
            catch (Exception ex)
            {
                // A failure in rendering, saving or posting is only tracked. No alert is shown,
                // and the overlay is left for the tap handler to hide.
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Print Financial Agreement",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace},
                                        { "Exception Message", ex.Message}
                                        }
                );
            }
        }

        /// <summary>
        /// This works like the financial agreement: build the PDF locally, save it, resolve the
        /// stored path, and post it under a name ending in the assessment date.
        /// </summary>
        async Task PrintConfirmation()
        {
            // As with the financial form, the builder is constructed outside the try and without
            // the report id or client flag. Those two reach only the upload call.
            Print_Confirmation_Form confirmationForm = new Print_Confirmation_Form(clientIndex, false);
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Print Confirmation Form",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                MemoryStream print = await confirmationForm.PrintMedicaidConfirmation();
                // The save name must match the name used in the lookup on the next line.
                await DependencyService.Get<ISave>().Save("Medicaid_ConfirmationForm.pdf", "application/pdf", print);
                string deviceDocumentUrl = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Medicaid_ConfirmationForm.pdf");
                var pdfUrl = $"https://storage.example/media/{deviceDocumentUrl}";
                var PostPdfOnDashboard = new PostPdfOnDashboard(clientIndex);
                // With assessment date D the dashboard name becomes
                // "Medicaid_ConfirmationForm_D.pdf", while the copy saved on the device keeps the
                // name without the date.
                PostPdfOnDashboard.uploadPDFUrl(pdfUrl, "Medicaid_ConfirmationForm_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                     "Exception on Click Print Confirmation Form",
                                     new Segment.Model.Properties()
                                     {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace},
                                        {"Exception Message ",ex.Message}
                                     }
                );
            }
        }

        /// <summary>
        /// The overlay is shown before the try, and the report is built after it, so both run even
        /// when the request throws.
        /// </summary>
        async Task PrintEmergencyContacts()
        {
            indicatorLayout.IsVisible = true;
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Emergency Contacts Authorization",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    // The emergency contacts reply is parsed as EmergencyContact_Model, and its
                    // list fills emergencyContactsList only in this method.
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getEmergencyContactsAuthorization",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<EmergencyContact_Model>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getEmergencyContactsAuthorization",
                            new Segment.Model.Properties()
                            {
                                {"User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                emergencyContactsList = parseData.list.OfType<GetEmergencyContactsList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Emergency Contacts Authorization ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace },
                                        {"Exception Message ", ex.Message}
                                    }
                );
            }
            EmergencyContacts_Report emergency_report = new EmergencyContacts_Report(clientIndex, false, strReportId, isClientReport);
            // Emergenct_Contacts receives emergencyContactsList, which is never cleared, so a
            // failed fetch renders the contacts from the previous successful tap.
            await emergency_report.Emergenct_Contacts(emergencyContactsList);
            indicatorLayout.IsVisible = false;
        }
        /// <summary>
        /// The refrigerator report is always built, with fresh data on "102" and with the previous
        /// clientsRefList otherwise.
        /// </summary>
        async Task PrintClientRefrigrator()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click On Place on clients refrigerator",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    // The refrigerator sheet data has its own endpoint and its own model,
                    // ClientRefrigratorModel.
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getPlaceOnClientRefrigerator",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<ClientRefrigratorModel>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getPlaceOnClientRefrigerator",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    // A "102" reply whose list is empty keeps clientsRefList unchanged, because
                    // the reassignment sits inside the loop over that list.
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                clientsRefList = parseData.list.OfType<GetClientRefList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Place on clients refrigerator",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace },
                                        {"Exception Message ", ex.Message}
                                    }
                );
            }
            // ClientRef is awaited before the overlay is hidden. An exception from it skips that
            // hide and goes to the tap handler's catch.
            ClientRefrigerator_Report report = new ClientRefrigerator_Report(clientIndex, false, strReportId, isClientReport);
            await report.ClientRef(clientsRefList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// The service waiver report is always built after the fetch, with the field's current
        /// contents.
        /// </summary>
        async Task PrintServiceWaivers()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Service Waivers",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    // The waiver endpoint fills serviceWaiversList. The Vitals Waiver tile uses a
                    // different endpoint and a different list.
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getServiceWaiversData",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<ServiceWaivers_Model>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getServiceWaiversData",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    // Codes such as "104" are only tracked here. No message is shown, and the
                    // report is built from the list as it stands.
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                serviceWaiversList = parseData.list.OfType<GetServiceWaiversList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Service Waivers ",
                                    new Segment.Model.Properties()
                                    {
                                        { "User Email", Settings.Email},
                                        { "Exception ",ex.StackTrace},
                                        { "Exception Message ", ex.Message}
                                    }
                );
            }
            ServiceWaivers_Report report = new ServiceWaivers_Report(clientIndex, false, strReportId, isClientReport);
            await report.serviceWaiver_Report(serviceWaiversList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Client's Rights, HIPAA and Advance Directives all read the same advance directive
        /// endpoint into advanceDirList. Each clears it first, so one report's data never carries
        /// into another.
        /// </summary>
        async Task PrintClientsRight()
        {
            indicatorLayout.IsVisible = true;
            // Because the clear comes before the try, even a tracking failure leaves the list
            // empty for the report built below.
            advanceDirList.Clear();
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Clients Right",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getClientRepresentativeAdvanceDirectives",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<AdvanceDirectiveData>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                        "Response of WS NotesReportsWS/getClientRepresentativeAdvanceDirectives",
                        new Segment.Model.Properties()
                        {
                            { "User Email", Settings.Email},
                            { "Response Code ", parseData.responseCode},
                            { "Response Message ", parseData.responseMessage}
                        }
                    );
                    // With the list already cleared, any code other than "102" produces a rights
                    // report with no rows.
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                advanceDirList = parseData.list.OfType<GetAdvanceDirList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Clients Right ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email },
                                        {"Exception ",ex.StackTrace },
                                        {"Exception Message ", ex.Message }
                                    }
                );
            }
            // ClientsRight is built outside the try, from the list either cleared above or
            // replaced by the reply.
            ClientsRight clientRight_Report = new ClientsRight(clientIndex, false, strReportId, isClientReport);
            await clientRight_Report.ClientRightReport(advanceDirList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// advanceDirList is cleared here, but this report reads clientRebroker_List. That list is
        /// not cleared, so a failed fetch reuses the previous rebroker data.
        /// </summary>
        async Task PrintClientRebroker()
        {
            indicatorLayout.IsVisible = true;
            advanceDirList.Clear();
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Client's Choice to Rebroker",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    // The rebroker reply is parsed as ClientsRebroker_Model and kept in
                    // clientRebroker_List, which no other report reads.
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getClientsChoiceToRebroker",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<ClientsRebroker_Model>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getClientsChoiceToRebroker",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    // A non-"102" code leaves clientRebroker_List as the last successful rebroker
                    // fetch set it, or as the empty list it started with.
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                clientRebroker_List = parseData.list.OfType<GetClientRebrokerList>().ToList();
                            }
                        }
                    }
                }
              }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Client's Choice to Rebroker ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace},
                                        { "Exception Message ", ex.Message}
                                    }
                );
            }
            ClientRebroker_Report clientRebroker_Rep = new ClientRebroker_Report(clientIndex, false, strReportId, isClientReport);
            await clientRebroker_Rep.Rebroker_Report(clientRebroker_List);

            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// HIPAA uses the advance directive endpoint and list, cleared above, so a failed fetch
        /// produces an empty report.
        /// </summary>
        async Task PrintHIPAA()
        {
            indicatorLayout.IsVisible = true;
            advanceDirList.Clear();
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on HIPAA Report",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getClientRepresentativeAdvanceDirectives",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<AdvanceDirectiveData>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                        "Response of WS NotesReportsWS/getClientRepresentativeAdvanceDirectives",
                        new Segment.Model.Properties()
                        {
                            { "User Email", Settings.Email},
                            { "Response Code ", parseData.responseCode},
                            { "Response Message ", parseData.responseMessage}
                        }
                    );
                    // Any code other than "102" leaves the cleared list in place, so the HIPAA
                    // builder gets an empty list rather than rows fetched for another report.
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                advanceDirList = parseData.list.OfType<GetAdvanceDirList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click HIPAA Report ",
                                    new Segment.Model.Properties()
                                    {
                                        { "User Email", Settings.Email},
                                        { "Exception ",ex.StackTrace},
                                        { "Exception Message ", ex.Message}
                                    }
                );
            }
            HIPAA_Report report = new HIPAA_Report(clientIndex, false, strReportId, isClientReport);
            // Hippa_Report is awaited outside the try, so its exceptions are not caught in this
            // method.
            await report.Hippa_Report(advanceDirList);
            indicatorLayout.IsVisible = false;
        }
        /// <summary>
        /// The list is cleared before the fetch, so a failed request gives an empty advance
        /// directive report rather than stale data.
        /// </summary>
        async Task PrintAdvanceDir()
        {
            indicatorLayout.IsVisible = true;
            advanceDirList.Clear();
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Advance Directive",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getClientRepresentativeAdvanceDirectives",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<AdvanceDirectiveData>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                        "Response of WS NotesReportsWS/getClientRepresentativeAdvanceDirectives",
                        new Segment.Model.Properties()
                        {
                            { "User Email", Settings.Email},
                            { "Response Code ", parseData.responseCode},
                            { "Response Message ", parseData.responseMessage}
                        }
                    );
                    // For example, after a rights tap has filled advanceDirList, a directive tap
                    // whose reply is "104" still shows no rows, because of the clear at the top.
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                advanceDirList = parseData.list.OfType<GetAdvanceDirList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Advance Directive ",
                                    new Segment.Model.Properties()
                                    {
                                        { "User Email", Settings.Email},
                                        { "Exception ",ex.StackTrace},
                                        { "Exception Message ", ex.Message}
                                    }
                );
            }
            AdvanceDir_Report advanceDir_Report = new AdvanceDir_Report(clientIndex, false, strReportId, isClientReport);
            await advanceDir_Report.AdvanceDirReport(advanceDirList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// The service policy report is filled from the discharge plan endpoint into
        /// dischargePlanList, cleared first. Discharge, transportation and complaint reports share
        /// this list.
        /// </summary>
        async Task PrintProsperHCA()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Brightfield Service Policy",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                // This clear runs after the click tracking, inside the try. If tracking throws,
                // the clear is skipped and the policy builder receives whatever an earlier
                // discharge-list report left.
                dischargePlanList.Clear();
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getDischargePlanForReport",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<GetDischargePlanData>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getDischargePlanForReport",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                dischargePlanList = parseData.list.OfType<GetDischargePlanList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Brightfield Service Policy ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email },
                                        {"Exception ",ex.StackTrace },
                                        {"Exception Message ", ex.Message }
                                    }
                );
            }
            // The policy builder receives the same discharge-plan rows that the discharge report
            // would receive for the same appointment.
            BradaNix_Policy hcsPolicy = new BradaNix_Policy(clientIndex, false, strReportId, isClientReport);
            await hcsPolicy.BradaNix_Report(dischargePlanList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// The transportation report reads its own endpoint but reuses dischargePlanList and its
        /// model, cleared first so another report's data is not shown.
        /// </summary>
        async Task PrintTransportationPolicy()
        {
            indicatorLayout.IsVisible = true;
            dischargePlanList.Clear();
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Transportation Policy",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getMedicaidTransportationPolicy",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<GetDischargePlanData>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getMedicaidTransportationPolicy",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    if (parseData.responseCode.Equals("102"))
                    {
                        // Naming GetDischargePlanList in the foreach makes C# cast each element to
                        // that type as the loop runs.
                        foreach (GetDischargePlanList items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                dischargePlanList = parseData.list.OfType<GetDischargePlanList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Transportation Policy ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace},
                                        { "Exception Message ", ex.Message }
                                    }
                );
            }
            Transportation_Report tansport_Report = new Transportation_Report(clientIndex, false, strReportId, isClientReport);
            await tansport_Report.MedTransport_Report(dischargePlanList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// The complaint investigation report also shares dischargePlanList, cleared before the
        /// fetch for the same reason.
        /// </summary>
        async Task PrintInvestigation()
        {
            indicatorLayout.IsVisible = true;
            dischargePlanList.Clear();
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Investigation of Complaints",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    // Complaint investigation data comes from its own endpoint but is parsed with
                    // the discharge plan model.
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getInvestigationOfComplaints",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<GetDischargePlanData>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getInvestigationOfComplaints",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (GetDischargePlanList items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                dischargePlanList = parseData.list.OfType<GetDischargePlanList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Investigation of Complaints ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace },
                                        {"Exception Message ", ex.Message }
                                    }
                );
            }
            // The investigation builder gets dischargePlanList either emptied above or replaced by
            // this reply, so a non-"102" code gives it an empty list.
            InvestigationReport investigation = new InvestigationReport(clientIndex, false, strReportId, isClientReport);
            await investigation.Investigation_Report(dischargePlanList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// The list is cleared before the overlay is shown. The order does not matter, since both
        /// run before the request.
        /// </summary>
        async Task PrintDischargePlan()
        {
            dischargePlanList.Clear();
            indicatorLayout.IsVisible = true;
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Discharge Plan",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getDischargePlanForReport",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<GetDischargePlanData>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getDischargePlanForReport",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    // Example: a "102" reply with three rows replaces the field with a new
                    // three-row list. A "102" reply with no rows leaves the cleared list empty.
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (GetDischargePlanList items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                dischargePlanList = parseData.list.OfType<GetDischargePlanList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Discharge Plan ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ", ex.StackTrace },
                                        {"Exception Message ", ex.Message }
                                    }
                );
            }
            DischargePlanReport discharge_Report = new DischargePlanReport(clientIndex, false, strReportId, isClientReport);
            await discharge_Report.DischargePlan_Report(dischargePlanList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// clientResponseList is cleared here, but the report reads personalSupportList. That list
        /// keeps its earlier contents if this fetch fails.
        /// </summary>
        async Task PrintConsentServices()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Personal Support Services",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    clientResponseList.Clear();
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    // The consent support plan reply is parsed as GetPersonalConsentsData and is
                    // the only source of personalSupportList.
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getConsentSupportServicesPlan",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<GetPersonalConsentsData>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getConsentSupportServicesPlan",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    if (parseData.responseCode.Equals("102"))
                    {

                        // There is no loop around this null check, so a "102" response with an
                        // empty list replaces the old data with an empty list.
                        if (parseData.list != null)
                        {
                            // A null list skips this assignment, so personalSupportList keeps the
                            // rows from an earlier successful tap.
                            personalSupportList = parseData.list.OfType<GetPersonalList>().ToList();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Personal Support Services ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace},
                                        {"Exception Message ", ex.Message}
                                    }
                );
            }
            // The consent builder is given personalSupportList whatever the outcome above,
            // including after a tracked exception.
            ConsentSupport personalConsent = new ConsentSupport(clientIndex, false, strReportId, isClientReport);
            await personalConsent.PersonalConsentsReport(personalSupportList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Client's Responsibilities writes clientResponseList, which Supervision of Services also
        /// uses. This method clears the list first, so a failed fetch builds an empty report.
        /// </summary>
        async Task PrintClientResponsbility()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Client's Responsibilities",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                // Cleared after tracking, inside the try. A tracking failure therefore leaves the
                // earlier rows of this shared list in place for the builder below.
                clientResponseList.Clear();
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getClientsResponsibilities",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<GetDisasterPlanList>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getClientsResponsibilities",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                clientResponseList = parseData.list.OfType<GetDisasterPlanList.GetDisasterPlanListData>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Client's Responsibilities ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace},
                                        { "Exception Message ", ex.Message}
                                    }
                );
            }
            // Built from the list as the steps above left it: the reply's rows on a non-empty
            // "102" reply, and otherwise the cleared list.
            ClientResponsibility clientResponsibility = new ClientResponsibility(clientIndex, false, strReportId, isClientReport);
            await clientResponsibility.ClientResponse_Report(clientResponseList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// The disaster plan list is written only on "102". The report is built afterwards in every
        /// case.
        /// </summary>
        async Task PrintDisasterPlan()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Disaster Planning",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getDisasterPlanForReport",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<GetDisasterPlanList>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                        "Response of WS NotesReportsWS/getDisasterPlanForReport",
                        new Segment.Model.Properties()
                        {{ "User Email", Settings.Email},
                            { "Response Code ", parseData.responseCode},
                            { "Response Message ", parseData.responseMessage}
                        }
                    );
                    // A "104" or any other code leaves disasterPlanList as earlier disaster taps
                    // left it, since no clear runs before the request.
                    if (parseData.responseCode.Equals("102"))
                    {

                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                disasterPlanList = parseData.list.OfType<GetDisasterPlanList.GetDisasterPlanListData>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Disaster Planning ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace},
                                        {"Exception Message ", ex.Message}
                                    }
                );
            }
            DisasterPlanReport disaster_Report = new DisasterPlanReport(clientIndex, false, strReportId, isClientReport);
            await disaster_Report.DisasterPlan_Report(disasterPlanList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// The vitals waiver report is always built, with the field's current contents when the
        /// fetch fails.
        /// </summary>
        async Task PrintVitalsConsents()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Vitals Consents",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    // Vitals waiver consent data is parsed as GetVitalsConsentsData and stored in
                    // vitalsConsentsList, which only this method writes.
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getVitalsWaiverConsentPlanForReport",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<GetVitalsConsentsData>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                                "Response of WS NotesReportsWS/getVitalsWaiverConsentPlanForReport",
                                new Segment.Model.Properties()
                                {
                                    { "User Email", Settings.Email},
                                    { "Response Code ", parseData.responseCode},
                                    { "Response Message ", parseData.responseMessage}
                                }
                            );
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                vitalsConsentsList = parseData.list.OfType<GetVitalsConsentsList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Vitals Consents ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace},
                                        { "Exception Message ", ex.Message}
                                    }
                );
            }
            VitalsConsents vitalsConsent = new VitalsConsents(clientIndex, false, strReportId, isClientReport);
            // VitalsConsentsList is a method of the builder that takes the field of the same name.
            await vitalsConsent.VitalsConsentsList(vitalsConsentsList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// The medication profile report is always built, using the previous medicationProfileList
        /// if this fetch fails.
        /// </summary>
        async Task PrintMedication()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Medication Profile",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getMedicationProfileForReport",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<GetMedicationProfileReport>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getMedicationProfileForReport",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                // The list is filtered to
                                // GetMedicationProfileReport.GetMedicationList entries, the nested
                                // type the field is declared with.
                                medicationProfileList = parseData.list.OfType<GetMedicationProfileReport.GetMedicationList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Medication Profile ",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace},
                                        {"Exception Message ", ex.Message}
                                    }
                );
            }
            // Here PrintMedication names a type, not this method, because new and a declaration
            // both expect a type name.
            PrintMedication medication_Report = new PrintMedication(clientIndex, false, strReportId, isClientReport);
            await medication_Report.MedicationProfile(medicationProfileList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// The Dx report is created inside the try after the agreement fetch. It is built only when
        /// the request and parse succeed, and it is not given the fetched list.
        /// </summary>
        async Task PrintDiagnosis()
        {
            indicatorLayout.IsVisible = true;
            // This local list hides the field of the same name, so the agreement data fetched here
            // never reaches the field.
            PrivatePay_ServiceAgreement privatePay = new PrivatePay_ServiceAgreement(clientIndex, false, strReportId, isClientReport);
            List<GetMedicaidServiceList> privatePayAgreeList = new List<GetMedicaidServiceList>();
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                "Click on Print Service Agreement",
                                new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("nurseUUID", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("jwtToken", ((string)Application.Current.Properties["nurseId"]).ToString());
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports + "NotesReportsWS/getMedicaidServiceAgreement",
                        new StringContent(json.ToString(), Encoding.UTF8, data));
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<GetMedicaidServiceData>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getMedicaidServiceAgreement",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email},
                                { "Response Code ", parseData.responseCode},
                                { "Response Message ", parseData.responseMessage}
                            }
                        );
                    // A non-"102" code skips only the copy into the local list. The Dx report
                    // below is still created and started.
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                privatePayAgreeList = parseData.list.OfType<GetMedicaidServiceList>().ToList();
                            }
                        }
                    }
                }
                // FullClientDX receives the same index, report id and client flag as the
                // list-based builders.
                FullClientDX dx = new FullClientDX(clientIndex, false, strReportId, isClientReport);
                // PrintDxReport is called without await, so the overlay shown above is not hidden
                // by this method.
                dx.PrintDxReport();
            }
            catch (Exception ex)
            {
                // Tracked under the agreement event name. No alert is shown, and the tap handler
                // hides the overlay afterwards.
                Analytics.Client.Track(Settings.MobilePhone,
                       "Exception on Click Print Service Agreement",
                       new Segment.Model.Properties()
                       {
                           { "User Email", Settings.Email},
                           { "Exception ",ex.StackTrace},
                           { "Exception Message ", ex.Message}
                       }
                );
            }
        }

        /// <summary>
        /// The care plan report fetches its own data. The overlay is hidden on both the success and
        /// the failure path.
        /// </summary>
        async Task PrintExtendedCarePlan()
        {
            indicatorLayout.IsVisible = true;
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Print Extended Care Plan",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );

                // ClientCarePlan_Report takes the same four arguments as the list builders but is
                // given no data from this page.
                ClientCarePlan_Report carePlanReport = new ClientCarePlan_Report(clientIndex, false, strReportId, isClientReport);
                // Awaited inside the try, so a failure while it runs is tracked under this
                // method's event, and the catch hides the overlay.
                await carePlanReport.PrintReport();
                indicatorLayout.IsVisible = false;

            }
            catch (Exception ex)
            {
                indicatorLayout.IsVisible = false;
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Exception on Click Print Extended Care Plan",
                                    new Segment.Model.Properties()
                                    {
                                        {"User Email", Settings.Email},
                                        {"Exception ",ex.StackTrace},
                                        { "Exception Message ", ex.Message}
                                    }
                );
            }
        }

        /// <summary>
        /// The overlay is shown after the click event is sent, so an exception from tracking skips
        /// the overlay but still builds the report below.
        /// </summary>
        async Task PrintClientInfoForm()
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                    "Click on Print Client Info Form",
                                    new Segment.Model.Properties() { { "User Email", Settings.Email } }
                );
                indicatorLayout.IsVisible = true;
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    // This endpoint takes "uuid" and "loginUUID" (the employee id from settings)
                    // and no token, unlike the NotesReportsWS calls.
                    json.Add("uuid", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("loginUUID", Settings.EmployeUUID);

                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var data = "application/json";
                    // The client information endpoint is outside the NotesReportsWS group and
                    // returns a GetClientInfoFOrm reply.
                    var response = await cl.PostAsync(Settings.BaseUrlReports +
                     "CareContactInformation/getClientInformationFormReport", new StringContent(json.ToString(), Encoding.UTF8, data));

                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var parseData = JsonConvert.DeserializeObject<GetClientInfoFOrm>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS CareContactInformation/getClientInformationFormReport",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email },
                                { "Response Code ", parseData.responseCode },
                                { "Response Message ", parseData.responseMessage }
                            }
                        );
                    if (parseData.responseCode.Equals("102"))
                    {
                        foreach (var items in parseData.list)
                        {
                            if (parseData.list != null)
                            {
                                // CareClientInfoForms is replaced only when the list has at least
                                // one element, because the assignment sits inside the loop over
                                // that list.
                                CareClientInfoForms = parseData.list.OfType<CareClientInfoForm>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This exception is tracked without a class or function label, unlike the category
                // and private pay catches.
                Analytics.Client.Track(Settings.MobilePhone,
                                     "Exception",
                                     new Segment.Model.Properties()
                                     {
                                         {"User Email", Settings.Email },
                                         {"Exception ", ex.StackTrace },
                                         {"Exception Message ", ex.Message }
                                     }
                 );
            }
            // The form builder receives the field after the try in every case, so a failed fetch
            // renders forms from an earlier tap, or none if no fetch has succeeded.
            PrintCareClientInfo clientInfo = new PrintCareClientInfo(clientIndex, false, strReportId, isClientReport);
            await clientInfo.ClientInfoForm_Report(CareClientInfoForms);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// The admission request sends the employee id from settings as nurseUUID and includes no
        /// token field.
        /// </summary>
        async Task PrintAdmissionServicesForm()
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone,
                                     "Click on Print Admission Services Form",
                                     new Segment.Model.Properties() { { "User Email", Settings.Email } }
                 );
                // The overlay is set only after tracking succeeds. A tracking failure goes
                // straight to the catch, and the report below runs without this method having
                // shown it.
                indicatorLayout.IsVisible = true;
                using (var cl = new HttpClient())
                {
                    JObject json = new JObject();
                    // The admission request sends careclientUUID and appointmentId like the
                    // NotesReportsWS calls. Their different position in the object does not change
                    // the JSON's meaning.
                    json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    json.Add("nurseUUID", Settings.EmployeUUID);
                    var data = "application/json";
                    var response = await cl.PostAsync(Settings.BaseUrlReports +
                                                "NotesReportsWS/getAdmissionToSerivces", new StringContent(json.ToString(), Encoding.UTF8, data));

                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    // Parsed as AdmissionForm_Model, whose list is filtered to AdmissionForm
                    // entries below.
                    var parseData = JsonConvert.DeserializeObject<AdmissionForm_Model>(content);
                    Analytics.Client.Track(Settings.MobilePhone,
                            "Response of WS NotesReportsWS/getAdmissionToSerivces",
                            new Segment.Model.Properties()
                            {
                                { "User Email", Settings.Email },
                                { "Response Code ", parseData.responseCode },
                                { "Response Message ", parseData.responseMessage }
                            }
                        );
                    if (parseData.responseCode.Equals("102"))
                    {
                        // As in the consent report, there is no loop. A non-null list replaces
                        // AdmissionForms directly, and a null list keeps the previous forms.
                        if (parseData.list != null)
                        {
                            AdmissionForms = parseData.list.OfType<AdmissionForm>().ToList();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch also records the endpoint name, so a tracked failure shows which
                // request failed.
                Analytics.Client.Track(Settings.MobilePhone,
                                     "Exception",
                                     new Segment.Model.Properties()
                                     {
                                         {"User Email", Settings.Email },
                                         {"Exception ", ex.StackTrace },
                                         {"Exception Message ", ex.Message },
                                         {"Exception WS ", "NotesReportsWS/getAdmissionToSerivces" },
                                     }
                 );
            }
            // The admission report is built whatever the fetch outcome, with the current
            // AdmissionForms.
            AdmissionServices_Report admissionService = new AdmissionServices_Report(clientIndex, false, strReportId, isClientReport);
            await admissionService.AdmissionForm_Report(AdmissionForms);
            // Hidden after the builder returns. If the builder throws, the tap handler's catch
            // hides the overlay instead.
            indicatorLayout.IsVisible = false;
        }
    }
}
