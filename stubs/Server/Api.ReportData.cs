// Stand-in for the app's backend: the data of the reports the reports pages draw beyond the admission
// packet's notices (agreements, care plan, disaster plan, waivers, supervisory visit, ...), read from the
// client, its agency, its shifts and signatures, and the answers the assessment pages saved.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        static readonly string[] WeekDays = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };

        void AddReportDataRules()
        {
            // the agency's address block (the diagnosis list, the care plan, the confirmation and financial forms)
            rules["NotesReportsWS/getAgencyAddress"] = req => ListReply("list", ClientByUuid(Store.Get(req, "careclientUUID"))
                .Select(c => AgencyAddress(Agency(Store.Get(c, "agencyUUID")))));

            // the reports that draw the client, the agency and the signatures, and the record a consents page saved
            rules["NotesReportsWS/getDisasterPlanForReport"] = req => ReportList(req, (c, r) => Disaster(c, r));
            rules["NotesReportsWS/getClientsResponsibilities"] = req => ReportList(req, (c, r) => { });
            rules["NotesReportsWS/getRequiredSupervisionOfServices"] = req => ReportList(req, (c, r) => { });
            rules["NotesReportsWS/getClientsChoiceToRebroker"] = req => ReportList(req, (c, r) =>
            {
                // no page asks these: the agency the client comes from and why (seed client "previousAgency", "rebrokerReason")
                r["rebrokering"] = Store.Get(c, "previousAgency") != "" ? "Yes, from " + Store.Get(c, "previousAgency") : "No";
                r["reasonOne"] = Store.Get(c, "rebrokerReason");
            });
            rules["NotesReportsWS/getConsentSupportServicesPlan"] = req => ReportList(req, (c, r) =>
            {
                // the policies the Policies page checked, and the HIV screening answer of the Goals page
                var policies = LastSaved("ConsentsWS", "addPoliciesInformation", c);
                r["policy"] = string.Join(", ", (policies?["policieList"] as JArray ?? new JArray()).OfType<JObject>().Select(p => Store.Get(p, "policiesName")));
                r["ConsentToHIV"] = Store.Get(LastSaved("ConsentsWS", "addGoalsInformation", c), "doesClientGivingHomecareResultOfHIVScreening");
            });
            rules["NotesReportsWS/getServiceWaiversData"] = req => ReportList(req, (c, r) =>
            {
                // the hoyer lift waiver the mobility ADL page checked; the funds, vehicle and mileage waivers the Transportation tab answered (its mileage rule ticked: accepts)
                var adl = LastSaved("CareClientMobilityWS", "addCareClientMobilityADLInformation", c);
                var transport = Transport(c);
                string Accepts(bool yes) => yes ? "accepts" : "declines";
                r["fundsWaiver"] = Accepts(YesNo(Store.Get(transport, "doesClientAllowAideAccessToFunds")) == "Yes");
                r["vehiclwWaiver"] = Accepts(YesNo(Store.Get(transport, "doesClientAllowAideAccessToClientVehicle")) == "Yes");
                r["mileageWaiver"] = Accepts((transport?["privatePayTransportationRulesList"] as JArray)?.Count > 0);
                r["hoyerLiftWaiver"] = Accepts((adl?["hoyerLiftWaiverList"] as JArray)?.Count > 0);
            });
            rules["NotesReportsWS/getVitalsWaiverConsentPlanForReport"] = req => ReportList(req, (c, r) =>
            {
                // this report prints a checked "no corresponding diagnosis" as the page words it
                r["vitalSignData"] = new JArray(VitalSigns(c, null));
                r["photoList"] = new JArray();
            });
            rules["NotesReportsWS/getPlaceOnClientRefrigerator"] = req => ReportList(req, (c, r) =>
            {
                Schedule(c, r);
                var agency = Agency(Store.Get(c, "agencyUUID"));
                r["agencyContactNo"] = Store.Get(agency, "contactNo");
                r["appDate"] = Dates.Format(DateTime.Today);
                r["scheduleNotes"] = string.Join(", ", ServicesOf(c));
                r["EmergencyContact"] = new JArray(Contacts(c).Where(o => Store.Eq(Store.Get(o, "Emergency"), "yes"))
                    .Select(o => new JObject { ["FirstName"] = Store.Get(o, "FirstName"), ["LastName"] = Store.Get(o, "LastName"), ["MobileNo"] = Store.Get(o, "MobilePhone") }));
                r["PhysicianDetail"] = new JArray(Contacts(c).Where(o => Store.Eq(Store.Get(o, "Physician"), "yes"))
                    .Select(o => new JObject { ["FirstName"] = Store.Get(o, "FirstName"), ["LastName"] = Store.Get(o, "LastName"), ["PhoneNo"] = Store.Get(o, "MobilePhone") }));
                var disaster = LastSaved("ConsentsWS", "addDisasterInformation", c);
                r["hospitalList"] = new JArray(new[] { Store.Get(disaster, "hospitalPreference") }.Where(h => h != "")
                    .Select(h => new JObject { ["HospitalName"] = h, ["Phone"] = "" }));
                r["CaseManager"] = new JArray();
                r["Pharmacy"] = new JArray();
            });
            rules["NotesReportsWS/getHomeCareServiceRecord"] = req => ReportList(req, (c, r) =>
            {
                // each task of the client's plan of care, by its name without spaces, with the days it is done
                foreach (var task in (c["planOfCare"] as JArray ?? new JArray()).OfType<JObject>().SelectMany(p => (p["task"] as JArray ?? new JArray()).OfType<JObject>()))
                    r[Store.Get(task, "questions").Replace(" ", "")] = Store.Get(task, "answer");
            });
            rules["NotesReportsWS/getAdmissionToSerivces"] = req => ReportList(req, (c, r) =>
            {
                // the answers the Appearance page saved (CareClientAppearanceWS/addCareClientAppearance), under the report's names
                var appearance = LastSaved("CareClientAppearanceWS", "addCareClientAppearance", c);
                r["StartOfCase"] = r["DateOfAdmission"];
                r["ServiceType"] = string.Join(", ", ServicesOf(c));
                r["MobilePhone"] = Store.Get(c, "mobilePhone");
                foreach (var name in new[] { "ClientGeneralAppearance", "ClientAdequate", "ClientAppropriateDecisions", "ClientReceiveNursingCare", "ProviderAssessmentCompletedByRn",
                    "PlanOfCareDiscussesWithClient", "ScheduleDisscuseWithClient", "FollowUp62Days", "ClientContactNumberForProvider", "ClientConsentFormSigned", "ClientPicture" })
                    r[name] = Store.Get(appearance, name);
                r["ClientUnderstaningFrequencyServices"] = Store.Get(appearance, "understaningFrequencyServices");
            });
            rules["NotesReportsWS/getMedicaidServiceAgreement"] = req =>
            {
                var reply = ReportList(req, (c, r) => Agreement(c, r));
                reply.Body["ssn"] = ClientByUuid(Store.Get(req, "careclientUUID")).Select(c => Store.Get(c, "ssn")).FirstOrDefault() ?? "";
                return reply;
            };

            // the extended care plan's client block: admission, physician, hospital, discharge plan, goals, payers
            rules["ReportWS/getCarePlanInfoForReport"] = req => ListReply("list", ClientByUuid(Store.Get(req, "careClientUuid")).Select(c =>
            {
                var disaster = LastSaved("ConsentsWS", "addDisasterInformation", c);
                var discharge = LastSaved("ConsentsWS", "addDischargeInformation", c);
                var goals = LastSaved("ConsentsWS", "addGoalsInformation", c);
                var physician = Contacts(c).FirstOrDefault(o => Store.Eq(Store.Get(o, "Physician"), "yes"));
                var start = LastSaved("SVStartSupervisoryVisit", "addSVStartSupervisoryVisit", c);
                return new JObject
                {
                    ["physicianName"] = physician == null ? "" : Store.Get(physician, "FirstName") + " " + Store.Get(physician, "LastName"),
                    ["physicianPhone"] = physician == null ? "" : Store.Get(physician, "MobilePhone"),
                    ["hospitalPreference"] = Store.Get(disaster, "hospitalPreference"),
                    ["dateOfAdmission"] = Admission(c),
                    ["startOfCase"] = Admission(c),
                    ["assessmentDate"] = Store.Get(start, "dateOfVisit"),
                    ["reasonForAssessment"] = Store.Get(start, "reasonForTriggerdVisit"),
                    ["narrative"] = Store.Get(LastSaved("CommunicationInfoemationForSVWS", "addCommunication", c), "narrativeInforamtion"),
                    ["goalsList"] = goals == null ? new JArray() : new JArray(new JObject { ["Goals"] = Store.Get(goals, "goals"), ["DoesClientGivingHomecareResultOfHIVScreening"] = Store.Get(goals, "doesClientGivingHomecareResultOfHIVScreening") }),
                    ["dischargeList"] = discharge == null ? new JArray() : new JArray(DischargePlan(discharge)),
                    ["payor"] = Payers(c),
                    ["clientAddress"] = new JArray(new JObject { ["Address"] = Store.Get(c, "address"), ["City"] = Store.Get(c, "city"), ["State"] = Store.Get(c, "state"), ["PostalCode"] = Store.Get(c, "postalCode"), ["Country"] = Store.Get(c, "country") }),
                };
            }));

            // the extended care plan's assist levels: the levels the mobility ADL page saved ("Assist Level for X")
            rules["ReportWS/getAllLimitationForCareClientForReport"] = req => ListReply("list", ClientByUuid(Store.Get(req, "careClientUuid")).Select(c =>
            {
                var levels = new JObject();
                var names = new Dictionary<string, string> { ["Bathing"] = "bathing", ["Dressing"] = "dressing", ["Grooming"] = "grooming", ["Mobility"] = "mobilityAssistLevel" };
                foreach (var adl in (LastSaved("CareClientMobilityWS", "addCareClientMobilityADLInformation", c)?["aDLList"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    string name = Store.Get(adl, "aDLName").Replace("Assist Level for ", "");
                    if (names.ContainsKey(name) && Store.Get(adl, "frequency") != "")
                        levels[names[name]] = Store.Get(adl, "frequency");
                }
                return levels;
            }).Where(l => l.Count > 0));

            // the supervisory visit report: the visit's saved sections (start, recent events, Dx/med review,
            // needs/progress, satisfaction, communication, body review), the client's diagnoses, disaster plan and payers
            rules["SVVisitReportWS/getSVVisitReportData"] = req => ReportList(req, (c, r) =>
            {
                string appointment = Store.Get(req, "appointmentId");
                JObject[] Visit(string controller, string action) =>
                    Saved(controller, action, c).Where(s => Store.Get(s, "appointmentId") == "" || Store.Eq(Store.Get(s, "appointmentId"), appointment)).ToArray();
                var start = Visit("SVStartSupervisoryVisit", "addSVStartSupervisoryVisit").LastOrDefault();
                r["nurseName"] = Store.Get(start, "nurseName");
                r["sVStartData"] = new JArray(Visit("SVStartSupervisoryVisit", "addSVStartSupervisoryVisit"));
                r["recentEventData"] = new JArray(Visit("RecentEventsWS", "addRecentEvents"));
                r["DxOrMedReview"] = new JArray(Visit("DxOrMedReviewWS", "addDxOrMedReview"));
                // needs/progress: its answers, the goals and teaching the same page saved, and the care plan's effects
                var needs = Visit("NeedsOrProgressForSVWS", "addNeedsOrProgress");
                r["ClientNeedsOrProgressInformation"] = new JArray(needs);
                r["goalsAndTeaching"] = new JArray(needs.Select(n => new JObject
                {
                    ["Goals"] = Store.Get(n, "goals"),
                    ["TeachingProvided"] = Store.Get(n, "teachingProvided"),
                    ["VerbalizedUnderstanding"] = Store.Get(n, "verbalizedUnderstanding"),
                    ["IsClientParticipatesInCarePlan"] = Store.Get(n, "isClientParticipatesInCarePlan"),
                    ["OverallNeedsAreBeingMet"] = Store.Get(n, "overallNeedsAreBeingMet"),
                }));
                r["carePlanEffectList"] = new JArray(needs.SelectMany(n => (n["carePlanEffectList"] as JArray ?? new JArray()).OfType<JObject>())
                    .Select(e => new JObject { ["CurrentCarePlanEffect"] = Store.Get(e, "effect") }));
                r["SatisfactionInformation"] = new JArray(Visit("SatisfactionInformation", "addSatisfactionInformation"));
                r["communicationData"] = new JArray(Visit("CommunicationInfoemationForSVWS", "addCommunication"));
                // the body review of the visit (Api.Visits.cs): its notes, and each answer under its body system's name
                var review = BodyReviewAnswers(req);
                r["bodyReview"] = Store.Get(review, "bodyReview");
                r["SvBodyReview"] = new JArray((review?["list"] as JArray ?? new JArray()).OfType<JObject>().Select(a => new JObject
                {
                    ["Id"] = Store.Get(a, "bodyReviewId"),
                    ["BodyReview"] = Store.Get(store.Records("bodyReviews").OfType<JObject>().FirstOrDefault(b => Store.Eq(Store.Get(b, "id"), Store.Get(a, "bodyReviewId"))), "bodyReview"),
                    ["IsBodyReview"] = Store.Get(a, "isBodyReview"),
                    ["ReviewNotes"] = Store.Get(a, "reviewNotes"),
                }));
                var dx = Diagnoses(c).ToList();
                r["daignosis"] = new JArray(dx.Select(d => new JObject { ["Diagnosis"] = Store.Get(d, "diagnosis"), ["ICD10"] = Store.Get(d, "iCD10"), ["DxSource"] = Store.Get(d, "dxSource") }));
                r["primaryDx"] = dx.Select(d => Store.Get(d, "diagnosis")).FirstOrDefault() ?? "";
                var discharge = LastSaved("ConsentsWS", "addDischargeInformation", c);
                r["DischargePlanning"] = discharge == null ? new JArray() : new JArray(DischargePlan(discharge));
                // the visit's vitals: the latest record of each vital page, under the report's names, and its blood pressure reading
                var vitals = new JObject();
                foreach (var v in VisitVitals)
                {
                    var saved = Visit(v[0].Split('/')[0], v[0].Split('/')[1]).LastOrDefault();
                    if (saved != null)
                        foreach (var n in v.Skip(1).Select(n => n.Split('=')))
                            vitals[n[1]] = Store.Get(saved, n[0]);
                }
                var bp = Visit("VitalWS", "addCareClientBloodPressureInformation").LastOrDefault();
                if (Store.Get(bp, "bPReadingSys") + Store.Get(bp, "bPReadingDia") != "")
                    vitals["BloodPressureInformation"] = new JArray(new JObject { ["BPReadingSys"] = Store.Get(bp, "bPReadingSys"), ["BPReadingDia"] = Store.Get(bp, "bPReadingDia") });
                if (vitals.Count > 0)
                    r["vitalsData"] = new JArray(vitals);
                // the client's monitoring schedules, when a vital page saved one (this report compares "no corresponding DX" with "true")
                var signs = VitalSigns(c, "true");
                if (signs.Values().Any(s => s.HasValues))
                    r["vitalSignData"] = new JArray(signs);
                Disaster(c, r);
                SupervisorySections(c, r);
            });

            // the signature saved for the visit (ClientSignatureWS/addClientSignature): its date, the nurse who took it and the nurse's access type
            Mended("ClientSignatureWS/getClientSignature", body =>
            {
                foreach (var g in (body["list"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    var nurse = EmployeeByUuid(Store.Get(g, "nurseUUID"));
                    var link = AgencyAt(nurse, Store.Get(g, "nurseUUID")).link;
                    g["signatureDate"] = Dates.Parse(Store.Get(g, "createdOn")) is DateTime d ? Dates.Format(d) : "";
                    g["nurseName"] = nurse == null ? "" : Store.Get(nurse, "firstName") + " " + Store.Get(nurse, "lastName");
                    g["designation"] = Store.Get(link, "AccessType");
                }
            });

            // the client's schedule (the extended care plan, the service agreement, the Schedule page): the week of its shifts,
            // then the schedules the Schedule page saved (the last entry's fields win), each with its days a week and its authorized hours' sum
            rules["Medicaid/getMedicaidScheduledByApp"] = req => ListReply("dataList",
                ClientByUuid(Store.Get(req, "careClientUUID")).Where(c => ClientShifts(c).Any()).Select(Week)
                    .Concat(((JArray)Generic("Medicaid", "getMedicaidScheduledByApp", req).Body["dataList"]).OfType<JObject>()
                    .Select(s => Totals(s, WeekDays.Sum(d => double.TryParse(Store.Get(s, d + "Auth"), NumberStyles.Float, CultureInfo.InvariantCulture, out var h) ? h : 0)))));
        }

        /// <summary>The client's week from its shifts, as the schedule reads it: each weekday's times, the days a week, the week's hours and the shifts' notes.</summary>
        JObject Week(JObject c)
        {
            // one shift of each weekday and times: a shift repeated week after week is in the week once
            string Day(JObject s) => Dates.Parse(Store.Get(s, "fromDate"))?.DayOfWeek.ToString();
            var shifts = ClientShifts(c).GroupBy(s => Day(s) + " " + Store.Get(s, "startTime") + " " + Store.Get(s, "endTime")).Select(g => g.First()).ToList();
            var week = new JObject();
            foreach (var day in WeekDays)
                week[day] = string.Join(", ", shifts.Where(s => Day(s) == day).Select(s => Store.Get(s, "startTime") + " - " + Store.Get(s, "endTime")));
            Totals(week, shifts.Sum(Hours));
            week["ServiceNotes"] = string.Join(", ", shifts.Select(s => Store.Get(s, "notes")).Where(n => n != "").Distinct());
            return week;
        }

        /// <summary>A schedule's days a week (the days with times) and its week's hours, as the reports read them.</summary>
        static JObject Totals(JObject schedule, double hours)
        {
            schedule["frequency"] = WeekDays.Count(d => Store.Get(schedule, d) != "").ToString(CultureInfo.InvariantCulture);
            schedule["totalHour"] = hours.ToString("0.##", CultureInfo.InvariantCulture);
            return schedule;
        }

        /// <summary>(route, name the page saves = name the supervisory visit report reads) of the visit's vitals.</summary>
        static readonly string[][] VisitVitals =
        {
            new[] { "VitalWS/addCareClientBloodPressureInformation", "refused=bPRefused", "refusedReason=bPRefusedReason", "notes=bPNotes" },
            new[] { "VitalWS/addcareClientPulseInformation", "CurrentPulseReading=CurrentPulseReading", "RefusedForCurrentPulseReading=pulseRefused", "refusedReason=pulseRefusedReason", "Notes=pulseNotes" },
            new[] { "VitalWS/addCareClientPulseOxygenInformation", "PulseOxygenReading=PulseOxygenReading", "RefusedOxygenReading=refusedOxygenReading", "refusedReason=refusedPulseOxygenReason", "Notes=pulseOxygenNotes" },
            new[] { "VitalWS/addCareClientRespirationsInformation", "CurrentRespirationsReading=CurrentRespirationsReading", "RefusedForRespirationReading=respirationRefused", "refusedReason=respirationRefusedReason", "Notes=respirationNotes" },
            new[] { "VitalWS/addCareClientTemperatureInformation", "CurrentTemperatureReading=CurrentTemperatureReading", "RefusedCurrentTemperatureReading=temperatureRefused", "refusedReason=temperatureRefusedReason", "Notes=temperatureNotes" },
            new[] { "VitalWS/addCareClientGlucoseInformation", "currentGlucoseReading=CurrentGlucoseReading", "refused=glucoseRefused", "refusedReason=glucoseRefusedReason", "notes=glucoseNotes" },
            new[] { "CareClientWeightWS/addCareClientWeightInformation", "weightReading=WeightReading", "refused=weightRefused", "refusedReason=weightRefusedReason", "notes=weightNotes" },
            new[] { "DigestionWS/addCareClientDigestionGastrointestinalInformation", "dateOfLastBM=DateOfLastBM" },
        };

        /// <summary>
        /// (report list, route, name the page saves = name the reports read) of the vitals' monitoring schedules: the Glucose and
        /// Weight pages save their diagnoses under other names (the supervisory visit report's, then the vitals consent plan's).
        /// </summary>
        static readonly string[][] VitalSchedules =
        {
            new[] { "BloodPressure", "VitalWS/addCareClientBloodPressureInformation" },
            new[] { "PulseReading", "VitalWS/addcareClientPulseInformation" },
            new[] { "RespirationsReading", "VitalWS/addCareClientRespirationsInformation" },
            new[] { "TemperatureReading", "VitalWS/addCareClientTemperatureInformation" },
            new[] { "GlucoseInformation", "VitalWS/addCareClientGlucoseInformation", "isCorrespondingDiagnosis=NoCurrespondingDXForGlucose",
                    "firstCorrespondingDiagnosis=FirstCurrespondingDXForGlucose", "secondCorrespondingDiagnosis=SecondCurrespondingDXForGlucose" },
            new[] { "WeightInformation", "CareClientWeightWS/addCareClientWeightInformation", "isCorrespondingDiagnosis=NoCurrespondingDXForWeight",
                    "firstCorrespondingDiagnosis=FirstCurrespondingDXForWeight", "secondCorrespondingDiagnosis=SecondCurrespondingDXForWeight", "isCorrespondingDiagnosis=NoCurrespondingDXFoWeight" },
        };

        /// <summary>
        /// The client's monitoring schedules: the latest record each vital page saved, with its answers under the reports' names,
        /// a checked "no corresponding diagnosis" (the page saves the box's wording) as <paramref name="noDx"/> unless null.
        /// </summary>
        JObject VitalSigns(JObject c, string noDx)
        {
            var signs = new JObject();
            foreach (var v in VitalSchedules)
            {
                var saved = LastSaved(v[1].Split('/')[0], v[1].Split('/')[1], c);
                signs[v[0]] = new JArray();
                if (saved == null)
                    continue;
                var sign = (JObject)saved.DeepClone();
                foreach (var n in v.Skip(2).Select(n => n.Split('=')))
                    sign[n[1]] = Store.Get(saved, n[0]);
                foreach (var p in sign.Properties().Where(p => noDx != null && p.Name.StartsWith("noC", StringComparison.OrdinalIgnoreCase) && Store.Str(p.Value) != "").ToList())
                    p.Value = noDx;
                ((JArray)signs[v[0]]).Add(sign);
            }
            return signs;
        }

        /// <summary>"102" with one report row of the request's client (its name, agency, signatures, payers), filled by <paramref name="fill"/>.</summary>
        Reply ReportList(JObject req, Action<JObject, JObject> fill)
        {
            string uuid = Store.Get(req, "careclientUUID") != "" ? Store.Get(req, "careclientUUID") : Store.Get(req, "clientUUID");
            return ListReply("list", ClientByUuid(uuid).Select(c =>
            {
                var r = ReportClient(c);
                r["dOB"] = Store.Get(c, "dob");
                r["payer"] = Payers(c);
                r["DateOfAdmission"] = Admission(c);
                fill(c, r);
                return r;
            }));
        }

        /// <summary>The disaster plan the Disaster Level page saved, and the household of the client's address.</summary>
        void Disaster(JObject c, JObject r)
        {
            var disaster = LastSaved("ConsentsWS", "addDisasterInformation", c);
            r["ClientsDisasterLevel"] = Store.Get(disaster, "clientsDisasterLevel");
            r["HospitalPreference"] = Store.Get(disaster, "hospitalPreference");
            r["clientLivingSituation"] = Store.Get(c, "livingSituation");
            r["DwellingType"] = Store.Get(c, "dwellingType");
            r["TotalInHousehold"] = Store.Get(c, "totalInHousehold");
        }

        /// <summary>The service agreement: the client's address and contacts, its services, schedule (its shifts), payers and plan.</summary>
        void Agreement(JObject c, JObject r)
        {
            Schedule(c, r);
            r["ClientResponsibility"] = Store.Get(c, "costShareAmount");
            r["Address"] = Store.Get(c, "address");
            r["City"] = Store.Get(c, "city");
            r["State"] = Store.Get(c, "state");
            r["Country"] = Store.Get(c, "country");
            r["PostalCode"] = Store.Get(c, "postalCode");
            r["HomePhone"] = Store.Get(c, "homePhone");
            r["MobileNumber"] = Store.Get(c, "mobilePhone");
            r["EmailId"] = Store.Get(c, "email");
            r["StartOfCase"] = r["admissionDate"];
            r["contactDate"] = r["admissionDate"];
            var services = ServicesOf(c).ToList();
            r["requestedService"] = string.Join(", ", services);
            r["ServiceType"] = string.Join(", ", services);
            r["serviceNotes"] = string.Join(", ", ClientShifts(c).Select(s => Store.Get(s, "notes")).Where(n => n != "").Distinct());
            var payers = Payers(c).Select(p => Store.Get((JObject)p, "PayerName")).ToList();
            r["PayerSource"] = string.Join(", ", payers);
            r["CarePlanType"] = new JArray(payers.Select(p => new JObject { ["CarePlanName"] = p }));
            // how often the agency bills (seed agency "billingFrequency")
            r["billingFrequency"] = Store.Get(Agency(Store.Get(c, "agencyUUID")), "billingFrequency");
            var transport = Transport(c);
            r["DoesClientAllowAideAccessToFunds"] = YesNo(Store.Get(transport, "doesClientAllowAideAccessToFunds"));
            r["DoesClientAllowAideAccessToClientVehicle"] = YesNo(Store.Get(transport, "doesClientAllowAideAccessToClientVehicle"));
            r["serviceProviderList"] = new JArray(services.Select((s, i) => new JObject { ["Id"] = (i + 1).ToString(CultureInfo.InvariantCulture), ["Services"] = s }));
            // the agency's call types and their bill rates (seed "callTypes")
            r["callType"] = new JArray(store.Records("callTypes").OfType<JObject>().Where(t => Store.Eq(Store.Get(t, "clientLocationId"), Store.Get(c, "clientLocationId"))).Select(t => new JObject
            {
                ["CallTypeCode"] = Store.Get(t, "name"),
                ["CallTypeId"] = Store.Get(t, "id"),
                ["DefaultRates"] = Store.Get(t, "billRate"),
            }));
            var referral = store.Records("referrals").OfType<JObject>().FirstOrDefault(x => Store.Eq(Store.Get(x, "careClientUUID"), Store.Get(c, "uuid")));
            r["referralDate"] = Store.Get(referral, "createdOn");
            r["referralSourse"] = new JArray(new[] { referral }.Where(x => x != null).Select(x => new JObject { ["FirstName"] = Store.Get(x, "firstName"), ["LastName"] = Store.Get(x, "lastName") }));
        }

        /// <summary>The client's week from its shifts: each weekday's visits (hours, type, times), the week's hours and units, the first visit.</summary>
        void Schedule(JObject c, JObject r)
        {
            var shifts = ClientShifts(c).ToList();
            double hours = 0;
            foreach (var day in WeekDays)
            {
                var visits = shifts.Where(s => Dates.Parse(Store.Get(s, "fromDate"))?.DayOfWeek.ToString() == day).Select(s =>
                {
                    double h = Hours(s);
                    hours += h;
                    return new JObject
                    {
                        ["Hours"] = h.ToString("0.##", CultureInfo.InvariantCulture),
                        ["VisitType"] = Store.Get(s, "visitType"),
                        ["Times"] = Store.Get(s, "startTime") + " - " + Store.Get(s, "endTime"),
                        [day] = "Yes",
                    };
                });
                r[day + "Schedule"] = new JArray(visits);
            }
            r["totalHour"] = hours.ToString("0.##", CultureInfo.InvariantCulture);
            r["totalUnitsPerWeek"] = (hours * 4).ToString("0.##", CultureInfo.InvariantCulture);
            r["admissionDate"] = Admission(c);
        }

        static double Hours(JObject shift)
        {
            bool a = TimeSpan.TryParse(Store.Get(shift, "startTime"), CultureInfo.InvariantCulture, out var from);
            bool b = TimeSpan.TryParse(Store.Get(shift, "endTime"), CultureInfo.InvariantCulture, out var to);
            return a && b && to > from ? (to - from).TotalHours : 0;
        }

        static string YesNo(string value) => value.StartsWith("y", StringComparison.OrdinalIgnoreCase) || value.StartsWith("t", StringComparison.OrdinalIgnoreCase) ? "Yes" : "No";

        /// <summary>The client's shifts (seed "shifts"), by date.</summary>
        IEnumerable<JObject> ClientShifts(JObject c) =>
            store.Records("shifts").OfType<JObject>().Where(s => Store.Eq(Store.Get(s, "uuid"), Store.Get(c, "uuid")))
                .OrderBy(s => Dates.Parse(Store.Get(s, "fromDate")) ?? DateTime.MaxValue);

        /// <summary>The date of admission: the client's first shift.</summary>
        string Admission(JObject c) =>
            ClientShifts(c).Select(s => Dates.Parse(Store.Get(s, "fromDate"))).Where(d => d != null).Select(d => Dates.Format(d.Value)).FirstOrDefault() ?? "";

        /// <summary>The services of the client's plan of care (seed "planOfCare") and its visits' types.</summary>
        IEnumerable<string> ServicesOf(JObject c) =>
            (c["planOfCare"] as JArray ?? new JArray()).OfType<JObject>().Select(p => Store.Get(p, "CarePlanName"))
                .Concat(ClientShifts(c).Select(s => Store.Get(s, "visitType"))).Where(s => s != "").Distinct();

        /// <summary>The records a page saved for the client through a route (its generic collection).</summary>
        JObject[] Saved(string controller, string action, JObject c) =>
            store.Records(GenericCollection(controller, action)).OfType<JObject>()
                .Where(s => Store.Matches(s, new JObject { ["careClientUuid"] = Store.Get(c, "uuid") }) && Store.Scope(s).ContainsKey("client")).ToArray();

        JObject LastSaved(string controller, string action, JObject c) => Saved(controller, action, c).LastOrDefault();

        /// <summary>The client's answers the Transportation tab (Household_Mobility) saved last.</summary>
        JObject Transport(JObject c) => LastSaved("CareClientMobilityInformationWS", "addCareClientMobilityInformation", c);

        /// <summary>The diagnoses the Diagnoses page saved for the client.</summary>
        IEnumerable<JObject> Diagnoses(JObject c) =>
            Saved("CareClientDiagnosisWS", "addCareClientDiagnosis", c).SelectMany(d => (d["diagnosisList"] as JArray ?? new JArray()).OfType<JObject>());

        /// <summary>The discharge plan the Discharge Planning page saved, under the report's names.</summary>
        static JObject DischargePlan(JObject d) => new JObject
        {
            ["CanClientParticipateInTheDischargePlanningProcess"] = Store.Get(d, "canPlanDischarge"),
            ["WhyNotClientCanParticipateInDischargePlan"] = Store.Get(d, "whyNotClientCanPlan"),
            ["IsFamilyPresentAndParticipatingInThePlanningProcess"] = Store.Get(d, "isFamilyPresent"),
            ["NameOfFamilyMember"] = Store.Get(d, "nameOfFamilyMember"),
            ["Relationship"] = Store.Get(d, "relationship"),
            ["ChoiceOfArrangementOfFirstPreference"] = Store.Get(d, "firstArrangement"),
            ["SpecificsOfFirstPreference"] = Store.Get(d, "firstSpecifics"),
            ["ChoiceOfArrangementOfSecondPreference"] = Store.Get(d, "secondArrangement"),
            ["SpecificsOfSecondPreference"] = Store.Get(d, "secondSpecifics"),
            ["ClientHealthPrognosis"] = Store.Get(d, "healthPrognosis"),
            ["Notes"] = Store.Get(d, "notes"),
        };

        /// <summary>
        /// The client's contacts, the seed's and those the contacts page added, as CareOtherContact/getCareOtherContact
        /// answers them (CareOtherContact/addCareOtherContact: the client's uuid under careClientUUID).
        /// </summary>
        IEnumerable<JObject> OtherContacts(JObject c) =>
            store.Records(GenericCollection("CareOtherContact", "addCareOtherContact")).OfType<JObject>()
                .Where(o => Store.Eq(Store.Get(o, "careClientUUID"), Store.Get(c, "uuid")));

        /// <summary>The client's contacts under the reports' names.</summary>
        IEnumerable<JObject> Contacts(JObject c) =>
            OtherContacts(c).Select(o => new JObject
            {
                ["FirstName"] = Store.Get(o, "FirstName"),
                ["LastName"] = Store.Get(o, "LastName"),
                ["Family"] = Store.Get(o, "RelationShip"),
                ["MobilePhone"] = Store.Get(o, "MobilePhone"),
                ["EmailId"] = Store.Get(o, "email"),
                ["Address"] = Store.Get(o, "address"),
                ["City"] = Store.Get(o, "city"),
                ["State"] = Store.Get(o, "state"),
                ["PostalCode"] = Store.Get(o, "postalCode"),
                ["Country"] = Store.Get(o, "country"),
                ["Emergency"] = Store.Get(o, "Emergency"),
                ["Physician"] = Store.Get(o, "Physician"),
                ["FinancialPOA"] = Store.Get(o, "FinancialPOA"),
                ["HealthPOA"] = Store.Get(o, "HealthPOA"),
            });

        /// <summary>The agency's address in parts ("100 Main Street, Springfield, IL 62701"), as the reports read it.</summary>
        static JObject AgencyAddress(JObject agency)
        {
            var parts = Store.Get(agency, "address").Split(',').Select(p => p.Trim()).ToArray();
            var stateZip = parts.Length > 2 ? parts[2].Split(' ') : new string[0];
            return new JObject
            {
                ["CompanyName"] = Store.Get(agency, "CompanyName"),
                ["ContactNo"] = Store.Get(agency, "contactNo"),
                ["Address"] = parts.Length > 0 ? parts[0] : "",
                ["AddressLine"] = "",
                ["City"] = parts.Length > 1 ? parts[1] : "",
                ["State"] = stateZip.Length > 0 ? stateZip[0] : "",
                ["Zip"] = stateZip.Length > 1 ? stateZip[1] : "",
                ["LogoImage"] = Store.Get(agency, "logoImage"),
            };
        }
    }
}
