/*
 * Exercises PaymentDetails against the procedures it calls, and checks both the values it returns
 * and the parameters it sent. StandIn.LastCall hands the sent parameters back keyed by parameter
 * name. ChequePayment builds one valid cheque payment that most tests start from and then alter.
 * Refused runs SaveReversePayment on a payment that should fail and returns its message. The save
 * methods that take arrays of rows are checked for the XML they build: each row gets a row_id
 * counting from 1, and the settlement and void-reverse XML wrap their text fields in CDATA.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.Payments
{
    public class PaymentDetailsTests
    {
        /// <summary>
        /// Every field that the checks in SaveReversePayment read is filled, so the object passes
        /// unchanged; the refusal test then changes one group of fields at a time, apart from its
        /// empty-object case.
        /// </summary>
        private static PaymentDetails ChequePayment()
        {
            PaymentDetails LobjPay = new PaymentDetails();
            LobjPay.PROFILE_ID = 502;
            LobjPay.CLUB_ID = "P0001";
            LobjPay.PAYMENT_MODE = "CHEQ";
            LobjPay.CHEQUE_NO = "004512";
            // The cheque is dated one day before PAYMENT_DATE, and PAYMENT_DATE equals
            // BUSINESS_DATE; the refusal test moves the business date a day earlier to get code
            // 698.
            LobjPay.CHEQUE_DATE = new DateTime(2026, 12, 9);
            // Amounts are held as strings here, while the tax test sets GROSS_PAY as a number.
            LobjPay.RECEIVED_AMOUNT = "2400";
            LobjPay.DISCOUNT_AMOUNT = "0";
            LobjPay.PAYMENT_DATE = new DateTime(2026, 12, 10);
            LobjPay.BUSINESS_DATE = new DateTime(2026, 12, 10);
            LobjPay.USER_ID = "U02";
            return LobjPay;
        }

        /// <summary>
        /// Asserts that the save fails and returns LsReturn, which holds every failing code joined
        /// by '|' in the order the tests expect.
        /// </summary>
        private static string Refused(PaymentDetails LobjPay)
        {
            string LsReturn = "", LsCatch = "";
            Assert.False(LobjPay.SaveReversePayment(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            return LsReturn;
        }

        [Fact]
        public void PaymentsReceivedAreFetchedForTheArAccount()
        {
            PaymentDetails LobjPay = new PaymentDetails { CLUB_ID = "P0001" };
            DataSet LdsList = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjPay.FetchPaymentReceived(StandIn.ConfigPath, "9", ref LdsList, ref LsReturn, ref LsCatch));

            Assert.Equal("RC-2042", LdsList.Tables["PaymentList"].Rows[0]["receipt_no"]);
            // LastCall gives the parameters of the most recent call to the named procedure, so the
            // assertions check what was sent, not just what came back.
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_fetchpaymentreceived");
            Assert.Equal("9", LobjCall["@ar_id"]);
            Assert.Equal("P0001", LobjCall["@property_id"]);
        }

        [Fact]
        public void ChequePaymentSendsTheFeesAsXmlAndTakesBackTheReceipt()
        {
            PaymentDetails LobjPay = ChequePayment();
            // One fee gives one <row> in the feemapped XML; the row_id 1 in the expected string is
            // the row's position, not a field of the fee.
            PaymentDetails[] LarrFees = { new PaymentDetails { PROPERTY_ID = "P0001", FEE_TYPE = "SUBS" } };
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjPay.SaveMemPayment(StandIn.ConfigPath, "P0001", LarrFees, ref LsReturn, ref LsCatch));

            Assert.Equal("RC-2041", LobjPay.RECEIPT_NO);
            Assert.Equal("F12", LobjPay.FOLIO_NO);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_savePayments");
            Assert.Equal("<main><feemapped><row><property_id>P0001</property_id><fee_type>SUBS</fee_type><row_id>1</row_id></row></feemapped></main>", LobjCall["@xml_fee_details"]);
            Assert.Equal("004512", LobjCall["@cheq_no"]);
            // The cheque date goes out as year-month-day hour:minute:second text, with a midnight
            // time because the DateTime has none.
            Assert.Equal("2026-12-09 00:00:00", LobjCall["@cheq_date"]);
        }

        [Fact]
        public void SettlementSendsTheInvoiceRowsAsXml()
        {
            PaymentDetails LobjPay = ChequePayment();
            LobjPay.MEMBER_ID = "M1002";
            // In the settlement XML only trans_seq_no stays outside CDATA, numbers such as
            // LEDGER_SEQ_NO 12 are written as text, and AR_DOC_NO 302 is written as invoice_no.
            MemberSettlementDetails[] LarrRows = { new MemberSettlementDetails { TRANS_SEQ_NO = 4, AR_ID = "AR10", LEDGER_SEQ_NO = 12, AMOUNT_SETTLE = 2400, AR_AMOUNT = 2400, AR_DOC_NO = 302, AR_DATE_TRN = "2026-11-30", AR_PARTICULARS = "Dues", CLUBorBO = "B" } };
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjPay.SaveMemPaymentReceived(StandIn.ConfigPath, "P0001", LarrRows, ref LsReturn, ref LsCatch));

            Assert.Equal("RC-2042", LobjPay.RECEIPT_NO);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_ReceivePayments");
            Assert.Equal("M1002", LobjCall["@member_id"]);
            Assert.Equal("<main><settlement><row><trans_seq_no>4</trans_seq_no><ar_id><![CDATA[AR10]]></ar_id><ledger_seq_no><![CDATA[12]]></ledger_seq_no>"
                + "<amount_setteled><![CDATA[2400]]></amount_setteled><ar_amount><![CDATA[2400]]></ar_amount><invoice_no><![CDATA[302]]></invoice_no>"
                + "<settle_amount><![CDATA[2400]]></settle_amount><ar_date_trn><![CDATA[2026-11-30]]></ar_date_trn><ar_particulars><![CDATA[Dues]]></ar_particulars>"
                + "<cluborbo><![CDATA[B]]></cluborbo><row_id>1</row_id></row></settlement></main>", LobjCall["@xml_details"]);
        }

        [Fact]
        public void ReverseAndVoidReverseSendThePaymentAndItsArRows()
        {
            PaymentDetails LobjPay = ChequePayment();
            LobjPay.RECEIPT_NO = "RC-2041";
            LobjPay.PAYMENT_SEQ_NO_HDR = "31";
            LobjPay.MEMBER_ID = "M1002";
            // VOID_REVERSE 'R' is sent as the vr element and SEQ_NO 12 as ledger_seq_no.
            PaymentDetails[] LarrRows = { new PaymentDetails { AR_ID = "AR10", SEQ_NO = 12, INVOICE_NO = 302, VOID_REVERSE = "R", SETTLED = "N" } };
            string LsSeqForFo = "", LsReturn = "", LsCatch = "";

            // Both saves run on the same object. After the void-reverse save, SEQ_NO holds 9001
            // and LsSeqForFo holds the comma-separated sequence numbers 9001,9002.
            Assert.True(LobjPay.SaveReversePayment(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.True(LobjPay.SaveMemPaymentVoidReverse(StandIn.ConfigPath, "P0001", LarrRows, ref LsSeqForFo, ref LsReturn, ref LsCatch));

            Assert.Equal("31", StandIn.LastCall("clb_profile_saveReverse")["@payment_seq_no_hdr"]);
            Assert.Equal(9001, LobjPay.SEQ_NO);
            Assert.Equal("9001,9002", LsSeqForFo);
            Assert.Equal("<main><payment><row><ar_id><![CDATA[AR10]]></ar_id><ledger_seq_no><![CDATA[12]]></ledger_seq_no><invoice_no><![CDATA[302]]></invoice_no>"
                + "<vr><![CDATA[R]]></vr><settled><![CDATA[N]]></settled><row_id>1</row_id></row></payment></main>", StandIn.LastCall("clb_voidreverse_Payments")["@xml_details"]);
        }

        [Fact]
        public void FOVoidReverseDetailsSendTheReceiptAndTheInvoiceNumber()
        {
            // Only RECEIPT_NO is set, and the call sends that one value both as @receipt_no and as
            // @invoice_no.
            PaymentDetails LobjPay = new PaymentDetails { RECEIPT_NO = "RC-2042" };
            DataSet LdsFO = new DataSet();
            string LsCatch = "";

            Assert.True(LobjPay.FetchFOPostingPaymentVoRvDetails(StandIn.ConfigPath, "P0001", ref LdsFO, ref LsCatch));

            Assert.Equal("1500", LdsFO.Tables["FOPostingDtls"].Rows[0]["amount"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_fetchpaymentfopostingdtls");
            Assert.Equal("RC-2042", LobjCall["@receipt_no"]);
            Assert.Equal("RC-2042", LobjCall["@invoice_no"]);
        }

        [Fact]
        public void TaxOnAnAmountComesBackFromTheProcedure()
        {
            // GROSS_PAY 1000 with charge code SPA yields a TAX of 180, which is read back onto the
            // object rather than only into the DataSet.
            PaymentDetails LobjTax = new PaymentDetails { PROPERTY_ID = "P0001", CHARGE_CODE = "SPA", GROSS_PAY = 1000 };
            DataSet LdsTax = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjTax.FetchTaxValue(StandIn.ConfigPath, ref LdsTax, ref LsReturn, ref LsCatch));

            Assert.Equal(180, LobjTax.TAX);
            Assert.Equal("SPA", StandIn.LastCall("clb_FetchTaxValue")["@charge_code"]);
        }

        [Fact]
        public void BatchPaymentStopsAtTheLicence()
        {
            // SavePayments runs inside WebHost.Run, and the lambda returns the result flag and
            // LsReturn joined by a colon.
            string LsResult = WebHost.Run(() =>
            {
                PaymentDetails LobjBatch = new PaymentDetails { MEMBER_ID = "M1002", USER_ID = "U02", PAYMENT_XML = "<main/>", PAYMENT_MODE_XML = "<main/>" };
                string LsReturn = "", LsCatch = "";
                return LobjBatch.SavePayments(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch) + ":" + LsReturn;
            });

            // The result must be False with LICENSE in the message, and clb_SavePayments must have
            // no recorded call, so the licence check comes before any database call.
            Assert.Matches("^False:.*LICENSE", LsResult);
            Assert.Equal(0, StandIn.Calls("clb_SavePayments"));
        }

        [Fact]
        public void PaymentIsRefusedWithTheCodeOfEachBadField()
        {
            // An empty object fails with three codes at once, so the checks go on after the first
            // failure.
            Assert.Equal("479|441|447", Refused(new PaymentDetails()));

            PaymentDetails LobjLate = ChequePayment();
            LobjLate.BUSINESS_DATE = new DateTime(2026, 12, 9);
            // A business date one day before the payment date gives 698 and no other code.
            Assert.Equal("698", Refused(LobjLate));

            PaymentDetails LobjCheque = ChequePayment();
            LobjCheque.CHEQUE_NO = "";
            LobjCheque.CHEQUE_DATE = new DateTime(1900, 1, 1);
            // Clearing both the cheque number and the cheque date yields two codes, 442 then 443.
            Assert.Equal("442|443", Refused(LobjCheque));

            PaymentDetails LobjCard = ChequePayment();
            LobjCard.PAYMENT_MODE = "AMEX";
            LobjCard.EXP_DATE = DateTime.Today.AddMonths(-1);
            // A card mode with no card number, no holder and an expiry a month in the past yields
            // three codes.
            Assert.Equal("444|481|446", Refused(LobjCard));

            PaymentDetails LobjNoExpiry = ChequePayment();
            LobjNoExpiry.PAYMENT_MODE = "AMEX";
            LobjNoExpiry.CREDIT_CARDNO = "3782";
            LobjNoExpiry.HOLDER_NAME = "Ravi Shah";
            // With the card number and holder filled and EXP_DATE left at its default, only 445
            // remains, so an unset expiry gets a different code from a past one.
            Assert.Equal("445", Refused(LobjNoExpiry));
        }
    }
}
