/*
 * Holds one member payment's input and result values as a mutable set of fields, and runs the
 * stored-procedure calls that save, receive, void, reverse, settle and fetch payments and their
 * follow-up postings. A caller fills the properties, calls one method with a config path and ref
 * message strings, and then reads results back from the same properties, because the save methods
 * copy their output parameters into the fields. Each method loads the shared connection string
 * when it is empty, builds a SqlParameter array from the fields and calls a procedure through
 * DataHelper. Most methods report success as a bool, where a returned status of 1 marks success.
 * Date fields left at the sentinel set in their initializers count as unset. Private helpers turn
 * arrays of rows into XML strings that are kept in fields and passed to the procedures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using WebClub;
using WebClub.DAL;
using System.IO;

namespace WebClub.CORE.Members
{
   /// <summary>
   /// One instance is both request and response. Methods read inputs from the private fields and
   /// overwrite several of them (receipt number, account, sequence, folio, shift, charge and member
   /// fields) with procedure outputs. A second call on the same instance therefore sends those
   /// earlier results unless the caller resets them. Instances also serve as plain rows: arrays of
   /// PaymentDetails go into SaveMemPayment and SaveMemPaymentVoidReverse, where only a few
   /// properties of each element are read.
   /// </summary>
   public class PaymentDetails
    {
        //Constructor
        public PaymentDetails()
        { }

        //===member properties
        //Start
        #region "Properties"

        //for fetch
        private int LiProfile_Id = 0;
        private int LiSeqNo = 0;
        /// <summary>
        /// Read by FetchNonInvoicedData, FetchPaymentSettlements, FetchPaymentData, FetchTaxValue
        /// and FO_XML_LOG. Methods that take an LsPropertyID argument use that argument, which
        /// hides this field.
        /// </summary>
        private string LsPropertyID = string.Empty;
        private string LsMemType = string.Empty;
        /// <summary>
        /// Read only by UpdateFOTransactionFlag, which sends it with the invoice number to identify
        /// the transaction being flagged.
        /// </summary>
        private int LiTranSeqNo = 0;
        private string LsReceiptNo = string.Empty;
        /// <summary>
        /// Sent as an int by FetchNonInvoicedData and FetchPaymentData, as text by
        /// UpdateFOTransactionFlag, and written as text into each void/reverse XML row. The default
        /// 0 is sent as it is, never as null.
        /// </summary>
        private int Linvoice_no = 0;
        private string LsCaller = string.Empty;
        private string LsClubId = string.Empty;
        private string LsClubName = string.Empty;
        private string LsFeetype = string.Empty;
        private string LsFeedesc = string.Empty;
        private string LsFeeAmount = string.Empty;
        /// <summary>
        /// Payment mode code. ValidateRecord branches on its trimmed value, while the procedures
        /// receive it untrimmed in a four-character parameter.
        /// </summary>
        private string LsPaymentMode = string.Empty;
        private string LsPaymentMode_desc = string.Empty;
        /// <summary>
        /// Amounts are held as strings, but the received and discount amounts go into
        /// SqlDbType.Money parameters. They must therefore hold text that converts to a number when
        /// the command runs. ValidateRecord tests the received amount only for emptiness.
        /// </summary>
        private string LsReceivedAmount = string.Empty;
        private string LsDiscountAmount = string.Empty;
        /// <summary>
        /// Every DateTime field starts at the same sentinel, parsed from a fixed string. The
        /// methods compare against a fresh parse of that same string to decide that a date was
        /// never set, and for the pay, expiry, cheque and business dates most save methods then
        /// send DBNull. Assigning exactly that value through a property has the same effect as
        /// leaving the date unset.
        /// </summary>
        private DateTime LdtPayDate =Convert.ToDateTime("01Jan1900");
        /// <summary>
        /// The from and to dates bound the fetches. FetchPaymentList sends the sentinel as null,
        /// whereas FetchPaymentData and FetchNonInvoicedData send whatever value is held, the
        /// sentinel included.
        /// </summary>
        private DateTime LdtFromDate = Convert.ToDateTime("01Jan1900");
        private DateTime LdtToDate = Convert.ToDateTime("01Jan1900");
        private string LsAmountPaidTillDate = string.Empty;
        private string LsBalanceAmount = string.Empty;
        private string LsCreditCardNo = string.Empty;
        /// <summary>
        /// Card expiry. For card modes, ValidateRecord requires it and rejects a set value earlier
        /// than today; a value equal to today passes.
        /// </summary>
        private DateTime LdtExpDate = Convert.ToDateTime("01Jan1900");
        private string LsHolderName = string.Empty;
        private string LsChequeNo = string.Empty;
        /// <summary>
        /// Cheque date. ValidateRecord requires it only when the trimmed payment mode equals
        /// "CHEQ".
        /// </summary>
        private DateTime LdtChequedate = Convert.ToDateTime("01Jan1900");
        private string LsRemarks = string.Empty;
        private string LsMenuId = string.Empty;
        private string LsUserId = string.Empty;
        private string LsCallFrom = string.Empty;
        private string LsFeeFlag = string.Empty;
        /// <summary>
        /// Business date. ValidateRecord rejects a pay date later than this one, so when the
        /// business date is left at the sentinel, any set pay date fails that check. FO_XML_LOG
        /// sends it without checking for the sentinel.
        /// </summary>
        private DateTime LdtBusinessDate = Convert.ToDateTime("01Jan1900");
        private string LsDueAmount = string.Empty;
        private string LsPaidAmount = string.Empty;
        private string LsAccountId = string.Empty;
        private string Lsfoliono = string.Empty;
        private string LsPostTaxes = string.Empty;
        private string LsShiftNo = string.Empty;
        private string LsFxCode = string.Empty;
        private string LsChargeCode = string.Empty;
        /// <summary>
        /// One-character flag copied back on success by SaveMemPayment, SaveMemPaymentReceived,
        /// SavePayments, SaveVoidPayment, SaveReversePayment and SaveMemPaymentVoidReverse.
        /// </summary>
        private string LsFOInstall = string.Empty;
        private string LsMemberID = string.Empty;
        private string LsMainSeqNo = string.Empty;
        /// <summary>
        /// Terminal id sent by every save, receive, void and reverse call.
        /// </summary>
        private string LsTerm_ID = string.Empty;
        private string LsSeqNo = string.Empty;
        /// <summary>
        /// The source, description and data strings are read only by FO_XML_LOG.
        /// </summary>
        private string Lssource = string.Empty;
        private string Lsdesc = string.Empty;
        private string Lsdata = string.Empty;
        /// <summary>
        /// Read by SaveMemPaymentReceived, FetchNonInvoicedData and FetchPaymentSettlements.
        /// FetchPaymentReceived takes a parameter of the same name that hides this field.
        /// </summary>
        private string LsAr_id = string.Empty;
        /// <summary>
        /// Working buffer written by GenerateDataXML and GenerateVoidReverseDataXML, and read by
        /// SaveMemPaymentReceived and SaveMemPaymentVoidReverse. It is never cleared, so a call
        /// that skips or short-cuts generation sends whatever the last generation left. A blank
        /// value is sent as null.
        /// </summary>
        private string LsXML = string.Empty;
        /// <summary>
        /// The void/reverse marker and the settled marker are read from each array element by
        /// GenerateVoidReverseDataXML.
        /// </summary>
        private string LsVoidOrReverse = string.Empty;
        private string LsSettled = string.Empty;
        private string LsSettled_data = string.Empty;
        private string LsBaseamount = string.Empty;
        private string Lstotalamount = string.Empty;
        /// <summary>
        /// Built by GenerateFeeMappedXML and read only by SaveMemPayment, which sends a blank value
        /// as null.
        /// </summary>
        private string LsXMLFeeMapped = string.Empty;
        /// <summary>
        /// Five one-character switches exposed through the SHOW_* properties. Only
        /// FetchNonInvoicedData sends them, as Char(1) flags, and an unset switch goes as an empty
        /// string.
        /// </summary>
        private string Lsalldues = string.Empty;
        private string Lsutstnd = string.Empty;
        private string Lsrenwals = string.Empty;
        private string Lsinvoice = string.Empty;
        private string Lspackages = string.Empty;
        /// <summary>
        /// Gross value sent to clb_FetchTaxValue. The tax field below receives the first cell of
        /// that call's first result table.
        /// </summary>
        private double ldblGross = 0;
        private double ldblTax = 0;
        private int Lsmax_rec_post_to_fo = 0;
        /// <summary>
        /// Caller-built XML strings. SavePayments passes them to clb_SavePayments exactly as held,
        /// and nothing in this class builds them.
        /// </summary>
        private string Lxmlpaymentxml = string.Empty;
        private string Lxmlpaymentmodexml = string.Empty;
        /// <summary>
        /// Text that SaveReversePayment places in an Int parameter. It must hold an integer as text
        /// when that call runs.
        /// </summary>
        private string Lspayment_seq_no_hdr = string.Empty;
        /// <summary>
        /// Read only by FetchPaymentSettlements, which sends it into a text parameter.
        /// </summary>
        private DateTime Ldtreceiptdate = Convert.ToDateTime("01Jan1900");

        /// <summary>
        /// Set and Get CORE TAX VALUE
        /// Date:12-JULY-2017
        /// </summary>
        public double TAX
        {

            // Filled by FetchTaxValue from the first cell of its result. Between calls it keeps
            // the last value read.
            get { return ldblTax; }

            set { ldblTax = value; }

        }
		  
		   /// <summary>
        /// Set and Get GROSS PAY
        /// Date:12-JULY-2017
        /// </summary>
        public double GROSS_PAY
        {

            // Must be set before FetchTaxValue, which sends it as @grosvalue.
            get { return ldblGross; }

            set { ldblGross = value; }

        }
        /// <summary>
        /// Set and Get PAYMENT DETAILS XML VALUE
        /// </summary>
        public string PAYMENT_XML
        {

            // SavePayments sends this as NText without mapping a blank value to null, unlike the
            // XML parameters built inside this class.
            get { return Lxmlpaymentxml; }

            set { Lxmlpaymentxml = value; }

        }
        /// <summary>
        /// Set and Get PAMENT MODE DETAILS XML VALUE
        /// </summary>
        public string PAYMENT_MODE_XML
        {

            get { return Lxmlpaymentmodexml; }

            set { Lxmlpaymentmodexml = value; }

        }
        /// <summary>
        /// Set and Get SHOW_ALLDUES VALUE
        /// </summary>
        public string SHOW_ALLDUES
        {

            // Feeds @invoice_type_all in FetchNonInvoicedData; the four SHOW_* properties that
            // follow feed the other invoice-type flags of the same call.
            get { return Lsalldues; }

            set { Lsalldues = value; }

        }
         /// <summary>
        /// Set and Get SHOW_OUTSTANDING VALUE
        /// </summary>
        public string SHOW_OUTSTANDING
        {

            get { return Lsutstnd; }

            set { Lsutstnd = value; }

        }
         /// <summary>
        /// Set and Get SHOW_RENEWALS VALUE
        /// </summary>
        public string SHOW_RENEWALS
        {

            get { return Lsrenwals; }

            set { Lsrenwals = value; }

        }
         /// <summary>
        /// Set and Get SHOW_INVOICE VALUE
        /// </summary>
        public string SHOW_INVOICE
        {

            get { return Lsinvoice; }

            set { Lsinvoice = value; }

        }
         /// <summary>
        /// Set and Get SHOW_PACKAGES VALUE
        /// </summary>
        public string SHOW_PACKAGES
        {

            get { return Lspackages; }

            set { Lspackages = value; }

        }
        //Set and Get PROPERTY ID.
        public string PROPERTY_ID
        {

            // Sets the field used by the property-less fetches. GenerateFeeMappedXML also reads
            // this value from each fee-mapped element.
            get { return LsPropertyID; }

            set { LsPropertyID = value; }

        }
        //Set and Get MEMBERSHIP TYPE.
        public string MEMBERSHIP_TYPE
        {

            get { return LsMemType; }

            set { LsMemType = value; }

        }
        //Set and Get Receipt No.
        public string RECEIPT_NO
        {

            get { return LsReceiptNo; }

            set { LsReceiptNo = value; }

        }
        //Set and Get Caller
        public string CALLER
        {

            get { return LsCaller; }

            set { LsCaller = value; }

        }
        //Set and Get Club Id.
        public string CLUB_ID
        {

            // Distinct from PROPERTY_ID: the save, void and reverse calls send this value as the
            // club, and send the method's property argument as the working property.
            get { return LsClubId; }

            set { LsClubId = value; }

        }
        //Set and Get Club Name.
        public string CLUB_NAME
        {

            get { return LsClubName; }

            set { LsClubName = value; }

        }
        //Set and Get Fee Type.
        public string FEE_TYPE
        {

            // Read per element by GenerateFeeMappedXML, and sent directly by FetchPaymentList,
            // SaveVoidPayment and SaveReversePayment. SaveMemPayment takes its fee types only from
            // the array it is given.
            get { return LsFeetype; }

            set { LsFeetype = value; }

        }
        //Set and Get Fee Description.
        public string FEE_DESC
        {

            get { return LsFeedesc; }

            set { LsFeedesc = value; }

        }
        //Set and Get Fee Amount.
        public string FEE_AMOUNT
        {

            get { return LsFeeAmount; }

            set { LsFeeAmount = value; }

        }
        //Set and Get Payment Mode.
        public string PAYMENT_MODE
        {

            // ValidateRecord treats the trimmed values "CASH" and "CHEQ" specially and compares
            // case-sensitively. Any other non-empty value is handled as a card payment that needs
            // a card number, expiry and holder name.
            get { return LsPaymentMode; }

            set { LsPaymentMode = value; }

        }
        //Set and Get Payment Mode Desc.
        public string PAYMENT_MODE_DESC
        {

            get { return LsPaymentMode_desc; }

            set { LsPaymentMode_desc = value; }

        }
        //Set and Get Received Amount.
        public string RECEIVED_AMOUNT
        {

            // Must be non-empty for ValidateRecord, and must convert to money when a save
            // procedure runs.
            get { return LsReceivedAmount; }

            set { LsReceivedAmount = value; }

        }
        //Set and Get Discount Amount.
        public string DISCOUNT_AMOUNT
        {

            get { return LsDiscountAmount; }

            set { LsDiscountAmount = value; }

        }
        //Set and Get PAYMENT Date.
        public DateTime PAYMENT_DATE
        {

            get { return LdtPayDate; }

            set { LdtPayDate = value; }

        }
        //Set and Get EFFECTIVE_FROM_DATE Date.
        public DateTime FROM_DATE
        {

            get { return LdtFromDate; }

            set { LdtFromDate = value; }

        }
        //Set and Get EFFECTIVE_TO_DATE Date.
        public DateTime TO_DATE
        {

            get { return LdtToDate; }

            set { LdtToDate = value; }

        }
        //Set and Get AMOUNT PAID TILL DATE.
        public string AMOUNT_PAID_TILLDATE
        {

            get { return LsAmountPaidTillDate; }

            set { LsAmountPaidTillDate = value; }

        }
        //Set and Get BALANCE AMOUNT.
        public string BALANCE_AMOUNT
        {

            get { return LsBalanceAmount; }

            set { LsBalanceAmount = value; }

        }
        //Set and Get CREDIT CARD NO.
        public string CREDIT_CARDNO
        {

            // Required by ValidateRecord for card modes; the procedures receive up to 20
            // characters.
            get { return LsCreditCardNo; }

            set { LsCreditCardNo = value; }

        }
        //Set and Get EXPIRED DATE.
        public DateTime EXP_DATE
        {

            get { return LdtExpDate; }

            set { LdtExpDate = value; }

        }
        //Set and Get HOLDER NAME.
        public string HOLDER_NAME
        {

            get { return LsHolderName; }

            set { LsHolderName = value; }

        }
        //Set and Get CHEQUE NO.
        public string CHEQUE_NO
        {

            get { return LsChequeNo; }

            set { LsChequeNo = value; }

        }
        //Set and Get CHEQUE DATE.
        public DateTime CHEQUE_DATE
        {

            get { return LdtChequedate; }

            set { LdtChequedate = value; }

        }
        //Set and Get REMARKS
        public string REMARKS
        {

            get { return LsRemarks; }

            set { LsRemarks = value; }

        }
        //Set and Get PROFILE ID
        public int PROFILE_ID
        {

            // Sent as BigInt by the save, void, reverse and list calls, but as Int by
            // SavePayments, FetchNonInvoicedData and FetchPaymentSettlements.
            get { return LiProfile_Id; }

            set { LiProfile_Id = value; }

        }
        //Set and Get MENU ID
        public string MENU_ID
        {

            get { return LsMenuId; }

            set { LsMenuId = value; }

        }
        //Set and Get USER ID
        public string USER_ID
        {

            get { return LsUserId; }

            set { LsUserId = value; }

        }
        //Set and Get Call from
        public string CALL_FROM
        {

            get { return LsCallFrom; }

            set { LsCallFrom = value; }

        }
        //Set and Get Fee Flag
        public string FEE_FLAG
        {

            get { return LsFeeFlag; }

            set { LsFeeFlag = value; }

        }
        //Set and Get BUSINESS DATE Date.
        public DateTime BUSINESS_DATE
        {

            get { return LdtBusinessDate; }

            set { LdtBusinessDate = value; }

        }
        //Set and Get DUE AMOUNT.
        public string DUE_AMOUNT
        {

            get { return LsDueAmount; }

            set { LsDueAmount = value; }

        }
        //Set and Get PAID AMOUNT.
        public string PAID_AMOUNT
        {

            get { return LsPaidAmount; }

            set { LsPaidAmount = value; }

        }
        //Set and Get ACCOUNT_ID.
        public string ACCOUNT_ID
        {

            get { return LsAccountId; }

            set { LsAccountId = value; }

        }

        //Set and Get SEQ_NO.
        public int SEQ_NO
        {

            // Also read per element by GenerateVoidReverseDataXML, where it becomes each row's
            // ledger_seq_no.
            get { return LiSeqNo; }

            set { LiSeqNo = value; }

        }
        //Set and Get FOLIO_NO.
        public string FOLIO_NO
        {

            get { return Lsfoliono; }

            set { Lsfoliono = value; }

        }
        //Set and Get POST_TAXES.
        public string POST_TAXES
        {

            get { return LsPostTaxes; }

            set { LsPostTaxes = value; }

        }
        //Set and Get SHIFT_NO.
        public string SHIFT_NO
        {

            get { return LsShiftNo; }

            set { LsShiftNo = value; }

        }
        //Set and Get FX_CODE.
        public string FX_CODE
        {

            get { return LsFxCode; }

            set { LsFxCode = value; }

        }
        //Set and Get CHARGE_CODE.
        public string CHARGE_CODE
        {

            get { return LsChargeCode; }

            set { LsChargeCode = value; }

        }
        //Set and Get FOINSTALL.
        public string FOINSTALL
        {

            get { return LsFOInstall; }

            set { LsFOInstall = value; }

        }
        //Set and Get MEMBERID.
        public string MEMBER_ID
        {

            get { return LsMemberID; }

            set { LsMemberID = value; }

        }
         //Set and Get MAIN_SEQ_NO.
        public string MAIN_SEQ_NO
        {

            get { return LsMainSeqNo; }

            set { LsMainSeqNo = value; }

        }
         //Set and Get TERM_ID.
         public string TERM_ID
        {

            get { return LsTerm_ID; }

            set { LsTerm_ID = value; }

        }
         //Set and Get Tran_Seq_No.
         public int TRAN_SEQ_NO
        {

            get { return LiTranSeqNo; }

            set { LiTranSeqNo = value; }

        }
        //Set and Get Source.
         public string SOURCE
        {

            get { return Lssource; }

            set { Lssource = value; }

        }
        //Set and Get DESC.
         public string DESC
        {

            get { return Lsdesc; }

            set { Lsdesc = value; }

        }
         //Set and Get DATA.
        public string DATA
        {

            get { return Lsdata; }

            set { Lsdata = value; }

        }
        //Set and Get AR_ID.
         public string AR_ID
        {

            get { return LsAr_id; }

            set { LsAr_id = value; }

        }
         //Set and Get Invoice No.
         public int INVOICE_NO
        {

            // Read per element by GenerateVoidReverseDataXML, and from this instance by the
            // invoice-related fetches and UpdateFOTransactionFlag.
            get { return Linvoice_no; }

            set { Linvoice_no = value; }

        }
         //Set and Get Void or Reverse.
         public string VOID_REVERSE
        {

            // Per-row marker copied into the vr element of the void/reverse XML; one array may mix
            // values.
            get { return LsVoidOrReverse; }

            set { LsVoidOrReverse = value; }

        }
         //Set and Get Settled.
         public string SETTLED
        {

            get { return LsSettled; }

            set { LsSettled = value; }

        }
         //Set and Get Payment Seq No Hdr.
         public string PAYMENT_SEQ_NO_HDR
        {

            get { return Lspayment_seq_no_hdr; }

            set { Lspayment_seq_no_hdr = value; }

        }
         //Set and Get Settled Data.
         public string SETTLED_DATA
        {

            get { return LsSettled_data; }

            set { LsSettled_data = value; }

        }
        //Set and Get Base Amount.
        public string BASE_AMOUNT
        {

            get { return LsBaseamount; }

            set { LsBaseamount = value; }

        }
        //Set and Get Total Amount.
        public string TOTAL_AMOUNT
        {

            get { return Lstotalamount; }

            set { Lstotalamount = value; }

        }
		
		 /// <summary>
		 /// Read only by FetchPaymentSettlements, where the DateTime is sent into a 20-character
		 /// text parameter, sentinel included.
		 /// </summary>
		 public DateTime RECEIPT_DATE
        {

            get { return Ldtreceiptdate; }

            set { Ldtreceiptdate = value; }

        }

        //Set and Get Max Receipt Post To Fo Parameter.
         public int MAX_REC_POST_TO_FO
        {

            // Read only by FetchFOPostingDetails as the cap on records to fetch.
            get { return Lsmax_rec_post_to_fo; }

            set { Lsmax_rec_post_to_fo = value; }

        }
        #endregion
        //End-Properties

        #region "Methods"

        /// <summary>
        /// Fetch PaymentReceived Data    
        /// Date:07-JANUARY-2013    
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>  
        /// <param name="LsAr_id">Ar Id</param>
        /// <param name="ds">Output</param>
        /// <param name="ReturnMessage">To get Error message, if any problem Occured.</param>
        /// <param name="CatchMessage">To get Catch message, if any problem Occured.</param>
        /// <returns>
        ///  True/False
        /// </returns>            

        public bool FetchPaymentReceived(string ConfigPath, string LsAr_id, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {

            // Here LsAr_id is the argument, which hides the field of the same name. It goes into a
            // BigInt parameter, so it must be numeric text when the command runs.
            bool RetVal = false;

            #region parameters

            SqlParameter[] PmpParams = new SqlParameter[3];

            PmpParams[0] = new SqlParameter("@ar_id", SqlDbType.BigInt);
            PmpParams[0].Value = LsAr_id;

            PmpParams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 30);
            // The club id, not the property id, fills @property_id for this fetch.
            PmpParams[1].Value = LsClubId;
            
                 

            #endregion
            try
            {
                // The connection string is shared static state. ConfigPath matters only while
                // CoreCommon.CONNECTION_STRING is empty, so once it is non-empty every method here
                // ignores the path it is given.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
                // ds is replaced by the returned set. ReturnMessage is never written by this
                // method; only CatchMessage is set, and only on an exception.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetchpaymentreceived", PmpParams);

                if (ds.Tables.Count > 0)
                {
                    // Only the first result table is renamed, so callers can find it by name; any
                    // further tables keep their default names.
                    ds.Tables[0].TableName = "PaymentList";
                }
               
                // Success means only that no exception was thrown. An empty result still returns
                // true.
                RetVal = true;

            }
            catch (System.Exception catchEx)
            {
                RetVal = false;
                CatchMessage = catchEx.Message;
            }
            return RetVal;

        }

        

        /// <summary>
        /// Save Member Payment
        /// Date:07-JANUARY-2013
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>
        /// <param name="ArgFeeMappedObj">Fee mapping objects</param>        
        /// <param name="ReturnMessage">To get Error message, if any problem Occured.</param>
        /// <returns>
        ///  True/False
        /// </returns>

        public bool SaveMemPayment(string ConfigPath, string LsPropertyID, PaymentDetails[] ArgFeeMappedObj, ref string ReturnMessage, ref string CatchMessage)
        {

            // Starts false, so every path that skips the procedure call returns false.
            bool RetVal = false;

            try
            {
                
                // The fee XML is built first, and validation runs only if that succeeds, because
                // && short-circuits. An empty fee array makes the generator return false, and a
                // null one makes it throw internally and return false, so the method returns false
                // with ReturnMessage untouched. When validation fails instead, ReturnMessage holds
                // its pipe-delimited codes and no procedure is called.
                if (GenerateFeeMappedXML(ArgFeeMappedObj, ref CatchMessage, ref ReturnMessage) && ValidateRecord(ref ReturnMessage))
                {
                    #region parameters

                    SqlParameter[] PmpParams = new SqlParameter[32];

                    PmpParams[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
                    PmpParams[0].Value = LiProfile_Id;

                    PmpParams[1] = new SqlParameter("@Club_Id", SqlDbType.NChar, 5);
                    PmpParams[1].Value = LsClubId;

                    PmpParams[2] = new SqlParameter("@xml_fee_details", SqlDbType.NText);
                    // A blank fee XML is sent as DBNull rather than as an empty string.
                    if (LsXMLFeeMapped.Trim() != "")
                    { PmpParams[2].Value = LsXMLFeeMapped; }
                    else { PmpParams[2].Value = System.DBNull.Value; }

                    PmpParams[3] = new SqlParameter("@pmt_type", SqlDbType.NVarChar, 4);
                    PmpParams[3].Value = LsPaymentMode;

                    PmpParams[4] = new SqlParameter("@received_amount", SqlDbType.Money);
                    PmpParams[4].Value = LsReceivedAmount;

                    PmpParams[5] = new SqlParameter("@pmt_date", SqlDbType.DateTime);
                    // The sentinel means no pay date was entered, so SQL null is sent instead of
                    // the sentinel value. The expiry, cheque and business dates below follow the
                    // same rule.
                    if (LdtPayDate == Convert.ToDateTime("01Jan1900"))
                        PmpParams[5].Value = System.DBNull.Value;
                    else
                        PmpParams[5].Value = LdtPayDate;

                    PmpParams[6] = new SqlParameter("@cr_card_no", SqlDbType.NVarChar, 20);
                    PmpParams[6].Value = LsCreditCardNo;


                    PmpParams[7] = new SqlParameter("@exp_date", SqlDbType.DateTime);
                    if (LdtExpDate == Convert.ToDateTime("01Jan1900"))
                        PmpParams[7].Value = System.DBNull.Value;
                    else
                        PmpParams[7].Value = LdtExpDate;

                    PmpParams[8] = new SqlParameter("@card_Holder_name", SqlDbType.NVarChar, 100);
                    PmpParams[8].Value = LsHolderName;

                    PmpParams[9] = new SqlParameter("@cheq_no", SqlDbType.NVarChar, 20);
                    PmpParams[9].Value = LsChequeNo;

                    PmpParams[10] = new SqlParameter("@cheq_date", SqlDbType.DateTime);
                    if (LdtChequedate == Convert.ToDateTime("01Jan1900"))
                        PmpParams[10].Value = System.DBNull.Value;
                    else
                        PmpParams[10].Value = LdtChequedate;

                    PmpParams[11] = new SqlParameter("@remarks", SqlDbType.NVarChar, 100);
                    PmpParams[11].Value = LsRemarks;

                    PmpParams[12] = new SqlParameter("@call_from", SqlDbType.NVarChar, 5);
                    PmpParams[12].Value = LsCallFrom;

                    PmpParams[13] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                    PmpParams[13].Value = LsUserId;

                    PmpParams[14] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                    PmpParams[14].Value = LsMenuId;

                    // LsPropertyID here is the method argument, which hides the field, so
                    // PROPERTY_ID on this instance has no effect on this call.
                    PmpParams[15] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                    PmpParams[15].Value = LsPropertyID;

                    PmpParams[16] = new SqlParameter("@fee_flag", SqlDbType.NVarChar, 5);
                    PmpParams[16].Value = LsFeeFlag;

                    PmpParams[17] = new SqlParameter("@Businessdate", SqlDbType.DateTime);
                    if (LdtBusinessDate == Convert.ToDateTime("01Jan1900"))
                        PmpParams[17].Value = System.DBNull.Value;
                    else
                        PmpParams[17].Value = LdtBusinessDate;

                    PmpParams[18] = new SqlParameter("@pay_receipt_no", SqlDbType.NVarChar, 20);
                    PmpParams[18].Value = LsReceiptNo;
                    // InputOutput: the current receipt number is sent, and on success the field is
                    // overwritten with whatever value the procedure leaves in this parameter.
                    PmpParams[18].Direction = ParameterDirection.InputOutput;

                    PmpParams[19] = new SqlParameter("@account_id", SqlDbType.NVarChar, 20);
                    // The outputs that follow carry no input value. Their declared sizes cap what
                    // is read back, for example at most 20 characters for the account id.
                    PmpParams[19].Direction = ParameterDirection.Output;

                    PmpParams[20] = new SqlParameter("@seq_no", SqlDbType.BigInt);
                    PmpParams[20].Direction = ParameterDirection.Output;

                    PmpParams[21] = new SqlParameter("@foliono", SqlDbType.NVarChar, 20);
                    PmpParams[21].Direction = ParameterDirection.Output;

                    PmpParams[22] = new SqlParameter("@posttaxes", SqlDbType.Char, 1);
                    PmpParams[22].Direction = ParameterDirection.Output;

                    PmpParams[23] = new SqlParameter("@shiftno", SqlDbType.NVarChar, 20);
                    PmpParams[23].Direction = ParameterDirection.Output;

                    PmpParams[24] = new SqlParameter("@fx_code", SqlDbType.NVarChar, 4);
                    PmpParams[24].Direction = ParameterDirection.Output;

                    PmpParams[25] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 50);
                    PmpParams[25].Direction = ParameterDirection.Output;

                    PmpParams[26] = new SqlParameter("@foinstall", SqlDbType.Char, 1);
                    PmpParams[26].Direction = ParameterDirection.Output;

                    PmpParams[27] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
                    PmpParams[27].Direction = ParameterDirection.Output;

                    PmpParams[28] = new SqlParameter("@term_id", SqlDbType.VarChar, 50);
                    // Terminal id is an input even though it sits among the outputs; parameter
                    // order in the array has no bearing on binding by name.
                    PmpParams[28].Value = LsTerm_ID;

                    PmpParams[29] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    // Read into ReturnMessage after the call whether or not the status is 1, so a
                    // failed save reports the procedure's error code there.
                    PmpParams[29].Direction = ParameterDirection.Output;

                    PmpParams[30] = new SqlParameter("@return_status", SqlDbType.Int);
                    PmpParams[30].Direction = ParameterDirection.Output;

                    PmpParams[31] = new SqlParameter("@discount_amount", SqlDbType.Money);
                    PmpParams[31].Value = LsDiscountAmount;

                    #endregion
                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        { CoreCommon.GetConnectionString(ConfigPath); }
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_savePayments", PmpParams);

                        // Status 1 is the only success value. Convert.ToInt32 throws on a DBNull
                        // status, and the inner catch turns that into false with the exception
                        // text in CatchMessage.
                        if (Convert.ToInt32(PmpParams[30].Value) == 1)
                        {
                            RetVal = true;
                            // Outputs are copied back only on success, so after a failure the
                            // fields keep their input values. A DBNull string output becomes an
                            // empty string through Convert.ToString.
                            LsReceiptNo = Convert.ToString(PmpParams[18].Value);
                            LsAccountId = Convert.ToString(PmpParams[19].Value);
                            LiSeqNo = Convert.ToInt32(PmpParams[20].Value);
                            Lsfoliono = Convert.ToString(PmpParams[21].Value);
                            LsPostTaxes = Convert.ToString(PmpParams[22].Value);
                            LsShiftNo = Convert.ToString(PmpParams[23].Value);
                            LsFxCode = Convert.ToString(PmpParams[24].Value);
                            LsChargeCode = Convert.ToString(PmpParams[25].Value);
                            LsFOInstall = Convert.ToString(PmpParams[26].Value);
                            LsMemberID = Convert.ToString(PmpParams[27].Value);
                        }
                        else
                        {
                            RetVal = false;
                        }

                        // Written after both outcomes, so on success ReturnMessage may still carry
                        // whatever text the procedure returned in @error_code.
                        ReturnMessage = Convert.ToString(PmpParams[29].Value);

                    }
                    catch (System.Exception catchEx)
                    {
                        RetVal = false;
                        CatchMessage = catchEx.Message;

                    }

                }// Validate Record

            }
            catch (System.Exception catchtEx)
            {
                // Outer catch: reached if parameter building or the fee and validation helpers
                // throw past their own handling.
                RetVal = false;
                CatchMessage = catchtEx.Message;

            }


            return RetVal;

        }


        
        /// <summary>
        /// Save Member Payment Received    
        /// Date:07-JANUARY-2013    
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>       
        /// <param name="ReturnMessage">To get Error message, if any problem Occured.</param>
        /// <param name="ArgsObj">Member Settlement Object</param>
        /// <returns>
        ///  True/False
        /// </returns>  
        public bool SaveMemPaymentReceived(string ConfigPath, string LsPropertyID, MemberSettlementDetails[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
        {
            bool RetVal = false;
            try
            {
                // A null settlement array skips XML generation entirely. LsXML then keeps whatever
                // an earlier call on this instance produced; on a fresh instance it is empty and
                // is sent as null.
                if (ArgsObj != null)
                {
                    RetVal = GenerateDataXML(ArgsObj, ref CatchMessage, ref ReturnMessage);

                    if (!RetVal)
                    {
                        // If generation fails, the method returns at once with ReturnMessage set
                        // to the fixed code "002" and CatchMessage cleared. The exception text the
                        // generator stored is not kept.
                        CatchMessage = "";
                        ReturnMessage = "002";
                        return RetVal; }
                }

                #region parameters

                // No ValidateRecord call guards this path, so the procedure receives the payment
                // fields exactly as set.
                SqlParameter[] PmpParams = new SqlParameter[27];

                PmpParams[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
                PmpParams[0].Value = LsMemberID;

                PmpParams[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                // The argument is used here; it hides the field of the same name.
                PmpParams[1].Value = LsPropertyID;

                PmpParams[2] = new SqlParameter("@pmt_type", SqlDbType.NVarChar, 4);
                PmpParams[2].Value = LsPaymentMode;

                PmpParams[3] = new SqlParameter("@received_amount", SqlDbType.Money);
                PmpParams[3].Value = LsReceivedAmount;

                PmpParams[4] = new SqlParameter("@pmt_date", SqlDbType.DateTime);
                if (LdtPayDate == Convert.ToDateTime("01Jan1900"))
                    PmpParams[4].Value = System.DBNull.Value;
                else
                    PmpParams[4].Value = LdtPayDate;

                PmpParams[5] = new SqlParameter("@cr_card_no", SqlDbType.NVarChar, 20);
                PmpParams[5].Value = LsCreditCardNo;

                PmpParams[6] = new SqlParameter("@exp_date", SqlDbType.DateTime);
                if (LdtExpDate == Convert.ToDateTime("01Jan1900"))
                    PmpParams[6].Value = System.DBNull.Value;
                else
                    PmpParams[6].Value = LdtExpDate;

                PmpParams[7] = new SqlParameter("@card_Holder_name", SqlDbType.NVarChar, 100);
                PmpParams[7].Value = LsHolderName;

                PmpParams[8] = new SqlParameter("@cheq_no", SqlDbType.NVarChar, 20);
                PmpParams[8].Value = LsChequeNo;

                PmpParams[9] = new SqlParameter("@cheq_date", SqlDbType.DateTime);
                if (LdtChequedate == Convert.ToDateTime("01Jan1900"))
                    PmpParams[9].Value = System.DBNull.Value;
                else
                    PmpParams[9].Value = LdtChequedate;

                PmpParams[10] = new SqlParameter("@xml_details", SqlDbType.NText);
                // The XML is trimmed before sending, and a blank value goes as null.
                if (LsXML.Trim() != "")
                { PmpParams[10].Value = LsXML.Trim(); }
                else { PmpParams[10].Value = System.DBNull.Value; }

                PmpParams[11] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                PmpParams[11].Value = LsUserId;

                PmpParams[12] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                PmpParams[12].Value = LsMenuId;

                PmpParams[13] = new SqlParameter("@pay_receipt_no", SqlDbType.NVarChar, 20);
                PmpParams[13].Value = LsReceiptNo;
                // As in SaveMemPayment, the receipt number is sent and on success replaced by the
                // returned value.
                PmpParams[13].Direction = ParameterDirection.InputOutput;

                PmpParams[14] = new SqlParameter("@account_id", SqlDbType.NVarChar, 20);
                PmpParams[14].Direction = ParameterDirection.Output;

                PmpParams[15] = new SqlParameter("@seq_no", SqlDbType.BigInt);
                PmpParams[15].Direction = ParameterDirection.Output;

                PmpParams[16] = new SqlParameter("@foliono", SqlDbType.NVarChar, 20);
                PmpParams[16].Direction = ParameterDirection.Output;

                PmpParams[17] = new SqlParameter("@posttaxes", SqlDbType.Char, 1);
                PmpParams[17].Direction = ParameterDirection.Output;

                PmpParams[18] = new SqlParameter("@shiftno", SqlDbType.NVarChar, 20);
                PmpParams[18].Direction = ParameterDirection.Output;

                PmpParams[19] = new SqlParameter("@fx_code", SqlDbType.NVarChar, 4);
                PmpParams[19].Direction = ParameterDirection.Output;

                PmpParams[20] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 50);
                PmpParams[20].Direction = ParameterDirection.Output;

                PmpParams[21] = new SqlParameter("@foinstall", SqlDbType.Char, 1);
                PmpParams[21].Direction = ParameterDirection.Output;

                PmpParams[22] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
                PmpParams[22].Direction = ParameterDirection.Output;

                PmpParams[23] = new SqlParameter("@term_id", SqlDbType.VarChar, 50);
                PmpParams[23].Value = LsTerm_ID;

                PmpParams[24] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                PmpParams[24].Direction = ParameterDirection.Output;

                PmpParams[25] = new SqlParameter("@return_status", SqlDbType.Int);
                PmpParams[25].Direction = ParameterDirection.Output;

                PmpParams[26] = new SqlParameter("@ar_id", SqlDbType.NVarChar, 20);
                // @ar_id comes from this instance's AR_ID, not from the settlement rows, which
                // carry their own ar_id elements inside the XML.
                PmpParams[26].Value = LsAr_id;

                #endregion
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    { CoreCommon.GetConnectionString(ConfigPath); }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_ReceivePayments", PmpParams);

                    // Same status rule: 1 succeeds, anything else fails, and DBNull throws into
                    // the inner catch.
                    if (Convert.ToInt32(PmpParams[25].Value) == 1)
                    {
                        RetVal = true;
                        // Nine outputs are copied. @posttaxes is bound but not read, so
                        // LsPostTaxes keeps its prior value.
                        LsReceiptNo = Convert.ToString(PmpParams[13].Value);
                        LsAccountId = Convert.ToString(PmpParams[14].Value);
                        LiSeqNo = Convert.ToInt32(PmpParams[15].Value);
                        Lsfoliono = Convert.ToString(PmpParams[16].Value);
                        LsShiftNo = Convert.ToString(PmpParams[18].Value);
                        LsFxCode = Convert.ToString(PmpParams[19].Value);
                        LsChargeCode = Convert.ToString(PmpParams[20].Value);
                        LsFOInstall = Convert.ToString(PmpParams[21].Value);
                        LsMemberID = Convert.ToString(PmpParams[22].Value); 
                    }
                    else
                    {
                        RetVal = false;
                    }
                    // The procedure's error text is reported after both outcomes.
                    ReturnMessage = Convert.ToString(PmpParams[24].Value);

                }
                catch (System.Exception catchEx)
                {
                    RetVal = false;
                    CatchMessage = catchEx.Message;

                }

                  
            }
            catch (System.Exception Ex)
            {
                RetVal = false;
                CatchMessage = Ex.Message;
            }

            return RetVal;

        }


        //Saves Payment Details based on temporary batch process
        public bool SavePayments(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {

            // The license check below fills the three locals through ref before any database work
            // is attempted.
            bool RetVal = false;
            string LsApCount = string.Empty;
            // Starts at -1 and is passed by ref to the license check. Whatever it holds afterwards
            // is sent as @lic_base_value.
            int RowApCount =-1;
            string BatchNo = string.Empty;

            //Business Process for Checking License                              
            CommonFunctions CF = new CommonFunctions();
            // When Get_LIC_BASE_VALUE returns false, no payment procedure runs and the else branch
            // decides what ReturnMessage shows. It receives the same CatchMessage reference, so it
            // can write text there itself.
            if (CF.Get_LIC_BASE_VALUE(ConfigPath, LsPropertyID, LsUserId, ref LsApCount , ref RowApCount, ref CatchMessage, ref BatchNo))
            {

                try
                {
                    #region parameters

                    SqlParameter[] PmpParams = new SqlParameter[20];

                    PmpParams[0] = new SqlParameter("@memid", SqlDbType.NVarChar, 20);
                    // No ValidateRecord call precedes this save; the payment details travel in the
                    // caller-built XML strings.
                    PmpParams[0].Value = LsMemberID;

                    PmpParams[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                    PmpParams[1].Value = LsPropertyID;

                    PmpParams[2] = new SqlParameter("@payment_xml", SqlDbType.NText);
                    // Sent exactly as held; an unset value goes as an empty string, not null.
                    PmpParams[2].Value = Lxmlpaymentxml;

                    PmpParams[3] = new SqlParameter("@payment_mode_xml", SqlDbType.NText);
                    PmpParams[3].Value = Lxmlpaymentmodexml;

                    PmpParams[4] = new SqlParameter("@foinstall", SqlDbType.Char, 1);
                    PmpParams[4].Direction = ParameterDirection.Output;

                    PmpParams[5] = new SqlParameter("@account_id", SqlDbType.NVarChar, 20);
                    PmpParams[5].Direction = ParameterDirection.Output;

                    // @seq_no is declared Int here, where the other save calls use BigInt.
                    PmpParams[6] = new SqlParameter("@seq_no", SqlDbType.Int);
                    PmpParams[6].Direction = ParameterDirection.Output;

                    PmpParams[7] = new SqlParameter("@folio_no", SqlDbType.NVarChar, 20);
                    PmpParams[7].Direction = ParameterDirection.Output;

                    PmpParams[8] = new SqlParameter("@shift_no", SqlDbType.NVarChar, 20);
                    PmpParams[8].Direction = ParameterDirection.Output;

                    PmpParams[9] = new SqlParameter("@fx_code", SqlDbType.NChar, 4);
                    PmpParams[9].Direction = ParameterDirection.Output;

                    PmpParams[10] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 50);
                    PmpParams[10].Direction = ParameterDirection.Output;

                    PmpParams[11] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 20);
                    // Here the receipt number is a pure output, so any value already in
                    // LsReceiptNo is not sent.
                    PmpParams[11].Direction = ParameterDirection.Output;

                    PmpParams[12] = new SqlParameter("@term_id", SqlDbType.VarChar, 50);
                    PmpParams[12].Value = LsTerm_ID;

                    PmpParams[13] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    PmpParams[13].Direction = ParameterDirection.Output;

                    PmpParams[14] = new SqlParameter("@return_status", SqlDbType.Int);
                    PmpParams[14].Direction = ParameterDirection.Output;

                    PmpParams[15] = new SqlParameter("@pmt_date", SqlDbType.NVarChar, 11);
                    // @pmt_date is declared as 11-character text but given a DateTime, so the
                    // value is converted to text when the command runs. The sentinel is sent too,
                    // with no null mapping.
                    PmpParams[15].Value = LdtPayDate;

                    PmpParams[16] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 11);
                    PmpParams[16].Value = LsMenuId;

                    PmpParams[17] = new SqlParameter("@user_code", SqlDbType.NVarChar, 11);
                    PmpParams[17].Value = LsUserId;

                    PmpParams[18] = new SqlParameter("@primary_profile_id", SqlDbType.Int);
                    // The profile id goes to @primary_profile_id as an Int.
                    PmpParams[18].Value = LiProfile_Id;

                    PmpParams[19] = new SqlParameter("@lic_base_value", SqlDbType.Int);
                    PmpParams[19].Value = RowApCount;

                    #endregion
                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        { CoreCommon.GetConnectionString(ConfigPath); }
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_SavePayments", PmpParams);

                        // Status 1 at index 14 marks success. On success eight outputs are copied
                        // back, including the receipt number and sequence number used by later
                        // posting calls.
                        if (Convert.ToInt32(PmpParams[14].Value) == 1)
                        {
                            RetVal = true;
                            LsFOInstall = Convert.ToString(PmpParams[4].Value);
                            LsAccountId = Convert.ToString(PmpParams[5].Value);
                            LiSeqNo = Convert.ToInt32(PmpParams[6].Value);
                            Lsfoliono = Convert.ToString(PmpParams[7].Value);
                            LsShiftNo = Convert.ToString(PmpParams[8].Value);
                            LsFxCode = Convert.ToString(PmpParams[9].Value);
                            LsChargeCode = Convert.ToString(PmpParams[10].Value);
                            LsReceiptNo = Convert.ToString(PmpParams[11].Value);
                        }
                        else
                        {
                            RetVal = false;
                        }

                        // Written after both outcomes, as in the other saves.
                        ReturnMessage = Convert.ToString(PmpParams[13].Value);

                    }
                    catch (System.Exception catchEx)
                    {
                        RetVal = false;
                        CatchMessage = catchEx.Message;

                    }
                }
                catch (System.Exception Ex)
                {
                    RetVal = false;
                    CatchMessage = Ex.Message;
                }
            }
            else
            {
                // When the license check fails, ReturnMessage is written only if LsApCount came
                // back non-empty. BatchNo is used when set; otherwise the check's CatchMessage is
                // copied. With an empty LsApCount, ReturnMessage stays as the caller passed it.
                // Example: LsApCount "x", BatchNo "" and CatchMessage "m" give ReturnMessage "m".
                RetVal = false;
                if (LsApCount != "")
                {
                    if (BatchNo != "")
                    {
                        ReturnMessage = BatchNo;
                    }
                    else
                    {
                        ReturnMessage = CatchMessage;
                    }
                }
            }

            return RetVal;

        }



        
        /// <summary>
        /// Fetch Payment List    	
        /// Date:07-JANUARY-2013 
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>
        /// <param name="LsPayFlag">Paymnet Flag</param>
        /// <param name="ds">DataSet filled with out parameter</param>
        /// <param name="ReturnMessage">To get Error message, if any problem Occured.</param>
        /// <returns>
        ///  True/False
        /// </returns>


        public bool FetchPaymentList(string ConfigPath, string LsPayFlag, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {

            // Read-only lookup keyed by profile, club, fee type, date range, receipt number and
            // the pay flag argument. ReturnMessage is never written.
            bool RetVal = false;

            #region parameters


            SqlParameter[] PmpParams = new SqlParameter[7];

            PmpParams[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
            PmpParams[0].Value = LiProfile_Id;

            PmpParams[1] = new SqlParameter("@club_id", SqlDbType.NVarChar, 30);
            PmpParams[1].Value = LsClubId;
            
            PmpParams[2] = new SqlParameter("@fee_type", SqlDbType.NVarChar, 4);
            PmpParams[2].Value = LsFeetype;

            PmpParams[3] = new SqlParameter("@from_date", SqlDbType.DateTime);
            // Unset from and to dates are sent as null. Set dates go as DateTime values.
            if (LdtFromDate == Convert.ToDateTime("01Jan1900"))
                PmpParams[3].Value = System.DBNull.Value;
            else
                PmpParams[3].Value = LdtFromDate;

            PmpParams[4] = new SqlParameter("@to_date", SqlDbType.DateTime);
            if (LdtToDate == Convert.ToDateTime("01Jan1900"))
                PmpParams[4].Value = System.DBNull.Value;
            else
                PmpParams[4].Value = LdtToDate;

            PmpParams[5] = new SqlParameter("@receiptno", SqlDbType.NVarChar, 20);
            PmpParams[5].Value = LsReceiptNo;

            PmpParams[6] = new SqlParameter("@payflag", SqlDbType.NVarChar, 2);
            // The pay flag argument is limited to two characters by the parameter size.
            PmpParams[6].Value = LsPayFlag;

            #endregion
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchPayment", PmpParams);

                if (ds.Tables.Count > 0)
                {
                    // Renamed to the same table name FetchPaymentReceived uses, so both results
                    // can be read the same way.
                    ds.Tables[0].TableName = "PaymentList";
                }
               
                // True whenever no exception occurred, even with no tables.
                RetVal = true;

            }
            catch (System.Exception catchEx)
            {
                RetVal = false;
                CatchMessage = catchEx.Message;
            }
            return RetVal;
        }







        /// <summary>
        /// Save Payment Void    	
        /// Date:07-JANUARY-2013 
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>        
        /// <param name="ReturnMessage">To get Error message, if any problem Occured.</param>
        /// <returns>
        ///  True/False
        /// </returns>

        public bool SaveVoidPayment(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {

            bool RetVal = false;

            // Regional formatting is set before parameters are built, and the same CommonFormats
            // object formats the business date below.
            CommonFormats objCF = new CommonFormats();
            objCF.SetRegionalFormat();

            try
            {

                // Validation gates the whole call. On failure ReturnMessage holds the codes,
                // nothing is sent, and the method returns false.
                if (ValidateRecord(ref ReturnMessage))
                {
                    #region parameters

                    SqlParameter[] PmpParams = new SqlParameter[32];

                    PmpParams[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
                    PmpParams[0].Value = LiProfile_Id;

                    PmpParams[1] = new SqlParameter("@Club_Id", SqlDbType.NChar, 5);
                    PmpParams[1].Value = LsClubId;

                    PmpParams[2] = new SqlParameter("@fee_type", SqlDbType.NVarChar, 4);
                    PmpParams[2].Value = LsFeetype;

                    PmpParams[3] = new SqlParameter("@pmt_type", SqlDbType.NVarChar, 4);
                    PmpParams[3].Value = LsPaymentMode;

                    PmpParams[4] = new SqlParameter("@received_amount", SqlDbType.Money);
                    PmpParams[4].Value = LsReceivedAmount;

                    PmpParams[5] = new SqlParameter("@pmt_date", SqlDbType.DateTime);
                    if (LdtPayDate == Convert.ToDateTime("01Jan1900"))
                        PmpParams[5].Value = System.DBNull.Value;
                    else
                        PmpParams[5].Value = LdtPayDate;

                    PmpParams[6] = new SqlParameter("@cr_card_no", SqlDbType.NVarChar, 20);
                    PmpParams[6].Value = LsCreditCardNo;


                    PmpParams[7] = new SqlParameter("@exp_date", SqlDbType.DateTime);
                    if (LdtExpDate == Convert.ToDateTime("01Jan1900"))
                        PmpParams[7].Value = System.DBNull.Value;
                    else
                        PmpParams[7].Value = LdtExpDate;

                    PmpParams[8] = new SqlParameter("@card_Holder_name", SqlDbType.NVarChar, 100);
                    PmpParams[8].Value = LsHolderName;

                    PmpParams[9] = new SqlParameter("@cheq_no", SqlDbType.NVarChar, 20);
                    PmpParams[9].Value = LsChequeNo;

                    PmpParams[10] = new SqlParameter("@cheq_date", SqlDbType.DateTime);
                    if (LdtChequedate == Convert.ToDateTime("01Jan1900"))
                        PmpParams[10].Value = System.DBNull.Value;
                    else
                        PmpParams[10].Value = LdtChequedate;

                    PmpParams[11] = new SqlParameter("@remarks", SqlDbType.NVarChar, 100);
                    PmpParams[11].Value = LsRemarks;

                    PmpParams[12] = new SqlParameter("@call_from", SqlDbType.NVarChar, 5);
                    PmpParams[12].Value = LsCallFrom;

                    PmpParams[13] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                    PmpParams[13].Value = LsUserId;

                    PmpParams[14] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                    PmpParams[14].Value = LsMenuId;

                    PmpParams[15] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                    PmpParams[15].Value = LsPropertyID;

                    PmpParams[16] = new SqlParameter("@fee_flag", SqlDbType.NVarChar, 5);
                    PmpParams[16].Value = LsFeeFlag;

                    PmpParams[17] = new SqlParameter("@Businessdate", SqlDbType.DateTime);
                    if (LdtBusinessDate == Convert.ToDateTime("01Jan1900"))
                        PmpParams[17].Value = System.DBNull.Value;
                    else
                        PmpParams[17].Value = objCF.PFDBDateFormat(LdtBusinessDate);

                    PmpParams[18] = new SqlParameter("@pay_receipt_no", SqlDbType.NVarChar, 20);
                    // Input only here. The success branch still copies this parameter back, which
                    // reassigns the sent value as a string.
                    PmpParams[18].Value = LsReceiptNo;

                    PmpParams[19] = new SqlParameter("@account_id", SqlDbType.NVarChar, 20);
                    PmpParams[19].Direction = ParameterDirection.Output;

                    PmpParams[20] = new SqlParameter("@seq_no", SqlDbType.BigInt);
                    PmpParams[20].Direction = ParameterDirection.Output;

                    PmpParams[21] = new SqlParameter("@foliono", SqlDbType.NVarChar, 20);
                    PmpParams[21].Direction = ParameterDirection.Output;

                    PmpParams[22] = new SqlParameter("@posttaxes", SqlDbType.Char, 1);
                    PmpParams[22].Direction = ParameterDirection.Output;

                    PmpParams[23] = new SqlParameter("@shiftno", SqlDbType.NVarChar, 20);
                    PmpParams[23].Direction = ParameterDirection.Output;

                    PmpParams[24] = new SqlParameter("@fx_code", SqlDbType.NVarChar, 4);
                    PmpParams[24].Direction = ParameterDirection.Output;

                    PmpParams[25] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 50);
                    PmpParams[25].Direction = ParameterDirection.Output;

                    PmpParams[26] = new SqlParameter("@foinstall", SqlDbType.Char, 1);
                    PmpParams[26].Direction = ParameterDirection.Output;

                    PmpParams[27] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
                    PmpParams[27].Direction = ParameterDirection.Output;

                    PmpParams[28] = new SqlParameter("@main_seq_no", SqlDbType.Int);
                    // Extra output unique to this call; on success it is copied into LsMainSeqNo
                    // as text.
                    PmpParams[28].Direction = ParameterDirection.Output;

                    PmpParams[29] = new SqlParameter("@term_id", SqlDbType.VarChar, 50);
                    PmpParams[29].Value = LsTerm_ID;

                    PmpParams[30] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    PmpParams[30].Direction = ParameterDirection.Output;

                    PmpParams[31] = new SqlParameter("@return_status", SqlDbType.Int);
                    PmpParams[31].Direction = ParameterDirection.Output;

                    #endregion
                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        { CoreCommon.GetConnectionString(ConfigPath); }
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_saveVoid", PmpParams);

                        // Status is the last parameter, at index 31. An error code is reported
                        // through ReturnMessage after both outcomes.
                        if (Convert.ToInt32(PmpParams[31].Value) == 1)
                        {
                            RetVal = true;
                            LsReceiptNo = Convert.ToString(PmpParams[18].Value);
                            LsAccountId = Convert.ToString(PmpParams[19].Value);
                            LiSeqNo = Convert.ToInt32(PmpParams[20].Value);
                            Lsfoliono = Convert.ToString(PmpParams[21].Value);
                            LsPostTaxes = Convert.ToString(PmpParams[22].Value);
                            LsShiftNo = Convert.ToString(PmpParams[23].Value);
                            LsFxCode = Convert.ToString(PmpParams[24].Value);
                            LsChargeCode = Convert.ToString(PmpParams[25].Value);
                            LsFOInstall = Convert.ToString(PmpParams[26].Value);
                            LsMemberID = Convert.ToString(PmpParams[27].Value);
                            LsMainSeqNo = Convert.ToString(PmpParams[28].Value);
                        }
                        else
                        {
                            RetVal = false;
                        }

                        ReturnMessage = Convert.ToString(PmpParams[30].Value);

                    }
                    catch (System.Exception catchEx)
                    {
                        RetVal = false;
                        CatchMessage = catchEx.Message;

                    }

                }// Validate Record

            }
            catch (System.Exception catchtEx)
            {
                RetVal = false;
                CatchMessage = catchtEx.Message;

            }


            return RetVal;

        }


        /// <summary>
        /// Save Payment Reverse    	
        /// Date:07-JANUARY-2013 
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>        
        /// <param name="ReturnMessage">To get Error message, if any problem Occured.</param>
        /// <returns>
        ///  True/False
        /// </returns>
        public bool SaveReversePayment(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {

            bool RetVal = false;

            try
            {

                // Same validation gate as SaveVoidPayment. On failure nothing is sent and
                // ReturnMessage holds the codes.
                if (ValidateRecord(ref ReturnMessage))
                {
                    #region parameters

                    SqlParameter[] PmpParams = new SqlParameter[32];

                    PmpParams[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
                    PmpParams[0].Value = LiProfile_Id;

                    PmpParams[1] = new SqlParameter("@Club_Id", SqlDbType.NChar, 5);
                    PmpParams[1].Value = LsClubId;

                    PmpParams[2] = new SqlParameter("@fee_type", SqlDbType.NVarChar, 4);
                    PmpParams[2].Value = LsFeetype;

                    PmpParams[3] = new SqlParameter("@pmt_type", SqlDbType.NVarChar, 4);
                    PmpParams[3].Value = LsPaymentMode;

                    PmpParams[4] = new SqlParameter("@received_amount", SqlDbType.Money);
                    PmpParams[4].Value = LsReceivedAmount;

                    PmpParams[5] = new SqlParameter("@pmt_date", SqlDbType.DateTime);
                    if (LdtPayDate == Convert.ToDateTime("01Jan1900"))
                        PmpParams[5].Value = System.DBNull.Value;
                    else
                        PmpParams[5].Value = LdtPayDate;

                    PmpParams[6] = new SqlParameter("@cr_card_no", SqlDbType.NVarChar, 20);
                    PmpParams[6].Value = LsCreditCardNo;


                    PmpParams[7] = new SqlParameter("@exp_date", SqlDbType.DateTime);
                    if (LdtExpDate == Convert.ToDateTime("01Jan1900"))
                        PmpParams[7].Value = System.DBNull.Value;
                    else
                        PmpParams[7].Value = LdtExpDate;

                    PmpParams[8] = new SqlParameter("@card_Holder_name", SqlDbType.NVarChar, 100);
                    PmpParams[8].Value = LsHolderName;

                    PmpParams[9] = new SqlParameter("@cheq_no", SqlDbType.NVarChar, 20);
                    PmpParams[9].Value = LsChequeNo;

                    PmpParams[10] = new SqlParameter("@cheq_date", SqlDbType.DateTime);
                    if (LdtChequedate == Convert.ToDateTime("01Jan1900"))
                        PmpParams[10].Value = System.DBNull.Value;
                    else
                        PmpParams[10].Value = LdtChequedate;

                    PmpParams[11] = new SqlParameter("@remarks", SqlDbType.NVarChar, 100);
                    PmpParams[11].Value = LsRemarks;

                    PmpParams[12] = new SqlParameter("@call_from", SqlDbType.NVarChar, 5);
                    PmpParams[12].Value = LsCallFrom;

                    PmpParams[13] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                    PmpParams[13].Value = LsUserId;

                    PmpParams[14] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                    PmpParams[14].Value = LsMenuId;

                    PmpParams[15] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                    PmpParams[15].Value = LsPropertyID;

                    PmpParams[16] = new SqlParameter("@fee_flag", SqlDbType.NVarChar, 5);
                    PmpParams[16].Value = LsFeeFlag;

                    PmpParams[17] = new SqlParameter("@Businessdate", SqlDbType.DateTime);
                    if (LdtBusinessDate == Convert.ToDateTime("01Jan1900"))
                        PmpParams[17].Value = System.DBNull.Value;
                    else
                        PmpParams[17].Value = LdtBusinessDate;

                    PmpParams[18] = new SqlParameter("@pay_receipt_no", SqlDbType.NVarChar, 20);
                    PmpParams[18].Value = LsReceiptNo;

                    PmpParams[19] = new SqlParameter("@account_id", SqlDbType.NVarChar, 20);
                    PmpParams[19].Direction = ParameterDirection.Output;

                    PmpParams[20] = new SqlParameter("@seq_no", SqlDbType.BigInt);
                    PmpParams[20].Direction = ParameterDirection.Output;

                    PmpParams[21] = new SqlParameter("@foliono", SqlDbType.NVarChar, 20);
                    PmpParams[21].Direction = ParameterDirection.Output;

                    PmpParams[22] = new SqlParameter("@posttaxes", SqlDbType.Char, 1);
                    PmpParams[22].Direction = ParameterDirection.Output;

                    PmpParams[23] = new SqlParameter("@shiftno", SqlDbType.NVarChar, 20);
                    PmpParams[23].Direction = ParameterDirection.Output;

                    PmpParams[24] = new SqlParameter("@fx_code", SqlDbType.NVarChar, 4);
                    PmpParams[24].Direction = ParameterDirection.Output;

                    PmpParams[25] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 50);
                    PmpParams[25].Direction = ParameterDirection.Output;

                    PmpParams[26] = new SqlParameter("@foinstall", SqlDbType.Char, 1);
                    PmpParams[26].Direction = ParameterDirection.Output;

                    PmpParams[27] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
                    PmpParams[27].Direction = ParameterDirection.Output;

                    PmpParams[28] = new SqlParameter("@term_id", SqlDbType.VarChar, 50);
                    PmpParams[28].Value = LsTerm_ID;

                    PmpParams[29] = new SqlParameter("@payment_seq_no_hdr", SqlDbType.Int);
                    // Text placed in an Int parameter. It must hold an integer as text when the
                    // command runs.
                    PmpParams[29].Value = Lspayment_seq_no_hdr;

                    PmpParams[30] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    PmpParams[30].Direction = ParameterDirection.Output;

                    PmpParams[31] = new SqlParameter("@return_status", SqlDbType.Int);
                    PmpParams[31].Direction = ParameterDirection.Output;

                    #endregion
                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        { CoreCommon.GetConnectionString(ConfigPath); }
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_saveReverse", PmpParams);

                        if (Convert.ToInt32(PmpParams[31].Value) == 1)
                        {
                            RetVal = true;
                            LsReceiptNo = Convert.ToString(PmpParams[18].Value);
                            LsAccountId = Convert.ToString(PmpParams[19].Value);
                            // The sequence output is first taken as text, so a null output leaves
                            // LiSeqNo unchanged instead of making Convert.ToInt32 throw. For
                            // example, a returned 42 becomes "42" and then 42, while DBNull
                            // becomes "" and the int conversion is skipped.
                            LsSeqNo = Convert.ToString(PmpParams[20].Value);
                            if (LsSeqNo != "")
                            { LiSeqNo = Convert.ToInt32(PmpParams[20].Value); }
                            Lsfoliono = Convert.ToString(PmpParams[21].Value);
                            LsPostTaxes = Convert.ToString(PmpParams[22].Value);
                            LsShiftNo = Convert.ToString(PmpParams[23].Value);
                            LsFxCode = Convert.ToString(PmpParams[24].Value);
                            LsChargeCode = Convert.ToString(PmpParams[25].Value);
                            LsFOInstall = Convert.ToString(PmpParams[26].Value);
                            LsMemberID = Convert.ToString(PmpParams[27].Value);
                        }
                        else
                        {
                            RetVal = false;
                        }

                        ReturnMessage = Convert.ToString(PmpParams[30].Value);

                    }
                    catch (System.Exception catchEx)
                    {
                        RetVal = false;
                        CatchMessage = catchEx.Message;

                    }

                }// Validate Record

            }
            catch (System.Exception catchtEx)
            {
                RetVal = false;
                CatchMessage = catchtEx.Message;

            }


            return RetVal;

        }





        /// <summary>
        /// Fetch FO Posting Details
        /// Date:03-MARCH-2013
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>
        /// <param name="LsPropertyId">Property ID</param>
        /// <param name="ds">DataSet filled with out parameter</param>
        /// <param name="CatchMessage">To get Catch message, if any problem Occured.</param>
        /// <param name="no_of_grp">Number of groups</param>
        /// <returns>
        /// True/False
        /// </returns>
        public bool FetchFOPostingDetails(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string CatchMessage, ref int no_of_grp)
        {
            // Starts false; it stays false only when an exception is caught.
            bool lib_return_val = false;

            #region parameters


            SqlParameter[] sqlparams = new SqlParameter[4];

            sqlparams[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            // These Trim calls run before the try, so a null property argument, receipt or caller
            // value throws to the caller instead of returning false.
            sqlparams[0].Value = LsPropertyId.Trim();

            sqlparams[1] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 30);
            sqlparams[1].Value = LsReceiptNo.Trim();

            sqlparams[2] = new SqlParameter("@caller", SqlDbType.NVarChar, 1);
            // @caller takes a single character.
            sqlparams[2].Value = LsCaller.Trim();

            sqlparams[3] = new SqlParameter("@max_rec_post", SqlDbType.Int);
            // The record cap from MAX_REC_POST_TO_FO.
            sqlparams[3].Value = Lsmax_rec_post_to_fo;
            #endregion


            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }


                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchpaymentfopostingdtls", sqlparams);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "FOPostingDtls";
                    // no_of_grp is read from the first row of the second table only when exactly
                    // two tables come back; any other count gives 0. For example, one data table
                    // plus a one-row table with no_of_grp 3 gives 3, and three tables give 0. An
                    // empty second table makes Rows[0] throw, which is reported as false through
                    // CatchMessage.
                    no_of_grp = ds.Tables.Count == 2 ? Convert.ToInt32(ds.Tables[1].Rows[0]["no_of_grp"]) : 0;
                   
                    lib_return_val = true;
                }

               
                // Returns true after any call that did not throw, with or without tables.
                lib_return_val = true;
            }

            catch (System.Exception catchEx)
            {
                lib_return_val = false;
                CatchMessage = catchEx.Message;
            }
            return lib_return_val;
        }





        /// <summary>
        /// Fetch FO Posting MemberPoayment Details
        /// Date:03-MARCH-2013
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>
        /// <param name="LsPropertyId">Property ID</param>
        /// <param name="ds">DataSet filled with out parameter</param>
        /// <param name="CatchMessage">To get Catch message, if any problem Occured.</param>
        /// <returns>
        /// True/False
        /// </returns>
        public bool FetchFOPostingMemberPaymentDetails(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string CatchMessage)
        {
            bool lib_return_val = false;

            #region parameters


            SqlParameter[] sqlparams = new SqlParameter[2];

            sqlparams[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            // The property argument is trimmed before the try, so a null argument throws to the
            // caller.
            sqlparams[0].Value = LsPropertyId.Trim();

            sqlparams[1] = new SqlParameter("@seq_id", SqlDbType.Int);
            // The sequence number a previous save copied into this instance is the lookup key.
            sqlparams[1].Value = LiSeqNo;



            #endregion


            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchFOPostingMemberPaymentDetails", sqlparams);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "FOPostingDtls";
                    lib_return_val = true;
                }

                lib_return_val = true;
            }

            catch (System.Exception catchException)
            {
                lib_return_val = false;
                CatchMessage = catchException.Message;
            }
            return lib_return_val;
        }



        /// <summary>
        /// Fetch FO Posting PaymentVoRv Details    	
        /// Date:08-JANUARY-2013 
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>
        /// <param name="LsPropertyId">Property ID</param>
        /// <param name="ds">DataSet filled with out parameter</param>
        /// <param name="CatchMessage">To get Catch message, if any problem Occured.</param>
        /// <returns>
        ///  True/False
        /// </returns>

        public bool FetchFOPostingPaymentVoRvDetails(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string CatchMessage)
        {

            bool RetVal = false;

            #region parameters

            // Calls the same procedure as FetchFOPostingDetails with a different parameter set: no
            // caller or record cap, and an extra @invoice_no.
            SqlParameter[] PmpParams = new SqlParameter[3];

            PmpParams[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            PmpParams[0].Value = LsPropertyId.Trim();

            PmpParams[1] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 30);
            PmpParams[1].Value = LsReceiptNo.Trim();
            
            PmpParams[2] = new SqlParameter("@invoice_no", SqlDbType.NVarChar, 30);
            // The receipt number is sent for @invoice_no as well; INVOICE_NO is not read here.
            PmpParams[2].Value = LsReceiptNo.Trim();

            #endregion
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchpaymentfopostingdtls", PmpParams);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "FOPostingDtls";
                    // True whenever the call did not throw, tables or not.
                    RetVal = true;
                }
                RetVal = true;
            }

            catch (System.Exception catchEx)
            {
                RetVal = false;
                CatchMessage = catchEx.Message;
            }
            return RetVal;

        }



        /// <summary>
        /// Update FO Transaction Flag	
        /// Date:08-JANUARY-2013 
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>        
        /// <param name="ReturnMessage">To get Error message, if any problem Occured.</param>
        /// <returns>
        ///  True/False
        /// </returns>

        public bool UpdateFOTransactionFlag(string ConfigPath, ref string ReturnMessage, ref string CatchMessage, string LsResponseXML, string LsPropertyID)
        {

            bool RetVal = false;

            #region parameters

            SqlParameter[] PmpParams = new SqlParameter[7];

            PmpParams[0] = new SqlParameter("@invoice_no", SqlDbType.NVarChar, 40);
            // The int invoice number goes into a 40-character text parameter, so 1234 is sent as
            // "1234".
            PmpParams[0].Value = Linvoice_no;

            PmpParams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            PmpParams[1].Value = LsPropertyID;

            PmpParams[2] = new SqlParameter("@tran_seq_no", SqlDbType.Int);
            PmpParams[2].Value = LiTranSeqNo;

            PmpParams[3] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            PmpParams[3].Direction = ParameterDirection.Output;

            PmpParams[4] = new SqlParameter("@return_status", SqlDbType.Int);
            PmpParams[4].Direction = ParameterDirection.Output;

            PmpParams[5] = new SqlParameter("@response_xml", SqlDbType.NText);
            // Response text supplied by the caller as an argument, sent as NText.
            PmpParams[5].Value = LsResponseXML;

            PmpParams[6] = new SqlParameter("@fo_err_response", SqlDbType.NVarChar, 4000);
            // Output of up to 4000 characters, appended to ReturnMessage below.
            PmpParams[6].Direction = ParameterDirection.Output;

            #endregion
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FOTransactionFlag", PmpParams);

                // Status 1 means the flag was updated; any other value returns false.
                if (Convert.ToInt32(PmpParams[4].Value) == 1)
                {
                    RetVal = true;
                }
                else
                {
                    RetVal = false;
                }

                // ReturnMessage joins the error code and the response text with one space after
                // both outcomes. With both outputs null it becomes a single space.
                ReturnMessage = Convert.ToString(PmpParams[3].Value) + " " + Convert.ToString(PmpParams[6].Value);

            }
            catch (System.Exception catchEx)
            {
                RetVal = false;
                CatchMessage = catchEx.Message;

            }

            return RetVal;

        }




        /// <summary>
        /// Failed FO Posting	
        /// Date:08-JANUARY-2013 
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>        
        /// <param name="ReturnMessage">To get Error message, if any problem Occured.</param>
        /// <returns>
        ///  True/False
        /// </returns>

        public bool FailedFOPosting(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {

            bool RetVal = false;

            #region parameters

            SqlParameter[] PmpParams = new SqlParameter[4];

            PmpParams[0] = new SqlParameter("@seq_no", SqlDbType.BigInt);
            // Keyed by the sequence number from an earlier save, and by the club id rather than
            // the property id.
            PmpParams[0].Value = LiSeqNo;

            PmpParams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            PmpParams[1].Value = LsClubId;

            PmpParams[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            PmpParams[2].Direction = ParameterDirection.Output;

            PmpParams[3] = new SqlParameter("@return_status", SqlDbType.Int);
            PmpParams[3].Direction = ParameterDirection.Output;

            #endregion
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FailedFOPosting", PmpParams);

                // Status 1 succeeds, and the error text is reported after both outcomes.
                if (Convert.ToInt32(PmpParams[3].Value) == 1)
                {
                    RetVal = true;
                }
                else
                {
                    RetVal = false;
                }
                ReturnMessage = Convert.ToString(PmpParams[2].Value);
            }
            catch (System.Exception catchEx)
            {
                RetVal = false;
                CatchMessage = catchEx.Message;

            }

            return RetVal;

        }







        /// <summary>
        /// FO XML LOG    	
        /// Date:22-MARCH-2013 
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>        
        /// <returns>
        ///  True/False
        /// </returns>

        public bool FO_XML_LOG(string ConfigPath)
        {
            // Logging call with no message parameters. The catch below discards the exception, so
            // a failure shows only as false.
            bool RetVal = false;

            #region parameters

            SqlParameter[] PmpParams = new SqlParameter[5];

            PmpParams[0] = new SqlParameter("@business_date", SqlDbType.DateTime);
            // Sent as held; the sentinel is not mapped to null.
            PmpParams[0].Value = LdtBusinessDate;

            PmpParams[1] = new SqlParameter("@source", SqlDbType.NVarChar, 10);
            // @source and @description are limited to 10 characters each, while @data is NText.
            PmpParams[1].Value = Lssource;

            PmpParams[2] = new SqlParameter("@data", SqlDbType.NText);
            PmpParams[2].Value = Lsdata;
            
            PmpParams[3] = new SqlParameter("@description", SqlDbType.NVarChar, 10);
            PmpParams[3].Value = Lsdesc;
            
            PmpParams[4] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            // The property id comes from the field, since this method takes no property argument.
            PmpParams[4].Value = LsPropertyID;

            #endregion
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FOXMLLog", PmpParams);

                
                

                RetVal = true;

            }
            catch (System.Exception)
            {
            }

            return RetVal;

        }


        #endregion

        #region common methods

        // ValidateRecord
        private bool ValidateRecord(ref string ReturnMessage)
        {

            // Starts valid and runs every check instead of stopping at the first failure, so one
            // call can report several codes.
            bool RetVal = true;
            // Codes are joined with "|". A separator is added only when the builder already holds
            // something, so two failures give "479|447" and one gives "479".
            System.Text.StringBuilder delimString = new System.Text.StringBuilder();

            if (LdtPayDate == Convert.ToDateTime("01Jan1900"))
            {
                RetVal = false;
                if (delimString.ToString().Trim() != string.Empty)
                { delimString.Append("|"); }
                delimString.Append("479");

            }

            // The sentinel takes part in this comparison. With an unset business date, any pay
            // date after the sentinel fails here; with both unset the dates are equal and this
            // check passes.
            if (LdtPayDate > LdtBusinessDate)
            {
                RetVal = false;
                if (delimString.ToString().Trim() != string.Empty)
                { delimString.Append("|"); }
                delimString.Append("698");
            }


            if (LsPaymentMode.Trim() == string.Empty)
            {
                RetVal = false;
                if (delimString.ToString().Trim() != string.Empty)
                { delimString.Append("|"); }
                delimString.Append("441");
            }

            // Every non-empty mode other than "CASH" and "CHEQ", compared after trimming and
            // case-sensitively, goes through the card checks. For example, "cash" in lower case is
            // treated as a card mode.
            if (LsPaymentMode.Trim() != string.Empty && (LsPaymentMode.Trim() != "CASH" && LsPaymentMode.Trim() != "CHEQ"))
            {
                if (LsCreditCardNo.Trim() == string.Empty)
                {
                    RetVal = false;
                    if (delimString.ToString().Trim() != string.Empty)
                    { delimString.Append("|"); }
                    delimString.Append("444");
                }

                if (LdtExpDate == Convert.ToDateTime("01Jan1900"))
                {
                    RetVal = false;
                    if (delimString.ToString().Trim() != string.Empty)
                    { delimString.Append("|"); }
                    delimString.Append("445");
                }

                // The expiry is compared with today's date at midnight, so a card expiring today
                // passes and one that expired yesterday adds a code. The unset case is excluded
                // because the check above already flagged it.
                if (LdtExpDate != Convert.ToDateTime("01Jan1900") && DateTime.Compare(LdtExpDate, DateTime.Today) < 0)
                {
                    RetVal = false;
                    if (delimString.ToString().Trim() != string.Empty)
                    { delimString.Append("|"); }
                    delimString.Append("481");
                }

                if (LsHolderName.Trim() == string.Empty)
                {
                    RetVal = false;
                    if (delimString.ToString().Trim() != string.Empty)
                    { delimString.Append("|"); }
                    delimString.Append("446");
                }
            }

            // Cheque details are required only for the exact trimmed value "CHEQ"; cash needs no
            // extra fields.
            if (LsPaymentMode.Trim() == "CHEQ")
            {
                if (LsChequeNo.Trim() == string.Empty)
                {
                    RetVal = false;
                    if (delimString.ToString().Trim() != string.Empty)
                    { delimString.Append("|"); }
                    delimString.Append("442");
                }

                if (LdtChequedate == Convert.ToDateTime("01Jan1900"))
                {
                    RetVal = false;
                    if (delimString.ToString().Trim() != string.Empty)
                    { delimString.Append("|"); }
                    delimString.Append("443");
                }
            }

            {
                // The surrounding braces have no condition, so this amount check applies to every
                // payment mode.
                if (LsReceivedAmount.Trim() == string.Empty)
                {
                    RetVal = false;
                    if (delimString.ToString().Trim() != string.Empty)
                    { delimString.Append("|"); }
                    delimString.Append("447");
                }
            }
            // ReturnMessage is written only on failure, so a passing record leaves any earlier
            // text in place.
            if (!RetVal)
            { ReturnMessage = delimString.ToString(); }

            return RetVal;
        }




        /// <summary>
        /// Save FO Failure Transaction
        /// Date:02-APRIL-2013
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>
        /// <param name="LsPropertyID">Tran Property Id</param>
        /// <param name="LsForPropertyID">Property Id</param>
        /// <param name="ReturnMessage">To get Error message, if any problem Occured.</param>
        /// <returns>
        ///  True/False
        /// </returns>

        public bool SaveFOFailureTransactions(string ConfigPath, string LsPropertyID, string LsForPropertyID, ref string ReturnMessage,ref string CatchMessage)
        {

            // Starts false; only status 1 from the procedure makes it true.
            bool RetVal = false;

            try
            {
                
                    #region parameters

                    SqlParameter[] PmpParams = new SqlParameter[7];

                    PmpParams[0] = new SqlParameter("@tran_property_id", SqlDbType.NChar, 5);
                    // Both property ids are method arguments, and LsPropertyID hides the field.
                    // Both are trimmed, so a null argument throws inside the outer try and comes
                    // back as false.
                    PmpParams[0].Value = LsPropertyID.Trim();

                    PmpParams[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                    PmpParams[1].Value = LsForPropertyID.Trim();

                    PmpParams[2] = new SqlParameter("@reference", SqlDbType.NVarChar, 30);
                    // The receipt number of this instance is the reference recorded for the failed
                    // posting.
                    PmpParams[2].Value = LsReceiptNo;

                    PmpParams[3] = new SqlParameter("@post_type", SqlDbType.NChar, 2);
                    // The post type is always the literal "FO".
                    PmpParams[3].Value = "FO";

                    PmpParams[4] = new SqlParameter("@user_code", SqlDbType.NChar, 4);
                    // The trimmed user id goes into a four-character parameter.
                    PmpParams[4].Value = LsUserId.Trim();

                    PmpParams[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    PmpParams[5].Direction = ParameterDirection.Output;

                    PmpParams[6] = new SqlParameter("@return_status", SqlDbType.Int);
                    PmpParams[6].Direction = ParameterDirection.Output;

                    #endregion
                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        { CoreCommon.GetConnectionString(ConfigPath); }
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_savefofailedata", PmpParams);

                        // Status 1 succeeds, and the error text is reported after both outcomes.
                        if (Convert.ToInt32(PmpParams[6].Value) == 1)
                        {
                            RetVal = true;
                        }
                        else
                        {
                            RetVal = false;
                        }
                        ReturnMessage = Convert.ToString(PmpParams[5].Value);
                    }
                    catch (System.Exception catchEx)
                    {
                        RetVal = false;
                        CatchMessage = catchEx.Message;

                    }

               

            }
            catch (System.Exception catchtEx)
            {
                RetVal = false;
                CatchMessage = catchtEx.Message;

            }


            return RetVal;

        }


        /// <summary>            
        /// Generate Data XML        
        /// Date :03-FEB-2014              
        /// </summary>
        /// <param name="ArgTemp">MemberSettlementDetails Object array</param>
        /// <returns>
        /// true/false
        /// </returns>
        private bool GenerateDataXML(MemberSettlementDetails[] ArgTemp, ref string CatchMessage, ref string ReturnMessage)
        {

            // Starts true; only an exception makes it false.
            bool RetVal = true;
            System.Text.StringBuilder strXML = new System.Text.StringBuilder();
            System.Text.StringBuilder DateXML = new System.Text.StringBuilder();
            System.Text.StringBuilder ConfigXML = new System.Text.StringBuilder();
            try
            {


                // Callers reach this only with a non-null array. For an empty array the second
                // test is still true, so the result is the bare wrapper
                // <main><settlement></settlement></main> and the method succeeds.
                if (ArgTemp.Length != 0 || ArgTemp != null)
                {
                    strXML.Append("<main><settlement>");


                    for (int i = 0; i < ArgTemp.Length; i++)
                    {
                        strXML.Append("<row>");
                        // trans_seq_no and row_id are written directly, while the other values are
                        // wrapped in CDATA, so characters such as < or & in a value do not break
                        // the element.
                        strXML.Append("<trans_seq_no>" + Convert.ToString(ArgTemp[i].TRANS_SEQ_NO) + "</trans_seq_no>");
                        strXML.Append("<ar_id><![CDATA[" + Convert.ToString(ArgTemp[i].AR_ID) + "]]></ar_id>");
                        strXML.Append("<ledger_seq_no><![CDATA[" + Convert.ToString(ArgTemp[i].LEDGER_SEQ_NO) + "]]></ledger_seq_no>");
                        // The same AMOUNT_SETTLE value fills both amount_setteled and
                        // settle_amount.
                        strXML.Append("<amount_setteled><![CDATA[" + Convert.ToString(ArgTemp[i].AMOUNT_SETTLE) + "]]></amount_setteled>");
                        strXML.Append("<ar_amount><![CDATA[" + Convert.ToString(ArgTemp[i].AR_AMOUNT) + "]]></ar_amount>");
                        // AR_DOC_NO of each settlement row is written as invoice_no.
                        strXML.Append("<invoice_no><![CDATA[" + Convert.ToString(ArgTemp[i].AR_DOC_NO) + "]]></invoice_no>");
                        strXML.Append("<settle_amount><![CDATA[" + Convert.ToString(ArgTemp[i].AMOUNT_SETTLE) + "]]></settle_amount>");
                        strXML.Append("<ar_date_trn><![CDATA[" + Convert.ToString(ArgTemp[i].AR_DATE_TRN) + "]]></ar_date_trn>");
                        strXML.Append("<ar_particulars><![CDATA[" + Convert.ToString(ArgTemp[i].AR_PARTICULARS) + "]]></ar_particulars>");
                        strXML.Append("<cluborbo><![CDATA[" + Convert.ToString(ArgTemp[i].CLUBorBO) + "]]></cluborbo>");
                        // row_id is the 1-based array position, so the third element gets 3.
                        strXML.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        strXML.Append("</row>");
                    }
                    strXML.Append("</settlement></main>");

                    // The finished string replaces LsXML, which SaveMemPaymentReceived then sends.
                    LsXML = strXML.ToString();
                    RetVal = true;

                }

            }
            catch (System.Exception catchEx)
            {
                CatchMessage = catchEx.Message;
                RetVal = false;

            }

            return RetVal;

        }

        /// <summary>
        /// FetchNonInvoicedData    
        /// Date:02-APR-2013   
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>  
        /// <param name="ds">Output</param>
        /// <param name="ReturnMessage">To get Error message, if any problem Occured.</param>
        /// <param name="CatchMessage">To get Catch message, if any problem Occured.</param>
        /// <returns>
        ///  True/False
        /// </returns>   

        public bool FetchNonInvoicedData(string ConfigPath, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {

            // Read-only fetch driven by member, property, date range, invoice, AR id, the five
            // SHOW_* flags, profile, caller and user.
            bool RetVal = false;

            #region parameters

            SqlParameter[] PmpParams = new SqlParameter[14];

                PmpParams[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 30);
                PmpParams[0].Value = LsMemberID;

                PmpParams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 30);
                PmpParams[1].Value = LsPropertyID;


                PmpParams[2] = new SqlParameter("@from_date", SqlDbType.NVarChar, 11);


                // Both dates pass through CoreCommon.PFDBDateFormat into text parameters, 11
                // characters for from and 30 for to. The sentinel is formatted like any other
                // date.
                PmpParams[2].Value = CoreCommon.PFDBDateFormat(LdtFromDate);


                PmpParams[3] = new SqlParameter("@to_date", SqlDbType.NVarChar, 30);
                
                PmpParams[3].Value = CoreCommon.PFDBDateFormat(LdtToDate);




                PmpParams[4] = new SqlParameter("@invoice_no", SqlDbType.Int);
                PmpParams[4].Value = Linvoice_no;

                PmpParams[5] = new SqlParameter("@ar_id", SqlDbType.NVarChar,20);
                PmpParams[5].Value = LsAr_id;



                PmpParams[6] = new SqlParameter("@invoice_type_all", SqlDbType.Char, 1);
                // Each SHOW_* flag goes into its own Char(1) parameter, so only the first
                // character of a longer value fits.
                PmpParams[6].Value = Lsalldues;
                PmpParams[7] = new SqlParameter("@invoice_type_out", SqlDbType.Char, 1);
                PmpParams[7].Value = Lsutstnd;
                PmpParams[8] = new SqlParameter("@invoice_type_invoice", SqlDbType.Char, 1);
                PmpParams[8].Value = Lsinvoice;
                PmpParams[9] = new SqlParameter("@invoice_type_renewal", SqlDbType.Char, 1);
                PmpParams[9].Value = Lsrenwals;
                PmpParams[10] = new SqlParameter("@invoice_type_package", SqlDbType.Char, 1);
                PmpParams[10].Value = Lspackages;

                PmpParams[11] = new SqlParameter("@profile_id", SqlDbType.Int);
                PmpParams[11].Value = LiProfile_Id;

            PmpParams[12] = new SqlParameter("@call_from", SqlDbType.Char, 1);
            // @call_from takes one character and @user_id five.
            PmpParams[12].Value = LsCallFrom;
            PmpParams[13] = new SqlParameter("@user_id", SqlDbType.Char, 5);
            PmpParams[13].Value = LsUserId;
            

            #endregion
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_FetchNonInvoicedData", PmpParams);

                // Expects at least seven result tables when any come back: tables 0, 1 and 6 are
                // renamed, and tables 2 to 5 keep their default names. With fewer than seven,
                // indexing throws and the catch returns false, though ds already holds the data.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "NonInvoicelistCLUB";
                    ds.Tables[1].TableName = "NonInvoicelistBO";
                    ds.Tables[6].TableName = "LockInfo";
                }
                RetVal = true;

            }
            catch (System.Exception catchEx)
            {
                RetVal = false;
                CatchMessage = catchEx.Message;
            }
            return RetVal;

        }

        /// <summary>
        /// FetchPaymentSettlements    
        /// Date:02-APR-2013   
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>  
        /// <param name="ds">Output</param>
        /// <param name="ReturnMessage">To get Error message, if any problem Occured.</param>
        /// <param name="CatchMessage">To get Catch message, if any problem Occured.</param>
        /// <returns>
        ///  True/False
        /// </returns>   

        public bool FetchPaymentSettlements(string ConfigPath, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {

            bool RetVal = false;

            #region parameters

            SqlParameter[] PmpParams = new SqlParameter[6];

            PmpParams[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 30);
            PmpParams[0].Value = LsMemberID;

            PmpParams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 30);
            PmpParams[1].Value = LsPropertyID;
            
            PmpParams[2] = new SqlParameter("@ar_id", SqlDbType.NVarChar, 20);
            PmpParams[2].Value = LsAr_id;


            PmpParams[3] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 50);
            // Receipt number and receipt date narrow the settlements fetched for this member and
            // AR id.
            PmpParams[3].Value = LsReceiptNo ;

            PmpParams[4] = new SqlParameter("@receipt_date", SqlDbType.NVarChar, 20);
            // The DateTime goes into a 20-character text parameter and is converted when the
            // command runs, sentinel included.
            PmpParams[4].Value = Ldtreceiptdate;

            PmpParams[5] = new SqlParameter("@profile_id", SqlDbType.Int);
            PmpParams[5].Value = LiProfile_Id;


            #endregion
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_FetchPaymentSettlements", PmpParams);

                if (ds.Tables.Count > 0)
                {
                    // Uses the same table name as the first table of FetchNonInvoicedData.
                    ds.Tables[0].TableName = "NonInvoicelistCLUB";
                }


                RetVal = true;

            }
            catch (System.Exception catchEx)
            {
                RetVal = false;
                CatchMessage = catchEx.Message;
            }
            return RetVal;

        }
        /// <summary>
        /// Fetch PaymentData    
        /// Date:11-APR-2013    
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>  
        /// <param name="ds">Output</param>
        /// <param name="ReturnMessage">To get Error message, if any problem Occured.</param>
        /// <param name="CatchMessage">To get Catch message, if any problem Occured.</param>
        /// <returns>
        ///  True/False
        /// </returns>   

        public bool FetchPaymentData(string ConfigPath, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {

            bool RetVal = false;

            #region parameters

            SqlParameter[] PmpParams = new SqlParameter[6];

            PmpParams[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            PmpParams[0].Value = LsMemberID;

            PmpParams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            PmpParams[1].Value = LsPropertyID;
            
            PmpParams[2] = new SqlParameter("@from_date", SqlDbType.DateTime);
            // Both dates are sent as held; unset dates go as the sentinel, not null.
            PmpParams[2].Value = LdtFromDate;

            PmpParams[3] = new SqlParameter("@till_date",SqlDbType.DateTime);
            PmpParams[3].Value = LdtToDate;

            PmpParams[4] = new SqlParameter("@invoice_no", SqlDbType.Int);
            PmpParams[4].Value = Linvoice_no;

            PmpParams[5] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 30);
            PmpParams[5].Value = LsReceiptNo;

            #endregion
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_FetchPaymentData", PmpParams);

                if (ds.Tables.Count > 0)
                {
                    // The first table is renamed PaymentData; True is returned whenever the call
                    // did not throw.
                    ds.Tables[0].TableName = "PaymentData";
                }
                RetVal = true;

            }
            catch (System.Exception catchEx)
            {
                RetVal = false;
                CatchMessage = catchEx.Message;
            }
            return RetVal;

        }
      

         /// <summary>            
        /// Generate Void Reverse Data XML        
        /// Date :16-APR-2013           
        /// </summary>
        /// <param name="ArgTemp">PaymentDetails Object array</param>
        /// <returns>
        /// true/false
        /// </returns>
        private bool GenerateVoidReverseDataXML(PaymentDetails[] ArgTemp, ref string CatchMessage, ref string ReturnMessage)
        {

            // Starts true, so an empty array returns true without building anything.
            bool RetVal = true;
            System.Text.StringBuilder strXML = new System.Text.StringBuilder();
            System.Text.StringBuilder DateXML = new System.Text.StringBuilder();
            System.Text.StringBuilder ConfigXML = new System.Text.StringBuilder();

            try
            {


                // A null array throws on Length and returns false with CatchMessage set. An empty
                // array returns true without touching LsXML, so SaveMemPaymentVoidReverse then
                // sends the previous LsXML, or null on a fresh instance.
                if (ArgTemp.Length != 0)
                {
                    strXML.Append("<main><payment>");


                    for (int i = 0; i < ArgTemp.Length; i++)
                    {



                        strXML.Append("<row>");
                        strXML.Append("<ar_id><![CDATA[" + Convert.ToString(ArgTemp[i].AR_ID) + "]]></ar_id>");
                        // SEQ_NO of each element becomes ledger_seq_no, and INVOICE_NO is written
                        // as its integer text, "0" when unset.
                        strXML.Append("<ledger_seq_no><![CDATA[" + Convert.ToString(ArgTemp[i].SEQ_NO) + "]]></ledger_seq_no>");
                    
                        strXML.Append("<invoice_no><![CDATA[" + Convert.ToString(ArgTemp[i].INVOICE_NO) + "]]></invoice_no>");
                        // vr and settled carry each element's VOID_REVERSE and SETTLED strings, so
                        // one call can mix voids and reversals row by row.
                        strXML.Append("<vr><![CDATA[" + Convert.ToString(ArgTemp[i].VOID_REVERSE) + "]]></vr>");
                        strXML.Append("<settled><![CDATA[" + Convert.ToString(ArgTemp[i].SETTLED) + "]]></settled>");
                        // row_id is the 1-based array position.
                        strXML.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        strXML.Append("</row>");

                    }
                    strXML.Append("</payment></main>");

                    // The result replaces LsXML, which the caller sends as @xml_details.
                    LsXML = strXML.ToString();

                    RetVal = true;

                }

            }
            catch (System.Exception ex)
            {
                CatchMessage = ex.Message;
                RetVal = false;

            }
            return RetVal;

        }




             

        /// <summary>
        /// Save Member Payment Void Reverse    
        /// Date:23-APR-2013
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>
        /// <param name="LsPropertyID">Club ID of the Current Club</param>
        /// <param name="ArgsObj">Payment rows to void or reverse</param>
        /// <param name="ReturnMessage">To get Error message, if any problem Occured.</param>
        /// <returns>
        ///  True/False
        /// </returns>
        public bool SaveMemPaymentVoidReverse(string ConfigPath, string LsPropertyID,PaymentDetails[] ArgsObj, ref string LsSeqidfo, ref string ReturnMessage, ref string CatchMessage)
        {

            // Starts false; a failed XML build skips the procedure and leaves it false.
            bool RetVal = false;

            try
            {
                // The rows are serialized first, and no ValidateRecord call is made. The procedure
                // receives only member, property, XML, user and terminal as inputs; everything
                // else is output.
                if (GenerateVoidReverseDataXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
                {
                    #region parameters

                    SqlParameter[] PmpParams = new SqlParameter[12];

                    PmpParams[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
                    PmpParams[0].Value = LsMemberID;

                    PmpParams[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                    // The argument, which hides the field of the same name, is sent as the
                    // property.
                    PmpParams[1].Value = LsPropertyID;


                    PmpParams[2] = new SqlParameter("@xml_details", SqlDbType.NText);
                  
                    // Trimmed XML is sent, or null when blank.
                    if (LsXML.Trim() != "")
                    { PmpParams[2].Value = LsXML.Trim(); }
                    else { PmpParams[2].Value = System.DBNull.Value; }




                    PmpParams[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                    PmpParams[3].Value = LsUserId;

                    PmpParams[4] = new SqlParameter("@term_id", SqlDbType.VarChar, 50);
                    PmpParams[4].Value = LsTerm_ID;


                    #endregion

                    PmpParams[5] = new SqlParameter("@foinstall", SqlDbType.Char, 1);
                    PmpParams[5].Direction = ParameterDirection.Output;


                    PmpParams[6] = new SqlParameter("@main_seq_no", SqlDbType.Int);
                    PmpParams[6].Direction = ParameterDirection.Output;


                    PmpParams[7] = new SqlParameter("@Receipt_no", SqlDbType.Int);
                    // @Receipt_no is an Int output here, and like @main_seq_no its value is not
                    // read back.
                    PmpParams[7].Direction = ParameterDirection.Output;

                    PmpParams[8] = new SqlParameter("@seqno_forfo", SqlDbType.NVarChar, 100);
                    PmpParams[8].Direction = ParameterDirection.Output;

                    PmpParams[9] = new SqlParameter("@settled_data", SqlDbType.NVarChar, 1000);
                    PmpParams[9].Direction = ParameterDirection.Output;

                    PmpParams[10] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    PmpParams[10].Direction = ParameterDirection.Output;

                    PmpParams[11] = new SqlParameter("@return_status", SqlDbType.Int);
                    PmpParams[11].Direction = ParameterDirection.Output;

                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        { CoreCommon.GetConnectionString(ConfigPath); }
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_voidreverse_Payments", PmpParams);

                        // Status 1 succeeds. Only three outputs are copied on success, and
                        // ReturnMessage gets the error text after both outcomes.
                        if (Convert.ToInt32(PmpParams[11].Value) == 1)
                        {
                            RetVal = true;

                            LsFOInstall = Convert.ToString(PmpParams[5].Value);
                            // LsSeqidfo is a ref argument, not a field, so the caller receives the
                            // @seqno_forfo text directly, up to 100 characters.
                            LsSeqidfo = Convert.ToString(PmpParams[8].Value);
                            // The settled data is kept on the instance, readable through
                            // SETTLED_DATA.
                            LsSettled_data = Convert.ToString(PmpParams[9].Value);
                        }
                        else
                        {
                            RetVal = false;
                        }

                        ReturnMessage = Convert.ToString(PmpParams[10].Value);

                    }
                    catch (System.Exception catchEx)
                    {
                        RetVal = false;
                        CatchMessage = catchEx.Message;

                    }
                }//Generate Void Reverse XML

            }
            catch (System.Exception catchtEx)
            {
                RetVal = false;
                CatchMessage = catchtEx.Message;

            }

            return RetVal;

        }



        /// <summary>            
        /// Generate Fee Mapped XML        
        /// Date :13-may-2013              
        /// </summary>
        /// <param name="ArgFeeMappedObj">PaymentDetails Object array</param>
        /// <returns>
        /// true/false
        /// </returns>
        private bool GenerateFeeMappedXML(PaymentDetails[] ArgFeeMappedObj, ref string CatchMessage, ref string ReturnMessage)
        {

            // Starts false, so an empty array returns false and SaveMemPayment stops before
            // validation.
            bool RetVal = false;
            System.Text.StringBuilder strXML = new System.Text.StringBuilder();

            System.Text.StringBuilder DateXML = new System.Text.StringBuilder();
            System.Text.StringBuilder ConfigXML = new System.Text.StringBuilder();
            System.Text.StringBuilder delimString = new System.Text.StringBuilder();
            System.Text.StringBuilder DataString = new System.Text.StringBuilder();
            System.Text.StringBuilder desrows = new System.Text.StringBuilder();
            int validcount= 0;

            try
            {


                // A null array throws here; the catch stores the message and returns false.
                if (ArgFeeMappedObj.Length != 0)
                {
                    strXML.Append("<main><feemapped>");


                    for (int i = 0; i < ArgFeeMappedObj.Length; i++)
                    {
                        // Convert.ToString on a string returns it unchanged, so only elements
                        // whose FEE_TYPE was set to null are skipped. A null element throws and
                        // ends the build with false. property_id and fee_type are written without
                        // CDATA.
                        if (Convert.ToString(ArgFeeMappedObj[i].FEE_TYPE) != null)
                        {
                            validcount = validcount +1;
                            strXML.Append("<row>");
                            strXML.Append("<property_id>" + Convert.ToString(ArgFeeMappedObj[i].PROPERTY_ID) + "</property_id>");
                            strXML.Append("<fee_type>" + Convert.ToString(ArgFeeMappedObj[i].FEE_TYPE) + "</fee_type>");
                            // row_id counts rows written, not array positions, so numbering stays
                            // contiguous: fee types A, null, C produce rows 1 and 2.
                            strXML.Append("<row_id>" + Convert.ToString(validcount) + "</row_id>");
                            strXML.Append("</row>");
                        }
                    }
                    strXML.Append("</feemapped></main>");

                    // Stored for SaveMemPayment, which sends it as @xml_fee_details.
                    LsXMLFeeMapped = strXML.ToString();

                    RetVal = true;

                }

            }
            catch (System.Exception catchEx)
            {
                CatchMessage = catchEx.Message;
                RetVal = false;

            }

            return RetVal;

        }



        /// <summary>
        /// Fetch Tax Value    	
        /// Date:11-JULY-2017 
        /// </summary>
        /// <param name="ConfigPath">Path of the Config file</param>
        /// <param name="ds">DataSet filled with out parameter</param>
        /// <param name="ReturnMessage">To get Error message, if any problem Occured.</param>
        /// <returns>
        ///  True/False
        /// </returns>


        public bool FetchTaxValue(string ConfigPath, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {

            // Needs PROPERTY_ID, CHARGE_CODE and GROSS_PAY set beforehand. CHARGE_CODE may come
            // from an earlier save's output.
            bool RetVal = false;

            #region parameters


            SqlParameter[] PmpParams = new SqlParameter[4];

            PmpParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 30);
            PmpParams[0].Value = LsPropertyID;

            PmpParams[1] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 30);
            PmpParams[1].Value = LsChargeCode;

            PmpParams[2] = new SqlParameter("@grosvalue", SqlDbType.Money);
            PmpParams[2].Value = ldblGross;

            PmpParams[3] = new SqlParameter("@taxvalue", SqlDbType.Money);
            // Declared as an output, but the tax is taken from the result set instead and this
            // parameter's value is not read.
            PmpParams[3].Direction = ParameterDirection.Output;


            #endregion
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
               
               
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_FetchTaxValue", PmpParams);

                if (ds.Tables.Count > 0)
                {
                     ldblTax = Convert.ToDouble(ds.Tables[0].Rows[0][0]);
                   
                    RetVal = true;
                }
                else
                {
                    // Returns false when no table comes back, without setting either message.
                    RetVal = false;
                }

            }
            catch (System.Exception catchEx)
            {
                RetVal = false;
                CatchMessage = catchEx.Message;
            }
            return RetVal;

        }
	  
	   



        #endregion
    }
}
