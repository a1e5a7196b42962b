/*
 * Checks the EventType load and save flows for event types and event declarations. Each load fills
 * a DataSet whose first row is then asserted. Each save takes a positional string array, and the
 * test reads back the parameters that StandIn recorded for the save procedure. The declaration
 * test also prepares a temp folder and expects the save to rename the uploaded file up_1.jpg to
 * 42_Photo.jpg.
 */
using System.Data;
using System.IO;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class EventTypeTests
    {
        [Fact]
        public void EventTypesLoadAndSaveARecord()
        {
            // TERM_ID is the only state set on the instance, and every other value reaches these
            // calls as arguments.
            EventType LobjEvents = new EventType { TERM_ID = "T01" };
            DataSet LdsEvents = null;
            string LsReturn = "", LsCatch = "";

            // The DataSet goes in as null and must come back holding an events table. The fourth
            // argument is what the procedure receives as @event_type.
            Assert.True(LobjEvents.LoadEventType(StandIn.ConfigPath, "P0001", "U01", "GALA", "", ref LdsEvents, ref LsCatch));
            Assert.Equal("Gala night", LdsEvents.Tables["events"].Rows[0]["event_desc"]);
            Assert.Equal("GALA", StandIn.LastCall("clb_settings_fetchEventType")["@event_type"]);

            // The array is positional, and the test pins only its last three entries, which must
            // reach @event_type, @event_desc and @mode in that order.
            Assert.True(LobjEvents.SaveEventRecord(StandIn.ConfigPath, new[] { "P0001", "U01", "M0430", "QUIZ", "Quiz & trivia", "I" }, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_settings_saveEventType");
            Assert.Equal("QUIZ", LobjCall["@event_type"]);
            Assert.Equal("Quiz & trivia", LobjCall["@event_desc"]);
            Assert.Equal("I", LobjCall["@mode"]);
        }

        [Fact]
        public void EventDeclarationLoadsWithItsModeAndASavedOneTakesItsNewIdForItsImages()
        {
            // The folder gets a trailing separator because the test joins file names to it by
            // plain concatenation. IMAGE_SERVER_PATH receives the same string.
            string LsFolder = Path.Combine(Path.GetTempPath(), "webclub-settingsa-events") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(LsFolder);
            File.WriteAllText(LsFolder + "up_1.jpg", "jpg");
            // Any 42_Photo.jpg left by an earlier run is removed so the File.Exists check after
            // the save proves something. File.Delete does not throw when the file is absent.
            File.Delete(LsFolder + "42_Photo.jpg");
            EventType LobjEvents = new EventType { TERM_ID = "T01", IMAGE_SERVER_PATH = LsFolder };
            DataSet LdsEvents = null;
            string LsReturn = "", LsCatch = "", LsMode = "I";

            Assert.True(LobjEvents.LoadEventDeclaration(StandIn.ConfigPath, "P0001", "U01", "GALA", "", ref LdsEvents, ref LsCatch, ref LsMode));
            Assert.Equal("New Year Gala", LdsEvents.Tables["events"].Rows[0]["event_name"]);
            Assert.Equal("U", LsMode);
            var LobjLoad = StandIn.LastCall("clb_settings_fetch_Event_Declaration");
            Assert.Equal("GALA", LobjLoad["@event_type"]);
            Assert.Equal("U01", LobjLoad["@userid"]);

            // The array holds nineteen positional fields. The entry at index 17 is the uploaded
            // name up_1.jpg, which is both sent as @image_url and moved on disk.
            string[] LarrRecords = { "P0001", "U01", "M0430", "0", "GALA", "New Year Gala", "Dinner & dance", "2026-12-31", "2027-01-01", "200", "Lawn", "A", "1500", "750", "EVT1", "18", "99", "up_1.jpg", "" };
            Assert.True(LobjEvents.SaveRecord(StandIn.ConfigPath, LarrRecords, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            // After the save, the file must exist only under its new name: 42_Photo.jpg is present
            // and up_1.jpg is gone.
            Assert.True(File.Exists(LsFolder + "42_Photo.jpg"));
            Assert.False(File.Exists(LsFolder + "up_1.jpg"));
            var LobjCall = StandIn.LastCall("clb_settings_save_Event_Declaration");
            Assert.Equal("New Year Gala", LobjCall["@event_name"]);
            Assert.Equal("200", LobjCall["@event_capacity"]);
            // StartsWith accepts any time part appended to the date on its way to @start_date.
            Assert.StartsWith("2026-12-31", LobjCall["@start_date"]);
            Assert.Equal("up_1.jpg", LobjCall["@image_url"]);
        }
    }
}
