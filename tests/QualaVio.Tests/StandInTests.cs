/*
 * Runs pages on the headless platform provided by AppTest, with Show building a page, OnUi running
 * on the UI thread and Until waiting for a condition. It checks that tapping a calendar day opens
 * that day's shifts, that a drawn client signature is uploaded as a PNG to a local blob store, and
 * that the offline store keeps one checked-tab row per appointment and tab. The signature test
 * checks the uploaded PNG itself, reading its header and inflating its image data with the helpers
 * at the end.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Data;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Server;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.Signature;
using QualaVio.Views.Schedulars;
using SignaturePad.Forms;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace QualaVio.Tests
{
    /// <summary>The jobs that rest on the schedule, the signature pad, the blob store and the offline store.</summary>
    public class StandInTests : AppTest
    {
        [Fact]
        public void TappingADayOfAClientsCalendarOpensThatDaysShifts()
        {
            var schedule = Show(() => new Clients_Calendar("Ann Lee", "client-1")).FindByName<SfSchedule>("schedule");
            var start = DateTime.Today.AddHours(9);
            OnUi(() => schedule.DataSource = new ScheduleAppointmentCollection
            {
                new ScheduleAppointment { StartTime = start, EndTime = start.AddHours(2), Subject = "Ann Lee" }
            });

            OnUi(() => schedule.TapDate(start.Date));

            // The day's shift page opens asynchronously, so the test waits for it rather than
            // checking straight away.
            Until(() => HeadlessPlatform.CurrentPage is Client_ShiftDetails, "the day's shifts");
            // The selected date is kept only in this private field, so it is read through
            // reflection, and renaming the field breaks the test.
            var date = typeof(Client_ShiftDetails).GetField("strSelectedDate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.Equal(start.ToString("yyyy-MM-dd"), date.GetValue(HeadlessPlatform.CurrentPage));
        }

        [Fact]
        public async Task SavingAClientSignatureStoresItsPngInTheBlobStore()
        {
            using var server = BackendServer.Start(0, Path.Combine(Data, "server.json"));
            BlobTesting.ConnectionString = server.BlobConnectionString;
            var page = Show(() => new ClientSignature(0));
            var pad = page.FindByName<SignaturePadView>("signPad_1");
            var save = (IButtonController)page.FindByName<Button>("btnSave");

            OnUi(save.SendClicked);
            // Saving a blank pad raises an alert and leaves ClientSign empty.
            Until(() => HeadlessPlatform.TopDialog?.Message == "Please take the client's signature", "the blank pad's alert");
            Assert.Equal("", Settings.ClientSign);

            // The alert is dismissed, a three-point stroke is drawn and save is pressed again, all
            // in one pass on the UI thread.
            OnUi(() => { HeadlessPlatform.TopDialog.Dismiss(); pad.AddStroke(new[] { new Point(10, 10), new Point(120, 60), new Point(200, 20) }); save.SendClicked(); });
            Until(() => Settings.ClientSign.StartsWith(Constants.blobImgURI), "the signature's address");

            // The blob's name is what follows the blobImgURI prefix in the stored address.
            var name = Settings.ClientSign.Substring(Constants.blobImgURI.Length);
            var png = await new HttpClient().GetByteArrayAsync(server.BaseUrl + "/" + BlobStorage.Account + "/" + BlobTesting.ContainerName + "/" + name);
            // The first eight bytes must be the standard PNG signature.
            Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
            // In the IHDR chunk that follows the signature, width and height sit at offsets 16 and
            // 20 as big-endian integers.
            int width = BigEndian(png, 16), height = BigEndian(png, 20);
            Assert.InRange(width, 190, 400);
            Assert.InRange(height, 50, 200);
            var pixels = Inflate(png);
            // Byte 24 is the bit depth and byte 25 the color type, which indexes the channel
            // count; color type 6 at depth 8 gives 4 × 8 / 8 = 4 bytes per pixel.
            int bytesPerPixel = new[] { 1, 0, 3, 1, 2, 0, 4 }[png[25]] * png[24] / 8;
            // Every row is one filter byte plus width × bytesPerPixel, so a 200-pixel-wide RGBA
            // row takes 801 bytes.
            Assert.Equal(height * (1 + width * bytesPerPixel), pixels.Length);
            // At least one dark byte shows that the stroke was drawn.
            Assert.Contains(pixels, b => b < 64);
        }

        [Fact]
        public async Task CheckedTabsAreKeptOneRowPerTabAcrossARestart()
        {
            await new DBConnection().AddCheckedTabs(new CheckedTabs_Table { AppointmentId = "apt-7", TabName = "Recurring_Signature" });
            // Adding the same appointment and tab again with IsTabChecked set must update the row
            // rather than add a second one.
            await new DBConnection().AddCheckedTabs(new CheckedTabs_Table { AppointmentId = "apt-7", TabName = "Recurring_Signature", IsTabChecked = true });
            await new DBConnection().AddCheckedTabs(new CheckedTabs_Table { AppointmentId = "apt-8", TabName = "Recurring_Signature" });

            Assert.True(File.Exists(Path.Combine(Data, "QualaVioApp.db")));
            // Each call opens a new DBConnection, so the rows read back are the ones kept in the
            // database file on disk.
            var kept = Assert.Single(await new DBConnection().GetCheckedTabs("apt-7"));
            Assert.True(kept.IsTabChecked);
            Assert.False(string.IsNullOrEmpty(kept.Id));
        }

        /// <summary>
        /// Reads the four bytes at "at" as a big-endian 32-bit integer.
        /// </summary>
        static int BigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];

        /// <summary>The PNG's IDAT chunks, inflated: one filter byte and a row of pixels per line.</summary>
        static byte[] Inflate(byte[] png)
        {
            var idat = new MemoryStream();
            // Each chunk is a 4-byte length, a 4-byte type, the data and a 4-byte CRC, so the next
            // chunk starts 12 + length further on; the walk begins right after the 8-byte
            // signature.
            for (int at = 8; at < png.Length; at += 12 + BigEndian(png, at))
                if (System.Text.Encoding.ASCII.GetString(png, at + 4, 4) == "IDAT")
                    idat.Write(png, at + 8, BigEndian(png, at));
            idat.Position = 0;
            var pixels = new MemoryStream();
            // The IDAT data is read as one zlib stream, header included, which ZLibStream
            // inflates.
            new ZLibStream(idat, CompressionMode.Decompress).CopyTo(pixels);
            return pixels.ToArray();
        }
    }
}
