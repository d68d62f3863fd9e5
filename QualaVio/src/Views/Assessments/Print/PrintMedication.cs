/*
 * Turns each medication-profile record it is given into a PDF. MedicationProfile builds one
 * Syncfusion DocIO WordDocument per record from top to bottom, renders it with DocIORenderer,
 * saves it through the ISave dependency service and passes the stored file's name to
 * PostPdfOnDashboard. The header, contact lines, allergies, vitals, medication table, signature
 * lines, Notes page and agency footer all go into one section, and most blocks are skipped when
 * their field is blank. The constructor values never change, while SignDate is written in the
 * signature block and read when the upload name is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Drawing;
using Syncfusion.Pdf;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Builds the medication profile for one client as a Word document with Syncfusion DocIO,
    /// converts it to PDF, saves it on the device and registers the stored file on the client's
    /// dashboard.
    /// </summary>
    public class PrintMedication

    {
        /// <summary>
        /// Handed unchanged to the PostPdfOnDashboard constructor at the end of each record;
        /// nothing that builds the document reads it.
        /// </summary>
        private int clientIndex;
        private  bool flagPhysical;
        /// <summary>
        /// Passed as the last argument of uploadPDFUrl for every record; it has no effect on the
        /// PDF's content.
        /// </summary>
        private bool isClientReport;
        private string strReportId = "";
        /// <summary>
        /// Shared by every record this instance processes and never reset between them. A record
        /// whose signature entries carry no date keeps the date left by an earlier record, so its
        /// upload name repeats that earlier date. Only a new instance starts from the empty string.
        /// </summary>
        private string SignDate = "";
        /// <summary>
        /// clientIndex and isClientReport are passed to PostPdfOnDashboard, and strReportId becomes
        /// the report id of the upload. When flagPhysical is true, the acknowledgement text and
        /// both signature images are left out and extra space is added before the signature lines.
        /// </summary>
        public PrintMedication(int clientIndex,bool flagPhysical,string strReportId, bool isClientReport)
        {
            // No argument is checked here. A null strReportId or any clientIndex goes straight
            // through to the upload call, and the same values apply to every record of every later
            // MedicationProfile call on this instance.
            this.flagPhysical= flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;


        }
        /// <summary>
        /// Every entry of dataList runs the whole pipeline: it adds content, renders the PDF, saves
        /// it and uploads it. An empty list adds no content and produces no file. A null list
        /// throws, and the outer catch reports it to Segment.
        /// </summary>
        public async Task MedicationProfile(List<GetMedicationProfileReport.GetMedicationList> dataList)
        {
            // Any exception that the inner catches do not handle ends up here and is only tracked
            // in Segment. The caller never sees it, and no PDF is saved for that entry.
            try
            {
                // Records are processed one after another, and each finishes its save before the
                // next begins. A null record throws NullReferenceException at its first field
                // read. Because the try encloses the whole loop, that exception, or any other one
                // that no inner catch takes, stops all the remaining records too, not only the
                // current one.
                foreach (var value in dataList)
                {
                // The PDF is written into this stream. It is rewound after the save so ISave reads
                // the file from its first byte.
                MemoryStream stream = new MemoryStream();
                //New instance of the Word document is created
                WordDocument wordDocument = new WordDocument();
                //Ensure optimal number of empty elements are needed to render Doc and Docx docuemnts
                wordDocument.EnsureMinimal();
                //Adding default margins of 15 points on all sides
                wordDocument.LastSection.PageSetup.Margins.All = 15;
                //Adding page size
                wordDocument.LastSection.PageSetup.PageSize = Syncfusion.DocIO.DLS.PageSize.A4;

                //Particular section is created
                WSection section = wordDocument.LastSection;
                //Page starting number is set to 1
                section.PageSetup.PageStartingNumber = 1;

                // Page numbers are placed at the right of the section header. They restart at 1
                // because of PageStartingNumber and RestartPageNumbering.
                section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                //Starting page number will restart at this page
                WPageNumber startNumber = section.PageSetup.PageNumbers;
                // Each record's document has only this one section, so page 1 of every PDF is the
                // first page of this section.
                section.PageSetup.RestartPageNumbering = true;
                IWParagraph paragraph = section.AddParagraph();
                // The body paragraph created above stays empty. From here on, paragraph points
                // into the header, so the logo, title, client name and DOB repeat on every page.
                paragraph = section.HeadersFooters.Header.AddParagraph();
                // Centre alignment is set on the header paragraph as a whole, so the title and the
                // client line appended to it below are centred at the top of every page.
                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                // One HttpClient is shared for the logo and every signature image. Each fetch
                // blocks on .Result, and a failed request throws into the outer catch.
                HttpClient cl = new HttpClient();

                    
                    // The logo is fetched only when a URL is present. Otherwise the header starts
                    // directly with the title.
                    if (!string.IsNullOrWhiteSpace(value.LogoImage))
                    {

                        // The downloaded image is drawn at a fixed 80 x 60 points whatever its
                        // real size, so any other aspect ratio will look stretched. An error
                        // status leaves the logo out.
                        HttpResponseMessage logoResponse = cl.GetAsync(value.LogoImage).Result;
                        if (logoResponse.IsSuccessStatusCode)
                        {
                        // The body is read only after a success status, and the stream goes to
                        // DocIO as it is, so whatever the server returns with a success status is
                        // treated as image data.
                        Stream image = await logoResponse.Content.ReadAsStreamAsync();
                        IWPicture picture;
                        picture = paragraph.AppendPicture(image);
                        picture.HorizontalAlignment = ShapeHorizontalAlignment.Center;
                        picture.Height = 60;
                        picture.Width = 80;
                        // Square wrapping turns the picture into a floating shape with text
                        // wrapped around its box, rather than an inline character on the title
                        // line.
                        picture.TextWrappingStyle = Syncfusion.DocIO.DLS.TextWrappingStyle.Square;
                        }


                    }
                    // The title, name and DOB share the header paragraph, and the "\n" in the next
                    // text starts a new line inside that same paragraph.
                    IWTextRange Programtext = paragraph.AppendText("Medication Profile");
                    // The title is the largest text in the document: 15 points, against 12 for the
                    // section headings and 10 for body text and table cells.
                    Programtext.CharacterFormat.FontSize = 15;
                    Programtext.CharacterFormat.Bold = true;
                    paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                    // The leading line break puts "Client Name:" on a new line under the title.
                    // Because it sits in the header, this label and the DOB label repeat on every
                    // page even when both values are blank.
                    IWTextRange nameText1 = paragraph.AppendText("\nClient Name: ");
                    nameText1.CharacterFormat.FontSize = 10;
                    nameText1.CharacterFormat.TextColor = Color.Black;
                    nameText1.CharacterFormat.Bold = true;
                    // The name is printed only when FirstName has a value. A record with only
                    // LastName shows the label with nothing after it.
                    if (!string.IsNullOrWhiteSpace(value.FirstName))
                    {

                        // Last name comes first, for example "Smith, Ann".
                        IWTextRange nameText = paragraph.AppendText(value.LastName + ", " + value.FirstName);
                        nameText.CharacterFormat.FontSize = 10;
                    }
                    // Four plain spaces, not a tab, separate the name from the DOB label, so the
                    // label's position moves with the length of the name. The label prints even
                    // when dOB is blank.
                    IWTextRange nameTextdob = paragraph.AppendText("    DOB: ");
                    nameTextdob.CharacterFormat.Bold = true;
                    nameTextdob.CharacterFormat.FontSize = 10;
                    if (!string.IsNullOrWhiteSpace(value.dOB))
                    {

                        // DateTime.Parse follows the device culture. Text it cannot parse throws,
                        // which drops the whole entry into the outer catch. day and day2 are never
                        // used.
                        DateTime dateDOB = DateTime.Parse(value.dOB);
                        DayOfWeek day = dateDOB.DayOfWeek;
                        string day2 = day.ToString();
                        // Dates print as month-day-year, so 1990-03-05 becomes "03-05-1990".
                        string dateDOBvalue = dateDOB.ToString("MM-dd-yyyy");
                        IWTextRange dobText1 = paragraph.AppendText(dateDOBvalue);
                        dobText1.CharacterFormat.FontSize = 10;
                    }
                    // From here on, paragraphs go into the body again and no longer into the
                    // header.
                    paragraph = section.AddParagraph();
                    // From here down, every body paragraph repeats the same block of format
                    // settings by hand instead of sharing a style. The only style in the document
                    // is SimpleSmall, which the table cells use, so a layout change to the body
                    // text must be made in each block.
                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                    // The 7.73-point indents on both sides are repeated on every body paragraph so
                    // the text lines up with the table, which is indented 10 points.
                    paragraph.ParagraphFormat.LeftIndent = 7.73f;
                    paragraph.ParagraphFormat.RightIndent = 7.73f;
                    // The same LineSpacingRule and LineSpacing pair is repeated on every body
                    // paragraph. The signature-area paragraphs further down use the Exactly rule
                    // instead, which sets each line to a given height in points whatever the font.
                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                    paragraph.ParagraphFormat.LineSpacing = 11;
                    // Spacing goes above each contact line and none below it, so each line is
                    // separated from the one above by 5 points. The allergy paragraph later uses
                    // 10 to open a wider gap.
                    paragraph.ParagraphFormat.BeforeSpacing = 5;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    // This right tab at 500 points pushes the text after "\t" toward the right
                    // edge of the A4 text area.
                    paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                    // The Case Manager label prints even when no name follows, so a record without
                    // a case manager still shows the label with an empty space after it.
                    IWTextRange nameText3 = paragraph.AppendText("Case Manager:");
                    nameText3.CharacterFormat.Bold = true;
                    nameText3.CharacterFormat.FontSize = 10;
                    if (!string.IsNullOrWhiteSpace(value.CaseManagerFName))
                    {

                        // The case manager is printed only when a first name exists, in the same
                        // "Last, First" order as the client.
                        IWTextRange nameText2 = paragraph.AppendText(value.CaseManagerLName + ", " + value.CaseManagerFName);
                        nameText2.CharacterFormat.FontSize = 10;
                    }
                    // The tab moves to the right-justified stop at 500 points set above. Text
                    // after it ends at that stop instead of starting there, so a longer phone
                    // number grows leftward toward the case manager's name.
                    IWTextRange nameText4 = paragraph.AppendText("\tCase Manager Phone # ");
                    nameText4.CharacterFormat.Bold = true;
                    nameText4.CharacterFormat.FontSize = 10;
                    if (!string.IsNullOrWhiteSpace(value.CaseManagerPhoneNo))
                    {

                        IWTextRange nameText32 = paragraph.AppendText(value.CaseManagerPhoneNo);
                        nameText32.CharacterFormat.FontSize = 10;
                    }
                    // Each new paragraph gets none of the previous one's tab stops or spacing,
                    // which is why the whole format block and the 500-point tab are set again for
                    // the physician line.
                    paragraph = section.AddParagraph();
                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                    paragraph.ParagraphFormat.LeftIndent = 7.73f;
                    paragraph.ParagraphFormat.RightIndent = 7.73f;
                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                    paragraph.ParagraphFormat.LineSpacing = 11;
                    paragraph.ParagraphFormat.BeforeSpacing = 5;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                    // The physician label is written before the try below, so it stays in the
                    // document even when reading PhysicianDetail fails partway.
                    IWTextRange nameText5 = paragraph.AppendText("Physician Name: ");
                    nameText5.CharacterFormat.FontSize = 10;
                    nameText5.CharacterFormat.Bold = true;
                    nameText5.CharacterFormat.TextColor = Color.Black;

                    // A failure while reading the physician data is swallowed here, so the rest of
                    // the profile still renders without that part.
                    try
                    {
                        // A null PhysicianDetail leaves the label with nothing after it and also
                        // skips the phone part, because both loops check for null on their own.
                        if (value.PhysicianDetail != null)
                        {
                            // Every physician with a first name is appended to the same line with
                            // no separator. Two physicians run together, for example "Ann LeeBob
                            // Ray".
                            foreach (var item in value.PhysicianDetail)
                            {
                                if (!string.IsNullOrWhiteSpace(item.FirstName))
                                {
                                    // A physician whose LastName is null prints as the first name
                                    // followed by one space, because string concatenation turns
                                    // null into empty text.
                                    IWTextRange nameText = paragraph.AppendText(item.FirstName + " " + item.LastName);
                                    nameText.CharacterFormat.FontSize = 10;
                                    nameText.CharacterFormat.TextColor = Color.Black;
                                }
                            }

                        }

                        // Only one phone is printed: the last non-blank PhoneNo in the list wins.
                        // If none has a value, the label is left out too.
                        if (value.PhysicianDetail != null)
                        {
                            string ph = "";
                            foreach (var item in value.PhysicianDetail)
                            {
                                if (!string.IsNullOrWhiteSpace(item.PhoneNo))
                                {
                                    ph = item.PhoneNo;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(ph))
                            {
                                // The phone shares the line with the physician names and starts
                                // after this tab, which aims at the right stop at 500 points, so
                                // the number ends near the right edge like the case manager phone
                                // above.
                                IWTextRange nameText = paragraph.AppendText("\tPhysician Phone: ");
                                nameText.CharacterFormat.FontSize = 10;
                                nameText.CharacterFormat.Bold = true;
                                nameText.CharacterFormat.TextColor = Color.Black;

                                IWTextRange physicianPhoneText = paragraph.AppendText(ph);
                                physicianPhoneText.CharacterFormat.FontSize = 10;
                                physicianPhoneText.CharacterFormat.TextColor = Color.Black;
                            }


                        }
                    }
                    catch(Exception ex)
                    {

                    }
                    // The "Last Physician Visit" line appears only when a date is present. A date
                    // that cannot be parsed throws into the outer catch, not into the physician
                    // catch.
                    if (!string.IsNullOrWhiteSpace(value.dateOfAppointment))
                    {
                        // The visit line gets its own paragraph. It is the only contact line with
                        // 5 points after it, which adds a small extra gap before the pharmacy
                        // line.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 5;

                        // DateTime.Parse keeps any time part in the text, but the MM-dd-yyyy
                        // format below drops it, so only the calendar date prints.
                        DateTime dateappointment = DateTime.Parse(value.dateOfAppointment);
                        DayOfWeek day = dateappointment.DayOfWeek;
                        string day2 = day.ToString();
                        string dateofappointmentvalue = dateappointment.ToString("MM-dd-yyyy");
                        IWTextRange nametext5 = paragraph.AppendText("Last Physician Visit ");
                        nametext5.CharacterFormat.FontSize = 10;
                        nametext5.CharacterFormat.Bold = true;
                        nametext5.CharacterFormat.TextColor = Color.Black;
                        IWTextRange nameText = paragraph.AppendText(dateofappointmentvalue);
                        nameText.CharacterFormat.FontSize = 10;
                        nameText.CharacterFormat.TextColor = Color.Black;

                    }
                    // This pharmacy paragraph is always added, so when PharmacyName and Phone are
                    // both blank it leaves an empty line between the contact lines and the
                    // allergies.
                    paragraph = section.AddParagraph();
                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                    paragraph.ParagraphFormat.LeftIndent = 7.73f;
                    paragraph.ParagraphFormat.RightIndent = 7.73f;
                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                    paragraph.ParagraphFormat.LineSpacing = 11;
                    paragraph.ParagraphFormat.BeforeSpacing = 5;
                    paragraph.ParagraphFormat.AfterSpacing = 0;

                    // The pharmacy line is built in one paragraph. When PharmacyName is blank, the
                    // tab stop is never added, so "\tPharmacy Phone" falls on a default tab
                    // position.
                    if (!string.IsNullOrWhiteSpace(value.PharmacyName))
                    {
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                        IWTextRange nameText11 = paragraph.AppendText("Pharmacy Name: ");
                        nameText11.CharacterFormat.FontSize = 10;
                        nameText11.CharacterFormat.Bold = true;
                        nameText11.CharacterFormat.TextColor = Color.Black;

                        IWTextRange nameText = paragraph.AppendText(value.PharmacyName);
                        nameText.CharacterFormat.FontSize = 10;
                    }
                    // Phone is checked on its own. A phone without a pharmacy name prints as a
                    // line that starts with the tab and the "Pharmacy Phone:" label.
                    if (!string.IsNullOrWhiteSpace(value.Phone))
                    {
                        IWTextRange nameText112 = paragraph.AppendText("\tPharmacy Phone: ");
                        nameText112.CharacterFormat.FontSize = 10;
                        nameText112.CharacterFormat.Bold = true;
                        nameText112.CharacterFormat.TextColor = Color.Black;

                        IWTextRange pharmacyPhoneText = paragraph.AppendText(value.Phone);
                        pharmacyPhoneText.CharacterFormat.FontSize = 10;
                    }
                    // The 10 points before this paragraph open a wider gap above the allergy block
                    // than the 5 used between contact lines.
                    paragraph = section.AddParagraph();
                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                    paragraph.ParagraphFormat.LeftIndent = 7.73f;
                    paragraph.ParagraphFormat.RightIndent = 7.73f;
                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                    paragraph.ParagraphFormat.LineSpacing = 11;
                    paragraph.ParagraphFormat.BeforeSpacing = 10;
                    paragraph.ParagraphFormat.AfterSpacing = 0;

                    IWTextRange allergiesText = paragraph.AppendText("Allergies: ");
                    allergiesText.CharacterFormat.FontSize = 10;
                    allergiesText.CharacterFormat.Bold = true;
                    allergiesText.CharacterFormat.TextColor = Color.Black;

                    // A null or empty AllergyInformation prints "NKA" right after the "Allergies:" label.
                    // Otherwise each category gets its own line, and a blank category shows "NKA".
                    if (value.AllergyInformation != null && value.AllergyInformation.Any())
                    {
                        // Only the first AllergyInformation entry is read.
                        if (value.AllergyInformation[0].otherAllergies != null)
                        { 
                        List<string> arrallergy = new List<string>();
                        // An item whose allergyName is null is still added, and string.Join writes
                        // null as empty text, so the names Latex, null and Dust print as "Latex, ,
                        // Dust". A null item itself throws here, and because no catch is nearer
                        // than the outer one, that stops the whole run.
                        foreach (var item in value.AllergyInformation[0].otherAllergies)
                        {
                            arrallergy.Add(item.allergyName);
                        }
                            // This paragraph is added even when otherAllergies is empty, which
                            // leaves a blank line under the label.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.BeforeSpacing = 0;
                            paragraph.ParagraphFormat.AfterSpacing = 0;
                            if (arrallergy.Count > 0)
                            {
                                
                                // Names are joined with commas, so "Latex" and "Dust" print as
                                // "Latex, Dust".
                                IWTextRange nameText = paragraph.AppendText("\t"+string.Join(", ", arrallergy));
                                nameText.CharacterFormat.FontSize = 10;
                                nameText.CharacterFormat.TextColor = Color.Black;
                            }
                        }
                        // Once any allergy entry exists, each of the three categories always gets
                        // a line of its own, with its text when present and NKA otherwise. So a
                        // record with only food allergies still shows "Medications: NKA" and
                        // "Environmental: NKA".
                        if (!string.IsNullOrWhiteSpace(value.AllergyInformation[0].MedicalAllergy))
                        {
                            // The leading tab in each category label indents it under
                            // "Allergies:". No custom stop is added to these category paragraphs,
                            // so the tab lands on the paragraph's default stop.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.BeforeSpacing = 0;
                            paragraph.ParagraphFormat.AfterSpacing = 0;


                            IWTextRange nameText81 = paragraph.AppendText("\tMedications: ");
                            nameText81.CharacterFormat.FontSize = 10;
                            nameText81.CharacterFormat.TextColor = Color.Black;
                            nameText81.CharacterFormat.Bold = true;

                            IWTextRange nameText = paragraph.AppendText(value.AllergyInformation[0].MedicalAllergy);
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }
                        else
                        {

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.BeforeSpacing = 0;
                            paragraph.ParagraphFormat.AfterSpacing = 0;
                            IWTextRange nameText81 = paragraph.AppendText("\tMedications: ");
                            nameText81.CharacterFormat.FontSize = 10;
                            nameText81.CharacterFormat.TextColor = Color.Black;
                            nameText81.CharacterFormat.Bold = true;

                            IWTextRange nameText85 = paragraph.AppendText("NKA");
                            nameText85.CharacterFormat.FontSize = 10;
                            nameText85.CharacterFormat.TextColor = Color.Black;
                        }
                        // Food and environmental lines have 2 points before and after them, while
                        // the medications line has none, so the medications line sits closest to
                        // the allergy names above it.
                        if (!string.IsNullOrWhiteSpace(value.AllergyInformation[0].FoodAllergy))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.BeforeSpacing = 2;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText81 = paragraph.AppendText("\tFood: ");
                            nameText81.CharacterFormat.FontSize = 10;
                            nameText81.CharacterFormat.TextColor = Color.Black;
                            nameText81.CharacterFormat.Bold = true;

                            IWTextRange nameText = paragraph.AppendText(value.AllergyInformation[0].FoodAllergy);
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }
                        else
                        {

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.BeforeSpacing = 2;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText81 = paragraph.AppendText("\tFood: ");
                            nameText81.CharacterFormat.FontSize = 10;
                            nameText81.CharacterFormat.TextColor = Color.Black;
                            nameText81.CharacterFormat.Bold = true;

                            IWTextRange nameText85 = paragraph.AppendText("NKA");
                            nameText85.CharacterFormat.FontSize = 10;
                            nameText85.CharacterFormat.TextColor = Color.Black;
                        }
                        if(!string.IsNullOrWhiteSpace(value.AllergyInformation[0].EnvironmentalAllergy))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.BeforeSpacing = 2;
                            paragraph.ParagraphFormat.AfterSpacing = 2;

                            IWTextRange nameText81 = paragraph.AppendText("\tEnvironmental: ");
                            nameText81.CharacterFormat.FontSize = 10;
                            nameText81.CharacterFormat.TextColor = Color.Black;
                            nameText81.CharacterFormat.Bold = true;

                            IWTextRange nameText = paragraph.AppendText(value.AllergyInformation[0].EnvironmentalAllergy);
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor =Color .Black;
                        }
                        else
                        {

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.BeforeSpacing = 2;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText81 = paragraph.AppendText("\tEnvironmental: ");
                            nameText81.CharacterFormat.FontSize = 10;
                            nameText81.CharacterFormat.TextColor = Color.Black;
                            nameText81.CharacterFormat.Bold = true;

                            IWTextRange nameText = paragraph.AppendText("NKA");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }
                    }
                    else
                    {
                        // This branch writes into the Allergies paragraph itself instead of adding
                        // a new one, which is why the no-data case stays on one line while the
                        // list branch puts each category below the label.
                        IWTextRange nameText2 = paragraph.AppendText("NKA");
                        nameText2.CharacterFormat.FontSize = 10;
                        nameText2.CharacterFormat.TextColor = Color.Black;
                    }


                    // The vitals heading appears when there is any vital reading or when any
                    // refusal reason except temperature and pulse-ox is set. If the only data is
                    // a temperature or pulse-ox refusal reason or a bare Refused flag, the heading
                    // and every line under it are skipped.
                    if (!string.IsNullOrWhiteSpace(value.temprature) || !string.IsNullOrWhiteSpace(value.pulse) || !string.IsNullOrWhiteSpace(value.respiration) || !string.IsNullOrWhiteSpace(value.bPReadingSys) || !string.IsNullOrWhiteSpace(value.glucose) || !string.IsNullOrWhiteSpace(value.weight) || !string.IsNullOrWhiteSpace(value.PulseOxygenReading) || !string.IsNullOrWhiteSpace(value.pulseRefusedReason) || !string.IsNullOrWhiteSpace(value.respirationRefusedReason) || !string.IsNullOrWhiteSpace(value.bPRefusedReason) || !string.IsNullOrWhiteSpace(value.glucoseRefusedReason) || !string.IsNullOrWhiteSpace(value.weightRefusedReason))
                    {
                        // The heading is centred with 10 points above and below, the same layout
                        // the Medication Management heading uses later.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 10;
                        paragraph.ParagraphFormat.AfterSpacing = 10;
                        IWTextRange nameText2 = paragraph.AppendText("Vitals Information");
                        nameText2.CharacterFormat.FontSize = 12;
                        nameText2.CharacterFormat.Bold = true;
                        nameText2.CharacterFormat.TextColor = Color.Black;
                        // Readings print first, in this order: temperature, pulse, respiration,
                        // blood pressure, glucose, weight, pulse-ox. A blank reading leaves
                        // neither a line nor a gap.
                        if (!string.IsNullOrWhiteSpace(value.temprature))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            // These vital lines set no BeforeSpacing, so they keep the document
                            // default and stack tightly under the heading.
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText(" Temperature ");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold=true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            // The units are fixed text added after the raw value. A temperature of
                            // "98.6" prints as "98.6 F". Nothing is converted.
                            IWTextRange nameText = paragraph.AppendText(value.temprature + " F");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }
                        if (!string.IsNullOrWhiteSpace(value.pulse))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText(" Pulse ");
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            // The unit is plain text added to the stored value, so "72" prints as
                            // "72 bpm". A value that already carries its own unit would show the
                            // unit twice.
                            IWTextRange nameText = paragraph.AppendText(value.pulse + " bpm");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }
                        if (!string.IsNullOrWhiteSpace(value.respiration))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText(" Respiration ");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            // Respiration takes the same "bpm" suffix as pulse, so "16" prints as
                            // "16 bpm".
                            IWTextRange nameText = paragraph.AppendText(value.respiration + " bpm");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }
                        if (!string.IsNullOrWhiteSpace(value.bPReadingSys))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText(" Blood Pressure ");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            // Only the systolic reading is checked. A missing diastolic value
                            // prints as "120/ mmHg".
                            IWTextRange nameText = paragraph.AppendText(value.bPReadingSys + "/" + value.bPReadingDia + " mmHg");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }
                        if (!string.IsNullOrWhiteSpace(value.glucose))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText(" Glucose ");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            // Glucose takes the suffix " mg/dl", so "110" prints as "110 mg/dl".
                            IWTextRange nameText = paragraph.AppendText(value.glucose + " mg/dl");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }
                        if (!string.IsNullOrWhiteSpace(value.weight))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText(" Weight ");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            // Weight takes the suffix " lb", so "150" prints as "150 lb".
                            IWTextRange nameText = paragraph.AppendText(value.weight + " lb");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        if (!string.IsNullOrWhiteSpace(value.PulseOxygenReading))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;

                            IWTextRange nameText7 = paragraph.AppendText(" Pulse OX ");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;

                            // Pulse-ox takes the suffix " %", so "97" prints as "97 %", with a
                            // space before the sign.
                            IWTextRange nameText = paragraph.AppendText(value.PulseOxygenReading+" %");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        //refusedReason

                        if (!string.IsNullOrWhiteSpace(value.temperatureRefusedReason))
                        {
                            // Refusal lines follow all the readings. For each vital the reason
                            // line comes before the flag line, so a vital with both prints
                            // "<Vital> - (Refused) <reason>" and then "<Vital> Refused". These
                            // checks never look at the reading fields, so a reading and a refusal
                            // for the same vital can both print.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText("Temperature - (Refused) ");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            IWTextRange nameText = paragraph.AppendText(value.temperatureRefusedReason);
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        // The value of the Refused field is not printed. Any non-blank text only
                        // adds the fixed "Refused" line.
                        if (!string.IsNullOrWhiteSpace(value.temperatureRefused))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText(" Temperature");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            IWTextRange nameText = paragraph.AppendText(" Refused");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        // The same reason-then-flag pair repeats below for pulse, respiration,
                        // blood pressure, glucose, weight and pulse-ox, and each pair checks only
                        // its own two fields.
                        if (!string.IsNullOrWhiteSpace(value.pulseRefusedReason))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText(" Pulse - (Refused) ");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            IWTextRange nameText = paragraph.AppendText(value.pulseRefusedReason);
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        if (!string.IsNullOrWhiteSpace(value.pulseRefused))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText(" Pulse");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            IWTextRange nameText = paragraph.AppendText(" Refused");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        if (!string.IsNullOrWhiteSpace(value.respirationRefusedReason))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText("Respiration - (Refused) ");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            IWTextRange nameText = paragraph.AppendText(value.respirationRefusedReason);
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        if (!string.IsNullOrWhiteSpace(value.respirationRefused))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText(" Respiration");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            IWTextRange nameText = paragraph.AppendText(" Refused");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        if (!string.IsNullOrWhiteSpace(value.bPRefusedReason))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText("Blood Pressure - (Refused) ");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            IWTextRange nameText = paragraph.AppendText(value.bPRefusedReason);
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        if (!string.IsNullOrWhiteSpace(value.bPRefused))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText(" Blood Pressure");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            IWTextRange nameText = paragraph.AppendText(" Refused");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        if (!string.IsNullOrWhiteSpace(value.glucoseRefusedReason))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText("Glucose - (Refused) ");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            IWTextRange nameText = paragraph.AppendText(value.glucoseRefusedReason);
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        if (!string.IsNullOrWhiteSpace(value.glucoseRefused))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText(" Glucose");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            IWTextRange nameText = paragraph.AppendText(" Refused");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        if (!string.IsNullOrWhiteSpace(value.weightRefusedReason))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText("Weight - (Refused) ");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            IWTextRange nameText = paragraph.AppendText(value.weightRefusedReason);
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        if (!string.IsNullOrWhiteSpace(value.weightRefused))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText("Weight");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            IWTextRange nameText = paragraph.AppendText(" Refused");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        if (!string.IsNullOrWhiteSpace(value.pulseOXRefusedReason))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText("Pulse OX - (Refused) ");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            IWTextRange nameText = paragraph.AppendText(value.pulseOXRefusedReason);
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }

                        if (!string.IsNullOrWhiteSpace(value.pulseOXRefused))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            IWTextRange nameText7 = paragraph.AppendText(" Pulse OX");
                            nameText7.CharacterFormat.FontSize = 10;
                            nameText7.CharacterFormat.Bold = true;
                            nameText7.CharacterFormat.TextColor = Color.Black;
                            IWTextRange nameText = paragraph.AppendText(" Refused");
                            nameText.CharacterFormat.FontSize = 10;
                            nameText.CharacterFormat.TextColor = Color.Black;
                        }
                    }


                    // The Medication Management heading and the table header row below are added
                    // for every record, so a record with no medications still shows the heading
                    // and the column titles.
                    paragraph = section.AddParagraph();
                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                    paragraph.ParagraphFormat.LeftIndent = 7.73f;
                    paragraph.ParagraphFormat.RightIndent = 7.73f;
                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                    paragraph.ParagraphFormat.LineSpacing = 11;
                    paragraph.ParagraphFormat.BeforeSpacing = 10;
                    paragraph.ParagraphFormat.AfterSpacing = 10;
                    IWTextRange managementText = paragraph.AppendText("Medication Management");
                    managementText.CharacterFormat.FontSize = 12;
                    managementText.CharacterFormat.Bold = true;
                    managementText.CharacterFormat.TextColor = Color.Black;
                    //Creates paragraph styles
                    IWParagraphStyle style = wordDocument.AddParagraphStyle("SimpleSmall");
                    style.CharacterFormat.FontSize = 10;
                    style.CharacterFormat.FontName = "Segoe UI";
                    // Cell text is centred with zero indents, unlike the 7.73-point indents used
                    // for the body paragraphs outside the table.
                    style.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                    style.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                    style.ParagraphFormat.LeftIndent = 0f;
                    style.ParagraphFormat.RightIndent = 0f;
                    // The Exactly rule sets each line in a cell to 12.96 points, so wrapped cell
                    // text adds that much height per line whatever the font.
                    style.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                    style.ParagraphFormat.LineSpacing = 12.96f;
                    style.ParagraphFormat.BeforeSpacing = 0;
                    style.ParagraphFormat.AfterSpacing = 0;
                    #region Table

                    // The header row is marked IsHeader, so the column titles repeat at the top of
                    // each page the table spans.
                    IWTable table = section.AddTable();
                    // An A4 page is about 595 points wide. Less the two 15-point margins, that
                    // leaves about 565 for text, and the 10-point indent plus 550 points of
                    // columns comes to 560, so the table ends inside the right margin.
                    table.TableFormat.LeftIndent = 10f;
                    WTableRow row = table.AddRow();
                    row.IsHeader = true;
                    row.RowFormat.BackColor = Color.White;
                    // AtLeast lets a row grow taller when a cell's text wraps, instead of cutting
                    // the text off at a set height.
                    row.HeightType = TableRowHeightType.AtLeast;
                    row.RowFormat.Paddings.Top = 4.535f;
                    row.RowFormat.Paddings.Left = 4.535f;
                    row.RowFormat.Paddings.Right = 4.535f;
                    row.RowFormat.Paddings.Bottom = 4.535f;
                    // The seven column widths, 100 + 5 × 70 + 100, add up to 550 points. Each data
                    // row below must add its cells in this same order and with these same widths.
                    WTableCell cellheader2 = row.AddCell();
                    cellheader2.Width = 100;
                    // Only this first header cell has its borders set to None. The other six
                    // header cells and all data cells keep whatever borders the table gives them.
                    cellheader2.CellFormat.Borders.BorderType = BorderStyle.None;
                    IWParagraph c2paragraphheader2 = cellheader2.AddParagraph();
                    c2paragraphheader2.ApplyStyle("SimpleSmall");
                    IWTextRange txtRange = c2paragraphheader2.AppendText("Medication Name");
                    // Header text is made bold run by run. The SimpleSmall style itself is not
                    // bold, so the data cells below print in regular weight.
                    txtRange.CharacterFormat.Bold = true;
                    txtRange.CharacterFormat.FontSize = 10;
                    
                    

                    WTableCell cellheader3 = row.AddCell();
                    cellheader3.Width = 70;
                    IWParagraph c2paragraphheader4 = cellheader3.AddParagraph();
                    c2paragraphheader4.ApplyStyle("SimpleSmall");
                    txtRange = c2paragraphheader4.AppendText("Dosage");
                    txtRange.CharacterFormat.Bold = true;
                    txtRange.CharacterFormat.FontSize = 10;

                    WTableCell cellheader4 = row.AddCell();
                    cellheader4.Width = 70;
                    IWParagraph c2paragraphheader5 = cellheader4.AddParagraph();
                    c2paragraphheader5.ApplyStyle("SimpleSmall");
                    txtRange = c2paragraphheader5.AppendText("Amount");
                    txtRange.CharacterFormat.Bold = true;
                    txtRange.CharacterFormat.FontSize = 10;

                    WTableCell cellheader5 = row.AddCell();
                    cellheader5.Width=70;
                    IWParagraph c2paragraphheader6 = cellheader5.AddParagraph();
                    c2paragraphheader6.ApplyStyle("SimpleSmall");
                    txtRange = c2paragraphheader6.AppendText("Frequency");
                    txtRange.CharacterFormat.Bold = true;
                    txtRange.CharacterFormat.FontSize = 10;

                    WTableCell cellheader6 = row.AddCell();
                    cellheader6.Width=70;
                    IWParagraph c2paragraphheader7 = cellheader6.AddParagraph();
                    c2paragraphheader7.ApplyStyle("SimpleSmall");
                    txtRange = c2paragraphheader7.AppendText("Route");
                    txtRange.CharacterFormat.Bold = true;
                    txtRange.CharacterFormat.FontSize = 10;
                  

                    WTableCell cellheader7 = row.AddCell();
                    cellheader7.Width=70;
                    IWParagraph c2paragraphheader8 = cellheader7.AddParagraph();
                    c2paragraphheader8.ApplyStyle("SimpleSmall");
                    txtRange = c2paragraphheader8.AppendText("Status");
                    txtRange.CharacterFormat.Bold = true;
                    txtRange.CharacterFormat.FontSize = 10;
                   

                    WTableCell cellheader8 = row.AddCell();
                    cellheader8.Width=100;
                    IWParagraph c2paragraphheader9 = cellheader8.AddParagraph();
                    c2paragraphheader9.ApplyStyle("SimpleSmall");
                    txtRange = c2paragraphheader9.AppendText("Notes");
                    txtRange.CharacterFormat.Bold = true;
                    txtRange.CharacterFormat.FontSize = 10;
                  

                    #endregion
                    // A failure inside the medication rows is swallowed. Rows already added stay
                    // in the table and the rest of the profile still renders.
                    try
                    {
                        // A null MedicationList adds no rows, and the table keeps only its header
                        // row.
                        if (value.MedicationList != null)
                        {
                            // Rows follow the list's order. Nothing here sorts or filters by
                            // Status, so stopped and active medications print side by side as they
                            // arrive.
                            foreach (var item in value.MedicationList)
                            {
                              // Every branch below adds exactly one cell, and a blank value gets
                              // an empty cell. This keeps all seven columns lined up under the
                              // header.
                              row = table.AddRow(false, false);
                            row.RowFormat.BackColor = Color.White;
                            row.HeightType = TableRowHeightType.AtLeast;
                            row.RowFormat.Paddings.Top = 4.535f;
                            row.RowFormat.Paddings.Left = 4.535f;
                            row.RowFormat.Paddings.Right = 4.535f;
                            row.RowFormat.Paddings.Bottom = 4.535f;

                                // TypeOfMedication fills the first column, "Medication Name",
                                // which is 100 points wide. Both branches create the same cell and
                                // differ only in its text.
                                if (!string.IsNullOrWhiteSpace(item.TypeOfMedication))
                                {
                                    WTableCell cell = row.AddCell();
                                    cell.Width = 100;
                                    IWParagraph c2paragraphheader = cell.AddParagraph();
                                    c2paragraphheader.ApplyStyle("SimpleSmall");

                                    // This line sets the size of the text range appended before
                                    // it, not the one created on the next line. The text in this
                                    // cell gets its size from the SimpleSmall style instead.
                                    txtRange.CharacterFormat.FontSize = 10;
                                    txtRange = c2paragraphheader.AppendText(item.TypeOfMedication);
                                  
                                }
                                else
                                {
                                    WTableCell cell = row.AddCell();
                                    cell.Width = 100;
                                    IWParagraph c2paragraphheader = cell.AddParagraph();
                                    c2paragraphheader.ApplyStyle("SimpleSmall");

                                    txtRange.CharacterFormat.FontSize = 10;
                                    txtRange = c2paragraphheader.AppendText("");
                                    
                                }

                                // The two lists grow in parallel, one item per dosage entry, so
                                // position n in each list belongs to the same dose.
                                List < string > aarrdose = new List<string > ();
                                List<string> aarrDoseAmount = new List<string>();
                                // This inner try covers only the dosage loop. If one entry fails,
                                // the items already added stay, and both cells below are built
                                // from them.
                                try
                                {
                                    if (item.DosageList != null)
                                    {
                                        // A null DosageList entry throws on dos.Dosage before
                                        // either list is added to, so the two lists always keep
                                        // the same length.
                                        foreach(var dos in item.DosageList)
                                        {
                                            // Dosage and unit are joined with a space, so the
                                            // entries (5, mg) and (10, mg) become "5 mg, 10 mg" in
                                            // the cell.
                                            aarrdose.Add(dos.Dosage+" "+dos.DosageUnit );
                                            // Amount is added even when it is null or blank, and
                                            // string.Join prints null as empty text, so three
                                            // entries with amounts "1", null and "2" show "1, ,
                                            // 2".
                                            aarrDoseAmount.Add(dos.Amount);
                                        }
                                    }
                                }
                                catch(Exception ex)
                                { 
                                }
                                // Dosage parts are concatenated, so a missing unit still makes a
                                // non-empty entry: Dosage "5" with no unit becomes "5 ", and the
                                // cell is filled.
                                if (aarrdose.Count > 0)
                                {
                                    WTableCell cell = row.AddCell();
                                    cell.Width = 70;
                                    IWParagraph c2paragraphheader = cell.AddParagraph();
                                    c2paragraphheader.ApplyStyle("SimpleSmall");

                                    txtRange.CharacterFormat.FontSize = 10;
                                    txtRange = c2paragraphheader.AppendText(string.Join(", ", aarrdose));
                                   
                                }
                                else
                                {
                                    WTableCell cell = row.AddCell();
                                    cell.Width = 70;
                                    IWParagraph c2paragraphheader = cell.AddParagraph();
                                    c2paragraphheader.ApplyStyle("SimpleSmall");

                                    txtRange.CharacterFormat.FontSize = 10;
                                    txtRange = c2paragraphheader.AppendText("");
                                   
                                }

                                // Both lists gain one item for each dosage entry, so this count
                                // always equals the one above, and the Dosage and Amount cells are
                                // either both filled or both empty.
                                if (aarrDoseAmount.Count > 0)
                                {
                                    WTableCell cell = row.AddCell();
                                    cell.Width = 70;
                                    IWParagraph c2paragraphheader = cell.AddParagraph();
                                    c2paragraphheader.ApplyStyle("SimpleSmall");

                                    txtRange.CharacterFormat.FontSize = 10;
                                    txtRange = c2paragraphheader.AppendText(string.Join(", ", aarrDoseAmount));
                                  
                                }
                                else
                                {
                                    WTableCell cell = row.AddCell();
                                    cell.Width = 70;
                                    IWParagraph c2paragraphheader = cell.AddParagraph();
                                    c2paragraphheader.ApplyStyle("SimpleSmall");

                                    txtRange.CharacterFormat.FontSize = 10;
                                    txtRange = c2paragraphheader.AppendText("");
                                   
                                }

                                // Frequency, Route and Status each fill a 70-point column in
                                // header order, and Notes closes the row with the last 100-point
                                // column.
                                if (!string.IsNullOrWhiteSpace(item.Frequency))
                                {
                                    WTableCell cell = row.AddCell();
                                    cell.Width = 70;
                                    IWParagraph c2paragraphheader = cell.AddParagraph();
                                    c2paragraphheader.ApplyStyle("SimpleSmall");

                                    txtRange.CharacterFormat.FontSize = 10;
                                    txtRange = c2paragraphheader.AppendText(item.Frequency);
                                   
                                }
                                else
                                {
                                    WTableCell cell = row.AddCell();
                                    cell.Width = 70;
                                    IWParagraph c2paragraphheader = cell.AddParagraph();
                                    c2paragraphheader.ApplyStyle("SimpleSmall");

                                    txtRange.CharacterFormat.FontSize = 10;
                                    txtRange = c2paragraphheader.AppendText("");
                                   
                                }

                                if (!string.IsNullOrWhiteSpace(item.Route))
                                {
                                    WTableCell cell = row.AddCell();
                                    cell.Width = 70;
                                    IWParagraph c2paragraphheader = cell.AddParagraph();
                                    c2paragraphheader.ApplyStyle("SimpleSmall");

                                    txtRange.CharacterFormat.FontSize = 10;
                                    txtRange = c2paragraphheader.AppendText(item.Route);
                                   
                                }
                                else
                                {
                                    WTableCell cell = row.AddCell();
                                    cell.Width = 70;
                                    IWParagraph c2paragraphheader = cell.AddParagraph();
                                    c2paragraphheader.ApplyStyle("SimpleSmall");

                                    txtRange.CharacterFormat.FontSize = 10;
                                    txtRange = c2paragraphheader.AppendText("");
                                   
                                }

                                if (!string.IsNullOrWhiteSpace(item.Status))
                                {
                                    WTableCell cell = row.AddCell();
                                    cell.Width = 70;
                                    IWParagraph c2paragraphheader = cell.AddParagraph();
                                    c2paragraphheader.ApplyStyle("SimpleSmall");

                                    txtRange.CharacterFormat.FontSize = 10;
                                    txtRange = c2paragraphheader.AppendText(item.Status);
                                  
                                }
                                else
                                {
                                    WTableCell cell = row.AddCell();
                                    cell.Width = 70;
                                    IWParagraph c2paragraphheader = cell.AddParagraph();
                                    c2paragraphheader.ApplyStyle("SimpleSmall");

                                    txtRange.CharacterFormat.FontSize = 10;
                                    txtRange = c2paragraphheader.AppendText("");
                                  
                                }

                                // NurseNotes go into the seventh column. Long notes wrap inside
                                // its 100 points, and the AtLeast row height lets the row grow to
                                // fit them.
                                if (!string.IsNullOrWhiteSpace(item.NurseNotes))
                                {
                                    WTableCell cell = row.AddCell();
                                    cell.Width = 100;
                                    IWParagraph c2paragraphheader = cell.AddParagraph();
                                    c2paragraphheader.ApplyStyle("SimpleSmall");

                                    txtRange.CharacterFormat.FontSize = 10;
                                    txtRange = c2paragraphheader.AppendText(item.NurseNotes);
                                   
                                }
                                else
                                {
                                    WTableCell cell = row.AddCell();
                                    cell.Width = 100;
                                    IWParagraph c2paragraphheader = cell.AddParagraph();
                                    c2paragraphheader.ApplyStyle("SimpleSmall");

                                    txtRange.CharacterFormat.FontSize = 10;
                                    txtRange = c2paragraphheader.AppendText("");
                                   
                                }

                            }
                            
                        }
                    }
                    catch(Exception ex)
                    {

                    }
                    // The acknowledgement paragraph appears only on the non-physical version of
                    // the form.
                    if (!flagPhysical)
                    {
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        // The negative right indent lets this paragraph run 2.55 points past the
                        // right margin, a little wider than the body text above.
                        paragraph.ParagraphFormat.RightIndent = -2.55f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 10;
                        // The 20 points after this paragraph leave room between the
                        // acknowledgement and the signature line that follows.
                        paragraph.ParagraphFormat.AfterSpacing = 20;
                        IWTextRange acknowledgeText = paragraph.AppendText("By signing the form I acknowledge that I conducted the Medication Management and that the Client has an active Care Plan/Service Agreement in his / her home." +
                            "The Client has also been properly educated on the importance of taking my medication as prescribed by my Physician and the information stated above is correct to the best of my knowledge." +
                            "I will record any changes on my nurses’ notes and will report any significant changes to my Supervisory immediately.");
                        acknowledgeText.CharacterFormat.FontSize = 10;
                        acknowledgeText.CharacterFormat.TextColor = Color.Black;
                    }
                    // A failure while fetching or parsing a signature is swallowed, and the
                    // signature labels still print underneath.
                    try
                    {
                        // This paragraph holds the client side of the signature area: the
                        // signature images and the date-and-name text of every entry. It is added
                        // even when NurseSignature is null, so the label line below always has a
                        // line above it.
                        paragraph = section.AddParagraph();
                        if (flagPhysical)
                        {
                            // On the physical form these 25 points are always added. On the other
                            // form they come only with a client signature image, so both forms
                            // leave a gap above the label line.
                            paragraph.ParagraphFormat.BeforeSpacing = 25;
                        }
                        // All nurse signature entries write into one paragraph, so several entries
                        // put their images and dates side by side on one line.
                        if (value.NurseSignature != null)
                        {
                            foreach (var val in value.NurseSignature)
                            {

                                GetMedicationProfileReport.GetNurseSignatureList signList = val;
                                

                                // The client signature image is drawn only when a URL exists and
                                // the form is not the physical version.
                                if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                                {
                                    paragraph.ParagraphFormat.BeforeSpacing = 25;
                                    // The response is read without a status check. Any exception
                                    // from the fetch, the read or AppendPicture lands in the catch
                                    // below, which skips every remaining signature entry of this
                                    // record.
                                    Stream image = await cl.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync();
                                    IWPicture picture;
                                    picture = paragraph.AppendPicture(image);
                                    // Signatures are drawn at 70 by 50 points, inline on the same
                                    // line as the date text that follows.
                                    picture.Height = 50;
                                    picture.Width = 70;
                                }

                                if (!string.IsNullOrWhiteSpace(signList.signatureDate))
                                {
                                    // If DateTime.Parse rejects a signatureDate, it throws into
                                    // the catch below. The date and name are then missing and
                                    // later entries are skipped, but the rest of the document is
                                    // still produced.
                                    DateTime signDate = DateTime.Parse(signList.signatureDate);
                                    DayOfWeek day = signDate.DayOfWeek;
                                    string day2 = day.ToString();
                                    string SignDatevalue = signDate.ToString("MM-dd-yyyy");
                                    // The SignDate field keeps the date of the last signature
                                    // entry that has one. It becomes part of the uploaded file
                                    // name, and it stays empty when no entry has a date, which
                                    // gives "Medication_Profile_.pdf".
                                    SignDate = SignDatevalue;
                                    // The first "\t" in the text below jumps to this right stop,
                                    // so the date ends at 300 points. The later tabs and the 16
                                    // spaces then carry the client name further right.
                                    paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                                    // The tabs and padding spaces place the date and the client
                                    // name under the "Date Signed" and "Client Name" labels
                                    // printed below.
                                    IWTextRange signDateText = paragraph.AppendText("\t" + SignDatevalue + "\t\t                " + value.LastName + ", " + value.FirstName);

                                    signDateText.CharacterFormat.FontSize = 10;
                                   

                                }

                            }

                        }
                    }
                    catch(Exception ex)
                    {

                    }
                    // The Exactly spacing sets this label line's height to 11 points, and the 25
                    // points after it leave the gap that the nurse signature images and dates fill
                    // below.
                    paragraph = section.AddParagraph();


                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                    // The 3.4-point indent places the signature labels about 4.3 points left of
                    // the 7.73-point body text.
                    paragraph.ParagraphFormat.LeftIndent = 3.4f;
                    paragraph.ParagraphFormat.RightIndent = -0.85f;
                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                    paragraph.ParagraphFormat.LineSpacing = 11;
                    paragraph.ParagraphFormat.BeforeSpacing =2;
                    paragraph.ParagraphFormat.AfterSpacing = 25;
                    paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                    // The label spacing must match the signature line above, which uses the same
                    // right tab at 300 points.
                    IWTextRange clientSignatureText = paragraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
                    clientSignatureText.CharacterFormat.FontSize = 10;
                    clientSignatureText.CharacterFormat.Bold = true;



                    // This is the nurse side of the signature area and mirrors the client
                    // paragraph above: the images and the date-and-name text of every entry all go
                    // into this one paragraph.
                    paragraph = section.AddParagraph();

                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                    paragraph.ParagraphFormat.LeftIndent = 5.4f;
                    paragraph.ParagraphFormat.RightIndent = -0.85f;
                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                    paragraph.ParagraphFormat.LineSpacing = 12.96f;
                    paragraph.ParagraphFormat.BeforeSpacing = 10;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    if (flagPhysical)
                    {
                        // On the physical form, the gap above the nurse line grows from 10 to 20
                        // points.
                        paragraph.ParagraphFormat.BeforeSpacing = 20;
                    }
                    // It is filled inside the loop below and read after it to build the nurse
                    // label line. It keeps its value through the catch, so an exception partway
                    // still leaves the designation of the last entry reached.
                    string designation = "";
                    try
                    {
                        if (value.NurseSignature != null)
                        {
                            foreach (var val in value.NurseSignature)
                            {
                                GetMedicationProfileReport.GetNurseSignatureList signList = val;
                                // If there are several signature entries, the designation comes
                                // from the last one. With no entries it stays "", and the label
                                // below starts with " Signature".
                                designation = signList.designation;

                                // The same fetch pattern as the client image, on the same shared
                                // HttpClient. A failure here skips the remaining entries through
                                // the catch below.
                                if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                                {
                                    Stream image = await cl.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync();
                                    IWPicture picture;
                                    picture = paragraph.AppendPicture(image);
                                    picture.Height = 50;
                                    picture.Width = 70;
                                }

                                // The nurse line uses each entry's signatureDate again, so a date
                                // printed on the client line above is printed once more here for
                                // the same entry.
                                if (!string.IsNullOrWhiteSpace(signList.signatureDate))
                                {
                                    DateTime signDate = DateTime.Parse(signList.signatureDate);
                                    DayOfWeek day = signDate.DayOfWeek;
                                    string day2 = day.ToString();
                                    string SignDatevalue = signDate.ToString("MM-dd-yyyy");
                                    // Each dated entry adds the 300-point right stop again. The
                                    // text then follows the same tab-and-spaces pattern as the
                                    // client line, so the two signature lines line up.
                                    paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                                    // The nurse name goes where the label line below shows the
                                    // designation.
                                    IWTextRange signDateText = paragraph.AppendText("\t" + SignDatevalue + "\t\t                " + signList.nurseName);
                                    signDateText.CharacterFormat.FontSize = 10;

                                }

                            }

                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    paragraph = section.AddParagraph();


                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                    paragraph.ParagraphFormat.LeftIndent = 3.4f;
                    paragraph.ParagraphFormat.RightIndent = -0.85f;
                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                    paragraph.ParagraphFormat.LineSpacing = 12.96f;
                    paragraph.ParagraphFormat.BeforeSpacing = 2;
                    paragraph.ParagraphFormat.AfterSpacing = 2;

                    // The small negative first-line indent moves the label's first line about half
                    // a point left of the 3.4-point indent.
                    paragraph.ParagraphFormat.FirstLineIndent = -0.566f;

                    paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                    // The designation appears twice: before "Signature" and as the column title
                    // under the nurse name. With designation "Nurse", the line reads "Nurse
                    // Signature", "Date Signed", then "Nurse". A null designation from an entry
                    // prints as empty text.
                    IWTextRange designationText = paragraph.AppendText(designation + " Signature\tDate Signed \t\t                " + designation);
                    designationText.CharacterFormat.FontSize = 10;
                    designationText.CharacterFormat.Bold = true;

                    // An empty paragraph that only adds vertical space, 15 points above and 10
                    // below, before the Notes section.
                    paragraph = section.AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 15;
                    paragraph.ParagraphFormat.AfterSpacing = 10;

                    paragraph = section.AddParagraph();
                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                    paragraph.ParagraphFormat.LeftIndent = 3.4f;
                    paragraph.ParagraphFormat.RightIndent = -0.85f;
                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                    paragraph.ParagraphFormat.LineSpacing = 11;
                    paragraph.ParagraphFormat.BeforeSpacing = 15;
                    paragraph.ParagraphFormat.AfterSpacing = 10;
                    // PageBreakBefore and AppendBreak together start the Notes section on a new
                    // page.
                    paragraph.ParagraphFormat.PageBreakBefore = true;
                    paragraph.AppendBreak(Syncfusion.DocIO.DLS.BreakType.PageBreak);
                    IWTextRange medi = paragraph.AppendText("Notes");
                    medi.CharacterFormat.FontSize = 12;
                    medi.CharacterFormat.Bold = true;
                    medi.CharacterFormat.TextColor = Color.Black;
                    // Each note line appears only when its text is not blank. If every note is
                    // blank, the Notes heading stands alone on its page.
                    if (!string.IsNullOrWhiteSpace(value.teachingNotes))
                    {
                        // Teaching notes print first. The vital notes that follow have their own
                        // order, with pulse-ox first, which is not the order of the readings in
                        // the vitals block.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        IWTextRange bp = paragraph.AppendText("Teaching/Training Provided ");
                        bp.CharacterFormat.FontSize = 10;
                        bp.CharacterFormat.Bold = true;
                        bp.CharacterFormat.TextColor = Color.Black;
                        IWTextRange nameText28 = paragraph.AppendText(value.teachingNotes);
                        nameText28.CharacterFormat.FontSize = 10;
                        nameText28.CharacterFormat.TextColor = Color.Black;


                    }

                    if (!string.IsNullOrWhiteSpace(value.pulseOXNotes))
                    {
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        IWTextRange bp = paragraph.AppendText("Pulse OX ");
                        bp.CharacterFormat.FontSize = 10;
                        bp.CharacterFormat.Bold = true;
                        bp.CharacterFormat.TextColor = Color.Black;
                        IWTextRange nameText28 = paragraph.AppendText(value.pulseOXNotes);
                        nameText28.CharacterFormat.FontSize = 10;
                        nameText28.CharacterFormat.TextColor = Color.Black;
                    }

                    if (!string.IsNullOrWhiteSpace(value.temperatureNotes))
                    {
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        IWTextRange bp = paragraph.AppendText("Temperature ");
                        bp.CharacterFormat.FontSize = 10;
                        bp.CharacterFormat.Bold = true;
                        bp.CharacterFormat.TextColor = Color.Black;
                        IWTextRange nameText28 = paragraph.AppendText(value.temperatureNotes);
                        nameText28.CharacterFormat.FontSize = 10;
                        nameText28.CharacterFormat.TextColor = Color.Black;
                    }

                    if (!string.IsNullOrWhiteSpace(value.respirationNotes))
                    {
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        IWTextRange bp = paragraph.AppendText("Respiration ");
                        bp.CharacterFormat.FontSize = 10;
                        bp.CharacterFormat.Bold = true;
                        bp.CharacterFormat.TextColor = Color.Black;
                        IWTextRange nameText28 = paragraph.AppendText(value.respirationNotes);
                        nameText28.CharacterFormat.FontSize = 10;
                        nameText28.CharacterFormat.TextColor = Color.Black;
                    }

                    if (!string.IsNullOrWhiteSpace(value.pulseNotes))
                    {
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        IWTextRange pulsenote = paragraph.AppendText("Pulse ");
                        pulsenote.CharacterFormat.FontSize = 10;
                        pulsenote.CharacterFormat.Bold = true;
                        pulsenote.CharacterFormat.TextColor = Color.Black;
                        IWTextRange nameText29 = paragraph.AppendText(value.pulseNotes);
                        nameText29.CharacterFormat.FontSize = 10;
                        nameText29.CharacterFormat.TextColor = Color.Black;
                    }

                    if (!string.IsNullOrWhiteSpace(value.glucoseNotes))
                    {
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        IWTextRange glucose = paragraph.AppendText("Glucose ");
                        glucose.CharacterFormat.FontSize = 10;
                        glucose.CharacterFormat.Bold = true;
                        glucose.CharacterFormat.TextColor = Color.Black;
                        IWTextRange nameText30 = paragraph.AppendText(value.glucoseNotes);
                        nameText30.CharacterFormat.FontSize = 10;
                        nameText30.CharacterFormat.TextColor = Color.Black;
                    }
                    if (!string.IsNullOrWhiteSpace(value.bPNotes))
                    {
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        IWTextRange bp = paragraph.AppendText("Blood Pressure ");
                        bp.CharacterFormat.FontSize = 10;
                        bp.CharacterFormat.Bold = true;
                        bp.CharacterFormat.TextColor = Color.Black;
                        IWTextRange nameText28 = paragraph.AppendText(value.bPNotes);
                        nameText28.CharacterFormat.FontSize = 10;
                        nameText28.CharacterFormat.TextColor = Color.Black;
                    }

                    if (!string.IsNullOrWhiteSpace(value.weightNotes))
                    {
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        IWTextRange weight = paragraph.AppendText("Weight ");
                        weight.CharacterFormat.FontSize = 10;
                        weight.CharacterFormat.Bold = true;
                        weight.CharacterFormat.TextColor = Color.Black;
                        IWTextRange nameText31 = paragraph.AppendText(value.weightNotes);
                        nameText31.CharacterFormat.FontSize = 10;
                        nameText31.CharacterFormat.TextColor = Color.Black;
                    }

                    // Physician communication and the free notes close the Notes page. Each is a
                    // bold label followed by its text in one paragraph.
                    if (!string.IsNullOrWhiteSpace(value.physicianCommunication))
                    {
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        IWTextRange weight = paragraph.AppendText("Physician Communication ");
                        weight.CharacterFormat.FontSize = 10;
                        weight.CharacterFormat.Bold = true;
                        weight.CharacterFormat.TextColor = Color.Black;
                        IWTextRange nameText31 = paragraph.AppendText(value.physicianCommunication);
                        nameText31.CharacterFormat.FontSize = 10;
                        nameText31.CharacterFormat.TextColor = Color.Black;
                    }

                    // A note made only of spaces counts as blank and is skipped, because
                    // IsNullOrWhiteSpace treats whitespace as empty.
                    if (!string.IsNullOrWhiteSpace(value.notes))
                    {
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        IWTextRange notes = paragraph.AppendText("Notes ");
                        notes.CharacterFormat.FontSize = 10;
                        notes.CharacterFormat.Bold = true;
                        notes.CharacterFormat.TextColor = Color.Black;
                        IWTextRange nameText31 = paragraph.AppendText(value.notes);
                        nameText31.CharacterFormat.FontSize = 10;
                        nameText31.CharacterFormat.TextColor = Color.Black;
                    }

                    #region footer
                    // The empty body paragraph is added before paragraph is switched to the
                    // footer, so the agency text goes only into the footer.
                    paragraph = section.AddParagraph();
                    paragraph = section.HeadersFooters.Footer.AddParagraph();
                    //Gives horizontal alignment to paragraph
                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                    #endregion
                    // A null agencyAddress leaves the footer paragraph empty, so the pages show no
                    // footer text, and an empty list has the same result.
                    if (value.agencyAddress != null) { 
                    // Each address is appended to the same paragraph with no separator between
                    // entries, so a second address starts right after the previous contact number.
                    // Null address parts print as empty text, but their separators stay, so a
                    // missing City still leaves ", " before the state.
                    foreach(var agency in value.agencyAddress)
                    {
                        // Every agency address is added to the same footer paragraph, with the
                        // contact number on its own line after the address.
                        IWTextRange nameText321 = paragraph.AppendText(agency.CompanyName+" "+agency.Address+" "+agency.AddressLine+" "+agency.City+", "+agency.State+" "+agency.Zip+"\n"+agency.ContactNo);
                        nameText321.CharacterFormat.FontSize = 10;
                    }

                }
                    // Paragraphs[0] exists because a footer paragraph was just added above.
                    section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                    //Creates Doc renderer instance
                    DocIORenderer renderer = new DocIORenderer();
                    //Converts the Word document to PDF document
                    PdfDocument pdfDocument = renderer.ConvertToPDF(wordDocument);
                    // The Word document is disposed right after conversion, and the content is
                    // kept only in pdfDocument.
                    renderer.Dispose();
                    wordDocument.Dispose();

                    //Saves the PDF document 

                    pdfDocument.Save(stream);
                    stream.Position = 0;
                    // Close runs only after the bytes are in stream and its position has been
                    // reset, so the save below reads nothing from pdfDocument.
                    pdfDocument.Close();


                    // The file is saved under the same fixed name for every call, so each new
                    // profile replaces the previous file on the device.
                    await Xamarin.Forms.DependencyService.Get<ISave>().Save("Medication_Profile.pdf", "application/pdf", stream);


                    // IFileStore returns the name of the stored file, and this name is appended to
                    // the storage URL prefix given below.
                    string pdfFileName = await Xamarin.Forms.DependencyService.Get<IFileStore>().Get_PDFFileStream("Medication_Profile.pdf");

                    // The file name from IFileStore is joined as it is, with no encoding, and a
                    // null name leaves only the prefix.
                    var returnFileUrl = "https://storage.example/media/" + pdfFileName;



                    // A new upload service is created for each record with the same clientIndex.
                    // The name sent with the upload adds SignDate, so a date text D gives
                    // "Medication_Profile_D.pdf", while the file on the device always keeps its
                    // single name.
                    PostPdfOnDashboard azureUploadService = new PostPdfOnDashboard(clientIndex);
                    // The upload call is not awaited, so its result and any failure it has are not
                    // observed here.
                    azureUploadService.uploadPDFUrl(returnFileUrl, "Medication_Profile_" + SignDate + ".pdf", strReportId, isClientReport);
                }
            }
            catch (Exception ex)
            {
                // The exception is only reported to Segment with the user's email, the message and
                // the stack trace. Nothing is shown to the user.
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.Email, "Exception", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email }, { "Exception Message", ex.Message }, { "Exception ", ex.StackTrace }, { "Exception Class", "MedicationProfile" } });
            }



        }


    }


}
