/*
 * Defines the request and reply for settling an amount against a card, with check number, tax flag
 * and references; the reply carries a receipt number.
 */
namespace WebClub.CORE.Members
{
    #region Settle Transaction Request
    public class SettleTransactionRequest : Request
    {
        public string UserId { get; set; }

        public string ExpiryDate { get; set; }

        public string CheckNumber { get; set; }

        /// <summary>
        /// The amount is a double, while dates and flags in this request are strings.
        /// </summary>
        public double TransactionAmount { get; set; }

        public string AdditionalInfo1 { get; set; }

        public string AdditionalInfo2 { get; set; }

        /// <summary>
        /// The tax choice is sent as a string rather than a bool.
        /// </summary>
        public string CalculateTax { get; set; }

        public string ExternalReferenceNumber { get; set; }

        public string Remarks { get; set; }
    }
    #endregion Settle Transaction Request

    #region Settle Transaction Response
    public class SettleTransactionResponse : Response
    {
        public string ReceiptNumber { get; set; }
    }
    #endregion Settle Transaction Response
}
