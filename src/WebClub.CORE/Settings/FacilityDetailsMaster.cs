/*
 * Carries a facility master record as plain strings behind matching get/set properties, covering
 * timing, capacity, booking and space values. Each property just reads or writes its private
 * field, so no value is checked, trimmed or converted here. Every field starts empty except
 * EFFECTIVE_DATE, which starts with a fixed date string. Unlike FacilityDetails, this class
 * carries no Serializable attribute.
 */
namespace WebClub.CORE.Settings
{
    public class FacilityDetailsMaster
    {
        private string LsFacilityId = string.Empty;
        private string LsFacilityName = string.Empty;
        private string LsLongDesc = string.Empty;
        private string LsRevType = string.Empty;
        private string LsRevTypeDesc = string.Empty;
        private string LsApplicableDays = string.Empty;
        private string LsStartTime = string.Empty;
        private string LsEndTime = string.Empty;
        private string LsSlotBooking = string.Empty;
        private string LsTurnaroundTime = string.Empty;
        private string LsMinPax = string.Empty;
        private string LsMaxPax = string.Empty;
        private string LsMultiSpaces = string.Empty;
        private string LsEntireSpaces = string.Empty;
        private string LsFixedSession = string.Empty;
        private string LsGender = string.Empty;
        private string LsSpaceWiseBooking = string.Empty;
        private string LsAdvBkngFrMember = string.Empty;
        private string LsAdvBkngFrGuest = string.Empty;
        private string LsContiguousSlot = string.Empty;
        private string LsMode = string.Empty;
        /// <summary>
        /// Several fields have names that differ from their properties: Lsbooking_slot_in_minutes
        /// backs BOOKING_SLOT_N_MINUTES, LsRevType backs REVENUE_TYPE and LsAdvBkngFrMember backs
        /// ADVNCE_BKNG_MBER. Match fields to properties by reading the getter, not by spelling.
        /// </summary>
        private string Lsbooking_slot_in_minutes = string.Empty;

        private string LsSpaceID = string.Empty;
        private string LsSpaceName = string.Empty;
        /// <summary>
        /// Backs EFFECTIVE_DATE. Unlike the other fields it holds a non-empty date string by
        /// default, so code that tests for empty to detect an unset date will not see empty here
        /// unless a caller assigns it.
        /// </summary>
        private string LstActiveDate = "01Jan1900";

        public FacilityDetailsMaster() { }

        public string FACILITY_ID
        {
            get { return LsFacilityId; }
            set { LsFacilityId = value; }
        }
        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }
        public string FACILITY_NAME
        {
            get { return LsFacilityName; }
            set { LsFacilityName = value; }
        }
        public string LONG_DESC
        {
            get { return LsLongDesc; }
            set { LsLongDesc = value; }
        }
        public string REVENUE_TYPE
        {
            get { return LsRevType; }
            set { LsRevType = value; }
        }
        public string REVENUE_TYPE_DESC
        {
            get { return LsRevTypeDesc; }
            set { LsRevTypeDesc = value; }
        }
        public string APPLICABLE_DAYS
        {
            get { return LsApplicableDays; }
            set { LsApplicableDays = value; }
        }
        /// <summary>
        /// EFFECTIVE_DATE returns text, not a DateTime, so converting it is left to callers and
        /// follows whatever culture rules their parse call uses.
        /// </summary>
        public string EFFECTIVE_DATE
        {
            get { return LstActiveDate; }
            set { LstActiveDate = value; }
        }
        /// <summary>
        /// START_TIME and END_TIME are strings, so comparing them without parsing is a text
        /// comparison. For example, "9:00" orders after "10:00" because '9' sorts after '1', so
        /// parse them before comparing.
        /// </summary>
        public string START_TIME
        {
            get { return LsStartTime; }
            set { LsStartTime = value; }
        }
        public string END_TIME
        {
            get { return LsEndTime; }
            set { LsEndTime = value; }
        }
        public string SLOT_BOOKING
        {
            get { return LsSlotBooking; }
            set { LsSlotBooking = value; }
        }
        public string BOOKING_SLOT_N_MINUTES
        {
            get { return Lsbooking_slot_in_minutes; }
            set { Lsbooking_slot_in_minutes = value; }
        }
        public string TURN_AROUND_TIME
        {
            get { return LsTurnaroundTime; }
            set { LsTurnaroundTime = value; }
        }
        /// <summary>
        /// MIN_PAX and MAX_PAX are not checked against each other or for being numbers, so an
        /// instance can hold MIN_PAX "10" with MAX_PAX "2", or any non-numeric text.
        /// </summary>
        public string MIN_PAX
        {
            get { return LsMinPax; }
            set { LsMinPax = value; }
        }
        public string MAX_PAX
        {
            get { return LsMaxPax; }
            set { LsMaxPax = value; }
        }
        public string MULTI_SPACE
        {
            get { return LsMultiSpaces; }
            set { LsMultiSpaces = value; }
        }
        public string ENTTIRE_SPACE
        {
            get { return LsEntireSpaces; }
            set { LsEntireSpaces = value; }
        }
        public string FIXED_SESSION
        {
            get { return LsFixedSession; }
            set { LsFixedSession = value; }
        }
        public string GENDER
        {
            get { return LsGender; }
            set { LsGender = value; }
        }
        public string SPACE_WISE_BOOKING
        {
            get { return LsSpaceWiseBooking; }
            set { LsSpaceWiseBooking = value; }
        }
        public string ADVNCE_BKNG_MBER
        {
            get { return LsAdvBkngFrMember; }
            set { LsAdvBkngFrMember = value; }
        }
        public string ADVNCE_BKNG_GUST
        {
            get { return LsAdvBkngFrGuest; }
            set { LsAdvBkngFrGuest = value; }
        }
        public string CONTIGUOUS_SLOT
        {
            get { return LsContiguousSlot; }
            set { LsContiguousSlot = value; }
        }
        /// <summary>
        /// SPACE_ID and SPACE_NAME are single strings on the same object as the facility values, so
        /// one instance carries at most one space alongside its facility.
        /// </summary>
        public string SPACE_ID
        {
            get { return LsSpaceID; }
            set { LsSpaceID = value; }
        }
        public string SPACE_NAME
        {
            get { return LsSpaceName; }
            set { LsSpaceName = value; }
        }

    }
}
