using System;
using System.IO;

namespace WebClub.CORE
{
    /// <summary>
    /// Values shared by every class of the library: the connection string, read once from the
    /// settings file ConnectionString.txt in ConfigPath (the calling web application's physical path).
    /// </summary>
    public static class CoreCommon
    {
        public const string CONNECTION_FILE_NAME = "ConnectionString.txt";

        public static string CONNECTION_STRING = string.Empty;

        public static string STRING_DIVIDER = CommonFormats.GcDivider.ToString();

        public static void GetConnectionString(string ConfigPath)
        {
            CONNECTION_STRING = File.ReadAllText(Path.Combine(ConfigPath, CONNECTION_FILE_NAME)).Trim();
        }

        public static string PFDBDateFormat(object LobjDateTimeValue)
        {
            return new CommonFormats().PFDBDateFormat(LobjDateTimeValue);
        }

        public static string DecryptString(string toDecryptString)
        {
            return WebClub.CORE.Utility.ClubMailSender.DecryptString(toDecryptString);
        }

        /// <summary>False when the range from LdtFromDate till LdtTillDate is valid, true when the till date is before the from date.</summary>
        public static bool CompareTwoDatesDifference(DateTime LdtTillDate, DateTime LdtFromDate)
        {
            return LdtTillDate < LdtFromDate;
        }
    }
}
