/*
 * Fetches one care client's records from the remote web service and reshapes them into plain
 * objects, lists and ready-made English sentences for printed care-plan and report pages. Every
 * public fetch method takes a clientIndex into the shared Home.Date_Shifts collections, builds a
 * JSON body (usually the client UUID plus the nurse UUID), POSTs it, and reads the reply only when
 * its response code is "102". The methods do not call each other and need no set order; callers
 * can run them one by one or together. Some wrap their work in a catch-all and return an empty
 * object on any failure, while the rest let HTTP, index and deserialization exceptions reach the
 * caller. The nested classes are the JSON shapes that Newtonsoft.Json fills, together with the
 * flattened print models the methods return.
 */
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.History;
using QualaVio.Views.Assessments.Recurring_Assessments.Information;
using static QualaVio.Views.Assessments.Recurring_Assessments.Information.InitialInfo_Rec;
using QualaVio.Views.Assessments.Recurring_Assessments.Treatment;
using static QualaVio.Views.Assessments.Recurring_Assessments.Treatment.Diagnoses_Rec;
using static QualaVio.Views.Assessments.Recurring_Assessments.Treatment.Treatments_Treat;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Home = QualaVio.Views.Home;
using Nationality = QualaVio.Views.Assessments.Recurring_Assessments.Information.Nationality;
using Surgical_History = QualaVio.Views.Assessments.Recurring_Assessments.History.Surgical_History;
using Treatments_Treat = QualaVio.Views.Assessments.Recurring_Assessments.Treatment.Treatments_Treat;

namespace QualaVio.Models.OtherModels
{
    /// <summary>
    /// Holds no per-client state: the only field is the nurse id read once at construction, and
    /// each method looks up the client through Home.Date_Shifts by index on every call. Because no
    /// data is cached, repeated calls always go back to the server and may return newer data.
    /// </summary>
    public class GetClientsData
    {
        /// <summary>
        /// Read once when the object is created, so Application.Current.Properties must already
        /// hold "nurseId" at that moment; if the key is missing, the dictionary indexer throws and
        /// construction fails. Several later methods ignore this copy and read the property again
        /// on each call, so a nurse change after construction affects only those methods.
        /// </summary>
        string nurseUUID = Application.Current.Properties["nurseId"].ToString();
        /// <summary>
        /// Returns the client's diagnosis records exactly as the server sends them. An empty list
        /// means the response code was not "102"; HTTP errors, a bad index and a reply whose list
        /// is empty all throw to the caller instead.
        /// </summary>
        public async Task<List<SingleDx>> GetClientsDiagnosis(int clientIndex)
        {
            List<SingleDx> listDx = new List<SingleDx>();
            // Each method creates its own HttpClient and disposes it when the using block ends, so
            // no connection settings or headers carry over from one call to the next.
            using (HttpClient client = new HttpClient())
            {
                JObject data = new JObject();
                // clientIndex selects the client from the shared careClientuuid collection in
                // Home.Date_Shifts, so it must be a valid position there. An out-of-range index
                // throws before any request is sent.
                data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                data.Add("nurseUuid", nurseUUID);

                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientDiagnosisWS/getCareClientDiagnosis", new StringContent(content, Encoding.UTF8, contentType));
                // Throws HttpRequestException for any non-success HTTP status. There is no catch
                // here, so the caller receives the exception and gets no partial list.
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<JsonGetResponse>(jsonResults);
                // Only a reply carrying response code "102" is read; any other code, including a
                // well-formed error reply, leaves the list empty.
                if (result.ResponseCode.Equals("102"))
                {
                    // Only the first element of the reply list is used, and its diagnosisList must
                    // be present: a list with zero entries or a missing diagnosisList throws
                    // rather than returning an empty result.
                    foreach (SingleDx single in result.list[0].diagnosisList)
                    {
                        listDx.Add(single);
                    }
                }
            }
            return listDx;
        }

