/*
 * Fetches a nurse's past notes for one client from a web service and keeps them in a static list
 * shared by every instance of the page. GetNotesHistory builds a JSON body from the module type,
 * the client uuid looked up by clientIndex, and the stored nurse id. It posts that body,
 * deserializes the reply, and replaces the list. Responses and failures are both reported to the
 * analytics client. The constructor only records the index and empties the list, so callers must
 * await GetNotesHistory before reading notesHistoryList.
 */
using QualaVio.Models;
using QualaVio.Models.Response;
using Newtonsoft.Json.Linq;
using Segment;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments
{
    /// <summary>
    /// Display previouse shift notes
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NurseNotes_History : ContentPage
    {
        /// <summary>
        /// Index into Home.Date_Shifts.careClientuuid. An out-of-range value throws inside
        /// GetNotesHistory and is caught there.
        /// </summary>
        int clientIndex;
        public NurseNotes_History(int clientIndex,string type)
		{
            this.clientIndex = clientIndex;
            // Because the list is static, creating a new page discards results loaded by any
            // earlier instance.
            notesHistoryList.Clear();
        }

        /// <summary>
        /// get notes history request
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public async Task GetNotesHistory(string type)
        {
            try
            {
                // Clearing first means any failure below leaves an empty list rather than stale
                // notes.
                notesHistoryList.Clear();
                using (var client = new HttpClient())
                {
                  
                    var mediaType = "application/json";
                    JObject json = new JObject();
                    json.Add("moduleName", type);
                    json.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                    // If "nurseId" was never stored, this lookup throws, and the catch leaves the
                    // list empty.
                    json.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());

                     var reqJson = Newtonsoft.Json.Linq.JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(json));
                    var httpResponse = await client.PostAsync("https://api.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getCareClientNurseAppPastNotes"
                        , new StringContent(json.ToString(), Encoding.UTF8, mediaType));
                   
                    // A non-success status throws here, so tracking and the list update only
                    // happen after a successful reply.
                    httpResponse.EnsureSuccessStatusCode();
                    string response = await httpResponse.Content.ReadAsStringAsync();
                     JsonResponse_NurseNotesHistory ResponceString = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_NurseNotesHistory>(response);
                    Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Dictionary<string, object>
                    {
                        { "User Email", Utils.Settings.Email },
                        { "Response WS", "/PreviousNotesWS/getCareClientNurseAppPastNotes" },
                        { "Request Status",httpResponse.StatusCode },
                         { "Req Json", reqJson }
                    });
                    if (httpResponse.IsSuccessStatusCode)
                    {

                        // A reply without a list leaves notesHistoryList empty, as cleared above.
                        if (ResponceString.list != null)
                        {
                            notesHistoryList = ResponceString.list.ToList();

                        }

                    }

                }
            }
            catch (Exception exi)
            {
                // Failures are logged but not rethrown, so the caller's awaited task completes
                // normally with an empty list.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Dictionary<string, object>
                {
                    { "User Email", Utils.Settings.Email },
                    { "Exception ", exi.StackTrace },
                     { "Exception Message ", exi.Message },
                    { "Exception Class", "NurseNotes_History/GetNotesHistory" },
                    { "Exception WS", "https://api.example/WebServices-0.0.1-SNAPSHOT/api//PreviousNotesWS/getCareClientNurseAppPastNotes" }
                });
            }
        }

        public static List<NotesHistoryList>notesHistoryList=new List<NotesHistoryList>();
    }
}
