/*
 * Wraps the club application's shared database calls: lookup lists, record and activity logs,
 * day-end process logging, record locks, capability and control-parameter checks, tax calculation,
 * password decryption, terminals and masking configurations. It also builds error text from a
 * resource file, works out a licence base value and writes a login-tracking XML file. Callers set
 * instance properties first, because most methods read their stored-procedure parameters from the
 * backing fields, and then read results from ref arguments, return values or properties such as
 * CAPABILITY, TAX_AMOUNT and DECRYPTEDPASSWORD. Each database method fills CoreCommon's shared
 * CONNECTION_STRING from ConfigPath while it is still empty, then runs through DataHelper. Many
 * methods catch exceptions and report failure through a bool and a CatchMessage rather than
 * throwing.
 */
using BELVANO.WISHC;
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using WebClub.CORE.Login;
using WebClub.DAL;

namespace WebClub.CORE
{
    /// <summary>
    /// Holds its request state in instance fields, so values set for one call stay in place for
    /// later calls on the same instance until they are overwritten. Parameters must therefore be
    /// set again, or reset, before a call when an earlier call left other values behind.
    /// </summary>
    public class CommonFunctions
    {
        /// <summary>
        /// Created on demand in SetErrorResources and set back to null in that method's finally
        /// block, so every call to SetErrorResources builds a new ResourceFile.
        /// </summary>
        private ResourceFile FobjResourceFile;

        /// <summary>
        /// The values are not declared in numeric order. By value the sequence is VALIDATE_DATA at
        /// -1, then SUBSCRIPTION_POSTING 1, REVENUE_ADJUSTMENT 2, E_INVOICEING 3, TRANSFER_TO_AR 4,
        /// POSTING_TO_GL 5, MEMBERSHIP_STATUS_CHANGE 6, CHANGE_BUISINESS_DATE 7 and
        /// CENTRAL_GST_POSTING 8. Code that stores or compares these must rely on the explicit
        /// numbers and not on their position in the list.
        /// </summary>
        public enum DAYEND_PROCESSLIST
        {
            VALIDATE_DATA = -1,
            REVENUE_ADJUSTMENT = 2,
            SUBSCRIPTION_POSTING = 1,
            TRANSFER_TO_AR = 4,
            POSTING_TO_GL = 5,
            MEMBERSHIP_STATUS_CHANGE = 6,
            CHANGE_BUISINESS_DATE = 7,
            CENTRAL_GST_POSTING = 8,
            E_INVOICEING = 3
        }

        public enum HELP
        {
            SALESMAN = 1,
            COUNTRY = 2,
            DEPARTMENTS = 3,
            REVENUE = 4,
            PERIOD = 5,
            NATIONALITY = 6,
            PROFILES = 7,
            DEPCHARGE = 8,
            MEMBERSHIP_TYPE = 9,
            DISCOUNT_TEMPLATE = 10,
            MEMBERSHIP_FACILITY = 11,
            NOMINEE = 12,
            CRE_ACCOUNT = 13,
            PROPOSEDBY = 14,
            SECONDEDBY = 15,
            RATE = 16,
            DISTRIBUTION = 17,
            REVPCHARGE = 18,
            MEMBERS = 19,
            CHARGECODEMAPP = 20,
            APPLICATION_REFERENCE = 21,
            PROFILE_TYPE = 22,
            CHAREG_CODE = 23,
            CORP_ID = 24,
            ACC_ID = 25,
            ACCOUNTCODE = 26,
            DEPTCODE = 27,
            CHARGECODE = 28,
            SERVICECHARGE = 29,
            TAXCODE = 30,
            CONTACTNO = 31,
            REVENUETYPE = 32,
            DEPTCODESTTLE = 33,
            FACILITYCHARGECODE = 34,
            FACILITYID = 35,
            RATEPERIOD = 36,
            DURATIONUNIT = 37,
            MEMBERSTATUS = 38,
            PROPERTY = 39,
            POSITION = 40,
            USER = 41,
            USERCODE = 42,
            USERFIELD = 43,
            FLATNO = 44,
            FIELDVALUE = 45,
            ARDETAILS = 46,
            GLDETAILS = 47,
            BILLDATES = 48,
            NOTIFICATIONS_SEQ = 49,
            PACKAGE_DISC = 50,
            CORPORATE = 51,
            ALLMEMBERS = 52,
            ENTITLEMENTTYPE = 53,
            SEASONS = 54,
            FACILITY = 55,
            OPERATIONALSEASONS = 56,
            PERIODICITY = 57,
            SALESEASONS = 58,
            FTREVENUETYPE = 59,
            FTDEPACCTTREE = 60,
            FREEACCESSDEPT = 61,
            PACKAGE = 62,
            REPORTFACILITY = 63,
            RDPERIODS = 64,
            INTEREST_FEE_TYPE = 65,
            REACTIVATION_FEE_TYPE = 66,
            TEMPLATES = 67,
            PRODUCT = 68,
            MODULE = 69,
            FORM = 70,
            RELIGION = 71,
            HB_STATUS = 72,
            CARREGNO = 73,
            MEMBERS_INFO = 74,
            DEPENDENT = 75,
            STATUSLIST = 76,
            MEMBERS_AR_INFO = 77,
            CATEGORY = 78,
            MEMBER_APPLICATION_INFO = 79,
            USER_INFO = 80,
            APPLICATIONS = 81,
            /// <summary>
            /// The numbering jumps here from APPLICATIONS at 81 to 84, so 82 and 83 have no member
            /// in this enum.
            /// </summary>
            GST_STATE_CODE = 84,
            HSN_CODE = 85,
            GST_TYPE = 86,
            PROXYNO = 87,
            BILLINGCYCLE = 88,
            TRANSFER_NOMINEE = 89,
            FACILITY_SPACE_LIST = 90,
            FACILITY_TIME_PERIOD = 91,
            GL_ACCOUNT_CODE = 92,
            CHARGE_CODE_ENTRY = 93,
            DEPARTMENTCODE = 94,
            PROP = 95,
            TEMP = 96,
            PRODUCTID = 97,
            GETROLE = 98,
            /// <summary>
            /// The numbering jumps here from GETROLE at 98 to 101, so 99 and 100 have no member.
            /// </summary>
            PROPERTY_IDENTITY_DETAILS = 101,
            SECURITYCHARGE = 102,
            SECURITY_DEPOSIT_CHARGE=103,

        }

        /// <summary>
        /// LiHelpID, LsSelProperty and LiProfileId are the FetchHelpList inputs, exposed as
        /// HELP_ID, SEL_PROPERTY and PROFILE_ID. The two ints default to 0 and the string to empty
        /// when they are not set.
        /// </summary>
        private int LiHelpID;
        private string LsSelProperty = string.Empty;

        private int LiProfileId;

        private string LsUserCode = string.Empty;
        private string LsCapability = string.Empty;
        private string LsFunction = "00";
        private string LsDecryptedPassword = string.Empty;
        private string LsMenuID = string.Empty;
        private string LsRecordRef = string.Empty;
        private string LsUser_id = string.Empty;

