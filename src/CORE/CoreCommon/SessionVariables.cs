/*
 * Keeps named string values in one synchronized, static Hashtable. SetValue stores a value, and
 * each getter reads one fixed key. Every caller in the app domain therefore shares the same
 * values.
 */
using System;
using System.Collections;

namespace WebClub.CORE
{
    /// <summary>The signed-in session's values, which the calling web application sets.</summary>
    public static class SessionVariables
    {
        private static readonly Hashtable FobjValues = Hashtable.Synchronized(new Hashtable());

        public static string RfidTerminalId { get; set; }

        public static string RfidBaseURL { get; set; }

        public static void SetValue(string LsName, string LsValue)
        {
            // A second call with the same name overwrites the first.
            FobjValues[LsName] = LsValue;
        }

        /// <summary>
        /// A key never set gives the empty string, since Convert.ToString turns null into "".
        /// </summary>
        public static string SMTPServer() { return Convert.ToString(FobjValues["SMTPServer"]); }

        public static string SMTPPort() { return Convert.ToString(FobjValues["SMTPPort"]); }

        public static string SMTPEnableSsl() { return Convert.ToString(FobjValues["SMTPEnableSsl"]); }

        public static string SMTPUserName() { return Convert.ToString(FobjValues["SMTPUserName"]); }

        public static string SMTPPassword() { return Convert.ToString(FobjValues["SMTPPassword"]); }

        public static string MAILFROM() { return Convert.ToString(FobjValues["MAILFROM"]); }
    }
}
