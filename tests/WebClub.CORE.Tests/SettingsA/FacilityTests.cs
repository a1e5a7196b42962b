/*
 * Covers Facility loads and saves. Loads fill facilities, details, spaces, time periods, exclusion
 * dates and restrictions into named DataSet tables, and some loads copy fields back onto the same
 * instance, such as FACILITY_DESC_LONG, FACILITY_NAME and SLOT_BOOKING. The facility, date, master
 * and space saves are checked by the XML string the procedure received: a main root, a section
 * element, and one row per list item with a 1-based row_id. Time periods and restrictions instead
 * go out as serialised arrays. Several calls take no facility or space argument and read
 * FACILITY_ID or SPACE_ID from the instance, so those must be set first.
 */
using System;
using System.Data;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsA
{
    public class FacilityTests
    {
        [Fact]
        public void FacilitiesLoadWithTheUserAndSaveWithTheirExclusionDatesAsXml()
        {
            // FACILITY_TYPE set here is what the later save sends as @facility_type. TERM_ID
            // reaches the load as @term_id.
            Facility LobjFacility = new Facility { USER_CODE = "U01", MENU_ID = "M0404", TERM_ID = "T01", FACILITY_TYPE = "SPORT", FACILITY_DESC = "Sports" };
            DataSet LdsFacility = null, LdsDetails = null, LdsDates = null;
            string LsReturn = "", LsCatch = "";

            // On success LsCatch must stay empty, and the result carries both a Facility table and
            // a Facility_Type table.
            Assert.True(LobjFacility.LoadFacility(StandIn.ConfigPath, "P0001", "U01", "SWIM", ref LdsFacility, ref LsCatch));
            Assert.Equal("", LsCatch);
            Assert.Equal("Swimming pool", LdsFacility.Tables["Facility"].Rows[0]["description"]);
            Assert.Equal("SPORT", LdsFacility.Tables["Facility_Type"].Rows[0]["facility_type"]);
            var LobjLoad = StandIn.LastCall("clb_settings_fetchFacility");
            Assert.Equal("T01", LobjLoad["@term_id"]);
            Assert.Equal("U01", LobjLoad["@user_id"]);
            Assert.Equal("SWIM", LobjLoad["@facility_id_input"]);

            // Besides filling the DataSet, LoadFacilityDetails copies FACILITY_DESC_LONG and
            // ADVANCED_BOOKING_MEMBER onto the instance as strings.
            Assert.True(LobjFacility.LoadFacilityDetails(StandIn.ConfigPath, "P0001", "SWIM", "Y", ref LdsDetails, ref LsCatch));
            Assert.Equal("Olympic pool", LobjFacility.FACILITY_DESC_LONG);
            Assert.Equal("7", LobjFacility.ADVANCED_BOOKING_MEMBER);
            Assert.Equal("Lane 1", LdsDetails.Tables["Facility"].Rows[0]["space_name"]);
            // LoadExclusionDates has no facility argument, so FACILITY_ID must be set on the
            // instance before calling it.
            LobjFacility.FACILITY_ID = "SWIM";
            Assert.True(LobjFacility.LoadExclusionDates(StandIn.ConfigPath, "P0001", ref LdsDates, ref LsCatch));
            Assert.Equal("2026-12-25", LdsDates.Tables["ExclusionDates"].Rows[0]["exclusion_date"]);

            // FACILITY_DATE holds exclusion dates as one comma-separated string, which the save
            // splits into one dates row per entry.
            FacilityDetails[] LarrList = { new FacilityDetails { FACILITY_ID = "GYM", FACILITY_NAME = "Gym", APPLICABLE_DAYS = "1111100", FREEZE = "N", FACILITY_PROPERTY = "P0001", MODE = "I", REVENUE_TYPE = "S",
                ACCESS_SLIP = "N", Booking_Reqrd = "Y", Facility_Icon = "gym.png", Facility_Desc_long = "Gym & spa", Booking_Next_N_Days = "7", NonBooking_Next_N_Days = "1", Booking_Max_Session = "2", FACILITY_DATE = "25Dec2026,01Jan2027" } };
            Assert.True(LobjFacility.SaveRecord(StandIn.ConfigPath, "P0001", LarrList, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_settings_saveFaclity");
            // The XML is matched character for character, including tag spellings such as
            // prperty_id, the space inside <facility_icon > and <facility_desc_long >, and the
            // leading space in <booking_next_n_days> 7. Any change to the builder's formatting
            // fails here. Text values sit in CDATA, which lets Gym & spa pass unescaped. The three
            // booking counts and row_id are written bare.
            Assert.Equal("<main><facility><row><facility_id><![CDATA[GYM]]></facility_id><description><![CDATA[Gym]]></description><applicable_days><![CDATA[1111100]]></applicable_days><del_flag><![CDATA[N]]></del_flag>"
                + "<prperty_id><![CDATA[P0001]]></prperty_id><mode><![CDATA[I]]></mode><revenue_type><![CDATA[S]]></revenue_type><access_slip><![CDATA[N]]></access_slip><booking_reqrd><![CDATA[Y]]></booking_reqrd>"
                + "<facility_icon ><![CDATA[gym.png]]></facility_icon><facility_desc_long ><![CDATA[Gym & spa]]></facility_desc_long><booking_next_n_days> 7</booking_next_n_days><non_booking_next_n_days>1</non_booking_next_n_days>"
                + "<booking_max_session>2</booking_max_session><row_id>1</row_id></row></facility></main>", LobjCall["@xml_facility"]);
            // Worked case: 25Dec2026,01Jan2027 becomes two rows with row_id 1 and 2, and each row
            // repeats facility GYM and property P0001.
            Assert.Equal("<main><dates><row><facility_id><![CDATA[GYM]]></facility_id><property_id><![CDATA[P0001]]></property_id><exclusion_date><![CDATA[25Dec2026]]></exclusion_date><row_id>1</row_id></row>"
                + "<row><facility_id><![CDATA[GYM]]></facility_id><property_id><![CDATA[P0001]]></property_id><exclusion_date><![CDATA[01Jan2027]]></exclusion_date><row_id>2</row_id></row></dates></main>", LobjCall["@xml_dates"]);
            Assert.Equal("SPORT", LobjCall["@facility_type"]);

            // Saving the same list a second time must give identical dates XML, so the first save
            // leaves the items and the instance in a state that reproduces the same split.
            Assert.True(LobjFacility.SaveRecord(StandIn.ConfigPath, "P0001", LarrList, ref LsReturn, ref LsCatch));
            Assert.Equal(LobjCall["@xml_dates"], StandIn.LastCall("clb_settings_saveFaclity")["@xml_dates"]);
        }

        [Fact]
        public void FacilityMasterAndItsSpacesSaveTheirListsAsXml()
        {
            Facility LobjFacility = new Facility { USER_CODE = "U01", MENU_ID = "M0404" };
            DataSet LdsSpace = null;
            string LsReturn = "", LsCatch = "";

            // This is a single master row with MODE U. Only the start and end of its XML are
            // asserted, so the middle fields are left unchecked.
            FacilityDetailsMaster[] LarrMaster = { new FacilityDetailsMaster { FACILITY_ID = "SWIM", FACILITY_NAME = "Swimming pool", LONG_DESC = "Olympic pool", START_TIME = "06:00", END_TIME = "21:00", TURN_AROUND_TIME = "10",
                MIN_PAX = "1", MAX_PAX = "40", SLOT_BOOKING = "Y", BOOKING_SLOT_N_MINUTES = "60", MULTI_SPACE = "Y", ENTTIRE_SPACE = "N", FIXED_SESSION = "N", GENDER = "A", SPACE_WISE_BOOKING = "Y",
                ADVNCE_BKNG_MBER = "7", ADVNCE_BKNG_GUST = "2", CONTIGUOUS_SLOT = "N", APPLICABLE_DAYS = "1111110", MODE = "U" } };
            Assert.True(LobjFacility.SaveMasterRecord(StandIn.ConfigPath, "P0001", LarrMaster, ref LsReturn, ref LsCatch));
            string LsMasterXml = StandIn.LastCall("clb_settings_saveFaclityMaster")["@xml_master_facility"];
            Assert.StartsWith("<main><facility><row><facility_id><![CDATA[SWIM]]></facility_id><facility_name><![CDATA[Swimming pool]]></facility_name><long_description><![CDATA[Olympic pool]]></long_description>", LsMasterXml);
            // The tail shows contugus_slot, applicable_days and mode as the last three elements of
            // the row, in that order, each in CDATA.
            Assert.EndsWith("<contugus_slot><![CDATA[N]]></contugus_slot><applicable_days><![CDATA[1111110]]></applicable_days><mode><![CDATA[U]]></mode></row></facility></main>", LsMasterXml);

            // Loading space details copies FACILITY_NAME and SLOT_BOOKING onto the instance.
            Assert.True(LobjFacility.LoadFacilitySpaceDetails(StandIn.ConfigPath, "P0001", "SWIM", "", "I", ref LdsSpace, ref LsCatch));
            Assert.Equal("Swimming pool", LobjFacility.FACILITY_NAME);
            Assert.Equal("Y", LobjFacility.SLOT_BOOKING);
            FacilityDetailsMaster[] LarrSpaces = { new FacilityDetailsMaster { FACILITY_ID = "SWIM", FACILITY_NAME = "Swimming pool", SPACE_ID = "L2", SPACE_NAME = "Lane 2", START_TIME = "06:00", END_TIME = "21:00",
                TURN_AROUND_TIME = "5", MIN_PAX = "1", MAX_PAX = "4", BOOKING_SLOT_N_MINUTES = "30", ADVNCE_BKNG_MBER = "7", ADVNCE_BKNG_GUST = "2", APPLICABLE_DAYS = "1111111", EFFECTIVE_DATE = "01Jan2027", MODE = "I" } };
            // The fourth argument reaches the procedure unchanged as @delete_flag.
            Assert.True(LobjFacility.SaveSpaceDetailsRecord(StandIn.ConfigPath, "P0001", LarrSpaces, "N", ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_settings_saveFaclitySpace");
            Assert.Equal("N", LobjCall["@delete_flag"]);
            // Contains pins only the space id and name pair and, below, the effective date and
            // mode pair. The rest of the row can change without failing.
            Assert.Contains("<space_id><![CDATA[L2]]></space_id><space_name><![CDATA[Lane 2]]></space_name>", LobjCall["@xml_facility_space"]);
            Assert.Contains("<effective_date><![CDATA[01Jan2027]]></effective_date><mode><![CDATA[I]]></mode>", LobjCall["@xml_facility_space"]);
        }

        [Fact]
        public void TimePeriodsLoadAndSaveAsSerialisedXml()
        {
            Facility LobjFacility = new Facility { USER_CODE = "U01" };
            DataSet LdsPeriods = null;
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjFacility.LoadFacilityTimePeriod(StandIn.ConfigPath, "P0001", "U01", ref LdsPeriods, ref LsCatch));
            Assert.Equal("Morning", LdsPeriods.Tables["FacilityTimePeriod"].Rows[0]["time_period_name"]);

            // TimePeriod holds real DateTime values, but only the id and name are checked in the
            // output.
            TimePeriod[] LarrPeriods = { new TimePeriod { TIME_PERIOD_ID = "EVE", TIME_PERIOD_NAME = "Evening", START_TIME = new DateTime(2026, 1, 1, 17, 0, 0), END_TIME = new DateTime(2026, 1, 1, 21, 0, 0), FREEZE = "N", MODE = "I", ROW_NUM = 1 } };
            Assert.True(LobjFacility.SaveTimePeriod(StandIn.ConfigPath, "P0001", LarrPeriods, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjCall = StandIn.LastCall("clb_save_facility_time_period");
            // The element names are the property names in capitals, unlike the hand-built
            // lowercase XML of the other saves, because this list goes out serialised.
            Assert.Contains("<TIME_PERIOD_ID>EVE</TIME_PERIOD_ID>", LobjCall["@xml_time_period_rec"]);
            Assert.Contains("<TIME_PERIOD_NAME>Evening</TIME_PERIOD_NAME>", LobjCall["@xml_time_period_rec"]);
            // SaveTimePeriod takes no user argument, so @user_id has to come from USER_CODE on the
            // instance.
            Assert.Equal("U01", LobjCall["@user_id"]);
        }

        [Fact]
        public void PeriodAndDailyRestrictionsLoadAndSave()
        {
            // SPACE_ID is set here because the daily restriction load takes no space argument yet
            // must send L1 as @space_id.
            Facility LobjFacility = new Facility { USER_CODE = "U01", MENU_ID = "M0404", FACILITY_ID = "SWIM", SPACE_ID = "L1" };
            DataSet LdsPeriod = null, LdsDaily = null;
            string LsReturn = "", LsCatch = "";

            // The result table is looked up by the exact name FacilityPeriodRestrication. This
            // load also copies FACILITY_NAME onto the instance.
            Assert.True(LobjFacility.LoadFacilityPeriodRestriction(StandIn.ConfigPath, "P0001", "SWIM", "U01", "F", "L1", ref LdsPeriod, ref LsCatch));
            Assert.Equal("MOR", LdsPeriod.Tables["FacilityPeriodRestrication"].Rows[0]["time_period_id"]);
            Assert.Equal("Swimming pool", LobjFacility.FACILITY_NAME);
            // One default-constructed restriction is enough, because the assert needs only the
            // root ArrayOfFacilityPeriodRestriction, the name XmlSerializer gives an array of that
            // type.
            Assert.True(LobjFacility.SaveFacilityPeriodRestriction(StandIn.ConfigPath, "SWIM", "P0001", new[] { new FacilityPeriodRestriction() }, ref LsReturn, ref LsCatch));
            var LobjPeriod = StandIn.LastCall("clb_save_facility_period_restriction");
            Assert.Equal("SWIM", LobjPeriod["@facility_id"]);
            Assert.Contains("ArrayOfFacilityPeriodRestriction", LobjPeriod["@xml_fec_period_rec"]);

            Assert.True(LobjFacility.LoadFacilityDailyRestriction(StandIn.ConfigPath, "P0001", "SWIM", "U01", ref LdsDaily, ref LsCatch));
            Assert.Equal("2", LdsDaily.Tables["FacilityDailyRestriction"].Rows[0]["max_bookings"]);
            Assert.Equal("L1", StandIn.LastCall("clb_fetch_facility_daily_restriction")["@space_id"]);
            // There is no facility argument here, so @facility_id comes from FACILITY_ID on the
            // instance.
            Assert.True(LobjFacility.SaveFacililtyDailyRestrictions(StandIn.ConfigPath, "P0001", new[] { new FacilityDailyRestriction() }, ref LsReturn, ref LsCatch));
            Assert.Equal("105", LsReturn);
            var LobjDaily = StandIn.LastCall("clb_save_facility_daily_restriction");
            Assert.Equal("SWIM", LobjDaily["@facility_id"]);
            Assert.Contains("ArrayOfFacilityDailyRestriction", LobjDaily["@xml_faci_daily_restriction"]);
        }
    }
}
