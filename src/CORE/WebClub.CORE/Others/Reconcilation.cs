/*
 * Holds reconciliation context and totals as plain properties, and fetches reconciliation data for
 * a property over a date range. The properties cover process and sub-process ids, sequence
 * numbers, transfer details, and transaction counts with debit and credit amounts, including
 * matching res-prefixed totals. FetchClubTransaction reads none of them and takes all its inputs
 * as arguments. The fetch loads the shared connection string only when it is empty, runs one
 * stored procedure and names the result tables it relies on, reporting failure through a boolean
 * and CatchMessage.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Others
{
    public class Reconcilation
    {
        /// <summary>
        /// The int fields LiTranSeqNo and LiSeqNo (TRAN_SEQ_NO and SEQ_NO1) are separate from the
        /// string LsSeqNo behind SEQ_NO, so setting one sequence property does not change the
        /// others.
        /// </summary>
        int LiTranSeqNo;
        int LiSeqNo;
        int Lsprocessid;
        int Lssub_processid;
        int Lsseqno;
        int Lstran_count;
        double Lsdr_amount;
        double Lscr_amount;
        int Lsmodule_id;
        int Lsres_tran_count;
        double Lsres_dr_amount;
        double Lsres_cr_amount;
        int Lsmax_rec_post_to_fo;
        string LsMailType = string.Empty;
        /// <summary>
        /// Dates default to 1 January 1900. The business date is kept as a DateTime, while the from
        /// and to bounds below are kept as strings in the same day-month-year text form.
        /// </summary>
        DateTime LdtBuisinessdate = Convert.ToDateTime("01Jan1900");
        string LsBuisinessdatefrom = "01Jan1900";
        string LsBuisinessdateto = "01Jan1900";
        string LsPropertyID = string.Empty;
        string LsTermID = string.Empty;
        string Lssource = string.Empty;
        string Lsdesc = string.Empty;
        string Lsdata = string.Empty;
        string LsSeqNo = string.Empty;
        string LsMenu_id = string.Empty;
        string Liinvoice_no = string.Empty;
        string LsCaller = string.Empty;
        string Lsprocess_desc = string.Empty;
        string Lsstatus = string.Empty;
        /// <summary>
        /// The transfer date shares the 1 January 1900 default.
        /// </summary>
        DateTime Lsxfer_date = Convert.ToDateTime("01jan1900");
        string Lsxfer_by = string.Empty;
        string retransfer_flag = string.Empty;
        #region Constructor

        /// <summary>
        /// DEfault Constructor
        /// </summary>
        public Reconcilation()
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// Process id to be reconcilied
        /// </summary>
        public int PROCESSID
        {
            get { return Lsprocessid; }
            set { Lsprocessid = value; }
        }

        /// <summary>
        /// Process Desc of the id to be reconsilue
        /// </summary>
        public string PROCESS_DESC
        {
            get { return Lsprocess_desc; }
            set { Lsprocess_desc = value; }
        }

        /// <summary>
        /// Sub Process id to be reconcilied
        /// </summary>
        public int SUB_PROCESS_ID
        {
            get { return Lssub_processid; }
            set { Lssub_processid = value; }
        }

        /// <summary>
        /// Sequence no
        /// </summary>
        public int SEQNO
        {
            get { return Lsseqno; }
            set { Lsseqno = value; }
        }


         /// <summary>
        /// Status
        /// </summary>
        public string STATUS
        {
            get { return Lsstatus; }
            set { Lsstatus = value; }
        }
        /// <summary>
        /// Propert Id of Property 
        /// </summary>
        public string PROPERTY_ID
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }
        }

        /// <summary>
        /// Business Date in generic format
        /// </summary>
        public DateTime BUISINESS_DATE
        {
            get { return LdtBuisinessdate; }
            set { LdtBuisinessdate = value; }
        }



        /// <summary>
        /// Kept as a free string; nothing in this class limits its values.
        /// </summary>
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
        
        
        /// <summary>
        /// Date From in string format
        /// </summary>
        public string BUISINESS_DATE_FROM
        {
            get { return LsBuisinessdatefrom; }
            set { LsBuisinessdatefrom = value; }
        }

        /// <summary>
        /// Date To in String Format
        /// </summary>
        public string BUISINESS_DATE_TO
        {
            get { return LsBuisinessdateto; }
            set { LsBuisinessdateto = value; }
        }

        /// <summary>
        /// Term id of PC where user Login
        /// </summary>
        public string TERM_ID
        {
            get { return LsTermID; }
            set { LsTermID = value; }
        }

        /// <summary>
        /// SEQ no of Source Transactions
        /// </summary>
        public int SEQ_NO1
        {
            get { return LiSeqNo; }
            set { LiSeqNo = value; }
        }

        /// <summary>
        ///To store Tran seq no from Pos
        /// </summary>
        public int TRAN_SEQ_NO
        {
            get { return LiTranSeqNo; }
            set { LiTranSeqNo = value; }
        }

        /// <summary>
        /// Source Column of Pos data if same transaction found in Club
        /// </summary>
        public string SOURCE
        {
            get { return Lssource; }
            set { Lssource = value; }
        }

        /// <summary>
        /// Dec
        /// </summary>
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


        #endregion

        #region Methods
        public bool FetchClubTransaction(string ConfigPath, DateTime LsFromDate, DateTime LsToDate, string Lstype_of, string Lsproperty_id,string Lsshow_by, ref DataSet ds, ref string CatchMessage)
        {

            bool IsExecuted = false;
            // Parameters are built before the try block, so their order must match the indexes
            // used below: @error_code and @return_status are outputs at positions 4 and 5, and
            // @show_by is last at 6.
            SqlParameter[] Param ={
                        new SqlParameter ("@property_id",SqlDbType.NChar,5),
                        new SqlParameter ("@from_dt",SqlDbType.DateTime),
                        new SqlParameter ("@to_dt",SqlDbType.DateTime),
                        new SqlParameter ("@type_of",SqlDbType.NVarChar,10),
                        new SqlParameter ("@error_code",SqlDbType.VarChar,255),
                        new SqlParameter ("@return_status",SqlDbType.Int),
                        new SqlParameter ("@show_by",SqlDbType.NVarChar,2)};
            Param[0].Value = Lsproperty_id;
            Param[1].Value = LsFromDate;
            Param[2].Value = LsToDate;
            Param[3].Value = Lstype_of;
            Param[4].Direction = ParameterDirection.Output;
            Param[5].Direction = ParameterDirection.Output;
            Param[6].Value = Lsshow_by;
            try
            {
                // The connection string is loaded from ConfigPath only while it is found empty,
                // and is shared through CoreCommon.
                if(CoreCommon.CONNECTION_STRING==string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_reconcilation_data", Param);
                // Table 0 is named reco_data whenever any table comes back. Table 3 is named
                // inv_reco_data only when at least four exist, and tables 1 and 2 keep the names
                // the DataSet gave them. With four tables both renames apply; with two, only
                // reco_data is set.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "reco_data";
                }
                if (ds.Tables.Count > 3)
                {
                    ds.Tables[3].TableName = "inv_reco_data";
                }
                // Success is reported whenever the procedure runs without an exception, even if it
                // returns no tables; the output status values do not affect it.
                IsExecuted = true;
            }
            catch (Exception ex)
            {
                // On an exception ds is replaced only if ExecuteDataset had already returned, so
                // callers should check the boolean before using it.
                IsExecuted = false;
                CatchMessage = ex.Message;
            }
            return IsExecuted;

        }
       
        #endregion

    }
}
