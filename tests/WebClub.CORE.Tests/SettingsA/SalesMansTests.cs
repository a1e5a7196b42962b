/*
 * Tests SalesMans loading its list, saving a list as XML, and two failure paths: a procedure that
 * refuses the save and one that cannot be found. In each case the boolean result, LsReturn and
 * LsCatch together tell which path was taken.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class SalesMansTests
    {
        [Fact]
        public void LoadSalesManFetchesTheDataSetWithItsTableRenamed()
        {
            SalesMans LobjSalesMans = new SalesMans { TERM_ID = "T01" };
            DataSet LdsSalesMen = null;
            string LsCatch = "";

            Assert.True(LobjSalesMans.LoadSalesMan(StandIn.ConfigPath, "P0001", ref LdsSalesMen, ref LsCatch));

            Assert.Equal("", LsCatch);
            // The first table of the result is renamed SalesMan, and TERM_ID set on the object is
            // sent as @term_id.
            Assert.Equal("SalesMan", LdsSalesMen.Tables[0].TableName);
            Assert.Equal(2, LdsSalesMen.Tables["SalesMan"].Rows.Count);
            Assert.Equal("Mina Das", LdsSalesMen.Tables["SalesMan"].Rows[1]["salesman_name"]);
            var LobjCall = StandIn.LastCall("clb_setting_fetchSalesMan");
            Assert.Equal("P0001", LobjCall["@property_id"]);
            Assert.Equal("T01", LobjCall["@term_id"]);
        }

        [Fact]
        public void SaveRecordSendsTheListAsXmlAndReadsTheOutputParameters()
        {
            SalesMans LobjSalesMans = new SalesMans { USER_CODE = "U01", MENU_ID = "M0410", TERM_ID = "T01" };
            // The middle item has an empty CODE and is left out of the XML. row_id still keeps
            // each item's 1-based array position, so the rows read 1 and 3.
            SalesMansList[] LarrList =
            {
                new SalesMansList { CODE = "S03", DESC = "Joe & Sons", EMAIL = "joe@club.test", PHONE = "98450", PROPERTY = "P0001", FREEZE = "N", MODE = "I" },
                new SalesMansList { CODE = "" },
                new SalesMansList { CODE = "S01", DESC = "Ravi Kumar", EMAIL = "ravi@club.test", PHONE = "98451", PROPERTY = "P0001", FREEZE = "Y", MODE = "U" }
            };
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjSalesMans.SaveRecord(StandIn.ConfigPath, "P0001", LarrList, ref LsReturn, ref LsCatch));

            Assert.Equal("105", LsReturn);
            Assert.Equal("", LsCatch);
            var LobjCall = StandIn.LastCall("clb_settings_saveSalesMan");
            // The ampersand is escaped as &amp; because these elements hold plain XML text, unlike
            // the CDATA elements of other saves.
            Assert.Equal("<main><SalesMan>"
                + "<row><salesman_id>S03</salesman_id><salesman_name>Joe &amp; Sons</salesman_name><salesman_email>joe@club.test</salesman_email><salesman_contact_no>98450</salesman_contact_no><default_property>P0001</default_property><del_flag>N</del_flag><mode>I</mode><row_id>1</row_id></row>"
                + "<row><salesman_id>S01</salesman_id><salesman_name>Ravi Kumar</salesman_name><salesman_email>ravi@club.test</salesman_email><salesman_contact_no>98451</salesman_contact_no><default_property>P0001</default_property><del_flag>Y</del_flag><mode>U</mode><row_id>3</row_id></row>"
                + "</SalesMan></main>", LobjCall["@xml_SalesMan"]);
            Assert.Equal("P0001", LobjCall["@property_id"]);
            Assert.Equal("U01", LobjCall["@user_code"]);
            Assert.Equal("M0410", LobjCall["@menu_id"]);
        }

        [Fact]
        public void SaveRefusedByTheProcedureReturnsFalseWithItsErrorCode()
        {
            string LsReturn = "", LsCatch = "";
            // Refusal("041") makes the procedure answer with code 041. SaveRecord then returns
            // false with 041 in LsReturn and an empty LsCatch, since no exception is involved.
            StandIn.WithAnswer("clb_settings_saveSalesMan", StandIn.Refusal("041"), () =>
            {
                Assert.False(new SalesMans().SaveRecord(StandIn.ConfigPath, "P0001", new[] { new SalesMansList { CODE = "S01", DESC = "Ravi Kumar", MODE = "I" } }, ref LsReturn, ref LsCatch));
            });

            Assert.Equal("041", LsReturn);
            Assert.Equal("", LsCatch);
        }

        [Fact]
        public void ProcedureWithNoAnswerGivesFalseWithSqlServersMessage()
        {
            DataSet LdsSalesMen = null;
            string LsCatch = "";
            // With a null answer the procedure is not found, so LoadSalesMan returns false and the
            // SQL Server error message lands in LsCatch.
            StandIn.WithAnswer("clb_setting_fetchSalesMan", null, () =>
            {
                Assert.False(new SalesMans().LoadSalesMan(StandIn.ConfigPath, "P0001", ref LdsSalesMen, ref LsCatch));
            });

            Assert.StartsWith("Could not find stored procedure 'clb_setting_fetchSalesMan'.", LsCatch);
        }
    }
}
