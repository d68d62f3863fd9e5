/*
 * Builds a multi-page client care plan PDF with Syncfusion and returns it as a MemoryStream,
 * showing an activity indicator as the page content while it works. clientsCarePlan downloads the
 * agency logo, gathers client data through one GetClientsData instance and static Date_Shifts
 * arrays indexed by clientIndex, and draws the first two pages at fixed point coordinates.
 * printSocialData fills page-two text and returns a habits grid for the caller to place.
 * AddLimitationPrint then appends the functional limitations page. Every data call and every
 * Date_Shifts lookup uses the same clientIndex given to the constructor, so that index must be
 * valid for both.
 */
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syncfusion.Drawing;
using System.IO;
using QualaVio.Utils;
using QualaVio.Models.OtherModels;
using System.Net.Http;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Views.Assessments.Recurring_Assessments.Treatment;
using static QualaVio.Views.Assessments.Recurring_Assessments.Treatment.Treatments_Treat;
using QualaVio.Views.Home;
using static QualaVio.Views.Assessments.Recurring_Assessments.Treatment.Diagnoses_Rec;
using static QualaVio.Views.Assessments.Recurring_Assessments.History.Surgical_History;
using QualaVio.Views.Assessments.Print;
using Segment;
using Xamarin.Forms;
using Color = Syncfusion.Drawing.Color;

namespace QualaVio.Views.Assessments.Print
{
    public partial class Print_CarePlan : ContentPage
    {
        Color gray = Color.FromArgb(255, 77, 77, 77);
        /// <summary>
        /// Fill colour for each grey section title bar drawn on every page.
        /// </summary>
        Color lightGrary = Color.FromArgb(139, 146, 158);
        Color black = Color.FromArgb(255, 0, 0, 0);
        Color white = Color.FromArgb(255, 255, 255, 255);
        Color violet = Color.FromArgb(255, 151, 108, 174);

        /// <summary>
        /// Set once in the constructor; every service call and every Date_Shifts array lookup in
        /// this class uses it.
        /// </summary>
        int clientIndex;

