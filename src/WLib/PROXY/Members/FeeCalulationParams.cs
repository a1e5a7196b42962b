/*
 * Defines two plain parameter objects for fee work: FeeCalculationParams carries a property, a
 * membership type and a delink flag, while FeeDetailsParams adds fee type, period, amounts and an
 * FX code; neither runs any logic, so both carry only what callers set.
 */
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Members
{
    public class FeeCalculationParams
    {
        #region Private Variables
        private string LsPropertyID = string.Empty;
        private string LsMemType = string.Empty;
        /// <summary>
        /// DELINK starts as "N" while the other fields start empty, so an unset object still has a
        /// non-empty flag.
        /// </summary>
        private string LsDelink = "N";
        #endregion

        #region public variables
        public string PROPERTY_ID { get { return LsPropertyID; } set { LsPropertyID = value; } }
        public string MEMBERSHIP_TYPE { get { return LsMemType; } set { LsMemType = value; } }
        public string DELINK { get { return LsDelink; } set { LsDelink = value; } }
        #endregion
    }

    public class FeeDetailsParams
    {
        #region Private Variables
        private string LsPropertyID = string.Empty;
        private string LsMemType = string.Empty;
        private string LsFeeType = string.Empty;
        private string LsPeriodId = string.Empty;
        /// <summary>
        /// Amounts are kept as strings, so callers parse them themselves; an unset amount is an
        /// empty string, not zero.
        /// </summary>
        private string LsAmount = string.Empty;
        private string LsPaidAmount = string.Empty;
        private string LsFxCode = string.Empty;
        #endregion

        #region Public Variables
        public string PROPERTY_ID { get { return LsPropertyID; } set { LsPropertyID = value; } }
        public string MEMBERSHIP_TYPE { get { return LsMemType; } set { LsMemType = value; } }
        public string FEE_TYPE { get { return LsFeeType; } set { LsFeeType = value; } }
        public string PERIOD_ID { get { return LsPeriodId; } set { LsPeriodId = value; } }
        public string AMOUNT { get { return LsAmount; } set { LsAmount = value; } }
        public string PAID_AMOUNT { get { return LsPaidAmount; } set { LsPaidAmount = value; } }
        public string FX_CODE { get { return LsFxCode; } set { LsFxCode = value; } }
        #endregion
    }
}
