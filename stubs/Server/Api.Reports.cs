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
            foreach (var route in new[] { "getDischargePlanForReport", "getInvestigationOfComplaints", "getMedicaidTransportationPolicy" })
                rules["NotesReportsWS/" + route] = req => ReportList(req, (c, r) => { });

            // the advance directives (also the HIPAA notice and the client's rights): the answers the Advance
            // Directive page saved (ConsentsWS/addAdvanceDirectiveInformation), and the client's representatives:
            // its contacts with a health care or financial power of attorney
            rules["NotesReportsWS/getClientRepresentativeAdvanceDirectives"] = req => ReportList(req, (c, r) =>
            {
                var saved = LastSaved("ConsentsWS", "addAdvanceDirectiveInformation", c);
                r["AnswerForAdvanceDirective"] = new JArray(new[] { saved }.Where(s => s != null && Store.Get(s, "answerForAdvanceDirective") != "")
                    .Select(s => new JObject { ["AnswerForAdvanceDirective"] = Store.Get(s, "answerForAdvanceDirective"), ["LocationOfDocument"] = Store.Get(s, "locationOfDocument") }));
                r["dacs"] = new JArray((saved?["docList"] as JArray ?? new JArray()).OfType<JObject>().Select(d => new JObject { ["DocName"] = Store.Get(d, "docType") }));
                var representatives = Contacts(c).Where(o => Store.Eq(Store.Get(o, "HealthPOA"), "yes") || Store.Eq(Store.Get(o, "FinancialPOA"), "yes")).ToList();
                r["clientRepresentative"] = new JArray(representatives);
                r["HaveADesignatedRepresentative"] = representatives.Count > 0 ? "Yes" : "No";
            });

            // the emergency contacts authorization: the client and the client's emergency contacts (the seed's and those added in the app)
            rules["NotesReportsWS/getEmergencyContactsAuthorization"] = req => ListReply("list", ClientByUuid(Store.Get(req, "careclientUUID")).Select(c =>
            {
                var r = ReportClient(c);
                r["DOB"] = Store.Get(c, "dob");
                r["MobilePhone"] = Store.Get(c, "mobilePhone");
                r["EmergencyContact"] = new JArray(Contacts(c).Where(o => Store.Eq(Store.Get(o, "Emergency"), "yes")));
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
                // the signatures, under the report's name (it dates the upload's name with the last one)
                r["NurseSignature"] = new JArray(((JArray)r["signature"]).OfType<JObject>().Select(g => new JObject
                {
                    ["NurseSignatureURL"] = g["NurseSignatureURL"],
                    ["ClientSignatureURL"] = g["ClientSignatureURL"],
                    ["signatureDate"] = g["signDate"],
                    ["nurseName"] = g["nurseName"],
                }));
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
                ["agencyAddress"] = new JArray(AgencyAddress(agency)),
            };
        }
    }
}
