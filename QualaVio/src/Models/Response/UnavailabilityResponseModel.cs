namespace QualaVio.Models.Response
{
    /// <summary>
    /// Reply of the caregiver unavailability lookup for a shift day; the shifts page creates one
    /// but reads nothing from it.
    /// </summary>
    public class UnavailabilityResponseModel
    {
    }
}
