/*
 * Checks two shared pieces: the validation in Applications.Create, and the regional formats set by
 * CommonFormats and CoreCommon.
 */
using System;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests
{
    public class BuildTests
    {
        [Fact]
        public void ApplicationWithAnEmptyFieldAndABadEmailIsRefusedWithItsCodes()
        {
            Applications LobjApp = new Applications();
            LobjApp.APPLICATION_DATE = DateTime.Today;
            LobjApp.FIRST_NAME = "Asha";
            LobjApp.LAST_NAME = "";
            LobjApp.ADDRESS_TYPE = "H";
            LobjApp.ADDRESS_ONE = "1 Club Road";
            LobjApp.CONTACTNO = "98450";
            LobjApp.EMAIL_ID = "asha.club";
            LobjApp.OCCUPATION = "01";
            LobjApp.DATE_OF_BIRTH = new DateTime(1980, 5, 1);
            string LsReturn = "", LsCatch = "";

            // The two null arguments do not matter because validation fails first. The empty last
            // name gives 032 and the malformed email gives 363, joined in that order.
            Assert.False(LobjApp.Create(StandIn.ConfigPath, "P0001", null, null, ref LsReturn, ref LsCatch));
            Assert.Equal("032|363", LsReturn);
            Assert.Equal("", LsCatch);
        }

        [Fact]
        public void RegionalFormatsComeFromTheLanguageSetting()
        {
            CommonFormats LobjFormats = new CommonFormats();
            LobjFormats.SetRegionalFormat();

            Assert.Equal("Jan", LobjFormats.Months[0]);
            Assert.Equal("Sun", LobjFormats.Days[0]);
            Assert.Equal("/", LobjFormats.DateSeparator);
            Assert.Equal("m/d/yyyy", LobjFormats.DateFormat);
            Assert.Equal(2, LobjFormats.DecimalDigit);
            // PFDBDateFormat writes the day without a leading zero, then a three-letter month and
            // a four-digit year. This is the same form the other tests pass as date text.
            Assert.Equal("5Mar2024", CoreCommon.PFDBDateFormat(new DateTime(2024, 3, 5)));
        }
    }
}
