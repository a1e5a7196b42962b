/*
 * Covers Property browse, record load with tax ids, two logo loads, and saving with logo bytes.
 * The browse also sets GST_INSTALL on the object. LoadRecords fills the contact and tax fields
 * that SaveRecord then sends back.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class PropertyTests
    {
        [Fact]
        public void PropertyBrowsesLoadsWithItsTaxIdsAndSavesWithItsLogo()
        {
            Property LobjProperty = new Property { PROPERTY_CODE = "P0001", USER_ID = "U01", MenuId = "M0401", WORKING_PROPERTY = "P0001" };
            DataSet LdsBrowse = null, LdsRecord = null, LdsLogo = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjProperty.FetchBrowserList(StandIn.ConfigPath, ref LdsBrowse, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("Sunrise Club", LdsBrowse.Tables["BrowserList"].Rows[0]["property_name"]);
            // GST_INSTALL is set as a side effect of FetchBrowserList, before any record is
            // loaded.
            Assert.Equal("Y", LobjProperty.GST_INSTALL);

            Assert.True(LobjProperty.LoadRecords(StandIn.ConfigPath, ref LdsRecord, ref LsCatch));
            Assert.Equal("asha@club.test", LobjProperty.CONTACT_PERSON_EMAIL);
            Assert.Equal("27AAACS1234F1Z5", LobjProperty.GST_REGNO);
            Assert.Equal("AAACS1234F", LobjProperty.PAN_NUMBER);
            // LoadLogo keys on PROPERTY_CODE, sent as @property_id.
            Assert.True(LobjProperty.LoadLogo(StandIn.ConfigPath, ref LdsLogo, ref LsCatch));
            Assert.Equal("image/png", LdsLogo.Tables[0].Rows[0]["logo_content_type"]);
            Assert.Equal("P0001", StandIn.LastCall("clb_settings_logo")["@property_id"]);
            // LoadLogoNullcheck instead sends its int argument as @property_id of ayw_00q_12_03.
            Assert.True(LobjProperty.LoadLogoNullcheck(StandIn.ConfigPath, ref LdsLogo, ref LsCatch, 1));
            Assert.Equal("1", StandIn.LastCall("ayw_00q_12_03")["@property_id"]);

            // The logo bytes must appear as hex text in @property_logo; upper-casing makes the
            // check independent of letter case.
            LobjProperty.COMPANY_LOGO = new byte[] { 0x89, 0x50, 0x4E, 0x47 };
            LobjProperty.IMAGE_TYPE = "image/png";
            LobjProperty.CONTACT_PERSON_PHONE = "98452";
            Assert.True(LobjProperty.SaveRecord(StandIn.ConfigPath, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_settings_savepropertydtls");
            // The phone set here replaces the loaded one, while the email and GST number sent are
            // the ones LoadRecords filled.
            Assert.Equal("98452", LobjCall["@contact_person_phone"]);
            Assert.Equal("asha@club.test", LobjCall["@contact_person_email"]);
            Assert.Equal("27AAACS1234F1Z5", LobjCall["@gstno"]);
            Assert.Equal("IN", LobjCall["@country_code"]);
            Assert.Contains("89504E47", LobjCall["@property_logo"].ToUpperInvariant());
        }
    }
}
