/*
 * Holds one benefit template entry as a plain property bag. Each property reads or writes its
 * backing field unchanged, with no validation, parsing, defaulting or database work. Counts and
 * identifiers that are integers are kept as int, while amounts, rates, flags and dates are kept as
 * strings, so callers convert them when they fill or read the object. The properties form two
 * groups with _M and _D suffixes whose members mirror each other, plus template-level values such
 * as rates, proration, admin charge and minimum extension amount. No property is derived from
 * another, so setting one never changes any other.
 */
using System.Data.SqlClient;

using WebClub.DAL;
using WebClub.CORE;


namespace WebClub.CORE.Settings
{
    public class MemberShipList
    {
        #region CLASS VARIABLES
        /// <summary>
        /// Integer fields start at 0 because they are value types. An unset count therefore reads
        /// as 0, and a caller cannot tell a count that was never loaded from a real zero.
        /// </summary>
        private int LicounterM;
        private int LiWeekM;
        private int LiWeekendM;
        private int LitotalM;
        private int LicounterD;
        private int LiWeekD;
        private int LiWeekendD;
        private int LitotalD;
        private int Liprorata;
        private int LiTemplateId;

        /// <summary>
        /// String fields start as string.Empty rather than null, so getters return an empty string
        /// until something is set. No setter checks its value, so a caller can still store null and
        /// later get null back.
        /// </summary>
        private string LsFacility = string.Empty;
        private string LsAvailable = string.Empty;
        private string LsChargable = string.Empty;
        private string LsFee = string.Empty;
        private string LsPeriodocity = string.Empty;
        private string LsAmount = string.Empty;
        private string LsDistribution = string.Empty;
        private string LsIdentity = string.Empty;
        private string LsImage = string.Empty;
        private string LsMemberRate = string.Empty;
        private string LsDependentRate = string.Empty;
        private string LsGuestRate = string.Empty;
        private string LsProperty_id = string.Empty;
        private string Lsfacility_id = string.Empty;
        private string Lsbenefit_template_id = string.Empty;
        private string lsunitM = string.Empty;
        private string lsunitD = string.Empty;
        private string Lstfromdt = string.Empty;
        private string Lstodt = string.Empty;
        private string LsAmount_Y = string.Empty;
        private string LsAmount_C = string.Empty;
        private string LsprorataflgM = string.Empty;
        private string Lscashperflag = string.Empty;
        private string Lscashpervalue = string.Empty;
        private string Lsaycflag = string.Empty;
        /// <summary>
        /// FREEZE is the only field here with a non-empty default. A new object already reports "N"
        /// while every other string property is empty.
        /// </summary>
        private string Lsfreeze = "N";
        private string LsAdminCharge = string.Empty;
        private string LsMinExtensionAmount = string.Empty;
        /// <summary>
        /// These three start at "", the same value as string.Empty. The MembershipStatus field has
        /// the same name as the MembershipStatus class in this namespace. Inside this class the
        /// simple name resolves to the field, so using that class from here needs its full name.
        /// </summary>
        private string MembershipStatus = "";
        private string FamilyFlag = "";
        private string FeeCount = "";
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// The only constructor takes no arguments, so every instance starts at the field defaults
        /// and is filled one property at a time.
        /// </summary>
        public MemberShipList()
        {
        }
        #endregion

        #region PROPERTIES

        //AYC_FLAG 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string AYC_FLAG
        {
            get
            {
                return Lsaycflag;
            }
            set
            {
                Lsaycflag = value;
            }
        }

        //CASHPER_FLAG 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string CASHPER_FLAG
        {
            get
            {
                return Lscashperflag;
            }
            set
            {
                Lscashperflag = value;
            }
        }

        //CASHPER_VALUE 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string CASHPER_VALUE
        {
            get
            {
                return Lscashpervalue;
            }
            set
            {
                Lscashpervalue = value;
            }
        }

        //FACILITY_RATE 'FAF_MT_FACILITY_RATES
        public string FACILITY_RATE
        {
            get
            {
                return LsFacility;
            }
            set
            {
                LsFacility = value;
            }
        }

        //AVAILABLE 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string AVAILABLE
        {
            get
            {
                return LsAvailable;
            }
            set
            {
                LsAvailable = value;
            }
        }

        //CHARGABLE 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string CHARGABLE
        {
            get
            {
                return LsChargable;
            }
            set
            {
                LsChargable = value;
            }
        }

