/*
 * Tests MemberOtherDetail's direct-debit setup, auto-debit card and post-process methods. The
 * setup save, setup fetch and bulk card save run inside WebHost.Run and are expected to stop at a
 * licence check: each returns false, each leaves the same message containing LICENSE, and none of
 * their three procedures is called. The card and post-process reads run outside it and are checked
 * against the named result tables and the parameters their procedures received.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersB
{
    public class MemberOtherDetailTests
    {
        [Fact]
        public void DirectDebitSetupAndCardsBulkSaveStopAtTheLicenceRefusal()
        {
            // The three procedures' call counts are summed before the run and compared after it,
            // to show that no refused method reached its procedure.
            int LiCalls = StandIn.Calls("clb_SaveDIDRSetup") + StandIn.Calls("clb_FetchDIDRSetup") + StandIn.Calls("clb_SaveBulkCreditCards");

            // Results are joined into one string with newlines, so after the split the even parts
            // hold the bool results and the odd parts hold each return message.
            string LsResult = WebHost.Run(() =>
            {
                MemberOtherDetail LobjDetail = new MemberOtherDetail();
                string LsReturn = "", LsCatch = "", LsText = "";
                DataSet LdsSetup = null;
                List<object> LobjErrors = new List<object>();
                LsText += LobjDetail.SaveDiDRSetup(StandIn.ConfigPath, "P0001", "U01", "DD01", "T1", "<main/>", ref LsReturn, ref LsCatch) + "\n" + LsReturn + "\n";
                // LsReturn is cleared between calls so each message comes only from its own call;
                // otherwise the equality checks below could pass on leftover text.
                LsReturn = "";
                LsText += LobjDetail.FetchDiDrSetup(StandIn.ConfigPath, "P0001", "U01", "D", ref LdsSetup, ref LsReturn, ref LsCatch) + "\n" + LsReturn + "\n";
                LsReturn = "";
                return LsText + LobjDetail.SaveBulkCCards(StandIn.ConfigPath, "P0001", "U01", "AD01", "T1", "<main/>", "CC", "N", ref LsReturn, ref LsCatch, ref LobjErrors) + "\n" + LsReturn;
            });

            string[] LarrParts = LsResult.Split('\n');
            // bool.ToString gives "False", which is why the parts are compared as text.
            Assert.Equal("False", LarrParts[0]);
            Assert.Equal("False", LarrParts[2]);
            Assert.Equal("False", LarrParts[4]);
            Assert.Contains("LICENSE", LarrParts[1]);
            Assert.Equal(LarrParts[1], LarrParts[3]);
            Assert.Equal(LarrParts[1], LarrParts[5]);
            Assert.Equal(LiCalls, StandIn.Calls("clb_SaveDIDRSetup") + StandIn.Calls("clb_FetchDIDRSetup") + StandIn.Calls("clb_SaveBulkCreditCards"));
        }

        [Fact]
        public void AutoDebitCardsAreFetchedForTheMemberRange()
        {
            DataSet LdsCards = null;
            string LsReturn = "", LsCatch = "";

            // The member range is given as from and to ids; the trailing arguments are the status
            // and the pay method, sent as @pay_method.
            Assert.True(new MemberOtherDetail().FetchCCards(StandIn.ConfigPath, "P0001", "U01", "AD01", "T1", "M1000", "M1999", "GOLD", ref LdsCards, ref LsReturn, ref LsCatch, "ACTV", "CC"), LsCatch);

            Assert.Equal("4242", LdsCards.Tables["DebitCardList"].Rows[0]["card_last4"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_FetchAutoDebitCCards");
            Assert.Equal("M1000", LobjCall["@member_id_from"]);
            Assert.Equal("M1999", LobjCall["@member_id_to"]);
            Assert.Equal("CC", LobjCall["@pay_method"]);
        }

        [Fact]
        public void PostProcessListIsFetchedForTheDates()
        {
            DataSet LdsList = null;
            string LsReturn = "", LsCatch = "";

            // The dates are passed as ddMMMyyyy strings and reach the procedure as DateTime text,
            // so "05Mar2026" becomes "2026-03-05 00:00:00".
            Assert.True(new MemberOtherDetail().FetchPostProcess(StandIn.ConfigPath, "P0001", "U01", "CC", "05Mar2026", "28Feb2026", "AD02", ref LdsList, ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("500", LdsList.Tables["PostProcessList"].Rows[0]["amount"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_outstanding_invoice");
            Assert.Equal("2026-03-05 00:00:00", LobjCall["@tran_date"]);
            Assert.Equal("2026-02-28 00:00:00", LobjCall["@till_invoie_date"]);
        }

        [Fact]
        public void PostProcessListWithoutItsProcedureFails()
        {
            DataSet LdsList = null;
            string LsReturn = "", LsCatch = "";

            // A null answer makes the procedure absent; the method must return false rather than
            // throw.
            StandIn.WithAnswer("clb_member_outstanding_invoice", null, () =>
                Assert.False(new MemberOtherDetail().FetchPostProcess(StandIn.ConfigPath, "P0001", "U01", "CC", "05Mar2026", "28Feb2026", "AD02", ref LdsList, ref LsReturn, ref LsCatch)));

            // The SQL Server error text is passed through into LsCatch.
            Assert.StartsWith("Could not find stored procedure 'clb_member_outstanding_invoice'.", LsCatch);
        }
    }
}
