/*
 * Covers Occupations browsing by code, loading a record into NAME and DEPENDENT, and saving with a
 * chain id passed as an argument.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class OccupationsTests
    {
        [Fact]
        public void OccupationsBrowseLoadAndSaveARecord()
        {
            // CODE serves both as the browse search code and as the key of the loaded and saved
            // record. MENU_ID is an int and is sent in its string form, 418.
            Occupations LobjOccupation = new Occupations { CODE = "DOC", MENU_ID = 418, USER_CODE = "U01" };
            DataSet LdsBrowse = null, LdsRecord = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjOccupation.FetchBrowserList(StandIn.ConfigPath, "P0001", ref LdsBrowse, ref LsReturn, ref LsCatch));
            Assert.Equal("Doctor", LdsBrowse.Tables["BrowserList"].Rows[0]["occupation_desc"]);
            Assert.Equal("DOC", StandIn.LastCall("clb_setting_fetchoccupationsBrw")["@search_code"]);

            // LoadRecords takes no code argument, so it relies on the CODE already set on the
            // object.
            Assert.True(LobjOccupation.LoadRecords(StandIn.ConfigPath, "P0001", ref LdsRecord, ref LsCatch));
            Assert.Equal("Doctor", LobjOccupation.NAME);
            Assert.Equal("Y", LobjOccupation.DEPENDENT);

            LobjOccupation.NAME = "Physician";
            LobjOccupation.MODE = "U";
            // The chain id argument is sent as @chain_id, and the DEPENDENT value loaded earlier
            // goes out unchanged as @applies_to_member_depnt.
            Assert.True(LobjOccupation.SaveRecord(StandIn.ConfigPath, "P0001", "C01", ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_settings_saveoccupationsdtls");
            Assert.Equal("C01", LobjCall["@chain_id"]);
            Assert.Equal("DOC", LobjCall["@occupation_id"]);
            Assert.Equal("Physician", LobjCall["@occupation_desc"]);
            Assert.Equal("Y", LobjCall["@applies_to_member_depnt"]);
            Assert.Equal("418", LobjCall["@menu_id"]);
        }
    }
}
