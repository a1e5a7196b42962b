/*
 * Runs MemberCommon's profile screens against StandIn: the profile name, social media, notes, the
 * stored value card, the profile search, identity documents with their image file, and status
 * lists. The methods return a bool, put results in ref data sets or onto the object's properties,
 * and read their inputs from those same properties. Several flows depend on call order, because a
 * load sets a property that a later save or fetch sends. The validator test checks the returned
 * codes and, through call counts, that a refused save never reaches its procedure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersB
{
    public class MemberCommonProfileTests
    {
        /// <summary>
        /// Returns a new object each time, with the profile, user, menu and terminal ids that most
        /// procedures here are expected to receive.
        /// </summary>
        private static MemberCommon Profile()
        {
            MemberCommon LobjCommon = new MemberCommon();
            LobjCommon.PROFILE_ID = 501;
            LobjCommon.USER_ID = "U01";
            LobjCommon.MENU_ID = "MEM05";
            LobjCommon.TERM_ID = "T-17";
            return LobjCommon;
        }

        [Fact]
        public void ProfileNameComesWithTheMemberId()
        {
            MemberCommon LobjCommon = Profile();
            LobjCommon.CHAIN_ID = "C01";
            string LsCatch = "";

            // CHAIN_ID is expected to be sent as @property_id.
            Assert.True(LobjCommon.FetchProfileName(StandIn.ConfigPath, ref LsCatch), LsCatch);

            Assert.Equal("Asha Rao", LobjCommon.MEMBER_NAME);
            // MEMBER_ID is returned as " (M1001)", with a leading space and parentheses, ready to
            // be appended to the name.
            Assert.Equal(" (M1001)", LobjCommon.MEMBER_ID);
            Assert.Equal("C01", StandIn.LastCall("clb_common_fetchprofilename")["@property_id"]);
        }

        [Fact]
        public void SocialMediaIdIsSavedAndDeleted()
        {
            MemberCommon LobjCommon = Profile();
            LobjCommon.TYPE = "FB";
            LobjCommon.SOCIAL_MEDIA_ID = "asha.rao";
            LobjCommon.PREFERED_IND = "Y";
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjCommon.SaveProfileSocialmedia(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            // A successful save returns "001".
            Assert.Equal("001", LsReturn);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_savesocialmedia");
            Assert.Equal("asha.rao", LobjCall["@social_media_id"]);
            Assert.Equal("T-17", LobjCall["@term_id"]);

            // MENU_ID is changed before the delete, which shows that the delete sends the current
            // value.
            LobjCommon.MENU_ID = "MNU219";
            Assert.True(LobjCommon.DeleteSocialmedia(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("FB", StandIn.LastCall("clb_profile_deleteSocialmedia")["@social_media_type"].Trim());
            Assert.Equal("MNU219", StandIn.LastCall("clb_profile_deleteSocialmedia")["@menu_id"]);
        }

        [Fact]
        public void NotesAreLoadedAndSavedWithTheirNewSequence()
        {
            MemberCommon LobjCommon = Profile();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjCommon.LoadNotesOnLoad(StandIn.ConfigPath, ref LsCatch), LsCatch);
            Assert.Equal("Prefers window table", LobjCommon.NOTES);
            // The load sets the sequence number to 4, and the next save depends on that value.
            Assert.Equal(4, LobjCommon.NOTE_SEQUENCE_NO);
            Assert.Equal("ACTV", LobjCommon.LAST_STATUS_ID);

            LobjCommon.NOTES = "Prefers the garden table";
            // The save sends the current sequence, 4, and then raises NOTE_SEQUENCE_NO to 5, so
            // repeated saves carry increasing numbers.
            Assert.True(LobjCommon.SaveNotes(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal(5, LobjCommon.NOTE_SEQUENCE_NO);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_saveNotes");
            Assert.Equal("4", LobjCall["@note_seq_no"]);
            Assert.Equal("Prefers the garden table", LobjCall["@notes"]);
        }

        [Fact]
        public void StoredValueCardScreenLoadsTheMemberDetails()
        {
            MemberCommon LobjCommon = Profile();
            DataSet LdsCard = null, LdsInfo = null;
            string LsCatch = "";

            Assert.True(LobjCommon.LoadSVCardOnLoad(StandIn.ConfigPath, "P0001", ref LdsCard, ref LsCatch), LsCatch);
            // This overload takes the profile id as the string "501", which is sent as it stands.
            Assert.True(LobjCommon.LoadSVCardOnLoad_upd(StandIn.ConfigPath, "501", "P0001", ref LdsInfo, ref LsCatch), LsCatch);

            Assert.Equal("ABCDE1234F", LobjCommon.DOC_NUMBER);
            Assert.Equal("Pune", LobjCommon.CITY);
            Assert.Equal(new DateTime(2027, 3, 31), LobjCommon.MEMBER_UPTO);
            // Table 1 of the card load must be named PaymentMode.
            Assert.Equal("PaymentMode", LdsCard.Tables[1].TableName);
            Assert.Equal("SV7788", LdsInfo.Tables[0].Rows[0]["sv_card_no"]);
            Assert.Equal("501", StandIn.LastCall("clb_get_profile_info_for_sv_card")["@profile_id"]);
        }

        [Fact]
        public void ProfilesAreSearchedByTheGivenFilters()
        {
            // The object is built without Profile(), because the search reads only the filter
            // properties set here.
            MemberCommon LobjCommon = new MemberCommon();
            LobjCommon.MEMBER_NAME = "Asha";
            LobjCommon.PREFERED_EMAIL_ID = "asha@club.in";
            LobjCommon.PROFILE_TYPE = "I";
            LobjCommon.PROPERTYID = "P0001";
            DataSet LdsTypes = null, LdsProfiles = null;
            string LsCatch = "";

            Assert.True(LobjCommon.LoadProfileSearchRecordOnLoad(StandIn.ConfigPath, ref LdsTypes, ref LsCatch), LsCatch);
            Assert.True(LobjCommon.FetchProfiles(StandIn.ConfigPath, ref LdsProfiles, ref LsCatch), LsCatch);

            Assert.Equal("I", LdsTypes.Tables["ProfileTypes"].Rows[0]["profile_type"]);
            Assert.Equal("Asha Rao", LdsProfiles.Tables["Profiles"].Rows[0]["mem_name"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_search");
            Assert.Equal("Asha", LobjCall["@mem_name"]);
            Assert.Equal("asha@club.in", LobjCall["@email_id"]);
            Assert.Equal("P0001", LobjCall["@property_id"]);
        }

        [Fact]
        public void IdentityDocumentIsSavedWithItsImageRenamedAndDeletedWithIt()
        {
            // Creates a folder under the temp path and an upload file that the save is expected to
            // rename.
            string LsFolder = Path.Combine(Path.GetTempPath(), "webclub-membersb-ids") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(LsFolder);
            File.WriteAllText(LsFolder + "upload_77.jpg", "image");
            MemberCommon LobjCommon = Profile();
            LobjCommon.IMAGE_SERVER_PATH = LsFolder;
            DataSet LdsList = null, LdsOnLoad = null;
            string LsReturn = "", LsCatch = "";
            // The finally block deletes the folder and its files even when an assertion fails.
            try
            {
                Assert.True(LobjCommon.FetchIdentificationNoList(StandIn.ConfigPath, ref LdsList, ref LsCatch, "P0001"), LsCatch);
                Assert.True(LobjCommon.LoadIdentificationNoRecordOnLoad(StandIn.ConfigPath, "P0001", ref LdsOnLoad, ref LsCatch), LsCatch);
                Assert.Equal("PAN", LdsList.Tables["BrowserList"].Rows[0]["identity_type"]);
                Assert.Equal("IN", LobjCommon.COUNTRY_ID);
                Assert.Equal("Y", LobjCommon.GST_INSTALLED);

                LobjCommon.DOC_TYPE = "PAN";
                LobjCommon.DOC_NUMBER = "ABCDE1234F";
                LobjCommon.DOC_ISSUE_DATE = new DateTime(2020, 1, 10);
                // A 1900-01-01 expiry date is sent as the text "NULL", while the issue date goes
                // out as yyyy-MM-dd HH:mm:ss.
                LobjCommon.DOC_VALIED_UPTO = new DateTime(1900, 1, 1);
                LobjCommon.DOC_RECEIVED = "Y";
                LobjCommon.DOC_IMAGE = "upload_77.jpg";
                LobjCommon.CONSIDER_E_INVOICING = "N";
                Assert.True(LobjCommon.SaveMemIdentification(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
                Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_saveIdentification");
                Assert.Equal("ABCDE1234F", LobjCall["@doc_number"]);
                Assert.Equal("NULL", LobjCall["@doc_expiry_date"]);
                Assert.Equal("2020-01-10 00:00:00", LobjCall["@doc_issue_date"]);
                // The image is renamed to profile id, underscore, document type and the original
                // extension, so 501, PAN and .jpg give 501_PAN.jpg; the upload name then no longer
                // exists.
                Assert.True(File.Exists(LsFolder + "501_PAN.jpg"));
                Assert.False(File.Exists(LsFolder + "upload_77.jpg"));

                // DOC_IMAGE must name the renamed file, because the delete removes that file from
                // IMAGE_SERVER_PATH.
                LobjCommon.DOC_IMAGE = "501_PAN.jpg";
                Assert.True(LobjCommon.DeleteMemIdentification(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);
                Assert.False(File.Exists(LsFolder + "501_PAN.jpg"));
                Assert.Equal("PAN", StandIn.LastCall("clb_profile_deleteIdentification")["@identity_type"].Trim());
            }
            finally
            {
                Directory.Delete(LsFolder, true);
            }
        }

        [Fact]
        public void StatusListKeepsTheAutoMemberFlagAndTheDualArIdApart()
        {
            MemberCommon LobjCommon = Profile();
            LobjCommon.CHAIN_ID = "C01";
            DataSet LdsBrowser = null, LdsOnLoad = null, LdsStatus = null;
            string LsCatch = "";

            // This fetch sets AUTOMEMBER_ID to Y and DUAL_ARID to AR99.
            Assert.True(LobjCommon.FetchMemStatusList(StandIn.ConfigPath, "P0001", ref LdsBrowser, ref LsCatch), LsCatch);
            Assert.Equal("Y", LobjCommon.AUTOMEMBER_ID);
            Assert.Equal("AR99", LobjCommon.DUAL_ARID);
            Assert.Equal("ACTV", LdsBrowser.Tables["BrowserList"].Rows[0]["status_id"]);

            // This load overwrites DUAL_ARID with AR98, so the value left on the object comes from
            // whichever load ran last.
            Assert.True(LobjCommon.LoadStatusListOnLoad(StandIn.ConfigPath, "P0001", ref LdsOnLoad, ref LsCatch), LsCatch);
            Assert.Equal("3301", LobjCommon.APPLICATION_REFERENCE);
            Assert.Equal("Y", LobjCommon.PAID_FLAG);
            Assert.Equal("AR98", LobjCommon.DUAL_ARID);
            Assert.Equal(7, LobjCommon.MEMIDCHAR_LIMIT);
            // CHAIN_ID is expected to be sent as @server_name, padded, which is why the value is
            // trimmed.
            Assert.Equal("C01", StandIn.LastCall("clb_profile_fetchMemStatusBrwonload")["@server_name"].Trim());

            LobjCommon.STATUS_ID = "ACTV";
            Assert.True(LobjCommon.FetchStatusList(StandIn.ConfigPath, "P0001", ref LdsStatus, ref LsCatch), LsCatch);
            Assert.Equal("Active", LdsStatus.Tables["StatusList"].Rows[0]["description"]);
            // @appliref carries the APPLICATION_REFERENCE that the earlier load set, so
            // FetchStatusList must run after LoadStatusListOnLoad.
            Assert.Equal("3301", StandIn.LastCall("clb_profile_fetchStatuslist")["@appliref"]);
        }

        [Fact]
        public void SocialMediaNotesAndIdentityValidatorsRefuseEachBadField()
        {
            string LsReturn = "", LsCatch = "";
            // Sums the calls of the three save procedures, so the final check proves that no
            // refused case reached any of them.
            int LiCalls = StandIn.Calls("clb_profile_savesocialmedia") + StandIn.Calls("clb_profile_saveNotes") + StandIn.Calls("clb_profile_saveIdentification");
            MemberCommon LobjCommon = Profile();
            LobjCommon.SOCIAL_MEDIA_ID = "asha.rao";
            // TYPE is left unset, which gives "386"; once TYPE is set, an empty SOCIAL_MEDIA_ID
            // gives "387".
            Assert.False(LobjCommon.SaveProfileSocialmedia(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("386", LsReturn);
            LobjCommon.TYPE = "FB";
            LobjCommon.SOCIAL_MEDIA_ID = "";
            Assert.False(LobjCommon.SaveProfileSocialmedia(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("387", LsReturn);

            // A new profile has no NOTES, and the save refuses it with "388".
            Assert.False(Profile().SaveNotes(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            Assert.Equal("388", LsReturn);

            Assert.Equal("385", Identity(LobjIdentity => LobjIdentity.DOC_TYPE = ""));
            Assert.Equal("081", Identity(LobjIdentity => LobjIdentity.DOC_NUMBER = ""));
            // A 2019 expiry against a 2020 issue date gives "401"; an issue date after today gives
            // "690" even when the expiry date comes later.
            Assert.Equal("401", Identity(LobjIdentity => LobjIdentity.DOC_VALIED_UPTO = new DateTime(2019, 1, 1)));
            Assert.Equal("690", Identity(LobjIdentity => { LobjIdentity.DOC_ISSUE_DATE = DateTime.Today.AddDays(1); LobjIdentity.DOC_VALIED_UPTO = DateTime.Today.AddDays(9); }));
            Assert.Equal("082", Identity(LobjIdentity => LobjIdentity.COUNTRY_ID = ""));
            Assert.Equal(LiCalls, StandIn.Calls("clb_profile_savesocialmedia") + StandIn.Calls("clb_profile_saveNotes") + StandIn.Calls("clb_profile_saveIdentification"));
        }

        /// <summary>
        /// Starts from a valid identity document, breaks one field through the given action, and
        /// returns the refusal code of the save.
        /// </summary>
        private static string Identity(Action<MemberCommon> LobjBreak)
        {
            MemberCommon LobjCommon = Profile();
            LobjCommon.DOC_TYPE = "PAN";
            LobjCommon.DOC_NUMBER = "ABCDE1234F";
            LobjCommon.DOC_ISSUE_DATE = new DateTime(2020, 1, 10);
            LobjCommon.DOC_VALIED_UPTO = new DateTime(2030, 1, 10);
            LobjCommon.COUNTRY_ID = "IN";
            LobjBreak(LobjCommon);
            string LsReturn = "", LsCatch = "";
            Assert.False(LobjCommon.SaveMemIdentification(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch));
            return LsReturn;
        }
    }
}
