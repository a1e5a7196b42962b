/*
 * Uses EventTypes as stateful: LoadRecords reads CODE from the instance and copies the description
 * into NAME, and editing NAME and MODE on the same instance before SaveRecord sends those edits
 * back.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class EventTypesTests
    {
        [Fact]
        public void EventTypesBrowseLoadAndSaveARecord()
        {
            EventTypes LobjEvents = new EventTypes { CODE = "GALA", USER_CODE = "U01", MENU_ID = "M0420" };
            DataSet LdsBrowse = null, LdsRecord = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjEvents.FetchBrowserList(StandIn.ConfigPath, ref LdsBrowse, ref LsReturn, ref LsCatch));
            Assert.Equal("Gala night", LdsBrowse.Tables["BrowserList"].Rows[0]["event_type_desc"]);
            Assert.True(LobjEvents.LoadRecords(StandIn.ConfigPath, ref LdsRecord, ref LsCatch));
            Assert.Equal("Gala night", LobjEvents.NAME);
            // For this procedure the event type code travels under the parameter name @dept_code.
            Assert.Equal("GALA", StandIn.LastCall("clb_settings_fetchEventTypesDtls")["@dept_code"]);

            // Only NAME and MODE change between load and save, so every other value the save sends
            // comes from the instance as configured and loaded.
            LobjEvents.NAME = "Gala evening";
            LobjEvents.MODE = "U";
            Assert.True(LobjEvents.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_settings_saveEventTypes");
            Assert.Equal("GALA", LobjCall["@event_code"]);
            Assert.Equal("Gala evening", LobjCall["@event_desc"]);
            // @freeze arrives as N even though the test never sets a freeze value on the instance.
            Assert.Equal("N", LobjCall["@freeze"]);
        }
    }
}
