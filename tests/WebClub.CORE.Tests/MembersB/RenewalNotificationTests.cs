/*
 * Tests drive RenewalNotification through StandIn: one lookup load, the processed and unprocessed
 * member lists, a fee detail fetch, the main save, and the email and print marks. Notices and Row
 * build fresh fixtures for every test. Each test checks both the tables that come back and the
 * parameters StandIn recorded for the procedure, read through LastCall. The last test covers two
 * ways a save fails: a code returned by the procedure, and a procedure that cannot be found.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersB
{
    public class RenewalNotificationTests
    {
        private static RenewalNotification Notices()
        {
            RenewalNotification LobjNotices = new RenewalNotification();
            LobjNotices.MEMBERSHIP_TYPE = "GOLD";
            LobjNotices.TYPE = "YR";
            LobjNotices.USER_CODE = "U01";
            LobjNotices.NTFCTNDT = new DateTime(2026, 3, 1);
            return LobjNotices;
        }

        /// <summary>
        /// Row marks every member for email but not for print; SEQ shows up only in the email and
        /// print XML, not in the main save.
        /// </summary>
        private static RenewalNotificationList Row(string LsMemberId, string LsSeq)
        {
            RenewalNotificationList LobjRow = new RenewalNotificationList();
            LobjRow.MEMBER_ID = LsMemberId;
            LobjRow.SEQ = LsSeq;
            LobjRow.SEND_EMAIL = "Y";
            LobjRow.SEND_PRINT = "N";
            return LobjRow;
        }

        [Fact]
        public void LookupsAreNamed()
        {
            DataSet LdsOnLoad = null;
            string LsCatch = "";

            Assert.True(Notices().FetchRecordsOnLoad(StandIn.ConfigPath, "P0001", ref LdsOnLoad, ref LsCatch), LsCatch);

            // The lookup tables are reached by name, so the load must name its tables
            // Membershiptype and Periodicity.
            Assert.Equal("LIFE", LdsOnLoad.Tables["Membershiptype"].Rows[0]["membership_type"]);
            Assert.Equal("M", LdsOnLoad.Tables["Periodicity"].Rows[0]["periodicity"]);
        }

        [Fact]
        public void ProcessedAndUnprocessedListsSendTheFilters()
        {
            RenewalNotification LobjNotices = Notices();
            LobjNotices.EXPIRYFRMDT = new DateTime(2026, 3, 1);
            LobjNotices.EXPIRYTODT = new DateTime(2026, 3, 31);
            // These three flags go out as they are; the @ChSent check below carries CHSENT.
            LobjNotices.CHALL = "N";
            LobjNotices.CHSENT = "Y";
            LobjNotices.CHNTSENT = "N";
            DataSet LdsProcessed = null, LdsUnprocessed = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjNotices.FetchProcessList(StandIn.ConfigPath, "P0001", ref LdsProcessed, ref LsReturn, ref LsCatch), LsCatch);
            Assert.True(LobjNotices.FetchUnProcessList(StandIn.ConfigPath, "P0001", ref LdsUnprocessed, ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("12000", LdsProcessed.Tables["TotalAmnt"].Rows[0]["total"]);
            Assert.Equal("M0102", LdsUnprocessed.Tables["TotalAmnt"].Rows[0]["member_id"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_fetch_Processed_RenewalNotification");
            // DateTime fields are sent in yyyy-MM-dd HH:mm:ss form, while a date that was never
            // set, such as the joining-from date, goes out as the text NULL.
            Assert.Equal("2026-03-31 00:00:00", LobjCall["@expiryToDt"]);
            Assert.Equal("NULL", LobjCall["@joiningFrmDt"]);
            Assert.Equal("Y", LobjCall["@ChSent"]);
            // The unprocessed list sends a billing date of 2026-03-01, which equals both NTFCTNDT
            // and EXPIRYFRMDT here, so this assert does not tell the two apart.
            Assert.Equal("2026-03-01 00:00:00", StandIn.LastCall("clb_member_fetch_Unprocessed_RenewalNotification")["@blling_date"]);
        }

        [Fact]
        public void FeeDetailsAreFetchedForTheWholePropertyCode()
        {
            RenewalNotification LobjNotices = Notices();
            LobjNotices.MEMBER_ID = "M1001";
            LobjNotices.INTIM_SEQ_ID = "77";
            // blng_date is a string and reaches @blling_date unchanged, unlike the formatted
            // DateTime values the list and save calls send.
            LobjNotices.blng_date = "01Mar2026";
            LobjNotices.PERIODICIY = "YR";
            DataSet LdsFees = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjNotices.FetchFeesDetails(StandIn.ConfigPath, "P0001", ref LdsFees, ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("SUBS", LdsFees.Tables["TotalAmnt"].Rows[0]["fee_type"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_fetchfee_details");
            // @propertyid takes the property code passed to the call, P0001.
            Assert.Equal("P0001", LobjCall["@propertyid"]);
            Assert.Equal("01Mar2026", LobjCall["@blling_date"]);
            Assert.Equal("77", LobjCall["@intimationseq"]);
        }

        [Fact]
        public void NoticesAreSavedWithTheirXml()
        {
            RenewalNotification LobjNotices = Notices();
            LobjNotices.CHK_PROCESSED = "P";
            string LsReturn = "", LsCatch = "";

            // The second row has an empty MEMBER_ID and does not appear in the XML checked below.
            Assert.True(LobjNotices.SaveRecord(StandIn.ConfigPath, "P0001", new[] { Row("M1001", "1"), Row("", "2") }, ref LsReturn, ref LsCatch), LsCatch);

            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_saveRenewalNotification");
            // Unlike the confirmation save, values here are written without CDATA sections, and
            // SEQ is left out.
            Assert.Equal("<main><Renewal><row><mem_id>M1001</mem_id><sendemail>Y</sendemail><sendprint>N</sendprint><row_id>1</row_id></row></Renewal></main>", LobjCall["@xml_Renewal"]);
            Assert.Equal("2026-03-01 00:00:00", LobjCall["@blling_date"]);
            // Notices never sets PERIODICIY, yet @periodicity is YR, the value of TYPE.
            Assert.Equal("YR", LobjCall["@periodicity"]);
        }

        [Fact]
        public void NoticesAreMarkedEmailedAndPrinted()
        {
            RenewalNotification LobjNotices = Notices();
            string LsReturn = "", LsCatch = "";

            // Email and print saves each take their own row list and send only mem_id and seq_id,
            // without the send flags.
            Assert.True(LobjNotices.SaveEmailRecord(StandIn.ConfigPath, "P0001", new[] { Row("M1001", "41") }, ref LsReturn, ref LsCatch), LsCatch);
            Assert.True(LobjNotices.SavePrintRecord(StandIn.ConfigPath, "P0001", new[] { Row("M1002", "42") }, ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("<main><Renewal><row><mem_id>M1001</mem_id><seq_id>41</seq_id><row_id>1</row_id></row></Renewal></main>", StandIn.LastCall("clb_member_saveEmail_RenewalNotification")["@xml_Renewal"]);
            Assert.Equal("<main><Renewal><row><mem_id>M1002</mem_id><seq_id>42</seq_id><row_id>1</row_id></row></Renewal></main>", StandIn.LastCall("clb_member_savePrint_RenewalNotification")["@xml_Renewal"]);
        }

        [Fact]
        public void SaveRefusedOrMissingIsReported()
        {
            RenewalNotification LobjNotices = Notices();
            string LsReturn = "", LsCatch = "";

            // A refusal from the save procedure makes SaveRecord return false, with code 530 in
            // LsReturn.
            StandIn.WithAnswer("clb_member_saveRenewalNotification", StandIn.Refusal("530"), () =>
                Assert.False(LobjNotices.SaveRecord(StandIn.ConfigPath, "P0001", new[] { Row("M1001", "1") }, ref LsReturn, ref LsCatch)));
            Assert.Equal("530", LsReturn);

            // A null answer makes the email save fail as if the procedure were missing; the method
            // returns false and the error text lands in LsCatch.
            StandIn.WithAnswer("clb_member_saveEmail_RenewalNotification", null, () =>
                Assert.False(LobjNotices.SaveEmailRecord(StandIn.ConfigPath, "P0001", new[] { Row("M1001", "1") }, ref LsReturn, ref LsCatch)));
            Assert.StartsWith("Could not find stored procedure 'clb_member_saveEmail_RenewalNotification'.", LsCatch);
        }
    }
}
