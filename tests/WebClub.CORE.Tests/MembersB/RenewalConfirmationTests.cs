/*
 * Tests drive RenewalConfirmation through StandIn, which answers named stored procedures and
 * records each call's parameters as strings for LastCall to return. The first test runs the three
 * fetches and checks both the tables that come back and the filters sent. The second saves one
 * member row three times, changing REFUSAL and UNDOREFUSAL between saves. The third checks how a
 * refused save is reported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Accounting;
using Xunit;

namespace WebClub.CORE.Tests.MembersB
{
    public class RenewalConfirmationTests
    {
        /// <summary>
        /// Builds a fresh confirmation with the common type, user, term and notification date, so
        /// flag changes in one test cannot reach another.
        /// </summary>
        private static RenewalConfirmation Confirmations()
        {
            RenewalConfirmation LobjConfirm = new RenewalConfirmation();
            LobjConfirm.TYPE = "YR";
            LobjConfirm.USER_CODE = "U01";
            LobjConfirm.TERM_ID = "T1";
            LobjConfirm.NTFCTNDT = new DateTime(2026, 3, 1);
            return LobjConfirm;
        }

        [Fact]
        public void ListsOfRenewalsToConfirmSendTheFilters()
        {
            RenewalConfirmation LobjConfirm = Confirmations();
            LobjConfirm.RENEWSTATUS = "C";
            LobjConfirm.MEMBER_NAME = "Rao";
            // The data sets start null, so reading their tables below also proves that each fetch
            // assigns its own DataSet.
            DataSet LdsOnLoad = null, LdsList = null, LdsUnprocessed = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjConfirm.FetchRecordsOnLoad(StandIn.ConfigPath, "P0001", ref LdsOnLoad, ref LsCatch), LsCatch);
            Assert.True(LobjConfirm.FetchBrwList(StandIn.ConfigPath, "P0001", ref LdsList, ref LsReturn, ref LsCatch), LsCatch);
            Assert.True(LobjConfirm.FetchUnProcessList(StandIn.ConfigPath, "P0001", ref LdsUnprocessed, ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("P", LdsOnLoad.Tables["Renwstatus"].Rows[0]["renewal_status"]);
            Assert.Equal("12000", LdsList.Tables["TotalAmnt"].Rows[0]["total"]);
            Assert.Equal("900.00", LdsUnprocessed.Tables["BreakupAmnt"].Rows[0]["amount"]);
            // The latest call to clb_member_fetchRenewalConfirmation must carry RENEWSTATUS as
            // @renstatusid and MEMBER_NAME as @name.
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_fetchRenewalConfirmation");
            Assert.Equal("C", LobjCall["@renstatusid"]);
            Assert.Equal("Rao", LobjCall["@name"]);
        }

        [Fact]
        public void RenewalsAreConfirmedRefusedAndTheRefusalUndone()
        {
            RenewalConfirmation LobjConfirm = Confirmations();
            RenewalConfirmationList LobjRow = new RenewalConfirmationList();
            LobjRow.MEMBER_ID = "M1001";
            LobjRow.REASON = "Relocated";
            LobjRow.SEQ = "41";
            string LsSeq = "", LsReturn = "", LsCatch = "";

            // With both flags N the save is a plain confirmation, and its reply puts FO-31 into
            // LsSeq.
            LobjConfirm.REFUSAL = "N";
            LobjConfirm.UNDOREFUSAL = "N";
            Assert.True(LobjConfirm.SaveRecord(StandIn.ConfigPath, "P0001", new[] { LobjRow }, ref LsSeq, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("FO-31", LsSeq);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_saveRenewalConfirmation");
            // The row becomes one row element inside main/Renewal, with each value in a CDATA
            // section and a row_id of 1.
            Assert.Equal("<main><Renewal><row><mem_id><![CDATA[M1001]]></mem_id><reason><![CDATA[Relocated]]></reason><seq_id><![CDATA[41]]></seq_id><row_id>1</row_id></row></Renewal></main>", LobjCall["@xml_Renewal"]);

            // The same object is reused, so UNDOREFUSAL is still N on this call; only the @refusal
            // parameter is checked.
            LobjConfirm.REFUSAL = "Y";
            Assert.True(LobjConfirm.SaveRecord(StandIn.ConfigPath, "P0001", new[] { LobjRow }, ref LsSeq, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("Y", StandIn.LastCall("clb_member_saveRenewalConfirmation")["@refusal"]);

            // REFUSAL goes back to N here; otherwise both flags would be sent as Y on this call.
            LobjConfirm.REFUSAL = "N";
            LobjConfirm.UNDOREFUSAL = "Y";
            Assert.True(LobjConfirm.SaveRecord(StandIn.ConfigPath, "P0001", new[] { LobjRow }, ref LsSeq, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("Y", StandIn.LastCall("clb_member_saveRenewalConfirmation")["@UndoRefusal"]);
        }

        [Fact]
        public void ConfirmationRefusedIsReported()
        {
            RenewalConfirmationList LobjRow = new RenewalConfirmationList();
            LobjRow.MEMBER_ID = "M1001";
            string LsSeq = "", LsReturn = "", LsCatch = "";

            // WithAnswer makes the save procedure answer the lambda's call with refusal code 533.
            StandIn.WithAnswer("clb_member_saveRenewalConfirmation", StandIn.Refusal("533"), () =>
                Assert.False(Confirmations().SaveRecord(StandIn.ConfigPath, "P0001", new[] { LobjRow }, ref LsSeq, ref LsReturn, ref LsCatch)));

            // On refusal SaveRecord returns false, passes the procedure's code back in LsReturn
            // and leaves LsSeq as it was, empty here.
            Assert.Equal("533", LsReturn);
            Assert.Equal("", LsSeq);
        }
    }
}
