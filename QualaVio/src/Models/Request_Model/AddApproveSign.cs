using System.Collections.Generic;
namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// Body of AssessorsSignatureWS/addAppointmentsNurseApproval: the approving employee, the
    /// signature image's address and the shifts it approves.
    /// </summary>
    public class AddApproveSign
    {
        public string createdBy { get; set; }
        public string assessorsUUID { get; set; }
        public string approvalTime { get; set; }
        public string url { get; set; }
        public List<AddApprovedSign> assessorSignatureList { get; set; }
    }
}
