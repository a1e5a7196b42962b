/*
 * Tests role and template settings. UserRoles browses, loads and saves a role, and it refuses a
 * save either through its own required-field checks or through a code the procedure returns.
 * UserRoleTemplate lists templates and fetches one with its property list. TemplateMaster lists
 * templates and their capabilities and saves one. LoadRecords and FetchTemplate also copy values
 * from the result onto the object's own properties, which a later save then sends.
 * StandIn.WithAnswer makes one procedure answer with a refusal only while its callback runs.
 */
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsB
{
    public class RolesAndTemplatesTests
    {
        [Fact]
        public void UserRoleIsBrowsedLoadedAndSaved()
        {
            UserRoles LobjRoles = new UserRoles();
            // CODE is the search code for the browse list and the key for LoadRecords.
            LobjRoles.CODE = "FOM";
            DataSet LdsBrowse = null, LdsRole = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjRoles.FetchBrowserList(StandIn.ConfigPath, "P0001", ref LdsBrowse, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("FOM", LdsBrowse.Tables["BrowserList"].Rows[0]["user_role_code"]);
            Assert.Equal("FOM", StandIn.LastCall("clb_settings_fetchuserRolesBrw")["@search_code"]);

            Assert.True(LobjRoles.LoadRecords(StandIn.ConfigPath, "P0001", ref LdsRole, ref LsCatch), LsCatch);
            // LoadRecords fills NAME from the loaded role, so the save below sends the description
            // even though the test never sets it.
            Assert.Equal("Front office manager", LobjRoles.NAME);

            LobjRoles.ID = "0";
            LobjRoles.USER_CODE = "U001";
            // MENU_ID 12 reaches the procedure as the string "12".
            LobjRoles.MENU_ID = 12;
            Assert.True(LobjRoles.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_settings_saveuserrolesdtls");
            Assert.Equal("FOM", LobjCall["@user_role_code"]);
            Assert.Equal("Front office manager", LobjCall["@user_role_desc"]);
            Assert.Equal("12", LobjCall["@menu_id"]);
        }

        [Fact]
        public void UserRoleSaveRefusedByTheProcedureReturnsItsErrorCode()
        {
            UserRoles LobjRoles = new UserRoles();
            LobjRoles.CODE = "FOM";
            LobjRoles.NAME = "Front office manager";
            string LsReturn = "", LsCatch = "";
            // The refusal holds only inside the callback, so other calls to this procedure keep
            // their usual answer.
            StandIn.WithAnswer("clb_settings_saveuserrolesdtls", StandIn.Refusal("DUPL"), () =>
            {
                Assert.False(LobjRoles.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            });
            // A refusal from the procedure comes back as its code in LsReturn, while LsCatch stays
            // empty.
            Assert.Equal("DUPL", LsReturn);
            Assert.Equal("", LsCatch);
        }

        [Fact]
        public void UserRoleWithoutCodeAndNameIsRefusedWithTheirCodes()
        {
            string LsReturn = "", LsCatch = "";

            Assert.False(new UserRoles().SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));

            // A missing code and a missing name give two codes joined by a bar, with no trailing
            // newline.
            Assert.Equal("011|012", LsReturn);
        }

        [Fact]
        public void UserRoleTemplatesAreBrowsedAndOneIsFetchedWithItsProperties()
        {
            UserRoleTemplate LobjTemplate = new UserRoleTemplate();
            DataSet LdsBrowse = null, LdsTemplate = null;
            string LsCatch = "";

            Assert.True(LobjTemplate.FetchBrowserList(StandIn.ConfigPath, ref LdsBrowse, ref LsCatch), LsCatch);
            Assert.Equal("5", LdsBrowse.Tables["BrowserList"].Rows[0]["template_user_role_id"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("ayw_00q_00");
            // The browse list goes through a general browse procedure with @brw_id "19" for this
            // list, and @property_id is sent as NULL because FetchBrowserList takes no property.
            Assert.Equal("19", LobjCall["@brw_id"]);
            Assert.Equal("NULL", LobjCall["@property_id"]);

            // 5 is the template user role id and 1 is the property. Besides returning the property
            // list, the fetch sets USER_ROLE_CODE and USER_ROLE_DESC on the object.
            Assert.True(LobjTemplate.FetchTemplate(StandIn.ConfigPath, 5, 1, ref LdsTemplate, ref LsCatch), LsCatch);
            Assert.Equal("FOM", LobjTemplate.USER_ROLE_CODE);
            Assert.Equal("Front office manager", LobjTemplate.USER_ROLE_DESC);
            Assert.Equal("P0001", LdsTemplate.Tables["PropertyList"].Rows[0]["property_id"]);
            Assert.Equal("5", StandIn.LastCall("ayw_00q_13_03")["@template_user_role_id"]);
        }

        [Fact]
        public void TemplateMasterListsTemplatesTheirCapabilitiesAndSavesOne()
        {
            TemplateMaster LobjMaster = new TemplateMaster();
            LobjMaster.PRODUCT_ID = "WEBC";
            LobjMaster.PROPERTY_ID = "P0001";
            LobjMaster.TEMPLATE_ID = "T00001";
            LobjMaster.DESCRIPTION = "Cashier";
            LobjMaster.USER_CODE = "U001";
            DataSet LdsList = null, LdsCapabilities = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjMaster.FetchTemplateList(StandIn.ConfigPath, "P0001", ref LdsList, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("Cashier", LdsList.Tables["TemplateList"].Rows[0]["template_desc"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("mn50q_02");
            // The list call sends @select_ind D and passes PRODUCT_ID as @product.
            Assert.Equal("D", LobjCall["@select_ind"]);
            Assert.Equal("WEBC", LobjCall["@product"]);

            // The comma-separated access codes pass through unchanged as @treeviewitems.
            Assert.True(LobjMaster.FetchCapabilities(StandIn.ConfigPath, "MEM01,MEM02", ref LdsCapabilities, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("MEM01", LdsCapabilities.Tables["Capabilities"].Rows[0]["access_code"]);
            Assert.Equal("MEM01,MEM02", StandIn.LastCall("mn50q_03_LoadDlg")["@treeviewitems"]);

            Assert.True(LobjMaster.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            LobjCall = StandIn.LastCall("clb_settings_saveTemplate");
            Assert.Equal("T00001", LobjCall["@template_id"]);
            Assert.Equal("Cashier", LobjCall["@template_desc"]);
        }
    }
}
