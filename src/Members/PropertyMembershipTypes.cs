/*
 * Three plain data holders carry values between callers: a lone property identifier, the settings
 * of a membership type at one property, and one identity document. Each class keeps private
 * backing fields with defaults assigned when an instance is built and exposes them through get/set
 * properties. None of the setters check their input, so any string, including null, is stored and
 * returned as given.
 */
using System;
using System.Web;
using WebClub.DAL;
using System.Data.SqlClient;

namespace WebClub.CORE.Members
{
	/// <summary>
	/// Holds only a property identifier, which is an empty string until PROPERTY_ID is set.
	/// </summary>
	public class Properties
	{
        private String LsPropertyID = String.Empty;

		public Properties()
		{}

        public String PROPERTY_ID
		{
			get{return LsPropertyID;}
			set{LsPropertyID = value;}
		}
	}

    /// <summary>
    /// Every field here is text, so numeric-looking values such as the credit limit, nominee count
    /// and the shares are kept as unparsed strings.
    /// </summary>
    public class PropertyMembershipTypes
    {
        private String LsPropertyID = String.Empty;

        private String Lsmembershiptypeid = String.Empty;

        private String Lsnoofnominee = String.Empty;

        private String Lscreditlimit = String.Empty;

        private String Lscorpshare = String.Empty;

        private String Lspackageshare = String.Empty;

        private String Lsdiscounttemplate = String.Empty;

        private String LsOtherShare = String.Empty;

        /// <summary>
        /// Starts as "N" rather than an empty string, unlike the other fields, so DELINK is not
        /// empty on a fresh instance.
        /// </summary>
        private String LsDelink = "N";

        public PropertyMembershipTypes()
        { }

        public String PROPERTY_ID
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }
        }

        public String MEMBERSHIP_TYPE
        {
            get { return Lsmembershiptypeid; }
            set { Lsmembershiptypeid = value; }
        }

        public String NO_OF_NOMINEE
        {
            get { return Lsnoofnominee; }
            set { Lsnoofnominee = value; }
        }

        public String CREDIT_LIMIT
        {
            get { return Lscreditlimit; }
            set { Lscreditlimit = value; }
        }

        public String CORPORATE_SHARE
        {
            get { return Lscorpshare; }
            set { Lscorpshare = value; }
        }

        public String PACKAGE_SHARE
        {
            get { return Lspackageshare; }
            set { Lspackageshare = value; }
        }

        public String DISCOUNT_TEMPLATE
        {
            get { return Lsdiscounttemplate; }
            set { Lsdiscounttemplate = value; }
        }

        public String DELINK
        {
            get { return LsDelink; }
            set { LsDelink = value; }
        }

        public String OTHER_SHARE
        {
            get { return LsOtherShare; }
            set { LsOtherShare = value; }
        }
    }

    /// <summary>
    /// Describes one identity document; its two dates are value types, so unlike the string fields
    /// they cannot be null.
    /// </summary>
    public class Identities
    {
        private String LsIdType = String.Empty;

        private String LsDocNo = String.Empty;

        /// <summary>
        /// Both dates default to DateTime.Today as read when the instance is built, with the time
        /// at midnight; an instance created just before midnight keeps the earlier day.
        /// </summary>
        private DateTime LdtExpDate = DateTime.Today;

        private DateTime LdtIssDate = DateTime.Today;

        private String LsIssAt = String.Empty;

        private String LsIssCountry = String.Empty;

        public Identities()
        { }

        public String TYPE
        {
            get { return LsIdType; }
            set { LsIdType = value; }
        }

        public String DOCUMENT_NO
        {
            get { return LsDocNo; }
            set { LsDocNo = value; }
        }

        public DateTime EXPIRY_DATE
        {
            get { return LdtExpDate; }
            set { LdtExpDate = value; }
        }

        public DateTime ISSUE_DATE
        {
            get { return LdtIssDate; }
            set { LdtIssDate = value; }
        }

        public String ISSUED_AT
        {
            get { return LsIssAt; }
            set { LsIssAt = value; }
        }

        public String ISSUING_COUNTRY
        {
            get { return LsIssCountry; }
            set { LsIssCountry = value; }
        }
    }
}
