// Stand-in for the app's backend: the day's work as the pages post and read it. The agency clock
// keeps the device's location fix of each clock in and out; a visit's clock button posts its caption as the
// status ("Clock-In" or "Clock-Out"), which checks in or out of that visit; the visit cards carry the
// client's userType; the client calendar names open shifts "openShift"; a client's last shift with its plans
// of care and call types (copy/create a shift); the client's timesheets and the nurse's signed approval.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        void AddDayRules()
        {
            var agencyClock = rules["EmployeeCheckInWS/addEmployeeCheckIn"];
            rules["EmployeeCheckInWS/addEmployeeCheckIn"] = req =>
            {
                var r = agencyClock(req);
                var c = store.Records("checkins").OfType<JObject>().LastOrDefault(x => Store.Eq(Store.Get(x, "checkInId"), Store.Get(r.Body, "checkInId")));
                if (c == null)
                    return r;
                string side = Store.Eq(Store.Get(c, "checkInStatus"), "CheckOut") ? "out" : "in";
                c[side + "Latitude"] = Store.Get(req, "inlatitude");
                c[side + "Longitude"] = Store.Get(req, "inLongitude");
                r.Body["checkOutTime"] = Store.Get(c, "checkOutTime");
                return r;
            };
            var agencyStatus = rules["EmployeeCheckInWS/getEmployeeCheckInStatus"];
            rules["EmployeeCheckInWS/getEmployeeCheckInStatus"] = req =>
            {
                var r = agencyStatus(req);
                var c = store.Records("checkins").OfType<JObject>().LastOrDefault(x => Store.Eq(Store.Get(x, "checkInId"), Store.Get(r.Body, "checkInId")));
                r.Body["checkOutTime"] = c == null ? "" : Store.Get(c, "checkOutTime");
                return r;
            };
            rules["EmployeeCheckInWS/addEmployeesAppointmentClockIn"] = req =>
            {
                if (!Store.Eq(Store.Get(req, "status"), "Clock-Out"))
                    return CheckIn(req);
                var outReq = (JObject)req.DeepClone();
                outReq["outLatitude"] = Store.Get(req, "inlatitude");
                outReq["outLongitude"] = Store.Get(req, "inLongitude");
                return CheckOut(outReq);
            };
            rules["NotesShiftWS/getClientLastShiftDetailForNotes"] = LastShiftDetail;
            // the day's visit cards open the visit's assessments for a client's visit (userType), not a prospect's
            var assessorShifts = rules["Shift/getAllAssessorShiftForApp"];
            rules["Shift/getAllAssessorShiftForApp"] = req =>
            {
                var r = assessorShifts(req);
                foreach (var row in (r.Body["list"] as JArray ?? new JArray()).OfType<JObject>().Where(x => Store.Get(x, "userType") == ""))
                    row["userType"] = Person("clients", Store.Get(row, "uuid")).Count > 0 ? "Client" : "Prospect";
                return r;
            };
            // the client's calendar names a shift without a caregiver by the employee id "openShift" (what create_shift posts)
            var clientShifts = rules["ShiftForNotes/getShiftForClientByDates"];
            rules["ShiftForNotes/getShiftForClientByDates"] = req =>
            {
                var r = clientShifts(req);
                foreach (var row in (r.Body["list"] as JArray ?? new JArray()).OfType<JObject>().Where(x => Store.Get(x, "EmployeeId") == ""))
                    row["EmployeeId"] = "openShift";
                return r;
            };
            // the client's timesheets: its worked shifts (clocked in and out) in the week, with the nurse's approval
            rules["ShiftForNotes/getCareClientShiftByDateForAssessor"] = req => ListReply("list",
                InRange(Shifts.Where(s => Store.Eq(Store.Get(s, "uuid"), Store.Get(req, "uuid"))), req)
                    .Where(s => LastCheckIn(Store.Get(s, "appointmentId")) is JObject c && Store.Get(c, "checkOutTime") != "")
                    .Select(s =>
                    {
                        var row = ClientView(s);
                        var c = LastCheckIn(Store.Get(s, "appointmentId"));
                        row["CheckInDate"] = Dates.Format(Dates.Parse(Store.Get(c, "checkInTime")).Value);
                        row["CheckOutDate"] = Dates.Format(Dates.Parse(Store.Get(c, "checkOutTime")).Value);
                        row["nurseSignatureUrl"] = Store.Get(s, "nurseSignatureUrl");
                        return row;
                    }));
            rules["AssessorsSignatureWS/addAppointmentsNurseApproval"] = req =>
            {
                var ids = (req["assessorSignatureList"] as JArray ?? new JArray()).OfType<JObject>().Select(a => Store.Get(a, "appointmentId")).ToList();
                var approved = Shifts.Where(s => ids.Any(i => Store.Eq(i, Store.Get(s, "appointmentId")))).ToList();
                if (approved.Count == 0 || Store.Get(req, "url") == "")
                    return Code("104", "Not approved");
                foreach (var s in approved)
                {
                    s["nurseSignatureUrl"] = Store.Get(req, "url");
                    s["nurseApprovalTime"] = Store.Get(req, "approvalTime");
                    s["nurseApprovedBy"] = Store.Get(req, "createdBy");
                }
                return Ok("Approved");
            };
        }

        /// <summary>
        /// The client with its plans of care (payer), the call types of its agency location and its
        /// latest live shift (none: no lastShiftDetails, which the pages read as nothing to copy).
        /// </summary>
        Reply LastShiftDetail(JObject req)
        {
            string uuid = Store.Get(req, "uuid");
            var client = Person("clients", uuid);
            if (uuid == "" || client.Count == 0)
                return ListReply("dataList", new JObject[0]);
            var location = Store.Get(req, "clientLocationId") != "" ? Store.Get(req, "clientLocationId") : Store.Get(client, "clientLocationId");
            var pocs = store.Records("clientPoc").OfType<JObject>().Where(p => Store.Eq(Store.Get(p, "uuid"), uuid)).ToList();
            var calls = store.Records("callTypes").OfType<JObject>().Where(c => Store.Eq(Store.Get(c, "clientLocationId"), location)).ToList();
            var entry = new JObject
            {
                ["uuid"] = uuid,
                ["name"] = Store.Get(client, "Name"),
                ["poc"] = new JArray(pocs.Select(p => new JObject { ["name"] = Store.Get(p, "name"), ["id"] = Store.Get(p, "id") })),
                ["callTypes"] = new JArray(calls.Select(c => new JObject
                {
                    ["name"] = Store.Get(c, "name"), ["id"] = Store.Get(c, "id"), ["billRate"] = Store.Get(c, "billRate"), ["payRate"] = Store.Get(c, "payRate"),
                    ["RateType"] = Store.Get(c, "RateType"), ["mgmtRateId"] = Store.Get(c, "mgmtRateId"), ["mgmtPayrollId"] = Store.Get(c, "mgmtPayrollId"),
                })),
            };
            var last = Shifts.Where(s => Store.Eq(Store.Get(s, "uuid"), uuid) && !Store.Eq(Store.Get(s, "status"), "Cancel")).OrderBy(ShiftStart).LastOrDefault();
            if (last != null)
            {
                var call = calls.FirstOrDefault(c => Store.Eq(Store.Get(c, "id"), Store.Get(last, "callTypeId"))) ?? calls.FirstOrDefault() ?? new JObject();
                var poc = pocs.FirstOrDefault(p => Store.Eq(Store.Get(p, "id"), Store.Get(last, "carePlanId"))) ?? pocs.FirstOrDefault() ?? new JObject();
                var cg = Person("caregivers", Store.Get(last, "caregiverUUID"));
                entry["lastShiftDetails"] = new JArray(new JObject
                {
                    ["callType"] = Store.Get(call, "name"), ["callTypeId"] = Store.Get(call, "id"),
                    ["caregiveruuid"] = Store.Get(last, "caregiverUUID"),
                    ["caregiver"] = cg.Count == 0 ? "" : Store.Get(cg, "lastName") + ", " + Store.Get(cg, "firstName"),
                    ["startDate"] = Dates.Format(ShiftStart(last)), ["startTime"] = ShiftStart(last).ToString("HH:mm", CultureInfo.InvariantCulture),
                    ["endDate"] = Dates.Format(ShiftEnd(last)), ["endTime"] = ShiftEnd(last).ToString("HH:mm", CultureInfo.InvariantCulture),
                    ["ClientLocationId"] = location,
                    ["billRate"] = Store.Get(last, "billRate") != "" ? Store.Get(last, "billRate") : Store.Get(call, "billRate"),
                    ["payRate"] = Store.Get(last, "payRate") != "" ? Store.Get(last, "payRate") : Store.Get(call, "payRate"),
                    ["poc"] = Store.Get(poc, "name"), ["pocId"] = Store.Get(poc, "id"),
                    ["MgmtRatesId"] = Store.Get(call, "mgmtRateId"), ["MgmtPayrollId"] = Store.Get(call, "mgmtPayrollId"),
                });
            }
            return ListReply("dataList", new[] { entry });
        }
    }
}
