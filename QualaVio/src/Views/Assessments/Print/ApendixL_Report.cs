/*
 * Draws a fixed-layout release-of-information authorization form for each record directly onto PDF
 * page graphics with Syncfusion.Pdf. Every piece of text and every rule sits at an absolute
 * coordinate, and the record supplies the client name, birth date, agency name and address, and
 * client signature images. Three interactive checkboxes for the expiry choice are added to the
 * document's form on each page. When both pages are drawn, the document is saved to a memory
 * stream and passed to the ISave service; its stored name is then read from IFileStore and the
 * link is posted through PostPdfOnDashboard, using the client index, report id and client flag
 * held since construction. Exceptions outside the signature block are tracked in analytics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using Segment;
using Segment.Model;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Parsing;
using Xamarin.Forms;
using Color = Syncfusion.Drawing.Color;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Keeps the fonts and the agency name and address strings as instance state, so an instance
    /// shares them across pages and records. Only one call to ApendixList should run on an instance
    /// at a time.
    /// </summary>
    public class ApendixL_Report
    {
        /// <summary>
        /// Passed to the PostPdfOnDashboard constructor for each record.
        /// </summary>
        private int clientIndex;
        /// <summary>
        /// When true, signature images are still downloaded but are not drawn.
        /// </summary>
        private bool flagPhysical;
        /// <summary>
        /// Forwarded to uploadPDFUrl unchanged.
        /// </summary>
        private bool isClientReport;
        Color gray = Color.FromArgb(255, 77, 77, 77);
        Color lightGrary = Color.FromArgb(139, 146, 158);
        Color black = Color.FromArgb(255, 0, 0, 0);
        Color white = Color.FromArgb(255, 255, 255, 255);
        Color violet = Color.FromArgb(255, 151, 108, 174);
        private string strReportId = "";
        /// <summary>
        /// An 11-point Times Roman font for labels and body text, created once per instance and
        /// reused on every page.
        /// </summary>
        PdfFont simpleTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 11);
        PdfFont smallTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 8);
        /// <summary>
        /// An 11-point bold font, used for filled-in values and for the underscore strings that act
        /// as ruled lines.
        /// </summary>
        PdfFont boldTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 11, PdfFontStyle.Bold);
        PdfFont styled = new PdfStandardFont(PdfFontFamily.TimesRoman, 11, PdfFontStyle.Bold);



        /// <summary>
        /// Written inside the page loop from the record's agency list; the value from the last
        /// entry wins.
        /// </summary>
        string strAddress = "";
        /// <summary>
        /// Holds the last non-blank CompanyName among the record's agency entries.
        /// </summary>
        string strAgencyName = "";

        public ApendixL_Report(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.strReportId = strReportId;
            this.clientIndex = clientIndex;
            this.isClientReport = isClientReport;
        }

        /// <summary>
        /// Builds one authorization PDF for each entry in the list, then saves it and posts its
        /// link to the dashboard. A null or empty list produces nothing. Any exception not caught
        /// inside stops processing of the remaining entries and is reported to analytics.
        /// </summary>
        public async Task ApendixList(List<GetApendixL_List> dataList)
        {
            try
            {
                // The stream is replaced at the start of each record, so each saved PDF contains
                // only that record's pages.
                MemoryStream stream = new MemoryStream();
                if (dataList != null)
                {
                    foreach (var str in dataList)
                    {
                        // Resetting the agency strings for each record means a record without
                        // agency entries prints blanks rather than the previous record's values.
                        stream = new MemoryStream();
                        strAgencyName = "";
                        strAddress = "";
                        // Each record gets its own PdfDocument, so form fields and pages never
                        // carry over between records.
                        PdfDocument document = new PdfDocument();
                        // Zero margins make every hard-coded coordinate below a distance from the
                        // page edge. Changing the margins would shift the whole layout.
                        document.PageSettings.Margins.All = 0;
                        // The same body runs twice, so the document always has two pages with
                        // identical content.
                        for( int i =0; i < 2; i ++)
                        {
                            // Each pass adds a page and draws on that page's own graphics; the y
                            // values grow downward from the top edge, in points.
                            PdfPage page = document.Pages.Add();

                            PdfGraphics g = page.Graphics;

                            // A new client is created on every page, so the logo is downloaded
                            // once for each of the two pages.
                            HttpClient client = new System.Net.Http.HttpClient();
                            // A 15-point bold font used only for the title.
                            PdfFont simpleTNR_15 = new PdfStandardFont(PdfFontFamily.TimesRoman, 15, PdfFontStyle.Bold);
                            // The logo is downloaded and drawn only when a URL is present. It is
                            // placed at (20, 30) and scaled to 100 x 150 points.
                            if (!string.IsNullOrWhiteSpace(str.LogoImage))
                            {
                                // This download has no local catch, so a bad logo URL or an
                                // unreadable image ends the whole run through the outer handler.
                                PdfBitmap image = new PdfBitmap(await client.GetAsync(str.LogoImage).Result.Content.ReadAsStreamAsync());
                                g.DrawImage(image, 20, 30, 100, 150);
                            }

                            //Draws the specified text using the given font at the specific location.
                            SizeF size = simpleTNR.MeasureString("Appendix L");

                            // Drawn at (10, 20), in the top-left area that the logo also covers,
                            // from y 30 downward.
                            g.DrawString("Georgia Department of Human Services",
                                    simpleTNR,
                                    PdfBrushes.Black,
                                    new PointF(10, 20));


                            // The title's x is half the client width minus 70. On a page 595
                            // points wide with zero margins, that gives 297.5 − 70 = 227.5.
                            g.DrawString("Appendix L", simpleTNR_15,
                                PdfBrushes.Black,
                                new PointF((page.Graphics.ClientSize.Width / 2) - 70, 15));

                            // Null name parts concatenate as empty, so a record without names
                            // still prints ", " on the line.
                            g.DrawString(str.LastName + ", " + str.FirstName, boldTNR,
                                PdfBrushes.Black,
                                new PointF(350, 82));
                            // The underscores are drawn at the same point as the name, so the name
                            // appears written on the line.
                            g.DrawString("_____________________________________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(350, 82));
                            // Each field label sits about 13 to 15 points below its value line, in
                            // the right-hand column starting at x 350.
                            g.DrawString("Name of Individual/Consumer/Patient/Applicant", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(350, 95));


                            // This stays empty when the birth date is blank, so only the underline
                            // is printed.
                            string convertDate = "";
                            if (!string.IsNullOrWhiteSpace(str.DOB))
                            {
                                // DateTime.Parse follows the current culture. Text it cannot read
                                // throws, and the outer handler then ends the whole run.
                                var dobDate = DateTime.Parse(str.DOB);
                                var dayOfWeek = dobDate.DayOfWeek;
                                var day = dayOfWeek.ToString();
                                // For example, 7 March 1950 is printed as "03-07-1950".
                                convertDate = dobDate.ToString("MM-dd-yyyy");
                            }

                            // Failures while fetching or decoding a signature are absorbed here.
                            // The form is then still produced, just without the signature image.
                            try
                            {
                                if (str.signature != null)
                                {
                                    foreach (var signatureData in str.signature)
                                    {
                                        var signaturJson = "";
                                        // A blank or null URL makes GetAsync throw. The catch
                                        // below absorbs that, and the remaining signature entries
                                        // are skipped as well.
                                        signaturJson = signatureData.ClientSignatureURL;
                                        HttpClient signatureClient = new System.Net.Http.HttpClient();
                                        PdfBitmap signaturImage = new PdfBitmap(await signatureClient.GetAsync(signaturJson).Result.Content.ReadAsStreamAsync());
                                        // Each signature is always downloaded, but it is drawn
                                        // only when flagPhysical is false. Several signatures land
                                        // on the same 70 x 35 box at (320, 550), so the last one
                                        // ends up on top.
                                        if (!flagPhysical)
                                        {
                                            g.DrawImage(signaturImage, 320, 550, 70,35);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {

                            }

                            // The birth date text shares its point with the underline drawn next,
                            // the same way the name does.
                            g.DrawString(convertDate, boldTNR,
                                PdfBrushes.Black,
                                new PointF(350, 110));
                            g.DrawString("_____________________________________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(350, 110));
                            g.DrawString("Date of Birth", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(350, 125));

                            // The two ID number blanks at x 350 and x 500 are never filled from
                            // the record; they are left for hand entry.
                            g.DrawString("IFAVAILABLE:", simpleTNR,
                               PdfBrushes.Black,
                               new PointF(350, 140));
                            g.DrawString("_____________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(350, 150));
                            g.DrawString("ID Number Used By", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(350, 165));

                            g.DrawString("_____________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(500, 150));
                            g.DrawString("ID Number Used By", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(500, 165));

                            g.DrawString("Requesting Agency", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(350, 175));
                            g.DrawString("Requesting Agency", simpleTNR,
                               PdfBrushes.Black,
                               new PointF(500, 175));



                            // The rules at y 180 and y 198 frame the form title drawn between them
                            // at y 195.
                            g.DrawString("______________________________________________________________________________________________________________________________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(5, 180));
                            g.DrawString("AUTHORIZATION FOR RELEASE OF INFORMATION ", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(225, 195));
                            g.DrawString("______________________________________________________________________________________________________________________________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(5, 198));


                            // The requesting agency block starts here; the name and address values
                            // are drawn at x 250 on their underlines.
                            g.DrawString("I hereby request and authorize: ", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(30, 220));

                            // The agency name keeps the last non-blank CompanyName in the list.
                            // The address line is taken from the last entry whether or not that
                            // entry has a name.
                            if (str.agencyAddress != null)
                            {
                                foreach (var agencyData in str.agencyAddress)
                                {
                                    if (!string.IsNullOrWhiteSpace(agencyData.CompanyName))
                                    {
                                        strAgencyName = agencyData.CompanyName;
                                    }
                                    // The contact number stays on the same line as the address
                                    // here. The footer version puts it on its own line instead.
                                    strAddress = agencyData.Address + " " + agencyData.AddressLine + " " + agencyData.City + ", " + agencyData.State + " " + agencyData.Zip + " " + agencyData.ContactNo;
                                }
                            }

                            // An empty agency name draws nothing, leaving only the rule and its
                            // caption.
                            g.DrawString(strAgencyName, simpleTNR,
                                PdfBrushes.Black,
                                new PointF(250, 220));
                            g.DrawString("______________________________________________________________________________________________________________________________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(250, 222));
                            g.DrawString("(Name of Person or Agency Requesting Information)", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(250, 235));


                            // Drawn 3 points above its rule; with no agency entries it is empty.
                            g.DrawString(strAddress, simpleTNR,
                                PdfBrushes.Black,
                                new PointF(250, 247));
                            g.DrawString("______________________________________________________________________________________________________________________________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(250, 250));
                            g.DrawString("(Address)", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(300, 260));



                            // The holder of the information is fixed text; its address line at y
                            // 300 stays blank.
                            g.DrawString("to obtain from: ", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(30, 280));
                            g.DrawString("Healthcare Providers", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(200, 280));
                            g.DrawString("______________________________________________________________________________________________________________________________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(200, 285));
                            g.DrawString("(Name of Person or Agency Holding the Information)", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(250, 295));
                            g.DrawString("______________________________________________________________________________________________________________________________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(200, 300));
                            g.DrawString("(Address)", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(300, 310));



                            // The type of information and the purpose are fixed text, each
                            // followed by spare ruled lines.
                            g.DrawString("the following type(s) of information from my records (and any specific portion thereof):", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(30, 330));
                            g.DrawString("Medical, Social and Psychological Information", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(300, 345));
                            g.DrawString("______________________________________________________________________________________________________________________________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(5, 347));
                            g.DrawString("______________________________________________________________________________________________________________________________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(5, 357));


                            g.DrawString("for the purpose of:", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(30, 370));
                            g.DrawString("Personal Support Services Screening", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(200, 370));
                            g.DrawString("______________________________________________________________________________________________________________________________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(200, 375));
                            g.DrawString("______________________________________________________________________________________________________________________________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(200, 385));


                            // The notice is laid out as separate DrawString calls, 10 points
                            // apart. Drawing at a point does not wrap text, so changing the
                            // wording means re-splitting the lines by hand and keeping the y
                            // steps.
                            g.DrawString("I understand that the federal Privacy Rule HIPAA does not protect the privacy of information if re-disclosed", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(60, 400));
                            g.DrawString("and therefor request that all information obtained from this person or agency be held strictly confidential", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(60, 410));
                            g.DrawString("and not be further released by the recipient. I further understand that my eligibility for benefits, treatment",
                                simpleTNR,
                                PdfBrushes.Black,
                                new PointF(60, 420));
                            g.DrawString("or payment is not conditioned upon my provision of this authorization. I intend this document to be a valid",
                                simpleTNR,
                                PdfBrushes.Black,
                                new PointF(60, 430));
                            g.DrawString("authorization conforming to all requirements of the Privacy Rule and understand that my authorization will remain in",
                                simpleTNR,
                                PdfBrushes.Black,
                                new PointF(60, 440));
                            g.DrawString("effects for:(PLEASE CHECK ONE)",
                                simpleTNR,
                                PdfBrushes.Black,
                                new PointF(60, 450));


                            // Each checkbox is an interactive form field added to the document's
                            // form. It is not drawn onto the page graphics.
                            PdfCheckBoxField checkBoxield_90 = new PdfCheckBoxField(page, "C#.NET");
                            // The three checkboxes are 15 x 15 points at x 100, in rows at y 470,
                            // 485 and 500, with their labels at x 120. Because the page body runs
                            // twice, the document ends up with six fields: three on each page.
                            checkBoxield_90.Bounds = new RectangleF(100, 470, 15, 15);
                            document.Form.Fields.Add(checkBoxield_90);
                            checkBoxield_90.HighlightMode = PdfHighlightMode.Push;
                            checkBoxield_90.BorderStyle = PdfBorderStyle.Beveled;
                            checkBoxield_90.Style = PdfCheckBoxStyle.Check;
                            checkBoxield_90.Checked = false;

                            g.DrawString("ninety (90) days unless I sepcify an earlier expiration date here: ", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(120, 470));



                            // This field and the next are set up exactly like the ninety-day box
                            // apart from their row and their initial checked state.
                            PdfCheckBoxField checkBoxield_year = new PdfCheckBoxField(page, "C#.NET");
                            checkBoxield_year.Bounds = new RectangleF(100, 485, 15, 15);
                            document.Form.Fields.Add(checkBoxield_year);
                            checkBoxield_year.HighlightMode = PdfHighlightMode.Push;
                            checkBoxield_year.BorderStyle = PdfBorderStyle.Beveled;
                            checkBoxield_year.Style = PdfCheckBoxStyle.Check;
                            // "One year" is the preselected expiry. The ninety-day and open-ended
                            // options start unchecked.
                            checkBoxield_year.Checked = true;

                            g.DrawString("one (1) year.",
                                          simpleTNR,
                                          PdfBrushes.Black,
                                          new PointF(120, 485));

                            // The "(Date)" caption beside the one-year row has no field or line
                            // behind it.
                            g.DrawString("(Date)",
                                          simpleTNR,
                                          PdfBrushes.Black,
                                          new PointF(400, 485));

                            PdfCheckBoxField checkBoxield_period = new PdfCheckBoxField(page, "C#.NET");
                            checkBoxield_period.Bounds = new RectangleF(100, 500, 15, 15);
                            document.Form.Fields.Add(checkBoxield_period);
                            checkBoxield_period.HighlightMode = PdfHighlightMode.Push;
                            checkBoxield_period.BorderStyle = PdfBorderStyle.Beveled;
                            checkBoxield_period.Style = PdfCheckBoxStyle.Check;
                            checkBoxield_period.Checked = false;

                            g.DrawString("the period necessary to complete all transactions on matters related to services provided to me.",
                                          simpleTNR,
                                          PdfBrushes.Black,
                                          new PointF(120, 500));


                            // The withdrawal notice uses the same manual line layout as the notice
                            // above it, starting at y 530.
                            g.DrawString("I understand that unless otherwise limited by state or federal regulation, and except to the ",
                                 simpleTNR,
                                 PdfBrushes.Black,
                                 new PointF(60, 530));
                            g.DrawString("extent that action has been taken based upon it, I may withdraw this authorization at any time. ",
                                 simpleTNR,
                                 PdfBrushes.Black,
                                 new PointF(60, 540));
                            // The assessment date comes from app settings and is printed above the
                            // date line only when it is set.
                            if (!string.IsNullOrWhiteSpace(QualaVio.Utils.Settings.AssessmentDate))
                            {
                                // The assessment date sits in the left column above the date line
                                // at y 575. The client signature image at (320, 550) fills the
                                // space above the right-hand line at the same height.
                                g.DrawString(QualaVio.Utils.Settings.AssessmentDate, boldTNR,
                                    PdfBrushes.Black,
                                    new PointF(5, 570));
                            }

                            // The first signature row: the date line at x 5 and the individual's
                            // signature line at x 320, both at y 575, with captions 10 points
                            // below.
                            g.DrawString("_____________________________________", boldTNR,
                                 PdfBrushes.Black,
                                 new PointF(5, 575));
                            g.DrawString("____________________________________________________", boldTNR,
                                 PdfBrushes.Black,
                                 new PointF(320, 575));
                            g.DrawString("(Date)", simpleTNR,
                                 PdfBrushes.Black,
                                 new PointF(5, 585));
                            g.DrawString("(Signature of Individual/Consumer/Patient/Applicant )", simpleTNR,
                                 PdfBrushes.Black,
                                 new PointF(320, 585));

                            //Draw string
                            g.DrawString("_____________________________________", boldTNR,
                                 PdfBrushes.Black,
                                 new PointF(5, 610));
                            // The second signature row at y 610 covers the witness on the left and
                            // a parent or authorized representative on the right; their captions
                            // take two lines, at y 620 and y 630.
                            g.DrawString("_________________________________________________", boldTNR,
                                 PdfBrushes.Black,
                                 new PointF(320, 610));
                            g.DrawString("(Signature of Witness)", simpleTNR,
                                 PdfBrushes.Black,
                                 new PointF(5, 620));
                            g.DrawString("(Signature of Parent or Other legally)  (Date)", simpleTNR,
                                 PdfBrushes.Black,
                                 new PointF(320, 620));
                            g.DrawString("(Title or Relationship to Individual)", simpleTNR,
                                 PdfBrushes.Black,
                                 new PointF(70, 630));
                            g.DrawString("Authorized Representative, where applicable)",
                                 simpleTNR,
                                 PdfBrushes.Black,
                                 new PointF(320, 630));

                            // Two rules drawn one point apart give a thicker separator above the
                            // withdrawal section.
                            g.DrawString("______________________________________________________________________________________________________________________________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(5, 650));
                            g.DrawString("______________________________________________________________________________________________________________________________", boldTNR,
                                PdfBrushes.Black,
                                new PointF(5, 651));
                            // Below the heavy rule, only this heading is drawn; the withdrawal
                            // space itself is left empty.
                            g.DrawString("USE THIS SPACE ONLY IF AUTHORIZATION IS WITHDRAWN", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(100, 662));


                            // Fixed form footer text at y 680, in three columns at x 5, 200 and
                            // 550.
                            g.DrawString("January 1, 2012", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(5, 680));
                            g.DrawString("Community Care Services", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(200, 680));
                            g.DrawString("L-1", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(550, 680));

                            // The footer address also comes from the last agency entry. The
                            // newline places the contact number under the address.
                            var footerAddress = "";
                            // Reset to empty on each page, so it stays empty when the record has
                            // no agency list.
                            if (str.agencyAddress != null)
                            {
                                foreach (var agencyData in str.agencyAddress)
                                {
                                    footerAddress = agencyData.Address + " " + agencyData.AddressLine + " " + agencyData.City + ", " + agencyData.State + " " + agencyData.Zip + "\n" + agencyData.ContactNo;
                                }
                            }

                            g.DrawString("PS", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(5, 720));
                            // With the newline, the contact number is drawn on a second line under
                            // the address at x 200.
                            g.DrawString(footerAddress, simpleTNR,
                                PdfBrushes.Black,
                                new PointF(200, 720));
                            // The corner markers at x 5 and x 550, on the same row as the footer
                            // address, are fixed text.
                            g.DrawString("M", simpleTNR,
                                PdfBrushes.Black,
                                new PointF(550, 720));

                        }


                        // Saving happens only after both pages have been drawn. Close(true)
                        // follows the save so the document's resources are released once the bytes
                        // are in the stream.
                        document.Save(stream);

              
                        PdfLoadedDocument loadedDocument = new PdfLoadedDocument();

                        document.Close(true);

                        // Every entry is saved under the same file name, "Appendix_L.pdf".
                        await Xamarin.Forms.DependencyService.Get<ISave>().Save("Appendix_L.pdf", "application/pdf", stream);

                        // The file store lookup returns the stored name for "Appendix_L.pdf",
                        // which is appended to the base address below.
                        string fileUrl = await Xamarin.Forms.DependencyService.Get<IFileStore>().Get_PDFFileStream("Appendix_L.pdf");
                        // The storage link is formed by appending the returned file name to a
                        // fixed media base address.
                        string url = "https://mediastore.example/media/" + fileUrl;

                        // The post uses the client index from the constructor, and uploadPDFUrl
                        // receives the report id and client flag unchanged.
                        PostPdfOnDashboard apendixLPost = new PostPdfOnDashboard(clientIndex);
                        // The dashboard file name embeds the assessment date from settings. For
                        // example, a date of "05-01-2024" gives "Appendix_L_05-01-2024.pdf".
                        apendixLPost.uploadPDFUrl(url, "Appendix_L_" + QualaVio.Utils.Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is sent as an analytics event keyed by the user's email. It
                // carries the message, the stack trace and a fixed location tag.
                Client client1 = Analytics.Client;
                string userId = QualaVio.Utils.Settings.Email;
                string eventName = "Exception";
                Properties properties = new Properties();
                properties.Add("User Email", QualaVio.Utils.Settings.Email);
                properties.Add("Exception Message", e.Message);
                properties.Add("Exception ", e.StackTrace);
                properties.Add("Exception Class", "ApendixL/Print");
                client1.Track(userId, eventName, properties);
            }

        }
    }

}
