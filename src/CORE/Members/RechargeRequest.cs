/*
 * Defines recharge messages, plus refund messages that add no members and reuse the recharge
 * shapes as distinct types.
 */
namespace WebClub.CORE.Members
{
    #region Recharge Request
    public class RechargeRequest : Request
    {
        public string UserId { get; set; }

        public string ExpiryDate { get; set; }

        public string Remarks { get; set; }

        /// <summary>
        /// Carries the payment mode, amounts and any card data for the top-up.
        /// </summary>
        public TransactionDetails TransactionDetails { get; set; }
    }
    #endregion Recharge Request

    #region Recharge Response
    public class RechargeResponse : Response
    {
        public string ReceiptNumber { get; set; }
    }
    #endregion Recharge Response

    #region Refund Request
    /// <summary>
    /// An empty subclass, so a refund sends exactly the recharge fields, TransactionDetails
    /// included.
    /// </summary>
    public class RefundRequest : RechargeRequest
    {

    }
    #endregion Refund Request

    #region Refund Response
    /// <summary>
    /// The refund reply carries only the inherited ReceiptNumber.
    /// </summary>
    public class RefundResponse : RechargeResponse
    {

    }
    #endregion Refund Response

}
