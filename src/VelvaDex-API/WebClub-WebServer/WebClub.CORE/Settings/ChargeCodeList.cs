/*
 * Holds one charge code's settings as a plain data object with read/write properties and no
 * behavior of its own. Every string property starts as an empty string, and AMOUNT and PERCENTAGE
 * start at 0. Setters store values unchanged with no checks, so filling the object and
 * interpreting its values are left entirely to its callers.
 */
namespace WebClub.CORE.Settings
{
    /// <summary>
    /// Each property reads and writes exactly one private field, so a value set here is returned
    /// unchanged until it is overwritten.
    /// </summary>
    public class ChargeCodeList
    {
        /// <summary>
        /// Doubles default to 0, so a zero AMOUNT or PERCENTAGE cannot be told apart from one that
        /// was never set.
        /// </summary>
        private double LdbAmount;
        private double LdbPercntg;
        /// <summary>
        /// Strings start empty rather than null, so callers can compare with string.Empty without a
        /// null check unless a property was explicitly set to null.
        /// </summary>
        private string LsChargeCode = string.Empty;
        private string LsDesc = string.Empty;
        private string LsAccId = string.Empty;
        private string LsRevType = string.Empty;
        private string LsGlCode = string.Empty;
        private string LsDeCr = string.Empty;
        private string LsReverseChrg = string.Empty;
        private string LsMode = string.Empty;
        private string LsTax1 = string.Empty;
        private string LsTax2 = string.Empty;
        private string LsTaxCumu2 = string.Empty;
        private string LsTax3 = string.Empty;
        private string LsTaxCumu3 = string.Empty;
        private string LsServiceChrg = string.Empty;
        private string LsServiceChrgCumu = string.Empty;
        private string LsFreeze = string.Empty;
        /// <summary>
        /// Backs TAX_SRV_FLG; unlike the other fields it has no Ls prefix, but it is used the same
        /// way.
        /// </summary>
        private string tax_srv_flg = string.Empty;
        private string LsForClub = string.Empty;
        private string LsHsnCode = string.Empty;
        private string LsGstType = string.Empty;
        private string LsSeq_no = string.Empty;
        private string LsTaxCharge = string.Empty;
        private string LsOnCharge = string.Empty;
        private string LsRev_type_code = string.Empty;
        private string LsAdjst = string.Empty;
        /// <summary>
        /// The parameterless constructor leaves every field at its declared initial value.
        /// </summary>
        public ChargeCodeList()
        {
        }

        public string TAX_SRV_FLG
        {
            get
            {
                return tax_srv_flg;
            }
            set
            {
                tax_srv_flg = value;
            }
        }

        public string TAX1
        {
            get
            {
                return LsTax1;
            }
            set
            {
                LsTax1 = value;
            }
        }
        public string TAX2
        {
            get
            {
                return LsTax2;
            }
            set
            {
                LsTax2 = value;
            }
        }
        public string TAXCUMU2
        {
            get
            {
                return LsTaxCumu2;
            }
            set
            {
                LsTaxCumu2 = value;
            }
        }

        public string TAX3
        {
            get
            {
                return LsTax3;
            }
            set
            {
                LsTax3 = value;
            }
        }

        public string TAXCUMU3
        {
            get
            {
                return LsTaxCumu3;
            }
            set
            {
                LsTaxCumu3 = value;
            }
        }
        public string SERVICECHRG
        {
            get
            {
                return LsServiceChrg;
            }
            set
            {
                LsServiceChrg = value;
            }
        }
        public string SERVICECHRGCUMU
        {
            get
            {
                return LsServiceChrgCumu;
            }
            set
            {
                LsServiceChrgCumu = value;
            }
        }
        public string MODE
        {
            get
            {
                return LsMode;
            }
            set
            {
                LsMode = value;
            }
        }
        public string DRCR
        {
            get
            {
                return LsDeCr;
            }
            set
            {
                LsDeCr = value;
            }
        }
        public string REVERSCHARGE
        {
            get
            {
                return LsReverseChrg;
            }
            set
            {
                LsReverseChrg = value;
            }
        }
        public string CHARGECODE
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
        public string DESC
        {
            get
            {
                return LsDesc;
            }
            set
            {
                LsDesc = value;
            }
        }

        public string ACCID
        {
            get
            {
                return LsAccId;
            }
            set
            {
                LsAccId = value;
            }
        }
        public string REVTYPE
        {
            get
            {
                return LsRevType;
            }
            set
            {
                LsRevType = value;
            }
        }

        public string GLCODE
        {
            get
            {
                return LsGlCode;
            }
            set
            {
                LsGlCode = value;
            }
        }

        /// <summary>
        /// AMOUNT and PERCENTAGE are the only numeric properties; all the others, SEQ_NO included,
        /// are strings, so any numeric meaning must be parsed by the caller.
        /// </summary>
        public double AMOUNT
        {
            get
            {
                return LdbAmount;
            }
            set
            {
                LdbAmount = value;
            }
        }

        public double PERCENTAGE
        {
            get
            {
                return LdbPercntg;
            }
            set
            {
                LdbPercntg = value;
            }
        }
        public string FREEZE
        {
            get
            {
                return LsFreeze;
            }
            set
            {
                LsFreeze = value;
            }
        }
        public string FORCLUB
        {
            get
            {
                return LsForClub;
            }
            set
            {
                LsForClub = value;
            }
        }

        public string HSNCODE
        {
            get
            {
                return LsHsnCode;
            }
            set
            {
                LsHsnCode = value;
            }
        }

        public string GSTTYPE
        {
            get
            {
                return LsGstType;
            }
            set
            {
                LsGstType = value;
            }
        }
        /// <summary>
        /// The empty default is not a number Convert.ToInt32 accepts, so a caller parsing SEQ_NO
        /// must handle the unset case.
        /// </summary>
        public string SEQ_NO
        {
            get
            {
                return LsSeq_no;
            }
            set
            {
                LsSeq_no = value;
            }
        }

        public string TAX_CHARGE
        {
            get
            {
                return LsTaxCharge;
            }
            set
            {
                LsTaxCharge = value;
            }
        }
        public string ON_CHARGE
        {
            get
            {
                return LsOnCharge;
            }
            set
            {
                LsOnCharge = value;
            }
        }

        public string Rev_Type_code
        {
            get
            {
                return LsRev_type_code;
            }
            set
            {
                LsRev_type_code = value;
            }
        }

        public string Adjustment
        {
            get
            {
                return LsAdjst;
            }
            set
            {
                LsAdjst = value;
            }
        }
    }
}
