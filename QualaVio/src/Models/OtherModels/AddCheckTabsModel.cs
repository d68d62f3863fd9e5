/*
 * Plain data holders: a container model owns a list of tab entries, each with a name, a checked
 * flag and several counts.
 */
using System.Collections.Generic;

namespace QualaVio.Models.OtherModels
{
    public class CheckTabsModel
    {
        /// <summary>
        /// Starts empty, so a new model can be iterated without a null check.
        /// </summary>
        public List<AddCheckTabs> DataList = new List<AddCheckTabs>();


        public CheckTabsModel()
        {

        }
    }
    public class AddCheckTabs
    {
        public string appointemtnId { get; set; }
        public string tabName { get; set; }
        public bool isTabChecked { get; set; }
        /// <summary>
        /// Static, so every AddCheckTabs instance shares this one list.
        /// </summary>
        public static List<NoOfAddedCheckTabs> NoOfTabsList = new List<NoOfAddedCheckTabs>();
        public string noOfTabs { get; set; }
        public int noOfexam_Vitals { get; set; }
        public int noOfSkilled_Vitals { get; set; }
        public int examTabCount { get; set; }
        public int supervisoryTabCount { get; set; }
    }
    public class NoOfAddedCheckTabs
    {
        public string noOfTabs { get; set; }
    }
}
