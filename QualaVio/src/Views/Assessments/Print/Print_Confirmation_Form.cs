/*
 * Builds a two-page document-confirmation PDF for one client into a MemoryStream, in a private-pay
 * or a Medicaid variant. Both print methods first await the client's care-plan info and signature
 * data from GetClientsData. They then run the same loop twice, drawing a full page each time: an
 * agency logo downloaded over HTTP, a header with client name and DOB taken from the Date_Shifts
 * arrays at clientIndex, three dates, numbered document lists, and a signature block. The logo URL
 * and agency name are read from Application.Current.Properties, and the logo entry is overwritten
 * from the agency lookup whenever that lookup returns rows. A failure while drawing is reported to
 * Segment analytics and swallowed, so the caller still gets the stream.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Models.OtherModels;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Segment;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Each instance is bound to one client index and one signature mode, fixed at construction;
    /// either print method can be called on it and awaited to get the PDF bytes.
    /// </summary>
    public class Print_Confirmation_Form
    {
        /// <summary>
        /// Index into Date_Shifts.strcareClientName, strClientDOB and employeeName, and the key
        /// passed to every GetClientsData call; an index outside those arrays throws inside the
        /// drawing block, so the failure is logged and no document is saved.
        /// </summary>
        private int clientIndex;
        /// <summary>
        /// Read only by PrintMedicaidConfirmation: when true, signature images are still downloaded
        /// but not drawn, leaving the signature area empty.
        /// </summary>
        private bool flagPhysical;

        /// <summary>
        /// 15-point bold Times Roman, used only for the Medicaid title.
        /// </summary>
        private PdfFont simpleTNR_15 = new PdfStandardFont(PdfFontFamily.TimesRoman, 15, PdfFontStyle.Bold);
        /// <summary>
        /// Colors are given as alpha, red, green, blue; lightGrary uses the three-argument
        /// overload, which takes red, green and blue only.
        /// </summary>
        private Syncfusion.Drawing.Color gray = Syncfusion.Drawing.Color.FromArgb(255, 77, 77, 77);
        private Syncfusion.Drawing.Color lightGrary = Syncfusion.Drawing.Color.FromArgb(139, 146, 158);
        private Syncfusion.Drawing.Color black = Syncfusion.Drawing.Color.FromArgb(255, 0, 0, 0);
        private Syncfusion.Drawing.Color white = Syncfusion.Drawing.Color.FromArgb(255, 255, 255, 255);
        private Syncfusion.Drawing.Color violet = Syncfusion.Drawing.Color.FromArgb(255, 151, 108, 174);
        /// <summary>
        /// 11-point regular Times Roman for body text and list items; the private-pay title is also
        /// measured with it for right alignment.
        /// </summary>
        private PdfFont simpleTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 11);
        private PdfFont smallTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 8);
        /// <summary>
        /// Bold 11-point font for field labels such as "Client Name:" and "DOB:".
        /// </summary>
        private PdfFont boldTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 11, PdfFontStyle.Bold);
        /// <summary>
        /// Same family, size and style as boldTNR.
        /// </summary>
        private PdfFont styled = new PdfStandardFont(PdfFontFamily.TimesRoman, 11, PdfFontStyle.Bold);

        /// <summary>
        /// Source of care-plan dates, signature data and agency details, all looked up by
        /// clientIndex.
        /// </summary>
        GetClientsData getClientsData = new GetClientsData();

        /// <summary>
        /// Stores both fields and then starts the private-pay build; the returned task is
        /// discarded, so code that needs the PDF must call a print method itself and await it.
        /// </summary>
        public Print_Confirmation_Form(int clientIndex, bool flagPhysical)
        {
            // Both assignments come before the call below, because the print method reads these
            // fields as soon as it runs.
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            PrintPrivatePayConfirmation();
        }

        /// <summary>
        /// Private-pay variant: two identical pages listing eleven consents and four physically
        /// signed forms, with a signature line and today's date.
        /// </summary>
        public async Task<MemoryStream> PrintPrivatePayConfirmation()
        {
            // Created before the try so it is returned even on failure; if the failure happens
            // before Save, the caller gets an empty stream.
            MemoryStream stream = new MemoryStream();
            // Both fetches sit outside the try, so an exception from either one propagates to the
            // caller instead of being sent to analytics.
            var clientInfo = await getClientsData.GetClientCarePlanInfo_Print(clientIndex);
            var signD = await getClientsData.GetSignatureData(clientIndex);

            try
            {
                // Zero margins make every hard-coded coordinate below measure from the page edge;
                // the setting comes before any page is added, so each page takes it.
                PdfDocument document = new PdfDocument();
                document.PageSettings.Margins.All = 0;
                // The loop index is never used in drawing, so i = 0 and i = 1 produce two pages
                // with the same content.
                for (int i = 0; i < 2; i++)
                {
                    /// <summary>
                    /// Create a new PDF page.
                    /// </summary>
                    PdfPage page = document.Pages.Add();

                    // All positions below are in points, with y growing downward from the top
                    // edge.
                    PdfGraphics g = page.Graphics;


                    HttpClient cl = new HttpClient();
                    PdfFont titleFont = new PdfStandardFont(PdfFontFamily.TimesRoman, 12);
                    // The agency lookup runs once per page, so the logo URL is refreshed on each
                    // iteration.
                    var agencyDetail = await getClientsData.GetClientsAgencyAddress(clientIndex);
                    // With zero rows the previously stored "agencyLogo" value is used; if that key
                    // was never set, the indexer below throws, the outer catch logs it, and
                    // nothing is saved.
                    if ((agencyDetail.Count) > 0)
                    {
                        Application.Current.Properties["agencyLogo"] = agencyDetail[0].LogoImage;
                    }
                    // GetAsync is waited on through .Result and only the body read is awaited; the
                    // body stream is decoded as the logo image.
                    var stream1 = await cl.GetAsync(Application.Current.Properties["agencyLogo"].ToString()).Result.Content.ReadAsStreamAsync();
                    PdfBitmap image = new PdfBitmap(stream1);
                    // The logo is scaled into an 80 by 40 point box with its top-left corner at
                    // (20, 30).
                    g.DrawImage(image, 20, 30, 80, 40);

                    // Right-aligns the title 20 points from the right edge: on a 595-point-wide
                    // page, a title measuring 200 points starts at x = 595 - 20 - 200 = 375.
                    var size = simpleTNR.MeasureString("Private Pay Document Confirmation Form");
                    g.DrawString("Private Pay Document Confirmation Form", simpleTNR, PdfBrushes.Black, new PointF(((page.Graphics.ClientSize.Width) - 20) - size.Width, 15));
                    g.DrawString("Client Name: ", boldTNR, PdfBrushes.Black, new PointF(20, 82));
                    // Name and DOB come from the Date_Shifts arrays, not from clientInfo, so they
                    // depend on those arrays being filled for this index.
                    g.DrawString(Date_Shifts.strcareClientName[clientIndex], simpleTNR, PdfBrushes.Black, new PointF(95, 82));
                    g.DrawString("DOB:", boldTNR, PdfBrushes.Black, new PointF(350, 82));
                    // The stored DOB is parsed with the current culture and reformatted as
                    // MM-dd-yyyy; an unparseable value throws, which aborts the whole document
                    // through the outer catch.
                    g.DrawString(DateTime.Parse(Date_Shifts.strClientDOB[clientIndex]).ToString("MM-dd-yyyy"), simpleTNR, PdfBrushes.Black, new PointF(380, 82));

                    g.DrawString("Admission Date: ", boldTNR, PdfBrushes.Black, new PointF(20, 106));
                    // Each date label is always drawn, but its value only when non-blank, so a
                    // missing date leaves an empty field rather than failing.
                    if (!string.IsNullOrWhiteSpace(clientInfo.dateOfAdmission)) g.DrawString(clientInfo.dateOfAdmission, simpleTNR, PdfBrushes.Black, new PointF(100, 106));

                    g.DrawString("Contact Date: ", boldTNR, PdfBrushes.Black, new PointF(170, 106));
                    if (!string.IsNullOrWhiteSpace(clientInfo.startOfCase)) g.DrawString(clientInfo.startOfCase, simpleTNR, PdfBrushes.Black, new PointF(240, 106));

                    g.DrawString("Assessment Date: ", boldTNR, PdfBrushes.Black, new PointF(330, 106));
                    if (!string.IsNullOrWhiteSpace(clientInfo.assessmentDate)) g.DrawString(clientInfo.assessmentDate, simpleTNR, PdfBrushes.Black, new PointF(425, 106));
                    g.DrawString("By signing this form, I agree to the following:", simpleTNR, PdfBrushes.Black, new PointF(20, 130));
                    // Stays empty when "agencyName" is missing or null, because the exception is
                    // swallowed; the blank value then selects the generic "Home Care Agency"
                    // wording below.
                    string sourceName = "";
                    try
                    {
                        sourceName = Application.Current.Properties["agencyName"].ToString();
                    }
                    catch (Exception ed)
                    {

                    }
                    // Names the employee stored for this client index as the explaining nurse.
                    g.DrawString(Date_Shifts.employeeName[clientIndex] + " RN has fully explaines the following consents and forms to me and I provided a signature.", simpleTNR, PdfBrushes.Black, new PointF(20, 154));

                    // List items are indented to x = 50 and spaced 12 points apart, from y = 166
                    // to 286.
                    g.DrawString("1 . Disaster Plan Triage Level", simpleTNR, PdfBrushes.Black, new PointF(50, 166));
                    g.DrawString("2 . Discharge Planning", simpleTNR, PdfBrushes.Black, new PointF(50, 178));
                    // Item 3 uses the agency name when one was found, otherwise the generic agency
                    // wording.
                    if (!string.IsNullOrWhiteSpace(sourceName)) g.DrawString("3 . " + sourceName + " " + "Service Policies (2 page document)", simpleTNR, PdfBrushes.Black, new PointF(50, 190));
                    else g.DrawString("3 . Home Care Agency Service Policies (2 page document)", simpleTNR, PdfBrushes.Black, new PointF(50, 190));
                    g.DrawString("4 . Service Waivers", simpleTNR, PdfBrushes.Black, new PointF(50, 202));
                    g.DrawString("5 . Investigation of Complaints and Personnel Code of Ethics", simpleTNR, PdfBrushes.Black, new PointF(50, 214));
                    g.DrawString("6 . Emergency Contacts Authorization", simpleTNR, PdfBrushes.Black, new PointF(50, 226));
                    g.DrawString("7 . HIPAA Notice of Privacy Practices", simpleTNR, PdfBrushes.Black, new PointF(50, 238));
                    g.DrawString("8 . Vitals Waiver and Consent to Photograph", simpleTNR, PdfBrushes.Black, new PointF(50, 250));

                    g.DrawString("9 . Statement of Client's Rights (2 page document)", simpleTNR, PdfBrushes.Black, new PointF(50, 262));
                    g.DrawString("10 . Statement of Client's Responsibilities", simpleTNR, PdfBrushes.Black, new PointF(50, 274));
                    g.DrawString("11 . Client Specialist Physicians Form (if applicable)", simpleTNR, PdfBrushes.Black, new PointF(50, 286));
                    g.DrawString("Copies of all of the above listed and signed documents are provided to client at the time of admission.", simpleTNR, PdfBrushes.Black, new PointF(20, 300));
                    // The second list follows the same 12-point spacing, from y = 348 to 384.
                    g.DrawString("By signing this form, I agree that I have reviewed and physically signed the following documents:", simpleTNR, PdfBrushes.Black, new PointF(20, 324));
                    g.DrawString("1 . Private Pay Document Confirmation Form", simpleTNR, PdfBrushes.Black, new PointF(50, 348));
                    g.DrawString("2 . Required Supervision of Services", simpleTNR, PdfBrushes.Black, new PointF(50, 360));
                    g.DrawString("3 . Private Pay Financial Agreement", simpleTNR, PdfBrushes.Black, new PointF(50, 372));
                    g.DrawString("4 . Private Pay Serivce Agreement", simpleTNR, PdfBrushes.Black, new PointF(50, 384));

                    // The rectangle overload wraps the long acknowledgement within a box starting
                    // at (20, 434), 30 points narrower than the page and 40 points tall.
                    g.DrawString("Copies of the above signed forms are provided to client at the time of admission.", simpleTNR, PdfBrushes.Black, new PointF(20, 410));
                    if (!string.IsNullOrWhiteSpace(sourceName)) g.DrawString("By signing below, I also acknowledge understanding that " + sourceName + " uses signatures on all supervisory visits and re - evaluations.I agree to the use of signatures on future nursing visits.I understand that all documents that require a physical signature will always require a signature.", simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 434), new SizeF((page.Graphics.ClientSize.Width) - 30, 40)));
                    else g.DrawString("By signing below, I also acknowledge understanding that Home Care Agency uses signatures on all supervisory visits and re - evaluations.I agree to the use of signatures on future nursing visits.I understand that all documents that require a physical signature will always require a signature.", simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 434), new SizeF((page.Graphics.ClientSize.Width) - 30, 40)));

                    // The signature rule runs from (20, 570) to (230, 571), just above its label
                    // at y = 572.
                    g.DrawLine(PdfPens.Black, 20, 570, 230, 571);
                    g.DrawString("Client / Representative Signature", simpleTNR, PdfBrushes.Black, new PointF(20, 572));
                    // Prints the generation date, not any stored date, so reprinting on another
                    // day changes it.
                    g.DrawString("Date: " + DateTime.Now.ToString("MM-dd-yyyy"), simpleTNR, PdfBrushes.Black, new PointF(250, 572));
                    // Both lines use the designation from the signature data; the right-hand one
                    // appends the employee name directly after " Signature".
                    g.DrawString(signD.designation + " Signature", simpleTNR, PdfBrushes.Black, new PointF(20, 612));
                    g.DrawString(signD.designation + " Signature" + Date_Shifts.employeeName[clientIndex], simpleTNR, PdfBrushes.Black, new PointF(250, 612));
                    g.DrawString("", simpleTNR, PdfBrushes.Black, new PointF(20, 166));
                }
                // Saving after the loop writes both pages into the stream returned below.
                document.Save(stream);

                PdfLoadedDocument loadedDocument = new PdfLoadedDocument();

                //Close the document.
                document.Close(true);
            }
            catch (Exception ex)
            {
                // Sends the message, stack trace and a method tag to Segment under the user's
                // email, then continues to return the stream.
                Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email },
                    { "Exception Message", ex.Message },
                    { "Exception ", ex.StackTrace },
                    { "Exception Class", "Print_Confirmation_Form/PrintPrivatePayConfirmation" },
                });

            }

            return stream;
        }

        /// <summary>
        /// Medicaid variant: same header and layout, with a larger title, thirteen consents, five
        /// signed forms, downloaded signature images that depend on flagPhysical, and a signature
        /// block that shows the assessment date and names.
        /// </summary>
        public async Task<MemoryStream> PrintMedicaidConfirmation()
        {
            // As in the private-pay method, the stream outlives the try, and failures of the two
            // awaited fetches reach the caller unlogged.
            MemoryStream stream = new MemoryStream();
            var clientInfo = await getClientsData.GetClientCarePlanInfo_Print(clientIndex);
            var signD = await getClientsData.GetSignatureData(clientIndex);

            try
            {
                PdfDocument document = new PdfDocument();
                // Zero margins keep coordinates relative to the page edge, matching the fixed
                // positions used below.
                document.PageSettings.Margins.All = 0;
                // Two iterations with an unused index give two identical pages.
                for (int i = 0; i < 2; i++)
                {
                    /// <summary>
                    /// Create a new PDF page.
                    /// </summary>
                    PdfPage page = document.Pages.Add();

                    PdfGraphics g = page.Graphics;


                    HttpClient cl = new HttpClient();
                    PdfFont titleFont = new PdfStandardFont(PdfFontFamily.TimesRoman, 12);
                    var agencyDetail = await getClientsData.GetClientsAgencyAddress(clientIndex);
                    // Zero rows keep the previously stored logo URL; a missing key or null value
                    // throws and aborts the document through the outer catch.
                    if ((agencyDetail.Count) > 0)
                    {
                        Application.Current.Properties["agencyLogo"] = agencyDetail[0].LogoImage;
                    }

                    // Downloads the logo the same way as the private-pay method, waiting on the
                    // response with .Result.
                    var stream1 = await cl.GetAsync(Application.Current.Properties["agencyLogo"].ToString()).Result.Content.ReadAsStreamAsync();
                    PdfBitmap image = new PdfBitmap(stream1);
                    g.DrawImage(image, 20, 30, 80, 40);

                    var size = simpleTNR.MeasureString("Medicaid Document Confirmation Form");
                    // Uses a fixed offset rather than the measured width: on a 595-point-wide page
                    // the title starts at x = 297.5 - 70 = 227.5.
                    g.DrawString("Medicaid Document Confirmation Form", simpleTNR_15, PdfBrushes.Black, new PointF((page.Graphics.ClientSize.Width / 2) - 70, 15));
                    g.DrawString("Client Name: ", boldTNR, PdfBrushes.Black, new PointF(20, 82));
                    g.DrawString(Date_Shifts.strcareClientName[clientIndex], simpleTNR, PdfBrushes.Black, new PointF(95, 82));
                    g.DrawString("DOB:", boldTNR, PdfBrushes.Black, new PointF(350, 82));
                    // The DOB must parse under the current culture, or the document is abandoned
                    // and logged.
                    g.DrawString(DateTime.Parse(Date_Shifts.strClientDOB[clientIndex]).ToString("MM-dd-yyyy"), simpleTNR, PdfBrushes.Black, new PointF(380, 82));

                    g.DrawString("Admission Date: ", boldTNR, PdfBrushes.Black, new PointF(20, 106));
                    // Blank dates leave their labels without values.
                    if (!string.IsNullOrWhiteSpace(clientInfo.dateOfAdmission)) g.DrawString(clientInfo.dateOfAdmission, simpleTNR, PdfBrushes.Black, new PointF(100, 106));

                    g.DrawString("Contact Date: ", boldTNR, PdfBrushes.Black, new PointF(170, 106));
                    if (!string.IsNullOrWhiteSpace(clientInfo.startOfCase)) g.DrawString(clientInfo.startOfCase, simpleTNR, PdfBrushes.Black, new PointF(240, 106));

                    g.DrawString("Assessment Date: ", boldTNR, PdfBrushes.Black, new PointF(330, 106));
                    if (!string.IsNullOrWhiteSpace(clientInfo.assessmentDate)) g.DrawString(clientInfo.assessmentDate, simpleTNR, PdfBrushes.Black, new PointF(425, 106));
                    g.DrawString("By signing this form, I agree to the following:", boldTNR, PdfBrushes.Black, new PointF(20, 130));
                    // A missing or null "agencyName" leaves this empty and selects the generic
                    // wording.
                    string sourceName = "";
                    try
                    {
                        sourceName = Application.Current.Properties["agencyName"].ToString();
                    }
                    catch (Exception ed)
                    {

                    }
                    g.DrawString(Date_Shifts.employeeName[clientIndex] + " RN has fully explaines the following consents and forms to me and I provided a signature.", simpleTNR, PdfBrushes.Black, new PointF(20, 154));
                    // Thirteen items at 12-point spacing run from y = 166 to 310, so the following
                    // lines shift compared with the private-pay layout.
                    g.DrawString("1 . Disaster Plan Triage Level", simpleTNR, PdfBrushes.Black, new PointF(50, 166));
                    g.DrawString("2 . Discharge Planning", simpleTNR, PdfBrushes.Black, new PointF(50, 178));
                    if (!string.IsNullOrWhiteSpace(sourceName)) g.DrawString("3 . " + sourceName + " " + "Service Policies (2 page document)", simpleTNR, PdfBrushes.Black, new PointF(50, 190));
                    else g.DrawString("3 . Home Care Agency Service Policies (2 page document)", simpleTNR, PdfBrushes.Black, new PointF(50, 190));
                    g.DrawString("4 . Client's Choice to Rebroker", simpleTNR, PdfBrushes.Black, new PointF(50, 202));
                    g.DrawString("5 . Investigation of Complaints and Personnel Code of Ethics", simpleTNR, PdfBrushes.Black, new PointF(50, 214));
                    g.DrawString("6 . Designation of Client Representative Advance Directives", simpleTNR, PdfBrushes.Black, new PointF(50, 226));
                    g.DrawString("7 . HIPAA Notice of Privacy Practices", simpleTNR, PdfBrushes.Black, new PointF(50, 238));
                    g.DrawString("8 . Vitals Waiver and Consent to Photograph", simpleTNR, PdfBrushes.Black, new PointF(50, 250));

                    g.DrawString("9 . Statement of Client's Rights (2 page document)", simpleTNR, PdfBrushes.Black, new PointF(50, 262));
                    g.DrawString("10 . Statement of Client's Responsibilities", simpleTNR, PdfBrushes.Black, new PointF(50, 274));
                    g.DrawString("11 . Medicaid Waiver Program Transportation Policy", simpleTNR, PdfBrushes.Black, new PointF(50, 286));
                    g.DrawString("12 . Consent to Personal Support Services, Emergency Treatment,Release of Information and Statement to Remit Payment", simpleTNR, PdfBrushes.Black, new PointF(50, 298));
                    g.DrawString("13 . Client Specialist Physicians (", simpleTNR, PdfBrushes.Black, new PointF(50, 310));
                    g.DrawString("Copies of all of the above listed and signed documents are provided to client at the time of admission.", simpleTNR, PdfBrushes.Black, new PointF(20, 322));
                    // This heading sits at y = 334, and the five-item list below runs from 348 to
                    // 396, ending just above the copies line at 410.
                    g.DrawString("By signing this form, I agree that I have reviewed and physically signed the following documents:", simpleTNR, PdfBrushes.Black, new PointF(20, 334));
                    g.DrawString("1 . Medicaid Document Confirmation Form", simpleTNR, PdfBrushes.Black, new PointF(50, 348));
                    g.DrawString("2 . Required Supervision of Services", simpleTNR, PdfBrushes.Black, new PointF(50, 360));
                    g.DrawString("3 . Medicaid  Serivce Agreement", simpleTNR, PdfBrushes.Black, new PointF(50, 372));
                    g.DrawString("4 . Cost Share Collection Policy", simpleTNR, PdfBrushes.Black, new PointF(50, 384));
                    g.DrawString("5 . Appendix L", simpleTNR, PdfBrushes.Black, new PointF(50, 396));

                    g.DrawString("Copies of the above signed forms are provided to client at the time of admission.", simpleTNR, PdfBrushes.Black, new PointF(20, 410));
                    // Wraps the acknowledgement inside a 40-point-tall box at (20, 434) that is 30
                    // points narrower than the page.
                    if (!string.IsNullOrWhiteSpace(sourceName)) g.DrawString("By signing below, I also acknowledge understanding that " + sourceName + " uses signatures on all supervisory visits and re - evaluations.I agree to the use of signatures on future nursing visits.I understand that all documents that require a signature will always require a signature.", simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 434), new SizeF((page.Graphics.ClientSize.Width) - 30, 40)));
                    else g.DrawString("By signing below, I also acknowledge understanding that Home Care Agency uses signatures on all supervisory visits and re - evaluations.I agree to the use of signatures on future nursing visits.I understand that all documents that require a signature will always require a signature.", simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 434), new SizeF((page.Graphics.ClientSize.Width) - 30, 40)));

                    // Fetched only when a URL is present; any download or decode error is
                    // swallowed so the page still renders without the image.
                    if (!string.IsNullOrWhiteSpace(signD.clientSignatureURL))
                    {
                        try
                        {
                            HttpClient cl20 = new HttpClient();
                            var stream20 = await cl20.GetAsync(signD.clientSignatureURL).Result.Content.ReadAsStreamAsync();
                            PdfBitmap image20 = new PdfBitmap(stream20);
                            // When flagPhysical is true the image is downloaded but not drawn;
                            // otherwise it fills 80 by 40 points from y = 530 to 570, just above
                            // the client signature label.
                            if (!flagPhysical)
                                g.DrawImage(image20, 20, 530, 80, 40);
                        }
                        catch (Exception tr)
                        {
                        }
                    }
                    // The nurse signature follows the same rules and is placed at (20, 580), below
                    // the client signature block.
                    if (!string.IsNullOrWhiteSpace(signD.nurseSignatureURL))
                    {
                        try
                        {
                            HttpClient cl40 = new HttpClient();
                            var stream40 = await cl40.GetAsync(signD.nurseSignatureURL).Result.Content.ReadAsStreamAsync();
                            PdfBitmap image40 = new PdfBitmap(stream40);
                            if (!flagPhysical)
                                g.DrawImage(image40, 20, 580, 80, 40);
                        }
                        catch (Exception tr)
                        {
                        }
                    }

                    g.DrawString("Client / Representative Signature", boldTNR, PdfBrushes.Black, new PointF(20, 572));
                    // The stored assessment date, not today's date, goes above the "Date" label;
                    // it is skipped when blank.
                    if (!string.IsNullOrWhiteSpace(clientInfo.assessmentDate)) g.DrawString(clientInfo.assessmentDate, simpleTNR, PdfBrushes.Black, new PointF(250, 558));
                    g.DrawString("Date", boldTNR, PdfBrushes.Black, new PointF(250, 572));
                    // Client name value sits at y = 558, one row above its label at 572, matching
                    // the date column.
                    g.DrawString(Date_Shifts.strcareClientName[clientIndex], simpleTNR, PdfBrushes.Black, new PointF(450, 558));
                    g.DrawString("Client Name", boldTNR, PdfBrushes.Black, new PointF(450, 572));

                    // Draws the logo again at the same position and size as the first draw.
                    g.DrawImage(image, 20, 30, 80, 40);

                    // The designation label is drawn only when the designation is non-blank, so no
                    // bare " Signature" text appears.
                    if (!string.IsNullOrWhiteSpace(signD.designation))
                        g.DrawString(signD.designation + " Signature", boldTNR, PdfBrushes.Black, new PointF(20, 612));
                    if (!string.IsNullOrWhiteSpace(clientInfo.assessmentDate)) g.DrawString(clientInfo.assessmentDate, simpleTNR, PdfBrushes.Black, new PointF(250, 598));
                    g.DrawString("Date ", boldTNR, PdfBrushes.Black, new PointF(250, 612));
                    // The employee name for this client goes above the right-hand designation
                    // label at x = 450.
                    g.DrawString(Date_Shifts.employeeName[clientIndex], simpleTNR, PdfBrushes.Black, new PointF(450, 598));
                    if (!string.IsNullOrWhiteSpace(signD.designation))
                        g.DrawString(signD.designation + " Signature", boldTNR, PdfBrushes.Black, new PointF(450, 612));
                    g.DrawString("", boldTNR, PdfBrushes.Black, new PointF(20, 166));
                    g.DrawString("", boldTNR, PdfBrushes.Black, new PointF(20, 166));

                }
                // Writes both finished pages into the stream returned to the caller.
                document.Save(stream);

                PdfLoadedDocument loadedDocument = new PdfLoadedDocument();

                //Close the document.
                document.Close(true);
            }
            catch (Exception ex)
            {
                
                // Same analytics report as the private-pay method, with this method's name as the
                // class tag.
                Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email },
                    { "Exception Message", ex.Message },
                    { "Exception ", ex.StackTrace },
                    { "Exception Class", "Print_Confirmation_Form/PrintMedicaidConfirmation" },
                });

            }

            // Holds the saved PDF on success, or whatever was written before a logged failure.
            return stream;
        }



    }
}
