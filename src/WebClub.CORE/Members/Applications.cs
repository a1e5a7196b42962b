/*
 * Holds one club membership application, for an individual or a corporate applicant, and moves it
 * between the caller and SQL Server stored procedures. Callers set the public properties and then
 * call a method. A Fetch method runs one procedure, renames the returned tables by position and
 * copies selected row values back into the same private fields. A write method (Create, Update,
 * CreateCorpApplication, UpdateCorpApplication or UpdateStatus) first validates the fields, turns
 * its argument arrays into XML strings kept in private fields, and then sends the fields and the
 * XML as procedure parameters. Each public method returns a bool and puts exception text in its
 * ref CatchMessage; the write methods also return validation or procedure codes in ReturnMessage.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using WebClub.DAL;
using System.IO;
using System.Text.RegularExpressions;

namespace WebClub.CORE.Members
{
    /// <summary>
    /// Instances are stateful, and every method reads and writes the same fields. A Fetch call
    /// overwrites many fields with row values, so fetching on an object before Create or Update
    /// changes what is later sent. Fields that a fetch does not touch keep whatever the caller or
    /// an earlier call left there.
    /// </summary>
    public class Applications
    {
        #region "global Variables"
        /// <summary>
        /// Profile key. Create and CreateCorpApplication read it back through an input-output
        /// parameter, and several fetches overwrite it from their rows. FetchProfileRecordsOnLoad
        /// reads the profile row only when this value is above zero. Update never exchanges it, so
        /// it must already belong to the application being saved.
        /// </summary>
        int LiProfileID;
        string LsName = string.Empty;
        string LsRef = string.Empty;
        string LsAppId = string.Empty;
        string LsFname = string.Empty;
        string LsLname = string.Empty;
        string LsMenuId = string.Empty;
        string LsUserId = string.Empty;
        string LsMemType = string.Empty;
        string LsMemCatID = string.Empty;
        /// <summary>
        /// Current status. FetchStatusList sends it as a filter. UpdateStatus sends the separate
        /// LsUpdatedStatusID field as the new status, so setting this field has no effect on a
        /// status change.
        /// </summary>
        string LsStatusID = string.Empty;
        string LsMemName = string.Empty;
        string LsPropertyName = string.Empty;
        string LsUpdatedStatusID = string.Empty;
        string LsCategoryName = string.Empty;
        /// <summary>
        /// Filled only by FetchCategoryCharges, from the def_curr column of its third table; the
        /// last row's value wins.
        /// </summary>
        string LsDefCurr = string.Empty;

        string LsClubCode = string.Empty;
        /// <summary>
        /// A parsed 1 January 1900 marks an unset date. Where a method compares a date field with
        /// it, that method sends DBNull instead of the date, and ValidateRecord treats the date as
        /// missing. Setting a date property back to this value is how a caller clears it.
        /// </summary>
        DateTime LdtDOB = Convert.ToDateTime("01Jan1900");
        DateTime LdtAnniv = Convert.ToDateTime("01Jan1900");
        string LsProfileType = string.Empty;
        string LsMemShipType = string.Empty;
        string LsMemStatus = string.Empty;
        string LsSalesmanid = string.Empty;
        string Lsprofiletype = string.Empty;
        string Lspostcode = string.Empty;
        DateTime LdtInCorpDt = Convert.ToDateTime("01Jan1900");
        string LsMobileNo = string.Empty;
        /// <summary>
        /// RenameImage joins this folder prefix to file names by plain string concatenation, so it
        /// needs a trailing directory separator. It is also the folder that IsInImageFolder checks
        /// every copy and delete against.
        /// </summary>
        string LsImageServerPath = string.Empty;
        string LsGeneralImageServerPath = string.Empty;
        string LsDefaultContactType = string.Empty;
        string LsTermId = string.Empty;
        string LsTitleID = string.Empty;
        string LsAddressType = string.Empty;
        string LsAddress_One = string.Empty;
        string LsAddress_Two = string.Empty;
        string LsAddress_Three = string.Empty;
        string LsCity = string.Empty;
        string LsState = string.Empty;
        string LsZipCode = string.Empty;
        string LsCountryCode = string.Empty;
        string LsCountryName = string.Empty;
        /// <summary>
        /// Backs both CONTACT_NO and CONTACTNO. FetchDialogRecordsOnLoad fills it from
        /// mobile_number, and Create, Update, ValidateRecord and the corporate writes read it.
        /// LsMobileNo is filled by other fetches, but no write method in this class sends it.
        /// </summary>
        string LsContactNo = string.Empty;
        string LsEmail = string.Empty;
        string LsCorp = string.Empty;
        string LsCorpName = string.Empty;
        string LsGender = string.Empty;
        string LsFatherName = string.Empty;
        DateTime LdtIntFromDate = Convert.ToDateTime("01Jan1900");
        DateTime ldtIntToDate = Convert.ToDateTime("01Jan1900");
        string LsMarStat = string.Empty;
        string LsNationality = string.Empty;
        string LsNationalityID = string.Empty;
        string LsOccupation = string.Empty;
        string LsOrg = string.Empty;
        string LsDesignation = string.Empty;
        double LdblAnnualInc;
        double LdblNetWorth;
        string LsImgUrl = string.Empty;
        string LsSignUrl = string.Empty;
        DateTime LdtApplDate = Convert.ToDateTime("01Jan1900");
        DateTime Ldtmember_start = Convert.ToDateTime("01Jan1900");
        string LsPreModeOfComm = string.Empty;
        string LsAcademicQual = string.Empty;
        /// <summary>
        /// Shared output of GenerateChargeXML and GenerateFeeCalculationParamXML. Whichever ran
        /// last decides what UpdateStatus, FetchFeesDetails, Create and Update send. Each of these
        /// callers regenerates it just before it builds its parameters, so a stale value from
        /// another call is never sent.
        /// </summary>
        string LsXMLParams = string.Empty;
        /// <summary>
        /// Written only by GenerateMembershipPropertyXML. It is read by CreateCorpApplication and
        /// UpdateCorpApplication, which send DBNull when it is blank.
        /// </summary>
        string LsXMLMembershipProp = string.Empty;
        /// <summary>
        /// Written by GenerateFeeDetailsParamXML for individual applications and by
        /// GenerateCorpFeeDetailsParamXML for corporate ones, whose rows carry an extra fx_code.
        /// Both write the same field, so the most recent generator's output is the one sent.
        /// </summary>
        string LsXMLFeeDetails = string.Empty;
        string LsSalesMan = string.Empty;
        string LsMemberId = string.Empty;
        string LsLastStatusId = string.Empty;
        string LsChainID = string.Empty;
        string LsPropertyId = string.Empty;
        /// <summary>
        /// Capability flags copied from the dialog fetches, with the last row winning. This class
        /// only stores these values and does not branch on them.
        /// </summary>
        string LsCapabilityFee = string.Empty;
        string LsCapabilityStatus = string.Empty;
        string LsCorphsfee = string.Empty;
        /// <summary>
        /// Set by FetchBrowserRecordsOnLoad from the first row of its fifth table. If that table is
        /// empty, the previous value stays.
        /// </summary>
        string LsHas_Code = string.Empty;
        string LsFlat_Label = string.Empty;
        string LsFlat_No = string.Empty;
        string LsCorporateID = string.Empty;
        string LsContact_no_type = string.Empty;
        string LsReligion = string.Empty;
        string LsReligionID = string.Empty;
        string LsHBStatus = string.Empty;
        string LsHBStatusID = string.Empty;
        string LsCategory = string.Empty;
        string LsCategoryID = string.Empty;
        string LsCarRegNo = string.Empty;

        /// <summary>
        /// Type and caption pairs for the configurable flat, religion, car registration and hb
        /// status inputs. FetchBrowserRecordsOnLoad fills them together from one configuration row.
        /// No method in this class fills the category pair.
        /// </summary>
        string LsFlatfieldtype = string.Empty;
        string LsReligionfieldtype = string.Empty;
        string LsCarregnofieldtype = string.Empty;
        string LsHbstatusfieldtype = string.Empty;
        string LsCategoryfieldtype = string.Empty;

        string LsReligion_Label = string.Empty;
        string LsCarregno_Label = string.Empty;
        string LsHbstatus_Label = string.Empty;
        string LsCategory_Label = string.Empty;

        /// <summary>
        /// GST values for corporate applications. FetchDialogCorpRecordsOnLoad loads them for a
        /// saved application. The corporate writes send the registration number, application number
        /// and state code. The state code goes out as NVarChar(2), so a longer value is truncated.
        /// </summary>
        string LsGSTinstall = string.Empty;
        string LsGSTregno = string.Empty;
        string LsGSTstatecode = string.Empty;
        string LsGSTappno = string.Empty;
        string LsGSTstatedesc = string.Empty;
        /// <summary>
        /// Billing and mailing address codes, loaded by the individual fetches and sent trimmed as
        /// NChar(4) by Create and Update.
        /// </summary>
        string LsBillingAddress = string.Empty;
        string LsMailingAddress = string.Empty;
        string LsUserDefinedXml = string.Empty;
        #endregion

        #region  "Public Properties"

        /// <summary>
        /// Create and Update read this property, not the field, when they decide whether to send
        /// DBNull. A null value makes Trim throw inside their outer try, so the save returns false
        /// with the exception text.
        /// </summary>
        public string USERDEFINED_XML
        {
            get { return LsUserDefinedXml; }
            set { LsUserDefinedXml = value; }
        }
        public int PROFILE_ID
        {
            get { return LiProfileID; }
            set { LiProfileID = value; }
        }
        /// <summary>
        /// Name filter used only by FetchBrowserList, sent as NVarChar(100).
        /// </summary>
        public string NAME
        {
            get { return LsName; }
            set { LsName = value; }
        }
        public string APPLICATION_NO
        {
            get { return LsAppId; }
            set { LsAppId = value; }
        }
        public string REFERENCE_NO
        {
            get { return LsRef; }
            set { LsRef = value; }
        }
        public string PROPERTY_NAME
        {
            get { return LsPropertyName; }
            set { LsPropertyName = value; }
        }
        /// <summary>
        /// Set by the status and charge fetches from their rows, with the last row winning. No
        /// method sends it.
        /// </summary>
        public string MEMBER_NAME
        {
            get { return LsMemName; }
            set { LsMemName = value; }
        }
        public string FIRST_NAME
        {
            get { return LsFname; }
            set { LsFname = value; }
        }
        public string LAST_NAME
        {
            get { return LsLname; }
            set { LsLname = value; }
        }
        public string MEMBER_TYPE
        {
            get { return LsMemType; }
            set { LsMemType = value; }
        }
        public string MEMBER_CATEGORY_ID
        {
            get { return LsMemCatID; }
            set { LsMemCatID = value; }
        }
        /// <summary>
        /// Set only by FetchCategoryCharges, together with MEMBER_CATEGORY_ID, from the same row.
        /// </summary>
        public string MEMBER_CATEGORY_NAME
        {
            get { return LsCategoryName; }
            set { LsCategoryName = value; }
        }
        public string STATUS_ID
        {
            get { return LsStatusID; }
            set { LsStatusID = value; }
        }
        public string MENU_ID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }
        public string USER_ID
        {
            get { return LsUserId; }
            set { LsUserId = value; }
        }
        public string DEFAULT_CURRENCY
        {
            get { return LsDefCurr; }
            set { LsDefCurr = value; }
        }
        public string PROFILE_TYPE
        {
            get { return LsProfileType; }
            set { LsProfileType = value; }
        }
        public string MEMBERSHIP_TYPE
        {
            get { return LsMemShipType; }
            set { LsMemShipType = value; }
        }
        public string MEMBER_STATUS
        {
            get { return LsMemStatus; }
            set { LsMemStatus = value; }
        }
        /// <summary>
        /// Shares its backing field with CONTACTNO, so setting either property changes both.
        /// </summary>
        public string CONTACT_NO
        {
            get { return LsContactNo; }
            set { LsContactNo = value; }
        }        
        /// <summary>
        /// Filled by FetchProfileRecordsOnLoad, FetchDialogCorpRecordsOnLoad and
        /// FetchPaymentsRecordsOnLoad. Saving uses CONTACT_NO instead, so a caller has to copy the
        /// number across before a write.
        /// </summary>
        public string MOBILE_NO
        {
            get { return LsMobileNo; }
            set { LsMobileNo = value; }
        }        
        public string CLUB_CODE
        {
            get { return LsClubCode; }
            set { LsClubCode = value; }
        }        
        public string SALESMAN_ID
        {
            get { return LsSalesmanid; }
            set { LsSalesmanid = value; }
        }
        public string POST_CODE
        {
            get { return Lspostcode; }
            set { Lspostcode = value; }
        }
        public DateTime INCORPORATION_DATE
        {
            get { return LdtInCorpDt; }
            set { LdtInCorpDt = value; }
        }
        /// <summary>
        /// Interview date range used as filters by FetchBrowserList. If a bound is left at the
        /// sentinel, DBNull is sent for it.
        /// </summary>
        public DateTime INT_FROM_DATE
        {
            get { return LdtIntFromDate; }
            set { LdtIntFromDate = value; }
        }
        public DateTime INT_TO_DATE
        {
            get { return ldtIntToDate; }
            set { ldtIntToDate = value; }
        }
        public string TERM_ID
        {
            get { return LsTermId; }
            set { LsTermId = value; }
        }
        public string CONTACT_NO_TYPE
        {
            get { return LsContact_no_type; }
            set { LsContact_no_type = value; }
        }
        public string BILLING_ADDRESS
        {
            get { return LsBillingAddress; }
            set { LsBillingAddress = value; }
        }
        public string MAILING_ADDRESS
        {
            get { return LsMailingAddress; }
            set { LsMailingAddress = value; }
        }
        /// <summary>
        /// Filled by FetchDialogCorpRecordsOnLoad with the contact_no_type_desc column of its
        /// second table; the last row wins.
        /// </summary>
        public string DEFAULT_CONTACT_TYPE
        {
            get { return LsDefaultContactType; }
            set { LsDefaultContactType = value; }
        }
        /// <summary>
        /// ValidateRecord requires this date for every write. Left at the sentinel, it adds code
        /// 038 and blocks the save. UpdateStatus also sends it as the status date.
        /// </summary>
        public DateTime APPLICATION_DATE
        {
            get { return LdtApplDate; }
            set { LdtApplDate = value; }
        }
        public DateTime MEMBER_START
        {
            get { return Ldtmember_start; }
            set { Ldtmember_start = value; }
        }
        public string TITLE_ID
        {
            get { return LsTitleID; }
            set { LsTitleID = value; }
        }
        public string ADDRESS_TYPE
        {
            get { return LsAddressType; }
            set { LsAddressType = value; }
        }
        public string ADDRESS_ONE
        {
            get { return LsAddress_One; }
            set { LsAddress_One = value; }
        }
        public string ADDRESS_TWO
        {
            get { return LsAddress_Two; }
            set { LsAddress_Two = value; }
        }
        public string ADDRESS_THREE
        {
            get { return LsAddress_Three; }
            set { LsAddress_Three = value; }
        }
        public string CITY
        {
            get { return LsCity; }
            set { LsCity = value; }
        }
        public string STATE
        {
            get { return LsState; }
            set { LsState = value; }
        }
        public string ZIPCODE
        {
            get { return LsZipCode; }
            set { LsZipCode = value; }
        }
        public string COUNTRY_CODE
        {
            get { return LsCountryCode; }
            set { LsCountryCode = value; }
        }
        public string COUNTRY_NAME
        {
            get { return LsCountryName; }
            set { LsCountryName = value; }
        }
        /// <summary>
        /// Same backing field as CONTACT_NO.
        /// </summary>
        public string CONTACTNO
        {
            get { return LsContactNo; }
            set { LsContactNo = value; }
        }
        public string EMAIL_ID
        {
            get { return LsEmail; }
            set { LsEmail = value; }
        }
        public string CORPORATE
        {
            get { return LsCorp; }
            set { LsCorp = value; }
        }
        public string CORPORATE_NAME
        {
            get { return LsCorpName; }
            set { LsCorpName = value; }
        }
        public string GENDER
        {
            get { return LsGender; }
            set { LsGender = value; }
        }
        public string FATHER_NAME
        {
            get { return LsFatherName; }
            set { LsFatherName = value; }
        }
        public string MARITIAL_STATUS
        {
            get { return LsMarStat; }
            set { LsMarStat = value; }
        }
        public string NATIONALITY
        {
            get { return LsNationality; }
            set { LsNationality = value; }
        }
        public string NATIONALITY_ID
        {
            get { return LsNationalityID; }
            set { LsNationalityID = value; }
        }
        public string OCCUPATION
        {
            get { return LsOccupation; }
            set { LsOccupation = value; }
        }
        /// <summary>
        /// Required for individual applications: the sentinel adds code 378, and a date after today
        /// adds code 162.
        /// </summary>
        public DateTime DATE_OF_BIRTH
        {
            get { return LdtDOB; }
            set { LdtDOB = value; }
        }
        /// <summary>
        /// Checked only when both this date and the birth date are set. It must then not be after
        /// today, and it must fall strictly after the birth date.
        /// </summary>
        public DateTime DATE_OF_ANNIVERSARY
        {
            get { return LdtAnniv; }
            set { LdtAnniv = value; }
        }
        public string ORGANISATION
        {
            get { return LsOrg; }
            set { LsOrg = value; }
        }
        public string DESIGNATION
        {
            get { return LsDesignation; }
            set { LsDesignation = value; }
        }
        public double ANNUAL_INCOME
        {
            get { return LdblAnnualInc; }
            set { LdblAnnualInc = value; }
        }
        public double NET_WORTH
        {
            get { return LdblNetWorth; }
            set { LdblNetWorth = value; }
        }
        /// <summary>
        /// File name relative to IMAGE_SERVER_PATH. The value default.png switches RenameImage from
        /// renaming to deleting the profile's stored photo.
        /// </summary>
        public string IMAGE_URL
        {
            get { return LsImgUrl; }
            set { LsImgUrl = value; }
        }
        /// <summary>
        /// Signature file name relative to IMAGE_SERVER_PATH. The value sign.png makes RenameImage
        /// delete the profile's stored signature instead of renaming an upload.
        /// </summary>
        public string SIGNATURE_URL
        {
            get { return LsSignUrl; }
            set { LsSignUrl = value; }
        }
        public string PRE_MODE_COMMUNICATION
        {
            get { return LsPreModeOfComm; }
            set { LsPreModeOfComm = value; }
        }
        public string LAST_ACADEMIC_QUALIFICATION
        {
            get { return LsAcademicQual; }
            set { LsAcademicQual = value; }
        }
        public string UPDATED_STATUS_ID
        {
            get { return LsUpdatedStatusID; }
            set { LsUpdatedStatusID = value; }
        }
        public string SALES_MAN
        {
            get { return LsSalesMan; }
            set { LsSalesMan = value; }
        }
        /// <summary>
        /// Must end with a directory separator, because RenameImage appends file names to it
        /// directly.
        /// </summary>
        public string IMAGE_SERVER_PATH
        {
            get { return LsImageServerPath; }
            set { LsImageServerPath = value; }
        }
        public string GENERAL_IMAGE_SERVER_PATH
        {
            get { return LsGeneralImageServerPath; }
            set { LsGeneralImageServerPath = value; }
        }
        public string MEMBER_ID
        {
            get { return LsMemberId; }
            set { LsMemberId = value; }
        }
        public string LAST_STATUS_ID
        {
            get { return LsLastStatusId; }
            set { LsLastStatusId = value; }
        }
        public string CHAIN_ID
        {
            get { return LsChainID; }
            set { LsChainID = value; }
        }
        public string PROPERTY_ID
        {
            get { return LsPropertyId; }
            set { LsPropertyId = value; }
        }
        public string CAPABILITY_FEE
        {
            get { return LsCapabilityFee; }
            set { LsCapabilityFee = value; }
        }
        public string CAPABILITY_STATUS_CHANGE
        {
            get { return LsCapabilityStatus; }
            set { LsCapabilityStatus = value; }
        }
        public string CORPHS_FEE_PAY
        {
            get { return LsCorphsfee; }
            set { LsCorphsfee = value; }
        }
        public string HAS_CODE
        {
            get { return LsHas_Code; }
            set { LsHas_Code = value; }
        }
        public string FLAT_LABEL
        {
            get { return LsFlat_Label; }
            set { LsFlat_Label = value; }
        }
        public string FLAT_NO
        {
            get { return LsFlat_No; }
            set { LsFlat_No = value; }
        }
        public string CORPORATEID
        {
            get { return LsCorporateID; }
            set { LsCorporateID = value; }
        }

        public string RELIGION
        {
            get { return LsReligion; }
            set { LsReligion = value; }
        }
        public string RELIGION_ID
        {
            get { return LsReligionID; }
            set { LsReligionID = value; }
        }
        public string HB_STATUS
        {
            get { return LsHBStatus; }
            set { LsHBStatus = value; }
        }
        public string HB_STATUS_ID
        {
            get { return LsHBStatusID; }
            set { LsHBStatusID = value; }
        }
        public string CATEGORY
        {
            get { return LsCategory; }
            set { LsCategory = value; }
        }
        public string CATEGORY_ID
        {
            get { return LsCategoryID; }
            set { LsCategoryID = value; }
        }
        public string CARREGNO
        {
            get { return LsCarRegNo; }
            set { LsCarRegNo = value; }
        }
        public string FLAT_FIELD_TYPE
        {
            get { return LsFlatfieldtype; }
            set { LsFlatfieldtype = value; }
        }
        public string RELIGION_FIELD_TYPE
        {
            get { return LsReligionfieldtype; }
            set { LsReligionfieldtype = value; }
        }
        public string CARREGNO_FIELD_TYPE
        {
            get { return LsCarregnofieldtype; }
            set { LsCarregnofieldtype = value; }
        }
        public string HBSTATUS_FIELD_TYPE
        {
            get { return LsHbstatusfieldtype; }
            set { LsHbstatusfieldtype = value; }
        }
        public string CATEGORY_FIELD_TYPE
        {
            get { return LsCategoryfieldtype; }
            set { LsCategoryfieldtype = value; }
        }
        public string RELIGION_LABEL
        {
            get { return LsReligion_Label; }
            set { LsReligion_Label = value; }
        }
        public string CARREGNO_LABEL
        {
            get { return LsCarregno_Label; }
            set { LsCarregno_Label = value; }
        }
        public string HBSTATUS_LABEL
        {
            get { return LsHbstatus_Label; }
            set { LsHbstatus_Label = value; }
        }
        public string CATEGORY_LABEL
        {
            get { return LsCategory_Label; }
            set { LsCategory_Label = value; }
        }
        /// <summary>
        /// Set only by FetchDialogCorpRecordsOnLoad, from the first row of its seventh table.
        /// </summary>
        public string GST_INSTALL
        {
            get { return LsGSTinstall; }
            set { LsGSTinstall = value; }
        }
        public string GST_REGNO
        {
            get { return LsGSTregno; }
            set { LsGSTregno = value; }
        }
        public string GST_STATECODE
        {
            get { return LsGSTstatecode; }
            set { LsGSTstatecode = value; }
        }
        public string GST_APPNO
        {
            get { return LsGSTappno; }
            set { LsGSTappno = value; }
        }
        public string GST_STATE_DESCRIPTION
        {
            get { return LsGSTstatedesc; }
            set { LsGSTstatedesc = value; }
        }
        #endregion

        #region "Browser"

        /// <summary>
        /// Loads the application browser's lookups and the per-club field configuration in one
        /// procedure call. Tables 0 to 3 are renamed so the caller can bind them by name. Table 4
        /// supplies has_code, and table 5 supplies the type and caption of the optional flat,
        /// religion, car registration and hb status inputs, copied into fields from its first row.
        /// </summary>
        public bool FetchBrowserRecordsOnLoad(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            // Declared NVarChar(5), so SqlParameter truncates a longer property id to five
            // characters before it is sent.
            SqlParameter[] objSQLParam ={
						new SqlParameter("@property_id", SqlDbType.NVarChar,5)};
            objSQLParam[0].Value = LsPropertyID;

            try
            {
                // Lazy setup of a shared static value. Only a call that finds the connection
                // string empty reads it from ConfigPath, and later calls from any method reuse it.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationbrwonload", objSQLParam);
                // Table names are assigned by position, so the procedure's result order acts as a
                // contract. If the SELECTs are reordered, the names land on the wrong data.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "profile";
                    ds.Tables[1].TableName = "membershiptypes";
                    ds.Tables[2].TableName = "appstatus";
                    ds.Tables[3].TableName = "club";
                }
                // Tables 4 and 5 are read outside the count check. If the procedure returns fewer
                // than six tables, the indexer throws, the catch stores the message and the method
                // returns false, even though ds already holds the data.
                if(ds.Tables[4].Rows.Count > 0)
                {
                    LsHas_Code =Convert.ToString(ds.Tables[4].Rows[0]["has_code"]);
                }

                // Only the first row counts. An empty table leaves the previous types and captions
                // in the fields.
                if (ds.Tables[5].Rows.Count > 0)
                {
                    LsFlatfieldtype = Convert.ToString(ds.Tables[5].Rows[0]["flat_type"]);
                    LsFlat_Label = Convert.ToString(ds.Tables[5].Rows[0]["flat_caption"]);
                    LsReligionfieldtype = Convert.ToString(ds.Tables[5].Rows[0]["religion_type"]);
                    LsReligion_Label = Convert.ToString(ds.Tables[5].Rows[0]["religion_caption"]);
                    LsCarregnofieldtype = Convert.ToString(ds.Tables[5].Rows[0]["carno_type"]);
                    LsCarregno_Label = Convert.ToString(ds.Tables[5].Rows[0]["carno_caption"]);
                    LsHbstatusfieldtype = Convert.ToString(ds.Tables[5].Rows[0]["hbstatus_type"]);
                    LsHbstatus_Label = Convert.ToString(ds.Tables[5].Rows[0]["hbstatus_caption"]);
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }
        /// <summary>
        /// Searches applications using filters held in fields and returns one table named
        /// BrowserList. Blank text filters go out as empty strings, not DBNull, so the procedure
        /// decides whether an empty filter matches everything. Only the two interview dates are
        /// turned into DBNull.
        /// </summary>
        public bool FetchBrowserList(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@name", SqlDbType.NVarChar,100),
                        new SqlParameter("@contactno",SqlDbType.NVarChar,30),
                        new SqlParameter("@applicationno",SqlDbType.NVarChar,20),
                        new SqlParameter("@emailid",SqlDbType.NChar,30),
                        new SqlParameter("@profile_type",SqlDbType.NVarChar,4),
                        new SqlParameter("@propertyid",SqlDbType.NChar,5),
                        new SqlParameter("@membership_type",SqlDbType.NVarChar,50),
                        new SqlParameter("@status_id",SqlDbType.NVarChar,4),
                        new SqlParameter("@Organisation",SqlDbType.NChar,50),
                        new SqlParameter("@interviewfromdate", SqlDbType.DateTime),
                        new SqlParameter("@interviewtodate", SqlDbType.DateTime),
                        new SqlParameter("@server_name", SqlDbType.NVarChar,40),
                        new SqlParameter("@term_id", SqlDbType.NVarChar,50),
                        new SqlParameter("@flat_code", SqlDbType.NVarChar,255),
                        new SqlParameter("@flat_no",SqlDbType.NVarChar,4000)
                        };
            // Values are matched to parameters by index, so this order must follow the array
            // above. Index 2 takes LsRef, so the application number filter comes from
            // REFERENCE_NO, not from APPLICATION_NO.
            objSQLParam[0].Value = LsName;
            objSQLParam[1].Value = LsContactNo;
            objSQLParam[2].Value = LsRef;
            objSQLParam[3].Value = LsEmail;
            objSQLParam[4].Value = LsProfileType;
            objSQLParam[5].Value = LsPropertyID;
            objSQLParam[6].Value = LsMemShipType;
            // The status filter comes from MEMBER_STATUS, not STATUS_ID.
            objSQLParam[7].Value = LsMemStatus;
            objSQLParam[8].Value = LsOrg;

            // Compared with 1 January 1900 written with spaces. An unset bound becomes DBNull,
            // which leaves that end of the interview range open for the procedure.
            if (LdtIntFromDate == Convert.ToDateTime("01 Jan 1900"))
            {
                objSQLParam[9].Value = System.DBNull.Value;
            }
            else
            {
                objSQLParam[9].Value = LdtIntFromDate;
            }

            if (ldtIntToDate == Convert.ToDateTime("01 Jan 1900"))
            {
                objSQLParam[10].Value = System.DBNull.Value;
            }
            else
            {
                objSQLParam[10].Value = ldtIntToDate;
            }

            objSQLParam[11].Value = LsChainID;
            objSQLParam[12].Value = LsTermId;
            // A fixed flat code goes with every search, and LsFlat_No supplies the value matched
            // against it.
            objSQLParam[13].Value = "FTNO";
            objSQLParam[14].Value = LsFlat_No;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // Uses the DataHelper overload without a CommandType. How that overload runs the
                // name is decided inside DataHelper.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_memberappl_fetchbrwrecords", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                }
                // ReturnMessage is never assigned in this method, so it keeps the caller's value.
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }
        #endregion

        #region "UpdateStatus"
        /// <summary>
        /// Loads per-property status for the application in LsRef. Table 0 is returned as
        /// PropertyStatus, and the name column of table 1 goes to MEMBER_NAME, with the last row
        /// winning.
        /// </summary>
        public bool FetchPropertyStatus(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10)};
            objSQLParam[0].Value = LsRef;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_memberappl_fetchpropertystatus", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropertyStatus";
                    // Table 1 is used without its own count check. If only one table comes back,
                    // this loop throws and the method returns false with ds already assigned.
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        LsMemName = Convert.ToString(dr["name"]);
                    }
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }
        /// <summary>
        /// Loads the status choices for one property, starting from the status in LsStatusID. The
        /// member and property names come from table 0 and are stored in fields, and table 1 is
        /// renamed StatusList for binding.
        /// </summary>
        public bool FetchStatusList(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10),
                        new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                        new SqlParameter("@status_id",SqlDbType.NChar,3)
						};
            objSQLParam[0].Value = LsRef;
            objSQLParam[1].Value = PropertyID;
            // @status_id is declared NChar(3) here, while UpdateStatus sends its status as
            // NVarChar(4). A four-character value is truncated to three characters in this call.
            objSQLParam[2].Value = LsStatusID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_memberappl_fetchstatuslist", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    // With several rows, the last row's name and property remain in the fields.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        LsMemName = Convert.ToString(dr["name"]);
                        LsPropertyName = Convert.ToString(dr["property"]);
                    }
                    ds.Tables[1].TableName = "StatusList";
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }
        /// <summary>
        /// Loads the charges for an application's category at one property. Table 0 gives the
        /// member name, property, category id and description, table 1 becomes Charges, and table 2
        /// supplies the default currency. For tables 0 and 2, the last row's values stay in the
        /// fields.
        /// </summary>
        public bool FetchCategoryCharges(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10),
                        new SqlParameter("@property_id", SqlDbType.NVarChar, 5)					
						};
            objSQLParam[0].Value = LsRef;
            objSQLParam[1].Value = PropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_memberappl_fetchcatgeorycharges", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        LsMemName = Convert.ToString(dr["name"]);
                        LsPropertyName = Convert.ToString(dr["property"]);
                        LsMemCatID = Convert.ToString(dr["member_category_id"]);
                        LsCategoryName = Convert.ToString(dr["member_category_desc"]);
                    }
                    // Tables 1 and 2 are used without a count of their own. A result with a single
                    // table throws here, and the method returns false.
                    ds.Tables[1].TableName = "Charges";
                    foreach (DataRow dr in ds.Tables[2].Rows)
                    {
                        LsDefCurr = Convert.ToString(dr["def_curr"]);
                    }
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }
        public bool UpdateStatus(string ConfigPath, string LsPropertyID, Charges[] ArgsObjCharge, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbStatus = false;
            try
            {
                // GenerateChargeXML returns true for an empty charge array or a blank first code.
                // In that case the status change still runs, with an empty XML string.
                if (GenerateChargeXML(ArgsObjCharge, ref ReturnMessage))
                {
                    SqlParameter[] objSQLParam ={
                        new SqlParameter("@application_ref",SqlDbType.NVarChar,10),
						new SqlParameter("@statusid", SqlDbType.NVarChar,4),
                        new SqlParameter("@remarks", SqlDbType.NVarChar, 500),
                        new SqlParameter("@status_date",SqlDbType.DateTime),
                        new SqlParameter("@effective_date",SqlDbType.DateTime),
                        new SqlParameter("@paymentMode_id",SqlDbType.NVarChar,4),
                        new SqlParameter("@transaction_no",SqlDbType.NVarChar,100),
                        new SqlParameter("@chequeDate",SqlDbType.DateTime),
                        new SqlParameter("@memberid",SqlDbType.NVarChar,10),
                        new SqlParameter("@message",SqlDbType.NVarChar,255),
                        new SqlParameter("@membership_no",SqlDbType.NVarChar,20),
                        new SqlParameter("@return_value",SqlDbType.Int),
                        new SqlParameter("@member_id",SqlDbType.BigInt),
                        new SqlParameter("@bank_receipt_number",SqlDbType.NVarChar,15),
                        new SqlParameter("@online_payment_yn",SqlDbType.NChar,1),
                        new SqlParameter("@xml_status_fee_details",SqlDbType.NText),
                        new SqlParameter("@userid",SqlDbType.NVarChar,4),
                        new SqlParameter("menu_id",SqlDbType.NVarChar,10),
                        new SqlParameter("@realized_check",SqlDbType.NChar,1),
                        new SqlParameter("@old_reference_no",SqlDbType.NVarChar,10)
                        
						};
                    objSQLParam[0].Value = LsRef;
                    objSQLParam[1].Value = LsUpdatedStatusID;

                    // Remarks, transaction number, member id and bank receipt number are always
                    // sent as empty strings from here, and the cheque date as DBNull.
                    objSQLParam[2].Value = "";

                    // The status date is taken from the application date field. An unset date
                    // sends DBNull, so the procedure chooses the date.
                    if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                    {
                        objSQLParam[3].Value = System.DBNull.Value;
                    }
                    else
                    {
                        objSQLParam[3].Value = LdtApplDate;
                    }
                    // The effective date comes from MEMBER_START and follows the same DBNull rule.
                    if (Ldtmember_start == Convert.ToDateTime("01Jan1900"))
                    {
                        objSQLParam[4].Value = System.DBNull.Value;
                    }
                    else
                    {
                        objSQLParam[4].Value = Ldtmember_start;
                    }
                    // Payment mode is fixed to CA here, and the online payment flag below to N,
                    // for every status change made through this class.
                    objSQLParam[5].Value = "CA";
                    objSQLParam[6].Value = "";
                    objSQLParam[7].Value = System.DBNull.Value;
                    objSQLParam[8].Value = "";

                    // Four outputs: message, membership number, return value and member id. Only
                    // the message and the return value are read back after the call.
                    objSQLParam[9].Direction = ParameterDirection.Output;
                    objSQLParam[10].Direction = ParameterDirection.Output;
                    objSQLParam[11].Value = 0;
                    objSQLParam[11].Direction = ParameterDirection.Output;
                    objSQLParam[12].Value = 0;
                    objSQLParam[12].Direction = ParameterDirection.Output;
                    objSQLParam[13].Value = "";
                    objSQLParam[14].Value = "N";
                    // @xml_status_fee_details receives the charge XML just built, including an
                    // empty string when there were no charges.
                    objSQLParam[15].Value = LsXMLParams;
                    objSQLParam[16].Value = LsUserId;
                    objSQLParam[17].Value = LsMenuId;
                    objSQLParam[18].Value = "";//checkbox status

                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_memberappl_updatestatus", objSQLParam);
                        // If @return_value comes back as DBNull, Convert.ToInt32 throws. The inner
                        // catch then reports the exception text and the method returns false.
                        if (Convert.ToInt32(objSQLParam[11].Value) == 1)
                        {
                            LbStatus = true;
                        }
                        else
                        {
                            LbStatus = false;
                        }
                        // Reached only when the call itself did not throw, so a failing status
                        // change still returns the procedure's message here.
                        ReturnMessage = Convert.ToString(objSQLParam[9].Value);
                    }
                    catch (Exception ex)
                    {
                        // The inner catch covers only the database call. The outer catch covers
                        // XML generation and parameter setup.
                        LbStatus = false;
                        CatchMessage = ex.Message;
                    }
                }
                else
                {
                    LbStatus = false;
                }
            }

            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }

        /// <summary>
        /// Builds &lt;main&gt;&lt;charges&gt; with one &lt;row&gt; per charge: code and remarks in
        /// CDATA, both amounts as Convert.ToString text, and a 1-based row_id. For example, two
        /// charges give rows with row_id 1 and 2. A null array, null element, or null code or
        /// remarks throws, is caught, and returns false with the exception message.
        /// </summary>
        private bool GenerateChargeXML(Charges[] ArgsObjCharge, ref string LsReturnMessage)
        {
            System.Text.StringBuilder lsbuildxml = new System.Text.StringBuilder();
            bool LbStatus = true;
            try
            {
                // Only the first charge's code is checked. When it is blank, no rows are written
                // at all. When it is present, later rows are written even if their codes are
                // blank.
                if (ArgsObjCharge.Length > 0 && ArgsObjCharge[0].CHARGE_CODE.Trim() != string.Empty)
                {
                    lsbuildxml.Append("<main><charges>");
                    for (int i = 0; i < ArgsObjCharge.Length; i++)
                    {
                        lsbuildxml.Append("<row>");
                        lsbuildxml.Append("<charge_code><![CDATA[" + ArgsObjCharge[i].CHARGE_CODE.Trim() + "]]></charge_code>");
                        lsbuildxml.Append("<charge_amount>" + Convert.ToString(ArgsObjCharge[i].CHARGE_AMOUNT) + "</charge_amount>");
                        lsbuildxml.Append("<amount>" + Convert.ToString(ArgsObjCharge[i].PAID_AMOUNT) + "</amount>");
                        lsbuildxml.Append("<remarks><![CDATA[" + ArgsObjCharge[i].REMARKS.Trim() + "]]></remarks>");
                        lsbuildxml.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        lsbuildxml.Append("</row>");
                    }
                    lsbuildxml.Append("</charges></main>");
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbStatus = false;
            }
            // Stored on every path, so a failed call also replaces the previous XML. UpdateStatus
            // stops on the false result before it sends anything.
            LsXMLParams = lsbuildxml.ToString().Trim();
            return LbStatus;
        }
        #endregion

        #region "New & Edit Application"

        /// <summary>
        /// Calculates fees for the chosen property and membership type pairs.
        /// GenerateFeeCalculationParamXML turns the pairs into LsXMLParams. If it fails, its code
        /// (017, 018 or 019) or the exception text lands in CatchMessage and the procedure is not
        /// called. The result has PropertyWiseFees and TotalAmount tables.
        /// </summary>
        public bool FetchFeesDetails(string ConfigPath, FeeCalculationParams[] ArgsObj, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            try
            {
                if (GenerateFeeCalculationParamXML(ArgsObj, ref CatchMessage))
                {
                    SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10),
                        new SqlParameter("@xml_params",SqlDbType.NText),
                        new SqlParameter("@c_prop_id", SqlDbType.NVarChar,5),
                        new SqlParameter("@member_start", SqlDbType.DateTime),
                        };
                    objSQLParam[0].Value = LsRef;
                    objSQLParam[1].Value = LsXMLParams;
                    // LsChainID is sent as @c_prop_id in this call.
                    objSQLParam[2].Value = LsChainID;
                    if (Ldtmember_start == Convert.ToDateTime("01Jan1900"))
                    {
                        objSQLParam[3].Value = System.DBNull.Value;
                    }
                    else
                    {
                        objSQLParam[3].Value = Ldtmember_start;
                    }
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_application_fetchFeeclubwise", objSQLParam);
                    if (ds.Tables.Count > 0)
                    {
                        ds.Tables[0].TableName = "PropertyWiseFees";
                        // Table 1 is named by position without its own count check. A result with
                        // a single table throws here, and the method returns false.
                        ds.Tables[1].TableName = "TotalAmount";
                    }
                    // LbStatus stays false when generation fails, because this line sits inside
                    // the success branch.
                    LbStatus = true;
                }
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }

        /// <summary>
        /// Lists the clubs linked to a corporate profile. The profile comes from LiProfileID and
        /// the property from LsChainID, and the single table is renamed clublist.
        /// </summary>
        public bool FetchCorpPropertyDetails(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;

            try
            {
                SqlParameter[] objSQLParam ={
						new SqlParameter("@profile_id", SqlDbType.Int),
                        new SqlParameter("@property_id",SqlDbType.NChar,5)};
                objSQLParam[0].Value = LiProfileID;
                objSQLParam[1].Value = LsChainID;

                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_selcorpproperty", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "clublist";
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }

        /// <summary>
        /// Loads the lookups for a profile form and, for an existing profile, copies the profile
        /// row into the fields. callfrom picks the columns: IAPPL reads the full individual row,
        /// including dates, image names and billing and mailing codes. CAPPL reads the same row
        /// without those. Any other value reads no profile row. Table 5 supplies the corporate link
        /// whenever the profile id is above zero.
        /// </summary>
        public bool FetchProfileRecordsOnLoad(string ConfigPath, string LsPropertyid, string callfrom ,ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@profile_id", SqlDbType.Int),
                        new SqlParameter("@userid",SqlDbType.NVarChar,4),
                        new SqlParameter("@property_id", SqlDbType.NVarChar,5),
                        new SqlParameter("@call_from", SqlDbType.NVarChar,5),
                        new SqlParameter("@term_id", SqlDbType.NVarChar,50)};
            objSQLParam[0].Value = LiProfileID;
            objSQLParam[1].Value = LsUserId;
            objSQLParam[2].Value = LsPropertyid;
            objSQLParam[3].Value = callfrom;
            objSQLParam[4].Value = LsTermId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_ProfileDetailsonload", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Title";
                    ds.Tables[1].TableName = "AddressType";
                    ds.Tables[2].TableName = "Marital";
                    ds.Tables[3].TableName = "Occupation";

                    // A profile id of zero or below means a new profile, so only the four lookup
                    // tables are named and no field changes.
                    if (LiProfileID > 0)
                    {
                        if (callfrom == "IAPPL")
                        {
                            foreach (DataRow dr in ds.Tables[4].Rows)
                            {
                                // The profile id itself is overwritten from the row. With several
                                // rows, the last row's values remain.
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
                                // Convert.ToDateTime throws on a DBNull birthday or anniversary.
                                // The method then returns false, with the fields above already
                                // assigned from this row.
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


                                LsFlat_No = Convert.ToString(dr["flat_no"]);
                                LsReligion = Convert.ToString(dr["religion"]);
                                LsHBStatus = Convert.ToString(dr["hb_status"]);
                                LsCarRegNo = Convert.ToString(dr["car_reg_no"]);
                                LsCategory = Convert.ToString(dr["category"]);
                                LsBillingAddress = Convert.ToString(dr["billing_address"]);
                                LsMailingAddress = Convert.ToString(dr["mailing_address"]);
                            }

                        }
                        else if(callfrom == "CAPPL")
                        {
                            // The CAPPL branch does not touch birthday, anniversary, image and
                            // signature names, or billing and mailing codes. Earlier values on
                            // this object survive into a later save.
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


                                LsFlat_No = Convert.ToString(dr["flat_no"]);
                                LsReligion = Convert.ToString(dr["religion"]);
                                LsHBStatus = Convert.ToString(dr["hb_status"]);
                                LsCarRegNo = Convert.ToString(dr["car_reg_no"]);
                                LsCategory = Convert.ToString(dr["category"]);
                            }
                        }

                        // Corporate link for the profile, with the last row winning. With no rows,
                        // the previous CORPORATE and CORPORATE_NAME values stay.
                        foreach (DataRow dr in ds.Tables[5].Rows)
                        {
                            LsCorpName = Convert.ToString(dr["name_last"]);
                            LsCorp = Convert.ToString(dr["profile_id"]);
                        }
                    }
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }
        /// <summary>
        /// Loads what the individual application dialog needs. Tables 0 to 3, 9, 11, 12 and 14 are
        /// named in both modes. With a reference, it copies the application row from table 4, the
        /// corporate link from table 6 and capability flags from tables 7 and 8. Without one, it
        /// names the club, default nationality and default contact tables. The fixed indexes need
        /// at least fifteen tables, otherwise the catch returns false.
        /// </summary>
        public bool FetchDialogRecordsOnLoad(string ConfigPath, string LsPropertyid, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10),
                        new SqlParameter("@userid",SqlDbType.NVarChar,4),
                        new SqlParameter("@property_id", SqlDbType.NVarChar,5),
                        new SqlParameter("@term_id", SqlDbType.NVarChar,50)
                        };
            objSQLParam[0].Value = LsRef;
            objSQLParam[1].Value = LsUserId;
            objSQLParam[2].Value = LsPropertyid;
            objSQLParam[3].Value = LsTermId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationdlgonload", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Title";
                    ds.Tables[1].TableName = "AddressType";
                    ds.Tables[2].TableName = "Marital";
                    ds.Tables[3].TableName = "Occupation";
                    ds.Tables[9].TableName = "LockInfo";
                    ds.Tables[11].TableName = "UserDefinedField";
                    ds.Tables[12].TableName = "BillingAndMailing";
                    ds.Tables[14].TableName = "MembershipType"; 

                    // A blank reference means a new application, and the procedure returns a
                    // different layout for tables 4 to 6.
                    if (LsRef.Trim() != string.Empty)
                    {
                        ds.Tables[5].TableName = "clublist";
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
                            // mobile_number is loaded into LsContactNo, which Create, Update and
                            // ValidateRecord use. An edited application therefore carries its
                            // number through CONTACT_NO, not MOBILE_NO.
                            LsContactNo = Convert.ToString(dr["mobile_number"]);
                            LsEmail = Convert.ToString(dr["preferred_email_id"]);
                            // Only this fetch trims the communication mode. Create trims it again
                            // on save, while Update sends it as loaded into a Char(1) parameter.
                            LsPreModeOfComm = Convert.ToString(dr["preferred_comm_mode"]).Trim();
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
                            // The application date and member start come back here, so a later
                            // Update passes the application date check without the caller setting
                            // it. A DBNull in either column makes the fetch fail.
                            LdtApplDate = Convert.ToDateTime(dr["application_date"]);
                            Ldtmember_start = Convert.ToDateTime(dr["member_start"]);

                            LsFlat_No = Convert.ToString(dr["flat_no"]);
                            LsContact_no_type = Convert.ToString(dr["contact_no_type"]);
                            LsReligion = Convert.ToString(dr["religion"]);
                            LsHBStatus = Convert.ToString(dr["hb_status"]);
                            LsCarRegNo = Convert.ToString(dr["car_reg_no"]);
                            LsCategory = Convert.ToString(dr["category"]);
                            LsBillingAddress = Convert.ToString(dr["billing_address"]);
                            LsMailingAddress = Convert.ToString(dr["mailing_address"]);
                        }

                        // Corporate link for the application, with the last row winning. The two
                        // capability tables that follow work the same way.
                        foreach (DataRow dr in ds.Tables[6].Rows)
                        {
                            LsCorpName = Convert.ToString(dr["name_last"]);
                            LsCorp = Convert.ToString(dr["profile_id"]);
                        }

                        foreach (DataRow dr in ds.Tables[7].Rows)
                        {
                            LsCapabilityFee = Convert.ToString(dr["feecapability"]);
                        }

                        foreach (DataRow dr in ds.Tables[8].Rows)
                        {
                            LsCapabilityStatus = Convert.ToString(dr["statuschangecapability"]);
                        }
                    }
                    else
                    {
                        // New-application layout: tables 4 to 6 hold clubs, default nationality
                        // and default contact number for the caller. No fields are filled in this
                        // branch.
                        ds.Tables[4].TableName = "clublist";
                        ds.Tables[5].TableName = "defaultnation";
                        ds.Tables[6].TableName = "defaultcontactno";
                    } 
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }
        /// <summary>
        /// Loads the corporate application dialog. Table 0 becomes AddressType, and table 1 gives
        /// the default contact type. Table 2 holds either the saved application row or, for a new
        /// application, the default country and nationality. Tables 3 to 5 give capability flags,
        /// and table 6 tells whether GST is installed.
        /// </summary>
        public bool FetchDialogCorpRecordsOnLoad(string ConfigPath, string LspropertyId, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10),
                        new SqlParameter("@userid",SqlDbType.NVarChar,4),
                        new SqlParameter("@propertyid",SqlDbType.NChar,5),
                        new SqlParameter("@term_id", SqlDbType.NVarChar,50)
                        };
            objSQLParam[0].Value = LsRef;
            objSQLParam[1].Value = LsUserId;
            objSQLParam[2].Value = LspropertyId;
            objSQLParam[3].Value = LsTermId;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_corpappl_applicationdlgonload", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "AddressType";
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        LsDefaultContactType = Convert.ToString(dr["contact_no_type_desc"]);
                    }
                    if (LsRef.Trim() != string.Empty)
                    {
                        foreach (DataRow dr in ds.Tables[2].Rows)
                        {
                            
                            LiProfileID = Convert.ToInt32(dr["profile_id"]);
                            LdtApplDate = Convert.ToDateTime(dr["application_date"]);
                            Ldtmember_start = Convert.ToDateTime(dr["member_start"]);

                            LsSalesMan = Convert.ToString(dr["salesman_name"]);
                            LsSalesmanid = Convert.ToString(dr["salesman_id"]);
                            // The corporate name is stored in LsLname, while CreateCorpApplication
                            // and UpdateCorpApplication send LsPropertyName as @name. Saving this
                            // data back therefore needs PROPERTY_NAME set from LAST_NAME.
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
                            // The number goes to LsMobileNo here, but the corporate writes send
                            // LsContactNo as both phone and mobile.
                            LsMobileNo = Convert.ToString(dr["mobile_number"]);
                            LsEmail = Convert.ToString(dr["preferred_email_id"]);
                            LsPreModeOfComm = Convert.ToString(dr["preferred_comm_mode"]);
                            
                            LsNationality = Convert.ToString(dr["nationality"]);
                            LdblAnnualInc = Convert.ToDouble(dr["annual_income"]);
                            LdblNetWorth = Convert.ToDouble(dr["net_worth"]);
                            // approval_date is loaded as the incorporation date, which the
                            // corporate writes send back as @incorp_date.
                            LdtInCorpDt = Convert.ToDateTime(dr["approval_date"]);
                            LsMemberId = Convert.ToString(dr["member_id"]);
                            LsLastStatusId = Convert.ToString(dr["last_status_id"]);

                            LsContact_no_type = Convert.ToString(dr["contact_no_type"]);
                            // GST columns are read only for a saved application. A new one keeps
                            // whatever GST values the object already held.
                            LsGSTregno = Convert.ToString(dr["GSTIN"]);
                            LsGSTappno = Convert.ToString(dr["ARNNO"]);
                            LsGSTstatecode = Convert.ToString(dr["state_code"]);
                            LsGSTstatedesc = Convert.ToString(dr["description"]);
                        }
                    }
                    else
                    {
                        // New application: only the default country and nationality are set, with
                        // the IATA_CODE column filling the country code.
                        foreach (DataRow dr in ds.Tables[2].Rows)
                        {
                            LsCountryCode = Convert.ToString(dr["IATA_CODE"]);
                            LsCountryName = Convert.ToString(dr["DESCRIPTION"]);
                            LsNationality = Convert.ToString(dr["NATIONALITY"]);
                        }
                    }
                    // Tables 3 to 5 are read in both modes. With several rows, the last row's flag
                    // stays.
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

                    // Rows[0] throws when table 6 is empty, so a missing row makes the whole fetch
                    // return false. The value is written through the GST_INSTALL setter, which
                    // only stores it.
                    GST_INSTALL = Convert.ToString(ds.Tables[6].Rows[0]["GST_installed"]);
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }

        /// <summary>
        /// Lookups for one property: the Category, PaymentMode and Occupation tables, named by
        /// position.
        /// </summary>
        public bool FetchPropertyRecords(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {

            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
                        new SqlParameter("@property_id", SqlDbType.NVarChar,5)};

            objSQLParam[0].Value = PropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_memberappl_fetchpropertyrecords", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Category";
                    ds.Tables[1].TableName = "PaymentMode";
                    ds.Tables[2].TableName = "Occupation";
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }

        public bool FetchPropertyList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10),
                        new SqlParameter("@server_name", SqlDbType.NChar, 40)
						};
            objSQLParam[0].Value = LsRef;
            objSQLParam[1].Value = LsChainID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_memberappl_fetchpropertylist", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropertyList";
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }

        /// <summary>
        /// Fetches corporate fees per property and membership type. GeneratePameterXML reads
        /// ArrParams three entries at a time, and that XML and LsRef are the only parameters. The
        /// single result table becomes PropertywiseFees.
        /// </summary>
        public bool FetchPropMemFeeslist(string ConfigPath, string[] ArrParams, ref DataSet ds, ref string CatchMessage)
        {

            bool LbStatus = false;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                SqlParameter[] objSQLParam ={
						new SqlParameter("@xml_params", SqlDbType.NText),
                        new SqlParameter("@application_ref", SqlDbType.NVarChar,10)};
                // The XML is built inside the try. An array whose length is not a multiple of
                // three throws IndexOutOfRangeException here, and the method returns false with
                // that message.
                objSQLParam[0].Value = GeneratePameterXML(ArrParams);
                objSQLParam[1].Value = LsRef;
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_application_corp_fetchFeeclubwise", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropertywiseFees";
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }

        /// <summary>
        /// Turns a flat array of property id, membership type and percentage share triples into
        /// &lt;main&gt;&lt;params&gt; rows with a 1-based row_id per triple. For example, six
        /// entries become two rows: row_id 1 from entries 0 to 2 and row_id 2 from entries 3 to 5.
        /// Values go into CDATA untrimmed. An empty array yields the wrapper tags with no rows.
        /// </summary>
        private string GeneratePameterXML(string[] LArrParams)
        {
            System.Text.StringBuilder lsbuildxml = new System.Text.StringBuilder();
            // Counts triples, not array positions. That is why it differs from i, which steps by
            // three.
            int LiIndex = 0;
            lsbuildxml.Append("<main>");
            lsbuildxml.Append("<params>");
            for (int i = 0; i < LArrParams.Length; i = i + 3)
            {
                LiIndex++;
                lsbuildxml.Append("<row>");
                lsbuildxml.Append("<property_id><![CDATA[" + LArrParams[i] + "]]></property_id>");
                lsbuildxml.Append("<mem_type_id><![CDATA[" + LArrParams[i + 1] + "]]></mem_type_id>");
                lsbuildxml.Append("<persentage_share><![CDATA[" + LArrParams[i + 2] + "]]></persentage_share>");
                lsbuildxml.Append("<row_id>" + LiIndex.ToString() + "</row_id>");
                lsbuildxml.Append("</row>");
            }
            lsbuildxml.Append("</params>");
            lsbuildxml.Append("</main>");
            return lsbuildxml.ToString();
        }
        /// <summary>
        /// Identity documents for the application in LsRef, in one table renamed IdentityList.
        /// </summary>
        public bool FetchIdentityList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {

            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10)};

            objSQLParam[0].Value = LsRef;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationidentity", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "IdentityList";
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }
        /// <summary>
        /// Nominees for the application in LsRef, in one table renamed NomineeList.
        /// </summary>
        public bool FetchNomineeList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10)};

            objSQLParam[0].Value = LsRef;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationnominee", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "NomineeList";
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }
        /// <summary>
        /// Dependents for the application in LsRef, in one table renamed DependentList.
        /// </summary>
        public bool FetchDependentList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {

            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10)};

            objSQLParam[0].Value = LsRef;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationdependents", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "DependentList";
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }
        /// <summary>
        /// Addresses for the application in LsRef, in one table renamed AddressTypeList.
        /// </summary>
        public bool FetchAddressList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10)};

            objSQLParam[0].Value = LsRef;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_applicationaddress", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "AddressTypeList";
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }
        #endregion

        #region "Payment"

        /// <summary>
        /// Loads the payment screen. The Title, Appmaindata, Propertylist and FeesDetails tables
        /// are named by position. For a saved application, the main row's contact, financial, date
        /// and salesman values are copied into the fields, with the last row winning.
        /// </summary>
        public bool FetchPaymentsRecordsOnLoad(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10)};

            objSQLParam[0].Value = LsRef;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_fetchpaymentsrecordsOnLoad", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Title";
                    ds.Tables[1].TableName = "Appmaindata";
                    ds.Tables[2].TableName = "Propertylist";
                    ds.Tables[3].TableName = "FeesDetails";

                    // Without a reference, the tables are still named but no field changes.
                    if (LsRef.Trim() != string.Empty)
                    {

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
                            // Income, net worth and both dates below throw on DBNull, which ends
                            // the fetch as failed with the earlier fields already assigned.
                            LdblAnnualInc = Convert.ToDouble(dr["annual_income"]);
                            LdblNetWorth = Convert.ToDouble(dr["net_worth"]);
                            LdtApplDate = Convert.ToDateTime(dr["application_date"]);
                            Ldtmember_start = Convert.ToDateTime(dr["member_start"]);
                            LsSalesMan = Convert.ToString(dr["salesman_name"]);
                            LsSalesmanid = Convert.ToString(dr["salesman_id"]);
                        }
                    }
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }
        #endregion

        #region "Create and Update Application"
        public bool Create(string ConfigPath, string LsPropertyID, FeeCalculationParams[] ArgsObjFees, FeeDetailsParams[] ArgsObjFeeDetails, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbStatus = false;
            string LsFilename = string.Empty;
            string LsImageExtn = "I";

            try
            {
                // On failure, ReturnMessage holds the pipe-separated codes and the method returns
                // false without calling the database.
                if (ValidateRecord(LsImageExtn, ref ReturnMessage))
                {

                    // && short-circuits. If the fee calculation XML fails, the fee details XML is
                    // not rebuilt, and the first generator's code stays in ReturnMessage.
                    if (GenerateFeeCalculationParamXML(ArgsObjFees, ref ReturnMessage) && GenerateFeeDetailsParamXML(ArgsObjFeeDetails, ref ReturnMessage))
                    {
                        SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10),
                        new SqlParameter("@applied_on",SqlDbType.DateTime),
                        new SqlParameter("@salesman_id", SqlDbType.NVarChar,4),
                        new SqlParameter("@name_last", SqlDbType.NVarChar,30),
                        new SqlParameter("@name_first",SqlDbType.NVarChar,30),
                        new SqlParameter("@title", SqlDbType.NVarChar,4),
                        new SqlParameter("@address_type",SqlDbType.NVarChar,5),
                        new SqlParameter("@address_1",SqlDbType.NVarChar,50),
                        new SqlParameter("@address_2",SqlDbType.NVarChar,50),
                        new SqlParameter("@address_3",SqlDbType.NVarChar,50),
                        new SqlParameter("@city",SqlDbType.NVarChar,30),
                        new SqlParameter("@state",SqlDbType.NVarChar,30),
                        new SqlParameter("@zip",SqlDbType.NVarChar,30),
                        new SqlParameter("@country_id", SqlDbType.NChar,4),
                        new SqlParameter("@contactno",SqlDbType.NChar,30),
						new SqlParameter("@preferred_email_id", SqlDbType.NVarChar,255),
                        new SqlParameter("@corporate", SqlDbType.NVarChar ,50),
                        new SqlParameter("@sex", SqlDbType.Char,1),
                        new SqlParameter("@father_name", SqlDbType.NVarChar,100),
                        new SqlParameter("@birthday", SqlDbType.DateTime),
                        new SqlParameter("@anniversary", SqlDbType.DateTime),
                        new SqlParameter("@nationality", SqlDbType.NChar,4),
                        new SqlParameter("@occupation_id", SqlDbType.NVarChar,4),
                        new SqlParameter("@firm_name", SqlDbType.NVarChar,50),
                        new SqlParameter("@designation", SqlDbType.NVarChar,50),
                        new SqlParameter("@annual_income", SqlDbType.Money),
                        new SqlParameter("@net_worth", SqlDbType.Money),
                        new SqlParameter("@imageurl", SqlDbType.NVarChar,300), 
                        new SqlParameter("@signimage", SqlDbType.NVarChar,300), 
                        new SqlParameter("@preferred_comm_mode", SqlDbType.Char,1), 
                        new SqlParameter("@last_academic_qualifn", SqlDbType.NVarChar,50), 
                        new SqlParameter("@maritial_status", SqlDbType.NVarChar,4), 
                        new SqlParameter("@xml_Fee_parm", SqlDbType.NText), 
                        new SqlParameter("@xml_fee_details", SqlDbType.NText),
                        new SqlParameter("@working_property_id", SqlDbType.NVarChar,5), 
                        new SqlParameter("@userid", SqlDbType.NVarChar,4), 
                        new SqlParameter("@menu_id", SqlDbType.NVarChar,10), 
                        new SqlParameter("@profileid", SqlDbType.BigInt),
                        new SqlParameter("@term_id", SqlDbType.NVarChar,50),
                        new SqlParameter("@flat_no", SqlDbType.NVarChar,4000),
                        new SqlParameter("@prperty_id", SqlDbType.NVarChar,5),
                        new SqlParameter("@corporate_id",SqlDbType.NVarChar,10),
                        new SqlParameter("@error_code",SqlDbType.VarChar,255),
                        new SqlParameter("@religion",SqlDbType.NVarChar,4000),
                        new SqlParameter("@hb_status",SqlDbType.NVarChar,4000),
                        new SqlParameter("@car_registration_no",SqlDbType.NVarChar,4000),
                        new SqlParameter("@return_status",SqlDbType.Int),
                        new SqlParameter("@member_start", SqlDbType.DateTime),
                        new SqlParameter("@category",SqlDbType.NVarChar,20),
                        new SqlParameter("@billing_address",SqlDbType.NChar,4),
                        new SqlParameter("@mailing_address",SqlDbType.NChar,4),
                        new SqlParameter("@xml_UserField",SqlDbType.NText)
						};
                        // The reference is output only, so the procedure assigns it and any value
                        // in LsRef is ignored here.
                        objSQLParam[0].Direction = ParameterDirection.Output;
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                        {
                            objSQLParam[1].Value = System.DBNull.Value;
                        }
                        else
                        {
                            objSQLParam[1].Value = LdtApplDate;
                        }
                        objSQLParam[2].Value = LsSalesmanid;
                        // Text fields are trimmed before sending, while Update sends the same
                        // fields untrimmed. A null field makes Trim throw, and the outer catch
                        // returns false.
                        objSQLParam[3].Value = LsLname.Trim();
                        objSQLParam[4].Value = LsFname.Trim();
                        objSQLParam[5].Value = LsTitleID.Trim();
                        objSQLParam[6].Value = LsAddressType.Trim();
                        objSQLParam[7].Value = LsAddress_One.Trim();
                        objSQLParam[8].Value = LsAddress_Two.Trim();
                        objSQLParam[9].Value = LsAddress_Three.Trim();
                        objSQLParam[10].Value = LsCity.Trim();
                        objSQLParam[11].Value = LsState.Trim();
                        objSQLParam[12].Value = LsZipCode.Trim();
                        objSQLParam[13].Value = LsCountryCode.Trim();
                        objSQLParam[14].Value = LsContactNo.Trim();
                        objSQLParam[15].Value = LsEmail.Trim();
                        objSQLParam[16].Value = LsCorp.Trim();
                        objSQLParam[17].Value = LsGender.Trim();
                        objSQLParam[18].Value = LsFatherName.Trim();

                        if (LdtDOB == Convert.ToDateTime("01Jan1900"))
                        {
                            objSQLParam[19].Value = System.DBNull.Value;
                        }
                        else
                        {
                            objSQLParam[19].Value = LdtDOB;
                        }
                        if (LdtAnniv == Convert.ToDateTime("01Jan1900"))
                        {
                            objSQLParam[20].Value = System.DBNull.Value;
                        }
                        else
                        {
                            objSQLParam[20].Value = LdtAnniv;
                        }

                        objSQLParam[21].Value = LsNationality.Trim();
                        objSQLParam[22].Value = LsOccupation.Trim();
                        objSQLParam[23].Value = LsOrg.Trim();
                        objSQLParam[24].Value = LsDesignation.Trim();
                        objSQLParam[25].Value = LdblAnnualInc;
                        objSQLParam[26].Value = LdblNetWorth;
                        objSQLParam[27].Value = LsImgUrl;
                        objSQLParam[28].Value = LsSignUrl;
                        objSQLParam[29].Value = LsPreModeOfComm.Trim();
                        objSQLParam[30].Value = LsAcademicQual.Trim();
                        objSQLParam[31].Value = LsMarStat.Trim();

                        // Blank XML is sent as DBNull rather than as an empty string.
                        if (LsXMLParams.Trim() != string.Empty)
                        {
                            objSQLParam[32].Value = LsXMLParams;
                        }
                        else
                        {
                            objSQLParam[32].Value = System.DBNull.Value;
                        }
                        // For Fee Details
                        if (LsXMLFeeDetails.Trim() != string.Empty)
                        {
                            objSQLParam[33].Value = LsXMLFeeDetails;
                        }
                        else
                        {
                            objSQLParam[33].Value = System.DBNull.Value;
                        }

                        objSQLParam[34].Value = LsPropertyID;
                        objSQLParam[35].Value = LsUserId;
                        objSQLParam[36].Value = LsMenuId;
                        // Input-output parameter: the current profile id goes in, and the
                        // procedure's profile id comes back and is read after success.
                        objSQLParam[37].Value = LiProfileID;
                        objSQLParam[37].Direction = ParameterDirection.InputOutput;
                        objSQLParam[38].Value = LsTermId;
                        objSQLParam[39].Value = LsFlat_No;
                        // LsPropertyID is sent twice, as @working_property_id and @prperty_id.
                        objSQLParam[40].Value = LsPropertyID;
                        objSQLParam[41].Value = LsCorporateID;
                        objSQLParam[42].Direction = ParameterDirection.Output;
                        objSQLParam[43].Value = LsReligion.Trim();
                        objSQLParam[44].Value = LsHBStatus.Trim();
                        objSQLParam[45].Value = LsCarRegNo.Trim();
                        objSQLParam[46].Direction = ParameterDirection.Output;
                        if (Ldtmember_start == Convert.ToDateTime("01Jan1900"))
                        {
                            objSQLParam[47].Value = System.DBNull.Value;
                        }
                        else
                        {
                            objSQLParam[47].Value = Ldtmember_start;
                        }
                        objSQLParam[48].Value = LsCategory.Trim();
                        objSQLParam[49].Value = LsBillingAddress.Trim();
                        objSQLParam[50].Value = LsMailingAddress.Trim();
                        // Uses the property, so the Trim check and the value sent both read the
                        // same backing field.
                        if (USERDEFINED_XML.Trim() != "")
                        {
                            objSQLParam[51].Value = USERDEFINED_XML;
                        }
                        else
                        {
                            objSQLParam[51].Value = System.DBNull.Value;
                        }

                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_appl_create", objSQLParam);
                            // Success means exactly 1 in @return_status. Any other value,
                            // including 0, returns false, and the procedure's error code still
                            // reaches ReturnMessage below.
                            if (Convert.ToInt32(objSQLParam[46].Value) == 1)
                            {
                                LbStatus = true;
                                // The output reference is trimmed before it is stored, so later
                                // calls send it without padding.
                                LsRef = Convert.ToString(objSQLParam[0].Value).Trim();
                                LiProfileID = Convert.ToInt32(objSQLParam[37].Value);
                                // Runs only after a successful save, with empty original
                                // extensions. If the photo is default.png and the new profile is
                                // 57, RenameImage deletes a file named 57_Photo with no extension,
                                // if one exists.
                                RenameImage(LsImgUrl, LsSignUrl, LiProfileID,"","");
                            }
                            else
                            {
                                LbStatus = false;
                            }
                            // @error_code is copied on both outcomes, so a successful save can
                            // also return a message.
                            ReturnMessage = Convert.ToString(objSQLParam[42].Value);
                        }
                        catch (Exception ex)
                        {
                            LbStatus = false;
                            CatchMessage = ex.Message;
                        }
                    }
                    else
                    {
                        LbStatus = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }

            return LbStatus;
        }

        /// <summary>
        /// Saves changes to the existing application in LsRef, using the same validation and XML
        /// steps as Create. Text fields are sent as held, not trimmed. The profile id is not
        /// exchanged with the procedure, so LiProfileID must already belong to this application, as
        /// FetchDialogRecordsOnLoad sets it, for the image renaming to use the right file names.
        /// </summary>
        public bool Update(string ConfigPath, string LsPropertyID, FeeCalculationParams[] ArgsObjFees, FeeDetailsParams[] ArgsObjFeeDetails,  ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbStatus = false;
            string LsImageExtn = "I";

            try
            {
                if (ValidateRecord(LsImageExtn, ref ReturnMessage))
                {

                    if (GenerateFeeCalculationParamXML(ArgsObjFees, ref ReturnMessage) && GenerateFeeDetailsParamXML(ArgsObjFeeDetails,ref ReturnMessage))
                    {
                        SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10),
                        new SqlParameter("@applied_on",SqlDbType.DateTime),
                        new SqlParameter("@salesman_id", SqlDbType.NVarChar,4),
                        new SqlParameter("@name_last", SqlDbType.NVarChar,30),
                        new SqlParameter("@name_first",SqlDbType.NVarChar,30),
                        new SqlParameter("@title", SqlDbType.NVarChar,4),
                        new SqlParameter("@address_type",SqlDbType.NVarChar,5),
                        new SqlParameter("@address_1",SqlDbType.NVarChar,50),
                        new SqlParameter("@address_2",SqlDbType.NVarChar,50),
                        new SqlParameter("@address_3",SqlDbType.NVarChar,50),
                        new SqlParameter("@city",SqlDbType.NVarChar,30),
                        new SqlParameter("@state",SqlDbType.NVarChar,30),
                        new SqlParameter("@zip",SqlDbType.NVarChar,30),
                        new SqlParameter("@country_id", SqlDbType.NChar,4),
                        new SqlParameter("@contactno",SqlDbType.NChar,30),
						new SqlParameter("@preferred_email_id", SqlDbType.NVarChar,255),
                        new SqlParameter("@corporate", SqlDbType.NVarChar ,50),
                        new SqlParameter("@sex", SqlDbType.Char,1),
                        new SqlParameter("@father_name", SqlDbType.NVarChar,100),
                        new SqlParameter("@birthday", SqlDbType.DateTime),
                        new SqlParameter("@anniversary", SqlDbType.DateTime),
                        new SqlParameter("@nationality", SqlDbType.NChar,4),
                        new SqlParameter("@occupation_id", SqlDbType.NVarChar,4),
                        new SqlParameter("@firm_name", SqlDbType.NVarChar,50),
                        new SqlParameter("@designation", SqlDbType.NVarChar,50),
                        new SqlParameter("@annual_income", SqlDbType.Money),
                        new SqlParameter("@net_worth", SqlDbType.Money),
                        new SqlParameter("@imageurl", SqlDbType.NVarChar,300), 
                        new SqlParameter("@signimage", SqlDbType.NVarChar,300), 
                        new SqlParameter("@preferred_comm_mode", SqlDbType.Char,1), 
                        new SqlParameter("@last_academic_qualifn", SqlDbType.NVarChar,50), 
                        new SqlParameter("@maritial_status", SqlDbType.NVarChar,4), 
                        new SqlParameter("@xml_Fee_parm", SqlDbType.NText), 
                        new SqlParameter("@xml_fee_details", SqlDbType.NText),
                        new SqlParameter("@working_property_id", SqlDbType.NVarChar,5), 
                        new SqlParameter("@userid", SqlDbType.NVarChar,4), 
                        new SqlParameter("@menu_id", SqlDbType.NVarChar,10), 
                        new SqlParameter("@term_id", SqlDbType.NVarChar,50),
                        new SqlParameter("@flat_no", SqlDbType.NVarChar,4000),
                        new SqlParameter("@prperty_id", SqlDbType.NVarChar,5), 
                        new SqlParameter("@img_ext",SqlDbType.VarChar,10),
                        new SqlParameter("@sng_ext",SqlDbType.VarChar,10),
                        new SqlParameter("@error_code",SqlDbType.VarChar,255),
                        new SqlParameter("@return_status",SqlDbType.Int),
                        new SqlParameter("@contact_no_type",SqlDbType.NVarChar,4),
                        new SqlParameter("@religion",SqlDbType.NVarChar,4000),
                        new SqlParameter("@hb_status",SqlDbType.NVarChar,4000),
                        new SqlParameter("@car_registration_no",SqlDbType.NVarChar,4000),
                        new SqlParameter("@member_start", SqlDbType.DateTime),
                        new SqlParameter("@category",SqlDbType.NVarChar,20),
                        new SqlParameter("@billing_address",SqlDbType.NChar,4),
                        new SqlParameter("@mailing_address",SqlDbType.NChar,4),
                        new SqlParameter("@xml_UserField",SqlDbType.NText)
						};
                        // An input here, unlike in Create. After success, it is read back only to
                        // store it trimmed.
                        objSQLParam[0].Value = LsRef;

                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                        {
                            objSQLParam[1].Value = System.DBNull.Value;
                        }
                        else
                        {
                            objSQLParam[1].Value = LdtApplDate;
                        }
                        objSQLParam[2].Value = LsSalesmanid;
                        objSQLParam[3].Value = LsLname;
                        objSQLParam[4].Value = LsFname;
                        objSQLParam[5].Value = LsTitleID;
                        objSQLParam[6].Value = LsAddressType;
                        objSQLParam[7].Value = LsAddress_One;
                        objSQLParam[8].Value = LsAddress_Two;
                        objSQLParam[9].Value = LsAddress_Three;
                        objSQLParam[10].Value = LsCity;
                        objSQLParam[11].Value = LsState;
                        objSQLParam[12].Value = LsZipCode;
                        objSQLParam[13].Value = LsCountryCode;
                        objSQLParam[14].Value = LsContactNo;
                        objSQLParam[15].Value = LsEmail;
                        objSQLParam[16].Value = LsCorp;
                        objSQLParam[17].Value = LsGender;
                        objSQLParam[18].Value = LsFatherName;

                        if (LdtDOB == Convert.ToDateTime("01Jan1900"))
                        {
                            objSQLParam[19].Value = System.DBNull.Value;
                        }
                        else
                        {
                            objSQLParam[19].Value = LdtDOB;
                        }
                        if (LdtAnniv == Convert.ToDateTime("01Jan1900"))
                        {
                            objSQLParam[20].Value = System.DBNull.Value;
                        }
                        else
                        {
                            objSQLParam[20].Value = LdtAnniv;
                        }

                        objSQLParam[21].Value = LsNationality;
                        objSQLParam[22].Value = LsOccupation;
                        objSQLParam[23].Value = LsOrg;
                        objSQLParam[24].Value = LsDesignation;
                        objSQLParam[25].Value = LdblAnnualInc;
                        objSQLParam[26].Value = LdblNetWorth;
                        objSQLParam[27].Value = LsImgUrl;
                        objSQLParam[28].Value = LsSignUrl;
                        objSQLParam[29].Value = LsPreModeOfComm;
                        objSQLParam[30].Value = LsAcademicQual;
                        objSQLParam[31].Value = LsMarStat;
                        if (LsXMLParams.Trim() != string.Empty)
                        {
                            objSQLParam[32].Value = LsXMLParams;
                        }
                        else
                        {
                            objSQLParam[32].Value = System.DBNull.Value;
                        }
                        // For Fee Details
                        if (LsXMLFeeDetails.Trim() != string.Empty)
                        {
                            objSQLParam[33].Value = LsXMLFeeDetails;
                        }
                        else
                        {
                            objSQLParam[33].Value = System.DBNull.Value;
                        }

                        objSQLParam[34].Value = LsPropertyID;
                        objSQLParam[35].Value = LsUserId;
                        objSQLParam[36].Value = LsMenuId;
                        objSQLParam[37].Value = LsTermId;
                        objSQLParam[38].Value = LsFlat_No;
                        objSQLParam[39].Value = LsPropertyID;
                        // The @img_ext and @sng_ext outputs supply the extensions RenameImage uses
                        // when the photo or signature is the placeholder and the stored file must
                        // be deleted.
                        objSQLParam[40].Direction = ParameterDirection.Output;
                        objSQLParam[41].Direction = ParameterDirection.Output;
                        objSQLParam[42].Direction = ParameterDirection.Output;
                        objSQLParam[43].Direction = ParameterDirection.Output;
                        // Only Update sends the contact number type among the individual writes.
                        objSQLParam[44].Value = LsContact_no_type;
                        objSQLParam[45].Value = LsReligion.Trim();
                        objSQLParam[46].Value = LsHBStatus.Trim();
                        objSQLParam[47].Value = LsCarRegNo.Trim();
                        if (Ldtmember_start == Convert.ToDateTime("01Jan1900"))
                        {
                            objSQLParam[48].Value = System.DBNull.Value;
                        }
                        else
                        {
                            objSQLParam[48].Value = Ldtmember_start;
                        }
                        objSQLParam[49].Value = LsCategory.Trim();
                        objSQLParam[50].Value = LsBillingAddress.Trim();
                        objSQLParam[51].Value = LsMailingAddress.Trim();
                        if (USERDEFINED_XML.Trim() != "")
                        {
                            objSQLParam[52].Value = USERDEFINED_XML;
                        }
                        else
                        {
                            objSQLParam[52].Value = System.DBNull.Value;
                        }
                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_appl_update", objSQLParam);
                            // The extra parameters shift the indexes compared with Create: the
                            // return status is at index 43 here, not 46, and the error code is at
                            // 42.
                            if (Convert.ToInt32(objSQLParam[43].Value) == 1)
                            {
                                LbStatus = true;
                                LsRef = Convert.ToString(objSQLParam[0].Value).Trim();
                                // For example, with profile 57, photo default.png and @img_ext
                                // returning .jpg, RenameImage deletes 57_Photo.jpg from the image
                                // folder. An uploaded name such as abc.png is instead renamed to
                                // 57_Photo.png.
                                RenameImage(LsImgUrl, LsSignUrl, LiProfileID, Convert.ToString(objSQLParam[40].Value),Convert.ToString(objSQLParam[41].Value));
                            }
                            else
                            {
                                LbStatus = false;
                            }
                            ReturnMessage = Convert.ToString(objSQLParam[42].Value);
                        }
                        catch (Exception ex)
                        {
                            LbStatus = false;
                            CatchMessage = ex.Message;
                        }
                    }
                    else
                    {
                        LbStatus = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }

            return LbStatus;
        }

        public bool CreateCorpApplication(string ConfigPath, string LsPropertyID, PropertyMembershipTypes[] ArgsObjMemProp, FeeDetailsParams[] ArgsObjPropFeetype, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbStatus = false;
            string LsImageExtn = "C";

            try
            {
                if (ValidateRecord(LsImageExtn, ref ReturnMessage))
                {

                    // The membership XML is built first. If it fails, the fee XML is skipped and
                    // the membership code stays in ReturnMessage.
                    if (GenerateMembershipPropertyXML(ArgsObjMemProp, ref ReturnMessage) && GenerateCorpFeeDetailsParamXML(ArgsObjPropFeetype, ref ReturnMessage))
                    {
                        SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10),
                        new SqlParameter("@application_date",SqlDbType.DateTime),
                        new SqlParameter("@status_desc",SqlDbType.NVarChar,10),
                        new SqlParameter("@working_property_id",SqlDbType.NVarChar,5),
                        new SqlParameter("@salesman_id", SqlDbType.NVarChar,4), 
                        new SqlParameter("@name", SqlDbType.NVarChar,30), 
                        new SqlParameter("@address_type", SqlDbType.NVarChar,5), 
                        new SqlParameter("@address_1",SqlDbType.NVarChar,50), 
                        new SqlParameter("@address_2",SqlDbType.NVarChar,50), 
                        new SqlParameter("@address_3",SqlDbType.NVarChar,50), 
                        new SqlParameter("@city",SqlDbType.NVarChar,30), 
                        new SqlParameter("@state",SqlDbType.NVarChar,30), 
                        new SqlParameter("@zip",SqlDbType.NVarChar,30), 
                        new SqlParameter("@country_id",SqlDbType.NChar,4), 
                        new SqlParameter("@profile_type",SqlDbType.NChar,4), 
                        new SqlParameter("@email_id",SqlDbType.NChar,50), 
                        new SqlParameter("@phone", SqlDbType.NChar,30), 
                        new SqlParameter("@mobile", SqlDbType.NChar,30), 
                        new SqlParameter("@pref_comm_mode", SqlDbType.NVarChar,255), 
                        new SqlParameter("@incorp_date", SqlDbType.DateTime), 
                        new SqlParameter("@ann_turnover", SqlDbType.Money), 
                        new SqlParameter("@net_worth",SqlDbType.Money), 
                        new SqlParameter("@xml_Membershiptype_properties", SqlDbType.NText), 
                        new SqlParameter("@xml_Feetype_properties", SqlDbType.NText), 
                        new SqlParameter("@profile_id",SqlDbType.Int), 
                        new SqlParameter("@userid", SqlDbType.NVarChar,4), 
                        new SqlParameter("@menu_id",SqlDbType.NChar,10), 
                        new SqlParameter("@term_id", SqlDbType.NVarChar,50), 
                        new SqlParameter("@proprty_id", SqlDbType.NVarChar,5), 
                        new SqlParameter("@error_code",SqlDbType.VarChar,255),
                        new SqlParameter("@return_status",SqlDbType.Int),
                        new SqlParameter("@GSTregno",SqlDbType.NVarChar,15),
                        new SqlParameter("@GSTappno",SqlDbType.NChar,15),
                        new SqlParameter("@GSTstatecode",SqlDbType.NVarChar,2)
						};
                        objSQLParam[0].Direction = ParameterDirection.Output;
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                        {
                            objSQLParam[1].Value = System.DBNull.Value;
                        }
                        else
                        {
                            objSQLParam[1].Value = LdtApplDate;
                        }
                        // @status_desc is an output that this method never reads.
                        objSQLParam[2].Direction = ParameterDirection.Output;
                        objSQLParam[3].Value = LsPropertyID;
                        objSQLParam[4].Value = LsSalesmanid;
                        // The corporate name comes from PROPERTY_NAME, the same field
                        // ValidateRecord checked with code 012.
                        objSQLParam[5].Value = LsPropertyName;
                        objSQLParam[6].Value = LsAddressType;
                        objSQLParam[7].Value = LsAddress_One;
                        objSQLParam[8].Value = LsAddress_Two;
                        objSQLParam[9].Value = LsAddress_Three;
                        objSQLParam[10].Value = LsCity;
                        objSQLParam[11].Value = LsState;
                        objSQLParam[12].Value = LsZipCode;
                        objSQLParam[13].Value = LsCountryCode;
                        objSQLParam[14].Value = LsProfileType;
                        objSQLParam[15].Value = LsEmail;
                        // The same contact number is sent as both phone and mobile.
                        objSQLParam[16].Value = LsContactNo;
                        objSQLParam[17].Value = LsContactNo;
                        objSQLParam[18].Value = LsPreModeOfComm;
                        // Sent without the sentinel check, so an unset incorporation date arrives
                        // as 1 January 1900.
                        objSQLParam[19].Value = LdtInCorpDt;
                        objSQLParam[20].Value = LdblAnnualInc;
                        objSQLParam[21].Value = LdblNetWorth;
                        if (LsXMLMembershipProp.Trim() != string.Empty)
                        {
                            objSQLParam[22].Value = LsXMLMembershipProp;
                        }
                        else
                        {
                            objSQLParam[22].Value = System.DBNull.Value;
                        }
                        if (LsXMLFeeDetails.Trim() != string.Empty)
                        {
                            objSQLParam[23].Value = LsXMLFeeDetails;
                        }
                        else
                        {
                            objSQLParam[23].Value = System.DBNull.Value;
                        }
                        objSQLParam[24].Value = LiProfileID;
                        // Input-output: the procedure may return a different profile id, which is
                        // stored after success.
                        objSQLParam[24].Direction = ParameterDirection.InputOutput;
                        objSQLParam[25].Value = LsUserId;
                        objSQLParam[26].Value = LsMenuId;
                        objSQLParam[27].Value = LsTermId;
                        objSQLParam[28].Value = LsPropertyID;
                        objSQLParam[29].Direction = ParameterDirection.Output;
                        objSQLParam[30].Direction = ParameterDirection.Output;
                        objSQLParam[31].Value = LsGSTregno; 
                        objSQLParam[32].Value = LsGSTappno; 
                        objSQLParam[33].Value = LsGSTstatecode;

                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_corpapplication_create", objSQLParam);
                            // Output positions in this array: error code at 29 and return status
                            // at 30. Success requires exactly 1.
                            if (Convert.ToInt32(objSQLParam[30].Value) == 1)
                            {
                                LbStatus = true;
                                LsRef = Convert.ToString(objSQLParam[0].Value).Trim();
                                LiProfileID = Convert.ToInt32(objSQLParam[24].Value);
                            }
                            else
                            {
                                LbStatus = false;
                            }
                            ReturnMessage = Convert.ToString(objSQLParam[29].Value);
                        }
                        catch (Exception ex)
                        {
                            LbStatus = false;
                            CatchMessage = ex.Message;
                        }
                    }
                    else
                    {
                        LbStatus = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }

            return LbStatus;
        }

        /// <summary>
        /// Updates an existing corporate application with the same steps as CreateCorpApplication.
        /// LsRef and LiProfileID are inputs only, the contact number type is added, and only the
        /// reference is read back after success.
        /// </summary>
        public bool UpdateCorpApplication(string ConfigPath, string LsPropertyID, PropertyMembershipTypes[] ArgsObjMemProp, FeeDetailsParams[] ArgsObjPropFeetype, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbStatus = false;
            string LsImageExtn = "C";

            try
            {
                if (ValidateRecord(LsImageExtn, ref ReturnMessage))
                {

                    if (GenerateMembershipPropertyXML(ArgsObjMemProp, ref ReturnMessage) && GenerateCorpFeeDetailsParamXML(ArgsObjPropFeetype, ref ReturnMessage))
                    {
                        SqlParameter[] objSQLParam ={
						new SqlParameter("@application_ref", SqlDbType.NVarChar,10),
                        new SqlParameter("@application_date",SqlDbType.DateTime),
                        new SqlParameter("@status_desc",SqlDbType.NVarChar,10),
                        new SqlParameter("@working_property_id",SqlDbType.NVarChar,5),
                        new SqlParameter("@salesman_id", SqlDbType.NVarChar,4), 
                        new SqlParameter("@name", SqlDbType.NVarChar,30), 
                        new SqlParameter("@address_type", SqlDbType.NVarChar,5), 
                        new SqlParameter("@address_1",SqlDbType.NVarChar,50), 
                        new SqlParameter("@address_2",SqlDbType.NVarChar,50), 
                        new SqlParameter("@address_3",SqlDbType.NVarChar,50), 
                        new SqlParameter("@city",SqlDbType.NVarChar,30), 
                        new SqlParameter("@state",SqlDbType.NVarChar,30), 
                        new SqlParameter("@zip",SqlDbType.NVarChar,30), 
                        new SqlParameter("@country_id",SqlDbType.NChar,4), 
                        new SqlParameter("@profile_type",SqlDbType.NChar,4), 
                        new SqlParameter("@email_id",SqlDbType.NChar,50), 
                        new SqlParameter("@phone", SqlDbType.NChar,30), 
                        new SqlParameter("@mobile", SqlDbType.NChar,30), 
                        new SqlParameter("@pref_comm_mode", SqlDbType.NVarChar,255), 
                        new SqlParameter("@incorp_date", SqlDbType.DateTime), 
                        new SqlParameter("@ann_turnover", SqlDbType.Money), 
                        new SqlParameter("@net_worth",SqlDbType.Money), 
                        new SqlParameter("@xml_Membershiptype_properties", SqlDbType.NText), 
                        new SqlParameter("@xml_Feetype_properties", SqlDbType.NText), 
                        new SqlParameter("@profile_id",SqlDbType.Int), 
                        new SqlParameter("@userid", SqlDbType.NVarChar,4), 
                        new SqlParameter("@menu_id",SqlDbType.NChar,10), 
                        new SqlParameter("@term_id", SqlDbType.NVarChar,50), 
                        new SqlParameter("@proprty_id", SqlDbType.NVarChar,5), 
                        new SqlParameter("@error_code",SqlDbType.VarChar,255),
                        new SqlParameter("@return_status",SqlDbType.Int),
                        new SqlParameter("@contact_no_type",SqlDbType.NVarChar,4),
                        new SqlParameter("@GSTregno",SqlDbType.NChar,15),
                        new SqlParameter("@GSTappno",SqlDbType.NVarChar,15),
                        new SqlParameter("@GSTstatecode",SqlDbType.NVarChar,2)
						};
                        // The reference is sent as input. The procedure identifies the application
                        // by it, and the value is trimmed when stored back.
                        objSQLParam[0].Value = LsRef;
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                        {
                            objSQLParam[1].Value = System.DBNull.Value;
                        }
                        else
                        {
                            objSQLParam[1].Value = LdtApplDate;
                        }
                        objSQLParam[2].Direction = ParameterDirection.Output;
                        objSQLParam[3].Value = LsPropertyID;
                        objSQLParam[4].Value = LsSalesmanid;
                        objSQLParam[5].Value = LsPropertyName;
                        objSQLParam[6].Value = LsAddressType;
                        objSQLParam[7].Value = LsAddress_One;
                        objSQLParam[8].Value = LsAddress_Two;
                        objSQLParam[9].Value = LsAddress_Three;
                        objSQLParam[10].Value = LsCity;
                        objSQLParam[11].Value = LsState;
                        objSQLParam[12].Value = LsZipCode;
                        objSQLParam[13].Value = LsCountryCode;
                        objSQLParam[14].Value = LsProfileType;
                        objSQLParam[15].Value = LsEmail;
                        objSQLParam[16].Value = LsContactNo;
                        objSQLParam[17].Value = LsContactNo;
                        objSQLParam[18].Value = LsPreModeOfComm;
                        objSQLParam[19].Value = LdtInCorpDt;
                        objSQLParam[20].Value = LdblAnnualInc;
                        objSQLParam[21].Value = LdblNetWorth;
                        if (LsXMLMembershipProp.Trim() != string.Empty)
                        {
                            objSQLParam[22].Value = LsXMLMembershipProp;
                        }
                        else
                        {
                            objSQLParam[22].Value = System.DBNull.Value;
                        }
                        if (LsXMLFeeDetails.Trim() != string.Empty)
                        {
                            objSQLParam[23].Value = LsXMLFeeDetails;
                        }
                        else
                        {
                            objSQLParam[23].Value = System.DBNull.Value;
                        }
                        // The profile id is input only here, so LiProfileID is left unchanged
                        // after the call.
                        objSQLParam[24].Value = LiProfileID;
                        objSQLParam[25].Value = LsUserId;
                        objSQLParam[26].Value = LsMenuId;
                        objSQLParam[27].Value = LsTermId;
                        objSQLParam[28].Value = LsPropertyID;
                        objSQLParam[29].Direction = ParameterDirection.Output;
                        objSQLParam[30].Direction = ParameterDirection.Output;
                        // Adding @contact_no_type at index 31 moves the three GST parameters one
                        // position later than in CreateCorpApplication.
                        objSQLParam[31].Value = LsContact_no_type;
                        objSQLParam[32].Value = LsGSTregno; 
                        objSQLParam[33].Value = LsGSTappno; 
                        objSQLParam[34].Value = LsGSTstatecode;

                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_corpapplication_update", objSQLParam);
                            if (Convert.ToInt32(objSQLParam[30].Value) == 1)
                            {
                                LbStatus = true;
                                LsRef = Convert.ToString(objSQLParam[0].Value).Trim();
                            }
                            else
                            {
                                LbStatus = false;
                            }
                            ReturnMessage = Convert.ToString(objSQLParam[29].Value);
                        }
                        catch (Exception ex)
                        {
                            LbStatus = false;
                            CatchMessage = ex.Message;
                        }
                    }
                    else
                    {
                        LbStatus = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }

            return LbStatus;
        }

        private bool ValidateRecord(string mem_type, ref string ReturnMessage)
        {
            bool LbStatus = true;
            // Accumulates the codes. A separator is added only when the builder already holds a
            // code, so the result never starts with |.
            System.Text.StringBuilder lsbuildxml = new System.Text.StringBuilder();
            // For example, an unset application date and a blank email, with everything else
            // valid, give 038|045.
            if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
            {
                LbStatus = false;
                lsbuildxml.Append("038");
            }
         
            if (mem_type == "I")
            {
                // The placeholder texts Last Name and First Name count as empty, the same as a
                // blank value.
                if (LsLname.Trim() == string.Empty || LsLname.Trim() == "Last Name")
                {
                    LbStatus = false;
                    if (lsbuildxml.ToString().Trim() != string.Empty)
                    {
                        lsbuildxml.Append("|");
                    }
                    lsbuildxml.Append("032");
                }
                if (LsFname.Trim() == string.Empty || LsFname.Trim() == "First Name")
                {
                    LbStatus = false;
                    if (lsbuildxml.ToString().Trim() != string.Empty)
                    {
                        lsbuildxml.Append("|");
                    }
                    lsbuildxml.Append("033");
                }
            }
            if (mem_type == "C")
            {
                // Corporate name check, run only for type C and appending code 012.
                if (LsPropertyName.Trim() == string.Empty)
                {
                    LbStatus = false;
                    if (lsbuildxml.ToString().Trim() != string.Empty)
                    {
                        lsbuildxml.Append("|");
                    }
                    lsbuildxml.Append("012");
                }
            }
            if (LsAddressType.Trim() == string.Empty)
            {
                LbStatus = false;
                if (lsbuildxml.ToString().Trim() != string.Empty)
                {
                    lsbuildxml.Append("|");
                }
                lsbuildxml.Append("375");
            }
            if (LsAddress_One.Trim() == string.Empty)
            {
                LbStatus = false;
                if (lsbuildxml.ToString().Trim() != string.Empty)
                {
                    lsbuildxml.Append("|");
                }
                lsbuildxml.Append("376");
            }
            // The MOBILE NUMBER placeholder counts as a missing number.
            if (LsContactNo.Trim() == string.Empty || LsContactNo.Trim()== "MOBILE NUMBER")
            {
                LbStatus = false;
                if (lsbuildxml.ToString().Trim() != string.Empty)
                {
                    lsbuildxml.Append("|");
                }
                lsbuildxml.Append("377");
            }
            // A blank email gives 045. Otherwise 363 is added if the pattern rejects the address,
            // so the two codes never appear together.
            if (LsEmail.Trim() == string.Empty)
            {
                LbStatus = false;
                if (lsbuildxml.ToString().Trim() != string.Empty)
                {
                    lsbuildxml.Append("|");
                }
                lsbuildxml.Append("045");
            }
            if (LsEmail.Trim() != string.Empty)
            {
                if (!ValidateEmailID(LsEmail.Trim()))
                {
                    LbStatus = false;
                    if (lsbuildxml.ToString().Trim() != string.Empty)
                    {
                        lsbuildxml.Append("|");
                    }
                    lsbuildxml.Append("363");
                }
            }
            if (mem_type == "I")
            {
                if (LdtDOB == Convert.ToDateTime("01Jan1900"))
                {
                    LbStatus = false;
                    if (lsbuildxml.ToString().Trim() != string.Empty)
                    {
                        lsbuildxml.Append("|");
                    }
                    lsbuildxml.Append("378");
                }
                if (LdtDOB != Convert.ToDateTime("01Jan1900"))
                {
                    // Compared with DateTime.Today, so a birth date of today passes and tomorrow
                    // fails. A birth date carrying a time after midnight today also counts as
                    // later than today.
                    if (DateTime.Compare(LdtDOB, DateTime.Today) > 0)
                    {
                        LbStatus = false;
                        if (lsbuildxml.ToString().Trim() != string.Empty)
                        {
                            lsbuildxml.Append("|");
                        }
                        lsbuildxml.Append("162");
                    }
                }

                // Anniversary checks run only when both dates are set, so an anniversary with no
                // birth date is not checked at all.
                if (LdtAnniv != Convert.ToDateTime("01Jan1900") && LdtDOB != Convert.ToDateTime("01Jan1900"))
                {
                    if (DateTime.Compare(LdtAnniv, DateTime.Today) > 0)
                    {
                        LbStatus = false;
                        if (lsbuildxml.ToString().Trim() != string.Empty)
                        {
                            lsbuildxml.Append("|");
                        }
                        lsbuildxml.Append("163");
                    }
                    // An anniversary before the birth date gives 383, and the same day gives 676.
                    // Either can be reported alongside 163 for an anniversary after today.
                    if (DateTime.Compare(LdtAnniv, LdtDOB) < 0)
                    {
                        LbStatus = false;
                        if (lsbuildxml.ToString().Trim() != string.Empty)
                        {
                            lsbuildxml.Append("|");
                        }
                        lsbuildxml.Append("383");
                    }
                    if (DateTime.Compare(LdtAnniv, LdtDOB) == 0)
                    {
                        LbStatus = false;
                        if (lsbuildxml.ToString().Trim() != string.Empty)
                        {
                            lsbuildxml.Append("|");
                        }
                        lsbuildxml.Append("676");
                    }

                }

                // Occupation is checked only for blankness. Any non-empty id passes.
                if (LsOccupation.Trim() == string.Empty)
                {
                    LbStatus = false;
                    if (lsbuildxml.ToString().Trim() != string.Empty)
                    {
                        lsbuildxml.Append("|");
                    }
                    lsbuildxml.Append("379");
                }
            }

            if (LbStatus == false)
            {
                ReturnMessage = lsbuildxml.ToString();
            }
            return LbStatus;
        }

        /// <summary>
        /// Pattern check only. The local part allows letters, digits, underscore, hyphen and dots.
        /// The domain is either a bracketed dotted numeric prefix or dot-terminated labels, ending
        /// in two to four letters or one to three digits. A top-level label of five or more letters
        /// fails, and a plus sign in the local part is rejected. The Regex object is rebuilt on
        /// every call.
        /// </summary>
        private bool ValidateEmailID(String inputEmail)
        {
            Regex EmailRegex = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
            if (EmailRegex.IsMatch(inputEmail))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region "XML"
        /// <summary>
        /// Turns property and membership type pairs for fee calculation into
        /// &lt;main&gt;&lt;params&gt; rows with property id, type, delink flag and a 1-based
        /// row_id, stored in LsXMLParams. An empty array fails with 017, a blank property id with
        /// 018 and a blank type with 019. The checks run row by row, so earlier rows are already
        /// appended when the loop stops.
        /// </summary>
        private bool GenerateFeeCalculationParamXML(FeeCalculationParams[] ArgsObj, ref string LsReturnMessage)
        {
            System.Text.StringBuilder lsbuildxml = new System.Text.StringBuilder();
            bool LbStatus = true;

            try
            {
                if (ArgsObj.Length > 0)
                {
                    lsbuildxml.Append("<main><params>");
                    for (int i = 0; i < ArgsObj.Length; i++)
                    {
                        if (ArgsObj[i].PROPERTY_ID.Trim() == string.Empty)
                        {
                            LbStatus = false;
                            LsReturnMessage = "018";
                            // break keeps the rows already appended. The false result stops each
                            // caller before the text is sent.
                            break;
                        }
                        if (ArgsObj[i].MEMBERSHIP_TYPE.Trim() == string.Empty)
                        {
                            LbStatus = false;
                            LsReturnMessage = "019";
                            break;
                        }
                        lsbuildxml.Append("<row>");
                        lsbuildxml.Append("<property_id><![CDATA[" + ArgsObj[i].PROPERTY_ID.Trim() + "]]></property_id>");
                        lsbuildxml.Append("<mem_type_id><![CDATA[" + ArgsObj[i].MEMBERSHIP_TYPE.Trim() + "]]></mem_type_id>");
                        // DELINK is not validated. A null value throws, is caught, and returns
                        // false with the exception text.
                        lsbuildxml.Append("<delink><![CDATA[" + ArgsObj[i].DELINK.Trim() + "]]></delink>");

                        lsbuildxml.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        lsbuildxml.Append("</row>");
                    }
                    lsbuildxml.Append("</params></main>");
                }
                else
                {
                    LbStatus = false;
                    LsReturnMessage = "017";
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbStatus = false;
            }
            // Assigned on every path, including failures, so the previous XML is always replaced.
            LsXMLParams = lsbuildxml.ToString().Trim();
            return LbStatus;
        }

        /// <summary>
        /// Turns corporate property and membership type rows into &lt;main&gt;&lt;params&gt; XML in
        /// LsXMLMembershipProp. Each row carries nominee count, credit limit, corporate, package
        /// and other shares, discount template and delink, all trimmed into CDATA, with a 1-based
        /// row_id. It uses the same 017, 018 and 019 codes as the fee calculation XML, and a null
        /// text member is caught as a failure.
        /// </summary>
        private bool GenerateMembershipPropertyXML(PropertyMembershipTypes[] ArgsObj, ref string LsReturnMessage)
        {
            System.Text.StringBuilder lsbuildxml = new System.Text.StringBuilder();
            bool LbStatus = true;

            try
            {
                if (ArgsObj.Length > 0)
                {
                    lsbuildxml.Append("<main><params>");
                    for (int i = 0; i < ArgsObj.Length; i++)
                    {
                        if (ArgsObj[i].PROPERTY_ID.Trim() == string.Empty)
                        {
                            LbStatus = false;
                            LsReturnMessage = "018";
                            break;
                        }
                        if (ArgsObj[i].MEMBERSHIP_TYPE.Trim() == string.Empty)
                        {
                            LbStatus = false;
                            LsReturnMessage = "019";
                            break;
                        }
                        lsbuildxml.Append("<row>");
                        lsbuildxml.Append("<property_id><![CDATA[" + ArgsObj[i].PROPERTY_ID.Trim() + "]]></property_id>");
                        lsbuildxml.Append("<mem_type_id><![CDATA[" + ArgsObj[i].MEMBERSHIP_TYPE.Trim() + "]]></mem_type_id>");
                        lsbuildxml.Append("<no_of_nominee><![CDATA[" + ArgsObj[i].NO_OF_NOMINEE.Trim() + "]]></no_of_nominee>");
                        lsbuildxml.Append("<credit_limit><![CDATA[" + ArgsObj[i].CREDIT_LIMIT.Trim() + "]]></credit_limit>");
                        lsbuildxml.Append("<corp_share><![CDATA[" + ArgsObj[i].CORPORATE_SHARE.Trim() + "]]></corp_share>");
                        lsbuildxml.Append("<package_share><![CDATA[" + ArgsObj[i].PACKAGE_SHARE.Trim() + "]]></package_share>");
                        lsbuildxml.Append("<discount_template><![CDATA[" + ArgsObj[i].DISCOUNT_TEMPLATE.Trim() + "]]></discount_template>");
                        lsbuildxml.Append("<delink><![CDATA[" + ArgsObj[i].DELINK.Trim() + "]]></delink>");
                        lsbuildxml.Append("<other_share><![CDATA[" + ArgsObj[i].OTHER_SHARE.Trim() + "]]></other_share>");

                        lsbuildxml.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        lsbuildxml.Append("</row>");
                    }
                    lsbuildxml.Append("</params></main>");
                }
                else
                {
                    LbStatus = false;
                    LsReturnMessage = "017";
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbStatus = false;
            }
            // Stored even after a failure. The corporate writes stop on the false result, so
            // partial text is not sent.
            LsXMLMembershipProp = lsbuildxml.ToString().Trim();
            return LbStatus;
        }

        /// <summary>
        /// Turns individual fee rows into &lt;main&gt;&lt;params&gt; XML in LsXMLFeeDetails:
        /// property, type, fee type, period, amount and paid amount in CDATA, plus a 1-based
        /// row_id. Only an empty array is rejected, with 017; rows with blank values are written as
        /// they are. A null member throws and is reported as a failure with the exception text.
        /// </summary>
        private bool GenerateFeeDetailsParamXML(FeeDetailsParams[] ArgsObjFees, ref string LsReturnMessage)
        {
            System.Text.StringBuilder lsbuildxml = new System.Text.StringBuilder();
            bool LbStatus = true;

            try
            {
                if (ArgsObjFees.Length > 0)
                {
                    lsbuildxml.Append("<main><params>");
                    for (int i = 0; i < ArgsObjFees.Length; i++)
                    {
                        lsbuildxml.Append("<row>");
                        lsbuildxml.Append("<property_id><![CDATA[" + ArgsObjFees[i].PROPERTY_ID.Trim() + "]]></property_id>");
                        lsbuildxml.Append("<mem_type_id><![CDATA[" + ArgsObjFees[i].MEMBERSHIP_TYPE.Trim() + "]]></mem_type_id>");
                        lsbuildxml.Append("<fee_type><![CDATA[" + ArgsObjFees[i].FEE_TYPE.Trim() + "]]></fee_type>");
                        lsbuildxml.Append("<period_id><![CDATA[" + ArgsObjFees[i].PERIOD_ID.Trim() + "]]></period_id>");
                        lsbuildxml.Append("<amount><![CDATA[" + ArgsObjFees[i].AMOUNT.Trim() + "]]></amount>");
                        lsbuildxml.Append("<paid_amount><![CDATA[" + ArgsObjFees[i].PAID_AMOUNT.Trim() + "]]></paid_amount>");

                        lsbuildxml.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        lsbuildxml.Append("</row>");
                    }
                    lsbuildxml.Append("</params></main>");
                }
                else
                {
                    LbStatus = false;
                    LsReturnMessage = "017";
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbStatus = false;
            }
            LsXMLFeeDetails = lsbuildxml.ToString().Trim();
            return LbStatus;
        }
        /// <summary>
        /// Same layout as GenerateFeeDetailsParamXML, with an extra fx_code element per row, for
        /// corporate applications. It writes the same LsXMLFeeDetails field, so whichever generator
        /// ran last decides what is sent.
        /// </summary>
        private bool GenerateCorpFeeDetailsParamXML(FeeDetailsParams[] ArgsObjFees, ref string LsReturnMessage)
        {
            System.Text.StringBuilder lsbuildxml = new System.Text.StringBuilder();
            bool LbStatus = true;

            try
            {
                if (ArgsObjFees.Length > 0)
                {
                    lsbuildxml.Append("<main><params>");
                    for (int i = 0; i < ArgsObjFees.Length; i++)
                    {
                        lsbuildxml.Append("<row>");
                        lsbuildxml.Append("<property_id><![CDATA[" + ArgsObjFees[i].PROPERTY_ID.Trim() + "]]></property_id>");
                        lsbuildxml.Append("<mem_type_id><![CDATA[" + ArgsObjFees[i].MEMBERSHIP_TYPE.Trim() + "]]></mem_type_id>");
                        lsbuildxml.Append("<fee_type><![CDATA[" + ArgsObjFees[i].FEE_TYPE.Trim() + "]]></fee_type>");
                        lsbuildxml.Append("<period_id><![CDATA[" + ArgsObjFees[i].PERIOD_ID.Trim() + "]]></period_id>");
                        lsbuildxml.Append("<fx_code><![CDATA[" + ArgsObjFees[i].FX_CODE.Trim() + "]]></fx_code>");
                        lsbuildxml.Append("<amount><![CDATA[" + ArgsObjFees[i].AMOUNT.Trim() + "]]></amount>");
                        lsbuildxml.Append("<paid_amount><![CDATA[" + ArgsObjFees[i].PAID_AMOUNT.Trim() + "]]></paid_amount>");

                        lsbuildxml.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        lsbuildxml.Append("</row>");
                    }
                    lsbuildxml.Append("</params></main>");
                }
                else
                {
                    LbStatus = false;
                    LsReturnMessage = "017";
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbStatus = false;
            }
            LsXMLFeeDetails = lsbuildxml.ToString().Trim();
            return LbStatus;
        }
        private bool GeneratePropertyXML(Properties[] ArgsObjProp, ref string LsReturnMessage)
        {
            System.Text.StringBuilder lsbuildxml = new System.Text.StringBuilder();
            bool LbStatus = true;

            try
            {
                lsbuildxml.Append("<main><property>");
                for (int i = 0; i < ArgsObjProp.Length; i++)
                {
                    lsbuildxml.Append("<row>");
                    lsbuildxml.Append("<property_id><![CDATA[" + ArgsObjProp[i].PROPERTY_ID.Trim() + "]]></property_id>");
                    lsbuildxml.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                    lsbuildxml.Append("</row>");
                }
                lsbuildxml.Append("</property></main>");
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbStatus = false;
            }
            return LbStatus;
        }

        private bool GenerateIdentityXML(Identities[] ArgsObjIds, ref string LsReturnMessage)
        {
            System.Text.StringBuilder lsbuildxml = new System.Text.StringBuilder();
            bool LbStatus = true;

            try
            {
                lsbuildxml.Append("<main><identity>");
                for (int i = 0; i < ArgsObjIds.Length; i++)
                {
                    lsbuildxml.Append("<row>");
                    lsbuildxml.Append("<identity_type><![CDATA[" + ArgsObjIds[i].TYPE.Trim() + "]]></identity_type>");
                    lsbuildxml.Append("<doc_number><![CDATA[" + ArgsObjIds[i].DOCUMENT_NO.Trim() + "]]></doc_number>");
                    lsbuildxml.Append("<doc_expiry_date>" + CoreCommon.PFDBDateFormat(ArgsObjIds[i].EXPIRY_DATE) + "</doc_expiry_date>");
                    lsbuildxml.Append("<doc_issue_date>" + CoreCommon.PFDBDateFormat(ArgsObjIds[i].ISSUE_DATE) + "</doc_issue_date>");
                    lsbuildxml.Append("<issued_at><![CDATA[" + ArgsObjIds[i].ISSUED_AT.Trim() + "]]></issued_at>");
                    lsbuildxml.Append("<issue_country><![CDATA[" + ArgsObjIds[i].ISSUING_COUNTRY.Trim() + "]]></issue_country>");
                    lsbuildxml.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                    lsbuildxml.Append("</row>");
                }
                lsbuildxml.Append("</identity></main>");
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LsReturnMessage = ex.Message.Trim();
                LbStatus = false;
            }
            return LbStatus;
        }

        private bool GenerateDependentXML(Dependents[] ArgsObjDpdt, ref string LsReturnMessage)
        {
            System.Text.StringBuilder lsbuildxml = new System.Text.StringBuilder();
            bool LbStatus = true;


            try
            {
                if (ArgsObjDpdt != null)
                {
                    lsbuildxml.Append("<main><dependent>");
                    for (int i = 0; i < ArgsObjDpdt.Length; i++)
                    {
                        lsbuildxml.Append("<row>");
                        lsbuildxml.Append("<member_title_id><![CDATA[" + ArgsObjDpdt[i].TITLE_ID.Trim() + "]]></member_title_id>");
                        lsbuildxml.Append("<member_name_last><![CDATA[" + ArgsObjDpdt[i].LAST_NAME.Trim() + "]]></member_name_last>");
                        lsbuildxml.Append("<member_name_first><![CDATA[" + ArgsObjDpdt[i].FIRST_NAME.Trim() + "]]></member_name_first>");
                        lsbuildxml.Append("<member_gender><![CDATA[" + ArgsObjDpdt[i].GENDER.Trim() + "]]></member_gender>");
                        lsbuildxml.Append("<member_marital_status><![CDATA[" + ArgsObjDpdt[i].MARITAL_STATUS.Trim() + "]]></member_marital_status>");
                        lsbuildxml.Append("<member_dob>" + CoreCommon.PFDBDateFormat(ArgsObjDpdt[i].DATE_OF_BIRTH) + "</member_dob>");
                        lsbuildxml.Append("<member_anniversary>" + CoreCommon.PFDBDateFormat(ArgsObjDpdt[i].DATE_OF_ANNIVERSARY) + "</member_anniversary>");
                        lsbuildxml.Append("<member_email>" + ArgsObjDpdt[i].EMAIL + "</member_email>");
                        lsbuildxml.Append("<member_phone>" + ArgsObjDpdt[i].Phone + "</member_phone>");
                        lsbuildxml.Append("<member_mobile>" + ArgsObjDpdt[i].Mobile + "</member_mobile>");
                        lsbuildxml.Append("<relation_id><![CDATA[" + ArgsObjDpdt[i].RELATION_ID.Trim() + "]]></relation_id>");
                        lsbuildxml.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        lsbuildxml.Append("</row>");
                    }
                    lsbuildxml.Append("</dependent></main>");
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbStatus = false;
            }

            return LbStatus;
        }

        private bool GenerateNomineeXML(Nominee[] ArgsObjNm, ref string LsReturnMessage)
        {
            System.Text.StringBuilder lsbuildxml = new System.Text.StringBuilder();
            bool LbStatus = true;


            try
            {
                if (ArgsObjNm != null)
                {
                    lsbuildxml.Append("<main><Nominee>");
                    for (int i = 0; i < ArgsObjNm.Length; i++)
                    {
                        lsbuildxml.Append("<row>");
                        lsbuildxml.Append("<member_title_id><![CDATA[" + ArgsObjNm[i].TITLE_ID.Trim() + "]]></member_title_id>");
                        lsbuildxml.Append("<member_name_last><![CDATA[" + ArgsObjNm[i].LAST_NAME.Trim() + "]]></member_name_last>");
                        lsbuildxml.Append("<member_name_first><![CDATA[]]></member_name_first>");
                        lsbuildxml.Append("<member_gender><![CDATA[" + ArgsObjNm[i].GENDER.Trim() + "]]></member_gender>");
                        lsbuildxml.Append("<member_marital_status><![CDATA[" + ArgsObjNm[i].MARITAL_STATUS.Trim() + "]]></member_marital_status>");
                        lsbuildxml.Append("<member_dob>" + CoreCommon.PFDBDateFormat(ArgsObjNm[i].DATE_OF_BIRTH) + "</member_dob>");
                        lsbuildxml.Append("<member_anniversary>" + CoreCommon.PFDBDateFormat(ArgsObjNm[i].DATE_OF_ANNIVERSARY) + "</member_anniversary>");
                        lsbuildxml.Append("<member_email>" + ArgsObjNm[i].EMAIL.Trim() + "</member_email>");
                        lsbuildxml.Append("<member_phone>" + ArgsObjNm[i].Phone.Trim() + "</member_phone>");
                        lsbuildxml.Append("<member_mobile>" + ArgsObjNm[i].Mobile.Trim() + "</member_mobile>");
                        lsbuildxml.Append("<relation_id><![CDATA[C]]></relation_id>");
                        lsbuildxml.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        lsbuildxml.Append("</row>");
                    }
                    lsbuildxml.Append("</Nominee></main>");
                }
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbStatus = false;
            }

            return LbStatus;
        }

        private bool GenerateAddressXML(Address[] ArgsObjAddr, ref string LsReturnMessage)
        {
            System.Text.StringBuilder lsbuildxml = new System.Text.StringBuilder();
            bool LbStatus = true;

            try
            {
                lsbuildxml.Append("<main><address>");
                for (int i = 0; i < ArgsObjAddr.Length; i++)
                {
                    lsbuildxml.Append("<row>");
                    lsbuildxml.Append("<addresstype_id><![CDATA[" + ArgsObjAddr[i].TYPE.Trim() + "]]></addresstype_id>");
                    lsbuildxml.Append("<address_1><![CDATA[" + ArgsObjAddr[i].ADDRESS_1.Trim() + "]]></address_1>");
                    lsbuildxml.Append("<address_2><![CDATA[" + ArgsObjAddr[i].ADDRESS_2.Trim() + "]]></address_2>");
                    lsbuildxml.Append("<address_3><![CDATA[" + ArgsObjAddr[i].ADDRESS_3.Trim() + "]]></address_3>");
                    lsbuildxml.Append("<city><![CDATA[" + ArgsObjAddr[i].CITY.Trim() + "]]></city>");
                    lsbuildxml.Append("<state><![CDATA[" + ArgsObjAddr[i].STATE.Trim() + "]]></state>");
                    lsbuildxml.Append("<zip><![CDATA[" + ArgsObjAddr[i].ZIP.Trim() + "]]></zip>");
                    lsbuildxml.Append("<country_code><![CDATA[" + ArgsObjAddr[i].COUNTRY.Trim() + "]]></country_code>");
                    lsbuildxml.Append("<phone_no_1><![CDATA[" + ArgsObjAddr[i].PHONE_1.Trim() + "]]></phone_no_1>");
                    lsbuildxml.Append("<phone_no_2><![CDATA[" + ArgsObjAddr[i].PHONE_2.Trim() + "]]></phone_no_2>");
                    lsbuildxml.Append("<phone_no_3><![CDATA[" + ArgsObjAddr[i].PHONE_3.Trim() + "]]></phone_no_3>");
                    lsbuildxml.Append("<fax><![CDATA[" + ArgsObjAddr[i].FAX.Trim() + "]]></fax>");
                    lsbuildxml.Append("<isdefault><![CDATA[" + ArgsObjAddr[i].IS_DEFAULT + "]]></isdefault>");
                    lsbuildxml.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                    lsbuildxml.Append("</row>");
                }
                lsbuildxml.Append("</address></main>");
            }
            catch (Exception ex)
            {
                LsReturnMessage = ex.Message.Trim();
                LbStatus = false;
            }
            return LbStatus;
        }
        /// <summary>
        /// Renames uploaded photo and signature files inside LsImageServerPath to the profile id
        /// followed by _Photo or _Sign and the upload's extension. When the placeholder default.png
        /// or sign.png is selected, it deletes the profile's stored file instead. Each copy or
        /// delete runs only when the paths resolve inside the image folder. Any exception is caught
        /// and ignored, so a file problem never changes the result of Create or Update.
        /// </summary>
        private void RenameImage(string LsImgUrl, string LsSignUrl, int LiProfileId, string LsImgorg, string LsSignorg)
        {
            try
            {
                string filePathTemp, filePathTempSign;
                string FilePathNew = string.Empty;
                string FilePathNewSign = string.Empty;
                // The parameters LsImgUrl and LsSignUrl hide the fields of the same name, so the
                // values passed in are the ones used.
                string LsFilePath = LsImageServerPath;
                string Lsdefaultpath = LsGeneralImageServerPath;
                string str_Filename = string.Empty;
                string str_Filename1 = string.Empty;
                string fileExt = string.Empty;
                string fileExt1 = string.Empty;
                string newfileName = string.Empty;
                string newfileName1 = string.Empty;
                string FilePathOld = string.Empty;
                string FilePathOldSign = string.Empty;

                filePathTemp = LsImageServerPath + LsImgUrl;
                filePathTempSign = LsImageServerPath + LsSignUrl;

                str_Filename = Path.GetFileName(filePathTemp);
                str_Filename1 = Path.GetFileName(filePathTempSign);


                // The extension includes its dot, for example .png for an upload named abc.png,
                // and is empty when the name has none.
                fileExt = System.IO.Path.GetExtension(filePathTemp);
                fileExt1 = System.IO.Path.GetExtension(filePathTempSign);

                if (LsImgUrl != "default.png")
                {
                    // For example, profile 57 and an upload named abc.jpg give 57_Photo.jpg as the
                    // new path and abc.jpg as the old path, both inside the image folder.
                    newfileName = LiProfileId.ToString() + "_Photo" + fileExt;
                    FilePathNew = LsFilePath + newfileName;
                    FilePathOld = LsFilePath + LsImgUrl;
                }
                else
                {
                    // Placeholder chosen: the old path names the profile's own file with the
                    // extension passed in, so that file is the one deleted below. FilePathNew
                    // stays empty.
                    newfileName = LiProfileId.ToString() + "_Photo" + LsImgorg;
                    FilePathOld = LsFilePath + newfileName;
                }

                if (LsSignUrl != "sign.png")
                {

                    // For example, profile 57 and a signature upload named s1.png give 57_Sign.png
                    // as the target.
                    newfileName1 = LiProfileId.ToString() + "_Sign" + fileExt1;
                    FilePathNewSign = LsFilePath + newfileName1;
                    FilePathOldSign = LsFilePath + LsSignUrl;
                }
                else
                {
                    newfileName1 = LiProfileId.ToString() + "_Sign" + LsSignorg;
                    FilePathOldSign = LsFilePath + newfileName1;
                }

                // Skipped when the upload already has the target name. Copying onto itself and
                // then deleting would remove the only copy.
                if (LsImgUrl != "default.png" && FilePathNew != FilePathOld && IsInImageFolder(LsFilePath, FilePathOld) && IsInImageFolder(LsFilePath, FilePathNew))
                {
                    // Copying with overwrite and then deleting replaces any earlier photo stored
                    // for this profile under the same extension.
                    File.Copy(FilePathOld, FilePathNew, true);
                    File.Delete(FilePathOld);
                }

                // File.Delete does not throw when the file is absent, so a profile without a
                // stored photo goes through silently.
                if (LsImgUrl == "default.png" && IsInImageFolder(LsFilePath, FilePathOld))
                {
                    File.Delete(FilePathOld);
                }

                // Same rule for the signature: a rename only when the names differ and both paths
                // stay inside the folder.
                if (LsSignUrl != "sign.png" && FilePathNewSign != FilePathOldSign && IsInImageFolder(LsFilePath, FilePathOldSign) && IsInImageFolder(LsFilePath, FilePathNewSign))
                {
                    File.Copy(FilePathOldSign, FilePathNewSign, true);
                    File.Delete(FilePathOldSign);
                }

                // Deletes the stored signature when the placeholder is selected. A missing file is
                // not an error.
                if (LsSignUrl == "sign.png" && IsInImageFolder(LsFilePath, FilePathOldSign))
                {
                    File.Delete(FilePathOldSign);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Resolves both paths with Path.GetFullPath and checks, ignoring case, that the file lies
        /// under the folder. Appending _ before GetDirectoryName makes a folder that ends in a
        /// separator resolve to itself, so D:\img\ gives the root D:\img\. A folder without a
        /// trailing separator resolves to its parent, so D:\img gives D:\.
        /// </summary>
        private static bool IsInImageFolder(string LsFolder, string LsFile)
        {
            string LsRoot = Path.GetDirectoryName(Path.GetFullPath(LsFolder + "_"));
            // Ensures the root ends in a separator, so a folder D:\img\ does not match a file
            // under D:\img2\.
            if (!LsRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                LsRoot += Path.DirectorySeparatorChar;
            }
            // GetFullPath collapses .. segments first, so a name such as ..\x.png resolves outside
            // the folder and the check returns false.
            return Path.GetFullPath(LsFile).StartsWith(LsRoot, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region "Address"

        /// <summary>
        /// Looks up the stored address of type LsAddressType for profile LiProfileID and names the
        /// first table Address. The LsPropertyID argument is not sent.
        /// </summary>
        public bool FetchAddress(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@profile_id", SqlDbType.BigInt),
                        new SqlParameter("@address_type",SqlDbType.NVarChar,4)
						};
            objSQLParam[0].Value = LiProfileID;
            objSQLParam[1].Value = LsAddressType;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchAddress", objSQLParam);
                // Renamed without a count check. An empty result set throws here, and the method
                // returns false with the message.
                ds.Tables[0].TableName = "Address";
                LbStatus = true;

            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        }
        #endregion

        #region "Nominee Property"
        public bool FetchNomineePropertyOnLoad(string ConfigPath, string LsPropertyid, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] objSQLParam ={
						new SqlParameter("@member_id", SqlDbType.NVarChar,10),
                        new SqlParameter("@userid",SqlDbType.NVarChar,4),
                        new SqlParameter("@property_id", SqlDbType.NVarChar,5)};
            objSQLParam[0].Value = LsCorporateID;
            objSQLParam[1].Value = LsUserId;
            objSQLParam[2].Value = LsPropertyid;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_nomineepropertydetails", objSQLParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "clublist";
                }
                LbStatus = true;
            }
            catch (Exception ex)
            {
                LbStatus = false;
                CatchMessage = ex.Message;
            }
            return LbStatus;
        } 
        #endregion
    }
}
