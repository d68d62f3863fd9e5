/*
 * Holds body-review results as a List rather than an array, so entries can be added after loading.
 * Each review carries ids and an array of detail rows recording wound location, level, treatment
 * and notes, all as strings.
 */
using System.Collections.Generic;
using QualaVio.Views;

namespace QualaVio.Models.Response
{
    public class Response_BodyReview
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public List<GetBodyReview> list { get; set; }
    }

    public class GetBodyReview
    {
        public string bodyReview { get; set; }
        public string appointmentId { get; set; }
        public string id { get; set; }
        public string careClientUUID { get; set; }

        /// <summary>
        /// bodyReviewDetail is null until it is set, so count or loop over it only after a check.
        /// </summary>
        public BodyReviews[] bodyReviewDetail { get; set; }

    }

    public class BodyReviews
    {
        public string isBodyReview { get; set; }
        public string Id { get; set; }
        public string reviewNotes { get; set; }
        public string doesHaveWound { get; set; }
        public string locationOfWound { get; set; }
        public string decubitisLevel { get; set; }
        public string woundTreatingBy { get; set; }
        public string treatmentPlan { get; set; }
    }

}
