    /// <summary>
    /// Plain data holder for a package reversal: each property reads and writes one private string
    /// field unchanged, with no validation, and every field starts as an empty string rather than
    /// null.
    /// </summary>
    public class PackageReversallList
    {

        private string LsMenuId = string.Empty;
        private string LsUserId = string.Empty;

        private string LsPropertyId = string.Empty;
        private string LsPkgId = string.Empty;
        private string LsMemId = string.Empty;
        private string LsRecNo = string.Empty;



        /// <summary>
        /// Empty constructor
        /// </summary>
        public PackageReversallList()
        {
        }
        /// <summary>
        /// Setters accept null, which then replaces the empty default.
        /// </summary>
        public string MEMBER_ID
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

        public string PKGID
        {
            get
            {
                return LsPkgId;
            }
            set
            {
                LsPkgId = value;
            }
        }

        public string PROPERTYID
        {
            get
            {
                return LsPropertyId;
            }
            set
            {
                LsPropertyId = value;
            }
        }

        public string MENU_ID
        {
            get
            {
                return LsMenuId;
            }
            set
            {
                LsMenuId = value;
            }
        }
        public string USER_ID
        {
            get
            {
                return LsUserId;
            }
            set
            {
                LsUserId = value;
            }
        }

        /// <summary>
        /// REC_NO is kept as a string, so record numbers are not parsed or range-checked here.
        /// </summary>
        public string REC_NO
        {
            get
            {
                return LsRecNo;
            }
            set
            {
                LsRecNo = value;
            }
        }

    }