        //FEE 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string FEE
        {
            get
            {
                return LsFee;
            }
            set
            {
                LsFee = value;
            }
        }

        //PERIODOCITY 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string PERIODOCITY
        {
            get
            {
                return LsPeriodocity;
            }
            set
            {
                LsPeriodocity = value;
            }
        }

        //AMOUNT 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string AMOUNT
        {
            // AMOUNT is returned exactly as stored. Turning it into a number, and deciding what an
            // empty string means, is left to the caller.
            get
            {
                return LsAmount;
            }
            set
            {
                LsAmount = value;
            }
        }      
        
        //AMOUNT_YOUTH 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string AMOUNT_YOUTH
        {
            // AMOUNT_YOUTH and AMOUNT_CHILD are stored separately from AMOUNT. None of the three
            // is calculated from the others, so each must be set on its own.
            get
            {
                return LsAmount_Y;
            }
            set
            {
                LsAmount_Y = value;
            }
        }
        
        //AMOUNT_CHILD 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string AMOUNT_CHILD
        {
            get
            {
                return LsAmount_C;
            }
            set
            {
                LsAmount_C = value;
            }
        }

        //DISTRIBUTION 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string DISTRIBUTION
        {
            get
            {
                return LsDistribution;
            }
            set
            {
                LsDistribution = value;
            }
        }

        //IDENTITY 'Benefit_template_details ID that makes each items in a Benefit Template Unique 
        public string IDENTITY
        {
            get
            {
                return LsIdentity;
            }
            set
            {
                LsIdentity = value;
            }
        }

        //IMAGE 'CLB_BENEFIT_TEMPLATES
        public string IMAGE
        {
            get
            {
                return LsImage;
            }
            set
            {
                LsImage = value;
            }
        }

        //MEMRATE 'CLB_BENEFIT_TEMPLATES
        public string MEMRATE
        {
            // MEMRATE, DEPRATE and GUESTRATE are independent strings with no shared default.
            // Setting one rate leaves the other two empty unless they are set as well.
            get
            {
                return LsMemberRate;
            }
            set
            {
                LsMemberRate = value;
            }
        }
        
        //DEPRATE 'CLB_BENEFIT_TEMPLATES
        public string DEPRATE
        {
            get
            {
                return LsDependentRate;
            }
            set
            {
                LsDependentRate = value;
            }
        }
       
        //GUESTRATE 'CLB_BENEFIT_TEMPLATES
        public string GUESTRATE
        {
            get
            {
                return LsGuestRate;
            }
            set
            {
                LsGuestRate = value;
            }
        }
        
        //PROPERTY_ID 'CLB_BENEFIT_TEMPLATES
        public string PROPERTY_ID
        {
            get
            {
                return LsProperty_id;
            }
            set
            {
                LsProperty_id = value;
            }
        }
        
        //FACILITY_ID 'FAF_MT_FACILITIES
        public string FACILITY_ID
        {
            get
            {
                return Lsfacility_id;
            }
            set
            {
                Lsfacility_id = value;
            }
        }
       
        //BENEFIT_TEMPLATE_ID 'CLB_BENEFIT_TEMPLATES
        public string  BENEFIT_TEMPLATE_ID
        {
            get
            {
                return Lsbenefit_template_id;
            }
            set
            {
                Lsbenefit_template_id = value;
            }
        }

        //CNTR_M 'CLB_BENEFIT_TEMPLATE_DETAILS
        public int CNTR_M
        {
            // CNTR_M, WEEKCNT_M, WEEKENDCNT_M and TOTAL_M are separate ints, and TOTAL_M is never
            // computed. For example, after setting WEEKCNT_M to 3 and WEEKENDCNT_M to 2, TOTAL_M
            // still reads 0 until it is set itself.
            get
            {
                return LicounterM;
            }
            set
            {
                LicounterM = value;
            }
        }
        
        //UNIT_M 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string UNIT_M
        {
            get
            {
                return lsunitM;
            }
            set
            {
                lsunitM = value;
            }
        }
        
        //WEEKCNT_M 'CLB_BENEFIT_TEMPLATE_DETAILS
        public int WEEKCNT_M
        {
            get
            {
                return LiWeekM;
            }
            set
            {
                LiWeekM = value;
            }
        }
        
        //WEEKENDCNT_M 'CLB_BENEFIT_TEMPLATE_DETAILS
        public int WEEKENDCNT_M
        {
            get
            {
                return LiWeekendM;
            }
            set
            {
                LiWeekendM = value;
            }
        }
        
