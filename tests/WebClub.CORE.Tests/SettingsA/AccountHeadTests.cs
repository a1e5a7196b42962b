/*
 * Checks that AccountHead loads account heads together with a front-office install flag and saves
 * an edited list as XML. It also checks that a DataSet table is imported as XML with its values in
 * CDATA. Load and save share one object, whose USER_CODE, MENU_ID and TERM_ID are set first;
 * TERM_ID reaches the fetch procedure as @term_id.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class AccountHeadTests
    {
        [Fact]
        public void AccountHeadsLoadAndSaveTheirListAsXml()
        {
            AccountHead LobjAccounts = new AccountHead { USER_CODE = "U01", MENU_ID = "M0413", TERM_ID = "T01" };
            DataSet LdsAccounts = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjAccounts.LoadAccounts(StandIn.ConfigPath, "P0001", "U01", ref LdsAccounts, ref LsCatch));
            Assert.Equal("Bar sales", LdsAccounts.Tables["AccountHead"].Rows[0]["description"]);
            Assert.Equal("Y", LdsAccounts.Tables["FOinstall"].Rows[0]["fo_install"]);
            Assert.Equal("T01", StandIn.LastCall("clb_settings_fetchAccountHead")["@term_id"]);

            // The ampersand in the description is escaped to &amp; in the saved XML, while the
            // codes and flags are written as they are.
            AccountHeadList[] LarrList = { new AccountHeadList { CODE = "A02", DESC = "Rooms & Halls", FREEZE = "N", MODE = "I", FORCLUB = "Y" } };
            Assert.True(LobjAccounts.SaveRecord(StandIn.ConfigPath, "P0001", LarrList, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            Assert.Equal("<main><Acc><row><acct_cd>A02</acct_cd><description>Rooms &amp; Halls</description><del_flag>N</del_flag><mode>I</mode><forclub>Y</forclub><row_id>1</row_id></row></Acc></main>",
                StandIn.LastCall("clb_settings_saveAccountHead")["@xml_Acc"]);
        }

        [Fact]
        public void ImportSendsTheRowsOfTheDataSetAsCDataXml()
        {
            DataTable LdtAccounts = new DataTable("Accounts");
            foreach (string LsColumn in new[] { "acct_cd", "description", "acct_print_seq_no", "delete_flg", "property_id" })
                LdtAccounts.Columns.Add(LsColumn);
            // The row has spaces around its values and a ']]>' inside the description. In the
            // expected XML each value is trimmed and each CDATA block is preceded by a space. The
            // ']]>' is split across two CDATA sections so that it cannot close the first one
            // early.
            LdtAccounts.Rows.Add("A09 ", " Spa ]]> Gym", "4", "N", "P0001");
            DataSet LdsImport = new DataSet();
            LdsImport.Tables.Add(LdtAccounts);
            string LsReturn = "", LsCatch = "";

            Assert.True(new AccountHead { USER_CODE = "U01", MENU_ID = "M0413" }.ImportData(StandIn.ConfigPath, LdsImport, "P0001", "U01", ref LsReturn, ref LsCatch));

            Assert.Equal("2 rows imported", LsReturn);
            var LobjCall = StandIn.LastCall("clb_settings_imp_accthead");
            Assert.Equal("<main><acct><row><acct_cd> <![CDATA[A09]]></acct_cd><description> <![CDATA[Spa ]]]]><![CDATA[> Gym]]></description>"
                + "<acct_print_seq_no> <![CDATA[4]]></acct_print_seq_no><delete_flg> <![CDATA[N]]></delete_flg><property_id> <![CDATA[P0001]]></property_id><row_id>1</row_id></row></acct></main>", LobjCall["@xml_acct"]);
            // An import is marked by sending @imp_flg as Y.
            Assert.Equal("Y", LobjCall["@imp_flg"]);
        }
    }
}
