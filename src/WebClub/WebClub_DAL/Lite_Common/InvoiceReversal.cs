/*
 * Plain data holder for invoice reversal: InvoiceReversalList keeps private backing fields with
 * defaults, and its properties store and return values unchanged, with no validation or change
 * tracking. String fields start empty, the invoice number starts at 0 and every date starts at 1
 * January 1900. Unset dates therefore read as that date rather than DateTime.MinValue.
 */
using System;

    public class InvoiceReversalList
    {

        /// <summary>
        /// Defaults to 0 through the field default, so an unset INVOICE_NO reads as 0.
        /// </summary>
        private int Liinvoice_no;
        private string LsMenuId = string.Empty;
        private string LsUserId = string.Empty;
        private string LsUserCode = string.Empty;
        private string LsPropertyName = string.Empty;
        private string LsPhone = string.Empty;
        private string LsMemId = string.Empty;
        private string LsMemName = string.Empty;


        private string LsprofileType = string.Empty;
        private string LsMemshipType = string.Empty;
        private string LsStatusID = string.Empty;
        private string LsOrg = string.Empty;

        private string LsNotifctno = string.Empty;
        private string LsCharge_codes = string.Empty;


        private string Lsintseq_no = string.Empty;
        


        /// <summary>
        /// The date defaults are parsed from text with Convert.ToDateTime on each construction,
        /// using the current culture's parsing rules; the result is 1 January 1900 at midnight.
        /// </summary>
        private System.DateTime Ldtdt_from = Convert.ToDateTime("01Jan1900");
        private System.DateTime Ldtdt_to = Convert.ToDateTime("01Jan1900");
        private System.DateTime LdtExpFrm_dt = Convert.ToDateTime("01Jan1900");
        private System.DateTime LdtExpTo_dt = Convert.ToDateTime("01Jan1900");
        private System.DateTime LdtNotifctn_dt = Convert.ToDateTime("01Jan1900");
        private System.DateTime LdtNotifctnfrm_dt = Convert.ToDateTime("01Jan1900");
        private System.DateTime LdtNotifctnto_dt = Convert.ToDateTime("01Jan1900");
        /// <summary>
        /// Backing fields for CHALL, CHSENT, CHNTSENT and TYPE; they start empty rather than null.
        /// </summary>
        private string LsChAll = string.Empty;
        private string LsChSent = string.Empty;
        private string LsChNtSent = string.Empty;
        private string LsType = string.Empty;
        private string LsXMLRenewal = string.Empty;



        /// <summary>
        /// Empty constructor
        /// </summary>
        public InvoiceReversalList()
        {
        }
        /// <summary>
        /// Stores whatever is assigned, null included, so after setting null the getter no longer
        /// returns the empty default.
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

        /// <summary>
        /// PROFILE_TYPE, MEMBERSHIP_TYPE, STATUS_ID and ORGANISATION pass straight through to their
        /// backing fields; values are kept exactly as given, without trimming or case changes.
        /// </summary>
        public string PROFILE_TYPE
        {
            get
            {
                return LsprofileType;
            }
            set
            {
                LsprofileType = value;
            }
        }

        public string MEMBERSHIP_TYPE
        {
            get
            {
                return LsMemshipType;
            }
            set
            {
                LsMemshipType = value;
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
        /// <summary>
        /// JOINFRMDT and JOINTODT read and write Ldtdt_from and Ldtdt_to; a lower bound later than
        /// the upper bound is not rejected here.
        /// </summary>
        public DateTime JOINFRMDT
        {
            get
            {
                return Ldtdt_from;
            }
            set
            {
                Ldtdt_from = value;
            }
        }

        public DateTime JOINTODT
        {
            get
            {
                return Ldtdt_to;
            }
            set
            {
                Ldtdt_to = value;
            }
        }
        /// <summary>
        /// Expiry range bounds; both default to 1 January 1900, and no order between them is
        /// enforced.
        /// </summary>
        public DateTime EXPIRYFRMDT
        {
            get
            {
                return LdtExpFrm_dt;
            }
            set
            {
                LdtExpFrm_dt = value;
            }
        }

        public DateTime EXPIRYTODT
        {
            get
            {
                return LdtExpTo_dt;
            }
            set
            {
                LdtExpTo_dt = value;
            }
        }
        /// <summary>
        /// NOTIFRMDT and NOTIFTODT use LdtNotifctnfrm_dt and LdtNotifctnto_dt, while NTFCTNDT uses
        /// the single LdtNotifctn_dt, so the range and the single date are separate values.
        /// </summary>
        public DateTime NOTIFRMDT
        {
            get
            {
                return LdtNotifctnfrm_dt;
            }
            set
            {
                LdtNotifctnfrm_dt = value;
            }
        }
        public DateTime NOTIFTODT
        {
            get
            {
                return LdtNotifctnto_dt;
            }
            set
            {
                LdtNotifctnto_dt = value;
            }
        }
        public DateTime NTFCTNDT
        {
            get
            {
                return LdtNotifctn_dt;
            }
            set
            {
                LdtNotifctn_dt = value;
            }
        }
        /// <summary>
        /// NTFCTNO is held as a string, so any leading zeros in the number are kept.
        /// </summary>
        public string NTFCTNO
        {
            get
            {
                return LsNotifctno;
            }
            set
            {
                LsNotifctno = value;
            }
        }

        public string TYPE
        {
            get
            {
                return LsType;
            }
            set
            {
                LsType = value;
            }
        }
        public string CHALL
        {
            get
            {
                return LsChAll;
            }
            set
            {
                LsChAll = value;
            }
        }
        public string CHSENT
        {
            get
            {
                return LsChSent;
            }
            set
            {
                LsChSent = value;
            }
        }
        public string CHNTSENT
        {
            get
            {
                return LsChNtSent;
            }
            set
            {
                LsChNtSent = value;
            }
        }
        /// <summary>
        /// MENU_ID, USER_ID and USER_CODE hold identifier values beside the filter values; they
        /// default to empty strings.
        /// </summary>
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
        public string USER_CODE
        {
            get
            {
                return LsUserCode;
            }
            set
            {
                LsUserCode = value;
            }
        }
        /// <summary>
        /// INVOICE_NO is the only integer property, so string input must be converted by the caller
        /// before assigning.
        /// </summary>
        public int INVOICE_NO
        {
            get
            {
                return Liinvoice_no;
            }
            set
            {
                Liinvoice_no = value;
            }
        }
        /// <summary>
        /// CHARGE_CODE wraps LsCharge_codes; one string holds whatever charge codes the caller
        /// passes, with no splitting here.
        /// </summary>
        public string CHARGE_CODE
        {
            get
            {
                return LsCharge_codes;
            }
            set
            {
                LsCharge_codes = value;
            }
        }

    }
