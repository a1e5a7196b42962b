/*
 * Tests Periodicity browse, load and save. It checks that each property of the object is sent in
 * its own parameter of clb_settings_savemembercategorysdlg and that a successful save sets ID.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class PeriodicityTests
    {
        [Fact]
        public void PeriodicitiesBrowseLoadAndSaveEachFieldInItsParameter()
        {
            Periodicity LobjPeriodicity = new Periodicity { USER_ID = "U01", MENU_ID = 428 };
            DataSet LdsBrowse = null, LdsRecord = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjPeriodicity.FetchBrowserList(StandIn.ConfigPath, "P0001", ref LdsBrowse, ref LsReturn, ref LsCatch));
            Assert.Equal("Monthly", LdsBrowse.Tables["BrowserList"].Rows[0]["description"]);
            // The code argument M is sent as @record_id, and DESCRIPTION is filled from the
            // returned row.
            Assert.True(LobjPeriodicity.LoadRecord(StandIn.ConfigPath, "P0001", "M", ref LdsRecord, ref LsCatch));
            Assert.Equal("Monthly", LobjPeriodicity.DESCRIPTION);
            Assert.Equal("M", StandIn.LastCall("clb_settings_fetchmemberCategoryDlg")["@record_id"]);

            // Each property below maps to one parameter, for example DEP_CATEGOTY to
            // @dependent_category and DEP_ALLOWED to @dependents_allowed; the int properties are
            // sent in their string form.
            LobjPeriodicity.MEMBER_CATEGORY_ID = "Q";
            LobjPeriodicity.DESCRIPTION = "Quarterly";
            LobjPeriodicity.DEP_CATEGOTY = "D";
            LobjPeriodicity.CREDIT_ALLOWED = "5000";
            LobjPeriodicity.DEP_ALLOWED = "Y";
            LobjPeriodicity.DISCOUNT_TEMPLATE = "DT01";
            LobjPeriodicity.ALLOWED_NO_MEMBERS = 4;
            LobjPeriodicity.CORP_PROFILE_ID = 12;
            LobjPeriodicity.DEFAULT_LIFE_MONTHS = 3;
            LobjPeriodicity.DEFAULT_LIFE_YEARS = 12;
            // After a successful save, ID holds the code argument Q.
            Assert.True(LobjPeriodicity.SaveRecord(StandIn.ConfigPath, "P0001", "Q", ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            Assert.Equal("Q", LobjPeriodicity.ID);
            var LobjCall = StandIn.LastCall("clb_settings_savemembercategorysdlg");
            Assert.Equal("Q", LobjCall["@member_category_id"]);
            Assert.Equal("Quarterly", LobjCall["@member_category_desc"]);
            Assert.Equal("D", LobjCall["@dependent_category"]);
            // CREDIT_ALLOWED is sent as a decimal, so only the part before the point is compared:
            // 5000 may come back as 5000.00.
            Assert.Equal("5000", LobjCall["@credit_allowed"].Split('.')[0]);
            Assert.Equal("Y", LobjCall["@dependents_allowed"]);
            Assert.Equal("DT01", LobjCall["@discount_template"]);
            Assert.Equal("4", LobjCall["@allowed_no_members"]);
            Assert.Equal("12", LobjCall["@corp_profile_id"]);
            Assert.Equal("3", LobjCall["@default_life_months"]);
            Assert.Equal("12", LobjCall["@default_life_years"]);
            // The property argument of SaveRecord goes out as @property_id.
            Assert.Equal("P0001", LobjCall["@property_id"]);
        }
    }
}
