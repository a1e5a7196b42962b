/*
 * Tests UserSetup for saving a user with its company and chain, and for listing, creating and
 * saving role templates. It also checks the validation codes returned when required values are
 * missing or malformed. All inputs are properties on the object. NewUser therefore builds a user
 * with every value the save needs, and the failure test then spoils one or two of those values.
 */
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsB
{
    public class UserSetupTests
    {
        [Fact]
        public void UserIsLoadedAndSavedWithItsCompany()
        {
            UserSetup LobjSetup = NewUser();
            DataSet LdsUser = null;
            string LsReturn = "", LsCatch = "";

            // LoadUserDetails is keyed by USER_ID and returns the user details and the temporary
            // property list as separate tables.
            Assert.True(LobjSetup.LoadUserDetails(StandIn.ConfigPath, "P0001", ref LdsUser, ref LsCatch), LsCatch);
            Assert.Equal("Ravi Kumar", LdsUser.Tables["UserDetails"].Rows[0]["user_name"]);
            Assert.Equal("P0001", LdsUser.Tables["TempPropList"].Rows[0]["property_id"]);
            Assert.Equal("U007", StandIn.LastCall("mn07q_02")["@user_id"]);

            Assert.True(LobjSetup.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_user_setup");
            Assert.Equal("U007", LobjCall["@user_id"]);
            Assert.Equal("CO001", LobjCall["@company_id"]);
            Assert.Equal("C01", LobjCall["@chain_id"]);
            Assert.Equal("ravi@club.test", LobjCall["@email_id"]);
            // USERDEFINED_XML passes through unchanged as @xml_UserField.
            Assert.Equal("<main><row><field>F01</field><value>12</value></row></main>", LobjCall["@xml_UserField"]);
        }

        [Fact]
        public void RoleTemplateIsListedCreatedAndSavedWithItsAccessList()
        {
            UserSetup LobjSetup = new UserSetup();
            LobjSetup.TEMP_ID = "T00001";
            LobjSetup.TEMPLATE_ID = "T00001";
            LobjSetup.USER_CODE = "U001";
            LobjSetup.DESCRIPTION = "Cashier";
            LobjSetup.PRODUCTID = "WEBC";
            LobjSetup.USERDEFINED_XML = "<main><row><access_code>MEM01</access_code></row></main>";
            DataSet LdsRoles = null, LdsAccess = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjSetup.ShowRoleList(StandIn.ConfigPath, "P0001", ref LdsRoles, ref LsCatch), LsCatch);
            Assert.Equal("MEM01", LdsRoles.Tables["AccessList"].Rows[0]["access_code"]);
            Assert.Equal("F01", LdsRoles.Tables["FunctionList"].Rows[0]["function_code"]);
            Assert.Equal("T00001", StandIn.LastCall("clb_fetch_role_template")["@template_id"]);

            Assert.True(LobjSetup.ShowAllAccessList(StandIn.ConfigPath, ref LdsAccess, ref LsCatch), LsCatch);
            Assert.Equal("T00001", LdsAccess.Tables["AccessList"].Rows[0]["template_id"]);
            // When listing all access, PRODUCTID reaches mn50q_02 as @product_id, whereas
            // TemplateMaster sends its product as @product.
            Assert.Equal("WEBC", StandIn.LastCall("mn50q_02")["@product_id"]);

            Assert.True(LobjSetup.SaveNewTemplate(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("T00001", StandIn.LastCall("clb_save_new_template")["@template_id"]);

            // SaveTemplateRecord uses a different procedure from SaveNewTemplate. It sends
            // DESCRIPTION as @desn and the access XML as @xml_RoleField.
            Assert.True(LobjSetup.SaveTemplateRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_saverole_template");
            Assert.Equal("Cashier", LobjCall["@desn"]);
            Assert.Equal("<main><row><access_code>MEM01</access_code></row></main>", LobjCall["@xml_RoleField"]);
        }

        [Fact]
        public void UserAndRoleTemplateWithoutRequiredFieldsAreRefusedWithTheirCodes()
        {
            UserSetup LobjSetup = new UserSetup();
            string LsReturn = "", LsCatch = "";
            // An empty object gives four codes joined by bars, and the save returns false.
            Assert.False(LobjSetup.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("067|012|052|165", LsReturn);

            LobjSetup = NewUser();
            // A short password and a malformed email each add their own code, so only those two
            // are returned while the rest of NewUser's values pass.
            LobjSetup.USER_PASSWORD = "abc";
            LobjSetup.EMAIL_ID = "ravi at club";
            Assert.False(LobjSetup.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("794|363", LsReturn);

            // The template save applies its own required-value checks, separate from the user
            // save.
            Assert.False(new UserSetup().SaveTemplateRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("789|600|790", LsReturn);
            // Validation refusals leave LsCatch empty.
            Assert.Equal("", LsCatch);
        }

        /// <summary>
        /// Builds a user that passes every check in SaveRecord. It serves both as the success case
        /// and as the base for the failure cases.
        /// </summary>
        private static UserSetup NewUser()
        {
            UserSetup LobjSetup = new UserSetup();
            LobjSetup.USER_ID = "U007";
            LobjSetup.USER_NAME = "Ravi Kumar";
            LobjSetup.USER_PASSWORD = "secret7";
            LobjSetup.TEMPLATE_ID = "T00001";
            LobjSetup.DEPARTMENT_TYPE = "FO";
            LobjSetup.CHAIN_ID = "C01";
            LobjSetup.COMPANY_ID = "CO001";
            LobjSetup.EMAIL_ID = "ravi@club.test";
            LobjSetup.USER_CODE = "U001";
            LobjSetup.USERDEFINED_XML = "<main><row><field>F01</field><value>12</value></row></main>";
            return LobjSetup;
        }
    }
}
