// Stand-in for the app's backend: shifts (visits) and their caregivers, shift conflicts (109), clock-in
// state, reminders, and messages between inbox and outbox.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        void AddScheduleRules()
        {
            rules["Shift/getAllAssessorShiftForApp"] = req =>
            {
                var e = EmployeeByEmail(Store.Get(req, "emailId"));
                var uuids = e == null ? new List<string>() : UuidsOf(e).ToList();
                return ListReply("list", InRange(Shifts.Where(s => uuids.Any(u => Store.Eq(Store.Get(s, "loginUUID"), u))), req).Select(AssessorView));
            };
            rules["ShiftForNotes/getShiftForClientByDates"] = req => ListReply("list", InRange(Shifts.Where(s => Store.Eq(Store.Get(s, "uuid"), Store.Get(req, "uuid"))), req).Select(ClientView));
            rules["ShiftForNotes/getCareClientShiftByDateForAssessor"] = rules["ShiftForNotes/getShiftForClientByDates"];
            rules["ShiftForNotes/getShiftForCaregiverByDates"] = req => ListReply("list", InRange(Shifts.Where(s => Store.Eq(Store.Get(s, "caregiverUUID"), Store.Get(req, "uuid"))), req).Select(CaregiverView));
            rules["NotesShiftWS/addClientShiftForNotes"] = AddShift;
            rules["NotesShiftWS/updateShiftForNotes"] = req => ChangeShift(req, Dates.Parse(Store.Get(req, "startDate")), Dates.Parse(Store.Get(req, "endDate")), Store.Get(req, "caregiverUUID"));
            rules["ShiftForNotes/updateCaregiverOfShiftByNotesApp"] = req => ChangeShift(req, null, null, Store.Get(req, "caregiverUUID"));
            rules["Shift/cancelAppointment"] = req => SetShift(req, s => { s["status"] = "Cancel"; s["cancelBy"] = Store.Get(req, "cancelBy"); s["reason"] = Store.Get(req, "reason"); });
            rules["Shift/addAssessorShiftComplete"] = req => SetShift(req, s => { s["status"] = "Complete"; s["assessorShiftComplete"] = true; });
            rules["ShiftForNotes/broadcastOpenShift"] = req =>
            {
                var b = (JObject)req.DeepClone();
                b["Id"] = store.NextId();
                b["createdOn"] = Now();
                store.Records("broadcasts").Add(b);
                return Ok("Shift broadcast");
            };

            rules["PatientCheckIn/checkIn"] = CheckIn;
            rules["EmployeeCheckInWS/addEmployeesAppointmentClockIn"] = CheckIn;
            rules["PatientCheckIn/checkOut"] = CheckOut;
            rules["PatientCheckIn/isCheckedIn"] = req =>
            {
                var c = LastCheckIn(Store.Get(req, "appointmentId"));
                var r = c == null ? Code("104", "Not checked in") : Ok("Checked in");
                if (c != null)
                    foreach (var f in new[] { "checkInId", "checkInTime", "checkOutTime", "checkInStatus", "isCaregiverSign" })
                        r.Body[f] = Store.Get(c, f);
                return r;
            };
            // the agency clock (no appointment): addEmployeeCheckIn toggles in/out, getEmployeeCheckInStatus reads it
            rules["EmployeeCheckInWS/addEmployeeCheckIn"] = req =>
            {
                string uuid = Store.Get(req, "employeeUUID");
                var open = store.Records("checkins").OfType<JObject>().LastOrDefault(c => Store.Eq(Store.Get(c, "employeeUUID"), uuid) && Store.Get(c, "appointmentId") == "" && Store.Get(c, "checkOutTime") == "");
                if (open != null)
                {
                    open["checkOutTime"] = SentTime(req, "checkInTime");
                    open["checkInStatus"] = "CheckOut";
                }
                else
                    store.Records("checkins").Add(open = new JObject { ["checkInId"] = store.NextId(), ["employeeUUID"] = uuid, ["clientLocationId"] = Store.Get(req, "clientLocationId"), ["appointmentId"] = "", ["checkInTime"] = SentTime(req, "checkInTime"), ["checkOutTime"] = "", ["checkInStatus"] = "CheckIn" });
                var r = Ok(Store.Get(open, "checkInStatus"));
                foreach (var f in new[] { "checkInStatus", "checkInTime", "checkInId" })
                    r.Body[f] = open[f];
                return r;
            };
            rules["EmployeeCheckInWS/getEmployeeCheckInStatus"] = req =>
            {
                var c = store.Records("checkins").OfType<JObject>().LastOrDefault(x => Store.Eq(Store.Get(x, "employeeUUID"), Store.Get(req, "employeeUUID")) && Store.Get(x, "appointmentId") == "");
                var r = Ok();
                r.Body["checkInStatus"] = c == null ? "CheckOut" : Store.Get(c, "checkInStatus");
                r.Body["checkInId"] = c == null ? "" : Store.Get(c, "checkInId");
                r.Body["checkInTime"] = c == null ? "" : Store.Get(c, "checkInTime");
                return r;
            };

            rules["Task/getPastReminderByEmployeeUUID"] = req => ListReply("dataList", RemindersOf(Store.Get(req, "loginUUID")).Where(t => ReminderDay(t) <= Today(req)));
            rules["Task/getFutureReminderByEmployeeUUID"] = req =>
            {
                var r = ListReply("dataList", RemindersOf(Store.Get(req, "loginUUID")).Where(t => ReminderDay(t) > Today(req)));
                if (((JArray)r.Body["dataList"]).Count == 0)
                    r.Status = 404;
                return r;
            };
            rules["Task/updateCareClientAndCaregiverReminderStatus"] = req =>
            {
                var t = RemindersOf(Store.Get(req, "loginUUID")).FirstOrDefault(x => Store.Eq(Store.Get(x, "Id"), Store.Get(req, "taskId")));
                if (t == null)
                    return Code("104", "Reminder not found");
                string status = Store.Get(req, "taskStatus");
                t["TaskStatus"] = t["Status"] = status.Length > 0 ? char.ToUpperInvariant(status[0]) + status.Substring(1) : status;
                return Ok("Reminder updated");
            };

            rules["messages/assessorInboxForApp"] = req =>
            {
                var e = EmployeeByEmail(Store.Get(req, "emailId"));
                var box = Store.Eq(Store.Get(req, "boxType"), "Outbox") ? Outbox(e) : Inbox(e);
                return Envelope(ListReply("messageList", box.Reverse()));
            };
            rules["messages/getMessageById"] = req => Envelope(ListReply("dataList", Messages.Where(m => Store.Eq(Store.Get(m, "messageId"), Store.Get(req, "messageId")))));
            rules["messages/messageMarkAsRead"] = req =>
            {
                var m = Messages.FirstOrDefault(x => Store.Eq(Store.Get(x, "messageId"), Store.Get(req, "messageId")));
                if (m == null)
                    return Envelope(Code("104", "Message not found"));
                m["isView"] = "1";
                return Envelope(Ok("Marked as read"));
            };
            rules["messages/deleteMessage"] = req =>
            {
                var ids = (req["messageIdList"] as JArray)?.Select(Store.Str).ToList() ?? new List<string> { Store.Get(req, "messageIdList") };
                var gone = Messages.Where(m => ids.Any(i => Store.Eq(i, Store.Get(m, "messageId")))).ToList();
                foreach (var m in gone)
                    m.Remove();
                return Envelope(gone.Count > 0 ? Ok("Deleted successfully") : Code("104", "Message not found"));
            };
            rules["messages/sendMessageByNotesApp"] = SendMessage;
            rules["messages/sendMessageWithAttachment"] = SendMessage;
        }

        static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        /// <summary>The time the app sent in that field (as yyyy-MM-dd HH:mm:ss), or now when it sent none.</summary>
        static string SentTime(JObject req, string field) =>
            Dates.Parse(Store.Get(req, field))?.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) ?? Now();

        static DateTime Today(JObject req) => (Dates.Parse(Store.Get(req, "currentDate")) ?? DateTime.Today).Date;

        // ---- shifts ----

        IEnumerable<JObject> Shifts => store.Records("shifts").OfType<JObject>();

        IEnumerable<JObject> ShiftsOf(string employeeUuid) => Shifts.Where(s => Store.Eq(Store.Get(s, "loginUUID"), employeeUuid));

        /// <summary>The employee's uuids: its own and its uuid in each of its agencies.</summary>
        IEnumerable<string> UuidsOf(JObject employee) => Agencies(employee).Select(x => UuidIn(employee, x.link)).Append(Store.Get(employee, "uuid")).Distinct();

        static DateTime ShiftDay(JObject s) => (Dates.Parse(Store.Get(s, "fromDate")) ?? DateTime.MinValue).Date;

        static DateTime ShiftStart(JObject s) => ShiftDay(s) + (TimeSpan.TryParse(Store.Get(s, "startTime"), CultureInfo.InvariantCulture, out var t) ? t : TimeSpan.Zero);

        static DateTime ShiftEnd(JObject s) => (Dates.Parse(Store.Get(s, "toDate")) ?? ShiftDay(s)).Date + (TimeSpan.TryParse(Store.Get(s, "endTime"), CultureInfo.InvariantCulture, out var t) ? t : TimeSpan.Zero);

        static bool IsOpen(JObject s) => Store.Get(s, "caregiverUUID") == "" || Store.Eq(Store.Get(s, "caregiverUUID"), "openShift");

        /// <summary>Shifts whose day lies in [fromDate, toDate] of the request (either may be missing).</summary>
        static IEnumerable<JObject> InRange(IEnumerable<JObject> shifts, JObject req)
        {
            var from = Dates.Parse(Store.Get(req, "fromDate"))?.Date ?? DateTime.MinValue;
            var to = Dates.Parse(Store.Get(req, "toDate"))?.Date ?? DateTime.MaxValue;
            return shifts.Where(s => ShiftDay(s) >= from && ShiftDay(s) <= to).OrderBy(ShiftStart);
        }

        /// <summary>True when the caregiver has another live shift overlapping [from, to].</summary>
        bool Busy(string caregiver, DateTime from, DateTime to, string exceptAppointment) =>
            caregiver != "" && !Store.Eq(caregiver, "openShift") && Shifts.Any(s =>
                Store.Eq(Store.Get(s, "caregiverUUID"), caregiver) && !Store.Eq(Store.Get(s, "appointmentId"), exceptAppointment ?? "")
                && !Store.Eq(Store.Get(s, "status"), "Cancel") && ShiftStart(s) < to && from < ShiftEnd(s));

        JObject Person(string collection, string uuid) =>
            store.Records(collection).OfType<JObject>().FirstOrDefault(p => uuid != "" && Store.Eq(Store.Get(p, "uuid"), uuid)) ?? new JObject();

        JObject AgencyAt(string location) =>
            store.Records("agencies").OfType<JObject>().FirstOrDefault(a => Store.Eq(Store.Get(a, "ClientLocationId"), location)) ?? new JObject();

        /// <summary>A shift as the assessor's calendar reads it (HomeStatusListModel).</summary>
        JObject AssessorView(JObject s)
        {
            var v = (JObject)s.DeepClone();
            var client = Person("clients", Store.Get(s, "uuid"));
            var cg = Person("caregivers", Store.Get(s, "caregiverUUID"));
            var nurse = EmployeeByUuid(Store.Get(s, "loginUUID")) ?? new JObject();
            var agency = AgencyAt(Store.Get(client, "clientLocationId"));
            var check = LastCheckIn(Store.Get(s, "appointmentId"));
            v["careClientName"] = Store.Get(client, "Name");
            v["clientName"] = Store.Get(agency, "CompanyName");
            v["clientDOB"] = Store.Get(client, "dob");
            v["clientIdentifier"] = Store.Get(client, "clientIdentifier");
            v["imgUrl"] = Store.Get(client, "imgUrl");
            v["careClientHomePhone"] = Store.Get(client, "homePhone");
            v["careClientMobilePhone"] = Store.Get(client, "mobilePhone");
            v["address"] = string.Join(", ", new[] { "address", "city", "state", "postalCode" }.Select(f => Store.Get(client, f)).Where(x => x != ""));
            v["latitude"] = Store.Get(client, "latitude");
            v["longitude"] = Store.Get(client, "longitude");
            v["clientLocation"] = Store.Get(client, "clientLocationId");
            v["agencyContactNo"] = Store.Get(agency, "contactNo");
            v["caregiverName"] = Store.Get(cg, "Name");
            v["caregiverImageUrl"] = Store.Get(cg, "imageUrl");
            v["isEmployee"] = "true";
            v["employeeUUID"] = Store.Get(nurse, "uuid");
            v["employeeName"] = (Store.Get(nurse, "firstName") + " " + Store.Get(nurse, "lastName")).Trim();
            v["employeeImageUrl"] = Store.Get(nurse, "imgURL");
            v["clockInOutStatus"] = check == null ? "" : Store.Get(check, "checkInStatus");
            v["checkInTime"] = check == null ? "" : Store.Get(check, "checkInTime");
            v["checkOutTime"] = check == null ? "" : Store.Get(check, "checkOutTime");
            v["assessorShiftComplete"] = Store.Get(s, "assessorShiftComplete") == "True" || Store.Get(s, "assessorShiftComplete") == "true";
            return v;
        }

        /// <summary>The Pascal-cased shift rows of the client and caregiver calendars; "other" is the person shown.</summary>
        JObject CalendarRow(JObject s, JObject other)
        {
            var check = LastCheckIn(Store.Get(s, "appointmentId"));
            var client = Person("clients", Store.Get(s, "uuid"));
            return new JObject
            {
                ["Id"] = Store.Get(s, "appointmentId"),
                ["ShiftId"] = Store.Get(s, "shiftId"),
                ["Status"] = Store.Get(s, "status"),
                ["CancelBy"] = Store.Get(s, "cancelBy"),
                ["Reason"] = Store.Get(s, "reason"),
                ["StartAppointmentDate"] = ShiftStart(s).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
                ["EndAppointmentDate"] = ShiftEnd(s).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
                ["FirstName"] = Store.Get(other, "firstName"),
                ["LastName"] = Store.Get(other, "lastName"),
                ["MobileNumber"] = Store.Get(other, "mobilePhone"),
                ["HomePhone"] = Store.Get(other, "homePhone"),
                ["ImgUrl"] = Store.Get(other, "imgUrl") != "" ? Store.Get(other, "imgUrl") : Store.Get(other, "imageUrl"),
                ["EmployeeId"] = Store.Get(s, "caregiverUUID"),
                ["ClientLocationId"] = Store.Get(client, "clientLocationId"),
                ["CarePlanId"] = Store.Get(s, "carePlanId"),
                ["CarePlanName"] = Store.Get(s, "visitType"),
                ["CallTypeId"] = Store.Get(s, "callTypeId"),
                ["ShiftType"] = Store.Get(s, "visitType"),
                ["BillRate"] = Store.Get(s, "billRate"),
                ["PayRate"] = Store.Get(s, "payRate"),
                ["CheckInTime"] = check == null ? "" : Store.Get(check, "checkInTime"),
                ["CheckOutTime"] = check == null ? "" : Store.Get(check, "checkOutTime"),
                ["CareDeliveryAddress"] = Store.Get(client, "address"),
                ["CareDeliveryCity"] = Store.Get(client, "city"),
                ["CareDeliveryState"] = Store.Get(client, "state"),
                ["CareDeliveryZipCode"] = Store.Get(client, "postalCode"),
                ["CareDeliveryCountry"] = Store.Get(client, "country"),
            };
        }

        JObject ClientView(JObject s) => CalendarRow(s, Person("caregivers", Store.Get(s, "caregiverUUID")));

        JObject CaregiverView(JObject s)
        {
            var client = Person("clients", Store.Get(s, "uuid"));
            var row = CalendarRow(s, client);
            row["UUID"] = Store.Get(client, "uuid");
            row["Patient"] = Store.Get(client, "Name");
            row["PatientIdentifier"] = Store.Get(client, "clientIdentifier");
            row["Address"] = Store.Get(client, "address");
            row["City"] = Store.Get(client, "city");
            return row;
        }

        /// <summary>A new shift for a client; 109 when the caregiver has another shift at that time.</summary>
        Reply AddShift(JObject req)
        {
            var from = Dates.Parse(Store.Get(req, "startDate"));
            var to = Dates.Parse(Store.Get(req, "endDate"));
            if (from == null || to == null || Store.Get(req, "uuid") == "")
                return Code("104", "Shift not saved");
            string cg = Store.Get(req, "caregiverUUID");
            if (Busy(cg, from.Value, to.Value, null))
                return Code("109", "Caregiver is not available");
            string id = store.NextId();
            // the shift is the employee's in the agency it is made for (clientLocationId): its uuid there
            var nurse = EmployeeByUuid(Store.Get(req, "loginUUID"));
            var link = Agencies(nurse).FirstOrDefault(x => Store.Eq(Store.Get(x.agency, "ClientLocationId"), Store.Get(req, "clientLocationId"))).link;
            store.Records("shifts").Add(new JObject
            {
                ["appointmentId"] = id, ["shiftId"] = id, ["uuid"] = Store.Get(req, "uuid"),
                ["caregiverUUID"] = Store.Eq(cg, "openShift") ? "" : cg, ["loginUUID"] = link == null ? Store.Get(req, "loginUUID") : UuidIn(nurse, link),
                ["fromDate"] = Dates.Format(from.Value), ["toDate"] = Dates.Format(to.Value),
                ["startTime"] = from.Value.ToString("HH:mm", CultureInfo.InvariantCulture), ["endTime"] = to.Value.ToString("HH:mm", CultureInfo.InvariantCulture),
                ["status"] = "Pending", ["visitType"] = "", ["notes"] = "",
                ["callTypeId"] = Store.Get(req, "callTypeId"), ["billRate"] = Store.Get(req, "billRate"), ["payRate"] = Store.Get(req, "payRate"), ["carePlanId"] = Store.Get(req, "carePlanId"),
            });
            var r = Ok("Shift created");
            r.Body["dataList"] = new JArray();
            return r;
        }

        /// <summary>New times and/or caregiver of a shift ("openShift" leaves it open); 109 on a conflict.</summary>
        Reply ChangeShift(JObject req, DateTime? from, DateTime? to, string caregiver)
        {
            var s = Shifts.FirstOrDefault(x => Store.Eq(Store.Get(x, "appointmentId"), Store.Get(req, "appointmentId")));
            if (s == null)
                return Code("104", "Shift not found");
            var start = from ?? ShiftStart(s);
            var end = to ?? ShiftEnd(s);
            if (Busy(caregiver, start, end, Store.Get(s, "appointmentId")))
                return Code("109", "Caregiver is not available");
            s["fromDate"] = Dates.Format(start);
            s["toDate"] = Dates.Format(end);
            s["startTime"] = start.ToString("HH:mm", CultureInfo.InvariantCulture);
            s["endTime"] = end.ToString("HH:mm", CultureInfo.InvariantCulture);
            if (caregiver != "")
                s["caregiverUUID"] = Store.Eq(caregiver, "openShift") ? "" : caregiver;
            var r = Ok("Shift updated");
            r.Body["list"] = new JArray();
            return r;
        }

        Reply SetShift(JObject req, Action<JObject> change)
        {
            var s = Shifts.FirstOrDefault(x => Store.Eq(Store.Get(x, "appointmentId"), Store.Get(req, "appointmentId")));
            if (s == null)
                return Code("104", "Shift not found");
            change(s);
            return Ok("Shift updated");
        }

        // ---- clock-in ----

        JObject LastCheckIn(string appointmentId) =>
            appointmentId == "" ? null : store.Records("checkins").OfType<JObject>().LastOrDefault(c => Store.Eq(Store.Get(c, "appointmentId"), appointmentId));

        Reply CheckIn(JObject req)
        {
            string appointment = Store.Get(req, "appointmentId");
            var open = LastCheckIn(appointment);
            if (open != null && Store.Get(open, "checkOutTime") == "")
                return Code("104", "Already checked in");
            var shift = Shifts.FirstOrDefault(x => Store.Eq(Store.Get(x, "appointmentId"), appointment));
            var c = new JObject
            {
                ["checkInId"] = store.NextId(),
                ["appointmentId"] = appointment,
                ["employeeUUID"] = Store.Get(req, "employeeUUID") != "" ? Store.Get(req, "employeeUUID") : shift == null ? "" : Store.Get(shift, "loginUUID"),
                ["caregiverUUID"] = Store.Get(req, "patientId"),
                ["clientLocationId"] = Store.Get(req, "clientLocationId"),
                ["checkInTime"] = Store.Get(req, "checkInTime") != "" ? Store.Get(req, "checkInTime") : Now(),
                ["checkOutTime"] = "",
                ["inLatitude"] = Store.Get(req, "inLatitude") != "" ? Store.Get(req, "inLatitude") : Store.Get(req, "inlatitude"),
                ["inLongitude"] = Store.Get(req, "inLongitude") != "" ? Store.Get(req, "inLongitude") : Store.Get(req, "inlongitude"),
                ["checkInStatus"] = "CheckIn",
                ["isCaregiverSign"] = "false",
                ["clockInReason"] = Store.Get(req, "clockInReason"),
            };
            store.Records("checkins").Add(c);
            var r = Ok("Clocked in");
            foreach (var f in new[] { "checkInId", "checkInTime", "checkOutTime", "checkInStatus" })
                r.Body[f] = c[f];
            return r;
        }

        Reply CheckOut(JObject req)
        {
            var c = LastCheckIn(Store.Get(req, "appointmentId"));
            if (c == null || Store.Get(c, "checkOutTime") != "")
                return Code("104", "Not checked in");
            c["checkOutTime"] = Store.Get(req, "checkOutTime") != "" ? Store.Get(req, "checkOutTime") : Now();
            c["outLatitude"] = Store.Get(req, "outLatitude");
            c["outLongitude"] = Store.Get(req, "outLongitude");
            c["clockOutReason"] = Store.Get(req, "clockOutReason");
            c["checkInStatus"] = "CheckOut";
            return Ok("Clocked out");
        }

        // ---- reminders ----

        IEnumerable<JObject> RemindersOf(string employeeUuid) =>
            store.Records("reminders").OfType<JObject>().Where(t => Store.Eq(Store.Get(t, "loginUUID"), employeeUuid));

        static DateTime ReminderDay(JObject t) => (Dates.Parse(Store.Get(t, "RemindDate")) ?? Dates.Parse(Store.Get(t, "CreatedOn")) ?? DateTime.Today).Date;

        static bool IsPending(JObject t) => Store.Eq(Store.Get(t, "Status"), "Pending");

        // ---- messages ----

        IEnumerable<JObject> Messages => store.Records("messages").OfType<JObject>().ToList();

        /// <summary>Messages addressed to one of the employee's identifiers in its agencies.</summary>
        IEnumerable<JObject> Inbox(JObject employee)
        {
            var ids = Agencies(employee).Select(x => Store.Get(x.link, "Identifier")).ToList();
            return Messages.Where(m => ids.Any(i => Store.Eq(i, Store.Get(m, "toIdentifier"))));
        }

        /// <summary>Messages the employee sent, from any of its agencies.</summary>
        IEnumerable<JObject> Outbox(JObject employee)
        {
            var uuids = employee == null ? new List<string>() : UuidsOf(employee).ToList();
            return Messages.Where(m => uuids.Any(u => Store.Eq(Store.Get(m, "sendBy"), u)));
        }

        static bool IsViewed(JObject m) => Store.Get(m, "isView") == "1" || Store.Eq(Store.Get(m, "isView"), "true");

        /// <summary>The message pages read ResponseCode/ResponseMessage.</summary>
        static Reply Envelope(Reply r)
        {
            r.Body["ResponseCode"] = r.Body["responseCode"];
            r.Body["ResponseMessage"] = r.Body["responseMessage"];
            r.Body.Remove("responseCode");
            r.Body.Remove("responseMessage");
            return r;
        }

        Reply SendMessage(JObject req)
        {
            var m = (JObject)req.DeepClone();
            m.Remove("sessionId");
            m["messageId"] = store.NextId();
            var sender = EmployeeByUuid(Store.Get(req, "sendBy"));
            m["senderName"] = sender == null ? "" : (Store.Get(sender, "firstName") + " " + Store.Get(sender, "lastName")).Trim();
            m["assessorUUID"] = Store.Get(req, "sendBy");
            m["patientIdentifier"] = Store.Get(req, "toIdentifier");
            m["messageFrom"] = "Assessor";
            m["userType"] = "Assessor";
            m["createdOn"] = Dates.Format(DateTime.Today);
            m["time"] = DateTime.Now.ToString("HH:mm", CultureInfo.InvariantCulture);
            m["isView"] = "0";
            if (Store.Get(req, "attachment") != "")
                m["messageAttachment"] = new JArray(new JObject { ["url"] = Store.Get(req, "attachment"), ["tag"] = "" });
            // the outbox shows companyName as the recipient: one of the sender's agencies, else the caregiver or client written to
            var agency = Agencies(sender).Select(x => x.agency).FirstOrDefault(a => Store.Eq(Store.Get(a, "Identifier"), Store.Get(req, "toIdentifier")));
            var person = new[] { "caregivers", "clients" }.Select(c => store.Records(c).OfType<JObject>().FirstOrDefault(p =>
                Store.Eq(Store.Get(p, "uuid"), Store.Get(req, "patientId")) || Store.Eq(Store.Get(p, "clientIdentifier"), Store.Get(req, "toIdentifier")))).FirstOrDefault(p => p != null);
            m["companyName"] = agency != null ? Store.Get(agency, "CompanyName") : person != null ? Store.Get(person, "Name") : "";
            store.Records("messages").Add(m);
            var r = Ok("Message sent");
            r.Body["EmployeeUniqueId"] = sender == null ? "" : Store.Get(sender, "EmployeeUniqueId");
            return r;
        }
    }
}
