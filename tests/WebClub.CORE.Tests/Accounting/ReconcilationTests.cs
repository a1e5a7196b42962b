/*
 * Tests how Reconcilation fetches reconciliation data. The type, date range, property and show-by
 * flag go to one procedure, and its two result sets come back as reco_data and inv_reco_data. When
 * the procedure is missing, the call returns false and puts SQL Server's error text in LsCatch
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Others;
using Xunit;

namespace WebClub.CORE.Tests.Accounting
{
    public class ReconcilationTests
    {
        [Fact]
        public void ReconciliationDataIsFetchedForTheTypeAsText()
        {
            DataSet Lds = new DataSet();
            string LsCatch = "";

            Assert.True(new Reconcilation().FetchClubTransaction(StandIn.ConfigPath, new DateTime(2024, 3, 1), new DateTime(2024, 3, 5), "GL", "P0001", "D", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("9001", Lds.Tables["reco_data"].Rows[0]["trans_seq_no"]);
            Assert.Equal("1201", Lds.Tables["inv_reco_data"].Rows[0]["invoice_no"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_fetch_reconcilation_data");
            Assert.Equal("GL", LobjSent["@type_of"]);
            Assert.Equal("2024-03-01 00:00:00", LobjSent["@from_dt"]);
            Assert.Equal("D", LobjSent["@show_by"]);
        }

        [Fact]
        public void AMissingProcedureGivesFalseWithSqlServersMessage()
        {
            DataSet Lds = new DataSet();
            string LsCatch = "";

            // With a null answer the call fails with SQL Server's missing-procedure message, which
            // must appear unchanged at the start of LsCatch.
            bool LbDone = StandIn.WithAnswer("clb_fetch_reconcilation_data", null,
                () => new Reconcilation().FetchClubTransaction(StandIn.ConfigPath, new DateTime(2024, 3, 1), new DateTime(2024, 3, 5), "GL", "P0001", "D", ref Lds, ref LsCatch));

            Assert.False(LbDone);
            Assert.StartsWith("Could not find stored procedure 'clb_fetch_reconcilation_data'.", LsCatch);
        }
    }
}
