/*
 * Walks MinUserChages through fetching charge details, loading browse lists and saving. The save
 * sends the new values from the object alongside the old key values passed as arguments.
 */
using System;
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class MinUserChagesTests
    {
        [Fact]
        public void MinimumUserChargesLoadAndSaveWithTheOldKey()
        {
            // MEMBERSHIP_TYPE on the object is what FetchMucDetails sends as @membership_type.
            MinUserChages LobjMuc = new MinUserChages { USER_ID = "U01", MENU_ID = "M0427", MEMBERSHIP_TYPE = "LIFE", FEE_TYPE = "MUC", PERIODICITY = "M" };
            DataSet LdsMuc = null, LdsBrowse = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjMuc.FetchMucDetails(StandIn.ConfigPath, "P0001", ref LdsMuc, ref LsReturn));
            Assert.Equal("1500.00", LdsMuc.Tables["MucDetails"].Rows[0]["muc_amount"]);
            Assert.Equal("LIFE", StandIn.LastCall("clb_fetch_MUC")["@membership_type"]);

            // The answer's second table, Table1, is expected back under the name Membershiptype,
            // so FetchBrowserRecordsOnLoad renames the tables of its result.
            StandIn.WithAnswer("clb_members_applicationbrwonload", "<NewDataSet><Table><status>A</status></Table><Table1><membership_type>LIFE</membership_type></Table1></NewDataSet>", () =>
            {
                Assert.True(LobjMuc.FetchBrowserRecordsOnLoad(StandIn.ConfigPath, "P0001", ref LdsBrowse, ref LsCatch));
            });
            Assert.Equal("LIFE", LdsBrowse.Tables["Membershiptype"].Rows[0]["membership_type"]);

            LobjMuc.MUC_AMOUNT = "1750.50";
            LobjMuc.EFFECTIVE_DATE = new DateTime(2026, 4, 1);
            // The date and membership type passed here are the old key, sent as
            // @effective_date_old and @membership_type_old. EFFECTIVE_DATE and MUC_AMOUNT on the
            // object are sent as the new values.
            Assert.True(LobjMuc.SaveRecord(StandIn.ConfigPath, "P0001", "MUC", "M", "LIFE", new DateTime(2025, 4, 1), ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_save_MUC");
            // The amount goes out as a number, so trailing zeros are trimmed before comparing:
            // 1750.50 or 1750.5000 both become 1750.5.
            Assert.Equal("1750.5", LobjCall["@muc_amount"].TrimEnd('0'));
            Assert.StartsWith("2026-04-01", LobjCall["@effective_date"]);
            Assert.StartsWith("2025-04-01", LobjCall["@effective_date_old"]);
            Assert.Equal("LIFE", LobjCall["@membership_type_old"]);
        }
    }
}
