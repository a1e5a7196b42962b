/*
 * Collects member invoicing filters through properties and hands them to SQL Server stored
 * procedures through DAL.DataHelper. ProcessMemberInvoicing checks the invoice filters, runs the
 * invoicing procedure, and reads back output parameters for a status, a failing member and
 * property, and a message code. FetchNewInvoice runs a second procedure with the same filters but
 * does no checking, while SearchInvoice first checks a date range. Each public method loads the
 * shared CoreCommon.CONNECTION_STRING from ConfigPath when it is empty, and reports exceptions
 * through CatchMessage instead of throwing. InvoiceList is a separate holder for an invoice number
 * and property id.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace WebClub.CORE.Accounting
{
    public class Invoicing
    {
        private string LsProfileType = string.Empty;
        private string LsMemType = string.Empty;
        private string LsMemStatus = string.Empty;
        private string LsStartMemID = string.Empty;
        private string LsEndMemID = string.Empty;
        /// <summary>
        /// Defaults to today so a fresh instance passes ValidateInvoicing; only the exact value 1
        /// Jan 1900 at midnight is rejected there.
        /// </summary>
        private DateTime LdtInvDate = DateTime.Today;
        private string LsTermID = string.Empty;
        private string LsUserID = string.Empty;
        /// <summary>
        /// Written only by ProcessMemberInvoicing when the procedure reports a status other than 1.
        /// A later successful call does not clear it, so it can still hold an earlier failure's
        /// member.
        /// </summary>
        private string LsErrMemID = string.Empty;
        private string LsMemName = string.Empty;
        /// <summary>
        /// Both range bounds default to today, which ValidateSearch accepts as an equal from/till
        /// pair.
        /// </summary>
        private DateTime LdtDateFrom = DateTime.Today;
        private DateTime LdtDateTill = DateTime.Today;
        private string LsErrProperty = string.Empty;
        private string LsPropertyID = string.Empty;
        private string LsPeriodicity = string.Empty;
        private string LsMenuId = string.Empty;

        public Invoicing()
        {

        }

        public string PROFILE_TYPE
        {
            get { return LsProfileType; }
            set { LsProfileType = value; }
        }
        public string MEMBERSHIP_TYPE
        {
            get { return LsMemType; }
            set { LsMemType = value; }
        }
        public string MEMBERSHIP_STATUS
        {
            get { return LsMemStatus; }
            set { LsMemStatus = value; }
        }
        public string START_MEMBER_ID
        {
            get { return LsStartMemID; }
            set { LsStartMemID = value; }
        }
        public string END_MEMBER_ID
        {
            get { return LsEndMemID; }
            set { LsEndMemID = value; }
        }
        public string MEMBER_NAME
        {
            get { return LsMemName; }
            set { LsMemName = value; }
        }
        public DateTime INVOICE_DATE
        {
            get { return LdtInvDate; }
            set { LdtInvDate = value; }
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
        /// logon id of the user
        /// </summary>
        public string USER_ID
        {
            get { return LsUserID; }
            set { LsUserID = value; }
        }

        public string ERROR_MEMBER_ID
        {
            get { return LsErrMemID; }
            set { LsErrMemID = value; }
        }
        public string PERIODICITY
        {
            get { return LsPeriodicity; }
            set { LsPeriodicity = value; }
        }
        public DateTime DATE_FROM
        {
            get { return LdtDateFrom; }
            set { LdtDateFrom = value; }
        }
        public DateTime DATE_TILL
        {
            get { return LdtDateTill; }
            set { LdtDateTill = value; }
        }
        public string ERROR_PROPERTY
        {
            get { return LsErrProperty; }
            set { LsErrProperty = value; }
        }
        public string PROPERTYID
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }
        }
        public string MENUID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }
        /// <summary>
        /// To process invoicing
        /// </summary>
        public bool ProcessMemberInvoicing(string ConfigPath, string PropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool ReturnFlag = false;

            // The array order matters because the results are read back by index after the call:
            // 12 is the error member, 13 the property name, 14 the message code and 15 the status.
            SqlParameter[] arrParam = new SqlParameter[16];

            arrParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arrParam[0].Value = LsPropertyID;

            arrParam[1] = new SqlParameter("@profile_type", SqlDbType.NChar, 4);
            arrParam[1].Value = LsProfileType;
            
            arrParam[2] = new SqlParameter("@membership_type", SqlDbType.NChar, 4);
            arrParam[2].Value = LsMemType;
            
            arrParam[3] = new SqlParameter("@membership_status", SqlDbType.NChar, 4);
            arrParam[3].Value = LsMemStatus;
            
            arrParam[4] = new SqlParameter("@start_member_id", SqlDbType.NChar, 20);
            arrParam[4].Value = LsStartMemID;
            
            arrParam[5] = new SqlParameter("@end_member_id", SqlDbType.NChar, 20);
            arrParam[5].Value = LsEndMemID;
            
            arrParam[6] = new SqlParameter("@invoice_date", SqlDbType.DateTime);
            arrParam[6].Value = LdtInvDate;

            arrParam[7] = new SqlParameter("@periodicity", SqlDbType.NChar, 2);
            arrParam[7].Value = LsPeriodicity;

            arrParam[8] = new SqlParameter("@term_id", SqlDbType.NVarChar, 20);
            arrParam[8].Value = LsTermID;
            
            arrParam[9] = new SqlParameter("@user_code", SqlDbType.NChar, 4);
            arrParam[9].Value = LsUserID;

            // The working property comes from the method argument, while @property_id above comes
            // from the PROPERTYID field, so the two can differ.
            arrParam[10] = new SqlParameter("@working_property_id", SqlDbType.NChar, 5);
            arrParam[10].Value = PropertyID;

            arrParam[11] = new SqlParameter("@menu_id", SqlDbType.NChar, 10);
            arrParam[11].Value = LsMenuId;


            // The last four parameters are outputs and have no value set; the stored procedure
            // fills them in.
            arrParam[12] = new SqlParameter("@err_member_id", SqlDbType.NChar, 20);
            arrParam[12].Direction = ParameterDirection.Output;
 
            arrParam[13] = new SqlParameter("@err_prop_name", SqlDbType.NVarChar, 30);
            arrParam[13].Direction = ParameterDirection.Output;

            arrParam[14] = new SqlParameter("@error_code", SqlDbType.NVarChar, 10);
            arrParam[14].Direction = ParameterDirection.Output;
 
            arrParam[15] = new SqlParameter("@return_status", SqlDbType.Int);
            arrParam[15].Direction = ParameterDirection.Output;

            try
            {
                // When validation fails, the procedure is not called, the method returns false,
                // ReturnMessage holds the joined error codes, and CatchMessage is left as it was.
                if (ValidateInvoicing(ref ReturnMessage))
                {
                    // The connection string is loaded once and cached in shared state, so
                    // ConfigPath matters only on the first call that finds it empty.
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_accounting_meminvstart", arrParam);

                    // Only a status of exactly 1 counts as success. Any other value copies the
                    // failing member id and property name into the fields behind ERROR_MEMBER_ID
                    // and ERROR_PROPERTY.
                    if (Convert.ToInt32(arrParam[15].Value) == 1)
                    {
                        ReturnFlag = true;
                    }

                    else
                    {
                        ReturnFlag = false;
                        LsErrMemID = Convert.ToString(arrParam[12].Value);
                        LsErrProperty = Convert.ToString(arrParam[13].Value);
                    }
                    // The message code is copied on success and on failure alike, replacing
                    // whatever the caller passed in.
                    ReturnMessage = Convert.ToString(arrParam[14].Value);
                }
            }
            catch (Exception ex)
            {
                // An exception from the connection lookup or the procedure call ends up here.
                // ReturnMessage keeps its earlier value, and only CatchMessage describes the
                // error.
                ReturnFlag = false;
                CatchMessage = ex.Message;
            }
            return ReturnFlag;
        }
        /// <summary>
        /// Validate required input fields
        /// </summary>
        private bool ValidateInvoicing(ref string ReturnMessage)
        {
            bool ReturnFlag = true;
            // Codes are joined with CoreCommon.STRING_DIVIDER, which is added only once the
            // builder is non-empty. For example, an invoice date of 1 Jan 1900 plus an empty
            // periodicity yields "125", the divider, then "133".
            StringBuilder strRetMsg = new StringBuilder();

            if (LdtInvDate == Convert.ToDateTime("01Jan1900"))
            {
                ReturnFlag = false;
                strRetMsg.Append("125");
            }

            // A member range needs both ends or neither, judged after trimming. Start only gives
            // 126 and end only gives 130. Two empty ends pass, and two filled ends pass without
            // any check on their order.
            if (LsStartMemID.Trim() != string.Empty && LsEndMemID.Trim() == string.Empty)
            {
                ReturnFlag = false;
                if (strRetMsg.ToString().Trim() != string.Empty)
                {
                    strRetMsg.Append(CoreCommon.STRING_DIVIDER);
                }
                strRetMsg.Append("126"); 
            }

            if (LsStartMemID.Trim() == string.Empty && LsEndMemID.Trim() != string.Empty)
            {
                ReturnFlag = false;
                if (strRetMsg.ToString().Trim() != string.Empty)
                {
                    strRetMsg.Append(CoreCommon.STRING_DIVIDER);
                }
                strRetMsg.Append("130"); 
            }

            // The periodicity is not trimmed, so a value made only of spaces counts as set, unlike
            // the member ids above.
            if (LsPeriodicity == string.Empty)
            {
                ReturnFlag = false;
                if (strRetMsg.ToString().Trim() != string.Empty)
                {
                    strRetMsg.Append(CoreCommon.STRING_DIVIDER);
                }
                strRetMsg.Append("133");
            }

            // On success ReturnMessage is left untouched. On failure it receives every collected
            // code, not just the first.
            if (!ReturnFlag)
            {
                ReturnMessage = strRetMsg.ToString();
            }

            return ReturnFlag;
        }
        /// <summary>
        /// to get new Invoice.
        /// </summary>
        public bool FetchNewInvoice(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool ReturnFlag = false;

            // Nine inputs only: the same filters and working property as invoicing, with no
            // terminal, user or menu id and no output parameters.
            SqlParameter[] arrParam = new SqlParameter[9];

            arrParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arrParam[0].Value = LsPropertyID;

            arrParam[1] = new SqlParameter("@profile_type", SqlDbType.NChar, 4);
            arrParam[1].Value = LsProfileType;

            arrParam[2] = new SqlParameter("@membership_type", SqlDbType.NChar, 4);
            arrParam[2].Value = LsMemType;

            arrParam[3] = new SqlParameter("@membership_status", SqlDbType.NChar, 4);
            arrParam[3].Value = LsMemStatus;

            arrParam[4] = new SqlParameter("@start_member_id", SqlDbType.NChar, 20);
            arrParam[4].Value = LsStartMemID;

            arrParam[5] = new SqlParameter("@end_member_id", SqlDbType.NChar, 20);
            arrParam[5].Value = LsEndMemID;

            arrParam[6] = new SqlParameter("@invoice_date", SqlDbType.DateTime);
            arrParam[6].Value = LdtInvDate;

            arrParam[7] = new SqlParameter("@periodicity", SqlDbType.NChar, 2);
            arrParam[7].Value = LsPeriodicity;

            arrParam[8] = new SqlParameter("@working_property_id", SqlDbType.NChar, 5);
            arrParam[8].Value = PropertyID;

            // No validation runs here, so empty or sentinel filter values go straight to the
            // procedure.
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_accounting_fetchinvoicepostgeneration", arrParam);

                // The first table is renamed so callers can look it up as "Invoice". If the
                // procedure returns no tables, the dataset is passed back as is and the method
                // still returns true.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Invoice";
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
        /// To display Invoice list.
        /// </summary>
        public bool SearchInvoice(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool ReturnFlag = false;

            // The search sends the member name and bill date range in place of the invoice date,
            // periodicity and member range used by the other two calls.
            SqlParameter[] arrParam = new SqlParameter[8];

            arrParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arrParam[0].Value = PropertyID;
            arrParam[1] = new SqlParameter("@profile_type", SqlDbType.NChar, 4);
            arrParam[1].Value = LsProfileType;
            arrParam[2] = new SqlParameter("@membership_type", SqlDbType.NChar, 4);
            arrParam[2].Value = LsMemType;
            arrParam[3] = new SqlParameter("@membership_status", SqlDbType.NChar, 4);
            arrParam[3].Value = LsMemStatus;
            // Only the start member id is sent, as an exact member filter; END_MEMBER_ID is
            // ignored here.
            arrParam[4] = new SqlParameter("@member_id", SqlDbType.NChar, 20);
            arrParam[4].Value = LsStartMemID;
            arrParam[5] = new SqlParameter("@member_name", SqlDbType.NVarChar, 100);
            arrParam[5].Value = LsMemName;

            arrParam[6] = new SqlParameter("@bill_date_from", SqlDbType.DateTime);
            arrParam[6].Value = LdtDateFrom;

            arrParam[7] = new SqlParameter("@bill_date_to", SqlDbType.DateTime);
            arrParam[7].Value = LdtDateTill;

            try
            {
                // Validation codes are written into CatchMessage, the same out value that carries
                // exception text, so a caller gets codes or an exception message through one
                // string.
                if (ValidateSearch(ref CatchMessage))
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    ds = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_accounting_searchinvoice", arrParam);

                    if (ds.Tables.Count > 0)
                    {
                        ds.Tables[0].TableName = "Invoice";
                    }

                    ReturnFlag = true;
                }
                else
                {
                    // On a failed validation no query runs and ds is left as the caller passed it.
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
        /// Validate required input fields
        /// </summary>
        private bool ValidateSearch(ref string ReturnMessage)
        {
            bool ReturnFlag = true;
            // Codes 402 and 403 mark a sentinel from or till date, and 357 marks a reversed range.
            // They are joined with CoreCommon.STRING_DIVIDER in that order.
            StringBuilder strRetMsg = new StringBuilder();

            if (LdtDateFrom == Convert.ToDateTime("01Jan1900"))
            {
                ReturnFlag = false;
                strRetMsg.Append("402");
            }

            if (LdtDateTill == Convert.ToDateTime("01Jan1900"))
            {
                ReturnFlag = false;
                if (strRetMsg.ToString().Trim() != string.Empty)
                {
                    strRetMsg.Append(CoreCommon.STRING_DIVIDER);
                }
                strRetMsg.Append("403");
            }

            // The order check runs only when both dates are real, so a sentinel date yields only
            // its own code and never 357 as well.
            if (LdtDateFrom != Convert.ToDateTime("01Jan1900") && LdtDateTill != Convert.ToDateTime("01Jan1900"))
            {
                // Equal dates are allowed. Otherwise Compare greater than zero means from is after
                // till; for example, from the 10th and till the 5th gives 357.
                if (!LdtDateFrom.Equals(LdtDateTill))
                {
                    if (DateTime.Compare(LdtDateFrom, LdtDateTill) > 0)
                    {
                        ReturnFlag = false;
                        if (strRetMsg.ToString().Trim() != string.Empty)
                        {
                            strRetMsg.Append(CoreCommon.STRING_DIVIDER);
                        }
                        strRetMsg.Append("357");
                    }
                }
            }

            // ReturnMessage, which is CatchMessage in SearchInvoice, is set only on failure and
            // left as it was when the range is valid.
            if (!ReturnFlag)
            {
                ReturnMessage = strRetMsg.ToString();
            }
            return ReturnFlag;
        }
    }
    /// <summary>
    /// to get the selected Invoice
    /// </summary>
    public class InvoiceList
    {
        /// <summary>
        /// Both values start empty and are only stored and returned; nothing in Invoicing reads or
        /// writes this class.
        /// </summary>
        private string LsInvoiceNo = string.Empty;
        private string LsPropertyID = string.Empty;

        public InvoiceList()
        {
        }

        /// <summary>
        /// Invoice No
        /// </summary>
        public string INVOICE_NO
        {
            get { return LsInvoiceNo; }
            set { LsInvoiceNo = value; }
        }
        /// <summary>
        /// Property ID
        /// </summary>
        public string PROPERTY_ID
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }
        }
    }
}
