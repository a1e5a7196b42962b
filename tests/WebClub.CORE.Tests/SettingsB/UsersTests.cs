/*
 * Tests the Users settings class against the SQL Server answer files and their call journal. Each
 * test sets fields on a Users object, calls one method with StandIn.ConfigPath, and asserts its
 * bool result, passing LsCatch as the failure message. It then checks the parameters that
 * StandIn.LastCall reads back from the journal. NewUser builds a user that passes validation; the
 * save and refusal tests share it. The save test also finds its sent mail in MailDir through
 * MailsTo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsB
{
    public class UsersTests
    {
        /// <summary>
        /// Folder where sent messages land as files. MailsTo scans it; when it is missing, no mails
        /// are found and no exception is thrown.
        /// </summary>
        private const string MailDir = "/tmp/webclub-mail/new";

        [Fact]
        public void UserIsBrowsedAndLoadedWithItsRoleCodeAndDesignation()
        {
            Users LobjUsers = new Users();
            LobjUsers.NAME = "Ravi";
            LobjUsers.USER_CODE = "U001";
            DataSet LdsBrowse = null, LdsUser = null;
            string LsReturn = "", LsCatch = "";

            // NAME becomes @search_name and the property argument becomes @search_property. The
            // row data comes from the procedure's answer file.
            Assert.True(LobjUsers.SearchBrowserList(StandIn.ConfigPath, "P0001", ref LdsBrowse, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("U007", LdsBrowse.Tables["BrowserList"].Rows[0]["user_code"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_settings_fetchusersBrw");
            Assert.Equal("Ravi", LobjCall["@search_name"]);
            Assert.Equal("P0001", LobjCall["@search_property"]);

            Users LobjUser = new Users();
            // LoadRecords sends ID as @user_code and copies the returned row into the fields.
            // FROZEN is a char, hence the 'N' comparison.
            LobjUser.ID = "U007";
            Assert.True(LobjUser.LoadRecords(StandIn.ConfigPath, ref LdsUser, ref LsCatch, "P0001"), LsCatch);
            Assert.Equal("U007", StandIn.LastCall("clb_settings_fetchuserdtls")["@user_code"]);
            Assert.Equal("Ravi Kumar", LobjUser.NAME);
            Assert.Equal("FOM", LobjUser.USER_ROLE_CODE);
            Assert.Equal("Manager", LobjUser.DESIGNATION);
            Assert.Equal("ravi@club.test", LobjUser.CONTACT_EMAIL_ID);
            Assert.Equal('N', LobjUser.FROZEN);

            // LoadListRecord reads USER_CODE, not ID, for its @id parameter, and fills three named
            // tables.
            LobjUser.USER_CODE = "U007";
            Assert.True(LobjUser.LoadListRecord(StandIn.ConfigPath, "P0001", ref LdsUser, ref LsCatch), LsCatch);
            Assert.Equal("FOM", LdsUser.Tables["UserRole"].Rows[0]["user_role_code"]);
            Assert.Equal("Sunrise Club", LdsUser.Tables["PropertyList"].Rows[0]["property_name"]);
            Assert.Equal("P0001", LdsUser.Tables["MappedPropertyList"].Rows[0]["property_id"]);
            Assert.Equal("U007", StandIn.LastCall("clb_settings_fetchpropertylist")["@id"]);
        }

        [Fact]
        public void NewUserIsSavedWithItsPropertiesAndMailedTheGeneratedPassword()
        {
            // A recipient used only here keeps other tests' mails from matching. Old mails are
            // deleted first so that Single() below finds exactly this run's message.
            const string LsRecipient = "mina.settingsb@club.test";
            foreach (string LsOld in MailsTo(LsRecipient))
            {
                File.Delete(LsOld);
            }
            Users LobjUser = NewUser();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjUser.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);

            // An empty LsReturn means no validation codes were raised.
            Assert.Equal("", LsReturn);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_settings_saveuserdialogdtls");
            // XML_PROPERTY_USER_DATA is serialized in array order, with row_id counting from 1:
            // P0001 gets 1 and P0002 gets 2.
            Assert.Equal("<main><mappedproperty><row><property_id>P0001</property_id><row_id>1</row_id></row><row><property_id>P0002</property_id><row_id>2</row_id></row></mappedproperty></main>", LobjCall["@xmlMappedPropertyData"]);
            Assert.Equal("U009", LobjCall["@code"]);
            Assert.Equal(LsRecipient, LobjCall["@email"]);
            Assert.Equal("FOM", LobjCall["@user_role_code"]);
            Assert.Equal("P0001", StandIn.LastCall("clb_setting_Usermailsend")["@property_id"]);

            string LsMail = MailsTo(LsRecipient).Single();
            string LsText = File.ReadAllText(LsMail);
            Assert.Contains("Subject: CLUB: Your account has been created in CLUB !!!", LsText);
            Assert.Contains("From: office@club.test", LsText);
            // Undoes quoted-printable encoding in two steps. First, soft line breaks ("=" at a
            // line end) are removed so that split escapes rejoin. Then each =XX hex escape becomes
            // its character, for example "=3D" becomes "=".
            string LsBody = Regex.Replace(Regex.Replace(LsText, "=\r?\n", ""), "=([0-9A-F]{2})", LobjHex => ((char)Convert.ToInt32(LobjHex.Groups[1].Value, 16)).ToString());
            Assert.Contains("<p>Dear Mina Shah,</p>", LsBody);
            Assert.Contains("<p>User ID: U009</p>", LsBody);
            // Groups[1].Value is empty when nothing matches, so the length check also catches a
            // missing password line.
            string LsPassword = Regex.Match(LsBody, "<p>Password: ([0-9a-f]{10})</p>").Groups[1].Value;
            Assert.Equal(10, LsPassword.Length);
            // The stored @user_password must equal EncryptPassword of the mailed plain text,
            // computed on a fresh instance.
            Assert.Equal(new Users().EncryptPassword(LsPassword), LobjCall["@user_password"]);
        }

        [Fact]
        public void RolePropertyMappingIsCheckedSavedAndFetched()
        {
            Users LobjUser = new Users();
            LobjUser.USER_ROLE_CODE = "FOM";
            LobjUser.USER_ROLE_ID = 5;
            LobjUser.XML_PROPERTY_USER_DATA = new[] { new PropertyList { ID = "P0001" } };
            DataSet LdsMapping = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjUser.CheckUserRolePropertyRecord(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            // The check call gets the same mappedproperty XML shape, here with a single row.
            Assert.Equal("<main><mappedproperty><row><property_id>P0001</property_id><row_id>1</row_id></row></mappedproperty></main>", StandIn.LastCall("ayw_00q_11_08")["@xmlMappedPropertyData"]);

            Assert.True(LobjUser.SaveUserRoleRecord(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            Dictionary<string, string> LobjCall = StandIn.LastCall("ayw_00q_11_05");
            Assert.Equal("FOM", LobjCall["@user_role_code"]);
            Assert.Equal("<main><mappedproperty><row><property_id>P0001</property_id><row_id>1</row_id></row></mappedproperty></main>", LobjCall["@xmlMappedPropertyData"]);
            // Only the date part is compared, so the time of the call doesn't matter.
            Assert.Equal(DateTime.Today, DateTime.Parse(LobjCall["@DateUpdated"]).Date);

            Assert.True(LobjUser.SaveUserRolePropertyRecord(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            // USER_ROLE_ID 5 reaches the journal as the text "5".
            Assert.Equal("5", StandIn.LastCall("ayw_00q_11_07")["@user_role_id"]);

            Assert.True(LobjUser.FetchUserRolePropertyMapping(StandIn.ConfigPath, ref LdsMapping, ref LsCatch), LsCatch);
            Assert.Equal("P0001", LdsMapping.Tables["UserRoleProperty"].Rows[0]["property_id"]);
            Assert.Equal("FOM", StandIn.LastCall("ayw_00q_11_00_UR")["@user_role_code"]);
        }

        [Fact]
        public void UserWithoutRequiredFieldsOrWithABadContactEmailIsRefusedWithItsCodes()
        {
            Users LobjUser = new Users();
            string LsReturn = "", LsCatch = "";
            // An empty Users object yields five codes joined by "|". The asserted order fixes the
            // order in which they are raised.
            Assert.False(LobjUser.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("011|012|045|033|070", LsReturn);

            LobjUser = NewUser();
            // Only the contact email and the default property differ from a valid user. "Select"
            // is refused here, and the codes become "013|033".
            LobjUser.CONTACT_EMAIL_ID = "mina.club";
            LobjUser.DEFAULT_PROPERTY_ID = "Select";
            LsReturn = "";
            Assert.False(LobjUser.SaveRecord(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("013|033", LsReturn);
            // An empty LsCatch shows the refusal is a validation result, not a caught exception.
            Assert.Equal("", LsCatch);
        }

        private static Users NewUser()
        {
            Users LobjUser = new Users();
            LobjUser.ID = "0";
            LobjUser.CODE = "U009";
            LobjUser.NAME = "Mina Shah";
            LobjUser.CONTACT_EMAIL_ID = "mina.settingsb@club.test";
            LobjUser.CONTACT_MOBILE = "+919845000002";
            LobjUser.DESIGNATION = "Cashier";
            LobjUser.DEFAULT_PROPERTY_ID = "P0001";
            LobjUser.USER_ROLE_CODE = "FOM";
            LobjUser.USER_CODE = "U001";
            // MAIL_TEMPLATE_PATH ends with a directory separator, the same way ConfigPath does.
            LobjUser.MAIL_TEMPLATE_PATH = Path.Combine(StandIn.ConfigPath, "MailTemplates") + Path.DirectorySeparatorChar;
            LobjUser.XML_PROPERTY_USER_DATA = new[] { new PropertyList { ID = "P0001" }, new PropertyList { ID = "P0002" } };
            return LobjUser;
        }

        private static IEnumerable<string> MailsTo(string LsRecipient)
        {
            if (!Directory.Exists(MailDir))
            {
                return new string[0];
            }
            // Each file is read whole and kept when it holds the "X-RcptTo: " header for the
            // recipient. ToList reads all files now, before any later deletion.
            return Directory.GetFiles(MailDir).Where(LsFile => File.ReadAllText(LsFile).Contains("X-RcptTo: " + LsRecipient)).ToList();
        }
    }
}
