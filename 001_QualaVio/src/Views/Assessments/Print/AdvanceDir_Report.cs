using System;
using System.Net.Http;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using QualaVio.Utils;
using Syncfusion.DocIO.DLS;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Print
{
    public class AdvanceDir_Report
    {
        private bool isClientReport;
        private int clientIndex;
        private bool flagPhysical;
        private string strReportId = "";

        public AdvanceDir_Report(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }

        /// <summary>
        /// Capitalizes only the first character and leaves the rest unchanged. Null input returns
        /// null rather than throwing.
        /// </summary>
        public string FirstLetterToUpper(string str)
        {
            if (str == null)
                return null;

            if (str.Length > 1)
                return char.ToUpper(str[0]) + str.Substring(1);

            // This is reached only for strings of length 0 or 1. For example, "a" becomes "A" and
            // "" stays "".
            return str.ToUpper();
        }
    }
}
