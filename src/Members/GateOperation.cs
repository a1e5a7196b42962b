/*
 * Holds one member or corporate application in private fields exposed as properties, and moves it
 * between those fields and SQL Server stored procedures. Fetch methods build SqlParameter arrays
 * from the fields, run a procedure through DataHelper, name the returned tables by position, and
 * often copy the last row of one table back into the fields. Save methods first run
 * ValidateRecord, then turn argument arrays into XML strings held in fields, then send everything
 * and read status, reference and profile id back from output parameters. Each database method
 * loads the shared connection string through CoreCommon on first use and reports failure by
 * returning false with text in a ref string rather than throwing.
 */
using System;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using WebClub.DAL;

namespace WebClub.CORE.Members
{
    /// <summary>
    /// Stateful carrier of one application: a caller sets properties, calls a method, then reads
    /// the properties that method filled. The same instance carries values from a load into a later
    /// save, so call order matters. For example, the REFERENCE_NO that Create writes back is what
    /// the list fetches and Update send next, and the XML fields built by the generator methods
    /// must be rebuilt right before each save reads them.
    /// </summary>
    public class GateOperation
    {

        #region Private Declarations
        private string LsName = string.Empty;
        /// <summary>
        /// Application reference and the key for most fetch methods and for both update methods. A
        /// successful Create or CreateCorpApplication replaces it with the procedure's output
        /// value. When it is empty or all spaces, the dialog and payment load methods take their
        /// new-application branch and skip copying application rows into the fields.
        /// </summary>
        private string LsRef = string.Empty;
        private string LsAppId = string.Empty;
        private string LsFname = string.Empty;
        private string LsLname = string.Empty;
        private string LsMenuId = string.Empty;
        private string LsUserId = string.Empty;
        /// <summary>
        /// Exposed only through MEMBER_TYPE. Create, Update and the two corporate save methods each
        /// declare a local string with this same name, which hides the field inside them. The value
        /// they pass to ValidateRecord is therefore the literal "I" or "C" set there, never this
        /// property.
        /// </summary>
        private string LsMemType = string.Empty;
        private string LsMemCatID = string.Empty;
        private string LsStatusID = string.Empty;
        private string LsMemName = string.Empty;
        private string LsPropertyName = string.Empty;
        private string LsUpdatedStatusID = string.Empty;
        private string LsCategoryName = string.Empty;
        private string LsDefCurr = string.Empty;
        private string LsClubCode = string.Empty;
        private string LsProfileType = string.Empty;
        private string LsMemShipType = string.Empty;
        private string LsMemStatus = string.Empty;
        private string LsSalesmanid = string.Empty;
        private string Lsprofiletype = string.Empty;
        private string Lspostcode = string.Empty;        
        private string LsMobileNo = string.Empty;
        /// <summary>
        /// Base folder that RenameImage joins with file names by plain string concatenation, so it
        /// must end with a path separator for the joined paths to land inside it. IsInImageFolder
        /// resolves an empty value to the current directory instead.
        /// </summary>
        private string LsImageServerPath = string.Empty;
        private string LsGeneralImageServerPath = string.Empty;
        private string LsDefaultContactType = string.Empty;
        private string LsTermId = string.Empty;
        private string LsFacility_id = string.Empty;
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
        /// <summary>
        /// A date parsed from "01Jan1900" acts as the not-set marker. ValidateRecord treats it as
        /// missing, and the save methods send DBNull instead of the date. Every check re-parses the
        /// same string, so these initialisers and the comparisons must keep using one literal.
        /// </summary>
        private DateTime LdtDOB = Convert.ToDateTime("01Jan1900");
        /// <summary>
        /// Anniversary, with the same not-set marker. ValidateRecord checks it against the birth
        /// date only when both dates are set.
        /// </summary>
        private DateTime LdtAnniv = Convert.ToDateTime("01Jan1900");
        private string LsMarStat = string.Empty;
        private string LsNationality = string.Empty;
        private string LsNationalityID = string.Empty;        
        private string LsOccupation = string.Empty;
        private string LsOrg = string.Empty;
        private string LsDesignation = string.Empty;
        private double LdblAnnualInc;
        /// <summary>
        /// Net worth; exactly zero fails validation with code 381, while a negative value passes.
        /// </summary>
        private double LdblNetWorth;
        private string LsImgUrl = string.Empty;
        private string LsSignUrl = string.Empty;
        /// <summary>
        /// Application date with the not-set marker. ValidateRecord fails with code 038 while it
        /// still holds the marker, so every save needs it set first.
        /// </summary>
        private DateTime LdtApplDate = Convert.ToDateTime("01Jan1900");        
        private string LsPreModeOfComm = string.Empty;
        private string LsAcademicQual = string.Empty;
        /// <summary>
        /// Profile id. It is the input key for the profile load and FetchAddress, and it is
        /// rewritten by the loads from profile_id and by Create and CreateCorpApplication from
        /// their output parameter.
        /// </summary>
        private int LiProfileID;
        /// <summary>
        /// Fee calculation XML. Only GenerateFeeCalculationParamXML writes it, and
        /// FetchFeesDetails, Create and Update read it right after that call. Each generation
        /// overwrites it, even when generation fails.
        /// </summary>
        private string LsXMLParams = string.Empty;
        /// <summary>
        /// Membership-per-property XML. GenerateMembershipPropertyXML writes it, and the corporate
        /// save methods read it directly afterwards.
        /// </summary>
        private string LsXMLMembershipProp = string.Empty;
        /// <summary>
        /// Fee detail XML, shared by two generators: the individual version without fx_code and the
        /// corporate version with it. Whichever ran last decides what a save sends.
        /// </summary>
        private string LsXMLFeeDetails = string.Empty;
        /// <summary>
        /// Guest charges that only ValidateMember assigns, from the third table of its result. They
        /// stay 0 until a validation returns at least three tables with a row in the third.
        /// </summary>
        private double LsGuestAdultCharges;
        private double LsGuestYouthCharges;
        private double LsGuestChildCharges;
        /// <summary>
        /// Age thresholds that ValidateMember fills from the same row. A database null becomes 0
        /// here instead of throwing, unlike the charge columns.
        /// </summary>
        private int LsAdultAge;
        private int LsYouthAge;
        private int LsChildAge;
        private string LsSalesMan = string.Empty;
        private DateTime LdtInCorpDt = Convert.ToDateTime("01Jan1900");
        private string LsMemberId = string.Empty;
        private string LsLastStatusId = string.Empty;
        private string LsChainID = string.Empty;
        private string LsPropertyId = string.Empty;
        /// <summary>
        /// Capability flags copied from the load results; the last row of the relevant table wins,
        /// and an empty table leaves the previous value in place.
        /// </summary>
        private string LsCapabilityFee = string.Empty;
        private string LsCapabilityStatus = string.Empty;
        /// <summary>
        /// Filled only by FetchDialogCorpRecordsOnLoad from the corphspayfee column of its sixth
        /// table.
        /// </summary>
        private string LsCorphsfee = string.Empty;
        private DateTime LdtIntFromDate = Convert.ToDateTime("01Jan1900");
        private DateTime ldtIntToDate = Convert.ToDateTime("01Jan1900");

        /// <summary>
        /// FetchDialogRecordsOnLoad copies these two from the first rows of tables 9 and 10. Those
        /// tables must each hold at least one row, or the load fails through its catch.
        /// </summary>
        private string LsHas_Code = string.Empty;
        private string LsField_Code = string.Empty;
        private string LsFlat_No = string.Empty;


        private string LsCorporateID = string.Empty;
        /// <summary>
        /// Contact number type, loaded from contact_no_type and sent by Update and
        /// UpdateCorpApplication only.
        /// </summary>
        private string LsContact_no_type = string.Empty;

        #endregion

        #region Constructor

        public GateOperation()
        {

        }

        #endregion

        #region Public Parameters
        /// <summary>
        /// Profile id property. FetchProfileRecordsOnLoad copies profile rows only when this is
        /// above zero before the call, and Create and CreateCorpApplication overwrite it with the
        /// id the procedure returns.
        /// </summary>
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
        public string NAME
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
        public string APPLICATION_NO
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
        /// <summary>
        /// Application reference property. Set it before the list, payment and update methods, and
        /// read it after a successful create to learn the reference the database assigned.
        /// </summary>
        public string REFERENCE_NO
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


        /// <summary>
        /// The save methods do not read this value, because each one declares a local of the same
        /// name that it passes to validation.
        /// </summary>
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
        /// Shares its field with CONTACTNO. ValidateRecord rejects an empty value and the literal
        /// "MOBILE NUMBER" with code 377.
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

        /// <summary>
        /// Output-only in practice: ValidateMember sets it, and nothing in this class sends it to
        /// the database.
        /// </summary>
        public double GUEST_ADULT_CHARGES
        {
            get
            {


                return LsGuestAdultCharges;


            }
            set
            {

                LsGuestAdultCharges = value;

            }
        }

        public double GUEST_CHILD_CHARGES
        {
            get
            {
                return LsGuestChildCharges;

            }
            set
            {

                LsGuestChildCharges = value;

            }
        }

        public double GUEST_YOUTH_CHARGES
        {
            get
            {


                return LsGuestYouthCharges;


            }
            set
            {

                LsGuestYouthCharges = value;

            }
        }

        /// <summary>
        /// Adult age threshold from ValidateMember; 0 means the column was null or no third table
        /// was returned.
        /// </summary>
        public int ADULT_AGE
        {
            get
            {
                return LsAdultAge;

            }
            set
            {

                LsAdultAge = value;

            }
        }

        public int YOUTH_AGE
        {
            get
            {


                return LsYouthAge;


            }
            set
            {

                LsYouthAge = value;

            }
        }

