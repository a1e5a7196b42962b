/*
 * Checks that Departments loads departments together with the front-office install flag and saves
 * an edited list as XML. It also checks that front-office charge codes are imported as department
 * rows.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class DepartmentsTests
    {
        [Fact]
        public void DepartmentsLoadAndSaveTheirListWithTheDescriptionEscaped()
        {
            Departments LobjDepartments = new Departments { USER_CODE = "U01", MENU_ID = "M0414", TERM_ID = "T01" };
            DataSet LdsDepartments = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjDepartments.LoadDepartments(StandIn.ConfigPath, "P0001", "U01", ref LdsDepartments, ref LsCatch));
            Assert.Equal("Food & Beverage", LdsDepartments.Tables["Departments"].Rows[0]["description"]);
            Assert.Equal("N", LdsDepartments.Tables["FOinstall"].Rows[0]["fo_install"]);
            Assert.Equal("U01", StandIn.LastCall("clb_settings_fetchDepartments")["@userid"]);

            // The ampersand in the description is escaped to &amp; in the saved XML.
            DepartmentList[] LarrList = { new DepartmentList { CODE = "D02", DESC = "Food & Beverage", REVENUE = "F", FREEZE = "N", MODE = "I", FORCLUB = "Y" } };
            Assert.True(LobjDepartments.SaveRecord(StandIn.ConfigPath, "P0001", LarrList, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            Assert.Equal("<main><Dept><row><dept_cd>D02</dept_cd><description>Food &amp; Beverage</description><rev_type>F</rev_type><del_flag>N</del_flag><mode>I</mode><forclub>Y</forclub><row_id>1</row_id></row></Dept></main>",
                StandIn.LastCall("clb_settings_saveDepartment")["@xml_Dept"]);
        }

        [Fact]
        public void ImportOfFrontOfficeChargeCodesSendsThemAsDepartments()
        {
            DataTable LdtTouche = new DataTable("ToucheDepartment");
            // The import reads the chchgcod and chchdesc columns; the expected XML shows them as
            // dept_cd and description.
            LdtTouche.Columns.Add("chchgcod");
            LdtTouche.Columns.Add("chchdesc");
            LdtTouche.Rows.Add("D07", "Laundry ");
            DataSet LdsImport = new DataSet();
            LdsImport.Tables.Add(LdtTouche);
            string LsReturn = "", LsCatch = "";

            Assert.True(new Departments { USER_CODE = "U01" }.ImportData(StandIn.ConfigPath, LdsImport, "P0001", "U01", ref LsReturn, ref LsCatch));

            Assert.Equal("2 rows imported", LsReturn);
            // Columns the table lacks, such as fx_allowed and revenue_type, still appear as empty
            // CDATA blocks, and property_id comes from the method argument. Each CDATA block is
            // preceded by a space, and 'Laundry ' is trimmed.
            Assert.Equal("<main><Dept><row><dept_cd> <![CDATA[D07]]></dept_cd><description> <![CDATA[Laundry]]></description><fx_allowed> <![CDATA[]]></fx_allowed>"
                + "<dept_print_seq_no> <![CDATA[]]></dept_print_seq_no><delete_flg> <![CDATA[]]></delete_flg><property_id> <![CDATA[P0001]]></property_id><revenue_type> <![CDATA[]]></revenue_type><row_id>1</row_id></row></Dept></main>",
                StandIn.LastCall("clb_settings_importDepartment")["@xml_Dept"]);
        }
    }
}
