/*
 * Carries a code, a message and an evaluation id with an array of people, each holding just a UUID
 * and a first and last name.
 */
namespace QualaVio.Models.Response
{
    // this class takes sall care giver evaluation responses.
    public class Response_CGEvaluations
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public string caregiverEvaluationId { get; set; }
        public CGEvaluationModel[] list { get; set; }
    }


    public class CGEvaluationModel
    {
        public string UUID { get; set; }

        public string LastName { get; set; }

        public string FirstName { get; set; }

    }
}
