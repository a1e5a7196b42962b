/*
 * Loads, lists and saves membership setting records through stored procedures, and also runs one
 * bulk member transaction query. Each public method builds a SqlParameter array and loads
 * CoreCommon.CONNECTION_STRING from ConfigPath only when it is empty. It then runs the procedure
 * through DataHelper and reports the outcome as a bool, with the exception text in CatchMessage on
 * failure. The instance fields are both query input and load target: LoadRecords and LoadRecord
 * copy the first returned row into ID, CODE and DESCRIPTION, and LoadRecord also fills
 * LINKED_STATUS. A later SaveRecord or FetchBrowserList sends those values back unless the caller
 * changes them. SaveRecord checks CODE and DESCRIPTION locally before any database call.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;
using WebClub.CORE;

namespace WebClub.CORE.Settings
{
    public class Members
    {
        #region CLASS VARIABLES

        private int LiID;
        private int LiMenuId;
        private Int64 LlUserId;
        private Int64 Lllinked_status;
        private string LsCode = string.Empty;
        private string LsDesc = string.Empty;
        private string LsDateUpdated = string.Empty;
        private string LsFreeze = "N";

        #endregion

        #region CLASS OBJECT_CONSTRUCTOR
        /// <summary>
        /// A new instance holds ID 0 and empty CODE and DESCRIPTION. Calling FetchBrowserList on it
        /// sends empty filters and link status 0.
        /// </summary>
        public Members()
        {

        }

        #endregion

        #region PROPERTIES
        //ID 'MEMBERSHIP ID
        public int ID
        {
            get
            {
                return LiID;
            }
            set
            {
                LiID = value;
            }
        }

        //CODE 'USER_ROLE CODE
        public string CODE
        {
            get
            {
                return LsCode;
            }
            set
            {
                LsCode = value;
            }
        }

        //DESCRIPTION 'USER_ROLE DESCRIPTION
        public string DESCRIPTION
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

        //MENU_ID 'CLB_MENU
        public int MENU_ID
        {
            get
            {
                return LiMenuId;
            }
            set
            {
                LiMenuId = value;
            }
        }

        //USER_ID 'BUILD_USER_DETAILS
        public Int64 USER_ID
        {
            get
            {
                return LlUserId;
            }
            set
            {
                LlUserId = value;
            }
        }

        //FREEZE 'MEMBERSHIP DELETE FLAG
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

        //LINKED_STATUS
        public Int64 LINKED_STATUS
        {
            get
            {
                return Lllinked_status;
            }
            set
            {
                Lllinked_status = value;
            }
        }

        #endregion

        #region MEMBERS SETTINGS

        //FETCH USER ROLE DETAILS
        //SP: CLB_SETTINGS_FETCHUSERROLESDTLS
        public bool LoadRecords(string ConfigPath, Int64 PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool ReturnFlag = false;

            SqlParameter[] sqlparam = new SqlParameter[2];

            // The role key is the current ID, so set ID before calling. A fresh instance sends 0.
            sqlparam[0] = new SqlParameter("@user_role_id", SqlDbType.Int);
            sqlparam[0].Value = LiID;

            sqlparam[1] = new SqlParameter("@property_id", SqlDbType.BigInt);
            sqlparam[1].Value = PropertyID;

            try
            {
                // CONNECTION_STRING is reached through the CoreCommon type, so every caller shares
                // it. ConfigPath is used only while that value is empty; once it is filled, a
                // different ConfigPath passed later has no effect.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchuserrolesdtls", sqlparam);
                // Only the first row of the first table is copied into the fields. With no tables
                // or no rows the fields keep their earlier values and the method still returns
                // true, so a true result does not prove that a role was found.
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Convert.ToString turns a DBNull column into an empty string.
                        // Convert.ToInt32 throws on DBNull, which ends in the catch and returns
                        // false.
                        ID = Convert.ToInt32(ds.Tables[0].Rows[0]["user_role_id"]);
                        LsCode = Convert.ToString(ds.Tables[0].Rows[0]["user_role_code"]);
                        LsDesc = Convert.ToString(ds.Tables[0].Rows[0]["user_role_desc"]);
                    }
                }

                ReturnFlag = true;
            }
            catch (Exception ex)
            {
                ReturnFlag = false;
                CatchMessage = ex.Message;
            }

            return ReturnFlag;
        }

        //VALIDATE THE CONROL ON THE DIALOG
        //ReturnValue : 012 - FILL IN ALL MANDATORY FIELDS
        private bool ValidateRecord(ref string ReturnMessage)
        {
            bool ReturnFlag = true;
            StringBuilder LsErrMsg = new StringBuilder(); LsErrMsg.Clear();

            // Both checks run even after the first one fails, so an empty CODE and an empty
            // DESCRIPTION give "012012", while only one empty field gives "012". A null value
            // makes Trim throw; because SaveRecord calls this inside its try, that appears in
            // CatchMessage.
            if (LsCode.Trim() == string.Empty)
            {
                ReturnFlag = false;
                LsErrMsg.Append("012");
            }

            if (LsDesc.Trim() == string.Empty)
            {
                ReturnFlag = false;
                LsErrMsg.Append("012");
            }

            // ReturnMessage is written only on failure. On success the caller's existing value is
            // left untouched.
            if (!(ReturnFlag))
            {
                ReturnMessage = LsErrMsg.ToString();
            }

            return ReturnFlag;
        }

        //FETCH MEMBERSHIP LIST
        //SP: CLB_SETTINGS_FETCHMEMBERBRW
        // Query to Fetch Membership Browser
        public bool FetchBrowserList(string ConfigPath, Int64 PropertyID, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool ReturnFlag = false;

            SqlParameter[] sqlparam = new SqlParameter[4];


            // The filters come from the instance, so set CODE, DESCRIPTION and LINKED_STATUS
            // before calling. The parameter size limits what is sent: a code longer than 10
            // characters is cut to its first 10, although SaveRecord allows 30.
            sqlparam[0] = new SqlParameter("@code", SqlDbType.NVarChar, 10);
            sqlparam[0].Value = LsCode;

            sqlparam[1] = new SqlParameter("@description", SqlDbType.NVarChar, 30);
            sqlparam[1].Value = LsDesc;

            sqlparam[2] = new SqlParameter("@property_id", SqlDbType.BigInt);
            sqlparam[2].Value = PropertyID;

            sqlparam[3] = new SqlParameter("@link_status_id", SqlDbType.BigInt);
            sqlparam[3].Value = Lllinked_status; 

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchMemberBrw", sqlparam);

                if (ds.Tables.Count > 0)
                {
                    // Result sets are named by position. The first becomes LinkStatusList and the
                    // second BrowserList, so callers look them up by these names and the procedure
                    // must keep that order.
                    ds.Tables[0].TableName = "LinkStatusList";
                    ds.Tables[1].TableName = "BrowserList";
                }

                // An empty BrowserList still counts as success. Only an exception produces false.
                ReturnFlag = true;
            }
            catch (Exception ex)
            {
                ReturnFlag = false;
                CatchMessage = ex.Message;
            }

            return ReturnFlag;
        }

        //LOAD DATA TO THE DIALOG
        //SP: CLB_SETTINGS_FETCHMEMBERDLG
        public bool LoadRecord(string ConfigPath, int PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool ReturnFlag = false;

            SqlParameter[] sqlparam = new SqlParameter[2];

            sqlparam[0] = new SqlParameter("@property_id", SqlDbType.Int);
            sqlparam[0].Value = PropertyID;

            // The key is the current ID. After a successful load, the returned row replaces ID,
            // CODE, DESCRIPTION and LINKED_STATUS, so the object is ready for SaveRecord.
            sqlparam[1] = new SqlParameter("@record_id", SqlDbType.Int);
            sqlparam[1].Value = ID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchMemberDlg", sqlparam);

                if (ds.Tables.Count > 0)
                {
                    // As in FetchBrowserList, tables are named by position: the link-status list
                    // comes first, then the single-record result set.
                    ds.Tables[0].TableName = "LinkStatusList";
                    ds.Tables[1].TableName = "QueryResultSet";

                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        // Only the first row of QueryResultSet is used. DBNull in id or
                        // link_status_id makes the conversion throw and returns false, while
                        // DBNull in code or description becomes an empty string.
                        ID = Convert.ToInt32(ds.Tables[1].Rows[0]["id"]);
                        CODE = Convert.ToString(ds.Tables[1].Rows[0]["code"]);
                        DESCRIPTION = Convert.ToString(ds.Tables[1].Rows[0]["description"]);
                        LINKED_STATUS = Convert.ToInt64(ds.Tables[1].Rows[0]["link_status_id"]); 
                    }
                }

                ReturnFlag = true;
            }
            catch (Exception ex)
            {
                ReturnFlag = false;
                CatchMessage = ex.Message;
            }

            return ReturnFlag;
        }

        //SAVE RECORD
        //SP: CLB_SETTINGS_UPDATEMEMBERDLG
        public bool SaveRecord(string ConfigPath, int PropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool ReturnFlag = false;

            SqlParameter[] sqlparam = new SqlParameter[7];

            // Every input except PropertyID comes from the fields, so this normally follows
            // LoadRecord, or runs after CODE, DESCRIPTION and LINKED_STATUS are set on an instance
            // whose ID is still 0.
            sqlparam[0] = new SqlParameter("@id", SqlDbType.Int);
            sqlparam[0].Value = LiID;

            sqlparam[1] = new SqlParameter("@property_id", SqlDbType.Int);
            sqlparam[1].Value = PropertyID;

            sqlparam[2] = new SqlParameter("@code", SqlDbType.NVarChar, 30);
            sqlparam[2].Value = LsCode;

            sqlparam[3] = new SqlParameter("@description", SqlDbType.NVarChar, 30);
            sqlparam[3].Value = LsDesc;

            sqlparam[4] = new SqlParameter("@link_status_id", SqlDbType.NVarChar, 30);
            sqlparam[4].Value = Lllinked_status;
                
            // The two output parameters carry the procedure's result. @return_status decides
            // ReturnFlag and @error_code becomes ReturnMessage.
            sqlparam[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            sqlparam[5].Direction = ParameterDirection.Output;

            sqlparam[6] = new SqlParameter("@return_status", SqlDbType.Int);
            sqlparam[6].Direction = ParameterDirection.Output;

            try
            {
                // Validation runs before any connection or database work. If it fails,
                // ReturnMessage holds the "012" codes and nothing is sent.
                if (ValidateRecord(ref ReturnMessage))
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }

                    //EXECUTE STORED PROCEDURE
                    WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_updateMemberDlg", sqlparam);

                    // Only a status of exactly 1 means success; 0, 2 or any other number returns
                    // false. If the output comes back as DBNull, Convert.ToInt32 throws and the
                    // failure is reported through CatchMessage.
                    if (Convert.ToInt32(sqlparam[6].Value) == 1)
                    {
                        ReturnFlag = true;
                    }
                    else
                    {
                        ReturnFlag = false;
                    }
                    // ReturnMessage is overwritten with @error_code on both success and failure. A
                    // DBNull output becomes an empty string.
                    ReturnMessage = Convert.ToString(sqlparam[5].Value);
                }
                else
                {
                    ReturnFlag = false;
                }
            }
            catch (Exception ex)
            {
                ReturnFlag = false;
                CatchMessage = ex.Message;
            }

            return ReturnFlag;
        }

        /// <summary>
        /// Unlike the other methods, this one reads no instance fields. Every filter arrives as a
        /// string argument and is sent as text, including the property id, trans_date and amount,
        /// so formatting them is the caller's job.
        /// </summary>
        public bool FetchMembersTransactionList(string ConfigPath,string PropertyID,string LsUserId, string memberid_from, string memberid_to, string membership_type, string membeship_status, string trans_date, string charge_code, string remarks, string amount,ref System.Data.DataSet ds, ref string CatchMessage)
        {
            bool ReturnFlag = false;

            SqlParameter[] sqlparam = new SqlParameter[10];

            // The parameter sizes limit what is sent: the property id to 5 characters, the user id
            // to 6, trans_date to 10 and remarks to 510.
            sqlparam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlparam[0].Value = PropertyID;

            sqlparam[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            sqlparam[1].Value = LsUserId;

            sqlparam[2] = new SqlParameter("@member_id_from", SqlDbType.NVarChar, 20);
            sqlparam[2].Value = memberid_from;

            sqlparam[3] = new SqlParameter("@member_id_to", SqlDbType.NVarChar, 20);
            sqlparam[3].Value = memberid_to;

            sqlparam[4] = new SqlParameter("@membership_type", SqlDbType.NChar, 4);
            sqlparam[4].Value = membership_type;

            sqlparam[5] = new SqlParameter("@membership_status", SqlDbType.NChar, 4);
            sqlparam[5].Value = membeship_status;

            sqlparam[6] = new SqlParameter("@trans_date", SqlDbType.VarChar, 10);
            sqlparam[6].Value = trans_date;

            sqlparam[7] = new SqlParameter("@charge_code", SqlDbType.Char, 4);
            sqlparam[7].Value = charge_code;

            sqlparam[8] = new SqlParameter("@remarks", SqlDbType.VarChar, 510);
            sqlparam[8].Value = remarks;

            sqlparam[9] = new SqlParameter("@amount", SqlDbType.VarChar, 100);
            sqlparam[9].Value = amount;

            try
            {
                if ((CoreCommon.CONNECTION_STRING == string.Empty))
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_bulkmember_transdetl", sqlparam);
                if (ds.Tables.Count > 0)
                {
                    // Tables are named by position: TransactionList first, then LockInfo. Callers
                    // rely on these names.
                    ds.Tables[0].TableName = "TransactionList";
                    ds.Tables[1].TableName = "LockInfo";
                }
                ReturnFlag = true;
            }
            catch (Exception ex)
            {
                ReturnFlag = false;
                CatchMessage = ex.Message;
            }

            return ReturnFlag;
        }

        #endregion
    }


}
