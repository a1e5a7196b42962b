/*
 * Checks that CreditsStatus loads credit statuses and saves an edited list. The user code reaches
 * both procedures, as @userid on the fetch and as @user_code on the save.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class CreditsStatusTests
    {
        [Fact]
        public void CreditStatusesLoadAndSaveTheirListAsEscapedXml()
        {
            CreditsStatus LobjCredit = new CreditsStatus { USER_CODE = "U01", MENU_ID = "M0412", TERM_ID = "T01" };
            DataSet LdsCredit = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjCredit.LoadDepartments(StandIn.ConfigPath, "P0001", "U01", ref LdsCredit, ref LsCatch));
            Assert.Equal("Stop credit", LdsCredit.Tables["CreditStatus"].Rows[0]["description"]);
            Assert.Equal("U01", StandIn.LastCall("clb_settings_fetchCreditStatus")["@userid"]);

            // Unlike the charge-code saves, text here is entity-escaped rather than put in CDATA,
            // so '<30 days>' becomes &lt;30 days&gt;. MAX_LIMIT 2500.5 and MAX_DAYS 30 are written
            // as plain numbers.
            CreditsStatusList[] LarrList = { new CreditsStatusList { CODE = "C2", DESC = "Hold <30 days>", MAX_LIMIT = 2500.5, MAX_DAYS = 30, ACTIONS = "H", FREEZE = "N", MODE = "I" } };
            Assert.True(LobjCredit.SaveRecord(StandIn.ConfigPath, "P0001", LarrList, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_settings_saveCreditStatus");
            Assert.Equal("<main><Crdt><row><Code>C2</Code><description>Hold &lt;30 days&gt;</description><max_limit>2500.5</max_limit><max_days>30</max_days>"
                + "<action>H</action><del_flag>N</del_flag><mode>I</mode><row_id>1</row_id></row></Crdt></main>", LobjCall["@xml_CrdtStatus"]);
            Assert.Equal("U01", LobjCall["@user_code"]);
        }
    }
}
