/*
 * Runs CorporateMember's screen loads, its create and update against a licence refusal, and its AR
 * id calls. The load methods fill ref data sets and also copy values onto the object, so a single
 * object is loaded in turn and then checked. Before and after call counts from StandIn show
 * whether a procedure ran at all.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersB
{
    public class CorporateMemberTests
    {
        [Fact]
        public void DialogOfANewCorporateAndItsLookupsLoad()
        {
            // An empty MEMBER_ID represents a new corporate member; TERM_ID must arrive as
            // @term_id in the dialog load.
            CorporateMember LobjCorp = new CorporateMember();
            LobjCorp.MEMBER_ID = "";
            LobjCorp.TERM_ID = "T-17";
            LobjCorp.PROFILE_ID = 501;
            LobjCorp.ADDRESS_TYPE = "O";
            LobjCorp.MEMBERSHIP_TYPE = "CORP";
            DataSet LdsDialog = null, LdsProperty = null, LdsCredit = null, LdsAddress = null, LdsProfile = null;
            string LsCatch = "";

            Assert.True(LobjCorp.FetchDialogRecordsOnLoad(StandIn.ConfigPath, "P0001", ref LdsDialog, ref LsCatch), LsCatch);
            Assert.True(LobjCorp.FetchPropertyRecords(StandIn.ConfigPath, "P0001", ref LdsProperty, ref LsCatch), LsCatch);
            Assert.True(LobjCorp.FetchCreditAmount(StandIn.ConfigPath, "P0001", ref LdsCredit, ref LsCatch), LsCatch);
            Assert.True(LobjCorp.FetchAddress(StandIn.ConfigPath, "P0001", ref LdsAddress, ref LsCatch), LsCatch);
            Assert.True(LobjCorp.FetchProfileRecordsOnLoad(StandIn.ConfigPath, "P0001", "CORP", ref LdsProfile, ref LsCatch), LsCatch);

            // The sixth table of the dialog data set must be named defaultnation, so callers
            // depend on the order of the result sets.
            Assert.Equal("defaultnation", LdsDialog.Tables[5].TableName);
            // These values are not in the returned data sets; the loads copy them onto the
            // object's properties.
            Assert.Equal("AR88", LobjCorp.DUAL_ARID);
            Assert.Equal("Y", LobjCorp.NOMINEE_FROM_APP);
            Assert.Equal(6, LobjCorp.MEMIDCHAR_LIMIT);
            Assert.Equal("27AAACA1234A1Z5", LobjCorp.GSTIN);
            Assert.Equal("T-17", StandIn.LastCall("clb_members_corpdlgonload")["@term_id"]);
            Assert.Equal("CASH", LdsProperty.Tables["PaymentMode"].Rows[0]["payment_mode"]);
            Assert.Equal("Engineer", LdsProperty.Tables["Occupation"].Rows[0]["occupation_desc"]);
            Assert.Equal("P0001", StandIn.LastCall("clb_profile_fetchCreditAmount")["@property_id"]);
            Assert.Equal("2027-03-31", LdsCredit.Tables["memberend_date"].Rows[0]["memberend_date"]);
            Assert.Equal("Pune", LdsAddress.Tables["Address"].Rows[0]["city"]);
            Assert.Equal("asha@club.in", LobjCorp.EMAIL_ID);
            Assert.Equal("CORP", StandIn.LastCall("clb_membersappl_ProfileDetailsonload")["@call_from"]);
        }

        [Fact]
        public void CreateAndUpdateStopAtTheLicenceRefusal()
        {
            // Counts are taken first, so the end of the test can prove that neither save procedure
            // was called.
            int LiCreate = StandIn.Calls("clb_member_corporate_create");
            int LiUpdate = StandIn.Calls("clb_member_corporate_Update");

            // The results are packed into one string with newlines: parts 0 and 2 hold the two
            // bools, and parts 1 and 3 hold the return texts of Create and Update.
            string LsResult = WebHost.Run(() =>
            {
                CorporateMember LobjCorp = new CorporateMember();
                LobjCorp.LAST_NAME = "Acme Ltd";
                LobjCorp.RESG_REF_REMARKS = "Company wound up";
                string LsReturn = "", LsCatch = "";
                DataSet LdsOut = null;
                string LsText = LobjCorp.Create(StandIn.ConfigPath, "P0001", ref LsReturn, ref LdsOut, ref LsCatch) + "\n" + LsReturn + "\n";
                // The return text is cleared, so the text seen after Update comes from Update
                // alone.
                LsReturn = "";
                return LsText + LobjCorp.Update(StandIn.ConfigPath, "P0001", ref LsReturn, ref LdsOut, ref LsCatch) + "\n" + LsReturn;
            });

            string[] LarrParts = LsResult.Split('\n');
            Assert.Equal("False", LarrParts[0]);
            Assert.Equal("False", LarrParts[2]);
            Assert.Contains("LICENSE", LarrParts[1]);
            // Both methods must stop with the same LICENSE refusal text, and the counts below show
            // that neither reached its procedure.
            Assert.Equal(LarrParts[1], LarrParts[3]);
            Assert.Equal(LiCreate, StandIn.Calls("clb_member_corporate_create"));
            Assert.Equal(LiUpdate, StandIn.Calls("clb_member_corporate_Update"));
        }

        [Fact]
        public void ArIdIsUpdatedAndItsXmlFetched()
        {
            CorporateMember LobjCorp = new CorporateMember();
            LobjCorp.PROFILE_ID = 77;
            string LsReturn = "", LsCatch = "";
            DataSet LdsXml = null;

            Assert.True(LobjCorp.UpdateMemberARID(StandIn.ConfigPath, "P0001", "AR77", "ACTV", "U01", ref LsReturn, ref LsCatch));
            // The profile id is passed as the int 77 and is expected as the string "77" in
            // @profileid.
            Assert.True(LobjCorp.GetXmlForARID(StandIn.ConfigPath, 77, "C0077", "U01", ref LsReturn, ref LdsXml, ref LsCatch, "P0001"));

            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_profile_updatemember_ar_id");
            Assert.Equal("77", LobjCall["@profile_id"]);
            Assert.Equal("AR77", LobjCall["@ar_id"]);
            Assert.Equal("77", StandIn.LastCall("clb_member_fetchdataforarid")["@profileid"]);
            Assert.Equal(2, LdsXml.Tables[0].Rows.Count);
        }
    }
}
