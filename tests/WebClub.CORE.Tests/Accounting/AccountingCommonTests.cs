/*
 * Checks that FetchAccountingParams returns its lookups as four tables read by name: Types,
 * Status, Properties and Periodicity. It also checks that the USER_ID property, not the property
 * id argument, is what goes to clb_accounting_fetchAcctParams as @user_id.
 */
using System.Data;
using WebClub.CORE.Accounting;
using Xunit;

namespace WebClub.CORE.Tests.Accounting
{
    public class AccountingCommonTests
    {
        [Fact]
        public void AccountingLookupsComeBackAsNamedTables()
        {
            AccountingCommon LobjCommon = new AccountingCommon();
            LobjCommon.USER_ID = "U01";
            DataSet Lds = new DataSet();
            string LsCatch = "";

            Assert.True(LobjCommon.FetchAccountingParams(StandIn.ConfigPath, "P0001", ref Lds, ref LsCatch), LsCatch);
            Assert.Equal("SUB", Lds.Tables["Types"].Rows[0]["type_id"]);
            Assert.Equal("A", Lds.Tables["Status"].Rows[0]["status_id"]);
            Assert.Equal("Sunrise Club", Lds.Tables["Properties"].Rows[0]["property_name"]);
            Assert.Equal("M", Lds.Tables["Periodicity"].Rows[0]["periodicity"]);
            // The property id is passed as an argument, but the user id reaches the procedure only
            // through the USER_ID property set above.
            Assert.Equal("U01", StandIn.LastCall("clb_accounting_fetchAcctParams")["@user_id"]);
        }
    }
}
