/*
 * Holds one pricing row: a pricing ID, season and periodicity IDs, membership type, dependent
 * flag, price, admin and extension charges, and MODE, DELETE_FLAG and CHANGED markers. Every
 * member is a plain field-backed property with no validation, so any value a caller sets is kept
 * as given. Strings start empty and numbers start at zero.
 */
using System.Data.SqlClient;

namespace WebClub.CORE.Settings
{
    public class PackagePricing
    {
        int LiPricingID = 0;
        string LsSeasonID = string.Empty;
        /// <summary>
        /// Backing field of PERIODICITY_ID.
        /// </summary>
        string LsPreiodicityID = string.Empty;
        string LsMemType = string.Empty;
        string LsDependentAllowed = string.Empty;
        /// <summary>
        /// PRICE is a double, so arithmetic on it follows binary floating-point rounding rather
        /// than exact decimal amounts.
        /// </summary>
        double LdblPrice = 0;

        /// <summary>
        /// These string markers get no meaning from this class; all start empty and are read back
        /// exactly as set.
        /// </summary>
        string LsDelFlag = string.Empty;
        string LsMode = string.Empty;
        string LsChanged = string.Empty;
        string LsDescription = string.Empty;
        /// <summary>
        /// Admin and extension charges are held as strings, unlike PRICE, so callers must parse
        /// them before doing any arithmetic.
        /// </summary>
        string LsAdminCharge = string.Empty;
        string LsExtensionCharge = string.Empty;

        public PackagePricing() { }
        public int PRICING_ID
        {
            get { return LiPricingID; }
            set { LiPricingID = value; }
        }
        public string SEASON_ID
        {
            get { return LsSeasonID; }
            set { LsSeasonID = value; }
        }
        public string PERIODICITY_ID
        {
            get { return LsPreiodicityID; }
            set { LsPreiodicityID = value; }
        }
        public string MEMBERSHIP_TYPE
        {
            get { return LsMemType; }
            set { LsMemType = value; }
        }
        public string DEPENDENT_ALLOWED
        {
            get { return LsDependentAllowed; }
            set { LsDependentAllowed = value; }
        }
        public double PRICE
        {
            get { return LdblPrice; }
            set { LdblPrice = value; }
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
        public string ADMIN_CHARGE
        {
            get { return LsAdminCharge; }
            set { LsAdminCharge = value; }
        }
        public string EXTENSION_CHARGE
        {
            get { return LsExtensionCharge; }
            set { LsExtensionCharge = value; }
        }
        public string CHANGED
        {
            get { return LsChanged; }
            set { LsChanged = value; }
        }
        public string DESCRIPTION
        {
            get { return LsDescription; }
            set { LsDescription = value; }
        }
    }
}
