/*
 * Defines the request and reply for saving a card with holder and payment details; a transfer
 * variant adds an old card number to the same request.
 */
namespace WebClub.CORE.Members
{
    #region Save Request
    public class SaveRequest:Request
    {
        public string ExpiryDate { get; set; }

        public string UserId { get; set; }

        public CardDetails CardDetails { get; set; }

        public TransactionDetails TransactionDetails { get; set; }

        public string CardType { get; set; }

        public string Source { get; set; }
    }

    /// <summary>
    /// Inherits every save field and adds only OldCardNumber.
    /// </summary>
    public class TransferAndSaveRequest : SaveRequest
    {
        public string OldCardNumber { get; set; }
    }
    #endregion Save Request

    #region Save Response
    public class SaveResponse : Response
    {
        public string ReceiptNumber { get; set; }
    }
    #endregion Save Response
}
