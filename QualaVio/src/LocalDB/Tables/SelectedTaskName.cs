/*
 * Describes one selected task name under the JsonProperty column names. When saving, DBConnection
 * reuses the Id of an existing row with the same TabName and AppointmentId, so saving again
 * overwrites that row.
 */
using Newtonsoft.Json;

namespace QualaVio.LocalDB.Tables
{
    public class SelectedTaskName
    {
        private string id;
        private string tabName { get; set; }
        private string appointmentId { get; set; }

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
    }
}
