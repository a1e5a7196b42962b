/*
 * Drives DayEndProcess through the day end one method at a time: pre-checks, member posting,
 * bills, revenue adjustment, subscription posting, status and date changes, AR and GL interface
 * XML with its log, front office posting, GST and e-invoice data, and the day end logs. Many steps
 * take their inputs from properties set beforehand, mostly by NewDayEnd, and each test checks the
 * ref replies and the parameters StandIn.LastCall reports. Dates set as DateTime go out as
 * yyyy-MM-dd HH:mm:ss text. The last test routes a failing status change through WebHost.Run and
 * checks the log row it writes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Others;
using Xunit;

namespace WebClub.CORE.Tests.Accounting
{
    public class DayEndProcessTests
    {
        /// <summary>
        /// Returns a new object on each call, so properties a step writes back, such as SEQ_NO,
        /// cannot carry from one test into another.
        /// </summary>
        private static DayEndProcess NewDayEnd()
        {
            DayEndProcess LobjDayEnd = new DayEndProcess();
            LobjDayEnd.PROPERTY_ID = "P0001";
            LobjDayEnd.USER_ID = "U01";
            LobjDayEnd.TERM_ID = "T1";
            LobjDayEnd.MENU_ID = "DAYEND";
            // Set at midnight, so the procedures receive this date with a zero time part in
            // yyyy-MM-dd HH:mm:ss form.
            LobjDayEnd.BUISINESS_DATE = new DateTime(2024, 3, 5);
            LobjDayEnd.RETRANSFER_FLAG = "N";
            return LobjDayEnd;
        }

        [Fact]
        public void PreChecksListBackdatedDatesTheDayEndSettingsAndInterfaceAmounts()
        {
            DayEndProcess LobjDayEnd = NewDayEnd();
            List<string> LobjOldDates = new List<string>();
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "";

            // Back-dated dates come back in the list as day, month abbreviation and year with no
            // padding or separators, in the order the procedure returns them; the call-from code
            // is sent unchanged.
            Assert.True(LobjDayEnd.CheckBackDatedTransactions(StandIn.ConfigPath, "DE", "P0001", "U01", ref LobjOldDates, ref LsCatch), LsCatch);
            Assert.Equal(new[] { "4Mar2024", "5Mar2024" }, LobjOldDates);
            Assert.Equal("DE", StandIn.LastCall("clb_check_backdated_trans")["@call_from"]);

            // In mode D the list arrives as named tables, including AllowDayend and
            // ValidationEmails.
            Assert.True(LobjDayEnd.FetchARList(StandIn.ConfigPath, "U01", "D", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("Y", Lds.Tables["AllowDayend"].Rows[0]["allow_dayend"]);
            Assert.Equal("accounts@example.org", Lds.Tables["ValidationEmails"].Rows[0]["email_id"]);
            Assert.Equal("D", StandIn.LastCall("clb_fetchdayendlist")["@mode"]);

            // Unlike the other fetches, this one takes the property id as its last argument; the
            // amount comes back as text with two decimals in the first table.
            Assert.True(LobjDayEnd.FetchDataForGL_ARInterfaceAmountCheck(StandIn.ConfigPath, ref Lds, ref LsReturn, ref LsCatch, "P0001"), LsCatch);
            Assert.Equal("1500.00", Lds.Tables[0].Rows[0]["interface_amount"]);

            // The session id and the comma-separated module list each go out unchanged as a single
            // text parameter.
            Assert.True(LobjDayEnd.FetchValidationError(StandIn.ConfigPath, "P0001", "U01", "S-77", new DateTime(2024, 3, 5), "AR,GL", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("AR id missing for M0102", Lds.Tables[0].Rows[0]["error_desc"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_fetchdatavalidation_error");
            Assert.Equal("S-77", LobjSent["@dayend_session_id"]);
            Assert.Equal("AR,GL", LobjSent["@module_names"]);
        }

        [Fact]
        public void MemberPostingOfTheDayReturnsTheProcedureMessage()
        {
            string LsReturn = "", LsCatch = "";

            // The procedure's message is returned in LsReturn, and the USER_ID property travels as
            // @user_code.
            Assert.True(NewDayEnd().DayEndMemberPosting(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("Member posting done", LsReturn);
            Assert.Equal("U01", StandIn.LastCall("clb_dayend_memberposting")["@user_code"]);
        }

        [Fact]
        public void BillsOfTheDayAreGenerated()
        {
            string LsReturn = "", LsCatch = "";

            // Bill generation takes no arguments beyond the config path; the property id comes
            // from PROPERTY_ID.
            Assert.True(NewDayEnd().DayEndGenerateBills(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("Bills generated", LsReturn);
            Assert.Equal("P0001", StandIn.LastCall("clb_dayend_generatebills")["@property_id"]);
        }

        [Fact]
        public void RevenueAdjustmentRunsFromTheTerminal()
        {
            string LsReturn = "", LsCatch = "";

            // The terminal set by NewDayEnd is the one sent as @term_id.
            Assert.True(NewDayEnd().DayEndRevenueAdjustment(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("Revenue adjusted", LsReturn);
            Assert.Equal("T1", StandIn.LastCall("clb_accounting_memberrevenueadjuststart")["@term_id"]);
        }

        [Fact]
        public void SubscriptionPostingRunsAutomaticallyAndSucceedsOnStatusZero()
        {
            DayEndProcess LobjDayEnd = NewDayEnd();
            string LsReturn = "", LsCatch = "";

            // Besides the message, a successful posting writes the sequence number from the reply
            // into SEQ_NO on the object. The method always sends @is_auto as Y, and MENU_ID is
            // sent as @menu_id.
            Assert.True(LobjDayEnd.ProcessSubscriptionPosting(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("Subscriptions posted", LsReturn);
            Assert.Equal("4501", LobjDayEnd.SEQ_NO);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_AutoProcessMemberSubscriptionPosting");
            Assert.Equal("Y", LobjSent["@is_auto"]);
            Assert.Equal("DAYEND", LobjSent["@menu_id"]);
        }

        [Fact]
        public void StatusChangeSucceedsOnReturnStatusWithTheProcedureMessage()
        {
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "", LsDate = "";

            // Success fills both LsReturn with the procedure's message and the data set, whose
            // first table lists the members with their new status.
            Assert.True(NewDayEnd().ChangeMemberStatus(StandIn.ConfigPath, ref LsReturn, ref Lds, ref LsCatch, ref LsDate), LsCatch);
            Assert.Equal("1 member lapsed", LsReturn);
            Assert.Equal("L", Lds.Tables[0].Rows[0]["new_status"]);
            Assert.Equal("U01", StandIn.LastCall("clb_member_AutoStatusUpdate")["@user_code"]);
        }

        [Fact]
        public void BusinessDateRollsOverToTheProcedureDate()
        {
            string LsReturn = "", LsCatch = "", LsDate = "";

            // The new business date comes back through LsDate in the same unpadded day-month-year
            // text form that the back-dated check uses.
            Assert.True(NewDayEnd().ChangeBusinessDate(StandIn.ConfigPath, ref LsReturn, ref LsCatch, ref LsDate), LsCatch);
            Assert.Equal("6Mar2024", LsDate);
            Assert.Equal("P0001", StandIn.LastCall("clb_change_businessdate")["@property_id"]);
        }

        [Fact]
        public void ARInterfaceXmlIsBuiltFromTheFetchedRowsAndLogged()
        {
            DayEndProcess LobjDayEnd = NewDayEnd();
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjDayEnd.FetchARTransBatches(StandIn.ConfigPath, ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("1", Lds.Tables["ARProcessBatch"].Rows[0]["batch_no"]);
            // The batch number and mode follow the data set and catch arguments, in that order;
            // the integer batch goes out as text, and the business date comes from BUISINESS_DATE.
            Assert.True(LobjDayEnd.FetchARTransactiondata(StandIn.ConfigPath, ref Lds, ref LsCatch, 1, "A"), LsCatch);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_Fetchprocess_ar_transaction");
            Assert.Equal("2024-03-05 00:00:00", LobjSent["@business_date"]);
            Assert.Equal("1", LobjSent["@batch_no"]);
            Assert.Equal("A", LobjSent["@mode"]);

            // The generator reads the tables fetched above from Lds and keeps its result in
            // ARPOSTINGXML. LsCatch is passed by value here, so it cannot carry an error back.
            Assert.True(LobjDayEnd.GenerateARPostingXML(Lds, LsCatch, ref LsReturn));
            LobjDayEnd.SOURCE = "AR";
            LobjDayEnd.DESC = "ARPOSTING";
            // FO_XML_LOG logs whatever DATA holds, so DATA must be assigned after the XML is
            // generated.
            LobjDayEnd.DATA = LobjDayEnd.ARPOSTINGXML;
            Assert.True(LobjDayEnd.FO_XML_LOG(StandIn.ConfigPath));
            string LsSent = StandIn.LastCall("clb_profile_FOXMLLog")["@data"];
            // The expected text pins details the generator must keep. After each row block comes a
            // literal backslash and n, not a line break. Only some values are wrapped in CDATA.
            // The day is padded with a leading space in ar_date_trn but not in ar_date_updated.
            Assert.StartsWith("<ARPOSTING><row><ar_id>AR77</ar_id><ar_date_trn><![CDATA[ 5Mar2024]]></ar_date_trn><ar_trans_type>INV</ar_trans_type><ar_doc_no>1201</ar_doc_no>"
                + "<ar_particulars><![CDATA[Subscription Mar]]></ar_particulars><ar_amount>1500.00</ar_amount><ar_created_by>U01</ar_created_by><ar_input_by>U01</ar_input_by>"
                + "<ar_date_updated><![CDATA[5Mar2024]]></ar_date_updated><trans_seq_no><![CDATA[9001]]></trans_seq_no><property_id>P0001</property_id><cca_form_ind>N</cca_form_ind>"
                + "<cca_amount>0</cca_amount><cca_amount_recvd>0</cca_amount_recvd><ar_particulars_long><![CDATA[Subscription March 2024]]></ar_particulars_long>"
                + "<fx_code>INR</fx_code><fx_amount>1500.00</fx_amount></row>\\n<SETTLEMENT><row_setl><ar_id><![CDATA[AR77]]></ar_id><payment_trans_seq_no>9100</payment_trans_seq_no>"
                + "<invoice_trans_seq_no>0</invoice_trans_seq_no><bo_invoice_trans_seq_no>9001</bo_invoice_trans_seq_no><amount_settle>500.00</amount_settle><property_id>P0001</property_id></row_setl>\\n</SETTLEMENT>"
                + "<ACCOUNTDETAILS><row_acct_dtl><property_id><![CDATA[P0001]]></property_id>", LsSent);
            // The account details block is checked only in part; these name and arrival fields
            // must appear in this order, each inside CDATA.
            Assert.Contains("<name_last><![CDATA[Rao]]></name_last><name_first><![CDATA[Asha]]></name_first><title><![CDATA[Ms]]></title><date_arrive><![CDATA[5Mar2024]]></date_arrive>", LsSent);
            // An empty VAT number still produces an empty CDATA section rather than an empty
            // element.
            Assert.EndsWith("<vat_number><![CDATA[]]></vat_number></row_acct_dtl>\\n</ACCOUNTDETAILS></ARPOSTING>", LsSent);

            // An ampersand placed in remarks checks that the value is carried raw inside CDATA, as
            // the expected text below shows, rather than escaped.
            Lds.Tables["GuestLedgerdata"].Rows[0]["remarks"] = "Mar & Apr";
            Assert.True(LobjDayEnd.GenerateARGLXML(Lds, LsCatch, ref LsReturn));
            // SOURCE and DESC keep the AR values set earlier; only DATA is replaced with the guest
            // ledger XML before logging again.
            LobjDayEnd.DATA = LobjDayEnd.GUESTLEDGERPOSTINGXML;
            Assert.True(LobjDayEnd.FO_XML_LOG(StandIn.ConfigPath));
            // The member id appears as reference, and the day is space-padded in all three guest
            // ledger date fields.
            Assert.Equal("<GUESTLEDGER><row><ar_date><![CDATA[ 5Mar2024]]></ar_date><ar_trans_type>INV</ar_trans_type><ar_doc_no>1201</ar_doc_no><ar_id>AR77</ar_id>"
                + "<seq_no><![CDATA[31]]></seq_no><account_id>AC5</account_id><date_business><![CDATA[ 5Mar2024]]></date_business><date_system><![CDATA[ 5Mar2024]]></date_system>"
                + "<shifts><![CDATA[1]]></shifts><user_id>U01</user_id><charge_code>SUB</charge_code><reference><![CDATA[M0101]]></reference><amount>1500.00</amount><fx_code><![CDATA[INR]]></fx_code>"
                + "<amount_fx>1500.00</amount_fx><folio_no>F1</folio_no><trans_type>C</trans_type><remarks><![CDATA[Mar & Apr]]></remarks><xfr_remarks><![CDATA[]]></xfr_remarks><trans_seq_no>9001</trans_seq_no>"
                + "<main_chrgcd_seq_no>31</main_chrgcd_seq_no><manual_room_rate>N</manual_room_rate><rate>1500.00</rate><quantity>1</quantity><unit_of_measure>NOS</unit_of_measure>"
                + "<invoice_no>1201</invoice_no><property_id>P0001</property_id></row></GUESTLEDGER>", StandIn.LastCall("clb_profile_FOXMLLog")["@data"]);

            // Posting also records a service status change, which here is sent with process id 4.
            Assert.True(LobjDayEnd.PostARPostingGuestLedgerActivity(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("AR posted", LsReturn);
            Assert.Equal("4", StandIn.LastCall("clb_dayend_servicestatus_change")["@process_id"]);
        }

        [Fact]
        public void GLInterfaceXmlIsBuiltFromTheFetchedBatchAndLogged()
        {
            DayEndProcess LobjDayEnd = NewDayEnd();
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "", LsError = "";

            Assert.True(LobjDayEnd.FetchGLBatchNumbers(StandIn.ConfigPath, ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("1", Lds.Tables["GLBatchNumbers"].Rows[0]["batch_no"]);
            // Argument order differs from the AR fetch: mode comes before the batch number here.
            // The method always sends @call_from as GL.
            Assert.True(LobjDayEnd.FetchGLTransactiondata(StandIn.ConfigPath, ref Lds, ref LsCatch, "F", 1), LsCatch);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_Fetchprocess_gl_transaction");
            Assert.Equal("GL", LobjSent["@call_from"]);
            Assert.Equal("F", LobjSent["@mode"]);

            // Both integer arguments are 1 and appear as batch_no and last_batch_no in the header;
            // the date and property id given here fill trans_date and property_id.
            Assert.True(LobjDayEnd.GenerateGLLXML(Lds, LsCatch, ref LsReturn, 1, 1, new DateTime(2024, 3, 5), "P0001"));
            LobjDayEnd.SOURCE = "GL";
            LobjDayEnd.DATA = LobjDayEnd.GLPOSTINGXML;
            Assert.True(LobjDayEnd.FO_XML_LOG(StandIn.ConfigPath));
            // The header outlet_id is empty while the row carries 1. The amount keeps its minus
            // sign inside CDATA, and cheque_no keeps its leading zeros because it travels as text.
            Assert.Equal("<GENERALLEDGER><header><interface_flag>GL</interface_flag><property_id>P0001</property_id><trans_date>5Mar2024</trans_date><source_id>CB</source_id>"
                + "<posting_flag>ACTIVE</posting_flag><batch_no>1</batch_no><outlet_id></outlet_id><last_batch_no>1</last_batch_no></header>"
                + "<row><gl_code>4100</gl_code><date_business><![CDATA[5Mar2024]]></date_business><amount><![CDATA[-1500.00]]></amount><source_id><![CDATA[CB]]></source_id>"
                + "<document_no><![CDATA[1201]]></document_no><property_id><![CDATA[P0001]]></property_id><particulars><![CDATA[Subscription Mar]]></particulars><outlet_id>1</outlet_id>"
                + "<bank_transaction_flag>N</bank_transaction_flag><bank_id>HDFC</bank_id><cheque_no>000123</cheque_no><cheque_date>4Mar2024</cheque_date><ref_cheque_no></ref_cheque_no>"
                + "<source_gl_seq_no>77</source_gl_seq_no><trans_seq_no>9001</trans_seq_no><source_id_if>CB</source_id_if><posting_flag>ACTIVE</posting_flag></row></GENERALLEDGER>",
                StandIn.LastCall("clb_profile_FOXMLLog")["@data"]);

            Assert.True(LobjDayEnd.PostGLPostingActivity(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("GL posted", LsReturn);
            // The comparison's message comes back in the last ref argument, LsError, not in
            // LsCatch; the till date is sent as @tilldate.
            Assert.True(LobjDayEnd.FetchGLCompare(StandIn.ConfigPath, ref Lds, ref LsCatch, new DateTime(2024, 3, 1), new DateTime(2024, 3, 5), ref LsError), LsCatch);
            Assert.Equal("No difference", LsError);
            Assert.Equal("2024-03-05 00:00:00", StandIn.LastCall("clb_gl_compare")["@tilldate"]);
        }

        [Fact]
        public void FODataIsFetchedByGroupAndFlagged()
        {
            DayEndProcess LobjDayEnd = NewDayEnd();
            // The front office steps read these properties rather than taking arguments: SEQ_NO is
            // a comma list, SEQ_NO1 a single number, and the others identify the invoice and
            // transaction.
            LobjDayEnd.CALLER = "D";
            LobjDayEnd.MAX_REC_POST_TO_FO = 50;
            LobjDayEnd.SEQ_NO = "881,882";
            LobjDayEnd.SEQ_NO1 = 881;
            LobjDayEnd.INVOICE_NO = "1201";
            LobjDayEnd.TRAN_SEQ_NO = 9001;
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "";
            int LiGroups = 0;

            Assert.True(LobjDayEnd.PostToWISHFO(StandIn.ConfigPath, ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("881", Lds.Tables["MemberLedger"].Rows[0]["seq_no"]);
            // The whole SEQ_NO comma list goes to the procedure as one text value.
            Assert.True(LobjDayEnd.PostSubscriptionToWISHFO(StandIn.ConfigPath, ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("881,882", StandIn.LastCall("clb_accounting_PostToWISHFO")["@seq_no"]);

            // The group count comes back through the ref integer, and an FOPostingDtls table is
            // added to Lds. An unset receipt number is sent as empty text, and the maximum record
            // count is sent as its decimal text.
            Assert.True(LobjDayEnd.subscriptionrecordsforFO(StandIn.ConfigPath, ref Lds, ref LsCatch, ref LiGroups), LsCatch);
            Assert.Equal(2, LiGroups);
            Assert.True(Lds.Tables.Contains("FOPostingDtls"));
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_member_fetchpaymentfopostingdtls");
            Assert.Equal("", LobjSent["@receipt_no"]);
            Assert.Equal("D", LobjSent["@caller"]);
            Assert.Equal("50", LobjSent["@max_rec_post"]);

            // INVOICE_NO is the value sent to flag the front office transaction.
            Assert.True(LobjDayEnd.UpdateFOTransactionFlag(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("1201", StandIn.LastCall("clb_profile_FOTransactionFlag")["@invoice_no"]);
            Assert.True(LobjDayEnd.FailedFOPosting(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            // Only the single number 881 is sent here, not the SEQ_NO list.
            Assert.Equal("881", StandIn.LastCall("clb_profile_FailedFOPosting")["@seq_no"]);
        }

        [Fact]
        public void GSTAndEInvoiceDataArePostedFetchedAndSaved()
        {
            DayEndProcess LobjDayEnd = NewDayEnd();
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "", LsDate = "5Mar2024";

            // The first date is the from date and the second is the till date; the till date goes
            // out as @date_business. The method sends @regenerate_flag as N, although no argument
            // here carries that value.
            Assert.True(LobjDayEnd.CentralGSTPosting(StandIn.ConfigPath, "P0001", "U01", "D", "A", "B2", new DateTime(2024, 3, 1), new DateTime(2024, 3, 5), ref LsReturn, ref Lds, ref LsCatch, ref LsDate), LsCatch);
            Assert.Equal("GST data saved", LsReturn);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_save_central_gst_data");
            Assert.Equal("2024-03-05 00:00:00", LobjSent["@date_business"]);
            Assert.Equal("B2", LobjSent["@type"]);
            Assert.Equal("N", LobjSent["@regenerate_flag"]);

            // The invoice numbers travel as one comma-separated text; the item lines come back in
            // a table named ItemInfo.
            Assert.True(LobjDayEnd.FetchEInvoiceingData(StandIn.ConfigPath, ref Lds, ref LsCatch, "1201,1202"), LsCatch);
            Assert.Equal("999652", Lds.Tables["ItemInfo"].Rows[0]["hsn_code"]);
            Assert.Equal("1201,1202", StandIn.LastCall("clb_fetch_e_invoice_details")["@invoice_nos"]);

            // The XML argument reaches the procedure unchanged as @xml_data.
            Assert.True(LobjDayEnd.SaveEInvoiceingData(StandIn.ConfigPath, "P0001", "U01", "<einvoice><irn>IRN1201</irn></einvoice>", ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("E-invoice saved", LsReturn);
            Assert.Equal("<einvoice><irn>IRN1201</irn></einvoice>", StandIn.LastCall("clb_save_e_invoice_details")["@xml_data"]);
        }

        [Fact]
        public void DayEndLogsAreSavedWithTheirFullDetails()
        {
            DayEndProcess LobjDayEnd = NewDayEnd();
            LobjDayEnd.PROCESS_ID = "4";
            LobjDayEnd.PROCESS_STATUS = "Failed";
            LobjDayEnd.REMARKS = "AR posting stopped";
            LobjDayEnd.ERROR_DETAILS = "Timeout posting AR batch 3 to the FO";
            LobjDayEnd.MODULE_NAME = "AR Posting";
            string LsReturn = "", LsCatch = "";

            // CreateDayEndLog sends the text PROCESS_ID together with the status, remarks, error
            // details and module name.
            Assert.True(LobjDayEnd.CreateDayEndLog(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_save_dayend_log");
            Assert.Equal("Timeout posting AR batch 3 to the FO", LobjSent["@error_details"]);
            Assert.Equal("Failed", LobjSent["@process_status"]);

            // PROCESSID, an integer, is a separate property from the text PROCESS_ID used above;
            // DayEndLogSave sends PROCESSID as @process_id and PROCESS_STATUS as @status.
            LobjDayEnd.PROCESSID = 5;
            LobjDayEnd.SUB_PROCESS_ID = 1;
            LobjDayEnd.SEQNO = 8;
            LobjDayEnd.PROCESS_STATUS = "C";
            Assert.True(LobjDayEnd.DayEndLogSave(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            LobjSent = StandIn.LastCall("clb_save_day_end_process_log");
            Assert.Equal("C", LobjSent["@status"]);
            Assert.Equal("5", LobjSent["@process_id"]);
            Assert.Equal("2024-03-05 00:00:00", LobjSent["@business_date"]);

            LobjDayEnd.XFER_DATE = new DateTime(2024, 3, 5);
            LobjDayEnd.TRANS_COUNT = 2;
            LobjDayEnd.DR_AMOUNT = 1500;
            LobjDayEnd.MODULE_ID = 4;
            // The integer TRANS_COUNT is sent as @tran_count in text form.
            Assert.True(LobjDayEnd.SaveIfXferLog(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("Transfer logged", LsReturn);
            Assert.Equal("2", StandIn.LastCall("clb_save_if_xfer_log")["@tran_count"]);
        }

        [Fact]
        public void DayEndLogsAndUserMappingAreFetchedWithTextParameters()
        {
            DayEndProcess LobjDayEnd = NewDayEnd();
            // The log range is given as day-month-year text and arrives at the procedure converted
            // to yyyy-MM-dd HH:mm:ss form.
            LobjDayEnd.BUISINESS_DATE_FROM = "1Mar2024";
            LobjDayEnd.BUISINESS_DATE_TO = "5Mar2024";
            LobjDayEnd.MODULE_NAME = "AR Posting";
            DataSet Lds = new DataSet();
            string LsCatch = "";

            Assert.True(LobjDayEnd.FetchRecordsDayendLogs(StandIn.ConfigPath, "P0001", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("No AR data fetched", Lds.Tables["DayEndLogs"].Rows[0]["remarks"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_fetch_dayend_logs");
            Assert.Equal("AR Posting", LobjSent["@module_name"]);
            Assert.Equal("2024-03-01 00:00:00", LobjSent["@business_date1"]);

            // Property and user come in as arguments here; the mapping comes back in a UserList
            // table.
            Assert.True(LobjDayEnd.FetchRecordsForUserMapping(StandIn.ConfigPath, "P0001", "U01", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("FO7", Lds.Tables["UserList"].Rows[0]["fo_user_id"]);
            LobjSent = StandIn.LastCall("clb_fetch_product_user_details");
            Assert.Equal("P0001", LobjSent["@property_id"]);
            Assert.Equal("U01", LobjSent["@user_id"]);
        }

        [Fact]
        public void DayEndLogInTheWebApplicationRecordsAFailedStatusChangeWithItsReason()
        {
            // WithAnswer makes clb_member_AutoStatusUpdate reply with a refusal carrying the given
            // reason while the body runs. The body runs inside WebHost.Run and joins the outcome,
            // LsReturn and LsCatch with bars.
            string LsResult = StandIn.WithAnswer("clb_member_AutoStatusUpdate", StandIn.Refusal("Members not found"), () => WebHost.Run(() =>
            {
                // TERM_ID and MENU_ID are deliberately left unset; only property, user and
                // business date are given.
                DayEndProcess LobjDayEnd = new DayEndProcess();
                LobjDayEnd.PROPERTY_ID = "P0001";
                LobjDayEnd.USER_ID = "U01";
                LobjDayEnd.BUISINESS_DATE = new DateTime(2024, 3, 5);
                DataSet Lds = new DataSet();
                string LsReturn = "", LsCatch = "", LsDate = "";
                bool LbDone = LobjDayEnd.ChangeMemberStatus(StandIn.ConfigPath, ref LsReturn, ref Lds, ref LsCatch, ref LsDate);
                return LbDone + "|" + LsReturn + "|" + LsCatch;
            }));

            // A refusal is not an exception: the method returns false, puts the reason in LsReturn
            // and leaves LsCatch empty.
            Assert.Equal("False|Members not found|", LsResult);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_save_day_end_process_log");
            // The failed step writes a day end process log row. Its remarks are a fixed prefix
            // plus the refusal reason, and it carries process id 6, seqno 10 and status F.
            Assert.Equal("Membership status change failed- Members not found", LobjSent["@remarks"]);
            Assert.Equal("Membership Status Change Process", LobjSent["@process_desc"]);
            Assert.Equal("6", LobjSent["@process_id"]);
            Assert.Equal("10", LobjSent["@seqno"]);
            Assert.Equal("F", LobjSent["@status"]);
            Assert.Equal("2024-03-05 00:00:00", LobjSent["@business_date"]);
            // With no batch involved, the batch number goes out as the word NULL.
            Assert.Equal("NULL", LobjSent["@batch_no"]);
        }
    }
}
