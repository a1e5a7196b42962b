/*
 * Loads and saves credit status rows for a property and terminal. LoadDepartments fetches existing
 * rows using TERM_ID. SaveRecord takes an array of CreditsStatusList rows and first has
 * GenerateServiceXML turn them into one XML string kept in a private field. It then sends that
 * string, with the user, menu and terminal values, to clb_settings_saveCreditStatus.
 * CreditsStatusList is the plain row type that carries each row's code, description, limits,
 * action, delete flag and mode. Errors come back through ref strings, and results as a bool.
 */
using System;
using System.Linq;
using System.Text;
using WebClub.DAL;
using System.Data.SqlClient;
using System.Data;

namespace WebClub.CORE.Settings
{
   public class CreditsStatus
    {
        #region Local Variables

        string LsMenuId = string.Empty;
        string LsUserCode = string.Empty;
        string LsFreeze = "N";
        /// <summary>
        /// Written only by GenerateServiceXML and read by SaveRecord, so it holds the XML from the
        /// most recent SaveRecord call.
        /// </summary>
        string LsXMLCrdtStatus = string.Empty;
        string LsTermId = string.Empty;
        
        #endregion
       #region Properties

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

       #endregion

        #region Methods

        /// <summary>
        /// Fetches credit status rows for a property, the TERM_ID field and the given user. It
        /// names the first table CreditStatus and returns true only when at least one table is
        /// returned.
        /// </summary>
        public bool LoadDepartments(string ConfigPath, string LsPropertyID,string LsUserId , ref DataSet ds, ref string CatchMessage)
        {
            bool status = false;
            SqlParameter[] param = new SqlParameter[3];

            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;

            param[1] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            param[1].Value = LsTermId;

            param[2] = new SqlParameter("@userid", SqlDbType.NVarChar, 6);
            param[2].Value = LsUserId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // The cast to object[] makes the call resolve to the ExecuteDataset overload that
                // takes the procedure name followed by an object array. The other methods use the
                // overload that takes CommandType and SqlParameter[].
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchCreditStatus", (object[])param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "CreditStatus";
                    status = true;
                }
                else { status = false; }
            }
            catch (Exception ex)
            {
                status = false;
                CatchMessage = ex.Message;
            }
            return status;
        }

        public bool SaveRecord(string ConfigPath, string LsPropertyID, CreditsStatusList[] ArgsObj,
            ref string ReturnMessage, ref string CatchMessage)
        {
            bool status = false;
            if (GenerateServiceXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] param = new SqlParameter[7];

                param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                param[0].Value = LsPropertyID;

                param[1] = new SqlParameter("@xml_CrdtStatus", SqlDbType.NText);
                // An empty array yields an empty string, which is sent as DBNull rather than as
                // empty XML.
                if (LsXMLCrdtStatus.Trim() != "")
                {
                    param[1].Value = LsXMLCrdtStatus;
                }
                else
                {
                    param[1].Value = DBNull.Value;
                }

                param[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                param[2].Value = LsUserCode;

                param[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                param[3].Value = LsMenuId;

                param[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                param[4].Value = LsTermId;

                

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
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveCreditStatus", param);

                    if (Convert.ToInt32(param[6].Value) == 1)
                    {
                        status = true;
                    }
                    else
                    {
                        status = false;
                    }
                    // ReturnMessage is set from @error_code after every completed call, successful
                    // or not.
                    ReturnMessage = Convert.ToString(param[5].Value);
                }
                catch (Exception ex)
                {
                    status = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                status = false;
            }
            return status;
        }

        /// <summary>
        /// Builds &lt;main&gt;&lt;Crdt&gt;…&lt;/Crdt&gt;&lt;/main&gt; with one &lt;row&gt; per
        /// entry whose CODE is not an empty string. It stores the result in LsXMLCrdtStatus and
        /// returns true. A null array throws inside the try, so CatchMessage is set and false is
        /// returned.
        /// </summary>
        private bool GenerateServiceXML(CreditsStatusList[] ArrObj, ref string CatchMessage, ref string ReturnMessage)
        {
            bool status = false;
            bool processing_status = true;
            
            System.Text.StringBuilder str_xml = new System.Text.StringBuilder();
            System.Text.StringBuilder str_return_message = new System.Text.StringBuilder();

            try
            {
                // With zero entries nothing is appended, and the field becomes an empty string. If
                // entries exist but every CODE is empty, the field is the non-empty
                // "<main><Crdt></Crdt></main>".
                if ((ArrObj).Length != 0)
                {
                    str_xml.Append("<main><Crdt>");
                    for (int rowindex = 0; rowindex < ArrObj.Length; rowindex++)
                    {
                        // Skipped rows still use up an index. Codes "A", "", "B" produce two rows
                        // with row_id 1 and 3.
                        if (ArrObj[rowindex].CODE != "")
                        {
                            str_xml.Append("<row>");

                            // SecurityElement.Escape replaces <, >, &, quote and apostrophe with
                            // XML entities, so text values cannot break the element structure.
                            str_xml.Append("<Code>" + System.Security.SecurityElement.Escape(Convert.ToString(ArrObj[rowindex].CODE)) + "</Code>");

                            str_xml.Append("<description>" + System.Security.SecurityElement.Escape(Convert.ToString(ArrObj[rowindex].DESC)) + "</description>");

                            // MAX_LIMIT and MAX_DAYS are numbers and are not escaped.
                            // Convert.ToString formats them with the current culture.
                            str_xml.Append("<max_limit>" + Convert.ToString(ArrObj[rowindex].MAX_LIMIT) + "</max_limit>");

                            str_xml.Append("<max_days>" + Convert.ToString(ArrObj[rowindex].MAX_DAYS) + "</max_days>");

                            str_xml.Append("<action>" + System.Security.SecurityElement.Escape(Convert.ToString(ArrObj[rowindex].ACTIONS)) + "</action>");

                            // The row's FREEZE value is written under the element name del_flag.
                            str_xml.Append("<del_flag>" + System.Security.SecurityElement.Escape(Convert.ToString(ArrObj[rowindex].FREEZE)) + "</del_flag>");

                            str_xml.Append("<mode>" + System.Security.SecurityElement.Escape(Convert.ToString(ArrObj[rowindex].MODE)) + "</mode>");

                            str_xml.Append("<row_id>" + Convert.ToString(rowindex + 1) + "</row_id>");

                            str_xml.Append("</row>");
                        }
                    }
                    str_xml.Append("</Crdt></main>");
                }
                LsXMLCrdtStatus = str_xml.ToString();
                status = true;
                
                if (str_return_message.ToString().Trim() != string.Empty)
                {
                    status = false;
                    ReturnMessage = str_return_message.ToString().Trim();
                }

                if (!(processing_status))
                {
                    status = false;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                status = false;
            }
            return status;
        }   
       #endregion

    }


   /// <summary>
   /// Carries one credit status row between the caller and GenerateServiceXML. Its numeric limits
   /// default to 0 and its strings default to empty.
   /// </summary>
   public class CreditsStatusList
   {
       #region Local Variables
       int LiMaxDays = 0;
       double LdblMaxlimit = 0;

       string LsCode = string.Empty;
       string LsDesc = string.Empty;
       string LsFreeze = string.Empty;
       string LsMode = string.Empty;
        string Lsaction = string.Empty;
        string LsTermId = string.Empty;
       #endregion

       #region Properties

       public string CODE
       {
           get { return LsCode; }
           set { LsCode = value;}
       }

       public string DESC
       {
           get { return LsDesc; }
           set { LsDesc = value; }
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


       public double MAX_LIMIT
       {
           get { return LdblMaxlimit; }
           set { LdblMaxlimit = value; }
       }
       
       public int MAX_DAYS
       {
           get { return LiMaxDays; }
           set { LiMaxDays = value; }
       }

       public string ACTIONS
       {
           get { return Lsaction; }
           set { Lsaction = value; }
       }

       /// <summary>
       /// TERM_ID is not written to the XML. SaveRecord sends only the TERM_ID of the CreditsStatus
       /// instance.
       /// </summary>
       public string TERM_ID
       {
           get { return LsTermId; }
           set { LsTermId = value; }
       }

       #endregion
}
}
