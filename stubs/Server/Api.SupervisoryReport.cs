// Stand-in for the app's backend: the sections of the supervisory visit report taken from the client's record
// (limitations, DME, catheter and bowel programs, treatments, wounds, photos), from what the app's pages saved.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        void SupervisorySections(JObject c, JObject r)
        {
            JObject Last(string controller, string action) => LastSaved(controller, action, c);
            var skin = Last("HeadSkinWS", "addCareClientHeadNeckInformation")?["skin"] as JObject;
            var genitourinary = Last("DigestionWS", "addCareClientDigestionGenitourinaryInformation");
            var gastro = Last("DigestionWS", "addCareClientDigestionGastrointestinalInformation");
            var mobility = Last("CareClientMobilityWS", "addCareClientMobilityInformation");
            var mental = Last("CareClientMentalInformationWS", "addcareClientMentalInformation");

            // the limitations each body system's page ticked (Examination: Skin, Genitourinary, Pulmonary, Mobility's limitations,
            // Mental's grief and memory loss, Gastrointestinal, Neurological, Cardiovascular), "Other" as its typed name
            r["limitationData"] = new JArray(new JObject
            {
                ["skinLimitation"] = Names(skin?["skinLimitationList"], "limitationName"),
                ["genitourinaryLimitation"] = Names(genitourinary?["limitationList"], "limitationName"),
                ["LimitationForPulmonary"] = Names(Last("CardioWS", "addCareClientPulmonaryInformationBO")?["limitationList"], "limitationName"),
                ["mobilityGaitLimitation"] = Names(mobility?["gaitLimitation"], "limitationName"),
                ["MobilityJointsAndMusclesLimitation"] = Names(mobility?["jointsAndMusclesLimitation"], "limitationName"),
                ["MobilityParalysisLimitation"] = Names(mobility?["paralysisLimitation"], "limitationName"),
                ["MobilityWeightBearingLimitation"] = Names(mobility?["weightBearingLimitation"], "limitationName"),
                ["GriefManagementMental"] = Names(mental?["griefList"], "grief", "Grief"),
                ["MemoryLossTypeMental"] = Names(mental?["memoryLossTypeList"], "memoryLossType", "MemoryLossType"),
                ["gastrointestLimitation"] = Names(gastro?["limitationList"], "limitationName"),
                ["neurologyLimitation"] = Names(Last("CareClientNeurologyWS", "addcareClientNeurology")?["limitationList"], "limitation"),
                ["limitationForCardiovascular"] = Names(Last("CardioWS", "addCareClientCardiovascularInformation")?["limitationList"], "limitationName"),
            });

            // the devices the DME page (Information) marked as used (Api.Hub.cs "dmeMappings"), named from the agency's device list it was offered
            var devices = store.Records("dmeCategories").OfType<JObject>().SelectMany(g => (g["deviceList"] as JArray ?? new JArray()).OfType<JObject>());
            r["dMEUsed"] = new JArray(devices.Where(d => store.Records("dmeMappings").OfType<JObject>().Any(m => Store.Eq(Store.Get(m, "careClientUuid"), Store.Get(c, "uuid"))
                && Store.Eq(Store.Get(m, "deviceId"), Store.Get(d, "deviceId")) && Store.Eq(Store.Get(m, "uses"), "Yes"))).Select(d => new JObject { ["DeviceName"] = Store.Get(d, "deviceName") }));

            // the catheter and toileting answers of the Genitourinary page
            r["catherProgram"] = Entry(genitourinary, "IsRequireCatheter", "CatheterType", "CareSchedule", "Toileting", "AssistLevelForToileting");

            // the bowel program of the Gastrointestinal page
            r["bowelProgram"] = Entry(gastro, "BMMonitoringSchedule", "BowelProgramSchedule");

            // the treatments the Treatment page listed (when the client receives treatment)
            var treatment = Last("CareClientTreatmentWS", "addCareClientTreatment");
            r["Treatment"] = new JArray((Store.Eq(Store.Get(treatment, "isReceivingMedicalTreatment"), "Yes") ? treatment["treatmentTypeList"] as JArray ?? new JArray() : new JArray())
                .OfType<JObject>().SelectMany(t => Entry(t, "CompanyName", "TreatmentType", "Frequency")));

            // the wound answers of the Skin page
            r["wound"] = Entry(skin, "DoesHaveWound", "DecubitisLevel", "LocationOfWound", "TreatmentPlan", "WoundTreatingBy");

            // the photos the Goals page (Consents) ticked
            r["photoList"] = Names(Last("ConsentsWS", "addGoalsInformation")?["photoList"], "photoType", "PhatoType");
        }

        /// <summary>The answers a page saved under the report's names (the page saves them in camel case), as one report entry; none when it saved nothing.</summary>
        static JArray Entry(JObject saved, params string[] names) =>
            new JArray(new[] { saved }.Where(s => s != null).Select(s => new JObject(names.Select(n => new JProperty(n, Store.Get(s, n))))));

        /// <summary>
        /// The names a page saved in a list (field of each entry), as report entries { key: name }; "No Medical ..." boxes are not
        /// limitations. An "Other" with its typed name in isOther (the Genitourinary page) prints the typed name.
        /// </summary>
        static JArray Names(JToken list, string field, string key = "LimitationName") =>
            new JArray((list as JArray ?? new JArray()).OfType<JObject>()
                .Select(o => Store.Get(o, field) == "Other" && !new[] { "", "no", "yes" }.Contains(Store.Get(o, "isOther").ToLowerInvariant()) ? Store.Get(o, "isOther") : Store.Get(o, field))
                .Where(n => n != "" && !n.StartsWith("No Medical")).Select(n => new JObject { [key] = n }));
    }
}
