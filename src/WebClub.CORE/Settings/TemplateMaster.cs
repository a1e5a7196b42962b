/*
 * Holds one template's settings and passes them to three stored procedures: two that fetch
 * template lists and capabilities, and one that saves a template. Callers set properties first,
 * because most procedure parameters are read from fields rather than from method arguments. Each
 * method loads the shared connection string from CoreCommon if it is still empty. Each method
 * turns exceptions into a false result plus CatchMessage. The ReturnMessage argument is assigned
 * only by SaveRecord.
 */
namespace WebClub.CORE.Settings
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using WebClub.DAL;

    public class TemplateMaster
    {
        #region Variable_Declaration
        /// <summary>
        /// These number fields are exposed as properties but are not sent by any method shown here.
        /// </summary>
        int LiSeqNo;
        int LsCode;
        int LiPeriodNo;
        /// <summary>
        /// Has no initializer, so it is null until PRODUCT_ID is set.
        /// </summary>
        string Lsproduct_id;
        string LsMode = string.Empty;
        string LsPeriodicity = string.Empty;
        string LsPeriodicityDesc = string.Empty;
        string LsDesc = string.Empty;
        string LsDateUpdated = string.Empty;
        string LsMenuId = string.Empty;
        string LsTermId = string.Empty;
        string LsUserCode = string.Empty;
        string LsFreeze = "N";
        string LsXMLMapped = string.Empty;
        string Lsselect_ind = "D";
        string Lsproperty_id = string.Empty;
        string Lstemplate_id = string.Empty;
        string Lsuser_temp_prop = "T";
        string Lsdescription = "";
        string Lsgriddata = "";
        string LsModule = "";
        string Lsform = "";
        #endregion VARIABLE_DECLARATION_END

        public TemplateMaster()
        {
        }
        #region PROPERTY_DECLARATION

       
        public int SEQUENCE_NUMBER
        {
            get { return LiSeqNo; }
            set { LiSeqNo = value; }
        }

        public int PERIOD_NUMBER
        {
            get { return LiPeriodNo; }
            set { LiPeriodNo = value; }
        }

        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }

        public int CODE
        {
            get { return LsCode; }
            set { LsCode = value; }
        }

        /// <summary>
        /// Backed by LsDesc, which SaveRecord does not send; the saved description comes from
        /// DESCRIPTION.
        /// </summary>
        public string NAME
        {
            get { return LsDesc; }
            set { LsDesc = value; }
        }

        public string PERIODICITY
        {
            get { return LsPeriodicity; }
            set { LsPeriodicity = value; }
        }

        public string PERIODICITY_DESCRIPTION
        {
            get { return LsPeriodicityDesc; }
            set { LsPeriodicityDesc = value; }
        }

        public string MENU_ID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }
        public string USER_CODE
        {
            get { return LsUserCode; }
            set { LsUserCode = value; }
        }
        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }
        }
        public string TERM_ID
        {
            get { return LsTermId; }
            set { LsTermId = value; }
        }
        public string SELECT_IND
        {
            get { return Lsselect_ind; }
            set { Lsselect_ind = value; }
        }
        public string PRODUCT_ID
        {
            get { return Lsproduct_id; }
            set { Lsproduct_id = value; }
        }
        public string PROPERTY_ID
        {
            get { return Lsproperty_id; }
            set { Lsproperty_id = value; }
        }
        public string TEMPLATE_ID
        {
            get { return Lstemplate_id; }
            set { Lstemplate_id = value; }
        }
        public string USER_TEMP_PROP
        {
            get { return Lsuser_temp_prop; }
            set { Lsuser_temp_prop = value; }
        }
        public string DESCRIPTION
        {
            get { return Lsdescription; }
            set { Lsdescription = value; }
        }
        public string GRID_DATE
        {
            get { return Lsgriddata; }
            set { Lsgriddata = value; }
        }
        public string MODULE
        {
            get { return LsModule; }
            set { LsModule = value; }
        }
        public string FORM
        {
            get { return Lsform; }
            set { Lsform = value;  }
        }
        #endregion PROPERTY_DECLARATION_END
        /// <summary>
        /// Returns true whenever the procedure runs without an exception, even if it yields no
        /// table. Callers should check ds.Tables.Count before reading "TemplateList".
        /// </summary>
        public bool FetchTemplateList(String ConfigPath, String LsPropertyID, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lb_result = false;
            SqlParameter[] param = new SqlParameter[7];

            param[0] = new SqlParameter("@select_ind", SqlDbType.NChar, 1);
            param[0].Value = Lsselect_ind;
            param[1] = new SqlParameter("@product_id", SqlDbType.NChar, 4);
            param[1].Value = Lsproduct_id; 
            param[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 30);
            // An empty or null argument falls back to the PROPERTY_ID property.
            param[2].Value = string.IsNullOrEmpty(LsPropertyID) ? Lsproperty_id : LsPropertyID;
            param[3] = new SqlParameter("@griddata", SqlDbType.NVarChar, 8000);
            param[3].Value = Lsgriddata; 
            // The same product value goes out twice, as the four-character @product_id and the
            // fifteen-character @product.
            param[4] = new SqlParameter("@product", SqlDbType.NVarChar,15 );
            param[4].Value = Lsproduct_id;
            param[5] = new SqlParameter("@module", SqlDbType.NVarChar, 15);
            param[5].Value = LsModule;
            param[6] = new SqlParameter("@form", SqlDbType.NVarChar, 15);
            param[6].Value = Lsform;
            try
            {
                // The connection string is loaded from ConfigPath only while CoreCommon still
                // holds an empty string.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING,"mn50q_02", param);
                if (ds.Tables.Count > 0)
                {
                    // Renamed so callers can read the table by name; with no tables, nothing is
                    // renamed but the call still succeeds.
                    ds.Tables[0].TableName = "TemplateList";
                }
                lb_result = true;
            }
            catch (Exception Ex)
            {
                lb_result = false; CatchMessage = Ex.Message;
            }
            return lb_result;
        }
       
        /// <summary>
        /// Treeviewitems is the only value taken from the arguments. Template, property and
        /// user/template flag come from TEMPLATE_ID, PROPERTY_ID and USER_TEMP_PROP.
        /// </summary>
        public bool FetchCapabilities(String ConfigPath, String Treeviewitems, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lb_result = false;
            SqlParameter[] param = new SqlParameter[4];

            param[0] = new SqlParameter("@template_id", SqlDbType.NChar, 6);
            param[0].Value = Lstemplate_id;
            param[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            // Uses the field, unlike FetchTemplateList, so PROPERTY_ID must be set before this
            // call.
            param[1].Value = Lsproperty_id;
            param[2] = new SqlParameter("@user_temp_prop", SqlDbType.NVarChar, 1);
            param[2].Value = Lsuser_temp_prop;
            param[3] = new SqlParameter("@treeviewitems", SqlDbType.NVarChar, 8000);
            param[3].Value = Treeviewitems;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "mn50q_03_LoadDlg", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Capabilities";
                }
                // As in FetchTemplateList, success means only that no exception occurred;
                // "Capabilities" may be absent.
                lb_result = true;
            }
            catch (Exception Ex)
            {
                lb_result = false; CatchMessage = Ex.Message;
            }
            return lb_result;
        }

        /// <summary>
        /// The property comes from the argument, while user, menu, term, template and description
        /// come from properties set beforehand.
        /// </summary>
        public bool SaveRecord(String ConfigPath, String LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool IsSaved = false;
            //Prepare Parameters
            SqlParameter[] param = new SqlParameter[8];
            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;
            param[1] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
            param[1].Value = LsUserCode;
            param[2] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            param[2].Value = LsMenuId;
            param[3] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            param[3].Value = LsTermId;
            param[4] = new SqlParameter("@template_id", SqlDbType.NVarChar,50);
            param[4].Value = Lstemplate_id;
            param[5] = new SqlParameter("@template_desc", SqlDbType.NVarChar, 50);
            param[5].Value = Lsdescription;
            // Output parameters filled by the procedure and read back after ExecuteNonQuery
            // returns.
            param[6] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            param[6].Direction = ParameterDirection.Output;
            param[7] = new SqlParameter("@return_status", SqlDbType.Int);
            param[7].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                    "clb_settings_saveTemplate", param);
                // Only a returned status of exactly 1 counts as saved.
                if (Convert.ToInt32(param[7].Value) == 1)
                    IsSaved = true;
                else
                    IsSaved = false;
                // Copied regardless of status, so a failed save can still return the procedure's
                // error text.
                ReturnMessage = Convert.ToString(param[6].Value);
            }
            catch (Exception Ex)
            {
                IsSaved = false;
                CatchMessage = Ex.Message;
            }
            return IsSaved;
        }
        
    }
}
