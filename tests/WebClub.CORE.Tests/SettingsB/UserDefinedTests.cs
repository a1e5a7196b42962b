/*
 * Tests the user-defined codes, fields, field-list links and data classes. Each load reads a table
 * for the property, and each save turns an array of row objects into an XML string sent as
 * @xml_User. The expected XML fixes the escaping: codes are entity-escaped, descriptions go in
 * CDATA with any ]]> split across two CDATA sections, and the links class wraps every value in
 * CDATA. Rows with an empty code are left out, but row_id keeps the array position, so the ids can
 * have gaps.
 */
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsB
{
    public class UserDefinedTests
    {
        [Fact]
        public void UserDefinedCodesAreLoadedAndSavedAsXml()
        {
            UserDefinedCodes LobjCodes = new UserDefinedCodes();
            LobjCodes.TERM_ID = "T1";
            LobjCodes.USER_CODE = "U001";
            LobjCodes.MENU_ID = "612";
            DataSet LdsCodes = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjCodes.LoadUserCode(StandIn.ConfigPath, "P0001", ref LdsCodes, ref LsCatch), LsCatch);
            Assert.Equal("Golf handicap", LdsCodes.Tables["UserCode"].Rows[0]["description"]);
            Assert.Equal("T1", StandIn.LastCall("clb_settings_fetchUserDefinedCode")["@term_id"]);

            // The middle entry has an empty CODE and is left out. The third puts a < in the code
            // and a ]]> in the description to exercise both escaping paths.
            UserCodeList[] LarrCodes =
            {
                new UserCodeList { CODE = "U01", DESC = "Food & Beverage", FREEZE = "N", MODE = "E", InquiryFlg = "Y" },
                new UserCodeList { CODE = "", DESC = "skipped" },
                new UserCodeList { CODE = "U<2", DESC = "a]]>b", FREEZE = "Y", MODE = "I", InquiryFlg = "N" }
            };
            Assert.True(LobjCodes.SaveRecord(StandIn.ConfigPath, "P0001", LarrCodes, ref LsReturn, ref LsCatch), LsCatch);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_settings_saveUserDefinedCode");
            // The ampersand in the first description stays raw because it sits inside CDATA, and
            // the third row keeps row_id 3 although only two rows are written.
            Assert.Equal("<main><User>"
                + "<row><code>U01</code><description><![CDATA[Food & Beverage]]></description><del_flag>N</del_flag><mode>E</mode><inquiry_flg>Y</inquiry_flg><row_id>1</row_id></row>"
                + "<row><code>U&lt;2</code><description><![CDATA[a]]]]><![CDATA[>b]]></description><del_flag>Y</del_flag><mode>I</mode><inquiry_flg>N</inquiry_flg><row_id>3</row_id></row>"
                + "</User></main>", LobjCall["@xml_User"]);
            // The MENU_ID property reaches the procedure as @menu_id.
            Assert.Equal("612", LobjCall["@menu_id"]);
        }

        [Fact]
        public void UserDefinedFieldsAreLoadedAndSavedAsXml()
        {
            UserDefinedFields LobjFields = new UserDefinedFields();
            LobjFields.USER_CODE = "U001";
            DataSet LdsFields = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjFields.LoadUserCode(StandIn.ConfigPath, "P0001", ref LdsFields, ref LsCatch), LsCatch);
            Assert.Equal("F01", LdsFields.Tables["UserField"].Rows[0]["field_code"]);

            // FREEZE is written as del_flag and IS_UNIQUE as is_unique.
            UserFieldList[] LarrFields = { new UserFieldList { USR_CODE = "U01", FIELD_CODE = "F01", FIELD_TYPE = "T", FIELD_DESC = "Handicap", FREEZE = "N", MODE = "I", IS_UNIQUE = "Y" } };
            Assert.True(LobjFields.SaveRecord(StandIn.ConfigPath, "P0001", LarrFields, ref LsReturn, ref LsCatch), LsCatch);
            // The fields save uses the same @xml_User parameter name as the codes save, with a
            // Field element where the codes save has User.
            Assert.Equal("<main><Field><row><usr_code>U01</usr_code><field_code>F01</field_code><field_type>T</field_type><field_desc><![CDATA[Handicap]]></field_desc>"
                + "<del_flag>N</del_flag><mode>I</mode><is_unique>Y</is_unique><row_id>1</row_id></row></Field></main>", StandIn.LastCall("clb_settings_saveUserDefinedField")["@xml_User"]);
        }

        [Fact]
        public void UserDefinedFieldListLinksAreLoadedAndSavedAsXml()
        {
            UserDefinedFieldListLink LobjLink = new UserDefinedFieldListLink();
            DataSet LdsLinks = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjLink.LoadUserCode(StandIn.ConfigPath, "P0001", ref LdsLinks, ref LsCatch), LsCatch);
            Assert.Equal("U01", LdsLinks.Tables["UserFieldLink"].Rows[0]["usr_code"]);

            // SEQ_NO is an int and appears as its digits inside CDATA, while row_id counts rows
            // from 1 independently of it.
            UserDefinedFieldListLinkList[] LarrLinks = { new UserDefinedFieldListLinkList { SEQ_NO = 4, USR_CODE = "U01", FIELD_CODE = "F01", DESC = "Handicap", FREEZE = "N", MODE = "I" } };
            Assert.True(LobjLink.SaveRecord(StandIn.ConfigPath, "P0001", LarrLinks, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("<main><Link><row><seq_no><![CDATA[4]]></seq_no><usr_code><![CDATA[U01]]></usr_code><field_code><![CDATA[F01]]></field_code>"
                + "<field_desc><![CDATA[Handicap]]></field_desc><del_flag><![CDATA[N]]></del_flag><mode><![CDATA[I]]></mode><row_id><![CDATA[1]]></row_id></row></Link></main>",
                StandIn.LastCall("clb_settings_saveUserDefinedFieldListLink")["@xml_User"]);
        }

        [Fact]
        public void UserDefinedDataIsListedForTheModule()
        {
            UserDefinedData LobjData = new UserDefinedData();
            LobjData.MENU_ID = "MEM";
            LobjData.USER_ID = "U007";
            DataSet LdsData = null;
            string LsCatch = "";

            // MENU_ID and USER_ID reach the procedure as @module_id and @user_code.
            Assert.True(LobjData.FetchDataList(StandIn.ConfigPath, "P0001", ref LdsData, ref LsCatch), LsCatch);

            Assert.Equal("12", LdsData.Tables["DataList"].Rows[0]["field_value"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_settings_fetchUserDefinedData");
            Assert.Equal("MEM", LobjCall["@module_id"]);
            Assert.Equal("U007", LobjCall["@user_code"]);
        }
    }
}
