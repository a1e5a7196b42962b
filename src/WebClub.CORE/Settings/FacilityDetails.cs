/*
 * Holds one facility's settings as flat string values. Each value has a get/set property that
 * reads and writes its own private field, with no checks or conversion. A new instance has every
 * value empty except ACCESS_SLIP and Booking_Reqrd, which start as "N".
 */
using System;

namespace WebClub.CORE.Settings
{
    /// <summary>
    /// Serializable covers the private fields below, so renaming, adding or removing a field
    /// changes what an attribute-aware serializer writes and reads back.
    /// </summary>
    [Serializable]
    public class FacilityDetails
    {
        private string LsFacilityId = string.Empty;
        private string LsFacilityName = string.Empty;
        private string LsFreeze = string.Empty;
        private string LsMode = string.Empty;
        private string LsApplicableDays = string.Empty;
        private string LsTermId = string.Empty;
        private string LsFacilityProperty = string.Empty;
        private string LsFacilityDates = string.Empty;
        private string LsRevenueType = string.Empty;
        /// <summary>
        /// ACCESS_SLIP and Booking_Reqrd start as "N" rather than empty, so a reader of an
        /// untouched instance sees "N" for these two values and empty text for all the others.
        /// </summary>
        private string LsAccessSlip = "N";
        private string LsBookingReqrd = "N";
        private string LsProperty_id = string.Empty;
        private string LsFacilityIcon = string.Empty;
        private string LsFacilityDescLong = string.Empty;
        private string LsBkngNxtnDays = string.Empty;
        private string LsNoNBkngNxtnDays = string.Empty;
        private string LsMaxSession = string.Empty;

        public FacilityDetails() { }
        /// <summary>
        /// The setters store whatever they receive, null included, so the empty defaults hold only
        /// until a caller assigns something.
        /// </summary>
        public string PROPERTY_ID
        {
            get { return LsProperty_id; }
            set { LsProperty_id = value; }
        }
        public string FACILITY_PROPERTY
        {
            get { return LsFacilityProperty; }
            set { LsFacilityProperty = value; }
        }
        public string FACILITY_ID
        {
            get { return LsFacilityId; }
            set { LsFacilityId = value; }
        }
        public string FACILITY_NAME
        {
            get { return LsFacilityName; }
            set { LsFacilityName = value; }
        }
        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }
        }
        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }
        public string APPLICABLE_DAYS
        {
            get { return LsApplicableDays; }
            set { LsApplicableDays = value; }
        }
        public string TERM_ID
        {
            get { return LsTermId; }
            set { LsTermId = value; }
        }
        /// <summary>
        /// FACILITY_DATE is backed by LsFacilityDates, and the property and field names differ, so
        /// search by both names when tracing this value.
        /// </summary>
        public string FACILITY_DATE
        {
            get { return LsFacilityDates; }
            set { LsFacilityDates = value; }
        }
        public string REVENUE_TYPE
        {
            get { return LsRevenueType; }
            set { LsRevenueType = value; }
        }
        public string ACCESS_SLIP
        {
            get { return LsAccessSlip; }
            set { LsAccessSlip = value; }
        }
        public string Booking_Reqrd
        {
            get { return LsBookingReqrd; }
            set { LsBookingReqrd = value; }
        }
        public string Facility_Icon
        {
            get { return LsFacilityIcon; }
            set { LsFacilityIcon = value; }
        }
        public string Facility_Desc_long
        {
            get { return LsFacilityDescLong; }
            set { LsFacilityDescLong = value; }
        }
        /// <summary>
        /// Booking_Next_N_Days, NonBooking_Next_N_Days and Booking_Max_Session are text like the
        /// rest, so a caller needing a number must parse it, and int.Parse would throw on the empty
        /// default.
        /// </summary>
        public string Booking_Next_N_Days
        {
            get { return LsBkngNxtnDays; }
            set { LsBkngNxtnDays = value; }
        }
        public string NonBooking_Next_N_Days
        {
            get { return LsNoNBkngNxtnDays; }
            set { LsNoNBkngNxtnDays = value; }
        }
        public string Booking_Max_Session
        {
            get { return LsMaxSession; }
            set { LsMaxSession = value; }
        }
    }
}
