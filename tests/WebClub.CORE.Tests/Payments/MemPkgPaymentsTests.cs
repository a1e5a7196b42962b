using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.Payments
{
    public class MemPkgPaymentsTests
    {
        /// <summary>
        /// Builds a cash payment that saves without error. Each refusal case changes only one or
        /// two fields, so just the codes for those fields come back.
        /// </summary>
        private static MemPkgPayments CashPackagePayment()
        {
            MemPkgPayments LobjPay = new MemPkgPayments();
            LobjPay.PROFILE_ID = 503;
            LobjPay.MEMBER_ID = "M1003";
            LobjPay.CLUB_ID = "P0001";
            LobjPay.PKGID = "GYM";
            LobjPay.FROM_DATE = new DateTime(2026, 12, 11);
            LobjPay.PAYMENT_MODE = "CASH";
            LobjPay.RECEIVED_AMOUNT = "1500";
            LobjPay.PAYMENT_DATE = new DateTime(2026, 12, 10);
            LobjPay.USER_ID = "U03";
            return LobjPay;
        }

        /// <summary>
        /// Asserts that the save fails and returns LsReturn, which holds the refusal codes joined
        /// by '|'.
        /// </summary>
        private static string Refused(MemPkgPayments LobjPay)
        {
            string LsReturn = "", LsCatch = "";
            Assert.False(LobjPay.SaveMemPackagePayment(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            return LsReturn;
        }

        [Fact]
        public void PaymentModesAreLoaded()
        {
            DataSet LdsModes = new DataSet();
            string LsCatch = "";

            Assert.True(new MemPkgPayments().LoadPaymentRecordOnLoad(StandIn.ConfigPath, ref LdsModes, ref LsCatch));

            Assert.Equal(2, LdsModes.Tables["PaymentMode"].Rows.Count);
            // The payment mode procedure takes no parameters, so the recorded SQL is the bare
            // EXEC.
            Assert.Equal("EXEC clb_member_fetchPaymentModeDetails", StandIn.LastCall("clb_member_fetchPaymentModeDetails")["SQL"]);
        }

        [Fact]
        public void PackagePaymentIsSavedAndTakesBackTheReceiptAndBusinessDate()
        {
            MemPkgPayments LobjPay = CashPackagePayment();
            LobjPay.PAGENAME = "R";
            LobjPay.PKG_EXPIRY_DATE = new DateTime(2027, 12, 10);
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjPay.SaveMemPackagePayment(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));

            Assert.Equal("PK-501", LobjPay.RECEIPT_NO);
            Assert.Equal(new DateTime(2026, 12, 10), LobjPay.BUSINESS_DATE);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_savepackage_payments");
            Assert.Equal("M1003", LobjCall["@member_id"]);
            Assert.Equal("GYM", LobjCall["@Package_Id"]);
            // Dates are sent as yyyy-MM-dd HH:mm:ss, so a date-only value carries a midnight time.
            Assert.Equal("2026-12-11 00:00:00", LobjCall["@from_date"]);
            Assert.Equal("2027-12-10 00:00:00", LobjCall["@pck_exp_date"]);
            // PAGENAME is sent as @renew.
            Assert.Equal("R", LobjCall["@renew"]);
        }

        [Fact]
        public void PaymentListIsFetchedForTheMembersProfile()
        {
            MemPkgPayments LobjPay = new MemPkgPayments { PROFILE_ID = 503, CLUB_ID = "P0001" };
            DataSet LdsList = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjPay.FetchPaymentList(StandIn.ConfigPath, "PK", ref LdsList, ref LsReturn, ref LsCatch));

            Assert.Single(LdsList.Tables["PaymentList"].Rows);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_fetchPayment");
            Assert.Equal("503", LobjCall["@profile_id"]);
            Assert.Equal("PK", LobjCall["@payflag"]);
        }

        [Fact]
        public void PackageUsageIsFetchedForTheProfileAndPackage()
        {
            MemPkgPayments LobjPay = new MemPkgPayments { PROFILE_ID = 503, PROPERTY_ID = "P0001", PKGID = "GYM", PERIODICITY = "MO", QUANTITY = 2 };
            DataSet LdsUsage = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjPay.FetchMemberPackageusage(StandIn.ConfigPath, ref LdsUsage, ref LsReturn, ref LsCatch));

            Assert.Equal("2026-12-11", LdsUsage.Tables["PackageUsageDates"].Rows[0]["usage_from"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_fetchPackageUsage");
            Assert.Equal("503", LobjCall["@profile_id"]);
            Assert.Equal("2", LobjCall["@quantity"]);
        }

        [Fact]
        public void VoidAndReverseSendTheMembersProfile()
        {
            MemPkgPayments LobjPay = CashPackagePayment();
            LobjPay.RECEIPT_NO = "PK-501";
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjPay.SaveVoidPayment(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("503", StandIn.LastCall("clb_profile_saveVoid")["@profile_id"]);
            // MAIN_SEQ_NO is read back from the void answer as a string.
            Assert.Equal("77", LobjPay.MAIN_SEQ_NO);

            // The reversal reuses the object after the void, and the receipt number set earlier
            // goes as @pay_receipt_no.
            Assert.True(LobjPay.SaveReversePayment(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("503", StandIn.LastCall("clb_profile_saveReverse")["@profile_id"]);
            Assert.Equal("PK-501", StandIn.LastCall("clb_profile_saveReverse")["@pay_receipt_no"]);
        }

        [Fact]
        public void FOFlagIsSetAndTheFOXmlLogged()
        {
            MemPkgPayments LobjPay = new MemPkgPayments { SEQ_NO = 9001, CLUB_ID = "P0001", TRAN_SEQ_NO = 5, SOURCE = "PKG", DATA = "<fo/>", DESC = "posted", PROPERTY_ID = "P0001" };
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjPay.UpdateFOTransactionFlag(StandIn.ConfigPath, ref LsReturn, ref LsCatch));
            Assert.True(LobjPay.FO_XML_LOG(StandIn.ConfigPath));

            Assert.Equal("9001", StandIn.LastCall("clb_profile_FOTransactionFlag")["@seq_no"]);
            Dictionary<string, string> LobjLog = StandIn.LastCall("clb_profile_FOXMLLog");
            Assert.Equal("PKG", LobjLog["@source"]);
            Assert.Equal("<fo/>", LobjLog["@data"]);
        }

        [Fact]
        public void PackagePaymentIsRefusedWithTheCodeOfEachBadField()
        {
            // An empty payment yields three codes in this fixed order, so the order of the checks
            // is part of what is tested.
            Assert.Equal("441|479|447", Refused(new MemPkgPayments()));

            MemPkgPayments LobjCard = CashPackagePayment();
            LobjCard.PAYMENT_MODE = "VISA";
            // A card mode with none of the card fields set gives three codes.
            Assert.Equal("444|445|446", Refused(LobjCard));

            MemPkgPayments LobjExpired = CashPackagePayment();
            LobjExpired.PAYMENT_MODE = "VISA";
            LobjExpired.CREDIT_CARDNO = "4111";
            LobjExpired.HOLDER_NAME = "Asha Rao";
            // The expiry is yesterday relative to today, so the card counts as expired whenever
            // the test runs.
            LobjExpired.EXP_DATE = DateTime.Today.AddDays(-1);
            Assert.Equal("481", Refused(LobjExpired));

            // An EXP_DATE later than PKG_EXPIRY_DATE is refused with 582, even though the payment
            // is cash.
            MemPkgPayments LobjPastPackage = CashPackagePayment();
            LobjPastPackage.EXP_DATE = new DateTime(2027, 6, 30);
            LobjPastPackage.PKG_EXPIRY_DATE = new DateTime(2027, 3, 31);
            Assert.Equal("582", Refused(LobjPastPackage));

            MemPkgPayments LobjCheque = CashPackagePayment();
            LobjCheque.PAYMENT_MODE = "CHEQ";
            // A cheque mode with none of its fields set gives two codes.
            Assert.Equal("442|443", Refused(LobjCheque));
        }
    }
}
