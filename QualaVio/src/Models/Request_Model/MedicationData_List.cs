/*
 * Declares no members, so it serializes to an empty JSON object.
 */
namespace QualaVio.Models.Request_Model
{
    public class MedicationData_List
    {
    }
}
