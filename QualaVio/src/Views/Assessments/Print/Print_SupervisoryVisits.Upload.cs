/*
 * Sends a generated PDF's URL to a remote web service so it is filed against the current client's
 * appointment, then records the reply or any failure with Segment analytics. The method builds a
 * JSON body from session settings, the Date_Shifts arrays indexed by clientIndex and the class's
 * strReportId, posts it, and reads the reply into JsonResponseData. Errors never reach the caller;
 * they are only tracked.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using QualaVio.Utils;
using QualaVio.Views;
using QualaVio.Views.Home;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Xamarin.Essentials;
using Xamarin.Forms;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIO;
using Syncfusion.DocIORenderer;
using Syncfusion.Drawing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage;
using Plugin.LatestVersion.Abstractions;
namespace QualaVio.Views.Assessments.Print
{
    public partial class Print_SupervisoryVisits
    {
        #region web Service

        public async Task uploadPDFUrl(string pdfUrl, string docName, bool isClientReport)
        {
            try
            {
                var url = "https://api.carehub.example/WebServices-0.0.1-SNAPSHOT/api/NotesReportsCategoryWS/addReportsTagsUrls";
                using (var client = new HttpClient())
                {



                    var content = "application/json";

                    var jsonString = new JObject();
                    jsonString.Add("jwtToken", Settings.SessionId);
                    // The same clientIndex picks the client, employee and appointment entries, so
                    // the three Date_Shifts arrays must line up and hold that index; an
                    // out-of-range index throws and lands in the catch block.
                    jsonString.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    jsonString.Add("urls", pdfUrl);
                    jsonString.Add("docName", docName);

                    jsonString.Add("isClientReport", isClientReport);
                    jsonString.Add("loginUUID", Date_Shifts.employeeUUID[clientIndex]);
                    jsonString.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    jsonString.Add("subCategoryId", strReportId);


                    var response = await client.PostAsync(url, new StringContent(jsonString.ToString(), System.Text.Encoding.UTF8, content));
                    // A non-success HTTP status throws here, so the reply is only read and tracked
                    // when the server accepted the request.
                    response.EnsureSuccessStatusCode();
                    var responseData = JsonConvert.DeserializeObject<JsonResponseData>(await response.Content.ReadAsStringAsync());
                    var resultResponse = responseData.responseCode;
                    Segment.Analytics.Client.Track(Settings.Email, "Response of WS NotesReportsCategoryWS/addReportsTagsUrls", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Message", responseData.responseMessage }, { "Response Code ", responseData.responseCode }, });

                }

            }
            catch (Exception ex)
            {
                // Every exception, including HTTP, JSON and index errors, is tracked and then
                // swallowed, so an awaiting caller cannot tell success from failure.
                Segment.Analytics.Client.Track(Settings.Email, "Exception of WS NotesReportsCategoryWS/addReportsTagsUrls", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception Message", ex.Message }, { "Exception ", ex.StackTrace } });

            }

        }
        /// <summary>
        /// Only these two reply fields are mapped; Json.NET ignores any other properties.
        /// </summary>
        private class JsonResponseData
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
        }



        #endregion
    }
}
