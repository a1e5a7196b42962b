/*
 * Holds one member's profile as private fields behind upper-case properties and moves it to and
 * from SQL Server through stored procedures run by DataHelper. Load methods such as
 * FetchDialogRecordsOnLoad and FetchProfileRecordsOnLoad read result sets whose tables are
 * addressed by position, rename some tables for callers and copy columns from the first or last
 * row into the fields. Create and Update go the other way: a Get_LIC_BASE_VALUE check, then
 * ValidateRecord, then a procedure whose output parameters are copied back into the fields before
 * RenameImage files the photo and signature. Most database methods first fill the static
 * CoreCommon.CONNECTION_STRING from ConfigPath when it is empty, so all instances share that
 * string, and the few that skip this step depend on an earlier call having filled it. Dates use
 * 01Jan1900 as the 'not set' value, which outgoing calls turn into DBNull. Most methods report
 * failure through a false return plus a ref message rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebClub.DAL;
using System.Net.Mail;
using System.Text;
using System.Data.SqlClient;
using System.IO;
using WebClub.CORE;

namespace WebClub.CORE.Members
{
    /// <summary>
    /// Public Class for Class Member which is used each and every method
    /// </summary>
    [Serializable]
    public class Member
    {
        #region VARIABLE DECLARATION

        #region RESIGNATION
        /// <summary>
        /// Nullable, unlike the other date fields, so 'not set' here is null rather than the
        /// 01Jan1900 value; both are reached only through STATUS_FROMDATE and STATUS_TODATE.
        /// </summary>
        private DateTime? Lsstatusfromdate = null;
        private DateTime? Lsstatustodate = null;
        /// <summary>
        /// Copied from LiProfileID in Create just before the insert runs. RenameImage deletes an
        /// uploaded source image after copying it only while this is zero or less. Update never
        /// assigns it, so on an instance that has not run Create it keeps its initial 0.
        /// </summary>
        private int OldProfileId = 0;
        #endregion

        #region Browser
        /// <summary>
        /// Numeric profile key. Create sends it as an input-output parameter and stores the value
        /// the procedure returns, Update reads it from an output parameter, and both load methods
        /// overwrite it from the loaded row. FetchAddress, FetchMembershipID, UpdateMemberARID and
        /// FetchProfileRecordsOnLoad send the current value, so it must be set before those calls.
        /// </summary>
        private int LiProfileID = 0;
        private string LsMenuId = string.Empty;
        private string LsUserId = string.Empty;
        private string LsMemshipType = string.Empty;
        private string LsprofileType = string.Empty;
        private string LsStatusID = string.Empty;
        private string LsFamilyFlag = string.Empty;

        private string LsMemName = string.Empty;
        private string LsPropertyName = string.Empty;
        private string LsOrg = string.Empty;
        private string LsPhone = string.Empty;
        private string LsMemOldId = string.Empty;
        private string LsMemId = string.Empty;
        private string LsName = string.Empty;
        private string LsFname = string.Empty;
        private string LsLname = string.Empty;
        private string LsChainID = string.Empty;
        /// <summary>
        /// Filled from table 14 of the dialog load, and only when a member identifier is set; for a
        /// new member it keeps its previous value.
        /// </summary>
        private string LsHas_App = string.Empty;
        private string LsTermId = string.Empty;
        private string LsHas_Fee = string.Empty;
        private string LsHas_Code = string.Empty;
        private string LsFlat_Label = string.Empty;
        private string LsFlat_No = string.Empty;
        /// <summary>
        /// These flags come from fixed single-row tables of the dialog load: the dual AR id from
        /// table 19, the status update flag from table 20, and the nominee and reactivation flags
        /// from table 21.
        /// </summary>
        private string Lsdualar_id = string.Empty;
        private string Lsstatus_update = string.Empty;
        private string LsisNominee = string.Empty;
        private string Lsreactivation_flag = string.Empty;
        private string LsProperty_id = string.Empty;
        private string Lsref_doc_no = string.Empty;
        private DateTime Ldtref_doc_date = Convert.ToDateTime("01Jan1900");
        private string Lsremarks = string.Empty;
        private string Lsapproved_by = string.Empty;
        //For Enddate type of transaction
        private string Lsref_doc_no_enddate = string.Empty;
        private DateTime Ldtref_doc_date_enddate = Convert.ToDateTime("01Jan1900");
        private string Lsremarks_enddate = string.Empty;
        private string Lsapproved_by_enddate = string.Empty;

        /// <summary>
        /// Sent by FetchCreditAmount as a Date parameter; left at 01Jan1900 it goes out as DBNull.
        /// </summary>
        private DateTime LdtStart_date = Convert.ToDateTime("01Jan1900");
        private string Lsupdate_ar_data = string.Empty;
        private string Lsmemship_type_change = string.Empty;
        private string LsReason = string.Empty;
        /// <summary>
        /// Loaded from the dependent-settings table of the dialog load, table 29 or 28 depending on
        /// the table count. ValidateRecord demands a contact number and an e-mail only when this is
        /// exactly 'N', so the initial empty value skips both checks.
        /// </summary>
        private string LsIsdependent = string.Empty;
        private string LsChangeDepenedentStatusRights = string.Empty;

        //Multi Member Other Details
        private string LsMulti_item_value = string.Empty;
        private string LsMulti = string.Empty;

        /// <summary>
        /// When set to 'Y', ValidateRecord rejects a signature that is empty or still the
        /// 'sign.png' placeholder; MEMPROFILEIMG does the same for the photo and 'default.png'.
        /// </summary>
        private string LsMEMSIGNIMG = string.Empty;
        private string LsMEMPROFILEIMG = string.Empty;
        private string LsMemberCategory = string.Empty;
        private string LsSearchKey = string.Empty;
        private string LsSearchVal = string.Empty;
        private string LsInactiveStatusCode = string.Empty;
        private string LsProperty = string.Empty;

        //Facility Template
        private int LsFacilityTemplate = 0;
        private string LsFacilityId = string.Empty;
        private string LsFacilityTemplateName = string.Empty;
        private string LsCreatedBy = string.Empty;
        private DateTime LsCreatedOn = Convert.ToDateTime("01Jan1900");
        private string LsUpdatedBy = string.Empty;
        private DateTime LsUpdatedOn = Convert.ToDateTime("01Jan1900");
        private string LsFrozenBy = string.Empty;
        private DateTime LsFrozenOn = Convert.ToDateTime("01Jan1900"); 
        #endregion

        #region MEMBER
        private string LsWorkingPropID = string.Empty;
        private string LsNomineeof = string.Empty;
        private string LsTitle = string.Empty;
        private string LsGender = string.Empty;
        private string LsCategory = string.Empty;
        private string LsProxyNo = string.Empty;

        private DateTime LdtActiveDate = Convert.ToDateTime("01Jan1900");
        private DateTime LdtValiedTill = Convert.ToDateTime("01Jan1900");

        #endregion

        #region ADDRESS TYPE
        /// <summary>
        /// TITLE_ID, not TITLE, is the field the load and save methods use for the title column.
        /// </summary>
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

        private string LsCorp = string.Empty;
        private string LsCorpName = string.Empty;

        private string LsFatherName = string.Empty;
        /// <summary>
        /// Birth date. ValidateRecord requires it and uses it as the lower bound for the
        /// anniversary, active date and last billing date checks.
        /// </summary>
        private DateTime LdtDOB = Convert.ToDateTime("01Jan1900");
        private DateTime LdtAnni = Convert.ToDateTime("01Jan1900");
        private string LsMarStat = string.Empty;
        private string LsNationality = string.Empty;
        private string LsNationalityID = string.Empty;
        private string LsOccupation = string.Empty;
        private string LsDesignation = string.Empty;

        /// <summary>
        /// Photo and signature file names relative to LsImageServerPath. ValidateRecord and
        /// RenameImage handle the names 'default.png' and 'sign.png' as placeholders.
        /// </summary>
        private string LsImgUrl = string.Empty;
        private string LsSignUrl = string.Empty;

        private DateTime LdtApplDate = Convert.ToDateTime("01Jan1900");



        private string LsPreModeOfComm = string.Empty;
        private string LsAcademicQual = string.Empty;

        private string LsPosition = string.Empty;


        #region RESIGNATION DETAILS

        private string LsDependentof = string.Empty;
        private string LsDependentCode_Name = string.Empty;

        private string LsAddressAsOnPrimary = string.Empty;
        private string LsOwnBill = string.Empty;

        private string LsPostInClub = string.Empty;
        private string LsPost_desc = string.Empty;
        private DateTime LdtPostUpto = Convert.ToDateTime("01Jan1900");

        private DateTime LdtResignation = Convert.ToDateTime("01Jan1900");


        private DateTime LdtAbsenteeFrom = Convert.ToDateTime("01Jan1900");
        private DateTime LdtAbsenteeTo = Convert.ToDateTime("01Jan1900");

        /// <summary>
        /// Folder prefix for image files. RenameImage joins it to file names by plain string
        /// concatenation, so it must end with a directory separator. For example, 'D:\img' plus
        /// 'p.jpg' gives 'D:\imgp.jpg', which IsInImageFolder rejects, so nothing is copied.
        /// </summary>
        private string LsImageServerPath = string.Empty;

        /// <summary>
        /// Preferred e-mail. It is required only for non-dependents, and when it is non-empty it
        /// must also parse as a MailAddress.
        /// </summary>
        private string LsEmail = string.Empty;
        #endregion

        private string Lsperiodicity = string.Empty;
        private string LsCreditStatus = string.Empty;
        private string LsCreditStatusreason = string.Empty;
        private string LsApplicable = string.Empty;
        private string LsDateUpdated = string.Empty;

        private string LsUserCode = string.Empty;
        /// <summary>
        /// Starts as 'N'; only the FREEZE property changes it.
        /// </summary>
        private string LsFreeze = "N";
        private string LsCreditAccount = string.Empty;

        private string LsProposedby = string.Empty;
        private string LsSecondedby = string.Empty;
        private string LsProposedby_name = string.Empty;
        private string LsSecondedby_name = string.Empty;
        private string LsARID = string.Empty;
        /// <summary>
        /// Last billing date. ValidateRecord rejects it when it falls before or on the birth date,
        /// or before the active date; a date equal to the active date passes.
        /// </summary>
        private DateTime LdtLastBill = Convert.ToDateTime("01Jan1900");
        /// <summary>
        /// Exposed as HAVE_DEPENDENT, which is a different field from LsIsdependent behind
        /// IS_DEPENDENT. It is set from the last row of table 9 of the dialog load.
        /// </summary>
        private string LsIs_Dependent = string.Empty;

        private string LsCapabilityFee = string.Empty;
        private string LsCapabilityViewTran = string.Empty;
        private string LsCapabilityAddClub = string.Empty;
        private string LsCapabilityModifyPI = string.Empty;
        private string LsCheckMemberStatus = string.Empty;
        /// <summary>
        /// Composite text built by the dialog load: member id, a space, the name in parentheses and
        /// a trailing space. For example, id 'A100' and name 'B' give 'A100 ( B ) '.
        /// </summary>
        private string LsPrimaryMemberIdName = string.Empty;
        private string LsRelationDesc = string.Empty;
        private string LsChMember = string.Empty;
        private string LsChDpndnt = string.Empty;
        private double LdblAnnualInc = 0;
        private double LdblNetWorth = 0;
        private double LdblCreditLimit = 0;
        /// <summary>
        /// Filled by FetchProfileRecordsOnLoad from credit_limit. The dialog load puts the same
        /// column into LdblCreditLimit, which is the field Create and Update send.
        /// </summary>
        private double LsCredit_Amount = 0;
        private int LiPCorp = 0;
        /// <summary>
        /// Read as an integer from the member_id_char_limit table of the dialog load.
        /// </summary>
        private int LiMemIdCharLimit = 0;
        /// <summary>
        /// Outstanding amount. Update sends this double through an NVarChar(20) parameter, so its
        /// text form reaches the procedure.
        /// </summary>
        private double LsOSAmount = 0;
        private string LsGeneralImageServerPath = string.Empty;
        private string LsMode = string.Empty;
        /// <summary>
        /// Rights flags read from the first row of table 22 of the dialog load, together with
        /// Lscard_printing.
        /// </summary>
        private string LsAccessRight = string.Empty;
        private string Lsblacklist_access_rights = string.Empty;

        /// <summary>
        /// Stores the refund table's doc_date as text, not as a DateTime.
        /// </summary>
        private string LsRefundDate = string.Empty;
        private string LsContact_no_type = string.Empty;
        private string LsStatus_date_change_flag = string.Empty;

        private string LsAr_id_present = "N";
        /// <summary>
        /// Both start as 'N' and are overwritten by FetchBrowserRecordsOnLoad when tables 5 and 6
        /// return a row.
        /// </summary>
        private string Lsblock_add_corporate = "N";
        private string Lsblock_add_individual = "N";
        /// <summary>
        /// Status codes from table 24 of the dialog load; they stay empty when that table has no
        /// row.
        /// </summary>
        private string Lssuspend_status_id = string.Empty;
        private string Lsexpiry_status_id = string.Empty;
        private string Lsblacklist_status_id = string.Empty;
        private string Lsblacklist_credit_status_id = string.Empty;
        private string LsReligion = string.Empty;
        private string LsReligionID = string.Empty;
        private string LsHBStatus = string.Empty;
        private string LsHBStatusID = string.Empty;
        private string LsProxyNoId = string.Empty;
        private string LsCarRegNo = string.Empty;
        /// <summary>
        /// XML payloads for Create and Update. Empty or whitespace-only text goes to the procedure
        /// as DBNull. Both are trimmed before that test, so they must not be null.
        /// </summary>
        private string LsUserDefinedXml = string.Empty;
        private string LsMemberOtherDataXML = string.Empty;

        
        /// <summary>
        /// Field-type settings paired with the labels below. FetchBrowserRecordsOnLoad (table 4)
        /// and FetchDialogRecordsOnLoad (table 17) fill them from the same columns, so whichever
        /// runs last sets them.
        /// </summary>
        private string LsFlatfieldtype = string.Empty;
        private string LsReligionfieldtype = string.Empty;
        private string LsCarregnofieldtype = string.Empty;
        private string LsHbstatusfieldtype = string.Empty;
        private string LsProxynofieldtype = string.Empty;

        
        private string LsReligion_Label = string.Empty;
        private string LsCarregno_Label = string.Empty;
        private string LsHbstatus_Label = string.Empty;
        private string LsProxyno_Label = string.Empty;
        
        /// <summary>
        /// Taken from access_rights_for_membership_type in table 25 and exposed as
        /// EDIT_MEMBERSHIP_STATUS.
        /// </summary>
        private string LsEditMembershipType = string.Empty;
        /// <summary>
        /// The auto_member_id setting, taken from table 27 or 26 of the dialog load depending on
        /// the table count.
        /// </summary>
        private string LsAutomember = string.Empty;
        /// <summary>
        /// Read from table 39 only when the dialog load returns exactly 40 tables; otherwise both
        /// keep their earlier values.
        /// </summary>
        private string LsManualMemIdSuffix = string.Empty;
        private string LsInactCodeReq = string.Empty;
        /// <summary>
        /// Card printing right from table 22. The next four card fields come from the member row of
        /// the dialog load.
        /// </summary>
        private string Lscard_printing = string.Empty;
        private string Lsmembership_type_desc = string.Empty;
        private string Lscolor_hex_code = string.Empty;
        private string Lsmagnetic_stripe = string.Empty;
        private string Lsprinter_name = string.Empty;
        private string LsOldNomineeId = string.Empty;
        private string LsAllownomineetransfer = string.Empty;



        /// <summary>
        /// Inputs to FO_XML_LOG only.
        /// </summary>
        private DateTime LdtBuisinessdate = Convert.ToDateTime("01Jan1900");
        private string Lssource = string.Empty;
        private string Lsdesc = string.Empty;
        private string Lsdata = string.Empty;
        private string LsPropertyID = string.Empty;
        private string LsBillingAddress = string.Empty;
        private string LsMailingAddress = string.Empty;

        private string LsIdentificationType = string.Empty;
        private string LsIdentificationNumber = string.Empty;

        #endregion

        #region WIFIACESS
        private DateTime LsDateBusiness = Convert.ToDateTime("01Jan1900");
        #endregion

        #endregion

        /// <summary>
        /// All state starts from the field initialisers. Callers fill the properties they need
        /// before calling a method.
        /// </summary>
        public Member()
        { }
        #region   RESIGNATION

        public string MEMBERSHIPTYPE_CHANGE
        {
            get { return Lsmemship_type_change; }
            set { Lsmemship_type_change = value; }
        }

        /// <summary>
        /// Result flag written by Create and Update. Update's follow-up AR fetch runs only when
        /// this flag is 'Y'.
        /// </summary>
        public string UPDATE_AR
        {
            get { return Lsupdate_ar_data; }
            set { Lsupdate_ar_data = value; }
        }

        /// <summary>
        /// Dependent flag that decides whether ValidateRecord insists on a contact number and an
        /// e-mail. It is not the same field as HAVE_DEPENDENT.
        /// </summary>
        public string IS_DEPENDENT
        {
            get { return LsIsdependent; }
            set { LsIsdependent = value; }
        }

        public string DEPENDENT_STATUS_CHANGE_RIGHTS
        {
            get { return LsChangeDepenedentStatusRights; }
            set { LsChangeDepenedentStatusRights = value; }
        }

        #endregion


        #region SEARCH
        public string PROPERTY_NAME
        {
            get { return LsPropertyName; }
            set { LsPropertyName = value; }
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
        public string LAST_NAME
        {
            get { return LsLname; }
            set { LsLname = value; }
        }

        public string MEMBERSHIP_TYPE
        {
            get { return LsMemshipType; }
            set { LsMemshipType = value; }
        }
        public string PROFILE_TYPE
        {
            get { return LsprofileType; }
            set { LsprofileType = value; }
        }
        public string STATUS_ID
        {
            get { return LsStatusID; }
            set { LsStatusID = value; }
        }

        public string FAMILY_FLAG
        {
            get { return LsFamilyFlag; }
            set { LsFamilyFlag = value; }
        }
        #endregion
        #region SUMMARY
        public string ORGANISATION
        {
            get { return LsOrg; }
            set { LsOrg = value; }
        }
        #endregion
        #region COMMON Browser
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
        public string PHONE_NO
        {
            get { return LsPhone; }
            set { LsPhone = value; }
        }
        public string MEMBER_OLD_ID
        {
            get { return LsMemOldId; }
            set { LsMemOldId = value; }
        }

        public string MEMBER_ID
        {
            get { return LsMemId; }
            set { LsMemId = value; }
        }

        public string CHAIN_ID
        {
            get { return LsChainID; }
            set { LsChainID = value; }
        }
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
        public string DUAL_ARID
        {
            get { return Lsdualar_id; }
            set { Lsdualar_id = value; }
        }
        public string STATUS_UPDATE
        {
            get { return Lsstatus_update; }
            set { Lsstatus_update = value; }
        }
        public string IS_NOMINEE
        {
            get { return LsisNominee; }
            set { LsisNominee = value; }
        }
        public DateTime? STATUS_FROMDATE
        {
            get { return Lsstatusfromdate; }
            set { Lsstatusfromdate = value; }
        }
        public DateTime? STATUS_TODATE
        {
            get { return Lsstatustodate; }
            set { Lsstatustodate = value; }
        }
        public string ReactivationFlag
        {
            get { return Lsreactivation_flag; }
            set { Lsreactivation_flag = value; }
        }
        public string PROPERTY_ID
        {
            get { return LsProperty_id; }
            set { LsProperty_id = value; }
        }
        

        //for enrollment refunds
        public string RESG_REF_DOC_NO
        {
            get { return Lsref_doc_no; }
            set { Lsref_doc_no = value; }
        }

        /// <summary>
        /// Update sends DBNull while this is still 01Jan1900.
        /// </summary>
        public DateTime RESG_REF_DOC_DATE
        {
            get { return Ldtref_doc_date; }
            set { Ldtref_doc_date = value; }
        }

        public string RESG_REF_REMARKS
        {
            get { return Lsremarks; }
            set { Lsremarks = value; }
        }

        public string RESG_APPROVEDBY
        {
            get { return Lsapproved_by; }
            set { Lsapproved_by = value; }
        }

        //for end date type of transaction
        public string RESG_REF_DOC_NO_ENDDATE
        {
            get { return Lsref_doc_no_enddate; }
            set { Lsref_doc_no_enddate = value; }
        }

        public DateTime RESG_REF_DOC_DATE_ENDDATE
        {
            get { return Ldtref_doc_date_enddate; }
            set { Ldtref_doc_date_enddate = value; }
        }

        public string RESG_REF_REMARKS_ENDDATE
        {
            get { return Lsremarks_enddate; }
            set { Lsremarks_enddate = value; }
        }

        public string RESG_APPROVEDBY_ENDDATE
        {
            get { return Lsapproved_by_enddate; }
            set { Lsapproved_by_enddate = value; }
        }

        public DateTime START_DATE
        {
            get { return LdtStart_date; }
            set { LdtStart_date = value; }
        }
        public string REASON
        {
            get { return LsReason; }
            set { LsReason = value; }
        }
        public string MULTI
        {
            get { return LsMulti; }
            set { LsMulti = value; }
        }
        public string MULTI_ITEM_VALUE
        {
            get { return LsMulti_item_value; }
            set { LsMulti_item_value = value; }
        }

        /// <summary>
        /// Set to 'Y' to make the photo mandatory in ValidateRecord.
        /// </summary>
        public string MEMPROFILEIMG
        {
            get { return LsMEMPROFILEIMG; }
            set { LsMEMPROFILEIMG = value; }
        }

        public string MEMSIGNIMG
        {
            get { return LsMEMSIGNIMG; }
            set { LsMEMSIGNIMG = value; }
        }

        public string MEMBERCATEGORY
        {
            get { return LsMemberCategory; }
            set { LsMemberCategory = value; }
        }

        public string SEARCHKEY
        {
            get { return LsSearchKey; }
            set { LsSearchKey = value; }
        }

        public string SEARCHVALUE
        {
            get { return LsSearchVal; }
            set { LsSearchVal = value; }
        }

        public string INACTIVESTATUS_ID
        {
            get { return LsInactiveStatusCode; }
            set { LsInactiveStatusCode = value; }
        }

        public double OUTSTANDING_AMOUNT
        {
            get { return LsOSAmount; }
            set { LsOSAmount = value; }
        }

        public int MEMIDCHAR_LIMIT
        {
            get { return LiMemIdCharLimit; }
            set { LiMemIdCharLimit = value; }
        }

        public int PCORP
        {
            get { return LiPCorp; }
            set { LiPCorp = value; }
        }


        #endregion

        #region MEMBER
        public int PROFILE_ID
        {
            get { return LiProfileID; }
            set { LiProfileID = value; }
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
        public string CATEGORY
        {
            get { return LsCategory; }
            set { LsCategory = value; }
        }
        public string PROXYNO
        {
            get { return LsProxyNo; }
            set { LsProxyNo = value; }
        }

        /// <summary>
        /// Create and Update read the XML through this property, not the field; whitespace-only
        /// text counts as absent.
        /// </summary>
        public string USERDEFINED_XML
        {
            get { return LsUserDefinedXml; }
            set { LsUserDefinedXml = value; }
        }

        public string MEMBER_OTHER_DETAILS_XML
        {
            get { return LsMemberOtherDataXML; }
            set { LsMemberOtherDataXML = value; }
        }


        public DateTime ACTIVE_DATE
        {
            get { return LdtActiveDate; }
            set { LdtActiveDate = value; }
        }
        public DateTime VALIED_TILL
        {
            get { return LdtValiedTill; }
            set { LdtValiedTill = value; }
        }


        #endregion

        #region ADDRESS TYPE
       
        public string POSITION
        {
            get { return LsPosition; }
            set { LsPosition = value; }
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

        public string POST_DESC
        {
            get { return LsPost_desc; }
            set { LsPost_desc = value; }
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

        public string EMAIL_ID
        {
            get { return LsEmail; }
            set { LsEmail = value; }
        }

        #endregion

        #region OTHER DETAILS

        public string CREDIT_STATUS
        {
            get { return LsCreditStatus; }
            set { LsCreditStatus = value; }
        }

        public string CREDIT_STATUS_REASON
        {
            get { return LsCreditStatusreason; }
            set { LsCreditStatusreason = value; }
        }
        #endregion
        #region ADDRESS DETAILS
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
        public string CONTACTNO
        {
            get { return LsContactNo; }
            set { LsContactNo = value; }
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



        public string PERIODICITY
        {
            get { return Lsperiodicity; }
            set { Lsperiodicity = value; }
        }




        #endregion

        #region PERSONAL AND OTHER DETAILS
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
        public DateTime DATE_OF_BIRTH
        {
            get { return LdtDOB; }
            set { LdtDOB = value; }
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

        public string IMAGE_SERVER_PATH
        {
            get { return LsImageServerPath; }
            set { LsImageServerPath = value; }
        }
        public DateTime APPLIED_DATE
        {
            get { return LdtApplDate; }
            set { LdtApplDate = value; }
        }
        public string PROPOSED_BY
        {
            get { return LsProposedby; }
            set { LsProposedby = value; }
        }
        public string SECONDED_BY
        {
            get { return LsSecondedby; }
            set { LsSecondedby = value; }
        }
        public string PROPOSED_BY_NAME
        {
            get { return LsProposedby_name; }
            set { LsProposedby_name = value; }
        }
        public string SECONDED_BY_NAME
        {
            get { return LsSecondedby_name; }
            set { LsSecondedby_name = value; }
        }


        public DateTime LAST_BILLING
        {
            get { return LdtLastBill; }
            set { LdtLastBill = value; }
        }
        public string AR_ID
        {
            get { return LsARID; }
            set { LsARID = value; }
        }
        public string HAVE_DEPENDENT
        {
            get { return LsIs_Dependent; }
            set { LsIs_Dependent = value; }
        }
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
        public string CAPABILITY_MODIFY_PI
        {
            get { return LsCapabilityModifyPI; }
            set { LsCapabilityModifyPI = value; }
        }

        public string MEMBER_STATUS
        {
            get { return LsCheckMemberStatus; }
            set { LsCheckMemberStatus = value; }
        }

        public string PRIMARY_MEMBERID
        {
            get { return LsPrimaryMemberIdName; }
            set { LsPrimaryMemberIdName = value; }
        }
        public string RELATION_DESC
        {
            get { return LsRelationDesc; }
            set { LsRelationDesc = value; }
        }
        public string CHMEMBER
        {
            get { return LsChMember; }
            set { LsChMember = value; }
        }
        public string CHDEPENDENT
        {
            get { return LsChDpndnt; }
            set { LsChDpndnt = value; }
        }
        public double CREDIT_AMOUNT
        {
            get { return LsCredit_Amount; }
            set { LsCredit_Amount = value; }
        }
        public string GENERAL_IMAGE_SERVER_PATH
        {
            get { return LsGeneralImageServerPath; }
            set { LsGeneralImageServerPath = value; }
        }
        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }
        public string ACCESSRIGHT
        {
            get { return LsAccessRight; }
            set { LsAccessRight = value; }
        }
        public string BLACKLIST_ACCESSRIGHT
        {
            get { return Lsblacklist_access_rights; }
            set { Lsblacklist_access_rights = value; }
        }
        public string REFUNDDATE
        {
            get { return LsRefundDate; }
            set { LsRefundDate = value; }
        }
        public string CONTACT_NO_TYPE
        {
            get { return LsContact_no_type; }
            set { LsContact_no_type = value; }
        }

        public string STSTUS_DATE_CHANGE_FLAG
        {
            get { return LsStatus_date_change_flag; }
            set { LsStatus_date_change_flag = value; }
        }

        public string ARID_PRESENT
        {
            get { return LsAr_id_present; }
            set { LsAr_id_present = value; }
        }

        public string BLOCK_CORP
        {
            get { return Lsblock_add_corporate; }
            set { Lsblock_add_corporate = value; }
        }

        public string BLOCK_INDV
        {
            get { return Lsblock_add_individual; }
            set { Lsblock_add_individual = value; }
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

        public string PROXYNO_ID
        {
            get { return LsProxyNoId; }
            set { LsProxyNoId = value; }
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

        public string PROXYNO_FIELD_TYPE
        {
            get { return LsProxynofieldtype; }
            set { LsProxynofieldtype = value; }
        }

        public string AUTOMEMBER
        {
            get { return LsAutomember; }
            set { LsAutomember = value; }
        }
        /// <summary>
        /// Exposes the M_suffix_required setting read from table 39.
        /// </summary>
        public string MemberId_MSuffix
        {
            get { return LsManualMemIdSuffix; }
            set { LsManualMemIdSuffix = value; }
        }

        public string LSINACTIVE_CODEREQ
        {
            get { return LsInactCodeReq; }
            set { LsInactCodeReq = value; }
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

        public string PROXYNO_LABEL
        {
            get { return LsProxyno_Label; }
            set { LsProxyno_Label = value; }
        }

        public string BLACKLIST_STATUS_ID
        {
            get { return Lsblacklist_status_id; }
            set { Lsblacklist_status_id = value; }
        }

        public string EXPIRY_STATUS_ID
        {
            get { return Lsexpiry_status_id; }
            set { Lsexpiry_status_id = value; }
        }

        public string SUSPENDED_STATUS_ID
        {
            get { return Lssuspend_status_id; }
            set { Lssuspend_status_id = value; }
        }

        public string BLACKLIST_CREDIT_STATUS_ID
        {
            get { return Lsblacklist_credit_status_id; }
            set { Lsblacklist_credit_status_id = value; }
        }

        public string CARD_PRINTING
        {
            get { return Lscard_printing; }
            set { Lscard_printing = value; }
        }

        public string MEMBERSHIP_TYPE_DESC
        {
            get { return Lsmembership_type_desc; }
            set { Lsmembership_type_desc = value; }
        }

        public string COLOR_HEX_CODE
        {
            get { return Lscolor_hex_code; }
            set { Lscolor_hex_code = value; }
        }

        public string MAGNETIC_STRIPE
        {
            get { return Lsmagnetic_stripe; }
            set { Lsmagnetic_stripe = value; }
        }

        public string PRINTER_NAME
        {
            get { return Lsprinter_name; }
            set { Lsprinter_name = value; }
        }

        public string EDIT_MEMBERSHIP_STATUS
        {
            get { return LsEditMembershipType; }
            set { LsEditMembershipType = value; }
        }

        public string ALLOW_NOMINEE_TRANSFER
        {
            get { return LsAllownomineetransfer; }
            set { LsAllownomineetransfer = value; }
        }
        public string OLD_NOMINEE_ID
        {
            get { return LsOldNomineeId; }
            set { LsOldNomineeId = value; }
        }

        /// <summary>
        /// Business date sent by FO_XML_LOG. It is a different field from the one behind
        /// DATE_BUSINESS.
        /// </summary>
        public DateTime BUISINESS_DATE
        {
            get { return LdtBuisinessdate; }
            set { LdtBuisinessdate = value; }
        }

        public string SOURCE
        {
            get { return Lssource; }
            set { Lssource = value; }
        }
        public string DESC
        {
            get { return Lsdesc; }
            set { Lsdesc = value; }
        }
        public string DATA
        {
            get { return Lsdata; }
            set { Lsdata = value; }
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
        #endregion

        #region WIFI ACCESS
        public DateTime DATE_BUSINESS
        {
            get { return LsDateBusiness; }
            set { LsDateBusiness = value; }
        }
        #endregion

        #region Method

        #region COMMON
        /// <summary>
        /// Loads lookup lists for a property: it runs clb_memberappl_fetchpropertyrecords with the
        /// given property id and names the first three tables for callers. It returns true whenever
        /// the call and the renaming succeed, even with empty tables. Any exception yields false,
        /// with the message in CatchMessage.
        /// </summary>
        public bool FetchPropertyRecords(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRet = false;
            SqlParameter[] lprmchkrecord = new SqlParameter[1];
            // The five-character size caps the property id; SqlParameter truncates longer input
            // values to Size.
            lprmchkrecord[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lprmchkrecord[0].Value = PropertyID;

            try
            {
                // CoreCommon.CONNECTION_STRING is static, so one value serves all instances.
                // ConfigPath is used only while the string is still empty; once it is filled,
                // later ConfigPath arguments have no effect. Each database method below repeats
                // this guard unless noted.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);


                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                "clb_memberappl_fetchpropertyrecords", lprmchkrecord);

                // When any table exists, three are assumed. A result with only one or two tables
                // makes the renaming throw, and the catch reports false even though the DataSet
                // was already assigned.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Category";
                    ds.Tables[1].TableName = "PaymentMode";
                    ds.Tables[2].TableName = "Occupation";
                }

                LbRet = true;
            }
            catch (Exception ex)
            {
                LbRet = false;
                CatchMessage = ex.Message;
            }

            return LbRet;

        }


        /// <summary>
        /// For Fetching the Member Multi Property details.
        /// </summary>  
        public bool FetchMultiPropertyDetails(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {

            bool LbRet = false;


            // The member id comes from the MEMBER_ID field and the property from the argument, so
            // set MEMBER_ID first.
            SqlParameter[] lprmchkrecord = new SqlParameter[2];
            lprmchkrecord[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            lprmchkrecord[0].Value = LsMemId;
            lprmchkrecord[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lprmchkrecord[1].Value = PropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                "clb_member_fetchmultipropertyrecords", lprmchkrecord);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "multipropertydetails";
                }

                LbRet = true;
            }
            catch (Exception ex)
            {
                LbRet = false;
                CatchMessage = ex.Message;
            }


            return LbRet;
        }

        /// <summary>
        /// Loads the browser's drop-down lists and property settings. The parameter LsPropertyID
        /// hides the field of the same name, so the field is neither read nor changed here.
        /// </summary>
        public bool FetchBrowserRecordsOnLoad(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRet = false;


            SqlParameter[] lprmchkrecord = new SqlParameter[1];
            lprmchkrecord[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lprmchkrecord[0].Value = LsPropertyID;


            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                "clb_members_applicationbrwonload", lprmchkrecord);

                // Tables are addressed by position: 0, 1, 2 and 7 are renamed first, 3 to 6 are
                // then read into fields, and 9 and 10 are renamed last, while table 8 is left
                // untouched. Fewer than eight tables fail before any field changes. With eight to
                // ten tables, the fields from tables 3 to 6 are already updated when the rename of
                // table 9 fails and the method returns false.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "profiletype";
                    ds.Tables[1].TableName = "Membershiptype";
                    ds.Tables[2].TableName = "Status";
                    ds.Tables[7].TableName = "Multi";

                    // Only the first row matters; an empty table leaves LsHas_Code unchanged.
                    if (ds.Tables[3].Rows.Count > 0)
                        LsHas_Code = Convert.ToString(ds.Tables[3].Rows[0]["has_code"]);

                    if (ds.Tables[4].Rows.Count > 0)
                    {
                        // FetchDialogRecordsOnLoad also fills these caption and field-type pairs,
                        // from its table 17.
                        LsFlatfieldtype = Convert.ToString(ds.Tables[4].Rows[0]["flat_type"]);
                        LsFlat_Label = Convert.ToString(ds.Tables[4].Rows[0]["flat_caption"]);

                        LsReligionfieldtype = Convert.ToString(ds.Tables[4].Rows[0]["religion_type"]);
                        LsReligion_Label = Convert.ToString(ds.Tables[4].Rows[0]["religion_caption"]);

                        LsCarregnofieldtype = Convert.ToString(ds.Tables[4].Rows[0]["carno_type"]);
                        LsCarregno_Label = Convert.ToString(ds.Tables[4].Rows[0]["carno_caption"]);

                        LsHbstatusfieldtype = Convert.ToString(ds.Tables[4].Rows[0]["hbstatus_type"]);
                        LsHbstatus_Label = Convert.ToString(ds.Tables[4].Rows[0]["hbstatus_caption"]);

                        LsProxynofieldtype = Convert.ToString(ds.Tables[4].Rows[0]["proxyno_type"]);
                        LsProxyno_Label = Convert.ToString(ds.Tables[4].Rows[0]["proxyno_caption"]);

                    }

                    //For Block Add  
                    if (ds.Tables[5].Rows.Count > 0)
                        Lsblock_add_corporate = Convert.ToString(ds.Tables[5].Rows[0]["block_add_corporate"]);

                    if (ds.Tables[6].Rows.Count > 0)
                        Lsblock_add_individual = Convert.ToString(ds.Tables[6].Rows[0]["block_add_individual"]);

                    ds.Tables[9].TableName = "bankpaymethods";
                    ds.Tables[10].TableName = "MemberCategory";
                }

                LbRet = true;

            }
            catch (Exception ex)
            {
                LbRet = false;
                CatchMessage = ex.Message;
            }
            return LbRet;
        }
        #endregion
        #region SEARCH
        /// <summary>
        /// Runs the member search. All nineteen filters except the property id come from fields, so
        /// set the search properties (ids, name, e-mail, phone, organisation, types, status, chain,
        /// term, multi-field values, child flags, category and search key/value) before calling.
        /// The first table, when present, is named BrowserList.
        /// </summary>
        public bool FetchBrowserList(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {

            bool LbRet = false;
            SqlParameter[] lprmchkrecord = new SqlParameter[19];
            lprmchkrecord[0] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
            lprmchkrecord[0].Value = LsMemId;
            lprmchkrecord[1] = new SqlParameter("@member_old_id", SqlDbType.NVarChar, 20);
            lprmchkrecord[1].Value = LsMemOldId;

            lprmchkrecord[2] = new SqlParameter("@name", SqlDbType.NVarChar, 50);
            lprmchkrecord[2].Value = LsMemName;
            lprmchkrecord[3] = new SqlParameter("@email", SqlDbType.NChar, 255);
            lprmchkrecord[3].Value = LsEmail;

            lprmchkrecord[4] = new SqlParameter("@phone", SqlDbType.NVarChar, 30);
            lprmchkrecord[4].Value = LsPhone;

            lprmchkrecord[5] = new SqlParameter("@org", SqlDbType.NChar, 50);
            lprmchkrecord[5].Value = LsOrg;

            lprmchkrecord[6] = new SqlParameter("@membershiptype", SqlDbType.NVarChar, 4);
            lprmchkrecord[6].Value = LsMemshipType;
            lprmchkrecord[7] = new SqlParameter("@statusid", SqlDbType.NVarChar, 4);
            lprmchkrecord[7].Value = LsStatusID;

            lprmchkrecord[8] = new SqlParameter("@profiletype", SqlDbType.NVarChar, 4);
            lprmchkrecord[8].Value = LsprofileType;

            lprmchkrecord[9] = new SqlParameter("@propertyid", SqlDbType.NVarChar, 5);
            lprmchkrecord[9].Value = LsPropertyId;

            lprmchkrecord[10] = new SqlParameter("@server_name", SqlDbType.NVarChar, 40);
            // The procedure's @server_name takes the CHAIN_ID value.
            lprmchkrecord[10].Value = LsChainID;
            lprmchkrecord[11] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            lprmchkrecord[11].Value = LsTermId;
            lprmchkrecord[12] = new SqlParameter("@field_value", SqlDbType.NVarChar, 4000);
            lprmchkrecord[12].Value = LsMulti;
            lprmchkrecord[13] = new SqlParameter("@field_code", SqlDbType.NVarChar, 255);
            lprmchkrecord[13].Value = LsMulti_item_value;
            lprmchkrecord[14] = new SqlParameter("@ChMember", SqlDbType.NVarChar, 1);
            lprmchkrecord[14].Value = LsChMember;
            lprmchkrecord[15] = new SqlParameter("@Chdepndnt", SqlDbType.NVarChar, 1);
            lprmchkrecord[15].Value = LsChDpndnt;

            lprmchkrecord[16] = new SqlParameter("@member_category", SqlDbType.NVarChar, 2);
            lprmchkrecord[16].Value = LsMemberCategory;

            lprmchkrecord[17] = new SqlParameter("@search_category_key", SqlDbType.NVarChar, 6);
            lprmchkrecord[17].Value = LsSearchKey;

            lprmchkrecord[18] = new SqlParameter("@search_category_val", SqlDbType.NVarChar, 255);
            lprmchkrecord[18].Value = LsSearchVal;


            try
            {


                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                // This overload takes no CommandType argument, unlike most calls in this class.
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchbrwrecords", lprmchkrecord);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                }

                LbRet = true;


            }
            catch (Exception ex)
            {
                LbRet = false; CatchMessage = ex.Message;
            }



            return LbRet;
        }

        /// <summary>
        /// Fetches category info for a property, member category and membership type, all taken
        /// from the arguments. The first table is named Info.
        /// </summary>
        public bool FetchCategories(string ConfigPath, string LsPropertyId, string memberCategory, string membershipType, ref DataSet ds, ref string CatchMessage)
        {

            bool lb_Ret = false;
            SqlParameter[] lprmchkrecord = new SqlParameter[3];
            lprmchkrecord[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lprmchkrecord[0].Value = LsPropertyId;

            // @member_type holds a single character, while FetchBrowserList sends the member
            // category with room for two.
            lprmchkrecord[1] = new SqlParameter("@member_type", SqlDbType.NVarChar, 1);
            lprmchkrecord[1].Value = memberCategory;

            lprmchkrecord[2] = new SqlParameter("@membership_type", SqlDbType.NVarChar, 50);
            lprmchkrecord[2].Value = membershipType;

            try
            {

                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_categories", lprmchkrecord);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Info";
                }

                lb_Ret = true;


            }
            catch (Exception ex) { lb_Ret = false; CatchMessage = ex.Message; }

            return lb_Ret;
        }

        #endregion
        #region ADD/UPDATE

        /// <summary>
        /// Loads everything the add/edit dialog needs through clb_members_dlgonload. The result set
        /// is read by fixed table positions: lookup tables are renamed for the caller, and for an
        /// existing member the general row and many settings rows are copied into fields. Inputs
        /// come from MEMBER_ID, USER_ID, TERM_ID, MODE and MENU_ID plus the arguments. Any failed
        /// positional read ends in the catch, which leaves the fields partly filled and returns
        /// false.
        /// </summary>
        public bool FetchDialogRecordsOnLoad(string ConfigPath, string LsPropertyId, string LsCorpPId, ref DataSet ds, ref string CatchMessage)
        {

            bool LbRet = false;


            // @cprofile_id is an Int, so an empty corporate profile id is sent as '0'. A
            // non-numeric string makes the execution fail and the method return false.
            if (LsCorpPId == "") LsCorpPId = "0";

            SqlParameter[] lprmchkrecord = new SqlParameter[7];
            lprmchkrecord[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            lprmchkrecord[0].Value = LsMemId;
            lprmchkrecord[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lprmchkrecord[1].Value = LsPropertyId;
            lprmchkrecord[2] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
            lprmchkrecord[2].Value = LsUserId;
            lprmchkrecord[3] = new SqlParameter("@cprofile_id", SqlDbType.Int);
            lprmchkrecord[3].Value = LsCorpPId; ;

            lprmchkrecord[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            lprmchkrecord[4].Value = LsTermId;

            lprmchkrecord[5] = new SqlParameter("@mode", SqlDbType.NChar, 1);
            lprmchkrecord[5].Value = LsMode;

            lprmchkrecord[6] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            lprmchkrecord[6].Value = LsMenuId;

            try
            {


                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_members_dlgonload", lprmchkrecord);


                // Inside this block tables 0 to 7, 33 and 34 are named, so whenever any table
                // comes back the code relies on at least 35.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Title";
                    ds.Tables[1].TableName = "AddressType";
                    ds.Tables[2].TableName = "Marital";
                    ds.Tables[3].TableName = "Occupation";
                    ds.Tables[4].TableName = "Memshiptype";
                    ds.Tables[5].TableName = "Status";

                    ds.Tables[6].TableName = "defaultcontactno";
                    ds.Tables[7].TableName = "creditstatus";


                    ds.Tables[33].TableName = "UserDefinedField";
                    ds.Tables[34].TableName = "BillingAndMailing";
                    // A non-empty member id means edit mode: every row of table 8 is copied into
                    // the fields, so with several rows the last one wins. For a new member, table
                    // 8 is instead renamed defaultnation and left for the caller.
                    if (LsMemId != String.Empty)
                    {
                        foreach (DataRow rwGeneral in ds.Tables[8].Rows)
                        {
                            LiProfileID = Convert.ToInt32(rwGeneral["profile_id"]);
                            LsLname = Convert.ToString(rwGeneral["name_last"]);
                            LsFname = Convert.ToString(rwGeneral["name_first"]);
                            LsTitleID = Convert.ToString(rwGeneral["title"]);

                            LsAddressType = Convert.ToString(rwGeneral["address_type"]);
                            LsAddress_One = Convert.ToString(rwGeneral["address_1"]);
                            LsAddress_Two = Convert.ToString(rwGeneral["address_2"]);
                            LsAddress_Three = Convert.ToString(rwGeneral["address_3"]);

                            LsCity = Convert.ToString(rwGeneral["city"]);
                            LsState = Convert.ToString(rwGeneral["state"]);
                            LsZipCode = Convert.ToString(rwGeneral["zip"]);
                            LsCountryCode = Convert.ToString(rwGeneral["country_id"]);
                            LsCountryName = Convert.ToString(rwGeneral["DESCRIPTION"]);
                            LsContactNo = Convert.ToString(rwGeneral["mobile_number"]);
                            LsEmail = Convert.ToString(rwGeneral["preferred_email_id"]);

                            // Only this value is trimmed on load; Create and Update send it back
                            // as a single Char.
                            LsPreModeOfComm = Convert.ToString(rwGeneral["preferred_comm_mode"]).Trim();
                            LsGender = Convert.ToString(rwGeneral["sex"]);


                            LsFatherName = Convert.ToString(rwGeneral["father_name"]);
                            LdtDOB = Convert.ToDateTime(rwGeneral["birthday"]);
                            LdtAnni = Convert.ToDateTime(rwGeneral["anniversary"]);
                            LsMarStat = Convert.ToString(rwGeneral["maritial_status"]);
                            LsNationality = Convert.ToString(rwGeneral["nationality"]);
                            LsNationalityID = Convert.ToString(rwGeneral["nationalityid"]);
                            LsAcademicQual = Convert.ToString(rwGeneral["last_academic_qualifn"]);
                            LsOccupation = Convert.ToString(rwGeneral["occupation_id"]);
                            LsOrg = Convert.ToString(rwGeneral["firm_name"]);
                            LsDesignation = Convert.ToString(rwGeneral["designation"]);
                            LdblAnnualInc = Convert.ToDouble(rwGeneral["annual_income"]);
                            LdblNetWorth = Convert.ToDouble(rwGeneral["net_worth"]);
                            LsImgUrl = Convert.ToString(rwGeneral["imgurl"]);
                            LsSignUrl = Convert.ToString(rwGeneral["signurl"]);
                            LdtApplDate = Convert.ToDateTime(rwGeneral["application_date"]);
                            LsMemshipType = Convert.ToString(rwGeneral["membership_type"]);
                            LsStatusID = Convert.ToString(rwGeneral["member_status_id"]);
                            LsInactiveStatusCode = Convert.ToString(rwGeneral["inactive_code"]);
                            LsFamilyFlag = Convert.ToString(rwGeneral["family_flag"]);
                            // member_start and member_end become ACTIVE_DATE and VALIED_TILL,
                            // which ValidateRecord later requires.
                            LdtActiveDate = Convert.ToDateTime(rwGeneral["member_start"]);
                            LdtValiedTill = Convert.ToDateTime(rwGeneral["member_end"]);
                            



                            LdblCreditLimit = Convert.ToDouble(rwGeneral["credit_limit"]);
                            LsCreditStatus = Convert.ToString(rwGeneral["credit_status_id"]);
                            LsCreditStatusreason = Convert.ToString(rwGeneral["credit_status_reason"]);


                            LsProposedby = Convert.ToString(rwGeneral["proposed_by"]);
                            LsSecondedby = Convert.ToString(rwGeneral["seconded_by"]);
                            LsProposedby_name = Convert.ToString(rwGeneral["proposed_by_name"]);
                            LsSecondedby_name = Convert.ToString(rwGeneral["seconded_by_name"]);

                            LsPostInClub = Convert.ToString(rwGeneral["position_in_club"]);
                            LdtPostUpto = Convert.ToDateTime(rwGeneral["position_upto"]);
                            LdtResignation = Convert.ToDateTime(rwGeneral["resignation_date"]);
                            LsMemOldId = Convert.ToString(rwGeneral["old_member_id"]);

                            LdtLastBill = Convert.ToDateTime(rwGeneral["last_billing_date"]);
                            LsARID = Convert.ToString(rwGeneral["ar_id"]);
                            LsCheckMemberStatus = Convert.ToString(rwGeneral["is_block"]);

                            LsFlat_No = Convert.ToString(rwGeneral["flat_no"]);
                            LsContact_no_type = Convert.ToString(rwGeneral["contact_no_type"]);
                            LsReligion = Convert.ToString(rwGeneral["religion"]);
                            LsHBStatus = Convert.ToString(rwGeneral["hb_status"]);
                            LsCarRegNo = Convert.ToString(rwGeneral["car_reg_no"]);

                            LsCategory = Convert.ToString(rwGeneral["category"]);
                            LsProxyNo = Convert.ToString(rwGeneral["proxyno"]);
                            Lsmembership_type_desc = Convert.ToString(rwGeneral["membership_type_desc"]);
                            Lscolor_hex_code = Convert.ToString(rwGeneral["color_hex_code"]);
                            Lsmagnetic_stripe = Convert.ToString(rwGeneral["magnetic_stripe"]);
                            Lsprinter_name = Convert.ToString(rwGeneral["printer_name"]);

                            LsBillingAddress = Convert.ToString(rwGeneral["billing_address"]);
                            LsMailingAddress = Convert.ToString(rwGeneral["mailing_address"]);
                        }
                    }
                    else
                        ds.Tables[8].TableName = "defaultnation";

                    // Tables 9 to 13 are each reduced to their last row; an empty table leaves the
                    // matching fields unchanged.
                    foreach (DataRow rw in ds.Tables[9].Rows)
                    {
                        LsIs_Dependent = Convert.ToString(rw["is_dependent"]);
                    }

                    foreach (DataRow rw in ds.Tables[10].Rows)
                    {
                        LsCorpName = Convert.ToString(rw["name_last"]);
                        LsCorp = Convert.ToString(rw["profile_id"]);
                    }


                    foreach (DataRow rw in ds.Tables[11].Rows)
                    {
                        LsCapabilityFee = Convert.ToString(rw["feecapability"]);
                    }

                    foreach (DataRow rw in ds.Tables[12].Rows)
                    {
                        LsCapabilityViewTran = Convert.ToString(rw["viewtranschangecapability"]);
                    }

                    foreach (DataRow rw in ds.Tables[13].Rows)
                    {
                        LsCapabilityAddClub = Convert.ToString(rw["addclubchangecapability"]);
                        LsCapabilityModifyPI = Convert.ToString(rw["pichangecapability"]);
                    }
                    // has_application is read only in edit mode, and table 14 must then have a
                    // row. Tables 15 and 16 need a row in every case, because Rows[0] is read
                    // without a count check.
                    if (LsMemId != "")
                        LsHas_App = Convert.ToString(ds.Tables[14].Rows[0]["has_application"]);

                    LsHas_Fee = Convert.ToString(ds.Tables[15].Rows[0]["has_fees"]);
                    LsHas_Code = Convert.ToString(ds.Tables[16].Rows[0]["has_code"]);


                    // Same columns as table 4 of FetchBrowserRecordsOnLoad, filling the same
                    // field-type and label fields.
                    if (ds.Tables[17].Rows.Count > 0)
                    {
                        LsFlatfieldtype = Convert.ToString(ds.Tables[17].Rows[0]["flat_type"]);
                        LsFlat_Label = Convert.ToString(ds.Tables[17].Rows[0]["flat_caption"]);

                        LsReligionfieldtype = Convert.ToString(ds.Tables[17].Rows[0]["religion_type"]);
                        LsReligion_Label = Convert.ToString(ds.Tables[17].Rows[0]["religion_caption"]);

                        LsCarregnofieldtype = Convert.ToString(ds.Tables[17].Rows[0]["carno_type"]);
                        LsCarregno_Label = Convert.ToString(ds.Tables[17].Rows[0]["carno_caption"]);

                        LsHbstatusfieldtype = Convert.ToString(ds.Tables[17].Rows[0]["hbstatus_type"]);
                        LsHbstatus_Label = Convert.ToString(ds.Tables[17].Rows[0]["hbstatus_caption"]);

                        LsProxynofieldtype = Convert.ToString(ds.Tables[17].Rows[0]["proxyno_type"]);
                        LsProxyno_Label = Convert.ToString(ds.Tables[17].Rows[0]["proxyno_caption"]);
                    }

                    foreach (DataRow rw in ds.Tables[18].Rows)
                    {
                        LsRelationDesc = Convert.ToString(rw["relation_type_desc"]);
                        // Builds the PRIMARY_MEMBERID text from the last relation row, e.g. 'A100
                        // ( B ) '.
                        LsPrimaryMemberIdName = Convert.ToString(rw["member_id"]) + " ( " + Convert.ToString(rw["name"]) + " ) ";
                    }

                }
                // These reads sit outside the table-count guard and use Rows[0] directly. Tables
                // 19 to 22 must therefore each return at least one row; otherwise the method
                // returns false through the catch.
                Lsdualar_id = Convert.ToString(ds.Tables[19].Rows[0]["dualar_id"]);
                Lsstatus_update = Convert.ToString(ds.Tables[20].Rows[0]["status_update"]);
                LsisNominee = Convert.ToString(ds.Tables[21].Rows[0]["isnominee"]);
                Lsreactivation_flag = Convert.ToString(ds.Tables[21].Rows[0]["reactivation_flag"]);

                LsAccessRight = Convert.ToString(ds.Tables[22].Rows[0]["access_rights"]);
                Lsblacklist_access_rights = Convert.ToString(ds.Tables[22].Rows[0]["blacklist_access_rights"]);
                Lscard_printing = Convert.ToString(ds.Tables[22].Rows[0]["cardprint_access_rights"]);

                // Refund details of an earlier transaction fill the fields behind RESG_REF_DOC_NO
                // and RESG_REF_REMARKS. An Update or SaveRefund after this load sends them back
                // unless the caller changes them.
                if (ds.Tables[23].Rows.Count > 0)
                {
                    //for refund status type of transaction
                    LsRefundDate = Convert.ToString(ds.Tables[23].Rows[0]["doc_date"]);
                    Lsremarks = Convert.ToString(ds.Tables[23].Rows[0]["remarks"]);
                    Lsref_doc_no = Convert.ToString(ds.Tables[23].Rows[0]["doc_no"]);
                }

                if (ds.Tables[24].Rows.Count > 0)
                {
                    Lssuspend_status_id = Convert.ToString(ds.Tables[24].Rows[0]["suspend_status_id"]);
                    Lsexpiry_status_id = Convert.ToString(ds.Tables[24].Rows[0]["expiry_status_id"]);
                    Lsblacklist_status_id = Convert.ToString(ds.Tables[24].Rows[0]["blacklist_status_id"]);
                    Lsblacklist_credit_status_id = Convert.ToString(ds.Tables[24].Rows[0]["blacklist_credit_status_id"]);
                }


                if (ds.Tables[25].Rows.Count > 0)
                    LsEditMembershipType = Convert.ToString(ds.Tables[25].Rows[0]["access_rights_for_membership_type"]);

                // The tail of the result set has two layouts. With more than 29 tables, table 26
                // is lock info, and the auto member id, id length and dependent settings sit in
                // tables 27 to 29. Otherwise each of those settings sits one table earlier, in 26
                // to 28.
                if (ds.Tables.Count > 29)
                {
                    // The table is named LockInfo only when it has rows; an empty one keeps its
                    // default name.
                    if (ds.Tables[26].Rows.Count > 0)
                        ds.Tables[26].TableName = "LockInfo";

                    if (ds.Tables[27].Rows.Count > 0)
                        LsAutomember = Convert.ToString(ds.Tables[27].Rows[0]["auto_member_id"]);


                    if (ds.Tables[28].Rows.Count > 0)
                        LiMemIdCharLimit = Convert.ToInt32(ds.Tables[28].Rows[0]["member_id_char_limit"]);

                    if (ds.Tables[29].Rows.Count > 0)
                    {
                        LsIsdependent = Convert.ToString(ds.Tables[29].Rows[0]["is_dependent"]);
                        LsChangeDepenedentStatusRights = Convert.ToString(ds.Tables[29].Rows[0]["dependent_status_change_rights"]);
                    }

                    // The suffix and inactive-code flags are read only when the count is exactly
                    // 40. With any other count above 29, they keep their previous values.
                    if (ds.Tables.Count == 40)
                    {
                        if (ds.Tables[39].Rows.Count > 0)
                        {
                            LsManualMemIdSuffix = Convert.ToString(ds.Tables[39].Rows[0]["M_suffix_required"]);
                            LsInactCodeReq = Convert.ToString(ds.Tables[39].Rows[0]["InactiveCode_required"]);
                        }

                    }
                }
                else
                {
                    if (ds.Tables[26].Rows.Count > 0)
                        LsAutomember = Convert.ToString(ds.Tables[26].Rows[0]["auto_member_id"]);


                    if (ds.Tables[27].Rows.Count > 0)
                        LiMemIdCharLimit = Convert.ToInt32(ds.Tables[27].Rows[0]["member_id_char_limit"]);

                    if (ds.Tables[28].Rows.Count > 0)
                    {
                        LsIsdependent = Convert.ToString(ds.Tables[28].Rows[0]["is_dependent"]);
                        LsChangeDepenedentStatusRights = Convert.ToString(ds.Tables[28].Rows[0]["dependent_status_change_rights"]);
                    }
                }


                LbRet = true;

            }
            catch (Exception ex)
            {
                LbRet = false;
                CatchMessage = ex.Message;
            }
            return LbRet;
        }

        /// <summary>
        /// Loads the other-details data for a member using the arguments only, without reading or
        /// writing any field. Unlike the other fetch methods, it returns false when the procedure
        /// yields no table at all, and CatchMessage is left unset in that case.
        /// </summary>
        public bool FetchMemberOtherDetails(string ConfigPath, string propertyId, string membershipType, string memberId, string userId, string mode, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRet = false;


            SqlParameter[] lprmchkrecord = new SqlParameter[5];
            lprmchkrecord[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            lprmchkrecord[0].Value = memberId;
            lprmchkrecord[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lprmchkrecord[1].Value = propertyId;
            lprmchkrecord[2] = new SqlParameter("@membership_type", SqlDbType.NVarChar, 5);
            lprmchkrecord[2].Value = membershipType;
            lprmchkrecord[3] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
            lprmchkrecord[3].Value = userId;
            lprmchkrecord[4] = new SqlParameter("@mode", SqlDbType.NChar, 1);
            lprmchkrecord[4].Value = mode;


            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_members_load_otherdata", lprmchkrecord);

                if (ds.Tables.Count > 0)
                {
                    LbRet = true;
                }
                else
                    LbRet = false;
                
            }
            catch (Exception ex)
            {
                LbRet = false;
                CatchMessage = ex.Message;
            }
            return LbRet;
        }

        /// <summary>
        /// Fetches fee lines for the MEMBER_ID field. The parameter array is built inside the try,
        /// so errors in its setup also come back as false.
        /// </summary>
        public bool FetchPropMemFeeslistforPayBal(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRet = false;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                SqlParameter[] lprmOtherfields = new SqlParameter[1];
                lprmOtherfields[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
                lprmOtherfields[0].Value = LsMemId;

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                    "clb_application_corp_FetchPropMemFeeslistforPayBal", lprmOtherfields);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropMemFeeslistforPayBal";
                }

                LbRet = true;

            }
            catch (Exception ex)
            {
                LbRet = false;
                CatchMessage = ex.Message;
            }


            return LbRet;
        }

        public bool Create(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref DataSet LdsOutput, ref string CatchMessage)
        {
            bool LbRet = false;
            string strApkErrStatus = string.Empty;
            // Stays -1 unless the check writes a value.
            int apkLicensingBaseValue = -1;
            string LsFunction = string.Empty;

            CommonFunctions objCom = new CommonFunctions();
            if (objCom.Get_LIC_BASE_VALUE(ConfigPath, LsPropertyID, LsUserId, ref strApkErrStatus, ref apkLicensingBaseValue, ref CatchMessage, ref LsFunction))
            {
                #region procedure parameters
                try
                {
                    // A failed validation returns false with ReturnMessage holding the
                    // pipe-separated codes, and makes no database call.
                    if (ValidateRecord(ref ReturnMessage))
                    {
                        SqlParameter[] lprmAddmem = new SqlParameter[74];
                        // Input-output: the trimmed member id goes in and the identifier chosen by
                        // the procedure comes back.
                        lprmAddmem[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
                        lprmAddmem[0].Value = LsMemId.Trim();
                        lprmAddmem[0].Direction = ParameterDirection.InputOutput;
                        lprmAddmem[1] = new SqlParameter("@name_last", SqlDbType.NVarChar, 75);
                        lprmAddmem[1].Value = LsLname.Trim();
                        lprmAddmem[2] = new SqlParameter("@name_first", SqlDbType.NVarChar, 30);
                        lprmAddmem[2].Value = LsFname.Trim();
                        lprmAddmem[3] = new SqlParameter("@title", SqlDbType.NVarChar, 4);
                        lprmAddmem[3].Value = LsTitleID.Trim();
                        lprmAddmem[4] = new SqlParameter("@address_type", SqlDbType.NVarChar, 5);
                        lprmAddmem[4].Value = LsAddressType.Trim();
                        lprmAddmem[5] = new SqlParameter("@address_1", SqlDbType.NVarChar, 50);
                        lprmAddmem[5].Value = LsAddress_One.Trim();
                        lprmAddmem[6] = new SqlParameter("@address_2", SqlDbType.NVarChar, 50);
                        lprmAddmem[6].Value = LsAddress_Two.Trim();
                        lprmAddmem[7] = new SqlParameter("@address_3", SqlDbType.NVarChar, 50);
                        lprmAddmem[7].Value = LsAddress_Three.Trim();
                        lprmAddmem[8] = new SqlParameter("@city", SqlDbType.NVarChar, 30);
                        lprmAddmem[8].Value = LsCity.Trim();
                        lprmAddmem[9] = new SqlParameter("@state", SqlDbType.NVarChar, 30);
                        lprmAddmem[9].Value = LsState.Trim();
                        lprmAddmem[10] = new SqlParameter("@zip", SqlDbType.NVarChar, 30);
                        lprmAddmem[10].Value = LsZipCode.Trim();
                        lprmAddmem[11] = new SqlParameter("@country_id", SqlDbType.NChar, 4);
                        lprmAddmem[11].Value = LsCountryCode.Trim();
                        lprmAddmem[12] = new SqlParameter("@contactno", SqlDbType.NChar, 30);
                        lprmAddmem[12].Value = LsContactNo.Trim();
                        lprmAddmem[13] = new SqlParameter("@prferred_email_id", SqlDbType.NVarChar, 255);
                        lprmAddmem[13].Value = LsEmail.Trim();
                        lprmAddmem[14] = new SqlParameter("@corporate", SqlDbType.NVarChar, 50);
                        lprmAddmem[14].Value = LsCorp.Trim();
                        lprmAddmem[15] = new SqlParameter("@sex", SqlDbType.Char, 1);
                        lprmAddmem[15].Value = LsGender.Trim();
                        lprmAddmem[16] = new SqlParameter("@father_name", SqlDbType.NVarChar, 100);
                        lprmAddmem[16].Value = LsFatherName.Trim();
                        
                        lprmAddmem[17] = new SqlParameter("@birthday", SqlDbType.DateTime);
                        // The 01Jan1900 default means 'not entered' and is sent as DBNull; the
                        // same rule applies to every DateTime parameter below. For example, a
                        // member with no anniversary sends NULL for @anniversary.
                        if (LdtDOB == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmAddmem[17].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmAddmem[17].Value = LdtDOB;
                        }

                        lprmAddmem[18] = new SqlParameter("@anniversary", SqlDbType.DateTime);
                        if (LdtAnni == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmAddmem[18].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmAddmem[18].Value = LdtAnni;
                        }
                        lprmAddmem[19] = new SqlParameter("@nationality", SqlDbType.NChar, 4);
                        lprmAddmem[19].Value = LsNationality.Trim();
                        lprmAddmem[20] = new SqlParameter("@occupation_id", SqlDbType.NVarChar, 4); ;
                        lprmAddmem[20].Value = LsOccupation.Trim();

                        lprmAddmem[21] = new SqlParameter("@firm_name", SqlDbType.NVarChar, 50);
                        lprmAddmem[21].Value = LsOrg.Trim();
                        lprmAddmem[22] = new SqlParameter("@designation", SqlDbType.NVarChar, 50);
                        lprmAddmem[22].Value = LsDesignation.Trim();
                        lprmAddmem[23] = new SqlParameter("@annual_income", SqlDbType.Money);
                        lprmAddmem[23].Value = LdblAnnualInc;
                        lprmAddmem[24] = new SqlParameter("@net_worth", SqlDbType.Money);
                        lprmAddmem[24].Value = LdblNetWorth;
                        lprmAddmem[25] = new SqlParameter("@imageurl", SqlDbType.NVarChar, 300);
                        // Image names, like several other text fields below, are sent untrimmed,
                        // whereas the name and address fields are trimmed.
                        lprmAddmem[25].Value = LsImgUrl;
                        lprmAddmem[26] = new SqlParameter("@signimage", SqlDbType.NVarChar, 300);
                        lprmAddmem[26].Value = LsSignUrl;


                        lprmAddmem[27] = new SqlParameter("@preferred_comm_mode", SqlDbType.Char, 1);
                        lprmAddmem[27].Value = LsPreModeOfComm.Trim();
                        lprmAddmem[28] = new SqlParameter("@last_academic_qualifn", SqlDbType.NVarChar, 50);
                        lprmAddmem[28].Value = LsAcademicQual.Trim();

                        lprmAddmem[29] = new SqlParameter("@maritial_status", SqlDbType.NVarChar, 4);
                        lprmAddmem[29].Value = LsMarStat.Trim();

                        lprmAddmem[30] = new SqlParameter("@memshiptype", SqlDbType.NVarChar, 4);
                        lprmAddmem[30].Value = LsMemshipType.Trim();

                        lprmAddmem[31] = new SqlParameter("@status", SqlDbType.NVarChar, 4);
                        lprmAddmem[31].Value = LsStatusID.Trim();

                        lprmAddmem[32] = new SqlParameter("@memsince", SqlDbType.DateTime);
                        if (LdtActiveDate == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmAddmem[32].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmAddmem[32].Value = LdtActiveDate;
                        }
                        lprmAddmem[33] = new SqlParameter("@memupto", SqlDbType.DateTime);
                        if (LdtValiedTill == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmAddmem[33].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmAddmem[33].Value = LdtValiedTill;
                        }

                        lprmAddmem[34] = new SqlParameter("@nomineeof", SqlDbType.NVarChar, 5);
                        lprmAddmem[34].Value = LsNomineeof;

                        lprmAddmem[35] = new SqlParameter("@creditacc", SqlDbType.NVarChar, 4);
                        lprmAddmem[35].Value = LsCreditAccount;
                        lprmAddmem[36] = new SqlParameter("@credlimit", SqlDbType.Money);
                        lprmAddmem[36].Value = LdblCreditLimit;
                        lprmAddmem[37] = new SqlParameter("@crestatus", SqlDbType.Char, 4);
                        lprmAddmem[37].Value = LsCreditStatus;


                        lprmAddmem[38] = new SqlParameter("@application_date", SqlDbType.DateTime);
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmAddmem[38].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmAddmem[38].Value = LdtApplDate;
                        }

                        lprmAddmem[39] = new SqlParameter("@proposedby", SqlDbType.NVarChar, 30);
                        lprmAddmem[39].Value = LsProposedby;
                        lprmAddmem[40] = new SqlParameter("@secondedby", SqlDbType.NVarChar, 30);
                        lprmAddmem[40].Value = LsSecondedby;

                        lprmAddmem[41] = new SqlParameter("@positioninclub", SqlDbType.NVarChar, 50);
                        lprmAddmem[41].Value = LsPostInClub;


                        lprmAddmem[42] = new SqlParameter("@upto", SqlDbType.DateTime);
                        if (LdtPostUpto == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmAddmem[42].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmAddmem[42].Value = LdtPostUpto;
                        }


                        lprmAddmem[43] = new SqlParameter("@resigndate", SqlDbType.DateTime);
                        if (LdtResignation == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmAddmem[43].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmAddmem[43].Value = LdtResignation;
                        }


                        lprmAddmem[44] = new SqlParameter("@oldmemid", SqlDbType.NVarChar, 20);
                        lprmAddmem[44].Value = LsMemOldId;



                        lprmAddmem[45] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                        lprmAddmem[45].Value = LsPropertyID.Trim();
                        // Also input-output: the current LiProfileID goes in and the saved profile
                        // id comes back.
                        lprmAddmem[46] = new SqlParameter("@profileid", SqlDbType.Int);
                        lprmAddmem[46].Value = LiProfileID;
                        lprmAddmem[46].Direction = ParameterDirection.InputOutput;
                        lprmAddmem[47] = new SqlParameter("@lastbilldate", SqlDbType.DateTime);
                        if (LdtLastBill == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmAddmem[47].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmAddmem[47].Value = LdtLastBill;
                        }

                        lprmAddmem[48] = new SqlParameter("@userid", SqlDbType.NVarChar, 5);
                        lprmAddmem[48].Value = LsUserId;
                        lprmAddmem[49] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 20);
                        lprmAddmem[49].Value = LsMenuId;


                        lprmAddmem[50] = new SqlParameter("@term_id", SqlDbType.NVarChar, 4000);
                        lprmAddmem[50].Value = LsTermId;
                        // Create allows four characters here; Update declares the same parameter
                        // with 4000.
                        lprmAddmem[51] = new SqlParameter("@flat_no", SqlDbType.NVarChar, 4);
                        lprmAddmem[51].Value = LsFlat_No;
                        // The outputs for the block flag, nominee flag, corporate id and AR id
                        // presence are read only when the return status is 1. @error_code is read
                        // on both outcomes.
                        lprmAddmem[52] = new SqlParameter("@is_block", SqlDbType.Char, 1);
                        lprmAddmem[52].Direction = ParameterDirection.Output;
                        lprmAddmem[53] = new SqlParameter("@isnominee", SqlDbType.Char, 1);
                        lprmAddmem[53].Direction = ParameterDirection.Output;

                        
                        lprmAddmem[54] = new SqlParameter("@corporate_id", SqlDbType.NVarChar, 50);
                        lprmAddmem[54].Direction = ParameterDirection.Output;
                        lprmAddmem[55] = new SqlParameter("@ar_id_present", SqlDbType.NChar, 1);
                        lprmAddmem[55].Direction = ParameterDirection.Output;
                        lprmAddmem[56] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                        lprmAddmem[56].Direction = ParameterDirection.Output;
                        lprmAddmem[57] = new SqlParameter("@religion", SqlDbType.NVarChar, 4000);
                        lprmAddmem[57].Value = LsReligion.Trim();
                        lprmAddmem[58] = new SqlParameter("@hb_status", SqlDbType.NVarChar, 4000);
                        lprmAddmem[58].Value = LsHBStatus.Trim();
                        lprmAddmem[59] = new SqlParameter("@car_registration_no", SqlDbType.NVarChar, 4000);
                        lprmAddmem[59].Value = LsCarRegNo.Trim();
                        lprmAddmem[60] = new SqlParameter("@crestatus_reason", SqlDbType.NVarChar, 255);
                        lprmAddmem[60].Value = LsCreditStatusreason.Trim();
                        //return status
                        lprmAddmem[61] = new SqlParameter("@return_status", SqlDbType.Int);
                        // Status 1 means success; any other value makes the method return false.
                        lprmAddmem[61].Direction = ParameterDirection.Output;
                        lprmAddmem[62] = new SqlParameter("@category", SqlDbType.NVarChar, 20);
                        lprmAddmem[62].Value = LsCategory.Trim();
                        lprmAddmem[63] = new SqlParameter("@enable_ar", SqlDbType.Char, 1);
                        lprmAddmem[63].Direction = ParameterDirection.Output;
                        lprmAddmem[64] = new SqlParameter("@proxyno", SqlDbType.NVarChar, 8);
                        lprmAddmem[64].Value = LsProxyNo.Trim();
                        
                        lprmAddmem[65] = new SqlParameter("@allownominee_transfer", SqlDbType.NVarChar, 1);
                        lprmAddmem[65].Value = LsAllownomineetransfer.Trim();
                        
                        lprmAddmem[66] = new SqlParameter("@old_nominee_id", SqlDbType.NVarChar, 20);
                        lprmAddmem[66].Value = LsOldNomineeId.Trim();

                        lprmAddmem[67] = new SqlParameter("@xml_UserField", SqlDbType.NText);
                        if (USERDEFINED_XML.Trim() != "")
                        {
                            lprmAddmem[67].Value = USERDEFINED_XML;
                        }
                        else
                        {
                            lprmAddmem[67].Value = DBNull.Value;
                        }
                        lprmAddmem[68] = new SqlParameter("@lic_base_value", SqlDbType.Int);
                        lprmAddmem[68].Value = apkLicensingBaseValue;

                        lprmAddmem[69] = new SqlParameter("@billing_address", SqlDbType.NChar, 4);
                        lprmAddmem[69].Value = LsBillingAddress.Trim();
                        lprmAddmem[70] = new SqlParameter("@mailing_address", SqlDbType.NChar, 4);
                        lprmAddmem[70].Value = LsMailingAddress.Trim();

                        lprmAddmem[71] = new SqlParameter("@source", SqlDbType.Char, 4);
                        // On this path @source is a fixed literal rather than a field.
                        lprmAddmem[71].Value = "CB";

                        lprmAddmem[72] = new SqlParameter("@family_flag", SqlDbType.NChar, 1);
                        // Create sends the family flag as one character; Update declares four.
                        lprmAddmem[72].Value = LsFamilyFlag.Trim();

                        lprmAddmem[73] = new SqlParameter("@member_other_dataXML", SqlDbType.NText);
                        if (LsMemberOtherDataXML.Trim() != "")
                        {
                            lprmAddmem[73].Value = LsMemberOtherDataXML;
                        }
                        else
                        {
                            lprmAddmem[73].Value = DBNull.Value;
                        }
                        

                        // Taken while LiProfileID still holds the value sent in, before the output
                        // replaces it; RenameImage compares it with zero.
                        OldProfileId = LiProfileID;
                        #endregion
                        try
                        {



                            // The connection string is needed only from here on; validation and
                            // parameter building do not touch the database.
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                                CoreCommon.GetConnectionString(ConfigPath);

                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                            "clb_member_individual_create", lprmAddmem);

                            // If the procedure leaves @return_status unset, converting DBNull
                            // throws and the inner catch reports false.
                            if (System.Convert.ToInt32(lprmAddmem[61].Value) == 1)
                            {
                                LbRet = true;
                                // The member id and profile id are replaced by the saved values
                                // before RenameImage runs, because the image names are built from
                                // the new profile id.
                                LsMemId = System.Convert.ToString(lprmAddmem[0].Value).Trim();
                                LiProfileID = Convert.ToInt32(lprmAddmem[46].Value);
                                LsCheckMemberStatus = System.Convert.ToString(lprmAddmem[52].Value).Trim();
                                LsisNominee = System.Convert.ToString(lprmAddmem[53].Value).Trim();
                                LsAr_id_present = Convert.ToString(lprmAddmem[55].Value);
                                // If ar_id_present is 'N', the update flag becomes 'Y'. If
                                // @enable_ar is not 'Y', the else branch below then sets the flag
                                // to 'N'. So a final 'Y' always comes with the AR fetch.
                                if (LsAr_id_present == "N")
                                    Lsupdate_ar_data = "Y";
                                // The corporate id output is converted to int only when non-empty;
                                // a non-numeric value throws into the inner catch, which sets the
                                // result back to false.
                                if (Convert.ToString(lprmAddmem[54].Value) != "")
                                    LiPCorp = Convert.ToInt32(lprmAddmem[54].Value);
                                

                                // A new profile passes empty original extensions. For example,
                                // profile id 57 with the upload 'tmp1.jpg' copies it to
                                // '57_Photo.jpg' in the image folder.
                                RenameImage(LsImgUrl, LsSignUrl, LiProfileID, "", "");

                                // When @enable_ar is 'Y', the AR data for the new profile is
                                // fetched into LdsOutput; otherwise LdsOutput keeps whatever the
                                // caller passed in.
                                if (System.Convert.ToString(lprmAddmem[63].Value) == "Y")
                                {
                                    SqlParameter[] lprmAR = new SqlParameter[4];
                                    lprmAR[0] = new SqlParameter("@profileid", SqlDbType.Int);
                                    lprmAR[0].Value = LiProfileID;
                                    lprmAR[1] = new SqlParameter("@newmemseqid", SqlDbType.NVarChar);
                                    // A C# null Value, unlike DBNull.Value, makes ADO.NET treat
                                    // the parameter as not supplied, so the procedure's own
                                    // default for @newmemseqid applies.
                                    lprmAR[1].Value = null;
                                    lprmAR[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                                    lprmAR[2].Value = LsPropertyID;
                                    lprmAR[3] = new SqlParameter("@userid", SqlDbType.NVarChar, 5);
                                    lprmAR[3].Value = LsUserId;

                                    LdsOutput = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                        "clb_member_fetchdataforarid", lprmAR);

                                }
                                else
                                { Lsupdate_ar_data = "N"; }

                            }
                            else
                            {
                                LbRet = false;
                            }
                            // ReturnMessage takes @error_code after both success and failure, but
                            // not when an exception occurred.
                            ReturnMessage = System.Convert.ToString(lprmAddmem[56].Value);

                        }
                        catch (Exception ex)
                        {
                            LbRet = false;
                            CatchMessage = ex.Message;
                        }
                    }

                }
                catch (Exception ex)
                {
                    // The outer catch covers parameter building, for example Trim on a field set
                    // to null, and reports it the same way.
                    LbRet = false;
                    CatchMessage = ex.Message;


                }
                finally
                {
                }
            }
            else
            {
                // Get_LIC_BASE_VALUE failed. ReturnMessage gets LsFunction when that is non-empty,
                // otherwise CatchMessage, and only if the check reported an error status. With no
                // status, the caller's ReturnMessage is left as it was.
                LbRet = false;
                if (strApkErrStatus != "")
                {
                    if (LsFunction != "")
                    {
                        ReturnMessage = LsFunction;
                    }
                    else
                    {
                        ReturnMessage = CatchMessage;
                    }
                }
            }
            return LbRet;
        }

        /// <summary>
        /// Saves changes to an existing individual member along the same path as Create:
        /// Get_LIC_BASE_VALUE, ValidateRecord, 82 parameters, clb_member_individual_update, then
        /// outputs, image renaming and an optional AR fetch. The differences are that the member id
        /// is input only and the profile id output only. Update also sends the resignation
        /// reference fields, contact type, status date flag, outstanding amount and inactive
        /// status. The procedure itself reports whether AR data and the membership type changed.
        /// </summary>
        public bool Update(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref DataSet LdsOutput, ref string CatchMessage)
        {
            bool LbRet = false;
            string strApkErrStatus = string.Empty;
            int apkLicensingBaseValue = -1;
            string LsFunction = string.Empty;

            CommonFunctions objCom = new CommonFunctions();
            if (objCom.Get_LIC_BASE_VALUE(ConfigPath, LsPropertyID, LsUserId, ref strApkErrStatus, ref apkLicensingBaseValue, ref CatchMessage, ref LsFunction))
            {
                #region procedure parameters

                try
                {


                    // Same validation as Create; a failure returns its codes in ReturnMessage
                    // without touching the database.
                    if (ValidateRecord(ref ReturnMessage))
                    {

                        SqlParameter[] lprmUpdateMem = new SqlParameter[82];

                        lprmUpdateMem[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
                        lprmUpdateMem[0].Value = LsMemId.Trim();
                        lprmUpdateMem[1] = new SqlParameter("@name_last", SqlDbType.NVarChar, 75);
                        lprmUpdateMem[1].Value = LsLname.Trim();
                        lprmUpdateMem[2] = new SqlParameter("@name_first", SqlDbType.NVarChar, 30);
                        lprmUpdateMem[2].Value = LsFname.Trim();
                        lprmUpdateMem[3] = new SqlParameter("@title", SqlDbType.NVarChar, 4);
                        lprmUpdateMem[3].Value = LsTitleID.Trim();
                        lprmUpdateMem[4] = new SqlParameter("@address_type", SqlDbType.NVarChar, 5);
                        lprmUpdateMem[4].Value = LsAddressType.Trim();
                        lprmUpdateMem[5] = new SqlParameter("@address_1", SqlDbType.NVarChar, 50);
                        lprmUpdateMem[5].Value = LsAddress_One.Trim();
                        lprmUpdateMem[6] = new SqlParameter("@address_2", SqlDbType.NVarChar, 50);
                        lprmUpdateMem[6].Value = LsAddress_Two.Trim();
                        lprmUpdateMem[7] = new SqlParameter("@address_3", SqlDbType.NVarChar, 50);
                        lprmUpdateMem[7].Value = LsAddress_Three.Trim();
                        lprmUpdateMem[8] = new SqlParameter("@city", SqlDbType.NVarChar, 30);
                        lprmUpdateMem[8].Value = LsCity.Trim();
                        lprmUpdateMem[9] = new SqlParameter("@state", SqlDbType.NVarChar, 30);
                        lprmUpdateMem[9].Value = LsState.Trim();
                        lprmUpdateMem[10] = new SqlParameter("@zip", SqlDbType.NVarChar, 30);
                        lprmUpdateMem[10].Value = LsZipCode.Trim();
                        lprmUpdateMem[11] = new SqlParameter("@country_id", SqlDbType.NChar, 4);
                        lprmUpdateMem[11].Value = LsCountryCode.Trim();
                        lprmUpdateMem[12] = new SqlParameter("@contactno", SqlDbType.NChar, 30);
                        lprmUpdateMem[12].Value = LsContactNo.Trim();
                        lprmUpdateMem[13] = new SqlParameter("@prferred_email_id", SqlDbType.NVarChar, 255);
                        lprmUpdateMem[13].Value = LsEmail.Trim();
                        // The @corporate value depends on nominee transfer: 'Y' sends the
                        // corporate profile id from LsCorp, and anything else sends the name from
                        // LsCorpName.
                        lprmUpdateMem[14] = new SqlParameter("@corporate", SqlDbType.NVarChar, 50);
                        //if individual account is transferred to cororate, show the corporate profile id else show the corporate name for individual accounts
                        if (LsAllownomineetransfer.Trim() == "Y")
                        { lprmUpdateMem[14].Value = LsCorp.Trim(); }
                        else { lprmUpdateMem[14].Value = LsCorpName.Trim(); }

                        lprmUpdateMem[15] = new SqlParameter("@sex", SqlDbType.Char, 1);
                        lprmUpdateMem[15].Value = LsGender.Trim();
                        lprmUpdateMem[16] = new SqlParameter("@father_name", SqlDbType.NVarChar, 100);
                        lprmUpdateMem[16].Value = LsFatherName.Trim();


                        lprmUpdateMem[17] = new SqlParameter("@birthday", SqlDbType.DateTime);
                        if (LdtDOB == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmUpdateMem[17].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmUpdateMem[17].Value = LdtDOB;
                        }
                        lprmUpdateMem[18] = new SqlParameter("@anniversary", SqlDbType.DateTime);
                        if (LdtAnni == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmUpdateMem[18].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmUpdateMem[18].Value = LdtAnni;
                        }
                        lprmUpdateMem[19] = new SqlParameter("@nationality", SqlDbType.NChar, 4);
                        lprmUpdateMem[19].Value = LsNationality.Trim();
                        lprmUpdateMem[20] = new SqlParameter("@occupation_id", SqlDbType.NVarChar, 4); ;
                        lprmUpdateMem[20].Value = LsOccupation.Trim();

                        lprmUpdateMem[21] = new SqlParameter("@firm_name", SqlDbType.NVarChar, 50);
                        lprmUpdateMem[21].Value = LsOrg.Trim();
                        lprmUpdateMem[22] = new SqlParameter("@designation", SqlDbType.NVarChar, 50);
                        lprmUpdateMem[22].Value = LsDesignation.Trim();
                        lprmUpdateMem[23] = new SqlParameter("@annual_income", SqlDbType.Money);
                        lprmUpdateMem[23].Value = LdblAnnualInc;
                        lprmUpdateMem[24] = new SqlParameter("@net_worth", SqlDbType.Money);
                        lprmUpdateMem[24].Value = LdblNetWorth;
                        lprmUpdateMem[25] = new SqlParameter("@imageurl", SqlDbType.NVarChar, 300);
                        lprmUpdateMem[25].Value = LsImgUrl;
                        lprmUpdateMem[26] = new SqlParameter("@signimage", SqlDbType.NVarChar, 300);
                        lprmUpdateMem[26].Value = LsSignUrl;
                        lprmUpdateMem[27] = new SqlParameter("@preferred_comm_mode", SqlDbType.Char, 1);
                        lprmUpdateMem[27].Value = LsPreModeOfComm.Trim();
                        lprmUpdateMem[28] = new SqlParameter("@last_academic_qualifn", SqlDbType.NVarChar, 50);
                        lprmUpdateMem[28].Value = LsAcademicQual.Trim();

                        lprmUpdateMem[29] = new SqlParameter("@maritial_status", SqlDbType.NVarChar, 4);
                        lprmUpdateMem[29].Value = LsMarStat.Trim();

                        lprmUpdateMem[30] = new SqlParameter("@memshiptype", SqlDbType.NVarChar, 4);
                        lprmUpdateMem[30].Value = LsMemshipType.Trim();

                        lprmUpdateMem[31] = new SqlParameter("@status", SqlDbType.NVarChar, 4);
                        lprmUpdateMem[31].Value = LsStatusID.Trim();

                        lprmUpdateMem[32] = new SqlParameter("@memsince", SqlDbType.DateTime);
                        if (LdtActiveDate == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmUpdateMem[32].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmUpdateMem[32].Value = LdtActiveDate;
                        }
                        lprmUpdateMem[33] = new SqlParameter("@memupto", SqlDbType.DateTime);
                        if (LdtValiedTill == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmUpdateMem[33].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmUpdateMem[33].Value = LdtValiedTill;
                        }
                        lprmUpdateMem[34] = new SqlParameter("@nomineeof", SqlDbType.NVarChar, 5);
                        lprmUpdateMem[34].Value = LsNomineeof;

                        lprmUpdateMem[35] = new SqlParameter("@creditacc", SqlDbType.NVarChar, 4);
                        lprmUpdateMem[35].Value = LsCreditAccount;
                        lprmUpdateMem[36] = new SqlParameter("@credlimit", SqlDbType.Money);
                        lprmUpdateMem[36].Value = LdblCreditLimit;
                        lprmUpdateMem[37] = new SqlParameter("@crestatus", SqlDbType.Char, 4);
                        lprmUpdateMem[37].Value = LsCreditStatus;


                        lprmUpdateMem[38] = new SqlParameter("@application_date", SqlDbType.DateTime);
                        if (LdtApplDate == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmUpdateMem[38].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmUpdateMem[38].Value = LdtApplDate;
                        }

                        lprmUpdateMem[39] = new SqlParameter("@proposedby", SqlDbType.NVarChar, 30);
                        lprmUpdateMem[39].Value = LsProposedby;
                        lprmUpdateMem[40] = new SqlParameter("@secondedby", SqlDbType.NVarChar, 30);
                        lprmUpdateMem[40].Value = LsSecondedby;

                        lprmUpdateMem[41] = new SqlParameter("@positioninclub", SqlDbType.NVarChar, 50);
                        lprmUpdateMem[41].Value = LsPostInClub;


                        lprmUpdateMem[42] = new SqlParameter("@upto", SqlDbType.DateTime);
                        if (LdtPostUpto == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmUpdateMem[42].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmUpdateMem[42].Value = LdtPostUpto;
                        }


                        lprmUpdateMem[43] = new SqlParameter("@resigndate", SqlDbType.DateTime);
                        if (LdtResignation == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmUpdateMem[43].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmUpdateMem[43].Value = LdtResignation;
                        }


                        lprmUpdateMem[44] = new SqlParameter("@oldmemid", SqlDbType.NVarChar, 20);
                        lprmUpdateMem[44].Value = LsMemOldId;



                        lprmUpdateMem[45] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                        lprmUpdateMem[45].Value = LsPropertyID;
                        // Output only, declared BigInt but read with Convert.ToInt32 after the
                        // call; the incoming LiProfileID is not sent.
                        lprmUpdateMem[46] = new SqlParameter("@profileid", SqlDbType.BigInt);
                        lprmUpdateMem[46].Direction = ParameterDirection.Output;
                        lprmUpdateMem[47] = new SqlParameter("@lastbilldate", SqlDbType.DateTime);
                        if (LdtLastBill == Convert.ToDateTime("01Jan1900"))
                        {
                            lprmUpdateMem[47].Value = DBNull.Value;
                        }
                        else
                        {
                            lprmUpdateMem[47].Value = LdtLastBill;
                        }
                        lprmUpdateMem[48] = new SqlParameter("@userid", SqlDbType.NVarChar, 5);
                        lprmUpdateMem[48].Value = LsUserId;
                        lprmUpdateMem[49] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 20);
                        lprmUpdateMem[49].Value = LsMenuId;


                        lprmUpdateMem[50] = new SqlParameter("@term_id", SqlDbType.NVarChar, 4000);
                        lprmUpdateMem[50].Value = LsTermId;
                        // Update allows up to 4000 characters for the flat number.
                        lprmUpdateMem[51] = new SqlParameter("@flat_no", SqlDbType.NVarChar, 4000);
                        lprmUpdateMem[51].Value = LsFlat_No;
                        lprmUpdateMem[52] = new SqlParameter("@is_block", SqlDbType.Char, 1);
                        lprmUpdateMem[52].Direction = ParameterDirection.Output;
                        // The extensions of the stored photo and signature come back here. They
                        // are passed to RenameImage, which uses them when a placeholder image is
                        // selected.
                        lprmUpdateMem[53] = new SqlParameter("@img_ext", SqlDbType.VarChar, 10);
                        lprmUpdateMem[53].Direction = ParameterDirection.Output;
                        lprmUpdateMem[54] = new SqlParameter("@sng_ext", SqlDbType.VarChar, 10);
                        lprmUpdateMem[54].Direction = ParameterDirection.Output;

                        // The reference document, date, remarks and approver come from the RESG_*
                        // properties, not the end-date ones.
                        lprmUpdateMem[55] = new SqlParameter("@ref_doc_no", SqlDbType.NVarChar, 20);
                        lprmUpdateMem[55].Value = Lsref_doc_no;
                        lprmUpdateMem[56] = new SqlParameter("@ref_doc_date", SqlDbType.DateTime);
                        if (Ldtref_doc_date == Convert.ToDateTime("01Jan1900"))
                            lprmUpdateMem[56].Value = DBNull.Value;
                        else
                            lprmUpdateMem[56].Value = Ldtref_doc_date;

                        lprmUpdateMem[57] = new SqlParameter("@remarks", SqlDbType.NVarChar, 1000);
                        lprmUpdateMem[57].Value = Lsremarks;
                        lprmUpdateMem[58] = new SqlParameter("@approved_by", SqlDbType.NVarChar, 4);
                        lprmUpdateMem[58].Value = Lsapproved_by;

                        lprmUpdateMem[59] = new SqlParameter("@contact_no_type", SqlDbType.NVarChar, 4);
                        lprmUpdateMem[59].Value = LsContact_no_type;
                        lprmUpdateMem[60] = new SqlParameter("@status_date_change_flag", SqlDbType.NChar, 1);
                        lprmUpdateMem[60].Value = LsStatus_date_change_flag;


                        lprmUpdateMem[61] = new SqlParameter("@corporate_id", SqlDbType.NVarChar, 50);
                        lprmUpdateMem[61].Direction = ParameterDirection.Output;


                        lprmUpdateMem[62] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                        lprmUpdateMem[62].Direction = ParameterDirection.Output;

                        lprmUpdateMem[63] = new SqlParameter("@religion", SqlDbType.NVarChar, 4000);
                        lprmUpdateMem[63].Value = LsReligion.Trim();
                        lprmUpdateMem[64] = new SqlParameter("@hb_status", SqlDbType.NVarChar, 4000);
                        lprmUpdateMem[64].Value = LsHBStatus.Trim();
                        lprmUpdateMem[65] = new SqlParameter("@car_registration_no", SqlDbType.NVarChar, 4000);
                        lprmUpdateMem[65].Value = LsCarRegNo.Trim();
                        lprmUpdateMem[66] = new SqlParameter("@crestatus_reason", SqlDbType.NVarChar, 255);
                        lprmUpdateMem[66].Value = LsCreditStatusreason.Trim();
                        //Implement AR
                        lprmUpdateMem[67] = new SqlParameter("@update_ar_data", SqlDbType.Char, 1);
                        // The procedure decides whether AR data needs refreshing; Lsupdate_ar_data
                        // is overwritten from this output.
                        lprmUpdateMem[67].Direction = ParameterDirection.Output;
                        //membership type
                        lprmUpdateMem[68] = new SqlParameter("@memship_type_change", SqlDbType.Char, 1);
                        lprmUpdateMem[68].Direction = ParameterDirection.Output;
                        //return status
                        lprmUpdateMem[69] = new SqlParameter("@return_status", SqlDbType.Int);
                        lprmUpdateMem[69].Direction = ParameterDirection.Output;
                        lprmUpdateMem[70] = new SqlParameter("@category", SqlDbType.NVarChar, 20);
                        lprmUpdateMem[70].Value = LsCategory.Trim();
                        lprmUpdateMem[71] = new SqlParameter("@proxyno", SqlDbType.NVarChar, 8);
                        lprmUpdateMem[71].Value = LsProxyNo.Trim();
                        
                        lprmUpdateMem[72] = new SqlParameter("@allownominee_transfer", SqlDbType.NVarChar, 1);
                        lprmUpdateMem[72].Value = LsAllownomineetransfer.Trim();
                        
                        lprmUpdateMem[73] = new SqlParameter("@old_nominee_id", SqlDbType.NVarChar, 20);
                        lprmUpdateMem[73].Value = LsOldNomineeId.Trim();

                        lprmUpdateMem[74] = new SqlParameter("@os_amount", SqlDbType.NVarChar, 20);
                        lprmUpdateMem[74].Value = LsOSAmount;

                        lprmUpdateMem[75] = new SqlParameter("@xml_UserField", SqlDbType.NText);
                        if (USERDEFINED_XML.Trim() != "")
                        {
                            lprmUpdateMem[75].Value = USERDEFINED_XML;
                        }
                        else
                        {
                            lprmUpdateMem[75].Value = DBNull.Value;
                        }
                        lprmUpdateMem[76] = new SqlParameter("@lic_base_value", SqlDbType.Int);
                        lprmUpdateMem[76].Value = apkLicensingBaseValue;

                        lprmUpdateMem[77] = new SqlParameter("@billing_address", SqlDbType.NChar, 4);
                        lprmUpdateMem[77].Value = LsBillingAddress.Trim();
                        lprmUpdateMem[78] = new SqlParameter("@mailing_address", SqlDbType.NChar, 4);
                        lprmUpdateMem[78].Value = LsMailingAddress.Trim();

                        // Four characters here, against one in Create.
                        lprmUpdateMem[79] = new SqlParameter("@family_flag", SqlDbType.NChar, 4);
                        lprmUpdateMem[79].Value = LsFamilyFlag.Trim();

                        lprmUpdateMem[80] = new SqlParameter("@member_other_dataXML", SqlDbType.NText);
                        if (LsMemberOtherDataXML.Trim() != "")
                        {
                            lprmUpdateMem[80].Value = LsMemberOtherDataXML;
                        }
                        else
                        {
                            lprmUpdateMem[80].Value = DBNull.Value;
                        }

                        lprmUpdateMem[81] = new SqlParameter("@inactive_status", SqlDbType.NVarChar, 4);
                        lprmUpdateMem[81].Value = Convert.ToString(LsInactiveStatusCode);
                        #endregion
                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                                CoreCommon.GetConnectionString(ConfigPath);

                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                            "clb_member_individual_update", lprmUpdateMem);

                            // Outputs are copied only on status 1; otherwise LiProfileID and the
                            // other fields keep their values from before the call.
                            if (System.Convert.ToInt32(lprmUpdateMem[69].Value) == 1)
                            {
                                LbRet = true;
                                LiProfileID = Convert.ToInt32(lprmUpdateMem[46].Value);
                                LsCheckMemberStatus = System.Convert.ToString(lprmUpdateMem[52].Value).Trim();
                                //Corporate id
                                if (Convert.ToString(lprmUpdateMem[61].Value) != "")
                                    LiPCorp = System.Convert.ToInt32(lprmUpdateMem[61].Value);

                                // Passes the returned extensions, so choosing a placeholder
                                // removes '<profile id>_Photo<ext>' or '<profile id>_Sign<ext>'.
                                RenameImage(LsImgUrl, LsSignUrl, LiProfileID, System.Convert.ToString(lprmUpdateMem[53].Value), System.Convert.ToString(lprmUpdateMem[54].Value));

                                Lsupdate_ar_data = System.Convert.ToString(lprmUpdateMem[67].Value);
                                Lsmemship_type_change = System.Convert.ToString(lprmUpdateMem[68].Value);

                                if (Lsupdate_ar_data == "Y")
                                {
                                    // The update variant sends no @newmemseqid and runs
                                    // clb_member_fetchdataforarid_update.
                                    SqlParameter[] lprmAR = new SqlParameter[3];
                                    lprmAR[0] = new SqlParameter("@profileid", SqlDbType.Int);
                                    lprmAR[0].Value = LiProfileID;

                                    lprmAR[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                                    lprmAR[1].Value = LsPropertyID;
                                    lprmAR[2] = new SqlParameter("@userid", SqlDbType.NVarChar, 5);
                                    lprmAR[2].Value = LsUserId;

                                    LdsOutput = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                                        "clb_member_fetchdataforarid_update", lprmAR);

                                }
                            }
                            else
                            {
                                LbRet = false;
                            }
                            ReturnMessage = System.Convert.ToString(lprmUpdateMem[62].Value);
                        }
                        catch (Exception ex)
                        {
                            LbRet = false;
                            CatchMessage = ex.Message;
                        }
                    }

                }
                catch (Exception ex)
                {
                    LbRet = false;
                    CatchMessage = ex.Message;
                }
                finally
                {
                }
            }
            else
            {
                LbRet = false;
                if (strApkErrStatus != "")
                {
                    if (LsFunction != "")
                    {
                        ReturnMessage = LsFunction;
                    }
                    else
                    {
                        ReturnMessage = CatchMessage;
                    }
                }
            }
            return LbRet;
        }

        /// <summary>
        /// Writes a log row through clb_profile_FOXMLLog from BUISINESS_DATE, SOURCE, DATA, DESC
        /// and PROPERTY_ID. Returns true once the procedure runs. Any exception is swallowed, and
        /// only false comes back, with no message.
        /// </summary>
        public bool FO_XML_LOG(string ConfigPath)
        {
            bool result = false;

            SqlParameter[] lprm = new SqlParameter[5];

            lprm[0] = new SqlParameter("@business_date", SqlDbType.DateTime);
            // The date goes out as it is; 01Jan1900 is not turned into DBNull here.
            lprm[0].Value = LdtBuisinessdate;


            lprm[1] = new SqlParameter("@source", SqlDbType.NVarChar, 10);
            lprm[1].Value = Lssource;
            lprm[2] = new SqlParameter("@data", SqlDbType.NText);
            lprm[2].Value = Lsdata;


            // Description and source are each limited to ten characters.
            lprm[3] = new SqlParameter("@description", SqlDbType.NVarChar, 10);
            lprm[3].Value = Lsdesc;

            lprm[4] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lprm[4].Value = LsProperty_id;


            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);


                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FOXMLLog", lprm);
                result = true;
            }
            catch (Exception)
            {
            }

            return result;
        }
        #endregion


        #region PRIVATE
        /// <summary>
        /// Checks the fields that Create and Update need and returns true when no rule fails. Every
        /// rule runs regardless of earlier failures and appends its code to one builder, with '|'
        /// between codes, so the caller gets all problems at once. For example, an empty last name
        /// and an empty address type give '032|375'. Fields are trimmed before the emptiness tests,
        /// so none may be null.
        /// </summary>
        private bool ValidateRecord(ref string ReturnMessage)
        {
            bool lb_ret = true;
            StringBuilder bil = new StringBuilder();


            // The literal 'Last Name' also counts as empty.
            if (LsLname.Trim() == string.Empty || LsLname.Trim() == "Last Name")
            {
                lb_ret = false;
                // The separator goes in only once a code is already there, so the string never
                // starts with '|'.
                if (bil.ToString().Trim() != string.Empty)
                    bil.Append("|");
                bil.Append("032");

            }
            if (LsAddressType.Trim() == string.Empty)
            {
                lb_ret = false;
                if (bil.ToString().Trim() != string.Empty)
                    bil.Append("|");
                bil.Append("375");
            }
            if (LsAddress_One.Trim() == string.Empty)
            {
                lb_ret = false;
                if (bil.ToString().Trim() != string.Empty)
                    bil.Append("|");
                bil.Append("376");
            }
            
            // The contact number and e-mail are required only when the dependent flag is exactly
            // 'N'; an empty flag skips both checks.
            if (LsContactNo.Trim() == string.Empty && LsIsdependent.Trim() == "N")
            {
                lb_ret = false;
                if (bil.ToString().Trim() != string.Empty)
                    bil.Append("|");
                bil.Append("377");
            }
            
            
            if (LsEmail.Trim() == string.Empty && LsIsdependent.Trim() == "N")
            {
                lb_ret = false;
                if (bil.ToString().Trim() != string.Empty)
                    bil.Append("|");
                bil.Append("045");
            }
            // The format is checked whenever an e-mail is present, for dependents too.
            if (LsEmail.Trim() != string.Empty && !ValidateEmailID(LsEmail.Trim()))
            {
                lb_ret = false;
                if (bil.ToString().Trim() != string.Empty)
                    bil.Append("|");
                bil.Append("363");
            }
            if (LdtDOB == Convert.ToDateTime("01Jan1900"))
            {
                lb_ret = false;
                if (bil.ToString().Trim() != string.Empty)
                    bil.Append("|");
                bil.Append("378");

            }
            if (LdtDOB != Convert.ToDateTime("01Jan1900"))
            {
                // DateTime.Today is midnight, so a birth date of today that carries a time of day
                // counts as in the future.
                if (DateTime.Compare(LdtDOB, System.DateTime.Today) > 0)
                {
                    lb_ret = false;
                    if (bil.ToString().Trim() != string.Empty)
                        bil.Append("|");
                    bil.Append("162");
                }
            }

            // The anniversary rules run only when both dates are set: the anniversary must not be
            // in the future, before the birth date, or on it.
            if (LdtAnni != Convert.ToDateTime("01Jan1900") && LdtDOB != Convert.ToDateTime("01Jan1900"))
            {
                if (DateTime.Compare(LdtAnni, System.DateTime.Today) > 0)
                {
                    lb_ret = false;
                    if (bil.ToString().Trim() != string.Empty)
                        bil.Append("|");
                    bil.Append("163");
                }

                if (DateTime.Compare(LdtAnni, LdtDOB) < 0)
                {
                    lb_ret = false;
                    if (bil.ToString().Trim() != string.Empty)
                        bil.Append("|");
                    bil.Append("383");

                }
                if (DateTime.Compare(LdtAnni, LdtDOB) == 0)
                {
                    lb_ret = false;
                    if (bil.ToString().Trim() != string.Empty)
                        bil.Append("|");
                    bil.Append("676");

                }

            }

            // The active date must fall after the birth date; a date equal to it fails with its
            // own code.
            if (LdtActiveDate != Convert.ToDateTime("01Jan1900") && LdtDOB != Convert.ToDateTime("01Jan1900"))
            {
                if (DateTime.Compare(LdtActiveDate, LdtDOB) < 0)
                {
                    lb_ret = false;
                    if (bil.ToString().Trim() != string.Empty)
                        bil.Append("|");
                    bil.Append("683");

                }
                if (DateTime.Compare(LdtActiveDate, LdtDOB) == 0)
                {
                    lb_ret = false;
                    if (bil.ToString().Trim() != string.Empty)
                        bil.Append("|");
                    bil.Append("682");

                }
            }
            // The last billing date is compared with the birth date: before fails with one code,
            // and equal fails with another.
            if (LdtLastBill != Convert.ToDateTime("01Jan1900") && LdtDOB != Convert.ToDateTime("01Jan1900"))
            {
                if (DateTime.Compare(LdtLastBill, LdtDOB) < 0)
                {
                    lb_ret = false;
                    if (bil.ToString().Trim() != string.Empty)
                        bil.Append("|");
                    bil.Append("685");

                }
                if (DateTime.Compare(LdtLastBill, LdtDOB) == 0)
                {
                    lb_ret = false;
                    if (bil.ToString().Trim() != string.Empty)
                        bil.Append("|");
                    bil.Append("684");
                }
            }

            // A last billing date before the active date fails; the same day passes.
            if (LdtLastBill != Convert.ToDateTime("01Jan1900") && LdtActiveDate != Convert.ToDateTime("01Jan1900"))
            {
                if (DateTime.Compare(LdtLastBill, LdtActiveDate) < 0)
                {
                    lb_ret = false;
                    if (bil.ToString().Trim() != string.Empty)
                        bil.Append("|");
                    bil.Append("686");

                }
            }
            if (LsOccupation.Trim() == string.Empty)
            {
                lb_ret = false;
                if (bil.ToString().Trim() != string.Empty)
                    bil.Append("|");
                bil.Append("379");
            }
            if (LsMemshipType.Trim() == string.Empty)
            {
                lb_ret = false;
                if (bil.ToString().Trim() != string.Empty)
                    bil.Append("|");
                bil.Append("020");
            }
            if (LsStatusID.Trim() == string.Empty)
            {
                lb_ret = false;
                if (bil.ToString().Trim() != string.Empty)
                    bil.Append("|");
                bil.Append("408");
            }

            if (LdtActiveDate == Convert.ToDateTime("01Jan1900"))
            {
                lb_ret = false;
                if (bil.ToString().Trim() != string.Empty)
                    bil.Append("|");
                bil.Append("409");
            }
            if (LdtValiedTill == Convert.ToDateTime("01Jan1900"))
            {
                lb_ret = false;
                if (bil.ToString().Trim() != string.Empty)
                    bil.Append("|");
                bil.Append("410");
            }

            // A start after the end fails; a one-day membership with equal dates passes.
            if (LdtActiveDate != Convert.ToDateTime("01Jan1900") && LdtValiedTill != Convert.ToDateTime("01Jan1900"))
            {
                if (DateTime.Compare(LdtActiveDate, LdtValiedTill) > 0)
                {
                    lb_ret = false;
                    if (bil.ToString().Trim() != string.Empty)
                        bil.Append("|");
                    bil.Append("411");
                }

            }

            // The image flags are read through the properties; any flag value other than 'Y' makes
            // the images optional.
            if (MEMPROFILEIMG == "Y")
            {
                if (LsImgUrl == "" || LsImgUrl == "default.png")
                {
                    lb_ret = false;
                    if (bil.ToString().Trim() != string.Empty)
                        bil.Append("|");
                    bil.Append("769");
                }
            }

            if (MEMSIGNIMG == "Y")
            {
                if (LsSignUrl == "" || LsSignUrl == "sign.png")
                {
                    lb_ret = false;
                    if (bil.ToString().Trim() != string.Empty)
                        bil.Append("|");
                    bil.Append("770");
                }
            }

            if (!lb_ret)
            {

                // ReturnMessage is written only on failure; after success the caller's value is
                // left alone.
                ReturnMessage = bil.ToString();

            }
            return lb_ret;
        }

        /// <summary>
        /// Treats any string that MailAddress can parse as valid, and anything that makes its
        /// constructor throw as invalid; MailAddress also accepts forms with a display name.
        /// </summary>
        private Boolean ValidateEmailID(string inputEmail)
        {
            try
            {
                MailAddress m = new MailAddress(inputEmail);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Public entry to RenameImage for callers that already know the profile id; it passes
        /// empty original extensions. RenameImage handles its own exceptions, so this returns true
        /// whenever that call returns. The parameters hide the fields of the same names, but
        /// IMAGE_SERVER_PATH and OldProfileId still come from this instance.
        /// </summary>
        public bool RenameImages(string LsImgUrl, string LsSignUrl, int LiProfileId)
        {
            try
            {
                RenameImage(LsImgUrl, LsSignUrl, LiProfileId, "", "");
            }
            catch (Exception)
            {
                return false; ;
            }
            return true;
        }
        /// <summary>
        /// Files an uploaded photo and signature under names derived from the profile id, or
        /// removes the stored file when a placeholder is chosen. Every path is the image server
        /// path plus a file name, and each copy or delete is limited to files that IsInImageFolder
        /// places inside that folder. The photo and the signature are handled in separate try
        /// blocks, so a failure on one does not stop the other, and no exception leaves this
        /// method.
        /// </summary>
        private void RenameImage(string LsImgUrl, string LsSignUrl, int LiProfileId,string LsImgorg,string LsSignorg)
        {
            try
            {
                string LsImgFilePath = LsImageServerPath + LsImgUrl;
                string LsSnFilePath = LsImageServerPath + LsSignUrl;
                string LsTargetPath = LsImageServerPath;
                string LsImgFileName = string.Empty;
                string LsSnFileName = string.Empty;
                string LsImgExt = string.Empty;
                string LsSnExt = string.Empty;

                string LsImgTarFileName = string.Empty;
                string LsSnTarFileName = string.Empty;
                string LsImgTarFilePath = string.Empty;
                string LsSnTarFilePath = string.Empty;
                


                Path.GetFileName(LsImgFilePath);
                string img = Path.GetFileName(LsSnFilePath);
                // The photo extension comes from its full path and the signature's from its bare
                // file name; both include the leading dot.
                LsImgExt = Path.GetExtension(LsImgFilePath);
                LsSnExt = Path.GetExtension(img);
                // For a real upload, the target is '<id>_Photo<ext>', using the upload's
                // extension. For the placeholder, the path to act on is the stored '<id>_Photo'
                // plus the extension passed in, and no copy target is set.
                if (LsImgUrl != "default.png")
                {
                    LsImgTarFileName = LiProfileId + "_Photo" + LsImgExt;
                    LsImgTarFilePath = LsTargetPath + LsImgTarFileName;
                    LsImgFileName = LsTargetPath + LsImgUrl;
                }
                else
                {
                    LsImgTarFileName = LiProfileId + "_Photo" + LsImgorg;
                    LsImgFileName = LsTargetPath + LsImgTarFileName;
                }

                // Same scheme for the signature, with '_Sign'. With empty extensions passed in, as
                // Create does, the placeholder path has no extension at all.
                if (LsSignUrl != "sign.png")
                {
                    LsSnTarFileName = LiProfileId + "_Sign" + LsSnExt;
                    LsSnTarFilePath = LsTargetPath + LsSnTarFileName;
                    LsSnFileName = LsTargetPath + LsSignUrl;
                }
                else
                {

                    LsSnTarFileName = LiProfileId + "_Sign" + LsSignorg;
                    LsSnFileName = LsTargetPath + LsSnTarFileName;
                }
                try
                {
                    // Only a real upload that lies inside the folder is copied.
                    if (LsImgUrl != "" && LsImgUrl != "default.png" && IsInImageFolder(LsTargetPath, LsImgFileName))
                    {
                        // When the upload already has its final name, e.g. '57_Photo.jpg' for
                        // profile 57, source and target match and nothing is copied or deleted.
                        if (LsImgTarFilePath != LsImgFileName)
                        {
                            // Overwrites any existing target, then deletes the source only while
                            // OldProfileId is zero or less.
                            System.IO.File.Copy(LsImgFileName, LsImgTarFilePath, true);
                            if (System.IO.File.Exists(LsImgFileName))
                            {
                                if (OldProfileId <= 0)
                                {
                                    System.IO.File.Delete(LsImgFileName);
                                }
                            }
                        }
                    }

                    // Choosing the placeholder deletes the stored photo file if it exists.
                    if (LsImgUrl == "default.png" && IsInImageFolder(LsTargetPath, LsImgFileName) && System.IO.File.Exists(LsImgFileName))
                        System.IO.File.Delete(LsImgFileName);
                }
                catch (Exception)
                {
                }
                try
                {
                    // Both signature cases sit under one test: the name must be non-empty and the
                    // resolved path must lie inside the folder.
                    if (LsSignUrl != "" && IsInImageFolder(LsTargetPath, LsSnFileName))
                    {
                        if (LsSignUrl != "sign.png")
                        {
                            if (LsSnTarFilePath != LsSnFileName)
                            {
                                System.IO.File.Copy(LsSnFileName, LsSnTarFilePath, true);
                                if (System.IO.File.Exists(LsSnFileName))
                                {
                                    if (OldProfileId <= 0)
                                    {
                                        System.IO.File.Delete(LsSnFileName);
                                    }
                                }
                            }
                        }


                        if (LsSignUrl == "sign.png" && System.IO.File.Exists(LsSnFileName))
                            System.IO.File.Delete(LsSnFileName);
                    }
                }
                catch (Exception)
                {
                }

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Resolves both paths to full form and checks, ignoring case, that the file lies under the
        /// folder. The root gets a trailing separator first, so a folder 'D:\img' does not match
        /// 'D:\img2\x.jpg'. An empty folder means the current directory, and '..' segments are
        /// resolved, so 'D:\img\..\x.jpg' is rejected. Paths that GetFullPath cannot handle return
        /// false.
        /// </summary>
        private static bool IsInImageFolder(string LsFolder, string LsFilePath)
        {
            try
            {
                string LsRoot = Path.GetFullPath(string.IsNullOrEmpty(LsFolder) ? "." : LsFolder);
                if (!LsRoot.EndsWith(Path.DirectorySeparatorChar.ToString()) && !LsRoot.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                    LsRoot += Path.DirectorySeparatorChar;
                return Path.GetFullPath(LsFilePath).StartsWith(LsRoot, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region DEPENDENT RELATED

        public bool UpdateMemberARID(string ConfigPath, string PropertyID, string LsARID,
            string LsMemberCurrentStatus, string LsUserId, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lb_Ret = false;

            SqlParameter[] lprmupdate = new SqlParameter[7];
            lprmupdate[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
            lprmupdate[0].Value = LiProfileID;
            lprmupdate[1] = new SqlParameter("@ar_id", SqlDbType.NVarChar, 8);
            lprmupdate[1].Value = LsARID;
            lprmupdate[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 8);
            lprmupdate[2].Value = PropertyID;
            lprmupdate[3] = new SqlParameter("@membership_status", SqlDbType.NVarChar, 4);
            lprmupdate[3].Value = LsMemberCurrentStatus;
            lprmupdate[4] = new SqlParameter("@UserId", SqlDbType.NVarChar, 5);
            lprmupdate[4].Value = LsUserId;
            lprmupdate[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            lprmupdate[5].Direction = ParameterDirection.Output;
            lprmupdate[6] = new SqlParameter("@return_status", SqlDbType.Int);
            lprmupdate[6].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                "clb_profile_updatemember_ar_id", lprmupdate);
                if (Convert.ToInt32(lprmupdate[6].Value) == 1)
                {

                    lb_Ret = true;

                }
                else { lb_Ret = false; }
                ReturnMessage = Convert.ToString(lprmupdate[5].Value);



            }
            catch (Exception ex)
            {
                lb_Ret = false;
                CatchMessage = ex.Message;
            }

            return lb_Ret;
        }

        /// <summary>
        /// Fetches the dependents of MEMBER_ID through clb_profile_memberDetailsDependent; the
        /// first table of the result is named DependentList.
        /// </summary>
        public bool FetchMemDependentList(string ConfigPath, string LsProertyId,string LsCallFrom, ref DataSet ds, ref string CatchMessage)
        {
            bool lb_ret = false;
            SqlParameter[] lprmchkrecord = new SqlParameter[3];
            lprmchkrecord[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            lprmchkrecord[0].Value = LsMemId;

            lprmchkrecord[1] = new SqlParameter("@callfrom", SqlDbType.Int);
            // @callfrom is an Int but receives a string, which is converted when the command
            // executes; a non-numeric value makes the method return false.
            lprmchkrecord[1].Value = LsCallFrom;

            lprmchkrecord[2] = new SqlParameter("@property_id", SqlDbType.VarChar,5);
            lprmchkrecord[2].Value = LsProertyId;

            try
            {

                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_memberDetailsDependent", lprmchkrecord);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "DependentList";
                }

                lb_ret = true;
            }
            catch (Exception ex)
            {
                lb_ret = false;
                CatchMessage = ex.Message;
            }

            return lb_ret;
        }
        #endregion

        #region SUMMARY
        public bool FetchMembershipID(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRet = false;

            SqlParameter[] lprmchkrecord = new SqlParameter[3];
            lprmchkrecord[0] = new SqlParameter("@server_name", SqlDbType.NVarChar, 40);
            lprmchkrecord[0].Value = LsChainID;
            lprmchkrecord[1] = new SqlParameter("@profile_id", SqlDbType.Int);
            lprmchkrecord[1].Value = LiProfileID;
            lprmchkrecord[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lprmchkrecord[2].Value = LsPropertyID;


            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);


                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_membership_type_selected_CopId", lprmchkrecord);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Memshiptype";

                }

                LbRet = true;


            }
            catch (Exception ex)
            {
                LbRet = false;
                CatchMessage = ex.Message;
            }

            return LbRet;
        }
        #endregion
        #region ADDRESS TYPE
        /// <summary>
        /// Fetches the address of the given ADDRESS_TYPE for PROFILE_ID. The first table is renamed
        /// without a count check, so an empty result set ends in the catch and returns false.
        /// </summary>
        public bool FetchAddress(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRet = false;

            SqlParameter[] lprmchkrecord = new SqlParameter[2];
            lprmchkrecord[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
            lprmchkrecord[0].Value = LiProfileID;
            lprmchkrecord[1] = new SqlParameter("@address_type", SqlDbType.NVarChar, 4);
            lprmchkrecord[1].Value = LsAddressType;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);


                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchAddress", lprmchkrecord);


                ds.Tables[0].TableName = "Address";


                LbRet = true;

            }
            catch (Exception ex)
            {
                LbRet = false;
                CatchMessage = ex.Message;
            }
            return LbRet;
        }
        /// <summary>
        /// Fetches the credit allowance and membership end date for MEMBERSHIP_TYPE, MEMBER_ID and
        /// START_DATE. Two tables are always renamed, so fewer than two make the method return
        /// false.
        /// </summary>
        public bool FetchCreditAmount(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRet = false;

            SqlParameter[] lprmchkrecord = new SqlParameter[4];
            lprmchkrecord[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lprmchkrecord[0].Value = LsPropertyID;
            lprmchkrecord[1] = new SqlParameter("@mem_type", SqlDbType.NVarChar, 4);
            lprmchkrecord[1].Value = LsMemshipType;
            lprmchkrecord[2] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            lprmchkrecord[2].Value = LsMemId;
            lprmchkrecord[3] = new SqlParameter("@start_date", SqlDbType.Date);
            // An unset start date goes out as DBNull.
            if (LdtStart_date == Convert.ToDateTime("01Jan1900"))
            {
                lprmchkrecord[3].Value = DBNull.Value;
            }
            else
            {
                lprmchkrecord[3].Value = LdtStart_date;
            }

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);


                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchCreditAmount", lprmchkrecord);

                ds.Tables[0].TableName = "credit_allowed";
                ds.Tables[1].TableName = "memberend_date";
                LbRet = true;

            }
            catch (Exception ex)
            {
                LbRet = false;
                CatchMessage = ex.Message;
            }

            return LbRet;
        }
        #endregion

        #region IMAGE

        /// <summary>
        /// Fetches stored image names for a property, terminal, user, image type and id list, all
        /// taken from the arguments. No tables are renamed, and success does not depend on what
        /// comes back.
        /// </summary>
        public bool FetchProfileImageNames(string ConfigPath, string LsPropertyID,string termid,string usercode
            ,string ImgType,string ids, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRet = false;

            SqlParameter[] lprmchkrecord = new SqlParameter[5];
            lprmchkrecord[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lprmchkrecord[0].Value = LsPropertyID;
            lprmchkrecord[1] = new SqlParameter("@term_id", SqlDbType.NVarChar, 4);
            lprmchkrecord[1].Value = termid;
            lprmchkrecord[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
            lprmchkrecord[2].Value = usercode;
            lprmchkrecord[3] = new SqlParameter("@img_type", SqlDbType.VarChar, 1);
            lprmchkrecord[3].Value = ImgType;
            lprmchkrecord[4] = new SqlParameter("@ids", SqlDbType.NVarChar, 255);
            lprmchkrecord[4].Value = ids;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_members_profile_imageNames", lprmchkrecord);

                LbRet = true;

            }
            catch (Exception ex)
            {
                LbRet = false;
                CatchMessage = ex.Message;
            }

            return LbRet;
        }
        #endregion


        #region AR ID

        /// <summary>
        /// Fetches AR data for a profile into LdsOutput through clb_member_fetchdataforarid. It
        /// reads CoreCommon.CONNECTION_STRING without filling it first, so another method must have
        /// set it earlier. The profile id parameter hides the field, which stays unchanged.
        /// </summary>
        public bool GetXmlForARID(string ConfigPath, int LiProfileID, string LsNewMemSeq, string UserCode,
            ref string ReturnMessage, ref DataSet LdsOutput, ref string CatchMessage,string LsPropertyID)
        {
            bool LbRet = false;
            try
            {
                SqlParameter[] lprmAR = new SqlParameter[4];
                lprmAR[0] = new SqlParameter("@profileid", SqlDbType.Int);
                lprmAR[0].Value = LiProfileID;
                lprmAR[1] = new SqlParameter("@newmemseqid", SqlDbType.NVarChar);
                lprmAR[1].Value = LsNewMemSeq;
                lprmAR[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                lprmAR[2].Value = LsPropertyID;
                lprmAR[3] = new SqlParameter("@userid", SqlDbType.NVarChar, 5);
                lprmAR[3].Value = UserCode;

                LdsOutput = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                 "clb_member_fetchdataforarid", lprmAR);

                // Success needs more than one row in the first table. A single row returns false,
                // and a missing table also ends in false through the catch.
                if (LdsOutput.Tables[0].Rows.Count > 1)
                    LbRet = true;
            }
            catch (Exception ex)
            {
                LbRet = false;
                CatchMessage = ex.Message;
            }

            return LbRet;

        }
        #endregion


        #region PROFILE COPY

        /// <summary>
        /// Loads a profile for copying. Lookup tables 0 to 3 are named, and when PROFILE_ID is
        /// above zero the profile row, membership dates and corporate link are copied into fields.
        /// PROFILE_ID serves as the input key and then holds the value read back from the row.
        /// Returns true whenever no exception occurs, including when no table comes back.
        /// </summary>
        public bool FetchProfileRecordsOnLoad(string ConfigPath, string LsPropertyid, string callfrom, ref DataSet ds, ref string CatchMessage)
        {

            bool LbRet = false;


            SqlParameter[] lprmchkrecord = new SqlParameter[5];
            lprmchkrecord[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            lprmchkrecord[0].Value = LiProfileID;
            lprmchkrecord[1] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
            lprmchkrecord[1].Value = LsUserId;
            lprmchkrecord[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lprmchkrecord[2].Value = LsPropertyid;
            lprmchkrecord[3] = new SqlParameter("@call_from", SqlDbType.NVarChar, 5);
            lprmchkrecord[3].Value = callfrom;
            lprmchkrecord[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            lprmchkrecord[4].Value = LsTermId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);


                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                "clb_membersappl_ProfileDetailsonload", lprmchkrecord);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Title";
                    ds.Tables[1].TableName = "AddressType";
                    ds.Tables[2].TableName = "Marital";
                    ds.Tables[3].TableName = "Occupation";

                    if (LiProfileID > 0)
                    {
                        // The last row of table 4 wins. Some columns go to different fields than
                        // in the dialog load: credit_limit to LsCredit_Amount, position_in_club to
                        // LsPosition, and membership_status to LsStatusID.
                        foreach (DataRow rwGeneral in ds.Tables[4].Rows)
                        {
                            LiProfileID = Convert.ToInt32(rwGeneral["profile_id"]);
                            LsLname = Convert.ToString(rwGeneral["name_last"]);
                            LsFname = Convert.ToString(rwGeneral["name_first"]);
                            LsTitleID = Convert.ToString(rwGeneral["title"]);

                            LsAddressType = Convert.ToString(rwGeneral["address_type"]);
                            LsAddress_One = Convert.ToString(rwGeneral["address_1"]);
                            LsAddress_Two = Convert.ToString(rwGeneral["address_2"]);
                            LsAddress_Three = Convert.ToString(rwGeneral["address_3"]);

                            LsCity = Convert.ToString(rwGeneral["city"]);
                            LsState = Convert.ToString(rwGeneral["state"]);
                            LsZipCode = Convert.ToString(rwGeneral["zip"]);
                            LsCountryCode = Convert.ToString(rwGeneral["country_id"]);
                            LsCountryName = Convert.ToString(rwGeneral["DESCRIPTION"]);
                            LsContactNo = Convert.ToString(rwGeneral["mobile_number"]);
                            LsEmail = Convert.ToString(rwGeneral["preferred_email_id"]);

                            LsPreModeOfComm = Convert.ToString(rwGeneral["preferred_comm_mode"]);
                            LsGender = Convert.ToString(rwGeneral["sex"]);
                            LsFatherName = Convert.ToString(rwGeneral["father_name"]);
                            // As in the dialog load, a NULL in a date or numeric column throws and
                            // turns the whole call into false.
                            LdtDOB = Convert.ToDateTime(rwGeneral["birthday"]);
                            LdtAnni = Convert.ToDateTime(rwGeneral["anniversary"]);
                            LsMarStat = Convert.ToString(rwGeneral["maritial_status"]);
                            LsNationality = Convert.ToString(rwGeneral["nationality"]);
                            LsNationalityID = Convert.ToString(rwGeneral["nationalityid"]);
                            LsAcademicQual = Convert.ToString(rwGeneral["last_academic_qualifn"]);
                            LsOccupation = Convert.ToString(rwGeneral["occupation_id"]);
                            LsOrg = Convert.ToString(rwGeneral["firm_name"]);
                            LsDesignation = Convert.ToString(rwGeneral["designation"]);
                            LdblAnnualInc = Convert.ToDouble(rwGeneral["annual_income"]);
                            LdblNetWorth = Convert.ToDouble(rwGeneral["net_worth"]);
                            LsImgUrl = Convert.ToString(rwGeneral["imgurl"]);
                            LsSignUrl = Convert.ToString(rwGeneral["signurl"]);
                          
                            LsFlat_No = Convert.ToString(rwGeneral["flat_no"]);
                            LsReligion = Convert.ToString(rwGeneral["religion"]);
                            LsHBStatus = Convert.ToString(rwGeneral["hb_status"]);
                            LsCarRegNo = Convert.ToString(rwGeneral["car_reg_no"]);

                            LsCategory = Convert.ToString(rwGeneral["category"]);
                            LsProxyNo = Convert.ToString(rwGeneral["proxyno"]);

                            LsBillingAddress = Convert.ToString(rwGeneral["billing_address"]);
                            LsMailingAddress = Convert.ToString(rwGeneral["mailing_address"]);
                            LsPosition = Convert.ToString(rwGeneral["position_in_club"]);
                            LsMemOldId = Convert.ToString(rwGeneral["old_member_id"]);
                            LsMemshipType = Convert.ToString(rwGeneral["membership_type"]);
                            LsCreditStatus = Convert.ToString(rwGeneral["credit_status_id"]);
                            LsCredit_Amount= Convert.ToDouble(rwGeneral["credit_limit"]);
                            LsStatusID= Convert.ToString(rwGeneral["membership_status"]);
                            LsFamilyFlag = Convert.ToString(rwGeneral["family_flag"]);
                        }
                        // Tables 8 and 9 override the membership end and start dates only when
                        // their values are non-empty; otherwise the earlier VALIED_TILL and
                        // ACTIVE_DATE remain. Both tables must exist once a profile id is given.
                        if (ds.Tables.Count > 0 && ds.Tables[8].Rows.Count > 0)
                        {
                            if (Convert.ToString(ds.Tables[8].Rows[0]["memberend_date"]) != "" && Convert.ToString(ds.Tables[8].Rows[0]["memberend_date"]) != null)
                            {
                                LdtValiedTill = Convert.ToDateTime(ds.Tables[8].Rows[0]["memberend_date"]);
                            }
                        }
                        if (ds.Tables.Count > 0 && ds.Tables[9].Rows.Count > 0)
                        {
                            if (Convert.ToString(ds.Tables[9].Rows[0]["memberstart_date"]) != "" && Convert.ToString(ds.Tables[9].Rows[0]["memberstart_date"]) != null)
                            {
                                LdtActiveDate = Convert.ToDateTime(ds.Tables[9].Rows[0]["memberstart_date"]);
                            }
                        }
                        // The corporate name and id come from the last row of table 5.
                        foreach (DataRow rw in ds.Tables[5].Rows)
                        {
                            LsCorpName = Convert.ToString(rw["name_last"]);
                            LsCorp = Convert.ToString(rw["profile_id"]);
                        }

                    }
                }
               

                LbRet = true;
            }
            catch (Exception ex)
            {
                LbRet = false;
                CatchMessage = ex.Message;
            }
            return LbRet;
        }
        #endregion

        #region FACILITY

        /// <summary>
        /// Fetches facility template rows for the given property, using the facility fields as
        /// filters; the first table is named facilitydetails.
        /// </summary>
        public bool LoadTemplateDetails(string ConfigPath, ref DataSet ds, string LsPropertyID, ref string CatchMessage)
        {

            bool LbRet = false;

            SqlParameter[] lprmSave = new SqlParameter[10];
            lprmSave[0] = new SqlParameter("@property", SqlDbType.NChar, 5);
            lprmSave[0].Value = LsPropertyID;
            lprmSave[1] = new SqlParameter("@facility_template_id", SqlDbType.Int);
            lprmSave[1].Value = LsFacilityTemplate;
            lprmSave[2] = new SqlParameter("@facility_id", SqlDbType.NChar, 4);
            lprmSave[2].Value = LsFacilityId;
            lprmSave[3] = new SqlParameter("@facility_template_name", SqlDbType.NVarChar, 40);
            lprmSave[3].Value = LsFacilityTemplateName;
            lprmSave[4] = new SqlParameter("@created_by", SqlDbType.NChar, 4);
            lprmSave[4].Value = LsCreatedBy;
            lprmSave[5] = new SqlParameter("@created_on", SqlDbType.DateTime, 4);
            lprmSave[5].Value = LsCreatedOn;
            lprmSave[6] = new SqlParameter("@updated_by", SqlDbType.NChar, 4);
            lprmSave[6].Value = LsUpdatedBy;
            lprmSave[7] = new SqlParameter("@updated_on", SqlDbType.DateTime, 4);
            lprmSave[7].Value = LsUpdatedOn;
            lprmSave[8] = new SqlParameter("@frozen_by", SqlDbType.NChar, 4);
            lprmSave[8].Value = LsFrozenBy;
            lprmSave[9] = new SqlParameter("@frozen_on", SqlDbType.DateTime, 4);
            lprmSave[9].Value = LsFrozenOn;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING,
                        "clb_settings_fetchfacilitytemplatebrw", lprmSave);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "facilitydetails";
                }

                LbRet = true;

            }
            catch (Exception ex) { LbRet = false; CatchMessage = ex.Message; }

            return LbRet;

        }

        #endregion

        #region DEPENDENTS
        /// <summary>
        /// Same inputs and table naming as FetchMemDependentList, but runs
        /// clb_fetch_dependent_list.
        /// </summary>
        public bool FetchMemberDependents(string ConfigPath, string LsProertyId, string LsCallFrom, ref DataSet ds,
            ref string CatchMessage)
        {
            bool lb_ret = false;
            SqlParameter[] lprmchkrecord = new SqlParameter[3];
            lprmchkrecord[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            lprmchkrecord[0].Value = LsMemId;

            lprmchkrecord[1] = new SqlParameter("@callfrom", SqlDbType.Int);
            lprmchkrecord[1].Value = LsCallFrom;

            lprmchkrecord[2] = new SqlParameter("@property_id", SqlDbType.VarChar,5);
            lprmchkrecord[2].Value = LsProertyId;

            try
            {

                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_dependent_list", lprmchkrecord);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "DependentList";
                }

                lb_ret = true;
            }
            catch (Exception ex)
            {
                lb_ret = false;
                CatchMessage = ex.Message;
            }

            return lb_ret;
        }
        #endregion

        #region RESIGNATION
        public bool FetchReactivationCharges(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string ReturnMessage)
        {

            bool LbRet = false;

            SqlParameter[] Lprm_check_pcodes = new SqlParameter[5];
            Lprm_check_pcodes[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            Lprm_check_pcodes[0].Value = LsMemId;

            Lprm_check_pcodes[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Lprm_check_pcodes[1].Value = LsPropertyId;

            Lprm_check_pcodes[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            Lprm_check_pcodes[2].Value = LsUserId;
            Lprm_check_pcodes[3] = new SqlParameter("@action_mode", SqlDbType.NChar, 1);
            Lprm_check_pcodes[3].Value = LsMode;

            Lprm_check_pcodes[4] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            Lprm_check_pcodes[4].Direction = ParameterDirection.Output;

            try
            {

                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);


                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_pending_charges", Lprm_check_pcodes);
                ReturnMessage = Convert.ToString(Lprm_check_pcodes[4].Value);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Summary";
                    if (ds.Tables.Count > 1)
                        ds.Tables[1].TableName = "Details";
                }


                LbRet = true;


            }
            catch (Exception ex) {
                LbRet = false; ReturnMessage = ex.Message;
            }

            return LbRet;
        }

        public bool FetchResignationRefund(string ConfigPath, string LsResignDate, string LsPropertyId, ref DataSet ds, ref string ReturnMessage)
        {

            bool LbRet = false;

            SqlParameter[] Lprm_check_pcodes = new SqlParameter[6];

            Lprm_check_pcodes[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Lprm_check_pcodes[0].Value = LsPropertyId;

            Lprm_check_pcodes[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            Lprm_check_pcodes[1].Value = LsUserId;

            Lprm_check_pcodes[2] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            Lprm_check_pcodes[2].Value = LsMemId; 
            Lprm_check_pcodes[3] = new SqlParameter("@resign_date", SqlDbType.NVarChar, 20);
            Lprm_check_pcodes[3].Value = LsResignDate;
           
            Lprm_check_pcodes[4] = new SqlParameter("@action_mode", SqlDbType.NChar, 1);
            Lprm_check_pcodes[4].Value = LsMode;

            Lprm_check_pcodes[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            Lprm_check_pcodes[5].Direction = ParameterDirection.Output;

            try
            {

                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);


                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_resign_refundamount", Lprm_check_pcodes);
                ReturnMessage = Convert.ToString(Lprm_check_pcodes[5].Value);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Summary";
                    if (ds.Tables.Count > 1)
                        ds.Tables[1].TableName = "Details";
                }

                if (ReturnMessage != "")
                {
                    LbRet = false;
                }
                else
                    LbRet = true;


            }
            catch (Exception ex) { LbRet = false; ReturnMessage = ex.Message; }

            return LbRet;
        }

        public bool SaveRefund(string ConfigPath, string LsResignDate, string LsRefundAmount, string LsPropertyId, ref DataSet ds, ref string ReturnMessage)
        {
            bool lb_Ret = false;
            SqlParameter[] lprmupdate = new SqlParameter[8];
            lprmupdate[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lprmupdate[0].Value = LsPropertyId;
            lprmupdate[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            lprmupdate[1].Value = LsUserId;
            lprmupdate[2] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            lprmupdate[2].Value = LsMemId;
            lprmupdate[3] = new SqlParameter("@resign_date", SqlDbType.NVarChar, 20);
            lprmupdate[3].Value = LsResignDate;
            lprmupdate[4] = new SqlParameter("@doc_no", SqlDbType.NChar, 20);
            lprmupdate[4].Value = Lsref_doc_no;
            lprmupdate[5] = new SqlParameter("@remarks", SqlDbType.NVarChar, 2000);
            lprmupdate[5].Value = Lsremarks;
            lprmupdate[6] = new SqlParameter("@refund_amount", SqlDbType.NVarChar, 2000);
            lprmupdate[6].Value = LsRefundAmount;
            lprmupdate[7] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            lprmupdate[7].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                ds= DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                "clb_save_memberrefunds", lprmupdate);
                ReturnMessage = Convert.ToString(lprmupdate[7].Value);
                    lb_Ret = true;

            }
            catch (Exception ex)
            {
                lb_Ret = false;
                ReturnMessage = ex.Message;
            }

            return lb_Ret;
        }
        #endregion

        /* starts here for RFID Feature */
        public bool saveRFIDForProfile(RFIDResponse rfid, string LsProfileID, string ConfigPath, string propertyId)
        {
            // The profile id is converted and the card number read before the try block, so a
            // non-numeric id or a null response throws straight to the caller. Success means
            // @error_code equals 0; the DataSet returned by the call is discarded.
            SqlParameter[] spm = new SqlParameter[5];
            spm[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            spm[0].Value = System.Convert.ToInt32(LsProfileID);

            // Size -1 declares the parameter as VARCHAR(MAX).
            spm[1] = new SqlParameter("@rfid_card_no", SqlDbType.VarChar, -1);
            spm[1].Value = rfid.CardNumber;

            spm[2] = new SqlParameter("@error_code", SqlDbType.Int);
            spm[2].Direction = ParameterDirection.Output;

            spm[3] = new SqlParameter("@return_status", SqlDbType.VarChar, 255);
            spm[3].Direction = ParameterDirection.Output;

            spm[4] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            spm[4].Value = propertyId;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_add_rfid_to_profile", spm);
                if (System.Convert.ToInt32(spm[2].Value) == 0)
                    return true;
                else
                    return false;
               
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool getRFIDForProfile(string RFIDCardNo, string ConfigPath, string propertyId)
        {
            string sqlstr = "clb_read_rfid_to_profile";

            SqlParameter[] spm = new SqlParameter[4];

            spm[0] = new SqlParameter("@rfid_card_no", SqlDbType.VarChar, -1);
            spm[0].Value = RFIDCardNo;

            spm[1] = new SqlParameter("@error_code", SqlDbType.Int);
            spm[1].Direction = ParameterDirection.Output;

            spm[2] = new SqlParameter("@return_status", SqlDbType.VarChar, 255);
            spm[2].Direction = ParameterDirection.Output;

            spm[3] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            spm[3].Value = propertyId;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, sqlstr, spm);
                if (System.Convert.ToInt32(spm[1].Value) == 2)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message.ToString());
            }
        }

        public void writeRFIDLog(string property_id, string rfid, string member_id, string user_id, string ConfigPath)
        {
            string sqlstr = "clb_rfid_log";
            SqlParameter[] spm = new SqlParameter[5];
            spm[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            spm[0].Value = property_id;

            spm[1] = new SqlParameter("@rfid", SqlDbType.NVarChar, -1);
            spm[1].Value = rfid;

            spm[2] = new SqlParameter("@member_id", SqlDbType.NVarChar, 10);
            spm[2].Value = member_id;

            spm[3] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10);
            spm[3].Value = user_id;

            spm[4] = new SqlParameter("@mode", SqlDbType.Char, 1);
            spm[4].Value = "I";
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, sqlstr, spm);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message.ToString());
            }
        }


        /* starts here for E-Invoice service fee */
        public bool saveSVCard(string ConfigPath, string memberId, string SVCardNo, string propertyId, string userId, string LNMISV, string SVMISM)
        {
            // Links an SV card to a member through clb_create_sv_card_link, with @begin_commit
            // fixed to 'Y' and @c_prop_id set to an empty string. Success here means
            // @return_status equals 0, the opposite convention from Create and Update; exceptions
            // return false.
            int status = 0;

            string sqlstr = "clb_create_sv_card_link";

            SqlParameter[] spm = new SqlParameter[9];

            spm[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            spm[0].Value = memberId;

            spm[1] = new SqlParameter("@sv_card_no", SqlDbType.NVarChar, 20);
            spm[1].Value = SVCardNo;

            spm[2] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            spm[2].Value = propertyId;

            spm[3] = new SqlParameter("@userid", SqlDbType.NChar, 5);
            spm[3].Value = userId;

            spm[4] = new SqlParameter("@LNMISV", SqlDbType.NVarChar,255);
            spm[4].Value = LNMISV;

            spm[5] = new SqlParameter("@SVMISM", SqlDbType.NVarChar,255);
            spm[5].Value = SVMISM;

            spm[6] = new SqlParameter("@begin_commit", SqlDbType.Char, 1);
            spm[6].Value = "Y";

            spm[7] = new SqlParameter("@c_prop_id", SqlDbType.Char, 5);
            spm[7].Value = "";

            spm[8] = new SqlParameter("@return_status", SqlDbType.Int);
            spm[8].Value = status;
            spm[8].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, sqlstr, spm);
                if (System.Convert.ToInt32(spm[8].Value) == 0)
                    return true;
                else
                    return false;
                
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Fetches the e-invoice log for a property, date range and service type. It uses the
        /// shared connection string without the usual initialisation guard, and returns true only
        /// when the first table has rows.
        /// </summary>
        public bool getSVCardLog(string propertyId, DateTime date_from, DateTime date_to, string service_type, ref DataSet ds)
        {
            string sqlstr = "clb_get_einvoice_log";

            SqlParameter[] spm = new SqlParameter[4];

            spm[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            spm[0].Value = propertyId;

            spm[1] = new SqlParameter("@date_from", SqlDbType.DateTime);
            spm[1].Value = date_from;

            spm[2] = new SqlParameter("@date_to", SqlDbType.DateTime);
            spm[2].Value = date_to;

            spm[3] = new SqlParameter("@service_type", SqlDbType.NVarChar, 100);
            spm[3].Value = service_type;

            try
            {
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, sqlstr, spm);
                if (ds.Tables[0].Rows.Count > 0)
                    return true;
                else
                    return false;
                
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool MemberImport(string ConfigPath, string LsPropertyID, string LsUserId, string LsMenu_id, string xml, ref string ReturnMessage, ref string CatchMessage, ref List<object> ErrList, ref DataSet ds)
        {
            bool LbRet = false;
            string strApkErrStatus = string.Empty;
            int apkLicensingBaseValue = -1;
            string LsFunction = string.Empty;

            CommonFunctions objCom = new CommonFunctions();
            if (objCom.Get_LIC_BASE_VALUE(ConfigPath, LsPropertyID, LsUserId, ref strApkErrStatus, ref apkLicensingBaseValue, ref CatchMessage, ref LsFunction))
            {
                #region procedure parameters

                try
                {
                    SqlParameter[] lprmAddmem = new SqlParameter[7];

                    lprmAddmem[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                    lprmAddmem[0].Value = LsPropertyID;
                    lprmAddmem[1] = new SqlParameter("@xml_text", SqlDbType.Text);
                    lprmAddmem[1].Value = xml;
                    lprmAddmem[2] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                    lprmAddmem[2].Value = LsTermId;
                    lprmAddmem[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 10);
                    lprmAddmem[3].Value = LsUserId;
                    lprmAddmem[4] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                    lprmAddmem[4].Value = LsMenuId;
                    lprmAddmem[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    lprmAddmem[5].Direction = ParameterDirection.Output;
                    lprmAddmem[6] = new SqlParameter("@return_status", SqlDbType.Int);
                    lprmAddmem[6].Direction = ParameterDirection.Output;

                    #endregion


                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                            CoreCommon.GetConnectionString(ConfigPath);

                        ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                        "clb_member_data_import", lprmAddmem);

                        if (System.Convert.ToInt32(lprmAddmem[6].Value) == 1)
                        {
                            LbRet = true;

                        }
                        else
                        {
                            LbRet = false;
                        }
                        ReturnMessage = System.Convert.ToString(lprmAddmem[5].Value);

                    }
                    catch (Exception ex)
                    {
                        LbRet = false;
                        CatchMessage = ex.Message;
                    }
                }
                catch (Exception ex)
                {
                    LbRet = false;
                    CatchMessage = ex.Message;


                }

            }
            else
            {
                LbRet = false;
                if (strApkErrStatus != "")
                {
                    if (LsFunction != "")
                    {
                        ReturnMessage = LsFunction;
                    }
                    else
                    {
                        ReturnMessage = CatchMessage;
                    }
                }
            }
            return LbRet;
        }

        /// <summary>
        /// Sets the file name for one image type of a profile with a parameterised UPDATE statement
        /// rather than a procedure. Null arguments are sent as empty strings. Returns false when
        /// the helper reports no row affected or when an exception occurs.
        /// </summary>
        public bool updateProfileImage(string ConfigPath, string LsProfileID, string imageType, string fileName)
        {
            try
            {

                string sql = @"update corpprofiledb..profile_image_link set image_file_name = @image_file_name
                                                    where profile_id = @profile_id and image_type = @image_type";

                SqlParameter[] lprmImage = new SqlParameter[3];
                lprmImage[0] = new SqlParameter("@image_file_name", SqlDbType.NVarChar);
                lprmImage[0].Value = fileName ?? string.Empty;
                lprmImage[1] = new SqlParameter("@profile_id", SqlDbType.NVarChar);
                lprmImage[1].Value = LsProfileID ?? string.Empty;
                lprmImage[2] = new SqlParameter("@image_type", SqlDbType.NVarChar);
                lprmImage[2].Value = imageType ?? string.Empty;

                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                if (DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.Text, sql, lprmImage) == 0)
                    return false;
                else
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Stores a portal e-mail template, XML data and link through clb_save_portal_mail. The
        /// shared connection string is used without the initialisation guard, so it must already be
        /// filled; any exception gives false.
        /// </summary>
        public bool saveMemberPortalEmail(string ConfigPath, string LsPropertyID, string emailContent, string xmlData, string userId, string encryptedportalLink)
        {
            SqlParameter[] pm = new SqlParameter[5];

            pm[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            pm[0].Value = LsPropertyID;

            pm[1] = new SqlParameter("@email_template", SqlDbType.NText);
            pm[1].Value = emailContent;

            pm[2] = new SqlParameter("@xml_text", SqlDbType.NText);
            pm[2].Value = xmlData;

            pm[3] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            pm[3].Value = userId;

            pm[4] = new SqlParameter("@portal_link", SqlDbType.NVarChar, 300);
            pm[4].Value = encryptedportalLink;
            try
            {
                DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                "clb_save_portal_mail", pm);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }



}
