/*
 * Holds one member settlement line as plain fields behind get/set properties, with no methods
 * beyond the empty constructor. Values are kept exactly as assigned: nothing is parsed, rounded or
 * checked. Unset members read as zero, an empty string, or the date text set below.
 */
namespace WebClub.CORE.Members
{
    public class MemberSettlementDetails
    {
        /// <summary>
        /// Numbers default to 0, so a reader cannot tell an unset value from an explicit 0.
        /// </summary>
        int Litrans_seq_no = 0;
        int Liar_doc_no = 0;
        /// <summary>
        /// Amounts are double, so decimal money values are held in binary floating point. For
        /// example, 0.1 plus 0.2 gives 0.30000000000000004, so sums built from these are not exact
        /// to the cent.
        /// </summary>
        double Ldblar_amount=0;
        double Ldblar_amount_os = 0;
        /// <summary>
        /// The transaction date is a string, not a DateTime, and defaults to the text 1900-01-01.
        /// Callers parse it themselves, and any format written in comes back unchanged.
        /// </summary>
        string Ldtar_date_trn = "1900-01-01";
        string Lsar_particulars = string.Empty;
        string Lsmember_id = string.Empty;
        string Lsar_id = string.Empty;
        string Lsproperty_id = string.Empty;
        string Lsprocessed = string.Empty;
        int Liar_bill_no = 0;
        string Lsar_trans_type = string.Empty;

        /// <summary>
        /// This second group of values is stored the same way as the first. No field depends on
        /// another, so any subset can be set in any order.
        /// </summary>
        int Liledger_seqno = 0;
        int Liinvoice_no = 0;
        double Ldblamount_settle = 0;
        double Ldblamount_paid = 0;
        string LsCluborBO = string.Empty;
  
        public MemberSettlementDetails()
        {
            
        }

        /// <summary>
        /// Returns the stored date text as given; a null assigned here is returned as null, because
        /// the setter does no checks.
        /// </summary>
        public string AR_DATE_TRN
        {
            get
            {
                return Ldtar_date_trn;
            }
            set
            {
                Ldtar_date_trn = value;
            }
        }
        /// <summary>
        /// Getter/Setter - AR_Trans_Seqno
        /// </summary>
        public int TRANS_SEQ_NO
        {
            get
            {
                return Litrans_seq_no;
            }
            set
            {
                Litrans_seq_no = value;
            }
        }
        /// <summary>
        /// Getter/Setter - AR_Doc_No
        /// </summary>
        public int AR_DOC_NO
        {
            get
            {
                return Liar_doc_no;
            }
            set
            {
                Liar_doc_no = value;
            }
        }
        /// <summary>
        /// Getter/Setter - AR_Particulars
        /// </summary>
        public string AR_PARTICULARS
        {
            get
            {
                return Lsar_particulars;
            }
            set
            {
                Lsar_particulars = value;
            }
        }
        /// <summary>
        /// Getter/Setter - AR_Amount
        /// </summary>
        public double AR_AMOUNT
        {
            get
            {
                return Ldblar_amount;
            }
            set
            {
                Ldblar_amount = value;
            }
        }
        /// <summary>
        /// Getter/Setter - AR_Amount_OS
        /// </summary>
        public double AR_AMOUNT_OS
        {
            // AR_AMOUNT and AR_AMOUNT_OS are separate stored values, and neither is computed from
            // AMOUNT_PAID or AMOUNT_SETTLE.
            get
            {
                return Ldblar_amount_os;
            }
            set
            {
                Ldblar_amount_os = value;
            }
        }
        /// <summary>
        /// Getter/Setter - Member_Id
        /// </summary>
        public string MEMBER_ID
        {
            get
            {
                return Lsmember_id;
            }
            set
            {
                Lsmember_id = value;
            }
        }
        /// <summary>
        /// Getter/Setter - AR_Id
        /// </summary>
        public string AR_ID
        {
            get
            {
                return Lsar_id;
            }
            set
            {
                Lsar_id = value;
            }
        }
        /// <summary>
        /// Getter/Setter - Ar_PropertyId
        /// </summary>
        public string PROPERTY_ID
        {
            get
            {
                return Lsproperty_id;
            }
            set
            {
                Lsproperty_id = value;
            }
        }
        /// <summary>
        /// Getter/Setter - Ledger_Seqno
        /// </summary>
        public int LEDGER_SEQ_NO
        {
            get
            {
                return Liledger_seqno;
            }
            set
            {
                Liledger_seqno = value;
            }
        }
        /// <summary>
        /// Getter/Setter - Invoice_No
        /// </summary>
        public int INVOICE_NO
        {
            get
            {
                return Liinvoice_no;
            }
            set
            {
                Liinvoice_no = value;
            }
        }
        /// <summary>
        /// Getter/Setter - Amount_Settle
        /// </summary>
        public double AMOUNT_SETTLE
        {
            get
            {
                return Ldblamount_settle;
            }
            set
            {
                Ldblamount_settle = value;
            }
        }
        /// <summary>
        /// Getter/Setter - AR_Trans_Type
        /// </summary>
        public string AR_TRANS_TYPE
        {
            get
            {
                return Lsar_trans_type;
            }
            set
            {
                Lsar_trans_type = value;
            }
        }
        /// <summary>
        /// Getter/Setter - AR_Bill_No
        /// </summary>
        public int AR_BILL_NO
        {
            get
            {
                return Liar_bill_no;
            }
            set
            {
                Liar_bill_no = value;
            }
        }
        /// <summary>
        /// Getter/Setter - Amount_Paid
        /// </summary>
        public double AMOUNT_PAID
        {
            get
            {
                return Ldblamount_paid;
            }
            set
            {
                Ldblamount_paid = value;
            }
        }
        /// <summary>
        /// Getter/Setter - CLUBorBO
        /// </summary>
        public string CLUBorBO
        {
            // Free text with no check on allowed values; it defaults to an empty string.
            get
            {
                return LsCluborBO;
            }
            set
            {
                LsCluborBO = value;
            }
        }
    }
}
