/*
 * Tests Member's browse, lookup, dialog, profile, AR id, dependent, address, credit, image,
 * refund, RFID, stored-value card, portal mail and log methods, plus the private ValidateRecord.
 * Each test sets the properties a method reads, calls it with the config path and property code,
 * and compares the named result tables and the procedure parameters recorded by StandIn. Create,
 * Update and MemberImport are expected to stop at a licence refusal inside WebHost.Run without
 * calling their procedures. The field rules those methods check are therefore reached through the
 * Validate helper, which invokes ValidateRecord by reflection on a member that passes every rule
 * except the one being changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersB
{
    public class MemberTests
    {
        [Fact]
        public void SearchAndLookupsSendTheFiltersAndNameTheirTables()
        {
            Member LobjMember = new Member();
            LobjMember.MEMBER_ID = "M1001";
            LobjMember.MEMBER_NAME = "Asha";
            LobjMember.PROFILE_TYPE = "I";
            LobjMember.TERM_ID = "T-17";
            // SEARCHKEY names the search category and SEARCHVALUE is sent as @search_category_val.
            LobjMember.SEARCHKEY = "CITY";
            LobjMember.SEARCHVALUE = "Pune";
            DataSet LdsOnLoad = null, LdsList = null, LdsProperty = null, LdsCategory = null, LdsMulti = null, LdsType = null, LdsFees = null, LdsOther = null;
            string LsReturn = "", LsCatch = "";

            // The eight calls share one LsCatch, so the empty check after them covers every call.
            Assert.True(LobjMember.FetchBrowserRecordsOnLoad(StandIn.ConfigPath, "P0001", ref LdsOnLoad, ref LsCatch));
            Assert.True(LobjMember.FetchBrowserList(StandIn.ConfigPath, "P0001", ref LdsList, ref LsReturn, ref LsCatch));
            Assert.True(LobjMember.FetchPropertyRecords(StandIn.ConfigPath, "P0001", ref LdsProperty, ref LsCatch));
            // The membership type argument "GOLD" reaches clb_fetch_categories as
            // @membership_type.
            Assert.True(LobjMember.FetchCategories(StandIn.ConfigPath, "P0001", "A", "GOLD", ref LdsCategory, ref LsCatch));
            Assert.True(LobjMember.FetchMultiPropertyDetails(StandIn.ConfigPath, "P0001", ref LdsMulti, ref LsCatch));
            Assert.True(LobjMember.FetchMembershipID(StandIn.ConfigPath, "P0001", ref LdsType, ref LsCatch));
            // This fetch takes no property code argument.
            Assert.True(LobjMember.FetchPropMemFeeslistforPayBal(StandIn.ConfigPath, ref LdsFees, ref LsCatch));
            Assert.True(LobjMember.FetchMemberOtherDetails(StandIn.ConfigPath, "P0001", "GOLD", "M1001", "U01", "E", ref LdsOther, ref LsCatch));

            // An empty LsCatch after all eight calls means none of them recorded an error.
            Assert.Equal("", LsCatch);
            // HAS_CODE, PROXYNO_LABEL and BLOCK_INDV are filled as side effects of the browse and
            // lookup calls.
            Assert.Equal("Y", LobjMember.HAS_CODE);
            Assert.Equal("Proxy", LobjMember.PROXYNO_LABEL);
            Assert.Equal("Y", LobjMember.BLOCK_INDV);
            Assert.Equal("ECS", LdsOnLoad.Tables["bankpaymethods"].Rows[0]["pay_method"]);
            Assert.Equal("Asha Rao", LdsList.Tables["BrowserList"].Rows[0]["name"]);
            Assert.Equal("CASH", LdsProperty.Tables["PaymentMode"].Rows[0]["payment_mode"]);
            Assert.Equal("Engineer", LdsProperty.Tables["Occupation"].Rows[0]["occupation_desc"]);
            Assert.Equal("Active", LdsCategory.Tables["Info"].Rows[0]["description"]);
            Assert.Equal("P0002", LdsMulti.Tables["multipropertydetails"].Rows[0]["property_id"]);
            Assert.Equal("CORP", LdsType.Tables["Memshiptype"].Rows[0]["membership_type"]);
            Assert.Equal("5000", LdsFees.Tables["PropMemFeeslistforPayBal"].Rows[0]["amount"]);
            Assert.Equal("Blue", LdsOther.Tables[0].Rows[0]["field_value"]);
            // The browse filters come from properties: MEMBER_ID as @memberid, PROFILE_TYPE as
            // @profiletype and TERM_ID as @term_id.
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_fetchbrwrecords");
            Assert.Equal("M1001", LobjCall["@memberid"]);
            Assert.Equal("I", LobjCall["@profiletype"]);
            Assert.Equal("T-17", LobjCall["@term_id"]);
            Assert.Equal("Pune", LobjCall["@search_category_val"]);
            Assert.Equal("GOLD", StandIn.LastCall("clb_fetch_categories")["@membership_type"]);
        }

        [Fact]
        public void DialogOfANewMemberAndAProfileCopyLoadTheirSettingsAndTheProfile()
        {
            Member LobjMember = new Member();
            LobjMember.USER_ID = "U01";
            // MODE "A" together with an empty copy-profile argument loads the dialog for a new
            // member.
            LobjMember.MODE = "A";
            DataSet LdsDialog = null, LdsProfile = null;
            string LsCatch = "";

            Assert.True(LobjMember.FetchDialogRecordsOnLoad(StandIn.ConfigPath, "P0001", "", ref LdsDialog, ref LsCatch), LsCatch);
            // The empty third argument is sent as "0" for @cprofile_id.
            Assert.Equal("0", StandIn.LastCall("clb_members_dlgonload")["@cprofile_id"]);
            // Tables are named by position; index 34 is named, so the dialog answer has at least
            // 35 tables.
            Assert.Equal("defaultnation", LdsDialog.Tables[8].TableName);
            Assert.Equal("BillingAndMailing", LdsDialog.Tables[34].TableName);
            // Settings such as the corporate name, dual AR id, auto-member flag, id length limit
            // and blacklist status are copied into properties.
            Assert.Equal("Acme Ltd", LobjMember.CORPORATE_NAME);
            Assert.Equal("AR77", LobjMember.DUAL_ARID);
            Assert.Equal("Y", LobjMember.AUTOMEMBER);
            // MEMIDCHAR_LIMIT is an int, parsed from the answer.
            Assert.Equal(7, LobjMember.MEMIDCHAR_LIMIT);
            Assert.Equal("BLCK", LobjMember.BLACKLIST_STATUS_ID);

            // PROFILE_ID must be set before the profile load, which sends it as "501".
            LobjMember.PROFILE_ID = 501;
            Assert.True(LobjMember.FetchProfileRecordsOnLoad(StandIn.ConfigPath, "P0001", "MEM", ref LdsProfile, ref LsCatch), LsCatch);
            Assert.Equal("501", StandIn.LastCall("clb_membersappl_ProfileDetailsonload")["@profile_id"]);
            Assert.Equal("Rao", LobjMember.LAST_NAME);
            Assert.Equal("asha@club.in", LobjMember.EMAIL_ID);
            // Dates from the answer are parsed into DateTime properties, including VALIED_TILL and
            // ACTIVE_DATE.
            Assert.Equal(new DateTime(1980, 5, 1), LobjMember.DATE_OF_BIRTH);
            Assert.Equal(new DateTime(2027, 3, 31), LobjMember.VALIED_TILL);
            Assert.Equal(new DateTime(2024, 4, 1), LobjMember.ACTIVE_DATE);
            Assert.Equal("Occupation", LdsProfile.Tables[3].TableName);
        }

        [Fact]
        public void CreateUpdateAndImportStopAtTheLicenceRefusal()
        {
            // Each procedure's call count is taken before the run so the checks after it can show
            // that none was called.
            int LiCreate = StandIn.Calls("clb_member_individual_create");
            int LiUpdate = StandIn.Calls("clb_member_individual_update");
            int LiImport = StandIn.Calls("clb_member_data_import");

            string LsResult = WebHost.Run(() =>
            {
                Member LobjMember = new Member();
                LobjMember.LAST_NAME = "Rao";
                string LsReturn = "", LsCatch = "", LsText = "";
                DataSet LdsOut = null;
                List<object> LobjErrors = new List<object>();
                // Create, Update and MemberImport share LdsOut and LsCatch; LsReturn is cleared
                // after each so every part holds only its own message.
                LsText += LobjMember.Create(StandIn.ConfigPath, "P0001", ref LsReturn, ref LdsOut, ref LsCatch) + "\n" + LsReturn + "\n";
                LsReturn = "";
                LsText += LobjMember.Update(StandIn.ConfigPath, "P0001", ref LsReturn, ref LdsOut, ref LsCatch) + "\n" + LsReturn + "\n";
                LsReturn = "";
                LsText += LobjMember.MemberImport(StandIn.ConfigPath, "P0001", "U01", "MEM01", "<main/>", ref LsReturn, ref LsCatch, ref LobjErrors, ref LdsOut) + "\n" + LsReturn;
                return LsText;
            });

            string[] LarrParts = LsResult.Split('\n');
            // The even parts are the bool results as text and the odd parts the return messages,
            // which must all equal the first licence message.
            Assert.Equal("False", LarrParts[0]);
            Assert.Equal("False", LarrParts[2]);
            Assert.Equal("False", LarrParts[4]);
            Assert.Contains("LICENSE", LarrParts[1]);
            Assert.Equal(LarrParts[1], LarrParts[3]);
            Assert.Equal(LarrParts[1], LarrParts[5]);
            Assert.Equal(LiCreate, StandIn.Calls("clb_member_individual_create"));
            Assert.Equal(LiUpdate, StandIn.Calls("clb_member_individual_update"));
            Assert.Equal(LiImport, StandIn.Calls("clb_member_data_import"));
        }

        [Fact]
        public void ArIdIsUpdatedAndItsXmlFetched()
        {
            Member LobjMember = new Member();
            LobjMember.PROFILE_ID = 501;
            string LsReturn = "", LsCatch = "";
            DataSet LdsXml = null;

            // The AR id, status and user are arguments, while the profile id comes from PROFILE_ID
            // and is sent as "501".
            Assert.True(LobjMember.UpdateMemberARID(StandIn.ConfigPath, "P0001", "AR501", "ACTV", "U01", ref LsReturn, ref LsCatch));
            // GetXmlForARID takes the profile id as an int and the property code as its last
            // argument; its member id argument is sent as @newmemseqid.
            Assert.True(LobjMember.GetXmlForARID(StandIn.ConfigPath, 501, "M1001", "U01", ref LsReturn, ref LdsXml, ref LsCatch, "P0001"));

            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_updatemember_ar_id");
            Assert.Equal("501", LobjCall["@profile_id"]);
            Assert.Equal("AR501", LobjCall["@ar_id"]);
            Assert.Equal("ACTV", LobjCall["@membership_status"]);
            Assert.Equal("M1001", StandIn.LastCall("clb_member_fetchdataforarid")["@newmemseqid"]);
            // The XML comes back over several rows of one column, and the second row holds
            // "</ar>".
            Assert.Equal("</ar>", LdsXml.Tables[0].Rows[1]["xml"]);
        }

        [Fact]
        public void DependentsOfAMemberAreListed()
        {
            Member LobjMember = new Member();
            // A plain numeric id is tried first and "M1001" after it; both reach the procedures
            // unchanged.
            LobjMember.MEMBER_ID = "1001";
            DataSet LdsList = null, LdsDependents = null;
            string LsCatch = "";

            // The string argument differs per method: "1" for the dependent list and "2" for the
            // dependents, which is sent as @callfrom.
            Assert.True(LobjMember.FetchMemDependentList(StandIn.ConfigPath, "P0001", "1", ref LdsList, ref LsCatch), LsCatch);
            Assert.True(LobjMember.FetchMemberDependents(StandIn.ConfigPath, "P0001", "2", ref LdsDependents, ref LsCatch), LsCatch);

            Assert.Equal("Ravi Rao", LdsList.Tables["DependentList"].Rows[0]["name"]);
            Assert.Equal("M1001-1", LdsDependents.Tables[0].Rows[0]["member_id"]);
            Assert.Equal("1001", StandIn.LastCall("clb_profile_memberDetailsDependent")["@member_id"]);
            LobjMember.MEMBER_ID = "M1001";
            Assert.True(LobjMember.FetchMemDependentList(StandIn.ConfigPath, "P0001", "1", ref LdsList, ref LsCatch), LsCatch);
            Assert.True(LobjMember.FetchMemberDependents(StandIn.ConfigPath, "P0001", "2", ref LdsDependents, ref LsCatch), LsCatch);
            Assert.Equal("M1001", StandIn.LastCall("clb_profile_memberDetailsDependent")["@member_id"]);
            Assert.Equal("M1001", StandIn.LastCall("clb_fetch_dependent_list")["@member_id"]);
            Assert.Equal("2", StandIn.LastCall("clb_fetch_dependent_list")["@callfrom"]);
        }

        [Fact]
        public void AddressAndCreditAmountAreFetchedForTheWholePropertyCode()
        {
            Member LobjMember = new Member();
            LobjMember.PROFILE_ID = 501;
            LobjMember.ADDRESS_TYPE = "H";
            LobjMember.MEMBERSHIP_TYPE = "GOLD";
            // START_DATE is sent as @start_date; the check uses StartsWith and so ignores the time
            // part.
            LobjMember.START_DATE = new DateTime(2025, 4, 1);
            DataSet LdsAddress = null, LdsCredit = null;
            string LsCatch = "";

            Assert.True(LobjMember.FetchAddress(StandIn.ConfigPath, "P0001", ref LdsAddress, ref LsCatch), LsCatch);
            Assert.True(LobjMember.FetchCreditAmount(StandIn.ConfigPath, "P0001", ref LdsCredit, ref LsCatch), LsCatch);

            // The address type is read from ADDRESS_TYPE and sent as @address_type.
            Assert.Equal("Pune", LdsAddress.Tables["Address"].Rows[0]["city"]);
            Assert.Equal("5000", LdsCredit.Tables["credit_allowed"].Rows[0]["credit_allowed"]);
            Assert.Equal("H", StandIn.LastCall("clb_profile_fetchAddress")["@address_type"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_fetchCreditAmount");
            // The whole property code "P0001" is sent as @property_id.
            Assert.Equal("P0001", LobjCall["@property_id"]);
            Assert.StartsWith("2025-04-01", LobjCall["@start_date"]);
        }

        [Fact]
        public void ProfileImageNamesAreReadAndAnImageNameIsUpdated()
        {
            Member LobjMember = new Member();
            DataSet LdsImages = null;
            string LsCatch = "";

            // FetchProfileImageNames takes every value as an argument, with the profile id as a
            // string.
            Assert.True(LobjMember.FetchProfileImageNames(StandIn.ConfigPath, "P0001", "T1", "U01", "P", "501", ref LdsImages, ref LsCatch), LsCatch);
            // updateProfileImage returns only a bool and runs an SQL update on profile_image_link
            // instead of a procedure, so its call is recorded under that table name with the
            // statement under "SQL".
            Assert.True(LobjMember.updateProfileImage(StandIn.ConfigPath, "501", "P", "501_Photo.png"));

            Assert.Equal("501_Photo.jpg", LdsImages.Tables[0].Rows[0]["image_file_name"]);
            Assert.Equal("P0001", StandIn.LastCall("clb_fetch_members_profile_imageNames")["@property_id"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("profile_image_link");
            Assert.Contains("update corpprofiledb..profile_image_link", LobjCall["SQL"]);
            Assert.Equal("501_Photo.png", LobjCall["@image_file_name"]);
            Assert.Equal("501", LobjCall["@profile_id"]);
        }

        [Fact]
        public void ReactivationChargesResignationRefundAndItsSaving()
        {
            Member LobjMember = new Member();
            LobjMember.MEMBER_ID = "M1001";
            LobjMember.USER_ID = "U01";
            LobjMember.MODE = "R";
            LobjMember.RESG_REF_DOC_NO = "D9";
            LobjMember.RESG_REF_REMARKS = "Moving abroad for work";
            DataSet LdsCharges = null, LdsRefund = null, LdsSaved = null;
            string LsReturn = "";

            // These three methods return their error text through LsReturn, which is why it is the
            // Assert message.
            Assert.True(LobjMember.FetchReactivationCharges(StandIn.ConfigPath, "P0001", ref LdsCharges, ref LsReturn), LsReturn);
            // The resign date stays the text "31Mar2026" when sent as @resign_date, unlike
            // FetchPostProcess, which converts its dates.
            Assert.True(LobjMember.FetchResignationRefund(StandIn.ConfigPath, "31Mar2026", "P0001", ref LdsRefund, ref LsReturn), LsReturn);
            // SaveRefund takes the amount as the string "800"; the remarks come from
            // RESG_REF_REMARKS and the member from MEMBER_ID.
            Assert.True(LobjMember.SaveRefund(StandIn.ConfigPath, "31Mar2026", "800", "P0001", ref LdsSaved, ref LsReturn), LsReturn);

            Assert.Equal("1200", LdsCharges.Tables["Summary"].Rows[0]["total"]);
            Assert.Equal("SUBS", LdsCharges.Tables["Details"].Rows[0]["charge"]);
            Assert.Equal("DEPO", LdsRefund.Tables["Details"].Rows[0]["fee_type"]);
            Assert.Equal("31Mar2026", StandIn.LastCall("clb_resign_refundamount")["@resign_date"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_save_memberrefunds");
            Assert.Equal("800", LobjCall["@refund_amount"]);
            Assert.Equal("Moving abroad for work", LobjCall["@remarks"]);
            Assert.Equal("M1001", LobjCall["@member_id"]);
        }

        [Fact]
        public void ResignationRefundWithAnErrorCodeIsRefused()
        {
            Member LobjMember = new Member();
            DataSet LdsRefund = null;
            string LsReturn = "";

            // An Output table with error_code 512 makes the method return false and copy the code
            // into LsReturn.
            StandIn.WithAnswer("clb_resign_refundamount", "<NewDataSet><Output><error_code>512</error_code></Output></NewDataSet>", () =>
                Assert.False(LobjMember.FetchResignationRefund(StandIn.ConfigPath, "31Mar2026", "P0001", ref LdsRefund, ref LsReturn)));

            Assert.Equal("512", LsReturn);
        }

        [Fact]
        public void FacilityTemplatesAreBrowsedForTheGivenProperty()
        {
            Member LobjMember = new Member();
            DataSet LdsTemplates = null;
            string LsCatch = "";

            // The DataSet argument comes before the property code here; the template id is sent as
            // "0".
            Assert.True(LobjMember.LoadTemplateDetails(StandIn.ConfigPath, ref LdsTemplates, "P0001", ref LsCatch), LsCatch);

            Assert.Equal("Pool", LdsTemplates.Tables["facilitydetails"].Rows[0]["facility_template_name"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_settings_fetchfacilitytemplatebrw");
            Assert.Equal("P0001", LobjCall["@property"]);
            Assert.Equal("0", LobjCall["@facility_template_id"]);
        }

        [Fact]
        public void FoXmlLogCarriesThePropertyOfTheMember()
        {
            Member LobjMember = new Member();
            LobjMember.PROPERTY_ID = "P0001";
            // BUISINESS_DATE is spelled as the property is named and is sent in the form
            // yyyy-MM-dd HH:mm:ss.
            LobjMember.BUISINESS_DATE = new DateTime(2026, 3, 5);
            LobjMember.SOURCE = "MEMBER";
            LobjMember.DATA = "<member id='M1001'/>";
            LobjMember.DESC = "ADD";

            // FO_XML_LOG takes only the config path; the property code comes from PROPERTY_ID.
            Assert.True(LobjMember.FO_XML_LOG(StandIn.ConfigPath));

            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_FOXMLLog");
            Assert.Equal("P0001", LobjCall["@property_id"]);
            Assert.Equal("<member id='M1001'/>", LobjCall["@data"]);
            Assert.Equal("2026-03-05 00:00:00", LobjCall["@business_date"]);
        }

        [Fact]
        public void RfidCardIsLinkedReadAndLogged()
        {
            Member LobjMember = new Member();
            RFIDResponse LobjCard = new RFIDResponse();
            LobjCard.CardNumber = "04A1B2C3";

            // Saving links the card number from RFIDResponse to the profile id given as a string.
            Assert.True(LobjMember.saveRFIDForProfile(LobjCard, "501", StandIn.ConfigPath, "P0001"));
            Assert.True(LobjMember.getRFIDForProfile("04A1B2C3", StandIn.ConfigPath, "P0001"));
            // writeRFIDLog returns nothing, so it is checked only through the parameters recorded
            // for clb_rfid_log.
            LobjMember.writeRFIDLog("P0001", "04A1B2C3", "M1001", "U01", StandIn.ConfigPath);

            Assert.Equal("501", StandIn.LastCall("clb_add_rfid_to_profile")["@profile_id"]);
            Assert.Equal("04A1B2C3", StandIn.LastCall("clb_add_rfid_to_profile")["@rfid_card_no"]);
            Assert.Equal("04A1B2C3", StandIn.LastCall("clb_read_rfid_to_profile")["@rfid_card_no"]);
            Assert.Equal("M1001", StandIn.LastCall("clb_rfid_log")["@member_id"]);
        }

        [Fact]
        public void StoredValueCardIsLinkedAndTheEInvoiceLogRead()
        {
            Member LobjMember = new Member();
            // getSVCardLog takes no config path, so the connection string is loaded through
            // CoreCommon before the calls.
            CoreCommon.GetConnectionString(StandIn.ConfigPath);
            DataSet LdsLog = null;

            Assert.True(LobjMember.saveSVCard(StandIn.ConfigPath, "M1001", "SV7788", "P0001", "U01", "LN", "SV"));
            Assert.True(LobjMember.getSVCardLog("P0001", new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), "SVC", ref LdsLog));

            Assert.Equal("SV7788", StandIn.LastCall("clb_create_sv_card_link")["@sv_card_no"]);
            // The end date is sent as @date_to in the form yyyy-MM-dd HH:mm:ss.
            Assert.Equal("2026-03-31 00:00:00", StandIn.LastCall("clb_get_einvoice_log")["@date_to"]);
            Assert.Equal("M1001", LdsLog.Tables[0].Rows[0]["member_id"]);
        }

        [Fact]
        public void MemberPortalMailTemplateIsSaved()
        {
            // The connection string is loaded first, as for the stored-value card calls.
            CoreCommon.GetConnectionString(StandIn.ConfigPath);

            Assert.True(new Member().saveMemberPortalEmail(StandIn.ConfigPath, "P0001", "<p>Welcome</p>", "<members/>", "U01", "enc-link"));

            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_save_portal_mail");
            Assert.Equal("<p>Welcome</p>", LobjCall["@email_template"]);
            Assert.Equal("enc-link", LobjCall["@portal_link"]);
        }

        [Fact]
        public void UpdateOfArIdRefusedOrMissingIsReported()
        {
            Member LobjMember = new Member();
            string LsReturn = "", LsCatch = "";

            // Refusal("417") makes the update return false and leaves "417" in LsReturn.
            StandIn.WithAnswer("clb_profile_updatemember_ar_id", StandIn.Refusal("417"), () =>
                Assert.False(LobjMember.UpdateMemberARID(StandIn.ConfigPath, "P0001", "AR501", "ACTV", "U01", ref LsReturn, ref LsCatch)));
            Assert.Equal("417", LsReturn);

            // A null answer makes the procedure absent; the method returns false and passes the
            // SQL Server error text into LsCatch.
            StandIn.WithAnswer("clb_profile_updatemember_ar_id", null, () =>
                Assert.False(LobjMember.UpdateMemberARID(StandIn.ConfigPath, "P0001", "AR501", "ACTV", "U01", ref LsReturn, ref LsCatch)));
            Assert.StartsWith("Could not find stored procedure 'clb_profile_updatemember_ar_id'.", LsCatch);
        }

        [Fact]
        public void ValidatorRefusesEachBadFieldWithItsCode()
        {
            // A member built by the helper with no change must pass, giving an empty code string.
            Assert.Equal("", Validate(LobjMember => { }));
            // "Last Name" gives 032, the same code as an empty last name below, so this text
            // counts as no name.
            Assert.Equal("032", Validate(LobjMember => LobjMember.LAST_NAME = "Last Name"));
            Assert.Equal("375", Validate(LobjMember => LobjMember.ADDRESS_TYPE = ""));
            Assert.Equal("376", Validate(LobjMember => LobjMember.ADDRESS_ONE = ""));
            Assert.Equal("377", Validate(LobjMember => LobjMember.CONTACTNO = ""));
            // For a dependent, a missing contact number and e-mail are both accepted.
            Assert.Equal("", Validate(LobjMember => { LobjMember.CONTACTNO = ""; LobjMember.EMAIL_ID = ""; LobjMember.IS_DEPENDENT = "Y"; }));
            Assert.Equal("045", Validate(LobjMember => LobjMember.EMAIL_ID = ""));
            // An e-mail without an at sign gives 363, while an empty one gives 045.
            Assert.Equal("363", Validate(LobjMember => LobjMember.EMAIL_ID = "asha.club"));
            // 1900-01-01 counts as no date of birth and gives 378.
            Assert.Equal("378", Validate(LobjMember => LobjMember.DATE_OF_BIRTH = new DateTime(1900, 1, 1)));
            // A birth date of tomorrow gives 162; ACTIVE_DATE is moved to the day after so that
            // only the birth-date rule fails.
            Assert.Equal("162", Validate(LobjMember => { LobjMember.DATE_OF_BIRTH = DateTime.Today.AddDays(1); LobjMember.ACTIVE_DATE = DateTime.Today.AddDays(2); }));
            Assert.Equal("163", Validate(LobjMember => LobjMember.ANNIVERSARY = DateTime.Today.AddDays(1)));
            // Against the 1980-05-01 birth date, an anniversary before it gives 383 and one on the
            // same day gives 676.
            Assert.Equal("383", Validate(LobjMember => LobjMember.ANNIVERSARY = new DateTime(1979, 1, 1)));
            Assert.Equal("676", Validate(LobjMember => LobjMember.ANNIVERSARY = new DateTime(1980, 5, 1)));
            // The active date keeps the same pattern: before the birth date gives 683, the same
            // day 682.
            Assert.Equal("683", Validate(LobjMember => { LobjMember.ACTIVE_DATE = new DateTime(1979, 1, 1); }));
            Assert.Equal("682", Validate(LobjMember => LobjMember.ACTIVE_DATE = new DateTime(1980, 5, 1)));
            // Codes are joined with '|'; every last-billing date here falls before the 2024-04-01
            // active date, and each case includes 686 next to any birth-date code.
            Assert.Equal("685|686", Validate(LobjMember => LobjMember.LAST_BILLING = new DateTime(1979, 1, 1)));
            Assert.Equal("684|686", Validate(LobjMember => LobjMember.LAST_BILLING = new DateTime(1980, 5, 1)));
            Assert.Equal("686", Validate(LobjMember => LobjMember.LAST_BILLING = new DateTime(2023, 1, 1)));
            Assert.Equal("379", Validate(LobjMember => LobjMember.OCCUPATION = ""));
            Assert.Equal("020", Validate(LobjMember => LobjMember.MEMBERSHIP_TYPE = ""));
            Assert.Equal("408", Validate(LobjMember => LobjMember.STATUS_ID = ""));
            // 1900-01-01 counts as no date: 409 for the active date, 410 for the valid-till date.
            Assert.Equal("409", Validate(LobjMember => LobjMember.ACTIVE_DATE = new DateTime(1900, 1, 1)));
            Assert.Equal("410", Validate(LobjMember => LobjMember.VALIED_TILL = new DateTime(1900, 1, 1)));
            // A valid-till date of 2024-01-01, before the 2024-04-01 active date, gives 411.
            Assert.Equal("411", Validate(LobjMember => LobjMember.VALIED_TILL = new DateTime(2024, 1, 1)));
            // With the image flags set to "Y", a default image gives 769 and an empty signature
            // gives 770.
            Assert.Equal("769", Validate(LobjMember => { LobjMember.MEMPROFILEIMG = "Y"; LobjMember.IMAGE_URL = "default.png"; }));
            Assert.Equal("770", Validate(LobjMember => { LobjMember.MEMSIGNIMG = "Y"; LobjMember.SIGNATURE_URL = ""; }));
            // Several failures are all reported, joined in this order with '|'.
            Assert.Equal("032|375|376", Validate(LobjMember => { LobjMember.LAST_NAME = ""; LobjMember.ADDRESS_TYPE = ""; LobjMember.ADDRESS_ONE = ""; }));
        }

        /// <summary>The rules Create and Update check before their procedure (behind the licence here, so reached directly).</summary>
        private static string Validate(Action<Member> LobjBreak)
        {
            // Builds a member that passes every rule, lets the test change it, then runs the
            // private ValidateRecord and returns its code string.
            Member LobjMember = new Member();
            LobjMember.LAST_NAME = "Rao";
            LobjMember.ADDRESS_TYPE = "H";
            LobjMember.ADDRESS_ONE = "1 Club Road";
            LobjMember.IS_DEPENDENT = "N";
            LobjMember.CONTACTNO = "98450";
            LobjMember.EMAIL_ID = "asha@club.in";
            LobjMember.DATE_OF_BIRTH = new DateTime(1980, 5, 1);
            LobjMember.OCCUPATION = "01";
            LobjMember.MEMBERSHIP_TYPE = "GOLD";
            LobjMember.STATUS_ID = "ACTV";
            LobjMember.ACTIVE_DATE = new DateTime(2024, 4, 1);
            LobjMember.VALIED_TILL = new DateTime(2027, 3, 31);
            LobjBreak(LobjMember);
            // ValidateRecord's single parameter is passed by reference, and reflection writes the
            // codes back into LarrArgs[0].
            object[] LarrArgs = { "" };
            bool LbValid = (bool)typeof(Member).GetMethod("ValidateRecord", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(LobjMember, LarrArgs);
            // The bool result must agree with the code string: true only when no code was written.
            Assert.Equal(LbValid, (string)LarrArgs[0] == "");
            return (string)LarrArgs[0];
        }
    }
}