        public int CHILD_AGE
        {
            get
            {


                return LsChildAge;


            }
            set
            {

                LsChildAge = value;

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
        
        /// <summary>
        /// Must be set away from the 01Jan1900 marker before any save, since ValidateRecord fails
        /// on the marker. The marker would otherwise become DBNull.
        /// </summary>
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
        /// <summary>
        /// Second name for the contact number; it reads and writes the same field as CONTACT_NO.
        /// </summary>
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
        /// <summary>
        /// Individual saves require a value other than the marker that is not later than today. The
        /// anniversary is checked against it.
        /// </summary>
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
        /// Zero here fails validation for both individual and corporate saves.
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
        /// <summary>
        /// Photo file name relative to IMAGE_SERVER_PATH. The value "default.png" makes RenameImage
        /// delete the profile's stored photo instead of moving a new one into place.
        /// </summary>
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
        /// <summary>
        /// Signature file name relative to IMAGE_SERVER_PATH. The value "sign.png" plays the same
        /// role for signatures that "default.png" plays for photos.
        /// </summary>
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
        /// Must be set before a save if images are to be renamed, since RenameImage and
        /// IsInImageFolder build and check every path from it.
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

        /// <summary>
        /// Member id sent by ValidateMember. The dialog loads also refill it from the member_id
        /// column.
        /// </summary>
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

        /// <summary>
        /// Same value is sent as three differently named parameters, depending on the fetch method.
        /// </summary>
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

        /// <summary>
        /// Only ValidateMember reads this property.
        /// </summary>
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
        /// <summary>
        /// Filled from the feecapability column by the two dialog loads.
        /// </summary>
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

        /// <summary>
        /// Filled by FetchDialogRecordsOnLoad from the first row of table 9, whether or not a
        /// reference is set.
        /// </summary>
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


        public string FACILITY_ID
        {
            get
            {

                return LsFacility_id;

            }
            set
            {

                LsFacility_id = value;

            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the fee calculation XML from ArgsObj, then fetches fees per property for the
        /// current reference and chain code. Generation codes such as 017, 018 or 019 arrive in
        /// CatchMessage, because the same ref string is passed to the generator.
        /// </summary>
        public bool FetchFeesDetails(string ConfigPath, FeeCalculationParams[] ArgsObj, ref DataSet ds, ref string CatchMessage)
        {
            bool RtnVal = false;

            try
            {
                // If generation fails, the method skips the database call, leaves ds unchanged and
                // returns false.
                if (GenerateFeeCalculationParamXML(ArgsObj, ref CatchMessage))
                {
                    SqlParameter[] MyParams = new SqlParameter[3];

                    MyParams[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
                    MyParams[0].Value = LsRef;

                    MyParams[1] = new SqlParameter("@xml_params", SqlDbType.NText);
                    MyParams[1].Value = LsXMLParams;

                    MyParams[2] = new SqlParameter("@c_prop_id", SqlDbType.NVarChar, 5);
                    MyParams[2].Value = LsChainID;

                    // The connection string lives in CoreCommon and is loaded from ConfigPath only
                    // while it is still empty. Every method repeats this check, so the first
                    // caller's path decides it for all later calls.
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_application_fetchFeeclubwise", MyParams);

                    // The procedure returns per-property fees first and the total second. Callers
                    // look the tables up by these names instead of by position.
                    if (ds.Tables.Count > 0)
                    {
                        ds.Tables[0].TableName = "PropertyWiseFees";
                        ds.Tables[1].TableName = "TotalAmount";
                    }

                    RtnVal = true;

                }

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }

            return RtnVal;


        }
        
        /// <summary>
        /// Loads the property list for a corporate profile keyed by PROFILE_ID and CHAIN_ID, and
        /// names the first table clublist.
        /// </summary>
        public bool FetchCorpPropertyDetails(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool RtnVal = false;
            try
            {

                SqlParameter[] MyParams = new SqlParameter[2];

                MyParams[0] = new SqlParameter("@profile_id", SqlDbType.Int);
                MyParams[0].Value = LiProfileID;

                MyParams[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                MyParams[1].Value = LsChainID;

                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_selcorpproperty", MyParams);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "clublist";
                }

                RtnVal = true;

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }

            return RtnVal;

        }

        /// <summary>
        /// Loads lookup lists for the profile screen and, for an existing profile, copies the
        /// profile's values into the fields. callfrom picks which columns to copy: "IAPPL" copies
        /// the full individual set and "CAPPL" a reduced one.
        /// </summary>
        public bool FetchProfileRecordsOnLoad(string ConfigPath, string LsPropertyid, string callfrom, ref DataSet ds, ref string CatchMessage)
        {

            bool RtnVal = false;

            // All five values come from fields or arguments, so PROFILE_ID, USER_ID and TERM_ID
            // must be set before the call.
            SqlParameter[] MyParams = new SqlParameter[5];
            MyParams[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            MyParams[0].Value = LiProfileID;

            MyParams[1] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
            MyParams[1].Value = LsUserId;

            MyParams[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            MyParams[2].Value = LsPropertyid;

            MyParams[3] = new SqlParameter("@call_from", SqlDbType.NVarChar, 5);
            MyParams[3].Value = callfrom;

            MyParams[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            MyParams[4].Value = LsTermId;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_ProfileDetailsonload", MyParams);

                if (ds.Tables.Count > 0)
                {

                    // The first four tables are lookup lists in this fixed order; later tables
                    // hold profile data only for an existing profile.
                    ds.Tables[0].TableName = "Title";
                    ds.Tables[1].TableName = "AddressType";
                    ds.Tables[2].TableName = "Marital";
                    ds.Tables[3].TableName = "Occupation";
                    // With a profile id of zero or below, nothing is copied and the fields keep
                    // their current values.
                    if (LiProfileID > 0)
                    {
                        if (callfrom == "IAPPL")
                        {

                            // Each row overwrites the same fields, so with several rows the last
                            // one wins. A database null in a date or money column makes Convert
                            // throw, and the catch returns false after copying only part of the
                            // row.
                            foreach (DataRow dr in ds.Tables[4].Rows)
                            {

                                // The profile id is reassigned from the row, so a profile id sent
                                // in one form can come back in another without changing the
                                // profile.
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

                                // The flat number comes from a generic field_value column.
                                LsFlat_No = Convert.ToString(dr["field_value"]);

                            }

                        }
                        else if (callfrom == "CAPPL")
                        {
                            // Same copy as the IAPPL branch but without birthday, anniversary and
                            // the two image names, so those fields keep whatever values they held
                            // before the call.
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
                        // Runs for any callfrom value once the profile id is positive. The last
                        // row of table 5 sets the linked corporate name and its profile id.
                        foreach (DataRow dr in ds.Tables[5].Rows)
                        {
                            LsCorpName = Convert.ToString(dr["name_last"]);
                            LsCorp = Convert.ToString(dr["profile_id"]);
                        }   
                    }
                }

                RtnVal = true;

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }

            return RtnVal;
        }


        /// <summary>
        /// Loads the individual application dialog. Lookup lists always come first; after them the
        /// table layout changes depending on whether REFERENCE_NO is set, and the method copies the
        /// application row or names the default tables to match.
        /// </summary>
        public bool FetchDialogRecordsOnLoad(string ConfigPath, string LsPropertyid, ref DataSet ds, ref string CatchMessage)
        {

            bool RtnVal = false;

            SqlParameter[] MyParams = new SqlParameter[4];
            MyParams[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            MyParams[0].Value = LsRef;

            MyParams[1] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
            MyParams[1].Value = LsUserId;

            MyParams[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            MyParams[2].Value = LsPropertyid;

            MyParams[3] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            MyParams[3].Value = LsTermId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationdlgonload", MyParams);

                if (ds.Tables.Count > 0)
                {

                    ds.Tables[0].TableName = "Title";
                    ds.Tables[1].TableName = "AddressType";
                    ds.Tables[2].TableName = "Marital";
                    ds.Tables[3].TableName = "Occupation";

                    // Tables 9 and 10 are read from their first rows in both branches. The result
                    // must therefore always contain at least eleven tables with rows in the last
                    // two, or the catch returns false.
                    if (LsRef.Trim() != string.Empty)
                    {
                        LsHas_Code = Convert.ToString(ds.Tables[9].Rows[0]["has_code"]);
                        LsField_Code = Convert.ToString(ds.Tables[10].Rows[0]["field_desc"]);
                    }
                    else
                    {
                        LsHas_Code = Convert.ToString(ds.Tables[9].Rows[0]["has_code"]);
                        LsField_Code = Convert.ToString(ds.Tables[10].Rows[0]["field_desc"]);
                    }
                    // For an existing reference, table 5 is the club list and tables 4 and 6 carry
                    // the application and its corporate link. For a new one, tables 4 to 6 are the
                    // club list and two default tables.
                    if (LsRef.Trim() != string.Empty)
                    {

                    
                        ds.Tables[5].TableName = "clublist";
                        // Copies the stored application into the fields, including date, salesman
                        // and status values that the individual profile load does not read. The
                        // last row wins, and a null date or money value throws into the catch.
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
                            // A null application_date throws here. A real date replaces the
                            // not-set marker, so a following Update passes the date check in
                            // ValidateRecord.
                            LdtApplDate = Convert.ToDateTime(dr["application_date"]);
                            LsSalesMan = Convert.ToString(dr["salesman_name"]);
                            LsSalesmanid = Convert.ToString(dr["salesman_id"]);
                            LsMemberId = Convert.ToString(dr["member_id"]);
                            LsLastStatusId = Convert.ToString(dr["last_status_id"]);
                            LsFlat_No = Convert.ToString(dr["field_value"]);
                            
                            // The corporate member id read here is what Create later sends as
                            // @corporate_id.
                            LsCorporateID = Convert.ToString(dr["corp_member_id"]);
                            LsContact_no_type = Convert.ToString(dr["contact_no_type"]);
                        }
                        // Last row of table 6 sets the corporate name and the corporate profile id
                        // shown against the application.
                        foreach (DataRow dr in ds.Tables[6].Rows)
                        {
                            LsCorpName = Convert.ToString(dr["name_last"]);
                            LsCorp = Convert.ToString(dr["profile_id"]);

                        
                        }
                    }
                    else
                    {
                        // Naming these tables lets the caller read default nationality and contact
                        // values without knowing their positions.
                        ds.Tables[4].TableName = "clublist";
                        ds.Tables[5].TableName = "defaultnation";
                        ds.Tables[6].TableName = "defaultcontactno";

                    }
                
                    // Tables 7 and 8 carry the fee and status-change capability flags in both
                    // branches. Looping means an empty table leaves the previous value in the
                    // field.
                    foreach (DataRow drCap in ds.Tables[7].Rows)
                    {
                        LsCapabilityFee = Convert.ToString(drCap["feecapability"]);
                    }
                    foreach (DataRow drCap in ds.Tables[8].Rows)
                    {
                        LsCapabilityStatus = Convert.ToString(drCap["statuschangecapability"]);
                    }
                }

                RtnVal = true;

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }

            return RtnVal;
        }
        /// <summary>
        /// Loads the corporate application dialog. It names the address type list, reads the
        /// default contact type, then either copies an existing corporate application or reads
        /// country defaults, and finally reads three capability flags.
        /// </summary>
        public bool FetchDialogCorpRecordsOnLoad(string ConfigPath, string LspropertyId, ref DataSet ds, ref string CatchMessage)
        {

            bool RtnVal = false;

            SqlParameter[] MyParams = new SqlParameter[4];
            MyParams[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            MyParams[0].Value = LsRef;

            MyParams[1] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
            MyParams[1].Value = LsUserId;

            // This procedure expects @propertyid, without the underscore the individual loads use.
            MyParams[2] = new SqlParameter("@propertyid", SqlDbType.NChar, 5);
            MyParams[2].Value = LspropertyId;

            MyParams[3] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            MyParams[3].Value = LsTermId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_corpappl_applicationdlgonload", MyParams);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "AddressType";

                    // The last row's contact_no_type_desc becomes DEFAULT_CONTACT_TYPE.
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        LsDefaultContactType = Convert.ToString(dr["contact_no_type_desc"]);
                        
                    }

                    // Table 2 means different things in the two branches: the stored application
                    // when a reference is set, and a country default row when it is not.
                    if (LsRef.Trim() != string.Empty)
                    {
                        foreach (DataRow dr in ds.Tables[2].Rows)
                        {
                            LiProfileID = Convert.ToInt32(dr["profile_id"]);
                            LdtApplDate = Convert.ToDateTime(dr["application_date"]);
                            LsSalesMan = Convert.ToString(dr["salesman_name"]);
                            LsSalesmanid = Convert.ToString(dr["salesman_id"]);
                            // The corporate name is loaded into the last-name field. The corporate
                            // save methods, however, send PROPERTY_NAME as @name, so a caller that
                            // edits and saves must copy it across.
                            LsLname = Convert.ToString(dr["name_last"]);
                            LsAddressType = Convert.ToString(dr["address_type"]);
                            LsAddress_One = Convert.ToString(dr["address_1"]);
                            LsAddress_Two = Convert.ToString(dr["address_2"]);
                            LsAddress_Three = Convert.ToString(dr["address_3"]);
                            LsCity = Convert.ToString(dr["city"]);
                            LsState = Convert.ToString(dr["state"]);
                            LsZipCode = Convert.ToString(dr["zip"]);
                            LsCountryCode = Convert.ToString(dr["country_id"]);
                            // Existing applications supply country_name; the default branch reads
                            // the DESCRIPTION column instead.
                            LsCountryName = Convert.ToString(dr["country_name"]);
                            LsMobileNo = Convert.ToString(dr["mobile_number"]);
                            LsEmail = Convert.ToString(dr["preferred_email_id"]);
                            LsPreModeOfComm = Convert.ToString(dr["preferred_comm_mode"]);
                            LsNationality = Convert.ToString(dr["nationality"]);
                            LdblAnnualInc = Convert.ToDouble(dr["annual_income"]);
                            LdblNetWorth = Convert.ToDouble(dr["net_worth"]);
                            // The approval date column fills the incorporation date field, which
                            // the corporate saves send back as @incorp_date.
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
                            // The default row's IATA_CODE column becomes the country code for a
                            // new corporate application.
                            LsCountryCode = Convert.ToString(dr["IATA_CODE"]);
                            LsCountryName = Convert.ToString(dr["DESCRIPTION"]);
                            LsNationality = Convert.ToString(dr["NATIONALITY"]);
                        }
                    }

                    // Tables 3, 4 and 5 hold the fee capability, status-change capability and
                    // corporate fee-payment flags, in that order.
                    foreach (DataRow drCap in ds.Tables[3].Rows)
                    {
                        LsCapabilityFee = Convert.ToString(drCap["feecapability"]);
                    }
                    foreach (DataRow drCap in ds.Tables[4].Rows)
                    {
                        LsCapabilityStatus = Convert.ToString(drCap["statuschangecapability"]);
                    }

                    foreach (DataRow drCap in ds.Tables[5].Rows)
                    {
                        LsCorphsfee = Convert.ToString(drCap["corphspayfee"]);
                    }

                }

                RtnVal = true;

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }

            return RtnVal;
        }
        /// <summary>
        /// Loads the category, payment mode and occupation lists for one property and names them in
        /// that order.
        /// </summary>
        public bool FetchPropertyRecords(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool RtnVal = false;

            try
            {

                SqlParameter[] MyParams = new SqlParameter[1];
                MyParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                MyParams[0].Value = PropertyID;

                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_memberappl_fetchpropertyrecords", MyParams);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Category";
                    ds.Tables[1].TableName = "PaymentMode";
                    ds.Tables[2].TableName = "Occupation";


                }
                RtnVal = true;

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }

            return RtnVal;

        }

        public bool FetchPropertyList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool RtnVal = false;

            try
            {

                SqlParameter[] MyParams = new SqlParameter[2];

                MyParams[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
                MyParams[0].Value = LsRef;

                MyParams[1] = new SqlParameter("@server_name", SqlDbType.NChar, 40);
                MyParams[1].Value = LsChainID;

                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_memberappl_fetchpropertylist", MyParams);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropertyList";
                }


                RtnVal = true;

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }

            return RtnVal;

        }

        /// <summary>
        /// Fetches corporate fees per property from a flat string array turned into XML. Unlike the
        /// other methods, it checks the connection string before building parameters.
        /// </summary>
        public bool FetchPropMemFeeslist(string ConfigPath, string[] ArrParams, ref DataSet ds, ref string CatchMessage)
        {
            bool RtnVal = false;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                SqlParameter[] MyParams = new SqlParameter[2];

                MyParams[0] = new SqlParameter("@xml_params", SqlDbType.NText);
                // The array must hold property, membership type and share triples. If its length
                // is not a multiple of three, building the XML throws, and the catch returns false
                // with that message.
                MyParams[0].Value = GeneratePameterXML(ArrParams);
                MyParams[1] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
                MyParams[1].Value = LsRef;

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, System.Data.CommandType.StoredProcedure, "clb_application_corp_fetchFeeclubwise", MyParams);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropertywiseFees";
                }

                RtnVal = true;

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }
            return RtnVal;
        }


        /// <summary>
        /// Turns a flat array into one row per triple, numbered from 1. For example, six entries
        /// give two rows: indexes 0 to 2 become row_id 1 and indexes 3 to 5 become row_id 2. An
        /// empty array gives an empty params element.
        /// </summary>
        private string GeneratePameterXML(string[] LArrParams)
        {

            StringBuilder LStrBuildSQLXML = new StringBuilder();
            int LiIndex = 0;

            LStrBuildSQLXML.Append("<main>");
            LStrBuildSQLXML.Append("<params>");
            // Steps by three and reads i+1 and i+2, so a trailing partial triple throws
            // IndexOutOfRangeException.
            for (int i = 0; i < LArrParams.Length; i = i + 3)
            {
                LiIndex = LiIndex + 1;
                LStrBuildSQLXML.Append("<row>");
                // Values are wrapped in CDATA so that markup characters in them are not parsed as
                // XML.
                LStrBuildSQLXML.Append("<property_id><![CDATA[" + LArrParams[i] + "]]></property_id>");
                LStrBuildSQLXML.Append("<mem_type_id><![CDATA[" + LArrParams[i + 1] + "]]></mem_type_id>");
                LStrBuildSQLXML.Append("<persentage_share><![CDATA[" + LArrParams[i + 2] + "]]></persentage_share>");
                LStrBuildSQLXML.Append("<row_id>" + LiIndex.ToString() + "</row_id>");

                LStrBuildSQLXML.Append("</row>");

            }
            LStrBuildSQLXML.Append("</params>");
            LStrBuildSQLXML.Append("</main>");

            return LStrBuildSQLXML.ToString();

        }


        /// <summary>
        /// Lists identity documents for the current reference and names the single table
        /// IdentityList. FetchNomineeList, FetchDependentList and FetchAddressList below follow the
        /// same pattern with their own procedure and table name.
        /// </summary>
        public bool FetchIdentityList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool RtnVal = false;

            SqlParameter[] MyParams = new SqlParameter[1];

            MyParams[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            MyParams[0].Value = LsRef;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationidentity", MyParams);

                if (ds.Tables.Count > 0)
                {

                    ds.Tables[0].TableName = "IdentityList";
                    
                }

                RtnVal = true;

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }

            return RtnVal;




        }

