/*
 * Holds one corporate member's details in private fields behind get/set properties and moves them
 * between those fields and SQL Server stored procedures. FetchDialogRecordsOnLoad and
 * FetchProfileRecordsOnLoad return lookup tables to the caller and copy a loaded member or profile
 * row into the fields. Create and Update run in a fixed order: CommonFunctions.Get_LIC_BASE_VALUE,
 * then ValidateRecord, then the save procedure, then a follow-up fetch returned through LdsOutput.
 * Every public method returns a bool and reports failures through ref strings. State shared
 * between methods is the static CoreCommon.CONNECTION_STRING, which most methods load from
 * ConfigPath while it is empty.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Data.SqlClient;
using WebClub.DAL;
using WebClub.CORE.Settings;

namespace WebClub.CORE.Members
{
    /// <summary>
    /// Instances carry state from one call to the next. Values that a load method copies into the
    /// fields stay there and are what Create or Update later sends. The profile ID, and after
    /// Create the member ID, that a save receives back are kept in the fields. UpdateMemberARID,
    /// FetchAddress and FetchProfileRecordsOnLoad then read LiProfileID from the field instead of
    /// taking it as an argument.
    /// </summary>
    public class CorporateMember
    {
        #region Declarations

        int LiProfileID;
        private double LdblNetWorth;
        string LsMember_id = string.Empty;
        int LiNoOfNominees;
        /// <summary>
        /// Filled during the dialog load from member_id_char_limit: table 16 when a member ID was
        /// given, table 15 when it was empty. It is only stored here and is exposed as
        /// MEMIDCHAR_LIMIT.
        /// </summary>
        int LiMemIdCharLimit;
        int Limemcnt;
        private double LdblAnnualInc;
        string LsStatusDesc = string.Empty;
        string LsWorkingPropID = string.Empty;
        string LsSalesmanID = string.Empty;
        string LsSalesmanName = string.Empty;
        string LsPrimaryPropID = string.Empty;
        string LsTitleID = string.Empty;
        string LsGender = string.Empty;
        string LsMarStat = string.Empty;
        /// <summary>
        /// Every DateTime field initialised from "01Jan1900" uses that value as a "not entered"
        /// marker. Wherever Create, Update, FetchCreditAmount or ValidateRecord compare a date with
        /// it, the marker turns into DBNull or a "blank" validation code instead of being treated
        /// as a real date.
        /// </summary>
        DateTime LdtDOB = Convert.ToDateTime("01Jan1900");
        /// <summary>
        /// This is not the field behind the ANNIVERSARY property, which reads and writes LdtAnni
        /// instead.
        /// </summary>
        DateTime LdtAnniv = Convert.ToDateTime("01Jan1900");
        string LsOldCode = string.Empty;
        string LsPrimaryPro = string.Empty;
        string LsFname = string.Empty;
        string LsLname = string.Empty;
        string LsMenuId = string.Empty;
        string LsUserId = string.Empty;
        string LsMemType = string.Empty;
        string LsMemCatID = string.Empty;
        string LsStatusID = string.Empty;
        string LsMemName = string.Empty;
        string LsPropertyName = string.Empty;
        string LsUpdatedStatusID = string.Empty;
        string LsCategoryName = string.Empty;
        string LsDefCurr = string.Empty;
        string LsOccupations = string.Empty;
        string LsNomineeof = string.Empty;
        string LsTitle = string.Empty;
        string LsMaritalStatus = string.Empty;
        string LsCategory = string.Empty;
        DateTime LdtActiveDate = Convert.ToDateTime("01Jan1900");
        DateTime LdtValiedTill = Convert.ToDateTime("01Jan1900");
        string LsOrganisation = string.Empty;
        string LsPosition = string.Empty;
        string LsDependentof = string.Empty;
        string LsDependentCode_Name = string.Empty;
        string LsAddressAsOnPrimary = string.Empty;
        string LsOwnBill = string.Empty;
        string LsOccID = string.Empty;
        string LsOrg = string.Empty;
        string LsOrgPos = string.Empty;
        string LsEmail = string.Empty;
        string LsImgUrl = string.Empty;
        string LsSignUrl = string.Empty;

        string LsXMLProperty = string.Empty;
        string LsXMLIdentity = string.Empty;
        string LsXMLAddress = string.Empty;
        string LsXMLDpdt = string.Empty;
        string LsXMLNominee = string.Empty;
        string LsXMLCharges = string.Empty;
        string LsDependentsAllowed = string.Empty;

        //Login imageHandeling
        string LsImgPath = string.Empty;//path name
        DateTime LdtApplDate = DateTime.Today;
        string Lipaymntamt = "";
        string Lspymntdt = string.Empty;
        string Lsphone = string.Empty;
        string Lsmobile = string.Empty;
        //New Properties
        string LsAddressType = string.Empty;
        /// <summary>
        /// Address line one, together with lines two and three, city, state, zip and country code,
        /// is sent trimmed by Create and Update. ValidateRecord requires only address line one
        /// (code 376), the address type (375) and the country code (082).
        /// </summary>
        string LsAddress_One = string.Empty;
        string LsAddress_Two = string.Empty;
        string LsAddress_Three = string.Empty;
        string LsCity = string.Empty;
        string LsState = string.Empty;
        string LsZipCode = string.Empty;
        string LsCountryCode = string.Empty;
        string LsCountryName = string.Empty;
        string LsContactNo = string.Empty;
        DateTime LdtInCorpdate = Convert.ToDateTime("01Jan1900");
        /// <summary>
        /// Field behind the ANNIVERSARY property.
        /// </summary>
        DateTime LdtAnni = Convert.ToDateTime("01Jan1900");
        string LsPostInClub = string.Empty;
        DateTime LdtPostUpto = Convert.ToDateTime("01Jan1900");
        DateTime LdtResignation = Convert.ToDateTime("01Jan1900");
        DateTime LdtAbsenteeFrom = Convert.ToDateTime("01Jan1900");
        DateTime LdtAbsenteeTo = Convert.ToDateTime("01Jan1900");
        string LsPreModeOfComm = string.Empty;
        string LsMemshipType = string.Empty;
        string LsCreditStatus = string.Empty;
        //New Corporate Member Readonly properties
        string LsMemOldId = string.Empty;
        string LsSharing = string.Empty;
        string LsCreFaciAllowed = string.Empty;
        /// <summary>
        /// Filled from the has_fees column of a single-row table in the dialog load: table 11 for
        /// an existing member, 10 for a new one.
        /// </summary>
        string LsHas_Fee = String.Empty;
        /// <summary>
        /// Filled from the dualar_id column: table 12 for an existing member, 11 for a new one.
        /// </summary>
        string Lsdualar_id = string.Empty;
        string Lswp_install = string.Empty;
        string LsContact_no_type = string.Empty;
        string LsAr_id_present = "N";
        //properties for checking auto member from property table
        string LsAuto_member = string.Empty;
        //GST Id
        string LsGSTIN = string.Empty;
        /// <summary>
        /// These fields and LsGSTIN are copied from the GST result set during the dialog load.
        /// LsGst_Installed instead comes from row 0 of the preceding single-row table, which it
        /// shares with Lswp_install.
        /// </summary>
        string LsARNNO = string.Empty;
        string LsSTATE = string.Empty;
        string LsGst_Installed = string.Empty;
        string LsSTATE_Code = string.Empty;

        // For Member creation
        string LsDepAppicable = string.Empty;               //Table field name dep_applicable
        string Lsvoting_allowed = string.Empty;             //Table field name is_voting_allowed
        string Lsdependentallowed = string.Empty;           //Table field name dependentallowed
        string LsNomination_allowed = string.Empty;         //Table field name is_nomination_allowed
        string Lsguest_allowed = string.Empty;              //Table field name is_guest_allowed
        string Lsdiscounttemplate = "";                     //"Table Field name disc_temp_code
        string LsXMLCHMapped = string.Empty;                // no table field name
        string Lsdependentcat = "";                          // table field name dependentcat
        string Lsbilling = "";                                 // table field namee billing
        string LsSharing_Perc = string.Empty;                  // table field name  sharing_perc
        string Lsallowed_no_members = string.Empty;            // table field name  allowed_no_members;
        string Lsperiodicity = string.Empty;                   // table field name  periodicity
        string LsCreditType = string.Empty;                  // table field name  credit_type
        string LsGuestAdultCharge = string.Empty;                    // table field name adult_charge
        string LsGuestChildCharge = string.Empty;                    // table field name child_charge
        string LsApplicable = string.Empty;                   // table field name is_applicable
        string LsDateUpdated = string.Empty;
        string LsUserCode = string.Empty;                     // table field name last_update_userid
        string LsFreeze = "N";                    // table field name freeze
        string LsPeriod = string.Empty;     // table field name has_validylimit
        /// <summary>
        /// Starts as an empty array rather than null.
        /// </summary>
        FacilityList[] LsxmlFacilityName = new FacilityList[0];                    //Array for Facility TRansaction to present in web page;
        string LsXmlFacilityData = string.Empty;
        string LsPreFix = string.Empty;                        //Table field name has_prefixes
        string LsCreditAccount = string.Empty;
        DateTime LdtLastBill = Convert.ToDateTime("01Jan1900");
        /// <summary>
        /// Loaded from ar_id during the dialog load. Inside UpdateMemberARID a parameter with the
        /// same name hides this field.
        /// </summary>
        string LsARID = string.Empty;
        string LsCapabilityFee = string.Empty;
        string LsCapabilityViewTran = string.Empty;
        string LsCapabilityAddClub = string.Empty;
        string LsHas_App = string.Empty;
        string LsDiscountTemp_Desc = string.Empty;
        /// <summary>
        /// Loaded from the exitmember column and exposed as EXISTING_MEMBER.
        /// </summary>
        string LsCheckExistingMember = string.Empty;
        string LsCheckMemberStatus = string.Empty;

        int Licorp_profile_id;
        int Liallowed_Guest_no;
        double LdblCreditLimit;
        /// <summary>
        /// Read from the totaldepen column of table 6, which only appears when a member ID was
        /// given. With several rows the last one wins.
        /// </summary>
        int LiTotalDependent;
        double LdblCorpShare;
        double LdblPckShare;
        double LdblOtherShare;

        string LsTermId = string.Empty;
        string LsMode = string.Empty;
        /// <summary>
        /// Filled from access_rights during the dialog load: table 13 for an existing member, 12
        /// for a new one.
        /// </summary>
        string LsAccessRight = string.Empty;
        string Lsref_doc_no = string.Empty;
        DateTime Ldtref_doc_date = Convert.ToDateTime("01Jan1900");
        string Lsremarks = string.Empty;
        string Lsapproved_by = string.Empty;
        /// <summary>
        /// Filled from nominee_from_app during the dialog load: table 14 for an existing member, 13
        /// for a new one.
        /// </summary>
        string Lsnominee_from_app = string.Empty;
        int Lino_guests_allowed;
        int Lidefault_life_months;
        string LsIdentificationType = string.Empty;
        string LsIdentificationNumber = string.Empty;
        DateTime Lsstartdt = Convert.ToDateTime("01Jan1900");
        DateTime LsDateBusiness = Convert.ToDateTime("01Jan1900");
        #endregion Declarations

        #region public Properties
        /// <summary>
        /// Input to FetchCreditAmount. Leave it at the 1900 default to send a null start date.
        /// </summary>
        public DateTime START_DATE
        {
            get { return Lsstartdt; }
            set { Lsstartdt = value; }
        }
        /// <summary>
        /// Available after FetchDialogRecordsOnLoad has run; the value is only stored here.
        /// </summary>
        public int MEMIDCHAR_LIMIT
        {
            get { return LiMemIdCharLimit; }
            set { LiMemIdCharLimit = value; }
        }
        /// <summary>
        /// Set this before calling FetchAddress, FetchProfileRecordsOnLoad or UpdateMemberARID,
        /// because they take the profile from here. A successful Create or Update overwrites it
        /// with the key the procedure returns.
        /// </summary>
        public int PROFILE_ID
        {
            get { return LiProfileID; }
            set { LiProfileID = value; }
        }
        /// <summary>
        /// Whether this is empty decides which table layout FetchDialogRecordsOnLoad expects, so
        /// set it before that call. After a successful Create it holds the ID the procedure
        /// returned.
        /// </summary>
        public string MEMBER_ID
        {
            get { return LsMember_id; }
            set { LsMember_id = value; }
        }
        public string PROPERTY_NAME
        {
            get { return LsPropertyName; }
            set { LsPropertyName = value; }
        }
        public string PRI_PROPERTY
        {
            get { return LsPrimaryPro; }
            set { LsPrimaryPro = value; }
        }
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
        /// <summary>
        /// Loaded from and sent as name_last. ValidateRecord reports 012 when it is blank after
        /// trimming.
        /// </summary>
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
        public string STATUS_ID
        {
            get { return LsStatusID; }
            set { LsStatusID = value; }
        }

        public string OCCUPATIONS
        {
            get { return LsOccupations; }
            set { LsOccupations = value; }
        }

        public string MENU_ID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }
        /// <summary>
        /// Passed to Get_LIC_BASE_VALUE and sent by every load and save. The declared size is
        /// NVarChar 4 on the loads and 5 on the saves.
        /// </summary>
        public string USER_ID
        {
            get { return LsUserId; }
            set { LsUserId = value; }
        }
        public string OLD_CODE
        {
            get { return LsOldCode; }
            set { LsOldCode = value; }
        }
        public string WORKING_PROID
        {
            get { return LsWorkingPropID; }
            set { LsWorkingPropID = value; }
        }
        public string NOMINEEOF
        {
            get { return LsNomineeof; }
            set { LsNomineeof = value; }
        }

        public string TITLE
        {
            get { return LsTitle; }
            set { LsTitle = value; }
        }

        public string GENDER
        {
            get { return LsGender; }
            set { LsGender = value; }
        }

        /// <summary>
        /// Backed by LsMaritalStatus, which no method here fills. FetchProfileRecordsOnLoad writes
        /// the separate field behind MARITIAL_STATUS.
        /// </summary>
        public string MARITAL_STATUS
        {
            get { return LsMaritalStatus; }
            set { LsMaritalStatus = value; }
        }

        public string CATEGORY
        {
            get { return LsCategory; }
            set { LsCategory = value; }
        }

        public DateTime ACTIVE_DATE
        {
            get { return LdtActiveDate; }
            set { LdtActiveDate = value; }
        }

        /// <summary>
        /// When loaded, a null or blank member_end becomes the current date and time. That value
        /// then feeds the 411 ordering check against ACTIVE_DATE.
        /// </summary>
        public DateTime VALIED_TILL
        {
            get { return LdtValiedTill; }
            set { LdtValiedTill = value; }
        }

        public string ORGANISATION
        {
            get { return LsOrganisation; }
            set { LsOrganisation = value; }
        }

        public string POSITION
        {
            get { return LsPosition; }
            set { LsPosition = value; }
        }

        public string DEPENDENTOF
        {
            get { return LsDependentof; }
            set { LsDependentof = value; }
        }

        public string DEPENDENTCODE_NAME
        {
            get { return LsDependentCode_Name; }
            set { LsDependentCode_Name = value; }
        }

        public string ADDRESS_AS_ON_PRIMARY
        {
            get { return LsAddressAsOnPrimary; }
            set { LsAddressAsOnPrimary = value; }
        }

        public string OWN_BILL
        {
            get { return LsOwnBill; }
            set { LsOwnBill = value; }
        }

        public DateTime DOB
        {
            get { return LdtDOB; }
            set { LdtDOB = value; }
        }
        /// <summary>
        /// Reads and writes LdtAnni, not LdtAnniv.
        /// </summary>
        public DateTime ANNIVERSARY
        {
            get { return LdtAnni; }
            set { LdtAnni = value; }
        }

        public string POST_IN_CLUB
        {
            get { return LsPostInClub; }
            set { LsPostInClub = value; }
        }
        public DateTime POST_UPTO
        {
            get { return LdtPostUpto; }
            set { LdtPostUpto = value; }
        }
        public DateTime RESIGNATION
        {
            get { return LdtResignation; }
            set { LdtResignation = value; }
        }
        public DateTime ABSENTEE_FROM
        {
            get { return LdtAbsenteeFrom; }
            set { LdtAbsenteeFrom = value; }
        }
        public DateTime ABSENTEE_TO
        {
            get { return LdtAbsenteeTo; }
            set { LdtAbsenteeTo = value; }
        }
        public int NO_NOMINEES
        {
            get { return LiNoOfNominees; }
            set { LiNoOfNominees = value; }
        }
        //Corporate
        public String SHARING
        {
            get { return LsSharing; }
            set { LsSharing = value; }
        }
        public String CREDIT_FAC_ALLOWED
        {
            get { return LsCreFaciAllowed; }
            set { LsCreFaciAllowed = value; }
        }

        /// <summary>
        /// Required by ValidateRecord (045). ValidateEmailID also checks its format (363) unless
        /// the value contains an asterisk.
        /// </summary>
        public string EMAIL_ID
        {
            get { return LsEmail; }
            set { LsEmail = value; }
        }
        public string IMAGE_URL
        {
            get { return LsImgUrl; }
            set { LsImgUrl = value; }
        }
        public string SIGNATURE_URL
        {
            get { return LsSignUrl; }
            set { LsSignUrl = value; }
        }
        public string IMAGE_PATH
        {
            get { return LsImgPath; }
            set { LsImgPath = value; }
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
        public string CONTACTNO
        {
            get { return LsContactNo; }
            set { LsContactNo = value; }
        }
        /// <summary>
        /// Saved as it stands, so leaving the 1900 default sends that date rather than a null.
        /// </summary>
        public DateTime INCORPORATION_DATE
        {
            get { return LdtInCorpdate; }
            set { LdtInCorpdate = value; }
        }
        public string CREDIT_ACCOUNT
        {
            get { return LsCreditAccount; }
            set { LsCreditAccount = value; }
        }
        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }
        }
        //Corporate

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
        /// <summary>
        /// Filled from the maritial_status column by FetchProfileRecordsOnLoad. It is a different
        /// field from the one behind MARITAL_STATUS.
        /// </summary>
        public string MARITIAL_STATUS
        {
            get { return LsMarStat; }
            set { LsMarStat = value; }
        }
        public double ANNUAL_INCOME
        {
            get { return LdblAnnualInc; }
            set { LdblAnnualInc = value; }
        }
        public Double NET_WORTH
        {
            get { return LdblNetWorth; }
            set { LdblNetWorth = value; }
        }
        public string PRE_MODE_COMMUNICATION
        {
            get { return LsPreModeOfComm; }
            set { LsPreModeOfComm = value; }
        }
        public string MEMBERSHIP_TYPE
        {
            get { return LsMemshipType; }
            set { LsMemshipType = value; }
        }
        public string CREDIT_STATUS
        {
            get { return LsCreditStatus; }
            set { LsCreditStatus = value; }
        }

        /// <summary>
        /// Defaults to the construction date instead of the 1900 marker.
        /// </summary>
        public DateTime APPLIED_DATE
        {
            get { return LdtApplDate; }
            set { LdtApplDate = value; }
        }
        public String MEMBER_OLD_ID
        {
            get { return LsMemOldId; }
            set { LsMemOldId = value; }
        }
        /// <summary>
        /// Checked by ValidateRecord against ACTIVE_DATE when both are set.
        /// </summary>
        public DateTime LAST_BILLING
        {
            get { return LdtLastBill; }
            set { LdtLastBill = value; }
        }
        /// <summary>
        /// Filled by the dialog load from ar_id. Create and Update do not send it.
        /// </summary>
        public String AR_ID
        {
            get { return LsARID; }
            set { LsARID = value; }
        }
        public int TOTAL_DEPENDENT
        {
            get { return LiTotalDependent; }
            set { LiTotalDependent = value; }
        }
        /// <summary>
        /// Filled from has_application: table 10 for an existing member, 9 for a new one, always
        /// from row 0.
        /// </summary>
        public string HAS_APP
        {
            get { return LsHas_App; }
            set { LsHas_App = value; }
        }
        public string TERM_ID
        {
            get { return LsTermId; }
            set { LsTermId = value; }
        }
        public string HAS_FEE
        {
            get { return LsHas_Fee; }
            set { LsHas_Fee = value; }
        }
        public string DUAL_ARID
        {
            get { return Lsdualar_id; }
            set { Lsdualar_id = value; }
        }
        public string Webprolific_Install
        {
            get { return Lswp_install; }
            set { Lswp_install = value; }
        }
        public String MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }
        /// <summary>
        /// Filled from access_rights during the dialog load.
        /// </summary>
        public String ACCESSRIGHT
        {
            get { return LsAccessRight; }
            set { LsAccessRight = value; }
        }

        public String RESG_REF_DOC_NO
        {
            get { return Lsref_doc_no; }
            set { Lsref_doc_no = value; }
        }
        /// <summary>
        /// Sent only by Update. The 1900 marker goes as DBNull.
        /// </summary>
        public DateTime RESG_REF_DOC_DATE
        {
            get { return Ldtref_doc_date; }
            set { Ldtref_doc_date = value; }
        }
        public String RESG_REF_REMARKS
        {
            get { return Lsremarks; }
            set { Lsremarks = value; }
        }
        public String RESG_APPROVEDBY
        {
            get { return Lsapproved_by; }
            set { Lsapproved_by = value; }
        }

        /// <summary>
        /// Loaded from contact_no_type by the dialog load and sent back only by Update.
        /// </summary>
        public String CONTACT_NO_TYPE
        {
            get { return LsContact_no_type; }
            set { LsContact_no_type = value; }
        }

        /// <summary>
        /// Filled from auto_member_id during the dialog load.
        /// </summary>
        public String AUTOMEMBER
        {
            get { return LsAuto_member; }
            set { LsAuto_member = value; }
        }

        public string PREFIX
        {
            get { return LsPreFix; }
            set { LsPreFix = value; }
        }

        public string DEPENDANTS_ALLOWED
        {
            get { return Lsdependentallowed; }
            set { Lsdependentallowed = value; }
        }
        public string BILLING
        {
            get { return Lsbilling; }
            set { Lsbilling = value; }
        }
        public string DEP_CATEGOTY
        {
            get { return Lsdependentcat; }
            set { Lsdependentcat = value; }
        }
        public string DISCOUNT_TEMPLATE
        {
            get { return Lsdiscounttemplate; }
            set { Lsdiscounttemplate = value; }
        }
        public string DEP_APPLICABLE
        {
            get { return LsDepAppicable; }
            set { LsDepAppicable = value; }
        }
        public string CREDIT_TYPE
        {
            get { return LsCreditType; }
            set { LsCreditType = value; }
        }
        public string SHARING_PERC
        {
            get { return LsSharing_Perc; }
            set { LsSharing_Perc = value; }
        }
        public string ALLOWED_MAX_MEMBERS
        {
            get { return Lsallowed_no_members; }
            set { Lsallowed_no_members = value; }
        }
        public int CORP_PROFILE_ID
        {
            get { return Licorp_profile_id; }
            set { Licorp_profile_id = value; }
        }
        public string VOTING_ALLOWED
        {
            get { return Lsvoting_allowed; }
            set { Lsvoting_allowed = value; }
        }
        public string NOMINATION_ALLOWED
        {
            get { return LsNomination_allowed; }
            set { LsNomination_allowed = value; }
        }
        public string GUEST_ALLOWED
        {
            get { return Lsguest_allowed; }
            set { Lsguest_allowed = value; }
        }
        public int NO_OF_GUEST_ALLOWED
        {
            get { return Lino_guests_allowed; }
            set { Lino_guests_allowed = value; }
        }
        public int DEFAULT_LIFE_MONTHS
        {
            get { return Lidefault_life_months; }
            set { Lidefault_life_months = value; }
        }
        public string PERIODICITY
        {
            get { return Lsperiodicity; }
            set { Lsperiodicity = value; }
        }
        public double CREDIT_LIMIT
        {
            get { return LdblCreditLimit; }
            set { LdblCreditLimit = value; }
        }
        public string APPLICABLE
        {
            get { return LsApplicable; }
            set { LsApplicable = value; }
        }
        public string ADULT_CHARGE
        {
            get { return LsGuestAdultCharge; }
            set { LsGuestAdultCharge = value; }
        }
        public string CHILD_CHARGE
        {
            get { return LsGuestChildCharge; }
            set { LsGuestChildCharge = value; }
        }
        public string PERIOD
        {
            get { return LsPeriod; }
            set { LsPeriod = value; }
        }
        /// <summary>
        /// The three CAPABILITY_ properties come from single-column tables of the dialog load. They
        /// are at 7–9 for an existing member and 6–8 for a new one, and with several rows the last
        /// one wins.
        /// </summary>
        public string CAPABILITY_FEE
        {
            get { return LsCapabilityFee; }
            set { LsCapabilityFee = value; }
        }
        public string CAPABILITY_VIEW_TRAN
        {
            get { return LsCapabilityViewTran; }
            set { LsCapabilityViewTran = value; }
        }
        public string CAPABILITY_ADD_CLUB
        {
            get { return LsCapabilityAddClub; }
            set { LsCapabilityAddClub = value; }
        }
        public double CORPORATE_SHARE
        {
            get { return LdblCorpShare; }
            set { LdblCorpShare = value; }
        }
        public double OTHER_SHARE
        {
            get { return LdblOtherShare; }
            set { LdblOtherShare = value; }
        }
        public double PACKAGE_SHARE
        {
            get { return LdblPckShare; }
            set { LdblPckShare = value; }
        }
        public String DISCOUNT_TEMP_DESC
        {
            get { return LsDiscountTemp_Desc; }
            set { LsDiscountTemp_Desc = value; }
        }
        /// <summary>
        /// Holds the exitmember column from the dialog load.
        /// </summary>
        public string EXISTING_MEMBER
        {
            get { return LsCheckExistingMember; }
            set { LsCheckExistingMember = value; }
        }
        public string MEMBER_STATUS
        {
            get { return LsCheckMemberStatus; }
            set { LsCheckMemberStatus = value; }
        }
        public String NOMINEE_FROM_APP
        {
            get { return Lsnominee_from_app; }
            set { Lsnominee_from_app = value; }
        }
        public string ARID_PRESENT
        {
            get { return LsAr_id_present; }
            set { LsAr_id_present = value; }
        }
        /// <summary>
        /// Taken from the last row of the GST table in the dialog load.
        /// </summary>
        public string GSTIN
        {
            get { return LsGSTIN; }
            set { LsGSTIN = value; }
        }
        public string ARNNO
        {
            get { return LsARNNO; }
            set { LsARNNO = value; }
        }
        /// <summary>
        /// Separate from STATE: this holds the GST table's STATE column, while STATE holds the
        /// address state.
        /// </summary>
        public string GST_STATE
        {
            get { return LsSTATE; }
            set { LsSTATE = value; }
        }
        public string GST_INSTALLED
        {
            get { return LsGst_Installed; }
            set { LsGst_Installed = value; }
        }
        /// <summary>
        /// Taken from the state_code column of the same GST rows.
        /// </summary>
        public string STATE_CODE
        {
            get { return LsSTATE_Code; }
            set { LsSTATE_Code = value; }
        }
        public string IDENTIFICATION_TYPE
        {
            get { return LsIdentificationType; }
            set { LsIdentificationType = value; }
        }

        public string IDENTIFICATION_NUMBER
        {
            get { return LsIdentificationNumber; }
            set { LsIdentificationNumber = value; }
        }
        public DateTime DATE_BUSINESS
        {
            get { return LsDateBusiness; }
            set { LsDateBusiness = value; }
        }
        #endregion public Properties

        #region Methods

        /// <summary>
        /// Runs clb_members_corpdlgonload, names the lookup tables for the caller and copies member
        /// and setting values from the rest into the fields. Returns true when the call and every
        /// read succeed, and also when the procedure returns no tables at all. Any exception, such
        /// as a missing table or an empty single-row table, sets CatchMessage and returns false.
        /// Fields assigned before the failing read keep their new values.
        /// </summary>
        public bool FetchDialogRecordsOnLoad(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string CatchMessage)
        {
            bool RetVal = false;
            // validfrm stays empty when member_start is null, which triggers the DateTime.Now
            // fallback below.
            string validfrm = string.Empty;
            string validto = string.Empty;
            // Only the property ID is an argument. The member, user, terminal, mode and menu
            // values come from the fields, so set MEMBER_ID, USER_ID, TERM_ID, MODE and MENU_ID
            // before calling.
            SqlParameter[] Params = new SqlParameter[6];
            Params[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            Params[0].Value = LsMember_id;
            Params[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Params[1].Value = LsPropertyId;
            Params[2] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
            Params[2].Value = LsUserId;
            Params[3] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            Params[3].Value = LsTermId;
            Params[4] = new SqlParameter("@mode", SqlDbType.NChar, 1);
            Params[4].Value = LsMode;
            Params[5] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            Params[5].Value = LsMenuId;
            try
            {
                // CoreCommon.GetConnectionString is called only while the shared CONNECTION_STRING
                // is still empty.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // ds is replaced as soon as the procedure returns, so the caller receives it even
                // when a later read throws.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_members_corpdlgonload", Params);
                // Only a completely empty result is guarded. Any table count smaller than the
                // layout read below throws at the first missing index.
                if (ds.Tables.Count > 0)
                {
                    // Tables 0–4 sit at the same position in both layouts; the tables after them
                    // shift depending on whether a member ID was given.
                    ds.Tables[0].TableName = "AddressType";
                    ds.Tables[1].TableName = "MembershipType";
                    ds.Tables[2].TableName = "MembershipStatus";
                    ds.Tables[3].TableName = "CreditStatus";
                    ds.Tables[4].TableName = "defaultcontactno";

                    // The existing-member result has one extra table ahead of the settings tables,
                    // so each single-row setting is one index further along than for a new member.
                    // has_application is at 10 instead of 9, has_fees at 11 instead of 10, and
                    // dualar_id at 12 instead of 11. Each reads row 0, so an empty settings table
                    // throws.
                    if (LsMember_id != "")
                    {
                        LsHas_App = Convert.ToString(ds.Tables[10].Rows[0]["has_application"]);
                    }
                    else
                    {
                        LsHas_App = Convert.ToString(ds.Tables[9].Rows[0]["has_application"]);
                    }

                    if (LsMember_id != "")
                    {
                        LsHas_Fee = Convert.ToString(ds.Tables[11].Rows[0]["has_fees"]);
                    }
                    else
                    {
                        LsHas_Fee = Convert.ToString(ds.Tables[10].Rows[0]["has_fees"]);
                    }

                    if (LsMember_id != "")
                    {
                        Lsdualar_id = Convert.ToString(ds.Tables[12].Rows[0]["dualar_id"]);
                    }
                    else
                    {
                        Lsdualar_id = Convert.ToString(ds.Tables[11].Rows[0]["dualar_id"]);
                    }
                    // For an existing member, table 5 is the member row and tables 6–9 hold the
                    // dependent count and the three capability flags.
                    if (LsMember_id.Trim() != string.Empty)
                    {
                        //this table will fill if the member_id has been filled
                        ds.Tables[5].TableName = "CorporateMemberData";
                        foreach (DataRow drMember in ds.Tables["CorporateMemberData"].Rows)
                        {
                            LiProfileID = Convert.ToInt32(drMember["profile_id"]);
                            LsLname = Convert.ToString(drMember["name_last"]);
                            LsAddressType = Convert.ToString(drMember["address_type"]);
                            LsAddress_One = Convert.ToString(drMember["address_1"]);
                            LsAddress_Two = Convert.ToString(drMember["address_2"]);
                            LsAddress_Three = Convert.ToString(drMember["address_3"]);
                            LsCity = Convert.ToString(drMember["city"]);
                            LsState = Convert.ToString(drMember["state"]);
                            LsZipCode = Convert.ToString(drMember["zip"]);
                            LsCountryCode = Convert.ToString(drMember["country_id"]);
                            LsCountryName = Convert.ToString(drMember["DESCRIPTION"]);
                            LsContactNo = Convert.ToString(drMember["mobile_number"]);
                            LsEmail = Convert.ToString(drMember["preferred_email_id"]);
                            LsPreModeOfComm = Convert.ToString(drMember["preferred_comm_mode"]);
                            LdtInCorpdate = Convert.ToDateTime(drMember["date_of_incorporation"]);
                            LdblAnnualInc = Convert.ToDouble(drMember["annual_income"]);
                            LdblNetWorth = Convert.ToDouble(drMember["net_worth"]);
                            LsMemshipType = Convert.ToString(drMember["membership_type"]);
                            LsStatusID = Convert.ToString(drMember["member_status_id"]);
                            // member_start is tested for DBNull so that a null leaves validfrm
                            // empty.
                            if (drMember["member_start"] != DBNull.Value)
                            {
                                validfrm = Convert.ToString(drMember["member_start"]);
                            }

                            LsContact_no_type = Convert.ToString(drMember["contact_no_type"]);
                            if (!string.IsNullOrEmpty(validfrm))
                            {


                                LdtActiveDate = Convert.ToDateTime(validfrm);
                            }
                            else
                            {
                                // With no start on record the field becomes the current date and
                                // time, so the 409 check in ValidateRecord will not fire for this
                                // member on save.
                                LdtActiveDate = System.DateTime.Now;
                            }
                            // member_end is not tested first, because Convert.ToString turns
                            // DBNull into an empty string, which leads to the same fallback.
                            validto = Convert.ToString(drMember["member_end"]);
                            if (!string.IsNullOrEmpty(validto))
                            {


                                LdtValiedTill = Convert.ToDateTime(validto);
                            }
                            else
                            {
                                LdtValiedTill = System.DateTime.Now;
                            }
                            LdblCreditLimit = Convert.ToDouble(drMember["credit_limit"]);
                            LsCreditStatus = Convert.ToString(drMember["credit_status_id"]);
                            LsMemOldId = Convert.ToString(drMember["old_member_id"]);
                            LdtApplDate = Convert.ToDateTime(drMember["applied_on"]);
                            LdtLastBill = Convert.ToDateTime(drMember["last_billing_date"]);
                            LsARID = Convert.ToString(drMember["ar_id"]);
                            LiNoOfNominees = Convert.ToInt32(drMember["allowed_no_of_members"]);
                            LdblCorpShare = Convert.ToDouble(drMember["corp_sharing_perc"]);
                            LdblPckShare = Convert.ToDouble(drMember["package_sharing_perc"]);
                            Lsdiscounttemplate = Convert.ToString(drMember["disc_temp_code"]);
                            LsDiscountTemp_Desc = Convert.ToString(drMember["disc_temp_desc"]);
                            LsCheckExistingMember = Convert.ToString(drMember["exitmember"]);
                            LsCheckMemberStatus = Convert.ToString(drMember["is_block"]);
                            LdblOtherShare = Convert.ToDouble(drMember["other_sharing_perc"]);
                        }
                        // Dependent count. This table appears only in the existing-member layout.
                        foreach (DataRow dr1 in ds.Tables[6].Rows)
                        {
                            LiTotalDependent = Convert.ToInt32(dr1["totaldepen"]);
                        }
                        foreach (DataRow dr1 in ds.Tables[7].Rows)
                        {
                            LsCapabilityFee = Convert.ToString(dr1["feecapability"]);
                        }
                        foreach (DataRow dr1 in ds.Tables[8].Rows)
                        {
                            LsCapabilityViewTran = Convert.ToString(dr1["viewtranschangecapability"]);
                        }
                        foreach (DataRow dr1 in ds.Tables[9].Rows)
                        {
                            LsCapabilityAddClub = Convert.ToString(dr1["addclubchangecapability"]);
                        }

                    }
                    else
                    {
                        // For a new member, table 5 is named defaultnation and the capability
                        // tables sit one place earlier, at 6–8.
                        ds.Tables[5].TableName = "defaultnation";
                        foreach (DataRow dr1 in ds.Tables[6].Rows)
                        {
                            LsCapabilityFee = Convert.ToString(dr1["feecapability"]);
                        }
                        foreach (DataRow dr1 in ds.Tables[7].Rows)
                        {
                            LsCapabilityViewTran = Convert.ToString(dr1["viewtranschangecapability"]);
                        }
                        foreach (DataRow dr1 in ds.Tables[8].Rows)
                        {
                            LsCapabilityAddClub = Convert.ToString(dr1["addclubchangecapability"]);

                        }
                    }
                    // access_rights, nominee_from_app, auto_member_id and member_id_char_limit
                    // keep the same one-table offset: 13–16 for an existing member, 12–15 for a
                    // new one.
                    if (LsMember_id != "")
                    {
                        LsAccessRight = Convert.ToString(ds.Tables[13].Rows[0]["access_rights"]);
                    }
                    else
                    {
                        LsAccessRight = Convert.ToString(ds.Tables[12].Rows[0]["access_rights"]);
                    }

                    if (LsMember_id != "")
                    {
                        Lsnominee_from_app = Convert.ToString(ds.Tables[14].Rows[0]["nominee_from_app"]);
                    }
                    else
                    {
                        Lsnominee_from_app = Convert.ToString(ds.Tables[13].Rows[0]["nominee_from_app"]);
                    }
                    if (LsMember_id != "")
                    {
                        LsAuto_member = Convert.ToString(ds.Tables[15].Rows[0]["auto_member_id"]);
                    }
                    else
                    {
                        LsAuto_member = Convert.ToString(ds.Tables[14].Rows[0]["auto_member_id"]);
                    }
                    if (LsMember_id != "")
                    {
                        LiMemIdCharLimit = Convert.ToInt32(ds.Tables[16].Rows[0]["member_id_char_limit"]);
                    }
                    else
                    {
                        LiMemIdCharLimit = Convert.ToInt32(ds.Tables[15].Rows[0]["member_id_char_limit"]);
                    }
                    if (LsMember_id != "")
                    {
                        // Table 17 exists only in the existing-member layout and is named LockInfo
                        // for the caller. From here on the existing-member indexes are two above
                        // the new-member ones.
                        ds.Tables[17].TableName = "LockInfo";
                    }
                    //GST Id
                    if (LsMember_id != "")
                    {
                        // Both flags come from one row: table 19 for an existing member, 17 for a
                        // new one. Table 18 of the existing-member layout and table 16 of the
                        // new-member layout are not read here.
                        LsGst_Installed = Convert.ToString(ds.Tables[19].Rows[0]["GST_installed"]);
                        Lswp_install = Convert.ToString(ds.Tables[19].Rows[0]["WebprolificInstall"]);
                    }
                    else
                    {
                        LsGst_Installed = Convert.ToString(ds.Tables[17].Rows[0]["GST_installed"]);
                        Lswp_install = Convert.ToString(ds.Tables[17].Rows[0]["WebprolificInstall"]);
                    }
                    if (LsMember_id != "")
                    {
                        // Every GST row is visited, so the last row's values are kept. An empty
                        // table leaves the four fields as they were.
                        foreach (DataRow drMember in ds.Tables[20].Rows)
                        {
                            LsGSTIN = Convert.ToString(drMember["GSTIN"]);
                            LsARNNO = Convert.ToString(drMember["ARNNO"]);
                            LsSTATE = Convert.ToString(drMember["STATE"]);
                            LsSTATE_Code = Convert.ToString(drMember["state_code"]);
                        }
                    }
                    else
                    {
                        foreach (DataRow drMember in ds.Tables[18].Rows)
                        {
                            LsGSTIN = Convert.ToString(drMember["GSTIN"]);
                            LsARNNO = Convert.ToString(drMember["ARNNO"]);
                            LsSTATE = Convert.ToString(drMember["STATE"]);
                            LsSTATE_Code = Convert.ToString(drMember["state_code"]);
                        }
                    }
                }
                // Also reached when the procedure returned no tables. In that case nothing above
                // was read, yet the method reports success.
                RetVal = true;
            }
            catch (Exception Ex)
            {
                RetVal = false;
                CatchMessage = Ex.Message;
            }
            return RetVal;
        }

        /// <summary>
        /// Runs clb_memberappl_fetchpropertyrecords for one property and names its first three
        /// tables Category, PaymentMode and Occupation. No field of this object is read or changed.
        /// When at least one table but fewer than three come back, the naming throws and the method
        /// returns false.
        /// </summary>
        public bool FetchPropertyRecords(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool RetVal = false;
            SqlParameter[] Params = new SqlParameter[1];
            Params[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Params[0].Value = PropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_memberappl_fetchpropertyrecords", Params);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Category";
                    ds.Tables[1].TableName = "PaymentMode";
                    ds.Tables[2].TableName = "Occupation";
                }
                RetVal = true;
            }
            catch (Exception Ex)
            {
                RetVal = false;
                CatchMessage = Ex.Message;
            }
            return RetVal;
        }

        /// <summary>
        /// Sends the property, MEMBERSHIP_TYPE, MEMBER_ID and START_DATE to
        /// clb_profile_fetchCreditAmount and names the two result tables credit_allowed and
        /// memberend_date. There is no table-count check, so fewer than two tables throws and the
        /// method returns false with the message in CatchMessage.
        /// </summary>
        public bool FetchCreditAmount(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool RetVal = false;
            SqlParameter[] Params = new SqlParameter[4];
            Params[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Params[0].Value = LsPropertyID;
            Params[1] = new SqlParameter("@mem_type", SqlDbType.NVarChar, 4);
            Params[1].Value = LsMemshipType;
            Params[2] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            Params[2].Value = LsMember_id;
            Params[3] = new SqlParameter("@start_date", SqlDbType.Date);
            // A start date still at the 1900 marker is sent as SQL NULL rather than as that date.
            if (Lsstartdt == Convert.ToDateTime("01Jan1900"))
            {
                Params[3].Value = DBNull.Value;
            }
            else
            {
                Params[3].Value = Lsstartdt;
            }
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchCreditAmount", Params);
                ds.Tables[0].TableName = "credit_allowed";
                ds.Tables[1].TableName = "memberend_date";
                RetVal = true;
            }
            catch (Exception Ex)
            {
                RetVal = false;
                CatchMessage = Ex.Message;
            }
            return RetVal;
        }

        public bool Create(string ConfigPath, string LsPropertyID, ref string ReturnMessage
            , ref DataSet LdsOutput, ref string CatchMessage)
        {
            bool RetVal = false; string LsErrMsg = string.Empty;
            // LicicbaseValue is -1 until Get_LIC_BASE_VALUE fills it. LsBillDate is filled by the
            // same call and becomes the message when that call fails.
            int LicicbaseValue = -1; string LsBillDate = string.Empty;
            CommonFunctions objCommonFunctions = new CommonFunctions();
            // Exceptions thrown by Get_LIC_BASE_VALUE itself happen outside the try blocks below
            // and reach the caller.
            if (objCommonFunctions.Get_LIC_BASE_VALUE(ConfigPath
                , LsPropertyID, LsUserId, ref LsErrMsg, ref LicicbaseValue, ref CatchMessage, ref LsBillDate))
            {
                try
                {
                    // On failure, ValidateRecord has already written the pipe-separated codes into
                    // ReturnMessage and nothing is sent to the database.
                    if (ValidateRecord(ref ReturnMessage))
                    {
                        // Outputs are read back by index (0, 26, 35, 36, 37, 38), so inserting or
                        // removing a parameter means moving those indexes too.
                        SqlParameter[] Params = new SqlParameter[42];
                        Params[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
                        Params[0].Value = LsMember_id.Trim();
                        // InputOutput: the trimmed member ID goes in, and on success whatever the
                        // procedure leaves here becomes MEMBER_ID.
                        Params[0].Direction = ParameterDirection.InputOutput;
                        Params[1] = new SqlParameter("@name_last", SqlDbType.NVarChar, 75);
                        Params[1].Value = LsLname.Trim();
                        Params[2] = new SqlParameter("@address_type", SqlDbType.NVarChar, 5);
                        Params[2].Value = LsAddressType.Trim();
                        Params[3] = new SqlParameter("@address_1", SqlDbType.NVarChar, 50);
                        Params[3].Value = LsAddress_One.Trim();
                        Params[4] = new SqlParameter("@address_2", SqlDbType.NVarChar, 50);
                        Params[4].Value = LsAddress_Two.Trim();
                        Params[5] = new SqlParameter("@address_3", SqlDbType.NVarChar, 50);
                        Params[5].Value = LsAddress_Three.Trim();
                        Params[6] = new SqlParameter("@city", SqlDbType.NVarChar, 30);
                        Params[6].Value = LsCity.Trim();
                        Params[7] = new SqlParameter("@state", SqlDbType.NVarChar, 30);
                        Params[7].Value = LsState.Trim();
                        Params[8] = new SqlParameter("@zip", SqlDbType.NVarChar, 30);
                        Params[8].Value = LsZipCode.Trim();
                        Params[9] = new SqlParameter("@country_id", SqlDbType.NChar, 4);
                        Params[9].Value = LsCountryCode.Trim();
                        Params[10] = new SqlParameter("@contactno", SqlDbType.NChar, 30);
                        Params[10].Value = LsContactNo.Trim();
                        Params[11] = new SqlParameter("@preferred_email_id", SqlDbType.NVarChar, 255);
                        Params[11].Value = LsEmail.Trim();
                        Params[12] = new SqlParameter("@incorporationdate", SqlDbType.DateTime);
                        Params[12].Value = LdtInCorpdate;
                        Params[13] = new SqlParameter("@annual_income", SqlDbType.Money);
                        Params[13].Value = LdblAnnualInc;
                        Params[14] = new SqlParameter("@net_worth", SqlDbType.Money);
                        Params[14].Value = LdblNetWorth;
                        Params[15] = new SqlParameter("@preferred_comm_mode", SqlDbType.Char, 1);
                        Params[15].Value = LsPreModeOfComm.Trim();
                        Params[16] = new SqlParameter("@memshiptype", SqlDbType.NVarChar, 4);
                        Params[16].Value = LsMemshipType.Trim();
                        Params[17] = new SqlParameter("@status", SqlDbType.NVarChar, 4);
                        Params[17].Value = LsStatusID.Trim();
                        Params[18] = new SqlParameter("@memsince", SqlDbType.DateTime);
                        // Each optional date goes through the same test: the 1900 marker becomes
                        // DBNull, and any other value is sent as it is.
                        if (LdtActiveDate == Convert.ToDateTime("01Jan1900"))
                        {
                            Params[18].Value = DBNull.Value;
                        }
                        else
                        {
                            Params[18].Value = LdtActiveDate;
                        }
                        Params[19] = new SqlParameter("@memupto", SqlDbType.DateTime);
                        if (LdtValiedTill == Convert.ToDateTime("01Jan1900"))
                        {
                            Params[19].Value = DBNull.Value;
                        }
                        else
                        {
                            Params[19].Value = LdtValiedTill;
                        }
                        Params[20] = new SqlParameter("@creditacc", SqlDbType.NVarChar, 4);
                        Params[20].Value = LsCreditAccount;
                        Params[21] = new SqlParameter("@credlimit", SqlDbType.Money);
                        Params[21].Value = LdblCreditLimit;
                        Params[22] = new SqlParameter("@crestatus", SqlDbType.NVarChar, 4);
                        Params[22].Value = LsCreditStatus;
                        Params[23] = new SqlParameter("@application_date", SqlDbType.DateTime);
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                        {
                            Params[23].Value = DBNull.Value;
                        }
                        else
                        {
                            Params[23].Value = LdtApplDate;
                        }
                        Params[24] = new SqlParameter("@oldmemid", SqlDbType.NVarChar, 20);
                        Params[24].Value = LsMemOldId;
                        Params[25] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                        Params[25].Value = LsPropertyID;
                        Params[26] = new SqlParameter("@profileid", SqlDbType.Int);

                        Params[26].Value = LiProfileID;
                        // InputOutput: the current LiProfileID is sent, and on success the
                        // returned value replaces it.
                        Params[26].Direction = ParameterDirection.InputOutput;
                        Params[27] = new SqlParameter("@lastbilldate", SqlDbType.DateTime);
                        if (LdtLastBill == Convert.ToDateTime("01Jan1900"))
                        {
                            Params[27].Value = DBNull.Value;
                        }
                        else
                        {
                            Params[27].Value = LdtLastBill;
                        }
                        Params[28] = new SqlParameter("@totnominee", SqlDbType.Int);
                        Params[28].Value = LiNoOfNominees;
                        Params[29] = new SqlParameter("@corpshare", SqlDbType.Decimal);
                        Params[29].Value = LdblCorpShare;
                        Params[30] = new SqlParameter("@pckshare", SqlDbType.Decimal);
                        Params[30].Value = LdblPckShare;
                        Params[31] = new SqlParameter("@distemp", SqlDbType.NChar, 4);
                        Params[31].Value = Lsdiscounttemplate.Trim();
                        Params[32] = new SqlParameter("@userid", SqlDbType.NVarChar, 5);
                        Params[32].Value = LsUserId;
                        Params[33] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 20);
                        Params[33].Value = LsMenuId;
                        Params[34] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                        Params[34].Value = LsTermId;
                        // Output-only flags. On success they are read into LsCheckMemberStatus
                        // (MEMBER_STATUS) and LsAr_id_present (ARID_PRESENT).
                        Params[35] = new SqlParameter("@is_block", SqlDbType.Char, 1);
                        Params[35].Direction = ParameterDirection.Output;
                        Params[36] = new SqlParameter("@ar_id_present", SqlDbType.NChar, 1);
                        Params[36].Direction = ParameterDirection.Output;
                        // @error_code becomes ReturnMessage after every completed call. A
                        // @return_status of 1 is the only value treated as success.
                        Params[37] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                        Params[37].Direction = ParameterDirection.Output;
                        Params[38] = new SqlParameter("@return_status", SqlDbType.Int);
                        Params[38].Direction = ParameterDirection.Output;
                        Params[39] = new SqlParameter("@othershare", SqlDbType.Decimal);
                        Params[39].Value = LdblOtherShare;
                        Params[40] = new SqlParameter("@lic_base_value", SqlDbType.Int);
                        Params[40].Value = LicicbaseValue;
                        // A fixed literal sent with every create. Update sends no @source
                        // parameter.
                        Params[41] = new SqlParameter("@source", SqlDbType.Char, 4);
                        Params[41].Value = "CB";

                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_corporate_create", Params);
                            // If @return_status comes back null, Convert.ToInt32 throws. The inner
                            // catch turns that into a false result with the exception text in
                            // CatchMessage.
                            if (Convert.ToInt32(Params[38].Value) == 1)
                            {
                                RetVal = true;
                                // Outputs are copied only on success, so a failed create leaves
                                // PROFILE_ID, MEMBER_ID, MEMBER_STATUS and ARID_PRESENT unchanged.
                                LiProfileID = Convert.ToInt32(Params[26].Value);
                                LsMember_id = Convert.ToString(Params[0].Value);
                                LsCheckMemberStatus = Convert.ToString(Params[35].Value);
                                LsAr_id_present = Convert.ToString(Params[36].Value);

                                // Second round trip after a successful insert, keyed by the new
                                // profile ID, with the result returned through LdsOutput. If this
                                // call throws, the inner catch sets the result to false even
                                // though the insert has already run.
                                SqlParameter[] pr = new SqlParameter[4];
                                pr[0] = new SqlParameter("@profileid", SqlDbType.Int);
                                pr[0].Value = LiProfileID;
                                pr[1] = new SqlParameter("@newmemseqid", SqlDbType.NVarChar);
                                pr[1].Value = null;
                                pr[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                                pr[2].Value = LsPropertyID;
                                pr[3] = new SqlParameter("@userid", SqlDbType.NVarChar, 5);
                                pr[3].Value = LsUserId;
                                LdsOutput = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING
                                    , CommandType.StoredProcedure, "clb_member_fetchdataforarid", pr);

                            }
                            else
                            {
                                RetVal = false;
                            }
                            // Read on success as well as on failure, so a true result can come
                            // with a non-empty message.
                            ReturnMessage = Convert.ToString(Params[37].Value);
                        }
                        catch (Exception ex1)
                        {
                            RetVal = false;
                            CatchMessage = ex1.Message;
                        }
                        finally
                        {
                        }
                    }
                    else
                    {
                        RetVal = false;
                    }
                }
                catch (Exception Ex)
                {
                    RetVal = false;
                    CatchMessage = Ex.Message;
                }
            }
            else
            {
                // When Get_LIC_BASE_VALUE fails, ReturnMessage is set only if that call produced
                // an error message. It becomes LsBillDate when that is non-empty, and otherwise
                // the CatchMessage the call filled. With no error message, ReturnMessage keeps the
                // caller's value.
                RetVal = false;
                if (LsErrMsg != "")
                {
                    if (LsBillDate != "")
                    {
                        ReturnMessage = LsBillDate;
                    }
                    else
                    {
                        ReturnMessage = CatchMessage;
                    }
                }
            }
            return RetVal;
        }


        /// <summary>
        /// Runs clb_member_fetchdataforarid for the given profile, new sequence value, property and
        /// user; Create calls the same procedure after an insert. Returns true only when the first
        /// result table has more than one row. It uses CoreCommon.CONNECTION_STRING as it stands,
        /// so call it after another method has loaded the connection string.
        /// </summary>
        public bool GetXmlForARID(string ConfigPath, int LiProfileID, string LsNewMemSeq, string UserCode
            , ref string ReturnMessage, ref DataSet LdsOutput, ref string CatchMessage, string LsPropertyID)
        {
            bool RetVal = false;
            try
            {
                //Generate XML for ARID creation at global mgmt resource
                SqlParameter[] Params1 = new SqlParameter[4];
                // LiProfileID here is the method parameter, which hides the field of the same
                // name, so the object's own profile ID is not used.
                Params1[0] = new SqlParameter("@profileid", SqlDbType.Int);
                Params1[0].Value = LiProfileID;
                Params1[1] = new SqlParameter("@newmemseqid", SqlDbType.NVarChar);
                Params1[1].Value = LsNewMemSeq;
                Params1[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Params1[2].Value = LsPropertyID;
                Params1[3] = new SqlParameter("@userid", SqlDbType.NVarChar, 5);
                Params1[3].Value = UserCode;

                LdsOutput = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_fetchdataforarid", Params1);

                // Example: a first table with two rows returns true. With exactly one row, or
                // none, the method returns false although LdsOutput is filled and no exception
                // occurred.
                if (LdsOutput.Tables[0].Rows.Count > 1)
                {
                    RetVal = true;
                }
            }
            catch (Exception Ex)
            {
                RetVal = false;
                CatchMessage = Ex.Message;
            }
            return RetVal;
        }

        //Corporate
        public bool Update(string ConfigPath, string LsPropertyID, ref string ReturnMessage
            , ref DataSet LdsOutput, ref string CatchMessage)
        {

            // Saves changes to an existing corporate member through clb_member_corporate_Update,
            // in the same order as Create: Get_LIC_BASE_VALUE, ValidateRecord, the procedure, then
            // on status 1 a fetch through clb_member_fetchdataforarid_update into LdsOutput. Its
            // parameters differ from Create's. @member_id is input only and @profileid is output
            // only. The resignation reference values and the contact number type are added, and
            // there is no @ar_id_present or @source.
            bool RetVal = false;
            string LsErrMsg = string.Empty;
            int LicicbaseValue = -1; string LsBillDate = string.Empty;
            CommonFunctions objCommonFunctions = new CommonFunctions();
            if (objCommonFunctions.Get_LIC_BASE_VALUE(ConfigPath
                , LsPropertyID, LsUserId, ref LsErrMsg, ref LicicbaseValue, ref CatchMessage, ref LsBillDate))
            {
                try
                {

                    if (ValidateRecord(ref ReturnMessage))
                    {
                        // Outputs are read back by index (26, 35, 41, 42), so any change to the
                        // parameter list means moving those indexes too.
                        SqlParameter[] Params = new SqlParameter[45];
                        Params[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
                        Params[0].Value = LsMember_id.Trim();
                        Params[1] = new SqlParameter("@name_last", SqlDbType.NVarChar, 75);
                        Params[1].Value = LsLname.Trim();
                        Params[2] = new SqlParameter("@address_type", SqlDbType.NVarChar, 5);
                        Params[2].Value = LsAddressType.Trim();
                        Params[3] = new SqlParameter("@address_1", SqlDbType.NVarChar, 50);
                        Params[3].Value = LsAddress_One.Trim();
                        Params[4] = new SqlParameter("@address_2", SqlDbType.NVarChar, 50);
                        Params[4].Value = LsAddress_Two.Trim();
                        Params[5] = new SqlParameter("@address_3", SqlDbType.NVarChar, 50);
                        Params[5].Value = LsAddress_Three.Trim();
                        Params[6] = new SqlParameter("@city", SqlDbType.NVarChar, 30);
                        Params[6].Value = LsCity.Trim();
                        Params[7] = new SqlParameter("@state", SqlDbType.NVarChar, 30);
                        Params[7].Value = LsState.Trim();
                        Params[8] = new SqlParameter("@zip", SqlDbType.NVarChar, 30);
                        Params[8].Value = LsZipCode.Trim();
                        Params[9] = new SqlParameter("@country_id", SqlDbType.NChar, 4);
                        Params[9].Value = LsCountryCode.Trim();
                        Params[10] = new SqlParameter("@contactno", SqlDbType.NChar, 30);
                        Params[10].Value = LsContactNo.Trim();
                        Params[11] = new SqlParameter("@preferred_email_id", SqlDbType.NVarChar, 255);
                        Params[11].Value = LsEmail.Trim();
                        Params[12] = new SqlParameter("@incorporationdate", SqlDbType.DateTime);
                        Params[12].Value = LdtInCorpdate;
                        Params[13] = new SqlParameter("@annual_income", SqlDbType.Money);
                        Params[13].Value = LdblAnnualInc;
                        Params[14] = new SqlParameter("@net_worth", SqlDbType.Money);
                        Params[14].Value = LdblNetWorth;
                        Params[15] = new SqlParameter("@preferred_comm_mode", SqlDbType.Char, 1);
                        Params[15].Value = LsPreModeOfComm.Trim();
                        Params[16] = new SqlParameter("@memshiptype", SqlDbType.NVarChar, 4);
                        Params[16].Value = LsMemshipType.Trim();
                        Params[17] = new SqlParameter("@status", SqlDbType.NVarChar, 4);
                        Params[17].Value = LsStatusID.Trim();
                        Params[18] = new SqlParameter("@memsince", SqlDbType.DateTime);
                        if (LdtActiveDate == Convert.ToDateTime("01Jan1900"))
                        {
                            Params[18].Value = DBNull.Value;
                        }
                        else
                        {
                            Params[18].Value = LdtActiveDate;
                        }
                        Params[19] = new SqlParameter("@memupto", SqlDbType.DateTime);
                        if (LdtValiedTill == Convert.ToDateTime("01Jan1900"))
                        {
                            Params[19].Value = DBNull.Value;
                        }
                        else
                        {
                            Params[19].Value = LdtValiedTill;
                        }
                        Params[20] = new SqlParameter("@creditacc", SqlDbType.NVarChar, 4);
                        Params[20].Value = LsCreditAccount;
                        Params[21] = new SqlParameter("@credlimit", SqlDbType.Money);
                        Params[21].Value = LdblCreditLimit;
                        Params[22] = new SqlParameter("@crestatus", SqlDbType.NVarChar, 4);
                        Params[22].Value = LsCreditStatus;
                        Params[23] = new SqlParameter("@application_date", SqlDbType.DateTime);
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                        {
                            Params[23].Value = DBNull.Value;
                        }
                        else
                        {
                            Params[23].Value = LdtApplDate;
                        }
                        Params[24] = new SqlParameter("@oldmemid", SqlDbType.NVarChar, 20);
                        Params[24].Value = LsMemOldId;
                        Params[25] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                        Params[25].Value = LsPropertyID;
                        Params[26] = new SqlParameter("@profileid", SqlDbType.Int);
                        // Output only: the field's current profile ID is not sent, and on success
                        // LiProfileID is replaced by the returned value.
                        Params[26].Direction = ParameterDirection.Output;
                        Params[27] = new SqlParameter("@lastbilldate", SqlDbType.DateTime);
                        if (LdtLastBill == Convert.ToDateTime("01Jan1900"))
                        {
                            Params[27].Value = DBNull.Value;
                        }
                        else
                        {
                            Params[27].Value = LdtLastBill;
                        }
                        Params[28] = new SqlParameter("@totnominee", SqlDbType.Int);
                        Params[28].Value = LiNoOfNominees;
                        Params[29] = new SqlParameter("@corpshare", SqlDbType.Decimal);
                        Params[29].Value = LdblCorpShare;
                        Params[30] = new SqlParameter("@pckshare", SqlDbType.Decimal);
                        Params[30].Value = LdblPckShare;
                        Params[31] = new SqlParameter("@distemp", SqlDbType.NChar, 4);
                        Params[31].Value = Lsdiscounttemplate.Trim();
                        Params[32] = new SqlParameter("@userid", SqlDbType.NVarChar, 5);
                        Params[32].Value = LsUserId;
                        Params[33] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 20);
                        Params[33].Value = LsMenuId;
                        Params[34] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                        Params[34].Value = LsTermId;
                        Params[35] = new SqlParameter("@is_block", SqlDbType.Char, 1);
                        Params[35].Direction = ParameterDirection.Output;
                        Params[36] = new SqlParameter("@ref_doc_no", SqlDbType.NVarChar, 20);
                        Params[36].Value = Lsref_doc_no;
                        Params[37] = new SqlParameter("@ref_doc_date", SqlDbType.DateTime);

                        // Resignation reference date. The 1900 marker goes as DBNull, like the
                        // other optional dates.
                        if (Ldtref_doc_date == Convert.ToDateTime("01Jan1900"))
                        {
                            Params[37].Value = DBNull.Value;
                        }
                        else
                        {
                            Params[37].Value = Ldtref_doc_date;
                        }
                        Params[38] = new SqlParameter("@remarks", SqlDbType.NVarChar, 1000);
                        Params[38].Value = Lsremarks;

                        Params[39] = new SqlParameter("@approved_by", SqlDbType.NVarChar, 4);
                        Params[39].Value = Lsapproved_by;
                        Params[40] = new SqlParameter("@contact_no_type", SqlDbType.NVarChar, 4);
                        Params[40].Value = LsContact_no_type;
                        Params[41] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                        Params[41].Direction = ParameterDirection.Output;
                        Params[42] = new SqlParameter("@return_status", SqlDbType.Int);
                        Params[42].Direction = ParameterDirection.Output;
                        Params[43] = new SqlParameter("@othershare", SqlDbType.Decimal);
                        Params[43].Value = LdblOtherShare;
                        Params[44] = new SqlParameter("@lic_base_value", SqlDbType.Int);
                        Params[44].Value = LicicbaseValue;
                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_corporate_Update", Params);
                            // As in Create, only a status of 1 counts as success, and a null
                            // status throws into the inner catch.
                            if (Convert.ToInt32(Params[42].Value) == 1)
                            {
                                LiProfileID = Convert.ToInt32(Params[26].Value);
                                LsCheckMemberStatus = Convert.ToString(Params[35].Value);
                                LsStatusID = Convert.ToString(Params[17].Value);
                                RetVal = true;
                                // The follow-up fetch sends three parameters, without the
                                // @newmemseqid that Create's fetch includes. An exception here
                                // makes Update return false after the update itself has run.
                                SqlParameter[] pr = new SqlParameter[3];
                                pr[0] = new SqlParameter("@profileid", SqlDbType.Int);
                                pr[0].Value = LiProfileID;
                                pr[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                                pr[1].Value = LsPropertyID;
                                pr[2] = new SqlParameter("@userid", SqlDbType.NVarChar, 5);
                                pr[2].Value = LsUserId;
                                LdsOutput = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING
                                    , CommandType.StoredProcedure, "clb_member_fetchdataforarid_update", pr);

                            }
                            else
                            {
                                RetVal = false;
                            }
                            ReturnMessage = Convert.ToString(Params[41].Value);
                        }
                        catch (Exception ex1)
                        {
                            RetVal = false; CatchMessage = ex1.Message;
                        }
                    }
                    else
                    {
                        RetVal = false;
                    }

                }
                catch (Exception Ex)
                {
                    RetVal = false;
                    CatchMessage = Ex.Message;
                }
            }
            else
            {
                RetVal = false;
                if (LsErrMsg != "")
                {
                    if (LsBillDate != "")
                    {
                        ReturnMessage = LsBillDate;
                    }
                    else
                    {
                        ReturnMessage = CatchMessage;
                    }
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Checks the fields that Create and Update need and collects a numeric message code for
        /// each failure into one string joined by '|'. For example, a blank surname and a blank
        /// email give "012|045". All checks run, so several codes can be reported at once.
        /// ReturnMessage is written only when a check fails; otherwise it keeps its incoming value.
        /// </summary>
        private bool ValidateRecord(ref string ReturnMessage)
        {
            bool RetVal = true;
            StringBuilder b = new StringBuilder();
            if (LsLname.Trim() == string.Empty)
            {
                RetVal = false;
                // The separator is added only once the builder already holds a code, so the result
                // never starts or ends with '|'.
                if (b.ToString().Trim() != string.Empty)
                {
                    b.Append("|");
                }
                b.Append("012"); //Please Enter Surname
            }
            if (LsAddressType.Trim() == string.Empty)
            {
                RetVal = false;
                if (b.ToString().Trim() != string.Empty)
                {
                    b.Append("|");
                }
                b.Append("375"); //Please Select Address Type
            }
            if (LsAddress_One.Trim() == string.Empty)
            {
                RetVal = false;
                if (b.ToString().Trim() != string.Empty)
                {
                    b.Append("|");
                }
                b.Append("376"); //Please Enter First Address Line
            }
            if (LsCountryCode.Trim() == string.Empty)
            {
                RetVal = false;
                if (b.ToString().Trim() != string.Empty)
                {
                    b.Append("|");
                }
                b.Append("082"); //Please Select Country
            }
            if (LsContactNo.Trim() == string.Empty)
            {
                RetVal = false;
                if (b.ToString().Trim() != string.Empty)
                {
                    b.Append("|");
                }
                b.Append("377"); //Please Enter Phone Number
            }
            if (LsEmail.Trim() == string.Empty)
            {
                RetVal = false;
                if (b.ToString().Trim() != string.Empty)
                {
                    b.Append("|");
                }
                b.Append("045"); //Please Enter EmailId
            }
            // An email that contains '*' skips the format check, so only its presence is required.
            // A blank email gives 045 without also giving 363, because this test needs a non-blank
            // value.
            if (LsEmail.Trim() != string.Empty && !LsEmail.Contains('*'))
            {
                if (!ValidateEmailID(LsEmail.Trim()))
                {
                    RetVal = false;
                    if (b.ToString().Trim() != string.Empty)
                    {
                        b.Append("|");
                    }
                    b.Append("363"); //Please Enter Valid Email Address
                }
            }
            if (LsMemshipType.Trim() == string.Empty)
            {
                RetVal = false;
                if (b.ToString().Trim() != string.Empty)
                {
                    b.Append("|");
                }
                b.Append("020"); //Please Select Memership Type
            }

            if (LsStatusID.Trim() == string.Empty)
            {
                RetVal = false;
                if (b.ToString().Trim() != string.Empty)
                {
                    b.Append("|");
                }
                b.Append("408"); //"Please Select Membership Status
            }

            // The 1900 marker counts as blank for both membership dates.
            if (LdtActiveDate == Convert.ToDateTime("01Jan1900"))
            {
                RetVal = false;
                if (b.ToString().Trim() != string.Empty)
                {
                    b.Append("|");
                }
                b.Append("409");//"Member Since Can not be Blank"
            }
            if (LdtValiedTill == Convert.ToDateTime("01Jan1900"))
            {
                RetVal = false;
                if (b.ToString().Trim() != string.Empty)
                {
                    b.Append("|");
                }
                b.Append("410");//"Member Validfrm To Date can not be BLANK"
            }
            // Order is checked only when both dates are set. Equal dates pass, because only a
            // positive Compare result fails; a start one day after the end gives 411.
            if (LdtActiveDate != Convert.ToDateTime("01Jan1900")
                    && LdtValiedTill != Convert.ToDateTime("01Jan1900"))
            {
                if (DateTime.Compare(LdtActiveDate, LdtValiedTill) > 0)
                {
                    RetVal = false;
                    if (b.ToString().Trim() != string.Empty)
                    {
                        b.Append("|");
                    }
                    b.Append("411");//"Member Validfrm date Should be Less Than Or Equal to Membervalidfrm To date "
                }
            }

            // 686 is reported when a last-billing date is set and falls before the membership
            // start, for example one day before it. The same day passes.
            if (LdtLastBill != Convert.ToDateTime("01Jan1900")
                && LdtActiveDate != Convert.ToDateTime("01Jan1900"))
            {
                if (DateTime.Compare(LdtLastBill, LdtActiveDate) < 0)
                {
                    RetVal = false;
                    if (b.ToString().Trim() != string.Empty)
                    {
                        b.Append("|");
                    }
                    b.Append("686");
                }
            }

            if (!RetVal)
            {
                ReturnMessage = b.ToString();
            }
            return RetVal;
        }


        private bool ValidateEmailID(string inputEmail)
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
            if (re.IsMatch(inputEmail))
            {
                return (true);
            }
            return (false);
        }

        public bool UpdateMemberARID(string ConfigPath, string PropertyID, string LsARID, string LsMemberCurrentStatus, string LsUserId, ref string ReturnMessage, ref string CatchMessage)
        {
            bool RetVal = false;
            SqlParameter[] Params = new SqlParameter[7];
            Params[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
            Params[0].Value = LiProfileID;
            Params[1] = new SqlParameter("@ar_id", SqlDbType.NVarChar, 8);
            Params[1].Value = LsARID;
            Params[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 8);
            Params[2].Value = PropertyID;
            Params[3] = new SqlParameter("@membership_status", SqlDbType.NVarChar, 4);
            Params[3].Value = LsMemberCurrentStatus;
            Params[4] = new SqlParameter("@UserId", SqlDbType.NVarChar, 5);
            Params[4].Value = LsUserId;
            Params[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            Params[5].Direction = ParameterDirection.Output;
            Params[6] = new SqlParameter("@return_status", SqlDbType.Int);
            Params[6].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_updatemember_ar_id", Params);
                if (Convert.ToInt32(Params[6].Value) == 1)
                {
                    RetVal = true;
                }
                else
                {
                    RetVal = false;
                }
                ReturnMessage = Convert.ToString(Params[5].Value);
            }
            catch (Exception Ex)
            {
                RetVal = false;
                CatchMessage = Ex.Message;
            }
            return RetVal;
        }

        /// <summary>
        /// Runs clb_profile_fetchAddress for the profile and address type held in LiProfileID and
        /// LsAddressType, and names the first result table Address. Set PROFILE_ID and ADDRESS_TYPE
        /// before calling. If no table comes back, the naming throws and the method returns false.
        /// </summary>
        public bool FetchAddress(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool RetVal = false;
            SqlParameter[] Params = new SqlParameter[2];
            Params[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
            Params[0].Value = LiProfileID;
            Params[1] = new SqlParameter("@address_type", SqlDbType.NVarChar, 4);
            Params[1].Value = LsAddressType;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchAddress", Params);
                ds.Tables[0].TableName = "Address";
                RetVal = true;
            }
            catch (Exception Ex)
            {
                RetVal = false;
                CatchMessage = Ex.Message;
            }
            return RetVal;
        }

        /// <summary>
        /// Runs clb_membersappl_ProfileDetailsonload for LiProfileID, the user, the property, the
        /// call_from code and the terminal. It names tables 0–3 Title, AddressType, Marital and
        /// Occupation. It overwrites several name, address, email, income and net worth fields that
        /// FetchDialogRecordsOnLoad also fills, so whichever load runs last decides their values.
        /// </summary>
        public bool FetchProfileRecordsOnLoad(string ConfigPath, string LsPropertyid, string callfrom, ref DataSet ds, ref string CatchMessage)
        {
            bool RetVal = false;
            SqlParameter[] Params = new SqlParameter[5];
            Params[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            Params[0].Value = LiProfileID;
            Params[1] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
            Params[1].Value = LsUserId;
            Params[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Params[2].Value = LsPropertyid;
            Params[3] = new SqlParameter("@call_from", SqlDbType.NVarChar, 5);
            Params[3].Value = callfrom;
            Params[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            Params[4].Value = LsTermId;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_membersappl_ProfileDetailsonload", Params);
                // Only a result with no tables is guarded. Fewer than four tables, or no table 4
                // when LiProfileID is positive, throws and the method returns false.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Title";
                    ds.Tables[1].TableName = "AddressType";
                    ds.Tables[2].TableName = "Marital";
                    ds.Tables[3].TableName = "Occupation";
                    // With a profile ID of 0 or less, only the lookup tables reach the caller and
                    // no field changes.
                    if (LiProfileID > 0)
                    {
                        // The last row wins. firm_name goes into LsOrg rather than LsOrganisation,
                        // and maritial_status into LsMarStat, the field behind MARITIAL_STATUS.
                        // LiProfileID is reassigned from the row itself.
                        foreach (DataRow dr1 in ds.Tables[4].Rows)
                        {
                            LiProfileID = Convert.ToInt32(dr1["profile_id"]);
                            LsLname = Convert.ToString(dr1["name_last"]);
                            LsFname = Convert.ToString(dr1["name_first"]);
                            LsTitleID = Convert.ToString(dr1["title"]);
                            LsAddressType = Convert.ToString(dr1["address_type"]);
                            LsAddress_One = Convert.ToString(dr1["address_1"]);
                            LsAddress_Two = Convert.ToString(dr1["address_2"]);
                            LsAddress_Three = Convert.ToString(dr1["address_3"]);
                            LsCity = Convert.ToString(dr1["city"]);
                            LsState = Convert.ToString(dr1["state"]);
                            LsZipCode = Convert.ToString(dr1["zip"]);
                            LsCountryCode = Convert.ToString(dr1["country_id"]);
                            LsCountryName = Convert.ToString(dr1["DESCRIPTION"]);
                            LsEmail = Convert.ToString(dr1["preferred_email_id"]);
                            LsPreModeOfComm = Convert.ToString(dr1["preferred_comm_mode"]);
                            LsGender = Convert.ToString(dr1["sex"]);
                            LsMarStat = Convert.ToString(dr1["maritial_status"]);
                            LsOrg = Convert.ToString(dr1["firm_name"]);
                            LdblAnnualInc = Convert.ToDouble(dr1["annual_income"]);
                            LdblNetWorth = Convert.ToDouble(dr1["net_worth"]);
                        }
                    }
                }

                RetVal = true;
            }
            catch (Exception Ex)
            {
                RetVal = false;
                CatchMessage = Ex.Message;
            }
            return RetVal;
        }

        #endregion Methods
    }
}
