/*
 * Tests Settings.Members through a browse, load and save cycle, then checks that LoadRecords fills
 * CODE and DESCRIPTION from a user role answer. Each step runs a method and then reads the
 * parameters that StandIn.LastCall recorded for its procedure. This checks both the data brought
 * back and what was sent.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class MembersTests
    {
        [Fact]
        public void MembershipMasterBrowsesLoadsAndSavesARecord()
        {
            // LINKED_STATUS 2 is expected as "2" in @link_status_id of both the browse and the
            // update, so the value travels unchanged from property to parameter.
            Settings.Members LobjMembers = new Settings.Members { LINKED_STATUS = 2 };
            DataSet LdsBrowse = null, LdsRecord = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjMembers.FetchBrowserList(StandIn.ConfigPath, 1, ref LdsBrowse, ref LsReturn, ref LsCatch));
            Assert.Equal("Life member", LdsBrowse.Tables["BrowserList"].Rows[0]["description"]);
            Assert.Equal("Active", LdsBrowse.Tables["LinkStatusList"].Rows[0]["link_status_desc"]);
            Assert.Equal("2", StandIn.LastCall("clb_settings_fetchMemberBrw")["@link_status_id"]);

            // ID must be set before LoadRecord: it is sent as @record_id, and CODE and DESCRIPTION
            // are then filled from the returned row.
            LobjMembers.ID = 7;
            Assert.True(LobjMembers.LoadRecord(StandIn.ConfigPath, 1, ref LdsRecord, ref LsCatch));
            Assert.Equal("LIFE", LobjMembers.CODE);
            Assert.Equal("Life member", LobjMembers.DESCRIPTION);
            Assert.Equal("7", StandIn.LastCall("clb_settings_fetchMemberDlg")["@record_id"]);

            LobjMembers.DESCRIPTION = "Life member (old)";
            Assert.True(LobjMembers.SaveRecord(StandIn.ConfigPath, 1, ref LsReturn, ref LsCatch));
            // 105 is the code a save leaves in LsReturn when the procedure accepts it; the other
            // save tests expect the same value.
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_settings_updateMemberDlg");
            Assert.Equal("7", LobjCall["@id"]);
            Assert.Equal("LIFE", LobjCall["@code"]);
            Assert.Equal("Life member (old)", LobjCall["@description"]);
            Assert.Equal("2", LobjCall["@link_status_id"]);
        }
    

        [Fact]
        public void UserRoleOfTheMasterLoadsItsCodeAndDescription()
        {
            Settings.Members LobjMembers = new Settings.Members { ID = 3 };
            DataSet LdsRole = null;
            string LsCatch = "";

            // WithAnswer supplies this XML as the answer of clb_settings_fetchuserrolesdtls for
            // the call made inside the action, and the asserts afterwards read what LoadRecords
            // stored on the object.
            StandIn.WithAnswer("clb_settings_fetchuserrolesdtls", "<NewDataSet><Table><user_role_id>3</user_role_id><user_role_code>ADM</user_role_code><user_role_desc>Administrator</user_role_desc></Table></NewDataSet>", () =>
            {
                Assert.True(LobjMembers.LoadRecords(StandIn.ConfigPath, 1, ref LdsRole, ref LsCatch));
            });

            Assert.Equal("ADM", LobjMembers.CODE);
            Assert.Equal("Administrator", LobjMembers.DESCRIPTION);
            // ID 3 goes out as @user_role_id, so this method keys on the same ID as LoadRecord but
            // under a different parameter name.
            Assert.Equal("3", StandIn.LastCall("clb_settings_fetchuserrolesdtls")["@user_role_id"]);
        }
    }
}
