/*
 * For each item in the list, builds a Word document with Syncfusion DocIO, converts it to PDF,
 * saves it through a Xamarin.Forms platform service and posts its URL with a report id. The
 * document has two sections. The first holds the agency's service policies. The second holds the
 * housekeeping guidelines, the client and staff signature images, their dates, and caption lines.
 * The constructor only stores settings; all work happens in the single async method. Within one
 * item, one HttpClient fetches every image, and the agency name comes from Date_Shifts.AgencyName
 * indexed by the stored client index. Failures are sent to Segment analytics instead of being
 * thrown to the caller.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Segment;
using Syncfusion.Pdf;
using Syncfusion.Drawing;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Xamarin.Forms;
using Color = Syncfusion.Drawing.Color;
using TabAlignment = Syncfusion.DocIO.DLS.TabJustification;
using TabLeader = Syncfusion.DocIO.DLS.TabLeader;
using TextAlignment = Syncfusion.DocIO.ShapeHorizontalAlignment;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Holds the options set at construction and renders one policy PDF per list item when
    /// BradaNix_Report is awaited. No state is changed between calls, so the same instance can
    /// render several lists with the same settings.
    /// </summary>
    public class BradaNix_Policy
    {
        /// <summary>
        /// Selects the agency name from Date_Shifts.AgencyName for every title, policy sentence and
        /// file name. It is also passed to PostPdfOnDashboard. If the lookup throws, the outer
        /// catch ends the whole run.
        /// </summary>
        private readonly int clientIndex;
        /// <summary>
        /// When true, the client and staff signature pictures are not downloaded or drawn, but the
        /// signing dates, names and caption lines are still printed.
        /// </summary>
        private readonly bool flagPhysical;
        /// <summary>
        /// Not read during layout; it is only forwarded to uploadPDFUrl together with the report
        /// id.
        /// </summary>
        private bool isClientReport;
        /// <summary>
        /// Forwarded unchanged to uploadPDFUrl for each item; the document content does not depend
        /// on it.
        /// </summary>
        private string strReportId = "";

        /// <summary>
        /// Only copies the four arguments into fields. No network or document work happens until
        /// BradaNix_Report is awaited.
        /// </summary>
        public BradaNix_Policy(int clientIndex, bool flagPhysical, string strReportId,
            bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }

        /// <summary>
        /// Takes each item through one pipeline: build the first section, build the second section,
        /// convert to PDF, save, upload. Items are processed one after another, and each item
        /// awaits its own image downloads and file save before the next one starts.
        /// </summary>
        public async Task BradaNix_Report(System.Collections.Generic.List<GetDischargePlanList> dataList)
        {
            // This try surrounds the whole loop, so an uncaught exception in any item also stops
            // every item after it. Those items produce no PDF, and the method still completes
            // normally.
            try
            {
                // A null list and an empty list both end the method without saving, uploading or
                // reporting anything.
                if (dataList != null)
                {
                    // Each item gets a fresh document, stream and HttpClient, so nothing written
                    // for one client carries into the next PDF.
                    foreach (var item in dataList)
                    {
                        // Receives the finished PDF bytes for this item. It is rewound after
                        // saving and then handed to the save service.
                        MemoryStream memorystream = new MemoryStream();
                        // EnsureMinimal gives the new document one section with a paragraph, so
                        // LastSection below refers to that first section.
                        WordDocument document = new WordDocument();
                        //Add first section to the document.
                        document.EnsureMinimal();
                        // Margins are in points: 15 on every side of an A4 page.
                        document.LastSection.PageSetup.Margins.All = 15;
                        document.LastSection.PageSetup.PageSize = PageSize.A4;
                        WSection section = document.LastSection;
                        section.PageSetup.PageStartingNumber = 1;
                        // Adds a right-aligned page number field. The true argument places it at
                        // the top of the page. Numbering starts at 1 for this section.
                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                        var fields = section.PageSetup.PageNumbers;
                        section.PageSetup.RestartPageNumbering = true;
                        //Add paragraph.
                        var paragraph = section.AddParagraph();
                        section.PageSetup.Margins.All = 15;
                        section.PageSetup.PageSize = PageSize.A4;

                        // This client is shared by the logo download and by the signature
                        // downloads in both sections, for this item only.
                        var s = new HttpClient();

                        // Without a logo URL the paragraph created first stays empty, so the page
                        // starts with a blank line and then the title.
                        if (!string.IsNullOrWhiteSpace(item.LogoImage))
                        {
                            // .Result waits for the HTTP response; the body stream is then awaited
                            // and placed directly into the document as picture data.
                            var logoImage = await s.GetAsync(item.LogoImage).Result.Content
                                .ReadAsStreamAsync();
                            var picture1 = paragraph.AppendPicture(logoImage);
                            picture1.HorizontalAlignment = TextAlignment.Center;
                            // Size in points (60 high, 80 wide), set regardless of the image's own
                            // proportions.
                            picture1.Height = 60;
                            picture1.Width = 80;
                            // Square wrapping lets text flow around the centred logo instead of
                            // stopping it on its own line.
                            picture1.TextWrappingStyle = TextWrappingStyle.Square;
                        }

                        // The title needs its own paragraph so that its centring and font do not
                        // apply to the paragraph holding the logo.
                        paragraph = section.AddParagraph();

                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        // Example: an agency name "A" produces the title "A Service Policies" in
                        // 15-point bold.
                        var bt1 = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] + " Service Policies");
                        bt1.CharacterFormat.FontSize = 15;
                        bt1.CharacterFormat.Bold = true;

                        //Append Paragraph
                        paragraph = section.AddParagraph();
                        // The client line uses an exact 11-point line height and 7.73-point side
                        // indents. These are the same values every body paragraph below sets
                        // again.
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        // The 30 points before this line set the client line apart from the title
                        // above.
                        paragraph.ParagraphFormat.BeforeSpacing = 30f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;


                        //Appends text.
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabAlignment.Right, TabLeader.NoLeader);

                        // The label is bold while the name after it is not, because each
                        // AppendText call returns its own text range with its own format.
                        var blank5 = paragraph.AppendText("Client Name: ");
                        blank5.CharacterFormat.FontSize = 10;
                        blank5.CharacterFormat.TextColor = Color.Black;
                        blank5.CharacterFormat.Bold = true;


                        // Only FirstName is checked. For example, FirstName "A" with LastName "B"
                        // prints "B, A". With FirstName blank nothing is printed, even if LastName
                        // is present.
                        if (!string.IsNullOrWhiteSpace(item.FirstName))
                        {
                            paragraph.AppendText(item.LastName + ", " + item.FirstName).CharacterFormat.FontSize = 10;
                        }


                        // The tabs move the DOB label toward the right-aligned stop at 300 points
                        // set on this paragraph, so the label sits to the right of the name.
                        var inc = paragraph.AppendText("\t\t DOB: ");
                        inc.CharacterFormat.Bold = true;
                        inc.CharacterFormat.FontSize = 10;
                        // DateTime.Parse uses the current culture. Text it cannot read throws
                        // here, outside any inner try, so the outer catch abandons this item and
                        // all later ones.
                        if (!string.IsNullOrWhiteSpace(item.dOB))
                        {
                            var dob = DateTime.Parse(item.dOB);
                            var day = dob.DayOfWeek;
                            day.ToString();
                            // Prints two-digit month and day and a four-digit year joined by
                            // hyphens, whatever form the source string used.
                            var dateOfBirth = dob.ToString("MM-dd-yyyy");
                            paragraph.AppendText(dateOfBirth).CharacterFormat.FontSize = 10;
                        }


                        // Each body paragraph below repeats the same block of format settings.
                        // Changing the layout means changing every copy, because no shared style
                        // is used.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        // The policy text uses the Multiple spacing rule, while the header lines
                        // and the later sections use the Exactly rule.
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // The agency name is joined into the sentence at run time. Every page of
                        // text below is fixed wording apart from the agency name.
                        var agency = paragraph.AppendText("In order to ensure the most positive experience with our clients and our employees, " +
                                       Date_Shifts.AgencyName[clientIndex] +
                                       " has put policies in place for both clients and employees to follow. Listed below are these policies. By signing on the back of this page, the client agrees to abide by these policies. The client also agrees to keep the furnished copy of this form readily accessible for both client and employee.");
                        agency.CharacterFormat.FontSize = 10;
                        agency.CharacterFormat.TextColor = Color.Black;
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // Policy numbers are typed into each string rather than produced by list
                        // numbering. Inserting or removing a policy means renumbering the strings
                        // that follow it.
                        var change = paragraph.AppendText("1. ALL SCHEDULE CHANGES MUST go through the " +
                                       Date_Shifts.AgencyName[clientIndex] +
                                       " scheduling coordinators. Clients should NOT communicate any changes to the caregiver directly. This leads to miscommunications and the possibility of missed shifts. " +
                                       Date_Shifts.AgencyName[clientIndex] +
                                       " is NOT responsible for any missed shifts that were communicated directly to the client's");
                        change.CharacterFormat.FontSize = 10;
                        change.CharacterFormat.TextColor = Color.Black;
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // Policy 2 is one text range in 10-point black like the others. Only the
                        // "2. " prefix in the string marks it as numbered.
                        var fax = paragraph.AppendText(
                            "2. " + Date_Shifts.AgencyName[clientIndex] +
                            " employees are not allowed to give clients their cell phone, email, address, or any other personal information to clients or client's family members. It is also not allowed for employees to communicate or visit with clients or their family members outside of their scheduled shifts. If any information needs to be communicated after hours, employees and clients are instructed to call the scheduling coordinators.");
                        fax.CharacterFormat.FontSize = 10;
                        fax.CharacterFormat.TextColor = Color.Black;
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // The agency name appears twice in this sentence; each occurrence repeats
                        // the same AgencyName lookup.
                        var shift = paragraph.AppendText(
                            "3. " + Date_Shifts.AgencyName[clientIndex] +
                            " reserves the right to conduct announced supervisory visits at any time care is scheduled. These visits will occur at a minimum of every 60 days. Refusing a supervisory visit could result in termination of services provided by " +
                            Date_Shifts.AgencyName[clientIndex] +
                            " and possibility termination of eligibility in the Medicaid program.");
                        shift.CharacterFormat.FontSize = 10;
                        shift.CharacterFormat.TextColor = Color.Black;


                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // Four lookups of the agency name are joined into one string. The spaces
                        // around each name come from the surrounding literals, so editing a
                        // literal can merge words.
                        var swap = paragraph.AppendText("4. " + Date_Shifts.AgencyName[clientIndex] +
                                                        " requests that clients keep supervisors informed of any concerns, complaints or abnormal situations as they arise with respect to their caregivers, supervisors, or other " +
                                                        Date_Shifts.AgencyName[clientIndex] +
                                                        " staff. " + Date_Shifts.AgencyName[clientIndex] +
                                                        " can usually diffuse any situation before it becomes a problem.However, if the staff at " +
                                                        Date_Shifts.AgencyName[clientIndex] +
                                                        " is not aware of the issues, it is impossible for it to be addressed.");
                        swap.CharacterFormat.FontSize = 10;
                        swap.CharacterFormat.TextColor = Color.Black;


                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // Policy 5 reuses the block format unchanged; only its wording differs
                        // from the paragraphs around it.
                        var cash = paragraph.AppendText("5. It is not acceptable for clients to give caregivers any cash, gifts, or other incentives for providing services. It is also not acceptable for clients to loan any money to caregivers. This includes giving a caregiver gas money for travel for the client. Services will be terminated if a client gives a caregiver cash for any reason or loans the caregiver money. " +
                                        Date_Shifts.AgencyName[clientIndex] +
                                        " is NOT responsible for recouping this loan if given.");
                        cash.CharacterFormat.FontSize = 10;
                        cash.CharacterFormat.TextColor = Color.Black;


                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // The sentence ends with the agency name followed by a period literal, so
                        // the name closes the sentence.
                        var household = paragraph.AppendText("6. Services are NOT extended to other members of the client's household. This includes laundry, housekeeping, meal preparation, kitchen cleaning, transportation, etc. " +
                                          Date_Shifts.AgencyName[clientIndex] +
                                          " caregivers are not allowed to watch children belonging to the client. Only the client is to receive services from " +
                                          Date_Shifts.AgencyName[clientIndex] + ".");
                        household.CharacterFormat.FontSize = 10;
                        household.CharacterFormat.TextColor = Color.Black;
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // Three copies of the agency name are joined here, again separated only by
                        // the spaces inside the literals.
                        var direct = paragraph.AppendText("7. " + Date_Shifts.AgencyName[clientIndex] +
                                       " strictly prohibits clients from directly paying, contracting, or employing any " +
                                       Date_Shifts.AgencyName[clientIndex] +
                                       " for any type of service. Doing so will result in termination of the service agreement and termination of the " +
                                       Date_Shifts.AgencyName[clientIndex] + " employee.");
                        direct.CharacterFormat.FontSize = 10;
                        direct.CharacterFormat.TextColor = Color.Black;
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // The fee amount and the one-hour notice are part of the fixed text, not
                        // values read from the item.
                        var service = paragraph.AppendText("8. " + Date_Shifts.AgencyName[clientIndex] + " reserves the right to charge a $30 fee for time and travel for any shift that is not cancelled within 1 hour of the shift time. Services will be terminated for multiple late cancelations or unpaid cancellation charges. (Private Pay)");
                        service.CharacterFormat.FontSize = 10;
                        service.CharacterFormat.TextColor = Color.Black;
                        // Sub-headings use a centred paragraph and a 14-point bold run, unlike the
                        // 10-point body runs.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        var meals = paragraph.AppendText(
                            "Meals");
                        meals.CharacterFormat.FontSize = 14;
                        meals.CharacterFormat.TextColor = Color.Black;
                        meals.CharacterFormat.Bold = true;
                        // The Meals body paragraphs switch to the Exactly rule with 11-point
                        // lines, as the client line at the top does.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        var man = paragraph.AppendText("Clients who receive hourly services are not responsible or expected to provide food for the caregivers. Clients may do so if they wish, but it is not required.");
                        man.CharacterFormat.FontSize = 10;
                        man.CharacterFormat.TextColor = Color.Black;
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        var food = paragraph.AppendText("Clients who receive live in care are required to provide staple food items for the caregivers.");
                        food.CharacterFormat.FontSize = 10;
                        food.CharacterFormat.TextColor = Color.Black;
                        // Same heading pattern as Meals: centred, 14-point, bold, with 10 points
                        // before.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        var holidays = paragraph.AppendText(
                            "Holidays (Private Pay Only)");
                        holidays.CharacterFormat.FontSize = 14;
                        holidays.CharacterFormat.TextColor = Color.Black;
                        holidays.CharacterFormat.Bold = true;
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // The paragraph text is built from two agency-name lookups around fixed
                        // wording.
                        var holiday = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] +
                                        " recognizes the Holidays listed below and will charge time and half for services delivered on these days. Clients who do not wish to receive care on a Holiday may call their care coordinator and cancel the shift. If the shift is not cancelled and " +
                                        Date_Shifts.AgencyName[clientIndex] +
                                        " provides services on a Holiday, the client will be billed the time and a half rate for the");
                        holiday.CharacterFormat.FontSize = 10;
                        holiday.CharacterFormat.TextColor = Color.Black;
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // The holiday names are one comma-separated run, so they wrap as plain
                        // text rather than as a list.
                        var year = paragraph.AppendText(
                            "New Years Day, MLK JR Day, Labor Day, 4th of July, Memorial Day, Thanksgiving Day, Christmas Day");
                        year.CharacterFormat.FontSize = 10;
                        year.CharacterFormat.TextColor = Color.Black;
                        // Leaves an empty paragraph at the end of the first section's body before
                        // the footer is filled.
                        paragraph = section.AddParagraph();
                        //footer
                        paragraph = section.HeadersFooters.Footer.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        // With no address list the footer paragraph stays empty and only its
                        // centring is applied.
                        if (item.agencyAddress != null)
                        {
                            foreach (var address in item.agencyAddress)
                            {
                                // Each entry becomes one run. For example, City "X", State "Y",
                                // Zip "1" give "... X, Y 1", then a newline character and
                                // ContactNo. Several entries follow each other in the same
                                // paragraph with no separator.
                                paragraph.AppendText(address.CompanyName + " " + address.Address + " " + address.AddressLine +
                                                     " " + address.City + ", " + address.State + " " + address.Zip + "\n" + address.ContactNo)
                                    .CharacterFormat.FontSize = 10f;
                            }
                        }

                        // Paragraphs[0] is the first footer paragraph. When it is the one added
                        // above, this repeats the centring already set on it.
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment =
                            HorizontalAlignment.Center;

                        // The second section carries its own page setup, logo, title and client
                        // line. Those settings belong to a section, so they are set again here
                        // rather than inherited.
                        IWSection section1 = document.AddSection();
                        // This section's numbering also starts at 1 and is placed at the top
                        // right, as in the first section.
                        section1.PageSetup.PageStartingNumber = 1;
                        section1.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                        var fields1 = section.PageSetup.PageNumbers;

                        section1.PageSetup.Margins.All = 15;
                        section1.PageSetup.PageSize = PageSize.A4;
                        // The logo is downloaded a second time with the same client and the same
                        // size, so both sections open with the same header.
                        if (!string.IsNullOrWhiteSpace(item.LogoImage))
                        {
                            paragraph = section1.AddParagraph();
                            var logoImage = await s.GetAsync(item.LogoImage).Result.Content
                                .ReadAsStreamAsync();
                            var picture1 = paragraph.AppendPicture(logoImage);
                            picture1.HorizontalAlignment = TextAlignment.Center;
                            picture1.Height = 60;
                            picture1.Width = 80;
                            picture1.TextWrappingStyle = TextWrappingStyle.Square;
                        }
                        paragraph = section1.AddParagraph();

                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        // Same title text and format as the first section, built from the same
                        // AgencyName lookup.
                        var bt = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] + " Service Policies");
                        bt.CharacterFormat.FontSize = 15;
                        bt.CharacterFormat.Bold = true;
                        //Append Paragraph
                        paragraph = section1.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 30f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // The 300-point right-aligned stop positions the DOB label exactly as on
                        // the first page.
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabAlignment.Right, TabLeader.NoLeader);

                        var blank3 = paragraph.AppendText("Client Name: ");
                        blank3.CharacterFormat.FontSize = 10;
                        blank3.CharacterFormat.TextColor = Color.Black;
                        blank3.CharacterFormat.Bold = true;


                        // Same rule as the first page: the name prints only when FirstName is not
                        // blank.
                        if (!string.IsNullOrWhiteSpace(item.FirstName))
                        {
                            paragraph.AppendText(item.LastName + ", " + item.FirstName).CharacterFormat.FontSize = 10;
                        }


                        var inc1 = paragraph.AppendText("\t\t DOB: ");
                        inc1.CharacterFormat.Bold = true;
                        inc1.CharacterFormat.FontSize = 10;

                        // A birth date that cannot be parsed throws to the outer catch here as
                        // well, so this item's PDF is never saved.
                        if (!string.IsNullOrWhiteSpace(item.dOB))
                        {
                            var dob = DateTime.Parse(item.dOB);
                            var day = dob.DayOfWeek;
                            day.ToString();
                            var dateOfBirth = dob.ToString("MM-dd-yyyy");
                            paragraph.AppendText(dateOfBirth).CharacterFormat.FontSize = 10;
                        }

                        // Opens the housekeeping page with a centred 14-point bold heading, as the
                        // earlier sub-headings do.
                        paragraph = section1.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        var head = paragraph.AppendText(
                            "Housekeeping Guidelines");
                        head.CharacterFormat.FontSize = 14;
                        head.CharacterFormat.TextColor = Color.Black;
                        head.CharacterFormat.Bold = true;
                        paragraph = section1.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // The agency name is the only variable part of this paragraph.
                        var house = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] +
                                        " caregivers are happy to provide our clients with light housekeeping services. These services are included in the quoted hourly or daily rates. Listed below are some of the duties that caregivers can perform. All services apply to the client's possessions and areas only. These services are not extended to other people living in the home.");
                        house.CharacterFormat.FontSize = 10;
                        house.CharacterFormat.TextColor = Color.Black;
                        paragraph = section1.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabAlignment.Right, TabLeader.NoLeader);

                        // A bold 10-point label. The tab stop added to it is not reached, because
                        // its text contains no tab.
                        var ok = paragraph.AppendText("Permitted Services");
                        ok.CharacterFormat.FontSize = 10;
                        ok.CharacterFormat.TextColor = Color.Black;
                        ok.CharacterFormat.Bold = true;
                        paragraph = section1.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        // The Multiple rule is set without a line spacing value, and the 2-point
                        // spacing before and after keeps the list close to its label.
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabAlignment.Right, TabLeader.NoLeader);

                        // The permitted services are one comma-separated run, not separate list
                        // paragraphs.
                        var per = paragraph.AppendText(
                            "Cleaning kitchen, Cleaning bathroom, Dusting, Sweep/Mop/Vacuum, Make Bed/Change Linens, Laundry, Ironing, Remove trash, Organizing closets or cupboards, Walking/Caring for pets, Tidy up");
                        per.CharacterFormat.FontSize = 10;
                        per.CharacterFormat.TextColor = Color.Black;
                        paragraph = section1.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // Second bold label, set like the first but without a tab stop.
                        var non = paragraph.AppendText(
                            "Non Permitted Services");
                        non.CharacterFormat.FontSize = 10;
                        non.CharacterFormat.TextColor = Color.Black;
                        non.CharacterFormat.Bold = true;
                        paragraph = section1.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        // The non-permitted services are one run in the same form as the permitted
                        // list.
                        var tim = paragraph.AppendText(
                            "Washing windows, blinds, or draperies, Scrubbing carpets, Moving furniture including mattresses, Clean inside stove or oven, Washing baseboards, Clean inside fireplace, Yard work of any kind, Washing of vehicles, Fixing meals for other members of the household, Cleaning up after other members of the household, Moving heavy boxes or other items");
                        tim.CharacterFormat.FontSize = 10;
                        tim.CharacterFormat.TextColor = Color.Black;
                        paragraph = section1.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5f;
                        paragraph.ParagraphFormat.AfterSpacing = 25f;
                        // The 25 points after this paragraph leave space between the
                        // acknowledgement text and the signature row.
                        var final = paragraph.AppendText(
                            "By digitally signing this form and physically signing the Document Confirmation page, I acknowledge that I have read and understood these policies and agree to abide by them. I acknowlegde that violation of any of these policies could result in termination of services.");
                        final.CharacterFormat.FontSize = 10;
                        final.CharacterFormat.TextColor = Color.Black;
                        //Image

                        try
                        {
                            // Every signature entry writes into this one paragraph, so each
                            // entry's picture and date text are placed one after another on the
                            // same row.
                            paragraph = section1.AddParagraph();
                            // If item.signature is null, the loop throws. The catch reports it to
                            // analytics and the page just has no client signature, unlike the nurse
                            // block, which checks for null. An entry that throws is reported and
                            // skipped; the remaining entries are still drawn.
                            foreach (var signList in item.signature)
                            {
                                try
                                {
                                // A picture is drawn only when a URL is present and flagPhysical
                                // is false. The date and name below do not depend on either check.
                                if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                                {
                                    // The extra space above is set only when a client picture is
                                    // drawn, so a row without pictures keeps the paragraph's
                                    // default spacing.
                                    paragraph.ParagraphFormat.BeforeSpacing = 25f;
                                    // Fetched with the same HttpClient as the logo. The stream is
                                    // used directly as picture data.
                                    var client = await s.GetAsync(signList.ClientSignatureURL).Result
                                        .Content.ReadAsStreamAsync();
                                    var picture2 = paragraph.AppendPicture(client);
                                    // Signature pictures are 50 by 70 points. The staff signatures
                                    // below use the same size.
                                    picture2.Height = 50;
                                    picture2.Width = 70;
                                }
                                
                                // Unlike the staff block, the client's name is printed only when
                                // signDate is present. An entry without a date shows at most the
                                // picture.
                                if (!string.IsNullOrWhiteSpace(signList.signDate))
                                {
                                    var dob = DateTime.Parse(signList.signDate);
                                    var day = dob.DayOfWeek;
                                    day.ToString();
                                    var dateOfBirth = dob.ToString("MM-dd-yyyy");
                                    // Adds the same 300-point right stop each time an entry prints
                                    // a date, so the paragraph can hold several identical stops.
                                    paragraph.ParagraphFormat.Tabs.AddTab(300, TabAlignment.Right, TabLeader.NoLeader);
                                    // The leading tab, two tabs and run of spaces match the
                                    // caption text printed below. The date then sits under "Date
                                    // Signed" and the name under "Client Name"; changing one
                                    // string without the other breaks the alignment.
                                    paragraph.AppendText("\t"+dateOfBirth 
                                                                  + "\t\t                " + item.LastName + ", " +
                                                                  item.FirstName).CharacterFormat.FontSize = 10;
                                }
                                }
                                catch (Exception ex)
                                {
                                    // Catching per entry means one bad download or date only drops
                                    // that entry; later entries are still drawn.
                                    Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Exception Message", ex.Message }, { "Exception ", ex.StackTrace }, { "Exception Class", "BradaNix_Report" } });
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // All four handlers send the same event shape with the same class
                            // label, so only the message and stack trace tell them apart. Note
                            // that the stack trace property key ends with a space.
                            Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Exception Message", ex.Message }, { "Exception ", ex.StackTrace }, { "Exception Class", "BradaNix_Report" } });
                        }

                        // The caption row comes after the signatures, so the labels print under
                        // the pictures and dates. Its 3.4-point left indent sets it slightly apart
                        // from the other paragraphs.
                        paragraph = section1.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        // A negative right indent lets the caption line extend 0.85 points into
                        // the right margin.
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 25f;

                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabAlignment.Right, TabLeader.NoLeader);

                        // The spacing of this text defines the columns that the client date and
                        // name rows line up with.
                        var clientSignature = paragraph.AppendText(
                            "Client/Representative Signature \tDate Signed \t\t                Client Name");
                        clientSignature.CharacterFormat.FontSize = 10;
                        clientSignature.CharacterFormat.Bold = true;

                        // The staff signature row is one paragraph, filled by every signature
                        // entry, with a 5.4-point left indent.
                        paragraph = section1.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 5.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // Starts empty. If the signature list is null, empty or fails before the
                        // first entry, the caption later begins with just " Signature".
                        string designation = "";


                        try
                        {
                            // The null check lets this block skip missing signatures quietly,
                            // without reaching the catch.
                            if (item.signature != null)
                            {
                                foreach (var signList in item.signature)
                                {
                                    // Overwritten by every entry, so the caption uses the
                                    // designation of the last entry reached. A null designation
                                    // prints as nothing, because string concatenation treats null
                                    // as empty.
                                    designation = signList.designation;
                                    // Same rule as the client picture: a URL must be present and
                                    // flagPhysical must be false.
                                    if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                                    {
                                        var nurse = await s.GetAsync(signList.NurseSignatureURL).Result
                                            .Content.ReadAsStreamAsync();
                                        var picture3 = paragraph.AppendPicture(nurse);
                                        picture3.Height = 50;
                                        picture3.Width = 70;
                                    }


                                    // This branch is controlled by nurseName; a blank signDate
                                    // prints the name with an empty date. An unreadable signDate
                                    // throws, and the catch reports it and drops the rest of this
                                    // block.
                                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                    {
                                        var date = string.IsNullOrWhiteSpace(signList.signDate) ? "" : DateTime.Parse(signList.signDate).ToString("MM-dd-yyyy");
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabAlignment.Right, TabLeader.NoLeader);
                                        paragraph.AppendText("\t"+date 
                                                                      + "\t\t                " + signList.nurseName)
                                            .CharacterFormat.FontSize = 10;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure here leaves any pictures and text already added to the
                            // staff row in place. Only the entries after the failure are lost.
                            Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Exception Message", ex.Message }, { "Exception ", ex.StackTrace }, { "Exception Class", "BradaNix_Report" } });
                        }

                        //caregiver
                        paragraph = section1.AddParagraph();
                        // This caption row pairs with the staff signature row above it, as the
                        // client caption pairs with the client row.
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.FirstLineIndent = -0.566f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabAlignment.Right, TabLeader.NoLeader);

                        // Example: with designation "X" the caption reads "X Signature", then tab,
                        // "Date Signed", two tabs and spaces, and then "X" under the name column.
                        var nurseSignature = paragraph.AppendText(designation +
                                      " Signature\tDate Signed \t\t                " + designation);
                        nurseSignature.CharacterFormat.FontSize = 10;
                        nurseSignature.CharacterFormat.Bold = true;
                        // Leaves an empty paragraph after the caption before the second section's
                        // footer is filled.
                        paragraph = section1.AddParagraph();
                        //footer
                        paragraph = section1.HeadersFooters.Footer.AddParagraph();
                        // The second section's footer lists the same address entries in the same
                        // run format as the first section.
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        // Null address data leaves this footer paragraph empty, as in the first
                        // section.
                        if (item.agencyAddress != null)
                        {
                            foreach (var address in item.agencyAddress)
                            {
                                paragraph.AppendText(address.CompanyName + " " + address.Address + " " + address.AddressLine +
                                                     " " + address.City + ", " + address.State + " " + address.Zip + "\n" + address.ContactNo)
                                    .CharacterFormat.FontSize = 10f;
                            }
                        }

                        // Centres this section's first footer paragraph again, as was done for the
                        // first section.
                        section1.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment =
                            HorizontalAlignment.Center;

                        //Instantiation of DocIORenderer for Word to PDF conversion
                        DocIORenderer render = new DocIORenderer();
                        //Converts Word document to PDF
                        PdfDocument pdfDocument = render.ConvertToPDF(document);
                        //Releases all resources used by DocIORenderer
                        render.Dispose();
                        //Closes the document
                        document.Dispose();
                        //Saves the PDF file
                        pdfDocument.Save(memorystream);
                        // The Word document has already been converted and disposed, and the PDF
                        // has been written to the stream. Rewinding to position 0 lets the save
                        // service read the PDF from its first byte instead of from the end.
                        memorystream.Position = 0;
                        //Closes the PDF document
                        pdfDocument.Close();
                        // DependencyService returns the platform's registered ISave
                        // implementation. Its file name depends only on the agency name, so every
                        // item in the list is saved under the same name.
                        await DependencyService.Get<ISave>()
                            .Save(Date_Shifts.AgencyName[clientIndex] + "_ServicePolicies.pdf", "application/pdf",
                                memorystream);
                        // The value returned for the saved file name is used as the last part of
                        // the upload URL.
                        var fileName =
                            await DependencyService.Get<IFileStore>()
                                .Get_PDFFileStream(Date_Shifts.AgencyName[clientIndex] +
                                                   "_ServicePolicies.pdf");
                        // Joins a fixed base address with the returned file name.
                        var url = "https://storage.example/media/" + fileName;
                        // The name sent with the URL adds Settings.AssessmentDate, while the saved
                        // file name above does not. The report id and client-report flag stored by
                        // the constructor are passed through here.
                        var uploadData = new PostPdfOnDashboard(clientIndex);
                        uploadData.uploadPDFUrl(url,
                            Date_Shifts.AgencyName[clientIndex] + "_ServicePolicies_" + Settings.AssessmentDate + ".pdf",
                            strReportId, isClientReport);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reaching this catch ends processing for the current item and all remaining
                // items. The caller's task still completes without an exception, so the failure is
                // visible only in the analytics event.
                Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Exception Message", ex.Message }, { "Exception ", ex.StackTrace }, { "Exception Class", "BradaNix_Report" } });
            }
        }
    }
}
