/*
 * Holds a small result type, a mail server settings type built on it, and MapInterface, whose
 * methods run SQL Server stored procedures through DataHelper.ExecuteDataset and hand results back
 * through ref arguments. Each MapInterface method follows the same steps. It builds its
 * SqlParameter array and loads the shared CoreCommon.CONNECTION_STRING from the given config path
 * when it is empty. It then runs the procedure and returns a bool, putting the message of any
 * exception caught in its try block into a ref string. SaveBulkMappedCode first requires
 * CommonFunctions.Get_LIC_BASE_VALUE to return true. It then turns the procedure's output code and
 * last result table into the success flag and an error list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.DAL;
using System.Data.SqlClient;
using System.Dynamic;

namespace WebClub.CORE
{
    /// <summary>
    /// Result carrier: IsSuccess tells whether an operation succeeded and ErrorMessage holds the
    /// text for when it did not; they start as false and null.
    /// </summary>
    public class Response
    {
        public bool IsSuccess { get; set; }
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Mail server connection settings; deriving from Response means the same object also carries
    /// IsSuccess and ErrorMessage.
    /// </summary>
    public class MailServerInfo : Response
    {
        public string ServerName { get; set; }
        public string AuthUserId { get; set; }
        public string AuthPassword { get; set; }
        public string SentFrom { get; set; }
        /// <summary>
        /// Port number; it reads 0 until set.
        /// </summary>
        public int PortNo { get; set; }
        public bool SslEnable { get; set; }
    }

    /// <summary>
    /// The class keeps no instance state, so calls share nothing except the static
    /// CoreCommon.CONNECTION_STRING.
    /// </summary>
    [Serializable]
    public class MapInterface
    {
        /// <summary>
        /// Runs clb_gl_if_fusion_load for a property, a search flag and a GL account id, and places
        /// the result in ds. Returns true once the call completes, even if ds has no rows. On any
        /// exception it returns false, leaves ds unassigned by this call and puts the exception
        /// message in CatchMessage.
        /// </summary>
        public bool FetchInterfaceRecords(string ConfigPath, string LsPropertyID, string ddlserach, string glaccountid, ref DataSet ds, ref string CatchMessage)
        {
            bool blnRetVal = false;

            SqlParameter[] sqlParam = new SqlParameter[3];

            // The declared sizes cap what is sent: NVarChar 5 for the property id, 1 for the flag
            // and 20 for the account id, so longer strings are cut to those lengths.
            sqlParam[0] = new SqlParameter("@property_id", System.Data.SqlDbType.NVarChar, 5);
            sqlParam[0].Value = LsPropertyID;

            sqlParam[1] = new SqlParameter("@search_map_flag", System.Data.SqlDbType.NVarChar, 1);
            sqlParam[1].Value = ddlserach;

            sqlParam[2] = new SqlParameter("@gl_account_id", System.Data.SqlDbType.NVarChar, 20);
            sqlParam[2].Value = glaccountid;

            try
            {
                // Only an exact empty string triggers the load; a null CONNECTION_STRING is passed
                // on as is, unlike the IsNullOrEmpty test in the export and log methods.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_gl_if_fusion_load", sqlParam);


                blnRetVal = true;
            }
            catch (Exception ex)
            {
                blnRetVal = false;
                CatchMessage = ex.Message;
            }
            return blnRetVal;
        }
        /// <summary>
        /// Same steps as FetchInterfaceRecords with only the property id, running
        /// clb_export_data_template_load.
        /// </summary>
        public bool FetchTemplateRecords(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool blnRetVal = false;

            SqlParameter[] sqlParam = new SqlParameter[1];

            sqlParam[0] = new SqlParameter("@property_id", System.Data.SqlDbType.NVarChar, 5);
            sqlParam[0].Value = LsPropertyID;


            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_export_data_template_load", sqlParam);


                blnRetVal = true;
            }
            catch (Exception ex)
            {
                blnRetVal = false;
                CatchMessage = ex.Message;
            }
            return blnRetVal;
        }

        public bool FetchExportDataRecords(string configPath, string propertyId, string LsUserId, string Lsref_obj_name, string templateCode, String FromDate, String ToDate, ref DataSet ds, ref string catchMessage, string aclog)
        {

            var retVal = true;

            // These conversions sit outside the try, so a FromDate or ToDate that cannot be parsed
            // throws to the caller instead of being reported in catchMessage.
            var fromDtValue = Convert.ToDateTime(FromDate);
            var toDtValue = Convert.ToDateTime(ToDate);

            SqlParameter[] sqlParam = new SqlParameter[7];

            sqlParam[0] = new SqlParameter("@property_id", System.Data.SqlDbType.NVarChar, 5) { Value = propertyId };
            // The date parameters carry the original strings; SqlClient converts them to DateTime
            // when the command runs.
            sqlParam[1] = new SqlParameter("@start_date", System.Data.SqlDbType.DateTime, 10) { Value = FromDate };
            sqlParam[2] = new SqlParameter("@end_date", System.Data.SqlDbType.DateTime, 10) { Value = ToDate };
            sqlParam[3] = new SqlParameter("@export_flag", System.Data.SqlDbType.NVarChar, 5) { Value = templateCode };
            sqlParam[4] = new SqlParameter("@user_id", System.Data.SqlDbType.NVarChar, 5) { Value = LsUserId };
            sqlParam[5] = new SqlParameter("@is_write_log", SqlDbType.NVarChar, 1) { Value = aclog };
            // Output only: it has no input value and is read back after execution.
            sqlParam[6] = new SqlParameter("@error_code", System.Data.SqlDbType.VarChar, 255) { Direction = System.Data.ParameterDirection.Output };

            try
            {
                if (string.IsNullOrEmpty(CoreCommon.CONNECTION_STRING))
                {
                    CoreCommon.GetConnectionString(configPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, Lsref_obj_name, sqlParam);

                // catchMessage is overwritten with the procedure's @error_code even on success. A
                // NULL output becomes an empty string through Convert.ToString, so true with an
                // empty catchMessage means no code came back.
                catchMessage = Convert.ToString(sqlParam[6].Value);
            }
            catch (Exception ex)
            {
                retVal = false;
                catchMessage = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Fetches activity log rows for a property and user from clb_get_user_activity_logs,
        /// filtered to the fixed form id INTF01 and the action Exported Data. Unlike the other
        /// methods, it builds its parameters inside the try.
        /// </summary>
        public bool FetchLogActivitiesRecords(string configPath, string propertyID, string userId, ref DataSet ds, ref string catchMessage)
        {
            var retVal = false;

            SqlParameter[] sqlParam = new SqlParameter[6];

            try
            {
                sqlParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5) { Value = propertyID };
                sqlParam[1] = new SqlParameter("@user_id_s", System.Data.SqlDbType.NVarChar, 4) { Value = userId };
                // Both date bounds go as SQL NULL, so no date range is sent to the procedure.
                sqlParam[2] = new SqlParameter("@from_date", System.Data.SqlDbType.DateTime) { Value = DBNull.Value };
                sqlParam[3] = new SqlParameter("@to_date", System.Data.SqlDbType.DateTime) { Value = DBNull.Value };
                sqlParam[4] = new SqlParameter("@form_id", SqlDbType.NVarChar, 15) { Value = "INTF01" };
                sqlParam[5] = new SqlParameter("@action_taken", SqlDbType.NVarChar, 15) { Value = "Exported Data" };

                if (string.IsNullOrEmpty(CoreCommon.CONNECTION_STRING))
                {
                    CoreCommon.GetConnectionString(configPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_get_user_activity_logs", sqlParam);

                retVal = true;
            }
            catch (Exception ex)
            {
                retVal = false;
                catchMessage = ex.Message;
            }
            return retVal;

        }
        
        public bool SaveBulkMappedCode(string ConfigPath, string LsPropertyID, string LsUserId, string xml, string delete_flag, ref string ReturnMessage, ref string CatchMessage, ref List<dynamic> ErrList)
        {

            bool blnRetVal = false;
            string LsReturnCode = string.Empty;
            string aclog = string.Empty;
            // acstatus starts at -1 and, like aclog and CatchMessage1, is handed by ref to
            // Get_LIC_BASE_VALUE.
            int acstatus = -1;
            string CatchMessage1 = string.Empty;

            CommonFunctions objCommon = new CommonFunctions();

            if (objCommon.Get_LIC_BASE_VALUE(ConfigPath, LsPropertyID, LsUserId, ref aclog, ref acstatus, ref CatchMessage, ref CatchMessage1))
            {
                try
                {
                    SqlParameter[] sqlParam = new SqlParameter[5];
                    sqlParam[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                    sqlParam[0].Value = LsPropertyID;
                    // The whole XML document goes as one NText value, so no declared length caps
                    // it.
                    sqlParam[1] = new SqlParameter("@xmlData", SqlDbType.NText);
                    sqlParam[1].Value = xml;
                    sqlParam[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 11);
                    sqlParam[2].Value = LsUserId;


                    sqlParam[3] = new SqlParameter("@return_code", System.Data.SqlDbType.VarChar, 255);
                    sqlParam[3].Direction = System.Data.ParameterDirection.Output;
                    sqlParam[4] = new SqlParameter("@status", SqlDbType.Int);
                    sqlParam[4].Direction = ParameterDirection.Output;
                    // The inner try catches failures from connection loading and the procedure
                    // call; the outer one catches failures while building parameters. Both set
                    // false and CatchMessage the same way.
                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);


                        }

                        DataSet ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_gl_if_fusion_save", sqlParam);
                        LsReturnCode = Convert.ToString(sqlParam[3].Value);

                        List<dynamic> errormsgList = new List<dynamic>();
                        // Error rows are read from the last table; with two tables drTable is 1.
                        // Each row must have error_code and error_msg columns, otherwise the
                        // indexer throws and the catch returns false.
                        if (ds != null && ds.Tables.Count > 0)
                        {
                            var drTable = ds.Tables.Count - 1;
                            foreach (DataRow dr in ds.Tables[drTable].Rows)
                            {
                                dynamic Expndo = new ExpandoObject();

                                Expndo.ErrorCode = Convert.ToString(dr["error_code"]);

                                Expndo.ErrorMsg = Convert.ToString(dr["error_msg"]);
                                errormsgList.Add(Expndo);
                            }
                        }

                        // ErrList is replaced only when at least one error row exists; otherwise
                        // the caller's list is left untouched.
                        if (errormsgList.Count > 0)
                        {
                            ErrList = errormsgList;
                        }

                        // Any non-empty @return_code makes the result false; a NULL output
                        // converts to empty and counts as success.
                        if (LsReturnCode == "")
                        {
                            blnRetVal = true;
                        }
                        else
                        {
                            blnRetVal = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        blnRetVal = false;
                        CatchMessage = ex.Message;
                    }

                }
                catch (Exception ex)
                {
                    blnRetVal = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                blnRetVal = false;
                // When the check fails, ReturnMessage is set only if aclog came back non-empty,
                // taking CatchMessage1 when it has text and CatchMessage otherwise; with an empty
                // aclog, ReturnMessage keeps the caller's value.
                if (aclog != "") { if (CatchMessage1 != "") { ReturnMessage = CatchMessage1; } else { ReturnMessage = CatchMessage; } }
            }
            return blnRetVal;
        }


    }

}
