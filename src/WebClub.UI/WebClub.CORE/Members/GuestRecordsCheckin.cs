/*
 * Holds a guest check-in row as five public properties: NAME_OF_GUEST, AGE, GENDER, MOBILE_NO and
 * FEE. Each one reads and writes its own private field, with no validation or side effects. The
 * strings start empty, AGE starts at zero and FEE starts at 0.0M, so a new instance is fully
 * readable before anything is assigned.
 */
using System;
using System.Net.Mail;

namespace WebClub.CORE.Members
{
    public class GuestRecordsCheckin
    {
        private string LsMemberId = string.Empty;
        private string LsNameOfGuest = string.Empty;
        private string LsGender = string.Empty;
        private string LsMobileNo = string.Empty;
        private int LsAge;
        private string LsNationality = string.Empty;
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
        private decimal LsFee = 0.0M;
        private string LsRowId = string.Empty;
        private string LsMode = string.Empty;
        private string LsguestId = string.Empty;
        private string LsOldGuestName = string.Empty;
        private string LsDeleteRow = string.Empty;
        private string LsArrived = string.Empty;
        private string Lsremarks = string.Empty;



        /// <summary>
        /// Empty body. The field initializers, including the date fields parsed with
        /// Convert.ToDateTime, run before it on every construction.
        /// </summary>
        public GuestRecordsCheckin()
        {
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
       
        /// <summary>
        /// Defaults to 0 and accepts any int, so zero also stands for an age that was never set.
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
        /// <summary>
        /// Kept as a string, so a leading zero or a plus sign in a number is preserved; no format
        /// is checked.
        /// </summary>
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
        /// Decimal keeps amounts exact in base ten; negatives and zero are stored without any
        /// check.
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
        
    }
}
