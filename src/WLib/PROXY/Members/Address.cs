/*
 * Holds one address of a member as a plain data object: each public property reads and writes
 * exactly one private field, with no validation, conversion or shared state, so callers can set
 * the properties in any order.
 */
using System.Data.SqlClient;

namespace WebClub.CORE.Members
{
    /// <summary>
    /// Class to handle Address for a Member
    /// </summary>
    public class Address
    {
        #region Private Variables
        /// <summary>
        /// All string fields start as empty strings, so a freshly built Address returns empty text
        /// rather than null until a caller assigns null itself.
        /// </summary>
        private string LsAddrType = string.Empty;
        private string LsAddress1 = string.Empty;
        private string LsAddress2 = string.Empty;
        private string LsAddress3 = string.Empty;
        private string LsCity = string.Empty;
        private string LsState = string.Empty;
        private string LsZip = string.Empty;
        private string LsCountry = string.Empty;
        private string LsPhoneNo1 = string.Empty;
        private string LsPhoneNo2 = string.Empty;
        private string LsPhoneNo3 = string.Empty;
        private string LsFax = string.Empty;
        /// <summary>
        /// The default flag starts as the text "N", not empty, so code that reads IS_DEFAULT on an
        /// unset address gets "N".
        /// </summary>
        private string LsIsDefault = "N";
        #endregion

        #region public variables

        /// <summary>
        /// TYPE is free text; the setter stores whatever value it is given.
        /// </summary>
        public string TYPE { get { return LsAddrType; } set { LsAddrType = value; } }
        public string ADDRESS_1 { get { return LsAddress1; } set { LsAddress1 = value; } }
        public string ADDRESS_2 { get { return LsAddress2; } set { LsAddress2 = value; } }
        public string ADDRESS_3 { get { return LsAddress3; } set { LsAddress3 = value; } }
        public string CITY { get { return LsCity; } set { LsCity = value; } }
        public string STATE { get { return LsState; } set { LsState = value; } }
        public string ZIP { get { return LsZip; } set { LsZip = value; } }
        public string COUNTRY { get { return LsCountry; } set { LsCountry = value; } }
        public string PHONE_1 { get { return LsPhoneNo1; } set { LsPhoneNo1 = value; } }
        public string PHONE_2 { get { return LsPhoneNo2; } set { LsPhoneNo2 = value; } }
        public string PHONE_3 { get { return LsPhoneNo3; } set { LsPhoneNo3 = value; } }
        public string FAX { get { return LsFax; } set { LsFax = value; } }
        public string IS_DEFAULT { get { return LsIsDefault; } set { LsIsDefault = value; } }
        #endregion

    }
}
