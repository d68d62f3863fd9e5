// Stand-in for the app's backend: how the message and reminder replies read to the app (the routes
// themselves are in Api.Schedule.cs). The inbox and outbox pages compare isView with "Read"/"Unread";
// the details pages walk messageAttachment, an empty list when the message has none; the reminder
// page reads TaskStatus as the app wrote it ("complete").
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        void AddMessagesRules()
        {
            var box = rules["messages/assessorInboxForApp"];
            rules["messages/assessorInboxForApp"] = req =>
            {
                var r = box(req);
                foreach (var m in (r.Body["messageList"] as JArray ?? new JArray()).OfType<JObject>())
                    m["isView"] = IsViewed(m) ? "Read" : "Unread";
                return r;
            };
            var byId = rules["messages/getMessageById"];
            rules["messages/getMessageById"] = req =>
            {
                var r = byId(req);
                foreach (var m in (r.Body["dataList"] as JArray ?? new JArray()).OfType<JObject>())
                    if (!(m["messageAttachment"] is JArray))
                        m["messageAttachment"] = new JArray();
                return r;
            };
            // The pages post messageIdList as [{messageId, fromIdentifier}]: the rule takes the ids.
            var delete = rules["messages/deleteMessage"];
            rules["messages/deleteMessage"] = req =>
            {
                if (req["messageIdList"] is JArray list)
                    req["messageIdList"] = new JArray(list.Select(x => x is JObject o ? o["messageId"] : x));
                return delete(req);
            };
            var status = rules["Task/updateCareClientAndCaregiverReminderStatus"];
            rules["Task/updateCareClientAndCaregiverReminderStatus"] = req =>
            {
                var r = status(req);
                var t = RemindersOf(Store.Get(req, "loginUUID")).FirstOrDefault(x => Store.Eq(Store.Get(x, "Id"), Store.Get(req, "taskId")));
                if (t != null)
                    t["TaskStatus"] = Store.Get(req, "taskStatus");
                return r;
            };
        }
    }
}
