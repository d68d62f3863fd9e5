/*
 * Turns each discharge-plan record in a list into a one-section A4 Word document with Syncfusion
 * DocIO, renders it to PDF, and passes the PDF to the platform save and file-store services before
 * posting its media URL to the dashboard. All the work runs in DischargePlan_Report, which walks
 * the records in order and builds a fresh document for each. The constructor only stores the
 * client index, signature flag, report id and report kind that every upload in the run shares.
 * Within a record the layout runs top to bottom: logo, title, client line, answers, fixed
 * preference text, chosen preferences, client then nurse signature rows, and footer. Each step
 * appends to whatever paragraph the previous step left as current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using QualaVio.Utils;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Pdf;
using Xamarin.Forms;
using Color = Syncfusion.Drawing.Color;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Builds one discharge-planning PDF per entry in the list, saves it on the device and posts it
    /// to the dashboard of the client at clientIndex.
    /// </summary>
    public class DischargePlanReport
    {
        /// <summary>
        /// Set once in the constructor. Every record in the list is uploaded with this same index,
        /// whichever record is being printed.
        /// </summary>
        private readonly int clientIndex;
        /// <summary>
        /// Checked separately in the client and nurse signature loops. The logo download does not
        /// look at it, so a logo is still fetched when this is true.
        /// </summary>
        private readonly bool flagPhysical;
        /// <summary>
        /// Read only at the upload call at the end of each loop pass.
        /// </summary>
        private readonly bool isClientReport;
        /// <summary>
        /// Only the constructor assigns this. Each upload in the run reads the same value.
        /// </summary>
        string strReportId = "";

        /// <summary>
        /// When flagPhysical is true, signature images are never downloaded or drawn, while the
        /// dates and names are still printed. strReportId and isClientReport are passed unchanged
        /// to the dashboard upload.
        /// </summary>
        public DischargePlanReport(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            // The constructor does no checking and no I/O. Whatever values it gets are stored and
            // later forwarded as they are.
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }
        /// <summary>
        /// A null list does nothing. Any exception escaping the per-client body ends the whole
        /// loop, so later clients in the list get no report, and it is sent to Segment instead of
        /// being rethrown.
        /// </summary>
        public async Task DischargePlan_Report(List<GetDischargePlanList> dataList)
        {
            try
            {
                if (dataList != null)
                {
                    // Records are handled strictly one after another. Each pass awaits its
                    // downloads, save and file lookup before the next record starts.
                    foreach (var data in dataList)
                    {
                        // A new stream and document are created per client so that no content
                        // carries over from the previous report.
                        MemoryStream stream = new MemoryStream();
                        WordDocument document = new WordDocument();
                        // EnsureMinimal gives the empty document one section holding one
                        // paragraph, so LastSection on the following lines refers to a real
                        // section.
                        document.EnsureMinimal();
                        // With 15-point margins on every side, the A4 page of about 595 by 842
                        // points leaves roughly 565 by 812 points for content.
                        document.LastSection.PageSetup.Margins.All = 15;
                        document.LastSection.PageSetup.PageSize = PageSize.A4;
                        WSection section = document.LastSection;
                        section.PageSetup.PageStartingNumber = 1;
                        // The true argument places the page numbers at the top of the page, in the
                        // header. The footer is left for the agency address added near the end.
                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                        var headerSection = section.PageSetup.PageNumbers;
                        // Page numbers restart at 1 for each report and sit on the right.
                        section.PageSetup.RestartPageNumbering = true;
                        // paragraph acts as the write cursor for the rest of the method. Each
                        // AddParagraph call makes a new last paragraph of the section, and later
                        // AppendText calls go into it. This paragraph holds only the logo, when
                        // there is one.
                        IWParagraph paragraph = section.AddParagraph();


                        section.PageSetup.Margins.All = 15;
                        section.PageSetup.PageSize = PageSize.A4;
                        // One client per record serves the logo and every signature download for
                        // that record.
                        HttpClient client = new HttpClient();
                        var logoImage = data.LogoImage;

                        // The logo is optional. A blank URL simply leaves the first paragraph
                        // empty.
                        if (!string.IsNullOrWhiteSpace(data.LogoImage))
                        {
                            // An exception raised by this request is not caught inside the loop,
                            // so it ends the whole run as the method summary describes.
                            Stream logoImageStream = await client.GetAsync(logoImage).Result.Content.ReadAsStreamAsync();
                            IWPicture logoPicture = paragraph.AppendPicture(logoImageStream);
                            logoPicture.HorizontalAlignment = ShapeHorizontalAlignment.Center;
                            logoPicture.Height = 60;
                            logoPicture.Width = 80;
                            // InFrontOfText keeps the 80x60 logo from pushing the title down.
                            logoPicture.TextWrappingStyle = TextWrappingStyle.InFrontOfText;
                        }

                         paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        // The 15-point bold title is larger than the 10-point text used for every
                        // other run in the report.
                        IWTextRange dischargeheaderName = paragraph.AppendText("Discharge Planning");
                        dischargeheaderName.CharacterFormat.FontSize = 15;
                        dischargeheaderName.CharacterFormat.Bold = true;

                         // This paragraph holds the client name and date of birth on one line. Its
                         // 30 points of space above set it apart from the title.
                         paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        // These 7.73-point side indents, together with 11-point at-least line
                        // spacing, recur in almost every answer paragraph below. Changing the body
                        // inset means changing each copy.
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 30;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // The right tab at 500 points pushes the DOB to the far right of the same
                        // line as the name.
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);

                        // The text area is about 565 points wide, and the 7.73-point indent on
                        // each side leaves about 549.5. So the 500-point stop stays inside the
                        // line.
                        IWTextRange label = paragraph.AppendText("Client Name: ");
                        label.CharacterFormat.FontSize = 10;
                        label.CharacterFormat.TextColor = Color.Black;
                        // Each label is bold black 10-point text, and the value run that follows
                        // is plain, so label and value read as one line with different weights.
                        label.CharacterFormat.Bold = true;
                        // The name is printed as "Last, First" only when FirstName is set. A
                        // missing LastName still yields a leading ", ".
                        if (!string.IsNullOrWhiteSpace(data.FirstName))
                        {
                            IWTextRange firstName = paragraph.AppendText(data.LastName + ", " + data.FirstName);
                            firstName.CharacterFormat.FontSize = 10;
                            
                        }
                        // The stop at 500 is right-aligned, so the whole run "DOB: " plus the date
                        // ends flush at 500 points and grows leftward as the date gets longer. The
                        // label is printed even when no date of birth is given.
                        IWTextRange labelDOB = paragraph.AppendText("\tDOB: ");
                        labelDOB.CharacterFormat.Bold = true;
                        labelDOB.CharacterFormat.FontSize = 10;

                        if (!string.IsNullOrWhiteSpace(data.dOB))
                        {
                            // DateTime.Parse follows the current culture and throws on unreadable
                            // input, which aborts this and all remaining reports. For example,
                            // "1950-03-07" prints as "03-07-1950".
                            DateTime dateTime = DateTime.Parse(data.dOB);
                            var date = dateTime.ToString("MM-dd-yyyy");
                            IWTextRange dateofBirth = paragraph.AppendText(date);
                            dateofBirth.CharacterFormat.FontSize = 10;

                        }


                        paragraph = section.AddParagraph();
                        // This adds an empty, centered first footer paragraph. The agency address
                        // added later goes into a second footer paragraph.
                        paragraph = section.HeadersFooters.Footer.AddParagraph();
                        // This first footer paragraph gets no text, so the footer starts with an
                        // empty line above the agency address.
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        // This paragraph carries three answers on one line: prognosis, admission
                        // date and payer source.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 10;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // Admission Date and Payer Source each begin with a tab. They move along
                        // the same line as the prognosis instead of starting new lines.
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);

                        IWTextRange label1 = paragraph.AppendText("Client's health prognosis:  ");
                        label1.CharacterFormat.FontSize = 10;
                        label1.CharacterFormat.TextColor = Color.Black;
                        label1.CharacterFormat.Bold = true;
                        // With DischargePlanning null, the prognosis label is still printed with
                        // nothing after it.
                        if (data.DischargePlanning != null)
                        {
                            // Every non-blank prognosis across all DischargePlanning items is
                            // appended back to back with no separator.
                            foreach (var item in data.DischargePlanning)
                            {
                                if (!string.IsNullOrWhiteSpace(item.ClientHealthPrognosis))
                                {
                                    IWTextRange Label1Answer = paragraph.AppendText(item.ClientHealthPrognosis);
                                    Label1Answer.CharacterFormat.FontSize = 10;
                                    Label1Answer.CharacterFormat.TextColor = Color.Black;
                                }

                            }
                        }
                        // The Admission Date label is shown only when a date exists, and it is
                        // printed as received without any reformatting.
                        if (!string.IsNullOrWhiteSpace(data.admitionDate))
                        {
                            IWTextRange label2 = paragraph.AppendText("\t Admission Date:  ");
                            label2.CharacterFormat.FontSize = 10;
                            label2.CharacterFormat.TextColor = Color.Black;
                            label2.CharacterFormat.Bold = true;
                            IWTextRange label2Answer = paragraph.AppendText(data.admitionDate);
                            label2Answer.CharacterFormat.FontSize = 10;
                            label2Answer.CharacterFormat.TextColor = Color.Black;
                        }
                        // Unlike Admission Date, the Payer Source label is printed even when payer
                        // is null or holds only blank names, and then no value follows it.
                        IWTextRange label3 = paragraph.AppendText("\tPayer Source:  ");
                        label3.CharacterFormat.FontSize = 10;
                        label3.CharacterFormat.TextColor = Color.Black;
                        label3.CharacterFormat.Bold = true;
                        // Blank payer names are skipped, so they add no extra spaces to the line.
                        if (data.payer != null)
                        {
                            foreach (var item in data.payer)
                            {
                                if (!string.IsNullOrWhiteSpace(item.PayerName))
                                {
                                    // The padding spaces keep adjacent payer names apart. For
                                    // example, "A" and "B" become " A  B ".
                                    string payerName = " " + item.PayerName + " ";
                                    IWTextRange label3Answer = paragraph.AppendText(payerName);
                                    label3Answer.CharacterFormat.FontSize = 10;
                                    label3Answer.CharacterFormat.TextColor = Color.Black;
                                }

                            }
                        }

                        // The participation question gets a paragraph of its own. Its answers come
                        // from every DischargePlanning item, so several items print their answers
                        // one after another here.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 10;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);

                        IWTextRange label4 = paragraph.AppendText("Is client able to participate in the discharge planning process:    ");
                        label4.CharacterFormat.FontSize = 10;
                        label4.CharacterFormat.TextColor = Color.Black;
                        label4.CharacterFormat.Bold = true;
                        if (data.DischargePlanning != null)
                        {
                            foreach (var item in data.DischargePlanning)
                            {
                                if (!string.IsNullOrWhiteSpace(item.CanClientParticipateInTheDischargePlanningProcess))
                                {
                                    // The trailing space separates the answer from a reason
                                    // appended next. For example, "No" with the reason "Bedbound"
                                    // prints as "No Bedbound".
                                    IWTextRange Label4Answer = paragraph.AppendText(item.CanClientParticipateInTheDischargePlanningProcess + " ");
                                    Label4Answer.CharacterFormat.FontSize = 10;
                                    Label4Answer.CharacterFormat.TextColor = Color.Black;
                                }
                                // This exact, case-sensitive "No" match appends the reason right
                                // after the answer. Any other value, including "no", shows no
                                // reason.
                                if (item.CanClientParticipateInTheDischargePlanningProcess == "No")
                                {
                                    // Each item adds its own answer and reason, so with several
                                    // items the answer-and-reason pairs follow each other in this
                                    // one paragraph.
                                    IWTextRange label5 = paragraph.AppendText(item.WhyNotClientCanParticipateInDischargePlan);
                                    label5.CharacterFormat.FontSize = 10;
                                    label5.CharacterFormat.TextColor = Color.Black;
                                }

                            }
                        }

                        // The family question uses the same layout as the participation question
                        // above.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 10;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);

                        IWTextRange label6 = paragraph.AppendText("Is family present and participating in the discharge planning process:    ");
                        label6.CharacterFormat.FontSize = 10;
                        label6.CharacterFormat.TextColor = Color.Black;
                        label6.CharacterFormat.Bold = true;
                        if (data.DischargePlanning != null)
                        {
                            foreach (var item in data.DischargePlanning)
                            {
                                if (!string.IsNullOrWhiteSpace(item.IsFamilyPresentAndParticipatingInThePlanningProcess))
                                {
                                    // The trailing space keeps the family member's name, appended
                                    // next, apart from the answer. "Yes" followed by a name prints
                                    // as "Yes " and then the name.
                                    IWTextRange Label6Answer = paragraph.AppendText(item.IsFamilyPresentAndParticipatingInThePlanningProcess + " ");
                                    Label6Answer.CharacterFormat.FontSize = 10;
                                    Label6Answer.CharacterFormat.TextColor = Color.Black;
                                }

                                // The family member name is shown only when the answer is present
                                // and is not "No".
                                if (!string.IsNullOrWhiteSpace(item.IsFamilyPresentAndParticipatingInThePlanningProcess) && item.IsFamilyPresentAndParticipatingInThePlanningProcess != "No")
                                {
                                    // Any answer other than exactly "No", such as "Yes" or "no",
                                    // reaches this line, because the check above compares
                                    // case-sensitively.
                                    IWTextRange label7 = paragraph.AppendText(item.NameOfFamilyMember);
                                    label7.CharacterFormat.FontSize = 10;
                                    label7.CharacterFormat.TextColor = Color.Black;
                                }
                            }
                        }


                        // This heading paragraph starts the preferences block. The option lines
                        // that follow use 5 points of space above, against 10 here, so they read
                        // as one list under the heading.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 10;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);
                        // The five options below are fixed text printed on every report, whatever
                        // the client chose. The chosen ones appear as the 1st and 2nd preferences.
                        IWTextRange label8 = paragraph.AppendText("Discharge Preferences:    ");
                        label8.CharacterFormat.FontSize = 10;
                        label8.CharacterFormat.TextColor = Color.Black;
                        label8.CharacterFormat.Bold = true;
                        // Each fixed option gets a paragraph of its own with the same indents. Its
                        // wording does not depend on the record.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange label9 = paragraph.AppendText("Family Care: Client will be under the care of family for the forseeable future.");
                        label9.CharacterFormat.FontSize = 10;
                        label9.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange label10 = paragraph.AppendText("Nursing Home: Client will be transferred to a nursing facility or other residential facility.");
                        label10.CharacterFormat.FontSize = 10;
                        label10.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange label11 = paragraph.AppendText("Community Resources: Client will investigate alternative waiver programs and community resources available for care.");
                        label11.CharacterFormat.FontSize = 10;
                        label11.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange label12 = paragraph.AppendText("Private Arrangements: Client will contract with another provider.");
                        label12.CharacterFormat.FontSize = 10;
                        label12.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);
                        // This is the last fixed option. From here on, the lines draw their values
                        // from the record again.
                        IWTextRange label13 = paragraph.AppendText("PCP will determine: Client will discuss alternative with PCP.");
                        label13.CharacterFormat.FontSize = 10;
                        label13.CharacterFormat.TextColor = Color.Black;
                        // These are declared outside the null check, so the 1st and 2nd Preference
                        // lines below are printed even when DischargePlanning is null.
                        string firstChoiceOfArrangement = "";
                        string secondChoiceOfArrangement = "";
                        if (data.DischargePlanning != null)
                        {
                            // This paragraph receives no text. It only adds vertical space above
                            // the preference lines, and only when DischargePlanning is not null.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            // The negative right indent lets these preference lines run 2.55
                            // points into the right margin.
                            paragraph.ParagraphFormat.RightIndent = -2.55f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.BeforeSpacing = 10;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            // If several items hold a preference, the last non-blank one wins. The
                            // text stays "" when none is set.
                            foreach (var item in data.DischargePlanning)
                            {
                                if (!string.IsNullOrWhiteSpace(item.ChoiceOfArrangementOfFirstPreference))
                                {
                                    firstChoiceOfArrangement = item.ChoiceOfArrangementOfFirstPreference;
                                }
                                if (!string.IsNullOrWhiteSpace(item.ChoiceOfArrangementOfSecondPreference))
                                {
                                    secondChoiceOfArrangement = item.ChoiceOfArrangementOfSecondPreference;
                                }
                            }
                        }
                        // These are declared outside the loop so that the specific lines below can
                        // read them whether or not DischargePlanning is set.
                        string FirstPreferenceSpecifics = "";
                        string SecondPreferenceSpecifics = "";
                        if (data.DischargePlanning != null)
                        {
                            // Specifics follow the same rule: the last non-blank value wins.
                            foreach (var item in data.DischargePlanning)
                            {
                                if (!string.IsNullOrWhiteSpace(item.SpecificsOfFirstPreference))
                                {
                                    FirstPreferenceSpecifics = item.SpecificsOfFirstPreference;
                                }
                                if (!string.IsNullOrWhiteSpace(item.SpecificsOfSecondPreference))
                                {
                                    SecondPreferenceSpecifics = item.SpecificsOfSecondPreference;
                                }
                            }
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = -2.55f;
                        // Exactly 11-point line spacing clips anything taller than one text line,
                        // so long text keeps tight rows.
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        // A first choice of "Nursing Home" prints as "1st Preference:  Nursing
                        // Home". With no choice, only the label and its two spaces appear.
                        IWTextRange labelFirstPrefrence11 = paragraph.AppendText("1st Preference:  " + firstChoiceOfArrangement);
                        labelFirstPrefrence11.CharacterFormat.FontSize = 10;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = -2.55f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        IWTextRange labelFirstPrefrenceSpecifics11 = paragraph.AppendText("1st Specific:  " + FirstPreferenceSpecifics);
                        labelFirstPrefrenceSpecifics11.CharacterFormat.FontSize = 10;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = -2.55f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        // The 5 points of space after this line, more than the 2 used after the
                        // first-preference lines, separate the second preference from its
                        // specifics line.
                        paragraph.ParagraphFormat.AfterSpacing = 5f;
                        IWTextRange labelSecondPrefrence11 = paragraph.AppendText("2nd Preference:  " + secondChoiceOfArrangement);
                        labelSecondPrefrence11.CharacterFormat.FontSize = 10;
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = -2.55f;
                        // Unlike the three lines above, this one uses at-least spacing, so a
                        // taller line is not clipped. Its 10 points of space after it open the gap
                        // before the signature block.
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 10f;
                        IWTextRange labelSecondPrefrence11Specifics = paragraph.AppendText("2nd Specific:  " + SecondPreferenceSpecifics);
                        labelSecondPrefrence11Specifics.CharacterFormat.FontSize = 10;
                        // This formatted paragraph stays empty, because the signature block below
                        // starts a fresh paragraph. It only adds spacing.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = -2.55f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;

                        // Declared outside both try blocks so that the client loop and the nurse
                        // loop can each reuse it as the current signature entry.
                        GetSignatureListData signList;
                        // Failures while fetching or parsing client signatures are swallowed here,
                        // so the report is still produced, just without those signature rows.
                        try
                        {
                            // This paragraph is created before any signature is read, so it exists
                            // even when signature is null or empty. It then keeps default spacing,
                            // because the 25-point gap is set only when an image is drawn.
                            paragraph = section.AddParagraph();
                            if (data.signature != null)
                            {
                                foreach (var item in data.signature)
                                {
                                    signList = item;
                                    if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                                    {
                                        // The 25-point gap above is applied only when a client
                                        // signature image is drawn. Rows that have only text keep
                                        // the paragraph's default spacing.
                                        paragraph.ParagraphFormat.BeforeSpacing = 25f;
                                        // Both signature loops append into one shared paragraph.
                                        // With several signature entries, every image and date
                                        // line ends up in that same paragraph rather than in
                                        // separate rows.
                                        Stream signatureImageStream = await client.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync();
                                        IWPicture signatureImage = paragraph.AppendPicture(signatureImageStream);
                                        signatureImage.Height = 50;
                                        // Each signature image is drawn at 70 by 50 points, inline
                                        // in the paragraph.
                                        signatureImage.Width = 70;
                                    }
                                    // A date that DateTime.Parse rejects throws into the catch
                                    // below, which drops this row and every later client signature
                                    // entry.
                                    if (!string.IsNullOrWhiteSpace(signList.signDate))
                                    {
                                        DateTime dateTime = DateTime.Parse(signList.signDate);
                                        var date = dateTime.ToString("MM-dd-yyyy");
                                        // The first tab right-aligns the date at this 300-point
                                        // stop. The next two tabs fall on the document's default
                                        // stops, and the sixteen spaces then shift the name
                                        // further right.
                                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);
                                        // The tabs and padding line the date and client name up
                                        // under the "Date Signed" and "Client Name" captions
                                        // printed next.
                                        IWTextRange clientSignedDate = paragraph.AppendText("\t" + date + "\t\t                " + data.LastName + ", " + data.FirstName);
                                        clientSignedDate.CharacterFormat.FontSize = 10;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // ignore
                        }
                        // The caption sits close under the signature row, with 2 points above and
                        // 25 points below. The gap below is space before the nurse signatures
                        // start.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 25f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);
                        // This caption row must keep the same tab and space layout as the value
                        // row above it, or the columns drift.
                        IWTextRange clientSignName = paragraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
                        // The caption is bold so it reads as column headings for the plain values
                        // printed in the row above.
                        clientSignName.CharacterFormat.FontSize = 10;
                        clientSignName.CharacterFormat.Bold = true;
                        // Declared outside the try so that the caption built after the catch can
                        // still read it.
                        var designation = "";
                        // The nurse-signature block has the same rule: any failure only drops
                        // nurse rows and never aborts the report.
                        try
                        {
                            // Nurse images and nurse rows all go into this one paragraph, in the
                            // same way the client rows share theirs.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 5.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 12.96f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            if (data.signature != null)
                            {
                                foreach (var item in data.signature)
                                {
                                    signList = item;
                                    // designation is overwritten on each pass, so the caption
                                    // below always uses the last entry's value. It stays "" when
                                    // there are no signatures or the loop throws first.
                                    designation = signList.designation;
                                    // Nurse images use the same rule as client images: a URL must
                                    // be present and flagPhysical must be false.
                                    if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                                    {
                                        Stream nurseSignatureImageStream = await client.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync();
                                        IWPicture nurseSignatureImage = paragraph.AppendPicture(nurseSignatureImageStream);
                                        nurseSignatureImage.Height = 50;
                                        nurseSignatureImage.Width = 70;
                                    }
                                    // An entry without a nurseName prints no date or name text,
                                    // even when signDate is set, though its image may still be
                                    // drawn.
                                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                    {
                                        // A blank signDate prints the name with an empty date. An
                                        // unreadable signDate lands in the catch below, so the
                                        // nurse date and the rest of that signature loop are
                                        // skipped without any report.
                                        var date = string.IsNullOrWhiteSpace(signList.signDate) ? "" : DateTime.Parse(signList.signDate).ToString("MM-dd-yyyy");
                                        // The date lands on the 300-point right stop and the name
                                        // goes after the padding, matching the caption columns
                                        // printed next.
                                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);
                                        IWTextRange nurseDate = paragraph.AppendText("\t" + date + "\t\t                " + signList.nurseName);
                                        nurseDate.CharacterFormat.FontSize = 10;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //ignore
                        }
                        // This caption mirrors the client caption: the same 3.4-point indent, the
                        // same tab stop and the same spaced column text.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        // The negative first-line indent starts the caption 0.566 points left of
                        // the 3.4-point indent, at about 2.834 points.
                        paragraph.ParagraphFormat.FirstLineIndent = -0.566f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;

                        // With a designation of "RN", the caption reads "RN Signature", then the
                        // Date Signed column, then "RN" again under the name column.
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);
                        // The caption reuses the designation from the loop above. With an empty
                        // designation it reads " Signature" and ends with an empty name column.
                        IWTextRange clientSignName2 = paragraph.AppendText(designation + " Signature" + "\tDate Signed \t\t                " + designation);
                        clientSignName2.CharacterFormat.FontSize = 10;
                        clientSignName2.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        // This second footer paragraph holds every agency address. Entries are
                        // appended with no separator between them, so each new address starts
                        // right after the previous contact number.
                        paragraph = section.HeadersFooters.Footer.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        // With agencyAddress null, the footer keeps its two paragraphs and neither
                        // has any text.
                        if (data.agencyAddress != null)
                        {
                            foreach (var item in data.agencyAddress)
                            {
                                // Each agency address becomes one line, with the contact number on
                                // the next line. A null part prints as empty, leaving stray spaces
                                // or commas.
                                paragraph.AppendText(item.CompanyName + " " + item.Address + " " + item.AddressLine + " " + item.City + ", " + item.State + " " + item.Zip + "\n" + item.ContactNo).CharacterFormat.FontSize = 10;
                            }

                        }
                        // This centers the first footer paragraph, the one added when the client
                        // details were laid out.
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        //Rendering of the loaded document to PDF.
                        DocIORenderer renderer = new DocIORenderer();
                        // The Word document is fully converted before it is disposed, so disposing
                        // it here does not affect the PDF.
                        PdfDocument pdfDocument = renderer.ConvertToPDF(document);
                        // The renderer is needed only for ConvertToPDF and is released right after
                        // the conversion.
                        renderer.Dispose();
                        document.Dispose();
                        pdfDocument.Save(stream);
                        // The stream is rewound so that the save reads the PDF from its start and
                        // not from its end.
                        stream.Position = 0;
                        // The PDF was saved into the stream before Close. The bytes handed to the
                        // save service below are already complete in memory.
                        pdfDocument.Close();
                        // Every report is saved under the same file name. The name the file store
                        // returns is then used to build the upload URL.
                        await DependencyService.Get<ISave>().Save("Discharge_Plan.pdf", "application/pdf", stream);
                        var fileName = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Discharge_Plan.pdf");
                        // The returned name is appended by plain concatenation as the last path
                        // segment of the media URL, with no encoding.
                        string uploadUrl = "https://mediastore.example/media/" + fileName;
                        // A new uploader is created for each record, always with this instance's
                        // clientIndex.
                        PostPdfOnDashboard postPdfOnDashboard = new PostPdfOnDashboard(clientIndex);
                        // The dashboard file name is built from Settings.AssessmentDate, so all
                        // reports in one run share the same name.
                        postPdfOnDashboard.uploadPDFUrl(uploadUrl, "Discharge_Plan_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);

                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message and stack trace are tracked, keyed by the signed-in user's
                // email.
                Segment.Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties()
                {
                    {"User Email", Settings.Email },
                    {"Exception Message",ex.Message },
                    {"Exception ",ex.StackTrace },
                    {"Exception Class","DischargePlanReport/DischargePlan_Report" },

                });
            }
        }
    }
}
