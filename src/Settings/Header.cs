/*
 * Reads and saves header messages through two stored procedures, using the public properties as
 * the record to save. FetchHeaderInfo takes its filter values as arguments and returns three named
 * tables. SaveRecord reads every value from the properties, which must be set first, and sends
 * them with three output parameters. Both methods load the shared CoreCommon connection string
 * from ConfigPath on first use, report success as a bool, and return exception text through
 * CatchMessage instead of throwing.
 */
using System;
using WebClub.DAL;
using System.Data.SqlClient;
using System.Data;

namespace WebClub.CORE.Settings
{
   public class Header
    {
       #region Properties

        public string PropertyId { get; set; }
        public string UserId { get; set; }
        public string MenuId { get; set; }
        public string FromDt { get; set; }
        public string ToDt { get; set; }
        public string Message { get; set; }
        public string IsFreeze { get; set; }
        public string SeqNo { get; set; }
        public string DispSeqNo { get; set; }
        public string Mode { get; set; }

       #endregion

        #region Methods
        /// <summary>
        /// Builds four typed input parameters, runs clb_fetch_header_msg, and returns true only
        /// when at least one result table comes back. ds is replaced with the result. On failure
        /// the exception text goes to CatchMessage and ds is left as it was.
        /// </summary>
        public bool FetchHeaderInfo(string ConfigPath,string LsPropertyID,string LsUserID,int LsSeqNo,
            string LsSearchOn,ref DataSet ds,ref string CatchMessage)
        {
            bool status = false;
         SqlParameter[] param = new SqlParameter[4];

         param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
         param[0].Value = LsPropertyID;

         param[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
         param[1].Value = LsUserID;

         param[2] = new SqlParameter("@seq_no", SqlDbType.Int);
         param[2].Value = LsSeqNo;

         param[3] = new SqlParameter("@search_on", SqlDbType.NChar, 1);
         param[3].Value = LsSearchOn;

         try
         {
             // The connection string lives in shared static state and is filled once from
             // ConfigPath. Later calls reuse it whatever ConfigPath they pass.
             if (CoreCommon.CONNECTION_STRING == string.Empty)
             {
                 CoreCommon.GetConnectionString(ConfigPath);
             }

             ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_header_msg", param);

             // Result tables are renamed by position, so callers can read HeaderInfo, CanFreeze
             // and LockInfo by name.
             if (ds.Tables.Count > 0)
             {
                 ds.Tables[0].TableName = "HeaderInfo";
                 ds.Tables[1].TableName = "CanFreeze";
                 ds.Tables[2].TableName = "LockInfo";
                 status = true;
             }
         }
         catch (Exception e)
         {
             status = false;
             CatchMessage = e.Message;
         }
         return status;
        }

        public bool SaveRecord(string ConfigPath, string[] LArrRecords,ref string ReturnMessage, ref string CatchMessage,ref string newSeq)
        {
            bool Status = false;
            SqlParameter[] param = new SqlParameter[16];

            param[0] = new SqlParameter("@seq_no", SqlDbType.Int);
            // These conversions run before the try block. A non-numeric SeqNo or DispSeqNo throws
            // to the caller instead of reaching CatchMessage, and a null string converts to 0.
            param[0].Value = Convert.ToInt32(SeqNo);

            param[1] = new SqlParameter("@disp_seq_no", SqlDbType.Int);
            param[1].Value = Convert.ToInt32(DispSeqNo);

            param[2] = new SqlParameter("@msg_detl", SqlDbType.Text);
            param[2].Value = Message;

            param[3] = new SqlParameter("@frozen_by", SqlDbType.NVarChar,100);
            // Example: Mode "U" and IsFreeze "Y" send UserId as @frozen_by and @modified_by, and
            // an empty @created_by.
            param[3].Value = IsFreeze == "Y" ? UserId : "";

            param[4] = new SqlParameter("@created_by", SqlDbType.NVarChar, 100);
            param[4].Value = Mode == "I" ? UserId  : "";

            
            param[5] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[5].Value = PropertyId;

            param[6] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            param[6].Value = UserId;

            param[7] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            param[7].Value = MenuId;

            param[8] = new SqlParameter("@modified_by", SqlDbType.NVarChar, 100);            
            param[8].Value = Mode == "U" ? UserId : "";

            param[9] = new SqlParameter("@mode", SqlDbType.VarChar, 1);
            param[9].Value = Mode;

            param[10] = new SqlParameter("@freeze_status", SqlDbType.VarChar, 1);
            param[10].Value = IsFreeze;

            param[11] = new SqlParameter("@from_date", SqlDbType.NVarChar, 20);
            param[11].Value = FromDt;

            param[12] = new SqlParameter("@to_date", SqlDbType.NVarChar, 20);
            param[12].Value = ToDt;

            // These output parameters are filled by the procedure and read only after
            // ExecuteNonQuery returns.
            param[13] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            param[13].Direction = ParameterDirection.Output;

            param[14] = new SqlParameter("@return_status", SqlDbType.Int);
            param[14].Direction = ParameterDirection.Output;

            param[15]= new SqlParameter("@new_seq_no",SqlDbType.Int);
            param[15].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_header_details", param);
                if (Convert.ToInt32(param[14].Value) == 1)
                {
                    Status = true;
                    newSeq = Convert.ToString(param[15].Value);
                }
                else
                {
                    Status = false;
                }
                // ReturnMessage gets @error_code on both success and failure. newSeq keeps its
                // incoming value unless the status is 1.
                ReturnMessage = Convert.ToString(param[13].Value);
            }
            catch (Exception ex)
            {
                Status = false;
                CatchMessage = ex.Message;
            }
            return Status;
        }
    }

       #endregion
}
