/*
 * Describes one stored notification: its alert text, an email, a read flag and a date, all kept as
 * strings under the JsonProperty column names. DBConnection inserts a row when Id is null and
 * updates it otherwise, and lists only rows whose FlagRead is "UnRead".
 */
using Newtonsoft.Json;

namespace QualaVio.LocalDB.Tables
{
    public class NotificationTable
    {
        private string alert;
        private string id;
        private string emailID;
        private string flagRead;
        private string notifDate;

        [JsonProperty(PropertyName = "id")]
        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        [JsonProperty(PropertyName = "alert")]
        public string Alert
        {
            get { return this.alert; }
            set { this.alert = value; }
        }

        [JsonProperty(PropertyName = "flagRead")]
        public string FlagRead
        {
            get { return this.flagRead; }
            set { this.flagRead = value; }
        }
        [JsonProperty(PropertyName = "emailID")]
        public string EmailID
        { 
            get { return this.emailID; }
            set { this.emailID = value; }
        }

        [JsonProperty(PropertyName = "notifDate")]
        public string NotifDate
        {
            get { return this.notifDate; }
            set { this.notifDate = value; }
        }
    }
}
