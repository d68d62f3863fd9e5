/*
 * Builds a one-page PDF of a client's diagnoses, saves it on the device through platform services
 * and sends its storage URL to a reports web service. The constructor stores the client index,
 * report id and two flags, then starts Print. Print shows a spinner and fetches the agency
 * address, diagnoses and signature data through GetClientsData. It draws header text, priority
 * summaries, a five-column grid, the logo and the signature block, then saves the file. It hands
 * the stored file's URL to uploadPDFUrl, which reads its identifiers from Settings and from the
 * Home.Date_Shifts arrays at the same clientIndex.
 */
using QualaVio.Models.OtherModels;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Parsing;
using Syncfusion.Pdf.Graphics;

namespace QualaVio.Views.Assessments.Print
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Print_Diagnosis : ContentPage
    {
        Syncfusion.Drawing.Color gray = Syncfusion.Drawing.Color.FromArgb(255, 77, 77, 77);
        Syncfusion.Drawing.Color lightGrary = Syncfusion.Drawing.Color.FromArgb(255, 139, 146, 158);
        Syncfusion.Drawing.Color black = Syncfusion.Drawing.Color.FromArgb(255, 0, 0, 0);
        Syncfusion.Drawing.Color white = Syncfusion.Drawing.Color.FromArgb(255, 255, 255, 255);
        Syncfusion.Drawing.Color violet = Syncfusion.Drawing.Color.FromArgb(255, 151, 108, 174);
        /// <summary>
        /// When flagPhysical is true, the signature images are not drawn, though their labels still
        /// are; isClientReport is only passed through to the upload body.
        /// </summary>
        bool flagPhysical = false, isClientReport = false;
        GetClientsData getData = new GetClientsData();
        /// <summary>
        /// Print replaces the page Content with this indicator and stops it at the end; the Content
        /// is not switched back in this method.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator()
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        /// <summary>
        /// Position used both in every GetClientsData call and in the parallel Home.Date_Shifts
        /// arrays for names, UUIDs and the appointment id.
        /// </summary>
        int clientIndex;
        string strReportId = "";
        /// <summary>
        /// Shape of the upload reply; its two fields are only forwarded to analytics.
        /// </summary>
        private class JsonResponseData
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
        }

        /// <summary>
        /// Only the first entry of this list is used.
        /// </summary>
        List<GetClientsData.AgencyAddressClientData> agencyAddressCall = new List<GetClientsData.AgencyAddressClientData>();
        /// <summary>
        /// Print is started but not awaited, so the constructor returns before the PDF is built or
        /// uploaded.
        /// </summary>
        public Print_Diagnosis(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            InitializeComponent();
            // Records a screen view in Segment under the user's phone number.
            Analytics.Client.Screen(Settings.MobilePhone, "Print Diagnosis List Screen", new Segment.Model.Properties().Add("type", "QualaVio App"));
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.flagPhysical = flagPhysical;
            this.isClientReport = isClientReport;
            Print();
        }

        /// <summary>
        /// Everything from building the PDF to the upload runs inside one try. Any exception leaves
        /// through the outer catch, after which the indicator is still stopped.
        /// </summary>
        public async Task Print()
        {
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            Content = indicator;
            try
            {

            PdfDocument document = new PdfDocument();
            // With zero margins, every drawing coordinate below is in points from the page's
            // top-left corner, and y grows downward.
            document.PageSettings.Margins.All = 0;
            //Adds page settings  
            PdfPage page = document.Pages.Add();
            PdfGraphics g = page.Graphics;

            //Create fonts
            PdfFont font = new PdfStandardFont(PdfFontFamily.TimesRoman, 11);
            PdfFont simpleTNR_Twelve = new PdfStandardFont(PdfFontFamily.TimesRoman, 12);
            PdfFont simpleTNR_15 = new PdfStandardFont(PdfFontFamily.TimesRoman, 15, PdfFontStyle.Bold);
            PdfFont fontBold = new PdfStandardFont(PdfFontFamily.TimesRoman, 11, PdfFontStyle.Bold);

            // The agency address and phone go in a footer at y 800 and 814. The logo URL is kept
            // in Application.Current.Properties, where the logo step reads it later.
            agencyAddressCall = await getData.GetClientsAgencyAddress(clientIndex);
            if (agencyAddressCall.Count > 0)
            {
                g.DrawString(agencyAddressCall[0].FullAddress == null ? "" : agencyAddressCall[0].FullAddress, simpleTNR_Twelve, PdfBrushes.Black, new PointF(150, 800));
                g.DrawString(agencyAddressCall[0].ContactNo == null ? "" : agencyAddressCall[0].ContactNo, simpleTNR_Twelve, PdfBrushes.Black, new PointF(275, 814));
                Application.Current.Properties["agencyLogo"] = agencyAddressCall[0].LogoImage;
            }

            // Roughly centres the title by starting it 70 points left of the page's midpoint.
            g.DrawString("Full Client Diagnosis List", simpleTNR_15, PdfBrushes.Black, new PointF(page.Graphics.ClientSize.Width / 2 - 70, 15));
            g.DrawString("Client Name: ", font, PdfBrushes.Black,new PointF( 20, 82));
            // A null client name prints as an empty string.
            g.DrawString(Home.Date_Shifts.strcareClientName[clientIndex] == null ? "" : Home.Date_Shifts.strcareClientName[clientIndex], fontBold, PdfBrushes.Black, new PointF(90, 82));

            string fullDx = "";
            // Each summary is drawn in a box the page width less 30 wide and 30 tall. The boxes
            // start 12 points apart at y 102, 114 and 126, moved down by any wrapped lines above.
            SizeF size = new SizeF(page.Graphics.ClientSize.Width - 30, 30);
            // Running total of height added by wrapped summary lines. It moves each later summary
            // down and also the grid, which starts at 146 plus this value.
            float dxExtra = 0;
            var getfullDX = await getData.GetClientsDiagnosis(clientIndex);
            if(getfullDX.Count != 0)
            {
                // Diagnoses are grouped by the priority strings "1", "2" and "3". Entries with any
                // other priority or a blank diagnosis are left out. For example, priorities "1",
                // "3", "1" give two Primary entries joined by ", ", no Secondary line, and a
                // Tertiary line at y 126 plus any extra.
                List<string> listPrimeryDX = new List<string>();
                List<string> listSecondaryDX = new List<string>();
                List<string> listTertiaryDX = new List<string>();
                    foreach (var item in getfullDX)
                {
                    fullDx = fullDx + item.diagnosis + "(" + item.iCD10 + ")";
                        if (!string.IsNullOrWhiteSpace(item.diagnosisPriority))
                        {
                            if (item.diagnosisPriority.Equals("1"))
                            {
                                if (!string.IsNullOrWhiteSpace(item.diagnosis))
                                {
                                    listPrimeryDX.Add(item.diagnosis + "(" + item.iCD10 + ")");
                                }
                            }
                            else if (item.diagnosisPriority.Equals("2"))
                            {
                                if (!string.IsNullOrWhiteSpace(item.diagnosis))
                                {
                                    listSecondaryDX.Add(item.diagnosis + "(" + item.iCD10 + ")");
                                }
                            }
                            else if (item.diagnosisPriority.Equals("3"))
                            {
                                if (!string.IsNullOrWhiteSpace(item.diagnosis))
                                {
                                    listTertiaryDX.Add(item.diagnosis + "(" + item.iCD10 + ")");
                                }
                            }
                        }
                }
                    // Each summary keeps its fixed base y even when an earlier one is absent, so a
                    // missing Secondary line leaves a 12 point gap.
                    if(listPrimeryDX.Count > 0)
                    {
                        string primaryText = "Primary Dx: " + string.Join(", ", listPrimeryDX);
                        g.DrawString(primaryText, simpleTNR_Twelve, PdfBrushes.Black, new RectangleF(new PointF(20, 102 + dxExtra), size));
                        // If the Primary text wraps, dxExtra becomes one line height h of the 12
                        // point font, so Secondary is drawn at 114 + h and the grid at 146 + h.
                        dxExtra += ExtraLineHeight(simpleTNR_Twelve, primaryText, size);
                    }
                    if(listSecondaryDX.Count > 0)
                    {
                        string secondaryText = "Secondary Dx: " + string.Join(", ", listSecondaryDX);
                        g.DrawString(secondaryText, simpleTNR_Twelve, PdfBrushes.Black, new RectangleF(new PointF(20, 114 + dxExtra), size));
                        dxExtra += ExtraLineHeight(simpleTNR_Twelve, secondaryText, size);
                    }
                    if(listTertiaryDX.Count > 0)
                    {
                        string tertiaryText = "Tertiary Dx: " + string.Join(", ", listTertiaryDX);
                        g.DrawString(tertiaryText, simpleTNR_Twelve, PdfBrushes.Black, new RectangleF(new PointF(20, 126 + dxExtra), size));
                        dxExtra += ExtraLineHeight(simpleTNR_Twelve, tertiaryText, size);
                    }
            }

            //Create a PdfGrid.  
            PdfGrid pdfGrid = new PdfGrid();
            // Column widths add up to 540 points, with a narrow first column for the serial
            // number.
            pdfGrid.Columns.Add(5);
            pdfGrid.Columns[0].Width = 30;
            pdfGrid.Columns[1].Width = 150;
            pdfGrid.Columns[2].Width = 120;
            pdfGrid.Columns[3].Width = 120;
            pdfGrid.Columns[4].Width = 120;
            // The single header row is one cell spanning all five columns and acts as the table's
            // title.
            pdfGrid.Headers.Add(1);
            PdfGridRow header = pdfGrid.Headers[0];
            //Creating the header cells
            header.Cells[0].ColumnSpan = 5;
            header.Cells[0].Value = "Diagnosis List";
            header.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
           
            //Creating the data rows
            int serialNo = 0;
            // Column titles are an ordinary data row. serialNo becomes 1 after it, so diagnosis
            // rows are numbered from 1.
            PdfGridRow row_1 = pdfGrid.Rows.Add();
            row_1.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
            row_1.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
            row_1.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
            row_1.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
            row_1.Cells[4].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
            row_1.Cells[0].Value = "S. No.";
            row_1.Cells[1].Value = "Diagnosis";
            row_1.Cells[2].Value = "ICD 10 Code";
            row_1.Cells[3].Value = "Source of Diagnosis";
            row_1.Cells[4].Value = "Type of Diagnosis";
            serialNo++;

            // Every returned diagnosis becomes a row in the order given, with no filtering by
            // priority or blank text.
            var presetDx = await getData.GetClientsDiagnosis(clientIndex);
            if(presetDx.Count != 0)
            {
                foreach (var item in presetDx)
                {
                    PdfGridRow row_3 = pdfGrid.Rows.Add();
                    row_3.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row_3.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row_3.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row_3.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row_3.Cells[4].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row_3.Cells[0].Value = serialNo.ToString() == null ? "" : serialNo.ToString();
                    row_3.Cells[1].Value = item.diagnosis;
                    row_3.Cells[2].Value = item.iCD10;
                    row_3.Cells[3].Value = item.dxSource;
                    string dxType = "";
                    // A non-blank priority other than "1", "2" or "3" also leaves the type cell
                    // empty.
                    if (!string.IsNullOrWhiteSpace(item.diagnosisPriority))
                    {
                            if (item.diagnosisPriority.Equals("1"))
                            {
                                dxType = "Primary Diagnosis";
                            }
                            else if (item.diagnosisPriority.Equals("2"))
                            {
                            dxType = "Secondary Diagnosis";
                            }
                            else if (item.diagnosisPriority.Equals("3"))
                            {
                            dxType = "Tertiary Diagnosis";
                            }
                            row_3.Cells[4].Value = dxType;
                    }
                    else
                    {
                        row_3.Cells[4].Value = "";
                    }
                    serialNo++;
                }
            }
            

            //get logo
            var client = new HttpClient();
            // Downloads the logo from the URL stored earlier and draws it at 80 by 40 points in
            // the top-left, under the title area.
            PdfBitmap myimage = new PdfBitmap(await client.GetAsync(Application.Current.Properties["agencyLogo"].ToString()).Result.Content.ReadAsStreamAsync());
            //Draw image
            g.DrawImage(myimage, 20, 30, 80, 40);

            //Draw the data grid
            pdfGrid.Draw(page, new PointF(40, 146 + dxExtra));

            //get Digital Signature
            GetClientsData.Print_Signature_Digital signD = await getData.GetSignatureData(clientIndex);
            // Each signature image is fetched only for a non-physical print with a non-blank URL.
            // A failed download is caught here, so the rest of the page is still produced.
            if (!flagPhysical && !string.IsNullOrWhiteSpace(signD.clientSignatureURL))
            {
                try
                {
                    var client1 = new HttpClient();
                    PdfBitmap signC = new PdfBitmap(await client1.GetAsync(signD.clientSignatureURL).Result.Content.ReadAsStreamAsync());
                    g.DrawImage(signC, 20, 606, 80, 40);
                }
                catch (Exception)
                {

                }
            }

            // The signature block sits at fixed positions from y 606 to 721, whatever the grid's
            // length.
            g.DrawString("Client Signature", font, PdfBrushes.Black, new PointF(20, 660));
            // Prints the device's current date in MM-dd-yyyy form as the signing date.
            g.DrawString(DateTime.Now.ToString("MM-dd-yyyy"), fontBold, PdfBrushes.Black, new PointF(250, 646));
            g.DrawString("Date", font, PdfBrushes.Black, new PointF(250, 660));

            // The nurse signature follows the same rules as the client signature, drawn 72 points
            // lower.
            if (!flagPhysical && !string.IsNullOrWhiteSpace(signD.nurseSignatureURL))
            {
                try
                {
                    var client1 = new HttpClient();
                    PdfBitmap cna = new PdfBitmap(await client1.GetAsync(signD.nurseSignatureURL).Result.Content.ReadAsStreamAsync());
                    g.DrawImage(cna, 20, 678, 80, 40);
                }
                catch (Exception)
                {

                }
            }
            // The fetched designation labels both the left line and the signature caption on the
            // right.
            g.DrawString(signD.designation, font, PdfBrushes.Black, new PointF(20, 721));
            // The employee name is taken from the same clientIndex position as the client name.
            g.DrawString(Home.Date_Shifts.employeeName[clientIndex], fontBold, PdfBrushes.Black, new PointF(250, 707));
            g.DrawString(signD.designation + " Signature", font, PdfBrushes.Black, new PointF(250, 721));
            //Save the document.  
                MemoryStream memoryStream = new MemoryStream();
                // The document is written to memory before Close(true) releases it. The stream is
                // then handed to the platform ISave service under the fixed name
                // "Full_DXList.pdf".
                document.Save(memoryStream);
                PdfLoadedDocument loadedDocument = new PdfLoadedDocument();
                document.Close(true);
                await DependencyService.Get<Interfaces.ISave>().Save("Full_DXList.pdf", "application/pdf", memoryStream);
                // The platform file store returns a name that is appended to the media base path
                // to form the URL sent in the upload. The upload's document name adds
                // Settings.AssessmentDate to keep reports apart.
                string strFullDX = await DependencyService.Get<Interfaces.IFileStore>().Get_PDFFileStream("Full_DXList.pdf");
                string docPath = "https://media-storage.example/media/" + strFullDX;
                await uploadPDFUrl(docPath, "Full_DXList_"+Settings.AssessmentDate+".pdf", strReportId, isClientReport);
            }catch(System.Exception)
            {
            }
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Measures the text as one unwrapped line and returns that line's height when it is wider
        /// than the box, otherwise 0. For a 565 point box, text measuring 800 points adds one line
        /// height, and 400 points adds nothing. Only one extra line is ever counted, however far
        /// the text runs.
        /// </summary>
        private static float ExtraLineHeight(PdfFont font, string text, SizeF layoutSize)
        {
            // The 30 tall box holds two lines, so a summary wider than the box takes one more line.
            SizeF line = font.MeasureString(text);
            return line.Width > layoutSize.Width ? line.Height : 0;
        }
       
        /// <summary>
        /// Posts a JSON body with the session token, client and employee UUIDs, appointment id,
        /// URL, document name, report flag and subcategory id. A non-success status throws from
        /// EnsureSuccessStatusCode. That exception is caught below and tracked with its message and
        /// stack trace, so callers never see a failure.
        /// </summary>
        public async Task uploadPDFUrl(string pdfUrl, string docName, string strReportId, bool isClientReport)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    var scontent = "application/json";
                    var json = new JObject();
                        json.Add(new JProperty("jwtToken", Settings.SessionId));
                        // The client, employee and appointment identifiers come from the
                        // clientIndex field rather than from a parameter.
                        json.Add(new JProperty("careClientUUID", Home.Date_Shifts.careClientuuid[clientIndex]));
                        json.Add(new JProperty("urls", pdfUrl));
                        json.Add(new JProperty("docName", docName));
                        json.Add(new JProperty("isClientReport", isClientReport));
                        json.Add(new JProperty("loginUUID", Home.Date_Shifts.employeeUUID[clientIndex]));
                        json.Add(new JProperty("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]));
                        json.Add(new JProperty("subCategoryId", strReportId));
                        var response = await client.PostAsync("https://api.reports-service.example/WebServices-0.0.1-SNAPSHOT/api/NotesReportsCategoryWS/addReportsTagsUrls", new StringContent(json.ToString(), Encoding.UTF8, scontent));
                        response.EnsureSuccessStatusCode();
                        var content = await response.Content.ReadAsStringAsync();
                        // On success, the reply's code and message are sent to analytics along
                        // with the user's email.
                        var jsonResponse = JsonConvert.DeserializeObject<JsonResponseData>(content);
                        Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsCategoryWS/addReportsTagsUrls", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Response Code", jsonResponse.responseCode).Add("Response Message", jsonResponse.responseMessage));

                }
            }
            catch (Exception exa) { Analytics.Client.Track(Settings.MobilePhone, "Exception of WS NotesReportsCategoryWS/addReportsTagsUrls", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception ", exa.StackTrace).Add("Exception Message", exa.Message)); }
        }
    }
}
