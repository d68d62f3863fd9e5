/*
 * Builds an A4 "refrigerator sheet" for each client record with Syncfusion DocIO, converts it to
 * PDF, saves it on the device and passes a link to it to the dashboard upload. ClientRef walks the
 * list and lays out each record in a fixed order: logo, heading, contact lines for case managers,
 * physicians and pharmacies, preferred hospitals, fixed emergency and hospice text, agency
 * numbers, emergency contacts, a seven-day schedule table and an agency-address footer. The PDF is
 * written through the platform ISave service under a fixed file name. It is then read back through
 * IFileStore to get a stored name, and that name becomes a link handed to PostPdfOnDashboard with
 * the client index, report id and client-report flag given to the constructor. Because every
 * record reuses the same file name, each save must finish before its read-back and before the next
 * record starts. Failures are reported to Segment and not thrown.
 */
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using QualaVio.Utils;
using Newtonsoft.Json;
using Segment.Model;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Holds the values that tag each upload, set once by the constructor. ClientRef reads
    /// clientIndex, strReportId and isClientReport for every record, so all PDFs produced by one
    /// call share them.
    /// </summary>
    public class ClientRefrigerator_Report
    {
        bool flagPhysical;
        /// <summary>
        /// Passed to the PostPdfOnDashboard constructor for each uploaded record.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Forwarded unchanged to uploadPDFUrl as the report id for every record in a call.
        /// </summary>
        string strReportId = "";
        /// <summary>
        /// Forwarded unchanged to uploadPDFUrl alongside the report id.
        /// </summary>
        bool isClientReport;
        /// <summary>
        /// Only stores its arguments and validates none of them, so a null strReportId reaches
        /// uploadPDFUrl as null.
        /// </summary>
        public ClientRefrigerator_Report(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }
        #region Client Refrigerator
        /// <summary>
        /// A null list does nothing, and so does an empty one. Each record produces its own PDF
        /// under the same local name, "Client_Refrigerator.pdf", and that file is read back for
        /// upload before the next record is built. Any exception that escapes a section drops that
        /// record only. It is reported to Segment and not rethrown, the next record is built, and
        /// the caller always sees the task complete.
        /// </summary>
        public async Task ClientRef(List<GetClientRefList> dataList)
        {
            // This outer handler covers work outside the per-record block, such as enumerating
            // dataList. An exception caught here ends the loop, so later records are not built,
            // and it is reported with the same event shape as a record failure.
            try
            {
                if (dataList != null)
                {
                    // Records are handled strictly one after another. Each iteration awaits its
                    // save and read-back before the next one starts, and the shared local file
                    // name depends on that ordering.
                    foreach (GetClientRefList item2 in dataList)
                    {
                        // Covers every step from layout to the upload call. The save comes before
                        // the read-back and the upload, so an exception in either of those leaves
                        // this record's PDF written locally but not uploaded.
                        try
                        {
                        #region Create Pdf

                        // Receives the finished PDF bytes. It is created before the layout so that
                        // it is still available when the save service is called after conversion.
                        MemoryStream stream1 = new MemoryStream();
                        // A new document for each record, so styles, footer text and page
                        // numbering never carry over from one client to the next.
                        Syncfusion.DocIO.DLS.WordDocument doc = new Syncfusion.DocIO.DLS.WordDocument();
                        // EnsureMinimal gives the empty document one section holding one
                        // paragraph, which makes LastSection non-null for the page setup lines
                        // that follow.
                        doc.EnsureMinimal();

                        // Margins are in points. Fifteen on every side of an A4 page (about 595 by
                        // 842 points) leaves a text area about 565 points wide, and the 7.73-point
                        // indents on each side used below narrow each line to about 550 points.
                        doc.LastSection.PageSetup.Margins.All = 15;
                        doc.LastSection.PageSetup.PageSize = Syncfusion.DocIO.DLS.PageSize.A4;

                        Syncfusion.DocIO.DLS.WSection section = doc.LastSection;
                        // This first paragraph holds only the logo, when there is one; the heading
                        // is added as the next paragraph.
                        IWParagraph para = section.AddParagraph();

                        section.PageSetup.Margins.All = 15;
                        section.PageSetup.PageSize = PageSize.A4;
                        // Numbering starts at 1 and restarts with this section. Each record gets
                        // its own document, so every PDF counts its pages from 1.
                        section.PageSetup.PageStartingNumber = 1;
                        section.PageSetup.InsertPageNumbers(true, Syncfusion.DocIO.DLS.PageNumberAlignment.Right | Syncfusion.DocIO.DLS.PageNumberAlignment.Left);
                        var pageNumbers = section.PageSetup.PageNumbers;
                        section.PageSetup.RestartPageNumbering = true;

                        // Get logo
                        var client = new HttpClient();
                        // Without a usable logo address the first paragraph stays empty and the
                        // layout starts directly with the heading below it.
                        if (!string.IsNullOrWhiteSpace(item2.LogoImage))
                        {
                            // A failed logo download or an unreadable image throws to the
                            // record's catch, which drops this whole record, not just
                            // the logo.
                            var stream = await client.GetAsync(item2.LogoImage).Result.Content.ReadAsStreamAsync();
                            // The picture is forced to 80 by 60 points whatever its own
                            // proportions, so a 400 by 100 pixel banner is reshaped into that 4:3
                            // box. Square wrapping lets the following text flow around it.
                            IWPicture picture = para.AppendPicture(stream);
                            picture.HorizontalAlignment = ShapeHorizontalAlignment.Left;
                            picture.Height = 60;
                            picture.Width = 80;
                            picture.TextWrappingStyle = TextWrappingStyle.Square;
                        }
                        #region Header
                        // The heading is centred, bold and 15 points. Its text is a fixed literal
                        // and never depends on the record.
                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        IWTextRange headerrange = para.AppendText("Place on clients refrigerator");
                        headerrange.CharacterFormat.FontSize = 15;
                        headerrange.CharacterFormat.Bold = true;
                        #endregion

                        #region Client Name
                        // Each field line repeats the same block of paragraph settings instead of
                        // sharing a style. A change to indent or spacing has to be copied to every
                        // block to keep the lines aligned.
                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        // BodyText outline level keeps these lines out of any heading outline in
                        // the generated document.
                        para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        para.ParagraphFormat.LeftIndent = 7.73f;
                        para.ParagraphFormat.RightIndent = 7.73f;
                        // Exactly-11-point spacing fixes each line's height whatever the font
                        // size, which keeps the 10-point field lines evenly packed.
                        para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        para.ParagraphFormat.LineSpacing = 11;
                        // The 30-point gap above this first field line separates the fields from
                        // the heading and logo; every later field line uses 5.
                        para.ParagraphFormat.BeforeSpacing = 30;
                        para.ParagraphFormat.AfterSpacing = 0;
                        // A right-justified tab stop at 500 points: text that follows a tab
                        // character ends at that position. The client name stays at the left and
                        // the admission block ends at the right. 500 lies inside the roughly
                        // 550-point usable width.
                        para.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange text1 = para.AppendText("Client Name: ");
                        text1.CharacterFormat.FontSize = 10;
                        text1.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        text1.CharacterFormat.Bold = true;

                        // The name prints only when FirstName has text; LastName is not checked.
                        // With LastName "B" and FirstName "A" the text is "B, A". With LastName
                        // null it is ", A", because string concatenation treats null as empty.
                        if (!string.IsNullOrWhiteSpace(item2.FirstName))
                        {
                            IWTextRange ClientName = para.AppendText(item2.LastName + ", " + item2.FirstName);
                            ClientName.CharacterFormat.FontSize = 10;
                        }

                        // The whole admission block, label and value, is left out when
                        // admissionDate is blank, and the line then carries only the client name.
                        if (!string.IsNullOrWhiteSpace(item2.admissionDate))
                        {
                            // The leading tab jumps to the 500-point right stop, so the label and
                            // the date appended after it end flush at that position.
                            IWTextRange Admission = para.AppendText("\t Admission Date: ");
                            Admission.CharacterFormat.Bold = true;
                            Admission.CharacterFormat.FontSize = 10;
                            // DateTime.Parse follows the device culture, so the same admissionDate
                            // string can read differently on different phones. A string it cannot
                            // parse throws and drops this record. The printed form is always
                            // month-day-year with dashes, whatever the input format.
                            var AdmissionDate = DateTime.Parse(item2.admissionDate);
                            var Admission_Date = AdmissionDate.ToString("MM-dd-yyyy");
                            IWTextRange ClientName1 = para.AppendText(Admission_Date);
                            ClientName1.CharacterFormat.FontSize = 10;
                        }
                        #endregion

                        #region Case Manager
                        // This paragraph is added even when CaseManager is null and is then left
                        // empty. Its spacing keeps the lines below in the same place either way.
                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        para.ParagraphFormat.LeftIndent = 7.73f;
                        para.ParagraphFormat.RightIndent = 7.73f;
                        para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        para.ParagraphFormat.LineSpacing = 11;
                        para.ParagraphFormat.BeforeSpacing = 5;
                        para.ParagraphFormat.AfterSpacing = 0;
                        // When the list exists, the bold label is written even if no entry has a
                        // first name, which leaves the label alone on the line.
                        if (item2.CaseManager != null)
                        {
                            para.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                            IWTextRange caseManager = para.AppendText("Case Manager: ");
                            caseManager.CharacterFormat.FontSize = 10;
                            caseManager.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            caseManager.CharacterFormat.Bold = true;
                            // Every case manager with a first name is appended to this one
                            // paragraph in list order. An entry with a blank first name is skipped
                            // even if it has a last name.
                            foreach (GetCaseManagerData items in item2.CaseManager)
                            {
                                if (!string.IsNullOrWhiteSpace(items.FirstName))
                                {
                                    IWTextRange cm = para.AppendText(items.FirstName + " " + items.LastName);
                                    cm.CharacterFormat.FontSize = 10;
                                }
                            }
                        }
                        #endregion

                        #region Case Manager Phone
                        // Mirrors the case-manager line: the paragraph is always added, but the
                        // label and numbers appear only when CaseManager is non-null. The two
                        // loops filter on different fields, so a manager skipped above for a blank
                        // first name still has a non-blank phone printed here.
                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        para.ParagraphFormat.LeftIndent = 7.73f;
                        para.ParagraphFormat.RightIndent = 7.73f;
                        para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        para.ParagraphFormat.LineSpacing = 11;
                        para.ParagraphFormat.BeforeSpacing = 5;
                        para.ParagraphFormat.AfterSpacing = 0;
                        if (item2.CaseManager != null)
                        {
                            IWTextRange caseManagerPhone = para.AppendText("CM Phone# ");
                            caseManagerPhone.CharacterFormat.FontSize = 10;
                            caseManagerPhone.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            caseManagerPhone.CharacterFormat.Bold = true;
                            foreach (GetCaseManagerData items in item2.CaseManager)
                            {
                                if (!string.IsNullOrWhiteSpace(items.PhoneNo))
                                {
                                    IWTextRange cmphone = para.AppendText(items.PhoneNo);
                                    cmphone.CharacterFormat.FontSize = 10;
                                }
                            }
                        }
                        #endregion

                        #region Physician Name
                        // Unlike the case-manager lines, this label is written whether or not
                        // PhysicianDetail is null.
                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        para.ParagraphFormat.LeftIndent = 7.73f;
                        para.ParagraphFormat.RightIndent = 7.73f;
                        para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        para.ParagraphFormat.LineSpacing = 11;
                        para.ParagraphFormat.BeforeSpacing = 5;
                        para.ParagraphFormat.AfterSpacing = 0;
                        para.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange physicianName = para.AppendText("Physician Name: ");
                        physicianName.CharacterFormat.FontSize = 10;
                        physicianName.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        physicianName.CharacterFormat.Bold = true;
                        // Names are appended without a blank check. An entry with both names null
                        // contributes a single space.
                        if (item2.PhysicianDetail != null)
                        {
                            foreach (GetPhysicianDetailList items in item2.PhysicianDetail)
                            {
                                IWTextRange phyName = para.AppendText(items.FirstName + " " + items.LastName);
                                phyName.CharacterFormat.FontSize = 10;
                                phyName.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }
                        }
                        // A second pass over the same list writes all phones after all names. With
                        // two physicians the line reads both names, then each Phone# label and
                        // number behind its own tab.
                        if (item2.PhysicianDetail != null)
                        {
                            foreach (GetPhysicianDetailList items in item2.PhysicianDetail)
                            {
                                if (!string.IsNullOrWhiteSpace(items.PhoneNo))
                                {
                                    IWTextRange phyPhone = para.AppendText("\tPhone# ");
                                    phyPhone.CharacterFormat.FontSize = 10;
                                    phyPhone.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                    phyPhone.CharacterFormat.Bold = true;
                                    IWTextRange phyPhone1 = para.AppendText(items.PhoneNo);
                                    phyPhone1.CharacterFormat.FontSize = 10;
                                    phyPhone1.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                }
                            }
                        }


                        #endregion

                        #region Pharmacy Name
                        // The pharmacy line always prints its name label and, further on, a tabbed
                        // Phone# label, even when Pharmacy is null.
                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        para.ParagraphFormat.LeftIndent = 7.73f;
                        para.ParagraphFormat.RightIndent = 7.73f;
                        para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        para.ParagraphFormat.LineSpacing = 11;
                        para.ParagraphFormat.BeforeSpacing = 5;
                        para.ParagraphFormat.AfterSpacing = 0;
                        para.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange pharmacyName = para.AppendText("Pharmacy Name: ");
                        pharmacyName.CharacterFormat.FontSize = 10;
                        pharmacyName.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        pharmacyName.CharacterFormat.Bold = true;

                        if (item2.Pharmacy != null)
                        {
                            // All pharmacy names are written before the Phone# label and all
                            // numbers after it. Each loop skips blank entries independently.
                            foreach (GetPharmacyData items in item2.Pharmacy)
                            {
                                if (!string.IsNullOrWhiteSpace(items.PharmacyName))
                                {
                                    IWTextRange phName = para.AppendText(items.PharmacyName);
                                    phName.CharacterFormat.FontSize = 10;
                                    phName.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                }
                            }
                        }
                        // The Phone# label is written once for the whole line, before any pharmacy
                        // numbers.
                        IWTextRange phone = para.AppendText("\tPhone# ");
                        phone.CharacterFormat.FontSize = 10;
                        phone.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        phone.CharacterFormat.Bold = true;
                        if (item2.Pharmacy != null)
                        {
                            foreach (GetPharmacyData items in item2.Pharmacy)
                            {
                                if (!string.IsNullOrWhiteSpace(items.Phone))
                                {
                                    IWTextRange phoneno = para.AppendText(items.Phone);
                                    phoneno.CharacterFormat.FontSize = 10;
                                    phoneno.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                }
                            }
                        }
                        #endregion 

                        #region Preferred Hospitals
                        // An exception anywhere in the hospital block is caught and ignored.
                        // Paragraphs added before the failure stay in the document, and the record
                        // continues with the emergency section and is still uploaded.
                        try
                        {
                            para = section.AddParagraph();
                            para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                            para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            para.ParagraphFormat.LeftIndent = 7.73f;
                            para.ParagraphFormat.RightIndent = 7.73f;
                            para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            para.ParagraphFormat.LineSpacing = 11;
                            para.ParagraphFormat.BeforeSpacing = 5;
                            para.ParagraphFormat.AfterSpacing = 5;
                            para.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                            IWTextRange text1a = para.AppendText("Preferred Hospitals");
                            text1a.CharacterFormat.FontSize = 13;
                            text1a.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            text1a.CharacterFormat.Bold = true;


                            // Each hospital gets its own paragraph, even when both its name and
                            // phone are blank, which leaves an empty line for that entry.
                            if (item2.hospitalList != null)
                            {
                                foreach (GetHospitalListData items in item2.hospitalList)
                                {
                                    para = section.AddParagraph();
                                    para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                    para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                    para.ParagraphFormat.LeftIndent = 7.73f;
                                    para.ParagraphFormat.RightIndent = 7.73f;
                                    para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                    para.ParagraphFormat.LineSpacing = 11;
                                    para.ParagraphFormat.BeforeSpacing = 5;
                                    para.ParagraphFormat.AfterSpacing = 5;
                                    para.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                                    if (!string.IsNullOrWhiteSpace(items.HospitalName))
                                    {
                                        IWTextRange Hospital = para.AppendText(items.HospitalName);
                                        Hospital.CharacterFormat.FontSize = 10;
                                        Hospital.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                    }
                                    // The phone follows a tab to the 500-point right stop added to
                                    // this paragraph, so name and number sit at opposite ends of
                                    // the line.
                                    if (!string.IsNullOrWhiteSpace(items.Phone))
                                    {
                                        IWTextRange Phone = para.AppendText("\tPhone# ");
                                        Phone.CharacterFormat.FontSize = 10;
                                        Phone.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                        Phone.CharacterFormat.Bold = true;
                                        IWTextRange HospitalPhone = para.AppendText(items.Phone);
                                        HospitalPhone.CharacterFormat.FontSize = 10;
                                        HospitalPhone.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        #endregion

                        #region Emergency
                        // The emergency line uses 25-point bold text. The gap between the label
                        // and the number is made of literal spaces, not a tab, so its width
                        // changes if the text is edited.
                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        para.ParagraphFormat.LeftIndent = 7.73f;
                        para.ParagraphFormat.RightIndent = 7.73f;
                        para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        para.ParagraphFormat.LineSpacing = 20;
                        para.ParagraphFormat.BeforeSpacing = 10;
                        para.ParagraphFormat.AfterSpacing = 5;
                        IWTextRange emer = para.AppendText("Emergency Phone #             911");
                        emer.CharacterFormat.FontSize = 25;
                        emer.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        emer.CharacterFormat.Bold = true;
                        #endregion 

                        #region Hospice
                        // The hospice agency is always printed as the literal N/A; no field of the
                        // record feeds this line.
                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        para.ParagraphFormat.LeftIndent = 7.73f;
                        para.ParagraphFormat.RightIndent = 7.73f;
                        para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        para.ParagraphFormat.LineSpacing = 11;
                        para.ParagraphFormat.BeforeSpacing = 5;
                        para.ParagraphFormat.AfterSpacing = 0;
                        IWTextRange hspan = para.AppendText("Hospice Agency: ");
                        hspan.CharacterFormat.FontSize = 10;
                        hspan.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        hspan.CharacterFormat.Bold = true;
                        IWTextRange hospice = para.AppendText("N/A");
                        hospice.CharacterFormat.FontSize = 10;
                        hospice.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                        // The hospice instruction is fixed text printed on every sheet, whatever
                        // the agency line shows.
                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        para.ParagraphFormat.LeftIndent = 7.73f;
                        para.ParagraphFormat.RightIndent = 7.73f;
                        para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        para.ParagraphFormat.LineSpacing = 11;
                        para.ParagraphFormat.BeforeSpacing = 5;
                        para.ParagraphFormat.AfterSpacing = 0;
                        IWTextRange nhospice = para.AppendText("For client's on Hospice, do not call 911. Call the Hospice Agency listed above.");
                        nhospice.CharacterFormat.FontSize = 10;
                        nhospice.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        nhospice.CharacterFormat.Bold = true;
                        #endregion

                        #region Agency Contacts
                        // The whole agency block, heading included, appears only when
                        // agencyContactNo has text. Both the support line and the office line then
                        // print that same number.
                        if (!string.IsNullOrWhiteSpace(item2.agencyContactNo))
                        {
                            para = section.AddParagraph();
                            para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                            para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            para.ParagraphFormat.LeftIndent = 7.73f;
                            para.ParagraphFormat.RightIndent = 7.73f;
                            para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            para.ParagraphFormat.LineSpacing = 11;
                            para.ParagraphFormat.BeforeSpacing = 5;
                            para.ParagraphFormat.AfterSpacing = 5;
                            IWTextRange text1b = para.AppendText("Agency Phone Numbers");
                            text1b.CharacterFormat.FontSize = 13;
                            text1b.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            text1b.CharacterFormat.Bold = true;

                            para = section.AddParagraph();
                            para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            para.ParagraphFormat.LeftIndent = 7.73f;
                            para.ParagraphFormat.RightIndent = 7.73f;
                            para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            para.ParagraphFormat.LineSpacing = 11;
                            para.ParagraphFormat.BeforeSpacing = 5;
                            para.ParagraphFormat.AfterSpacing = 0;
                            // Label and number are two text ranges in one paragraph. The range
                            // variable is reused for the number so that both get the same 10-point
                            // black formatting.
                            IWTextRange supportLine = para.AppendText("On Call Supervisor 24 HR Support Line: ");
                            supportLine.CharacterFormat.FontSize = 10;
                            supportLine.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            supportLine = para.AppendText(item2.agencyContactNo);
                            supportLine.CharacterFormat.FontSize = 10;
                            supportLine.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            para = section.AddParagraph();
                            para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            para.ParagraphFormat.LeftIndent = 7.73f;
                            para.ParagraphFormat.RightIndent = 7.73f;
                            para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            para.ParagraphFormat.LineSpacing = 11;
                            para.ParagraphFormat.BeforeSpacing = 5;
                            para.ParagraphFormat.AfterSpacing = 0;
                            IWTextRange textb = para.AppendText("Office Line (Billing or other general questions) ");
                            textb.CharacterFormat.FontSize = 10;
                            textb.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textb = para.AppendText(item2.agencyContactNo);
                            textb.CharacterFormat.FontSize = 10;
                            textb.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        }
                        #endregion

                        #region Emergency Contact
                        // The Client Information heading is always printed. The contact label and
                        // rows below it appear only when EmergencyContact is non-null, so a null
                        // list leaves the heading alone.
                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        para.ParagraphFormat.LeftIndent = 7.73f;
                        para.ParagraphFormat.RightIndent = 7.73f;
                        para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        para.ParagraphFormat.LineSpacing = 11;
                        para.ParagraphFormat.BeforeSpacing = 5;
                        para.ParagraphFormat.AfterSpacing = 5;
                        para.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange text1aca = para.AppendText("Client Information");
                        text1aca.CharacterFormat.FontSize = 13;
                        text1aca.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        text1aca.CharacterFormat.Bold = true;
                        if (item2.EmergencyContact != null)
                        {
                            para = section.AddParagraph();
                            para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            para.ParagraphFormat.LeftIndent = 7.73f;
                            para.ParagraphFormat.RightIndent = 7.73f;
                            para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            para.ParagraphFormat.LineSpacing = 11;
                            para.ParagraphFormat.BeforeSpacing = 5;
                            para.ParagraphFormat.AfterSpacing = 0;
                            para.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                            IWTextRange emergencyName = para.AppendText("Emergency Contact Name:");
                            emergencyName.CharacterFormat.FontSize = 10;
                            emergencyName.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            emergencyName.CharacterFormat.Bold = true;

                            // Each contact gets its own paragraph. These paragraphs add no tab
                            // stop, so the three leading tabs and the one before Phone# move to
                            // the document's default stops, not to the 500-point stop used on
                            // other lines.
                            foreach (GetEmergencyContactData items in item2.EmergencyContact)
                            {

                                para = section.AddParagraph();
                                para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                para.ParagraphFormat.LeftIndent = 7.73f;
                                para.ParagraphFormat.RightIndent = 7.73f;
                                para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                para.ParagraphFormat.LineSpacing = 11;
                                para.ParagraphFormat.BeforeSpacing = 2;
                                para.ParagraphFormat.AfterSpacing = 2;
                                // LastName and FirstName are written without a blank check. A
                                // contact with both null prints as just the comma and space after
                                // the tabs.
                                IWTextRange name4 = para.AppendText("\t\t\t" + items.LastName + ", " + items.FirstName);
                                name4.CharacterFormat.FontSize = 10;
                                name4.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                                if (!string.IsNullOrWhiteSpace(items.MobileNo))
                                {
                                    IWTextRange Email1 = para.AppendText("\tPhone# ");
                                    Email1.CharacterFormat.FontSize = 10;
                                    Email1.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                    Email1.CharacterFormat.Bold = true;
                                    IWTextRange Email2 = para.AppendText(items.MobileNo);
                                    Email2.CharacterFormat.FontSize = 10;
                                    Email2.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                }

                            }
                        }
                        #endregion

                        #region Care Schedule
                        // The Schedule heading is always printed. Notes follow only when
                        // scheduleNotes has text.
                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        para.ParagraphFormat.LeftIndent = 7.73f;
                        para.ParagraphFormat.RightIndent = 7.73f;
                        para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        para.ParagraphFormat.LineSpacing = 11;
                        para.ParagraphFormat.BeforeSpacing = 5;
                        para.ParagraphFormat.AfterSpacing = 5;
                        IWTextRange text1n1 = para.AppendText("Schedule");
                        text1n1.CharacterFormat.FontSize = 13;
                        text1n1.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        text1n1.CharacterFormat.Bold = true;

                        if (!string.IsNullOrWhiteSpace(item2.scheduleNotes))
                        {
                            para = section.AddParagraph();
                            para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            para.ParagraphFormat.LeftIndent = 7.73f;
                            para.ParagraphFormat.RightIndent = 7.73f;
                            para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            para.ParagraphFormat.LineSpacing = 11;
                            para.ParagraphFormat.BeforeSpacing = 5;
                            para.ParagraphFormat.AfterSpacing = 5;
                            IWTextRange sn = para.AppendText("Schedule Notes: ");
                            sn.CharacterFormat.FontSize = 10;
                            sn.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            sn.CharacterFormat.Bold = true;
                            IWTextRange sns = para.AppendText(item2.scheduleNotes);
                            sns.CharacterFormat.FontSize = 10;
                            sns.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        }
                        #region Care Schedule New

                        
                        // A failure while building the table is caught and ignored. A partly built
                        // table stays in the section, and the record is still saved and uploaded.
                        try
                        {
                            // The SimpleSmall style is registered on this record's document only.
                            // Each record starts a new document, so the name is added once per
                            // document, and every cell paragraph applies it by that name.
                            IWParagraphStyle style3 = doc.AddParagraphStyle("SimpleSmall");
                            style3.CharacterFormat.FontSize = 10f;
                            style3.CharacterFormat.FontName = "Segoe UI";
                            style3.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                            style3.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            style3.ParagraphFormat.LeftIndent = 0f;
                            style3.ParagraphFormat.RightIndent = 0f;
                            style3.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            style3.ParagraphFormat.LineSpacing = 12.96f;
                            style3.ParagraphFormat.BeforeSpacing = 0f;
                            style3.ParagraphFormat.AfterSpacing = 0f;
                            // Seven 70-point columns make the table 490 points wide. With the
                            // 10-point left indent it ends 500 points from the left margin, the
                            // same place as the right tab stops on the text lines.
                            IWTable table = section.AddTable();
                            table.TableFormat.LeftIndent = 10f;

                            WTableRow row = table.AddRow();
                            // DocIO treats a header row as one that repeats at the top of each
                            // page when the table breaks across pages.
                            row.IsHeader = true;
                            row.RowFormat.BackColor = Syncfusion.Drawing.Color.White;
                            row.HeightType = TableRowHeightType.AtLeast;
                            // Every cell gets 4.535 points of padding on all four sides. The rows
                            // use AtLeast height, so cells grow to fit their text.
                            row.RowFormat.Paddings.Top = 4.535f;
                            row.RowFormat.Paddings.Left = 4.535f;
                            row.RowFormat.Paddings.Right = 4.535f;
                            row.RowFormat.Paddings.Bottom = 4.535f;

                            // Header cells are built in Sunday-to-Saturday order. The second row's
                            // cells are added in the same order, so each schedule sits under its
                            // day.
                            WTableCell cell3 = row.AddCell();
                            cell3.Width = 70f;
                            cell3.CellFormat.Borders.BorderType = BorderStyle.None;
                            IWParagraph paragraph2 = cell3.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            IWTextRange range = paragraph2.AppendText("Sun");
                            range.CharacterFormat.Bold = true;
                            range.CharacterFormat.FontSize = 10;

                            WTableCell cell4 = row.AddCell();
                            cell4.Width = 70f;
                            paragraph2 = cell4.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            range = paragraph2.AppendText("Mon");
                            range.CharacterFormat.Bold = true;
                            range.CharacterFormat.FontSize = 10;

                            WTableCell cell5 = row.AddCell();
                            cell5.Width = 70f;
                            paragraph2 = cell5.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            range = paragraph2.AppendText("Tue");
                            range.CharacterFormat.Bold = true;
                            range.CharacterFormat.FontSize = 10;

                            WTableCell cell6 = row.AddCell();
                            cell6.Width = 70f;
                            paragraph2 = cell6.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            range = paragraph2.AppendText("Wed");
                            range.CharacterFormat.Bold = true;
                            range.CharacterFormat.FontSize = 10;

                            WTableCell cell7 = row.AddCell();
                            cell7.Width = 70f;
                            paragraph2 = cell7.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            range = paragraph2.AppendText("Thur");
                            range.CharacterFormat.Bold = true;
                            range.CharacterFormat.FontSize = 10;

                            WTableCell cell8 = row.AddCell();
                            cell8.Width = 70f;
                            paragraph2 = cell8.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            range = paragraph2.AppendText("Fri");
                            range.CharacterFormat.Bold = true;
                            range.CharacterFormat.FontSize = 10;

                            WTableCell cell9 = row.AddCell();
                            cell9.Width = 70f;
                            paragraph2 = cell9.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            range = paragraph2.AppendText("Sat");
                            range.CharacterFormat.Bold = true;
                            range.CharacterFormat.FontSize = 10;

                            // AddRow(false, false) adds a row without copying the previous row's
                            // format and without creating cells. That is why this row's colour,
                            // height, padding and all seven cells are set up by hand below.
                            row = table.AddRow(false, false);
                            row.RowFormat.BackColor = Syncfusion.Drawing.Color.White;
                            row.HeightType = TableRowHeightType.AtLeast;
                            row.RowFormat.Paddings.Top = 4.535f;
                            row.RowFormat.Paddings.Left = 4.535f;
                            row.RowFormat.Paddings.Right = 4.535f;
                            row.RowFormat.Paddings.Bottom = 4.535f;

                            WTableCell cell20 = row.AddCell();
                            cell20.Width = 70f;
                            paragraph2 = cell20.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            range.CharacterFormat.FontSize = 10;
                            // The rule is the same for all seven days. A null list prints "-". A
                            // non-null list appends every non-blank entry back to back into one
                            // paragraph. A list that is empty or holds only blank entries leaves
                            // the cell empty.
                            if (item2.SundaySchedule != null)
                            {
                                foreach (GetSundayScheduleData items in item2.SundaySchedule)
                                {
                                    if(!string.IsNullOrWhiteSpace(items.Sunday))
                                        range = paragraph2.AppendText(items.Sunday);
                                }
                            }
                            else
                            {
                                range = paragraph2.AppendText("-");
                            }

                            WTableCell cell21 = row.AddCell();
                            cell21.Width = 70f;
                            paragraph2 = cell21.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            range.CharacterFormat.FontSize = 10;
                            if (item2.MondaySchedule != null)
                            {
                                foreach (GetMondayScheduleData items in item2.MondaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(items.Monday))
                                        range = paragraph2.AppendText(items.Monday);
                                }
                            }
                            else
                            {
                                range = paragraph2.AppendText("-");
                            }

                            WTableCell cell22 = row.AddCell();
                            cell22.Width = 70f;
                            paragraph2 = cell22.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            range.CharacterFormat.FontSize = 10;
                            if (item2.TuesdaySchedule != null)
                            {
                                foreach (GetTuesdayScheduleData items in item2.TuesdaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(items.Tuesday))
                                        range = paragraph2.AppendText(items.Tuesday);
                                }
                            }
                            else
                            {
                                range = paragraph2.AppendText("-");
                            }

                            WTableCell cell23 = row.AddCell();
                            cell23.Width = 70f;
                            paragraph2 = cell23.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            range.CharacterFormat.FontSize = 10;
                            if (item2.WednesdaySchedule != null)
                            {
                                foreach (GetWednesdayScheduleData items in item2.WednesdaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(items.Wednesday))
                                        range = paragraph2.AppendText(items.Wednesday);
                                }
                            }
                            else
                            {
                                range = paragraph2.AppendText("-");
                            }

                            WTableCell cell24 = row.AddCell();
                            cell24.Width = 70f;
                            paragraph2 = cell24.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            range.CharacterFormat.FontSize = 10;
                            if (item2.ThursdaySchedule != null)
                            {
                                foreach (GetThursdayScheduleData items in item2.ThursdaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(items.Thursday))
                                        range = paragraph2.AppendText(items.Thursday);
                                }
                            }
                            else
                            {
                                range = paragraph2.AppendText("-");
                            }

                            WTableCell cell25 = row.AddCell();
                            cell25.Width = 70f;
                            paragraph2 = cell25.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            range.CharacterFormat.FontSize = 10;
                            if (item2.FridaySchedule != null)
                            {
                                foreach (GetFridayScheduleData items in item2.FridaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(items.Friday))
                                        range = paragraph2.AppendText(items.Friday);
                                }
                            }
                            else
                            {
                                range = paragraph2.AppendText("-");
                            }

                            // Saturday is the seventh and last cell. Nothing adds more rows, so
                            // the table always has exactly a header row and one schedule row.
                            WTableCell cell26 = row.AddCell();
                            cell26.Width = 70f;
                            paragraph2 = cell26.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            range.CharacterFormat.FontSize = 10;
                            if (item2.SaturdaySchedule != null)
                            {
                                foreach (GetSaturdayScheduleData items in item2.SaturdaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(items.Saturday))
                                        range = paragraph2.AppendText(items.Saturday);
                                }
                            }
                            else
                            {
                                range = paragraph2.AppendText("-");
                            }

                        }
                        catch (Exception)
                        {
                        }
                        #endregion
                        #endregion 

                        // Total hours is printed as the record supplies it, right-aligned, and
                        // only when non-blank. Nothing here sums the daily entries.
                        if (!string.IsNullOrWhiteSpace(item2.totalHour))
                        {
                            para = section.AddParagraph();
                            para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Right;
                            para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            para.ParagraphFormat.LeftIndent = 7.73f;
                            para.ParagraphFormat.RightIndent = 7.73f;
                            para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            para.ParagraphFormat.LineSpacing = 11;
                            para.ParagraphFormat.BeforeSpacing = 5;
                            para.ParagraphFormat.AfterSpacing = 0;
                            IWTextRange tph = para.AppendText("Total Hours per week: ");
                            tph.CharacterFormat.FontSize = 10;
                            tph.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            tph.CharacterFormat.Bold = true;
                            IWTextRange scheduleDays1 = para.AppendText(item2.totalHour);
                            scheduleDays1.CharacterFormat.FontSize = 10;
                            scheduleDays1.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        }

                        // The change notice and the Information Updates heading are fixed text
                        // printed on every sheet.
                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        para.ParagraphFormat.LeftIndent = 7.73f;
                        para.ParagraphFormat.RightIndent = 7.73f;
                        para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        para.ParagraphFormat.LineSpacing = 11;
                        para.ParagraphFormat.BeforeSpacing = 5;
                        para.ParagraphFormat.AfterSpacing = 0;
                        IWTextRange changeNotice = para.AppendText("Days and hours cannot change without case manager approval. Times may be altered per client's request with 72 hours notice.");
                        changeNotice.CharacterFormat.FontSize = 10;
                        changeNotice.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        para.ParagraphFormat.LeftIndent = 7.73f;
                        para.ParagraphFormat.RightIndent = 7.73f;
                        para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        para.ParagraphFormat.LineSpacing = 11;
                        para.ParagraphFormat.BeforeSpacing = 5;
                        para.ParagraphFormat.AfterSpacing = 0;
                        IWTextRange updatesHeading = para.AppendText("Information Updates and Reviews");
                        updatesHeading.CharacterFormat.FontSize = 10;
                        updatesHeading.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                        // This paragraph is always added. appDate fills it only when it has text,
                        // and unlike admissionDate it is printed as given, without parsing, so it
                        // cannot throw.
                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        para.ParagraphFormat.LeftIndent = 7.73f;
                        para.ParagraphFormat.RightIndent = 7.73f;
                        para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        para.ParagraphFormat.LineSpacing = 11;
                        para.ParagraphFormat.BeforeSpacing = 5;
                        para.ParagraphFormat.AfterSpacing = 0;

                        if (!string.IsNullOrWhiteSpace(item2.appDate))
                        {
                            IWTextRange appdate = para.AppendText(item2.appDate);
                            appdate.CharacterFormat.FontSize = 10;
                            appdate.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        }

                        // A closing paragraph with no spacing before or after. It carries a tab
                        // stop but receives no text.
                        para = section.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        para.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        para.ParagraphFormat.LeftIndent = 7.73f;
                        para.ParagraphFormat.RightIndent = 7.73f;
                        para.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        para.ParagraphFormat.LineSpacing = 11;
                        para.ParagraphFormat.BeforeSpacing = 0;
                        para.ParagraphFormat.AfterSpacing = 0;
                        para.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);


                        //add footer details
                        para = section.AddParagraph();
                        // The body paragraph added just before this stays empty. para then points
                        // at the section footer, and a single footer paragraph collects all agency
                        // addresses.
                        para = section.HeadersFooters.Footer.AddParagraph();
                        para.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        // Each address entry is appended to that same footer paragraph. Null parts
                        // print as empty text, and ContactNo falls back to an empty string, so a
                        // missing phone leaves nothing after the newline character.
                        if (item2.agencyAddress != null)
                        {
                            foreach (GetAgencyAddressData items in item2.agencyAddress)
                            {
                                string contactPhone = "";
                                if (!string.IsNullOrWhiteSpace(items.ContactNo))
                                {
                                    contactPhone = items.ContactNo;
                                }
                                // Parts "N", "A1", "A2", "C", "S", "Z" with phone "P" give "N A1
                                // A2 C, S Z", a newline, then "P", all at 10 points.
                                para.AppendText(items.CompanyName + " " + items.Address + " " + items.AddressLine + " " + items.City + ", " + items.State + " " + items.Zip + "\n" + contactPhone).CharacterFormat.FontSize = 10;
                            }
                        }
                        // Sets centre alignment on whichever paragraph is first in the footer
                        // collection.
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;


                        // Conversion happens only after every part above has been added. The
                        // renderer and the Word document are disposed right after, because only
                        // the PDF is used from here on.
                        DocIORenderer render = new DocIORenderer();
                        PdfDocument pdfDocument = render.ConvertToPDF(doc);
                        render.Dispose();
                        doc.Dispose();
                        // Saving writes into the memory stream and leaves its position at the end.
                        // Resetting the position to zero lets the save service read the whole PDF
                        // from the start.
                        pdfDocument.Save(stream1);
                        stream1.Position = 0;
                        pdfDocument.Close();

                        // The platform's ISave implementation is resolved through
                        // DependencyService at run time and writes the stream under the fixed
                        // name. The await matters: the read-back opens the file by that same name,
                        // and the next record will overwrite it.
                        await DependencyService.Get<ISave>().Save("Client_Refrigerator.pdf", "application/pdf", stream1);
                        #endregion

                        //upload pdf online
                        string pdfName = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Client_Refrigerator.pdf");
                        // The stored name returned by the file store is appended to a fixed base
                        // address to form the link the dashboard receives.
                        string pdfLink = "https://reportfiles.example/media/" + pdfName;
                        // A new poster is created for each record, using the client index given to
                        // the constructor.
                        PostPdfOnDashboard postPdfOnDashboard = new PostPdfOnDashboard(clientIndex);
                        // The display name joins a fixed prefix with Settings.AssessmentDate, so
                        // every record uploaded in one call carries the same display name. The
                        // report id and client-report flag come from the constructor.
                        postPdfOnDashboard.uploadPDFUrl(pdfLink, "Client_Refrigerator_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
                        }
                        catch (Exception recordException)
                        {
                            // The event carries the user's email, the exception message, the stack
                            // trace under the key "Exception " (with a trailing space) and a fixed
                            // class tag. Any query over these events has to match that key
                            // exactly.
                            var recordProperties = new Properties()
                                .Add("User Email", Settings.Email)
                                .Add("Exception Message", recordException.Message)
                                .Add("Exception ", recordException.StackTrace)
                                .Add("Exception Class", "ClientRefrigerator_Report/Print");
                            // Tracked with Settings.Email as the user id and "Exception" as the
                            // event name. Afterwards the loop moves on to the next record.
                            Segment.Analytics.Client.Track(Settings.Email, "Exception", recordProperties);
                        }
                    } 
                }
            }
            catch (Exception exception)
            {
                // Same keys and class tag as the per-record handler, so in Segment a failure that
                // stopped the whole loop looks the same as one that dropped a single record.
                var properties = new Properties()
               .Add("User Email", Settings.Email)
                    .Add("Exception Message", exception.Message)
                    .Add("Exception ", exception.StackTrace)
                    .Add("Exception Class", "ClientRefrigerator_Report/Print");
                Segment.Analytics.Client.Track(Settings.Email, "Exception", properties);
            }

        }
        #endregion
    }
}
