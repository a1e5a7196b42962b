/*
 * Loads fortnightly, weekly and other billing periods, each into its own named table, and saves
 * each period list as XML. The test checks the exact string every save procedure receives. Each
 * list becomes a main root holding a section element with one row per item and a 1-based row_id,
 * and the values are written without CDATA.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class MemberBillingTests
    {
        [Fact]
        public void BillingCyclesLoadAndSaveEachPeriodListAsXml()
        {
            MemberBilling LobjBilling = new MemberBilling { USER_CODE = "U01", MENU_ID = "M0426", TERM_ID = "T01" };
            DataSet LdsFort = null, LdsWeek = null, LdsOthers = null;
            string LsReturn = "", LsCatch = "";

            // All three loads take the same property and user, and each fills a DataSet with a
            // differently named table.
            Assert.True(LobjBilling.LoadFortnighty(StandIn.ConfigPath, "P0001", "U01", ref LdsFort, ref LsCatch));
            Assert.True(LobjBilling.LoadWeekly(StandIn.ConfigPath, "P0001", "U01", ref LdsWeek, ref LsCatch));
            Assert.True(LobjBilling.LoadOthers(StandIn.ConfigPath, "P0001", "U01", ref LdsOthers, ref LsCatch));
            Assert.Equal("15", LdsFort.Tables["Fortnighty"].Rows[0]["period_day"]);
            Assert.Equal("15", LdsWeek.Tables["Weekly"].Rows[0]["period_day"]);
            Assert.Equal("15", LdsOthers.Tables["Others"].Rows[0]["period_day"]);

            // Worked case: FPERIOD_NO 2, FPERIOD_DAY 16 and FMONTH_NO 3 become period_no,
            // period_day and period_month in that order, followed by row_id 1.
            Assert.True(LobjBilling.SaveRecordFort(StandIn.ConfigPath, "P0001", new[] { new MemberBillingList { FPERIOD_NO = 2, FPERIOD_DAY = 16, FMONTH_NO = 3 } }, ref LsReturn, ref LsCatch));
            Assert.Equal("<main><fortnighty><row><period_no>2</period_no><period_day>16</period_day><period_month>3</period_month><row_id>1</row_id></row></fortnighty></main>",
                StandIn.LastCall("clb_settings_saveMemberBillingfortnighty")["@xml_fortnighty"]);
            // The weekly section has no month field, so only WPERIOD_NO and WPERIOD_DAY are
            // written.
            Assert.True(LobjBilling.SaveRecordWeekly(StandIn.ConfigPath, "P0001", new[] { new MemberBillingList { WPERIOD_NO = 1, WPERIOD_DAY = 5 } }, ref LsReturn, ref LsCatch));
            Assert.Equal("<main><Weekly><row><period_no>1</period_no><period_day>5</period_day><row_id>1</row_id></row></Weekly></main>",
                StandIn.LastCall("clb_settings_saveMemberBillingWeekly")["@xml_Weekly"]);

            // SaveRecordOther takes four lists in one call. The third list is empty here and its
            // parameter is not asserted, while each of the others goes to its own parameter.
            Assert.True(LobjBilling.SaveRecordOther(StandIn.ConfigPath, "P0001", new[] { new MemberBillingList { MPERIOD_NO = 1, MPERIOD_DAY = 28 } }, new[] { new MemberBillingList { QPERIOD_MNTH = 3, QPERIOD_DAY = 31 } },
                new MemberBillingList[0], new[] { new MemberBillingList { YPERIOD_MNTH = 12, YPERIOD_DAY = 25 } }, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_settings_saveMemberBillingAll");
            Assert.Equal("<main><Monthly><row><period_no>1</period_no><period_day>28</period_day><row_id>1</row_id></row></Monthly></main>", LobjCall["@xml_Monthly"]);
            // Quarterly and yearly rows write the month before the day and carry no period_no.
            Assert.Equal("<main><Quarterly><row><period_month>3</period_month><period_day>31</period_day><row_id>1</row_id></row></Quarterly></main>", LobjCall["@xml_Quarterly"]);
            Assert.Equal("<main><Yearly><row><period_month>12</period_month><period_day>25</period_day><row_id>1</row_id></row></Yearly></main>", LobjCall["@xml_Yearly"]);
            // No user argument is passed, so @user_code comes from USER_CODE on the instance.
            Assert.Equal("U01", LobjCall["@user_code"]);
        }
    }
}
