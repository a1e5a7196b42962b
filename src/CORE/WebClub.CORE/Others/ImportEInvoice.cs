/*
 * Sends e-invoice results to the database in bulk, searches stored e-invoice records and passes
 * invoice cancellation details on, each through one stored procedure. Saving is two steps that
 * share the private LsXMLGL field: GenerateLoadDataXML turns a DataTable into an XML string held
 * in that field, then SaveRecord passes it as @xml_Data. Every public method loads the shared
 * CoreCommon connection string from ConfigPath only while it is still empty. Each reports its
 * outcome as a boolean, with exception text in CatchMessage and, where checked, database status
 * read from a @return_status output.
 */
namespace WebClub.CORE.Others
{
    using System;
    using System.Text;
    using System.Data.SqlClient;
    using System.Data;
    using WebClub.DAL; 

    /// <summary>
    /// Saves, searches and cancels e-invoice data.
    /// </summary>
    public class ImportEInvoice
    {

        private string LsMenuId = string.Empty;
        private string LsTermId = string.Empty;
        private string LsUserCode = string.Empty;
        private string LsFreeze = "N";
        /// <summary>
        /// Holds the XML built by GenerateLoadDataXML. SaveRecord reads it right after building, so
        /// it must be filled before the parameters are set, and it keeps the last built text
        /// between calls.
        /// </summary>
        private string LsXMLGL = string.Empty;
        private string LsCapability = string.Empty;
        private string LsGLAccountCode = string.Empty;
        private string LsDescription = string.Empty;

        #region Constructor

        /// <summary>
        /// DEfault Constructor
        /// </summary>
        public ImportEInvoice()
        {

        }
        #endregion

        #region Properties


        /// <summary>
        /// For Menu ID from [com_menu] table
        /// </summary>
        public string MENU_ID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }


        /// <summary>
        /// Term Id of PC where user login into system
        /// </summary>
        public string TERM_ID
        {
            get { return LsTermId; }
            set { LsTermId = value; }
        }


        /// <summary>
        /// Stored Value login user code
        /// </summary>
        public string USER_CODE
        {
            get { return LsUserCode; }
            set { LsUserCode = value; }
        }


