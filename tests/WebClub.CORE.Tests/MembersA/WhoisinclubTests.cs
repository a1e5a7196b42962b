/*
 * Runs Whoisinclub against StandIn procedures: the who-is-in-club list, a member with dependents
 * and guests for check-in, check-out through SaveRecord (accepted and refused), individual and
 * corporate applications, and the property lookups. Each method takes StandIn.ConfigPath and a
 * property id, returns a bool and hands results back through ref parameters. The catch text is
 * used as the assertion message, so a failed call shows its cause. The helper methods build a new
 * instance for every test, so no object state carries over between tests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersA
{
    public class WhoisinclubTests
    {
        private const string CheckOutXml = "<main><checkout><row><member_id>M1201</member_id><dependent_id>D1</dependent_id></row></checkout></main>";

        /// <summary>
        /// Fills every field the application tests rely on. IMAGE_SERVER_PATH ends with the
        /// directory separator so that file names can be appended to it directly.
        /// </summary>
        private static Whoisinclub ValidApplication()
        {
            Whoisinclub LobjClub = new Whoisinclub();
            LobjClub.APPLICATION_DATE = new DateTime(2024, 3, 5);
            LobjClub.FIRST_NAME = "Asha";
            LobjClub.LAST_NAME = "Rao";
            LobjClub.PROPERTY_NAME = "Rao Holdings";
            LobjClub.PROFILE_TYPE = "CORP";
            LobjClub.ADDRESS_TYPE = "H";
            LobjClub.ADDRESS_ONE = "1 Club Road";
            LobjClub.CONTACTNO = "98450";
            LobjClub.EMAIL_ID = "asha@club.in";
            LobjClub.OCCUPATION = "01";
            LobjClub.DATE_OF_BIRTH = new DateTime(1980, 5, 1);
            LobjClub.INCORPORATION_DATE = new DateTime(2001, 7, 1);
            LobjClub.ANNUAL_INCOME = 100000;
            LobjClub.NET_WORTH = 500000;
            LobjClub.USER_ID = "U01";
            LobjClub.IMAGE_SERVER_PATH = Path.Combine(Path.GetTempPath(), "members-a-no-images") + Path.DirectorySeparatorChar;
            LobjClub.IMAGE_URL = "default.png";
            LobjClub.SIGNATURE_URL = "sign.png";
            return LobjClub;
        }

        private static FeeDetailsParams[] FeeDetails()
        {
            return new[] { new FeeDetailsParams { PROPERTY_ID = "P0001", MEMBERSHIP_TYPE = "GOLD", FEE_TYPE = "ENT", PERIOD_ID = "1", AMOUNT = "5000", PAID_AMOUNT = "5000", FX_CODE = "INR" } };
        }

        /// <summary>
        /// Describes a check-out of member M1201 at 18:30, with BTN_NAME "OUT" and CALLED_FROM
        /// "WHOIS".
        /// </summary>
        private static Whoisinclub CheckOut()
        {
            Whoisinclub LobjClub = new Whoisinclub();
            LobjClub.USER_ID = "U01";
            LobjClub.MEMBER_ID = "M1201";
            LobjClub.OUT_TIME = "18:30";
            LobjClub.BTN_NAME = "OUT";
            LobjClub.CALLED_FROM = "WHOIS";
            LobjClub.CHECKINORCHECKOUT_XML = CheckOutXml;
            return LobjClub;
        }

        [Fact]
        public void WhoIsInTheClubListsMembersWithTheirGuests()
        {
            DataSet LdsInClub = null;
            string LsCatch = "";

            // The third argument is empty, and the test expects @facility_flg to be sent as "N".
            Assert.True(new Whoisinclub().FetchWhoisinClub(StandIn.ConfigPath, "P0001", "", "U01", ref LdsInClub, ref LsCatch), LsCatch);

            // Guests come back in a table named guest_name, which is found by name, not by
            // position.
            Assert.Equal("Ravi", LdsInClub.Tables["guest_name"].Rows[0]["guest_name"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_fetch_whoisinclub");
            Assert.Equal("P0001", LobjSent["@property_id"]);
            Assert.Equal("N", LobjSent["@facility_flg"]);
        }

        [Fact]
        public void MemberComesWithDependentsAndGuestsForTheCheckIn()
        {
            DataSet LdsMember = null;
            string LsCatch = "";

            Assert.True(new Whoisinclub().FetchMemberwithDependentAndGuest(StandIn.ConfigPath, "P0001", "M1201", "U01", "CHKIN", "N", "IN", ref LdsMember, ref LsCatch), LsCatch);

            // Dependents are read from table index 1 by position, so a change in the order of the
            // result sets breaks this test.
            Assert.Equal("Mira Rao", LdsMember.Tables[1].Rows[0]["dependent_name"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_fetch_MemberwithDependentAndGuestList");
            Assert.Equal("M1201", LobjSent["@member_id"]);
            Assert.Equal("CHKIN", LobjSent["@call_from"]);
            Assert.Equal("IN", LobjSent["@action"]);
        }

        [Fact]
        public void CheckOutSucceedsOnTheProceduresReturnStatus()
        {
            string LsReturn = "", LsCatch = "";

            Assert.True(CheckOut().SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("Checked out", LsReturn);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_cancelcheckin_or_checkout");
            Assert.Equal(CheckOutXml, LobjSent["@xml_CheckinOrCheckOut"]);
            Assert.Equal("M1201", LobjSent["@main_member_id"]);
            // @btn_name is trimmed before the comparison, so padding is tolerated. Only the prefix
            // of @out_time is checked, because more text may follow 18:30.
            Assert.Equal("OUT", LobjSent["@btn_name"].Trim());
            Assert.StartsWith("18:30", LobjSent["@out_time"]);
        }

        [Fact]
        public void CheckOutRefusedByTheProcedureGivesItsMessage()
        {
            string LsReturn = "", LsCatch = "";
            // A refusal makes SaveRecord return false with the procedure's message in the return
            // text, and the catch text stays empty, so a refusal is not reported as an exception.
            StandIn.WithAnswer("clb_cancelcheckin_or_checkout", StandIn.Refusal("Already checked out"), () =>
            {
                Assert.False(CheckOut().SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            });
            Assert.Equal("Already checked out", LsReturn);
            Assert.Equal("", LsCatch);
        }

        [Fact]
        public void IndividualApplicationIsCreated()
        {
            Whoisinclub LobjClub = ValidApplication();
            string LsReturn = "", LsCatch = "";

            // The assertion message joins the return text and the catch text, because a failed
            // create can report through either one.
            Assert.True(LobjClub.Create(StandIn.ConfigPath, "P0001", new[] { new FeeCalculationParams { PROPERTY_ID = "P0001", MEMBERSHIP_TYPE = "GOLD" } }, FeeDetails(), ref LsReturn, ref LsCatch), LsReturn + LsCatch);

            // Create sets REFERENCE_NO on the object itself; the corporate test below expects
            // AP0002.
            Assert.Equal("AP0001", LobjClub.REFERENCE_NO);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_member_appl_create");
            Assert.Equal("Rao", LobjSent["@name_last"]);
            Assert.Contains("<fee_type><![CDATA[ENT]]></fee_type>", LobjSent["@xml_fee_details"]);
        }

        [Fact]
        public void CorporateApplicationIsCreatedAndUpdatedWithItsProfileType()
        {
            Whoisinclub LobjClub = ValidApplication();
            PropertyMembershipTypes[] LarrMemProp = { new PropertyMembershipTypes { PROPERTY_ID = "P0001", MEMBERSHIP_TYPE = "CORP" } };
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjClub.CreateCorpApplication(StandIn.ConfigPath, "P0001", LarrMemProp, FeeDetails(), ref LsReturn, ref LsCatch), LsReturn + LsCatch);
            Assert.Equal("AP0002", LobjClub.REFERENCE_NO);
            Assert.Equal("CORP", StandIn.LastCall("clb_corpapplication_create")["@profile_type"]);

            // The update reuses the same object, so REFERENCE_NO is already AP0002 from the
            // create.
            Assert.True(LobjClub.UpdateCorpApplication(StandIn.ConfigPath, "P0001", LarrMemProp, FeeDetails(), ref LsReturn, ref LsCatch), LsReturn + LsCatch);
            Assert.Equal("CORP", StandIn.LastCall("clb_corpapplication_update")["@profile_type"]);
        }

        [Fact]
        public void PropertyRecordsNameTheirThreeTables()
        {
            DataSet LdsProperty = null;
            string LsCatch = "";

            Assert.True(new Whoisinclub().FetchPropertyRecords(StandIn.ConfigPath, "P0001", ref LdsProperty, ref LsCatch), LsCatch);

            // Lookups are read from the tables named PaymentMode and Occupation.
            Assert.Equal("CASH", LdsProperty.Tables["PaymentMode"].Rows[0]["payment_mode"]);
            Assert.Equal("01", LdsProperty.Tables["Occupation"].Rows[0]["occupation_id"]);
        }
    }
}
