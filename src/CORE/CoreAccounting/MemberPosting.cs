/*
 * Runs a set of stored procedures that post member accounting entries, send posted rows on through
 * PostToWISHFO, mark those transfers as flagged or failed, and log exchanged data. Callers set the
 * public properties first. Each method then copies the backing fields into a SqlParameter array,
 * fills the shared CoreCommon connection string from ConfigPath if it is empty, and executes
 * through DataHelper. Results come back through the bool return value, the ref messages, output
 * parameters copied into fields, and DataSet tables that are renamed for the caller. Only
 * ProcessMemberPosting validates input first, and most methods report exceptions through
 * CatchMessage rather than throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using WebClub.DAL;
using System.Data.SqlClient;

namespace WebClub.CORE.Accounting
{
    public class MemberPosting
    {
        #region "Variable & Property"

        /// <summary>
        /// Set from the member_post_count output only after a successful ProcessMemberPosting;
        /// otherwise it keeps its default of 0 or whatever a caller assigned.
        /// </summary>
        private int LiPostCount=0;
        private int LiTranSeqNo=0;
        private int LiSeqNo = 0;

        private string LsProfileType = string.Empty;
        private string LsMemType=string.Empty;
        private string LsMemStatus=string.Empty;
        private string LsStartMemID=string.Empty;
        private string LsEndMemID=string.Empty;
        /// <summary>
        /// Defaults to today, so ValidatePosting's 01Jan1900 check fails only when a caller
        /// explicitly sets that date.
        /// </summary>
        private DateTime LdtPostDate=System.DateTime.Today;
        private string LsTermID = string.Empty;
        private string LsUserID=string.Empty;
        /// <summary>
        /// Written, together with LsErrProperty, only when the posting procedure returns a status
        /// other than 1.
        /// </summary>
        private string LsErrMemID=string.Empty;
        private string LsErrProperty=string.Empty;
        private string LsPropertyID=string.Empty;
        private string LsSeqNo=string.Empty;
        private string Lssource=string.Empty;
        private string Lsdesc=string.Empty;
        private string Lsdata=string.Empty;
        /// <summary>
        /// FO_XML_LOG sends this unchanged if BUSINESS_DATE is never set; unlike the posting date,
        /// nothing validates it.
        /// </summary>
        private DateTime LdtBusinessDate = Convert.ToDateTime("01Jan1900");
        private string LsMenuId = string.Empty;

        public MemberPosting()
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
        public DateTime POSTING_DATE
        {
            get { return LdtPostDate; }
            set { LdtPostDate = value; }
        }
        public string TERMINAL_ID
        {
            get { return LsTermID; }
            set { LsTermID = value; }
        }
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
        public string ERROR_PROPERTY
        {
            get { return LsErrProperty; }
            set { LsErrProperty = value; }
        }
        public int POSTING_COUNT
        {
            get { return LiPostCount; }
            set { LiPostCount = value; }
        }
        public string PROPERTYID
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }
        }
        public string SEQ_NO
        {
            get { return LsSeqNo; }
            set { LsSeqNo = value; }
        }
        public int SEQ_NO1
        {
            get { return LiSeqNo; }
            set { LiSeqNo = value; }
        }
        public int TRAN_SEQ_NO
        {
            get { return LiTranSeqNo; }
            set { LiTranSeqNo = value; }
        }
        public string SOURCE
        {
            get { return Lssource; }
            set { Lssource = value; }
        }
        public string DESC
        {
            get { return Lsdesc; }
            set { Lsdesc = value; }
        }
        public string DATA
        {
            get { return Lsdata; }
            set { Lsdata = value; }
        }
        public DateTime BUSINESS_DATE
        {
            get { return LdtBusinessDate; }
            set { LdtBusinessDate = value; }
        }
        public string MENUID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }

        # endregion

        public bool ProcessMemberPosting(string ConfigPath,string PropertyID, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool x = false;
            // Slots 0 to 10 are inputs and slots 11 to 15 are outputs read back after execution.
            // The indexes used further down depend on this exact layout.
            SqlParameter[] arr = new SqlParameter[16];
            arr[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arr[0].Value = LsPropertyID;
            arr[1] = new SqlParameter("@profile_type", SqlDbType.NChar, 4);
            arr[1].Value = LsProfileType;
            arr[2] = new SqlParameter("@membership_type", SqlDbType.NChar, 4);
            arr[2].Value = LsMemType;
            arr[3] = new SqlParameter("@membership_status", SqlDbType.NChar, 4);
            arr[3].Value = LsMemStatus;
            arr[4] = new SqlParameter("@start_member_id", SqlDbType.NChar, 20);
            arr[4].Value = LsStartMemID;
            arr[5] = new SqlParameter("@end_member_id", SqlDbType.NChar, 20);
            arr[5].Value = LsEndMemID;
            arr[6] = new SqlParameter("@posting_date", SqlDbType.DateTime);
            arr[6].Value = LdtPostDate;
            arr[7] = new SqlParameter("@term_id", SqlDbType.NVarChar, 20);
            arr[7].Value = LsTermID;
            arr[8] = new SqlParameter("@user_code", SqlDbType.NChar, 4);
            arr[8].Value = LsUserID;
            arr[9] = new SqlParameter("@working_property_id", SqlDbType.NChar, 5);
            // @working_property_id comes from the PropertyID argument, while @property_id comes
            // from the PROPERTYID property, so the two values can differ.
            arr[9].Value = PropertyID;
            arr[10] = new SqlParameter("@menu_id", SqlDbType.NChar, 10);
            arr[10].Value = LsMenuId;
            arr[11] = new SqlParameter("@member_post_count", SqlDbType.NChar, 4);
            arr[11].Direction = ParameterDirection.Output;
            arr[12] = new SqlParameter("@err_member_id", SqlDbType.NChar, 20);
            arr[12].Direction = ParameterDirection.Output;
            arr[13] = new SqlParameter("@err_prop_name", SqlDbType.NVarChar, 30);
            arr[13].Direction = ParameterDirection.Output;
            arr[14] = new SqlParameter("@error_code", SqlDbType.NVarChar, 10);
            arr[14].Direction = ParameterDirection.Output;
            arr[15] = new SqlParameter("@return_status", SqlDbType.Int);
            arr[15].Direction = ParameterDirection.Output;

            try
            {
                // When validation fails, nothing reaches the database. The method returns false
                // with the joined codes in ReturnMessage, and CatchMessage is left as it was.
                if (ValidatePosting(ref ReturnMessage))
                {
                    // CONNECTION_STRING is static and shared by every method here. It is loaded
                    // from ConfigPath only while empty, so later calls ignore their ConfigPath
                    // argument.
                    if (CoreCommon.CONNECTION_STRING==string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_accounting_mempoststart", arr);
                    // Output values are readable only after the command completes. A status of 1
                    // means success and any other number means failure; a DBNull status makes
                    // Convert.ToInt32 throw, which ends in the catch block.
                    if (Convert.ToInt32(arr[15].Value) == 1)
                    {
                        x = true;
                        LiPostCount = Convert.ToInt32(arr[11].Value);
                        // Names the first result table so callers can look it up by name. If the
                        // procedure returned no table, the index throws and the catch reports it.
                        ds.Tables[0].TableName = "MemLedSeqNo";
                    }
                    else
                    {
                        x = false;
                        LsErrMemID = Convert.ToString(arr[12].Value);
                        LsErrProperty = Convert.ToString(arr[13].Value);
                    }
                    // error_code is copied on both success and failure, so any earlier
                    // ReturnMessage text is overwritten.
                    ReturnMessage = Convert.ToString(arr[14].Value);
                }
            }
            catch (Exception Ex)
            {
                x = false;
                CatchMessage = Ex.Message;
            }
            return x;
        }

        /// <summary>
        /// Checks every rule instead of stopping at the first failure, joining the codes with
        /// CoreCommon.STRING_DIVIDER. For example, an empty property ID together with start ID
        /// "M001" and an empty end ID yields "426", the divider, then "126".
        /// </summary>
        private bool ValidatePosting(ref string ReturnMessage)
        {
            bool x = true;
            StringBuilder sbMsg = new StringBuilder();

            // Unlike the member range checks below, this comparison does not trim, so a
            // whitespace-only property ID passes.
            if (LsPropertyID==string.Empty)
            {
                x = false;
                sbMsg.Append("426");
            }
            if (LdtPostDate==Convert.ToDateTime("01Jan1900"))
            {
                x = false;
                // The divider is appended only when a code is already present, so the message
                // never starts with one.
                if (sbMsg.ToString().Trim() != string.Empty)
                {
                    sbMsg.Append(CoreCommon.STRING_DIVIDER);
                }
                sbMsg.Append("125");
            }
            // The member range must be given at both ends or at neither. This check and the next
            // cannot both match, so at most one of 126 and 130 appears.
            if (LsStartMemID.Trim()!=string.Empty && LsEndMemID.Trim()==string.Empty)
            {
                x = false;
                if (sbMsg.ToString().Trim() != string.Empty)
                {
                    sbMsg.Append(CoreCommon.STRING_DIVIDER);
                }
                sbMsg.Append("126");
            }
            if (LsStartMemID.Trim()==string.Empty && LsEndMemID.Trim()!=string.Empty)
            {
                x = false;
                if (sbMsg.ToString().Trim() != string.Empty)
                {
                    sbMsg.Append(CoreCommon.STRING_DIVIDER);
                }
                sbMsg.Append("130");
            }

            // On success ReturnMessage is left untouched, so it may still hold text from an
            // earlier call.
            if (!x) { ReturnMessage = sbMsg.ToString(); }

            return x;
        }

        

        /// <summary>
        /// Sends the string SEQ_NO, up to 2000 characters, together with PROPERTYID. It reads no
        /// status output, so a true result only means nothing threw.
        /// </summary>
        public bool PostToWISHFO(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool x = false;
            SqlParameter[] arr = new SqlParameter[2];
            arr[0] = new SqlParameter("@seq_no", SqlDbType.NVarChar, 2000);
            arr[0].Value = LsSeqNo;
            arr[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arr[1].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // This overload receives no CommandType, unlike the other calls in this class.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_accounting_PostToWISHFO", arr);
                // The rename is guarded, so an empty result still returns true with ds holding no
                // tables.
                if (ds.Tables.Count > 0) { ds.Tables[0].TableName = "MemberLedger"; }
                x = true;
            }
            catch (Exception Ex)
            {
                x = false;
                CatchMessage = Ex.Message;
            }
            return x;
        }

        /// <summary>
        /// Reports the outcome for one transfer using the integer SEQ_NO1 and TRAN_SEQ_NO values
        /// rather than the string SEQ_NO. The procedure's error_code goes to ReturnMessage whether
        /// or not it succeeds.
        /// </summary>
        public bool UpdateFOTransactionFlag(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool x = false;
            SqlParameter[] arr = new SqlParameter[5];
            arr[0] = new SqlParameter("@seq_no", SqlDbType.BigInt);
            arr[0].Value = LiSeqNo;
            arr[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arr[1].Value = LsPropertyID;
            arr[2] = new SqlParameter("@tran_seq_no", SqlDbType.Int);
            arr[2].Value = LiTranSeqNo;
            arr[3] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            arr[3].Direction = ParameterDirection.Output;
            arr[4] = new SqlParameter("@return_status", SqlDbType.Int);
            arr[4].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FOTransactionFlag", arr);
                // As in ProcessMemberPosting, only a status of exactly 1 counts as success.
                if (Convert.ToInt32(arr[4].Value) == 1) { x = true; }
                else { x = false; }
                ReturnMessage = Convert.ToString(arr[3].Value);
            }
            catch (Exception Ex)
            {
                x = false;
                CatchMessage = Ex.Message;
            }
            return x;
        }

        /// <summary>
        /// Same pattern as UpdateFOTransactionFlag but without a transaction sequence number, and
        /// it calls a separate procedure to record the failure.
        /// </summary>
        public bool FailedFOPosting(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool x = false;
            SqlParameter[] arr = new SqlParameter[4];

            arr[0] = new SqlParameter("@seq_no", SqlDbType.BigInt);
            arr[0].Value = LiSeqNo;
            arr[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arr[1].Value = LsPropertyID;
            arr[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            arr[2].Direction = ParameterDirection.Output;
            arr[3] = new SqlParameter("@return_status", SqlDbType.Int);
            arr[3].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FailedFOPosting", arr);
                // Success depends only on the returned status being 1; ReturnMessage is set either
                // way.
                if (Convert.ToInt32(arr[3].Value) == 1) { x = true; }
                else { x = false; }
                ReturnMessage = Convert.ToString(arr[2].Value);
            }
            catch (Exception Ex)
            {
                x = false;
                CatchMessage = Ex.Message;
            }
            return x;
        }

        /// <summary>
        /// Writes BUSINESS_DATE, SOURCE, DATA, DESC and PROPERTYID to a log procedure. SOURCE and
        /// DESC go into parameters declared with a size of 10, and DATA is sent as NText so it can
        /// be large.
        /// </summary>
        public bool FO_XML_LOG(string ConfigPath)
        {
            bool x = false;
            SqlParameter[] arr = new SqlParameter[5];

            arr[0] = new SqlParameter("@business_date", SqlDbType.DateTime);
            arr[0].Value = LdtBusinessDate;
            arr[1] = new SqlParameter("@source", SqlDbType.NVarChar, 10);
            arr[1].Value = Lssource;
            arr[2] = new SqlParameter("@data", SqlDbType.NText);
            arr[2].Value = Lsdata;
            arr[3] = new SqlParameter("@description", SqlDbType.NVarChar, 10);
            arr[3].Value = Lsdesc;
            arr[4] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arr[4].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FOXMLLog", arr);
                // True only means the call did not throw; this procedure returns no status.
                x = true;
            }
            catch (Exception) { }

            return x;
        }

    }
}
