/*
 * Drives MemberShipType through its browse, load and save paths, plus one real file for field
 * info. Loads fill named DataSet tables and copy values onto the instance, such as NAME, YEAR,
 * AR_INSTALL and AYC_FLAG, so later saves read state left by earlier calls as well as properties
 * the test sets. The type save writes plain-value XML, while the fee save wraps every value,
 * row_id included, in CDATA; both use one row per list item with a 1-based row_id. Guards are
 * tested too: an empty fee start date, a blank NAME and a refused duplicate check each make the
 * call return false.
 */
using System;
using System.Data;
using System.IO;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class MemberShipTypeTests
    {
        [Fact]
        public void MembershipTypesBrowseLoadAndSaveWithTheirMappedListsAsXml()
        {
            MemberShipType LobjType = new MemberShipType { CODE = "LIFE", USER_CODE = "U01", MENU_ID = "M0402", TERM_ID = "T01" };
            DataSet LdsBrowse = null, LdsOnLoad = null, LdsRecord = null, LdsIdentity = null;
            string LsReturn = "", LsCatch = "";

            // FetchBrowserList takes the property and returns its rows in a BrowserList table.
            Assert.True(LobjType.FetchBrowserList(StandIn.ConfigPath, "P0001", ref LdsBrowse, ref LsReturn, ref LsCatch));
            Assert.Equal("Life", LdsBrowse.Tables["BrowserList"].Rows[0]["membership_type_desc"]);
            // FetchRecordsOnLoad sets AR_INSTALL and CAN_APPROVE_DISC on the instance.
            Assert.True(LobjType.FetchRecordsOnLoad(StandIn.ConfigPath, "P0001", ref LdsOnLoad, ref LsCatch));
            Assert.Equal("Y", LobjType.AR_INSTALL);
            Assert.Equal("Y", LobjType.CAN_APPROVE_DISC);
            Assert.True(LobjType.FetchIdentityList(StandIn.ConfigPath, "P0001", ref LdsIdentity, ref LsReturn, ref LsCatch));
            Assert.Equal("PAN", LdsIdentity.Tables["IdentityList"].Rows[0]["identity_type"]);

            // LoadRecords sends CODE as @code and copies the record onto the instance. YEAR holds
            // the number 99, while EXTENSION_PERIOD_IN_DAYS stays a string.
            Assert.True(LobjType.LoadRecords(StandIn.ConfigPath, "P0001", "U01", ref LdsRecord, ref LsCatch));
            Assert.Equal("", LsCatch);
            Assert.Equal("Life", LobjType.NAME);
            Assert.Equal(99, LobjType.YEAR);
            Assert.Equal("30", LobjType.EXTENSION_PERIOD_IN_DAYS);
            Assert.Equal("7", LdsRecord.Tables["FacilityTemplates"].Rows[0]["facility_template_id"]);
            Assert.Equal("LIFE", StandIn.LastCall("clb_settings_fetchMemberShipTypeDtls")["@code"]);

            // MODE and NAME are edited on the loaded instance, so the save sends the loaded values
            // plus these changes. @period_in_years 99 comes from the YEAR that the load set.
            LobjType.MODE = "U";
            LobjType.NAME = "Life member";
            // There are four lists: facility templates, fees, identities and rates, and each
            // becomes its own XML parameter.
            MemberShipList[] LarrFacilities = { new MemberShipList { TEMPLATE_ID = 7 } };
            MemberShipList[] LarrFees = { new MemberShipList { FEE = "SUB", PERIODOCITY = "M", AYC_FLAG = "N", AMOUNT = "1200", CASHPER_FLAG = "P", CASHPER_VALUE = "5", DISTRIBUTION = "1", ADMIN_CHARGE = "0", MIN_EXTENSION_AMOUNT = "0", FREEZE = "N" } };
            MemberShipList[] LarrIdentities = { new MemberShipList { IDENTITY = "PAN", IMAGE = "Y" } };
            MemberShipList[] LarrRates = { new MemberShipList { PROPERTY_ID = "P0001", MEMRATE = "RM", DEPRATE = "RD", GUESTRATE = "RG" } };
            // Besides saving, this call sets FEE_DESC and RET_CODE on the instance.
            Assert.True(LobjType.SaveRecord(StandIn.ConfigPath, "P0001", LarrFacilities, LarrFees, LarrIdentities, LarrRates, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            Assert.Equal("Subscription", LobjType.FEE_DESC);
            Assert.Equal("LIFE", LobjType.RET_CODE);
            var LobjCall = StandIn.LastCall("clb_settings_saveMemberShipTypedtls");
            Assert.Equal("Life member", LobjCall["@desc"]);
            Assert.Equal("99", LobjCall["@period_in_years"]);
            Assert.Equal("5000", LobjCall["@credit_allowed"]);
            Assert.Equal("30", LobjCall["@extension_period_in_days"]);
            // TEMPLATE_ID 7 is written as plain text, and the type save uses no CDATA anywhere.
            Assert.Equal("<main><facility><row><facility_template_id>7</facility_template_id><row_id>1</row_id></row></facility></main>", LobjCall["@xml_facility"]);
            // Tag names differ from property names: PERIODOCITY becomes periodicity, CASHPER_FLAG
            // becomes cash_disc_flag, DISTRIBUTION becomes dist_seq and MIN_EXTENSION_AMOUNT
            // becomes extension_min_amount.
            Assert.Equal("<main><fee><row><fee_type>SUB</fee_type><periodicity>M</periodicity><ayc_flag>N</ayc_flag><amount>1200</amount><cash_disc_flag>P</cash_disc_flag><cash_disc_value>5</cash_disc_value>"
                + "<dist_seq>1</dist_seq><admin_charge>0</admin_charge><extension_min_amount>0</extension_min_amount><freeze>N</freeze><row_id>1</row_id></row></fee></main>", LobjCall["@xml_fee"]);
            Assert.Equal("<main><Identity><row><identity_type>PAN</identity_type><img_reqd>Y</img_reqd><row_id>1</row_id></row></Identity></main>", LobjCall["@xml_identity"]);
            Assert.Equal("<main><Rate><row><property_Id>P0001</property_Id><member_rate_code>RM</member_rate_code><dependent_rate_code>RD</dependent_rate_code><guest_rate_code>RG</guest_rate_code><row_id>1</row_id></row></Rate></main>", LobjCall["@xml_rate"]);

            // An empty extension period is sent as the literal text NULL rather than an empty
            // string. LsCatch serves as the assert message so any error text shows up if the save
            // fails.
            LobjType.EXTENSION_PERIOD_IN_DAYS = "";
            Assert.True(LobjType.SaveRecord(StandIn.ConfigPath, "P0001", LarrFacilities, LarrFees, LarrIdentities, LarrRates, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("NULL", StandIn.LastCall("clb_settings_saveMemberShipTypedtls")["@extension_period_in_days"]);
        }

        [Fact]
        public void FacilitiesFeesAndRatesOfATypeLoadAndItsFeesSaveForAPeriod()
        {
            // CODE supplies the type for calls such as LoadFacility and LoadMemRate that take no
            // code argument.
            MemberShipType LobjType = new MemberShipType { CODE = "LIFE", DEP_SUBSCRIPTION = "N" };
            DataSet LdsFacility = null, LdsFees = null, LdsFeeDates = null, LdsRates = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjType.LoadFacility(StandIn.ConfigPath, "P0001", ref LdsFacility, ref LsCatch));
            Assert.Equal("Pool and gym", LdsFacility.Tables["Facility"].Rows[0]["description"]);
            // LoadMemFess also copies AYC_FLAG onto the instance. The start date may gain a time
            // part on its way to @start_date, so only its prefix is checked.
            Assert.True(LobjType.LoadMemFess(StandIn.ConfigPath, "P0001", "LIFE", "2026-04-01", "", "U", ref LdsFees, ref LsCatch));
            Assert.Equal("1200", LdsFees.Tables["MemFees"].Rows[0]["amount"]);
            Assert.Equal("Y", LobjType.AYC_FLAG);
            Assert.StartsWith("2026-04-01", StandIn.LastCall("clb_settings_fetchmembershiptypeFeesdtl_onload")["@start_date"]);
            // A start date, an end date and a flag narrow this load, and its rows land in a table
            // that is also named MemFees.
            Assert.True(LobjType.LoadMemFessDates(StandIn.ConfigPath, "P0001", "LIFE", "2026-04-01", "2027-03-31", "A", ref LdsFeeDates, ref LsCatch));
            Assert.Equal("SUB", LdsFeeDates.Tables["MemFees"].Rows[0]["fee_type"]);
            Assert.True(LobjType.LoadMemRate(StandIn.ConfigPath, "P0001", ref LdsRates, ref LsCatch));
            Assert.Equal("RM", LdsRates.Tables["MemRate"].Rows[0]["member_rate_code"]);

            // The empty cash discount strings are kept and come out as empty CDATA sections.
            MemberShipList[] LarrFees = { new MemberShipList { FEE = "SUB", PERIODOCITY = "Y", AYC_FLAG = "N", AMOUNT = "12000", CASHPER_FLAG = "", CASHPER_VALUE = "", DISTRIBUTION = "1", ADMIN_CHARGE = "100",
                MIN_EXTENSION_AMOUNT = "0", MEMBERSHIP_STATUS = "AC", FAMILY_FLAG = "N", FEECOUNT = "1" } };
            Assert.True(LobjType.SaveMembershipFeesRecord(StandIn.ConfigPath, "P0001", "LIFE", "2026-04-01", "2027-03-31", "U01", "A", "N", LarrFees, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_saveMemberShipType_fees");
            Assert.Equal("LIFE", LobjCall["@membership_type_code"]);
            Assert.StartsWith("2027-03-31", LobjCall["@end_date"]);
            // An empty start date makes the fee save return false. LobjCall was captured before
            // this attempt, so the next assert still checks the XML of the successful save.
            Assert.False(LobjType.SaveMembershipFeesRecord(StandIn.ConfigPath, "P0001", "LIFE", "", "2027-03-31", "U01", "A", "N", LarrFees, ref LsReturn, ref LsCatch));
            // Worked case: every value is wrapped in CDATA, so row_id 1 appears as <![CDATA[1]]>,
            // and FAMILY_FLAG and FEECOUNT appear as family_flg and fee_count.
            Assert.Equal("<main><fee><row><fee_type><![CDATA[SUB]]></fee_type><periodicity><![CDATA[Y]]></periodicity><ayc_flag><![CDATA[N]]></ayc_flag><amount><![CDATA[12000]]></amount>"
                + "<cash_disc_flag><![CDATA[]]></cash_disc_flag><cash_disc_value><![CDATA[]]></cash_disc_value><dist_seq><![CDATA[1]]></dist_seq><admin_charge><![CDATA[100]]></admin_charge>"
                + "<extension_min_amount><![CDATA[0]]></extension_min_amount><membership_status><![CDATA[AC]]></membership_status><family_flg><![CDATA[N]]></family_flg><fee_count><![CDATA[1]]></fee_count>"
                + "<row_id><![CDATA[1]]></row_id></row></fee></main>", LobjCall["@xml_fee"]);
        }

        [Fact]
        public void VisitLimitsLoadAndSaveTheirListsAsXml()
        {
            MemberShipType LobjType = new MemberShipType { CODE = "LIFE", MODE = "U", USER_CODE = "U01" };
            DataSet LdsVisits = null;
            string LsReturn = "", LsCatch = "";

            // The visit limits come back in a table that is also named MemFees.
            Assert.True(LobjType.LoadMemVisitLimit(StandIn.ConfigPath, "P0001", ref LdsVisits, ref LsCatch));
            Assert.Equal("W", LdsVisits.Tables["MemFees"].Rows[0]["unitm"]);

            // Member limits use the _M fields, while the date-ranged limits use the _D fields
            // together with FROM_DATE and TO_DATE.
            MemberShipList[] LarrLimits = { new MemberShipList { PROPERTY_ID = "P0001", CNTR_M = 4, UNIT_M = "W", WEEKCNT_M = 3, WEEKENDCNT_M = 1, TOTAL_M = 4, PRORATA_FLGM = "N", FREEZE = "N" } };
            MemberShipList[] LarrDates = { new MemberShipList { PROPERTY_ID = "P0001", CNTR_D = 2, WEEKCNT_D = 1, WEEKENDCNT_D = 1, TOTAL_D = 2, PRORATA = 0, FROM_DATE = "01Dec2026", TO_DATE = "31Dec2026" } };
            Assert.True(LobjType.SaveRecord_VisitRestrictions(StandIn.ConfigPath, "P0001", LarrLimits, LarrDates, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_settings_saveMemberVisitRestrict");
            Assert.Equal("<main><visitm><row><property_Id>P0001</property_Id><countm>4</countm><unitm>W</unitm><weekm>3</weekm><weekendm>1</weekendm><totalm>4</totalm><proratam>N</proratam><freezem>N</freezem><row_id>1</row_id></row></visitm></main>", LobjCall["@xml_visitm"]);
            // Dated rows carry <freezem>N</freezem> even though LarrDates sets no FREEZE, and
            // their from and to dates appear as fromd and todatem.
            Assert.Equal("<main><visitd><row><property_Id>P0001</property_Id><countd>2</countd><weekd>1</weekd><weekendd>1</weekendd><totald>2</totald><proratad>0</proratad><fromd>01Dec2026</fromd><todatem>31Dec2026</todatem><freezem>N</freezem><row_id>1</row_id></row></visitd></main>", LobjCall["@xml_visitd"]);
        }

        [Fact]
        public void DiscountTemplatesOfMembersAndDependentsAreApproved()
        {
            // CODE carries a trailing space, yet the dependent approval sends LIFE, so the code is
            // trimmed before it is sent.
            MemberShipType LobjType = new MemberShipType { CODE = "LIFE ", MEMBER = "DM", DEPENDENT = "DD", USER_CODE = "U01", MENU_ID = "M0402" };
            string LsReturn = "", LsCatch = "";

            // MEMBER goes to @discount_template_member and DEPENDENT to
            // @discount_template_dependent, each in its own approval call.
            Assert.True(LobjType.SaveApproveMembersDiscounts(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("DM", StandIn.LastCall("clb_settings_saveApproveMemberDiscount")["@discount_template_member"]);
            Assert.True(LobjType.SaveApproveDependentDiscounts(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            var LobjCall = StandIn.LastCall("clb_settings_saveApproveDependentDiscount");
            Assert.Equal("DD", LobjCall["@discount_template_dependent"]);
            Assert.Equal("LIFE", LobjCall["@code"]);
        }

        [Fact]
        public void OtherInfoFieldsSaveLoadAndReadTheirFieldFile()
        {
            MemberShipType LobjType = new MemberShipType { CODE = "LIFE" };
            DataSet LdsInfo = null, LdsFields = new DataSet();
            string LsReturn = "", LsCatch = "";
            // fieldSize is left empty, and the save sends it as 0.
            MembershipTypeOtherInfo LobjField = new MembershipTypeOtherInfo { fieldCode = "BLOOD", dataType = "TEXT", fieldListMasterFlag = "N", fieldValue = "", isMandatory = "Y", fieldSize = "", fieldDescription = "Blood group", linkedMaster = "" };

            // The save runs with mode I, while the load below passes U.
            Assert.True(LobjType.SaveMembershipTypeOtherInfo(StandIn.ConfigPath, "P0001", "LIFE", "U01", "I", LobjField, ref LsReturn, ref LsCatch));
            var LobjCall = StandIn.LastCall("clb_save_membership_type_other_info");
            Assert.Equal("0", LobjCall["@field_size"]);
            Assert.Equal("Blood group", LobjCall["@field_description"]);
            Assert.True(LobjType.LoadMembershipTypeOtherInfo(StandIn.ConfigPath, "P0001", "LIFE", "BLOOD", "U", ref LdsInfo, ref LsCatch));
            Assert.Equal("Blood group", LdsInfo.Tables[0].Rows[0]["field_description"]);

            // LoadMembershipTypeFieldInfo takes a file path where other calls take the config
            // path, and it is given an existing DataSet rather than null. The one field element in
            // the file becomes a field table.
            string LsFile = Path.Combine(Path.GetTempPath(), "webclub-settingsa-fields.xml");
            File.WriteAllText(LsFile, "<NewDataSet><field><field_code>BLOOD</field_code></field></NewDataSet>");
            Assert.True(LobjType.LoadMembershipTypeFieldInfo(LsFile, "P0001", "LIFE", ref LdsFields, ref LsCatch));
            Assert.Equal("BLOOD", LdsFields.Tables["field"].Rows[0]["field_code"]);
        }

        [Fact]
        public void DuplicateCheckAndRequiredDescriptionGuardTheSave()
        {
            MemberShipType LobjType = new MemberShipType { NAME = "Life" };
            string LsReturn = "", LsCatch = "";

            // CheckDuplicate sends NAME as @desc and returns true when the procedure accepts it.
            Assert.True(LobjType.CheckDuplicate(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("Life", StandIn.LastCall("clb_settings_Membershiptype_CheckDuplicate")["@desc"]);
            // Inside WithAnswer the procedure answers with refusal 010, so CheckDuplicate returns
            // false and puts 010 into LsReturn, where it stays after the block.
            StandIn.WithAnswer("clb_settings_Membershiptype_CheckDuplicate", StandIn.Refusal("010"), () =>
            {
                Assert.False(LobjType.CheckDuplicate(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            });
            Assert.Equal("010", LsReturn);

            // LsReturn is cleared so the value seen next can only come from the save's own guard.
            LsReturn = "";
            // A whitespace-only NAME counts as missing: SaveRecord returns false, sets LsReturn to
            // 356 and leaves LsCatch empty, even though all four lists are empty.
            LobjType.NAME = " ";
            Assert.False(LobjType.SaveRecord(StandIn.ConfigPath, "P0001", new MemberShipList[0], new MemberShipList[0], new MemberShipList[0], new MemberShipList[0], ref LsReturn, ref LsCatch));
            Assert.Equal("356", LsReturn);
            Assert.Equal("", LsCatch);
        }
    }
}
