/*
 * Reads and saves per-property tax setup data (HSN codes, state GST, GST types) and GST
 * transaction data through stored procedures, using the shared CoreCommon connection string. Each
 * load method takes a property id, hands back a DataSet through ref with its tables renamed, and
 * returns a bool, with any exception text in CatchMessage. The save methods read XML or posting
 * text that the caller must first place in this object's properties, since their signatures carry
 * only ids, plus invoice text and dates for SaveTransactionData. Save outcomes come back through
 * the @return_status and @error_code output parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Others
{
    /// <summary>
    /// The only instance state that matters is what a caller sets through the properties before a
    /// save method reads it; the load methods use no instance fields at all.
    /// </summary>
    public class ImporHSNCode
    {
        #region Class Level Variable Defination
        string LsMenuId = string.Empty;
        string LsTermId = string.Empty;
        string LsUserCode = string.Empty;
        string LsFreeze = "N";
        string LsXMLGL = string.Empty;
        string LsCapability = String.Empty;
        string LsGLAccountCode = String.Empty;
        string LsDescription = String.Empty;
        string Lsxml = String.Empty;
        string LsxmlHSN = String.Empty;
        string LsxmlStateGST = String.Empty;
        string LsxmlGSTtype = String.Empty;

        /// <summary>
        /// These three fields hold the values set through GST_POSTING_XML, POSTING_STATUS and
        /// GST_RESP_XML; SaveTransactionData passes them to the procedure, so they must be set
        /// before that call and keep their values for later calls on the same instance.
        /// </summary>
        string LsGSTPostingxml = string.Empty;
        string LsGSTPostingStatus = string.Empty;
        string LsGSTRespxml = string.Empty;
        #endregion

        #region Public Modifiers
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

        public string TERM_ID
        {
            get
            {
                return LsTermId;
            }
            set
            {
                LsTermId = value;
            }
        }

        public string USER_CODE
        {
            get
            {
                return LsUserCode;
            }
            set
            {
                LsUserCode = value;
            }
        }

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

        public string GL_ACCOUNT_CODE
        {
            get
            {
                return LsGLAccountCode;
            }
            set
            {
                LsGLAccountCode = value;
            }
        }

        public string DESCRIPTION
        {
            get
            {
                return LsDescription;
            }
            set
            {
                LsDescription = value;
            }
        }

        /// <summary>
        /// Set this before calling SaveRecord, which reads the value from the backing field rather
        /// than from a parameter.
        /// </summary>
        public string XML_STR
        {
            get
            {
                return LsxmlHSN;
            }
            set
            {
                LsxmlHSN = value;
            }
        }

        /// <summary>
        /// Holds the state GST XML that StateGSTSaveRecord sends.
        /// </summary>
        public string XML_SGST
        {
            get
            {
                return LsxmlStateGST;
            }
            set
            {
                LsxmlStateGST = value;
            }
        }

        /// <summary>
        /// Holds the GST type XML that StateGSTtypeSave sends.
        /// </summary>
        public string XML_GST_TYPE
        {
            get
            {
                return LsxmlGSTtype;
            }
            set
            {
                LsxmlGSTtype = value;
            }
        }

        public string GST_POSTING_XML
        {
            get
            {
                return LsGSTPostingxml;
            }
            set
            {
                LsGSTPostingxml = value;
            }
        }
        public string POSTING_STATUS
        {
            get
            {
                return LsGSTPostingStatus;
            }
            set
            {
                LsGSTPostingStatus = value;
            }
        }

        public string GST_RESP_XML
        {
            get
            {
                return LsGSTRespxml;
            }
            set
            {
                LsGSTRespxml = value;
            }
        }
        #endregion

        #region Load Function
        /// <summary>
        /// Runs clb_others_fetchHSNCode for one property. If exactly one result table comes back,
        /// it is named "HSNCode" and the method returns true. Any other table count returns false
        /// with ds still holding the result. A thrown exception returns false with its message in
        /// CatchMessage.
        /// </summary>
        public bool LoadHSNCode(string ConfigPath, string LsPropertyID, string LsUserId, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] sqlParameter = new SqlParameter[1];

            // @property_id is five characters wide in every method of this class.
            sqlParameter[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameter[0].Value = LsPropertyID;

            try
            {
                // CoreCommon.CONNECTION_STRING is shared static state; GetConnectionString is
                // called with ConfigPath only while it is still empty, so a ConfigPath passed
                // after it has been set is ignored here.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_others_fetchHSNCode", sqlParameter);
                // Any count other than one, for example no tables or an extra result set, counts
                // as failure rather than picking one of the tables.
                if (ds.Tables.Count == 1)
                {
                    ds.Tables[0].TableName = "HSNCode";
                    LbRetVal = true;
                }
                else
                {
                    LbRetVal = false;
                }
            }
            catch (Exception ex)
            {
                LbRetVal = false;
                CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        /// <summary>
        /// Same pattern as LoadHSNCode, but runs clb_others_fetchStateGST and names the single
        /// table "StateGST".
        /// </summary>
        public bool LoadStateGST(string ConfigPath, string LsPropertyID, string LsUserId, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] sqlParameter = new SqlParameter[1];

            sqlParameter[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameter[0].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_others_fetchStateGST", sqlParameter);
                if (ds.Tables.Count == 1)
                {
                    ds.Tables[0].TableName = "StateGST";
                    LbRetVal = true;
                }
                else
                {
                    LbRetVal = false;
                }
            }
            catch (Exception ex)
            {
                LbRetVal = false;
                CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        /// <summary>
        /// Same pattern with clb_others_fetchGSTtype; the single table is named "GSTtype".
        /// </summary>
        public bool LoadGSTType(string ConfigPath, string LsPropertyID, string LsUserId, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] sqlParameter = new SqlParameter[1];

            sqlParameter[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameter[0].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_others_fetchGSTtype", sqlParameter);
                if (ds.Tables.Count == 1)
                {
                    ds.Tables[0].TableName = "GSTtype";
                    LbRetVal = true;
                }
                else
                {
                    LbRetVal = false;
                }
            }
            catch (Exception ex)
            {
                LbRetVal = false;
                CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        /// <summary>
        /// Fetches invoice data for a date range through clb_fetch_central_gst_data and expects
        /// seven result tables in a fixed order. The bool tells whether there is something to send:
        /// a request header row is required, and when header rows exist, their detail rows must
        /// exist too.
        /// </summary>
        public bool LoadDataForGSP(string ConfigPath, string LsPropertyID, string LsUserId, DateTime LsFromDate, DateTime LsToDate, string LsMode, string LsType, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] sqlParameter = new SqlParameter[6];

            sqlParameter[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameter[0].Value = LsPropertyID;

            sqlParameter[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 5);
            sqlParameter[1].Value = LsUserId;

            sqlParameter[2] = new SqlParameter("@from_date", SqlDbType.DateTime);
            sqlParameter[2].Value = LsFromDate;

            sqlParameter[3] = new SqlParameter("@to_date", SqlDbType.DateTime);
            sqlParameter[3].Value = LsToDate;

            sqlParameter[4] = new SqlParameter("@mode", SqlDbType.NVarChar, 2);
            sqlParameter[4].Value = LsMode;

            sqlParameter[5] = new SqlParameter("@type", SqlDbType.NChar, 2);
            sqlParameter[5].Value = LsType;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_central_gst_data", sqlParameter);
                // Tables are named purely by position; if the procedure returns fewer than seven,
                // the indexer throws and the catch below turns that into false with the exception
                // message.
                ds.Tables[0].TableName = "request_header";
                ds.Tables[1].TableName = "header";
                ds.Tables[2].TableName = "details";
                ds.Tables[3].TableName = "footer";
                ds.Tables[4].TableName = "gllist";
                ds.Tables[5].TableName = "uninvoiced_header";
                ds.Tables[6].TableName = "uninvoiced_details";
                // Worked cases: request_header 1 row and header 0 rows gives true; request_header
                // 1, header 3 and details 0 gives false; request_header 0 gives false whatever
                // else came back. The gllist and uninvoiced tables never affect the result.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    LbRetVal = true;
                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        if (ds.Tables[2].Rows.Count > 0)
                        {
                            LbRetVal = true;
                        }
                        else
                        {
                            LbRetVal = false;
                        }
                    }
                }
                else
                {
                    LbRetVal = false;
                }
            }
            catch (Exception ex)
            {
                LbRetVal = false;
                CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        /// <summary>
        /// Stores the outcome of a GST transaction submission through clb_save_gsptransaction_data.
        /// The invoice text and date range come as arguments, while the posting XML, posting status
        /// and response XML come from this object's fields, so GST_POSTING_XML, POSTING_STATUS and
        /// GST_RESP_XML must be set first.
        /// </summary>
        public bool SaveTransactionData(string ConfigPath, string LsPropertyID, string LsUserId, DateTime LsDateFrom, DateTime LsDateTo, string LsData, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] sqlParameter = new SqlParameter[10];

            sqlParameter[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameter[0].Value = LsPropertyID;

            sqlParameter[1] = new SqlParameter("@user_id", SqlDbType.NText);
            sqlParameter[1].Value = LsUserId;

            sqlParameter[2] = new SqlParameter("@date_from", SqlDbType.DateTime);
            sqlParameter[2].Value = LsDateFrom;

            sqlParameter[3] = new SqlParameter("@date_to", SqlDbType.DateTime);
            sqlParameter[3].Value = LsDateTo;

            sqlParameter[4] = new SqlParameter("@invoice_data", SqlDbType.NText);
            sqlParameter[4].Value = LsData;

            // The two output parameters carry no input value; the procedure fills them, and they
            // are read only after ExecuteNonQuery returns.
            sqlParameter[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            sqlParameter[5].Direction = ParameterDirection.Output;

            sqlParameter[6] = new SqlParameter("@return_status", SqlDbType.Int);
            sqlParameter[6].Direction = ParameterDirection.Output;

            sqlParameter[7] = new SqlParameter("@gst_posting_xml", SqlDbType.NText);
            sqlParameter[7].Value = LsGSTPostingxml;

            sqlParameter[8] = new SqlParameter("@posting_status", SqlDbType.NText);
            sqlParameter[8].Value = LsGSTPostingStatus;

            sqlParameter[9] = new SqlParameter("@gst_resp_xml", SqlDbType.NText);
            sqlParameter[9].Value = LsGSTRespxml;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_gsptransaction_data", sqlParameter);
                // Here a @return_status of 1 means success, the opposite of the save methods
                // below, which treat 0 as success. A DBNull status makes Convert.ToInt32 throw,
                // which the catch reports as failure.
                if (Convert.ToInt32(sqlParameter[6].Value) == 1)
                {
                    LbRetVal = true;
                }
                else
                {
                    LbRetVal = false;
                }
                // The @error_code text is copied even when the status shows failure, so the caller
                // gets the procedure's message either way; an exception before this line leaves
                // ReturnMessage unchanged.
                ReturnMessage = Convert.ToString(sqlParameter[5].Value);
            }
            catch (Exception ex)
            {
                LbRetVal = false;
                CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        /// <summary>
        /// Runs clb_fetch_last_transaction_data for the property. With exactly one result table, it
        /// names that table "gst_transaction" and returns true; otherwise it returns false, with
        /// any exception text in CatchMessage.
        /// </summary>
        public bool FetchRecordsFromlastTransaction(string ConfigPath, string LsPropertyID, string LsUserId, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] sqlParameter = new SqlParameter[1];

            sqlParameter[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameter[0].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_last_transaction_data", sqlParameter);
                if (ds.Tables.Count == 1)
                {
                    ds.Tables[0].TableName = "gst_transaction";
                    LbRetVal = true;
                }
                else
                {
                    LbRetVal = false;
                }
            }
            catch (Exception ex)
            {
                LbRetVal = false;
                CatchMessage = ex.Message;
            }
            return LbRetVal;
        }
        #endregion

        #region Save Function
        public bool SaveRecord( string ConfigPath, string LsPropertyID, string LsUserId, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] sqlParameter = new SqlParameter[5];

            sqlParameter[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameter[0].Value = LsPropertyID;

            sqlParameter[1] = new SqlParameter("@xml_HSN", SqlDbType.NText);
            // Blank or whitespace-only XML is sent as NULL instead of an empty string. This check
            // runs before the try block, so XML_STR must not be null: a null throws to the caller
            // instead of landing in CatchMessage.
            if (LsxmlHSN.Trim() != "")
            {
                sqlParameter[1].Value = LsxmlHSN;
            }
            else
            {
                sqlParameter[1].Value = DBNull.Value;
            }            

            sqlParameter[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            sqlParameter[2].Value = LsUserId;

            sqlParameter[3] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            sqlParameter[3].Direction = ParameterDirection.Output;

            sqlParameter[4] = new SqlParameter("@return_status", SqlDbType.Int);
            sqlParameter[4].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_others_saveHSNcode", sqlParameter);
                // 0 means success for this procedure; any other value returns false.
                if (Convert.ToInt32(sqlParameter[4].Value) == 0)
                {
                    LbRetVal = true;
                }
                else
                {
                    LbRetVal = false;
                }
                // As in SaveTransactionData, the error text is returned whether or not the save
                // succeeded.
                ReturnMessage = Convert.ToString(sqlParameter[3].Value);
            }
            catch (Exception ex)
            {
                LbRetVal = false;
                CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        public bool StateGSTSaveRecord(string ConfigPath, string LsPropertyID, string LsUserId, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] sqlParameter = new SqlParameter[5];

            sqlParameter[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameter[0].Value = LsPropertyID;

            sqlParameter[1] = new SqlParameter("@xml_SGST", SqlDbType.NText);
            if (LsxmlStateGST.Trim() != "")
            {
                sqlParameter[1].Value = LsxmlStateGST;
            }
            else
            {
                sqlParameter[1].Value = DBNull.Value;
            }

            sqlParameter[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            sqlParameter[2].Value = LsUserId;

            sqlParameter[3] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            sqlParameter[3].Direction = ParameterDirection.Output;

            sqlParameter[4] = new SqlParameter("@return_status", SqlDbType.Int);
            sqlParameter[4].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_others_saveStateGST", sqlParameter);
                if (Convert.ToInt32(sqlParameter[4].Value) == 0)
                {
                    LbRetVal = true;
                }
                else
                {
                    LbRetVal = false;
                }
                ReturnMessage = Convert.ToString(sqlParameter[3].Value);
            }
            catch (Exception ex)
            {
                LbRetVal = false;
                CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        public bool StateGSTtypeSave(string ConfigPath, string LsPropertyID, string LsUserId, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] sqlParameter = new SqlParameter[5];

            sqlParameter[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameter[0].Value = LsPropertyID;

            sqlParameter[1] = new SqlParameter("@xml_GSTtype", SqlDbType.NText);
            if (LsxmlGSTtype.Trim() != "")
            {
                sqlParameter[1].Value = LsxmlGSTtype;
            }
            else
            {
                sqlParameter[1].Value = DBNull.Value;
            }

            sqlParameter[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            sqlParameter[2].Value = LsUserId;

            sqlParameter[3] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            sqlParameter[3].Direction = ParameterDirection.Output;

            sqlParameter[4] = new SqlParameter("@return_status", SqlDbType.Int);
            sqlParameter[4].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_others_saveGSTtype", sqlParameter);
                if (Convert.ToInt32(sqlParameter[4].Value) == 0)
                {
                    LbRetVal = true;
                }
                else
                {
                    LbRetVal = false;
                }
                ReturnMessage = Convert.ToString(sqlParameter[3].Value);
            }
            catch (Exception ex)
            {
                LbRetVal = false;
                CatchMessage = ex.Message;
            }
            return LbRetVal;
        }

        #endregion
    }
}
