using System.Data.SqlClient;
using WebClub.DAL;


namespace WebClub.CORE.Settings
{
    /// <summary>
    /// Summary description for ChargeHeadList.
    /// </summary>
    public class ChargeHeadList
    {
        string LsChargeCode = string.Empty;
        string LsPeriod = string.Empty;
        string LsAmount = string.Empty;
        string LsDiscount = string.Empty;

        /// <summary>
        /// Constructor which initializes the object of the class.
        /// </summary>
        public ChargeHeadList()
        {

        }

        /// <summary>
        /// Gets or sets the charge code  
        /// </summary>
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
        /// <summary>
        /// Gets or sets the charge period
        /// </summary>
        public string PERIOD
        {
            get
            {
                return LsPeriod;
            }
            set
            {
                LsPeriod = value;
            }
        }
        /// <summary>
        /// Gets or sets the cahrge amount.
        /// </summary>
        public string AMOUNT
        {
            get
            {
                return LsAmount;
            }
            set
            {
                LsAmount = value;
            }
        }

        /// <summary>
        /// Gets or sets the charge discount
        /// </summary>
        public string DISCOUNT
        {
            get
            {
                return LsDiscount;
            }
            set
            {
                LsDiscount = value;
            }
        }
    }
}
