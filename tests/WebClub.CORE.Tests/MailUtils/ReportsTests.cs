/*
 * Tests the Reports class: the menu listing, the search-parameter loads, the flash report, renewal
 * notification and the report path lookup. Properties set on the object and the property argument
 * become procedure parameters, which StandIn.LastCall reads back; results come back in a ref
 * DataSet that is read by table name. The class is reached as CORE.Reports.Reports because the
 * file has no using for its namespace.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

namespace WebClub.CORE.Tests.MailUtils
{
    public class ReportsTests
    {
        [Fact]
        public void ReportMenuListsTheReportsOfTheModuleForTheUser()
        {
            // MENU_ID is sent as @module_id and USER_ID as @user_code; TERM_ID is set but not
            // checked.
            CORE.Reports.Reports LobjReports = new CORE.Reports.Reports { MENU_ID = "RPT", USER_ID = "U01", TERM_ID = "T01" };
            DataSet LdsMenu = null;
            string LsCatch = "";

            Assert.True(LobjReports.FetchReportList(StandIn.ConfigPath, "P0001", ref LdsMenu, ref LsCatch), LsCatch);

            // Rows[1] is the second menu entry.
            Assert.Equal("Flash Report", LdsMenu.Tables["ReportList"].Rows[1]["menu_desc"]);
            var LobjCall = StandIn.LastCall("clb_fetchsubmenu");
            Assert.Equal("RPT", LobjCall["@module_id"]);
            Assert.Equal("U01", LobjCall["@user_code"]);
            Assert.Equal("P0001", LobjCall["@property_id"]);
        }

        [Fact]
        public void SearchParametersOfEachReportLoadForTheProperty()
        {
            // One object serves all five loads. LdsParams is passed to each in turn, and each
            // assert reads the table that load is expected to fill.
            CORE.Reports.Reports LobjReports = new CORE.Reports.Reports { USER_ID = "U01" };
            DataSet LdsParams = null;
            string LsCatch = "";

            Assert.True(LobjReports.FetchMemberDirectorySearchParams(StandIn.ConfigPath, "P0001", ref LdsParams, ref LsCatch), LsCatch);
            Assert.Equal("SP", LdsParams.Tables["Relationship"].Rows[0]["relation"]);
            Assert.Equal("P0001", StandIn.LastCall("clb_fetchrploadparameters")["@property_id"]);

            Assert.True(LobjReports.FetchMemberApplicationListSearchParams(StandIn.ConfigPath, "P0001", ref LdsParams, ref LsCatch), LsCatch);
            Assert.Equal("PEND", LdsParams.Tables["ApplicationStatus"].Rows[0]["application_status"]);
            // This load is checked on @user_id, which comes from USER_ID; the other loads are
            // checked on the property.
            Assert.Equal("U01", StandIn.LastCall("clb_fetchrpapplistloadparameters")["@user_id"]);

            Assert.True(LobjReports.FetchMembershipTypeSearchParams(StandIn.ConfigPath, "P0001", ref LdsParams, ref LsCatch), LsCatch);
            Assert.Equal("AC", LdsParams.Tables["MembershipStatus"].Rows[0]["status_id"]);
            Assert.Equal("P0001", StandIn.LastCall("clb_fetchrpmembershiptypeloadparameters")["@property_id"]);

            Assert.True(LobjReports.FetchMemberRevenueParams(StandIn.ConfigPath, "P0001", ref LdsParams, ref LsCatch), LsCatch);
            Assert.Equal("4001", LdsParams.Tables["AccountList"].Rows[0]["account"]);
            Assert.Equal("P0001", StandIn.LastCall("clb_fetchrploadparameters_memrev")["@property_id"]);

            Assert.True(LobjReports.FetchMembershiptypeList(StandIn.ConfigPath, "P0001", ref LdsParams, ref LsCatch), LsCatch);
            Assert.Equal("Life Member", LdsParams.Tables["MembershipList"].Rows[0]["membership_type_desc"]);
            // The membership list procedure takes the property as @propertyid, without the
            // underscore.
            Assert.Equal("P0001", StandIn.LastCall("clb_membershiplist")["@propertyid"]);
        }

        [Fact]
        public void FlashReportIsBuiltForTheBusinessDateAndARefusalGivesItsCode()
        {
            // Business_Dt drives @date_business. The invoke flag M is supplied by SaveRecord; the
            // test does not set it.
            CORE.Reports.Reports LobjReports = new CORE.Reports.Reports { Business_Dt = new DateTime(2024, 3, 5) };
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjReports.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            var LobjCall = StandIn.LastCall("clb_MIS_fetchFlashReportdetails");
            Assert.StartsWith("2024-03-05", LobjCall["@date_business"]);
            Assert.Equal("M", LobjCall["@invoke_flag"]);

            // Refusal builds an answer carrying error code 512. SaveRecord reports it by returning
            // false and putting the code in LsReturn.
            StandIn.WithAnswer("clb_MIS_fetchFlashReportdetails", StandIn.Refusal("512"), () =>
            {
                Assert.False(LobjReports.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            });
            Assert.Equal("512", LsReturn);
        }

        [Fact]
        public void RenewalNotificationReportLoadsItsListsAndSavesTheBillingRun()
        {
            // BILLINGDT and PERIODICITY are set once and used by the save at the end of the test.
            CORE.Reports.Reports LobjReports = new CORE.Reports.Reports { BILLINGDT = new DateTime(2024, 3, 31), PERIODICITY = "M" };
            DataSet LdsReport = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjReports.FetchMembershipRenewalInvoice(StandIn.ConfigPath, "P0001", ref LdsReport, ref LsCatch), LsCatch);
            Assert.Equal("M", LdsReport.Tables["Period"].Rows[0]["periodicity"]);
            Assert.Equal("P0001", StandIn.LastCall("clb_fetchMembershipRenewalInvoiceparameters")["@property_id"]);

            // The member id argument reaches @member_id, and the Member table returns the member's
            // name.
            Assert.True(LobjReports.FetchRecordsOnLoad(StandIn.ConfigPath, "P0001", "S", "M0001", ref LdsReport, ref LsCatch), LsCatch);
            Assert.Equal("Asha Rao", LdsReport.Tables["Member"].Rows[0]["member_name"]);
            Assert.Equal("M0001", StandIn.LastCall("clb_member_RenewalNotificationOnLoad")["@member_id"]);

            // The save sends BILLINGDT in year-month-day form and PERIODICITY unchanged.
            Assert.True(LobjReports.SaveMembershipRenewalstatusRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            var LobjCall = StandIn.LastCall("clb_member_save_RenewalNotification_rpt");
            Assert.StartsWith("2024-03-31", LobjCall["@blling_date"]);
            Assert.Equal("M", LobjCall["@periodicity"]);
        }

        [Fact]
        public void ReportPathComesForTheReportName()
        {
            DataSet LdsPath = null;
            string LsCatch = "";

            // The report name is sent as @report_name, and the path comes back in the ReportPath
            // table.
            Assert.True(new CORE.Reports.Reports().FetchReportPath(StandIn.ConfigPath, "P0001", "MemberDirectory", "LINK01", ref LdsPath, ref LsCatch), LsCatch);

            Assert.Equal("/WebClub/MemberDirectory", LdsPath.Tables["ReportPath"].Rows[0]["report_path"]);
            Assert.Equal("MemberDirectory", StandIn.LastCall("fetch_rdl_report_path")["@report_name"]);
        }
    }
}
