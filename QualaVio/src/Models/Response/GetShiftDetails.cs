/*
 * Describes a response whose dataList holds, for each uuid and name, poc options, last shift
 * records and call types, with rates and ids kept as strings throughout. LastShiftDetails.poc is
 * an array of GetPOCList items with name and id, while GetLastShiftList keeps poc and pocId as two
 * separate strings.
 */
namespace QualaVio.Models.Response
{
    public class GetShiftDetails
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public LastShiftDetails[] dataList { get; set; }
    }
    public class LastShiftDetails
    {
        public string uuid { get; set; }
        public string name { get; set; }
        public GetPOCList[] poc { get; set; }
        public GetLastShiftList[] lastShiftDetails { get; set; }
        public GetCallTypes[] callTypes { get; set; }
    }

    public class GetPOCList
    {
        public string name { get; set; }
        public string id { get; set; }
    }
    /// <summary>
    /// The rate and payroll ids are named MgmtRatesId and MgmtPayrollId here but mgmtRateId and
    /// mgmtPayrollId in GetCallTypes, so mapping code must name each property explicitly.
    /// </summary>
    public class GetLastShiftList
    {
        public string callType { get; set; }
        public string callTypeId { get; set; }
        public string caregiveruuid { get; set; }
        public string caregiver { get; set; }
        public string startDate { get; set; }
        public string startTime { get; set; }
        public string endDate { get; set; }
        public string endTime { get; set; }
        public string ClientLocationId { get; set; }
        public string billRate { get; set; }
        public string payRate { get; set; }
        public string poc { get; set; }
        public string MgmtPayrollId { get; set; }
        public string pocId { get; set; }
        public string MgmtRatesId { get; set; }
    }

    /// <summary>
    /// Bill and pay rates are strings, so comparing or summing them needs parsing first.
    /// </summary>
    public class GetCallTypes
    {
        public string name { get; set; }
        public string id { get; set; }
        public string billRate { get; set; }
        public string payRate { get; set; }
        public string RateType { get; set; }
        public string mgmtRateId { get; set; }
        public string mgmtPayrollId { get; set; }
    }
}
