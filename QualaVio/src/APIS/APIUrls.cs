using QualaVio.Data;

namespace QualaVio.APIS
{
    /// <summary>
    /// Service base for the interaction-record page; its routes are joined on with a leading
    /// slash, so the base has none at its end.
    /// </summary>
    public static class APIUrls
    {
        public const string employeeURL = Constants.baseUrlLogin;
    }
}
