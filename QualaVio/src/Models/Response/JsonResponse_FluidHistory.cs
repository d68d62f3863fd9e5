/*
 * Wraps a code and message around past fluid-restriction entries; both the restriction flag and
 * CCsPerDay are strings, so numeric use of CCsPerDay needs parsing.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponse_FluidHistory
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public PastFluidRestrictionsList[] list { get; set; }

    }

    public class PastFluidRestrictionsList
    {
        public string CareClientUUID { get; set; }

        public string createdBy { get; set; }

        public string createdOn { get; set; }

        public string IsClientOnFluidRestriction { get; set; }
        public string CCsPerDay { get; set; }
    }

}
