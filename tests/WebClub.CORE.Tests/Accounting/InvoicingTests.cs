/*
 * Tests the run, fetch and search calls of Invoicing against the stored procedures they reach.
 * NewRun builds a fully valid run, so each test changes only the field it checks. Validation
 * happens before any procedure call. Bad fields put their codes in a result string, joined by
 * CoreCommon.STRING_DIVIDER in a fixed order, and the procedure's call count must stay the same.
 * When the procedure refuses, the call returns false with its error code, and the failing member
 * and property are copied onto the object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Accounting;
using Xunit;

namespace WebClub.CORE.Tests.Accounting
{
    public class InvoicingTests
    {
        /// <summary>
        /// Every field that ProcessMemberInvoicing validates is filled here, so a test that clears
        /// one field sees only that field's codes.
        /// </summary>
        private static Invoicing NewRun()
        {
            Invoicing LobjInvoicing = new Invoicing();
            LobjInvoicing.PROPERTYID = "P0001";
            LobjInvoicing.PERIODICITY = "M";
            LobjInvoicing.INVOICE_DATE = new DateTime(2024, 3, 31);
            LobjInvoicing.START_MEMBER_ID = "M0101";
            LobjInvoicing.END_MEMBER_ID = "M0199";
            LobjInvoicing.USER_ID = "U01";
            return LobjInvoicing;
        }

        [Fact]
        public void InvoicingRunSendsTheRangeAndReturnsTheProcedureMessage()
        {
            Invoicing LobjInvoicing = NewRun();
            string LsReturn = "", LsCatch = "";

            // The property argument and PROPERTYID hold different values here to show they go to
            // separate parameters: the argument becomes @working_property_id and PROPERTYID
            // becomes @property_id.
            Assert.True(LobjInvoicing.ProcessMemberInvoicing(StandIn.ConfigPath, "P0002", ref LsReturn, ref LsCatch), LsCatch);
            // On success LsReturn holds the code the procedure returned, 134 here, not a fixed
            // message.
            Assert.Equal("134", LsReturn);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_accounting_meminvstart");
            Assert.Equal("P0001", LobjSent["@property_id"]);
            Assert.Equal("P0002", LobjSent["@working_property_id"]);
            Assert.Equal("M0101", LobjSent["@start_member_id"]);
            Assert.Equal("M0199", LobjSent["@end_member_id"]);
            Assert.Equal("2024-03-31 00:00:00", LobjSent["@invoice_date"]);
            Assert.Equal("M", LobjSent["@periodicity"]);
        }

        [Fact]
        public void InvoicingRefusedByTheProcedureNamesTheMemberAndProperty()
        {
            Invoicing LobjInvoicing = NewRun();
            string LsReturn = "", LsCatch = "";

            // The answer is an XML dataset with one Output row. A return_status of 0 makes the
            // call return false, error_code goes to LsReturn, and err_member_id and err_prop_name
            // fill ERROR_MEMBER_ID and ERROR_PROPERTY.
            bool LbDone = StandIn.WithAnswer("clb_accounting_meminvstart",
                "<NewDataSet><Output><err_member_id>M0150</err_member_id><err_prop_name>Sunrise Club</err_prop_name><error_code>129</error_code><return_status>0</return_status></Output></NewDataSet>",
                () => LobjInvoicing.ProcessMemberInvoicing(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));

            Assert.False(LbDone);
            Assert.Equal("129", LsReturn);
            // The member id is trimmed before the comparison, so ERROR_MEMBER_ID may carry
            // padding.
            Assert.Equal("M0150", LobjInvoicing.ERROR_MEMBER_ID.Trim());
            Assert.Equal("Sunrise Club", LobjInvoicing.ERROR_PROPERTY);
        }

        [Fact]
        public void NewInvoicesAreFetchedForTheRun()
        {
            DataSet Lds = new DataSet();
            string LsCatch = "";

            Assert.True(NewRun().FetchNewInvoice(StandIn.ConfigPath, "P0001", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("1201", Lds.Tables["Invoice"].Rows[0]["invoice_no"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_accounting_fetchinvoicepostgeneration");
            Assert.Equal("M0101", LobjSent["@start_member_id"]);
            Assert.Equal("2024-03-31 00:00:00", LobjSent["@invoice_date"]);
        }

        [Fact]
        public void InvoiceSearchSendsTheBillDates()
        {
            Invoicing LobjInvoicing = new Invoicing();
            LobjInvoicing.START_MEMBER_ID = "M0101";
            LobjInvoicing.MEMBER_NAME = "Asha";
            LobjInvoicing.DATE_FROM = new DateTime(2024, 3, 1);
            LobjInvoicing.DATE_TILL = new DateTime(2024, 3, 31);
            DataSet Lds = new DataSet();
            string LsCatch = "";

            Assert.True(LobjInvoicing.SearchInvoice(StandIn.ConfigPath, "P0001", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("1201", Lds.Tables["Invoice"].Rows[0]["invoice_no"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_accounting_searchinvoice");
            Assert.Equal("M0101", LobjSent["@member_id"]);
            Assert.Equal("Asha", LobjSent["@member_name"]);
            Assert.Equal("2024-03-01 00:00:00", LobjSent["@bill_date_from"]);
            Assert.Equal("2024-03-31 00:00:00", LobjSent["@bill_date_to"]);
        }

        [Fact]
        public void InvoicingValidationGivesEachCodeForItsBadFieldWithoutCallingTheProcedure()
        {
            // The call count is read first so the last assert can prove that no failed validation
            // reached the procedure.
            int LiCalls = StandIn.Calls("clb_accounting_meminvstart");
            string LsReturn, LsCatch = "";

            Invoicing LobjNoDate = NewRun();
            // An invoice date of 01Jan1900 counts as missing and gives 125.
            LobjNoDate.INVOICE_DATE = Convert.ToDateTime("01Jan1900");
            LsReturn = "";
            Assert.False(LobjNoDate.ProcessMemberInvoicing(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("125", LsReturn);

            Invoicing LobjNoEnd = NewRun();
            // A value made only of spaces counts as empty and gives 126.
            LobjNoEnd.END_MEMBER_ID = " ";
            LsReturn = "";
            Assert.False(LobjNoEnd.ProcessMemberInvoicing(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("126", LsReturn);

            Invoicing LobjNoStart = NewRun();
            LobjNoStart.START_MEMBER_ID = "";
            LobjNoStart.PERIODICITY = "";
            LsReturn = "";
            Assert.False(LobjNoStart.ProcessMemberInvoicing(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            // Clearing two fields gives two codes, 130 and then 133, joined by the divider, so
            // validation does not stop at the first failure.
            Assert.Equal("130" + CoreCommon.STRING_DIVIDER + "133", LsReturn);

            Assert.Equal(LiCalls, StandIn.Calls("clb_accounting_meminvstart"));
            // Validation failures leave LsCatch empty.
            Assert.Equal("", LsCatch);
        }

        [Fact]
        public void SearchValidationGivesEachDateCodeWithoutCallingTheProcedure()
        {
            int LiCalls = StandIn.Calls("clb_accounting_searchinvoice");
            DataSet Lds = new DataSet();
            string LsCatch;

            Invoicing LobjNoDates = new Invoicing();
            LobjNoDates.DATE_FROM = Convert.ToDateTime("01Jan1900");
            LobjNoDates.DATE_TILL = Convert.ToDateTime("01Jan1900");
            LsCatch = "";
            Assert.False(LobjNoDates.SearchInvoice(StandIn.ConfigPath, "P0001", ref Lds, ref LsCatch));
            // Search puts its validation codes in LsCatch, not in a return string. With both dates
            // at 01Jan1900 it gives 402 and then 403.
            Assert.Equal("402" + CoreCommon.STRING_DIVIDER + "403", LsCatch);

            Invoicing LobjReversed = new Invoicing();
            LobjReversed.DATE_FROM = new DateTime(2024, 3, 31);
            // A from date later than the till date gives only 357.
            LobjReversed.DATE_TILL = new DateTime(2024, 3, 1);
            LsCatch = "";
            Assert.False(LobjReversed.SearchInvoice(StandIn.ConfigPath, "P0001", ref Lds, ref LsCatch));
            Assert.Equal("357", LsCatch);

            Assert.Equal(LiCalls, StandIn.Calls("clb_accounting_searchinvoice"));
        }
    }
}
