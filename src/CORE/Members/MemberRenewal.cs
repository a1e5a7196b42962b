/*
 * Wraps the membership-renewal stored procedures. Each public method copies this object's
 * properties and the property id argument into a SqlParameter array, runs one procedure through
 * DataHelper on the shared CoreCommon connection string, and reports the outcome as a bool, with
 * exception text in CatchMessage. Callers set the relevant properties first, then call a fetch
 * method to get a DataSet, or a save or update method that reads back output status and message
 * parameters. The connection string is loaded from ConfigPath by the first call that finds it
 * empty. Exceptions are turned into false, except those thrown while parameters are built outside
 * a try.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Members
{
    public class MemberRenewal
    {
        /// <summary>
        /// Every property is a plain auto-property, read only when a method builds its parameters.
        /// Most fetch methods send a null property as DBNull, but some methods send values as they
        /// stand.
        /// </summary>
        public string USER_ID { get; set; }
        public string TERMINAL_ID { get; set; }
        public string RENEWAL_TYPE { get; set; }
        public string PROFILE_TYPE { get; set; }
        public string MEMBERSHIP_TYPE { get; set; }
        public string MEMBERSHIP_STATUS { get; set; }
        public DateTime? MEMBERSHIP_EXPIRING_BETWEEN_FROM { get; set; }
        public DateTime? MEMBERSHIP_EXPIRING_BETWEEN_TO { get; set; }
        public string IS_NOTIFICATION_SENT { get; set; }
        public string MEMBER_ID_FROM { get; set; }
        public string MEMBER_ID_TO { get; set; }
        public string MEMBER_NAME { get; set; }
        public string MEMBER_ORGANIZATION { get; set; }
        public string IS_SAVE { get; set; }
        public string RENEWAL_XML { get; set; }
        public string MEMBER_ID { get; set; }
        public string HEADER_SEQ_NO { get; set; }
        public string GRID_SEARCH_TEXT { get; set; }
        public DateTime? NOTIFICATION_SENT_BETWEEN_FROM { get; set; }
        public DateTime? NOTIFICATION_SENT_BETWEEN_TO { get; set; }
        public string RENEWAL_STATUS { get; set; }
        public string PAYMENT_RECEIVED { get; set; }
        public string AMOUNT { get; set; }
        public DateTime? DUE_ON { get; set; }
        public string CANCELLED_RENEWALS { get; set; }
        public string SELECTED_ACTION { get; set; }
        public string OUTSTANDING { get; set; }
        public string INCLUDEPACKAGE { get; set; }
        public string CONF_REFUSAL_REMARKS { get; set; }
        public string CALL_FROM { get; set; }

        public bool FetchRecordsOnLoad(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] SpParam = new SqlParameter[4];
            SpParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); SpParam[0].Value = LsPropertyID;
            SpParam[1] = new SqlParameter("@record_id", SqlDbType.NVarChar, 1); SpParam[1].Value = "I";
            // MEMBER_ID and USER_ID are sent as they stand, without the null-to-DBNull mapping
            // used by the other fetch methods.
            SpParam[2] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20); SpParam[2].Value = MEMBER_ID;
            SpParam[3] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10); SpParam[3].Value = USER_ID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_RenewalNotificationOnLoad", SpParam);

                // Renaming by position needs at least twelve result sets, up to index 11, and with
                // fewer the indexing throws and the method returns false. Tables 4 and 6 to 9 keep
                // the names the data helper gave them, so callers reach those by index.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "profiletype";
                    ds.Tables[1].TableName = "Membershiptype";
                    ds.Tables[2].TableName = "Status";
                    ds.Tables[3].TableName = "Periodicity";
                    ds.Tables[5].TableName = "Member";
                    ds.Tables[10].TableName = "RenewalYears";
                    ds.Tables[11].TableName = "LockInfo";
                }
                LbRetVal = true;
            }
            catch (Exception ex)
            {
                LbRetVal = false; CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        /// <summary>
        /// Runs the renewal search with every filter property and returns the procedure's result
        /// sets unrenamed.
        /// </summary>
        public bool FetchMembershipRenewals(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] SpParam = new SqlParameter[24];
            SpParam[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5); SpParam[0].Value = LsPropertyID;
            SpParam[1] = new SqlParameter("@user_id", SqlDbType.NChar, 4); SpParam[1].Value = USER_ID;
            // From here on a null property is sent as DBNull, that is SQL NULL, while an empty
            // string is not treated as null and is sent as it is.
            SpParam[2] = new SqlParameter("@terminal_id", SqlDbType.NVarChar, 20); if (TERMINAL_ID != null) { SpParam[2].Value = TERMINAL_ID; } else { SpParam[2].Value = DBNull.Value; }
            SpParam[3] = new SqlParameter("@renewal_type", SqlDbType.NChar, 2); if (RENEWAL_TYPE != null) { SpParam[3].Value = RENEWAL_TYPE; } else { SpParam[3].Value = DBNull.Value; }
            SpParam[4] = new SqlParameter("@profile_type", SqlDbType.NChar, 4); if (PROFILE_TYPE != null) { SpParam[4].Value = PROFILE_TYPE; } else { SpParam[4].Value = DBNull.Value; }
            // These NVarChar parameters have no explicit size, so SqlClient infers it from the
            // value.
            SpParam[5] = new SqlParameter("@membership_type", SqlDbType.NVarChar); if (MEMBERSHIP_TYPE != null) { SpParam[5].Value = MEMBERSHIP_TYPE; } else { SpParam[5].Value = DBNull.Value; }
            SpParam[6] = new SqlParameter("@membership_status", SqlDbType.NVarChar); if (MEMBERSHIP_STATUS != null) { SpParam[6].Value = MEMBERSHIP_STATUS; } else { SpParam[6].Value = DBNull.Value; }
            SpParam[7] = new SqlParameter("@membership_expiring_between_from", SqlDbType.DateTime); if (MEMBERSHIP_EXPIRING_BETWEEN_FROM != null) { SpParam[7].Value = MEMBERSHIP_EXPIRING_BETWEEN_FROM; } else { SpParam[7].Value = DBNull.Value; }
            SpParam[8] = new SqlParameter("@membership_expiring_between_to", SqlDbType.DateTime); if (MEMBERSHIP_EXPIRING_BETWEEN_TO != null) { SpParam[8].Value = MEMBERSHIP_EXPIRING_BETWEEN_TO; } else { SpParam[8].Value = DBNull.Value; }
            SpParam[9] = new SqlParameter("@notification_sent", SqlDbType.NChar, 1); if (IS_NOTIFICATION_SENT != null) { SpParam[9].Value = IS_NOTIFICATION_SENT; } else { SpParam[9].Value = DBNull.Value; }
            SpParam[10] = new SqlParameter("@member_id_from", SqlDbType.NVarChar, 20); if (MEMBER_ID_FROM != null) { SpParam[10].Value = MEMBER_ID_FROM; } else { SpParam[10].Value = DBNull.Value; }
            SpParam[11] = new SqlParameter("@member_id_to", SqlDbType.NVarChar, 20); if (MEMBER_ID_TO != null) { SpParam[11].Value = MEMBER_ID_TO; } else { SpParam[11].Value = DBNull.Value; }
            SpParam[12] = new SqlParameter("@member_name", SqlDbType.NVarChar, 100); if (MEMBER_NAME != null) { SpParam[12].Value = MEMBER_NAME; } else { SpParam[12].Value = DBNull.Value; }
            SpParam[13] = new SqlParameter("@member_organization", SqlDbType.NVarChar, 100); if (MEMBER_ORGANIZATION != null) { SpParam[13].Value = MEMBER_ORGANIZATION; } else { SpParam[13].Value = DBNull.Value; }
            SpParam[14] = new SqlParameter("@is_save", SqlDbType.NChar, 1); if (IS_SAVE != null) { SpParam[14].Value = IS_SAVE; } else { SpParam[14].Value = DBNull.Value; }
            SpParam[15] = new SqlParameter("@grid_search_text", SqlDbType.NVarChar); if (GRID_SEARCH_TEXT != null) { SpParam[15].Value = GRID_SEARCH_TEXT; } else { SpParam[15].Value = DBNull.Value; }
            SpParam[16] = new SqlParameter("@notification_sent_between_from", SqlDbType.DateTime); if (NOTIFICATION_SENT_BETWEEN_FROM != null) { SpParam[16].Value = NOTIFICATION_SENT_BETWEEN_FROM; } else { SpParam[16].Value = DBNull.Value; }
            SpParam[17] = new SqlParameter("@notification_sent_between_to", SqlDbType.DateTime); if (NOTIFICATION_SENT_BETWEEN_TO != null) { SpParam[17].Value = NOTIFICATION_SENT_BETWEEN_TO; } else { SpParam[17].Value = DBNull.Value; }
            SpParam[18] = new SqlParameter("@renewal_status", SqlDbType.NChar, 1); if (RENEWAL_STATUS != null) { SpParam[18].Value = RENEWAL_STATUS; } else { SpParam[18].Value = DBNull.Value; }
            SpParam[19] = new SqlParameter("@payment_received", SqlDbType.NChar, 1); if (PAYMENT_RECEIVED != null) { SpParam[19].Value = PAYMENT_RECEIVED; } else { SpParam[19].Value = DBNull.Value; }
            SpParam[20] = new SqlParameter("@cancelled", SqlDbType.NChar, 1); if (CANCELLED_RENEWALS != null) { SpParam[20].Value = CANCELLED_RENEWALS; } else { SpParam[20].Value = DBNull.Value; }
            SpParam[21] = new SqlParameter("@selected_action", SqlDbType.NVarChar, 50); if (SELECTED_ACTION != null) { SpParam[21].Value = SELECTED_ACTION; } else { SpParam[21].Value = DBNull.Value; }
            // The two include flags break the DBNull pattern: a null property sends the character
            // 'N', so the procedure always receives a value for them.
            SpParam[22] = new SqlParameter("@include_outstanding", SqlDbType.NVarChar, 50); if (OUTSTANDING != null) { SpParam[22].Value = OUTSTANDING; } else { SpParam[22].Value = 'N'; }
            SpParam[23] = new SqlParameter("@include_package", SqlDbType.NChar,1); if (INCLUDEPACKAGE != null) { SpParam[23].Value = INCLUDEPACKAGE; } else { SpParam[23].Value = 'N'; }
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_membership_renewals", SpParam);
                // A call that returns no tables leaves the result false with no exception, so
                // CatchMessage is not set in that case.
                if (ds.Tables.Count > 0)
                {
                    LbRetVal = true;
                }
            }
            catch (Exception ex)
            {
                LbRetVal = false; CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        public bool SaveRecord(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] SpParam = new SqlParameter[6];
            SpParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); SpParam[0].Value = LsPropertyID;
            // Trim runs before the try, so a null RENEWAL_XML throws to the caller instead of
            // returning false. A blank or whitespace-only string is sent as DBNull.
            SpParam[1] = new SqlParameter("@xml_Renewal", SqlDbType.NText); if (RENEWAL_XML.Trim() != "") { SpParam[1].Value = RENEWAL_XML; } else { SpParam[1].Value = DBNull.Value; }
            SpParam[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);SpParam[2].Value = USER_ID;
            SpParam[3] = new SqlParameter("@is_auto", SqlDbType.NChar, 1);SpParam[3].Value = "N";
            // Both output parameters are read back from these same array entries once
            // ExecuteNonQuery returns.
            SpParam[4] = new SqlParameter("@error_code", SqlDbType.VarChar, 255); SpParam[4].Direction = ParameterDirection.Output;
            SpParam[5] = new SqlParameter("@return_status", SqlDbType.Int); SpParam[5].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty) { CoreCommon.GetConnectionString(ConfigPath); }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_membership_renewals", SpParam);
                if (Convert.ToInt32(SpParam[5].Value) == 1)
                { LbRetVal = true; }
                else
                { LbRetVal = false; }
                ReturnMessage = Convert.ToString(SpParam[4].Value);
            }
            catch (Exception ex)
            {
                LbRetVal = false; CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        /// <summary>
        /// Fetches the outstanding breakup for a renewal header and member, narrowed by the name,
        /// due date, amount, notification, outstanding and status properties, with null ones sent
        /// as DBNull. Returns true only when at least one result set comes back.
        /// </summary>
        public bool FetchMembershipRenewalsOutstandingBreakup(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] SpParam = new SqlParameter[10];
            SpParam[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5); SpParam[0].Value = LsPropertyID;
            SpParam[1] = new SqlParameter("@user_id", SqlDbType.NChar, 4); SpParam[1].Value = USER_ID;
            // HEADER_SEQ_NO is a string bound to an Int parameter, so it is converted when the
            // command runs. A non-numeric value fails inside the try and returns false. AMOUNT, by
            // contrast, is sent as text.
            SpParam[2] = new SqlParameter("@hdr_seq_no", SqlDbType.Int); if (HEADER_SEQ_NO != null) { SpParam[2].Value = HEADER_SEQ_NO; } else { SpParam[2].Value = DBNull.Value; }
            SpParam[3] = new SqlParameter("@member_id", SqlDbType.NVarChar,20); if (MEMBER_ID != null) { SpParam[3].Value = MEMBER_ID; } else { SpParam[3].Value = DBNull.Value; }
            SpParam[4] = new SqlParameter("@member_name", SqlDbType.NVarChar, 100); if (MEMBER_NAME != null) { SpParam[4].Value = MEMBER_NAME; } else { SpParam[4].Value = DBNull.Value; }
            SpParam[5] = new SqlParameter("@due_on", SqlDbType.DateTime); if (DUE_ON != null) { SpParam[5].Value = DUE_ON; } else { SpParam[5].Value = DBNull.Value; }
            SpParam[6] = new SqlParameter("@amount", SqlDbType.NVarChar, 20); if (AMOUNT != null) { SpParam[6].Value = AMOUNT; } else { SpParam[6].Value = DBNull.Value; }
            SpParam[7] = new SqlParameter("@is_notification_sent", SqlDbType.NChar, 1); if (IS_NOTIFICATION_SENT != null) { SpParam[7].Value = IS_NOTIFICATION_SENT; } else { SpParam[7].Value = DBNull.Value; }
            SpParam[8] = new SqlParameter("@show_outstsnding", SqlDbType.NChar, 1); if (OUTSTANDING != null) { SpParam[8].Value = OUTSTANDING; } else { SpParam[8].Value = DBNull.Value; }
            SpParam[9] = new SqlParameter("@renewal_status", SqlDbType.NChar, 1); if (RENEWAL_STATUS != null) { SpParam[9].Value =RENEWAL_STATUS; } else { SpParam[9].Value = DBNull.Value; }            

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_membership_renewals_outstanding_breakup", SpParam);
                if (ds.Tables.Count > 0)
                {
                    LbRetVal = true;
                }
            }
            catch (Exception ex)
            {
                LbRetVal = false; CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        /// <summary>
        /// Reads the status log for one member and renewal header, either of which may be null and
        /// is then sent as DBNull. Returns true only if at least one result set is returned.
        /// </summary>
        public bool FetchMembershipRenewalStatusLog(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] SpParam = new SqlParameter[3];
            SpParam[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5); SpParam[0].Value = LsPropertyID;
            SpParam[1] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20); if (MEMBER_ID != null) { SpParam[1].Value = MEMBER_ID; } else { SpParam[1].Value = DBNull.Value; }
            SpParam[2] = new SqlParameter("@renewal_hdr_seq", SqlDbType.Int); if (HEADER_SEQ_NO != null) { SpParam[2].Value = HEADER_SEQ_NO; } else { SpParam[2].Value = DBNull.Value; }
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING,"clb_fetch_renewal_status_log", SpParam);
                if (ds.Tables.Count > 0)
                {
                    LbRetVal = true;
                }
            }
            catch (Exception ex)
            {
                LbRetVal = false; CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        public bool UpdateSentRenewals(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] SpParam = new SqlParameter[7];

            SpParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); SpParam[0].Value = LsPropertyID;
            SpParam[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4); SpParam[1].Value = USER_ID;
            // As in SaveRecord, RENEWAL_XML must not be null, because Trim runs before the try.
            SpParam[2] = new SqlParameter("@xml_Renewal", SqlDbType.NText); if (RENEWAL_XML.Trim() != "") { SpParam[2].Value = RENEWAL_XML; } else { SpParam[2].Value = DBNull.Value; }
            SpParam[3] = new SqlParameter("@is_auto", SqlDbType.Char, 1); SpParam[3].Value = "N";
            SpParam[4] = new SqlParameter("@error_code", SqlDbType.VarChar, 255); SpParam[4].Direction = ParameterDirection.Output;
            SpParam[5] = new SqlParameter("@return_status", SqlDbType.Int); SpParam[5].Direction = ParameterDirection.Output;
            // CALL_FROM has no DBNull mapping, so it is sent exactly as set.
            SpParam[6] = new SqlParameter("@call_from", SqlDbType.Char,1); SpParam[6].Value = CALL_FROM;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,"clb_update_member_renewals_hdr_on_action", SpParam);
                if (Convert.ToInt32(SpParam[5].Value) == 1)
                { LbRetVal = true; }
                else
                { LbRetVal = false; }
                ReturnMessage = Convert.ToString(SpParam[4].Value);
            }
            catch (Exception ex)
            {
                LbRetVal = false;
                CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        /// <summary>
        /// Fetches outstanding details for one renewal header and member, sending null values as
        /// DBNull. Returns true only if a result set is returned.
        /// </summary>
        public bool FetchMembershipRenewalsOutstandingDetails(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] SpParam = new SqlParameter[4];
            SpParam[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5); SpParam[0].Value = LsPropertyID;
            SpParam[1] = new SqlParameter("@user_id", SqlDbType.NChar, 4); SpParam[1].Value = USER_ID;
            SpParam[2] = new SqlParameter("@hdr_seq_no", SqlDbType.Int); if (HEADER_SEQ_NO != null) { SpParam[2].Value = HEADER_SEQ_NO; } else { SpParam[2].Value = DBNull.Value; }
            SpParam[3] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20); if (MEMBER_ID != null) { SpParam[3].Value =MEMBER_ID; } else { SpParam[3].Value = DBNull.Value; }
            
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING,"clb_fetch_membership_renewals_outstanding_details", SpParam);
                if (ds.Tables.Count > 0)
                {
                    LbRetVal = true;
                }
            }
            catch (Exception ex)
            {
                LbRetVal = false; CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        public bool SaveRenewalRemarks(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] SpParam = new SqlParameter[6];
            SpParam[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5); SpParam[0].Value = LsPropertyID;
            SpParam[1] = new SqlParameter("@remarks", SqlDbType.NVarChar); SpParam[1].Value = CONF_REFUSAL_REMARKS;
            // HEADER_SEQ_NO goes out as BigInt here but as Int in the fetch methods. The string
            // must hold a whole number, or execution fails and the catch returns false.
            SpParam[2] = new SqlParameter("@hdr_seq_no", SqlDbType.BigInt); SpParam[2].Value = HEADER_SEQ_NO;
            SpParam[3] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20); SpParam[3].Value = MEMBER_ID;
            // This @error_code output is declared with size 10, smaller than in the other save
            // methods, which limits how much text ReturnMessage can carry.
            SpParam[4] = new SqlParameter("@error_code", SqlDbType.NVarChar, 10); SpParam[4].Direction = ParameterDirection.Output;
            SpParam[5] = new SqlParameter("@return_status", SqlDbType.Int);SpParam[5].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {CoreCommon.GetConnectionString(ConfigPath);}
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,"clb_save_membership_renewal_remarks", SpParam);
                if (Convert.ToInt32(SpParam[5].Value) == 1)
                {
                    LbRetVal = true;
                }
                else
                {
                    LbRetVal = false;
                }
                ReturnMessage = Convert.ToString(SpParam[4].Value);
            }
            catch (Exception ex)
            {
                LbRetVal = false; CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        public bool ProcessSubscriptionTemplate(string ConfigPath, string LsPropertyID, string LsUser_id, string LsXml_data, string LsMenu_id, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbRetVal = false;
            try
            {
                SqlParameter[] SpParam =new SqlParameter[6];

                SpParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); SpParam[0].Value = LsPropertyID;
                SpParam[1] = new SqlParameter("@user_id",SqlDbType.NVarChar, 4); SpParam[1].Value = LsUser_id;
                SpParam[2] = new SqlParameter("@xml_data", SqlDbType.NText); SpParam[2].Value = LsXml_data;
                SpParam[3] = new SqlParameter("@menu_id", SqlDbType.NChar, 6);SpParam[3].Value = LsMenu_id;
                SpParam[4] = new SqlParameter("@error_code", SqlDbType.VarChar, 100);SpParam[4].Direction = ParameterDirection.Output;
                SpParam[5] = new SqlParameter("@return_status", SqlDbType.Int);SpParam[5].Direction = ParameterDirection.Output;
                
                // The outer try guards only the building of the parameters. Errors from loading
                // the connection string or running the procedure are handled by this inner catch,
                // with the same result.
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                     {
                        CoreCommon.GetConnectionString(ConfigPath);
                     }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_process_subscription_template", SpParam);
                    if (Convert.ToInt32(SpParam[5].Value) == 0) { LbRetVal = true;  }
                    else{ LbRetVal = false;}
                    // ReturnMessage takes @error_code whatever the status was, once the call
                    // completes.
                    ReturnMessage = Convert.ToString(SpParam[4].Value);
                }
                catch (Exception ex) 
                { 
                    LbRetVal = false;  CatchMessage = ex.Message;
                }
            }
            catch (Exception ex)
            {
                LbRetVal = false;
                CatchMessage = ex.Message;
            }
            return LbRetVal;
        }
    }
}
