/*
 * Builds one consent form per entry in a list of personal support records, renders each to PDF
 * with Syncfusion DocIO, saves it through platform services and hands the resulting media URL to
 * the dashboard uploader. The constructor fixes four values for every form produced: the agency
 * index, whether signature images are left out, the report id and the client-report flag. For each
 * record the body is laid out in order: logo, title, client line, consent paragraphs with the
 * agency name filled in, payer and policy, the HIV release answer, the acknowledgement, client and
 * staff signature rows, and then an address footer. Any exception outside the signature blocks
 * stops the loop, is tracked with Segment analytics and is rethrown.
 */
using QualaVio.Models.Response;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Xamarin.Forms;
using QualaVio.Interfaces;
using System.IO;
using QualaVio.Utils;

namespace QualaVio.Views.Assessments.Print
{
	/// <summary>
	/// Holds the options for one print run; PersonalConsentsReport can be called repeatedly with
	/// the same options.
	/// </summary>
	public class ConsentSupport
	{
		/// <summary>
		/// Passed unchanged to PostPdfOnDashboard.uploadPDFUrl with every generated PDF.
		/// </summary>
		string strReportId = "";

		int clientIndex;
		bool flagPhysical;
		bool isClientReport;
		/// <summary>
		/// clientIndex selects the agency name from Home.Date_Shifts.AgencyName and is also given
		/// to PostPdfOnDashboard, so it must be a valid index into that collection. When
		/// flagPhysical is true, the client and nurse signature images are not fetched or drawn.
		/// </summary>
		public ConsentSupport(int clientIndex, bool flagPhysical,string strReportId,bool isClientReport)
		{
			this.flagPhysical = flagPhysical;
			this.clientIndex = clientIndex;
			this.strReportId = strReportId;
			this.isClientReport = isClientReport;
		}

