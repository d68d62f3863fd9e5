/*
 * Builds a private-pay service agreement for each record in a list, renders it to PDF, saves it
 * through platform services and sends the stored file's link to a dashboard. The constructor
 * stores the client index, the physical-signature flag and the report identifiers, then starts a
 * cost-share request that fills a private list. PrivateService_Report lays out each record as two
 * identical sections with Syncfusion DocIO: header fields, a seven-day schedule table, billing,
 * authorizations, discharge and licensing text, and signature rows. Lookups by clientIndex into
 * Date_Shifts supply the agency name and request identifiers, so that index must be in range for
 * those arrays.
 */
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment.Model;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Color = Syncfusion.Drawing.Color;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Holds the identifiers for one client's agreement and turns response records into PDF
    /// agreements. The constructor must run first because it fixes clientIndex, flagPhysical,
    /// strReportId and isClientReport, and PrivateService_Report reads all of them. Any of the
    /// shared Date_Shifts lookups throws if clientIndex is outside the array bounds.
    /// PrivateService_Report catches that exception and reports it. GetClientsPayerInfo swallows it
    /// without a trace.
    /// </summary>
    public class PrivatePay_ServiceAgreement
    {
        /// <summary>
        /// Position of this client in the Date_Shifts arrays. It is used for AgencyName in the
        /// authorization and discharge text, and for the client and appointment identifiers in the
        /// cost-share request. It is also passed to PostPdfOnDashboard when uploading.
        /// </summary>
        private readonly int clientIndex;
        /// <summary>
        /// When true, the client and nurse signature images are not downloaded or placed. Only the
        /// typed date and name text is written under each signature line.
        /// </summary>
        private readonly bool flagPhysical;
        /// <summary>
        /// Filled by GetClientsPayerInfo with the list from a cost-share response whose
        /// responseCode is "102". It stays an empty list if the request fails, if the code differs
        /// or if the call has not finished yet.
        /// </summary>
        private List<GetCostShareList> payerInfoList = new List<GetCostShareList>();
        private Models.OtherModels.GetClientsData getClientsData = new Models.OtherModels.GetClientsData();
        /// <summary>
        /// Report identifier handed unchanged to uploadPDFUrl together with isClientReport after
        /// each PDF is saved.
        /// </summary>
        private readonly string strReportId = "";
        /// <summary>
        /// Passed through to uploadPDFUrl as its last argument. Nothing else in this class reads
        /// it.
        /// </summary>
        private readonly bool isClientReport;

        /// <summary>
        /// Stores the arguments and starts the cost-share lookup for the given client. Because
        /// GetClientsPayerInfo is not awaited, the constructor returns as soon as that method
        /// reaches its first await. The payer list may therefore still be empty when
        /// PrivateService_Report starts.
        /// </summary>
        public PrivatePay_ServiceAgreement(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            try
            {
                this.flagPhysical = flagPhysical;
                this.clientIndex = clientIndex;
                this.strReportId = strReportId;
                this.isClientReport = isClientReport;

                // The returned Task is discarded. GetClientsPayerInfo catches its own exceptions,
                // so failures inside it, such as a missing "nurseId" property or a bad index, end
                // there. They never reach this catch block.
                GetClientsPayerInfo(clientIndex);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Creates and uploads one PDF per entry in dataList, with the caller's ssn printed on
        /// every agreement. Each entry goes through the same steps in order: build the Word
        /// document, render it to PDF, save it under a fixed file name, look up the stored file
        /// name, then post a link to the dashboard. The first exception in any entry ends the whole
        /// loop and is reported to Segment. PDFs already uploaded for earlier entries stay in
        /// place.
        /// </summary>
        public async Task PrivateService_Report(List<GetMedicaidServiceList> dataList, string ssn)
        {
            try
            {
                // A null list produces no documents and no error. An empty list also produces
                // nothing, because the loop body never runs.
                if (dataList != null)
                {
                    // Every entry gets its own stream, WordDocument and PDF. Nothing built for one
                    // entry carries over to the next.
                    foreach (var item in dataList)
                    {
                        // Receives the rendered PDF bytes further down. Its position is rewound
                        // before the bytes are handed to the save service.
                        MemoryStream stream = new MemoryStream();
                        WordDocument document = new WordDocument();
                        // Gives the new document one section with an empty paragraph. That section
                        // is used as LastSection on the first pass of the copy loop and is removed
                        // after the loop.
                        document.EnsureMinimal();
                        // "SimpleSmall" is applied by name to every schedule table cell paragraph.
                        // Renaming it here without changing those ApplyStyle calls would leave the
                        // cells without this formatting.
                        IWParagraphStyle style = document.AddParagraphStyle("SimpleSmall");
                        style.CharacterFormat.FontSize = 10f;
                        style.CharacterFormat.FontName = "Segoe UI";
                        style.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        style.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        style.ParagraphFormat.LeftIndent = 0f;
                        style.ParagraphFormat.RightIndent = 0f;
                        // With the Multiple rule, DocIO counts LineSpacing in twelfths of a line.
                        // The 12.96 set below is therefore 1.08 times single spacing.
                        style.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        style.ParagraphFormat.LineSpacing = 12.96f;
                        style.ParagraphFormat.BeforeSpacing = 0f;
                        style.ParagraphFormat.AfterSpacing = 0f;

                        // Runs twice, adding one complete agreement section per pass. The finished
                        // PDF holds two identical copies, each numbered from page 1 because the
                        // numbering restarts in every section.
                        for (int i = 0; i < 2; i++)
                        {
                            // first page margins and size
                            document.LastSection.PageSetup.Margins.All = 15;
                            // On the first pass LastSection is the minimal section from
                            // EnsureMinimal. On the second pass it is the section built by the
                            // first pass, which already has these values.
                            document.LastSection.PageSetup.PageSize = PageSize.A4;

                            // All content for this copy goes into this section. Its footer also
                            // receives the agency address further down.
                            IWSection section = document.AddSection();
                            section.PageSetup.Margins.All = 15;
                            section.PageSetup.PageSize = PageSize.A4;
                            section.PageSetup.PageStartingNumber = 1;
                            // With the first argument true, the page number field goes in the
                            // section's header, aligned right. Together with the restart below,
                            // this makes numbering begin again at 1 for each copy.
                            section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                            PageNumbers pagenumbers = section.PageSetup.PageNumbers;
                            section.PageSetup.RestartPageNumbering = true;
                            IWParagraph paragraph = section.AddParagraph();
                            // One client per copy serves the logo download and both
                            // signature-image downloads in this pass.
                            HttpClient client = new HttpClient();
                            WTableRow row;
                            IWParagraph paragraph1;
                            IWTextRange text1;
                            // The logo is placed only when a URL is present. A failing download or
                            // unreadable image throws to the outer catch and abandons this entry
                            // and all later ones.
                            if (!string.IsNullOrWhiteSpace(item.LogoImage))
                            {
                                // Result waits synchronously for the HTTP response. Only the body
                                // stream read is awaited. A non-success status is not checked, so
                                // an error body would be passed to AppendPicture.
                                var stream2 = await client.GetAsync(item.LogoImage).Result.Content
                                    .ReadAsStreamAsync();
                                IWPicture picture = paragraph.AppendPicture(stream2);
                                picture.HorizontalAlignment = ShapeHorizontalAlignment.Center;
                                // The image is forced to 80 wide by 60 high whatever its own
                                // proportions.
                                picture.Height = 60;
                                picture.Width = 80;
                            }

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                            // Centred title in a paragraph of its own. It is 15pt bold, larger
                            // than any other text in the section.
                            IWTextRange text6 = paragraph.AppendText("Private Pay Service Agreement");
                            text6.CharacterFormat.FontSize = 15f;
                            text6.CharacterFormat.Bold = true;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            // The left indent of 3.4 and right indent of -.85, with exactly 11pt
                            // line height, are the layout repeated by most body paragraphs below.
                            // Changing the look of the field lines means editing each copy.
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            // The 30pt space before separates the field block from the title.
                            // Every later field paragraph uses 2pt.
                            paragraph.ParagraphFormat.BeforeSpacing = 30f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            // A right-aligned tab stop at 300 points. The text in this paragraph
                            // contains no tab character, so the stop does not move anything here.
                            paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right,
                                TabLeader.NoLeader);
                            IWTextRange clientName = paragraph.AppendText("Client Name: ");
                            clientName.CharacterFormat.FontSize = 10f;
                            clientName.CharacterFormat.TextColor = Color.Black;
                            clientName.CharacterFormat.Bold = true;
                            // The name is printed only when FirstName is non-blank, in "Last,
                            // First" form. A record with only a last name shows the bare label. A
                            // null LastName becomes empty, giving ", Given" for a first name of
                            // Given.
                            if (!string.IsNullOrWhiteSpace(item.FirstName))
                            {
                                IWTextRange text7 =
                                    paragraph.AppendText(item.LastName + ", " + item.FirstName);
                                text7.CharacterFormat.FontSize = 10f;
                            }

                            // Each optional field below follows one pattern: a new paragraph with
                            // the shared layout, a bold label, then the value. Both are written
                            // only when the value is non-blank, so missing fields leave no empty
                            // label.
                            if (!string.IsNullOrWhiteSpace(item.dOB))
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange text8 = paragraph.AppendText("DOB: ");
                                text8.CharacterFormat.Bold = true;
                                text8.CharacterFormat.FontSize = 10f;
                                // DateTime.Parse uses the current culture. A string it cannot read
                                // throws FormatException, which ends processing of this and every
                                // later entry through the outer catch. The weekday values computed
                                // next are not printed.
                                var myDate = DateTime.Parse(item.dOB);
                                var dayOfWeek = myDate.DayOfWeek;
                                var dayOfWeekStr = dayOfWeek.ToString();
                                // The "MM-dd-yyyy" pattern gives a two-digit month, a two-digit
                                // day and a four-digit year joined by hyphens. The same pattern is
                                // used for the referral, contact, admission and signature dates.
                                var dateStr = myDate.ToString("MM-dd-yyyy");
                                IWTextRange dob = paragraph.AppendText(dateStr);
                                dob.CharacterFormat.FontSize = 10f;
                            }

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right,
                                TabLeader.NoLeader);
                            IWTextRange clientAddress = paragraph.AppendText("Address: ");
                            clientAddress.CharacterFormat.FontSize = 10f;
                            clientAddress.CharacterFormat.TextColor = Color.Black;
                            clientAddress.CharacterFormat.Bold = true;
                            // Five parts are joined with single spaces. C# turns null parts into
                            // empty strings, so missing parts leave runs of spaces instead of
                            // throwing. For example, with AddressLine null the text starts with a
                            // space.
                            IWTextRange address = paragraph.AppendText(item.AddressLine + " " +
                                                                       item.Address + " " + item.City + " " +
                                                                       item.State + " " + item.PostalCode);
                            address.CharacterFormat.FontSize = 10f;
                            // The label is written whenever the list is non-null, even when it is
                            // empty or every name is blank.
                            if (item.CarePlanType != null)
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange serviceTypeHead = paragraph.AppendText("Service Type: ");
                                serviceTypeHead.CharacterFormat.Bold = true;
                                serviceTypeHead.CharacterFormat.FontSize = 10f;
                                foreach (GetCarePlanTypeData data in item.CarePlanType)
                                {
                                    if (!string.IsNullOrWhiteSpace(data.CarePlanName))
                                    {
                                        // Each name is wrapped in spaces, so two names A and B
                                        // read " A  B " with a double space between them.
                                        IWTextRange text9 = paragraph.AppendText(" " + data.CarePlanName + " ");
                                        text9.CharacterFormat.FontSize = 10f;
                                    }
                                }
                            }

                            if (!string.IsNullOrWhiteSpace(item.HomePhone))
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange serviceTypeHead = paragraph.AppendText("Home Phone: ");
                                serviceTypeHead.CharacterFormat.Bold = true;
                                serviceTypeHead.CharacterFormat.FontSize = 10f;
                                IWTextRange phone = paragraph.AppendText(item.HomePhone);
                                phone.CharacterFormat.FontSize = 10f;
                            }

                            if (!string.IsNullOrWhiteSpace(item.EmailId))
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange emailAddress = paragraph.AppendText("Email Address: ");
                                emailAddress.CharacterFormat.FontSize = 10f;
                                emailAddress.CharacterFormat.TextColor = Color.Black;
                                emailAddress.CharacterFormat.Bold = true;
                                IWTextRange email = paragraph.AppendText(item.EmailId);
                                email.CharacterFormat.FontSize = 10f;
                            }

                            if (!string.IsNullOrWhiteSpace(item.MobileNumber))
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange cellPhone = paragraph.AppendText("Cell Phone: ");
                                cellPhone.CharacterFormat.FontSize = 10f;
                                cellPhone.CharacterFormat.Bold = true;
                                IWTextRange mobileNumber = paragraph.AppendText(item.MobileNumber);
                                mobileNumber.CharacterFormat.FontSize = 10f;
                            }

                            // Unlike DOB, this paragraph adds a right tab stop at 300 points. The
                            // text has no tab, so the line looks the same as the others.
                            if (!string.IsNullOrWhiteSpace(item.referralDate))
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right,
                                    TabLeader.NoLeader);
                                IWTextRange referralDate = paragraph.AppendText("Referral Date: ");
                                referralDate.CharacterFormat.FontSize = 10f;
                                referralDate.CharacterFormat.TextColor = Color.Black;
                                referralDate.CharacterFormat.Bold = true;
                                // Same culture-dependent parse as DOB. An unreadable referral date
                                // aborts this entry and the rest of the list.
                                var myDate = DateTime.Parse(item.referralDate);
                                var dateStr = myDate.ToString("MM-dd-yyyy");
                                IWTextRange refDateString = paragraph.AppendText(dateStr);
                                refDateString.CharacterFormat.FontSize = 10f;
                                refDateString.CharacterFormat.TextColor = Color.Black;
                            }

                            // Contact date follows the same parse-and-format path. Its label is
                            // printed only when the raw string is non-blank.
                            if (!string.IsNullOrWhiteSpace(item.contactDate))
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange contactDate = paragraph.AppendText("Contact Date: ");
                                contactDate.CharacterFormat.FontSize = 10f;
                                contactDate.CharacterFormat.TextColor = Color.Black;
                                contactDate.CharacterFormat.Bold = true;
                                var myDate = DateTime.Parse(item.contactDate);
                                var dateStr = myDate.ToString("MM-dd-yyyy");
                                IWTextRange conDateString = paragraph.AppendText(dateStr);
                                conDateString.CharacterFormat.FontSize = 10f;
                                conDateString.CharacterFormat.TextColor = Color.Black;
                            }

                            // The label's bold flag is set after the date is parsed. If parsing
                            // throws, the entry is abandoned anyway, so that order changes nothing
                            // on the page.
                            if (!string.IsNullOrWhiteSpace(item.admissionDate))
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange admissionDate = paragraph.AppendText("Admission Date: ");
                                admissionDate.CharacterFormat.FontSize = 10f;
                                admissionDate.CharacterFormat.TextColor = Color.Black;
                                var myDate = DateTime.Parse(item.admissionDate);
                                var dateStr = myDate.ToString("MM-dd-yyyy");
                                admissionDate.CharacterFormat.Bold = true;
                                IWTextRange admissionDateString = paragraph.AppendText(dateStr);
                                admissionDateString.CharacterFormat.FontSize = 10f;
                                admissionDateString.CharacterFormat.TextColor = Color.Black;
                            }

                            // Shown whenever the list object exists. Each entry with a non-blank
                            // LastName adds "Last, First" directly after the previous one, with no
                            // separator, so two sources run together in the text.
                            if (item.referralSourse != null)
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right,
                                    TabLeader.NoLeader);
                                IWTextRange referralSource = paragraph.AppendText("Referral Source: ");
                                referralSource.CharacterFormat.FontSize = 10f;
                                referralSource.CharacterFormat.TextColor = Color.Black;
                                referralSource.CharacterFormat.Bold = true;
                                foreach (GetReferralSourseData data in item.referralSourse)
                                {
                                    if (!string.IsNullOrWhiteSpace(data.LastName))
                                    {
                                        // A null FirstName produces a trailing comma and space,
                                        // for example "Jones, " from a last name of Jones.
                                        IWTextRange text9 =
                                            paragraph.AppendText(data.LastName + ", " + data.FirstName);
                                        text9.CharacterFormat.FontSize = 10f;
                                        text9.CharacterFormat.TextColor = Color.Black;
                                    }
                                }
                            }

                            // StartOfCase is printed exactly as received, without the date parsing
                            // and reformatting used for the other dates.
                            if (!string.IsNullOrWhiteSpace(item.StartOfCase))
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange beginDate = paragraph.AppendText("Start of Care Date: ");
                                beginDate.CharacterFormat.FontSize = 10f;
                                beginDate.CharacterFormat.TextColor = Color.Black;
                                beginDate.CharacterFormat.Bold = true;
                                IWTextRange beginDateStr = paragraph.AppendText(item.StartOfCase);
                                beginDateStr.CharacterFormat.FontSize = 10f;
                                beginDateStr.CharacterFormat.TextColor = Color.Black;
                            }

                            // This heading is always printed. The requested-service text under it
                            // appears only when present, so a blank value leaves the heading with
                            // nothing beneath it.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            IWTextRange requestExpatiation =
                                paragraph.AppendText("Requested services in client's/responsible party's own words:");
                            requestExpatiation.CharacterFormat.FontSize = 10f;
                            requestExpatiation.CharacterFormat.TextColor = Color.Black;
                            requestExpatiation.CharacterFormat.Bold = true;
                            // This paragraph switches to Multiple line spacing so long free text
                            // wraps at about 11/12 of a line. The 10pt space before sets it apart
                            // from its heading.
                            if (!string.IsNullOrWhiteSpace(item.requestedService))
                            {
                                paragraph = section.AddParagraph();

                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 10f;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;
                                IWTextRange serviceType = paragraph.AppendText(item.requestedService);
                                serviceType.CharacterFormat.FontSize = 10f;
                                serviceType.CharacterFormat.TextColor = Color.Black;
                            }

                            // Notes get their own paragraph with exact 11pt lines. Multi-line
                            // notes are therefore spaced tighter than the requested-service text
                            // above.
                            if (!string.IsNullOrWhiteSpace(item.serviceNotes))
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange serviceNotes = paragraph.AppendText(item.serviceNotes);
                                serviceNotes.CharacterFormat.FontSize = 10f;
                                serviceNotes.CharacterFormat.TextColor = Color.Black;
                            }

                            // Every Services value is collected, null or not. string.Join turns
                            // null entries into empty pieces, so ["Bathing", null] prints
                            // "Bathing, ". Two entries "Bathing" and "Meals" print "Bathing,
                            // Meals".
                            if (item.serviceProviderList != null)
                            {
                                paragraph = section.AddParagraph();

                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;
                                IWTextRange service = paragraph.AppendText("Services: ");
                                service.CharacterFormat.FontSize = 10f;
                                service.CharacterFormat.Bold = true;
                                service.CharacterFormat.TextColor = Color.Black;
                                List<string> serviceList = new List<string>();

                                foreach (GetServiceProviders data in item.serviceProviderList)
                                {
                                    serviceList.Add(data.Services);
                                }

                                // An empty provider list leaves only the "Services: " label. Blank
                                // strings still count toward Count and print as empty pieces.
                                if (serviceList.Count > 0)
                                {
                                    IWTextRange serviceString = paragraph.AppendText(string.Join(", ",serviceList));
                                    serviceString.CharacterFormat.FontSize = 10f;
                                    serviceString.CharacterFormat.TextColor = Color.Black;
                                }
                            }

                            // The SSN line is always written, using the ssn argument rather than a
                            // field of the entry. The same value therefore appears on every
                            // entry's agreement.
                            paragraph = section.AddParagraph();

                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            IWTextRange ssn1 = paragraph.AppendText("SSN: ");
                            ssn1.CharacterFormat.FontSize = 10f;
                            ssn1.CharacterFormat.TextColor = Color.Black;
                            ssn1.CharacterFormat.Bold = true;
                            // A null, empty or whitespace-only ssn prints "N/A" instead.
                            if (!string.IsNullOrWhiteSpace(ssn))
                            {
                                IWTextRange serviceNotes = paragraph.AppendText(ssn);
                                serviceNotes.CharacterFormat.FontSize = 10f;
                                serviceNotes.CharacterFormat.TextColor = Color.Black;
                            }
                            else
                            {
                                IWTextRange serviceNotes = paragraph.AppendText("N/A");
                                serviceNotes.CharacterFormat.FontSize = 10f;
                                serviceNotes.CharacterFormat.TextColor = Color.Black;
                            }

                            // Heading for the schedule table. It is centred with 5pt space above
                            // and below.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 5f;
                            IWTextRange snapshot = paragraph.AppendText("Schedule and Units");

                            snapshot.CharacterFormat.FontSize = 10f;
                            snapshot.CharacterFormat.TextColor = Color.Black;
                            snapshot.CharacterFormat.Bold = true;

                            // The table is indented 3.968 points. It gets three rows: a title row,
                            // the weekday names and one row of schedule text.
                            IWTable table = section.AddTable();
                            table.TableFormat.LeftIndent = 3.968f;

                            // The first row carries a single cell that spans the table's width.
                            // IsHeader makes Word repeat it at the top of each page the table
                            // crosses.
                            row = table.AddRow();
                            row.IsHeader = true;
                            row.RowFormat.BackColor = Color.White;
                            row.HeightType = TableRowHeightType.AtLeast;
                            row.RowFormat.Paddings.Top = 4.535f;
                            row.RowFormat.Paddings.Left = 4.535f;
                            row.RowFormat.Paddings.Right = 4.535f;
                            row.RowFormat.Paddings.Bottom = 4.535f;
                            // 1st Cell-Header

                            WTableCell cell = row.AddCell();
                             // 490 matches the seven day cells of 70 below, 7 × 70 = 490. Changing
                             // either width means changing the other to keep the table edges
                             // aligned.
                             cell.Width = 490f;
                            paragraph1 = cell.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            text1 = paragraph1.AppendText("Schedule Snapshot ");
                            text1.CharacterFormat.Bold = true;
                            text1.CharacterFormat.FontSize = 10f;

                            // The false arguments stop DocIO from copying the previous row's
                            // format or its cells. The row starts empty so exactly seven cells can
                            // be added.
                            row = table.AddRow(false, false);
                            row.RowFormat.BackColor = Color.White;
                            row.HeightType = TableRowHeightType.AtLeast;
                            row.RowFormat.Paddings.Top = 4.535f;
                            row.RowFormat.Paddings.Left = 4.535f;
                            row.RowFormat.Paddings.Right = 4.535f;
                            row.RowFormat.Paddings.Bottom = 4.535f;

                            // 1st Cell-Header
                            WTableCell cell1 = row.AddCell();
                            cell1.Width = 70f;
                            paragraph1 = cell1.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            // The seven day columns run Sunday to Saturday. The schedule row below
                            // must add its cells in that same order to stay under the right
                            // labels.
                            text1 = paragraph1.AppendText("Sun");
                            text1.CharacterFormat.Bold = true;
                            text1.CharacterFormat.FontSize = 10f;

                            WTableCell cell2 = row.AddCell();
                            cell2.Width = 70f;
                            paragraph1 = cell2.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            text1 = paragraph1.AppendText("Mon");
                            text1.CharacterFormat.Bold = true;
                            text1.CharacterFormat.FontSize = 10f;

                            WTableCell cell3 = row.AddCell();
                            cell3.Width = 70f;
                            paragraph1 = cell3.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            text1 = paragraph1.AppendText("Tues");
                            text1.CharacterFormat.Bold = true;
                            text1.CharacterFormat.FontSize = 10f;

                            WTableCell cell4 = row.AddCell();
                            cell4.Width = 70f;
                            paragraph1 = cell4.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            text1 = paragraph1.AppendText("Wed");
                            text1.CharacterFormat.Bold = true;
                            text1.CharacterFormat.FontSize = 10f;

                            WTableCell cell5 = row.AddCell();
                            cell5.Width = 70f;
                            paragraph1 = cell5.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            text1 = paragraph1.AppendText("Thur");
                            text1.CharacterFormat.Bold = true;
                            text1.CharacterFormat.FontSize = 10f;

                            WTableCell cell6 = row.AddCell();
                            cell6.Width = 70f;
                            paragraph1 = cell6.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            text1 = paragraph1.AppendText("Fri");
                            text1.CharacterFormat.Bold = true;
                            text1.CharacterFormat.FontSize = 10f;

                            WTableCell cell7 = row.AddCell();
                            cell7.Width = 70f;
                            paragraph1 = cell7.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            text1 = paragraph1.AppendText("Sat");
                            text1.CharacterFormat.Bold = true;
                            text1.CharacterFormat.FontSize = 10f;

                            row = table.AddRow(false, false);
                            row.RowFormat.BackColor = Color.White;
                            row.HeightType = TableRowHeightType.AtLeast;
                            row.RowFormat.Paddings.Top = 4.535f;
                            row.RowFormat.Paddings.Left = 4.535f;
                            row.RowFormat.Paddings.Right = 4.535f;
                            row.RowFormat.Paddings.Bottom = 4.535f;

                            // One cell per weekday, in the header order. Each cell paragraph gets
                            // the "SimpleSmall" style, so the schedule text is 10pt Segoe UI and
                            // centred.
                            WTableCell cell11 = row.AddCell();
                            cell11.Width = 70f;
                            paragraph1 = cell11.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            // text1 still points at the range appended last, a weekday label or an
                            // earlier schedule entry. This line re-sets that range to 10pt, and
                            // the new cell's text size comes from the style instead.
                            text1.CharacterFormat.FontSize = 10f;
                            // Every non-blank Sunday value is appended to the same paragraph with
                            // no separator. Two slots therefore appear as one run of text. A null
                            // or empty list leaves the cell blank. The other six days below repeat
                            // this pattern with their own lists.
                            if (item.SundaySchedule != null)
                            {
                                foreach (GetSundayScheduleData data in item.SundaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(data.Sunday))
                                    {
                                        text1 = paragraph1.AppendText(data.Sunday);
                                    }
                                }
                            }

                            WTableCell cell21 = row.AddCell();
                            cell21.Width = 70f;
                            paragraph1 = cell21.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            text1.CharacterFormat.FontSize = 10f;
                            if (item.MondaySchedule != null)
                            {
                                foreach (GetMondayScheduleData data in item.MondaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(data.Monday))
                                    {
                                        text1 = paragraph1.AppendText(data.Monday);
                                    }
                                }
                            }

                            WTableCell cell31 = row.AddCell();
                            cell31.Width = 70f;
                            paragraph1 = cell31.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            text1.CharacterFormat.FontSize = 10f;
                            if (item.TuesdaySchedule != null)
                            {
                                foreach (GetTuesdayScheduleData data in item.TuesdaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(data.Tuesday))
                                    {
                                        text1 = paragraph1.AppendText(data.Tuesday);
                                    }
                                }
                            }

                            WTableCell cell41 = row.AddCell();
                            cell41.Width = 70f;
                            paragraph1 = cell41.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            text1.CharacterFormat.FontSize = 10f;
                            if (item.WednesdaySchedule != null)
                            {
                                foreach (GetWednesdayScheduleData data in item.WednesdaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(data.Wednesday))
                                    {
                                        text1 = paragraph1.AppendText(data.Wednesday);
                                    }
                                }
                            }

                            WTableCell cell51 = row.AddCell();
                            cell51.Width = 70f;
                            paragraph1 = cell51.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            text1.CharacterFormat.FontSize = 10f;
                            if (item.ThursdaySchedule != null)
                            {
                                foreach (GetThursdayScheduleData data in item.ThursdaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(data.Thursday))
                                    {
                                        text1 = paragraph1.AppendText(data.Thursday);
                                    }
                                }
                            }

                            WTableCell cell61 = row.AddCell();
                            cell61.Width = 70f;
                            paragraph1 = cell61.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            text1.CharacterFormat.FontSize = 10f;
                            if (item.FridaySchedule != null)
                            {
                                foreach (GetFridayScheduleData data in item.FridaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(data.Friday))
                                    {
                                        text1 = paragraph1.AppendText(data.Friday);
                                    }
                                }
                            }

                            WTableCell cell71 = row.AddCell();
                            cell71.Width = 70f;
                            paragraph1 = cell71.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            text1.CharacterFormat.FontSize = 10f;
                            if (item.SaturdaySchedule != null)
                            {
                                foreach (GetSaturdayScheduleData data in item.SaturdaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(data.Saturday))
                                    {
                                        text1 = paragraph1.AppendText(data.Saturday);
                                    }
                                }
                            }

                            // Duration and Times always print the fixed words "See Schedule
                            // Snapshot", pointing the reader to the table. These two paragraphs
                            // use the wider 7.73 indents.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            IWTextRange duration = paragraph.AppendText("Duration: ");
                            duration.CharacterFormat.FontSize = 10f;
                            duration.CharacterFormat.TextColor = Color.Black;
                            duration.CharacterFormat.Bold = true;
                            IWTextRange durationSnap = paragraph.AppendText("See Schedule Snapshot");
                            durationSnap.CharacterFormat.FontSize = 10f;
                            durationSnap.CharacterFormat.TextColor = Color.Black;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            IWTextRange timeS = paragraph.AppendText("Times: ");
                            timeS.CharacterFormat.FontSize = 10f;
                            timeS.CharacterFormat.TextColor = Color.Black;
                            timeS.CharacterFormat.Bold = true;
                            IWTextRange times = paragraph.AppendText("See Schedule Snapshot");
                            times.CharacterFormat.FontSize = 10f;
                            times.CharacterFormat.TextColor = Color.Black;

                            // Weekly hours and units are printed as received strings. Nothing here
                            // computes them from the schedule.
                            if (!string.IsNullOrWhiteSpace(item.totalHour))
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange totalHourPerWeek = paragraph.AppendText("Total Hours per Week: ");
                                totalHourPerWeek.CharacterFormat.FontSize = 10f;
                                totalHourPerWeek.CharacterFormat.TextColor = Color.Black;
                                totalHourPerWeek.CharacterFormat.Bold = true;
                                IWTextRange totalHourString = paragraph.AppendText(item.totalHour);
                                totalHourString.CharacterFormat.FontSize = 10f;
                                totalHourString.CharacterFormat.TextColor = Color.Black;
                            }

                            if (!string.IsNullOrWhiteSpace(item.totalUnitsPerWeek))
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange totalUnits = paragraph.AppendText("Total Units per Week: ");
                                totalUnits.CharacterFormat.FontSize = 10f;
                                totalUnits.CharacterFormat.TextColor = Color.Black;
                                totalUnits.CharacterFormat.Bold = true;
                                IWTextRange totalUnitString = paragraph.AppendText(item.totalUnitsPerWeek);
                                totalUnitString.CharacterFormat.FontSize = 10f;
                                totalUnitString.CharacterFormat.TextColor = Color.Black;
                            }

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // Section headings from here on use 13pt bold, centred, separating the
                            // billing, authorization, discharge, licensing and acknowledgement
                            // parts.
                            IWTextRange billCharge = paragraph.AppendText("Billing and Charges");
                            billCharge.CharacterFormat.FontSize = 13f;
                            billCharge.CharacterFormat.TextColor = Color.Black;
                            billCharge.CharacterFormat.Bold = true;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;

                            paragraph.ParagraphFormat.BeforeSpacing = 10;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            IWTextRange billingMechanism = paragraph.AppendText("Billing Mechanism: ");
                            billingMechanism.CharacterFormat.FontSize = 10f;
                            billingMechanism.CharacterFormat.TextColor = Color.Black;
                            billingMechanism.CharacterFormat.Bold = true;
                            // The billing mechanism is fixed text, whatever values the entry
                            // holds.
                            IWTextRange mechanism = paragraph.AppendText("Private Pay");
                            mechanism.CharacterFormat.FontSize = 10f;
                            mechanism.CharacterFormat.TextColor = Color.Black;
                            if (!string.IsNullOrWhiteSpace(item.billingFrequency))
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange billingFrequency = paragraph.AppendText("Billing Frequency: ");
                                billingFrequency.CharacterFormat.FontSize = 10f;
                                billingFrequency.CharacterFormat.TextColor = Color.Black;
                                billingFrequency.CharacterFormat.Bold = true;
                                IWTextRange frequency = paragraph.AppendText(item.billingFrequency);
                                frequency.CharacterFormat.FontSize = 10f;
                                frequency.CharacterFormat.TextColor = Color.Black;
                            }

                            // PayerSource comes from the entry itself. The payerInfoList filled by
                            // the constructor is not used in this output.
                            if (!string.IsNullOrWhiteSpace(item.PayerSource))
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;

                                IWTextRange payerSource = paragraph.AppendText("Payer Source: ");
                                payerSource.CharacterFormat.FontSize = 10f;
                                payerSource.CharacterFormat.TextColor = Color.Black;
                                payerSource.CharacterFormat.Bold = true;
                                IWTextRange source = paragraph.AppendText(item.PayerSource);
                                source.CharacterFormat.FontSize = 10f;
                                source.CharacterFormat.TextColor = Color.Black;
                            }

                            // This paragraph receives no text. It stays in the section as a blank
                            // line with 5pt spacing before the call-type block.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;

                            // A non-null list always adds this paragraph, even if every entry is
                            // blank. Each entry appends its code, then a tab, its rate and a
                            // newline. A code "PSS" with rate "25.00" becomes "PSS\t25.00\n". An
                            // entry without a rate runs straight into the next code.
                            if (item.callType != null)
                            {
                                paragraph = section.AddParagraph();

                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 5f;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;

                                foreach (GetCallTypeData data in item.callType)
                                {
                                    if (!string.IsNullOrWhiteSpace(data.CallTypeCode))
                                    {
                                        IWTextRange callType = paragraph.AppendText(data.CallTypeCode);
                                        callType.CharacterFormat.FontSize = 10f;
                                        callType.CharacterFormat.TextColor = Color.Black;
                                    }

                                    if (!string.IsNullOrWhiteSpace(data.DefaultRates))
                                    {
                                        IWTextRange rates = paragraph.AppendText("\t" + data.DefaultRates + "\n");
                                        rates.CharacterFormat.FontSize = 10f;
                                        rates.CharacterFormat.TextColor = Color.Black;
                                    }
                                }
                            }

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;

                            // The label already contains the dollar sign. The value after it is
                            // printed as given, or "0.0" when ClientResponsibility is null or
                            // blank.
                            IWTextRange costShare = paragraph.AppendText("Cost Share:  $ ");
                            costShare.CharacterFormat.FontSize = 10f;
                            costShare.CharacterFormat.TextColor = Color.Black;
                            costShare.CharacterFormat.Bold = true;
                            if (!string.IsNullOrWhiteSpace(item.ClientResponsibility))
                            {
                                IWTextRange costShare1 = paragraph.AppendText(item.ClientResponsibility);
                                costShare1.CharacterFormat.FontSize = 10f;
                                costShare1.CharacterFormat.TextColor = Color.Black;
                            }
                            else
                            {
                                IWTextRange costShare1 = paragraph.AppendText("0.0");
                                costShare1.CharacterFormat.FontSize = 10f;
                                costShare1.CharacterFormat.TextColor = Color.Black;
                            }

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // Both authorization paragraphs below start with the client's answer
                            // in bold, followed by a sentence that names the agency from
                            // Date_Shifts.AgencyName[clientIndex].
                            IWTextRange authorization = paragraph.AppendText("Authorizations");
                            authorization.CharacterFormat.FontSize = 13f;
                            authorization.CharacterFormat.TextColor = Color.Black;
                            authorization.CharacterFormat.Bold = true;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // yesNo is "do not" only when the answer is exactly "No". Any other
                            // answer, or none, leaves it empty.
                            var yesNo = "";
                            if (!string.IsNullOrWhiteSpace(item.DoesClientAllowAideAccessToFunds))
                            {
                                IWTextRange authorizeFunds1 = paragraph.AppendText(item.DoesClientAllowAideAccessToFunds);
                                authorizeFunds1.CharacterFormat.FontSize = 10f;
                                authorizeFunds1.CharacterFormat.TextColor = Color.Black;
                                authorizeFunds1.CharacterFormat.Bold = true;
                                // string.Equals here is ordinal and case-sensitive, so "no" or
                                // "NO" keeps the affirmative wording.
                                if (item.DoesClientAllowAideAccessToFunds.Equals("No"))
                                {
                                    yesNo = "do not";
                                }
                            }

                            IWTextRange authorizeFund = paragraph.AppendText(" I " + yesNo + " authorize " +
                                                                           Date_Shifts.AgencyName[clientIndex] +
                                                                  "  staff to assist me with the use of my funds for bill paying and other activites such as shopping, entertainment, etc. I understand that if I send staff to the store, I must provide them with enough funds to purchase items requested. Staff will not use their own money and be paid back upon return.");
                            authorizeFund.CharacterFormat.FontSize = 10f;
                            authorizeFund.CharacterFormat.TextColor = Color.Black;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // Vehicle access follows the same rule as funds: an exact "No" inserts
                            // "do not". A blank answer prints no bold prefix and the affirmative
                            // sentence.
                            var yesNo1 = "";
                            if (!string.IsNullOrWhiteSpace(item.DoesClientAllowAideAccessToClientVehicle))
                            {
                                IWTextRange authorizeVehicle1 =
                                    paragraph.AppendText(item.DoesClientAllowAideAccessToClientVehicle);
                                authorizeVehicle1.CharacterFormat.FontSize = 10f;
                                authorizeVehicle1.CharacterFormat.TextColor = Color.Black;
                                authorizeVehicle1.CharacterFormat.Bold = true;
                                if (item.DoesClientAllowAideAccessToClientVehicle.Equals("No"))
                                {
                                    yesNo1 = "do not";
                                }

                            }

                            // The agency name is inserted twice, once as the authorized party and
                            // once as the recipient of the insurance copy.
                            IWTextRange authorizeVehicle = paragraph.AppendText(" I " + yesNo1 + " authorize " +
                                                                                Date_Shifts.AgencyName[clientIndex] +
                                                                " staff access to my personal vehicle for my errands and appointments. I agree to maintain proper insurance and will furnish a copy to " +
                                                                Date_Shifts.AgencyName[clientIndex] +
                                                                ". If I do not have a vehicle, I agree to abide by the rules set forth in the Transportation Policy to which I will sign.");
                            authorizeVehicle.CharacterFormat.FontSize = 10f;
                            authorizeVehicle.CharacterFormat.TextColor = Color.Black;
                            // Adds an empty body paragraph. The variable is then pointed at the
                            // footer, so the body gap stays empty.
                            paragraph = section.AddParagraph();
                            // The footer belongs to this section, so each of the two copies gets
                            // its own footer with the same content.
                            paragraph = section.HeadersFooters.Footer.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                            if (item.agencyAddress != null)
                            {
                                foreach (GetAgencyAddressData data in item.agencyAddress)
                                {
                                    // Each agency address entry adds company, street parts, city,
                                    // state and zip, then a newline and the contact number.
                                    // Several entries are appended one after another in the same
                                    // centred footer paragraph.
                                    IWTextRange footer = paragraph.AppendText(data.CompanyName + " " + data.Address + " "
                                        + data.AddressLine + " " + data.City + ", " + data.State + " " + data.Zip + "\n" + data.ContactNo);
                                    footer.CharacterFormat.FontSize = 10f;
                                }
                            }


                            // Back in the body: the Discharge heading follows the vehicle
                            // authorization paragraph and the empty paragraph added before the
                            // footer.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            IWTextRange dis = paragraph.AppendText("Discharge");
                            dis.CharacterFormat.FontSize = 13f;
                            dis.CharacterFormat.TextColor = Color.Black;
                            dis.CharacterFormat.Bold = true;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // Fixed discharge terms with the agency name inserted twice. The text
                            // has no space after "discharge date." before the next sentence, and
                            // none after the comma before "client".
                            IWTextRange discharge = paragraph.AppendText("Client will be discharged to community when services are no longer needed, per client's/responsible party's request, case manager order, "
                                + Date_Shifts.AgencyName[clientIndex] + " request for rebroker or when Personal Support Services are no longer appropriate. In case of discharge by " + Date_Shifts.AgencyName[clientIndex] + ",client will receive a written Discharge Notice 30 days prior to discharge date.Client has the right to cancel this Service Agreement at any time.");
                            discharge.CharacterFormat.FontSize = 10f;
                            discharge.CharacterFormat.TextColor = Color.Black;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // Licensing heading and fixed complaint text. Nothing here depends on
                            // the entry.
                            IWTextRange lic = paragraph.AppendText("License Verification");
                            lic.CharacterFormat.FontSize = 13f;
                            lic.CharacterFormat.TextColor = Color.Black;
                            lic.CharacterFormat.Bold = true;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            IWTextRange license = paragraph.AppendText("Clients can call for information or questions about the provider concerning any violation of licensing requirements that was not resolved to the client's satisfaction by notifying the provider. Client's can place their complaints with the DCH HFRD without fear of retribution.");
                            license.CharacterFormat.FontSize = 10f;
                            license.CharacterFormat.TextColor = Color.Black;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // Fixed regulator contact text. The embedded newline splits the
                            // division name from its contact details.
                            IWTextRange ga = paragraph.AppendText(
                                "Ga Department of Community Health - Healthcare Facility Regulation Division - Healthcare Section \n2 Peachtree Street NW Suite 31 Atlanta, Ga 30303 Phone: 404-657-5850 Fax:404-657-8934");
                            ga.CharacterFormat.FontSize = 10f;
                            ga.CharacterFormat.TextColor = Color.Black;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // Same agency fields as the footer, but the zip and contact number are
                            // joined with nothing between them. The line therefore reads as one
                            // run of characters.
                            IWTextRange provider = paragraph.AppendText("Provider Contact: ");
                            provider.CharacterFormat.FontSize = 10f;
                            provider.CharacterFormat.TextColor = Color.Black;
                            provider.CharacterFormat.Bold = true;
                            if (item.agencyAddress != null)
                            {
                                foreach (GetAgencyAddressData data in item.agencyAddress)
                                {
                                    IWTextRange adminstrator = paragraph.AppendText(data.CompanyName + " " + data.Address + " "
                                        + data.AddressLine + " " + data.City + ", " + data.State + " " + data.Zip + data.ContactNo);

                                    adminstrator.CharacterFormat.FontSize = 10f;
                                }
                            }


                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // Acknowledgement heading and fixed consent wording that the signature
                            // rows below refer to.
                            IWTextRange ack = paragraph.AppendText("Acknowledgement");
                            ack.CharacterFormat.FontSize = 13f;
                            ack.CharacterFormat.TextColor = Color.Black;
                            ack.CharacterFormat.Bold = true;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            IWTextRange ackFooter = paragraph.AppendText("By signing below, I acknowledge that I have read, understood and agree to abide by the policies set forth in this Service Agreement. I also acknowledge that I have received instruction, educational materials, copies of consent forms and verbalized understanding of the Client's Rights and Responsibilities.");
                            ackFooter.CharacterFormat.FontSize = 10f;
                            ackFooter.CharacterFormat.TextColor = Color.Black;

                            // Gets only spacing settings and no text. With SpaceBeforeAuto and
                            // SpaceAfterAuto on, Word may choose the spacing itself rather than
                            // use the 10pt given.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 5.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 12.96f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            paragraph.ParagraphFormat.SpaceBeforeAuto = true;
                            paragraph.ParagraphFormat.SpaceAfterAuto = true;
                            // Exceptions in the client signature block are swallowed here, such as
                            // a failed image download or an unreadable signDate. The rest of the
                            // agreement is still produced, with whatever was already appended to
                            // this paragraph.
                            try
                            {
                                paragraph = section.AddParagraph();


                                // Every signature entry writes into the same paragraph. Several
                                // entries put several images and date-name runs on one line.
                                if (item.signature != null)
                                {
                                    foreach (GetSignatureListData signList in item.signature)
                                    {
                                        // The client image is placed only when a URL exists and
                                        // flagPhysical is false. A true flag leaves room for
                                        // signing on paper.
                                        if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL)&& !flagPhysical)
                                        {
                                            // The 25pt space before is set only when an image is
                                            // placed. Without an image the paragraph keeps the
                                            // default spacing.
                                            paragraph.ParagraphFormat.BeforeSpacing = 25;
                                            var stream1 = await client
                                                .GetAsync(signList.ClientSignatureURL)
                                                .Result.Content.ReadAsStreamAsync();
                                            IWPicture picture = paragraph.AppendPicture(stream1);
                                            picture.Height = 50;
                                            picture.Width = 70;
                                        }

                                        // The date is reformatted as MM-dd-yyyy. An entry without
                                        // signDate writes no date or name, even when an image was
                                        // placed.
                                        if (!string.IsNullOrWhiteSpace(signList.signDate))
                                        {
                                            var myDate = DateTime.Parse(signList.signDate);
                                            var dayOfWeek = myDate.DayOfWeek;
                                            var dayOfWeekStr = dayOfWeek.ToString();
                                            var dateStr = myDate.ToString("MM-dd-yyyy");

                                            paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right,
                                                TabLeader.NoLeader);
                                            // The leading tab moves the date to the right-aligned
                                            // stop at 300. The two further tabs and the spaces
                                            // push the client name into the "Client Name" column
                                            // of the caption printed below.
                                            paragraph
                                                .AppendText("\t" + dateStr + "\t\t                " +
                                                            item.LastName + ", " + item.FirstName)
                                                .CharacterFormat.FontSize = 10f;
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                            }


                            // The caption sits under the signature line. Its tab layout matches
                            // the text above, so "Date Signed" and "Client Name" line up with the
                            // date and name.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 25;
                            paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right,
                                TabLeader.NoLeader);
                            IWTextRange clientSign = paragraph.AppendText(
                                    "Client/Representative Signature \tDate Signed \t\t                Client Name");
                                clientSign.CharacterFormat.FontSize = 10f;
                                clientSign.CharacterFormat.Bold = true;


                            // Filled from the signature entries in the next block and used in the
                            // nurse caption. It stays empty when the signature list is null, empty
                            // or fails before the first entry.
                            string designation= "";
                            // Same swallow-and-continue rule as the client block. A failure here
                            // leaves the nurse line partly filled and still prints the caption.
                            try
                            {
                                paragraph = section.AddParagraph();

                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 5.4f;
                                paragraph.ParagraphFormat.RightIndent = -.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                                paragraph.ParagraphFormat.LineSpacing = 12.96f;
                                paragraph.ParagraphFormat.BeforeSpacing = 10f;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;
                                if (item.signature != null)
                                {
                                    foreach (GetSignatureListData signList in item.signature)
                                    {
                                        // Taken from every entry in turn, so the caption uses the
                                        // designation of the last entry reached.
                                        designation = signList.designation;
                                        if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL)&& !flagPhysical)
                                        {
                                            var stream1 = await client.GetAsync(signList.NurseSignatureURL)
                                                .Result.Content.ReadAsStreamAsync();
                                            IWPicture picture = paragraph.AppendPicture(stream1);
                                            picture.Height = 50;
                                            picture.Width = 70;
                                        }

                                        // The date comes from signDate but the check is on
                                        // nurseName. A non-blank name with a null or unreadable
                                        // signDate throws. The inner catch then skips this and any
                                        // later entries.
                                        if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                        {
                                            var myDate = DateTime.Parse(signList.signDate);
                                            var dayOfWeek = myDate.DayOfWeek;
                                            var dayOfWeekStr = dayOfWeek.ToString();
                                            var dateStr = myDate.ToString("MM-dd-yyyy");

                                            paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right,
                                                TabLeader.NoLeader);
                                            paragraph
                                                .AppendText("\t" + dateStr + "\t\t                " +
                                                            signList.nurseName).CharacterFormat.FontSize = 10f;
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                            }

                            // The nurse caption uses the same tab stop as the lines above so its
                            // columns fall under the date and name.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 12.96f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            // The small negative first-line indent pulls the first line slightly
                            // left of the 3.4 indent.
                            paragraph.ParagraphFormat.FirstLineIndent = -.566f;
                            paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right,
                                TabLeader.NoLeader);
                            // designation appears twice: as the signature label and as the name
                            // column heading. A designation of "RN" gives "RN Signature\tDate
                            // Signed \t\t RN". An empty designation starts the line with "
                            // Signature".
                            IWTextRange organSign = paragraph.AppendText(designation+
                                    " Signature\tDate Signed \t\t                " + designation);
                                organSign.CharacterFormat.FontSize = 10f;
                                organSign.CharacterFormat.Bold = true;

                        }

                        // Removes the section created by EnsureMinimal. Without this the PDF would
                        // open with an extra empty page before the two copies.
                        document.Sections.Remove(document.Sections[0]);

                        //Create instance for DocIORenderer
                        DocIORenderer renderer = new DocIORenderer();
                        //Convert Word document into PDF
                        PdfDocument pdfDocument = renderer.ConvertToPDF(document);

                        //Release the resources used by renderer and destroy the renderer
                        renderer.Dispose();
                        //Dispose the document
                        document.Dispose();
                        // The renderer and the Word document are disposed before this line. The
                        // PDF is written from the separate PdfDocument that ConvertToPDF returned.
                        pdfDocument.Save(stream);
                        // Rewinds the stream so the save service reads the PDF from its first byte
                        // instead of from the end left by Save.
                        stream.Position = 0;
                        pdfDocument.Close();

                        // Every entry is saved under the same name, "Service_Agreement.pdf". Each
                        // PDF goes through that one name before its stored file name is looked up.
                        await DependencyService.Get<ISave>().Save("Service_Agreement.pdf", "application/pdf", stream);
                        // The platform file store returns the stored name for
                        // "Service_Agreement.pdf". That name is appended to the media base address
                        // to build the link posted below.
                        var fileName = await DependencyService.Get<IFileStore>()
                            .Get_PDFFileStream("Service_Agreement.pdf");
                        var filuuiduri = "https://storage.example/media/" + fileName;
                        // The dashboard name adds Settings.AssessmentDate to "Service_Agreement_",
                        // so entries processed the same day share a display name. The call's
                        // result is not awaited here.
                        PostPdfOnDashboard postPdfOnDashboardReport = new PostPdfOnDashboard(clientIndex);
                        postPdfOnDashboardReport.uploadPDFUrl(filuuiduri,
                            "Service_Agreement_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the loop ends up here: a bad index, an unreadable date, a
                // failed logo download or a failure while saving. The loop stops at that entry and
                // no earlier upload is undone.
                Segment.Client client = Segment.Analytics.Client;
                string distinctId = Settings.Email;
                string eventName = "Exception";
                Properties properties = new Properties();
                properties.Add("User Email", Settings.Email);
                properties.Add("Exception Message", e.Message);
                properties.Add("Exception ", e.StackTrace);
                // The "Exception Class" property carries the method name, so dashboards can tell
                // these events apart from other reporters.
                properties.Add("Exception Class", nameof(PrivateService_Report));

                // Sends one Segment event named "Exception", keyed by the signed-in email, with
                // the message and stack trace as properties.
                client.Track(distinctId, eventName, properties);
            }
        }

        /// <summary>
        /// Posts the client and appointment identifiers to the cost-share service. On success it
        /// stores the returned list in payerInfoList. Every failure is swallowed and leaves the
        /// field as it was: an out-of-range index, a missing "nurseId" property, a non-success
        /// status, bad JSON or a null response code.
        /// </summary>
        public async Task GetClientsPayerInfo(int clientIndex)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    JObject jObject = new JObject();
                    // Both identifiers are read from Date_Shifts at clientIndex. The nurseUUID and
                    // jwtToken fields are filled from the same "nurseId" application property.
                    jObject.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    jObject.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                    jObject.Add("jwtToken", Application.Current.Properties["nurseId"].ToString());
                    jObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var contentType = "application/json";
                    // The body is the JObject serialized as UTF-8 JSON. The client is disposed
                    // when the using block ends.
                    var httpResponse = await client.PostAsync(
                        "https://api.example/WebServices-0.0.1-SNAPSHOT/api/NotesReportsWS/getCostShareCollectionPolicy",
                        new StringContent(jObject.ToString(), Encoding.UTF8, contentType));

                    // Any non-2xx status throws here, so the response is never parsed and
                    // payerInfoList keeps its earlier value.
                    httpResponse.EnsureSuccessStatusCode();
                    CostShareReport getClientsInfoResp =
                        JsonConvert.DeserializeObject<CostShareReport>(await httpResponse.Content.ReadAsStringAsync());

                    // responseCode is compared as the string "102". A missing code throws
                    // NullReferenceException, which the catch below swallows.
                    if (getClientsInfoResp.responseCode.Equals("102"))
                    {
                        // For each entry the payer names are gathered into payerList, which is
                        // then dropped. The only lasting result is the assignment below.
                        foreach (GetCostShareList getClientsInfo in getClientsInfoResp.list)
                        {
                            List<String> payerList = new List<string>();
                            if (getClientsInfo.payer != null)
                            {
                                foreach (GetPayerList value in getClientsInfo.payer)
                                {
                                    payerList.Add(value.PayerName);
                                }
                            }

                            // The same response list is assigned on every pass, so the final value
                            // is the whole list no matter how many entries it holds. An empty list
                            // skips the loop and leaves payerInfoList unchanged.
                            payerInfoList = getClientsInfoResp.list.ToList();
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}