        /// <summary>
        /// Single data service instance shared by clientsCarePlan and AddLimitationPrint for all of
        /// their awaited fetches.
        /// </summary>
        GetClientsData getClientsData = new GetClientsData();
        /// <summary>
        /// Body text font at 11 points, used for labels and most values.
        /// </summary>
        PdfFont simpleTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 11);
        /// <summary>
        /// 8-point font used for the schedule times row and for treatment text too long to fit two
        /// lines at 11 points.
        /// </summary>
        PdfFont smallTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 8);
        /// <summary>
        /// Bold 11-point font for section titles, the schedule grid title row, and key values such
        /// as the client name.
        /// </summary>
        PdfFont boldTNR = new PdfStandardFont(PdfFontFamily.TimesRoman, 11, PdfFontStyle.Bold);
        PdfFont styled = new PdfStandardFont(PdfFontFamily.TimesRoman, 11, PdfFontStyle.Bold);

        /// <summary>
        /// Spinner that clientsCarePlan puts in place of the page content while the PDF is built.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };

        public Print_CarePlan(int clientIndex)
        {
            // The index is stored before InitializeComponent, so it is already set if any set-up
            // code reads it.
            this.clientIndex = clientIndex;
            InitializeComponent();
        }
        /// <summary>
        /// Builds the whole care plan as PDF bytes: page 1 from the client data calls, page 2 with
        /// procedures, education, habits and vitals, then the functional limitations page. Any
        /// exception in the try block stops the indicator below and is passed on to the caller, so
        /// a stream is returned only with the document in it. Coordinates throughout are absolute
        /// points from the page edge because the margins are set to 0.
        /// </summary>
        public async Task<MemoryStream> clientsCarePlan()
        {
            // Replacing Content with the indicator discards the page's XAML layout; nothing in
            // this class puts it back.
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            Content = indicator;
            // The stream is created outside the try so it can be returned after it.
            MemoryStream stream = new MemoryStream();
            // Every data fetch and draw call for all three pages runs inside this try, so one
            // failure abandons the whole document.
            try
            {
                //Create a new PDF document.
                PdfDocument document = new PdfDocument();

                //set margins to 0 sot hat it matches the largest potential page size.
                document.PageSettings.Margins.All = 0;

                //Add a page to the document.
                PdfPage page = document.Pages.Add();

                //Create PDF graphics for the page.
                PdfGraphics g = page.Graphics;
                // A new HttpClient is created for each PDF build and is used only for the logo
                // request.
                HttpClient httpClientLoop = new HttpClient();
                // The logo URL comes from the application properties. A missing "agencyLogo" key
                // or a failed download throws, and the outer catch then passes it on to the caller.
                Stream stream1 = await httpClientLoop.GetAsync(Application.Current.Properties["agencyLogo"].ToString()).Result.Content.ReadAsStreamAsync();

                // The schedule result fills the weekday row and the frequency and hour lines; the
                // care plan result fills the header fields below.
                Schedule_DataList data = await getClientsData.GetClientsSchedule(clientIndex);
                var OtherData = await getClientsData.GetClientCarePlanInfo_Print(clientIndex);
                // The bitmap is created once and drawn again on page 2 and the limitations page.
                PdfBitmap image = new PdfBitmap(stream1);
                // The logo is scaled into an 80 by 40 point box at (20, 30), the same spot as on
                // the later pages.
                g.DrawImage(image, 20, 30, 80, 40);
                g.DrawString("Client Care Plan (5 Page Document)", simpleTNR, PdfBrushes.Black, new PointF(420, 15));
                g.DrawString("RN Initials_____________", simpleTNR, PdfBrushes.Black, new PointF(430, 27));

                g.DrawString("Type of Services Provided:", simpleTNR, PdfBrushes.Black, new PointF(20, 82));
                // ToUpper needs a non-null entry at clientIndex; otherwise the exception goes to
                // the outer catch.
                g.DrawString(Date_Shifts.strCarePlanType[clientIndex].ToUpper(), boldTNR, PdfBrushes.Black, new PointF(142, 82));

                g.DrawString("Client Name:", simpleTNR, PdfBrushes.Black, new PointF(20, 94));
                g.DrawString(Date_Shifts.strcareClientName[clientIndex], boldTNR, PdfBrushes.Black, new PointF(80, 94));

                g.DrawString("DOB:", simpleTNR, PdfBrushes.Black, new PointF(290, 94));
                // DateTime.Parse must accept the stored DOB text, or it throws and the build
                // stops; a parsed value is shown as MM-dd-yyyy.
                g.DrawString(DateTime.Parse(Date_Shifts.strClientDOB[clientIndex]).ToString("MM-dd-yyyy"), boldTNR, PdfBrushes.Black, new PointF(320, 94));

                g.DrawString("Assessment Date:", simpleTNR, PdfBrushes.Black, new PointF(425, 94));
                g.DrawString(OtherData.assessmentDate, simpleTNR, PdfBrushes.Black, new PointF(450, 94));

                // These values are appended straight after their labels with no spacing, and a
                // null value adds nothing to the label.
                g.DrawString("Admission Date:" + OtherData.dateOfAdmission, simpleTNR, PdfBrushes.Black, new PointF(20, 106));
                g.DrawString("Start of Care Date:" + OtherData.startOfCase, simpleTNR, PdfBrushes.Black, new PointF(156, 106));
                g.DrawString("Re-Assessment:", simpleTNR, PdfBrushes.Black, new PointF(425, 106));

                g.DrawString("Hospital Preference:" + OtherData.hospitalPreference, simpleTNR, PdfBrushes.Black, new PointF(20, 118));
                g.DrawString("Medically Frail/Compromised:" + OtherData.medicallyFrail, simpleTNR, PdfBrushes.Black, new PointF(250, 118));
                g.DrawString("RN Initials:___________", simpleTNR, PdfBrushes.Black, new PointF(450, 118));

                g.DrawString("Fall Risk:" + OtherData.fallRisk, simpleTNR, PdfBrushes.Black, new PointF(20, 142));
                g.DrawString("Choking Risk:" + OtherData.chokingRisk, simpleTNR, PdfBrushes.Black, new PointF(130, 142));
                g.DrawString("On Oxygen Risk:" + OtherData.isOnOxygen, simpleTNR, PdfBrushes.Black, new PointF(235, 142));
                g.DrawString("Litres:" + OtherData.oxygenLiters, simpleTNR, PdfBrushes.Black, new PointF(380, 142));

                g.DrawString("Physician Name:", simpleTNR, PdfBrushes.Black, new PointF(20, 154));
                g.DrawString(OtherData.physicianName, simpleTNR, PdfBrushes.Black, new PointF(380, 154));

                // The pharmacy line is drawn only when a non-blank phone value is present;
                // otherwise the row at y 166 stays empty.
                if (!string.IsNullOrWhiteSpace(OtherData.pharmacyPhone))
                {
                    g.DrawString("Pharmacy Name:", simpleTNR, PdfBrushes.Black, new PointF(20, 166));
                    g.DrawString(string.Format("{0:(###) ###-####}", OtherData.pharmacyPhone), simpleTNR, PdfBrushes.Black, new PointF(380, 166));
                }
                g.DrawString("Pets in Home:", simpleTNR, PdfBrushes.Black, new PointF(20, 178));


                // Each section title uses this pattern: a 16-point bar from x 20, width
                // ClientSize.Width - 30 (leaving a 10-point right gap), with the title at half the
                // width minus 70. For a 600-point width, the bar is 570 wide and the title starts
                // at x 230.
                g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 192, page.Graphics.ClientSize.Width - 30, 16));
                g.DrawString("Schedule Information", boldTNR, PdfBrushes.Black, new PointF((page.Graphics.ClientSize.Width / 2) - 70, 192));
                g.DrawString("Schedule Notes:", simpleTNR, PdfBrushes.Black, new PointF(55, 212));

                // Seven 50-point columns make the grid 350 points wide. Drawn from x 20, it ends
                // at x 370, which is why the frequency text to its right starts at x 380.
                PdfGrid grid = new PdfGrid();
                grid.Columns.Add(7);
                grid.Columns[0].Width = 50;
                grid.Columns[1].Width = 50;
                grid.Columns[2].Width = 50;
                grid.Columns[3].Width = 50;
                grid.Columns[4].Width = 50;
                grid.Columns[5].Width = 50;
                grid.Columns[6].Width = 50;

                // The title sits in the grid's header collection, so the body rows below start at
                // index 0.
                grid.Headers.Add(1);

                PdfGridRow header = grid.Headers[0];

                // One cell spanning all seven columns carries the centred title.
                header.Cells[0].ColumnSpan = 7;
                header.Cells[0].Value = "Schedule Snapshot";
                header.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);




                //Add rows to the grid
                PdfGridRow row1 = grid.Rows.Add();

                row1.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[4].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[5].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row1.Cells[6].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

                // Column order Sun to Sat matches the data.Sunday to data.Saturday assignments
                // below.
                row1.Cells[0].Value = "Sun";
                row1.Cells[1].Value = "Mon";
                row1.Cells[2].Value = "Tues";
                row1.Cells[3].Value = "Wed";
                row1.Cells[4].Value = "Thur";
                row1.Cells[5].Value = "Fri";
                row1.Cells[6].Value = "Sat";



                PdfGridRow row = grid.Rows.Add();
                // Rows[1] is the times row just added, since the day names are body row 0; it gets
                // 30 points so longer schedule text has room.
                grid.Rows[1].Height = 30;
                row.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row.Cells[4].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row.Cells[5].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row.Cells[6].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row.Cells[6].StringFormat = new PdfStringFormat();
                // The smaller font lets schedule text fit in the 50-point cells.
                row.Style.Font = smallTNR;
                // A blank or null day leaves its cell empty rather than showing whitespace.
                if (!string.IsNullOrWhiteSpace(data.Sunday))
                {
                    row.Cells[0].Value = data.Sunday;
                }
                if (!string.IsNullOrWhiteSpace(data.Monday))
                {
                    row.Cells[1].Value = data.Monday;
                }
                if (!string.IsNullOrWhiteSpace(data.Tuesday))
                {
                    row.Cells[2].Value = data.Tuesday;
                }
                if (!string.IsNullOrWhiteSpace(data.Wednesday))
                {
                    row.Cells[3].Value = data.Wednesday;
                }
                if (!string.IsNullOrWhiteSpace(data.Thursday))
                {
                    row.Cells[4].Value = data.Thursday;
                }
                if (!string.IsNullOrWhiteSpace(data.Friday))
                {
                    row.Cells[5].Value = data.Friday;
                }
                if (!string.IsNullOrWhiteSpace(data.Saturday))
                {
                    row.Cells[6].Value = data.Saturday;
                }

                // The grid is drawn at y 224, under the "Schedule Notes:" label at y 212.
                grid.Draw(page, new PointF(20, 224));

                g.DrawString("Frequency:", simpleTNR, PdfBrushes.Black, new PointF(380, 224));
                // For a frequency of 3 this prints "3 days per week".
                g.DrawString(data.frequency + " days per week", simpleTNR, PdfBrushes.Black, new PointF(460, 224));
                g.DrawString("Duration:", simpleTNR, PdfBrushes.Black, new PointF(380, 236));
                g.DrawString("See Schedule Snapshot", simpleTNR, PdfBrushes.Black, new PointF(460, 236));
                g.DrawString("Times:", simpleTNR, PdfBrushes.Black, new PointF(380, 248));
                g.DrawString("See Schedule Snapshot", simpleTNR, PdfBrushes.Black, new PointF(460, 248));
                // The extra spaces inside the literal set the gap before the hour total.
                g.DrawString("Total Hours Per Week:    " + data.totalHour, simpleTNR, PdfBrushes.Black, new PointF(380, 260));
                g.DrawString("Payer Source:", simpleTNR, PdfBrushes.Black, new PointF(380, 272));

                g.DrawString("Scheduling Rules:", simpleTNR, PdfBrushes.Black, new PointF(20, 284));

                g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 298, page.Graphics.ClientSize.Width - 30, 16));
                g.DrawString("Diagnoses", boldTNR, PdfBrushes.Black, new PointF((page.Graphics.ClientSize.Width / 2) - 70, 298));
                // fullDx collects every diagnosis, while only the first three also get their own
                // labelled line.
                string fullDx = "";
                // Wrapping box for the full diagnosis list: section width by 50 points, placed
                // between the bar at y 298 and the Primary line at y 372.
                SizeF s = new SizeF(page.Graphics.ClientSize.Width - 30, 50);
                // An empty list skips the whole block, so nothing appears under the Diagnoses bar.
                List<SingleDx> dxData = await getClientsData.GetClientsDiagnosis(clientIndex);
                if (dxData.Count != 0)
                {
                    // cc is a 1-based position, so it equals dxData.Count only on the last item.
                    int cc = 1;
                    foreach (SingleDx item in dxData)
                    {
                        fullDx = fullDx + item.diagnosis + "(" + item.iCD10 + ")";
                        // A separator follows every item but the last. Two items ("A", "I1") and
                        // ("B", "J2") give "A(I1), B(J2)".
                        if (cc != dxData.Count)
                        {
                            fullDx = fullDx + ", ";
                        }
                        // Positions 1, 2 and 3 each get a fixed line at y 372, 384 or 396; later
                        // items appear only in the combined text.
                        if (cc == 1)
                        {
                            g.DrawString("Primary Dx:   " + item.diagnosis + "(" + item.iCD10 + ")", simpleTNR, PdfBrushes.Black, new PointF(20, 372));
                        }
                        else if (cc == 2)
                        {
                            g.DrawString("Secondary Dx:   " + item.diagnosis + "(" + item.iCD10 + ")", simpleTNR, PdfBrushes.Black, new PointF(20, 384));
                        }
                        else if (cc == 3)
                        {
                            g.DrawString("Tertiary Dx:   " + item.diagnosis + "(" + item.iCD10 + ")", simpleTNR, PdfBrushes.Black, new PointF(20, 396));
                        }
                        cc++;
                    }
                    // The combined list is drawn into the rectangle so the text wraps within the
                    // section width.
                    g.DrawString(fullDx ?? "", simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 314), s));
                }
                g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 410, page.Graphics.ClientSize.Width - 30, 16));
                g.DrawString("Devices Used", boldTNR, PdfBrushes.Black, new PointF((page.Graphics.ClientSize.Width / 2) - 70, 410));

                // Devices are drawn only when the list has entries.
                List<string> usedDme = await getClientsData.GetUsedDME(clientIndex);
                if (usedDme.Count > 0)
                {
                    string usedDevicesStr = "";
                    for (int i = 0; i < (usedDme.Count); i++)
                    {
                        // Each device gets a " - " prefix, so ["Walker", "Cane"] becomes " -
                        // Walker - Cane".
                        usedDevicesStr += " - " + usedDme[i];
                    }
                    // The 30-point-high box wraps the device text under the Devices Used bar.
                    g.DrawString(usedDevicesStr, simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 426), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                }

                g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 474, page.Graphics.ClientSize.Width - 30, 16));
                g.DrawString("Medications and Allergies", boldTNR, PdfBrushes.Black, new PointF((page.Graphics.ClientSize.Width / 2) - 70, 474));
                g.DrawString("Medications:  SEE MEDICATION PROFILE IN CLIENT FOLDER.", simpleTNR, PdfBrushes.Black, new PointF(20, 490));
                g.DrawString("Medication Allergies:", simpleTNR, PdfBrushes.Black, new PointF(20, 502));

                // The three allergy labels are always drawn; each value is drawn at x 150 only
                // when its field is non-blank.
                TreatAllergiesList clientAllergiesData = await getClientsData.GetClientsAllergies(clientIndex);
                // allergyData is reused in turn for the medical, food and environmental values.
                string allergyData = clientAllergiesData.medicalAllergy;
                if (!string.IsNullOrWhiteSpace(allergyData))
                {
                    g.DrawString(allergyData, simpleTNR, PdfBrushes.Black, new PointF(150, 502));
                }
                g.DrawString("Food Allergies:", simpleTNR, PdfBrushes.Black, new PointF(20, 514));
                allergyData = clientAllergiesData.foodAllergy;
                if (!string.IsNullOrWhiteSpace(allergyData))
                {
                    g.DrawString(allergyData, simpleTNR, PdfBrushes.Black, new PointF(150, 514));
                }
                g.DrawString("Environmental Allergies:", simpleTNR, PdfBrushes.Black, new PointF(20, 526));
                allergyData = clientAllergiesData.environmentalAllergy;
                if (!string.IsNullOrWhiteSpace(allergyData))
                {
                    g.DrawString(allergyData, simpleTNR, PdfBrushes.Black, new PointF(150, 526));
                }

                g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 540, page.Graphics.ClientSize.Width - 30, 16));
                g.DrawString("Surgical History", boldTNR, PdfBrushes.Black, new PointF((page.Graphics.ClientSize.Width / 2) - 70, 540));

                g.DrawString("Client has had the following surgeries:", simpleTNR, PdfBrushes.Black, new PointF(20, 556));
                // Surgeries are drawn only when the list is non-empty.
                List<Surgery> sugData = await getClientsData.GetSurgeriesData(clientIndex);

                // ci counts from 1, so the separator test below skips only the last surgery.
                int ci = 1;
                if (sugData.Count > 0)
                {
                    string surDetailStr = "";
                    foreach (var item in sugData)
                    {
                        // Each date goes through DateTime.Parse and is shown as month.year in
                        // parentheses after the surgery name; text Parse cannot read throws out of
                        // the method.
                        surDetailStr = surDetailStr + item.surgery + "(" + DateTime.Parse(item.dates).ToString("MM.yyyy") + ")";
                        if (ci != sugData.Count)
                        {
                            surDetailStr = surDetailStr + ", ";
                        }
                        ci++;
                    }
                    // The joined surgeries wrap inside a 20-point-high box below the intro line.
                    g.DrawString(surDetailStr, simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 568), new SizeF(page.Graphics.ClientSize.Width - 30, 20)));
                }


                g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 590, page.Graphics.ClientSize.Width - 30, 16));
                g.DrawString("Medical Treatments", boldTNR, PdfBrushes.Black, new PointF((page.Graphics.ClientSize.Width / 2) - 70, 590));
                g.DrawString("Client is receiving the following medical treatments:", simpleTNR, PdfBrushes.Black, new PointF(20, 606));

                // When treatmentTypeList is null, nothing is drawn under the intro line.
                SendDataTreatment treatmentData = await getClientsData.GetTreatmentData(clientIndex);
                string treatmentDataStr = "";
                if (treatmentData.treatmentTypeList != null)
                {
                    for (int i = 0; i < treatmentData.treatmentTypeList.Length; i++)
                    {
                        // Each entry appends its type, then "(company" only when a company is set.
                        // The frequency is added as "-Schedule:freq" only inside that company
                        // branch, and ")" closes the group.
                        treatmentDataStr += treatmentData.treatmentTypeList[i].treatmentType;
                        if (!string.IsNullOrWhiteSpace(treatmentData.treatmentTypeList[i].companyName))
                        {
                            treatmentDataStr = treatmentDataStr + "(" + treatmentData.treatmentTypeList[i].companyName;

                            if (!string.IsNullOrWhiteSpace(treatmentData.treatmentTypeList[i].frequency))
                            {
                                treatmentDataStr = treatmentDataStr + "-Schedule:" + treatmentData.treatmentTypeList[i].frequency;
                            }
                            treatmentDataStr = treatmentDataStr + ")";
                        }
                        // A separator follows every entry but the last, so the text reads like
                        // "Type(Co-Schedule:weekly), Other".
                        if (i < (treatmentData.treatmentTypeList.Length - 1))
                        {
                            treatmentDataStr += ", ";
                        }
                    }

                    // The text is measured as one line at 11 points to judge how many lines it
                    // would need in the box.
                    SizeF ss = simpleTNR.MeasureString(treatmentDataStr);

                    // If that single-line width is more than two box widths, the 8-point font is
                    // used. For a 600-point page, the box is 570 wide and the threshold is 1140.
                    if (ss.Width > ((page.Graphics.ClientSize.Width - 30) * 2))
                    {
                        g.DrawString(treatmentDataStr, smallTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 618), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    }
                    else
                    {
                        // Both branches draw into the same 30-point-high box at y 618; only the
                        // font changes.
                        g.DrawString(treatmentDataStr, simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(20, 618), new SizeF(page.Graphics.ClientSize.Width - 30, 30)));
                    }
                }

                // The wound text is appended to the label as returned, and a null result leaves
                // just the label.
                string treatmentWounds = await getClientsData.GetClientsSkin_Wounds(clientIndex);
                g.DrawString("Wounds:  " + treatmentWounds, simpleTNR, PdfBrushes.Black, new PointF(20, 642));


                g.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 656, page.Graphics.ClientSize.Width - 30, 16));
                g.DrawString("Nutrition", boldTNR, PdfBrushes.Black, new PointF((page.Graphics.ClientSize.Width / 2) - 70, 656));

                // Nutrition values fill two columns at x 20 and x 275 and are appended to their
                // labels as returned.
                GetClientsData.PrintNutritionData nutritionData = await getClientsData.GetClientsNutrition(clientIndex);
                g.DrawString("Prescribed Diet:   " + nutritionData.prescribed, simpleTNR, PdfBrushes.Black, new PointF(20, 672));
                g.DrawString("Nourishment consumed by:   " + nutritionData.consumedBy, simpleTNR, PdfBrushes.Black, new PointF(275, 672));

                g.DrawString("Suggested Diet:   " + nutritionData.suggested, simpleTNR, PdfBrushes.Black, new PointF(20, 684));
                g.DrawString("If tubal, who performs:   " + nutritionData.testingBy, simpleTNR, PdfBrushes.Black, new PointF(275, 684));

                g.DrawString("Nutritional Needs:   " + nutritionData.need, simpleTNR, PdfBrushes.Black, new PointF(20, 696));
                g.DrawString("Supplements Taken:   " + nutritionData.supplements, simpleTNR, PdfBrushes.Black, new PointF(20, 708));
                // The aide note wraps in a box from x 275 whose width, ClientSize.Width - 315,
                // stops it 10 points short of the section bar's right edge.
                g.DrawString("**Note: Aides are not allowed to provide tube feedings unless certified as a proxy caregiver.No meds will ever be put in tubes by aides.", simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(275, 696), new SizeF(page.Graphics.ClientSize.Width - 30 - 285, 40)));


                //start of page 2
                PdfPage page2 = document.Pages.Add();
                // Page 2 comes from the same document, so it has the same page settings as page 1.
                // That is why its bars can take their width from page.Graphics.
                PdfGraphics g2 = page2.Graphics;

                // Same logo and header block as page 1, at the same coordinates.
                g2.DrawImage(image, 20, 30, 80, 40);
                g2.DrawString("Client Care Plan (5 Page Document)", simpleTNR, PdfBrushes.Black, new PointF(420, 15));
                g2.DrawString("RN Initials_____________", simpleTNR, PdfBrushes.Black, new PointF(430, 27));

                g2.DrawString("Client Name:", simpleTNR, PdfBrushes.Black, new PointF(20, 82));
                g2.DrawString(Date_Shifts.strcareClientName[clientIndex], boldTNR, PdfBrushes.Black, new PointF(80, 82));

                g2.DrawString("Assessment Date:", simpleTNR, PdfBrushes.Black, new PointF(425, 82));

                g2.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 96, page.Graphics.ClientSize.Width - 30, 16));
                g2.DrawString("Special Procedures", boldTNR, PdfBrushes.Black, new PointF((page.Graphics.ClientSize.Width / 2) - 70, 96));

                // These procedure, goal and discharge lines are drawn as labels only; no client
                // values are placed beside them on this page.
                g2.DrawString("Catheter Care:", simpleTNR, PdfBrushes.Black, new PointF(20, 112));
                g2.DrawString("Care Schedule:", simpleTNR, PdfBrushes.Black, new PointF(20, 124));

                g2.DrawString("Bowel Program:", simpleTNR, PdfBrushes.Black, new PointF(275, 112));
                g2.DrawString("Who Performs:", simpleTNR, PdfBrushes.Black, new PointF(275, 124));
                g2.DrawString("Schedule:", simpleTNR, PdfBrushes.Black, new PointF(275, 136));

                g2.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 162, page.Graphics.ClientSize.Width - 30, 16));
                g2.DrawString("Goals and Discharge Plans", boldTNR, PdfBrushes.Black, new PointF((page.Graphics.ClientSize.Width / 2) - 70, 162));

                g2.DrawString("Specific Goals:", simpleTNR, PdfBrushes.Black, new PointF(20, 178));
                g2.DrawString("General Goals:", simpleTNR, PdfBrushes.Black, new PointF(20, 202));

                g2.DrawString("Approach 1:", simpleTNR, PdfBrushes.Black, new PointF(20, 226));
                g2.DrawString("Approach 2:", simpleTNR, PdfBrushes.Black, new PointF(20, 238));
                g2.DrawString("Approach 3:", simpleTNR, PdfBrushes.Black, new PointF(20, 250));

                g2.DrawString("Discharge Plan:", simpleTNR, PdfBrushes.Black, new PointF(20, 274));


                g2.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 312, page.Graphics.ClientSize.Width - 30, 16));
                g2.DrawString("Client and Aide Education and Specifics", boldTNR, PdfBrushes.Black, new PointF((page.Graphics.ClientSize.Width / 2) - 70, 312));

                g2.DrawString("Teaching Provided:", simpleTNR, PdfBrushes.Black, new PointF(20, 328));

                g2.DrawString("Cultural Specific:", simpleTNR, PdfBrushes.Black, new PointF(20, 340));
                g2.DrawString("Religious Specific:", simpleTNR, PdfBrushes.Black, new PointF(275, 340));
                g2.DrawString("Native Language:", simpleTNR, PdfBrushes.Black, new PointF(20, 352));
                g2.DrawString("Primary Language:", simpleTNR, PdfBrushes.Black, new PointF(275, 352));

                // printSocialData runs only when a social record comes back. It draws the
                // cultural, religious, language and habit answers at y 340 to 364 beside the
                // labels above, and returns the habits grid.
                var socialClientData = await getClientsData.GetSocialActivity(clientIndex);

                if (socialClientData != null)
                {
                    PdfGrid gridSocial = await printSocialData(socialClientData, g2);
                    // The habits grid is placed at y 378, below the smoker, drinker and drug
                    // answer line at y 364 that printSocialData draws.
                    gridSocial.Draw(g2, new PointF(20, 378));
                }
                g2.DrawString("Educated client/aide on the dangers of smoking when oxygen is present.", simpleTNR, PdfBrushes.Black, new PointF(20, 470));
                g2.DrawString("Educated client/aide that aides will not serve, transport, prepare or take away alcohol.", simpleTNR, PdfBrushes.Black, new PointF(20, 482));
                g2.DrawString("Educated client/aide that services will not be provided if there are illegal drugs in the home.", simpleTNR, PdfBrushes.Black, new PointF(20, 494));


                g2.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 508, page.Graphics.ClientSize.Width - 30, 16));
                g2.DrawString("Vital Signs Monitoring Schedule", boldTNR, PdfBrushes.Black, new PointF((page.Graphics.ClientSize.Width / 2) - 70, 508));
                // Four columns of 50, 120, 50 and 120 points make the vitals grid 340 points wide.
                // From x 20 it ends at x 360, to the left of the aide note at x 450.
                PdfGrid grid1 = new PdfGrid();
                grid1.Columns.Add(4);
                grid1.Columns[0].Width = 50;
                grid1.Columns[1].Width = 120;
                grid1.Columns[2].Width = 50;
                grid1.Columns[3].Width = 120;

                // The column titles go in an ordinary body row, not in grid.Headers, so they are
                // styled like data rows.
                PdfGridRow tableHeader = grid1.Rows.Add();
                tableHeader.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                tableHeader.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                tableHeader.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                tableHeader.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                tableHeader.Cells[0].Value = "Vital Sign";
                tableHeader.Cells[1].Value = "Schedule";
                tableHeader.Cells[2].Value = "Split Shift";
                tableHeader.Cells[3].Value = "Corresponding DX";

                // The list order sets the row order of the vitals table, and the loop below runs
                // once for each of its seven entries.
                List<string> vitalsScreen = new List<string>();
                vitalsScreen.Add("Blood Pressure");
                vitalsScreen.Add("Temperature");
                vitalsScreen.Add("Pulse");
                vitalsScreen.Add("Respirations");
                vitalsScreen.Add("BM");
                vitalsScreen.Add("Glucose");
                vitalsScreen.Add("Weight");

                // If vitals or any of its sub-objects is null, the matching branch throws inside
                // its own try and that row keeps empty cells.
                GetClientsData.ReportVitalsData vitals = await getClientsData.GetReportsVital(clientIndex);
                // Only Blood Pressure, Temperature, Pulse and Respirations have branches below;
                // the BM, Glucose and Weight rows get the name and three empty cells.
                for (int i = 0; i < 7; i++)
                {
                    PdfGridRow row2 = grid1.Rows.Add();

                    row2.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row2.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row2.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row2.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    row2.Cells[0].Value = vitalsScreen[i];
                    // The three strings reset on every row so no value carries over from the
                    // previous vital.
                    string scheduleData = "";
                    string splitShiftData = "";
                    string correspondingDX = "";
                    if (vitalsScreen[i].Equals("Blood Pressure"))
                    {
                        // An exception here is swallowed, so a missing sub-object blanks only this
                        // row. Values set before the throw are kept.
                        try
                        {
                            if (!string.IsNullOrWhiteSpace(vitals.careClientBloodPressureInformationBO.bPMonitoringSchedule))
                            {
                                scheduleData = vitals.careClientBloodPressureInformationBO.bPMonitoringSchedule;
                            }
                            if (!string.IsNullOrWhiteSpace(vitals.careClientBloodPressureInformationBO.splitShiftMonitoring))
                            {
                                splitShiftData = vitals.careClientBloodPressureInformationBO.splitShiftMonitoring;
                            }
                            if (!string.IsNullOrWhiteSpace(vitals.careClientBloodPressureInformationBO.firstCorrespondingDXForBP))
                            {
                                correspondingDX = vitals.careClientBloodPressureInformationBO.firstCorrespondingDXForBP;
                            }
                            if (!string.IsNullOrWhiteSpace(vitals.careClientBloodPressureInformationBO.secondCorrespondingDXForBP))
                            {
                                // The second DX is added after a comma, so "I10" and "E11" give
                                // "I10,E11".
                                correspondingDX = correspondingDX + "," + vitals.careClientBloodPressureInformationBO.secondCorrespondingDXForBP;
                            }
                        }
                        catch (Exception)
                        {

                        }

                    }
                    // Same pattern as Blood Pressure, reading the temperature object's differently
                    // spelled fields.
                    if (vitalsScreen[i].Equals("Temperature"))
                    {
                        try
                        {
                            if (!string.IsNullOrWhiteSpace(vitals.careClientTemperatureInformationBO.temperatureMonitoringSchedule))
                            {
                                scheduleData = vitals.careClientTemperatureInformationBO.temperatureMonitoringSchedule;
                            }
                            if (!string.IsNullOrWhiteSpace(vitals.careClientTemperatureInformationBO.splitShifrMonitoring))
                            {
                                splitShiftData = vitals.careClientTemperatureInformationBO.splitShifrMonitoring;
                            }
                            if (!string.IsNullOrWhiteSpace(vitals.careClientTemperatureInformationBO.firstCurrespondingDXForTemperature))
                            {
                                correspondingDX = vitals.careClientTemperatureInformationBO.firstCurrespondingDXForTemperature;
                            }
                            if (!string.IsNullOrWhiteSpace(vitals.careClientTemperatureInformationBO.secondCurrespondingDXForTemperature))
                            {
                                correspondingDX = correspondingDX + "," + vitals.careClientTemperatureInformationBO.secondCurrespondingDXForTemperature;
                            }
                        }
                        catch (Exception)
                        {

                        }

                    }
                    // Same pattern for pulse, using the Bo-suffixed pulse object.
                    if (vitalsScreen[i].Equals("Pulse"))
                    {
                        try
                        {
                            if (!string.IsNullOrWhiteSpace(vitals.careClientPulseInformationBo.pulseMonitoringSchedule))
                            {
                                scheduleData = vitals.careClientPulseInformationBo.pulseMonitoringSchedule;
                            }
                            if (!string.IsNullOrWhiteSpace(vitals.careClientPulseInformationBo.splitShiftMonitoring))
                            {
                                splitShiftData = vitals.careClientPulseInformationBo.splitShiftMonitoring;
                            }
                            if (!string.IsNullOrWhiteSpace(vitals.careClientPulseInformationBo.firstCorrespondingDxForPulse))
                            {
                                correspondingDX = vitals.careClientPulseInformationBo.firstCorrespondingDxForPulse;
                            }
                            if (!string.IsNullOrWhiteSpace(vitals.careClientPulseInformationBo.secondCorrespondingDxForPulse))
                            {
                                correspondingDX = correspondingDX + "," + vitals.careClientPulseInformationBo.secondCorrespondingDxForPulse;
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                    // Same pattern for respirations.
                    if (vitalsScreen[i].Equals("Respirations"))
                    {
                        try
                        {
                            if (!string.IsNullOrWhiteSpace(vitals.careClientRespirationsInformationBO.respirationsMonitoringSchedule))
                            {
                                scheduleData = vitals.careClientRespirationsInformationBO.respirationsMonitoringSchedule;
                            }
                            if (!string.IsNullOrWhiteSpace(vitals.careClientRespirationsInformationBO.splitShiftMonitoring))
                            {
                                splitShiftData = vitals.careClientRespirationsInformationBO.splitShiftMonitoring;
                            }
                            if (!string.IsNullOrWhiteSpace(vitals.careClientRespirationsInformationBO.firstCorrespondingDXForRespirations))
                            {
                                correspondingDX = vitals.careClientRespirationsInformationBO.firstCorrespondingDXForRespirations;
                            }
                            if (!string.IsNullOrWhiteSpace(vitals.careClientRespirationsInformationBO.secondCorrespondingDXForRespirations))
                            {
                                correspondingDX = correspondingDX + "," + vitals.careClientRespirationsInformationBO.secondCorrespondingDXForRespirations;
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                    // The cells are filled after the branches so every row gets the three strings,
                    // even when they are empty.
                    row2.Cells[1].Value = scheduleData;
                    row2.Cells[2].Value = splitShiftData;
                    row2.Cells[3].Value = correspondingDX;
                }

                // The vitals grid starts at y 528, just below its title bar at y 508.
                grid1.Draw(page2, new PointF(20, 528));

                // The note wraps in a box from x 450 whose width is ClientSize.Width - 470, clear
                // of the vitals grid that ends at x 360.
                g2.DrawString("**Aides: Refer to the service record form for abnormal values.Report all abnormal values to the NurseSupervisor immediately.", simpleTNR, PdfBrushes.Black, new RectangleF(new PointF(450, 583), new SizeF(page2.Graphics.ClientSize.Width - 30 - 440, 50)));

                g2.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 690, page.Graphics.ClientSize.Width - 30, 16));

                // The limitations page must be added before Save, since the document is written
                // out and closed right after.
                await AddLimitationPrint(document, image);

                //Save the document.
                document.Save(stream);

                //Close the Document
                document.Close(true);
            }
            catch (Exception)
            {
                // The indicator is stopped before rethrowing. throw without an operand keeps the
                // original exception and stack for the caller.
                indicator.IsRunning = false;
                indicator.IsVisible = false;
                throw;
            }
            // These steps stop the indicator on success, as the catch does on a failure.
            // The page content is still the indicator afterwards.
            indicator.IsRunning = false;
            indicator.IsVisible = false;
            // Reached only when the try finished, so the stream holds the saved document.
            return stream;
        }
        /// <summary>
        /// Adds the functional limitations page to the given document, reusing the logo bitmap. It
        /// fetches the limitation data by clientIndex and draws a three-column ADL grid below the
        /// title bar.
        /// </summary>
        async Task AddLimitationPrint(PdfDocument document, PdfBitmap image)
        {
            // The page is appended after page 2, because this method is awaited after page 2 is
            // drawn.
            PdfPage page = document.Pages.Add();
            PdfGraphics g2 = page.Graphics;
            g2.DrawImage(image, 20, 30, 80, 40);
            g2.DrawString("Client Care Plan (5 Page Document)", simpleTNR, PdfBrushes.Black, new PointF(420, 15));
            g2.DrawString("RN Initials_____________", simpleTNR, PdfBrushes.Black, new PointF(430, 27));
            g2.DrawString("Client Name:", simpleTNR, PdfBrushes.Black, new PointF(20, 82));
            g2.DrawString(Date_Shifts.strcareClientName[clientIndex], boldTNR, PdfBrushes.Black, new PointF(80, 82));
            g2.DrawString("Assessment Date:", simpleTNR, PdfBrushes.Black, new PointF(425, 82));

            g2.DrawRectangle(new PdfSolidBrush(lightGrary), new RectangleF(20, 96, page.Graphics.ClientSize.Width - 30, 16));
            g2.DrawString("Functional Limitations", boldTNR, PdfBrushes.Black, new PointF((page.Graphics.ClientSize.Width / 2) - 70, 96));

            // Columns of 70, 70 and ClientSize.Width - 180 points add up to ClientSize.Width - 30,
            // the same width as the title bar.
            PdfGrid grid = new PdfGrid();
            grid.Columns.Add(3);
            grid.Columns[0].Width = 70;
            grid.Columns[1].Width = 70;
            grid.Columns[2].Width = page.Graphics.ClientSize.Width - 30 - 150;

            // The column titles are an ordinary first row, as in the vitals grid.
            PdfGridRow topHeader = grid.Rows.Add();
            topHeader.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
            topHeader.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
            topHeader.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

            topHeader.Cells[0].Value = "ADL";
            topHeader.Cells[1].Value = "Assist Level";
            topHeader.Cells[2].Value = "Limitations";

            // One grid row is added for each listed ADL, in this order.
            List<string> adlList = new List<string>();
            adlList.Add("Hearing");
            adlList.Add("Vision");
            adlList.Add("Speech");
            GetClientsData.ReportsLimitations treatmentData = await getClientsData.GetReportsLimitations(clientIndex);
            // With no limitation data, only the title row is drawn.
            if (treatmentData != null)
            {
                for (int i = 0; i < adlList.Count; i++)
                {
                    PdfGridRow gridRow = grid.Rows.Add();
                    gridRow.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    gridRow.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                    gridRow.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

                    gridRow.Cells[0].Value = adlList[i];

                    // Hearing takes its assist level and joins the ear limitation names. A null
                    // list leaves the limitations cell empty.
                    if (adlList[i].Equals("Hearing"))
                    {
                        if (!string.IsNullOrWhiteSpace(treatmentData.assstLevelForHearing))
                        {
                            gridRow.Cells[1].Value = treatmentData.assstLevelForHearing;
                        }
                        string limitationStr = "";
                        // A limitation list the reply leaves out (null) leaves the cell empty.
                        for (int j = 0; j < (treatmentData.limitationForEarsBOList?.Length ?? 0); j++)
                        {
                            limitationStr += treatmentData.limitationForEarsBOList[j].limitationName;
                            // Only the last name gets no separator, so ["A", "B"] becomes "A, B".
                            if(j !=  treatmentData.limitationForEarsBOList.Length - 1)
                            {
                                limitationStr += ", ";
                            }
                        }
                        gridRow.Cells[2].Value = limitationStr;
                    }
                    if (adlList[i].Equals("Vision"))
                    {
                        if (!string.IsNullOrWhiteSpace(treatmentData.assistLevelForVision))
                        {
                            gridRow.Cells[1].Value = treatmentData.assistLevelForVision;
                        }
                        string limitationStr = "";
                        // Vision uses the same null-guarded join over the eye limitation list.
                        for (int j = 0; j < (treatmentData.eyesLimitationsBOList?.Length ?? 0); j++)
                        {
                            limitationStr += treatmentData.eyesLimitationsBOList[j].limitationName;
                            if (j != treatmentData.eyesLimitationsBOList.Length - 1)
                            {
                                limitationStr += ", ";
                            }
                        }
                        gridRow.Cells[2].Value = limitationStr;
                    }
                    if (adlList[i].Equals("Speech"))
                    {
                        if (!string.IsNullOrWhiteSpace(treatmentData.assstLevelForSpeech))
                        {
                            gridRow.Cells[1].Value = treatmentData.assstLevelForSpeech;
                        }
                        // Speech always shows this fixed sentence; only its assist level comes
                        // from the data.
                        string limitationStr = "No observed functional limitations at time of assessment.";
                        gridRow.Cells[2].Value = limitationStr;
                    }

                }
            }
            // The grid starts at y 116, four points below the 16-point title bar at y 96.
            grid.Draw(g2, new PointF(20, 116));

        }
        /// <summary>
        /// Draws the cultural, religious and language values and the habit answer line straight
        /// onto g2 at page-2 coordinates that match the labels drawn by clientsCarePlan. It returns
        /// a habits grid with a title row, a column-name row, and one row for each habit answered
        /// "yes". The caller draws the grid.
        /// </summary>
        public async Task<PdfGrid> printSocialData(JsonGetClientSocialActivity socialClientData, PdfGraphics g2)
        {
            // The grid is created before the try, so a grid is returned even when an exception
            // stops filling partway.
            PdfGrid grid = new PdfGrid();
            try
            {
                // Four columns of 70 then 40, 40 and 40 points give a 190-point-wide grid.
                grid.Columns.Add(4);
                grid.Columns[0].Width = 70;
                grid.Columns[1].Width = 40;
                grid.Columns[2].Width = 40;
                grid.Columns[3].Width = 40;

                // The "Habits" title goes in the header collection and spans all four columns.
                grid.Headers.Add(1);
                PdfGridRow header = grid.Headers[0];

                header.Cells[0].ColumnSpan = 4;
                header.Cells[0].Value = "Habits";
                header.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

                //Add rows to the grid
                PdfGridRow row = grid.Rows.Add();

                // The first body row holds the column names, so habit rows follow it.
                row.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                row.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

                row.Cells[0].Value = "Name";
                row.Cells[1].Value = "Amount";
                row.Cells[2].Value = "Last Use";
                row.Cells[3].Value = "Years";

                // Blank or null values become empty strings before drawing, so each DrawString
                // below gets a non-null string.
                string cultural = "";
                string religion = "";
                string native = "";
                string primary = "";

                if (!string.IsNullOrWhiteSpace(socialClientData.culturalHistory))
                {
                    cultural = socialClientData.culturalHistory;
                }
                if (!string.IsNullOrWhiteSpace(socialClientData.religion))
                {
                    religion = socialClientData.religion;
                }
                if (!string.IsNullOrWhiteSpace(socialClientData.nativeLanguage))
                {
                    native = socialClientData.nativeLanguage;
                }
                if (!string.IsNullOrWhiteSpace(socialClientData.primaryLanguage))
                {
                    primary = socialClientData.primaryLanguage;
                }
                // Values start at x 100 and x 350 so they sit to the right of the labels at x 20
                // and x 275.
                g2.DrawString(cultural, simpleTNR, PdfBrushes.Black, new PointF(100, 340));
                g2.DrawString(religion, simpleTNR, PdfBrushes.Black, new PointF(350, 340));
                g2.DrawString(native, simpleTNR, PdfBrushes.Black, new PointF(100, 352));
                g2.DrawString(primary, simpleTNR, PdfBrushes.Black, new PointF(350, 352));

                // The answer line is drawn for any non-blank value, but a grid row is added only
                // when the value is exactly "yes".
                if (!string.IsNullOrWhiteSpace(socialClientData.isSmoker))
                {
                    g2.DrawString("Is Smoker:" + socialClientData.isSmoker.ToUpper(), simpleTNR, PdfBrushes.Black, new PointF(20, 364));

                    // Equals is case-sensitive, so "Yes" or "YES" gets the answer line but no
                    // habit row.
                    if (socialClientData.isSmoker.Equals("yes"))
                    {
                        PdfGridRow row1 = grid.Rows.Add();

                        row1.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row1.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row1.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row1.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

                        row1.Cells[0].Value = "Smoking";

                        // A blank amount, last use or years value leaves that cell empty.
                        if (!string.IsNullOrWhiteSpace(socialClientData.smokAmount))
                        {
                            row1.Cells[1].Value = socialClientData.smokAmount;
                        }
                        if (!string.IsNullOrWhiteSpace(socialClientData.smokLastUse))
                        {
                            row1.Cells[2].Value = socialClientData.smokLastUse;
                        }
                        if (!string.IsNullOrWhiteSpace(socialClientData.smokYear))
                        {
                            row1.Cells[3].Value = socialClientData.smokYear;
                        }
                    }

                }

                // Same pattern for alcohol, drawn at x 250 on the same line.
                if (!string.IsNullOrWhiteSpace(socialClientData.isDrinker))
                {
                    g2.DrawString("Is Alcoholic:" + socialClientData.isDrinker.ToUpper(), simpleTNR, PdfBrushes.Black, new PointF(250, 364));

                    if (socialClientData.isDrinker.Equals("yes"))
                    {
                        PdfGridRow row2 = grid.Rows.Add();

                        row2.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row2.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row2.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row2.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

                        row2.Cells[0].Value = "Alcohol";
                        if (!string.IsNullOrWhiteSpace(socialClientData.drinkAmount))
                        {
                            row2.Cells[1].Value = socialClientData.drinkAmount;
                        }
                        if (!string.IsNullOrWhiteSpace(socialClientData.drinkLastUse))
                        {
                            row2.Cells[2].Value = socialClientData.drinkLastUse;
                        }
                        if (!string.IsNullOrWhiteSpace(socialClientData.drinkYear))
                        {
                            row2.Cells[3].Value = socialClientData.drinkYear;
                        }
                    }

                }

                // Same pattern for drugs, drawn at x 390 on the same line.
                if (!string.IsNullOrWhiteSpace(socialClientData.isDrugAdict))
                {
                    g2.DrawString("Is Drug Addict:" + socialClientData.isDrugAdict.ToUpper(), simpleTNR, PdfBrushes.Black, new PointF(390, 364));

                    if (socialClientData.isDrugAdict.Equals("yes"))
                    {
                        PdfGridRow row2 = grid.Rows.Add();

                        row2.Cells[0].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row2.Cells[1].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row2.Cells[2].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
                        row2.Cells[3].StringFormat = new PdfStringFormat(PdfTextAlignment.Center);

                        row2.Cells[0].Value = "Drugs";
                        if (!string.IsNullOrWhiteSpace(socialClientData.drugAmount))
                        {
                            row2.Cells[1].Value = socialClientData.drugAmount;
                        }
                        if (!string.IsNullOrWhiteSpace(socialClientData.drugLastUse))
                        {
                            row2.Cells[2].Value = socialClientData.drugLastUse;
                        }
                        if (!string.IsNullOrWhiteSpace(socialClientData.drugYear))
                        {
                            row2.Cells[3].Value = socialClientData.drugYear;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // The exception is reported to Segment with the signed-in email, message, stack
                // trace and class name, then execution continues to return the grid built so far.
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.Email, "Exception",
                    new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email }, { "Exception Message", ex.Message },
                        { "Exception ", ex.StackTrace },{ "Exception Class", "Print_CarePlan" } });
            }
            // The returned grid has at least the title and column-name rows, unless an exception
            // came before they were added.
            return grid;
        }
    }
}
