/*
 * Holds one term name as a string.
 */
namespace QualaVio.Models.Responses
{
    public class GetMedicationTerms
    {
        public string termName { get; set; }
    }
}
