/*
 * Holds one membership-type record in private fields and moves it between those fields and SQL
 * Server stored procedures through DataHelper. Fetch methods run a procedure, rename the returned
 * tables for the caller, and in some cases copy columns back into the fields. Save methods send
 * the fields, or caller arrays turned into XML strings, as parameters and read the @return_status
 * and @error_code outputs, where a status of 1 means success. Every database call first fills the
 * shared CoreCommon.CONNECTION_STRING from the config path if it is still empty. In SaveRecord the
 * XML generators must run before the parameters are built, because those parameters read the XML
 * fields they set.
 */
using System;
using System.Data;
using System.Text;
using WebClub.DAL;
using System.Data.SqlClient;
using System.IO;
using WebClub.CORE;

namespace WebClub.CORE.Settings
{
    /// <summary>
    /// Instances are mutable and keep state between calls. LoadRecords overwrites most fields,
    /// FetchRecordsOnLoad and LoadMemFess set install and flag fields, and every save method reads
    /// whatever the properties hold at call time. A typical caller therefore loads or fills one
    /// instance and then saves that same instance.
    /// </summary>
    public class MemberShipType
    {
        #region Private declarations

        private int LiMonth, LiYear, LiDays, LiTenure;

        private string LsCode = string.Empty;
        private string LsDesc = string.Empty;
        private string LsMode = string.Empty;
        private string LsMenuId = string.Empty;
        private string LsAllwd_dpnd = string.Empty;
        private string LsUserCode = string.Empty;
        private string LsFreeze = "N";
        private string LsChkDependent = string.Empty;
        private string LsChkSpous = string.Empty;
        private string LsradLifeTm = string.Empty;
        private string LschkVote = string.Empty;
        private string LschkGuest = string.Empty;
        private string LschkNominatn = string.Empty;
        private string LschkAuto = string.Empty;
        private string LsDiscountCode = string.Empty;
        private string LsMemberD = string.Empty;
        private string LsDependentD = string.Empty;
        /// <summary>
        /// The four mapped-XML strings below are written by GenerateServiceXML and read by
        /// SaveRecord. A value that is empty or only whitespace is sent as DBNull rather than as an
        /// empty document.
        /// </summary>
        private string LsXMLFaciMapped = string.Empty;
        private string LsXMLFeeMapped = string.Empty;
        private string LsXMLIdentityMapped = string.Empty;
        private string LsXMLRateMapped = string.Empty;
        private string LsMemberDesc = string.Empty;
        private string LsDependentDesc = string.Empty;
        private string LsArInstall = string.Empty;
        private string LswpInstall = string.Empty;
        /// <summary>
        /// Set to the current code after a successful save, so RET_CODE holds the code that was
        /// just stored once a save method returns true.
        /// </summary>
        private string LsRetCode = string.Empty;
        private string LsCanAppvDisc = string.Empty;
        private string LsTermId = string.Empty;
        private string Lsfee_desc = string.Empty;
        private string LsCreditPeriod = "DAY";
        private string LsAnnualPercentage = string.Empty;
        private string LsInterstFeeType = string.Empty;
        private string LsReactivationFeeType = string.Empty;
        private string LsIneterestCalculatorIndiactor = string.Empty;
        private string LsMaximumOutStandingAmtAllowed = string.Empty;
        private string LsReactivationAmount = string.Empty;
        private string LsXMLVisitMMapped = string.Empty;
        private string LsXMLVisitDatesMapped = string.Empty;
        private string LsvisitLimit = string.Empty;
        private string Lsdep_subscription = string.Empty;
        /// <summary>
        /// Only LoadMemFess sets this, from the first cell of the second result table.
        /// </summary>
        private string LsAycflag = string.Empty;
        private string Lsenable_ar = string.Empty;
        private string Lsenable_ar_disable = string.Empty;
        private string Lscolor_hex_code = string.Empty;
        private string Lsmember_id_format = string.Empty;
        /// <summary>
        /// Held as text. SaveRecord sends an empty value as DBNull and otherwise passes the string
        /// to an Int parameter, so it must contain a whole number.
        /// </summary>
        private string Lsextension_period_in_days = string.Empty;
        private string LsBillingCycle = string.Empty;
        private string LsUpdateMemberDetailsCreditLimit = "N";


        private int LiCreditdays;
        /// <summary>
        /// Count loaded from other_data_count by LoadRecords. No save method sends it.
        /// </summary>
        private int OtherDataLinkCount;
        private int LsAnthDepn;
        private double LsCreditLimit;
        /// <summary>
        /// Guest charges loaded from the guest_*_charges columns and sent as Money parameters by
        /// SaveRecord.
        /// </summary>
        private double LsGuestAdultCharges;
        private double LsGuestYouthCharges;
        private double LsGuestChildCharges;

        /// <summary>
        /// The four fields below are plain text flags. LoadRecords fills them from other_data_flag,
        /// category_flag, deposit_on_renewal and has_other_data_linked, and SaveRecord sends the
        /// first three as Char(1) parameters.
        /// </summary>
        private string ChkOtherData = "";
        private string MembershipTypeCategory = "";
        private string DepositOnRenewal = "";
        private string HasOtherDataLinked = "";
        #endregion

        #region Constructor/Destructor

        public MemberShipType()
        {

        }

        public DateTime? INTEREST_EFFECT_FROM { get; set; }

        public string VISIT_LIMIT
        {
            get { return LsvisitLimit; }
            set { LsvisitLimit = value; }
        }

        public string DEP_SUBSCRIPTION
        {
            get { return Lsdep_subscription; }
            set { Lsdep_subscription = value; }
        }
        public string ALLWDPNDNT
        {
            get { return LsAllwd_dpnd; }
            set { LsAllwd_dpnd = value; }
        }
        public int TENURE
        {
            get { return LiTenure; }
            set { LiTenure = value; }
        }
        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }
        /// <summary>
        /// An empty code on LoadRecords leaves no row to read, so the enable-AR flags take their
        /// new-record defaults. SaveRecord and the discount approvals send it trimmed.
        /// </summary>
        public string CODE
        {
            get { return LsCode; }
            set { LsCode = value; }
        }
        /// <summary>
        /// Must contain non-blank text, or ValidateRecord stops SaveRecord before any database
        /// call.
        /// </summary>
        public string NAME
        {
            get { return LsDesc; }
            set { LsDesc = value; }
        }

        public string LIFE
        {
            get { return LsradLifeTm; }
            set { LsradLifeTm = value; }
        }

