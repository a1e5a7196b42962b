/*
 * Covers three database writes. CoreInterfaceLog.SaveInterfaceLog sends the call details to its
 * procedure, and its large request SOAP body must also be written to a file under
 * ConfigPath/SOAPFiles. ExternalServicesLog.Save sends each request and response field as a
 * parameter. MemberBasicDetails.ImportData needs a file name, file format and profile type before
 * it calls its import procedure.
 */
using System;
using System.Data;
using System.IO;
using WebClub.CORE.Utility;
using Xunit;

namespace WebClub.CORE.Tests.MailUtils
{
    public class InterfaceLogsTests
    {
        [Fact]
        public void InterfaceCallIsLoggedAndItsLargeSoapMessageKeptInAFile()
        {
            // The SOAP folder sits under the shared config path, so the finally block removes it
            // only if the save created it.
            string LsSoapDir = StandIn.ConfigPath + "/SOAPFiles";
            CoreInterfaceLog LobjLog = new CoreInterfaceLog
            {
                log_date = new DateTime(2024, 3, 5, 10, 0, 0), property_id = "P0001", business_date = new DateTime(2024, 3, 5), interface_code = "GL",
                service_code = "POSTJOURNAL", request_callid = "CALL42", request_for = "Day end", process_id = "DE01", request_uri = "http://127.0.0.1/gl",
                start_at = new DateTime(2024, 3, 5, 10, 0, 0), end_at = new DateTime(2024, 3, 5, 10, 0, 5), status = "OK", callby_userid = "U01",
                request_soap = "<Envelope>" + new string('x', 43000) + "</Envelope>", response_soap = "<Envelope>ok</Envelope>"
            };
            try
            {
                Assert.True(LobjLog.SaveInterfaceLog(StandIn.ConfigPath));

                var LobjCall = StandIn.LastCall("SaveInterfaceLog");
                Assert.Equal("POSTJOURNAL", LobjCall["@service_code"]);
                Assert.Equal("CALL42", LobjCall["@request_callid"]);
                Assert.Equal("<Envelope>ok</Envelope>", LobjCall["@response_soap"]);
                // The large request is kept in a file named from the property, "L77" and "RQ". The
                // short response goes only into @response_soap, so no "RS" file may exist.
                Assert.StartsWith("<Envelope>" + new string('x', 43000), File.ReadAllText(Path.Combine(LsSoapDir, "P0001_L77_RQ.txt")));
                Assert.False(File.Exists(Path.Combine(LsSoapDir, "P0001_L77_RS.txt")));
            }
            finally
            {
                if (Directory.Exists(LsSoapDir))
                {
                    Directory.Delete(LsSoapDir, true);
                }
            }
        }

        [Fact]
        public void ExternalServiceCallIsLogged()
        {
            ExternalServicesLog LobjLog = new ExternalServicesLog
            {
                PropertyId = "P0001", ServiceType = "EINVOICE", SerivceUrl = "http://127.0.0.1/einvoice", MethodName = "Generate",
                RequestSend = "{\"invoice\":\"INV0042\"}", RequestSendDate = new DateTime(2024, 3, 5, 10, 0, 0),
                ResponseReceived = "{\"irn\":\"IRN1\"}", ResponseReceivedDate = new DateTime(2024, 3, 5, 10, 0, 2)
            };
            string LsError = "";

            Assert.True(LobjLog.Save(StandIn.ConfigPath, ref LsError), LsError);

            var LobjCall = StandIn.LastCall("clb_save_external_services_log");
            Assert.Equal("Generate", LobjCall["@method_name"]);
            Assert.Equal("{\"invoice\":\"INV0042\"}", LobjCall["@request_send"]);
            // Dates are sent as "yyyy-MM-dd HH:mm:ss" text, so only the start is compared.
            Assert.StartsWith("2024-03-05 10:00:02", LobjCall["@response_received_date"]);
        }

        [Fact]
        public void MemberBasicsAreImportedFromTheFileAndMissingFieldsAreRefused()
        {
            MemberBasicDetails LobjImport = new MemberBasicDetails { FILE_NAME = "members.xls", FILE_FORMAT = "XLS", PROFILE_TYPE = "I" };
            DataSet LdsImported = null;
            string LsCatch = "";

            Assert.True(LobjImport.ImportData(StandIn.ConfigPath, ref LdsImported, ref LsCatch), LsCatch);
            Assert.Equal("M0101", LdsImported.Tables[0].Rows[0]["member_id"]);
            Assert.Equal("members.xls", StandIn.LastCall("clb_utility_importbasicmemberdtls")["@file_name"]);

            // An empty MemberBasicDetails fails validation before any import. Each missing field
            // adds its own message followed by a new line, and the new lines are turned into '|'
            // to compare all three at once.
            Assert.False(new MemberBasicDetails().ImportData(StandIn.ConfigPath, ref LdsImported, ref LsCatch));
            Assert.Equal("Please select the excel file to import the data.|Please select the File Type.|Please enter the Profile Type.|", LsCatch.Replace(Environment.NewLine, "|"));
        }
    }
}
