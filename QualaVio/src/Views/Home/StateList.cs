/*
 * Builds one shared list of US state names paired with their two-letter codes for address forms.
 * The list lives in a static field, so every StateList instance reads and fills the same
 * collection. AddStates appends 51 entries in a fixed order, alphabetical by name, without
 * checking what the list already holds. Anyone enumerating the list sees that same order.
 */
using System.Collections.Generic;

namespace QualaVio.Views.Home
{
    /// <summary>
    /// The US states for the address forms. AllStatesList is shared; callers clear it before
    /// AddStates fills it again.
    /// </summary>
    public class StateList
    {
        /// <summary>
        /// Static and created once per application domain, so it starts empty and keeps whatever is
        /// added for the life of the process. Clearing or reassigning it changes what every reader
        /// sees at once. Its ListStatesModel items get their StateName and StateCode only through
        /// the object initializers below.
        /// </summary>
        public static List<ListStatesModel> AllStatesList = new List<ListStatesModel>();

        /// <summary>
        /// Writes only to the static list, so it makes no difference which StateList instance calls
        /// it. Each call adds 51 items on top of the current contents. On an empty list it ends
        /// with 51; a second call without clearing ends with 102, with every name appearing twice.
        /// </summary>
        public void AddStates()
        {
            // Each entry pairs a full name with a two-letter uppercase code. No code repeats
            // within one fill, so either field identifies an entry as long as the list has been
            // filled only once.
            AllStatesList.Add(new ListStatesModel { StateName = "Alabama", StateCode = "AL" });
            AllStatesList.Add(new ListStatesModel { StateName = "Alaska", StateCode = "AK" });
            AllStatesList.Add(new ListStatesModel { StateName = "Arizona", StateCode = "AZ" });
            AllStatesList.Add(new ListStatesModel { StateName = "Arkansas", StateCode = "AR" });
            AllStatesList.Add(new ListStatesModel { StateName = "California", StateCode = "CA" });
            AllStatesList.Add(new ListStatesModel { StateName = "Colorado", StateCode = "CO" });
            AllStatesList.Add(new ListStatesModel { StateName = "Connecticut", StateCode = "CT" });
            AllStatesList.Add(new ListStatesModel { StateName = "Delaware", StateCode = "DE" });
            // The District of Columbia is included and sorted by its full name, so it sits between
            // Delaware and Florida and brings the total to 51.
            AllStatesList.Add(new ListStatesModel { StateName = "District of Columbia", StateCode = "DC" });
            AllStatesList.Add(new ListStatesModel { StateName = "Florida", StateCode = "FL" });
            AllStatesList.Add(new ListStatesModel { StateName = "Georgia", StateCode = "GA" });
            AllStatesList.Add(new ListStatesModel { StateName = "Hawaii", StateCode = "HI" });
            AllStatesList.Add(new ListStatesModel { StateName = "Idaho", StateCode = "ID" });
            AllStatesList.Add(new ListStatesModel { StateName = "Illinois", StateCode = "IL" });
            AllStatesList.Add(new ListStatesModel { StateName = "Indiana", StateCode = "IN" });
            AllStatesList.Add(new ListStatesModel { StateName = "Iowa", StateCode = "IA" });
            AllStatesList.Add(new ListStatesModel { StateName = "Kansas", StateCode = "KS" });
            AllStatesList.Add(new ListStatesModel { StateName = "Kentucky", StateCode = "KY" });
            AllStatesList.Add(new ListStatesModel { StateName = "Louisiana", StateCode = "LA" });
            AllStatesList.Add(new ListStatesModel { StateName = "Maine", StateCode = "ME" });
            AllStatesList.Add(new ListStatesModel { StateName = "Maryland", StateCode = "MD" });
            AllStatesList.Add(new ListStatesModel { StateName = "Massachusetts", StateCode = "MA" });
            AllStatesList.Add(new ListStatesModel { StateName = "Michigan", StateCode = "MI" });
            AllStatesList.Add(new ListStatesModel { StateName = "Minnesota", StateCode = "MN" });
            AllStatesList.Add(new ListStatesModel { StateName = "Mississippi", StateCode = "MS" });
            AllStatesList.Add(new ListStatesModel { StateName = "Missouri", StateCode = "MO" });
            AllStatesList.Add(new ListStatesModel { StateName = "Montana", StateCode = "MT" });
            AllStatesList.Add(new ListStatesModel { StateName = "Nebraska", StateCode = "NE" });
            AllStatesList.Add(new ListStatesModel { StateName = "Nevada", StateCode = "NV" });
            AllStatesList.Add(new ListStatesModel { StateName = "New Hampshire", StateCode = "NH" });
            AllStatesList.Add(new ListStatesModel { StateName = "New Jersey", StateCode = "NJ" });
            AllStatesList.Add(new ListStatesModel { StateName = "New Mexico", StateCode = "NM" });
            AllStatesList.Add(new ListStatesModel { StateName = "New York", StateCode = "NY" });
            AllStatesList.Add(new ListStatesModel { StateName = "North Carolina", StateCode = "NC" });
            AllStatesList.Add(new ListStatesModel { StateName = "North Dakota", StateCode = "ND" });
            AllStatesList.Add(new ListStatesModel { StateName = "Ohio", StateCode = "OH" });
            AllStatesList.Add(new ListStatesModel { StateName = "Oklahoma", StateCode = "OK" });
            AllStatesList.Add(new ListStatesModel { StateName = "Oregon", StateCode = "OR" });
            AllStatesList.Add(new ListStatesModel { StateName = "Pennsylvania", StateCode = "PA" });
            AllStatesList.Add(new ListStatesModel { StateName = "Rhode Island", StateCode = "RI" });
            AllStatesList.Add(new ListStatesModel { StateName = "South Carolina", StateCode = "SC" });
            AllStatesList.Add(new ListStatesModel { StateName = "South Dakota", StateCode = "SD" });
            AllStatesList.Add(new ListStatesModel { StateName = "Tennessee", StateCode = "TN" });
            AllStatesList.Add(new ListStatesModel { StateName = "Texas", StateCode = "TX" });
            AllStatesList.Add(new ListStatesModel { StateName = "Utah", StateCode = "UT" });
            AllStatesList.Add(new ListStatesModel { StateName = "Vermont", StateCode = "VT" });
            AllStatesList.Add(new ListStatesModel { StateName = "Virginia", StateCode = "VA" });
            AllStatesList.Add(new ListStatesModel { StateName = "Washington", StateCode = "WA" });
            AllStatesList.Add(new ListStatesModel { StateName = "West Virginia", StateCode = "WV" });
            AllStatesList.Add(new ListStatesModel { StateName = "Wisconsin", StateCode = "WI" });
            // Wyoming is the last entry added, so after one call on an empty list it sits at index
            // 50.
            AllStatesList.Add(new ListStatesModel { StateName = "Wyoming", StateCode = "WY" });
        }
    }
}
