/*
 * Checks ImporHSNCode, which loads and saves the GST master data — HSN codes, state GST and GST
 * types — as XML held in its properties. It then covers fetching data for the GST portal and
 * saving the resulting transaction. Every save reads its XML from a property set beforehand, not
 * from an argument, and each test compares the named result tables and the parameters
 * StandIn.LastCall reports.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Others;
using Xunit;

namespace WebClub.CORE.Tests.Accounting
{
    public class ImporHSNCodeTests
    {
        [Fact]
        public void HSNCodesAreLoadedAndSavedFromTheirXml()
        {
            ImporHSNCode LobjHSN = new ImporHSNCode();
            LobjHSN.XML_STR = "<main><row><hsn_code>999652</hsn_code></row></main>";
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "";

            // Loaded HSN codes come back in a table named HSNCode.
            Assert.True(LobjHSN.LoadHSNCode(StandIn.ConfigPath, "P0001", "U01", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("999652", Lds.Tables["HSNCode"].Rows[0]["hsn_code"]);
            // SaveRecord takes no XML argument; it sends XML_STR unchanged as @xml_HSN.
            Assert.True(LobjHSN.SaveRecord(StandIn.ConfigPath, "P0001", "U01", ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("HSN codes saved", LsReturn);
            Assert.Equal("<main><row><hsn_code>999652</hsn_code></row></main>", StandIn.LastCall("clb_others_saveHSNcode")["@xml_HSN"]);
        }

        [Fact]
        public void StateGSTIsLoadedAndSavedFromItsXml()
        {
            ImporHSNCode LobjHSN = new ImporHSNCode();
            LobjHSN.XML_SGST = "<main><row><state_code>27</state_code></row></main>";
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjHSN.LoadStateGST(StandIn.ConfigPath, "P0001", "U01", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("Maharashtra", Lds.Tables["StateGST"].Rows[0]["state_name"]);
            // The state GST save likewise sends the XML_SGST property unchanged, as @xml_SGST.
            Assert.True(LobjHSN.StateGSTSaveRecord(StandIn.ConfigPath, "P0001", "U01", ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("State GST saved", LsReturn);
            Assert.Equal("<main><row><state_code>27</state_code></row></main>", StandIn.LastCall("clb_others_saveStateGST")["@xml_SGST"]);
        }

        [Fact]
        public void GSTTypesAreLoadedAndSavedFromTheirXml()
        {
            ImporHSNCode LobjHSN = new ImporHSNCode();
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjHSN.LoadGSTType(StandIn.ConfigPath, "P0001", "U01", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("B2B", Lds.Tables["GSTtype"].Rows[0]["gst_type"]);
            Assert.True(LobjHSN.StateGSTtypeSave(StandIn.ConfigPath, "P0001", "U01", ref LsReturn, ref LsCatch), LsCatch);
            // XML_GST_TYPE was never set, so the save sends the word NULL instead of an XML text.
            Assert.Equal("NULL", StandIn.LastCall("clb_others_saveGSTtype")["@xml_GSTtype"]);

            LobjHSN.XML_GST_TYPE = "<main><row><gst_type>B2C</gst_type></row></main>";
            // A reply with return_status 1 makes the save return false; its error_code text lands
            // in LsReturn, not in LsCatch.
            Assert.False(StandIn.WithAnswer("clb_others_saveGSTtype", "<NewDataSet><Output><error_code>GST type in use</error_code><return_status>1</return_status></Output></NewDataSet>",
                () => LobjHSN.StateGSTtypeSave(StandIn.ConfigPath, "P0001", "U01", ref LsReturn, ref LsCatch)));
            Assert.Equal("GST type in use", LsReturn);
            Assert.Equal("<main><row><gst_type>B2C</gst_type></row></main>", StandIn.LastCall("clb_others_saveGSTtype")["@xml_GSTtype"]);
        }

        [Fact]
        public void GSTPortalDataIsFetchedAndItsTransactionSaved()
        {
            ImporHSNCode LobjHSN = new ImporHSNCode();
            LobjHSN.GST_POSTING_XML = "<gstr1><inv>GST/24/1201</inv></gstr1>";
            LobjHSN.POSTING_STATUS = "S";
            LobjHSN.GST_RESP_XML = "<resp>ok</resp>";
            DataSet Lds = new DataSet();
            string LsReturn = "", LsCatch = "";

            // The last two arguments select the data to fetch. Detail rows and uninvoiced members
            // come back as separate tables, details and uninvoiced_header, and the to date is sent
            // in yyyy-MM-dd HH:mm:ss form.
            Assert.True(LobjHSN.LoadDataForGSP(StandIn.ConfigPath, "P0001", "U01", new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "G", "B2", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("999652", Lds.Tables["details"].Rows[0]["hsn_code"]);
            Assert.Equal("M0102", Lds.Tables["uninvoiced_header"].Rows[0]["member_id"]);
            Assert.Equal("2024-03-31 00:00:00", StandIn.LastCall("clb_fetch_central_gst_data")["@to_date"]);

            // The invoice XML comes in as an argument, while the posting XML, posting status and
            // response XML are read from the properties set at the start of the test.
            Assert.True(LobjHSN.SaveTransactionData(StandIn.ConfigPath, "P0001", "U01", new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "<invoices />", ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("GST transactions saved", LsReturn);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_save_gsptransaction_data");
            Assert.Equal("<invoices />", LobjSent["@invoice_data"]);
            Assert.Equal("<gstr1><inv>GST/24/1201</inv></gstr1>", LobjSent["@gst_posting_xml"]);
            Assert.Equal("S", LobjSent["@posting_status"]);
            Assert.Equal("<resp>ok</resp>", LobjSent["@gst_resp_xml"]);

            // The saved posting status is read back in a table named gst_transaction.
            Assert.True(LobjHSN.FetchRecordsFromlastTransaction(StandIn.ConfigPath, "P0001", "U01", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("S", Lds.Tables["gst_transaction"].Rows[0]["posting_status"]);
        }
    }
}
