/*
 * Checks that BannerMessage loads messages and dialog data and saves both, with each save taking
 * its values as a positional string array. The assertions tie array positions to procedure
 * parameters. In SaveRecord the fourth entry '0' becomes @msg_seq_no and the fifth is the message
 * text. In SaveRecordDlg the fourth entry 'B' becomes @display_type, the seventh '2' becomes
 * @msg_seq_no and the eighth '5' becomes @display_order.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class BannerMessageTests
    {
        [Fact]
        public void BannerMessagesLoadAndANewOneIsSavedWithItsNewSequence()
        {
            BannerMessage LobjMessage = new BannerMessage();
            DataSet LdsMessage = null;
            string LsReturn = "", LsCatch = "", LsNewSeq = "";

            Assert.True(LobjMessage.FetchMsgInfo(StandIn.ConfigPath, "P0001", "U01", 2, ref LdsMessage, ref LsCatch));
            Assert.Equal("Welcome to the club", LdsMessage.Tables["Message"].Rows[0]["message_text"]);
            Assert.Equal("Y", LdsMessage.Tables["CanFreeze"].Rows[0]["can_freeze"]);

            string[] LarrRecords = { "P0001", "U01", "M0423", "0", "Happy new year", "I", "", "N" };
            Assert.True(LobjMessage.SaveRecord(StandIn.ConfigPath, LarrRecords, ref LsReturn, ref LsCatch, ref LsNewSeq));
            // Saving with sequence 0 returns the new sequence 3 through LsNewSeq.
            Assert.Equal("3", LsNewSeq);
            var LobjCall = StandIn.LastCall("clb_saveBanner_Message_details");
            Assert.Equal("Happy new year", LobjCall["@message_text"]);
            Assert.Equal("0", LobjCall["@msg_seq_no"]);
        }

        [Fact]
        public void MessageDialogLoadsItsModeAndSavesTheBannerLink()
        {
            BannerMessage LobjMessage = new BannerMessage();
            DataSet LdsDialog = null;
            string LsReturn = "", LsCatch = "", LsNewSeq = "", LsMode = "", LsCanFreeze = "";

            Assert.True(LobjMessage.FetchMsgDlgInfo(StandIn.ConfigPath, "P0001", "U01", "2", "B", ref LdsDialog, ref LsCatch, ref LsMode, ref LsCanFreeze));
            Assert.Equal("U", LsMode);
            Assert.Equal("Y", LsCanFreeze);
            Assert.Equal("Diwali", LdsDialog.Tables["banners"].Rows[0]["banner_name"]);
            // Besides the tables read by name, the fourth table is checked by index for its name,
            // selectedBanner.
            Assert.Equal("selectedBanner", LdsDialog.Tables[3].TableName);

            string[] LarrRecords = { "P0001", "U01", "M0423", "B", "1", "", "2", "5", "" };
            Assert.True(LobjMessage.SaveRecordDlg(StandIn.ConfigPath, LarrRecords, ref LsReturn, ref LsCatch, ref LsNewSeq));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_saveBanner_Message_dlg_details");
            Assert.Equal("2", LobjCall["@msg_seq_no"]);
            Assert.Equal("B", LobjCall["@display_type"]);
            Assert.Equal("5", LobjCall["@display_order"]);
            // No array entry holds CC, so SaveRecordDlg supplies @display_position itself.
            Assert.Equal("CC", LobjCall["@display_position"]);
        }
    }
}
