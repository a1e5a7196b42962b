/*
 * Holds a revenue property ID, charge code and amount for callers to set and read. There is no
 * logic, and each value starts empty or zero.
 */
using System.Data.SqlClient;

namespace WebClub.CORE.Settings
{
    public class CalculateBaseAmount
    {
        string LsPropertyID = string.Empty;
        string LsChargeCode = string.Empty;
        double LdlRevAmt = 0;

        public CalculateBaseAmount() { }
        public string REVENUE_PROPERTY_ID
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }
        }
        public string REVENUE_CHARGE_CODE
        {
            get { return LsChargeCode; }
            set { LsChargeCode = value; }
        }
        public double REVENUE_AMOUNT
        {
            get { return LdlRevAmt; }
            set { LdlRevAmt = value; }
        }
    }
}
