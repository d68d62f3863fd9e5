/*
 * Builds one Emergency Contacts Authorization PDF for each client record in a list. It lays the
 * page out as a Word document with Syncfusion DocIO and converts it with DocIORenderer. For each
 * record the single async method fills a header (an optional downloaded logo and a title), the
 * client name and DOB, an authorization paragraph naming the agency, the permitted contacts, the
 * primary physicians, a fixed unauthorized-contacts block, client and nurse signature rows and an
 * agency-address footer. The PDF is written to a memory stream and handed to the platform ISave
 * and IFileStore services. The resulting path goes to PostPdfOnDashboard along with the report id
 * and client-report flag from the constructor. Failures inside the contact, physician and
 * signature blocks are swallowed so the rest of the page still renders, while any other exception
 * is sent to Segment analytics and ends the whole run.
 */
using QualaVio.Models.Response;
using QualaVio.Utils;
using Syncfusion.DocIORenderer;
using Syncfusion.Drawing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using QualaVio.Interfaces;
using Segment;
using QualaVio.Views.Home;
using Color = Syncfusion.Drawing.Color;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Holds the per-report settings the generator reads after construction; it keeps no other
    /// state, so every call to Emergenct_Contacts uses the same index, flags and report id.
    /// </summary>
    public class EmergencyContacts_Report
    {
        /// <summary>
        /// Selects the agency entry in Date_Shifts.AgencyName for the authorization text and is
        /// passed to PostPdfOnDashboard; any exception from that lookup lands in the method's outer
        /// catch.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Passed unchanged to uploadPDFUrl and read nowhere else here.
        /// </summary>
        string strReportId = "";
        /// <summary>
        /// When true, no signature images are downloaded or embedded; the dates and names are still
        /// written into the signature rows.
        /// </summary>
        bool flagPhysical;
        /// <summary>
        /// Passed unchanged to uploadPDFUrl together with strReportId.
        /// </summary>
        bool isClientReport;

        /// <summary>
        /// Only stores its arguments; nothing is validated or fetched until Emergenct_Contacts
        /// runs.
        /// </summary>
        public EmergencyContacts_Report(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }

        /// <summary>
        /// Builds, converts, saves and uploads one PDF per element of dataList in list order,
        /// awaiting each download and save before moving on. The returned task completes normally
        /// even when an element fails, because the outer catch only tracks the exception; every
        /// element after the failing one is then skipped.
        /// </summary>
        public async Task Emergenct_Contacts(List<GetEmergencyContactsList> dataList)
        {
            try
            {
                // A null list skips all work and an empty list runs the loop zero times; both
                // return without producing a file or tracking anything.
                if (dataList != null)
                {
                    // Each element yields an independent Word document, PDF and upload; nothing
                    // carries over between iterations except the constructor fields.
                    foreach (GetEmergencyContactsList signElement in dataList)
                    {
                        // Receives the PDF bytes for this element only; pdfDocument.Save fills it
                        // near the end and it is rewound before going to ISave.
                        MemoryStream stream = new MemoryStream();

                        //Create a new Word document.
                        WordDocument document = new WordDocument();

                        //Ensure a minimal content (including a default section).
                        document.EnsureMinimal();

                        // Margins are in points, so 15 gives about 0.21 inch on every side of the
                        // single section that EnsureMinimal created.
                        document.LastSection.PageSetup.Margins.All = 15;

                        //A4 is default
                        document.LastSection.PageSetup.PageSize = PageSize.A4;

                        //main body text section
                        WSection section = document.LastSection;

                        //Add a new paragraph.
                        IWParagraph paragraph = section.AddParagraph();

                        // Sets the same margins and page size again through the section variable,
                        // which refers to the same LastSection object.
                        section.PageSetup.Margins.All = 15;
                        section.PageSetup.PageSize = PageSize.A4;

                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.40f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 0f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        paragraph.ParagraphFormat.FirstLineIndent = -0.566f;

                        // The header is built in OddHeader; this first header paragraph stays
                        // empty, and the logo and title each get their own paragraph below.
                        paragraph = section.HeadersFooters.OddHeader.AddParagraph();
                        // One client instance serves the logo download and every signature
                        // download for this element.
                        HttpClient hc = new HttpClient();
                        // Without a logo URL no request is made and the header goes straight to
                        // the title paragraph.
                        if (!string.IsNullOrWhiteSpace(signElement.LogoImage))
                        {
                            // GetAsync(...).Result waits for the response synchronously and the
                            // body stream is embedded as returned. A network failure here reaches
                            // the outer catch and abandons this element and all later ones.
                            Stream streams = await hc.GetAsync(signElement.LogoImage).Result.Content.ReadAsStreamAsync();
                            // These settings apply to the empty header paragraph added above, not
                            // to the picture paragraph created next.
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.40f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 12.96f;
                            paragraph.ParagraphFormat.BeforeSpacing = 0f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            paragraph.ParagraphFormat.FirstLineIndent = -0.566f;

                            // The logo goes into a fresh header paragraph so it is anchored on its
                            // own paragraph.
                            paragraph = section.HeadersFooters.OddHeader.AddParagraph();
                            // AppendPicture reads the downloaded stream. The picture is floated
                            // 7.9 points from the column edge, top-aligned to its paragraph, sized
                            // 100 by 60 points, with square wrapping so neighbouring header text
                            // flows around it.
                            IWPicture picture = paragraph.AppendPicture(streams);
                            picture.HorizontalAlignment = ShapeHorizontalAlignment.Left;
                            picture.VerticalAlignment = ShapeVerticalAlignment.Top;
                            picture.HorizontalPosition = 7.9f;
                            picture.HorizontalOrigin = HorizontalOrigin.Column;
                            picture.VerticalOrigin = VerticalOrigin.Paragraph;
                            picture.Height = 60;
                            picture.Width = 100;
                            picture.TextWrappingStyle = TextWrappingStyle.Square;
                        }

                        // A right-aligned body paragraph with 10 points before and after but no
                        // text; it only inserts vertical space.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Right;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.40f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 10f;
                        paragraph.ParagraphFormat.FirstLineIndent = -0.566f;

                        // The title goes into another header paragraph. The leading tab character
                        // jumps to the right-justified stop at 500 points, so the title ends at
                        // that position, on the side opposite the left-floated logo.
                        paragraph = section.HeadersFooters.OddHeader.AddParagraph();
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange tabs = paragraph.AppendText("\tEmergency Contacts Authorization");
                        tabs.CharacterFormat.FontSize = 10f;
                        tabs.CharacterFormat.Bold = true;
                        tabs.CharacterFormat.FontName = "Segoe UI";

                        // Client line. Exactly spacing fixes every line at 11 points, which fits
                        // the 10-point text. The 7.73-point indents on both sides are shared by
                        // every body paragraph down to the unauthorized-contacts block.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        // The bold label is always written; whether a value follows depends on
                        // FirstName.
                        IWTextRange clientName = paragraph.AppendText("Client Name: ");
                        clientName.CharacterFormat.FontSize = 10f;
                        clientName.CharacterFormat.TextColor = Color.Black;
                        clientName.CharacterFormat.FontName = "Segoe UI";
                        clientName.CharacterFormat.Bold = true;
                        // The name is written as LastName, FirstName only when FirstName has text,
                        // so LastName B and FirstName A print B, A. A blank FirstName leaves the
                        // label bare even when LastName is set.
                        if (!string.IsNullOrWhiteSpace(signElement.FirstName))
                        {
                            IWTextRange clientNameVal = paragraph.AppendText(signElement.LastName + ", " + signElement.FirstName);
                            clientNameVal.CharacterFormat.FontSize = 10f;
                            clientNameVal.CharacterFormat.FontName = "Segoe UI";
                        }
                        // The tab jumps to the right-justified stop at 500 points, so the DOB
                        // label and its value end near the right edge of the line.
                        IWTextRange dob = paragraph.AppendText("\t DOB: ");
                        dob.CharacterFormat.Bold = true;
                        dob.CharacterFormat.FontName = "Segoe UI";
                        dob.CharacterFormat.FontSize = 10f;
                        // DateTime.Parse uses the current culture, and this call sits outside any
                        // inner try. An unreadable DOB therefore goes to the outer catch, and no
                        // PDF is made for this element or any later one. A readable value prints
                        // as two-digit month, two-digit day and four-digit year, separated by
                        // hyphens.
                        if (!string.IsNullOrWhiteSpace(signElement.DOB))
                        {
                            DateTime strDob = DateTime.Parse(signElement.DOB);
                            var dayWeek = strDob.DayOfWeek;
                            dayWeek.ToString();
                            var dobRem = strDob.ToString("MM-dd-yyyy");
                            IWTextRange dobValue = paragraph.AppendText(dobRem);
                            dobValue.CharacterFormat.FontName = "Segoe UI";
                            dobValue.CharacterFormat.FontSize = 10f;
                        }

                        // The authorization paragraph uses the Multiple rule with 11, just under
                        // single spacing, so its wrapped lines size to their content instead of a
                        // fixed height.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        // The agency name is looked up three times at clientIndex and spliced into
                        // fixed text. The tab stop added above goes unused here because the text
                        // contains no tab character.
                        IWTextRange description = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] + " acknowledges that some family members or friends may be empowered to handle the affairs of the client receiving services.  If the client does not have a designated POA, they may sigh this form and dcelegate others to act on their behlf with limited authority.  If the client is unable to sign this document for cognitive impairment reasons, a written POA for the delegated representative must be given to " + Date_Shifts.AgencyName[clientIndex] + ". By digitally signing this document, the client and/or responsible party give permission to " + Date_Shifts.AgencyName[clientIndex] + " and its agents to speak with any contact listed.  Contacts that are not authorized to receive any information about the client will be listed separately.");
                        description.CharacterFormat.FontSize = 10f;
                        description.CharacterFormat.TextColor = Color.Black;
                        description.CharacterFormat.FontName = "Segoe UI";

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5f;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        // Legend for the POA and DHR markers that the contact rows below may
                        // print.
                        IWTextRange acronym = paragraph.AppendText("POA(Power of Attorney) DHR(Designated Healthcare Representative)");
                        acronym.CharacterFormat.FontSize = 10f;
                        acronym.CharacterFormat.TextColor = Color.Black;
                        acronym.CharacterFormat.FontName = "Segoe UI";

                        // Centered bold heading over the permitted contacts; no tab stop is added
                        // because nothing on this line is tabbed.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5f;
                        paragraph.ParagraphFormat.AfterSpacing = 0;

                        IWTextRange contactsTitle = paragraph.AppendText("Contacts Permitted to Receive Information about Client");
                        contactsTitle.CharacterFormat.FontSize = 10f;
                        contactsTitle.CharacterFormat.TextColor = Color.Black;
                        contactsTitle.CharacterFormat.FontName = "Segoe UI";
                        contactsTitle.CharacterFormat.Bold = true;

                        // An exception while listing contacts stops the listing at that point and
                        // is discarded. Rows already added stay in the document, and the physician
                        // section and everything after it still render.
                        try
                        {
                            // A null contact list prints neither rows nor a placeholder, leaving
                            // the heading with nothing under it.
                            if (signElement.EmergencyContact != null)
                            {
                                // Each contact produces four paragraphs in a fixed order: name and
                                // relation, phones, address, then email. Every one gets a
                                // right-justified stop at 300 points, so the first tab on each
                                // line makes the second label end there.
                                foreach (GetEmergencyContactList arrayElement in signElement.EmergencyContact)
                                {
                                    paragraph = section.AddParagraph();
                                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                    paragraph.ParagraphFormat.LeftIndent = 7.73f;
                                    paragraph.ParagraphFormat.RightIndent = 7.73f;
                                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                    paragraph.ParagraphFormat.LineSpacing = 11f;
                                    paragraph.ParagraphFormat.BeforeSpacing = 5f;
                                    paragraph.ParagraphFormat.AfterSpacing = 0;
                                    paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                    IWTextRange contactName = paragraph.AppendText("Contact Name: ");
                                    contactName.CharacterFormat.FontSize = 10f;
                                    contactName.CharacterFormat.TextColor = Color.Black;
                                    contactName.CharacterFormat.FontName = "Segoe UI";
                                    contactName.CharacterFormat.Bold = true;
                                    // Contact names are written as LastName then FirstName, joined
                                    // by a space with no comma, and only when FirstName has text.
                                    if (!string.IsNullOrWhiteSpace(arrayElement.FirstName))
                                    {
                                        IWTextRange contactNameVal = paragraph.AppendText(arrayElement.LastName + " " + arrayElement.FirstName);
                                        contactNameVal.CharacterFormat.FontSize = 10f;
                                        contactNameVal.CharacterFormat.TextColor = Color.Black;
                                        contactNameVal.CharacterFormat.FontName = "Segoe UI";
                                    }
                                    IWTextRange relation = paragraph.AppendText("\tRelation: ");
                                    relation.CharacterFormat.FontSize = 10f;
                                    relation.CharacterFormat.TextColor = Color.Black;
                                    relation.CharacterFormat.FontName = "Segoe UI";
                                    relation.CharacterFormat.Bold = true;
                                    if (!string.IsNullOrWhiteSpace(arrayElement.Family))
                                    {
                                        IWTextRange relationVal = paragraph.AppendText(arrayElement.Family);
                                        relationVal.CharacterFormat.FontSize = 10f;
                                        relationVal.CharacterFormat.TextColor = Color.Black;
                                        relationVal.CharacterFormat.FontName = "Segoe UI";
                                    }
                                    // string.Equals is ordinal and case-sensitive, so only the
                                    // exact lowercase yes adds the POA marker. The marker follows
                                    // a further tab after the relation value.
                                    if (!string.IsNullOrWhiteSpace(arrayElement.FinancialPOA) && arrayElement.FinancialPOA.Equals("yes"))
                                    {
                                        IWTextRange poa = paragraph.AppendText("\tPOA");
                                        poa.CharacterFormat.FontSize = 10f;
                                        poa.CharacterFormat.TextColor = Color.Black;
                                        poa.CharacterFormat.FontName = "Segoe UI";
                                    }
                                    // Phone row: Home Phone shows OtherPhone and Cell Phone shows
                                    // MobilePhone. Both labels are always written, and each value
                                    // only when it is non-blank.
                                    paragraph = section.AddParagraph();
                                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                    paragraph.ParagraphFormat.LeftIndent = 7.73f;
                                    paragraph.ParagraphFormat.RightIndent = 7.73f;
                                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                    paragraph.ParagraphFormat.LineSpacing = 11f;
                                    paragraph.ParagraphFormat.BeforeSpacing = 5f;
                                    paragraph.ParagraphFormat.AfterSpacing = 0;
                                    paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                    IWTextRange homePh = paragraph.AppendText("Home Phone: ");
                                    homePh.CharacterFormat.FontSize = 10f;
                                    homePh.CharacterFormat.TextColor = Color.Black;
                                    homePh.CharacterFormat.FontName = "Segoe UI";
                                    homePh.CharacterFormat.Bold = true;
                                    if (!string.IsNullOrWhiteSpace(arrayElement.OtherPhone))
                                    {
                                        IWTextRange homePhVal = paragraph.AppendText(string.Format("{0:(###) ###-####}", arrayElement.OtherPhone));
                                        homePhVal.CharacterFormat.FontSize = 10f;
                                        homePhVal.CharacterFormat.TextColor = Color.Black;
                                        homePhVal.CharacterFormat.FontName = "Segoe UI";
                                    }
                                    IWTextRange cellPh = paragraph.AppendText("\tCell Phone: ");
                                    cellPh.CharacterFormat.FontSize = 10f;
                                    cellPh.CharacterFormat.TextColor = Color.Black;
                                    cellPh.CharacterFormat.FontName = "Segoe UI";
                                    cellPh.CharacterFormat.Bold = true;
                                    if (!string.IsNullOrWhiteSpace(arrayElement.MobilePhone))
                                    {
                                        IWTextRange cellPhVal = paragraph.AppendText(string.Format("{0:(###) ###-####}", arrayElement.MobilePhone));
                                        cellPhVal.CharacterFormat.FontSize = 10f;
                                        cellPhVal.CharacterFormat.TextColor = Color.Black;
                                        cellPhVal.CharacterFormat.FontName = "Segoe UI";
                                    }
                                    // As with POA, only the exact lowercase yes in HealthPOA
                                    // appends the DHR marker, here at the end of the phone row.
                                    if (!string.IsNullOrWhiteSpace(arrayElement.HealthPOA) && arrayElement.HealthPOA.Equals("yes"))
                                    {
                                        IWTextRange dhr = paragraph.AppendText("\tDHR");
                                        dhr.CharacterFormat.FontSize = 10f;
                                        dhr.CharacterFormat.TextColor = Color.Black;
                                        dhr.CharacterFormat.FontName = "Segoe UI";
                                    }

                                    // Address row. The value appears only when Address has text;
                                    // City, Country and PostalCode are then joined with single
                                    // spaces. A null part adds nothing, but the spaces around it
                                    // remain.
                                    paragraph = section.AddParagraph();
                                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                    paragraph.ParagraphFormat.LeftIndent = 7.73f;
                                    paragraph.ParagraphFormat.RightIndent = 7.73f;
                                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                    paragraph.ParagraphFormat.LineSpacing = 11f;
                                    paragraph.ParagraphFormat.BeforeSpacing = 5f;
                                    paragraph.ParagraphFormat.AfterSpacing = 0;
                                    paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                    IWTextRange address = paragraph.AppendText("Address: ");
                                    address.CharacterFormat.FontSize = 10f;
                                    address.CharacterFormat.TextColor = Color.Black;
                                    address.CharacterFormat.FontName = "Segoe UI";
                                    address.CharacterFormat.Bold = true;

                                    if (!string.IsNullOrWhiteSpace(arrayElement.Address))
                                    {
                                        IWTextRange addressVal = paragraph.AppendText(arrayElement.Address + " " + arrayElement.City + " " + arrayElement.Country + " " + arrayElement.PostalCode);
                                        addressVal.CharacterFormat.FontSize = 10f;
                                        addressVal.CharacterFormat.TextColor = Color.Black;
                                        addressVal.CharacterFormat.FontName = "Segoe UI";
                                    }

                                    // Email row, with the value written only when EmailId has
                                    // text; it is the last paragraph produced for one contact.
                                    paragraph = section.AddParagraph();
                                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                    paragraph.ParagraphFormat.LeftIndent = 7.73f;
                                    paragraph.ParagraphFormat.RightIndent = 7.73f;
                                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                    paragraph.ParagraphFormat.LineSpacing = 11f;
                                    paragraph.ParagraphFormat.BeforeSpacing = 5f;
                                    paragraph.ParagraphFormat.AfterSpacing = 0;
                                    paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                    IWTextRange email = paragraph.AppendText("Email: ");
                                    email.CharacterFormat.FontSize = 10f;
                                    email.CharacterFormat.TextColor = Color.Black;
                                    email.CharacterFormat.FontName = "Segoe UI";
                                    email.CharacterFormat.Bold = true;

                                    if (!string.IsNullOrWhiteSpace(arrayElement.EmailId))
                                    {
                                        IWTextRange emailVal = paragraph.AppendText(arrayElement.EmailId);
                                        emailVal.CharacterFormat.FontSize = 10f;
                                        emailVal.CharacterFormat.TextColor = Color.Black;
                                        emailVal.CharacterFormat.FontName = "Segoe UI";
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }

                        //físicos
                        try
                        {
                            // A separate try keeps a physician failure from removing the
                            // unauthorized-contacts block and the signatures that follow. A null
                            // list adds nothing.
                            if (signElement.primaryPhysician != null)
                            {
                                // Each physician produces three paragraphs: name and phone, the
                                // address line with a Fax label, then city, state and zip. The
                                // first has 10 points before it instead of 5, which separates each
                                // physician from the entry above.
                                foreach (GetPrimaryPhysicianList arrayElement in signElement.primaryPhysician)
                                {
                                    paragraph = section.AddParagraph();
                                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                    paragraph.ParagraphFormat.LeftIndent = 7.73f;
                                    paragraph.ParagraphFormat.RightIndent = 7.73f;
                                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                    paragraph.ParagraphFormat.LineSpacing = 11f;
                                    paragraph.ParagraphFormat.BeforeSpacing = 10f;
                                    paragraph.ParagraphFormat.AfterSpacing = 0;
                                    paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                    IWTextRange physicianName = paragraph.AppendText("Primary Physician: ");
                                    physicianName.CharacterFormat.FontSize = 10f;
                                    physicianName.CharacterFormat.TextColor = Color.Black;
                                    physicianName.CharacterFormat.FontName = "Segoe UI";
                                    physicianName.CharacterFormat.Bold = true;
                                    // Physician names use LastName, FirstName with a comma, unlike
                                    // contact names, and appear only when FirstName has text.
                                    if (!string.IsNullOrWhiteSpace(arrayElement.FirstName))
                                    {
                                        IWTextRange physicianNameVal = paragraph.AppendText(arrayElement.LastName + ", " + arrayElement.FirstName);
                                        physicianNameVal.CharacterFormat.FontSize = 10f;
                                        physicianNameVal.CharacterFormat.TextColor = Color.Black;
                                        physicianNameVal.CharacterFormat.FontName = "Segoe UI";
                                    }

                                    // Unlike the other rows this label is preceded by two tabs.
                                    // The first reaches the custom stop at 300 points and the
                                    // second moves on to the next tab position after it.
                                    IWTextRange phoneNo = paragraph.AppendText("\t\tPhone: ");
                                    phoneNo.CharacterFormat.FontSize = 10f;
                                    phoneNo.CharacterFormat.TextColor = Color.Black;
                                    phoneNo.CharacterFormat.FontName = "Segoe UI";
                                    phoneNo.CharacterFormat.Bold = true;

                                    if (!string.IsNullOrWhiteSpace(arrayElement.PhoneNo))
                                    {
                                        IWTextRange phoneNoVal = paragraph.AppendText(string.Format("{0:(###) ###-####}", arrayElement.PhoneNo));
                                        phoneNoVal.CharacterFormat.FontSize = 10f;
                                        phoneNoVal.CharacterFormat.TextColor = Color.Black;
                                        phoneNoVal.CharacterFormat.FontName = "Segoe UI";
                                    }

                                    paragraph = section.AddParagraph();
                                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                    paragraph.ParagraphFormat.LeftIndent = 7.73f;
                                    paragraph.ParagraphFormat.RightIndent = 7.73f;
                                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                    paragraph.ParagraphFormat.LineSpacing = 11f;
                                    paragraph.ParagraphFormat.BeforeSpacing = 5f;
                                    paragraph.ParagraphFormat.AfterSpacing = 0;
                                    paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                    IWTextRange family = paragraph.AppendText("Address: ");
                                    family.CharacterFormat.FontSize = 10f;
                                    family.CharacterFormat.TextColor = Color.Black;
                                    family.CharacterFormat.FontName = "Segoe UI";
                                    family.CharacterFormat.Bold = true;

                                    if (!string.IsNullOrWhiteSpace(arrayElement.AddressLine1))
                                    {
                                        IWTextRange familyVal = paragraph.AppendText(arrayElement.AddressLine1 + " " + arrayElement.AddressLine2);
                                        familyVal.CharacterFormat.FontSize = 10f;
                                        familyVal.CharacterFormat.TextColor = Color.Black;
                                        familyVal.CharacterFormat.FontName = "Segoe UI";
                                    }

                                    IWTextRange faxNo = paragraph.AppendText("\tFax: ");
                                    faxNo.CharacterFormat.FontSize = 10f;
                                    faxNo.CharacterFormat.TextColor = Color.Black;
                                    faxNo.CharacterFormat.FontName = "Segoe UI";
                                    faxNo.CharacterFormat.Bold = true;

                                    paragraph = section.AddParagraph();
                                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                    paragraph.ParagraphFormat.LeftIndent = 7.73f;
                                    paragraph.ParagraphFormat.RightIndent = 7.73f;
                                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                    paragraph.ParagraphFormat.LineSpacing = 11f;
                                    paragraph.ParagraphFormat.BeforeSpacing = 5f;
                                    paragraph.ParagraphFormat.AfterSpacing = 0;
                                    paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                    IWTextRange country = paragraph.AppendText("City, State Zip: ");
                                    country.CharacterFormat.FontSize = 10f;
                                    country.CharacterFormat.TextColor = Color.Black;
                                    country.CharacterFormat.FontName = "Segoe UI";
                                    country.CharacterFormat.Bold = true;

                                    // City, State and Zip are joined by spaces and written only
                                    // when City has text, so a blank City hides State and Zip as
                                    // well.
                                    if (!string.IsNullOrWhiteSpace(arrayElement.City))
                                    {
                                        IWTextRange countryVal = paragraph.AppendText(arrayElement.City + " " + arrayElement.State + " " + arrayElement.Zip);
                                        countryVal.CharacterFormat.FontSize = 10f;
                                        countryVal.CharacterFormat.TextColor = Color.Black;
                                        countryVal.CharacterFormat.FontName = "Segoe UI";
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }

                        // Contacts not authorized
                        paragraph = section.AddParagraph();
                        // This block is built from fixed text only. No field of the element feeds
                        // it, so every PDF shows the same heading, sentence and unfilled labels.
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0;

                        IWTextRange contactsNTitle = paragraph.AppendText("Contacts not Authorized to Receive Information about Client");
                        contactsNTitle.CharacterFormat.FontSize = 10f;
                        contactsNTitle.CharacterFormat.TextColor = Color.Black;
                        contactsNTitle.CharacterFormat.FontName = "Segoe UI";
                        contactsNTitle.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5f;
                        paragraph.ParagraphFormat.AfterSpacing = 0;

                        IWTextRange noContactsDesc = paragraph.AppendText("No unauthorized contacts for this client.");
                        noContactsDesc.CharacterFormat.FontSize = 10f;
                        noContactsDesc.CharacterFormat.TextColor = Color.Black;
                        noContactsDesc.CharacterFormat.FontName = "Segoe UI";

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 5f;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);

                        // The Name and relationship labels have no values after them and print as
                        // blank fields; the tab makes the second label end at 300 points.
                        IWTextRange dhrName = paragraph.AppendText("Name: ");
                        dhrName.CharacterFormat.FontSize = 10f;
                        dhrName.CharacterFormat.TextColor = Color.Black;
                        dhrName.CharacterFormat.FontName = "Segoe UI";
                        dhrName.CharacterFormat.Bold = true;

                        IWTextRange dhrRelation = paragraph.AppendText("\tRealtionship: ");
                        dhrRelation.CharacterFormat.FontSize = 10f;
                        dhrRelation.CharacterFormat.TextColor = Color.Black;
                        dhrRelation.CharacterFormat.FontName = "Segoe UI";
                        dhrRelation.CharacterFormat.Bold = true;

                        // Shared by the client and nurse loops below; after each loop it refers to
                        // the last signature item visited.
                        GetSignatureListData signList;
                        /// client signature
                        try
                        {
                            // An empty paragraph with 20 points before it and a fixed 12.96-point
                            // line; it only opens a gap above the client signature row.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 20.4F;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 12.96f;
                            paragraph.ParagraphFormat.BeforeSpacing = 20f;
                            paragraph.ParagraphFormat.AfterSpacing = 0;

                            // The client signature row keeps default formatting. The picture, date
                            // and client name from every signature item are appended to this one
                            // paragraph, so several items share a single row.
                            paragraph = section.AddParagraph();
                            if (signElement.signature != null)
                            {
                                foreach (GetSignatureListData arrayElement in signElement.signature)
                                {
                                    signList = arrayElement;
                                    // Images are skipped when flagPhysical is set. A download
                                    // failure or an unreadable signDate in this loop jumps to the
                                    // empty catch, which ends the client row early; the captions
                                    // and nurse block below are still built.
                                    if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                                    {
                                        // The 25 points above the row are added only when an image
                                        // is embedded, so a row without images sits closer to the
                                        // gap paragraph above it.
                                        paragraph.ParagraphFormat.BeforeSpacing = 25f;
                                        Stream streams = await hc.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync();
                                        IWPicture picture = paragraph.AppendPicture(streams);
                                        // The signature image is scaled to 70 by 50 points
                                        // regardless of its pixel size.
                                        picture.Height = 50;
                                        picture.Width = 70;
                                    }
                                    // The date is written only when signDate has text, and one tab
                                    // stop at 300 points is added per dated item. The text pattern
                                    // is one tab, then two tabs and 16 spaces, the same as the
                                    // caption line below. That keeps the date under Date Signed
                                    // and the client name under Client Name.
                                    if (!string.IsNullOrWhiteSpace(signList.signDate))
                                    {
                                        DateTime sDate = DateTime.Parse(signList.signDate);
                                        var dayWeek = sDate.DayOfWeek;
                                        dayWeek.ToString();
                                        var sDateR = sDate.ToString("MM-dd-yyyy");
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        // The name comes from the element rather than the
                                        // signature item, in LastName, FirstName order, and is not
                                        // checked for blanks here.
                                        paragraph.AppendText("\t" + sDateR + "\t\t                " + signElement.LastName + ", " + signElement.FirstName).CharacterFormat.FontSize = 10f;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        // Caption line under the client row, bold and 10 points, with 25 points
                        // after it to separate the client section from the nurse section.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.40f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 25f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);

                        // The captions are written even when there is no signature data, leaving
                        // labelled blank space above them.
                        IWTextRange clientName2 = paragraph.AppendText("Client/Representative Signature " + "\tDate Signed " + "\t\t                Client Name");
                        clientName2.CharacterFormat.FontSize = 10f;
                        clientName2.CharacterFormat.Bold = true;

                        // Starts empty and is overwritten by each signature item's designation in
                        // the loop below. The caption uses the last item's value, so with no
                        // items, or a failure before the first assignment, it stays empty.
                        string designation = "";
                        //nurse signature
                        try
                        {
                            // The nurse row uses the Multiple rule rather than a fixed line
                            // height, so its height can grow to fit 50-point signature images.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 5.40F;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 12.96f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10f;
                            paragraph.ParagraphFormat.AfterSpacing = 0;

                            if (signElement.signature != null)
                            {
                                foreach (GetSignatureListData arrayElement in signElement.signature)
                                {
                                    signList = arrayElement;
                                    designation = signList.designation;
                                    // A nurse image is embedded only when NurseSignatureURL has
                                    // text and flagPhysical is false.
                                    if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                                    {
                                        Stream streams = await hc.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync();
                                        IWPicture picture = paragraph.AppendPicture(streams);
                                        picture.Height = 50;
                                        picture.Width = 70;
                                    }
                                    // The row text depends on nurseName having text and then
                                    // parses signDate. If signDate is null or unreadable, Parse
                                    // throws and the empty catch ends the nurse row without a date
                                    // or name.
                                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                    {
                                        DateTime sDate = DateTime.Parse(signList.signDate);
                                        var dayWeek = sDate.DayOfWeek;
                                        dayWeek.ToString();
                                        var sDateR = sDate.ToString("MM-dd-yyyy");
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        // Uses the same tab-and-space pattern as the client row,
                                        // so the date and nurse name line up under the captions
                                        // written next.
                                        paragraph.AppendText("\t" + sDateR + "\t\t                " + signList.nurseName).CharacterFormat.FontSize = 10f;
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
                        paragraph.ParagraphFormat.LeftIndent = 3.40f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.FirstLineIndent = -0.566f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);

                        // With a designation of RN the caption reads RN Signature, Date Signed and
                        // RN at the tab positions; with an empty designation it begins with a
                        // space.
                        IWTextRange nurseName2 = paragraph.AppendText(designation + " Signature" + "\tDate Signed " + "\t\t                " + designation);
                        nurseName2.CharacterFormat.FontSize = 10f;
                        nurseName2.CharacterFormat.Bold = true;
                        // A trailing empty body paragraph after the nurse captions.
                        paragraph = section.AddParagraph();

                        // The agency address goes into a new footer paragraph, centered.
                        paragraph = section.HeadersFooters.Footer.AddParagraph();

                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        // Each agency address item is appended to the same footer paragraph:
                        // company, address lines, City, State and Zip, a newline character, then
                        // ContactNo. Several items follow one another in that paragraph with
                        // nothing inserted between them; a null list leaves the footer paragraph
                        // empty.
                        if (signElement.agencyAddress != null)
                        {
                            foreach (GetAgencyAddressData arrayElementSign in signElement.agencyAddress)
                            {
                                IWTextRange txtAgency = paragraph.AppendText(arrayElementSign.CompanyName + " " + arrayElementSign.Address + " " + arrayElementSign.AddressLine + " " + arrayElementSign.City + ", " + arrayElementSign.State + " " + arrayElementSign.Zip + "\n" + arrayElementSign.ContactNo);
                                txtAgency.CharacterFormat.FontSize = 10f;
                                txtAgency.CharacterFormat.FontName = "Segoe UI";
                            }
                        }

                        // Index 0 is the footer's first paragraph; one was added above, so at
                        // least one exists and the lookup does not go out of range.
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        // Conversion runs only after all content has been added. The renderer and
                        // Word document are disposed once the PDF object exists, and the PDF is
                        // then saved from that object.
                        DocIORenderer render = new DocIORenderer();
                        Syncfusion.Pdf.PdfDocument pdfDocument = render.ConvertToPDF(document);
                        render.Dispose();
                        document.Dispose();
                        pdfDocument.Save(stream);
                        // The stream must be rewound to 0 so ISave reads the PDF from its first
                        // byte instead of from the end, where Save left the position.
                        stream.Position = 0;
                        pdfDocument.Close();
                        // Every element is saved under the same name, Emergency_Contacts.pdf, and
                        // that name is then passed to IFileStore to obtain the stored file name.
                        await DependencyService.Get<ISave>().Save("Emergency_Contacts.pdf", "application/pdf", stream);
                        var filename = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Emergency_Contacts.pdf");
                        // The stored file name is appended to a fixed base address to form the
                        // path passed for upload.
                        var path = "https://storage.example/media/" + filename;
                        PostPdfOnDashboard obj = new PostPdfOnDashboard(clientIndex);
                        // The upload name is Emergency_Contacts_ followed by
                        // Settings.AssessmentDate and .pdf, so an assessment date value X gives
                        // Emergency_Contacts_X.pdf. strReportId and isClientReport pass through
                        // unchanged.
                        obj.uploadPDFUrl(path, "Emergency_Contacts" + "_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
                    }
                    // Reached once every element has been processed.
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception not caught by the inner blocks, such as a failed logo download, an
                // unreadable DOB or a failing agency lookup, is reported to Segment. The report
                // carries the user's email, the message, the stack trace and a fixed location
                // label, and the method then completes without rethrowing.
                Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email },
                    { "Exception Message", ex.Message},
                    { "Exception ",ex.StackTrace},
                    { "Exception Class", "DischargePlanReport/Emergenct_Contacts" }
                });
            }
        }
    }
}
