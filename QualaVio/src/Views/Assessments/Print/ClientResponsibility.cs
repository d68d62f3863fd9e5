/*
 * Builds one PDF "Statement of Client's Responsibilities" for each element of the list it is
 * given, and hands each PDF to the dashboard upload. For each element, ClientResponse_Report lays
 * out a Syncfusion DocIO Word document on an A4 page: an optional logo fetched over HTTP, a title,
 * the client name and DOB, a fixed list of numbered responsibilities with the agency name at
 * clientIndex inserted, client and staff signature rows, and an agency address footer. The
 * document is then converted to PDF with DocIORenderer. The PDF is saved through the platform
 * ISave service under a fixed file name, resolved again through IFileStore, and its URL is passed
 * to PostPdfOnDashboard along with the report id and report flag captured by the constructor. Any
 * exception outside the two signature blocks stops the whole run and is sent to Segment analytics.
 */
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Syncfusion.DocIO;
using QualaVio.Utils;
using QualaVio.Models.Response;
using Color = Syncfusion.Drawing.Color;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Holds the settings for one print run; each ClientResponse_Report call reuses them for every
    /// element in the list.
    /// </summary>
    public class ClientResponsibility
    {
        /// <summary>
        /// Used as an index into Date_Shifts.AgencyName for every agency-name insertion, and also
        /// passed to PostPdfOnDashboard. If the index is out of range, the first insertion throws
        /// into the outer catch and no PDF is produced for this or any later element.
        /// </summary>
        private int clientIndex;
        /// <summary>
        /// When true, the client and staff signature images are left out. The date and name text on
        /// the signature rows still prints.
        /// </summary>
        private bool flagPhysical;
        /// <summary>
        /// Used only when the finished PDF is uploaded; it is passed on unchanged.
        /// </summary>
        string strReportId = "";
        /// <summary>
        /// Like strReportId, it is passed to uploadPDFUrl unchanged and does not affect the layout.
        /// </summary>
        private bool isClientReport;
        /// <summary>
        /// Only stores the four values. No document work starts until ClientResponse_Report is
        /// called.
        /// </summary>
        public ClientResponsibility(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.clientIndex = clientIndex;
            this.flagPhysical = flagPhysical;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }
        /// <summary>
        /// For each list element, builds a document, renders it to PDF, saves it and uploads it,
        /// one after another. A null list does nothing. The whole loop sits inside a single try, so
        /// an exception from one element also skips every element after it.
        /// </summary>
        public async Task ClientResponse_Report(List<QualaVio.Models.Response.GetDisasterPlanList.GetDisasterPlanListData> dataList)
        {
            try
            {
                // A null list skips all work without logging, while an empty list simply runs the
                // loop zero times.
                if (dataList != null)
                {
                    foreach (QualaVio.Models.Response.GetDisasterPlanList.GetDisasterPlanListData item in dataList)
                    {

                        // A fresh stream for each element receives only that element's PDF bytes
                        // before they are saved.
                        MemoryStream stream = new MemoryStream();

                        //Creates a new word document instant
                        WordDocument wordDocument = new WordDocument();

                        // Ensure minimal content(a section, a paragraph and a character) inside the document
                        wordDocument.EnsureMinimal();
                        // EnsureMinimal guarantees that LastSection exists, so margins and page
                        // size can be set here. The section captured on the next line is the same
                        // one used for all content.
                        wordDocument.LastSection.PageSetup.Margins.All = 15;
                        wordDocument.LastSection.PageSetup.PageSize = PageSize.A4;
                        WSection section = wordDocument.LastSection;
                        // The first paragraph is kept for the logo only. Text content starts in
                        // the paragraphs added after it.
                        IWParagraph paragraph = section.AddParagraph();
                        // Set the page setting of PDF
                        section.PageSetup.Margins.All = 15;

                        section.PageSetup.PageSize = PageSize.A4;
                        // Numbering starts at 1 for each element's document, because each element
                        // gets its own WordDocument.
                        section.PageSetup.PageStartingNumber = 1;
                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                        _ = section.PageSetup.PageNumbers;
                        section.PageSetup.RestartPageNumbering = true;

                        // One client per element is used for the logo and for every signature
                        // image download in this iteration.
                        HttpClient cl = new HttpClient();
                        //Append image to PDF
                        if (!string.IsNullOrWhiteSpace(item.LogoImage))
                        {
                            // Downloads the logo bytes from the URL in LogoImage. A failed request
                            // or a bad URL here throws into the outer catch, which stops this
                            // element and all remaining ones.
                            Stream img = await cl.GetAsync(item.LogoImage).Result.Content.ReadAsStreamAsync();
                            IWPicture picture = paragraph.AppendPicture(img);

                            picture.HorizontalAlignment = ShapeHorizontalAlignment.Left;
                            picture.Height = 60f;
                            picture.Width = 80f;

                            // With InFrontOfText wrapping the logo floats over the page, so it
                            // does not push the title paragraph down. It stays at the left while
                            // the title is centred.
                            picture.TextWrappingStyle = TextWrappingStyle.InFrontOfText;
                        }


                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        // The title is centred, bold, at 15 points. Every paragraph below uses
                        // 10-point text.
                        IWTextRange headerText = paragraph.AppendText("Statement of Client's Responsibilities");
                        headerText.CharacterFormat.FontSize = 15;
                        headerText.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        // The 7.73-point left and right indents repeat on every body paragraph, so
                        // all the text lines up in one column inside the 15-point page margin.
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 30f;
                        paragraph.ParagraphFormat.AfterSpacing = 0;

                        // A right-aligned tab stop at 500 sends the text after the tab in "\tDOB:
                        // " to the right side of the same line, opposite the client name.
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange chB = paragraph.AppendText("Client Name: ");
                        chB.CharacterFormat.FontSize = 10;
                        chB.CharacterFormat.TextColor = Color.Black;
                        chB.CharacterFormat.Bold = true;
                        // The name is added only when FirstName is not blank, and it is printed as
                        // "LastName, FirstName". For example, LastName "Doe" and FirstName "Jane"
                        // give "Doe, Jane". A null LastName concatenates as empty, which gives ",
                        // Jane".
                        if (!string.IsNullOrWhiteSpace(item.FirstName))
                        {
                            chB = paragraph.AppendText(item.LastName + ", " + item.FirstName);
                            chB.CharacterFormat.FontSize = 10;
                        }

                        chB = paragraph.AppendText("\tDOB: ");
                        chB.CharacterFormat.Bold = true;
                        chB.CharacterFormat.FontSize = 10;
                        // An empty DOB leaves only the "DOB: " label. A non-empty value is parsed
                        // with the current culture and reformatted. For example, "1950-03-07"
                        // becomes "03-07-1950". A value that cannot be parsed throws into the
                        // outer catch.
                        if (!string.IsNullOrWhiteSpace(item.dOB))
                        {
                            DateTime dateValue = DateTime.Parse(item.dOB);
                            string strEndTime = dateValue.ToString("MM-dd-yyyy");
                            chB = paragraph.AppendText(strEndTime);
                            chB.CharacterFormat.FontSize = 10;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 5f;

                        // The agency name is read from Date_Shifts.AgencyName at clientIndex.
                        // Items 3, a and e read the same entry again, so all mentions in one
                        // document name the same agency.
                        IWTextRange chContact = paragraph.AppendText("All clients admitted to " + Views.Home.Date_Shifts.AgencyName[clientIndex] + " have the following responsibilities:");
                        chContact.CharacterFormat.FontSize = 10;
                        chContact.CharacterFormat.TextColor = Color.Black;
                        chContact.CharacterFormat.Bold = true;

                        // Each numbered item and sub-item gets its own left-aligned paragraph with
                        // 2 points of spacing above and below. The "a." to "e." sub-items are
                        // indented with leading spaces, not with a larger paragraph indent.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;

                        IWTextRange chContact1 = paragraph.AppendText("1. The responsibility to not use profanity.");
                        chContact1.CharacterFormat.FontSize = 10;
                        chContact1.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;

                        IWTextRange chContact2 = paragraph.AppendText("2. The responsibility to not use illegal drugs and not allow any visitors or other residents in the home to use or possess illegal drugs.");
                        chContact2.CharacterFormat.FontSize = 10;
                        chContact2.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        // The agency name appears twice in this item, both times from the same
                        // clientIndex entry.
                        IWTextRange chContact3 = paragraph.AppendText("3. The responsibility to notify " + Views.Home.Date_Shifts.AgencyName[clientIndex] + " of any changes in care needs including any events that take place outside of service hours, changes in medications, or changes to service times. It is the responsibility of the client to notify the " + Views.Home.Date_Shifts.AgencyName[clientIndex] + " scheduling coordinators of any changes in schedule and not to communicate directly.");
                        chContact3.CharacterFormat.FontSize = 10;
                        chContact3.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        IWTextRange chContact4 = paragraph.AppendText("4. The responsibility to treat caregivers and provider staff in a courteous and respectful manner, as well as cooperate with and respect the rights of the caregivers providing services.");
                        chContact4.CharacterFormat.FontSize = 10;
                        chContact4.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        // Sub-items a to e belong to item 4. They are plain paragraphs whose
                        // letters and leading spaces are part of the literal text.
                        IWTextRange chContact5 = paragraph.AppendText("   a. No verbal or physical threats towards staff. " + Views.Home.Date_Shifts.AgencyName[clientIndex] + " caregivers will have the right to immediately leave the home if threatened.");
                        chContact5.CharacterFormat.FontSize = 10;
                        chContact5.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        IWTextRange chContact6 = paragraph.AppendText("   b. No physical abuse in any form. ");
                        chContact6.CharacterFormat.FontSize = 10;
                        chContact6.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        IWTextRange chContact7 = paragraph.AppendText("   c. Do not engage staff in activities that violate Code of Ethics. ");
                        chContact7.CharacterFormat.FontSize = 10;
                        chContact7.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        IWTextRange chContact8 = paragraph.AppendText("   d. Do not endanger the staff health and/or safety in any form. ");
                        chContact8.CharacterFormat.FontSize = 10;
                        chContact8.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        IWTextRange chContact12 = paragraph.AppendText("   e. Do not ask staff to break " + Views.Home.Date_Shifts.AgencyName[clientIndex] + " policy or any government laws or regulations. ");
                        chContact12.CharacterFormat.FontSize = 10;
                        chContact12.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;

                        // Numbering continues at 5 after the lettered sub-items of item 4. This
                        // numbering lives only in the literal strings, so inserting an item means
                        // renumbering the later strings by hand.
                        IWTextRange chContact13 = paragraph.AppendText("5. The responsibility to be as accurate as possible when providing information on health history and personal care needs.");
                        chContact13.CharacterFormat.FontSize = 10;
                        chContact13.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;

                        IWTextRange chContact14 = paragraph.AppendText("6. Responsibility to participate actively in decisions regarding health care & the service/care plan.");
                        chContact14.CharacterFormat.FontSize = 10;
                        chContact14.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;

                        IWTextRange chContact15 = paragraph.AppendText("7. The responsibility to comply with agreed upon care plans.");
                        chContact15.CharacterFormat.FontSize = 10;
                        chContact15.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;

                        IWTextRange chContact16 = paragraph.AppendText("8. The responsibility to notify the client's physician(s), service provider(s) and/or caregivers of any changes in the clients condition.");
                        chContact16.CharacterFormat.FontSize = 10;
                        chContact16.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;

                        IWTextRange chContact17 = paragraph.AppendText("9. The responsibility to maintain a safe home environment or to inform provider(s) of the presence of any safety hazard in the home.");
                        chContact17.CharacterFormat.FontSize = 10;
                        chContact17.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;

                        IWTextRange chContact18 = paragraph.AppendText("10. Responsibility to be available to provider staff at times services are scheduled to be rendered.");
                        chContact18.CharacterFormat.FontSize = 10;
                        chContact18.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;

                        IWTextRange chContact19 = paragraph.AppendText("11. The responsibility to pay any cost share liability, if applicable.");
                        chContact19.CharacterFormat.FontSize = 10;
                        chContact19.CharacterFormat.TextColor = Color.Black;

                        // This bold warning is centred, unlike the list above it, and has 5 points
                        // of spacing around it to separate it from the items.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;

                        paragraph.ParagraphFormat.BeforeSpacing = 5f;
                        paragraph.ParagraphFormat.AfterSpacing = 5f;
                        IWTextRange chContact20 = paragraph.AppendText("Any violation of the above listed responsibilities may result in immediate cancellation of services.");
                        chContact20.CharacterFormat.FontSize = 10;
                        chContact20.CharacterFormat.TextColor = Color.Black;
                        chContact20.CharacterFormat.Bold = true;

                        // A 25-point gap after this acknowledgement paragraph leaves room above
                        // the client signature row.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 2f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 25f;

                        // This assignment replaces the LineSpacing of 2 set a few lines earlier,
                        // so 12 is the value that takes effect for the acknowledgement text.
                        paragraph.ParagraphFormat.LineSpacing = 12F;
                        IWTextRange chContact21 = paragraph.AppendText("My signature on this page and signature on the Document Confirmation page acknowledges that this document has been fully explained to me and that I have been given a copy of this document. I agree to comply with the responsibilities listed above and understand that any violation of these responsibilities will result in termination of services.");
                        chContact21.CharacterFormat.FontSize = 10;
                        chContact21.CharacterFormat.TextColor = Color.Black;
                        // This inner try limits a failure in the client signature row, such as a
                        // download error or an unreadable signDate, to this row. The remaining
                        // signatures in the loop are skipped, but the labels, staff row and footer
                        // below are still built.
                        try
                        {
                            // Every signature entry adds its image and date/name text to this one
                            // paragraph, so several entries appear side by side on the same row.
                            paragraph = section.AddParagraph();
                            if (item.signature != null)
                            {

                                foreach (GetSignatureListData signList in item.signature)
                                {
                                    // The client signature image is added only when its URL is
                                    // present and flagPhysical is false. The 25-point space above
                                    // is set only in that case.
                                    if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && flagPhysical == false)
                                    {
                                        paragraph.ParagraphFormat.BeforeSpacing = 25;
                                        Stream img10 = await cl.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync();
                                        IWPicture picture = paragraph.AppendPicture(img10);
                                        picture.Height = 50f;
                                        picture.Width = 70f;
                                    }
                                    if (!string.IsNullOrWhiteSpace(signList.signDate))
                                    {
                                        DateTime dateValue = DateTime.Parse(signList.signDate);
                                        string strEndTime = dateValue.ToString("MM-dd-yyyy");
                                        // Each entry with a date adds another right tab stop at
                                        // 300, the same position the label row uses. The "\t",
                                        // "\t\t" and padding spaces in the text match the label
                                        // string below, so the date and name fall under "Date
                                        // Signed" and "Client Name".
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        // The name on this row comes from the report element, not
                                        // from the signature entry. Every client signature row
                                        // therefore shows the same client, for example "03-07-2024
                                        // ... Doe, Jane".
                                        IWTextRange chContact22 = paragraph.AppendText("\t" + strEndTime + "\t\t                " + item.LastName + ", " + item.FirstName);
                                        chContact22.CharacterFormat.FontSize = 10;
                                    }

                                }
                            }
                        }
                        catch(Exception ex) { }
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;

                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 25f;

                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        // These labels use the same tab at 300 and the same "\t\t" plus spaces
                        // pattern as the signature rows above, so the columns line up. Changing
                        // one of them means changing the other to match.
                        IWTextRange chContact37 = paragraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
                        chContact37.CharacterFormat.FontSize = 10;
                        chContact37.CharacterFormat.Bold = true;

                        // This paragraph holds the staff signature row. It is indented 5.4 points,
                        // slightly more than the 3.4 points of the label rows.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 5.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96F;

                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;

                        // Starts empty. If there are no signature entries, the staff label below
                        // reads " Signature" with a blank title.
                        string designation = "";
                        try
                        {
                            if (item.signature != null)
                            {
                                foreach (GetSignatureListData signList in item.signature)
                                {
                                    // Set on each iteration, so the designation of the last
                                    // signature entry is the one shown in the staff label row.
                                    designation = signList.designation;

                                    // The staff signature image follows the same rule as the
                                    // client image: only when its URL is present and flagPhysical
                                    // is false.
                                    if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && flagPhysical == false)
                                    {
                                        Stream img10 = await cl.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync();
                                        IWPicture picture = paragraph.AppendPicture(img10);
                                        picture.Height = 50f;
                                        picture.Width = 70f;

                                    }
                                    // The date is parsed only when signDate is present; otherwise
                                    // the name prints with an empty date. An unreadable signDate
                                    // throws into the catch below, which ends the loop for the
                                    // remaining signatures.
                                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                    {
                                        // Unlike the client row, this row is written even when
                                        // signDate is blank, as long as nurseName is set. The date
                                        // column is then simply empty.
                                        string strEndTime = string.IsNullOrWhiteSpace(signList.signDate) ? "" : DateTime.Parse(signList.signDate).ToString("MM-dd-yyyy");
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        // Uses the same tab layout as the client row, so the staff
                                        // date and name sit under "Date Signed" and the
                                        // designation label.
                                        IWTextRange chContact23 = paragraph.AppendText("\t" + strEndTime + "\t\t                " + signList.nurseName);
                                        chContact23.CharacterFormat.FontSize = 10;
                                    }

                                }
                            }
                        }
                        catch (Exception ex) { }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;

                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96F;

                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        // A small negative first-line indent pulls the first line of this label
                        // row slightly left of the rest of the paragraph.
                        paragraph.ParagraphFormat.FirstLineIndent = -0.566f;

                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        // The designation captured in the loop above fills both the signature
                        // label and the right-hand name column. For example, "RN" gives "RN
                        // Signature ... RN".
                        IWTextRange chContact35 = paragraph.AppendText(designation + " Signature\tDate Signed \t\t                " + designation);
                        chContact35.CharacterFormat.FontSize = 10;
                        chContact35.CharacterFormat.Bold = true;
                        // Adds an empty paragraph after the staff labels. The footer content goes
                        // into the section footer, not into the body.
                        paragraph = section.AddParagraph();
                        //-------------------   FOOTER   -----------------------------
                        paragraph = section.HeadersFooters.Footer.AddParagraph();

                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        // Each address entry appends its company name, street lines, city, state
                        // and zip, then its contact number after a "\n", to the same centred
                        // footer paragraph. Multiple entries follow one another with no separator
                        // in between.
                        if (item.agencyAddress != null)
                        {
                            foreach (GetAgencyAddressData agencyAddress in item.agencyAddress)
                            {
                                IWTextRange chCsscall36 = paragraph.AppendText(agencyAddress.CompanyName + " " + agencyAddress.Address + " " + agencyAddress.AddressLine + " " +
                                    agencyAddress.City + ", " + agencyAddress.State + " " + agencyAddress.Zip + "\n" + agencyAddress.ContactNo);
                                chCsscall36.CharacterFormat.FontSize = 10;
                            }
                        }
                        // Centres the first paragraph in the footer collection, in addition to the
                        // alignment already set on the paragraph added above.
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        // The Word document must be complete before this point. The PDF is
                        // rendered from its state at conversion time, and the Word document is
                        // disposed right after.
                        DocIORenderer render = new DocIORenderer();

                        //Convert Word document into PDF document
                        PdfDocument pdfDocument = render.ConvertToPDF(wordDocument);
                        render.Dispose();

                        wordDocument.Dispose();
                        // Save PDF doc.
                        pdfDocument.Save(stream);
                        // Rewinds the stream after PdfDocument.Save, so the platform save call
                        // reads the PDF from its first byte and not from the end.
                        stream.Position = 0;

                        // close the document
                        pdfDocument.Close();

                        // The file name is the same for every element. Each iteration overwrites
                        // the previous element's file, so the save, the lookup and the upload
                        // below have to finish within the same iteration.
                        await DependencyService.Get<Interfaces.ISave>().Save("Client_Responsibility.pdf", "application/pdf", stream);

                        // Returns the file name under which the platform stored the saved PDF.
                        // That name is appended to the media base address to form the upload URL.
                        string finalfilename = await DependencyService.Get<Interfaces.IFileStore>().Get_PDFFileStream("Client_Responsibility.pdf");

                        // Only the file name returned by the store changes. The base address is
                        // the same for every element.
                        string uploadUrl = "https://mediastore.example/media/" + finalfilename;

                      
                        // A new uploader is created for each element with the same clientIndex.
                        // The display name includes Settings.AssessmentDate, and strReportId and
                        // isClientReport are passed through unchanged.
                        PostPdfOnDashboard postPdfOnDashboard = new PostPdfOnDashboard(clientIndex);
                        postPdfOnDashboard.uploadPDFUrl(uploadUrl,"Client_Responsibility_"+Settings.AssessmentDate+".pdf",  strReportId, isClientReport);

                    }
                    }
            }
            catch (Exception ex) {
                // Reports the message, stack trace, user email and a fixed class tag to Segment.
                // After that the method returns normally, so the caller sees no exception and gets
                // no PDFs for any element from the failed one onward.
                Segment.Analytics.Client.Track(Utils.Settings.Email, "Exception", new Segment.Model.Properties {
                        { "User Email", Utils.Settings.Email},
                        { "Exception Message", ex.Message },
                        { "Exception " , ex.StackTrace },
                        { "Exception Class" , "ClientResponsibility/Print" }
                    });

            }
        }
     }
}
