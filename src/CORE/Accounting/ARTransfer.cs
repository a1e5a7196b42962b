/*
 * Holds filter values and session details for receivable transfers. It reads a list of candidate
 * transactions and saves selected ones back through stored procedures. Callers set the public
 * properties first: FetchBrowserList turns the member, name, AR id, charge, date-range and invoice
 * fields into query parameters, while SaveARTransfer uses the property, user and menu fields.
 * SaveARTransfer first calls GenerateTrandataXML, which packs the chosen rows into an XML string
 * held in a private field, and only then builds the save call around that string. Both public
 * methods load the shared connection string on first use and report errors through ref strings
 * rather than by throwing.
 */
using System;
using System.Data;
using WebClub.DAL;
using System.Data.SqlClient;
using System.Text;

namespace WebClub.CORE.Accounting
{
    public class ARTransfer
    {
        #region Declaration Part
        int LiSeqNo;
        string LsMode = string.Empty;       
        string LsMemId = string.Empty;
        string LsMemname = string.Empty;
        string LsARId = string.Empty;
        string LsCharge = string.Empty;
        /// <summary>
        /// 1 Jan 1900 acts as the "no date" value: FetchBrowserList compares against it and sends
        /// NULL, so an unset FROMDT or TODT leaves that end of the date range open.
        /// </summary>
        DateTime LdtFrmDt = Convert.ToDateTime("01Jan1900");
        DateTime LdtToDt = Convert.ToDateTime("01Jan1900");
        double LdblAmount;
        string LsMenuId = string.Empty;
        string LsTermId = string.Empty;
        string LsChainId = string.Empty;
        string LsUserCode = string.Empty;
        /// <summary>
        /// Filled by GenerateTrandataXML and read by SaveARTransfer straight after, so it holds the
        /// last generated XML until the next save.
        /// </summary>
        string LsXMLMapped = string.Empty;
        /// <summary>
        /// Despite its prefix this is an int; when INVOICENO is never set, FetchBrowserList passes
        /// the default 0 rather than NULL.
        /// </summary>
        int LsInvoiceNo;
        string LsPropertyId = string.Empty;
        #endregion

        #region constructor
        public ARTransfer()
        {
        }
        #endregion

        #region Property

        public int SEQUENCE_NUMBER
        {
            get { return LiSeqNo; }
            set { LiSeqNo = value; }
        }

        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }

        public string MEMBERID
        {
            get { return LsMemId; }
            set { LsMemId = value; }
        }
        public string NAME
        {
            get { return LsMemname; }
            set { LsMemname = value; }
        }

        public string ARID
        {
            get { return LsARId; }
            set { LsARId = value; }
        }

        public string CHARGE
        {
            get { return LsCharge; }
            set { LsCharge = value; }
        }

        public DateTime FROMDT
        {
            get { return LdtFrmDt; }
            set { LdtFrmDt = value; }
        }

        public DateTime TODT
        {
            get { return LdtToDt; }
            set { LdtToDt = value; }
        }

        public double AMOUNT
        {
            get { return LdblAmount; }
            set { LdblAmount = value; }
        }

