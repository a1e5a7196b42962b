/*
 * Posts member payments, charges, security deposits, voids and reversals to a club database, and
 * fetches the related payment, invoice and front-office posting data, all through stored
 * procedures run by WebClub.DAL.DataHelper. Callers fill the instance through its properties. Each
 * method copies those fields into a SqlParameter array and, when the procedure's return status is
 * 1, copies output parameters back into the same fields. A save therefore leaves receipt, sequence
 * and folio values that later front-office calls on the same instance read. Payment saves may
 * first build XML into LsXMLFeeMapped or LsXML, and some check fields with ValidateRecord. Results
 * come back as a bool plus ReturnMessage and CatchMessage strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.DAL;
using System.Data.SqlClient;
using System.Text;

namespace WebClub.CORE.Members
{
    /// <summary>
    /// Holds one payment or posting context at a time. String fields carry amounts, codes and
    /// sequence numbers as text and are placed into Money, Int or date parameters for the data
    /// provider to convert. DateTime fields use 01Jan1900 to mean unset. Reusing one instance
    /// carries every field from one call to the next, including generated XML and stored-procedure
    /// outputs.
    /// </summary>
    public class ChargePosting
    {
        /// <summary>
        /// Profile key. SaveMemPayment, SaveVoidPayment, SaveReversePayment and FetchPaymentList
        /// send it as a BigInt, while FetchNonInvoicedData and FetchPaymentSettlements send it as
        /// an Int.
        /// </summary>
        private int LiProfile_Id;
        private string LsPropertyID = string.Empty;
        private string LsMemType = string.Empty;
        private string LsReceiptNo = string.Empty;
        private string LsCaller = string.Empty;
        private string LsClubId = string.Empty;
        private string LsClubName = string.Empty;
        private string LsFeetype = string.Empty;
        private string LsFeedesc = string.Empty;
        private string LsFeeAmount = string.Empty;
        private string LsPaymentMode = string.Empty;
        private string LsPaymentMode_desc = string.Empty;
        private string LsReceivedAmount = string.Empty;
        private string LsDiscountAmount = string.Empty;
        /// <summary>
        /// 01Jan1900 is the unset marker for every DateTime field. The save methods compare against
        /// the same parsed value and send DBNull instead, and ValidateRecord treats it as a missing
        /// pay, expiry or cheque date.
        /// </summary>
        private DateTime LdtPayDate = Convert.ToDateTime("01Jan1900");
        private DateTime LdtFromDate = Convert.ToDateTime("01Jan1900");
        private DateTime LdtToDate = Convert.ToDateTime("01Jan1900");
        private string LsAmountPaidTillDate = string.Empty;
        private string LsBalanceAmount = string.Empty;
        private string LsCreditCardNo = string.Empty;
        /// <summary>
        /// Card expiry. ValidateRecord requires it for any mode other than CASH or CHEQ and rejects
        /// a date before today. A date of yesterday fails, but today passes because
        /// DateTime.Compare against DateTime.Today returns 0 for it.
        /// </summary>
        private DateTime LdtExpDate = Convert.ToDateTime("01Jan1900");
        private string LsHolderName = string.Empty;
        private string LsChequeNo = string.Empty;
        private DateTime LdtChequedate = Convert.ToDateTime("01Jan1900");
        private string LsRemarks = string.Empty;
        private string LsMenuId = string.Empty;
        private string LsUserId = string.Empty;
        private string LsCallFrom = string.Empty;
        private string LsFeeFlag = string.Empty;
        /// <summary>
        /// Business date of the posting. ValidateRecord rejects a pay date later than it, the save
        /// methods send DBNull when it is unset, and FO_XML_LOG sends it without that check.
        /// </summary>
        private DateTime LdtBusinessDate = Convert.ToDateTime("01Jan1900");
        private string LsDueAmount = string.Empty;
        private string LsPaidAmount = string.Empty;
        private string LsAccountId = string.Empty;
        private int LiSeqNo;
        private string Lsfoliono = string.Empty;
        private string LsPostTaxes = string.Empty;
        private string LsShiftNo = string.Empty;
        private string LsFxCode = string.Empty;
        private string LsChargeCode = string.Empty;
        private string LsFOInstall = string.Empty;
        private string LsMemberID = string.Empty;
        private string LsMainSeqNo = string.Empty;
        private string LsTerm_ID = string.Empty;
        private int LiTranSeqNo;
        private string LsSeqNo = string.Empty;
        private string Lssource = string.Empty;
        private string Lsdesc = string.Empty;
        private string Lsdata = string.Empty;
        private string LsAr_id = string.Empty;
        /// <summary>
        /// Invoice number. FetchNonInvoicedData and FetchPaymentData send it as an Int, and
        /// UpdateFOTransactionFlag sends it as NVarChar text.
        /// </summary>
        private int Linvoice_no;
        /// <summary>
        /// Shared output of GenerateDataXML and GenerateVoidReverseDataXML, read by
        /// SaveMemPaymentReceived and SaveMemPaymentVoidReverse. A builder run that does not write
        /// it leaves the XML from an earlier call in place. When blank, it is sent as DBNull.
        /// </summary>
        private string LsXML = string.Empty;
        private string LsVoidOrReverse = string.Empty;
        private string LsSettled = string.Empty;
        private string LsSettled_data = string.Empty;
        private string LsBaseamount = string.Empty;
        private string Lstotalamount = string.Empty;
        private string LsXMLFeeMapped = string.Empty;
        private string Lsalldues = string.Empty;
        private string Lsutstnd = string.Empty;
        private string Lsrenwals = string.Empty;
        private string Lsinvoice = string.Empty;
        private string Lspackages = string.Empty;
        private string Lxmlpaymentxml = string.Empty;
        private string Lxmlpaymentmodexml = string.Empty;
        /// <summary>
        /// Header sequence text that SaveReversePayment places into an Int parameter, so it needs
        /// to hold a whole number.
        /// </summary>
        private string Lspayment_seq_no_hdr = string.Empty;
        private DateTime Ldtreceiptdate = Convert.ToDateTime("01Jan1900");
        double ldblGross;
        double ldblTax;
        int Lsmax_rec_post_to_fo;
        /// <summary>
        /// Read after FetchTaxValue succeeds. A value set here is overwritten by that call and
        /// never sent to the database.
        /// </summary>
        public double TAX { get { return ldblTax; } set { ldblTax = value; } }
        public double GROSS_PAY { get { return ldblGross; } set { ldblGross = value; } }
        public string PAYMENT_XML
        {
            set { Lxmlpaymentxml = value; }
            get { return Lxmlpaymentxml; }
        }
        public string PAYMENT_MODE_XML
        {
            set { Lxmlpaymentmodexml = value; }
            get { return Lxmlpaymentmodexml; }
        }
        public string SHOW_ALLDUES
        {
            set { Lsalldues = value; }
            get { return Lsalldues; }
        }
        public string SHOW_OUTSTANDING
        {
            set { Lsutstnd = value; }
            get { return Lsutstnd; }
        }
        public string SHOW_RENEWALS
        {
            set { Lsrenwals = value; }
            get { return Lsrenwals; }
        }
        public string SHOW_INVOICE
        {
            set { Lsinvoice = value; }
            get { return Lsinvoice; }
        }
        public string SHOW_PACKAGES
        {
            set { Lspackages = value; }
            get { return Lspackages; }
        }
        /// <summary>
        /// Read by FO_XML_LOG, FetchTaxValue, FetchNonInvoicedData, FetchPaymentSettlements and
        /// FetchPaymentData. The save methods take the property as an argument that hides this
        /// field, so setting PROPERTY_ID does not affect them.
        /// </summary>
        public string PROPERTY_ID
        {
            set { LsPropertyID = value; }
            get { return LsPropertyID; }
        }

        public string MEMBERSHIP_TYPE
        {
            set { LsMemType = value; }
            get { return LsMemType; }
        }
        public string RECEIPT_NO
        {
            set { LsReceiptNo = value; }
            get { return LsReceiptNo; }
        }
        public string CALLER
        {
            set { LsCaller = value; }
            get { return LsCaller; }
        }
        public string CLUB_ID
        {
            set { LsClubId = value; }
            get { return LsClubId; }
        }
        public string CLUB_NAME
        {
            set { LsClubName = value; }
            get { return LsClubName; }
        }
        /// <summary>
        /// Sent by FetchPaymentList, SaveVoidPayment and SaveReversePayment. SaveMemPayment sends
        /// its fee types through the PaymentDetails array instead.
        /// </summary>
        public string FEE_TYPE
        {
            set { LsFeetype = value; }
            get { return LsFeetype; }
        }
        public string FEE_DESC
        {
            set { LsFeedesc = value; }
            get { return LsFeedesc; }
        }
        public string FEE_AMOUNT
        {
            set { LsFeeAmount = value; }
            get { return LsFeeAmount; }
        }
        /// <summary>
        /// ValidateRecord gives CASH and CHEQ their own rules and checks any other non-blank code
        /// as a card payment.
        /// </summary>
        public string PAYMENT_MODE
        {
            set { LsPaymentMode = value; }
            get { return LsPaymentMode; }
        }
        public string PAYMENT_MODE_DESC
        {
            set { LsPaymentMode_desc = value; }
            get { return LsPaymentMode_desc; }
        }
        public string RECEIVED_AMOUNT
        {
            set { LsReceivedAmount = value; }
            get { return LsReceivedAmount; }
        }
        public string DISCOUNT_AMOUNT
        {
            set { LsDiscountAmount = value; }
            get { return LsDiscountAmount; }
        }
        /// <summary>
        /// Required by ValidateRecord, and it must not be later than BUSINESS_DATE.
        /// </summary>
        public DateTime PAYMENT_DATE
        {
            set { LdtPayDate = value; }
            get { return LdtPayDate; }
        }
        public DateTime FROM_DATE
        {
            set { LdtFromDate = value; }
            get { return LdtFromDate; }
        }
        public DateTime TO_DATE
        {
            set { LdtToDate = value; }
            get { return LdtToDate; }
        }
        public string AMOUNT_PAID_TILLDATE
        {
            set { LsAmountPaidTillDate = value; }
            get { return LsAmountPaidTillDate; }
        }
        public string BALANCE_AMOUNT
        {
            set { LsBalanceAmount = value; }
            get { return LsBalanceAmount; }
        }
        public string CREDIT_CARDNO
        {
            set { LsCreditCardNo = value; }
            get { return LsCreditCardNo; }
        }
        public DateTime EXP_DATE
        {
            set { LdtExpDate = value; }
            get { return LdtExpDate; }
        }
        public string HOLDER_NAME
        {
            set { LsHolderName = value; }
            get { return LsHolderName; }
        }
        public string CHEQUE_NO
        {
            set { LsChequeNo = value; }
            get { return LsChequeNo; }
        }
        public DateTime CHEQUE_DATE
        {
            set { LdtChequedate = value; }
            get { return LdtChequedate; }
        }
        public string REMARKS
        {
            set { LsRemarks = value; }
            get { return LsRemarks; }
        }
        public int PROFILE_ID
        {
            set { LiProfile_Id = value; }
            get { return LiProfile_Id; }
        }
        public string MENU_ID
        {
            set { LsMenuId = value; }
            get { return LsMenuId; }
        }
        /// <summary>
        /// Read from this field by the instance-based saves and SaveFOFailureTransactions.
        /// SavePayments, SaveSecurityDeposit, GenerateReceipt and SaveBulkPosting take the user as
        /// an argument instead.
        /// </summary>
        public string USER_ID
        {
            set { LsUserId = value; }
            get { return LsUserId; }
        }
        public string CALL_FROM
        {
            set { LsCallFrom = value; }
            get { return LsCallFrom; }
        }
        public string FEE_FLAG
        {
            set { LsFeeFlag = value; }
            get { return LsFeeFlag; }
        }
        public DateTime BUSINESS_DATE
        {
            set { LdtBusinessDate = value; }
            get { return LdtBusinessDate; }
        }
        public string DUE_AMOUNT
        {
            set { LsDueAmount = value; }
            get { return LsDueAmount; }
        }
        public string PAID_AMOUNT
        {
            set { LsPaidAmount = value; }
            get { return LsPaidAmount; }
        }
        public string ACCOUNT_ID
        {
            set { LsAccountId = value; }
            get { return LsAccountId; }
        }
        /// <summary>
        /// Overwritten by successful save, void and reverse calls. Set it directly before
        /// FetchFOPostingMemberPaymentDetails or FailedFOPosting when no save ran on this instance.
        /// </summary>
        public int SEQ_NO
        {
            set { LiSeqNo = value; }
            get { return LiSeqNo; }
        }
        public string FOLIO_NO
        {
            set { Lsfoliono = value; }
            get { return Lsfoliono; }
        }
        public string POST_TAXES
        {
            set { LsPostTaxes = value; }
            get { return LsPostTaxes; }
        }
        public string SHIFT_NO
        {
            set { LsShiftNo = value; }
            get { return LsShiftNo; }
        }
        public string FX_CODE
        {
            set { LsFxCode = value; }
            get { return LsFxCode; }
        }
        /// <summary>
        /// Both an output of the saves and the input to FetchTaxValue. After a save, a tax lookup
        /// on the same instance uses the charge code the procedure returned.
        /// </summary>
        public string CHARGE_CODE
        {
            set { LsChargeCode = value; }
            get { return LsChargeCode; }
        }
        public string FOINSTALL
        {
            set { LsFOInstall = value; }
            get { return LsFOInstall; }
        }
        public string MEMBER_ID
        {
            set { LsMemberID = value; }
            get { return LsMemberID; }
        }
        public string MAIN_SEQ_NO
        {
            set { LsMainSeqNo = value; }
            get { return LsMainSeqNo; }
        }
        /// <summary>
        /// Read from this field by every save and posting method, including SavePayments,
        /// SaveSecurityDeposit and SaveBulkPosting, which take most other values as arguments.
        /// </summary>
        public string TERM_ID
        {
            set { LsTerm_ID = value; }
            get{return LsTerm_ID;}
        }
        public int TRAN_SEQ_NO
        {
            set { LiTranSeqNo = value; }
            get { return LiTranSeqNo; }
        }
        public string SOURCE
        {
            set { Lssource = value; }
            get{return Lssource;}
        }
        public string DESC
        {
            set { Lsdesc = value; }
            get{return Lsdesc;}
        }
        public string DATA
        {
            set { Lsdata = value; }
            get { return Lsdata; }
        }
        /// <summary>
        /// Used by SaveMemPaymentReceived, FetchNonInvoicedData and FetchPaymentSettlements.
        /// FetchPaymentReceived takes its own AR id argument, which hides this field.
        /// </summary>
        public string AR_ID
        {
            set { LsAr_id = value; }
            get { return LsAr_id; }
        }
        public int INVOICE_NO
        {
            set { Linvoice_no = value; }
            get { return Linvoice_no; }
        }
        public string VOID_REVERSE
        {
            set { LsVoidOrReverse = value; }
            get { return LsVoidOrReverse; }
        }
        public string SETTLED
        {
            set { LsSettled = value; }
            get { return LsSettled; }
        }
        
        public string PAYMENT_SEQ_NO_HDR
        {
            set { Lspayment_seq_no_hdr = value; }
            get { return Lspayment_seq_no_hdr; }
        }
        public string SETTLED_DATA
        {
            set { LsSettled_data = value; }
            get { return LsSettled_data; }
        }
        public string BASE_AMOUNT
        {
            set { LsBaseamount = value; }
            get { return LsBaseamount; }
        }
        public string TOTAL_AMOUNT
        {
            set { Lstotalamount = value; }
            get { return Lstotalamount; }
        }
        public DateTime RECEIPT_DATE
        {
            set { Ldtreceiptdate = value; }
            get { return Ldtreceiptdate; }
        }
        /// <summary>
        /// Caps the rows requested by FetchFOPostingDetails.
        /// </summary>
        public int MAX_REC_POST_TO_FO
        {
            set { Lsmax_rec_post_to_fo = value; }
            get { return Lsmax_rec_post_to_fo; }
        }
        /// <summary>
        ///  Receitpe Details Of A Paarticular Memeber In The Club
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsAr_id"></param>
        /// <param name="ds"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool FetchPaymentReceived(string ConfigPath, string LsAr_id, 
            ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            // Looks up received payments for one AR id and the club in CLUB_ID. The LsAr_id
            // argument hides the field of the same name, so AR_ID is not read here.
            bool lbRetStatus = false;
            SqlParameter[] arrParam = new SqlParameter[3];
            arrParam[0] = new SqlParameter("@ar_id", SqlDbType.BigInt);
            // The AR id text goes into a BigInt parameter, so it needs to be numeric.
            arrParam[0].Value = LsAr_id;
            arrParam[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 30);
            arrParam[1].Value = LsClubId;
            try
            {
                // The connection string is loaded from ConfigPath only while
                // CoreCommon.CONNECTION_STRING is empty. Once it is non-empty, the ConfigPath
                // passed to this or any later call is not consulted again. Every database method
                // below repeats this check.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetchpaymentreceived", arrParam);
                // The first result set is renamed PaymentList for callers that look tables up by
                // name. A DataSet with no tables still counts as success.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PaymentList";
                }
                lbRetStatus = true;
            }
            catch (Exception err)
            {
                // Exceptions are reported only through CatchMessage, and ReturnMessage keeps
                // whatever the caller passed in.
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }
        /// <summary>
        /// To Save Payment Detail Into Club
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool SaveMemPayment(string ConfigPath, string LsPropertyID,
            PaymentDetails[] ArgFeeMappedObj,
            ref string ReturnMessage, ref string CatchMessage)
        {
            // Runs through three gates in order: the fee XML must build, ValidateRecord must pass,
            // and clb_profile_savePayments must return status 1. An empty fee array makes
            // GenerateFeeMappedXML return false, so the method returns false without setting
            // either message.
            bool lbRetStatus = false;
            
            try
            {
                //To Generate Data In XML
                if (GenerateFeeMappedXML(ArgFeeMappedObj, ref CatchMessage, ref ReturnMessage))
                {
                    // On failure, ValidateRecord puts pipe-separated codes in ReturnMessage and no
                    // database call is made.
                    if (ValidateRecord(ref ReturnMessage))
                    {


                        // Parameter slots are positional. The reads after execution use indexes 18
                        // to 30, so inserting a parameter means shifting every later index that is
                        // read.
                        SqlParameter[] arrParam = new SqlParameter[32];
                        arrParam[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
                        arrParam[0].Value = LiProfile_Id;
                        arrParam[1] = new SqlParameter("@Club_Id", SqlDbType.NChar, 5);
                        // @Club_Id comes from the CLUB_ID field, while @working_property_id below
                        // uses the LsPropertyID argument, which hides the PROPERTY_ID field.
                        arrParam[1].Value = LsClubId;
                        arrParam[2] = new SqlParameter("@xml_fee_details", SqlDbType.NText);
                        if (LsXMLFeeMapped.Trim() != "")
                        {
                            arrParam[2].Value = LsXMLFeeMapped;
                        }
                        else
                        {
                            arrParam[2].Value = DBNull.Value;
                        }
                        arrParam[3] = new SqlParameter("@pmt_type", SqlDbType.NVarChar, 4);
                        arrParam[3].Value = LsPaymentMode;
                        arrParam[4] = new SqlParameter("@received_amount", SqlDbType.Money);
                        arrParam[4].Value = LsReceivedAmount;
                        arrParam[5] = new SqlParameter("@pmt_date", SqlDbType.DateTime);
                        // Unset dates become DBNull, so the procedure sees NULL rather than the
                        // 1900 marker. The same pattern covers the expiry, cheque and business
                        // dates below.
                        if (LdtPayDate == Convert.ToDateTime("01Jan1900"))
                        {
                            arrParam[5].Value = DBNull.Value;
                        }
                        else
                        {
                            arrParam[5].Value = LdtPayDate;
                        }
                        arrParam[6] = new SqlParameter("@cr_card_no", SqlDbType.NVarChar, 20);
                        arrParam[6].Value = LsCreditCardNo;
                        arrParam[7] = new SqlParameter("@exp_date", SqlDbType.DateTime);
                        if (LdtExpDate == Convert.ToDateTime("01Jan1900"))
                        {
                            arrParam[7].Value = DBNull.Value;
                        }
                        else
                        {
                            arrParam[7].Value = LdtExpDate;
                        }
                        arrParam[8] = new SqlParameter("@card_Holder_name", SqlDbType.NVarChar, 100);
                        arrParam[8].Value = LsHolderName;
                        arrParam[9] = new SqlParameter("@cheq_no", SqlDbType.NVarChar, 20);
                        arrParam[9].Value = LsChequeNo;
                        arrParam[10] = new SqlParameter("@cheq_date", SqlDbType.DateTime);
                        if (LdtChequedate == Convert.ToDateTime("01Jan1900"))
                        {
                            arrParam[10].Value = DBNull.Value;
                        }
                        else
                        {
                            arrParam[10].Value = LdtChequedate;
                        }
                        arrParam[11] = new SqlParameter("@remarks", SqlDbType.NVarChar, 100);
                        arrParam[11].Value = LsRemarks;
                        arrParam[12] = new SqlParameter("@call_from", SqlDbType.NVarChar, 5);
                        arrParam[12].Value = LsCallFrom;
                        arrParam[13] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                        arrParam[13].Value = LsUserId;
                        arrParam[14] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                        arrParam[14].Value = LsMenuId;
                        arrParam[15] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                        arrParam[15].Value = LsPropertyID;
                        arrParam[16] = new SqlParameter("@fee_flag", SqlDbType.NVarChar, 5);
                        arrParam[16].Value = LsFeeFlag;
                        arrParam[17] = new SqlParameter("@Businessdate", SqlDbType.DateTime);
                        if (LdtBusinessDate == Convert.ToDateTime("01Jan1900"))
                        {
                            arrParam[17].Value = DBNull.Value;
                        }
                        else
                        {
                            arrParam[17].Value = LdtBusinessDate;
                        }
                        // @pay_receipt_no is InputOutput: the current RECEIPT_NO goes in and the
                        // procedure's receipt number comes back into the same slot.
                        arrParam[18] = new SqlParameter("@pay_receipt_no", SqlDbType.NVarChar, 20);
                        arrParam[18].Value = LsReceiptNo;
                        arrParam[18].Direction = ParameterDirection.InputOutput;
                        // Parameters 19 to 27 are outputs with no input value. They are copied
                        // into fields only when the status is 1.
                        arrParam[19] = new SqlParameter("@account_id", SqlDbType.NVarChar, 20);
                        arrParam[19].Direction = ParameterDirection.Output;
                        arrParam[20] = new SqlParameter("@seq_no", SqlDbType.BigInt);
                        arrParam[20].Direction = ParameterDirection.Output;
                        arrParam[21] = new SqlParameter("@foliono", SqlDbType.NVarChar, 20);
                        arrParam[21].Direction = ParameterDirection.Output;
                        arrParam[22] = new SqlParameter("@posttaxes", SqlDbType.Char, 1);
                        arrParam[22].Direction = ParameterDirection.Output;
                        arrParam[23] = new SqlParameter("@shiftno", SqlDbType.NVarChar, 20);
                        arrParam[23].Direction = ParameterDirection.Output;
                        arrParam[24] = new SqlParameter("@fx_code", SqlDbType.NVarChar, 4);
                        arrParam[24].Direction = ParameterDirection.Output;
                        arrParam[25] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 50);
                        arrParam[25].Direction = ParameterDirection.Output;
                        arrParam[26] = new SqlParameter("@foinstall", SqlDbType.Char, 1);
                        arrParam[26].Direction = ParameterDirection.Output;
                        arrParam[27] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
                        arrParam[27].Direction = ParameterDirection.Output;
                        arrParam[28] = new SqlParameter("@term_id", SqlDbType.VarChar, 50);
                        arrParam[28].Value = LsTerm_ID;
                        arrParam[29] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                        arrParam[29].Direction = ParameterDirection.Output;
                        arrParam[30] = new SqlParameter("@return_status", SqlDbType.Int);
                        arrParam[30].Direction = ParameterDirection.Output;
                        arrParam[31] = new SqlParameter("@discount_amount", SqlDbType.Money);
                        arrParam[31].Value = LsDiscountAmount;

                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_savePayments", arrParam);

                            // A NULL @return_status makes Convert.ToInt32 throw. That exception
                            // lands in the catch below and is reported through CatchMessage.
                            if (Convert.ToInt32(arrParam[30].Value) == 1)
                            {
                                lbRetStatus = true;
                                // On success the outputs replace the instance fields. RECEIPT_NO,
                                // SEQ_NO, FOLIO_NO, CHARGE_CODE, MEMBER_ID and the rest then
                                // describe the saved payment for the front-office calls that
                                // follow.
                                LsReceiptNo = Convert.ToString(arrParam[18].Value);
                                LsAccountId = Convert.ToString(arrParam[19].Value);
                                LiSeqNo = Convert.ToInt32(arrParam[20].Value);
                                Lsfoliono = Convert.ToString(arrParam[21].Value);
                                LsPostTaxes = Convert.ToString(arrParam[22].Value);
                                LsShiftNo = Convert.ToString(arrParam[23].Value);
                                LsFxCode = Convert.ToString(arrParam[24].Value);
                                LsChargeCode = Convert.ToString(arrParam[25].Value);
                                LsFOInstall = Convert.ToString(arrParam[26].Value);
                                LsMemberID = Convert.ToString(arrParam[27].Value);
                            }
                            else
                            {
                                lbRetStatus = false;
                            }
                            // ReturnMessage takes the procedure's @error_code text on both success
                            // and failure, so it may hold text even when true is returned.
                            ReturnMessage = Convert.ToString(arrParam[29].Value);
                        }
                        catch (Exception err)
                        {
                            lbRetStatus = false;
                            CatchMessage = err.Message;
                        }
                    }

                    
                }

            }
            catch (Exception err)
            {
                // The outer catch covers exceptions from the XML builder, validation and parameter
                // setup. Database errors are caught by the inner one.
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;

        }

        public bool SaveMemPaymentReceived(string ConfigPath, string LsPropertyID, MemberSettlementDetails[] ArgsObj,
                                            ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRetStatus = false;
            try
            {
                // A null array skips XML generation, so LsXML keeps any earlier value. On a fresh
                // instance it is empty and is sent as DBNull.
                if (ArgsObj != null)
                {
                    //To Generate Data In XML
                    lbRetStatus = GenerateDataXML(ArgsObj, ref CatchMessage, ref ReturnMessage);
                    if (lbRetStatus == false)
                    {
                        // A builder failure is reported as ReturnMessage 002 with CatchMessage
                        // cleared, which discards the exception text GenerateDataXML wrote.
                        CatchMessage = "";
                        ReturnMessage = "002";
                        return(lbRetStatus);
                    }
                }
                SqlParameter[] arrParam = new SqlParameter[27];

                // The member id comes from MEMBER_ID, and the LsPropertyID argument again hides
                // PROPERTY_ID.
                arrParam[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
                arrParam[0].Value = LsMemberID;
                arrParam[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                arrParam[1].Value = LsPropertyID;
                arrParam[2] = new SqlParameter("@pmt_type", SqlDbType.NVarChar, 4);
                arrParam[2].Value = LsPaymentMode;
                arrParam[3] = new SqlParameter("@received_amount", SqlDbType.Money);
                arrParam[3].Value = LsReceivedAmount;
                arrParam[4] = new SqlParameter("@pmt_date", SqlDbType.DateTime);
                if (LdtPayDate == Convert.ToDateTime("01Jan1900"))
                {
                    arrParam[4].Value = DBNull.Value;
                }
                else
                {
                    arrParam[4].Value = LdtPayDate;
                }
                arrParam[5] = new SqlParameter("@cr_card_no", SqlDbType.NVarChar, 20);
                arrParam[5].Value = LsCreditCardNo;
                arrParam[6] = new SqlParameter("@exp_date", SqlDbType.DateTime);
                if (LdtExpDate == Convert.ToDateTime("01Jan1900"))
                {
                    arrParam[6].Value = DBNull.Value;
                }
                else
                {
                    arrParam[6].Value = LdtExpDate;
                }
                arrParam[7] = new SqlParameter("@card_Holder_name", SqlDbType.NVarChar, 100);
                arrParam[7].Value = LsHolderName;
                arrParam[8] = new SqlParameter("@cheq_no", SqlDbType.NVarChar, 20);
                arrParam[8].Value = LsChequeNo;
                arrParam[9] = new SqlParameter("@cheq_date", SqlDbType.DateTime);
                if (LdtChequedate == Convert.ToDateTime("01Jan1900"))
                {
                    arrParam[9].Value = DBNull.Value;
                }
                else
                {
                    arrParam[9].Value = LdtChequedate;
                }
                arrParam[10] = new SqlParameter("@xml_details", SqlDbType.NText);
                if (LsXML.Trim() != "")
                {
                    // The XML is trimmed before sending, whereas SaveMemPayment sends
                    // LsXMLFeeMapped untrimmed.
                    arrParam[10].Value = LsXML.Trim();
                }
                else
                {
                    arrParam[10].Value = DBNull.Value;
                }
                arrParam[11] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                arrParam[11].Value = LsUserId;
                arrParam[12] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                arrParam[12].Value = LsMenuId;
                arrParam[13] = new SqlParameter("@pay_receipt_no", SqlDbType.NVarChar, 20);
                arrParam[13].Value = LsReceiptNo;
                arrParam[13].Direction = ParameterDirection.InputOutput;
                arrParam[14] = new SqlParameter("@account_id", SqlDbType.NVarChar, 20);
                arrParam[14].Direction = ParameterDirection.Output;
                arrParam[15] = new SqlParameter("@seq_no", SqlDbType.BigInt);
                arrParam[15].Direction = ParameterDirection.Output;
                arrParam[16] = new SqlParameter("@foliono", SqlDbType.NVarChar, 20);
                arrParam[16].Direction = ParameterDirection.Output;
                arrParam[17] = new SqlParameter("@posttaxes", SqlDbType.Char, 1);
                arrParam[17].Direction = ParameterDirection.Output;
                arrParam[18] = new SqlParameter("@shiftno", SqlDbType.NVarChar, 20);
                arrParam[18].Direction = ParameterDirection.Output;
                arrParam[19] = new SqlParameter("@fx_code", SqlDbType.NVarChar, 4);
                arrParam[19].Direction = ParameterDirection.Output;
                arrParam[20] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 50);
                arrParam[20].Direction = ParameterDirection.Output;
                arrParam[21] = new SqlParameter("@foinstall", SqlDbType.Char, 1);
                arrParam[21].Direction = ParameterDirection.Output;
                arrParam[22] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
                arrParam[22].Direction = ParameterDirection.Output;
                arrParam[23] = new SqlParameter("@term_id", SqlDbType.VarChar, 50);
                arrParam[23].Value = LsTerm_ID;
                arrParam[24] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                arrParam[24].Direction = ParameterDirection.Output;
                arrParam[25] = new SqlParameter("@return_status", SqlDbType.Int);
                arrParam[25].Direction = ParameterDirection.Output;
                // The AR id from AR_ID is the last slot, after the outputs. Adding parameters
                // before it shifts nothing that is read back.
                arrParam[26] = new SqlParameter("@ar_id", SqlDbType.NVarChar, 20);
                arrParam[26].Value = LsAr_id;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_ReceivePayments", arrParam);

                    // Index 25 is @return_status and 24 is @error_code. The reads below skip index
                    // 17, so LsPostTaxes is not refreshed by this call and keeps any earlier
                    // value.
                    if (Convert.ToInt32(arrParam[25].Value) == 1)
                    {
                        lbRetStatus = true;
                        LsReceiptNo = Convert.ToString(arrParam[13].Value);
                        LsAccountId = Convert.ToString(arrParam[14].Value);
                        LiSeqNo = Convert.ToInt32(arrParam[15].Value);
                        Lsfoliono = Convert.ToString(arrParam[16].Value);
                        LsShiftNo = Convert.ToString(arrParam[18].Value);
                        LsFxCode = Convert.ToString(arrParam[19].Value);
                        LsChargeCode = Convert.ToString(arrParam[20].Value);
                        LsFOInstall = Convert.ToString(arrParam[21].Value);
                        LsMemberID = Convert.ToString(arrParam[22].Value);
                    }
                    else
                    {
                        lbRetStatus = false;
                    }
                    ReturnMessage = Convert.ToString(arrParam[24].Value);
                }
                catch (Exception err)
                {
                    lbRetStatus = false;
                    CatchMessage = err.Message;
                }
            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;


        }


        /// <summary>
        /// Posts a single charge for a member through clb_SaveChargePosting once
        /// cf.Get_LIC_BASE_VALUE succeeds. Unlike the save methods above, almost every value
        /// arrives as an argument that hides any field of the same name. Only LsTerm_ID is taken
        /// from the instance.
        /// </summary>
        public bool SavePayments(string ConfigPath, string LsPropertyID, string LsUserId,

                                                    string LsmemberId, string LsChargeCode, string LsAmount, string LsReference,string LsRemarks, 
                                                    string LsMenu_id, string LsRevenueType,
                                                    ref string ReturnMessage, ref string CatchMessage, string LschqDate, string LsIssueBankName, string LsDepositeBankId, 
                                                    string LsIssueBankCity, string LschqNo, bool bankPostingFlag, string ChqRefNo, string ref_number_correction
                                                    , string formID,string LsPostingDt="")
        {
            bool lbRetStatus = false;
            string LsLicExp = string.Empty;
            int iLicClubs = -1;
            string sMsg = string.Empty;
            CommonFunctions cf = new CommonFunctions();
            CommonFormats cmnFormat = new CommonFormats();
            // When Get_LIC_BASE_VALUE returns false, nothing is posted. The else branch below
            // shows how its outputs become ReturnMessage.
            if (cf.Get_LIC_BASE_VALUE(ConfigPath, LsPropertyID, LsUserId, ref LsLicExp, ref iLicClubs, ref CatchMessage, ref sMsg))
            {
                try
                {
                    SqlParameter[] arrParam = new SqlParameter[22];
                    arrParam[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
                    arrParam[0].Value = LsmemberId;
                    arrParam[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                    arrParam[1].Value = LsPropertyID;
                    arrParam[2] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 10);
                    arrParam[2].Value = LsChargeCode;
                    arrParam[3] = new SqlParameter("@amount", SqlDbType.Money);
                    arrParam[3].Value = LsAmount;
                    // @reference is a fixed-length Char(255) here, while SaveSecurityDeposit sends
                    // the same kind of value as VarChar.
                    arrParam[4] = new SqlParameter("@reference", SqlDbType.Char, 255);
                    arrParam[4].Value = LsReference;
                    arrParam[5] = new SqlParameter("@remarks", SqlDbType.NVarChar, 255);
                    arrParam[5].Value = LsRemarks;
                    arrParam[6] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                    arrParam[6].Value = LsTerm_ID;
                    arrParam[7] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    arrParam[7].Direction = ParameterDirection.Output;
                    arrParam[8] = new SqlParameter("@return_status", SqlDbType.Int);
                    arrParam[8].Direction = ParameterDirection.Output;
                    arrParam[9] = new SqlParameter("@user_code", SqlDbType.NVarChar, 11);
                    arrParam[9].Value = LsUserId;
                    arrParam[10] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 11);
                    arrParam[10].Value = LsMenu_id;
                    arrParam[11] = new SqlParameter("@revenue_type", SqlDbType.NChar, 5);
                    arrParam[11].Value = LsRevenueType;
                    arrParam[12] = new SqlParameter("@issue_bnk_name", SqlDbType.NVarChar, 50);
                    arrParam[12].Value = LsIssueBankName;
                    arrParam[13] = new SqlParameter("@issue_bank_city", SqlDbType.NVarChar, 50);
                    arrParam[13].Value = LsIssueBankCity;
                    arrParam[14] = new SqlParameter("@chq_no", SqlDbType.NVarChar, 30);
                    arrParam[14].Value = LschqNo;
                    arrParam[15] = new SqlParameter("@chq_date",SqlDbType.DateTime);
                    // The cheque date text is converted by cmnFormat.PFDBDateFormat before it
                    // reaches the DateTime parameter.
                    arrParam[15].Value = cmnFormat.PFDBDateFormat(LschqDate);
                    arrParam[16] = new SqlParameter("@deposit_bank_id",SqlDbType.NChar,8);
                    arrParam[16].Value = LsDepositeBankId;
                    arrParam[17] = new SqlParameter("@bank_transaction_flag", SqlDbType.NChar, 1);
                    // The bool becomes the single character Y or N for the NChar(1) flag.
                    arrParam[17].Value = (bankPostingFlag == true ? "Y" : "N");
                    arrParam[18] = new SqlParameter("@ref_cheque_no", SqlDbType.NVarChar, 50);
                    arrParam[18].Value = ChqRefNo;
                    arrParam[19] = new SqlParameter("@ref_number_correction", SqlDbType.NVarChar, 400);
                    arrParam[19].Value = ref_number_correction;
                    arrParam[20] = new SqlParameter("@posting_dt", SqlDbType.DateTime);
                    // An empty posting date sends null rather than a formatted date. Any other
                    // text goes through PFDBDateFormat.
                    arrParam[20].Value = LsPostingDt != "" ? cmnFormat.PFDBDateFormat(LsPostingDt) : null;
                    arrParam[21] = new SqlParameter("@form_id", SqlDbType.Char, 8);
                    arrParam[21].Value = formID;

                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_SaveChargePosting", arrParam);
                        // Any status other than 1, including 0 or a negative code, means failure.
                        // The @error_code text is returned in both cases.
                        if (Convert.ToInt32(arrParam[8].Value) == 1)
                        {
                            lbRetStatus = true;
                        }
                        else
                        {
                            lbRetStatus = false;
                        }
                        ReturnMessage = Convert.ToString(arrParam[7].Value);
                    }
                    catch (Exception err)
                    {
                        lbRetStatus = false;
                        CatchMessage = err.Message;
                    }
                }
                catch (Exception err)
                {
                    lbRetStatus = false;
                    CatchMessage = err.Message;
                }
            }
            else
            {
                lbRetStatus = false;
                // The message is set only when LsLicExp came back non-empty. The lookup's own sMsg
                // wins, otherwise CatchMessage is copied. With an empty LsLicExp, ReturnMessage is
                // left unchanged and only the false result signals the refusal.
                if (LsLicExp != "")
                {
                    if (sMsg != "")
                    {
                        ReturnMessage = sMsg;
                    }
                    else
                    {
                        ReturnMessage = CatchMessage;
                    }
                }
            }
            return lbRetStatus;
        }
        public bool SaveSecurityDeposit(string ConfigPath, string LsPropertyID, string LsUserId,

                                            string LsmemberId, string LsChargeCode, string LsAmount, string LsReference, string LsRemarks,
                                            string LsMenu_id, string LsPostingType,
                                            ref string ReturnMessage, ref string CatchMessage, string LschqDate, string LsIssueBankName, string LsDepositeBankId,
                                            string LsIssueBankCity, string LschqNo, bool bankPostingFlag, string ChqRefNo, string ref_number_correction,string formID
                                            ,string LsPostingDt="", int depositHdrSeq = 0)
        {
            bool lbRetStatus = false;
            string LsLicExp = string.Empty;
            int iLicClubs = -1;
            string sMsg = string.Empty;
            CommonFunctions cf = new CommonFunctions();
            CommonFormats cmnFormat = new CommonFormats();
            if (cf.Get_LIC_BASE_VALUE(ConfigPath, LsPropertyID, LsUserId, ref LsLicExp, ref iLicClubs, ref CatchMessage, ref sMsg))
            {
                try
                {
                    SqlParameter[] arrParam = new SqlParameter[23];
                    arrParam[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
                    arrParam[0].Value = LsmemberId;
                    arrParam[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                    arrParam[1].Value = LsPropertyID;
                    arrParam[2] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 10);
                    arrParam[2].Value = LsChargeCode;
                    arrParam[3] = new SqlParameter("@amount", SqlDbType.Money);
                    arrParam[3].Value = LsAmount;
                    arrParam[4] = new SqlParameter("@reference", SqlDbType.VarChar, 255);
                    arrParam[4].Value = LsReference;
                    arrParam[5] = new SqlParameter("@remarks", SqlDbType.NVarChar, 255);
                    arrParam[5].Value = LsRemarks;
                    arrParam[6] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                    arrParam[6].Value = LsTerm_ID;
                    arrParam[7] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    arrParam[7].Direction = ParameterDirection.Output;
                    arrParam[8] = new SqlParameter("@return_status", SqlDbType.Int);
                    arrParam[8].Direction = ParameterDirection.Output;
                    arrParam[9] = new SqlParameter("@user_code", SqlDbType.NVarChar, 11);
                    arrParam[9].Value = LsUserId;
                    arrParam[10] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 11);
                    arrParam[10].Value = LsMenu_id;
                    arrParam[11] = new SqlParameter("@posting_type", SqlDbType.NChar, 5);
                    arrParam[11].Value = LsPostingType;
                    
                    arrParam[12] = new SqlParameter("@issue_bnk_name", SqlDbType.NVarChar, 50);
                    arrParam[12].Value = LsIssueBankName;
                    arrParam[13] = new SqlParameter("@issue_bank_city", SqlDbType.NVarChar, 50);
                    arrParam[13].Value = LsIssueBankCity;
                    arrParam[14] = new SqlParameter("@chq_no", SqlDbType.NVarChar, 30);
                    arrParam[14].Value = LschqNo;
                    arrParam[15] = new SqlParameter("@chq_date", SqlDbType.DateTime);
                    arrParam[15].Value = cmnFormat.PFDBDateFormat(LschqDate);
                    arrParam[16] = new SqlParameter("@deposit_bank_id", SqlDbType.NChar, 8);
                    arrParam[16].Value = LsDepositeBankId;
                    arrParam[17] = new SqlParameter("@bank_transaction_flag", SqlDbType.NChar, 1);
                    arrParam[17].Value = (bankPostingFlag == true ? "Y" : "N");
                    arrParam[18] = new SqlParameter("@ref_cheque_no", SqlDbType.NVarChar, 50);
                    arrParam[18].Value = ChqRefNo;
                    arrParam[19] = new SqlParameter("@ref_number_correction", SqlDbType.NVarChar, 400);
                    arrParam[19].Value = ref_number_correction;
                    arrParam[20] = new SqlParameter("@posting_dt", SqlDbType.DateTime);
                    arrParam[20].Value = LsPostingDt != "" ? cmnFormat.PFDBDateFormat(LsPostingDt) : null;
                    arrParam[21] = new SqlParameter("@form_id", SqlDbType.Char, 8);
                    arrParam[21].Value = formID;
                    arrParam[22] = new SqlParameter("@deposit_hdr_seq", SqlDbType.Int);
                    arrParam[22].Value = depositHdrSeq;

                    try
                    {
                        string procName = "clb_SaveSecurityPosting";
                        // Posting type RR routes to clb_SaveSecurityPosting_RR. Every other type,
                        // including an empty one, uses clb_SaveSecurityPosting with the same
                        // parameter list.
                        if (LsPostingType == "RR")
                        {
                            procName = "clb_SaveSecurityPosting_RR";
                        }
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, procName, arrParam);
                        if (Convert.ToInt32(arrParam[8].Value) == 1)
                        {
                            lbRetStatus = true;
                        }
                        else
                        {
                            lbRetStatus = false;
                        }
                        ReturnMessage = Convert.ToString(arrParam[7].Value);
                    }
                    catch (Exception err)
                    {
                        lbRetStatus = false;
                        // Database failures here put the @error_code output in front of the
                        // exception text, separated by a space. When the output was never set,
                        // Convert.ToString yields an empty string and the message starts with a
                        // space.
                        CatchMessage = Convert.ToString(arrParam[7].Value) + " " + err.Message;
                    }
                }
                catch (Exception err)
                {
                    lbRetStatus = false;
                    CatchMessage = err.Message;
                }
            }
            else
            {
                lbRetStatus = false;
                if (LsLicExp != "")
                {
                    if (sMsg != "")
                    {
                        ReturnMessage = sMsg;
                    }
                    else
                    {
                        ReturnMessage = CatchMessage;
                    }
                }
            }
            return lbRetStatus;
        }

        public bool GenerateReceipt(string ConfigPath, string LsmemberId, string LsPropertyID, string LsUserId,
            string missingReceipts, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRetStatus = false;
            CommonFunctions cf = new CommonFunctions();
            CommonFormats cmnFormat = new CommonFormats();
                try
                {
                    SqlParameter[] arrParam = new SqlParameter[6];
                    arrParam[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
                    arrParam[0].Value = LsmemberId;
                    arrParam[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                    arrParam[1].Value = LsPropertyID;
                    arrParam[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 11);
                    arrParam[2].Value = LsUserId;
                    arrParam[3] = new SqlParameter("@missingLedgerNos", SqlDbType.NVarChar, 100);
                    arrParam[3].Value = missingReceipts;
                    arrParam[4] = new SqlParameter("@error_code", SqlDbType.NVarChar, 500);
                    arrParam[4].Direction = ParameterDirection.Output;
                    arrParam[5] = new SqlParameter("@return_status", SqlDbType.Int);
                    arrParam[5].Direction = ParameterDirection.Output;

                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_SavePaymentReceiptNumber", arrParam);

                        // Status and message are read before the branch, so ReturnMessage holds
                        // the procedure text on both outcomes.
                        int result = Convert.ToInt32(arrParam[5].Value);
                        ReturnMessage = Convert.ToString(arrParam[4].Value);
                        if (result == 1)
                        {
                            lbRetStatus = true;
                        }
                        else
                        {
                            lbRetStatus = false;
                        }
                    }
                    catch (Exception err)
                    {
                        // Unlike the other methods, exceptions go to ReturnMessage, and
                        // CatchMessage is left as the caller passed it.
                        lbRetStatus = false;
                        ReturnMessage = err.Message;
                    }
                }
                catch (Exception err)
                {
                    lbRetStatus = false;
                    ReturnMessage = err.Message;
                }
            return lbRetStatus;
        }

        /// <summary>
        /// Posts many charges in one call by handing the caller-built xml to
        /// clb_SaveBulkChargePosting. It collects per-row errors from the returned tables into
        /// ErrList and is gated by Get_LIC_BASE_VALUE like SavePayments.
        /// </summary>
        public bool SaveBulkPosting(string ConfigPath, string LsPropertyID, string LsUserId,
                                    string LsMenu_id, string LsTransDate, string LsChargeType, string xml,
                                    ref string ReturnMessage, ref string CatchMessage, ref List<dynamic> ErrList )
        {
            bool lbRetStatus = false;
            int totalCount = 0;
            string LsLicExp = string.Empty;
            int iLicClubs = -1;
            string sMsg = string.Empty;
            CommonFunctions cf = new CommonFunctions();
            if (cf.Get_LIC_BASE_VALUE(ConfigPath, LsPropertyID, LsUserId, ref LsLicExp, ref iLicClubs, ref CatchMessage, ref sMsg))
            {
                try
                {
                    SqlParameter[] arrParam = new SqlParameter[9];
                    arrParam[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                    arrParam[0].Value = LsPropertyID;
                    arrParam[1] = new SqlParameter("@trans_date", SqlDbType.DateTime);
                    // LsTransDate is passed as text into a DateTime parameter without
                    // PFDBDateFormat, so it must already be in a form the provider can parse.
                    arrParam[1].Value = LsTransDate;
                    arrParam[2] = new SqlParameter("@xml_text", SqlDbType.NText);
                    arrParam[2].Value = xml;
                    arrParam[3] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                    arrParam[3].Value = LsTerm_ID;
                    arrParam[4] = new SqlParameter("@user_code", SqlDbType.NVarChar, 11);
                    arrParam[4].Value = LsUserId;
                    arrParam[5] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 11);
                    arrParam[5].Value = LsMenu_id;
                    arrParam[6] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    arrParam[6].Direction = ParameterDirection.Output;
                    arrParam[7] = new SqlParameter("@return_status", SqlDbType.Int);
                    arrParam[7].Direction = ParameterDirection.Output;
                    arrParam[8] = new SqlParameter("@charge_type", SqlDbType.Char, 2);
                    arrParam[8].Value = LsChargeType;

                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        // ExecuteDataset is used rather than ExecuteNonQuery because the procedure
                        // returns error rows as a result set, in addition to setting the output
                        // parameters.
                        DataSet ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_SaveBulkChargePosting", arrParam);
                        // totalCount receives @return_status, not a row count, and is compared
                        // with 1 below.
                        totalCount = Convert.ToInt32(arrParam[7].Value);

                        dynamic obj;
                        List<dynamic> errlist = new List<dynamic>();

                        if (ds != null && ds.Tables.Count > 0)
                        {
                            
                            
                            // Only the last table is read, and each of its rows must have
                            // error_code and error_msg columns. For example, three result sets
                            // with two rows in the third give two ExpandoObject entries.
                            foreach (DataRow row in ds.Tables[ds.Tables.Count - 1].Rows)
                            {
                                obj = new System.Dynamic.ExpandoObject();
                                obj.ErrorCode = Convert.ToString(row["error_code"]);
                                obj.ErrorMsg = Convert.ToString(row["error_msg"]);

                                errlist.Add(obj);
                            }

                        }

                        // ErrList is replaced only when errors were found. With none, the caller's
                        // list, even a null one, comes back as passed.
                        if (errlist.Count > 0)
                        {
                            ErrList = errlist;
                        }

                        
                        if (totalCount == 1)
                        {
                            lbRetStatus = true;
                        }
                        else
                        {
                            lbRetStatus = false;
                        }
                        ReturnMessage = Convert.ToString(arrParam[6].Value);
                    }
                    catch (Exception err)
                    {
                        lbRetStatus = false;
                        CatchMessage = err.Message;
                    }
                }
                catch (Exception err)
                {
                    lbRetStatus = false;
                    CatchMessage = err.Message;
                }
            }
            else
            {
                lbRetStatus = false;
                if (LsLicExp != "")
                {
                    if (sMsg != "")
                    {
                        ReturnMessage = sMsg;
                    }
                    else
                    {
                        ReturnMessage = CatchMessage;
                    }
                }
            }
            return lbRetStatus;
        }

        /// <summary>
        /// Lists payments for PROFILE_ID and CLUB_ID, narrowed by FEE_TYPE, an optional FROM_DATE
        /// to TO_DATE range and RECEIPT_NO. LsPayFlag is the only filter given as an argument.
        /// </summary>
        public bool FetchPaymentList(string ConfigPath, string LsPayFlag, 
            ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRetStatus = false;
            SqlParameter[] arrParam = new SqlParameter[7];
            arrParam[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
            arrParam[0].Value = LiProfile_Id;
            arrParam[1] = new SqlParameter("@club_id", SqlDbType.NVarChar, 30);
            arrParam[1].Value = LsClubId;
            arrParam[2] = new SqlParameter("@fee_type", SqlDbType.NVarChar, 4);
            arrParam[2].Value = LsFeetype; 
            arrParam[3] = new SqlParameter("@from_date", SqlDbType.DateTime);
            // An unset end of the range is sent as DBNull, which leaves that side of the range to
            // the procedure.
            if (LdtFromDate == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[3].Value = DBNull.Value;
            }
            else 
            {
                arrParam[3].Value = LdtFromDate;
            }
            arrParam[4] = new SqlParameter("@to_date", SqlDbType.DateTime);
            if (LdtToDate == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[4].Value = DBNull.Value;
            }
            else
            {
                arrParam[4].Value = LdtToDate;
            }
            arrParam[5] = new SqlParameter("@receiptno", SqlDbType.NVarChar, 20);
            arrParam[5].Value = LsReceiptNo; 
            arrParam[6] = new SqlParameter("@payflag", SqlDbType.NVarChar, 2);
            arrParam[6].Value = LsPayFlag;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchPayment", arrParam);
                if (ds.Tables.Count > 0)
                {
                    // Uses the same PaymentList table name as FetchPaymentReceived, so callers can
                    // bind either result the same way.
                    ds.Tables[0].TableName = "PaymentList";
                }
                lbRetStatus = true;
            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }

        public bool SaveVoidPayment(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRetStatus = false;
            CommonFormats cmnFormat = new CommonFormats();
            // SetRegionalFormat runs before any field is read, ahead of the PFDBDateFormat call on
            // the business date below.
            cmnFormat.SetRegionalFormat();
            try
            {
                if (ValidateRecord(ref ReturnMessage))
                {
                    SqlParameter[] arrParam = new SqlParameter[32];
                    arrParam[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
                    arrParam[0].Value = LiProfile_Id;
                    arrParam[1] = new SqlParameter("@Club_Id", SqlDbType.NChar, 5);
                    arrParam[1].Value = LsClubId;
                    arrParam[2] = new SqlParameter("@fee_type", SqlDbType.NVarChar, 4);
                    arrParam[2].Value = LsFeetype;
                    arrParam[3] = new SqlParameter("@pmt_type", SqlDbType.NVarChar, 4);
                    arrParam[3].Value = LsPaymentMode;
                    arrParam[4] = new SqlParameter("@received_amount", SqlDbType.Money);
                    arrParam[4].Value = LsReceivedAmount;
                    arrParam[5] = new SqlParameter("@pmt_date", SqlDbType.DateTime);
                    if (LdtPayDate == Convert.ToDateTime("01Jan1900"))
                    {
                        arrParam[5].Value = DBNull.Value;
                    }
                    else
                    {
                        arrParam[5].Value = LdtPayDate;
                    }
                    arrParam[6] = new SqlParameter("@cr_card_no", SqlDbType.NVarChar, 20);
                    arrParam[6].Value = LsCreditCardNo;
                    arrParam[7] = new SqlParameter("@exp_date", SqlDbType.DateTime);
                    if (LdtExpDate == Convert.ToDateTime("01Jan1900"))
                    {
                        arrParam[7].Value = DBNull.Value;
                    }
                    else
                    {
                        arrParam[7].Value = LdtExpDate;
                    }
                    arrParam[8] = new SqlParameter("@card_Holder_name", SqlDbType.NVarChar, 100);
                    arrParam[8].Value = LsHolderName;
                    arrParam[9] = new SqlParameter("@cheq_no", SqlDbType.NVarChar, 20);
                    arrParam[9].Value = LsChequeNo;
                    arrParam[10] = new SqlParameter("@cheq_date", SqlDbType.DateTime);
                    if (LdtChequedate == Convert.ToDateTime("01Jan1900"))
                    {
                        arrParam[10].Value = DBNull.Value;
                    }
                    else
                    {
                        arrParam[10].Value = LdtChequedate;
                    }
                    arrParam[11] = new SqlParameter("@remarks", SqlDbType.NVarChar, 100);
                    arrParam[11].Value = LsRemarks;
                    arrParam[12] = new SqlParameter("@call_from", SqlDbType.NVarChar, 5);
                    arrParam[12].Value = LsCallFrom;
                    arrParam[13] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                    arrParam[13].Value = LsUserId;
                    arrParam[14] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                    arrParam[14].Value = LsMenuId;
                    arrParam[15] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                    arrParam[15].Value = LsPropertyID;
                    arrParam[16] = new SqlParameter("@fee_flag", SqlDbType.NVarChar, 5);
                    arrParam[16].Value = LsFeeFlag;
                    arrParam[17] = new SqlParameter("@Businessdate", SqlDbType.DateTime);
                    if (LdtBusinessDate == Convert.ToDateTime("01Jan1900"))
                    {
                        arrParam[17].Value = DBNull.Value;
                    }
                    else
                    {
                        // Here the business date passes through cmnFormat.PFDBDateFormat, whereas
                        // SaveReversePayment sends the DateTime as it is.
                        arrParam[17].Value = cmnFormat.PFDBDateFormat(LdtBusinessDate);
                    }
                    arrParam[18] = new SqlParameter("@pay_receipt_no", SqlDbType.NVarChar, 20);
                    // @pay_receipt_no is input only in this call, so copying it back into
                    // LsReceiptNo on success returns the value that was sent.
                    arrParam[18].Value = LsReceiptNo;
                    arrParam[19] = new SqlParameter("@account_id", SqlDbType.NVarChar, 20);
                    arrParam[19].Direction = ParameterDirection.Output;
                    arrParam[20] = new SqlParameter("@seq_no", SqlDbType.BigInt);
                    arrParam[20].Direction = ParameterDirection.Output;
                    arrParam[21] = new SqlParameter("@foliono", SqlDbType.NVarChar, 20);
                    arrParam[21].Direction = ParameterDirection.Output;
                    arrParam[22] = new SqlParameter("@posttaxes", SqlDbType.Char, 1);
                    arrParam[22].Direction = ParameterDirection.Output;
                    arrParam[23] = new SqlParameter("@shiftno", SqlDbType.NVarChar, 20);
                    arrParam[23].Direction = ParameterDirection.Output;
                    arrParam[24] = new SqlParameter("@fx_code", SqlDbType.NVarChar, 4);
                    arrParam[24].Direction = ParameterDirection.Output;
                    arrParam[25] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 50);
                    arrParam[25].Direction = ParameterDirection.Output;
                    arrParam[26] = new SqlParameter("@foinstall", SqlDbType.Char, 1);
                    arrParam[26].Direction = ParameterDirection.Output;
                    arrParam[27] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
                    arrParam[27].Direction = ParameterDirection.Output;
                    arrParam[28] = new SqlParameter("@main_seq_no", SqlDbType.Int);
                    arrParam[28].Direction = ParameterDirection.Output;
                    arrParam[29] = new SqlParameter("@term_id", SqlDbType.VarChar, 50);
                    arrParam[29].Value = LsTerm_ID;
                    arrParam[30] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    arrParam[30].Direction = ParameterDirection.Output;
                    arrParam[31] = new SqlParameter("@return_status", SqlDbType.Int);
                    arrParam[31].Direction = ParameterDirection.Output;

                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_saveVoid", arrParam);

                        if (Convert.ToInt32(arrParam[31].Value) == 1)
                        {
                            lbRetStatus = true;
                            LsReceiptNo = Convert.ToString(arrParam[18].Value);
                            LsAccountId = Convert.ToString(arrParam[19].Value);
                            LiSeqNo = Convert.ToInt32(arrParam[20].Value);
                            Lsfoliono = Convert.ToString(arrParam[21].Value);
                            LsPostTaxes = Convert.ToString(arrParam[22].Value);
                            LsShiftNo = Convert.ToString(arrParam[23].Value);
                            LsFxCode = Convert.ToString(arrParam[24].Value);
                            LsChargeCode = Convert.ToString(arrParam[25].Value);
                            LsFOInstall = Convert.ToString(arrParam[26].Value);
                            LsMemberID = Convert.ToString(arrParam[27].Value);
                            // A NULL @main_seq_no becomes an empty string through Convert.ToString
                            // rather than throwing.
                            LsMainSeqNo = Convert.ToString(arrParam[28].Value);
                        }
                        else
                        {
                            lbRetStatus = false;
                        }
                        ReturnMessage = Convert.ToString(arrParam[30].Value);
                    }
                    catch (Exception err)
                    {
                        lbRetStatus = false;
                        CatchMessage = err.Message;
                    }
                }
            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }


        public bool SaveReversePayment(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRetStatus = false;

            try
            {
                if (ValidateRecord(ref ReturnMessage))
                {
                    SqlParameter[] arrParam = new SqlParameter[32];
                    arrParam[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
                    arrParam[0].Value = LiProfile_Id;
                    arrParam[1] = new SqlParameter("@Club_Id", SqlDbType.NChar, 5);
                    arrParam[1].Value = LsClubId;
                    arrParam[2] = new SqlParameter("@fee_type", SqlDbType.NVarChar, 4);
                    arrParam[2].Value = LsFeetype;
                    arrParam[3] = new SqlParameter("@pmt_type", SqlDbType.NVarChar, 4);
                    arrParam[3].Value = LsPaymentMode;
                    arrParam[4] = new SqlParameter("@received_amount", SqlDbType.Money);
                    arrParam[4].Value = LsReceivedAmount;
                    arrParam[5] = new SqlParameter("@pmt_date", SqlDbType.DateTime);
                    if (LdtPayDate == Convert.ToDateTime("01Jan1900"))
                    {
                        arrParam[5].Value = DBNull.Value;
                    }
                    else
                    {
                        arrParam[5].Value = LdtPayDate;
                    }
                    arrParam[6] = new SqlParameter("@cr_card_no", SqlDbType.NVarChar, 20);
                    arrParam[6].Value = LsCreditCardNo;
                    arrParam[7] = new SqlParameter("@exp_date", SqlDbType.DateTime);
                    if (LdtExpDate == Convert.ToDateTime("01Jan1900"))
                    {
                        arrParam[7].Value = DBNull.Value;
                    }
                    else
                    {
                        arrParam[7].Value = LdtExpDate;
                    }
                    arrParam[8] = new SqlParameter("@card_Holder_name", SqlDbType.NVarChar, 100);
                    arrParam[8].Value = LsHolderName;
                    arrParam[9] = new SqlParameter("@cheq_no", SqlDbType.NVarChar, 20);
                    arrParam[9].Value = LsChequeNo;
                    arrParam[10] = new SqlParameter("@cheq_date", SqlDbType.DateTime);
                    if (LdtChequedate == Convert.ToDateTime("01Jan1900"))
                    {
                        arrParam[10].Value = DBNull.Value;
                    }
                    else
                    {
                        arrParam[10].Value = LdtChequedate;
                    }
                    arrParam[11] = new SqlParameter("@remarks", SqlDbType.NVarChar, 100);
                    arrParam[11].Value = LsRemarks;
                    arrParam[12] = new SqlParameter("@call_from", SqlDbType.NVarChar, 5);
                    arrParam[12].Value = LsCallFrom;
                    arrParam[13] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                    arrParam[13].Value = LsUserId;
                    arrParam[14] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                    arrParam[14].Value = LsMenuId;
                    arrParam[15] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                    arrParam[15].Value = LsPropertyID;
                    arrParam[16] = new SqlParameter("@fee_flag", SqlDbType.NVarChar, 5);
                    arrParam[16].Value = LsFeeFlag;
                    arrParam[17] = new SqlParameter("@Businessdate", SqlDbType.DateTime);
                    if (LdtBusinessDate == Convert.ToDateTime("01Jan1900"))
                    {
                        arrParam[17].Value = DBNull.Value;
                    }
                    else
                    {
                        arrParam[17].Value = LdtBusinessDate;
                    }
                    arrParam[18] = new SqlParameter("@pay_receipt_no", SqlDbType.NVarChar, 20);
                    arrParam[18].Value = LsReceiptNo;
                    arrParam[19] = new SqlParameter("@account_id", SqlDbType.NVarChar, 20);
                    arrParam[19].Direction = ParameterDirection.Output;
                    arrParam[20] = new SqlParameter("@seq_no", SqlDbType.BigInt);
                    arrParam[20].Direction = ParameterDirection.Output;
                    arrParam[21] = new SqlParameter("@foliono", SqlDbType.NVarChar, 20);
                    arrParam[21].Direction = ParameterDirection.Output;
                    arrParam[22] = new SqlParameter("@posttaxes", SqlDbType.Char, 1);
                    arrParam[22].Direction = ParameterDirection.Output;
                    arrParam[23] = new SqlParameter("@shiftno", SqlDbType.NVarChar, 20);
                    arrParam[23].Direction = ParameterDirection.Output;
                    arrParam[24] = new SqlParameter("@fx_code", SqlDbType.NVarChar, 4);
                    arrParam[24].Direction = ParameterDirection.Output;
                    arrParam[25] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 50);
                    arrParam[25].Direction = ParameterDirection.Output;
                    arrParam[26] = new SqlParameter("@foinstall", SqlDbType.Char, 1);
                    arrParam[26].Direction = ParameterDirection.Output;
                    arrParam[27] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
                    arrParam[27].Direction = ParameterDirection.Output;
                    arrParam[28] = new SqlParameter("@term_id", SqlDbType.VarChar, 50);
                    arrParam[28].Value = LsTerm_ID;
                    arrParam[29] = new SqlParameter("@payment_seq_no_hdr", SqlDbType.Int);
                    // The header sequence text goes into an Int parameter, so it needs to be a
                    // whole-number string.
                    arrParam[29].Value = Lspayment_seq_no_hdr;
                    arrParam[30] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    arrParam[30].Direction = ParameterDirection.Output;
                    arrParam[31] = new SqlParameter("@return_status", SqlDbType.Int);
                    arrParam[31].Direction = ParameterDirection.Output;

                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_saveReverse", arrParam);

                        if (Convert.ToInt32(arrParam[31].Value) == 1)
                        {
                            lbRetStatus = true;
                            LsReceiptNo = Convert.ToString(arrParam[18].Value);
                            LsAccountId = Convert.ToString(arrParam[19].Value);
                            // Reading @seq_no as text first lets a NULL output become an empty
                            // string and be skipped, since converting NULL straight to int would
                            // throw. In that case LiSeqNo keeps its earlier value.
                            LsSeqNo = Convert.ToString(arrParam[20].Value);
                            if (LsSeqNo != "")
                            {
                                LiSeqNo = Convert.ToInt32(arrParam[20].Value);
                            }
                            Lsfoliono = Convert.ToString(arrParam[21].Value);
                            LsPostTaxes = Convert.ToString(arrParam[22].Value);
                            LsShiftNo = Convert.ToString(arrParam[23].Value);
                            LsFxCode = Convert.ToString(arrParam[24].Value);
                            LsChargeCode = Convert.ToString(arrParam[25].Value);
                            LsFOInstall = Convert.ToString(arrParam[26].Value);
                            LsMemberID = Convert.ToString(arrParam[27].Value);
                        }
                        else
                        {
                            lbRetStatus = false;
                        }
                        ReturnMessage = Convert.ToString(arrParam[30].Value);
                    }
                    catch (Exception err)
                    {
                        lbRetStatus = false;
                        CatchMessage = err.Message;
                    }
                }
            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }
        /// <summary>
        /// Fetches front-office posting rows for RECEIPT_NO, filtered by CALLER and capped by
        /// MAX_REC_POST_TO_FO, and reports a group count through no_of_grp.
        /// </summary>
        public bool FetchFOPostingDetails(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string CatchMessage,ref int no_of_grp)
        {
            bool lbRetStatus = false;
            SqlParameter[] arrParam = new SqlParameter[4];
            arrParam[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            // These Trim calls sit outside the try block, so a null argument, RECEIPT_NO or CALLER
            // throws straight to the caller instead of setting CatchMessage.
            arrParam[0].Value = LsPropertyId.Trim();
            arrParam[1] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 30);
            arrParam[1].Value = LsReceiptNo.Trim();
            arrParam[2] = new SqlParameter("@caller", SqlDbType.NVarChar, 1);
            arrParam[2].Value = LsCaller.Trim();
            arrParam[3] = new SqlParameter("@max_rec_post", SqlDbType.Int);
            arrParam[3].Value = Lsmax_rec_post_to_fo;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchpaymentfopostingdtls", arrParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "FOPostingDtls";
                    // no_of_grp comes from the first row of the second table only when exactly two
                    // tables return. With one table or three it is 0. An empty second table makes
                    // Rows[0] throw, and the method returns false.
                    no_of_grp = ds.Tables.Count == 2 ? Convert.ToInt32(ds.Tables[1].Rows[0]["no_of_grp"]) : 0;
                    lbRetStatus = true;
                }
                lbRetStatus = true;
            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }
        /// <summary>
        /// Fetches the front-office posting details of one payment by LiSeqNo, which a successful
        /// save on this instance fills or SEQ_NO sets. The result table is named FOPostingDtls, as
        /// in FetchFOPostingDetails.
        /// </summary>
        public bool FetchFOPostingMemberPaymentDetails(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string CatchMessage)
        {
            bool lbRetStatus = false;
            SqlParameter[] arrParam = new SqlParameter[2];

            arrParam[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            // The trim happens outside the try block, so a null property id throws to the caller.
            arrParam[0].Value = LsPropertyId.Trim();
            arrParam[1] = new SqlParameter("@seq_id", SqlDbType.Int);
            arrParam[1].Value = LiSeqNo;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchFOPostingMemberPaymentDetails", arrParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "FOPostingDtls";
                    lbRetStatus = true;
                }
                lbRetStatus = true;
            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }
        public bool FetchFOPostingPaymentVoRvDetails(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string CatchMessage)
        {
            bool lbRetStatus = false;
            SqlParameter[] arrParam = new SqlParameter[3];
            arrParam[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            arrParam[0].Value = LsPropertyId.Trim();
            arrParam[1] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 30);
            arrParam[1].Value = LsReceiptNo.Trim();
            arrParam[2] = new SqlParameter("@invoice_no", SqlDbType.NVarChar, 30);
            arrParam[2].Value = LsReceiptNo.Trim();
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchpaymentfopostingdtls", arrParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "FOPostingDtls";
                    lbRetStatus = true;
                }
                lbRetStatus = true;
            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }
        /// <summary>
        /// To Update The Flag Once Data Is Posted On FO
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsResponseXML"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool UpdateFOTransactionFlag(string ConfigPath, ref string ReturnMessage, ref string CatchMessage,
                                              string LsResponseXML, string LsPropertyID)
        {
            // Sends INVOICE_NO and TRAN_SEQ_NO with LsResponseXML to
            // clb_profile_FOTransactionFlag. The ref message arguments come before the inputs in
            // this signature, unlike most methods here.
            bool lbRetStatus = false;
            // To Update The Flag Once Data Is Posted On FO
            SqlParameter[] arrParam = new SqlParameter[7];
            arrParam[0] = new SqlParameter("@invoice_no", SqlDbType.NVarChar, 40);
            // The integer invoice number is sent as NVarChar(40) text.
            arrParam[0].Value = Linvoice_no;
            arrParam[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arrParam[1].Value = LsPropertyID;
            arrParam[2] = new SqlParameter("@tran_seq_no", SqlDbType.Int);
            arrParam[2].Value = LiTranSeqNo;
            arrParam[3] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            arrParam[3].Direction = ParameterDirection.Output;
            arrParam[4] = new SqlParameter("@return_status", SqlDbType.Int);
            arrParam[4].Direction = ParameterDirection.Output;
            arrParam[5] = new SqlParameter("@response_xml", SqlDbType.NText);
            arrParam[5].Value = LsResponseXML;
            arrParam[6] = new SqlParameter("@fo_err_response", SqlDbType.NVarChar, 4000);
            arrParam[6].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FOTransactionFlag", arrParam);

                if (Convert.ToInt32(arrParam[4].Value) == 1)
                {
                    lbRetStatus = true;
                }
                else
                {
                    lbRetStatus = false;
                }
                // ReturnMessage joins @error_code and @fo_err_response with a space. With both
                // empty it is a single space, and with only an error code it ends in a space.
                ReturnMessage = Convert.ToString(arrParam[3].Value) + " " + Convert.ToString(arrParam[6].Value);
            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }

        /// <summary>
        /// Sends LiSeqNo and CLUB_ID to clb_profile_FailedFOPosting. PROPERTY_ID is not used, so
        /// CLUB_ID must hold the property.
        /// </summary>
        public bool FailedFOPosting(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRetStatus = false;
            SqlParameter[] arrParam = new SqlParameter[4];
            arrParam[0] = new SqlParameter("@seq_no", SqlDbType.BigInt);
            arrParam[0].Value = LiSeqNo;
            arrParam[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arrParam[1].Value = LsClubId;
            arrParam[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            arrParam[2].Direction = ParameterDirection.Output;
            arrParam[3] = new SqlParameter("@return_status", SqlDbType.Int);
            arrParam[3].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FailedFOPosting", arrParam);

                if (Convert.ToInt32(arrParam[3].Value) == 1)
                {
                    lbRetStatus = true;
                }
                else
                {
                    lbRetStatus = false;
                }
                ReturnMessage = Convert.ToString(arrParam[2].Value);
            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }
        #region "FO_XML_LOG"
        /// <summary>
        /// Writes SOURCE, DESC, DATA, BUSINESS_DATE and PROPERTY_ID to clb_profile_FOXMLLog. Any
        /// exception is swallowed, so the only sign of failure is a false return with no message.
        /// </summary>
        public bool FO_XML_LOG(string ConfigPath)
        {
            bool lbRetStatus = false;
            SqlParameter[] arrParam = new SqlParameter[5];
            arrParam[0] = new SqlParameter("@business_date", SqlDbType.DateTime);
            // The business date goes in as it is, so an unset field sends the 1900 date rather
            // than NULL.
            arrParam[0].Value = LdtBusinessDate;
            arrParam[1] = new SqlParameter("@source", SqlDbType.NVarChar, 10);
            arrParam[1].Value = Lssource;
            arrParam[2] = new SqlParameter("@data", SqlDbType.NText);
            arrParam[2].Value = Lsdata;
            arrParam[3] = new SqlParameter("@description", SqlDbType.NVarChar, 10);
            arrParam[3].Value = Lsdesc;
            arrParam[4] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arrParam[4].Value = LsPropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FOXMLLog", arrParam);
                lbRetStatus = true;
            }
            catch (Exception)
            {
            }
            return lbRetStatus;
        }
        #endregion
        /// <summary>
        /// To Validate Whether Mandatory Entry Is There
        /// </summary>
        /// <param name="ReturnMessage"></param>
        /// <returns></returns>
        private bool ValidateRecord(ref string ReturnMessage)
        {
            // Starts as valid and checks every rule without stopping, appending one code per
            // failed rule with pipes between codes. For example, a fresh instance with no pay
            // date, no payment mode and no received amount yields 479|441|447. The
            // pay-after-business-date rule does not fire there, because both dates are 1900.
            bool lbRetStatus = true;
            StringBuilder strBulid = new StringBuilder();
            if (LdtPayDate == Convert.ToDateTime("01Jan1900"))
            {
                lbRetStatus = false;
                // The separator is added only when the builder already holds a code, so the first
                // code has no leading pipe.
                if (strBulid.ToString().Trim() != string.Empty)
                {
                    strBulid.Append("|");
                }
                strBulid.Append("479");

            }
            // A pay date after the business date fails. If the business date is left unset at
            // 1900, any real pay date fails this rule.
            if (LdtPayDate > LdtBusinessDate)
            {
                lbRetStatus = false;
                if (strBulid.ToString().Trim() != string.Empty)
                {
                    strBulid.Append("|");
                }
                strBulid.Append("698");
            }
            if (LsPaymentMode.Trim() == string.Empty)
            {
                lbRetStatus = false;
                if (strBulid.ToString().Trim() != string.Empty)
                {
                    strBulid.Append("|");
                }
                strBulid.Append("441");
            }
            // Any mode other than blank, CASH or CHEQ is checked as a card payment needing a card
            // number, expiry and holder. The comparison is case-sensitive after trimming, so a
            // lower-case cash lands here too.
            if (LsPaymentMode.Trim() != string.Empty && LsPaymentMode.Trim() != "CASH" && LsPaymentMode.Trim() != "CHEQ")
            {
                if (LsCreditCardNo.Trim() == string.Empty)
                {
                    lbRetStatus = false;
                    if (strBulid.ToString().Trim() != string.Empty)
                    {
                        strBulid.Append("|");
                    }
                    strBulid.Append("444");
                }
                if (LdtExpDate == Convert.ToDateTime("01Jan1900"))
                {
                    lbRetStatus = false;
                    if (strBulid.ToString().Trim() != string.Empty)
                    {
                        strBulid.Append("|");
                    }
                    strBulid.Append("445");
                }
                // The expired check runs only for a set expiry, so an unset one yields 445 alone,
                // not both 445 and 481.
                if (LdtExpDate != Convert.ToDateTime("01Jan1900") && DateTime.Compare(LdtExpDate, DateTime.Today) < 0)
                {
                    lbRetStatus = false;
                    if (strBulid.ToString().Trim() != string.Empty)
                    {
                        strBulid.Append("|");
                    }
                    strBulid.Append("481");
                }
                if (LsHolderName.Trim() == string.Empty)
                {
                    lbRetStatus = false;
                    if (strBulid.ToString().Trim() != string.Empty)
                    {
                        strBulid.Append("|");
                    }
                    strBulid.Append("446");
                }
            }
            // Cheque payments need a cheque number and a set cheque date. The cheque date is not
            // compared with today or the business date.
            if (LsPaymentMode.Trim() == "CHEQ")
            {
                if (LsChequeNo.Trim() == string.Empty)
                {
                    lbRetStatus = false;
                    if (strBulid.ToString().Trim() != string.Empty)
                    {
                        strBulid.Append("|");
                    }
                    strBulid.Append("442");
                }
                if (LdtChequedate == Convert.ToDateTime("01Jan1900"))
                {
                    lbRetStatus = false;
                    if (strBulid.ToString().Trim() != string.Empty)
                    {
                        strBulid.Append("|");
                    }
                    strBulid.Append("443");
                }
            }
            if (LsReceivedAmount.Trim() == string.Empty)
            {
                lbRetStatus = false;
                if (strBulid.ToString().Trim() != string.Empty)
                {
                    strBulid.Append("|");
                }
                strBulid.Append("447");
            }

            // ReturnMessage is written only on failure, so a passing record leaves the caller's
            // value as it was.
            if (lbRetStatus == false)
            {
                ReturnMessage = strBulid.ToString();
            }
            return lbRetStatus;
        }
        /// <summary>
        /// To Save Data On Member PropertyID Where Posting Has Not Been Done
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="LsForPropertyID"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool SaveFOFailureTransactions(string ConfigPath, string LsPropertyID, string LsForPropertyID,
                                                ref string ReturnMessage, ref string CatchMessage)
        {
            // Sends to clb_savefofailedata the transaction property LsPropertyID, the target
            // property LsForPropertyID, RECEIPT_NO as @reference and the fixed post type FO, along
            // with USER_ID.
            bool lbRetStatus = false;
            try
            {

                SqlParameter[] arrParam = new SqlParameter[7];
                arrParam[0] = new SqlParameter("@tran_property_id", SqlDbType.NChar, 5);
                // Both property ids are trimmed, so a null argument throws into the outer catch
                // and sets CatchMessage.
                arrParam[0].Value = LsPropertyID.Trim();
                arrParam[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                arrParam[1].Value = LsForPropertyID.Trim();
                arrParam[2] = new SqlParameter("@reference", SqlDbType.NVarChar, 30);
                arrParam[2].Value = LsReceiptNo;
                arrParam[3] = new SqlParameter("@post_type", SqlDbType.NChar, 2);
                arrParam[3].Value = "FO";
                // @user_code here is NChar(4), narrower than the NVarChar(5) or NVarChar(11) used
                // elsewhere.
                arrParam[4] = new SqlParameter("@user_code", SqlDbType.NChar, 4);
                arrParam[4].Value = LsUserId.Trim();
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
                    WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_savefofailedata", arrParam);

                    if (Convert.ToInt32(arrParam[6].Value) == 1)
                    {
                        lbRetStatus = true;
                    }
                    else
                    {
                        lbRetStatus = false;
                    }
                    ReturnMessage = Convert.ToString(arrParam[5].Value);
                }
                catch (Exception err)
                {
                    lbRetStatus = false;
                    CatchMessage = err.Message;
                }
            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }
        /// <summary>
        ///  To Generate The Fee Types Being Paid In XML
        /// </summary>
        /// <param name="ArgFeeMappedObj"></param>
        /// <param name="CatchMessage"></param>
        /// <param name="ReturnMessage"></param>
        /// <returns></returns>
        private bool GenerateFeeMappedXML(PaymentDetails[] ArgFeeMappedObj,
                                          ref string CatchMessage, ref string ReturnMessage)
        {
            // Builds <main><feemapped> with one <row> per fee, holding property_id, fee_type and
            // row_id, and stores it in LsXMLFeeMapped. It returns true only for a non-empty array.
            // An empty one leaves LsXMLFeeMapped untouched and returns false without a message.
            bool lbRetStatus = false;
            StringBuilder sbFeeMappedXML = new StringBuilder();
            StringBuilder sbTypeofDues = new StringBuilder();
            StringBuilder sbFeeTypes = new StringBuilder();
            StringBuilder sbCalculatedAmts = new StringBuilder();
            StringBuilder sbDuesPeriod = new StringBuilder();
            StringBuilder sbAmountPaidTillDate = new StringBuilder();
            StringBuilder sbBalAmt = new StringBuilder();
            int liLoop = 0;
            try
            {
                // A null array throws on Length, and the catch turns that into CatchMessage and a
                // false result.
                if (ArgFeeMappedObj.Length != 0)
                {
                    sbFeeMappedXML.Append("<main><feemapped>");
                    for (int liTemLoop = 0; liTemLoop < ArgFeeMappedObj.Length; liTemLoop++)
                    {
                        // Entries for which Convert.ToString(FEE_TYPE) gives null are skipped, and
                        // liLoop counts only written rows, so row_id has no gaps. For example,
                        // three entries whose second is skipped give row_ids 1 and 2.
                        if (Convert.ToString(ArgFeeMappedObj[liTemLoop].FEE_TYPE) != null)
                        {
                            liLoop += 1;
                            sbFeeMappedXML.Append("<row>");
                            sbFeeMappedXML.Append("<property_id>" + Convert.ToString(ArgFeeMappedObj[liTemLoop].PROPERTY_ID) + "</property_id>");
                            sbFeeMappedXML.Append("<fee_type>" + Convert.ToString(ArgFeeMappedObj[liTemLoop].FEE_TYPE) + "</fee_type>");
                            sbFeeMappedXML.Append("<row_id>" + Convert.ToString(liLoop) + "</row_id>");
                            sbFeeMappedXML.Append("</row>");
                        }
                    }
                    sbFeeMappedXML.Append("</feemapped></main>");
                    LsXMLFeeMapped = sbFeeMappedXML.ToString();
                    lbRetStatus = true;
                }
            }
            catch (Exception err)
            {
                CatchMessage = err.Message;
                lbRetStatus = false;
            }
            return lbRetStatus;
        }
        #region "FetchTaxValue"
        /// <summary>
        /// Gets the tax for CHARGE_CODE at PROPERTY_ID on GROSS_PAY from clb_FetchTaxValue and
        /// stores it in ldblTax, which TAX reads.
        /// </summary>
        public bool FetchTaxValue(string ConfigPath, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRetStatus = false;
            SqlParameter[] arrParam = new SqlParameter[4];
            arrParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 30);
            arrParam[0].Value = LsPropertyID;
            arrParam[1] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 30);
            arrParam[1].Value = LsChargeCode;
            arrParam[2] = new SqlParameter("@grosvalue", SqlDbType.Money);
            arrParam[2].Value = ldblGross;
            arrParam[3] = new SqlParameter("@taxvalue", SqlDbType.Money);
            arrParam[3].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_FetchTaxValue", arrParam);
                if (ds.Tables.Count > 0)
                {
                    // The tax is taken from the first cell of the first result set, not from the
                    // @taxvalue output. A result set with no rows throws on Rows[0], and the catch
                    // returns false.
                    ldblTax = Convert.ToDouble(ds.Tables[0].Rows[0][0]);
                    lbRetStatus = true;
                }
                else 
                {
                    // No result set at all also returns false, but without any message.
                    lbRetStatus = false;
                }
            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }
        #endregion
        /// <summary>
        /// Fetches dues not yet invoiced for MEMBER_ID at PROPERTY_ID between FROM_DATE and
        /// TO_DATE, narrowed by INVOICE_NO, AR_ID, the five SHOW_* flags, PROFILE_ID, CALL_FROM and
        /// USER_ID.
        /// </summary>
        public bool FetchNonInvoicedData(string ConfigPath, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRetStatus = false;
            SqlParameter[] arrParam = new SqlParameter[14];
            arrParam[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 30);
            arrParam[0].Value = LsMemberID;
            arrParam[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 30);
            arrParam[1].Value = LsPropertyID;
            arrParam[2] = new SqlParameter("@from_date", SqlDbType.NVarChar, 11);
            // Both dates are turned into text by CoreCommon.PFDBDateFormat for NVarChar parameters
            // without an unset check, so a 1900 marker is sent as a real date.
            arrParam[2].Value = CORE.CoreCommon.PFDBDateFormat(LdtFromDate);
            arrParam[3] = new SqlParameter("@to_date", SqlDbType.NVarChar, 30);
            arrParam[3].Value = CORE.CoreCommon.PFDBDateFormat(LdtToDate);
            arrParam[4] = new SqlParameter("@invoice_no", SqlDbType.Int);
            arrParam[4].Value = Linvoice_no;
            arrParam[5] = new SqlParameter("@ar_id", SqlDbType.NVarChar, 20);
            arrParam[5].Value = LsAr_id;
            arrParam[6] = new SqlParameter("@invoice_type_all", SqlDbType.Char, 1);
            arrParam[6].Value = Lsalldues;
            arrParam[7] = new SqlParameter("@invoice_type_out", SqlDbType.Char, 1);
            arrParam[7].Value = Lsutstnd;
            arrParam[8] = new SqlParameter("@invoice_type_invoice", SqlDbType.Char, 1);
            arrParam[8].Value = Lsinvoice;
            arrParam[9] = new SqlParameter("@invoice_type_renewal", SqlDbType.Char, 1);
            arrParam[9].Value = Lsrenwals;
            arrParam[10] = new SqlParameter("@invoice_type_package", SqlDbType.Char, 1);
            arrParam[10].Value = Lspackages;
            arrParam[11] = new SqlParameter("@profile_id", SqlDbType.Int);
            arrParam[11].Value = LiProfile_Id;
            arrParam[12] = new SqlParameter("@call_from", SqlDbType.Char, 1);
            arrParam[12].Value = LsCallFrom;
            arrParam[13] = new SqlParameter("@user_id", SqlDbType.Char, 5);
            arrParam[13].Value = LsUserId;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_FetchNonInvoicedData", arrParam);
                if (ds.Tables.Count > 0)
                {
                    // Tables 0, 1 and 6 are named for callers, so the procedure is expected to
                    // return at least seven result sets. With fewer, the naming throws, and the
                    // method returns false with CatchMessage set.
                    ds.Tables[0].TableName = "NonInvoicelistCLUB";
                    ds.Tables[1].TableName = "NonInvoicelistBO";
                    ds.Tables[6].TableName = "LockInfo";
                }
                lbRetStatus = true;
            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }
        /// <summary>
        /// Fetches settlements for RECEIPT_NO dated RECEIPT_DATE, with MEMBER_ID, PROPERTY_ID,
        /// AR_ID and PROFILE_ID. It names the first table NonInvoicelistCLUB, the same name
        /// FetchNonInvoicedData gives its first table.
        /// </summary>
        public bool FetchPaymentSettlements(string ConfigPath, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRetStatus = false;
            SqlParameter[] arrParam = new SqlParameter[6];
            arrParam[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 30);
            arrParam[0].Value = LsMemberID;
            arrParam[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 30);
            arrParam[1].Value = LsPropertyID;
            arrParam[2] = new SqlParameter("@ar_id", SqlDbType.NVarChar, 20);
            arrParam[2].Value = LsAr_id;
            arrParam[3] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 50);
            arrParam[3].Value = LsReceiptNo;
            arrParam[4] = new SqlParameter("@receipt_date", SqlDbType.NVarChar, 20);
            // A DateTime goes into an NVarChar(20) parameter here, so its text form is left to the
            // data provider.
            arrParam[4].Value = Ldtreceiptdate;
            arrParam[5] = new SqlParameter("@profile_id", SqlDbType.Int);
            arrParam[5].Value = LiProfile_Id;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_FetchPaymentSettlements", arrParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "NonInvoicelistCLUB";
                }
                lbRetStatus = true;
            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }

        /// <summary>
        /// Fetches payment data for MEMBER_ID at PROPERTY_ID from FROM_DATE to TO_DATE, for
        /// INVOICE_NO and RECEIPT_NO, and names the first table PaymentData.
        /// </summary>
        public bool FetchPaymentData(string ConfigPath, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRetStatus = false;
            SqlParameter[] arrParam = new SqlParameter[6];
            arrParam[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            arrParam[0].Value = LsMemberID;
            arrParam[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arrParam[1].Value = LsPropertyID;
            arrParam[2] = new SqlParameter("@from_date", SqlDbType.DateTime);
            // Dates are sent as DateTime without the unset check, so an unset end of the range
            // arrives as the 1900 date instead of NULL.
            arrParam[2].Value = LdtFromDate;
            arrParam[3] = new SqlParameter("@till_date", SqlDbType.DateTime);
            arrParam[3].Value = LdtToDate;
            arrParam[4] = new SqlParameter("@invoice_no", SqlDbType.Int);
            arrParam[4].Value = Linvoice_no;
            arrParam[5] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 30);
            arrParam[5].Value = LsReceiptNo;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_FetchPaymentData", arrParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PaymentData";
                }
                lbRetStatus = true;
            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }
        /// <summary>
        /// To Generate Data In XML For AR Posting At Void/Reverse Of Payment
        /// </summary>
        /// <param name="ArgTemp"></param>
        /// <param name="CatchMessage"></param>
        /// <param name="ReturnMessage"></param>
        /// <returns></returns>
        private bool GenerateVoidReverseDataXML(PaymentDetails[] ArgTemp,
                                                 ref string CatchMessage, ref string ReturnMessage)
        {
            // Builds <main><payment> with one row per PaymentDetails entry and stores it in LsXML.
            // Each row holds AR_ID, SEQ_NO, INVOICE_NO, VOID_REVERSE and SETTLED in CDATA, plus a
            // row_id.
            bool lbRetStatus = true;
            StringBuilder sbMainXML = new StringBuilder();
            StringBuilder sbXMLData = new StringBuilder();
            StringBuilder sbXMLXSD = new StringBuilder();
            try
            {

                // An empty array returns true without touching LsXML. SaveMemPaymentVoidReverse
                // then sends whatever LsXML already holds, or DBNull on a fresh instance.
                if (ArgTemp.Length != 0)
                {
                    sbMainXML.Append("<main><payment>");
                    for (int liLoop = 0; liLoop < ArgTemp.Length; liLoop++)
                    {
                        sbMainXML.Append("<row>");
                        // CDATA lets values carry characters such as < or & without entity
                        // escaping.
                        sbMainXML.Append("<ar_id><![CDATA[" + Convert.ToString(ArgTemp[liLoop].AR_ID) + "]]></ar_id>");
                        sbMainXML.Append("<ledger_seq_no><![CDATA[" + Convert.ToString(ArgTemp[liLoop].SEQ_NO) + "]]></ledger_seq_no>");
                        sbMainXML.Append("<invoice_no><![CDATA[" + Convert.ToString(ArgTemp[liLoop].INVOICE_NO) + "]]></invoice_no>");
                        sbMainXML.Append("<vr><![CDATA[" + Convert.ToString(ArgTemp[liLoop].VOID_REVERSE) + "]]></vr>");
                        sbMainXML.Append("<settled><![CDATA[" + Convert.ToString(ArgTemp[liLoop].SETTLED) + "]]></settled>");
                        // row_id is liLoop + 1, so three entries give 1, 2 and 3 regardless of
                        // content.
                        sbMainXML.Append("<row_id>" + Convert.ToString(liLoop + 1) + "</row_id>");
                        sbMainXML.Append("</row>");
                    }
                    sbMainXML.Append("</payment></main>");
                    LsXML = sbMainXML.ToString();
                    lbRetStatus = true;
                }
            }
            catch (Exception err)
            {
                CatchMessage = err.Message;
                lbRetStatus = false;
            }
            return lbRetStatus;
        }
        /// <summary>
        /// To Generate Data In XML For AR Posting
        /// </summary>
        /// <param name="ArgTemp"></param>
        /// <param name="CatchMessage"></param>
        /// <param name="ReturnMessage"></param>
        /// <returns></returns>
        private bool GenerateDataXML(MemberSettlementDetails[] ArgTemp,
                                                 ref string CatchMessage, ref string ReturnMessage)
        {
            // Builds <main><settlement> for SaveMemPaymentReceived with one row per settlement and
            // stores it in LsXML. AMOUNT_SETTLE is written twice, as amount_setteled and
            // settle_amount, and AR_DOC_NO fills invoice_no.
            bool lbRetStatus = true;
            StringBuilder sbMainXML = new StringBuilder();
            StringBuilder sbXMLData = new StringBuilder();
            StringBuilder sbXMLXSD = new StringBuilder();
            try
            {

                if (ArgTemp.Length != 0 || ArgTemp != null)
                {
                    
                    sbMainXML.Append("<main><settlement>");
                    for (int liLoop = 0; liLoop < ArgTemp.Length; liLoop++)
                    {
                        sbMainXML.Append("<row>");
                        // trans_seq_no and row_id are written without CDATA, while every other
                        // value is wrapped.
                        sbMainXML.Append("<trans_seq_no>" + Convert.ToString(ArgTemp[liLoop].TRANS_SEQ_NO) + "</trans_seq_no>");
                        sbMainXML.Append("<ar_id><![CDATA[" + Convert.ToString(ArgTemp[liLoop].AR_ID) + "]]></ar_id>");
                        sbMainXML.Append("<ledger_seq_no><![CDATA[" + Convert.ToString(ArgTemp[liLoop].LEDGER_SEQ_NO) + "]]></ledger_seq_no>");
                        sbMainXML.Append("<amount_setteled><![CDATA[" + Convert.ToString(ArgTemp[liLoop].AMOUNT_SETTLE) + "]]></amount_setteled>");
                        sbMainXML.Append("<ar_amount><![CDATA[" + Convert.ToString(ArgTemp[liLoop].AR_AMOUNT) + "]]></ar_amount>");
                        sbMainXML.Append("<invoice_no><![CDATA[" + Convert.ToString(ArgTemp[liLoop].AR_DOC_NO) + "]]></invoice_no>");
                        sbMainXML.Append("<settle_amount><![CDATA[" + Convert.ToString(ArgTemp[liLoop].AMOUNT_SETTLE) + "]]></settle_amount>");
                        sbMainXML.Append("<ar_date_trn><![CDATA[" + Convert.ToString(ArgTemp[liLoop].AR_DATE_TRN) + "]]></ar_date_trn>");
                        sbMainXML.Append("<ar_particulars><![CDATA[" + Convert.ToString(ArgTemp[liLoop].AR_PARTICULARS) + "]]></ar_particulars>");
                        sbMainXML.Append("<cluborbo><![CDATA[" + Convert.ToString(ArgTemp[liLoop].CLUBorBO) + "]]></cluborbo>");
                        sbMainXML.Append("<row_id>" + Convert.ToString(liLoop + 1) + "</row_id>");
                        sbMainXML.Append("</row>");
                    }
                    sbMainXML.Append("</settlement></main>");
                    LsXML = sbMainXML.ToString();
                    lbRetStatus = true;
                }
            }
            catch (Exception err)
            {
                CatchMessage = err.Message;
                lbRetStatus = false;
            }
            return lbRetStatus;
        }

        /// <summary>
        /// To Save Void/Reverse Transaction In Club
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="ArgsObj"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool SaveMemPaymentVoidReverse(string ConfigPath, string LsPropertyID, 
                                              PaymentDetails[] ArgsObj, ref string LsSeqidfo,
                                              ref string ReturnMessage, ref string CatchMessage)
        {
            // Voids or reverses a set of payment rows in one call. GenerateVoidReverseDataXML
            // writes LsXML, and clb_voidreverse_Payments then receives it with MEMBER_ID, USER_ID
            // and TERM_ID. On status 1 the method fills FOINSTALL and SETTLED_DATA and returns the
            // @seqno_forfo text through LsSeqidfo.
            bool lbRetStatus = false;
            try
            {
                // A builder failure, including a null array, ends the method with false and the
                // exception text in CatchMessage.
                lbRetStatus = GenerateVoidReverseDataXML(ArgsObj, ref CatchMessage, ref ReturnMessage);
                if (lbRetStatus == true)
                {
                    SqlParameter[] arrParam = new SqlParameter[12];

                    arrParam[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
                    arrParam[0].Value = LsMemberID;
                    arrParam[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                    arrParam[1].Value = LsPropertyID;
                    arrParam[2] = new SqlParameter("@xml_details", SqlDbType.NText);
                    if (LsXML.Trim() != "")
                    {
                        arrParam[2].Value = LsXML.Trim();
                    }
                    else
                    {
                        arrParam[2].Value = DBNull.Value;
                    }
                    arrParam[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                    arrParam[3].Value = LsUserId;
                    arrParam[4] = new SqlParameter("@term_id", SqlDbType.VarChar, 50);
                    arrParam[4].Value = LsTerm_ID;
                    arrParam[5] = new SqlParameter("@foinstall", SqlDbType.Char, 1);
                    arrParam[5].Direction = ParameterDirection.Output;
                    arrParam[6] = new SqlParameter("@main_seq_no", SqlDbType.Int);
                    arrParam[6].Direction = ParameterDirection.Output;
                    arrParam[7] = new SqlParameter("@Receipt_no", SqlDbType.Int);
                    arrParam[7].Direction = ParameterDirection.Output;
                    arrParam[8] = new SqlParameter("@seqno_forfo", SqlDbType.NVarChar, 100);
                    arrParam[8].Direction = ParameterDirection.Output;
                    arrParam[9] = new SqlParameter("@settled_data", SqlDbType.NVarChar, 1000);
                    arrParam[9].Direction = ParameterDirection.Output;
                    arrParam[10] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    arrParam[10].Direction = ParameterDirection.Output;
                    arrParam[11] = new SqlParameter("@return_status", SqlDbType.Int);
                    arrParam[11].Direction = ParameterDirection.Output;
                    
                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_voidreverse_Payments", arrParam);

                        // Outputs are copied only on success. On failure, LsSeqidfo, FOINSTALL and
                        // SETTLED_DATA keep their earlier values, while ReturnMessage still
                        // receives @error_code.
                        if (Convert.ToInt32(arrParam[11].Value) == 1)
                        {
                            lbRetStatus = true;
                            LsFOInstall = Convert.ToString(arrParam[5].Value);
                            LsSeqidfo = Convert.ToString(arrParam[8].Value);
                            LsSettled_data = Convert.ToString(arrParam[9].Value);                         
                        }
                        else
                        {
                            lbRetStatus = false;
                        }
                        ReturnMessage = Convert.ToString(arrParam[10].Value);
                    }
                    catch (Exception err)
                    {
                        lbRetStatus = false;
                        CatchMessage = err.Message;
                    }
                }

            }
            catch (Exception err)
            {
                lbRetStatus = false;
                CatchMessage = err.Message;
            }
            return lbRetStatus;
        }
    }
}
