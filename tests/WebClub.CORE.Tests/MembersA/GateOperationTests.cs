/*
 * Covers GateOperation's membership-application and gate-entry paths. ValidApplication builds an
 * application that passes every field check, and Fees and FeeDetails supply the fee arrays that
 * Create, Update and the corporate variants send as CDATA-wrapped XML parameters. Create must run
 * before Update, because Update sends the REFERENCE_NO that Create filled in. ValidateMember
 * reports through several ref strings and through properties such as GUEST_ADULT_CHARGES. The
 * validator test checks that each bad field is refused with its own code before any procedure is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersA
{
    public class GateOperationTests
    {
        /// <summary>
        /// Temp-folder path ending in a directory separator, used as IMAGE_SERVER_PATH; nothing in
        /// these tests creates the folder or puts files in it.
        /// </summary>
        private static readonly string NoImageFolder = Path.Combine(Path.GetTempPath(), "members-a-no-images") + Path.DirectorySeparatorChar;

        /// <summary>
        /// Every field is filled so that none of the validator's refusal codes fires; the validator
        /// test relies on this and changes exactly one field per case, and its code 676 case reuses
        /// the date of birth set here as the anniversary.
        /// </summary>
        private static GateOperation ValidApplication(string LsMemType)
        {
            GateOperation LobjGate = new GateOperation();
            LobjGate.MEMBER_TYPE = LsMemType;
            LobjGate.APPLICATION_DATE = new DateTime(2024, 3, 5);
            LobjGate.FIRST_NAME = "Asha";
            LobjGate.LAST_NAME = "Rao";
            LobjGate.PROPERTY_NAME = "Rao Holdings";
            LobjGate.PROFILE_TYPE = "CORP";
            LobjGate.ADDRESS_TYPE = "H";
            LobjGate.ADDRESS_ONE = "1 Club Road";
            LobjGate.CONTACTNO = "98450";
            LobjGate.EMAIL_ID = "asha@club.in";
            LobjGate.OCCUPATION = "01";
            LobjGate.DATE_OF_BIRTH = new DateTime(1980, 5, 1);
            LobjGate.INCORPORATION_DATE = new DateTime(2001, 7, 1);
            LobjGate.ANNUAL_INCOME = 100000;
            LobjGate.NET_WORTH = 500000;
            LobjGate.USER_ID = "U01";
            LobjGate.IMAGE_SERVER_PATH = NoImageFolder;
            LobjGate.IMAGE_URL = "default.png";
            LobjGate.SIGNATURE_URL = "sign.png";
            return LobjGate;
        }

        /// <summary>
        /// One fee row with both PROPERTY_ID and MEMBERSHIP_TYPE set; passing no rows, or a row
        /// missing either field, gets its own refusal code in the validator test.
        /// </summary>
        private static FeeCalculationParams[] Fees()
        {
            return new[] { new FeeCalculationParams { PROPERTY_ID = "P0001", MEMBERSHIP_TYPE = "GOLD" } };
        }

        /// <summary>
        /// Fee detail row whose AMOUNT is expected inside the XML sent on update.
        /// </summary>
        private static FeeDetailsParams[] FeeDetails()
        {
            return new[] { new FeeDetailsParams { PROPERTY_ID = "P0001", MEMBERSHIP_TYPE = "GOLD", FEE_TYPE = "ENT", PERIOD_ID = "1", AMOUNT = "5000", PAID_AMOUNT = "5000", FX_CODE = "INR" } };
        }

        [Fact]
        public void IndividualApplicationIsCreatedAndUpdatedWithItsFees()
        {
            GateOperation LobjGate = ValidApplication("I");
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjGate.Create(StandIn.ConfigPath, "P0001", Fees(), FeeDetails(), ref LsReturn, ref LsCatch), LsReturn + LsCatch);
            // Create stores the reference number and profile id that come back in REFERENCE_NO and
            // PROFILE_ID.
            Assert.Equal("AP0001", LobjGate.REFERENCE_NO);
            Assert.Equal(1201, LobjGate.PROFILE_ID);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_member_appl_create");
            Assert.Equal("Asha", LobjSent["@name_first"]);
            // The fee array goes out as XML, with MEMBERSHIP_TYPE in a mem_type_id element wrapped
            // in CDATA.
            Assert.Contains("<mem_type_id><![CDATA[GOLD]]></mem_type_id>", LobjSent["@xml_Fee_parm"]);

            // Update must follow Create: it sends the REFERENCE_NO filled in above as
            // @application_ref, together with the fee details as XML.
            Assert.True(LobjGate.Update(StandIn.ConfigPath, "P0001", Fees(), FeeDetails(), ref LsReturn, ref LsCatch), LsReturn + LsCatch);
            LobjSent = StandIn.LastCall("clb_member_appl_update");
            Assert.Equal("AP0001", LobjSent["@application_ref"]);
            Assert.Contains("<amount><![CDATA[5000]]></amount>", LobjSent["@xml_fee_details"]);
        }

        [Fact]
        public void CorporateApplicationIsCreatedAndUpdatedWithItsProfileType()
        {
            GateOperation LobjGate = ValidApplication("C");
            PropertyMembershipTypes[] LarrMemProp = { new PropertyMembershipTypes { PROPERTY_ID = "P0001", MEMBERSHIP_TYPE = "CORP" } };
            string LsReturn = "", LsCatch = "";

            // The corporate path takes PropertyMembershipTypes rather than FeeCalculationParams
            // and sends PROFILE_TYPE as @profile_type on both create and update.
            Assert.True(LobjGate.CreateCorpApplication(StandIn.ConfigPath, "P0001", LarrMemProp, FeeDetails(), ref LsReturn, ref LsCatch), LsReturn + LsCatch);
            Assert.Equal("AP0002", LobjGate.REFERENCE_NO);
            Assert.Equal("CORP", StandIn.LastCall("clb_corpapplication_create")["@profile_type"]);

            Assert.True(LobjGate.UpdateCorpApplication(StandIn.ConfigPath, "P0001", LarrMemProp, FeeDetails(), ref LsReturn, ref LsCatch), LsReturn + LsCatch);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_corpapplication_update");
            Assert.Equal("CORP", LobjSent["@profile_type"]);
            Assert.Equal("AP0002", LobjSent["@application_ref"]);
        }

        [Fact]
        public void FeeAndPropertyLookupsNameTheirTables()
        {
            GateOperation LobjGate = new GateOperation();
            DataSet LdsProperty = null, LdsFees = null;
            string LsCatch = "";

            Assert.True(LobjGate.FetchPropertyRecords(StandIn.ConfigPath, "P0001", ref LdsProperty, ref LsCatch), LsCatch);
            // The property lookup names its three result tables by position: Category, PaymentMode
            // and Occupation, in that order.
            Assert.Equal(new[] { "Category", "PaymentMode", "Occupation" }, new[] { LdsProperty.Tables[0].TableName, LdsProperty.Tables[1].TableName, LdsProperty.Tables[2].TableName });
            Assert.Equal("P0001", StandIn.LastCall("clb_memberappl_fetchpropertyrecords")["@property_id"]);

            Assert.True(LobjGate.FetchFeesDetails(StandIn.ConfigPath, Fees(), ref LdsFees, ref LsCatch), LsCatch);
            Assert.Equal("ENT", LdsFees.Tables["PropertyWiseFees"].Rows[0]["fee_type"]);
            // FetchFeesDetails sends the fee rows as XML under @xml_params and names its result
            // table PropertyWiseFees.
            Assert.Contains("<property_id><![CDATA[P0001]]></property_id>", StandIn.LastCall("clb_application_fetchFeeclubwise")["@xml_params"]);
        }

        [Fact]
        public void GateEntryLetsInAMemberWithoutAnErrorCode()
        {
            GateOperation LobjGate = new GateOperation();
            LobjGate.MEMBER_ID = "M1201";
            LobjGate.PROPERTY_ID = "P0001";
            LobjGate.USER_ID = "U01";
            LobjGate.FACILITY_ID = "GYM";
            DataSet LdsGate = null;
            string LsName = "", LsCatch = "", LsReasons = "", LsCheckedIn = "", LsMemberId = "";

            // ValidateMember returns true here while LsCatch ends up holding 700, so a non-empty
            // LsCatch does not by itself mean a refusal.
            Assert.True(LobjGate.ValidateMember(StandIn.ConfigPath, ref LdsGate, ref LsName, ref LsCatch, ref LsReasons, ref LsCheckedIn, ref LsMemberId));

            Assert.Equal("700", LsCatch);
            Assert.Equal("Asha Rao", LsName);
            Assert.Equal("M1201", LsMemberId);
            Assert.Equal("N", LsCheckedIn);
            // Guest charges are copied from the answer into properties on the object.
            Assert.Equal(200, LobjGate.GUEST_ADULT_CHARGES);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_profile_memberGateOperation");
            Assert.Equal("M1201", LobjSent["@member_id"]);
            // Trim allows for padding on the facility id as sent.
            Assert.Equal("GYM", LobjSent["@facility_id"].Trim());

            // This answer has two Table2 elements: the first carries the check-in flag and guest
            // charges, the second the age limits. Reading the XML therefore puts the age limits in
            // a second row of Table2.
            StandIn.WithAnswer("clb_profile_memberGateOperation", "<NewDataSet><Table><member_id>M1201</member_id></Table>"
                + "<Table1><reason></reason><error_code></error_code><member_id>M1201</member_id><member_name>Asha Rao</member_name></Table1>"
                + "<Table2><cheked_in>N</cheked_in><guest_adult_charges>200</guest_adult_charges><guest_youth_charges>100</guest_youth_charges><guest_child_charges>50</guest_child_charges></Table2>"
                + "<Table2><adult_age>18</adult_age><youth_age>12</youth_age><child_age>5</child_age></Table2></NewDataSet>", () =>
                Assert.True(LobjGate.ValidateMember(StandIn.ConfigPath, ref LdsGate, ref LsName, ref LsCatch, ref LsReasons, ref LsCheckedIn, ref LsMemberId), LsCatch));
            // ADULT_AGE stays 0 because the ages sit only in the second row of Table2, which shows
            // ValidateMember takes them from the first row.
            Assert.Equal(0, LobjGate.ADULT_AGE);
        }

        [Fact]
        public void GateEntryRefusesWithTheProceduresErrorCode()
        {
            GateOperation LobjGate = new GateOperation();
            LobjGate.MEMBER_ID = "M9999";
            DataSet LdsGate = null;
            string LsName = "", LsCatch = "", LsReasons = "", LsCheckedIn = "", LsMemberId = "";

            // Here Table1 carries a filled error code and reason, and the age limits share the
            // single Table2 row with the charges.
            StandIn.WithAnswer("clb_profile_memberGateOperation", "<NewDataSet><Table><member_id>M9999</member_id></Table>"
                + "<Table1><reason>Membership suspended</reason><error_code>701</error_code><member_id>M9999</member_id><member_name>Old Member</member_name></Table1>"
                + "<Table2><cheked_in>N</cheked_in><guest_adult_charges>0</guest_adult_charges><guest_youth_charges>0</guest_youth_charges><guest_child_charges>0</guest_child_charges>"
                + "<adult_age>18</adult_age><youth_age>12</youth_age><child_age>5</child_age></Table2></NewDataSet>", () =>
            {
                // A non-empty error_code makes ValidateMember return false.
                Assert.False(LobjGate.ValidateMember(StandIn.ConfigPath, ref LdsGate, ref LsName, ref LsCatch, ref LsReasons, ref LsCheckedIn, ref LsMemberId));
            });
            // The procedure's error_code comes back unchanged through LsCatch and its reason
            // through LsReasons.
            Assert.Equal("701", LsCatch);
            Assert.Equal("Membership suspended", LsReasons);
        }

        [Fact]
        public void WhoIsInTheClubIsFilteredByFacility()
        {
            DataSet LdsInClub = null;
            string LsCatch = "";

            Assert.True(new GateOperation().FetchWhoisinClub(StandIn.ConfigPath, "P0001", "GYM", "U01", ref LdsInClub, ref LsCatch), LsCatch);

            Assert.Equal("Asha Rao", LdsInClub.Tables["clubmemberlist"].Rows[0]["member_name"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_fetch_whoisinclub");
            Assert.Equal("GYM", LobjSent["@facility_id"]);
            // Passing a facility id is expected to send Y as @facility_flg alongside it.
            Assert.Equal("Y", LobjSent["@facility_flg"]);
        }

        [Fact]
        public void ValidatorRefusesEachBadFieldWithItsCode()
        {
            // Each pair is an expected refusal code and a change that breaks one field of an
            // otherwise valid application. Among them, a first name equal to its placeholder text
            // is refused, and an email with no dot after the at sign gets a different code from an
            // empty one. The anniversary is refused when it is in the future, before the date of
            // birth or equal to it.
            List<KeyValuePair<string, Action<GateOperation>>> LobjCases = new List<KeyValuePair<string, Action<GateOperation>>>
            {
                new KeyValuePair<string, Action<GateOperation>>("038", G => G.APPLICATION_DATE = Convert.ToDateTime("01Jan1900")),
                new KeyValuePair<string, Action<GateOperation>>("032", G => G.LAST_NAME = ""),
                new KeyValuePair<string, Action<GateOperation>>("033", G => G.FIRST_NAME = "First Name"),
                new KeyValuePair<string, Action<GateOperation>>("375", G => G.ADDRESS_TYPE = ""),
                new KeyValuePair<string, Action<GateOperation>>("376", G => G.ADDRESS_ONE = ""),
                new KeyValuePair<string, Action<GateOperation>>("377", G => G.CONTACTNO = ""),
                new KeyValuePair<string, Action<GateOperation>>("045", G => G.EMAIL_ID = ""),
                new KeyValuePair<string, Action<GateOperation>>("363", G => G.EMAIL_ID = "asha@club"),
                new KeyValuePair<string, Action<GateOperation>>("378", G => G.DATE_OF_BIRTH = Convert.ToDateTime("01Jan1900")),
                new KeyValuePair<string, Action<GateOperation>>("162", G => G.DATE_OF_BIRTH = DateTime.Today.AddDays(2)),
                new KeyValuePair<string, Action<GateOperation>>("163", G => G.DATE_OF_ANNIVERSARY = DateTime.Today.AddDays(2)),
                new KeyValuePair<string, Action<GateOperation>>("383", G => G.DATE_OF_ANNIVERSARY = new DateTime(1970, 1, 1)),
                new KeyValuePair<string, Action<GateOperation>>("676", G => G.DATE_OF_ANNIVERSARY = new DateTime(1980, 5, 1)),
                new KeyValuePair<string, Action<GateOperation>>("379", G => G.OCCUPATION = ""),
                new KeyValuePair<string, Action<GateOperation>>("380", G => G.ANNUAL_INCOME = 0),
                new KeyValuePair<string, Action<GateOperation>>("381", G => G.NET_WORTH = 0)
            };
            // Total call count before the loop; it is checked again at the end, so no refused
            // application may reach a procedure.
            int LiCalls = StandIn.Calls(null);
            foreach (KeyValuePair<string, Action<GateOperation>> LobjCase in LobjCases)
            {
                // A fresh application per case keeps one case's change from leaking into the next,
                // so each refusal comes from exactly one field.
                GateOperation LobjGate = ValidApplication("I");
                LobjCase.Value(LobjGate);
                string LsReturn = "", LsCatch = "";
                Assert.False(LobjGate.Create(StandIn.ConfigPath, "P0001", Fees(), FeeDetails(), ref LsReturn, ref LsCatch));
                // Create must return false, and the code must be the whole return string.
                Assert.Equal(LobjCase.Key, LsReturn);
            }

            string LsOtherReturn = "", LsOtherCatch = "";
            GateOperation LobjCorp = ValidApplication("C");
            // An empty property name is a refusal checked on the corporate path.
            LobjCorp.PROPERTY_NAME = "";
            Assert.False(LobjCorp.CreateCorpApplication(StandIn.ConfigPath, "P0001", new[] { new PropertyMembershipTypes { PROPERTY_ID = "P0001", MEMBERSHIP_TYPE = "CORP" } }, FeeDetails(), ref LsOtherReturn, ref LsOtherCatch));
            Assert.Equal("012", LsOtherReturn);
            // With all fields valid, the fee array itself is checked: an empty array, a row
            // without PROPERTY_ID and a row without MEMBERSHIP_TYPE each get their own code, and
            // LsOtherReturn is overwritten by each call.
            Assert.False(ValidApplication("I").Create(StandIn.ConfigPath, "P0001", new FeeCalculationParams[0], FeeDetails(), ref LsOtherReturn, ref LsOtherCatch));
            Assert.Equal("017", LsOtherReturn);
            Assert.False(ValidApplication("I").Create(StandIn.ConfigPath, "P0001", new[] { new FeeCalculationParams { MEMBERSHIP_TYPE = "GOLD" } }, FeeDetails(), ref LsOtherReturn, ref LsOtherCatch));
            Assert.Equal("018", LsOtherReturn);
            Assert.False(ValidApplication("I").Create(StandIn.ConfigPath, "P0001", new[] { new FeeCalculationParams { PROPERTY_ID = "P0001" } }, FeeDetails(), ref LsOtherReturn, ref LsOtherCatch));
            Assert.Equal("019", LsOtherReturn);
            // The count must not have moved: none of the refused applications made a call.
            Assert.Equal(LiCalls, StandIn.Calls(null));
        }
    }
}
