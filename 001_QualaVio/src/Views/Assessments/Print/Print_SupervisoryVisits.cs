using QualaVio.Models;
using QualaVio.Models.OtherModels;
using QualaVio.Views.Assessments.Print;
using Syncfusion.DocIO.DLS;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Print
{
    public partial class Print_SupervisoryVisits
    {
        private int clientIndex;

        private bool flagPhysical;

        private bool isClientReport;

        /// <summary>
        /// isEnglish starts true, and the constructor leaves it unchanged.
        /// </summary>
        private bool isEnglish = true;

        /// <summary>
        /// The weight, level, date and designation strings start empty rather than null, so they
        /// can be joined or compared before anything fills them.
        /// </summary>
        private string strWeightMonitoring = "";

        private string strWeightFirstDX = "";

        private string strWeightSplit = "";

        private string strWeightSecondDX = "";

        private string strWeightNoDX = "";

        private string strCurrentLevel = "";

        private string strVisitDate = "";

        private string strReportId = "";

        private string designation = "";

        GetClientsData getClientsData = new GetClientsData();

        /// <summary>
        /// The constructor only stores its arguments and checks none of them, so clientIndex is not
        /// range-checked and strReportId may arrive null.
        /// </summary>
        public Print_SupervisoryVisits(int clientIndex,bool flagPhysical,string strReportId,bool isClientReport)
        {
            this.flagPhysical = flagPhysical;

            this.clientIndex = clientIndex;

            this.strReportId = strReportId;

            this.isClientReport = isClientReport;
        }
    }
}