        /// <summary>
        /// LsErrorDetails, Lsmodulename, Lsprocess_id, Lsprocess_status and Lsremarks are the
        /// day-end log inputs read by both WebserviceStatusLog overloads. LsPropertyID and
        /// LsUser_id are shared with the record-log and billing-date methods.
        /// </summary>
        private string LsBusinessDate = string.Empty;
        private string LsErrorDetails = string.Empty;
        private string Lsmodulename = string.Empty;
        private string Lsprocess_id = string.Empty;
        private string Lsprocess_status = string.Empty;
        private string LsPropertyID = string.Empty;
        private string Lsremarks = string.Empty;
        private string LsTermID = string.Empty;

        private string LsTitle = string.Empty;

        private string LsRecordID = string.Empty;
        private string LsMemberID = string.Empty;

        private string LsParam1 = string.Empty;
        private string LsParam2 = string.Empty;
        private string LsParam3 = string.Empty;
        private string LsParam4 = string.Empty;

        private double LdblBaseAmount;
        private double LdblTaxAmount;
        private string LsChargeCode = string.Empty;

        public CommonFunctions()
        {
        }

        /// <summary>
        /// ERROR_DETAILS, MODULE_NAME, PROCESS_ID, PROCESS_STATUS and REMARKS are set before
        /// WebserviceStatusLog, which sends them to clb_save_dayend_log.
        /// </summary>
        public string ERROR_DETAILS
        {
            get { return LsErrorDetails; }
            set { LsErrorDetails = value; }
        }

        public string MODULE_NAME
        {
            get { return Lsmodulename; }
            set { Lsmodulename = value; }
        }

        public string PROCESS_ID
        {
            get { return Lsprocess_id; }
            set { Lsprocess_id = value; }
        }

        public string PROCESS_STATUS
        {
            get { return Lsprocess_status; }
            set { Lsprocess_status = value; }
        }

        public string REMARKS
        {
            get { return Lsremarks; }
            set { Lsremarks = value; }
        }