        /// <summary>
        /// Freeze flag
        /// </summary>
        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }
        }


        /// <summary>
        /// GL ACCOUNT CODE
        /// </summary>
        public string GL_ACCOUNT_CODE
        {
            get { return LsGLAccountCode; }
            set { LsGLAccountCode = value; }
        }


        /// <summary>
        /// DESCRIPTION
        /// </summary>
        public string DESCRIPTION
        {
            get { return LsDescription; }
            set { LsDescription = value; }
        }






        #endregion

        #region Method
        public bool SaveRecord(string ConfigPath, DataTable dtGL, String LsPropertyID, String LsUserId, ref string ReturnMessage, ref string CatchMessage)
        {
            bool IsExecuted = false;
            // The XML is built first; if building throws, the procedure is never run and the
            // method returns false with only CatchMessage set.
            if (GenerateLoadDataXML(dtGL, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] Param ={
                        new SqlParameter ("@property_id",SqlDbType.NVarChar,5),
                        new SqlParameter ("@user_code",SqlDbType.NVarChar,5),
                        new SqlParameter ("@xml_Data",SqlDbType.NVarChar,-1),
                        new SqlParameter ("@error_code", SqlDbType.NVarChar,255),
                        new SqlParameter ("@return_status" ,SqlDbType.Int) };

                Param[0].Value = LsPropertyID;
                Param[1].Value = LsUserId;
                // An empty input table produces no markup at all, not an empty Table element, so
                // the procedure then receives NULL for @xml_Data.
                if (LsXMLGL.Trim() != "")
                {
                    Param[2].Value = LsXMLGL;
                }
                else {
                    Param[2].Value = DBNull.Value; 
                }
                // Both outputs are read after execution: @return_status decides success and
                // @error_code becomes ReturnMessage.
                Param[3].Direction = ParameterDirection.Output;
                Param[4].Direction = ParameterDirection.Output;
                try
                {
                    if(CoreCommon.CONNECTION_STRING==string.Empty)
                    {
                    CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_update_einvoice", Param);
                    // Only a status of exactly 0 counts as success and any other number returns
                    // false. A NULL status makes Convert.ToInt32 throw and lands in the catch,
                    // leaving ReturnMessage unchanged.
                    if (Convert.ToInt32(Param[4].Value) == 0)
                    {
                        IsExecuted = true;
                    }
                    else
                    {
                        IsExecuted = false;
                    }
                    // ReturnMessage is set for both zero and non-zero statuses, so callers can
                    // show the procedure's text either way.
                    ReturnMessage = Convert.ToString(Param[3].Value);
                }
                catch (Exception ex)
                {
                    IsExecuted = false;
                    CatchMessage = ex.Message;
                }
            }
            else { IsExecuted = false; }
            return IsExecuted;

        }


        /// <summary>
        /// Builds one Row element per table row under a Table root, copying seven source columns,
        /// adding empty elements for other fields and a 1-based row_id. For a two-row table the
        /// rows get row_id 1 and 2. A source row lacking any of the named columns makes the indexer
        /// throw; this is caught and reported as false with CatchMessage, and ReturnMessage is not
        /// touched.
        /// </summary>
        private bool GenerateLoadDataXML(DataTable dtGL,ref string CatchMessage, ref string ReturnMessage)
        {

            bool IsExecuted = true;
            StringBuilder LsXml = new StringBuilder();

            int rowid = 1;
            try
            {

                // Nothing is appended for an empty table, so LsXMLGL becomes an empty string,
                // which SaveRecord maps to DBNull.
                if (dtGL.Rows.Count > 0)
                {
                    LsXml.Append("<Table>");
                    foreach  (DataRow row in dtGL.Rows)
                    {
                        LsXml.Append("<Row>");
                        LsXml.Append("<property_id>" + Convert.ToString(row["property_id"]) + "</property_id>");
                        LsXml.Append("<trans_seq_no></trans_seq_no>");
                        LsXml.Append("<success_flag></success_flag>");
                        LsXml.Append("<ack_no>" + Convert.ToString(row["irn_ack_no"]) + "</ack_no>");
                        LsXml.Append("<irn_no>" + Convert.ToString(row["irn_no"]) + "</irn_no>");
                        LsXml.Append("<irn_date>" + Convert.ToString(row["irn_date"]) + "</irn_date>");
                        // The signed IRN, the QR code text and the cleartax payload are wrapped in
                        // CDATA so their characters are sent as text rather than read as markup;
                        // the other values are inserted as they are.
                        LsXml.Append("<signed_irn_no><![CDATA[" + Convert.ToString(row["signed_irn_no"]) + "]]></signed_irn_no>");
                        LsXml.Append("<qr_code><![CDATA[" + Convert.ToString(row["qr_code"]) + "]]></qr_code>");
                        LsXml.Append("<qr_image>" + Convert.ToString(row["qr_image"]) + "</qr_image>");
                        LsXml.Append("<status_flag></status_flag>");
                        LsXml.Append("<gst_invoice_no>" + Convert.ToString(row["gst_invoice_no"]) + "</gst_invoice_no>");
                        LsXml.Append("<gst_invoice_date>" + Convert.ToString(row["gst_invoice_date"]) + "</gst_invoice_date>");
                        LsXml.Append("<status_error_code></status_error_code>");
                        LsXml.Append("<status_error_message></status_error_message>");
                        LsXml.Append("<status_error_source></status_error_source>");
                        LsXml.Append("<einvoice_data_cleartax><![CDATA[" + Convert.ToString(row["einvoice_data_cleartax"]) + "]]></einvoice_data_cleartax>");
                        LsXml.Append("<row_id>" + Convert.ToString(rowid) + "</row_id>");
                        LsXml.Append("</Row>");
                        rowid++;
                    }
                    LsXml.Append("</Table>");
                }
                // Stored even when empty, overwriting any XML left by an earlier call.
                LsXMLGL = LsXml.ToString();
                IsExecuted = true;
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                IsExecuted = false;

            }
            return IsExecuted;
        }



        /// <summary>
        /// Search filters are passed straight to clb_search_einvoice as strings. The two date
        /// strings go into DateTime parameters, so a string that cannot be converted fails when the
        /// command runs and is reported through CatchMessage.
        /// </summary>
        public bool SerchRecord(string ConfigPath, String LsPropertyID, String LsUserId,  String LsmemberIdFrom, String LsmemberIdTo, String LsDateFrom, String LsDateTo,string LsBusinessDate, string LsEInvoice,  string LsEInvoiceFrom, string LsEInvoiceTo, string LsEmembershipTypes, ref DataSet ds, ref string CatchMessage)
        {
            bool IsExecuted = false;
            try
            {
                SqlParameter[] Param ={
                        new SqlParameter ("@property_id",SqlDbType.NVarChar,5),
                        new SqlParameter ("@member_id_from",SqlDbType.NVarChar,20),
                        new SqlParameter ("@member_id_to",SqlDbType.NVarChar,20),
                        new SqlParameter ("@date_from",SqlDbType.DateTime),
                        new SqlParameter ("@date_to",SqlDbType.DateTime),
                        new SqlParameter ("@einvoice_flag", SqlDbType.NVarChar,5),
                        new SqlParameter ("@user_code",SqlDbType.NVarChar,5),
                        new SqlParameter ("@invoice_from",SqlDbType.NVarChar,100),
                        new SqlParameter ("@invoice_to",SqlDbType.NVarChar,100),
                        new SqlParameter ("@membership_types",SqlDbType.NVarChar,500),
                        new SqlParameter ("@return_status" ,SqlDbType.Int),
                        new SqlParameter ("@error_code", SqlDbType.NVarChar,255),
                        new SqlParameter ("@is_report",SqlDbType.Char) };

                Param[0].Value = LsPropertyID;
                Param[1].Value = LsmemberIdFrom;
                Param[2].Value = LsmemberIdTo;
                Param[3].Value = LsDateFrom;
                Param[4].Value = LsDateTo;
                Param[5].Value = LsEInvoice;
                Param[6].Value = LsUserId;
                Param[7].Value = LsEInvoiceFrom;
                Param[8].Value = LsEInvoiceTo;
                Param[9].Value = LsEmembershipTypes;
                Param[10].Direction = ParameterDirection.Output;
                Param[11].Direction = ParameterDirection.Output;
                // @is_report is always sent as N from this method.
                Param[12].Value = "N";
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_search_einvoice", Param);
                // Success here depends only on at least one result table coming back.
                if (ds.Tables.Count > 0)
                {
                    IsExecuted = true;
                }
            }
            catch (Exception ex)
            {
                IsExecuted = false;
                CatchMessage = ex.Message;
            }
            return IsExecuted;
        }


        /// <summary>
        /// Passes the cancelled invoice IRN and GST invoice number to
        /// clb_update_cancelled_einvoice_info and returns any result tables through ds.
        /// </summary>
        public bool UpdateCancelInfo(string ConfigPath, String LsPropertyID, string cancelled_invoice_irn, string gstinvoice_no,  ref DataSet ds, ref string CatchMessage)
        {
            bool IsExecuted = false;
            try
            {
                SqlParameter[] Param ={
                        new SqlParameter ("@property_id",SqlDbType.NVarChar,5),
                        new SqlParameter ("@cancelled_invoice_irn",SqlDbType.NVarChar,64),
                        new SqlParameter ("@gstinvoice_no",SqlDbType.NVarChar,20),                        new SqlParameter ("@error_code", SqlDbType.NVarChar,255),
                        new SqlParameter ("@return_status" ,SqlDbType.Int) };

                Param[0].Value = LsPropertyID;
                Param[1].Value = cancelled_invoice_irn;
                Param[2].Value = gstinvoice_no;
               
                Param[3].Direction = ParameterDirection.Output;
                Param[4].Direction = ParameterDirection.Output;
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_update_cancelled_einvoice_info", Param);
                // A @return_status of 0 means success and other values leave the result false. A
                // NULL status throws in Convert.ToInt32 and is reported through CatchMessage. ds
                // is assigned before this check, so it holds the returned tables even when the
                // status is non-zero.
                if (Convert.ToInt32(Param[4].Value) == 0)
                {
                    IsExecuted = true;
                }
            }
            catch (Exception ex)
            {
                IsExecuted = false;
                CatchMessage = ex.Message;
            }
            return IsExecuted;
        }
        #endregion


    }
}
