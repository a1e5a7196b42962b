/*
 * Wraps three stored-procedure lookups for a submenu, a mini dashboard and a product list. Each
 * one returns a DataSet through a ref argument and reports success as a bool. Callers set USER_ID,
 * MENU_ID and TERM_ID first, because the fetch methods read those fields instead of taking them as
 * arguments. Before querying, each method loads the CoreCommon connection string from ConfigPath
 * if it is still empty, so later calls reuse whatever was loaded first. Exceptions are caught, and
 * their message goes into CatchMessage rather than being thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;
using System.Security.Cryptography;

namespace WebClub.CORE.Menu
{
    public class MenuAccess
    {
        private string LsUserID = string.Empty;
        private string LsMenuid = string.Empty;
        private string LsTermId = string.Empty;
        private string LsProperty_id = string.Empty;

        public MenuAccess()
        {
        }

        public string USER_ID
        {
            get { return LsUserID; }
            set { LsUserID = value; }
        }

        public string MENU_ID
        {
            get { return LsMenuid; }
            set { LsMenuid = value; }
        }

        public string TERM_ID
        {
            get { return LsTermId; }
            set { LsTermId = value; }
        }
        public string PROPERTY_ID
        {
            get { return LsProperty_id; }
            set { LsProperty_id = value; }
        }

        public bool FetchSubMenu(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool returnvalue = false;
            SqlParameter[] clsParam = { new SqlParameter("@module_id", SqlDbType.NVarChar, 4),
                                      new SqlParameter("@property_id",SqlDbType.NVarChar,5),
                                      new SqlParameter("@user_code", SqlDbType.NVarChar, 4),
                                      new SqlParameter("@term_id", SqlDbType.NVarChar, 50)};
            clsParam[0].Value = LsMenuid;
            clsParam[1].Value = PropertyID;
            clsParam[2].Value = LsUserID;
            clsParam[3].Value = LsTermId;
            try
            {
                // The connection string is loaded only when it is empty, so once it is set, a
                // different ConfigPath passed here has no effect.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.
                       ExecuteDataset(CoreCommon.CONNECTION_STRING,
                       "clb_fetchsubmenu", clsParam);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "SubMenu";
                }
                returnvalue = true;
            }
            catch (Exception e)
            {
                // If the query throws, ds keeps whatever the caller passed in, because the
                // assignment above never completed.
                returnvalue = false;
                CatchMessage = e.Message;
            }
            return returnvalue;
        }

        /// <summary>
        /// Unlike the other two methods, this one takes the user as an argument instead of reading
        /// USER_ID, and allows up to 50 characters for it. The first result table is renamed
        /// DBData.
        /// </summary>
        public bool FetchMiniDashboard(string ConfigPath, string PropertyID, string UserID, ref DataSet ds, ref string CatchMessage)
        {
            bool returnvalue = false;
            SqlParameter[] clsParam = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5), 
                                        new SqlParameter("@user_id", SqlDbType.NVarChar, 50)}; 
            clsParam[0].Value = PropertyID;
            clsParam[1].Value = UserID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.
                       ExecuteDataset(CoreCommon.CONNECTION_STRING,
                       "clb_fetchminidashboard", clsParam);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "DBData";
                }
                returnvalue = true;
            }
            catch (Exception e)
            {
                returnvalue = false;
                CatchMessage = e.Message;
            }
            return returnvalue;
        }

        /// <summary>
        /// Reads only USER_ID from the instance. The property parameter here allows 50 characters,
        /// whereas FetchSubMenu allows 5. The first table becomes ProductList.
        /// </summary>
        public bool FetchProductList(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool returnvalue = false;
            SqlParameter[] clsParam = { new SqlParameter("@user_code", SqlDbType.NVarChar, 4),
                                      new SqlParameter("@property_id",SqlDbType.NVarChar,50)};
            clsParam[0].Value = LsUserID;
            clsParam[1].Value = PropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.
                       ExecuteDataset(CoreCommon.CONNECTION_STRING,
                       "clb_fetchproductlist", clsParam);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "ProductList";
                }
                returnvalue = true;
            }
            catch (Exception e)
            {
                returnvalue = false;
                CatchMessage = e.Message;
            }
            return returnvalue;
        }
    }
}