        //TOTAL_M 'CLB_BENEFIT_TEMPLATE_DETAILS
        public int  TOTAL_M
        {
            get
            {
                return LitotalM;
            }
            set
            {
                LitotalM = value;
            }
        }
        
        //PRORATA_FLGM 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string PRORATA_FLGM
        {
            // PRORATA_FLGM belongs to the _M group only. The _D group has no flag of its own, and
            // the int PRORATA is kept separately from this string.
            get
            {
                return LsprorataflgM;
            }
            set
            {
                LsprorataflgM = value;
            }
        }
        
        //CNTR_D 'CLB_BENEFIT_TEMPLATE_DETAILS
        public int CNTR_D
        {
            // The _D group repeats the _M counters and unit field for field but stores them in its
            // own fields. Changing an _M value never affects the matching _D value.
            get
            {
                return LicounterD;
            }
            set
            {
                LicounterD = value;
            }
        }

        //UNIT_D 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string UNIT_D
        {
            get
            {
                return lsunitD;
            }
            set
            {
                lsunitD = value;
            }
        }
        
        //WEEKCNT_D 'CLB_BENEFIT_TEMPLATE_DETAILS
        public int  WEEKCNT_D
        {
            get
            {
                return LiWeekD;
            }
            set
            {
                LiWeekD = value;
            }
        }
        
        //WEEKENDCNT_D 'CLB_BENEFIT_TEMPLATE_DETAILS
        public int WEEKENDCNT_D
        {
            get
            {
                return LiWeekendD;
            }
            set
            {
                LiWeekendD = value;
            }
        }
        
        //TOTAL_D 'CLB_BENEFIT_TEMPLATE_DETAILS
        public int TOTAL_D
        {
            get
            {
                return LitotalD;
            }
            set
            {
                LitotalD = value;
            }
        }
        
        //PRORATA 'CLB_BENEFIT_TEMPLATES
        public int PRORATA
        {
            // PRORATA is an int, unlike the string flag PRORATA_FLGM. Neither is read when the
            // other is set.
            get
            {
                return Liprorata;
            }
            set
            {
                Liprorata = value;
            }
        }
        
        //FROM_DATE 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string FROM_DATE
        {
            // Dates are kept as raw strings with no parsing and no range check. FROM_DATE and
            // TO_DATE therefore hold whatever format and order the setter supplied.
            get
            {
                return Lstfromdt;
            }
            set
            {
                Lstfromdt = value;
            }
        }
        
        //TO_DATE 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string TO_DATE
        {
            get
            {
                return Lstodt;
            }
            set
            {
                Lstodt = value;
            }
        }
        
        //FREEZE 'CLB_BENEFIT_TEMPLATE_DETAILS
        public string FREEZE
        {
            get
            {
                return Lsfreeze;
            }
            set
            {
                Lsfreeze = value;
            }
        }

        //ADMIN_CHARGE 'CLB_BENEFIT_TEMPLATES
        public string ADMIN_CHARGE
        {
            // ADMIN_CHARGE and MIN_EXTENSION_AMOUNT are money values stored as text. As with
            // AMOUNT, callers parse them.
            get
            {
                return LsAdminCharge;
            }
            set
            {
                LsAdminCharge = value;
            }
        }

        //MIN_EXTENSION_AMOUNT 'CLB_BENEFIT_TEMPLATES
        public string MIN_EXTENSION_AMOUNT
        {
            get
            {
                return LsMinExtensionAmount;
            }
            set
            {
                LsMinExtensionAmount = value;
            }
        }

        public string MEMBERSHIP_STATUS
        {
            get
            {
                return MembershipStatus;
            }
            set
            {
                MembershipStatus = value;
            }
        }

        public string FAMILY_FLAG
        {
            get
            {
                return FamilyFlag;
            }
            set
            {
                FamilyFlag = value;
            }
        }

        /// <summary>
        /// FEECOUNT is a string, so any arithmetic on it needs a conversion first.
        /// </summary>
        public string FEECOUNT
        {
            get
            {
                return FeeCount;
            }
            set
            {
                FeeCount = value;
            }
        }

        /// <summary>
        /// TEMPLATE_ID is an int and is stored apart from the string BENEFIT_TEMPLATE_ID and from
        /// IDENTITY. Setting one of these identifiers does not update the others.
        /// </summary>
        public int TEMPLATE_ID
        {
            get
            {
                return LiTemplateId;
            }
            set
            {
                LiTemplateId = value;
            }
        }
        #endregion
    }
}
