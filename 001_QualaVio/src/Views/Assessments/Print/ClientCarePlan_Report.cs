using System.Collections.Generic;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Views.Assessments.Recurring_Assessments.History;
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Print
{
    public partial class ClientCarePlan_Report
    {
        private int clientIndex;
        private bool flagPhysical;
        /// <summary>
        /// Starts as an empty string rather than null, but the constructor overwrites it with
        /// whatever the caller passes, null included.
        /// </summary>
        private string strReportId = "";
        private string logoImage = "";

        private GetClientsData getClientsData = new GetClientsData();

        private List<GetClientsData.AgencyAddressClientData> agencyAddressCall =
            new List<GetClientsData.AgencyAddressClientData>();

        private GetClientsData.Print_ClientInfo clientInfo;

        /// <summary>
        /// Stays null until a care plan is assigned, so any code reading it must handle the null
        /// case.
        /// </summary>
        private Res_CarePlanResponse
            CarePlan_Nurse = null;

        private Schedule_DataList
            dataSchedule;

        private TreatAllergiesList
            treat;

        private List<Surgical_History.Surgery> surgeries = new List<Surgical_History.Surgery>();

        private bool isClientReport = false;

        private GetClientsData.ReportsLimitations reportLimit;
        /// <summary>
        /// These date and support-need strings start empty, so a missing value reads as blank
        /// rather than null.
        /// </summary>
        private string dtReAssessment = "";
        private string strTransportation = "";
        private string strHouseKeep = "";
        private string strTelephone = "";
        private string strBathingAssist = "";
        private string strAssessmentDate = "";

        /// <summary>
        /// Only stores the four arguments; nothing is loaded here, so the other fields keep their
        /// start values until assigned later in this partial class.
        /// </summary>
        public ClientCarePlan_Report(int clientIndex, bool flagPhysical,string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }
    }
}
