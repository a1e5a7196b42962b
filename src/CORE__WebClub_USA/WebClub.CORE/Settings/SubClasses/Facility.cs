/*
 * Loads and saves a club property's facility settings through SQL Server stored procedures. It
 * keeps the most recently loaded or prepared values in private string fields, which the public
 * properties expose. Each Load method builds a SqlParameter array, reads the connection string
 * through CoreCommon when none is held yet, and runs a procedure through
 * DataHelper.ExecuteDataset; it then renames result tables and, for some procedures, copies the
 * first row into the fields. Each Save method first turns the caller's array into an XML string
 * held in a field, then sends that string with user, menu and terminal values to a procedure and
 * reads back its output status and message. Several calls read fields instead of parameters, so
 * the matching properties must be set on the same instance beforehand. Each generate step must be
 * followed by its own save before another generate step overwrites the shared XML field.
 */
using System;
using WebClub.DAL;
using System.Data.SqlClient;
using System.Text;
using System.Data;
using System.IO;
using System.Xml.Serialization;

namespace WebClub.CORE.Settings
{
    /// <summary>
    /// Contains methods which is common to all general settings
    /// </summary>
    public class Facility
    {
        #region Public Variables
        /// <summary>
        /// MENU_ID 
        /// </summary>
        private string LsMenuId = string.Empty;
        /// <summary>
        /// USER_CODE
        /// </summary>
        private string LsUserCode = string.Empty;
        /// <summary>
        /// FREEZE
        /// </summary>
        private string LsFreeze = "N";
        /// <summary>
        /// Holds the XML built by GenerateDataXML, GenerateMasterDataXML or GenerateSpaceDataXML,
        /// whichever ran last. SaveRecord, SaveMasterRecord and SaveSpaceDetailsRecord all send it,
        /// and they send DBNull instead when it is blank after trimming.
        /// </summary>
        private string LsXMLFacility = string.Empty;
        /// <summary>
        /// Accumulates exclusion-date rows across the GenerateDateXML calls made for one
        /// SaveRecord. GenerateDataXML empties it before its loop and appends the closing root tags
        /// afterwards, but only when at least one row was written.
        /// </summary>
        private string LsXMLFacilityDt = string.Empty;
        private string LsTermId = string.Empty;
        private string LsStartWeekDay = string.Empty;
        /// <summary>
        /// Written from the first result row by several Load methods, and read by
        /// LoadExclusionDates and SaveFacililtyDailyRestrictions. Methods that declare a parameter
        /// with the same name must use this. to reach this field.
        /// </summary>
        private string LsFacilityID = string.Empty;
        /// <summary>
        /// The Load and Save methods all take a parameter named LsPropertyID that hides this field,
        /// so none of them read or write it. It is never exposed through PROPERTY_ID in those calls
        /// either.
        /// </summary>
        private string LsPropertyID = string.Empty;
        private string LsBookingFlag = string.Empty;
        private string LsFacilityName = string.Empty;
        private string LsSpaceName = string.Empty;
        private string LsFacilityDesclong = string.Empty;
        private string LsFaRevType = string.Empty;
        private string LsFaRevDesc = string.Empty;
        /// <summary>
        /// The weekday fields (LsMon through LsSun) are copied as text from the mon through sun
        /// columns by LoadFacilitySpaceDetails and LoadFacilityDetails. The shown code never
        /// interprets these values.
        /// </summary>
        private string LsMon = string.Empty;
        private string LsTue = string.Empty;
        private string LsWed = string.Empty;
        private string LsThu = string.Empty;
        private string LsFry = string.Empty;
        private string LsSat = string.Empty;
        private string LsSun = string.Empty;
        /// <summary>
        /// Times, pax counts and slot settings are kept as strings, exactly as Convert.ToString
        /// produced them from the row. A database null therefore becomes an empty string rather
        /// than a number.
        /// </summary>
        private string Lsstart_time = string.Empty;
        private string Lsend_time = string.Empty;
        private string Lsminimum_pax = string.Empty;
        private string Lsmaximum_pax = string.Empty;
        private string Lsslot_booking = string.Empty;
        private string Lsbooking_slot_in_minutes = string.Empty;
        private string Lsturn_around_time = string.Empty;
        private string Lsentire_space_booking = string.Empty;
        private string Lsmultiple_spaces = string.Empty;
        private string Lsfixed_sessions = string.Empty;
        private string Lsallowed_gender = string.Empty;
        private string Lsshow_space_details = string.Empty;
        private string Lsadvance_booking_next_n_days_member = string.Empty;
        private string Lsadvance_non_booking_next_n_days_guest = string.Empty;
        private string Lsmultiple_slot_booking = string.Empty;
        private string Lsfacility_main_image = string.Empty;
        private string Lsfacility_medium_image = string.Empty;
        private string Lsfacility_small_image = string.Empty;
        /// <summary>
        /// Exposed through MODE. The LoadFacilitySpaceDetails parameter with the same name hides
        /// this field, so that method never changes it.
        /// </summary>
        private string LsMode = string.Empty;
        private string LsSpaceID = string.Empty;
        /// <summary>
        /// Serialized XML shared by SaveTimePeriod and SaveFacilityPeriodRestriction. Each of their
        /// generators overwrites it just before the matching save reads it.
        /// </summary>
        private string LsTimePeriodXML = string.Empty;
        /// <summary>
        /// Serialized daily-restriction XML, written by GenerateFacilityDailyRestrictionXML and
        /// read only by SaveFacililtyDailyRestrictions.
        /// </summary>
        private string LsXML = string.Empty;
        private string LsFacilityType = string.Empty;
        private string LsFacilityDesc = string.Empty;
        /// <summary>
        /// Exposed as EFFECTIVE_DATE, the only DateTime property here. Of the methods, only the
        /// non-"I" branch of LoadFacilitySpaceDetails replaces its initial value.
        /// </summary>
        DateTime LdtActiveDate = Convert.ToDateTime("01Jan1900");
       
        
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public Facility()
        { }
        #endregion
                       
        #region Public Properties
        
