/*
 * Pins down how CommonFormats turns dates, numbers and strings into display text and database
 * text, including what each method returns for null, DBNull, empty and unparsable input. The final
 * test writes licence files into a temporary config folder and checks the message clsLicense sets
 * when no matching file exists. It also checks what clsLicense reports when the licence server
 * refuses a file it did find.
 */
using System;
using System.IO;
using Xunit;

namespace WebClub.CORE.Tests.MailUtils
{
    public class CommonFormatsTests
    {
        [Fact]
        public void DatesFollowTheGivenPatternAndEmptyOrBadValuesGiveEmpty()
        {
            CommonFormats LobjFormats = new CommonFormats();
            DateTime LdtDate = new DateTime(2024, 3, 5);

            // "dd/mm/yyyy" and "MM/DD/YYYY" both read "mm" as the month, so the pattern is
            // case-insensitive. For example, 5 March 2024 gives "05/03/2024" and "03/05/2024".
            Assert.Equal("05/03/2024", LobjFormats.PFDateFormat(LdtDate, "dd/mm/yyyy"));
            Assert.Equal("03/05/2024", LobjFormats.PFDateFormat(LdtDate, "MM/DD/YYYY"));
            // "mmm" gives the full month name ("March"), and a single "d" drops the leading zero
            // ("5").
            Assert.Equal("5-March-2024", LobjFormats.PFDateFormat(LdtDate, "d-mmm-yyyy"));
            Assert.Equal("5/3/2024", LobjFormats.PFDateFormat("2024-03-05", "d/m/yyyy"));
            // The date-time form is the date pattern plus a space and the current culture's short
            // time, so the expected value is built with ToShortTimeString and not written out.
            Assert.Equal("05/03/2024 " + LdtDate.AddHours(14.5).ToShortTimeString(), LobjFormats.PFDateTimeFormat(LdtDate.AddHours(14.5), "dd/mm/yyyy"));
            Assert.Equal("", LobjFormats.PFDateFormat(DBNull.Value, "dd/mm/yyyy"));
            Assert.Equal("", LobjFormats.PFDateFormat(null, "dd/mm/yyyy"));
            Assert.Equal("", LobjFormats.PFDateFormat("", "dd/mm/yyyy"));
            // Unparsable text gives an empty string here, while PFDBDateFormat throws for the same
            // input.
            Assert.Equal("", LobjFormats.PFDateFormat("not a date", "dd/mm/yyyy"));
            // padZero pads to two digits: 7 gives "07", and 12 is left as "12".
            Assert.Equal("07", LobjFormats.padZero(7));
            Assert.Equal("12", LobjFormats.padZero(12));
        }

        [Fact]
        public void DatabaseDateIsDayMonthNameYearAndABadValueThrows()
        {
            CommonFormats LobjFormats = new CommonFormats();

            // The database form is day without a leading zero, a three-letter month and the year,
            // with no separators: 25 December 2024 gives "25Dec2024", and 9 January gives
            // "9Jan2024".
            Assert.Equal("25Dec2024", LobjFormats.PFDBDateFormat(new DateTime(2024, 12, 25)));
            Assert.Equal("9Jan2024", LobjFormats.PFDBDateFormat("2024-01-09"));
            Assert.Throws<FormatException>(() => LobjFormats.PFDBDateFormat("not a date"));
        }

        [Fact]
        public void NumbersTakeTheDecimalDigitsAndEmptyValuesTheirOwnText()
        {
            CommonFormats LobjFormats = new CommonFormats();

            // A number is grouped by thousands and given the requested decimals: 1750.5 with 2
            // decimals gives "1,750.50".
            Assert.Equal("1,750.50", LobjFormats.PFNumeric(1750.5, 2));
            // A number 1750 with zero decimals comes back as "1750" with no separator, but the
            // string "1750.6" is rounded to "1,751" with one. The path taken depends on the input
            // type.
            Assert.Equal("1750", LobjFormats.PFNumeric(1750, 0));
            Assert.Equal("1,751", LobjFormats.PFNumeric("1750.6", 0));
            // An empty string gives "0", while DBNull, null and non-numeric text give an empty
            // string.
            Assert.Equal("0", LobjFormats.PFNumeric("", 2));
            Assert.Equal("", LobjFormats.PFNumeric(DBNull.Value, 2));
            Assert.Equal("", LobjFormats.PFNumeric(null, 2));
            Assert.Equal("", LobjFormats.PFNumeric("abc", 2));
        }

        [Fact]
        public void StringsAreTrimmedEmptyValuesGiveEmptyAndQuotesAreDoubledForTheDatabase()
        {
            CommonFormats LobjFormats = new CommonFormats();

            Assert.Equal("Asha", LobjFormats.PFString(" Asha "));
            Assert.Equal("42", LobjFormats.PFString(42));
            Assert.Equal("", LobjFormats.PFString(DBNull.Value));
            Assert.Equal("", LobjFormats.PFString(null));
            // PFDBString trims the value and doubles single quotes for SQL, so "O'Neil " becomes
            // "O''Neil".
            Assert.Equal("O''Neil", LobjFormats.PFDBString("O'Neil "));
            // SanitizeInput drops '%' and doubles both double and single quotes: "50% \"off\"
            // O'Neil" becomes 50 ""off"" O''Neil.
            Assert.Equal("50 \"\"off\"\" O''Neil", LobjFormats.SanitizeInput("50% \"off\" O'Neil"));
        }

        [Fact]
        public void LicenceFileIsLookedForByPropertyAndAFoundOneIsRefusedByTheLicenceServer()
        {
            // The config path ends with a directory separator, and licences are read from its
            // LICENSE subfolder.
            string LsConfigPath = Path.Combine(Path.GetTempPath(), "mailutils-lic-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            string LsLicenceDir = Path.Combine(LsConfigPath, "LICENSE");
            Directory.CreateDirectory(LsLicenceDir);
            string LsMessage = "";
            try
            {
                // Only a licence for P0002 exists at first, so the lookup for P0001 fails with
                // "Couldn't find license".
                File.WriteAllText(Path.Combine(LsLicenceDir, "P0002_2024_lic.xml"), "<LICENSE/>");
                new clsLicense(ref LsMessage, "P0001", "Sunrise Club", "Pune", "WEBCLUB", "C01", "", LsConfigPath, "P");
                Assert.Equal("LICENSE ERROR: Couldn't find license", LsMessage);

                File.WriteAllText(Path.Combine(LsLicenceDir, "P0001_2024_lic.xml"), "<LICENSE/>");
                LsMessage = "";
                // The property id is passed as "p0001 ", in lower case with a trailing space. The
                // P0001 file is still found, and the request then fails at the licence server.
                clsLicense LobjLicence = new clsLicense(ref LsMessage, "p0001 ", "Sunrise Club", "Pune", "WEBCLUB", "C01", "", LsConfigPath, "P");
                Assert.Equal("LICENSE ERROR: the licence server refused the licence for p0001 ||  ", LsMessage);
                Assert.False(LobjLicence.LICENSE_IS_VALID);
                Assert.Null(LobjLicence.LICENSE_BASIS_VALUE);
                // The request data is the property id exactly as passed, the club name and the
                // city, joined by ", ".
                Assert.Equal("p0001 , Sunrise Club, Pune", LobjLicence.LICENSE_REQUEST_DATA);
            }
            finally
            {
                // The whole temporary config folder is deleted recursively, whatever the outcome.
                Directory.Delete(LsConfigPath, true);
            }
        }
    }
}
