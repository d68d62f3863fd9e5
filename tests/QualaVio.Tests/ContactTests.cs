/*
 * Tests that run the contacts screens of the logged-in app through text commands on a Phone, one
 * data folder per test. AtContacts logs in on the folder made in the field initializer and opens
 * the Contacts tab. Most tests then drive the screens with Run, check the visible text with Expect
 * or Screen, and read stored records through phone.Server. Some tests reach past the commands onto
 * the UI thread through the headless platform, to raise list and button events in an order the
 * commands cannot produce. AddPeople writes records straight into the server store, so they show
 * only after the list loads again. Dispose closes the phone first and then removes the folder.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using QualaVio.Device;
using Xunit;

namespace QualaVio.Tests
{
    /// <summary>
    /// The contacts jobs on the device: clients found by part of a name and their card,
    /// the caregiver directory's call, interactions logged and reviewed, prospects added and tracked.
    /// </summary>
    public class ContactTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test gets its own
        /// folder here and never shares its records.
        /// </summary>
        readonly string data = DeviceTest.NewData();
        /// <summary>
        /// Set by AtContacts and kept in a field so Dispose can close it. It stays null if a test
        /// fails before logging in, which is why Dispose uses ?. on it.
        /// </summary>
        Phone phone;

        /// <summary>
        /// Returns the phone so a test can chain Run straight onto it. The Expect makes sure the
        /// client list page is showing before any command is sent.
        /// </summary>
        Phone AtContacts()
        {
            phone = DeviceTest.LoggedIn(data);
            phone.Run("tap Contacts");
            phone.Expect("== Clients (Clients_Home) ==");
            return phone;
        }

        /// <summary>Adds people to the first agency's list of that collection (clients, prospects).</summary>
        void AddPeople(string collection, int count)
        {
            // Counts from 1, so the names run P01 to P12 for 12 people: the "00" format pads each
            // number to two digits, and the last one shows in the list as "Young, P12".
            for (int i = 1; i <= count; i++)
                phone.Server.Records(collection).Add(new JObject { ["uuid"] = collection + "-page-" + i, ["firstName"] = "P" + i.ToString("00"),
                    ["lastName"] = "Young", ["clientLocationId"] = "1001", ["agencyUUID"] = "a1000000-0000-4000-8000-000000000001" });
        }

        /// <summary>The user scrolls the list to its last row, which the list reports as appearing twice (as a list
        /// does when it lays out again), before the next page has come back.</summary>
        void ScrollToEnd(string list)
        {
            // Touching Forms views has to happen on the UI thread, so the scroll and both
            // appearing events go out in one callback, before any page fetch they start can come
            // back.
            Xamarin.Forms.Platform.Android.UiThread.Invoke(() =>
            {
                // Searches every page the headless platform is showing and takes the first one
                // that has a ListView with that name.
                var lv = Xamarin.Forms.Platform.Android.HeadlessPlatform.ShownPages.Select(p => p.FindByName(list) as Xamarin.Forms.ListView).First(l => l != null);
                // Takes the last row through IList, because ItemsSource is typed only as
                // IEnumerable.
                var last = ((System.Collections.IList)lv.ItemsSource)[((System.Collections.IList)lv.ItemsSource).Count - 1];
                lv.SendScrolled(new Xamarin.Forms.ScrolledEventArgs(0, 500));
                lv.SendCellAppearing(new Xamarin.Forms.TextCell { BindingContext = last });
                lv.SendCellAppearing(new Xamarin.Forms.TextCell { BindingContext = last });
            });
            // Gives the load started by the appearing events one second to come back before the
            // test checks the row count.
            phone.Run("wait 1");
        }

        public void Dispose()
        {
            phone?.Dispose();
            try { Directory.Delete(data, true); } catch (IOException) { }
        }

        [Fact]
        public void SearchingPartOfANameFindsTheClientAndOpensTheCard()
        {
            // A two-letter fragment from inside a name finds just one client, so the search
            // matches any part of a name and not only its start.
            AtContacts().Run("type searchBox ar", "tap Search");
            phone.Expect("[List clientList1] 1 item: Diaz, Carla");

            // The upper-case "LEE" still finds the client, so the search ignores case. The item
            // command then opens the client's card.
            phone.Run("type searchBox LEE", "tap Search", "item clientList1 Ann");
            phone.Expect("[Label lblClient] Lee, Ann");

            // Each tap opens one more section of the card, so the address, other contacts and plan
            // of care can all be checked on the single page that follows.
            phone.Run("tap Client's Info", "tap Contact Information", "tap Other Contacts", "tap Plan of Care");
            phone.Expect("== Lee, Ann (ClientsInfo_Show) ==");
            phone.Expect("21 Elm Street, Springfield, IL, USA");
            phone.Expect("[Label] Lee Tom");
            phone.Expect("DAILY PERSONAL CARE");
        }

        [Fact]
        public void CallingACaregiverOpensTheDialer()
        {
            AtContacts().Run("tab Caregivers", "type searchBox2 lop", "tap Search");
            phone.Expect("[List caregiversList] 1 item: Lopez, Maria");

            phone.Run("item caregiversList Maria", "tap Call Caregiver");
            // The line begins with OPEN and not DIAL, so the call goes through Browser.OpenAsync
            // with a tel: URI rather than through PhoneDialer.Open.
            Assert.Contains("OPEN tel:5553100001", phone.Screen());
        }

        [Fact]
        public void ALoggedClientInteractionIsInTheRecords()
        {
            AtContacts().Run("type searchBox diaz", "tap Search", "item clientList1 Carla", "tap Interactions");
            // A client with no logged interactions shows this alert before anything has been
            // added.
            phone.Expect("ALERT Message: You don't have any interactions.");

            phone.Run("answer Ok", "tap Add New", "tap Save");
            // Saving with no interaction type chosen is refused. Nothing is stored on this path.
            phone.Expect("ALERT Alert: Please select interaction type.");

            // The interaction type is picked by tapping its button, and the category comes from a
            // picker.
            phone.Run("answer Ok", "tap Visit", "pick pickerCategory Complaint", "type lblNotes Asked for an earlier visit", "tap Save");
            phone.Expect("ALERT Message: Data added successfully.");

            phone.Run("answer Ok");
            phone.Expect("== Client Interaction (Client_Interactions) ==");
            // The saved interaction lists both the logged-in user and the client, along with its
            // category and notes.
            phone.Expect("[Label] Nora Bennett");
            phone.Expect("[Label] Carla Diaz");
            phone.Expect("[Label] Complaint");
            phone.Expect("[Label] Asked for an earlier visit");
        }

        [Fact]
        public void ALoggedCaregiverInteractionIsInTheRecords()
        {
            AtContacts().Run("tab Caregivers", "item caregiversList Maria", "tap View Previous Interactions",
                             "tap Add New", "tap Phone Call", "type lblNotes Swapped Tuesday shift", "tap Save");
            phone.Expect("ALERT Message: Data added successfully.");

            phone.Run("answer Ok");
            phone.Expect("== Caregiver Interaction (Caregiver_Interactions) ==");
            phone.Expect("[Label] Maria Lopez");
            phone.Expect("[Label] Swapped Tuesday shift");
        }

        [Fact]
        public void AnAddedProspectIsListedAndCounted()
        {
            AtContacts().Run("tab Prospects", "tap floater_add_icon", "tap btn_next");
            // After the first step, the first-name entry is empty and has the focus.
            phone.Expect("[Entry entry_first_name] \"\" (focused)");

            // each step checks its fields: the address step stops on an empty address
            phone.Run("type entry_first_name Rosa", "type entry_last_name Martinez", "tap MenuItem1", "back");
            phone.Expect("[Entry entry_last_name] \"Martinez\"");  // the notifications looked at in between keep what was typed
            // The second next tap moves past a step that needs no input, to reach the address
            // step.
            phone.Run("type entry_dob 03-15-1948", "type entry_home_phone 5558000001", "tap btn_next", "tap btn_next");
            phone.Expect("[Entry entry_address_line1] \"\" (focused)");
            phone.Run("type entry_address_line1 44 Maple Avenue", "type entry_city Springfield", "type entry_state IL",
                      "type entry_zip_code 62704");
            // A button for the county appears once the address fields are filled in. Tapping it
            // chooses that county.
            phone.Expect("[Button] Sangamon");

            phone.Run("tap Sangamon", "tap btn_next", "tap btn_next");
            // On the last step, the next button's text changes to SAVE.
            phone.Expect("[Button btn_next] SAVE");
            phone.Run("tap SAVE");
            phone.Expect("ALERT Message: Prospect is added successfully");

            phone.Run("answer Ok");
            // The count on the home page is 3: the seeded prospects plus the one just added.
            // Screen joins each widget's line with "\n".
            Assert.Contains("[Label] 3\n[Label] Active Prospects", phone.Screen());

            phone.Run("tap Contacts", "tab Prospects", "type searchBox mart", "tap Search");
            phone.Expect("[List prospectsList1] 1 item: Martinez, Rosa");
        }

        [Fact]
        public void AProspectGetsAnInteractionAndAPhotoDocument()
        {
            // A prospect interaction needs a stage as well as a type. Saving with only Phone Call
            // picked is refused.
            AtContacts().Run("tab Prospects", "item prospectsList1 Hill", "tap Add New", "tap Phone Call", "tap Save");
            phone.Expect("ALERT Alert: Please select stage.");

            phone.Run("answer Ok", "tap Qualification", "type lblNotes Family wants weekday visits", "tap Save");
            phone.Expect("ALERT Message: Data added successfully.");

            phone.Run("answer Ok");
            phone.Expect("== Prospect Interaction (Prospect_Interactions) ==");
            phone.Expect("[Label] Qualification");
            phone.Expect("[Label] Family wants weekday visits");
            // The call date is shown in the "MMM dd,yyyy" format, without a space after the day.
            phone.Expect("[Label] Call Date\n[Label] " + DateTime.Today.ToString("MMM dd,yyyy"));

            // The image file goes inside the test's data folder, so Dispose deletes it with the
            // rest.
            var photo = Path.Combine(data, "card.jpg");
            File.WriteAllBytes(photo, Convert.FromBase64String(
                "/9j/4AAQSkZJRgABAQEASABIAAD/2wBDAP//////////////////////////////////////////////////////////////////////////////////////wgALCAABAAEBAREA/8QAFBABAAAAAAAAAAAAAAAAAAAAAP/aAAgBAQABPxA="));
            // Answering the action sheet with Take Photo leads to the camera, and the photo
            // command gives it this file.
            phone.Run("tap Upload Image", "answer Take Photo", "photo " + photo, "type doc_name Insurance card", "tap SAVE");
            phone.Expect("ALERT Message: Your document is uploaded successfully.");
            phone.Run("answer Ok");
        }

        [Fact]
        public void ScrollingToTheEndOfTheClientsLoadsTheNextPageOnce()
        {
            AtContacts();
            // The records are added after the list has already loaded, so they stay hidden until
            // the list is fetched again.
            AddPeople("clients", 12);
            // clearing the search box loads the list again from its first page
            phone.Run("type searchBox x", "type searchBox \"\"");
            // The first page holds 10 rows, even though there are 15 clients in all.
            phone.Expect("[List clientList1] 10 items");

            ScrollToEnd("clientList1");
            // A single second page brings the list to 15: 10 rows plus the last 5, the seeded
            // clients and the 12 added ones. The two appearing events for the last row must not
            // fetch that page twice, which would add its rows again.
            phone.Expect("[List clientList1] 15 items");
            // P12 is the last person added, and only the second page contains it.
            phone.Expect("Young, P12");
        }

        [Fact]
        public void ScrollingToTheEndOfTheProspectsLoadsTheNextPageOnce()
        {
            AtContacts();
            AddPeople("prospects", 12);
            phone.Run("tab Prospects");
            phone.Expect("[List prospectsList1] 10 items");

            ScrollToEnd("prospectsList1");
            // There are 14 prospects in all: the 12 added plus the seeded ones. After the first
            // page of 10, one more page brings the last 4.
            phone.Expect("[List prospectsList1] 14 items");
            phone.Expect("Young, P12");
        }

        [Fact]
        public void SaveTappedTwiceLogsTheProspectInteractionOnce()
        {
            AtContacts().Run("tab Prospects", "item prospectsList1 Hill", "tap Add New", "tap Phone Call", "tap Qualification",
                             "type lblNotes Called back twice");
            // the second tap comes before the first save has been answered
            Xamarin.Forms.Platform.Android.UiThread.Invoke(() =>
            {
                // Finds the Save button on the current page by its name and raises its Clicked
                // event twice in one UI-thread callback, so the second click arrives before the
                // first save has finished.
                var save = (Xamarin.Forms.Button)Xamarin.Forms.Platform.Android.HeadlessPlatform.CurrentPage.FindByName("Save");
                save.SendClicked();
                save.SendClicked();
            });
            phone.Run("wait 1");
            phone.Expect("ALERT Message: Data added successfully.");
            phone.Run("answer Ok");
            phone.Expect("== Prospect Interaction (Prospect_Interactions) ==");
            // Counts the records with these notes in every collection of the store. Exactly one
            // must exist, so the second click stored nothing.
            Assert.Equal(1, phone.Server.Store.CollectionNames.Sum(c => phone.Server.Records(c).OfType<JObject>().Count(r => (string)r["notes"] == "Called back twice")));
        }
    }
}
