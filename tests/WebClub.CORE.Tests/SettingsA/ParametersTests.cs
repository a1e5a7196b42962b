/*
 * Checks that Parameters fetches three named tables for a user. It also checks that a
 * ParameterList array is saved as XML with each value wrapped in CDATA.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class ParametersTests
    {
        [Fact]
        public void ParametersLoadTheirThreeTablesAndSaveTheValuesAsCDataXml()
        {
            Parameters LobjParameters = new Parameters { USER_CODE = "U01", MENU_ID = "M0417", TERM_ID = "T01" };
            DataSet LdsParameters = null;
            string LsReturn = "", LsCatch = "";

            // The answer's tables come back named Parameters, FeeDist and ParamDesc, and the user
            // argument goes out as @userid.
            Assert.True(LobjParameters.FetchParameters(StandIn.ConfigPath, "P0001", "U01", ref LdsParameters, ref LsReturn, ref LsCatch));
            Assert.Equal("15", LdsParameters.Tables["Parameters"].Rows[0]["control_value"]);
            Assert.Equal("SUB", LdsParameters.Tables["FeeDist"].Rows[0]["fee_type"]);
            Assert.Equal("Days of grace", LdsParameters.Tables["ParamDesc"].Rows[0]["info"]);
            Assert.Equal("U01", StandIn.LastCall("clb_settings_fetchParameters")["@userid"]);

            // INFO holds angle brackets, which show that values are kept raw inside CDATA rather
            // than escaped.
            ParameterList[] LarrList = { new ParameterList { CONTROL_CODE = "GRACE_DAYS", CONTROL_VALUE = "20", DATA_TYPE = "N", INFO = "Days <of> grace" } };
            Assert.True(LobjParameters.SaveRecord(StandIn.ConfigPath, "P0001", LarrList, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            // row_id stays outside CDATA because it is the item's 1-based position, made by the
            // code rather than taken from the item.
            Assert.Equal("<main><parameters><row><control_code><![CDATA[GRACE_DAYS]]></control_code><control_value><![CDATA[20]]></control_value>"
                + "<data_type><![CDATA[N]]></data_type><info><![CDATA[Days <of> grace]]></info><row_id>1</row_id></row></parameters></main>",
                StandIn.LastCall("clb_settings_saveParameters")["@xml_values"]);
        }
    }
}
