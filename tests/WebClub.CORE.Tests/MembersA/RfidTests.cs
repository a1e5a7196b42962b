/*
 * Runs the RFID terminal exchange inside WebHost.Run, in write mode ("W") and in read mode ("R")
 * at check-in. A write must return the terminal's card number and data, link the card to the
 * profile through clb_add_rfid_to_profile, and leave the JSON request in the day's RFID log. A
 * read must send the card number to clb_read_rfid_to_profile and must throw when that procedure
 * answers an error row. Each run sets the terminal id and base URL in SessionVariables within the
 * same WebHost.Run, before it calls CommunicateWithRFID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersA
{
    public class RfidTests
    {
        /// <summary>
        /// Builds the day's log path under StandIn.ConfigPath/LOGFiles/RFID, with the date
        /// formatted as ddMMMyyyy in the invariant culture; for example, 5 March 2024 gives
        /// RFID_RW_Log_05Mar2024.txt.
        /// </summary>
        private static string LogText()
        {
            string LsLog = Path.Combine(StandIn.ConfigPath, "LOGFiles", "RFID", "RFID_RW_Log_" + DateTime.Now.ToString("ddMMMyyyy", CultureInfo.InvariantCulture) + ".txt");
            return File.ReadAllText(LsLog);
        }

        [Fact]
        public void CardWrittenByTheTerminalIsLinkedToTheProfileAndLogged()
        {
            string LsCard = WebHost.Run(() =>
            {
                SessionVariables.RfidTerminalId = "T01";
                // The port comes from WEBCLUB_RFID_PORT and falls back to 14349 only when that
                // variable is unset.
                SessionVariables.RfidBaseURL = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("WEBCLUB_RFID_PORT") ?? "14349") + "/";
                RFIDResponse LobjResponse = new RFIDInitiateCommunication().CommunicateWithRFID("M1201", "1201", "U01", "W", "P0001");
                return LobjResponse.CardNumber + "|" + LobjResponse.Data;
            });

            Assert.Equal("E2003412AB01|M1201", LsCard);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_add_rfid_to_profile");
            Assert.Equal("1201", LobjSent["@profile_id"]);
            Assert.Equal("E2003412AB01", LobjSent["@rfid_card_no"]);
            Assert.Equal("P0001", LobjSent["@property_id"]);
            // The match is on the exact serialized text, so the field order (RFIDTerminalId, Data,
            // CommunicationType, CardNumber, UserId), the empty CardNumber and the absence of
            // spaces all have to stay as they are.
            Assert.Contains("{\"RFIDTerminalId\":\"T01\",\"Data\":\"M1201\",\"CommunicationType\":\"W\",\"CardNumber\":\"\",\"UserId\":\"U01\"}", LogText());
        }

        [Fact]
        public void CardReadAtCheckInMustBeLinkedToAMember()
        {
            string LsCard = WebHost.Run(() =>
            {
                SessionVariables.RfidTerminalId = "T01";
                SessionVariables.RfidBaseURL = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("WEBCLUB_RFID_PORT") ?? "14349") + "/";
                // A read sends empty data and profile "0", plus the extra "checkin" argument that
                // selects the check-in lookup.
                return new RFIDInitiateCommunication().CommunicateWithRFID("", "0", "U01", "R", "P0001", "checkin").CardNumber;
            });
            Assert.Equal("E2003412AB01", LsCard);
            Assert.Equal("E2003412AB01", StandIn.LastCall("clb_read_rfid_to_profile")["@rfid_card_no"]);

            // WithAnswer replaces the procedure's answer only while the action runs; here it
            // returns error_code 1 with return_status "Not linked".
            string LsRefusal = StandIn.WithAnswer("clb_read_rfid_to_profile", "<NewDataSet><Output><error_code>1</error_code><return_status>Not linked</return_status></Output></NewDataSet>", () =>
                WebHost.Run(() =>
                {
                    SessionVariables.RfidTerminalId = "T01";
                    SessionVariables.RfidBaseURL = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("WEBCLUB_RFID_PORT") ?? "14349") + "/";
                    // The exception is caught and its message returned, so the assertion can
                    // compare it outside WebHost.Run.
                    try
                    {
                        new RFIDInitiateCommunication().CommunicateWithRFID("", "0", "U01", "R", "P0001", "checkin");
                        return "read";
                    }
                    catch (Exception ex)
                    {
                        return ex.Message;
                    }
                }));
            // The expected message is fixed text, not the procedure's return_status, so the error
            // row only decides that a throw happens.
            Assert.Equal("This Card is not linked with any Member", LsRefusal);
        }
    }
}
