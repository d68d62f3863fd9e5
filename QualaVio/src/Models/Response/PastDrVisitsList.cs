/*
 * Holds one past physician visit with its creation metadata and appointment details.
 */
namespace QualaVio.Models.Response
{
    public class PastDrVisitsList
    {
        public string createdOn { get; set; }
        public string createdBy { get; set; }
        public string PhysicianName { get; set; }
        public string Speciality { get; set; }
        public string PhysicianAppointment { get; set; }
        public string DateOfAppointment { get; set; }
        public string ReasonForAppointment { get; set; }
        public string AnyChangesInLastAppointment { get; set; }
        /// <summary>
        /// Several values have two spellings, such as AnyChanges and ReasonForAppt. Each binds only
        /// its own key, and the others stay null.
        /// </summary>
        public string AnyChanges { get; set; }
        public string DescribeTheChange { get; set; }
        public string ReasonForAppt { get; set; }
        public string ChangesDetails { get; set; }
    }
}
