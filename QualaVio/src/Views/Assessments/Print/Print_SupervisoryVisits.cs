/*
 * Builds supervisory-visit PDF reports. PrintSVData creates one Word document in memory for each
 * record, fills it section by section from that record's nested lists, converts it to PDF, saves
 * it through the ISave service and posts its storage link with uploadPDFUrl. The constructor sets
 * the state that later steps read: clientIndex and strReportId go into the upload request,
 * isClientReport is passed on to it, and flagPhysical decides whether signature images are drawn.
 * Several string fields act as scratch values that PrintSVData overwrites as it builds each
 * document. Failures are caught, and most are sent to Segment analytics instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Print;
using Segment;
using Segment.Model;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Pdf;
using Xamarin.Essentials;
using Xamarin.Forms;
using Color = Syncfusion.Drawing.Color;

namespace QualaVio.Views.Assessments.Print
{
    public partial class Print_SupervisoryVisits
    {
        /// <summary>
        /// Index into the Date_Shifts arrays that uploadPDFUrl reads for the client, employee and
        /// appointment IDs. PrintSVData never reads it, so a bad index shows up only as a tracked
        /// exception inside the upload.
        /// </summary>
        private int clientIndex;

        /// <summary>
        /// When true, the client and nurse signature images are neither downloaded nor inserted.
        /// The signature dates, names and label rows still print.
        /// </summary>
        private bool flagPhysical;

        /// <summary>
        /// Passed unchanged to uploadPDFUrl and sent as the isClientReport value of the request.
        /// </summary>
        private bool isClientReport;

        /// <summary>
        /// isEnglish starts true, and the constructor leaves it unchanged.
        /// </summary>
        private bool isEnglish = true;

        /// <summary>
        /// The weight, level, date and designation strings start empty rather than null, so they
        /// can be joined or compared before anything fills them.
        /// </summary>
        private string strWeightMonitoring = "";

        /// <summary>
        /// Together with strWeightMonitoring, strWeightSplit, strWeightSecondDX and strWeightNoDX,
        /// this holds the values of the last WeightInformation entry read. The weight lines are
        /// printed from these fields only after the inner loop ends, so earlier entries of the same
        /// list are overwritten and do not appear.
        /// </summary>
        private string strWeightFirstDX = "";

        private string strWeightSplit = "";

        private string strWeightSecondDX = "";

        /// <summary>
        /// Compared against the exact string "true". Any other value, including "True" or empty
        /// text, prints the first and second DX instead of the no-DX wording.
        /// </summary>
        private string strWeightNoDX = "";

        /// <summary>
        /// Set from each recent event's CurrentLevel, with null mapped to empty text, so after the
        /// loop it holds the last event's level.
        /// </summary>
        private string strCurrentLevel = "";

        /// <summary>
        /// Reset to empty at the start of each record and refilled from svStartList, so one
        /// record's visit date cannot carry over into the next document.
        /// </summary>
        private string strVisitDate = "";

        /// <summary>
        /// Sent by uploadPDFUrl as the subCategoryId of the request. It is not used in building the
        /// document.
        /// </summary>
        private string strReportId = "";

        /// <summary>
        /// Reset for each record, then set from the signature entries, so the last entry's value
        /// labels the nurse signature row. With no signature list it stays empty, and the label row
        /// then starts with " Signature".
        /// </summary>
        private string designation = "";

        GetClientsData getClientsData = new GetClientsData();

        /// <summary>
        /// The constructor only stores its arguments and checks none of them, so clientIndex is not
        /// range-checked and strReportId may arrive null.
        /// </summary>
        public Print_SupervisoryVisits(int clientIndex,bool flagPhysical,string strReportId,bool isClientReport)
        {
            // The constructor only assigns; nothing is fetched or built until PrintSVData runs.
            this.flagPhysical = flagPhysical;

            this.clientIndex = clientIndex;

            this.strReportId = strReportId;

            this.isClientReport = isClientReport;
        }

        /// <summary>
        /// Builds, saves and posts one Supervisory Visit PDF for each entry in dataList. The visit
        /// start answers come from svStartList (the last entry wins). Each section prints only when
        /// its array is present; an exception outside the signature blocks ends the loop and is
        /// sent to analytics. The link is posted through uploadPDFUrl of this class.
        /// </summary>
        public async Task PrintSVData(List<GetSVDataList> dataList, List<GetSVStartData> svStartList)
        {
            // One try wraps the whole loop. An exception from any record, such as an unparsable
            // date or a failed logo download, stops that record and all later ones. Documents
            // finished before it have already been saved and posted.
            try
            {
                // A null list produces no documents and no analytics event, and an empty list does
                // nothing either.
                if (dataList != null)
                {
                    // Each record gets its own WordDocument, MemoryStream and HttpClient, so no
                    // document content carries over between records; only the class fields do.
                    foreach (var obj in dataList)
                    {
                        // Receives the rendered PDF near the end of the iteration and is then
                        // handed to ISave.Save.
                        MemoryStream stream = new MemoryStream();
                        WordDocument document = new WordDocument();
                        // EnsureMinimal gives the new document one section and one paragraph, so
                        // LastSection has a section to return on the next lines.
                        document.EnsureMinimal();
                        // 15-point margins on all sides and A4 paper apply to the only section,
                        // which holds the whole report.
                        document.LastSection.PageSetup.Margins.All = 15;
                        document.LastSection.PageSetup.PageSize = PageSize.A4;

                        WSection section = document.LastSection;
                        // Page numbers start at 1, restart for this section and are printed
                        // right-aligned.
                        section.PageSetup.PageStartingNumber = 1;
                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                        section.PageSetup.RestartPageNumbering = true;

                        // The logo, if present, is appended to this first body paragraph. The
                        // helpers and later blocks reassign paragraph and text, so each later
                        // formatting step applies to the element most recently added.
                        IWParagraph paragraph = section.AddParagraph();
                        IWTextRange text;
                        // Shared by the logo and signature downloads of this record only.
                        HttpClient cl = new HttpClient();

                        // A bold section title on its own line.
                        void AddHeading(string title)
                        {
                            // Reassigns the captured paragraph and text variables, so after a call
                            // they refer to the heading, not to the line before it. The heading is
                            // 12-point bold with 10 points of space above.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                            paragraph.ParagraphFormat.BeforeSpacing = 10;
                            paragraph.ParagraphFormat.AfterSpacing = 2;
                            text = paragraph.AppendText(title);
                            text.CharacterFormat.FontSize = 12;
                            text.CharacterFormat.Bold = true;
                            text.CharacterFormat.TextColor = Color.Black;
                        }

                        // One "label: value" line; blank values leave the line out.
                        void AddLine(string label, string value)
                        {
                            // This check also drops joined values that end up blank. For example,
                            // a DX value built as null + " " + null becomes " ", which is
                            // whitespace, so that line is skipped.
                            if (string.IsNullOrWhiteSpace(value))
                                return;
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 15;
                            paragraph.ParagraphFormat.RightIndent = (float)7.73;
                            paragraph.ParagraphFormat.BeforeSpacing = 1;
                            paragraph.ParagraphFormat.AfterSpacing = 1;
                            // Label and value go into separate text ranges so that only the label
                            // is bold; both are 9-point.
                            text = paragraph.AppendText(label + ": ");
                            text.CharacterFormat.FontSize = 9;
                            text.CharacterFormat.Bold = true;
                            paragraph.AppendText(value).CharacterFormat.FontSize = 9;
                        }

                        // The logo response content is read as a stream and appended as a 60 by 80
                        // picture with square text wrapping. A request or image load that throws
                        // is caught by the outer handler and ends the loop for this and later
                        // records.
                        if (!string.IsNullOrWhiteSpace(obj.LogoImage))
                        {
                            var ms = await (cl.GetAsync(obj.LogoImage).Result.Content.ReadAsStreamAsync());
                            IWPicture picture = paragraph.AppendPicture(ms);
                            picture.HorizontalAlignment = ShapeHorizontalAlignment.Left;
                            picture.Height = 60;
                            picture.Width = 80;
                            picture.TextWrappingStyle = TextWrappingStyle.Square;
                        }

                        // A centered 15-point bold title in its own paragraph, placed after the
                        // logo paragraph.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        text = paragraph.AppendText("Supervisory Visit");
                        text.CharacterFormat.FontSize = 15f;
                        text.CharacterFormat.Bold = true;

                        // The visit date is the last start entry's date of visit.
                        strVisitDate = "";
                        if (svStartList != null)
                        {
                            foreach (GetSVStartData start in svStartList)
                            {
                                if (!string.IsNullOrWhiteSpace(start.DateOfVisit))
                                {
                                    // The value is reformatted to month-day-year with dashes.
                                    // DateTime.Parse uses the current culture, and a value it
                                    // cannot parse throws outside the signature blocks, ending the
                                    // whole loop.
                                    strVisitDate = DateTime.Parse(start.DateOfVisit).ToString("MM-dd-yyyy");
                                }
                            }
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.BeforeSpacing = 30;
                        paragraph.ParagraphFormat.AfterSpacing = 5;
                        // A right-justified tab stop at 300 points. The two tabs before DOB move
                        // the date of birth toward that stop, so the client name and DOB share one
                        // line.
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        text = paragraph.AppendText("Client Name: ");
                        text.CharacterFormat.FontSize = 10;
                        text.CharacterFormat.Bold = true;
                        // The name prints only when FirstName is not blank, in the form "LastName,
                        // FirstName". A null LastName gives ", FirstName", and a blank FirstName
                        // leaves the label with no value.
                        if (!string.IsNullOrWhiteSpace(obj.FirstName))
                        {
                            paragraph.AppendText(obj.LastName + ", " + obj.FirstName).CharacterFormat.FontSize = 10;
                        }
                        text = paragraph.AppendText("\t\t DOB: ");
                        text.CharacterFormat.Bold = true;
                        text.CharacterFormat.FontSize = 10;
                        // A DOB that is present but that DateTime.Parse rejects throws here and
                        // ends processing for this record and every later one.
                        if (!string.IsNullOrWhiteSpace(obj.dOB))
                        {
                            paragraph.AppendText(DateTime.Parse(obj.dOB).ToString("MM-dd-yyyy")).CharacterFormat.FontSize = 10;
                        }

                        // AddLine drops blank values, so these header lines appear only for the
                        // fields the record actually fills.
                        AddLine("Date of Visit", strVisitDate);
                        AddLine("Nurse", obj.nurseName);
                        AddLine("Date of Admission", obj.DateOfAdmission);
                        AddLine("Primary Diagnosis", obj.primaryDx);
                        AddLine("Hospital Preference", obj.HospitalPreference);
                        AddLine("Living Situation", obj.clientLivingSituation);
                        AddLine("Dwelling Type", obj.DwellingType);
                        AddLine("Total in Household", obj.TotalInHousehold);
                        AddLine("Disaster Level", obj.ClientsDisasterLevel);
                        // One Payer line per payer entry, in list order. A null payer list adds
                        // nothing.
                        if (obj.payer != null)
                        {
                            foreach (GetPayerList payer in obj.payer)
                            {
                                AddLine("Payer", payer.PayerName);
                            }
                        }

                        // This section needs a non-empty list before its heading prints. Every
                        // other section prints its heading whenever its list is non-null, even
                        // when that list is empty.
                        if (svStartList != null && svStartList.Count > 0)
                        {
                            AddHeading("Visit Information");
                            // Every start entry adds its lines here, while only the last entry's
                            // date was used for Date of Visit above.
                            foreach (GetSVStartData start in svStartList)
                            {
                                AddLine("Date of Previous Visit", start.dateOfPreviousVisit);
                                AddLine("Reason for Triggered Visit", start.ReasonForTriggerdVisit);
                                AddLine("Is Caregiver Present", start.IsCareGiverPresent);
                                AddLine("Caregiver Name", start.CareGiverName);
                            }
                        }

                        if (obj.recentEventData != null)
                        {
                            AddHeading("Recent Events");
                            foreach (GetRecentEventData events in obj.recentEventData)
                            {
                                strCurrentLevel = events.CurrentLevel ?? "";
                                AddLine("Current Level", strCurrentLevel);
                                AddLine("Disaster Level Changed", events.HasDiasasterLevelChanged);
                                AddLine("Current PCP", events.CurrentPCP);
                                AddLine("Has PCP Changed", events.HasPCPChanged);
                                AddLine("Name of New PCP", events.NameOfNewPCP);
                                AddLine("Phone of New PCP", events.PhoneOfNewPCP);
                                AddLine("Physician Appointment", events.PhysicianAppointment);
                                AddLine("Physician Name", events.PhysicianName);
                                AddLine("Speciality", events.Speciality);
                                AddLine("Reason for Appointment", events.ReasonForAppt);
                                AddLine("Any Changes", events.AnyChanges);
                                AddLine("Changes Details", events.ChangesDetails);
                                AddLine("Any New Medical Treatment", events.AnyNewMedicalTreatment);
                                AddLine("Any Upcoming Procedure", events.AnyUpcomingProcedure);
                                AddLine("Procedure Details", events.ProcedureDetails);
                                AddLine("DX Paper Received", events.DXPaperReceived);
                                AddLine("Falls Since Last Visit", events.FallsSinceLastVisit);
                                AddLine("Fall Details", events.FallDetails);
                                AddLine("Hospitalization Since Last Visit", events.HospitalizationSinceLastVisit);
                                AddLine("Hospitalization Detail", events.HospitalizationDetail);
                                AddLine("Incidents Since Last Visit", events.IncidentsSinceLastVisits);
                                AddLine("Incident Detail", events.IncidentDetail);
                                AddLine("Has Been in Rehab", events.HasBeenRehab);
                                AddLine("Rehab Details", events.RehabDetails);
                            }
                        }

                        if (obj.vitalsData != null)
                        {
                            AddHeading("Vitals");
                            foreach (GetVitalsListData vitals in obj.vitalsData)
                            {
                                // Each blood pressure reading prints as systolic/diastolic, for
                                // example 120/80. The joined text always contains "/", so the line
                                // appears even when both readings are empty.
                                if (vitals.BloodPressureInformation != null)
                                {
                                    foreach (GetVitalsBPData bp in vitals.BloodPressureInformation)
                                    {
                                        AddLine("Blood Pressure", bp.BPReadingSys + "/" + bp.BPReadingDia);
                                    }
                                }
                                AddLine("BP Refused", vitals.bPRefused);
                                AddLine("BP Refused Reason", vitals.bPRefusedReason);
                                AddLine("BP Notes", vitals.bPNotes);
                                AddLine("Pulse", vitals.CurrentPulseReading);
                                AddLine("Pulse Refused", vitals.pulseRefused);
                                AddLine("Pulse Refused Reason", vitals.pulseRefusedReason);
                                AddLine("Pulse Notes", vitals.pulseNotes);
                                AddLine("Pulse Oxygen", vitals.PulseOxygenReading);
                                AddLine("Pulse Oxygen Refused", vitals.refusedOxygenReading);
                                AddLine("Pulse Oxygen Refused Reason", vitals.refusedPulseOxygenReason);
                                AddLine("Pulse Oxygen Notes", vitals.pulseOxygenNotes);
                                AddLine("Oxygen Use", vitals.OxygenUse);
                                AddLine("Respirations", vitals.CurrentRespirationsReading);
                                AddLine("Respirations Refused", vitals.respirationRefused);
                                AddLine("Respirations Refused Reason", vitals.respirationRefusedReason);
                                AddLine("Respirations Notes", vitals.respirationNotes);
                                AddLine("Temperature", vitals.CurrentTemperatureReading);
                                AddLine("Temperature Refused", vitals.temperatureRefused);
                                AddLine("Temperature Refused Reason", vitals.temperatureRefusedReason);
                                AddLine("Temperature Notes", vitals.temperatureNotes);
                                // Uses CurrentGlucoseReading and falls back to the glucose field
                                // when it is blank; if both are blank, the line is dropped.
                                AddLine("Glucose", string.IsNullOrWhiteSpace(vitals.CurrentGlucoseReading) ? vitals.glucose : vitals.CurrentGlucoseReading);
                                AddLine("Glucose Refused", vitals.glucoseRefused);
                                AddLine("Glucose Refused Reason", vitals.glucoseRefusedReason);
                                AddLine("Glucose Notes", vitals.glucoseNotes);
                                AddLine("Weight", vitals.WeightReading);
                                AddLine("Weight Refused", vitals.weightRefused);
                                AddLine("Weight Refused Reason", vitals.weightRefusedReason);
                                AddLine("Weight Notes", vitals.weightNotes);
                                AddLine("Date of Last BM", vitals.DateOfLastBM);
                            }
                        }

                        // Each vital type prints a schedule, a split-shift line and a DX line. For
                        // example, a first DX of A with a null second DX gives the value "A " with
                        // a trailing space, and that line still prints.
                        if (obj.vitalSignData != null)
                        {
                            AddHeading("Vital Signs Monitoring");
                            foreach (GetVitalSignData vitalSign in obj.vitalSignData)
                            {
                                if (vitalSign.BloodPressure != null)
                                {
                                    foreach (GetBloodPressureList bp in vitalSign.BloodPressure)
                                    {
                                        AddLine("Blood Pressure Schedule", bp.BPMonitoringSchedule);
                                        AddLine("Blood Pressure Split Shift", bp.SplitShiftMonitoring);
                                        AddLine("Blood Pressure DX", bp.NoCorrespondingDXForBP == "true" ? "No corresponding DX" : bp.FirstCorrespondingDXForBP + " " + bp.SecondCorrespondingDXForBP);
                                    }
                                }
                                if (vitalSign.PulseReading != null)
                                {
                                    foreach (GetPulseReadingList pulse in vitalSign.PulseReading)
                                    {
                                        AddLine("Pulse Schedule", pulse.PulseMonitoringSchedule);
                                        AddLine("Pulse Split Shift", pulse.SplitShiftMonitoring);
                                        AddLine("Pulse DX", pulse.NoCorrespondingDxForPulse == "true" ? "No corresponding DX" : pulse.FirstCorrespondingDxForPulse + " " + pulse.SecondCorrespondingDxForPulse);
                                    }
                                }
                                if (vitalSign.RespirationsReading != null)
                                {
                                    foreach (GetRespirationsReadingList respiration in vitalSign.RespirationsReading)
                                    {
                                        AddLine("Respirations Schedule", respiration.RespirationsMonitoringSchedule);
                                        AddLine("Respirations Split Shift", respiration.SplitShiftMonitoring);
                                        AddLine("Respirations DX", respiration.NoCorrespondingDXForRespirations == "true" ? "No corresponding DX" : respiration.FirstCorrespondingDXForRespirations + " " + respiration.SecondCorrespondingDXForRespirations);
                                    }
                                }
                                if (vitalSign.TemperatureReading != null)
                                {
                                    foreach (GetTemperatureReadingList temperature in vitalSign.TemperatureReading)
                                    {
                                        AddLine("Temperature Schedule", temperature.TemperatureMonitoringSchedule);
                                        AddLine("Temperature Split Shift", temperature.SplitShifrMonitoring);
                                        AddLine("Temperature DX", temperature.NoCurrespondingDXForTemperature == "true" ? "No corresponding DX" : temperature.FirstCurrespondingDXForTemperature + " " + temperature.SecondCurrespondingDXForTemperature);
                                    }
                                }
                                if (vitalSign.GlucoseInformation != null)
                                {
                                    foreach (GetGlucoseInformationList glucose in vitalSign.GlucoseInformation)
                                    {
                                        AddLine("Glucose Schedule", glucose.GlucoseMonitoringSchedule);
                                        AddLine("Glucose Split Shift", glucose.SplitShift);
                                        AddLine("Glucose DX", glucose.NoCurrespondingDXForGlucose == "true" ? "No corresponding DX" : glucose.FirstCurrespondingDXForGlucose + " " + glucose.SecondCurrespondingDXForGlucose);
                                    }
                                }
                                // Unlike the other vital types, weight prints once per
                                // WeightInformation list. The loop only copies values into the
                                // strWeight fields, and the three lines after it print the last
                                // entry.
                                if (vitalSign.WeightInformation != null)
                                {
                                    foreach (GetWeightInformationList weight in vitalSign.WeightInformation)
                                    {
                                        strWeightMonitoring = weight.WeightMonitoringSchedule ?? "";
                                        strWeightSplit = weight.splitShift ?? "";
                                        strWeightFirstDX = weight.FirstCurrespondingDXForWeight ?? "";
                                        strWeightSecondDX = weight.SecondCurrespondingDXForWeight ?? "";
                                        strWeightNoDX = weight.NoCurrespondingDXForWeight ?? "";
                                    }
                                    AddLine("Weight Schedule", strWeightMonitoring);
                                    AddLine("Weight Split Shift", strWeightSplit);
                                    AddLine("Weight DX", strWeightNoDX == "true" ? "No corresponding DX" : strWeightFirstDX + " " + strWeightSecondDX);
                                }
                            }
                        }

                        // For each limitation entry, names from the twelve nested lists are
                        // collected in a fixed order. The grief and memory-loss lists contribute
                        // their Grief and MemoryLossType values instead of LimitationName.
                        if (obj.limitationData != null)
                        {
                            AddHeading("Limitations");
                            foreach (GetLimitationsListData limitation in obj.limitationData)
                            {
                                var names = new List<string>();
                                if (limitation.skinLimitation != null) foreach (var l in limitation.skinLimitation) names.Add(l.LimitationName);
                                if (limitation.genitourinaryLimitation != null) foreach (var l in limitation.genitourinaryLimitation) names.Add(l.LimitationName);
                                if (limitation.LimitationForPulmonary != null) foreach (var l in limitation.LimitationForPulmonary) names.Add(l.LimitationName);
                                if (limitation.mobilityGaitLimitation != null) foreach (var l in limitation.mobilityGaitLimitation) names.Add(l.LimitationName);
                                if (limitation.MobilityJointsAndMusclesLimitation != null) foreach (var l in limitation.MobilityJointsAndMusclesLimitation) names.Add(l.LimitationName);
                                if (limitation.MobilityParalysisLimitation != null) foreach (var l in limitation.MobilityParalysisLimitation) names.Add(l.LimitationName);
                                if (limitation.MobilityWeightBearingLimitation != null) foreach (var l in limitation.MobilityWeightBearingLimitation) names.Add(l.LimitationName);
                                if (limitation.GriefManagementMental != null) foreach (var l in limitation.GriefManagementMental) names.Add(l.Grief);
                                if (limitation.MemoryLossTypeMental != null) foreach (var l in limitation.MemoryLossTypeMental) names.Add(l.MemoryLossType);
                                if (limitation.gastrointestLimitation != null) foreach (var l in limitation.gastrointestLimitation) names.Add(l.LimitationName);
                                if (limitation.neurologyLimitation != null) foreach (var l in limitation.neurologyLimitation) names.Add(l.LimitationName);
                                if (limitation.limitationForCardiovascular != null) foreach (var l in limitation.limitationForCardiovascular) names.Add(l.LimitationName);
                                // string.Join writes null names as empty text, so a null between
                                // two names gives "x, , y". A result that is empty or whitespace
                                // is dropped by AddLine.
                                AddLine("Limitations", string.Join(", ", names));
                            }
                        }

                        if (obj.dMEUsed != null)
                        {
                            AddHeading("DME Used");
                            foreach (GetDMEListData dme in obj.dMEUsed)
                            {
                                AddLine("Device", dme.DeviceName);
                            }
                        }

                        // One heading covers both programs and prints if either list is non-null.
                        // Catheter entries come before bowel entries.
                        if (obj.catherProgram != null || obj.bowelProgram != null)
                        {
                            AddHeading("Catheter and Bowel Program");
                            if (obj.catherProgram != null)
                            {
                                foreach (GetCatherListData catheter in obj.catherProgram)
                                {
                                    AddLine("Requires Catheter", catheter.IsRequireCatheter);
                                    AddLine("Catheter Type", catheter.CatheterType);
                                    AddLine("Care Schedule", catheter.CareSchedule);
                                    AddLine("Toileting", catheter.Toileting);
                                    AddLine("Assist Level for Toileting", catheter.AssistLevelForToileting);
                                }
                            }
                            if (obj.bowelProgram != null)
                            {
                                foreach (GetBowelListData bowel in obj.bowelProgram)
                                {
                                    AddLine("BM Monitoring Schedule", bowel.BMMonitoringSchedule);
                                    AddLine("Bowel Program Schedule", bowel.BowelProgramSchedule);
                                }
                            }
                        }

                        // The heading prints when either list is present. Review entries come
                        // first, then one line per diagnosis.
                        if (obj.DxOrMedReview != null || obj.daignosis != null)
                        {
                            AddHeading("Diagnosis and Medication Review");
                            if (obj.DxOrMedReview != null)
                            {
                                foreach (GetDXMedListData review in obj.DxOrMedReview)
                                {
                                    AddLine("Any New Diagnoses", review.AnyNewDiagnoses);
                                    AddLine("DX List Updated", review.DXListUpdated);
                                    AddLine("Any Change to Medication", review.AnyChangeToMedication);
                                    AddLine("Medication Profile Updated", review.MedicationProfileUpdated);
                                    AddLine("Notes", review.Notes);
                                }
                            }
                            if (obj.daignosis != null)
                            {
                                foreach (GetDXMedListData dx in obj.daignosis)
                                {
                                    // The value is ICD10, a space and the diagnosis, with the
                                    // source added in parentheses only when DxSource is not blank.
                                    // If both main parts are null the value is " ", which AddLine
                                    // drops.
                                    AddLine("Diagnosis", dx.ICD10 + " " + dx.Diagnosis + (string.IsNullOrWhiteSpace(dx.DxSource) ? "" : " (" + dx.DxSource + ")"));
                                }
                            }
                        }

                        if (obj.Treatment != null)
                        {
                            AddHeading("Treatments");
                            foreach (GetSVTreatmentList treatment in obj.Treatment)
                            {
                                // The treatment type serves as the label, so a null type still
                                // prints, with only ": " before the company and frequency.
                                AddLine(treatment.TreatmentType, treatment.CompanyName + " " + treatment.Frequency);
                            }
                        }

                        if (obj.wound != null)
                        {
                            AddHeading("Wound Care");
                            foreach (GetWoundCareEList wound in obj.wound)
                            {
                                AddLine("Does Have Wound", wound.DoesHaveWound);
                                AddLine("Decubitis Level", wound.DecubitisLevel);
                                AddLine("Location of Wound", wound.LocationOfWound);
                                AddLine("Treatment Plan", wound.TreatmentPlan);
                                AddLine("Wound Treated By", wound.WoundTreatingBy);
                            }
                        }

                        // bodyReview prints under this heading only when one of the two review
                        // lists is non-null. Both list types print the same way: the label comes
                        // from BodyReview and the value from IsBodyReview and ReviewNotes.
                        if (obj.SvBodyReview != null || obj.SvBodyReviewQuestion != null)
                        {
                            AddHeading("Body Systems Review");
                            AddLine("Body Review", obj.bodyReview);
                            if (obj.SvBodyReview != null)
                            {
                                foreach (GetBodyReviews review in obj.SvBodyReview)
                                {
                                    AddLine(review.BodyReview, review.IsBodyReview + " " + review.ReviewNotes);
                                }
                            }
                            if (obj.SvBodyReviewQuestion != null)
                            {
                                foreach (GetBodyReviewQuestions review in obj.SvBodyReviewQuestion)
                                {
                                    AddLine(review.BodyReview, review.IsBodyReview + " " + review.ReviewNotes);
                                }
                            }
                        }

                        // The three record-level goal fields appear only when goalsAndTeaching is
                        // non-null, and they come before the lines for each goal entry.
                        if (obj.goalsAndTeaching != null)
                        {
                            AddHeading("Goals and Teaching");
                            AddLine("Goals at Admission", obj.GoalsAtAdmission);
                            AddLine("Goal Status at the Time of Visit", obj.GoalStatusAtTheTimeOfVisit);
                            AddLine("Consent Goal", obj.consentGoal);
                            foreach (GetGoalsTeachListData goals in obj.goalsAndTeaching)
                            {
                                AddLine("Goals", goals.Goals);
                                AddLine("Teaching Provided", goals.TeachingProvided);
                                AddLine("Verbalized Understanding", goals.VerbalizedUnderstanding);
                                AddLine("Client Participates in Care Plan", goals.IsClientParticipatesInCarePlan);
                                AddLine("Overall Needs Are Being Met", goals.OverallNeedsAreBeingMet);
                            }
                        }

                        if (obj.ClientNeedsOrProgressInformation != null)
                        {
                            AddHeading("Client Needs and Progress");
                            foreach (GetNeedsProgressListData needs in obj.ClientNeedsOrProgressInformation)
                            {
                                AddLine("Appears in Good Hygiene", needs.DoesAppearInGoodHygiene);
                                AddLine("Hygiene Details", needs.HygieneDetails);
                                AddLine("Residence Clean, Pest Free, Safe for Ambulation", needs.IsResidenceCleanPestFreeSareForAmbulation);
                                AddLine("Ambulation Details", needs.AmbulationDetails);
                                AddLine("Weight Remained Stable", needs.WeightRemainedStable);
                                AddLine("Weight Detail", needs.WeightDetail);
                                AddLine("Nutritional Need Being Met", needs.NutritionalNeedBeingMet);
                                AddLine("Nutrition Detail", needs.NutritionDetail);
                                AddLine("Social and Psychological Need Being Met", needs.SocialAndPsychologicalNeedBeingMet);
                                AddLine("Social and Psychological Details", needs.SocialAndPsychologicalDetails);
                                AddLine("Current Care Plan Meets the Need", needs.CurrentCarePlanMeetTheNeed);
                                AddLine("Care Plan Detail", needs.CarePlanDetail);
                                AddLine("Condition or Disease", needs.ConditionOrDisease);
                            }
                            // Care plan effects are nested inside this section, so they are left
                            // out whenever ClientNeedsOrProgressInformation is null, even if
                            // carePlanEffectList has entries.
                            if (obj.carePlanEffectList != null)
                            {
                                foreach (GetEffectList effect in obj.carePlanEffectList)
                                {
                                    AddLine("Current Care Plan Effect", effect.CurrentCarePlanEffect);
                                }
                            }
                        }

                        if (obj.SatisfactionInformation != null)
                        {
                            AddHeading("Satisfaction");
                            foreach (GetSatisfactionListData satisfaction in obj.SatisfactionInformation)
                            {
                                // Aide names are listed before the ratings of the same
                                // satisfaction entry.
                                if (satisfaction.AideNameList != null)
                                {
                                    foreach (GetSatisfactionAideList aide in satisfaction.AideNameList)
                                    {
                                        AddLine("Aide", aide.AideName);
                                    }
                                }
                                AddLine("Aide Punctuality", satisfaction.AidePunctuality);
                                AddLine("Aide Professionalism", satisfaction.AideProfessionalism);
                                AddLine("Schedule Adherence", satisfaction.ScheduleAdherence);
                                AddLine("Universal Precautions", satisfaction.UniversalPrecations);
                                AddLine("Aide Communication", satisfaction.AideCommunication);
                                AddLine("Aide Confidentiality", satisfaction.AideConfidentiality);
                                AddLine("Care Plan Adherence", satisfaction.CarePlanAdherence);
                                AddLine("Notes", satisfaction.Notes);
                            }
                        }

                        if (obj.communicationData != null)
                        {
                            AddHeading("Communication");
                            foreach (GetCommunicationData communication in obj.communicationData)
                            {
                                // People are joined with ", " into one Shared With line. There is
                                // no such line when sharedWithList is null, or, through AddLine,
                                // when the joined names are blank.
                                if (communication.sharedWithList != null)
                                {
                                    var people = new List<string>();
                                    foreach (GetCommunicationPeople person in communication.sharedWithList)
                                    {
                                        people.Add(person.People);
                                    }
                                    AddLine("Shared With", string.Join(", ", people));
                                }
                                AddLine("Narrative", communication.NarrativeInforamtion);
                            }
                        }

                        if (obj.DischargePlanning != null)
                        {
                            AddHeading("Discharge Planning");
                            foreach (GetDischargePlanningData discharge in obj.DischargePlanning)
                            {
                                AddLine("Can Client Participate in the Discharge Planning Process", discharge.CanClientParticipateInTheDischargePlanningProcess);
                                AddLine("Why Not", discharge.WhyNotClientCanParticipateInDischargePlan);
                                AddLine("Is Family Present and Participating", discharge.IsFamilyPresentAndParticipatingInThePlanningProcess);
                                AddLine("Name of Family Member", discharge.NameOfFamilyMember);
                                AddLine("Client Health Prognosis", discharge.ClientHealthPrognosis);
                                // Arrangement and specifics are joined by a space; if both are
                                // null the value is " ", and the line is dropped.
                                AddLine("First Preference", discharge.ChoiceOfArrangementOfFirstPreference + " " + discharge.SpecificsOfFirstPreference);
                                AddLine("Second Preference", discharge.ChoiceOfArrangementOfSecondPreference + " " + discharge.SpecificsOfSecondPreference);
                            }
                        }

                        if (obj.photoList != null)
                        {
                            AddHeading("Photos");
                            foreach (GetPhotoListData photo in obj.photoList)
                            {
                                // Only the photo's PhatoType text is printed; no image is
                                // downloaded for photos.
                                AddLine("Photo", photo.PhatoType);
                            }
                        }

                        // All agency addresses go into one footer paragraph. Each entry appends
                        // the company, the address lines, city, state and zip, then a line break
                        // and the contact number, with no separator before the next entry.
                        paragraph = section.HeadersFooters.Footer.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        if (obj.agencyAddress != null)
                        {
                            foreach (GetAgencyAddressData agencyData in obj.agencyAddress)
                            {
                                paragraph.AppendText(agencyData.CompanyName + " " + agencyData.Address + " " + agencyData.AddressLine + " " + agencyData.City + ", " + agencyData.State + " " + agencyData.Zip + "\n" + agencyData.ContactNo).CharacterFormat.FontSize = 10;
                            }
                        }
                        // Paragraphs[0] is the first footer paragraph. Centering it matches the
                        // alignment set on the paragraph added above when that paragraph is the
                        // footer's first.
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        // Signature images are left out of the physical copy, which is signed by
                        // hand; dates and names are printed either way.
                        try
                        {
                            // All client signature entries share this one paragraph, with 25
                            // points of space above it. Any exception here, such as an unparsable
                            // signDate or a failed download, goes to the empty catch: later
                            // entries in this block are skipped, but the rest of the document
                            // still renders.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.BeforeSpacing = 25;
                            if (obj.signature != null)
                            {
                                foreach (GetSignatureListData signList in obj.signature)
                                {
                                    // An image is downloaded only for a non-blank URL on a copy
                                    // that is not physical. The 50 by 70 picture is placed inline
                                    // before the date text.
                                    if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                                    {
                                        var ms = await (cl.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync());
                                        IWPicture picture = paragraph.AppendPicture(ms);
                                        picture.Height = 50;
                                        picture.Width = 70;
                                    }
                                    // The date comes from the signature entry, but the name
                                    // printed after it is the record's client name, not a name
                                    // from the entry.
                                    if (!string.IsNullOrWhiteSpace(signList.signDate))
                                    {
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        paragraph.AppendText("\t" + DateTime.Parse(signList.signDate).ToString("MM-dd-yyyy") + "\t\t                " + obj.LastName + ", " + obj.FirstName).CharacterFormat.FontSize = 10;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.LeftIndent = (float)3.4;
                        paragraph.ParagraphFormat.AfterSpacing = 25;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        // A bold label row under the client signatures. It uses the same tab stop
                        // and spacing as the date-and-name text above, so the columns line up.
                        text = paragraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
                        text.CharacterFormat.FontSize = 10;
                        text.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.LeftIndent = (float)5.4;
                        paragraph.ParagraphFormat.BeforeSpacing = 20;
                        // Cleared for each record so that a previous record's designation cannot
                        // label this one.
                        designation = "";
                        try
                        {
                            if (obj.signature != null)
                            {
                                foreach (GetSignatureListData signList in obj.signature)
                                {
                                    // Assigned before the URL and name checks, so each entry
                                    // overwrites it and the last entry wins, even one without a
                                    // nurse signature.
                                    designation = signList.designation;
                                    if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                                    {
                                        var ms = await (cl.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync());
                                        IWPicture picture = paragraph.AppendPicture(ms);
                                        picture.Height = 50;
                                        picture.Width = 70;
                                    }
                                    // Printing depends on nurseName alone. signDate is then parsed
                                    // as it stands, and a blank or unparsable value throws into
                                    // the empty catch, which skips the remaining entries of this
                                    // block.
                                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                    {
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        paragraph.AppendText("\t" + DateTime.Parse(signList.signDate).ToString("MM-dd-yyyy") + "\t\t                " + signList.nurseName).CharacterFormat.FontSize = 10;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.LeftIndent = (float)3.4;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        // The designation fills both the signature label and the right-hand
                        // column; when it is empty, the row reads " Signature" and ends in blank
                        // text.
                        text = paragraph.AppendText(designation + " Signature\tDate Signed \t\t                " + designation);
                        text.CharacterFormat.FontSize = 10;
                        text.CharacterFormat.Bold = true;

                        // Conversion has to happen before the Word document is disposed. The
                        // renderer and the document are released only once the PdfDocument exists.
                        DocIORenderer renderer = new DocIORenderer();
                        PdfDocument pdfDocument = renderer.ConvertToPDF(document);
                        renderer.Dispose();
                        document.Dispose();
                        // Rewinding to position 0 lets ISave.Save read the PDF from the start,
                        // because saving leaves the stream positioned at its end.
                        pdfDocument.Save(stream);
                        stream.Position = 0;
                        pdfDocument.Close();

                        // Every record is passed to Save under the same name,
                        // "Supervisory_Visit.pdf".
                        await DependencyService.Get<ISave>().Save("Supervisory_Visit.pdf", "application/pdf", stream);

                        // The name returned by Get_PDFFileStream is appended to a fixed storage
                        // base URL to form the link that is posted.
                        var fileName = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Supervisory_Visit.pdf");
                        var url = "https://storage.example/media/" + fileName;
                        // docName comes from Settings.AssessmentDate, not from the record.
                        // uploadPDFUrl catches and tracks its own exceptions, so an upload failure
                        // does not stop the loop or reach the catch below.
                        await uploadPDFUrl(url, "Supervisory_Visit_" + Settings.AssessmentDate + ".pdf", isClientReport);
                    }
                }
            }
            catch (Exception ex)
            {
                // Tracked under the user's email with the message, stack trace and the class and
                // method name, which keeps these events apart from the upload events sent by
                // uploadPDFUrl.
                Analytics.Client.Track(Settings.Email, "Exception", new Properties()
                {
                    { "User Email", Settings.Email},
                    { "Exception Message", ex.Message },
                    { "Exception ", ex.StackTrace },
                    { "Exception Class", "Print_SupervisoryVisits/PrintSVData" }
                });
            }
        }
    }
}
