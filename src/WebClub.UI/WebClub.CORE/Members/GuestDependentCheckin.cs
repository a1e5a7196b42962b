/*
 * Holds one dependent's check-in entry as four public string properties: CHECKED,
 * NAME_OF_DEPENDENT, DEPENDENT_ID and RELATION. Each property reads and writes its own private
 * field, with no parsing, validation or side effects. Every exposed field starts as string.Empty,
 * so a new instance returns empty strings rather than null until a caller assigns values. A null
 * assigned later is stored and returned as it is.
 */
using System;
using System.Net.Mail;

namespace WebClub.CORE.Members
{
    public class GuestDependentCheckin
    {
        private string LsMemberId = string.Empty;
        private string LsNameOfDependent = string.Empty;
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
        private string Lschecked = string.Empty;
        private string LsdepenedntID = string.Empty;
        private string Lsrelation = string.Empty;
        /// <summary>
        /// Does no work itself. The field initializers above run first on every construction, so
        /// all exposed values are already empty strings when this body runs.
        /// </summary>
        public GuestDependentCheckin()
        {
        }
        
        /// <summary>
        /// Kept as a string, not a bool: any text a caller assigns comes back unchanged, and no
        /// value is read as ticked or unticked here.
        /// </summary>
        public string CHECKED
        {
            get
            {
                return this.Lschecked;
            }
            set
            {
                this.Lschecked = value;
            }
        }
        public string NAME_OF_DEPENDENT
        {
            get
            {
                return this.LsNameOfDependent;
            }
            set
            {
                this.LsNameOfDependent = value;
            }
        }
      
        
        /// <summary>
        /// Reads and writes LsdepenedntID, which no other property touches, so an id set here stays
        /// independent of NAME_OF_DEPENDENT.
        /// </summary>
        public string DEPENDENT_ID
        {
            get
            {
                return this.LsdepenedntID;
            }
            set
            {
                this.LsdepenedntID = value;
            }
        }
        public string RELATION
        {
            get
            {
                return this.Lsrelation;
            }
            set
            {
                this.Lsrelation = value;
            }
        }
        
       
    }
}
