/*
 * Checks that Banner loads banner details and saves a banner whose uploaded image is renamed after
 * the new sequence. The test writes an upload file into a temp folder and first deletes any
 * 9_Photo.png, so the file checks after the save reflect only this run.
 */
using System.Data;
using System.IO;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class BannerTests
    {
        [Fact]
        public void BannersLoadAndASavedBannersImageTakesItsNewSequenceName()
        {
            // The folder path ends with the directory separator because file names are appended to
            // it directly.
            string LsFolder = Path.Combine(Path.GetTempPath(), "webclub-settingsa-banner") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(LsFolder);
            File.WriteAllText(LsFolder + "upload_41.png", "png");
            File.Delete(LsFolder + "9_Photo.png");
            Banner LobjBanner = new Banner { IMAGE_SERVER_PATH = LsFolder, seq_no = "0", disp_seq_no = "1", msg_detl_xml = "<msg>Swim week</msg>", img_file_name = "upload_41.png",
                freeze_status = "N", mode = "I", property_id = "P0001", user_id = "U01", menu_id = "M0424", from_dt = "01Dec2026", to_dt = "07Dec2026", facility_id = "SWIM" };
            DataSet LdsBanners = null;
            string LsReturn = "", LsCatch = "", LsNewSeq = "";

            Assert.True(LobjBanner.FetchBannerInfo(StandIn.ConfigPath, "P0001", "U01", 8, "A", ref LdsBanners, ref LsCatch));
            Assert.Equal("8_Photo.png", LdsBanners.Tables["BannerInfo"].Rows[0]["banner_image"]);
            Assert.Equal("Swim week", LdsBanners.Tables["DispMsgInfo"].Rows[0]["msg_detl"]);

            // SaveRecord gets an empty array, so every saved value comes from the object's fields.
            // After the save returns sequence 9, upload_41.png has become 9_Photo.png, while
            // @banner_image still carried the uploaded name.
            Assert.True(LobjBanner.SaveRecord(StandIn.ConfigPath, new string[0], ref LsReturn, ref LsCatch, ref LsNewSeq));
            Assert.Equal("9", LsNewSeq);
            Assert.True(File.Exists(LsFolder + "9_Photo.png"));
            Assert.False(File.Exists(LsFolder + "upload_41.png"));
            var LobjCall = StandIn.LastCall("clb_saveBanner_Alldetails");
            Assert.Equal("upload_41.png", LobjCall["@banner_image"]);
            Assert.Equal("<msg>Swim week</msg>", LobjCall["@msg_detl_xml"]);
            Assert.Equal("U01", LobjCall["@created_by"]);
            Assert.Equal("SWIM", LobjCall["@facility_id"]);
        }
    }
}
