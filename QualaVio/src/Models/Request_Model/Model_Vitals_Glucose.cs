using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// Glucose readings posted together; the page Adds its one reading to DataList.
    /// </summary>
    public class Model_Vitals_Glucose
    {
        public List<AddDataGlucose> DataList = new List<AddDataGlucose>();
    }
}
