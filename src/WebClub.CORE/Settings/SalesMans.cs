/*
 * Loads and saves salesman settings for a property through two stored procedures. LoadSalesMan
 * sends the property id and the instance's terminal id to clb_setting_fetchSalesMan and renames
 * the first result table to SalesMan. SaveRecord first has GenerateXML turn an array of
 * SalesMansList rows into one XML string, which is kept in an instance field. It then sends that
 * XML with the user, menu and terminal values to clb_settings_saveSalesMan and reads back two
 * output parameters. The instance properties must be set before either call, and both methods
 * report caught exceptions through a ref message and a false return.
 */
#region USING DIRECTIVES

using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Security;
using WebClub.DAL;
using System.Data.SqlClient;

#endregion USING DIRECTIVES

namespace WebClub.CORE.Settings
{
    /// <summary>
    /// Instance fields carry the caller's context into the stored procedure parameters, so set
    /// MENU_ID, USER_CODE and TERM_ID before calling LoadSalesMan or SaveRecord.
    /// </summary>
    public class SalesMans
    {
        private string LsMenuId = string.Empty;
        private string LsUserCode = string.Empty;
        /// <summary>
        /// Defaults to "N" when the caller never sets FREEZE.
        /// </summary>
        private string LsFreeze = "N";
        /// <summary>
        /// Written by GenerateXML and read by SaveRecord right after it, so the XML passes between
        /// the two methods through this field on the same instance.
        /// </summary>
        private string LsXMLSalesMan = string.Empty;
        private string LsTermId = string.Empty;

        public SalesMans()
        {

        }

        #region PROPERTY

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
        #endregion PROPERTY

        #region LoadSalesMan

        /// <summary>
        /// Replaces ds with the procedure's result and returns true only when that result holds at
        /// least one table. On an exception it returns false and puts the exception text in
        /// CatchMessage, and ds keeps whatever it held before the call.
        /// </summary>
        public bool LoadSalesMan(String ConfigPath, String LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool lbo_Load = false;

            //Prepare Parameters
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;
            param[1] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            // Taken from the instance, so an unset TERM_ID is sent as an empty string.
            param[1].Value = LsTermId;

            try
            {
                // The connection setting is loaded from ConfigPath only while
                // CoreCommon.CONNECTION_STRING is still empty, and later calls reuse the stored
                // value.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_setting_fetchSalesMan",
                    param);

                if (ds.Tables.Count > 0)
                {
                    // Callers can find the rows under the name SalesMan, while any further tables
                    // keep their default names.
                    ds.Tables[0].TableName = "SalesMan";
                    lbo_Load = true;
                }
                else
                    lbo_Load = false;
            }
            catch (Exception Ex)
            {
                lbo_Load = false;
                CatchMessage = Ex.Message;
            }

            return lbo_Load;
        }

        #endregion LoadSalesMan

        #region SaveRecord

