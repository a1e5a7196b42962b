/*
 * Describes one facility within a package: its ID, an integer rate, AVAILABLE and CHARGABLE string
 * flags, and a usage date window. It is only a holder with settable properties and performs no
 * checks.
 */
using System;
using System.Data.SqlClient;

namespace WebClub.CORE.Settings
{
    public class PackageList
    {
        string LsAvailable = string.Empty;
        string LsChargable = string.Empty;
        string LsFacilityID = string.Empty;
        /// <summary>
        /// An int backing FACILITY_RATE, starting at 0.
        /// </summary>
        int LsFacility_rate = 0;
        /// <summary>
        /// Both usage dates are never initialised, so they read as DateTime.MinValue until set.
        /// Nothing checks that the start comes before the end.
        /// </summary>
        DateTime LdtUsagedatefrom;
        DateTime LdtUsagedateto;

        public PackageList() { }
        public string FACILITY_ID
        {
            get { return LsFacilityID; }
            set { LsFacilityID = value; }
        }
        public int FACILITY_RATE
        {
            get { return LsFacility_rate; }
            set { LsFacility_rate = value; }
        }
        public string AVAILABLE
        {
            get { return LsAvailable; }
            set { LsAvailable = value; }
        }
        public string CHARGABLE
        {
            get { return LsChargable; }
            set { LsChargable = value; }
        }
        public DateTime USAGEDATEFROM
        {
            get { return LdtUsagedatefrom; }
            set { LdtUsagedatefrom = value; }
        }
        public DateTime USAGEDATETO
        {
            get { return LdtUsagedateto; }
            set { LdtUsagedateto = value; }
        }
    }
}
