/*
 * Holds one member's profile, contact, address, membership, credit, tax-document and status values
 * in private fields, each read and written through a public property, so one instance can carry a
 * member record between callers and the data layer. Setters store values as given and check
 * nothing. A few properties share a backing field, so writing one changes what the other returns.
 * FetchProfileName reads PROFILE_ID and CHAIN_ID, runs a stored procedure through DataHelper using
 * the connection string cached in CoreCommon, and writes the result into the fields behind
 * MEMBER_NAME and MEMBER_ID, so set both inputs before calling it.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Xml.Serialization;
using WebClub.DAL;

namespace WebClub.CORE.Members
{
    public partial class MemberCommon
    {
        /// <summary>
        /// Has no initializer, so it holds null until something assigns it.
        /// </summary>
        CommonFunctions CobjComm;

        #region "Attributes"

        /// <summary>
        /// Backs MEMBER_NAME. FetchProfileName overwrites it with the trimmed mem_name column of
        /// each returned row.
        /// </summary>
        string LsMemName = string.Empty;
        /// <summary>
        /// An int despite its string-style prefix. It backs AGE and starts at 0.
        /// </summary>
        private int LsAge;
        /// <summary>
        /// Backs MEMBER_ID. FetchProfileName stores a decorated form here, a leading space and the
        /// id in parentheses, not the bare id.
        /// </summary>
        string LsMemID = string.Empty;
        string LsApplRef = string.Empty;
        string LsOldMemID = string.Empty;
        string LsType = string.Empty;
        string LsUserID = string.Empty;
        string LsMenuId = string.Empty;
        string LsEmailId = string.Empty;
        /// <summary>
        /// Starts at the date of construction, while LdtDOB behind DOB_N starts at 1 Jan 1900. They
        /// are separate fields and nothing copies one into the other.
        /// </summary>
        private DateTime LdtDob = DateTime.Today;
        /// <summary>
        /// Backs DOBStr. Nothing here converts between this text and the DateTime in LdtDob, so
        /// each must be set on its own.
        /// </summary>
        private string LdtDobStr = string.Empty;
        /// <summary>
        /// Backs ANNIVERSARY and starts at the date of construction. LdtAnnyversary behind
        /// ANNIVERSARY_N is a separate field that starts at 1 Jan 1900.
        /// </summary>
        private DateTime LdtDOA = DateTime.Today;
        private string LdtDOAStr = string.Empty;
        string LsChainID = string.Empty;
        string LsHas_Code = string.Empty;
        string LsField_Code = string.Empty;
        /// <summary>
        /// Reads and writes LsProperty_id, which is declared further down. C# allows this because
        /// field order in the source does not limit access.
        /// </summary>
        public string PROPERTYID { set { LsProperty_id = value; } get { return LsProperty_id; } }

        string LsReligion_desc = string.Empty;
        string LsFlat_No = string.Empty;
        string LsReligion_Value = string.Empty;
        string LsGender = string.Empty;
        string LsBday_Flag = string.Empty;
        string LsAday_Flag = string.Empty;
        /// <summary>
        /// The int behind MENUID. It is independent of the string LsMenuId behind MENU_ID, so
        /// setting one leaves the other unchanged.
        /// </summary>
        int LiMenuId;
        string LsDeptcode = string.Empty;
        string LsFamilyFlag = string.Empty;
        string LsMemType = string.Empty;

        string LsMemStatus = string.Empty;
        string LsMemStatusCode = string.Empty;
        string LsMemSince = string.Empty;
        string LsMemUpto = string.Empty;
        /// <summary>
        /// Exposes LsmisDate, a DateTime despite its string-style prefix, which starts at 1 Jan
        /// 1900.
        /// </summary>
        public System.DateTime MIS_DATE
        {
            get { return LsmisDate; }
            set { LsmisDate = value; }
        }
        /// <summary>
        /// Backs the string CREDTLMT. It is independent of the double LdblCreditLimit behind
        /// CREDITLIMIT, and no conversion links them.
        /// </summary>
        string LsCreditLimit = string.Empty;
        double LdblCreditLimit;
        string LsCreditStatus = string.Empty;
        /// <summary>
        /// Backs POSTNINCLUB. LsPostInClub behind POST_IN_CLUB is a separate field with a similar
        /// name.
        /// </summary>
        string LsPostnInClub = string.Empty;
        /// <summary>
        /// Backs POSITION_UPTO and starts at the date of construction, not the 1900 value used by
        /// other dates.
        /// </summary>
        DateTime LdtPositionUpto = DateTime.Today;
        string LsModeOfComm = string.Empty;
        string LsCorporate = string.Empty;
        string LsImagePhoto = string.Empty;
        string LsImageSign = string.Empty;
        string LsContactNo = "";
        /// <summary>
        /// The text is parsed on each construction through Convert.ToDateTime, which follows the
        /// current culture's parsing rules.
        /// </summary>
        DateTime LdtAnnyversary = Convert.ToDateTime("01Jan1900");
        DateTime LdtDOB = Convert.ToDateTime("01Jan1900");
        string LsUserCode = string.Empty;
        int LiInvoice_no;
        string LsCntrValue = string.Empty;
        string LsXMLPack = string.Empty;
        string LsCaller = string.Empty;
        string Lsdualar_id = string.Empty;
        string Lscreditar_id = string.Empty;
        string Lspackage_id = string.Empty;
        string LsFoInstalled = string.Empty;
        int LiProfileID;
        string LsShowRegisterbtn = string.Empty;
        string Lsfourl = string.Empty;
        string LsAr_id_present = string.Empty;

        string LsMemberID = string.Empty;
        string Lsinamge = string.Empty;
        string Lsinamge_int = string.Empty;

        //Address
        string LsOrg = string.Empty;
        string LsprferredEmailId = string.Empty;
        string Lsalt_email_id1 = string.Empty;
        string Lsalt_email_id2 = string.Empty;
        string LsProfileType = string.Empty;
        string Lsaddress_1 = string.Empty;
        string Lsaddress_2 = string.Empty;
        string Lsaddress_3 = string.Empty;
        string Lscity = string.Empty;
        string Lsstate = string.Empty;
        string Lszip = string.Empty;
        string Lscountry_id = string.Empty;
        /// <summary>
        /// Backs COUNTRY_NAME. The property named COUNTRY uses LsIssCountry instead, so COUNTRY and
        /// COUNTRY_NAME can hold different values.
        /// </summary>
        string LsCountry = string.Empty;
        string LsNationality = string.Empty;
        string LsIsCorrAddress = string.Empty;
        string LsPostInClub = string.Empty;
        string Lspreferred_ind = string.Empty;
        string Lssocial_media_id = string.Empty;
        //Address End

        string Lswebprolificinstalled = string.Empty;
        string Lsnotes = string.Empty;
        int Linote_seq_no;

        /// <summary>
        /// Backs PROPERTYID. FetchProfileName does not read it.
        /// </summary>
        string LsProperty_id = string.Empty;
        string LsApplicable = string.Empty;
        string LsChargable = string.Empty;
        string LsMemDiscTemplCode = string.Empty;
        string LsDpdtDiscTemplCode = string.Empty;
        string LsDiscountCode = string.Empty;
        /// <summary>
        /// This and the other DateTime fields below with no initializer start at DateTime.MinValue,
        /// not 1 Jan 1900. A check against the 1900 value will not treat them as unset.
        /// </summary>
        DateTime LdtMemSince;
        DateTime LdtMemUpto;
        string LsNomineeOf = string.Empty;
        DateTime Ldtapplication_date;
        string LsProposedby = string.Empty;
        string LsSecondedby = string.Empty;
        /// <summary>
        /// Backs UPTO. LdtMemUpto behind MEMBER_UPTO and the string LsMemUpto behind MEMUPTO are
        /// separate fields, so the three do not stay in step.
        /// </summary>
        DateTime Ldtmember_upto;
        DateTime LdtResignationdate;
        DateTime LdtLastBill;
        string LsPositioninClub = string.Empty;
        string LsCorpPorifleId = string.Empty;
        /// <summary>
        /// Backs CREDIT_ENABLED. The two fields below back CREDIT_ALLOWED and CREDIT_STATUS, whose
        /// names differ from these fields' names.
        /// </summary>
        string LsCreditlimitenabled = string.Empty;
        string LsCreditlimitzero = string.Empty;
        string LsCreditsuspended = string.Empty;
        string LsMemberRegistered = string.Empty;
        /// <summary>
        /// Builds the same 1 Jan 1900 value with the DateTime constructor, so no string is parsed
        /// and culture plays no part.
        /// </summary>
        private DateTime LdtBusinessDate = new DateTime(1900, 1, 1);
        string LsIsFacility = string.Empty;
        string LsMembershipRemarks = string.Empty;
        /// <summary>
        /// Shared by AUTOMEMBER and AUTOMEMBER_ID, so a value written through either is read back
        /// through both.
        /// </summary>
        string LsAutomemberid = string.Empty;
        /// <summary>
        /// Backs FACILITY_AVAIL_FOR_THE_DAY and starts false.
        /// </summary>
        bool LbFacility_AvailFortheDay;


        string Lscredit_status_reason = string.Empty;
        string Lscredit_reason_capability = string.Empty;
        string LsXMLFeeMapped = string.Empty;
        string LsSource = string.Empty;
        string LsMulti_item_value = string.Empty;
        string LsMulti = string.Empty;
        string LsDescription = string.Empty;
        string LsCarNoDesc = string.Empty;
        string LsCarNo = string.Empty;
        string LsStreetNoDesc = string.Empty;
        string LsStreenNo = string.Empty;
        string LsHBStatusDesc = string.Empty;
        string LsHBStatus = string.Empty;
        string LsCatDesc = string.Empty;
        string LsCategory = string.Empty;
        string LsProfile_type = string.Empty;
        /// <summary>
        /// An alias of AUTOMEMBER_ID over the same field.
        /// </summary>
        public string AUTOMEMBER { set { LsAutomemberid = value; } get { return LsAutomemberid; } }


        //VAT
        string LsGstNo = string.Empty;
        string LsGstState = string.Empty;
        string LsPanNo = string.Empty;
        string LsDocType = string.Empty;
        string LsDocNumber = string.Empty;
        string LsDocIssueAt = string.Empty;
        DateTime LdtDocIssueDate = Convert.ToDateTime("01Jan1900");
        DateTime LdtDocValiedUpto = Convert.ToDateTime("01Jan1900");
        string LsDocReceived = string.Empty;
        string LsConsiderEInvoicing = string.Empty;
        string LsIssCountry = string.Empty;
        string LsDocImage = string.Empty;
        string LsImageServerPath = string.Empty;
        string LsTermId = string.Empty;
        string Lsenable_discounts = string.Empty;
        System.DateTime Ldtreceiptdate = Convert.ToDateTime("01Jan1900");
        /// <summary>
        /// Backs GST_STATE. It differs only in case from Lsstate behind STATE, and the two are
        /// distinct fields.
        /// </summary>
        string LsSTATE = string.Empty;
        string LsSTATE_Code = string.Empty;
        string LsGst_Installed = string.Empty;
        string LsArid = string.Empty;
        string LsCharge_details = string.Empty;
        string LsFacilityID = string.Empty;
        string LsSelectedClub = string.Empty;
        string LsMemCurrentStatus = string.Empty;
        string LsMemChangeStatus = string.Empty;
        DateTime LdtInterVWDt = Convert.ToDateTime("01Jan1900");
        DateTime LdtMemStartDt = Convert.ToDateTime("01Jan1900");
        string LsRemarks = string.Empty;
        string LsClubId = string.Empty;
        string LsStatusId = string.Empty;
        string LsPaidFlag = string.Empty;
        /// <summary>
        /// An int behind TOTAL_PAID_AMOUNT, so that property holds whole numbers only.
        /// REFUND_AMOUNT, AMOUNT and DUE_AMOUNT are strings with no numeric check.
        /// </summary>
        int LiIsPaid;
        string LsRefundAmount = string.Empty;
        string LsXMLParams = string.Empty;
        string LsLastStatusId = string.Empty;
        string LsFee_type = string.Empty;
        string LsAmount = string.Empty;
        /// <summary>
        /// Shared by TERM_ID and TERMINAL_ID. It differs only in case from LsTermId declared above,
        /// and neither property reads that field.
        /// </summary>
        string LsTermID = string.Empty;
        string LsDue = string.Empty;
        int LiDepenAgeLimit;
        int LiMemIdCharLimit;
        int LiFacilityTemplateID;
        string LsResponseCode = string.Empty;
        string LsResponseMessage = string.Empty;
        /// <summary>
        /// The only string field with a non-empty default, so SOURCE_ID returns "CLUB" until a
        /// caller sets it.
        /// </summary>
        string LsSourceID = "CLUB";

        int LiFacilityTemplateDetailsID;

        string LsLogMessage = string.Empty;

        DateTime LdtFromDate = DateTime.Today;

        DateTime LdtTillDate = DateTime.Today;

        System.DateTime LsmisDate = Convert.ToDateTime("01Jan1900");

        /// <summary>
        /// Nullable, so STATUS_FROMDATE and STATUS_TODATE read null until set. This differs from
        /// the other dates, which always hold some value.
        /// </summary>
        System.Nullable<DateTime> Lsstatusfromdate;
        System.Nullable<DateTime> Lsstatustodate;

        #endregion "Attributes"

        #region "Properties"
        public int MEMIDCHAR_LIMIT { set { LiMemIdCharLimit = value; } get { return LiMemIdCharLimit; } }


        public string FAMILY_FLAG { set { LsFamilyFlag = value; } get { return LsFamilyFlag; } }

        /// <summary>
        /// Null means no date was given. No check here keeps the from date at or before the to
        /// date.
        /// </summary>
        public System.Nullable<DateTime> STATUS_FROMDATE { set { Lsstatusfromdate = value; } get { return Lsstatusfromdate; } }
        public System.Nullable<DateTime> STATUS_TODATE
        {
            set { Lsstatustodate = value; }
            get { return Lsstatustodate; }
        }

        public string PROFILE_TYPE
        {
            set { LsProfileType = value; }
            get { return LsProfileType; }
        }
        public int PROFILE_ID
        {
            set { LiProfileID = value; }
            get { return LiProfileID; }
        }
        public string APPLICATION_REFERENCE
        {
            set { LsApplRef = value; }
            get { return LsApplRef; }
        }
      
        /// <summary>
        /// After a successful FetchProfileName that found an id, this returns the decorated text,
        /// for example " (A102)". Appending it to MEMBER_NAME gives a display-style label.
        /// </summary>
        public string MEMBER_ID
        {
            set { LsMemID = value; }
            get { return LsMemID; }
        }
        public string MEMBER_OLDID
        {
            set { LsOldMemID = value; }
            get { return LsOldMemID; }
        }
        /// <summary>
        /// Filled by FetchProfileName from mem_name. A DBNull column becomes an empty string
        /// through Convert.ToString.
        /// </summary>
        public string MEMBER_NAME
        {
            set { LsMemName = value; }
            get { return LsMemName; }
        }
        public string TYPE
        {
            set { LsType = value; }
            get { return LsType; }
        }
        public string CONTACT_NUMBER
        {
            set { LsContactNo = value; }
            get { return LsContactNo; }
        }
        public string EMAIL_ID
        {
            set { LsEmailId = value; }
            get { return LsEmailId; }
        }
        /// <summary>
        /// Paired with DOB_N, which uses a different field and default. Read the one the caller
        /// actually set.
        /// </summary>
        public DateTime DOB
        {
            set { LdtDob = value; }
            get { return LdtDob; }
        }
        public string DOBStr
        {
            set { LdtDobStr = value; }
            get { return LdtDobStr; }
        }
        public DateTime ANNIVERSARY
        {
            set { LdtDOA = value; }
            get { return LdtDOA; }
        }
        public string ANNIVERSARYStr
        {
            set { LdtDOAStr = value; }
            get { return LdtDOAStr; }
        }
        public string ORGANISATION
        {
            set { LsOrg = value; }
            get { return LsOrg; }
        }
        /// <summary>
        /// Backs LsPostInClub. POSTNINCLUB is a separate property over LsPostnInClub.
        /// </summary>
        public string POST_IN_CLUB
        {
            set { LsPostInClub = value; }
            get { return LsPostInClub; }
        }
        public string IS_CORRESPONDENCE_ADDRESS
        {
            set { LsIsCorrAddress = value; }
            get { return LsIsCorrAddress; }
        }
        public string MENU_ID
        {
            set { LsMenuId = value; }
            get { return LsMenuId; }
        }
        public string USER_ID
        {
            set { LsUserID = value; }
            get { return LsUserID; }
        }
        public string CHAIN_ID
        {
            set { LsChainID = value; }
            get { return LsChainID; }
        }
        public string CONTROL_VALUE
        {
            set { LsCntrValue = value; }
            get { return LsCntrValue; }
        }
        public string HAS_CODE
        {
            set { LsHas_Code = value; }
            get { return LsHas_Code; }
        }
        public string FIELD_CODE
        {
            set { LsField_Code = value; }
            get { return LsField_Code; }
        }
        public string RELIGION_DESC
        {
            set { LsReligion_desc = value; }
            get { return LsReligion_desc; }
        }
        public string FLAT_NO
        {
            set { LsFlat_No = value; }
            get { return LsFlat_No; }
        }
        public string RELIGION_VALUE
        {
            set { LsReligion_Value = value; }
            get { return LsReligion_Value; }
        }
        public string CARREG_DESC
        {
            set { LsCarNoDesc = value; }
            get { return LsCarNoDesc; }
        }
        public string CARNO
        {
            set { LsCarNo = value; }
            get { return LsCarNo; }
        }
        public string STREETNO_DESC
        {
            set { LsStreetNoDesc = value; }
            get { return LsStreetNoDesc; }
        }
        public string STREETNO
        {
            set { LsStreenNo = value; }
            get { return LsStreenNo; }
        }
        public string HBSTATUS_DESC
        {
            set { LsHBStatusDesc = value; }
            get { return LsHBStatusDesc; }
        }
        public string HBSTATUS
        {
            set { LsHBStatus = value; }
            get { return LsHBStatus; }
        }
        public string CATEGORY_DESC
        {
            set { LsCatDesc = value; }
            get { return LsCatDesc; }
        }
        public string CATEGORY
        {
            set { LsCategory = value; }
            get { return LsCategory; }
        }
        public int AGE
        {
            set { LsAge = value; }
            get { return LsAge; }
        }
        public string GENDER
        {
            set { LsGender = value; }
            get { return LsGender; }
        }
        public string BDAY_FLAG
        {
            set { LsBday_Flag = value; }
            get { return LsBday_Flag; }
        }
        public string ADAY_FLAG
        {
            set { LsAday_Flag = value; }
            get { return LsAday_Flag; }
        }
        public int MENUID
        {
            set { LiMenuId = value; }
            get { return LiMenuId; }
        }
        public string MEMTYPE
        {
            set { LsMemType = value; }
            get { return LsMemType; }
        }
        public string MEMSTATUS
        {
            set { LsMemStatus = value; }
            get { return LsMemStatus; }
        }
        public string MEMSTATUSCODE
        {
            set { LsMemStatusCode = value; }
            get { return LsMemStatusCode; }
        }
        public string MEMSINCE
        {
            set { LsMemSince = value; }
            get { return LsMemSince; }
        }
        public string MEMUPTO
        {
            set { LsMemUpto = value; }
            get { return LsMemUpto; }
        }
        public string CREDTLMT
        {
            set { LsCreditLimit = value; }
            get { return LsCreditLimit; }
        }
        /// <summary>
        /// A numeric credit limit kept apart from the string CREDTLMT. A caller that sets one must
        /// set the other too if both are read.
        /// </summary>
        public double CREDITLIMIT
        {
            set { LdblCreditLimit = value; }
            get { return LdblCreditLimit; }
        }
        public string CREDTSTATS
        {
            set { LsCreditStatus = value; }
            get { return LsCreditStatus; }
        }
        public string POSTNINCLUB
        {
            set { LsPostnInClub = value; }
            get { return LsPostnInClub; }
        }
        public DateTime POSITION_UPTO
        {
            set { LdtPositionUpto = value; }
            get { return LdtPositionUpto; }
        }
        public string MODEOFCOMM
        {
            set { LsModeOfComm = value; }
            get { return LsModeOfComm; }
        }
        public string CORPORATE
        {
            set { LsCorporate = value; }
            get { return LsCorporate; }
        }
        /// <summary>
        /// Starts at 1 Jan 1900, unlike ANNIVERSARY, which starts at the construction date.
        /// </summary>
        public DateTime ANNIVERSARY_N
        {
            set { LdtAnnyversary = value; }
            get { return LdtAnnyversary; }
        }
        /// <summary>
        /// Starts at 1 Jan 1900, unlike DOB, which starts at the construction date.
        /// </summary>
        public DateTime DOB_N
        {
            set { LdtDOB = value; }
            get { return LdtDOB; }
        }
        public string IMAGE_PHOTO
        {
            set { LsImagePhoto = value; }
            get { return LsImagePhoto; }
        }
        public string IMAGE_SIGN
        {
            set { LsImageSign = value; }
            get { return LsImageSign; }
        }
        public string USER_CODE
        {
            set { LsUserCode = value; }
            get { return LsUserCode; }
        }
        public string PACKAGE_ID
        {
            set { Lspackage_id = value; }
            get { return Lspackage_id; }
        }
        public string FO_INSTALLED
        {
            set { LsFoInstalled = value; }
            get { return LsFoInstalled; }
        }
        public int INVOICE_NO
        {
            set { LiInvoice_no = value; }
            get { return LiInvoice_no; }
        }
        public string GST_NO
        {
            set { LsGstNo = value; }
            get { return LsGstNo; }
        }
        public string PAN_NO
        {
            set { LsPanNo = value; }
            get { return LsPanNo; }
        }
        public string PREFERED_EMAIL_ID
        {
            set { LsprferredEmailId = value; }
            get { return LsprferredEmailId; }
        }
        public string ALT_EMAIL_ID1
        {
            set { Lsalt_email_id1 = value; }
            get { return Lsalt_email_id1; }
        }
        public string ALT_EMAIL_ID2
        {
            set { Lsalt_email_id2 = value; }
            get { return Lsalt_email_id2; }
        }
        public string ADDRESS_1
        {
            set { Lsaddress_1 = value; }
            get { return Lsaddress_1; }
        }
        public string ADDRESS_2
        {
            set { Lsaddress_2 = value; }
            get { return Lsaddress_2; }
        }
        public string ADDRESS_3
        {
            set { Lsaddress_3 = value; }
            get { return Lsaddress_3; }
        }
        public string CITY
        {
            set { Lscity = value; }
            get { return Lscity; }
        }
        /// <summary>
        /// Backs Lsstate. GST_STATE is a separate property over LsSTATE.
        /// </summary>
        public string STATE
        {
            set { Lsstate = value; }
            get { return Lsstate; }
        }
        public string ZIP
        {
            set { Lszip = value; }
            get { return Lszip; }
        }
        public string COUNTRY_ID
        {
            set { Lscountry_id = value; }
            get { return Lscountry_id; }
        }
        public string COUNTRY_NAME
        {
            set { LsCountry = value; }
            get { return LsCountry; }
        }
        public string NATIONALITY
        {
            set { LsNationality = value; }
            get { return LsNationality; }
        }
        public string SOCIAL_MEDIA_ID
        {
            set { Lssocial_media_id = value; }
            get { return Lssocial_media_id; }
        }
        public string PREFERED_IND
        {
            set { Lspreferred_ind = value; }
            get { return Lspreferred_ind; }
        }
        public string WEBPROLIFICINSTALLED
        {
            set { Lswebprolificinstalled = value; }
            get { return Lswebprolificinstalled; }
        }
        public string INAMGE
        {
            set { Lsinamge = value; }
            get { return Lsinamge; }
        }
        public string INAMGE_INT
        {
            set { Lsinamge_int = value; }
            get { return Lsinamge_int; }
        }
        public string NOTES
        {
            set { Lsnotes = value; }
            get { return Lsnotes; }
        }
        public int NOTE_SEQUENCE_NO
        {
            set { Linote_seq_no = value; }
            get { return Linote_seq_no; }
        }
        public string MEMBER_DISCOUNT_TEMPLATE
        {
            set { LsMemDiscTemplCode = value; }
            get { return LsMemDiscTemplCode; }
        }
        public string DEPENDENT_DISCOUNT_TEMPLATE
        {
            set { LsDpdtDiscTemplCode = value; }
            get { return LsDpdtDiscTemplCode; }
        }
        public string DISCOUNT_TEMPLATE
        {
            set { LsDiscountCode = value; }
            get { return LsDiscountCode; }
        }
        /// <summary>
        /// Starts at DateTime.MinValue until set, as do MEMBER_UPTO, APPLICATION_DATE, UPTO,
        /// RESIGNDATE and LAST_BILL.
        /// </summary>
        public DateTime MEMBER_SINCE
        {
            set { LdtMemSince = value; }
            get { return LdtMemSince; }
        }
        public DateTime MEMBER_UPTO
        {
            set { LdtMemUpto = value; }
            get { return LdtMemUpto; }
        }
        public string NOMINEEOF
        {
            set { LsNomineeOf = value; }
            get { return LsNomineeOf; }
        }
        public DateTime APPLICATION_DATE
        {
            set { Ldtapplication_date = value; }
            get { return Ldtapplication_date; }
        }
        public string PROPOSEDBY
        {
            set { LsProposedby = value; }
            get { return LsProposedby; }
        }
        public string SECONDEDBY
        {
            set { LsSecondedby = value; }
            get { return LsSecondedby; }
        }
        public DateTime UPTO
        {
            set { Ldtmember_upto = value; }
            get { return Ldtmember_upto; }
        }
        public DateTime RESIGNDATE
        {
            set { LdtResignationdate = value; }
            get { return LdtResignationdate; }
        }
        public DateTime LAST_BILL
        {
            set { LdtLastBill = value; }
            get { return LdtLastBill; }
        }
        public string CORP_PROFILE_ID
        {
            set { LsCorpPorifleId = value; }
            get { return LsCorpPorifleId; }
        }
        /// <summary>
        /// Backs LsCaller. Nothing here reads it.
        /// </summary>
        public string CALLER_FLAG { set { LsCaller = value; } get { return LsCaller; } }
        public DateTime BUSINESS_DATE
        {
            set { LdtBusinessDate = value; }
            get { return LdtBusinessDate; }
        }
        public string DUAL_ARID { set { Lsdualar_id = value; } get { return Lsdualar_id; } }
        public string SHOW_REGISTER_BTN { set { LsShowRegisterbtn = value; } get { return LsShowRegisterbtn; } }
        public string ARID_PRESENT { set { LsAr_id_present = value; } get { return LsAr_id_present; } }
        public string ISFACILITY { set { LsIsFacility = value; } get { return LsIsFacility; } }
        public bool FACILITY_AVAIL_FOR_THE_DAY { set { LbFacility_AvailFortheDay = value; } get { return LbFacility_AvailFortheDay; } }
        public string FO_URL { set { Lsfourl = value; } get { return Lsfourl; } }
        public string LSMEMBERSHIPREMARKS { set { LsMembershipRemarks = value; } get { return LsMembershipRemarks; } }
        /// <summary>
        /// Shares LsAutomemberid with AUTOMEMBER.
        /// </summary>
        public string AUTOMEMBER_ID { set { LsAutomemberid = value; } get { return LsAutomemberid; } }
        public string DOC_TYPE { set { LsDocType = value; } get { return LsDocType; } }
        public string DOC_NUMBER { set { LsDocNumber = value; } get { return LsDocNumber; } }
        public string DOC_ISSUED_AT { set { LsDocIssueAt = value; } get { return LsDocIssueAt; } }
        public DateTime DOC_ISSUE_DATE { set { LdtDocIssueDate = value; } get { return LdtDocIssueDate; } }
        public DateTime DOC_VALIED_UPTO { set { LdtDocValiedUpto = value; } get { return LdtDocValiedUpto; } }
        public string DOC_RECEIVED { set { LsDocReceived = value; } get { return LsDocReceived; } }
        public string CONSIDER_E_INVOICING { set { LsConsiderEInvoicing = value; } get { return LsConsiderEInvoicing; } }
        /// <summary>
        /// Returns LsIssCountry, the field grouped with the tax-document values, not LsCountry
        /// behind COUNTRY_NAME.
        /// </summary>
        public string COUNTRY { set { LsIssCountry = value; } get { return LsIssCountry; } }
        public string DOC_IMAGE { set { LsDocImage = value; } get { return LsDocImage; } }
        public string IMAGE_SERVER_PATH { set { LsImageServerPath = value; } get { return LsImageServerPath; } }
        /// <summary>
        /// Reads and writes the same field as TERMINAL_ID.
        /// </summary>
        public string TERM_ID { set { LsTermID = value; } get { return LsTermID; } }
        public string GST_STATE { set { LsSTATE = value; } get { return LsSTATE; } }
        public string GST_INSTALLED { set { LsGst_Installed = value; } get { return LsGst_Installed; } }
        public string CHARGE_DETAILS { set { LsCharge_details = value; } get { return LsCharge_details; } }
        public string STATE_CODE { set { LsSTATE_Code = value; } get { return LsSTATE_Code; } }
        public string AR_ID { set { LsArid = value; } get { return LsArid; } }
        public string FACILITY_ID { set { LsFacilityID = value; } get { return LsFacilityID; } }
        public int FACILITY_TEMPLATE_ID { set { LiFacilityTemplateID = value; } get { return LiFacilityTemplateID; } }
        public int FACILITY_TEMPLATE_DETAILS_ID { set { LiFacilityTemplateDetailsID = value; } get { return LiFacilityTemplateDetailsID; } }
        public string SELECTED_CLUB { set { LsSelectedClub = value; } get { return LsSelectedClub; } }
        public string CURRENT_MEMBER_STATUS { set { LsMemCurrentStatus = value; } get { return LsMemCurrentStatus; } }
        public string CHANGE_MEMBER_STATUS { set { LsMemChangeStatus = value; } get { return LsMemChangeStatus; } }
        public DateTime MEMBER_INTERVIEW_DATE { set { LdtInterVWDt = value; } get { return LdtInterVWDt; } }
        public DateTime MEMBERSHIP_START_DATE { set { LdtMemStartDt = value; } get { return LdtMemStartDt; } }
        public string REMARKS { set { LsRemarks = value; } get { return LsRemarks; } }
        public string CLUBID { set { LsClubId = value; } get { return LsClubId; } }
        public string STATUS_ID { set { LsStatusId = value; } get { return LsStatusId; } }
        public string PAID_FLAG { set { LsPaidFlag = value; } get { return LsPaidFlag; } }
        public int TOTAL_PAID_AMOUNT { set { LiIsPaid = value; } get { return LiIsPaid; } }
        public string REFUND_AMOUNT { set { LsRefundAmount = value; } get { return LsRefundAmount; } }
        public string LAST_STATUS_ID { set { LsLastStatusId = value; } get { return LsLastStatusId; } }
        public string FEE_TYPE { set { LsFee_type = value; } get { return LsFee_type; } }
        public string AMOUNT { set { LsAmount = value; } get { return LsAmount; } }
        /// <summary>
        /// An alias of TERM_ID over LsTermID.
        /// </summary>
        public string TERMINAL_ID { set { LsTermID = value; } get { return LsTermID; } }
        public int DEPEN_AGE_LIMIT { set { LiDepenAgeLimit = value; } get { return LiDepenAgeLimit; } }
        public string DUE_AMOUNT { set { LsDue = value; } get { return LsDue; } }
        public string CREDIT_ENABLED { set { LsCreditlimitenabled = value; } get { return LsCreditlimitenabled; } }
        /// <summary>
        /// Backs LsCreditlimitzero, so the property name and the field name describe the value
        /// differently.
        /// </summary>
        public string CREDIT_ALLOWED { set { LsCreditlimitzero = value; } get { return LsCreditlimitzero; } }
        /// <summary>
        /// Backs LsCreditsuspended. It is separate from CREDTSTATS, which uses LsCreditStatus.
        /// </summary>
        public string CREDIT_STATUS { set { LsCreditsuspended = value; } get { return LsCreditsuspended; } }
        public string MEMBER_REGISTERED { set { LsMemberRegistered = value; } get { return LsMemberRegistered; } }
        public string CREDIT_ARID { set { Lscreditar_id = value; } get { return Lscreditar_id; } }
        public string CREDIT_STATUS_REASON { set { Lscredit_status_reason = value; } get { return Lscredit_status_reason; } }
        public string CREDIT_REASON_CAPABILITY { set { Lscredit_reason_capability = value; } get { return Lscredit_reason_capability; } }
        public string MULTI { set { LsMulti = value; } get { return LsMulti; } }
        public string MULTI_ITEM_VALUE { set { LsMulti_item_value = value; } get { return LsMulti_item_value; } }
        public string ENABLE_DISCOUNTS { set { Lsenable_discounts = value; } get { return Lsenable_discounts; } }
        public DateTime RECEIPT_DATE { set { Ldtreceiptdate = value; } get { return Ldtreceiptdate; } }
        public string DEPARTMENT_ID { set { LsDeptcode = value; } get { return LsDeptcode; } }
        /// <summary>
        /// Defaults to "CLUB" through its field initializer.
        /// </summary>
        public string SOURCE_ID { set { LsSourceID = value; } get { return LsSourceID; } }
        public string RESPONSE_CODE { set { LsResponseCode = value; } get { return LsResponseCode; } }
        public string RESPONSE_MESSAGE { set { LsResponseMessage = value; } get { return LsResponseMessage; } }
        public string LOG_MESSAGE { set { LsLogMessage = value; } get { return LsLogMessage; } }
        /// <summary>
        /// Together with TILL_DATE, starts at the construction date. No check here keeps FROM_DATE
        /// at or before TILL_DATE.
        /// </summary>
        public DateTime FROM_DATE { set { LdtFromDate = value; } get { return LdtFromDate; } }
        public DateTime TILL_DATE { set { LdtTillDate = value; } get { return LdtTillDate; } }
        #endregion "Properties"

        /// <summary>
        /// Looks up the name and member id for PROFILE_ID within CHAIN_ID and stores them in the
        /// fields behind MEMBER_NAME and MEMBER_ID. It returns true when the procedure ran without
        /// throwing, even if no rows came back. It returns false, with the exception text in
        /// CatchMessage, on any failure. CatchMessage is written only on failure, so on success it
        /// keeps the caller's value.
        /// </summary>
        public bool FetchProfileName(string ConfigPath, ref string CatchMessage)
        {
            bool rtnVal = false;
           // Created up front so the finally block has something to dispose even if ExecuteDataset
           // throws before returning a dataset.
           DataSet LsDsProfile = new DataSet();
            SqlParameter[] LsSqlParams = new SqlParameter[2];
            LsSqlParams[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            LsSqlParams[0].Value = LiProfileID;
            // The parameter is declared as fixed-length five-character text and takes its value
            // from the chain id, not from LsProperty_id.
            LsSqlParams[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            LsSqlParams[1].Value = LsChainID;
            try
            {
                // Loads the shared connection string from ConfigPath only when the cached value is
                // an empty string. Later calls reuse the cached value and ignore ConfigPath.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);
                string LsConnectionString = CoreCommon.CONNECTION_STRING;
                string LsProcName = "clb_common_fetchprofilename";
                // Array covariance lets the SqlParameter array pass where ExecuteDataset takes
                // object[], with no copy of the elements.
                object[] LsParameters = LsSqlParams;
                LsDsProfile = DataHelper.ExecuteDataset(LsConnectionString, LsProcName, LsParameters);
                // With no result tables the loop is skipped, the fields keep their earlier values,
                // and the method still reports success.
                if (LsDsProfile.Tables.Count > 0)
                {
                    // Each row overwrites the same fields, so with several rows the last row's
                    // values remain. With rows "A" then "B", MEMBER_NAME ends as "B".
                    foreach (DataRow LsRow in LsDsProfile.Tables[0].Rows)
                    {
                        // A missing mem_name or member_id column throws here and is caught below.
                        // Values from rows already read stay in the fields.
                        LsMemName = Convert.ToString(LsRow["mem_name"]).Trim();
                        // A blank member_id leaves LsMemID unchanged, so it may keep an earlier
                        // value or the default empty string.
                        if (Convert.ToString(LsRow["member_id"]).Trim() != string.Empty)
                            LsMemID = " (" + Convert.ToString(LsRow["member_id"]).Trim() + ")";
                     }
                }
                rtnVal = true;
            }
            catch (Exception Ex) { rtnVal = false; CatchMessage = Ex.Message; return rtnVal;
            }
            finally { LsDsProfile.Dispose(); }
            // Reached only when no exception was thrown, so it returns the true set just before
            // the catch.
            return rtnVal;
        }
    }
}
