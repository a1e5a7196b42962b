/*
 * Holds the payment side of a recharge or save: the payment mode, date, amounts and external
 * reference, with the card's own data nested in CreditCardDetails.
 */
namespace WebClub.CORE.Members
{
    public class TransactionDetails
    {
        public string PaymentMode { get; set; }

        /// <summary>
        /// The date is kept as plain text, and this class checks no format.
        /// </summary>
        public string TransactionDate { get; set; }

        public double TransactionAmount { get; set; }

        public double SecurityAmount { get; set; }

        public double CommissionAmount { get; set; }

        public string ExternalReferenceNumber { get; set; }

        public CreditCardDetails CreditCardDetails { get; set; }
    }

    /// <summary>
    /// Card number, expiry and strip are all plain strings, with no checks here.
    /// </summary>
    public class CreditCardDetails
    {
        public string CardNumber { get; set; }

        public string CardExpiryDate { get; set; }

        public string CardStrip { get; set; }
    }
}
