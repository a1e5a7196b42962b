/*
 * Tests drive ChargePosting through StandIn: fetching payments, saving a member payment, settling
 * invoices, voiding and reversing, regenerating missing receipts, and reading front-office void
 * details and tax. The tests also cover the field checks that refuse a void. CashPayment gives a
 * valid cash payment dated on the business date, and the refusal test changes one part of it at a
 * time. Several saves write values from the procedure's reply back onto the object, so tests read
 * RECEIPT_NO, SEQ_NO and similar fields after the call. The licence test runs three posting
 * methods inside WebHost.Run and expects none of their procedures to be called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.Payments
{
    public class ChargePostingTests
    {
        /// <summary>
        /// Payment and business date are the same day; moving the payment date one day later, as
        /// the refusal test does, is enough to get code 698.
        /// </summary>
        private static ChargePosting CashPayment()
        {
            ChargePosting LobjPay = new ChargePosting();
            LobjPay.PROFILE_ID = 501;
            LobjPay.CLUB_ID = "P0001";
            LobjPay.PAYMENT_MODE = "CASH";
            LobjPay.RECEIVED_AMOUNT = "1500";
            LobjPay.PAYMENT_DATE = new DateTime(2026, 12, 10);
            LobjPay.BUSINESS_DATE = new DateTime(2026, 12, 10);
            LobjPay.USER_ID = "U01";
            LobjPay.MENU_ID = "MNU01";
            LobjPay.DISCOUNT_AMOUNT = "0";
            return LobjPay;
        }

        /// <summary>
        /// Fresh empty strings for each call keep one case's codes out of the next; the helper
        /// asserts that the void fails and returns the codes left in LsReturn.
        /// </summary>
        private static string Refused(ChargePosting LobjPay)
        {
            string LsReturn = "", LsCatch = "";
            Assert.False(LobjPay.SaveVoidPayment(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            return LsReturn;
        }

        [Fact]
        public void PaymentListIsFetchedForTheProfileAndReceipt()
        {
            ChargePosting LobjPay = new ChargePosting { PROFILE_ID = 501, CLUB_ID = "P0001", FEE_TYPE = "SUBS", RECEIPT_NO = "RC-2041" };
            DataSet LdsList = new DataSet();
            string LsReturn = "", LsCatch = "";

            // For this method the second argument is the pay flag, sent as @payflag, rather than
            // the club code the other calls pass in that place.
            Assert.True(LobjPay.FetchPaymentList(StandIn.ConfigPath, "P", ref LdsList, ref LsReturn, ref LsCatch));

            Assert.Equal("RC-2041", LdsList.Tables["PaymentList"].Rows[0]["receipt_no"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_fetchPayment");
            Assert.Equal("501", LobjCall["@profile_id"]);
            Assert.Equal("RC-2041", LobjCall["@receiptno"]);
            Assert.Equal("P", LobjCall["@payflag"]);
            // No date range was set, so @from_date goes out as the text NULL.
            Assert.Equal("NULL", LobjCall["@from_date"]);
        }

        [Fact]
        public void MemberPaymentSendsTheFeesAsXmlAndTakesBackTheReceipt()
        {
            ChargePosting LobjPay = CashPayment();
            PaymentDetails[] LarrFees = { new PaymentDetails { PROPERTY_ID = "P0001", FEE_TYPE = "SUBS" }, new PaymentDetails { PROPERTY_ID = "P0002", FEE_TYPE = "ENTR" } };
            string LsReturn = "", LsCatch = "";

            // The assert message joins LsCatch and LsReturn, so a failure shows both.
            Assert.True(LobjPay.SaveMemPayment(StandIn.ConfigPath, "P0001", LarrFees, ref LsReturn, ref LsCatch), LsCatch + "|" + LsReturn);

            // These four fields are written back from the procedure's reply; CashPayment never
            // sets MEMBER_ID.
            Assert.Equal("RC-2041", LobjPay.RECEIPT_NO);
            Assert.Equal("AC77", LobjPay.ACCOUNT_ID);
            Assert.Equal(9001, LobjPay.SEQ_NO);
            Assert.Equal("M1001", LobjPay.MEMBER_ID);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_savePayments");
            // There is one row per PaymentDetails in array order, with row_id 1 and 2 and values
            // in plain text.
            Assert.Equal("<main><feemapped><row><property_id>P0001</property_id><fee_type>SUBS</fee_type><row_id>1</row_id></row>"
                + "<row><property_id>P0002</property_id><fee_type>ENTR</fee_type><row_id>2</row_id></row></feemapped></main>", LobjCall["@xml_fee_details"]);
            Assert.Equal("501", LobjCall["@profile_id"]);
            Assert.Equal("CASH", LobjCall["@pmt_type"]);
            Assert.Equal("1500", LobjCall["@received_amount"]);
            // PAYMENT_DATE goes out in yyyy-MM-dd HH:mm:ss form.
            Assert.Equal("2026-12-10 00:00:00", LobjCall["@pmt_date"]);
        }

        [Fact]
        public void SettlementSendsTheInvoiceRowsAsXml()
        {
            ChargePosting LobjPay = CashPayment();
            LobjPay.MEMBER_ID = "M1001";
            LobjPay.AR_ID = "AR9";
            MemberSettlementDetails[] LarrRows = { new MemberSettlementDetails { TRANS_SEQ_NO = 3, AR_ID = "AR9", LEDGER_SEQ_NO = 11, AMOUNT_SETTLE = 1500, AR_AMOUNT = 2000, AR_DOC_NO = 301, AR_DATE_TRN = "2026-11-30", AR_PARTICULARS = "Subscription", CLUBorBO = "C" } };
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjPay.SaveMemPaymentReceived(StandIn.ConfigPath, "P0001", LarrRows, ref LsReturn, ref LsCatch));

            // The settlement reply sets RECEIPT_NO to RC-2042 on the object.
            Assert.Equal("RC-2042", LobjPay.RECEIPT_NO);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_ReceivePayments");
            Assert.Equal("M1001", LobjCall["@member_id"]);
            Assert.Equal("AR9", LobjCall["@ar_id"]);
            // AMOUNT_SETTLE 1500 is sent twice, as amount_setteled and as settle_amount; only
            // trans_seq_no is written without CDATA, and numbers such as LEDGER_SEQ_NO 11 appear
            // as text.
            Assert.Equal("<main><settlement><row><trans_seq_no>3</trans_seq_no><ar_id><![CDATA[AR9]]></ar_id><ledger_seq_no><![CDATA[11]]></ledger_seq_no>"
                + "<amount_setteled><![CDATA[1500]]></amount_setteled><ar_amount><![CDATA[2000]]></ar_amount><invoice_no><![CDATA[301]]></invoice_no>"
                + "<settle_amount><![CDATA[1500]]></settle_amount><ar_date_trn><![CDATA[2026-11-30]]></ar_date_trn><ar_particulars><![CDATA[Subscription]]></ar_particulars>"
                + "<cluborbo><![CDATA[C]]></cluborbo><row_id>1</row_id></row></settlement></main>", LobjCall["@xml_details"]);
        }

        [Fact]
        public void VoidAndVoidReverseSendThePaymentAndItsArRows()
        {
            ChargePosting LobjPay = CashPayment();
            LobjPay.RECEIPT_NO = "RC-2041";
            LobjPay.MEMBER_ID = "M1001";
            PaymentDetails[] LarrRows = { new PaymentDetails { AR_ID = "AR9", SEQ_NO = 11, INVOICE_NO = 301, VOID_REVERSE = "V", SETTLED = "Y" } };
            string LsSeqForFo = "", LsReturn = "", LsCatch = "";

            // Both calls use the same object: the void sets MAIN_SEQ_NO to 77 and sends RECEIPT_NO
            // as @pay_receipt_no, then the void-reverse fills LsSeqForFo and SETTLED_DATA.
            Assert.True(LobjPay.SaveVoidPayment(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.True(LobjPay.SaveMemPaymentVoidReverse(StandIn.ConfigPath, "P0001", LarrRows, ref LsSeqForFo, ref LsReturn, ref LsCatch));

            Assert.Equal("77", LobjPay.MAIN_SEQ_NO);
            Assert.Equal("RC-2041", StandIn.LastCall("clb_profile_saveVoid")["@pay_receipt_no"]);
            // Several sequence numbers come back in one comma-separated string, 9001,9002.
            Assert.Equal("9001,9002", LsSeqForFo);
            Assert.Equal("INV-301", LobjPay.SETTLED_DATA);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_voidreverse_Payments");
            Assert.Equal("M1001", LobjCall["@member_id"]);
            // VOID_REVERSE is sent under the short tag vr and SETTLED under settled, both in
            // CDATA.
            Assert.Equal("<main><payment><row><ar_id><![CDATA[AR9]]></ar_id><ledger_seq_no><![CDATA[11]]></ledger_seq_no><invoice_no><![CDATA[301]]></invoice_no>"
                + "<vr><![CDATA[V]]></vr><settled><![CDATA[Y]]></settled><row_id>1</row_id></row></payment></main>", LobjCall["@xml_details"]);
        }

        [Fact]
        public void ChargeDepositAndBulkPostingStopAtTheLicence()
        {
            // WebHost.Run runs the three posting calls and returns the string they build.
            string LsResult = WebHost.Run(() =>
            {
                ChargePosting LobjPost = new ChargePosting();
                List<dynamic> LobjErrors = new List<dynamic>();
                string LsReturn = "", LsCatch = "", LsResults = "";
                // Each piece is the bool result, a colon, LsReturn and a #; the operands are
                // evaluated left to right, so LsReturn is read after the call has set it.
                LsResults += LobjPost.SavePayments(StandIn.ConfigPath, "P0001", "U01", "M1001", "BAR", "250", "REF1", "", "MNU07", "R",
                    ref LsReturn, ref LsCatch, "10Dec2026", "", "", "", "", false, "", "", "FRM1") + ":" + LsReturn + "#";
                LsResults += LobjPost.SaveSecurityDeposit(StandIn.ConfigPath, "P0001", "U01", "M1001", "SD01", "5000", "REF2", "", "MNU07", "SD",
                    ref LsReturn, ref LsCatch, "10Dec2026", "", "", "", "", false, "", "", "FRM1") + ":" + LsReturn + "#";
                // The bulk posting adds no trailing #, so splitting the whole string on # gives
                // exactly three pieces.
                LsResults += LobjPost.SaveBulkPosting(StandIn.ConfigPath, "P0001", "U01", "MNU07", "10Dec2026", "CH", "<main/>", ref LsReturn, ref LsCatch, ref LobjErrors) + ":" + LsReturn;
                return LsResults;
            });

            Assert.Equal(3, LsResult.Split('#').Length);
            // Each piece must start with False and have LICENSE somewhere in its LsReturn text.
            Assert.All(LsResult.Split('#'), LsOne => Assert.Matches("^False:.*LICENSE", LsOne));
            // Zero calls to each of the three posting procedures show that the licence stop comes
            // before any of them is called.
            Assert.Equal(0, StandIn.Calls("clb_SaveChargePosting"));
            Assert.Equal(0, StandIn.Calls("clb_SaveSecurityPosting"));
            Assert.Equal(0, StandIn.Calls("clb_SaveBulkChargePosting"));
        }

        [Fact]
        public void MissingReceiptsAreRegeneratedForTheMember()
        {
            string LsReturn = "", LsCatch = "";

            Assert.True(new ChargePosting().GenerateReceipt(StandIn.ConfigPath, "M1001", "P0001", "U01", "L17,L18", ref LsReturn, ref LsCatch));

            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_SavePaymentReceiptNumber");
            Assert.Equal("M1001", LobjCall["@member_id"]);
            // The ledger list L17,L18 goes through unchanged as @missingLedgerNos, as one
            // comma-separated string.
            Assert.Equal("L17,L18", LobjCall["@missingLedgerNos"]);
        }

        [Fact]
        public void FOVoidReverseDetailsSendTheReceiptAndTheInvoiceNumber()
        {
            ChargePosting LobjPay = new ChargePosting { RECEIPT_NO = "RC-2041" };
            DataSet LdsFO = new DataSet();
            string LsCatch = "";

            Assert.True(LobjPay.FetchFOPostingPaymentVoRvDetails(StandIn.ConfigPath, "P0001", ref LdsFO, ref LsCatch));

            Assert.Equal("PMT", LdsFO.Tables["FOPostingDtls"].Rows[0]["charge_code"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_fetchpaymentfopostingdtls");
            Assert.Equal("RC-2041", LobjCall["@receipt_no"]);
            // RECEIPT_NO is the only field set, and it is sent as both the receipt number and the
            // invoice number.
            Assert.Equal("RC-2041", LobjCall["@invoice_no"]);
        }

        [Fact]
        public void TaxOnAnAmountComesBackFromTheProcedure()
        {
            ChargePosting LobjTax = new ChargePosting { PROPERTY_ID = "P0001", CHARGE_CODE = "BAR", GROSS_PAY = 1000 };
            DataSet LdsTax = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjTax.FetchTaxValue(StandIn.ConfigPath, ref LdsTax, ref LsReturn, ref LsCatch));

            // TAX is set on the object from the reply, 180 for a gross of 1000, and GROSS_PAY goes
            // out as @grosvalue.
            Assert.Equal(180, LobjTax.TAX);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_FetchTaxValue");
            Assert.Equal("BAR", LobjCall["@charge_code"]);
            Assert.Equal("1000", LobjCall["@grosvalue"]);
        }

        [Fact]
        public void PaymentIsRefusedWithTheCodeOfEachBadField()
        {
            // A blank payment gives three codes joined by | in this fixed order.
            Assert.Equal("479|441|447", Refused(new ChargePosting()));

            ChargePosting LobjLate = CashPayment();
            LobjLate.PAYMENT_DATE = new DateTime(2026, 12, 11);
            // Only the payment date differs from CashPayment, so 698 is the only code.
            Assert.Equal("698", Refused(LobjLate));

            ChargePosting LobjCard = CashPayment();
            LobjCard.PAYMENT_MODE = "VISA";
            // Card mode with no card number, holder or expiry gives three codes.
            Assert.Equal("444|445|446", Refused(LobjCard));

            ChargePosting LobjExpired = CashPayment();
            LobjExpired.PAYMENT_MODE = "VISA";
            LobjExpired.CREDIT_CARDNO = "4111";
            LobjExpired.HOLDER_NAME = "Asha Rao";
            // With the card fields filled, only the expiry check is left, and a date of yesterday
            // fails it with 481; DateTime.Today keeps that date in the past whenever the test
            // runs.
            LobjExpired.EXP_DATE = DateTime.Today.AddDays(-1);
            Assert.Equal("481", Refused(LobjExpired));

            ChargePosting LobjCheque = CashPayment();
            LobjCheque.PAYMENT_MODE = "CHEQ";
            // Cheque mode gives its own two codes.
            Assert.Equal("442|443", Refused(LobjCheque));
        }

        [Fact]
        public void ARefusedSaveGivesTheProcedureCodeAndAMissingProcedureItsMessage()
        {
            ChargePosting LobjPay = CashPayment();
            PaymentDetails[] LarrFees = { new PaymentDetails { PROPERTY_ID = "P0001", FEE_TYPE = "SUBS" } };
            string LsReturn = "", LsCatch = "";
            // Code 508 from the save procedure comes back in LsReturn, and the save returns false.
            StandIn.WithAnswer("clb_profile_savePayments", StandIn.Refusal("508"), () =>
                Assert.False(LobjPay.SaveMemPayment(StandIn.ConfigPath, "P0001", LarrFees, ref LsReturn, ref LsCatch)));
            Assert.Equal("508", LsReturn);

            DataSet LdsData = new DataSet();
            // With no answer for clb_FetchNonInvoicedData the fetch returns false, and LsCatch
            // starts with the missing-procedure message.
            StandIn.WithAnswer("clb_FetchNonInvoicedData", null, () =>
                Assert.False(LobjPay.FetchNonInvoicedData(StandIn.ConfigPath, ref LdsData, ref LsReturn, ref LsCatch)));
            Assert.StartsWith("Could not find stored procedure 'clb_FetchNonInvoicedData'.", LsCatch);
        }
    }
}
