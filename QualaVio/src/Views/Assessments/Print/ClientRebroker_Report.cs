/*
 * Turns each client rebroker record into a PDF acknowledgement form and passes it on for upload.
 * Rebroker_Report walks the list and, for each record, lays out a Syncfusion DocIO Word document:
 * logo, title, client details, rebroker reason, agency statements, client and staff signature
 * rows, and an address footer. It then renders the document to PDF, saves it through the ISave and
 * IFileStore dependency services, and hands the resulting media address to PostPdfOnDashboard. The
 * constructor supplies every setting the method reads, and one instance applies those settings to
 * the whole list. Failures in the logo or signature sections are swallowed locally, while any
 * other exception is sent to Segment analytics and ends the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

using QualaVio.Interfaces;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;

using Plugin.LatestVersion;

using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;

using Xamarin.Essentials;
using Xamarin.Forms;

using Color = Syncfusion.Drawing.Color;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Holds the settings for one run. Every record in the list passed to Rebroker_Report is built
    /// with the same clientIndex, flags and report id.
    /// </summary>
    public class ClientRebroker_Report
    {

        /// <summary>
        /// Report identifier, forwarded unchanged to uploadPDFUrl for every PDF produced.
        /// </summary>
        string strReportId = "";
        /// <summary>
        /// Index into Date_Shifts.AgencyName and the argument to PostPdfOnDashboard. An index
        /// outside AgencyName throws during layout, and the outer catch then ends the run, so no
        /// PDF is made for that record or any later one.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// When flagPhysical is true, signature images are not downloaded, though signing dates and
        /// names still print. isClientReport is only forwarded to uploadPDFUrl.
        /// </summary>
        bool flagPhysical, isClientReport;

        /// <summary>
        /// Only stores its arguments; no document work happens until Rebroker_Report is awaited.
        /// </summary>
        public ClientRebroker_Report(int clientIndex, bool flagPhysical, string strReportId,bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }


        /// <summary>
        /// Builds, saves and uploads one PDF per entry, in list order. A null or empty list
        /// produces nothing.
        /// </summary>
        public async Task Rebroker_Report(List<GetClientRebrokerList> dataList)
        {

            // This try wraps the whole loop, so an exception escaping one record's layout,
            // rendering or saving also skips every record after it.
            try
            {
                if (dataList != null)
                {
                    foreach (var dataItem in dataList)
                    {

                        // Receives the finished PDF bytes and is rewound before being handed to
                        // ISave.
                        MemoryStream stream = new MemoryStream();

                        //Create a new document.
                        WordDocument document = new WordDocument();

                        //Ensure minimal document.
                        document.EnsureMinimal();

                        // Margins are in points: 15 on every side of an A4 page. The section below
                        // receives the same values again.
                        document.LastSection.PageSetup.Margins.All = 15;
                        document.LastSection.PageSetup.PageSize = PageSize.A4;



                        WSection section = document.LastSection;


                        // Numbering starts at 1 and restarts in this section, so each generated
                        // form counts from its own first page, with numbers right-aligned.
                        section.PageSetup.PageStartingNumber = 1;

                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);

                        var pagenumber = section.PageSetup.PageNumbers;
                        section.PageSetup.RestartPageNumbering = true;


                        // This first paragraph holds only the logo, if any; the title goes in its
                        // own paragraph next.
                        IWParagraph paragraph = section.AddParagraph();




                        section.PageSetup.Margins.All = 15;
                        section.PageSetup.PageSize = PageSize.A4;


                        // Add Logo Image

                        var cl = new HttpClient();

                        // The HttpClient created above serves the logo and every signature
                        // download for this record. A blank LogoImage skips the request entirely.
                        if (!string.IsNullOrWhiteSpace(dataItem.LogoImage))
                        {
                            // A failed or unreachable logo URL, like a blank LogoImage, just omits
                            // the logo.
                            try
                            {
                                var logoResponse = await cl.GetAsync(dataItem.LogoImage);
                                if (logoResponse.IsSuccessStatusCode)
                                {
                                    var streamImg = await logoResponse.Content.ReadAsStreamAsync();
                                    // The picture is forced to 80 by 60 points whatever its pixel
                                    // size, left-aligned, with square text wrapping.
                                    var picture = paragraph.AppendPicture(streamImg);
                                    picture.HorizontalAlignment = ShapeHorizontalAlignment.Left;
                                    picture.Height = 60;
                                    picture.Width = 80;
                                    picture.TextWrappingStyle = TextWrappingStyle.Square;
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }

                        //1 Paragraph Started

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.Tabs.AddTab(500f, TabJustification.Right, TabLeader.NoLeader);


                        IWTextRange text = paragraph.AppendText("Client's Choice to Rebroker");
                        text.CharacterFormat.FontSize = 15;
                        text.CharacterFormat.Bold = true;

                        //2 Paragraph Started

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        // Body paragraphs share this format: 7.73-point side indents, exact
                        // 11-point line spacing and no space after. This first one adds 30 points
                        // above to separate it from the title.
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 30;
                        paragraph.ParagraphFormat.AfterSpacing = 0;


                        // Right-justified tab stop at 500 points. The tab before DOB jumps to it,
                        // so the DOB label and value end at the right side of the same line as the
                        // client name.
                        paragraph.ParagraphFormat.Tabs.AddTab(500f, TabJustification.Right, TabLeader.NoLeader);


                        IWTextRange header = paragraph.AppendText("Client Name: ");
                        header.CharacterFormat.FontSize = 10;
                        header.CharacterFormat.TextColor = Color.Black;
                        header.CharacterFormat.Bold = true;

                        // The name prints only when FirstName is non-blank, as LastName,
                        // FirstName. For example, LastName A and FirstName B print A, B, and a
                        // null LastName gives , B.
                        if (!string.IsNullOrWhiteSpace(dataItem.FirstName))
                        {
                            var nameofClient = paragraph.AppendText(dataItem.LastName + ", " + dataItem.FirstName);
                            nameofClient.CharacterFormat.FontSize = 10;
                        }


                        var dobString = paragraph.AppendText("\tDOB: ");
                        dobString.CharacterFormat.Bold = true;
                        dobString.CharacterFormat.FontSize = 10;

                        // DateTime.Parse uses the current culture, so 1980-03-07 becomes
                        // 03-07-1980. A value it cannot parse throws to the outer catch, which
                        // abandons this record and the rest of the list.
                        if (!string.IsNullOrWhiteSpace(dataItem.DOB))
                        {
                            DateTime dtResult = DateTime.Parse(dataItem.DOB);

                            var weekday = dtResult.DayOfWeek.ToString();

                            string result = dtResult.ToString("MM-dd-yyyy");
                            var dobInfo = paragraph.AppendText(result);
                            dobInfo.CharacterFormat.FontSize = 10;
                        }



                        //2 Paragraph ended


                        //3 Paragraph Started

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        // Same body format as above, but only 5 points before, keeping these lines
                        // close to the client details.
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 0;


                        paragraph.ParagraphFormat.Tabs.AddTab(500f, TabJustification.Right, TabLeader.NoLeader);


                        IWTextRange header1 = paragraph.AppendText("Client is rebrokering from another company:  ");
                        header1.CharacterFormat.FontSize = 10;
                        header1.CharacterFormat.TextColor = Color.Black;
                        header1.CharacterFormat.Bold = true;

                        // The rebrokering answer prints as stored; a blank value leaves only the
                        // bold label.
                        if (!string.IsNullOrWhiteSpace(dataItem.rebrokering))
                        {
                            var clientText = paragraph.AppendText(dataItem.rebrokering);
                            clientText.CharacterFormat.FontSize = 10;
                            clientText.CharacterFormat.TextColor = Color.Black;
                        }



                        //3 Paragraph ended



                        //4 Paragraph Started

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 0;


                        paragraph.ParagraphFormat.Tabs.AddTab(500f, TabJustification.Right, TabLeader.NoLeader);


                        // Bold statement on its own paragraph; the reason itself follows in the
                        // next paragraph.
                        IWTextRange header3 = paragraph.AppendText("I chose to change service providers based on the following issues or complaints with my previous provider: ");
                        header3.CharacterFormat.FontSize = 10;
                        header3.CharacterFormat.TextColor = Color.Black;
                        header3.CharacterFormat.Bold = true;

                        //4 Paragraph ended

                        //5 Paragraph Started

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 0;



                        // Both branches print a bold Reason: label. The value is reasonOne when it
                        // has non-blank text, otherwise N/A.
                        if (!string.IsNullOrWhiteSpace(dataItem.reasonOne))
                        {
                            paragraph.ParagraphFormat.Tabs.AddTab(500f, TabJustification.Right, TabLeader.NoLeader);

                            var dob = paragraph.AppendText("Reason: ");
                            dob.CharacterFormat.FontSize = 10;
                            dob.CharacterFormat.TextColor = Color.Black;
                            dob.CharacterFormat.Bold = true;

                            var dobText = paragraph.AppendText(dataItem.reasonOne);
                            dobText.CharacterFormat.FontSize = 10;
                            dobText.CharacterFormat.TextColor = Color.Black;
                        }
                        else
                        {
                            paragraph.ParagraphFormat.Tabs.AddTab(500f, TabJustification.Right, TabLeader.NoLeader);

                            var fax = paragraph.AppendText("Reason: ");
                            fax.CharacterFormat.FontSize = 10;
                            fax.CharacterFormat.TextColor = Color.Black;
                            fax.CharacterFormat.Bold = true;

                            var faxText = paragraph.AppendText("N/A");
                            faxText.CharacterFormat.FontSize = 10;
                            faxText.CharacterFormat.TextColor = Color.Black;
                        }


                        //5 Paragraph ended




                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        // The agency name comes from Date_Shifts.AgencyName[clientIndex] and is
                        // inserted verbatim; the next paragraph uses the same entry twice more.
                        var agency = paragraph.AppendText("By digitally signing below and physically signing the Document Confirmation Form, I acknowledge that I have requested to transfer my services through the Medicaid Waiver Program.  I understand that it is client's choice to work with a certain provider. I acknowledge that I have not been coerced, bribed, promised additional services, intimidated, badgered or otherwise iunfluenced by any employee or representative of " + Date_Shifts.AgencyName[clientIndex] + " to switch my services to their company.");
                        agency.CharacterFormat.FontSize = 10;
                        agency.CharacterFormat.TextColor = Color.Black;



                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        // The 25 points after this paragraph separate the statements from the
                        // signature rows.
                        paragraph.ParagraphFormat.AfterSpacing = 25;
                        var agencyOne = paragraph.AppendText("I also understand and acknowledge that I may choose to replace " + Date_Shifts.AgencyName[clientIndex] + " with another provider at any time without penalty or fear of retribution.  I acknowledge that I will keep " + Date_Shifts.AgencyName[clientIndex] + " informed of any issues, complaints or concerns and give them the chance to address and resolve them. I understand that I always have the right to choose the provider that renders my services.");
                        agencyOne.CharacterFormat.FontSize = 10;
                        agencyOne.CharacterFormat.TextColor = Color.Black;



                        // Adding Signature one



                        try
                        {

                            // This try is separate from the outer one. A failed download or
                            // unreadable signDate stops the client signature row at that point,
                            // but the rest of the form is still built and uploaded.
                            paragraph = section.AddParagraph();

                            if (dataItem.signature != null)
                            {
                                // Every signature entry appends to this one paragraph, so several
                                // entries place their images and date/name text one after another
                                // on the same row.
                                foreach (var signList in dataItem.signature)
                                {

                                    // With flagPhysical set, the image is skipped but the date and
                                    // name below still print. The 25-point space before is set
                                    // only when an image is added.
                                    if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                                    {
                                        paragraph.ParagraphFormat.BeforeSpacing = 25;
                                        // Downloads the stored client signature image. A failed
                                        // request or unreadable image throws into the catch below,
                                        // skipping any remaining entries.
                                        var signatureStream = await cl.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync();
                                        var picture = paragraph.AppendPicture(signatureStream);
                                        picture.Height = 50;
                                        picture.Width = 70;
                                    }
                                    if (!string.IsNullOrWhiteSpace(signList.signDate))
                                    {
                                        var dtResult = DateTime.Parse(signList.signDate);

                                        var weekday = dtResult.DayOfWeek.ToString();

                                        var result = dtResult.ToString("MM-dd-yyyy");

                                        // Uses the same 300-point right tab and tab-and-space
                                        // pattern as the caption row below, so the date and name
                                        // line up under Date Signed and Client Name. The name
                                        // comes from the record, not from the signature entry.
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        paragraph.AppendText("\t" + result + "\t\t                " + dataItem.LastName + ", " + dataItem.FirstName).CharacterFormat.FontSize = 10;

                                    }

                                }
                            }


                        }
                        catch (Exception)
                        {

                        }



                        // Bold caption row under the client signature line; its labels share the
                        // tab stop and spacing of the values above.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 20;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        var agencyone = paragraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
                        agencyone.CharacterFormat.FontSize = 10;
                        agencyone.CharacterFormat.Bold = true;

                        // Filled from the signature entries below and used in the staff caption.
                        // It keeps the last entry's designation and stays empty when there are no
                        // entries, so the caption then starts with Signature.
                        string designation = "";



                        try
                        {

                            // Staff signature row. It has its own try, so a failure here still
                            // lets the caption, footer and upload proceed.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 5.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 12.96f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10;
                            paragraph.ParagraphFormat.AfterSpacing = 0;

                            if (dataItem.signature != null)
                            {
                                foreach (var signList in dataItem.signature)
                                {
                                    // Assigned before any check, so the last entry's designation
                                    // wins even if that entry has no nurse signature or name.
                                    designation = signList.designation;

                                    // Same rule as the client row: no image when flagPhysical is
                                    // set or the URL is blank.
                                    if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                                    {

                                        var signatureStream = await cl.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync();
                                        var picture = paragraph.AppendPicture(signatureStream);
                                        picture.Height = 50;
                                        picture.Width = 70;
                                    }
                                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                    {
                                        // This runs whenever nurseName is set; a blank signDate
                                        // prints the name with an empty date. An unreadable
                                        // signDate throws, the catch below swallows it, and any
                                        // remaining signatures are skipped.
                                        var result = string.IsNullOrWhiteSpace(signList.signDate) ? "" : DateTime.Parse(signList.signDate).ToString("MM-dd-yyyy");

                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        // Prints the entry's nurseName in the name column, unlike
                                        // the client row, which uses the record's own names.
                                        paragraph.AppendText("\t" + result + "\t\t                " + signList.nurseName).CharacterFormat.FontSize = 10;

                                    }

                                }
                            }
                        }
                        catch (Exception)
                        {

                        }


                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        paragraph.ParagraphFormat.FirstLineIndent = -0.566f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        // designation serves both as the signature label and as the name-column
                        // caption. For example, a designation of Nurse gives Nurse Signature, Date
                        // Signed, then Nurse.
                        var agencyonee = paragraph.AppendText(designation + " Signature\tDate Signed \t\t                " + designation);
                        agencyonee.CharacterFormat.FontSize = 10;
                        agencyonee.CharacterFormat.Bold = true;



                        // Trailing empty paragraph after the staff caption, ending the body.
                        paragraph = section.AddParagraph();





                        // For Footer


                        paragraph = section.HeadersFooters.Footer.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        // Each agencyAddress entry is appended to the single footer paragraph.
                        // Fields are joined by spaces, City is followed by a comma, and ContactNo
                        // comes after a newline; several entries run on within that one paragraph.
                        if (dataItem.agencyAddress != null)
                        {
                            foreach (var item in dataItem.agencyAddress)
                            {
                                var header1Names = paragraph.AppendText(item.CompanyName + " " + item.Address + " " + item.AddressLine + " " + item.City + ", " + item.State + " " + item.Zip + "\n" + item.ContactNo);
                                header1Names.CharacterFormat.FontSize = 10;
                            }
                        }






                        // A footer paragraph was added above, so index 0 always exists when
                        // centring is re-applied here.
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;



                        // The order matters: the Word document is converted first, and only then
                        // are the renderer and Word document disposed. The PDF is saved to the
                        // stream before it is closed, and the stream is rewound so ISave reads
                        // from the first byte.
                        DocIORenderer render = new DocIORenderer();

                        PdfDocument pdfDocument = render.ConvertToPDF(document);
                        //Dispose the document renderer.
                        render.Dispose();

                        //Close the document.
                        document.Dispose();

                        //1st Page

                        pdfDocument.Save(stream);
                        //This statement is used to set position to the beginning of the stream
                        stream.Position = 0;

                        //Close the document.
                        pdfDocument.Close();


                        // Every record reuses the file name Client_Rebroker.pdf. The local path
                        // IFileStore returns for that name is what gets uploaded.
                        await DependencyService.Get<ISave>().Save("Client_Rebroker.pdf", "application/pdf", stream);

                        var localPath = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Client_Rebroker.pdf");

                        // The local path is appended to a fixed media storage base address to form
                        // the URL handed to the dashboard.
                        var finalPath = "https://mediastorage.example/media/" + localPath;


                        PostPdfOnDashboard postPdfOnDashboard = new PostPdfOnDashboard(clientIndex);
                        // The upload name is Client_Rebroker_ followed by Settings.AssessmentDate,
                        // so every record in one run gets the same name. The report id and client
                        // flag from the constructor go along unchanged.
                        postPdfOnDashboard.uploadPDFUrl(finalPath, "Client_Rebroker_" + Settings.AssessmentDate + ".pdf",strReportId,isClientReport);

                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the failure to Segment analytics under the user's email, with message,
                // stack trace and a fixed class label. Nothing is rethrown, so the caller's await
                // completes normally.
                Segment.Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties()
                {
                    {"User Email", Settings.Email },
                    {"Exception Message", ex.Message},
                    {"Exception ", ex.StackTrace},
                    {"Exception Class","Rebroker_Report/Print" },
                });
            }

        }


    }
}
