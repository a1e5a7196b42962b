/*
 * Checks the EditPermission class: fetching and saving a member's per-field edit flags, reading
 * the primary address and deleting dependents, each verified through the result DataSet and the
 * parameters that StandIn.LastCall reports for the procedure.
 */
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersA
{
    public class EditPermissionTests
    {
        [Fact]
        public void EditPermissionOfAMemberIsFetched()
        {
            DataSet LdsPermission = null;
            string LsCatch = "";

            // Property and member are passed as arguments here, not taken from the object, and the
            // result table must come back named user_privacy.
            Assert.True(new EditPermission().FetchEditPermission(StandIn.ConfigPath, "P0001", "1201", ref LdsPermission, ref LsCatch), LsCatch);

            Assert.Equal("Y", LdsPermission.Tables["user_privacy"].Rows[0]["email_id"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_fetch_edit_permission");
            Assert.Equal("P0001", LobjSent["@property_id"]);
            Assert.Equal("1201", LobjSent["@member_id"]);
        }

        [Fact]
        public void EditPermissionIsSavedFieldByField()
        {
            // The array is positional: its second entry arrives as @member_id and the Y/N flags
            // after the first four entries go one per parameter, so the order of the entries
            // decides which flag each field gets.
            string[] LarrRecords = { "P0001", "M1201", "U01", "MEDIT", "Y", "N", "N", "Y", "Y", "N", "Y", "Y", "N", "N", "Y", "Y", "N", "Y", "Y" };
            string LsReturn = "", LsCatch = "";

            Assert.True(new EditPermission().SaveEditPermission(StandIn.ConfigPath, LarrRecords, ref LsReturn, ref LsCatch), LsCatch);

            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_save_edit_permission");
            Assert.Equal("M1201", LobjSent["@member_id"]);
            Assert.Equal("Y", LobjSent["@name"]);
            Assert.Equal("N", LobjSent["@gender"]);
            Assert.Equal("Y", LobjSent["@corres_phone"]);
        }

        [Fact]
        public void PrimaryAddressOfTheMemberIsFetched()
        {
            EditPermission LobjEdit = new EditPermission();
            LobjEdit.Member_Id = "1201";
            DataSet LdsAddress = null;
            string LsCatch = "";

            // Unlike the Dependents version of this lookup, which sends @profile_id to the same
            // procedure, this one sends Member_Id as @member_id.
            Assert.True(LobjEdit.CheckSamePrimaryAddress(StandIn.ConfigPath, ref LdsAddress, ref LsCatch), LsCatch);

            Assert.Equal("Pune", LdsAddress.Tables["PrimaryAddress"].Rows[0]["city"]);
            Assert.Equal("1201", StandIn.LastCall("clb_profile_fetchPrimaryAddress")["@member_id"]);
        }

        [Fact]
        public void DependentsOfTheMemberAreDeleted()
        {
            EditPermission LobjEdit = new EditPermission();
            LobjEdit.Property_Id = "P0001";
            LobjEdit.Member_Id = "1201";
            LobjEdit.USER_ID = "U01";
            LobjEdit.MENU_ID = "MEDIT";
            string LsReturn = "", LsCatch = "";

            // Property_Id is set on the object and also passed in; the checks show only that P0001
            // arrives as @property_id and Member_Id as @member_id.
            Assert.True(LobjEdit.DeleteMemDependents(StandIn.ConfigPath, "P0001", ref LsReturn, ref LsCatch), LsCatch);

            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_profile_deleteDependents");
            Assert.Equal("P0001", LobjSent["@property_id"]);
            Assert.Equal("1201", LobjSent["@member_id"]);
        }
    }
}
