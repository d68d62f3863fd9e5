// Stand-in for the app's backend: sign-in by mobile number and OTP (the SMS is printed on the console),
// the employee's agencies (the employee has its own uuid in each), profile, the email check (a new email
// stays unverified until the link of its mail, printed on the console, is opened) and the dashboard
// counters of the chosen agency.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        /// <summary>
        /// OTPs pending per mobile number, keyed by digits only and without the country code, so
        /// "555-0100" and "5550100" share one entry; a new SendOtp replaces the earlier code, and
        /// VerifyOtp removes it once matched.
        /// </summary>
        readonly Dictionary<string, string> otps = new Dictionary<string, string>();

        /// <summary>The last OTP sent to a mobile number (digits only compared), or null.</summary>
        public string LastOtp(string mobile)
        {
            // Reads under the store's lock, as VerifyEmail does; a number that was never sent a
            // code, or whose code was already verified, gives null.
            lock (store.Sync)
                return otps.TryGetValue(Digits(mobile), out var code) ? code : null;
        }

        void AddAccountRules()
        {
            // This pair works together: addCgMobileVerification stores and prints a code, and
            // verifyOTPForCg consumes it.
            rules["CgMobileVerification/addCgMobileVerification"] = SendOtp;
            rules["CgMobileVerification/verifyOTPForCg"] = VerifyOtp;
            rules["Employees/updateEmployeeDeviceRegistrationIdByEmail"] = req =>
            {
                var e = EmployeeByEmail(Store.Get(req, "email"));
                if (e == null)
                    return Code("104", "Employee not found");
                // A session counts only when the employee holds a non-empty token, which VerifyOtp
                // sets, and the request carries that same token; an employee who never signed in
                // is refused even if the request's token is empty too.
                if (Store.Get(e, "jwtToken") == "" || Store.Get(req, "jwtToken") != Store.Get(e, "jwtToken"))
                    return Code("104", "Invalid session");
                // The stored id is replaced whatever the request holds, so an empty
                // deviceRegistrationId clears it, whereas VerifyOtp only overwrites it with a
                // non-empty value.
                e["deviceRegistrationId"] = Store.Get(req, "deviceRegistrationId");
                return Ok("Device registration id updated");
            };
            rules["Employees/getAssessorConnectingAgencyList"] = req => AgencyList(EmployeeByEmail(Store.Get(req, "email")), "employeeList");
            // These two endpoints share ContactAgencies and differ only in the email field they
            // read (emailId or email) and the array name they reply under (employeeList or list).
            rules["Employees/getEmployeeConnectAgencyList"] = req => ContactAgencies(EmployeeByEmail(Store.Get(req, "emailId")), "employeeList");
            rules["CaregiverContactInformation/getConnectedAgencyContactNo"] = req => ContactAgencies(EmployeeByEmail(Store.Get(req, "email")), "list");
            rules["Employees/updateAssessorProfileByApp"] = UpdateProfile;
            rules["CaregiverContactInformation/addCgEmailIdFromApp"] = AddEmail;
            rules["CaregiverContactInformation/checkIsCgEmailVerified"] = req =>
            {
                var e = EmployeeByEmail(Store.Get(req, "email"));
                // An unknown email and an unverified one both give the same 104, and oldMobileNo
                // and the agency flag come only on success.
                if (e == null || !EmailVerified(e))
                    return Code("104", "Email not verified");
                var r = Ok("Email verified");
                r.Body["oldMobileNo"] = Store.Get(e, "mobilePhone");
                r.Body["isConnectedWithAnyAgency"] = Agencies(e).Any() ? "yes" : "no";
                return r;
            };
            rules["CaregiverSummaryWS/getAssessorSummary"] = Summary;
            // For each employee, Take(1) keeps only the first link whose agency has the requested
            // clientLocationId, so an employee linked twice to one location is listed once, under
            // the uuid of that first link.
            rules["Employees/getAssessorList"] = req => ListReply("employeeList", Employees
                .SelectMany(e => Agencies(e).Where(x => Store.Eq(Store.Get(x.agency, "ClientLocationId"), Store.Get(req, "clientLocationId"))).Take(1)
                    .Select(x => new JObject { ["FirstName"] = Store.Get(e, "firstName"), ["LastName"] = Store.Get(e, "lastName"), ["UUID"] = UuidIn(e, x.link) })));
        }

        // ---- employees and agencies ----

        static string Digits(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());

        /// <summary>
        /// Evaluated again on every use; entries of the collection that are not JSON objects are
        /// skipped.
        /// </summary>
        IEnumerable<JObject> Employees => store.Records("employees").OfType<JObject>();

        JObject EmployeeByMobile(string mobile, string countryCode)
        {
            string m = Digits(mobile), cc = Digits(countryCode);
            // Only digits are compared, and an empty number matches no one; the country code is
            // ignored when either side has none, so mobile "5550100" with code "1" matches an
            // employee stored with code "" or "+1", but not one stored with "44".
            return m == "" ? null : Employees.FirstOrDefault(e => Digits(Store.Get(e, "mobilePhone")) == m
                && (cc == "" || Digits(Store.Get(e, "countryCode")) == "" || Digits(Store.Get(e, "countryCode")) == cc));
        }

        /// <summary>
        /// A blank or null email gives null; otherwise the first employee whose email matches the
        /// trimmed value under Store.Eq wins.
        /// </summary>
        JObject EmployeeByEmail(string email) =>
            string.IsNullOrWhiteSpace(email) ? null : Employees.FirstOrDefault(e => Store.Eq(Store.Get(e, "email"), email.Trim()));

        /// <summary>The employee whose own uuid, or uuid in one of its agencies, this is.</summary>
        JObject EmployeeByUuid(string uuid) =>
            string.IsNullOrWhiteSpace(uuid) ? null : Employees.FirstOrDefault(e => Store.Eq(Store.Get(e, "uuid"), uuid)
                || (e["agencies"] as JArray ?? new JArray()).OfType<JObject>().Any(l => Store.Eq(Store.Get(l, "UUID"), uuid)));

        /// <summary>The employee's uuid in an agency: the link's UUID, else the employee's own.</summary>
        static string UuidIn(JObject employee, JObject link) => Store.Get(link, "UUID") != "" ? Store.Get(link, "UUID") : Store.Get(employee, "uuid");

        /// <summary>
        /// The first record whose agencyUUID matches; a link to an agency that has no record gives
        /// null here, and Agencies then drops that link.
        /// </summary>
        JObject Agency(string agencyUuid) =>
            store.Records("agencies").OfType<JObject>().FirstOrDefault(a => Store.Eq(Store.Get(a, "agencyUUID"), agencyUuid));

        /// <summary>The employee's links to agencies, each with its agency record.</summary>
        IEnumerable<(JObject link, JObject agency)> Agencies(JObject employee) =>
            employee?["agencies"] is JArray links
                ? links.OfType<JObject>().Select(l => (l, Agency(Store.Get(l, "agencyUUID")))).Where(x => x.Item2 != null)
                : Enumerable.Empty<(JObject, JObject)>();

        /// <summary>The employee's agency where its uuid is <paramref name="uuid"/> (default when none).</summary>
        (JObject link, JObject agency) AgencyAt(JObject employee, string uuid) =>
            Agencies(employee).FirstOrDefault(x => Store.Eq(UuidIn(employee, x.link), uuid));

        // ---- sign-in ----

        Reply SendOtp(JObject req)
        {
            string mobile = Store.Get(req, "mobilePhone"), cc = Store.Get(req, "countryCode");
            var employee = EmployeeByMobile(mobile, cc);
            // An unknown number gets 104, and no code is stored.
            if (employee == null)
                return Code("104", "Mobile number is not registered");
            // Six digits: GetInt32's upper bound is exclusive, so codes run from 100000 to 999999
            // and never start with a zero.
            string code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString(CultureInfo.InvariantCulture);
            otps[Digits(mobile)] = code;
            // The printed number prefers the employee's stored country code over the request's;
            // for example, stored "91" with mobile "98765 43210" prints "+919876543210".
            Console.WriteLine("SMS to +" + Digits(Store.Get(employee, "countryCode") != "" ? Store.Get(employee, "countryCode") : cc) + Digits(mobile) + ": your QualaVio code is " + code);
            return Ok("OTP sent successfully");
        }

        /// <summary>102 on the first login, 113 on a later one, 104 for a wrong code.</summary>
        Reply VerifyOtp(JObject req)
        {
            string mobile = Digits(Store.Get(req, "mobilePhone"));
            var employee = EmployeeByMobile(mobile, "");
            // The country code is not checked here, so the first employee with that number is
            // used, and the code is compared with the trimmed oTP field; an unknown number, a
            // number with no pending code and a wrong code all give 104.
            if (employee == null || !otps.TryGetValue(mobile, out var code) || code != Store.Get(req, "oTP").Trim())
                return Code("104", "Invalid OTP");
            // The code is consumed before the disabled check, so a disabled account needs a fresh
            // code for any further attempt.
            otps.Remove(mobile);
            if (Store.Get(employee, "disabled") == "true")
                return Code("114", "Account disabled");
            // Only a missing lastLogin counts as a first sign-in, and it is written just below, so
            // only the very first verification gets the Ok reply; every later one gets 113.
            bool first = Store.Get(employee, "lastLogin") == "";
            employee["lastLogin"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            // Each sign-in makes a fresh token from 24 random bytes (32 base64 characters), so the
            // earlier session token stops matching in updateEmployeeDeviceRegistrationIdByEmail.
            employee["jwtToken"] = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24));
            // An empty registration id keeps the stored one, whereas deviceType is overwritten
            // even when empty.
            if (Store.Get(req, "deviceRegistrationId") != "")
                employee["deviceRegistrationId"] = Store.Get(req, "deviceRegistrationId");
            employee["deviceType"] = Store.Get(req, "deviceType");
            var r = first ? Ok("OTP verified") : Code("113", "OTP verified");
            foreach (var f in new[] { "uuid", "jwtToken", "firstName", "lastName", "email", "imgURL", "address", "city", "state", "postalCode", "EmployeeUniqueId" })
                r.Body[f] = Store.Get(employee, f);
            r.Body["addressLine"] = Store.Get(employee, "addressLine");
            // emailStatus is "1" whenever an email is on record, verified or not; isMailVerified
            // also needs emailVerified to be yes.
            r.Body["emailStatus"] = Store.Get(employee, "email") != "" ? "1" : "0";
            r.Body["isMailVerified"] = EmailVerified(employee) ? "yes" : "no";
            r.Body["isConnectedWithAnyAgency"] = Agencies(employee).Any() ? "yes" : "no";
            r.Body["profileAccess"] = true;
            return r;
        }

        // ---- agencies and profile ----

        /// <summary>The agencies of the employee; UUID is the employee's uuid in that agency.</summary>
        Reply AgencyList(JObject employee, string array) =>
            ListReply(array, Agencies(employee).Select(x => new JObject
            {
                ["LastName"] = Store.Get(employee, "lastName"),
                ["Name"] = Store.Get(employee, "firstName"),
                ["ClientLocationId"] = Store.Get(x.agency, "ClientLocationId"),
                ["CompanyName"] = Store.Get(x.agency, "CompanyName"),
                ["UUID"] = UuidIn(employee, x.link),
                ["agencyUUID"] = Store.Get(x.agency, "agencyUUID"),
                ["Identifier"] = Store.Get(x.link, "Identifier"),
                ["type"] = Store.Get(x.link, "type"),
                ["AccessType"] = Store.Get(x.link, "AccessType"),
            }));

        /// <summary>The employee's agencies as message/call contacts (Agencylist).</summary>
        Reply ContactAgencies(JObject employee, string array) =>
            ListReply(array, Agencies(employee).Select(x => new JObject
            {
                ["companyName"] = Store.Get(x.agency, "CompanyName"),
                ["imageUrl"] = Store.Get(x.agency, "logoImage"),
                ["clientId"] = Store.Get(x.agency, "agencyUUID"),
                ["employeeUid"] = UuidIn(employee, x.link),
                ["clientIdentifier"] = Store.Get(x.agency, "Identifier"),
                ["employeeIdentifier"] = Store.Get(x.link, "Identifier"),
                ["contactNo"] = Store.Get(x.agency, "contactNo"),
                ["contactList"] = new JArray(new JObject
                {
                    ["name"] = Store.Get(x.agency, "CompanyName"),
                    ["contactNo"] = Store.Get(x.agency, "contactNo"),
                    ["email"] = Store.Get(x.agency, "email"),
                }),
            }));

        Reply UpdateProfile(JObject req)
        {
            // The uuid may be the employee's own or its uuid in any agency; loginUUID is tried
            // only when uuid finds no one.
            var e = EmployeeByUuid(Store.Get(req, "uuid")) ?? EmployeeByUuid(Store.Get(req, "loginUUID"));
            if (e == null)
                return Code("104", "Employee not found");
            // Only non-empty names overwrite, so a blank field keeps the old value.
            foreach (var f in new[] { "firstName", "lastName" })
                if (Store.Get(req, f) != "")
                    e[f] = Store.Get(req, f);
            // SetEmail ignores an empty or unchanged email; a different one is stored unverified,
            // and its link is printed.
            SetEmail(e, Store.Get(req, "email").Trim());
            if (Store.Get(req, "imgUrl") != "")
                e["imgURL"] = Store.Get(req, "imgUrl");
            return Ok("Profile updated");
        }

        /// <summary>Sets the email of the employee with that mobile number; 109 if another one uses it.</summary>
        Reply AddEmail(JObject req)
        {
            // The employee is found by mobile alone, whatever its country code.
            var e = EmployeeByMobile(Store.Get(req, "mobilePhone"), "");
            string email = Store.Get(req, "email").Trim();
            if (e == null || email == "")
                return Code("104", "Data not saved");
            var other = EmployeeByEmail(email);
            // 109 is returned only when a different employee already has this email; re-sending
            // one's own email passes, and SetEmail then leaves the email and its verification as
            // they are.
            if (other != null && other != e)
                return Code("109", "Email already used");
            // Nothing below writes mobilePhone, so oldMobileNo reports the number on record.
            string oldMobile = Store.Get(e, "mobilePhone");
            SetEmail(e, email);
            foreach (var f in new[] { "firstName", "lastName", "address", "addressLine", "city", "postalCode", "country" })
                if (Store.Get(req, f) != "")
                    e[f] = Store.Get(req, f);
            // This endpoint reads img_url and UpdateProfile reads imgUrl; both store the value as
            // imgURL.
            if (Store.Get(req, "img_url") != "")
                e["imgURL"] = Store.Get(req, "img_url");
            var r = Ok("Saved successfully");
            r.Body["oldMobileNo"] = oldMobile;
            r.Body["isConnectedWithAnyAgency"] = Agencies(e).Any() ? "yes" : "no";
            return r;
        }

        // ---- email verification ----

        /// <summary>The server's address (http://127.0.0.1:port), for the links it mails.</summary>
        public string BaseUrl { get; set; }

        /// <summary>
        /// Verified needs a non-empty email and an emailVerified field equal to yes under Store.Eq.
        /// </summary>
        static bool EmailVerified(JObject e) => Store.Get(e, "email") != "" && Store.Eq(Store.Get(e, "emailVerified"), "yes");

        /// <summary>A new email (not the one on record) is unverified; its mail (printed) holds the link that verifies it.</summary>
        void SetEmail(JObject e, string email)
        {
            // An empty email, or the one already on record, changes nothing, so re-saving a
            // verified email keeps it verified and prints no mail.
            if (email == "" || Store.Eq(Store.Get(e, "email"), email))
                return;
            // 16 random bytes give 32 lowercase hex characters; a newer email replaces the token,
            // so the link sent for an earlier one stops matching.
            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            e["email"] = email;
            e["emailVerified"] = "no";
            e["emailToken"] = token;
            // Concatenation turns a null BaseUrl into an empty string, so while it is unset the
            // printed link starts at /verify-email.
            Console.WriteLine("EMAIL to " + email + ": verify at " + BaseUrl + "/verify-email?token=" + token);
        }

        /// <summary>Opening the mail's link (GET /verify-email?token=...): the email it was sent to is verified.</summary>
        public string VerifyEmail(string token)
        {
            lock (store.Sync)
            {
                // A blank token never matches, and the token is removed once used, so each link
                // verifies only once; a second visit returns null.
                var e = string.IsNullOrWhiteSpace(token) ? null : Employees.FirstOrDefault(x => Store.Eq(Store.Get(x, "emailToken"), token));
                if (e == null)
                    return null;
                e["emailVerified"] = "yes";
                e.Remove("emailToken");
                // The change is saved while the lock is still held.
                store.Save();
                return "Your email " + Store.Get(e, "email") + " is verified.";
            }
        }

        // ---- dashboard ----

        /// <summary>The dashboard counters of the employee in one agency (uuid: its uuid there) on a day (date), from that agency's data.</summary>
        Reply Summary(JObject req)
        {
            string uuid = Store.Get(req, "uuid");
            var e = EmployeeByUuid(uuid);
            // AgencyAt picks the agency where the employee's uuid (the link's UUID, else the
            // employee's own) equals the request's uuid; a uuid that belongs to no one, or to no
            // linked agency, gives an empty dataList.
            var chosen = AgencyAt(e, uuid);
            if (chosen.agency == null)
                return ListReply("dataList", new JObject[0]);
            // A date that Dates.Parse cannot read falls back to today, and only the date part is
            // compared from here on.
            var day = (Dates.Parse(Store.Get(req, "date")) ?? DateTime.Today).Date;
            string location = Store.Get(chosen.agency, "ClientLocationId");
            // Counts a collection's records at the chosen agency's location, leaving out those
            // whose status is Inactive.
            int InAgency(string collection) => store.Records(collection).OfType<JObject>()
                .Count(r => Store.Eq(Store.Get(r, "clientLocationId"), location) && !Store.Eq(Store.Get(r, "status"), "Inactive"));
            // Cancelled shifts are left out of every shift counter below.
            var shifts = ShiftsOf(uuid).Where(s => !Store.Eq(Store.Get(s, "status"), "Cancel")).ToList();
            // Upcoming means on or after the day and not Complete; open shifts are the part of
            // these that IsOpen accepts.
            var coming = shifts.Where(s => ShiftDay(s) >= day && !Store.Eq(Store.Get(s, "status"), "Complete")).ToList();
            // Sums the lengths of that day's shifts; for example, 09:00 to 13:00 plus 14:00 to
            // 17:30 gives 7.5.
            double scheduled = shifts.Where(s => ShiftDay(s) == day).Sum(s => (ShiftEnd(s) - ShiftStart(s)).TotalHours);
            // Takes this uuid's check-ins that started on the day; one with no check-out runs
            // until now, and a negative span counts as 0, so in at 08:00 and out at 12:15 gives
            // 4.25.
            double actual = store.Records("checkins").OfType<JObject>()
                .Where(c => Store.Eq(Store.Get(c, "employeeUUID"), uuid) && Dates.Parse(Store.Get(c, "checkInTime"))?.Date == day)
                .Sum(c => Math.Max(0, ((Dates.Parse(Store.Get(c, "checkOutTime")) ?? DateTime.Now) - Dates.Parse(Store.Get(c, "checkInTime")).Value).TotalHours));
            // All counters are strings, and hours keep at most two decimals in the invariant
            // culture, so 7.5 prints "7.5" and 4.0 prints "4"; unread messages are the inbox items
            // addressed to this link's Identifier that are not viewed, and new reminders are
            // pending ones created on or before the day, where an unreadable CreatedOn counts as
            // the day itself.
            var counters = new JObject
            {
                ["openShiftCount"] = coming.Count(IsOpen).ToString(),
                ["upcomingShiftCount"] = coming.Count.ToString(),
                ["unreadMessageCount"] = Inbox(e).Count(m => Store.Eq(Store.Get(m, "toIdentifier"), Store.Get(chosen.link, "Identifier")) && !IsViewed(m)).ToString(),
                ["newRemindersCount"] = RemindersOf(uuid).Count(t => IsPending(t) && (Dates.Parse(Store.Get(t, "CreatedOn")) ?? day).Date <= day).ToString(),
                ["scheduleHour"] = scheduled.ToString("0.##", CultureInfo.InvariantCulture),
                ["actualHour"] = actual.ToString("0.##", CultureInfo.InvariantCulture),
                ["activeCaregiverCount"] = InAgency("caregivers").ToString(),
                ["activeClientCount"] = InAgency("clients").ToString(),
                ["activeProspect"] = InAgency("prospects").ToString(),
            };
            // A single object under dataList, the same array name the empty reply uses.
            return ListReply("dataList", new[] { counters });
        }
    }
}
