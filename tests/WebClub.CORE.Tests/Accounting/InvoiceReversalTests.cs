/*
 * Exercises the lookup, list and save calls of InvoiceReversal, and asserts both what they return
 * and which parameters reach each stored procedure. The list calls take their filters from
 * properties set on the object beforehand, so those properties must be filled before
 * FetchProcessList or FetchUnProcessList runs. The save turns an array of InvoiceReversalList rows
 * into XML and returns the sequence numbers the procedure reports. A refusal comes back as a false
 * result with a code, not as an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Accounting;
using Xunit;

namespace WebClub.CORE.Tests.Accounting
{
    public class InvoiceReversalTests
    {
        [Fact]
        public void LookupsComeBackAsNamedTables()
        {
            DataSet Lds = new DataSet();
            string LsCatch = "";

            Assert.True(new InvoiceReversal().FetchRecordsOnLoad(StandIn.ConfigPath, "P0001", ref Lds, ref LsCatch), LsCatch);
            // Callers address the lookup results by table name, so these four names must not
            // change.
            Assert.True(Lds.Tables.Contains("profiletype") && Lds.Tables.Contains("Membershiptype") && Lds.Tables.Contains("Status") && Lds.Tables.Contains("Periodicity"));
            Assert.Equal("P0001", StandIn.LastCall("clb_member_RenewalNotificationOnLoad")["@property_id"]);
        }

        [Fact]
        public void InvoicedAndUninvoicedListsSendTheirFilters()
        {
            InvoiceReversal LobjReversal = new InvoiceReversal();
            LobjReversal.MEMBER_ID = "M0101";
            LobjReversal.NOTIFRMDT = new DateTime(2024, 3, 1);
            LobjReversal.NTFCTNO = "N12";
            LobjReversal.TYPE = "M";
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjReversal.FetchProcessList(StandIn.ConfigPath, "P0001", ref Lds, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("1201", Lds.Tables["TotalAmnt"].Rows[0]["invoice_no"]);
            Assert.Equal("SUB", Lds.Tables["BreakupAmnt"].Rows[0]["charge_code"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_member_fetch_Notification_Invoicing");
            Assert.Equal("M0101", LobjSent["@memberid"]);
            // A DateTime that is set goes out as yyyy-MM-dd HH:mm:ss. A date property left unset
            // is sent as the text NULL, as @invoiceToDt shows.
            Assert.Equal("2024-03-01 00:00:00", LobjSent["@invoiceFrmDt"]);
            Assert.Equal("NULL", LobjSent["@invoiceToDt"]);
            Assert.Equal("N12", LobjSent["@notificno"]);
            // @intimation_seq is sent as an empty string, not as NULL, when its property is not
            // set.
            Assert.Equal("", LobjSent["@intimation_seq"]);

            // The same DataSet is reused. After the second call it must again hold the TotalAmnt
            // and BreakupAmnt tables.
            Assert.True(LobjReversal.FetchUnProcessList(StandIn.ConfigPath, "P0001", ref Lds, ref LsReturn, ref LsCatch), LsCatch);
            Assert.True(Lds.Tables.Contains("TotalAmnt") && Lds.Tables.Contains("BreakupAmnt"));
            LobjSent = StandIn.LastCall("clb_member_fetch_Unprocessed_RenewalNotification");
            Assert.Equal("NULL", LobjSent["@joiningFrmDt"]);
            Assert.Equal("M", LobjSent["@periodicity"]);
            Assert.Equal("P0001", LobjSent["@propertyid"]);
        }

        [Fact]
        public void ReversalSendsTheChosenMembersAsXmlAndReturnsTheFOSequence()
        {
            InvoiceReversal LobjReversal = new InvoiceReversal();
            LobjReversal.USER_CODE = "U01";
            LobjReversal.TERMINAL_ID = "T1";
            InvoiceReversalList[] LarrRows = { new InvoiceReversalList(), new InvoiceReversalList(), new InvoiceReversalList() };
            LarrRows[0].MEMBER_ID = "M0101"; LarrRows[0].NTFCTNO = "N12";
            // The row with an empty MEMBER_ID is left out of the XML, but row_id keeps the array
            // position, so the third row is written with row_id 3.
            LarrRows[1].MEMBER_ID = ""; LarrRows[1].NTFCTNO = "N13";
            LarrRows[2].MEMBER_ID = "M0103"; LarrRows[2].NTFCTNO = "N14";
            string LsSeqNo = "", LsReturn = "", LsCatch = "";

            Assert.True(LobjReversal.SaveInvoiceReversal(StandIn.ConfigPath, "P0001", LarrRows, ref LsSeqNo, ref LsReturn, ref LsCatch), LsCatch);
            // The sequence numbers returned by the procedure are joined with commas into LsSeqNo.
            Assert.Equal("4401,4402", LsSeqNo);
            Assert.Equal("Invoices reversed", LsReturn);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_member_save_Subscription_invoice_reversal");
            Assert.Equal("<main><Renewal><row><mem_id>M0101</mem_id><seq_id>N12</seq_id><row_id>1</row_id></row>"
                + "<row><mem_id>M0103</mem_id><seq_id>N14</seq_id><row_id>3</row_id></row></Renewal></main>", LobjSent["@xml_Renewal"]);
            Assert.Equal("T1", LobjSent["@term_id"]);
            Assert.Equal("U01", LobjSent["@user_code"]);
        }

        [Fact]
        public void ReversalRefusedByTheProcedureReturnsFalseWithItsCodeAndNoSequence()
        {
            InvoiceReversalList[] LarrRows = { new InvoiceReversalList() };
            LarrRows[0].MEMBER_ID = "M0101";
            string LsSeqNo = "", LsReturn = "", LsCatch = "";

            // WithAnswer makes the save procedure return a refusal carrying code 411 for this one
            // call.
            bool LbSaved = StandIn.WithAnswer("clb_member_save_Subscription_invoice_reversal", StandIn.Refusal("411"),
                () => new InvoiceReversal().SaveInvoiceReversal(StandIn.ConfigPath, "P0001", LarrRows, ref LsSeqNo, ref LsReturn, ref LsCatch));

            Assert.False(LbSaved);
            Assert.Equal("411", LsReturn);
            // On refusal both LsSeqNo and LsCatch stay empty. Callers tell a refusal from an
            // exception by checking whether LsCatch is empty.
            Assert.Equal("", LsSeqNo);
            Assert.Equal("", LsCatch);
        }
    }
}
