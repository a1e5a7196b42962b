/*
 * Carries a package usage period as from and to dates plus a future date held as text, with no
 * logic of its own.
 */
using System;

namespace WebClub.CORE.Members
{
    public class PackageUsageDates
    {
        /// <summary>
        /// Both dates start at 1 January 1900, not DateTime.MinValue, until they are set.
        /// </summary>
        private DateTime LdtFromdate = new DateTime(1900, 1, 1);
        private DateTime LdtTodate = new DateTime(1900, 1, 1);
        private string LsFuturedate = string.Empty;

        public PackageUsageDates()
		{

        }

        public DateTime FROM_DATE
        {
            get { return LdtFromdate; }
            set { LdtFromdate = value; }
        }

        public DateTime TO_DATE
        {
            get { return LdtTodate; }
            set { LdtTodate = value; }
        }

        public string FUTUREDATE
        {
            get { return LsFuturedate; }
            set { LsFuturedate = value; }
        }
    }
}
