// Stand-in for the app's backend: the visit's sections that are more than a stored form. The
// caregivers of a client's shifts and a caregiver's evaluation (the id the evaluation pages post),
// the wound assessment (the agency's body parts, wound types and instructions with the client's
// answers of the visit) and the care plan (the client's plan types, each type's questions with
// the client's answers and notes).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        void AddVisitsRules()
        {
            // the caregivers who work the client's shifts
            rules["CaregiverContactInformation/getCaregiverListOfCareClientShifts"] = req =>
            {
                var ids = Shifts.Where(s => Store.Eq(Store.Get(s, "uuid"), Store.Get(req, "uuid")))
                    .Select(s => Store.Get(s, "caregiverUUID")).Where(i => i != "").ToList();
                return ListReply("list", store.Records("caregivers").OfType<JObject>()
                    .Where(c => ids.Any(i => Store.Eq(i, Store.Get(c, "uuid"))))
                    .Select(c => new JObject { ["UUID"] = Store.Get(c, "uuid"), ["FirstName"] = Store.Get(c, "firstName"), ["LastName"] = Store.Get(c, "lastName") }));
            };
            // one evaluation of a caregiver in a visit: picking the caregiver again reopens it
            rules["TrainingEmployeeEvalutionWS/addCaregiverForEvalution"] = req =>
            {
                var evals = store.Records("evaluations");
                var e = evals.OfType<JObject>().FirstOrDefault(x => Store.Eq(Store.Get(x, "caregiverUUID"), Store.Get(req, "caregiverUUID"))
                                                                 && Store.Eq(Store.Get(x, "appointmentId"), Store.Get(req, "appointmentId")));
                if (e == null)
                {
                    e = (JObject)req.DeepClone();
                    e.Remove("jwtToken");
                    e["caregiverEvaluationId"] = store.NextId();
                    e["createdOn"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    evals.Add(e);
                }
                var r = Ok("Caregiver added for evaluation");
                r.Body["caregiverEvaluationId"] = Store.Get(e, "caregiverEvaluationId");
                return r;
            };
            rules["NurseSignatureWS/addNurseSignatureForEmployeeEvaluation"] = req =>
            {
                var e = store.Records("evaluations").OfType<JObject>().FirstOrDefault(x => Store.Eq(Store.Get(x, "caregiverEvaluationId"), Store.Get(req, "caregiverEvaluationId")));
                if (e == null)
                    return Code("104", "Evaluation not found");
                e["nurseSignature"] = Store.Get(req, "nurseSignature");
                e["signedBy"] = Store.Get(req, "nurseUUID");
                e["completedOn"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                return Ok("Evaluation completed");
            };

            // the skilled nursing visit is read back under the backend's names of the fields the page posts
            rules["SkilledNursingVisitWS/getSkilledNursingVisit"] = req =>
            {
                var r = Generic("SkilledNursingVisitWS", "getSkilledNursingVisit", req);
                foreach (var v in (r.Body["list"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    v["InTime"] = Store.Get(v, "timeIn");
                    v["OutTime"] = Store.Get(v, "timeOut");
                    v["TeachingAndTraining"] = v["teahingAndTrainging"]?.DeepClone();
                    v["IvTheropy"] = v["ivTherapy"]?.DeepClone();
                }
                return r;
            };

            // supervisory body review: every body system of the agency with the answer of this visit (posted by bodyReviewId)
            rules["SupervisoryVisitBodyReviewWS/getSupervisoryVisitBodyReviewByAppointmentId"] = req =>
            {
                var saved = BodyReviewAnswers(req);
                var answers = (saved?["list"] as JArray ?? new JArray()).OfType<JObject>().ToList();
                return ListReply("list", store.Records("bodyReviews").OfType<JObject>().Select(b =>
                {
                    var row = (JObject)b.DeepClone();
                    row["appointmentId"] = Store.Get(req, "appointmentId");
                    row["careClientUUID"] = Store.Get(req, "careClientUUID");
                    var a = answers.Where(x => Store.Eq(Store.Get(x, "bodyReviewId"), Store.Get(b, "id"))).ToList();
                    row["bodyReviewDetail"] = a.Count == 0 ? null : new JArray(a.Select(x => { var d = (JObject)x.DeepClone(); d["Id"] = Store.Get(x, "bodyReviewId"); return d; }));
                    return row;
                }));
            };
            rules["SupervisoryVisitBodyReviewWS/addSupervisoryVisitBodyReview"] = req =>
            {
                BodyReviewAnswers(req)?.Remove();
                var a = (JObject)req.DeepClone();
                a["createdOn"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                store.Records("bodyReviewAnswers").Add(a);
                return Ok("Data added successfully");
            };

            // wound assessment: every body part with the wound type chosen in this visit, the instructions ticked
            rules["CareClientWoundAssessmentWS/getCareClientWoundAssessment"] = req =>
            {
                var saved = WoundAnswers(req);
                var r = Ok();
                r.Body["list"] = new JArray(store.Records("woundBodyParts").OfType<JObject>().Select(b =>
                {
                    var row = (JObject)b.DeepClone();
                    var a = (saved?["list"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(x => Store.Eq(Store.Get(x, "woundAssessmentId"), Store.Get(b, "Id")));
                    var d = a == null ? null : store.Records("woundDiseases").OfType<JObject>().FirstOrDefault(x => Store.Eq(Store.Get(x, "Id"), Store.Get(a, "woundDiseaseId")));
                    if (d != null)
                    {
                        row["WoundDiseaseId"] = Store.Get(d, "Id");
                        row["WoundDiseaseValue"] = Store.Get(d, "WoundDisease");
                    }
                    return row;
                }));
                r.Body["woundDiseaseList"] = new JArray(store.Records("woundDiseases").Select(d => d.DeepClone()));
                r.Body["woundInstructionList"] = new JArray(store.Records("woundInstructions").OfType<JObject>().Select(i =>
                {
                    var row = (JObject)i.DeepClone();
                    var a = (saved?["woundInstructionList"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(x => Store.Eq(Store.Get(x, "woundInstructionId"), Store.Get(i, "Id")));
                    row["WoundInstructUserFlag"] = a != null;
                    if (a != null && Store.Get(a, "notes") != "")
                        row["Notes"] = Store.Get(a, "notes");
                    return row;
                }));
                return r;
            };
            rules["CareClientWoundAssessmentWS/addCareClientWoundAssessment"] = req =>
            {
                var old = WoundAnswers(req);
                if (old != null)
                    old.Remove();
                var a = (JObject)req.DeepClone();
                a["createdOn"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                store.Records("woundAssessments").Add(a);
                return Ok("Data saved successfully");
            };

            // care plan: the client's plan types (isUserCarePlan once answered), the questions of a type's category with the answers
            rules["ServicesList/getServicePlanForCareClient"] = req =>
            {
                var types = store.Records("carePlanTypes").OfType<JObject>().Where(t => Store.Eq(Store.Get(t, "uuid"), Store.Get(req, "careClientUUID"))).ToList();
                var reply = ListReply("servicesListBOList", types.Select(t => new JObject
                {
                    ["carePlanId"] = Store.Get(t, "carePlanId"),
                    ["carePlanType"] = Store.Get(t, "carePlanType"),
                    ["isUserCarePlan"] = CarePlanAnswers(Store.Get(t, "uuid"), Store.Get(t, "carePlanType")).Any() ? "yes" : "",
                }));
                return reply;
            };
            rules["ServicesList/getServiceCarePlan"] = req =>
            {
                string client = Store.Get(req, "patientId"), type = Store.Get(req, "carePlanType"), cat = Store.Get(req, "catId");
                if (!store.Records("carePlanTypes").OfType<JObject>().Any(t => Store.Eq(Store.Get(t, "uuid"), client) && Store.Eq(Store.Get(t, "carePlanType"), type)))
                    return ListReply("servicesListBOList", Enumerable.Empty<JObject>());
                var saved = CarePlanAnswers(client, type).FirstOrDefault(a => Store.Eq(Store.Get(a, "catId"), cat));
                var answers = (saved?["questionList"] as JArray ?? new JArray()).OfType<JObject>().ToList();
                var notes = (saved?["categoryNotes"] as JArray ?? new JArray()).OfType<JObject>().ToList();
                var reply = ListReply("servicesListBOList", store.Records("carePlanQuestions").OfType<JObject>()
                    .Where(c => Store.Eq(Store.Get(c, "carePlanType"), type) && Store.Eq(Store.Get(c, "catId"), cat))
                    .Select(c =>
                    {
                        var row = (JObject)c.DeepClone();
                        row.Remove("carePlanType");
                        row.Remove("catId");
                        var n = notes.FirstOrDefault(x => Store.Eq(Store.Get(x, "SubCatId"), Store.Get(c, "SubCategoryId")));
                        row["CategoryNotes"] = n == null ? "" : Store.Get(n, "Notes");
                        foreach (var q in (row["QuestionList"] as JArray ?? new JArray()).OfType<JObject>())
                        {
                            var a = answers.Where(x => Store.Eq(Store.Get(x, "questionId"), Store.Get(q, "QuestionId"))).ToList();
                            q["UserAnwser"] = a.Count == 0 ? null : new JArray(a.Select(x => new JObject
                            {
                                ["Answer"] = Store.Get(x, "answer"),
                                ["Monday"] = Store.Get(x, "monday"), ["Tuesday"] = Store.Get(x, "tuesday"), ["Wednesday"] = Store.Get(x, "wednesday"),
                                ["Thursday"] = Store.Get(x, "thursday"), ["Friday"] = Store.Get(x, "friday"), ["Saturday"] = Store.Get(x, "saturday"),
                                ["Sunday"] = Store.Get(x, "sunday"), ["PRN"] = Store.Get(x, "prn"),
                            }));
                        }
                        return row;
                    }));
                if (reply.Body["responseCode"].ToString() == "102")
                    reply.Body["notes"] = saved == null ? "" : Store.Get(saved, "Notes");
                return reply;
            };
            rules["ServicesList/addServiceCarePlanUserAnswer"] = req =>
            {
                string client = Store.Get(req, "patientId"), type = Store.Get(req, "carePlanType"), cat = Store.Get(req, "catId");
                if (!store.Records("carePlanTypes").OfType<JObject>().Any(t => Store.Eq(Store.Get(t, "uuid"), client) && Store.Eq(Store.Get(t, "carePlanType"), type)))
                    return Code("104", "Care plan not found");
                CarePlanAnswers(client, type).FirstOrDefault(a => Store.Eq(Store.Get(a, "catId"), cat))?.Remove();
                var saved = (JObject)req.DeepClone();
                saved.Remove("jwtToken");
                saved["updatedOn"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                store.Records("carePlanAnswers").Add(saved);
                return Ok("Data saved successfully");
            };
        }

        /// <summary>The body review answers saved for the client's visit (list of bodyReviewId, isBodyReview, reviewNotes), or null.</summary>
        JObject BodyReviewAnswers(JObject req) =>
            store.Records("bodyReviewAnswers").OfType<JObject>().LastOrDefault(a => Store.Matches(a, req, "client", "appointment"));

        /// <summary>The wound assessment saved for the client's visit, or null.</summary>
        JObject WoundAnswers(JObject req) =>
            store.Records("woundAssessments").OfType<JObject>().LastOrDefault(a => Store.Eq(Store.Get(a, "careClientUUID"), Store.Get(req, "careClientUUID"))
                                                                                && Store.Eq(Store.Get(a, "appointmentId"), Store.Get(req, "appointmentId")));

        /// <summary>The client's saved answers of a plan type, one record per category (catId).</summary>
        System.Collections.Generic.IEnumerable<JObject> CarePlanAnswers(string client, string type) =>
            store.Records("carePlanAnswers").OfType<JObject>().Where(a => Store.Eq(Store.Get(a, "patientId"), client) && Store.Eq(Store.Get(a, "carePlanType"), type)).ToList();
    }
}
