/*
 * Tests that EventDetails sends the expected parameters to each named database procedure and reads
 * the returned tables back into its fields or named DataSet tables. Each test calls one
 * EventDetails method with StandIn.ConfigPath and property "P0001", then uses StandIn.LastCall to
 * read the parameters recorded for a named call. StandIn.WithAnswer sets the answer for one call,
 * and StandIn.Calls counts the calls made. The save tests also check the status codes returned
 * through LsReturn and the image file renamed on disk.
 */
using System;
using System.Data;
using System.IO;
using WebClub.CORE.Events;
using Xunit;

namespace WebClub.CORE.Tests.Events
{
    public class EventDetailsTests
    {
        /// <summary>
        /// Builds an insert-mode event that passes every check, so each validation case can break
        /// exactly one field.
        /// </summary>
        private static EventDetails NewEvent()
        {
            return new EventDetails
            {
                MODE = "I", EVENTNAME = "Gala Night", EVENTTYPE = "GALA", INT_FROM_DATE = new DateTime(2026, 5, 1), INT_TO_DATE = new DateTime(2026, 5, 3),
                CAPACITY = "120", MIN_AGE = "18", MAX_AGE = "70", ADULT_REG_CHARGE = "250.50", CHILD_REG_CHARGE = "100", GENDER = "A",
                CHARGE_CODE = "EV01", USER_CODE = "U01", MENU_ID = "M0501", TERM_ID = "T01", FREEZE = "N"
            };
        }

        [Fact]
        public void BrowseSendsTheNameAndDatesAndNamesTheList()
        {
            EventDetails LobjEvent = new EventDetails { EVENTNAME = "Gala", INT_FROM_DATE = new DateTime(2026, 5, 1), INT_TO_DATE = new DateTime(2026, 5, 31) };
            DataSet LdsList = null;
            string LsReturn = "", LsCatch = "";

            // LsCatch is passed as the assertion message, so a failing call shows the caught error
            // text.
            Assert.True(LobjEvent.FetchBrowserList(StandIn.ConfigPath, "P0001", ref LdsList, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("Gala Night", LdsList.Tables["BrowserList"].Rows[0]["event_name"]);
            var LobjCall = StandIn.LastCall("clb_Events_fetchEventDetailsBrw");
            Assert.Equal("Gala", LobjCall["@event_name"]);
            // Dates are sent as "yyyy-MM-dd HH:mm:ss" strings, so midnight on 1 May 2026 becomes
            // "2026-05-01 00:00:00".
            Assert.Equal("2026-05-01 00:00:00", LobjCall["@from_date"]);
            Assert.Equal("2026-05-31 00:00:00", LobjCall["@to_date"]);
            Assert.Equal("P0001", LobjCall["@property_id"]);
        }

        [Fact]
        public void LoadFillsTheEventsFields()
        {
            EventDetails LobjEvent = new EventDetails { EVENTID = "12045", TERM_ID = "T01" };
            DataSet LdsEvent = null;
            string LsCatch = "";

            Assert.True(LobjEvent.LoadRecords(StandIn.ConfigPath, "P0001", ref LdsEvent, ref LsCatch), LsCatch);
            Assert.Equal("Gala Night", LobjEvent.EVENTNAME);
            Assert.Equal("GALA", LobjEvent.EVENTTYPE);
            Assert.Equal(new DateTime(2026, 5, 1), LobjEvent.INT_FROM_DATE);
            Assert.Equal(new DateTime(2026, 5, 3), LobjEvent.INT_TO_DATE);
            Assert.Equal("Ravi", LobjEvent.CONTACTPRSN);
            Assert.Equal("Dress code", LobjEvent.REMARKS);
            Assert.Equal("Annual gala", LobjEvent.EVENT_SHORT_DESC);
            Assert.Equal("gala.html", LobjEvent.MailTemp);
            Assert.Equal("N", LobjEvent.FREEZE);
            // Besides the event id, the load sends TERM_ID, so both fields must be set before
            // LoadRecords is called.
            var LobjCall = StandIn.LastCall("clb_Events_fetchEventdtls");
            Assert.Equal("12045", LobjCall["@event_id"]);
            Assert.Equal("T01", LobjCall["@term_id"]);
        }

        [Fact]
        public void SaveOfANewEventSendsItsFieldsAndNamesTheImageAfterTheNewId()
        {
            EventDetails LobjEvent = NewEvent();
            LobjEvent.EventImageFolder = "EventImagesTest/";
            LobjEvent.SHORT_FILE_NAME = "upload.jpg";
            // The upload path is the config path, then the image folder, then the property id,
            // then the file name.
            string LsUpload = StandIn.ConfigPath + "EventImagesTest\\P0001\\upload.jpg";
            // After the insert, the upload is renamed to the new id followed by "_event_img_small"
            // and the original extension, so id 42 gives "42_event_img_small.jpg".
            string LsRenamed = StandIn.ConfigPath + "EventImagesTest\\P0001\\42_event_img_small.jpg";
            string LsReturn = "", LsCatch = "";
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LsUpload));
                File.WriteAllText(LsUpload, "img");

                Assert.True(LobjEvent.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
                Assert.Equal("105", LsReturn);
                var LobjCall = StandIn.LastCall("clb_Events_saveEventDetailsdtls");
                Assert.Equal("I", LobjCall["@mode"]);
                // In insert mode no id exists yet, so EVENTID stays unset and is sent as an empty
                // string.
                Assert.Equal("", LobjCall["@event_id"]);
                Assert.Equal("Gala Night", LobjCall["@event_name"]);
                Assert.Equal("2026-05-01 00:00:00", LobjCall["@from_date"]);
                Assert.Equal("2026-05-03 00:00:00", LobjCall["@to_date"]);
                Assert.Equal("120", LobjCall["@event_capacity"]);
                // The charge is sent as a number, so "250.50" loses its trailing zero and becomes
                // "250.5".
                Assert.Equal("250.5", LobjCall["@adullt_reg_charge"]);
                // The insert first stores the uploaded name, and a second update then replaces it
                // with the renamed file.
                Assert.Equal("upload.jpg", LobjCall["@image_url"]);
                var LobjUpdate = StandIn.LastCall("update events set image_url");
                Assert.Equal("42_event_img_small.jpg", LobjUpdate["@image_url"]);
                Assert.Equal("42", LobjUpdate["@event_id"]);
                Assert.True(File.Exists(LsRenamed));
                Assert.False(File.Exists(LsUpload));
            }
            finally
            {
                // Both paths are deleted whichever way the test ends. File.Delete does not throw
                // when a file is missing, so cleanup works after a rename or a failure.
                File.Delete(LsUpload);
                File.Delete(LsRenamed);
            }
        }

