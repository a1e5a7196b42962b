/*
 * Holds four text values for one fee refund entry. Each value is kept in a private field and
 * exposed through a get/set property, with no validation or conversion.
 */
namespace WebClub.CORE.Members
{
    /// <summary>
    /// To Save Fee Refund Details
    /// </summary>
    public class FeeRefund
    {
        /// <summary>
        /// Amounts are stored as strings, so the class never parses or checks them. Whatever number
        /// format the caller writes is what a reader gets back, and unset values read as empty
        /// strings rather than null.
        /// </summary>
        string LsProperty = string.Empty;
        string LsFeeType = string.Empty;
        string LsAmountPaid = string.Empty;
        string LsAmountRefund = string.Empty;

        public FeeRefund()
        {
        }

        /// <summary>
        /// Getter-Setter - PROPERTY_ID
        /// </summary>
        public string PROPERTY_ID
        {
            get
            {
                return LsProperty;
            }
            set
            {
                LsProperty = value;
            }
        }

        /// <summary>
        /// Getter-Setter - FEE_TYPE
        /// </summary>
        public string FEE_TYPE
        {
            get
            {
                return LsFeeType;
            }
            set
            {
                LsFeeType = value;
            }
        }

        /// <summary>
        /// Getter-Setter - AMOUNT_PAID
        /// </summary>
        public string AMOUNT_PAID
        {
            get
            {
                return LsAmountPaid;
            }
            set
            {
                LsAmountPaid = value;
            }
        }

        /// <summary>
        /// Getter-Setter - AMOUNT_REFUND
        /// </summary>
        public string AMOUNT_REFUND
        {
            get
            {
                return LsAmountRefund;
            }
            set
            {
                LsAmountRefund = value;
            }
        }
    }
}
