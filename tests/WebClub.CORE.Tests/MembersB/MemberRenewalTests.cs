/*
 * Tests MemberRenewal's renewal-notification methods: on-load lookups, renewal search, save and
 * refusal, outstanding breakup and details, status log, sent marking, remarks and subscription
 * template processing. A shared factory builds each renewal with the same user, member, header
 * sequence number and renewal XML. HEADER_SEQ_NO "12" reaches the procedures under different
 * parameter names, @hdr_seq_no in most and @renewal_hdr_seq for the status log. Each test checks a
 * value from the first result table and the parameters recorded for its procedure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersB
{
    public class MemberRenewalTests
    {
        /// <summary>
        /// Gives every test a fresh instance, so property changes in one test do not carry over to
        /// another.
        /// </summary>
        private static MemberRenewal Renewal()
        {
            MemberRenewal LobjRenewal = new MemberRenewal();
            LobjRenewal.USER_ID = "U01";
            LobjRenewal.MEMBER_ID = "M1001";
            LobjRenewal.HEADER_SEQ_NO = "12";
            // RENEWAL_XML is sent unchanged by the save and the sent-marking calls.
            LobjRenewal.RENEWAL_XML = "<main><row><member_id>M1001</member_id></row></main>";
            return LobjRenewal;
        }

        [Fact]
        public void OnLoadNamesTheLookups()
        {
            DataSet LdsOnLoad = null;
            string LsCatch = "";

            Assert.True(Renewal().FetchRecordsOnLoad(StandIn.ConfigPath, "P0001", ref LdsOnLoad, ref LsCatch), LsCatch);

            // The lookups are addressed by the names the method gives its tables.
            Assert.Equal("M", LdsOnLoad.Tables["Periodicity"].Rows[0]["periodicity"]);
            Assert.Equal("2024", LdsOnLoad.Tables["RenewalYears"].Rows[0]["renewal_year"]);
            // The twelfth table, index 11, is named "LockInfo", so at least twelve tables come
            // back.
            Assert.Equal("LockInfo", LdsOnLoad.Tables[11].TableName);
            // Even the on-load call sends MEMBER_ID from the factory.
            Assert.Equal("M1001", StandIn.LastCall("clb_member_RenewalNotificationOnLoad")["@member_id"]);
        }

        [Fact]
        public void SearchSendsTheWholeSearchTextAndTheNotificationDates()
        {
            MemberRenewal LobjRenewal = Renewal();
            LobjRenewal.GRID_SEARCH_TEXT = "Rao";
            // Only the start of the expiry window is set; the end and RENEWAL_TYPE are left at
            // their defaults.
            LobjRenewal.MEMBERSHIP_EXPIRING_BETWEEN_FROM = new DateTime(2026, 3, 1);
            LobjRenewal.NOTIFICATION_SENT_BETWEEN_FROM = new DateTime(2026, 2, 1);
            LobjRenewal.NOTIFICATION_SENT_BETWEEN_TO = new DateTime(2026, 2, 28);
            DataSet LdsRenewals = null;
            string LsCatch = "";

            Assert.True(LobjRenewal.FetchMembershipRenewals(StandIn.ConfigPath, "P0001", ref LdsRenewals, ref LsCatch), LsCatch);

            Assert.Equal("12000", LdsRenewals.Tables[0].Rows[0]["amount"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_membership_renewals");
            Assert.Equal("Rao", LobjCall["@grid_search_text"]);
            Assert.Equal("2026-02-01 00:00:00", LobjCall["@notification_sent_between_from"]);
            Assert.Equal("2026-02-28 00:00:00", LobjCall["@notification_sent_between_to"]);
            Assert.Equal("2026-03-01 00:00:00", LobjCall["@membership_expiring_between_from"]);
            // An unset RENEWAL_TYPE is sent as the text "NULL", and @include_package defaults to
            // "N".
            Assert.Equal("NULL", LobjCall["@renewal_type"]);
            Assert.Equal("N", LobjCall["@include_package"]);
        }

        [Fact]
        public void RenewalsAreSavedOrRefused()
        {
            MemberRenewal LobjRenewal = Renewal();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjRenewal.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("<main><row><member_id>M1001</member_id></row></main>", StandIn.LastCall("clb_save_membership_renewals")["@xml_Renewal"]);
            // "001" is the return code for a successful save.
            Assert.Equal("001", LsReturn);

            // Refusal("611") gives an answer that carries the code 611; SaveRecord then returns
            // false and copies the code into LsReturn.
            StandIn.WithAnswer("clb_save_membership_renewals", StandIn.Refusal("611"), () =>
                Assert.False(LobjRenewal.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch)));
            Assert.Equal("611", LsReturn);
        }

        [Fact]
        public void OutstandingBreakupAndDetailsAreFetchedForTheDueDate()
        {
            MemberRenewal LobjRenewal = Renewal();
            // DUE_ON is sent as @due_on in the form yyyy-MM-dd HH:mm:ss.
            LobjRenewal.DUE_ON = new DateTime(2026, 4, 1);
            LobjRenewal.AMOUNT = "12000";
            DataSet LdsBreakup = null, LdsDetails = null;
            string LsCatch = "";

            Assert.True(LobjRenewal.FetchMembershipRenewalsOutstandingBreakup(StandIn.ConfigPath, "P0001", ref LdsBreakup, ref LsCatch), LsCatch);
            Assert.True(LobjRenewal.FetchMembershipRenewalsOutstandingDetails(StandIn.ConfigPath, "P0001", ref LdsDetails, ref LsCatch), LsCatch);

            Assert.Equal("SUBS", LdsBreakup.Tables[0].Rows[0]["charge"]);
            Assert.Equal("INV9", LdsDetails.Tables[0].Rows[0]["doc_no"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_fetch_membership_renewals_outstanding_breakup");
            Assert.Equal("2026-04-01 00:00:00", LobjCall["@due_on"]);
            Assert.Equal("12", LobjCall["@hdr_seq_no"]);
            Assert.Equal("12", StandIn.LastCall("clb_fetch_membership_renewals_outstanding_details")["@hdr_seq_no"]);
        }

        [Fact]
        public void StatusLogIsFetched()
        {
            DataSet LdsLog = null;
            string LsCatch = "";

            Assert.True(Renewal().FetchMembershipRenewalStatusLog(StandIn.ConfigPath, "P0001", ref LdsLog, ref LsCatch), LsCatch);

            Assert.Equal("SENT", LdsLog.Tables[0].Rows[0]["status"]);
            Assert.Equal("12", StandIn.LastCall("clb_fetch_renewal_status_log")["@renewal_hdr_seq"]);
        }

        [Fact]
        public void SentRenewalsAreMarked()
        {
            MemberRenewal LobjRenewal = Renewal();
            // CALL_FROM is sent as @call_from together with the renewal XML.
            LobjRenewal.CALL_FROM = "E";
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjRenewal.UpdateSentRenewals(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);

            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_update_member_renewals_hdr_on_action");
            Assert.Equal("E", LobjCall["@call_from"]);
            Assert.Equal("<main><row><member_id>M1001</member_id></row></main>", LobjCall["@xml_Renewal"]);
        }

        [Fact]
        public void RenewalRemarksAreSaved()
        {
            MemberRenewal LobjRenewal = Renewal();
            LobjRenewal.CONF_REFUSAL_REMARKS = "Member asked for more time to pay";
            // MEMBER_ID is replaced after the factory, showing that the remarks save sends the
            // current value rather than one read earlier.
            LobjRenewal.MEMBER_ID = "RBX-17731-02";
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjRenewal.SaveRenewalRemarks(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);

            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_save_membership_renewal_remarks");
            Assert.Equal("Member asked for more time to pay", LobjCall["@remarks"]);
            Assert.Equal("12", LobjCall["@hdr_seq_no"]);
            Assert.Equal("RBX-17731-02", LobjCall["@member_id"]);
        }

        [Fact]
        public void SubscriptionTemplateIsProcessed()
        {
            string LsReturn = "", LsCatch = "";

            // Unlike the other methods, the XML and the menu id are arguments here, not
            // properties.
            Assert.True(Renewal().ProcessSubscriptionTemplate(StandIn.ConfigPath, "P0001", "U01", "<main><row/></main>", "REN01", ref LsReturn, ref LsCatch), LsCatch);

            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_process_subscription_template");
            Assert.Equal("<main><row/></main>", LobjCall["@xml_data"]);
            Assert.Equal("REN01", LobjCall["@menu_id"]);
        }
    }
}
