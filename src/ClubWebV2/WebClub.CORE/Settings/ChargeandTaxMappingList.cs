/*
 * Holds one mapping between a tax code, a charge code and a GL code, together with a checked mark
 * and a tax percentage, all as plain strings that start empty. Nothing here checks or converts
 * them, so TAX_PER keeps whatever text is assigned and any parsing is left to the code that reads
 * it.
 */
namespace WebClub.CORE.Settings
{
    public class ChargeandTaxMappingList
    {

        string LsTaxCode = string.Empty;
        string LsChargeCode = string.Empty;
        string LsGLCode = string.Empty;
        string LsChecked = string.Empty;
        string LsTaxPer = string.Empty;

        #region "Propertise"

        public string TAX_CODE
        {
            get
            {
                return LsTaxCode;
            }
            set
            {
                LsTaxCode = value;
            }
        }
        public string CHARGE_CODE
        {
            get
            {
                return LsChargeCode;
            }
            set
            {
                LsChargeCode = value;
            }
        }
        public string GL_CODE
        {
            get
            {
                return LsGLCode;
            }
            set
            {
                LsGLCode = value;
            }
        }
        /// <summary>
        /// CHECKED is a string rather than a bool, so its meaning depends on the values callers
        /// store in it.
        /// </summary>
        public string CHECKED
        {
            get
            {
                return LsChecked;
            }
            set
            {
                LsChecked = value;
            }
        }
        /// <summary>
        /// The percentage is kept as text, so an empty string here means no value has been
        /// assigned.
        /// </summary>
        public string TAX_PER
        {
            get
            {
                return LsTaxPer;
            }
            set
            {
                LsTaxPer = value;
            }
        }
        #endregion
    }
}