        /// <summary>
        /// Builds one display entry per agency address record. Each entry gets a single-line
        /// FullAddress plus the contact number and logo when present; Address, City and the other
        /// parts are not copied onto the returned objects.
        /// </summary>
        public async Task<List<AgencyAddressClientData>> GetClientsAgencyAddress(int clientIndex)
        {
            List<AgencyAddressClientData> agencyAddress = new List<AgencyAddressClientData>();
            // Reassigned from CompanyName at the start of every loop pass, so text from one record
            // never leaks into the next.
            string addresss = "";
            using (HttpClient client = new HttpClient())
            {
                JObject data = new JObject();
                data.Add("careclientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                data.Add("nurseUUID", nurseUUID);
                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NotesReportsWS/getAgencyAddress", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<JsonGetAddressResponse>(jsonResults);
                if (result.responseCode.Equals("102"))
                {
                    foreach (AgencyAddressClientData single in result.list)
                    {
                        // A fresh object is filled for each record instead of reusing the
                        // deserialized one, so only FullAddress, ContactNo and LogoImage are set
                        // and every other property stays null.
                        AgencyAddressClientData add = new AgencyAddressClientData();
                        // Trace: CompanyName "Agency", Address "12 Main St", blank AddressLine,
                        // City "Springfield", State "IL", Zip "62701" gives "Agency 12 Main St
                        // Springfield, IL 62701". Blank or whitespace parts are skipped along with
                        // their separator. A null CompanyName concatenates as an empty string, so
                        // the text then starts with a space.
                        addresss = single.CompanyName;
                        if (!string.IsNullOrWhiteSpace(single.Address))
                        {
                            addresss = addresss + " " + single.Address;
                        }
                        if (!string.IsNullOrWhiteSpace(single.AddressLine))
                        {
                            addresss = addresss + " " + single.AddressLine;
                        }
                        if (!string.IsNullOrWhiteSpace(single.City))
                        {
                            addresss = addresss + " " + single.City;
                        }
                        if (!string.IsNullOrWhiteSpace(single.State))
                        {
                            // State is the only part joined with a comma, which puts it after the
                            // city in the usual "City, ST" form.
                            addresss = addresss + ", " + single.State;
                        }
                        if (!string.IsNullOrWhiteSpace(single.Zip))
                        {
                            addresss = addresss + " " + single.Zip;
                        }
                        add.FullAddress = addresss;
                        // ContactNo and LogoImage are copied only when they are not blank, so
                        // blank values come back as null rather than as empty or whitespace
                        // strings.
                        if (!string.IsNullOrWhiteSpace(single.ContactNo))
                        {
                            add.ContactNo = single.ContactNo;
                        }
                        if (!string.IsNullOrWhiteSpace(single.LogoImage))
                        {
                            add.LogoImage = single.LogoImage;
                        }

                        agencyAddress.Add(add);
                    }
                }
            }
            return agencyAddress;
        }

        /// <summary>
        /// Returns the client contact information as one flat list of strings rather than objects.
        /// For each record it adds, in order, the formatted address, then the contact number only
        /// when it is not blank, then the logo value whether or not it is set.
        /// </summary>
        public async Task<List<string>> GetClientServiceAgreement(int clientIndex)
        {
            List<string> agencyAgreement = new List<string>();
            string addresss = "";
            using (HttpClient client = new HttpClient())
            {
                JObject data = new JObject();
                // This endpoint receives only the client UUID under the key "uuid"; no nurse UUID
                // is sent.
                data.Add("uuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareContactInformation/getCareClientContactInfoByUUID", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                // Reuses the agency-address reply shape, so the address fields are read through
                // AgencyAddressClientData and joined with the same spacing and comma rules as
                // GetClientsAgencyAddress.
                var result = JsonConvert.DeserializeObject<JsonGetAddressResponse>(jsonResults);
                if (result.responseCode.Equals("102"))
                {
                    foreach (AgencyAddressClientData single in result.list)
                    {
                        addresss = single.CompanyName;
                        if (!string.IsNullOrWhiteSpace(single.Address))
                        {
                            addresss = addresss + " " + single.Address;
                        }
                        if (!string.IsNullOrWhiteSpace(single.AddressLine))
                        {
                            addresss = addresss + " " + single.AddressLine;
                        }
                        if (!string.IsNullOrWhiteSpace(single.City))
                        {
                            addresss = addresss + " " + single.City;
                        }
                        if (!string.IsNullOrWhiteSpace(single.State))
                        {
                            addresss = addresss + ", " + single.State;
                        }
                        if (!string.IsNullOrWhiteSpace(single.Zip))
                        {
                            addresss = addresss + " " + single.Zip;
                        }
                        // Positions in the returned list depend on the data. One record with a
                        // contact number gives [address, contact, logo]; without a contact number
                        // it gives [address, logo]. A caller that reads items by position has to
                        // allow for both layouts, and with several records the groups follow one
                        // another.
                        agencyAgreement.Add(addresss);

                        if (!string.IsNullOrWhiteSpace(single.ContactNo))
                        {
                            agencyAgreement.Add(single.ContactNo);
                        }
                        // Added even when LogoImage is null or blank, so every record contributes
                        // at least two entries.
                        agencyAgreement.Add(single.LogoImage);
                    }
                }
            }
            return agencyAgreement;
        }

        /// <summary>
        /// Calls the same diagnosis endpoint as GetClientsDiagnosis but returns only the diagnosis
        /// text of each record, in server order. It deserializes into JsonGetResponseDiagnosis
        /// rather than the nested JsonGetResponse, and it keeps the same first-element and "102"
        /// rules.
        /// </summary>
        public async Task<List<string>> GetDiagnosisName(int clientIndex)
        {
            List<string> listDx = new List<string>();
            using (HttpClient client = new HttpClient())
            {
                JObject data = new JObject();
                data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                data.Add("nurseUuid", nurseUUID);

                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientDiagnosisWS/getCareClientDiagnosis", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<JsonGetResponseDiagnosis>(jsonResults);
                if (result.ResponseCode.Equals("102"))
                {
                    foreach (SingleDx single in result.list[0].diagnosisList)
                    {
                        listDx.Add(single.diagnosis);
                    }
                }
            }

            return listDx;
        }

        /// <summary>
        /// Returns just the surgery names for the client, in server order. An empty list covers a
        /// non-"102" code and a null surgeryList alike.
        /// </summary>
        public async Task<List<string>> GetSurgeriesName(int clientIndex)
        {
            List<string> listSurgery = new List<string>();
            using (HttpClient client = new HttpClient())
            {
                JObject data = new JObject();
                data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                data.Add("nurseUuid", nurseUUID);

                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientMedicalHistoryWS/getCareClientMedicalSurgeries", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<Surgical_History.JsonGetResponse>(jsonResults);
                if (result.ResponseCode.Equals("102"))
                {
                    // A null surgeryList is treated as "no surgeries". The reply list itself must
                    // still have at least one element, or indexing it throws.
                    if (result.list[0].surgeryList != null)
                    {
                        foreach (Surgical_History.Surgery single in result.list[0].surgeryList)
                        {
                            listSurgery.Add(single.surgery);
                        }
                    }
                }
            }

            return listSurgery;
        }


        /// <summary>
        /// Same request and checks as GetSurgeriesName, but returns the full surgery records
        /// instead of their names.
        /// </summary>
        public async Task<List<Surgical_History.Surgery>> GetSurgeriesData(int clientIndex)
        {
            List<Surgical_History.Surgery> listSurgery = new List<Surgical_History.Surgery>();
            using (HttpClient client = new HttpClient())
            {
                JObject data = new JObject();
                data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                data.Add("nurseUuid", nurseUUID);

                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientMedicalHistoryWS/getCareClientMedicalSurgeries", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<Surgical_History.JsonGetResponse>(jsonResults);
                if (result.ResponseCode.Equals("102"))
                {
                    if (result.list[0].surgeryList != null)
                    {
                        foreach (Surgical_History.Surgery single in result.list[0].surgeryList)
                        {
                            listSurgery.Add(single);
                        }
                    }
                }
            }

            return listSurgery;
        }

        /// <summary>
        /// Returns the names of the devices recorded for the client, taken from the first reply
        /// element. No null check is made on deviceNameList, so the server must send it whenever
        /// the code is "102".
        /// </summary>
        public async Task<List<string>> GetUsedDME(int clientIndex)
        {
            List<string> usedDME = new List<string>();
            using (HttpClient client = new HttpClient())
            {
                JObject data = new JObject();
                // Only the client UUID is sent; this report endpoint gets no nurse UUID.
                data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/ReportWS/getAllUsedDeviceForCareClientForReport", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<JsonDME>(jsonResults);
                if (result.responseCode.Equals("102"))
                {
                    foreach (string single in result.list[0].deviceNameList)
                    {
                        usedDME.Add(single);
                    }
                }
            }
            return usedDME;
        }

        /// <summary>
        /// Returns the device category list for the client. Unlike most methods here, it returns
        /// every element of the reply list, not only the first.
        /// </summary>
        public async Task<List<JsonCategoryList>> GetDMEList(int clientIndex)
        {
            List<JsonCategoryList> dmeList = new List<JsonCategoryList>();
            using (HttpClient client = new HttpClient())
            {
                JObject data = new JObject();
                data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                // Reads the nurse id from application properties on each call instead of using the
                // nurseUUID field.
                data.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());

                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/DevicesCategoryWS/getDevicesCategoryByName", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<JsonResponseDME>(jsonResults);
                if (result.responseCode.Equals("102"))
                {
                    // ToList copies the array into a new List, so callers can add or remove
                    // entries without touching the deserialized array. A null list throws here.
                    dmeList = result.list.ToList();
                }
            }
            return dmeList;
        }

        /// <summary>
        /// Returns the client's social activity record, or a new empty JsonGetClientSocialActivity
        /// if anything fails: HTTP errors, a bad index, a non-"102" code, a null list or an empty
        /// list all end in that empty object. Callers cannot tell "no data" from "request failed".
        /// </summary>
        public async Task<JsonGetClientSocialActivity> GetSocialActivity(int clientIndex)
        {
            JsonGetClientSocialActivity socialData = new JsonGetClientSocialActivity();

            // The catch-all covers the whole request, so exceptions never reach the caller, and
            // socialData keeps its freshly constructed value.
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    var contentType = "application/json";
                    // This endpoint expects the client key as "clientUuid", not the
                    // "careClientUuid" spelling used by most other calls.
                    data.Add("clientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                    var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/ClientSocialActivityWS/getClientSocialActivity", new StringContent(data.ToString(), Encoding.UTF8, contentType));
                    responseAfterPost.EnsureSuccessStatusCode();
                    var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<Nationality.JsonGetResponse>(jsonResults);
                    if (result.ResponseCode.Equals("102"))
                    {
                        if (result.list != null)
                        {
                            // Only the first element is kept. An empty array throws here, but the
                            // surrounding catch turns that into the default empty result.
                            socialData = result.list[0];
                        }
                    }
                }
            }
            catch (Exception ex)
            { }

            return socialData;
        }

