/*
 * Checks the two GL import classes end to end. Each one loads its lookup tables into a DataSet
 * under fixed table names, then saves a DataTable of imported rows. SaveRecord turns every row
 * into a <row> element inside <main><gl>, keeps the column order, adds a row_id, escapes XML
 * characters and sends the result as @xml_GL to the save procedure. The outcome message comes back
 * in the ref return string, and caught errors come back in the catch string.
 */
using System.Data;
using WebClub.CORE.Others;
using Xunit;

namespace WebClub.CORE.Tests.Accounting
{
    public class ImportGLTests
    {
        [Fact]
        public void GLMasterIsLoadedAndImportedFromADataTable()
        {
            DataTable LdtRows = new DataTable();
            // The column names become the XML element names, so both the names and their order
            // must match the expected string below.
            foreach (string LsColumn in new[] { "gl_account_no", "gl_account_name", "property_id" }) { LdtRows.Columns.Add(LsColumn); }
            LdtRows.Rows.Add("4100", "Subscription income", "P0001");
            // The ampersand and angle brackets in this name check that text is escaped as &amp;,
            // &lt; and &gt; and does not break the XML.
            LdtRows.Rows.Add("4200", "Food & beverage <bar>", "P0001");
            ImportGLMaster LobjGL = new ImportGLMaster();
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "";

            // LsCatch is the assert message, so a failing load shows the caught error text.
            Assert.True(LobjGL.LoadGLMaster(StandIn.ConfigPath, "P0001", "U01", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("4100", Lds.Tables["GLMaster"].Rows[0]["gl_account_no"]);
            Assert.True(LobjGL.SaveRecord(StandIn.ConfigPath, LdtRows, "P0001", "U01", ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("GL master imported", LsReturn);
            // row_id is appended after the data columns and numbers the rows 1 and 2 in DataTable
            // order.
            Assert.Equal("<main><gl><row><gl_account_no>4100</gl_account_no><gl_account_name>Subscription income</gl_account_name><property_id>P0001</property_id><row_id>1</row_id></row>"
                + "<row><gl_account_no>4200</gl_account_no><gl_account_name>Food &amp; beverage &lt;bar&gt;</gl_account_name><property_id>P0001</property_id><row_id>2</row_id></row></gl></main>",
                StandIn.LastCall("clb_saveGLMaster")["@xml_GL"]);
        }

        [Fact]
        public void GLPeriodsAreLoadedWithTheBusinessDateAndImportedFromADataTable()
        {
            DataTable LdtRows = new DataTable();
            foreach (string LsColumn in new[] { "period_start_year", "period_end_year", "year_no", "period_start_date", "period_end_date", "period_no", "period_closed", "ar_period_closed", "ap_period_closed", "inv_period_closed", "property_id" })
            {
                LdtRows.Columns.Add(LsColumn);
            }
            // Date columns stay as the text given in the table, such as 1Mar2024, and are not
            // reformatted, as the expected XML shows.
            LdtRows.Rows.Add("2024", "2025", "2024", "1Mar2024", "31Mar2024", "3", "N", "N", "N", "N", "P0001");
            ImportGLPeriod LobjGL = new ImportGLPeriod();
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjGL.LoadGLPeriod(StandIn.ConfigPath, "P0001", "U01", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("3", Lds.Tables["GLPeriod"].Rows[0]["period_no"]);
            // The period load also returns a BusinessDate table, whose date is read back as a
            // yyyy-MM-dd string.
            Assert.Equal("2024-03-05", Lds.Tables["BusinessDate"].Rows[0]["business_date"]);
            Assert.True(LobjGL.SaveRecord(StandIn.ConfigPath, LdtRows, "P0001", "U01", ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("GL periods imported", LsReturn);
            Assert.Equal("<main><gl><row><period_start_year>2024</period_start_year><period_end_year>2025</period_end_year><year_no>2024</year_no>"
                + "<period_start_date>1Mar2024</period_start_date><period_end_date>31Mar2024</period_end_date><period_no>3</period_no><period_closed>N</period_closed>"
                + "<ar_period_closed>N</ar_period_closed><ap_period_closed>N</ap_period_closed><inv_period_closed>N</inv_period_closed><property_id>P0001</property_id><row_id>1</row_id></row></gl></main>",
                StandIn.LastCall("clb_saveGLPeriod")["@xml_GL"]);
        }
    }
}
