/*
 * Builds a transportation policy acknowledgement for each discharge-plan record passed in. Each
 * one is a Syncfusion DocIO Word document that is converted to PDF, saved through the platform
 * ISave service, and then reported to the dashboard as a storage URL through PostPdfOnDashboard.
 * The constructor stores four values: the client index that selects the agency name from
 * Date_Shifts.AgencyName, the flagPhysical switch that leaves out signature images, and the report
 * id and client-report flag handed on to the upload. The record's logo, name, birth date,
 * transportation contact, signature entries and agency addresses go into paragraphs appended in
 * reading order. Several inner try blocks let one part of the page fail without stopping the page.
 * Anything else that throws ends the loop and is reported to Segment analytics.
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
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Drawing;
using Color = Syncfusion.Drawing.Color;
using Syncfusion.Pdf;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Holds the settings for one report run; MedTransport_Report does all the work and reads these
    /// fields for every record in the list.
    /// </summary>
    public class Transportation_Report
    {
        /// <summary>
        /// Index into Date_Shifts.AgencyName for every agency-name mention in the policy text, and
        /// also passed to PostPdfOnDashboard; an out-of-range value throws inside the loop and ends
        /// the run through the outer catch.
        /// </summary>
        private int clientIndex;
        /// <summary>
        /// When true, signature images are not downloaded or embedded, but signature dates and
        /// names are still written as text.
        /// </summary>
        private bool flagPhysical;

        /// <summary>
        /// Forwarded unchanged, together with isClientReport, to uploadPDFUrl for every generated
        /// PDF.
        /// </summary>
        private string strReportId = "";
        private bool isClientReport;

        /// <summary>
        /// Only stores its arguments; nothing is checked until MedTransport_Report runs.
        /// </summary>
        public Transportation_Report(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }

        /// <summary>
        /// Produces one PDF per list item, in list order, and does nothing for a null or empty
        /// list. Every item is saved under the same file name "Transportation_Policy.pdf", so each
        /// save, path lookup and upload for one item finishes before the next item's document
        /// replaces the file. The upload name is "Transportation_Policy_" plus
        /// Settings.AssessmentDate. The returned task completes normally even when an exception
        /// stopped the loop early.
        /// </summary>
        public async Task MedTransport_Report(List<GetDischargePlanList> dataList)
        {
            try
            {
                if (dataList != null)
                {
                    foreach (var patientDetail in dataList)
                    {
                        // Receives the PDF bytes once conversion is done; it is rewound before
                        // being handed to the save service.
                        MemoryStream stream = new MemoryStream();
                        WordDocument wordDocument = new WordDocument();
                        // EnsureMinimal gives the new document a section and paragraph, so
                        // LastSection is not null for the setup calls below.
                        wordDocument.EnsureMinimal();

                        // Margins of 15 points on every side and an A4 page; the same values are
                        // set again on the section variable further down.
                        wordDocument.LastSection.PageSetup.Margins.All = 15.0f;
                        wordDocument.LastSection.PageSetup.PageSize = PageSize.A4;
                        WSection section = wordDocument.LastSection;

                        section.PageSetup.PageStartingNumber = 1;

                        // Puts a right-aligned page number field at the top of each page; the
                        // restart flag below, with starting number 1, makes every PDF count from
                        // page 1.
                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);

                        PageNumberType formatter = section.PageSetup.PageNumbers;
                        section.PageSetup.RestartPageNumbering = true;
                        IWParagraph paragraph = section.AddParagraph();
                        section.PageSetup.Margins.All = 15.0f;
                        section.PageSetup.PageSize = PageSize.A4;
                        // One client per record, shared by the logo download and by both signature
                        // loops below.
                        HttpClient client = new HttpClient();
                        // No logo is drawn if the URL is blank or the response is not a success. A
                        // network exception here is not caught locally, so it ends the whole loop
                        // through the outer catch.
                        if (!string.IsNullOrWhiteSpace(patientDetail.LogoImage))
                        {
                            HttpResponseMessage logoResponse = await client.GetAsync(patientDetail.LogoImage);
                            if (logoResponse.IsSuccessStatusCode)
                            {
                                Stream imageStreamSource = await logoResponse.Content.ReadAsStreamAsync();
                                // The logo goes into the first body paragraph, centred and scaled
                                // to 80 by 60 points with square wrapping.
                                IWPicture picture3 = paragraph.AppendPicture(imageStreamSource);
                                picture3.HorizontalAlignment = ShapeHorizontalAlignment.Center;
                                picture3.Height = 60;
                                picture3.Width = 80;
                                picture3.TextWrappingStyle = TextWrappingStyle.Square;
                            }
                        }
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        IWTextRange textRange17 = paragraph.AppendText("Medicaid Waiver Program Transportation Policy");
                        textRange17.CharacterFormat.FontSize = 15;
                        textRange17.CharacterFormat.Bold = true;

                        // Client line: the right-aligned tab stop at 500 points means the "\t"
                        // before "DOB:" pushes the birth date to the right edge, while the name
                        // stays at the left.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 30F;
                        paragraph.ParagraphFormat.AfterSpacing = 0F;
                        paragraph.ParagraphFormat.Tabs.AddTab(500f, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange textRange16 = paragraph.AppendText("Client Name: ");
                        textRange16.CharacterFormat.FontSize = 10;
                        textRange16.CharacterFormat.TextColor = Color.Black;
                        textRange16.CharacterFormat.Bold = true;

                        // The name is only written when FirstName is non-blank and is shown last
                        // name first, for example LastName "Doe" and FirstName "Jane" give "Doe,
                        // Jane".
                        if (!string.IsNullOrWhiteSpace(patientDetail.FirstName))
                        {
                            paragraph.AppendText(
                                patientDetail.LastName + ", " + patientDetail.FirstName).CharacterFormat.FontSize = 10;
                        }

                        IWTextRange textRange18 = paragraph.AppendText("\t DOB: ");
                        textRange18.CharacterFormat.Bold = true;
                        textRange18.CharacterFormat.FontSize = 10;


                        // Parsed with the current culture and rewritten as month-day-year, so
                        // "1950-03-07" prints as "03-07-1950". Text that cannot be parsed throws
                        // to the outer catch and stops this and all later records.
                        if (!string.IsNullOrWhiteSpace(patientDetail.dOB))
                        {
                            DateTime sd = DateTime.Parse(patientDetail.dOB);
                            var day = sd.DayOfWeek;
                            string finalDateFormat = sd.ToString("MM-dd-yyyy");
                            paragraph.AppendText(finalDateFormat).CharacterFormat.FontSize = 10;
                        }

                        // Introductory policy paragraph, set 10 points below the client line. The
                        // text is built from the agency name at clientIndex followed by fixed
                        // sentences.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 10F;
                        paragraph.ParagraphFormat.AfterSpacing = 0F;
                        string str = Date_Shifts.AgencyName[clientIndex] +
                                     "  caregivers may offer transportation for running errands and shopping if they choose to do so.  The company does not perform maintenance or upkeep on any caregiver's vehicle, so we are unable to guarantee the safety, cleanliess or comfort of the vehicle or the caregiver/driver." +
                                     "If a client enters into a caregiver's vehicle, they do so at their own risk and will not hold the company liable against any accidents, incidents, injuries, loss or damages.  If transporation services are offered by the caregiver, the following guidelines must be followed:";
                        paragraph.ParagraphFormat.Tabs.AddTab(500f, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange textRange19 = paragraph.AppendText(str);
                        textRange19.CharacterFormat.FontSize = 10;
                        textRange19.CharacterFormat.TextColor = Color.Black;

                        // Each numbered rule and sub-item is its own paragraph with identical
                        // formatting and 2 points of spacing above and below. The numbers and
                        // letters are literal text with leading spaces, not a Word list, so
                        // inserting or removing a rule means editing the numbers in the later
                        // strings by hand.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph.ParagraphFormat.AfterSpacing = 2F;

                        IWTextRange textRange20 =
                            paragraph.AppendText(
                                "   1. Transportation will occur at maximum once per week if the caregiver agrees to provide the transportation.");
                        textRange20.CharacterFormat.FontSize = 10;
                        textRange20.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph.ParagraphFormat.AfterSpacing = 2F;

                        IWTextRange textRange21 =
                            paragraph.AppendText("   2. Transportation cannot exceed more than 10 miles round trip.");
                        textRange21.CharacterFormat.FontSize = 10;
                        textRange21.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph.ParagraphFormat.AfterSpacing = 2F;

                        // Rule 3 repeats the agency name twice and introduces the lettered
                        // sub-items a to f that follow.
                        IWTextRange textRange22 =
                            paragraph.AppendText("   3. " + Date_Shifts.AgencyName[clientIndex] +
                                                 " will NOT provide transportation to doctor's appointments without the written approval of the " +
                                                 Date_Shifts.AgencyName[clientIndex] +
                                                 " Administrator. Transportation to doctor's appointments must be made through Medicaid Transportation. Doctor's appointments include but are not limited to the.");
                        textRange22.CharacterFormat.FontSize = 10;
                        textRange22.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph.ParagraphFormat.AfterSpacing = 2F;

                        // Sub-items use six leading spaces instead of three, which is the only
                        // thing that indents them under rule 3.
                        IWTextRange textRange23 =
                            paragraph.AppendText("      a. Primary Care Physician");
                        textRange23.CharacterFormat.FontSize = 10;
                        textRange23.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph.ParagraphFormat.AfterSpacing = 2F;

                        IWTextRange textRange24 =
                            paragraph.AppendText("      b. Any Specialist Physician");
                        textRange24.CharacterFormat.FontSize = 10;
                        textRange24.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph.ParagraphFormat.AfterSpacing = 2F;

                        IWTextRange textRange25 =
                            paragraph.AppendText("      c. Physical or Occupational Therapy");
                        textRange25.CharacterFormat.FontSize = 10;
                        textRange25.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph.ParagraphFormat.AfterSpacing = 2F;

                        IWTextRange textRange26 =
                            paragraph.AppendText("      d. Chiropractors");
                        textRange26.CharacterFormat.FontSize = 10;
                        textRange26.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph.ParagraphFormat.AfterSpacing = 2F;

                        IWTextRange textRange27 =
                            paragraph.AppendText("      e. Dialysis");
                        textRange27.CharacterFormat.FontSize = 10;
                        textRange27.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph.ParagraphFormat.AfterSpacing = 2F;

                        IWTextRange textRange28 =
                            paragraph.AppendText("      f. Emergency Room");
                        textRange28.CharacterFormat.FontSize = 10;
                        textRange28.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph.ParagraphFormat.AfterSpacing = 2F;

                        // Rules 4 to 6 each insert the agency name at clientIndex, so an empty
                        // entry there leaves a gap in the sentence.
                        IWTextRange textRange29 =
                            paragraph.AppendText("   4. Transportation will not be provided to any person other than the client receiving service. No family members or friends may ride in the vehicle with a " +
                                                 Date_Shifts.AgencyName[clientIndex] + " employee.");
                        textRange29.CharacterFormat.FontSize = 10;
                        textRange29.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph.ParagraphFormat.AfterSpacing = 2F;

                        IWTextRange textRange30 =
                            paragraph.AppendText("   5. " + Date_Shifts.AgencyName[clientIndex] +
                                                 " employees will not run errands or do any other type of activity for any other member of the household.");
                        textRange30.CharacterFormat.FontSize = 10;
                        textRange30.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph.ParagraphFormat.AfterSpacing = 2F;

                        IWTextRange textRange31 =
                            paragraph.AppendText("   6. " + Date_Shifts.AgencyName[clientIndex] +
                                                 "  employees are prohibited from accepting any money for transportation from the client. Any client found to be paying the caregiver directly for transportation will be in danger of having services terminated.");
                        textRange31.CharacterFormat.FontSize = 10;
                        textRange31.CharacterFormat.TextColor = Color.Black;

                        // Acknowledgement paragraph; 5 points above and none below, so the contact
                        // lines that follow sit close under it.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 5F;
                        paragraph.ParagraphFormat.AfterSpacing = 0F;

                        IWTextRange textRange32 =
                            paragraph.AppendText(
                                "By digitally signing this form and physically signing the Document Confirmation Form, I understand the above listed rules about transportation. I also acknowledge that I will contact Medicaid Transportation to schedule transportation to doctor's appointments and that I must schedule at least 3 days prior to the appointment. I understand that if I fail to make those arrangements, " +
                                Date_Shifts.AgencyName[clientIndex] +
                                " employees will not provide that transportation and that I will have to make arrangements with family or friends.");
                        textRange32.CharacterFormat.FontSize = 10;
                        textRange32.CharacterFormat.TextColor = Color.Black;
                        // Builds the transportation contact lines. An exception in this block is
                        // swallowed, so the signature sections still get built.
                        try
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73F;
                            paragraph.ParagraphFormat.RightIndent = 7.73F;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11F;
                            paragraph.ParagraphFormat.BeforeSpacing = 5F;
                            paragraph.ParagraphFormat.AfterSpacing = 0F;
                            // Both paragraphs are added even when TransportationName is blank;
                            // they then stay empty but still take up their spacing, including the
                            // 25 points after the second.
                            if (!string.IsNullOrWhiteSpace(patientDetail.TransportationName))
                            {
                                IWTextRange textRange33 = paragraph.AppendText("I have been given the number for " +
                                                                               patientDetail.TransportationName +
                                                                               " to call to schedule transportation to doctor's appointments.");

                                textRange33.CharacterFormat.FontSize = 10;
                                textRange33.CharacterFormat.TextColor = Color.Black;
                            }

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73F;
                            paragraph.ParagraphFormat.RightIndent = 7.73F;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11F;
                            paragraph.ParagraphFormat.BeforeSpacing = 10F;
                            paragraph.ParagraphFormat.AfterSpacing = 25F;
                            if (!string.IsNullOrWhiteSpace(patientDetail.TransportationName))
                            {
                                // The custom pattern only reshapes a numeric value, for example
                                // 5551234567 becomes "(555) 123-4567"; a string argument is
                                // written unchanged.
                                IWTextRange textRange34 =
                                    paragraph.AppendText(patientDetail.TransportationName + " -  " +
                                                         string.Format("{0:(###) ###-####}",
                                                             patientDetail.TransportationContactNo));
                                textRange34.CharacterFormat.FontSize = 10;
                                textRange34.CharacterFormat.TextColor = Color.Black;
                            }
                        }
                        catch (Exception e)
                        {
                        }

                        // Client signature row. A single paragraph is created before the loop, so
                        // every signature entry appends its image and text into that same
                        // paragraph one after another.
                        try
                        {
                            paragraph = section.AddParagraph();
                            if (patientDetail.signature != null)
                            {
                                foreach (var signList in patientDetail.signature)
                                {
                                    // An image is drawn only when a client signature URL is
                                    // present and flagPhysical is false; the 25 points of space
                                    // above are set only in that case.
                                    if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                                    {
                                        paragraph.ParagraphFormat.BeforeSpacing = 25F;
                                        // The response status is not checked before reading the
                                        // stream. If the download or image insertion throws, the
                                        // catch below drops the rest of this row.
                                        Stream signStream = await client.GetAsync(signList.ClientSignatureURL).Result
                                            .Content.ReadAsStreamAsync();

                                        IWPicture picture4 = paragraph.AppendPicture(signStream);
                                        picture4.Height = 50f;
                                        picture4.Width = 70f;
                                    }

                                    // The date and client name are aligned by tabs against the
                                    // 300-point right tab stop. They line up under the labels
                                    // written in the next paragraph, which uses the same tab stop
                                    // and the same tab and space layout. Each entry adds that stop
                                    // again at the same position.
                                    if (!string.IsNullOrWhiteSpace(signList.signDate))
                                    {
                                        DateTime sd = DateTime.Parse(signList.signDate);
                                        var day = sd.DayOfWeek;
                                        string finalDateFormat = sd.ToString("MM-dd-yyyy");
                                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right,
                                            TabLeader.NoLeader);
                                        paragraph.AppendText("\t" + finalDateFormat + "\t\t                " +
                                                             patientDetail.LastName + ", " + patientDetail.FirstName)
                                            .CharacterFormat.FontSize = 10;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                        }


                        // Bold label row for the client signature. Its "\tDate Signed \t\t"
                        // spacing must stay in step with the value text above, or the columns stop
                        // lining up.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4F;
                        paragraph.ParagraphFormat.RightIndent = -0.85F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph.ParagraphFormat.AfterSpacing = 25F;
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange textRange35 =
                            paragraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
                        textRange35.CharacterFormat.FontSize = 10;
                        textRange35.CharacterFormat.Bold = true;
                        // Ends up holding the designation of the last signature entry processed,
                        // and is used for the second label row. It stays empty if there are no
                        // entries or the block throws before the first assignment.
                        string designation = "";
                        try
                        {
                            // Signature row for the second signer, built the same way as the
                            // client row: one shared paragraph for all entries.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 5.4F;
                            paragraph.ParagraphFormat.RightIndent = -0.85F;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 12.96F;
                            paragraph.ParagraphFormat.BeforeSpacing = 10F;
                            paragraph.ParagraphFormat.AfterSpacing = 0F;

                            if (patientDetail.signature != null)
                            {
                                foreach (var signList in patientDetail.signature)
                                {
                                    designation = signList.designation;
                                    // Same image rule as the client row, using the second signer's
                                    // signature URL and the same flagPhysical switch.
                                    if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                                    {
                                        Stream signStream = await client.GetAsync(signList.NurseSignatureURL)
                                            .Result.Content.ReadAsStreamAsync();

                                        IWPicture picture4 = paragraph.AppendPicture(signStream);
                                        picture4.Height = 50f;
                                        picture4.Width = 70f;
                                    }

                                    // The check is on nurseName, but the date parsed is signDate.
                                    // A blank or unreadable signDate throws into the catch below,
                                    // leaving that entry's text and any later entries out.
                                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                    {
                                        DateTime sd = DateTime.Parse(signList.signDate);
                                        var day = sd.DayOfWeek;
                                        string finalDateFormat = sd.ToString("MM-dd-yyyy");
                                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right,
                                            TabLeader.NoLeader);
                                        paragraph.AppendText("\t" + finalDateFormat + "\t\t                " +
                                                             signList.nurseName).CharacterFormat.FontSize = 10;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                        }


                        // Bold label row under the second signer. The small negative first-line
                        // indent pulls its first line slightly left of the 3.4-point left indent.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4F;
                        paragraph.ParagraphFormat.RightIndent = -0.85F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph.ParagraphFormat.AfterSpacing = 2F;
                        paragraph.ParagraphFormat.FirstLineIndent = -0.566F;
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);
                        // The designation appears both as the label prefix and in the name column;
                        // for example "Nurse" gives "Nurse Signature", then "Date Signed", then
                        // "Nurse". An empty designation leaves just " Signature".
                        IWTextRange textRange36 =
                            paragraph.AppendText(designation +
                                                 " Signature\tDate Signed \t\t                " + designation);
                        textRange36.CharacterFormat.FontSize = 10;
                        textRange36.CharacterFormat.Bold = true;

                        // The first call adds an empty body paragraph after the labels. The
                        // paragraph kept for use is the one added to the section footer, so the
                        // agency address repeats on every page.
                        paragraph = section.AddParagraph();
                        paragraph = section.HeadersFooters.Footer.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        // Every agency address is appended into the same footer paragraph. The
                        // "\n" puts each contact number on its own line, and the next address
                        // follows straight after it with no separator.
                        if (patientDetail.agencyAddress != null)
                        {
                            foreach (var address in patientDetail.agencyAddress)
                            {
                                paragraph.AppendText(address.CompanyName + " " + address.Address + " " +
                                                     address.AddressLine + " " + address.City + ", " +
                                                     address.State + " " + address.Zip +
                                                     "\n" + address.ContactNo).CharacterFormat.FontSize = 10;
                            }
                        }

                        // Centres the footer's first paragraph as well as the one just configured.
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment =
                            HorizontalAlignment.Center;
                        // The renderer and Word document are disposed once conversion returns,
                        // before the PDF is saved. The PDF is written into the stream, which is
                        // rewound to position 0 so the save service reads it from the start, and
                        // only then is the PDF closed.
                        DocIORenderer render = new DocIORenderer();
                        PdfDocument pdfDocument = render.ConvertToPDF(wordDocument);

                        render.Dispose();
                        wordDocument.Dispose();
                        pdfDocument.Save(stream);
                        stream.Position = 0;
                        pdfDocument.Close();
                        // The platform save service receives the fixed file name and MIME type. It
                        // must finish before the path lookup below, which looks up that same file
                        // name.
                        await DependencyService.Get<ISave>().Save("Transportation_Policy.pdf", "application/pdf", stream);

                        // The returned path is appended to the storage base URL. That URL is
                        // passed to uploadPDFUrl, which is called without await, so the loop moves
                        // on without waiting for its result.
                        string path = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Transportation_Policy.pdf");
                        string webUrl = "https://media-storage.example/media/" + path;
                        PostPdfOnDashboard pdfpost = new PostPdfOnDashboard(this.clientIndex);
                        pdfpost.uploadPDFUrl(webUrl, "Transportation_Policy_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
                    }
                }
            }
            catch (Exception e)
            {
                // Reached by any exception that the inner try blocks did not swallow. The message
                // and stack trace are tracked under Settings.Email, any remaining records are
                // skipped, and the caller sees a successfully completed task.
                Segment.Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties()
                {
                    {"User Email",Settings.Email},
                    {"Exception Message",e.Message},
                    {"Exception ",e.StackTrace},
                    {"Exception Class","MedTransport_Report"}
                });
            }
        }
    }
}