        public bool SaveRecord(String ConfigPath, String LsPropertyID, SalesMansList[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
        {
            bool IsSaved = false;

            if (GenerateXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                //Prepare Parameters
                SqlParameter[] param = new SqlParameter[7];
                param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                param[0].Value = LsPropertyID;
                param[1] = new SqlParameter("@xml_SalesMan", SqlDbType.NText);

                // An empty array yields an empty string, which goes to the procedure as NULL. An
                // array whose rows all lack a code still sends the bare
                // <main><SalesMan></SalesMan></main> wrapper.
                if (LsXMLSalesMan.Trim() != "")
                    param[1].Value = LsXMLSalesMan;
                else
                    param[1].Value = System.DBNull.Value;

                param[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                param[2].Value = LsUserCode;
                param[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                param[3].Value = LsMenuId;
                param[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                param[4].Value = LsTermId;
                // This and @return_status are output parameters that the procedure fills in and
                // that are read only after it returns.
                param[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                param[5].Direction = ParameterDirection.Output;
                param[6] = new SqlParameter("@return_status", SqlDbType.Int);
                param[6].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }

                    WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                        "clb_settings_saveSalesMan", param);

                    // A status of 1 means saved, and any other number means not saved.
                    if (Convert.ToInt32(param[6].Value) == 1)
                        IsSaved = true;
                    else
                        IsSaved = false;
                    ReturnMessage = Convert.ToString(param[5].Value);
                }
                catch (Exception Ex)
                {
                    IsSaved = false;
                    CatchMessage = Ex.Message;
                }
            }
            else
            {
                IsSaved = false;
            }
            return IsSaved;
        }

        /// <summary>
        /// Builds one &lt;row&gt; inside &lt;main&gt;&lt;SalesMan&gt; for each entry with a
        /// non-empty CODE. Each text value is passed through SecurityElement.Escape, so characters
        /// such as &lt; or &amp; become XML entities. A null array or element makes it return false
        /// with CatchMessage set.
        /// </summary>
        private bool GenerateXML(SalesMansList[] ArrObj, ref string CatchMessage, ref string ReturnMessage)
        {
            bool b_Generate = false;
            bool b_result = true;
            StringBuilder _sb = new StringBuilder();
            StringBuilder _sbmessage = new StringBuilder();

            try
            {
                if (ArrObj.Length != 0)
                {
                    _sb.Append("<main><SalesMan>");

                    for (int i = 0; i < ArrObj.Length; i++)
                    {
                        // Rows with an empty code are left out, but row_id still counts array
                        // positions. For codes ["", "S01"], the only row written has row_id 2.
                        if (ArrObj[i].CODE != "")
                        {
                            _sb.Append("<row>");
                            _sb.Append("<salesman_id>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].CODE)) + "</salesman_id>");
                            _sb.Append("<salesman_name>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].DESC)) + "</salesman_name>");
                            _sb.Append("<salesman_email>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].EMAIL)) + "</salesman_email>");
                            _sb.Append("<salesman_contact_no>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].PHONE)) + "</salesman_contact_no>");
                            _sb.Append("<default_property>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].PROPERTY)) + "</default_property>");
                            // The row's FREEZE value is written under the name del_flag.
                            _sb.Append("<del_flag>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].FREEZE)) + "</del_flag>");
                            _sb.Append("<mode>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].MODE)) + "</mode>");
                            _sb.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                            _sb.Append("</row>");
                        }
                    }
                    _sb.Append("</SalesMan></main>");
                }

                // This is stored even for an empty array, which resets any XML from an earlier
                // call to an empty string.
                LsXMLSalesMan = _sb.ToString();
                b_Generate = true;

                if (_sbmessage.ToString().Trim() != string.Empty)
                {
                    b_Generate = false;
                    ReturnMessage = _sbmessage.ToString().Trim();
                }

                if (!b_result)
                {
                    b_Generate = false;
                }
            }
            catch (Exception Ex)
            {
                CatchMessage = Ex.Message;
                b_Generate = false;
            }
            return b_Generate;
        }


        #endregion SaveRecord
    }

    /// <summary>
    /// Holds one salesman row as passed to SaveRecord, and each property becomes one XML element:
    /// DESC becomes salesman_name, PROPERTY becomes default_property and FREEZE becomes del_flag.
    /// </summary>
    public class SalesMansList
    {
        private string LsCode = string.Empty;
        private string LsDesc = string.Empty;
        private string LsFreeze = string.Empty;
        private string LsMode = string.Empty;
        private string LsEmail = string.Empty;
        private string LsPhone = string.Empty;
        private string LsDProperty = string.Empty;

        public SalesMansList()
        {

        }

        #region PROPERTY

        public string CODE
        {
            get { return LsCode; }
            set { LsCode = value; }
        }

        public string DESC
        {
            get { return LsDesc; }
            set { LsDesc = value; }
        }

        public string EMAIL
        {
            get { return LsEmail; }
            set { LsEmail = value; }
        }

        public string PHONE
        {
            get { return LsPhone; }
            set { LsPhone = value; }
        }

        public string PROPERTY
        {
            get { return LsDProperty; }
            set { LsDProperty = value; }
        }

        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }
        }

        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }

        #endregion PROPERTY
    }
}
