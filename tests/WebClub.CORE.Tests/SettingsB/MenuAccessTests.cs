/*
 * Covers two classes both named MenuAccess. The Menu one fetches sub-menus, a mini dashboard and
 * products for a user. The Settings one loads roles, reads role menu and dashboard rights, saves
 * menu rights as XML and removes them. Both take their inputs from properties set before the
 * calls, and the tests check the result tables and, through StandIn.LastCall, the parameters sent.
 * The last test shows the save refusing an object that has no role and no menus, reporting one
 * code for each.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace WebClub.CORE.Tests.SettingsB
{
    public class MenuAccessTests
    {
        [Fact]
        public void SubMenusMiniDashboardAndProductsAreFetchedForTheUser()
        {
            WebClub.CORE.Menu.MenuAccess LobjMenu = new WebClub.CORE.Menu.MenuAccess();
            LobjMenu.MENU_ID = "MEM";
            LobjMenu.USER_ID = "U007";
            LobjMenu.TERM_ID = "T1";
            DataSet LdsSubMenu = null, LdsDashboard = null, LdsProducts = null;
            string LsCatch = "";

            // MENU_ID and USER_ID set above reach clb_fetchsubmenu as @module_id and @user_code.
            Assert.True(LobjMenu.FetchSubMenu(StandIn.ConfigPath, "P0001", ref LdsSubMenu, ref LsCatch), LsCatch);
            Assert.Equal("Member Directory", LdsSubMenu.Tables["SubMenu"].Rows[0]["menu_desc"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_fetchsubmenu");
            Assert.Equal("MEM", LobjCall["@module_id"]);
            Assert.Equal("U007", LobjCall["@user_code"]);

            Assert.True(LobjMenu.FetchMiniDashboard(StandIn.ConfigPath, "P0001", "U007", ref LdsDashboard, ref LsCatch), LsCatch);
            Assert.Equal("42", LdsDashboard.Tables["DBData"].Rows[0]["value"]);

            Assert.True(LobjMenu.FetchProductList(StandIn.ConfigPath, "P0001", ref LdsProducts, ref LsCatch), LsCatch);
            Assert.Equal("WEBCLUB", LdsProducts.Tables["ProductList"].Rows[0]["product_id"]);
            Assert.Equal("U007", StandIn.LastCall("clb_fetchproductlist")["@user_code"]);
        }

        [Fact]
        public void RoleMenuRightsAreLoadedSavedAsXmlAndRemoved()
        {
            WebClub.CORE.Settings.MenuAccess LobjAccess = new WebClub.CORE.Settings.MenuAccess();
            LobjAccess.USER_ROLE_CODE = "FOM";
            // The empty entry between the two commas is dropped, and rowid numbers the kept ids 1
            // and 2, as the expected XML below shows.
            LobjAccess.MENU_LIST = "101,,102";
            LobjAccess.MENU_ATTRIBUTE = "M";
            LobjAccess.MENU_ID = 101;
            LobjAccess.USER_CODE = "U001";
            DataSet LdsRoles = null, LdsRights = null, LdsDashboardRights = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjAccess.LoadRecords(StandIn.ConfigPath, "P0001", ref LdsRoles, ref LsCatch), LsCatch);
            Assert.Equal("FOM", LdsRoles.Tables["UserRole"].Rows[0]["user_role_code"]);
            Assert.Equal("Members", LdsRoles.Tables["Menus"].Rows[0]["menu_desc"]);

            Assert.True(LobjAccess.FetchUserRoleAccessRights(StandIn.ConfigPath, "P0001", ref LdsRights, ref LsCatch), LsCatch);
            Assert.Equal("101", LdsRights.Tables["AssignedRights"].Rows[0]["menu_id"]);
            Assert.Equal("FOM", StandIn.LastCall("clb_settings_assignedmenu")["@user_role_code"]);

            // Here the property is given as the int 1, not as the P0001 code used by the other
            // calls, and it is sent as "1".
            Assert.True(LobjAccess.FetchUserRoleDashboardAccessRights(StandIn.ConfigPath, 1, ref LdsDashboardRights, ref LsCatch), LsCatch);
            Assert.Equal("301", LdsDashboardRights.Tables["AssignedRights"].Rows[0]["menu_id"]);
            Assert.Equal("1", StandIn.LastCall("ayw_00q_14_06")["@property_id"]);

            Assert.True(LobjAccess.SaveMenuAccessData(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_settings_savemenuacessdate");
            // Each menu id in MENU_LIST becomes its own row under main/menu, paired with its
            // rowid.
            Assert.Equal("<main><menu><row><menu_id>101</menu_id><rowid>1</rowid></row><row><menu_id>102</menu_id><rowid>2</rowid></row></menu></main>", LobjCall["@xml_menu_rights"]);
            Assert.Equal("M", LobjCall["@menu_attribute"]);

            Assert.True(LobjAccess.RemoveAccessRights(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            // RemoveAccessRights sends the single MENU_ID property, 101, not the MENU_LIST.
            Assert.Equal("101", StandIn.LastCall("clb_settings_removeaccessrights")["@menu_id"]);
        }

        [Fact]
        public void MenuRightsWithoutRoleAndMenusAreRefusedWithTheirCodes()
        {
            string LsReturn = "", LsCatch = "";

            // A fresh object has neither USER_ROLE_CODE nor MENU_LIST set.
            Assert.False(new WebClub.CORE.Settings.MenuAccess().SaveMenuAccessData(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));

            // The two codes are joined by a bar and followed by a newline, unlike the UserRoles
            // codes, which have no trailing newline.
            Assert.Equal("070|071" + Environment.NewLine, LsReturn);
        }
    }
}
