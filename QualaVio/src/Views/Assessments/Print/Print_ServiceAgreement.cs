/*
 * Builds a private-pay service agreement PDF for one client with Syncfusion and returns it in a
 * memory stream. printServiceAgreement gets the client's agency address, schedule and signature
 * data through a shared GetClientsData instance. It reads the client's name and birth date from
 * Date_Shifts arrays using the same clientIndex, and reads the agency name and logo URL from
 * Xamarin.Forms application properties. Each page is drawn at fixed point coordinates: a header
 * with the logo and title, labeled client and payer fields, a seven-day schedule grid, rate lines,
 * notices and signature lines.
 */
using Syncfusion.Drawing;
using Color = Syncfusion.Drawing.Color;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Parsing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using QualaVio.Models.Request_Model;
using static QualaVio.Models.OtherModels.GetClientsData;
using QualaVio.Views.Home;
using QualaVio.Models.OtherModels;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Holds the client index and the shared colors, fonts and data accessor used while drawing. An
    /// instance renders the agreement for the one client chosen at construction.
    /// </summary>
    public class Print_ServiceAgreement
    {
        /// <summary>
        /// Position of the client in the Date_Shifts arrays, also passed to every GetClientsData
        /// call. It is set once in the constructor and never changed.
        /// </summary>
        int clientIndex;
        Color gray = Color.FromArgb(255, 77, 77, 77);
        /// <summary>
        /// Three-argument FromArgb takes only red, green and blue, so this color is fully opaque.
        /// It fills the section heading bands.
        /// </summary>
        Color lightGrary = Color.FromArgb(139, 146, 158);
        Color black = Color.FromArgb(255, 0, 0, 0);
        Color white = Color.FromArgb(255, 255, 255, 255);
        Color violet = Color.FromArgb(255, 151, 108, 174);
        /// <summary>
        /// The fonts are created once per instance and reused on both pages. simpleTNR draws
        /// labels, boldTNR draws filled-in values and headings, and smallTNR draws the schedule
        /// cells.
        /// </summary>
        PdfFont simpleTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 11);
        PdfFont smallTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 8);
        PdfFont boldTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 11, PdfFontStyle.Bold);
        PdfFont styled = new PdfStandardFont(PdfFontFamily.TimesRoman, 11, PdfFontStyle.Bold);
        /// <summary>
        /// Single data accessor that serves the address, agreement, schedule and signature calls
        /// made on each page.
        /// </summary>
        GetClientsData getClientsData = new GetClientsData();

        /// <summary>
        /// The index is not checked here. An out-of-range value only fails later, when
        /// printServiceAgreement indexes the Date_Shifts arrays.
        /// </summary>
        public Print_ServiceAgreement(int clientIndex)
        {
            this.clientIndex = clientIndex;
        }

        /// <summary>
        /// Any exception, such as a failed download, a missing property key or an unparsable DOB,
        /// is rethrown by the outer catch, so the caller gets the error rather than an empty
        /// stream.
        /// </summary>
        public async Task<MemoryStream> printServiceAgreement()
        {
            // The stream is created outside the try so it can be returned after the document is
            // saved into it. The caller receives it and is responsible for disposing it.
            MemoryStream stream = new MemoryStream();
            try
            {
                PdfDocument document = new PdfDocument();
                // Zero margins make the client area the whole page, so every coordinate below is
                // measured from the page's top-left corner.
                document.PageSettings.Margins.All = 0;
                // Runs twice and adds two pages with the same content. Every iteration repeats the
                // network fetches and property reads, so the second page reflects any data that
                // changed in between.
                for (int i = 0; i < 2; i++)
                {
                    PdfPage page = document.Pages.Add();
                    PdfGraphics g = page.Graphics;
                    HttpClient cl = new HttpClient();

                    string agencyName = "";
                    try
                    {
                        // A missing or null agencyName property throws here and is swallowed by
                        // the empty catch. agencyName then stays empty, and the notices further
                        // down use the generic agency wording.
                        agencyName = Application.Current.Properties["agencyName"].ToString();
                    }
                    catch (Exception e)
                    {

                    }
                    PdfStandardFont normalTNR1 = new PdfStandardFont(PdfFontFamily.TimesRoman, 12);

                    List<AgencyAddressClientData> agencyAddressCall = await getClientsData.GetClientsAgencyAddress(clientIndex);
                    List<string> fromClientByIndex = await getClientsData.GetClientServiceAgreement(clientIndex);
                    if (agencyAddressCall.Count > 0)
                    {
                        // Only the first address row is used. If the list is empty, the URL stored
                        // by an earlier run is reused. If none was ever stored, the lookup on the
                        // next line throws, and the outer catch rethrows that error.
                        Application.Current.Properties["agencyLogo"] = agencyAddressCall[0].LogoImage;
                    }

                    // Downloads the logo from the stored URL and decodes the response body as a
                    // bitmap. GetAsync is waited on with .Result, while reading the content is
                    // awaited. A network error or an undecodable image ends the whole method
                    // through the outer catch.
                    Syncfusion.Pdf.Graphics.PdfBitmap image = new Syncfusion.Pdf.Graphics.PdfBitmap(await cl.GetAsync(Application.Current.Properties["agencyLogo"].ToString()).Result.Content.ReadAsStreamAsync());
                    // The logo is drawn into an 80 by 40 point box whose top-left corner is at
                    // (20, 30).
                    g.DrawImage(image, 20, 30, 80, 40);
                    SizeF size = simpleTNR.MeasureString("Private Pay Service Agreement");
                    // Right-aligns the title with a 20-point right margin: x = client width − 20 −
                    // text width. For example, with a client width of 595 and a measured width of
                    // 150, the title starts at x = 425.
                    g.DrawString("Private Pay Service Agreement", simpleTNR, PdfBrushes.Black, new PointF((page.Graphics.ClientSize.Width - 20 - size.Width), 15));
                    g.DrawString("Client Name:", simpleTNR, PdfBrushes.Black, new PointF(20, 82));
                    // The client name comes from a static array that is indexed directly, so
                    // clientIndex must be within its bounds.
                    g.DrawString(Date_Shifts.strcareClientName[clientIndex], boldTNR, PdfBrushes.Black, new PointF(80, 82));
                    g.DrawString("DOB:", simpleTNR, PdfBrushes.Black, new PointF(290, 82));

                    // A blank or whitespace DOB leaves the value after "DOB:" empty. Any other
                    // text must parse as a date, or DateTime.Parse throws and the outer catch
                    // rethrows the error.
                    if (!string.IsNullOrWhiteSpace(Date_Shifts.strClientDOB[clientIndex]))
                    {
                        // Parsing uses the current culture. The date is then reprinted as
                        // month-day-year, for example 1950-03-07 becomes 03-07-1950.
                        string strDate = DateTime.Parse(Date_Shifts.strClientDOB[clientIndex]).ToString("MM-dd-yyyy");
                        g.DrawString(strDate, boldTNR, PdfBrushes.Black, new PointF(320, 82));

                    }
                    g.DrawString("Service Type:", simpleTNR, PdfBrushes.Black, new PointF(425, 82));
                    g.DrawString("Address:", simpleTNR, PdfBrushes.Black, new PointF(20, 94));
                    g.DrawString("County:", simpleTNR, PdfBrushes.Black, new PointF(20, 106));
                    g.DrawString("Home Phone:", simpleTNR, PdfBrushes.Black, new PointF(230, 106));
                    g.DrawString("Cell Phone:", simpleTNR, PdfBrushes.Black, new PointF(400, 106));
                    g.DrawString("Email Address:", simpleTNR, PdfBrushes.Black, new PointF(20, 118));
                    g.DrawString("Status:", simpleTNR, PdfBrushes.Black, new PointF(380, 118));
                    g.DrawString("Referral Date:", simpleTNR, PdfBrushes.Black, new PointF(20, 142));
                    g.DrawString("Contact Date:", simpleTNR, PdfBrushes.Black, new PointF(240, 142));
                    g.DrawString("Admission Date:", simpleTNR, PdfBrushes.Black, new PointF(380, 142));
                    g.DrawString("Referral Source:", simpleTNR, PdfBrushes.Black, new PointF(20, 154));
                    g.DrawString("Projected start of care date:", simpleTNR, PdfBrushes.Black, new PointF(380, 154));
                    g.DrawString("Requested services in client's/responsible party's own words:", simpleTNR, PdfBrushes.Black, new PointF(20, 178));
                    // Draws a gray band 16 points tall from x = 20 to 10 points short of the right
                    // edge. The heading on the next line is placed over it.
                    g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(new PointF(20, 216), new SizeF(page.Graphics.ClientSize.Width - 30, 16)));
                    // The heading is offset a fixed 70 points left of the page center rather than
                    // measured, so it is only roughly centered.
                    g.DrawString("Financially Responsible Party", boldTNR, PdfBrushes.Black, new PointF(page.Graphics.ClientSize.Width / 2 - 70, 216));
                    g.DrawString("Relation to Client:", simpleTNR, PdfBrushes.Black, new PointF(20, 236));
                    g.DrawString("Name:", simpleTNR, PdfBrushes.Black, new PointF(250, 236));
                    g.DrawString("Payment Method:", simpleTNR, PdfBrushes.Black, new PointF(410, 236));
                    g.DrawString("Address:", simpleTNR, PdfBrushes.Black, new PointF(20, 248));
                    g.DrawString("Phone:", simpleTNR, PdfBrushes.Black, new PointF(410, 248));
                    g.DrawString("Email:", simpleTNR, PdfBrushes.Black, new PointF(20, 260));
                    g.DrawString("Invoice Notes:", simpleTNR, PdfBrushes.Black, new PointF(300, 260));
                    g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(new PointF(20, 274), new SizeF(page.Graphics.ClientSize.Width - 30, 16)));
                    g.DrawString("Schedule and Charges", boldTNR, PdfBrushes.Black, new PointF(page.Graphics.ClientSize.Width / 2 - 70, 274));

                    // The grid has seven 50-point columns, 350 points in total. Drawn at x = 20,
                    // it ends at x = 370, which keeps it clear of the Frequency and rate labels
                    // that start at x = 380.
                    PdfGrid pdfGrid = new PdfGrid();
                    pdfGrid.Columns.Add(7);
                    pdfGrid.Columns[0].Width = 50;
                    pdfGrid.Columns[1].Width = 50;
                    pdfGrid.Columns[2].Width = 50;
                    pdfGrid.Columns[3].Width = 50;
                    pdfGrid.Columns[4].Width = 50;
                    pdfGrid.Columns[5].Width = 50;
                    pdfGrid.Columns[6].Width = 50;
                    pdfGrid.Headers.Add(1);
                    PdfGridRow header = pdfGrid.Headers[0];
                    // The single header cell spans all seven columns, so the title is centered
                    // across the whole grid.
                    header.Cells[0].ColumnSpan = 7;
                    header.Cells[0].Value = "Schedule Snapshot";
                    header.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    PdfGridRow hif = pdfGrid.Rows.Add();
                    hif.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    hif.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    hif.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    hif.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    hif.Cells[4].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    hif.Cells[5].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    hif.Cells[6].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    hif.Cells[0].Value = "Sun";
                    hif.Cells[1].Value = "Mon";
                    hif.Cells[2].Value = "Tues";
                    hif.Cells[3].Value = "Wed";
                    hif.Cells[4].Value = "Thur";
                    hif.Cells[5].Value = "Fri";
                    hif.Cells[6].Value = "Sat";

                    PdfGridRow hig = pdfGrid.Rows.Add();
                    // Rows[1] is the schedule row hig, because headers are kept apart from Rows.
                    // Its 30-point height leaves room for wrapped time text.
                    pdfGrid.Rows[1].Height = 30;
                    hig.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    hig.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    hig.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    hig.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    hig.Cells[4].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    hig.Cells[5].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    hig.Cells[6].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);


                    // Replaces the centered format just set on the Saturday cell, so Saturday text
                    // uses the default alignment while the other six days stay centered.
                    hig.Cells[6].StringFormat = new PdfStringFormat();
                    // The 8-point font applies to every cell in this row, so that time ranges fit
                    // within the 50-point columns.
                    hig.Style.Font = smallTNR;

                    // A day whose schedule string is blank or whitespace leaves its cell empty.
                    // Each non-blank string goes into the column matching its weekday, Sunday in
                    // column 0 through Saturday in column 6.
                    Schedule_DataList scheduleData = await getClientsData.GetClientsSchedule(clientIndex);
                    if (!string.IsNullOrWhiteSpace(scheduleData.Sunday))
                    {
                        hig.Cells[0].Value = scheduleData.Sunday;

                    }
                    if (!string.IsNullOrWhiteSpace(scheduleData.Monday))
                    {
                        hig.Cells[1].Value = scheduleData.Monday;
                    }
                    if (!string.IsNullOrWhiteSpace(scheduleData.Tuesday))
                    {
                        hig.Cells[2].Value = scheduleData.Tuesday;
                    }
                    if (!string.IsNullOrWhiteSpace(scheduleData.Wednesday))
                    {
                        hig.Cells[3].Value = scheduleData.Wednesday;
                    }
                    if (!string.IsNullOrWhiteSpace(scheduleData.Thursday))
                    {
                        hig.Cells[4].Value = scheduleData.Thursday;
                    }
                    if (!string.IsNullOrWhiteSpace(scheduleData.Friday))
                    {
                        hig.Cells[5].Value = scheduleData.Friday;
                    }
                    if (!string.IsNullOrWhiteSpace(scheduleData.Saturday))
                    {
                        hig.Cells[6].Value = scheduleData.Saturday;
                    }


                    // The grid's top edge is at y = 294, level with the Frequency line, so the
                    // grid and the right-hand summary read side by side.
                    pdfGrid.Draw(page, new PointF(20, 294));
                    g.DrawString("Frequency:", simpleTNR, PdfBrushes.Black, new PointF(380, 294));
                    // String concatenation turns a null frequency into an empty string, so the
                    // line still prints " days per week" with no number.
                    g.DrawString(scheduleData.frequency + " days per week", simpleTNR, PdfBrushes.Black, new PointF(460, 294));
                    g.DrawString("Duration:", simpleTNR, PdfBrushes.Black, new PointF(380, 306));
                    g.DrawString("See Schedule Snapshot", simpleTNR, PdfBrushes.Black, new PointF(460, 306));
                    g.DrawString("Times:", simpleTNR, PdfBrushes.Black, new PointF(380, 318));
                    g.DrawString("See Schedule Snapshot", simpleTNR, PdfBrushes.Black, new PointF(460, 318));
                    // Like the frequency line, a null totalHour just leaves the value after the
                    // label empty.
                    g.DrawString("Total Hours Per Week: " + scheduleData.totalHour, simpleTNR, PdfBrushes.Black, new PointF(380, 330));
                    g.DrawString("Payer Source:", simpleTNR, PdfBrushes.Black, new PointF(380, 342));
                    g.DrawString("Live in rate (Per 24 hour period): $", simpleTNR, PdfBrushes.Black, new PointF(20, 366));
                    g.DrawString("2 hour shift rate (Per Hour):", simpleTNR, PdfBrushes.Black, new PointF(350, 366));
                    g.DrawString("Per Visit Rate (1 hour shift): $", simpleTNR, PdfBrushes.Black, new PointF(20, 378));
                    g.DrawString("3 hour shift rate (Per Hour) $", simpleTNR, PdfBrushes.Black, new PointF(350, 378));
                    g.DrawString("Mileage rate (Per Mile): $", simpleTNR, PdfBrushes.Black, new PointF(20, 390));
                    g.DrawString("4 or more Hour shift rate (Per Hour): $", simpleTNR, PdfBrushes.Black, new PointF(350, 390));
                    // The text box runs from x = 80 and is the client width minus 160 points wide.
                    // The text is centered and wrapped inside a box 30 points tall.
                    g.DrawString("**Services days and times may vary per advance client/representative request. Therefore, average cost may vary.", boldTNR, PdfBrushes.Black, new RectangleF(new PointF(80, 414), new SizeF(page.Graphics.ClientSize.Width - 30 - 50 - 80, 30)), new PdfStringFormat(PdfTextAlignment.Center));
                    // A non-blank agency name is written into the license notice twice. Otherwise
                    // the generic wording is used, and the text is wrapped in the same 30-point
                    // box either way.
                    if (!string.IsNullOrWhiteSpace(agencyName))
                    {
                        g.DrawString("Client's can confirm " + agencyName + "'s Private Home Care Provider License by calling the Georgia Department of Community Health at 404 - 657 - 5550. Copies may also be requested from the " + agencyName + " office.", simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 468), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    }
                    else
                    {
                        g.DrawString("Client's can confirm Home Care Agencies Private Home Care Provider License by calling the Georgia Department of Community Health at 404 - 657 - 5550. Copies may also be requested from the Home Care Agency office.", simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 468), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));

                    }
                    g.DrawString("Discharge will occur at client's/responsible party's request or when Personal Support Services are no longer appropriate.", simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 524), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    // Chooses the acknowledgment text the same way. The box is 40 points tall
                    // because this paragraph is longer.
                    if (!string.IsNullOrWhiteSpace(agencyName))
                    {
                        g.DrawString("By signing below, I acknowledge that I have read and understood this service agreement including costs and that I have received a copy of the Client's Rights and Responsibilities, HIPAA Privacy Practices, " + agencyName + " Service Policies and other consent forms.", simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 578), new SizeF(page.Graphics.ClientSize.Width - 30, 40)));
                    }
                    else
                    {
                        g.DrawString("By signing below, I acknowledge that I have read and understood this service agreement including costs and that I have received a copy of the Client's Rights and Responsibilities, HIPAA Privacy Practices, Home Care Agency Service Policies and other consent forms.", simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 578), new SizeF(page.Graphics.ClientSize.Width - 30, 40)));

                    }

                    // The signature data supplies the designation used to label the staff
                    // signature lines.
                    Print_Signature_Digital print_Signature_Digital = await getClientsData.GetSignatureData(clientIndex);
                    g.DrawString("Client Signature", simpleTNR, PdfBrushes.Black, new PointF(20, 660));
                    // The date above the Date label is the device's current date when the PDF is
                    // generated, not a stored signing date.
                    g.DrawString(DateTime.Now.ToString("MM-dd-yyyy"), boldTNR, PdfBrushes.Black, new PointF(250, 646));
                    g.DrawString("Date", simpleTNR, PdfBrushes.Black, new PointF(250, 660));
                    g.DrawString("Responsible Party Signature", simpleTNR, PdfBrushes.Black, new PointF(370, 660));
                    g.DrawString(print_Signature_Digital.designation +" Signature", simpleTNR, PdfBrushes.Black, new PointF(20, 700));
                    // The designation, the word Signature and the employee name taken from
                    // Date_Shifts for this clientIndex are joined as one string with no separator
                    // between the last two.
                    g.DrawString(print_Signature_Digital.designation + " Signature" + Date_Shifts.employeeName[clientIndex], simpleTNR, PdfBrushes.Black, new PointF(250, 700));


                    g.DrawString("", simpleTNR, PdfBrushes.Black, new PointF(20, 166));
                    g.DrawString("", simpleTNR, PdfBrushes.Black, new PointF(20, 166));
                    g.DrawString("", boldTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 106), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    g.DrawString("", simpleTNR, PdfBrushes.Black, new PointF(20, 166));
                }

                // Writes both pages into the stream. Close(true) then releases the document's
                // resources, while the stream itself stays open for the caller.
                document.Save(stream);
                PdfLoadedDocument ldoc = new PdfLoadedDocument();
                document.Close(true);

            }
            catch (Exception e)
            {
                // A bare throw rethrows the original exception with its stack trace, so the caller
                // sees which step failed.
                throw;
            }
            // Reached only when every step succeeded. The stream then holds the saved two-page
            // PDF.
            return stream;
        }
    }
}
