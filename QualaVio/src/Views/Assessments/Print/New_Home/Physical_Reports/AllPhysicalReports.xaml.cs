/*
 * Shows the physical-signature report forms for one scheduled client and prints whichever form the
 * user taps. The constructor starts GetCategory. GetCategory posts the session and agency
 * identifiers, keeps only the category whose name contains "Physical Signature Only", and adds one
 * tappable Frame per subcategory to stackList. Each Frame carries the subcategory name in StyleId,
 * its id in ClassId and its client-report flag in the inner stack's IsClippedToBounds.
 * BtnCategory_Clicked copies the id and flag into strReportId and isClientReport, then routes on
 * the name to a Print method. Most Print methods post the client, nurse, token and appointment
 * identifiers, store the returned rows in a field, and pass that field to a report builder built
 * from clientIndex, flagPhysical, strReportId and isClientReport.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using static QualaVio.Models.Response.GetDisasterPlanList;
using static QualaVio.Models.Response.GetMedicationProfileReport;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Print.New_Home.Physical_Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllPhysicalReports : ContentPage
    {
        /// <summary>
        /// GetCategory attaches this one recognizer instance to every report Frame it builds. The
        /// single Tapped subscription in the constructor therefore covers all of them, and the
        /// handler tells the Frames apart only through the sender.
        /// </summary>
        TapGestureRecognizer report_tap = new TapGestureRecognizer();

        /// <summary>
        /// Passed to every report builder as the physical flag. It starts true, is set true again
        /// in the constructor, and nothing in this class ever changes it.
        /// </summary>
        bool flagPhysical = true;
        /// <summary>
        /// Copied from the tapped Frame's inner StackLayout in BtnCategory_Clicked, so it holds the
        /// subcategory's isClientReport value for the most recent tap. Every Print method reads it
        /// when it constructs its builder or uploads its PDF.
        /// </summary>
        bool isClientReport;

        /// <summary>
        /// Id of the most recently tapped subcategory, taken from the Frame's ClassId, and empty
        /// until the first tap. Every Print method hands it to its builder or to the PDF upload
        /// together with isClientReport.
        /// </summary>
        string strReportId = "";

        Print_Model carePlan;
        /// <summary>
        /// Position of the client in the Home.Date_Shifts collections careClientuuid,
        /// strAppointmentId, strCarePlanType, strStartDate and strAgencyuuid. Every request body
        /// and every builder uses this same index, so it must be in range for all of them, or the
        /// indexer throws inside the calling method's try.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Rows for the Client's Responsibilities and Supervision of Services reports. Both Print
        /// methods write this one field, which therefore holds whichever of the two was last filled
        /// by a "102" response with rows.
        /// </summary>
        List<GetDisasterPlanListData> clientResponseList = new List<GetDisasterPlanListData>();

        /// <summary>
        /// Row caches, one per report. A field is replaced only when its request returns "102" with
        /// at least one row; otherwise it keeps its initial empty list or the rows of an earlier
        /// tap.
        /// </summary>
        List<GetCostShareList> costShareList = new List<GetCostShareList>();
        List<GetServiceRecordsList> serviceRecordsList = new List<GetServiceRecordsList>();
        List<GetMedicaidServiceList> medicaideAgreeList = new List<GetMedicaidServiceList>();
        List<GetClientRefList> clientsRefList = new List<GetClientRefList>();
        List<GetApendixL_List> apendixL_List = new List<GetApendixL_List>();

        /// <summary>
        /// Supervisory visit rows from getSVVisitReportData, handed to Print_SupervisoryVisits
        /// together with svStartList.
        /// </summary>
        List<GetSVDataList> supervisoryVisitList = new List<GetSVDataList>();

        List<GetMedicationList> medicationProfileList = new List<GetMedicationList>();

        List<GetVitalsConsentsList> vitalsConsentsList = new List<GetVitalsConsentsList>();

        /// <summary>
        /// Shared by Transportation Policy, the service policy report, Investigation of Complaints
        /// and Discharge Planning, whose responses all deserialize as GetDischargePlanData. Each of
        /// those methods clears the list before its request, so a failed call leaves it empty
        /// rather than holding another report's rows.
        /// </summary>
        List<GetDischargePlanList> dischargePlanList = new List<GetDischargePlanList>();

        List<GetDisasterPlanListData> disasterPlanList = new List<GetDisasterPlanListData>();

        List<GetPersonalList> personalSupportList = new List<GetPersonalList>();

        /// <summary>
        /// Shared by Statement of Client's Rights, HIPAA Notice and Advance Directives. All three
        /// call getClientRepresentativeAdvanceDirectives and clear this list first.
        /// </summary>
        List<GetAdvanceDirList> advanceDirList = new List<GetAdvanceDirList>();

        List<GetClientRebrokerList> clientRebroker_List = new List<GetClientRebrokerList>();
        /// <summary>
        /// Flattened sVStartData entries from every supervisory visit row. printSVReport clears and
        /// rebuilds it on each "102" response.
        /// </summary>
        List<GetSVStartData> svStartList = new List<GetSVStartData>();

        List<GetServiceWaiversList> serviceWaiversList = new List<GetServiceWaiversList>();

        List<GetEmergencyContactsList> emergencyContactsList = new List<GetEmergencyContactsList>();
        /// <summary>
        /// Rows for the Client Information Form and Admission to Services reports. Their endpoints
        /// take a different request body from the other reports on this page.
        /// </summary>
        List<CareClientInfoForm> CareClientInfoForms = new List<CareClientInfoForm>();
        List<AdmissionForm> AdmissionForms = new List<AdmissionForm>();
        /// <summary>
        /// Rows for the private-pay service agreement. They have the same row type as
        /// medicaideAgreeList but are kept separate and cleared before each request.
        /// </summary>
        List<GetMedicaidServiceList> privatePayAgreeList = new List<GetMedicaidServiceList>();
        /// <summary>
        /// Only inflates the XAML: it loads no categories and wires no tap handler. The page
        /// therefore shows an empty list, and clientIndex stays 0.
        /// </summary>
        public AllPhysicalReports()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the page for one client. clientIndex is assigned first because GetCategory reads
        /// the agency uuid and care plan type at that index.
        /// </summary>
        public AllPhysicalReports(int clientIndex)
        {
            this.clientIndex = clientIndex;
            // Must run before GetCategory, which writes to indicatorLayout and stackList, both
            // created by the XAML.
            InitializeComponent();
            // The returned Task is not awaited. GetCategory runs synchronously until its first
            // await, showing the indicator and sending the request, and then the constructor
            // continues. The Frames appear later, when the response arrives, and any exception is
            // caught and logged inside GetCategory.
            GetCategory();

            // Subscribing after GetCategory has started still covers every Frame. The Frames are
            // created only after the awaited response, and all of them share this recognizer.
            report_tap.Tapped += BtnCategory_Clicked;
            flagPhysical = true;

            // Built from the same client index as the reports.
            carePlan = new Print_Model(clientIndex);
            // AssessmentDate is filled only when blank, so a value set earlier elsewhere is kept.
            // It becomes part of the dashboard file names in PrintFinancialAgreement and
            // PrintConfirmation.
            if (string.IsNullOrWhiteSpace(Settings.AssessmentDate))
            {
                Settings.AssessmentDate = Home.Date_Shifts.strStartDate[clientIndex];
            }
        }

        /// <summary>
        /// Fetches the report category tree for the agency and care plan, then rebuilds stackList
        /// from it. Response code "102" carries data, "104" shows a not-found alert, and any other
        /// code shows a retry alert. A non-2xx status throws from EnsureSuccessStatusCode and lands
        /// in the catch, which hides the indicator and logs without telling the user.
        /// </summary>
        private async Task GetCategory()
        {
            try
            {
                // Shown before the request so the user sees progress. Both the normal path and the
                // catch hide it again.
                indicatorLayout.IsVisible = true;
                // A new HttpClient is created for this one request and disposed when the using
                // block ends.
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    // loginUUID is read at clientIndex, while clientLocationId comes from
                    // SwitchAgency.agencyData at Settings.indexOfClient, a separate index.
                    data.Add("loginUUID", Home.Date_Shifts.strAgencyuuid[clientIndex]);
                    data.Add("clientLocationId", Home.SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
                    data.Add("jwtToken", Settings.SessionId);
                    // The care plan type sent here decides which categories the server returns.
                    // BtnCategory_Clicked reads the same value again to pick the service agreement
                    // builder.
                    data.Add("carePlan", Home.Date_Shifts.strCarePlanType[clientIndex]);
                    var stringContent = "application/json";
                    // The JObject is serialized to JSON text and sent as UTF-8 with an
                    // application/json content type.
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsCategoryWS/getNotesReportsCategory", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    // The whole body is read as a string before Newtonsoft deserializes it into
                    // Res_ReportCategory. A null result or null responseCode makes the Equals
                    // checks below throw into the catch.
                    Res_ReportCategory res = JsonConvert.DeserializeObject<Res_ReportCategory>(await response.Content.ReadAsStringAsync());

                    // Segment's Track takes a user id (here the mobile phone setting), an event
                    // name and a property bag. The response code and message are logged before any
                    // branch, so every outcome is recorded.
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsCategoryWS/getNotesReportsCategory", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    // Codes are compared as strings with exact, case-sensitive matches.
                    if (res.responseCode.Equals("102"))
                    {
                        // A null dataList throws here and is caught. The indicator is then hidden
                        // and the list stays as it was.
                        foreach (CategoryAList dat in res.dataList)
                        {

                            // Categories with a blank name are skipped before the Contains check,
                            // which would otherwise throw on null.
                            if (!string.IsNullOrWhiteSpace(dat.NotesReportsCategory))
                            {
                                // Contains is case-sensitive, so only a category whose name
                                // includes exactly "Physical Signature Only" is rendered; every
                                // other category is skipped.
                                if (dat.NotesReportsCategory.Contains("Physical Signature Only"))
                                {
                                    // The list is cleared when a matching category is found, not
                                    // before the loop. If the response holds several matching
                                    // categories, only the last one's subcategories remain; if
                                    // none match, whatever stackList held stays.
                                    stackList.Children.Clear();

                                    // A matching category without subcategories leaves the list
                                    // cleared and empty.
                                    if (dat.reportsSubCategory != null)
                                    {
                                        foreach (SubCategory subCategory in dat.reportsSubCategory)
                                        {
                                            // Subcategories with a blank name get no Frame, so
                                            // they can never be tapped or routed.
                                            if (!string.IsNullOrWhiteSpace(subCategory.NotesReportsSubCategory))
                                            {
                                                // StyleId carries the subcategory name that
                                                // BtnCategory_Clicked matches against, and ClassId
                                                // carries the id that becomes strReportId. Changing
                                                // either one breaks routing or the report id.
                                                Frame boxCategory = new Frame
                                                {
                                                    BackgroundColor = Color.White,
                                                    BorderColor = Color.Gray,
                                                    Padding = 5,
                                                    HasShadow = false,
                                                    StyleId = subCategory.NotesReportsSubCategory,
                                                    ClassId = subCategory.Id
                                                };

                                                // IsClippedToBounds carries the subcategory's
                                                // isClientReport flag to the tap handler, which
                                                // reads it back through frame.Content. A true value
                                                // also makes this row clip its children to its
                                                // bounds.
                                                StackLayout stackDemographics = new StackLayout
                                                {
                                                    Orientation = StackOrientation.Horizontal,
                                                    IsClippedToBounds = subCategory.isClientReport,

                                                };



                                                // The Frame's Content must stay this StackLayout,
                                                // because BtnCategory_Clicked casts frame.Content to
                                                // StackLayout and any other content type makes that
                                                // cast throw.
                                                boxCategory.Content = stackDemographics;

                                                Label demographics = new Label
                                                {
                                                    Text = subCategory.NotesReportsSubCategory
                                                };

                                                demographics.TextColor = Color.Black;

                                                demographics.BackgroundColor = Color.White;
                                                demographics.Margin = new Thickness(2, 2, 2, 2);
                                                demographics.FontAttributes = FontAttributes.Bold;
                                                // The label's StyleId and ClassId mirror the
                                                // Frame's, but the recognizer sits on the Frame, so
                                                // the handler reads only the Frame's values.
                                                demographics.StyleId = subCategory.NotesReportsSubCategory;
                                                demographics.FontSize = 22;
                                                demographics.ClassId = subCategory.Id;

                                                stackDemographics.Children.Add(demographics);
                                                // EndAndExpand pushes the icon to the right end of
                                                // the horizontal row, with the bold name on the
                                                // left.
                                                Image img = new Image
                                                {
                                                    Source = "view_report.png",
                                                    HeightRequest = 30,
                                                    WidthRequest = 30,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    HorizontalOptions = LayoutOptions.EndAndExpand,
                                                    Margin = new Thickness(0, 0, 5, 0)
                                                };


                                                stackDemographics.Children.Add(img);
                                                stackList.Children.Add(boxCategory);
                                                // The shared recognizer is added after the Frame is
                                                // placed in stackList. A tap anywhere on the Frame,
                                                // including its label and image, raises
                                                // BtnCategory_Clicked with the Frame as sender.
                                                boxCategory.GestureRecognizers.Add(report_tap);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else if (res.responseCode.Equals("104"))
                    {
                        // "104" is shown as no data. Every other code that is not "102" gets the
                        // retry wording below.
                        await DisplayAlert("Message", "Data not found", "Ok");
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not found, Please try again later.", "Ok");
                    }
                    // On the normal path the indicator is hidden only here. An exception from
                    // DisplayAlert goes to the catch, which hides it too.
                    indicatorLayout.IsVisible = false;

                }
            }
            catch (Exception ex)
            {

                indicatorLayout.IsVisible = false;
                // The exception is logged with its stack trace and message and is not rethrown, so
                // the Task that GetCategory returns completes normally.
                Analytics.Client.Track(Settings.MobilePhone, "Exception ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception Code ",ex.StackTrace },
                    { "Exception Message ",ex.Message},
                    { "Exception Class ","MedicaidReport"},
                    { "Exception Function ","GetCategory"},
                });
            }
        }

        /// <summary>
        /// async void is required by the Tapped event signature, so nothing awaits this handler. It
        /// catches exceptions that escape the awaited Print method and logs them itself.
        /// </summary>
        private async void BtnCategory_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Shown before routing; most Print methods show it again themselves, and the line
                // after the routing chain hides it.
                indicatorLayout.IsVisible = true;
                // The sender is always a Frame, because report_tap is attached only to the Frames
                // built in GetCategory.
                var frame = (Frame)sender;
                var stack = (StackLayout)frame.Content;

                // Read before routing because every Print method passes isClientReport to its
                // builder. It and strReportId stay set until the next tap.
                isClientReport = stack.IsClippedToBounds;

                Analytics.Client.Track(Settings.MobilePhone, "Report Click Event Fire", new Segment.Model.Properties
                {
                    { "User Mobile",Settings.MobilePhone},
                    { "Click On ",frame.StyleId}
                });
                // Must be set before the Print call, since each Print method reads this field when
                // it constructs its builder or calls the PDF upload.
                strReportId = frame.ClassId;
                // Routing uses substring matches checked top to bottom, so a name containing
                // several of these phrases goes to the first matching branch. For example,
                // "Medicaid Service Agreement" also contains "Service Agreement" but is caught by
                // its own, earlier branch. A new title must be placed where no earlier phrase is
                // contained in it.
                if (frame.StyleId.Contains("Confirmation Form"))
                {
                    await PrintConfirmation();
                }
                else if (frame.StyleId.Contains("Supervision of Services"))
                {
                    await PrintSuperVServices();
                }
                else if (frame.StyleId.Contains("Cost Share Collection Policy"))
                {
                    await PrintCostSharePolicy();
                }
                else if (frame.StyleId.Contains("Medicaid Service Agreement"))
                {

                    // Errors here, including an out-of-range clientIndex, are swallowed by the
                    // empty catch. They are neither logged nor shown, and the indicator is hidden
                    // by the line after the routing chain.
                    try
                    {
                        // The care plan type picks the builder, not the tapped title. Only an
                        // exact, case-sensitive "privatepay" prints the private-pay agreement;
                        // every other value prints the Medicaid one.
                        if (Home.Date_Shifts.strCarePlanType[clientIndex].Equals("privatepay"))
                        {
                            await PrintPrivateServiceAgreement();
                        }
                        else
                        {
                            await PrintMedicadeAgreement();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (frame.StyleId.Contains("Service Agreement"))
                {

                    // Same choice as the branch above: any other title containing "Service
                    // Agreement" also prints by care plan type, with errors swallowed in the same
                    // way.
                    try
                    {
                        if (Home.Date_Shifts.strCarePlanType[clientIndex].Equals("privatepay"))
                        {
                            await PrintPrivateServiceAgreement();
                        }
                        else
                        {
                            await PrintMedicadeAgreement();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (frame.StyleId.Contains("Private Pay Service Agreement"))
                {
                    try
                    {
                        if (Home.Date_Shifts.strCarePlanType[clientIndex].Equals("privatepay"))
                        {
                            await PrintPrivateServiceAgreement();
                        }
                        else
                        {
                            await PrintMedicadeAgreement();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (frame.StyleId.Contains("Service Record Form"))
                {
                    // Titles from here down are matched only if none of the phrases above occurs
                    // in them.
                    await PrintServiceReport();
                }
                else if (frame.StyleId.Contains("Place on clients refrigerator"))
                {
                    await PrintClientRefrigrator();
                }
                else if (frame.StyleId.Contains("Appendix L"))
                {
                    await PrintApendixL();
                }
                else if (frame.StyleId.Contains("Advance Directives"))
                {
                    await PrintAdvanceDir();
                }
                else if (frame.StyleId.Contains("Client's Choice to Rebroker"))
                {
                    await PrintClientRebroker();
                }
                else if (frame.StyleId.Contains("Client's Responsibilities"))
                {
                    await PrintClientResponsbility();
                }
                else if (frame.StyleId.Contains("Diagnosis List"))
                {
                    await PrintDiagnosis();
                }
                else if (frame.StyleId.Contains("Discharge Planning"))
                {
                    await PrintDischargePlan();
                }
                else if (frame.StyleId.Contains("Disaster Plan Triage Level"))
                {
                    await PrintDisasterPlan();
                }
                else if (frame.StyleId.Contains("Extended Care Plan"))
                {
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
                    await PrintVitalsConsents();
                }
                else if (frame.StyleId.Contains("Supervisory Visit"))
                {
                    // "Supervisory Visit" is checked after "Supervision of Services"; the two
                    // phrases differ, so neither title captures the other.
                    await printSVReport();
                }
                else if (frame.StyleId.Contains("Service Waivers"))
                {
                    await PrintServiceWaivers();
                } else if (frame.StyleId.Contains("Emergency Contacts Authorization"))
                {
                    await PrintEmergencyContacts();
                } else if (frame.StyleId.Contains("Financial Agreement"))
                {
                    await PrintFinancialAgreement();
                } else if (frame.StyleId.Contains("Admission to Services"))
                {
                    await PrintAdmissionServicesForm();
                } else if (frame.StyleId.Contains("Client Information Form"))
                {
                    await PrintClientInfoForm();
                }
                // Reached only when the routed Print method returns normally. A title matching no
                // branch just shows and then hides the indicator.
                indicatorLayout.IsVisible = false;
            }
            catch (Exception ex)
            {

                indicatorLayout.IsVisible = false;
                // Logs under the handler's name; the user sees no alert when a report fails here.
                Analytics.Client.Track(Settings.MobilePhone, "Exception ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception Code ",ex.StackTrace },
                    { "Exception Message ",ex.Message},
                    { "Exception Class ","MedicaidReport"},
                    { "Exception Function ","BtnPrintPdf_Clicked"},
                });
            }
        }

        /// <summary>
        /// Fetches the emergency contacts authorization rows and prints them with
        /// EmergencyContacts_Report. The builder runs after the try/catch, so it runs even when the
        /// request fails, using whatever emergencyContactsList held before.
        /// </summary>
        private async Task PrintEmergencyContacts()
        {
            indicatorLayout.IsVisible = true;

            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Emergency Contacts Authorization", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    // Care client uuid, nurse id, session token and appointment id form the
                    // request body that most report endpoints on this page take.
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    // Application.Current.Properties throws KeyNotFoundException when "nurseId"
                    // was never stored. The catch logs that, and the report is still built from
                    // the existing list.
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getEmergencyContactsAuthorization", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    // EnsureSuccessStatusCode throws HttpRequestException for any non-2xx status,
                    // which skips deserialization and goes straight to the catch.
                    response.EnsureSuccessStatusCode();

                    EmergencyContact_Model res = JsonConvert.DeserializeObject<EmergencyContact_Model>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getEmergencyContactsAuthorization", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    // Only "102" updates the list. Any other code leaves it unchanged and shows no
                    // alert, unlike GetCategory and printSVReport.
                    if (res.responseCode.Equals("102"))
                    {
                        // The body runs once per row, but each pass replaces the field with the
                        // full filtered list, so the result is the same as one assignment. An
                        // empty response list skips the body and leaves the field unchanged; a
                        // null list throws, and the catch logs it.
                        foreach (GetEmergencyContactsList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                // OfType drops null entries while copying, so a response list of
                                // [a, null, b] becomes [a, b].
                                emergencyContactsList = res.list.OfType<GetEmergencyContactsList>().ToList();
                            }
                        }

                    }

                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Emergency Contacts Authorization ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // Constructed after the catch, so the report is produced on every path, failed
            // requests included.
            EmergencyContacts_Report emergency_Report = new EmergencyContacts_Report(clientIndex, flagPhysical, strReportId, isClientReport);
            await emergency_Report.Emergenct_Contacts(emergencyContactsList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Follows the PrintEmergencyContacts flow against getServiceWaiversData.
        /// serviceWaiversList is replaced only on a "102" response with rows, and
        /// ServiceWaivers_Report then prints whatever the list holds. The indicator is switched on
        /// inside the try, after the click has been tracked.
        /// </summary>
        private async Task PrintServiceWaivers()
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Service Waivers", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });
                indicatorLayout.IsVisible = true;

                dischargePlanList.Clear();
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    // Uses the four-field body and posts to the service waivers endpoint; the
                    // response deserializes into ServiceWaivers_Model.
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getServiceWaiversData", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    ServiceWaivers_Model res = JsonConvert.DeserializeObject<ServiceWaivers_Model>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getServiceWaiversData", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {
                        foreach (GetServiceWaiversList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                serviceWaiversList = res.list.OfType<GetServiceWaiversList>().ToList();
                            }
                        }

                    }

                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Service Waivers ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // Runs after the catch, so a failed call still prints, using the list's earlier
            // contents.
            ServiceWaivers_Report serviceWaivers_Report = new ServiceWaivers_Report(clientIndex, flagPhysical, strReportId, isClientReport);
            await serviceWaivers_Report.serviceWaiver_Report(serviceWaiversList);
            indicatorLayout.IsVisible = false;

        }

        /// <summary>
        /// Unlike the other fetchers, this one builds the supervisory visit report only on a "102"
        /// response and shows "Data not found" otherwise. A thrown exception skips both the report
        /// and the alert and is only logged.
        /// </summary>
        private async Task printSVReport()
        {
            indicatorLayout.IsVisible = true;

            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Supervisory Visit", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    // This endpoint takes the keys clientUUID and nurseUuid, not the
                    // careclientUUID and nurseUUID spelling the other report requests use.
                    data.Add("clientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/SVVisitReportWS/getSVVisitReportData", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    Res_SVReportData res = JsonConvert.DeserializeObject<Res_SVReportData>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS SVVisitReportWS/getSVVisitReportData", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });

                    if (res.responseCode.Equals("102"))
                    {
                        // Cleared on each "102" response so start entries from an earlier tap are
                        // not mixed with the current visits.
                        svStartList.Clear();
                        foreach (GetSVDataList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                supervisoryVisitList = res.list.OfType<GetSVDataList>().ToList();
                            }

                            // Flattens each visit's sVStartData into svStartList in row order. For
                            // two visits with 2 and 3 start entries, the list ends with 5 entries,
                            // the first visit's two coming first. A visit whose sVStartData is
                            // null adds nothing.
                            if (dat.sVStartData != null)
                            {
                                foreach (GetSVStartData data11 in dat.sVStartData)
                                {
                                    svStartList.Add(data11);
                                }

                            }
                        }

                        // Built inside the success branch, so the visit rows and the flat
                        // start-entry list it receives both come from this response.
                        Print_SupervisoryVisits print_SupervisoryVisits = new Print_SupervisoryVisits(clientIndex, flagPhysical, strReportId, isClientReport);
                        await print_SupervisoryVisits.PrintSVData(supervisoryVisitList, svStartList);

                    }
                    else
                    {
                        // Any code other than "102" shows this alert and prints nothing.
                        await DisplayAlert("Message", "Data not found", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Supervisory Visit ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }
            // Hidden on every path, including after the catch.
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Prints the Statement of Client's Rights from the same
        /// getClientRepresentativeAdvanceDirectives data used by the HIPAA and Advance Directives
        /// reports. advanceDirList is cleared first, so a failed or empty response gives the
        /// ClientsRight builder an empty list instead of another report's rows.
        /// </summary>
        private async Task PrintClientsRight()
        {
            indicatorLayout.IsVisible = true;
            advanceDirList.Clear();

            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Clients Right", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getClientRepresentativeAdvanceDirectives", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    AdvanceDirectiveData res = JsonConvert.DeserializeObject<AdvanceDirectiveData>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getClientRepresentativeAdvanceDirectives", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    // On "102" with rows the cleared list is replaced; otherwise it stays empty.
                    if (res.responseCode.Equals("102"))
                    {


                        foreach (GetAdvanceDirList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                advanceDirList = res.list.OfType<GetAdvanceDirList>().ToList();
                            }
                        }

                    }

                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Clients Right ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // The builder receives the advance-directive rows; the statement report is produced
            // from them.
            ClientsRight print_SupervisoryVisits = new ClientsRight(clientIndex, flagPhysical, strReportId, isClientReport);
            await print_SupervisoryVisits.ClientRightReport(advanceDirList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Fetches getMedicaidTransportationPolicy into the shared dischargePlanList and prints it
        /// with Transportation_Report; the response deserializes as GetDischargePlanData. Clearing
        /// the shared list first keeps rows left by the discharge, investigation or policy reports
        /// out of this one.
        /// </summary>
        private async Task PrintTransportationPolicy()
        {

            indicatorLayout.IsVisible = true;
            dischargePlanList.Clear();

            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Transportation Policy", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getMedicaidTransportationPolicy", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    GetDischargePlanData res = JsonConvert.DeserializeObject<GetDischargePlanData>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getMedicaidTransportationPolicy", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {


                        foreach (GetDischargePlanList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                dischargePlanList = res.list.OfType<GetDischargePlanList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Transportation Policy ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }


            // Runs after the catch, so a failed call prints the cleared, empty list.
            Transportation_Report transportation_Report = new Transportation_Report(clientIndex, flagPhysical, strReportId, isClientReport);
            await transportation_Report.MedTransport_Report(dischargePlanList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Fetches vitals waiver consent rows and prints them with VitalsConsents.
        /// vitalsConsentsList is not cleared first, so after a failed or empty call the builder
        /// gets the list from the last successful call, or the initial empty list.
        /// </summary>
        private async Task PrintVitalsConsents()
        {
            indicatorLayout.IsVisible = true;

            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Vitals Consents", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    // Posts the four-field body to the vitals waiver consent endpoint; the
                    // response deserializes into GetVitalsConsentsData.
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getVitalsWaiverConsentPlanForReport", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    GetVitalsConsentsData res = JsonConvert.DeserializeObject<GetVitalsConsentsData>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getVitalsWaiverConsentPlanForReport", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {


                        foreach (GetVitalsConsentsList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                vitalsConsentsList = res.list.OfType<GetVitalsConsentsList>().ToList();
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Vitals Consents ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }


            // Always reached, because the builder is constructed after the try/catch.
            VitalsConsents vitalsConsents = new VitalsConsents(clientIndex, flagPhysical, strReportId, isClientReport);
            await vitalsConsents.VitalsConsentsList(vitalsConsentsList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Prints the service policy report through BradaNix_Policy, using data from
        /// getDischargePlanForReport, the same endpoint and row type as PrintDischargePlan.
        /// dischargePlanList is cleared inside the try before the request, so a failed call leaves
        /// it empty.
        /// </summary>
        private async Task PrintProsperHCA()
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Northfield Home Service Policy", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                indicatorLayout.IsVisible = true;

                dischargePlanList.Clear();
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    // Same endpoint as PrintDischargePlan, so both reports are built from
                    // identical rows.
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getDischargePlanForReport", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    GetDischargePlanData res = JsonConvert.DeserializeObject<GetDischargePlanData>(await response.Content.ReadAsStringAsync());
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getMedicaidTransportationPolicy", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {


                        foreach (GetDischargePlanList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                dischargePlanList = res.list.OfType<GetDischargePlanList>().ToList();
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception on Northfield Home Service Policy ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // Constructed after the catch with the possibly empty shared list.
            BradaNix_Policy bradaNix_Policy = new BradaNix_Policy(clientIndex, flagPhysical, strReportId, isClientReport);
            await bradaNix_Policy.BradaNix_Report(dischargePlanList);

            indicatorLayout.IsVisible = false;


        }
        /// <summary>
        /// Fetches the personal support services consent rows into personalSupportList and prints
        /// them with ConsentSupport. personalSupportList is replaced only on a "102" response with
        /// rows.
        /// </summary>
        private async Task PrintConsentServices()
        {

            indicatorLayout.IsVisible = true;

            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Personal Support Services", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    clientResponseList.Clear();
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
                    var stringContent = "application/json";
                    // Posts the four-field body to the consent support services endpoint; the
                    // response deserializes into GetPersonalConsentsData.
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getConsentSupportServicesPlan", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    GetPersonalConsentsData res = JsonConvert.DeserializeObject<GetPersonalConsentsData>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getConsentSupportServicesPlan", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {


                        foreach (GetPersonalList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                personalSupportList = res.list.OfType<GetPersonalList>().ToList();
                            }
                        }

                    }

                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Personal Support Services ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // Built after the catch from whatever personalSupportList holds, so a failed call
            // prints the previous rows or the initial empty list.
            ConsentSupport c = new ConsentSupport(clientIndex, flagPhysical, strReportId, isClientReport);

            await c.PersonalConsentsReport(personalSupportList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Fetches medication profile rows and prints them with PrintMedication. The response type
        /// is GetMedicationProfileReport, and its row type GetMedicationList comes from that class
        /// through the static import.
        /// </summary>
        private async Task PrintMedication()
        {
            indicatorLayout.IsVisible = true;
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Medication Profile", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getMedicationProfileForReport", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    GetMedicationProfileReport res = JsonConvert.DeserializeObject<GetMedicationProfileReport>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getMedicationProfileForReport", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });

                    if (res.responseCode.Equals("102"))
                    {


                        // Replaces medicationProfileList only when the response holds rows, so a
                        // repeat tap after a failure prints the earlier profile.
                        foreach (GetMedicationList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                medicationProfileList = res.list.OfType<GetMedicationList>().ToList();
                            }

                        }

                    }


                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Medication Profile ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // The builder shares its name with this method but is the PrintMedication report
            // class, constructed with the usual index, flag, id and client-report values.
            PrintMedication printMedication = new PrintMedication(clientIndex, flagPhysical, strReportId, isClientReport);
            await printMedication.MedicationProfile(medicationProfileList);

            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Fetches getInvestigationOfComplaints rows into the shared dischargePlanList, which is
        /// cleared first, and prints them with InvestigationReport.
        /// </summary>
        private async Task PrintInvestigation()
        {
            indicatorLayout.IsVisible = true;
            dischargePlanList.Clear();
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Investigation of Complaints", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getInvestigationOfComplaints", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    GetDischargePlanData res = JsonConvert.DeserializeObject<GetDischargePlanData>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getInvestigationOfComplaints", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {


                        foreach (GetDischargePlanList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                dischargePlanList = res.list.OfType<GetDischargePlanList>().ToList();
                            }


                        }
                    }

                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Investigation of Complaints ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }
            // Built after the catch, so it prints an empty list when the request fails.
            InvestigationReport investigationReport = new InvestigationReport(clientIndex, flagPhysical, strReportId, isClientReport);
            await investigationReport.Investigation_Report(dischargePlanList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Prints the HIPAA notice through HIPAA_Report from the advance-directive endpoint's rows.
        /// It shares advanceDirList and its clear-first rule with PrintClientsRight and
        /// PrintAdvanceDir.
        /// </summary>
        private async Task PrintHIPAA()
        {
            indicatorLayout.IsVisible = true;
            advanceDirList.Clear();
            try
            {

                Analytics.Client.Track(Settings.MobilePhone, "Click on HIPAA Report", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    // Same endpoint and body as PrintClientsRight and PrintAdvanceDir; only the
                    // builder differs.
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getClientRepresentativeAdvanceDirectives", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    AdvanceDirectiveData res = JsonConvert.DeserializeObject<AdvanceDirectiveData>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getClientRepresentativeAdvanceDirectives", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {


                        foreach (GetAdvanceDirList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                advanceDirList = res.list.OfType<GetAdvanceDirList>().ToList();
                            }


                        }

                    }

                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click HIPAA Report ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // Receives the advance-directive rows, or an empty list after any failure.
            HIPAA_Report hIPAA_Report = new HIPAA_Report(clientIndex, flagPhysical, strReportId, isClientReport);
            await hIPAA_Report.Hippa_Report(advanceDirList);

            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Makes no request of its own; ClientCarePlan_Report.PrintReport works from the client
        /// index and ids passed to its constructor. Exceptions are logged, and the indicator is
        /// hidden on both paths.
        /// </summary>
        private async Task PrintExtendedCarePlan()
        {
            indicatorLayout.IsVisible = true;
            try
            {

                Analytics.Client.Track(Settings.MobilePhone, "Click on Print Extended Care Plan", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });


                ClientCarePlan_Report extendedCarePlan_Report = new ClientCarePlan_Report(clientIndex, flagPhysical, strReportId, isClientReport);
                await extendedCarePlan_Report.PrintReport();

                // Hidden here on success, and again after the catch by the last line, so both
                // paths end with it hidden.
                indicatorLayout.IsVisible = false;
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Print Extended Care Plan", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }
            indicatorLayout.IsVisible = false;
        }


        /// <summary>
        /// Fetches disaster plan rows (GetDisasterPlanList response, GetDisasterPlanListData rows)
        /// into disasterPlanList and prints them with DisasterPlanReport. The list is not cleared
        /// first.
        /// </summary>
        private async Task PrintDisasterPlan()
        {

            indicatorLayout.IsVisible = true;

            try
            {

                Analytics.Client.Track(Settings.MobilePhone, "Click on Disaster Planning", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });


                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    // Posts the four-field body to the disaster plan endpoint.
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getDisasterPlanForReport", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    GetDisasterPlanList res = JsonConvert.DeserializeObject<GetDisasterPlanList>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getDisasterPlanForReport", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {
                        foreach (GetDisasterPlanListData dat in res.list)

                        {
                            if (res.list != null)
                            {
                                disasterPlanList = res.list.OfType<GetDisasterPlanListData>().ToList();
                            }


                        }
                    }
                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Disaster Planning ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }
            // Built after the catch, so a failed call prints the last successful rows or the
            // initial empty list.
            DisasterPlanReport disasterPlanReport = new DisasterPlanReport(clientIndex, flagPhysical, strReportId, isClientReport);
            await disasterPlanReport.DisasterPlan_Report(disasterPlanList);
            indicatorLayout.IsVisible = false;

        }

        /// <summary>
        /// Clears the shared dischargePlanList before showing the indicator, fills it from
        /// getDischargePlanForReport, and prints it with DischargePlanReport.
        /// </summary>
        private async Task PrintDischargePlan()
        {
            dischargePlanList.Clear();
            indicatorLayout.IsVisible = true;

            try
            {


                Analytics.Client.Track(Settings.MobilePhone, "Click on Discharge Plan", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getDischargePlanForReport", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    GetDischargePlanData res = JsonConvert.DeserializeObject<GetDischargePlanData>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getDischargePlanForReport", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {
                        foreach (GetDischargePlanList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                dischargePlanList = res.list.OfType<GetDischargePlanList>().ToList();
                            }


                        }
                    }
                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Discharge Plan ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // Runs on every path; after a failure the list is the empty one left by the clear.
            DischargePlanReport dischargePlanReport = new DischargePlanReport(clientIndex, flagPhysical, strReportId, isClientReport);
            await dischargePlanReport.DischargePlan_Report(dischargePlanList);
            indicatorLayout.IsVisible = false;

        }

        /// <summary>
        /// FullClientDX builds the diagnosis report from the client index and ids. It runs only
        /// when the getMedicaidServiceAgreement request before it completes without throwing,
        /// because both sit in the same try.
        /// </summary>
        private async Task PrintDiagnosis()
        {

            indicatorLayout.IsVisible = true;
            PrivatePay_ServiceAgreement privatePay_ServiceAgreement = new PrivatePay_ServiceAgreement(clientIndex, flagPhysical, strReportId, isClientReport);
            try
            {

                Analytics.Client.Track(Settings.MobilePhone, "Click on Print Service Agreement", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
                    var stringContent = "application/json";
                    // A non-2xx status or a missing nurseId throws here and skips the diagnosis
                    // report below.
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getMedicaidServiceAgreement", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    GetMedicaidServiceData res = JsonConvert.DeserializeObject<GetMedicaidServiceData>(await response.Content.ReadAsStringAsync());
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getMedicaidServiceAgreement", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });

                    if (res.responseCode.Equals("102"))
                    {


                        foreach (GetMedicaidServiceList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                res.list.OfType<GetMedicaidServiceList>().ToList();
                            }
                        }
                    }
                }

                // Placed inside the try, so any failure above skips the diagnosis report entirely
                // and is only logged.
                FullClientDX fullClientDX = new FullClientDX(clientIndex, flagPhysical, strReportId, isClientReport);
                fullClientDX.PrintDxReport();
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Print Service Agreement", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // Hidden on both the success and the failure path.
            indicatorLayout.IsVisible = false;
        }



        /// <summary>
        /// Fetches client responsibilities rows, which share the GetDisasterPlanList response
        /// shape, into clientResponseList and prints them with ClientResponsibility. The field is
        /// shared with PrintSuperVServices and is replaced only on a "102" response with rows.
        /// </summary>
        private async Task PrintClientResponsbility()
        {
            indicatorLayout.IsVisible = true;

            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Client's Responsibilities", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    // Posts the four-field body to the client responsibilities endpoint.
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getClientsResponsibilities", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    GetDisasterPlanList res = JsonConvert.DeserializeObject<GetDisasterPlanList>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getClientsResponsibilities", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {
                        foreach (GetDisasterPlanListData dat in res.list)

                        {
                            if (res.list != null)
                            {
                                clientResponseList = res.list.OfType<GetDisasterPlanListData>().ToList();
                            }


                        }

                    }

                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Client's Responsibilities ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // Built after the catch from the current contents of clientResponseList.
            ClientResponsibility clientResponsibility = new ClientResponsibility(clientIndex, flagPhysical, strReportId, isClientReport);
            await clientResponsibility.ClientResponse_Report(clientResponseList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Fetches rebroker-choice rows into clientRebroker_List and prints them with
        /// ClientRebroker_Report. clientRebroker_List is replaced only on a "102" response with
        /// rows.
        /// </summary>
        private async Task PrintClientRebroker()
        {
            indicatorLayout.IsVisible = true;
            advanceDirList.Clear();
            try
            {

                Analytics.Client.Track(Settings.MobilePhone, "Click on Client's Choice to Rebroker", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    // Posts the four-field body; the response deserializes into
                    // ClientsRebroker_Model.
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getClientsChoiceToRebroker", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    ClientsRebroker_Model res = JsonConvert.DeserializeObject<ClientsRebroker_Model>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getClientsChoiceToRebroker", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {


                        foreach (GetClientRebrokerList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                clientRebroker_List = res.list.OfType<GetClientRebrokerList>().ToList();
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Client's Choice to Rebroker ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // Always constructed, after the catch, from the current clientRebroker_List.
            ClientRebroker_Report clientRebroker_Report = new ClientRebroker_Report(clientIndex, flagPhysical, strReportId, isClientReport);
            await clientRebroker_Report.Rebroker_Report(clientRebroker_List);

            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// The third user of getClientRepresentativeAdvanceDirectives. It clears advanceDirList,
        /// refills it on a "102" response with rows, and prints with AdvanceDir_Report.
        /// </summary>
        private async Task PrintAdvanceDir()
        {
            indicatorLayout.IsVisible = true;
            advanceDirList.Clear();
            try
            {

                Analytics.Client.Track(Settings.MobilePhone, "Click on Advance Directive", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getClientRepresentativeAdvanceDirectives", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    AdvanceDirectiveData res = JsonConvert.DeserializeObject<AdvanceDirectiveData>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getClientRepresentativeAdvanceDirectives", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {


                        foreach (GetAdvanceDirList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                advanceDirList = res.list.OfType<GetAdvanceDirList>().ToList();
                            }




                        }

                    }

                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Advance Directive ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // On failure the builder receives the empty list left by the clear at the top.
            AdvanceDir_Report advanceDir_Report = new AdvanceDir_Report(clientIndex, flagPhysical, strReportId, isClientReport);
            await advanceDir_Report.AdvanceDirReport(advanceDirList);

            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Fetches getAppendixLData rows (ApendixL_Response) into apendixL_List and prints them
        /// with ApendixL_Report. The list is not cleared first.
        /// </summary>
        private async Task PrintApendixL()
        {
            indicatorLayout.IsVisible = true;

            try
            {

                Analytics.Client.Track(Settings.MobilePhone, "Click On Place on Apendix L", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getAppendixLData", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    ApendixL_Response res = JsonConvert.DeserializeObject<ApendixL_Response>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getAppendixLData", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {


                        foreach (GetApendixL_List dat in res.list)

                        {
                            if (res.list != null)
                            {
                                apendixL_List = res.list.OfType<GetApendixL_List>().ToList();
                            }


                        }

                    }

                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Place on Apendix L", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // Built after the catch, so a failed call reuses earlier rows or the initial empty
            // list.
            ApendixL_Report apendixL_Report = new ApendixL_Report(clientIndex, flagPhysical, strReportId, isClientReport);
            await apendixL_Report.ApendixList(apendixL_List);

            indicatorLayout.IsVisible = false;
        }


        /// <summary>
        /// Fetches the place-on-refrigerator rows (ClientRefrigratorModel) into clientsRefList and
        /// prints them with ClientRefrigerator_Report. The list is replaced only on a "102"
        /// response with rows.
        /// </summary>
        private async Task PrintClientRefrigrator()
        {
            indicatorLayout.IsVisible = true;

            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click On Place on clients refrigerator", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getPlaceOnClientRefrigerator", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    ClientRefrigratorModel res = JsonConvert.DeserializeObject<ClientRefrigratorModel>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getPlaceOnClientRefrigerator", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {
                        foreach (GetClientRefList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                clientsRefList = res.list.OfType<GetClientRefList>().ToList();
                            }


                        }

                    }

                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Place on clients refrigerator", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }
            // Runs after the catch on every path.
            ClientRefrigerator_Report clientRefrigerator_Report = new ClientRefrigerator_Report(clientIndex, flagPhysical, strReportId, isClientReport);
            await clientRefrigerator_Report.ClientRef(clientsRefList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Fetches the home care service record rows into serviceRecordsList and prints them with
        /// HCService_Records. The catch hides the indicator, but the builder still runs after it,
        /// and the last line hides the indicator again.
        /// </summary>
        private async Task PrintServiceReport()
        {
            indicatorLayout.IsVisible = true;

            try
            {

                Analytics.Client.Track(Settings.MobilePhone, "Click On Service Record Form", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    // Posts the four-field body; the response deserializes into
                    // ServiceRecords_Response.
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getHomeCareServiceRecord", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    ServiceRecords_Response res = JsonConvert.DeserializeObject<ServiceRecords_Response>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getHomeCareServiceRecord", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {
                        foreach (GetServiceRecordsList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                serviceRecordsList = res.list.OfType<GetServiceRecordsList>().ToList();
                            }


                        }
                    }

                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Service Record Form ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
                indicatorLayout.IsVisible = false;
            }

            // Reached on success and on failure, with the current serviceRecordsList.
            HCService_Records hCService_Records = new HCService_Records(clientIndex, flagPhysical, strReportId, isClientReport);
            await hCService_Records.Service_Records(serviceRecordsList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Fetches cost share collection policy rows (CostShareReport) into costShareList and
        /// prints them with CostShare_Report. As in PrintServiceReport, the catch hides the
        /// indicator before the builder still runs.
        /// </summary>
        private async Task PrintCostSharePolicy()
        {
            indicatorLayout.IsVisible = true;

            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Cost Share Policy", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getCostShareCollectionPolicy", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    CostShareReport res = JsonConvert.DeserializeObject<CostShareReport>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getCostShareCollectionPolicy", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {
                        foreach (GetCostShareList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                costShareList = res.list.OfType<GetCostShareList>().ToList();
                            }


                        }
                    }

                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Cost Share Policy ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
                indicatorLayout.IsVisible = false;
            }

            // Constructed after the catch; a failed call prints the last successful rows or the
            // initial empty list.
            CostShare_Report costShare_Report = new CostShare_Report(clientIndex, flagPhysical, strReportId, isClientReport);
            await costShare_Report.CostShareCol_Report(costShareList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Fetches the required supervision of services rows into clientResponseList and prints
        /// them through SupervisionServices.ClientResponse_Report.
        /// </summary>
        private async Task PrintSuperVServices()
        {
            indicatorLayout.IsVisible = true;

            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Supervision of Services", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });
                using (HttpClient client = new HttpClient())
                {
                    // Cleared before the request, so a failed call hands SupervisionServices an
                    // empty list rather than rows stored by PrintClientResponsbility.
                    clientResponseList.Clear();
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getRequiredSupervisionOfServices", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    GetDisasterPlanList res = JsonConvert.DeserializeObject<GetDisasterPlanList>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getRequiredSupervisionOfServices", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });
                    if (res.responseCode.Equals("102"))
                    {

                        foreach (GetDisasterPlanListData dat in res.list)

                        {
                            if (res.list != null)
                            {
                                clientResponseList = res.list.OfType<GetDisasterPlanListData>().ToList();
                            }


                        }
                    }

                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Supervision of Services ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
                indicatorLayout.IsVisible = false;
            }

            // Runs after the catch with the cleared or refilled shared list.
            SupervisionServices supervisionServices = new SupervisionServices(clientIndex, flagPhysical, strReportId, isClientReport);
            await supervisionServices.ClientResponse_Report(clientResponseList);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Unlike the fetch-and-print methods, this renders a PDF locally and publishes it. The
        /// print class returns a MemoryStream, the platform ISave service stores it under a fixed
        /// file name, and IFileStore returns the stored name. PostPdfOnDashboard then receives the
        /// media URL built from that name and a dashboard file name carrying
        /// Settings.AssessmentDate.
        /// </summary>
        private async Task PrintFinancialAgreement()
        {
            indicatorLayout.IsVisible = true;
            // Constructed with clientIndex and flagPhysical only; the report id and client flag go
            // to the upload call instead.
            Print_FinancialAgreement print_FinancialAgreement = new Print_FinancialAgreement(clientIndex, flagPhysical);

            try
            {


                Analytics.Client.Track(Settings.MobilePhone, "Click on Print Financial Agreement", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });
                MemoryStream stream = await print_FinancialAgreement.printFinancialAgreement();

                // Save and Get_PDFFileStream use the same fixed name, so the look-up finds the
                // file that Save has just written.
                await DependencyService.Get<ISave>().Save("Finanacial_Agreement.pdf", "application/pdf", stream);

                string fileName = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Finanacial_Agreement.pdf");

                // The URL is the storage base followed directly by the returned name, with no
                // escaping, so the name must already be usable in a URL.
                string strPdfUrl = "https://storage.garsania.example/media/" + fileName;

                PostPdfOnDashboard postPdfOnDashboard = new PostPdfOnDashboard(clientIndex);
                // The dashboard name is the fixed prefix plus AssessmentDate: a date value D gives
                // "Finanacial_Agreement_D.pdf". AssessmentDate was defaulted in the constructor,
                // so it is the client's start date unless it was set earlier.
                postPdfOnDashboard.uploadPDFUrl(strPdfUrl, "Finanacial_Agreement_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
            }
            catch (Exception ex)
            {


                Analytics.Client.Track(Settings.MobilePhone, "Exception on Print Financial Agreement", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception " , ex.StackTrace},
                    { "Exception Message",ex.Message}
                });
            }

            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Follows the same render, save, look-up and upload sequence as PrintFinancialAgreement,
        /// using Print_Confirmation_Form's Medicaid confirmation stream and the
        /// Medicaid_ConfirmationForm file names.
        /// </summary>
        private async Task PrintConfirmation()
        {
            indicatorLayout.IsVisible = true;
            Print_Confirmation_Form print_Confirmation_Form = new Print_Confirmation_Form(clientIndex, flagPhysical);

            try
            {


                Analytics.Client.Track(Settings.MobilePhone, "Click on Print Confirmation Form", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });
                MemoryStream stream = await print_Confirmation_Form.PrintMedicaidConfirmation();
                await DependencyService.Get<ISave>().Save("Medicaid_ConfirmationForm.pdf", "application/pdf", stream);

                // Looks up the name that the Save call above has just written.
                string fileName = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Medicaid_ConfirmationForm.pdf");
                string strPdfUrl = "https://storage.garsania.example/media/" + fileName;

                PostPdfOnDashboard postPdfOnDashboard = new PostPdfOnDashboard(clientIndex);
                // The dashboard entry is named with the same AssessmentDate suffix rule as the
                // financial agreement, and carries the tapped report id and client flag.
                postPdfOnDashboard.uploadPDFUrl(strPdfUrl, "Medicaid_ConfirmationForm_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
            }
            catch (Exception ex)
            {


                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Print Confirmation Form", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception " , ex.StackTrace},
                    { "Exception Message ",ex.Message}
                });
            }

            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Fetches the Medicaid service agreement rows plus the ssn field from
        /// getMedicaidServiceAgreement and passes both to MedicaidServiceAgreement. ssn starts
        /// empty and is set only on a "102" response, so a failed call prints with an empty ssn and
        /// whatever medicaideAgreeList held before.
        /// </summary>
        private async Task PrintMedicadeAgreement()
        {
            indicatorLayout.IsVisible = true;
            string ssn = "";

            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Medicaid Service Agreement", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                });

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getMedicaidServiceAgreement", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    GetMedicaidServiceData res = JsonConvert.DeserializeObject<GetMedicaidServiceData>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getMedicaidServiceAgreement", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });

                    if (res.responseCode.Equals("102"))
                    {

                        // Taken before the row loop, so it is set on a "102" response even when
                        // the row list is empty.
                        ssn = res.ssn;
                        foreach (GetMedicaidServiceList dat in res.list)

                        {
                            if (res.list != null)
                            {
                                medicaideAgreeList = res.list.OfType<GetMedicaidServiceList>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Medicaid Service Agreement ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // Built after the catch, so the agreement prints on every path with the current rows
            // and ssn.
            MedicaidServiceAgreement medicaidServiceAgreement = new MedicaidServiceAgreement(clientIndex, flagPhysical, strReportId, isClientReport);
            await medicaidServiceAgreement.MedicadeService_Report(medicaideAgreeList, ssn);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Calls the same getMedicaidServiceAgreement endpoint as PrintMedicadeAgreement, but
        /// stores the rows in privatePayAgreeList and prints them with PrivatePay_ServiceAgreement.
        /// It neither shows the indicator nor tracks a click; BtnCategory_Clicked has already shown
        /// the indicator and hides it after this returns. The builder sits inside the try, so any
        /// request failure skips the report and is only logged.
        /// </summary>
        private async Task PrintPrivateServiceAgreement()
        {
            string ssn = "";
            try
            {
                // Cleared first, so on a "102" response with no rows the agreement prints with an
                // empty list.
                privatePayAgreeList.Clear();
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getMedicaidServiceAgreement", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    GetMedicaidServiceData res = JsonConvert.DeserializeObject<GetMedicaidServiceData>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getMedicaidServiceAgreement", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage }
                    });

                    if (res.responseCode.Equals("102"))
                    {
                        // Like the Medicaid version, ssn is taken from the response before the
                        // rows are copied.
                        ssn = res.ssn;
                        foreach (GetMedicaidServiceList dat in res.list)
                        {
                            if (res.list != null)
                            {
                                privatePayAgreeList = res.list.OfType<GetMedicaidServiceList>().ToList();
                            }
                        }
                    }
                }
                // Passes the literal true as the physical flag; this matches flagPhysical, which
                // never changes in this class.
                PrivatePay_ServiceAgreement privatePay_ServiceAgreement = new PrivatePay_ServiceAgreement(clientIndex, true, strReportId, isClientReport);

                await privatePay_ServiceAgreement.PrivateService_Report(privatePayAgreeList, ssn);
            }
            catch (Exception ex)
            {
                // Hides the indicator before logging, because this method is left without
                // printing.
                indicatorLayout.IsVisible = false;
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception Code ",ex.StackTrace },
                    { "Exception Message ",ex.Message},
                    { "Exception Class ","AllDigitalReports"},
                    { "Exception Function ","PrintPrivateServiceAgreement"},
                });
            }
        }

        /// <summary>
        /// Uses a different service and body: uuid, loginUUID from Settings.EmployeUUID and the
        /// appointment id, with no session token. The rows go to CareClientInfoForms, and
        /// PrintCareClientInfo prints them even after a failure, using the previous list.
        /// </summary>
        private async Task PrintClientInfoForm()
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Print Client Info Form", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},

                });

                indicatorLayout.IsVisible = true;

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    // The care client uuid is sent under the key "uuid" for this endpoint.
                    data.Add("uuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("loginUUID", Settings.EmployeUUID);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                    var stringContent = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareContactInformation/getClientInformationFormReport", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    // The body is read into a string first and then deserialized into
                    // GetClientInfoFOrm.
                    var content = await response.Content.ReadAsStringAsync();
                    GetClientInfoFOrm res = JsonConvert.DeserializeObject<GetClientInfoFOrm>(content);

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareContactInformation/getClientInformationFormReport", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage },
                    });
                    if (res.responseCode.Equals("102"))
                    {
                        foreach (CareClientInfoForm dat in res.list)
                        {
                            if (res.list != null)
                            {
                                CareClientInfoForms = res.list.OfType<CareClientInfoForm>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Medicaid Service Agreement ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // Built after the catch; the builder receives CareClientInfoForms as last filled.
            PrintCareClientInfo medicaidServiceAgreement = new PrintCareClientInfo(clientIndex, flagPhysical, strReportId, isClientReport);
            await medicaidServiceAgreement.ClientInfoForm_Report(CareClientInfoForms);
            indicatorLayout.IsVisible = false;
        }

        /// <summary>
        /// Posts the care client uuid, the appointment id and Settings.EmployeUUID as nurseUUID,
        /// with no session token and no read of nurseId from Application properties, so it does not
        /// depend on that key being stored. The rows go to AdmissionForms for
        /// AdmissionServices_Report.
        /// </summary>
        private async Task PrintAdmissionServicesForm()
        {

            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Print Admission Services Form", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},

                });

                indicatorLayout.IsVisible = true;

                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
                    data.Add("nurseUUID", Settings.EmployeUUID);

                    var stringContent = "application/json";
                    // A non-2xx status throws into the catch, and AdmissionForms keeps its earlier
                    // contents.
                    HttpResponseMessage response = await client.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getAdmissionToSerivces", new StringContent(data.ToString(), Encoding.UTF8, stringContent));
                    response.EnsureSuccessStatusCode();

                    var content = await response.Content.ReadAsStringAsync();
                    AdmissionForm_Model res = JsonConvert.DeserializeObject<AdmissionForm_Model>(content);

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsWS/getAdmissionToSerivces", new Segment.Model.Properties
                    {
                        { "User Email",Settings.Email},
                    { "Response Code ",res.responseCode},
                    { "Response Message ",res.responseMessage },
                    });
                    // On "102" with rows, AdmissionForms is replaced by the non-null rows of this
                    // response.
                    if (res.responseCode.Equals("102"))
                    {
                        foreach (AdmissionForm dat in res.list)
                        {
                            if (res.list != null)
                            {
                                AdmissionForms = res.list.OfType<AdmissionForm>().ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception on Click Medicaid Service Agreement ", new Segment.Model.Properties
                {
                    { "User Email",Settings.Email},
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message}
                });
            }

            // Runs after the catch on every path, so the admission report is produced even when
            // the request fails.
            AdmissionServices_Report medicaidServiceAgreement = new AdmissionServices_Report(clientIndex, flagPhysical, strReportId, isClientReport);
            await medicaidServiceAgreement.AdmissionForm_Report(AdmissionForms);
            indicatorLayout.IsVisible = false;
        }
    }
}
