using QualaVio.Data;

namespace QualaVio.Utils
{
    /// <summary>
    /// Service addresses for the client nutrition exam: Webservices_url (with its trailing
    /// slash) joined with one of the routes.
    /// </summary>
    public static class Webservices_Consts
    {
        public const string Webservices_url = Constants.baseUrlProduction;

        public const string urlAddNutritionInfomation = Constants.addNutrition;

        public const string urlgetNutritioninformation = Constants.getNutrition;
    }
}