        /// <summary>
        /// Returns the vital-sign monitoring data for the client's current appointment. Any failure
        /// returns a new ReportVitalsData whose nested vital objects are all null, so callers must
        /// null-check each vital before reading it.
        /// </summary>
        public async Task<ReportVitalsData> GetReportsVital(int clientIndex)
        {
            ReportVitalsData vitalsData = new ReportVitalsData();

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    var contentType = "application/json";
                    data.Add("careClientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    // The appointment id comes from the parallel strAppointmentId collection at
                    // the same clientIndex, so the two collections must stay aligned for the
                    // vitals to belong to the right visit.
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
                    var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/ReportWS/getVitalInformationForReport", new StringContent(data.ToString(), Encoding.UTF8, contentType));
                    responseAfterPost.EnsureSuccessStatusCode();
                    var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<JsonVitalsResponse>(jsonResults);
                    if (result.responseCode.Equals("102"))
                    {
                        if (result.list != null)
                        {
                            vitalsData = result.list[0];
                        }
                    }
                }
            }
            catch (Exception ex)
            { }

            return vitalsData;
        }

        /// <summary>
        /// Returns the limitation and assist-level data for the client and appointment. Like
        /// GetReportsVital, it swallows every exception and falls back to a new ReportsLimitations
        /// whose strings and arrays are all null.
        /// </summary>
        public async Task<ReportsLimitations> GetReportsLimitations(int clientIndex)
        {
            ReportsLimitations limitationsData = new ReportsLimitations();

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    var contentType = "application/json";
                    data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
                    var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/ReportWS/getAllLimitationForCareClientForReport", new StringContent(data.ToString(), Encoding.UTF8, contentType));
                    responseAfterPost.EnsureSuccessStatusCode();
                    var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<JsonLimitationsResponse>(jsonResults);
                    if (result.responseCode.Equals("102"))
                    {
                        if (result.list != null)
                        {
                            limitationsData = result.list[0];
                        }
                    }
                }
            }
            catch (Exception ex) { }

            return limitationsData;
        }

        /// <summary>
        /// Collapses the client's scheduled service entries into one Schedule_DataList. Any
        /// failure, a non-"102" code or an empty dataList returns an object with unset fields.
        /// </summary>
        public async Task<Schedule_DataList> GetClientsSchedule(int clientIndex)
        {
            Schedule_DataList dataList_sc = new Schedule_DataList();
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careClientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    var content = data.ToString();
                    var contentType = "application/json";
                    var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/Medicaid/getMedicaidScheduledByApp", new StringContent(content, Encoding.UTF8, contentType));
                    responseAfterPost.EnsureSuccessStatusCode();
                    var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<JsonScheduleList>(jsonResults);
                    if (result.ResponseCode.Equals("102"))
                    {
                        // Every field is overwritten on each pass, so with several schedule
                        // entries only the last one's values survive. With three entries, the
                        // returned days, frequency, total hours and notes all come from the third.
                        foreach (Schedule_DataList sc in result.dataList)
                        {
                            dataList_sc.Sunday = sc.Sunday;
                            dataList_sc.Monday = sc.Monday;
                            dataList_sc.Tuesday = sc.Tuesday;
                            dataList_sc.Wednesday = sc.Wednesday;
                            dataList_sc.Thursday = sc.Thursday;
                            dataList_sc.Friday = sc.Friday;
                            dataList_sc.Saturday = sc.Saturday;
                            dataList_sc.frequency = sc.frequency;
                            dataList_sc.totalHour = sc.totalHour;
                            dataList_sc.ServiceNotes = sc.ServiceNotes;
                        }
                    }
                }
            }
            catch (Exception ex)
            { }

            return dataList_sc;
        }

        /// <summary>
        /// Returns the first treatment record for the client. There is no catch, so HTTP errors and
        /// a reply with an empty list throw to the caller; only a non-"102" code yields the empty
        /// default.
        /// </summary>
        public async Task<SendDataTreatment> GetTreatmentData(int clientIndex)
        {
            // The request body is built before the HttpClient exists, so a bad clientIndex or a
            // missing "nurseId" property throws before any network work starts.
            JObject data = new JObject();
            data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
            data.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
            SendDataTreatment treatList = new SendDataTreatment();
            using (HttpClient client = new HttpClient())
            {
                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientTreatmentWS/getCareClientTreatment", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<Treatments_Treat.JsonGetResponse>(jsonResults);
                if (result.ResponseCode.Equals("102"))
                {

                    // The deserialized first element replaces the default object, so the caller
                    // gets exactly what the server sent, including any nulls.
                    treatList = result.list[0];
                }

            }

            return treatList;
        }

        /// <summary>
        /// Returns the first allergy record for the client, following the same rules as
        /// GetTreatmentData: a non-"102" code gives an empty object, and HTTP errors or an empty
        /// list throw.
        /// </summary>
        public async Task<TreatAllergiesList> GetClientsAllergies(int clientIndex)
        {
            TreatAllergiesList allergy = new TreatAllergiesList();
            using (HttpClient client = new HttpClient())
            {
                var contentType = "application/json";
                JObject data = new JObject();
                data.Add("careClientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());

                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientAllergyInformationWS/getCareClientAllergyInformation", new StringContent(data.ToString(), Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<Response_Treat_Allergies>(jsonResults);
                if (result.responseCode.Equals("102"))
                {
                    allergy = result.list[0];
                }
            }

            return allergy;
        }

        /// <summary>
        /// Flattens the client's nutrition records into one print object with comma-joined diet
        /// names. HTTP failures throw to the caller, while errors while reading the records are
        /// swallowed and leave whatever was filled so far.
        /// </summary>
        public async Task<PrintNutritionData> GetClientsNutrition(int clientIndex)
        {
            PrintNutritionData nutritionData = new PrintNutritionData();
            using (HttpClient client = new HttpClient())
            {
                var contentType = "application/json";
                JObject data = new JObject();
                data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                data.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());

                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/NutritionWS/getCareClientNutritionInformation", new StringContent(data.ToString(), Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<Response_Nutrition>(jsonResults);
                if (result.responseCode.Equals("102"))
                {
                    // The catch covers only the mapping loop, so a fault partway through still
                    // returns the object with the fields set before the fault.
                    try
                    {
                        // Each record overwrites consumedBy, testingBy, need and supplements, so
                        // the last record wins. The source fields map across names:
                        // nourishmentIsConsumedBy goes to consumedBy, responsibleForFeeding to
                        // testingBy, and nutritionNeeds to need.
                        foreach (DataGastroList list in result.list)
                        {
                            nutritionData.consumedBy = list.nourishmentIsConsumedBy;
                            nutritionData.testingBy = list.responsibleForFeeding;
                            nutritionData.need = list.nutritionNeeds;
                            List<string> prescribedNames = new List<string>();
                            List<string> suggestedNames = new List<string>();
                            if (list.prescribedDietList != null)
                            {
                                foreach (GetPrescribedList prescribeList in list.prescribedDietList)
                                {
                                    if (!string.IsNullOrWhiteSpace(prescribeList.dietName))
                                    {
                                        prescribedNames.Add(prescribeList.dietName);
                                    }
                                }
                            }
                            if (list.suggestedDietList != null)
                            {
                                foreach (GetSuggestedList suggestList in list.suggestedDietList)
                                {
                                    if (!string.IsNullOrWhiteSpace(suggestList.dietName))
                                    {
                                        suggestedNames.Add(suggestList.dietName);
                                    }
                                }
                            }

                            // Trace: prescribed diets "Low salt", blank and "Diabetic" give "Low
                            // salt, Diabetic", because blank names are dropped before joining.
                            // When a record has no usable names, the previous value is kept
                            // instead of being cleared, so an earlier record's diets can remain in
                            // the output.
                            if (prescribedNames.Count > 0)
                            {
                                nutritionData.prescribed = string.Join(", ", prescribedNames);
                            }
                            if (suggestedNames.Count > 0)
                            {
                                nutritionData.suggested = string.Join(", ", suggestedNames);
                            }
                            nutritionData.supplements = list.supplementsTaken;
                        }
                    }
                    catch (Exception ex) { }

                }
            }

            return nutritionData;
        }

        /// <summary>
        /// Private reply shape for the head and neck endpoint, used only to reach the skin section
        /// of each exam record.
        /// </summary>
        private class JsonSkinWoundPrint
        {
            public string ResponseCode { get; set; }
            public Exam_Skin_Model[] list { get; set; }
        }

        /// <summary>
        /// Returns one sentence describing the client's wounds for printing. It is never null, but
        /// it stays an empty string when the code is "102" and the list has no elements.
        /// </summary>
        public async Task<string> GetClientsSkin_Wounds(int clientIndex)
        {
            string woundsSource = "";
            using (HttpClient client = new HttpClient())
            {
                JObject data = new JObject();
                data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                data.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());

                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/HeadSkinWS/getCareClientHeadNeckInformation", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<JsonSkinWoundPrint>(jsonResults);
                // Every path that finds no confirmed wound, including a non-"102" code, writes the
                // same "no wounds" sentence, so the printed text is the same whether data is
                // missing or negative.
                if (result.ResponseCode.Equals("102"))
                {
                    // The sentence is reassigned for every record, so only the last record's wound
                    // status reaches the caller.
                    foreach (Exam_Skin_Model model in result.list)
                    {
                        if (model.skin != null)
                        {
                            if (!string.IsNullOrWhiteSpace(model.skin.doesHaveWound))
                            {
                                // The comparison is case-sensitive and exact: only "Yes" counts.
                                // Trace: location "left heel" treated by "home nurse" gives
                                // "Client has wounds on left heel which are being treated by home
                                // nurse". A null location or treater leaves a gap in the sentence.
                                if (model.skin.doesHaveWound.Equals("Yes"))
                                {
                                    woundsSource = "Client has wounds on " + model.skin.locationOfWound + " which are being treated by " + model.skin.woundTreatingBy;
                                }
                                else
                                {
                                    woundsSource = "Client has no wounds";
                                }
                            }
                            else
                            {
                                woundsSource = "Client has no wounds";
                            }
                        }
                        else
                        {
                            woundsSource = "Client has no wounds";
                        }

                    }
                }
                else
                {
                    woundsSource = "Client has no wounds";
                }
            }
            return woundsSource;
        }

        /// <summary>
        /// Builds the catheter and bowel-program print sentences from two requests run one after
        /// the other. The first fills the catheter fields and the second the bowel fields. There is
        /// no catch, so a failure in the first request throws before the second is sent.
        /// </summary>
        public async Task<Print_SpecialProcedure> GetClientSpecialProcedure(int clientIndex)
        {
            Print_SpecialProcedure data = new Print_SpecialProcedure();

            // First request, for genitourinary data. It only sets cathetorType and
            // cathetorSchedule.
            using (HttpClient client = new HttpClient())
            {
                var contentType = "application/json";
                JObject dataRec = new JObject();
                dataRec.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                dataRec.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());

                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/DigestionWS/getCareClientDigestionGenitourinaryInformation", new StringContent(dataRec.ToString(), Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<Response_Genitory>(jsonResults);
                if (result.responseCode.Equals("102"))
                {
                    foreach (DataGenoList sp in result.list)
                    {
                        if (!string.IsNullOrWhiteSpace(sp.isRequireCatheter))
                        {
                            // Exact, case-sensitive "Yes". Trace: catheterType "Foley" with a
                            // blank care schedule gives "Client has a Foley catheter" and a
                            // schedule of "N/A".
                            if (sp.isRequireCatheter.Equals("Yes"))
                            {
                                data.cathetorType = "Client has a " + sp.catheterType + " catheter";
                                if (!string.IsNullOrWhiteSpace(sp.careSchedule))
                                {
                                    data.cathetorSchedule = sp.careSchedule;
                                }
                                else
                                {
                                    data.cathetorSchedule = "N/A";
                                }
                            }
                            else
                            {
                                // The schedule is not touched on the "no catheter" paths, so
                                // cathetorSchedule stays null there, unlike the bowel fields,
                                // which are always given "N/A".
                                data.cathetorType = "Client does not have a catheter.";
                            }
                        }
                        else
                        {
                            data.cathetorType = "Client does not have a catheter.";
                        }
                    }
                }
                else
                {
                    data.cathetorType = "Client does not have a catheter.";
                }
            }

            // Second request, for gastrointestinal data. It sets only bowelProgram, performedBy
            // and bowelSchedule, so it cannot overwrite the catheter results.
            using (HttpClient client = new HttpClient())
            {
                var contentType = "application/json";
                JObject dataRec = new JObject();
                dataRec.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                dataRec.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/DigestionWS/getCareClientDigestionGastrointestinalInformation", new StringContent(dataRec.ToString(), Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<Response_Gestro>(jsonResults);
                if (result.responseCode.Equals("102"))
                {
                    foreach (DataList sp in result.list)
                    {
                        if (!string.IsNullOrWhiteSpace(sp.doesRequiredBowelProgram))
                        {
                            // On the "Yes" path each detail is filled separately, and a blank
                            // performer or schedule becomes "N/A". Every other path sets all three
                            // fields, so none of them is left null when the code is not "102".
                            if (sp.doesRequiredBowelProgram.Equals("Yes"))
                            {
                                data.bowelProgram = "Client requires a bowel program.";
                                if (!string.IsNullOrWhiteSpace(sp.bowelProgramPerformBy))
                                {
                                    data.performedBy = sp.bowelProgramPerformBy;
                                }
                                else
                                {
                                    data.performedBy = "N/A";
                                }
                                if (!string.IsNullOrWhiteSpace(sp.bowelProgramSchedule))
                                {
                                    data.bowelSchedule = sp.bowelProgramSchedule;
                                }
                                else
                                {
                                    data.bowelSchedule = "N/A";
                                }
                            }
                            else
                            {
                                data.bowelProgram = "Client does not require a bowel program.";
                                data.bowelSchedule = "N/A";
                                data.performedBy = "N/A";
                            }
                        }
                        else
                        {
                            data.bowelProgram = "Client does not require a bowel program.";
                            data.bowelSchedule = "N/A";
                            data.performedBy = "N/A";
                        }
                    }
                }
                else
                {
                    data.bowelProgram = "Client does not require a bowel program.";
                    data.bowelSchedule = "N/A";
                    data.performedBy = "N/A";
                }
            }
            return data;
        }

        /// <summary>
        /// Returns the care-plan summary for the client's appointment, or null when the response
        /// code is not "102". Callers must handle null here, unlike most methods, which return an
        /// empty object.
        /// </summary>
        public async Task<Print_ClientInfo> GetClientCarePlanInfo_Print(int clientIndex)
        {
            using (HttpClient client = new HttpClient())
            {
                Print_ClientInfo infoData = new Print_ClientInfo();
                JObject data = new JObject();
                data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/ReportWS/getCarePlanInfoForReport", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<CarePlanInfo_Response>(jsonResults);
                if (result.ResponseCode.Equals("102"))
                {
                    // The loop keeps only the last element. With a "102" code and an empty list,
                    // the freshly constructed empty Print_ClientInfo is returned, not null.
                    foreach (Print_ClientInfo model in result.list)
                    {
                        infoData = model;
                    }
                    return infoData;
                }

            }
            return null;
        }

        /// <summary>
        /// Reply shape for the care-plan summary. Newtonsoft matches JSON keys to property names
        /// ignoring case when no exact match exists, so "ResponseCode" here also binds a lower-case
        /// "responseCode" key.
        /// </summary>
        public class CarePlanInfo_Response
        {
            public string ResponseCode { get; set; }
            public Print_ClientInfo[] list { get; set; }
        }

        /// <summary>
        /// Care-plan summary as the server sends it. Flat text fields sit alongside arrays for
        /// goals, discharge plans, emergency contacts, housekeeping tasks, referral addresses,
        /// payers and client addresses, and any of these arrays may be null when the key is absent.
        /// </summary>
        public class Print_ClientInfo
        {
            public string physicianName { get; set; }
            public string physicianPhone { get; set; }
            public string fallRisk { get; set; }
            public string chokingRisk { get; set; }
            public string isOnOxygen { get; set; }
            public string oxygenLiters { get; set; }
            public string pharmacyName { get; set; }
            public string pharmacyPhone { get; set; }
            public string assessmentDate { get; set; }
            public string expectedReassessmentDay { get; set; }
            public string reasonForAssessment { get; set; }
            public string hospitalPreference { get; set; }
            public string medicallyFrail { get; set; }
            public string dateOfAdmission { get; set; }
            public string startOfCase { get; set; }
            public string houseKeepingAssistLevel { get; set; }
            public string telephoneUseAssistLevel { get; set; }
            public string breathingAssistLevel { get; set; }
            public string transportationAssistLevel { get; set; }
            public string teachingList { get; set; }
            public string narrative { get; set; }
            public CarePlanGoals[] goalsList { get; set; }
            public CarePlanDischargeList[] dischargeList { get; set; }
            public GetEmergencyContactsList[] emergencyContactList { get; set; }
            public GetHousekeepingAides[] aideHousingTaskList { get; set; }
            public GetClientReferralAddress[] refarralAddress { get; set; }
            public GetClientPayers[] payor { get; set; }
            public GetClientAddress[] clientAddress { get; set; }
        }
        /// <summary>
        /// Referral address parts as received. FullAddress is a separate property and is not built
        /// from the other parts anywhere in the shown code.
        /// </summary>
        public class GetClientReferralAddress
        {
            public string AddressLine1 { get; set; }
            public string AddressLine2 { get; set; }
            public string City { get; set; }
            public string CompanyName { get; set; }
            public string Country { get; set; }
            public string State { get; set; }
            public string Zip { get; set; }
            public string FullAddress { get; set; }
        }

        /// <summary>
        /// One payer entry; only the name is carried.
        /// </summary>
        public class GetClientPayers
        {
            public string PayerName { get; set; }
        }

        /// <summary>
        /// Client address as received, with two separate zip properties, ZipCodeFourDigit and
        /// PostalCode, each bound by its own JSON key.
        /// </summary>
        public class GetClientAddress
        {
            public string Address { get; set; }
            public string FullAddress { get; set; }
            public string AddressLine { get; set; }
            public string City { get; set; }
            public string Country { get; set; }
            public string State { get; set; }
            public string ZipCodeFourDigit { get; set; }
            public string PostalCode { get; set; }
        }

        /// <summary>
        /// One aide housekeeping task with how often and in what detail it is done.
        /// </summary>
        public class GetHousekeepingAides
        {
            public string TaskName { get; set; }
            public string TaskFrequency { get; set; }
            public string TaskSpecifics { get; set; }
        }

        /// <summary>
        /// One discharge-planning record. Every answer, yes/no ones included, is kept as a string
        /// exactly as the server sends it.
        /// </summary>
        public class CarePlanDischargeList
        {
            public string NurseUUID { get; set; }
            public string CareClientUUID { get; set; }
            public string CanClientParticipateInTheDischargePlanningProcess { get; set; }
            public string WhyNotClientCanParticipateInDischargePlan { get; set; }
            public string IsFamilyPresentAndParticipatingInThePlanningProcess { get; set; }
            public string NameOfFamilyMember { get; set; }
            public string Relationship { get; set; }
            public string ChoiceOfArrangementOfFirstPreference { get; set; }
            public string SpecificsOfFirstPreference { get; set; }
            public string ChoiceOfArrangementOfSecondPreference { get; set; }
            public string SpecificsOfSecondPreference { get; set; }
            public string ClientHealthPrognosis { get; set; }
            public string Notes { get; set; }
        }
        /// <summary>
        /// One goal entry with its linked photo records.
        /// </summary>
        public class CarePlanGoals
        {
            public string DoesClientGivingHomecareResultOfHIVScreening { get; set; }
            public string Goals { get; set; }
            public CarePlanGoalsPhotos[] GoalsPhotoList { get; set; }
        }
        /// <summary>
        /// Photo reference for a goal. The PhatoType spelling must match the JSON key, ignoring
        /// case, for the value to bind.
        /// </summary>
        public class CarePlanGoalsPhotos
        {
            public string PhatoType { get; set; }
            public string Id { get; set; }
        }

        /// <summary>
        /// Builds the aide recommendation sentences from four requests run in order: hearing,
        /// vision, speech, then cognition. Only the vision request is wrapped in a catch, so a
        /// failure there leaves vision null and processing goes on, while a failure in any other
        /// request throws and discards the whole result.
        /// </summary>
        public async Task<Print_AideRec> GetClientAideRecomend(int clientIndex)
        {
            Print_AideRec aideData = new Print_AideRec();

            // Hearing request. Its reply supplies only the hearing sentence; a record with no ear
            // section or a blank hearing-loss level leaves hearing unchanged.
            using (HttpClient client = new HttpClient())
            {
                JObject data = new JObject();
                data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                data.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/HeadSkinWS/getCareClientNoseThroatInformation", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<JsonGetENT_Response>(jsonResults);
                if (result.ResponseCode.Equals("102"))
                {
                    foreach (Exam_ENT_Model ent in result.list)
                    {
                        if (ent.ear != null)
                        {
                            if (!string.IsNullOrWhiteSpace(ent.ear.levelOfHearingLoss))
                            {
                                // Exact "None" chooses the monitoring advice, and any other
                                // non-blank level chooses the speaking advice. Both texts begin
                                // with a space.
                                if (ent.ear.levelOfHearingLoss.Equals("None"))
                                {
                                    aideData.hearing = " Monitor for changes in hearing.";
                                }
                                else
                                {
                                    aideData.hearing = " Speak slowly and clearly directly to client.";
                                }
                            }
                        }
                    }
                }
            }

            // Failures in the vision lookup are swallowed here, so vision stays null and the
            // speech request still runs.
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());

                    var content = data.ToString();
                    var contentType = "application/json";
                    var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/HeadSkinWS/getCareClientEyesInformaion", new StringContent(content, Encoding.UTF8, contentType));
                    responseAfterPost.EnsureSuccessStatusCode();
                    var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<JsonGetEye_Response>(jsonResults);
                    if (result.ResponseCode.Equals("102"))
                    {
                        // The list always starts with a general safety sentence, so vision is
                        // never just the limitation names.
                        List<string> nameList = new List<string>();
                        nameList.Add("Keep walkways clear from hazards. Monitor for changes in vision");
                        foreach (Exam_Eyes_Model ent in result.list)
                        {
                            if (ent.limitationList != null)
                            {
                                foreach (Limitations limitDat in ent.limitationList)
                                {
                                    if (!string.IsNullOrWhiteSpace(limitDat.limitationName))
                                    {
                                        // Any limitation whose name contains "Wears Glasses" is
                                        // rewritten to advice text before it is added. This
                                        // changes the deserialized object, which is local to this
                                        // call.
                                        if (limitDat.limitationName.Contains("Wears Glasses"))
                                        {
                                            limitDat.limitationName = "Keep glasses clean and close to client.";
                                        }
                                        nameList.Add(limitDat.limitationName);
                                    }
                                }
                            }

                            // Trace, with one record whose limitations are "Wears Glasses" and
                            // "Cataracts": vision becomes "Keep walkways clear from hazards.
                            // Monitor for changes in vision, Keep glasses clean and close to
                            // client., Cataracts". nameList is created once, outside the record
                            // loop, and the result is appended with +=, so each further record
                            // appends the whole list collected so far.
                            aideData.vision += string.Join(", ", nameList);
                        }
                    }
                }
            }
            catch (Exception ex) { }
            // Speech request. It sets only the speech sentence, based on the last record with a
            // non-blank assist level.
            using (HttpClient client = new HttpClient())
            {
                JObject data = new JObject();
                data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                data.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());

                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientSpeechInformationWS/getCareClientSpeechInformation", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<Exam_Speech_Resp>(jsonResults);
                if (result.responseCode.Equals("102"))
                {
                    foreach (DataSpeechList ent in result.list)
                    {
                        if (!string.IsNullOrWhiteSpace(ent.assistLevel))
                        {
                            // Exact "Independent" chooses the monitoring sentence, and any other
                            // non-blank level chooses the sentence about allowing the client time.
                            if (ent.assistLevel.Equals("Independent"))
                            {
                                aideData.speech = "Monitor for changes in speech and report significant changes.";
                            }
                            else
                            {
                                aideData.speech = "Allow client time to formulate speech and monitor for significant changes.";
                            }
                        }
                    }
                }
            }

            // Cognition request. It sets the cognitive sentence from the assist level and may then
            // append a supervision note.
            using (HttpClient client = new HttpClient())
            {
                JObject data = new JObject();
                data.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                data.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());

                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientMentalInformationWS/getcareClientMentalInformation", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<Mental_Info_Response>(jsonResults);
                if (result.responseCode.Equals("102"))
                {
                    foreach (MentalList ent in result.list)
                    {
                        if (!string.IsNullOrWhiteSpace(ent.assistLevel))
                        {
                            // Exact "Independent" chooses the first text, and any other non-blank
                            // level chooses the mood and thought-process text. A blank level
                            // leaves cognitive as it was, possibly null.
                            if (ent.assistLevel.Equals("Independent"))
                            {
                                aideData.cognitive = "Monitor for changes in speech and report significant changes.";
                            }
                            else
                            {
                                aideData.cognitive = "Monitor for abnormal changes in mood or thought process.";
                            }
                        }

                        // List.Contains compares entries with the element type's Equals, so
                        // whether this probe matches depends on how MentalList.MemoryLoss defines
                        // equality, not only on the memoryLossType text.
                        MentalList.MemoryLoss memoryLoss = new MentalList.MemoryLoss();
                        memoryLoss.memoryLossType = "Cannot be left alone.";
                        if (ent.memoryLossTypeList.Contains(memoryLoss))
                        {
                            // The note is appended to whatever cognitive holds at this point. If
                            // no assist level was set, the null concatenates as empty and the
                            // result is " Client cannot be left alone.".
                            aideData.cognitive = aideData.cognitive + " Client cannot be left alone.";
                        }
                    }
                }
            }

            return aideData;
        }

        /// <summary>
        /// Aide advice sentences, one per sense or area. Each may be null when its request found no
        /// usable data.
        /// </summary>
        public class Print_AideRec
        {
            public string hearing { get; set; }
            public string vision { get; set; }
            public string speech { get; set; }
            public string cognitive { get; set; }
        }

        /// <summary>
        /// Flattened nutrition print data. prescribed and suggested hold comma-joined diet names
        /// and stay null when no names were found.
        /// </summary>
        public class PrintNutritionData
        {
            public string consumedBy { get; set; }
            public string testingBy { get; set; }
            public string need { get; set; }
            public string prescribed { get; set; }
            public string suggested { get; set; }
            public string supplements { get; set; }
        }

        /// <summary>
        /// Private reply shape for the schedule endpoint; the records arrive under "dataList"
        /// rather than "list".
        /// </summary>
        private class JsonScheduleList
        {
            public string ResponseCode { get; set; }
            public Schedule_DataList[] dataList { get; set; }
        }

        /// <summary>
        /// Weekly schedule print model: one text per weekday plus a whole-number frequency and a
        /// fractional total-hours value.
        /// </summary>
        public class SchedulePrint
        {
            public string sunStrin { get; set; }
            public string monStrin { get; set; }
            public string tueStrin { get; set; }
            public string wedStrin { get; set; }
            public string thurStrin { get; set; }
            public string friStrin { get; set; }
            public string saturStrin { get; set; }
            public int frequency { get; set; }
            public double totalHours { get; set; }
        }

        /// <summary>
        /// Reply shape for the vitals report. GetReportsVital reads only the first element of list.
        /// </summary>
        public class JsonVitalsResponse
        {
            public string responseCode { get; set; }
            public ReportVitalsData[] list { get; set; }
        }
        /// <summary>
        /// Reply shape for the limitations report. GetReportsLimitations reads only the first
        /// element of list.
        /// </summary>
        public class JsonLimitationsResponse
        {
            public string responseCode { get; set; }
            public ReportsLimitations[] list { get; set; }
        }

        /// <summary>
        /// Limitations report for one client and appointment. Assist levels and yes/no answers are
        /// plain strings, and each body area has its own array of limitation records; any array can
        /// be null when its key is absent from the reply.
        /// </summary>
        public class ReportsLimitations
        {
            public string assistLevelForVision { get; set; }
            public string levelOfVisionLoss { get; set; }
            public string transportationAssistLevel { get; set; }
            public string breathingAssistLevel { get; set; }
            public string telephoneUseAssistLevel { get; set; }
            public string houseKeepingAssistLevel { get; set; }
            public string eatingAsseistLevel { get; set; }
            public string loundryAssistLevel { get; set; }
            public string mealsAsseistLevel { get; set; }
            public string bathing { get; set; }
            public string dressing { get; set; }
            public string grooming { get; set; }
            public string assistLevelToileting { get; set; }
            public string medicationAssistLevel { get; set; }
            public string assstLevelForHearing { get; set; }
            public string assstLevelForSpeech { get; set; }
            public string mobilityAssistLevel { get; set; }
            public string vehicalUsed { get; set; }
            public string canClientRideInAPassengerVehicle { get; set; }
            public string firstCorrespondingDiagnosisForEar { get; set; }
            public string isClientAbleToCommunicateInEnglish { get; set; }
            public string secondCorrespondingDiagnosisForEar { get; set; }
            public string firstCorrespondingDiagnosisForSpeech { get; set; }
            public string secondCorrespondingDiagnosisForSpeech { get; set; }
            public string secondCorrespondingDiagnosisForMobility { get; set; }
            public string firstCorrespondingDiagnosisForMobility { get; set; }
            public string firstCorrespondingSurgeryForMobility { get; set; }
            public string secondCorrespondingSurgeryForMobility { get; set; }
            public string firstCorrespondingSurgeryForGenitourinary { get; set; }
            public string secondCorrespondingSurgeryForGenitourinary { get; set; }
            public string firstCorrespondingDiagnosisForVision { get; set; }
            public string secondCorrespondingDiagnosisForVision { get; set; }
            public string firstCorrespondingDiagnosisForHearing { get; set; }
            public string secondCorrespondingDiagnosisForHearing { get; set; }
            public string firstCorrespondingSurgeryForGastrointestinal { get; set; }
            public string secondCorrespondingSurgeryForGastrointestinal { get; set; }
            public string isSpeechAppropriate { get; set; }
            public string isChokingRisk { get; set; }
            public string doesHaveWound { get; set; }
            public string isRequireCatheter { get; set; }
            public string canClientDriveSafely { get; set; }
            public string laundryEquipment { get; set; }
            public string speechVerbally { get; set; }
            public string oxygenYesText { get; set; }
            public string isClientAtRiskForChoking { get; set; }
            public string isCorrespondingLimitationForEyes { get; set; }
            /// <summary>
            /// Three properties share the MentalLimitation type, so medication, bathing and general
            /// mental limitations keep the same shape but are filled from different keys.
            /// </summary>
            public MentalLimitation[] mentalLimitationForMedication { get; set; }
            public MentalLimitation[] mentalLimitationForBathing { get; set; }
            public GastrointestLimitationsForToileting[] gastrointestLimitationsForToileting { get; set; }
            public Vision[] eyesLimitationsBOList { get; set; }
            public Hearing[] limitationForEarsBOList { get; set; }
            public NeckLimitation[] headNeckLimitationBOList { get; set; }
            public MentalLimitation[] limitationTypeForMentalBOList { get; set; }
            public MouthLimitation[] mouthLimitationBOList { get; set; }
            public NoseLimitation[] noseThroatLimitationBOList { get; set; }
            public SkinLimitation[] skinLimitationBOList { get; set; }
            public WeightBearLimitation[] weightBearingLimitationBO { get; set; }
            public ParalysisLimitation[] paralysisLimitationBOList { get; set; }
            public GaitLimitation[] gaitLimitationBOList { get; set; }
            public BodyAreaLimitation[] performedAreaOfBodyLimitation { get; set; }
            public JointsAndMusclesLimitation[] jointsAndMusclesLimitationBOList { get; set; }
            public NuerologyLimitation[] neurologyMappingLimitationBOList { get; set; }
            public PulmonaryLimitation[] pulmonaryLimitation { get; set; }
            public CardioLimitation[] cardioLimitation { get; set; }
            public GenitourinaryLimitation[] genitourinaryLimitation { get; set; }
            public GastroLimitation[] gastrointestinalLimitation { get; set; }
            public SpeechPatternLimitation[] spechPettern { get; set; }
            public NutritionLimitation[] nutritionLimitation { get; set; }
        }

        /// <summary>
        /// Speech-pattern entry; the value binds from the "SpeechPattern" key, not from a
        /// limitationName key.
        /// </summary>
        public class SpeechPatternLimitation
        {
            public string SpeechPattern { get; set; }
        }
        public class BodyAreaLimitation
        {
            public string limitationName { get; set; }
        }

        /// <summary>
        /// Nutrition limitation with its own prescribed and suggested diet arrays. These are
        /// separate from the diet lists that GetClientsNutrition reads from its own endpoint.
        /// </summary>
        public class NutritionLimitation
        {
            public string limitationName { get; set; }
            public GetPrescribedNutritions[] PrescribedDiet { get; set; }
            public GetSuggestedNutritions[] SugestedDiet { get; set; }
        }

        public class GetPrescribedNutritions
        {
            public string DietName { get; set; }
        }

        public class GetSuggestedNutritions
        {
            public string DietName { get; set; }
        }

        public class GenitourinaryLimitation
        {
            public string limitationName { get; set; }
        }

        public class GastroLimitation
        {
            public string limitationName { get; set; }
        }

        public class PulmonaryLimitation
        {
            public string limitationName { get; set; }
        }

        public class CardioLimitation
        {
            public string limitationName { get; set; }
        }

        public class GaitLimitation
        {
            public string limitationName { get; set; }
        }

        public class JointsAndMusclesLimitation
        {
            public string limitationName { get; set; }
        }

        public class ParalysisLimitation
        {
            public string limitationName { get; set; }
        }

        public class WeightBearLimitation
        {
            public string limitationName { get; set; }
        }
        /// <summary>
        /// Uses LimitationName in upper camel case. Newtonsoft's case-insensitive fallback still
        /// binds a lower-case "limitationName" key, the same as for the other limitation classes.
        /// </summary>
        public class NuerologyLimitation
        {
            public string LimitationName { get; set; }
        }
        public class SkinLimitation
        {
            public string limitationName { get; set; }
        }
        public class NoseLimitation
        {
            public string limitationName { get; set; }
        }
        public class MouthLimitation
        {
            public string limitationName { get; set; }
        }
        /// <summary>
        /// The only limitation type that carries an isOther string next to the name.
        /// </summary>
        public class MentalLimitation
        {
            public string limitationName { get; set; }
            public string isOther { get; set; }
        }
        public class NeckLimitation
        {
            public string limitationName { get; set; }
        }
        public class Vision
        {
            public string limitationName { get; set; }
        }
        public class Hearing
        {
            public string limitationName { get; set; }
        }
        /// <summary>
        /// Like NuerologyLimitation, this spelling binds a "limitationName" key through
        /// case-insensitive matching.
        /// </summary>
        public class GastrointestLimitationsForToileting
        {
            public string LimitationName { get; set; }
        }

        /// <summary>
        /// Vitals report: one nested object per vital sign, each null when the server leaves that
        /// key out.
        /// </summary>
        public class ReportVitalsData
        {
            public ReportBloodPressure careClientBloodPressureInformationBO { get; set; }
            public ReportTemperature careClientTemperatureInformationBO { get; set; }
            public ReportPulse careClientPulseInformationBo { get; set; }
            public ReportPulseOX careClientPulseOxygenInformationBO { get; set; }
            public ReportRespiration careClientRespirationsInformationBO { get; set; }
            public ReportWeight careClientWeightInformationBO { get; set; }
            public ReportGlucose careClientGlucoseInformationBO { get; set; }
        }

        /// <summary>
        /// Glucose reading with its refusal flag, monitoring schedule and up to two related
        /// diagnoses, all as strings.
        /// </summary>
        public class ReportGlucose
        {
            public string currentGlucoseReading { get; set; }
            public string refused { get; set; }
            public string splitShift { get; set; }
            public string glucoseMonitoringSchedule { get; set; }
            public string firstCorrespondingDiagnosis { get; set; }
            public string secondCorrespondingDiagnosis { get; set; }

        }

        /// <summary>
        /// Weight reading with its refusal flag, monitoring schedule and up to two related
        /// diagnoses, all as strings.
        /// </summary>
        public class ReportWeight
        {
            public string weightReading { get; set; }
            public string refused { get; set; }
            public string splitShift { get; set; }
            public string weightMonitoringSchedule { get; set; }
            public string firstCorrespondingDiagnosis { get; set; }
            public string secondCorrespondingDiagnosis { get; set; }
        }

        /// <summary>
        /// bPMonitoringSchedule and bpmonitoringSchedule are separate properties. Each exact JSON
        /// key binds to its own property, so a caller may need to check both.
        /// </summary>
        public class ReportBloodPressure
        {
            public string bPMonitoringSchedule { get; set; }
            public string splitShiftMonitoring { get; set; }
            public string firstCorrespondingDXForBP { get; set; }
            public string secondCorrespondingDXForBP { get; set; }
            public string bpmonitoringSchedule { get; set; }
            public string dat { get; set; }
        }

        /// <summary>
        /// Temperature monitoring data; the property names must match the server's JSON keys,
        /// ignoring case, as written.
        /// </summary>
        public class ReportTemperature
        {
            public string temperatureMonitoringSchedule { get; set; }
            public string splitShifrMonitoring { get; set; }
            public string firstCurrespondingDXForTemperature { get; set; }
            public string secondCurrespondingDXForTemperature { get; set; }
            public string dat { get; set; }
        }

        public class ReportPulse
        {
            public string pulseMonitoringSchedule { get; set; }
            public string splitShiftMonitoring { get; set; }
            public string firstCorrespondingDxForPulse { get; set; }
            public string secondCorrespondingDxForPulse { get; set; }
        }

        /// <summary>
        /// Pulse-oximetry monitoring data with two alert flags; its schedule and diagnosis property
        /// names are the same as those of the pulse class.
        /// </summary>
        public class ReportPulseOX
        {
            public string pulseMonitoringSchedule { get; set; }
            public string alertMe { get; set; }
            public string alertFamily { get; set; }
            public string firstCorrespondingDxForPulse { get; set; }
            public string secondCorrespondingDxForPulse { get; set; }
        }

        public class ReportRespiration
        {
            public string respirationsMonitoringSchedule { get; set; }
            public string splitShiftMonitoring { get; set; }
            public string firstCorrespondingDXForRespirations { get; set; }
            public string secondCorrespondingDXForRespirations { get; set; }
        }

        /// <summary>
        /// Reply shape for the used-device report; GetUsedDME reads only the first element's device
        /// names.
        /// </summary>
        public class JsonDME
        {
            public string responseCode { get; set; }
            public DmeUsedList[] list { get; set; }
        }

        /// <summary>
        /// Device names as bare strings, with no per-device detail.
        /// </summary>
        public class DmeUsedList
        {
            public string[] deviceNameList { get; set; }
        }

        /// <summary>
        /// Shared reply shape for both the agency address and the client contact endpoints.
        /// </summary>
        public class JsonGetAddressResponse
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            public AgencyAddressClientData[] list { get; set; }
        }

        /// <summary>
        /// Serves as both the wire shape and the returned item of GetClientsAgencyAddress.
        /// FullAddress is filled only by that method, never by the server in the shown code.
        /// </summary>
        public class AgencyAddressClientData
        {
            public string Address { get; set; }
            public string AddressLine { get; set; }
            public string City { get; set; }
            public string Name { get; set; }
            public string LastName { get; set; }
            public string CompanyName { get; set; }
            public string State { get; set; }
            public string Zip { get; set; }
            public string ContactNo { get; set; }
            public string LogoImage { get; set; }
            public string FullAddress { get; set; }
        }

        /// <summary>
        /// Diagnosis reply shape. Being nested in this class, it is the JsonGetResponse that
        /// GetClientsDiagnosis binds to, rather than any same-named type brought in by the using
        /// static imports.
        /// </summary>
        public class JsonGetResponse
        {
            public string ResponseCode { get; set; }
            public AddDiagnosisData[] list { get; set; }
            public DefinedDxList[] servicesListBOList { get; set; }
        }

        /// <summary>
        /// Special procedure print model. The cathetor spelling is used consistently in the
        /// property names, and cathetorSchedule stays null when there is no catheter.
        /// </summary>
        public class Print_SpecialProcedure
        {
            public string cathetorType { get; set; }
            public string cathetorSchedule { get; set; }
            public string bowelProgram { get; set; }
            public string performedBy { get; set; }
            public string bowelSchedule { get; set; }
        }

        /// <summary>
        /// Reply shape for the signature endpoint.
        /// </summary>
        public class Print_Sign_Response
        {
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public Print_Signature_Digital[] list { get; set; }
        }

        /// <summary>
        /// Signature details for the printed report; the two signatures arrive as URL strings and
        /// the date as text.
        /// </summary>
        public class Print_Signature_Digital
        {
            public string nurseSignatureURL { get; set; }
            public string clientSignatureURL { get; set; }
            public string designation { get; set; }
            public string nurseName { get; set; }
            public string signatureDate { get; set; }
        }

        /// <summary>
        /// Returns the signature details for the client's appointment, sending client, appointment
        /// and nurse ids. When the code is not "102" or the list is empty, every field stays null;
        /// HTTP errors throw.
        /// </summary>
        public async Task<Print_Signature_Digital> GetSignatureData(int clientIndex)
        {
            Print_Signature_Digital signD = new Print_Signature_Digital();
            using (HttpClient client = new HttpClient())
            {
                JObject data = new JObject();
                data.Add("careClientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
                data.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());

                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/ClientSignatureWS/getClientSignature", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<Print_Sign_Response>(jsonResults);
                if (result.ResponseCode.Equals("102"))
                {
                    // Fields are copied one by one and overwritten on each pass, so the last
                    // signature record wins.
                    foreach (Print_Signature_Digital sd in result.list)
                    {
                        signD.clientSignatureURL = sd.clientSignatureURL;
                        signD.nurseSignatureURL = sd.nurseSignatureURL;
                        signD.designation = sd.designation;
                        signD.nurseName = sd.nurseName;
                        signD.signatureDate = sd.signatureDate;
                    }
                }
            }
            return signD;
        }

        /// <summary>
        /// One care-task row: the task, its answer, a text value for each weekday and a PRN value,
        /// all as strings.
        /// </summary>
        public class NurseCarePlan
        {
            public string TaskName { get; set; }
            public string TaskAnswer { get; set; }
            public string Monday { get; set; }
            public string Tuesday { get; set; }
            public string Wednesday { get; set; }
            public string Thursday { get; set; }
            public string Friday { get; set; }
            public string Saturday { get; set; }
            public string Sunday { get; set; }
            public string PRN { get; set; }
        }

        /// <summary>
        /// Returns the whole care-plan task reply for printing, or null when the response code is
        /// not "102". The request body differs from the rest of this class and comes from three
        /// parallel Date_Shifts collections at the same clientIndex.
        /// </summary>
        public async Task<Res_CarePlanResponse> GetClientCareTask_Print(int clientIndex)
        {
            using (HttpClient client = new HttpClient())
            {
                Res_CarePlanResponse infoData = new Res_CarePlanResponse();
                JObject data = new JObject();
                // Key names differ from the other calls: the client UUID goes under "patientId"
                // and the agency UUID under "clientId", so the two must not be swapped.
                data.Add("patientId", Home.Date_Shifts.careClientuuid[clientIndex]);
                data.Add("clientId", Home.Date_Shifts.strAgencyuuid[clientIndex]);
                data.Add("carePlanType", Home.Date_Shifts.strCarePlanType[clientIndex]);
                data.Add("catId", "1");
                // The session token from Settings is sent inside the JSON body rather than as an
                // HTTP header.
                data.Add("jwtToken", Settings.SessionId);

                var content = data.ToString();
                var contentType = "application/json";
                var responseAfterPost = await client.PostAsync("https://api.carepoint.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/ServicesList/getServiceCarePlan", new StringContent(content, Encoding.UTF8, contentType));
                responseAfterPost.EnsureSuccessStatusCode();
                var jsonResults = await responseAfterPost.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<Res_CarePlanResponse>(jsonResults);
                if (result.responseCode.Equals("102"))
                {
                    // The deserialized reply is returned as-is, response code included, with no
                    // copying or reshaping.
                    return result;
                }
            }
            return null;
        }

    }
}
