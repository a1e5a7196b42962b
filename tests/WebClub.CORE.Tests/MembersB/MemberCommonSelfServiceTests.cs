/*
 * Runs MemberCommon's self-service and payment screens against StandIn, and the web service calls.
 * UpdateMemberview is checked for the dates it sends and for the codes its validator returns,
 * where all failing fields are reported together. The web service tests pass an empty config path
 * and run inside WebHost.Run. Their outcome is read from the return values and from RESPONSE_CODE
 * and RESPONSE_MESSAGE on the object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersB
{
    public class MemberCommonSelfServiceTests
    {
        /// <summary>
        /// MEMSINCE and MEMUPTO are ddMMMyyyy text, and the update is expected to send them as full
        /// timestamps.
        /// </summary>
        private static MemberCommon ViewOfAsha()
        {
            MemberCommon LobjCommon = new MemberCommon();
            LobjCommon.MEMBER_ID = "M1001";
            LobjCommon.EMAIL_ID = "asha@club.in";
            LobjCommon.CONTACT_NUMBER = "98450";
            LobjCommon.ADDRESS_1 = "1 Club Road";
            LobjCommon.MEMSINCE = "01Apr2024";
            LobjCommon.MEMUPTO = "31Mar2027";
            LobjCommon.POSITION_UPTO = new DateTime(2027, 3, 31);
            return LobjCommon;
        }

        [Fact]
        public void MemberUpdatesOwnView()
        {
            MemberCommon LobjCommon = ViewOfAsha();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjCommon.UpdateMemberview(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);

            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_updatememberview");
            Assert.Equal("asha@club.in", LobjCall["@email_id"]);
            // For example, "01Apr2024" is sent as 2024-04-01 00:00:00.
            Assert.Equal("2024-04-01 00:00:00", LobjCall["@Mem_Since"]);
            Assert.Equal("2027-03-31 00:00:00", LobjCall["@Mem_Upto"]);
        }

        [Fact]
        public void MemberViewValidatorRefusesEachBadField()
        {
            int LiCalls = StandIn.Calls("clb_profile_updatememberview");
            // An address of a single space is refused like an empty one, with "376".
            Assert.Equal("376", UpdateView(LobjCommon => LobjCommon.ADDRESS_1 = " "));
            Assert.Equal("377", UpdateView(LobjCommon => LobjCommon.CONTACT_NUMBER = ""));
            Assert.Equal("045", UpdateView(LobjCommon => LobjCommon.EMAIL_ID = ""));
            // An email without an at sign gives "363", which is different from the "045" for an
            // empty email.
            Assert.Equal("363", UpdateView(LobjCommon => LobjCommon.EMAIL_ID = "asha.club"));
            // With all three fields empty, the codes are joined with a bar in the order address,
            // contact, email, so the validator reports every failure instead of stopping at the
            // first one.
            Assert.Equal("376|377|045", UpdateView(LobjCommon => { LobjCommon.ADDRESS_1 = ""; LobjCommon.CONTACT_NUMBER = ""; LobjCommon.EMAIL_ID = ""; }));
            Assert.Equal(LiCalls, StandIn.Calls("clb_profile_updatememberview"));
        }

        /// <summary>
        /// Starts from the valid view, breaks it through the given action, and returns the refusal
        /// code of the update.
        /// </summary>
        private static string UpdateView(Action<MemberCommon> LobjBreak)
        {
            MemberCommon LobjCommon = ViewOfAsha();
            LobjBreak(LobjCommon);
            string LsReturn = "", LsCatch = "";
            Assert.False(LobjCommon.UpdateMemberview(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            return LsReturn;
        }

        [Fact]
        public void GuestsUserFieldsStatusLogTransactionsAndCreditAreListed()
        {
            MemberCommon LobjCommon = ViewOfAsha();
            DataSet LdsGuests = null, LdsFields = null, LdsLog = null, LdsTransactions = null, LdsCredit = null;
            string LsCatch = "";

            Assert.True(LobjCommon.LoadMemGuestDtls(StandIn.ConfigPath, "P0001", ref LdsGuests, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.LoadUserField(StandIn.ConfigPath, "P0001", ref LdsFields, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.FetchMemStatusLog(StandIn.ConfigPath, "P0001", ref LdsLog, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.FetchTransactions(StandIn.ConfigPath, "P0001", "M1001", new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), "A", ref LdsTransactions, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.LoadCreditAdvancePayments(StandIn.ConfigPath, "P0001", ref LdsCredit, ref LsCatch), LsCatch);

            Assert.Equal("Mina", LdsGuests.Tables["MemGuest"].Rows[0]["guest_name"]);
            Assert.Equal("F1", LdsFields.Tables["UserField"].Rows[0]["field_code"]);
            Assert.Equal("ACTV", LdsLog.Tables["MemberStatusList"].Rows[0]["status_id"]);
            Assert.Equal("P0001", StandIn.LastCall("clb_member_fetchStatusViewlog")["@property_id"]);
            // The to date is expected in ISO form with a T separator, unlike the space-separated
            // timestamps that other procedures here receive.
            Assert.Equal("2026-03-31T00:00:00", StandIn.LastCall("clb_fetchMember_Transactions")["@transaction_todate"]);
            Assert.Equal("300", LdsTransactions.Tables["TransactionListTotal"].Rows[0]["total"]);
            Assert.Equal("A", StandIn.LastCall("clb_fetchMember_Transactions")["@transtype_flaf"]);
            Assert.Equal("300", LdsCredit.Tables["PaymentCreditAdvance"].Rows[0]["advance"]);
        }

        [Fact]
        public void PaymentScreensLoadTheirLists()
        {
            MemberCommon LobjCommon = new MemberCommon();
            LobjCommon.PROFILE_ID = 501;
            LobjCommon.USER_ID = "U01";
            // CLUBID differs from the property id passed to the methods, so the test can tell that
            // @clubid comes from CLUBID.
            LobjCommon.CLUBID = "P0002";
            LobjCommon.FEE_TYPE = "ENTR";
            DataSet LdsOnLoad = null, LdsFees = null, LdsAmount = null, LdsPropertyFees = null, LdsModes = null;
            string LsCatch = "";

            Assert.True(LobjCommon.LoadPaymentRecordOnLoad(StandIn.ConfigPath, "AP", "P0001", ref LdsOnLoad, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.FetchFeesList(StandIn.ConfigPath, "AP", ref LdsFees, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.FetchFeeAmount(StandIn.ConfigPath, "AP", ref LdsAmount, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.FetchPaymentFeesDetails(StandIn.ConfigPath, "AP", "P0001", ref LdsPropertyFees, ref LsCatch), LsCatch);
            // The last argument is an optional receipt number, which is expected as @receipt_no.
            Assert.True(LobjCommon.LoadPaymentModes(StandIn.ConfigPath, "P0001", ref LdsModes, ref LsCatch, "R77"), LsCatch);

            Assert.Equal("3301", LobjCommon.APPLICATION_REFERENCE);
            // The seventh table of the payment load must be named PostGlFromFo.
            Assert.Equal("PostGlFromFo", LdsOnLoad.Tables[6].TableName);
            Assert.Equal("ENTR", LdsFees.Tables["FeeList"].Rows[0]["fee_type"]);
            Assert.Equal("P0002", StandIn.LastCall("clb_profile_fetchFeeslist")["@clubid"]);
            Assert.Equal("5000", LdsAmount.Tables["Amount"].Rows[0]["amount"]);
            Assert.Equal("ENTR", StandIn.LastCall("clb_profile_fetchfeesamount")["@fee_type"]);
            Assert.Equal("5000", LdsPropertyFees.Tables["TotalAmount"].Rows[0]["total"]);
            Assert.Equal("Y", LobjCommon.ENABLE_DISCOUNTS);
            Assert.Equal("R77", StandIn.LastCall("clb_profile_fetchpaymentmodes")["@receipt_no"]);
        }

        [Fact]
        public void WebServiceCallsWithoutConfigPathAnswerThroughTheRequestPath()
        {
            string LsResult = WebHost.Run(() =>
            {
                MemberCommon LobjCommon = new MemberCommon();
                LobjCommon.SOURCE_ID = "APP";
                LobjCommon.MEMBER_ID = "M1001";
                LobjCommon.LOG_MESSAGE = "sync ok";
                LobjCommon.FROM_DATE = new DateTime(2026, 3, 1);
                LobjCommon.TILL_DATE = new DateTime(2026, 3, 31);
                DataSet LdsProfile = null, LdsLog = null, LdsProperties = null;
                string LsReturn = "", LsCatch = "";
                // Each call gets an empty config path; the call must still succeed inside
                // WebHost.Run.
                bool LbProfile = LobjCommon.FetchMemberProfileDetails("", "P0001", ref LdsProfile, ref LsCatch);
                bool LbSave = LobjCommon.SaveLog("", "P0001", ref LsReturn, ref LsCatch);
                bool LbLog = LobjCommon.FetchLog("", "P0001", ref LdsLog, ref LsCatch);
                bool LbProperties = LobjCommon.FetchProperties("", ref LdsProperties, ref LsCatch);
                // The last element is RESPONSE_CODE joined with the catch text. Both must be
                // empty, which is why the expected string ends with a newline.
                return string.Join("\n", LbProfile, LdsProfile.Tables[1].TableName, LbSave, LbLog, LdsLog.Tables["Log"].Rows[0]["log_message"],
                    LbProperties, LdsProperties.Tables["Properties"].Rows[0]["property_id"], LobjCommon.RESPONSE_CODE + LsCatch);
            });

            Assert.Equal("True\nProfileIdentity\nTrue\nTrue\nsync ok\nTrue\nP0001\n", LsResult);
            Assert.Equal("M1001", StandIn.LastCall("clb_ws_fetchprofiledetails")["@code"]);
            Assert.Equal("APP", StandIn.LastCall("clb_ws_log")["@source_id"]);
            Assert.Equal("2026-03-31 00:00:00", StandIn.LastCall("clb_ws_fetchlog")["@till_date"]);
        }

        [Fact]
        public void WebServiceLogRefusedOrWithReversedDatesAnswersItsResponseCode()
        {
            string LsResult = "";
            // clb_ws_log is made to refuse with "143", and the from and till dates are reversed.
            StandIn.WithAnswer("clb_ws_log", StandIn.Refusal("143"), () => LsResult = WebHost.Run(() =>
            {
                MemberCommon LobjCommon = new MemberCommon();
                LobjCommon.SOURCE_ID = "APP";
                LobjCommon.LOG_MESSAGE = "sync failed";
                LobjCommon.FROM_DATE = new DateTime(2026, 3, 31);
                LobjCommon.TILL_DATE = new DateTime(2026, 3, 1);
                DataSet LdsLog = null;
                string LsReturn = "", LsCatch = "";
                bool LbSave = LobjCommon.SaveLog("", "P0001", ref LsReturn, ref LsCatch);
                // SaveLog must return false, with "143" both in the return text and in
                // RESPONSE_CODE, and the date message in RESPONSE_MESSAGE.
                string LsText = string.Join("\n", LbSave, LsReturn, LobjCommon.RESPONSE_CODE, LobjCommon.RESPONSE_MESSAGE);
                // RESPONSE_CODE is cleared first, so a "143" after FetchLog shows that FetchLog
                // set the code itself.
                LobjCommon.RESPONSE_CODE = "";
                bool LbLog = LobjCommon.FetchLog("", "P0001", ref LdsLog, ref LsCatch);
                return string.Join("\n", LsText, LbLog, LobjCommon.RESPONSE_CODE, LobjCommon.RESPONSE_MESSAGE);
            }));

            // The date message ends with a space, and the exact match depends on it.
            Assert.Equal("False\n143\n143\nThe till date is before the from date. \nFalse\n143\nThe till date is before the from date. ", LsResult);
        }
    }
}