        /// <summary>
        /// Get or set for Menu Id
        /// </summary>
        public string MENU_ID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }
        /// <summary>
        /// Get or set for User Code
        /// </summary>
        public string USER_CODE
        {
            get { return LsUserCode; }
            set { LsUserCode = value; }
        }
        /// <summary>
        /// Get or set for Freeze
        /// </summary>
        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }
        }
      
        /// <summary>
        /// Must be set before LoadFacility, LoadExclusionDates, SaveRecord, SaveMasterRecord or
        /// SaveSpaceDetailsRecord, because they read the backing field directly.
        /// </summary>
        public string TERM_ID
        {
            get { return LsTermId; }
            set { LsTermId = value; }
        }
        /// <summary>
        /// The Load methods also overwrite this from the first result row. A later
        /// LoadExclusionDates or SaveFacililtyDailyRestrictions therefore uses whichever facility
        /// the last load found, unless it is reset here.
        /// </summary>
        public string FACILITY_ID
        {
            get { return LsFacilityID; }
            set { LsFacilityID = value; }
        }
        public string FACILITY_TYPE
        {
            get { return LsFacilityType; }
            set { LsFacilityType = value; }
        }
        public string PROPERTY_ID
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }
        }
        public string BOOKING_FLAG
        {
            get { return LsBookingFlag; }
            set { LsBookingFlag = value; }
        }
        public string FACILITY_NAME
        {
            get { return LsFacilityName; }
            set { LsFacilityName = value; }
        }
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
        public string FACILITY_DESC_LONG
        {
            get { return LsFacilityDesclong; }
            set { LsFacilityDesclong = value; }
        }
        public string REVENUE_TYPE
        {
            get { return LsFaRevType; }
            set { LsFaRevType = value; }
        }
        public string REVENUE_DESC
        {
            get { return LsFaRevDesc; }
            set { LsFaRevDesc = value; }
        }
        public string FACILITY_DESC
        {
            get { return LsFacilityDesc; }
            set { LsFacilityDesc = value; }
        }
        public string MON
        {
            get { return LsMon; }
            set { LsMon = value; }
        }
        public string TUE
        {
            get { return LsTue; }
            set { LsTue = value; }
        }
        public string WED
        {
            get { return LsWed; }
            set { LsWed = value; }
        }
        public string THUS
        {
            get { return LsThu; }
            set { LsThu = value; }
        }
        public string FRI
        {
            get { return LsFry; }
            set { LsFry = value; }
        }
        public string SAT
        {
            get { return LsSat; }
            set { LsSat = value; }
        }
        public string SUN
        {
            get { return LsSun; }
            set { LsSun = value; }
        }
        public string STATT_TIME
        {
            get { return Lsstart_time; }
            set { Lsstart_time = value; }
        }
        public string END_TIME
        {
            get { return Lsend_time; }
            set { Lsend_time = value; }
        }
        public string MIN_PAX
        {
            get { return Lsminimum_pax; }
            set { Lsminimum_pax = value; }
        }
        public string MAX_PAX
        {
            get { return Lsmaximum_pax; }
            set { Lsmaximum_pax = value; }
        }
        /// <summary>
        /// Filled by LoadFacilitySpaceDetails through Convert.ToDateTime on the effective_date
        /// column when the mode is not "I".
        /// </summary>
        public DateTime EFFECTIVE_DATE
        {
            get { return LdtActiveDate; }
            set { LdtActiveDate = value; }
        }
        public string SLOT_BOOKING
        {
            get { return Lsslot_booking; }
            set { Lsslot_booking = value; }
        }
        public string BOOKING_SLOT_N_MINUTES
        {
            get { return Lsbooking_slot_in_minutes; }
            set { Lsbooking_slot_in_minutes = value; }
        }
        public string TURN_AROUND_TIME
        {
            get { return Lsturn_around_time; }
            set { Lsturn_around_time = value; }
        }
        public string ENTIRE_SPACES_BOOKING
        {
            get { return Lsentire_space_booking; }
            set { Lsentire_space_booking = value; }
        }
        public string MULTIPLE_SPACES
        {
            get { return Lsmultiple_spaces; }
            set { Lsmultiple_spaces = value; }
        }
        public string FIXED_SESSION
        {
            get { return Lsfixed_sessions; }
            set { Lsfixed_sessions = value; }
        }
        public string ALLOW_GENDER
        {
            get { return Lsallowed_gender; }
            set { Lsallowed_gender = value; }
        }
        public string SHOW_SPACES_DETAILS
        {
            get { return Lsshow_space_details; }
            set { Lsshow_space_details = value; }
        }
        public string ADVANCED_BOOKING_MEMBER
        {
            get { return Lsadvance_booking_next_n_days_member; }
            set { Lsadvance_booking_next_n_days_member = value; }
        }
        public string ADVANCED_BOOKING_GUEST
        {
            get { return Lsadvance_non_booking_next_n_days_guest; }
            set { Lsadvance_non_booking_next_n_days_guest = value; }
        }
        public string CONTIGUOUS_SLOT
        {
            get { return Lsmultiple_slot_booking; }
            set { Lsmultiple_slot_booking = value; }
        }
        public string FEC_MAIN_IMG
        {
            get { return Lsfacility_main_image; }
            set { Lsfacility_main_image = value; }
        }
        public string FEC_MEDIUM_IMG
        {
            get { return Lsfacility_medium_image; }
            set { Lsfacility_medium_image = value; }
        }
        public string FEC_SMALL_IMG
        {
            get { return Lsfacility_small_image; }
            set { Lsfacility_small_image = value; }
        }
        /// <summary>
        /// Holds a caller-set value only; the mode that LoadFacilitySpaceDetails acts on comes from
        /// its own parameter.
        /// </summary>
        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }
        /// <summary>
        /// Returns the last XML built by any of the three facility generators. After
        /// SaveMasterRecord, for example, it holds master XML, not facility XML.
        /// </summary>
        public string XMLFacility
        {
            get { return LsXMLFacility; }
            set { LsXMLFacility = value; }
        }
     
        #endregion

        #region Load

        /// <summary>
        /// Runs clb_settings_fetchFacility for a property, user and facility, and hands the DataSet
        /// back by reference without copying anything into the fields. The terminal id comes from
        /// the TERM_ID field. Returns true only when the procedure returned tables and both renames
        /// succeeded. Any exception gives false, with its message placed in CatchMessage.
        /// </summary>
        public bool LoadFacility(string ConfigPath, string LsPropertyID, string LsUserId,string LsFacilityId, ref DataSet ds, ref string CatchMessage)
        {
            bool blnStatus = false;

            // The declared sizes cap what is sent, so a longer value is cut to that length rather
            // than rejected. For example, a five-character facility id reaches @facility_id_input
            // as its first four characters.
            SqlParameter[] parArray = new SqlParameter[4];
            parArray[0] = new SqlParameter("@property_id", SqlDbType.NVarChar,5);
            parArray[0].Value = LsPropertyID;
            parArray[1] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            parArray[1].Value = LsTermId;
            parArray[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            parArray[2].Value = LsUserId;
            parArray[3] = new SqlParameter("@facility_id_input", SqlDbType.NVarChar, 4);
            parArray[3].Value = LsFacilityId;
           

            try
            {
                // When CoreCommon holds no connection string yet, one is read using ConfigPath.
                // Once it is set, ConfigPath is not consulted by this or any other method here.
                if (CoreCommon.CONNECTION_STRING == string.Empty) { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchFacility", parArray);
                // Any table at all counts as a result; an empty first table still returns true.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Facility";
                    // Naming the third table requires at least three result sets. With fewer, the
                    // index throws, the catch returns false and ds keeps the data already fetched.
                    // The second table stays unnamed.
                    ds.Tables[2].TableName = "Facility_Type";
                    blnStatus = true;
                }

                else
                {
                    blnStatus = false;

                }

            }
            catch (Exception CatchExceptionObj)
            {
                blnStatus = false;
              
                // Only the exception message is kept. If the failure came after ExecuteDataset, ds
                // still refers to the fetched DataSet.
                CatchMessage = CatchExceptionObj.Message;
            }

            return blnStatus;
        }



        /// <summary>
        /// Runs clb_fetch_facility_space_details for one facility and space and names the first
        /// table "Facility". How much of the first row is copied into the fields depends on LsMode.
        /// An empty first table still returns true and leaves every field unchanged.
        /// </summary>
        public bool LoadFacilitySpaceDetails(string ConfigPath, string LsPropertyID,string LsFacilityID,string LsSpaceId,string LsMode, ref DataSet ds, ref string CatchMessage)
        {
            bool blnStatus = false;

            SqlParameter[] parArray = new SqlParameter[4];
            parArray[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            parArray[0].Value = LsPropertyID;
            parArray[1] = new SqlParameter("@facility_id", SqlDbType.NVarChar, 10);
            parArray[1].Value = LsFacilityID;
            parArray[2] = new SqlParameter("@space_id", SqlDbType.NVarChar, 10);
            parArray[2].Value = LsSpaceId;
            // @mode is a single NChar, so only the first character of LsMode reaches the
            // procedure.
            parArray[3] = new SqlParameter("@mode", SqlDbType.NChar, 1);
            parArray[3].Value = LsMode;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty) { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_facility_space_details", parArray);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Facility";
                    blnStatus = true;

                    if (ds.Tables[0].Rows.Count != 0)
                    {
                        // Mode "I" copies only the facility id, name and slot_booking, so every
                        // other field keeps whatever an earlier call left there. Any other mode
                        // copies the full space row: space id, weekday flags, effective date,
                        // times, pax limits, slot length, turn-around and advance-booking windows.
                        if (LsMode == "I")
                        {
                            // The this. prefix is needed because the LsFacilityID parameter hides
                            // the field; without it, the assignment would change only the local
                            // copy.
                            this.LsFacilityID = Convert.ToString(ds.Tables[0].Rows[0]["facility_id"]);
                            LsFacilityName = Convert.ToString(ds.Tables[0].Rows[0]["facility_name"]);
                            Lsslot_booking = Convert.ToString(ds.Tables[0].Rows[0]["slot_booking"]);

                        }
                        else
                        {

                            this.LsFacilityID = Convert.ToString(ds.Tables[0].Rows[0]["facility_id"]);
                            LsFacilityName = Convert.ToString(ds.Tables[0].Rows[0]["facility_name"]);
                            LsSpaceID = Convert.ToString(ds.Tables[0].Rows[0]["space_id"]);
                            LsSpaceName = Convert.ToString(ds.Tables[0].Rows[0]["space_name"]);
                            LsMon = Convert.ToString(ds.Tables[0].Rows[0]["mon"]);
                            LsTue = Convert.ToString(ds.Tables[0].Rows[0]["tue"]);
                            LsWed = Convert.ToString(ds.Tables[0].Rows[0]["wed"]);
                            LsThu = Convert.ToString(ds.Tables[0].Rows[0]["thu"]);
                            LsFry = Convert.ToString(ds.Tables[0].Rows[0]["fri"]);
                            LsSat = Convert.ToString(ds.Tables[0].Rows[0]["sat"]);
                            LsSun = Convert.ToString(ds.Tables[0].Rows[0]["sun"]);
                            // Convert.ToDateTime throws when the column cannot be converted. The
                            // catch then returns false, but ds is already filled and the fields
                            // assigned above keep their new values.
                            LdtActiveDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["effective_date"]);
                            Lsstart_time = Convert.ToString(ds.Tables[0].Rows[0]["start_time"]);
                            Lsend_time = Convert.ToString(ds.Tables[0].Rows[0]["end_time"]);
                            Lsminimum_pax = Convert.ToString(ds.Tables[0].Rows[0]["minimum_pax"]);
                            Lsmaximum_pax = Convert.ToString(ds.Tables[0].Rows[0]["maximum_pax"]);
                            Lsbooking_slot_in_minutes = Convert.ToString(ds.Tables[0].Rows[0]["booking_slot_in_minutes"]);
                            Lsturn_around_time = Convert.ToString(ds.Tables[0].Rows[0]["turn_around_time"]);
                            Lsadvance_booking_next_n_days_member = Convert.ToString(ds.Tables[0].Rows[0]["advance_booking_next_n_days_member"]);
                            Lsadvance_non_booking_next_n_days_guest = Convert.ToString(ds.Tables[0].Rows[0]["advance_non_booking_next_n_days_guest"]);
                            Lsslot_booking = Convert.ToString(ds.Tables[0].Rows[0]["slot_booking"]);
                        }
                       

                    }
                   
                }

                else
                {
                    blnStatus = false;

                }

            }
            catch (Exception CatchExceptionObj)
            {
                blnStatus = false;

                // CatchMessage receives only the message text. The fields already updated in this
                // call are not rolled back.
                CatchMessage = CatchExceptionObj.Message;
            }

            return blnStatus;
        }


    
        /// <summary>
        /// Runs clb_fetch_facility_details for a facility and booking flag, and copies the
        /// facility's full settings row into the fields. These include revenue type, image names
        /// and the booking options that the space load does not touch.
        /// </summary>
        public bool LoadFacilityDetails(string ConfigPath, string LsPropertyID,string LsFacilityID, string LsBookingFlag, ref DataSet ds, ref string CatchMessage)
        {
            bool blnStatus = false;

            SqlParameter[] parArray = new SqlParameter[3];
            parArray[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            parArray[0].Value = LsPropertyID;
            parArray[1] = new SqlParameter("@facility_id", SqlDbType.NVarChar, 10);
            parArray[1].Value = LsFacilityID;
            // The booking flag is sent as a single NChar, so only its first character reaches the
            // procedure.
            parArray[2] = new SqlParameter("@booking_flag", SqlDbType.NChar, 1);
            parArray[2].Value = LsBookingFlag;
            

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty) { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_facility_details", parArray);
                if (ds.Tables.Count > 0)
                {
                    // The second result set is the one named "Facility", while the detail row is
                    // read from the first, unnamed table. At least two tables must come back,
                    // otherwise the index throws and the result is false.
                    ds.Tables[1].TableName = "Facility";
                    blnStatus = true;

                    // Unlike the other loads, an empty first table makes the result false, even
                    // though ds has been filled and the second table renamed.
                    if (ds.Tables[0].Rows.Count != 0)
                    {
                        // The this. prefix reaches the field past the LsFacilityID parameter that
                        // hides it.
                        this.LsFacilityID = Convert.ToString(ds.Tables[0].Rows[0]["facility_id"]);
                        LsFacilityName = Convert.ToString(ds.Tables[0].Rows[0]["facility_name"]);
                        LsFacilityDesclong = Convert.ToString(ds.Tables[0].Rows[0]["facility_desc_long"]);
                        LsFaRevType = Convert.ToString(ds.Tables[0].Rows[0]["revenue_type"]);
                        LsFaRevDesc = Convert.ToString(ds.Tables[0].Rows[0]["revenue_type_desc"]);
                        LsMon = Convert.ToString(ds.Tables[0].Rows[0]["mon"]);
                        LsTue = Convert.ToString(ds.Tables[0].Rows[0]["tue"]);
                        LsWed = Convert.ToString(ds.Tables[0].Rows[0]["wed"]);
                        LsThu = Convert.ToString(ds.Tables[0].Rows[0]["thu"]);
                        LsFry = Convert.ToString(ds.Tables[0].Rows[0]["fri"]);
                        LsSat = Convert.ToString(ds.Tables[0].Rows[0]["sat"]);
                        LsSun = Convert.ToString(ds.Tables[0].Rows[0]["sun"]);
                        Lsstart_time = Convert.ToString(ds.Tables[0].Rows[0]["start_time"]);
                        Lsend_time = Convert.ToString(ds.Tables[0].Rows[0]["end_time"]);
                        Lsminimum_pax = Convert.ToString(ds.Tables[0].Rows[0]["minimum_pax"]);
                        Lsmaximum_pax = Convert.ToString(ds.Tables[0].Rows[0]["maximum_pax"]);
                        Lsslot_booking = Convert.ToString(ds.Tables[0].Rows[0]["slot_booking"]);
                        Lsbooking_slot_in_minutes = Convert.ToString(ds.Tables[0].Rows[0]["booking_slot_in_minutes"]);
                        Lsturn_around_time = Convert.ToString(ds.Tables[0].Rows[0]["turn_around_time"]);
                        Lsentire_space_booking = Convert.ToString(ds.Tables[0].Rows[0]["entire_space_booking"]);
                        Lsmultiple_spaces = Convert.ToString(ds.Tables[0].Rows[0]["multiple_spaces"]);
                        Lsfixed_sessions = Convert.ToString(ds.Tables[0].Rows[0]["fixed_sessions"]);
                        Lsallowed_gender = Convert.ToString(ds.Tables[0].Rows[0]["allowed_gender"]);
                        Lsshow_space_details = Convert.ToString(ds.Tables[0].Rows[0]["show_space_details"]);
                        Lsadvance_booking_next_n_days_member = Convert.ToString(ds.Tables[0].Rows[0]["advance_booking_next_n_days_member"]);
                        Lsadvance_non_booking_next_n_days_guest = Convert.ToString(ds.Tables[0].Rows[0]["advance_non_booking_next_n_days_guest"]);
                        Lsmultiple_slot_booking = Convert.ToString(ds.Tables[0].Rows[0]["multiple_slot_booking"]);
                        // The image fields hold whatever text the columns contain; nothing here
                        // checks or loads the images.
                        Lsfacility_main_image = Convert.ToString(ds.Tables[0].Rows[0]["facility_main_image"]);
                        Lsfacility_medium_image = Convert.ToString(ds.Tables[0].Rows[0]["facility_medium_image"]);
                        Lsfacility_small_image = Convert.ToString(ds.Tables[0].Rows[0]["facility_small_image"]);
                        
                    }
                    else
                    {
                        blnStatus = false;
                    }
                }

                else
                {
                    blnStatus = false;

                }

            }
            catch (Exception CatchExceptionObj)
            {
                blnStatus = false;
             
                CatchMessage = CatchExceptionObj.Message;
            }

            return blnStatus;
        }

        public bool LoadFacilityPeriodRestriction(string ConfigPath, string LsPropertyID, string LsFacilityID,string LsUserID,string LsCallFrom,string LsSpaceId, ref DataSet ds, ref string CatchMessage)
        {
            bool blnStatus = false;

            SqlParameter[] parArray = new SqlParameter[5];
            parArray[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            parArray[0].Value = LsPropertyID;
            parArray[1] = new SqlParameter("@facility_id", SqlDbType.NVarChar, 10);
            parArray[1].Value = LsFacilityID;
            parArray[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 5);
            parArray[2].Value = LsUserID;
            parArray[3] = new SqlParameter("@call_from", SqlDbType.NVarChar, 5);
            parArray[3].Value = LsCallFrom;
            parArray[4] = new SqlParameter("@space_id", SqlDbType.NVarChar, 5);
            parArray[4].Value = LsSpaceId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty) { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_facility_period_restrication", parArray);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "FacilityPeriodRestrication";
                    blnStatus = true;
                    // Looking up the table by its new name reaches the same table as Tables[0], so
                    // this depends on the rename just above.
                    if(ds.Tables["FacilityPeriodRestrication"].Rows.Count>0)
                    {
                        this.LsFacilityID = Convert.ToString(ds.Tables[0].Rows[0]["facility_id"]);
                        LsFacilityName = Convert.ToString(ds.Tables[0].Rows[0]["facility_name"]);
                    }
                    else
                    {
                        // Clearing both fields when there are no rows stops an id and name from an
                        // earlier load from being mistaken for this facility's. The result stays
                        // true.
                        this.LsFacilityID = "";
                        LsFacilityName = "";
                    }
                }

                else
                {
                    blnStatus = false;

                }

            }
            catch (Exception CatchExceptionObj)
            {
                blnStatus = false;

                CatchMessage = CatchExceptionObj.Message;
            }

            return blnStatus;
        }

        /// <summary>
        /// Runs clb_settings_fetchExclusionDates and names the first table "ExclusionDates". The
        /// facility and terminal ids come from the FACILITY_ID and TERM_ID fields, so both must be
        /// set, or loaded by an earlier call, beforehand.
        /// </summary>
        public bool LoadExclusionDates(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool blnStatus = false;

            SqlParameter[] parArray = new SqlParameter[3];
            parArray[0] = new SqlParameter("@facility_id", SqlDbType.NVarChar, 5);
            // This reads the field, because the method has no facility parameter. Only five
            // characters are sent, fewer than the ten allowed by the detail loads.
            parArray[0].Value = LsFacilityID;
            parArray[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            parArray[1].Value = LsPropertyID;
            parArray[2] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            parArray[2].Value = LsTermId;
            

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty) { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchExclusionDates", parArray);
                // A table with zero rows still counts as success; only a call returning no tables
                // at all gives false.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "ExclusionDates";
                   
                    blnStatus = true;
                }

                else
                {
                    blnStatus = false;

                }

            }
            catch (Exception CatchExceptionObj)
            {
                blnStatus = false;
              
                CatchMessage = CatchExceptionObj.Message;
            }

            return blnStatus;

        }

        #endregion

        #region Save

        /// <summary>
        /// Saves facility rows and their exclusion dates in one clb_settings_saveFaclity call.
        /// GenerateDataXML first builds the facility XML and the date XML into fields, which then
        /// become the two NText parameters, together with user, menu, terminal, type and
        /// description taken from fields. The result is true only when the procedure reports a
        /// status of 1.
        /// </summary>
        public bool SaveRecord(string ConfigPath, string LsPropertyID, FacilityDetails[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnSave = false;
            // If generation returns false, nothing is sent to the database. For an empty array
            // neither message is set, so the caller sees false with the messages unchanged.
            if (GenerateDataXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] parArray = new SqlParameter[10];
                parArray[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                parArray[0].Value = LsPropertyID;
                parArray[1] = new SqlParameter("@xml_facility", SqlDbType.NText);
                // Blank XML is sent as DBNull instead of empty text, letting the procedure tell
                // "nothing supplied" apart from an empty document.
                if (LsXMLFacility.Trim() != "")
                    parArray[1].Value = LsXMLFacility;
                else
                    parArray[1].Value = DBNull.Value;
                parArray[2] = new SqlParameter("@xml_dates", SqlDbType.NText);
                // The date XML is blank when no facility row had a non-empty id, because only kept
                // rows call GenerateDateXML.
                if (LsXMLFacilityDt.Trim() != "")
                    parArray[2].Value = LsXMLFacilityDt;
                else
                    parArray[2].Value = DBNull.Value;
                parArray[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                parArray[3].Value = LsUserCode;
                parArray[4] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                parArray[4].Value = LsMenuId;
                parArray[5] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                parArray[5].Value = LsTermId;
                // @error_code and @return_status are outputs; their values can only be read after
                // ExecuteNonQuery returns.
                parArray[6] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                parArray[6].Direction = ParameterDirection.Output;
                parArray[7] = new SqlParameter("@return_status", SqlDbType.Int);
                parArray[7].Direction = ParameterDirection.Output;
                parArray[8] = new SqlParameter("@facility_type", SqlDbType.NVarChar, 5);
                parArray[8].Value = LsFacilityType;
                parArray[9] = new SqlParameter("@facility_desc", SqlDbType.NVarChar, 255);
                parArray[9].Value = LsFacilityDesc;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == String.Empty) { CoreCommon.GetConnectionString(ConfigPath); }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveFaclity", parArray);
                    // Only a status of exactly 1 counts as success; any other number gives false.
                    if (Convert.ToInt32(parArray[7].Value) == 1)
                        blnSave = true;
                    else
                        blnSave = false;
                    // ReturnMessage is copied whatever the status, so on failure the caller still
                    // receives the procedure's message.
                    ReturnMessage = Convert.ToString(parArray[6].Value);
                }
                catch (Exception CatchExceptionObj)
                {
                    blnSave = false;
                    CatchMessage = CatchExceptionObj.Message;
                }
            }
            else
            {
                blnSave = false;

            }
            return blnSave;
        }

        /// <summary>
        /// Create Xml data 
        /// </summary>
        /// <param name="ArgFacility">Facility details</param>
        /// <param name="CatchMessage">Reffered Catch message</param>
        /// <param name="ReturnMessage">Reffered Return Messsage</param>
        /// <returns></returns>
        private bool GenerateDataXML(FacilityDetails[] ArgFacility, ref string CatchMessage, ref string ReturnMessage)
        {
            // Builds one <main><facility> document with one row per array item that has a facility
            // id. Along the way it calls GenerateDateXML so that LsXMLFacilityDt gathers every
            // kept facility's exclusion dates. Both results are left in fields for SaveRecord.
            bool blnValidate = false;
            StringBuilder SbXmlFacility = new StringBuilder();
            StringBuilder SbXmlFacilityDt = new StringBuilder();
            StringBuilder SbXmlFacilityType = new StringBuilder();
            try
            {

                // An empty array skips all building and returns false, which stops SaveRecord from
                // calling the database.
                if (ArgFacility.Length != 0)
                {
                    SbXmlFacility.Append("<main><facility>");
                    // Resetting the date XML stops dates gathered for a previous save from being
                    // sent again with this one.
                    LsXMLFacilityDt = string.Empty;
                    for (int iLoop = 0; iLoop < ArgFacility.Length; iLoop++)
                    {

                        // A row with an empty FACILITY_ID is skipped entirely, dates included. Its
                        // row_id is still taken from its array position: with three items where
                        // the second has no id, the rows get row_id 1 and 3.
                        if (ArgFacility[iLoop].FACILITY_ID != "")
                        {
                            SbXmlFacility.Append("<row>");
                            SbXmlFacility.Append("<facility_id><![CDATA[" + Convert.ToString(ArgFacility[iLoop].FACILITY_ID) + "]]></facility_id>");
                            // Only the name and the long description go through CdataSafe. The
                            // other values are placed inside CDATA as they are.
                            SbXmlFacility.Append("<description><![CDATA[" + CdataSafe(Convert.ToString(ArgFacility[iLoop].FACILITY_NAME)) + "]]></description>");
                            SbXmlFacility.Append("<applicable_days><![CDATA[" + Convert.ToString(ArgFacility[iLoop].APPLICABLE_DAYS) + "]]></applicable_days>");
                            SbXmlFacility.Append("<del_flag><![CDATA[" + Convert.ToString(ArgFacility[iLoop].FREEZE) + "]]></del_flag>");
                            SbXmlFacility.Append("<prperty_id><![CDATA[" + Convert.ToString(ArgFacility[iLoop].FACILITY_PROPERTY) + "]]></prperty_id>");
                            SbXmlFacility.Append("<mode><![CDATA[" + Convert.ToString(ArgFacility[iLoop].MODE) + "]]></mode>");
                            SbXmlFacility.Append("<revenue_type><![CDATA[" + Convert.ToString(ArgFacility[iLoop].REVENUE_TYPE) + "]]></revenue_type>");
                            SbXmlFacility.Append("<access_slip><![CDATA[" + Convert.ToString(ArgFacility[iLoop].ACCESS_SLIP) + "]]></access_slip>");
                            SbXmlFacility.Append("<booking_reqrd><![CDATA[" + Convert.ToString(ArgFacility[iLoop].Booking_Reqrd) + "]]></booking_reqrd>");
                            SbXmlFacility.Append("<facility_icon ><![CDATA[" + Convert.ToString(ArgFacility[iLoop].Facility_Icon) + "]]></facility_icon>");
							SbXmlFacility.Append("<facility_desc_long ><![CDATA["+ CdataSafe(Convert.ToString(ArgFacility[iLoop].Facility_Desc_long)) +"]]></facility_desc_long>");
                            // The three numeric booking values are written without a CDATA
                            // wrapper, using their default string form.
                            SbXmlFacility.Append("<booking_next_n_days> " + ArgFacility[iLoop].Booking_Next_N_Days + "</booking_next_n_days>");
                            SbXmlFacility.Append("<non_booking_next_n_days>" + ArgFacility[iLoop].NonBooking_Next_N_Days + "</non_booking_next_n_days>");
                            SbXmlFacility.Append("<booking_max_session>" + ArgFacility[iLoop].Booking_Max_Session + "</booking_max_session>");
                            SbXmlFacility.Append("<row_id>" + Convert.ToString(iLoop + 1) + "</row_id>");
                            SbXmlFacility.Append("</row>");
                            // The facility's comma-separated FACILITY_DATE, trimmed, is turned
                            // into date rows carrying this item's property and id. Those rows are
                            // appended to LsXMLFacilityDt.
                            if (!GenerateDateXML(ArgFacility[iLoop].FACILITY_PROPERTY, ArgFacility[iLoop].FACILITY_ID, ArgFacility[iLoop].FACILITY_DATE.Trim(), ref CatchMessage, ref ReturnMessage))
                            {
                                blnValidate = false;
                                break;
                            }
                        }


                    }
                    SbXmlFacility.Append("</facility></main>");
                    LsXMLFacility = SbXmlFacility.ToString();
                    // The closing tags go on only when at least one date row exists; the first
                    // GenerateDateXML call supplied the matching opening tags.
                    if (LsXMLFacilityDt.Trim() != string.Empty)
                        LsXMLFacilityDt = LsXMLFacilityDt + "</dates></main>";
                    blnValidate = true;
                }
            }

            catch (Exception CatchExceptionObj)
            {
                // An exception here, such as a null element in the array, is reported through
                // CatchMessage and stops the save.
                CatchMessage = CatchExceptionObj.Message;
                blnValidate = false;

            }

            return blnValidate;
        }

        /// <summary>
        /// Lets text that contains the CDATA terminator sit inside a CDATA section by closing the
        /// section and reopening it around the "&gt;". For example, "a]]&gt;b" becomes
        /// "a]]]]&gt;&lt;![CDATA[&gt;b", which inside the outer wrapper reads back as "a]]&gt;b". A
        /// null value gives an empty string.
        /// </summary>
        private static string CdataSafe(string LsValue)
        {
            return LsValue == null ? string.Empty : LsValue.Replace("]]>", "]]]]><![CDATA[>");
        }

        /// <summary>
        /// Appends one &lt;row&gt; per comma-separated date for a single facility to
        /// LsXMLFacilityDt, opening the shared &lt;main&gt;&lt;dates&gt; root only for the first
        /// facility. Returns true unless building the rows throws.
        /// </summary>
        private bool GenerateDateXML(string LsPropertyID, string LsFacilityID, string LsFacilityDates, ref string CatchMessage, ref string ReturnMessage)
        {
            bool blnValidate = false;
            StringBuilder SbXmlFacilityDt = new StringBuilder();
            string[] FacilityDates;

            // Empty entries are kept. An empty string yields one empty entry and so one row with
            // an empty exclusion_date, and "a,,b" yields three rows. The split runs before the
            // try, so its exceptions are not caught here.
            FacilityDates = LsFacilityDates.Split(',');
            try
            {
                // Opening tags are added only while nothing has accumulated yet, so later
                // facilities add their rows inside the root the first one opened.
                if (LsXMLFacilityDt.Trim() == string.Empty)
                    SbXmlFacilityDt.Append("<main><dates>");
                for (int iLoop = 0; iLoop < FacilityDates.Length; iLoop++)
                {
                    SbXmlFacilityDt.Append("<row>");
                    SbXmlFacilityDt.Append("<facility_id><![CDATA[" + LsFacilityID + "]]></facility_id>");
                    SbXmlFacilityDt.Append("<property_id><![CDATA[" + LsPropertyID + "]]></property_id>");
                    // Each entry is trimmed, so spaces after the commas never reach the procedure.
                    // The date text is passed on as written, without being parsed.
                    SbXmlFacilityDt.Append("<exclusion_date><![CDATA[" + FacilityDates[iLoop].Trim() + "]]></exclusion_date>");
                    // row_id restarts at 1 for every facility, so it is unique only together with
                    // the facility id.
                    SbXmlFacilityDt.Append("<row_id>" + Convert.ToString(iLoop + 1) + "</row_id>");
                    SbXmlFacilityDt.Append("</row>");

                }
                blnValidate = true;
                // The rows are appended to the field rather than assigned, so the output of every
                // call in one GenerateDataXML run ends up in a single document.
                LsXMLFacilityDt += SbXmlFacilityDt.ToString().Trim();
            }

            catch (Exception CatchExceptionObj)
            {
                CatchMessage = CatchExceptionObj.Message;
                blnValidate = false;

            }

            return blnValidate;
        }


        // FOR MASTER SAVE OF FACILITY

        public bool SaveMasterRecord(string ConfigPath, string LsPropertyID, FacilityDetailsMaster[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
        {
            // Sends the master settings of one or more facilities to
            // clb_settings_saveFaclityMaster as XML built by GenerateMasterDataXML. It follows the
            // same output-status convention as SaveRecord, but carries no date XML, type or
            // description.
            bool blnSave = false;
            // GenerateMasterDataXML replaces LsXMLFacility, so any facility XML left there by an
            // earlier SaveRecord is discarded.
            if (GenerateMasterDataXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] parArray = new SqlParameter[7];
                parArray[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                parArray[0].Value = LsPropertyID;
                parArray[1] = new SqlParameter("@xml_master_facility", SqlDbType.NText);
                // When the array is empty the generator returns false, so this DBNull branch is
                // reached only if the built string trims to nothing.
                if (LsXMLFacility.Trim() != "")
                    parArray[1].Value = LsXMLFacility;
                else
                    parArray[1].Value = DBNull.Value;
                
                parArray[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                parArray[2].Value = LsUserCode;
                parArray[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                parArray[3].Value = LsMenuId;
                parArray[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                parArray[4].Value = LsTermId;
                parArray[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                parArray[5].Direction = ParameterDirection.Output;
                parArray[6] = new SqlParameter("@return_status", SqlDbType.Int);
                parArray[6].Direction = ParameterDirection.Output;
               
                try
                {
                    if (CoreCommon.CONNECTION_STRING == String.Empty) { CoreCommon.GetConnectionString(ConfigPath); }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveFaclityMaster", parArray);
                    // Success requires a status of exactly 1, and the message is copied either
                    // way.
                    if (Convert.ToInt32(parArray[6].Value) == 1)
                        blnSave = true;
                    else
                        blnSave = false;
                    ReturnMessage = Convert.ToString(parArray[5].Value);
                }
                catch (Exception CatchExceptionObj)
                {
                    blnSave = false;
                    CatchMessage = CatchExceptionObj.Message;
                }
            }
            else
            {
                blnSave = false;

            }
            return blnSave;
        }


        /// <summary>
        /// Sends space-level settings to clb_settings_saveFaclitySpace, using XML from
        /// GenerateSpaceDataXML plus a single-character delete flag. It shares LsXMLFacility with
        /// the other facility saves.
        /// </summary>
        public bool SaveSpaceDetailsRecord(string ConfigPath, string LsPropertyID, FacilityDetailsMaster[] ArgsObj,string LsIsDelete, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnSave = false;
            if (GenerateSpaceDataXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] parArray = new SqlParameter[8];
                parArray[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                parArray[0].Value = LsPropertyID;
                parArray[1] = new SqlParameter("@xml_facility_space", SqlDbType.NText);
                if (LsXMLFacility.Trim() != "")
                    parArray[1].Value = LsXMLFacility;
                else
                    parArray[1].Value = DBNull.Value;

                parArray[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                parArray[2].Value = LsUserCode;
                parArray[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                parArray[3].Value = LsMenuId;
                parArray[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                parArray[4].Value = LsTermId;
                parArray[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                parArray[5].Direction = ParameterDirection.Output;
                parArray[6] = new SqlParameter("@return_status", SqlDbType.Int);
                parArray[6].Direction = ParameterDirection.Output;
                // @delete_flag is a one-character Char parameter, so only the first character of
                // LsIsDelete is sent.
                parArray[7] = new SqlParameter("@delete_flag", SqlDbType.Char, 1);
                parArray[7].Value = LsIsDelete;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == String.Empty) { CoreCommon.GetConnectionString(ConfigPath); }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveFaclitySpace", parArray);
                    // As in the other saves, only a status of exactly 1 counts as success, and
                    // ReturnMessage is filled regardless.
                    if (Convert.ToInt32(parArray[6].Value) == 1)
                        blnSave = true;
                    else
                        blnSave = false;
                    ReturnMessage = Convert.ToString(parArray[5].Value);
                }
                catch (Exception CatchExceptionObj)
                {
                    blnSave = false;

                    CatchMessage = CatchExceptionObj.Message;
                }
            }
            else
            {
                blnSave = false;

            }
            return blnSave;
        }

        /// <summary>
        /// Builds one &lt;main&gt;&lt;facility&gt; document with a row for every array item, space
        /// id and effective date included, and stores it in LsXMLFacility. Unlike GenerateDataXML,
        /// it skips no items and passes no text through CdataSafe. An empty array returns false.
        /// </summary>
        private bool GenerateSpaceDataXML(FacilityDetailsMaster[] ArgFacility, ref string CatchMessage, ref string ReturnMessage)
        {
            bool blnValidate = false;
            StringBuilder SbXmlFacility = new StringBuilder();
            StringBuilder SbXmlFacilityDt = new StringBuilder();
            StringBuilder SbXmlFacilityType = new StringBuilder();
            string LsFaFacilityDates = string.Empty;
            try
            {

                if (ArgFacility.Length != 0)
                {
                    SbXmlFacility.Append("<main><facility>");
                    for (int iLoop = 0; iLoop < ArgFacility.Length; iLoop++)
                    {

                        SbXmlFacility.Append("<row>");
                        SbXmlFacility.Append("<facility_id><![CDATA[" + Convert.ToString(ArgFacility[iLoop].FACILITY_ID) + "]]></facility_id>");
                        SbXmlFacility.Append("<facility_name><![CDATA[" + Convert.ToString(ArgFacility[iLoop].FACILITY_NAME) + "]]></facility_name>");
                        SbXmlFacility.Append("<space_id><![CDATA[" + Convert.ToString(ArgFacility[iLoop].SPACE_ID) + "]]></space_id>");
                        SbXmlFacility.Append("<space_name><![CDATA[" + Convert.ToString(ArgFacility[iLoop].SPACE_NAME) + "]]></space_name>");
                        SbXmlFacility.Append("<start_time><![CDATA[" + Convert.ToString(ArgFacility[iLoop].START_TIME) + "]]></start_time>");
                        SbXmlFacility.Append("<end_time><![CDATA[" + Convert.ToString(ArgFacility[iLoop].END_TIME) + "]]></end_time>");
                        SbXmlFacility.Append("<turn_around_time><![CDATA[" + Convert.ToString(ArgFacility[iLoop].TURN_AROUND_TIME) + "]]></turn_around_time>");
                        SbXmlFacility.Append("<min_pax><![CDATA[" + Convert.ToString(ArgFacility[iLoop].MIN_PAX) + "]]></min_pax>");
                        SbXmlFacility.Append("<max_pax><![CDATA[" + Convert.ToString(ArgFacility[iLoop].MAX_PAX) + "]]></max_pax>");
                        SbXmlFacility.Append("<booking_slot_in_minutes><![CDATA[" + Convert.ToString(ArgFacility[iLoop].BOOKING_SLOT_N_MINUTES) + "]]></booking_slot_in_minutes>");
                        SbXmlFacility.Append("<adv_book_member><![CDATA[" + Convert.ToString(ArgFacility[iLoop].ADVNCE_BKNG_MBER) + "]]></adv_book_member>");
                        SbXmlFacility.Append("<adv_book_guest><![CDATA[" + Convert.ToString(ArgFacility[iLoop].ADVNCE_BKNG_GUST) + "]]></adv_book_guest>");
                        SbXmlFacility.Append("<applicable_days><![CDATA[" + Convert.ToString(ArgFacility[iLoop].APPLICABLE_DAYS) + "]]></applicable_days>");
                        // EFFECTIVE_DATE is turned to text with Convert.ToString, so its format is
                        // whatever that conversion produces.
                        SbXmlFacility.Append("<effective_date><![CDATA[" + Convert.ToString(ArgFacility[iLoop].EFFECTIVE_DATE) + "]]></effective_date>");
                        SbXmlFacility.Append("<mode><![CDATA[" + Convert.ToString(ArgFacility[iLoop].MODE) + "]]></mode>");
                        SbXmlFacility.Append("</row>");
                    }
                    SbXmlFacility.Append("</facility></main>");
                    // This assignment replaces any facility or master XML in the shared field.
                    LsXMLFacility = SbXmlFacility.ToString();
                    blnValidate = true;
                }
            }

            catch (Exception CatchExceptionObj)
            {
                CatchMessage = CatchExceptionObj.Message;
                blnValidate = false;

            }

            return blnValidate;
        }


        /// <summary>
        /// Builds the master-level XML for each array item: name, long description, times, pax
        /// limits, slot and space options, gender, advance windows and days. The result replaces
        /// LsXMLFacility. An empty array returns false, and an exception is reported through
        /// CatchMessage.
        /// </summary>
        private bool GenerateMasterDataXML(FacilityDetailsMaster[] ArgFacility, ref string CatchMessage, ref string ReturnMessage)
        {
            bool blnValidate = false;
            StringBuilder SbXmlFacility = new StringBuilder();
            StringBuilder SbXmlFacilityDt = new StringBuilder();
            StringBuilder SbXmlFacilityType = new StringBuilder();
           
            try
            {

                if (ArgFacility.Length != 0)
                {
                    SbXmlFacility.Append("<main><facility>");
                    for (int iLoop = 0; iLoop < ArgFacility.Length; iLoop++)
                    {

                        SbXmlFacility.Append("<row>");
                        SbXmlFacility.Append("<facility_id><![CDATA[" + Convert.ToString(ArgFacility[iLoop].FACILITY_ID) + "]]></facility_id>");
                        SbXmlFacility.Append("<facility_name><![CDATA[" + Convert.ToString(ArgFacility[iLoop].FACILITY_NAME) + "]]></facility_name>");
                        // The long description goes in without CdataSafe, unlike in
                        // GenerateDataXML.
                        SbXmlFacility.Append("<long_description><![CDATA[" + Convert.ToString(ArgFacility[iLoop].LONG_DESC) + "]]></long_description>");
                        SbXmlFacility.Append("<start_time><![CDATA[" + Convert.ToString(ArgFacility[iLoop].START_TIME) + "]]></start_time>");
                        SbXmlFacility.Append("<end_time><![CDATA[" + Convert.ToString(ArgFacility[iLoop].END_TIME) + "]]></end_time>");
                        SbXmlFacility.Append("<turn_around_time><![CDATA[" + Convert.ToString(ArgFacility[iLoop].TURN_AROUND_TIME) + "]]></turn_around_time>");
                        SbXmlFacility.Append("<min_pax><![CDATA[" + Convert.ToString(ArgFacility[iLoop].MIN_PAX) + "]]></min_pax>");
                        SbXmlFacility.Append("<max_pax><![CDATA[" + Convert.ToString(ArgFacility[iLoop].MAX_PAX) + "]]></max_pax>");
                        SbXmlFacility.Append("<slot_booking><![CDATA[" + Convert.ToString(ArgFacility[iLoop].SLOT_BOOKING) + "]]></slot_booking>");
                        SbXmlFacility.Append("<booking_slot_in_minutes><![CDATA[" + Convert.ToString(ArgFacility[iLoop].BOOKING_SLOT_N_MINUTES) + "]]></booking_slot_in_minutes>");
                        SbXmlFacility.Append("<multi_space><![CDATA[" + Convert.ToString(ArgFacility[iLoop].MULTI_SPACE) + "]]></multi_space>");
                        SbXmlFacility.Append("<entire_space><![CDATA[" + Convert.ToString(ArgFacility[iLoop].ENTTIRE_SPACE) + "]]></entire_space>");
                        SbXmlFacility.Append("<fixed_session><![CDATA[" + Convert.ToString(ArgFacility[iLoop].FIXED_SESSION) + "]]></fixed_session>");
                        SbXmlFacility.Append("<gender><![CDATA[" + Convert.ToString(ArgFacility[iLoop].GENDER) + "]]></gender>");
                        SbXmlFacility.Append("<space_wise_booking><![CDATA[" + Convert.ToString(ArgFacility[iLoop].SPACE_WISE_BOOKING) + "]]></space_wise_booking>");
                        SbXmlFacility.Append("<adv_book_member><![CDATA[" + Convert.ToString(ArgFacility[iLoop].ADVNCE_BKNG_MBER) + "]]></adv_book_member>");
                        SbXmlFacility.Append("<adv_book_guest><![CDATA[" + Convert.ToString(ArgFacility[iLoop].ADVNCE_BKNG_GUST) + "]]></adv_book_guest>");
                        SbXmlFacility.Append("<contugus_slot><![CDATA[" + Convert.ToString(ArgFacility[iLoop].CONTIGUOUS_SLOT) + "]]></contugus_slot>");
                        SbXmlFacility.Append("<applicable_days><![CDATA[" + Convert.ToString(ArgFacility[iLoop].APPLICABLE_DAYS) + "]]></applicable_days>");
                        SbXmlFacility.Append("<mode><![CDATA[" + Convert.ToString(ArgFacility[iLoop].MODE) + "]]></mode>");
                        SbXmlFacility.Append("</row>");
                    }
                    SbXmlFacility.Append("</facility></main>");
                    // Whatever facility or space XML was in the shared field is replaced here,
                    // ready for SaveMasterRecord.
                    LsXMLFacility = SbXmlFacility.ToString();
                    blnValidate = true;
                }
            }

            catch (Exception CatchExceptionObj)
            {
                CatchMessage = CatchExceptionObj.Message;
                blnValidate = false;

            }

            return blnValidate;
        }
        
        /// <summary>
        /// Runs clb_fetch_facility_time_period for a property and user, and names the first table
        /// "FacilityTimePeriod". Nothing is copied into the fields.
        /// </summary>
        public bool LoadFacilityTimePeriod(string ConfigPath, string LsPropertyID, string LsUserId, ref DataSet ds, ref string CatchMessage)
        {
            bool blnStatus = false;

            SqlParameter[] parArray = new SqlParameter[2];
            parArray[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            parArray[0].Value = LsPropertyID;
            parArray[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 50);
            parArray[1].Value = LsUserId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty) { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_facility_time_period", parArray);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "FacilityTimePeriod";
                    blnStatus = true;
                }

                else
                {
                    blnStatus = false;

                }

            }
            catch (Exception CatchExceptionObj)
            {
                blnStatus = false;
               
                CatchMessage = CatchExceptionObj.Message;
            }

            return blnStatus;
        }

        /// <summary>
        /// Serializes the TimePeriod array with XmlSerializer and sends it to
        /// clb_save_facility_time_period along with the property and the USER_CODE field. Returns
        /// true only for an output status of 1.
        /// </summary>
        public bool SaveTimePeriod(string ConfigPath, string LsPropertyID, TimePeriod[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnSave = false;
            if (GenerateTimePeriodXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] parArray = new SqlParameter[5];
                parArray[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                parArray[0].Value = LsPropertyID;
                // @user_id takes the USER_CODE field, capped at four characters, not a user id
                // parameter.
                parArray[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
                parArray[1].Value = LsUserCode;
                parArray[2] = new SqlParameter("@xml_time_period_rec", SqlDbType.NText);
                // Unlike the facility saves, this XML is sent without a blank-to-DBNull
                // substitution.
                parArray[2].Value = LsTimePeriodXML;
                parArray[3] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                parArray[3].Direction = ParameterDirection.Output;
                parArray[4] = new SqlParameter("@return_status", SqlDbType.Int);
                parArray[4].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == String.Empty) { CoreCommon.GetConnectionString(ConfigPath); }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_facility_time_period", parArray);
                    if (Convert.ToInt32(parArray[4].Value) == 1)
                        blnSave = true;
                    else
                        blnSave = false;
                    ReturnMessage = Convert.ToString(parArray[3].Value);
                }
                catch (Exception CatchExceptionObj)
                {
                    blnSave = false;
                    CatchMessage = CatchExceptionObj.Message;
                }
            }
            else
            {
                blnSave = false;

            }

            return blnSave;
        }

        /// <summary>
        /// Serializes the array into LsTimePeriodXML. Because a StringWriter is used, the XML
        /// declaration names UTF-16, and the procedure receives it through an NText parameter. A
        /// serialization failure returns false without setting CatchMessage, and the field keeps
        /// its previous content.
        /// </summary>
        private bool GenerateTimePeriodXML(TimePeriod[] FobjTimePeriods, ref string CatchMessage, ref string ReturnMessage)
        {
            bool blnValidate = true;
            StringBuilder FobjStringBuilder = new StringBuilder();
            // The serializer is created from the array's runtime type. Creating it happens outside
            // the try, so exceptions raised at this point reach the caller.
            XmlSerializer FobjSerializer = new XmlSerializer(FobjTimePeriods.GetType());

            try
            {
                // Disposing the writer flushes everything into the StringBuilder before it is read
                // below.
                using (var writer = new StringWriter(FobjStringBuilder))
                {
                    FobjSerializer.Serialize(writer, FobjTimePeriods);
                }
                LsTimePeriodXML = FobjStringBuilder.ToString();
               
            }
            catch (Exception)
            {
                blnValidate = false;
            }

            return blnValidate;
        }


        /// <summary>
        /// Serializes period restrictions and sends them to clb_save_facility_period_restriction
        /// with facility, user and menu values. Note the argument order: the facility id comes
        /// before the property id, unlike the other methods.
        /// </summary>
        public bool SaveFacilityPeriodRestriction(string ConfigPath, string LsFacilityID, string LsPropertyID, FacilityPeriodRestriction[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnSave = false;
            if (GenerateFacilityPeriodRestrictionXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] parArray = new SqlParameter[7];
                parArray[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                parArray[0].Value = LsPropertyID;
                parArray[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
                parArray[1].Value = LsUserCode;
                parArray[2] = new SqlParameter("@xml_fec_period_rec", SqlDbType.NText);
                // The period restriction XML travels in the same field that SaveTimePeriod uses.
                // The generator call just above sets it.
                parArray[2].Value = LsTimePeriodXML;
                parArray[3] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                parArray[3].Direction = ParameterDirection.Output;
                parArray[4] = new SqlParameter("@return_status", SqlDbType.Int);
                parArray[4].Direction = ParameterDirection.Output;
                parArray[5] = new SqlParameter("@facility_id", SqlDbType.NVarChar, 5);
                // Here the LsFacilityID parameter hides the field, so @facility_id comes from the
                // argument and the FACILITY_ID property plays no part.
                parArray[5].Value = LsFacilityID;
                parArray[6] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                parArray[6].Value = LsMenuId;
                

                try
                {
                    if (CoreCommon.CONNECTION_STRING == String.Empty) { CoreCommon.GetConnectionString(ConfigPath); }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_facility_period_restriction", parArray);
                    if (Convert.ToInt32(parArray[4].Value) == 1)
                        blnSave = true;
                    else
                        blnSave = false;
                    ReturnMessage = Convert.ToString(parArray[3].Value);
                }
                catch (Exception CatchExceptionObj)
                {
                    blnSave = false;
                    CatchMessage = CatchExceptionObj.Message;
                }
            }
            else
            {
                blnSave = false;

            }

            return blnSave;
        }

        /// <summary>
        /// Serializes the restriction array into the shared LsTimePeriodXML field, the same way
        /// GenerateTimePeriodXML does. Failure returns false, leaves CatchMessage untouched and
        /// skips the save.
        /// </summary>
        private bool GenerateFacilityPeriodRestrictionXML(FacilityPeriodRestriction[] FobjFacilityPeriods, ref string CatchMessage, ref string ReturnMessage)
        {
            bool blnValidate = true;
            StringBuilder FobjStringBuilder = new StringBuilder();
            XmlSerializer FobjSerializer = new XmlSerializer(FobjFacilityPeriods.GetType());

            try
            {
                using (var writer = new StringWriter(FobjStringBuilder))
                {
                    FobjSerializer.Serialize(writer, FobjFacilityPeriods);
                }
                LsTimePeriodXML = FobjStringBuilder.ToString();

            }
            catch (Exception)
            {
                blnValidate = false;
            }

            return blnValidate;
        }

        /// <summary>
        /// Runs clb_fetch_facility_daily_restriction and names the first table
        /// "FacilityDailyRestriction". The facility comes from a parameter, but the space comes
        /// from the SPACE_ID field, so set that first or an empty space id is sent.
        /// </summary>
        public bool LoadFacilityDailyRestriction(string ConfigPath, string LsPropertyID,string LsFacilityId, string LsUserId, ref DataSet ds, ref string CatchMessage)
        {
            bool blnStatus = false;

            SqlParameter[] parArray = new SqlParameter[4];
            parArray[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            parArray[0].Value = LsPropertyID;
            parArray[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 50);
            parArray[1].Value = LsUserId;
            parArray[2] = new SqlParameter("@facility_id", SqlDbType.NVarChar, 20);
            parArray[2].Value = LsFacilityId;
            parArray[3] = new SqlParameter("@space_id", SqlDbType.NVarChar, 20);
            // This reads the field because the method has no space parameter; a previous
            // LoadFacilitySpaceDetails call may have left a value here.
            parArray[3].Value = LsSpaceID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty) { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_facility_daily_restriction", parArray);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "FacilityDailyRestriction";
                    blnStatus = true;
                }

                else
                {
                    blnStatus = false;

                }

            }
            catch (Exception CatchExceptionObj)
            {
                blnStatus = false;

                CatchMessage = CatchExceptionObj.Message;
            }

            return blnStatus;
        }


        /// <summary>
        /// Serializes daily restrictions into LsXML and sends them to
        /// clb_save_facility_daily_restriction. The facility id is taken from the FACILITY_ID
        /// field, which any earlier Load may have overwritten, so set it immediately before
        /// calling.
        /// </summary>
        public bool SaveFacililtyDailyRestrictions(string ConfigPath, string LsPropertyID, FacilityDailyRestriction[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnSave = false;
            if (GenerateFacilityDailyRestrictionXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] parArray = new SqlParameter[7];
                parArray[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                parArray[0].Value = LsPropertyID;
                parArray[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
                parArray[1].Value = LsUserCode;
                parArray[2] = new SqlParameter("@facility_id", SqlDbType.NVarChar, 10);
                // This reads the field, because this method takes no facility parameter.
                parArray[2].Value = LsFacilityID;
                parArray[3] = new SqlParameter("@xml_faci_daily_restriction", SqlDbType.NText);
                parArray[3].Value = LsXML;
                // @menu_id is declared NText here, while the other saves use NVarChar of length
                // 10.
                parArray[4] = new SqlParameter("@menu_id", SqlDbType.NText);
                parArray[4].Value = LsMenuId;
                parArray[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                parArray[5].Direction = ParameterDirection.Output;
                parArray[6] = new SqlParameter("@return_status", SqlDbType.Int);
                parArray[6].Direction = ParameterDirection.Output;


                try
                {
                    if (CoreCommon.CONNECTION_STRING == String.Empty) { CoreCommon.GetConnectionString(ConfigPath); }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_facility_daily_restriction", parArray);
                    // Success needs a status of exactly 1, and the procedure's message is returned
                    // either way.
                    if (Convert.ToInt32(parArray[6].Value) == 1)
                        blnSave = true;
                    else
                        blnSave = false;
                    ReturnMessage = Convert.ToString(parArray[5].Value);
                }
                catch (Exception CatchExceptionObj)
                {
                    blnSave = false;
                    CatchMessage = CatchExceptionObj.Message;
                }
            }
            else
            {
                blnSave = false;

            }

            return blnSave;
        }



        /// <summary>
        /// Serializes the daily restriction array into LsXML through XmlSerializer and a
        /// StringWriter, so the declaration names UTF-16. Failure returns false without a message,
        /// and LsXML keeps its previous content.
        /// </summary>
        private bool GenerateFacilityDailyRestrictionXML(FacilityDailyRestriction[] FobjDailyRestriction, ref string CatchMessage, ref string ReturnMessage)
        {
            bool blnValidate = true;
            StringBuilder FobjStringBuilder = new StringBuilder();
            XmlSerializer FobjSerializer = new XmlSerializer(FobjDailyRestriction.GetType());

            try
            {
                using (var writer = new StringWriter(FobjStringBuilder))
                {
                    FobjSerializer.Serialize(writer, FobjDailyRestriction);
                }
                LsXML = FobjStringBuilder.ToString();

            }
            catch (Exception)
            {
                blnValidate = false;
            }

            return blnValidate;
        }


        

        #endregion
    }
}
