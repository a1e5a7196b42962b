/*
 * Loads a property's general-ledger account list and saves an edited list back by turning a
 * DataTable into XML for a stored procedure. SaveRecord first calls GenerateLoadDataXML, which
 * writes the XML into the LsXMLGL field; only if that succeeds does it send the field as @xml_GL
 * to clb_saveGLMaster, so the field carries data between the two steps. Both public methods report
 * exceptions through CatchMessage. The connection string is loaded from ConfigPath only while the
 * shared CoreCommon value is still empty.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Security;
using WebClub.DAL;

namespace WebClub.CORE.Others
{
    public class ImportGLMaster
    {
        #region Class Level Variable Defination
        string LsMenuId = string.Empty;
        string LsTermId = string.Empty;
        string LsUserCode = string.Empty;
        string LsFreeze = "N";
        /// <summary>
        /// Holds the XML built by GenerateLoadDataXML on the latest SaveRecord call; each call
        /// overwrites it, and an empty table leaves it empty.
        /// </summary>
        string LsXMLGL = string.Empty;
        string LsCapability = String.Empty;
        string LsGLAccountCode = String.Empty;
        string LsDescription = String.Empty;
        #endregion

        #region Public Modifiers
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

        public string TERM_ID
        {
            get
            {
                return LsTermId;
            }
            set
            {
                LsTermId = value;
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

        public string FREEZE
        {
            get
            {
                return LsFreeze;
            }
            set
            {
                LsFreeze = value;
            }
        }

        public string GL_ACCOUNT_CODE
        {
            get
            {
                return LsGLAccountCode;
            }
            set
            {
                LsGLAccountCode = value;
            }
        }

        public string DESCRIPTION
        {
            get
            {
                return LsDescription;
            }
            set
            {
                LsDescription = value;
            }
        }
        #endregion

        #region Load Function
        /// <summary>
        /// Runs clb_others_fetchGLMaster for the property. Exactly one result table is named
        /// "GLMaster" and gives true; any other table count gives false, and an exception gives
        /// false with its message in CatchMessage.
        /// </summary>
        public bool LoadGLMaster(string ConfigPath, string LsPropertyID, string LsUserId, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] sqlParameter = new SqlParameter[1];

            sqlParameter[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlParameter[0].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_others_fetchGLMaster", sqlParameter);
                if (ds.Tables.Count == 1)
                {
                    ds.Tables[0].TableName = "GLMaster";
                    LbRetVal = true;
                }
                else
                {
                    LbRetVal = false;
                }
            }
            catch (Exception ex)
            {
                LbRetVal = false;
                CatchMessage = ex.Message;
            }
            return LbRetVal;
        }
        #endregion

        #region Save Function
        public bool SaveRecord(string ConfigPath, DataTable dtGL, string LsPropertyID, string LsUserId, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbRetVal = false;
            // If building the XML fails, the database is never called and ReturnMessage keeps
            // whatever the caller passed in; the reason is in CatchMessage.
            if (GenerateLoadDataXML(dtGL, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] sqlParameter = new SqlParameter[5];

                sqlParameter[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                sqlParameter[0].Value = LsPropertyID;

                sqlParameter[1] = new SqlParameter("@xml_GL", SqlDbType.NText);
                // An empty dtGL yields an empty string, which goes to the procedure as NULL rather
                // than as an empty document.
                if (LsXMLGL.Trim() != "")
                {
                    sqlParameter[1].Value = LsXMLGL;
                }
                else
                {
                    sqlParameter[1].Value = DBNull.Value;
                }

                sqlParameter[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
                sqlParameter[2].Value = LsUserId;

                sqlParameter[3] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                sqlParameter[3].Direction = ParameterDirection.Output;

                sqlParameter[4] = new SqlParameter("@return_status", SqlDbType.Int);
                sqlParameter[4].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_saveGLMaster", sqlParameter);
                    // A @return_status of 0 is success; the @error_code text is returned in either
                    // case.
                    if (Convert.ToInt32(sqlParameter[4].Value) == 0)
                    {
                        LbRetVal = true;
                    }
                    else
                    {
                        LbRetVal = false;
                    }
                    ReturnMessage = Convert.ToString(sqlParameter[3].Value);
                }
                catch (Exception ex)
                {
                    LbRetVal = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                LbRetVal = false;
            }
            return LbRetVal;
        }
        #endregion

        /// <summary>
        /// Generate XML Data
        /// </summary>
        /// <returns>True or False</returns>
        private bool GenerateLoadDataXML(DataTable dtGL, ref string CatchMessage, ref string ReturnMessage)
        {
            bool LbRetVal = true;
            StringBuilder detailstr = new StringBuilder();
            StringBuilder auxdetailstr = new StringBuilder();
            StringBuilder rtcdetailstr = new StringBuilder();
            int loopcounter = 1;
            try
            {
                // With rows, this builds <main><gl>, then one <row> per DataRow, then the closing
                // tags; with no rows, nothing is appended and LsXMLGL becomes an empty string. A
                // null table or a missing column throws inside the try and returns false.
                if (dtGL.Rows.Count > 0)
                {
                    detailstr.Append("<main><gl>");
                    foreach (DataRow dr in dtGL.Rows)
                    {
                        detailstr.Append("<row>");
                        detailstr.Append("<gl_account_no>" + Convert.ToString(dr["gl_account_no"]) + "</gl_account_no>");
                        // Only the account name passes through SecurityElement.Escape, which
                        // replaces &, <, >, quotes and apostrophes with entities; the account
                        // number and property id are written as they are.
                        detailstr.Append("<gl_account_name>" + SecurityElement.Escape(Convert.ToString(dr["gl_account_name"])) + "</gl_account_name>");
                        detailstr.Append("<property_id>" + Convert.ToString(dr["property_id"]) + "</property_id>");
                        // row_id is the 1-based position in the table, not a value from the row:
                        // for two rows the XML gets <row_id>1</row_id>, then <row_id>2</row_id>.
                        detailstr.Append("<row_id>" + Convert.ToString(loopcounter) + "</row_id>");
                        detailstr.Append("</row>");
                        loopcounter++;
                    }
                    detailstr.Append("</gl></main>");
                }
                LsXMLGL = detailstr.ToString();
                LbRetVal = true;
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                LbRetVal = false;
            }
            return LbRetVal;
        }
    }
}
