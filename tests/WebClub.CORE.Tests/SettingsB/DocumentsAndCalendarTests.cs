/*
 * Exercises the document, landing-page and yearly calendar classes against StandIn.ConfigPath.
 * Each test calls a fetch or save method and checks the DataSet tables or ref values it gives
 * back. It then reads StandIn.LastCall to see the parameters that reached the named procedure.
 * Recorded values are strings, so an int shows as its digits and a date-only string gains a
 * midnight time part. The last test shows that when the procedure cannot be found, the method
 * returns false and leaves the server's message in the catch string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Calendar;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsB
{
    public class DocumentsAndCalendarTests
    {
        [Fact]
        public void DocumentIsFetchedAndSavedGivingItsNewSequence()
        {
            Documents LobjDocuments = new Documents();
            DataSet LdsDocs = null;
            string LsReturn = "", LsCatch = "", LsNewSeq = "";

            // FetchDocInfo returns false on failure and puts the reason in LsCatch. Passing
            // LsCatch as the assertion message makes a failing call show that reason, and every
            // Assert.True in this file does the same.
            Assert.True(LobjDocuments.FetchDocInfo(StandIn.ConfigPath, "P0001", "U007", 3, "A", ref LdsDocs, ref LsCatch), LsCatch);
            Assert.Equal("Club bye-laws", LdsDocs.Tables["News"].Rows[0]["doc_desc"]);
            Assert.Equal("Y", LdsDocs.Tables["CanFreeze"].Rows[0]["can_freeze"]);
            // The int sequence 3 reaches the procedure as the string "3".
            Assert.Equal("3", StandIn.LastCall("clb_fetch_documents")["@seq_no"]);

            // doc_seq_no is 0 here, so the new sequence comes back through the LsNewSeq ref
            // argument rather than on the SaveData object.
            SaveData LobjSave = new SaveData
            {
                property_id = "P0001", doc_seq_no = 0, doc_category_id = "RULES", doc_desc = "Club bye-laws", doc_file_path = "docs/byelaws.pdf",
                portal_flag = "Y", display_seq_no = 1, valid_from = "2026-01-01", valid_to = "2026-12-31", freeze_status = "N", mode = "I", user_id = "U007"
            };
            Assert.True(LobjDocuments.SaveRecord(StandIn.ConfigPath, LobjSave, ref LsReturn, ref LsCatch, ref LsNewSeq), LsCatch);
            Assert.Equal("4", LsNewSeq);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_save_documents");
            Assert.Equal("docs/byelaws.pdf", LobjCall["@doc_file_path"]);
            // valid_to is given without a time but is sent with a midnight time part, so the
            // string is parsed as a date before the call.
            Assert.Equal("2026-12-31 00:00:00", LobjCall["@valid_to"]);
        }

        [Fact]
        public void LandingPageConfigIsFetchedAndSaved()
        {
            LandingPageConfig LobjConfig = new LandingPageConfig();
            DataSet LdsConfig = null;
            string LsReturn = "", LsCatch = "", LsNewSeq = "";

            Assert.True(LobjConfig.FetchConfig(StandIn.ConfigPath, "P0001", "U007", 1, ref LdsConfig, ref LsCatch), LsCatch);
            Assert.Equal("Welcome", LdsConfig.Tables["config"].Rows[0]["landing_page_text"]);
            // FetchConfig sends flag F while SaveRecord with mode E sends flag U, so one procedure
            // serves both the read and the update and the flag picks which.
            Assert.Equal("F", StandIn.LastCall("clb_portal_landing_config")["@flag"]);

            SaveLandingConfigData LobjSave = new SaveLandingConfigData { id = 1, property_id = "P0001", logo_image_file_path = "img/logo.png", background_image_file_path = "img/bg.png", landing_page_text = "Welcome", user_id = "U007", freeze_status = "N" };
            Assert.True(LobjConfig.SaveRecord(StandIn.ConfigPath, LobjSave, "E", ref LsReturn, ref LsCatch, ref LsNewSeq), LsCatch);
            // The record saved with id 1 reports its sequence back as "1".
            Assert.Equal("1", LsNewSeq);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_portal_landing_config");
            Assert.Equal("U", LobjCall["@flag"]);
            Assert.Equal("img/bg.png", LobjCall["@background_image_file_path"]);
        }

        [Fact]
        public void CalendarDatesAreFetchedAndOneIsRemoved()
        {
            YearlyCalendar LobjCalendar = new YearlyCalendar();
            LobjCalendar.RECORD_ID = "S001";
            LobjCalendar.YEAR = 2026;
            // CALENDAR_FOR takes the enum cast to int, and SEASON reaches the procedure as
            // @fetch_for "1".
            LobjCalendar.CALENDAR_FOR = (int)YearlyCalendar.Calendar.SEASON;
            LobjCalendar.DATE = new DateTime(2026, 12, 25);
            LobjCalendar.USER_ID = "U001";
            DataSet LdsDates = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjCalendar.FetchDates(StandIn.ConfigPath, "P0001", ref LdsDates, ref LsCatch), LsCatch);
            Assert.Equal("Christmas", LdsDates.Tables["Dates"].Rows[0]["description"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_calendar_fetchdates");
            Assert.Equal("2026", LobjCall["@year"]);
            Assert.Equal("1", LobjCall["@fetch_for"]);

            // RemoveDates takes DATE and RECORD_ID from the same object FetchDates used, so these
            // properties must be set before either call.
            Assert.True(LobjCalendar.RemoveDates(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            LobjCall = StandIn.LastCall("clb_calendar_removedates");
            Assert.Equal("2026-12-25 00:00:00", LobjCall["@date"]);
            Assert.Equal("S001", LobjCall["@record_id"]);
        }

        [Fact]
        public void JobWhoseProcedureIsMissingReturnsFalseWithSqlServersMessage()
        {
            DataSet LdsMenus = null;
            string LsCatch = "";

            // This is the Settings MenuAccess, not the Menu one, and the fully qualified name
            // selects it.
            Assert.False(new WebClub.CORE.Settings.MenuAccess().FetchMenuList(StandIn.ConfigPath, 1, ref LdsMenus, ref LsCatch));

            // StartsWith lets the server add more text after the first sentence without failing
            // the test.
            Assert.StartsWith("Could not find stored procedure 'ayw_00q_14_04'.", LsCatch);
        }
    }
}
