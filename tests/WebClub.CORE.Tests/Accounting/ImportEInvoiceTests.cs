/*
 * Checks ImportEInvoice. Imported e-invoice rows must be sent as one XML text built from a
 * DataTable. The search must send its ranges marked as a non-report search. Cancelling must report
 * success only when the procedure's return status is zero.
 */
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Others;
using Xunit;

namespace WebClub.CORE.Tests.Accounting
{
    public class ImportEInvoiceTests
    {
        [Fact]
        public void ImportedEInvoiceRowsAreSentAsXml()
        {
            DataTable LdtRows = new DataTable();
            // The table uses irn_ack_no, which the XML below renames to ack_no.
            foreach (string LsColumn in new[] { "property_id", "irn_ack_no", "irn_no", "irn_date", "signed_irn_no", "qr_code", "qr_image", "gst_invoice_no", "gst_invoice_date", "einvoice_data_cleartax" })
            {
                LdtRows.Columns.Add(LsColumn);
            }
            // The last column holds JSON with quotes and an ampersand, which must reach the
            // procedure unescaped inside CDATA.
            LdtRows.Rows.Add("P0001", "ACK9", "IRN1201", "2024-03-05", "SIG", "QR", "", "GST/24/1201", "2024-03-05", "{\"BuyerDtls\":{\"LglNm\":\"Nair & Co\"}}");
            string LsReturn = "", LsCatch = "";

            // The property and user arguments follow the table; the user goes out as @user_code.
            Assert.True(new ImportEInvoice().SaveRecord(StandIn.ConfigPath, LdtRows, "P0001", "U01", ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("E-invoice data imported", LsReturn);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_update_einvoice");
            Assert.Equal("U01", LobjSent["@user_code"]);
            // Elements with no matching column, such as trans_seq_no, success_flag and the status
            // error fields, are still written as empty elements. Only signed_irn_no, qr_code and
            // the last column are wrapped in CDATA; the empty qr_image is not. row_id counts from
            // 1.
            Assert.Equal("<Table><Row><property_id>P0001</property_id><trans_seq_no></trans_seq_no><success_flag></success_flag><ack_no>ACK9</ack_no><irn_no>IRN1201</irn_no>"
                + "<irn_date>2024-03-05</irn_date><signed_irn_no><![CDATA[SIG]]></signed_irn_no><qr_code><![CDATA[QR]]></qr_code><qr_image></qr_image><status_flag></status_flag>"
                + "<gst_invoice_no>GST/24/1201</gst_invoice_no><gst_invoice_date>2024-03-05</gst_invoice_date><status_error_code></status_error_code>"
                + "<status_error_message></status_error_message><status_error_source></status_error_source><einvoice_data_cleartax><![CDATA[{\"BuyerDtls\":{\"LglNm\":\"Nair & Co\"}}]]></einvoice_data_cleartax><row_id>1</row_id></Row></Table>", LobjSent["@xml_Data"]);
        }

        [Fact]
        public void SearchSendsTheRangesAsANonReportSearch()
        {
            DataSet Lds = new DataSet();
            string LsCatch = "";

            // The member, invoice and date ranges are passed as text pairs, with the membership
            // types last. The method always sends @is_report as N.
            Assert.True(new ImportEInvoice().SerchRecord(StandIn.ConfigPath, "P0001", "U01", "M0101", "M0199", "1Mar2024", "5Mar2024", "5Mar2024", "Y", "1201", "1299", "LIFE", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("IRN1201", Lds.Tables[0].Rows[0]["irn_no"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_search_einvoice");
            Assert.Equal("M0101", LobjSent["@member_id_from"]);
            // Date text given as day-month-year arrives converted to yyyy-MM-dd HH:mm:ss form.
            Assert.Equal("2024-03-05 00:00:00", LobjSent["@date_to"]);
            Assert.Equal("LIFE", LobjSent["@membership_types"]);
            Assert.Equal("N", LobjSent["@is_report"]);
        }

        [Fact]
        public void CancellationSucceedsOnReturnStatusZeroAndNotOtherwise()
        {
            DataSet Lds = new DataSet();
            string LsCatch = "", LsIrn = "9f3c1e2d4b5a69788796a5b4c3d2e1f00f1e2d3c4b5a69788796a5b4c3d2e1f0";

            // The default reply yields success, and both the IRN and the GST invoice number must
            // reach the procedure unchanged.
            Assert.True(new ImportEInvoice().UpdateCancelInfo(StandIn.ConfigPath, "P0001", LsIrn, "GST/24/1201", ref Lds, ref LsCatch), LsCatch);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_update_cancelled_einvoice_info");
            Assert.Equal(LsIrn, LobjSent["@cancelled_invoice_irn"]);
            Assert.Equal("GST/24/1201", LobjSent["@gstinvoice_no"]);

            // A reply with return_status 1 makes the method return false.
            Assert.False(StandIn.WithAnswer("clb_update_cancelled_einvoice_info", "<NewDataSet><Output><error_code>Invoice already cancelled</error_code><return_status>1</return_status></Output></NewDataSet>",
                () => new ImportEInvoice().UpdateCancelInfo(StandIn.ConfigPath, "P0001", "IRN1201", "GST/24/1201", ref Lds, ref LsCatch)));
        }
    }
}
