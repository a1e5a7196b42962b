using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersB
{
    /// <summary>
    /// Tests of status changes, cancellation, freezing and related fetches in MemberCommon.
    /// </summary>
    public class MemberCommonStatusTests
    {
        private static MemberCommon Member()
        {
            MemberCommon LobjCommon = new MemberCommon();
            LobjCommon.PROFILE_ID = 501;
            LobjCommon.USER_ID = "U01";
            LobjCommon.MENU_ID = "MEM05";
            LobjCommon.TERMINAL_ID = "T-17";
            return LobjCommon;
        }

        [Fact]
        public void StatusChangeStopsAtTheLicenceRefusal()
        {
            int LiCalls = StandIn.Calls("clb_profile_saveMemberStatus");

            string LsResult = WebHost.Run(() =>
            {
                MemberCommon LobjCommon = new MemberCommon();
                LobjCommon.PROFILE_ID = 501;
                LobjCommon.STATUS_ID = "APPV";
                string LsReturn = "", LsCatch = "", LsArIdPresent = "";
                DataSet LdsOut = null;
                // The business date is passed as "05Mar2026". Elsewhere it arrives as "2026-03-05
                // 00:00:00".
                return LobjCommon.SaveMemberStatus(StandIn.ConfigPath, "P0001", "05Mar2026", ref LsReturn, ref LdsOut, ref LsCatch, ref LsArIdPresent) + "\n" + LsReturn;
            });

            string[] LarrParts = LsResult.Split('\n');
            Assert.Equal("False", LarrParts[0]);
            Assert.Contains("LICENSE", LarrParts[1]);
            // The unchanged count shows the licence refusal comes before the procedure call, so
            // the field rules below are reached through reflection.
            Assert.Equal(LiCalls, StandIn.Calls("clb_profile_saveMemberStatus"));
        }

        [Fact]
        public void StatusChangeValidatorRefusesEachBadField()
        {
            // An empty status gives 395. CANC and REJC need remarks, and a single space counts as
            // none (396). APPV needs no remarks. An empty result means the record passed.
            Assert.Equal("395", ValidateStatus("", ""));
            Assert.Equal("396", ValidateStatus("CANC", ""));
            Assert.Equal("396", ValidateStatus("REJC", " "));
            Assert.Equal("", ValidateStatus("CANC", "Left the city"));
            Assert.Equal("", ValidateStatus("APPV", ""));
        }

        /// <summary>The rules SaveMemberStatus checks before its procedure (behind the licence here, so reached directly).</summary>
        private static string ValidateStatus(string LsStatus, string LsRemarks)
        {
            MemberCommon LobjCommon = Member();
            LobjCommon.STATUS_ID = LsStatus;
            LobjCommon.REMARKS = LsRemarks;
            // Reflection writes the ref result back into this array, so it is read from
            // LarrArgs[0]. GetMethod throws if ValidateRecord ever gets an overload.
            object[] LarrArgs = { "" };
            typeof(MemberCommon).GetMethod("ValidateRecord", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(LobjCommon, LarrArgs);
            return (string)LarrArgs[0];
        }

        [Fact]
        public void CancelSendsTheFeeRefundXmlAndTheTerminal()
        {
            MemberCommon LobjCommon = Member();
            LobjCommon.STATUS_ID = "CANC";
            LobjCommon.REMARKS = "Left the city";
            FeeRefund LobjFee = new FeeRefund();
            LobjFee.PROPERTY_ID = "P0001";
            LobjFee.FEE_TYPE = "DEPO";
            LobjFee.AMOUNT_PAID = "1000";
            LobjFee.AMOUNT_REFUND = "800";
            string LsReturn = "", LsCatch = "";
            DataSet LdsOut = null;

            Assert.True(LobjCommon.CancelMemberStatus(StandIn.ConfigPath, "P0001", "05Mar2026", new[] { LobjFee }, ref LsReturn, ref LdsOut, ref LsCatch), LsCatch);

            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_CancelMemberStatus");
            // Text values are wrapped in CDATA while amounts go in bare. The first fee gets row_id
            // 1.
            Assert.Equal("<main><params><row><property_id><![CDATA[P0001]]></property_id><fee_type><![CDATA[DEPO]]></fee_type><paid_amount>1000</paid_amount><refund_amount>800</refund_amount><row_id>1</row_id></row></params></main>", LobjCall["@refund_fee_details"]);
            Assert.Equal("T-17", LobjCall["@term_id"]);
            Assert.Equal("2026-03-05 00:00:00", LobjCall["@Businessdate"]);
            Assert.Equal("Left the city", LobjCall["@remarks"]);
        }

        [Fact]
        public void CancelWithoutFeesOrRefusedIsReported()
        {
            MemberCommon LobjCommon = Member();
            string LsReturn = "", LsCatch = "";
            DataSet LdsOut = null;

            // An empty fee list is refused with 017.
            Assert.False(LobjCommon.CancelMemberStatus(StandIn.ConfigPath, "P0001", "05Mar2026", new FeeRefund[0], ref LsReturn, ref LdsOut, ref LsCatch));
            Assert.Equal("017", LsReturn);

            FeeRefund LobjFee = new FeeRefund();
            LobjFee.PROPERTY_ID = "P0001";
            // The procedure's refusal code, 402, is passed back unchanged in LsReturn.
            StandIn.WithAnswer("clb_profile_CancelMemberStatus", StandIn.Refusal("402"), () =>
                Assert.False(LobjCommon.CancelMemberStatus(StandIn.ConfigPath, "P0001", "05Mar2026", new[] { LobjFee }, ref LsReturn, ref LdsOut, ref LsCatch)));
            Assert.Equal("402", LsReturn);
        }

        [Fact]
        public void FreezeIsLoggedAndTheStatusLogListed()
        {
            MemberCommon LobjCommon = Member();
            LobjCommon.PROPERTYID = "P0001";
            LobjCommon.MEMBER_ID = "M1001";
            LobjCommon.TYPE = "GOLD";
            LobjCommon.STATUS_ID = "FRZN";
            LobjCommon.FAMILY_FLAG = "Y";
            LobjCommon.STATUS_FROMDATE = new DateTime(2026, 1, 1);
            LobjCommon.STATUS_TODATE = new DateTime(2026, 3, 31);
            LobjCommon.REMARKS = "Abroad";
            DataSet LdsLog = null;
            string LsReturn = "", LsCatch = "";

            // The "U02" argument, not USER_ID, is recorded as @frozen_by.
            Assert.True(LobjCommon.SaveMemberAbsStatus(StandIn.ConfigPath, "U02", ref LsReturn, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.FetchAbstStatusList(StandIn.ConfigPath, "A", ref LdsLog, ref LsCatch), LsCatch);

            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_save_membership_status_log");
            Assert.Equal("2026-01-01 00:00:00", LobjCall["@start_date"]);
            Assert.Equal("2026-03-31 00:00:00", LobjCall["@end_date"]);
            Assert.Equal("U02", LobjCall["@frozen_by"]);
            Assert.Equal("FRZN", LdsLog.Tables["BrowserList"].Rows[0]["status_id"]);
            Assert.Equal("A", StandIn.LastCall("clb_member_fetchStatusLogList")["@LsStatusListRange"]);

            // The refusal code from the status-log procedure comes back as LsReturn.
            StandIn.WithAnswer("clb_save_membership_status_log", StandIn.Refusal("AB09"), () =>
                Assert.False(LobjCommon.SaveMemberAbsStatus(StandIn.ConfigPath, "U02", ref LsReturn, ref LsCatch)));
            Assert.Equal("AB09", LsReturn);
        }

        [Fact]
        public void CardPrintingDataIsFetchedForTheTerminal()
        {
            MemberCommon LobjCommon = Member();
            DataSet LdsCard = null;
            string LsCatch = "";

            Assert.True(LobjCommon.FetchCardPrintingData(StandIn.ConfigPath, "P0001", "M1001", ref LdsCard, ref LsCatch), LsCatch);

            Assert.Equal("Asha Rao", LdsCard.Tables["CardPrinting"].Rows[0]["name"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_members_cardprint_dlg");
            Assert.Equal("M1001", LobjCall["@member_id"]);
            Assert.Equal("T-17", LobjCall["@term_id"]);
        }

        [Fact]
        public void ArIdIsUpdatedAndItsXmlFetched()
        {
            MemberCommon LobjCommon = Member();
            string LsReturn = "", LsCatch = "";
            DataSet LdsXml = null;

            Assert.True(LobjCommon.UpdateMemberARID(StandIn.ConfigPath, "P0001", "AR501", "ACTV", "U01", ref LsReturn, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.GetXmlForARID(StandIn.ConfigPath, 501, "M1001", "U01", ref LsReturn, ref LdsXml, ref LsCatch, "P0001"), LsCatch);

            Assert.Equal("ACTV", StandIn.LastCall("clb_profile_updatemember_ar_id")["@membership_status"]);
            Assert.Equal("AR501", StandIn.LastCall("clb_profile_updatemember_ar_id")["@ar_id"]);
            Assert.Equal("<ar>", LdsXml.Tables[0].Rows[0]["xml"]);
        }

        [Fact]
        public void FeesForRefundAreFetched()
        {
            DataSet LdsFees = null;
            string LsCatch = "";

            Assert.True(Member().FetchFeesDetails(StandIn.ConfigPath, "P0001", ref LdsFees, ref LsCatch), LsCatch);

            Assert.Equal("800", LdsFees.Tables["PropertyWiseFees"].Rows[0]["amount"]);
            Assert.Equal("501", StandIn.LastCall("clb_profile_fetchFeedetForRefund")["@profile_id"]);
        }

        [Fact]
        public void FacilitiesAndPackageFacilityDaysAreFetched()
        {
            MemberCommon LobjCommon = Member();
            LobjCommon.FACILITY_ID = "POOL";
            LobjCommon.FACILITY_TEMPLATE_ID = 3;
            LobjCommon.FACILITY_TEMPLATE_DETAILS_ID = 9;
            DataSet LdsFacilities = null, LdsDays = null;
            string LsReturn = "", LsCatch = "";

            // The template details id is an int and is sent as "9".
            Assert.True(LobjCommon.FetchMemFacility(StandIn.ConfigPath, "P0001", ref LdsFacilities, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.FetchPackageFacilityDays(StandIn.ConfigPath, "P0001", ref LdsDays, ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("POOL", LdsFacilities.Tables["FacilityList"].Rows[0]["facility_id"]);
            Assert.Equal("MON", LdsDays.Tables["ApplicableDays"].Rows[0]["day"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_fetchpackagefaciltydays");
            Assert.Equal("POOL", LobjCall["@facility_id"]);
            Assert.Equal("9", LobjCall["@facility_template_details_id"]);
        }
    }
}
