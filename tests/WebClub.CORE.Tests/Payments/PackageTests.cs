/*
 * Exercises Package from settings: browsing, loading a package with its pricing, revenue and
 * facility templates, saving with pricing and templates as XML, working out a base amount, package
 * info text, bulk selling, and the refusal codes of SaveRecord. GymPackage builds a header whose
 * validity starts after its business date, and Price builds one pricing row. Each refusal case
 * changes a field from these. Refused asserts that SaveRecord returns false and gives back the
 * codes joined by "|".
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.Payments
{
    public class PackageTests
    {
        /// <summary>
        /// VALID_FROM lies after DateBusiness; moving it before gives code 689 in the refusal test.
        /// </summary>
        private static Package GymPackage()
        {
            Package LobjPkg = new Package();
            LobjPkg.MODE = "I";
            LobjPkg.CODE = "GYM";
            LobjPkg.NAME = "Gym Monthly";
            LobjPkg.LONG_DESCRIPTION = "Gym access";
            LobjPkg.VALID_FROM = new DateTime(2027, 1, 1);
            LobjPkg.VALID_TO = new DateTime(2027, 12, 31);
            LobjPkg.DateBusiness = new DateTime(2026, 12, 10);
            LobjPkg.TAX_INCLUSIVE = "I";
            LobjPkg.EXTENSIONPERIODINDAYS = "5";
            LobjPkg.CHARGE_CODE = "PK01";
            LobjPkg.RECURRING = "R";
            LobjPkg.PERIODICITY = "MO";
            LobjPkg.USER_CODE = "U06";
            return LobjPkg;
        }

        private static PackagePricing Price(string LsDescription, string LsPeriodicity, double LdblPrice)
        {
            // Every row uses PRICING_ID 1, MODE "I" and CHANGED "Y"; only the description,
            // periodicity and price vary.
            return new PackagePricing { PRICING_ID = 1, DESCRIPTION = LsDescription, SEASON_ID = "S1", PERIODICITY_ID = LsPeriodicity, MEMBERSHIP_TYPE = "IND", DEPENDENT_ALLOWED = "N", PRICE = LdblPrice, MODE = "I", CHANGED = "Y", ADMIN_CHARGE = "0", EXTENSION_CHARGE = "0" };
        }

        /// <summary>
        /// This one template array is shared by several tests, none of which changes it.
        /// </summary>
        private static readonly PackageFacilityTemplates[] Templates = { new PackageFacilityTemplates { TEMPLATE_ID = 3 } };

        private static string Refused(Package LobjPkg, PackagePricing[] LarrPrices, PackageFacilityTemplates[] LarrTemplates)
        {
            string LsReturn = "", LsCatch = "";
            Assert.False(LobjPkg.SaveRecord(StandIn.ConfigPath, "P0001", LarrPrices, LarrTemplates, ref LsReturn, ref LsCatch));
            return LsReturn;
        }

        [Fact]
        public void PackagesAreBrowsedByCodeAndName()
        {
            Package LobjPkg = new Package { CODE = "GY", NAME = "Gym", FOR_PROPERTY_ID = "P0001" };
            DataSet LdsList = new DataSet();
            string LsReturn = "", LsCatch = "";

            // CODE and NAME act as search text, sent as @search_code and @search_desc.
            Assert.True(LobjPkg.FetchBrowserList(StandIn.ConfigPath, "P0001", ref LdsList, ref LsReturn, ref LsCatch));

            Assert.Equal("GYM", LdsList.Tables["BrowserList"].Rows[0]["package_id"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_settings_fetchpackageBrw");
            Assert.Equal("GY", LobjCall["@search_code"]);
            Assert.Equal("Gym", LobjCall["@search_desc"]);
        }

        [Fact]
        public void PackageIsLoadedWithItsPricingRevenueAndTemplates()
        {
            Package LobjPkg = new Package { CODE = "GYM", USER_CODE = "U06" };
            DataSet LdsPkg = new DataSet(), LdsDetails = new DataSet();
            string LsCatch = "";

            // The user code is passed as an argument as well as set in USER_CODE; header fields
            // come back into the object's properties, and pricing and template rows into named
            // tables.
            Assert.True(LobjPkg.LoadRecords(StandIn.ConfigPath, "P0001", "U06", ref LdsPkg, ref LsCatch));
            Assert.Equal("Gym Monthly", LobjPkg.NAME);
            Assert.Equal(new DateTime(2026, 12, 31), LobjPkg.VALID_TO);
            Assert.Equal("5", LobjPkg.EXTENSIONPERIODINDAYS);
            Assert.Equal("INR", LobjPkg.DEFAULT_CURRENCY);
            Assert.Equal("1500", LdsPkg.Tables["Pricing"].Rows[0]["price"]);
            Assert.Equal("3", LdsPkg.Tables["FacilityTemplates"].Rows[0]["facility_template_id"]);
            Assert.Equal("GYM", StandIn.LastCall("clb_settings_fetchpackagedtls")["@package_code"]);

            // FetchPackageDetails takes the DataSet before the property id and returns both
            // pricing and revenue tables.
            Assert.True(LobjPkg.FetchPackageDetails(StandIn.ConfigPath, ref LdsDetails, "P0001", ref LsCatch));
            Assert.Equal("1500", LdsDetails.Tables["Pricing"].Rows[0]["price"]);
            Assert.Equal("1", LdsDetails.Tables["Revenue"].Rows[0]["revenue_id"]);
        }

        [Fact]
        public void PackageIsSavedWithItsPricingAndTemplatesAsXml()
        {
            Package LobjPkg = GymPackage();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjPkg.SaveRecord(StandIn.ConfigPath, "P0001", new[] { Price("Single", "MO", 1500) }, Templates, ref LsReturn, ref LsCatch), LsCatch + LsReturn);

            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_settings_savepackagedtls");
            // Each pricing value except pricing_id is wrapped in CDATA; the unset DELETE_FLAG is
            // sent as an empty CDATA, and 1500 is written without decimals.
            Assert.Equal("<main><price><row><pricing_id>1</pricing_id><pricing_desc><![CDATA[Single]]></pricing_desc><season_id><![CDATA[S1]]></season_id>"
                + "<periodicity_id><![CDATA[MO]]></periodicity_id><membership_type><![CDATA[IND]]></membership_type><dependent_allowed><![CDATA[N]]></dependent_allowed>"
                + "<price><![CDATA[1500]]></price><delete_flag><![CDATA[]]></delete_flag><mode><![CDATA[I]]></mode><changed><![CDATA[Y]]></changed>"
                + "<admin_charge><![CDATA[0]]></admin_charge><extension_charge><![CDATA[0]]></extension_charge><row_id>1</row_id></row></price></main>", LobjCall["@xml_price"]);
            Assert.Equal("<main><template><row><facility_template_id>3</facility_template_id><row_id>1</row_id></row></template></main>", LobjCall["@xml_templates"]);
            Assert.Equal("GYM", LobjCall["@package_id"].Trim());
            // EXTENSIONPERIODINDAYS is a string and goes through as "5"; VALID_FROM is sent in
            // yyyy-MM-dd HH:mm:ss form.
            Assert.Equal("5", LobjCall["@extension_period_in_days"]);
            Assert.Equal("2027-01-01 00:00:00", LobjCall["@start_date"]);
        }

        [Fact]
        public void BaseAmountIsWorkedOutFromThePrice()
        {
            Package LobjPkg = new Package { FOR_PROPERTY_ID = "P0001", TAX_INCLUSIVE = "I", PRICE = 1500 };
            string LsReturn = "", LsCatch = "";

            // The second argument is null here; the amount and the inclusive letter come from
            // PRICE and TAX_INCLUSIVE.
            Assert.True(LobjPkg.CalculateBaseAmount(StandIn.ConfigPath, null, ref LsReturn, ref LsCatch));

            // The result is read from the procedure: 1500 over 1271.19 is about 1.18.
            Assert.Equal(1271.19, LobjPkg.BASE_AMOUNT);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_settings_CalculateBaseAmount");
            Assert.Equal("1500", LobjCall["@amount"]);
            Assert.Equal("I", LobjCall["@inclusive"]);
        }

        [Fact]
        public void PackageInfoTextIsLoadedAndSaved()
        {
            Package LobjInfo = new Package { PKG_INFO_SEQNO = "4", CODE = "GYM", LONG_DESCRIPTION = "Gym access all day", FREEZE = "Y", MODE = "U", USER_CODE = "U06", MENU_ID = "MNU09", PKG_INFO_FROMDT = "1Jan2027", PKG_INFO_TODt = "31Dec2027" };
            DataSet LdsInfo = new DataSet();
            string LsNewSeq = "", LsReturn = "", LsCatch = "";

            // The sequence 4 and the letter "P" pick the info record, and the answer splits into
            // HeaderInfo and CanFreeze tables.
            Assert.True(LobjInfo.FetchPackageInfoDetl(StandIn.ConfigPath, "P0001", "U06", 4, "P", ref LdsInfo, ref LsCatch));
            Assert.Equal("Gym access all day", LdsInfo.Tables["HeaderInfo"].Rows[0]["pkg_desc"]);
            Assert.Equal("Y", LdsInfo.Tables["CanFreeze"].Rows[0]["can_freeze"]);
            Assert.Equal("4", StandIn.LastCall("clb_fetch_package_info")["@seq_no"]);

            // The new sequence comes back as a string through the last ref argument.
            Assert.True(LobjInfo.SavePackageInfo(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch, ref LsNewSeq));
            Assert.Equal("5", LsNewSeq);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_savePackageInfo_details");
            Assert.Equal("Gym access all day", LobjCall["@pkg_desc"]);
            Assert.Equal("U06", LobjCall["@frozen_by"]);
            Assert.Equal("U06", LobjCall["@modified_by"]);
            // With MODE "U" and FREEZE "Y", the user fills @modified_by and @frozen_by, while
            // @created_by stays empty.
            Assert.Equal("", LobjCall["@created_by"]);
        }

        [Fact]
        public void SellingPackagesToMembersStopsAtTheLicence()
        {
            // The call runs inside WebHost.Run, and the result and return text are joined into one
            // string so both can be checked outside.
            string LsResult = WebHost.Run(() =>
            {
                List<object> LobjErrors = new List<object>();
                DataSet LdsResult = new DataSet();
                string LsReturn = "", LsCatch = "";
                return new Package().SellPackageToMembers(StandIn.ConfigPath, "P0001", "U06", "MNU09", "T1", "<main/>", ref LsReturn, ref LsCatch, ref LobjErrors, ref LdsResult) + ":" + LsReturn;
            });

            // The sale fails with a return text containing LICENSE, and the bulk procedure is
            // never called.
            Assert.Matches("^False:.*LICENSE", LsResult);
            Assert.Equal(0, StandIn.Calls("clb_bulk_member_package_sel"));
        }

        [Fact]
        public void PackageIsRefusedWithTheCodeOfEachBadField()
        {
            PackagePricing[] LarrPrice = { Price("Single", "MO", 1500) };

            Package LobjHeader = GymPackage();
            LobjHeader.CODE = "";
            LobjHeader.NAME = "";
            LobjHeader.LONG_DESCRIPTION = new string('x', 1001);
            LobjHeader.VALID_TO = new DateTime(1900, 1, 1);
            // Blank code and name, a 1001-character description and a year-1900 VALID_TO together
            // give five codes, in the order the checks run.
            Assert.Equal("011|012|122|359|357", Refused(LobjHeader, LarrPrice, Templates));

            Package LobjNoStart = GymPackage();
            LobjNoStart.VALID_FROM = new DateTime(1900, 1, 1);
            // The same year-1900 value in VALID_FROM gives 358 alone.
            Assert.Equal("358", Refused(LobjNoStart, LarrPrice, Templates));

            Package LobjPast = GymPackage();
            LobjPast.VALID_FROM = new DateTime(2026, 12, 1);
            // A start that falls before DateBusiness gives 689.
            Assert.Equal("689", Refused(LobjPast, LarrPrice, Templates));

            // Empty pricing and template arrays each give their own code.
            Assert.Equal("614|640", Refused(GymPackage(), new PackagePricing[0], new PackageFacilityTemplates[0]));
            // A pricing row with no description, periodicity or price gives three codes; two rows
            // alike in description and periodicity give 610 even though their prices differ.
            Assert.Equal("691|334|609", Refused(GymPackage(), new[] { Price("", "", 0) }, Templates));
            Assert.Equal("610", Refused(GymPackage(), new[] { Price("Single", "MO", 1500), Price("Single", "MO", 1600) }, Templates));

            Package LobjOneTime = GymPackage();
            LobjOneTime.RECURRING = "O";
            PackagePricing LobjNoSeason = Price("Single", "MO", 1500);
            LobjNoSeason.SEASON_ID = "";
            // A one-time package whose only pricing row lacks a season gives 615.
            Assert.Equal("615", Refused(LobjOneTime, new[] { LobjNoSeason }, Templates));

            PackagePricing LobjDeleted = Price("Single", "MO", 1500);
            LobjDeleted.DELETE_FLAG = "Y";
            // A package whose only pricing row is flagged for deletion gives 641.
            Assert.Equal("641", Refused(GymPackage(), new[] { LobjDeleted }, Templates));
        }
    }
}
