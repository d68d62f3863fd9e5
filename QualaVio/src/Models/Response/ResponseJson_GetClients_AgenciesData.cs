namespace QualaVio.Models.Response
{
    // this model will takes data of clients or agencies accoirdingly
    // as this will call for both agency and clinet id
   public class ResponseJson_GetClients_AgenciesData
    {

        /// <summary>
        /// The same reply shape serves both client and agency calls, so not every field is filled
        /// for both.
        /// </summary>
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        /// <summary>
        /// The key is employeeList even when the reply is for clients or agencies.
        /// </summary>
        public ResponseJson_AgencySpecificData[] employeeList { get; set; }
    }

    // this model will sed detail of clients or agencies so we can use them easily.
    public class ResponseJson_AgencySpecificData
    {
        public string LastName { get; set; }

        public string Name { get; set; }

        public string ClientLocationId { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// UUID and agencyUUID are separate keys and must not be merged.
        /// </summary>
        public string UUID { get; set; }
        public string agencyUUID { get; set; }
        public string Identifier { get; set; }
        public string type { get; set; }
        /// <summary>
        /// AccessType is a raw string, and it is not checked against any fixed values here.
        /// </summary>
        public string AccessType { get; set; }

    }

}
