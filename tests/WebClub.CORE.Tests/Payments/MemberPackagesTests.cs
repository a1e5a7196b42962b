/*
 * Exercises MemberPackages across its main steps: listing a member's packages, loading a sale
 * record, checking usage dates, saving a sale, flagging the FO transaction, reversing a sale, and
 * the refusals. CashSale builds a complete cash sale that passes the checks, and each refusal case
 * changes one thing from it so the returned codes can be tied to that change. Refused runs
 * SavePackageSales, asserts that it returns false, and hands back the ref return string, which
 * holds the codes joined by "|". Procedure parameters are read back from the recorded last call.
 * StandIn.WithAnswer swaps one procedure's answer for the length of a lambda.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.Payments
{
    public class MemberPackagesTests
    {
        /// <summary>
        /// Start and end cover the whole month, so the usage ranges built by Dates fall inside it;
        /// RECIEVED_AMOUNT 1500 matches PACKAGE_RATE 1500 for QUANTITY 1.
        /// </summary>
        private static MemberPackages CashSale()
        {
            MemberPackages LobjSale = new MemberPackages();
            LobjSale.MEMBER_ID = "M1004";
            LobjSale.PROPERTY_ID = "P0001";
            LobjSale.PACKAGE_ID = "GYM";
            LobjSale.PRICING_ID = 1;
            LobjSale.PERIODICITY_ID = "MO";
            LobjSale.PACKAGE_START_DATE = new DateTime(2026, 12, 1);
            LobjSale.PACKAGE_END_DATE = new DateTime(2026, 12, 31);
            LobjSale.PACKAGE_RATE = 1500;
            LobjSale.QUANTITY = 1;
            LobjSale.PAYMENT_MODE = "CASH";
            LobjSale.PAYMENT_DATE = new DateTime(2026, 12, 10);
            LobjSale.RECIEVED_AMOUNT = 1500;
            LobjSale.MODE = "N";
            LobjSale.USER_CODE = "U04";
            return LobjSale;
        }

        /// <summary>
        /// Builds a non-future usage range inside the sale's month; for example, Dates(11, 12)
        /// covers days 11 to 12.
        /// </summary>
        private static PackageUsageDates Dates(int LiFromDay, int LiToDay)
        {
            return new PackageUsageDates { FROM_DATE = new DateTime(2026, 12, LiFromDay), TO_DATE = new DateTime(2026, 12, LiToDay), FUTUREDATE = "N" };
        }

        private static string Refused(MemberPackages LobjSale, params PackageUsageDates[] LarrDates)
        {
            string LsReturn = "", LsCatch = "";
            // Both "N" flags are passed unchanged in every refusal case, so only the sale and the
            // dates decide the outcome.
            Assert.False(LobjSale.SavePackageSales(StandIn.ConfigPath, "P0001", LarrDates, "N", "N", ref LsReturn, ref LsCatch));
            return LsReturn;
        }

        [Fact]
        public void PackagesOfTheMemberAreListedWithTheirFacilities()
        {
            MemberPackages LobjPkg = new MemberPackages { MEMBER_ID = "M1004", USER_CODE = "U04" };
            DataSet LdsPkg = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjPkg.FetchPackageList(StandIn.ConfigPath, "P0001", ref LdsPkg, ref LsReturn, ref LsCatch));

            Assert.Equal("Gym Monthly", LdsPkg.Tables["PackageHdr"].Rows[0]["package_name"]);
            Assert.Equal("GY01", LdsPkg.Tables["PackageDtls"].Rows[0]["facility_id"]);
            // The member id is trimmed before comparing, so padding in the recorded value does not
            // matter.
            Assert.Equal("M1004", StandIn.LastCall("clb_member_fetchMemberPkgdtls")["@memberid"].Trim());
        }

        [Fact]
        public void SellingRecordLoadsThePackagePriceAndTaxForTheMember()
        {
            MemberPackages LobjSale = new MemberPackages { MEMBER_ID = "M1004", PACKAGE_ID = "GYM", PRICING_ID = 1, MODE = "N" };
            DataSet LdsSale = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjSale.FetchPackageSellingRecord(StandIn.ConfigPath, "P0001", ref LdsSale, ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("Gym Monthly", LobjSale.PACKAGE_NAME);
            Assert.Equal(new DateTime(2026, 12, 31), LobjSale.PACKAGE_END_DATE);
            // PRICE and NET_PRICE come from the answer: 1500 over 1271.19 is about 1.18, the same
            // pair CalculateBaseAmount yields in the package tests.
            Assert.Equal(1271.19, LobjSale.PRICE);
            Assert.Equal(1500, LobjSale.NET_PRICE);
            Assert.Equal("INR", LobjSale.DEFAULT_CURRENCY);
            Assert.Equal("CASH", LdsSale.Tables["PaymentMethod"].Rows[0]["payment_mode"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_fetchpackagesellrecords");
            Assert.Equal("M1004", LobjCall["@member_id"]);
            // MODE "N" is passed through unchanged as @mode.
            Assert.Equal("N", LobjCall["@mode"]);
        }

        [Fact]
        public void UsageDatesAreFetchedWithTheChosenDatesAndTheModeLetter()
        {
            MemberPackages LobjSale = CashSale();
            // MODE is set to "Y" to show that the letter reaches @mode as given, in place of the
            // "N" that CashSale sets.
            LobjSale.MODE = "Y";
            PackageList[] LarrUsage = { new PackageList { USAGEDATEFROM = "11Dec2026", USAGEDATETO = "12Dec2026", FUTUREPOST = "N" } };
            DataSet LdsUsage = new DataSet();
            string LsMismatch = "", LsReturn = "", LsCatch = "";

            // LsMismatch comes back "N", and XML_USAGE_DATES keeps the XML text the procedure
            // returned.
            Assert.True(LobjSale.FetchMemberPackageusageDates(StandIn.ConfigPath, "P0001", LarrUsage, ref LdsUsage, ref LsMismatch, ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("2026-12-11", LdsUsage.Tables["PackageUsageDates"].Rows[0]["usage_from"]);
            Assert.Equal("N", LsMismatch);
            Assert.Equal("<main><ok>Y</ok></main>", LobjSale.XML_USAGE_DATES);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_fetchPackageUsage");
            // Each PackageList becomes one row numbered from 1, with the date strings sent as
            // typed and no CDATA wrapping.
            Assert.Equal("<main><pkusagedates><row><usage_from>11Dec2026</usage_from><usage_to>12Dec2026</usage_to><future_post>N</future_post><row_id>1</row_id></row></pkusagedates></main>", LobjCall["@xml_usage_dates"]);
            Assert.Equal("Y", LobjCall["@mode"]);
        }

        [Fact]
        public void PackageSaleSendsTheEffectiveDatesAsXmlAndTakesBackTheReceipt()
        {
            MemberPackages LobjSale = CashSale();
            string LsReturn = "", LsCatch = "";

            // Two ranges are sent, one of two days and one of a single day; LsCatch and LsReturn
            // together explain any failure.
            Assert.True(LobjSale.SavePackageSales(StandIn.ConfigPath, "P0001", new[] { Dates(11, 12), Dates(20, 20) }, "N", "N", ref LsReturn, ref LsCatch), LsCatch + LsReturn);

            Assert.Equal("PK-501", LobjSale.RECEIPT_NUMBER);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_savepackage_payments");
            // DateTime values are written as day, three-letter month and four-digit year with no
            // separators, each wrapped in CDATA, and rows are numbered in array order.
            Assert.Equal("<main><dates><row><from_date><![CDATA[11Dec2026]]></from_date><to_date><![CDATA[12Dec2026]]></to_date><future_post><![CDATA[N]]></future_post><row_id>1</row_id></row>"
                + "<row><from_date><![CDATA[20Dec2026]]></from_date><to_date><![CDATA[20Dec2026]]></to_date><future_post><![CDATA[N]]></future_post><row_id>2</row_id></row></dates></main>", LobjCall["@xml_eff_dates"]);
            Assert.Equal("GYM", LobjCall["@package_id"].Trim());
            // RECIEVED_AMOUNT 1500 arrives as "1500", without decimals.
            Assert.Equal("1500", LobjCall["@received_amount"]);
        }

        [Fact]
        public void FOFlagIsSetForTheReceiptAndTheFOXmlLogged()
        {
            MemberPackages LobjPkg = new MemberPackages { RECEIPT_NUMBER = "PK-501", FO_TRANSACTION_SEQUENCE_NO = 6, SOURCE = "PKGSALE", DATA = "<fo/>", PROPERTY_ID = "P0001", BUSINESS_DATE = new DateTime(2026, 12, 9) };
            string LsReturn = "", LsCatch = "";

            // The receipt and sequence set on the object are sent, and the third argument becomes
            // @for_property_id.
            Assert.True(LobjPkg.UpdateFOTransactionFlag(StandIn.ConfigPath, "P0001", "P0002", ref LsReturn, ref LsCatch));
            // FO_XML_LOG takes only the config path; the source, XML and business date all come
            // from properties.
            Assert.True(LobjPkg.FO_XML_LOG(StandIn.ConfigPath));

            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_package_updateFOTransactionFlag");
            Assert.Equal("PK-501", LobjCall["@receipt_no"]);
            Assert.Equal("P0002", LobjCall["@for_property_id"]);
            Assert.Equal("PKGSALE", StandIn.LastCall("clb_profile_FOXMLLog")["@source"]);
            // BUSINESS_DATE is sent in yyyy-MM-dd HH:mm:ss form, so a date with no time part shows
            // midnight.
            Assert.Equal("2026-12-09 00:00:00", StandIn.LastCall("clb_profile_FOXMLLog")["@business_date"]);
        }

        [Fact]
        public void ReversalLoadsTheSaleAndSavesTheCancelledQuantity()
        {
            MemberPackages LobjRev = new MemberPackages { MEMBER_ID = "RBX-17731-02", PACKAGE_ID = "GYM", PRICING_ID = 1, PACKAGE_USAGE_SEQUENCE = 8, USER_CODE = "U04", RECEIPT_NUMBER = "PK-501" };
            DataSet LdsRev = new DataSet();
            string LsReturn = "", LsCatch = "";

            // Loading the reversal record fills RECIEVED_AMOUNT, which SavePackageReversal then
            // sends as @rate; CANCEL_QUANTITY is set between the two calls.
            Assert.True(LobjRev.FetchPackageReversalRecord(StandIn.ConfigPath, "P0001", ref LdsRev, ref LsReturn, ref LsCatch));
            Assert.Equal(1500, LobjRev.RECIEVED_AMOUNT);
            LobjRev.CANCEL_QUANTITY = 1;
            Assert.True(LobjRev.SavePackageReversal(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));

            Assert.Equal("PR-88", LobjRev.TRANSACTION_REFERENCE_NUMBER);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_savepackagereversal");
            Assert.Equal("8", LobjCall["@package_user_seq"]);
            Assert.Equal("1", LobjCall["@cancel_quantity"]);
            Assert.Equal("1500", LobjCall["@rate"]);
            // A member id containing dashes is sent whole.
            Assert.Equal("RBX-17731-02", LobjCall["@member_id"]);
        }

        [Fact]
        public void PackageSaleIsRefusedWithTheCodeOfEachBadField()
        {
            MemberPackages LobjEmpty = new MemberPackages();
            // A new object with no fields set yields three codes, listed in the order the checks
            // run.
            Assert.Equal("441|479|447", Refused(LobjEmpty));

            MemberPackages LobjCard = CashSale();
            LobjCard.PAYMENT_MODE = "VISA";
            // Switching a cash sale to card without any card details gives three codes.
            Assert.Equal("444|445|446", Refused(LobjCard));

            MemberPackages LobjExpired = CashSale();
            LobjExpired.PAYMENT_MODE = "VISA";
            LobjExpired.CREDIT_CARD_OR_CHEQUE_NUMBER = "4111";
            LobjExpired.CARD_HOLDER_NAME = "Asha Rao";
            // The expiry is one day before today, so this case stays expired whenever it runs;
            // with a number and holder given, only 481 remains.
            LobjExpired.CREDIT_CARD_EXPIRY_CHEQUE_DATE = DateTime.Today.AddDays(-1);
            Assert.Equal("481", Refused(LobjExpired));

            MemberPackages LobjCheque = CashSale();
            LobjCheque.PAYMENT_MODE = "CHEQ";
            // A cheque with no number or date gives two codes, where a card gave three.
            Assert.Equal("442|443", Refused(LobjCheque));

            // A range with only TO_DATE set, or only FROM_DATE set, leaves the other at
            // default(DateTime), and each gives its own code; 627 is a range whose start falls
            // after its end.
            Assert.Equal("625", Refused(CashSale(), new PackageUsageDates { TO_DATE = new DateTime(2026, 12, 5) }));
            Assert.Equal("626", Refused(CashSale(), new PackageUsageDates { FROM_DATE = new DateTime(2026, 12, 5) }));
            Assert.Equal("627", Refused(CashSale(), Dates(6, 5)));
            // A range starting one day before PACKAGE_START_DATE, and one ending two days past
            // PACKAGE_END_DATE, each give a separate code.
            Assert.Equal("645", Refused(CashSale(), new PackageUsageDates { FROM_DATE = new DateTime(2026, 11, 30), TO_DATE = new DateTime(2026, 12, 2) }));
            Assert.Equal("646", Refused(CashSale(), new PackageUsageDates { FROM_DATE = new DateTime(2026, 12, 30), TO_DATE = new DateTime(2027, 1, 2) }));
            // Both a partial overlap (days 5–8 with 7–9) and one range inside another (5–9 holding
            // 6–7) are refused with 631.
            Assert.Equal("631", Refused(CashSale(), Dates(5, 8), Dates(7, 9)));
            Assert.Equal("631", Refused(CashSale(), Dates(5, 9), Dates(6, 7)));
        }

        [Fact]
        public void PackageSaleRefusedByTheProcedureGivesItsCode()
        {
            MemberPackages LobjSale = CashSale();
            string LsReturn = "", LsCatch = "";

            // WithAnswer makes the save procedure answer with refusal 671 only while the lambda
            // runs, so later tests see the normal answer.
            StandIn.WithAnswer("clb_profile_savepackage_payments", StandIn.Refusal("671"), () =>
                Assert.False(LobjSale.SavePackageSales(StandIn.ConfigPath, "P0001", new[] { Dates(11, 11) }, "N", "N", ref LsReturn, ref LsCatch)));

            Assert.Equal("671", LsReturn);
            // After a refusal, the receipt number is left empty.
            Assert.Equal("", LobjSale.RECEIPT_NUMBER);
        }

        [Fact]
        public void UsageDatesFailWhenTheProcedureAnswersNone()
        {
            MemberPackages LobjSale = CashSale();
            PackageList[] LarrUsage = { new PackageList { USAGEDATEFROM = "11Dec2026", USAGEDATETO = "11Dec2026", FUTUREPOST = "N" } };
            DataSet LdsUsage = new DataSet();
            string LsReturn = "", LsCatch = "";

            // The first call uses the normal answer and leaves its XML in XML_USAGE_DATES.
            Assert.True(LobjSale.ValidateMemberPackageusageDates(StandIn.ConfigPath, "P0001", LarrUsage, ref LdsUsage, ref LsReturn, ref LsCatch));
            Assert.Equal("<main><ok>Y</ok></main>", LobjSale.XML_USAGE_DATES);

            // An answer whose xml_usage_dates element is empty makes validation return false.
            StandIn.WithAnswer("clb_profile_fetchPackageUsage", "<NewDataSet><Output><xml_usage_dates></xml_usage_dates></Output></NewDataSet>", () =>
                Assert.False(LobjSale.ValidateMemberPackageusageDates(StandIn.ConfigPath, "P0001", LarrUsage, ref LdsUsage, ref LsReturn, ref LsCatch)));
        }
    }
}
