/*
 * Builds a one-page PDF form in memory when the button is tapped and hands it to a platform save
 * service. Button_Clicked draws labels at fixed positions and shaded section bands on the page
 * graphics, then lays out a seven-column schedule grid. It saves the document into a MemoryStream
 * and passes that stream to whatever ISave implementation DependencyService resolves. Any
 * exception raised while building or saving is shown to the user in an alert instead of being
 * propagated.
 */
using QualaVio.Utils;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrintDocuments_Test : ContentPage
    {

        /// <summary>
        /// Colour fields available to the drawing code; the four-argument FromArgb takes alpha
        /// first, while the three-argument form on the next line takes only red, green and blue.
        /// </summary>
        Syncfusion.Drawing.Color gray = Syncfusion.Drawing.Color.FromArgb(255, 77, 77, 77);
        Syncfusion.Drawing.Color lightGrary = Syncfusion.Drawing.Color.FromArgb(139, 146, 158);
        Syncfusion.Drawing.Color black = Syncfusion.Drawing.Color.FromArgb(255, 0, 0, 0);
        Syncfusion.Drawing.Color white = Syncfusion.Drawing.Color.FromArgb(255, 255, 255, 255);
        Syncfusion.Drawing.Color violet = Syncfusion.Drawing.Color.FromArgb(255, 151, 108, 174);
        public PrintDocuments_Test ()
		{
			InitializeComponent ();
		}

        private void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                //Initialize an instance of a PdfDocument.
                PdfDocument document = new PdfDocument();
                //page setting
                document.PageSettings.Margins.All = 0;
                //Add a PdfPage.
                PdfPage page = document.Pages.Add();
                //Create a graphics object.
                PdfGraphics graphics = page.Graphics;
                //Create font
                PdfFont font = new PdfStandardFont(PdfFontFamily.Helvetica, 11);

                // Header labels sit on rows 12 points apart (y = 20, 32, 44, 56), which suits the
                // 11-point font; the x values place several labels side by side on one row.
                graphics.DrawString("Type of Services Provided:", font, PdfBrushes.Black, new PointF(10, 20));
                graphics.DrawString("Client Name:", font, PdfBrushes.Black, new PointF(10, 32));
                graphics.DrawString("Assessment Date:", font, PdfBrushes.Black, new PointF(425, 32));
                graphics.DrawString("DOB:", font, PdfBrushes.Black, new PointF(290, 32));
                graphics.DrawString("Admission Date:", font, PdfBrushes.Black, new PointF(10, 44));
                graphics.DrawString("Start of Care Date:", font, PdfBrushes.Black, new PointF(156, 44));
                graphics.DrawString("Re-Assessment:", font, PdfBrushes.Black, new PointF(425, 44));
                graphics.DrawString("Hospital Preference:", font, PdfBrushes.Black, new PointF(10, 56));
                graphics.DrawString("Medically Frail/Compromised:", font, PdfBrushes.Black, new PointF(250, 56));
                // The underscores leave a blank line for handwritten initials.
                graphics.DrawString("RN Initials:___________", font, PdfBrushes.Black, new PointF(450, 56));
                // The row at y = 68 is skipped, so a gap separates this block from the one above.
                graphics.DrawString("Fall Risk:", font, PdfBrushes.Black, new PointF(10, 80));
                graphics.DrawString("Choking Risk:", font, PdfBrushes.Black, new PointF(130, 80));
                graphics.DrawString("On Oxygen Risk:", font, PdfBrushes.Black, new PointF(235, 80));
                graphics.DrawString("Litres:", font, PdfBrushes.Black, new PointF(380, 80));
                graphics.DrawString("Physician Name:", font, PdfBrushes.Black, new PointF(10, 92));
                graphics.DrawString("Physician Phone:", font, PdfBrushes.Black, new PointF(380, 92));
                graphics.DrawString("Pharmacy Name:", font, PdfBrushes.Black, new PointF(10, 104));
                graphics.DrawString("Pharmacy Phone:", font, PdfBrushes.Black, new PointF(380, 104));
                graphics.DrawString("Pets in Home:", font, PdfBrushes.Black, new PointF(10, 116));


                // A rectangle drawn with a brush is filled, giving a 16-point shaded band. It
                // starts at x = 10 and is ClientSize.Width - 30 wide, so it stops 20 points short
                // of the right edge. For example, a width of 595 gives a band from 10 to 575 and
                // places the heading at 595 / 2 - 70 = 227.5.
                graphics.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(10, 130, page.Graphics.ClientSize.Width - 30, 16));
                graphics.DrawString("Schedule Information:", font, PdfBrushes.Black, new PointF(page.Graphics.ClientSize.Width / 2 - 70, 130));
                graphics.DrawString("Schedule Notes:", font, PdfBrushes.Black, new PointF(55, 150));




                //Create PDF grid.
                PdfGrid grid = new PdfGrid();
                //Add columns to the grid.
                grid.Columns.Add(7);
                // At 40 points per column the grid is 280 wide, so when drawn at x = 10 it ends at
                // x = 290, left of the labels placed at x = 380.
                grid.Columns[0].Width = 40;
                grid.Columns[1].Width = 40;
                grid.Columns[2].Width = 40;
                grid.Columns[3].Width = 40;
                grid.Columns[4].Width = 40;
                grid.Columns[5].Width = 40;
                grid.Columns[6].Width = 40;
                //Add header grid.
                grid.Headers.Add(1);
                //Add header values in the grid.
                PdfGridRow header = grid.Headers[0];
                // The single header cell spans all seven columns so that one title sits above the
                // whole grid.
                header.Cells[0].ColumnSpan = 7;
                header.Cells[0].Value = "Schedule Snapshot";
                header.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
 
                //Add rows.
                PdfGridRow row1 = grid.Rows.Add();
                // The first body row holds the centered weekday abbreviations.
                row1.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[4].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[5].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[6].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[0].Value = "Sun";
                row1.Cells[1].Value = "Mon";
                row1.Cells[2].Value = "Tues";
                row1.Cells[3].Value = "Wed";
                row1.Cells[4].Value = "Thur";
                row1.Cells[5].Value = "Fri";
                row1.Cells[6].Value = "Sat";

                //Add rows.
                PdfGridRow row2 = grid.Rows.Add();
                // Rows excludes the header row, so Rows[1] is row2. Its 30-point height leaves
                // empty cells under each weekday for writing.
                grid.Rows[1].Height = 30;
                row2.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row2.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row2.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row2.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row2.Cells[4].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row2.Cells[5].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row2.Cells[6].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

                // Draw renders the header row and both body rows onto the page, with the top-left
                // corner at (10, 162).
                grid.Draw(page, new PointF(10, 162));

                // These labels run down the right of the grid, 12 points apart, starting at the
                // grid's top edge.
                graphics.DrawString("Frequency:", font, PdfBrushes.Black, new PointF(380, 162));
                graphics.DrawString("Duration:", font, PdfBrushes.Black, new PointF(380, 174));
                graphics.DrawString("Times:", font, PdfBrushes.Black, new PointF(380, 186));
                graphics.DrawString("Total Hours Per Week:", font, PdfBrushes.Black, new PointF(380, 198));
                graphics.DrawString("Payer Source:", font, PdfBrushes.Black, new PointF(380, 210));
                graphics.DrawString("Scheduling Rules:", font, PdfBrushes.Black, new PointF(10, 222));

                // Section bands start at y = 236, 286 and 336. Each band is 50 points below the
                // previous one, leaving blank space under each heading.
                graphics.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(10, 236, page.Graphics.ClientSize.Width - 30, 16));
                graphics.DrawString("Diagnoses:", font, PdfBrushes.Black, new PointF(page.Graphics.ClientSize.Width / 2 - 70, 236));



                graphics.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(10, 286, page.Graphics.ClientSize.Width - 30, 16));
                graphics.DrawString("Devices Used:", font, PdfBrushes.Black, new PointF(page.Graphics.ClientSize.Width / 2 - 70, 286));
                graphics.DrawString("Devices Used:", font, PdfBrushes.Black, new PointF(page.Graphics.ClientSize.Width / 2 - 70, 286));


                graphics.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(10, 336, page.Graphics.ClientSize.Width - 30, 16));
                graphics.DrawString("Medications and Allergies:", font, PdfBrushes.Black, new PointF(page.Graphics.ClientSize.Width / 2 - 70, 336));

                //Save and close the PDF document.
                MemoryStream stream = new MemoryStream();
                // Save writes the complete PDF into the stream. Close(true) then releases the
                // document, while the stream stays open for the save service.
                document.Save(stream);
                Syncfusion.Pdf.Parsing.PdfLoadedDocument loadedDocument = new PdfLoadedDocument();
                document.Close(true);
                // DependencyService returns the platform's registered ISave. If none is
                // registered, Get returns null and the call throws, which lands in the catch
                // below.
                DependencyService.Get<ISave>().Save("sampleTest.pdf", "application/pdf", stream);

            }
            catch (Exception ex)
            {

                // The alert shows the full exception text, including its stack trace.
                DisplayAlert("Messsages", ex.ToString(), "Ok");
            }
        }

        /// <summary>
        /// Contract that each platform implements to store the generated bytes under the given file
        /// name and MIME type.
        /// </summary>
        public interface ISave
        {
            Task Save(string filename, string contentType, MemoryStream stream);
        }
    }
}
