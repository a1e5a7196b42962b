/*
 * Reads and saves event type records through stored procedures, with the record's values held in
 * this instance's fields. Callers set the properties first: FetchBrowserList searches using code
 * and description, LoadRecords fills the fields from one stored row, and SaveRecord validates the
 * fields and then writes them. Each method loads the shared CoreCommon connection string from
 * ConfigPath only when it is still empty, so the first call made decides the connection string for
 * later calls. Database errors are caught and reported as a false result, with the exception text
 * in CatchMessage.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using WebClub.DAL;

namespace WebClub.CORE.Settings
{
    /// <summary>
    /// Event Type Settings Component
    /// </summary> 

    public class EventTypes
    {
        private string LsMode = string.Empty;
        private string LsCode = string.Empty;
        private string LsDesc = string.Empty;
        private string LsDateUpdated = string.Empty;
        private string LsMenuID = string.Empty;
        private string LsUserCode = string.Empty;
        /// <summary>
        /// Defaults to "N", so a record saved without setting FREEZE sends "N" as its freeze flag.
        /// </summary>
        private string LsFreeze = "N";
        private string LsApplicable = string.Empty;


        /// <summary>
        /// Class Constructor
        /// </summary>
        public EventTypes()
        {
        }

        #region "Declarations"

        public string MODE { get { return LsMode; } set { LsMode = value; } }
        public string CODE { get { return LsCode; } set { LsCode = value; } }
        public string NAME { get { return LsDesc; } set { LsDesc = value; } }
        public string MENU_ID { get { return LsMenuID; } set { LsMenuID = value; } }
        public string USER_CODE { get { return LsUserCode; } set { LsUserCode = value; } }
        public string FREEZE { get { return LsFreeze; } set { LsFreeze = value; } }
        public string APPLICABLE { get { return LsApplicable; } set { LsApplicable = value; } }

        #endregion

        #region "Functions"

        /// <summary>
        /// Runs the search with the current CODE and NAME as filters and hands back whatever tables
        /// the procedure returns. ReturnMessage is never assigned here.
        /// </summary>
        public bool FetchBrowserList(string ConfigPath, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnRetVal = false;

            SqlParameter[] arrParam = new SqlParameter[2];
            arrParam[0] = new SqlParameter("@search_code", SqlDbType.NVarChar, 4); arrParam[0].Value = LsCode;
            arrParam[1] = new SqlParameter("@search_desc", SqlDbType.NVarChar, 30); arrParam[1].Value = LsDesc;

            try
            {
                // The connection string is filled in lazily on first use and then reused by every
                // later call.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchEvents", arrParam);
                // Renames the first table so callers can find it as "BrowserList"; if no table
                // comes back, the dataset is left as it is.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                }

                // Success means only that the query ran, so an empty result still returns true.
                blnRetVal = true;
            }
            catch (Exception ex)
            {
                blnRetVal = false; CatchMessage = ex.Message;
            }

            return blnRetVal;
        }

        public bool LoadRecords(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool blnRetVal = false;

            SqlParameter[] arrParam = new SqlParameter[1];
            arrParam[0] = new SqlParameter("@dept_code", SqlDbType.NVarChar, 4); arrParam[0].Value = LsCode;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchEventTypesDtls", arrParam);
                // When no row matches, the fields keep their earlier values and the method still
                // returns true. Convert.ToString turns a DBNull column into an empty string.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    LsCode = Convert.ToString(ds.Tables[0].Rows[0]["event_type"]);
                    LsDesc = Convert.ToString(ds.Tables[0].Rows[0]["event_type_desc"]);
                    LsFreeze = Convert.ToString(ds.Tables[0].Rows[0]["freeze"]);
                }

                blnRetVal = true;
            }
            catch (Exception ex)
            {
                blnRetVal = false; CatchMessage = ex.Message;
            }

            return blnRetVal;
        }

        /// <summary>
        /// LsPropertyID is passed straight to the procedure and is not stored on the instance.
        /// </summary>
        public bool SaveRecord(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnRetVal = false;

            // If validation fails, no database call is made, ReturnMessage holds the error codes
            // and CatchMessage is left untouched.
            if (this.ValidateRecord(ref ReturnMessage))
            {
                SqlParameter[] arrParam = new SqlParameter[9];
                arrParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); arrParam[0].Value = LsPropertyID;
                arrParam[1] = new SqlParameter("@mode", SqlDbType.NVarChar, 2); arrParam[1].Value = LsMode;
                arrParam[2] = new SqlParameter("@event_code", SqlDbType.NVarChar, 4); arrParam[2].Value = LsCode;
                arrParam[3] = new SqlParameter("@event_desc", SqlDbType.NVarChar, 30); arrParam[3].Value = LsDesc;
                arrParam[4] = new SqlParameter("@freeze", SqlDbType.NChar, 1); arrParam[4].Value = LsFreeze;
                arrParam[5] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4); arrParam[5].Value = LsUserCode;
                arrParam[6] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10); arrParam[6].Value = LsMenuID;
                // The procedure fills these two output parameters, and they are read back from the
                // array after execution.
                arrParam[7] = new SqlParameter("@error_code", SqlDbType.VarChar, 255); arrParam[7].Direction = ParameterDirection.Output;
                arrParam[8] = new SqlParameter("@return_status", SqlDbType.Int); arrParam[8].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }

                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveEventTypes", arrParam);

                    // Only a @return_status of exactly 1 counts as success; any other value
                    // returns false.
                    if (Convert.ToInt32(arrParam[8].Value) == 1)
                    {
                        blnRetVal = true;
                    }
                    else
                    {
                        blnRetVal = false;
                    }

                    // ReturnMessage is set from @error_code whether or not the save succeeded, so
                    // callers read it in both cases.
                    ReturnMessage = Convert.ToString(arrParam[7].Value);
                }
                catch (Exception ex)
                {
                    blnRetVal = false; CatchMessage = ex.Message;
                }
            }
            else
            {
                blnRetVal = false;
            }

            return blnRetVal;
        }
        #endregion

        #region "Validation Functions"

        /// <summary>
        /// Builds a pipe-separated list of message codes for each empty required field. For
        /// example, an empty code and an empty description give "011|356", while only an empty
        /// description gives "356".
        /// </summary>
        private bool ValidateRecord(ref string ReturnMessage)
        {
            bool blnRetVal = true;
            StringBuilder strBuilder = new StringBuilder();

            // Trim makes a value of only whitespace count as empty.
            if (LsCode.Trim() == string.Empty)
            {
                blnRetVal = false; strBuilder.Append("011"); //Must enter code
            }

            if (LsDesc.Trim() == string.Empty)
            {
                blnRetVal = false;
                // A separator is added only when a code is already in the list, so the result
                // never starts with "|".
                if (strBuilder.ToString().Trim() != string.Empty)
                {
                    strBuilder.Append("|");
                }
                strBuilder.Append("356"); //Must enter description
            }

            // When both fields are filled, ReturnMessage keeps whatever value the caller passed
            // in.
            if (!blnRetVal)
            {
                ReturnMessage = strBuilder.ToString();
            }

            return blnRetVal;
        }
        #endregion
    }
}
