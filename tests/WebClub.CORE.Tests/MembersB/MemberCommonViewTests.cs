/*
 * Tests that MemberCommon's package, discount, enquiry-browser, member-view, registration, enquiry
 * and dependent-ID methods send the right parameters to their stored procedures and map the
 * answers into named tables or properties. Each test builds a fresh MemberCommon, sets only the
 * properties the method under test reads, and calls it with the config path and property code
 * "P0001". It then checks both the data that came back and the parameters that StandIn.LastCall
 * reports for the procedure by name. The methods report failure through their bool result and
 * leave the error text in the catch string, so each Assert.True passes LsCatch as its message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersB
{
    public class MemberCommonViewTests
    {
        [Fact]
        public void PackagesAreListedAndFrozenWithTheirXml()
        {
            // MemberCommon carries its request state in properties rather than arguments; TERM_ID
            // and CALLER_FLAG set here reappear as @term_id and @caller on the package procedure
            // checked below.
            MemberCommon LobjCommon = new MemberCommon();
            LobjCommon.PROFILE_ID = 501;
            LobjCommon.USER_CODE = "U01";
            LobjCommon.TERM_ID = "T-17";
            LobjCommon.CALLER_FLAG = "FRZ";
            // One package entry; FreezeRecord turns each array element into one row element of
            // @xml_pack.
            PackageList LobjPack = new PackageList();
            LobjPack.PACKID = "PK1";
            LobjPack.MEMID = "M1001";
            DataSet LdsPackages = null;
            string LsReturn = "", LsCatch = "";

            // The fetch comes first and fills LdsPackages through the ref argument, which starts
            // as null.
            Assert.True(LobjCommon.FetchMempackages(StandIn.ConfigPath, "P0001", ref LdsPackages, ref LsCatch), LsCatch);
            // FreezeRecord is recorded under clb_profile_deleteMemberPackages, so the freeze goes
            // through that procedure with the packages as XML.
            Assert.True(LobjCommon.FreezeRecord(StandIn.ConfigPath, "P0001", new[] { LobjPack }, ref LsReturn, ref LsCatch), LsCatch);

            // The result table is addressed by the name "PackageList", so the method must rename
            // the procedure's default table.
            Assert.Equal("PK1", LdsPackages.Tables["PackageList"].Rows[0]["pack_id"]);
            Assert.Equal("P0001", StandIn.LastCall("clb_profile_fetchMemberPackages")["@property_id"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_deleteMemberPackages");
            // Expected XML for one package: main, pack, then one row holding pack_id, member_id
            // and row_id, with row_id numbered from 1 for the first element.
            Assert.Equal("<main><pack><row><pack_id>PK1</pack_id><member_id>M1001</member_id><row_id>1</row_id></row></pack></main>", LobjCall["@xml_pack"]);
            Assert.Equal("T-17", LobjCall["@term_id"]);
            Assert.Equal("FRZ", LobjCall["@caller"]);
        }

        [Fact]
        public void DiscountScreenLoadsTheTemplates()
        {
            MemberCommon LobjCommon = new MemberCommon();
            LobjCommon.PROFILE_ID = 501;
            string LsCatch = "";

            // This method fills properties of the object instead of a DataSet, so the checks read
            // MemberCommon directly.
            Assert.True(LobjCommon.FetchMemDiscountOnLoad(StandIn.ConfigPath, "P0001", ref LsCatch), LsCatch);

            Assert.Equal("DM1", LobjCommon.MEMBER_DISCOUNT_TEMPLATE);
            Assert.Equal("DD1", LobjCommon.DEPENDENT_DISCOUNT_TEMPLATE);
            // MEMBER_ID is overwritten with a display form: a leading space and the id in
            // brackets, exactly " (M1001)".
            Assert.Equal(" (M1001)", LobjCommon.MEMBER_ID);
        }

        [Fact]
        public void EnquiryBrowserSendsTheFilters()
        {
            MemberCommon LobjCommon = new MemberCommon();
            LobjCommon.MEMBER_NAME = "Asha";
            LobjCommon.AGE = 45;
            LobjCommon.GENDER = "F";
            LobjCommon.MULTI = "Blue";
            DataSet LdsOnLoad = null, LdsList = null;
            string LsReturn = "", LsCatch = "";

            // The on-load call sets HAS_CODE as a side effect and also returns lookup tables such
            // as Status.
            Assert.True(LobjCommon.FetchBrowserRecordsOnLoad(StandIn.ConfigPath, "P0001", ref LdsOnLoad, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.FetchBrowserList(StandIn.ConfigPath, "P0001", ref LdsList, ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("Y", LobjCommon.HAS_CODE);
            Assert.Equal("ACTV", LdsOnLoad.Tables["Status"].Rows[0]["status_id"]);
            Assert.Equal("BLCK", LdsList.Tables["BlackListId"].Rows[0]["blacklist_id"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_fetchMemEnqueryBrw");
            // The integer AGE 45 is sent as the text "45", and MULTI goes out as @field_value.
            Assert.Equal("45", LobjCall["@age"]);
            Assert.Equal("Blue", LobjCall["@field_value"]);
        }

        [Fact]
        public void MemberViewLoadsTheProfileAndItsDetails()
        {
            MemberCommon LobjCommon = new MemberCommon();
            LobjCommon.MEMBER_ID = "M1001";
            LobjCommon.SOURCE_ID = "EQ";
            LobjCommon.DEPARTMENT_ID = "FO";
            DataSet LdsDiscount = null, LdsRate = null, LdsDependent = null, LdsFacility = null, LdsVisit = null, LdsCharges = null;
            string LsCatch = "", LsAmount = "";
            bool LbMainEntity = false;

            // LoadRecords fills the profile properties and two ref outputs: a main-entity flag and
            // an amount string formatted with two decimals, "1250.00".
            Assert.True(LobjCommon.LoadRecords(StandIn.ConfigPath, "P0001", ref LsCatch, ref LbMainEntity, ref LsAmount), LsCatch);
            // SOURCE_ID is sent as @source.
            Assert.Equal("EQ", StandIn.LastCall("clb_profile_memberviewdtls")["@source"]);
            Assert.Equal("Asha Rao", LobjCommon.MEMBER_NAME);
            Assert.Equal(new DateTime(2027, 3, 31), LobjCommon.MEMBER_UPTO);
            Assert.Equal("B-12", LobjCommon.FLAT_NO);
            Assert.True(LobjCommon.FACILITY_AVAIL_FOR_THE_DAY);
            Assert.True(LbMainEntity);
            Assert.Equal("1250.00", LsAmount);

            Assert.True(LobjCommon.LoadDiscount(StandIn.ConfigPath, "P0001", ref LdsDiscount, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.LoadMemRate(StandIn.ConfigPath, "P0001", ref LdsRate, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.LoadDependent(StandIn.ConfigPath, "P0001", ref LdsDependent, ref LsCatch), LsCatch);
            // BUSINESS_DATE must be set before LoadFacility, which sends it as @business_date in
            // the form yyyy-MM-dd HH:mm:ss, giving "2025-03-14 00:00:00".
            LobjCommon.BUSINESS_DATE = new DateTime(2025, 3, 14);
            Assert.True(LobjCommon.LoadFacility(StandIn.ConfigPath, "P0001", ref LdsFacility, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.LoadMemVisit(StandIn.ConfigPath, "P0001", ref LdsVisit, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.AmountChargeDetails(StandIn.ConfigPath, "P0001", ref LdsCharges, ref LsCatch), LsCatch);
            Assert.Equal("10", LdsDiscount.Tables["Discount"].Rows[0]["discount"]);
            Assert.Equal("4000", LdsRate.Tables["MemRate"].Rows[0]["rate"]);
            Assert.Equal("Ravi Rao", LdsDependent.Tables["Dependent"].Rows[0]["dependent"]);
            Assert.Equal("POOL", LdsFacility.Tables["Facility"].Rows[0]["facility_id"]);
            Assert.Equal("3", LdsVisit.Tables["Visits"].Rows[0]["visits"]);
            Assert.Equal("1250.00", LdsCharges.Tables["amountChargeDetails"].Rows[0]["amount"]);
            // DEPARTMENT_ID reaches the facility procedure as @dept_code.
            Assert.Equal("FO", StandIn.LastCall("clb_profile_memberviewFacilitydtls")["@dept_code"]);
            Assert.Equal("2025-03-14 00:00:00", StandIn.LastCall("clb_profile_memberviewFacilitydtls")["@business_date"]);
            Assert.Equal("M1001", StandIn.LastCall("clb_fetch_memberchargedetails")["@member_id"]);
        }

        [Fact]
        public void MemberIsRegisteredFromTheView()
        {
            MemberCommon LobjCommon = new MemberCommon();
            LobjCommon.MEMBER_ID = "M1001";
            LobjCommon.MENUID = 12;
            LobjCommon.USER_CODE = "U01";
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjCommon.Register(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("001", LsReturn);
            Assert.Equal("12", StandIn.LastCall("clb_settings_saveMemberViewRegister")["@menu_id"]);
        }

        [Fact]
        public void MemberEnquiryLoadsTheMemberAndNamesItsTables()
        {
            MemberCommon LobjCommon = new MemberCommon();
            // The padded id checks trimming: the procedure must receive "M1001" without the
            // spaces.
            LobjCommon.MEMBER_ID = " M1001 ";
            LobjCommon.DEPARTMENT_ID = "FO";
            DataSet LdsEnquiry = null;
            string LsCatch = "";

            Assert.True(LobjCommon.GetMemberEnquiry(StandIn.ConfigPath, "P0001", ref LdsEnquiry, ref LsCatch), LsCatch);

            Assert.Equal("M1001", StandIn.LastCall("clb_profile_memberenquiry")["@member_id"]);
            Assert.Equal("Asha Rao", LobjCommon.MEMBER_NAME);
            // CREDITLIMIT is a double, so it is compared to 5000d.
            Assert.Equal(5000d, LobjCommon.CREDITLIMIT);
            // The sixth table, index 5, is named "Visits", so the method names its tables by
            // position.
            Assert.Equal("Visits", LdsEnquiry.Tables[5].TableName);

            // Reads the saved answer of the enquiry procedure and moves the anniversary element
            // out of its usual place into a new T0 element placed before T1.
            string LsUnmarried = System.IO.File.ReadAllText(System.IO.Path.Combine(StandIn.Answers, "clb_profile_memberenquiry.xml"))
                .Replace("<anniversary>2005-02-14</anniversary>", "").Replace("<T1>", "<T0><anniversary>2005-02-14</anniversary></T0><T1>");
            // WithAnswer runs the call with the altered answer for that one procedure only.
            StandIn.WithAnswer("clb_profile_memberenquiry", LsUnmarried, () =>
                Assert.True(LobjCommon.GetMemberEnquiry(StandIn.ConfigPath, "P0001", ref LdsEnquiry, ref LsCatch), LsCatch));
            // With no anniversary where the method reads it, ANNIVERSARY is set to
            // DateTime.MinValue instead of keeping the value from the first call.
            Assert.Equal(DateTime.MinValue, LobjCommon.ANNIVERSARY);
        }

        [Fact]
        public void NextDependentIdIsGenerated()
        {
            string LsExpected = "", LsCatch = "";

            // The primary profile id is passed as the int 501 and reaches the procedure as "501";
            // the generated id comes back through LsExpected.
            Assert.True(new MemberCommon().FetchDependentID_Expected(StandIn.ConfigPath, 501, "SPOU", "P0001", ref LsExpected, ref LsCatch));

            Assert.Equal("M1001-2", LsExpected);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_generate_dependent_id");
            Assert.Equal("501", LobjCall["@primary_profile_id"]);
            Assert.Equal("SPOU", LobjCall["@relation_type"]);
        }
    }
}
