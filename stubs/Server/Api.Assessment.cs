// Stand-in for the app's backend: recurring-assessment sections whose saves build on earlier ones.
// A diagnosis or surgery added joins the client's list; each save of the events is kept
// for the past physician appointments; the nutrition assessment's questions (seed
// "nutritionQuestions") come with the visit's answers; the client's pharmacies are named from the
// referrals they were picked from; the Transportation tab's rules come back under the name it reads.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        void AddAssessmentRules()
        {
            rules["CareClientDiagnosisWS/addCareClientDiagnosis"] = req => AddToList("CareClientDiagnosisWS", "addCareClientDiagnosis", req, "diagnosisList");
            rules["CareClientMedicalHistoryWS/addCareClientMedicalSurgeries"] = req => AddToList("CareClientMedicalHistoryWS", "addCareClientMedicalSurgeries", req, "surgeryList");

            // the visit's record as before, and a copy of each save for getAssessorModuleRevisionHistory's "physician" (Api.Hub.cs)
            rules["CareClientEventsInformationWS/addCareClientEventsInformationBO"] = req =>
            {
                var reply = Generic("CareClientEventsInformationWS", "addCareClientEventsInformationBO", req);
                var saved = store.Records(GenericCollection("CareClientEventsInformationWS", "addCareClientEventsInformationBO")).OfType<JObject>()
                    .FirstOrDefault(r => Store.Eq(Store.Get(r, "Id"), Store.Str(reply.Body["Id"])));
                if (saved != null)
                    store.Records("careclienteventsinformationws/careclienteventsinformationbosaves").Add(saved.DeepClone());
                return reply;
            };

            rules["CareClientNutritionalAssessmentWS/getCareClientNutritionalAssessment"] = req =>
            {
                var saved = store.Records(GenericCollection("CareClientNutritionalAssessmentWS", "addCareClientNutritionalAssessment")).OfType<JObject>()
                    .LastOrDefault(r => Store.Matches(r, req, "client", "appointment"));
                var answers = (saved?["list"] as JArray ?? new JArray()).OfType<JObject>().ToList();
                var reply = ListReply("list", store.Records("nutritionQuestions").OfType<JObject>().Select(q =>
                {
                    var a = answers.FirstOrDefault(x => Store.Get(x, "id") == Store.Get(q, "id"));
                    var row = (JObject)q.DeepClone();
                    row["nutritionalAssessmentFlag"] = a != null;
                    row["planFollowUpBy"] = a == null ? "" : Store.Get(a, "planFollowUpBy");
                    return row;
                }));
                reply.Body["notes"] = saved == null ? "" : Store.Get(saved, "notes");
                return reply;
            };

            // the Transportation tab reads each rule it saved back as "rule"
            Mended("CareClientMobilityInformationWS/getCareClientMobilityInformation", body =>
            {
                foreach (var saved in (body["dataList"] as JArray ?? new JArray()).OfType<JObject>())
                    foreach (var (list, name) in new[] { ("medicaidTransportationRulesList", "medicaidTransportationRules"), ("privatePayTransportationRulesList", "privatePayTransportationRule") })
                        foreach (var rule in (saved[list] as JArray ?? new JArray()).OfType<JObject>())
                            rule["rule"] = Store.Get(rule, name);
            });

            // the pharmacies picked for the client carry only their uuid: their names and addresses are the referrals'
            Mended("CareClientMedicationPharmacyInformationWS/getCareClientMedicationPharmacyInformation", body =>
            {
                foreach (var p in (body["list"] as JArray ?? new JArray()).OfType<JObject>().SelectMany(r => (r["pharmacyList"] as JArray ?? new JArray()).OfType<JObject>()))
                {
                    var referral = store.Records("referrals").OfType<JObject>().FirstOrDefault(x => Store.Eq(Store.Get(x, "uuid"), Store.Get(p, "pharmacyUUID")));
                    if (referral == null)
                        continue;
                    p["CompanyName"] = Store.Get(referral, "companyName");
                    p["Phone"] = Store.Get(referral, "phoneNo");
                    foreach (var f in new[] { "AddressLine1", "AddressLine2", "City", "State", "Country", "Zip" })
                        p[f] = Store.Get(referral, f);
                }
            });
        }

        /// <summary>Saves a form whose list gains the posted entries: the earlier entries of the client's (and visit's) record are kept.</summary>
        Reply AddToList(string controller, string action, JObject req, string list)
        {
            var scope = Store.Scope(req);
            var old = scope.Count == 0 ? null : store.Records(GenericCollection(controller, action)).OfType<JObject>()
                .FirstOrDefault(r => Store.Scope(r).OrderBy(k => k.Key).SequenceEqual(scope.OrderBy(k => k.Key)));
            if (old?[list] is JArray earlier && req[list] is JArray added)
                req[list] = new JArray(earlier.Concat(added).Select(t => t.DeepClone()));
            return Generic(controller, action, req);
        }
    }
}
