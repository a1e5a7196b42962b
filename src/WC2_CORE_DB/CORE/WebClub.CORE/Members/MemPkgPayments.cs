/*
 * Holds one member package payment as a flat set of properties and moves it to and from SQL Server
 * through stored procedures called via DataHelper. Callers fill the properties, then call a save,
 * void or reverse method. Each of those runs ValidateRecord, builds a positional SqlParameter
 * array and runs its procedure. On a return status of 1 it copies output parameters such as
 * account id, sequence number and folio number back into the fields. SEQ_NO filled this way then
 * feeds UpdateFOTransactionFlag and FailedFOPosting, so those come after a successful save, void
 * or reverse, or after the caller sets SEQ_NO. All database calls share the static
 * CoreCommon.CONNECTION_STRING, loaded from ConfigPath only while it is empty.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;
namespace WebClub.CORE.Members
{
    /// <summary>
    /// One instance carries one payment's data in and the procedure's outputs back out. Outputs
    /// from an earlier successful call stay in the fields until another successful call overwrites
    /// them, so a reused instance can still hold a previous SEQ_NO or account id.
    /// </summary>
    public class MemPkgPayments
    {
        /// <summary>
        /// The integer and double fields have no initializer and start at 0, so PROFILE_ID,
        /// QUANTITY, SEQ_NO and TRAN_SEQ_NO reach the database as 0 unless a property or an earlier
        /// call has set them.
        /// </summary>
        private int LiProfileId;
        private double LdblRate;
        private int LiQuantity;
        private int LiProfile_Id;
        private int LiSeqNo;
        private int LiTranSeqNo;
        /// <summary>
        /// Sets nothing beyond the field initializers; every field keeps its declared default until
        /// a property setter or a successful database call changes it.
        /// </summary>
        public MemPkgPayments()
        {

        }
        private string LsMemId = String.Empty;
        public string MEMBER_ID
        {
            get { return LsMemId; }
            set { LsMemId = value; }
        }
        private string LsPkgName = String.Empty;
        public string PKGNAME
        {
            get { return LsPkgName; }
            set { LsPkgName = value; }
        }
        private string LsPkgId = String.Empty;
        public string PKGID
        {
            get { return LsPkgId; }
            set { LsPkgId = value; }
        }

        public int PROFILE_ID
        {
            get { return LiProfileId; }
            set { LiProfileId = value; }
        }

        /// <summary>
        /// The 01Jan1900 default marks a date as not set. Where a method compares a date field with
        /// this same value, it sends DBNull instead of the date. ValidateRecord reports a missing
        /// pay, expiry or cheque date by the same test.
        /// </summary>
        private DateTime LdtFrmDt = Convert.ToDateTime("01Jan1900");
        public DateTime FROMDT
        {
            get { return LdtFrmDt; }
            set { LdtFrmDt = value; }
        }
        private DateTime LdtTodt = Convert.ToDateTime("01Jan1900");
        public DateTime TODT
        {
            get { return LdtTodt; }
            set { LdtTodt = value; }
        }

        public double RATE
        {
            get { return LdblRate; }
            set { LdblRate = value; }
        }
        private string LspackageID = String.Empty;
       
        private string Lsperiodicity = String.Empty;
        public string PERIODICITY
        {
            get { return Lsperiodicity; }
            set { Lsperiodicity = value; }
        }

        public int QUANTITY
        {
            get { return LiQuantity; }
            set { LiQuantity = value; }
        }
        private string LsPropertyID = String.Empty;
        public string PROPERTY_ID
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }
        }
        private string LsMemType = String.Empty;
        public string MEMBERSHIP_TYPE
        {
            get { return LsMemType; }
            set { LsMemType = value; }
        }

        private string LsReceiptNo = String.Empty;
        public string RECEIPT_NO
        {
            get { return LsReceiptNo; }
            set { LsReceiptNo = value; }
        }

        private string LsClubId = String.Empty;
        public string CLUB_ID
        {
            get { return LsClubId; }
            set { LsClubId = value; }
        }
        private string LsClubName = String.Empty;
        public string CLUB_NAME
        {
            get { return LsClubName; }
            set { LsClubName = value; }
        }
        private string LsFeetype = String.Empty;
        public string FEE_TYPE
        {
            get { return LsFeetype; }
            set { LsFeetype = value; }
        }
        private string LsFeedesc = String.Empty;
        public string FEE_DESC
        {
            get { return LsFeedesc; }
            set { LsFeedesc = value; }
        }
        private string LsFeeAmount = String.Empty;
        public string FEE_AMOUNT
        {
            get { return LsFeeAmount; }
            set { LsFeeAmount = value; }
        }
        /// <summary>
        /// Drives ValidateRecord. 'CASH' needs no extra details, 'CHEQ' needs a cheque number and
        /// date, and any other non-blank value is treated as a card payment. The tests use the
        /// trimmed text and ordinal string equality, so 'cash' in lower case falls into the card
        /// branch and needs card details.
        /// </summary>
        private string LsPaymentMode = String.Empty;
        public string PAYMENT_MODE
        {
            get { return LsPaymentMode; }
            set { LsPaymentMode = value; }
        }
        private string LsPaymentMode_desc = String.Empty;
        public string PAYMENT_MODE_DESC
        {
            get { return LsPaymentMode_desc; }
            set { LsPaymentMode_desc = value; }
        }
        /// <summary>
        /// Kept as text and assigned straight to a Money parameter. ValidateRecord checks only that
        /// it is not blank, so any conversion to Money happens when the procedure runs. A failure
        /// there is reported through CatchMessage.
        /// </summary>
        private string LsReceivedAmount = String.Empty;
        public string RECEIVED_AMOUNT
        {
            get { return LsReceivedAmount; }
            set { LsReceivedAmount = value; }
        }
        /// <summary>
        /// Required by ValidateRecord. Leaving it at 01Jan1900 makes every save, void and reverse
        /// stop before reaching the database.
        /// </summary>
        private DateTime LdtPayDate = Convert.ToDateTime("01Jan1900");
        public DateTime PAYMENT_DATE
        {
            get { return LdtPayDate; }
            set { LdtPayDate = value; }
        }
        private DateTime LdtFromDate = Convert.ToDateTime("01Jan1900");
        public DateTime FROM_DATE
        {
            get { return LdtFromDate; }
            set { LdtFromDate = value; }
        }
        private DateTime LdtToDate = Convert.ToDateTime("01Jan1900");
        public DateTime TO_DATE
        {
            get { return LdtToDate; }
            set { LdtToDate = value; }
        }
        private string LsAmountPaidTillDate = String.Empty;
        public string AMOUNT_PAID_TILLDATE
        {
            get { return LsAmountPaidTillDate; }
            set { LsAmountPaidTillDate = value; }
        }
        private string LsBalanceAmount = String.Empty;
        public string BALANCE_AMOUNT
        {
            get { return LsBalanceAmount; }
            set { LsBalanceAmount = value; }
        }
        private string LsCreditCardNo = String.Empty;
        public string CREDIT_CARDNO
        {
            get { return LsCreditCardNo; }
            set { LsCreditCardNo = value; }
        }
        /// <summary>
        /// Card expiry. For card modes ValidateRecord needs it set and not earlier than today. For
        /// every mode it also needs it no later than PKG_EXPIRY_DATE.
        /// </summary>
        private DateTime LdtExpDate = Convert.ToDateTime("01Jan1900");
        public DateTime EXP_DATE
        {
            get { return LdtExpDate; }
            set { LdtExpDate = value; }
        }
        private string LsHolderName = String.Empty;
        public string HOLDER_NAME
        {
            get { return LsHolderName; }
            set { LsHolderName = value; }
        }
        private string LsChequeNo = String.Empty;
        public string CHEQUE_NO
        {
            get { return LsChequeNo; }
            set { LsChequeNo = value; }
        }
        private DateTime LdtChequedate = Convert.ToDateTime("01Jan1900");
        public DateTime CHEQUE_DATE
        {
            get { return LdtChequedate; }
            set { LdtChequedate = value; }
        }
        private string LsRemarks = String.Empty;
        public string REMARKS
        {
            get { return LsRemarks; }
            set { LsRemarks = value; }
        }
        private string LsMenuId = String.Empty;
        public string MENU_ID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }
        private string LsUserId = String.Empty;
        public string USER_ID
        {
            get { return LsUserId; }
            set { LsUserId = value; }
        }

        private string LsCallFrom = String.Empty;
        public string CALL_FROM
        {
            get { return LsCallFrom; }
            set { LsCallFrom = value; }
        }
        private string LsFeeFlag = String.Empty;
        public string FEE_FLAG
        {
            get { return LsFeeFlag; }
            set { LsFeeFlag = value; }
        }
        private DateTime LdtBusinessDate = Convert.ToDateTime("01Jan1900");
        public DateTime BUSINESS_DATE 
        {
            get { return LdtBusinessDate; }
            set { LdtBusinessDate = value; }
        }
        private string LsDueAmount = String.Empty;
        public string DUE_AMOUNT
        {
            get { return LsDueAmount; }
            set { LsDueAmount = value; }
        }
        private string LsPaidAmount = String.Empty;
        public string PAID_AMOUNT
        {
            get { return LsPaidAmount; }
            set { LsPaidAmount = value; }
        }
        private string LsAccountId = String.Empty;
        public string ACCOUNT_ID
        {
            get { return LsAccountId; }
            set { LsAccountId = value; }
        }
        public int SEQ_NO
        {
            get { return LiSeqNo; }
            set { LiSeqNo = value; }
        }
        private string Lsfoliono = String.Empty;
        public string FOLIO_NO
        {
            get { return Lsfoliono; }
            set { Lsfoliono = value; }
        }
        private string LsPostTaxes = String.Empty;
        public string POST_TAXES
        {
            get { return LsPostTaxes; }
            set { LsPostTaxes = value; }
        }
        private string LsShiftNo = String.Empty;
        public string SHIFT_NO
        {
            get { return LsShiftNo; }
            set { LsShiftNo = value; }
        }
        private string LsFxCode = String.Empty;
        public string FX_CODE
        {
            get { return LsFxCode; }
            set { LsFxCode = value; }
        }
        private string LsChargeCode = String.Empty;
        public string CHARGE_CODE
        {
            get { return LsChargeCode; }
            set { LsChargeCode = value; }
        }
        private string LsFOInstall = String.Empty;
        public string FOINSTALL
        {
            get { return LsFOInstall; }
            set { LsFOInstall = value; }
        }
        private string LsMemberID = String.Empty;
        public string MAIN_SEQ_NO
        {
            get { return LsMainSeqNo; }
            set { LsMainSeqNo = value; }
        }
        private string LsMainSeqNo = String.Empty;
        private string LsTerm_ID = String.Empty;
        public string TERM_ID
        {
            get { return LsTerm_ID; }
            set { LsTerm_ID = value; }
        }
        public int TRAN_SEQ_NO
        {
            get { return LiTranSeqNo; }
            set { LiTranSeqNo = value; }
        }
        /// <summary>
        /// SOURCE, DESC and DATA are read only by FO_XML_LOG. DATA goes out as NText and so can
        /// carry a large payload, while SOURCE and DESC go out as NVarChar(10).
        /// </summary>
        private string Lssource = String.Empty;
        public string SOURCE
        {
            get { return Lssource; }
            set { Lssource = value; }
        }
        private string LsSeqNo = String.Empty;
        private string Lsdesc = String.Empty;
        public string DESC
        {
            get { return Lsdesc; }
            set { Lsdesc = value; }
        }
        private string Lsdata = String.Empty;
        public string DATA
        {
            get { return Lsdata; }
            set { Lsdata = value; }
        }

        private string LsPgName = String.Empty;
        public string PAGENAME
        {
            get { return LsPgName; }
            set { LsPgName = value; }
        }

        /// <summary>
        /// Defaults far in the future so that ValidateRecord's package-expiry check passes for any
        /// realistic card expiry. For example, a card expiring 31Dec2030 against the 01Jan2090
        /// default adds no error, while setting this to 01Jan2030 makes that card fail with code
        /// 582.
        /// </summary>
        private DateTime Ldtpkgexp = Convert.ToDateTime("01Jan2090");
        public DateTime PKG_EXPIRY_DATE
        {
            get { return Ldtpkgexp; }
            set { Ldtpkgexp = value; }
        }


        /// <summary>
        /// Saves a package payment through clb_profile_savepackage_payments and returns true only
        /// when validation passes and the procedure returns status 1. A validation failure leaves
        /// the pipe-joined codes in ReturnMessage and never reaches the database. Exceptions set
        /// CatchMessage instead. LsPropertyID here is the argument, not the field.
        /// </summary>
        public bool SaveMemPackagePayment(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            // Stays false on every path except a status of 1, including validation failure, where
            // neither catch runs.
            bool flag = false;
            try
            {
                // Validation runs inside the outer try, so an exception it throws, such as Trim on
                // a property set to null, is reported through CatchMessage rather than escaping.
                if (ValidateRecord(ref ReturnMessage))
                {
                    // The indexes matter: after execution the outputs are read back by position,
                    // so inserting or reordering a parameter means updating the p[n] reads after
                    // the call and the array size of 35.
                    SqlParameter[] p = new SqlParameter[35];
                    p[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 10);
                    p[0].Value = LsMemId;
                    p[1] = new SqlParameter("@Club_Id", SqlDbType.NChar, 5);
                    p[1].Value = LsClubId;
                    p[2] = new SqlParameter("@Package_Id", SqlDbType.NChar, 5);
                    p[2].Value = LsPkgId;
                    // FROM_DATE and the package expiry are sent as held, without the
                    // 01Jan1900-to-DBNull mapping applied to the payment, expiry and cheque dates
                    // below.
                    p[3] = new SqlParameter("@from_date", SqlDbType.DateTime);
                    p[3].Value = LdtFromDate;
                    p[4] = new SqlParameter("@pck_exp_date", SqlDbType.DateTime);
                    p[4].Value = Ldtpkgexp;
                    p[5] = new SqlParameter("@pmt_type", SqlDbType.NVarChar, 4);
                    p[5].Value = LsPaymentMode;
                    p[6] = new SqlParameter("@received_amount", SqlDbType.Money);
                    p[6].Value = LsReceivedAmount;
                    p[7] = new SqlParameter("@pmt_date", SqlDbType.DateTime);
                    // An unset payment date becomes SQL NULL; the same pattern applies to the card
                    // expiry and cheque date.
                    if (LdtPayDate == Convert.ToDateTime("01Jan1900"))
                        p[7].Value = System.DBNull.Value;
                    else
                        p[7].Value = LdtPayDate;
                    p[8] = new SqlParameter("@cr_card_no", SqlDbType.NVarChar, 20);
                    p[8].Value = LsCreditCardNo;
                    p[9] = new SqlParameter("@exp_date", SqlDbType.DateTime);
                    if (LdtExpDate == Convert.ToDateTime("01Jan1900"))
                        p[9].Value = System.DBNull.Value;
                    else
                        p[9].Value = LdtExpDate;
                    p[10] = new SqlParameter("@card_Holder_name", SqlDbType.NVarChar, 100);
                    p[10].Value = LsHolderName;
                    p[11] = new SqlParameter("@cheq_no", SqlDbType.NVarChar, 20);
                    p[11].Value = LsChequeNo;
                    p[12] = new SqlParameter("@cheq_date", SqlDbType.DateTime);
                    if (LdtChequedate == Convert.ToDateTime("01Jan1900"))
                        p[12].Value = System.DBNull.Value;
                    else
                        p[12].Value = LdtChequedate;
                    p[13] = new SqlParameter("@remarks", SqlDbType.NVarChar, 100);
                    p[13].Value = null;
                    p[14] = new SqlParameter("@call_from", SqlDbType.NVarChar, 5);
                    p[14].Value = LsCallFrom;
                    p[15] = new SqlParameter("@fee_flag", SqlDbType.NVarChar, 5);
                    p[15].Value = LsFeeFlag;
                    p[16] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                    p[16].Value = LsUserId;
                    p[17] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                    p[17].Value = LsMenuId;
                    // This is the method's LsPropertyID argument, which hides the field of the
                    // same name.
                    p[18] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                    p[18].Value = LsPropertyID;
                    p[19] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 100);
                    p[19].Value = LsReceiptNo;
                    // Input-output, so it carries RECEIPT_NO in and comes back with the receipt
                    // number the procedure sets. On success that returned value replaces
                    // RECEIPT_NO. @receipt_no at index 19 also carries RECEIPT_NO, but as input
                    // only.
                    p[20] = new SqlParameter("@pay_receipt_no", SqlDbType.NVarChar, 50);
                    p[20].Value = LsReceiptNo;
                    p[20].Direction = ParameterDirection.InputOutput;
                    // Indexes 21 through 29 are output-only and carry no value in. The procedure
                    // fills them, and they are copied into the matching fields only when the
                    // status is 1.
                    p[21] = new SqlParameter("@account_id", SqlDbType.NVarChar, 20);
                    p[21].Direction = ParameterDirection.Output;
                    p[22] = new SqlParameter("@seq_no", SqlDbType.BigInt);
                    p[22].Direction = ParameterDirection.Output;
                    p[23] = new SqlParameter("@foliono", SqlDbType.NVarChar, 20);
                    p[23].Direction = ParameterDirection.Output;
                    p[24] = new SqlParameter("@posttaxes", SqlDbType.Char, 1);
                    p[24].Direction = ParameterDirection.Output;
                    p[25] = new SqlParameter("@shiftno", SqlDbType.NVarChar, 20);
                    p[25].Direction = ParameterDirection.Output;
                    p[26] = new SqlParameter("@fx_code", SqlDbType.NVarChar, 4);
                    p[26].Direction = ParameterDirection.Output;
                    p[27] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 50);
                    p[27].Direction = ParameterDirection.Output;
                    p[28] = new SqlParameter("@foinstall", SqlDbType.Char, 1);
                    p[28].Direction = ParameterDirection.Output;
                    p[29] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
                    p[29].Direction = ParameterDirection.Output;
                    p[30] = new SqlParameter("@term_id", SqlDbType.VarChar, 50);
                    p[30].Value = LsTerm_ID;

                    p[31] = new SqlParameter("@businessdate", SqlDbType.DateTime);
                    p[31].Direction = ParameterDirection.Output;

                    // The text of PAGENAME is sent as a Char(1) flag.
                    p[32] = new SqlParameter("@renew", SqlDbType.Char, 1);
                    p[32].Value = LsPgName;

                    // The last two parameters carry the procedure's result: @error_code becomes
                    // ReturnMessage and @return_status decides success.
                    p[33] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    p[33].Direction = ParameterDirection.Output;
                    p[34] = new SqlParameter("@return_status", SqlDbType.Int);
                    p[34].Direction = ParameterDirection.Output;
                    try
                    {
                        // GetConnectionString is called only while the shared connection string is
                        // empty. Once it is non-empty, ConfigPath has no effect here or in any
                        // other method of this class.
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                            CoreCommon.GetConnectionString(ConfigPath);

                        // DataHelper runs the procedure with this array, and output values are
                        // read from the same SqlParameter objects afterwards.
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_savepackage_payments", p);


                        // Only a status of exactly 1 counts as success. A DBNull status makes
                        // Convert.ToInt32 throw, and the catch below turns that into false.
                        if (Convert.ToInt32(p[34].Value) == 1)
                        {
                            flag = true;
                            // This copies back the input @member_id, so it holds the MEMBER_ID
                            // value that was sent.
                            LsMemberID = Convert.ToString(p[0].Value);
                            LsReceiptNo = Convert.ToString(p[20].Value);
                            LsAccountId = Convert.ToString(p[21].Value);
                            // Convert.ToInt32 throws on a DBNull sequence number, which moves
                            // control to the catch and returns false even though the procedure
                            // itself reported success. Fields already copied above this line keep
                            // their new values.
                            LiSeqNo = Convert.ToInt32(p[22].Value);
                            Lsfoliono = Convert.ToString(p[23].Value);
                            LsPostTaxes = Convert.ToString(p[24].Value);
                            LsShiftNo = Convert.ToString(p[25].Value);
                            LsFxCode = Convert.ToString(p[26].Value);
                            LsChargeCode = Convert.ToString(p[27].Value);
                            LsFOInstall = Convert.ToString(p[28].Value);
                            // Convert.ToDateTime also throws on DBNull, with the same effect as a
                            // null sequence number.
                            LdtBusinessDate = Convert.ToDateTime(p[31].Value);
                        }
                        else
                        {
                            flag = false;
                        }
                        // Set after every run of the procedure, success or not, so callers get the
                        // procedure's message in both cases.
                        ReturnMessage = Convert.ToString(p[33].Value);
                    }
                    catch (Exception ex)
                    {
                        // Catches failures from the database call and from converting its outputs;
                        // any output fields copied before the failure are left as they are.
                        flag = false;
                        CatchMessage = ex.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures before the database call, such as from ValidateRecord.
                flag = false;
                CatchMessage = ex.Message;
            }
            return flag;
        }

        /// <summary>
        /// Lists payments for PROFILE_ID through clb_profile_fetchPayment, filtered by club, fee
        /// type, optional date range, RECEIPT_NO and the pay flag argument. The first table of ds
        /// is renamed "PaymentList". The method returns true whenever no exception occurs, even if
        /// no tables come back, and it never assigns ReturnMessage.
        /// </summary>
        public bool FetchPaymentList(string ConfigPath, string LsPayFlag, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool flag = false;
            SqlParameter[] p = new SqlParameter[7];
            p[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
            p[0].Value = LiProfileId;
            p[1] = new SqlParameter("@club_id", SqlDbType.NVarChar, 30);
            p[1].Value = LsClubId;
            p[2] = new SqlParameter("@fee_type", SqlDbType.NVarChar, 4);
            p[2].Value = LsFeetype;
            p[3] = new SqlParameter("@from_date", SqlDbType.DateTime);
            // An unset FROM_DATE or TO_DATE is sent as NULL, so either end of the range can be
            // left open.
            if (LdtFromDate == Convert.ToDateTime("01Jan1900"))
                p[3].Value = System.DBNull.Value;
            else
                p[3].Value = LdtFromDate;
            p[4] = new SqlParameter("@to_date", SqlDbType.DateTime);
            if (LdtToDate == Convert.ToDateTime("01Jan1900"))
                p[4].Value = System.DBNull.Value;
            else
                p[4].Value = LdtToDate;
            p[5] = new SqlParameter("@receiptno", SqlDbType.NVarChar, 20);
            p[5].Value = LsReceiptNo;
            p[6] = new SqlParameter("@payflag", SqlDbType.NVarChar, 2);
            // The pay flag comes from the argument, not from a property, and is limited to
            // NVarChar(2).
            p[6].Value = LsPayFlag;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                // This overload of ExecuteDataset receives no CommandType. If it throws, ds keeps
                // whatever the caller passed in.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchPayment", p);
                // Renamed only when a table exists, so a caller looking up "PaymentList" must
                // allow for it being absent.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PaymentList";
                }
                flag = true;
            }
            catch (Exception ex)
            {
                flag = false;
                CatchMessage = ex.Message;
            }
            return flag;
        }

        /// <summary>
        /// Fetches package usage dates through clb_profile_fetchPackageUsage for PROFILE_ID, the
        /// PROPERTY_ID field, PKGID, PERIODICITY and QUANTITY. The first table is renamed
        /// "PackageUsageDates". It returns true whenever no exception occurs and never assigns
        /// ReturnMessage.
        /// </summary>
        public bool FetchMemberPackageusage(string ConfigPath, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool flag = false;
            SqlParameter[] p = new SqlParameter[5];
            p[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            p[0].Value = LiProfileId;
            p[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            // The field is used here, since this method takes no property argument.
            p[1].Value = LsPropertyID;
            p[2] = new SqlParameter("@package_id", SqlDbType.NVarChar, 4);
            p[2].Value = LsPkgId;
            p[3] = new SqlParameter("@periodicity", SqlDbType.NChar, 2);
            p[3].Value = Lsperiodicity;
            p[4] = new SqlParameter("@quantity", SqlDbType.Int);
            p[4].Value = LiQuantity;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchPackageUsage", p);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PackageUsageDates";
                }
                flag = true;
            }
            catch (Exception ex)
            {
                flag = false;
                CatchMessage = ex.Message;
            }
            return flag;
        }

        /// <summary>
        /// Voids a payment through clb_profile_saveVoid. It follows the package save's flow but
        /// identifies the payment by PROFILE_ID, FEE_TYPE and RECEIPT_NO and sends REMARKS. On
        /// success it also returns a main sequence number into MAIN_SEQ_NO.
        /// </summary>
        public bool SaveVoidPayment(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool flag = false;
            // SetRegionalFormat runs before validation and outside the try, so an exception from
            // it leaves this method instead of being reported through CatchMessage.
            CommonFormats objCFormat = new CommonFormats();
            objCFormat.SetRegionalFormat();
            try
            {
                if (ValidateRecord(ref ReturnMessage))
                {
                    // 32 positions. @main_seq_no at index 28 shifts @term_id, @error_code and
                    // @return_status one place later than in SaveReversePayment, which is why the
                    // result reads use 30 and 31 here.
                    SqlParameter[] p = new SqlParameter[32];
                    p[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
                    p[0].Value = LiProfileId;
                    p[1] = new SqlParameter("@Club_Id", SqlDbType.NChar, 5);
                    p[1].Value = LsClubId;
                    p[2] = new SqlParameter("@fee_type", SqlDbType.NVarChar, 4);
                    p[2].Value = LsFeetype;
                    p[3] = new SqlParameter("@pmt_type", SqlDbType.NVarChar, 4);
                    p[3].Value = LsPaymentMode;
                    p[4] = new SqlParameter("@received_amount", SqlDbType.Money);
                    p[4].Value = LsReceivedAmount;
                    p[5] = new SqlParameter("@pmt_date", SqlDbType.DateTime);
                    if (LdtPayDate == Convert.ToDateTime("01Jan1900"))
                        p[5].Value = System.DBNull.Value;
                    else
                        p[5].Value = LdtPayDate;
                    p[6] = new SqlParameter("@cr_card_no", SqlDbType.NVarChar, 20);
                    p[6].Value = LsCreditCardNo;
                    p[7] = new SqlParameter("@exp_date", SqlDbType.DateTime);
                    if (LdtExpDate == Convert.ToDateTime("01Jan1900"))
                        p[7].Value = System.DBNull.Value;
                    else
                        p[7].Value = LdtExpDate;
                    p[8] = new SqlParameter("@card_Holder_name", SqlDbType.NVarChar, 100);
                    p[8].Value = LsHolderName;
                    p[9] = new SqlParameter("@cheq_no", SqlDbType.NVarChar, 20);
                    p[9].Value = LsChequeNo;
                    p[10] = new SqlParameter("@cheq_date", SqlDbType.DateTime);
                    if (LdtChequedate == Convert.ToDateTime("01Jan1900"))
                        p[10].Value = System.DBNull.Value;
                    else
                        p[10].Value = LdtChequedate;
                    p[11] = new SqlParameter("@remarks", SqlDbType.NVarChar, 100);
                    p[11].Value = LsRemarks;
                    p[12] = new SqlParameter("@call_from", SqlDbType.NVarChar, 5);
                    p[12].Value = LsCallFrom;
                    p[13] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                    p[13].Value = LsUserId;
                    p[14] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                    p[14].Value = LsMenuId;
                    p[15] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                    p[15].Value = LsPropertyID;
                    p[16] = new SqlParameter("@fee_flag", SqlDbType.NVarChar, 5);
                    p[16].Value = LsFeeFlag;
                    p[17] = new SqlParameter("@Businessdate", SqlDbType.DateTime);
                    // Unlike the reverse method, the business date passes through PFDBDateFormat
                    // before being assigned.
                    if (LdtBusinessDate == Convert.ToDateTime("01Jan1900"))
                        p[17].Value = System.DBNull.Value;
                    else
                        p[17].Value = objCFormat.PFDBDateFormat(LdtBusinessDate);
                    // Input-only here, unlike the package save, so the receipt number copied back
                    // on success is the one that was sent.
                    p[18] = new SqlParameter("@pay_receipt_no", SqlDbType.NVarChar, 20);
                    p[18].Value = LsReceiptNo;
                    p[19] = new SqlParameter("@account_id", SqlDbType.NVarChar, 20);
                    p[19].Direction = ParameterDirection.Output;
                    p[20] = new SqlParameter("@seq_no", SqlDbType.BigInt);
                    p[20].Direction = ParameterDirection.Output;
                    p[21] = new SqlParameter("@foliono", SqlDbType.NVarChar, 20);
                    p[21].Direction = ParameterDirection.Output;
                    p[22] = new SqlParameter("@posttaxes", SqlDbType.Char, 1);
                    p[22].Direction = ParameterDirection.Output;
                    p[23] = new SqlParameter("@shiftno", SqlDbType.NVarChar, 20);
                    p[23].Direction = ParameterDirection.Output;
                    p[24] = new SqlParameter("@fx_code", SqlDbType.NVarChar, 4);
                    p[24].Direction = ParameterDirection.Output;
                    p[25] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 50);
                    p[25].Direction = ParameterDirection.Output;
                    p[26] = new SqlParameter("@foinstall", SqlDbType.Char, 1);
                    p[26].Direction = ParameterDirection.Output;
                    p[27] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
                    p[27].Direction = ParameterDirection.Output;
                    p[28] = new SqlParameter("@main_seq_no", SqlDbType.Int);
                    p[28].Direction = ParameterDirection.Output;
                    p[29] = new SqlParameter("@term_id", SqlDbType.VarChar, 50);
                    p[29].Value = LsTerm_ID;
                    p[30] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    p[30].Direction = ParameterDirection.Output;
                    p[31] = new SqlParameter("@return_status", SqlDbType.Int);
                    p[31].Direction = ParameterDirection.Output;
                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                            CoreCommon.GetConnectionString(ConfigPath);

                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_saveVoid", p);

                        // Same success rule as the package save: only a status of 1, with a DBNull
                        // status ending in the catch.
                        if (Convert.ToInt32(p[31].Value) == 1)
                        {
                            flag = true;
                            LsReceiptNo = Convert.ToString(p[18].Value);
                            LsAccountId = Convert.ToString(p[19].Value);
                            // Convert.ToInt32 throws on a DBNull sequence number and ends in the
                            // catch. The reverse method guards this read.
                            LiSeqNo = Convert.ToInt32(p[20].Value);
                            Lsfoliono = Convert.ToString(p[21].Value);
                            LsPostTaxes = Convert.ToString(p[22].Value);
                            LsShiftNo = Convert.ToString(p[23].Value);
                            LsFxCode = Convert.ToString(p[24].Value);
                            LsChargeCode = Convert.ToString(p[25].Value);
                            LsFOInstall = Convert.ToString(p[26].Value);
                            LsMemberID = Convert.ToString(p[27].Value);
                            // Convert.ToString turns a DBNull main sequence number into an empty
                            // string, so MAIN_SEQ_NO is blank rather than failing.
                            LsMainSeqNo = Convert.ToString(p[28].Value);
                        }
                        else
                        {
                            flag = false;
                        }
                        ReturnMessage = Convert.ToString(p[30].Value);
                    }
                    catch (Exception ex)
                    {
                        flag = false;
                        CatchMessage = ex.Message;
                    }
                }
            }
            catch (Exception exr)
            {
                flag = false;
                CatchMessage = exr.Message;
            }
            return flag;
        }
        public bool SaveReversePayment(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool flag = false;
            try
            {
                if (ValidateRecord(ref ReturnMessage))
                {
                    // 31 positions; without @main_seq_no, @term_id, @error_code and @return_status
                    // sit at 28, 29 and 30.
                    SqlParameter[] p = new SqlParameter[31];
                    p[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
                    p[0].Value = LiProfileId;
                    p[1] = new SqlParameter("@Club_Id", SqlDbType.NChar, 5);
                    p[1].Value = LsClubId;
                    p[2] = new SqlParameter("@fee_type", SqlDbType.NVarChar, 4);
                    p[2].Value = LsFeetype;
                    p[3] = new SqlParameter("@pmt_type", SqlDbType.NVarChar, 4);
                    p[3].Value = LsPaymentMode;
                    p[4] = new SqlParameter("@received_amount", SqlDbType.Money);
                    p[4].Value = LsReceivedAmount;
                    p[5] = new SqlParameter("@pmt_date", SqlDbType.DateTime);
                    if (LdtPayDate == Convert.ToDateTime("01Jan1900"))
                        p[5].Value = System.DBNull.Value;
                    else
                        p[5].Value = LdtPayDate;
                    p[6] = new SqlParameter("@cr_card_no", SqlDbType.NVarChar, 20);
                    p[6].Value = LsCreditCardNo;
                    p[7] = new SqlParameter("@exp_date", SqlDbType.DateTime);
                    if (LdtExpDate == Convert.ToDateTime("01Jan1900"))
                        p[7].Value = System.DBNull.Value;
                    else
                        p[7].Value = LdtExpDate;
                    p[8] = new SqlParameter("@card_Holder_name", SqlDbType.NVarChar, 100);
                    p[8].Value = LsHolderName;
                    p[9] = new SqlParameter("@cheq_no", SqlDbType.NVarChar, 20);
                    p[9].Value = LsChequeNo;
                    p[10] = new SqlParameter("@cheq_date", SqlDbType.DateTime);
                    if (LdtChequedate == Convert.ToDateTime("01Jan1900"))
                        p[10].Value = System.DBNull.Value;
                    else
                        p[10].Value = LdtChequedate;
                    p[11] = new SqlParameter("@remarks", SqlDbType.NVarChar, 100);
                    p[11].Value = LsRemarks;
                    p[12] = new SqlParameter("@call_from", SqlDbType.NVarChar, 5);
                    p[12].Value = LsCallFrom;
                    p[13] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                    p[13].Value = LsUserId;
                    p[14] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                    p[14].Value = LsMenuId;
                    p[15] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                    p[15].Value = LsPropertyID;
                    p[16] = new SqlParameter("@fee_flag", SqlDbType.NVarChar, 5);
                    p[16].Value = LsFeeFlag;
                    p[17] = new SqlParameter("@Businessdate", SqlDbType.DateTime);
                    if (LdtBusinessDate == Convert.ToDateTime("01Jan1900"))
                        p[17].Value = System.DBNull.Value;
                    else
                        p[17].Value = LdtBusinessDate;
                    p[18] = new SqlParameter("@pay_receipt_no", SqlDbType.NVarChar, 20);
                    p[18].Value = LsReceiptNo;
                    p[19] = new SqlParameter("@account_id", SqlDbType.NVarChar, 20);
                    p[19].Direction = ParameterDirection.Output;
                    p[20] = new SqlParameter("@seq_no", SqlDbType.BigInt);
                    p[20].Direction = ParameterDirection.Output;
                    p[21] = new SqlParameter("@foliono", SqlDbType.NVarChar, 20);
                    p[21].Direction = ParameterDirection.Output;
                    p[22] = new SqlParameter("@posttaxes", SqlDbType.Char, 1);
                    p[22].Direction = ParameterDirection.Output;
                    p[23] = new SqlParameter("@shiftno", SqlDbType.NVarChar, 20);
                    p[23].Direction = ParameterDirection.Output;
                    p[24] = new SqlParameter("@fx_code", SqlDbType.NVarChar, 4);
                    p[24].Direction = ParameterDirection.Output;
                    p[25] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 50);
                    p[25].Direction = ParameterDirection.Output;
                    p[26] = new SqlParameter("@foinstall", SqlDbType.Char, 1);
                    p[26].Direction = ParameterDirection.Output;
                    p[27] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
                    p[27].Direction = ParameterDirection.Output;
                    p[28] = new SqlParameter("@term_id", SqlDbType.VarChar, 50);
                    p[28].Value = LsTerm_ID;
                    p[29] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    p[29].Direction = ParameterDirection.Output;
                    p[30] = new SqlParameter("@return_status", SqlDbType.Int);
                    p[30].Direction = ParameterDirection.Output;
                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                            CoreCommon.GetConnectionString(ConfigPath);

                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_saveReverse", p);

                        if (Convert.ToInt32(p[30].Value) == 1)
                        {
                            flag = true;
                            LsReceiptNo = Convert.ToString(p[18].Value);
                            LsAccountId = Convert.ToString(p[19].Value);
                            // Convert.ToString yields an empty string for DBNull. For example, a
                            // NULL @seq_no gives "", the guard skips the integer conversion, and
                            // SEQ_NO keeps its previous value instead of the call failing.
                            LsSeqNo = Convert.ToString(p[20].Value);
                            if (LsSeqNo != "")
                                LiSeqNo = Convert.ToInt32(p[20].Value);
                            Lsfoliono = Convert.ToString(p[21].Value);
                            LsPostTaxes = Convert.ToString(p[22].Value);
                            LsShiftNo = Convert.ToString(p[23].Value);
                            LsFxCode = Convert.ToString(p[24].Value);
                            LsChargeCode = Convert.ToString(p[25].Value);
                            LsFOInstall = Convert.ToString(p[26].Value);
                            LsMemberID = Convert.ToString(p[27].Value);
                        }
                        else
                        {
                            flag = false;
                        }
                        ReturnMessage = Convert.ToString(p[29].Value);
                    }
                    catch (Exception ex)
                    {
                        flag = false;
                        CatchMessage = ex.Message;
                    }
                }
            }
            catch (Exception exr)
            {
                flag = false;
                CatchMessage = exr.Message;
            }
            return flag;
        }

        public bool UpdateFOTransactionFlag(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool flag = false;
            SqlParameter[] p = new SqlParameter[5];
            p[0] = new SqlParameter("@seq_no", SqlDbType.BigInt);
            p[0].Value = LiSeqNo;
            p[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            // CLUB_ID, not PROPERTY_ID, is what goes out as @property_id.
            p[1].Value = LsClubId;
            p[2] = new SqlParameter("@tran_seq_no", SqlDbType.Int);
            p[2].Value = LiTranSeqNo;
            p[3] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            p[3].Direction = ParameterDirection.Output;
            p[4] = new SqlParameter("@return_status", SqlDbType.Int);
            p[4].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FOTransactionFlag", p);

                // Status handling matches the save methods: only 1 succeeds, and a DBNull status
                // throws into the catch.
                if (Convert.ToInt32(p[4].Value) == 1)
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                ReturnMessage = Convert.ToString(p[3].Value);
            }
            catch (Exception ex)
            {
                flag = false;
                CatchMessage = ex.Message;
            }
            return flag;
        }

        /// <summary>
        /// Marks a front-office posting as failed through clb_profile_FailedFOPosting, keyed like
        /// UpdateFOTransactionFlag by SEQ_NO and CLUB_ID but without a transaction sequence number.
        /// It returns true only on a status of 1.
        /// </summary>
        public bool FailedFOPosting(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool flag = false;
            SqlParameter[] p = new SqlParameter[4];
            p[0] = new SqlParameter("@seq_no", SqlDbType.BigInt);
            p[0].Value = LiSeqNo;
            p[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            p[1].Value = LsClubId;
            p[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            p[2].Direction = ParameterDirection.Output;
            p[3] = new SqlParameter("@return_status", SqlDbType.Int);
            p[3].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FailedFOPosting", p);

                if (Convert.ToInt32(p[3].Value) == 1)
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                ReturnMessage = Convert.ToString(p[2].Value);
            }
            catch (Exception ex)
            {
                flag = false;
                CatchMessage = ex.Message;
            }
            return flag;
        }

        /// <summary>
        /// Writes a log row through clb_profile_FOXMLLog from BUSINESS_DATE, SOURCE, DATA, DESC and
        /// the PROPERTY_ID field. It has no status or message parameters: true means only that the
        /// call did not throw.
        /// </summary>
        public bool FO_XML_LOG(string ConfigPath)
        {
            bool flag = false;
            SqlParameter[] p = new SqlParameter[5];
            p[0] = new SqlParameter("@business_date", SqlDbType.DateTime);
            // Sent as held; a business date still at 01Jan1900 is not turned into NULL here.
            p[0].Value = LdtBusinessDate;
            p[1] = new SqlParameter("@source", SqlDbType.NVarChar, 10);
            p[1].Value = Lssource;
            p[2] = new SqlParameter("@data", SqlDbType.NText);
            p[2].Value = Lsdata;
            p[3] = new SqlParameter("@description", SqlDbType.NVarChar, 10);
            p[3].Value = Lsdesc;
            p[4] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            p[4].Value = LsPropertyID;
            // The empty catch discards every exception without a message, so a false return is the
            // only sign of failure.
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FOXMLLog", p);

                flag = true;
            }
            catch (Exception)
            {
            }
            return flag;
        }

        /// <summary>
        /// Checks the payment fields before any save, void or reverse. It collects every failing
        /// rule as a numeric code joined by "|" in rule order, and writes them to ReturnMessage
        /// only on failure. For a fresh instance the pay mode, pay date and received amount are all
        /// blank or unset, giving "441|479|447". The package-expiry check passes there because 2090
        /// is not before 1900.
        /// </summary>
        private bool ValidateRecord(ref string ReturnMessage)
        {
            bool flag;
            flag = true;
            System.Text.StringBuilder objStr = new System.Text.StringBuilder();
            // Applies to every payment mode, and because an unset card expiry is the 1900 marker,
            // it passes when no card expiry is given.
            if (Ldtpkgexp < LdtExpDate)
            {
                flag = false;
                // A separator is added only after a code is already present, so the result never
                // starts with "|".
                if (objStr.ToString().Trim() != String.Empty)
                    objStr.Append("|");
                objStr.Append("582");
            }

            if (LsPaymentMode.Trim() == string.Empty)
            {
                flag = false;
                if (objStr.ToString().Trim() != String.Empty)
                    objStr.Append("|");
                objStr.Append("441");
            }
            if (LdtPayDate == System.Convert.ToDateTime("01Jan1900"))
            {
                flag = false;
                if (objStr.ToString().Trim() != String.Empty)
                    objStr.Append("|");
                objStr.Append("479");
            }
            // A blank mode is skipped here because code 441 has already covered it. Any other mode
            // besides CASH and CHEQ is treated as a card payment.
            if (LsPaymentMode.Trim() != string.Empty && LsPaymentMode.Trim() != "CASH" && LsPaymentMode.Trim() != "CHEQ")
            {
                if (LsCreditCardNo.Trim() == string.Empty)
                {
                    flag = false;
                    if (objStr.ToString().Trim() != String.Empty)
                        objStr.Append("|");
                    objStr.Append("444");
                }
                if (LdtExpDate == System.Convert.ToDateTime("01Jan1900"))
                {
                    flag = false;
                    if (objStr.ToString().Trim() != String.Empty)
                        objStr.Append("|");
                    objStr.Append("445");
                }
                // The marker is excluded so an unset expiry yields only 445, not also 481. An
                // expiry equal to today passes, because Compare returns 0 and the test needs less
                // than 0.
                if (LdtExpDate != System.Convert.ToDateTime("01Jan1900") && DateTime.Compare(LdtExpDate, DateTime.Today) < 0)
                {
                    flag = false;
                    if (objStr.ToString().Trim() != String.Empty)
                        objStr.Append("|");
                    objStr.Append("481");
                }
                if (LsHolderName.Trim() == string.Empty)
                {
                    flag = false;
                    if (objStr.ToString().Trim() != String.Empty)
                        objStr.Append("|");
                    objStr.Append("446");
                }
            }
            // Cheque details are needed only for the exact trimmed text "CHEQ"; card details are
            // not checked for it.
            if (LsPaymentMode.Trim() == "CHEQ")
            {
                if (LsChequeNo.Trim() == string.Empty)
                {
                    flag = false;
                    if (objStr.ToString().Trim() != String.Empty)
                        objStr.Append("|");
                    objStr.Append("442");
                }
                if (LdtChequedate == System.Convert.ToDateTime("01Jan1900"))
                {
                    flag = false;
                    if (objStr.ToString().Trim() != String.Empty)
                        objStr.Append("|");
                    objStr.Append("443");
                }
            }
            // Only blankness is tested; whether the text is a valid amount is not checked here.
            if (LsReceivedAmount.Trim() == string.Empty)
            {
                flag = false;
                if (objStr.ToString().Trim() != String.Empty)
                    objStr.Append("|");
                objStr.Append("447");
            }
            // On success ReturnMessage keeps whatever the caller passed in.
            if (flag == false)
            {
                ReturnMessage = objStr.ToString();
            }
            return flag;
        }
     

        /// <summary>
        /// Loads payment mode details through clb_member_fetchPaymentModeDetails with no parameters
        /// and renames the first table "PaymentMode" when one exists. It returns true whenever no
        /// exception occurs. Nothing in the instance is read, so it can be called before any
        /// property is set.
        /// </summary>
        public bool LoadPaymentRecordOnLoad(string ConfigPath, ref DataSet LdsOutput, ref string CatchMessage)
        {
            bool flag = false;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                // If this throws, LdsOutput keeps the caller's value and CatchMessage gets the
                // exception text.
                LdsOutput = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchPaymentModeDetails");
                if (LdsOutput.Tables.Count > 0)
                {
                    LdsOutput.Tables[0].TableName = "PaymentMode";
                }
                flag = true;
            }
            catch (System.Exception Ex)
            {
                flag = false;
                CatchMessage = Ex.Message;
            }
            return flag;
        }
    }
}
