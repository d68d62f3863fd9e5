/*
 * Builds a two-page financial agreement PDF for one client in memory and returns it as a stream.
 * The constructor stores a client index and a flag. printFinancialAgreement then, for each page,
 * reads the agency name from the app property store and uses a shared GetClientsData instance to
 * fetch the agency logo URL and the signature data. It downloads those images over HTTP and draws
 * fixed text, labels, section bars and checkboxes at absolute coordinates. Both pages get the same
 * content, and unhandled failures are reported to analytics and rethrown.
 */
using QualaVio.Models.OtherModels;
using Segment;
using Segment.Model;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Net.Http;
using QualaVio.Utils;
using System.IO;
using QualaVio.Models;


using System.Threading.Tasks;
using QualaVio.Views.Home;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Fields are not changed by printing, so one instance can print repeatedly, and each call
    /// fetches fresh data.
    /// </summary>
    public class Print_FinancialAgreement
    {
        /// <summary>
        /// Serves both as the index into Date_Shifts.strcareClientName and as the key passed to the
        /// GetClientsData lookups, so the two must refer to the same client for the printed name to
        /// match the fetched data.
        /// </summary>
        private int clientIndex;
        /// <summary>
        /// When true, downloaded signature images are not drawn, leaving the signature areas empty.
        /// </summary>
        bool flagPhysical;

        private Syncfusion.Drawing.Color gray = Syncfusion.Drawing.Color.FromArgb(255, 77, 77, 77);
        /// <summary>
        /// Fill colour for the three section header bars drawn behind the bold section titles.
        /// </summary>
        private Syncfusion.Drawing.Color lightGrary = Syncfusion.Drawing.Color.FromArgb(139, 146, 158);
        private Syncfusion.Drawing.Color black = Syncfusion.Drawing.Color.FromArgb(255, 0, 0, 0);
        private Syncfusion.Drawing.Color white = Syncfusion.Drawing.Color.FromArgb(255, 255, 255, 255);
        private Syncfusion.Drawing.Color violet = Syncfusion.Drawing.Color.FromArgb(255, 151, 108, 174);

        /// <summary>
        /// Regular 11-point Times Roman for labels and wrapped policy paragraphs; boldTNR carries
        /// the client name, the fee notice, bar titles and the check receipt labels.
        /// </summary>
        private PdfFont simpleTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 11);
        private PdfFont smallTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 8);
        private PdfFont boldTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 11, PdfFontStyle.Bold);
        private PdfFont styled = new PdfStandardFont(PdfFontFamily.TimesRoman, 11, PdfFontStyle.Bold);

        /// <summary>
        /// One instance serves the agency address and signature lookups for every page.
        /// </summary>
        GetClientsData getClientsData = new GetClientsData();

        /// <summary>
        /// Only stores its arguments; no data is fetched until printFinancialAgreement runs.
        /// </summary>
        public Print_FinancialAgreement(int clientIndex, bool flagPhysical) {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
        }

    /// <summary>
    /// Draws the form onto two pages, saves the document into a MemoryStream and returns it. Each
    /// page repeats every lookup and download, so one call makes two rounds of network requests.
    /// </summary>
    public async Task<System.IO.MemoryStream> printFinancialAgreement()
        {
            //Create a new PDF document.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();

            try
            {
                // Zero margins make ClientSize equal the full page, so every hard-coded coordinate
                // below is measured from the page edge.
                PdfDocument document = new PdfDocument();
                document.PageSettings.Margins.All = 0;
                // Two passes produce two identical pages; nothing in the loop body depends on i.
                for (int i = 0; i < 2; i++)
                {
                    //Add a page.
                    PdfPage page = document.Pages.Add();
                    PdfGraphics g = page.Graphics;

                    HttpClient cl = new HttpClient();

                    string sAgencyName = "";
                    try
                    {
                        // A missing key or null value throws here and is swallowed, leaving the
                        // name empty so the generic wording variants below are used.
                        sAgencyName = Application.Current.Properties["agencyName"].ToString();
                    }
                    catch (Exception ex)
                    {
                    }
                    //centers string.
                    PdfStandardFont centerFont = new PdfStandardFont(PdfFontFamily.TimesRoman, 12);
                    // Only the first row's logo is used. When the list is empty, the URL stored by
                    // an earlier call is reused, and if none was ever stored, the logo lookup that
                    // follows throws and ends in the outer handler.
                    List<GetClientsData.AgencyAddressClientData> f = await getClientsData.GetClientsAgencyAddress(clientIndex);
                    if (f.Count > 0)
                    {
                        Application.Current.Properties["agencyLogo"] = f[0].LogoImage;
                    }

                    // Unlike the signature downloads, this one has no local try, so a failed
                    // request or an undecodable image aborts the whole document.
                    PdfBitmap jpegImage123 = new PdfBitmap(await cl.GetAsync(Application.Current.Properties["agencyLogo"].ToString()).Result.Content.ReadAsStreamAsync());

                    // The logo is scaled into an 80 by 40 box near the top left, whatever its own
                    // proportions.
                    g.DrawImage(jpegImage123, 20f, 30f, 80, 40);
                    // Right-aligns the title: with a client width of 600 and a measured text width
                    // of 100, x is 600 - 20 - 100 = 480, so the text ends 20 points from the right
                    // edge.
                    SizeF w = simpleTNR.MeasureString("Financial Agreement");
                    g.DrawString("Financial Agreement", simpleTNR, PdfBrushes.Black, new PointF(page.Graphics.ClientSize.Width - 20 - w.Width, 15));
                    g.DrawString("Client Name:", simpleTNR, PdfBrushes.Black, new PointF(20, 82));
                    // The name comes from a static array indexed by clientIndex, not from the
                    // fetched data; an index outside that array throws and is reported by the
                    // outer handler.
                    g.DrawString(Date_Shifts.strcareClientName[clientIndex], boldTNR, PdfBrushes.Black, new Syncfusion.Drawing.PointF(80, 82));
                    // Text given a RectangleF wraps to its width; starting at 20 with a width 30
                    // less than the page leaves a 10-point right margin.
                    g.DrawString("This form must be signed by the person who is responsbile for paying for services.  Services will not begin without a signed agreement.  "
                      + "Any returned check or declined credit card transaction is subject to a $35 processing fee.", boldTNR, PdfBrushes.Black,
                      new RectangleF(new PointF(20, 106), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    //left column
                    g.DrawString("Live in rate (Per 24 hour period): $", simpleTNR, PdfBrushes.Black, new PointF(20, 140));
                    // The second column starts at x 350, and each row sits 12 points below the
                    // previous one.
                    g.DrawString("2 hour shift rate (Per Hour):", simpleTNR, PdfBrushes.Black, new PointF(350, 140));
                    g.DrawString("Per Visit Rate (1 hour shift): $", simpleTNR, PdfBrushes.Black, new PointF(20, 152));
                    g.DrawString("3 hour shift rate (Per Hour) $", simpleTNR, PdfBrushes.Black, new PointF(350, 152));
                    g.DrawString("Mileage rate (Per Mile): $", simpleTNR, PdfBrushes.Black, new PointF(20, 164));
                    g.DrawString("4 or more Hour shift rate (Per Hour): $", simpleTNR, PdfBrushes.Black, new PointF(350, 164));

                    // Draws a filled bar 16 points tall across the text width; the title is drawn
                    // afterwards so it lands on top of the bar, and reversing the order would hide
                    // it.
                    g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 178, page.Graphics.ClientSize.Width - 30, 16));
                    // The title x is half the width minus a fixed 70, not measured from the text,
                    // so the title is only roughly centered.
                    g.DrawString("Financially Responsible Person", boldTNR, PdfBrushes.Black, new PointF(page.Graphics.ClientSize.Width / 2 - 70, 178));

                    g.DrawString("Relationship to Client:", simpleTNR, PdfBrushes.Black, new PointF(20, 198));
                    g.DrawString("Name:", simpleTNR, PdfBrushes.Black, new PointF(250, 198));
                    g.DrawString("Phone:", simpleTNR, PdfBrushes.Black, new PointF(400, 198));
                    g.DrawString("Address:", simpleTNR, PdfBrushes.Black, new PointF(20, 220));
                    g.DrawString("Email:", simpleTNR, PdfBrushes.Black, new PointF(20, 232));
                    g.DrawString("Preferred Payment Method:", simpleTNR, PdfBrushes.Black, new PointF(350, 232));
                    g.DrawString("Notes on Invoice Management:", simpleTNR, PdfBrushes.Black, new PointF(20, 244));

                    // Each policy paragraph has a named and a generic variant, chosen by whether
                    // the agency name is non-blank; both branches draw into the same box.
                    if (!string.IsNullOrWhiteSpace(sAgencyName))
                    {
                        g.DrawString(sAgencyName + " bills on a bi-weekly basis.  All invoices are due upon receipt.  Any invoice not paid in full within 14 days of the invoice date will be subject to a 5% late fee compounded weekly.  Services may be suspended if payment is not received by the 15th day after the invoice date.",
                    simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 256), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    }
                    else
                    {
                        g.DrawString("Home Care Agency bills on a bi-weekly basis.  All invoices are due upon receipt.  Any invoice not paid in full within 14 days of the invoice date will be subject to a 5% late fee compounded weekly.  Services may be suspended if payment is not received by the 15th day after the invoice date.",
                        simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 256), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    }

                    
                    // Paragraph boxes sit 32 points apart (256, 288, 320) and are each 30 tall, so
                    // the spacing assumes each paragraph fits its box.
                    g.DrawString("For Housekeeping, Facility, Healthy Childcare and Transportation only accounts, a one time $75 administrative fee will be applied to the first invoice to cover account setup and scheduling costs.",
                       simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 288), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    if (!string.IsNullOrWhiteSpace(sAgencyName))
                    {
                        g.DrawString(sAgencyName + " will provde each client and/or responsible party with a copy of this document once it is singed.  If credit card or ach check information is entered on this form, "
                            + sAgencyName + " will enter the credit card information into our secure practice management software, scan the form to a secure server and then shred the physical form.  No credit card or ach check information will be kept in the client file.",
                            simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 320), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    }
                    else
                    {
                        g.DrawString("Home Care Agency will provde each client and/or responsible party with a copy of this document once it is singed.  If credit card or ach check information is entered on this form, Home Care Agency will enter the credit card information into our secure practice management software, scan the form to a secure server and then shred the physical form.  No credit card or ach check information will be kept in the client file.",
                            simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 320), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    }

                    // Second section bar, using the same draw-bar-then-title order as the first.
                    g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 352, page.Graphics.ClientSize.Width - 30, 16));
                    g.DrawString("Check Payments", boldTNR, PdfBrushes.Black, new PointF(page.Graphics.ClientSize.Width / 2 - 70, 352));

                    if (!string.IsNullOrWhiteSpace(sAgencyName))
                    {
                        g.DrawString(sAgencyName + " requires that a deposit check equal to the estimated cost of 2 weeks of service be given at the time of admission.  The company will deposit the check and create a credit on the account.",
                        simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 372), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    }
                    else
                    {
                        g.DrawString("Home Care Agency requires that a deposit check equal to the estimated cost of 2 weeks of service be given at the time of admission.  The company will deposit the check and create a credit on the account.",
                        simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 372), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    }

                    // Only labels are drawn here; no hours or deposit values are placed next to
                    // them.
                    g.DrawString("Total Estimated Hours for 2 weeks:", simpleTNR, PdfBrushes.Black, new PointF(20, 404));
                    g.DrawString("Total Deposit Required:", simpleTNR, PdfBrushes.Black, new PointF(20, 416));
                    g.DrawString("Calculated based on billing rates associated with shift length.", simpleTNR, PdfBrushes.Black, new PointF(300, 416));

                    g.DrawString("Check Rec'd from:", boldTNR, PdfBrushes.Black, new PointF(20, 428));
                    g.DrawString("Amount:", boldTNR, PdfBrushes.Black, new PointF(300, 428));
                    g.DrawString("Check#", boldTNR, PdfBrushes.Black, new PointF(475, 428));

                    g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 440, page.Graphics.ClientSize.Width - 30, 16));
                    g.DrawString("Credit Card Payments/ACH", boldTNR, PdfBrushes.Black, new PointF(page.Graphics.ClientSize.Width / 2 - 70, 440));
                    if (!string.IsNullOrWhiteSpace(sAgencyName))
                    {
                        g.DrawString("No deposit is required for credit card or ACH payments.  By signing below, you authorize " + sAgencyName + " to charge the credit card or checking account listed "
                        + "at the time the invoice is run.  " + sAgencyName + " will then send the invoice marked paid.",
                        simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 460), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    }
                    else
                    {
                        g.DrawString("No deposit is required for credit card or ACH payments.  By signing below, you authorize  Home Care Agency to charge the credit card or checking account listed "
                        + "at the time the invoice is run.  Home Care Agency will then send the invoice marked paid.",
                        simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 460), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    }

                    g.DrawString("Name on credit card (must be the same as the financially responsible party):", simpleTNR, PdfBrushes.Black, new PointF(20, 492));
                    g.DrawString("Card Number:", simpleTNR, PdfBrushes.Black, new PointF(20, 512));
                    g.DrawString("CVV", simpleTNR, PdfBrushes.Black, new PointF(350, 512));
                    g.DrawString("Exp:", simpleTNR, PdfBrushes.Black, new PointF(475, 512));

                    g.DrawString("Billing Zip Code:", simpleTNR, PdfBrushes.Black, new PointF(20, 536));
                    g.DrawString("Card Type:", simpleTNR, PdfBrushes.Black, new PointF(200, 536));
                    // Each card type gets an unfilled 10-point square one point lower than the
                    // row's text, with its label 20 points to the right.
                    g.DrawRectangle(PdfPens.Black, 280, 537, 10, 10);
                    g.DrawString("Visa", simpleTNR, PdfBrushes.Black, new PointF(300, 536));
                    g.DrawRectangle(PdfPens.Black, 350, 537, 10, 10);
                    g.DrawString("M/C", simpleTNR, PdfBrushes.Black, new PointF(370, 536));
                    g.DrawRectangle(PdfPens.Black, 420, 537, 10, 10);
                    g.DrawString("AmEx", simpleTNR, PdfBrushes.Black, new PointF(440, 536));
                    g.DrawRectangle(PdfPens.Black, 480, 537, 10, 10);
                    g.DrawString("Discover", simpleTNR, PdfBrushes.Black, new PointF(500, 536));
                    g.DrawString("For ACH: Please attach a voided check.", boldTNR, PdfBrushes.Black, new PointF(220, 548));

                    // Supplies the client and nurse signature URLs and the designation text,
                    // fetched once per page like the logo.
                    GetClientsData.Print_Signature_Digital signD = await getClientsData.GetSignatureData(clientIndex);

                    if (!string.IsNullOrWhiteSpace(signD.clientSignatureURL))
                    {
                        // Download or decode errors are swallowed, so a bad signature URL just
                        // leaves the space empty and the labels still print.
                        try
                        {
                            HttpClient cl123 = new HttpClient();
                            PdfBitmap jpegImage65 = new PdfBitmap(await cl123.GetAsync(signD.clientSignatureURL).Result.Content.ReadAsStreamAsync());
                            // The image is downloaded even when flagPhysical is set, but it is
                            // drawn into the 80 by 40 box at 20,540 only when the flag is false.
                            if (!flagPhysical) { g.DrawImage(jpegImage65, 20f, 540f, 80, 40); }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    g.DrawString("Client / Representative Signature", simpleTNR, PdfBrushes.Black, new PointF(20, 578));
                    // Prints the device's current date at the moment of printing, with two-digit
                    // month and day, just above the Date label.
                    g.DrawString(System.DateTime.Now.ToString("MM-dd-yyyy"), boldTNR, PdfBrushes.Black, new PointF(250, 566));
                    g.DrawString("Date", simpleTNR, PdfBrushes.Black, new PointF(250, 580));

                    // Only a label is drawn for the financially responsible person; no image is
                    // placed here.
                    g.DrawString("Financially Resp Signature", simpleTNR, PdfBrushes.Black, new PointF(370, 580));

                    // Follows the client signature pattern: a blank URL skips the block, errors
                    // are swallowed, and flagPhysical suppresses the drawing.
                    if (!string.IsNullOrWhiteSpace(signD.nurseSignatureURL))
                    {
                        try
                        {
                            HttpClient cl123 = new HttpClient();
                            PdfBitmap jpegImage65 = new PdfBitmap(await cl123.GetAsync(signD.nurseSignatureURL).Result.Content.ReadAsStreamAsync());
                            // The nurse signature goes lower left, above the designation label.
                            if (!flagPhysical) { g.DrawImage(jpegImage65, 20f, 590f, 80, 40); }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Drawn regardless of content, so a blank designation prints just "
                    // Signature".
                    g.DrawString(signD.designation + " Signature", simpleTNR, PdfBrushes.Black, new PointF(20, 622));

                    // The second copy further right is drawn only when the designation is
                    // non-blank.
                    if (!string.IsNullOrWhiteSpace(signD.designation))
                    {
                        g.DrawString(signD.designation + " Signature", simpleTNR, PdfBrushes.Black, new PointF(250, 622));
                    }
                    g.DrawString("", simpleTNR, PdfBrushes.Black, new PointF(20, 166));
                    
                    //draw form end

                    g.DrawString("", boldTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 106), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));

                    g.DrawString("", simpleTNR, PdfBrushes.Black, new PointF(20, 166));
                }

                //Save the document.
                document.Save(stream);


                //Create loaded dcoument object.
                PdfLoadedDocument loadedDocument = new PdfLoadedDocument();

                //Close the document.
                document.Close(true);
            }
            catch (Exception ex)
            {
                // Sends the exception message, stack trace and a fixed location tag to analytics,
                // keyed by the stored user email.
                Analytics.Client.Track(Settings.Email, "Exception", new Properties()
                {
                    { "User Email", QualaVio.Utils.Settings.Email },
                    { "Exception Message", ex.Message },
                    { "Exception ", ex.StackTrace },
                    { "Exception Class", "Print_FinancialAgreement/printFinancialAgreement" }
                });
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            // On any failure the exception is tracked and then passed on to the caller, so this
            // stream is only returned when the document was saved.
            return stream;
        }   
    }
}
