// Stand-in for the app's backend: the recurring assessment's DME and household sections (the visit hub).
// The device categories and their devices are the agency's list (seed "dmeCategories"); each
// device carries the client's saved mapping (used / needed) that DeviceCategoryMappingWithNurseWS stored.
// The home-safety questions are the agency's list (seed "hsaQuestions"), each with the client's answer
// ("2" yes, "1" no) that HSARecords/addHSAUserAnswer stored, and the client's other household answers.
// The services the agency offers (seed "agencyServices") are marked isSelected for the client's choice.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        void AddHubRules()
        {
            // getAssessorModuleRevisionHistory (Api.Exam.cs) for the modules of the consents and the events:
            // the client's saved record, and the appointment's physician when one was named (each save of the events, Api.Assessment.cs)
            RevisionModules["disaster_level"] = new[] { "disasterinformation", null };
            RevisionModules["goals"] = new[] { "goalsinformation", null };
            RevisionModules["teaching"] = new[] { "teachinginformation", null };
            RevisionModules["physician"] = new[] { "careclienteventsinformationbosaves", null, "physicianName" };
            // the discharge preferences: the saved plan's arrangements under the names PastPreferencesHistory reads
            RevisionModules["discharge_preferance"] = new[] { "dischargeinformation", null, "firstArrangement" };
            var history = rules.TryGetValue("PreviousNotesWS/getAssessorModuleRevisionHistory", out var h) ? h : RevisionHistory;
            rules["PreviousNotesWS/getAssessorModuleRevisionHistory"] = req =>
            {
                var reply = history(req);
                if (Store.Eq(Store.Get(req, "moduleName"), "discharge_preferance"))
                    foreach (var row in (reply.Body["list"] as JArray ?? new JArray()).OfType<JObject>())
                    {
                        row["ChoiceOfArrangementOfFirstPreference"] = Store.Get(row, "firstArrangement");
                        row["SpecificsOfFirstPreference"] = Store.Get(row, "firstSpecifics");
                        row["ChoiceOfArrangementOfSecondPreference"] = Store.Get(row, "secondArrangement");
                        row["SpecificsOfSecondPreference"] = Store.Get(row, "secondSpecifics");
                    }
                return reply;
            };
            // InitialInfo_Rec and GetClientsData read list[0].categoryList[].deviceList[], and of each device
            // listDevideCategoyMappingWithNurseBO[0] (the client's last answer)
            rules["DevicesCategoryWS/getDevicesCategoryByName"] = req =>
            {
                string client = Store.Get(req, "careClientUuid");
                var mappings = store.Records("dmeMappings").OfType<JObject>().Where(m => Store.Eq(Store.Get(m, "careClientUuid"), client)).ToList();
                var categories = new JArray();
                foreach (var c in store.Records("dmeCategories").OfType<JObject>())
                {
                    var category = (JObject)c.DeepClone();
                    foreach (var d in (category["deviceList"] as JArray ?? new JArray()).OfType<JObject>())
                    {
                        var mine = mappings.Where(m => Store.Eq(Store.Get(m, "deviceId"), Store.Get(d, "deviceId")))
                            .Select(m => new JObject { ["uses"] = Store.Get(m, "uses"), ["required"] = Store.Get(m, "required"), ["DMEName"] = Store.Get(d, "deviceName") }).ToList();
                        if (mine.Count > 0)
                            d["listDevideCategoyMappingWithNurseBO"] = new JArray(mine);
                    }
                    categories.Add(category);
                }
                return ListReply("list", categories.Count > 0 ? new JToken[] { new JObject { ["categoryList"] = categories } } : new JToken[0]);
            };
            // the client's answers, one per device (careClientUuiId as the page spells it); a new answer replaces the old
            rules["DeviceCategoryMappingWithNurseWS/addDeviceCategoryMappingWithNurse"] = req =>
            {
                string client = Store.Get(req, "careClientUuiId");
                var records = store.Records("dmeMappings");
                foreach (var d in (req["deviceUsesInfo"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    foreach (var old in records.OfType<JObject>().Where(m => Store.Eq(Store.Get(m, "careClientUuid"), client) && Store.Eq(Store.Get(m, "deviceId"), Store.Get(d, "deviceId"))).ToList())
                        old.Remove();
                    var m2 = (JObject)d.DeepClone();
                    m2["careClientUuid"] = client;
                    m2["nurseUuid"] = Store.Get(req, "nurseUuid");
                    records.Add(m2);
                }
                return Ok("Saved successfully");
            };
            // NewEnvironment posts a form: patientId the client, and the tapped yes/no answers as three
            // parallel "~" lists (questionId, assessId, answer); later entries of a question win
            rules["HSARecords/addHSAUserAnswer"] = req =>
            {
                string client = Store.Get(req, "patientId");
                var answers = store.Records("hsaAnswers");
                var q = Store.Get(req, "questionId").Split('~');
                var a = Store.Get(req, "assessId").Split('~');
                var v = Store.Get(req, "answer").Split('~');
                for (int k = 0; k < q.Length && k < a.Length && k < v.Length; k++)
                {
                    if (q[k] == "")
                        continue;
                    foreach (var old in answers.OfType<JObject>().Where(x => Store.Eq(Store.Get(x, "careClientUUID"), client) && Store.Get(x, "assessId") == a[k] && Store.Get(x, "queId") == q[k]).ToList())
                        old.Remove();
                    answers.Add(new JObject { ["careClientUUID"] = client, ["assessId"] = a[k], ["queId"] = q[k], ["answer"] = v[k] });
                }
                var others = store.Records("hsaOthers");
                foreach (var old in others.OfType<JObject>().Where(x => Store.Eq(Store.Get(x, "careClientUUID"), client)).ToList())
                    old.Remove();
                var other = new JObject { ["careClientUUID"] = client };
                foreach (var f in new[] { "clientLivingSituation", "dwellingType", "totalInHousehold", "houseCleanCondition", "houseClutterdCondition", "housePestProblem" })
                    other[f] = Store.Get(req, f);
                others.Add(other);
                return Ok("Saved successfully");
            };
            // hsaRecordList: the questions with the client's answers ("" when none); otherHSAQuestionList: the other answers
            rules["HSARecords/getHSADetails"] = req =>
            {
                string client = Store.Get(req, "careClientUUID");
                var answers = store.Records("hsaAnswers").OfType<JObject>().Where(x => Store.Eq(Store.Get(x, "careClientUUID"), client)).ToList();
                var groups = new JArray();
                foreach (var g in store.Records("hsaQuestions").OfType<JObject>())
                {
                    var group = (JObject)g.DeepClone();
                    foreach (var r in (group["recordList"] as JArray ?? new JArray()).OfType<JObject>())
                        r["answer"] = answers.Where(x => Store.Get(x, "assessId") == Store.Get(group, "assessId") && Store.Get(x, "queId") == Store.Get(r, "queId"))
                            .Select(x => Store.Get(x, "answer")).FirstOrDefault() ?? "";
                    groups.Add(group);
                }
                if (groups.Count == 0)
                    return Code("104", "No record found");
                var reply = Ok();
                reply.Body["hsaRecordList"] = groups;
                reply.Body["otherHSAQuestionList"] = new JArray(store.Records("hsaOthers").OfType<JObject>().Where(x => Store.Eq(Store.Get(x, "careClientUUID"), client)).Select(x => x.DeepClone()));
                return reply;
            };
            // ClientOffered_Services: every service of the agency, those the client takes ticked
            rules["CareContactInformation/getCareClientServiceProvider"] = req =>
            {
                string client = Store.Get(req, "uuid");
                var chosen = store.Records("clientServices").OfType<JObject>().Where(x => Store.Eq(Store.Get(x, "uuid"), client)).Select(x => Store.Get(x, "serviceId")).ToList();
                return ListReply("list", store.Records("agencyServices").OfType<JObject>()
                    .Select(x => new JObject { ["Id"] = Store.Get(x, "Id"), ["Services"] = Store.Get(x, "Services"), ["isSelected"] = chosen.Contains(Store.Get(x, "Id")) }));
            };
            // the whole list of the client's services, as ticked on the page, replaces the last one
            rules["CareContactInformation/addCareClientServiceProvider"] = req =>
            {
                string client = Store.Get(req, "uuid");
                var records = store.Records("clientServices");
                foreach (var old in records.OfType<JObject>().Where(x => Store.Eq(Store.Get(x, "uuid"), client)).ToList())
                    old.Remove();
                foreach (var x in (req["agencyServicesProviderList"] as JArray ?? new JArray()).OfType<JObject>())
                    records.Add(new JObject { ["uuid"] = client, ["serviceId"] = Store.Get(x, "serviceId") });
                return Ok("Services updated successfully");
            };
        }
    }
}
