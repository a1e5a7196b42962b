/*
 * Holds the settings for one member category record and moves it to and from the database through
 * named procedures. It uses CoreCommon.CONNECTION_STRING, which is loaded from ConfigPath only
 * while empty. FetchBrowserList returns the whole list as a table named BrowserList. LoadRecord
 * fetches one record by ID and copies its code, description and freeze flag into the object's
 * fields. SaveRecord sends the object's fields once ValidateRecord has passed the code and
 * description, and on success stores the code in ID. Results come back as a bool plus ref strings
 * for message codes and exception text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace WebClub.CORE.Settings
{
    public class Periodicity
    {
        string LiID = "";
        string LsCode = string.Empty;
        string LsDesc = string.Empty;
        /// <summary>
        /// LsDepc and the dependents, voting, nomination and guest flags are sent by SaveRecord as
        /// NChar(1) parameters.
        /// </summary>
        string LsDepc = string.Empty;
        string LsCreditAllowed = string.Empty;
        string Lsvoting_allowed = string.Empty;
        string LsDepAllowed = string.Empty;
        string LsNomination_allowed = string.Empty;
        string Lsguest_allowed = string.Empty;
        string Lsdiscounttemplate = "";

        string LsDateUpdated = string.Empty;
        string LlUserId = "";
        /// <summary>
        /// Defaults to "N", so a new object saves with that freeze value unless a caller or
        /// LoadRecord changes it.
        /// </summary>
        string LsFreeze = "N";

        /// <summary>
        /// NO_OF_GUEST_ALLOWED, ADULT_CHARGE and CHILD_CHARGE are held on the object but are not
        /// among the values SaveRecord sends or LoadRecord fills.
        /// </summary>
        int Lino_guests_allowed;
        int Lidefault_life_months;
        int Lidefault_life_years;
        long Liadult_charge;
        long Llchild_charge;
        float Lfsharing_perc;
        long Llallowed_no_members;
        int Licorp_profile_id;
        int LiMenuId = 0;
        int LiLinkedStatID = 0;

        public Periodicity() { }
        
        public string ID
        {
            get { return LiID; }
            set { LiID = value; }
        }

        public string MEMBER_CATEGORY_ID
        {
            get { return LsCode; }
            set { LsCode = value; }
        }
        public string DESCRIPTION
        {
            get { return LsDesc; }
            set { LsDesc = value; }
        }
        public string DEP_CATEGOTY
        {
            get { return LsDepc; }
            set { LsDepc = value; }
        }
        public string CREDIT_ALLOWED
        {
            get { return LsCreditAllowed; }
            set { LsCreditAllowed = value; }
        }
        public string DEP_ALLOWED
        {
            get { return LsDepAllowed; }
            set { LsDepAllowed = value; }
        }
        public string DISCOUNT_TEMPLATE
        {
            get { return Lsdiscounttemplate; }
            set { Lsdiscounttemplate = value; }
        }
        public float SHARING_PERC
        {
            get { return Lfsharing_perc; }
            set { Lfsharing_perc = value; }
        }
        public long ALLOWED_NO_MEMBERS
        {
            get { return Llallowed_no_members; }
            set { Llallowed_no_members = value; }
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
        public int DEFAULT_LIFE_YEARS
        {
            get { return Lidefault_life_years; }
            set { Lidefault_life_years = value; }
        }
        public long ADULT_CHARGE
        {
            get { return Liadult_charge; }
            set { Liadult_charge = value; }
        }
        public long CHILD_CHARGE
        {
            get { return Llchild_charge; }
            set { Llchild_charge = value; }
        }
        
        public int MENU_ID
        {
            get { return LiMenuId; }
            set { LiMenuId = value; }
        }
        public string USER_ID
        {
            get { return LlUserId; }
            set { LlUserId = value; }
        }
        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }
        }
        #region Browser & Load
        /// <summary>
        /// Calls the list procedure with no parameters, so PropertyID does not narrow the result
        /// here, and ReturnMessage is left untouched. Returns true even if no tables come back, in
        /// which case no table is named.
        /// </summary>
        public bool FetchBrowserList(string ConfigPath, string PropertyID, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRet = false;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchperiodicity");
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                }
                lbRet = true;
            }
            catch (Exception e)
            {
                lbRet = false;
                CatchMessage = e.Message;
            }
            return lbRet;
        }
        /// <summary>
        /// Copies title_code, title_description and freeze, trimmed, from each row of the first
        /// table into the object. With several rows the last one wins; with none, the fields keep
        /// their previous values. Convert.ToString turns a DBNull column into an empty string. No
        /// other fields are loaded.
        /// </summary>
        public bool LoadRecord(string ConfigPath, string PropertyID, string ID, ref DataSet ds, ref string CatchMessage)
        {
            bool lbRet = false;
            SqlParameter[] lsqlParamArr = new SqlParameter[2];
            lsqlParamArr[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 10);
            lsqlParamArr[0].Value = PropertyID;
            // @record_id is declared with a size of four characters.
            lsqlParamArr[1] = new SqlParameter("@record_id", SqlDbType.NVarChar, 4);
            lsqlParamArr[1].Value = ID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchmemberCategoryDlg", lsqlParamArr);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "LinkStatusList";
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        LsCode = Convert.ToString(dr["title_code"]).Trim();
                        LsDesc = Convert.ToString(dr["title_description"]).Trim();
                    
                        LsFreeze = Convert.ToString(dr["freeze"]).Trim();
                    }
                }
                lbRet = true;
            }
            catch (Exception e)
            {
                lbRet = false;
                CatchMessage = e.Message;
            }
            return lbRet;
        }
        #endregion

        #region Save
        public bool SaveRecord(string ConfigPath, string PropertyID, string id, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRet = false;

            SqlParameter[] lsqlParamArr = new SqlParameter[21];
            lsqlParamArr[0] = new SqlParameter("@member_category_id", SqlDbType.NVarChar, 10);
            lsqlParamArr[0].Value = LsCode;
            lsqlParamArr[1] = new SqlParameter("@member_category_desc", SqlDbType.NVarChar, 30);
            lsqlParamArr[1].Value = LsDesc;
            lsqlParamArr[2] = new SqlParameter("@dependent_category", SqlDbType.NChar, 1);
            lsqlParamArr[2].Value = LsDepc;
            lsqlParamArr[3] = new SqlParameter("@credit_allowed", SqlDbType.Money);
            lsqlParamArr[3].Value = LsCreditAllowed;
            lsqlParamArr[4] = new SqlParameter("@dependents_allowed", SqlDbType.NChar, 1);
            lsqlParamArr[4].Value = LsDepAllowed;
            lsqlParamArr[5] = new SqlParameter("@discount_template", SqlDbType.NChar, 10);
            lsqlParamArr[5].Value = Lsdiscounttemplate;
            lsqlParamArr[6] = new SqlParameter("@sharing_perc", SqlDbType.Float,6);
            lsqlParamArr[6].Value = Lfsharing_perc;
            lsqlParamArr[7] = new SqlParameter("@allowed_no_members", SqlDbType.TinyInt);
            lsqlParamArr[7].Value = Llallowed_no_members;
            lsqlParamArr[8] = new SqlParameter("@corp_profile_id", SqlDbType.Int);
            lsqlParamArr[8].Value = Licorp_profile_id;
            lsqlParamArr[9] = new SqlParameter("@voting_allowed", SqlDbType.NChar, 1);
            lsqlParamArr[9].Value = Lsvoting_allowed;
            lsqlParamArr[10] = new SqlParameter("@nomination_allowed", SqlDbType.NChar, 1);
            lsqlParamArr[10].Value = LsNomination_allowed;
            lsqlParamArr[11] = new SqlParameter("@guest_allowed", SqlDbType.NChar, 1);
            lsqlParamArr[11].Value = Lsguest_allowed;
            lsqlParamArr[12] = new SqlParameter("@default_life_months", SqlDbType.Int);
            lsqlParamArr[12].Value = Lidefault_life_months;
            lsqlParamArr[13] = new SqlParameter("@default_life_years", SqlDbType.Int);
            lsqlParamArr[13].Value = Lidefault_life_years;
            lsqlParamArr[14] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lsqlParamArr[14].Value = PropertyID;
            lsqlParamArr[15] = new SqlParameter("@freeze", SqlDbType.NChar, 1);
            lsqlParamArr[15].Value = LsFreeze;
            lsqlParamArr[16] = new SqlParameter("@user_code", SqlDbType.NVarChar, 10);
            lsqlParamArr[16].Value = LlUserId;
            lsqlParamArr[17] = new SqlParameter("@menu_id", SqlDbType.Int);
            lsqlParamArr[17].Value = LiMenuId;

            // @id carries the id argument, separate from the category code sent in
            // @member_category_id.
            lsqlParamArr[18] = new SqlParameter("@id", SqlDbType.NVarChar, 4);
            lsqlParamArr[18].Value = id;

            lsqlParamArr[19] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            lsqlParamArr[19].Direction = ParameterDirection.Output;
            lsqlParamArr[20] = new SqlParameter("@return_status", SqlDbType.Int);
            lsqlParamArr[20].Direction = ParameterDirection.Output;
            try
            {
                // Validation runs inside the try, so a null code or description set through the
                // properties ends up in CatchMessage instead of escaping.
                if (ValidateRecord(ref ReturnMessage))
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    // The procedure reports through the two output parameters read just below, not
                    // through a return value.
                    WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_savemembercategorysdlg", lsqlParamArr);
                    if (Convert.ToInt32(lsqlParamArr[20].Value) == 1)
                    {
                        lbRet = true;
                        // @member_category_id is an input parameter, so its Value is still LsCode;
                        // after a successful save, ID therefore equals MEMBER_CATEGORY_ID.
                        LiID = Convert.ToString(lsqlParamArr[0].Value);
                    }
                    else
                    {
                        lbRet = false;
                    }
                    ReturnMessage = Convert.ToString(lsqlParamArr[19].Value);
                }
                else
                {
                    lbRet = false;
                }
            }
            catch (Exception e)
            {
                lbRet = false;
                CatchMessage = e.Message;
            }
            return lbRet;
        }
        /// <summary>
        /// Checks code and description after trimming, so whitespace-only values fail as empty, and
        /// collects one code per failure joined by CoreCommon.STRING_DIVIDER. For example, both
        /// blank gives "011", the divider, then "318", while only a blank description gives "318".
        /// ReturnMessage is written only on failure.
        /// </summary>
        private bool ValidateRecord(ref string ReturnMessage)
        {
            bool lbRet = true;
            StringBuilder lsbMsg = new StringBuilder();
            if (LsCode.Trim() == string.Empty)
            {
                lbRet = false;
                lsbMsg.Append("011");
            }
            if ((LsDesc.Trim() == string.Empty))
            {
                lbRet = false;
                // The divider is added only when an earlier code is already present, so a single
                // failure has no leading separator.
                if (lsbMsg.ToString().Trim() != string.Empty)
                {
                    lsbMsg.Append(CoreCommon.STRING_DIVIDER);
                }
                lsbMsg.Append("318");
            }
            if (!lbRet)
            {
                ReturnMessage = lsbMsg.ToString();
            }
            return lbRet;
        }
        #endregion
    }
}
