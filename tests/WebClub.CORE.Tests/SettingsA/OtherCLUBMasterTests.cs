/*
 * Tests OtherCLUBMaster reading one club by id, saving a club with its visit limits, and saving a
 * club document through UpdateRecord with a SaveData object. The club save reports through a
 * status string. The document save gives back the new sequence number read from the procedure's
 * answer.
 */
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class OtherCLUBMasterTests
    {
        [Fact]
        public void OtherClubsLoadAndSaveWithTheirVisitLimits()
        {
            OtherCLUBMaster LobjClubs = new OtherCLUBMaster();
            DataSet LdsClubs = null;
            string LsStatus = "", LsCatch = "";

            // The last string argument is the club id sent as @club_id; the result is read by
            // table index, not by table name.
            Assert.True(LobjClubs.fetchClubInfo(StandIn.ConfigPath, "P0001", "U01", "U", "BOM01", ref LdsClubs, ref LsCatch));
            Assert.Equal("Bombay Gymkhana", LdsClubs.Tables[0].Rows[0]["club_name"]);
            Assert.Equal("BOM01", StandIn.LastCall("clb_fetch_other_club_info")["@club_id"]);

            // MonthlyVisits is left empty so that the test shows how an empty visit count is sent.
            OtherClubMasterDataDTO LobjClub = new OtherClubMasterDataDTO { PropertyId = "P0001", ClubId = "DEL01", ClubName = "Delhi Golf Club", Address = "Dr Zakir Hussain Marg", City = "Delhi",
                StateCode = "DL", CountryCode = "IN", ClubVisitRestriction = "Y", WeeklyVisits = "2", MonthlyVisits = "", YearlyVisits = "20", WkndVisitAllowed = "N", IsFrozen = "N" };
            Assert.True(LobjClubs.SaveRecord(StandIn.ConfigPath, LobjClub, "U01", "I", ref LsStatus, ref LsCatch));
            // On success the club save puts 1 in its status string, not the 105 code other saves
            // return.
            Assert.Equal("1", LsStatus);
            var LobjCall = StandIn.LastCall("clb_save_other_club_info");
            Assert.Equal("Delhi Golf Club", LobjCall["@club_name"]);
            Assert.Equal("2", LobjCall["@weekly_visits"]);
            // An empty MonthlyVisits is sent as 0, while the filled counts go out as given.
            Assert.Equal("0", LobjCall["@monthly_visits"]);
            Assert.Equal("20", LobjCall["@yearly_visits"]);
        }
    

        [Fact]
        public void ClubDocumentIsSavedWithItsValidityAndGetsItsNewSequence()
        {
            SaveData LobjDocument = new SaveData { property_id = "P0001", doc_seq_no = 0, doc_category_id = "RECIP", doc_desc = "Reciprocal list", doc_file_path = "recip.pdf", portal_flag = "Y",
                display_seq_no = 1, valid_from = "2026-12-01", valid_to = "2027-11-30", freeze_status = "N", mode = "I", user_id = "U01" };
            string LsReturn = "", LsCatch = "", LsNewSeq = "";

            // The answer holds an Output table with return_status, error_code and new_seq_no, and
            // UpdateRecord copies new_seq_no into LsNewSeq.
            StandIn.WithAnswer("clb_save_documents", "<NewDataSet><Output><return_status>1</return_status><error_code>105</error_code><new_seq_no>12</new_seq_no></Output></NewDataSet>", () =>
            {
                Assert.True(new OtherCLUBMaster().UpdateRecord(StandIn.ConfigPath, LobjDocument, ref LsReturn, ref LsCatch, ref LsNewSeq));
            });

            Assert.Equal("12", LsNewSeq);
            var LobjCall = StandIn.LastCall("clb_save_documents");
            Assert.Equal("Reciprocal list", LobjCall["@doc_desc"]);
            // valid_to is given as a plain date string but sent with a time part, so UpdateRecord
            // parses the text as a date before the call.
            Assert.Equal("2027-11-30 00:00:00", LobjCall["@valid_to"]);
        }
    }
}
