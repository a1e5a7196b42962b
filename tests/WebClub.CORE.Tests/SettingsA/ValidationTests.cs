/*
 * Checks that each save refuses incomplete input with its error codes before any procedure is
 * called. Refusal counts the calls to the procedure before and after the save, so a refused save
 * that still reached the procedure fails the test. When several checks fail, their codes come back
 * joined, as in 011|012.
 */
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class ValidationTests
    {
        /// <summary>
        /// Runs the save, asserts that StandIn.Calls for the procedure is unchanged, and returns
        /// the LsReturn the save produced.
        /// </summary>
        private static string Refusal(System.Func<string> LobjSave, string LsProcedure)
        {
            int LiBefore = StandIn.Calls(LsProcedure);
            string LsReturn = LobjSave();
            Assert.Equal(LiBefore, StandIn.Calls(LsProcedure));
            return LsReturn;
        }

        [Fact]
        public void OccupationNeedsCodeAndDescription()
        {
            System.Func<Occupations, string> LobjSave = LobjOccupation =>
            {
                string LsReturn = "", LsCatch = "";
                Assert.False(LobjOccupation.SaveRecord(StandIn.ConfigPath, "P0001", "C01", ref LsReturn, ref LsCatch));
                return LsReturn;
            };
            const string LsProc = "clb_settings_saveoccupationsdtls";

            // A code of one space counts as missing, so blank text is treated like empty text.
            Assert.Equal("011", Refusal(() => LobjSave(new Occupations { CODE = " ", NAME = "Doctor" }), LsProc));
            Assert.Equal("012", Refusal(() => LobjSave(new Occupations { CODE = "DOC", NAME = "" }), LsProc));
            // With both fields unset, both codes come back, the code's first and the description's
            // second.
            Assert.Equal("011|012", Refusal(() => LobjSave(new Occupations()), LsProc));
        }

        [Fact]
        public void EventTypeNeedsCodeAndDescription()
        {
            System.Func<EventTypes, string> LobjSave = LobjEvent =>
            {
                string LsReturn = "", LsCatch = "";
                Assert.False(LobjEvent.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
                return LsReturn;
            };
            const string LsProc = "clb_settings_saveEventTypes";

            Assert.Equal("011", Refusal(() => LobjSave(new EventTypes { CODE = "", NAME = "Gala" }), LsProc));
            // EventTypes uses 356, not 012, for a missing or blank description.
            Assert.Equal("356", Refusal(() => LobjSave(new EventTypes { CODE = "GALA", NAME = " " }), LsProc));
            Assert.Equal("011|356", Refusal(() => LobjSave(new EventTypes()), LsProc));
        }

        [Fact]
        public void PeriodicityNeedsCodeAndDescription()
        {
            System.Func<Periodicity, string> LobjSave = LobjPeriodicity =>
            {
                string LsReturn = "", LsCatch = "";
                Assert.False(LobjPeriodicity.SaveRecord(StandIn.ConfigPath, "P0001", "Q", ref LsReturn, ref LsCatch));
                return LsReturn;
            };
            const string LsProc = "clb_settings_savemembercategorysdlg";

            Assert.Equal("011", Refusal(() => LobjSave(new Periodicity { MEMBER_CATEGORY_ID = "", DESCRIPTION = "Quarterly" }), LsProc));
            Assert.Equal("318", Refusal(() => LobjSave(new Periodicity { MEMBER_CATEGORY_ID = "Q", DESCRIPTION = "" }), LsProc));
            // Periodicity reports 318 for the description, and the two codes are joined through
            // CoreCommon.STRING_DIVIDER.
            Assert.Equal("011" + CoreCommon.STRING_DIVIDER + "318", Refusal(() => LobjSave(new Periodicity()), LsProc));
        }

        [Fact]
        public void MembershipMasterNeedsCodeAndDescription()
        {
            System.Func<Settings.Members, string> LobjSave = LobjMembers =>
            {
                string LsReturn = "", LsCatch = "";
                Assert.False(LobjMembers.SaveRecord(StandIn.ConfigPath, 1, ref LsReturn, ref LsCatch));
                return LsReturn;
            };
            const string LsProc = "clb_settings_updateMemberDlg";

            // Members gives 012 whichever field is missing, so one code covers both checks.
            Assert.Equal("012", Refusal(() => LobjSave(new Settings.Members { CODE = "", DESCRIPTION = "Life" }), LsProc));
            Assert.Equal("012", Refusal(() => LobjSave(new Settings.Members { CODE = "LIFE", DESCRIPTION = "" }), LsProc));
        }

        [Fact]
        public void PropertyNeedsAValidContactEmail()
        {
            System.Func<string, string> LobjSave = LsEmail =>
            {
                string LsReturn = "", LsCatch = "";
                Assert.False(new Property { PROPERTY_CODE = "P0001", CONTACT_PERSON_EMAIL = LsEmail }.SaveRecord(StandIn.ConfigPath, ref LsReturn, ref LsCatch));
                return LsReturn;
            };
            const string LsProc = "clb_settings_savepropertydtls";

            // A blank email gives 045. Text that is not a valid address gives 363, including one
            // with @ but no dot after it.
            Assert.Equal("045", Refusal(() => LobjSave(" "), LsProc));
            Assert.Equal("363", Refusal(() => LobjSave("asha.club"), LsProc));
            Assert.Equal("363", Refusal(() => LobjSave("asha@club"), LsProc));
        }

        [Fact]
        public void ParametersNeedAtLeastOneValue()
        {
            string LsReturn = "", LsCatch = "";

            Assert.Equal("144", Refusal(() =>
            {
                // An empty list is refused with 144, so nothing is sent for zero values.
                Assert.False(new Parameters().SaveRecord(StandIn.ConfigPath, "P0001", new ParameterList[0], ref LsReturn, ref LsCatch));
                return LsReturn;
            }, "clb_settings_saveParameters"));
        }
    }
}
