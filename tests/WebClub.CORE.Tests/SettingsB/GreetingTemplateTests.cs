/*
 * Drives GreetingTemplate through its reads (settings info, member search, earlier searches, mail
 * configuration and template ids) and its automated-mail save. Each step checks the result tables
 * and the parameters StandIn recorded. Search filters are set as properties on the object, while
 * the dates and ids for the other methods are passed as arguments. An empty date reaches the
 * procedure as the text NULL, but an empty template id stays an empty string.
 */
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsB
{
    public class GreetingTemplateTests
    {
        [Fact]
        public void GreetingSettingsAreFetchedAndMembersSearched()
        {
            // MemberId, MemberRegular and ToDate are left empty so the test can show how blank
            // filters are sent.
            GreetingTemplate LobjGreeting = new GreetingTemplate
            {
                TemplateType = "BIRTHDAY", MembershipType = "ORD", MemberStatus = "ACT", MemberRegular = "", AgeGroup = "18-30",
                Gender = "F", Occupation = "01", MemberId = "", SearchType = "A", FromDate = "2026-12-01", ToDate = ""
            };
            DataSet LdsInfo = null, LdsMembers = null, LdsOld = null, LdsMail = null, LdsIds = null;
            // LsError needs no starting value because ReadMailConfig takes it as an out parameter.
            string LsCatch = "", LsError;

            Assert.True(LobjGreeting.FetchInfo(StandIn.ConfigPath, "P0001", "U007", ref LdsInfo, ref LsCatch), LsCatch);
            Assert.Equal("ORD", LdsInfo.Tables["Membership_types"].Rows[0]["membership_type"]);
            Assert.Equal("T000001", LdsInfo.Tables["Template_id"].Rows[0]["template_id"]);

            Assert.True(LobjGreeting.SearchMembers(StandIn.ConfigPath, "P0001", "U007", ref LdsMembers, ref LsCatch), LsCatch);
            Assert.Equal("Asha Rao", LdsMembers.Tables["Members"].Rows[0]["member_name"]);
            Assert.Equal("1", LdsMembers.Tables["Members_Count"].Rows[0]["members_count"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_search_members");
            Assert.Equal("BIRTHDAY", LobjCall["@template_type"]);
            // FromDate is given without a time and is sent with a midnight time part.
            Assert.Equal("2026-12-01 00:00:00", LobjCall["@from_date"]);
            // An empty ToDate goes to the procedure as NULL, not as an empty string.
            Assert.Equal("NULL", LobjCall["@to_date"]);

            Assert.True(LobjGreeting.FetchOldSearch(StandIn.ConfigPath, "P0001", "U007", "2026-11-01", "2026-11-30", ref LdsOld, ref LsCatch), LsCatch);
            Assert.Equal("BIRTHDAY", LdsOld.Tables["Old_search"].Rows[0]["template_type"]);
            Assert.Equal("2026-11-30 00:00:00", StandIn.LastCall("clb_fetch_old_search")["@to_date"]);

            Assert.True(LobjGreeting.ReadMailConfig(StandIn.ConfigPath, "P0001", "U007", ref LdsMail, out LsError), LsError);
            Assert.Equal("2525", LdsMail.Tables["TemplateInfo"].Rows[0]["port_no"]);

            Assert.True(LobjGreeting.FetchTemplateIds(StandIn.ConfigPath, "P0001", "U007", "BIRTHDAY", ref LdsIds, ref LsCatch), LsCatch);
            Assert.Equal("Happy birthday", LdsIds.Tables["SelectedTemplate"].Rows[0]["subject"]);
            // Unlike the empty ToDate above, the template id that FetchTemplateIds sends is an
            // empty string rather than NULL.
            Assert.Equal("", StandIn.LastCall("clb_fetch_templates")["@template_id"]);
        }

        [Fact]
        public void AutomatedMailSettingsAreSavedGivingTheTemplateInformation()
        {
            string LsReturn = "", LsCatch = "", LsInformation = "";

            // The arguments are positional, and the checks below pin three of them: the string "7"
            // goes to @advance_days, "3" to @id and "7,1" to @reminder_days.
            Assert.True(new GreetingTemplate().UpdateAutomatedSettings(StandIn.ConfigPath, "P0001", "U007", "BIRTHDAY", "T000001", "7", "Happy birthday", "E", "3", 2, "7,1", "D",
                ref LsReturn, ref LsCatch, ref LsInformation), LsCatch);

            // The information text joins the template type, the template id and the advance days,
            // followed by the word days.
            Assert.Equal("BIRTHDAY T000001 7 days", LsInformation);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_save_automated_template_settings");
            Assert.Equal("7", LobjCall["@advance_days"]);
            Assert.Equal("3", LobjCall["@id"]);
            Assert.Equal("7,1", LobjCall["@reminder_days"]);
        }
    }
}
