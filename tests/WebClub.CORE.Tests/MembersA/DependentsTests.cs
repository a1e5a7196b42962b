/*
 * Runs the Dependents member class against named stored procedures. Each test fills a Dependents
 * object and calls one of its fetch, save, update or delete methods with StandIn.ConfigPath. It
 * then checks the result and the parameter map that StandIn.LastCall returns for that procedure
 * name. Success is read from the bool result, and the ref catch or return string is passed as the
 * assertion message so a failing call shows its text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersA
{
    public class DependentsTests
    {
        private static Dependents Daughter()
        {
            Dependents LobjDep = new Dependents();
            LobjDep.PROFILE_ID = 1201;
            LobjDep.RELATION_PROFILE_ID = 1202;
            LobjDep.RELATION_ID = "DAU";
            LobjDep.FIRST_NAME = "Mira";
            LobjDep.LAST_NAME = "Rao";
            LobjDep.DATE_OF_BIRTH = new DateTime(2010, 6, 1);
            LobjDep.OCCUPATION = "07";
            LobjDep.ADDRESS_AS_PRIMARY = "Y";
            LobjDep.USER_ID = "U01";
            LobjDep.MENU_ID = "MDEP";
            return LobjDep;
        }

        [Fact]
        public void DependentDetailsComeForTheProfileAndProperty()
        {
            Dependents LobjDep = new Dependents();
            LobjDep.PROFILE_ID = 1202;
            LobjDep.PropertyId = "P0001";
            DataSet LdsDep = null;
            string LsCatch = "";

            // FetchMemDepenentDetails copies the fetched row back into the object's own
            // properties, so the checks below read FIRST_NAME and the other fields from the object
            // rather than from LdsDep.
            Assert.True(LobjDep.FetchMemDepenentDetails(StandIn.ConfigPath, ref LdsDep, ref LsCatch), LsCatch);

            Assert.Equal("Mira", LobjDep.FIRST_NAME);
            Assert.Equal("DAU", LobjDep.RELATION_ID);
            Assert.Equal(new DateTime(2010, 6, 1), LobjDep.DATE_OF_BIRTH);
            // OCCUPATION_DESC is never set by the test, so a match here shows the fetch fills the
            // description as well as the code.
            Assert.Equal("Student", LobjDep.OCCUPATION_DESC);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_profile_fetchdependantsdetails");
            Assert.Equal("1202", LobjSent["@profile_id"]);
            Assert.Equal("P0001", LobjSent["@property_id"]);
        }

        [Fact]
        public void PrimaryAddressOfTheProfileIsFetched()
        {
            DataSet LdsAddress = null;
            string LsCatch = "";

            // Only PROFILE_ID is sent for this lookup, and the result table must be named
            // PrimaryAddress.
            Assert.True(Daughter().CheckSamePrimaryAddress(StandIn.ConfigPath, ref LdsAddress, ref LsCatch), LsCatch);

            Assert.Equal("1 Club Road", LdsAddress.Tables["PrimaryAddress"].Rows[0]["address_1"]);
            Assert.Equal("1201", StandIn.LastCall("clb_profile_fetchPrimaryAddress")["@profile_id"]);
        }

        [Fact]
        public void DependentAddStopsAtTheLicenceRefusal()
        {
            // Counts are taken before the run, so the later checks compare changes rather than
            // totals and do not depend on calls made by other tests.
            int LiLicence = StandIn.Calls("clb_login_fetchlicenseinfo");
            int LiSaves = StandIn.Calls("clb_profile_savedependants");

            // WebHost.Run executes the save and returns the lambda's text, built as the bool
            // result, a bar, then the return message.
            string LsResult = WebHost.Run(() =>
            {
                Dependents LobjDep = new Dependents();
                LobjDep.PROFILE_ID = 1201;
                LobjDep.RELATION_ID = "DAU";
                LobjDep.FIRST_NAME = "Mira";
                LobjDep.LAST_NAME = "Rao";
                LobjDep.DATE_OF_BIRTH = new DateTime(2010, 6, 1);
                LobjDep.OCCUPATION = "07";
                LobjDep.ADDRESS_AS_PRIMARY = "Y";
                LobjDep.USER_ID = "U01";
                string LsReturn = "", LsCatch = "";
                DataSet LdsOutput = null;
                bool LbSaved = LobjDep.SaveDependents(StandIn.ConfigPath, "P0001", ref LsReturn, ref LdsOutput, ref LsCatch);
                return LbSaved + "|" + LsReturn;
            });

            // Together these two checks require a false result with a non-empty return message, so
            // the refusal must explain itself.
            Assert.StartsWith("False|", LsResult);
            Assert.NotEqual("False|", LsResult);
            // The licence lookup must have run and the save procedure must not have, so the
            // refusal comes before anything is written.
            Assert.True(StandIn.Calls("clb_login_fetchlicenseinfo") > LiLicence);
            Assert.Equal(LiSaves, StandIn.Calls("clb_profile_savedependants"));
        }

        [Fact]
        public void DependentIsUpdated()
        {
            Dependents LobjDep = Daughter();
            LobjDep.EMAIL = "mira@club.in";
            string LsReturn = "", LsCatch = "";

            // LsReturn plus LsCatch as the message shows whichever string the method used to
            // report a failure.
            Assert.True(LobjDep.UpdateDependents(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsReturn + LsCatch);

            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_profile_updatedependants");
            Assert.Equal("1201", LobjSent["@profile_id"]);
            Assert.Equal("1202", LobjSent["@relation_profile_id"]);
            Assert.Equal("Mira", LobjSent["@name_first"]);
            // Trim allows for padding around the email value as sent.
            Assert.Equal("mira@club.in", LobjSent["@email_id"].Trim());
            Assert.Equal("P0001", LobjSent["@property_id"]);
        }

        [Fact]
        public void DependentIsDeleted()
        {
            string LsReturn = "", LsCatch = "";

            // Delete sends both profile ids taken from the object, plus the property passed as an
            // argument.
            Assert.True(Daughter().DeleteMemDependents(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);

            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_profile_deleteDependents");
            Assert.Equal("1201", LobjSent["@profile_id"]);
            Assert.Equal("1202", LobjSent["@relation_profile_id"]);
            Assert.Equal("P0001", LobjSent["@property_id"]);
        }
    }
}
