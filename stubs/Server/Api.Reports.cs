// Stand-in for the app's backend: the reports pages' reads (the report tiles, the data each report draws,
// the reports uploaded to the client's dashboard) over the seed and the records the app saved.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        void AddReportsRules()
        {
            // the report tiles (seed "reportCategories"): each category with its sub-categories
            rules["NotesReportsCategoryWS/getNotesReportsCategory"] = req => ListReply("dataList", store.Records("reportCategories"));

            // the dashboard's tags (seed "reportTags"), each listing its reports; a report the app uploaded
            // for this client (addReportsTagsUrls) is viewable with the link of its last upload
            rules["NotesReportsCategoryWS/getReportsTagsUrls"] = req =>
            {
                string client = Store.Get(req, "careClientUUID");
                var uploads = store.Records(GenericCollection("NotesReportsCategoryWS", "addReportsTagsUrls")).OfType<JObject>()
                    .Where(u => Store.Eq(Store.Get(u, "careClientUUID"), client)).ToList();
                var subCategories = store.Records("reportCategories").OfType<JObject>()
                    .SelectMany(c => (c["reportsSubCategory"] as JArray ?? new JArray()).OfType<JObject>().Select(s => (category: c, sub: s))).ToList();
                return ListReply("dataList", store.Records("reportTags").OfType<JObject>().Select(t => new JObject
                {
                    ["Id"] = Store.Get(t, "Id"),
                    ["uuid"] = Store.Get(t, "Id"),
                    ["Tags"] = Store.Get(t, "Tags"),
                    ["reportsSubCategory"] = new JArray((t["subCategories"] as JArray ?? new JArray()).Select(Store.Str)
                        .SelectMany(id => subCategories.Where(x => Store.Eq(Store.Get(x.sub, "Id"), id)).Take(1))
                        .Select(x =>
                        {
                            var last = uploads.LastOrDefault(u => Store.Eq(Store.Get(u, "subCategoryId"), Store.Get(x.sub, "Id")));
                            return new JObject
                            {
                                ["uuid"] = last == null ? "" : Store.Get(last, "uuid"),
                                ["Urls"] = last == null ? "" : Store.Get(last, "urls"),
                                ["TagName"] = Store.Get(t, "Tags"),
                                ["Id"] = Store.Get(x.sub, "Id"),
                                ["reportsTagsId"] = Store.Get(t, "Id"),
                                ["categoryId"] = Store.Get(x.category, "Id"),
                                ["NotesReportsSubCategory"] = Store.Get(x.sub, "NotesReportsSubCategory"),
                                ["isView"] = last != null,
                            };
                        })),
                }));
            };

            // Appendix L: the client's name and date of birth, and the agency's address
            rules["NotesReportsWS/getAppendixLData"] = req => ListReply("list", ClientByUuid(Store.Get(req, "careclientUUID")).Select(c =>
            {
                var r = ReportClient(c);
                r["DOB"] = Store.Get(c, "dob");
                return r;
            }));

            // the policies and notices that draw only the client, the agency and the client's payers
            foreach (var route in new[] { "getClientRepresentativeAdvanceDirectives", "getDischargePlanForReport", "getInvestigationOfComplaints", "getMedicaidTransportationPolicy" })
                rules["NotesReportsWS/" + route] = req => ListReply("list", ClientByUuid(Store.Get(req, "careclientUUID")).Select(c =>
                {
                    var r = ReportClient(c);
                    r["dOB"] = Store.Get(c, "dob");
                    r["payer"] = Payers(c);
                    return r;
                }));

            // the emergency contacts authorization: the client and the client's emergency contacts
            rules["NotesReportsWS/getEmergencyContactsAuthorization"] = req => ListReply("list", ClientByUuid(Store.Get(req, "careclientUUID")).Select(c =>
            {
                var r = ReportClient(c);
                r["DOB"] = Store.Get(c, "dob");
                r["MobilePhone"] = Store.Get(c, "mobilePhone");
                r["EmergencyContact"] = new JArray((c["OtherContact"] as JArray ?? new JArray()).OfType<JObject>()
                    .Where(o => Store.Eq(Store.Get(o, "Emergency"), "yes"))
                    .Select(o => new JObject
                    {
                        ["FirstName"] = Store.Get(o, "FirstName"),
                        ["LastName"] = Store.Get(o, "LastName"),
                        ["Family"] = Store.Get(o, "RelationShip"),
                        ["FinancialPOA"] = Store.Get(o, "FinancialPOA"),
                        ["HealthPOA"] = Store.Get(o, "HealthPOA"),
                        ["MobilePhone"] = Store.Get(o, "MobilePhone"),
                        ["EmailId"] = Store.Get(o, "EmailId"),
                    }));
                return r;
            }));

            // the cost share collection policy: the client, the client's Medicaid number, cost share and payers
            rules["NotesReportsWS/getCostShareCollectionPolicy"] = req => ListReply("list", ClientByUuid(Store.Get(req, "careclientUUID")).Select(c =>
            {
                var r = ReportClient(c);
                r["dOB"] = Store.Get(c, "dob");
                r["medicaidNo"] = Store.Get(c, "medicaidNo");
                r["ClientResponsibility"] = Store.Get(c, "costShareAmount");
                r["payer"] = Payers(c);
                return r;
            }));

            // the medication profile: the client, and the medications the app saved for the client
            // (CareClientMedicationListInformationWS/addClientMedications) under the report's names
            rules["NotesReportsWS/getMedicationProfileForReport"] = req => ListReply("list", ClientByUuid(Store.Get(req, "careclientUUID")).Select(c =>
            {
                var r = ReportClient(c);
                r["dOB"] = Store.Get(c, "dob");
                var saved = store.Records("medications").OfType<JObject>().Where(m => Store.Eq(Store.Get(m, "careClientUUID"), Store.Get(c, "uuid"))).ToList();
                r["MedicationList"] = new JArray(saved.SelectMany(m => (m["medicationList"] as JArray ?? new JArray()).OfType<JObject>()
                    .Select(med => new JObject
                    {
                        ["TypeOfMedication"] = Store.Get(med, "medicationName"),
                        ["Status"] = Store.Get(med, "status"),
                        ["Frequency"] = Store.Get(med, "frequency"),
                        ["Route"] = Store.Get(med, "route"),
                        ["Instructions"] = Store.Get(med, "instructions"),
                        ["MedicinePurpose"] = Store.Get(med, "medicinePurpose"),
                        ["MedicationChangeDate"] = Store.Get(med, "medicationChangeDate"),
                        ["AmountUnit"] = Store.Get(med, "amountUnit"),
                    })));
                return r;
            }));
        }

        /// <summary>The client's payers (its plan of care, seed "clientPoc"), as the reports read them.</summary>
        JArray Payers(JObject client) =>
            new JArray(store.Records("clientPoc").OfType<JObject>().Where(p => Store.Eq(Store.Get(p, "uuid"), Store.Get(client, "uuid")))
                .Select(p => new JObject { ["PayerName"] = Store.Get(p, "name") }));

        /// <summary>The client's name and the agency's address, as the reports read them.</summary>
        JObject ReportClient(JObject client)
        {
            var agency = Agency(Store.Get(client, "agencyUUID"));
            return new JObject
            {
                ["FirstName"] = Store.Get(client, "firstName"),
                ["LastName"] = Store.Get(client, "lastName"),
                ["ClientLocationID"] = Store.Get(client, "clientLocationId"),
                ["LogoImage"] = Store.Get(agency, "logoImage"),
                // the signatures taken for the client at its visits (ClientSignatureWS/addClientSignature)
                ["signature"] = new JArray(store.Records(GenericCollection("ClientSignatureWS", "addClientSignature")).OfType<JObject>()
                    .Where(g => Store.Eq(Store.Get(g, "careClientUUID"), Store.Get(client, "uuid")))
                    .Select(g => new JObject
                    {
                        ["ClientSignatureURL"] = Store.Get(g, "clientSignatureURL"),
                        ["NurseSignatureURL"] = Store.Get(g, "nurseSignatureURL"),
                        ["signDate"] = Store.Get(g, "createdOn"),
                        ["NurseUUID"] = Store.Get(g, "nurseUUID"),
                        ["nurseName"] = store.Records("employees").OfType<JObject>().Where(e => Store.Eq(Store.Get(e, "uuid"), Store.Get(g, "nurseUUID")))
                            .Select(e => Store.Get(e, "firstName") + " " + Store.Get(e, "lastName")).FirstOrDefault() ?? "",
                    })),
                ["agencyAddress"] = new JArray(new JObject
                {
                    ["CompanyName"] = Store.Get(agency, "CompanyName"),
                    ["ContactNo"] = Store.Get(agency, "contactNo"),
                    ["Address"] = Store.Get(agency, "address"),
                    ["LogoImage"] = Store.Get(agency, "logoImage"),
                }),
            };
        }
    }
}
