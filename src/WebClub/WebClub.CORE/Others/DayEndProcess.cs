/*
 * Runs a club property's day-end steps against SQL Server stored procedures. Each public method
 * builds a SqlParameter array from this object's property fields or from its own arguments. It
 * loads the shared connection string from ConfigPath only while CoreCommon.CONNECTION_STRING is
 * empty, runs one procedure, and turns an output status or a result-set check into a bool, passing
 * text back through ref strings. Fetches such as FetchARTransactiondata and FetchGLTransactiondata
 * rename result tables so the Generate*XML builders can read them by name and leave XML in fields
 * read through ARPOSTINGXML, GUESTLEDGERPOSTINGXML and GLPOSTINGXML. DayEndLog writes progress
 * rows through DayEndLogSave by overwriting the logging properties of the object it receives,
 * usually this.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;
using System.Web;
using Newtonsoft.Json;

namespace WebClub.CORE.Others
{
    /// <summary>
    /// One instance carries both the inputs for its next call and values left behind by earlier
    /// calls: SEQ_NO from ProcessSubscriptionPosting, the three XML strings, and the logging fields
    /// that DayEndLog rewrites. Reusing an instance across steps therefore depends on the order of
    /// calls, and a property set before a logged step may hold different data afterwards.
    /// </summary>
    public class DayEndProcess
    {
        private int LiTranSeqNo;
        private int LiSeqNo;
        private int Lsprocessid = 0;
        /// <summary>
        /// Every DayEndLog call in this class passes 1 as the sub-process id, so this value only
        /// varies if a caller sets SUB_PROCESS_ID and then calls DayEndLogSave directly.
        /// </summary>
        private int Lssub_processid = 0;
        /// <summary>
        /// The seqno logged beside the process id. The DayEndLog calls pair 2 with process 1, 4
        /// with process 2, 6 with processes 3 and 4, 8 with process 5 and 10 with process 6.
        /// </summary>
        private int Lsseqno = 0;
        /// <summary>
        /// This field and the five counters and amounts that follow, through Lsres_cr_amount, are
        /// sent to the database only by SaveIfXferLog. That method sends the double amounts as
        /// SqlDbType.Money, and all of them default to zero, so an unset figure is written as 0.
        /// </summary>
        private int Lstran_count = 0;
        private double Lsdr_amount = 0;
        private double Lscr_amount = 0;
        private int Lsmodule_id = 0;
        private int Lsres_tran_count = 0;
        private double Lsres_dr_amount = 0;
        private double Lsres_cr_amount = 0;
        private int Lsmax_rec_post_to_fo = 0;
        /// <summary>
        /// This field and the AR and CCA values declared after it are reachable only through their
        /// properties. GenerateARPostingXML takes the same-named values from each DataRow of
        /// ARTransactiondata, not from these fields.
        /// </summary>
        private System.DateTime Ldtar_date_trn;
        private decimal Llar_amount = 0;
        private System.DateTime Ldtar_date_updated;
        private int Litrans_seq_no = 0;
        private decimal Llcca_amount = 0;
        private decimal Llcca_amount_recvd = 0;
        private decimal Lsfx_amount = 0;
        private int? IntBatch_no = null;

        #region Variables
        private string LsMailType = string.Empty;
        private System.DateTime LdtBuisinessdate = Convert.ToDateTime("01Jan1900");
        /// <summary>
        /// This string and the next are the two bounds FetchRecordsDayendLogs passes as DateTime
        /// parameters. SqlClient converts the text when the command runs, so each must hold text it
        /// can read as a date, or the call fails into that method's catch.
        /// </summary>
        private string LsBuisinessdatefrom = "01Jan1900";
        private string LsBuisinessdateto = "01Jan1900";
        /// <summary>
        /// Default property id for most calls. CheckBackDatedTransactions, CentralGSTPosting,
        /// FetchDataForGL_ARInterfaceAmountCheck and SaveEInvoiceingData take a same-named argument
        /// that shadows it. DayEndLog overwrites it with whatever property id it is handed.
        /// </summary>
        private string LsPropertyID = string.Empty;
        private string LsTermID = string.Empty;
        private string Lssource = string.Empty;
        private string Lsdesc = string.Empty;
        private string Lsdata = string.Empty;
        private string LsSeqNo = string.Empty;
        private string LsMenu_id = string.Empty;
        private string Liinvoice_no = string.Empty;
        private string LsCaller = string.Empty;
        private string Lsprocess_desc = string.Empty;
        /// <summary>
        /// STATUS is separate from PROCESS_STATUS. Both log writers, DayEndLogSave and
        /// CreateDayEndLog, send PROCESS_STATUS, not this field.
        /// </summary>
        private string Lsstatus = string.Empty;
        /// <summary>
        /// The transfer date and transfer user below are sent only by SaveIfXferLog. The date
        /// starts from a parse of the string, like the business date.
        /// </summary>
        private System.DateTime Lsxfer_date = Convert.ToDateTime("01jan1900");
        private string Lsxfer_by = string.Empty;
        private string retransfer_flag = string.Empty;
        private string LsXmlPostArPostingData = string.Empty;
        private string Lsar_id = string.Empty;
        private string Lsar_trans_type = string.Empty;
        private string Lsar_doc_no = string.Empty;
        private string Lsar_particulars = string.Empty;
        private string Lsar_created_by = string.Empty;
        private string Lsar_input_by = string.Empty;
        private string Lscca_form_ind = string.Empty;
        private string Lsar_particulars_long = string.Empty;
        private string Lsfx_code = string.Empty;
        /// <summary>
        /// String process id used only by CreateDayEndLog. DayEndLogSave uses the integer
        /// Lsprocessid instead.
        /// </summary>
        private string Lsprocess_id = string.Empty;
        private string Lsprocess_status = string.Empty;
        /// <summary>
        /// Remarks text shared by CreateDayEndLog and DayEndLogSave. It is also overwritten by
        /// every DayEndLog call.
        /// </summary>
        private string Lsremarks = string.Empty;
        /// <summary>
        /// Holds the last XML built by GenerateARPostingXML. It is assigned only after a build
        /// completes, so a failed build leaves the previous value in place.
        /// </summary>
        private string LsARPostingxml = string.Empty;
        /// <summary>
        /// Holds the last XML built by GenerateARGLXML, read through GUESTLEDGERPOSTINGXML.
        /// </summary>
        private string LsGuestLedgetPostingxml = string.Empty;
        /// <summary>
        /// Holds the last XML built by GenerateGLLXML, read through GLPOSTINGXML.
        /// </summary>
        private string LsGLPostingxml = string.Empty;

        private string LsUser_id = string.Empty;
        private string LsBusinessDate = string.Empty;
        private string LsErrorDetails = string.Empty;
        private string Lsmodulename = string.Empty;
        #endregion  

        // Constructor
        public DayEndProcess()
        {
        }

        //property
        public int PROCESSID
        {
            get { return Lsprocessid; }
            set { Lsprocessid = value; }
        }

        public string PROCESS_DESC
        {
            get { return Lsprocess_desc; }
            set { Lsprocess_desc = value; }
        }
        public int SUB_PROCESS_ID
        {
            get { return Lssub_processid; }
            set { Lssub_processid = value; }
        }
        public int SEQNO
        {
            get { return Lsseqno; }
            set { Lsseqno = value; }
        }
        public string STATUS
        {
            get { return Lsstatus; }
            set { Lsstatus = value; }
        }
        public string PROPERTY_ID
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }
        }

        public DateTime BUISINESS_DATE
        {
            get { return LdtBuisinessdate; }
            set { LdtBuisinessdate = value; }
        }
        public string RETRANSFER_FLAG
        {
            get { return retransfer_flag; }
            set { retransfer_flag = value; }
        }

        public string CALLER
        {
            get { return LsCaller; }
            set { LsCaller = value; }
        }
        public string BUISINESS_DATE_FROM
        {
            get { return LsBuisinessdatefrom; }
            set { LsBuisinessdatefrom = value; }
        }
        public string BUISINESS_DATE_TO
        {
            get { return LsBuisinessdateto; }
            set { LsBuisinessdateto = value; }
        }
        public string TERM_ID
        {
            get { return LsTermID; }
            set { LsTermID = value; }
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
        public string SEQ_NO
        {
            get { return LsSeqNo; }
            set { LsSeqNo = value; }
        }
        public string INVOICE_NO
        {
            get { return Liinvoice_no; }
            set { Liinvoice_no = value; }
        }
        public string MENU_ID
        {
            get { return LsMenu_id; }
            set { LsMenu_id = value; }
        }
        public DateTime XFER_DATE
        {
            get { return Lsxfer_date; }
            set { Lsxfer_date = value; }
        }
        public string XFER_BY
        {
            get { return Lsxfer_by; }
            set { Lsxfer_by = value; }
        }

        public int TRANS_COUNT
        {
            get { return Lstran_count; }
            set { Lstran_count = value; }
        }

        public double DR_AMOUNT
        {
            get { return Lsdr_amount; }
            set { Lsdr_amount = value; }
        }

        public double CR_AMOUNT
        {
            get { return Lscr_amount; }
            set { Lscr_amount = value; }
        }

        public int MODULE_ID
        {
            get { return Lsmodule_id; }
            set { Lsmodule_id = value; }
        }

        public int RES_TRANS_COUNT
        {
            get { return Lsres_tran_count; }
            set { Lsres_tran_count = value; }
        }

        public double RES_DR_AMOUNT
        {
            get { return Lsres_dr_amount; }
            set { Lsres_dr_amount = value; }
        }

        public double RES_CR_AMOUNT
        {
            get { return Lsres_cr_amount; }
            set { Lsres_cr_amount = value; }
        }

        public int MAX_REC_POST_TO_FO
        {
            get { return Lsmax_rec_post_to_fo; }
            set { Lsmax_rec_post_to_fo = value; }
        }

        /// <summary>
        /// Collects the business dates still needing processing into old_dates and returns whether
        /// any are pending. With retransfer_flg other than "N" it skips the database, appends
        /// date_business, which is null if left at its default, and returns true. With "N" it runs
        /// clb_check_backdated_trans, and the row count of the first result table finally decides
        /// the result. old_dates must be a non-null list, or Add throws into the catch.
        /// </summary>
        public bool CheckBackDatedTransactions(string ConfigPath, string call_from, string LsPropertyID, string LsUser_id, ref List<string> old_dates,ref string CatchMessage, string retransfer_flg = "N", string date_business = null)
        {
            bool Llretains_status = false;
            DataSet Ldtsdatatofetch = new DataSet();
            SqlParameter[] Losparastofetch = new SqlParameter[5];
            // Property and user values come from the method's arguments, which shadow the fields
            // of the same names. The instance's PROPERTY_ID and USER_ID play no part in this
            // query.
            Losparastofetch[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparastofetch[0].Value = LsPropertyID;
            Losparastofetch[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 5);
            Losparastofetch[1].Value = LsUser_id;
            Losparastofetch[2] = new SqlParameter("@call_from", SqlDbType.Char, 3);
            Losparastofetch[2].Value = call_from;
            Losparastofetch[3] = new SqlParameter("@ret_status", SqlDbType.Int);
            Losparastofetch[3].Direction = ParameterDirection.Output;
            Losparastofetch[4] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            Losparastofetch[4].Direction = ParameterDirection.Output;
            try
            {
                // Exact, case-sensitive comparison: "n" or an empty string takes the retransfer
                // path without touching the database.
                if (retransfer_flg == "N")
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    Ldtsdatatofetch = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_check_backdated_trans", Losparastofetch);

                    // Output values are read after execution. If the procedure leaves @ret_status
                    // unset, its Value is DBNull and Convert.ToInt32 throws, which ends in the
                    // catch with a false result.
                    if (Convert.ToInt32(Losparastofetch[3].Value) == 1)
                        Llretains_status = true;
                    else
                        Llretains_status = false;

                    CatchMessage = Convert.ToString(Losparastofetch[4].Value);

                    // The row check overrides the output status. For example, @ret_status 0 with
                    // two rows returned gives true and two dates added, while @ret_status 1 with
                    // no rows gives false. A dataset with no tables makes Tables[0] throw into the
                    // catch.
                    if (Ldtsdatatofetch != null && Ldtsdatatofetch.Tables[0].Rows.Count > 0)
                    {
                        Llretains_status = true;
                        foreach (DataRow rwou in Ldtsdatatofetch.Tables[0].Rows)
                        {
                            // Dates are appended as text through Convert.ToString, so a DateTime
                            // column follows the current culture's date format and a DBNull value
                            // becomes an empty string.
                            old_dates.Add(Convert.ToString(rwou["date_business"]));
                        }
                    }
                    else
                    {
                        CatchMessage = (CatchMessage != "" ? CatchMessage : "");
                        // This log call passes the method's own property and user arguments, so
                        // PROPERTY_ID, USER_ID and the logging fields of this instance are
                        // replaced by it.
                        DayEndLog(this, LsPropertyID, LsUser_id, 4, "Check Backdated Transactions", 1, "No Backdated Transaction Present" + CatchMessage, 6, "E");
                        Llretains_status = false;
                    }
                }
                else
                {
                    // Retransfer path: the caller supplies the single date to process and no
                    // status or message is read from the database.
                    Llretains_status = true;
                    old_dates.Add(date_business);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged under process 4, seqno 6 with status "F", and the exception
                // message is returned through CatchMessage.
                DayEndLog(this, LsPropertyID, LsUser_id, 4, "AR Posting", 1, "AR data fetch exception- " + Convert.ToString(ex.Message), 6, "F");
                Llretains_status = false;
                CatchMessage = ex.Message;
            }
            return Llretains_status;
        }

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
        public int? BATCH_NO 
        {
            get { return IntBatch_no; }
            set { IntBatch_no = value; }
        }
        public string REMARKS
        {
            get { return Lsremarks; }
            set { Lsremarks = value; }
        }
        public string AR_ID
        {
            get { return Lsar_id; }
            set { Lsar_id = value; }
        }
        public DateTime AR_DATE_TRN
        {
            get { return Ldtar_date_trn; }
            set { Ldtar_date_trn = value; }
        }
        public string AR_TRANS_TYPE
        {
            get { return Lsar_trans_type; }
            set { Lsar_trans_type = value; }
        }
        public string AR_DOC_NO
        {
            get { return Lsar_doc_no; }
            set { Lsar_doc_no = value; }
        }
        public string AR_PARTICULARS
        {
            get { return Lsar_particulars; }
            set { Lsar_particulars = value; }
        }
        public decimal AR_AMOUNT
        {
            get { return Llar_amount; }
            set { Llar_amount = value; }
        }
        public string AR_CREATED_BY
        {
            get { return Lsar_created_by; }
            set { Lsar_created_by = value; }
        }
        public string AR_INPUT_BY
        {
            get { return Lsar_input_by; }
            set { Lsar_input_by = value; }
        }
        public DateTime AR_DATE_UPDATED
        {
            get { return Ldtar_date_updated; }
            set { Ldtar_date_updated = value; }
        }
        public int TRANS_SEQ_NO
        {
            get { return Litrans_seq_no; }
            set { Litrans_seq_no = value; }
        }
        public string CCA_FORM_IND
        {
            get { return Lscca_form_ind; }
            set { Lscca_form_ind = value; }
        }
        public decimal CCA_AMOUNT
        {
            get { return Llcca_amount; }
            set { Llcca_amount = value; }
        }
        public decimal CCA_AMOUNT_RECVD
        {
            get { return Llcca_amount_recvd; }
            set { Llcca_amount_recvd = value; }
        }
        public string AR_PARTICULARS_LONG
        {
            get { return Lsar_particulars_long; }
            set { Lsar_particulars_long = value; }
        }
        public string FX_CODE
        {
            get { return Lsfx_code; }
            set { Lsfx_code = value; }
        }
        public decimal FX_AMOUNT
        {
            get { return Lsfx_amount; }
            set { Lsfx_amount = value; }
        }
        public string USER_ID
        {
            get { return LsUser_id; }
            set { LsUser_id = value; }
        }
        public string ARPOSTINGXML
        {
            get { return LsARPostingxml; }
            set { LsARPostingxml = value; }
        }

        public string GUESTLEDGERPOSTINGXML
        {
            get { return LsGuestLedgetPostingxml; }
            set { LsGuestLedgetPostingxml = value; }
        }

        public string GLPOSTINGXML
        {
            get { return LsGLPostingxml; }
            set { LsGLPostingxml = value; }
        }


        //method
        public bool FetchARTransactiondata(string ConfigPath, ref DataSet ds, ref string CatchMessage, int batch_no, string mode)
        {
            // Fetches one AR batch through clb_Fetchprocess_ar_transaction, using PROPERTY_ID,
            // TERM_ID, USER_ID, BUISINESS_DATE and RETRANSFER_FLAG plus the batch_no and mode
            // arguments. The DataSet goes back through ds. The shape of the result picks the path:
            // a single table is treated as a status row only. Five or more tables are renamed so
            // GenerateARPostingXML and GenerateARGLXML can read ARTransactiondata,
            // GuestLedgerdata, Settlementdata and AccountDetails by name.
            bool Llretains_status = false;
            SqlParameter[] Losparastofetch = new SqlParameter[7];
            Losparastofetch[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparastofetch[0].Value = LsPropertyID;
            Losparastofetch[1] = new SqlParameter("@term_id", SqlDbType.NVarChar, 5);
            Losparastofetch[1].Value = LsTermID;
            Losparastofetch[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 5);
            Losparastofetch[2].Value = LsUser_id;
            Losparastofetch[3] = new SqlParameter("@business_date", SqlDbType.DateTime);
            Losparastofetch[3].Value = LdtBuisinessdate;
            Losparastofetch[4] = new SqlParameter("@retransfer_flag", SqlDbType.NVarChar,2);
            Losparastofetch[4].Value = retransfer_flag;
            Losparastofetch[5] = new SqlParameter("@batch_no", SqlDbType.Int);
            Losparastofetch[5].Value = batch_no;
            Losparastofetch[6] = new SqlParameter("@mode", SqlDbType.NVarChar, 2);
            Losparastofetch[6].Value = mode;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_Fetchprocess_ar_transaction", Losparastofetch);
                // Status-only reply: a return_status of 1 gives true and any other value gives
                // false, with error_code copied in both cases. It returns before any renaming and
                // needs at least one row.
                if (ds.Tables.Count == 1)
                {
                    if (Convert.ToInt32(ds.Tables[0].Rows[0]["return_status"]) == 1)
                    {  Llretains_status = true;
                        CatchMessage = Convert.ToString(ds.Tables[0].Rows[0]["error_code"]);
                    }
                    else
                    { 
                        Llretains_status = false;
                        CatchMessage = Convert.ToString(ds.Tables[0].Rows[0]["error_code"]);
                    }
                    return Llretains_status;
                }

                // Tables are named by position, so the procedure must return AR transactions,
                // guest ledger, settlement, account details and status in that order. Any tables
                // after the fifth keep their default names.
                if (ds.Tables.Count > 4)
                {
                    ds.Tables[0].TableName = "ARTransactiondata";
                    ds.Tables[1].TableName = "GuestLedgerdata";
                    ds.Tables[2].TableName = "Settlementdata";
                    ds.Tables[3].TableName = "AccountDetails";
                    ds.Tables[4].TableName = "Status";
                    
                }

                // Success at this stage means the first table holds at least one AR row. An empty
                // first table clears CatchMessage and logs "No AR data fetched" under process 4.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    
                    Llretains_status = true;
                }
                else
                {
                    CatchMessage = ""; 
                    DayEndLog(this, LsPropertyID, LsUser_id, 4, "AR Posting", 1, "No AR data fetched", 6, "E");
                    Llretains_status = false;
                }

                // The Status table can still veto. For example, three AR rows with a Status
                // return_status of 0 end as false, with its error_code in CatchMessage. Any
                // non-zero status keeps the result decided above.
                if(Convert.ToInt32(ds.Tables["Status"].Rows[0]["return_status"]) == 0)
                {
                    Llretains_status = false;
                    CatchMessage = Convert.ToString(ds.Tables["Status"].Rows[0]["error_code"]);
                }
               
            }
            catch (Exception ex)
            {
                DayEndLog(this, LsPropertyID, LsUser_id, 4, "AR Posting", 1, "AR data fetch exception- " + Convert.ToString(ex.Message), 6, "F");
                Llretains_status = false;
                CatchMessage = ex.Message;
            }
            return Llretains_status;
        }
        /// <summary>
        /// Lists the AR process batches for BUISINESS_DATE and RETRANSFER_FLAG through
        /// clb_ar_process_batch and names the first table ARProcessBatch. It returns true only when
        /// that table has rows. No output parameters are declared, so any failure reaches the
        /// caller only as an exception message.
        /// </summary>
        public bool FetchARTransBatches(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool Llretains_status = false;
            SqlParameter[] Losparastofetch = new SqlParameter[3];
            Losparastofetch[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparastofetch[0].Value = LsPropertyID;
            Losparastofetch[1] = new SqlParameter("@business_date", SqlDbType.DateTime);
            Losparastofetch[1].Value = LdtBuisinessdate;
            Losparastofetch[2] = new SqlParameter("@retransfer_flag", SqlDbType.NVarChar, 2);
            Losparastofetch[2].Value = retransfer_flag;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_ar_process_batch", Losparastofetch);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "ARProcessBatch";

                }

                if (ds.Tables[0].Rows.Count > 0)
                {

                    Llretains_status = true;
                }
                else
                {
                    // An empty batch list is reported as false with an empty CatchMessage plus a
                    // log row, so callers can tell it from an exception, which sets CatchMessage.
                    CatchMessage = "";
                    DayEndLog(this, LsPropertyID, LsUser_id, 4, "AR Posting", 1, "No AR data fetched", 6, "E");
                    Llretains_status = false;
                }

            }
            catch (Exception ex)
            {
                DayEndLog(this, LsPropertyID, LsUser_id, 4, "AR Posting", 1, "AR data fetch exception- " + Convert.ToString(ex.Message), 6, "F");
                Llretains_status = false;
                CatchMessage = ex.Message;
            }
            return Llretains_status;
        }

        public bool FetchGLTransactiondata(string ConfigPath, ref DataSet ds, ref string CatchMessage, string mode, int batch_no)
        {
            bool Llretains_status = false;
            SqlParameter[] Losparastofetch = new SqlParameter[7];
            Losparastofetch[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparastofetch[0].Value = LsPropertyID;
            Losparastofetch[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            Losparastofetch[1].Value = LsUser_id;
            Losparastofetch[2] = new SqlParameter("@call_from", SqlDbType.NChar, 2);
            Losparastofetch[2].Value = "GL";
            Losparastofetch[3] = new SqlParameter("@business_date", SqlDbType.DateTime);
            Losparastofetch[3].Value = LdtBuisinessdate;
            Losparastofetch[4] = new SqlParameter("@retransfer_flag", SqlDbType.NChar, 2);
            Losparastofetch[4].Value = retransfer_flag;
            Losparastofetch[5] = new SqlParameter("@mode", SqlDbType.NChar, 2);
            Losparastofetch[5].Value = mode;
            Losparastofetch[6] = new SqlParameter("@batch_no", SqlDbType.Int);
            Losparastofetch[6].Value = batch_no;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_Fetchprocess_gl_transaction", Losparastofetch);

                if (ds.Tables.Count > 0)
                {
                    // Exact mode match: "G" names GLStatus and, only when exactly two tables come
                    // back, GLBatchNumbers. "F" requires two tables and names GLStatus and
                    // GLTransactionData. For any other mode no table is named GLStatus, so the
                    // lookup below throws into the catch and the method returns false.
                    if(mode == "G")
                    {
                        ds.Tables[0].TableName = "GLStatus";
                        if (ds.Tables.Count == 2)
                        {
                            ds.Tables[1].TableName = "GLBatchNumbers";
                        }
                    }
                    else if(mode == "F")
                    {
                        ds.Tables[0].TableName = "GLStatus";
                        ds.Tables[1].TableName = "GLTransactionData";
                    }
                    // This log row carries batch_no and status "C" and is written before the
                    // status check, so it appears even when GLStatus then reports failure.
                    DayEndLog(this, LsPropertyID, LsUser_id, 5, "General Ledger Posting", 1, "Data fetched for posting", 8, "C",batch_no);
                }
                else
                {
                    DayEndLog(this, LsPropertyID, LsUser_id, 5, "General Ledger Posting", 1, "Data not available for posting", 8, "E",batch_no);
                    CatchMessage = "GL POSTING : No Records Fetched ";
                }

                // A return_status of 0 returns false at once and logs the error_code under process
                // 5 with status "F". That log omits batch_no, so BATCH_NO is reset to null. Any
                // other status gives true.
                if (Convert.ToInt32(ds.Tables["GLStatus"].Rows[0]["return_status"]) == 0)
                {
                   CatchMessage = Convert.ToString(ds.Tables["GLStatus"].Rows[0]["error_code"]);
                   DayEndLog(this, LsPropertyID, LsUser_id, 5, "General Ledger Posting", 1, CatchMessage, 8, "F");
                   return false;
                }
                else
                {
                    Llretains_status = true;
                    
                }

            }
            catch (Exception ex)
            {
                // Convert.ToString(ex) logs the full exception text including the stack trace,
                // while CatchMessage still receives only ex.Message.
                DayEndLog(this, LsPropertyID, LsUser_id, 5, "General Ledger Posting", 1, "Exception while fetching data- " + Convert.ToString(ex), 8, "F");
                Llretains_status = false;
                CatchMessage = ex.Message;
            }
            return Llretains_status;
        }
        /// <summary>
        /// Reads the GL batch numbers for PROPERTY_ID, BUISINESS_DATE and USER_ID from
        /// clb_gl_process_batch and names the first table GLBatchNumbers. Unlike
        /// FetchARTransBatches, it returns true whenever any table comes back, even an empty one,
        /// so callers must check the row count themselves.
        /// </summary>
        public bool FetchGLBatchNumbers(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool Llretains_status = false;
            SqlParameter[] Losparastofetch = new SqlParameter[3];
            Losparastofetch[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparastofetch[0].Value = LsPropertyID;
            Losparastofetch[1] = new SqlParameter("@business_date", SqlDbType.DateTime);
            Losparastofetch[1].Value = LdtBuisinessdate;
            Losparastofetch[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            Losparastofetch[2].Value = LsUser_id;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_gl_process_batch", Losparastofetch);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "GLBatchNumbers";
                    Llretains_status = true;
                }
                else
                {
                    Llretains_status = false;
                    DayEndLog(this, LsPropertyID, LsUser_id, 5, "General Ledger Posting", 1, "Batch numbers not available for fetching", 8, "E");
                    CatchMessage = "GL POSTING : No batch numbers fetched ";
                }
                
            }
            catch (Exception ex)
            {
                DayEndLog(this, LsPropertyID, LsUser_id, 5, "General Ledger Posting", 1, "Exception while fetching batch numbers- " + Convert.ToString(ex), 8, "F");
                Llretains_status = false;
                CatchMessage = ex.Message;
            }
            return Llretains_status;
        }

        /// <summary>
        /// Loads the day-end screen data from clb_fetchdayendlist for PROPERTY_ID and the LsUserID
        /// argument, not USER_ID, with the given mode. It returns true whenever no exception
        /// occurs, including when no tables come back at all.
        /// </summary>
        public bool FetchARList(string ConfigPath, string LsUserID,string mode, ref DataSet ds, ref string CatchMessage)
        {
            bool Llretains_status = false;
            SqlParameter[] Losparastofetch = new SqlParameter[3];
            Losparastofetch[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparastofetch[0].Value = LsPropertyID;
            Losparastofetch[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10);
            Losparastofetch[1].Value = LsUserID;
            Losparastofetch[2] = new SqlParameter("@mode", SqlDbType.NVarChar, 2);
            Losparastofetch[2].Value = mode;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetchdayendlist", Losparastofetch);

                // Once any table is returned, indices 0 through 11 must all exist; a shorter
                // result throws and yields false with the message. The table at index 7 keeps its
                // default name and has to be reached by index.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "ARList";
                    ds.Tables[1].TableName = "ARBusinessdate";
                    ds.Tables[2].TableName = "FOINSTALL";
                    ds.Tables[3].TableName = "FOWEBSERVICEURL";
                    ds.Tables[4].TableName = "AllowDayend";
                    ds.Tables[5].TableName = "FOCredentials";
                    ds.Tables[6].TableName = "GSTInstalled";
                    ds.Tables[8].TableName = "PostGlFromFo";
                    ds.Tables[9].TableName = "EInvoiceInstalled";
                    ds.Tables[10].TableName = "LockInfo";
                    ds.Tables[11].TableName = "ValidationEmails";
                }

                Llretains_status = true;
            }
            catch (Exception ex)
            {
                // Unlike the other fetches here, this catch writes no day-end log row. The only
                // trace of a failure is CatchMessage.
                Llretains_status = false;
                CatchMessage = ex.Message;
            }
            return Llretains_status;
        }

        public bool DayEndMemberPosting(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Ldbretains_status = false;
            // The outer try covers parameter construction. The inner one covers the database call.
            // Both catches set false and put the exception message in CatchMessage, so callers see
            // the same result from either.
            try
            {
                SqlParameter[] Losparadayendmemberposting = new SqlParameter[7];
                Losparadayendmemberposting[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Losparadayendmemberposting[0].Value = LsPropertyID;
                Losparadayendmemberposting[1] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                Losparadayendmemberposting[1].Value = LsUser_id;
                Losparadayendmemberposting[2] = new SqlParameter("@member_post_count", SqlDbType.Int);
                Losparadayendmemberposting[2].Direction = ParameterDirection.Output;
                Losparadayendmemberposting[3] = new SqlParameter("@err_member_id", SqlDbType.NVarChar, 20);
                Losparadayendmemberposting[3].Direction = ParameterDirection.Output;
                Losparadayendmemberposting[4] = new SqlParameter("@err_prop_name", SqlDbType.NVarChar, 30);
                Losparadayendmemberposting[4].Direction = ParameterDirection.Output;
                Losparadayendmemberposting[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                Losparadayendmemberposting[5].Direction = ParameterDirection.Output;
                Losparadayendmemberposting[6] = new SqlParameter("@return_status", SqlDbType.Int);
                Losparadayendmemberposting[6].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_dayend_memberposting", Losparadayendmemberposting);
                    if (Convert.ToInt32(Losparadayendmemberposting[6].Value) == 1)
                        Ldbretains_status = true;
                    else
                        Ldbretains_status = false;

                    // ReturnMessage is filled on success and on failure alike, so callers must
                    // test the returned bool rather than whether the message is empty.
                    ReturnMessage = Convert.ToString(Losparadayendmemberposting[5].Value);
                }
                catch (Exception ex)
                {
                    Ldbretains_status = false;
                    CatchMessage = ex.Message;
                }
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }

        public bool DayEndGenerateBills(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Ldbretains_status = false;
            try
            {
                SqlParameter[] Losparadayendgeneratebills = new SqlParameter[6];
                Losparadayendgeneratebills[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Losparadayendgeneratebills[0].Value = LsPropertyID;
                Losparadayendgeneratebills[1] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                Losparadayendgeneratebills[1].Value = LsUser_id;
                Losparadayendgeneratebills[2] = new SqlParameter("@err_member_id", SqlDbType.NVarChar, 20);
                Losparadayendgeneratebills[2].Direction = ParameterDirection.Output;
                Losparadayendgeneratebills[3] = new SqlParameter("@err_prop_name", SqlDbType.NVarChar, 30);
                Losparadayendgeneratebills[3].Direction = ParameterDirection.Output;
                Losparadayendgeneratebills[4] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                Losparadayendgeneratebills[4].Direction = ParameterDirection.Output;
                Losparadayendgeneratebills[5] = new SqlParameter("@return_status", SqlDbType.Int);
                Losparadayendgeneratebills[5].Direction = ParameterDirection.Output; 
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_dayend_generatebills", Losparadayendgeneratebills);
                    if (Convert.ToInt32(Losparadayendgeneratebills[5].Value) == 1)
                        Ldbretains_status = true;
                    else
                        Ldbretains_status = false;

                    ReturnMessage = Convert.ToString(Losparadayendgeneratebills[4].Value);
                }
                catch (Exception ex)
                {
                    Ldbretains_status = false;
                    CatchMessage = ex.Message;
                }
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }


        /// <summary>
        /// Runs clb_accounting_memberrevenueadjuststart for PROPERTY_ID, USER_ID and TERM_ID. A
        /// status other than 1 is logged under process 2, seqno 4 with the procedure's error_code
        /// appended. An exception log row names only the procedure, and its message goes to
        /// CatchMessage.
        /// </summary>
        public bool DayEndRevenueAdjustment(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Ldbretains_status = false;
            try
            {
                SqlParameter[] Losparadayendgeneratebills = new SqlParameter[7];
                Losparadayendgeneratebills[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Losparadayendgeneratebills[0].Value = LsPropertyID;
                Losparadayendgeneratebills[1] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                Losparadayendgeneratebills[1].Value = LsUser_id;
                Losparadayendgeneratebills[2] = new SqlParameter("@term_id", SqlDbType.NVarChar, 4);
                Losparadayendgeneratebills[2].Value = LsTermID;
                Losparadayendgeneratebills[3] = new SqlParameter("@err_member_id", SqlDbType.NVarChar, 20);
                Losparadayendgeneratebills[3].Direction = ParameterDirection.Output;
                Losparadayendgeneratebills[4] = new SqlParameter("@err_prop_name", SqlDbType.NVarChar, 30);
                Losparadayendgeneratebills[4].Direction = ParameterDirection.Output;
                Losparadayendgeneratebills[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                Losparadayendgeneratebills[5].Direction = ParameterDirection.Output;
                Losparadayendgeneratebills[6] = new SqlParameter("@return_status", SqlDbType.Int);
                Losparadayendgeneratebills[6].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_accounting_memberrevenueadjuststart", Losparadayendgeneratebills);
                    if (Convert.ToInt32(Losparadayendgeneratebills[6].Value) == 1)
                        Ldbretains_status = true;
                    else
                    {
                        Ldbretains_status = false;
                        DayEndLog(this, LsPropertyID, LsUser_id, 2, "revenue Adjustment Posting - Member Ledger ", 1, " SP- clb_accounting_memberrevenueadjuststart, "
                                        + "returned error- " + Convert.ToString(Losparadayendgeneratebills[5].Value), 4, "F");
                    }
                    // The procedure's error_code is returned through ReturnMessage after either
                    // outcome, in addition to the log row written on failure.
                    ReturnMessage = Convert.ToString(Losparadayendgeneratebills[5].Value);
                }
                catch (Exception ex)
                {
                    DayEndLog(this, LsPropertyID, LsUser_id, 2, "revenue Adjustment Posting - Member Ledger ", 1, ", SP- clb_accounting_memberrevenueadjuststart," + 
                                                                " exception-", 4, "F");

                    Ldbretains_status = false;
                    CatchMessage = ex.Message;
                }
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }

        public bool ProcessSubscriptionPosting(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Ldbretains_status = false;
            try
            {
                SqlParameter[] Losparadayendgeneratebills = new SqlParameter[8];
                Losparadayendgeneratebills[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Losparadayendgeneratebills[0].Value = LsPropertyID;
                Losparadayendgeneratebills[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
                Losparadayendgeneratebills[1].Value = LsUser_id;
                Losparadayendgeneratebills[2] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                Losparadayendgeneratebills[2].Value = LsTermID;
                Losparadayendgeneratebills[3] = new SqlParameter("@is_auto", SqlDbType.NChar, 1);
                Losparadayendgeneratebills[3].Value = 'Y';
                Losparadayendgeneratebills[4] = new SqlParameter("@menu_id", SqlDbType.NChar, 6);
                Losparadayendgeneratebills[4].Value = LsMenu_id;
                // A size of -1 declares an nvarchar(max) output, so the sequence text returned is
                // not cut to a fixed length.
                Losparadayendgeneratebills[5] = new SqlParameter("@fo_seq_id", SqlDbType.NVarChar,-1);
                Losparadayendgeneratebills[5].Direction = ParameterDirection.Output;
                Losparadayendgeneratebills[6] = new SqlParameter("@error_code", SqlDbType.VarChar, 100);
                Losparadayendgeneratebills[6].Direction = ParameterDirection.Output;
                Losparadayendgeneratebills[7] = new SqlParameter("@return_status", SqlDbType.Int);
                Losparadayendgeneratebills[7].Direction = ParameterDirection.Output;


                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_AutoProcessMemberSubscriptionPosting", Losparadayendgeneratebills);
                    // Unlike the other procedures in this class, success here is a return status
                    // of 0. Any other value, including 1, is logged as a failure and leaves SEQ_NO
                    // unchanged.
                    if (Convert.ToInt32(Losparadayendgeneratebills[7].Value) == 0)
                    {
                        Ldbretains_status = true;
                        LsSeqNo = Convert.ToString(Losparadayendgeneratebills[5].Value);
                    }
                    else
                    {
                        DayEndLog(this, LsPropertyID, LsUser_id, 1, "Subscription Posting - Member Ledger ", 1, " SP- clb_AutoProcessMemberSubscriptionPosting, "
                                        + "returned error- " + Convert.ToString(Losparadayendgeneratebills[6].Value), 2, "F");
                        Ldbretains_status = false;


                    }

                    // @error_code is handed back through ReturnMessage after both outcomes, so an
                    // empty message does not by itself mean success.
                    ReturnMessage = Convert.ToString(Losparadayendgeneratebills[6].Value);
                }
                catch (Exception ex)
                {
                    DayEndLog(this, LsPropertyID, LsUser_id, 1, "Subscription Posting - Member Ledger ", 1, "exception when calling SP-" + Convert.ToString(ex.Message), 2, "F");
                    Ldbretains_status = false;
                    CatchMessage = ex.Message;


                }
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }

        public bool FetchDataForGL_ARInterfaceAmountCheck(string ConfigPath, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage,string LsPropertyID)
        {
            bool Ldbretains_status = false;
            SqlParameter[] Losparafetchdata = new SqlParameter[3];
            Losparafetchdata[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparafetchdata[0].Value = LsPropertyID;
            Losparafetchdata[1] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            Losparafetchdata[1].Direction = ParameterDirection.Output;
            Losparafetchdata[2] = new SqlParameter("@return_status", SqlDbType.Int);
            Losparafetchdata[2].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_check_and_fetch_interface_amount", Losparafetchdata);
                if (Convert.ToInt32(Losparafetchdata[2].Value) == 1)
                    Ldbretains_status = true;
                else
                    Ldbretains_status = false;

                ReturnMessage = Convert.ToString(Losparafetchdata[1].Value);
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }

            return Ldbretains_status;
        }
                        //Post_ARPosting_GuestLedger_activity
        public bool PostARPostingGuestLedgerActivity(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            // Sends the text "4" as the NText @process_id, with PROPERTY_ID, to
            // clb_dayend_servicestatus_change. Success is @return_status 1, with @error_code
            // returned in ReturnMessage.
            bool Ldbretains_status = false;
            try
            {
                SqlParameter[] Losparadayendgeneratebills = new SqlParameter[4];
                Losparadayendgeneratebills[0] = new SqlParameter("@process_id", SqlDbType.NText);
                Losparadayendgeneratebills[0].Value = Convert.ToString(4);
                Losparadayendgeneratebills[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Losparadayendgeneratebills[1].Value = LsPropertyID;
                Losparadayendgeneratebills[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                Losparadayendgeneratebills[2].Direction = ParameterDirection.Output;
                Losparadayendgeneratebills[3] = new SqlParameter("@return_status", SqlDbType.Int);
                Losparadayendgeneratebills[3].Direction = ParameterDirection.Output;


                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_dayend_servicestatus_change", Losparadayendgeneratebills);
                    if (Convert.ToInt32(Losparadayendgeneratebills[3].Value) == 1)
                        Ldbretains_status = true;
                    else
                        Ldbretains_status = false;

                    ReturnMessage = Convert.ToString(Losparadayendgeneratebills[2].Value);
                }
                catch (Exception ex)
                {
                    Ldbretains_status = false;
                    CatchMessage = ex.Message;
                }
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }

        public bool PostGLPostingActivity(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            // Same parameter set and status handling as PostARPostingGuestLedgerActivity,
            // including @process_id "4", but it runs clb_dayend_post_GL_transaction.
            bool Ldbretains_status = false;
            try
            {
                SqlParameter[] Losparadayendgeneratebills = new SqlParameter[4];
                Losparadayendgeneratebills[0] = new SqlParameter("@process_id", SqlDbType.NText);
                Losparadayendgeneratebills[0].Value = Convert.ToString(4);
                Losparadayendgeneratebills[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Losparadayendgeneratebills[1].Value = LsPropertyID;
                Losparadayendgeneratebills[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                Losparadayendgeneratebills[2].Direction = ParameterDirection.Output;
                Losparadayendgeneratebills[3] = new SqlParameter("@return_status", SqlDbType.Int);
                Losparadayendgeneratebills[3].Direction = ParameterDirection.Output;


                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_dayend_post_GL_transaction", Losparadayendgeneratebills);
                    if (Convert.ToInt32(Losparadayendgeneratebills[3].Value) == 1)
                        Ldbretains_status = true;
                    else
                        Ldbretains_status = false;

                    ReturnMessage = Convert.ToString(Losparadayendgeneratebills[2].Value);
                }
                catch (Exception ex)
                {
                    Ldbretains_status = false;
                    CatchMessage = ex.Message;
                }
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }

        public bool CreateDayEndLog(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            // Writes a log row through clb_save_dayend_log from PROCESS_ID (string),
            // PROCESS_STATUS, REMARKS, PROPERTY_ID, ERROR_DETAILS, USER_ID and MODULE_NAME. Every
            // DayEndLog call rewrites PROCESS_STATUS, REMARKS, PROPERTY_ID and USER_ID, so these
            // must be set immediately before this call.
            bool Ldbretains_status = false;
            try
            {
                SqlParameter[] Losparadayendgeneratebills = new SqlParameter[9];
                Losparadayendgeneratebills[0] = new SqlParameter("@process_id", SqlDbType.NVarChar, 20);
                Losparadayendgeneratebills[0].Value = Lsprocess_id;
                Losparadayendgeneratebills[1] = new SqlParameter("@process_status", SqlDbType.NVarChar, 30);
                Losparadayendgeneratebills[1].Value = Lsprocess_status;
                Losparadayendgeneratebills[2] = new SqlParameter("@remarks", SqlDbType.NVarChar, 500);
                Losparadayendgeneratebills[2].Value = Lsremarks;
                Losparadayendgeneratebills[3] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Losparadayendgeneratebills[3].Value = LsPropertyID;
                Losparadayendgeneratebills[4] = new SqlParameter("@error_details", SqlDbType.NVarChar, -1);
                Losparadayendgeneratebills[4].Value = LsErrorDetails;
                Losparadayendgeneratebills[5] = new SqlParameter("@user_id", SqlDbType.NVarChar, 5);
                Losparadayendgeneratebills[5].Value = LsUser_id;
                Losparadayendgeneratebills[6] = new SqlParameter("@module_name", SqlDbType.NVarChar, 50);
                Losparadayendgeneratebills[6].Value = Lsmodulename;
                Losparadayendgeneratebills[7] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                Losparadayendgeneratebills[7].Direction = ParameterDirection.Output;
                Losparadayendgeneratebills[8] = new SqlParameter("@return_status", SqlDbType.Int);
                Losparadayendgeneratebills[8].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_dayend_log", Losparadayendgeneratebills);
                    if (Convert.ToInt32(Losparadayendgeneratebills[8].Value) == 1)
                        Ldbretains_status = true;
                    else
                        Ldbretains_status = false;

                    ReturnMessage = Convert.ToString(Losparadayendgeneratebills[7].Value);
                }
                catch (Exception ex)
                {
                    Ldbretains_status = false;
                    CatchMessage = ex.Message;
                }
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }

        public bool ChangeMemberStatus(string ConfigPath, ref string ReturnMessage, ref DataSet LdsOutput, ref string CatchMessage, ref string BuisinessDate)
        {
            bool Ldbretains_status = false;
            try
            {
                SqlParameter[] Losparachangememberstatus = new SqlParameter[4];
                Losparachangememberstatus[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Losparachangememberstatus[0].Value = LsPropertyID;
                Losparachangememberstatus[1] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                Losparachangememberstatus[1].Value = LsUser_id;
                Losparachangememberstatus[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                Losparachangememberstatus[2].Direction = ParameterDirection.Output;
                Losparachangememberstatus[3] = new SqlParameter("@return_status", SqlDbType.Int);
                Losparachangememberstatus[3].Direction = ParameterDirection.Output;

                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                LdsOutput = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_AutoStatusUpdate", Losparachangememberstatus);
                if (Convert.ToInt32(Losparachangememberstatus[3].Value) == 1)
                {
                    DayEndLog(this, LsPropertyID, LsUser_id, 6, "Membership Status Change Process", 1, "Membership status changed successfully- " + Convert.ToString(Losparachangememberstatus[2].Value), 10, "S");
                    Ldbretains_status = true;
                }
                else
                {
                    DayEndLog(this, LsPropertyID, LsUser_id, 6, "Membership Status Change Process", 1, "Membership status change failed- " + Convert.ToString(Losparachangememberstatus[2].Value), 10, "F");
                    Ldbretains_status = false;
                }
               

                // The same error_code text that went into the log row is also handed back through
                // ReturnMessage.
                ReturnMessage = Convert.ToString(Losparachangememberstatus[2].Value);

            }
            catch (Exception ex)
            {
                DayEndLog(this, LsPropertyID, LsUser_id, 6, "Membership Status Change Process", 1, "Exception- " + Convert.ToString(ex.Message), 10, "F");
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }

        public bool CentralGSTPosting(string ConfigPath, string LsPropertyID, string LsUser_id, string Lscallfrom, string LsMode, string LsType, DateTime LsFromDate, DateTime LsToDate, ref string ReturnMessage, ref DataSet LdsOutput, ref string CatchMessage, ref string BuisinessDate,string regeneration = "N")
        {
            bool Ldbretains_status = false;
            try
            {
                SqlParameter[] Losparacentralgstposting = new SqlParameter[11];
                Losparacentralgstposting[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Losparacentralgstposting[0].Value = LsPropertyID;
                Losparacentralgstposting[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 5);
                Losparacentralgstposting[1].Value = LsUser_id;
                Losparacentralgstposting[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                Losparacentralgstposting[2].Direction = ParameterDirection.Output;
                Losparacentralgstposting[3] = new SqlParameter("@return_status", SqlDbType.Int);
                Losparacentralgstposting[3].Direction = ParameterDirection.Output;
                // Declared with length 1, so only the first character of Lscallfrom is sent. The
                // same holds for LsMode in the next parameter.
                Losparacentralgstposting[4] = new SqlParameter("@call_from", SqlDbType.NVarChar, 1);
                Losparacentralgstposting[4].Value = Lscallfrom;
                Losparacentralgstposting[5] = new SqlParameter("@mode", SqlDbType.NVarChar, 1);
                Losparacentralgstposting[5].Value = LsMode;
                Losparacentralgstposting[6] = new SqlParameter("@type", SqlDbType.NVarChar, 2);
                Losparacentralgstposting[6].Value = LsType;
                Losparacentralgstposting[7] = new SqlParameter("@datefrom", SqlDbType.DateTime);
                Losparacentralgstposting[7].Value = LsFromDate;
                Losparacentralgstposting[8] = new SqlParameter("@dateto", SqlDbType.DateTime);
                Losparacentralgstposting[8].Value = LsToDate;
                // The BuisinessDate string becomes the value of a DateTime parameter and is
                // converted when the command runs. Text that cannot be read as a date throws into
                // the inner catch and returns false.
                Losparacentralgstposting[9] = new SqlParameter("@date_business", SqlDbType.DateTime);
                Losparacentralgstposting[9].Value = BuisinessDate;
                // The regeneration argument defaults to "N" and is sent as the Char(1)
                // @regenerate_flag.
                Losparacentralgstposting[10] = new SqlParameter("@regenerate_flag", SqlDbType.Char,1);
                Losparacentralgstposting[10].Value = regeneration;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_central_gst_data", Losparacentralgstposting);
                    if (Convert.ToInt32(Losparacentralgstposting[3].Value) == 1)
                        Ldbretains_status = true;
                    else
                        Ldbretains_status = false;

                    ReturnMessage = Convert.ToString(Losparacentralgstposting[2].Value);
                }
                catch (Exception ex)
                {
                    Ldbretains_status = false;
                    CatchMessage = ex.Message;
                }
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }


        public bool ChangeBusinessDate(string ConfigPath, ref string ReturnMessage, ref string CatchMessage, ref string BuisinessDate)
        {
            bool Ldbretains_status = false;
            try
            {
                SqlParameter[] Losparabusinessdate = new SqlParameter[4];
                Losparabusinessdate[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Losparabusinessdate[0].Value = LsPropertyID;
                Losparabusinessdate[1] = new SqlParameter("@Business_Date", SqlDbType.DateTime);
                Losparabusinessdate[1].Direction = ParameterDirection.Output;
                Losparabusinessdate[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                Losparabusinessdate[2].Direction = ParameterDirection.Output;
                Losparabusinessdate[3] = new SqlParameter("@return_status", SqlDbType.Int);
                Losparabusinessdate[3].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_change_businessdate", Losparabusinessdate);
                    // The date is converted to text and formatted before the status is checked.
                    // BuisinessDate is therefore rewritten whenever the procedure runs without
                    // throwing, even if it then reports failure.
                    BuisinessDate = CoreCommon.PFDBDateFormat(Convert.ToString(Losparabusinessdate[1].Value));
                    if (Convert.ToInt32(Losparabusinessdate[3].Value) == 1)
                        Ldbretains_status = true;
                    else
                        Ldbretains_status = false;

                    ReturnMessage = Convert.ToString(Losparabusinessdate[2].Value);
                }
                catch (Exception ex)
                {
                    Ldbretains_status = false;
                    CatchMessage = ex.Message;
                }
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }

        /// <summary>
        /// Builds the &lt;ARPOSTING&gt; document from a DataSet shaped by FetchARTransactiondata's
        /// five-table path. It writes one &lt;row&gt; per ARTransactiondata row, then a
        /// &lt;SETTLEMENT&gt; section and an &lt;ACCOUNTDETAILS&gt; section only when those tables
        /// have rows. The text is stored in the ARPOSTINGXML field. A missing table or column
        /// throws and returns false.
        /// </summary>
        public bool GenerateARPostingXML(DataSet dsARref, string CatchMessage, ref string ReturnMessage)
        {
            bool ret_status = false;
            StringBuilder LsXml = new StringBuilder();
            CommonFormats LsCommonformats = new CommonFormats();
            // Called once, before any value is formatted through LsCommonformats in the loops
            // below.
            LsCommonformats.SetRegionalFormat();
            try
            {
                LsXml.Append("<ARPOSTING>");
                foreach (DataRow ldrpostingdata in dsARref.Tables["ARTransactiondata"].Rows)
                {
                    LsXml.Append("<row>");
                    // Values are concatenated without XML escaping. Elements outside a CDATA
                    // section stay well formed only while their values contain no <, > or &
                    // characters.
                    LsXml.Append("<ar_id>" + Convert.ToString(ldrpostingdata["ar_id"]) + "</ar_id>");
                    // The transaction date goes through the CommonFormats instance and carries a
                    // leading space inside its CDATA. ar_date_updated below goes through the
                    // static CoreCommon.PFDBDateFormat instead.
                    LsXml.Append("<ar_date_trn><![CDATA[ " + LsCommonformats.PFDBDateFormat(ldrpostingdata["ar_date_trn"]) + "]]></ar_date_trn>");
                    LsXml.Append("<ar_trans_type>" + Convert.ToString(ldrpostingdata["ar_trans_type"]) + "</ar_trans_type>");
                    LsXml.Append("<ar_doc_no>" + Convert.ToString(ldrpostingdata["ar_doc_no"]) + "</ar_doc_no>");
                    LsXml.Append("<ar_particulars><![CDATA[" + Convert.ToString(ldrpostingdata["ar_particulars"]) + "]]></ar_particulars>");
                    LsXml.Append("<ar_amount>" + Convert.ToString(ldrpostingdata["ar_amount"]) + "</ar_amount>");
                    LsXml.Append("<ar_created_by>" + Convert.ToString(ldrpostingdata["ar_created_by"]) + "</ar_created_by>");
                    LsXml.Append("<ar_input_by>" + Convert.ToString(ldrpostingdata["ar_input_by"]) + "</ar_input_by>");
                    LsXml.Append("<ar_date_updated><![CDATA[" + CoreCommon.PFDBDateFormat(ldrpostingdata["ar_date_updated"]) + "]]></ar_date_updated>");
                    LsXml.Append("<trans_seq_no><![CDATA[" + Convert.ToString(ldrpostingdata["trans_seq_no"]) + "]]></trans_seq_no>");
                    LsXml.Append("<property_id>" + Convert.ToString(ldrpostingdata["property_id"]) + "</property_id>");
                    LsXml.Append("<cca_form_ind>" + Convert.ToString(ldrpostingdata["cca_form_ind"]) + "</cca_form_ind>");
                    LsXml.Append("<cca_amount>" + Convert.ToString(ldrpostingdata["cca_amount"]) + "</cca_amount>");
                    LsXml.Append("<cca_amount_recvd>" + Convert.ToString(ldrpostingdata["cca_amount_recvd"]) + "</cca_amount_recvd>");
                    LsXml.Append("<ar_particulars_long><![CDATA[" + Convert.ToString(ldrpostingdata["ar_particulars_long"]) + "]]></ar_particulars_long>");
                    LsXml.Append("<fx_code>" + Convert.ToString(ldrpostingdata["fx_code"]) + "</fx_code>");
                    LsXml.Append("<fx_amount>" + Convert.ToString(ldrpostingdata["fx_amount"]) + "</fx_amount>");
                    LsXml.Append("</row>");
                    // AR rows sit directly under the root with a line break after each. Settlement
                    // and account rows are grouped inside their own section elements.
                    LsXml.Append(System.Environment.NewLine);

                }

                // An empty settlement table produces no <SETTLEMENT> element at all, rather than
                // an empty one.
                if (dsARref.Tables["Settlementdata"].Rows.Count > 0)
                {
                    LsXml.Append("<SETTLEMENT>");
                    foreach (DataRow ldrpostingdata in dsARref.Tables["Settlementdata"].Rows)
                    {
                        LsXml.Append("<row_setl>");
                        LsXml.Append("<ar_id><![CDATA[" + Convert.ToString(ldrpostingdata["ar_id"]) + "]]></ar_id>");
                        LsXml.Append("<payment_trans_seq_no>" + Convert.ToString(ldrpostingdata["payment_trans_seq_no"]) + "</payment_trans_seq_no>");
                        // Exact match on "BO" decides which element gets the sequence number. For
                        // example, a BO row with trans_seq_no 57 writes invoice_trans_seq_no 0 and
                        // bo_invoice_trans_seq_no 57, and any other source writes them the other
                        // way round.
                        if (Convert.ToString(ldrpostingdata["Source_id"]) == "BO")
                        {
                            LsXml.Append("<invoice_trans_seq_no>0</invoice_trans_seq_no>");
                            LsXml.Append("<bo_invoice_trans_seq_no>" + Convert.ToString(ldrpostingdata["trans_seq_no"]) + "</bo_invoice_trans_seq_no>");
                        }
                        else
                        {
                            LsXml.Append("<invoice_trans_seq_no>" + Convert.ToString(ldrpostingdata["trans_seq_no"]) + "</invoice_trans_seq_no>");
                            LsXml.Append("<bo_invoice_trans_seq_no>0</bo_invoice_trans_seq_no>");
                            
                        }
                        LsXml.Append("<amount_settle>" + Convert.ToString(ldrpostingdata["amount_settle"]) + "</amount_settle>");
                        LsXml.Append("<property_id>" + Convert.ToString(ldrpostingdata["property_id"]) + "</property_id>");
                        LsXml.Append("</row_setl>");
                        LsXml.Append(System.Environment.NewLine);
                    }
                    LsXml.Append("</SETTLEMENT>");
                }
                
                // Each account detail column is wrapped in CDATA, including numeric ones such as
                // adult, youth and child counts.
                if (dsARref.Tables["AccountDetails"].Rows.Count > 0)
                {
                    LsXml.Append("<ACCOUNTDETAILS>");
                    foreach (DataRow ldrpostingdata in dsARref.Tables["AccountDetails"].Rows)
                    {
                        
                        LsXml.Append("<row_acct_dtl>");
                        LsXml.Append("<property_id><![CDATA[" + Convert.ToString(ldrpostingdata["property_id"]) + "]]></property_id>");
                        LsXml.Append("<trans_seq_no><![CDATA[" + Convert.ToString(ldrpostingdata["trans_seq_no"]) + "]]></trans_seq_no>");
                        LsXml.Append("<account_id><![CDATA[" + Convert.ToString(ldrpostingdata["account_id"]) + "]]></account_id>");
                        LsXml.Append("<confirmation_no><![CDATA[" + Convert.ToString(ldrpostingdata["confirmation_no"]) + "]]></confirmation_no>");
                        LsXml.Append("<crs_confirmation_no><![CDATA[" + Convert.ToString(ldrpostingdata["crs_confirmation_no"]) + "]]></crs_confirmation_no>");
                        LsXml.Append("<other_ref_no><![CDATA[" + Convert.ToString(ldrpostingdata["other_ref_no"]) + "]]></other_ref_no>");
                        LsXml.Append("<name_last><![CDATA[" + Convert.ToString(ldrpostingdata["name_last"]) + "]]></name_last>");
                        LsXml.Append("<name_first><![CDATA[" + Convert.ToString(ldrpostingdata["name_first"]) + "]]></name_first>");
                        LsXml.Append("<title><![CDATA[" + Convert.ToString(ldrpostingdata["title"]) + "]]></title>");
                        // Arrival and departure dates use the CommonFormats instance, while
                        // arrival and departure times are written as plain Convert.ToString text.
                        LsXml.Append("<date_arrive><![CDATA[" + LsCommonformats.PFDBDateFormat(ldrpostingdata["date_arrive"]) + "]]></date_arrive>");
                        LsXml.Append("<date_depart><![CDATA[" + LsCommonformats.PFDBDateFormat(ldrpostingdata["date_depart"]) + "]]></date_depart>");
                        LsXml.Append("<time_arrive><![CDATA[" + Convert.ToString(ldrpostingdata["time_arrive"]) + "]]></time_arrive>");
                        LsXml.Append("<time_depart><![CDATA[" + Convert.ToString(ldrpostingdata["time_depart"]) + "]]></time_depart>");
                        LsXml.Append("<adult><![CDATA[" + Convert.ToString(ldrpostingdata["adult"]) + "]]></adult>");
                        LsXml.Append("<youth><![CDATA[" + Convert.ToString(ldrpostingdata["youth"]) + "]]></youth>");
                        LsXml.Append("<child><![CDATA[" + Convert.ToString(ldrpostingdata["child"]) + "]]></child>");
                        LsXml.Append("<firm_name><![CDATA[" + Convert.ToString(ldrpostingdata["firm_name"]) + "]]></firm_name>");
                        LsXml.Append("<room_type><![CDATA[" + Convert.ToString(ldrpostingdata["room_type"]) + "]]></room_type>");
                        LsXml.Append("<room_no><![CDATA[" + Convert.ToString(ldrpostingdata["room_no"]) + "]]></room_no>");
                        LsXml.Append("<manual_rate><![CDATA[" + Convert.ToString(ldrpostingdata["manual_rate"]) + "]]></manual_rate>");
                        LsXml.Append("<market_segment><![CDATA[" + Convert.ToString(ldrpostingdata["market_segment"]) + "]]></market_segment>");
                        LsXml.Append("<business_source><![CDATA[" + Convert.ToString(ldrpostingdata["business_source"]) + "]]></business_source>");
                        LsXml.Append("<address_1><![CDATA[" + Convert.ToString(ldrpostingdata["address_1"]) + "]]></address_1>");
                        LsXml.Append("<address_2><![CDATA[" + Convert.ToString(ldrpostingdata["address_2"]) + "]]></address_2>");
                        LsXml.Append("<address_3><![CDATA[" + Convert.ToString(ldrpostingdata["address_3"]) + "]]></address_3>");
                        LsXml.Append("<city><![CDATA[" + Convert.ToString(ldrpostingdata["city"]) + "]]></city>");
                        LsXml.Append("<state><![CDATA[" + Convert.ToString(ldrpostingdata["state"]) + "]]></state>");
                        LsXml.Append("<zip><![CDATA[" + Convert.ToString(ldrpostingdata["zip"]) + "]]></zip>");
                        LsXml.Append("<country><![CDATA[" + Convert.ToString(ldrpostingdata["country"]) + "]]></country>");
                        LsXml.Append("<billing_instructions><![CDATA[" + Convert.ToString(ldrpostingdata["billing_instructions"]) + "]]></billing_instructions>");
                        LsXml.Append("<bill_to><![CDATA[" + Convert.ToString(ldrpostingdata["bill_to"]) + "]]></bill_to>");
                        LsXml.Append("<bill_address_1><![CDATA[" + Convert.ToString(ldrpostingdata["bill_address_1"]) + "]]></bill_address_1>");
                        LsXml.Append("<bill_address_2><![CDATA[" + Convert.ToString(ldrpostingdata["bill_address_2"]) + "]]></bill_address_2>");
                        LsXml.Append("<bill_address_3><![CDATA[" + Convert.ToString(ldrpostingdata["bill_address_3"]) + "]]></bill_address_3>");
                        LsXml.Append("<bill_city><![CDATA[" + Convert.ToString(ldrpostingdata["bill_city"]) + "]]></bill_city>");
                        LsXml.Append("<bill_state><![CDATA[" + Convert.ToString(ldrpostingdata["bill_state"]) + "]]></bill_state>");
                        LsXml.Append("<bill_zip><![CDATA[" + Convert.ToString(ldrpostingdata["bill_zip"]) + "]]></bill_zip>");
                        LsXml.Append("<bill_country><![CDATA[" + Convert.ToString(ldrpostingdata["bill_country"]) + "]]></bill_country>");
                        LsXml.Append("<vat_number><![CDATA[" + Convert.ToString(ldrpostingdata["vat_number"]) + "]]></vat_number>");

                        LsXml.Append("</row_acct_dtl>");
                        LsXml.Append(System.Environment.NewLine);
                    }
                    LsXml.Append("</ACCOUNTDETAILS>");
                }

                LsXml.Append("</ARPOSTING>");

                // The field is assigned only after the full document is built, so an exception
                // part way through leaves the previous XML in place.
                LsARPostingxml = LsXml.ToString();
                ret_status = true;
                
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                ret_status = false;
            }
            return ret_status;
        }

        /// <summary>
        /// Builds the &lt;GUESTLEDGER&gt; document from the GuestLedgerdata table named by
        /// FetchARTransactiondata and stores it in the GUESTLEDGERPOSTINGXML field. With zero rows
        /// it still returns true, holding just &lt;GUESTLEDGER&gt;&lt;/GUESTLEDGER&gt;.
        /// </summary>
        public bool GenerateARGLXML(DataSet dsARref, string CatchMessage, ref string ReturnMessage)
        {
            bool ret_status = false;
            StringBuilder LsXml = new StringBuilder();
            CommonFormats LsCommonformats = new CommonFormats();
            LsCommonformats.SetRegionalFormat();
            try
            {
                LsXml.Append("<GUESTLEDGER>");
                foreach (DataRow ldrpostingdata in dsARref.Tables["GuestLedgerdata"].Rows)
                {
                    LsXml.Append("<row>");
                    // ar_date uses the CommonFormats instance with a leading space inside CDATA.
                    // date_business and date_system below use CoreCommon.PFDBDateFormat, also with
                    // a leading space.
                    LsXml.Append("<ar_date><![CDATA[ " + LsCommonformats.PFDBDateFormat(ldrpostingdata["ar_date"]) + "]]></ar_date>");
                    LsXml.Append("<ar_trans_type>" + Convert.ToString(ldrpostingdata["ar_trans_type"]) + "</ar_trans_type>");
                    LsXml.Append("<ar_doc_no>" + Convert.ToString(ldrpostingdata["ar_doc_no"]) + "</ar_doc_no>");
                    LsXml.Append("<ar_id>" + Convert.ToString(ldrpostingdata["ar_id"]) + "</ar_id>");
                    // Both <seq_no> and <main_chrgcd_seq_no> are filled from the
                    // main_chrgcd_seq_no column. No column named seq_no is read.
                    LsXml.Append("<seq_no><![CDATA[" + Convert.ToString(ldrpostingdata["main_chrgcd_seq_no"]) + "]]></seq_no>");
                    LsXml.Append("<account_id>" + Convert.ToString(ldrpostingdata["account_id"]) + "</account_id>");
                    LsXml.Append("<date_business><![CDATA[ " + CoreCommon.PFDBDateFormat(ldrpostingdata["date_business"]) + "]]></date_business>");
                    LsXml.Append("<date_system><![CDATA[ " + CoreCommon.PFDBDateFormat(ldrpostingdata["date_system"]) + "]]></date_system>");
                    LsXml.Append("<shifts><![CDATA[" + Convert.ToString(ldrpostingdata["shifts"]) + "]]></shifts>");
                    LsXml.Append("<user_id>" + Convert.ToString(ldrpostingdata["user_id"]) + "</user_id>");
                    LsXml.Append("<charge_code>" + Convert.ToString(ldrpostingdata["charge_code"]) + "</charge_code>");
                    LsXml.Append("<reference><![CDATA[" + Convert.ToString(ldrpostingdata["reference"]) + "]]></reference>");
                    LsXml.Append("<amount>" + Convert.ToString(ldrpostingdata["amount"]) + "</amount>");
                    LsXml.Append("<fx_code><![CDATA[" + Convert.ToString(ldrpostingdata["fx_code"]) + "]]></fx_code>");
                    LsXml.Append("<amount_fx>" + Convert.ToString(ldrpostingdata["amount_fx"]) + "</amount_fx>");
                    LsXml.Append("<folio_no>" + Convert.ToString(ldrpostingdata["folio_no"]) + "</folio_no>");
                    // The <trans_type> element is filled from the trans_category column, not from
                    // ar_trans_type.
                    LsXml.Append("<trans_type>" + Convert.ToString(ldrpostingdata["trans_category"]) + "</trans_type>");
                    LsXml.Append("<remarks><![CDATA[" + Convert.ToString(ldrpostingdata["remarks"]) + "]]></remarks>");
                    LsXml.Append("<xfr_remarks><![CDATA[" + Convert.ToString(ldrpostingdata["xfr_remarks"]) + "]]></xfr_remarks>");
                    LsXml.Append("<trans_seq_no>" + Convert.ToString(ldrpostingdata["trans_seq_no"]) + "</trans_seq_no>");
                    LsXml.Append("<main_chrgcd_seq_no>" + Convert.ToString(ldrpostingdata["main_chrgcd_seq_no"]) + "</main_chrgcd_seq_no>");
                    LsXml.Append("<manual_room_rate>" + Convert.ToString(ldrpostingdata["manual_room_rate"]) + "</manual_room_rate>");
                    LsXml.Append("<rate>" + Convert.ToString(ldrpostingdata["rate"]) + "</rate>");
                    LsXml.Append("<quantity>" + Convert.ToString(ldrpostingdata["quantity"]) + "</quantity>");
                    LsXml.Append("<unit_of_measure>" + Convert.ToString(ldrpostingdata["unit_of_measure"]) + "</unit_of_measure>");
                    LsXml.Append("<invoice_no>" + Convert.ToString(ldrpostingdata["invoice_no"]) + "</invoice_no>");
                    LsXml.Append("<property_id>" + Convert.ToString(ldrpostingdata["property_id"]) + "</property_id>");
                    // Unlike the AR posting document, no line break is added between rows.
                    LsXml.Append("</row>");

                }

                LsXml.Append("</GUESTLEDGER>");


                LsGuestLedgetPostingxml = LsXml.ToString();
                ret_status = true;

            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                ret_status = false;
            }
            return ret_status;
        }

        /// <summary>
        /// Builds the &lt;GENERALLEDGER&gt; document. One &lt;header&gt; holds interface_flag GL,
        /// source_id CB, an empty outlet_id, batch_no, max_batch_no as last_batch_no and the
        /// posting flag. It is followed by a &lt;row&gt; per GLTransactionData row, the table named
        /// by FetchGLTransactiondata in mode "F". The result is stored in the GLPOSTINGXML field.
        /// No regional format is set here.
        /// </summary>
        public bool GenerateGLLXML(DataSet dsARref, string CatchMessage, ref string ReturnMessage,int batch_no,int max_batch_no,DateTime trans_date,string Lsporperty_id, string posting_flag = "ACTIVE")
        {
            bool ret_status = false;
            StringBuilder LsXml = new StringBuilder();
            
            try
            {
                LsXml.Append("<GENERALLEDGER>");
                LsXml.Append("<header>");
                LsXml.Append("<interface_flag>GL</interface_flag>");
                // The property id argument goes in as raw text, and the transaction date is
                // formatted through CoreCommon.PFDBDateFormat.
                LsXml.Append("<property_id>"+ Lsporperty_id + "</property_id>");
                LsXml.Append("<trans_date>"+CoreCommon.PFDBDateFormat(trans_date)+"</trans_date>");
                LsXml.Append("<source_id>CB</source_id>");
                LsXml.Append("<posting_flag>"+ posting_flag + "</posting_flag>");
                // For example, batch_no 3 with max_batch_no 5 writes <batch_no>3</batch_no> and
                // later <last_batch_no>5</last_batch_no> in the header.
                LsXml.Append("<batch_no>"+batch_no.ToString()+"</batch_no>");
                LsXml.Append("<outlet_id></outlet_id>");
                LsXml.Append("<last_batch_no>"+max_batch_no.ToString()+"</last_batch_no>");
                LsXml.Append("</header>");
                foreach (DataRow ldrpostingdata in dsARref.Tables["GLTransactionData"].Rows)
                {
                    LsXml.Append("<row>");
                    LsXml.Append("<gl_code>" + Convert.ToString(ldrpostingdata["gl_code"]) + "</gl_code>");
                    LsXml.Append("<date_business><![CDATA[" + CoreCommon.PFDBDateFormat(ldrpostingdata["date_business"]) + "]]></date_business>");
                    LsXml.Append("<amount><![CDATA[" + Convert.ToString(ldrpostingdata["amount"]) + "]]></amount>");
                    LsXml.Append("<source_id><![CDATA[" + Convert.ToString(ldrpostingdata["source_id"]) + "]]></source_id>");
                    LsXml.Append("<document_no><![CDATA[" + Convert.ToString(ldrpostingdata["document_no"]) + "]]></document_no>");
                    LsXml.Append("<property_id><![CDATA[" + Convert.ToString(ldrpostingdata["property_id"]) + "]]></property_id>");
                    LsXml.Append("<particulars><![CDATA[" + Convert.ToString(ldrpostingdata["description"]) + "]]></particulars>");
                    // Each row's outlet_id holds that row's batch_no column, while the header's
                    // outlet_id stays empty.
                    LsXml.Append("<outlet_id>" + Convert.ToString(ldrpostingdata["batch_no"]) + "</outlet_id>");
                    LsXml.Append("<bank_transaction_flag>" + Convert.ToString(ldrpostingdata["bank_transaction_flag"]) + "</bank_transaction_flag>");
                    // bank_id comes from the deposit_bank_id column and cheque_no from chq_no.
                    // Null columns become empty elements through Convert.ToString.
                    LsXml.Append("<bank_id>" + Convert.ToString(ldrpostingdata["deposit_bank_id"]) + "</bank_id>");
                    LsXml.Append("<cheque_no>" + Convert.ToString(ldrpostingdata["chq_no"]) + "</cheque_no>");
                    // A DBNull cheque date is written as an empty element. Any other value is
                    // formatted through CoreCommon.PFDBDateFormat.
                    LsXml.Append("<cheque_date>" + (ldrpostingdata["chq_date"] != DBNull.Value ? CoreCommon.PFDBDateFormat(ldrpostingdata["chq_date"]) : "") + "</cheque_date>");
                    LsXml.Append("<ref_cheque_no>" + Convert.ToString(ldrpostingdata["ref_cheque_no"]) + "</ref_cheque_no>");
                    // source_gl_seq_no is taken from ledger_seq_no and trans_seq_no from
                    // main_seq_no.
                    LsXml.Append("<source_gl_seq_no>" + Convert.ToString(ldrpostingdata["ledger_seq_no"]) + "</source_gl_seq_no>");
                    LsXml.Append("<trans_seq_no>" + Convert.ToString(ldrpostingdata["main_seq_no"]) + "</trans_seq_no>");
                    LsXml.Append("<source_id_if>" + Convert.ToString(ldrpostingdata["source_id_if"]) + "</source_id_if>");
                    // The same posting_flag argument, "ACTIVE" unless given, is written on the
                    // header and repeated on every row.
                    LsXml.Append("<posting_flag>" + posting_flag + "</posting_flag>");
                    LsXml.Append("</row>");

                }

                LsXml.Append("</GENERALLEDGER>");


                LsGLPostingxml = LsXml.ToString();
                ret_status = true;

            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                ret_status = false;
            }
            return ret_status;
        }

        /// <summary>
        /// Reads log rows from clb_fetch_dayend_logs between BUISINESS_DATE_FROM and
        /// BUISINESS_DATE_TO for MODULE_NAME and the Lsproperty_id argument, naming the first table
        /// DayEndLogs. Its two output parameters are not read, so the result is true whenever no
        /// exception occurs.
        /// </summary>
        public bool FetchRecordsDayendLogs(string ConfigPath, string Lsproperty_id, ref DataSet ds,  ref string CatchMessage)
        {
            bool Llretains_status = false;
            SqlParameter[] Losparastofetch = new SqlParameter[6];
            Losparastofetch[0] = new SqlParameter("@business_date1", SqlDbType.DateTime);
            Losparastofetch[0].Value = LsBuisinessdatefrom;
            Losparastofetch[1] = new SqlParameter("@business_date2", SqlDbType.DateTime);
            Losparastofetch[1].Value = LsBuisinessdateto;
            Losparastofetch[2] = new SqlParameter("@module_name", SqlDbType.NVarChar, 50);
            Losparastofetch[2].Value = Lsmodulename;
            Losparastofetch[3] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            Losparastofetch[3].Direction = ParameterDirection.Output;
            Losparastofetch[4] = new SqlParameter("@return_status", SqlDbType.Int);
            Losparastofetch[4].Direction = ParameterDirection.Output;
            // NChar(5) is fixed length, so a property id shorter than five characters is padded
            // with spaces by the server.
            Losparastofetch[5] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            Losparastofetch[5].Value = Lsproperty_id;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_dayend_logs", Losparastofetch);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "DayEndLogs";

                }

                Llretains_status = true;
            }
            catch (Exception ex)
            {
                Llretains_status = false;
                CatchMessage = ex.Message;
            }
            return Llretains_status;
        }

        /// <summary>
        /// Reads user details from clb_fetch_product_user_details for the property and user
        /// arguments and names the first table UserList. The status outputs are not read, so the
        /// result is true whenever no exception occurs.
        /// </summary>
        public bool FetchRecordsForUserMapping(string ConfigPath, string Lsproperty_id,string LsUser_id, ref DataSet ds,  ref string CatchMessage)
        {
            bool Llretains_status = false;
            SqlParameter[] Losparastofetch = new SqlParameter[4];
            Losparastofetch[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparastofetch[0].Value = Lsproperty_id;
            Losparastofetch[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10);
            Losparastofetch[1].Value = LsUser_id;
            Losparastofetch[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            Losparastofetch[2].Direction = ParameterDirection.Output;
            Losparastofetch[3] = new SqlParameter("@return_status", SqlDbType.Int);
            Losparastofetch[3].Direction = ParameterDirection.Output;
            
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_product_user_details", Losparastofetch);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "UserList";

                }

                Llretains_status = true;
            }
            catch (Exception ex)
            {
                Llretains_status = false;
                CatchMessage = ex.Message;
            }
            return Llretains_status;
        }
        /// <summary>
        /// Runs clb_fetch_dayend_fodata for PROPERTY_ID and names the first table MemberLedger. The
        /// rows reach the caller only through ds, and the method returns true whenever no exception
        /// occurs.
        /// </summary>
        public bool PostToWISHFO(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool Llretains_status = false;
            SqlParameter[] Losparastofetch = new SqlParameter[1];
            Losparastofetch[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparastofetch[0].Value = LsPropertyID;
            
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_dayend_fodata", Losparastofetch);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MemberLedger";
                }

                Llretains_status = true;
            }
            catch (Exception ex)
            {
                Llretains_status = false;
                CatchMessage = ex.Message;
            }
            return Llretains_status;
        }

        /// <summary>
        /// Runs clb_accounting_PostToWISHFO with SEQ_NO and PROPERTY_ID and names the first table
        /// MemberLedger. SEQ_NO is filled by a successful ProcessSubscriptionPosting on this
        /// instance; without that call, the default empty string is sent.
        /// </summary>
        public bool PostSubscriptionToWISHFO(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool Llretains_status = false;
            SqlParameter[] Losparastofetch = new SqlParameter[2];
            Losparastofetch[0] = new SqlParameter("@seq_no", SqlDbType.NVarChar, 2000);
            Losparastofetch[0].Value = LsSeqNo;
            Losparastofetch[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparastofetch[1].Value = LsPropertyID;
            
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_accounting_PostToWISHFO", Losparastofetch);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MemberLedger";
                }

                Llretains_status = true;
            }
            catch (Exception ex)
            {
                Llretains_status = false;
                CatchMessage = ex.Message;
            }
            return Llretains_status;
        }

        public bool subscriptionrecordsforFO(string ConfigPath, ref DataSet ds,  ref string CatchMessage, ref int no_of_grp)
        {
            bool Llretains_status = false;
            SqlParameter[] Losparastofetch = new SqlParameter[4];
            Losparastofetch[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparastofetch[0].Value = LsPropertyID;
            Losparastofetch[1] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 5);
            Losparastofetch[1].Value = string.Empty;
            Losparastofetch[2] = new SqlParameter("@caller", SqlDbType.NVarChar, 5);
            Losparastofetch[2].Value = LsCaller;
            Losparastofetch[3] = new SqlParameter("@max_rec_post", SqlDbType.Int);
            Losparastofetch[3].Value = Lsmax_rec_post_to_fo;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchpaymentfopostingdtls", Losparastofetch);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "FOPostingDtls";
                    // The count is read only when exactly two tables return. For example, a second
                    // table with no_of_grp 4 gives 4, while one or three tables give 0. A second
                    // table with no rows throws and the method returns false.
                    no_of_grp = ds.Tables.Count == 2 ? Convert.ToInt32(ds.Tables[1].Rows[0]["no_of_grp"]) : 0;
                }

                Llretains_status = true;
            }
            catch (Exception ex)
            {
                Llretains_status = false;
                CatchMessage = ex.Message;
            }
            return Llretains_status;
        }
        public bool UpdateFOTransactionFlag(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Ldbretains_status = false;
            SqlParameter[] Losparaupdatefoflag = new SqlParameter[5];
            Losparaupdatefoflag[0] = new SqlParameter("@invoice_no", SqlDbType.NVarChar, 40);
            Losparaupdatefoflag[0].Value = Liinvoice_no;
            Losparaupdatefoflag[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparaupdatefoflag[1].Value = LsPropertyID;
            Losparaupdatefoflag[2] = new SqlParameter("@tran_seq_no", SqlDbType.Int);
            Losparaupdatefoflag[2].Value = LiTranSeqNo;
            Losparaupdatefoflag[3] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            Losparaupdatefoflag[3].Direction = ParameterDirection.Output;
            Losparaupdatefoflag[4] = new SqlParameter("@return_status", SqlDbType.Int);
            Losparaupdatefoflag[4].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FOTransactionFlag", Losparaupdatefoflag);
                if (Convert.ToInt32(Losparaupdatefoflag[4].Value) == 1)
                    Ldbretains_status = true;
                else
                    Ldbretains_status = false;

                ReturnMessage = Convert.ToString(Losparaupdatefoflag[3].Value);
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }

        public bool FailedFOPosting(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Ldbretains_status = false;
            SqlParameter[] Losparafailedfoposting = new SqlParameter[4];
            Losparafailedfoposting[0] = new SqlParameter("@seq_no", SqlDbType.BigInt);
            Losparafailedfoposting[0].Value = LiSeqNo;
            Losparafailedfoposting[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparafailedfoposting[1].Value = LsPropertyID;
            Losparafailedfoposting[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            Losparafailedfoposting[2].Direction = ParameterDirection.Output;
            Losparafailedfoposting[3] = new SqlParameter("@return_status", SqlDbType.Int);
            Losparafailedfoposting[3].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FailedFOPosting", Losparafailedfoposting);
                if (Convert.ToInt32(Losparafailedfoposting[3].Value) == 1)
                    Ldbretains_status = true;
                else
                    Ldbretains_status = false;

                ReturnMessage = Convert.ToString(Losparafailedfoposting[2].Value);
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }

        /// <summary>
        /// Stores DATA, SOURCE, DESC, BUISINESS_DATE and PROPERTY_ID through clb_profile_FOXMLLog.
        /// No status output exists, so true only means the call did not throw. Exceptions are
        /// swallowed with no message returned and no log row.
        /// </summary>
        public bool FO_XML_LOG(string ConfigPath)
        {
            bool Ldbretains_status = false;
            SqlParameter[] Losparafoxmllog = new SqlParameter[5];
            Losparafoxmllog[0] = new SqlParameter("@business_date", SqlDbType.DateTime);
            Losparafoxmllog[0].Value = LdtBuisinessdate;
            Losparafoxmllog[1] = new SqlParameter("@source", SqlDbType.NVarChar, 10);
            Losparafoxmllog[1].Value = Lssource;
            Losparafoxmllog[2] = new SqlParameter("@data", SqlDbType.NText);
            Losparafoxmllog[2].Value = Lsdata;
            // @source and @description are both declared with length 10, so SqlClient sends at
            // most ten characters of each.
            Losparafoxmllog[3] = new SqlParameter("@description", SqlDbType.NVarChar, 10);
            Losparafoxmllog[3].Value = Lsdesc;
            Losparafoxmllog[4] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparafoxmllog[4].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FOXMLLog", Losparafoxmllog);
                Ldbretains_status = true;
            }
            catch (Exception)
            {
            }
            return Ldbretains_status;
        }

        public bool DayEndLogSave(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Ldbretains_status = false;
            try
            {
                SqlParameter[] Losparadayendgeneratebills = new SqlParameter[12];
                Losparadayendgeneratebills[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Losparadayendgeneratebills[0].Value = LsPropertyID;
                Losparadayendgeneratebills[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 5);
                Losparadayendgeneratebills[1].Value = LsUser_id;
                Losparadayendgeneratebills[2] = new SqlParameter("@process_id", SqlDbType.Int);
                Losparadayendgeneratebills[2].Value = Lsprocessid;
                Losparadayendgeneratebills[3] = new SqlParameter("@process_desc", SqlDbType.NVarChar, 50);
                Losparadayendgeneratebills[3].Value = Lsprocess_desc;
                Losparadayendgeneratebills[4] = new SqlParameter("@sub_process_id", SqlDbType.Int);
                Losparadayendgeneratebills[4].Value = Lssub_processid;
                Losparadayendgeneratebills[5] = new SqlParameter("@remarks", SqlDbType.NVarChar, 500);
                Losparadayendgeneratebills[5].Value = Lsremarks;
                Losparadayendgeneratebills[6] = new SqlParameter("@seqno", SqlDbType.Int);
                Losparadayendgeneratebills[6].Value = Lsseqno;
                // Declared NChar(1), so only the first character of PROCESS_STATUS is stored. The
                // DayEndLog calls in this class pass single letters: "E", "F", "S" or "C".
                Losparadayendgeneratebills[7] = new SqlParameter("@status", SqlDbType.NChar, 1);
                Losparadayendgeneratebills[7].Value = Lsprocess_status;
                Losparadayendgeneratebills[8] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                Losparadayendgeneratebills[8].Direction = ParameterDirection.Output;
                Losparadayendgeneratebills[9] = new SqlParameter("@return_status", SqlDbType.Int);
                Losparadayendgeneratebills[9].Direction = ParameterDirection.Output;
                Losparadayendgeneratebills[10] = new SqlParameter("@business_date", SqlDbType.DateTime);
                Losparadayendgeneratebills[10].Value = Convert.ToDateTime(LdtBuisinessdate);
                Losparadayendgeneratebills[11] = new SqlParameter("@batch_no", SqlDbType.Int);
                // BATCH_NO is nullable and stays null unless the last DayEndLog call, or a caller,
                // set a batch number.
                Losparadayendgeneratebills[11].Value = IntBatch_no;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_day_end_process_log", Losparadayendgeneratebills);
                    if (Convert.ToInt32(Losparadayendgeneratebills[9].Value) == 1)
                        Ldbretains_status = true;
                    else
                        Ldbretains_status = false;

                    ReturnMessage = Convert.ToString(Losparadayendgeneratebills[8].Value);
                }
                catch (Exception ex)
                {
                    Ldbretains_status = false;
                    CatchMessage = ex.Message;
                }
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }

        /// <summary>
        /// Fills the logging properties of objcore, then saves the row through its DayEndLogSave.
        /// Callers here pass this, so PROPERTY_ID, USER_ID, PROCESSID, PROCESS_DESC,
        /// SUB_PROCESS_ID, REMARKS, SEQNO, PROCESS_STATUS and BATCH_NO on this instance change
        /// after every log call. Logging failures never reach the caller: the save's messages go
        /// into locals that are dropped, and exceptions are swallowed.
        /// </summary>
        public void DayEndLog(DayEndProcess objcore,string property_id, string user_id, int process_id, string process_desc, int sub_process_id, string remarks, int seqno, string status, int? batch_no = null)
        {
            string retmessage = string.Empty;
            string catchmessage = string.Empty;
            try
            {
                // The config path comes from the current HTTP request. Outside a request
                // HttpContext.Current is null, the dereference throws before any property is
                // assigned, and nothing is logged.
                string path = HttpContext.Current.Request.PhysicalApplicationPath;
                objcore.PROPERTY_ID = property_id;
                objcore.USER_ID = user_id;
                objcore.PROCESSID = process_id;
                objcore.PROCESS_DESC = process_desc;
                objcore.SUB_PROCESS_ID = sub_process_id;
                objcore.REMARKS = remarks;
                objcore.SEQNO = seqno;
                objcore.PROCESS_STATUS = status;
                // An omitted batch_no is null, so a log call without one resets BATCH_NO. For
                // example, logging batch 7 and then logging a failure without a batch leaves
                // BATCH_NO null.
                objcore.BATCH_NO = batch_no;
                objcore.DayEndLogSave(path, ref catchmessage, ref retmessage);
            }
            catch (Exception)
            {

            }
            
        }

        public bool SaveIfXferLog(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Ldbretains_status = false;
            try
            {
                SqlParameter[] Losparasaveifxferlog = new SqlParameter[12];
                Losparasaveifxferlog[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Losparasaveifxferlog[0].Value = LsPropertyID;
                Losparasaveifxferlog[1] = new SqlParameter("@xfer_date", SqlDbType.DateTime);
                Losparasaveifxferlog[1].Value = Lsxfer_date;
                Losparasaveifxferlog[2] = new SqlParameter("@xfer_by", SqlDbType.NVarChar, 20);
                Losparasaveifxferlog[2].Value = Lsxfer_by;
                Losparasaveifxferlog[3] = new SqlParameter("@tran_count", SqlDbType.Int);
                Losparasaveifxferlog[3].Value = Lstran_count;
                Losparasaveifxferlog[4] = new SqlParameter("@dr_amount", SqlDbType.Money);
                // The double amounts are sent as SqlDbType.Money, and the same holds for the
                // credit and the res_ amounts that follow.
                Losparasaveifxferlog[4].Value = Lsdr_amount;
                Losparasaveifxferlog[5] = new SqlParameter("@cr_amount", SqlDbType.Money);
                Losparasaveifxferlog[5].Value = Lscr_amount;
                Losparasaveifxferlog[6] = new SqlParameter("@module_id", SqlDbType.Int);
                Losparasaveifxferlog[6].Value = Lsmodule_id;
                Losparasaveifxferlog[7] = new SqlParameter("@res_tran_count", SqlDbType.Int);
                Losparasaveifxferlog[7].Value = Lsres_tran_count;
                Losparasaveifxferlog[8] = new SqlParameter("@res_dr_amount", SqlDbType.Money);
                Losparasaveifxferlog[8].Value = Lsres_dr_amount;
                Losparasaveifxferlog[9] = new SqlParameter("@res_cr_amount", SqlDbType.Money);
                Losparasaveifxferlog[9].Value = Lsres_cr_amount;
                Losparasaveifxferlog[10] = new SqlParameter("@return_status", SqlDbType.Int);
                Losparasaveifxferlog[10].Direction = ParameterDirection.Output;
                Losparasaveifxferlog[11] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
                Losparasaveifxferlog[11].Direction = ParameterDirection.Output;


                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_if_xfer_log", Losparasaveifxferlog);
                    if (Convert.ToInt32(Losparasaveifxferlog[10].Value) == 1)
                        Ldbretains_status = true;
                    else
                        Ldbretains_status = false;

                    ReturnMessage = Convert.ToString(Losparasaveifxferlog[11].Value);
                }
                catch (Exception ex)
                {
                    Ldbretains_status = false;
                    CatchMessage = ex.Message;
                }
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }


        /// <summary>
        /// Fetches e-invoicing data from clb_fetch_e_invoice_details for PROPERTY_ID, USER_ID and
        /// an optional invoice list. It names three tables EInvoiceConfig, SupplierInfo and
        /// ItemInfo. Its parameters are built in a List and passed as an array.
        /// </summary>
        public bool FetchEInvoiceingData(string ConfigPath, ref DataSet ds, ref string CatchMessage, string selectedInvoices = "")
        {
            List<SqlParameter> lloutputparameters = new List<SqlParameter>();
            SqlParameter lloutputparameter = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lloutputparameter.Value = LsPropertyID;
            lloutputparameters.Add(lloutputparameter);
            lloutputparameter = new SqlParameter("@user_id", SqlDbType.NVarChar, 10);
            lloutputparameter.Value = LsUser_id;
            lloutputparameters.Add(lloutputparameter);
            lloutputparameter = new SqlParameter("@invoice_nos", SqlDbType.NVarChar, -1);
            // An empty selectedInvoices is sent as DBNull, so the procedure receives SQL NULL
            // rather than an empty string. Any other text is sent unchanged.
            if (selectedInvoices != "")
            {
                lloutputparameter.Value = selectedInvoices;
            }
            else
            {
                lloutputparameter.Value = DBNull.Value;
            }
            
            lloutputparameters.Add(lloutputparameter);
            bool Llretains_status = false;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_e_invoice_details", lloutputparameters.ToArray());
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "EInvoiceConfig";
                    ds.Tables[1].TableName = "SupplierInfo";
                    ds.Tables[2].TableName = "ItemInfo";
                    // Any returned result must have at least three tables. Success needs both
                    // SupplierInfo and ItemInfo to have rows, and EInvoiceConfig is not checked.
                    // For example, five supplier rows with no item rows give false, with
                    // CatchMessage untouched and no log row.
                    if(ds.Tables["SupplierInfo"].Rows.Count > 0 && ds.Tables["ItemInfo"].Rows.Count > 0)
                    {
                        Llretains_status = true;
                    }
                    else
                    {
                        Llretains_status = false;
                    }
                }
                    

                else
                {
                    CatchMessage = "";
                    // No tables at all is logged under process 3, seqno 6 with status "E" and
                    // leaves CatchMessage empty.
                    DayEndLog(this, LsPropertyID, LsUser_id, 3, "E_INVOICEING", 1, "No EInvoicing Data Fetched", 6, "E");
                    Llretains_status = false;
                }

            }
            catch (Exception ex)
            {
                DayEndLog(this, LsPropertyID, LsUser_id, 3, "E_INVOICEING", 1, "EInvoicing Data Fetch Exception- " + Convert.ToString(ex.Message), 6, "F");
                Llretains_status = false;
                CatchMessage = ex.Message;
            }
            return Llretains_status;
        }

        public bool SaveEInvoiceingData(string ConfigPath, string LsPropertyID, string LsUserID, string LsXml, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Ldbretains_status = false;
            try
            {
                SqlParameter[] Losparaupdatefoflag = new SqlParameter[5];
                Losparaupdatefoflag[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Losparaupdatefoflag[0].Value = LsPropertyID;
                Losparaupdatefoflag[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
                Losparaupdatefoflag[1].Value = LsUserID;
                Losparaupdatefoflag[2] = new SqlParameter("@xml_data", SqlDbType.NText);
                Losparaupdatefoflag[2].Value = LsXml;
                Losparaupdatefoflag[3] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                Losparaupdatefoflag[3].Direction = ParameterDirection.Output;
                Losparaupdatefoflag[4] = new SqlParameter("@return_status", SqlDbType.Int);
                Losparaupdatefoflag[4].Direction = ParameterDirection.Output;

                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_e_invoice_details", Losparaupdatefoflag);
                if (Convert.ToInt32(Losparaupdatefoflag[4].Value) == 1)
                    Ldbretains_status = true;
                else
                    Ldbretains_status = false;

                ReturnMessage = Convert.ToString(Losparaupdatefoflag[3].Value);
            }
            catch (Exception ex)
            {
                Ldbretains_status = false;
                CatchMessage = ex.Message;
            }
            return Ldbretains_status;
        }   
        
        /// <summary>
        /// Reads validation errors from clb_fetchdatavalidation_error using only its arguments:
        /// property, user, day-end session id, business date and module names. Tables keep their
        /// default names, and the result is true whenever no exception occurs.
        /// </summary>
        public bool FetchValidationError(string ConfigPath,string property_id, string userID, string session_id, DateTime dateBusiness,string module_names, ref DataSet ds, ref string CatchMessage)
        {
            bool Llretains_status = false;
            SqlParameter[] Losparastofetch = new SqlParameter[5];
            Losparastofetch[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparastofetch[0].Value = property_id;
            Losparastofetch[1] = new SqlParameter("@userid", SqlDbType.NVarChar, 5);
            Losparastofetch[1].Value = userID;
            Losparastofetch[2] = new SqlParameter("@dayend_session_id", SqlDbType.NVarChar, 128);
            Losparastofetch[2].Value = session_id;
            Losparastofetch[3] = new SqlParameter("@date_business", SqlDbType.DateTime);
            Losparastofetch[3].Value = dateBusiness;

            // Declared with length 20, so a module_names list longer than twenty characters is cut
            // to its first twenty when sent.
            Losparastofetch[4] = new SqlParameter("@module_names", SqlDbType.NVarChar, 20);
            Losparastofetch[4].Value = module_names;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetchdatavalidation_error", Losparastofetch);

                Llretains_status = true;
            }
            catch (Exception ex)
            {
                Llretains_status = false;
                CatchMessage = ex.Message;
            }
            return Llretains_status;
        }

        public bool FetchGLCompare(string ConfigPath, ref DataSet ds, ref string CatchMessage,DateTime from_dt,DateTime to_dt,ref string error_msg)
        {
            bool Llretains_status = false;
            SqlParameter[] Losparastofetch = new SqlParameter[5];
            Losparastofetch[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Losparastofetch[0].Value = LsPropertyID;
            Losparastofetch[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            Losparastofetch[1].Value = LsUser_id;
            Losparastofetch[2] = new SqlParameter("@from_dt", SqlDbType.DateTime);
            Losparastofetch[2].Value = from_dt;
            Losparastofetch[3] = new SqlParameter("@tilldate", SqlDbType.DateTime);
            Losparastofetch[3].Value = to_dt;
            Losparastofetch[4] = new SqlParameter("@error_msg", SqlDbType.NVarChar, 255);
            Losparastofetch[4].Direction = ParameterDirection.Output;
            
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_gl_compare",Losparastofetch);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "GLCompare";
                }
                // The method returns true even when error_msg is non-empty, so callers must
                // inspect error_msg as well as the bool.
                error_msg = Convert.ToString(Losparastofetch[4].Value);
                Llretains_status = true;
            }
            catch (Exception ex)
            {
                Llretains_status = false;
                CatchMessage = ex.Message;
            }
            return Llretains_status;
        }

    }
} 
