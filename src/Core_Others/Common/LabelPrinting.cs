/*
 * Collects member search filters and fetches matching records for label printing, plus three
 * lookup tables for a property. Callers set the filter properties, which write private fields, and
 * then call LoadCardData. LoadCardData copies those fields into eighteen stored-procedure
 * parameters, sending any date filter still at its 1 January 1900 default as DBNull.
 * FetchBrowserRecordsOnLoad works on its own and names the lookup tables it fetches. Both methods
 * report success as a bool and put any exception message in CatchMessage.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Others
{
    public class LabelPrinting
    {
        #region Global Variable

        string LsXMLCarddata = string.Empty;
        string LsMailType = string.Empty;
        string LsPropertyID = string.Empty;
        string LsStartDate = string.Empty;
        string LsEndDate = string.Empty;
        #endregion

        public LabelPrinting()
        { }

        #region Class Properties

        /// <summary>
        /// Filter values read by LoadCardData; strings default to empty, so unset text filters are
        /// sent as empty strings rather than DBNull.
        /// </summary>
        string LsMemOldId = string.Empty;
        string LsMemId = string.Empty;
        string LsFname = string.Empty;
        string LsLname = string.Empty;
        string LsEmail = string.Empty;
        string LsOrg = string.Empty;
        string LsPhone = string.Empty;
        string LsMemshipType = string.Empty;
        string LsprofileType = string.Empty;
        string LsStatusID = string.Empty;
        string LsChMember = string.Empty;
        string LsChDpndnt = string.Empty;
        string LsMemName = string.Empty;
        string LsMenuId = string.Empty;
        string LsUserId = string.Empty;
        string LsChainID = string.Empty;
        string LsChkBillingAddress = string.Empty;
        string LsChkMailingAddress = string.Empty;

        /// <summary>
        /// Date filters start at 1 January 1900, the value LoadCardData treats as not set and
        /// replaces with DBNull.
        /// </summary>
        DateTime Ldtdt_from = System.Convert.ToDateTime("01Jan1900");
        DateTime Ldtdt_to = System.Convert.ToDateTime("01Jan1900");
        DateTime LdtIntFrm_dt = System.Convert.ToDateTime("01Jan1900");
        DateTime LdtIntTo_dt = System.Convert.ToDateTime("01Jan1900");
        DateTime LdtExpFrm_dt = System.Convert.ToDateTime("01Jan1900");
        DateTime LdtExpTo_dt = System.Convert.ToDateTime("01Jan1900");

        #endregion

        #region Class Properties

        public string PROPERTY_ID
        {
            get
            {
                return LsPropertyID;
            }

            set
            {
                LsPropertyID = value;
            }
        }
        public string Start_Date
        {
            get
            {
                return LsStartDate;
            }

            set
            {
                LsStartDate = value;
            }
        }
        public string End_Date
        {
            get
            {
                return LsEndDate;
            }

            set
            {
                LsEndDate = value;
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
        /// Membership type, status and profile type are each sent as parameters declared four
        /// characters long.
        /// </summary>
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
        public string ORGANISATION
        {
            get { return LsOrg; }
            set { LsOrg = value; }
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
            get
            {
                return LsChainID;
            }
            set
            {
                LsChainID = value;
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

        public string CHMEMBER
        {
            get
            {
                return LsChMember;
            }

            set
            {
                LsChMember = value;
            }
        }
        public string CHDEPENDENT
        {
            get
            {
                return LsChDpndnt;
            }

            set
            {
                LsChDpndnt = value;
            }
        }
        public DateTime FROMDT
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
        public DateTime TODT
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

        public DateTime INTFROMDT
        {
            get
            {
                return LdtIntFrm_dt;
            }
            set
            {
                LdtIntFrm_dt = value;
            }
        }
        public DateTime INTTODT
        {
            get
            {
                return LdtIntTo_dt;
            }
            set
            {
                LdtIntTo_dt = value;
            }
        }
        public DateTime EXPFROMDT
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
        public DateTime EXPTODT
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
        public string CHKBILLING_ADDRESS
        {
            get
            {
                return LsChkBillingAddress;
            }
            set
            {
                LsChkBillingAddress = value;
            }
        }
        public string CHKMAILING_ADDRESS
        {
            get
            {
                return LsChkMailingAddress;
            }
            set
            {
                LsChkMailingAddress = value;
            }
        }

        #endregion

        #region Load CardData

        /// <summary>
        /// Runs clb_others_fetchLabelPrinting with every filter field and returns true only when at
        /// least one table comes back, renamed "LabelPrinting". The property id sent is the
        /// LsPropertyID argument, which hides the field of that name, so the argument and not
        /// PROPERTY_ID decides the property. If an exception occurs before the assignment, ds keeps
        /// whatever it held before the call.
        /// </summary>
        public bool LoadCardData(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool lbnSucs = false;
            // Indexes 10 to 15 hold the three date ranges, each filled by the same
            // default-or-value rule below.
            var Lpprm = new SqlParameter[18];
            Lpprm[0] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
            Lpprm[0].Value = LsMemId;
            Lpprm[1] = new SqlParameter("@name", SqlDbType.NVarChar, 50);
            Lpprm[1].Value = LsMemName;
            Lpprm[2] = new SqlParameter("@org", SqlDbType.NChar, 50);
            Lpprm[2].Value = LsOrg;
            Lpprm[3] = new SqlParameter("@membershiptype", SqlDbType.NVarChar, 4);
            Lpprm[3].Value = LsMemshipType;
            Lpprm[4] = new SqlParameter("@statusid", SqlDbType.NVarChar, 4);
            Lpprm[4].Value = LsStatusID;
            Lpprm[5] = new SqlParameter("@profiletype", SqlDbType.NVarChar, 4);
            Lpprm[5].Value = LsprofileType;
            // Declared five characters, matching the @property_id parameter of
            // FetchBrowserRecordsOnLoad.
            Lpprm[6] = new SqlParameter("@propertyid", SqlDbType.NVarChar, 5);
            Lpprm[6].Value = LsPropertyID;
            Lpprm[7] = new SqlParameter("@server_name", SqlDbType.NVarChar, 40);
            Lpprm[7].Value = LsChainID;
            Lpprm[8] = new SqlParameter("@ChMember", SqlDbType.NVarChar, 1);
            Lpprm[8].Value = LsChMember;
            Lpprm[9] = new SqlParameter("@Chdepndnt", SqlDbType.NVarChar, 1);
            Lpprm[9].Value = LsChDpndnt;
            Lpprm[10] = new SqlParameter("@P_joiningfrom", SqlDbType.DateTime);
            // The field is compared with the 1 January 1900 default, and only a changed date is
            // sent. For example, a FROMDT left untouched goes as DBNull, while one set to any
            // other day goes as that DateTime.
            if (Ldtdt_from == System.Convert.ToDateTime("01 Jan 1900"))
            {
                Lpprm[10].Value = DBNull.Value;
            }
            else
            {
                Lpprm[10].Value = Ldtdt_from;
            }
            Lpprm[11] = new SqlParameter("@P_joiningto", SqlDbType.DateTime);
            if (Ldtdt_to == System.Convert.ToDateTime("01 Jan 1900"))
            {
                Lpprm[11].Value = DBNull.Value;
            }
            else
            {
                Lpprm[11].Value = Ldtdt_to;
            }
            Lpprm[12] = new SqlParameter("@P_expiryfrom", SqlDbType.DateTime);
            if (LdtExpFrm_dt == System.Convert.ToDateTime("01 Jan 1900"))
            {
                Lpprm[12].Value = DBNull.Value;
            }
            else
            {
                Lpprm[12].Value = LdtExpFrm_dt;
            }
            Lpprm[13] = new SqlParameter("@P_expiryto", SqlDbType.DateTime);
            if (LdtExpTo_dt == System.Convert.ToDateTime("01 Jan 1900"))
            {
                Lpprm[13].Value = DBNull.Value;
            }
            else
            {
                Lpprm[13].Value = LdtExpTo_dt;
            }
            Lpprm[14] = new SqlParameter("@P_inactivefrom", SqlDbType.DateTime);
            if (LdtIntFrm_dt == System.Convert.ToDateTime("01 Jan 1900"))
            {
                Lpprm[14].Value = DBNull.Value;
            }
            else
            {
                Lpprm[14].Value = LdtIntFrm_dt;
            }
            Lpprm[15] = new SqlParameter("@P_inactiveto", SqlDbType.DateTime);
            if (LdtIntTo_dt == System.Convert.ToDateTime("01 Jan 1900"))
            {
                Lpprm[15].Value = DBNull.Value;
            }
            else
            {
                Lpprm[15].Value = LdtIntTo_dt;
            }
            Lpprm[16] = new SqlParameter("@chk_billing_add", SqlDbType.NChar, 1);
            Lpprm[16].Value = LsChkBillingAddress;
            Lpprm[17] = new SqlParameter("@chk_mailing_add", SqlDbType.NChar, 1);
            Lpprm[17].Value = LsChkMailingAddress;
            try
            {
                // Loads the shared connection string from ConfigPath only while it is still empty;
                // later calls reuse it.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_others_fetchLabelPrinting", Lpprm);
                // Only the first table is renamed; any further tables keep their default names.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "LabelPrinting";
                    lbnSucs = true;
                }
                else
                {
                    lbnSucs = false;
                }
            }
            catch (Exception ex)
            {
                lbnSucs = false;
                // Only the message is kept for the caller; the exception object itself is not
                // passed on.
                CatchMessage = ex.Message;
            }
            return lbnSucs;
        }

        /// <summary>
        /// Fetches lookup tables for one property through clb_members_applicationbrwonload. It
        /// returns true even when no table comes back, in which case nothing is renamed.
        /// </summary>
        public bool FetchBrowserRecordsOnLoad(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool lbnSucs = false;
            var Lpprm = new SqlParameter[1];
            Lpprm[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Lpprm[0].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // Unlike LoadCardData, this call passes CommandType.StoredProcedure explicitly.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_members_applicationbrwonload", Lpprm);
                if (ds.Tables.Count > 0)
                {
                    // Names are positional: the first table becomes profiletype, the second
                    // Membershiptype and the third Status. With only one or two tables, naming a
                    // missing one throws, the message goes to CatchMessage and false is returned.
                    ds.Tables[0].TableName = "profiletype";
                    ds.Tables[1].TableName = "Membershiptype";
                    ds.Tables[2].TableName = "Status";
                }
                lbnSucs = true;
            }
            catch (Exception ex)
            {
                lbnSucs = false;
                CatchMessage = ex.Message;
            }
            return lbnSucs;
        }
        #endregion
    }
}
