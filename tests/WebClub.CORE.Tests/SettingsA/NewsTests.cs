/*
 * Tests that News fetches the news and a freeze flag for a user. It then saves a new item given as
 * a positional string array and gets back its new sequence number.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class NewsTests
    {
        [Fact]
        public void NewsLoadsAndANewItemIsSavedWithItsNewSequence()
        {
            News LobjNews = new News();
            DataSet LdsNews = null;
            string LsReturn = "", LsCatch = "", LsNewSeq = "";

            Assert.True(LobjNews.FetchNewsInfo(StandIn.ConfigPath, "P0001", "U01", 5, "A", ref LdsNews, ref LsCatch));
            Assert.Equal("Annual day on Friday", LdsNews.Tables["News"].Rows[0]["news"]);
            Assert.Equal("N", LdsNews.Tables["CanFreeze"].Rows[0]["can_freeze"]);

            // The array is read by position: index 4 goes to @news_date, index 5 to @news, index
            // 12 to @to_dt as sent, and index 13 to @disp_seq_no.
            string[] LarrRecords = { "P0001", "U01", "M0422", "0", "2026-12-01", "Annual day moved", "I", "N", "", "U01", "", "01Dec2026", "10Dec2026", "1" };
            Assert.True(LobjNews.SaveRecord(StandIn.ConfigPath, LarrRecords, ref LsReturn, ref LsCatch, ref LsNewSeq));
            // LsNewSeq is filled from the save's answer, here 6, separately from the 105 in
            // LsReturn.
            Assert.Equal("6", LsNewSeq);
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_saveNews_details");
            Assert.Equal("Annual day moved", LobjCall["@news"]);
            Assert.Equal("1", LobjCall["@disp_seq_no"]);
            Assert.Equal("10Dec2026", LobjCall["@to_dt"]);
            Assert.StartsWith("2026-12-01", LobjCall["@news_date"]);
        }
    }
}
