/*
 * Defines a transaction history inquiry filtered by a from/to date range and an external
 * reference, with a reply holding a list of ValueCardTransaction rows.
 */
using System.Collections.Generic;

namespace WebClub.CORE.Members
{
    #region Transaction Inquiry Request
    public class TransactionInquiryRequest:Request
    {
        /// <summary>
        /// Both dates are plain strings, and this class checks neither their format nor their
        /// order.
        /// </summary>
        public string FromDate { get; set; }

        public string ToDate { get; set; }

        public string ExternalReferenceNumber { get; set; }
    }
    #endregion Transaction Inquiry Request

    #region Transaction Inquiry Response
    public class TransactionInquiryResponse : Response
    {
        /// <summary>
        /// The property name is singular, but it holds the whole list of returned transactions.
        /// </summary>
        public List<ValueCardTransaction> ValueCardTransaction { get; set; }
    }

    public class ValueCardTransaction
    {
        public string CheckNumber { get; set; }

        public string CheckDate { get; set; }

        /// <summary>
        /// The numeric amount, with FormattedTransactionValue as its separately set display text.
        /// </summary>
        public double TransactionValue { get; set; }

        /// <summary>
        /// This class does not keep it in step with TransactionValue.
        /// </summary>
        public string FormattedTransactionValue { get; set; }

        public string UserId { get; set; }

        public string SystemDate { get; set; }

        public string AdditionalInfo1 { get; set; }

        public string PayBy { get; set; }

        public string DeviceId { get; set; }

        public string ExternalReferenceNumber { get; set; }
    }
    #endregion Transaction Inquiry Response
}
