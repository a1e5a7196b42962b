/*
 * Holds the fields of one guest entry and sends them to SQL Server stored procedures to save guest
 * visits, mark arrival, save check-ins and settle them, and to fetch browse lists, guest history,
 * facility templates and facilities. Callers set the properties first, because most methods fill
 * their parameter arrays from the backing fields. Each field still at the 01Jan1900 sentinel date
 * is sent as DBNull. The save methods first build XML from arrays of guest or dependent rows into
 * LsXML or LsXMLDependent through the private generators, whose CDATA text passes through
 * CDataText. Every database method loads the static CoreCommon connection string on first use and
 * reports a Boolean result, with exception text in CatchMessage and, for save and update calls,
 * the procedure's status message in ReturnMessage.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Security;


using WebClub.DAL;

namespace WebClub.CORE.Members
{
    /// <summary>
    /// One instance carries one entry's state between calls. The XML fields written by a generator
    /// stay set until a generator overwrites them. So a later save call with an empty row array
    /// sends the XML left by an earlier call on the same instance.
    /// </summary>
    public class Guest
    {
        #region Members

        /// <summary>
        /// These are the backing fields for the public properties. The database methods read these
        /// fields directly, so each value must be set through its property before calling the
        /// method that sends it.
        /// </summary>
        private string LsMemberId = string.Empty;
        private string LsNameOfGuest = string.Empty;
        /// <summary>
        /// Every DateTime field starts at 01Jan1900, which the methods treat as not set. A field
        /// still equal to that value is sent as DBNull rather than as a date.
        /// </summary>
        private DateTime LsDateOfVisit = Convert.ToDateTime("01Jan1900");
        private DateTime LsDateOfVisitto = Convert.ToDateTime("01Jan1900");
        private int LsNoOfGuest;
        private string LsFacilityRestaurantOthers = string.Empty;
        private DateTime LsArrivedOn = Convert.ToDateTime("01Jan1900");
        private string LsSpecialFlag = string.Empty;
        private string Lsremarks1;
        private string Lsremarks2;
        private string LscreatedBy = string.Empty;
        private DateTime LscreatedOn = Convert.ToDateTime("01Jan1900");
        private string LsModifiedBy = string.Empty;
        private DateTime LsModifiedOn = Convert.ToDateTime("01Jan1900");
        private string LsApprovedBy = string.Empty;
        private DateTime LsApprovedOn = Convert.ToDateTime("01Jan1900");
        private string LsMemberName = string.Empty;
        private decimal LsFee = 0.0M;
        private string LsGender = string.Empty;
        private string LsMobileNo = string.Empty;
        private string LsNationality = string.Empty;
        private string LsXML = string.Empty;
        private string LsXMLDependent = string.Empty;
        private int LsAge;
        private string LsPropertyId = string.Empty;
        private string LsUserID = string.Empty;
        private DateTime LsVisitTime = Convert.ToDateTime("01Jan1900");
        private string LsMenuId = string.Empty;
        /// <summary>
        /// Only the time-of-day part of the from and to times is sent, by FetchBrowserListOnLoad.
        /// </summary>
        private DateTime LsFromTime = Convert.ToDateTime("01Jan1900");
        private DateTime LsToTime = Convert.ToDateTime("01Jan1900");
        private string LsMobile= string.Empty;
        private string LsFacilityTemplate = string.Empty;
        private string LsFacilityId = string.Empty;
        private string LsTypeOfSearch1 = string.Empty;
        private string LsArrived = string.Empty;
        private string LsNotArrived = string.Empty;
        private string LsBoth = string.Empty;
        private string LsFacilityTemplateName = string.Empty;
        private string LsUpdatedBy = string.Empty;
        private DateTime LsUpdatedOn = Convert.ToDateTime("01Jan1900");
        private string LsFrozenBy = string.Empty;
        private DateTime LsFrozenOn = Convert.ToDateTime("01Jan1900");

        #endregion
        #region pubic Members

        public DateTime TO_TIME
        {
            get
            {
                return LsToTime;
            }
            set
            {
                LsToTime = value;
            }
        }

        public DateTime FROM_TIME
        {
            get
            {
                return LsFromTime;
            }
            set
            {
                LsFromTime = value;
            }
        }

         public decimal FEE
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

        /// <summary>
        /// Member id
        /// </summary>
        public string MEMBER_ID
        {
            // The save, arrival, fetch and history calls send this as @member_id, a 20-character
            // NChar.
            get
            {
                return LsMemberId;
            }
            set
            {
                LsMemberId = value;
            }

        }

        /// <summary>
        /// Name of Guest
        /// </summary>
        public string NAME_OF_GUEST
        {
            // The browse and on-load fetches send this as the @name_of_guest filter. Guest names
            // to save travel in the XML rows instead.
            get
            {
                return LsNameOfGuest;
            }
            set
            {
                LsNameOfGuest = value;
            }

        }

        /// <summary>
        /// Date of Visit
        /// </summary>
        public DateTime DATE_OF_VISIT
        {
            // The save and arrival calls send this as a DateTime. The fetches send it as date-only
            // text. Left at the sentinel, it becomes DBNull in both cases.
            get
            {
                return LsDateOfVisit;
            }
            set
            {
                LsDateOfVisit = value;
            }

        }

         /// <summary>
        /// Date of Visit to
        /// </summary>
        public DateTime DATE_OF_VISIT_TO
        {
            // Only FetchBrowserList and FetchchekedinList read this, as the end of their date
            // range.
            get
            {
                return LsDateOfVisitto;
            }
            set
            {
                LsDateOfVisitto = value;
            }
        }
        /// <summary>
        /// Number of Guest
        /// </summary>
        public int NO_OF_GUEST
        {
            get
            {
                return LsNoOfGuest;
            }
            set
            {
                LsNoOfGuest = value;
            }

        }

        /// <summary>
        /// Facility, Resturrant and Others
        /// </summary>
        public string FACILITY_AND_RESTAURANTS
        {
            get
            {
                return LsFacilityRestaurantOthers;
            }
            set
            {
                LsFacilityRestaurantOthers = value;
            }

        }

        /// <summary>
        /// Arrived on
        /// </summary>
        public DateTime ARRIVED_ON
        {
            get
            {
                return LsArrivedOn;
            }
            set
            {
                LsArrivedOn = value;
            }

        }

        /// <summary>
        /// Speacial Flag
        /// </summary>
        public string SPECIAL_FLAG
        {
            get
            {
                return LsSpecialFlag;
            }
            set
            {
                LsSpecialFlag = value;
            }

        }

        /// <summary>
        /// Remarks1
        /// </summary>
        public string REMARKS1
        {
            get
            {
                return Lsremarks1;
            }
            set
            {
                Lsremarks1 = value;
            }

        }

        /// <summary>
        /// Remarks2
        /// </summary>
        public string REMARKS2
        {
            get
            {
                return Lsremarks2;
            }
            set
            {
                Lsremarks2 = value;
            }

        }


        /// <summary>
        /// Created By
        /// </summary>
        public string CREATED_BY
        {
            get
            {
                return LscreatedBy;
            }
            set
            {
                LscreatedBy = value;
            }

        }

        /// <summary>
        /// Created on
        /// </summary>
        public DateTime CREATED_ON
        {
            get
            {
                return LscreatedOn;
            }
            set
            {
                LscreatedOn = value;
            }

        }

        /// <summary>
        /// Modified By
        /// </summary>
        public string MODIFIED_BY
        {
            get
            {
                return LsModifiedBy;
            }
            set
            {
                LsModifiedBy = value;
            }

        }

        /// <summary>
        /// Modified on
        /// </summary>
        public DateTime MODIFIED_ON
        {
            get
            {
                return LsModifiedOn;
            }
            set
            {
                LsModifiedOn = value;
            }

        }


        /// <summary>
        /// Approved by
        /// </summary>
        public string APPROVED_BY
        {
            get
            {
                return LsApprovedBy;
            }
            set
            {
                LsApprovedBy = value;
            }

        }

        /// <summary>
        /// Approved on
        /// </summary>
        public DateTime APPROVED_ON
        {
            get
            {
                return LsApprovedOn;
            }
            set
            {
                LsApprovedOn = value;
            }

        }

        /// <summary>
        /// Member Name
        /// </summary>
        public string MEMBER_NAME
        {
            // The three browse fetches send this as the @member_name filter.
            get
            {
                return LsMemberName;
            }
            set
            {
                LsMemberName = value;
            }

        }

        /// <summary>
        /// Property id
        /// </summary>
        public string PROPERTY_ID
        {
            // Every method except LoadFacility sends the property id held here as @property_id.
            get
            {
                return LsPropertyId;
            }
            set
            {
                LsPropertyId = value;
            }
        }


         public string USER_ID
         {
             get
             {
                 return LsUserID;
             }
             set
             {
                 LsUserID = value;
             }
         }

         public DateTime VISIT_TIME
         {
             get
             {
                 return LsVisitTime;
             }
             set
             {
                 LsVisitTime = value;
             }

         }

        public string MENU_ID
        {
            get
            {
                return LsMenuId;
            }
            set
            {
                LsMenuId = value;
            }


        }

        public string MOBILE
        {
            get
            {
                return LsMobile;
            }
            set
            {
                LsMobile = value;
            }
        }

        public string FACILITY_TEMPLATE
        {
            get
            {
                return LsFacilityTemplate;
            }
            set
            {
                LsFacilityTemplate = value;
            }
        }
        public string FACILITY_ID
        {
            get
            {
                return LsFacilityId;
            }
            set
            {
                LsFacilityId = value;
            }


        }

        public string LSTYPEOFSEARCH1
        {
            get
            {
                return LsTypeOfSearch1;
            }
            set
            {
                LsTypeOfSearch1 = value;
            }


        }

        public string ARRIVED
        {
            get
            {
                return LsArrived;
            }
            set
            {
                LsArrived = value;
            }
        }
        
        public string NOT_ARRIVED
        {
            get
            {
                return LsNotArrived;
            }
            set
            {
                LsNotArrived = value;
            }
        }
        public string BOTH
        {
            get
            {
                return LsBoth;
            }
            set
            {
                LsBoth = value;
            }
        }

        public string FACILITY_TEMPLATE_NAME
        {
            get
            {
                return LsFacilityTemplateName;
            }
            set
            {
                LsFacilityTemplateName = value;
            }


        }

        /// <summary>
        /// Updated By
        /// </summary>
        public string UPDATED_BY
        {
            get
            {
                return LsUpdatedBy;
            }
            set
            {
                LsUpdatedBy = value;
            }

        }

        /// <summary>
        /// Updated on
        /// </summary>
        public DateTime UPDATED_ON
        {
            get
            {
                return LsUpdatedOn;
            }
            set
            {
                LsUpdatedOn = value;
            }

        }


        /// <summary>
        /// Frozen By
        /// </summary>
        public string FROZEN_BY
        {
            get
            {
                return LsFrozenBy;
            }
            set
            {
                LsFrozenBy = value;
            }

        }

        /// <summary>
        /// Frozen on
        /// </summary>
        public DateTime FROZEN_ON
        {
            get
            {
                return LsFrozenOn;
            }
            set
            {
                LsFrozenOn = value;
            }

        }

        #endregion

        #region Constructors
        /// <summary>
        /// Guest constructor
        /// </summary>
        public Guest()
		{

        } 
        #endregion

        /// <summary>
        /// Save guest
        /// </summary>
        /// <returns></returns>
        public Boolean SaveRecord(string ConfigPath,string LsPropertyID,GuestRecords[] GuestRec, ref string ReturnMessage, ref string CatchMessage)
        {
            // Starts false so that any path that does not reach a zero return status reports
            // failure.
            Boolean result = false;


            // The guest XML must be built first because @xml_guest reads LsXML. If building
            // throws, the procedure is not called and CatchMessage holds the exception text. An
            // empty array still passes, and LsXML keeps its earlier value.
            if (GenerateDataXML(GuestRec, ref CatchMessage, ref ReturnMessage))
            {
            // Parameters are filled by index, so this order and the assignments below must stay in
            // step. Index 11 (status text) and index 12 (numeric status) are outputs written back
            // by the procedure.
            SqlParameter[] paramArray = 
			{ 
					  new SqlParameter("@member_id",SqlDbType.NChar,20),
					  new SqlParameter("@property_id",SqlDbType.NVarChar,5),
					  new SqlParameter("@date_of_visit",SqlDbType.DateTime),
					  new SqlParameter("@no_of_guest",SqlDbType.Int),
                      new SqlParameter("@menu_id",SqlDbType.NVarChar,10),
					  new SqlParameter("@facility_restaurant_others",SqlDbType.Char,1),
					  new SqlParameter("@facility_id",SqlDbType.NChar,4),                    
					  new SqlParameter("@special_flag",SqlDbType.NChar,1),
                      new SqlParameter("@user_id",SqlDbType.NVarChar,5),
                      new SqlParameter("@xml_guest",SqlDbType.NText),
                       new SqlParameter("@time_of_visit",SqlDbType.DateTime),
                      new SqlParameter("@status_msg",SqlDbType.NVarChar,255),
                     new SqlParameter("@return_status",SqlDbType.Int),
                      new SqlParameter("@remarks1",SqlDbType.NVarChar,255),
                     new SqlParameter("@remarks2",SqlDbType.NVarChar,255)
                     
                };

            paramArray[0].Value = LsMemberId;
            paramArray[1].Value = LsPropertyId;
            // A date left at the sentinel is sent as DBNull instead of as 01Jan1900.
            if (LsDateOfVisit == Convert.ToDateTime("01Jan1900"))
            {
                paramArray[2].Value = DBNull.Value;
            }
            else
            {
                paramArray[2].Value = LsDateOfVisit;
            }
            paramArray[3].Value = Convert.ToInt32(LsNoOfGuest);
            paramArray[4].Value = LsMenuId;
            paramArray[5].Value = LsFacilityRestaurantOthers;
            paramArray[6].Value = LsFacilityId;
            paramArray[7].Value = LsSpecialFlag;
            paramArray[8].Value = LsUserID;
            // This is the XML that GenerateDataXML just stored.
            paramArray[9].Value = LsXML;
            // VISIT_TIME follows the same sentinel rule as the visit date.
            if (LsVisitTime == Convert.ToDateTime("01Jan1900"))
            {
                paramArray[10].Value = DBNull.Value;
            }
            else
            {
                paramArray[10].Value = LsVisitTime;
            }

            // Output directions must be set before the call so the procedure's status message and
            // code can be read back afterwards.
            paramArray[11].Direction = ParameterDirection.Output;
            paramArray[12].Direction = ParameterDirection.Output;
            paramArray[13].Value = Lsremarks1;
            paramArray[14].Value = Lsremarks2;
                

            try
            {
                // CONNECTION_STRING is a static shared by every call. GetConnectionString runs
                // only while it is empty, and the next call uses whatever CONNECTION_STRING then
                // holds.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }


                // This is a non-query call, so the only results are the two output parameters read
                // below.
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_guest_entry", paramArray);

                // For this procedure, zero means success and any other number is a rejection. If
                // the output comes back as DBNull, Convert.ToInt32 throws, and the catch turns
                // that into false.
                if (Convert.ToInt32(paramArray[12].Value) == 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                // The status message is copied whatever the status, so callers get the procedure's
                // text on both success and rejection.
                ReturnMessage = Convert.ToString(paramArray[11].Value);


            }
            catch (Exception ex)
            {
                result = false;
                // Exception text goes to CatchMessage and not ReturnMessage, so callers can tell a
                // connection or database error from a rejection reported by the procedure.
                CatchMessage = ex.Message;
            }
            }
            else
            {
                // XML generation failed. CatchMessage was already filled by the generator.
                result = false;
            }

            return result;
        }


        /// <summary>
        /// UpadeArriveRecord
        /// </summary>
        /// <returns></returns> 
        public Boolean UpadeArriveRecord(string ConfigPath, string LsPropertyID, GuestRecords[] GuestRec, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean result = false;
           // This call sends only fields: property, menu, user, member and visit date. Indexes 5
           // and 6 are the status outputs.
           SqlParameter[] paramArray = 
			{                       
                      new SqlParameter("@property_id",SqlDbType.NVarChar,5),
                      new SqlParameter("@menu_id",SqlDbType.NVarChar,10),
                      new SqlParameter("@user_id",SqlDbType.NVarChar,5),
                      new SqlParameter("@member_id",SqlDbType.NChar,20),
                      new SqlParameter("@date_of_visit",SqlDbType.DateTime),
					  new SqlParameter("@status_msg",SqlDbType.NVarChar,255),
                     new SqlParameter("@return_status",SqlDbType.Int)
                     
                };

            paramArray[0].Value = LsPropertyId;
            paramArray[1].Value = LsMenuId;
            paramArray[2].Value = LsUserID;
            paramArray[3].Value = LsMemberId;
            // The sentinel visit date becomes DBNull, as in SaveRecord.
            if (LsDateOfVisit == Convert.ToDateTime("01Jan1900"))
            {
                paramArray[4].Value = DBNull.Value;
            }
            else
            {
                paramArray[4].Value = LsDateOfVisit;
            }
            // Outputs must be marked before execution so their values can be read after it.
            paramArray[5].Direction = ParameterDirection.Output;
            paramArray[6].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // A non-query call; its outcome is only in the two outputs.
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_update_arrived_status", paramArray);

                // Zero is success here, as in SaveRecord. A DBNull status throws in the conversion
                // and ends in the catch.
                if (Convert.ToInt32(paramArray[6].Value) == 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                // The message is copied on both success and rejection.
                ReturnMessage = Convert.ToString(paramArray[5].Value);
            }
            catch (Exception ex)
            {

                result = false;
                CatchMessage = ex.Message;
            }

          return result;
        }

        /// <summary>
        /// FetchBrowserList
        /// </summary>
        /// <returns></returns> 
         public Boolean FetchBrowserList(string ConfigPath, string LsPropertyID, String Lsdetails, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage, String Lsflag = "")
        {
             Boolean result = false;
             // There are twelve inputs and no outputs. The two dates travel as NVarChar(14) text,
             // not as DateTime.
             SqlParameter[] paramArray = 
            {                       
                      new SqlParameter("@member_id",SqlDbType.NChar,20),
                      new SqlParameter("@member_name",SqlDbType.NVarChar,50),
                      new SqlParameter("@name_of_guest",SqlDbType.NVarChar,300),
                      new SqlParameter("@date_of_visit_from",SqlDbType.NVarChar,14),
                      new SqlParameter("@date_of_visit_to",SqlDbType.NVarChar,14),
                      new SqlParameter("@property_id",SqlDbType.NVarChar,5),
                      new SqlParameter("@user_code",SqlDbType.NVarChar,4),
                      new SqlParameter("@facility_id",SqlDbType.NChar,4),
                      new SqlParameter("@arrived_status",SqlDbType.NChar,1),
                      new SqlParameter("@details_for",SqlDbType.NChar,1),
                      new SqlParameter("@mobile_no",SqlDbType.NChar,50),
                      new SqlParameter("@lsflag",SqlDbType.NChar,2)

                     
                };

            paramArray[0].Value = LsMemberId;
            paramArray[1].Value = LsMemberName;
            paramArray[2].Value = LsNameOfGuest;


            // The sentinel start date becomes DBNull.
            if (LsDateOfVisit == Convert.ToDateTime("01Jan1900"))
            {
                paramArray[3].Value = DBNull.Value;
            }
            else
            {
                // Convert.ToString formats the DateTime in the current culture with date and time
                // separated by a space. Split(' ')[0] keeps only the text before the first space,
                // so the time is dropped and the date format follows the current culture.
                paramArray[3].Value = Convert.ToString(LsDateOfVisit).Split(' ')[0];
            }


            // The sentinel end date becomes DBNull, leaving the range open at that end.
            if (LsDateOfVisitto == Convert.ToDateTime("01Jan1900"))
            {
                paramArray[4].Value = DBNull.Value;
            }
            else
            {
                paramArray[4].Value = Convert.ToString(LsDateOfVisitto).Split(' ')[0];
            }
            paramArray[5].Value = LsPropertyId;
            paramArray[6].Value = LsUserID;
            paramArray[7].Value = LsFacilityId;
            paramArray[8].Value = LsArrived;
            // The caller's Lsdetails value, not a field, is sent as the one-character
            // @details_for.
            paramArray[9].Value = Lsdetails;
            paramArray[10].Value = LsMobile;
            // Lsflag defaults to an empty string when the caller omits it.
            paramArray[11].Value = Lsflag;
         

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // The result DataSet replaces whatever the caller passed in through ds.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_guest_fetchbrwlist", paramArray);
                // Tables are renamed so callers can look them up by name. Naming Tables[1] means
                // the procedure must return at least two tables whenever it returns any.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                    ds.Tables[1].TableName = "AccessRightToAddguest";
                }
                // True means the query ran, even if both tables are empty. ReturnMessage is never
                // set by this method.
                result = true;
                

            }
            catch (Exception ex)
            {
                result = false;
                CatchMessage = ex.Message;
            }


            return result;
        }


           /// <summary>
        /// FetchchekedinList
        /// </summary>
        /// <returns></returns> 
         public Boolean FetchchekedinList(string ConfigPath, string LsPropertyID, String Lsdetails, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
         {
             Boolean result = false;
             // It takes the same eleven inputs as FetchBrowserList minus @lsflag, against the
             // checked-in procedure.
             SqlParameter[] paramArray = 
            {                       
                    new SqlParameter("@member_id",SqlDbType.NChar,20),
                      new SqlParameter("@member_name",SqlDbType.NVarChar,50),
                      new SqlParameter("@name_of_guest",SqlDbType.NVarChar,300),
                      new SqlParameter("@date_of_visit_from",SqlDbType.NVarChar,14),
                      new SqlParameter("@date_of_visit_to",SqlDbType.NVarChar,14),
                      new SqlParameter("@property_id",SqlDbType.NVarChar,5),
                      new SqlParameter("@user_code",SqlDbType.NVarChar,4),
                      new SqlParameter("@facility_id",SqlDbType.NChar,4),
                      new SqlParameter("@arrived_status",SqlDbType.NChar,1),
                      new SqlParameter("@details_for",SqlDbType.NChar,1),
                      new SqlParameter("@mobile_no",SqlDbType.NChar,50)
                     
                };

             paramArray[0].Value = LsMemberId;
             paramArray[1].Value = LsMemberName;
             paramArray[2].Value = LsNameOfGuest;

             // The date handling matches FetchBrowserList: sentinel to DBNull, otherwise date-only
             // culture text.
             if (LsDateOfVisit == Convert.ToDateTime("01Jan1900"))
             {
                 paramArray[3].Value = DBNull.Value;
             }
             else
             {
                 // Keeps only the part before the first space of the culture-formatted date.
                 paramArray[3].Value = Convert.ToString(LsDateOfVisit).Split(' ')[0];
             }

             if (LsDateOfVisitto == Convert.ToDateTime("01Jan1900"))
             {
                 paramArray[4].Value = DBNull.Value;
             }
             else
             {
                 paramArray[4].Value = Convert.ToString(LsDateOfVisitto).Split(' ')[0];
             }
             paramArray[5].Value = LsPropertyId;
             paramArray[6].Value = LsUserID;
             paramArray[7].Value = LsFacilityId;
             paramArray[8].Value = LsArrived;
             paramArray[9].Value = Lsdetails;
             paramArray[10].Value = LsMobile;
         


             try
             {
                 if (CoreCommon.CONNECTION_STRING == string.Empty)
                 {
                     CoreCommon.GetConnectionString(ConfigPath);
                 }
                 // The DataSet returned by the procedure replaces the caller's ds.
                 ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_checkedin_list", paramArray);
                 if (ds.Tables.Count > 0)
                 {
                     // Only one table is named, and callers must look it up as ChekedinList,
                     // spelled exactly as here.
                     ds.Tables[0].TableName = "ChekedinList";
                 }
                 // True whenever no exception occurred, regardless of row count.
                 result = true;


             }
             catch (Exception ex)
             {
                 result = false;
                 CatchMessage = ex.Message;
             }


             return result;
         }
         /// <summary>
         /// FetchBrowserListOnLoad
         /// </summary>
         /// <returns></returns> 
         public Boolean FetchBrowserListOnLoad(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
         {
             Boolean result = false;
             // This filters on one visit date plus a time-of-day window through @from_time and
             // @to_time, which are SqlDbType.Time parameters.
             SqlParameter[] paramArray = 
            {                     
                      new SqlParameter("@member_id",SqlDbType.NChar,20),
                      new SqlParameter("@member_name",SqlDbType.NVarChar,50),
                      new SqlParameter("@name_of_guest",SqlDbType.NVarChar,300),
                      new SqlParameter("@date_of_visit",SqlDbType.NVarChar,14),
                      new SqlParameter("@from_time",SqlDbType.Time),
                      new SqlParameter("@to_time",SqlDbType.Time),
                      new SqlParameter("@property_id",SqlDbType.NVarChar,5),
                      new SqlParameter("@user_code",SqlDbType.NVarChar,4)
                      
                };

             paramArray[0].Value = LsMemberId;
             paramArray[1].Value = LsMemberName;
             paramArray[2].Value = LsNameOfGuest;

             // The single visit date is sent as date-only text, or DBNull at the sentinel.
             if (LsDateOfVisit == Convert.ToDateTime("01Jan1900"))
             {
                 paramArray[3].Value = DBNull.Value;
             }
             else
             {
                 paramArray[3].Value = Convert.ToString(LsDateOfVisit).Split(' ')[0];
             }

             // Only the exact sentinel 01Jan1900 00:00 counts as unset. For example, FROM_TIME set
             // to 01Jan1900 09:30 is not equal to it, so 09:30:00 is sent.
             if (LsFromTime == Convert.ToDateTime("01Jan1900"))
             {
                 paramArray[4].Value = DBNull.Value;
             }
             else
             {
                 // TimeOfDay drops the date part so the value fits the Time parameter.
                 paramArray[4].Value = LsFromTime.TimeOfDay;
             }

             if (LsToTime == Convert.ToDateTime("01Jan1900"))
             {
                 paramArray[5].Value = DBNull.Value;
             }
             else
             {
                 // The upper time bound follows the same rule as the lower one.
                 paramArray[5].Value = LsToTime.TimeOfDay;
             }

             paramArray[6].Value = LsPropertyId;
             paramArray[7].Value = LsUserID;

             try
             {
                 if (CoreCommon.CONNECTION_STRING == string.Empty)
                 {
                     CoreCommon.GetConnectionString(ConfigPath);
                 }
                 // Runs clb_guest_fetch_detail, and its DataSet replaces the caller's ds.
                 ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_guest_fetch_detail", paramArray);
                 if (ds.Tables.Count > 0)
                 {
                     // The first table gets the same BrowserList name that FetchBrowserList uses.
                     ds.Tables[0].TableName = "BrowserList";
                 }
                 result = true;


             }
             catch (Exception ex)
             {
                 result = false;
                 CatchMessage = ex.Message;
             }


             return result;
         }

        /// <summary>
        /// FetchGuestHistory
        /// </summary>
        /// <returns></returns> 

        public Boolean FetchGuestHistory(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean result = false;
            // History is keyed only by member and property.
            SqlParameter[] paramArray = 
            {                       
                      new SqlParameter("@member_id",SqlDbType.NChar,20),
                      new SqlParameter("@property_id",SqlDbType.NVarChar,5),
                     
                };

            paramArray[0].Value = LsMemberId;
            paramArray[1].Value = LsPropertyId;
            
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_guest_history_of_member", paramArray);
                // Two tables are named here, so the procedure must return at least two tables
                // whenever it returns any.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "GuestHistory";
                    ds.Tables[1].TableName = "GuestHeaderHistory";
                }
                // An empty history returns false without setting CatchMessage, so callers can tell
                // no history from an error by whether CatchMessage was filled. The DataSet is
                // still handed back through ds.
                if (ds.Tables["GuestHistory"].Rows.Count == 0)
                {
                    result = false;
                    return result;
                }
                // Reached only when the history table has at least one row.
                result = true;


            }
            catch (Exception ex)
            {
                result = false;
                CatchMessage = ex.Message;
            }


            return result;
        }

        /// <summary>
        /// LoadTemplateDetails
        /// </summary>
        /// <returns></returns> 
        public bool LoadTemplateDetails(string ConfigPath, ref DataSet ds, String LsPropertyID, ref string CatchMessage)
        {
            bool status = false;
            // This method has ten inputs and no outputs. Only the property id carries a value.
            SqlParameter[] paramArray = 
            {                       
                      new SqlParameter("@property_id",SqlDbType.NChar,5),
                      new SqlParameter("@search_desc",SqlDbType.NVarChar,30),
                      new SqlParameter("@show_unapproved",SqlDbType.NChar,1),
                      new SqlParameter("facility_id",SqlDbType.NChar,4),
                      new SqlParameter("@entitlement_type",SqlDbType.NChar,2),
                      new SqlParameter("@for_property_id ",SqlDbType.NChar,4),
                      new SqlParameter("@dept_code",SqlDbType.NChar,2),
                      new SqlParameter("@acct_code",SqlDbType.NChar,2),
                      new SqlParameter("@season_id",SqlDbType.NChar,4),
                      new SqlParameter("@term_id",SqlDbType.NVarChar,50)
                     
                };

            // The property id comes from the field, as set through PROPERTY_ID.
            paramArray[0].Value = LsPropertyId;
            // Every other filter is sent as an empty string.
            paramArray[1].Value = "";
            paramArray[2].Value = "";
            paramArray[3].Value = "";
            paramArray[4].Value = "";
            paramArray[5].Value = "";
            paramArray[6].Value = "";
            paramArray[7].Value = "";
            paramArray[8].Value = "";
            paramArray[9].Value = "";


            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // The result replaces the caller's ds, and its first table is named
                // facilitydetails.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchfacilitytemplatebrw", paramArray);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "facilitydetails";
                }
                // True whenever the call did not throw, even with no rows.
                status= true;


            }
            catch (Exception ex)
            {
                status = false;
                CatchMessage = ex.Message;
            }


            return status;
        }
        /// <summary>
        /// Common procedure to generation xml
        /// </summary>
        /// <param name="ArgTemp"></param>
        /// <param name="CatchMessage"></param>
        /// <param name="ReturnMessage"></param>
        /// <returns></returns>
        private Boolean GenerateDataXML(GuestRecords[] ArgTemp, ref string CatchMessage, ref string ReturnMessage)
        {
            // Starts true, so an empty array counts as success and LsXML is left untouched.
            Boolean result = true;
            // XML is built in a local builder and copied into LsXML only at the end. A failure
            // part way through therefore leaves LsXML as it was.
            StringBuilder resultbuild = new StringBuilder();


            try
            {
                // A null array throws on Length inside the try, so it returns false with the
                // exception text instead of propagating.
                if (ArgTemp.Length > 0)
                {
                    // The layout is main, then guest, then one row element per record, in array
                    // order.
                    resultbuild.Append("<main><guest>");
                    for (int i = 0; i < ArgTemp.Length; i++)
                    {
                        resultbuild.Append("<row>");
                        // row_id and mode go in as element text escaped with
                        // SecurityElement.Escape, which turns <, >, &, quote and apostrophe into
                        // entities. The remaining values are wrapped in CDATA.
                        resultbuild.Append("<row_id>" + SecurityElement.Escape(Convert.ToString(ArgTemp[i].ROW_ID)) + "</row_id>");
                        resultbuild.Append("<mode>" + SecurityElement.Escape(Convert.ToString(ArgTemp[i].MODE)) + "</mode>");
                        // Each value sits in its own CDATA section after CDataText has split any
                        // ]]> inside it. The current and old guest names are both written to each
                        // row.
                        resultbuild.Append("<name_of_guest><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].NAME_OF_GUEST)) + "]]></name_of_guest>");
                        resultbuild.Append("<name_of_guest_old><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].OLD_GUEST_NAME)) + "]]></name_of_guest_old>");
                        resultbuild.Append("<sex><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].GENDER)) + "]]></sex>");
                        resultbuild.Append("<mobile_no><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].MOBILE_NO)) + "]]></mobile_no>");
                        resultbuild.Append("<age><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].AGE)) + "]]></age>");
                        // The per-row special flag is the literal C for every row, whatever the
                        // record or SPECIAL_FLAG holds.
                        resultbuild.Append("<special_flag><![CDATA[C]]></special_flag>");
                        // The fee goes in as text from Convert.ToString, so its number format
                        // follows the current culture.
                        resultbuild.Append("<charge_amount><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].FEE)) + "]]></charge_amount>");
                        resultbuild.Append("<nationality><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].NATIONALITY)) + "]]></nationality>");
                        resultbuild.Append("<arrived><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].ARRIVED)) + "]]></arrived>");
                        resultbuild.Append("<approved_by><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].APPROVED_BY)) + "]]></approved_by>");
                        // Whatever the record holds is converted with Convert.ToString, so any
                        // date here is in current-culture text.
                        resultbuild.Append("<approved_on><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].APPROVED_ON)) + "]]></approved_on>");
                        // The row's delete marker is passed through as text, so a row can be
                        // marked within the same XML as the others.
                        resultbuild.Append("<delete_row><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].DELETE)) + "]]></delete_row>");
                        resultbuild.Append("<remarks><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].REMARKS)) + "]]></remarks>");
                        resultbuild.Append("</row>");
                    }

                    resultbuild.Append("</guest></main>");

                    // LsXML is assigned only after the closing tags are appended, so the field
                    // always holds a complete document.
                    LsXML = resultbuild.ToString();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// LoadFacility
        /// </summary>
        /// <returns></returns> 
        public Boolean LoadFacility(string ConfigPath,string LsPropertyID,string LsUserId ,ref DataSet ds, ref string CatchMessage)
        {
           // Status stays false unless the call returns at least one table.
           Boolean status = false;
            try
            {

                // This method sends its arguments rather than the fields. The property id argument
                // is sent once, and the user id argument is sent as both @term_id and @user_id.
                SqlParameter[] param = 
                {      
                  new SqlParameter("@property_id",SqlDbType.NVarChar,5),  
                  new SqlParameter("@term_id",SqlDbType.NVarChar,50), 
                  new SqlParameter("@user_id",SqlDbType.NVarChar,6), 
                    
                  
                };
                param[0].Value = LsPropertyID;
                param[1].Value = LsUserId;
                param[2].Value = LsUserId;


                // The connection string is loaded on first use, as in the other methods.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchFacilityList", param);

                // Unlike the other fetches, success here also needs at least one result table. A
                // call that returns none gives false with CatchMessage untouched.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Facility";
                    status = true;
                }
                else
                {
                    status = false;
                }

                
            }
            catch (Exception ex)
            {
                
                status = false;
                CatchMessage = ex.Message;
            }




            return status;
        }

        /// <summary>
        /// Save checked in details
        /// </summary>
        /// <returns></returns>
        public Boolean SaveCheckedInDetails(string ConfigPath, string LsPropertyID, GuestRecordsCheckin[] GuestCheckinRec, GuestDependentCheckin[] GuestDepRec,string lscallfrom, string lsaction, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean result = false;


            // Both XML documents are built first. && skips the dependent XML when the guest XML
            // fails, and either failure skips the procedure. Empty arrays count as success and
            // leave the matching XML field as it was.
            if (GenerateGuestCheckinDataXML(GuestCheckinRec, ref CatchMessage, ref ReturnMessage) && GenerateDependentCheckinDataXML(GuestDepRec, ref CatchMessage, ref ReturnMessage))
            {
                // There are fourteen parameters; indexes 12 and 13 are outputs. @call_from and
                // @action are typed NText and carry the caller's strings unchanged.
                SqlParameter[] paramArray = 
			{ 
					  new SqlParameter("@member_id",SqlDbType.NChar,20),
					  new SqlParameter("@property_id",SqlDbType.NVarChar,5),
					  new SqlParameter("@date_of_visit",SqlDbType.DateTime),
					  new SqlParameter("@no_of_guest",SqlDbType.Int),
                      new SqlParameter("@menu_id",SqlDbType.NVarChar,10),
					  new SqlParameter("@facility_restaurant_others",SqlDbType.Char,1),
					  new SqlParameter("@facility_id",SqlDbType.NChar,4),                    
                      new SqlParameter("@user_id",SqlDbType.NVarChar,5),
                      new SqlParameter("@xml_guest",SqlDbType.NText),
                      new SqlParameter("@xml_dependent",SqlDbType.NText),
                      new SqlParameter("@call_from",SqlDbType.NText),
                      new SqlParameter("@action",SqlDbType.NText),
                      new SqlParameter("@status_msg",SqlDbType.NVarChar,255),
                     new SqlParameter("@return_status",SqlDbType.Int)
                };

                paramArray[0].Value = LsMemberId;
                paramArray[1].Value = LsPropertyId;
                // The sentinel visit date becomes DBNull, as in SaveRecord.
                if (LsDateOfVisit == Convert.ToDateTime("01Jan1900"))
                {
                    paramArray[2].Value = DBNull.Value;
                }
                else
                {
                    paramArray[2].Value = LsDateOfVisit;
                }
                paramArray[3].Value = Convert.ToInt32(LsNoOfGuest);
                paramArray[4].Value = LsMenuId;
                paramArray[5].Value = LsFacilityRestaurantOthers;
                paramArray[6].Value = LsFacilityId;
                paramArray[7].Value = LsUserID;
                // Guest rows come from GenerateGuestCheckinDataXML through LsXML.
                paramArray[8].Value = LsXML;
                // Dependent rows come from GenerateDependentCheckinDataXML through LsXMLDependent.
                paramArray[9].Value = LsXMLDependent;
                paramArray[10].Value = lscallfrom;
                paramArray[11].Value = lsaction;
                // Both output directions are set before execution so the message and status can be
                // read afterwards.
                paramArray[12].Direction = ParameterDirection.Output;
                paramArray[13].Direction = ParameterDirection.Output;
                

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }


                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_guest_CheckinCheckout", paramArray);

                    // Zero is success for this procedure. A DBNull status throws in the conversion
                    // and is caught as a failure.
                    if (Convert.ToInt32(paramArray[13].Value) == 0)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                    // The status text is copied on success and rejection alike.
                    ReturnMessage = Convert.ToString(paramArray[12].Value);


                }
                catch (Exception ex)
                {
                    result = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                result = false;
            }

            return result;
        }



        /// <summary>
        /// Save Guest Checkin Settlement
        /// </summary>
        /// <returns></returns>
        public Boolean SaveCheckinGuestSettlement(string ConfigPath, string LsPropertyID, string LsUserID,string LsCallfrom, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean result = false;


         
                // No XML is involved: the settlement is keyed by member, property and user.
                // Indexes 4 and 5 are outputs.
                SqlParameter[] paramArray = 
			{ 
					  new SqlParameter("@member_id",SqlDbType.NChar,20),
					  new SqlParameter("@property_id",SqlDbType.NVarChar,5),
					  new SqlParameter("@user_id",SqlDbType.NVarChar,5),
					  new SqlParameter("@call_from",SqlDbType.NChar,2),
                      new SqlParameter("@error_code",SqlDbType.NVarChar,255),
                      new SqlParameter("@return_status",SqlDbType.Int),
                      new SqlParameter("@form_id",SqlDbType.Char,8),
                };

                paramArray[0].Value = LsMemberId;
                paramArray[1].Value = LsPropertyId;
                // LsUserID here is the method's argument, which hides the field of the same name,
                // so USER_ID is not sent. The property id still comes from the field LsPropertyId.
                paramArray[2].Value = LsUserID;
                paramArray[3].Value = LsCallfrom;                
                // @error_code is an output whose text becomes ReturnMessage.
                paramArray[4].Direction = ParameterDirection.Output;
                paramArray[5].Direction = ParameterDirection.Output;
                // The same fixed form id is passed on every call.
                paramArray[6].Value = "GTCHKN";
           
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }


                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_guest_checkin_settlement", paramArray);

                    // This procedure signals success with 1, not 0 as the other save and update
                    // calls do. Any other value, including 0, is reported as failure.
                    if (Convert.ToInt32(paramArray[5].Value) == 1)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                    // The error_code text is copied whatever the status.
                    ReturnMessage = Convert.ToString(paramArray[4].Value);


                }
                catch (Exception ex)
                {
                    result = false;
                    CatchMessage = ex.Message;
                }

            return result;
        }

        /// <summary>
        /// Common procedure to generation xml
        /// </summary>
        /// <param name="ArgTemp"></param>
        /// <param name="CatchMessage"></param>
        /// <param name="ReturnMessage"></param>
        /// <returns></returns>
        private Boolean GenerateGuestCheckinDataXML(GuestRecordsCheckin[] ArgTemp, ref string CatchMessage, ref string ReturnMessage)
        {
            // Starts true, so an empty array succeeds and leaves LsXML untouched.
            Boolean result = true;
            StringBuilder resultbuild = new StringBuilder();


            try
            {
                // A null array throws here and is caught, returning false with the exception text.
                if (ArgTemp.Length > 0)
                {
                    resultbuild.Append("<main><guest>");
                    for (int i = 0; i < ArgTemp.Length; i++)
                    {
                        resultbuild.Append("<row>");
                        // Row ids are the 1-based array position, not a value from the record. For
                        // example, three records get row_id 1, 2 and 3.
                        resultbuild.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        resultbuild.Append("<name_of_guest><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].NAME_OF_GUEST)) + "]]></name_of_guest>");
                        resultbuild.Append("<age><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].AGE)) + "]]></age>");
                        resultbuild.Append("<sex><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].GENDER)) + "]]></sex>");
                        resultbuild.Append("<mobile_no><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].MOBILE_NO)) + "]]></mobile_no>");
                        // The fee is written as Convert.ToString text, so its decimal separator
                        // follows the current culture.
                        resultbuild.Append("<charge_amount><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].FEE)) + "]]></charge_amount>");
                        resultbuild.Append("</row>");
                    }

                    resultbuild.Append("</guest></main>");

                    // This writes the same LsXML field as GenerateDataXML, so whichever generator
                    // ran last decides what @xml_guest carries.
                    LsXML = resultbuild.ToString();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Common procedure to generation xml
        /// </summary>
        /// <param name="ArgTemp"></param>
        /// <param name="CatchMessage"></param>
        /// <param name="ReturnMessage"></param>
        /// <returns></returns>
        private Boolean GenerateDependentCheckinDataXML(GuestDependentCheckin[] ArgTemp, ref string CatchMessage, ref string ReturnMessage)
        {
            // Starts true, so an empty array succeeds and leaves LsXMLDependent unchanged.
            Boolean result = true;
            StringBuilder resultbuild = new StringBuilder();


            try
            {
                if (ArgTemp.Length > 0)
                {
                    // The root is main, then dependent, with one row per dependent in array order.
                    resultbuild.Append("<main><dependent>");
                    for (int i = 0; i < ArgTemp.Length; i++)
                    {
                        string ls_checked = string.Empty;
                        resultbuild.Append("<row>");
                        // Row ids are the 1-based position in the dependent array.
                        resultbuild.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");

                       // The exact strings true and false become 1 and 0; anything else passes
                       // through unchanged. The comparison is case-sensitive, so True, which is
                       // what Convert.ToString gives for a bool, is sent as True rather than 1.
                       if (Convert.ToString(ArgTemp[i].CHECKED) == "true")
                        {
                            ls_checked = "1";
                        }
                        else if (Convert.ToString(ArgTemp[i].CHECKED) == "false")
                        {
                            ls_checked = "0";
                        }
                        else
                        {
                            ls_checked = Convert.ToString(ArgTemp[i].CHECKED);
                        }
                        resultbuild.Append("<checked><![CDATA[" + CDataText(ls_checked) + "]]></checked>");

                        // Dependent id, name and relation go into separate CDATA sections.
                        resultbuild.Append("<dependent_id><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].DEPENDENT_ID)) + "]]></dependent_id>");
                        resultbuild.Append("<dependent_name><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].NAME_OF_DEPENDENT)) + "]]></dependent_name>");
                        resultbuild.Append("<relation><![CDATA[" + CDataText(Convert.ToString(ArgTemp[i].RELATION)) + "]]></relation>");

                        resultbuild.Append("</row>");
                    }

                    resultbuild.Append("</dependent></main>");

                    // The field is assigned only after the closing tags, so a failure part way
                    // through keeps the earlier value.
                    LsXMLDependent = resultbuild.ToString();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Splits every ]]&gt; so a value can sit inside one CDATA section: ]]&gt; becomes
        /// ]]]]&gt;&lt;![CDATA[&gt;, closing the section after ]] and opening a new one for &gt;.
        /// For example, a]]&gt;b becomes a]]]]&gt;&lt;![CDATA[&gt;b, which an XML parser reads back
        /// as a]]&gt;b. Null is returned unchanged, and appending null to the string adds nothing,
        /// so the element is left empty.
        /// </summary>
        private static string CDataText(string value)
        {
            return value == null ? value : value.Replace("]]>", "]]]]><![CDATA[>");
        }



    }
}
