/*
 * Holds one charge line: a code, remarks and two amounts kept as double, each property a direct
 * pass-through to its field.
 */
namespace WebClub.CORE.Members
{
    /// <summary>
    /// Summary description for Charges
    /// </summary>     
    public class Charges
    {
        #region Private variables

        private double LdblAmount;
        private double LdbChargeAmt;
        private string LsChargeCode = string.Empty;
        private string LsRemarks = string.Empty;

        #endregion

        #region public variables
        public string CHARGE_CODE { get { return LsChargeCode; } set { LsChargeCode = value; } }
        /// <summary>
        /// CHARGE_AMOUNT is backed by LdbChargeAmt and PAID_AMOUNT by LdblAmount; both read 0.0
        /// until set.
        /// </summary>
        public double CHARGE_AMOUNT { get { return LdbChargeAmt; } set { LdbChargeAmt = value; } }
        public double PAID_AMOUNT { get { return LdblAmount; } set { LdblAmount = value; } }
        public string REMARKS { get { return LsRemarks; } set { LsRemarks = value; } }
        #endregion
    }
}
