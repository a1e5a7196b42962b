/*
 * Checks each kind of code in ChargeCodes. Tax, revenue and settlement codes each load into a
 * named table and save an edited list as XML, and tax and SEZ links load and save for one charge
 * code. The expected strings pin down each XML format: which fields sit in CDATA, the element
 * order, and where row_id falls. FOINSTALL, whether set by FetchRecordsOnLoad or by hand, goes out
 * as @fomode on the revenue and tax-link saves. The import test sends two DataSet tables as two
 * XML parameters of one call.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class ChargeCodesTests
    {
        [Fact]
        public void TaxCodesLoadWithTheInstallFlagsAndSaveTheirListAsXml()
        {
            ChargeCodes LobjCodes = new ChargeCodes { USER_CODE = "U01", MENU_ID = "M0403", TERM_ID = "T01" };
            DataSet LdsOnLoad = null, LdsTax = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjCodes.FetchRecordsOnLoad(StandIn.ConfigPath, "P0001", ref LdsOnLoad, ref LsCatch));
            // FetchRecordsOnLoad sets FOINSTALL and GST_INSTALLED on the object itself as well as
            // filling the DataSet.
            Assert.Equal("Y", LobjCodes.FOINSTALL);
            Assert.Equal("Y", LobjCodes.GST_INSTALLED);
            Assert.True(LobjCodes.LoadTaxChargeCodes(StandIn.ConfigPath, "P0001", "U01", ref LdsTax, ref LsCatch));
            Assert.Equal("GST 18%", LdsTax.Tables["TaxChargeCodes"].Rows[0]["description"]);

            // Tax XML puts only the description in CDATA, which is why '<1%>' can stay unescaped
            // there. AMOUNT 0 and PERCENTAGE 1.5 are written as plain numbers, and hsn_code and
            // gst_type come after row_id.
            ChargeCodeList[] LarrList = { new ChargeCodeList { CHARGECODE = "T02", DESC = "Cess <1%>", REVTYPE = "T", GLCODE = "GL9", AMOUNT = 0, PERCENTAGE = 1.5, MODE = "I", FREEZE = "N", TAX_SRV_FLG = "T", HSNCODE = "9963", GSTTYPE = "C" } };
            Assert.True(LobjCodes.SaveRecord(StandIn.ConfigPath, "P0001", LarrList, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            Assert.Equal("<main><Tax><row><charge_code>T02</charge_code><description><![CDATA[Cess <1%>]]></description><revenue_type>T</revenue_type><gl_acct_code>GL9</gl_acct_code>"
                + "<amount>0</amount><percentage>1.5</percentage><mode>I</mode><del_flag>N</del_flag><tax_srv_flg>T</tax_srv_flg><row_id>1</row_id><hsn_code>9963</hsn_code><gst_type>C</gst_type></row></Tax></main>",
                StandIn.LastCall("clb_settings_saveTaxChargeCodes")["@xml_Tax"]);
        }

        [Fact]
        public void RevenueCodesLoadAndSaveTheirListWithTheFrontOfficeMode()
        {
            // FOINSTALL is set by hand here and reaches the revenue save as @fomode Y.
            ChargeCodes LobjCodes = new ChargeCodes { USER_CODE = "U01", MENU_ID = "M0403", FOINSTALL = "Y" };
            DataSet LdsTypes = null, LdsRevenue = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjCodes.LoadRevenueType(StandIn.ConfigPath, "P0001", ref LdsTypes, ref LsCatch));
            Assert.Equal("Food", LdsTypes.Tables["RevenueType"].Rows[0]["description"]);
            Assert.True(LobjCodes.LoadRevenue(StandIn.ConfigPath, "P0001", "U01", ref LdsRevenue, ref LsCatch));
            Assert.Equal("Restaurant", LdsRevenue.Tables["RevenueCodes"].Rows[0]["description"]);

            // Revenue XML wraps every field after charge_code in CDATA except hsn_code, which is
            // written plainly just before row_id. The empty TAX2, TAX3 and SERVICECHRG give empty
            // CDATA blocks.
            ChargeCodeList[] LarrList = { new ChargeCodeList { CHARGECODE = "R02", DESC = "Bar", REVTYPE = "F", DRCR = "D", GLCODE = "GL2", REVERSCHARGE = "N", MODE = "I", FREEZE = "N",
                TAX1 = "T01", TAX2 = "", TAXCUMU2 = "N", TAX3 = "", TAXCUMU3 = "N", SERVICECHRG = "", SERVICECHRGCUMU = "N", FORCLUB = "Y", Rev_Type_code = "BAR", Adjustment = "N", HSNCODE = "9963" } };
            Assert.True(LobjCodes.SaveRecordRevenue(StandIn.ConfigPath, "P0001", LarrList, ref LsReturn, ref LsCatch));
            var LobjCall = StandIn.LastCall("clb_settings_saveRevenueChargeCodes");
            Assert.Equal("Y", LobjCall["@fomode"]);
            Assert.Equal("<main><Revenue><row><charge_code>R02</charge_code><description><![CDATA[Bar]]></description><revenue_type><![CDATA[F]]></revenue_type><dr_cr><![CDATA[D]]></dr_cr>"
                + "<gl_acct_code><![CDATA[GL2]]></gl_acct_code><Reverse_charge><![CDATA[N]]></Reverse_charge><mode><![CDATA[I]]></mode><del_flag><![CDATA[N]]></del_flag><tax1><![CDATA[T01]]></tax1>"
                + "<tax2><![CDATA[]]></tax2><tax2_CUMU><![CDATA[N]]></tax2_CUMU><tax3><![CDATA[]]></tax3><tax3_Cumu><![CDATA[N]]></tax3_Cumu><ServiceChrg><![CDATA[]]></ServiceChrg>"
                + "<Service_Cumu><![CDATA[N]]></Service_Cumu><for_club><![CDATA[Y]]></for_club><Rev_Type_code><![CDATA[BAR]]></Rev_Type_code><Adjustment><![CDATA[N]]></Adjustment>"
                + "<hsn_code>9963</hsn_code><row_id>1</row_id></row></Revenue></main>", LobjCall["@xml_Rev"]);
        }

        [Fact]
        public void SettlementCodesLoadAndSaveTheirListAsXml()
        {
            ChargeCodes LobjCodes = new ChargeCodes { USER_CODE = "U01", MENU_ID = "M0403" };
            DataSet LdsSettle = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjCodes.LoadSettl(StandIn.ConfigPath, "P0001", "U01", ref LdsSettle, ref LsCatch));
            Assert.Equal("Cash", LdsSettle.Tables["SettleCodes"].Rows[0]["description"]);

            // Settlement XML wraps only the description in CDATA, and an empty HSNCODE still gives
            // an empty hsn_code element.
            ChargeCodeList[] LarrList = { new ChargeCodeList { CHARGECODE = "S02", DESC = "Card", DRCR = "C", GLCODE = "GL5", REVERSCHARGE = "N", FREEZE = "N", MODE = "I", REVTYPE = "S", HSNCODE = "" } };
            Assert.True(LobjCodes.SaveRecordSettle(StandIn.ConfigPath, "P0001", LarrList, ref LsReturn, ref LsCatch));
            Assert.Equal("<main><Settle><row><charge_code>S02</charge_code><description><![CDATA[Card]]></description><dr_cr>C</dr_cr><gl_acct_code>GL5</gl_acct_code><Reverse_charge>N</Reverse_charge>"
                + "<del_flag>N</del_flag><mode>I</mode><revenue_type>S</revenue_type><hsn_code></hsn_code><row_id>1</row_id></row></Settle></main>",
                StandIn.LastCall("clb_settings_saveSettlementChargeCodes")["@xml_Sett"]);
        }

        [Fact]
        public void TaxAndSezLinksOfAChargeCodeLoadAndSave()
        {
            ChargeCodes LobjCodes = new ChargeCodes { USER_CODE = "U01", MENU_ID = "M0403", FOINSTALL = "N" };
            DataSet LdsLinks = null, LdsSez = null;
            string LsReturn = "", LsCatch = "";
            // The link XML is passed through unchanged: the save must send exactly this string.
            const string LsLinks = "<main><taxlink><row><tax_code>T01</tax_code><on_charge>R01</on_charge></row></taxlink></main>";

            Assert.True(LobjCodes.FetchTaxLinkRecordsOnLoad(StandIn.ConfigPath, "P0001", "R01", ref LdsLinks, ref LsCatch));
            Assert.Equal("T01", LdsLinks.Tables["TaxLink"].Rows[0]["tax_code"]);
            // The charge code R01 is passed as its own argument and sent as @charge_code, and
            // FOINSTALL N becomes @fomode N.
            Assert.True(LobjCodes.SaveRecordRevenueTaxLink(StandIn.ConfigPath, "P0001", LsLinks, "R01", ref LsReturn, ref LsCatch));
            var LobjCall = StandIn.LastCall("clb_settings_saveTaxLinkChargeCodes");
            Assert.Equal(LsLinks, LobjCall["@xml_tax_link"]);
            Assert.Equal("R01", LobjCall["@charge_code"]);
            Assert.Equal("N", LobjCall["@fomode"]);

            Assert.True(LobjCodes.FetchSEZLinkRecordsOnLoad(StandIn.ConfigPath, "P0001", "T01", ref LdsSez, ref LsCatch));
            Assert.Equal("T09", LdsSez.Tables["SEZLink"].Rows[0]["sez_charge_code"]);
            Assert.Equal("T01", StandIn.LastCall("clb_settings_fetchSEZLinkOnLoad")["@tax_code"]);
            // The last argument Y is sent as @delete_rec.
            Assert.True(LobjCodes.SaveRecordSEZTaxLink(StandIn.ConfigPath, "P0001", "<main><sez/></main>", "T01", "Y", ref LsReturn, ref LsCatch));
            Assert.Equal("Y", StandIn.LastCall("clb_settings_saveSEZTaxLinkCodes")["@delete_rec"]);
        }

        [Fact]
        public void ImportSendsFrontOfficeChargeCodesAndTheirTaxLinks()
        {
            DataTable LdtCodes = new DataTable("ToucheDepartment");
            foreach (string LsColumn in new[] { "charge_code", "description", "gl_acct_code", "tax_srv_flg", "hsn_code", "gst_type" })
                LdtCodes.Columns.Add(LsColumn);
            // The trailing spaces in 'Spa ' here and in 'R07 ' of the link table are trimmed in
            // the XML, and unlike the AccountHead import no space precedes the CDATA.
            LdtCodes.Rows.Add("R07", "Spa ", "GL7", "N", "9997", "S");
            DataTable LdtLinks = new DataTable("TaxLink");
            foreach (string LsColumn in new[] { "seq_no", "charge_code", "tax_code", "on_charge", "property_id" })
                LdtLinks.Columns.Add(LsColumn);
            LdtLinks.Rows.Add("1", "R07 ", "T01", "R07", "P0001");
            DataSet LdsImport = new DataSet();
            LdsImport.Tables.Add(LdtCodes);
            LdsImport.Tables.Add(LdtLinks);
            string LsReturn = "", LsCatch = "";

            Assert.True(new ChargeCodes { USER_CODE = "U01", MENU_ID = "M0403" }.ImportData(StandIn.ConfigPath, LdsImport, "P0001", "U01", ref LsReturn, ref LsCatch));

            Assert.Equal("2 rows imported", LsReturn);
            var LobjCall = StandIn.LastCall("clb_settings_importchrgcode");
            // The table has no dr_cr_flg or in_use_by_scheduler column, so the import fills them
            // in as D and N. Only the start, one middle piece and the end of the charge XML are
            // pinned.
            Assert.StartsWith("<main><charge><row><charge_code><![CDATA[R07]]></charge_code><description><![CDATA[Spa]]></description><dr_cr_flg><![CDATA[D]]></dr_cr_flg>", LobjCall["@xml_charg"]);
            Assert.Contains("<property_id><![CDATA[P0001]]></property_id><in_use_by_scheduler><![CDATA[N]]></in_use_by_scheduler>", LobjCall["@xml_charg"]);
            Assert.EndsWith("<hsn_code><![CDATA[9997]]></hsn_code><gst_type><![CDATA[S]]></gst_type><row_id>1</row_id></row></charge></main>", LobjCall["@xml_charg"]);
            // Every taxlink value, seq_no included, is wrapped in CDATA.
            Assert.Equal("<main><taxlink><row><seq_no><![CDATA[1]]></seq_no><charge_code><![CDATA[R07]]></charge_code><tax_code><![CDATA[T01]]></tax_code><on_charge><![CDATA[R07]]></on_charge>"
                + "<property_id><![CDATA[P0001]]></property_id><row_id>1</row_id></row></taxlink></main>", LobjCall["@xml_taxlink"]);
        }
    }
}