        public string MENU_ID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }

        public string USER_CODE
        {
            get { return LsUserCode; }
            set { LsUserCode = value; }
        }

        public string TERM_ID
        {
            get { return LsTermId; }
            set { LsTermId = value; }
        }

        public int INVOICENO
        {
            get { return LsInvoiceNo; }
            set { LsInvoiceNo = value; }
        }

        public string PROPERTY_ID
        {
            get { return LsPropertyId; }
            set { LsPropertyId = value; }
        }

       
        #endregion


        /// <summary>
        /// Builds eight filter parameters from the instance fields plus the LsPropertyID argument
        /// (the PROPERTY_ID property is not read here), runs clb_accounting_fetchARTransfer and
        /// returns the rows in ds. It returns true whenever the call completes, even with no
        /// tables, and never sets ReturnMessage.
        /// </summary>
        public bool FetchBrowserList(string ConfigPath, string LsPropertyID, ref DataSet ds,
                                        ref string ReturnMessage, ref string CatchMessage)
        {
            bool RetVal = false;
            SqlParameter[] SqlParams = new SqlParameter[8];
            SqlParams[0] = new SqlParameter("@mem_id", SqlDbType.NVarChar, 20); SqlParams[0].Value = LsMemId;
            SqlParams[1] = new SqlParameter("@name", SqlDbType.NVarChar,30); SqlParams[1].Value = LsMemname ;
            SqlParams[2] = new SqlParameter("@ar_id", SqlDbType.NVarChar, 20); SqlParams[2].Value = LsARId;
            SqlParams[3] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 30); SqlParams[3].Value = LsCharge;

            SqlParams[4] = new SqlParameter("@tranfrmdt", SqlDbType.DateTime);
            // With FROMDT left at its default this test matches and @tranfrmdt is sent as DBNull;
            // any other date is passed through unchanged.
            if (LdtFrmDt == Convert.ToDateTime("01 Jan 1900")) { SqlParams[4].Value = DBNull.Value; }
            else { SqlParams[4].Value = LdtFrmDt; }

            SqlParams[5] = new SqlParameter("@trantodt", SqlDbType.DateTime);
            if (LdtToDt == Convert.ToDateTime("01 Jan 1900")) { SqlParams[5].Value = DBNull.Value; }
            else { SqlParams[5].Value = LdtToDt; }

            SqlParams[6] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); SqlParams[6].Value = LsPropertyID;
            SqlParams[7] = new SqlParameter("@invoice_no", SqlDbType.NVarChar,30); SqlParams[7].Value = LsInvoiceNo;
            
            try
            {
                // The connection string is static in CoreCommon and is loaded from ConfigPath only
                // while it is still empty, so once it is set, later ConfigPath values have no
                // effect.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                
                    ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_accounting_fetchARTransfer", SqlParams);
                    if (ds.Tables.Count > 0)
                    {
                        // Callers look up the result by the name BrowserList; any further tables
                        // keep their default names.
                        ds.Tables[0].TableName = "BrowserList";
                    }

                    RetVal = true;
                
            }
            catch (Exception ex)
            {
                RetVal = false;
                CatchMessage = ex.Message;
            }

            return RetVal;
        }


        public bool SaveARTransfer(string ConfigPath, DataTable dtTrandata, ref string ReturnMessage, ref string CatchMessage)
        {
            bool RetVal = false;
            if (GenerateTrandataXML(dtTrandata, ref CatchMessage, ref ReturnMessage) == true)
            {

                SqlParameter[] SqlParams = new SqlParameter[6];
                SqlParams[0] = new SqlParameter("@prperty_id", SqlDbType.NVarChar, 5); SqlParams[0].Value = LsPropertyId;
                SqlParams[1] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4); SqlParams[1].Value = LsUserCode;
                SqlParams[2] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10); SqlParams[2].Value = LsMenuId;
                // An empty table yields an empty XML string, which is sent as NULL instead of as
                // an empty document.
                SqlParams[3] = new SqlParameter("@xml_Trandata", SqlDbType.NText); if (LsXMLMapped.Trim() != "") { SqlParams[3].Value = LsXMLMapped; } else { SqlParams[3].Value = DBNull.Value; }
                SqlParams[4] = new SqlParameter("@error_code", SqlDbType.VarChar, 255); SqlParams[4].Direction = ParameterDirection.Output;
                SqlParams[5] = new SqlParameter("@return_status", SqlDbType.Int); SqlParams[5].Direction = ParameterDirection.Output;


                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }

                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_accounting_saveARTransfer", SqlParams);

                    // Only a status of exactly 1 counts as success; a NULL status throws on
                    // conversion and ends in the catch with false.
                    if (Convert.ToInt32(SqlParams[5].Value) == 1)
                    {
                        RetVal = true;
                    }
                    else
                    {
                        RetVal = false;
                    }

                    // @error_code is copied on success as well as on failure, so callers can
                    // receive a message either way.
                    ReturnMessage = Convert.ToString(SqlParams[4].Value);
                }
                catch (Exception ex)
                {
                    RetVal = false;
                    CatchMessage = ex.Message;
                }
                
            }

            return RetVal;
        }


        /// <summary>
        /// Writes one row element per DataRow with invoice_no, mem_id (as member_id), ar_id and
        /// property_id, plus a running row_id, all inside main/Tran; values are appended as plain
        /// text. For two rows the row_id values are 1 and 2. A missing column throws, and the
        /// method returns false with the message in CatchMessage.
        /// </summary>
        private bool GenerateTrandataXML(DataTable dtTrandata, ref string CatchMessage, ref string ReturnMessage)
        {
            bool RetVal = false;
            bool validflag = true;
            StringBuilder ls_xml = new StringBuilder();
            StringBuilder strErrorMessage = new StringBuilder();
            int row_id = 1;
            try
            {
                // With no rows nothing is appended, so LsXMLMapped becomes empty and the method
                // still returns true.
                if (dtTrandata.Rows.Count > 0)
                {
                    ls_xml.Append("<main><Tran>");
                    foreach (DataRow drTrandata in dtTrandata.Rows)
                    {
                        ls_xml.Append("<row>");
                        ls_xml.Append("<invoice_no>" + Convert.ToString(drTrandata["invoice_no"]) + "</invoice_no>");
                        ls_xml.Append("<member_id>" + Convert.ToString(drTrandata["mem_id"]) + "</member_id>");
                        ls_xml.Append("<ar_id>" + Convert.ToString(drTrandata["ar_id"]) + "</ar_id>");
                        ls_xml.Append("<property_id>" + Convert.ToString(drTrandata["property_id"]) + "</property_id>");
                        ls_xml.Append("<row_id>" + Convert.ToString(row_id) + "</row_id>");
                        ls_xml.Append("</row>");
                        row_id += 1;
                    }
                    ls_xml.Append("</Tran></main>");
                }

                // Stored before returning so SaveARTransfer can read it; if an exception occurs
                // earlier, this line is skipped and the previous XML stays in the field.
                LsXMLMapped = ls_xml.ToString();
                RetVal = true;

                if (strErrorMessage.ToString().Trim() != string.Empty)
                {
                    RetVal = false;
                    ReturnMessage = strErrorMessage.ToString().Trim();
                }

                if (validflag == false)
                {
                    RetVal = false;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                RetVal = false;
            }

            return RetVal;
        }
        
    }
}
