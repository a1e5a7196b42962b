/*
 * Loads, saves and imports account heads for a property through SQL Server procedures, using the
 * menu, user and terminal values held in the instance properties. LoadAccounts returns a DataSet
 * whose first two tables are named AccountHead and FOinstall. SaveRecord first turns an
 * AccountHeadList array into escaped XML, and ImportData first turns the first table of a DataSet
 * into XML with CDATA sections. Each generator stores its text in a field, and the calling method
 * then passes that field as one parameter. Every public method returns false on failure, putting
 * exception text in CatchMessage; SaveRecord and ImportData also return the procedure's message in
 * ReturnMessage.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Security;
using System.Text;
using WebClub.DAL;

namespace WebClub.CORE.Settings
{
    public class AccountHead
    {
        string LsMenuId = string.Empty; 
        string LsUserCode = string.Empty; 
        /// <summary>
        /// Defaults to "N" and is only read and written through FREEZE; none of the methods here
        /// send it to the database.
        /// </summary>
        string LsFreeze = "N"; 
        /// <summary>
        /// Holds the XML built by GenerateXML until SaveRecord sends it. It is left empty for an
        /// empty array, and an empty value is sent as a database null.
        /// </summary>
        string LsXMLAcc = string.Empty;
        string LsTermId = string.Empty;

        #region "GLACCOUNT XML"

        /// <summary>
        /// Holds the XML built by GenerateLoadDataXML for ImportData. It stays empty when the first
        /// table has no rows, and an empty value is then sent as null.
        /// </summary>
        private string LsXMLDept = string.Empty;

        #endregion 

        #region "Propertise"
        /// <summary>
        /// MENU_ID
        /// </summary>
        public string MENU_ID
        {
            set
            {
                LsMenuId = value;
            }
            get
            {
                return LsMenuId;
            }
        }
        /// <summary>
        /// USER_CODE
        /// </summary>
        public string USER_CODE
        {
            set
            {
                LsUserCode = value;
            }
            get
            {
                return LsUserCode;
            }
        }  
        /// <summary>
        /// FREEZE_FLG
        /// </summary>
        public string FREEZE
        {
            set
            {
                LsFreeze = value;
            }
            get
            {
                return LsFreeze;
            }
        }  
        /// <summary>
        /// TERM_ID
        /// </summary>
        public string TERM_ID
        {
            set
            {
                LsTermId = value;
            }
            get
            {
                return LsTermId;
            }
        }  
        #endregion

        #region "Methodes"

        /// <summary>
        /// To Load All Main Company Accounts
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="LsUserCode"></param>
        /// <param name="ds"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool LoadAccounts(string ConfigPath, string LsPropertyID, string LsUserCode,ref DataSet ds, ref string CatchMessage)
        {
            bool BlResult = false;
            SqlParameter[] Param = {  new SqlParameter("@property_id", SqlDbType.NVarChar,5),
                                       new SqlParameter("@term_id", SqlDbType.NVarChar, 50),
                                      new SqlParameter("@userid", SqlDbType.NVarChar, 50)};
            Param[0].Value = LsPropertyID;
            // The term comes from the TERM_ID property, while @userid is filled from this method's
            // own user parameter rather than from USER_CODE.
            Param[1].Value = LsTermId;  
            Param[2].Value = LsUserCode;

            try 
            {
                // The connection string is shared and is read from ConfigPath only while it is
                // still empty, so later calls reuse the first value found.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                    CoreCommon.GetConnectionString(ConfigPath);

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchAccountHead", Param);

                // Success needs at least two result tables: with only one, naming Tables[1] throws
                // and the catch returns false.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "AccountHead";
                    ds.Tables[1].TableName = "FOinstall";
                    BlResult = true;
                }
                else
                    BlResult = false;
            }
            catch (Exception exc)
            {
                BlResult = false;
                CatchMessage = exc.Message;
            }
            return BlResult;
        }
     
        /// <summary>
        /// To Save Account Heads
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="ArgsObj"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool SaveRecord(string ConfigPath, string LsPropertyID,AccountHeadList[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
        {
            bool BlResult = false;

            // The XML is built first; if that fails, no database call is made and CatchMessage
            // holds the reason.
            if (GenerateXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                // @user_code takes four characters and @menu_id ten. The last two parameters are
                // outputs, read after the call.
                SqlParameter[] Param = {  new SqlParameter("@property_id", SqlDbType.NVarChar, 5), 
                                          new SqlParameter("@xml_Acc", SqlDbType.NText),
                                          new SqlParameter("@user_code", SqlDbType.NVarChar, 4), 
                                          new SqlParameter("@menu_id", SqlDbType.NVarChar, 10),
                                          new SqlParameter("@term_id", SqlDbType.NVarChar, 50),
                                          new SqlParameter("@error_code", SqlDbType.VarChar, 255), 
                                          new SqlParameter("@return_status", SqlDbType.Int)
                                      };

                Param[0].Value = LsPropertyID;

                // An empty array leaves the XML empty, and it is then sent as DBNull rather than
                // as an empty string.
                if (LsXMLAcc.Trim() != "")
                    Param[1].Value = LsXMLAcc;
                else
                    Param[1].Value = DBNull.Value;

                Param[2].Value = LsUserCode;
                Param[3].Value = LsMenuId;
                Param[4].Value = LsTermId;
                Param[5].Direction = ParameterDirection.Output;
                Param[6].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                        CoreCommon.GetConnectionString(ConfigPath);

                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveAccountHead", Param);

                    // For this procedure a return status of 1 means success, whereas ImportData
                    // treats 0 as success.
                    if (Convert.ToInt32(Param[6].Value) == 1)
                        BlResult = true;
                    else
                        BlResult = false;

                    // The message is read whatever the status, so ReturnMessage is filled on both
                    // success and failure reported by the procedure.
                    ReturnMessage = Convert.ToString(Param[5].Value);
                }
                catch (Exception exc)
                {
                    BlResult = false;
                    CatchMessage = exc.Message;
                }
            }
            else
                BlResult = false;

            return BlResult;
        }
        /// <summary>
        /// To Import Data for Main GL account
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="dsDept"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="LsUserId"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool ImportData(string ConfigPath, DataSet dsDept, string LsPropertyID, string LsUserId, ref string ReturnMessage, ref string CatchMessage)
        {
            bool BlResult = false;

            // The property id is used in the conversion only for a ToucheDepartment table, whose
            // source rows carry no property column.
            if (GenerateLoadDataXML(dsDept, ref CatchMessage, ref ReturnMessage, LsPropertyID))
            {
                SqlParameter[] Param = {  new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                     new SqlParameter("@xml_acct", SqlDbType.NText),
                                     new SqlParameter("@user_code", SqlDbType.NVarChar, 4), 
                                     new SqlParameter("@menu_id", SqlDbType.NVarChar, 10),
                                     new SqlParameter("@imp_flg", SqlDbType.NVarChar, 1),
                                     new SqlParameter("@error_code", SqlDbType.VarChar, 255), 
                                     new SqlParameter("@return_status", SqlDbType.Int)};
                Param[0].Value = LsPropertyID;
                if (LsXMLDept.Trim() != "")
                    Param[1].Value = LsXMLDept;
                else
                    Param[1].Value = DBNull.Value;

                // @user_code and @menu_id come from the USER_CODE and MENU_ID properties set on
                // this instance.
                Param[2].Value = LsUserCode;
                Param[3].Value = LsMenuId;
                // @imp_flg is fixed at Y for every import.
                Param[4].Value = 'Y';
                Param[5].Direction = ParameterDirection.Output;
                Param[6].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                        CoreCommon.GetConnectionString(ConfigPath);

                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_imp_accthead", Param);

                    // Only a status of 0 counts as success here.
                    if (Convert.ToInt32(Param[6].Value) == 0)
                        BlResult = true;
                    else
                        BlResult = false;

                    ReturnMessage = Convert.ToString(Param[5].Value);
                }
                catch (Exception exc)
                {
                    BlResult = false;
                    CatchMessage = exc.Message;
                }
            }
            else
                BlResult = false;

            return BlResult;
        }

        /// <summary>
        /// To Generate XML
        /// </summary>
        /// <param name="ArrObj"></param>
        /// <param name="CatchMessage"></param>
        /// <param name="ReturnMessage"></param>
        /// <returns></returns>
        private bool GenerateXML( AccountHeadList[] ArrObj, ref string CatchMessage, ref string ReturnMessage)
        {
            bool BlResult = false;
            bool BlValid = true;

            StringBuilder LsXML = new StringBuilder();
            StringBuilder StrErrorMessage = new StringBuilder();

            try
            {
                // For an empty array no wrapper is written, so the result is an empty string that
                // is still reported as success.
                if (ArrObj.Length != 0)
                {
                    LsXML.Append("<main><Acc>");

                    for (int loop = 0; loop < ArrObj.Length; loop++)
                    {
                        // Rows with an empty CODE are skipped, but row_id comes from the array
                        // index, so the ids can have gaps. For example, with three items where the
                        // second code is empty, the rows get ids 1 and 3.
                        if (ArrObj[loop].CODE != "")
                        {
                            LsXML.Append("<row>");
                            // SecurityElement.Escape replaces <, >, &, quote and apostrophe with
                            // entities, so a value cannot break the element structure.
                            LsXML.Append("<acct_cd>" + SecurityElement.Escape(Convert.ToString(ArrObj[loop].CODE)) + "</acct_cd>");
                            LsXML.Append("<description>" + SecurityElement.Escape(Convert.ToString(ArrObj[loop].DESC)) + "</description>");                            
                            LsXML.Append("<del_flag>" + SecurityElement.Escape(Convert.ToString(ArrObj[loop].FREEZE)) + "</del_flag>");
                            LsXML.Append("<mode>" + SecurityElement.Escape(Convert.ToString(ArrObj[loop].MODE)) + "</mode>");
                            LsXML.Append("<forclub>" + SecurityElement.Escape(Convert.ToString(ArrObj[loop].FORCLUB)) + "</forclub>");
                            LsXML.Append("<row_id>" + Convert.ToString(loop + 1) + "</row_id>");
                            LsXML.Append("</row>");
                        }
                    }

                    LsXML.Append("</Acc></main>");
                }

                LsXMLAcc = LsXML.ToString();

                BlResult = true;

                if (StrErrorMessage.ToString().Trim() != string.Empty)
                {
                    BlResult = false;
                    ReturnMessage = StrErrorMessage.ToString().Trim();
                }

                if (!BlValid)
                    BlResult = false;
            }
            catch (Exception exc)
            {
                CatchMessage = exc.Message;
                BlResult = false;
            }

            return BlResult;
        }

        private bool GenerateLoadDataXML(DataSet dsDept, ref string CatchMessage, ref string ReturnMessage, string LsPropertyID)
        {
            bool BlResult = true;
            StringBuilder LsXML = new StringBuilder();
            StringBuilder StrMessage = new StringBuilder();
            StringBuilder StrName = new StringBuilder();
            int RowId = 1;

            try
            {
                // Any table not named ToucheDepartment must have the columns acct_cd, description,
                // acct_print_seq_no, delete_flg and property_id. A missing column throws, as does
                // a DataSet with no tables, and the method then returns false.
                if (dsDept.Tables[0].Rows.Count > 0 && dsDept.Tables[0].TableName != "ToucheDepartment")
                {
                    LsXML.Append("<main><acct>");
                    foreach (DataRow dr in dsDept.Tables[0].Rows)
                    {
                        LsXML.Append("<row>");
                        // Each value sits in a CDATA section, so only ]]> needs handling, which
                        // CDataText does. Code and description are trimmed; the other columns are
                        // not.
                        LsXML.Append("<acct_cd> <![CDATA[" + CDataText(Convert.ToString(dr["acct_cd"]).Trim()) + "]]></acct_cd>");
                        LsXML.Append("<description> <![CDATA[" + CDataText(Convert.ToString(dr["description"]).Trim()) + "]]></description>");
                        LsXML.Append("<acct_print_seq_no> <![CDATA[" + CDataText(Convert.ToString(dr["acct_print_seq_no"])) + "]]></acct_print_seq_no>");
                        LsXML.Append("<delete_flg> <![CDATA[" + CDataText(Convert.ToString(dr["delete_flg"])) + "]]></delete_flg>");
                        LsXML.Append("<property_id> <![CDATA[" + CDataText(Convert.ToString(dr["property_id"])) + "]]></property_id>");
                        LsXML.Append("<row_id>" + Convert.ToString(RowId) + "</row_id>");
                        LsXML.Append("</row>");
                        // RowId counts every row from 1 without gaps, because no row is skipped in
                        // either branch.
                        RowId++;
                    }
                    LsXML.Append("</acct></main>");
                }
                else if (dsDept.Tables[0].Rows.Count > 0 && dsDept.Tables[0].TableName == "ToucheDepartment")
                {
                    // A ToucheDepartment table maps chchgcod and chchdesc to code and description.
                    // It adds an empty print sequence, a delete flag of N and the property id
                    // passed in, since its rows supply none of these.
                    LsXML.Append("<main><acct>");
                    foreach (DataRow dr in dsDept.Tables[0].Rows)
                    {
                        LsXML.Append("<row>");
                        LsXML.Append("<acct_cd> <![CDATA[" + CDataText(Convert.ToString(dr["chchgcod"]).Trim()) + "]]></acct_cd>");
                        LsXML.Append("<description> <![CDATA[" + CDataText(Convert.ToString(dr["chchdesc"]).Trim()) + "]]></description>");
                        LsXML.Append("<acct_print_seq_no> <![CDATA[" + "" + "]]></acct_print_seq_no>");
                        LsXML.Append("<delete_flg> <![CDATA[" + "N" + "]]></delete_flg>");
                        LsXML.Append("<property_id> <![CDATA[" + CDataText(LsPropertyID) + "]]></property_id>");
                        LsXML.Append("<row_id>" + Convert.ToString(RowId) + "</row_id>");
                        LsXML.Append("</row>");
                        RowId++;
                    }
                    LsXML.Append("</acct></main>");
                }
                // With zero rows neither branch runs, so the XML stays empty and the method still
                // reports success.
                LsXMLDept = LsXML.ToString();

                BlResult = true;
            }
            catch (Exception exc)
            {
                CatchMessage = exc.Message;
                BlResult = false;
            }

            return BlResult;
        }

        /// <summary>
        /// Splits each ]]&gt; across two CDATA sections, so "a]]&gt;b" becomes
        /// "a]]]]&gt;&lt;![CDATA[&gt;b", which a parser reads back as "a]]&gt;b". A null value
        /// comes back as null, and concatenation then adds nothing.
        /// </summary>
        private static string CDataText(string value)
        {
            return value == null ? value : value.Replace("]]>", "]]]]><![CDATA[>");
        }


        #endregion  
    }
}
