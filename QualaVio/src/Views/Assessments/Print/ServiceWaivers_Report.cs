/*
 * Builds one PDF of service waivers for each record in a list and posts each PDF to the dashboard.
 * For every record, a Syncfusion DocIO Word document is assembled in memory. It holds a header
 * with the logo and title, the client's name and birth date, four waiver headings each followed by
 * its authorization text, client and staff signature rows, and an agency-address footer. The
 * document is converted with DocIORenderer, saved through the platform ISave service, resolved to
 * a stored file name through IFileStore, and handed to PostPdfOnDashboard. The constructor fields
 * pick the agency name, decide whether signature images are drawn, and carry the report id and
 * report kind for the upload.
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
using Syncfusion.Pdf;
using Xamarin.Essentials;
using Xamarin.Forms;
using Color = Syncfusion.Drawing.Color;

namespace QualaVio.Views.Assessments.Print
{
  /// <summary>
  /// Holds no per-record state, so one instance can render any number of records. Every call builds
  /// its documents from scratch.
  /// </summary>
  public class ServiceWaivers_Report
  {
    /// <summary>
    /// Index into Date_Shifts.AgencyName, used for every agency mention in the waiver texts. It is
    /// also passed to PostPdfOnDashboard. An out-of-range value throws at the first lookup, which
    /// ends the whole batch in the outer catch.
    /// </summary>
    int clientIndex;
    /// <summary>
    /// When true, neither client nor staff signature images are downloaded or drawn, but signature
    /// dates and names are still printed.
    /// </summary>
    bool flagPhysical = false;
    /// <summary>
    /// Passed unchanged to uploadPDFUrl together with strReportId; not read anywhere else here.
    /// </summary>
    bool isClientReport = false;
    string strReportId = "";

    /// <summary>
    /// Only stores the values; nothing is checked until serviceWaiver_Report runs.
    /// </summary>
    public ServiceWaivers_Report(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
    {
      this.flagPhysical = flagPhysical;
      this.clientIndex = clientIndex;
      this.strReportId = strReportId;
      this.isClientReport = isClientReport;
    }


    /// <summary>
    /// A null list returns at once and an empty list does nothing. Otherwise each record is
    /// rendered, saved and uploaded in turn. Any exception that reaches the outer try stops the
    /// remaining records and is only logged, so the returned task still completes normally.
    /// </summary>
    public async Task serviceWaiver_Report(List<GetServiceWaiversList> dataList)
    {
      try
      {
        if (dataList != null)
        {
          foreach (GetServiceWaiversList ser in dataList)
          {
            // Receives this record's PDF bytes; a fresh stream is made per record so documents
            // never mix.
            MemoryStream stream = new MemoryStream();
            WordDocument document = new WordDocument();

            // EnsureMinimal gives the document one section with one paragraph, so LastSection
            // below is not null.
            document.EnsureMinimal();

            // Margins are 15 points on every side on an A4 page. The same values are set again
            // through the section reference a few lines below.
            document.LastSection.PageSetup.Margins.All = 15;
            document.LastSection.PageSetup.PageSize = PageSize.A4;
            WSection section = document.LastSection;

            // This body paragraph only receives the spacing below. wParagraph is then pointed at a
            // new header paragraph, so the formatting does not reach the header.
            IWParagraph wParagraph = section.AddParagraph();
            section.PageSetup.Margins.All = 15;
            section.PageSetup.PageSize = PageSize.A4;

            wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
            wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            wParagraph.ParagraphFormat.LeftIndent = 3.4f;
            wParagraph.ParagraphFormat.RightIndent = -.85f;
            wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            wParagraph.ParagraphFormat.LineSpacing = 12.96f;
            wParagraph.ParagraphFormat.BeforeSpacing = 0f;
            wParagraph.ParagraphFormat.AfterSpacing = 0f;
            wParagraph.ParagraphFormat.FirstLineIndent = -0.566f;
            // The first odd-page header paragraph. It gets formatted only when a logo exists, and
            // it holds no content itself.
            wParagraph = section.HeadersFooters.OddHeader.AddParagraph();

            // One client serves the logo and all signature downloads for this record.
            HttpClient client = new HttpClient();
            // A blank logo URL skips the picture entirely. A failed download is not caught locally
            // and aborts the remaining records through the outer catch.
            if (!string.IsNullOrWhiteSpace(ser.LogoImage))
            {
              Stream logoStream = await client.GetAsync(ser.LogoImage).Result.Content.ReadAsStreamAsync();
              wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
              wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
              wParagraph.ParagraphFormat.LeftIndent = 3.4f;
              wParagraph.ParagraphFormat.RightIndent = -.85f;
              wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
              wParagraph.ParagraphFormat.LineSpacing = 12.96f;
              wParagraph.ParagraphFormat.BeforeSpacing = 0f;
              wParagraph.ParagraphFormat.AfterSpacing = 0f;
              wParagraph.ParagraphFormat.FirstLineIndent = -0.566f;
              // A second header paragraph is created to carry the picture, after the first one was
              // formatted.
              wParagraph = section.HeadersFooters.OddHeader.AddParagraph();
              // The logo is fixed at 100 by 60 points, anchored to the column and paragraph.
              // Square wrapping lets the header title sit beside it instead of below.
              IWPicture picture = wParagraph.AppendPicture(logoStream);
              picture.HorizontalAlignment = ShapeHorizontalAlignment.Left;
              picture.VerticalAlignment = ShapeVerticalAlignment.Top;
              picture.HorizontalPosition = 7.9f;
              picture.HorizontalOrigin = HorizontalOrigin.Column;
              picture.VerticalOrigin = VerticalOrigin.Paragraph;
              picture.Height = 60;
              picture.Width = 100;
              picture.TextWrappingStyle = TextWrappingStyle.Square;
            }

            // Formatted right-aligned with 10-point spacing, but wParagraph is replaced by another
            // header paragraph before any text is added. The title therefore lands in the header,
            // not here.
            wParagraph = section.AddParagraph();

            wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Right;
            wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            wParagraph.ParagraphFormat.LeftIndent = 3.4f;
            wParagraph.ParagraphFormat.RightIndent = -.85f;
            wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            wParagraph.ParagraphFormat.LineSpacing = 12.96f;
            wParagraph.ParagraphFormat.BeforeSpacing = 10f;
            wParagraph.ParagraphFormat.AfterSpacing = 10f;
            wParagraph.ParagraphFormat.FirstLineIndent = -0.566f;
            wParagraph = section.HeadersFooters.OddHeader.AddParagraph();
            // A right-aligned tab stop at 500 points, together with the leading tab character,
            // pushes the title to the right edge of the header.
            wParagraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
            var titleText = wParagraph.AppendText("\tService Waivers");
            titleText.CharacterFormat.FontSize = 10;
            titleText.CharacterFormat.Bold = true;
            titleText.CharacterFormat.FontName = "Segoe UI";
            // The client line puts the name at the left. It reuses a right tab at 500 points so
            // the DOB label and value move to the right margin.
            wParagraph = section.AddParagraph();

            wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
            wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            wParagraph.ParagraphFormat.LeftIndent = 7.73f;
            wParagraph.ParagraphFormat.RightIndent = 7.73f;
            wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
            wParagraph.ParagraphFormat.LineSpacing = 11f;
            wParagraph.ParagraphFormat.BeforeSpacing = 10f;
            wParagraph.ParagraphFormat.AfterSpacing = 0f;
            wParagraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
            var clientnameText = wParagraph.AppendText("Client Name: ");
            clientnameText.CharacterFormat.FontSize = 10;
            clientnameText.CharacterFormat.TextColor = Color.Black;
            clientnameText.CharacterFormat.FontName = "Segoe UI";
            clientnameText.CharacterFormat.Bold = true;
            // The name is written as "Last, First" only when FirstName is non-blank. A blank
            // FirstName drops the whole name, even if LastName is set.
            if (!string.IsNullOrWhiteSpace(ser.FirstName))
            {
              var firstnameText = wParagraph.AppendText(ser.LastName + ", " + ser.FirstName);
              firstnameText.CharacterFormat.FontSize = 10;
              firstnameText.CharacterFormat.FontName = "Segoe UI";
            }
            var DOBText = wParagraph.AppendText("\t DOB: ");
            DOBText.CharacterFormat.Bold = true;
            DOBText.CharacterFormat.FontName = "Segoe UI";
            DOBText.CharacterFormat.FontSize = 10;
            // DateTime.Parse uses the current culture and the result is reprinted as MM-dd-yyyy;
            // for example a stored "1950-03-07" prints as "03-07-1950". An unparseable value
            // throws to the outer catch and ends the batch.
            if (!string.IsNullOrWhiteSpace(ser.DOB))
            {
              var DOB = DateTime.Parse(ser.DOB);
              var todayDay = DOB.DayOfWeek.ToString();
              string date = DOB.ToString("MM-dd-yyyy");
              var dobText = wParagraph.AppendText(date);
              dobText.CharacterFormat.FontName = "Segoe UI";
              dobText.CharacterFormat.FontSize = 10;
            }
          
            // Each waiver follows the same pattern. A centered bold heading comes first, with
            // at-least-11-point lines and 10 points before. The left-aligned text paragraph under
            // it uses exactly 11-point lines.
            wParagraph = section.AddParagraph();

            wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
            wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            wParagraph.ParagraphFormat.LeftIndent = 7.73f;
            wParagraph.ParagraphFormat.RightIndent = 7.73f;
            wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
            wParagraph.ParagraphFormat.LineSpacing = 11f;
            wParagraph.ParagraphFormat.BeforeSpacing = 10f;
            wParagraph.ParagraphFormat.AfterSpacing = 0f;

            // The record's value is placed verbatim between "Client" and "the conditions". A value
            // v prints as "Funds Waiver - Client v the conditions of this waiver". A blank value
            // leaves two adjacent spaces there.
            var fundsWaiver = "";
            if (!string.IsNullOrWhiteSpace(ser.fundsWaiver))
            {
              fundsWaiver = ser.fundsWaiver;
            }
            var funds = wParagraph.AppendText("Funds Waiver - Client " + fundsWaiver + " the conditions of this waiver");
            funds.CharacterFormat.FontSize = 10;
            funds.CharacterFormat.TextColor = Color.Black;
            funds.CharacterFormat.FontName = "Segoe UI";
            funds.CharacterFormat.Bold = true;


            // Exactly 11-point line spacing fixes every line's height, so long waiver texts wrap
            // at a predictable height regardless of font metrics.
            wParagraph = section.AddParagraph();

            wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
            wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            wParagraph.ParagraphFormat.LeftIndent = 7.73f;
            wParagraph.ParagraphFormat.RightIndent = 7.73f;
            wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            wParagraph.ParagraphFormat.LineSpacing = 11f;
            wParagraph.ParagraphFormat.BeforeSpacing = 5f;
            wParagraph.ParagraphFormat.AfterSpacing = 0f;

            // The agency name is looked up by clientIndex each time it appears in the sentence.
            // All four waiver texts are built the same way.
            var fund = wParagraph.AppendText("I authorize " + Date_Shifts.AgencyName[clientIndex] + " employees to have access to my personal funds for home management purposes.  These purposes include but are not limited to paying bills, shopping and buying gasoline as requested or stated in the service plan.  The client or responsible party will provide the caregiver with a debit card, credit card, cash, or checkbook linked to a separate account used exclusively for these purposes.  The client or responsible party is responsible for maintaining an adequate cash level in this account and tracking purchases. The " + Date_Shifts.AgencyName[clientIndex] + " employee is responsible for providing receipts for all purchases made whenever possible.  Please do not give our employees gifts of cash.");
            fund.CharacterFormat.FontSize = 10;
            fund.CharacterFormat.TextColor = Color.Black;
            fund.CharacterFormat.FontName = "Segoe UI";


            wParagraph = section.AddParagraph();

            wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
            wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            wParagraph.ParagraphFormat.LeftIndent = 7.73f;
            wParagraph.ParagraphFormat.RightIndent = 7.73f;
            wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
            wParagraph.ParagraphFormat.LineSpacing = 11f;
            wParagraph.ParagraphFormat.BeforeSpacing = 10f;
            wParagraph.ParagraphFormat.AfterSpacing = 0f;
            // The same blank-to-empty rule as the funds waiver applies to the vehicle choice.
            var vehilewaiver = "";
            if (!string.IsNullOrWhiteSpace(ser.vehiclwWaiver))
            {
              vehilewaiver = ser.vehiclwWaiver;
            }
            wParagraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
            var vehicle = wParagraph.AppendText("Vehicle Waiver - Client " + vehilewaiver + " the conditions of this waiver");
            vehicle.CharacterFormat.FontSize = 10;
            vehicle.CharacterFormat.TextColor = Color.Black;
            vehicle.CharacterFormat.FontName = "Segoe UI";
            vehicle.CharacterFormat.Bold = true;


            wParagraph = section.AddParagraph();

            wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
            wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            wParagraph.ParagraphFormat.LeftIndent = 7.73f;
            wParagraph.ParagraphFormat.RightIndent = 7.73f;
            wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            wParagraph.ParagraphFormat.LineSpacing = 11f;
            wParagraph.ParagraphFormat.BeforeSpacing = 5f;
            wParagraph.ParagraphFormat.AfterSpacing = 0f;

            // Second half of the vehicle waiver. The agency name appears twice, once for employees
            // and once in the liability clause.
            var vehicle1 = wParagraph.AppendText("By initialing and selecting Accept I authorize " + Date_Shifts.AgencyName[clientIndex] + " employees to have access to my personal vehicle for home management and transportation services. I acknowledge that I am responsible for securing and maintaining proper auto insurance which covers other drivers.  Home management and transportation duties include, but are not limited to, shopping, doctor's appointments, errands, etc as needed.  The client or responsible party agree to the terms of this waiver as well as to hold both the employee and " + Date_Shifts.AgencyName[clientIndex] + " harmless of any liability arising from the use of their vehicle.");
            vehicle1.CharacterFormat.FontSize = 10;
            vehicle1.CharacterFormat.TextColor = Color.Black;
            vehicle1.CharacterFormat.FontName = "Segoe UI";
            wParagraph = section.AddParagraph();

            wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
            wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            wParagraph.ParagraphFormat.LeftIndent = 7.73f;
            wParagraph.ParagraphFormat.RightIndent = 7.73f;
            wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
            wParagraph.ParagraphFormat.LineSpacing = 11f;
            wParagraph.ParagraphFormat.BeforeSpacing = 10f;
            wParagraph.ParagraphFormat.AfterSpacing = 0f;

            // The same blank-to-empty rule applies to the mileage fee choice.
            var mileagewaiver = "";
            if (!string.IsNullOrWhiteSpace(ser.mileageWaiver))
            {
              mileagewaiver = ser.mileageWaiver;
            }

            wParagraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
            var mileage = wParagraph.AppendText("Mileage Fee Waiver - Client " + mileagewaiver + " the conditions of this waiver");
            mileage.CharacterFormat.FontSize = 10;
            mileage.CharacterFormat.TextColor = Color.Black;
            mileage.CharacterFormat.FontName = "Segoe UI";
            mileage.CharacterFormat.Bold = true;


            wParagraph = section.AddParagraph();

            wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
            wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            wParagraph.ParagraphFormat.LeftIndent = 7.73f;
            wParagraph.ParagraphFormat.RightIndent = 7.73f;
            wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            wParagraph.ParagraphFormat.LineSpacing = 11f;
            wParagraph.ParagraphFormat.BeforeSpacing = 5f;
            wParagraph.ParagraphFormat.AfterSpacing = 0f;
            // The mileage text is fixed except for the agency name. The escaped quotes print
            // "Decline" in double quotes.
            var mileage1 = wParagraph.AppendText("By initialing and selecting Accept I authorize " + Date_Shifts.AgencyName[clientIndex] + " employees providing my care to transport myself, and only myself, in their personal vehicles.  I acknowledge that I am to be billed at the rate of $0.55 per mile.  This fee is assessed whether I am in the vehicle or the employee is running errands for me but without me in the vehicle.  The employee will complete a mileage log which I will sign at the end of each week.  By selecting \"Decline,\" I acknowledge that " + Date_Shifts.AgencyName[clientIndex] + " employees will provide no transportation for me in their personal vehicle including errands.");
            mileage1.CharacterFormat.FontSize = 10;
            mileage1.CharacterFormat.TextColor = Color.Black;
            mileage1.CharacterFormat.FontName = "Segoe UI";
            wParagraph = section.AddParagraph();

            wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
            wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            wParagraph.ParagraphFormat.LeftIndent = 7.73f;
            wParagraph.ParagraphFormat.RightIndent = 7.73f;
            wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
            wParagraph.ParagraphFormat.LineSpacing = 11f;
            wParagraph.ParagraphFormat.BeforeSpacing = 10f;
            wParagraph.ParagraphFormat.AfterSpacing = 0f;
            // The same blank-to-empty rule applies to the Hoyer lift choice.
            var liftwaiver = "";
            if (!string.IsNullOrWhiteSpace(ser.hoyerLiftWaiver))
            {
              liftwaiver = ser.hoyerLiftWaiver;
            }

            wParagraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
            var lift = wParagraph.AppendText("Hoyer Lift Waiver - Client " + liftwaiver + " the conditions of this waiver");
            lift.CharacterFormat.FontSize = 10;
            lift.CharacterFormat.TextColor = Color.Black;
            lift.CharacterFormat.FontName = "Segoe UI";
            lift.CharacterFormat.Bold = true;

            wParagraph = section.AddParagraph();




            wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
            wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            wParagraph.ParagraphFormat.LeftIndent = 7.73f;
            wParagraph.ParagraphFormat.RightIndent = 7.73f;
            wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            wParagraph.ParagraphFormat.LineSpacing = 11f;
            wParagraph.ParagraphFormat.BeforeSpacing = 5f;
            wParagraph.ParagraphFormat.AfterSpacing = 0f;
            // The agency name is inserted three times into the lift waiver text.
            var lift1 = wParagraph.AppendText("By initialing and selecting Accept I authorize " + Date_Shifts.AgencyName[clientIndex] + " employees providing my care to transfer me using a Hoyer lift located in my home.  I understand and acknowledge that using a Hoyer lift with only one employee operating it can be dangerous and haphazard.  Therefore, I agree to hold " + Date_Shifts.AgencyName[clientIndex] + " or any of its employees harmless of any liability as a result of using this lift.  I acknowledge that " + Date_Shifts.AgencyName[clientIndex] + " and its employees will make every effort to ensure my safety while using this equipment.");
            lift1.CharacterFormat.FontSize = 10;
            lift1.CharacterFormat.TextColor = Color.Black;
            lift1.CharacterFormat.FontName = "Segoe UI";

            // A failure while filling the client signature row is swallowed here so the rest of
            // the document still renders. The row may then be partly filled or empty.
            try
            {
              // An empty spacer paragraph that only supplies 20 points before and 25 after,
              // leaving room above the signature row.
              wParagraph = section.AddParagraph();

              wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
              wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
              wParagraph.ParagraphFormat.LeftIndent = 20.4f;
              wParagraph.ParagraphFormat.RightIndent = -.85f;
              wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
              wParagraph.ParagraphFormat.LineSpacing = 12.96f;
              wParagraph.ParagraphFormat.BeforeSpacing = 20f;
              wParagraph.ParagraphFormat.AfterSpacing = 25f;

              // Every signature entry appends into this one paragraph, so several entries share a
              // single row.
              wParagraph = section.AddParagraph();
              if (ser.signature != null)
              {
                foreach (GetSignatureListData signList in ser.signature)
                {
                  // The image is drawn only when a URL exists and physical mode is off. The
                  // spacing before is raised to 25 so the picture does not crowd the spacer.
                  if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && flagPhysical == false)
                  {
                    wParagraph.ParagraphFormat.BeforeSpacing = 25;
                    Stream imgStream = await client.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync();
                    IWPicture picture = wParagraph.AppendPicture(imgStream);
                    picture.Height = 50;
                    picture.Width = 70;

                  }

                  // The date goes to a right tab at 300 points. Extra tabs and spaces then push
                  // the client name right, so the values line up under the labels added below.
                  if (!string.IsNullOrWhiteSpace(signList.signDate))
                  {
                    DateTime dt = DateTime.Parse(signList.signDate);
                    var todayDay = dt.DayOfWeek.ToString();
                    string date = dt.ToString("MM-dd-yyyy");
                    wParagraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                    // The printed name comes from the record, not from the signature entry, so
                    // every entry repeats the same client name.
                    var txtText = wParagraph.AppendText("\t" + date + "\t\t                " + ser.LastName + ", " + ser.FirstName);
                    txtText.CharacterFormat.FontSize = 10;

                  }
                }
              }
            }
            catch (Exception)
            {
            }
            // The label row under the client signatures reuses the 300-point tab. Its three
            // captions line up with the image, date and name printed above.
            wParagraph = section.AddParagraph();

            wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
            wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            wParagraph.ParagraphFormat.LeftIndent = 3.4f;
            wParagraph.ParagraphFormat.RightIndent = -.85f;
            wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            wParagraph.ParagraphFormat.LineSpacing = 11f;
            wParagraph.ParagraphFormat.BeforeSpacing = 2f;
            wParagraph.ParagraphFormat.AfterSpacing = 25f;

            wParagraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
            var signText = wParagraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
            signText.CharacterFormat.FontSize = 10;
            signText.CharacterFormat.Bold = true;
           
            // Ends up holding the designation of the last signature entry processed. It stays
            // empty when there are no signatures or an error happens first, and the staff label
            // then starts with " Signature".
            string designation = "";
            // A failure in the staff row is swallowed just like the client row, so the labels and
            // footer are still produced.
            try
            {
              wParagraph = section.AddParagraph();

              wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
              wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
              wParagraph.ParagraphFormat.LeftIndent = 5.4f;
              wParagraph.ParagraphFormat.RightIndent = -.85f;
              wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
              wParagraph.ParagraphFormat.LineSpacing = 12.96f;
              wParagraph.ParagraphFormat.BeforeSpacing = 10f;
              wParagraph.ParagraphFormat.AfterSpacing = 0f;

              if (ser.signature != null)
              {
                foreach (GetSignatureListData signList in ser.signature)
                {
                  // Overwritten on each pass, so with several entries only the last one's
                  // designation reaches the label.
                  designation = signList.designation;
                  // The staff signature image follows the same rule as the client one: a URL must
                  // be present and physical mode must be off.
                  if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && flagPhysical == false)
                  {
                    Stream imgStream = await client.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync();
                    IWPicture picture = wParagraph.AppendPicture(imgStream);
                    picture.Height = 50;
                    picture.Width = 70;
                  }

                  // The staff row is printed only when nurseName is non-blank. The date comes from
                  // the same entry's signDate, so a blank or unparseable date throws and the catch
                  // ends the row.
                  if (!string.IsNullOrWhiteSpace(signList.nurseName))
                  {
                    DateTime dt = DateTime.Parse(signList.signDate);
                    var todayDay = dt.DayOfWeek.ToString();
                    string date = dt.ToString("MM-dd-yyyy");
                    wParagraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                    // Date and staff name use the same tab and spacing layout as the client row,
                    // so both rows align with their labels.
                    var cllientText = wParagraph.AppendText("\t" + date + "\t\t                " + signList.nurseName);
                    cllientText.CharacterFormat.FontSize = 10;
                  }

                }
              }
            }
            catch (Exception)
            {
            }
            // Staff label paragraph formatted like the client label, with 2 points before and
            // after and the same 300-point tab.
            wParagraph = section.AddParagraph();

            wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
            wParagraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            wParagraph.ParagraphFormat.LeftIndent = 3.4f;
            wParagraph.ParagraphFormat.RightIndent = -.85f;
            wParagraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            wParagraph.ParagraphFormat.LineSpacing = 12.96f;
            wParagraph.ParagraphFormat.BeforeSpacing = 2f;
            wParagraph.ParagraphFormat.AfterSpacing = 2f;
            wParagraph.ParagraphFormat.FirstLineIndent = -0.566f;

            wParagraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
            // For example, designation v produces "v Signature", then "Date Signed", then v again
            // under the name column.
            var cli = wParagraph.AppendText(designation + " Signature\tDate Signed \t\t                " + designation);
            cli.CharacterFormat.FontSize = 10;
            cli.CharacterFormat.Bold = true;
            // A trailing empty paragraph after the staff labels.
            wParagraph = section.AddParagraph();




            // All agency addresses are appended into one centered footer paragraph. The "\n" puts
            // the contact number on its own line. Consecutive entries follow each other with no
            // separator between one contact number and the next company name.
            wParagraph = section.HeadersFooters.Footer.AddParagraph();
            wParagraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
            if (ser.agencyAddress != null)
            {
              foreach (GetAgencyAddressData add in ser.agencyAddress)
              {
                var footerText = wParagraph.AppendText(add.CompanyName + " " + add.Address + " " + add.AddressLine + " " + add.City + ", " + add.State + " " + add.Zip + "\n" + add.ContactNo);
                footerText.CharacterFormat.FontSize = 10;
                footerText.CharacterFormat.FontName = "Segoe UI";
              }
            }
            
            // Re-applies centered alignment to the first footer paragraph of the only section.
            document.Sections[0].HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

            // Conversion happens before the renderer and Word document are disposed. From then on
            // only the PDF object is used.
            DocIORenderer render = new DocIORenderer();
            PdfDocument pdfDocument = render.ConvertToPDF(document);
            render.Dispose();
            document.Dispose();

            //Save the PDF file
            pdfDocument.Save(stream);
            // Rewinds the stream so the save service reads the PDF from its first byte.
            stream.Position = 0;
            //Close the document.
            pdfDocument.Close();
            // Each record is saved under the same fixed name, so the stored file is replaced with
            // each new record.
            await DependencyService.Get<ISave>().Save("Service_Waivers.pdf", "application/pdf", stream);

            // The stored file's name is read back from IFileStore and becomes the last part of the
            // upload URL.
            var filename = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Service_Waivers.pdf");
            // The dashboard gets a media-store URL built from the stored file name, not a device
            // path.
            var fileUrl = "https://mediastore.example/media/" + filename;

            // The upload name includes Settings.AssessmentDate. uploadPDFUrl is called without
            // await, so the loop continues with the next record at once.
            PostPdfOnDashboard obj = new PostPdfOnDashboard(clientIndex);
            obj.uploadPDFUrl(fileUrl, "Service_Waivers_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
          }
          return;
        }
      }
      catch (Exception ex)
      {
        // Errors are sent to Segment analytics under the user's email, with the message, stack
        // trace and method name. Nothing is rethrown.
        Segment.Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties()
       {
       { "User Email", Settings.Email },
       {"Exception Message",ex.Message},
       {"Exception ",ex.StackTrace},       
       {"Exception Class","serviceWaiver_Report"}
       });
      }
    }

  }
}
