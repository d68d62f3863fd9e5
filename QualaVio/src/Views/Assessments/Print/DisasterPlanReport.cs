/*
 * For each disaster-plan record, builds a one-section Word document with Syncfusion DocIO, renders
 * it to PDF, saves it through a platform ISave service and passes a URL built from the IFileStore
 * path to PostPdfOnDashboard for upload. The document holds an optional logo, the client header
 * (name, DOB, living situation, dwelling, household size, hospital preference), fixed explanatory
 * text about triage levels, the assigned level, client and nurse signature blocks, and the agency
 * address in the footer. Settings given to the constructor are read for every record: the client
 * index picks the agency name and the upload target, and the physical flag suppresses signature
 * images. Any exception outside the two signature blocks ends the whole run and is reported to
 * Segment analytics instead of being rethrown.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using static QualaVio.Models.Response.GetDisasterPlanList;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Segment;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Holds per-run settings fixed at construction; DisasterPlan_Report reads them unchanged for
    /// every record it prints.
    /// </summary>
    public class DisasterPlanReport
    {
        /// <summary>
        /// Index into Date_Shifts.AgencyName for the agency name in the introduction text, and the
        /// value handed to the PostPdfOnDashboard constructor.
        /// </summary>
        private int clientIndex;
        /// <summary>
        /// When true, signature images are neither downloaded nor embedded; signature dates, names
        /// and captions are still printed.
        /// </summary>
        private bool flagPhysical = false;
        /// <summary>
        /// Passed unchanged to uploadPDFUrl as its last argument.
        /// </summary>
        private bool isClientReport = false;
        /// <summary>
        /// Passed unchanged to uploadPDFUrl as the report identifier.
        /// </summary>
        private string strReportId = "";

        /// <summary>
        /// Stores the four settings without checks; an out-of-range clientIndex fails only later,
        /// at the AgencyName lookup inside the method's try block.
        /// </summary>
        public DisasterPlanReport(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }

        /// <summary>
        /// Produces and uploads one PDF per record, in list order. A null or empty list does
        /// nothing. An exception in one record stops the loop, so records already processed stay
        /// uploaded and later ones are skipped; the returned task still completes normally.
        /// </summary>
        public async Task DisasterPlan_Report(List<GetDisasterPlanListData> dataList)
        {
            try
            {
                if (dataList != null)
                {
                    foreach (GetDisasterPlanListData list in dataList)
                    {
                        #region For Pdf Generation
                        // Receives the rendered PDF bytes and is rewound before being handed to
                        // the save service.
                        MemoryStream stream = new MemoryStream();
                        WordDocument document = new WordDocument();
                        // EnsureMinimal gives the document one section with a paragraph, so
                        // LastSection is not null and all content below goes into that single
                        // section.
                        document.EnsureMinimal();
                        document.LastSection.PageSetup.Margins.All = 15;
                        document.LastSection.PageSetup.PageSize = Syncfusion.DocIO.DLS.PageSize.A4;
                        #endregion

                        WSection section = document.LastSection;

                        #region For Displaying Header

                        // First body paragraph holds only the logo; when there is no logo URL it
                        // stays empty.
                        IWParagraph paragraph = section.AddParagraph();

                        section.PageSetup.Margins.All = 15;
                        section.PageSetup.PageSize = Syncfusion.DocIO.DLS.PageSize.A4;
                        // Numbering starts at 1 and restarts for this section, and
                        // InsertPageNumbers places the number at the right.
                        section.PageSetup.PageStartingNumber = 1;
                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                        WTextRange pages = section.PageSetup.PageNumbers;
                        section.PageSetup.RestartPageNumbering = true;

                        // One client per record, reused for the logo and every signature image
                        // downloaded for that record.
                        var client = new HttpClient();

                        // The logo is fetched only for a non-blank URL; a failed download or
                        // unreadable image throws to the outer catch, ending this record and all
                        // after it.
                        if (!string.IsNullOrWhiteSpace(list.LogoImage))
                        {
                            // .Result waits for the HTTP response synchronously; only reading the
                            // content stream is awaited.
                            var downloadedImageStream = await client.GetAsync(list.LogoImage).Result.Content.ReadAsStreamAsync();

                            IWPicture picture = paragraph.AppendPicture(downloadedImageStream);
                            picture.HorizontalAlignment = ShapeHorizontalAlignment.Center;
                            // Fixed 80 by 60 point box, regardless of the source image's aspect
                            // ratio.
                            picture.Height = 60f;
                            picture.Width = 80f;

                            // Square wrapping lets the following text flow around the centered
                            // picture instead of being pushed below it.
                            picture.TextWrappingStyle = TextWrappingStyle.Square;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        IWTextRange textRange1 = paragraph.AppendText("Disaster Plan Triage Level");
                        textRange1.CharacterFormat.FontSize = 15;
                        textRange1.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11.0f;
                        paragraph.ParagraphFormat.BeforeSpacing = 30.0f;
                        paragraph.ParagraphFormat.AfterSpacing = 0.0f;
                        // A right-aligned tab stop at 500 points sends the text after "\t" (the
                        // DOB label) to the right side of the same line as the client name.
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange textRange11 = paragraph.AppendText("Client Name: ");
                        textRange11.CharacterFormat.FontSize = 10f;
                        textRange11.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        textRange11.CharacterFormat.FontName = "Segoe UI";
                        textRange11.CharacterFormat.Bold = true;

                        // Only FirstName is tested; LastName is not, so a null LastName with
                        // FirstName "Ann" prints ", Ann" because concatenating null yields an
                        // empty string.
                        if (!string.IsNullOrWhiteSpace(list.FirstName))
                        {
                            IWTextRange textRange112 = paragraph.AppendText(list.LastName + ", " + list.FirstName);
                            textRange112.CharacterFormat.FontSize = 10f;
                            textRange112.CharacterFormat.FontName = "Segoe UI";
                        }

                        // The DOB label is always printed, even when no date follows it.
                        IWTextRange textRange12 = paragraph.AppendText("\tDOB: ");
                        textRange12.CharacterFormat.Bold = true;
                        textRange12.CharacterFormat.FontSize = 10f;

                        if (!string.IsNullOrWhiteSpace(list.dOB))
                        {
                            // DateTime.Parse uses the current culture; for example "1950-03-07" is
                            // printed as "03-07-1950", while an unparsable value throws to the
                            // outer catch and ends the run.
                            System.DateTime datetime = System.DateTime.Parse(list.dOB);
                            string DayOfTheWeek = datetime.DayOfWeek.ToString();
                            string strDate = datetime.ToString("MM-dd-yyyy");

                            IWTextRange textRange12_1 = paragraph.AppendText(strDate);
                            textRange12_1.CharacterFormat.FontSize = 10f;
                        }
                        #endregion

                        #region Bullet Point with  heading

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5.0f;
                        paragraph.ParagraphFormat.AfterSpacing = 5.0f;
                        // The agency name is looked up twice by clientIndex and inserted at both
                        // places in the fixed text.
                        paragraph.AppendText("In the event of an environmental emergency or disaster, " + Date_Shifts.AgencyName[clientIndex] + " assigns triage levels to all clients. These levels will be based on each client's diagnoses, family or community support available, client's living arrangements, etc. During a disaster, client's at the highest triage level will be secured care first, then " + Date_Shifts.AgencyName[clientIndex] + " will move down the list based on these levels. This assessment will happen upon admission, at the yearly re-evaluation, and any time a client's condition or living situation has a significant change.").CharacterFormat.FontSize = 10f;
                        #endregion

                        #region For Client Living Situation
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5.0f;
                        paragraph.ParagraphFormat.AfterSpacing = 5.0f;
                        // Same 500-point right tab as the header line, so Dwelling Type lines up
                        // with DOB above it.
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange textRange111 = paragraph.AppendText("Client living situation: ");
                        textRange111.CharacterFormat.FontSize = 10f;
                        textRange111.CharacterFormat.Bold = true;
                        // The living situation value uses Segoe UI, while the dwelling type that
                        // follows keeps the default font.
                        if (!string.IsNullOrWhiteSpace(list.clientLivingSituation))
                        {
                            IWTextRange textRange1111 = paragraph.AppendText(list.clientLivingSituation);
                            textRange1111.CharacterFormat.FontName = "Segoe UI";
                            textRange1111.CharacterFormat.FontSize = 10f;
                        }

                        IWTextRange textRange112a1 = paragraph.AppendText("\tDwelling Type: ");
                        textRange112a1.CharacterFormat.FontSize = 10f;
                        textRange112a1.CharacterFormat.Bold = true;

                        if (!string.IsNullOrWhiteSpace(list.DwellingType))
                        {
                            IWTextRange textRange1111 = paragraph.AppendText(list.DwellingType);
                            textRange1111.CharacterFormat.FontSize = 10f;
                        }
                        #endregion

                        #region For Total living in home
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5.0f;
                        paragraph.ParagraphFormat.AfterSpacing = 5.0f;
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange textRange13 = paragraph.AppendText("Total living in home: ");
                        textRange13.CharacterFormat.FontSize = 10f;
                        textRange13.CharacterFormat.Bold = true;
                        // Household size is stored as a string and printed as given; blank leaves
                        // only the label.
                        if (!string.IsNullOrWhiteSpace(list.TotalInHousehold))
                        {
                            IWTextRange textRange131 = paragraph.AppendText(list.TotalInHousehold);
                            textRange131.CharacterFormat.FontSize = 10f;
                        }

                        IWTextRange textRange112a = paragraph.AppendText("\tHospital Preference: ");
                        textRange112a.CharacterFormat.FontSize = 10f;
                        textRange112a.CharacterFormat.Bold = true;

                        if (!string.IsNullOrWhiteSpace(list.HospitalPreference))
                        {
                            IWTextRange textRange112a1_2 = paragraph.AppendText(list.HospitalPreference);
                            textRange112a1_2.CharacterFormat.FontSize = 10f;
                        }

                        // Centered 13-point heading introducing the fixed level descriptions
                        // below.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5.0f;
                        paragraph.ParagraphFormat.AfterSpacing = 5.0f;
                        IWTextRange textRange131_1 = paragraph.AppendText("Description of Levels");
                        textRange131_1.CharacterFormat.FontSize = 13;
                        textRange131_1.CharacterFormat.Bold = true;
                        #endregion

                        #region For Level Description
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5.0f;
                        paragraph.ParagraphFormat.AfterSpacing = 5.0f;
                        // Fixed text, identical for every record, describing levels 1 to 4 that
                        // the assigned level refers to.
                        paragraph.AppendText("Level 1 – Highest Priority - Clients in this priority level need uninterrupted services. In the case of disaster or emergency, every possible effort must be made to see this client. The patient’s condition is highly unstable and deterioration or inpatient admission is highly probably if the patient is not seen. Examples include clients who require life sustaining equipment or medication, those who need highly skilled wound care, and unstable clients who have no caregiver or informal support to provide care.\nLevel 2 – Moderate Priority - Services for clients at this priority level may be postponed with telephone contact. A caregiver can provide basic care until the emergency situation improves. The client’s condition is somewhat unstable and requires care that should be provided that day but can be postponed without harm to the client.\nLevel 3 – Low Priority - The client may be stable and has access to informal support to provide care. The client can safely miss a scheduled visit if basic care is provided by family members, other informal support, or by the client themselves.\nLevel 4 – Lowest Priority - Clients for whom visits may be postponed 72 hours or more with little or no adverse effects, clients who have a willing and able caregiver available, or clients who are independent in most activities of daily living ADLs.").CharacterFormat.FontSize = 10f;
                        #endregion

                        #region For Level Assigned
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5.0f;
                        paragraph.ParagraphFormat.AfterSpacing = 5.0f;
                        paragraph.AppendText("Level Assigned based on client condition and family support: ").CharacterFormat.FontSize = 10f;

                        // The assigned level is set in 15-point bold so it stands out from the
                        // 10-point label; a blank value leaves the label alone.
                        if (!string.IsNullOrWhiteSpace(list.ClientsDisasterLevel))
                        {
                            IWTextRange textRange74 = paragraph.AppendText(list.ClientsDisasterLevel);
                            textRange74.CharacterFormat.FontSize = 15;
                            textRange74.CharacterFormat.Bold = true;
                        }
                        #endregion

                        #region For Confirmation

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5.0f;
                        // The 25-point space after the acknowledgement leaves room above the
                        // signature line.
                        paragraph.ParagraphFormat.AfterSpacing = 25.0f;


                        paragraph.AppendText("This form has been fully explained to me and I acknowledge that I understand its contents by allowing my digital signature on this page and signing my physical signature on the Document Confirmation Page.").CharacterFormat.FontSize = 10f;
                        #endregion

                        #region For Client Signature & reprentative

                        // Failures while building the client signature line are swallowed so the
                        // rest of the document still builds; anything appended before the failure
                        // stays in the paragraph.
                        try
                        {
                            // One paragraph collects every signature entry, so several entries put
                            // their images and texts one after another in it.
                            paragraph = section.AddParagraph();

                            if (list.signature != null)
                            {
                                foreach (GetSignatureListData signList in list.signature)
                                {
                                    // A client signature image is embedded only for digital
                                    // signing, that is when flagPhysical is false.
                                    if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                                    {
                                        // Extra space before is applied only when an image is
                                        // added, giving the picture room under the
                                        // acknowledgement.
                                        paragraph.ParagraphFormat.BeforeSpacing = 25.0f;

                                        var ClientSignatureURLStream = await client.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync();

                                        IWPicture picture = paragraph.AppendPicture(ClientSignatureURLStream);
                                        picture.Height = 50f;
                                        picture.Width = 70f;
                                    }

                                    // Entries without a sign date add no date or client name text,
                                    // even if an image was embedded.
                                    if (!string.IsNullOrWhiteSpace(signList.signDate))
                                    {
                                        System.DateTime datetime = System.DateTime.Parse(signList.signDate);
                                        string DayOfTheWeek = datetime.DayOfWeek.ToString();
                                        string strDate = datetime.ToString("MM-dd-yyyy");

                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        // The "\t" before the date and the "\t\t" plus spaces
                                        // before the name match the caption printed below, so the
                                        // date and name sit over "Date Signed" and "Client Name".
                                        paragraph.AppendText("\t" + strDate + "\t\t                " + list.LastName + ", " + list.FirstName).CharacterFormat.FontSize = 10f;
                                    }

                                }
                            }
                        }
                        catch (System.Exception)
                        {
                        }

                        // Caption paragraph for the client signature line, printed whether or not
                        // any signature entries exist.
                        paragraph = section.AddParagraph();

                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11.0f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2.0f;
                        paragraph.ParagraphFormat.AfterSpacing = 25.0f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        // Uses the same 300-point tab and spacing as the value line above so each
                        // label falls under its value.
                        IWTextRange textRange11_7 = paragraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
                        textRange11_7.CharacterFormat.FontSize = 10f;
                        textRange11_7.CharacterFormat.Bold = true;

                        #endregion

                        #region For nurse Signature

                        // Declared outside the try so the caption below can use it; stays empty
                        // when there are no signature entries, giving the caption " Signature".
                        string designation = "";
                        try
                        {
                            // Separate paragraph for the nurse line, indented slightly further
                            // than the client line.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 5.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 12.96f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10.0f;
                            paragraph.ParagraphFormat.AfterSpacing = 0.0f;

                            if (list.signature != null)
                            {
                                foreach (GetSignatureListData signList in list.signature)
                                {
                                    // Overwritten on each entry, so the caption shows the
                                    // designation of the last entry; a null value prints as empty
                                    // in the caption.
                                    designation = signList.designation;

                                    // Like the client image, the nurse image is embedded only for
                                    // digital signing.
                                    if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                                    {
                                        var NurseSignaturestream = await client.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync();

                                        IWPicture picture = paragraph.AppendPicture(NurseSignaturestream);
                                        picture.Height = 50f;
                                        picture.Width = 70f;
                                    }

                                    // The check is on nurseName, but the date comes from signDate;
                                    // a blank or unparsable signDate throws here and the catch
                                    // drops this and any remaining nurse entries.
                                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                    {
                                        System.DateTime datetime = System.DateTime.Parse(signList.signDate);
                                        string DayOfTheWeek = datetime.DayOfWeek.ToString();
                                        string strDate = datetime.ToString("MM-dd-yyyy");

                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        // The nurse name takes the place the client name has on
                                        // the client line, under the designation shown last in the
                                        // caption.
                                        paragraph.AppendText("\t" + strDate + "\t\t                " + signList.nurseName).CharacterFormat.FontSize = 10f;
                                    }
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                        #endregion

                        #region Nurse Signature Text

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2.0f;
                        paragraph.ParagraphFormat.AfterSpacing = 2.0f;
                        // Small negative first-line indent pulls the caption's first line slightly
                        // left of the body indent.
                        paragraph.ParagraphFormat.FirstLineIndent = -0.566f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        // The designation appears both as the signature label and as the name
                        // column heading.
                        IWTextRange textRange12Z = paragraph.AppendText(designation + " Signature" + "\tDate Signed \t\t                " + designation);
                        textRange12Z.CharacterFormat.FontSize = 10f;
                        textRange12Z.CharacterFormat.Bold = true;
                        #endregion

                        // Trailing empty paragraph ends the body after the nurse caption.
                        paragraph = section.AddParagraph();

                        #region For Agency Address in Footer
                        // The footer belongs to the section, so the agency address repeats on
                        // every page.
                        paragraph = section.HeadersFooters.Footer.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        if (list.agencyAddress != null)
                        {
                            foreach (GetAgencyAddressData address in list.agencyAddress)
                            {
                                // Fields are joined as name, address, address line, city, state
                                // and zip, with the contact number on a new line; null fields
                                // become empty and leave doubled spaces.
                                string addressData = address.CompanyName + " " + address.Address + " " + address.AddressLine + " " + address.City + ", " + address.State + " " + address.Zip + "\n" + address.ContactNo;

                                // Each address entry is appended to the same footer paragraph, so
                                // several addresses run together in it.
                                paragraph.AppendText(addressData).CharacterFormat.FontSize = 10f;
                            }
                        }

                        // Centers the first footer paragraph; the paragraph added above is set to
                        // center as well.
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;

                        #endregion

                        // The source document is disposed once converted, as only the PdfDocument
                        // is needed from here on.
                        DocIORenderer render = new DocIORenderer();
                        PdfDocument pdf = render.ConvertToPDF(document);
                        render.Dispose(); document.Dispose();
                        pdf.Save(stream);

                        #region save pdf stream as a file on phone

                        // Rewinds the stream written by pdf.Save so the save service reads from
                        // the first byte.
                        stream.Position = 0;
                        pdf.Close();
                        // Every record is saved under the same file name, so each record replaces
                        // the previous record's file before its path is read.
                        await DependencyService.Get<ISave>().Save("Disaster_Plan.pdf", "application/pdf", stream);
                        // The returned path is appended to the fixed media prefix to form the URL
                        // sent for upload.
                        var FilePath = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Disaster_Plan.pdf");
                        var PDFUrl = "https://media-storage.example/media/" + FilePath;
                        PostPdfOnDashboard postPdfOn = new PostPdfOnDashboard(clientIndex);
                        // The upload name takes Settings.AssessmentDate, so all records in one run
                        // share the same upload name.
                        postPdfOn.uploadPDFUrl(PDFUrl, "Disaster_Plan_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
                        #endregion

                    }
                }
            }

            catch (System.Exception ex)
            {
                #region Segment Analytics
                // Reports the user email, message, stack trace and a class label; the exception is
                // not rethrown, so the caller sees the task complete normally.
                Segment.Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties()
                .Add("User Email", Settings.Email)
                .Add("Exception Message", ex.Message)
                .Add("Exception ", ex.StackTrace)
                .Add("Exception Class", "DisasterPlanReport/Print"));
                #endregion
            }
        }
    }
}
