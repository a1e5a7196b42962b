/*
 * Tests Season loading its seasons and the dates of one season, then saving a SeasonList array as
 * two XML parameters: one with the seasons and one with their dates. The dates come from each
 * item's comma-separated SEASON_DATE and are rebuilt on every save.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class SeasonTests
    {
        [Fact]
        public void SeasonsLoadWithTheirDatesAndSaveBothAsXml()
        {
            Season LobjSeason = new Season { USER_CODE = "U01", MENU_ID = "M0415", TERM_ID = "T01", SEASON_ID = "S1" };
            DataSet LdsSeasons = null, LdsDates = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjSeason.LoadSeason(StandIn.ConfigPath, "P0001", "U01", ref LdsSeasons, ref LsCatch));
            Assert.Equal("Summer", LdsSeasons.Tables["Season"].Rows[0]["season_name"]);
            // LoadSeasonDates takes no season argument and sends SEASON_ID from the object as
            // @season_id.
            Assert.True(LobjSeason.LoadSeasonDates(StandIn.ConfigPath, "P0001", ref LdsDates, ref LsCatch));
            Assert.Equal("2026-05-01", LdsDates.Tables["SeasonDates"].Rows[0]["season_date"]);
            Assert.Equal("S1", StandIn.LastCall("clb_settings_fetchSeasonsDates")["@season_id"]);

            // SEASON_DATE is a comma-separated list: the blank middle entry of S2 is skipped, and
            // the empty list of S1 adds no dates.
            SeasonList[] LarrList =
            {
                new SeasonList { SEASON_ID = "S2", SEASON_NAME = "Winter", SEASON_TYPE = "P", FREEZE = "N", SEASON_PRPRTY = "P0001", MODE = "I", SEASON_DATE = "01Dec2026, ,02Dec2026" },
                new SeasonList { SEASON_ID = "S1", SEASON_NAME = "Summer", SEASON_TYPE = "O", FREEZE = "Y", SEASON_PRPRTY = "P0001", MODE = "U", SEASON_DATE = "" }
            };
            Assert.True(LobjSeason.SaveRecord(StandIn.ConfigPath, "P0001", LarrList, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_settings_saveSeason");
            // Season rows go into a Sesd element with every value in CDATA, and SEASON_PRPRTY is
            // sent as prperty_id.
            Assert.Equal("<main><Sesd>"
                + "<row><season_id><![CDATA[S2]]></season_id><season_name><![CDATA[Winter]]></season_name><season_type><![CDATA[P]]></season_type><del_flag><![CDATA[N]]></del_flag><prperty_id><![CDATA[P0001]]></prperty_id><mode><![CDATA[I]]></mode><row_id>1</row_id></row>"
                + "<row><season_id><![CDATA[S1]]></season_id><season_name><![CDATA[Summer]]></season_name><season_type><![CDATA[O]]></season_type><del_flag><![CDATA[Y]]></del_flag><prperty_id><![CDATA[P0001]]></prperty_id><mode><![CDATA[U]]></mode><row_id>2</row_id></row>"
                + "</Sesd></main>", LobjCall["@xml_Season"]);
            // Each date row repeats its season id and the property argument. row_id counts
            // positions in the split list, blanks included, so the two dates get 1 and 3.
            Assert.Equal("<main><dates>"
                + "<row><season_id><![CDATA[S2]]></season_id><property_id><![CDATA[P0001]]></property_id><season_date><![CDATA[01Dec2026]]></season_date><row_id>1</row_id></row>"
                + "<row><season_id><![CDATA[S2]]></season_id><property_id><![CDATA[P0001]]></property_id><season_date><![CDATA[02Dec2026]]></season_date><row_id>3</row_id></row>"
                + "</dates></main>", LobjCall["@xml_dates"]);

            // Saving only the first item again must give the same dates XML, which shows the dates
            // come from that item alone and do not pile up across saves.
            Assert.True(LobjSeason.SaveRecord(StandIn.ConfigPath, "P0001", new[] { LarrList[0] }, ref LsReturn, ref LsCatch));
            Assert.Equal(LobjCall["@xml_dates"], StandIn.LastCall("clb_settings_saveSeason")["@xml_dates"]);
        }
    }
}
