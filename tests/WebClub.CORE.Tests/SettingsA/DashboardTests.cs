/*
 * Checks that Dashboard fetches dropdown data, searches by display order and saves an entry given
 * as a positional string array.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class DashboardTests
    {
        [Fact]
        public void DashboardBannersLoadSearchAndSaveWithTheirDisplayOrder()
        {
            Dashboard LobjDashboard = new Dashboard();
            DataSet LdsDropdown = null, LdsSearch = null;
            string LsReturn = "", LsCatch = "", LsOrder = "";

            Assert.True(LobjDashboard.FetchDashboardInfo(StandIn.ConfigPath, "P0001", "U01", "B", "0001", ref LdsDropdown, ref LsCatch));
            Assert.Equal("Diwali", LdsDropdown.Tables["DashboardDlgDropdown"].Rows[0]["banner"]);
            // The display order '1' passed here is sent as @display_order, and the matching row
            // comes back in Dashboard_info.
            Assert.True(LobjDashboard.SearchDashboardInfo(StandIn.ConfigPath, "P0001", "U01", "B", "1", "0001", ref LdsSearch, ref LsCatch));
            Assert.Equal("1", LdsSearch.Tables["Dashboard_info"].Rows[0]["display_order"]);
            Assert.Equal("1", StandIn.LastCall("clb_dashboard_search_data")["@display_order"]);

            // The seventh entry is the banner name, the tenth is the to-date, and the eighth, '2',
            // is sent as @display_order and also returned through LsOrder.
            string[] LarrRecords = { "P0001", "U01", "M0425", "0", "B", "0001", "Diwali", "2", "2026-12-01", "2026-12-31", "U01", "", "", "I" };
            Assert.True(LobjDashboard.SaveRecord(StandIn.ConfigPath, LarrRecords, ref LsReturn, ref LsCatch, ref LsOrder));
            Assert.Equal("2", LsOrder);
            var LobjCall = StandIn.LastCall("clb_saveDashboard_details");
            Assert.Equal("Diwali", LobjCall["@banner"]);
            Assert.Equal("2", LobjCall["@display_order"]);
            // Only the start of @to_date is checked, since the to-date may go out as text with a
            // time after the date.
            Assert.StartsWith("2026-12-31", LobjCall["@to_date"]);
        }
    }
}
