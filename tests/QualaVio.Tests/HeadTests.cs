using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using QualaVio.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace QualaVio.Tests
{
    /// <summary>
    /// The Android head's own jobs on the device: the camera and gallery,
    /// the file store, the share sheet, the location fix, the store page and the version.
    /// </summary>
    public class HeadTests
    {
        // a 16x16 JPEG
        const string Jpeg =
            "/9j/4AAQSkZJRgABAQEAAQABAAD/2wBDAAMCAgICAgMCAgIDAwMDBAYEBAQEBAgGBgUGCQgKCgkICQkKDA8MCgsOCwkJDRENDg8QEBEQCgwSExIQEw8QEBD/" +
            "2wBDAQMDAwQDBAgEBAgQCwkLEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBD/wAARCAAQABADASIAAhEBAxEB/8QA" +
            "FgABAQEAAAAAAAAAAAAAAAAABwQF/8QAJBAAAQQBBAICAwAAAAAAAAAAAQIDBAYFBwgSExEiABQJMTL/xAAVAQEBAAAAAAAAAAAAAAAAAAAABv/EACMRAAEC" +
            "BQMFAAAAAAAAAAAAAAECEQMEBQYhABIxFRZhgeH/2gAMAwEAAhEDEQA/ABSm0mobc8HmExLUlRzzEWPkJWW+ulrsaUVAseUgslSlH9LKuPryIKuWPZdskzXm" +
            "m3fX5m2nF4GlVxx/HOpx4ks51+MiU/Iaad7UcUo4tILoS4kqcWkezS0hO/HvuRp0rO6hWnWO1UisZVuFi4GFeyEpmGepa5S5SWVPuciFKRFLgSrwetnyPIB+" +
            "Vb4N9mKhQMzo5po9XLdDs9d6ZVix2VEhiL9kuNPxw2gEKcDQ/rs8AuA8VAe0vdl7VOYn+27flGAUgmITjbhSmCg3BYlyeWDkMolvw4KOp1KM6iCNvngZHwet" +
            "f//Z";

        static void InData(string data, Action<string> test)
        {
            try { test(data); }
            finally { try { Directory.Delete(data, true); } catch (IOException) { } }
        }

        /// <summary>A photo taken with the camera, then one picked from the gallery, reach the Feedback form and the blob store.</summary>
        [Fact]
        public void PhotoForFeedbackReachesTheFormAndTheBlobStore() => InData(DeviceTest.NewData(), data =>
        {
            var photo = Path.Combine(data, "photo.jpg");
            File.WriteAllBytes(photo, Convert.FromBase64String(Jpeg));
            using (var phone = DeviceTest.LoggedIn(data))
            {
                phone.Run("menu Feedback", "tap Attach Images", "answer Take Photo");
                phone.Expect("START android.media.action.IMAGE_CAPTURE");
                phone.Run("photo " + photo, "tap Attach Images", "answer Choose Existing");
                phone.Expect("START android.intent.action.GET_CONTENT - image/*");
                phone.Run("photo " + photo, "wait 1");

                var images = Regex.Matches(phone.Screen(), @"\[Image\] https://media-storage\.example/media/(\S+)")
                    .Select(m => m.Groups[1].Value).ToList();
                Assert.Equal(2, images.Count);
                foreach (var name in images)
                {
                    var blob = phone.Server.Blobs.Get(phone.Server.Blobs.Names.Single(n => n.EndsWith("/" + name)));
                    Assert.True(blob.Length > 2 && blob[0] == 0xFF && blob[1] == 0xD8, "a JPEG in the blob store");
                }
            }
        });

        /// <summary>A report the head saves is read back by its file store and uploaded to the blob store under a .pdf name.</summary>
        [Fact]
        public void SavedReportIsUploadedToTheBlobStore() => InData(DeviceTest.NewData(), data =>
        {
            using (var phone = DeviceTest.Start(data))
            {
                var pdf = System.Text.Encoding.ASCII.GetBytes("%PDF-1.4 report");
                new QualaVio.Droid.Dependency.SaveAndroid().Save("Client_Right.pdf", "application/pdf", new MemoryStream(pdf)).GetAwaiter().GetResult();
                phone.Expect("SAVED " + data);
                var name = new QualaVio.Droid.Dependency.FileStore().Get_PDFFileStream("Client_Right.pdf").GetAwaiter().GetResult();
                Assert.EndsWith(".pdf", name);
                Assert.Equal(pdf, phone.Server.Blobs.Get(phone.Server.Blobs.Names.Single(n => n.EndsWith("/" + name))));
            }
        });

        /// <summary>The head's share sheet: ACTION_SEND with the file's type, the message and link as text, the subject.</summary>
        [Fact]
        public void ShareSheetShowsTheFileTypeAndText() => InData(DeviceTest.NewData(), data =>
        {
            using (var phone = DeviceTest.Start(data))
            {
                phone.Screen();
                UiThread.Invoke(() => DependencyService.Get<IShare>().Show("Care plan", "See the plan", "https://x.example/p", Path.Combine(data, "plan.pdf")));
                phone.Expect("START android.intent.action.SEND - application/pdf {android.intent.extra.TEXT=See the plan\\nhttps://x.example/p, android.intent.extra.SUBJECT=Care plan, chooser=Care plan}");
            }
        });

        /// <summary>A file that exists goes with the share, as a content URI of the app's file provider.</summary>
        [Fact]
        public void ShareSheetCarriesTheFile() => InData(DeviceTest.NewData(), data =>
        {
            var plan = Path.Combine(data, "plan.pdf");
            File.WriteAllText(plan, "%PDF-1.4 plan");
            using (var phone = DeviceTest.Start(data))
            {
                phone.Screen();
                UiThread.Invoke(() => DependencyService.Get<IShare>().Show("Care plan", "See the plan", "https://x.example/p", plan));
                phone.Expect("android.intent.extra.STREAM=content://ai.qualavio.app.fileprovider/root" + plan + ", chooser=Care plan}");
            }
        });

        /// <summary>On the clock-in page the device's location fix reaches the settings the page sends.</summary>
        [Fact]
        public void LocationFixReachesTheClockInPage() => InData(DeviceTest.NewData(), data =>
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                phone.Run("tap Clock-In/Out");
                phone.Expect("(ClockInOut) ==");
                Assert.True(Android.Gms.Location.LocationServices.Updating);
                phone.Run("location 40.7128 -74.006");
                Assert.Equal("40.7128", QualaVio.Utils.Settings.Latitute);
                Assert.Equal("-74.006", QualaVio.Utils.Settings.Longitute);
            }
        });

        /// <summary>With the device's location off, the system dialog asks to turn it on (a toast and again on
        /// No thanks) until OK turns it on.</summary>
        [Fact]
        public void LocationOffIsAskedForUntilTurnedOn() => InData(DeviceTest.NewData(), data =>
        {
            File.WriteAllText(Path.Combine(data, "device.json"), "{\"location\": \"off\"}");
            using (var phone = DeviceTest.Start(data))
            {
                phone.Expect("ALERT For a better experience, turn on device location");
                phone.Run("answer No thanks");
                phone.Expect("TOAST Please turn on your device location.");
                Assert.NotNull(HeadlessPlatform.TopDialog);
                phone.Run("answer OK", "wait 3");
                Assert.Null(HeadlessPlatform.TopDialog);
                Assert.Contains("\"on\"", File.ReadAllText(Path.Combine(data, "device.json")));
                phone.Expect("== (Mobile_Login) ==");
            }
        });

        /// <summary>Give Ratings in the menu opens the app's store page.</summary>
        [Fact]
        public void GiveRatingsOpensTheStorePage() => InData(DeviceTest.NewData(), data =>
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                phone.Run("menu Give Ratings");
                phone.Expect("START android.intent.action.VIEW https://play.google.com/store/apps/details?id=ai.qualavio.app");
            }
        });

        /// <summary>The version the head reads (profileHome asks it) is the manifest's versionName.</summary>
        [Fact]
        public void VersionIsTheManifests() => InData(DeviceTest.NewData(), data =>
        {
            using (var phone = DeviceTest.LoggedIn(data))
                Assert.Equal("1.0", UiThread.Invoke(() => DependencyService.Get<IAppVersionAndroid>().GetVersion()));
        });
    }
}
