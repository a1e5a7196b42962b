/*
 * Carries one club member or corporate application in private fields behind plain properties and
 * moves that data to and from SQL Server stored procedures through DataHelper. Callers set
 * properties and then call a Fetch method. The Fetch method fills a DataSet and usually renames
 * its tables by position; the load methods also copy the last row of certain tables back into the
 * fields. Create, Update and the corporate variants run ValidateRecord, turn the passed arrays
 * into XML strings kept in fields, send everything as parameters and read the reference, profile
 * id, status and error code back from output parameters, and individual saves then move uploaded
 * photo and signature files to profile-based names. Each database method loads the shared
 * CoreCommon connection string when it is still empty, and most report failure through a false
 * result plus a message rather than by throwing.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using WebClub.DAL;
using System.Text;

namespace WebClub.CORE.Members
{
    /// <summary>
    /// One instance is a working copy of an application. The load methods overwrite many fields
    /// from query results, and the save methods read those same fields back as parameters, so
    /// whatever a load left behind is sent unless the caller sets the property again. Fields start
    /// as empty strings, zero or the 1 Jan 1900 date, which the save methods translate to DBNull
    /// wherever they check for it.
    /// </summary>
    public class Whoisinclub
    {
        #region DataMembers
        private int LiProfileID;

        private string LsName = String.Empty;
        private string LsRef = String.Empty;
        private string LsAppId = String.Empty;

        private string LsFname = String.Empty;
        private string LsLname = String.Empty;

        private string LsMenuId = string.Empty;
        private string LsUserId = string.Empty;
        private string LsMemType = string.Empty;
        private string LsMemCatID = String.Empty;
        private string LsStatusID = string.Empty;
        private string LsMemName = string.Empty;
        private string LsPropertyName = string.Empty;
        private string LsUpdatedStatusID = string.Empty;
        private string LsCategoryName = string.Empty;
        private string LsDefCurr = String.Empty;
        private string LsClubCode = string.Empty;
        private string LsProfileType = string.Empty;
        private string LsMemShipType = string.Empty;
        private string LsMemStatus = String.Empty;
        private string LsSalesmanid = String.Empty;
        private string Lsprofiletype = string.Empty;
        private string Lspostcode = string.Empty;
        /// <summary>
        /// Incorporation date for corporate profiles, filled from approval_date by
        /// FetchDialogCorpRecordsOnLoad. Unlike the other dates, the corporate save methods send it
        /// as is, so the 1900 value reaches the procedure as a real date rather than as DBNull.
        /// </summary>
        private DateTime LdtInCorpDt = Convert.ToDateTime("01Jan1900");
        /// <summary>
        /// Filled from mobile_number by the loaders, but validation and every save method use
        /// LsContactNo instead. A number loaded here is only sent if the caller copies it into
        /// CONTACT_NO.
        /// </summary>
        private string LsMobileNo = string.Empty;
        /// <summary>
        /// Folder that RenameImage treats as the image root. File names are appended to it
        /// directly, so it needs a trailing separator for the combined paths to land inside it, and
        /// IsUnderImageFolder only measures containment tightly when the separator is there.
        /// </summary>
        private string LsImageServerPath = string.Empty;
        private string LsGeneralImageServerPath = string.Empty;


        /// <summary>
        /// Receives the last contact_no_type_desc value from table 1 of the corporate dialog load.
        /// </summary>
        private string LsDefaultContactType = String.Empty;
        private string LsTermId = String.Empty;

        private string Lscalled_from = string.Empty;

        private string LsTitleID = string.Empty;
        private string LsAddressType = string.Empty;
        private string LsAddress_One = string.Empty;
        private string LsAddress_Two = string.Empty;
        private string LsAddress_Three = string.Empty;
        private string LsCity = string.Empty;
        private string LsState = string.Empty;
        private string LsZipCode = string.Empty;
        private string LsCountryCode = string.Empty;
        private string LsCountryName = string.Empty;
        private string LsContactNo = string.Empty;
        private string LsEmail = string.Empty;
        private string LsCorp = string.Empty;
        private string LsCorpName = string.Empty;
        private string LsGender = string.Empty;
        private string LsFatherName = string.Empty;
        private DateTime LdtIntFromDate = Convert.ToDateTime("01Jan1900");
        private DateTime ldtIntToDate = Convert.ToDateTime("01Jan1900");
        /// <summary>
        /// Birth date, where the 1900 value means not set. Create and Update then send DBNull.
        /// ValidateRecord for individual applications reports an unset value as missing (378) and
        /// then skips the anniversary comparisons.
        /// </summary>
        private DateTime LdtDOB = Convert.ToDateTime("01Jan1900");
        /// <summary>
        /// Anniversary date, optional. It is compared against the birth date and today only when
        /// both it and LdtDOB differ from the 1900 value.
        /// </summary>
        private DateTime LdtAnniv = Convert.ToDateTime("01Jan1900");
        private string LsMarStat = string.Empty;
        private string LsNationality = string.Empty;
        private string LsNationalityID = string.Empty;
        private string LsOccupation = string.Empty;
        private string LsOrg = string.Empty;
        private string LsDesignation = string.Empty;
        private double LdblAnnualInc;
        private double LdblNetWorth;
        /// <summary>
        /// Image and signature file names, relative to LsImageServerPath. RenameImage treats
        /// default.png and sign.png as placeholder names: for those it deletes the stored profile
        /// file instead of moving an upload.
        /// </summary>
        private string LsImgUrl = string.Empty;
        private string LsSignUrl = string.Empty;
        /// <summary>
        /// Application date. The 1900 value is the first thing ValidateRecord rejects (038), and
        /// all four save methods test it before deciding between the date and DBNull.
        /// </summary>
        private DateTime LdtApplDate = Convert.ToDateTime("01Jan1900");
        private string LsPreModeOfComm = string.Empty;
        private string LsAcademicQual = string.Empty;
        /// <summary>
        /// XML produced by GenerateFeeCalculationParamXML and used by FetchFeesDetails, Create and
        /// Update. It is replaced on every build, including a failed one, so it is only meaningful
        /// after a build that returned true.
        /// </summary>
        private string LsXMLParams = string.Empty;
        private string LsXMLMembershipProp = string.Empty;
        /// <summary>
        /// Fee-detail XML written by both GenerateFeeDetailsParamXML and
        /// GenerateCorpFeeDetailsParamXML. It holds whichever build ran last: the individual layout
        /// without fx_code, or the corporate one with it.
        /// </summary>
        private string LsXMLFeeDetails = string.Empty;
        private string LsSalesMan = String.Empty;
        private string LsMemberId = String.Empty;
        private string LsLastStatusId = String.Empty;
        private string LsChainID = String.Empty;
        private string LsPropertyId = string.Empty;
        /// <summary>
        /// Capability flags read from the loader result tables (feecapability,
        /// statuschangecapability and corphspayfee). Each holds the value from the last row read
        /// and keeps its old value when its table is empty.
        /// </summary>
        private string LsCapabilityFee = String.Empty;
        private string LsCapabilityStatus = String.Empty;
        private string LsCorphsfee = String.Empty;
        /// <summary>
        /// Filled from the first row of tables 9 and 10 by FetchDialogRecordsOnLoad, from the
        /// has_code and field_desc columns.
        /// </summary>
        private string LsHas_Code = String.Empty;
        private string LsField_Code = String.Empty;
        private string LsFlat_No = String.Empty;
        private string LsCorporateID = String.Empty;
        private string LsContact_no_type = string.Empty;
        private string LsbtnName = string.Empty;
        private string LsOut_Time = string.Empty;
        #endregion

        #region [Constructor]
        public Whoisinclub()
        {

        }
        #endregion



        #region [Accessors]
        public int PROFILE_ID
        {
            get
            {
                return LiProfileID;
            }
            set
            {
                LiProfileID = value;
            }
        }
        public String NAME
        {
            get
            {
                return LsName;
            }
            set
            {
                LsName = value;
            }
        }
        public String APPLICATION_NO
        {
            get
            {
                return LsAppId;
            }
            set
            {
                LsAppId = value;
            }
        }
        public String REFERENCE_NO
        {
            get
            {
                return LsRef;
            }
            set
            {
                LsRef = value;
            }
        }
        public string PROPERTY_NAME
        {
            get
            {
                return LsPropertyName;
            }
            set
            {
                LsPropertyName = value;
            }
        }
        public string MEMBER_NAME
        {
            get
            {
                return LsMemName;
            }
            set
            {
                LsMemName = value;
            }
        }

        public string FIRST_NAME
        {
            get
            {
                return LsFname;
            }
            set
            {
                LsFname = value;
            }
        }
        public string LAST_NAME
        {
            get
            {
                return LsLname;
            }
            set
            {
                LsLname = value;
            }
        }
        public string MEMBER_TYPE
        {
            get
            {
                return LsMemType;
            }
            set
            {
                LsMemType = value;
            }
        }
        public string MEMBER_CATEGORY_ID
        {
            get
            {
                return LsMemCatID;
            }
            set
            {
                LsMemCatID = value;
            }
        }
        public string MEMBER_CATEGORY_NAME
        {
            get
            {
                return LsCategoryName;
            }
            set
            {
                LsCategoryName = value;
            }
        }
        public string STATUS_ID
        {
            get
            {
                return LsStatusID;
            }
            set
            {
                LsStatusID = value;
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
        public string DEFAULT_CURRENCY
        {
            get
            {
                return LsDefCurr;
            }
            set
            {
                LsDefCurr = value;
            }
        }
        public string PROFILE_TYPE
        {
            get
            {
                return LsProfileType;
            }
            set
            {
                LsProfileType = value;
            }
        }
        public string MEMBERSHIP_TYPE
        {
            get
            {
                return LsMemShipType;
            }
            set
            {
                LsMemShipType = value;
            }
        }

        public string MEMBER_STATUS
        {
            get
            {
                return LsMemStatus;
            }
            set
            {
                LsMemStatus = value;
            }
        }

        /// <summary>
        /// CONTACT_NO and CONTACTNO read and write the same field, so setting either one changes
        /// what both return.
        /// </summary>
        public string CONTACT_NO
        {
            get
            {
                return LsContactNo;
            }
            set
            {
                LsContactNo = value;
            }
        }

        public string MOBILE_NO
        {
            get
            {
                return LsMobileNo;
            }
            set
            {
                LsMobileNo = value;
            }
        }
        public string CLUB_CODE
        {
            get
            {
                return LsClubCode;
            }
            set
            {
                LsClubCode = value;
            }
        }

        //Slaesmanid
        public string SALESMAN_ID
        {
            get
            {
                return LsSalesmanid;
            }
            set
            {
                LsSalesmanid = value;
            }
        }

        public string POST_CODE
        {
            get
            {
                return Lspostcode;
            }
            set
            {
                Lspostcode = value;
            }
        }

        public DateTime INCORPORATION_DATE
        {
            get
            {
                return LdtInCorpDt;
            }
            set
            {
                LdtInCorpDt = value;
            }
        }

        public DateTime INT_FROM_DATE
        {
            get
            {
                return LdtIntFromDate;
            }
            set
            {
                LdtIntFromDate = value;
            }
        }

        public DateTime INT_TO_DATE
        {
            get
            {
                return ldtIntToDate;
            }
            set
            {
                ldtIntToDate = value;
            }
        }

        public string TERM_ID
        {
            get
            {
                return LsTermId;
            }
            set
            {
                LsTermId = value;
            }
        }

        public string CONTACT_NO_TYPE
        {
            get
            {
                return LsContact_no_type;
            }
            set
            {
                LsContact_no_type = value;
            }
        }

        public string DEFAULT_CONTACT_TYPE
        {
            get
            {
                return LsDefaultContactType;
            }
            set
            {
                LsDefaultContactType = value;
            }
        }
        public DateTime APPLICATION_DATE
        {
            get
            {
                return LdtApplDate;
            }
            set
            {
                LdtApplDate = value;
            }
        }
        public string TITLE_ID
        {
            get
            {
                return LsTitleID;
            }
            set
            {
                LsTitleID = value;
            }
        }
        public string ADDRESS_TYPE
        {
            get
            {
                return LsAddressType;
            }
            set
            {
                LsAddressType = value;
            }
        }
        public string ADDRESS_ONE
        {
            get
            {
                return LsAddress_One;
            }
            set
            {
                LsAddress_One = value;
            }
        }
        public string ADDRESS_TWO
        {
            get
            {
                return LsAddress_Two;
            }
            set
            {
                LsAddress_Two = value;
            }
        }
        public string ADDRESS_THREE
        {
            get
            {
                return LsAddress_Three;
            }
            set
            {
                LsAddress_Three = value;
            }
        }
        public string CITY
        {
            get
            {
                return LsCity;
            }
            set
            {
                LsCity = value;
            }
        }
        public string STATE
        {
            get
            {
                return LsState;
            }
            set
            {
                LsState = value;
            }
        }
        public string ZIPCODE
        {
            get
            {
                return LsZipCode;
            }
            set
            {
                LsZipCode = value;
            }
        }
        public string COUNTRY_CODE
        {
            get
            {
                return LsCountryCode;
            }
            set
            {
                LsCountryCode = value;
            }
        }
        public string COUNTRY_NAME
        {
            get
            {
                return LsCountryName;
            }
            set
            {
                LsCountryName = value;
            }
        }
        public string CONTACTNO
        {
            get
            {
                return LsContactNo;
            }
            set
            {
                LsContactNo = value;
            }
        }
        public string EMAIL_ID
        {
            get
            {
                return LsEmail;
            }
            set
            {
                LsEmail = value;
            }
        }
        public string CORPORATE
        {
            get
            {
                return LsCorp;
            }
            set
            {
                LsCorp = value;
            }
        }
        public string CORPORATE_NAME
        {
            get
            {
                return LsCorpName;
            }
            set
            {
                LsCorpName = value;
            }
        }
        public string GENDER
        {
            get
            {
                return LsGender;
            }
            set
            {
                LsGender = value;
            }
        }
        public string FATHER_NAME
        {
            get
            {
                return LsFatherName;
            }
            set
            {
                LsFatherName = value;
            }
        }
        public DateTime DATE_OF_BIRTH
        {
            get
            {
                return LdtDOB;
            }
            set
            {
                LdtDOB = value;
            }
        }
        public DateTime DATE_OF_ANNIVERSARY
        {
            get
            {
                return LdtAnniv;
            }
            set
            {
                LdtAnniv = value;
            }
        }
        public string MARITIAL_STATUS
        {
            get
            {
                return LsMarStat;
            }
            set
            {
                LsMarStat = value;
            }
        }
        public string NATIONALITY
        {
            get
            {
                return LsNationality;
            }
            set
            {
                LsNationality = value;
            }
        }
        public string NATIONALITY_ID
        {
            get
            {
                return LsNationalityID;
            }
            set
            {
                LsNationalityID = value;
            }
        }
        public string OCCUPATION
        {
            get
            {
                return LsOccupation;
            }
            set
            {
                LsOccupation = value;
            }
        }
        public string ORGANISATION
        {
            get
            {
                return LsOrg;
            }
            set
            {
                LsOrg = value;
            }
        }
        public string DESIGNATION
        {
            get
            {
                return LsDesignation;
            }
            set
            {
                LsDesignation = value;
            }
        }
        /// <summary>
        /// Stored as a double and sent as SqlDbType.Money by the save methods.
        /// </summary>
        public double ANNUAL_INCOME
        {
            get
            {
                return LdblAnnualInc;
            }
            set
            {
                LdblAnnualInc = value;
            }
        }
        public double NET_WORTH
        {
            get
            {
                return LdblNetWorth;
            }
            set
            {
                LdblNetWorth = value;
            }
        }
        public string IMAGE_URL
        {
            get
            {
                return LsImgUrl;
            }
            set
            {
                LsImgUrl = value;
            }
        }
        public string SIGNATURE_URL
        {
            get
            {
                return LsSignUrl;
            }
            set
            {
                LsSignUrl = value;
            }
        }
        public string PRE_MODE_COMMUNICATION
        {
            get
            {
                return LsPreModeOfComm;
            }
            set
            {
                LsPreModeOfComm = value;
            }
        }
        public string LAST_ACADEMIC_QUALIFICATION
        {
            get
            {
                return LsAcademicQual;
            }
            set
            {
                LsAcademicQual = value;
            }
        }
        public string UPDATED_STATUS_ID
        {
            get
            {
                return LsUpdatedStatusID;
            }
            set
            {
                LsUpdatedStatusID = value;
            }
        }
        public string SALES_MAN
        {
            get
            {
                return LsSalesMan;
            }
            set
            {
                LsSalesMan = value;
            }
        }
        /// <summary>
        /// Set this before Create or Update whenever images are involved, since RenameImage reads
        /// it after a successful save. An empty value makes the combined paths relative to the
        /// process working directory once GetFullPath resolves them.
        /// </summary>
        public string IMAGE_SERVER_PATH
        {
            get
            {
                return LsImageServerPath;
            }
            set
            {
                LsImageServerPath = value;
            }
        }
        public string GENERAL_IMAGE_SERVER_PATH
        {
            get
            {
                return LsGeneralImageServerPath;
            }
            set
            {
                LsGeneralImageServerPath = value;

            }
        }
        public string MEMBER_ID
        {
            get
            {
                return LsMemberId;
            }
            set
            {
                LsMemberId = value;
            }
        }
        public string LAST_STATUS_ID
        {
            get
            {
                return LsLastStatusId;
            }
            set
            {
                LsLastStatusId = value;
            }
        }
        public string CHAIN_ID
        {
            get
            {
                return LsChainID;
            }
            set
            {
                LsChainID = value;
            }
        }
        public string PROPERTY_ID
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
        public string CAPABILITY_FEE
        {
            get
            {
                return LsCapabilityFee;
            }
            set
            {
                LsCapabilityFee = value;
            }
        }
        public string CAPABILITY_STATUS_CHANGE
        {
            get
            {
                return LsCapabilityStatus;
            }
            set
            {
                LsCapabilityStatus = value;
            }
        }
        public string CORPHS_FEE_PAY
        {
            get
            {
                return LsCorphsfee;
            }
            set
            {
                LsCorphsfee = value;
            }
        }
        public string HAS_CODE
        {
            get
            {
                return LsHas_Code;
            }
            set
            {
                LsHas_Code = value;
            }
        }
        public string FIELD_CODE
        {
            get
            {
                return LsField_Code;
            }
            set
            {
                LsField_Code = value;
            }
        }
        public string FLAT_NO
        {
            get
            {
                return LsFlat_No;
            }
            set
            {
                LsFlat_No = value;
            }
        }
        public string CORPORATEID
        {
            get
            {
                return LsCorporateID;
            }
            set
            {
                LsCorporateID = value;
            }
        }
        public string BTN_NAME
        {
            get
            {
                return LsbtnName;
            }
            set
            {
                LsbtnName = value;
            }
        }
        public string OUT_TIME
        {
            get
            {
                return LsOut_Time;
            }
            set
            {
                LsOut_Time = value;
            }
        }
        /// <summary>
        /// Auto-property that starts null. SaveRecord calls Trim on it before its try block, so set
        /// it, even to an empty string, before calling SaveRecord.
        /// </summary>
        public string CHECKINORCHECKOUT_XML { get; set; }
        public string CALLED_FROM
        {
            get
            {
                return Lscalled_from;
            }
            set
            {
                Lscalled_from = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds the fee-calculation XML from ArgsObj and then asks
        /// clb_application_fetchFeeclubwise for fees, using the reference, that XML and LsChainID.
        /// On success the first two result tables are named PropertyWiseFees and TotalAmount, so
        /// callers can bind them by name.
        /// </summary>
        public bool FetchFeesDetails(string ConfigPath, FeeCalculationParams[] ArgsObj, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturn = false;
            try
            {

                // If the XML build fails, nothing is queried and the method returns false. The
                // build's code lands in CatchMessage rather than in a separate return message: 017
                // for an empty array, 018 or 019 for a row with a blank property id or membership
                // type.
                if (GenerateFeeCalculationParamXML(ArgsObj, ref CatchMessage))
                {
                    SqlParameter[] param = new SqlParameter[3];
                    param[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
                    param[0].Value = LsRef;
                    param[1] = new SqlParameter("@xml_params", SqlDbType.NText);
                    param[1].Value = LsXMLParams;
                    param[2] = new SqlParameter("@c_prop_id", SqlDbType.NVarChar, 5);
                    param[2].Value = LsChainID;
                    // CoreCommon.CONNECTION_STRING is shared state, so once it is filled, later
                    // calls ignore ConfigPath. The next line relies on GetConnectionString having
                    // filled it.
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_application_fetchFeeclubwise", param);

                    // Tables are named by position. A result with only one table passes the count
                    // check, but then Tables[1] throws, and the catch turns that into a false
                    // return with the exception text.
                    if (ds.Tables.Count > 0)
                    {
                        ds.Tables[0].TableName = "PropertyWiseFees";
                        ds.Tables[1].TableName = "TotalAmount";
                    }
                    LbReturn = true;
                }
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Lists the properties for the current profile by calling clb_membersappl_selcorpproperty
        /// with LiProfileID and LsChainID, and names the first table clublist. No field is changed.
        /// </summary>
        public bool FetchCorpPropertyDetails(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturn = false;
            try
            {
                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@profile_id", SqlDbType.Int);
                param[0].Value = LiProfileID;
                param[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                param[1].Value = LsChainID;
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_selcorpproperty", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "clublist";
                }
                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        //Method for FetchProfileRecordsOnLoad
        /// <summary>
        /// Call SP clb_membersappl_ProfileDetailsonload with @profile_id,@property_id
        /// </summary>
        public bool FetchProfileRecordsOnLoad(string ConfigPath, string LsPropertyid,
                 string callfrom, ref DataSet ds, ref string CatchMessage)
        {
            // Returns four lookup tables and, for an existing profile, copies the profile's
            // contact row and corporate link into the fields. callfrom decides which contact
            // columns are read: IAPPL reads all of them, CAPPL leaves the dates and image names
            // alone, and any other value reads only the corporate table.
            bool LbReturn = false;

            // @call_from is NVarChar(5), which fits the five-letter IAPPL and CAPPL codes compared
            // below. The property id comes from the argument, not from LsPropertyId.
            SqlParameter[] param = new SqlParameter[5];
            param[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            param[0].Value = LiProfileID;
            param[1] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
            param[1].Value = LsUserId;
            param[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[2].Value = LsPropertyid;
            param[3] = new SqlParameter("@call_from", SqlDbType.NVarChar, 5);
            param[3].Value = callfrom;
            param[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            param[4].Value = LsTermId;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_ProfileDetailsonload", param);
                // The four lookup tables are named whether or not a profile id is set, so their
                // names are the same for new and existing profiles.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Title";
                    ds.Tables[1].TableName = "AddressType";
                    ds.Tables[2].TableName = "Marital";
                    ds.Tables[3].TableName = "Occupation";
                    // A zero or negative LiProfileID means no stored profile. Tables 4 and 5 are
                    // then left unread, and the fields keep their current values.
                    if (LiProfileID > 0)
                    {
                        if (callfrom == "IAPPL")
                        {
                            //Contact Details
                            foreach (DataRow dr in ds.Tables[4].Rows)
                            {
                                LiProfileID = Convert.ToInt32(dr["profile_id"]);
                                LsLname = Convert.ToString(dr["name_last"]);
                                LsFname = Convert.ToString(dr["name_first"]);
                                LsTitleID = Convert.ToString(dr["title"]);
                                LsAddressType = Convert.ToString(dr["address_type"]);
                                LsAddress_One = Convert.ToString(dr["address_1"]);
                                LsAddress_Two = Convert.ToString(dr["address_2"]);
                                LsAddress_Three = Convert.ToString(dr["address_3"]);
                                LsCity = Convert.ToString(dr["city"]);
                                LsState = Convert.ToString(dr["state"]);
                                LsZipCode = Convert.ToString(dr["zip"]);
                                LsCountryCode = Convert.ToString(dr["country_id"]);
                                LsCountryName = Convert.ToString(dr["DESCRIPTION"]);
                                LsMobileNo = Convert.ToString(dr["mobile_number"]);
                                LsEmail = Convert.ToString(dr["preferred_email_id"]);
                                LsPreModeOfComm = Convert.ToString(dr["preferred_comm_mode"]);
                                LsGender = Convert.ToString(dr["sex"]);
                                LsFatherName = Convert.ToString(dr["father_name"]);
                                LdtDOB = Convert.ToDateTime(dr["birthday"]);
                                LdtAnniv = Convert.ToDateTime(dr["anniversary"]);
                                LsMarStat = Convert.ToString(dr["maritial_status"]);
                                LsNationality = Convert.ToString(dr["nationality"]);
                                LsNationalityID = Convert.ToString(dr["nationalityid"]);
                                LsAcademicQual = Convert.ToString(dr["last_academic_qualifn"]);
                                LsOccupation = Convert.ToString(dr["occupation_id"]);
                                LsOrg = Convert.ToString(dr["firm_name"]);
                                LsDesignation = Convert.ToString(dr["designation"]);
                                LdblAnnualInc = Convert.ToDouble(dr["annual_income"]);
                                LdblNetWorth = Convert.ToDouble(dr["net_worth"]);
                                LsImgUrl = Convert.ToString(dr["imgurl"]);
                                LsSignUrl = Convert.ToString(dr["signurl"]);
                                LsFlat_No = Convert.ToString(dr["field_value"]);
                            }
                        }
                        else if (callfrom == "CAPPL")
                        {
                            //Contact Details
                            foreach (DataRow dr in ds.Tables[4].Rows)
                            {
                                // This is the same copy as the IAPPL branch minus birthday,
                                // anniversary, imgurl and signurl. LdtDOB, LdtAnniv, LsImgUrl and
                                // LsSignUrl keep whatever they held before the call.
                                LiProfileID = Convert.ToInt32(dr["profile_id"]);
                                LsLname = Convert.ToString(dr["name_last"]);
                                LsFname = Convert.ToString(dr["name_first"]);
                                LsTitleID = Convert.ToString(dr["title"]);
                                LsAddressType = Convert.ToString(dr["address_type"]);
                                LsAddress_One = Convert.ToString(dr["address_1"]);
                                LsAddress_Two = Convert.ToString(dr["address_2"]);
                                LsAddress_Three = Convert.ToString(dr["address_3"]);
                                LsCity = Convert.ToString(dr["city"]);
                                LsState = Convert.ToString(dr["state"]);
                                LsZipCode = Convert.ToString(dr["zip"]);
                                LsCountryCode = Convert.ToString(dr["country_id"]);
                                LsCountryName = Convert.ToString(dr["DESCRIPTION"]);
                                LsMobileNo = Convert.ToString(dr["mobile_number"]);
                                LsEmail = Convert.ToString(dr["preferred_email_id"]);
                                LsPreModeOfComm = Convert.ToString(dr["preferred_comm_mode"]);
                                LsGender = Convert.ToString(dr["sex"]);
                                LsFatherName = Convert.ToString(dr["father_name"]);
                                LsMarStat = Convert.ToString(dr["maritial_status"]);
                                LsNationality = Convert.ToString(dr["nationality"]);
                                LsNationalityID = Convert.ToString(dr["nationalityid"]);
                                LsAcademicQual = Convert.ToString(dr["last_academic_qualifn"]);
                                LsOccupation = Convert.ToString(dr["occupation_id"]);
                                LsOrg = Convert.ToString(dr["firm_name"]);
                                LsDesignation = Convert.ToString(dr["designation"]);
                                LdblAnnualInc = Convert.ToDouble(dr["annual_income"]);
                                LdblNetWorth = Convert.ToDouble(dr["net_worth"]);
                                LsFlat_No = Convert.ToString(dr["field_value"]);
                            }
                        }
                        //Corporate Details
                        foreach (DataRow dr in ds.Tables[5].Rows)
                        {
                            // Table 5 is read for every callfrom value once the profile id is
                            // positive. The corporate name comes from name_last and the corporate
                            // key from profile_id, and again the last row wins.
                            LsCorpName = Convert.ToString(dr["name_last"]);
                            LsCorp = Convert.ToString(dr["profile_id"]);
                        }
                    }
                }
                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Loads an individual application dialog from clb_membersappl_applicationdlgonload. The
        /// result starts with the four lookup tables, then a layout that depends on LsRef. For an
        /// existing application, table 4 is its contact row, 5 the club list and 6 the corporate
        /// link. For a new one, tables 4 to 6 hold the club list, default nationality and default
        /// contact number. Tables 7 to 10 supply the capability flags, has_code and field_desc in
        /// both cases.
        /// </summary>
        public bool FetchDialogRecordsOnLoad(string ConfigPath, string LsPropertyid, ref DataSet ds,
                                                 ref string CatchMessage)
        {
            bool LbReturn = false;


            // Parameters are built before the try block, and the property id is taken from the
            // argument, so LsPropertyId is neither read nor changed here.
            SqlParameter[] param = new SqlParameter[4];
            param[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            param[0].Value = LsRef;
            param[1] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
            param[1].Value = LsUserId;
            param[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[2].Value = LsPropertyid;
            param[3] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            param[3].Value = LsTermId;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationdlgonload", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Title";
                    ds.Tables[1].TableName = "AddressType";
                    ds.Tables[2].TableName = "Marital";
                    ds.Tables[3].TableName = "Occupation";

                    if (LsRef.Trim() != string.Empty)
                    {
                        // Only the first row is read. An empty table 9 or 10 makes Rows[0] throw,
                        // and the method returns false after the lookup tables were already named.
                        LsHas_Code = Convert.ToString(ds.Tables[9].Rows[0]["has_code"]);
                        LsField_Code = Convert.ToString(ds.Tables[10].Rows[0]["field_desc"]);
                    }
                    else
                    {
                        LsHas_Code = Convert.ToString(ds.Tables[9].Rows[0]["has_code"]);
                        LsField_Code = Convert.ToString(ds.Tables[10].Rows[0]["field_desc"]);
                    }


                    // Only the existing-application layout copies data into the fields. For a new
                    // application the tables are renamed and the fields keep their previous
                    // values.
                    if (LsRef.Trim() != string.Empty)
                    {
                        ds.Tables[5].TableName = "clublist";

                        //Contact Details
                        foreach (DataRow dr in ds.Tables[4].Rows)
                        {
                            // Besides the profile columns that FetchProfileRecordsOnLoad reads,
                            // this copy also takes application date, salesman, member id, last
                            // status, corporate member id and contact number type, and Update
                            // later sends most of these back.
                            LiProfileID = Convert.ToInt32(dr["profile_id"]);
                            LsLname = Convert.ToString(dr["name_last"]);
                            LsFname = Convert.ToString(dr["name_first"]);
                            LsTitleID = Convert.ToString(dr["title"]);
                            LsAddressType = Convert.ToString(dr["address_type"]);
                            LsAddress_One = Convert.ToString(dr["address_1"]);
                            LsAddress_Two = Convert.ToString(dr["address_2"]);
                            LsAddress_Three = Convert.ToString(dr["address_3"]);
                            LsCity = Convert.ToString(dr["city"]);
                            LsState = Convert.ToString(dr["state"]);
                            LsZipCode = Convert.ToString(dr["zip"]);
                            LsCountryCode = Convert.ToString(dr["country_id"]);
                            LsCountryName = Convert.ToString(dr["DESCRIPTION"]);
                            LsMobileNo = Convert.ToString(dr["mobile_number"]);
                            LsEmail = Convert.ToString(dr["preferred_email_id"]);
                            LsPreModeOfComm = Convert.ToString(dr["preferred_comm_mode"]);
                            LsGender = Convert.ToString(dr["sex"]);
                            LsFatherName = Convert.ToString(dr["father_name"]);
                            LdtDOB = Convert.ToDateTime(dr["birthday"]);
                            LdtAnniv = Convert.ToDateTime(dr["anniversary"]);
                            LsMarStat = Convert.ToString(dr["maritial_status"]);
                            LsNationality = Convert.ToString(dr["nationality"]);
                            LsNationalityID = Convert.ToString(dr["nationalityid"]);
                            LsAcademicQual = Convert.ToString(dr["last_academic_qualifn"]);
                            LsOccupation = Convert.ToString(dr["occupation_id"]);
                            LsOrg = Convert.ToString(dr["firm_name"]);
                            LsDesignation = Convert.ToString(dr["designation"]);
                            LdblAnnualInc = Convert.ToDouble(dr["annual_income"]);
                            LdblNetWorth = Convert.ToDouble(dr["net_worth"]);
                            LsImgUrl = Convert.ToString(dr["imgurl"]);
                            LsSignUrl = Convert.ToString(dr["signurl"]);
                            // application_date must not be DBNull here, because Convert.ToDateTime
                            // would throw and leave the fields after it unread.
                            LdtApplDate = Convert.ToDateTime(dr["application_date"]);
                            LsSalesMan = Convert.ToString(dr["salesman_name"]);
                            LsSalesmanid = Convert.ToString(dr["salesman_id"]);
                            LsMemberId = Convert.ToString(dr["member_id"]);
                            LsLastStatusId = Convert.ToString(dr["last_status_id"]);
                            LsFlat_No = Convert.ToString(dr["field_value"]);
                            LsCorporateID = Convert.ToString(dr["corp_member_id"]);
                            LsContact_no_type = Convert.ToString(dr["contact_no_type"]);
                        }
                        //Corporate Details
                        foreach (DataRow dr in ds.Tables[6].Rows)
                        {
                            // For an existing application the corporate link comes from table 6.
                            // That is one position later than in FetchProfileRecordsOnLoad,
                            // because table 5 holds the club list here.
                            LsCorpName = Convert.ToString(dr["name_last"]);
                            LsCorp = Convert.ToString(dr["profile_id"]);
                        }
                    }
                    else
                    {
                        // New-application layout. Callers look these tables up by these names, so
                        // changing the procedure's table order means changing the indexes here
                        // too.
                        ds.Tables[4].TableName = "clublist";
                        ds.Tables[5].TableName = "defaultnation";
                        ds.Tables[6].TableName = "defaultcontactno";
                    }
                    //Capability
                    foreach (DataRow dr in ds.Tables[7].Rows)
                    {
                        // Capability flags are read in both layouts. With no rows they keep their
                        // previous values, and with several rows the last one wins.
                        LsCapabilityFee = Convert.ToString(dr["feecapability"]);
                    }

                    foreach (DataRow dr in ds.Tables[8].Rows)
                    {
                        LsCapabilityStatus = Convert.ToString(dr["statuschangecapability"]);
                    }


                }
                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Corporate counterpart of FetchDialogRecordsOnLoad, using
        /// clb_corpappl_applicationdlgonload. Its layout is fixed: table 0 holds address types, 1
        /// the default contact type, 2 either the application row or default country values, and 3
        /// to 5 the capability flags. Only table 0 is renamed; the rest are copied into fields.
        /// </summary>
        public bool FetchDialogCorpRecordsOnLoad(string ConfigPath, string LspropertyId, ref DataSet ds,
                                                        ref string CatchMessage)
        {
            bool LbReturn = false;

            SqlParameter[] param = new SqlParameter[4];
            param[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            param[0].Value = LsRef;
            param[1] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
            param[1].Value = LsUserId;
            // This procedure takes @propertyid as fixed-length NChar(5), and the name has no
            // underscore, unlike the @property_id parameters of the other loaders.
            param[2] = new SqlParameter("@propertyid", SqlDbType.NChar, 5);
            param[2].Value = LspropertyId;
            param[3] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            param[3].Value = LsTermId;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_corpappl_applicationdlgonload", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "AddressType";
                    //Default Contact type
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        // The last row wins, and an empty table leaves the earlier value in place.
                        LsDefaultContactType = Convert.ToString(dr["contact_no_type_desc"]);
                    }
                    // With a reference, table 2 is the saved corporate application. Without one,
                    // it holds defaults for a new application, so the same table index feeds
                    // different fields.
                    if (LsRef.Trim() != string.Empty)
                    {
                        foreach (DataRow dr in ds.Tables[2].Rows)
                        {
                            // The corporate row has no first name, title, gender or birth dates,
                            // so those fields are left as they were. name_last goes into LsLname,
                            // but the corporate save methods send PROPERTY_NAME as @name, so the
                            // caller has to carry the name across.
                            LiProfileID = Convert.ToInt32(dr["profile_id"]);
                            LdtApplDate = Convert.ToDateTime(dr["application_date"]);
                            LsSalesMan = Convert.ToString(dr["salesman_name"]);
                            LsSalesmanid = Convert.ToString(dr["salesman_id"]);
                            LsLname = Convert.ToString(dr["name_last"]);
                            LsAddressType = Convert.ToString(dr["address_type"]);
                            LsAddress_One = Convert.ToString(dr["address_1"]);
                            LsAddress_Two = Convert.ToString(dr["address_2"]);
                            LsAddress_Three = Convert.ToString(dr["address_3"]);
                            LsCity = Convert.ToString(dr["city"]);
                            LsState = Convert.ToString(dr["state"]);
                            LsZipCode = Convert.ToString(dr["zip"]);
                            LsCountryCode = Convert.ToString(dr["country_id"]);
                            LsCountryName = Convert.ToString(dr["country_name"]);
                            LsMobileNo = Convert.ToString(dr["mobile_number"]);
                            LsEmail = Convert.ToString(dr["preferred_email_id"]);
                            LsPreModeOfComm = Convert.ToString(dr["preferred_comm_mode"]);
                            LsNationality = Convert.ToString(dr["nationality"]);
                            LdblAnnualInc = Convert.ToDouble(dr["annual_income"]);
                            LdblNetWorth = Convert.ToDouble(dr["net_worth"]);
                            // approval_date fills the incorporation date field, which the
                            // corporate save methods send back as @incorp_date.
                            LdtInCorpDt = Convert.ToDateTime(dr["approval_date"]);
                            LsMemberId = Convert.ToString(dr["member_id"]);
                            LsLastStatusId = Convert.ToString(dr["last_status_id"]);
                            LsContact_no_type = Convert.ToString(dr["contact_no_type"]);
                        }
                    }
                    else
                    {
                        foreach (DataRow dr in ds.Tables[2].Rows)
                        {
                            // For a new application, only the default country code, country name
                            // and nationality are pre-filled, from the IATA_CODE, DESCRIPTION and
                            // NATIONALITY columns.
                            LsCountryCode = Convert.ToString(dr["IATA_CODE"]);
                            LsCountryName = Convert.ToString(dr["DESCRIPTION"]);
                            LsNationality = Convert.ToString(dr["NATIONALITY"]);

                        }

                    }

                    // Tables 3 to 5 give the fee capability, the status-change capability and the
                    // corporate fee-payment flag. Each keeps its previous value if its table is
                    // empty.
                    foreach (DataRow dr in ds.Tables[3].Rows)
                    {
                        LsCapabilityFee = Convert.ToString(dr["feecapability"]);
                    }
                    foreach (DataRow dr in ds.Tables[4].Rows)
                    {
                        LsCapabilityStatus = Convert.ToString(dr["statuschangecapability"]);
                    }

                    foreach (DataRow dr in ds.Tables[5].Rows)
                    {
                        LsCorphsfee = Convert.ToString(dr["corphspayfee"]);
                    }
                }
                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Fetches the category, payment mode and occupation lists for the given property through
        /// clb_memberappl_fetchpropertyrecords. It neither reads nor sets any field.
        /// </summary>
        public bool FetchPropertyRecords(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturn = false;

            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = PropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_memberappl_fetchpropertyrecords", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Category";
                    ds.Tables[1].TableName = "PaymentMode";
                    ds.Tables[2].TableName = "Occupation";
                }
                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        public bool FetchPropertyList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturn = false;
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            param[0].Value = LsRef;
            param[1] = new SqlParameter("@server_name", SqlDbType.NChar, 40);
            param[1].Value = LsChainID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_memberappl_fetchpropertylist", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropertyList";
                }
                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Asks clb_application_corp_fetchFeeclubwise for the per-property fees of a corporate
        /// application. ArrParams is a flat array read three entries at a time (property id,
        /// membership type id, percentage share), and GeneratePameterXML turns it into XML.
        /// </summary>
        public bool FetchPropMemFeeslist(string ConfigPath, string[] ArrParams, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturn = false;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@xml_params", SqlDbType.NText);
                // The XML is built inside the try. An array whose length is not a multiple of
                // three hits an out-of-range index, and the method returns false with that
                // message.
                param[0].Value = GeneratePameterXML(ArrParams);
                param[1] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
                param[1].Value = LsRef;

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_application_corp_fetchFeeclubwise", param);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropertywiseFees";
                }
                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Packs a flat string array into main, params and row elements, three values per row, with
        /// a 1-based row_id. For example, P1, M1, 60, P2, M1, 40 gives two rows with row_id 1 and
        /// 2. Values are wrapped in CDATA sections, and a null entry becomes an empty element
        /// because string concatenation treats null as empty.
        /// </summary>
        private String GeneratePameterXML(String[] LArrParams)
        {
            StringBuilder LsSQL = new StringBuilder();
            Int32 count = 0;
            //Framing xml
            LsSQL.Append("<main>");
            LsSQL.Append("<params>");
            for (Int32 LiCnt = 0; LiCnt < LArrParams.Length; LiCnt = LiCnt + 3)
            {
                count++;
                LsSQL.Append("<row>");
                LsSQL.Append("<property_id><![CDATA[" + LArrParams[LiCnt] + "]]></property_id>");
                LsSQL.Append("<mem_type_id><![CDATA[" + LArrParams[LiCnt + 1] + "]]></mem_type_id>");
                LsSQL.Append("<persentage_share><![CDATA[" + LArrParams[LiCnt + 2] + "]]></persentage_share>");
                LsSQL.Append("<row_id>" + count + "</row_id>");
                LsSQL.Append("</row>");
            }
            LsSQL.Append("</params>");
            LsSQL.Append("</main>");
            return LsSQL.ToString();
        }
        /// <summary>
        /// Fetches identity documents for the current reference and names table 0 IdentityList. The
        /// nominee, dependent and address fetches below follow the same one-parameter pattern with
        /// their own procedure and table name.
        /// </summary>
        public bool FetchIdentityList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturn = false;
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            param[0].Value = LsRef;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationidentity", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "IdentityList";
                }
                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Nominees for the current reference; table 0 becomes NomineeList.
        /// </summary>
        public bool FetchNomineeList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturn = false;
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            param[0].Value = LsRef;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationnominee", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "NomineeList";
                }
                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Dependents for the current reference; table 0 becomes DependentList.
        /// </summary>
        public bool FetchDependentList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturn = false;
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            param[0].Value = LsRef;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationdependents", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "DependentList";
                }
                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Addresses for the current reference; table 0 becomes AddressTypeList.
        /// </summary>
        public bool FetchAddressList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturn = false;
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            param[0].Value = LsRef;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationaddress", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "AddressTypeList";
                }
                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Loads the payment screen for the current reference from
        /// clb_member_fetchpaymentsrecordsOnLoad. It names four tables and, for an existing
        /// reference, copies the application's main row into the fields.
        /// </summary>
        public bool FetchPaymentsRecordsOnLoad(string ConfigPath, ref DataSet ds,
                                                       ref string CatchMessage)
        {
            bool LbReturn = false;

            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            param[0].Value = LsRef;


            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_fetchpaymentsrecordsOnLoad", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Title";
                    ds.Tables[1].TableName = "Appmaindata";
                    ds.Tables[2].TableName = "Propertylist";
                    ds.Tables[3].TableName = "FeesDetails";

                    // The code indexes all four tables whenever any table comes back, even with a
                    // blank reference; only the field copy depends on the reference.
                    if (LsRef.Trim() != string.Empty)
                    {
                        foreach (DataRow dr in ds.Tables[1].Rows)
                        {
                            // This copy is narrower than the dialog loaders': no first name,
                            // title, birth dates or images. The email comes from this procedure's
                            // prferred_email_id column.
                            LsLname = Convert.ToString(dr["name_last"]);
                            LsAddressType = Convert.ToString(dr["address_type"]);
                            LsAddress_One = Convert.ToString(dr["address_1"]);
                            LsAddress_Two = Convert.ToString(dr["address_2"]);
                            LsAddress_Three = Convert.ToString(dr["address_3"]);
                            LsCity = Convert.ToString(dr["city"]);
                            LsState = Convert.ToString(dr["state"]);
                            LsZipCode = Convert.ToString(dr["zip"]);
                            LsCountryCode = Convert.ToString(dr["country_id"]);
                            LsMobileNo = Convert.ToString(dr["mobile_number"]);
                            LsEmail = Convert.ToString(dr["prferred_email_id"]);
                            LsPreModeOfComm = Convert.ToString(dr["preferred_comm_mode"]);
                            LsNationality = Convert.ToString(dr["nationality"]);
                            LdblAnnualInc = Convert.ToDouble(dr["annual_income"]);
                            LdblNetWorth = Convert.ToDouble(dr["net_worth"]);
                            LdtApplDate = Convert.ToDateTime(dr["application_date"]);
                            LsSalesMan = Convert.ToString(dr["salesman_name"]);
                            LsSalesmanid = Convert.ToString(dr["salesman_id"]);

                        }
                    }


                }
                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Saves a new individual application through clb_member_appl_create. The steps are:
        /// validate the fields, build the fee-calculation and fee-detail XML, send 44 parameters,
        /// then on status 1 store the new reference and profile id and rename the uploaded images.
        /// A false return carries codes in ReturnMessage for validation or XML failures, or
        /// exception text in CatchMessage.
        /// </summary>
        public bool Create(string ConfigPath, string LsPropertyID, FeeCalculationParams[] ArgsObjFees,
                            FeeDetailsParams[] ArgsObjFeeDetails, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbReturn = false;
            string LsMemtype = "I";

            try
            {
                // On validation failure, the method falls through with false and ReturnMessage
                // holding pipe-separated codes; nothing is built or sent.
                if (ValidateRecord(LsMemtype, ref ReturnMessage))
                {
                    // The && stops at the first failed build. If the fee-calculation build fails,
                    // the fee-detail XML is not rebuilt and LsXMLFeeDetails keeps its earlier
                    // content, while ReturnMessage holds the failed build's code.
                    if (GenerateFeeCalculationParamXML(ArgsObjFees, ref ReturnMessage) && GenerateFeeDetailsParamXML(ArgsObjFeeDetails, ref ReturnMessage))
                    {

                        // Parameters are read back by array index afterwards (0, 37, 42 and 43),
                        // so adding or reordering entries means updating those reads too.
                        SqlParameter[] param = new SqlParameter[44];
                        param[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
                        // Output only: the procedure generates the reference, which is read back
                        // into LsRef on success.
                        param[0].Direction = ParameterDirection.Output;
                        param[1] = new SqlParameter("@applied_on", SqlDbType.DateTime);
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                            param[1].Value = DBNull.Value;
                        else
                            param[1].Value = LdtApplDate;
                        param[2] = new SqlParameter("@salesman_id", SqlDbType.NVarChar, 4);
                        param[2].Value = LsSalesmanid;
                        param[3] = new SqlParameter("@name_last", SqlDbType.NVarChar, 30);
                        // Text values are trimmed before sending, so leading and trailing spaces
                        // from the form are not stored. Trim also requires each of these fields to
                        // be non-null; a null one throws and lands in the outer catch.
                        param[3].Value = LsLname.Trim();
                        param[4] = new SqlParameter("@name_first", SqlDbType.NVarChar, 30);
                        param[4].Value = LsFname.Trim();
                        param[5] = new SqlParameter("@title", SqlDbType.NVarChar, 4);
                        param[5].Value = LsTitleID.Trim();
                        param[6] = new SqlParameter("@address_type", SqlDbType.NVarChar, 5);
                        param[6].Value = LsAddressType.Trim();
                        param[7] = new SqlParameter("@address_1", SqlDbType.NVarChar, 50);
                        param[7].Value = LsAddress_One.Trim();
                        param[8] = new SqlParameter("@address_2", SqlDbType.NVarChar, 50);
                        param[8].Value = LsAddress_Two.Trim();
                        param[9] = new SqlParameter("@address_3", SqlDbType.NVarChar, 50);
                        param[9].Value = LsAddress_Three.Trim();
                        param[10] = new SqlParameter("@city", SqlDbType.NVarChar, 30);
                        param[10].Value = LsCity.Trim();
                        param[11] = new SqlParameter("@state", SqlDbType.NVarChar, 30);
                        param[11].Value = LsState.Trim();
                        param[12] = new SqlParameter("@zip", SqlDbType.NVarChar, 30);
                        param[12].Value = LsZipCode.Trim();
                        param[13] = new SqlParameter("@country_id", SqlDbType.NChar, 4);
                        param[13].Value = LsCountryCode.Trim();
                        // NChar(30) is fixed length, so a shorter contact number is stored padded
                        // to 30 characters.
                        param[14] = new SqlParameter("@contactno", SqlDbType.NChar, 30);
                        param[14].Value = LsContactNo.Trim();
                        param[15] = new SqlParameter("@preferred_email_id", SqlDbType.NVarChar, 255);
                        param[15].Value = LsEmail.Trim();
                        param[16] = new SqlParameter("@corporate", SqlDbType.NVarChar, 50);
                        param[16].Value = LsCorp.Trim();
                        // @sex and the later @preferred_comm_mode are Char(1), so each expects a
                        // single-character code.
                        param[17] = new SqlParameter("@sex", SqlDbType.Char, 1);
                        param[17].Value = LsGender.Trim();
                        param[18] = new SqlParameter("@father_name", SqlDbType.NVarChar, 100);
                        param[18].Value = LsFatherName.Trim();
                        param[19] = new SqlParameter("@birthday", SqlDbType.DateTime);
                        if (LdtDOB == Convert.ToDateTime("01Jan1900"))
                            param[19].Value = DBNull.Value;
                        else
                            param[19].Value = LdtDOB;
                        param[20] = new SqlParameter("@anniversary", SqlDbType.DateTime);
                        // An unset anniversary, which validation allows, goes out as DBNull.
                        if (LdtAnniv == Convert.ToDateTime("01Jan1900"))
                            param[20].Value = DBNull.Value;
                        else
                            param[20].Value = LdtAnniv;
                        param[21] = new SqlParameter("@nationality", SqlDbType.NChar, 4);
                        param[21].Value = LsNationality.Trim();
                        param[22] = new SqlParameter("@occupation_id", SqlDbType.NVarChar, 4);
                        param[22].Value = LsOccupation.Trim();
                        param[23] = new SqlParameter("@firm_name", SqlDbType.NVarChar, 50);
                        param[23].Value = LsOrg.Trim();
                        param[24] = new SqlParameter("@designation", SqlDbType.NVarChar, 50);
                        param[24].Value = LsDesignation.Trim();
                        // Double values are sent as Money, and validation has already required
                        // both income and net worth to be non-zero.
                        param[25] = new SqlParameter("@annual_income", SqlDbType.Money);
                        param[25].Value = LdblAnnualInc;
                        param[26] = new SqlParameter("@net_worth", SqlDbType.Money);
                        param[26].Value = LdblNetWorth;
                        param[27] = new SqlParameter("@imageurl", SqlDbType.NVarChar, 300);
                        param[27].Value = LsImgUrl;
                        param[28] = new SqlParameter("@signimage", SqlDbType.NVarChar, 300);
                        param[28].Value = LsSignUrl;
                        param[29] = new SqlParameter("@preferred_comm_mode", SqlDbType.Char, 1);
                        param[29].Value = LsPreModeOfComm.Trim();
                        param[30] = new SqlParameter("@last_academic_qualifn", SqlDbType.NVarChar, 50);
                        param[30].Value = LsAcademicQual.Trim();
                        param[31] = new SqlParameter("@maritial_status", SqlDbType.NVarChar, 4);
                        param[31].Value = LsMarStat.Trim();
                        param[32] = new SqlParameter("@xml_Fee_parm", SqlDbType.NText);
                        if (LsXMLParams.Trim() != string.Empty) param[32].Value = LsXMLParams;
                        else
                            param[32].Value = DBNull.Value;
                        param[33] = new SqlParameter("@xml_fee_details", SqlDbType.NText);
                        if (LsXMLFeeDetails.Trim() != string.Empty)
                            param[33].Value = LsXMLFeeDetails;
                        else
                            param[33].Value = DBNull.Value;
                        // The working property id is passed twice, as @working_property_id and
                        // @prperty_id, both from the LsPropertyID argument.
                        param[34] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                        param[34].Value = LsPropertyID;
                        param[35] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
                        param[35].Value = LsUserId;
                        param[36] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                        param[36].Value = LsMenuId;
                        // InputOutput: the current profile id goes in (0 on a fresh instance), and
                        // the procedure's value comes back to replace LiProfileID on success. It
                        // is BigInt on the wire but read back with Convert.ToInt32, so a returned
                        // value above Int32.MaxValue throws on the read-back.
                        param[37] = new SqlParameter("@profileid", SqlDbType.BigInt);
                        param[37].Value = LiProfileID;
                        param[37].Direction = ParameterDirection.InputOutput;
                        param[38] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                        param[38].Value = LsTermId;
                        param[39] = new SqlParameter("@flat_no", SqlDbType.NVarChar, 4);
                        param[39].Value = LsFlat_No;
                        param[40] = new SqlParameter("@prperty_id", SqlDbType.NVarChar, 5);
                        param[40].Value = LsPropertyID;
                        param[41] = new SqlParameter("@corporate_id", SqlDbType.NVarChar, 10);
                        param[41].Value = LsCorporateID;
                        // Error text and status are outputs. The status decides success, and the
                        // error text goes to the caller whether or not the status is 1.
                        param[42] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                        param[42].Direction = ParameterDirection.Output;
                        param[43] = new SqlParameter("@return_status", SqlDbType.Int);
                        param[43].Direction = ParameterDirection.Output;
                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            // The outputs are read from these same SqlParameter objects after the
                            // call, which relies on DataHelper passing the array itself to the
                            // command.
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_appl_create", param);
                            // Only status 1 counts as success. Any other number, or a null output
                            // (which Convert.ToInt32 reads as 0), returns false. A DBNull output
                            // makes the conversion throw, and the inner catch reports it.
                            if (Convert.ToInt32(param[43].Value) == 1)
                            {
                                LbReturn = true;
                                // Trim removes padding from the returned reference before later
                                // calls send it back as @application_ref.
                                LsRef = Convert.ToString(param[0].Value).Trim();
                                LiProfileID = Convert.ToInt32(param[37].Value);

                                // Images are renamed only after the row exists, because the new
                                // names need the profile id. Create passes empty extensions, so a
                                // placeholder image resolves to a file named like 57_Photo with no
                                // extension.
                                RenameImage(LsImgUrl, LsSignUrl, LiProfileID, string.Empty, string.Empty);
                            }
                            else
                            {
                                LbReturn = false;
                            }
                            ReturnMessage = Convert.ToString(param[42].Value);
                        }
                        catch (Exception ex)
                        {
                            LbReturn = false;
                            CatchMessage = ex.Message;
                        }


                    }
                    else
                    {
                        LbReturn = false;
                    }

                }
            }
            catch (Exception ex)
            {
                // The outer catch covers exceptions from validation and the XML builders, for
                // example a null string field reaching Trim.
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Saves changes to an existing individual application through clb_member_appl_update, in
        /// the same validate, build, send and rename order as Create. The row is identified by
        /// LsRef, and LiProfileID is not sent. The procedure returns image and signature
        /// extensions, which RenameImage uses when the placeholders are kept.
        /// </summary>
        public bool Update(string ConfigPath, string LsPropertyID, FeeCalculationParams[] ArgsObjFees, FeeDetailsParams[] ArgsObjFeeDetails, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbReturn = false;
            string LsMemtype = "I";
            try
            {
                if (ValidateRecord(LsMemtype, ref ReturnMessage))
                {
                    if (GenerateFeeCalculationParamXML(ArgsObjFees, ref ReturnMessage) && GenerateFeeDetailsParamXML(ArgsObjFeeDetails, ref ReturnMessage))
                    {

                        // These 45 parameters are read back by indexes 0, 40, 41, 42 and 43.
                        SqlParameter[] param = new SqlParameter[45];
                        param[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
                        // The reference is an input here, selecting the application to update; it
                        // is still read back after success.
                        param[0].Value = LsRef;
                        param[1] = new SqlParameter("@applied_on", SqlDbType.DateTime);
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                            param[1].Value = DBNull.Value;
                        else
                            param[1].Value = LdtApplDate;
                        param[2] = new SqlParameter("@salesman_id", SqlDbType.NVarChar, 4);
                        param[2].Value = LsSalesmanid;
                        param[3] = new SqlParameter("@name_last", SqlDbType.NVarChar, 30);
                        // Unlike Create, these values are sent without Trim, so surrounding spaces
                        // reach the procedure as typed.
                        param[3].Value = LsLname;
                        param[4] = new SqlParameter("@name_first", SqlDbType.NVarChar, 30);
                        param[4].Value = LsFname;
                        param[5] = new SqlParameter("@title", SqlDbType.NVarChar, 4);
                        param[5].Value = LsTitleID;
                        param[6] = new SqlParameter("@address_type", SqlDbType.NVarChar, 5);
                        param[6].Value = LsAddressType;
                        param[7] = new SqlParameter("@address_1", SqlDbType.NVarChar, 50);
                        param[7].Value = LsAddress_One;
                        param[8] = new SqlParameter("@address_2", SqlDbType.NVarChar, 50);
                        param[8].Value = LsAddress_Two;
                        param[9] = new SqlParameter("@address_3", SqlDbType.NVarChar, 50);
                        param[9].Value = LsAddress_Three;
                        param[10] = new SqlParameter("@city", SqlDbType.NVarChar, 30);
                        param[10].Value = LsCity;
                        param[11] = new SqlParameter("@state", SqlDbType.NVarChar, 30);
                        param[11].Value = LsState;
                        param[12] = new SqlParameter("@zip", SqlDbType.NVarChar, 30);
                        param[12].Value = LsZipCode;
                        param[13] = new SqlParameter("@country_id", SqlDbType.NChar, 4);
                        param[13].Value = LsCountryCode;
                        param[14] = new SqlParameter("@contactno", SqlDbType.NChar, 30);
                        param[14].Value = LsContactNo;
                        param[15] = new SqlParameter("@preferred_email_id", SqlDbType.NVarChar, 255);
                        param[15].Value = LsEmail;
                        param[16] = new SqlParameter("@corporate", SqlDbType.NVarChar, 50);
                        param[16].Value = LsCorp;
                        param[17] = new SqlParameter("@sex", SqlDbType.Char, 1);
                        param[17].Value = LsGender;
                        param[18] = new SqlParameter("@father_name", SqlDbType.NVarChar, 100);
                        param[18].Value = LsFatherName;
                        param[19] = new SqlParameter("@birthday", SqlDbType.DateTime);
                        if (LdtDOB == Convert.ToDateTime("01Jan1900"))
                            param[19].Value = DBNull.Value;
                        else
                            param[19].Value = LdtDOB;
                        param[20] = new SqlParameter("@anniversary", SqlDbType.DateTime);
                        if (LdtAnniv == Convert.ToDateTime("01Jan1900"))
                            param[20].Value = DBNull.Value;
                        else
                            param[20].Value = LdtAnniv;
                        param[21] = new SqlParameter("@nationality", SqlDbType.NChar, 4);
                        param[21].Value = LsNationality;
                        param[22] = new SqlParameter("@occupation_id", SqlDbType.NVarChar, 4);
                        param[22].Value = LsOccupation;
                        param[23] = new SqlParameter("@firm_name", SqlDbType.NVarChar, 50);
                        param[23].Value = LsOrg;
                        param[24] = new SqlParameter("@designation", SqlDbType.NVarChar, 50);
                        param[24].Value = LsDesignation;
                        param[25] = new SqlParameter("@annual_income", SqlDbType.Money);
                        param[25].Value = LdblAnnualInc;
                        param[26] = new SqlParameter("@net_worth", SqlDbType.Money);
                        param[26].Value = LdblNetWorth;
                        param[27] = new SqlParameter("@imageurl", SqlDbType.NVarChar, 300);
                        param[27].Value = LsImgUrl;
                        param[28] = new SqlParameter("@signimage", SqlDbType.NVarChar, 300);
                        param[28].Value = LsSignUrl;
                        param[29] = new SqlParameter("@preferred_comm_mode", SqlDbType.Char, 1);
                        param[29].Value = LsPreModeOfComm;
                        param[30] = new SqlParameter("@last_academic_qualifn", SqlDbType.NVarChar, 50);
                        param[30].Value = LsAcademicQual;
                        param[31] = new SqlParameter("@maritial_status", SqlDbType.NVarChar, 4);
                        param[31].Value = LsMarStat;
                        param[32] = new SqlParameter("@xml_Fee_parm", SqlDbType.NText);
                        if (LsXMLParams.Trim() != string.Empty)
                            param[32].Value = LsXMLParams;
                        else
                            param[32].Value = DBNull.Value;
                        param[33] = new SqlParameter("@xml_fee_details", SqlDbType.NText);
                        if (LsXMLFeeDetails.Trim() != string.Empty)
                            param[33].Value = LsXMLFeeDetails;
                        else
                            param[33].Value = DBNull.Value;
                        param[34] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                        param[34].Value = LsPropertyID;
                        param[35] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
                        param[35].Value = LsUserId;
                        param[36] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                        param[36].Value = LsMenuId;
                        param[37] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                        param[37].Value = LsTermId;
                        param[38] = new SqlParameter("@flat_no", SqlDbType.NVarChar, 4);
                        param[38].Value = LsFlat_No;
                        param[39] = new SqlParameter("@prperty_id", SqlDbType.NVarChar, 5);
                        param[39].Value = LsPropertyID;
                        // @img_ext and @sng_ext are VarChar(10) outputs that become the extension
                        // arguments of RenameImage. They only matter when the image or signature
                        // name is one of the placeholders.
                        param[40] = new SqlParameter("@img_ext", SqlDbType.VarChar, 10);
                        param[40].Direction = ParameterDirection.Output;
                        param[41] = new SqlParameter("@sng_ext", SqlDbType.VarChar, 10);
                        param[41].Direction = ParameterDirection.Output;
                        param[42] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                        param[42].Direction = ParameterDirection.Output;
                        param[43] = new SqlParameter("@return_status", SqlDbType.Int);
                        param[43].Direction = ParameterDirection.Output;
                        // The contact number type is sent on update only.
                        param[44] = new SqlParameter("@contact_no_type", SqlDbType.NVarChar, 4);
                        param[44].Value = LsContact_no_type;
                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_appl_update", param);
                            if (Convert.ToInt32(param[43].Value) == 1)
                            {
                                LbReturn = true;
                                LsRef = Convert.ToString(param[0].Value).Trim();
                                // RenameImage uses the profile id already on the instance,
                                // normally set by a loader, because update does not return one. If
                                // it is still 0, the files are named 0_Photo and 0_Sign.
                                RenameImage(LsImgUrl, LsSignUrl, LiProfileID, Convert.ToString(param[40].Value), Convert.ToString(param[41].Value));

                            }
                            else
                            {
                                LbReturn = false;
                            }
                            ReturnMessage = Convert.ToString(param[42].Value);
                        }
                        catch (Exception ex)
                        {
                            LbReturn = false;
                            CatchMessage = ex.Message;
                        }
                    }
                    else
                    {
                        LbReturn = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Creates a corporate application through clb_corpapplication_create: validation with type
        /// C, membership-property XML and corporate fee XML, then 31 parameters. On status 1 the
        /// new reference and profile id are stored; no image renaming takes place.
        /// </summary>
        public bool CreateCorpApplication(string ConfigPath, string LsPropertyID, PropertyMembershipTypes[] ArgsObjMemProp, FeeDetailsParams[] ArgsObjPropFeetype,
                                          ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbReturn = false;
            // Type C swaps the individual name, birth date and occupation rules for the single
            // corporate-name rule.
            string LsMemtype = "C";
            try
            {
                if (ValidateRecord(LsMemtype, ref ReturnMessage))
                {
                    // Both builds write fields: GenerateMembershipPropertyXML sets
                    // LsXMLMembershipProp, and GenerateCorpFeeDetailsParamXML overwrites
                    // LsXMLFeeDetails with the fx_code layout.
                    if (GenerateMembershipPropertyXML(ArgsObjMemProp, ref ReturnMessage)
                        && GenerateCorpFeeDetailsParamXML(ArgsObjPropFeetype, ref ReturnMessage))
                    {

                        // These parameters are read back by indexes 0, 24, 29 and 30.
                        SqlParameter[] param = new SqlParameter[31];
                        param[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
                        param[0].Direction = ParameterDirection.Output;
                        param[1] = new SqlParameter("@application_date", SqlDbType.DateTime);
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                            param[1].Value = DBNull.Value;
                        else
                            param[1].Value = LdtApplDate;
                        param[2] = new SqlParameter("@status_desc", SqlDbType.NVarChar, 10);
                        param[2].Direction = ParameterDirection.Output;
                        param[3] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                        param[3].Value = LsPropertyID;
                        param[4] = new SqlParameter("@salesman_id", SqlDbType.NVarChar, 4);
                        param[4].Value = LsSalesmanid;
                        // The corporate name is taken from PROPERTY_NAME, not from LAST_NAME,
                        // where the corporate loader put name_last.
                        param[5] = new SqlParameter("@name", SqlDbType.NVarChar, 30);
                        param[5].Value = LsPropertyName;
                        param[6] = new SqlParameter("@address_type", SqlDbType.NVarChar, 5);
                        param[6].Value = LsAddressType;
                        param[7] = new SqlParameter("@address_1", SqlDbType.NVarChar, 50);
                        param[7].Value = LsAddress_One;
                        param[8] = new SqlParameter("@address_2", SqlDbType.NVarChar, 50);
                        param[8].Value = LsAddress_Two;
                        param[9] = new SqlParameter("@address_3", SqlDbType.NVarChar, 50);
                        param[9].Value = LsAddress_Three;
                        param[10] = new SqlParameter("@city", SqlDbType.NVarChar, 30);
                        param[10].Value = LsCity;
                        param[11] = new SqlParameter("@state", SqlDbType.NVarChar, 30);
                        param[11].Value = LsState;
                        param[12] = new SqlParameter("@zip", SqlDbType.NVarChar, 30);
                        param[12].Value = LsZipCode;
                        param[13] = new SqlParameter("@country_id", SqlDbType.NChar, 4);
                        param[13].Value = LsCountryCode;
                        param[14] = new SqlParameter("@profile_type", SqlDbType.NChar, 4);
                        param[14].Value = LsProfileType;
                        param[15] = new SqlParameter("@email_id", SqlDbType.NChar, 50);
                        param[15].Value = LsEmail;
                        // The single contact number fills both @phone and @mobile.
                        param[16] = new SqlParameter("@phone", SqlDbType.NChar, 30);
                        param[16].Value = LsContactNo;
                        param[17] = new SqlParameter("@mobile", SqlDbType.NChar, 30);
                        param[17].Value = LsContactNo;
                        param[18] = new SqlParameter("@pref_comm_mode", SqlDbType.NVarChar, 255);
                        param[18].Value = LsPreModeOfComm;
                        param[19] = new SqlParameter("@incorp_date", SqlDbType.DateTime);
                        // This date is sent without the 1900 check used for the other dates, so an
                        // unset incorporation date goes out as 1 Jan 1900.
                        param[19].Value = LdtInCorpDt;
                        param[20] = new SqlParameter("@ann_turnover", SqlDbType.Money);
                        param[20].Value = LdblAnnualInc;
                        param[21] = new SqlParameter("@net_worth", SqlDbType.Money);
                        param[21].Value = LdblNetWorth;
                        param[22] = new SqlParameter("@xml_Membershiptype_properties", SqlDbType.NText);
                        if (LsXMLMembershipProp.Trim() != string.Empty) param[22].Value = LsXMLMembershipProp;
                        else
                            param[22].Value = DBNull.Value;
                        param[23] = new SqlParameter("@xml_Feetype_properties", SqlDbType.NText);
                        if (LsXMLFeeDetails.Trim() != string.Empty)
                            param[23].Value = LsXMLFeeDetails;
                        else
                            param[23].Value = DBNull.Value;
                        // InputOutput as in Create, but typed Int, so the returned profile id
                        // replaces LiProfileID on success.
                        param[24] = new SqlParameter("@profile_id", SqlDbType.Int);
                        param[24].Value = LiProfileID;
                        param[24].Direction = ParameterDirection.InputOutput;
                        param[25] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
                        param[25].Value = LsUserId;
                        param[26] = new SqlParameter("@menu_id", SqlDbType.NChar, 10);
                        param[26].Value = LsMenuId;
                        param[27] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                        param[27].Value = LsTermId;
                        param[28] = new SqlParameter("@proprty_id", SqlDbType.NVarChar, 5);
                        param[28].Value = LsPropertyID;
                        param[29] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                        param[29].Direction = ParameterDirection.Output;
                        param[30] = new SqlParameter("@return_status", SqlDbType.Int);
                        param[30].Direction = ParameterDirection.Output;
                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_corpapplication_create", param);
                            // Same status rule as Create: only 1 stores the reference and profile
                            // id, and the error text is returned either way.
                            if (Convert.ToInt32(param[30].Value) == 1)
                            {
                                LbReturn = true;
                                LsRef = Convert.ToString(param[0].Value).Trim();
                                LiProfileID = Convert.ToInt32(param[24].Value);
                            }
                            else
                            {
                                LbReturn = false;
                            }
                            ReturnMessage = Convert.ToString(param[29].Value);
                        }
                        catch (Exception ex)
                        {
                            LbReturn = false;
                            CatchMessage = ex.Message;
                        }
                    }
                    else
                    {
                        LbReturn = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Updates a corporate application through clb_corpapplication_update, with the same
        /// validation and XML as CreateCorpApplication. The reference and profile id go in as plain
        /// inputs, and only the reference is read back.
        /// </summary>
        public bool UpdateCorpApplication(string ConfigPath, string LsPropertyID, PropertyMembershipTypes[] ArgsObjMemProp, FeeDetailsParams[] ArgsObjPropFeetype,
                                          ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbReturn = false;
            string LsMemtype = "C";
            try
            {
                if (ValidateRecord(LsMemtype, ref ReturnMessage))
                {
                    if (GenerateMembershipPropertyXML(ArgsObjMemProp, ref ReturnMessage)
                        && GenerateCorpFeeDetailsParamXML(ArgsObjPropFeetype, ref ReturnMessage))
                    {
                        SqlParameter[] param = new SqlParameter[32];
                        param[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
                        param[0].Value = LsRef;
                        param[1] = new SqlParameter("@application_date", SqlDbType.DateTime);
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                            param[1].Value = DBNull.Value;
                        else
                            param[1].Value = LdtApplDate;
                        param[2] = new SqlParameter("@status_desc", SqlDbType.NVarChar, 10);
                        param[2].Direction = ParameterDirection.Output;
                        param[3] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                        param[3].Value = LsPropertyID;
                        param[4] = new SqlParameter("@salesman_id", SqlDbType.NVarChar, 4);
                        param[4].Value = LsSalesmanid;
                        param[5] = new SqlParameter("@name", SqlDbType.NVarChar, 30);
                        param[5].Value = LsPropertyName;
                        param[6] = new SqlParameter("@address_type", SqlDbType.NVarChar, 5);
                        param[6].Value = LsAddressType;
                        param[7] = new SqlParameter("@address_1", SqlDbType.NVarChar, 50);
                        param[7].Value = LsAddress_One;
                        param[8] = new SqlParameter("@address_2", SqlDbType.NVarChar, 50);
                        param[8].Value = LsAddress_Two;
                        param[9] = new SqlParameter("@address_3", SqlDbType.NVarChar, 50);
                        param[9].Value = LsAddress_Three;
                        param[10] = new SqlParameter("@city", SqlDbType.NVarChar, 30);
                        param[10].Value = LsCity;
                        param[11] = new SqlParameter("@state", SqlDbType.NVarChar, 30);
                        param[11].Value = LsState;
                        param[12] = new SqlParameter("@zip", SqlDbType.NVarChar, 30);
                        param[12].Value = LsZipCode;
                        param[13] = new SqlParameter("@country_id", SqlDbType.NChar, 4);
                        param[13].Value = LsCountryCode;
                        param[14] = new SqlParameter("@profile_type", SqlDbType.NChar, 4);
                        param[14].Value = LsProfileType;
                        param[15] = new SqlParameter("@email_id", SqlDbType.NChar, 50);
                        param[15].Value = LsEmail;
                        param[16] = new SqlParameter("@phone", SqlDbType.NChar, 30);
                        param[16].Value = LsContactNo;
                        param[17] = new SqlParameter("@mobile", SqlDbType.NChar, 30);
                        param[17].Value = LsContactNo;
                        param[18] = new SqlParameter("@pref_comm_mode", SqlDbType.NVarChar, 255);
                        param[18].Value = LsPreModeOfComm;
                        param[19] = new SqlParameter("@incorp_date", SqlDbType.DateTime);
                        param[19].Value = LdtInCorpDt;
                        param[20] = new SqlParameter("@ann_turnover", SqlDbType.Money);
                        param[20].Value = LdblAnnualInc;
                        param[21] = new SqlParameter("@net_worth", SqlDbType.Money);
                        param[21].Value = LdblNetWorth;
                        param[22] = new SqlParameter("@xml_Membershiptype_properties", SqlDbType.NText);
                        if (LsXMLMembershipProp.Trim() != string.Empty)
                            param[22].Value = LsXMLMembershipProp;
                        else
                            param[22].Value = DBNull.Value;
                        param[23] = new SqlParameter("@xml_Feetype_properties", SqlDbType.NText);
                        if (LsXMLFeeDetails.Trim() != string.Empty)
                            param[23].Value = LsXMLFeeDetails;
                        else
                            param[23].Value = DBNull.Value;
                        param[24] = new SqlParameter("@profile_id", SqlDbType.Int);
                        // The profile id is input only on update, so LiProfileID is not changed by
                        // this call.
                        param[24].Value = LiProfileID;
                        param[25] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
                        param[25].Value = LsUserId;
                        param[26] = new SqlParameter("@menu_id", SqlDbType.NChar, 10);
                        param[26].Value = LsMenuId;
                        param[27] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                        param[27].Value = LsTermId;
                        param[28] = new SqlParameter("@proprty_id", SqlDbType.NVarChar, 5);
                        param[28].Value = LsPropertyID;
                        param[29] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                        param[29].Direction = ParameterDirection.Output;
                        param[30] = new SqlParameter("@return_status", SqlDbType.Int);
                        param[30].Direction = ParameterDirection.Output;
                        // The contact number type sits at index 31, after all the indexes that are
                        // read back.
                        param[31] = new SqlParameter("@contact_no_type", SqlDbType.NVarChar, 4);
                        param[31].Value = LsContact_no_type;
                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_corpapplication_update", param);
                            if (Convert.ToInt32(param[30].Value) == 1)
                            {
                                LbReturn = true;
                                LsRef = Convert.ToString(param[0].Value).Trim();
                            }
                            else
                            {
                                LbReturn = false;
                            }
                            ReturnMessage = Convert.ToString(param[29].Value);
                        }
                        catch (Exception ex)
                        {
                            LbReturn = false;
                            CatchMessage = ex.Message;
                        }
                    }
                    else
                    {
                        LbReturn = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        private bool ValidateRecord(string mem_type, ref string ReturnMessage)
        {
            bool LbReturn = true;
            StringBuilder LsMessage = new StringBuilder();
            if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
            {
                LbReturn = false;
                LsMessage.Append("038");
            }
            if (mem_type == "I")
            {
                // The form's placeholder texts count as empty: Last Name or First Name left
                // unchanged fails like a blank field. The comparison is exact and case-sensitive
                // after Trim.
                if (LsLname.Trim() == string.Empty || LsLname.Trim() == "Last Name")
                {
                    LbReturn = false;
                    // A separator is added only once a code is already present, so the result
                    // never starts with a pipe.
                    if (LsMessage.ToString().Trim() != string.Empty)
                    {
                        LsMessage.Append("|");
                    }
                    LsMessage.Append("032");
                }
                if (LsFname.Trim() == string.Empty || LsFname.Trim() == "First Name")
                {
                    LbReturn = false;
                    if (LsMessage.ToString().Trim() != string.Empty)
                    {
                        LsMessage.Append("|");
                    }
                    LsMessage.Append("033");
                }

            }
            if (mem_type == "C")
            {
                if (LsPropertyName.Trim() == string.Empty)
                {
                    LbReturn = false;
                    if (LsMessage.ToString().Trim() != string.Empty)
                    {
                        LsMessage.Append("|");
                    }
                    LsMessage.Append("012");
                }
            }
            // Address type and first address line are required for both types, with codes 375 and
            // 376.
            if (LsAddressType.Trim() == string.Empty)
            {
                LbReturn = false;
                if (LsMessage.ToString().Trim() != string.Empty)
                {
                    LsMessage.Append("|");
                }
                LsMessage.Append("375");
            }
            if (LsAddress_One.Trim() == string.Empty)
            {
                LbReturn = false;
                if (LsMessage.ToString().Trim() != string.Empty)
                {
                    LsMessage.Append("|");
                }
                LsMessage.Append("376");
            }
            // The placeholder MOBILE NUMBER is compared exactly, case included.
            if (LsContactNo.Trim() == string.Empty || LsContactNo.Trim() == "MOBILE NUMBER")
            {
                LbReturn = false;
                if (LsMessage.ToString().Trim() != string.Empty)
                {
                    LsMessage.Append("|");
                }
                LsMessage.Append("377");
            }
            // A blank email gives 045 and skips the format check, while a non-blank one that fails
            // ValidateEmailID gives 363, so at most one email code appears.
            if (LsEmail.Trim() == string.Empty)
            {
                LbReturn = false;
                if (LsMessage.ToString().Trim() != string.Empty)
                {
                    LsMessage.Append("|");
                }
                LsMessage.Append("045");
            }
            if (LsEmail.Trim() != string.Empty && ValidateEmailID(LsEmail.Trim()) == false)
            {
                LbReturn = false;
                if (LsMessage.ToString().Trim() != string.Empty)
                {
                    LsMessage.Append("|");
                }
                LsMessage.Append("363");
            }
            if (mem_type == "I")
            {
                if (LdtDOB == Convert.ToDateTime("01Jan1900"))
                {
                    LbReturn = false;
                    if (LsMessage.ToString().Trim() != string.Empty)
                    {
                        LsMessage.Append("|");
                    }
                    LsMessage.Append("378");
                }
                // A birth date after today gives 162. Today itself passes, because Compare must be
                // greater than zero.
                if (LdtDOB != Convert.ToDateTime("01Jan1900") && DateTime.Compare(LdtDOB, DateTime.Today) > 0)
                {
                    LbReturn = false;
                    if (LsMessage.ToString().Trim() != string.Empty)
                    {
                        LsMessage.Append("|");
                    }
                    LsMessage.Append("162");
                }
                // The anniversary rules run only when both dates are set: 163 for a future
                // anniversary, 383 for one before the birth date and 676 for the same day. For
                // example, a birth date and anniversary both on 10 May 1990 give 676 and nothing
                // else.
                if (LdtAnniv != Convert.ToDateTime("01Jan1900") && LdtDOB != Convert.ToDateTime("01Jan1900"))
                {
                    if (DateTime.Compare(LdtAnniv, DateTime.Today) > 0)
                    {
                        LbReturn = false;
                        if (LsMessage.ToString().Trim() != string.Empty)
                        {
                            LsMessage.Append("|");
                        }
                        LsMessage.Append("163");
                    }
                    if (DateTime.Compare(LdtAnniv, LdtDOB) < 0)
                    {
                        LbReturn = false;
                        if (LsMessage.ToString().Trim() != string.Empty)
                        {
                            LsMessage.Append("|");
                        }
                        LsMessage.Append("383");
                    }
                    if (DateTime.Compare(LdtAnniv, LdtDOB) == 0)
                    {
                        LbReturn = false;
                        if (LsMessage.ToString().Trim() != string.Empty)
                        {
                            LsMessage.Append("|");
                        }
                        LsMessage.Append("676");
                    }
                }
                // Occupation is required only for individuals.
                if (LsOccupation.Trim() == string.Empty)
                {
                    LbReturn = false;
                    if (LsMessage.ToString().Trim() != string.Empty)
                    {
                        LsMessage.Append("|");
                    }
                    LsMessage.Append("379");
                }
            }
            // The comparison is with exactly zero, so any non-zero amount, including a negative
            // one, passes.
            if (LdblAnnualInc == 0)
            {
                LbReturn = false;
                if (LsMessage.ToString().Trim() != string.Empty)
                {
                    LsMessage.Append("|");
                }
                LsMessage.Append("380");
            }
            if (LdblNetWorth == 0)
            {
                LbReturn = false;
                if (LsMessage.ToString().Trim() != string.Empty)
                {
                    LsMessage.Append("|");
                }
                LsMessage.Append("381");
            }
            // ReturnMessage is left untouched on success, so it still holds whatever the caller
            // passed in.
            if (LbReturn == false)
            {
                ReturnMessage = LsMessage.ToString();
            }
            return LbReturn;
        }
        /// <summary>
        /// Matches the whole address against a fixed pattern and returns whether it matched.
        /// </summary>
        private bool ValidateEmailID(string inputEmail)
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" + @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
            if (re.IsMatch(inputEmail))
                return true;
            else
                return false;
        }
        #region "Generate XML Paramters"
        /// <summary>
        /// Turns the fee-calculation rows into main, params and row elements and stores the result
        /// in LsXMLParams. Each row needs a non-blank property id and membership type, and the
        /// first row missing either stops the build with 018 or 019. An empty array gives 017, a
        /// null array throws and returns the exception text, and row ids count from 1 in array
        /// order.
        /// </summary>
        private bool GenerateFeeCalculationParamXML(FeeCalculationParams[] ArgsObj, ref String LsReturnMessage)
        {
            StringBuilder LsSQL = new StringBuilder();
            bool LbResult = true;

            try
            {
                if (ArgsObj.Length != 0)
                {
                    LsSQL.Append("<main><params>");
                    for (Int32 LiCnt = 0; LiCnt < ArgsObj.Length; LiCnt++)
                    {
                        if (ArgsObj[LiCnt].PROPERTY_ID.Trim() == string.Empty)
                        {
                            LbResult = false;
                            LsReturnMessage = "018";
                            break;
                        }
                        if (ArgsObj[LiCnt].MEMBERSHIP_TYPE.Trim() == string.Empty)
                        {
                            LbResult = false;
                            LsReturnMessage = "019";
                            break;
                        }

                        LsSQL.Append("<row>");
                        LsSQL.Append("<property_id><![CDATA[" + ArgsObj[LiCnt].PROPERTY_ID.Trim() + "]]></property_id>");
                        LsSQL.Append("<mem_type_id><![CDATA[" + ArgsObj[LiCnt].MEMBERSHIP_TYPE.Trim() + "]]></mem_type_id>");
                        // DELINK is not checked but is trimmed, so a null value throws, and the
                        // catch returns false with the exception text.
                        LsSQL.Append("<delink><![CDATA[" + ArgsObj[LiCnt].DELINK.Trim() + "]]></delink>");
                        LsSQL.Append("<row_id>" + Convert.ToString(LiCnt + 1) + "</row_id>");
                        LsSQL.Append("</row>");
                    }
                    LsSQL.Append("</params></main>");
                }
                else
                {
                    LbResult = false;
                    LsReturnMessage = "017";
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbResult = false;
            }
            // The field is stored even when the build stopped early: after 018 or 019 it holds an
            // unterminated fragment, and after 017 an empty string. Every caller here sends it
            // only after a true result.
            LsXMLParams = LsSQL.ToString().Trim();
            return LbResult;
        }
        /// <summary>
        /// Corporate counterpart of the fee-calculation build, with the same 017, 018 and 019
        /// rules. Each row adds nominee count, credit limit, corporate share, package share,
        /// discount template and delink, and the result is stored in LsXMLMembershipProp.
        /// </summary>
        private bool GenerateMembershipPropertyXML(PropertyMembershipTypes[] ArgsObj, ref String LsReturnMessage)
        {
            StringBuilder LsSQL = new StringBuilder();
            bool LbResult = true;
            try
            {
                if (ArgsObj.Length != 0)
                {
                    LsSQL.Append("<main><params>");
                    for (Int32 LiCnt = 0; LiCnt < ArgsObj.Length; LiCnt++)
                    {
                        if (ArgsObj[LiCnt].PROPERTY_ID.Trim() == string.Empty)
                        {
                            LbResult = false;
                            LsReturnMessage = "018";
                            break;
                        }
                        if (ArgsObj[LiCnt].MEMBERSHIP_TYPE.Trim() == string.Empty)
                        {
                            LbResult = false;
                            LsReturnMessage = "019";
                            break;
                        }
                        LsSQL.Append("<row>");
                        LsSQL.Append("<property_id><![CDATA[" + ArgsObj[LiCnt].PROPERTY_ID.Trim() + "]]></property_id>");
                        LsSQL.Append("<mem_type_id><![CDATA[" + ArgsObj[LiCnt].MEMBERSHIP_TYPE.Trim() + "]]></mem_type_id>");
                        // These values are strings passed through after Trim, with no numeric
                        // check here, so the procedure decides whether a count, share or limit is
                        // acceptable.
                        LsSQL.Append("<no_of_nominee><![CDATA[" + ArgsObj[LiCnt].NO_OF_NOMINEE.Trim() + "]]></no_of_nominee>");
                        LsSQL.Append("<credit_limit><![CDATA[" + ArgsObj[LiCnt].CREDIT_LIMIT.Trim() + "]]></credit_limit>");
                        LsSQL.Append("<corp_share><![CDATA[" + ArgsObj[LiCnt].CORPORATE_SHARE.Trim() + "]]></corp_share>");
                        LsSQL.Append("<package_share><![CDATA[" + ArgsObj[LiCnt].PACKAGE_SHARE.Trim() + "]]></package_share>");
                        LsSQL.Append("<discount_template><![CDATA[" + ArgsObj[LiCnt].DISCOUNT_TEMPLATE.Trim() + "]]></discount_template>");
                        LsSQL.Append("<delink><![CDATA[" + ArgsObj[LiCnt].DELINK.Trim() + "]]></delink>");
                        LsSQL.Append("<row_id>" + Convert.ToString(LiCnt + 1) + "</row_id>");
                        LsSQL.Append("</row>");
                    }
                    LsSQL.Append("</params></main>");
                }
                else
                {
                    LbResult = false;
                    LsReturnMessage = "017";
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbResult = false;
            }
            LsXMLMembershipProp = LsSQL.ToString().Trim();
            return LbResult;
        }
        /// <summary>
        /// Builds the individual fee-detail rows into LsXMLFeeDetails. Unlike the calculation
        /// build, rows are not checked for blank ids; only an empty array fails (017). A null
        /// member throws inside the try and comes back as the exception text.
        /// </summary>
        private bool GenerateFeeDetailsParamXML(FeeDetailsParams[] ArgsObjFees, ref String LsReturnMessage)
        {
            StringBuilder LsSQL = new StringBuilder();
            bool LbResult = true;

            try
            {
                if (ArgsObjFees.Length != 0)
                {
                    LsSQL.Append("<main><params>");
                    for (Int32 LiCnt = 0; LiCnt < ArgsObjFees.Length; LiCnt++)
                    {
                        LsSQL.Append("<row>");
                        LsSQL.Append("<property_id><![CDATA[" + ArgsObjFees[LiCnt].PROPERTY_ID.Trim() + "]]></property_id>");
                        LsSQL.Append("<mem_type_id><![CDATA[" + ArgsObjFees[LiCnt].MEMBERSHIP_TYPE.Trim() + "]]></mem_type_id>");
                        LsSQL.Append("<fee_type><![CDATA[" + ArgsObjFees[LiCnt].FEE_TYPE.Trim() + "]]></fee_type>");
                        LsSQL.Append("<period_id><![CDATA[" + ArgsObjFees[LiCnt].PERIOD_ID.Trim() + "]]></period_id>");
                        LsSQL.Append("<amount><![CDATA[" + ArgsObjFees[LiCnt].AMOUNT.Trim() + "]]></amount>");
                        LsSQL.Append("<paid_amount><![CDATA[" + ArgsObjFees[LiCnt].PAID_AMOUNT.Trim() + "]]></paid_amount>");
                        LsSQL.Append("<row_id>" + Convert.ToString(LiCnt + 1) + "</row_id>");
                        LsSQL.Append("</row>");
                    }
                    LsSQL.Append("</params></main>");
                }
                else
                {
                    LbResult = false;
                    LsReturnMessage = "017";
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbResult = false;
            }
            LsXMLFeeDetails = LsSQL.ToString().Trim();
            return LbResult;
        }
        /// <summary>
        /// Same as GenerateFeeDetailsParamXML, with an fx_code element between period_id and
        /// amount, and it writes the same LsXMLFeeDetails field.
        /// </summary>
        private bool GenerateCorpFeeDetailsParamXML(FeeDetailsParams[] ArgsObjFees, ref String LsReturnMessage)
        {
            StringBuilder LsSQL = new StringBuilder();
            bool LbResult = true;

            try
            {
                if (ArgsObjFees.Length != 0)
                {
                    LsSQL.Append("<main><params>");
                    for (Int32 LiCnt = 0; LiCnt < ArgsObjFees.Length; LiCnt++)
                    {
                        LsSQL.Append("<row>");
                        LsSQL.Append("<property_id><![CDATA[" + ArgsObjFees[LiCnt].PROPERTY_ID.Trim() + "]]></property_id>");
                        LsSQL.Append("<mem_type_id><![CDATA[" + ArgsObjFees[LiCnt].MEMBERSHIP_TYPE.Trim() + "]]></mem_type_id>");
                        LsSQL.Append("<fee_type><![CDATA[" + ArgsObjFees[LiCnt].FEE_TYPE.Trim() + "]]></fee_type>");
                        LsSQL.Append("<period_id><![CDATA[" + ArgsObjFees[LiCnt].PERIOD_ID.Trim() + "]]></period_id>");
                        LsSQL.Append("<fx_code><![CDATA[" + ArgsObjFees[LiCnt].FX_CODE.Trim() + "]]></fx_code>");
                        LsSQL.Append("<amount><![CDATA[" + ArgsObjFees[LiCnt].AMOUNT.Trim() + "]]></amount>");
                        LsSQL.Append("<paid_amount><![CDATA[" + ArgsObjFees[LiCnt].PAID_AMOUNT.Trim() + "]]></paid_amount>");
                        LsSQL.Append("<row_id>" + Convert.ToString(LiCnt + 1) + "</row_id>");
                        LsSQL.Append("</row>");
                    }
                    LsSQL.Append("</params></main>");
                }
                else
                {
                    LbResult = false;
                    LsReturnMessage = "017";
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbResult = false;
            }
            LsXMLFeeDetails = LsSQL.ToString().Trim();
            return LbResult;
        }
        private bool GeneratePropertyXML(Properties[] ArgsObjProp, ref String LsReturnMessage)
        {
            StringBuilder LsSQL = new StringBuilder();
            bool LbResult = true;
            try
            {
                LsSQL.Append("<main><property>");
                for (Int32 LiCnt = 0; LiCnt < ArgsObjProp.Length; LiCnt++)
                {
                    LsSQL.Append("<row>");
                    LsSQL.Append("<property_id><![CDATA[" + ArgsObjProp[LiCnt].PROPERTY_ID.Trim() + "]]></property_id>");
                    LsSQL.Append("<row_id>" + Convert.ToString(LiCnt + 1) + "</row_id>");
                    LsSQL.Append("</row>");
                }
                LsSQL.Append("</property></main>");
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbResult = false;
            }
            return LbResult;
        }
        private bool GenerateIdentityXML(Identities[] ArgsObjIds, ref String LsReturnMessage)
        {
            StringBuilder LsSQL = new StringBuilder();
            bool LbResult = true;
            try
            {
                LsSQL.Append("<main><identity>");
                for (Int32 LiCnt = 0; LiCnt < ArgsObjIds.Length; LiCnt++)
                {
                    LsSQL.Append("<row>");
                    LsSQL.Append("<identity_type><![CDATA[" + ArgsObjIds[LiCnt].TYPE.Trim() + "]]></identity_type>");
                    LsSQL.Append("<doc_number><![CDATA[" + ArgsObjIds[LiCnt].DOCUMENT_NO.Trim() + "]]></doc_number>");
                    LsSQL.Append("<doc_expiry_date>" + CoreCommon.PFDBDateFormat(ArgsObjIds[LiCnt].EXPIRY_DATE) + "</doc_expiry_date>");
                    LsSQL.Append("<doc_issue_date>" + CoreCommon.PFDBDateFormat(ArgsObjIds[LiCnt].ISSUE_DATE) + "</doc_issue_date>");
                    LsSQL.Append("<issued_at><![CDATA[" + ArgsObjIds[LiCnt].ISSUED_AT.Trim() + "]]></issued_at>");
                    LsSQL.Append("<issue_country><![CDATA[" + ArgsObjIds[LiCnt].ISSUING_COUNTRY.Trim() + "]]></issue_country>");
                    LsSQL.Append("<row_id>" + Convert.ToString(LiCnt + 1) + "</row_id>");
                    LsSQL.Append("</row>");
                }
                LsSQL.Append("</identity></main>");
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LsReturnMessage = ex.Message.Trim();
                LbResult = false;
            }
            return LbResult;
        }
        private bool GenerateDependentXML(Dependents[] ArgsObjDpdt, ref String LsReturnMessage)
        {
            StringBuilder LsSQL = new StringBuilder();
            bool LbResult = true;
            try
            {
                if (ArgsObjDpdt != null)
                {
                    LsSQL.Append("<main><dependent>");
                    for (Int32 LiCnt = 0; LiCnt < ArgsObjDpdt.Length; LiCnt++)
                    {
                        LsSQL.Append("<row>");
                        LsSQL.Append("<member_title_id><![CDATA[" + ArgsObjDpdt[LiCnt].TITLE_ID.Trim() + "]]></member_title_id>");
                        LsSQL.Append("<member_name_last><![CDATA[" + ArgsObjDpdt[LiCnt].LAST_NAME.Trim() + "]]></member_name_last>");
                        LsSQL.Append("<member_name_first><![CDATA[" + ArgsObjDpdt[LiCnt].FIRST_NAME.Trim() + "]]></member_name_first>");
                        LsSQL.Append("<member_gender><![CDATA[" + ArgsObjDpdt[LiCnt].GENDER.Trim() + "]]></member_gender>");
                        LsSQL.Append("<member_marital_status><![CDATA[" + ArgsObjDpdt[LiCnt].MARITAL_STATUS.Trim() + "]]></member_marital_status>");
                        LsSQL.Append("<member_dob>" + CoreCommon.PFDBDateFormat(ArgsObjDpdt[LiCnt].DATE_OF_BIRTH) + "</member_dob>");
                        LsSQL.Append("<member_anniversary>" + CoreCommon.PFDBDateFormat(ArgsObjDpdt[LiCnt].DATE_OF_ANNIVERSARY) + "</member_anniversary>");
                        LsSQL.Append("<member_email>" + ArgsObjDpdt[LiCnt].EMAIL + "</member_email>");
                        LsSQL.Append("<member_phone>" + ArgsObjDpdt[LiCnt].Phone + "</member_phone>");
                        LsSQL.Append("<member_mobile>" + ArgsObjDpdt[LiCnt].Mobile + "</member_mobile>");
                        LsSQL.Append("<relation_id><![CDATA[" + ArgsObjDpdt[LiCnt].RELATION_ID.Trim() + "]]></relation_id>");
                        LsSQL.Append("<row_id>" + Convert.ToString(LiCnt + 1) + "</row_id>");
                        LsSQL.Append("</row>");
                    }
                    LsSQL.Append("</dependent></main>");
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbResult = false;
            }
            return LbResult;
        }
        private bool GenerateNomineeXML(Nominee[] ArgsObjNm, ref String LsReturnMessage)
        {
            StringBuilder LsSQL = new StringBuilder();
            bool LbResult = true;
            try
            {
                if (ArgsObjNm != null)
                {
                    LsSQL.Append("<main><Nominee>");
                    for (Int32 LiCnt = 0; LiCnt < ArgsObjNm.Length; LiCnt++)
                    {
                        LsSQL.Append("<row>");
                        LsSQL.Append("<member_title_id><![CDATA[" + ArgsObjNm[LiCnt].TITLE_ID.Trim() + "]]></member_title_id>");
                        LsSQL.Append("<member_name_last><![CDATA[" + ArgsObjNm[LiCnt].LAST_NAME.Trim() + "]]></member_name_last>");
                        LsSQL.Append("<member_name_first><![CDATA[" + "" + "]]></member_name_first>");
                        LsSQL.Append("<member_gender><![CDATA[" + ArgsObjNm[LiCnt].GENDER.Trim() + "]]></member_gender>");
                        LsSQL.Append("<member_marital_status><![CDATA[" + ArgsObjNm[LiCnt].MARITAL_STATUS.Trim() + "]]></member_marital_status>");
                        LsSQL.Append("<member_dob>" + CoreCommon.PFDBDateFormat(ArgsObjNm[LiCnt].DATE_OF_BIRTH) + "</member_dob>");
                        LsSQL.Append("<member_anniversary>" + CoreCommon.PFDBDateFormat(ArgsObjNm[LiCnt].DATE_OF_ANNIVERSARY) + "</member_anniversary>");
                        LsSQL.Append("<member_email>" + ArgsObjNm[LiCnt].EMAIL.Trim() + "</member_email>");
                        LsSQL.Append("<member_phone>" + ArgsObjNm[LiCnt].Phone.Trim() + "</member_phone>");
                        LsSQL.Append("<member_mobile>" + ArgsObjNm[LiCnt].Mobile.Trim() + "</member_mobile>");
                        LsSQL.Append("<relation_id><![CDATA[" + "C" + "]]></relation_id>");
                        LsSQL.Append("<row_id>" + Convert.ToString(LiCnt + 1) + "</row_id>");
                        LsSQL.Append("</row>");
                    }
                    LsSQL.Append("</Nominee></main>");
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbResult = false;
            }
            return LbResult;
        }
        private bool GenerateAddressXML(Address[] ArgsObjAddr, ref String LsReturnMessage)
        {
            StringBuilder LsSQL = new StringBuilder();
            bool LbResult = true;
            try
            {
                LsSQL.Append("<main><address>");
                for (Int32 LiCnt = 0; LiCnt < ArgsObjAddr.Length; LiCnt++)
                {
                    LsSQL.Append("<row>");
                    LsSQL.Append("<addresstype_id><![CDATA[" + ArgsObjAddr[LiCnt].TYPE.Trim() + "]]></addresstype_id>");
                    LsSQL.Append("<address_1><![CDATA[" + ArgsObjAddr[LiCnt].ADDRESS_1.Trim() + "]]></address_1>");
                    LsSQL.Append("<address_2><![CDATA[" + ArgsObjAddr[LiCnt].ADDRESS_2.Trim() + "]]></address_2>");
                    LsSQL.Append("<address_3><![CDATA[" + ArgsObjAddr[LiCnt].ADDRESS_3.Trim() + "]]></address_3>");
                    LsSQL.Append("<city><![CDATA[" + ArgsObjAddr[LiCnt].CITY.Trim() + "]]></city>");
                    LsSQL.Append("<state><![CDATA[" + ArgsObjAddr[LiCnt].STATE.Trim() + "]]></state>");
                    LsSQL.Append("<zip><![CDATA[" + ArgsObjAddr[LiCnt].ZIP.Trim() + "]]></zip>");
                    LsSQL.Append("<country_code><![CDATA[" + ArgsObjAddr[LiCnt].COUNTRY.Trim() + "]]></country_code>");
                    LsSQL.Append("<phone_no_1><![CDATA[" + ArgsObjAddr[LiCnt].PHONE_1.Trim() + "]]></phone_no_1>");
                    LsSQL.Append("<phone_no_2><![CDATA[" + ArgsObjAddr[LiCnt].PHONE_2.Trim() + "]]></phone_no_2>");
                    LsSQL.Append("<phone_no_3><![CDATA[" + ArgsObjAddr[LiCnt].PHONE_3.Trim() + "]]></phone_no_3>");
                    LsSQL.Append("<fax><![CDATA[" + ArgsObjAddr[LiCnt].FAX.Trim() + "]]></fax>");
                    LsSQL.Append("<isdefault><![CDATA[" + ArgsObjAddr[LiCnt].IS_DEFAULT + "]]></isdefault>");
                    LsSQL.Append("<row_id>" + Convert.ToString(LiCnt + 1) + "</row_id>");
                    LsSQL.Append("</row>");
                }
                LsSQL.Append("</address></main>");
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbResult = false;
            }
            return LbResult;
        }
        #endregion
        /// <summary>
        /// Moves uploaded photo and signature files to profile-based names inside LsImageServerPath
        /// after a save. An upload named tmp1.jpg for profile 57 is copied to 57_Photo.jpg,
        /// overwriting any earlier one, and the upload is removed. A placeholder name instead
        /// deletes the stored profile file whose extension was passed in. Each file operation
        /// requires both paths to resolve inside the image folder, and any exception is swallowed,
        /// so a failed rename never changes the save result.
        /// </summary>
        private void RenameImage(string LsImgUrl, string LsSignUrl, Int32 LiProfileId, string LsImgorg, string LsSignorg)
        {
            try
            {

                // Only the extensions are taken from these combined paths; the parameters hide the
                // fields of the same names.
                string LSOldImgPath = LsImageServerPath + LsImgUrl;
                string LSOldsignPath = LsImageServerPath + LsSignUrl;
                string LSPath = LsImageServerPath;
                string LsNewImgName = string.Empty;
                string LsNewSignName = string.Empty;
                string LsImgExt = string.Empty;
                string LsSignExt = string.Empty;
                string LsNewImgPath = string.Empty;
                string LsNewSignPath = string.Empty;
                string LsOrgImgPath = string.Empty;
                string LsOrgSignPath = string.Empty;
                // GetExtension includes the dot, e.g. .jpg, and returns an empty string when the
                // name has no extension.
                LsImgExt = System.IO.Path.GetExtension(LSOldImgPath);
                LsSignExt = System.IO.Path.GetExtension(LSOldsignPath);

                if (LsImgUrl != "default.png")
                {
                    LsNewImgName = LiProfileId.ToString() + "_" + "Photo" + LsImgExt;
                    LsNewImgPath = LSPath + (LsNewImgName);
                    LsOrgImgPath = LSPath + LsImgUrl;
                }
                else
                {
                    // With the placeholder, the name is built from the extension argument instead,
                    // so it points at the profile's existing file, e.g. 57_Photo.png when .png was
                    // passed. No new path is set, because nothing is copied.
                    LsNewImgName = LiProfileId.ToString() + "_" + "Photo" + LsImgorg;
                    LsOrgImgPath = LSPath + LsNewImgName;
                }

                if (LsSignUrl != "sign.png")
                {
                    LsNewSignName = LiProfileId.ToString() + "_" + "Sign" + LsSignExt;
                    LsNewSignPath = LSPath + LsNewSignName;
                    LsOrgSignPath = LSPath + LsSignUrl;
                }
                else
                {
                    LsNewSignName = LiProfileId.ToString() + "_" + "Sign" + LsSignorg;
                    LsOrgSignPath = LSPath + LsNewSignName;
                }
                // Copying is skipped when the upload already has its final name, because deleting
                // the source would then remove the only copy.
                if (LsImgUrl != "default.png" && LsNewImgPath != LsOrgImgPath
                    && IsUnderImageFolder(LSPath, LsOrgImgPath) && IsUnderImageFolder(LSPath, LsNewImgPath))
                {
                    // Copy with overwrite, then delete, so an existing profile image is replaced.
                    // If Copy throws, the delete never runs and the upload stays where it was.
                    System.IO.File.Copy(LsOrgImgPath, LsNewImgPath, true);
                    System.IO.File.Delete(LsOrgImgPath);
                }
                // With the placeholder chosen, the profile's stored photo is deleted. File.Delete
                // does not throw for a missing file, so a profile without a stored photo passes
                // through quietly.
                if (LsImgUrl == "default.png" && IsUnderImageFolder(LSPath, LsOrgImgPath))
                {
                    System.IO.File.Delete(LsOrgImgPath);
                }

                // Signature handling mirrors the photo steps, with the Sign suffix and sign.png as
                // the placeholder.
                if (LsSignUrl != "sign.png" && LsNewSignPath != LsOrgSignPath
                    && IsUnderImageFolder(LSPath, LsOrgSignPath) && IsUnderImageFolder(LSPath, LsNewSignPath))
                {
                    System.IO.File.Copy(LsOrgSignPath, LsNewSignPath, true);
                    System.IO.File.Delete(LsOrgSignPath);
                }
                if (LsSignUrl == "sign.png" && IsUnderImageFolder(LSPath, LsOrgSignPath))
                {
                    System.IO.File.Delete(LsOrgSignPath);
                }

            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reports whether LsPath, once fully resolved, lies inside the folder LsBasePath,
        /// comparing the resolved strings without regard to case.
        /// </summary>
        private static bool IsUnderImageFolder(string LsBasePath, string LsPath)
        {
            // Appending x and taking the directory name turns a base path with a trailing
            // separator into the folder itself: D:\Images\ becomes D:\Images\x and then D:\Images.
            // Without the trailing separator, D:\Images becomes D:\Imagesx and yields D:\ as the
            // root.
            string LsRoot = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(LsBasePath + "x"));
            // Adding the separator back stops a sibling such as D:\ImagesOld from matching the
            // prefix D:\Images.
            if (!LsRoot.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                LsRoot = LsRoot + System.IO.Path.DirectorySeparatorChar;
            }
            // GetFullPath resolves . and .. segments, so a name like ..\other.txt ends up outside
            // the folder and fails the prefix test.
            string LsFull = System.IO.Path.GetFullPath(LsPath);
            return LsFull.StartsWith(LsRoot, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Fetches a profile's address of one type and names table 0 Address. There is no table
        /// count check, so a result without tables throws on Tables[0] and the method returns
        /// false.
        /// </summary>
        public bool FetchAddress(String ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturn = false;

            SqlParameter[] param = new SqlParameter[2];
            // @profile_id is BigInt here, while most other methods send it as Int.
            param[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
            param[0].Value = LiProfileID;
            param[1] = new SqlParameter("@address_type", SqlDbType.NVarChar, 4);
            param[1].Value = LsAddressType;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // This call uses the DataHelper overload without a CommandType, unlike every other
                // DataHelper call in this class.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchAddress", param);
                ds.Tables[0].TableName = "Address";
                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Lists who is in the club for a property through clb_fetch_whoisinclub, optionally
        /// narrowed to one facility. Four tables come back, named clubmemberlist, facility,
        /// multiple_checkin and guest_name. The LsUserId argument hides the field of the same name,
        /// so the argument is what gets sent.
        /// </summary>
        public bool FetchWhoisinClub(String ConfigPath, string LsPropertyid, string LsFacility, string LsUserId, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturn = false;
            SqlParameter[] param = new SqlParameter[4];
            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyid;
            param[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            param[1].Value = LsUserId;
            param[2] = new SqlParameter("@facility_id", SqlDbType.NVarChar, 4);
            // A blank facility sends an empty id with flag N, and any other value sends the id
            // with flag Y, so the flag records whether a facility was given.
            if (LsFacility != "")
            {
                param[2].Value = LsFacility;
            }
            else
            {
                param[2].Value = "";
            }
            param[3] = new SqlParameter("@facility_flg", SqlDbType.NVarChar, 4);
            if (LsFacility != "")
            {
                param[3].Value = "Y";
            }
            else
            {
                param[3].Value = "N";
            }
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_whoisinclub", param);
                // The four tables are named by position, so a result with fewer tables throws on
                // the missing index and the method returns false.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "clubmemberlist";
                    ds.Tables[1].TableName = "facility";
                    ds.Tables[2].TableName = "multiple_checkin";
                    ds.Tables[3].TableName = "guest_name";
                }
                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        /// <summary>
        /// Fetches a member with dependents and guests through
        /// clb_fetch_MemberwithDependentAndGuestList. The tables are returned without renaming, so
        /// callers index them by position. The LsMemberId and LsUserId arguments hide the fields of
        /// the same names and are what gets sent.
        /// </summary>
        public bool FetchMemberwithDependentAndGuest(String ConfigPath, string LsPropertyid, string LsMemberId,
                                                    string LsUserId, string LsCallFrom, string LsGroupCheckin, string LsBtnName,
                                                    ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturn = false;
            SqlParameter[] param = new SqlParameter[6];
            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyid;
            param[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            param[1].Value = LsUserId;
            param[2] = new SqlParameter("@member_id", SqlDbType.NVarChar, 40);
            param[2].Value = LsMemberId;
            param[3] = new SqlParameter("@call_from", SqlDbType.NVarChar, 10);
            param[3].Value = LsCallFrom;
            param[4] = new SqlParameter("@group_checkin", SqlDbType.NVarChar, 10);
            param[4].Value = LsGroupCheckin;
            param[5] = new SqlParameter("@action", SqlDbType.NVarChar, 10);
            // The button name goes out as @action NVarChar(10).
            param[5].Value = LsBtnName;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_MemberwithDependentAndGuestList", param);


                LbReturn = true;
            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }

        public bool SaveRecord(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbReturn = false;

            SqlParameter[] param = new SqlParameter[9];
            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;
            param[1] = new SqlParameter("@xml_CheckinOrCheckOut", SqlDbType.NText);
            // Blank XML goes out as DBNull rather than as an empty string.
            if (CHECKINORCHECKOUT_XML.Trim() != "")
                param[1].Value = CHECKINORCHECKOUT_XML;
            else
                param[1].Value = DBNull.Value;
            param[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            param[2].Value = USER_ID;
            param[3] = new SqlParameter("@main_member_id", SqlDbType.NVarChar, 50);
            // The member id comes from the field, set through MEMBER_ID or by the dialog loaders.
            param[3].Value = LsMemberId;
            // @out_time is typed Time but receives the string in LsOut_Time. The provider converts
            // it when the command runs, and a failure there is caught below.
            param[4] = new SqlParameter("@out_time", SqlDbType.Time);
            param[4].Value = LsOut_Time;
            param[5] = new SqlParameter("@btn_name", SqlDbType.Char, 5);
            param[5].Value = LsbtnName;
            param[6] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            param[6].Direction = ParameterDirection.Output;
            param[7] = new SqlParameter("@return_status", SqlDbType.Int);
            param[7].Direction = ParameterDirection.Output;
            param[8] = new SqlParameter("@called_from", SqlDbType.Char, 10);
            param[8].Value = Lscalled_from;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_cancelcheckin_or_checkout", param);
                // Same status rule as the other saves: only 1 counts as success, and any exception
                // leaves the result false with the message in CatchMessage.
                if (Convert.ToInt32(param[7].Value) == 1)
                {
                    LbReturn = true;
                }
                else
                {
                    LbReturn = false;
                }
                ReturnMessage = Convert.ToString(param[6].Value);

            }
            catch (Exception ex)
            {
                LbReturn = false;
                CatchMessage = ex.Message;
            }
            return LbReturn;
        }
        #endregion

    }
}
