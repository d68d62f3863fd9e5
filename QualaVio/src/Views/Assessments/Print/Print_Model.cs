/*
 * Builds a four-page client care plan PDF with Syncfusion and returns it as a MemoryStream.
 * clientsCarePlan draws pages 1 to 3 itself, awaiting GetClientsData fetches that all take the
 * stored client index, then calls AddLimitationPrint for page 4 and finally saves into the stream;
 * page 3 calls printSocialData to build the habits grid. Fields carry state between pages: the
 * agency address list and assessment date feed every header and footer, four assist levels copied
 * on page 1 are printed on page 4, and isEnglish is set on page 3 before page 4 reads it. Client
 * name, plan type, dates and nurse name come from parallel static arrays on Date_Shifts at that
 * same index. Most sections sit in their own try with an empty catch, so a failing fetch or parse
 * blanks that part while the rest still prints.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.Treatment;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Parsing;
using Xamarin.Forms;
using static QualaVio.Views.Assessments.Recurring_Assessments.History.Surgical_History;
using QualaVio.Views.Home;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Renders a four-page client care plan PDF for one client and returns it as a MemoryStream.
    /// The instance keeps state between steps, so create one instance per document and call
    /// clientsCarePlan once on it.
    /// </summary>
    public class Print_Model
    {
        /// <summary>
        /// Position of this client in the parallel Date_Shifts arrays (care plan type, client name,
        /// DOB, start date, employee name). Every lookup indexes those arrays with this value, so
        /// it has to be a valid index into all of them.
        /// </summary>
        int clientIndex;
        int verticalPos;

        Syncfusion.Drawing.Color gray = Syncfusion.Drawing.Color.FromArgb(255, 77, 77, 77);
        /// <summary>
        /// Fills every light-gray section bar on all four pages. The three-argument FromArgb gives
        /// a fully opaque color with red 139, green 146 and blue 158.
        /// </summary>
        Syncfusion.Drawing.Color lightGrary = Syncfusion.Drawing.Color.FromArgb(139, 146, 158);
        Syncfusion.Drawing.Color black = Syncfusion.Drawing.Color.FromArgb(255, 0, 0, 0);
        Syncfusion.Drawing.Color white = Syncfusion.Drawing.Color.FromArgb(255, 255, 255, 255);
        Syncfusion.Drawing.Color violet = Syncfusion.Drawing.Color.FromArgb(255, 151, 108, 174);

        /// <summary>
        /// Regular 11-point Times Roman. It is the body font for every page and is also used to
        /// measure text width in the treatments section.
        /// </summary>
        PdfFont simpleTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 11);
        /// <summary>
        /// Twelve-point regular Times Roman, used only for the footer on each page: the agency
        /// address at y 800 and its contact number at y 814.
        /// </summary>
        PdfFont simpleTNR_Twelve = new PdfStandardFont(PdfFontFamily.TimesRoman, 12);
        /// <summary>
        /// Eight-point font. The schedule cells and over-long treatment lists use it so the text
        /// fits inside fixed boxes.
        /// </summary>
        PdfFont smallTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 8);
        /// <summary>
        /// Bold 11-point font for values that must stand out: the plan type, client name and DOB in
        /// the headers, every section title except "Extended Care Plan", the "Discharge Plan:"
        /// label, the signature date and the nurse name.
        /// </summary>
        PdfFont boldTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 11, PdfFontStyle.Bold);
        PdfFont styled = new PdfStandardFont(PdfFontFamily.TimesRoman, 11, PdfFontStyle.Bold);
        /// <summary>
        /// Bold 15-point font, used only for the "Client Care Plan" title at the top of each page.
        /// </summary>
        PdfFont simpleTNR_15 = new PdfStandardFont(PdfFontFamily.TimesRoman, 15, PdfFontStyle.Bold);

        /// <summary>
        /// One GetClientsData instance serves every fetch in the document, and each call passes
        /// clientIndex, so all sections describe the same client.
        /// </summary>
        GetClientsData getClientsData = new GetClientsData();

        /// <summary>
        /// Starts as true and is changed only by printSocialData, which runs while page 3 is built.
        /// AddLimitationPrint reads it afterwards on page 4, so the page order decides whether the
        /// "Provide translation." suffix is added.
        /// </summary>
        bool isEnglish = true;

        /// <summary>
        /// The four assist levels below are copied from the page 1 client info and printed on page
        /// 4. They stay empty when the info call fails or the field is blank, and page 4 then
        /// leaves those lines out.
        /// </summary>
        string strTransportation = "";
        string strHouseKeep = "";
        string strTelephone = "";
        string strBathingAssist = "";

        /// <summary>
        /// Filled from the agency address call on page 1. Every page footer reads entries 0 and 1
        /// from this list.
        /// </summary>
        List<GetClientsData.AgencyAddressClientData> agencyAddressCall = new List<GetClientsData.AgencyAddressClientData>();
        /// <summary>
        /// The assessment date is formatted once on page 1 and reused in the headers of pages 2 to
        /// 4 and beside the client signature. It stays empty when the page 1 client info has no
        /// assessment date.
        /// </summary>
        string strAssessmentDate = "";
        /// <summary>
        /// Only the index is stored here. No fetch or drawing runs until clientsCarePlan is
        /// awaited, and the index is not checked against the length of the Date_Shifts arrays.
        /// </summary>
        public Print_Model(int clientIndex)
        {
            this.clientIndex = clientIndex;
        }

        /// <summary>
        /// Builds all four pages in order and saves them into the returned stream. Nearly every
        /// step sits in its own empty catch, so a failed section is left blank and the rest still
        /// prints. A failure in the outer try skips the save, and the caller then gets an empty
        /// stream, not an exception.
        /// </summary>
        public async Task<System.IO.MemoryStream> clientsCarePlan()
        {
            // The stream is created before the try so a stream is always returned. It is empty
            // unless document.Save is reached.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            // Everything from here to the save sits inside this try. The steps before the first
            // inner try (agency lookup, logo download, plan type, name, DOB and the client info
            // fetch) end the whole document if they throw, because only this outer catch receives
            // them.
            try
            {
                // One PdfDocument owns all four pages. It is passed to AddLimitationPrint so page
                // 4 joins the same document, and it is closed only after it has been saved into
                // the stream.
                PdfDocument document = new PdfDocument();
                // With zero margins, every hard-coded coordinate below is measured from the
                // physical page edge.
                document.PageSettings.Margins.All = 0;

                // The first page is added before any drawing. Its ClientSize.Width is reused for
                // title centering and bar widths on every later page, so with zero margins each
                // bar spans the width minus 30; on a page 595 points wide that is 565 points, from
                // x 20 to x 585.
                PdfPage page = document.Pages.Add();

                // g draws only on page 1. Pages 2, 3 and 4 each get their own graphics object from
                // their own page, so text drawn through g never lands on a later page.
                PdfGraphics g = page.Graphics;

                int j = document.PageCount;

                // This client is used only for the agency logo. The two signature downloads on
                // page 4 create their own clients.
                System.Net.Http.HttpClient cl = new System.Net.Http.HttpClient();

                // The agency lookup has to finish before the logo download, because the first
                // entry's logo is stored as the URL that the download reads back.
                agencyAddressCall = await getClientsData.GetClientsAgencyAddress(clientIndex);
                // The branch reads the address, contact number and logo of the first entry.
                if (agencyAddressCall.Count > 0)
                {
                    // The footer is drawn as soon as the agency data arrives, before anything else
                    // on the page. If the first list entry or its field is null, the ?. and ??
                    // give an empty string instead of throwing.
                    g.DrawString(agencyAddressCall[0]?.FullAddress ?? "", simpleTNR_Twelve, PdfBrushes.Black, new PointF(150, 800));
                    g.DrawString(agencyAddressCall[0]?.ContactNo ?? "", simpleTNR_Twelve, PdfBrushes.Black, new PointF(275, 814));
                    // The logo URL is stored in the application-wide Properties dictionary. When
                    // this branch is skipped, line 81 reads whatever value was stored there
                    // earlier, and throws if the key was never set.
                    Application.Current.Properties["agencyLogo"] = agencyAddressCall[0].LogoImage;
                }
                // The logo stream is read once here and decoded into one PdfBitmap that the
                // headers of all four pages reuse.
                System.IO.Stream logoStream = await cl.GetAsync(Application.Current.Properties["agencyLogo"].ToString()).Result.Content.ReadAsStreamAsync();
                // PdfBitmap decodes the downloaded stream once. If the request fails or the data
                // cannot be read as an image, the exception goes straight to the outer catch and
                // the caller receives an empty stream.
                PdfBitmap image = new PdfBitmap(logoStream);

                // Header layout shared by all four pages: the logo box at (20, 30), 80 by 40
                // points; the title centered near y 15; the page number at x 530, y 27.
                g.DrawImage(image, 20, 30, 80, 40);

                var centerFont = simpleTNR.MeasureString("Client Care Plan");

                // "Centering" subtracts a fixed 70 points from half the page width and does not
                // use the measured width. Longer titles therefore lean to the right.
                g.DrawString("Client Care Plan", simpleTNR_15,
                                                       PdfBrushes.Black,
                                                       new PointF(page.Graphics.ClientSize.Width / 2 - 70, 15));
                // Each page draws its own page number as a fixed string, "1" to "4", at the same
                // top-right point, x 530 and y 27. On a 595-point page the title starts at x 227.5
                // (297.5 minus 70), so the number sits well to its right.
                g.DrawString("1", simpleTNR,
                                                    PdfBrushes.Black,
                                                    new PointF(530, 27));

                // The first row of page 1, at y 82, pairs a regular label with the plan type in
                // bold at x 142, just after the label text.
                g.DrawString("Type of Services Provided:", simpleTNR,
                                                PdfBrushes.Black,
                                                new PointF(20, 82));
                // ToUpper is applied without a null check, so a null plan type throws, which ends
                // the outer try and the whole document.
                g.DrawString(Date_Shifts.strCarePlanType[clientIndex].ToUpper(), boldTNR,
                                                PdfBrushes.Black,
                                                new PointF(140 + 2, 82));

                // On page 1 the client name goes one row lower, y 94, because the plan type holds
                // y 82; pages 2 to 4 put the name at y 82. The DOB shares this row at x 290.
                g.DrawString("Client Name:", simpleTNR,
                                                    PdfBrushes.Black,
                                                    new PointF(20, 94));
                // The name is drawn with no blank check, so an empty entry prints only the label.
                // An index past the end of strcareClientName throws into the outer catch and the
                // caller gets an empty stream.
                g.DrawString(Date_Shifts.strcareClientName[clientIndex], boldTNR,
                                                    PdfBrushes.Black,
                                                    new PointF(20 + 60, 94));
                                                                            // The DOB is printed only when a value is present.
                                                                            // DateTime.Parse uses the device culture, so a
                                                                            // stored value in an unexpected format throws and
                                                                            // ends the document.
                                                                            if (!string.IsNullOrWhiteSpace(Date_Shifts.strClientDOB[clientIndex]))
                                    {
                                        g.DrawString("DOB:", simpleTNR,
                                                                           PdfBrushes.Black,
                                                                           new PointF(290, 94));


                                        // The stored DOB is parsed and rewritten as MM-dd-yyyy, so
                                        // a value stored year first comes out month first, with a
                                        // two-digit month and day and a four-digit year.
                                        g.DrawString(DateTime.Parse(Date_Shifts.strClientDOB[clientIndex]).ToString("MM-dd-yyyy"), boldTNR,
                                                                                                               PdfBrushes.Black,
                                                                                                               new PointF(290 + 30, 94));
                                    }


                // The client info is fetched once and reused on page 3 for goals and discharge. A
                // null result skips both sections without an error.
                var clientInfo = await getClientsData.GetClientCarePlanInfo_Print(clientIndex);
                // Declared here but assigned only after the extended care plan band is drawn,
                // right before the schedule grid. The frequency and hours lines later read it
                // through ?. because the fetch can return null.
                Schedule_DataList scheduledata;
                // This try wraps every client info line on page 1. A throw, for example from a
                // date that will not parse, skips the remaining lines of the block but keeps the
                // fields already copied and the lines already drawn.
                try
                {
                    // A null clientInfo skips this whole block without an error: no dates, risks
                    // or contacts print on page 1, the four assist-level fields stay empty so page
                    // 4 omits those lines, and the goals block on page 3 is skipped as well.
                    if (clientInfo != null)
                    {
                        // The four assist levels are copied before any DateTime.Parse runs, so a
                        // bad date further down this block cannot stop page 4 from printing them.
                        if (!string.IsNullOrWhiteSpace(clientInfo.transportationAssistLevel))
                        {
                            // Stored in a field because page 4, drawn later by AddLimitationPrint,
                            // prints it right after "Transportation:" with no space between the
                            // label and the value.
                            strTransportation = clientInfo.transportationAssistLevel;
                        }
                        // The breathing assist level goes into strBathingAssist. Page 4 prints
                        // that field under the "Breathing:" label.
                        if (!string.IsNullOrWhiteSpace(clientInfo.breathingAssistLevel))
                        {
                            // The copy feeds only the "Breathing:" line at y 168 on page 4. The
                            // Breathing row of the limitations grid on that page reads its assist
                            // level from the limitations result instead.
                            strBathingAssist = clientInfo.breathingAssistLevel;
                        }

                        if (!string.IsNullOrWhiteSpace(clientInfo.telephoneUseAssistLevel))
                        {
                            // Kept for the "Telephone Use:" line at y 204 on page 4. As with the
                            // other assist-level copies, a blank value leaves the field empty and
                            // that line is not drawn.
                            strTelephone = clientInfo.telephoneUseAssistLevel;
                        }

                        if (!string.IsNullOrWhiteSpace(clientInfo.houseKeepingAssistLevel))
                        {
                            // Kept for the "Housekeeping:" line at y 132 on page 4, which is
                            // skipped when this stays empty.
                            strHouseKeep = clientInfo.houseKeepingAssistLevel;
                        }

                        // Parsing and reformatting turn a stored value such as
                        // "2023-04-05T00:00:00" into "04-05-2023". The same string is then cached
                        // for the later page headers.
                        if (!string.IsNullOrWhiteSpace(clientInfo.assessmentDate))
                        {
                            // DateTime.Parse uses the current culture. A value it cannot read
                            // throws and skips every line after it in this block, including
                            // admission, start of care, hospital preference, the risk row and the
                            // physician and pharmacy rows.
                            var datea = DateTime.Parse(clientInfo.assessmentDate);
                            var dateFormatteda = datea.ToString("MM-dd-yyyy");
                            // strAssessmentDate is assigned only here. Pages 2 to 4 and the
                            // signature area test it for blank before printing, so when this
                            // branch is skipped those spots stay empty.
                            strAssessmentDate = dateFormatteda;
                            // The assessment date goes at the right, x 425, on the y 110 row it
                            // shares with admission at x 20 and start of care at x 156.
                            g.DrawString("Assessment Date: " + dateFormatteda, simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(425, 110));
                        }
                        if (!string.IsNullOrWhiteSpace(clientInfo.dateOfAdmission))
                        {
                            // The admission date is parsed after the assessment date, so an
                            // unreadable assessment date also keeps this line and the start of
                            // care line from printing.
                            var dateParsed = DateTime.Parse(clientInfo.dateOfAdmission);
                            var dateFormatted = dateParsed.ToString("MM-dd-yyyy");
                            g.DrawString("Admission Date: " + dateFormatted, simpleTNR,
                                                                   PdfBrushes.Black,
                                                                   new PointF(20, 110));
                        }
                        if (!string.IsNullOrWhiteSpace(clientInfo.startOfCase))
                        {
                            // Start of care uses the same parse and reformat as the other dates.
                            // An unreadable value here stops the rest of the block from the
                            // Re-Assessment label onward.
                            var datePars = DateTime.Parse(clientInfo.startOfCase);
                            var dateFormatt = datePars.ToString("MM-dd-yyyy");
                            g.DrawString("Start of Care Date: " + dateFormatt, simpleTNR,
                                                                   PdfBrushes.Black,
                                                                   new PointF(156, 110));
                        }

                        // Re-Assessment is a bare label with nothing after it, under the
                        // assessment date at x 425, y 122. It prints whenever clientInfo is
                        // present and no earlier step in this block threw.
                        g.DrawString("Re-Assessment:", simpleTNR,
                                                    PdfBrushes.Black,
                                                    new PointF(425, 122));


                        // The y 134 row holds hospital preference at x 20, medically frail at x
                        // 250 and the RN initials blank at x 450. The first two are drawn only
                        // when they have text.
                        if (!string.IsNullOrWhiteSpace(clientInfo.hospitalPreference))
                        {
                            g.DrawString("Hospital Preference: " + clientInfo.hospitalPreference, simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 134));
                        }
                        if (!string.IsNullOrWhiteSpace(clientInfo.medicallyFrail))
                        {
                            g.DrawString("Medically Frail/Compromised: " + clientInfo.medicallyFrail, simpleTNR,
                                                     PdfBrushes.Black,
                                                     new PointF(250, 134));
                        }
                        // The underscores leave space for handwritten initials. This line is drawn
                        // for every non-null clientInfo that reaches this point.
                        g.DrawString("RN Initials: ________", simpleTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(450, 134));

                        // No blank check is done on these risk and contact fields, so a null value
                        // prints just the label, for example "Fall Risk: ".
                        g.DrawString("Fall Risk: " + clientInfo.fallRisk, simpleTNR,
                                                       PdfBrushes.Black,
                                                       new PointF(20, 146));

                        // The risk row at y 146 places fall risk at x 20, choking at x 130, oxygen
                        // at x 235 and litres at x 380, all drawn as single unwrapped strings.
                        g.DrawString("Choking Risk: " + clientInfo.chokingRisk, simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(130, 146));

                        g.DrawString("On Oxygen Risk: " + clientInfo.isOnOxygen, simpleTNR,
                                                      PdfBrushes.Black,
                                                      new PointF(235, 146));

                        g.DrawString("Litres: " + clientInfo.oxygenLiters, simpleTNR,
                                                         PdfBrushes.Black,
                                                         new PointF(380, 146));

                        // Physician and pharmacy details take two rows, y 158 and y 170, with the
                        // names at x 20 and the phone numbers at x 380 on the same row when
                        // present.
                        g.DrawString("Physician Name: " + clientInfo.physicianName, simpleTNR,
                                                      PdfBrushes.Black,
                                                      new PointF(20, 158));

                        if (!string.IsNullOrWhiteSpace(clientInfo.physicianPhone))
                        {
                            // Assigning the phone to itself has no effect. The number prints
                            // exactly as stored.
                            clientInfo.physicianPhone = (clientInfo.physicianPhone);
                            g.DrawString("Physician Phone#: " + clientInfo.physicianPhone, simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(380, 158));
                        }
                        g.DrawString("Pharmacy Name: " + clientInfo.pharmacyName, simpleTNR,
                                                     PdfBrushes.Black,
                                                     new PointF(20, 170));

                        if (!string.IsNullOrWhiteSpace(clientInfo.pharmacyPhone))
                        {
                            clientInfo.pharmacyPhone = (clientInfo.pharmacyPhone);
                            g.DrawString("Pharmacy Phone#: " + clientInfo.pharmacyPhone, simpleTNR,
                                                       PdfBrushes.Black,
                                                       new PointF(380, 170));
                        }
                    }
                }
                catch (Exception)
                {
                }
                #region extended care plan
                // The extended care plan band prints the first update row with dates and five more
                // rows left blank to fill in by hand, followed by a four-row RN sign-off grid.
                try
                {
                    // The start date must parse. If it does not, the catch skips the whole band,
                    // including the blank update rows and the RN grid.
                    var dateParsed = DateTime.Parse(Date_Shifts.strStartDate[clientIndex]);
                    // The target date is two calendar months after the care plan start. For
                    // example, 01-15-2024 becomes 03-15-2024. AddMonths clamps to the last day of
                    // the month, so 12-31-2023 becomes 02-29-2024.
                    var targetDate = dateParsed.AddMonths(2);

                    // Section bars are light-gray rectangles 16 points high, spanning the page
                    // width minus 30 points. The section title is drawn on top at the same y
                    // value.
                    g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 206, page.Graphics.ClientSize.Width - 30, 16));

                    // This title uses the regular 11-point font, while the other section titles
                    // use the bold one. Its x is half the page width minus 70, which is 227.5 on a
                    // 595-point page.
                    g.DrawString("Extended Care Plan", simpleTNR,
                                                      PdfBrushes.Black,
                                                      new PointF(page.Graphics.ClientSize.Width / 2 - 70, 206));

                    // The start date is parsed a second time for display. The same string already
                    // parsed a few steps earlier, so this line cannot fail where the first parse
                    // succeeded. Only this first update row carries real dates.
                    g.DrawString("Care Plan Update: " + DateTime.Parse(Date_Shifts.strStartDate[clientIndex]).ToString("MM-dd-yyyy"), simpleTNR,
                                            PdfBrushes.Black,
                                            new PointF(20, 230));

                             // The target date uses the same MM-dd-yyyy pattern, so both dates on
                             // the y 230 row read alike.
                             var dateParsefd = targetDate.ToString("MM-dd-yyyy");
                    g.DrawString("Target Date: " + dateParsefd, simpleTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(250, 230));
                    g.DrawString("RN Initials: ________", simpleTNR,
                                               PdfBrushes.Black,
                                               new PointF(425, 230));

                    // The remaining five update rows repeat the three labels with no values at y
                    // 242, 254, 266, 278 and 290, 12 points apart, ending just above the RN grid
                    // at y 305.
                    g.DrawString("Care Plan Update: ", simpleTNR,
                                                               PdfBrushes.Black,
                                                               new PointF(20, 242));
                    g.DrawString("Target Date: ", simpleTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(250, 242));
                    g.DrawString("RN Initials: ________", simpleTNR,
                                               PdfBrushes.Black,
                                               new PointF(425, 242));

                    g.DrawString("Care Plan Update: ", simpleTNR,
                                                               PdfBrushes.Black,
                                                               new PointF(20, 254));
                    g.DrawString("Target Date: ", simpleTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(250, 254));
                    g.DrawString("RN Initials: ________", simpleTNR,
                                               PdfBrushes.Black,
                                               new PointF(425, 254));

                    g.DrawString("Care Plan Update: ", simpleTNR,
                                                               PdfBrushes.Black,
                                                               new PointF(20, 266));
                    g.DrawString("Target Date: ", simpleTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(250, 266));
                    g.DrawString("RN Initials: ________", simpleTNR,
                                               PdfBrushes.Black,
                                               new PointF(425, 266));

                    g.DrawString("Care Plan Update: ", simpleTNR,
                                                              PdfBrushes.Black,
                                                              new PointF(20, 278));
                    g.DrawString("Target Date: ", simpleTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(250, 278));
                    g.DrawString("RN Initials: ________", simpleTNR,
                                               PdfBrushes.Black,
                                               new PointF(425, 278));

                    g.DrawString("Care Plan Update: ", simpleTNR,
                                                               PdfBrushes.Black,
                                                               new PointF(20, 290));
                    g.DrawString("Target Date: ", simpleTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(250, 290));
                    g.DrawString("RN Initials: ________", simpleTNR,
                                               PdfBrushes.Black,
                                               new PointF(425, 290));


                    // Three 200-point columns make a 600-point grid. Drawn at x 20, it reaches x
                    // 620.
                    PdfGrid pdfGrid1 = new PdfGrid();
                    // Adding three columns fixes the cell count of every row added later, so each
                    // row has Cells[0] to Cells[2] and no more.
                    pdfGrid1.Columns.Add(3);
                    pdfGrid1.Columns[0].Width = 200;
                    pdfGrid1.Columns[1].Width = 200;
                    pdfGrid1.Columns[2].Width = 200;
                    // The captions go in an ordinary body row, not a Headers row, so they are the
                    // grid's row 0 and the blank rows below are rows 1 to 3, four rows in all.
                    PdfGridRow row1 = pdfGrid1.Rows.Add();
                    row1.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row1.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row1.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row1.Cells[0].Value = "RN Initials";
                    row1.Cells[1].Value = "RN Signature";
                    row1.Cells[2].Value = "RN Name";

                    // Each row is added first and its height set afterwards through Rows[index].
                    // Rows[1] is the same row as row2, Rows[2] as row3 and Rows[3] as row4.
                    PdfGridRow row2 = pdfGrid1.Rows.Add();
                    // Rows 1 to 3 are fixed at 15 points and left empty as space for handwritten
                    // initials, signatures and names.
                    pdfGrid1.Rows[1].Height = 15;
                    row2.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row2.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row2.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row2.Cells[0].Value = "";
                    row2.Cells[1].Value = "";
                    row2.Cells[2].Value = "";

                    PdfGridRow row3 = pdfGrid1.Rows.Add();
                    pdfGrid1.Rows[2].Height = 15;
                    row3.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row3.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row3.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row3.Cells[0].Value = "";
                    row3.Cells[1].Value = "";
                    row3.Cells[2].Value = "";

                    PdfGridRow row4 = pdfGrid1.Rows.Add();
                    pdfGrid1.Rows[3].Height = 15;
                    row4.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row4.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row4.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row4.Cells[0].Value = "";
                    row4.Cells[1].Value = "";
                    row4.Cells[2].Value = "";

                    //Draws the grid to the PDF page. UPPER SIDE
                    pdfGrid1.Draw(page, new PointF(20, 305));



                }
                catch (Exception)
                {
                }
                #endregion

                // This bar and the schedule title sit outside any inner try, so they appear even
                // when the extended care plan band was skipped. The bar is at y 378 and the grid
                // starts 32 points lower.
                g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 378, page.Graphics.ClientSize.Width - 30, 16));

                g.DrawString("Schedule Information", boldTNR,
                                                       PdfBrushes.Black,
                                                       new PointF(page.Graphics.ClientSize.Width / 2 - 70, 378));
                // The schedule is fetched outside the try, so a failed call ends the document. A
                // null result only skips the grid, because the grid's catch absorbs the failure.
                scheduledata = await getClientsData.GetClientsSchedule(clientIndex);
                #region schedule
                try
                {
                    // The schedule grid is drawn onto page 1 through its page argument rather than
                    // through g, at a fixed point below the Schedule Information bar.
                    PdfGrid pdfScheduleGrid = new PdfGrid();
                    // Seven 55-point columns, Sunday to Saturday, make the grid 385 points wide.
                    // Drawn at x 20, it ends at x 405, just left of the frequency text at x 410.
                    pdfScheduleGrid.Columns.Add(7);
                    pdfScheduleGrid.Columns[0].Width = 55;
                    pdfScheduleGrid.Columns[1].Width = 55;
                    pdfScheduleGrid.Columns[2].Width = 55;
                    pdfScheduleGrid.Columns[3].Width = 55;
                    pdfScheduleGrid.Columns[4].Width = 55;
                    pdfScheduleGrid.Columns[5].Width = 55;
                    pdfScheduleGrid.Columns[6].Width = 55;

                    // One header row is added and its first cell spans all seven columns via
                    // ColumnSpan, so only Cells[0] needs a value and a center format.
                    pdfScheduleGrid.Headers.Add(1);

                    PdfGridRow headerGrid1 = pdfScheduleGrid.Headers[0];
                    headerGrid1.Cells[0].ColumnSpan = 7;
                    headerGrid1.Cells[0].Value = "Schedule Snapshot";
                    headerGrid1.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

                    // The weekday names form body row 0, which makes the shift text body row 1;
                    // that is why the fixed height below targets Rows[1].
                    PdfGridRow weekGrid1 = pdfScheduleGrid.Rows.Add();
                    weekGrid1.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    weekGrid1.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    weekGrid1.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    weekGrid1.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    weekGrid1.Cells[4].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    weekGrid1.Cells[5].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    weekGrid1.Cells[6].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

                    weekGrid1.Cells[0].Value = "Sun";
                    weekGrid1.Cells[1].Value = "Mon";
                    weekGrid1.Cells[2].Value = "Tues";
                    weekGrid1.Cells[3].Value = "Wed";
                    weekGrid1.Cells[4].Value = "Thur";
                    weekGrid1.Cells[5].Value = "Fri";
                    weekGrid1.Cells[6].Value = "Sat";

                    PdfGridRow scheduleGrid1 = pdfScheduleGrid.Rows.Add();

                    // Row 1 holds the shift text. Its height is fixed at 30 points, which fits
                    // about three lines in the 8-point font.
                    pdfScheduleGrid.Rows[1].Height = 30;
                    scheduleGrid1.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    scheduleGrid1.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    scheduleGrid1.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    scheduleGrid1.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    scheduleGrid1.Cells[4].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    scheduleGrid1.Cells[5].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    scheduleGrid1.Cells[6].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    // Days with no value are left blank instead of being filled with placeholder
                    // text.
                    scheduleGrid1.Style.Font = smallTNR;
                    // A null scheduledata throws at this first property read. The catch then skips
                    // the Draw call below, so the grid is missing entirely, weekday names
                    // included.
                    if (!string.IsNullOrWhiteSpace(scheduledata.Sunday))
                    {
                        scheduleGrid1.Cells[0].Value = scheduledata.Sunday;
                    }
                    if (!string.IsNullOrWhiteSpace(scheduledata.Monday))
                    {
                        scheduleGrid1.Cells[1].Value = scheduledata.Monday;
                    }
                    if (!string.IsNullOrWhiteSpace(scheduledata.Tuesday))
                    {
                        scheduleGrid1.Cells[2].Value = scheduledata.Tuesday;
                    }
                    if (!string.IsNullOrWhiteSpace(scheduledata.Wednesday))
                    {
                        scheduleGrid1.Cells[3].Value = scheduledata.Wednesday;
                    }
                    if (!string.IsNullOrWhiteSpace(scheduledata.Thursday))
                    {
                        scheduleGrid1.Cells[4].Value = scheduledata.Thursday;
                    }
                    if (!string.IsNullOrWhiteSpace(scheduledata.Friday))
                    {
                        scheduleGrid1.Cells[5].Value = scheduledata.Friday;
                    }
                    if (!string.IsNullOrWhiteSpace(scheduledata.Saturday))
                    {
                        scheduleGrid1.Cells[6].Value = scheduledata.Saturday;
                    }
                    // Drawn at y 410, 32 points below the Schedule Information bar, with the
                    // frequency, duration, times and hours lines to its right from y 430 to y 466.
                    pdfScheduleGrid.Draw(page, new PointF(20, 410));
                }
                catch (Exception)
                {
                }

                // This try covers frequency, diagnoses, devices and allergies. A failure in any of
                // them blanks the rest of that group but leaves the later pages unaffected.
                try
                {
                    // The try opened just above stays open until after document.Close at the end
                    // of this method, so it also wraps pages 2 to 4 and the save. An exception
                    // that escapes every inner try from here on lands in its empty catch, and the
                    // caller then receives an empty stream.
                    g.DrawString("Frequency:", simpleTNR, PdfBrushes.Black, new PointF(410, 430));
                    // The frequency is printed with " days per week" appended. A value of 5 prints
                    // as "5 days per week".
                    g.DrawString(scheduledata?.frequency + " days per week", simpleTNR, PdfBrushes.Black, new PointF(460, 430));

                    // Duration and Times are fixed text pointing to the grid. Only the frequency
                    // and total hours come from the schedule data.
                    g.DrawString("Duration:", simpleTNR, PdfBrushes.Black, new PointF(410, 442));
                    g.DrawString("See Schedule Snapshot", simpleTNR, PdfBrushes.Black, new PointF(460, 442));

                    g.DrawString("Times:", simpleTNR, PdfBrushes.Black, new PointF(410, 454));
                    g.DrawString("See Schedule Snapshot", simpleTNR, PdfBrushes.Black, new PointF(460, 454));

                    // The ?. lets a null scheduledata print the bare label "Total Hours Per Week:
                    // " instead of throwing, in the same way the frequency line then prints " days
                    // per week" on its own.
                    g.DrawString("Total Hours Per Week: " + scheduledata?.totalHour, simpleTNR, PdfBrushes.Black, new PointF(410, 466));

                // The Diagnoses bar is drawn before the diagnoses fetch, so the bar and its title
                // appear even when the fetch fails.
                g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 514, page.Graphics.ClientSize.Width - 30, 16));

                g.DrawString("Diagnoses", boldTNR,
                                                      PdfBrushes.Black,
                                                      new PointF(page.Graphics.ClientSize.Width / 2 - 70, 514));

                string fullDx = "";
                // Every priority line is drawn into this box, page width minus 30 wide and 50
                // points high, so long text wraps inside it. On a 595-point page the box is 565
                // points wide.
                SizeF size = new SizeF(page.Graphics.ClientSize.Width - 30, 50);

                // The list is used without a null check. A null result makes the Count test below
                // throw, and because no inner try covers this code, the document is not saved.
                var dias = await getClientsData.GetClientsDiagnosis(clientIndex);

                // Diagnoses with priority "1", "2" and "3" are grouped into the Primary, Secondary
                // and Tertiary lines. Any other priority, or a blank one, leaves the diagnosis off
                // the page.
                if (dias.Count > 0)
                {
                    int diagSapce = 102;
                    int incr = 1;

                    // Three lists, one per priority. Each keeps the order in which the diagnoses
                    // arrive and is later joined with ", " into a single line.
                    List<string> PrimaryDX = new List<string>();
                    List<string> secDX = new List<string>();
                    List<string> tertiDX = new List<string>();
                    // Declaring the loop variable as Diagnoses_Rec.SingleDx makes foreach cast
                    // each element to that type.
                    foreach (Recurring_Assessments.Treatment.Diagnoses_Rec.SingleDx da in dias)
                    {
                        string icdDX = "";
                        if (!string.IsNullOrWhiteSpace(da.iCD10))
                        {
                            // The ICD-10 code is appended in parentheses with no space. Diagnosis
                            // "Hypertension" with code "I10" gives "Hypertension(I10)".
                            icdDX = "(" + da.iCD10 + ")";
                        }
                        fullDx = fullDx + da.diagnosis + icdDX;
                        // incr counts from 1, so the separator is added after every item except
                        // the last.
                        if (incr != dias.Count)
                        {
                            fullDx = fullDx + ", ";
                        }
                        // Priorities are compared as strings with exact Equals, so values such as
                        // " 1" or "01" match none of the three branches and that diagnosis is left
                        // off the priority lines.
                        if (!string.IsNullOrWhiteSpace(da.diagnosisPriority))
                        {
                            if (da.diagnosisPriority.Equals("1"))
                            {
                                string icd10 = "";
                                if (!string.IsNullOrWhiteSpace(da.iCD10))
                                {
                                    icd10 = "(" + da.iCD10 + ")";
                                }
                                // A diagnosis with an ICD-10 code but a blank name is not added,
                                // so a code never prints on its own.
                                if (!string.IsNullOrWhiteSpace(da.diagnosis))
                                {
                                    PrimaryDX.Add(da.diagnosis + icd10);
                                }
                            }
                            else if (da.diagnosisPriority.Equals("2"))
                            {
                                string icd10 = "";
                                if (!string.IsNullOrWhiteSpace(da.iCD10))
                                {
                                    icd10 = "(" + da.iCD10 + ")";
                                }
                                if (!string.IsNullOrWhiteSpace(da.diagnosis))
                                {
                                    secDX.Add(da.diagnosis + icd10);
                                }
                            }
                            else if (da.diagnosisPriority.Equals("3"))
                            {
                                string icd10 = "";
                                if (!string.IsNullOrWhiteSpace(da.iCD10))
                                {
                                    icd10 = "(" + da.iCD10 + ")";
                                }
                                if (!string.IsNullOrWhiteSpace(da.diagnosis))
                                {
                                    tertiDX.Add(da.diagnosis + icd10);
                                }
                            }
                        }

                        incr = incr + 1;
                    }
                    // Each priority line is drawn only when its list has entries. A missing line
                    // leaves a gap at its fixed y, and the lines after it do not move up.
                    if (PrimaryDX.Count > 0)
                    {


                        // Each priority line is drawn into a box 50 points high at a fixed y. A
                        // long primary list that wraps past y 550 overlaps the secondary line.
                        g.DrawString("Primary Dx: " + string.Join(", ", PrimaryDX), simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 538), size));
                        diagSapce = diagSapce + 10;
                    }
                    if (secDX.Count > 0)
                    {

                        // Secondary sits at y 550, 12 points below primary, and tertiary at y 585,
                        // 35 points lower again. All three use the same 50-point box.
                        g.DrawString("Secondary Dx: " + string.Join(", ", secDX), simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 550), size));
                        diagSapce = diagSapce + 10;
                    }
                    if (tertiDX.Count > 0)
                    {

                        g.DrawString("Tertiary Dx: " + string.Join(", ", tertiDX), simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 585), size));
                        diagSapce = diagSapce + 10;
                    }
                }
                try
                {
                    // Devices, medications and allergies share this try. A failed or null device
                    // fetch throws before the medications bar, so that bar, the medications line
                    // and all allergy text are left out as well.
                    g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 615, page.Graphics.ClientSize.Width - 30, 16));

                    g.DrawString("Devices Used", boldTNR,
                                                          PdfBrushes.Black,
                                                          new PointF(page.Graphics.ClientSize.Width / 2 - 70, 615));

                    // Each entry of the device list is concatenated directly, so its string form
                    // is what prints.
                    var dvcs = await getClientsData.GetUsedDME(clientIndex);

                    if (dvcs.Count > 0)
                    {
                        string fullAPs = "";
                        // Each device is prefixed with " - ". Two devices "Walker" and "Cane" give
                        // " - Walker - Cane".
                        for (int i = 0; i < dvcs.Count; i++)
                        {
                            fullAPs = fullAPs + " - " + dvcs[i];
                        }


                        // The device text wraps in a box 30 points high from y 634, between the
                        // Devices bar at y 615 and the medications bar at y 665.
                        g.DrawString(fullAPs, simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 634), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    }
                // The medications bar at y 665 is drawn only after the device list has been
                // handled, whether that list was empty or not.
                g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 665, page.Graphics.ClientSize.Width - 30, 16));

                g.DrawString("Medications and Allergies", boldTNR,
                                                      PdfBrushes.Black,
                                                      new PointF(page.Graphics.ClientSize.Width / 2 - 70, 665));
                // The medications line is fixed text pointing to the client folder. No medication
                // data is fetched for this document.
                g.DrawString("Medications:  SEE MEDICATION PROFILE IN CLIENT FOLDER.", simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 689));

                g.DrawString("Medication Allergies:", simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 701));

                var allergies = await getClientsData.GetClientsAllergies(clientIndex);
                // When the allergies call returns null, only "None" is printed beside the
                // medication label. The food and environmental labels are not drawn at all.
                if (allergies != null)
                {
                    // The local allergy string is reused for the medical, food and environmental
                    // fields in turn.
                    string allergy = allergies.medicalAllergy;
                    // A blank medication allergy draws nothing beside its label. Unlike the food
                    // and environmental fields, it has no "None" fallback.
                    if (!string.IsNullOrWhiteSpace(allergy))
                    {
                        // The medication allergy text is drawn at y 713, one line below its label
                        // at y 701.
                        g.DrawString(allergy, simpleTNR,
                                                PdfBrushes.Black,
                                                new PointF(150, 713));
                    }
                    g.DrawString("Food Allergies:", simpleTNR,
                                                            PdfBrushes.Black,
                                                            new PointF(20, 725));

                    allergy = allergies.foodAllergy;
                    if (!string.IsNullOrWhiteSpace(allergy))
                    {
                        // An empty food allergy prints "None" on the label's own line, y 725.
                        g.DrawString(allergy, simpleTNR,
                                                PdfBrushes.Black,
                                                new PointF(150, 725));
                    }
                    else
                    {
                        g.DrawString("None", simpleTNR,
                                               PdfBrushes.Black,
                                               new PointF(150, 725));
                    }
                    g.DrawString("Environmental Allergies:", simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 737));

                    allergy = allergies.environmentalAllergy;
                    if (!string.IsNullOrWhiteSpace(allergy))
                    {
                        // An environmental allergy value is drawn at y 749, one line below its
                        // label. The "None" fallback is drawn level with the label at y 737.
                        g.DrawString(allergy, simpleTNR,
                                                PdfBrushes.Black,
                                                new PointF(150, 749));
                    }
                    else
                    {
                        g.DrawString("None", simpleTNR,
                                               PdfBrushes.Black,
                                               new PointF(150, 737));
                    }
                }
                else
                {
                    g.DrawString("None", simpleTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(150, 713));
                }
                }
                catch (Exception)
                {

                }
                #endregion skin, social hist and more in page 2
                // Page 2 repeats the header and client name and holds surgical history,
                // treatments, wounds and nutrition.
                PdfPage secondPage = document.Pages.Add();

                // g5 draws page 2. The header sits in its own try, so a missing client name or a
                // drawing failure skips the rest of the header but still lets surgical history and
                // the later sections draw.
                PdfGraphics g5 = secondPage.Graphics;
                try
                {
                    g5.DrawImage(image, 20, 30, 80, 40);


                    // Every page repeats the same footer check, so an empty agency list leaves the
                    // footer blank on all four pages.
                    if (agencyAddressCall.Count > 0)
                    {
                        g5.DrawString(agencyAddressCall[0]?.FullAddress ?? "", simpleTNR_Twelve, PdfBrushes.Black, new PointF(150, 800));
                        g5.DrawString(agencyAddressCall[0]?.ContactNo ?? "", simpleTNR_Twelve, PdfBrushes.Black, new PointF(275, 814));
                    }
                    // Pages 2 to 4 position the title using the first page's width. This works
                    // because all pages share the document's page settings.
                    g5.DrawString("Client Care Plan", simpleTNR_15,
                                                               PdfBrushes.Black,
                                                               new PointF(page.Graphics.ClientSize.Width / 2 - 70, 15));
                    g5.DrawString("2", simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(530, 27));
                    // Pages 2 to 4 place the client name at y 82, the row where page 1 shows the
                    // plan type.
                    g5.DrawString("Client Name:", simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 82));
                    g5.DrawString(Date_Shifts.strcareClientName[clientIndex], boldTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20 + 60, 82));

                    // An empty strAssessmentDate here means page 1 had no client info, no
                    // assessment date, or a date that did not parse. The right side of the row is
                    // then left blank.
                    if (!string.IsNullOrWhiteSpace(strAssessmentDate))
                    {
                        g5.DrawString("Assessment Date: " + strAssessmentDate, simpleTNR,
                                                    PdfBrushes.Black,
                                                    new PointF(425, 82));
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    // A null surgery list throws at the Count test below, and the catch leaves out
                    // the whole section, bar included.
                    var surgeryData = await getClientsData.GetSurgeriesData(clientIndex);
                    // incr starts at 1 and is compared with Count, so the ", " separator follows
                    // every surgery except the last.
                    int incr = 1;
                    // The surgical history bar and list are drawn only when at least one surgery
                    // exists. The treatments section then starts at y 154 either way.
                    if (surgeryData.Count > 0)
                    {
                        // The Surgical History bar sits at y 110, with the intro sentence at y 130
                        // and the joined list at y 140.
                        g5.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 110, page.Graphics.ClientSize.Width - 30, 16));

                        g5.DrawString("Surgical History", boldTNR,
                                                              PdfBrushes.Black,
                                                              new PointF(page.Graphics.ClientSize.Width / 2 - 70, 110));


                        g5.DrawString("Client has had the following surgeries:", simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 130));
                        string fullsurgeries = "";
                        foreach (Surgery data in surgeryData)
                        {

                            // Each surgery is printed with its month and year. A surgery
                            // "Appendectomy" with date 2019-06-10 prints as
                            // "Appendectomy(06.2019)". A single unparsable date throws and drops
                            // the whole surgery list.
                            fullsurgeries = fullsurgeries + data.surgery + "(" + DateTime.Parse(data.dates).ToString("MM.yyyy") + ")";
                            if (incr != surgeryData.Count)
                            {
                                fullsurgeries = fullsurgeries + ", ";
                            }
                            incr = incr + 1;
                        }
                        // The joined list is drawn into a box 20 points high at y 140, as wide as
                        // the section bars.
                        g5.DrawString(fullsurgeries, simpleTNR,
                                                        PdfBrushes.Black,
                                                        new RectangleF(new PointF(20, 140), new SizeF(page.Graphics.ClientSize.Width - 30, 20)));
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    // A null result makes the treatmentTypeList read below throw, and the catch
                    // skips the whole treatments section, heading included.
                    Treatments_Treat.SendDataTreatment treatmentData = await getClientsData.GetTreatmentData(clientIndex);
                    string fullword = "";
                    // The treatments section is drawn only when the list is not null. An empty
                    // array still draws the heading with no items under it.
                    if (treatmentData.treatmentTypeList != null)
                    {
                        // The treatments bar at y 154 is followed by the intro sentence at y 178
                        // and the joined list in a box at y 202.
                        g5.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 154, page.Graphics.ClientSize.Width - 30, 16));

                        g5.DrawString("Medical Treatments", boldTNR,
                                                              PdfBrushes.Black,
                                                              new PointF(page.Graphics.ClientSize.Width / 2 - 70, 154));
                        g5.DrawString("Client is receiving the following medical treatments:", simpleTNR,
                                                      PdfBrushes.Black,
                                                      new PointF(20, 178));


                        // The separator test k < Length - 1 keeps ", " off the last item, so three
                        // treatments give two separators.
                        for (int k = 0; k < treatmentData.treatmentTypeList.Length; k++)
                        {
                            // Items are built as type(company-Schedule:frequency). The frequency
                            // is shown only when a company is present, for example
                            // "Oxygen(Acme-Schedule:Daily)".
                            fullword = fullword + treatmentData.treatmentTypeList[k].treatmentType;
                            // Without a company name only the treatment type prints, and the
                            // frequency is dropped even when it is set.
                            if (!string.IsNullOrWhiteSpace(treatmentData.treatmentTypeList[k].companyName))
                            {
                                fullword = fullword + "(" + treatmentData.treatmentTypeList[k].companyName;
                                if (!string.IsNullOrWhiteSpace(treatmentData.treatmentTypeList[k].frequency))
                                {
                                    fullword = fullword + "-Schedule:" + treatmentData.treatmentTypeList[k].frequency;
                                }
                                fullword = fullword + ")";
                            }

                            if (k < treatmentData.treatmentTypeList.Length - 1)
                            {
                                fullword = fullword + ", ";
                            }
                        }
                        // MeasureString gives the width of the whole string as one line at 11
                        // points, so comparing it with the box width estimates how many wrapped
                        // lines it needs.
                        SizeF sizemTreat = simpleTNR.MeasureString(fullword);
                        // Text more than twice the box width, measured at 11 points, switches to 8
                        // points so more of it fits in the 30-point box. On an A4 page 595 points
                        // wide, the box is 565 points and the limit is 1130.
                        if (sizemTreat.Width > (page.Graphics.ClientSize.Width - 30) * 2)
                        {
                            // Both branches draw into the same 30-point box at y 202; only the
                            // font size differs.
                            g5.DrawString(fullword, smallTNR,
                                                            PdfBrushes.Black,
                                                            new RectangleF(new PointF(20, 202), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));

                        }
                        else
                        {
                            g5.DrawString(fullword, simpleTNR,
                                                            PdfBrushes.Black,
                                                            new RectangleF(new PointF(20, 202), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                        }
                    }
                }
                catch (Exception)
                {
                }


                try
                {
                    // The wounds call sits in its own try. If it throws, the "Wounds:" line at y
                    // 226 is skipped entirely.
                    var woundsForClient = await getClientsData.GetClientsSkin_Wounds(clientIndex);
                    // The wounds result is concatenated straight into the label, so it prints
                    // exactly as the call returns it.
                    g5.DrawString("Wounds:  " + woundsForClient, simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 226));
                }
                catch (Exception)
                {
                }

                // The nutrition call is outside any inner try, so a failure here ends the whole
                // document.
                var nutritionalForClient = await getClientsData.GetClientsNutrition(clientIndex);


                try
                {
                    // A null result skips the bar, all six fields and both notes, so page 2 ends
                    // after the wounds line.
                    if (nutritionalForClient != null)
                    {
                        // The Nutrition bar at y 260 starts 34 points below the wounds line.
                        g5.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 260, page.Graphics.ClientSize.Width - 30, 16));

                        g5.DrawString("Nutrition", boldTNR,
                                                              PdfBrushes.Black,
                                                              new PointF(page.Graphics.ClientSize.Width / 2 - 70, 260));
                        // The six nutrition fields are concatenated without blank checks, so a
                        // missing value prints only its label. The left column is at x 20 and the
                        // right at x 275, on rows y 280, 292 and 304.
                        g5.DrawString("Prescribed Diet: " + nutritionalForClient.prescribed, simpleTNR,
                                                      PdfBrushes.Black,
                                                      new PointF(20, 280));
                        g5.DrawString("Nourishment consumed by: " + nutritionalForClient.consumedBy, simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(275, 280));

                        g5.DrawString("Suggested Diet: " + nutritionalForClient.suggested, simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 292));
                        g5.DrawString("If tubal, who performs: " + nutritionalForClient.testingBy, simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(275, 292));

                        g5.DrawString("Nutritional Needs: " + nutritionalForClient.need, simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 304));
                        g5.DrawString("Supplements Taken: " + nutritionalForClient.supplements, simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(275, 304));

                        // The two closing notes are fixed policy text and are printed whenever
                        // nutrition data exists.
                        g5.DrawString("**Note: Aides are not allowed to provide tube feedings unless certified as a proxy caregiver.", simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 328));
                        g5.DrawString("No meds will ever be put in tubes by aides.", simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 340));
                    }
                }
                catch (Exception)
                {
                }
                #region second page side 1
                // Page 3 holds special procedures, goals and discharge, education with the habits
                // grid, and the vital signs schedule.
                PdfPage page2 = document.Pages.Add();
                // g2 draws page 3. Unlike page 2, this header has no inner try, so a failure here,
                // such as a missing client name, ends the document before the save.
                PdfGraphics g2 = page2.Graphics;
                g2.DrawImage(image, 20, 30, 80, 40);
                if (agencyAddressCall.Count > 0)
                {
                    g2.DrawString(agencyAddressCall[0]?.FullAddress ?? "", simpleTNR_Twelve, PdfBrushes.Black, new PointF(150, 800));
                    g2.DrawString(agencyAddressCall[0]?.ContactNo ?? "", simpleTNR_Twelve, PdfBrushes.Black, new PointF(275, 814));

                }
                g2.DrawString("Client Care Plan", simpleTNR_15,
                                                           PdfBrushes.Black,
                                                           new PointF(page.Graphics.ClientSize.Width / 2 - 70, 15));
                g2.DrawString("3", simpleTNR,
                                                    PdfBrushes.Black,
                                                    new PointF(530, 27));
                g2.DrawString("Client Name:", simpleTNR,
                                                    PdfBrushes.Black,
                                                    new PointF(20, 82));
                g2.DrawString(Date_Shifts.strcareClientName[clientIndex], boldTNR,
                                                    PdfBrushes.Black,
                                                    new PointF(20 + 60, 82));
                if (!string.IsNullOrWhiteSpace(strAssessmentDate))
                {
                    g2.DrawString("Assessment Date: " + strAssessmentDate, simpleTNR,
                                                PdfBrushes.Black,
                                                new PointF(425, 82));
                }

                // The Special Procedures bar at y 96 is drawn before the fetch, so it shows even
                // when no procedure lines follow.
                g2.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 96, page.Graphics.ClientSize.Width - 30, 16));

                g2.DrawString("Special Procedures", boldTNR,
                                                       PdfBrushes.Black,
                                                       new PointF(page.Graphics.ClientSize.Width / 2 - 70, 96));
                
                // When the special procedures result is null, every special procedure line is
                // left out.
                var spclProcedures = await getClientsData.GetClientSpecialProcedure(clientIndex);

                // The fetch just above has no inner try, so a failed call ends the document before
                // the save. A null result is handled here: the ?. turns it into a null string for
                // the blank test, and the value itself is read only after the test passes.
                if (!string.IsNullOrWhiteSpace(spclProcedures?.cathetorType))
                {
                    g2.DrawString("Catheter Care:  " + spclProcedures.cathetorType, simpleTNR,
                                        PdfBrushes.Black,
                                        new PointF(20, 112));
                }
                if (!string.IsNullOrWhiteSpace(spclProcedures?.cathetorSchedule))
                {
                    g2.DrawString("Care Schedule:  " + spclProcedures.cathetorSchedule, simpleTNR,
                                        PdfBrushes.Black,
                                        new PointF(20, 124));
                }
                // Catheter type and schedule fill the left column at x 20, rows y 112 and 124.
                // Bowel program, performer and schedule fill the right column at x 275, rows y 112
                // to 136.
                if (!string.IsNullOrWhiteSpace(spclProcedures?.bowelProgram))
                {
                    g2.DrawString("Bowel Program: " + spclProcedures.bowelProgram, simpleTNR,
                                        PdfBrushes.Black,
                                        new PointF(275, 112));
                }
                if (!string.IsNullOrWhiteSpace(spclProcedures?.performedBy))
                {
                    g2.DrawString("Who Performs: " + spclProcedures.performedBy, simpleTNR,
                                        PdfBrushes.Black,
                                        new PointF(275, 124));
                }
                if (!string.IsNullOrWhiteSpace(spclProcedures?.bowelSchedule))
                {
                    g2.DrawString("Schedule:  " + spclProcedures.bowelSchedule, simpleTNR,
                                        PdfBrushes.Black,
                                        new PointF(275, 136));
                }

                // The Goals and Discharge Plans bar at y 162 prints even when clientInfo is null.
                g2.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 162, page.Graphics.ClientSize.Width - 30, 16));

                g2.DrawString("Goals and Discharge Plans", boldTNR,
                                                       PdfBrushes.Black,
                                                       new PointF(page.Graphics.ClientSize.Width / 2 - 70, 162));

                // The goals and discharge lines reuse clientInfo from page 1 instead of fetching
                // again, so a null there also leaves this section empty.
                try
                {
                    if (clientInfo != null)
                    {
                        // Only the first goal and the first discharge entry are printed. An empty
                        // or null list throws, and the catch then skips the remaining goal and
                        // discharge lines.
                        if (!string.IsNullOrWhiteSpace(clientInfo.goalsList[0].Goals))
                        {
                            // The goal text follows the colon with no space.
                            g2.DrawString("Specific Goals:" + clientInfo.goalsList[0].Goals, simpleTNR,
                                                                    PdfBrushes.Black,
                                                                    new PointF(20, 178));
                        }

                        // Approach 1 and Approach 2 both come from the first discharge entry and
                        // print at y 202 and y 226, 24 points apart.
                        if (!string.IsNullOrWhiteSpace(clientInfo.dischargeList[0].ChoiceOfArrangementOfFirstPreference))
                        {
                            g2.DrawString("Approach 1:" + clientInfo.dischargeList[0].ChoiceOfArrangementOfFirstPreference, simpleTNR,
                                                                        PdfBrushes.Black,
                                                                        new PointF(20, 202));

                        }
                        if (!string.IsNullOrWhiteSpace(clientInfo.dischargeList[0].ChoiceOfArrangementOfSecondPreference))
                        {
                            g2.DrawString("Approach 2:" + clientInfo.dischargeList[0].ChoiceOfArrangementOfSecondPreference, simpleTNR,
                                                                        PdfBrushes.Black,
                                                                        new PointF(20, 226));
                        }
                    }
                }
                catch (Exception)
                {

                }




                // One social activity result feeds the "Discharge Plan:" label, the education
                // labels and the habits grid. A null result skips all three.
                var socialActData = await getClientsData.GetSocialActivity(clientIndex);
                // GetSocialActivity is awaited outside any inner try, so a failed call ends the
                // document before the save. A null result only hides this label and the education
                // labels and habits grid below.
                if (socialActData != null)
                {
                    // Only the label is drawn; no discharge plan value is printed after it.
                    g2.DrawString("Discharge Plan:", boldTNR,
                                                      PdfBrushes.Black,
                                                      new PointF(20, 254));
                }

                // The education bar at y 312 prints whether or not social activity data exists.
                g2.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 312, page.Graphics.ClientSize.Width - 30, 16));

                g2.DrawString("Client and Aide Education and Specifics", boldTNR,
                                                       PdfBrushes.Black,
                                                       new PointF(page.Graphics.ClientSize.Width / 2 - 70, 312));

                // This second null test leaves the education section with only its bar and the
                // fixed statements when the result is null.
                if (socialActData != null)
                {
                    // Each label is drawn only when its value is non-blank, while printSocialData
                    // draws the value, or an empty string, at the matching spot in every case.
                    if (!string.IsNullOrWhiteSpace(socialActData.religionAffectTeaching))
                    {
                        // Teaching Provided is the one line in this group drawn here together with
                        // its value.
                        g2.DrawString("Teaching Provided: " + socialActData.religionAffectTeaching, simpleTNR,
                                                            PdfBrushes.Black,
                                                            new PointF(20, 328));
                    }
                    if (!string.IsNullOrWhiteSpace(socialActData.culturalHistory))
                    {
                        // These labels are drawn without their values. printSocialData draws the
                        // values at x 100 and x 352 or 355 on the same rows.
                        g2.DrawString("Cultural Specific: ", simpleTNR,
                                                            PdfBrushes.Black,
                                                            new PointF(20, 340));
                    }
                    if (!string.IsNullOrWhiteSpace(socialActData.religion))
                    {
                        g2.DrawString("Religious Specific: ", simpleTNR,
                                                            PdfBrushes.Black,
                                                            new PointF(275, 340));
                    }
                    if (!string.IsNullOrWhiteSpace(socialActData.nativeLanguage))
                    {
                        g2.DrawString("Native Language: ", simpleTNR,
                                                            PdfBrushes.Black,
                                                            new PointF(20, 352));
                    }
                    if (!string.IsNullOrWhiteSpace(socialActData.primaryLanguage))
                    {
                        g2.DrawString("Primary Language: ", simpleTNR,
                                                            PdfBrushes.Black,
                                                            new PointF(276, 352));
                    }
                }

                if (socialActData != null)
                {
                    // This call has a side effect: it sets isEnglish from the client's social
                    // data. It must stay before AddLimitationPrint, or page 4 would see the
                    // default value.
                    var pdfGrid = await printSocialData(socialActData, g2);
                    // The habits grid starts at y 378. The fixed education lines begin at y 470,
                    // which leaves room for the header, the column row and up to three habit rows.
                    pdfGrid.Draw(g2, new PointF(20, 378));
                }

                // The three education statements at y 470, 482 and 494 are fixed text printed for
                // every client, whatever the habits answers were.
                g2.DrawString("Educated client/aide on the dangers of smoking when oxygen is present.", simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 470));
                g2.DrawString("Educated client/aide that aides will not serve, transport, prepare or take away alcohol.", simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 482));
                g2.DrawString("Educated client/aide that services will not be provided if there are illegal drugs in the home.", simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 494));
                // The vital signs bar at y 508 sits 20 points above the grid at y 528.
                g2.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 508, page.Graphics.ClientSize.Width - 30, 16));

                g2.DrawString("Vital Signs Monitoring Schedule", boldTNR,
                                                       PdfBrushes.Black,
                                                       new PointF(page.Graphics.ClientSize.Width / 2 - 70, 508));
                // The vital signs grid has four columns, 50 + 120 + 50 + 120 = 340 points, drawn
                // from x 20 to x 360. The note at x 450 sits to its right.
                PdfGrid pdfGrid1 = new PdfGrid();
                pdfGrid1.Columns.Add(4);
                pdfGrid1.Columns[0].Width = 50;
                pdfGrid1.Columns[1].Width = 120;
                pdfGrid1.Columns[2].Width = 50;
                pdfGrid1.Columns[3].Width = 120;

                // The column captions are a body row, so when the loop completes the grid has
                // eight rows: the captions plus one per vital.
                PdfGridRow row1 = pdfGrid1.Rows.Add();
                row1.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[0].Value = "Vital Sign";
                row1.Cells[1].Value = "Schedule";
                row1.Cells[2].Value = "Split Shift";
                row1.Cells[3].Value = "Corresponding DX";

              // The row order here fixes the row order in the grid. The loop compares against
              // these exact strings, so renaming one also needs the matching branch changed.
              var   vitalsScreen = new List<string>();
                vitalsScreen.Add("Blood Pressure");
                vitalsScreen.Add("Temperature");
                vitalsScreen.Add("Pulse");
                vitalsScreen.Add("Respirations");
                vitalsScreen.Add("Glucose");
                vitalsScreen.Add("Weight");
                vitalsScreen.Add("Pulse OX");

                try
                {
                    // vitalsData is not null-checked. A null result makes each branch's first read
                    // throw into that branch's own catch, so all seven rows still print with their
                    // names and empty cells.
                    var vitalsData = await getClientsData.GetReportsVital(clientIndex);

                    // The loop limit 7 matches the number of vitals listed above. Adding a vital
                    // means raising this count as well.
                    for (int i = 0; i < 7; i++)
                    {

                        // Each row is added before its data is read, so a vital whose data object
                        // is null still shows its name with blank cells.
                        PdfGridRow row2 = pdfGrid1.Rows.Add();
                        row2.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row2.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row2.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row2.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        // Column 0 always gets the vital name from vitalsScreen, even when every
                        // data field for it is blank.
                        row2.Cells[0].Value = vitalsScreen[i];

                        // The three cell values are reset for every row, so a vital with blank
                        // fields shows empty cells and never values left over from the row before.
                        string sched = "";
                        string splitS = "";
                        string dxS = "";
                        // Each row name is matched by exact string, so each of the seven names
                        // enters exactly one branch.
                        if (vitalsScreen[i].Equals("Blood Pressure"))
                        {
                            try
                            {
                                // Fields are copied only when non-blank. When the first diagnosis
                                // is blank and the second is set, dxS becomes a comma followed by
                                // the second code.
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientBloodPressureInformationBO.bPMonitoringSchedule))
                                {
                                    sched = vitalsData.careClientBloodPressureInformationBO.bPMonitoringSchedule;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientBloodPressureInformationBO.splitShiftMonitoring))
                                {
                                    splitS = vitalsData.careClientBloodPressureInformationBO.splitShiftMonitoring;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientBloodPressureInformationBO.firstCorrespondingDXForBP))
                                {
                                    dxS = vitalsData.careClientBloodPressureInformationBO.firstCorrespondingDXForBP;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientBloodPressureInformationBO.secondCorrespondingDXForBP))
                                {
                                    // Two corresponding diagnoses are joined by a comma with no
                                    // space, for example "I10,E11".
                                    dxS = dxS + "," + vitalsData.careClientBloodPressureInformationBO.secondCorrespondingDXForBP;
                                }
                            }
                            catch (Exception)
                            {
                            }

                        }
                        if (vitalsScreen[i].Equals("Temperature"))
                        {
                            try
                            {
                                // Temperature has only one corresponding diagnosis field, so its
                                // cell never holds a comma-joined pair.
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientTemperatureInformationBO.temperatureMonitoringSchedule))
                                {
                                    sched = vitalsData.careClientTemperatureInformationBO.temperatureMonitoringSchedule;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientTemperatureInformationBO.splitShifrMonitoring))
                                {
                                    splitS = vitalsData.careClientTemperatureInformationBO.splitShifrMonitoring;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientTemperatureInformationBO.firstCurrespondingDXForTemperature))
                                {
                                    dxS = vitalsData.careClientTemperatureInformationBO.firstCurrespondingDXForTemperature;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (vitalsScreen[i].Equals("Pulse"))
                        {
                            try
                            {
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientPulseInformationBo.pulseMonitoringSchedule))
                                {
                                    sched = vitalsData.careClientPulseInformationBo.pulseMonitoringSchedule;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientPulseInformationBo.splitShiftMonitoring))
                                {
                                    splitS = vitalsData.careClientPulseInformationBo.splitShiftMonitoring;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientPulseInformationBo.firstCorrespondingDxForPulse))
                                {
                                    dxS = vitalsData.careClientPulseInformationBo.firstCorrespondingDxForPulse;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientPulseInformationBo.secondCorrespondingDxForPulse))
                                {
                                    dxS = dxS + "," + vitalsData.careClientPulseInformationBo.secondCorrespondingDxForPulse;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (vitalsScreen[i].Equals("Respirations"))
                        {
                            try
                            {
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientRespirationsInformationBO.respirationsMonitoringSchedule))
                                {
                                    sched = vitalsData.careClientRespirationsInformationBO.respirationsMonitoringSchedule;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientRespirationsInformationBO.splitShiftMonitoring))
                                {
                                    splitS = vitalsData.careClientRespirationsInformationBO.splitShiftMonitoring;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientRespirationsInformationBO.firstCorrespondingDXForRespirations))
                                {
                                    dxS = vitalsData.careClientRespirationsInformationBO.firstCorrespondingDXForRespirations;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientRespirationsInformationBO.secondCorrespondingDXForRespirations))
                                {
                                    dxS = dxS + "," + vitalsData.careClientRespirationsInformationBO.secondCorrespondingDXForRespirations;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (vitalsScreen[i].Equals("Glucose"))
                        {
                            try
                            {
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientGlucoseInformationBO.currentGlucoseReading))
                                {
                                    // The glucose Schedule cell is filled from the
                                    // currentGlucoseReading field.
                                    sched = vitalsData.careClientGlucoseInformationBO.currentGlucoseReading;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientGlucoseInformationBO.splitShift))
                                {
                                    splitS = vitalsData.careClientGlucoseInformationBO.splitShift;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientGlucoseInformationBO.firstCorrespondingDiagnosis))
                                {
                                    dxS = vitalsData.careClientGlucoseInformationBO.firstCorrespondingDiagnosis;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientGlucoseInformationBO.secondCorrespondingDiagnosis))
                                {
                                    dxS = dxS + "," + vitalsData.careClientGlucoseInformationBO.secondCorrespondingDiagnosis;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (vitalsScreen[i].Equals("Weight"))
                        {
                            try
                            {
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientWeightInformationBO.weightMonitoringSchedule))
                                {
                                    sched = vitalsData.careClientWeightInformationBO.weightMonitoringSchedule;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientWeightInformationBO.splitShift))
                                {
                                    splitS = vitalsData.careClientWeightInformationBO.splitShift;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientWeightInformationBO.firstCorrespondingDiagnosis))
                                {
                                    dxS = vitalsData.careClientWeightInformationBO.firstCorrespondingDiagnosis;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientWeightInformationBO.secondCorrespondingDiagnosis))
                                {
                                    dxS = dxS + "," + vitalsData.careClientWeightInformationBO.secondCorrespondingDiagnosis;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // Pulse OX fills only the schedule and diagnosis cells. Its Split Shift
                        // cell is always blank.
                        if (vitalsScreen[i].Equals("Pulse OX"))
                        {
                            try
                            {
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientPulseOxygenInformationBO.pulseMonitoringSchedule))
                                {
                                    sched = vitalsData.careClientPulseOxygenInformationBO.pulseMonitoringSchedule;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientPulseOxygenInformationBO.firstCorrespondingDxForPulse))
                                {
                                    dxS = vitalsData.careClientPulseOxygenInformationBO.firstCorrespondingDxForPulse;
                                }
                                if (!string.IsNullOrWhiteSpace(vitalsData.careClientPulseOxygenInformationBO.secondCorrespondingDxForPulse))
                                {
                                    dxS = dxS + "," + vitalsData.careClientPulseOxygenInformationBO.secondCorrespondingDxForPulse;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // The cells are filled after the branch, so a branch that threw partway
                        // keeps the values it had set before the failure.
                        row2.Cells[1].Value = sched;
                        row2.Cells[2].Value = splitS;
                        row2.Cells[3].Value = dxS;
                    }
                }
                catch (Exception)
                {
                }
                // The grid is drawn after the loop. If the vitals fetch throws, only the header
                // row is drawn.
                pdfGrid1.Draw(page2, new Syncfusion.Drawing.PointF(20, 528));
                // The note box starts at x 450 and is the page width minus 470 wide, which is 125
                // points on a 595-point page, and 50 points high, so the text wraps onto several
                // lines beside the vitals grid.
                g2.DrawString("**Aides: Refer to the service record form for abnormal values.Report all abnormal values to the NurseSupervisor immediately.", simpleTNR,
                                                PdfBrushes.Black,
                                                new RectangleF(new PointF(450, 583), new SizeF(page2.Graphics.ClientSize.Width - 30 - 440, 50)));

                // Page 4 is added last, after the isEnglish flag and the page 1 assist-level
                // fields have been set.
                await AddLimitationPrint(document, image);

                // The document is written to the stream before Close(true) releases it. Reversing
                // the two would leave nothing to save.
                document.Save(stream);
                PdfLoadedDocument loadedDocument = new PdfLoadedDocument();

                document.Close(true);
                }
                catch (Exception)
                {
                }



                #endregion limitation side 1
            }
            catch (Exception)
            {
            }
            return stream;
        }





        /// <summary>
        /// Adds page 4 with aide recommendations, the functional limitations grid, signature images
        /// and the nurse name. The whole method sits in one catch, so a failure stops page 4 from
        /// that point and page 4 keeps whatever was already drawn.
        /// </summary>
        private async Task AddLimitationPrint(PdfDocument document, PdfBitmap image)
        {
            try
            {

                // Page 4 is added to the document passed in, after pages 1 to 3, so it is the last
                // page whenever this method runs.
                PdfPage page = document.Pages.Add();
                PdfGraphics g2 = page.Graphics;
                // The caller passes the page 1 bitmap, so the logo is drawn again without a second
                // download.
                g2.DrawImage(image, 20, 30, 80, 40);
                if (agencyAddressCall.Count > 0)
                {
                    g2.DrawString(agencyAddressCall[0]?.FullAddress ?? "", simpleTNR_Twelve, PdfBrushes.Black, new PointF(150, 800));
                    g2.DrawString(agencyAddressCall[0]?.ContactNo ?? "", simpleTNR_Twelve, PdfBrushes.Black, new PointF(275, 814));
                }
                var centerFont = simpleTNR.MeasureString("Client Care Plan");

                g2.DrawString("Client Care Plan", simpleTNR_15,
                                                       PdfBrushes.Black,
                                                       new PointF(page.Graphics.ClientSize.Width / 2 - 70, 15));
                g2.DrawString("4", simpleTNR,
                                                    PdfBrushes.Black,
                                                    new PointF(530, 27));


                g2.DrawString("Client Name:", simpleTNR,
                                                    PdfBrushes.Black,
                                                    new PointF(20, 82));
                // An index past the end of strcareClientName throws here, and the method's catch
                // leaves page 4 with only the logo, footer, title, page number and the "Client
                // Name:" label.
                g2.DrawString(Date_Shifts.strcareClientName[clientIndex], boldTNR,
                                                    PdfBrushes.Black,
                                                    new PointF(20 + 60, 82));

                if (!string.IsNullOrWhiteSpace(strAssessmentDate))
                {
                    g2.DrawString("Assessment Date: " + strAssessmentDate, simpleTNR,
                                                PdfBrushes.Black,
                                                new PointF(425, 82));
                }

                // The recommendations bar sits at y 96, with the eight ADL lines below it and the
                // Functional Limitations bar at y 224.
                g2.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 96, page.Graphics.ClientSize.Width - 30, 16));

                g2.DrawString("Aide Recommendations for Assistance with ADLs", boldTNR,
                                                       PdfBrushes.Black,
                                                       new PointF(page.Graphics.ClientSize.Width / 2 - 70, 96));
                
                // The recommendations result is used without a null check. A null result ends page
                // 4 after its header and section bar.
                var recommendForLimitations = await getClientsData.GetClientAideRecomend(clientIndex);

                // For clients marked non-English in the social data, " Provide translation." is
                // appended to hearing, speech and vision. A blank value then becomes non-blank and
                // its line prints.
                if (!isEnglish)
                {
                    // String concatenation treats null as empty, so a null hearing value becomes "
                    // Provide translation." and its line prints with that text alone.
                    recommendForLimitations.hearing = recommendForLimitations.hearing + " Provide translation.";
                    recommendForLimitations.speech = recommendForLimitations.speech + " Provide translation.";
                    recommendForLimitations.vision = recommendForLimitations.vision + " Provide translation.";
                }

                // The ADL lines run down the left column from y 120 to y 204, 12 points apart in a
                // fixed order. A blank value leaves its row empty, and the rows below do not move
                // up.
                if (!string.IsNullOrWhiteSpace(strTransportation))

                {
                    g2.DrawString("Transportation:" + strTransportation, simpleTNR,
                                                        PdfBrushes.Black,
                                                        new PointF(20, 120));
                }

                if (!string.IsNullOrWhiteSpace(strHouseKeep))
                {
                    g2.DrawString("Housekeeping:" + strHouseKeep, simpleTNR,
                                                     PdfBrushes.Black,
                                                     new PointF(20, 132));
                }


                // Hearing, vision, speech and cognition come from the recommendations result,
                // while transportation, housekeeping, breathing and telephone use values copied on
                // page 1.
                if (!string.IsNullOrWhiteSpace(recommendForLimitations.hearing))

                {
                    g2.DrawString("Hearing: " + recommendForLimitations.hearing, simpleTNR,
                                                     PdfBrushes.Black,
                                                     new PointF(20, 144));
                }

                if (!string.IsNullOrWhiteSpace(recommendForLimitations.vision))
                {
                    g2.DrawString("Vision: " + recommendForLimitations.vision, simpleTNR,
                                                     PdfBrushes.Black,
                                                     new PointF(20, 156));


                }

                if (!string.IsNullOrWhiteSpace(strBathingAssist))
                {
                    // The breathing line uses the page 1 breathing assist level, stored in
                    // strBathingAssist.
                    g2.DrawString("Breathing: " + strBathingAssist, simpleTNR,
                                                    PdfBrushes.Black,
                                                    new PointF(20, 168));
                }


                // Speech, like hearing and vision, carries the translation suffix when isEnglish
                // is false, so for such a client this line always prints.
                if (!string.IsNullOrWhiteSpace(recommendForLimitations.speech))
                {
                    g2.DrawString("Speech: " + recommendForLimitations.speech, simpleTNR,
                                                       PdfBrushes.Black,
                                                       new PointF(20, 180));
                }

                if (!string.IsNullOrWhiteSpace(recommendForLimitations.cognitive))
                {
                    g2.DrawString("Cognition: " + recommendForLimitations.cognitive, simpleTNR,
                                                     PdfBrushes.Black,
                                                     new PointF(20, 192));
                }

                // Telephone Use is the last ADL line, at y 204, 20 points above the Functional
                // Limitations bar.
                if (!string.IsNullOrWhiteSpace(strTelephone))
                {
                    g2.DrawString("Telephone Use:" + strTelephone, simpleTNR,
                                                       PdfBrushes.Black,
                                                       new PointF(20, 204));
                }

                // The Functional Limitations bar at y 224 is drawn before its try, so it appears
                // even when the grid is skipped.
                g2.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 224, page.Graphics.ClientSize.Width - 30, 16));

                g2.DrawString("Functional Limitations", boldTNR,
                                                       PdfBrushes.Black,
                                                       new PointF(page.Graphics.ClientSize.Width / 2 - 70, 224));
                try
                {
                    // The column widths are 70 + 70 + the remainder, so the whole grid spans the
                    // page width minus 30 points, the same as the section bars.
                    PdfGrid pdfGrid = new PdfGrid();
                    pdfGrid.Columns.Add(3);
                    pdfGrid.Columns[0].Width = 70;
                    pdfGrid.Columns[1].Width = 70;
                    // On a 595-point page this column is 595 minus 30 minus 150, which is 415
                    // points wide.
                    pdfGrid.Columns[2].Width = page.Graphics.ClientSize.Width - 30 - 150;

                    // The column captions form body row 0, followed by one row per ADL.
                    PdfGridRow row1 = pdfGrid.Rows.Add();
                    row1.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row1.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row1.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row1.Cells[0].Value = "ADL";
                    row1.Cells[1].Value = "Assist Level";
                    row1.Cells[2].Value = "Limitations";

                    // The grid rows follow this list order, and each name must match one of the
                    // Equals branches below to get data.
                    List<string> ADLList = new List<string>();
                    ADLList.Add("Hearing");
                    ADLList.Add("Vision");
                    ADLList.Add("Speech");
                    ADLList.Add("Mobility");
                    ADLList.Add("Eating");
                    ADLList.Add("Breathing");
                    ADLList.Add("Cognitive");
                    ADLList.Add("Grooming");
                    ADLList.Add("Medication");
                    ADLList.Add("Dress Upper");
                    ADLList.Add("Dress Lower");
                    ADLList.Add("Bathing");
                    ADLList.Add("Toileting");
                    ADLList.Add("Meal Prep");
                    ADLList.Add("Transportation");
                    ADLList.Add("Laundry");
                    ADLList.Add("Housekeeping");
                    ADLList.Add("Telephone");

                    // The fetch sits inside this try, so a failed call skips the grid but still
                    // lets the signature block after the catch run.
                    var reportsLimitations = await getClientsData.GetReportsLimitations(clientIndex);
                    // A null limitations result skips the grid entirely. The header row is built
                    // but never drawn.
                    if (reportsLimitations != null)
                    {

                        // ADLList holds 18 names, so the grid ends with 19 rows including the
                        // captions.
                        for (int i = 0; i < ADLList.Count; i++)
                        {
                            PdfGridRow row2 = pdfGrid.Rows.Add();
                            row2.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                            row2.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                            row2.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                            row2.Cells[0].Value = ADLList[i];
                            // Each row name selects its branch by exact Equals; a name without a
                            // matching branch would show only its first cell.
                            if (ADLList[i].Equals("Hearing"))
                            {
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.assstLevelForHearing))
                                {
                                    row2.Cells[1].Value = reportsLimitations.assstLevelForHearing;
                                }
                                else
                                {
                                    // A blank assist level prints "N/A", so the column is never
                                    // empty.
                                    row2.Cells[1].Value = "N/A";
                                }
                                // fullhear is declared before the try and assigned after it, as in
                                // the Vision to Grooming branches, so if a list read throws, the
                                // text joined up to that point still reaches the cell.
                                string fullhear = "";
                                try
                                {
                                    // The Vision, Speech, Eating, Breathing and Cognitive branches
                                    // loop without this null check; a null list there throws into
                                    // the branch's catch and the cell gets an empty string.
                                    if (reportsLimitations.limitationForEarsBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.limitationForEarsBOList.Length; j++)
                                        {
                                            fullhear = fullhear + reportsLimitations.limitationForEarsBOList[j].limitationName;
                                            if (j != reportsLimitations.limitationForEarsBOList.Length)
                                            {
                                                fullhear = fullhear + ", ";
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {

                                }
                                row2.Cells[2].Value = fullhear;
                            }
                            if (ADLList[i].Equals("Vision"))
                            {
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.assistLevelForVision))
                                {
                                    row2.Cells[1].Value = reportsLimitations.assistLevelForVision;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                string fulleyes = "";
                                try
                                {
                                    for (int j = 0; j < reportsLimitations.eyesLimitationsBOList.Length; j++)
                                    {
                                        fulleyes = fulleyes + reportsLimitations.eyesLimitationsBOList[j].limitationName;
                                        if (j != reportsLimitations.eyesLimitationsBOList.Length)
                                        {
                                            fulleyes = fulleyes + ", ";
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }


                                row2.Cells[2].Value = fulleyes;
                            }
                            if (ADLList[i].Equals("Speech"))
                            {
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.assstLevelForSpeech))
                                {
                                    row2.Cells[1].Value = reportsLimitations.assstLevelForSpeech;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                string fullmind = "";
                                try
                                {
                                    for (int j = 0; j < reportsLimitations.limitationTypeForMentalBOList.Length; j++)
                                    {
                                        fullmind = fullmind + reportsLimitations.limitationTypeForMentalBOList[j].limitationName;
                                        // For Speech, each mental limitation name is followed
                                        // directly by its isOther value with no separator.
                                        fullmind = fullmind + reportsLimitations.limitationTypeForMentalBOList[j].isOther;
                                        if (j != reportsLimitations.limitationTypeForMentalBOList.Length)
                                        {
                                            fullmind = fullmind + ", ";
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                row2.Cells[2].Value = fullmind;
                            }
                            // Mobility joins three lists in order, joints and muscles, then gait,
                            // then paralysis, each skipped when null.
                            if (ADLList[i].Equals("Mobility"))
                            {
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.mobilityAssistLevel))
                                {
                                    row2.Cells[1].Value = reportsLimitations.mobilityAssistLevel;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                string fullmuscle = "";
                                try
                                {
                                    if (reportsLimitations.jointsAndMusclesLimitationBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.jointsAndMusclesLimitationBOList.Length; j++)
                                        {
                                            fullmuscle = fullmuscle + reportsLimitations.jointsAndMusclesLimitationBOList[j].limitationName;
                                            if (j != reportsLimitations.jointsAndMusclesLimitationBOList.Length)
                                            {
                                                fullmuscle = fullmuscle + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.gaitLimitationBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.gaitLimitationBOList.Length; j++)
                                        {
                                            fullmuscle = fullmuscle + reportsLimitations.gaitLimitationBOList[j].limitationName;
                                            if (j != reportsLimitations.gaitLimitationBOList.Length)
                                            {
                                                fullmuscle = fullmuscle + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.paralysisLimitationBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.paralysisLimitationBOList.Length; j++)
                                        {
                                            fullmuscle = fullmuscle + reportsLimitations.paralysisLimitationBOList[j].limitationName;
                                            if (j != reportsLimitations.paralysisLimitationBOList.Length)
                                            {
                                                fullmuscle = fullmuscle + ", ";
                                            }
                                        }
                                    }

                                }
                                catch (Exception)
                                {
                                }
                                row2.Cells[2].Value = fullmuscle;
                            }


                            if (ADLList[i].Equals("Eating"))
                            {
                                // Eating uses the eating assist level together with the mouth
                                // limitation list.
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.eatingAsseistLevel))
                                {
                                    row2.Cells[1].Value = reportsLimitations.eatingAsseistLevel;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                string fullmoots = "";
                                try
                                {
                                    for (int j = 0; j < reportsLimitations.mouthLimitationBOList.Length; j++)
                                    {
                                        fullmoots = fullmoots + reportsLimitations.mouthLimitationBOList[j].limitationName;
                                        if (j != reportsLimitations.mouthLimitationBOList.Length)
                                        {
                                            fullmoots = fullmoots + ", ";
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                row2.Cells[2].Value = fullmoots;

                            }
                            if (ADLList[i].Equals("Breathing"))
                            {
                                // The grid's Breathing assist level comes from the limitations
                                // result, unlike the "Breathing:" line above the grid, which uses
                                // the value copied on page 1.
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.breathingAssistLevel))
                                {
                                    row2.Cells[1].Value = reportsLimitations.breathingAssistLevel;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                string fullsBre = "";
                                try
                                {
                                    // The Breathing row lists mouth limitations, the same list
                                    // used for Eating.
                                    for (int j = 0; j < reportsLimitations.mouthLimitationBOList.Length; j++)
                                    {
                                        fullsBre = fullsBre + reportsLimitations.mouthLimitationBOList[j].limitationName;
                                        if (j != reportsLimitations.mouthLimitationBOList.Length)
                                        {
                                            fullsBre = fullsBre + ", ";
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                row2.Cells[2].Value = fullsBre;
                            }


                            if (ADLList[i].Equals("Cognitive"))
                            {
                                // The Cognitive row shows the speech assist level.
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.assstLevelForSpeech))
                                {
                                    row2.Cells[1].Value = reportsLimitations.assstLevelForSpeech;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                string fullsLmd = "";
                                try
                                {
                                    // Neurology mapping entries expose LimitationName with a
                                    // capital L, unlike the other limitation lists.
                                    for (int j = 0; j < reportsLimitations.neurologyMappingLimitationBOList.Length; j++)
                                    {
                                        fullsLmd = fullsLmd + reportsLimitations.neurologyMappingLimitationBOList[j].LimitationName;
                                        if (j != reportsLimitations.neurologyMappingLimitationBOList.Length)
                                        {
                                            fullsLmd = fullsLmd + ", ";
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                row2.Cells[2].Value = fullsLmd;
                            }

                            if (ADLList[i].Equals("Grooming"))
                            {
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.grooming))
                                {
                                    row2.Cells[1].Value = reportsLimitations.grooming;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                string fullish = "";
                                try
                                {
                                    // The Grooming row joins pulmonary limitations with
                                    // joints-and-muscles limitations.
                                    if (reportsLimitations.pulmonaryLimitation != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.pulmonaryLimitation.Length; j++)
                                        {
                                            fullish = fullish + reportsLimitations.pulmonaryLimitation[j].limitationName;
                                            if (j != reportsLimitations.pulmonaryLimitation.Length)
                                            {
                                                fullish = fullish + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.jointsAndMusclesLimitationBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.jointsAndMusclesLimitationBOList.Length; j++)
                                        {
                                            fullish = fullish + reportsLimitations.jointsAndMusclesLimitationBOList[j].limitationName;
                                            if (j != reportsLimitations.jointsAndMusclesLimitationBOList.Length)
                                            {
                                                fullish = fullish + ", ";
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                row2.Cells[2].Value = fullish;
                            }
                            // Medication joins eyes, mental, joints-and-muscles and weight-bearing
                            // limitations, in that order, each skipped when null.
                            if (ADLList[i].Equals("Medication"))
                            {
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.medicationAssistLevel))
                                {
                                    row2.Cells[1].Value = reportsLimitations.medicationAssistLevel;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                // Here, as in every branch after it that builds a list, the string
                                // and the cell assignment are both inside the try, so a throw
                                // leaves the limitations cell empty rather than partly filled.
                                try
                                {
                                    string medLtn = "";
                                    if (reportsLimitations.eyesLimitationsBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.eyesLimitationsBOList.Length; j++)
                                        {
                                            medLtn = medLtn + reportsLimitations.eyesLimitationsBOList[j].limitationName;
                                            if (j != reportsLimitations.eyesLimitationsBOList.Length)
                                            {
                                                medLtn = medLtn + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.limitationTypeForMentalBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.limitationTypeForMentalBOList.Length; j++)
                                        {
                                            medLtn = medLtn + reportsLimitations.limitationTypeForMentalBOList[j].limitationName;
                                            if (j != reportsLimitations.limitationTypeForMentalBOList.Length)
                                            {
                                                medLtn = medLtn + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.jointsAndMusclesLimitationBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.jointsAndMusclesLimitationBOList.Length; j++)
                                        {
                                            medLtn = medLtn + reportsLimitations.jointsAndMusclesLimitationBOList[j].limitationName;
                                            if (j != reportsLimitations.jointsAndMusclesLimitationBOList.Length)
                                            {
                                                medLtn = medLtn + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.weightBearingLimitationBO != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.weightBearingLimitationBO.Length; j++)
                                        {
                                            medLtn = medLtn + reportsLimitations.weightBearingLimitationBO[j].limitationName;
                                            if (j != reportsLimitations.weightBearingLimitationBO.Length)
                                            {
                                                medLtn = medLtn + ", ";
                                            }
                                        }
                                    }
                                    row2.Cells[2].Value = medLtn;
                                }
                                catch (Exception)
                                {
                                }
                            }


                            // Dress Upper and Dress Lower read the same dressing assist level and
                            // the same three lists, so their two rows print identical values.
                            if (ADLList[i].Equals("Dress Upper"))
                            {
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.dressing))
                                {
                                    row2.Cells[1].Value = reportsLimitations.dressing;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                try
                                {
                                    string fullsDressT = "";
                                    if (reportsLimitations.eyesLimitationsBOList != null)
                                    {
                                        for (int i2 = 0; i2 < reportsLimitations.eyesLimitationsBOList.Length; i2++)
                                        {
                                            fullsDressT = fullsDressT + reportsLimitations.eyesLimitationsBOList[i2].limitationName;
                                            if (i2 != reportsLimitations.eyesLimitationsBOList.Length)
                                            {
                                                fullsDressT = fullsDressT + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.weightBearingLimitationBO != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.weightBearingLimitationBO.Length; j++)
                                        {
                                            fullsDressT = fullsDressT + reportsLimitations.weightBearingLimitationBO[j].limitationName;
                                            if (j != reportsLimitations.weightBearingLimitationBO.Length)
                                            {
                                                fullsDressT = fullsDressT + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.jointsAndMusclesLimitationBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.jointsAndMusclesLimitationBOList.Length; j++)
                                        {
                                            fullsDressT = fullsDressT + reportsLimitations.jointsAndMusclesLimitationBOList[j].limitationName;
                                            if (j != reportsLimitations.jointsAndMusclesLimitationBOList.Length)
                                            {
                                                fullsDressT = fullsDressT + ", ";
                                            }
                                        }
                                    }

                                    row2.Cells[2].Value = fullsDressT;
                                }
                                catch (Exception)
                                {
                                }
                            }
                            if (ADLList[i].Equals("Dress Lower"))
                            {
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.dressing))
                                {
                                    row2.Cells[1].Value = reportsLimitations.dressing;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                try
                                {
                                    string fullsDress = "";
                                    if (reportsLimitations.eyesLimitationsBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.eyesLimitationsBOList.Length; j++)
                                        {
                                            fullsDress = fullsDress + reportsLimitations.eyesLimitationsBOList[j].limitationName;
                                            if (j != reportsLimitations.eyesLimitationsBOList.Length)
                                            {
                                                fullsDress = fullsDress + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.weightBearingLimitationBO != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.weightBearingLimitationBO.Length; j++)
                                        {
                                            fullsDress = fullsDress + reportsLimitations.weightBearingLimitationBO[j].limitationName;
                                            if (j != reportsLimitations.weightBearingLimitationBO.Length)
                                            {
                                                fullsDress = fullsDress + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.jointsAndMusclesLimitationBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.jointsAndMusclesLimitationBOList.Length; j++)
                                        {
                                            fullsDress = fullsDress + reportsLimitations.jointsAndMusclesLimitationBOList[j].limitationName;
                                            if (j != reportsLimitations.jointsAndMusclesLimitationBOList.Length)
                                            {
                                                fullsDress = fullsDress + ", ";
                                            }
                                        }
                                    }
                                    row2.Cells[2].Value = fullsDress;
                                }
                                catch (Exception)
                                {
                                }

                            }
                            // Bathing joins the eyes, weight-bearing and joints-and-muscles lists,
                            // the same three as the dressing rows, under its own bathing assist
                            // level.
                            if (ADLList[i].Equals("Bathing"))
                            {
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.bathing))
                                {
                                    row2.Cells[1].Value = reportsLimitations.bathing;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                try
                                {
                                    string fullBath = "";
                                    if (reportsLimitations.eyesLimitationsBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.eyesLimitationsBOList.Length; j++)
                                        {
                                            fullBath = fullBath + reportsLimitations.eyesLimitationsBOList[j].limitationName;
                                            if (j != reportsLimitations.eyesLimitationsBOList.Length)
                                            {
                                                fullBath = fullBath + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.weightBearingLimitationBO != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.weightBearingLimitationBO.Length; j++)
                                        {
                                            fullBath = fullBath + reportsLimitations.weightBearingLimitationBO[j].limitationName;
                                            if (j != reportsLimitations.weightBearingLimitationBO.Length)
                                            {
                                                fullBath = fullBath + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.jointsAndMusclesLimitationBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.jointsAndMusclesLimitationBOList.Length; j++)
                                        {
                                            fullBath = fullBath + reportsLimitations.jointsAndMusclesLimitationBOList[j].limitationName;
                                            if (j != reportsLimitations.jointsAndMusclesLimitationBOList.Length)
                                            {
                                                fullBath = fullBath + ", ";
                                            }
                                        }
                                    }
                                    row2.Cells[2].Value = fullBath;
                                }
                                catch (Exception)
                                {
                                }
                            }
                            if (ADLList[i].Equals("Toileting"))
                            {
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.assistLevelToileting))
                                {
                                    row2.Cells[1].Value = reportsLimitations.assistLevelToileting;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                try
                                {
                                    string fullToi = "";
                                    // Only the assist-level string is checked for null. A null
                                    // genitourinary list throws here, and the catch leaves the
                                    // limitations cell empty.
                                    if (reportsLimitations.assistLevelToileting != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.genitourinaryLimitation.Length; j++)
                                        {
                                            fullToi = fullToi + reportsLimitations.genitourinaryLimitation[j].limitationName;
                                            if (j != reportsLimitations.genitourinaryLimitation.Length)
                                            {
                                                fullToi = fullToi + ", ";
                                            }
                                        }
                                    }
                                    row2.Cells[2].Value = fullToi;
                                }
                                catch (Exception)
                                {
                                }
                            }

                            // Meal Prep joins neurology mapping, joints-and-muscles and nutrition
                            // limitations, in that order.
                            if (ADLList[i].Equals("Meal Prep"))
                            {
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.mealsAsseistLevel))
                                {
                                    row2.Cells[1].Value = reportsLimitations.mealsAsseistLevel;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                string fullmoove = "";
                                try
                                {
                                    if (reportsLimitations.neurologyMappingLimitationBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.neurologyMappingLimitationBOList.Length; j++)
                                        {
                                            fullmoove = fullmoove + reportsLimitations.neurologyMappingLimitationBOList[j].LimitationName;
                                            if (j != reportsLimitations.neurologyMappingLimitationBOList.Length)
                                            {
                                                fullmoove = fullmoove + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.jointsAndMusclesLimitationBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.jointsAndMusclesLimitationBOList.Length; j++)
                                        {
                                            fullmoove = fullmoove + reportsLimitations.jointsAndMusclesLimitationBOList[j].limitationName;
                                            if (j != reportsLimitations.jointsAndMusclesLimitationBOList.Length)
                                            {
                                                fullmoove = fullmoove + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.nutritionLimitation != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.nutritionLimitation.Length; j++)
                                        {
                                            fullmoove = fullmoove + reportsLimitations.nutritionLimitation[j].limitationName;
                                            if (j != reportsLimitations.nutritionLimitation.Length)
                                            {
                                                fullmoove = fullmoove + ", ";
                                            }
                                        }
                                    }
                                    row2.Cells[2].Value = fullmoove;
                                }
                                catch (Exception)
                                {
                                }
                            }
                            if (ADLList[i].Equals("Transportation"))
                            {
                                // The assist level here comes from the limitations result; the
                                // "Transportation:" line above the grid uses the page 1 copy, so
                                // the two can differ.
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.transportationAssistLevel))
                                {
                                    row2.Cells[1].Value = reportsLimitations.transportationAssistLevel;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }

                                // The Transportation row shows the vehicle used instead of a
                                // joined limitation list. A blank vehicle leaves the cell empty.
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.vehicalUsed))
                                {
                                    row2.Cells[2].Value = reportsLimitations.vehicalUsed;
                                }
                            }
                            // Laundry joins weight-bearing and then joints-and-muscles
                            // limitations.
                            if (ADLList[i].Equals("Laundry"))
                            {
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.loundryAssistLevel))
                                {
                                    row2.Cells[1].Value = reportsLimitations.loundryAssistLevel;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                try
                                {
                                    string fullsLord = "";
                                    if (reportsLimitations.weightBearingLimitationBO != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.weightBearingLimitationBO.Length; j++)
                                        {
                                            fullsLord = fullsLord + reportsLimitations.weightBearingLimitationBO[j].limitationName;
                                            if (j != reportsLimitations.weightBearingLimitationBO.Length)
                                            {
                                                fullsLord = fullsLord + ", ";
                                            }
                                        }
                                    }
                                    if (reportsLimitations.jointsAndMusclesLimitationBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.jointsAndMusclesLimitationBOList.Length; j++)
                                        {
                                            fullsLord = fullsLord + reportsLimitations.jointsAndMusclesLimitationBOList[j].limitationName;
                                            if (j != reportsLimitations.jointsAndMusclesLimitationBOList.Length)
                                            {
                                                fullsLord = fullsLord + ", ";
                                            }
                                        }
                                    }
                                    row2.Cells[2].Value = fullsLord;
                                }
                                catch (Exception)
                                {
                                }
                            }
                            // Housekeeping lists only the mental limitation names, without the
                            // isOther values that the Speech row adds.
                            if (ADLList[i].Equals("Housekeeping"))
                            {
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.houseKeepingAssistLevel))
                                {
                                    row2.Cells[1].Value = reportsLimitations.houseKeepingAssistLevel;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                try
                                {
                                    string fullhousKeep = "";
                                    if (reportsLimitations.limitationTypeForMentalBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.limitationTypeForMentalBOList.Length; j++)
                                        {
                                            fullhousKeep = fullhousKeep + reportsLimitations.limitationTypeForMentalBOList[j].limitationName;
                                            if (j != reportsLimitations.limitationTypeForMentalBOList.Length)
                                            {
                                                fullhousKeep = fullhousKeep + ", ";
                                            }
                                        }
                                    }
                                    row2.Cells[2].Value = fullhousKeep;
                                }
                                catch (Exception)
                                {
                                }
                            }
                            // Telephone lists the ear limitations, the same list as the Hearing
                            // row, under the telephone-use assist level.
                            if (ADLList[i].Equals("Telephone"))
                            {
                                if (!string.IsNullOrWhiteSpace(reportsLimitations.telephoneUseAssistLevel))
                                {
                                    row2.Cells[1].Value = reportsLimitations.telephoneUseAssistLevel;
                                }
                                else
                                {
                                    row2.Cells[1].Value = "N/A";
                                }
                                try
                                {
                                    string fullsTele = "";
                                    if (reportsLimitations.limitationForEarsBOList != null)
                                    {
                                        for (int j = 0; j < reportsLimitations.limitationForEarsBOList.Length; j++)
                                        {
                                            fullsTele = fullsTele + reportsLimitations.limitationForEarsBOList[j].limitationName;
                                            if (j != reportsLimitations.limitationForEarsBOList.Length)
                                            {
                                                fullsTele = fullsTele + ", ";
                                            }
                                        }
                                    }
                                    row2.Cells[2].Value = fullsTele;
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        // The grid starts at y 244 and grows with its 19 rows. It is drawn before
                        // the signatures at y 606 and later, which are placed at fixed positions
                        // regardless of the grid's height.
                        pdfGrid.Draw(g2, new Syncfusion.Drawing.PointF(20, 244));
                    }
                }
                catch (Exception)
                {
                }
                // The signature data is read without a null check. A null result ends page 4
                // before any signature line is drawn.
                GetClientsData.Print_Signature_Digital signD = await getClientsData.GetSignatureData(clientIndex);
                // The client signature image goes at (20, 606), 80 by 40 points like the logo,
                // with its caption at y 660 and the date at x 250 to the right.
                if (!string.IsNullOrWhiteSpace(signD.clientSignatureURL))
                {
                    try
                    {
                        System.Net.Http.HttpClient cl = new System.Net.Http.HttpClient();

                        // Each signature image is downloaded and drawn separately, and each has
                        // its own catch. A failed download leaves that image out but still prints
                        // its caption.
                        System.IO.Stream signatureStream = await cl.GetAsync(signD.clientSignatureURL).Result.Content.ReadAsStreamAsync();

                        // Decoding happens inside the same try, so a response that is not an image
                        // is skipped in the same way as a failed download.
                        PdfBitmap images = new PdfBitmap(signatureStream);
                        g2.DrawImage(images, 20, 606, 80, 40);
                    }
                    catch (Exception)
                    {
                    }
                }
                g2.DrawString("Client Signature", simpleTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(20, 660));
                if (!string.IsNullOrWhiteSpace(strAssessmentDate))
                {
                    // The assessment date is printed as the signature date, 14 points above its
                    // "Date" caption.
                    g2.DrawString(strAssessmentDate, boldTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(250, 646));
                }
                // The Date caption prints even when there is no date, leaving the space above it
                // blank.
                g2.DrawString("Date", simpleTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(250, 660));
                // The nurse signature image goes at (20, 678), 72 points below the client
                // signature image, with its caption at y 721.
                if (!string.IsNullOrWhiteSpace(signD.nurseSignatureURL))
                {
                    try
                    {
                        System.Net.Http.HttpClient cl = new System.Net.Http.HttpClient();

                        System.IO.Stream signatureStream = await cl.GetAsync(signD.nurseSignatureURL).Result.Content.ReadAsStreamAsync();

                        PdfBitmap images = new PdfBitmap(signatureStream);
                        g2.DrawImage(images, 20, 678, 80, 40);
                    }
                    catch (Exception)
                    {
                    }
                }
                g2.DrawString("Nurse Signature", simpleTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(20, 721));
                // The nurse name comes from the Date_Shifts employee array at the same client
                // index, with the designation printed below it.
                g2.DrawString(Date_Shifts.employeeName[clientIndex], boldTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(250, 707));
                // The designation sits at y 721, 14 points under the nurse name and level with the
                // "Nurse Signature" caption.
                g2.DrawString(signD.designation, simpleTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(250, 721));
            }
            catch (Exception)
            {
            }

        }



        /// <summary>
        /// Builds the habits grid and also draws the culture, religion and language values directly
        /// onto g2. It also sets isEnglish, which page 4 depends on. The method awaits nothing, so
        /// it finishes synchronously.
        /// </summary>
        public async Task<PdfGrid> printSocialData(JsonGetClientSocialActivity socialClientData, PdfGraphics g2)
        {
            // The grid is created before the try, so there is always an object to return, even
            // when building it fails partway.
            PdfGrid pdfGrid = new PdfGrid();
            try
            {
                // The four columns total 70 + 40 × 3 = 190 points.
                pdfGrid.Columns.Add(4);
                pdfGrid.Columns[0].Width = 70;
                pdfGrid.Columns[1].Width = 40;
                pdfGrid.Columns[2].Width = 40;
                pdfGrid.Columns[3].Width = 40;

                // A one-row header spans all four columns with the "Habits" title. The column-name
                // row that follows is a body row.
                pdfGrid.Headers.Add(1);
                // The header row's single cell spans all four columns.
                PdfGridRow firstROw1 = pdfGrid.Headers[0];
                firstROw1.Cells[0].ColumnSpan = 4;
                firstROw1.Cells[0].Value = "Habits";
                firstROw1.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

                // The column-name row is body row 0; each habit row added later follows it.
                PdfGridRow row1 = pdfGrid.Rows.Add();
                row1.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[0].Value = "Name";
                row1.Cells[1].Value = "Amount";
                row1.Cells[2].Value = "Last Use";
                row1.Cells[3].Value = "Years";


                // The four values default to empty strings, so a blank field draws an empty string
                // at its spot.
                string culture = "";
                string relgion = "";
                string nativelang = "";
                string primelang = "";

                if (!string.IsNullOrWhiteSpace(socialClientData.culturalHistory))
                {
                    culture = socialClientData.culturalHistory;
                }
                if (!string.IsNullOrWhiteSpace(socialClientData.religion))
                {
                    relgion = socialClientData.religion;
                }
                if (!string.IsNullOrWhiteSpace(socialClientData.nativeLanguage))
                {
                    nativelang = socialClientData.nativeLanguage;
                }
                if (!string.IsNullOrWhiteSpace(socialClientData.primaryLanguage))
                {
                    primelang = socialClientData.primaryLanguage;
                }
                // Only an exact "No" clears isEnglish. Any other non-blank value sets it to true,
                // and a blank value leaves the current value unchanged.
                if (!string.IsNullOrWhiteSpace(socialClientData.isEnglish))
                {
                    // Equals is case-sensitive, so "no" or "NO" sets isEnglish to true.
                    if (socialClientData.isEnglish.Equals("No"))
                    {
                        isEnglish = false;
                    }
                    else
                    {
                        isEnglish = true;
                    }
                }
                // These values line up with the labels on page 3. Culture and native language go
                // at x 100, religion at x 352 and primary language at x 355, on rows 340 and 352.
                g2.DrawString(culture, simpleTNR,
                                                     PdfBrushes.Black,
                                                     new PointF(100, 340));
                g2.DrawString(relgion, simpleTNR,
                                                     PdfBrushes.Black,
                                                     new PointF(100 + 252, 340));

                g2.DrawString(nativelang, simpleTNR,
                                                     PdfBrushes.Black,
                                                     new PointF(100, 352));

                g2.DrawString(primelang, simpleTNR,
                                                     PdfBrushes.Black,
                                                     new PointF(100 + 255, 352));
                if (!string.IsNullOrWhiteSpace(socialClientData.isSmoker))
                {
                    // The answer is printed in upper case, but the row is added only for an exact
                    // lower-case "yes". "Yes" prints "Smoking:YES" and adds no row.
                    g2.DrawString("Smoking:" + socialClientData.isSmoker.ToUpper(), simpleTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(20, 364));
                    // A habit row is added only for "yes", so the grid may hold just the
                    // column-name row.
                    if (socialClientData.isSmoker.Equals("yes"))
                    {
                        // Each habit row starts with its name and fills amount, last use and years
                        // only where the matching field is non-blank.
                        PdfGridRow row2 = pdfGrid.Rows.Add();
                        row2.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row2.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row2.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row2.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

                        row2.Cells[0].Value = "Smoking";
                        if (!string.IsNullOrWhiteSpace(socialClientData.smokAmount))
                        {
                            row2.Cells[1].Value = socialClientData.smokAmount;
                        }
                        if (!string.IsNullOrWhiteSpace(socialClientData.smokLastUse))
                        {
                            row2.Cells[2].Value = socialClientData.smokLastUse;
                        }
                        if (!string.IsNullOrWhiteSpace(socialClientData.smokYear))
                        {
                            row2.Cells[3].Value = socialClientData.smokYear;
                        }
                    }
                }
                // Alcohol follows the smoking pattern: the upper-cased answer at x 250 on the y
                // 364 row, and a grid row only for exactly "yes".
                if (!string.IsNullOrWhiteSpace(socialClientData.isDrinker))
                {
                    g2.DrawString("Alcohol Intake:" + socialClientData.isDrinker.ToUpper(), simpleTNR,
                                                   PdfBrushes.Black,
                                                   new PointF(250, 364));
                    if (socialClientData.isDrinker.Equals("yes"))
                    {
                        PdfGridRow row3 = pdfGrid.Rows.Add();
                        row3.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row3.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row3.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row3.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

                        row3.Cells[0].Value = "Alcohol";
                        if (!string.IsNullOrWhiteSpace(socialClientData.drinkAmount))
                        {
                            row3.Cells[1].Value = socialClientData.drinkAmount;
                        }
                        if (!string.IsNullOrWhiteSpace(socialClientData.drinkLastUse))
                        {
                            row3.Cells[2].Value = socialClientData.drinkLastUse;
                        }
                        if (!string.IsNullOrWhiteSpace(socialClientData.drinkYear))
                        {
                            row3.Cells[3].Value = socialClientData.drinkYear;
                        }
                    }
                }
                // Drug use prints at x 390 on the same row, so the three answers share y 364, 14
                // points above the grid at y 378.
                if (!string.IsNullOrWhiteSpace(socialClientData.isDrugAdict))
                {
                    g2.DrawString("Drug Use:" + socialClientData.isDrugAdict.ToUpper(), simpleTNR,
                                                  PdfBrushes.Black,
                                                  new PointF(390, 364));
                    if (socialClientData.isDrugAdict.Equals("yes"))
                    {
                        // Rows are added in the order smoking, alcohol, drugs, so a client who
                        // answers "yes" only for drugs gets that row as the second body row.
                        PdfGridRow row4 = pdfGrid.Rows.Add();
                        row4.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row4.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row4.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row4.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

                        row4.Cells[0].Value = "Drugs";
                        if (!string.IsNullOrWhiteSpace(socialClientData.drugAmount))
                        {
                            row4.Cells[1].Value = socialClientData.drugAmount;
                        }
                        if (!string.IsNullOrWhiteSpace(socialClientData.drugLastUse))
                        {
                            row4.Cells[2].Value = socialClientData.drugLastUse;
                        }
                        if (!string.IsNullOrWhiteSpace(socialClientData.drugYear))
                        {
                            row4.Cells[3].Value = socialClientData.drugYear;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is reported to Segment under the user's email, labelled with the
                // class name "Print_ServiceAgreement". The grid built so far is still returned.
                Segment.Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties().Add("User Email", Settings.Email).
          Add("Exception Message", ex.Message).
          Add("Exception ", ex.StackTrace).
          Add("Exception Class", "Print_ServiceAgreement")
          );
            }


            // The grid is returned even after a failure, so the caller can always draw it.
            return pdfGrid;
        }
    }
}
