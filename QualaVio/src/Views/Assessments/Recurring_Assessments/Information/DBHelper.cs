using System.Collections.Generic;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    /// <summary>
    /// In-memory store shared by the Demographics form and AddAddress: the other contacts whose
    /// addresses were entered, and the last one AddAddress returned (guidResult), which the form
    /// reads once and clears.
    /// </summary>
    public class DBHelper
    {
        public static DBHelper _sqlite = new DBHelper();

        public CareClientAddressList CareClientAddresses { get; } = new CareClientAddressList();
    }

    public class CareClientAddressList : List<CareClientOtherContacts>
    {
        public object guidResult { get; set; }
    }
}
