/*
 * Tests the MapInterface calls for GL code mapping, bulk save, export templates, export runs and
 * the export log. The fetch calls return their rows in the first table of the DataSet and pass
 * their arguments to named procedures. The export run calls whichever procedure name a template
 * supplies and sends its date text as date-time parameters. The bulk save checks the licence first
 * and, when the licence is refused, stops before calling its save procedure.
 */
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace WebClub.CORE.Tests.Accounting
{
    public class MapInterfaceTests
    {
        [Fact]
        public void MappingOfGLCodesIsFetchedByFlagAndAccount()
        {
            DataSet Lds = new DataSet();
            string LsCatch = "";

            Assert.True(new MapInterface().FetchInterfaceRecords(StandIn.ConfigPath, "P0001", "M", "4100", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("01.4100.000", Lds.Tables[0].Rows[0]["fusion_code"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_gl_if_fusion_load");
            Assert.Equal("M", LobjSent["@search_map_flag"]);
            Assert.Equal("4100", LobjSent["@gl_account_id"]);
        }

        [Fact]
        public void BulkSaveOfMappedCodesStopsAtTheLicenceRefusal()
        {
            int LiCalls = StandIn.Calls("clb_gl_if_fusion_save");

            // The bulk save runs inside WebHost.Run. Its outcome is packed into one
            // saved|errorCount|message string so the test can check it outside.
            string LsResult = WebHost.Run(() =>
            {
                string LsReturn = "", LsCatch = "";
                List<dynamic> LobjErrors = new List<dynamic>();
                bool LbSaved = new MapInterface().SaveBulkMappedCode(StandIn.ConfigPath, "P0001", "U01", "<main><row><gl_account_id>4100</gl_account_id></row></main>", "N", ref LsReturn, ref LsCatch, ref LobjErrors);
                return LbSaved + "|" + LobjErrors.Count + "|" + LsReturn;
            });

            // A licence refusal means a false result, no per-row errors and a message that
            // contains LICENSE.
            Assert.StartsWith("False|0|", LsResult);
            Assert.Contains("LICENSE", LsResult);
            Assert.Equal("P0001", StandIn.LastCall("clb_login_fetchlicenseinfo")["@property_id"]);
            // The equal call counts prove the save procedure was never reached once the licence
            // check failed.
            Assert.Equal(LiCalls, StandIn.Calls("clb_gl_if_fusion_save"));
        }

        [Fact]
        public void ExportTemplatesAreFetched()
        {
            DataSet Lds = new DataSet();
            string LsCatch = "";

            Assert.True(new MapInterface().FetchTemplateRecords(StandIn.ConfigPath, "P0001", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("clb_export_gl_fusion", Lds.Tables[0].Rows[0]["ref_obj_name"]);
            Assert.Equal("P0001", StandIn.LastCall("clb_export_data_template_load")["@property_id"]);
        }

        [Fact]
        public void ExportRunsTheTemplatesProcedureForTheDates()
        {
            DataSet Lds = new DataSet();
            string LsCatch = "";

            // The procedure name argument is the ref_obj_name that a template returns. The date
            // text in the 1Mar2024 form is sent as full date-time values, and the last argument
            // becomes @is_write_log.
            Assert.True(new MapInterface().FetchExportDataRecords(StandIn.ConfigPath, "P0001", "U01", "clb_export_gl_fusion", "GLF", "1Mar2024", "5Mar2024", ref Lds, ref LsCatch, "Y"), LsCatch);
            Assert.Equal("01.4100.000", Lds.Tables[0].Rows[0]["fusion_code"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_export_gl_fusion");
            Assert.Equal("2024-03-01 00:00:00", LobjSent["@start_date"]);
            Assert.Equal("2024-03-05 00:00:00", LobjSent["@end_date"]);
            Assert.Equal("GLF", LobjSent["@export_flag"]);
            Assert.Equal("Y", LobjSent["@is_write_log"]);
        }

        [Fact]
        public void ExportLogListsTheExportActivities()
        {
            DataSet Lds = new DataSet();
            string LsCatch = "";

            Assert.True(new MapInterface().FetchLogActivitiesRecords(StandIn.ConfigPath, "P0001", "U01", ref Lds, ref LsCatch), LsCatch);
            Assert.True(Lds.Tables[0].Rows.Count > 0);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_get_user_activity_logs");
            // The log fetch supplies the form id and the action text itself, and only the user
            // comes from the caller.
            Assert.Equal("INTF01", LobjSent["@form_id"]);
            Assert.Equal("Exported Data", LobjSent["@action_taken"]);
            Assert.Equal("U01", LobjSent["@user_id_s"]);
        }
    }
}
