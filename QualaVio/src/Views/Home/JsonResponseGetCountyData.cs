using QualaVio.Utils.Models;

namespace QualaVio.Views.Home
{
    /// <summary>
    /// Reply of the county lookup by zip code, of the referrer lists and of the new prospect: the
    /// counties come in countyList, the referrers in dataList or list.
    /// </summary>
    public class JsonResponseGetCountyData
    {
        public string ResponseCode { get; set; }
        public string ResponseMessage { get; set; }
        public string[] countyList { get; set; }
        public JsonResponseGet_RfrSources[] dataList { get; set; }
        public JsonResponseGet_RfrSources[] list { get; set; }
    }
}