        public int MONTH
        {
            get { return LiMonth; }
            set { LiMonth = value; }
        }
        public int YEAR
        {
            get { return LiYear; }
            set { LiYear = value; }
        }
        public int DAYS
        {
            get { return LiDays; }
            set { LiDays = value; }
        }
        public string CHK_DEPENDENT
        {
            get { return LsChkDependent; }
            set { LsChkDependent = value; }
        }
        public string CHK_SPOUSE
        {
            get { return LsChkSpous; }
            set { LsChkSpous = value; }
        }
        public int ANTHRDPEND
        {
            get { return LsAnthDepn; }
            set { LsAnthDepn = value; }
        }
        public string CHK_VOTE
        {
            get { return LschkVote; }
            set { LschkVote = value; }
        }
        public string CHK_GUEST
        {
            get { return LschkGuest; }
            set { LschkGuest = value; }
        }
        public string CHK_NOMINI
        {
            get { return LschkNominatn; }
            set { LschkNominatn = value; }
        }
        public string CHK_AUTO
        {
            get { return LschkAuto; }
            set { LschkAuto = value; }
        }
        /// <summary>
        /// Double credit limit, loaded from credit_allowed by LoadRecords.
        /// </summary>
        public double CREDIT
        {
            get { return LsCreditLimit; }
            set { LsCreditLimit = value; }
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
        /// <summary>
        /// Defaults to "N"; see LsFreeze.
        /// </summary>
        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }
        }
        public string MEMBER
        {
            get { return LsMemberD; }
            set { LsMemberD = value; }
        }
        public string MEMBERDESC
        {
            get { return LsMemberDesc; }
            set { LsMemberDesc = value; }
        }
        public string DEPENDENT
        {
            get { return LsDependentD; }
            set { LsDependentD = value; }
        }
        public string DEPENDENTDESC
        {
            get { return LsDependentDesc; }
            set { LsDependentDesc = value; }
        }

        public string DISCOUNT_CODE
        {
            get { return LsDiscountCode; }
            set { LsDiscountCode = value; }
        }

        /// <summary>
        /// Set by FetchRecordsOnLoad from the control_value_char column of its third result table.
        /// If that table has several rows, the last row's value remains.
        /// </summary>
        public string AR_INSTALL
        {
            get { return LsArInstall; }
            set { LsArInstall = value; }
        }
        /// <summary>
        /// Set in the same loop from webprolific_install, so it follows the same last-row rule.
        /// </summary>
        public string WP_INSTALL
        {
            get { return LswpInstall; }
            set { LswpInstall = value; }
        }

        /// <summary>
        /// Filled only after a save returns status 1.
        /// </summary>
        public string RET_CODE
        {
            get { return LsRetCode; }
            set { LsRetCode = value; }
        }

        public string CAN_APPROVE_DISC
        {
            get { return LsCanAppvDisc; }
            set { LsCanAppvDisc = value; }
        }

        /// <summary>
        /// Term id sent as NVarChar(50) by FetchBrowserList and SaveRecord.
        /// </summary>
        public string TERM_ID
        {
            get { return LsTermId; }
            set { LsTermId = value; }
        }

        public string FEE_DESC
        {
            get { return Lsfee_desc; }
            set { Lsfee_desc = value; }
        }

        public int CREDIT_DAYS
        {
            get { return LiCreditdays; }
            set { LiCreditdays = value; }
        }

        /// <summary>
        /// Defaults to "DAY"; see LsCreditPeriod.
        /// </summary>
        public string CREDIT_PERIOD
        {
            get { return LsCreditPeriod; }
            set { LsCreditPeriod = value; }
        }

        /// <summary>
        /// Held as text. LoadRecords substitutes "0.00" when the column is null, and SaveRecord
        /// sends it as NChar(5), which is exactly the width of a value such as "12.50".
        /// </summary>
        public string ANNUAL_PERCENTAGE
        {
            get { return LsAnnualPercentage; }
            set { LsAnnualPercentage = value; }
        }
        public string INETERST_FEE_TYPE
        {
            get { return LsInterstFeeType; }
            set { LsInterstFeeType = value; }
        }
        public string REACTIVATION_FEE_TYPE
        {
            get { return LsReactivationFeeType; }
            set { LsReactivationFeeType = value; }
        }

        /// <summary>
        /// Text amount loaded from reactivation_amount and sent as NVarChar(50).
        /// </summary>
        public string REACTIVATION_AMOUNT
        {
            get { return LsReactivationAmount; }
            set { LsReactivationAmount = value; }
        }

        public string BILLINGCYCLE
        {
            get { return LsBillingCycle; }
            set { LsBillingCycle = value; }
        }

        public string INTEREST_CALCULATOR_INDICATOR
        {
            get { return LsIneterestCalculatorIndiactor; }
            set { LsIneterestCalculatorIndiactor = value; }
        }

        /// <summary>
        /// Held as text. SaveRecord sends an empty value as DBNull and otherwise passes the string
        /// to a Money parameter.
        /// </summary>
        public string MAXIMUM_OUTSTANDING_AMT_ALLOWED
        {
            get { return LsMaximumOutStandingAmtAllowed; }
            set { LsMaximumOutStandingAmtAllowed = value; }
        }

        /// <summary>
        /// Read-only in practice: only LoadMemFess fills it.
        /// </summary>
        public string AYC_FLAG
        {
            get { return LsAycflag; }
            set { LsAycflag = value; }
        }

        public string ENBLE_AR
        {
            get { return Lsenable_ar; }
            set { Lsenable_ar = value; }

        }

        /// <summary>
        /// Loaded from enable_ar_flag and forced to "Y" for a new record. No save method sends it.
        /// </summary>
        public string DISABLE_ENABLE_AR
        {
            get { return Lsenable_ar_disable; }
            set { Lsenable_ar_disable = value; }
        }


        public string COLOR_HEX_CODE
        {
            get { return Lscolor_hex_code; }
            set { Lscolor_hex_code = value; }
        }

        public string MEMBER_ID_FORMAT
        {
            get { return Lsmember_id_format; }
            set { Lsmember_id_format = value; }
        }
        /// <summary>
        /// Empty means no extension, which is sent as DBNull.
        /// </summary>
        public string EXTENSION_PERIOD_IN_DAYS
        {
            get { return Lsextension_period_in_days; }
            set { Lsextension_period_in_days = value; }
        }
        public double GUEST_ADULT_CHARGES
        {
            get { return LsGuestAdultCharges; }
            set { LsGuestAdultCharges = value; }
        }

        public double GUEST_YOUTH_CHARGES
        {
            get { return LsGuestYouthCharges; }
            set { LsGuestYouthCharges = value; }
        }
        public double GUEST_CHILD_CHARGES
        {
            get { return LsGuestChildCharges; }
            set { LsGuestChildCharges = value; }
        }
        public string UPDATEMEMBERDETAILSCREDITLIMIT
        {
            get { return LsUpdateMemberDetailsCreditLimit; }
            set { LsUpdateMemberDetailsCreditLimit = value; }
        }
        public string CHK_OTHER_DATA
        {
            get { return ChkOtherData; }
            set { ChkOtherData = value; }
        }
        public string MEMBERSHIP_TYPE_CATEGORY
        {
            get { return MembershipTypeCategory; }
            set { MembershipTypeCategory = value; }
        }
        public string DEPOSIT_ON_RENEWAL
        {
            get { return DepositOnRenewal; }
            set { DepositOnRenewal = value; }
        }
        public string HAS_OTHER_DATA_LINKED
        {
            get { return HasOtherDataLinked; }
            set { HasOtherDataLinked = value; }
        }
        /// <summary>
        /// Only LoadRecords sets this count.
        /// </summary>
        public int OTHER_DATA_LINKED_COUNT
        {
            get { return OtherDataLinkCount; }
            set { OtherDataLinkCount = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the browse procedure using the instance's current fields as search criteria: code,
        /// description, credit, tenure, dependents flag, both discount templates and term id. Set
        /// the filter properties before calling; a fresh instance sends empty strings and zeros. On
        /// success the first table is named BrowserList and the method returns true even when no
        /// tables come back. Any exception leaves ds as it was, returns false and puts the message
        /// in CatchMessage.
        /// </summary>
        public Boolean FetchBrowserList(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean LbReturn = false;

            SqlParameter[] parms = new SqlParameter[9];
            parms[0] = new SqlParameter("@search_code", SqlDbType.NVarChar, 4);
            parms[0].Value = LsCode;

            parms[1] = new SqlParameter("@search_desc", SqlDbType.NVarChar, 30);
            parms[1].Value = LsDesc;

            parms[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            parms[2].Value = LsPropertyID;

            parms[3] = new SqlParameter("@credit", SqlDbType.Money);
            parms[3].Value = LsCreditLimit;

            parms[4] = new SqlParameter("@tenure", SqlDbType.Int);
            parms[4].Value = LiTenure;

            parms[5] = new SqlParameter("@depndnt", SqlDbType.NVarChar, 5);
            parms[5].Value = LsAllwd_dpnd;

            parms[6] = new SqlParameter("@dis_member", SqlDbType.NVarChar, 30);
            parms[6].Value = LsMemberD;

            parms[7] = new SqlParameter("@dis_dpndnts", SqlDbType.NVarChar, 30);
            parms[7].Value = LsDependentD;

            parms[8] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            parms[8].Value = LsTermId;
            try
            {
                // CONNECTION_STRING is shared across calls and instances. ConfigPath is consulted
                // only while that string is still empty, so a later call with a different path
                // keeps using the first connection string.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);
                ds = DataHelper.ExecuteDataset(
                                                CoreCommon.CONNECTION_STRING,
                                                "clb_settings_fetchMemShipTypeBrw",
                                                parms
                                                );
                if (ds.Tables.Count > 0)
                {
                    // Renaming lets callers address the table by name. With zero tables nothing is
                    // renamed, but the method still reports success.
                    ds.Tables[0].TableName = "BrowserList";
                }
                LbReturn = true;
            }
            catch (Exception e)
            {
                LbReturn = false;
                CatchMessage = e.Message;
            }
            return LbReturn;
        }

        /// <summary>
        /// Fetches the identity types for the current code and property and names the first table
        /// IdentityList. Like the browse method, it returns true whenever no exception occurs, even
        /// with zero tables.
        /// </summary>
        public bool FetchIdentityList(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean LBReturn = false;
            SqlParameter[] parms = new SqlParameter[2];

            parms[0] = new SqlParameter("@code", SqlDbType.NVarChar, 4);
            parms[0].Value = LsCode;

            parms[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            parms[1].Value = LsPropertyID;


            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);
                ds = DataHelper.ExecuteDataset(
                                                CoreCommon.CONNECTION_STRING,
                                            "clb_settings_fetchMemShipIdentity_onload",
                                            parms
                                            );
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "IdentityList";
                }
                LBReturn = true;
            }
            catch (Exception e)
            {
                LBReturn = false;
                CatchMessage = e.Message;
            }

            return LBReturn;
        }

        /// <summary>
        /// Loads one membership type by CODE, property and user, then copies the first row of the
        /// first table into the instance's fields. After this call, properties such as NAME, CREDIT
        /// and the flags reflect the stored record. If no row comes back, the fields keep their
        /// previous values. The second table, when it has rows, is named FacilityTemplates. Success
        /// means no exception occurred.
        /// </summary>
        public bool LoadRecords(string ConfigPath, string LsPropertyID, string LsUserID, ref DataSet ds, ref string CatchMessage)
        {
            Boolean lbReturn = false;


            SqlParameter[] sqlParameters = new SqlParameter[3];
            sqlParameters[0] = new SqlParameter("@code", SqlDbType.NVarChar, 4);
            sqlParameters[0].Value = LsCode;

            sqlParameters[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameters[1].Value = LsPropertyID;

            sqlParameters[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10);
            sqlParameters[2].Value = LsUserID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                ds = DataHelper.ExecuteDataset(
                                                CoreCommon.CONNECTION_STRING,
                                                "clb_settings_fetchMemberShipTypeDtls",
                                                sqlParameters
                                                );
                if (ds.Tables.Count > 0)
                {
                    // Without a row none of the assignments run. This is the path for a new
                    // record, where CODE is empty.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Most text columns are trimmed so values padded by fixed-width columns
                        // compare cleanly.
                        LsCode = Convert.ToString(ds.Tables[0].Rows[0]["membership_type"]).Trim();
                        LsDesc = Convert.ToString(ds.Tables[0].Rows[0]["membership_type_desc"]).Trim();
                        LiMonth = Convert.ToInt32(ds.Tables[0].Rows[0]["period_in_months"]);
                        LiYear = Convert.ToInt32(ds.Tables[0].Rows[0]["period_in_years"]);
                        LiDays = Convert.ToInt32(ds.Tables[0].Rows[0]["period_in_days"]);
                        LschkVote = Convert.ToString(ds.Tables[0].Rows[0]["voting_allowed"]).Trim();
                        LschkGuest = Convert.ToString(ds.Tables[0].Rows[0]["guest_allowed"]).Trim();
                        LschkNominatn = Convert.ToString(ds.Tables[0].Rows[0]["nomination_allowed"]).Trim();
                        LschkAuto = Convert.ToString(ds.Tables[0].Rows[0]["auto_renewal"]).Trim();
                        LsChkDependent = Convert.ToString(ds.Tables[0].Rows[0]["dependents_allowed"]).Trim();
                        LsChkSpous = Convert.ToString(ds.Tables[0].Rows[0]["spouse_allowed"]).Trim();
                        LsAnthDepn = Convert.ToInt32(ds.Tables[0].Rows[0]["allowed_other_dependents"]);
                        LsCreditLimit = Convert.ToDouble(ds.Tables[0].Rows[0]["credit_allowed"]);
                        LsMemberD = Convert.ToString(ds.Tables[0].Rows[0]["discount_template_member"]).Trim();
                        LsFreeze = Convert.ToString(ds.Tables[0].Rows[0]["frozen_by"]);
                        LiCreditdays = Convert.ToInt32(ds.Tables[0].Rows[0]["credit_days"]);
                        // A null percentage becomes "0.00", so the later save sends a number
                        // string rather than an empty one.
                        if (ds.Tables[0].Rows[0]["interest_annual_percentage"] != DBNull.Value)
                            LsAnnualPercentage = Convert.ToString(ds.Tables[0].Rows[0]["interest_annual_percentage"]);
                        else
                            LsAnnualPercentage = "0.00";
                        LsInterstFeeType = Convert.ToString(ds.Tables[0].Rows[0]["interest_fee_type"]);
                        LsReactivationFeeType = Convert.ToString(ds.Tables[0].Rows[0]["reactivation_fee_type"]);
                        LsReactivationAmount = Convert.ToString(ds.Tables[0].Rows[0]["reactivation_amount"]);
                        LsIneterestCalculatorIndiactor = Convert.ToString(ds.Tables[0].Rows[0]["interest_calc_indicator"]);
                        Lsdep_subscription = Convert.ToString(ds.Tables[0].Rows[0]["dep_subscription_flag"]);
                        LsvisitLimit = Convert.ToString(ds.Tables[0].Rows[0]["visit_restriction_flag"]);
                        Lsenable_ar = Convert.ToString(ds.Tables[0].Rows[0]["enable_ar"]);
                        Lsenable_ar_disable = Convert.ToString(ds.Tables[0].Rows[0]["enable_ar_flag"]);
                        Lscolor_hex_code = Convert.ToString(ds.Tables[0].Rows[0]["color_hex_code"]);
                        Lsmember_id_format = Convert.ToString(ds.Tables[0].Rows[0]["member_id_format"]);
                        Lsextension_period_in_days = Convert.ToString(ds.Tables[0].Rows[0]["extension_period_in_days"]);
                        LsBillingCycle = Convert.ToString(ds.Tables[0].Rows[0]["bill_cycle"]);

                        LsGuestAdultCharges = Convert.ToDouble(ds.Tables[0].Rows[0]["guest_adult_charges"]);

                        LsGuestYouthCharges = Convert.ToDouble(ds.Tables[0].Rows[0]["guest_youth_charges"]);

                        LsGuestChildCharges = Convert.ToDouble(ds.Tables[0].Rows[0]["guest_child_charges"]);

                        LsMaximumOutStandingAmtAllowed = Convert.ToString(ds.Tables[0].Rows[0]["max_outstanding_allowed"]);

                        LsCreditPeriod = Convert.ToString(ds.Tables[0].Rows[0]["credit_period"]);

                        ChkOtherData = Convert.ToString(ds.Tables[0].Rows[0]["other_data_flag"]);
                        MembershipTypeCategory = Convert.ToString(ds.Tables[0].Rows[0]["category_flag"]);
                        DepositOnRenewal = Convert.ToString(ds.Tables[0].Rows[0]["deposit_on_renewal"]);
                        HasOtherDataLinked = Convert.ToString(ds.Tables[0].Rows[0]["has_other_data_linked"]);
                        OtherDataLinkCount = Convert.ToInt32(ds.Tables[0].Rows[0]["other_data_count"]);
                    }
                    if (ds.Tables[1].Rows.Count > 0)
                        ds.Tables[1].TableName = "FacilityTemplates";
                    // An empty code after the load marks a new record: for example, calling with
                    // CODE "" finds no row, LsCode stays "", and both AR flags default to "Y".
                    if (LsCode == "")
                    {
                        Lsenable_ar = "Y";
                        Lsenable_ar_disable = "Y";
                    }
                }
                lbReturn = true;
            }
            catch (Exception e)
            {
                lbReturn = false;
                CatchMessage = e.Message;
            }
            finally
            {
                ds.Dispose();
            }
            return lbReturn;
        }

        /// <summary>
        /// Fetches the facility details for the current code and property and names the first table
        /// Facility. Unlike the browse methods, it returns false when the procedure returns no
        /// tables, without setting CatchMessage.
        /// </summary>
        public Boolean LoadFacility(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            SqlParameter[] sqlParameters = new SqlParameter[2];
            Boolean lbReturn = false;

            sqlParameters[0] = new SqlParameter("@code", SqlDbType.NVarChar, 4);
            sqlParameters[0].Value = LsCode;
            sqlParameters[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameters[1].Value = LsPropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);
                ds = DataHelper.ExecuteDataset(
                                                    CoreCommon.CONNECTION_STRING,
                                                    "clb_settings_fetchmembershiptypeFacidtl_onload",
                                                    sqlParameters
                                                );
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Facility";
                    lbReturn = true;
                }
                else
                {
                    lbReturn = false;
                }
            }
            catch (Exception e)
            {
                lbReturn = false;
                CatchMessage = e.Message;

            }
            return lbReturn;
        }

        /// <summary>
        /// Fetches fee rows for the membershipType argument rather than CODE, and also sends the
        /// instance's dependent-subscription flag. Empty start or end dates are sent as DBNull. The
        /// first table is named MemFees, and the AYC flag is read from the second table. Returns
        /// false with no message when no tables come back.
        /// </summary>
        public Boolean LoadMemFess(string ConfigPath, string LsPropertyID, string membershipType, string startDate, string endDate, string mode, ref DataSet ds, ref string CatchMessage)
        {
            SqlParameter[] sqlParameters = new SqlParameter[6];
            Boolean LbReturn = false;

            sqlParameters[0] = new SqlParameter("@code", SqlDbType.NVarChar, 4);
            sqlParameters[0].Value = membershipType;
            sqlParameters[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameters[1].Value = LsPropertyID;

            sqlParameters[2] = new SqlParameter("@dep_based_subscp", SqlDbType.Char, 1);
            sqlParameters[2].Value = Lsdep_subscription;

            sqlParameters[3] = new SqlParameter("@start_date", SqlDbType.DateTime);
            // An empty string becomes DBNull. A non-empty string is parsed with Convert.ToDateTime
            // under the current culture, and because this runs before the try block, a string that
            // does not parse throws to the caller instead of setting CatchMessage.
            sqlParameters[3].Value = string.IsNullOrEmpty(startDate) ? (object)DBNull.Value : Convert.ToDateTime(startDate);

            sqlParameters[4] = new SqlParameter("@end_date", SqlDbType.DateTime);
            sqlParameters[4].Value = string.IsNullOrEmpty(endDate) ? (object)DBNull.Value : Convert.ToDateTime(endDate);

            sqlParameters[5] = new SqlParameter("@mode", SqlDbType.Char, 1);
            sqlParameters[5].Value = mode;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);
                ds = DataHelper.ExecuteDataset(
                                                    CoreCommon.CONNECTION_STRING,
                                                    "clb_settings_fetchmembershiptypeFeesdtl_onload",
                                                    sqlParameters
                                                    );
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MemFees";
                    LbReturn = true;
                    // Reads the first cell of the second table's first row into LsAycflag, which
                    // AYC_FLAG then exposes.
                    if (ds.Tables[1] != null)
                        LsAycflag = Convert.ToString(ds.Tables[1].Rows[0][0]);
                }
                else
                {
                    LbReturn = false;
                }
            }
            catch (Exception e)
            {
                LbReturn = false;

                CatchMessage = e.Message;
            }
            return LbReturn;
        }

        public Boolean LoadMemFessDates(string ConfigPath, string LsPropertyID, string membershipType, string startDate, string endDate, string flag, ref DataSet ds, ref string CatchMessage)
        {
            SqlParameter[] sqlParameters = new SqlParameter[7];
            Boolean lbReturn = false;

            sqlParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameters[0].Value = LsPropertyID;
            sqlParameters[1] = new SqlParameter("@membership_type", SqlDbType.NVarChar, 20);
            sqlParameters[1].Value = membershipType;
            sqlParameters[2] = new SqlParameter("@start_date", SqlDbType.DateTime);
            sqlParameters[2].Value = string.IsNullOrEmpty(startDate) ? (object)DBNull.Value : Convert.ToDateTime(startDate);
            sqlParameters[3] = new SqlParameter("@end_date", SqlDbType.DateTime);
            sqlParameters[3].Value = string.IsNullOrEmpty(endDate) ? (object)DBNull.Value : Convert.ToDateTime(endDate);
            sqlParameters[4] = new SqlParameter("@flag", SqlDbType.NVarChar, 1);
            sqlParameters[4].Value = flag;
            sqlParameters[5] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            sqlParameters[5].Direction = ParameterDirection.Output;
            sqlParameters[6] = new SqlParameter("@return_status", SqlDbType.Int);
            sqlParameters[6].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);
                ds = DataHelper.ExecuteDataset(
                                                    CoreCommon.CONNECTION_STRING,
                                                    "clb_fetchMemberShipType_fees",
                                                    sqlParameters
                                                    );
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MemFees";
                    lbReturn = true;
                }
                else
                {
                    lbReturn = false;
                }
            }
            catch (Exception e)
            {
                lbReturn = false;

                CatchMessage = e.Message;
            }
            return lbReturn;
        }


        /// <summary>
        /// Fetches rate details for the current code and property and names the first table
        /// MemRate. Returns false with no message when there are no tables.
        /// </summary>
        public Boolean LoadMemRate(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            SqlParameter[] sqlParameters = new SqlParameter[2];
            Boolean LbReturn = false;

            sqlParameters[0] = new SqlParameter("@code", SqlDbType.NVarChar, 4);
            sqlParameters[0].Value = LsCode;
            sqlParameters[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameters[1].Value = LsPropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);
                ds = DataHelper.ExecuteDataset(
                                                    CoreCommon.CONNECTION_STRING,
                                                    "clb_settings_fetchmembershiptypeRatesdtl_onload",
                                                    sqlParameters
                                                    );
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MemRate";
                    LbReturn = true;
                }
                else
                {
                    LbReturn = false;
                }
            }
            catch (Exception e)
            {
                LbReturn = false;

                CatchMessage = e.Message;
            }
            return LbReturn;
        }

        /// <summary>
        /// Fetches visit-limit details for the current code and property. It names the first table
        /// MemFees, the same name LoadMemFess uses, so a caller merging both results must rename
        /// one.
        /// </summary>
        public Boolean LoadMemVisitLimit(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            SqlParameter[] sqlParameters = new SqlParameter[2];
            Boolean LbReturn = false;

            sqlParameters[0] = new SqlParameter("@code", SqlDbType.NVarChar, 4);
            sqlParameters[0].Value = LsCode;
            sqlParameters[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameters[1].Value = LsPropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);
                ds = DataHelper.ExecuteDataset(
                                            CoreCommon.CONNECTION_STRING,
                                            "clb_settings_fetchmembershiptypeVisitlimit_onload",
                                            sqlParameters
                                            );
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MemFees";
                    LbReturn = true;
                }
                else
                {
                    LbReturn = false;
                }
            }
            catch (Exception e)
            {
                LbReturn = false;

                CatchMessage = e.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Fetches the data that the screen needs on load for a property and the instance's
        /// USER_CODE. The first two tables are named Member and Dependent. The loop copies install
        /// flags from each row of the third table, so with several rows the last one wins. The
        /// fourth table's first row, when present, sets CAN_APPROVE_DISC. The method returns true
        /// even if no tables come back.
        /// </summary>
        public Boolean FetchRecordsOnLoad(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            SqlParameter[] parms = new SqlParameter[2];
            Boolean LbReturn = false;
            parms[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            parms[0].Value = PropertyID;

            parms[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            parms[1].Value = LsUserCode;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);
                ds = DataHelper.ExecuteDataset(
                                            CoreCommon.CONNECTION_STRING,
                                            "clb_settings_fetchMemberShipTypeOnLoad",
                                            parms
                                            );
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Member";
                    ds.Tables[1].TableName = "Dependent";
                    foreach (DataRow dr in ds.Tables[2].Rows)
                    {
                        // Both install fields are overwritten on every row, so only the final
                        // row's values survive the loop.
                        LsArInstall = Convert.ToString(dr["control_value_char"]);
                        LswpInstall = Convert.ToString(dr["webprolific_install"]);
                    }
                    if (ds.Tables[3].Rows.Count > 0)
                        LsCanAppvDisc = Convert.ToString(ds.Tables[3].Rows[0]["can_appv_disc"]);
                }
                LbReturn = true;
            }
            catch (Exception e)
            {
                LbReturn = false;
                CatchMessage = e.Message;
            }
            return LbReturn;
        }

        public bool CheckDuplicate(string ConfigPath, string LsPropertyID,  ref string ReturnMessage, ref string CatchMessage)
        {
            SqlParameter[] parms = new SqlParameter[4];
            bool flag = false;
            parms[0] = new SqlParameter("@desc", SqlDbType.NVarChar, 30);
            parms[0].Value = LsDesc;
            parms[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 30);
            parms[1].Value = LsPropertyID;
            parms[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            parms[2].Direction = ParameterDirection.Output;
            parms[3] = new SqlParameter("@return_status", SqlDbType.Int);
            parms[3].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                // Output parameters are read from the same array after the call, so their
                // positions (2 for the message, 3 for the status) must not change.
                DataHelper.ExecuteNonQuery(
                                                CoreCommon.CONNECTION_STRING,
                                                CommandType.StoredProcedure,
                                                "clb_settings_Membershiptype_CheckDuplicate",
                                                parms
                                           );
                // A DBNull status makes Convert.ToInt32 throw. That lands in the catch, so
                // ReturnMessage is then left unchanged.
                if (Convert.ToInt32(parms[3].Value) == 1)
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                ReturnMessage = Convert.ToString(parms[2].Value);
            }
            catch (Exception ex)
            {
                flag = false;
                CatchMessage = ex.Message;
            }
            return flag;
        }
        public bool SaveRecord(string ConfigPath, string LsPropertyID, MemberShipList[] ArgFacilityObj, MemberShipList[] ArgFeeObj, MemberShipList[] ArgIdentityObj, MemberShipList[] ArgRateObj, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean LbReturn = false;
            //Generate XML
            if (GenerateServiceXML(ArgFacilityObj, ArgFeeObj, ArgIdentityObj, ArgRateObj, ref CatchMessage, ref ReturnMessage))
            {
                //Validate
                if (ValidateRecord(ref ReturnMessage))
                {
                    // The array size must match the number of parameters filled below. Outputs sit
                    // at 36 (error text), 37 (status) and 38 (fee description), and those indices
                    // are read after the call, so inserting a parameter means updating them.
                    SqlParameter[] sqlParameters = new SqlParameter[55];
                    sqlParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                    sqlParameters[0].Value = LsPropertyID;

                    sqlParameters[1] = new SqlParameter("@mode", SqlDbType.NVarChar, 1);
                    sqlParameters[1].Value = LsMode;

                    sqlParameters[2] = new SqlParameter("@code", SqlDbType.NVarChar, 4);
                    // Trimming keeps a padded code from a loaded record within the four-character
                    // column.
                    sqlParameters[2].Value = LsCode.Trim();

                    sqlParameters[3] = new SqlParameter("@desc", SqlDbType.NVarChar, 30);
                    sqlParameters[3].Value = LsDesc;

                    sqlParameters[4] = new SqlParameter("@period_in_months", SqlDbType.Int);
                    sqlParameters[4].Value = LiMonth;

                    sqlParameters[5] = new SqlParameter("@period_in_years", SqlDbType.Int);
                    sqlParameters[5].Value = LiYear;

                    sqlParameters[6] = new SqlParameter("@dependents_allowed", SqlDbType.NVarChar, 1);
                    sqlParameters[6].Value = LsChkDependent;

                    sqlParameters[7] = new SqlParameter("@spouse_allowed", SqlDbType.NVarChar, 1);
                    sqlParameters[7].Value = LsChkSpous;

                    sqlParameters[8] = new SqlParameter("@allowed_other_dependents", SqlDbType.Int);
                    sqlParameters[8].Value = LsAnthDepn;

                    sqlParameters[9] = new SqlParameter("@voting_allowed", SqlDbType.NVarChar, 1);
                    sqlParameters[9].Value = LschkVote;

                    sqlParameters[10] = new SqlParameter("@guest_allowed", SqlDbType.NVarChar, 1);
                    sqlParameters[10].Value = LschkGuest;

                    sqlParameters[11] = new SqlParameter("@nomination_allowed", SqlDbType.NVarChar, 1);
                    sqlParameters[11].Value = LschkNominatn;

                    sqlParameters[12] = new SqlParameter("@auto_renewal", SqlDbType.NChar, 1);
                    sqlParameters[12].Value = LschkAuto;

                    sqlParameters[13] = new SqlParameter("@credit_allowed", SqlDbType.NVarChar, 10);
                    // The double credit limit goes to a text parameter, so the provider converts
                    // it to its string form.
                    sqlParameters[13].Value = LsCreditLimit;

                    sqlParameters[14] = new SqlParameter("@discount_template_member", SqlDbType.NVarChar, 4);
                    sqlParameters[14].Value = LsMemberD;

                    sqlParameters[15] = new SqlParameter("@discount_template_dependent", SqlDbType.NVarChar, 4);
                    sqlParameters[15].Value = LsDependentD;

                    sqlParameters[16] = new SqlParameter("@xml_facility", SqlDbType.NText);
                    // GenerateServiceXML leaves a string empty when its array is empty, so an
                    // empty list reaches the procedure as DBNull rather than as an empty XML
                    // document.
                    if (LsXMLFaciMapped.Trim() != "")
                        sqlParameters[16].Value = LsXMLFaciMapped;
                    else
                        sqlParameters[16].Value = DBNull.Value;

                    sqlParameters[17] = new SqlParameter("@xml_fee", SqlDbType.NText);
                    if (LsXMLFeeMapped.Trim() != "")
                        sqlParameters[17].Value = LsXMLFeeMapped;
                    else
                        sqlParameters[17].Value = DBNull.Value;

                    sqlParameters[18] = new SqlParameter("@xml_identity", SqlDbType.NText);
                    if (LsXMLIdentityMapped.Trim() != "")
                        sqlParameters[18].Value = LsXMLIdentityMapped;
                    else
                        sqlParameters[18].Value = DBNull.Value;


                    sqlParameters[19] = new SqlParameter("@xml_rate", SqlDbType.NText);
                    if (LsXMLRateMapped.Trim() != "")
                        sqlParameters[19].Value = LsXMLRateMapped;
                    else
                        sqlParameters[19].Value = DBNull.Value;

                    sqlParameters[20] = new SqlParameter("@freeze", SqlDbType.NVarChar, 1);
                    sqlParameters[20].Value = LsFreeze;

                    sqlParameters[21] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                    sqlParameters[21].Value = LsUserCode;

                    sqlParameters[22] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                    sqlParameters[22].Value = LsMenuId;

                    sqlParameters[23] = new SqlParameter("@can_appv_dis", SqlDbType.Char, 1);
                    sqlParameters[23].Value = LsCanAppvDisc;

                    sqlParameters[24] = new SqlParameter("@credit_days", SqlDbType.Int);
                    sqlParameters[24].Value = LiCreditdays;

                    sqlParameters[25] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                    sqlParameters[25].Value = LsTermId;

                    sqlParameters[26] = new SqlParameter("@interest_calc_indicator", SqlDbType.NChar, 1);
                    sqlParameters[26].Value = LsIneterestCalculatorIndiactor;

                    sqlParameters[27] = new SqlParameter("@interest_effective_date", SqlDbType.DateTime);
                    // A null date is sent as DBNull.
                    if (INTEREST_EFFECT_FROM != null && INTEREST_EFFECT_FROM.HasValue)
                        sqlParameters[27].Value = INTEREST_EFFECT_FROM;
                    else
                        sqlParameters[27].Value = DBNull.Value;


                    sqlParameters[28] = new SqlParameter("@interest_fee_type", SqlDbType.NChar, 8);
                    sqlParameters[28].Value = LsInterstFeeType;

                    sqlParameters[29] = new SqlParameter("@reactivation_fee_type", SqlDbType.NChar, 8);
                    sqlParameters[29].Value = LsReactivationFeeType;

                    sqlParameters[30] = new SqlParameter("@interest_annual_percentage", SqlDbType.NChar, 5);
                    sqlParameters[30].Value = LsAnnualPercentage;

                    sqlParameters[31] = new SqlParameter("@reactivation_amount", SqlDbType.NVarChar, 50);
                    sqlParameters[31].Value = LsReactivationAmount;

                    sqlParameters[32] = new SqlParameter("@dep_subscription", SqlDbType.Char, 1);
                    sqlParameters[32].Value = Lsdep_subscription;

                    sqlParameters[33] = new SqlParameter("@visit_limit", SqlDbType.Char, 1);
                    sqlParameters[33].Value = LsvisitLimit;

                    sqlParameters[34] = new SqlParameter("@xml_visitm", SqlDbType.NText);
                    // These visit strings are only built by GenerateServiceRestricDataXML. In
                    // SaveRecord they carry whatever an earlier visit-restriction save left, or
                    // DBNull if none ran on this instance.
                    if (LsXMLVisitMMapped.Trim() != "")
                        sqlParameters[34].Value = LsXMLVisitMMapped;
                    else
                        sqlParameters[34].Value = DBNull.Value;

                    sqlParameters[35] = new SqlParameter("@xml_visitd", SqlDbType.NText);
                    if (LsXMLVisitDatesMapped.Trim() != "")
                        sqlParameters[35].Value = LsXMLVisitDatesMapped;
                    else
                        sqlParameters[35].Value = DBNull.Value;

                    sqlParameters[36] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    sqlParameters[36].Direction = ParameterDirection.Output;

                    sqlParameters[37] = new SqlParameter("@return_status", SqlDbType.Int);
                    sqlParameters[37].Direction = ParameterDirection.Output;

                    sqlParameters[38] = new SqlParameter("@fee_desc", SqlDbType.VarChar, 50);
                    sqlParameters[38].Direction = ParameterDirection.Output;

                    sqlParameters[39] = new SqlParameter("@is_excel_upload", SqlDbType.Char, 1);
                    // Always an empty string from this screen's save path.
                    sqlParameters[39].Value = "";

                    sqlParameters[40] = new SqlParameter("@enable_ar", SqlDbType.Char, 1);
                    sqlParameters[40].Value = Lsenable_ar;

                    sqlParameters[41] = new SqlParameter("@period_in_days", SqlDbType.Int);
                    sqlParameters[41].Value = LiDays;

                    sqlParameters[42] = new SqlParameter("@color_hex_code", SqlDbType.VarChar, 10);
                    sqlParameters[42].Value = Lscolor_hex_code;

                    sqlParameters[43] = new SqlParameter("@member_id_format", SqlDbType.NVarChar, 510);
                    sqlParameters[43].Value = Lsmember_id_format;

                    sqlParameters[44] = new SqlParameter("@extension_period_in_days", SqlDbType.Int);
                    // Example: "" becomes DBNull, while "30" goes to the Int parameter as 30.
                    sqlParameters[44].Value = string.IsNullOrEmpty(Lsextension_period_in_days) ? (object)DBNull.Value : Lsextension_period_in_days;
                    sqlParameters[45] = new SqlParameter("@billing_cycle", SqlDbType.Char, 1);
                    sqlParameters[45].Value = LsBillingCycle;

                    sqlParameters[46] = new SqlParameter("@guest_adult_charges", SqlDbType.Money);
                    sqlParameters[46].Value = LsGuestAdultCharges;

                    sqlParameters[47] = new SqlParameter("@guest_youth_charges", SqlDbType.Money);
                    sqlParameters[47].Value = LsGuestYouthCharges;

                    sqlParameters[48] = new SqlParameter("@guest_child_charges", SqlDbType.Money);
                    sqlParameters[48].Value = LsGuestChildCharges;

                    sqlParameters[49] = new SqlParameter("@max_outstanding_allowed", SqlDbType.Money);
                    // Example: "" becomes DBNull, while "500.00" goes to the Money parameter as
                    // 500.00.
                    sqlParameters[49].Value = string.IsNullOrEmpty(LsMaximumOutStandingAmtAllowed) ? (object)DBNull.Value : LsMaximumOutStandingAmtAllowed;

                    sqlParameters[50] = new SqlParameter("@credit_period", SqlDbType.VarChar, 5);
                    sqlParameters[50].Value = LsCreditPeriod;

                    sqlParameters[51] = new SqlParameter("@update_credit_limit", SqlDbType.VarChar, 5);
                    sqlParameters[51].Value = LsUpdateMemberDetailsCreditLimit;
                    sqlParameters[52] = new SqlParameter("@other_flag", SqlDbType.Char, 1);
                    sqlParameters[52].Value = ChkOtherData;

                    sqlParameters[53] = new SqlParameter("@membership_category", SqlDbType.Char, 1);
                    sqlParameters[53].Value = MembershipTypeCategory;
                    sqlParameters[54] = new SqlParameter("@deposit_on_renewal", SqlDbType.Char, 1);
                    sqlParameters[54].Value = DepositOnRenewal;

                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                            CoreCommon.GetConnectionString(ConfigPath);
                        DataHelper.ExecuteNonQuery(
                                                        CoreCommon.CONNECTION_STRING,
                                                        CommandType.StoredProcedure,
                                                        "clb_settings_saveMemberShipTypedtls",
                                                        sqlParameters
                                                    );
                        // Status 1 is success. Any other status leaves LbReturn false but still
                        // copies the message and fee description below.
                        if (Convert.ToInt32(sqlParameters[37].Value) == 1)
                        {
                            LbReturn = true;
                            // RET_CODE is set only here, after the procedure confirms the save.
                            LsRetCode = LsCode;
                        }
                        else
                            LbReturn = false;
                        ReturnMessage = Convert.ToString(sqlParameters[36].Value);
                        Lsfee_desc = Convert.ToString(sqlParameters[38].Value);
                    }
                    catch (Exception ex)
                    {
                        LbReturn = false;
                        CatchMessage = ex.Message;
                    }
                }
            }
            else
            {
                LbReturn = false;
            }
            return LbReturn;
        }

        /// <summary>
        /// Builds a fee XML document from ArgFeeObj and saves it for the given membership type and
        /// date range, with a caller-supplied freeze flag, user and flag. This XML wraps every
        /// value in CDATA and carries membership_status, family_flg and fee_count, unlike the fee
        /// XML that SaveRecord builds. Returns true only on status 1.
        /// </summary>
        public Boolean SaveMembershipFeesRecord(string ConfigPath, string LsPropertyID, string MembershipType, string startDate,
                                                string endDate, string userId, string flag, string freeze, MemberShipList[] ArgFeeObj, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean LbReturn = false;
            StringBuilder LsXMLFess = new StringBuilder();

            // The Length check runs outside the try block, so a null array throws to the caller.
            if (ArgFeeObj.Length != 0)
            {
                LsXMLFess.Append("<main><fee>");
                for (int introw = 0; introw < ArgFeeObj.Length; introw++)
                {
                    // Rows with an empty FEE are skipped, but row_id still comes from the array
                    // index. For example, three entries with the middle FEE empty give rows with
                    // row_id 1 and 3.
                    if (ArgFeeObj[introw].FEE != "")
                    {
                        LsXMLFess.Append("<row>");
                        // CDATA sections let values containing characters such as < or & pass
                        // through as text.
                        LsXMLFess.Append("<fee_type><![CDATA[" + Convert.ToString(ArgFeeObj[introw].FEE) + "]]></fee_type>");
                        LsXMLFess.Append("<periodicity><![CDATA[" + Convert.ToString(ArgFeeObj[introw].PERIODOCITY) + "]]></periodicity>");
                        LsXMLFess.Append("<ayc_flag><![CDATA[" + Convert.ToString(ArgFeeObj[introw].AYC_FLAG) + "]]></ayc_flag>");
                        LsXMLFess.Append("<amount><![CDATA[" + Convert.ToString(ArgFeeObj[introw].AMOUNT) + "]]></amount>");
                        LsXMLFess.Append("<cash_disc_flag><![CDATA[" + Convert.ToString(ArgFeeObj[introw].CASHPER_FLAG) + "]]></cash_disc_flag>");
                        LsXMLFess.Append("<cash_disc_value><![CDATA[" + Convert.ToString(ArgFeeObj[introw].CASHPER_VALUE) + "]]></cash_disc_value>");
                        LsXMLFess.Append("<dist_seq><![CDATA[" + Convert.ToString(ArgFeeObj[introw].DISTRIBUTION) + "]]></dist_seq>");
                        LsXMLFess.Append("<admin_charge><![CDATA[" + Convert.ToString(ArgFeeObj[introw].ADMIN_CHARGE) + "]]></admin_charge>");
                        LsXMLFess.Append("<extension_min_amount><![CDATA[" + Convert.ToString(ArgFeeObj[introw].MIN_EXTENSION_AMOUNT) + "]]></extension_min_amount>");
                        LsXMLFess.Append("<membership_status><![CDATA[" + Convert.ToString(ArgFeeObj[introw].MEMBERSHIP_STATUS) + "]]></membership_status>");
                        LsXMLFess.Append("<family_flg><![CDATA[" + Convert.ToString(ArgFeeObj[introw].FAMILY_FLAG) + "]]></family_flg>");
                        LsXMLFess.Append("<fee_count><![CDATA[" + Convert.ToString(ArgFeeObj[introw].FEECOUNT) + "]]></fee_count>");
                        LsXMLFess.Append("<row_id><![CDATA[" + Convert.ToString(introw + 1) + "]]></row_id>");
                        LsXMLFess.Append("</row>");
                    }
                }
                LsXMLFess.Append("</fee></main>");
            }
            // An empty array leaves the string empty. Here it is sent as an empty string, not as
            // DBNull as in SaveRecord.
            LsXMLFeeMapped = LsXMLFess.ToString();
            SqlParameter[] sqlParameters = new SqlParameter[10];
            sqlParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameters[0].Value = LsPropertyID;
            sqlParameters[1] = new SqlParameter("@start_date", SqlDbType.DateTime);
            sqlParameters[2] = new SqlParameter("@end_date", SqlDbType.DateTime);
            sqlParameters[3] = new SqlParameter("@membership_type_code", SqlDbType.NVarChar, 30);
            sqlParameters[3].Value = MembershipType;
            sqlParameters[4] = new SqlParameter("@xml_fee", SqlDbType.NText);
            sqlParameters[4].Value = LsXMLFeeMapped;
            sqlParameters[5] = new SqlParameter("@freeze", SqlDbType.Char);
            sqlParameters[5].Value = freeze;
            sqlParameters[6] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
            sqlParameters[6].Value = userId;
            sqlParameters[7] = new SqlParameter("@flag", SqlDbType.Char, 1);
            sqlParameters[7].Value = flag;
            sqlParameters[8] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            sqlParameters[8].Direction = ParameterDirection.Output;
            sqlParameters[9] = new SqlParameter("@return_status", SqlDbType.Int);
            sqlParameters[9].Direction = ParameterDirection.Output;

            try
            {
                // The dates are converted inside the try block, so an empty or unparsable string
                // is reported through CatchMessage and the method returns false.
                sqlParameters[1].Value = Convert.ToDateTime(startDate);
                sqlParameters[2].Value = Convert.ToDateTime(endDate);
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);
                DataHelper.ExecuteNonQuery(
                                                CoreCommon.CONNECTION_STRING,
                                                CommandType.StoredProcedure,
                                                "clb_saveMemberShipType_fees",
                                                sqlParameters
                                            );
                if (Convert.ToInt32(sqlParameters[9].Value) == 1)
                {
                    LbReturn = true;
                    // Records the instance's CODE, not the MembershipType argument, as the
                    // returned code.
                    LsRetCode = LsCode;
                }
                else
                    LbReturn = false;
                ReturnMessage = Convert.ToString(sqlParameters[8].Value);
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }

        public Boolean SaveMembershipTypeOtherInfo(string ConfigPath, string LsPropertyID, string MembershipType, string userId, string mode, MembershipTypeOtherInfo saveObj, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean LbReturn = false;

            SqlParameter[] sqlParameters = new SqlParameter[14];
            sqlParameters[0] = new SqlParameter("@property_id", SqlDbType.Char, 5);
            sqlParameters[0].Value = LsPropertyID;
            sqlParameters[1] = new SqlParameter("@membership_type", SqlDbType.NVarChar, 10);
            sqlParameters[1].Value = MembershipType;
            sqlParameters[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            sqlParameters[2].Value = userId;
            sqlParameters[3] = new SqlParameter("@mode", SqlDbType.NVarChar, 1);
            sqlParameters[3].Value = mode;

            sqlParameters[4] = new SqlParameter("@field_code", SqlDbType.Char, 6);
            sqlParameters[4].Value = saveObj.fieldCode;
            sqlParameters[5] = new SqlParameter("@data_type", SqlDbType.Char, 50);
            sqlParameters[5].Value = saveObj.dataType;
            sqlParameters[6] = new SqlParameter("@field_list_master_flag", SqlDbType.Char, 1);
            sqlParameters[6].Value = saveObj.fieldListMasterFlag;
            // Size -1 maps to varchar(max), so the field value is not cut to a fixed length.
            sqlParameters[7] = new SqlParameter("@field_value", SqlDbType.VarChar, -1);
            sqlParameters[7].Value = saveObj.fieldValue;
            sqlParameters[8] = new SqlParameter("@is_mandatory", SqlDbType.NVarChar, 5);
            sqlParameters[8].Value = saveObj.isMandatory;
            sqlParameters[9] = new SqlParameter("@field_size", SqlDbType.Int);
            // An empty size becomes 0. A non-numeric size throws from Convert.ToInt32 before the
            // try block, and so does a null saveObj.
            sqlParameters[9].Value = string.IsNullOrEmpty(saveObj.fieldSize) ? 0 : Convert.ToInt32(saveObj.fieldSize);
            sqlParameters[10] = new SqlParameter("@field_description", SqlDbType.VarChar, 250);
            sqlParameters[10].Value = saveObj.fieldDescription;
            sqlParameters[11] = new SqlParameter("@linked_master", SqlDbType.VarChar, 250);
            sqlParameters[11].Value = saveObj.linkedMaster;
            sqlParameters[12] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            sqlParameters[12].Direction = ParameterDirection.Output;
            sqlParameters[13] = new SqlParameter("@return_status", SqlDbType.Int);
            sqlParameters[13].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);
                DataHelper.ExecuteNonQuery(
                                                CoreCommon.CONNECTION_STRING,
                                                CommandType.StoredProcedure,
                                                "clb_save_membership_type_other_info",
                                                sqlParameters
                                            );

                // Reading both outputs before the branch makes ReturnMessage available on success
                // and on failure alike.
                int Rtn = Convert.ToInt32(sqlParameters[13].Value);
                ReturnMessage = Convert.ToString(sqlParameters[12].Value);

                if (Rtn == 1)
                {
                    LbReturn = true;
                    LsRetCode = LsCode;
                }
                else
                    LbReturn = false;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }

        /// <summary>
        /// Fetches other-information fields for a membership type, field code and mode. The status
        /// outputs are declared, but success depends only on whether any table came back, and no
        /// table is renamed.
        /// </summary>
        public Boolean LoadMembershipTypeOtherInfo(string ConfigPath, string LsPropertyID, string membershipType, string fieldCode,
                                                    string mode, ref DataSet ds, ref string CatchMessage)
        {
            Boolean LbReturn = false;

            SqlParameter[] sqlParameters = new SqlParameter[6];

            sqlParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameters[0].Value = LsPropertyID;
            sqlParameters[1] = new SqlParameter("@membership_type", SqlDbType.NVarChar, 10);
            sqlParameters[1].Value = membershipType;

            sqlParameters[2] = new SqlParameter("@field_code", SqlDbType.Char, 6);
            sqlParameters[2].Value = fieldCode;
            sqlParameters[3] = new SqlParameter("@mode", SqlDbType.Char, 1);
            sqlParameters[3].Value = mode;


            sqlParameters[4] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            sqlParameters[4].Direction = ParameterDirection.Output;
            sqlParameters[5] = new SqlParameter("@return_status", SqlDbType.Int);
            sqlParameters[5].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);
                ds = DataHelper.ExecuteDataset(
                                                    CoreCommon.CONNECTION_STRING,
                                                    "clb_fetch_membership_type_other_info",
                                                    sqlParameters
                                                    );
                if (ds.Tables.Count > 0)
                {
                    LbReturn = true;
                }
                else
                {
                    LbReturn = false;
                }
            }
            catch (Exception e)
            {
                LbReturn = false;

                CatchMessage = e.Message;
            }
            return LbReturn;
        }

        /// <summary>
        /// Reads a DataSet from an XML file at filePath into the caller's ds. ds must already be a
        /// DataSet object, because ReadXml is called on it rather than assigned to it. A missing
        /// file leaves ds unchanged, so a fresh empty DataSet then yields false with no
        /// CatchMessage. A file that fails to parse reports through CatchMessage.
        /// </summary>
        public bool LoadMembershipTypeFieldInfo(string filePath, string LsPropertyID, string membershipType, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturn = false;
            try
            {
                if (File.Exists(filePath))
                {
                    // The whole file is read into memory and parsed from a StringReader, which the
                    // using block disposes after ReadXml.
                    using (StringReader stringReader = new StringReader(File.ReadAllText(filePath)))
                    {
                        ds.ReadXml(stringReader);
                    }
                }
                // Tables already in ds from earlier use also count, so a reused DataSet can return
                // true even when the file is missing.
                if (ds.Tables.Count > 0)
                {
                    LbReturn = true;
                }
                else
                {
                    LbReturn = false;
                }
            }
            catch (Exception ex)
            {
                LbReturn = false;

                CatchMessage = ex.Message;
            }
            return LbReturn;
        }

        public Boolean SaveApproveMembersDiscounts(string ConfigPath, string LsPropertyID, ref string ReturnMessage,
                                                   ref string CatchMessage)
        {
            Boolean LbReturn = false;
            SqlParameter[] sqlParameters = new SqlParameter[7];
            sqlParameters[0] = new SqlParameter("@code", SqlDbType.NVarChar, 4);
            sqlParameters[0].Value = LsCode.Trim();
            sqlParameters[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameters[1].Value = LsPropertyID;
            sqlParameters[2] = new SqlParameter("@discount_template_member", SqlDbType.NVarChar, 4);
            sqlParameters[2].Value = LsMemberD;
            sqlParameters[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
            sqlParameters[3].Value = LsUserCode;
            sqlParameters[4] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            sqlParameters[4].Value = LsMenuId;
            sqlParameters[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            sqlParameters[5].Direction = ParameterDirection.Output;
            sqlParameters[6] = new SqlParameter("@return_status", SqlDbType.Int);
            sqlParameters[6].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);
                DataHelper.ExecuteNonQuery(
                                                    CoreCommon.CONNECTION_STRING,
                                                    CommandType.StoredProcedure,
                                                    "clb_settings_saveApproveMemberDiscount",
                                                    sqlParameters
                                            );
                // Output positions 5 (message) and 6 (status) are read back from the array, so the
                // order of the parameters above must be kept.
                if (Convert.ToInt32(sqlParameters[6].Value) == 1)
                {
                    LbReturn = true;
                }
                else
                    LbReturn = false;
                ReturnMessage = Convert.ToString(sqlParameters[5].Value);
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }

        /// <summary>
        /// Same as the member approval, but sends the dependent discount template to the dependent
        /// approval procedure.
        /// </summary>
        public Boolean SaveApproveDependentDiscounts(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            Boolean LbReturn = false;
            SqlParameter[] sqlParameters = new SqlParameter[7];
            sqlParameters[0] = new SqlParameter("@code", SqlDbType.NVarChar, 4);
            sqlParameters[0].Value = LsCode.Trim();
            sqlParameters[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameters[1].Value = LsPropertyID;
            sqlParameters[2] = new SqlParameter("@discount_template_dependent", SqlDbType.NVarChar, 4);
            sqlParameters[2].Value = LsDependentD;
            sqlParameters[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
            sqlParameters[3].Value = LsUserCode;
            sqlParameters[4] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            sqlParameters[4].Value = LsMenuId;
            sqlParameters[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            sqlParameters[5].Direction = ParameterDirection.Output;
            sqlParameters[6] = new SqlParameter("@return_status", SqlDbType.Int);
            sqlParameters[6].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);
                DataHelper.ExecuteNonQuery(
                                               CoreCommon.CONNECTION_STRING,
                                               CommandType.StoredProcedure,
                                               "clb_settings_saveApproveDependentDiscount",
                                               sqlParameters
                                           );
                if (Convert.ToInt32(sqlParameters[6].Value) == 1)
                {
                    LbReturn = true;
                }
                else
                    LbReturn = false;
                ReturnMessage = Convert.ToString(sqlParameters[5].Value);
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }

        /// <summary>
        /// For saving Visit Restrictions
        /// </summary>
        public bool SaveRecord_VisitRestrictions(string ConfigPath, string LsPropertyID, MemberShipList[] ArgVisitMObj, MemberShipList[] ArgVisitDatesObj,
                                                 ref string ReturnMessage, ref string CatchMessage)
        {
            // Builds the two visit-restriction XML strings and then saves them with the current
            // mode, code and user. If XML generation fails, the method returns false without any
            // database call. On status 1, RET_CODE is set to the code.
            Boolean LbReturn = false;
            //Generate XML
            if (GenerateServiceRestricDataXML(ArgVisitMObj, ArgVisitDatesObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] sqlParameters = new SqlParameter[8];
                sqlParameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                sqlParameters[0].Value = LsPropertyID;

                sqlParameters[1] = new SqlParameter("@mode", SqlDbType.NVarChar, 1);
                sqlParameters[1].Value = LsMode;

                sqlParameters[2] = new SqlParameter("@code", SqlDbType.NVarChar, 4);
                sqlParameters[2].Value = LsCode.Trim();

                sqlParameters[3] = new SqlParameter("@xml_visitm", SqlDbType.NText);
                // An empty visit list reaches the procedure as DBNull.
                if (LsXMLVisitMMapped.Trim() != "")
                    sqlParameters[3].Value = LsXMLVisitMMapped;
                else
                    sqlParameters[3].Value = DBNull.Value;

                sqlParameters[4] = new SqlParameter("@xml_visitd", SqlDbType.NText);
                if (LsXMLVisitDatesMapped.Trim() != "")
                    sqlParameters[4].Value = LsXMLVisitDatesMapped;
                else
                    sqlParameters[4].Value = DBNull.Value;


                sqlParameters[5] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                // The user code is trimmed here, unlike in the other save methods.
                sqlParameters[5].Value = LsUserCode.Trim();

                sqlParameters[6] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                sqlParameters[6].Direction = ParameterDirection.Output;

                sqlParameters[7] = new SqlParameter("@return_status", SqlDbType.Int);
                sqlParameters[7].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                        CoreCommon.GetConnectionString(ConfigPath);
                    DataHelper.ExecuteNonQuery(
                                                    CoreCommon.CONNECTION_STRING,
                                                    CommandType.StoredProcedure,
                                                    "clb_settings_saveMemberVisitRestrict",
                                                    sqlParameters
                                                );
                    // As in the other saves, a DBNull status throws inside Convert.ToInt32 and
                    // ends in the catch.
                    if (Convert.ToInt32(sqlParameters[7].Value) == 1)
                    {
                        LbReturn = true;
                        LsRetCode = LsCode;
                    }
                    else
                        LbReturn = false;
                    ReturnMessage = Convert.ToString(sqlParameters[6].Value);
                }
                catch (Exception ex)
                {
                    LbReturn = false;
                    CatchMessage = ex.Message;
                }
            }
            return LbReturn;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Turns the four mapped arrays into XML strings stored in LsXMLFaciMapped, LsXMLFeeMapped,
        /// LsXMLIdentityMapped and LsXMLRateMapped, which SaveRecord then sends. Each document has
        /// a &lt;main&gt; root, one section element and one &lt;row&gt; per kept entry. A null
        /// array throws inside the try block, so the method returns false with CatchMessage set,
        /// and SaveRecord then stops.
        /// </summary>
        private Boolean GenerateServiceXML(MemberShipList[] ArrgFacilityObj, MemberShipList[] ArrgFeeObj, MemberShipList[] ArrgIdenObj, MemberShipList[] ArrgRateObj,
                                                ref string CatchMessage, ref string ReturnMessage)
        {
            Boolean Lbreturn = false;
            Boolean enabled = true;
            StringBuilder clsXMLWriteFaci = new StringBuilder();
            StringBuilder clsXMLWriteFee = new StringBuilder();
            StringBuilder clsXMLWriteIden = new StringBuilder();
            StringBuilder clsXMLWriteRate = new StringBuilder();
            StringBuilder sb = new StringBuilder();
            try
            {
                #region Facility Template Mapped details to XML

                // The facility string is assigned only when the array has entries. With an empty
                // array it keeps its previous value (empty on a fresh instance), whereas the other
                // three strings are reset below.
                if (ArrgFacilityObj.Length != 0)
                {
                    clsXMLWriteFaci.Append("<main><facility>");
                    for (int introw = 0; introw < ArrgFacilityObj.Length; introw++)
                    {
                        // Entries with an empty template id are skipped. row_id is the one-based
                        // array position, so skipped entries leave gaps in the numbering.
                        if (Convert.ToString(ArrgFacilityObj[introw].TEMPLATE_ID) != "")
                        {
                            clsXMLWriteFaci.Append("<row>");
                            clsXMLWriteFaci.Append("<facility_template_id>" +
                                                   Convert.ToString(ArrgFacilityObj[introw].TEMPLATE_ID) +
                                                   "</facility_template_id>");
                            clsXMLWriteFaci.Append("<row_id>" + Convert.ToString(introw + 1) + "</row_id>");
                            clsXMLWriteFaci.Append("</row>");
                        }
                    }
                    clsXMLWriteFaci.Append("</facility></main>");
                    LsXMLFaciMapped = clsXMLWriteFaci.ToString();
                    Lbreturn = true;
                }
                #endregion

                #region Fee Mapped details to XML

                if (ArrgFeeObj.Length != 0)
                {
                    clsXMLWriteFee.Append("<main><fee>");
                    for (int introw = 0; introw < ArrgFeeObj.Length; introw++)
                    {
                        // Fee rows are kept only when FEE is non-empty. Values are written as
                        // plain element text without CDATA.
                        if (ArrgFeeObj[introw].FEE != "")
                        {
                            clsXMLWriteFee.Append("<row>");
                            clsXMLWriteFee.Append("<fee_type>" + Convert.ToString(ArrgFeeObj[introw].FEE) + "</fee_type>");
                            clsXMLWriteFee.Append("<periodicity>" + Convert.ToString(ArrgFeeObj[introw].PERIODOCITY) + "</periodicity>");
                            clsXMLWriteFee.Append("<ayc_flag>" + Convert.ToString(ArrgFeeObj[introw].AYC_FLAG) + "</ayc_flag>");
                            clsXMLWriteFee.Append("<amount>" + Convert.ToString(ArrgFeeObj[introw].AMOUNT) + "</amount>");
                            clsXMLWriteFee.Append("<cash_disc_flag>" + Convert.ToString(ArrgFeeObj[introw].CASHPER_FLAG) + "</cash_disc_flag>");
                            clsXMLWriteFee.Append("<cash_disc_value>" + Convert.ToString(ArrgFeeObj[introw].CASHPER_VALUE) + "</cash_disc_value>");
                            clsXMLWriteFee.Append("<dist_seq>" + Convert.ToString(ArrgFeeObj[introw].DISTRIBUTION) + "</dist_seq>");
                            clsXMLWriteFee.Append("<admin_charge>" + Convert.ToString(ArrgFeeObj[introw].ADMIN_CHARGE) + "</admin_charge>");
                            clsXMLWriteFee.Append("<extension_min_amount>" + Convert.ToString(ArrgFeeObj[introw].MIN_EXTENSION_AMOUNT) + "</extension_min_amount>");
                            // This fee XML carries freeze, while SaveMembershipFeesRecord's
                            // carries membership_status, family_flg and fee_count instead.
                            clsXMLWriteFee.Append("<freeze>" + Convert.ToString(ArrgFeeObj[introw].FREEZE) + "</freeze>");
                            clsXMLWriteFee.Append("<row_id>" + Convert.ToString(introw + 1) + "</row_id>");
                            clsXMLWriteFee.Append("</row>");
                        }
                    }
                    clsXMLWriteFee.Append("</fee></main>");
                }
                // Assigned even when the array is empty, so an empty fee list becomes "" and
                // SaveRecord sends DBNull.
                LsXMLFeeMapped = clsXMLWriteFee.ToString();
                #endregion

                #region Identity Mapped details to XML

                if (ArrgIdenObj.Length != 0)
                {
                    clsXMLWriteIden.Append("<main><Identity>");
                    for (int introw = 0; introw < ArrgIdenObj.Length; introw++)
                    {
                        // Identity rows are kept only when IDENTITY is non-empty, with the
                        // image-required flag alongside.
                        if (ArrgIdenObj[introw].IDENTITY != "")
                        {
                            clsXMLWriteIden.Append("<row>");
                            clsXMLWriteIden.Append("<identity_type>" + Convert.ToString(ArrgIdenObj[introw].IDENTITY) +
                                                   "</identity_type>");
                            clsXMLWriteIden.Append("<img_reqd>" + Convert.ToString(ArrgIdenObj[introw].IMAGE) + "</img_reqd>");
                            clsXMLWriteIden.Append("<row_id>" + Convert.ToString((introw + 1)) + "</row_id>");
                            clsXMLWriteIden.Append("</row>");
                        }
                    }
                    clsXMLWriteIden.Append("</Identity></main>");
                }
                LsXMLIdentityMapped = clsXMLWriteIden.ToString();
                #endregion

                #region Rate Mapped details to XML

                if (ArrgRateObj.Length != 0)
                {
                    clsXMLWriteRate.Append("<main><Rate>");
                    for (int introw = 0; introw < ArrgRateObj.Length; introw++)
                    {
                        // A rate row is kept only when the member rate is set. An entry with only
                        // dependent or guest rates is dropped.
                        if (ArrgRateObj[introw].MEMRATE != "")
                        {
                            clsXMLWriteRate.Append("<row>");
                            clsXMLWriteRate.Append("<property_Id>" + Convert.ToString(ArrgRateObj[introw].PROPERTY_ID) +
                                                   "</property_Id>");
                            clsXMLWriteRate.Append("<member_rate_code>" + Convert.ToString(ArrgRateObj[introw].MEMRATE) +
                                                   "</member_rate_code>");
                            clsXMLWriteRate.Append("<dependent_rate_code>" + Convert.ToString(ArrgRateObj[introw].DEPRATE) +
                                                   "</dependent_rate_code>");
                            clsXMLWriteRate.Append("<guest_rate_code>" + Convert.ToString(ArrgRateObj[introw].GUESTRATE) +
                                                   "</guest_rate_code>");
                            clsXMLWriteRate.Append("<row_id>" + Convert.ToString((introw + 1)) + "</row_id>");
                            clsXMLWriteRate.Append("</row>");
                        }
                    }
                    clsXMLWriteRate.Append("</Rate></main>");
                }
                LsXMLRateMapped = clsXMLWriteRate.ToString();
                #endregion

                // Reaching this point means all four strings were built, so the method succeeds.
                Lbreturn = true;

                if (sb.ToString().Trim() != string.Empty)
                {
                    Lbreturn = false;
                    ReturnMessage = sb.ToString().Trim();
                }

                if (!enabled)
                    Lbreturn = false;
            }
            catch (System.Exception xc)
            {
                CatchMessage = xc.Message;
                Lbreturn = false;
            }
            return Lbreturn;
        }

        /// <summary>
        /// Builds the visit-count XML (visitm) and the visit-date XML (visitd) into
        /// LsXMLVisitMMapped and LsXMLVisitDatesMapped. Both strings are reassigned on every call,
        /// so an empty array clears the previous value. A null array throws inside the try block
        /// and returns false with CatchMessage set.
        /// </summary>
        private Boolean GenerateServiceRestricDataXML(MemberShipList[] ArrgVisitMObj, MemberShipList[] ArrgVisitDatesObj,
                                                        ref string CatchMessage, ref string ReturnMessage)
        {
            Boolean Lbreturn = false;
            Boolean enabled = true;
            StringBuilder clsXMLWriteVisitM = new StringBuilder();
            StringBuilder clsXMLWriteVisitDates = new StringBuilder();
            StringBuilder sb = new StringBuilder();
            try
            {
                if (ArrgVisitMObj.Length != 0)
                {
                    clsXMLWriteVisitM.Append("<main><visitm>");
                    for (int introw = 0; introw < ArrgVisitMObj.Length; introw++)
                    {
                        // A visit-count row is kept only when its unit is non-empty. row_id
                        // follows the array position, so skipped entries leave gaps.
                        if (ArrgVisitMObj[introw].UNIT_M != "")
                        {
                            clsXMLWriteVisitM.Append("<row>");
                            clsXMLWriteVisitM.Append("<property_Id>" + Convert.ToString(ArrgVisitMObj[introw].PROPERTY_ID) +
                                                   "</property_Id>");
                            clsXMLWriteVisitM.Append("<countm>" + Convert.ToString(ArrgVisitMObj[introw].CNTR_M) +
                                                   "</countm>");
                            clsXMLWriteVisitM.Append("<unitm>" + Convert.ToString(ArrgVisitMObj[introw].UNIT_M) +
                                                   "</unitm>");
                            clsXMLWriteVisitM.Append("<weekm>" + Convert.ToString(ArrgVisitMObj[introw].WEEKCNT_M) +
                                                   "</weekm>");
                            clsXMLWriteVisitM.Append("<weekendm>" + Convert.ToString(ArrgVisitMObj[introw].WEEKENDCNT_M) +
                                                   "</weekendm>");
                            clsXMLWriteVisitM.Append("<totalm>" + Convert.ToString(ArrgVisitMObj[introw].TOTAL_M) +
                                                   "</totalm>");
                            clsXMLWriteVisitM.Append("<proratam>" + Convert.ToString(ArrgVisitMObj[introw].PRORATA_FLGM) +
                                                   "</proratam>");
                            clsXMLWriteVisitM.Append("<freezem>" + Convert.ToString(ArrgVisitMObj[introw].FREEZE) +
                                                   "</freezem>");
                            clsXMLWriteVisitM.Append("<row_id>" + Convert.ToString((introw + 1)) + "</row_id>");
                            clsXMLWriteVisitM.Append("</row>");
                        }
                    }
                    clsXMLWriteVisitM.Append("</visitm></main>");
                }
                LsXMLVisitMMapped = clsXMLWriteVisitM.ToString();
                #region visited datesmapping

                if (ArrgVisitDatesObj.Length != 0)
                {
                    clsXMLWriteVisitDates.Append("<main><visitd>");
                    for (int introw = 0; introw < ArrgVisitDatesObj.Length; introw++)
                    {
                        // A date row is kept only when FROM_DATE is non-empty. The dates are
                        // written as the caller supplied them, without parsing.
                        if (ArrgVisitDatesObj[introw].FROM_DATE != "")
                        {
                            clsXMLWriteVisitDates.Append("<row>");
                            clsXMLWriteVisitDates.Append("<property_Id>" + Convert.ToString(ArrgVisitDatesObj[introw].PROPERTY_ID) + "</property_Id>");
                            clsXMLWriteVisitDates.Append("<countd>" + Convert.ToString(ArrgVisitDatesObj[introw].CNTR_D) + "</countd>");
                            clsXMLWriteVisitDates.Append("<weekd>" + Convert.ToString(ArrgVisitDatesObj[introw].WEEKCNT_D) + "</weekd>");
                            clsXMLWriteVisitDates.Append("<weekendd>" + Convert.ToString(ArrgVisitDatesObj[introw].WEEKENDCNT_D) + "</weekendd>");
                            clsXMLWriteVisitDates.Append("<totald>" + Convert.ToString(ArrgVisitDatesObj[introw].TOTAL_D) + "</totald>");
                            clsXMLWriteVisitDates.Append("<proratad>" + Convert.ToString(ArrgVisitDatesObj[introw].PRORATA) + "</proratad>");
                            clsXMLWriteVisitDates.Append("<fromd>" + Convert.ToString(ArrgVisitDatesObj[introw].FROM_DATE) + "</fromd>");
                            clsXMLWriteVisitDates.Append("<todatem>" + Convert.ToString(ArrgVisitDatesObj[introw].TO_DATE) + "</todatem>");
                            // Date rows always carry "N" for freezem, regardless of any FREEZE
                            // value on the entry.
                            clsXMLWriteVisitDates.Append("<freezem>N</freezem>");
                            clsXMLWriteVisitDates.Append("<row_id>" + Convert.ToString((introw + 1)) + "</row_id>");
                            clsXMLWriteVisitDates.Append("</row>");
                        }
                    }
                    clsXMLWriteVisitDates.Append("</visitd></main>");
                }
                LsXMLVisitDatesMapped = clsXMLWriteVisitDates.ToString();
                #endregion
                // Reaching this point means both strings were built.
                Lbreturn = true;

                if (sb.ToString().Trim() != string.Empty)
                {
                    Lbreturn = false;
                    ReturnMessage = sb.ToString().Trim();
                }
                if (!enabled)
                    Lbreturn = false;
            }
            catch (System.Exception xc)
            {
                CatchMessage = xc.Message;
                Lbreturn = false;
            }
            return Lbreturn;
        }

        /// <summary>
        /// The only rule checked is a non-blank description. Failures are collected as message
        /// codes joined by "|". With a single check the result is just "356"; for example, NAME "
        /// " trims to empty and yields ReturnMessage "356". On success ReturnMessage is left
        /// untouched.
        /// </summary>
        private Boolean ValidateRecord(ref string ReturnMessage)
        {
            Boolean LbReturn = true;
            StringBuilder LsMessage = new StringBuilder();

            if (LsDesc.Trim() == string.Empty)
            {
                LbReturn = false;
                // The separator goes in only when a code is already present, so several failed
                // checks would give codes joined like "356|...".
                if (LsMessage.ToString().Trim() != string.Empty)
                    LsMessage.Append("|");
                LsMessage.Append("356");
            }

            if (!LbReturn)
                ReturnMessage = LsMessage.ToString();

            return LbReturn;
        }
        #endregion
    }
}