        /// <summary>
        /// PROPERTY_ID is read by FetchBillingDates, the record-log methods and
        /// WebserviceStatusLog, while several other methods take the property as an argument
        /// instead. Both must be set correctly for the method being called.
        /// </summary>
        public string PROPERTY_ID
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }
        }

        public string TERM_ID
        {
            get { return LsTermID; }
            set { LsTermID = value; }
        }

        public string USER_ID
        {
            get { return LsUser_id; }
            set { LsUser_id = value; }
        }

        public string TITLE
        {
            get { return LsTitle; }
            set { LsTitle = value; }
        }

        /// <summary>
        /// RECORD_ID, MEMBERID and PARAM1 to PARAM4 are only read by FetchHelpList.
        /// </summary>
        public string RECORD_ID
        {
            get { return LsRecordID; }
            set { LsRecordID = value; }
        }

        public string MEMBERID
        {
            get { return LsMemberID; }
            set { LsMemberID = value; }
        }

        public string PARAM1
        {
            get { return LsParam1; }
            set { LsParam1 = value; }
        }

        public string PARAM2
        {
            get { return LsParam2; }
            set { LsParam2 = value; }
        }

        public string PARAM3
        {
            get { return LsParam3; }
            set { LsParam3 = value; }
        }

        public string PARAM4
        {
            get { return LsParam4; }
            set { LsParam4 = value; }
        }

        /// <summary>
        /// Set from a HELP enum value cast to int, which selects the list clb_common_helps returns.
        /// </summary>
        public int HELP_ID
        {
            set { LiHelpID = value; }
            get { return LiHelpID; }
        }

        public string SEL_PROPERTY
        {
            set { LsSelProperty = value; }
            get { return LsSelProperty; }
        }

        public int PROFILE_ID
        {
            set { LiProfileId = value; }
            get { return LiProfileId; }
        }



        public string RECORD_NO
        {
            set { LsRecordRef = value; }
            get { return LsRecordRef; }
        }

        public string MENU_ID
        {
            set { LsMenuID = value; }
            get { return LsMenuID; }
        }

        /// <summary>
        /// Read it after GetCapability returns true to get the single-character capability the
        /// procedure produced.
        /// </summary>
        public string CAPABILITY
        {
            set { LsCapability = value; }
            get { return LsCapability; }
        }

        public string USER_CODE
        {
            set { LsUserCode = value; }
            get { return LsUserCode; }
        }

        public string FUNCTION
        {
            get { return LsFunction; }
            set { LsFunction = value; }
        }

        public string CHARGE_CODE
        {
            get { return LsChargeCode; }
            set { LsChargeCode = value; }
        }

        public double BASE_AMOUNT
        {
            set { LdblBaseAmount = value; }
            get { return LdblBaseAmount; }
        }

        /// <summary>
        /// Holds the tax result after a successful GetTotalTaxAmount. If the call fails, it keeps
        /// whatever value it had before.
        /// </summary>
        public double TAX_AMOUNT
        {
            set { LdblTaxAmount = value; }
            get { return LdblTaxAmount; }
        }

        /// <summary>
        /// Filled by GetDecryptedPassword with the trimmed procedure output. It is not changed when
        /// that call fails.
        /// </summary>
        public string DECRYPTEDPASSWORD
        {
            set { LsDecryptedPassword = value; }
            get { return LsDecryptedPassword; }
        }

        /// <summary>
        /// Runs clb_common_helps with ten parameters. The property comes from the argument and the
        /// other nine come from instance fields, so the help-related properties must be set first.
        /// On success the first result table is renamed "HelpList" and true is returned. A returned
        /// DataSet with no tables makes the Tables[0] access throw, which the catch turns into
        /// false with that message.
        /// </summary>
        public bool FetchHelpList(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool HelpExit = false;
            SqlParameter[] MyParameter = new SqlParameter[10];

            // @property_id holds up to 5 characters, and @sel_propertyid is a separate value taken
            // from SEL_PROPERTY.
            MyParameter[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            MyParameter[0].Value = PropertyID;

            MyParameter[1] = new SqlParameter("@help_id", SqlDbType.Int);
            MyParameter[1].Value = LiHelpID;

            MyParameter[2] = new SqlParameter("@sel_propertyid", SqlDbType.NVarChar, 5);
            MyParameter[2].Value = LsSelProperty;

            MyParameter[3] = new SqlParameter("@profile_id", SqlDbType.Int);
            MyParameter[3].Value = LiProfileId;

            MyParameter[4] = new SqlParameter("@record_id", SqlDbType.NVarChar, 10);
            MyParameter[4].Value = LsRecordID;

            MyParameter[5] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            MyParameter[5].Value = LsMemberID;

            MyParameter[6] = new SqlParameter("@param1", SqlDbType.NVarChar, 255);
            MyParameter[6].Value = LsParam1;

            MyParameter[7] = new SqlParameter("@param2", SqlDbType.NVarChar, 255);
            MyParameter[7].Value = LsParam2;

            MyParameter[8] = new SqlParameter("@param3", SqlDbType.NVarChar, 255);
            MyParameter[8].Value = LsParam3;

            MyParameter[9] = new SqlParameter("@param4", SqlDbType.NVarChar, 255);
            MyParameter[9].Value = LsParam4;

            try
            {
                // Loads the shared connection string from ConfigPath only while it is empty, so
                // later calls on any instance go straight to CoreCommon.CONNECTION_STRING.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING,
                                                    "clb_common_helps", MyParameter);

                // Callers find the list under the name "HelpList", whatever name the procedure's
                // result had.
                ds.Tables[0].TableName = "HelpList";
                HelpExit = true;
            }
            catch (Exception ex)
            {
                // CatchMessage is only written on failure, so on success it keeps whatever the
                // caller passed in.
                HelpExit = false;
                CatchMessage = ex.Message;
            }
            return HelpExit;
        }

        /// <summary>
        /// Runs clb_common_help_functionality with no parameters and renames its first table
        /// "HelpList", the same name FetchHelpList uses. As there, an empty result set count throws
        /// and the method returns false.
        /// </summary>
        public bool FetchFunctionList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool HelpExit = false;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                    "clb_common_help_functionality");

                ds.Tables[0].TableName = "HelpList";
                HelpExit = true;
            }
            catch (Exception ex)
            {
                HelpExit = false;
                CatchMessage = ex.Message;
            }
            return HelpExit;
        }

        /// <summary>
        /// Unlike FetchHelpList, the property comes from the PROPERTY_ID field and not from an
        /// argument, and the first table is renamed "BillingDates".
        /// </summary>
        public bool FetchBillingDates(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool HelpExit = false;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                SqlParameter[] MyParameter = new SqlParameter[1];

                MyParameter[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                MyParameter[0].Value = LsPropertyID;

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                    "clb_common_help_billlingdates", MyParameter);

                ds.Tables[0].TableName = "BillingDates";
                HelpExit = true;
            }
            catch (Exception ex)
            {
                HelpExit = false;
                CatchMessage = ex.Message;
            }
            return HelpExit;
        }

        /// <summary>
        /// Returns the earliest period_start_date in parmdb's gl_periods for the property, read as
        /// a plain-text parameterised query. DateTime.MinValue means either that an error occurred
        /// or that no date could be read, because both cases end in the catch.
        /// </summary>
        public DateTime Fetch_property_live_date(string ConfigPath, string PropertyId)
        {
            DateTime lib_date = DateTime.MinValue;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                // MIN over no matching rows still yields one row holding NULL. Convert.ToDateTime
                // then throws on DBNull, so a property with no periods returns DateTime.MinValue.
                string query = "select min(period_start_date) period_start_date from parmdb..gl_periods (nolock) where property_id = @property_id";

                SqlParameter[] MyParameter = new SqlParameter[1];
                MyParameter[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                MyParameter[0].Value = PropertyId;

                // Reads row 0, column 0 of the first table. This is the single MIN value the query
                // returns.
                lib_date = Convert.ToDateTime(DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.Text,
                                                    query, MyParameter).Tables[0].Rows[0][0]);
            }
            catch (Exception ex)
            {
                lib_date = DateTime.MinValue;
            }
            return lib_date;
        }

        /// <summary>
        /// Runs clb_fetchrecordlog with MENU_ID, RECORD_NO, PROPERTY_ID and USER_ID taken from
        /// fields. Unlike FetchHelpList, it checks the table count before renaming.
        /// </summary>
        public bool FetchRecordLog(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool HelpExit = false;
            SqlParameter[] MyParameter = new SqlParameter[4];

            MyParameter[0] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            MyParameter[0].Value = LsMenuID;

            MyParameter[1] = new SqlParameter("@record_ref", SqlDbType.NVarChar, 100);
            MyParameter[1].Value = LsRecordRef;

            MyParameter[2] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            MyParameter[2].Value = LsPropertyID;

            MyParameter[3] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10);
            MyParameter[3].Value = LsUser_id;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                    "clb_fetchrecordlog", MyParameter);

                // With no tables returned, the method gives false without setting CatchMessage, so
                // callers cannot tell "no result set" from other false cases by the message alone.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "RecordLog";
                    HelpExit = true;
                }
            }
            catch (Exception ex)
            {
                HelpExit = false;
                CatchMessage = ex.Message;
            }

            return HelpExit;
        }

        /// <summary>
        /// Reads the user activity logs for the fixed form "ChargeCode" across the full SqlDateTime
        /// range. It then keeps only the rows whose trans_doc_id equals RECORD_NO, and returns them
        /// in dt as a new table.
        /// </summary>
        public bool FetchTaxLinkRecordLog(string ConfigPath, ref DataTable dt, ref string CatchMessage)
        {
            bool HelpExit = false;
            SqlParameter[] MyParameter = new SqlParameter[5];

            MyParameter[0] = new SqlParameter("@form_id", SqlDbType.Char, 15);
            // The form id is fixed to "ChargeCode" here rather than taken from MENU_ID.
            MyParameter[0].Value = "ChargeCode";

            MyParameter[1] = new SqlParameter("@from_date", SqlDbType.NVarChar, 15);
            // The date bounds are SqlDateTime's smallest and largest values, passed as dd/MM/yyyy
            // strings in NVarChar parameters, so no date filter narrows the result.
            MyParameter[1].Value = System.Data.SqlTypes.SqlDateTime.MinValue.Value.ToString("dd/MM/yyyy"); 

            MyParameter[2] = new SqlParameter("@to_date", SqlDbType.NVarChar, 15);
            MyParameter[2].Value = System.Data.SqlTypes.SqlDateTime.MaxValue.Value.ToString("dd/MM/yyyy"); 

            MyParameter[3] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            MyParameter[3].Value = LsPropertyID;

            MyParameter[4] = new SqlParameter("@user_id_s", SqlDbType.Char, 4);
            MyParameter[4].Value = LsUser_id;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataSet ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                    "clb_get_user_activity_logs", MyParameter);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "RecordLog";

                    // The record reference is placed inside a DataTable.Select expression.
                    // Doubling single quotes keeps the literal intact: a reference AB'12 becomes
                    // trans_doc_id='AB''12'. A null RECORD_NO becomes an empty string, which
                    // matches only empty ids.
                    DataRow[] rows = ds.Tables[0].Select("trans_doc_id='" + (LsRecordRef ?? string.Empty).Replace("'", "''") + "'");
                    // CopyToDataTable throws when given no rows, so the empty case is handled
                    // separately below.
                    if (rows.Length != 0)
                    {
                        dt = rows.CopyToDataTable();
                    }
                    else
                    {
                        // Clone copies the columns without rows, so callers always get a table
                        // with the expected schema, even when nothing matched.
                        dt = ds.Tables[0].Clone();
                    }
                    HelpExit = true;
                }
            }
            catch (Exception ex)
            {
                HelpExit = false;
                CatchMessage = ex.Message;
            }

            return HelpExit;
        }

        /// <summary>
        /// Takes the same four field-based parameters as FetchRecordLog but calls
        /// clb_fetch_user_defined_log. On success it renames the first table "RecordLog" in the
        /// same way.
        /// </summary>
        public bool FetchAcivityRecordLog(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool HelpExit = false;
            SqlParameter[] MyParameter = new SqlParameter[4];

            MyParameter[0] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            MyParameter[0].Value = LsMenuID;

            MyParameter[1] = new SqlParameter("@record_ref", SqlDbType.NVarChar, 100);
            MyParameter[1].Value = LsRecordRef;

            MyParameter[2] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            MyParameter[2].Value = LsPropertyID;

            MyParameter[3] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10);
            MyParameter[3].Value = LsUser_id;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                    "clb_fetch_user_defined_log", MyParameter);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "RecordLog";
                    HelpExit = true;
                }
            }
            catch (Exception ex)
            {
                HelpExit = false;
                CatchMessage = ex.Message;
            }

            return HelpExit;
        }

        /// <summary>
        /// Writes one activity-log row through clb_save_user_activity_logs, using only its
        /// arguments and none of the instance fields. It returns nothing and catches every
        /// exception, so a failed write does not reach the caller.
        /// </summary>
        public void SaveUserActivityLog(string ConfigPath, string LsPropertyId, string LsUserId, string LsActionTaken,string LsActionRemarks, string LsModuleId, string LsFormId, string LsVoFunction,string LsTransDocId, string LsTransNumber, string LsTransDate, int LiTransId)
        {
            SqlParameter[] MyParameter = new SqlParameter[13];

            MyParameter[0] = new SqlParameter("@property_id", SqlDbType.Char, 5);
            MyParameter[0].Value = LsPropertyId;

            MyParameter[1] = new SqlParameter("@user_id", SqlDbType.Char, 4);
            MyParameter[1].Value = LsUserId;

            MyParameter[2] = new SqlParameter("@date_business", SqlDbType.DateTime);
            // Value is null here rather than DBNull.Value. ADO.NET treats a null Value as no value
            // supplied for that parameter.
            MyParameter[2].Value = null;

            MyParameter[3] = new SqlParameter("@action_taken", SqlDbType.VarChar, 500);
            MyParameter[3].Value = LsActionTaken;

            MyParameter[4] = new SqlParameter("@action_remarks", SqlDbType.VarChar, 1000);
            MyParameter[4].Value = LsActionRemarks;

            MyParameter[5] = new SqlParameter("@module_id", SqlDbType.Char, 5);
            MyParameter[5].Value = LsModuleId;

            MyParameter[6] = new SqlParameter("@form_id", SqlDbType.Char, 15);
            MyParameter[6].Value = LsFormId;

            MyParameter[7] = new SqlParameter("@vo_function", SqlDbType.Char, 15);
            MyParameter[7].Value = LsVoFunction;

            MyParameter[8] = new SqlParameter("@trans_doc_id", SqlDbType.VarChar, 50);
            MyParameter[8].Value = LsTransDocId;

            MyParameter[9] = new SqlParameter("@trans_number", SqlDbType.Char, 20);
            MyParameter[9].Value = LsTransNumber;

            MyParameter[10] = new SqlParameter("@trans_date", SqlDbType.Char, 20);
            MyParameter[10].Value = LsTransDate;

            MyParameter[11] = new SqlParameter("@trans_id", SqlDbType.Int);
            // LiTransId is sent as an int, while the transaction number and date go as fixed-width
            // Char(20) strings.
            MyParameter[11].Value = LiTransId;

            // @status is declared as an output but is not read after the call.
            MyParameter[12] = new SqlParameter("@status", SqlDbType.VarChar, 500);
            MyParameter[12].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                    "clb_save_user_activity_logs", MyParameter);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        public bool WebserviceStatusLog(string ConfigPath, ref string ReturnMessage, ref string CatchMessage, string business_date, string retransfer_flag, int batch_no)
        {
            bool ReturnExit = false;
            string LsSource = string.Empty;
            try
            {
                // Only the execution sits in the inner try. The outer try covers parameter
                // construction, and both set the same false result and CatchMessage.
                SqlParameter[] MyParameter = new SqlParameter[12];

                MyParameter[0] = new SqlParameter("@process_id", SqlDbType.NVarChar, 20);
                MyParameter[0].Value = Lsprocess_id;

                MyParameter[1] = new SqlParameter("@process_status", SqlDbType.NVarChar, 30);
                MyParameter[1].Value = Lsprocess_status;

                MyParameter[2] = new SqlParameter("@remarks", SqlDbType.NVarChar, 500);
                MyParameter[2].Value = Lsremarks;

                MyParameter[3] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                MyParameter[3].Value = LsPropertyID;

                MyParameter[4] = new SqlParameter("@error_details", SqlDbType.NVarChar, 2000);
                MyParameter[4].Value = LsErrorDetails;

                MyParameter[5] = new SqlParameter("@user_id", SqlDbType.NVarChar, 5);
                MyParameter[5].Value = LsUser_id;

                MyParameter[6] = new SqlParameter("@module_name", SqlDbType.NVarChar, 50);
                MyParameter[6].Value = Lsmodulename;

                MyParameter[7] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                MyParameter[7].Direction = ParameterDirection.Output;

                MyParameter[8] = new SqlParameter("@return_status", SqlDbType.Int);
                MyParameter[8].Direction = ParameterDirection.Output;

                MyParameter[9] = new SqlParameter("@business_date", SqlDbType.DateTime); 
                // The date arrives as a string for a DateTime parameter, so its text must be
                // convertible when the command runs, or the call fails into the inner catch.
                MyParameter[9].Value = business_date;  

                MyParameter[10] = new SqlParameter("@retransfer_flag", SqlDbType.Char, 1);
                MyParameter[10].Value = retransfer_flag; 

                MyParameter[11] = new SqlParameter("@batch_no", SqlDbType.Int);
                MyParameter[11].Value = batch_no; 


                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }

                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                        "clb_save_dayend_log", MyParameter);

                    // If the procedure leaves @return_status as NULL, Convert.ToInt32 throws on
                    // DBNull and the inner catch returns false with that message. In that case
                    // ReturnMessage is not set.
                    if (Convert.ToInt32(MyParameter[8].Value) == 1)
                    {
                        ReturnExit = true;
                    }
                    else
                    {
                        ReturnExit = false;
                    }
                    // ReturnMessage is filled whether the status was 1 or not, so a false result
                    // can still carry the procedure's error code text.
                    ReturnMessage = Convert.ToString(MyParameter[7].Value);
                }
                catch (Exception ex)
                {
                    ReturnExit = false;
                    CatchMessage = ex.Message;
                }

            }
            catch (Exception ex)
            {
                ReturnExit = false;
                CatchMessage = ex.Message;
            }
            return ReturnExit;
        }


        public bool WebserviceStatusLog(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool ReturnExit = false;
            string LsSource = string.Empty;
            try
            {
                SqlParameter[] MyParameter = new SqlParameter[9];

                MyParameter[0] = new SqlParameter("@process_id", SqlDbType.NVarChar, 20);
                MyParameter[0].Value = Lsprocess_id;

                MyParameter[1] = new SqlParameter("@process_status", SqlDbType.NVarChar, 30);
                MyParameter[1].Value = Lsprocess_status;

                MyParameter[2] = new SqlParameter("@remarks", SqlDbType.NVarChar, 500);
                MyParameter[2].Value = Lsremarks;

                MyParameter[3] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                MyParameter[3].Value = LsPropertyID;

                MyParameter[4] = new SqlParameter("@error_details", SqlDbType.NVarChar, 2000);
                MyParameter[4].Value = LsErrorDetails;

                MyParameter[5] = new SqlParameter("@user_id", SqlDbType.NVarChar, 5);
                MyParameter[5].Value = LsUser_id;

                MyParameter[6] = new SqlParameter("@module_name", SqlDbType.NVarChar, 50);
                MyParameter[6].Value = Lsmodulename;

                MyParameter[7] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                MyParameter[7].Direction = ParameterDirection.Output;

                MyParameter[8] = new SqlParameter("@return_status", SqlDbType.Int);
                MyParameter[8].Direction = ParameterDirection.Output;

       
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }

                    // The affected-row count stored in piLogNo does not affect the result. Only
                    // the @return_status output decides it.
                    int piLogNo = DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                        "clb_save_dayend_log", MyParameter);

                    if (Convert.ToInt32(MyParameter[8].Value) == 1)
                    {
                        ReturnExit = true;
                    }
                    else
                    {
                        ReturnExit = false;
                    }
                    ReturnMessage = Convert.ToString(MyParameter[7].Value);
                }
                catch (Exception ex)
                {
                    ReturnExit = false;
                    CatchMessage = ex.Message;
                }

            }
            catch (Exception ex)
            {
                ReturnExit = false;
                CatchMessage = ex.Message;
            }
            return ReturnExit;
        }

        /// <summary>
        /// Calls clb_lock_unlock_records for the property, terminal, database, table and field ids.
        /// Unlike LockRecord, it sends no field value. It returns true once the call completes
        /// without throwing, and false on any exception, without giving a message.
        /// </summary>
        public bool UnlockRecord(string ConfigPath, string PropertyID, string LsTermId, string LsTableId, int LiFieldId, int LiDb)
        {
            bool ReturnExit = false;

            SqlParameter[] MyParameters = new SqlParameter[5];

            MyParameters[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            MyParameters[0].Value = PropertyID;

            MyParameters[1] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            MyParameters[1].Value = LsTermId;

            MyParameters[2] = new SqlParameter("@db_id", SqlDbType.Int);
            MyParameters[2].Value = LiDb;

            MyParameters[3] = new SqlParameter("@table_id", SqlDbType.NVarChar, 4);
            MyParameters[3].Value = LsTableId;

            MyParameters[4] = new SqlParameter("@field_id", SqlDbType.Int);
            MyParameters[4].Value = LiFieldId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                    "clb_lock_unlock_records", MyParameters);
                ReturnExit = true;
            }
            catch
            {
            }
            return ReturnExit;
        }

        /// <summary>
        /// Calls clb_lock_records with the lock details, and returns true if the call does not
        /// throw. The method reads no output, so true means only that the procedure ran, not what
        /// it decided about the lock.
        /// </summary>
        public bool LockRecord(string ConfigPath, string PropertyID, string LsTermId, string LsTableId, int LiFieldId, int LiDb, string LsFieldValue, string LsLockType, string LsRecordChain, string LsMultiple, string LsProgId)
        {
            bool ReturnExit = false;
            SqlParameter[] MyParameters = new SqlParameter[10];

            MyParameters[0] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            MyParameters[0].Value = LsTermId;

            MyParameters[1] = new SqlParameter("@prog_id", SqlDbType.NChar, 14);
            MyParameters[1].Value = LsProgId;

            MyParameters[2] = new SqlParameter("@db_id", SqlDbType.Int);
            MyParameters[2].Value = LiDb;

            MyParameters[3] = new SqlParameter("@table_id", SqlDbType.NVarChar, 4);
            MyParameters[3].Value = LsTableId;

            MyParameters[4] = new SqlParameter("@field_id", SqlDbType.Int);
            MyParameters[4].Value = LiFieldId;

            MyParameters[5] = new SqlParameter("@field_value", SqlDbType.NChar, 30);
            MyParameters[5].Value = LsFieldValue;

            MyParameters[6] = new SqlParameter("@lock_type", SqlDbType.NVarChar, 2);
            MyParameters[6].Value = LsLockType;

            MyParameters[7] = new SqlParameter("@record_for_chain", SqlDbType.Char, 1);
            MyParameters[7].Value = LsRecordChain;

            MyParameters[8] = new SqlParameter("@multiple", SqlDbType.NVarChar, 1);
            MyParameters[8].Value = LsMultiple;

            // @property_id sits last in the array, but stored-procedure parameters are bound by
            // name, so their order in the array does not matter.
            MyParameters[9] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            MyParameters[9].Value = PropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                    "clb_lock_records", MyParameters);
                ReturnExit = true;
            }
            catch
            {
            }

            return ReturnExit;
        }

        /// <summary>
        /// Asks clb_common_capability for the user's capability on a form and function, using
        /// MENU_ID, USER_CODE and FUNCTION. The property comes from the argument, which hides the
        /// field of the same name inside this method. On success the returned character replaces
        /// CAPABILITY.
        /// </summary>
        public bool GetCapability(string ConfigPath, string LsPropertyID, ref string CatchMessage)
        {
            bool ReturnExit = false;
            SqlParameter[] MyParameters = new SqlParameter[5];

            MyParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            MyParameters[0].Value = LsPropertyID;

            MyParameters[1] = new SqlParameter("@vo_form", SqlDbType.Char, 15);
            MyParameters[1].Value = LsMenuID;

            MyParameters[2] = new SqlParameter("@user_id", SqlDbType.Char, 4);
            MyParameters[2].Value = LsUserCode;

            MyParameters[3] = new SqlParameter("@vo_function", SqlDbType.Char, 15);
            // FUNCTION defaults to "00", so unless it was set, this is the function checked.
            MyParameters[3].Value = LsFunction;

            MyParameters[4] = new SqlParameter("@capability", SqlDbType.Char, 1);
            MyParameters[4].Value = LsCapability;
            // InputOutput sends the current CAPABILITY value and lets the procedure replace it.
            // Whatever CAPABILITY held before the call is therefore part of the request.
            MyParameters[4].Direction = ParameterDirection.InputOutput;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                    "clb_common_capability", MyParameters);

                // A NULL output becomes an empty string through Convert.ToString.
                LsCapability = Convert.ToString(MyParameters[4].Value);
                ReturnExit = true;
            }
            catch (Exception ex)
            {
                ReturnExit = false;
                CatchMessage = ex.Message;
            }
            return ReturnExit;
        }

        /// <summary>
        /// Turns an array of message codes into one combined message. Each non-blank code is
        /// trimmed and looked up through ResourceFile in the directory, class key and culture taken
        /// from configuration. The tags t1# and t2# are replaced with LsText1 and LsText2, and the
        /// pieces are joined with no separator. Any exception replaces the whole result with the
        /// exception message, discarding text already built.
        /// </summary>
        public string SetErrorResources(string[] LarrayCode, string LsConfirmation, bool IsError, string LsText1, string LsText2)
        {
            string LsMessage="";

            string LsResFilePath;
            string LsErrorMessage = "";

            try
            {
                // Resolves "Common\Resources" against the current HTTP request, so this method
                // needs an HttpContext to be present.
                LsResFilePath = System.Web.HttpContext.Current.Server.MapPath("Common\\Resources");
                //REMOVE API FROM FILE PATH. SO THAT MOBILE AND API BOTH CAN CALL COMMON FUNCTIONS CLASS.
                LsResFilePath = LsResFilePath.Replace("api\\","");
                if (FobjResourceFile == null)
                    FobjResourceFile = new ResourceFile();
                // The resource file name and the culture both come from appSettings, under the
                // keys ErrorResourceFileName and Lang.
                FobjResourceFile.ClassKey = ConfigurationManager.AppSettings["ErrorResourceFileName"];
                FobjResourceFile.ResourceDir = LsResFilePath;
                FobjResourceFile.Culture = ConfigurationManager.AppSettings["Lang"];

                // GetUpperBound(0) is the last index, so the loop covers every element, and an
                // empty array returns "".
                for (int I = 0; I <= LarrayCode.GetUpperBound(0); I++)
                {
                    if (LarrayCode[I].ToString().Trim() != "")
                    {
                        // The lookup uses the trimmed code.
                        LsErrorMessage = FobjResourceFile.ControlText(LarrayCode[I].ToString().Trim());

                        #region Replacing the tags by the error messages for the sms
                        // Every occurrence of a tag is replaced. With the text "Value t1# missing"
                        // and LsText1 "Name", the piece becomes "Value Name missing".
                        if (LsErrorMessage.Contains("t1#"))
                        {
                            LsErrorMessage = LsErrorMessage.Replace("t1#", LsText1);
                        }

                        if (LsErrorMessage.Contains("t2#"))
                        {
                            LsErrorMessage = LsErrorMessage.Replace("t2#", LsText2);
                        }
                        #endregion

                        if (LsErrorMessage.Length > 0)
                        {
                            LsMessage = LsMessage + LsErrorMessage;
                        }
                        else
                        {
                            // When the lookup gives an empty text, the code itself is appended.
                            // The untrimmed array element is used here, so the code " E02" adds "
                            // E02" with its leading space.
                            LsMessage = LsMessage + LarrayCode[I].ToString();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LsMessage = ex.Message;
            }
            finally
            {
                // Runs on success and on failure, so the next call builds a new ResourceFile from
                // the current configuration.
                FobjResourceFile = null;
            }

            return LsMessage;

        }

        /// <summary>
        /// Sends the charge code and base amount to clb_common_fetchrevenuecalcultetax and stores
        /// the tax the procedure returns in TAX_AMOUNT. The property is the argument, not the
        /// field.
        /// </summary>
        public bool GetTotalTaxAmount(string ConfigPath, string LsPropertyID, ref string CatchMessage)
        {
            bool ReturnExit = false;
            SqlParameter[] MyParameters = new SqlParameter[4];

            MyParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            MyParameters[0].Value = LsPropertyID;

            MyParameters[1] = new SqlParameter("@charge_code", SqlDbType.NChar, 4);
            MyParameters[1].Value = LsChargeCode;

            MyParameters[2] = new SqlParameter("@base_amount", SqlDbType.Money);
            MyParameters[2].Value = LdblBaseAmount;

            MyParameters[3] = new SqlParameter("@tax_amount", SqlDbType.Money);
            MyParameters[3].Value = LdblTaxAmount;
            // InputOutput means the current TAX_AMOUNT is sent as the starting value and then
            // replaced by the procedure's result.
            MyParameters[3].Direction = ParameterDirection.InputOutput;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                    "clb_common_fetchrevenuecalcultetax", MyParameters);

                LdblTaxAmount = Convert.ToDouble(MyParameters[3].Value);
                ReturnExit = true;
            }
            catch (Exception ex)
            {
                ReturnExit = false;
                CatchMessage = ex.Message;
            }
            return ReturnExit;
        }


        /// <summary>
        /// Works out the licence base value. It first reads licence information through
        /// Login.CheckLicenseInfo, then builds a clsLicense from the first row of that data and
        /// reads LICENSE_BASIS_VALUE. liLicBaseValue stays -1 unless a licence object is built. The
        /// result is false when the licence check fails, when the licence produces a message in
        /// lsstrlicmsg, or when an exception is caught.
        /// </summary>
        public bool Get_LIC_BASE_VALUE(string lsConfigPath, string lsPropertyId, string lsUserId, ref string lsLicenceType, ref int liLicBaseValue, ref string lsCatchMessage, ref string lsstrlicmsg)
        {
            // -1 is set before anything else, so callers see -1 whenever no licence object was
            // built, including after an exception.
            liLicBaseValue = -1;
            Login.Login objCommonLogin = new Login.Login();
            bool RetVal = false;

            string LsPropertyName = string.Empty;
            string LsPropertyCity = string.Empty;
            string LsProductID = string.Empty;
            string LsChainID = string.Empty;
            string LsActiveMembers = string.Empty;
            string LsLicPropertyId = string.Empty;

            try
            {
                DataSet ds_license_info = new DataSet();
                // The licence lookup is given the web application's physical path, while
                // lsConfigPath is only passed on to clsLicense.
                RetVal = objCommonLogin.CheckLicenseInfo(System.Web.HttpContext.Current.Request.PhysicalApplicationPath, lsPropertyId, ref ds_license_info, lsUserId, ref lsLicenceType, ref lsCatchMessage);
                if (RetVal == true)
                {
                    // An empty licence type is treated as success with no base value, so the
                    // result is true while liLicBaseValue stays -1.
                    if (lsLicenceType != "")
                    {
                        LsPropertyName = Convert.ToString(ds_license_info.Tables[0].Rows[0]["property_name"]);
                        LsPropertyCity = Convert.ToString(ds_license_info.Tables[0].Rows[0]["property_city"]);
                        LsProductID = Convert.ToString(ds_license_info.Tables[0].Rows[0]["product_id"]);
                        LsChainID = Convert.ToString(ds_license_info.Tables[0].Rows[0]["chain_id"]);
                        LsLicPropertyId = Convert.ToString(ds_license_info.Tables[0].Rows[0]["property_id"]);

                        // The licence is built from row 0 of the first table, and active members
                        // are passed as an empty string. Any text clsLicense writes to lsstrlicmsg
                        // reaches the caller through the ref parameter.
                        clsLicense objNewLIC = new WebClub.CORE.clsLicense(ref lsstrlicmsg, LsLicPropertyId, LsPropertyName, LsPropertyCity, LsProductID, LsChainID, LsActiveMembers, lsConfigPath, lsLicenceType);
                        liLicBaseValue = Convert.ToInt32(objNewLIC.LICENSE_BASIS_VALUE);
                        // liLicBaseValue keeps the value it was given even when a licence message
                        // turns the result to false.
                        if (lsstrlicmsg != "")
                        {
                            RetVal = false;
                        }
                        else
                        {
                            RetVal = true;
                        }
                    }
                    else
                    {
                        // This branch only runs when CheckLicenseInfo returned true, so the result
                        // stays true.
                        RetVal = true;
                    }

                }

            }
            catch (Exception ex)
            {
                lsCatchMessage = ex.Message.ToString();
                RetVal = false;
            }
            finally
            {
                objCommonLogin = null;
            }
            return RetVal;

        }



        /// <summary>
        /// Writes one small XML file per login under ConfigPath\LOGINTRACK. The file records the
        /// user, property, chain, login time and business date. TerminalId and FileName are set
        /// before the try block, so the caller receives them even when writing the file fails.
        /// lsMessage is only set on failure.
        /// </summary>
        public bool SaveLoginTrackInXML(string ConfigPath, string PropertId, string ChainId, string SourceId, string UserId, string businessDate, ref string TerminalId, ref string FileName, ref string lsMessage)
        {
            bool RetVal = false;
            System.Text.StringBuilder objStringBuilder = null;
            string LsVroucherPath = string.Empty;
            // One snapshot of the current time builds TerminalId. The year, month, day, hour,
            // minute, second and millisecond are joined with no padding, so the id's length
            // varies. The LoginDateTime element reads the clock again later, so the two values can
            // differ slightly.
            DateTime loginDate = DateTime.Now;


            //To find TERMINAL ID
            TerminalId = loginDate.Year.ToString() + loginDate.Month.ToString() + loginDate.Day.ToString() + loginDate.Hour.ToString() + loginDate.Minute.ToString() + loginDate.Second.ToString() + loginDate.Millisecond.ToString();
            // The name joins the user, source, trimmed chain, property and terminal ids with
            // underscores. User "U1", source "W", chain "C1 ", property "P01" and terminal "T"
            // give "U1_W_C1_P01_T.xml".
            FileName = UserId + "_" + SourceId + "_" + ChainId.Trim() + "_" + PropertId + "_" + TerminalId + ".xml";

            try
            {
                // The folder is created when it is missing, so the first login on a new
                // installation does not fail here.
                LsVroucherPath = ConfigPath + @"\" + "LOGINTRACK";
                if (!System.IO.Directory.Exists(LsVroucherPath))
                {
                    System.IO.Directory.CreateDirectory(LsVroucherPath);
                }


                LsVroucherPath = LsVroucherPath + @"\" + FileName;
                // An existing file with the same name is removed first, so the new file holds only
                // this login.
                if (System.IO.File.Exists(LsVroucherPath))
                {
                    System.IO.File.Delete(LsVroucherPath);
                }

                // The using block closes the stream even if building or writing the content
                // throws. The catch then reports the failure.
                using (System.IO.FileStream fs = System.IO.File.Create(LsVroucherPath))
                {
                    objStringBuilder = new System.Text.StringBuilder();

                    objStringBuilder.Append(@"<?xml version=""1.0"" standalone=""no"" ?>" + System.Environment.NewLine);
                    objStringBuilder.Append(@"<LOGINTRACK>" + System.Environment.NewLine);

                    objStringBuilder.AppendFormat(@"<LOGIN LOGINID=""{0}"" >" + System.Environment.NewLine, UserId);

                    objStringBuilder.Append(@"<userid>");
                    objStringBuilder.Append(UserId);
                    objStringBuilder.Append("</userid>" + System.Environment.NewLine);

                    objStringBuilder.Append(@"<Propertyid>");
                    objStringBuilder.Append(PropertId);
                    objStringBuilder.Append("</Propertyid>" + System.Environment.NewLine);

                    objStringBuilder.Append(@"<chainid>");
                    objStringBuilder.Append(ChainId);
                    objStringBuilder.Append("</chainid>" + System.Environment.NewLine);

                    objStringBuilder.Append(@"<LoginDateTime>");
                    // DateTime.ToString() without a format uses the current culture, so the stored
                    // login time follows the server's regional settings.
                    objStringBuilder.Append(DateTime.Now.ToString());
                    objStringBuilder.Append("</LoginDateTime>" + System.Environment.NewLine);

                    objStringBuilder.Append(@"<BusinessDate>");
                    objStringBuilder.Append(businessDate);
                    objStringBuilder.Append("</BusinessDate>" + System.Environment.NewLine);


                    objStringBuilder.Append("</LOGIN>" + System.Environment.NewLine);


                    objStringBuilder.Append("</LOGINTRACK>");

                    // The values are inserted as they are, so a value that contains XML markup
                    // characters goes into the file unchanged.
                    byte[] info = new UTF8Encoding(true).GetBytes(objStringBuilder.ToString());


                    // Add some information to the file.
                    fs.Write(info, 0, info.Length);
                    RetVal = true;
                }


            }
            catch (Exception ex)
            {
                RetVal = false;
                lsMessage = ex.Message.ToString();

            }
            objStringBuilder = null;
            return RetVal;

        }


        /// <summary>
        /// Works in two steps. First clb_get_chain_property finds the chain property id for the
        /// property. Then clb_common_parameter reads the fixed control code "CBINV". The result is
        /// true only when the returned character value is exactly "Y". Every failure path returns
        /// false.
        /// </summary>
        public bool CheckCBINVPermission(string ConfigPath, string LsPropertyID)
        {
            string LsC_Property_id = string.Empty;
            string control_code = "CBINV";

            SqlParameter[] marrParameters = new SqlParameter[2];
            // The first call has one input, the property, and one output, the chain property id
            // used in the second call.
            marrParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            marrParameters[0].Value = LsPropertyID;
            marrParameters[1] = new SqlParameter("@c_property_id", SqlDbType.NVarChar, 5);
            marrParameters[1].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                int ret;
                ret = DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING,
                    CommandType.StoredProcedure, "clb_get_chain_property", marrParameters);

                // Only a return of -1 from ExecuteNonQuery goes on to the parameter lookup. Any
                // other count returns false without querying the control value.
                if (ret == -1)
                {
                    LsC_Property_id = marrParameters[1].Value.ToString();
                    string LsACCPreIntegration = string.Empty;
                    string Accmode = string.Empty;

                    bool ReturnExit = false;
                    bool Flag = false;

                    SqlParameter[] MyParameters = new SqlParameter[4];

                    MyParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                    MyParameters[0].Value = LsPropertyID;

                    // The chain property id read from a 5-character output is passed on in a
                    // 10-character parameter.
                    MyParameters[1] = new SqlParameter("@c_property_id", SqlDbType.NVarChar, 10);
                    MyParameters[1].Value = LsC_Property_id;

                    MyParameters[2] = new SqlParameter("@control_code", SqlDbType.NVarChar, 5);
                    MyParameters[2].Value = control_code;


                    MyParameters[3] = new SqlParameter("@control_value_char", SqlDbType.NVarChar, 5);
                    MyParameters[3].Direction = ParameterDirection.Output;



                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }

                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                            "clb_common_parameter", MyParameters);

                        // Object Equals against the string "Y" is exact and case-sensitive, so
                        // "y", "Y " and DBNull all give false.
                        if (MyParameters[3].Value.Equals("Y"))
                        {
                            Flag = true;
                        }
                        else
                        {
                            Flag = false;
                        }
                        LsACCPreIntegration = Convert.ToString(MyParameters[3].Value);

                    }
                    catch (Exception ex)
                    {
                        Flag = false;
                        ex.Message.ToString();
                    }

                    // The value also stored in LsACCPreIntegration has no effect on the result.
                    // Only Flag is returned.
                    return Flag;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {

                return false;
            }
        }

        /// <summary>
        /// Same two-step lookup as CheckCBINVPermission, but the control code comes from the caller
        /// and may be up to 40 characters. It returns true only when the control's character value
        /// is exactly "Y".
        /// </summary>
        public bool CheckControlPermission(string ConfigPath, string LsPropertyID, string control_code)
        {
            string LsC_Property_id = string.Empty;

            SqlParameter[] marrParameters = new SqlParameter[2];
            marrParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            marrParameters[0].Value = LsPropertyID;
            marrParameters[1] = new SqlParameter("@c_property_id", SqlDbType.NVarChar, 5);
            marrParameters[1].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                int ret;
                ret = DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING,
                    CommandType.StoredProcedure, "clb_get_chain_property", marrParameters);

                if (ret == -1)
                {
                    LsC_Property_id = marrParameters[1].Value.ToString();
                    string control_value_char = string.Empty;
                    string Accmode = string.Empty;

                    bool ReturnExit = false;
                    bool Flag = false;

                    SqlParameter[] MyParameters = new SqlParameter[4];

                    MyParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                    MyParameters[0].Value = LsPropertyID;

                    MyParameters[1] = new SqlParameter("@c_property_id", SqlDbType.NVarChar, 10);
                    MyParameters[1].Value = LsC_Property_id;

                    MyParameters[2] = new SqlParameter("@control_code", SqlDbType.NVarChar, 40);
                    MyParameters[2].Value = control_code;


                    MyParameters[3] = new SqlParameter("@control_value_char", SqlDbType.NVarChar, 5);
                    MyParameters[3].Direction = ParameterDirection.Output;



                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }

                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                            "clb_common_parameter", MyParameters);

                        // The comparison is an exact, case-sensitive match on "Y". Any other
                        // value, or NULL, gives false.
                        if (MyParameters[3].Value.Equals("Y"))
                        {
                            Flag = true;
                        }
                        else
                        {
                            Flag = false;
                        }
                        control_value_char = Convert.ToString(MyParameters[3].Value);

                    }
                    catch (Exception ex)
                    {
                        Flag = false;
                        ex.Message.ToString();
                    }

                    return Flag;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {

                return false;
            }
        }

        public bool GetAdvanceControlValue(string ConfigPath, string LsPropertyID, string control_code, ref object RetValue, Type valueType)
        {
            string LsC_Property_id = string.Empty;

            SqlParameter[] marrParameters = new SqlParameter[2];
            marrParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            marrParameters[0].Value = LsPropertyID;
            marrParameters[1] = new SqlParameter("@c_property_id", SqlDbType.NVarChar, 5);
            marrParameters[1].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                int ret;
                ret = DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING,
                    CommandType.StoredProcedure, "clb_get_chain_property", marrParameters);

                if (ret == -1)
                {
                    LsC_Property_id = marrParameters[1].Value.ToString();
                    string control_value_char = string.Empty;
                    string Accmode = string.Empty;

                    bool ReturnExit = false;
                    bool Flag = false;

                    SqlParameter[] MyParameters = new SqlParameter[4];

                    MyParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                    MyParameters[0].Value = LsPropertyID;

                    MyParameters[1] = new SqlParameter("@c_property_id", SqlDbType.NVarChar, 10);
                    MyParameters[1].Value = LsC_Property_id;

                    MyParameters[2] = new SqlParameter("@control_code", SqlDbType.NVarChar, 40);
                    MyParameters[2].Value = control_code;
                    // Only typeof(int) selects the integer output. Any other Type, including long
                    // or bool, takes the character path.
                    if (valueType == typeof(int))
                    {
                        MyParameters[3] = new SqlParameter("@control_value_int", SqlDbType.Int);
                        MyParameters[3].Direction = ParameterDirection.Output;
                    }
                    else
                    {
                        MyParameters[3] = new SqlParameter("@control_value_char", SqlDbType.NVarChar, 255);
                        MyParameters[3].Direction = ParameterDirection.Output;
                    }


                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }

                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                            "clb_common_parameter", MyParameters);
                        // RetValue receives the output exactly as returned: a boxed int, a string
                        // or DBNull. It is assigned even when the result then turns out false.
                        RetValue = MyParameters[3].Value;

                        // DBNull turns into an empty string, so a NULL control value gives false.
                        // An int 0 becomes "0", which gives true.
                        if (RetValue.ToString() != "" && RetValue != null)
                        {
                            Flag = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Flag = false;
                        ex.Message.ToString();
                    }

                    return Flag;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {

                return false;
            }
        }

        public bool GetDecryptedPassword(string ConfigPath, string LsEncryptedPassword, ref string CatchMessage)
        {
            bool ReturnExit = false;

            SqlParameter[] marrParameters = new SqlParameter[4];
            marrParameters[0] = new SqlParameter("@pwd_char", SqlDbType.Char, 15);
            marrParameters[0].Value = LsEncryptedPassword.Trim();

            marrParameters[1] = new SqlParameter("@password", SqlDbType.Char, 15);
            marrParameters[1].Value = LsEncryptedPassword.Trim();

            marrParameters[2] = new SqlParameter("@encrypt_decrypt_ind", SqlDbType.Char, 1);
            // The indicator is passed as a char, and this value chooses the procedure's mode
            // through @encrypt_decrypt_ind.
            marrParameters[2].Value = 'D';

            marrParameters[3] = new SqlParameter("@decrypt_output", SqlDbType.Char, 50);
            marrParameters[3].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                    "sprocdb..mn10q_00", marrParameters);

                // Trim removes the padding a fixed-width Char output can carry. A NULL output
                // becomes an empty string.
                LsDecryptedPassword = Convert.ToString(marrParameters[3].Value).Trim();

                ReturnExit = true;
            }
            catch (Exception ex)
            {
                ReturnExit = false;
                CatchMessage = ex.Message;
            }
            return ReturnExit;
        }

        /// <summary>
        /// Returns the clb_get_terminals result for the property unchanged. Unlike the Fetch
        /// methods, it does not rename any table.
        /// </summary>
        public bool GetTerminals(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool ReturnExit = false;
            SqlParameter[] marrParameters = new SqlParameter[1];
            marrParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            marrParameters[0].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                    "clb_get_terminals", marrParameters);

                ReturnExit = true;
            }
            catch (Exception ex)
            {
                ReturnExit = false;
                CatchMessage = ex.Message;
            }
            return ReturnExit;
        }

        /// <summary>
        /// Returns the first table from clb_masking_configs for the form in MENU_ID. It returns
        /// null on failure, with the reason in CatchMessage, so callers must check for null before
        /// use.
        /// </summary>
        public DataTable GetMaskingConfigs(string ConfigPath, string LsPropertyID, string LsUserId, ref string CatchMessage)
        {
            DataTable datatable = null;

            SqlParameter[] marrParameters = new SqlParameter[3];
            marrParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            marrParameters[0].Value = LsPropertyID;
            marrParameters[1] = new SqlParameter("@vo_form", SqlDbType.Char, 15);
            marrParameters[1].Value = LsMenuID;
            marrParameters[2] = new SqlParameter("@user_id", SqlDbType.Char, 4);
            // The user comes from the LsUserId argument, not from USER_CODE or USER_ID.
            marrParameters[2].Value = LsUserId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                datatable = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                                    "clb_masking_configs", marrParameters).Tables[0];
            }
            catch (Exception ex)
            {
                // A DataSet with no tables also ends here, because the Tables[0] access throws.
                datatable = null;
                CatchMessage = ex.Message;
            }

            return datatable;
        }
    }
}
