/*
 * Tests the posting run of MemberPosting and the follow-up calls used for front-office posting.
 * NewRun fills every field the run validates. A run reports the number of postings in
 * POSTING_COUNT, the ledger sequence numbers in a MemLedSeqNo table and the procedure's code in
 * LsReturn. The front-office calls take all their inputs from properties on the object, so those
 * properties must be set before the calls. When validation fails, the run returns codes without
 * calling its procedure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Accounting;
using Xunit;

namespace WebClub.CORE.Tests.Accounting
{
    public class MemberPostingTests
    {
        private static MemberPosting NewRun()
        {
            MemberPosting LobjPosting = new MemberPosting();
            LobjPosting.PROPERTYID = "P0001";
            LobjPosting.POSTING_DATE = new DateTime(2024, 3, 31);
            LobjPosting.START_MEMBER_ID = "M0101";
            LobjPosting.END_MEMBER_ID = "M0199";
            LobjPosting.USER_ID = "U01";
            // MENUID is sent with the run as @menu_id.
            LobjPosting.MENUID = "ACC03";
            return LobjPosting;
        }

        [Fact]
        public void PostingRunCountsThePostingsAndNamesTheLedgerSequences()
        {
            MemberPosting LobjPosting = NewRun();
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjPosting.ProcessMemberPosting(StandIn.ConfigPath, "P0001", ref Lds, ref LsReturn, ref LsCatch), LsCatch);
            // POSTING_COUNT is filled from the procedure's answer, 3 here, alongside the returned
            // tables.
            Assert.Equal(3, LobjPosting.POSTING_COUNT);
            Assert.Equal("881", Lds.Tables["MemLedSeqNo"].Rows[0]["seq_no"]);
            Assert.Equal("135", LsReturn);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_accounting_mempoststart");
            Assert.Equal("2024-03-31 00:00:00", LobjSent["@posting_date"]);
            Assert.Equal("M0101", LobjSent["@start_member_id"]);
            Assert.Equal("ACC03", LobjSent["@menu_id"]);
        }

        [Fact]
        public void FOPostingSupportFetchesFlagsAndLogsThePostedLedger()
        {
            MemberPosting LobjPosting = new MemberPosting();
            LobjPosting.PROPERTYID = "P0001";
            // SEQ_NO is a comma list used by the post call. SEQ_NO1 is a single number that the
            // failed-posting call sends as @seq_no.
            LobjPosting.SEQ_NO = "881,882";
            LobjPosting.SEQ_NO1 = 881;
            LobjPosting.TRAN_SEQ_NO = 9001;
            LobjPosting.BUSINESS_DATE = new DateTime(2024, 3, 5);
            LobjPosting.SOURCE = "MEMPOST";
            LobjPosting.DESC = "FO";
            LobjPosting.DATA = "<FO><row>881</row></FO>";
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "";

            // Each of the four calls below reads its own properties: SEQ_NO, then TRAN_SEQ_NO,
            // then SEQ_NO1, then DATA, SOURCE and BUSINESS_DATE for the log.
            Assert.True(LobjPosting.PostToWISHFO(StandIn.ConfigPath, ref Lds, ref LsCatch), LsCatch);
            Assert.True(Lds.Tables.Contains("MemberLedger"));
            Assert.Equal("881,882", StandIn.LastCall("clb_accounting_PostToWISHFO")["@seq_no"]);

            Assert.True(LobjPosting.UpdateFOTransactionFlag(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("9001", StandIn.LastCall("clb_profile_FOTransactionFlag")["@tran_seq_no"]);

            Assert.True(LobjPosting.FailedFOPosting(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("881", StandIn.LastCall("clb_profile_FailedFOPosting")["@seq_no"]);

            // FO_XML_LOG has no ref outputs, so its bool result is the only sign of success.
            Assert.True(LobjPosting.FO_XML_LOG(StandIn.ConfigPath));
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_profile_FOXMLLog");
            Assert.Equal("<FO><row>881</row></FO>", LobjSent["@data"]);
            Assert.Equal("MEMPOST", LobjSent["@source"]);
            Assert.Equal("2024-03-05 00:00:00", LobjSent["@business_date"]);
        }

        [Fact]
        public void PostingValidationGivesEachCodeForItsBadFieldWithoutCallingTheProcedure()
        {
            int LiCalls = StandIn.Calls("clb_accounting_mempoststart");
            DataSet Lds = new DataSet();
            string LsReturn, LsCatch = "";

            MemberPosting LobjNoPropertyNoDate = NewRun();
            LobjNoPropertyNoDate.PROPERTYID = "";
            LobjNoPropertyNoDate.POSTING_DATE = Convert.ToDateTime("01Jan1900");
            LsReturn = "";
            Assert.False(LobjNoPropertyNoDate.ProcessMemberPosting(StandIn.ConfigPath, "P0001", ref Lds, ref LsReturn, ref LsCatch));
            // PROPERTYID is validated here. Clearing it and the posting date gives 426 and then
            // 125, joined by the divider.
            Assert.Equal("426" + CoreCommon.STRING_DIVIDER + "125", LsReturn);

            MemberPosting LobjNoEnd = NewRun();
            LobjNoEnd.END_MEMBER_ID = "";
            LsReturn = "";
            Assert.False(LobjNoEnd.ProcessMemberPosting(StandIn.ConfigPath, "P0001", ref Lds, ref LsReturn, ref LsCatch));
            Assert.Equal("126", LsReturn);

            MemberPosting LobjNoStart = NewRun();
            LobjNoStart.START_MEMBER_ID = "";
            LsReturn = "";
            Assert.False(LobjNoStart.ProcessMemberPosting(StandIn.ConfigPath, "P0001", ref Lds, ref LsReturn, ref LsCatch));
            // Clearing only the start member gives 130.
            Assert.Equal("130", LsReturn);

            Assert.Equal(LiCalls, StandIn.Calls("clb_accounting_mempoststart"));
            Assert.Equal("", LsCatch);
        }
    }
}
