/*
 * Holds one guest visit record as public get/set properties, each over its own private field, with
 * no logic, validation or change tracking, so values read back exactly as they were set. Defaults
 * come from the field initializers: strings start empty, integers start at zero and the fee starts
 * at 0.0M. Date fields start from a fixed string parsed with Convert.ToDateTime on every
 * construction. Flags such as ARRIVED, DELETE and MODE are plain text that callers interpret, and
 * related values such as ARRIVED and ARRIVED_ON are never kept in step by this class.
 */
using System;
using System.Net.Mail;

namespace WebClub.CORE.Members
{
    public class GuestRecords
    {
        private string LsMemberId = string.Empty;
        private string LsNameOfGuest = string.Empty;
        private string LsGender = string.Empty;
        private string LsMobileNo = string.Empty;
        private int LsAge;
        private string LsNationality = string.Empty;
        /// <summary>
        /// Convert.ToDateTime parses this fixed string with the current culture each time an
        /// instance is built. Every date property on a new record therefore holds the same early
        /// sentinel, not DateTime.MinValue, until it is assigned.
        /// </summary>
        private DateTime LsDateOfVisit = Convert.ToDateTime("01Jan1900");
        private int LsNoOfGuest;
        private string LsFacilityRestaurantOthers = string.Empty;
        private DateTime LsArrivedOn = Convert.ToDateTime("01Jan1900");
        private string LsSpecialFlag = string.Empty;
        private string LscreatedBy = string.Empty;
        private DateTime LscreatedOn = Convert.ToDateTime("01Jan1900");
        private string LsModifiedBy = string.Empty;
        private DateTime LsModifiedOn = Convert.ToDateTime("01Jan1900");
        private string LsApprovedBy = string.Empty;
        private DateTime LsApprovedOn = Convert.ToDateTime("01Jan1900");
        private string LsMemberName = string.Empty;
        /// <summary>
        /// Decimal keeps fee amounts in base ten, so adding fees such as 0.10M and 0.20M gives
        /// exactly 0.30M, with no binary floating-point rounding.
        /// </summary>
        private decimal LsFee = 0.0M;
        private string LsRowId = string.Empty;
        private string LsMode = string.Empty;
        private string LsguestId = string.Empty;
        private string LsOldGuestName = string.Empty;
        private string LsDeleteRow = string.Empty;
        private string LsArrived = string.Empty;
        private string Lsremarks = string.Empty;
        
        
        /// <summary>
        /// Empty body. The initializers have already set every field to its default by the time
        /// this runs, so a new record can be read safely before any property is assigned.
        /// </summary>
        public GuestRecords()
        {
        }
        /// <summary>
        /// A text flag that is separate from ARRIVED_ON. Setting it does not stamp an arrival time,
        /// and setting ARRIVED_ON does not change it.
        /// </summary>
        public string ARRIVED
        {
            get
            {
                return this.LsArrived;
            }
            set
            {
                this.LsArrived = value;
            }
        }
        /// <summary>
        /// Backed by LsDeleteRow and stored as text, so this class attaches no meaning to any
        /// particular value.
        /// </summary>
        public string DELETE
        {
            get
            {
                return this.LsDeleteRow;
            }
            set
            {
                this.LsDeleteRow = value;
            }
        }
        /// <summary>
        /// A separate field from NAME_OF_GUEST. Assigning a new NAME_OF_GUEST leaves this value as
        /// it was, so the two names can differ on one record.
        /// </summary>
        public string OLD_GUEST_NAME
        {
            get
            {
                return this.LsOldGuestName;
            }
            set
            {
                this.LsOldGuestName = value;
            }
        }
        /// <summary>
        /// Accepts any string and enforces no set of allowed values, so callers must agree among
        /// themselves on the values they use.
        /// </summary>
        public string MODE
        {
            get
            {
                return this.LsMode;
            }
            set
            {
                this.LsMode = value;
            }
        }
        /// <summary>
        /// Stored as a string, not a number, so identifiers with leading zeros or non-digit
        /// characters pass through intact.
        /// </summary>
        public string ROW_ID
        {
            get
            {
                return this.LsRowId;
            }
            set
            {
                this.LsRowId = value;
            }
        }
        /// <summary>
        /// No range check, so a negative or zero fee is stored as given.
        /// </summary>
        public decimal FEE
        {
            get
            {
                return this.LsFee;
            }
            set
            {
                this.LsFee = value;
            }
        }
        public string MEMBER_ID
        {
            get
            {
                return this.LsMemberId;
            }
            set
            {
                this.LsMemberId = value;
            }
        }
        public string NAME_OF_GUEST
        {
            get
            {
                return this.LsNameOfGuest;
            }
            set
            {
                this.LsNameOfGuest = value;
            }
        }
        public string GENDER
        {
            get
            {
                return this.LsGender;
            }
            set
            {
                this.LsGender = value;
            }
        }
        public string MOBILE_NO
        {
            get
            {
                return this.LsMobileNo;
            }
            set
            {
                this.LsMobileNo = value;
            }
        }
        /// <summary>
        /// Defaults to 0, and no range check applies, so an age of zero cannot be told apart from a
        /// record whose age was never set.
        /// </summary>
        public int AGE
        {
            get
            {
                return this.LsAge;
            }
            set
            {
                this.LsAge = value;
            }
        }
        public string NATIONALITY
        {
            get
            {
                return this.LsNationality;
            }
            set
            {
                this.LsNationality = value;
            }
        }
        public DateTime DATE_OF_VISIT
        {
            get
            {
                return this.LsDateOfVisit;
            }
            set
            {
                this.LsDateOfVisit = value;
            }
        }
        /// <summary>
        /// Like AGE, starts at 0 and accepts any int, including negatives.
        /// </summary>
        public int NO_OF_GUEST
        {
            get
            {
                return this.LsNoOfGuest;
            }
            set
            {
                this.LsNoOfGuest = value;
            }
        }
        /// <summary>
        /// Backed by LsFacilityRestaurantOthers; the property name and the field name differ, but
        /// both refer to the same value.
        /// </summary>
        public string FACILITY_AND_RESTAURANTS
        {
            get
            {
                return this.LsFacilityRestaurantOthers;
            }
            set
            {
                this.LsFacilityRestaurantOthers = value;
            }
        }
        public DateTime ARRIVED_ON
        {
            get
            {
                return this.LsArrivedOn;
            }
            set
            {
                this.LsArrivedOn = value;
            }
        }
        public string SPECIAL_FLAG
        {
            get
            {
                return this.LsSpecialFlag;
            }
            set
            {
                this.LsSpecialFlag = value;
            }
        }
        public string REMARKS
        {
            get
            {
                return this.Lsremarks;
            }
            set
            {
                this.Lsremarks = value;
            }
        }
        public string CREATED_BY
        {
            get
            {
                return this.LscreatedBy;
            }
            set
            {
                this.LscreatedBy = value;
            }
        }
        /// <summary>
        /// The audit dates here and below are never stamped automatically. Unless a caller assigns
        /// them, they keep the parsed sentinel set at construction.
        /// </summary>
        public DateTime CREATED_ON
        {
            get
            {
                return this.LscreatedOn;
            }
            set
            {
                this.LscreatedOn = value;
            }
        }
        public string MODIFIED_BY
        {
            get
            {
                return this.LsModifiedBy;
            }
            set
            {
                this.LsModifiedBy = value;
            }
        }
        public DateTime MODIFIED_ON
        {
            get
            {
                return this.LsModifiedOn;
            }
            set
            {
                this.LsModifiedOn = value;
            }
        }
        public string APPROVED_BY
        {
            get
            {
                return this.LsApprovedBy;
            }
            set
            {
                this.LsApprovedBy = value;
            }
        }
        public DateTime APPROVED_ON
        {
            get
            {
                return this.LsApprovedOn;
            }
            set
            {
                this.LsApprovedOn = value;
            }
        }
        public string MEMBER_NAME
        {
            get
            {
                return this.LsMemberName;
            }
            set
            {
                this.LsMemberName = value;
            }
        }
    }
}
