/*
 * Reads and writes role-based menu access rights through stored procedures, with at most one
 * database call per public method. Callers set the properties first (USER_ROLE_CODE, MENU_LIST,
 * MENU_ATTRIBUTE, USER_CODE, MENU_ID), because the fetch, save and remove methods read those
 * fields instead of taking them as arguments. Each database method fills the shared
 * CoreCommon.CONNECTION_STRING from ConfigPath when it is empty, reports a thrown exception
 * through CatchMessage and signals the outcome with its bool result. Saving validates first, turns
 * the comma-separated menu list into an XML document, and then sends that XML to one procedure
 * together with the role, attribute and user.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using WebClub.DAL;

namespace WebClub.CORE.Settings
{
    public class MenuAccess
    {
         #region "Globals"
        private int LiPropertyID;
        private int LiMenuID;
        private string LsUserCode = string.Empty;
        private string LsUserRoleCode = string.Empty;
        /// <summary>
        /// Comma-separated menu ids. A value that trims to nothing fails validation, while blank
        /// entries between commas are simply skipped when the XML is built, so ", ," passes
        /// validation yet yields an XML document with no rows.
        /// </summary>
        private string LsMenuList = string.Empty;
        /// <summary>
        /// Written only by GenerateMenuRightsXML and read only by SaveMenuAccessData, so it keeps
        /// the last generated XML between calls.
        /// </summary>
        private string LsXMLMenu = string.Empty;
        private string LsUpdatedBy = string.Empty;
        private string LsMenuAttribute = string.Empty;
        private string LsCatchMsg = string.Empty;
        private string LsDateUpdated = string.Empty;
        #endregion

        #region "Properties"
        /// <summary>
        /// No method in this class reads PROPERTY_ID; every method that needs a property id takes
        /// it as an argument.
        /// </summary>
        public int PROPERTY_ID
        {
            get { return LiPropertyID; }
            set { LiPropertyID = value; }
        }
        public string USER_ROLE_CODE
        {
            get { return LsUserRoleCode; }
            set { LsUserRoleCode = value; }
        }
        public int MENU_ID
        {
            get { return LiMenuID; }
            set { LiMenuID = value; }
        }

        public string MENU_LIST
        {
            get { return LsMenuList; }
            set { LsMenuList = value; }
        }
        public string MENU_ATTRIBUTE
        {
            get { return LsMenuAttribute; }
            set { LsMenuAttribute = value; }
        }
        public string UPDATED_BY
        {
            get { return LsUpdatedBy; }
            set { LsUpdatedBy = value; }
        }
        
        public string USER_CODE
        {
            set { LsUserCode = value; }
            get { return LsUserCode; }
        }
        #endregion

        #region "Methods"
        public bool LoadRecords(string ConfigPath,string LsPropertyID,ref DataSet ds,ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] MyParams = new SqlParameter[1];

            MyParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            MyParams[0].Value = LsPropertyID;

            try
            {
                // CONNECTION_STRING is shared through CoreCommon, so ConfigPath matters only for
                // the first call that finds it empty; later calls reuse what was loaded, whatever
                // path they pass.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_menuaccess", MyParams);
                // Both the first and second result sets are renamed after only checking for one,
                // so the procedure must return at least two. With exactly one, the indexing throws
                // and the catch turns it into a false result with CatchMessage set.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables [0].TableName = "UserRole" ;
                    ds.Tables [1].TableName = "Menus";
                }

                // Success here only means no exception was thrown: a DataSet with no tables also
                // returns true.
                LbRetVal = true;

            }
            catch(Exception e)
            {
                LbRetVal = false;
                CatchMessage =  e.Message;
            }
            return LbRetVal;
        }


        public bool FetchMenuList(string ConfigPath, int PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] MyParams = new SqlParameter[1];

            // Unlike LoadRecords, this sends the property id as an int rather than nvarchar(5)
            // text.
            MyParams[0] = new SqlParameter("@property_id", SqlDbType.Int);
            MyParams[0].Value = PropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // Only the first result set is named here, so a single result set is enough for
                // this fetch to succeed.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "ayw_00q_14_04", MyParams);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Menus";
                }

                LbRetVal = true;

            }
            catch (Exception e)
            {
                LbRetVal = false;
                CatchMessage = e.Message;
            }
            return LbRetVal;
        }

        //GetUserAccessRights
        public bool FetchUserRoleAccessRights(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] MyParams = new SqlParameter[2];

            MyParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            MyParams[0].Value = LsPropertyID;

            MyParams[1]= new SqlParameter("@user_role_code" , SqlDbType.NVarChar,10);
            // The role comes from the USER_ROLE_CODE property, not from an argument, so it must be
            // set before this call; if it is not set, an empty string is sent.
            MyParams[1].Value = LsUserRoleCode ;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_assignedmenu", MyParams);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Menus";
                    ds.Tables[1].TableName = "AssignedRights";
                    
                }
                LbRetVal = true;

            }
            catch (Exception e)
            {
                LbRetVal = false;
                CatchMessage = e.Message;
            }
            return LbRetVal;
        }

        public bool FetchDashBoardMenuList(string ConfigPath, int PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] MyParams = new SqlParameter[1];

            MyParams[0] = new SqlParameter("@property_id", SqlDbType.Int);
            MyParams[0].Value = PropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // Has the same shape as FetchMenuList, but names its single result set DBMenus,
                // the same name the role dashboard fetch and both functional fetches use.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "ayw_00q_14_05", MyParams);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "DBMenus";
                }

                LbRetVal = true;

            }
            catch (Exception e)
            {
                LbRetVal = false;
                CatchMessage = e.Message;
            }
            return LbRetVal;
        }

        public bool FetchUserRoleDashboardAccessRights(string ConfigPath, int PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] MyParams = new SqlParameter[2];

            MyParams[0] = new SqlParameter("@property_id", SqlDbType.Int);
            MyParams[0].Value = PropertyID;

            MyParams[1] = new SqlParameter("@user_role_code", SqlDbType.NVarChar, 10);
            // Pairs with FetchDashBoardMenuList: it returns the same DBMenus table plus an
            // AssignedRights table for the role held in USER_ROLE_CODE, and it needs two result
            // sets for the same reason as LoadRecords.
            MyParams[1].Value = LsUserRoleCode;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "ayw_00q_14_06", MyParams);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "DBMenus";
                    ds.Tables[1].TableName = "AssignedRights";

                }
                LbRetVal = true;

            }
            catch (Exception e)
            {
                LbRetVal = false;
                CatchMessage = e.Message;
            }
            return LbRetVal;
        }

        public bool FetchFunctionalMenuList(string ConfigPath, int PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] MyParams = new SqlParameter[1];

            MyParams[0] = new SqlParameter("@property_id", SqlDbType.Int);
            MyParams[0].Value = PropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "ayw_00q_14_07", MyParams);
                if (ds.Tables.Count > 0)
                {
                    // Uses the same DBMenus table name as the dashboard fetch, so callers holding
                    // both DataSets must keep them apart themselves.
                    ds.Tables[0].TableName = "DBMenus";
                }

                LbRetVal = true;

            }
            catch (Exception e)
            {
                LbRetVal = false;
                CatchMessage = e.Message;
            }
            return LbRetVal;
        }

        public bool FetchUserRoleFunctionalAccessRights(string ConfigPath, int PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] MyParams = new SqlParameter[2];

            MyParams[0] = new SqlParameter("@property_id", SqlDbType.Int);
            MyParams[0].Value = PropertyID;

            MyParams[1] = new SqlParameter("@user_role_code", SqlDbType.NVarChar, 10);
            // As with the dashboard rights fetch, USER_ROLE_CODE must be set beforehand, and the
            // procedure must return two result sets to avoid the catch path.
            MyParams[1].Value = LsUserRoleCode;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "ayw_00q_14_08", MyParams);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "DBMenus";
                    ds.Tables[1].TableName = "AssignedRights";

                }
                LbRetVal = true;

            }
            catch (Exception e)
            {
                LbRetVal = false;
                CatchMessage = e.Message;
            }
            return LbRetVal;
        }
        
        //This method used to save menu access rights
        //are generated via xml and processed in a single SP
        public bool SaveMenuAccessData(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            // The && short-circuits. If validation fails, the XML is not rebuilt, no procedure
            // runs, ReturnMessage holds the validation codes and the result is false.
            bool LbRetVal = false;
            //Genrate Parameters
            if (ValidateRecord(ref ReturnMessage) && GenerateMenuRightsXML(ref CatchMessage))
            {
                SqlParameter[] MyParams = new SqlParameter[7];
                MyParams[0] = new SqlParameter("@user_role_code", SqlDbType.NVarChar, 10);
                MyParams[0].Value = LsUserRoleCode;

                MyParams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                MyParams[1].Value = LsPropertyID;

                MyParams[2] = new SqlParameter("@menu_attribute", SqlDbType.NChar, 1);
                MyParams[2].Value = LsMenuAttribute;

                MyParams[3] = new SqlParameter("@xml_menu_rights", SqlDbType.NText);
                // Carries the document built by GenerateMenuRightsXML just before, so the whole
                // menu list reaches the procedure in one call rather than one call per menu.
                MyParams[3].Value = LsXMLMenu;

                MyParams[4] = new SqlParameter("@user_code", SqlDbType.NVarChar, 10);
                MyParams[4].Value = LsUserCode;

                MyParams[5] = new SqlParameter("@error_code", SqlDbType.NVarChar, 10);
                MyParams[5].Direction = ParameterDirection.Output;

                MyParams[6] = new SqlParameter("@return_status", SqlDbType.Int);
                MyParams[6].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_savemenuacessdate", MyParams);
                    // Any status other than 0 counts as success here, whereas RemoveAccessRights
                    // accepts only exactly 1.
                    if (Convert.ToInt32(MyParams[6].Value) == 0)
                    {
                        LbRetVal = false;
                    }
                    else
                    {
                        LbRetVal = true;
                    }
                    // ReturnMessage is set from the error code output on both success and failure,
                    // so callers read it either way.
                    ReturnMessage = Convert.ToString(MyParams[5].Value);
                }
                catch (Exception e)
                {
                    LbRetVal = false;
                    CatchMessage = e.Message;
                }
            }
            return LbRetVal;

        }
        

        //VALIDATE RECORD
        private bool ValidateRecord(ref string ReturnMessage)
        {
            // Collects every failing check instead of stopping at the first. Example: a blank role
            // and a blank menu list give "070", then CoreCommon.STRING_DIVIDER, then "071"
            // followed by a line terminator from AppendLine. A null role or list throws from Trim,
            // and because validation runs outside any try, that exception reaches the caller.
            bool LbRetVal= true;
            System.Text.StringBuilder ReturnMsgsb = new System.Text.StringBuilder();

            if (LsUserRoleCode.Trim() == string.Empty)
            {
                LbRetVal = false;
                ReturnMsgsb.Append("070");
            }
            if (LsMenuList.Trim() == string.Empty)
            {
                LbRetVal = false;
                // The divider is added only when an earlier code is already present, so a lone
                // menu-list failure yields just "071" plus the line terminator.
                if (ReturnMsgsb.ToString().Trim() != string.Empty)
                {
                    ReturnMsgsb.Append(CoreCommon .STRING_DIVIDER);
                }
                ReturnMsgsb.AppendLine("071");
            }

            if (!LbRetVal)
            {
                ReturnMessage = ReturnMsgsb.ToString();
            }
            return LbRetVal;
        }

        //This method used to change mneu list in to xml format
        private bool GenerateMenuRightsXML(ref string CatchMessage)
        {
            // Each non-blank entry becomes a row holding the entry text as menu_id and a 1-based
            // rowid counted over kept entries only. Example: "12,,7" splits into "12", "" and "7",
            // giving rows (12, 1) and (7, 2). Entries are appended as they stand, so "12, 7" keeps
            // the space in " 7".
            bool LbRetVal = false;
            System.Text.StringBuilder RetXmlsb = new System.Text.StringBuilder();
            string[] SplitArr = LsMenuList.Split(new char[] { ',' });
            int rowid = 0;
            try
            {
                RetXmlsb.Append("<main><menu>");
                for (int i = 0; i < SplitArr.Length; i++)
                {
                    if (SplitArr[i].Trim() != string.Empty)
                    {
                        rowid += 1;
                        RetXmlsb.Append("<row>");
                        RetXmlsb.Append("<menu_id>" + SplitArr[i] + "</menu_id>");
                        RetXmlsb.Append("<rowid>" + rowid.ToString() + "</rowid>");
                        RetXmlsb.Append("</row>");
                    }
                }
                RetXmlsb.Append("</menu></main>");
                // Stored only after the whole document is built, so on an exception LsXMLMenu
                // keeps its previous value.
                LsXMLMenu = RetXmlsb.ToString();
                LbRetVal = true;

            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message.Trim();
                LbRetVal = false;
            }
            return LbRetVal ;
        }
        #endregion
        /// <summary>
        /// Reads MENU_ID, USER_ROLE_CODE and USER_CODE from the properties and, unlike the save
        /// path, runs no validation, so unset values reach the procedure as 0 or empty strings.
        /// </summary>
        public bool RemoveAccessRights(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbRetVal = false ;
            //Genrate Parameters
            SqlParameter[] MyParams = new SqlParameter[6];
            MyParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar ,5 );
            MyParams[0].Value = LsPropertyID ;

            MyParams[1]= new SqlParameter("@user_role_code", SqlDbType.NVarChar,10);
            MyParams[1].Value = LsUserRoleCode;

            MyParams[2] = new SqlParameter("@menu_id", SqlDbType.Int);
            MyParams[2].Value = LiMenuID;

            MyParams[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 10);
            MyParams[3].Value = LsUserCode;

            MyParams[4] = new SqlParameter("@error_code", SqlDbType.NVarChar, 10);
            MyParams[4].Direction = ParameterDirection.Output;

            MyParams[5] = new SqlParameter("@return_status", SqlDbType.Int);
            MyParams[5].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_removeaccessrights", MyParams);
                // Only a status of exactly 1 means success; the error code output is still copied
                // to ReturnMessage in both cases.
                if (Convert.ToInt32(MyParams[5].Value) == 1)
                {
                    LbRetVal = true;
                }
                else
                {
                    LbRetVal = false;
                }
                ReturnMessage = Convert.ToString(MyParams[4].Value);

            }
            catch (Exception e)
            {
                LbRetVal  = false;
                CatchMessage = e.Message;
            }
            return LbRetVal;
        }
    }
}
