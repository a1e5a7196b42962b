/*
 * Checks that MembershipStatus loads the statuses for a user into a MemStatus table. It also
 * checks that a MembershipStatusList array is saved as one XML parameter, together with the menu
 * id.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class MembershipStatusTests
    {
        [Fact]
        public void MembershipStatusesLoadAndSaveTheirListAsXml()
        {
            MembershipStatus LobjStatus = new MembershipStatus { USER_CODE = "U01", MENU_ID = "M0416", TERM_ID = "T01" };
            DataSet LdsStatus = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjStatus.LoadMemStatus(StandIn.ConfigPath, "P0001", "U01", ref LdsStatus, ref LsCatch));
            Assert.Equal("Active", LdsStatus.Tables["MemStatus"].Rows[0]["membership_status_desc"]);
            Assert.Equal("U01", StandIn.LastCall("clb_settings_fetchMemberShipStatus")["@user_id"]);

            // The fields map to elements as follows: CODE to membership_status_id, DESC to
            // membership_status_desc, STATUSID to sys_mem_status_id, FREEZE to del_flag, FLASH to
            // flash_flag and MODE to mode.
            MembershipStatusList[] LarrList = { new MembershipStatusList { CODE = "SU", DESC = "Suspended", STATUSID = "3", FREEZE = "N", FLASH = "Y", MODE = "I" } };
            Assert.True(LobjStatus.SaveRecord(StandIn.ConfigPath, "P0001", LarrList, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_settings_saveMemberShipStatus");
            // row_id is the item's 1-based position in the array, so a single item yields 1.
            Assert.Equal("<main><MemStatus><row><membership_status_id>SU</membership_status_id><membership_status_desc>Suspended</membership_status_desc><sys_mem_status_id>3</sys_mem_status_id>"
                + "<del_flag>N</del_flag><flash_flag>Y</flash_flag><mode>I</mode><row_id>1</row_id></row></MemStatus></main>", LobjCall["@xml_MemStatus"]);
            // MENU_ID set on the object goes out as @menu_id.
            Assert.Equal("M0416", LobjCall["@menu_id"]);
        }
    }
}
