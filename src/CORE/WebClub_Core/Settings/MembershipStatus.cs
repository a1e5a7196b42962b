/*
 * Reads the membership status list and saves an edited list by packing all its rows into one XML
 * document for a stored procedure. LoadMemStatus returns the rows in a table named MemStatus.
 * SaveRecord first calls GenerateServiceXML, which writes the rows into the LsXMLMemStatus field.
 * It then sends that field together with the instance's USER_CODE, MENU_ID and TERM_ID, so those
 * properties must be set before saving. The XML is rebuilt on every save. Outcomes are reported as
 * a bool, with the procedure's message in ReturnMessage and any exception text in CatchMessage.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Security;
using WebClub.DAL;
using WebClub.CORE;

namespace WebClub.CORE.Settings
{
    public class MembershipStatus
    {
        #region MEMBERSHIP STATUS CLASS VARIABLES
        private string LsMenuId = string.Empty;
        private string LsUserCode = string.Empty;
        private string LsFreeze = "N";
        /// <summary>
        /// Written only by GenerateServiceXML and read by SaveRecord straight afterwards. It keeps
        /// the last generated document between those two steps.
        /// </summary>
        private string LsXMLMemStatus = string.Empty;
        private string LsTermId = string.Empty;
        #endregion

        #region MEMBERSHIP STATUS CONSTRUCTOR
        public MembershipStatus()
        {
            
        }
        #endregion

        #region MEMBERSHIP STATUS PROPERTIES
        //MENU_ID 'CLB_MENU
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

        //USER_CODE 'BUILD_USER_DETAILS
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

        //FREEZE 'MEMBERSHIP DELETE FLAG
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

        //TERM_ID 'TerminalID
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
        #endregion

        //FETCH MEMBERSHIP STATUS
        //SP: CLB_SETTINGS_FETCHMEMBERSHIPSTATUS
        public bool LoadMemStatus(string ConfigPath, string LsPropertyID, string LsUserID, ref DataSet ds, ref string CatchMessage)
        {
            bool ReturnFlag = false;

            SqlParameter[] sqlparam = new SqlParameter[2];

            sqlparam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlparam[0].Value = LsPropertyID;

            sqlparam[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10);
            sqlparam[1].Value = LsUserID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchMemberShipStatus", sqlparam);

                // Unlike the loads in Members, getting no result sets returns false here. When at
                // least one exists, only the first is renamed MemStatus, and success does not
                // depend on its row count.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MemStatus";
                    ReturnFlag = true;
                }
                else
                {
                    ReturnFlag = false;
                } 
            }
            catch (Exception ex)
            {
                ReturnFlag = false;
                CatchMessage = ex.Message;
            }

            return ReturnFlag;
        }

        //SAVE MEMBERSHIP STATUS
        //SP: CLB_SETTINGS_SAVEMEMBERSHIPSTATUS
        public bool SaveRecord(string ConfigPath, string LsPropertyID, MembershipStatusList[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
        {
            bool ReturnFlag = false;

            // The XML is built before any parameter or connection work. If generation fails, the
            // method returns false without calling the database.
            if (GenerateServiceXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] sqlparam = new SqlParameter[7];

                sqlparam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                sqlparam[0].Value = LsPropertyID;

                sqlparam[1] = new SqlParameter("@xml_MemStatus", SqlDbType.NText);
                // An empty array produces an empty string, which is sent as DBNull rather than as
                // an empty document. An array whose rows all have an empty CODE still produces the
                // bare <main><MemStatus></MemStatus></main> wrapper.
                if (LsXMLMemStatus.Trim() != "")
                {
                    sqlparam[1].Value = LsXMLMemStatus;
                }
                else
                {
                    sqlparam[1].Value = DBNull.Value;
                }
                
                // The size limit means only the first 4 characters of USER_CODE are sent.
                sqlparam[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                sqlparam[2].Value = LsUserCode;

                sqlparam[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                sqlparam[3].Value = LsMenuId;

                sqlparam[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                sqlparam[4].Value = LsTermId;

                sqlparam[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                sqlparam[5].Direction = ParameterDirection.Output;

                sqlparam[6] = new SqlParameter("@return_status", SqlDbType.Int);
                sqlparam[6].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }


                    WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveMemberShipStatus", sqlparam);

                    // As with the other saves, only a status of exactly 1 counts as success.
                    // ReturnMessage then takes @error_code on both paths.
                    if (Convert.ToInt32(sqlparam[6].Value) == 1)
                    {
                        ReturnFlag = true;
                    }
                    else
                    {
                        ReturnFlag = false;
                    }
                    ReturnMessage = Convert.ToString(sqlparam[5].Value);
                }
                catch (Exception ex)
                {
                    ReturnFlag = false;
                    CatchMessage = ex.Message;
                }

            }
            else
            {
                ReturnFlag = false;
            }

            return ReturnFlag;
        }

        private bool GenerateServiceXML(MembershipStatusList[] ArrObj, ref string CatchMessage, ref string ReturnMessage)
        {
            bool ReturnFlag = false;
            Boolean LbEnumurate = true;

            StringBuilder lsXMLString = new StringBuilder();
            StringBuilder lsErrorMessage = new StringBuilder();

            try
            {
                // A null array makes Length throw, and the catch turns that into false with
                // CatchMessage set.
                if (ArrObj.Length != 0)
                {
                    lsXMLString.Append("<main><MemStatus>");

                    for (int liID = 0; liID < ArrObj.Length; liID++)
                    {
                        // Rows with an empty CODE are skipped, but row_id still follows the array
                        // position. For example, with three items where the second has no CODE,
                        // the output rows carry row_id 1 and 3.
                        if (ArrObj[liID].CODE != "")
                        {
                            lsXMLString.Append("<row>");
                            // Each value is passed through SecurityElement.Escape, so characters
                            // such as < and & become entities and cannot break the element
                            // structure.
                            lsXMLString.Append("<membership_status_id>" + SecurityElement.Escape(Convert.ToString(ArrObj[liID].CODE)) + "</membership_status_id>");
                            lsXMLString.Append("<membership_status_desc>" + SecurityElement.Escape(Convert.ToString(ArrObj[liID].DESC)) + "</membership_status_desc>");
                            lsXMLString.Append("<sys_mem_status_id>" + SecurityElement.Escape(Convert.ToString(ArrObj[liID].STATUSID)) + "</sys_mem_status_id>");
                            lsXMLString.Append("<del_flag>" + SecurityElement.Escape(Convert.ToString(ArrObj[liID].FREEZE)) + "</del_flag>");
                            lsXMLString.Append("<flash_flag>" + SecurityElement.Escape(Convert.ToString(ArrObj[liID].FLASH)) + "</flash_flag>");
                            lsXMLString.Append("<mode>" + SecurityElement.Escape(Convert.ToString(ArrObj[liID].MODE)) + "</mode>");
                            // row_id is built from an integer, so it is written without escaping.
                            lsXMLString.Append("<row_id>" + Convert.ToString(liID + 1) + "</row_id>");
                            lsXMLString.Append("</row>");
                        }
                    }

                    lsXMLString.Append("</MemStatus></main>");
                }
                LsXMLMemStatus = Convert.ToString(lsXMLString);

                ReturnFlag = true;

                if (Convert.ToString(lsErrorMessage).Trim() != string.Empty)
                {
                    ReturnFlag = false;
                    ReturnMessage = Convert.ToString(lsErrorMessage).Trim();
                }

                if (LbEnumurate == false)
                {
                    ReturnFlag = false;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                ReturnFlag = false;
            }
            return ReturnFlag;
        }
    }
}
