/*
 * Defines the request and reply for reversing a transaction, which the request names by check,
 * receipt and external reference numbers; the reply carries a receipt number.
 */
namespace WebClub.CORE.Members
{
    #region Reverse Transaction Request
    public class ReverseTransactionRequest : Request
    {
        public string UserId { get; set; }

        public string CheckNumber { get; set; }

        /// <summary>
        /// These two free-text fields match the AdditionalInfo fields used by settlement requests.
        /// </summary>
        public string AdditionalInfo1 { get; set; }

        public string AdditionalInfo2 { get; set; }

        public string ExternalReferenceNumber { get; set; }

        public string ReceiptNumber { get; set; }
    }
    #endregion Reverse Transaction Request

    #region Reverse Transaction Response
    public class ReverseTransactionResponse : Response
    {
        public string ReceiptNumber { get; set; }
    }
    #endregion Reverse Transaction Response
}
