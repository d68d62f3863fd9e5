/*
 * Sends a generated PDF's URL and its report metadata as a JSON POST to a remote reports web
 * service, then records the outcome as a Segment analytics event. The constructor fixes a client
 * index that selects the client, employee and appointment values from the Date_Shifts collections
 * used in the request. Success and failure are both reported only through analytics events, never
 * to the caller.
 */
using System;
using System.Net.Http;
using System.Text;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;

namespace QualaVio.Views.Assessments.Print
{
    public class PostPdfOnDashboard
    {
        /// <summary>
        /// Used as the same position in each Date_Shifts collection, so those collections must stay
        /// aligned per client.
        /// </summary>
        int clientIndex;

        public PostPdfOnDashboard(int clientIndex)
        {
            this.clientIndex = clientIndex;
        }

        /// <summary>
        /// Being async void, callers cannot await completion or see errors. Every failure,
        /// including an out-of-range client index, lands in the catch below.
        /// </summary>
        public async void uploadPDFUrl(string pdfUrl, string docName, string strReportId, bool isClientReport)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    var contentType = "application/json";

                    var postData = new JObject
                    {
                        {"jwtToken", Settings.SessionId},
                        { "careClientUUID", Date_Shifts.careClientuuid[clientIndex] },
                        { "urls", pdfUrl },
                        { "docName", docName },
                        { "isClientReport",isClientReport },
                        { "loginUUID", Date_Shifts.employeeUUID[clientIndex] },
                        { "appointmentId", Date_Shifts.strAppointmentId[clientIndex] },
                        { "subCategoryId", strReportId }
                    };
                    var response = await client.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/NotesReportsCategoryWS/addReportsTagsUrls", new StringContent(postData.ToString(), Encoding.UTF8, contentType));
                    // A non-2xx status throws here, so it is tracked as an exception event rather
                    // than a response event.
                    response.EnsureSuccessStatusCode();

                    var Json = await response.Content.ReadAsStringAsync();
                    // A body that deserializes to null makes the next property read throw, which
                    // is also handled by the catch.
                    JsonResponseData jsonResponseData = JsonConvert.DeserializeObject<JsonResponseData>(Json);

                    var responseCode = jsonResponseData.responseCode;

                    Analytics.Client.Track(Settings.Email, "Response of WS NotesReportsCategoryWS/addReportsTagsUrls",
                        new Properties()
                            {
                                { "User Email", Utils.Settings.Email },
                                { "Response Message", jsonResponseData.responseMessage},
                                { "Response Code ", jsonResponseData.responseCode },
                            }
                        );
                }
            }
            catch (Exception e)
            {
                // Sends the exception message and stack trace in place of a response code.
                Analytics.Client.Track(Settings.Email, "Exception of WS NotesReportsCategoryWS/addReportsTagsUrls",
                    new Properties()
                        {
                            { "User Email", Utils.Settings.Email },
                            { "Exception Message", e.Message},
                            { "Exception ", e.StackTrace },
                        }
                );
            }
        }

        /// <summary>
        /// Only these two fields are read from the reply. Json.NET ignores any other fields by
        /// default.
        /// </summary>
        class JsonResponseData
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
        }
    }
}
