// Stand-in for the app's backend: the side menu's reads (past feedback, training video topics), and the
// replies the profile pages read when an email belongs to another employee (over the rules of Api.Account.cs).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        void AddShellRules()
        {
            // the feedback FeedbackWS/addFeedbackAppForNotes stored (clientName is the sender's email),
            // under the names Res_PastFeedback reads
            rules["FeedbackWS/getFeedbackForNotesApp"] = req =>
            {
                string email = Store.Get(req, "emailId");
                var agency = Agencies(EmployeeByEmail(email)).Select(x => Store.Get(x.agency, "CompanyName")).FirstOrDefault() ?? "";
                return ListReply("dataList", store.Records("feedbackws/feedback").OfType<JObject>()
                    .Where(f => email != "" && Store.Eq(Store.Get(f, "clientName"), email))
                    .Select(f => new JObject
                    {
                        ["AgencyName"] = agency,
                        ["FeedbackStatus"] = Store.Get(f, "status") != "" ? Store.Get(f, "status") : "Open",
                        ["CreatedOn"] = Store.Get(f, "createdOn"),
                        ["Issue"] = Store.Get(f, "issue"),
                        ["Suggest"] = Store.Get(f, "suggest"),
                        ["FeedbackResponse"] = Store.Get(f, "response"),
                        ["RepliedOn"] = Store.Get(f, "repliedOn"),
                        ["attachments"] = string.Join(",", (f["attachment"] as JArray ?? new JArray()).OfType<JObject>().Select(a => Store.Get(a, "url"))),
                    }));
            };
            // the training video topics (seed "videoTopics")
            rules["VideoLinkWS/getVideoLinkTopics"] = req => ListReply("list", store.Records("videoTopics"));
            // UpdateProfile reads HTTP 409 as "this email is registered with another mobile number"
            rules["Employees/updateAssessorProfileByApp"] = req =>
            {
                var other = EmployeeByEmail(Store.Get(req, "email"));
                if (other != null && !Store.Eq(Store.Get(other, "uuid"), Store.Get(req, "uuid")))
                {
                    var conflict = Code("109", "Email already registered with another mobile number");
                    conflict.Status = 409;
                    return conflict;
                }
                return UpdateProfile(req);
            };
            // Profile_Complete reads "109" with oldMobileNo: the number the email already belongs to
            rules["CaregiverContactInformation/addCgEmailIdFromApp"] = req =>
            {
                var reply = AddEmail(req);
                if (Store.Get(reply.Body, "responseCode") == "109")
                    reply.Body["oldMobileNo"] = Store.Get(EmployeeByEmail(Store.Get(req, "email")), "mobilePhone");
                return reply;
            };
        }
    }
}
