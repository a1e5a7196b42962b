/*
 * Holds a user role template's code, description, search values and property XML, and reads
 * template data through stored procedures run by WebClub.DAL.DataHelper. Each public fetch sets up
 * its SQL parameters and loads the connection string if needed. It then runs the procedure, gives
 * the returned tables fixed names and reports success as a bool, with any exception text in
 * CatchMessage. FetchTemplate also copies the role code and description from its result into the
 * object. The private helpers check those two fields for blanks and build the property list XML
 * into XML_PROPERTY_DATA.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using WebClub.CORE;

namespace WebClub.CORE.Settings
{
    public class UserRoleTemplate
    {
        #region Member Variables

        private int LiID;
		private int LiTemplateID;
		private bool LbFrozen;
		private long LlUserID;
		private string LsUserRoleCode = string.Empty;
		private string LsUserRoleDesc = string.Empty;
        private string LsCatchMsg = string.Empty;
        private string LsDateUpdated = string.Empty;
        private string LsSearchField = string.Empty;
        private string LsSearchValue = string.Empty;
        private string LsUpdatedBy = string.Empty;
        /// <summary>
        /// Filled by GeneratePropertyXML with the built &lt;Property&gt; document and read back
        /// through XML_PROPERTY_DATA.
        /// </summary>
        private string LsXmlPropertyData = string.Empty;
		private char LcFrozen = 'N';
		private string LsPropertyName = string.Empty;

        #endregion

        #region Constructor

        public UserRoleTemplate()
		{
		}

        #endregion

        #region Properties

        public int ID
		{
			get
			{
				return this.LiID;
			}
			set
			{
				this.LiID = value;
			}
		}
        public string USER_ROLE_CODE
        {
            get
            {
                return LsUserRoleCode;
            }
            set
            {
                LsUserRoleCode = value;
            }
        }
        public string USER_ROLE_DESC
        {
            get 
	        { 
		        return LsUserRoleDesc;
	        }
            set
            {
                LsUserRoleDesc = value;
            }
        }
        public string FIELD_TO_SEARCH
        {
            get
            {
                return LsSearchField;
            }
            set
            {
                LsSearchField = value;
            }
        }
        public string VALUE_TO_SEARCH
        {
            get
            {
                return LsSearchValue;
            }
            set
            {
                LsSearchValue = value;
            }
        }
		public int TEMPLATE_ID
		{
			get
			{
				return this.LiTemplateID;
			}
			set
			{
				this.LiTemplateID = value;
			}
		}
		public long USER_ID
		{
			get
			{
				return this.LlUserID;
			}
			set
			{
				this.LlUserID = value;
			}
		}
        public string UPDATED_BY
        {
            get
            {
                return LsUpdatedBy;
            }
            set
            {
                LsUpdatedBy = value;
            }
        }
        public string XML_PROPERTY_DATA
        {
            get
            {
                return LsXmlPropertyData;
            }
            set
            {
                LsXmlPropertyData = value;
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
        public char FROZEN
        {
            get
            {
                return this.LcFrozen;
            }
            set
            {
                this.LcFrozen = value;
            }
        }
        #endregion
        #region General Routines

        public bool FetchBrowserList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] myparams = new SqlParameter[2];
            myparams[0] = new SqlParameter("@brw_id", SqlDbType.Int);
            myparams[0].Value = SettingsCommon.Settings.USER_ROLE_TEMPLATE;
            myparams[1] = new SqlParameter("@property_id", SqlDbType.Int);
            try
            {
                // ConfigPath is passed on only while the shared CONNECTION_STRING is empty; once
                // it holds a value, later calls ignore ConfigPath.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "ayw_00q_00", myparams);
                // Renaming only when a table came back keeps an empty result from throwing on
                // Tables[0]; callers can then look the table up by the name BrowserList.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                }
                LbStatus = true;
            }
            catch (Exception e)
            {
                LbStatus = false;
                CatchMessage = e.Message;
            }
            return LbStatus;
        }
        public bool SearchBrowserList(string ConfigPath, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] myparams = new SqlParameter[2];
            myparams[0] = new SqlParameter("@search_code", SqlDbType.NVarChar, 10);
            myparams[0].Value = LsUserRoleCode;
            myparams[1] = new SqlParameter("@search_name", SqlDbType.NVarChar, 30);
            myparams[1].Value = LsUserRoleDesc;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "ayw_00q_13_02", myparams);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                }
                LbStatus = true;
            }
            catch (Exception e)
            {
                LbStatus = false;
                CatchMessage = e.Message;
            }
            return LbStatus;
        }
        /// <summary>
        /// Loads one template by TemplateID for UserID from ayw_00q_13_03. The first returned table
        /// is treated as the template header and the second as its property list.
        /// </summary>
        public bool FetchTemplate(string ConfigPath, int TemplateID, int UserID, ref DataSet ds, ref string CatchMessage)
		{
			bool LbStatus = false;
			SqlParameter[] myparams = new SqlParameter[2];
			myparams[0] = new SqlParameter("@template_user_role_id", SqlDbType.Int);
			myparams[0].Value = TemplateID;
			myparams[1] = new SqlParameter("@user_id", SqlDbType.BigInt);
			myparams[1].Value = UserID;
			try
			{
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
				ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "ayw_00q_13_03", myparams);
				if (ds.Tables.Count > 0)
				{
					ds.Tables[0].TableName = "UserRoleTmpl";
					ds.Tables[1].TableName = "PropertyList";
					// Each row overwrites the code and description, so with several rows the last
					// one wins; with no rows the object keeps its earlier values.
					foreach (DataRow dr in ds.Tables["UserRoleTmpl"].Rows)
					{
						LsUserRoleCode = Convert.ToString(dr["user_role_code"]);
						LsUserRoleDesc = Convert.ToString(dr["user_role_desc"]);
					}
				}
				LbStatus = true;
			}
			catch (Exception e)
			{
				LbStatus = false;
				CatchMessage = e.Message;
			}
			return LbStatus;
		}
        #endregion
        #region Private Routines

        /// <summary>
        /// Collects error codes for blank required fields: 011 for an empty or whitespace-only code
        /// and 012 for an empty description. The codes are joined by | when both checks fail, so
        /// two blank fields give 011|012.
        /// </summary>
        private bool ValidateUserRoleTemplateDetails(ref string StatusCode)
        {
            bool LbReturn = true;
            if (LsUserRoleCode.Trim() == string.Empty)
            {
                StatusCode = "011";
            }
            if (LsUserRoleDesc.Trim() == string.Empty)
            {
                if (StatusCode != string.Empty)
                {
                    StatusCode = StatusCode + "|";
                }
                StatusCode = StatusCode + "012";
            }
            // The result depends on the whole of StatusCode, so any non-empty value passed in also
            // yields false; callers are expected to pass it empty.
            if (StatusCode.Trim() != string.Empty)
            {
                LbReturn = false;
            }
            return LbReturn;
        }
        /// <summary>
        /// Builds a &lt;Property&gt; document with one &lt;Row&gt; per element of ArrObj, holding
        /// its FROZEN flag wrapped in CDATA, its ID and a 1-based row_id. The finished text is
        /// stored in LsXmlPropertyData.
        /// </summary>
        private bool GeneratePropertyXML(PropertyList[] ArrObj, ref string CatchMessage)
        {
            bool LbStatus = false;
            StringBuilder builder = new StringBuilder();
            try
            {
                builder.Append("<Property>");
                // Two entries give row_id 1 and 2, and an empty array gives just
                // <Property></Property>. A null array throws inside the try, so false is returned
                // with the message in CatchMessage.
                for (int i = 0; i < ArrObj.Length; i++)
                {
                    builder.Append("<Row>");
                    builder.Append("<freeze><![CDATA[" + ArrObj[i].FROZEN.ToString() + "]]></freeze>");
                    builder.Append("<property_id>" + ArrObj[i].ID.ToString() + "</property_id>");
                    builder.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                    builder.Append("</Row>");
                }
                builder.Append("</Property>");
                LsXmlPropertyData = builder.ToString();
                LbStatus = true;
            }
            catch (Exception e)
            {
                LbStatus = false;
                CatchMessage = e.Message;
            }
            return LbStatus;
        }
        #endregion
    }
}
