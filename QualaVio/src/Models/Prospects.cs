/*
 * Holds one prospect or cached agency client as flat fields. Newtonsoft serializes them under
 * their exact names, so these snake_case names are the JSON keys that Routes.SubmitProspect sends.
 * Nearly every value, including dates, amounts and most flags, is a string and is passed through
 * unparsed; only attached_communities, bill_override and paper_bill_override are bools. Unset
 * strings go out as JSON null and unset bools as false.
 */
namespace QualaVio.Models
{
    /// <summary>
    /// A client prospect as the Add Prospect page submits it, and a cached client of the agency.
    /// </summary>
    public class Prospects
    {
        public string address1 { get; set; }
        public string address2 { get; set; }
        /// <summary>
        /// Balances and amounts are strings, so no numeric range or format is checked on this side.
        /// </summary>
        public string agency_balance { get; set; }
        public string agency_cd { get; set; }
        public string agency_client_status { get; set; }
        public string agency_type { get; set; }
        public string agency_worker_id { get; set; }
        public string am_location_cd { get; set; }
        public string approps_amt_used { get; set; }
        /// <summary>
        /// A bool, so it is always sent as true or false, never null; an unset value reads as
        /// false.
        /// </summary>
        public bool attached_communities { get; set; }
        public string balance { get; set; }
        public string balance_limit { get; set; }
        public bool bill_override { get; set; }
        public string biller_id { get; set; }
        public string broker_commission { get; set; }
        public string cancellation_date { get; set; }
        public string cancellation_reason { get; set; }
        public string city { get; set; }
        /// <summary>
        /// Date and time fields are plain strings with no imposed format, so whatever the caller
        /// sets is sent as is.
        /// </summary>
        public string contacted_date { get; set; }
        public string created_date { get; set; }
        public string created_time { get; set; }
        public string diagnosis { get; set; }
        public string dob { get; set; }
        public string effect_id { get; set; }
        public string effect_update_date { get; set; }
        public string email { get; set; }
        public string enddate { get; set; }
        public string exp_monthly_value { get; set; }
        public string external_id { get; set; }
        public string finder_code { get; set; }
        public string first_name { get; set; }
        public string funder_id { get; set; }
        public string gender { get; set; }
        public string health_insurance_num { get; set; }
        public string hospital { get; set; }
        public string hours_per_week { get; set; }
        public string housing_arrangement { get; set; }
        public string last_name { get; set; }
        public string living_alone { get; set; }
        public string medicaid_bene_overview { get; set; }
        public string medicaid_case_cd { get; set; }
        public string medicaid_county_cd { get; set; }
        public string medicaid_id { get; set; }
        public string medicaid_phone_available { get; set; }
        public string medicaid_phone_num { get; set; }
        public string member_id { get; set; }
        public string modified { get; set; }
        public string modified_date { get; set; }
        public string modified_time { get; set; }
        public string monthly_income { get; set; }
        public string nursing_home { get; set; }
        public string other { get; set; }
        /// <summary>
        /// Like bill_override, this defaults to false when not set.
        /// </summary>
        public bool paper_bill_override { get; set; }
        public string personal_care_home { get; set; }
        public string phone1 { get; set; }
        public string phone2 { get; set; }
        public string physcian_id_cd { get; set; }
        public string physician_name { get; set; }
        public string referred_by { get; set; }
        public string referred_by_type { get; set; }
        public string referred_contact_id { get; set; }
        public string seed_str { get; set; }
        public string ssn { get; set; }
        public string state { get; set; }
        public string system_id { get; set; }
        public string walkin_date { get; set; }
        public string with_others { get; set; }
        public string zip { get; set; }
        /// <summary>
        /// Its place at the end affects only the order of keys in the output, not how a reply
        /// binds.
        /// </summary>
        public string agency_client_id { get; set; }
    }
}
