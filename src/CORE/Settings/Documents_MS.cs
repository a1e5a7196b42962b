/*
 * Reads and saves document records through two stored procedures, building typed parameter arrays
 * for each call. Both methods load the shared connection string from ConfigPath on first use and
 * reuse it on later calls. Each returns true or false for success. Details go back through ref
 * arguments: the fetched DataSet, the procedure's message, the new sequence number, and any
 * exception text in CatchMessage. SaveRecord takes its values from a SaveData object and reads the
 * outcome from output parameters once the procedure has run.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using WebClub.DAL;  // namespace contain common function for access Database 

namespace WebClub.CORE.Settings
{
    public class Documents
    {
        /// <summary>
        /// Fills ds from clb_fetch_documents and returns true only when at least one result set
        /// comes back; a failure leaves ds unset by this method and puts the exception text in
        /// CatchMessage.
        /// </summary>
        public bool FetchDocInfo(string ConfigPath, string LsPropertyID, string LsUserID, int LsSeqNo, string LsSearchOn, ref DataSet ds, ref string CatchMessage)
        {
            bool _functionReturnValue = false;
            // The array length must match the number of parameters filled below; an unfilled slot
            // would be passed to the command as null.
            SqlParameter[] sqlParams = new SqlParameter[5];

            sqlParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParams[0].Value = LsPropertyID;
            sqlParams[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            sqlParams[1].Value = LsUserID;
            sqlParams[2] = new SqlParameter("@seq_no", SqlDbType.Int);
            sqlParams[2].Value = LsSeqNo;
            sqlParams[3] = new SqlParameter("@search_on", SqlDbType.Char, 1);
            sqlParams[3].Value = LsSearchOn;
            sqlParams[4] = new SqlParameter("@call_from", SqlDbType.Char, 1);
            // Every fetch from this method sends the fixed value "M", whatever the caller passes.
            sqlParams[4].Value = "M";

            try
            {
                // CONNECTION_STRING is shared static state, so only the first call with an empty
                // value reads the configuration at ConfigPath.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_documents", sqlParams);
                if (ds.Tables.Count > 0)
                {
                    // Names the first two result sets so they can be looked up by name rather than
                    // by position.
                    ds.Tables[0].TableName = "News";
                    ds.Tables[1].TableName = "CanFreeze";
                    _functionReturnValue = true;
                }
            }
            catch (Exception ex)
            {
                // The boolean return carries the failure; the message is kept so the caller can
                // show it.
                CatchMessage = ex.Message;
                _functionReturnValue = false;
            }
            return _functionReturnValue;
        }

        public bool SaveRecord(string ConfigPath, SaveData SaveObj, ref string ReturnMessage, ref string CatchMessage, ref string newSeq)
        {
            bool _functionReturnValue = false;
            // Error Code For Stored Procedure
            // NFST:      Unable to Save Info Being Freezed By Other User
            // NFET:      Unable to Modifiy Info Being Freezed By Other User
            // NUDF:      Unable to Delete Info Being Freezed By Other User
            SqlParameter[] sqlParams = new SqlParameter[15];

            sqlParams[0] = new SqlParameter("@property_id", SqlDbType.Char, 5);
            sqlParams[0].Value = SaveObj.property_id;
            sqlParams[1] = new SqlParameter("@doc_seq_no", SqlDbType.Int);
            sqlParams[1].Value = SaveObj.doc_seq_no;
            sqlParams[2] = new SqlParameter("@doc_category_id", SqlDbType.Char, 6);
            sqlParams[2].Value = SaveObj.doc_category_id;
            sqlParams[3] = new SqlParameter("@doc_desc", SqlDbType.NVarChar, 255);
            sqlParams[3].Value = SaveObj.doc_desc;
            sqlParams[4] = new SqlParameter("@doc_file_path", SqlDbType.NVarChar, 255);
            sqlParams[4].Value = SaveObj.doc_file_path;
            sqlParams[5] = new SqlParameter("@portal_flag", SqlDbType.Char, 1);
            sqlParams[5].Value = SaveObj.portal_flag;
            sqlParams[6] = new SqlParameter("@display_seq_no", SqlDbType.Int);
            sqlParams[6].Value = SaveObj.display_seq_no;
            sqlParams[7] = new SqlParameter("@valid_from", SqlDbType.DateTime);
            // The dates travel as strings and are converted to DateTime when the command runs.
            sqlParams[7].Value = SaveObj.valid_from;
            sqlParams[8] = new SqlParameter("@valid_to", SqlDbType.DateTime);
            sqlParams[8].Value = SaveObj.valid_to;
            sqlParams[9] = new SqlParameter("@freeze_status", SqlDbType.VarChar, 1);
            sqlParams[9].Value = SaveObj.freeze_status;
            sqlParams[10] = new SqlParameter("@mode", SqlDbType.VarChar, 1);
            sqlParams[10].Value = SaveObj.mode;
            sqlParams[11] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10);
            sqlParams[11].Value = SaveObj.user_id;
            sqlParams[12] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            // The three output parameters are filled by the procedure and can be read only after
            // ExecuteNonQuery returns.
            sqlParams[12].Direction = ParameterDirection.Output;
            sqlParams[13] = new SqlParameter("@return_status", SqlDbType.Int);
            sqlParams[13].Direction = ParameterDirection.Output;
            sqlParams[14] = new SqlParameter("@new_seq_no", SqlDbType.Int);
            sqlParams[14].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_documents", sqlParams);
                // A status of 1 means saved; any other value is treated as refused, for example a
                // record frozen by another user.
                if (Convert.ToInt32(sqlParams[13].Value) == 1)
                {
                    _functionReturnValue = true;
                    // newSeq is written only on success; on refusal the caller's value stays as it
                    // was.
                    newSeq = Convert.ToString(sqlParams[14].Value);
                }
                else
                {
                    _functionReturnValue = false;
                }

                // The error code is copied whether the save succeeded or not, but not when an
                // exception skips this line.
                ReturnMessage = Convert.ToString(sqlParams[12].Value);
            }
            catch (Exception ex)
            {
                _functionReturnValue = false;
                CatchMessage = ex.Message;
            }

            return _functionReturnValue;
        }

    }
}
