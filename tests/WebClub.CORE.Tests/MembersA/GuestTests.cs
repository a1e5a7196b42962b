/*
 * Exercises the Guest class: saving a guest visit, marking arrival, the browse, checked-in,
 * history and facility lookups, and check-in and settlement. Visit builds the shared visit
 * context. Each test checks the returned message or table names together with the parameters
 * StandIn.LastCall reports, including the XML built from guest and dependent arrays. One test also
 * switches the thread culture to check that times are sent in the same form whatever the culture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.MembersA
{
    public class GuestTests
    {
        private static Guest Visit()
        {
            Guest LobjGuest = new Guest();
            LobjGuest.MEMBER_ID = "M1201";
            LobjGuest.PROPERTY_ID = "P0001";
            LobjGuest.DATE_OF_VISIT = new DateTime(2024, 3, 5);
            LobjGuest.NO_OF_GUEST = 1;
            LobjGuest.MENU_ID = "MGUEST";
            LobjGuest.FACILITY_AND_RESTAURANTS = "F";
            LobjGuest.FACILITY_ID = "SWIM";
            LobjGuest.USER_ID = "U01";
            return LobjGuest;
        }

        [Fact]
        public void GuestVisitIsSavedWithItsGuests()
        {
            Guest LobjGuest = Visit();
            LobjGuest.SPECIAL_FLAG = "N";
            LobjGuest.VISIT_TIME = new DateTime(2024, 3, 5, 18, 30, 0);
            // The guest name holds characters that are special in XML; the expected output keeps
            // them raw inside CDATA rather than escaped.
            GuestRecords[] LarrGuests = { new GuestRecords { ROW_ID = "1", MODE = "A", NAME_OF_GUEST = "Ravi <R&D>", GENDER = "M", MOBILE_NO = "98452", AGE = 30, FEE = 200, NATIONALITY = "IN", ARRIVED = "N", DELETE = "N", REMARKS = "" } };
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjGuest.SaveRecord(StandIn.ConfigPath, "P0001", LarrGuests, ref LsReturn, ref LsCatch), LsCatch);

            // The save reports its outcome message through LsReturn.
            Assert.Equal("Guest visit saved", LsReturn);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_save_guest_entry");
            // Trim allows for padding on the member id as sent, and several string parameters
            // below are compared the same way.
            Assert.Equal("M1201", LobjSent["@member_id"].Trim());
            Assert.Equal("1", LobjSent["@no_of_guest"]);
            Assert.Equal("F", LobjSent["@facility_restaurant_others"]);
            Assert.Equal("SWIM", LobjSent["@facility_id"]);
            // row_id and mode are plain element text, while the guest's own values are wrapped in
            // CDATA; FEE goes out as charge_amount.
            Assert.Contains("<row_id>1</row_id><mode>A</mode><name_of_guest><![CDATA[Ravi <R&D>]]></name_of_guest>", LobjSent["@xml_guest"]);
            Assert.Contains("<charge_amount><![CDATA[200]]></charge_amount>", LobjSent["@xml_guest"]);
        }

        [Fact]
        public void GuestArrivalIsMarked()
        {
            string LsReturn = "", LsCatch = "";

            // An empty guest array is accepted, and the call sends the member and menu ids from
            // the visit.
            Assert.True(Visit().UpadeArriveRecord(StandIn.ConfigPath, "P0001", new GuestRecords[0], ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("Arrived", LsReturn);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_update_arrived_status");
            Assert.Equal("M1201", LobjSent["@member_id"].Trim());
            Assert.Equal("MGUEST", LobjSent["@menu_id"]);
        }

        [Fact]
        public void GuestListsSearchByMemberAndVisit()
        {
            Guest LobjGuest = Visit();
            LobjGuest.ARRIVED = "Y";
            LobjGuest.FROM_TIME = new DateTime(2024, 3, 5, 9, 0, 0);
            LobjGuest.TO_TIME = new DateTime(2024, 3, 5, 11, 0, 0);
            DataSet LdsBrowse = null, LdsCheckedIn = null, LdsOnLoad = null;
            string LsReturn = "", LsCatch = "";

            // The third argument arrives as @details_for and the last as @lsflag, while ARRIVED
            // set above goes out as @arrived_status.
            Assert.True(LobjGuest.FetchBrowserList(StandIn.ConfigPath, "P0001", "A", ref LdsBrowse, ref LsReturn, ref LsCatch, "G"), LsCatch);
            Assert.Equal("Y", LdsBrowse.Tables["AccessRightToAddguest"].Rows[0]["add_guest"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_guest_fetchbrwlist");
            Assert.Equal("M1201", LobjSent["@member_id"].Trim());
            Assert.Equal("A", LobjSent["@details_for"].Trim());
            Assert.Equal("Y", LobjSent["@arrived_status"].Trim());
            Assert.Equal("G", LobjSent["@lsflag"].Trim());

            // The checked-in lookup returns its rows in a table named ChekedinList.
            Assert.True(LobjGuest.FetchchekedinList(StandIn.ConfigPath, "P0001", "A", ref LdsCheckedIn, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("Ravi", LdsCheckedIn.Tables["ChekedinList"].Rows[0]["name_of_guest"]);

            // The on-load lookup sends FROM_TIME and TO_TIME as text that starts with hours and
            // minutes.
            Assert.True(LobjGuest.FetchBrowserListOnLoad(StandIn.ConfigPath, "P0001", ref LdsOnLoad, ref LsReturn, ref LsCatch), LsCatch);
            Assert.Equal("Ravi", LdsOnLoad.Tables["BrowserList"].Rows[0]["name_of_guest"]);
            LobjSent = StandIn.LastCall("clb_guest_fetch_detail");
            Assert.StartsWith("09:00", LobjSent["@from_time"]);
            Assert.StartsWith("11:00", LobjSent["@to_time"]);

            // The current culture is saved, switched and restored in finally, so the switch cannot
            // leak into other tests even if the assert fails.
            System.Globalization.CultureInfo LobjCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            // Under en-US a culture-sensitive short time would read 2:30 PM, so expecting 14:30
            // checks that the time text is always 24-hour.
            LobjGuest.FROM_TIME = new DateTime(2024, 3, 5, 14, 30, 0);
            try
            {
                Assert.True(LobjGuest.FetchBrowserListOnLoad(StandIn.ConfigPath, "P0001", ref LdsOnLoad, ref LsReturn, ref LsCatch), LsCatch);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = LobjCulture;
            }
            Assert.StartsWith("14:30", StandIn.LastCall("clb_guest_fetch_detail")["@from_time"]);
        }

        [Fact]
        public void GuestHistoryOfAMemberComesWithItsHeader()
        {
            DataSet LdsHistory = null;
            string LsReturn = "", LsCatch = "";

            // History comes back as two tables: the visit rows in GuestHistory and a summary in
            // GuestHeaderHistory.
            Assert.True(Visit().FetchGuestHistory(StandIn.ConfigPath, "P0001", ref LdsHistory, ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("Ravi", LdsHistory.Tables["GuestHistory"].Rows[0]["name_of_guest"]);
            Assert.Equal("1", LdsHistory.Tables["GuestHeaderHistory"].Rows[0]["visits"]);
            Assert.Equal("M1201", StandIn.LastCall("clb_fetch_guest_history_of_member")["@member_id"].Trim());
        }

        [Fact]
        public void FacilityLookupsSendThePropertyAndTheUser()
        {
            DataSet LdsFacility = null, LdsTemplates = null;
            string LsCatch = "";

            // Property and user are passed as arguments, so the object needs no fields set.
            Assert.True(new Guest().LoadFacility(StandIn.ConfigPath, "P0001", "U01", ref LdsFacility, ref LsCatch), LsCatch);
            Assert.Equal("Gym", LdsFacility.Tables["Facility"].Rows[0]["facility_name"]);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_settings_fetchFacilityList");
            Assert.Equal("P0001", LobjSent["@property_id"]);
            Assert.Equal("U01", LobjSent["@user_id"]);

            // In this call the ref DataSet comes before the property id.
            Assert.True(Visit().LoadTemplateDetails(StandIn.ConfigPath, ref LdsTemplates, "P0001", ref LsCatch), LsCatch);
            Assert.Equal("Pool", LdsTemplates.Tables["facilitydetails"].Rows[0]["facility_template_name"]);
            Assert.Equal("P0001", StandIn.LastCall("clb_settings_fetchfacilitytemplatebrw")["@property_id"].Trim());
        }

        [Fact]
        public void GuestsAndDependentsAreCheckedIn()
        {
            // One guest and one dependent, each expected as a single XML row numbered from 1.
            GuestRecordsCheckin[] LarrGuests = { new GuestRecordsCheckin { NAME_OF_GUEST = "Ravi", AGE = 30, GENDER = "M", MOBILE_NO = "98452", FEE = 200 } };
            GuestDependentCheckin[] LarrDependents = { new GuestDependentCheckin { CHECKED = "true", DEPENDENT_ID = "D1", NAME_OF_DEPENDENT = "Mira Rao", RELATION = "DAU" } };
            string LsReturn = "", LsCatch = "";

            // The last string argument before the refs arrives as @action, and the facility fields
            // come from the Visit context.
            Assert.True(Visit().SaveCheckedInDetails(StandIn.ConfigPath, "P0001", LarrGuests, LarrDependents, "WHOIS", "IN", ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("Checked in", LsReturn);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_save_guest_CheckinCheckout");
            Assert.Equal("<main><guest><row><row_id>1</row_id><name_of_guest><![CDATA[Ravi]]></name_of_guest><age><![CDATA[30]]></age><sex><![CDATA[M]]></sex>"
                + "<mobile_no><![CDATA[98452]]></mobile_no><charge_amount><![CDATA[200]]></charge_amount></row></guest></main>", LobjSent["@xml_guest"]);
            // CHECKED given as the text true is sent as 1, and the guest's GENDER goes out under a
            // sex element.
            Assert.Equal("<main><dependent><row><row_id>1</row_id><checked><![CDATA[1]]></checked><dependent_id><![CDATA[D1]]></dependent_id>"
                + "<dependent_name><![CDATA[Mira Rao]]></dependent_name><relation><![CDATA[DAU]]></relation></row></dependent></main>", LobjSent["@xml_dependent"]);
            Assert.Equal("IN", LobjSent["@action"]);
            Assert.Equal("F", LobjSent["@facility_restaurant_others"]);
            Assert.Equal("SWIM", LobjSent["@facility_id"]);
        }

        [Fact]
        public void CheckedInGuestsAreSettled()
        {
            string LsReturn = "", LsCatch = "";

            // The user id argument, not the object's USER_ID, reaches @user_id; @form_id is not
            // supplied by the test, so the method fills it in.
            Assert.True(Visit().SaveCheckinGuestSettlement(StandIn.ConfigPath, "P0001", "U02", "GC", ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("Settled", LsReturn);
            Dictionary<string, string> LobjSent = StandIn.LastCall("clb_save_guest_checkin_settlement");
            Assert.Equal("U02", LobjSent["@user_id"]);
            Assert.Equal("GC", LobjSent["@call_from"].Trim());
            Assert.Equal("GTCHKN", LobjSent["@form_id"].Trim());
        }
    }
}