		//---------------Personal Support Service ------------------------------
		public async  Task PersonalConsentsReport(List<GetPersonalList> dataList)
		{
			// Awaited sequentially per record: each form is fully built, saved and handed off
			// before the next record is started.
			try
			{
				// A null or empty list produces no PDF and returns without error.
				if (dataList != null)
				{
					foreach (var personalSupport in dataList)
					{
						// A fresh stream per record receives the finished PDF bytes; it is rewound
						// before it is saved.
						MemoryStream stream = new MemoryStream();

						WordDocument document = new WordDocument();
						// EnsureMinimal gives the document one section with one paragraph, so
						// LastSection is non-null for the setup below.
						document.EnsureMinimal();

						// Margins and sizes are in points, so this is a 15-point margin on every
						// side of an A4 page.
						document.LastSection.PageSetup.Margins.All = 15;

						//Set page size of the section
						document.LastSection.PageSetup.PageSize = Syncfusion.DocIO.DLS.PageSize.A4;

						// section3 is the same section as document.LastSection, so the settings
						// below apply to the section just configured.
						WSection section3 = document.LastSection;
						// This first paragraph holds only the logo; the title goes into a new
						// paragraph after it.
						IWParagraph paragraph = section3.AddParagraph();
						//-----------Page no -----------------
						//Set the margins for the page
						section3.PageSetup.Margins.All = 15;

						//Set the page size for the current section
						section3.PageSetup.PageSize = PageSize.A4;

						//Set the starting page number for the document
						section3.PageSetup.PageStartingNumber = 1;

						//Insert page numbering
						section3.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);

						//Set page number type
						var type = section3.PageSetup.PageNumbers;

						//Restart the page numbering to section start
						section3.PageSetup.RestartPageNumbering = true;

						// One client per record is shared by the logo download and both signature
						// loops.
						HttpClient cl = new HttpClient();

						if (!string.IsNullOrWhiteSpace(personalSupport.LogoImage))
						{
							// A non-success status simply leaves the form without a logo, while a
							// network exception escapes to the outer catch and ends the run.
							var logoResponse = await cl.GetAsync(personalSupport.LogoImage);
							if (logoResponse.IsSuccessStatusCode)
							{
							var stream1 = await logoResponse.Content.ReadAsStreamAsync();
							var picture = paragraph.AppendPicture(stream1);

							// The logo is centred at 80 by 60 points with square wrapping,
							// whatever the size of the source image.
							picture.HorizontalAlignment = ShapeHorizontalAlignment.Center;
							picture.Height = 60;
							picture.Width = 80;
							picture.TextWrappingStyle = TextWrappingStyle.Square;
							}
						}

						// The title paragraph is centred and holds a single bold 15-point run.
						paragraph = section3.AddParagraph();
						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

						var careplan1 = paragraph.AppendText("Consent to Personal Support Services Emergency Treatment, Release of Information and Statement to Remit Payment");
						careplan1.CharacterFormat.FontSize = 15;
						careplan1.CharacterFormat.Bold = true;

						paragraph = section3.AddParagraph();
						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
						paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
						// 20 / 2.59f comes to about 7.72 points of indent on each side; the same
						// pair is used by every body paragraph of the consent text.
						paragraph.ParagraphFormat.LeftIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.RightIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
						paragraph.ParagraphFormat.LineSpacing = 11;
						paragraph.ParagraphFormat.BeforeSpacing = 30;
						// 0 / 2.59f evaluates to 0, so these paragraphs add no space after
						// themselves.
						paragraph.ParagraphFormat.AfterSpacing = 0 / 2.59f;
						// A right-aligned tab stop at 500 points: the DOB label text begins with a
						// tab character, so it is pushed to the right edge on the same line as the
						// client name.
						paragraph.ParagraphFormat.Tabs.AddTab(500f, Syncfusion.DocIO.DLS.TabJustification.Right);



						IWTextRange text = paragraph.AppendText("Client Name: ");
						text.CharacterFormat.FontSize = 10;
						text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

						text.CharacterFormat.Bold = true;
						// The name is written only when FirstName is non-blank; in that case a
						// null LastName concatenates as empty, giving ", First". A blank FirstName
						// leaves the label with no name even if LastName is present.
						if (!string.IsNullOrWhiteSpace(personalSupport.FirstName))
						{
							var Name = paragraph.AppendText(personalSupport.LastName + ", " + personalSupport.FirstName);
							Name.CharacterFormat.FontSize = 10;

						}
						var DOB = paragraph.AppendText("	DOB: ");
						DOB.CharacterFormat.Bold = true;
						DOB.CharacterFormat.FontSize = 10;
						if (!string.IsNullOrWhiteSpace(personalSupport.dOB))
						{
							// DateTime.Parse uses the current culture, and an unparseable value
							// throws to the outer catch, which ends the whole run. A parsed date
							// is written as month-day-year with dashes.
							var date = DateTime.Parse(personalSupport.dOB);
							var day = date.DayOfWeek;
							DayOfWeek dow = date.DayOfWeek;
							string x = date.ToString("MM-dd-yyyy");
							var DOB1 = paragraph.AppendText(x);
							DOB1.CharacterFormat.FontSize = 10;


						}
						paragraph = section3.AddParagraph();
						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
						paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
						paragraph.ParagraphFormat.LeftIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.RightIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
						paragraph.ParagraphFormat.LineSpacing = 12;
						paragraph.ParagraphFormat.BeforeSpacing = 10;
						paragraph.ParagraphFormat.AfterSpacing = 0 / 2.59f;


						// Each consent paragraph inserts the agency name at clientIndex; an
						// out-of-range index throws and ends the run through the outer catch.
						var carepr = paragraph.AppendText("I, knowing that I have a condition(s) requiring Personal Support Services encompassing routine medical and personal care services as may be ordered by my primary physician or by any other physician responsible for my medical care, consent to treatment by employees of " + Home.Date_Shifts.AgencyName[clientIndex] + " and by those members of its professional staff who are assigned to my care.");
						carepr.CharacterFormat.FontSize = 10;
						carepr.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
						carepr.CharacterFormat.FontName = "Segoe UI";

						paragraph = section3.AddParagraph();
						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
						paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
						paragraph.ParagraphFormat.LeftIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.RightIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
						paragraph.ParagraphFormat.LineSpacing = 12;
						paragraph.ParagraphFormat.BeforeSpacing = 10;
						paragraph.ParagraphFormat.AfterSpacing = 0 / 2.59f;


						var subp = paragraph.AppendText("I authorize " + Home.Date_Shifts.AgencyName[clientIndex] + " to obtain emergency medical treatment that might be required for me while " + Home.Date_Shifts.AgencyName[clientIndex] + " staff is rendering services. In authorizing such treatment, I agree to pay all costs related to the emergency medical care, including the cost of emergency transportation. I understand that in case of emergency, the person I have designated as an emergency contact will be notified immediately.");
						subp.CharacterFormat.FontSize = 10;
						subp.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
						subp.CharacterFormat.FontName = "Segoe UI";

						paragraph = section3.AddParagraph();
						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
						paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
						paragraph.ParagraphFormat.LeftIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.RightIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
						paragraph.ParagraphFormat.LineSpacing = 12;
						paragraph.ParagraphFormat.BeforeSpacing = 10;
						paragraph.ParagraphFormat.AfterSpacing = 0 / 2.59f;


						var mnd = paragraph.AppendText("I authorize " + Home.Date_Shifts.AgencyName[clientIndex] + " to release any medical records concerning my illness and/or treatment to hospitals, physicians and other medical agencies or institutions.");
						mnd.CharacterFormat.FontSize = 10;
						mnd.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
						mnd.CharacterFormat.FontName = "Segoe UI";

						paragraph = section3.AddParagraph();
						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
						paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
						paragraph.ParagraphFormat.LeftIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.RightIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
						paragraph.ParagraphFormat.LineSpacing = 12;
						paragraph.ParagraphFormat.BeforeSpacing = 10;
						paragraph.ParagraphFormat.AfterSpacing = 0 / 2.59f;


						// The "\n" inside the string starts a new line within the same paragraph,
						// so the payment text follows in the same formatting.
						var mnfax = paragraph.AppendText("I understand that I have the right to request how PHI is used or disclosed for treatment, payment, or healthcare operations. " + Home.Date_Shifts.AgencyName[clientIndex] + " is not required to agree to those restrictions, but if agreed, is bound by that agreement made in writing. By signing the Document Confirmation Page and digitally signing this form, I acknowledge consent to I acknowledge consent to the use of PHI for treatment, payment or healthcare operations.  I understand that I have the right to revoke this agreement at any time in writing.\nof authorized medical benefits be made on my behalf to " + Home.Date_Shifts.AgencyName[clientIndex] + " . I further agree to promptly pay any unpaid balance not covered by my insurance company or third party payer. In the event that medical benefits are paid directly to me for services provided by ," + Home.Date_Shifts.AgencyName[clientIndex] + " I agree to promptly forward all monies received to " + Home.Date_Shifts.AgencyName[clientIndex]);
						mnfax.CharacterFormat.FontSize = 10;
						mnfax.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
						mnfax.CharacterFormat.FontName = "Segoe UI";

						paragraph = section3.AddParagraph();
						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
						paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
						paragraph.ParagraphFormat.LeftIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.RightIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
						paragraph.ParagraphFormat.LineSpacing = 12;
						paragraph.ParagraphFormat.BeforeSpacing = 10;
						paragraph.ParagraphFormat.AfterSpacing = 0 / 2.59f;
						// Same 500-point right tab as the client line, used by the tab that begins
						// the Policy label.
						paragraph.ParagraphFormat.Tabs.AddTab(500f, Syncfusion.DocIO.DLS.TabJustification.Right);

						var south = paragraph.AppendText("Payer Source:      ");
						south.CharacterFormat.FontSize = 10;
						south.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
						south.CharacterFormat.Bold = true;
						south.CharacterFormat.FontName = "Segoe UI";

						// Every non-blank payer name is appended followed by a space, so two
						// payers "A" and "B" print as "A B " after the label; blank names are
						// skipped.
						if (personalSupport.payer != null)
						{
							foreach (var plist in personalSupport.payer)
							{
								if (!string.IsNullOrWhiteSpace(plist.PayerName))
								{
									var south1 = paragraph.AppendText(plist.PayerName + " ");
									south1.CharacterFormat.FontSize = 10;
									south1.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
									south1.CharacterFormat.FontName = "Segoe UI";
								}
							}
						}
						var hic = paragraph.AppendText("	Policy: ");
						hic.CharacterFormat.FontSize = 10;
						hic.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
						hic.CharacterFormat.Bold = true;
						hic.CharacterFormat.FontName = "Segoe UI";
						// The Policy label is always printed, and its value only when non-blank.
						if (!string.IsNullOrWhiteSpace(personalSupport.policy))
						{
							var hic1 = paragraph.AppendText(personalSupport.policy);
							hic1.CharacterFormat.FontSize = 10;
							hic1.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
							hic1.CharacterFormat.FontName = "Segoe UI";

						}

						paragraph = section3.AddParagraph();
						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
						paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
						paragraph.ParagraphFormat.LeftIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.RightIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
						paragraph.ParagraphFormat.LineSpacing = 12;
						paragraph.ParagraphFormat.BeforeSpacing = 10;
						paragraph.ParagraphFormat.AfterSpacing = 0 / 2.59f;
						paragraph.ParagraphFormat.Tabs.AddTab(500f, Syncfusion.DocIO.DLS.TabJustification.Right);

						// The stored answer is printed in bold ahead of the release statement;
						// when it is blank the statement appears with no answer in front of it.
						if (!string.IsNullOrWhiteSpace(personalSupport.ConsentToHIV))
						{
							var consentHiv = paragraph.AppendText(personalSupport.ConsentToHIV + "        ");
							consentHiv.CharacterFormat.FontSize = 10;
							consentHiv.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
							consentHiv.CharacterFormat.Bold = true;
							consentHiv.CharacterFormat.FontName = "Segoe UI";

						}

						var hiv = paragraph.AppendText("By responding yes or no, I authorize or do not authorize " + Home.Date_Shifts.AgencyName[clientIndex] + " the release of information including the specific lab test of HIV or the diagnosis of AIDS or AIDS related conditions, all medical records or other information regarding treatment, hospitalization, including psychological impairment, drug abuse and/or alcoholism or sickle cell anemia.");
						hiv.CharacterFormat.FontSize = 10;
						hiv.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
						hiv.CharacterFormat.FontName = "Segoe UI";

						paragraph = section3.AddParagraph();
						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
						paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
						paragraph.ParagraphFormat.LeftIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.RightIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
						paragraph.ParagraphFormat.LineSpacing = 12;
						paragraph.ParagraphFormat.BeforeSpacing = 10;
						paragraph.ParagraphFormat.AfterSpacing = 0 / 2.59f;

						// Only the label is written; no expiry value is appended to this
						// paragraph.
						var vdate = paragraph.AppendText("This consent form expires on: ");

						vdate.CharacterFormat.FontSize = 10;
						vdate.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
						vdate.CharacterFormat.FontName = "Segoe UI";
						vdate.CharacterFormat.Bold = true;


						paragraph = section3.AddParagraph();
						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
						paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
						paragraph.ParagraphFormat.LeftIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.RightIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
						paragraph.ParagraphFormat.LineSpacing = 12;
						// A 3-point before-spacing keeps the expiry explanation close to the label
						// above it.
						paragraph.ParagraphFormat.BeforeSpacing = 3;
						paragraph.ParagraphFormat.AfterSpacing = 0 / 2.59f;

						var hicvdate = paragraph.AppendText("(If no date is stated, this consent form will expire 5 years from the date of signature.) Client may revoke this consent at any time by giving " + Home.Date_Shifts.AgencyName[clientIndex] + " written notification.");
						hicvdate.CharacterFormat.FontSize = 10;
						hicvdate.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
						hicvdate.CharacterFormat.FontName = "Segoe UI";


						paragraph = section3.AddParagraph();
						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
						paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
						paragraph.ParagraphFormat.LeftIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.RightIndent = (float)20 / 2.59f;
						paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
						paragraph.ParagraphFormat.LineSpacing = 12f;
						paragraph.ParagraphFormat.BeforeSpacing = 10;
						// The 25 points after this paragraph leave room above the client signature
						// row.
						paragraph.ParagraphFormat.AfterSpacing = 25;

						var take = paragraph.AppendText("This form has been fully explained to me and I acknowledge that I understand its contents by allowing my digital signature on this page and signing my physical signature on the Document Confirmation Page.");
						take.CharacterFormat.FontSize = 10;
						take.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
						take.CharacterFormat.FontName = "Segoe UI";
						take.CharacterFormat.Bold = true;

						// Failures while fetching images or parsing dates in this block are caught
						// and ignored, so the form is still finished with whatever was appended
						// before the failure.
						try
						{
							// One paragraph collects the output of every signature entry, so
							// several entries appear side by side on the same line.
							paragraph = section3.AddParagraph();

							if (personalSupport.signature != null)
							{
								foreach (var signList in personalSupport.signature)
								{
									//Client Sign
									if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL)&&!flagPhysical)
									{
										// The extra before-spacing is applied only when a client
										// image is actually drawn.
										paragraph.ParagraphFormat.BeforeSpacing = 25;
										// The response body is read as a stream and drawn at 70 by
										// 50 points.
										var stream1 = await cl.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync();
										var picture1 = paragraph.AppendPicture(stream1);
										picture1.Height = 50;
										picture1.Width = 70;
									}


									// A date is written for each entry with a non-blank signDate,
									// whether or not an image was drawn, followed by the client
									// name as "Last, First".
									if (!string.IsNullOrWhiteSpace(signList.signDate))
									{
										var date = DateTime.Parse(signList.signDate);
										var day = date.DayOfWeek;
										DayOfWeek dow = date.DayOfWeek;
										string x = date.ToString("MM-dd-yyyy");
										// The 300-point right tab pushes the date toward the
										// middle, and the run of spaces after the double tab puts
										// the name further right; the label row below uses the
										// same tab stop and spacing so the captions line up under
										// the values.
										paragraph.ParagraphFormat.Tabs.AddTab(300f, Syncfusion.DocIO.DLS.TabJustification.Right);
										var lastN = paragraph.AppendText("\t" + x + "\t\t                " + personalSupport.LastName + ", " + personalSupport.FirstName);
										lastN.CharacterFormat.FontSize = 10;

									}
								}
							}
						}
						catch (Exception e)
						{

						}




						// Caption row for the client signature line; its tab layout mirrors the
						// value row above.
						paragraph = section3.AddParagraph();
						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
						paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
						paragraph.ParagraphFormat.LeftIndent = 3.4f;
						paragraph.ParagraphFormat.RightIndent = -0.85f;
						paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
						paragraph.ParagraphFormat.LineSpacing = 11f;
						paragraph.ParagraphFormat.BeforeSpacing = 2;
						paragraph.ParagraphFormat.AfterSpacing = 25;
						paragraph.ParagraphFormat.Tabs.AddTab(300f, Syncfusion.DocIO.DLS.TabJustification.Right);


						var sign = paragraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
						sign.CharacterFormat.FontSize = 10;
						sign.CharacterFormat.Bold = true;


						// The staff signature values go into this paragraph.
						paragraph = section3.AddParagraph();
						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
						paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
						paragraph.ParagraphFormat.LeftIndent = 5.4f;
						paragraph.ParagraphFormat.RightIndent = -0.85f;
						paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
						paragraph.ParagraphFormat.LineSpacing = 12.96f;
						paragraph.ParagraphFormat.BeforeSpacing = 10;
						paragraph.ParagraphFormat.AfterSpacing = 0 / 2.59f;
						
						

						// It keeps the designation of the last signature entry, since the loop
						// overwrites it on every pass. With no entries it stays empty, and a null
						// designation also reads as empty in the caption.
						string designation = "";

						// Same handling as the client block: errors are swallowed so the caption
						// and footer are still produced.
						try
						{

							if (personalSupport.signature != null)
							{
								foreach (var signList in personalSupport.signature)
								{
									designation = signList.designation;

									//Nurse Sign
									if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
									{
										
										var stream1 = await cl.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync();
										var picture = paragraph.AppendPicture(stream1);

										picture.Height = 50;
										picture.Width = 70;
									}


									if (!string.IsNullOrWhiteSpace(signList.signDate))
									{
										var date = DateTime.Parse(signList.signDate);
										var day = date.DayOfWeek;
										DayOfWeek dow = date.DayOfWeek;
										string x = date.ToString("MM-dd-yyyy");
										paragraph.ParagraphFormat.Tabs.AddTab(300f, Syncfusion.DocIO.DLS.TabJustification.Right);

										// The same signDate is used here as in the client row, now
										// paired with the nurse name.
										var lastN = paragraph.AppendText("\t" + x + "\t\t                " + signList.nurseName);
										lastN.CharacterFormat.FontSize = 10;

									}
								}
							}

						}
						catch (Exception e)
						{

						}
						paragraph = section3.AddParagraph();
						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
						paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
						paragraph.ParagraphFormat.LeftIndent = 3.4f;
						paragraph.ParagraphFormat.RightIndent = -0.85f;
						paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
						paragraph.ParagraphFormat.LineSpacing = 12.96f;
						paragraph.ParagraphFormat.BeforeSpacing = 2;
						paragraph.ParagraphFormat.AfterSpacing = 2;
						// A small negative first-line indent slightly outdents the first line
						// relative to the 3.4-point left indent.
						paragraph.ParagraphFormat.FirstLineIndent = (float)-0.566;
						// RN Sign of who made the order
						paragraph.ParagraphFormat.Tabs.AddTab(300f, Syncfusion.DocIO.DLS.TabJustification.Right);

						// With designation "RN" the caption reads "RN Signature", then the date
						// caption, then "RN" at the name position; with no designation it begins
						// with " Signature".
						var ordsign = paragraph.AppendText(designation +" Signature"+ "\tDate Signed \t\t                "+designation);
						ordsign.CharacterFormat.FontSize = 10;
						ordsign.CharacterFormat.Bold = true;


						// Leaves an empty paragraph at the end of the body before the variable is
						// reused for the footer.
						paragraph = section3.AddParagraph();

						//Initialize Footer.
						paragraph = section3.HeadersFooters.Footer.AddParagraph();

						paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
						// Each address entry is appended to the same footer paragraph, and its
						// "\n" puts the contact number on a second line.
						if (personalSupport.agencyAddress != null)
						{
							foreach (var footr in personalSupport.agencyAddress)
							{
								var footer = paragraph.AppendText(footr.CompanyName + " " + footr.Address + " " + footr.AddressLine + " " + footr.City + ", " + footr.State + " " + footr.Zip + "\n" + footr.ContactNo);
								footer.CharacterFormat.FontSize = 10;
								footer.CharacterFormat.FontName = "Segoe UI";
							}
						}
						// Sets centring on the footer's first paragraph as well as on the one just
						// added.
						section3.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

						DocIORenderer renderer = new DocIORenderer();
						// The Word document is converted to PDF in memory before any of it is
						// written to the stream.
						PdfDocument pdfDocument = renderer.ConvertToPDF(document);
						renderer.Dispose();
						// The Word document is released once the PDF exists; only the PDF object
						// is used from here on.
						document.Dispose();
						pdfDocument.Save(stream);
						// Rewinding is needed because Save left the position at the end, and the
						// save service reads the stream from its current position.
						stream.Position = 0;
						pdfDocument.Close();

						// Every record is saved under the same file name, and the stored path for
						// that name is then read back to build the URL.
						await DependencyService.Get<ISave>().Save("Personal_SupportServices.pdf", "application/pdf", stream);
						var path = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Personal_SupportServices.pdf");
						// The public URL is the fixed media prefix followed by the path returned
						// by IFileStore.
						var url = "https://media-storage.example/media/" + path;
						PostPdfOnDashboard postPdfOnDashboard = new PostPdfOnDashboard(clientIndex);
						// The dashboard file name adds Settings.AssessmentDate to the base name,
						// and the report id and client-report flag from the constructor go with
						// it.
						postPdfOnDashboard.uploadPDFUrl(url, "Personal_SupportServices_" + Settings.AssessmentDate + ".pdf",strReportId, isClientReport);



					}





				}














			}
			catch (Exception ex)
			{
				// Any exception not caught inside the loop ends here. The entries after the
				// failing one get no form; the exception is tracked and passed on to the caller.
				Segment.Analytics.Client.Track(Utils.Settings.Email, "Exception", new Segment.Model.Properties()
				{
					{ "User Email",Utils.Settings.Email },
					{ "Exception Message",ex.Message },
					{ "Exception ",ex.StackTrace },
					{ "Exception Class","ConsentSupport/Print" }
				}); ;
				// Rethrowing keeps the original stack trace for the caller after the analytics
				// event is sent.
				throw;
			}


		}

	}
}
