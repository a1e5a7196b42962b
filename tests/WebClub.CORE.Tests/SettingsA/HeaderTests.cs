/*
 * Loads header messages for a sequence number and saves a new one built from the Header instance's
 * own properties. The save reports a return code and, through a separate ref string, the new
 * sequence number.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class HeaderTests
    {
        [Fact]
        public void HeaderMessagesLoadAndANewOneIsSavedWithItsNewSequence()
        {
            // Every field of the message to save is set on the instance, because SaveRecord reads
            // them from there.
            Header LobjHeader = new Header { PropertyId = "P0001", UserId = "U01", MenuId = "M0421", SeqNo = "0", DispSeqNo = "2", Message = "Gym & pool closed", IsFreeze = "N", Mode = "I", FromDt = "01Dec2026", ToDt = "05Dec2026" };
            DataSet LdsHeader = null;
            string LsReturn = "", LsCatch = "", LsNewSeq = "";

            // The int 3 is sent as the string 3 in @seq_no. The result holds both a HeaderInfo
            // table and a CanFreeze table.
            Assert.True(LobjHeader.FetchHeaderInfo(StandIn.ConfigPath, "P0001", "U01", 3, "A", ref LdsHeader, ref LsCatch));
            Assert.Equal("Pool closed on Monday", LdsHeader.Tables["HeaderInfo"].Rows[0]["msg_detl"]);
            Assert.Equal("Y", LdsHeader.Tables["CanFreeze"].Rows[0]["can_freeze"]);
            Assert.Equal("3", StandIn.LastCall("clb_fetch_header_msg")["@seq_no"]);

            // An empty array is passed, so everything the procedure receives comes from the
            // instance. LsNewSeq must come back as 4.
            Assert.True(LobjHeader.SaveRecord(StandIn.ConfigPath, new string[0], ref LsReturn, ref LsCatch, ref LsNewSeq));
            Assert.Equal("4", LsNewSeq);
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_save_header_details");
            Assert.Equal("Gym & pool closed", LobjCall["@msg_detl"]);
            Assert.Equal("U01", LobjCall["@created_by"]);
            // With Mode I, the user goes to @created_by, and @modified_by is sent as an empty
            // string.
            Assert.Equal("", LobjCall["@modified_by"]);
            Assert.Equal("2", LobjCall["@disp_seq_no"]);
            Assert.Equal("05Dec2026", LobjCall["@to_date"]);
        }
    }
}
