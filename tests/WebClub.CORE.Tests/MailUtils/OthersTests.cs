/*
 * Exercises the data loaders and savers of the Others namespace. Each load fills a DataSet by ref
 * whose tables are read back by name, and StandIn.LastCall gives the parameters the procedure
 * received. The save calls serialize their inputs to XML, and the expected strings pin down
 * element names, CDATA use and row numbering.
 */
using System;
using System.Data;
using WebClub.CORE.Others;
using Xunit;

namespace WebClub.CORE.Tests.MailUtils
{
    public class OthersTests
    {
        [Fact]
        public void BulkMailScreenLoadsItsFourLookups()
        {
            DataSet LdsLookups = null;
            string LsCatch = "";

            Assert.True(new BulkMail().LoadBulkMailOnLoad(StandIn.ConfigPath, ref LdsLookups, ref LsCatch), LsCatch);

            // Lookups are reached by table name, EventType and StatusType, not by position.
            Assert.Equal("BDAY", LdsLookups.Tables["EventType"].Rows[0]["event_type"]);
            Assert.Equal("AC", LdsLookups.Tables["StatusType"].Rows[0]["status_id"]);
            // The returned parameters are not compared here.
            StandIn.LastCall("clb_other_fetchPageLoadBulkMail");
        }

        [Fact]
        public void MisDataComesForTheReviewDate()
        {
            DataSet LdsMis = null;
            string LsCatch = "";

            Assert.True(new MisData().LoadMisData(StandIn.ConfigPath, "P0001", new DateTime(2024, 3, 5), ref LdsMis, ref LsCatch), LsCatch);

            Assert.Equal("1500", LdsMis.Tables["MisChargeData"].Rows[0]["amount"]);
            Assert.Equal("42", LdsMis.Tables["MisVisitData"].Rows[0]["visits"]);
            // The review date reaches @reviewdate in year-month-day form; StartsWith leaves any
            // time part unchecked.
            Assert.StartsWith("2024-03-05", StandIn.LastCall("clb_others_misdata")["@reviewdate"]);
        }

        [Fact]
        public void LabelDataComesForTheFiltersWithUnsetDatesAsNull()
        {
            // Filters are set through an initializer. TODT is left unset, and the asserts below
            // show it arriving as the text NULL while FROMDT arrives as a date.
            LabelPrinting LobjLabels = new LabelPrinting { MEMBER_ID = "M0001", MEMBERSHIP_TYPE = "LIFE", STATUS_ID = "AC", CHMEMBER = "Y", CHDEPENDENT = "N", FROMDT = new DateTime(2024, 1, 1), CHKBILLING_ADDRESS = "Y" };
            DataSet LdsLabels = null;
            string LsCatch = "";

            Assert.True(LobjLabels.LoadCardData(StandIn.ConfigPath, "P0001", ref LdsLabels, ref LsCatch), LsCatch);

            Assert.Equal("1 Club Road", LdsLabels.Tables["LabelPrinting"].Rows[0]["address1"]);
            var LobjCall = StandIn.LastCall("clb_others_fetchLabelPrinting");
            Assert.Equal("M0001", LobjCall["@memberid"]);
            Assert.Equal("P0001", LobjCall["@propertyid"]);
            Assert.StartsWith("2024-01-01", LobjCall["@P_joiningfrom"]);
            Assert.Equal("NULL", LobjCall["@P_joiningto"]);
            Assert.Equal("Y", LobjCall["@chk_billing_add"]);
        }

        [Fact]
        public void CardDataIsExportedAndItsPrintStatusSavedAsXml()
        {
            ExportCardData LobjCards = new ExportCardData();
            DataSet LdsCards = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjCards.LoadCardData(StandIn.ConfigPath, "P0001", ref LdsCards, ref LsCatch), LsCatch);
            Assert.Equal("C0001", LdsCards.Tables["CardDate"].Rows[0]["card_no"]);

            Assert.True(LobjCards.SaveCardPrintStatus(StandIn.ConfigPath, LdsCards.Tables["CardDate"], "P0001", ref LsReturn, ref LsCatch), LsCatch);
            // Unlike the lock XML below, the card XML has no CDATA, carries only member_id per row
            // and numbers rows from 0.
            Assert.Equal("<main><Members><row><member_id>M0001</member_id><row_id>0</row_id></row></Members></main>", StandIn.LastCall("clb_others_savecardprintstatus")["@xml_Carddata"]);
        }

        [Fact]
        public void RecordLocksAreListedAndReleasedAsXml()
        {
            DataSet LdsLocks = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(new LockMaintenance().LoadLockData(StandIn.ConfigPath, "P0001", ref LdsLocks, ref LsCatch), LsCatch);
            Assert.Equal("M0001", LdsLocks.Tables["LockData"].Rows[0]["field_value"]);

            // Terminal has a trailing space, which the XML drops: it becomes T01 inside CDATA. The
            // release uses a new LockMaintenance object, so it needs no state from LoadLockData.
            LockMaintenance[] LarrLocks = { new LockMaintenance { Terminal = "T01 ", Table_ID = "MM01", Field = "M0001", Lock = "E", Time = "10:15" } };
            Assert.True(new LockMaintenance().ReleaseLock(StandIn.ConfigPath, LarrLocks, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            var LobjCall = StandIn.LastCall("clb_save_lockmaintenance");
            Assert.Equal("<main><LockData><row><term_id><![CDATA[T01]]></term_id><table_id><![CDATA[MM01]]></table_id><value><![CDATA[M0001]]></value><Lock><![CDATA[E]]></Lock><Time><![CDATA[10:15]]></Time><row_id>1</row_id></row></LockData></main>", LobjCall["@xmldata"]);
            // The property argument goes to @property_id.
            Assert.Equal("P0001", LobjCall["@property_id"]);
        }
    }
}
