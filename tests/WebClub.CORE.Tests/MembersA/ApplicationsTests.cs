/*
 * Tests the Applications class against StandIn: browser and dialog loads that fill both a DataSet
 * and the object's own properties, creation and update of individual and corporate applications, a
 * status change with charges, and the sub-list loads. Create and Update serialize the fee inputs
 * to XML, handle the photo file under IMAGE_SERVER_PATH once a profile id is known, and report
 * refusals as codes in LsReturn. ValidApplication and ValidCorporate give objects that pass
 * validation, so the validator test can break one field at a time and expect one code without any
 * procedure call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersA
{
    public class ApplicationsTests
    {
        /// <summary>
        /// Sets every field that the individual validator cases below break, so a fresh copy passes
        /// and each case can change a single field.
        /// </summary>
        private static Applications ValidApplication()
        {
            Applications LobjApp = new Applications();
            LobjApp.APPLICATION_DATE = new DateTime(2024, 3, 5);
            LobjApp.FIRST_NAME = "Asha";
            LobjApp.LAST_NAME = "Rao";
            LobjApp.ADDRESS_TYPE = "H";
            LobjApp.ADDRESS_ONE = "1 Club Road";
            LobjApp.CONTACTNO = "98450";
            LobjApp.EMAIL_ID = "asha@club.in";
            LobjApp.OCCUPATION = "01";
            LobjApp.DATE_OF_BIRTH = new DateTime(1980, 5, 1);
            LobjApp.USER_ID = "U01";
            LobjApp.MENU_ID = "MAPPL";
            return LobjApp;
        }

        private static Applications ValidCorporate()
        {
            Applications LobjApp = new Applications();
            LobjApp.APPLICATION_DATE = new DateTime(2024, 3, 5);
            LobjApp.PROPERTY_NAME = "Rao Holdings";
            LobjApp.PROFILE_TYPE = "CORP";
            LobjApp.ADDRESS_TYPE = "O";
            LobjApp.ADDRESS_ONE = "2 Mill Road";
            LobjApp.CONTACTNO = "20451";
            LobjApp.EMAIL_ID = "office@rao.in";
            LobjApp.INCORPORATION_DATE = new DateTime(2001, 7, 1);
            LobjApp.USER_ID = "U01";
            return LobjApp;
        }

        /// <summary>
        /// One row with both a property and a membership type, the shape that the fee checks at the
        /// end of the validator test require.
        /// </summary>
        private static FeeCalculationParams[] Fees()
        {
            return new[] { new FeeCalculationParams { PROPERTY_ID = "P0001", MEMBERSHIP_TYPE = "GOLD" } };
        }

        /// <summary>
        /// A fee detail row whose amount equals its paid amount. The membership type is a parameter
        /// so the individual and corporate tests can share it.
        /// </summary>
        private static FeeDetailsParams[] FeeDetails(string LsMemType)
        {
            return new[] { new FeeDetailsParams { PROPERTY_ID = "P0001", MEMBERSHIP_TYPE = LsMemType, FEE_TYPE = "ENT", PERIOD_ID = "1", AMOUNT = "5000", PAID_AMOUNT = "5000", FX_CODE = "INR" } };
        }

        [Fact]
        public void BrowserLoadsItsSettingsAndSearchesByNameAndProfileType()
        {
            Applications LobjApp = new Applications();
            DataSet LdsOnLoad = null, LdsList = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjApp.FetchBrowserRecordsOnLoad(StandIn.ConfigPath, "P0001", ref LdsOnLoad, ref LsCatch), LsCatch);
            // The fourth table is named club; the same load also sets HAS_CODE and FLAT_LABEL on
            // the object itself.
            Assert.Equal("club", LdsOnLoad.Tables[3].TableName);
            Assert.Equal("Y", LobjApp.HAS_CODE);
            Assert.Equal("Flat", LobjApp.FLAT_LABEL);

            // Browser filters are object properties: NAME goes to @name, PROFILE_TYPE to
            // @profile_type, MEMBER_STATUS to @status_id, and the property argument to
            // @propertyid.
            LobjApp.NAME = "Asha";
            LobjApp.PROFILE_TYPE = "INDV";
            LobjApp.MEMBER_STATUS = "NEW";
            Assert.True(LobjApp.FetchBrowserList(StandIn.ConfigPath, "P0001", ref LdsList, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("AP0001", LdsList.Tables["BrowserList"].Rows[0]["application_ref"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_memberappl_fetchbrwrecords");
            Assert.Equal("Asha", LobjSent["@name"]);
            Assert.Equal("INDV", LobjSent["@profile_type"]);
            Assert.Equal("NEW", LobjSent["@status_id"]);
            Assert.Equal("P0001", LobjSent["@propertyid"]);
        }

        [Fact]
        public void StatusChangeSendsTheCategoryChargesAndGivesTheProcedureMessage()
        {
            Applications LobjApp = new Applications();
            LobjApp.REFERENCE_NO = "AP0001";
            DataSet LdsCharges = null;
            string LsReturn = "", LsCatch = "";
            // REFERENCE_NO selects the application; the load also sets MEMBER_CATEGORY_NAME and
            // DEFAULT_CURRENCY on the object.
            Assert.True(LobjApp.FetchCategoryCharges(StandIn.ConfigPath, "P0001", ref LdsCharges, ref LsCatch), LsCatch);
            Assert.Equal("Gold", LobjApp.MEMBER_CATEGORY_NAME);
            Assert.Equal("INR", LobjApp.DEFAULT_CURRENCY);

            LobjApp.UPDATED_STATUS_ID = "APR";
            LobjApp.USER_ID = "U01";
            // Charge amounts are numbers and appear in the XML without CDATA, CHARGE_AMOUNT as
            // charge_amount and PAID_AMOUNT as amount. The code and the remarks are CDATA, and
            // row_id starts at 1.
            Charges[] LarrCharges = { new Charges { CHARGE_CODE = "ENT", CHARGE_AMOUNT = 5000, PAID_AMOUNT = 4000, REMARKS = "Entrance" } };

            Assert.True(LobjApp.UpdateStatus(StandIn.ConfigPath, "P0001", LarrCharges, ref LsReturn, ref LsCatch), LsCatch);
            // On success LsReturn holds the procedure's message text, not a code.
            Assert.Equal("Status changed to Approved", LsReturn);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_memberappl_updatestatus");
            Assert.Equal("AP0001", LobjSent["@application_ref"]);
            Assert.Equal("APR", LobjSent["@statusid"]);
            Assert.Equal("<main><charges><row><charge_code><![CDATA[ENT]]></charge_code><charge_amount>5000</charge_amount><amount>4000</amount>"
                + "<remarks><![CDATA[Entrance]]></remarks><row_id>1</row_id></row></charges></main>", LobjSent["@xml_status_fee_details"]);
        }

        [Fact]
        public void IndividualApplicationIsCreatedWithItsFeesAndItsPhotoTakesTheProfileId()
        {
            // A unique temp folder for each run. The trailing separator matters because the photo
            // paths are built by concatenating the folder and the file name.
            string LsFolder = Path.Combine(Path.GetTempPath(), "members-a-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(LsFolder);
            try
            {
                // The uploaded file is named upload_17.jpg. Once Create gets profile 1201 back,
                // the file must exist as 1201_Photo.jpg and no longer under the upload name.
                File.WriteAllText(LsFolder + "upload_17.jpg", "photo");
                Applications LobjApp = ValidApplication();
                LobjApp.IMAGE_SERVER_PATH = LsFolder;
                LobjApp.IMAGE_URL = "upload_17.jpg";
                LobjApp.SIGNATURE_URL = "sign.png";
                string LsReturn = "", LsCatch = "";

                // Using LsReturn plus LsCatch as the message shows either a refusal code or a
                // caught error.
                Assert.True(LobjApp.Create(StandIn.ConfigPath, "P0001", Fees(), FeeDetails("GOLD"), ref LsReturn, ref LsCatch), LsReturn + LsCatch);

                Assert.Equal("AP0001", LobjApp.REFERENCE_NO);
                Assert.Equal(1201, LobjApp.PROFILE_ID);
                Assert.True(File.Exists(LsFolder + "1201_Photo.jpg"));
                Assert.False(File.Exists(LsFolder + "upload_17.jpg"));
                Dictionary<string, string> LobjSent = StandIn.LastCall("clb_member_appl_create");
                Assert.Equal("Rao", LobjSent["@name_last"]);
                Assert.Equal("P0001", LobjSent["@working_property_id"]);
                // Fee params XML: property and membership type in CDATA, a delink value N that the
                // test never sets, and row_id 1.
                Assert.Equal("<main><params><row><property_id><![CDATA[P0001]]></property_id><mem_type_id><![CDATA[GOLD]]></mem_type_id>"
                    + "<delink><![CDATA[N]]></delink><row_id>1</row_id></row></params></main>", LobjSent["@xml_Fee_parm"]);
                Assert.Contains("<fee_type><![CDATA[ENT]]></fee_type><period_id><![CDATA[1]]></period_id><amount><![CDATA[5000]]></amount>", LobjSent["@xml_fee_details"]);
            }
            finally
            {
                // Removes the folder and any photo written into it, whether the test passes or
                // fails.
                Directory.Delete(LsFolder, true);
            }
        }

        [Fact]
        public void IndividualApplicationUpdateSendsItsFeesAndDropsAPhotoResetToDefault()
        {
            string LsFolder = Path.Combine(Path.GetTempPath(), "members-a-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(LsFolder);
            try
            {
                // A profile photo already exists before Update runs.
                File.WriteAllText(LsFolder + "1201_Photo.jpg", "photo");
                Applications LobjApp = ValidApplication();
                LobjApp.REFERENCE_NO = "AP0001";
                LobjApp.PROFILE_ID = 1201;
                LobjApp.IMAGE_SERVER_PATH = LsFolder;
                // Setting IMAGE_URL to default.png makes Update delete the existing
                // 1201_Photo.jpg.
                LobjApp.IMAGE_URL = "default.png";
                LobjApp.SIGNATURE_URL = "sign.png";
                string LsReturn = "", LsCatch = "";

                Assert.True(LobjApp.Update(StandIn.ConfigPath, "P0001", Fees(), FeeDetails("GOLD"), ref LsReturn, ref LsCatch), LsReturn + LsCatch);

                Assert.False(File.Exists(LsFolder + "1201_Photo.jpg"));
                Dictionary<string, string> LobjSent = StandIn.LastCall("clb_member_appl_update");
                Assert.Equal("AP0001", LobjSent["@application_ref"]);
                // Update sends the paid amount in the fee details XML as CDATA text.
                Assert.Contains("<paid_amount><![CDATA[5000]]></paid_amount>", LobjSent["@xml_fee_details"]);
            }
            finally
            {
                Directory.Delete(LsFolder, true);
            }
        }

        [Fact]
        public void IndividualApplicationLoadsIntoTheDialog()
        {
            Applications LobjApp = new Applications();
            LobjApp.REFERENCE_NO = "AP0001";
            LobjApp.USER_ID = "U01";
            DataSet LdsDialog = null;
            string LsCatch = "";

            Assert.True(LobjApp.FetchDialogRecordsOnLoad(StandIn.ConfigPath, "P0001", ref LdsDialog, ref LsCatch), LsCatch);

            // Table names are checked by position: index 5 is clublist and index 14 is
            // MembershipType.
            Assert.Equal("clublist", LdsDialog.Tables[5].TableName);
            Assert.Equal("MembershipType", LdsDialog.Tables[14].TableName);
            // Besides filling the DataSet, the load sets PROFILE_ID, the names, the date of birth,
            // CORPORATE_NAME and CAPABILITY_FEE on the object.
            Assert.Equal(1201, LobjApp.PROFILE_ID);
            Assert.Equal("Asha", LobjApp.FIRST_NAME);
            Assert.Equal(new DateTime(1980, 5, 1), LobjApp.DATE_OF_BIRTH);
            Assert.Equal("Rao Holdings", LobjApp.CORPORATE_NAME);
            Assert.Equal("Y", LobjApp.CAPABILITY_FEE);
            Assert.Equal("AP0001", StandIn.LastCall("clb_membersappl_applicationdlgonload")["@application_ref"]);
        }

        [Fact]
        public void CorporateApplicationLoadsIntoTheDialog()
        {
            Applications LobjApp = new Applications();
            LobjApp.REFERENCE_NO = "AP0002";
            DataSet LdsDialog = null;
            string LsCatch = "";

            Assert.True(LobjApp.FetchDialogCorpRecordsOnLoad(StandIn.ConfigPath, "P0001", ref LdsDialog, ref LsCatch), LsCatch);

            // The corporate dialog load fills PROFILE_ID, DEFAULT_CONTACT_TYPE and both GST fields
            // on the object.
            Assert.Equal(1301, LobjApp.PROFILE_ID);
            Assert.Equal("Office", LobjApp.DEFAULT_CONTACT_TYPE);
            Assert.Equal("27ABCDE1234F1Z5", LobjApp.GST_REGNO);
            Assert.Equal("Y", LobjApp.GST_INSTALL);
            Assert.Equal("AP0002", StandIn.LastCall("clb_corpappl_applicationdlgonload")["@application_ref"]);
        }

        [Fact]
        public void CorporateApplicationIsCreatedAndUpdatedWithItsProfileType()
        {
            Applications LobjApp = ValidCorporate();
            PropertyMembershipTypes[] LarrMemProp = { new PropertyMembershipTypes { PROPERTY_ID = "P0001", MEMBERSHIP_TYPE = "CORP" } };
            string LsReturn = "", LsCatch = "";

            // Corporate create takes property membership types instead of fee calculation params.
            // It sends PROFILE_TYPE as @profile_type and both lists as XML.
            Assert.True(LobjApp.CreateCorpApplication(StandIn.ConfigPath, "P0001", LarrMemProp, FeeDetails("CORP"), ref LsReturn, ref LsCatch), LsReturn + LsCatch);
            Assert.Equal("AP0002", LobjApp.REFERENCE_NO);
            Assert.Equal(1301, LobjApp.PROFILE_ID);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_corpapplication_create");
            Assert.Equal("CORP", LobjSent["@profile_type"]);
            Assert.Equal("Rao Holdings", LobjSent["@name"]);
            Assert.Contains("<mem_type_id><![CDATA[CORP]]></mem_type_id>", LobjSent["@xml_Membershiptype_properties"]);
            Assert.Contains("<fx_code><![CDATA[INR]]></fx_code>", LobjSent["@xml_Feetype_properties"]);

            // Update reuses the REFERENCE_NO that the create above set, so it has to run after the
            // create.
            Assert.True(LobjApp.UpdateCorpApplication(StandIn.ConfigPath, "P0001", LarrMemProp, FeeDetails("CORP"), ref LsReturn, ref LsCatch), LsReturn + LsCatch);
            LobjSent = StandIn.LastCall("clb_corpapplication_update");
            Assert.Equal("AP0002", LobjSent["@application_ref"]);
            Assert.Equal("CORP", LobjSent["@profile_type"]);
        }

        [Fact]
        public void SubListsComeByApplicationReference()
        {
            Applications LobjApp = new Applications();
            LobjApp.REFERENCE_NO = "AP0001";
            DataSet LdsIdentity = null, LdsNominee = null, LdsDependent = null, LdsAddress = null;
            string LsCatch = "";

            // All four lists are selected by REFERENCE_NO alone; none of them takes a property
            // argument.
            Assert.True(LobjApp.FetchIdentityList(StandIn.ConfigPath, ref LdsIdentity, ref LsCatch), LsCatch);
            Assert.True(LobjApp.FetchNomineeList(StandIn.ConfigPath, ref LdsNominee, ref LsCatch), LsCatch);
            Assert.True(LobjApp.FetchDependentList(StandIn.ConfigPath, ref LdsDependent, ref LsCatch), LsCatch);
            Assert.True(LobjApp.FetchAddressList(StandIn.ConfigPath, ref LdsAddress, ref LsCatch), LsCatch);

            Assert.Equal("ABCDE1234F", LdsIdentity.Tables["IdentityList"].Rows[0]["identity_no"]);
            Assert.Equal("Ravi Rao", LdsNominee.Tables["NomineeList"].Rows[0]["nominee_name"]);
            Assert.Equal("Mira Rao", LdsDependent.Tables["DependentList"].Rows[0]["dependent_name"]);
            Assert.Equal("H", LdsAddress.Tables["AddressTypeList"].Rows[0]["address_type"]);
            Assert.Equal("AP0001", StandIn.LastCall("clb_membersappl_applicationidentity")["@application_ref"]);
            Assert.Equal("AP0001", StandIn.LastCall("clb_membersappl_applicationaddress")["@application_ref"]);
        }

        [Fact]
        public void PaymentsScreenLoadsTheApplicationAndItsSalesman()
        {
            Applications LobjApp = new Applications();
            LobjApp.REFERENCE_NO = "AP0001";
            DataSet LdsPayments = null;
            string LsCatch = "";

            // The payments load also sets SALES_MAN, SALESMAN_ID and MEMBER_START on the object.
            Assert.True(LobjApp.FetchPaymentsRecordsOnLoad(StandIn.ConfigPath, ref LdsPayments, ref LsCatch), LsCatch);

            Assert.Equal("5000", LdsPayments.Tables["FeesDetails"].Rows[0]["amount"]);
            Assert.Equal("Ravi", LobjApp.SALES_MAN);
            Assert.Equal("S01", LobjApp.SALESMAN_ID);
            Assert.Equal(new DateTime(2024, 4, 1), LobjApp.MEMBER_START);
            Assert.Equal("AP0001", StandIn.LastCall("clb_member_fetchpaymentsrecordsOnLoad")["@application_ref"]);
        }

        [Fact]
        public void NomineeClubsComeForTheCorporate()
        {
            Applications LobjApp = new Applications();
            LobjApp.CORPORATEID = "C1301";
            LobjApp.USER_ID = "U01";
            DataSet LdsClubs = null;
            string LsCatch = "";

            // CORPORATEID is sent as @member_id.
            Assert.True(LobjApp.FetchNomineePropertyOnLoad(StandIn.ConfigPath, "P0001", ref LdsClubs, ref LsCatch), LsCatch);

            Assert.Equal("Lakeview Club", LdsClubs.Tables["clublist"].Rows[0]["property_name"]);
            Assert.Equal("C1301", StandIn.LastCall("clb_membersappl_nomineepropertydetails")["@member_id"]);
        }

        [Fact]
        public void PropertyRecordsAndFeesNameTheirTables()
        {
            Applications LobjApp = new Applications();
            DataSet LdsProperty = null, LdsFees = null;
            string LsCatch = "";

            Assert.True(LobjApp.FetchPropertyRecords(StandIn.ConfigPath, "P0001", ref LdsProperty, ref LsCatch), LsCatch);
            // The first three tables carry the names Category, PaymentMode and Occupation, in that
            // order.
            Assert.Equal(new[] { "Category", "PaymentMode", "Occupation" }, new[] { LdsProperty.Tables[0].TableName, LdsProperty.Tables[1].TableName, LdsProperty.Tables[2].TableName });

            // The fee params go as XML in @xml_params, and the total comes back in the TotalAmount
            // table.
            Assert.True(LobjApp.FetchFeesDetails(StandIn.ConfigPath, Fees(), ref LdsFees, ref LsCatch), LsCatch);
            Assert.Equal("5000", LdsFees.Tables["TotalAmount"].Rows[0]["total"]);
            Assert.Contains("<mem_type_id><![CDATA[GOLD]]></mem_type_id>", StandIn.LastCall("clb_application_fetchFeeclubwise")["@xml_params"]);
        }

        [Fact]
        public void ValidatorRefusesEachBadFieldWithItsCode()
        {
            // Each key is the code expected when its action breaks one field of a valid
            // application. The 1900 value gives 038 for the application date and 378 for the date
            // of birth. The literal text Last Name gives 032, MOBILE NUMBER gives 377 and a lone
            // space in ADDRESS_ONE gives 376. An empty email gives 045 and one without an @ gives
            // 363. A date of birth of tomorrow gives 162. An anniversary of tomorrow gives 163,
            // one before the date of birth gives 383, and one on it gives 676.
            List<KeyValuePair<string, Action<Applications>>> LobjCases = new List<KeyValuePair<string, Action<Applications>>>
            {
                new KeyValuePair<string, Action<Applications>>("038", A => A.APPLICATION_DATE = Convert.ToDateTime("01Jan1900")),
                new KeyValuePair<string, Action<Applications>>("032", A => A.LAST_NAME = "Last Name"),
                new KeyValuePair<string, Action<Applications>>("033", A => A.FIRST_NAME = ""),
                new KeyValuePair<string, Action<Applications>>("375", A => A.ADDRESS_TYPE = ""),
                new KeyValuePair<string, Action<Applications>>("376", A => A.ADDRESS_ONE = " "),
                new KeyValuePair<string, Action<Applications>>("377", A => A.CONTACTNO = "MOBILE NUMBER"),
                new KeyValuePair<string, Action<Applications>>("045", A => A.EMAIL_ID = ""),
                new KeyValuePair<string, Action<Applications>>("363", A => A.EMAIL_ID = "asha.club"),
                new KeyValuePair<string, Action<Applications>>("378", A => A.DATE_OF_BIRTH = Convert.ToDateTime("01Jan1900")),
                new KeyValuePair<string, Action<Applications>>("162", A => A.DATE_OF_BIRTH = DateTime.Today.AddDays(1)),
                new KeyValuePair<string, Action<Applications>>("163", A => A.DATE_OF_ANNIVERSARY = DateTime.Today.AddDays(1)),
                new KeyValuePair<string, Action<Applications>>("383", A => A.DATE_OF_ANNIVERSARY = new DateTime(1979, 1, 1)),
                new KeyValuePair<string, Action<Applications>>("676", A => A.DATE_OF_ANNIVERSARY = new DateTime(1980, 5, 1)),
                new KeyValuePair<string, Action<Applications>>("379", A => A.OCCUPATION = "")
            };
            // The call count is taken before the cases. Comparing it at the end shows that no
            // refused create reached any procedure.
            int LiCalls = StandIn.Calls(null);
            foreach (KeyValuePair<string, Action<Applications>> LobjCase in LobjCases)
            {
                Applications LobjApp = ValidApplication();
                // The case's action breaks its one field before Create runs.
                LobjCase.Value(LobjApp);
                string LsReturn = "", LsCatch = "";
                Assert.False(LobjApp.Create(StandIn.ConfigPath, "P0001", Fees(), FeeDetails("GOLD"), ref LsReturn, ref LsCatch));
                Assert.Equal(LobjCase.Key, LsReturn);
            }

            string LsFeeReturn = "", LsFeeCatch = "";
            // Fee checks: an empty array gives 017, a row without PROPERTY_ID gives 018, and a row
            // without MEMBERSHIP_TYPE gives 019.
            Assert.False(ValidApplication().Create(StandIn.ConfigPath, "P0001", new FeeCalculationParams[0], FeeDetails("GOLD"), ref LsFeeReturn, ref LsFeeCatch));
            Assert.Equal("017", LsFeeReturn);
            Assert.False(ValidApplication().Create(StandIn.ConfigPath, "P0001", new[] { new FeeCalculationParams { MEMBERSHIP_TYPE = "GOLD" } }, FeeDetails("GOLD"), ref LsFeeReturn, ref LsFeeCatch));
            Assert.Equal("018", LsFeeReturn);
            Assert.False(ValidApplication().Create(StandIn.ConfigPath, "P0001", new[] { new FeeCalculationParams { PROPERTY_ID = "P0001" } }, FeeDetails("GOLD"), ref LsFeeReturn, ref LsFeeCatch));
            Assert.Equal("019", LsFeeReturn);

            Applications LobjCorp = ValidCorporate();
            LobjCorp.PROPERTY_NAME = "";
            Assert.False(LobjCorp.CreateCorpApplication(StandIn.ConfigPath, "P0001", new[] { new PropertyMembershipTypes { PROPERTY_ID = "P0001", MEMBERSHIP_TYPE = "CORP" } }, FeeDetails("CORP"), ref LsFeeReturn, ref LsFeeCatch));
            Assert.Equal("012", LsFeeReturn);
            Assert.Equal(LiCalls, StandIn.Calls(null));
        }

        [Fact]
        public void SaveRefusedByTheProcedureGivesItsErrorCode()
        {
            string LsReturn = "", LsCatch = "";
            // The answer carries error_code 384 with return_status 0. Create returns false, passes
            // the code through LsReturn and leaves LsCatch empty, which separates a refusal from
            // an exception.
            StandIn.WithAnswer("clb_member_appl_create", "<NewDataSet><Output><application_ref></application_ref><profileid>0</profileid><error_code>384</error_code><return_status>0</return_status></Output></NewDataSet>", () =>
            {
                Assert.False(ValidApplication().Create(StandIn.ConfigPath, "P0001", Fees(), FeeDetails("GOLD"), ref LsReturn, ref LsCatch));
            });
            Assert.Equal("384", LsReturn);
            Assert.Equal("", LsCatch);
        }

        [Fact]
        public void MissingProcedureGivesSqlServersMessage()
        {
            DataSet LdsList = null;
            string LsCatch = "";

            // FetchPropertyList returns false and puts the database error in LsCatch; the message
            // names the procedure that could not be found.
            Assert.False(new Applications().FetchPropertyList(StandIn.ConfigPath, ref LdsList, ref LsCatch));

            Assert.StartsWith("Could not find stored procedure 'clb_memberappl_fetchpropertylist'.", LsCatch);
        }
    }
}
