/*
 * Holds search filters and user context for member renewal invoicing and reversal, and passes them
 * to stored procedures on SQL Server. Callers set the properties first, because each public method
 * builds its SqlParameter array from the private fields. Three fetch methods fill a caller's
 * DataSet and rename its tables. SaveInvoiceReversal first turns the selected rows into XML
 * through GenerateXML, which leaves the text in a shared field. It then sends that XML and reads
 * the procedure's output parameters. Date fields still at 1 Jan 1900 are sent as NULL, and
 * exceptions are caught and reported through CatchMessage with a false result.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace WebClub.CORE.Accounting
{
    public class InvoiceReversal
    {
        private int Liinvoice_no;
        private string LsMenuId = string.Empty;
        private string LsUserId = string.Empty;
        private string LsUserCode = string.Empty;
        private string LsPropertyName = string.Empty;
        private string LsPhone = string.Empty;

        private string LsMemId = string.Empty;
        private string LsMemName = string.Empty;
        private string LsprofileType = string.Empty;
        private string LsMemshipType = string.Empty;
        private string LsStatusID = string.Empty;
        private string LsOrg = string.Empty;
        private string LsNotifctno = string.Empty;
        private string LsCharge_codes = string.Empty;

        private string LsTermID = string.Empty;
        private string Lsintseq_no = string.Empty;
        /// <summary>
        /// Every DateTime field starts at 1 Jan 1900, and each fetch method compares against this
        /// exact value to decide whether a date filter was supplied.
        /// </summary>
        private DateTime Ldtdt_from = Convert.ToDateTime("01Jan1900");
        private DateTime Ldtdt_to = Convert.ToDateTime("01Jan1900");
        private DateTime LdtExpFrm_dt = Convert.ToDateTime("01Jan1900");
        private DateTime LdtExpTo_dt = Convert.ToDateTime("01Jan1900");
        private DateTime LdtNotifctn_dt = Convert.ToDateTime("01Jan1900");
        private DateTime LdtNotifctnfrm_dt = Convert.ToDateTime("01Jan1900");
        private DateTime LdtNotifctnto_dt = Convert.ToDateTime("01Jan1900");
        private string LsChAll = string.Empty;
        private string LsChSent = string.Empty;
        private string LsChNtSent = string.Empty;
        private string LsType = string.Empty;
        /// <summary>
        /// Written by GenerateXML and read right after by SaveInvoiceReversal, so it carries state
        /// from one call to the next on the same instance.
        /// </summary>
        private string LsXMLReversal = string.Empty;

        public InvoiceReversal()
        {

        }

        public string MEMBER_ID
        {
            get { return LsMemId; }
            set { LsMemId = value; }
        }
        public string MEMBER_NAME
        {
            get { return LsMemName; }
            set { LsMemName = value; }
        }
        public string PROFILE_TYPE
        {
            get { return LsprofileType; }
            set { LsprofileType = value; }
        }
        public string MEMBERSHIP_TYPE
        {
            get { return LsMemshipType; }
            set { LsMemshipType = value; }
        }
        public string STATUS_ID
        {
            get { return LsStatusID; }
            set { LsStatusID = value; }
        }
        public string ORGANISATION
        {
            get { return LsOrg; }
            set { LsOrg = value; }
        }
        public DateTime JOINFRMDT
        {
            get { return Ldtdt_from; }
            set { Ldtdt_from = value; }
        }
        public DateTime JOINTODT
        {
            get { return Ldtdt_to; }
            set { Ldtdt_to = value; }
        }
        public DateTime EXPIRYFRMDT
        {
            get { return LdtExpFrm_dt; }
            set { LdtExpFrm_dt = value; }
        }
        public DateTime EXPIRYTODT
        {
            get { return LdtExpTo_dt; }
            set { LdtExpTo_dt = value; }
        }
        public DateTime NOTIFRMDT
        {
            get { return LdtNotifctnfrm_dt; }
            set { LdtNotifctnfrm_dt = value; }
        }
        public DateTime NOTIFTODT
        {
            get { return LdtNotifctnto_dt; }
            set { LdtNotifctnto_dt = value; }
        }
        public DateTime NTFCTNDT
        {
            get { return LdtNotifctn_dt; }
            set { LdtNotifctn_dt = value; }
        }
        public string NTFCTNO
        {
            get { return LsNotifctno; }
            set { LsNotifctno = value; }
        }
        public int INVOICE_NO
        {
            get { return Liinvoice_no; }
            set { Liinvoice_no = value; }
        }
        public string TYPE
        {
            get { return LsType; }
            set { LsType = value; }
        }
        public string CHALL
        {
            get { return LsChAll; }
            set { LsChAll = value; }
        }
        public string CHSENT
        {
            get { return LsChSent; }
            set { LsChSent = value; }
        }
        public string CHNTSENT
        {
            get { return LsChNtSent; }
            set { LsChNtSent = value; }
        }

        public string MENU_ID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }
        public string USER_ID
        {
            get { return LsUserId; }
            set { LsUserId = value; }
        }
        public string USER_CODE
        {
            get { return LsUserCode; }
            set { LsUserCode = value; }
        }

        public string CHARGE_CODE
        {
            get { return LsCharge_codes; }
            set { LsCharge_codes = value; }
        }

        /// <summary>
        /// terminal id of the user
        /// </summary>
        public string TERMINAL_ID
        {
            get { return LsTermID; }
            set { LsTermID = value; }
        }

        /// <summary>
        /// Loads the lookup lists for the filter screen with the property id as the only parameter,
        /// and renames the result tables so callers can index them by name.
        /// </summary>
        public bool FetchRecordsOnLoad(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool ReturnFlag = false;
            SqlParameter[] arrParam = new SqlParameter[1];

            arrParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arrParam[0].Value = LsPropertyID;

            try
            {
                // GetConnectionString is called with ConfigPath only while the static
                // CoreCommon.CONNECTION_STRING is empty, so later calls reuse the stored value;
                // the same check opens each method here that calls the database.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_RenewalNotificationOnLoad", arrParam);

                // The names are given by position and follow the order of the procedure's result
                // sets: profile types, membership types, statuses, then periodicities.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "profiletype";
                    ds.Tables[1].TableName = "Membershiptype";
                    ds.Tables[2].TableName = "Status";
                    ds.Tables[3].TableName = "Periodicity";
                }

                // The result is true whenever no exception was thrown, even when the DataSet came
                // back with no tables.
                ReturnFlag = true;

            }
            catch (Exception ex)
            {
                ReturnFlag = false;
                CatchMessage = ex.Message;
            }
            return ReturnFlag;
        }

        /// <summary>
        /// Fetches invoiced notification records that match the member, name, invoice date range,
        /// invoice number and notification number filters held in the fields. ReturnMessage is not
        /// written here.
        /// </summary>
        public bool FetchProcessList(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool ReturnFlag = false;
            SqlParameter[] arrParam = new SqlParameter[8];

            arrParam[0] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
            arrParam[0].Value = LsMemId;
            arrParam[1] = new SqlParameter("@name", SqlDbType.NVarChar, 50);
            arrParam[1].Value = LsMemName;

            arrParam[2] = new SqlParameter("@invoiceFrmDt", SqlDbType.DateTime);
            // A date left at the 1 Jan 1900 default goes as DBNull, so the procedure gets no
            // bound; for example, with only NOTIFTODT set, @invoiceFrmDt is NULL and @invoiceToDt
            // carries the date.
            if (LdtNotifctnfrm_dt == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[2].Value = DBNull.Value;
            }
            else
            {
                arrParam[2].Value = LdtNotifctnfrm_dt;
            }

            arrParam[3] = new SqlParameter("@invoiceToDt", SqlDbType.DateTime);
            if (LdtNotifctnto_dt == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[3].Value = DBNull.Value;
            }
            else
            {
                arrParam[3].Value = LdtNotifctnto_dt;
            }

            arrParam[4] = new SqlParameter("@invoiceno", SqlDbType.Int);
            arrParam[4].Value = Liinvoice_no;
            arrParam[5] = new SqlParameter("@notificno", SqlDbType.NVarChar, 100);
            arrParam[5].Value = LsNotifctno;
            arrParam[6] = new SqlParameter("@intimation_seq", SqlDbType.NVarChar, 100);
            arrParam[6].Value = Lsintseq_no;
            arrParam[7] = new SqlParameter("@propertyid", SqlDbType.NVarChar, 5);
            arrParam[7].Value = LsPropertyId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // This call passes no CommandType, unlike the calls in FetchRecordsOnLoad and
                // SaveInvoiceReversal.
                ds = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetch_Notification_Invoicing", arrParam);
                // The first result set is named as the totals table and the second as the
                // per-charge breakup. Callers look both up by these names.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "TotalAmnt";
                    ReturnFlag = true;

                    ds.Tables[1].TableName = "BreakupAmnt";
                    ReturnFlag = true;
                }
                // The flag ends true whenever the call returns without an exception, whatever the
                // table count.
                ReturnFlag = true;
            }
            catch (Exception ex)
            {
                ReturnFlag = false;
                CatchMessage = ex.Message;
            }
            return ReturnFlag;
        }
        /// <summary>
        /// Fetches members whose renewal notification is not yet processed, filtered by member,
        /// profile, membership type, status, organisation, joining and expiry date ranges, billing
        /// date, periodicity and property.
        /// </summary>
        public bool FetchUnProcessList(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool ReturnFlag = false;
            SqlParameter[] arrParam = new SqlParameter[13];

            arrParam[0] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
            arrParam[0].Value = LsMemId;
            arrParam[1] = new SqlParameter("@name", SqlDbType.NVarChar, 50);
            arrParam[1].Value = LsMemName;
            arrParam[2] = new SqlParameter("@profiletype", SqlDbType.NVarChar, 4);
            arrParam[2].Value = LsprofileType;
            arrParam[3] = new SqlParameter("@membershiptype", SqlDbType.NVarChar, 4);
            arrParam[3].Value = LsMemshipType;
            arrParam[4] = new SqlParameter("@statusid", SqlDbType.NVarChar, 4);
            arrParam[4].Value = LsStatusID;
            // Organisation is declared as fixed-length NChar(50), while the other text filters use
            // NVarChar.
            arrParam[5] = new SqlParameter("@org", SqlDbType.NChar, 50);
            arrParam[5].Value = LsOrg;

            arrParam[6] = new SqlParameter("@joiningFrmDt", SqlDbType.DateTime);
            // Each of the five date filters below uses the same rule: if the value still equals
            // the 1 Jan 1900 default it goes as DBNull, otherwise the date goes as set.
            if (Ldtdt_from == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[6].Value = DBNull.Value;
            }
            else
            {
                arrParam[6].Value = Ldtdt_from;
            }

            arrParam[7] = new SqlParameter("@joiningToDt", SqlDbType.DateTime);
            if (Ldtdt_to == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[7].Value = DBNull.Value;
            }
            else
            {
                arrParam[7].Value = Ldtdt_to;
            }

            arrParam[8] = new SqlParameter("@expiryFrmDt", SqlDbType.DateTime);
            if (LdtExpFrm_dt == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[8].Value = DBNull.Value;
            }
            else
            {
                arrParam[8].Value = LdtExpFrm_dt;
            }

            arrParam[9] = new SqlParameter("@expiryToDt", SqlDbType.DateTime);
            if (LdtExpTo_dt == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[9].Value = DBNull.Value;
            }
            else
            {
                arrParam[9].Value = LdtExpTo_dt;
            }

            // The billing date comes from NTFCTNDT, not from the notification date range used by
            // FetchProcessList.
            arrParam[10] = new SqlParameter("@blling_date", SqlDbType.DateTime);
            if (LdtNotifctn_dt == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[10].Value = DBNull.Value;
            }
            else
            {
                arrParam[10].Value = LdtNotifctn_dt;
            }
            // Periodicity is taken from TYPE.
            arrParam[11] = new SqlParameter("@periodicity", SqlDbType.NChar, 2);
            arrParam[11].Value = LsType;

            arrParam[12] = new SqlParameter("@propertyid", SqlDbType.NVarChar, 5);
            arrParam[12].Value = LsPropertyId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // The two renamed tables match the names used by FetchProcessList, so callers can
                // read both results the same way.
                ds = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetch_Unprocessed_RenewalNotification", arrParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "TotalAmnt";
                    ReturnFlag = true;

                    ds.Tables[1].TableName = "BreakupAmnt";
                    ReturnFlag = true;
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

        /// <summary>
        /// Builds the reversal XML from the selected rows and stores it in LsXMLReversal for
        /// SaveInvoiceReversal to send.
        /// </summary>
        private bool GenerateXML(InvoiceReversalList[] ArrObj, ref string CatchMessage, ref string ReturnMessage)
        {
            bool ReturnFlag = false;
            bool LbValid = true;
            StringBuilder XMLBuffer = new StringBuilder();
            StringBuilder strRetMsg = new StringBuilder();
            try
            {
                // With an empty array no root element is written, so LsXMLReversal becomes an
                // empty string and SaveInvoiceReversal then sends NULL. A null array throws on
                // Length, and the catch turns that into a false result.
                if (ArrObj.Length > 0)
                {
                    XMLBuffer.Append("<main><Renewal>");
                    for (int Liindex = 0; Liindex < ArrObj.Length; Liindex++)
                    {
                        // Rows whose MEMBER_ID is the empty string are skipped and add nothing to
                        // the XML.
                        if (ArrObj[Liindex].MEMBER_ID != "")
                        {
                            XMLBuffer.Append("<row>");
                            // SecurityElement.Escape replaces the XML special characters <, >, &,
                            // quote and apostrophe in the member id and notification number, so
                            // values holding them do not break the document.
                            XMLBuffer.Append("<mem_id>" + System.Security.SecurityElement.Escape(Convert.ToString(ArrObj[Liindex].MEMBER_ID)) + "</mem_id>");
                            XMLBuffer.Append("<seq_id>" + System.Security.SecurityElement.Escape(Convert.ToString(ArrObj[Liindex].NTFCTNO)) + "</seq_id>");
                            // row_id is the one-based position in the input array, not a count of
                            // written rows; with three items and an empty MEMBER_ID in the second,
                            // the rows get row_id 1 and 3.
                            XMLBuffer.Append("<row_id>" + Convert.ToString(Liindex + 1) + "</row_id>");
                            XMLBuffer.Append("</row>");
                        }
                    }
                    XMLBuffer.Append("</Renewal></main>");
                }
                LsXMLReversal = XMLBuffer.ToString();
                ReturnFlag = true;
                if (strRetMsg.ToString().Trim() != string.Empty)
                {
                    ReturnFlag = false;
                    ReturnMessage = strRetMsg.ToString().Trim();
                }
                if (LbValid == false)
                {
                    ReturnFlag = false;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                ReturnFlag = false;
            }
            return ReturnFlag;
        }

        /// <summary>
        /// Saves a reversal for the given rows. TERMINAL_ID and USER_CODE must already be set on
        /// the instance, because they are read from the fields here.
        /// </summary>
        public bool SaveInvoiceReversal(string ConfigPath, string LsPropertyID, InvoiceReversalList[] ArgsObj, ref string LsSeqno, ref string ReturnMessage, ref string CatchMessage)
        {
            bool ReturnFlag = false;
            // GenerateXML must run first, because the @xml_Renewal value is read from the field it
            // fills.
            if (GenerateXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] arrParam = new SqlParameter[7];

                arrParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                arrParam[0].Value = LsPropertyID;

                arrParam[1] = new SqlParameter("@xml_Renewal", SqlDbType.NText);
                // Blank XML, as left by an empty row array, is sent as DBNull instead of an empty
                // string.
                if (LsXMLReversal.Trim() != "")
                {
                    arrParam[1].Value = LsXMLReversal;
                }
                else
                {
                    arrParam[1].Value = DBNull.Value;
                }

                arrParam[2] = new SqlParameter("@term_id", SqlDbType.NVarChar, 25);
                arrParam[2].Value = LsTermID;
                arrParam[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                arrParam[3].Value = LsUserCode;

                // Output parameters: @fo_seq_id returns the new sequence number(s), @error_code a
                // message, @return_status the outcome code.
                arrParam[4] = new SqlParameter("@fo_seq_id", SqlDbType.NVarChar, 2000);
                arrParam[4].Direction = ParameterDirection.Output;

                arrParam[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                arrParam[5].Direction = ParameterDirection.Output;
                arrParam[6] = new SqlParameter("@return_status", SqlDbType.Int);
                arrParam[6].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_save_Subscription_invoice_reversal", arrParam);
                    // Only a status of exactly 1 counts as success and copies @fo_seq_id into
                    // LsSeqno. Any other number leaves LsSeqno unchanged. A NULL status makes
                    // Convert.ToInt32 throw InvalidCastException, which the catch reports through
                    // CatchMessage.
                    if (Convert.ToInt32(arrParam[6].Value) == 1)
                    {
                        LsSeqno = Convert.ToString(arrParam[4].Value);
                        ReturnFlag = true;
                    }
                    else
                    {
                        ReturnFlag = false;
                    }
                    // ReturnMessage receives @error_code after both success and failure, so
                    // callers can show the procedure's message either way.
                    ReturnMessage = Convert.ToString(arrParam[5].Value);

                }
                catch (Exception ex)
                {
                    ReturnFlag = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                // No database call is made when XML building fails; in that case CatchMessage, if
                // set, was written by GenerateXML.
                ReturnFlag = false;
            }
            return ReturnFlag;
        }

    }
}
