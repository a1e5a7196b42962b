/*
 * Holds one member package entry as private fields behind get/set properties, with no behavior or
 * validation.
 */
namespace WebClub.CORE.Members
{
    public class PackageList
    {
        /// <summary>
        /// FACISEQ defaults to 0, and the identifiers and texts default to empty strings rather
        /// than null.
        /// </summary>
        int LiFaciSeq = 0;
        string LsMemId = string.Empty;
        string LsPackId = string.Empty;
        string LsFreeze = string.Empty;
        string LsMode = string.Empty;
        /// <summary>
        /// The usage dates are strings, so no date parsing or range check happens here. A from date
        /// later than the to date is stored exactly as given.
        /// </summary>
        string LsUsagedatefrom = string.Empty;
        string LsUsagedateto = string.Empty;
        /// <summary>
        /// FUTUREPOST is also free text, with no check on its value.
        /// </summary>
        string LsFuturepost = string.Empty;

        public PackageList()
        {
        }
        /// <summary>
        /// Getter/Setter - Member ID
        /// </summary>
        public string MEMID
        {
            get
            {
                return LsMemId;
            }
            set
            {
                LsMemId = value;
            }
        }
        /// <summary>
        /// Getter/Setter - Package ID
        /// </summary>
        public string PACKID
        {
            get
            {
                return LsPackId;
            }
            set
            {
                LsPackId = value;
            }
        }       
        /// <summary>
        /// Getter-Setter - FACI_SEQ
        /// </summary>
        public int FACISEQ
        {
            get
            {
                return LiFaciSeq;
            }
            set
            {
                LiFaciSeq = value;
            }
        }
        /// <summary>
        /// Getter-Setter - USAGEDATEFROM
        /// </summary>
        public string USAGEDATEFROM
        {
            get
            {
                return LsUsagedatefrom;
            }
            set
            {
                LsUsagedatefrom = value;
            }
        }
        /// <summary>
        /// Getter-Setter - USAGEDATETO
        /// </summary>
        public string USAGEDATETO
        {
            get
            {
                return LsUsagedateto;
            }
            set
            {
                LsUsagedateto = value;
            }
        }
        /// <summary>
        /// Getter-Setter - FUTUREPOST
        /// </summary>
        public string FUTUREPOST
        {
            get
            {
                return LsFuturepost;
            }
            set
            {
                LsFuturepost = value;
            }
        }
    }
}
