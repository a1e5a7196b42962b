/*
 * Reads and saves settings parameters through named procedures called via WebClub.DAL.DataHelper
 * on CoreCommon.CONNECTION_STRING. Each call loads that connection string from ConfigPath only
 * while it is still empty. FetchParameters returns a DataSet whose first three tables it names
 * Parameters, FeeDist and ParamDesc. SaveRecord first turns an array of ParameterList rows into
 * XML through GenerateParamXML and keeps the XML in a field. It then sends the XML with the user,
 * menu and terminal values set on the object. Both public methods report through a bool plus ref
 * strings: ReturnMessage for codes and CatchMessage for exception text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace WebClub.CORE.Settings
{
    public class Parameters
    {
        string LsXML = string.Empty;
        string LsMenuId = string.Empty;
        string LsUserCode = "";
        string LsTermId = string.Empty;

        public Parameters() { }
        public string USER_CODE
        {
            get { return LsUserCode; }
            set { LsUserCode = value; }
        }
        public string MENU_ID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }
        public string TERM_ID
        {
            get { return LsTermId; }
            set { LsTermId = value; }
        }
        public bool FetchParameters(string ConfigPath, string PropertyID, string LsUserCode, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRet = false;
            SqlParameter[] lsqlParamArr = new SqlParameter[3];
            lsqlParamArr[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lsqlParamArr[0].Value = PropertyID;

            lsqlParamArr[1] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            lsqlParamArr[1].Value = LsTermId;

            lsqlParamArr[2] = new SqlParameter("@userid", SqlDbType.NVarChar, 6);
            lsqlParamArr[2].Value = LsUserCode;

            try
            {
                // Loads the shared connection string on first use only; later calls reuse whatever
                // is already stored.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchParameters", lsqlParamArr);

                // When any tables come back, the code expects at least three. With only one or
                // two, indexing Tables[1] or Tables[2] throws, and the method returns false with
                // the exception text. With zero tables the renaming is skipped and the method
                // still returns true.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Parameters";
                    ds.Tables[1].TableName = "FeeDist";
                    ds.Tables[2].TableName = "ParamDesc";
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
        public bool SaveRecord(string ConfigPath, string PropertyID, ParameterList[] ArgParamObj, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRet = false;
            try
            {
                // This must run before the parameters are filled, because it sets LsXML, which is
                // read into @xml_values below.
                if (GenerateParamXML(ArgParamObj, ref CatchMessage, ref ReturnMessage))
                {
                    SqlParameter[] lsqlParamArr = new SqlParameter[7];
                    lsqlParamArr[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 10);
                    lsqlParamArr[0].Value = PropertyID;

                    lsqlParamArr[1] = new SqlParameter("@xml_values", SqlDbType.NText);
                    lsqlParamArr[1].Value = LsXML;

                    // Here LsUserCode is the field behind USER_CODE, since this method has no
                    // parameter of that name.
                    lsqlParamArr[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                    lsqlParamArr[2].Value = LsUserCode;

                    lsqlParamArr[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                    lsqlParamArr[3].Value = LsMenuId;

                    lsqlParamArr[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                    lsqlParamArr[4].Value = LsTermId;

                    lsqlParamArr[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    lsqlParamArr[5].Direction = ParameterDirection.Output;

                    lsqlParamArr[6] = new SqlParameter("@return_status", SqlDbType.Int);
                    lsqlParamArr[6].Direction = ParameterDirection.Output;

                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveParameters", lsqlParamArr);

                    // Any status other than 1, including 0, counts as failure.
                    if (Convert.ToInt32(lsqlParamArr[6].Value) == 1)
                    {
                        lbRet = true;
                    }
                    else
                    {
                        lbRet = false;
                    }
                    ReturnMessage = Convert.ToString(lsqlParamArr[5].Value);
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
        #region XML Generation
        /// <summary>
        /// Wraps each row's four properties in CDATA sections so markup characters in values pass
        /// as text, and numbers rows from 1 in row_id. For example, two entries give row_id 1 and 2
        /// inside main/parameters. An empty array leaves LsXML unchanged, sets ReturnMessage to
        /// "144" and returns false. A null array throws on Length, and the error is reported
        /// through CatchMessage.
        /// </summary>
        private bool GenerateParamXML(ParameterList[] ArgParamObj, ref string CatchMessage, ref string ReturnMessage)
        {
            bool lbRet = false;
            StringBuilder lsbXML = new StringBuilder();
            try
            {
                if (ArgParamObj.Length != 0)
                {
                    lsbXML.Append("<main><parameters>");
                    for (int liCount = 0; liCount < ArgParamObj.Length; liCount++)
                    {
                        lsbXML.Append("<row>");
                        lsbXML.Append("<control_code><![CDATA[" + Convert.ToString(ArgParamObj[liCount].CONTROL_CODE) + "]]></control_code>");
                        lsbXML.Append("<control_value><![CDATA[" + Convert.ToString(ArgParamObj[liCount].CONTROL_VALUE) + "]]></control_value>");
                        lsbXML.Append("<data_type><![CDATA[" + Convert.ToString(ArgParamObj[liCount].DATA_TYPE) + "]]></data_type>");
                        lsbXML.Append("<info><![CDATA[" + Convert.ToString(ArgParamObj[liCount].INFO) + "]]></info>");
                        lsbXML.Append("<row_id>" + Convert.ToString(liCount + 1) + "</row_id>");
                        lsbXML.Append("</row>");
                    }
                    lsbXML.Append("</parameters></main>");
                    LsXML = lsbXML.ToString();
                    lbRet = true;
                }
                else
                {
                    lbRet = false;
                    ReturnMessage = "144";
                }
            }
            catch (Exception e)
            {
                CatchMessage = e.Message;
                lbRet = false;
            }
            return lbRet;
        }

        #endregion
    }
    /// <summary>
    /// One row of the XML built by GenerateParamXML: a control code, value, data type and info
    /// text, all strings starting empty.
    /// </summary>
    public class ParameterList
    {
        string LsControlCode = string.Empty;
        string LsControlvalue = string.Empty;
        string LsDataType = string.Empty;
        string LsInfo = string.Empty;

        public ParameterList() { }
        public string CONTROL_CODE
        {
            get { return LsControlCode; }
            set { LsControlCode = value; }
        }
        public string CONTROL_VALUE
        {
            get { return LsControlvalue; }
            set { LsControlvalue = value; }
        }
        public string DATA_TYPE
        {
            get { return LsDataType; }
            set { LsDataType = value; }
        }
        public string INFO
        {
            get { return LsInfo; }
            set { LsInfo = value; }
        }
    }
}
