/*
 * Checks that the dashboard's first load sets the club's business date (FOR_DATE) and a control
 * value. The member-status and revenue-collection loads that follow send a business date matching
 * that FOR_DATE. Each load fills a named table in the same ref DataSet. FetchDECML reads the DECML
 * control through the common parameter procedure.
 */
using System;
using System.Data;
using Xunit;

namespace WebClub.CORE.Tests.MailUtils
{
    public class DashBoardTests
    {
        [Fact]
        public void DashboardFiguresAndTrendsComeForTheClubsBusinessDate()
        {
            CORE.DashBoard.DashBoard LobjBoard = new CORE.DashBoard.DashBoard();
            DataSet LdsBoard = null;
            string LsCatch = "";

            Assert.True(LobjBoard.FetchRecordsOnLoad(StandIn.ConfigPath, "P0001", ref LdsBoard, ref LsCatch), LsCatch);
            // The business date is read as 5 March 2024. Later loads send that same date as
            // @business_date.
            Assert.Equal(new DateTime(2024, 3, 5), LobjBoard.FOR_DATE);
            Assert.Equal("Y", LobjBoard.CONTROL_VALUE);

            // The final "N" argument reaches the procedure as @detail. The test reads the second
            // row of "MemStatus" (index 1), which holds 4 members.
            Assert.True(LobjBoard.LoadMemStatus(StandIn.ConfigPath, "P0001", ref LdsBoard, ref LsCatch, "N"), LsCatch);
            Assert.Equal("4", LdsBoard.Tables["MemStatus"].Rows[1]["members"]);
            var LobjCall = StandIn.LastCall("clb_dashboard_MemStatus");
            Assert.StartsWith("2024-03-05", LobjCall["@business_date"]);
            Assert.Equal("N", LobjCall["@detail"]);

            Assert.True(LobjBoard.LoadRevColl(StandIn.ConfigPath, "P0001", ref LdsBoard, ref LsCatch), LsCatch);
            Assert.Equal("240000", LdsBoard.Tables["RevColl"].Rows[0]["collection"]);
            Assert.StartsWith("2024-03-05", StandIn.LastCall("clb_trends_RevCollection")["@business_date"]);

            // FetchDECML returns the decimal-places control as a string ("3"), not a number.
            Assert.Equal("3", LobjBoard.FetchDECML(StandIn.ConfigPath, "P0001"));
            Assert.Equal("DECML", StandIn.LastCall("clb_common_parameter")["@control_code"]);
        }
    }
}