        [Fact]
        public void SaveIsRefusedWhenTheProcedureReturnsAStatusOtherThanOne()
        {
            EventDetails LobjEvent = NewEvent();
            LobjEvent.MODE = "U";
            LobjEvent.EVENTID = "7";
            string LsReturn = "", LsCatch = "";

            // Refusal("449") makes the save procedure return status 449 instead of 1.
            bool LbSaved = StandIn.WithAnswer("clb_Events_saveEventDetailsdtls", StandIn.Refusal("449"), () => LobjEvent.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));

            Assert.False(LbSaved);
            Assert.Equal("449", LsReturn);
            // A refusal is not an exception, so the status code goes to LsReturn and LsCatch stays
            // empty.
            Assert.Equal("", LsCatch);
            Assert.Equal("7", StandIn.LastCall("clb_Events_saveEventDetailsdtls")["@event_id"]);
        }

        [Fact]
        public void SaveValidatorNamesEachMissingOrReversedField()
        {
            int LiCalls = StandIn.Calls("clb_Events_saveEventDetailsdtls");
            string LsCatch = "";
            // Breaks one field of a fresh valid event and returns the code from the refused save.
            // LsCatch is shared across the cases, so it keeps the text from the last case.
            Func<Action<EventDetails>, string> LobjRefusal = LobjBreak =>
            {
                EventDetails LobjEvent = NewEvent();
                LobjBreak(LobjEvent);
                string LsReturn = "";
                Assert.False(LobjEvent.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
                return LsReturn;
            };

            // A name made only of spaces is treated as missing.
            Assert.Equal("448", LobjRefusal(e => e.EVENTNAME = " "));
            Assert.Equal("084", LobjRefusal(e => e.EVENTTYPE = ""));
            Assert.Equal("358", LobjRefusal(e => e.INT_FROM_DATE = Convert.ToDateTime("01Jan1900")));
            // A to-date of 1900 is both missing (359) and earlier than the from-date (357), so
            // both codes are joined with "|".
            Assert.Equal("359|357", LobjRefusal(e => e.INT_TO_DATE = Convert.ToDateTime("01Jan1900")));
            Assert.Equal("357", LobjRefusal(e => e.INT_TO_DATE = new DateTime(2026, 4, 30)));
            // An empty capacity fails number parsing, so the save fails with no code and the
            // exception message goes to LsCatch.
            Assert.Equal("", LobjRefusal(e => e.CAPACITY = ""));
            Assert.StartsWith("Input string was not in a correct format", LsCatch);
            // The call count is unchanged, so every refused case stopped before the save procedure
            // was called.
            Assert.Equal(LiCalls, StandIn.Calls("clb_Events_saveEventDetailsdtls"));
        }

        [Fact]
        public void LoadByIdSendsTheEventIdAndNamesTheEventTable()
        {
            DataSet LdsEvent = null;
            string LsCatch = "";

            // The last two arguments are sent as @events_list_range "UP" and @event_id "7".
            Assert.True(new EventDetails().LoadEventById(StandIn.ConfigPath, "P0001", "U01", ref LdsEvent, ref LsCatch, "UP", "7"), LsCatch);
            Assert.Equal("Gala Night", LdsEvent.Tables["event"].Rows[0]["event_name"]);
            var LobjCall = StandIn.LastCall("clb_settings_fetch_Events");
            Assert.Equal("7", LobjCall["@event_id"]);
            Assert.Equal("UP", LobjCall["@events_list_range"]);
            Assert.Equal("U01", LobjCall["@userid"]);
        }

        [Fact]
        public void LoadEventsNamesTheEventsAndChargeCodeTables()
        {
            DataSet LdsEvents = null;
            string LsCatch = "";

            Assert.True(new EventDetails().LoadEvents(StandIn.ConfigPath, "P0001", "U01", ref LdsEvents, ref LsCatch, "AL"), LsCatch);
            Assert.Equal("Gala Night", LdsEvents.Tables["events"].Rows[0]["event_name"]);
            Assert.Equal("EV01", LdsEvents.Tables["ChargeCode"].Rows[0]["charge_code"]);
            var LobjCall = StandIn.LastCall("clb_settings_fetch_Events");
            // Without an id, LoadEvents sends "0" as @event_id.
            Assert.Equal("0", LobjCall["@event_id"]);
            Assert.Equal("AL", LobjCall["@events_list_range"]);
        }
    }
}
