/*
 * Data access for banner messages. Each public method binds its arguments to SqlParameters, calls
 * one stored procedure through DataHelper using the shared CoreCommon connection string, and
 * reports the outcome as a bool. The two fetch methods hand back a DataSet whose result sets are
 * renamed by position, so callers can address the tables by name. The two save methods read the
 * @return_status and @error_code outputs to decide success and pass back the procedure's message.
 * Any exception inside a try block is caught and its text put in CatchMessage, so callers must
 * check the return value and both message strings. No instance state is kept; the only shared
 * state is the static connection string.
 */
using System;
using System.Data; 
using System.Data.SqlClient;
using WebClub.DAL;


namespace WebClub.CORE.Settings
{
    public class BannerMessage
    {
        #region "Method_FetchMsgInfo
        /// <summary>
        /// Returns true only when the procedure yields at least one result set. The first set is
        /// renamed Message and the second CanFreeze, so a reply with exactly one set throws on
        /// Tables[1] and ends in the catch block with false.
        /// </summary>
        public bool FetchMsgInfo(string ConfigPath, string LsPropertyID, string LsUserID, int LsSeqNo, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturnStatus = false;
            SqlParameter[] LsarParam = new SqlParameter[3];
            LsarParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            LsarParam[0].Value = LsPropertyID;
            LsarParam[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            LsarParam[1].Value = LsUserID;
            LsarParam[2] = new SqlParameter("@msg_seq_no", SqlDbType.Int);
            LsarParam[2].Value = LsSeqNo;
            try
            {
                // ConfigPath is used only while the shared connection string is empty. Once any
                // caller has set it, the ConfigPath passed to later calls has no effect.
                if(CoreCommon.CONNECTION_STRING==string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_banner_message", LsarParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Message";
                    ds.Tables[1].TableName = "CanFreeze";
                    LbReturnStatus = true;
                }
            }
            catch (Exception excep)
            {
                CatchMessage = excep.Message;
                LbReturnStatus = false;
            }
            return LbReturnStatus;
        }
        #endregion

        #region "Method_SaveRecord"
        /// <summary>
        /// Expects LArrRecords in a fixed order from index 0 to 7: property, user, menu, message
        /// sequence, text, mode, frozen-by, freeze status. The array needs at least eight entries,
        /// or building the parameters throws before the try block and reaches the caller.
        /// </summary>
        public bool SaveRecord(string ConfigPath, string[] LArrRecords, ref string ReturnMessage, ref string CatchMessage, ref string newSeq)
        {
            bool LbReturnStatus = false;
            SqlParameter[] LsarParam = new SqlParameter[11];
            LsarParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            LsarParam[0].Value = LArrRecords[0];
            LsarParam[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            LsarParam[1].Value = LArrRecords[1];
            LsarParam[2] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            LsarParam[2].Value = LArrRecords[2];
            LsarParam[3] = new SqlParameter("@msg_seq_no", SqlDbType.Int);
            // Converted here, outside the try, so an empty or non-numeric string throws
            // FormatException to the caller rather than filling CatchMessage. A null string
            // converts to 0.
            LsarParam[3].Value = Convert.ToInt32(LArrRecords[3]);
            LsarParam[4] = new SqlParameter("@message_text", SqlDbType.NVarChar, 255);
            LsarParam[4].Value = LArrRecords[4];
            LsarParam[5] = new SqlParameter("@mode", SqlDbType.VarChar, 1);
            LsarParam[5].Value = LArrRecords[5];
            LsarParam[6] = new SqlParameter("@frozen_by", SqlDbType.NVarChar, 100);
            LsarParam[6].Value = LArrRecords[6];
            LsarParam[7] = new SqlParameter("@freeze_status", SqlDbType.VarChar, 1);
            LsarParam[7].Value = LArrRecords[7];

            // Three outputs carry the procedure's reply: message text, a status where 1 means
            // success, and the sequence number given to the saved message.
            LsarParam[8] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            LsarParam[8].Direction = ParameterDirection.Output;
            LsarParam[9] = new SqlParameter("@return_status", SqlDbType.Int);
            LsarParam[9].Direction = ParameterDirection.Output;
            LsarParam[10] = new SqlParameter("@new_seq_no", SqlDbType.Int);
            LsarParam[10].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_saveBanner_Message_details", LsarParam);
                // Any status other than 1 counts as failure. newSeq is written only on success, so
                // after a failure it keeps whatever value the caller passed in.
                if (Convert.ToInt32(LsarParam[9].Value) == 1)
                {
                    LbReturnStatus = true;
                    newSeq = Convert.ToString(LsarParam[10].Value);
                }
                else
                {
                    LbReturnStatus = false;
                }
                // The message is copied in both branches, which lets the caller show why a save
                // was rejected. A database NULL becomes an empty string.
                ReturnMessage = Convert.ToString(LsarParam[8].Value);
            }
            catch (Exception excep)
            {
                LbReturnStatus = false;
                CatchMessage = excep.Message;
            }
            return LbReturnStatus;
        }
        #endregion

        #region "Method_FetchMsgDlgInfo"
        public bool FetchMsgDlgInfo(string ConfigPath, string LsPropertyID, string LsUserId, string LsSeqNo, string LsDisplayType, ref DataSet ds, ref string CatchMessage, ref string LsMode ,ref string LsCanFreeze) 
        {
            bool LbReturnStatus = false;
            SqlParameter[] LsarParam = new SqlParameter[6];
            LsarParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            LsarParam[0].Value = LsPropertyID;
            LsarParam[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            LsarParam[1].Value = LsUserId;
            LsarParam[2] = new SqlParameter("@msg_seq_no", SqlDbType.Int);
            LsarParam[2].Value = Convert.ToInt32(LsSeqNo);
            LsarParam[3] = new SqlParameter("@display_type", SqlDbType.NVarChar, 1);
            LsarParam[3].Value = LsDisplayType;
            LsarParam[4] = new SqlParameter("@mode", SqlDbType.NVarChar, 3);
            LsarParam[4].Direction = ParameterDirection.Output;
            LsarParam[5] = new SqlParameter("@can_freeze", SqlDbType.NVarChar, 1);
            LsarParam[5].Direction = ParameterDirection.Output;
            try
            {
                if(CoreCommon.CONNECTION_STRING==string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_banner_message_dlg", LsarParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "displayTypeDropdown";
                    ds.Tables[1].TableName = "banners";
                    // The selected-item tables are renamed only when more than three sets come
                    // back. With two or three sets, only displayTypeDropdown and banners get
                    // names, so callers should check that selectedBanner exists before using it.
                    if (ds.Tables.Count > 3)
                    {
                        ds.Tables[2].TableName = "selectedDisplayType";
                        ds.Tables[3].TableName = "selectedBanner";
                    }
                    // These outputs are read only after at least one result set has arrived. With
                    // no result sets, LsMode and LsCanFreeze keep the caller's values, and an
                    // output left NULL reads as an empty string.
                    LsMode = Convert.ToString(LsarParam[4].Value);
                    LsCanFreeze = Convert.ToString(LsarParam[5].Value);
                    LbReturnStatus = true;
                }
            }
            catch (Exception excep)
            {
                CatchMessage = excep.Message;
                LbReturnStatus = false;
            }
            return LbReturnStatus;
        }
        #endregion

        #region "Method_SaveRecordDlg"
        public bool SaveRecordDlg(string ConfigPath, string[] LArrRecords, ref string ReturnMessage, ref string CatchMessage, ref string newSeq)
        {
            bool LbReturnStatus = false;
            SqlParameter[] LsarParam = new SqlParameter[13];
            LsarParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            LsarParam[0].Value = LArrRecords[0];
            LsarParam[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            LsarParam[1].Value = LArrRecords[1];
            LsarParam[2] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            LsarParam[2].Value = LArrRecords[2];
            LsarParam[3] = new SqlParameter("@msg_seq_no", SqlDbType.Int);
            LsarParam[3].Value = LArrRecords[6];
            LsarParam[4] = new SqlParameter("@display_type", SqlDbType.NVarChar, 1);
            LsarParam[4].Value = LArrRecords[3];
            LsarParam[5] = new SqlParameter("@seq_no", SqlDbType.Int);
            LsarParam[5].Value = LArrRecords[4];
            LsarParam[6] = new SqlParameter("@display_order", SqlDbType.Int);
            LsarParam[6].Value = LArrRecords[7];
            LsarParam[7] = new SqlParameter("@frozen_by", SqlDbType.NVarChar, 6);
            LsarParam[7].Value = LArrRecords[8];
            LsarParam[8] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            LsarParam[8].Direction = ParameterDirection.Output;
            LsarParam[9] = new SqlParameter("@return_status", SqlDbType.Int);
            LsarParam[9].Direction = ParameterDirection.Output;
            // Position, alignment and font are fixed values sent on every call; none of them comes
            // from the array.
            LsarParam[10] = new SqlParameter("@display_position", SqlDbType.NVarChar, 4);
            LsarParam[10].Value = "CC";
            LsarParam[11] = new SqlParameter("@display_alignment", SqlDbType.NVarChar, 1);
            LsarParam[11].Value = "C";
            LsarParam[12] = new SqlParameter("@display_font", SqlDbType.Int);
            LsarParam[12].Value = 11;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_saveBanner_Message_dlg_details", LsarParam);
                // A status of exactly 1 is the only success value, and the @error_code text is
                // returned as ReturnMessage either way.
                if (Convert.ToInt32(LsarParam[9].Value) == 1)
                {
                    LbReturnStatus = true;
                }
                else
                {
                    LbReturnStatus = false;
                }
                ReturnMessage = Convert.ToString(LsarParam[8].Value);
            }
            catch (Exception excep)
            {
                LbReturnStatus = false;
                CatchMessage = excep.Message;
            }
            return LbReturnStatus;
        }
        #endregion

    }
}
