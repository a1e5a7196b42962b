/*
 * Holds one revenue line tied to a pricing ID: a revenue ID, property ID and charge code, revenue,
 * tax and base amounts, and MODE, DELETE_FLAG and CHANGED markers. It only stores values. Nothing
 * here relates the three amounts to one another, so any consistency between them is left to
 * whoever fills the object.
 */
using System.Data.SqlClient;

namespace WebClub.CORE.Settings
{
    public class PackageRevenue
    {
        /// <summary>
        /// PRICING_ID is a plain int starting at 0, and no link to a PackagePricing object is
        /// enforced here.
        /// </summary>
        int LiPricingID = 0;
        int LiRevenueID = 0;
        string LsPropertyID = string.Empty;
        string LsChargeCode = string.Empty;
        /// <summary>
        /// All three amounts are doubles starting at 0.
        /// </summary>
        double LdlRevAmt = 0;
        double LdlTaxAmt = 0;
        double LdlBaseAmt = 0;
        string LsDelFlag = string.Empty;
        string LsMode = string.Empty;
        string LsChanged = string.Empty;

        public PackageRevenue() { }
        public int PRICING_ID
        {
            get { return LiPricingID; }
            set { LiPricingID = value; }
        }
        public int REVENUE_ID
        {
            get { return LiRevenueID; }
            set { LiRevenueID = value; }
        }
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
        public double TAX_AMOUNT
        {
            get { return LdlTaxAmt; }
            set { LdlTaxAmt = value; }
        }
        public double BASE_AMOUNT
        {
            get { return LdlBaseAmt; }
            set { LdlBaseAmt = value; }
        }
        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }
        public string DELETE_FLAG
        {
            get { return LsDelFlag; }
            set { LsDelFlag = value; }
        }
        public string CHANGED
        {
            get { return LsChanged; }
            set { LsChanged = value; }
        }
    }
}