        /// <summary>
        /// Nominees for the current reference, returned as NomineeList.
        /// </summary>
        public bool FetchNomineeList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool RtnVal = false;

            SqlParameter[] MyParams = new SqlParameter[1];

            MyParams[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            MyParams[0].Value = LsRef;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationnominee", MyParams);

                if (ds.Tables.Count > 0)
                {

                    ds.Tables[0].TableName = "NomineeList";
                    
                }

                RtnVal = true;

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }

            return RtnVal;




        }

        /// <summary>
        /// Dependents for the current reference, returned as DependentList.
        /// </summary>
        public bool FetchDependentList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool RtnVal = false;

            SqlParameter[] MyParams = new SqlParameter[1];

            MyParams[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            MyParams[0].Value = LsRef;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationdependents", MyParams);

                if (ds.Tables.Count > 0)
                {

                    ds.Tables[0].TableName = "DependentList";
                    

                }

                RtnVal = true;

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }

            return RtnVal;




        }

        /// <summary>
        /// Addresses for the current reference, returned as AddressTypeList.
        /// </summary>
        public bool FetchAddressList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool RtnVal = false;

            SqlParameter[] MyParams = new SqlParameter[1];

            MyParams[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            MyParams[0].Value = LsRef;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationaddress", MyParams);

                if (ds.Tables.Count > 0)
                {

                    ds.Tables[0].TableName = "AddressTypeList";
                    


                }

                RtnVal = true;

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }

            return RtnVal;




        }

        /// <summary>
        /// Loads the payment screen. It names four tables and, when a reference is set, copies the
        /// main application row from the second table, the same one named Appmaindata.
        /// </summary>
        public bool FetchPaymentsRecordsOnLoad(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {

            bool RtnVal = false;

            SqlParameter[] MyParams = new SqlParameter[1];
            MyParams[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
            MyParams[0].Value = LsRef;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_fetchpaymentsrecordsOnLoad", MyParams);

                if (ds.Tables.Count > 0)
                {

                    ds.Tables[0].TableName = "Title";
                    ds.Tables[1].TableName = "Appmaindata";
                    ds.Tables[2].TableName = "Propertylist";
                    ds.Tables[3].TableName = "FeesDetails";

                    if (LsRef.Trim() != string.Empty)
                    {
                        // The last row wins. This copy reads the email from the prferred_email_id
                        // column, unlike the other loads, and it does not touch the first name,
                        // title or dates of birth.
                        foreach (DataRow dr in ds.Tables[1].Rows)
                        {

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

                RtnVal = true;

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }

            return RtnVal;




        }


        /// <summary>
        /// Saves a new individual application. It validates the fields as type "I", builds the fee
        /// calculation and fee detail XML, sends 44 parameters, and on status 1 stores the new
        /// reference and profile id and renames the uploaded images. Validation codes or the
        /// procedure's error_code text come back in ReturnMessage, and exceptions come back in
        /// CatchMessage.
        /// </summary>
        public bool Create(string ConfigPath, string LsPropertyID, FeeCalculationParams[] ArgsObjFees, FeeDetailsParams[] ArgsObjFeeDetails, ref string ReturnMessage, ref string CatchMessage)
        {


            bool RtnVal = false;
            // This local hides the LsMemType field, so validation always runs the individual rules
            // here.
            string LsMemType = "I";
            try
            {
                // If validation fails, ReturnMessage holds the pipe-joined codes, no XML is built
                // and the database is not called.
                if (ValidateRecord(LsMemType, ref ReturnMessage))
                {
                    // The && stops at the first failure, so fee details are not generated when the
                    // fee calculation XML fails. Either generator may overwrite ReturnMessage with
                    // its own code.
                    if (GenerateFeeCalculationParamXML(ArgsObjFees, ref ReturnMessage) && GenerateFeeDetailsParamXML(ArgsObjFeeDetails, ref ReturnMessage))
                    {
                        SqlParameter[] MyParams = new SqlParameter[44];

                        // Output only: the procedure assigns the new reference, which is read back
                        // after the call.
                        MyParams[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
                        MyParams[0].Direction = ParameterDirection.Output;

                        MyParams[1] = new SqlParameter("@applied_on", SqlDbType.DateTime);
                        // The not-set marker becomes DBNull, so the column receives null rather
                        // than the 1900 date. ValidateRecord has already rejected the marker for
                        // this field, so only a set date reaches this point.
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                        {
                            MyParams[1].Value = System.DBNull.Value;
                        }
                        else
                        {
                            MyParams[1].Value = LdtApplDate;
                        }

                        MyParams[2] = new SqlParameter("@salesman_id", SqlDbType.NVarChar, 4);
                        MyParams[2].Value = LsSalesmanid;

                        MyParams[3] = new SqlParameter("@name_last", SqlDbType.NVarChar, 30);
                        // Create trims every text field before sending it, whereas Update sends
                        // the same fields exactly as held.
                        MyParams[3].Value = LsLname.Trim();

                        MyParams[4] = new SqlParameter("@name_first", SqlDbType.NVarChar, 30);
                        MyParams[4].Value = LsFname.Trim();

                        MyParams[5] = new SqlParameter("@title", SqlDbType.NVarChar, 4);
                        MyParams[5].Value = LsTitleID.Trim();

                        MyParams[6] = new SqlParameter("@address_type", SqlDbType.NVarChar, 5);
                        MyParams[6].Value = LsAddressType.Trim();

                        MyParams[7] = new SqlParameter("@address_1", SqlDbType.NVarChar, 50);
                        MyParams[7].Value = LsAddress_One.Trim();

                        MyParams[8] = new SqlParameter("@address_2", SqlDbType.NVarChar, 50);
                        MyParams[8].Value = LsAddress_Two.Trim();

                        MyParams[9] = new SqlParameter("@address_3", SqlDbType.NVarChar, 50);
                        MyParams[9].Value = LsAddress_Three.Trim();

                        MyParams[10] = new SqlParameter("@city", SqlDbType.NVarChar, 30);
                        MyParams[10].Value = LsCity.Trim();

                        MyParams[11] = new SqlParameter("@state", SqlDbType.NVarChar, 30);
                        MyParams[11].Value = LsState.Trim();

                        MyParams[12] = new SqlParameter("@zip", SqlDbType.NVarChar, 30);
                        MyParams[12].Value = LsZipCode.Trim();

                        MyParams[13] = new SqlParameter("@country_id", SqlDbType.NChar, 4);
                        MyParams[13].Value = LsCountryCode.Trim();

                        MyParams[14] = new SqlParameter("@contactno", SqlDbType.NChar, 30);
                        MyParams[14].Value = LsContactNo.Trim();

                        MyParams[15] = new SqlParameter("@preferred_email_id", SqlDbType.NVarChar, 255);
                        MyParams[15].Value = LsEmail.Trim();

                        MyParams[16] = new SqlParameter("@corporate", SqlDbType.NVarChar, 50);
                        MyParams[16].Value = LsCorp.Trim();

                        MyParams[17] = new SqlParameter("@sex", SqlDbType.Char, 1);
                        MyParams[17].Value = LsGender.Trim();

                        MyParams[18] = new SqlParameter("@father_name", SqlDbType.NVarChar, 100);
                        MyParams[18].Value = LsFatherName.Trim();



                        MyParams[19] = new SqlParameter("@birthday", SqlDbType.DateTime);
                        if (LdtDOB == Convert.ToDateTime("01Jan1900"))
                        {
                            MyParams[19].Value = System.DBNull.Value;
                        }
                        else
                        {
                            MyParams[19].Value = LdtDOB;
                        }

                        MyParams[20] = new SqlParameter("@anniversary", SqlDbType.DateTime);
                        if (LdtAnniv == Convert.ToDateTime("01Jan1900"))
                        {
                            MyParams[20].Value = System.DBNull.Value;
                        }
                        else
                        {
                            MyParams[20].Value = LdtAnniv;
                        }
                        MyParams[21] = new SqlParameter("@nationality", SqlDbType.NChar, 4);
                        MyParams[21].Value = LsNationality.Trim();

                        MyParams[22] = new SqlParameter("@occupation_id", SqlDbType.NVarChar, 4);
                        MyParams[22].Value = LsOccupation.Trim();

                        MyParams[23] = new SqlParameter("@firm_name", SqlDbType.NVarChar, 50);
                        MyParams[23].Value = LsOrg.Trim();

                        MyParams[24] = new SqlParameter("@designation", SqlDbType.NVarChar, 50);
                        MyParams[24].Value = LsDesignation.Trim();

                        MyParams[25] = new SqlParameter("@annual_income", SqlDbType.Money);
                        MyParams[25].Value = LdblAnnualInc;

                        MyParams[26] = new SqlParameter("@net_worth", SqlDbType.Money);
                        MyParams[26].Value = LdblNetWorth;

                        MyParams[27] = new SqlParameter("@imageurl", SqlDbType.NVarChar, 300);
                        MyParams[27].Value = LsImgUrl;

                        MyParams[28] = new SqlParameter("@signimage", SqlDbType.NVarChar, 300);
                        MyParams[28].Value = LsSignUrl;

                        MyParams[29] = new SqlParameter("@preferred_comm_mode", SqlDbType.Char, 1);
                        MyParams[29].Value = LsPreModeOfComm.Trim();

                        MyParams[30] = new SqlParameter("@last_academic_qualifn", SqlDbType.NVarChar, 50);
                        MyParams[30].Value = LsAcademicQual.Trim();

                        MyParams[31] = new SqlParameter("@maritial_status", SqlDbType.NVarChar, 4);
                        MyParams[31].Value = LsMarStat.Trim();

                        MyParams[32] = new SqlParameter("@xml_Fee_parm", SqlDbType.NText);
                        // An empty XML string is sent as DBNull; after successful generation from
                        // a non-empty array the string is never empty.
                        if (LsXMLParams.Trim() != string.Empty)
                        {
                            MyParams[32].Value = LsXMLParams;
                        }
                        else
                        {
                            MyParams[32].Value = System.DBNull.Value;
                        }

                        MyParams[33] = new SqlParameter("@xml_fee_details", SqlDbType.NText);
                        if (LsXMLFeeDetails.Trim() != string.Empty)
                        {
                            MyParams[33].Value = LsXMLFeeDetails;
                        }
                        else
                        {
                            MyParams[33].Value = System.DBNull.Value;
                        }

                        MyParams[34] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                        MyParams[34].Value = LsPropertyID;

                        MyParams[35] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
                        MyParams[35].Value = LsUserId;

                        MyParams[36] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                        MyParams[36].Value = LsMenuId;

                        // Input and output: the current profile id goes in, and the id the
                        // procedure settles on comes back. It is read as Int32 even though the
                        // parameter is BigInt.
                        MyParams[37] = new SqlParameter("@profileid", SqlDbType.BigInt);
                        MyParams[37].Value = LiProfileID;
                        MyParams[37].Direction = ParameterDirection.InputOutput;

                        MyParams[38] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                        MyParams[38].Value = LsTermId;

                        MyParams[39] = new SqlParameter("@flat_no", SqlDbType.NVarChar, 4);
                        MyParams[39].Value = LsFlat_No;

                        // The working property id is sent a second time under the name
                        // @prperty_id.
                        MyParams[40] = new SqlParameter("@prperty_id", SqlDbType.NVarChar, 5);
                        MyParams[40].Value = LsPropertyID;

                        MyParams[41] = new SqlParameter("@corporate_id", SqlDbType.NVarChar, 10);
                        MyParams[41].Value = LsCorporateID;

                        // error_code and return_status are the procedure's results; both are read
                        // after the call whatever the outcome.
                        MyParams[42] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                        MyParams[42].Direction = ParameterDirection.Output;

                        MyParams[43] = new SqlParameter("@return_status", SqlDbType.Int);
                        MyParams[43].Direction = ParameterDirection.Output;
                        // Inner try catches database errors separately, so a failure during the
                        // call still leaves RtnVal false and puts the exception text into
                        // CatchMessage.
                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_appl_create", MyParams);
                            // Only a return_status of 1 counts as success. Any other value,
                            // including null, which Convert.ToInt32 turns into 0, leaves RtnVal
                            // false.
                            if (Convert.ToInt32(MyParams[43].Value) == 1)
                            {
                                RtnVal = true;
                                // The procedure's reference replaces LsRef, so the later list
                                // fetches and Update work on the new application.
                                LsRef = Convert.ToString(MyParams[0].Value).Trim();
                                LiProfileID = Convert.ToInt32(MyParams[37].Value);
                                // Empty original extensions are passed. For a default image,
                                // RenameImage then looks for a file named from the profile id with
                                // no extension, and deleting a missing file does not raise an
                                // error.
                                RenameImage(LsImgUrl, LsSignUrl, LiProfileID,"","");
                            }
                            else
                            {
                                RtnVal = false;
                            }
                            // Copied on success and failure alike; a null output becomes an empty
                            // string through Convert.ToString.
                            ReturnMessage = Convert.ToString(MyParams[42].Value);
                        }
                        catch (Exception ex)
                        {
                            RtnVal = false;
                            CatchMessage = ex.Message;
                        }
                    }
                    else
                    {
                        RtnVal = false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Catches anything thrown by validation or XML building that the generators did
                // not handle themselves.
                RtnVal = false;
                CatchMessage = ex.Message;
            }

            return RtnVal;

        }


        /// <summary>
        /// Saves an existing individual application under REFERENCE_NO. It follows the same
        /// validation and XML steps as Create, but sends the reference and profile id as inputs. It
        /// also receives the stored image extensions, which RenameImage uses to delete an old photo
        /// or signature when the user switches back to a default image.
        /// </summary>
        public bool Update(string ConfigPath, string LsPropertyID, FeeCalculationParams[] ArgsObjFees, FeeDetailsParams[] ArgsObjFeeDetails, ref string ReturnMessage, ref string CatchMessage)
        {


            bool RtnVal = false;
            string LsMemType = "I";
            try
            {
                if (ValidateRecord(LsMemType, ref ReturnMessage))
                {
                    if (GenerateFeeCalculationParamXML(ArgsObjFees, ref ReturnMessage) && GenerateFeeDetailsParamXML(ArgsObjFeeDetails, ref ReturnMessage))
                    {
                        SqlParameter[] MyParams = new SqlParameter[45];

                        MyParams[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
                        // The reference is an input here, so it must already be set, normally by a
                        // dialog load or an earlier Create.
                        MyParams[0].Value = LsRef;

                        MyParams[1] = new SqlParameter("@applied_on", SqlDbType.DateTime);
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                        {
                            MyParams[1].Value = System.DBNull.Value;
                        }
                        else
                        {
                            MyParams[1].Value = LdtApplDate;
                        }

                        MyParams[2] = new SqlParameter("@salesman_id", SqlDbType.NVarChar, 4);
                        MyParams[2].Value = LsSalesmanid;

                        MyParams[3] = new SqlParameter("@name_last", SqlDbType.NVarChar, 30);
                        // Update sends fields untrimmed, so leading or trailing spaces typed by
                        // the user reach the procedure unchanged.
                        MyParams[3].Value = LsLname;

                        MyParams[4] = new SqlParameter("@name_first", SqlDbType.NVarChar, 30);
                        MyParams[4].Value = LsFname;

                        MyParams[5] = new SqlParameter("@title", SqlDbType.NVarChar, 4);
                        MyParams[5].Value = LsTitleID;

                        MyParams[6] = new SqlParameter("@address_type", SqlDbType.NVarChar, 5);
                        MyParams[6].Value = LsAddressType;

                        MyParams[7] = new SqlParameter("@address_1", SqlDbType.NVarChar, 50);
                        MyParams[7].Value = LsAddress_One;

                        MyParams[8] = new SqlParameter("@address_2", SqlDbType.NVarChar, 50);
                        MyParams[8].Value = LsAddress_Two;

                        MyParams[9] = new SqlParameter("@address_3", SqlDbType.NVarChar, 50);
                        MyParams[9].Value = LsAddress_Three;

                        MyParams[10] = new SqlParameter("@city", SqlDbType.NVarChar, 30);
                        MyParams[10].Value = LsCity;

                        MyParams[11] = new SqlParameter("@state", SqlDbType.NVarChar, 30);
                        MyParams[11].Value = LsState;

                        MyParams[12] = new SqlParameter("@zip", SqlDbType.NVarChar, 30);
                        MyParams[12].Value = LsZipCode;

                        MyParams[13] = new SqlParameter("@country_id", SqlDbType.NChar, 4);
                        MyParams[13].Value = LsCountryCode;

                        MyParams[14] = new SqlParameter("@contactno", SqlDbType.NChar, 30);
                        MyParams[14].Value = LsContactNo;

                        MyParams[15] = new SqlParameter("@preferred_email_id", SqlDbType.NVarChar, 255);
                        MyParams[15].Value = LsEmail;

                        MyParams[16] = new SqlParameter("@corporate", SqlDbType.NVarChar, 50);
                        MyParams[16].Value = LsCorp;

                        MyParams[17] = new SqlParameter("@sex", SqlDbType.Char, 1);
                        MyParams[17].Value = LsGender;

                        MyParams[18] = new SqlParameter("@father_name", SqlDbType.NVarChar, 100);
                        MyParams[18].Value = LsFatherName;


                        MyParams[19] = new SqlParameter("@birthday", SqlDbType.DateTime);
                        if (LdtDOB == Convert.ToDateTime("01Jan1900"))
                        {
                            MyParams[19].Value = System.DBNull.Value;
                        }
                        else
                        {
                            MyParams[19].Value = LdtDOB;
                        }

                        MyParams[20] = new SqlParameter("@anniversary", SqlDbType.DateTime);
                        if (LdtAnniv == Convert.ToDateTime("01Jan1900"))
                        {
                            MyParams[20].Value = System.DBNull.Value;
                        }
                        else
                        {
                            MyParams[20].Value = LdtAnniv;
                        }

                        MyParams[21] = new SqlParameter("@nationality", SqlDbType.NChar, 4);
                        MyParams[21].Value = LsNationality;

                        MyParams[22] = new SqlParameter("@occupation_id", SqlDbType.NVarChar, 4);
                        MyParams[22].Value = LsOccupation;

                        MyParams[23] = new SqlParameter("@firm_name", SqlDbType.NVarChar, 50);
                        MyParams[23].Value = LsOrg;

                        MyParams[24] = new SqlParameter("@designation", SqlDbType.NVarChar, 50);
                        MyParams[24].Value = LsDesignation;

                        MyParams[25] = new SqlParameter("@annual_income", SqlDbType.Money);
                        MyParams[25].Value = LdblAnnualInc;

                        MyParams[26] = new SqlParameter("@net_worth", SqlDbType.Money);
                        MyParams[26].Value = LdblNetWorth;

                        MyParams[27] = new SqlParameter("@imageurl", SqlDbType.NVarChar, 300);
                        MyParams[27].Value = LsImgUrl;

                        MyParams[28] = new SqlParameter("@signimage", SqlDbType.NVarChar, 300);
                        MyParams[28].Value = LsSignUrl;

                        MyParams[29] = new SqlParameter("@preferred_comm_mode", SqlDbType.Char, 1);
                        MyParams[29].Value = LsPreModeOfComm;

                        MyParams[30] = new SqlParameter("@last_academic_qualifn", SqlDbType.NVarChar, 50);
                        MyParams[30].Value = LsAcademicQual;

                        MyParams[31] = new SqlParameter("@maritial_status", SqlDbType.NVarChar, 4);
                        MyParams[31].Value = LsMarStat;

                        MyParams[32] = new SqlParameter("@xml_Fee_parm", SqlDbType.NText);
                        if (LsXMLParams.Trim() != string.Empty)
                        {
                            MyParams[32].Value = LsXMLParams;
                        }
                        else
                        {
                            MyParams[32].Value = System.DBNull.Value;
                        }

                        MyParams[33] = new SqlParameter("@xml_fee_details", SqlDbType.NText);
                        if (LsXMLFeeDetails.Trim() != string.Empty)
                        {
                            MyParams[33].Value = LsXMLFeeDetails;
                        }
                        else
                        {
                            MyParams[33].Value = System.DBNull.Value;
                        }

                        MyParams[34] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                        MyParams[34].Value = LsPropertyID;

                        MyParams[35] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
                        MyParams[35].Value = LsUserId;

                        MyParams[36] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                        MyParams[36].Value = LsMenuId;

                        MyParams[37] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                        MyParams[37].Value = LsTermId;

                        MyParams[38] = new SqlParameter("@flat_no", SqlDbType.NVarChar, 4);
                        MyParams[38].Value = LsFlat_No;

                        MyParams[39] = new SqlParameter("@prperty_id", SqlDbType.NVarChar, 5);
                        MyParams[39].Value = LsPropertyID;

                        // Output extensions of the images already stored for this profile. They
                        // are passed to RenameImage as the original extensions used to build the
                        // file names to delete.
                        MyParams[40] = new SqlParameter("@img_ext", SqlDbType.VarChar, 10);
                        MyParams[40].Direction = ParameterDirection.Output;

                        MyParams[41] = new SqlParameter("@sng_ext", SqlDbType.VarChar, 10);
                        MyParams[41].Direction = ParameterDirection.Output;

                        MyParams[42] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                        MyParams[42].Direction = ParameterDirection.Output;

                        MyParams[43] = new SqlParameter("@return_status", SqlDbType.Int);
                        MyParams[43].Direction = ParameterDirection.Output;

                        // Added as the last parameter; the procedure matches parameters by name,
                        // so the position in the array does not matter.
                        MyParams[44] = new SqlParameter("@contact_no_type", SqlDbType.NVarChar, 4);
                        MyParams[44].Value = LsContact_no_type;

                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_appl_update", MyParams);
                            if (Convert.ToInt32(MyParams[43].Value) == 1)
                            {
                                RtnVal = true;
                                LsRef = Convert.ToString(MyParams[0].Value).Trim();
                                // The stored extensions from the two outputs let RenameImage
                                // delete, for example, "<id>_Photo.jpg" when the photo has been
                                // reset to default.png.
                                RenameImage(LsImgUrl, LsSignUrl, LiProfileID, Convert.ToString(MyParams[40].Value), Convert.ToString(MyParams[41].Value));
                            }
                            else
                            {
                                RtnVal = false;
                            }
                            ReturnMessage = Convert.ToString(MyParams[42].Value);
                        }
                        catch (Exception ex)
                        {
                            RtnVal = false;
                            CatchMessage = ex.Message;
                        }
                    }
                    else
                    {
                        RtnVal = false;
                    }
                }

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;
            }

            return RtnVal;

        }


        /// <summary>
        /// Saves a new corporate application. It validates as type "C", builds
        /// membership-per-property XML and corporate fee XML, sends 31 parameters, and on status 1
        /// stores the new reference and profile id. No image renaming happens on this path.
        /// </summary>
        public bool CreateCorpApplication(string ConfigPath, string LsPropertyID, PropertyMembershipTypes[] ArgsObjMemProp, FeeDetailsParams[] ArgsObjPropFeetype, ref string ReturnMessage, ref string CatchMessage)
        {
            bool RtnVal = false;
            // Type "C" replaces the name checks with a company name check and skips the birth
            // date, anniversary and occupation rules.
            string LsMemType = "C";

            try
            {
                if (ValidateRecord(LsMemType, ref ReturnMessage))
                {
                    // Membership XML goes to LsXMLMembershipProp and fee XML, with fx_code, to
                    // LsXMLFeeDetails. Both must succeed before any parameter is built.
                    if (GenerateMembershipPropertyXML(ArgsObjMemProp, ref ReturnMessage) && GenerateCorpFeeDetailsParamXML(ArgsObjPropFeetype, ref ReturnMessage))
                    {
                        SqlParameter[] MyParams = new SqlParameter[31];

                        MyParams[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
                        MyParams[0].Direction = ParameterDirection.Output;

                        MyParams[1] = new SqlParameter("@application_date", SqlDbType.DateTime);
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                        {
                            MyParams[1].Value = System.DBNull.Value;
                        }
                        else
                        {
                            MyParams[1].Value = LdtApplDate;
                        }

                        MyParams[2] = new SqlParameter("@status_desc", SqlDbType.NVarChar, 10);
                        MyParams[2].Direction = ParameterDirection.Output;

                        MyParams[3] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                        MyParams[3].Value = LsPropertyID;

                        MyParams[4] = new SqlParameter("@salesman_id", SqlDbType.NVarChar, 4);
                        MyParams[4].Value = LsSalesmanid;

                        MyParams[5] = new SqlParameter("@name", SqlDbType.NVarChar, 30);
                        // The corporate name comes from PROPERTY_NAME, not from the last-name
                        // field.
                        MyParams[5].Value = LsPropertyName;

                        MyParams[6] = new SqlParameter("@address_type", SqlDbType.NVarChar, 5);
                        MyParams[6].Value = LsAddressType;

                        MyParams[7] = new SqlParameter("@address_1", SqlDbType.NVarChar, 50);
                        MyParams[7].Value = LsAddress_One;

                        MyParams[8] = new SqlParameter("@address_2", SqlDbType.NVarChar, 50);
                        MyParams[8].Value = LsAddress_Two;

                        MyParams[9] = new SqlParameter("@address_3", SqlDbType.NVarChar, 50);
                        MyParams[9].Value = LsAddress_Three;

                        MyParams[10] = new SqlParameter("@city", SqlDbType.NVarChar, 30);
                        MyParams[10].Value = LsCity;

                        MyParams[11] = new SqlParameter("@state", SqlDbType.NVarChar, 30);
                        MyParams[11].Value = LsState;

                        MyParams[12] = new SqlParameter("@zip", SqlDbType.NVarChar, 30);
                        MyParams[12].Value = LsZipCode;

                        MyParams[13] = new SqlParameter("@country_id", SqlDbType.NChar, 4);
                        MyParams[13].Value = LsCountryCode;

                        MyParams[14] = new SqlParameter("@profile_type", SqlDbType.NChar, 4);
                        MyParams[14].Value = LsProfileType;

                        MyParams[15] = new SqlParameter("@email_id", SqlDbType.NChar, 50);
                        MyParams[15].Value = LsEmail;

                        MyParams[16] = new SqlParameter("@phone", SqlDbType.NChar, 30);
                        // Phone and mobile both receive the single contact number field.
                        MyParams[16].Value = LsContactNo;

                        MyParams[17] = new SqlParameter("@mobile", SqlDbType.NChar, 30);
                        MyParams[17].Value = LsContactNo;

                        MyParams[18] = new SqlParameter("@pref_comm_mode", SqlDbType.NVarChar, 255);
                        MyParams[18].Value = LsPreModeOfComm;

                        MyParams[19] = new SqlParameter("@incorp_date", SqlDbType.DateTime);
                        // Sent as held, so an unset incorporation date reaches the procedure as
                        // the 1900 marker rather than as null.
                        MyParams[19].Value = LdtInCorpDt;

                        MyParams[20] = new SqlParameter("@ann_turnover", SqlDbType.Money);
                        MyParams[20].Value = LdblAnnualInc;

                        MyParams[21] = new SqlParameter("@net_worth", SqlDbType.Money);
                        MyParams[21].Value = LdblNetWorth;

                        MyParams[22] = new SqlParameter("@xml_Membershiptype_properties", SqlDbType.NText);
                        if (LsXMLMembershipProp.Trim() != string.Empty)
                        {
                            MyParams[22].Value = LsXMLMembershipProp;
                        }
                        else
                        {
                            MyParams[22].Value = System.DBNull.Value;
                        }

                        MyParams[23] = new SqlParameter("@xml_Feetype_properties", SqlDbType.NText);
                        if (LsXMLFeeDetails.Trim() != string.Empty)
                        {
                            MyParams[23].Value = LsXMLFeeDetails;
                        }
                        else
                        {
                            MyParams[23].Value = System.DBNull.Value;
                        }

                        // Input and output, so the profile id assigned to the new corporate
                        // profile comes back here.
                        MyParams[24] = new SqlParameter("@profile_id", SqlDbType.Int);
                        MyParams[24].Value = LiProfileID;
                        MyParams[24].Direction = ParameterDirection.InputOutput;

                        MyParams[25] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
                        MyParams[25].Value = LsUserId;

                        MyParams[26] = new SqlParameter("@menu_id", SqlDbType.NChar, 10);
                        MyParams[26].Value = LsMenuId;

                        MyParams[27] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                        MyParams[27].Value = LsTermId;
                        MyParams[28] = new SqlParameter("@proprty_id", SqlDbType.NVarChar, 5);
                        MyParams[28].Value = LsPropertyID;

                        MyParams[29] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                        MyParams[29].Direction = ParameterDirection.Output;

                        MyParams[30] = new SqlParameter("@return_status", SqlDbType.Int);
                        MyParams[30].Direction = ParameterDirection.Output;

                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_corpapplication_create", MyParams);
                            // Status 1 means success, as in the individual save methods.
                            if (Convert.ToInt32(MyParams[30].Value) == 1)
                            {
                                RtnVal = true;
                                LsRef = Convert.ToString(MyParams[0].Value).Trim();
                                LiProfileID = Convert.ToInt32(MyParams[24].Value);
                            }
                            else
                            {
                                RtnVal = false;
                            }
                            ReturnMessage = Convert.ToString(MyParams[29].Value);
                        }
                        catch (Exception ex)
                        {
                            RtnVal = false;
                            CatchMessage = ex.Message;
                        }
                    }
                    else
                    {
                        RtnVal = false;
                    }
                }

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;
            }

            return RtnVal;

        }


        /// <summary>
        /// Saves an existing corporate application under REFERENCE_NO with the same validation and
        /// XML steps as CreateCorpApplication. The profile id is sent as a plain input, and the
        /// contact number type is added as a 32nd parameter.
        /// </summary>
        public bool UpdateCorpApplication(string ConfigPath, string LsPropertyID, PropertyMembershipTypes[] ArgsObjMemProp, FeeDetailsParams[] ArgsObjPropFeetype, ref string ReturnMessage, ref string CatchMessage)
        {
            bool RtnVal = false;
            string LsMemType = "C";

            try
            {
                if (ValidateRecord(LsMemType, ref ReturnMessage))
                {
                    if (GenerateMembershipPropertyXML(ArgsObjMemProp, ref ReturnMessage) && GenerateCorpFeeDetailsParamXML(ArgsObjPropFeetype, ref ReturnMessage))
                    {
                        SqlParameter[] MyParams = new SqlParameter[32];

                        MyParams[0] = new SqlParameter("@application_ref", SqlDbType.NVarChar, 10);
                        MyParams[0].Value = LsRef;

                        MyParams[1] = new SqlParameter("@application_date", SqlDbType.DateTime);
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                        {
                            MyParams[1].Value = System.DBNull.Value;
                        }
                        else
                        {
                            MyParams[1].Value = LdtApplDate;
                        }

                        MyParams[2] = new SqlParameter("@status_desc", SqlDbType.NVarChar, 10);
                        MyParams[2].Direction = ParameterDirection.Output;

                        MyParams[3] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                        MyParams[3].Value = LsPropertyID;

                        MyParams[4] = new SqlParameter("@salesman_id", SqlDbType.NVarChar, 4);
                        MyParams[4].Value = LsSalesmanid;

                        MyParams[5] = new SqlParameter("@name", SqlDbType.NVarChar, 30);
                        MyParams[5].Value = LsPropertyName;

                        MyParams[6] = new SqlParameter("@address_type", SqlDbType.NVarChar, 5);
                        MyParams[6].Value = LsAddressType;

                        MyParams[7] = new SqlParameter("@address_1", SqlDbType.NVarChar, 50);
                        MyParams[7].Value = LsAddress_One;

                        MyParams[8] = new SqlParameter("@address_2", SqlDbType.NVarChar, 50);
                        MyParams[8].Value = LsAddress_Two;

                        MyParams[9] = new SqlParameter("@address_3", SqlDbType.NVarChar, 50);
                        MyParams[9].Value = LsAddress_Three;

                        MyParams[10] = new SqlParameter("@city", SqlDbType.NVarChar, 30);
                        MyParams[10].Value = LsCity;

                        MyParams[11] = new SqlParameter("@state", SqlDbType.NVarChar, 30);
                        MyParams[11].Value = LsState;

                        MyParams[12] = new SqlParameter("@zip", SqlDbType.NVarChar, 30);
                        MyParams[12].Value = LsZipCode;

                        MyParams[13] = new SqlParameter("@country_id", SqlDbType.NChar, 4);
                        MyParams[13].Value = LsCountryCode;

                        MyParams[14] = new SqlParameter("@profile_type", SqlDbType.NChar, 4);
                        MyParams[14].Value = LsProfileType;

                        MyParams[15] = new SqlParameter("@email_id", SqlDbType.NChar, 50);
                        MyParams[15].Value = LsEmail;

                        MyParams[16] = new SqlParameter("@phone", SqlDbType.NChar, 30);
                        MyParams[16].Value = LsContactNo;

                        MyParams[17] = new SqlParameter("@mobile", SqlDbType.NChar, 30);
                        MyParams[17].Value = LsContactNo;

                        MyParams[18] = new SqlParameter("@pref_comm_mode", SqlDbType.NVarChar, 255);
                        MyParams[18].Value = LsPreModeOfComm;

                        MyParams[19] = new SqlParameter("@incorp_date", SqlDbType.DateTime);
                        MyParams[19].Value = LdtInCorpDt;

                        MyParams[20] = new SqlParameter("@ann_turnover", SqlDbType.Money);
                        MyParams[20].Value = LdblAnnualInc;

                        MyParams[21] = new SqlParameter("@net_worth", SqlDbType.Money);
                        MyParams[21].Value = LdblNetWorth;

                        MyParams[22] = new SqlParameter("@xml_Membershiptype_properties", SqlDbType.NText);
                        if (LsXMLMembershipProp.Trim() != string.Empty)
                        {
                            MyParams[22].Value = LsXMLMembershipProp;
                        }
                        else
                        {
                            MyParams[22].Value = System.DBNull.Value;
                        }

                        MyParams[23] = new SqlParameter("@xml_Feetype_properties", SqlDbType.NText);
                        if (LsXMLFeeDetails.Trim() != string.Empty)
                        {
                            MyParams[23].Value = LsXMLFeeDetails;
                        }
                        else
                        {
                            MyParams[23].Value = System.DBNull.Value;
                        }

                        // Input only, so PROFILE_ID must already identify the corporate profile,
                        // normally from FetchDialogCorpRecordsOnLoad.
                        MyParams[24] = new SqlParameter("@profile_id", SqlDbType.Int);
                        MyParams[24].Value = LiProfileID;
                        

                        MyParams[25] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
                        MyParams[25].Value = LsUserId;

                        MyParams[26] = new SqlParameter("@menu_id", SqlDbType.NChar, 10);
                        MyParams[26].Value = LsMenuId;

                        MyParams[27] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                        MyParams[27].Value = LsTermId;
                        MyParams[28] = new SqlParameter("@proprty_id", SqlDbType.NVarChar, 5);
                        MyParams[28].Value = LsPropertyID;

                        MyParams[29] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                        MyParams[29].Direction = ParameterDirection.Output;

                        MyParams[30] = new SqlParameter("@return_status", SqlDbType.Int);
                        MyParams[30].Direction = ParameterDirection.Output;

                        MyParams[31] = new SqlParameter("@contact_no_type", SqlDbType.NVarChar, 4);
                        MyParams[31].Value = LsContact_no_type;
                        
                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_corpapplication_update", MyParams);
                            if (Convert.ToInt32(MyParams[30].Value) == 1)
                            {
                                RtnVal = true;
                                LsRef = Convert.ToString(MyParams[0].Value).Trim();
                            }
                            else
                            {
                                RtnVal = false;
                            }
                            ReturnMessage = Convert.ToString(MyParams[29].Value);
                        }
                        catch (Exception ex)
                        {
                            RtnVal = false;
                            CatchMessage = ex.Message;
                        }
                    }
                    else
                    {
                        RtnVal = false;
                    }
                }

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;
            }

            return RtnVal;

        }


        /// <summary>
        /// Checks the fields before a save and collects one code per failed rule, joined by "|".
        /// For example, an unset application date plus an empty last name for type "I" gives
        /// "038|032". All rules run, so one call reports every problem, and ReturnMessage changes
        /// only when at least one rule fails.
        /// </summary>
        private bool ValidateRecord(string mem_type, ref string ReturnMessage)
        {

            bool RtnVal = true;
            // Codes are appended in the order the checks appear below, which decides their order
            // in the returned string.
            StringBuilder LSReason = new StringBuilder();

            

            // The application date rule runs first for both types and appends without a separator,
            // since nothing precedes it.
            if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
            {
                RtnVal = false;
                LSReason.Append("038");
            }
            // Individual-only name rules. The literal placeholder texts "Last Name" and "First
            // Name" count as empty.
            if (mem_type == "I")
            {
                if (LsLname.Trim() == string.Empty || (LsLname.Trim() == "Last Name"))
                {
                    RtnVal = false;
                    // A separator is added only when a code is already present, so the result
                    // never starts or ends with "|".
                    if (LSReason.ToString().Trim() != string.Empty)
                    {
                        LSReason.Append("|");
                    }
                    LSReason.Append("032");

                }
                if (LsFname.Trim() == string.Empty || (LsFname.Trim() == "First Name"))
                {
                    RtnVal = false;
                    if (LSReason.ToString().Trim() != string.Empty)
                    {
                        LSReason.Append("|");
                    }
                    LSReason.Append("033");
                }
            }

            // Corporate-only rule: the company name held in LsPropertyName must not be blank.
            if (mem_type == "C")
            {
                if (LsPropertyName.Trim() == string.Empty)
                {
                    RtnVal = false;
                    if (LSReason.ToString().Trim() != string.Empty)
                    {
                        LSReason.Append("|");
                    }
                    LSReason.Append("012");
                }
            }

            // Address type and first address line are required for both types.
            if (LsAddressType.Trim() == string.Empty)
            {
                RtnVal = false;
                if (LSReason.ToString().Trim() != string.Empty)
                {
                    LSReason.Append("|");
                }
                LSReason.Append("375");
            }
            if (LsAddress_One.Trim() == string.Empty)
            {
                RtnVal = false;
                if (LSReason.ToString().Trim() != string.Empty)
                {
                    LSReason.Append("|");
                }
                LSReason.Append("376");
            }


            // A contact number equal to the placeholder "MOBILE NUMBER" counts as missing, just
            // like an empty one.
            if (LsContactNo.Trim() == string.Empty || (LsContactNo.Trim() == "MOBILE NUMBER"))
            {
                RtnVal = false;
                if (LSReason.ToString().Trim() != string.Empty)
                {
                    LSReason.Append("|");
                }
                LSReason.Append("377");
            }

            // An empty email adds only 045. The format check below runs only on a non-empty value,
            // so the same field never adds both codes.
            if (LsEmail.Trim() == string.Empty)
            {
                RtnVal = false;
                if (LSReason.ToString().Trim() != string.Empty)
                {
                    LSReason.Append("|");
                }
                LSReason.Append("045");
            }

            // The trimmed email must match the pattern in ValidateEmailID, or code 363 is added.
            if (LsEmail.Trim() != string.Empty && (!(ValidateEmailID(LsEmail.Trim()))))
            {
                RtnVal = false;
                if (LSReason.ToString().Trim() != string.Empty)
                {
                    LSReason.Append("|");
                }
                LSReason.Append("363");
            }
            // Individual-only date and occupation rules.
            if (mem_type == "I")
            {
                if (LdtDOB == Convert.ToDateTime("01Jan1900"))
                {
                    RtnVal = false;
                    if (LSReason.ToString().Trim() != string.Empty)
                    {
                        LSReason.Append("|");
                    }
                    LSReason.Append("378");
                }

                // A birth date later than today adds 162. A birth date equal to today passes,
                // because Compare must be above zero.
                if (LdtDOB != Convert.ToDateTime("01Jan1900") && DateTime.Compare(LdtDOB, DateTime.Today) > 0)
                {
                    RtnVal = false;
                    if (LSReason.ToString().Trim() != string.Empty)
                    {
                        LSReason.Append("|");
                    }
                    LSReason.Append("162");
                }

                // Anniversary rules apply only when both dates are set. With both set to
                // 1990-05-01, the first rule passes and the second fails only on equality, giving
                // 676. An anniversary before the birth date gives 383, and one in the future gives
                // 163.
                if (LdtAnniv != Convert.ToDateTime("01Jan1900"))
                {

                    if (LdtDOB != Convert.ToDateTime("01Jan1900"))
                    {
                        if (DateTime.Compare(LdtAnniv, DateTime.Today) > 0)
                        {
                            RtnVal = false;
                            if (LSReason.ToString().Trim() != string.Empty)
                            {
                                LSReason.Append("|");

                            }
                            LSReason.Append("163");
                        }
                        if (DateTime.Compare(LdtAnniv, LdtDOB) < 0)
                        {
                            RtnVal = false;
                            if (LSReason.ToString().Trim() != string.Empty)
                            {
                                LSReason.Append("|");

                            }
                            LSReason.Append("383");
                        }
                        if (DateTime.Compare(LdtAnniv, LdtDOB) == 0)
                        {
                            RtnVal = false;
                            if (LSReason.ToString().Trim() != string.Empty)
                            {
                                LSReason.Append("|");

                            }
                            LSReason.Append("676");
                        }

                    }
                }
                // The occupation id is required for individuals only.
                if (LsOccupation.Trim() == string.Empty)
                {
                    RtnVal = false;
                    if (LSReason.ToString().Trim() != string.Empty)
                    {
                        LSReason.Append("|");
                    }
                    LSReason.Append("379");
                }





            }
            // Exact zero comparisons: any non-zero amount, negative ones included, passes these
            // two rules.
            if (LdblAnnualInc == 0 )
            {
                RtnVal = false;
                if (LSReason.ToString().Trim() != string.Empty)
                {
                    LSReason.Append("|");
                }
                LSReason.Append("380");
            }
            if (LdblNetWorth == 0 )
            {
                RtnVal = false;
                if (LSReason.ToString().Trim() != string.Empty)
                {
                    LSReason.Append("|");
                }
                LSReason.Append("381");
            }



            // ReturnMessage is only written on failure, so a passing validation leaves whatever
            // the caller passed in.
            if (!RtnVal)
            {
                ReturnMessage = LSReason.ToString();
            }

            return RtnVal;
        }

        /// <summary>
        /// Validate Email Id
        /// </summary>
        private bool ValidateEmailID(string inputEmail)
        {

            // Local part of letters, digits, underscore, hyphen or dot; then either a bracketed
            // dotted-number prefix or one or more dot-ended labels; then two to four letters or
            // one to three digits, with an optional closing bracket. A final label of five letters
            // fails. A new Regex is built on every call.
            Regex re = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");

            if (re.IsMatch(inputEmail))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Writes one row per ArgsObj entry into LsXMLParams, numbered from 1, with property,
        /// membership type and delink values. An empty array sets 017 and leaves the field empty. A
        /// null array or a null member throws inside the try and returns the exception text as the
        /// message.
        /// </summary>
        private bool GenerateFeeCalculationParamXML(FeeCalculationParams[] ArgsObj, ref string LsReturnMessage)
        {
            StringBuilder StrBuildSQLXML = new StringBuilder();

            bool RtnVal = true;
            try
            {
                if (ArgsObj.Length != 0)
                {
                    StrBuildSQLXML.Append("<main><params>");
                    for (int i = 0; i < ArgsObj.Length; i++)
                    {

                        // A blank property id (018) or membership type (019) stops the loop. The
                        // method returns false, so callers skip the database call, and the field
                        // keeps only the rows built before the stop.
                        if (ArgsObj[i].PROPERTY_ID.Trim() == string.Empty)
                        {
                            RtnVal = false;
                            LsReturnMessage = "018";
                            break;
                        }
                        if (ArgsObj[i].MEMBERSHIP_TYPE.Trim() == string.Empty)
                        {
                            RtnVal = false;
                            LsReturnMessage = "019";
                            break;
                        }

                        StrBuildSQLXML.Append("<row>");
                        StrBuildSQLXML.Append("<property_id><![CDATA[" + ArgsObj[i].PROPERTY_ID.Trim() + "]]></property_id>");
                        StrBuildSQLXML.Append("<mem_type_id><![CDATA[" + ArgsObj[i].MEMBERSHIP_TYPE.Trim() + "]]></mem_type_id>");
                        StrBuildSQLXML.Append("<delink><![CDATA[" + ArgsObj[i].DELINK.Trim() + "]]></delink>");
                        // row_id is the position in the array plus one, so the first entry is row
                        // 1.
                        StrBuildSQLXML.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        StrBuildSQLXML.Append("</row>");
                    }
                    StrBuildSQLXML.Append("</params></main>");
                }
                else
                {
                    RtnVal = false;
                    LsReturnMessage = "017";
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                RtnVal = false;
            }

            // Stored whatever the outcome, so LsXMLParams always reflects the latest attempt
            // rather than the last successful one.
            LsXMLParams = StrBuildSQLXML.ToString().Trim();
            return RtnVal;

        }


        /// <summary>
        /// Corporate counterpart of the fee calculation builder. It applies the same 017, 018 and
        /// 019 rules, and each row also carries nominee count, credit limit, corporate and package
        /// shares, discount template and delink. The result goes to LsXMLMembershipProp.
        /// </summary>
        private bool GenerateMembershipPropertyXML(PropertyMembershipTypes[] ArgsObj, ref string LsReturnMessage)
        {
            StringBuilder StrBuildSQLXML = new StringBuilder();

            bool RtnVal = true;
            try
            {
                if (ArgsObj.Length != 0)
                {
                    StrBuildSQLXML.Append("<main><params>");
                    for (int i = 0; i < ArgsObj.Length; i++)
                    {

                        if (ArgsObj[i].PROPERTY_ID.Trim() == string.Empty)
                        {
                            RtnVal = false;
                            LsReturnMessage = "018";
                            break;
                        }
                        if (ArgsObj[i].MEMBERSHIP_TYPE.Trim() == string.Empty)
                        {
                            RtnVal = false;
                            LsReturnMessage = "019";
                            break;
                        }

                        StrBuildSQLXML.Append("<row>");
                        StrBuildSQLXML.Append("<property_id><![CDATA[" + ArgsObj[i].PROPERTY_ID.Trim() + "]]></property_id>");
                        StrBuildSQLXML.Append("<mem_type_id><![CDATA[" + ArgsObj[i].MEMBERSHIP_TYPE.Trim() + "]]></mem_type_id>");
                        StrBuildSQLXML.Append("<no_of_nominee><![CDATA[" + ArgsObj[i].NO_OF_NOMINEE.Trim() + "]]></no_of_nominee>");
                        StrBuildSQLXML.Append("<credit_limit><![CDATA[" + ArgsObj[i].CREDIT_LIMIT.Trim() + "]]></credit_limit>");
                        StrBuildSQLXML.Append("<corp_share><![CDATA[" + ArgsObj[i].CORPORATE_SHARE.Trim() + "]]></corp_share>");
                        StrBuildSQLXML.Append("<package_share><![CDATA[" + ArgsObj[i].PACKAGE_SHARE.Trim() + "]]></package_share>");
                        StrBuildSQLXML.Append("<discount_template><![CDATA[" + ArgsObj[i].DISCOUNT_TEMPLATE.Trim() + "]]></discount_template>");
                        StrBuildSQLXML.Append("<delink><![CDATA[" + ArgsObj[i].DELINK.Trim() + "]]></delink>");
                        StrBuildSQLXML.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        StrBuildSQLXML.Append("</row>");
                    }
                    StrBuildSQLXML.Append("</params></main>");
                }
                else
                {
                    RtnVal = false;
                    LsReturnMessage = "017";
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                RtnVal = false;
            }

            LsXMLMembershipProp = StrBuildSQLXML.ToString().Trim();
            return RtnVal;

        }

        /// <summary>
        /// Builds fee detail rows without per-row checks: only an empty array fails, with 017. A
        /// null field in any entry throws on Trim and is reported through the catch.
        /// </summary>
        private bool GenerateFeeDetailsParamXML(FeeDetailsParams[] ArgsObjFees, ref string LsReturnMessage)
        {
            StringBuilder StrBuildSQLXML = new StringBuilder();

            bool RtnVal = true;
            try
            {
                if (ArgsObjFees.Length != 0)
                {
                    StrBuildSQLXML.Append("<main><params>");
                    for (int i = 0; i < ArgsObjFees.Length; i++)
                    {

                        StrBuildSQLXML.Append("<row>");
                        StrBuildSQLXML.Append("<property_id><![CDATA[" + ArgsObjFees[i].PROPERTY_ID.Trim() + "]]></property_id>");
                        StrBuildSQLXML.Append("<mem_type_id><![CDATA[" + ArgsObjFees[i].MEMBERSHIP_TYPE.Trim() + "]]></mem_type_id>");
                        StrBuildSQLXML.Append("<fee_type><![CDATA[" + ArgsObjFees[i].FEE_TYPE.Trim() + "]]></fee_type>");
                        StrBuildSQLXML.Append("<period_id><![CDATA[" + ArgsObjFees[i].PERIOD_ID.Trim() + "]]></period_id>");
                        StrBuildSQLXML.Append("<amount><![CDATA[" + ArgsObjFees[i].AMOUNT.Trim() + "]]></amount>");
                        StrBuildSQLXML.Append("<paid_amount><![CDATA[" + ArgsObjFees[i].PAID_AMOUNT.Trim() + "]]></paid_amount>");
                        StrBuildSQLXML.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        StrBuildSQLXML.Append("</row>");
                    }
                    StrBuildSQLXML.Append("</params></main>");
                }
                else
                {
                    RtnVal = false;
                    LsReturnMessage = "017";
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                RtnVal = false;
            }

            LsXMLFeeDetails = StrBuildSQLXML.ToString().Trim();
            return RtnVal;

        }

        /// <summary>
        /// Same as GenerateFeeDetailsParamXML with an extra fx_code element. It writes the same
        /// LsXMLFeeDetails field, so the corporate saves must call it after any individual
        /// generation.
        /// </summary>
        private bool GenerateCorpFeeDetailsParamXML(FeeDetailsParams[] ArgsObjFees, ref string LsReturnMessage)
        {
            StringBuilder StrBuildSQLXML = new StringBuilder();

            bool RtnVal = true;
            try
            {
                if (ArgsObjFees.Length != 0)
                {
                    StrBuildSQLXML.Append("<main><params>");
                    for (int i = 0; i < ArgsObjFees.Length; i++)
                    {

                        StrBuildSQLXML.Append("<row>");
                        StrBuildSQLXML.Append("<property_id><![CDATA[" + ArgsObjFees[i].PROPERTY_ID.Trim() + "]]></property_id>");
                        StrBuildSQLXML.Append("<mem_type_id><![CDATA[" + ArgsObjFees[i].MEMBERSHIP_TYPE.Trim() + "]]></mem_type_id>");
                        StrBuildSQLXML.Append("<fee_type><![CDATA[" + ArgsObjFees[i].FEE_TYPE.Trim() + "]]></fee_type>");
                        StrBuildSQLXML.Append("<period_id><![CDATA[" + ArgsObjFees[i].PERIOD_ID.Trim() + "]]></period_id>");
                        StrBuildSQLXML.Append("<fx_code><![CDATA[" + ArgsObjFees[i].FX_CODE.Trim() + "]]></fx_code>");
                        StrBuildSQLXML.Append("<amount><![CDATA[" + ArgsObjFees[i].AMOUNT.Trim() + "]]></amount>");
                        StrBuildSQLXML.Append("<paid_amount><![CDATA[" + ArgsObjFees[i].PAID_AMOUNT.Trim() + "]]></paid_amount>");
                        StrBuildSQLXML.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        StrBuildSQLXML.Append("</row>");
                    }
                    StrBuildSQLXML.Append("</params></main>");
                }
                else
                {
                    RtnVal = false;
                    LsReturnMessage = "017";
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                RtnVal = false;
            }

            LsXMLFeeDetails = StrBuildSQLXML.ToString().Trim();
            return RtnVal;

        }
        private bool GeneratePropertyXML(Properties[] ArgsObjProp, ref string LsReturnMessage)
        {
            StringBuilder StrBuildSQLXML = new StringBuilder();

            bool RtnVal = true;
            try
            {
                StrBuildSQLXML.Append("<main><property>");
                for (int i = 0; i < ArgsObjProp.Length; i++)
                {
                    StrBuildSQLXML.Append("<row>");
                    StrBuildSQLXML.Append("<property_id><![CDATA[" + ArgsObjProp[i].PROPERTY_ID.Trim() + "]]></property_id>");
                    StrBuildSQLXML.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                    StrBuildSQLXML.Append("</row>");
                }

                StrBuildSQLXML.Append("</property></main>");
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                RtnVal = false;
            }

            return RtnVal;

        }

        
        private bool GenerateIdentityXML(Identities[] ArgsObjIds, ref string LsReturnMessage)
        {
            StringBuilder StrBuildSQLXML = new StringBuilder();

            bool RtnVal = true;
            try
            {
                StrBuildSQLXML.Append("<main><identity>");
                for (int i = 0; i < ArgsObjIds.Length; i++)
                {
                    StrBuildSQLXML.Append("<row>");
                    StrBuildSQLXML.Append("<identity_type><![CDATA[" + ArgsObjIds[i].TYPE.Trim() + "]]></identity_type>");
                    StrBuildSQLXML.Append("<doc_number><![CDATA[" + ArgsObjIds[i].DOCUMENT_NO.Trim() + "]]></doc_number>");
                    StrBuildSQLXML.Append("<doc_expiry_date>" + CoreCommon.PFDBDateFormat(ArgsObjIds[i].EXPIRY_DATE) + "</doc_expiry_date>");
                    StrBuildSQLXML.Append("<doc_issue_date>" + CoreCommon.PFDBDateFormat(ArgsObjIds[i].ISSUE_DATE) + "</doc_issue_date>");
                    StrBuildSQLXML.Append("<issued_at><![CDATA[" + ArgsObjIds[i].ISSUED_AT.Trim() + "]]></issued_at>");
                    StrBuildSQLXML.Append("<issue_country><![CDATA[" + ArgsObjIds[i].ISSUING_COUNTRY.Trim() + "]]></issue_country>");
                    StrBuildSQLXML.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                    StrBuildSQLXML.Append("</row>");
                }
                StrBuildSQLXML.Append("</identity></main>");
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LsReturnMessage = ex.Message.Trim();
                RtnVal = false;
            }

            return RtnVal;

        }

        private bool GenerateDependentXML(Dependents[] ArgsObjDpdt, ref string LsReturnMessage)
        {
            StringBuilder StrBuildSQLXML = new StringBuilder();

            bool RtnVal = true;
            try
            {
                if (ArgsObjDpdt != null)
                {
                    StrBuildSQLXML.Append("<main><dependent>");
                    for (int i = 0; i < ArgsObjDpdt.Length; i++)
                    {
                        StrBuildSQLXML.Append("<row>");
                        StrBuildSQLXML.Append("<member_title_id><![CDATA[" + ArgsObjDpdt[i].TITLE_ID.Trim() + "]]></member_title_id>");
                        StrBuildSQLXML.Append("<member_name_last><![CDATA[" + ArgsObjDpdt[i].LAST_NAME.Trim() + "]]></member_name_last>");
                        StrBuildSQLXML.Append("<member_name_first><![CDATA[" + ArgsObjDpdt[i].FIRST_NAME.Trim() + "]]></member_name_first>");
                        StrBuildSQLXML.Append("<member_gender><![CDATA[" + ArgsObjDpdt[i].GENDER.Trim() + "]]></member_gender>");
                        StrBuildSQLXML.Append("<member_marital_status><![CDATA[" + ArgsObjDpdt[i].MARITAL_STATUS.Trim() + "]]></member_marital_status>");
                        StrBuildSQLXML.Append("<member_dob>" + CoreCommon.PFDBDateFormat(ArgsObjDpdt[i].DATE_OF_BIRTH) + "</member_dob>");
                        StrBuildSQLXML.Append("<member_anniversary>" + CoreCommon.PFDBDateFormat(ArgsObjDpdt[i].DATE_OF_ANNIVERSARY) + "</member_anniversary>");
                        StrBuildSQLXML.Append("<member_email>" + ArgsObjDpdt[i].EMAIL + "</member_email>");
                        StrBuildSQLXML.Append("<member_phone>" + ArgsObjDpdt[i].Phone + "</member_phone>");
                        StrBuildSQLXML.Append("<member_mobile>" + ArgsObjDpdt[i].Mobile + "</member_mobile>");
                        StrBuildSQLXML.Append("<relation_id><![CDATA[" + ArgsObjDpdt[i].RELATION_ID.Trim() + "]]></relation_id>");
                        StrBuildSQLXML.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        StrBuildSQLXML.Append("</row>");
                    }
                    StrBuildSQLXML.Append("</dependent></main>");
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                RtnVal = false;
            }

            return RtnVal;

        }

        private bool GenerateNomineeXML(Nominee[] ArgsObjNm, ref string LsReturnMessage)
        {
            StringBuilder StrBuildSQLXML = new StringBuilder();

            bool RtnVal = true;
            try
            {
                if (ArgsObjNm != null)
                {
                    StrBuildSQLXML.Append("<main><Nominee>");
                    for (int i = 0; i < ArgsObjNm.Length; i++)
                    {
                        StrBuildSQLXML.Append("<row>");
                        StrBuildSQLXML.Append("<member_title_id><![CDATA[" + ArgsObjNm[i].TITLE_ID.Trim() + "]]></member_title_id>");
                        StrBuildSQLXML.Append("<member_name_last><![CDATA[" + ArgsObjNm[i].LAST_NAME.Trim() + "]]></member_name_last>");
                        StrBuildSQLXML.Append("<member_name_first><![CDATA[]]></member_name_first>");
                        StrBuildSQLXML.Append("<member_gender><![CDATA[" + ArgsObjNm[i].GENDER.Trim() + "]]></member_gender>");
                        StrBuildSQLXML.Append("<member_marital_status><![CDATA[" + ArgsObjNm[i].MARITAL_STATUS.Trim() + "]]></member_marital_status>");
                        StrBuildSQLXML.Append("<member_dob>" + CoreCommon.PFDBDateFormat(ArgsObjNm[i].DATE_OF_BIRTH) + "</member_dob>");
                        StrBuildSQLXML.Append("<member_anniversary>" + CoreCommon.PFDBDateFormat(ArgsObjNm[i].DATE_OF_ANNIVERSARY) + "</member_anniversary>");
                        StrBuildSQLXML.Append("<member_email>" + ArgsObjNm[i].EMAIL.Trim() + "</member_email>");
                        StrBuildSQLXML.Append("<member_phone>" + ArgsObjNm[i].Phone.Trim() + "</member_phone>");
                        StrBuildSQLXML.Append("<member_mobile>" + ArgsObjNm[i].Mobile.Trim() + "</member_mobile>");
                        StrBuildSQLXML.Append("<relation_id><![CDATA[C]]></relation_id>");
                        StrBuildSQLXML.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        StrBuildSQLXML.Append("</row>");
                    }
                    StrBuildSQLXML.Append("</Nominee></main>");

                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                RtnVal = false;
            }

            return RtnVal;

        }

        private bool GenerateAddressXML(Address[] ArgsObjAddr, ref string LsReturnMessage)
        {
            StringBuilder StrBuildSQLXML = new StringBuilder();

            bool RtnVal = true;
            try
            {
                StrBuildSQLXML.Append("<main><address>");
                for (int i = 0; i < ArgsObjAddr.Length; i++)
                {
                    StrBuildSQLXML.Append("<row>");
                    StrBuildSQLXML.Append("<addresstype_id><![CDATA[" + ArgsObjAddr[i].TYPE.Trim() + "]]></addresstype_id>");
                    StrBuildSQLXML.Append("<address_1><![CDATA[" + ArgsObjAddr[i].ADDRESS_1.Trim() + "]]></address_1>");
                    StrBuildSQLXML.Append("<address_2><![CDATA[" + ArgsObjAddr[i].ADDRESS_2.Trim() + "]]></address_2>");
                    StrBuildSQLXML.Append("<address_3><![CDATA[" + ArgsObjAddr[i].ADDRESS_3.Trim() + "]]></address_3>");
                    StrBuildSQLXML.Append("<city><![CDATA[" + ArgsObjAddr[i].CITY.Trim() + "]]></city>");
                    StrBuildSQLXML.Append("<state><![CDATA[" + ArgsObjAddr[i].STATE.Trim() + "]]></state>");
                    StrBuildSQLXML.Append("<zip><![CDATA[" + ArgsObjAddr[i].ZIP.Trim() + "]]></zip>");
                    StrBuildSQLXML.Append("<country_code><![CDATA[" + ArgsObjAddr[i].COUNTRY.Trim() + "]]></country_code>");
                    StrBuildSQLXML.Append("<phone_no_1><![CDATA[" + ArgsObjAddr[i].PHONE_1.Trim() + "]]></phone_no_1>");
                    StrBuildSQLXML.Append("<phone_no_2><![CDATA[" + ArgsObjAddr[i].PHONE_2.Trim() + "]]></phone_no_2>");
                    StrBuildSQLXML.Append("<phone_no_3><![CDATA[" + ArgsObjAddr[i].PHONE_3.Trim() + "]]></phone_no_3>");
                    StrBuildSQLXML.Append("<fax><![CDATA[" + ArgsObjAddr[i].FAX.Trim() + "]]></fax>");
                    StrBuildSQLXML.Append("<isdefault><![CDATA[" + ArgsObjAddr[i].IS_DEFAULT + "]]></isdefault>");
                    StrBuildSQLXML.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                    StrBuildSQLXML.Append("</row>");
                }
                StrBuildSQLXML.Append("</address></main>");
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                RtnVal = false;
            }

            return RtnVal;

        }




        /// <summary>
        /// Moves uploaded photo and signature files to names built from the profile id, or deletes
        /// the stored file when the default image is chosen. The parameters hide the fields of the
        /// same names, so the values passed in are used, not the fields. For profile 42 with photo
        /// "up1.jpg", the file is copied to "42_Photo.jpg" and "up1.jpg" is deleted.
        /// </summary>
        private void RenameImage(string LsImgUrl,string LsSignUrl,int LiProfileId,string LsImgorg,string LsSignorg)
        {
            // Every failure, from path or file errors alike, is swallowed. A save that reached
            // this point still reports success when a rename fails.
            try
            {

                string LsPath = LsImageServerPath + LsImgUrl;
                string LsSignPath = LsImageServerPath + LsSignUrl;
                string LsPhotopath = LsImageServerPath;

                string LsImgExtn = string.Empty;
                string LsSignExtn = string.Empty;
                string LsToPath = string.Empty;
                string LsSignToPath = string.Empty;
                string LsImgFromPath = string.Empty;
                string LsSignFromPath = string.Empty;
                string LsImgName = string.Empty;
                string LsSignName = string.Empty;
                string LsLocalImgFile = string.Empty;
                string LsLocalSignFile = string.Empty;
                
                string LsOriginalImgname = System.IO.Path.GetFileName(LsPath);
                string LsOriginalSignname = System.IO.Path.GetFileName(LsSignPath);
                LsImgExtn = System.IO.Path.GetExtension(LsPath);
                LsSignExtn = System.IO.Path.GetExtension(LsSignPath);

                // The photo name keeps the uploaded file's extension. The target is the profile id
                // plus "_Photo" plus that extension, in the image folder.
                if (LsImgUrl != "default.png")
                {
                    LsImgName = LiProfileId.ToString() + "_Photo" + LsImgExtn;
                    LsLocalImgFile = LsPhotopath + LsImgName;
                    LsImgFromPath = LsPhotopath + LsImgUrl;
                }
                else
                {
                    // For the default image, the name to remove is built from the stored extension
                    // passed in, for example "42_Photo.png". Create passes an empty extension,
                    // giving "42_Photo".
                    LsImgName = LiProfileId.ToString() + "_Photo" + LsImgorg;

                    LsImgFromPath = LsPhotopath + LsImgName;
                }
                // The signature follows the same scheme with "_Sign" and the default name
                // "sign.png".
                if (LsSignUrl != "sign.png")
                {
                    LsSignName = LiProfileId.ToString() + "_Sign" + LsSignExtn;
                    LsSignToPath = LsPhotopath + LsSignName;
                    LsSignFromPath = LsPhotopath + LsSignUrl;
                }
                else
                {
                    LsSignName = LiProfileId.ToString() + "_Sign" + LsSignorg;
                    LsSignFromPath = LsPhotopath + LsSignName;
                }

                // The move happens only when source and target differ and both resolve inside the
                // image folder. Re-saving with an already renamed "42_Photo.jpg" therefore leaves
                // the file alone.
                if ((LsImgUrl != "default.png") && (LsLocalImgFile != LsImgFromPath) && IsInImageFolder(LsImgFromPath) && IsInImageFolder(LsLocalImgFile))
                {
                    // Copy with overwrite, then delete, acts as a move that replaces any earlier
                    // photo of the same name.
                    System.IO.File.Copy(LsImgFromPath, LsLocalImgFile, true);
                    System.IO.File.Delete(LsImgFromPath);
                }
                // Choosing the default image removes this profile's stored photo file; File.Delete
                // does not raise an error when that file does not exist.
                if (LsImgUrl == "default.png" && IsInImageFolder(LsImgFromPath))
                {
                    System.IO.File.Delete(LsImgFromPath);
                }

                if ((LsSignUrl != "sign.png") && (LsSignToPath != LsSignFromPath) && IsInImageFolder(LsSignFromPath) && IsInImageFolder(LsSignToPath))
                {
                    System.IO.File.Copy(LsSignFromPath, LsSignToPath, true);
                    System.IO.File.Delete(LsSignFromPath);
                }

                if (LsSignUrl == "sign.png" && IsInImageFolder(LsSignFromPath))
                {
                    System.IO.File.Delete(LsSignFromPath);
                }
               

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Tells whether a path resolves inside the image folder, by comparing full paths as
        /// prefixes without regard to case. With base "C:\img\", the path "C:\img\..\x.png"
        /// resolves to "C:\x.png" and is rejected.
        /// </summary>
        private bool IsInImageFolder(string LsFilePath)
        {
            // An empty base falls back to ".", which GetFullPath resolves against the process's
            // current directory.
            string LsBase = Path.GetFullPath(string.IsNullOrEmpty(LsImageServerPath) ? "." : LsImageServerPath);
            string LsFull = Path.GetFullPath(LsFilePath);
            return LsFull.StartsWith(LsBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Fetches the addresses of type ADDRESS_TYPE for PROFILE_ID and names the first table
        /// Address. If the result holds no table, that rename throws into the catch and the method
        /// returns false.
        /// </summary>
        public bool FetchAddress(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool RtnVal = false;

            SqlParameter[] MyParams = new SqlParameter[2];

            MyParams[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
            MyParams[0].Value = LiProfileID;

            MyParams[1] = new SqlParameter("@address_type", SqlDbType.NVarChar, 4);
            MyParams[1].Value = LsAddressType;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // The parameter array is passed as object values to a DataHelper overload that
                // takes the procedure name and no command type.
                object[] LoParamValues = MyParams;
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchAddress", LoParamValues);

                ds.Tables[0].TableName = "Address";
                   
                RtnVal = true;

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }

            return RtnVal;




        }

        /// <summary>
        /// Runs the gate check for MEMBER_ID at PROPERTY_ID and FACILITY_ID. It returns true only
        /// when the procedure's result row has an empty error_code. A status code always goes into
        /// CatchMessage, even when nothing was thrown: 700 for pass, the procedure's code for a
        /// refusal, 702 for no result row and 699 for no tables.
        /// </summary>
        public bool ValidateMember(string ConfigPath, ref DataSet ds, ref string LsMembername, ref string CatchMessage, ref string Reasons, ref string LsChekedinVal, ref string LsMemberID)
        {
            bool RtnVal = false;
            StringBuilder LsReturnMessage = new StringBuilder();
            try
            {

                // Reasons is cleared first, so a call that finds no row returns an empty reason
                // instead of the previous one.
                Reasons = "";
                SqlParameter[] MyParams = new SqlParameter[4];

                MyParams[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
                MyParams[0].Value = LsMemberId;

                MyParams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                MyParams[1].Value = LsPropertyId;

                MyParams[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 20);
                MyParams[2].Value = LsUserId;

                MyParams[3] = new SqlParameter("@facility_id", SqlDbType.NChar, 4);
                MyParams[3].Value = LsFacility_id;


                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_memberGateOperation", MyParams);

                if (ds.Tables.Count > 0)
                {
                    // With three or more tables, the result row is in table 1 and the guest charge
                    // row in table 2. With fewer tables, the result row is taken from the last
                    // table and the guest values are not touched.
                    if (ds.Tables.Count >= 3)
                    {
                        if (ds.Tables[1].Rows.Count > 0)
                        {
                            Reasons = ds.Tables[1].Rows[0]["reason"].ToString();
                            // An empty error_code means the member passed; any other value is
                            // passed back as the status code and RtnVal stays false.
                            if (ds.Tables[1].Rows[0]["error_code"].ToString() == "")
                            {
                                LsReturnMessage.Append("700");
                                RtnVal = true;
                            }
                            else
                            {
                                LsReturnMessage.Append(ds.Tables[1].Rows[0]["error_code"].ToString());
                            }
                            // Member id and name are returned for both passes and refusals, so the
                            // caller can show who was refused.
                            LsMemberID = Convert.ToString(ds.Tables[1].Rows[0]["member_id"]);
                            LsMembername = Convert.ToString(ds.Tables[1].Rows[0]["member_name"]);
                        }
                        else
                        {
                            LsReturnMessage.Append("702");
                        }
                        // A missing charge row leaves the checked-in flag and all six guest fields
                        // unchanged from earlier calls.
                        if (ds.Tables[2].Rows.Count > 0)
                        {
                            LsChekedinVal = Convert.ToString(ds.Tables[2].Rows[0]["cheked_in"]);
                            LsGuestAdultCharges = Convert.ToDouble(ds.Tables[2].Rows[0]["guest_adult_charges"]);
                            LsGuestYouthCharges = Convert.ToDouble(ds.Tables[2].Rows[0]["guest_youth_charges"]);
                            LsGuestChildCharges = Convert.ToDouble(ds.Tables[2].Rows[0]["guest_child_charges"]);
                            LsAdultAge = ds.Tables[2].Rows[0].IsNull("adult_age") ? 0 : Convert.ToInt32(ds.Tables[2].Rows[0]["adult_age"]);
                            LsYouthAge = ds.Tables[2].Rows[0].IsNull("youth_age") ? 0 : Convert.ToInt32(ds.Tables[2].Rows[0]["youth_age"]);
                            LsChildAge = ds.Tables[2].Rows[0].IsNull("child_age") ? 0 : Convert.ToInt32(ds.Tables[2].Rows[0]["child_age"]);
                        }
                    }

                    
                    else
                    {

                        // With exactly two tables, the last table is table 1, so the same row as
                        // in the first branch is read, but no guest data.
                        if (ds.Tables[ds.Tables.Count - 1].Rows.Count > 0)
                        {
                            Reasons = ds.Tables[ds.Tables.Count - 1].Rows[0]["reason"].ToString();
                            if (ds.Tables[ds.Tables.Count - 1].Rows[0]["error_code"].ToString() == "")
                            {
                                LsReturnMessage.Append("700");
                                RtnVal = true;
                            }
                            else
                            {
                                LsReturnMessage.Append(ds.Tables[ds.Tables.Count - 1].Rows[0]["error_code"].ToString());
                            }
                            LsMemberID = Convert.ToString(ds.Tables[ds.Tables.Count - 1].Rows[0]["member_id"]);
                            LsMembername = Convert.ToString(ds.Tables[ds.Tables.Count - 1].Rows[0]["member_name"]);
                        }
                        else
                        {
                            LsReturnMessage.Append("702");
                        }
                    }
                }
                else
                {
                    LsReturnMessage.Append("699");
                }
                // Status codes reach the caller through CatchMessage, which here carries 699, 700,
                // 702 or the procedure's code rather than only exception text.
                CatchMessage = LsReturnMessage.ToString();
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;

            }

            return RtnVal;
        }

        /// <summary>
        /// Lists members currently inside the club for a property, optionally narrowed to one
        /// facility, and names three tables. The LsUserId parameter hides the field of the same
        /// name, so the argument is what is sent.
        /// </summary>
        public bool FetchWhoisinClub(string ConfigPath, string LsPropertyid,string LsFacility,string LsUserId, ref DataSet ds, ref string CatchMessage)
        {

            bool RtnVal = false;
            

            SqlParameter[] MyParams = new SqlParameter[4];
            MyParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            MyParams[0].Value = LsPropertyid;

            MyParams[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            MyParams[1].Value = LsUserId;

            MyParams[2] = new SqlParameter("@facility_id", SqlDbType.NVarChar, 4);
            // An empty facility is sent as an empty string with flag "N"; any other value is sent
            // with flag "Y". The procedure uses the flag to decide whether to filter by facility.
            if (LsFacility != "")
            {
                MyParams[2].Value = LsFacility;
            }
            else
            {
                MyParams[2].Value = "";
            }
            MyParams[3] = new SqlParameter("@facility_flg", SqlDbType.NVarChar, 4);
            if (LsFacility != "")
            {
                MyParams[3].Value = "Y";
            }
            else
            {
                MyParams[3].Value = "N";
            }
            
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_whoisinclub", MyParams);

                // Callers read the tables by these names: members inside, the facility list, then
                // multiple check-in data.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "clubmemberlist";
                    ds.Tables[1].TableName = "facility";
                    ds.Tables[2].TableName = "multiple_checkin";
                    
                }

                RtnVal = true;

            }
            catch (Exception ex)
            {
                RtnVal = false;
                CatchMessage = ex.Message;

            }

            return RtnVal;

            




        }
         #endregion
       
       
        


   
    }
}
