/*
 * Wraps a code and message around an array of past pain entries, each recording a client id,
 * creator, creation time and three text fields on relief and pain location.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponse_PainHistory
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public PastPainHistoryList[] list { get; set; }

    }

    public class PastPainHistoryList
    {

        public string CareClientUUID { get; set; }

        public string createdBy { get; set; }

        public string createdOn { get; set; }

        public string WhatBringReliefFromGeneralPain { get; set; }

        public string WhetBringReliefFromSpecificPain { get; set; }

        public string LocationOfSpecificPain { get; set; }
    }
}
