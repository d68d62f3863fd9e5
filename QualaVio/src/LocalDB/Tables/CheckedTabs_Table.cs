/*
 * Describes one row of the local checked-tabs table: which tab of which appointment it records,
 * whether that tab is checked, a tab count kept as text, and a list of AddCheckTabs items. The
 * JsonProperty names are the column names used by the serializer and the sync store. Id is the row
 * key that DBConnection copies from a matching row before updating it.
 */
using QualaVio.Models.OtherModels;
using Newtonsoft.Json;
using System.Collections.Generic;


namespace QualaVio.LocalDB.Tables
{
    public class CheckedTabs_Table
    {
        /// <summary>
        /// The private members serve only as backing storage for the public properties below, which
        /// carry the JSON names.
        /// </summary>
        private string id;
        private string tabName { get; set; }
        private bool isTabChecked { get; set; }
        private string noOfTabs { get; set; }
        private string appointmentId { get; set; }
        private List<AddCheckTabs> listCheckedTabs { get; set; }

        [JsonProperty(PropertyName = "listCheckedTabs")]
        public List<AddCheckTabs> ListCheckedTabs
        {
            get { return this.listCheckedTabs; }
            set { this.listCheckedTabs = value; }
        }

        [JsonProperty(PropertyName = "id")]
        public string Id
        {
            get { return this.id; }
            set { this.id = value; }                                                
        }

        [JsonProperty(PropertyName = "appointmentId")]
        public string AppointmentId
        {
            get { return this.appointmentId; }
            set { this.appointmentId = value; }
        }

        [JsonProperty(PropertyName = "tabName")]
        public string TabName
        {
            get { return this.tabName; }
            set { this.tabName = value; }
        }

        [JsonProperty(PropertyName = "isTabChecked")]
        public bool IsTabChecked
        {
            get { return this.isTabChecked; }
            set { this.isTabChecked = value; }
        }

        [JsonProperty(PropertyName = "noOfTabs")]
        public string NoOfTabs
        {
            get { return this.noOfTabs; }
            set { this.noOfTabs = value; }
        }



    }
}
