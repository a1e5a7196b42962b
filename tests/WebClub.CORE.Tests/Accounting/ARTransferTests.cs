/*
 * Checks ARTransfer against the procedures it calls. Each test sets a few properties and runs one
 * method against StandIn.ConfigPath. It then checks the returned data and the parameters that
 * StandIn.LastCall reports for the named procedure. One test covers the browser list with most
 * filters left unset; the other covers saving a table of transfer rows as one XML text.
 */
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Accounting;
using Xunit;

namespace WebClub.CORE.Tests.Accounting
{
    public class ARTransferTests
    {
        [Fact]
        public void TransferListWithBlankFiltersRunsAndSendsThemAsText()
        {
            ARTransfer LobjTransfer = new ARTransfer();
            LobjTransfer.CHARGE = "SUB";
            LobjTransfer.INVOICENO = 1234567;
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "";

            // LsCatch doubles as the failure message, so an error caught inside the method appears
            // in the test output.
            Assert.True(LobjTransfer.FetchBrowserList(StandIn.ConfigPath, "P0001", ref Lds, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("AR77", Lds.Tables["BrowserList"].Rows[0]["ar_id"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_accounting_fetchARTransfer");
            // Filters that were never set go out as empty text, while the unset transfer date goes
            // out as the word NULL.
            Assert.Equal("", LobjSent["@mem_id"]);
            Assert.Equal("", LobjSent["@ar_id"]);
            Assert.Equal("SUB", LobjSent["@charge_code"]);
            Assert.Equal("NULL", LobjSent["@tranfrmdt"]);
            Assert.Equal("P0001", LobjSent["@property_id"]);
            // The integer INVOICENO arrives at the procedure as its decimal text.
            Assert.Equal("1234567", LobjSent["@invoice_no"]);
        }

        [Fact]
        public void SaveSendsTheTransferRowsAsXml()
        {
            DataTable LdtRows = new DataTable();
            // Only these four columns are supplied; the expected XML below shows mem_id renamed to
            // member_id and a row_id added.
            foreach (string LsColumn in new[] { "invoice_no", "mem_id", "ar_id", "property_id" }) { LdtRows.Columns.Add(LsColumn); }
            LdtRows.Rows.Add("1201", "M0101", "AR77", "P0001");
            LdtRows.Rows.Add("1202", "M0102", "AR78", "P0001");
            ARTransfer LobjTransfer = new ARTransfer();
            LobjTransfer.PROPERTY_ID = "P0001";
            LobjTransfer.USER_CODE = "U01";
            LobjTransfer.MENU_ID = "ACC07";
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjTransfer.SaveARTransfer(StandIn.ConfigPath, LdtRows, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("AR transfer saved", LsReturn);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_accounting_saveARTransfer");
            Assert.Equal("P0001", LobjSent["@prperty_id"]);
            Assert.Equal("ACC07", LobjSent["@menu_id"]);
            // row_id counts rows from 1 in table order, and both rows sit in one Tran element
            // inside main.
            Assert.Equal("<main><Tran><row><invoice_no>1201</invoice_no><member_id>M0101</member_id><ar_id>AR77</ar_id><property_id>P0001</property_id><row_id>1</row_id></row>"
                + "<row><invoice_no>1202</invoice_no><member_id>M0102</member_id><ar_id>AR78</ar_id><property_id>P0001</property_id><row_id>2</row_id></row></Tran></main>", LobjSent["@xml_Trandata"]);
        }
    }
}
