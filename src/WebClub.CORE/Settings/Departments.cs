/*
 * Reads, saves and imports department settings through three stored procedures. LoadDepartments
 * returns the procedure's result sets in a DataSet. SaveRecord and ImportData first turn their
 * input (a DepartmentList array, or a DataSet) into an XML string and then send it as one
 * parameter. The XML is left in the instance field LsXMLDept by GenerateXML or GenerateLoadDataXML
 * and read right afterwards, so the generate step must run on the same instance just before the
 * procedure call. MENU_ID, TERM_ID and USER_CODE must be set on the instance before calling,
 * because the procedures read them from fields, not from method arguments. Results come back as a
 * bool, with details in the ref strings ReturnMessage and CatchMessage.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using WebClubDAL = WebClub.DAL;

namespace WebClub.CORE.Settings
{
    /// <summary>
    /// Holds per-call context (menu, terminal, user) and the last XML it built, so one instance
    /// should not serve overlapping calls.
    /// </summary>
    public class Departments
    {
        String LsMenuId = string.Empty;
        String LsTermId = string.Empty;
        String LsUserCode = string.Empty;
        string LsFreeze = "N";
        /// <summary>
        /// XML payload shared between the Generate* methods that write it and SaveRecord/ImportData
        /// that send it; an empty value is sent as DBNull.
        /// </summary>
        string LsXMLDept = string.Empty;
        string LsCapability = string.Empty;

        public Departments()
        { }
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



        /// <summary>
        /// Fetches departments for a property; on success table 0 is renamed "Departments" and
        /// table 1 "FOinstall" so callers can index by name.
        /// </summary>
        public bool LoadDepartments(String ConfigPath, String LsPropertyID, String LsUserId, ref DataSet ds, ref String CatchMessage)
        {
            bool bRetVal = false;

            SqlParameter[] param = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                     new SqlParameter("@term_id", SqlDbType.NVarChar, 50),
                                     new SqlParameter("@userid", SqlDbType.NVarChar, 6)
                                   };

            param[0].Value = LsPropertyID;
            // The terminal id comes from the TERM_ID field rather than an argument, so it must be
            // set first or an empty string is sent.
            param[1].Value = LsTermId;
            param[2].Value = LsUserId;
            try
            {
                // The connection string is loaded from the config path only the first time, when
                // the shared value is still empty; later calls reuse it whatever ConfigPath they
                // pass.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_fetchDepartments", param);
                // Two result sets are expected here; if only one comes back, naming Tables[1]
                // throws, and the catch turns that into false with the message in CatchMessage.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Departments";
                    ds.Tables[1].TableName = "FOinstall";
                    bRetVal = true;
                }
                else
                {
                    bRetVal = false;
                }
            }
            catch (Exception e)
            {
                bRetVal = false;
                CatchMessage = e.Message;
            }
            return bRetVal;

        }

        /// <summary>
        /// Saves edited departments: builds XML from ArgsObj, then calls the save procedure, which
        /// reports status and a message through output parameters.
        /// </summary>
        public bool SaveRecord(String ConfigPath, String LsPropertyID, DepartmentList[] ArgsObj, ref String ReturnMessage, ref String CatchMessage)
        {
            bool bRetVal = false;
            // GenerateXML fills LsXMLDept, which the parameter setup below reads, so this call has
            // to come first.
            if (GenerateXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] param = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                         new SqlParameter("@xml_Dept", SqlDbType.NText),
                                         new SqlParameter("@user_code", SqlDbType.NVarChar, 4),
                                         new SqlParameter("@menu_id", SqlDbType.NVarChar, 10),
                                         new SqlParameter("@term_id", SqlDbType.NVarChar, 50),
                                    new SqlParameter ("@error_code", SqlDbType.VarChar,255),
                                    new SqlParameter("@return_status", SqlDbType.Int)   
                                        };
                param[0].Value = LsPropertyID;
                // An empty ArgsObj array leaves LsXMLDept as "", which is sent as NULL. An array
                // whose rows all have empty codes still yields "<main><Dept></Dept></main>" and is
                // sent as is.
                if (LsXMLDept.Trim() != "")
                {
                    param[1].Value = LsXMLDept;
                }
                else
                {
                    param[1].Value = DBNull.Value;
                }
                param[2].Value = LsUserCode;
                param[3].Value = LsMenuId;
                param[4].Value = LsTermId;
                // These two are only read back after the call; their Value is null until the
                // procedure runs.
                param[5].Direction = ParameterDirection.Output;
                param[6].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveDepartment", param);
                    // For this procedure a status of 1 means success; ImportData below treats 0 as
                    // success instead.
                    if (Convert.ToInt32(param[6].Value) == 1)
                    {
                        bRetVal = true;
                    }
                    else
                    {
                        bRetVal = false;
                    }
                    // The procedure's message is passed back on both success and failure, so
                    // callers can show it either way.
                    ReturnMessage = Convert.ToString(param[5].Value);
                }
                catch (Exception e)
                {
                    bRetVal = false;
                    CatchMessage = e.Message;
                }
            }
            else
            {
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Bulk import of departments from a DataSet, with the import flag set and no terminal id,
        /// unlike SaveRecord.
        /// </summary>
        public bool ImportData(String ConfigPath, DataSet dsDept, String LsPropertyID, String LsUserId, ref String ReturnMessage, ref String CatchMessage)
        {
            bool bRetVal = false;
            // GenerateLoadDataXML writes LsXMLDept from dsDept; if it fails, CatchMessage already
            // holds the reason and no database call is made.
            if (GenerateLoadDataXML(dsDept, ref CatchMessage, ref ReturnMessage, LsPropertyID))
            {

                SqlParameter[] param = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                         new SqlParameter("@xml_Dept", SqlDbType.NText),
                                         new SqlParameter("@user_code", SqlDbType.NVarChar, 4),
                                         new SqlParameter("@menu_id", SqlDbType.NVarChar, 10),
                                         new SqlParameter("@imp_flg", SqlDbType.NVarChar, 1),
                                    new SqlParameter ("@error_code", SqlDbType.VarChar,255),
                                    new SqlParameter("@return_status", SqlDbType.Int)   
                                        };
                param[0].Value = LsPropertyID;
                if (LsXMLDept.Trim() != "")
                {
                    param[1].Value = LsXMLDept;
                }
                else
                {
                    param[1].Value = DBNull.Value;
                }
                param[2].Value = LsUserCode;
                param[3].Value = LsMenuId;
                // A char is assigned here; the parameter sends it as the one-character NVarChar
                // value "Y".
                param[4].Value = 'Y';
                param[5].Direction = ParameterDirection.Output;
                param[6].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_importDepartment", param);
                    // Success here is a status of 0, the reverse of the save procedure's
                    // convention.
                    if (Convert.ToInt32(param[6].Value) == 0)
                    {
                        bRetVal = true;
                    }
                    else
                    {
                        bRetVal = false;
                    }
                    ReturnMessage = Convert.ToString(param[5].Value);
                }
                catch (Exception e)
                {
                    bRetVal = false;
                    CatchMessage = e.Message;
                }
            }
            else
            {
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Serialises the DepartmentList array into
        /// "&lt;main&gt;&lt;Dept&gt;&lt;row&gt;…&lt;/row&gt;&lt;/Dept&gt;&lt;/main&gt;" and stores
        /// it in LsXMLDept. A null array throws on Length; the catch reports that as false with
        /// CatchMessage set.
        /// </summary>
        private bool GenerateXML(DepartmentList[] ArrObj, ref String CatchMessage, ref String ReturnMessage)
        {
            bool bRetVal = false;

            bool bValid = true;
            StringBuilder stbMain = new StringBuilder();
            StringBuilder stbErr = new StringBuilder();
            try
            {
                // With no elements nothing is written, not even the root, so LsXMLDept becomes ""
                // and SaveRecord sends NULL.
                if (ArrObj.Length != 0)
                {
                    stbMain.Append("<main><Dept>");

                    for (int i = 0; i < ArrObj.Length; i++)
                    {

                        // Rows with an empty code are skipped. A null code passes this test and is
                        // written as an empty dept_cd.
                        if (ArrObj[i].CODE != "")
                        {
                            stbMain.Append("<row>");

                            stbMain.Append("<dept_cd>" + Convert.ToString(ArrObj[i].CODE) + "</dept_cd>");
                            // Only the description is XML-escaped (for example "A&B" becomes
                            // "A&amp;B"); the other fields are appended raw.
                            stbMain.Append("<description>" + System.Security.SecurityElement.Escape(Convert.ToString(ArrObj[i].DESC)) + "</description>");
                            stbMain.Append("<rev_type>" + Convert.ToString(ArrObj[i].REVENUE) + "</rev_type>");
                            stbMain.Append("<del_flag>" + Convert.ToString(ArrObj[i].FREEZE) + "</del_flag>");
                            stbMain.Append("<mode>" + Convert.ToString(ArrObj[i].MODE) + "</mode>");
                            stbMain.Append("<forclub>" + Convert.ToString(ArrObj[i].FORCLUB) + "</forclub>");
                            // row_id is the array position plus one, so skipped rows leave gaps:
                            // with three elements where the second has an empty code, the ids are
                            // 1 and 3.
                            stbMain.Append("<row_id>" + Convert.ToString((i + 1)) + "</row_id>");
                            stbMain.Append("</row>");
                        }
                    }
                    stbMain.Append("</Dept></main>");
                }

                // The result is stored even when empty, replacing any XML left from an earlier
                // call on this instance.
                LsXMLDept = stbMain.ToString();
                bRetVal = true;

                if (stbErr.ToString().Trim() != string.Empty)
                {
                    bRetVal = false;

                    ReturnMessage = stbErr.ToString().Trim();
                }
                if (!bValid)
                {
                    bRetVal = false;
                }
            }
            catch (Exception e)
            {
                CatchMessage = e.Message;
                bRetVal = false;
            }

            return bRetVal;
        }

        /// <summary>
        /// Builds import XML from the first table of dsDept, picking one of two column layouts by
        /// the table's name; values are wrapped in CDATA, so they are not escaped.
        /// </summary>
        private bool GenerateLoadDataXML(DataSet dsDept, ref String CatchMessage, ref String ReturnMessage, String LsPropertyID)
        {
            bool bValid = true;
            StringBuilder stbMain = new StringBuilder();
            StringBuilder stbErr = new StringBuilder();
            StringBuilder stbWarning = new StringBuilder();
            // The row counter starts at 1 and increases for every row, so import row_ids are
            // always consecutive.
            int i = 1;
            try
            {
                // The default layout expects the columns dept_cd, description, fx_allowed,
                // dept_print_seq_no, delete_flg, property_id and revenue_type. A missing column
                // throws, and the catch returns false.
                if (dsDept.Tables[0].Rows.Count > 0 && dsDept.Tables[0].TableName != "ToucheDepartment")
                {
                    stbMain.Append("<main><Dept>");

                    foreach (DataRow dr in dsDept.Tables[0].Rows)
                    {
                        stbMain.Append("<row>");
                        // Each CDATA section follows a space inside the element, so element text
                        // starts with that space. Only description and revenue_type are trimmed.
                        stbMain.Append("<dept_cd> <![CDATA[" + Convert.ToString(dr["dept_cd"]) + "]]></dept_cd>");
                        stbMain.Append("<description> <![CDATA[" + Convert.ToString(dr["description"]).Trim() + "]]></description>");
                        stbMain.Append("<fx_allowed> <![CDATA[" + Convert.ToString(dr["fx_allowed"]) + "]]></fx_allowed>");
                        stbMain.Append("<dept_print_seq_no> <![CDATA[" + Convert.ToString(dr["dept_print_seq_no"]) + "]]></dept_print_seq_no>");
                        stbMain.Append("<delete_flg> <![CDATA[" + Convert.ToString(dr["delete_flg"]) + "]]></delete_flg>");
                        stbMain.Append("<property_id> <![CDATA[" + Convert.ToString(dr["property_id"]) + "]]></property_id>");
                        stbMain.Append("<revenue_type> <![CDATA[" + Convert.ToString(dr["revenue_type"]).Trim() + "]]></revenue_type>");
                        stbMain.Append("<row_id>" + Convert.ToString(i) + "</row_id>");
                        stbMain.Append("</row>");
                        i++;
                    }
                    stbMain.Append("</Dept></main>");
                }
                else if (dsDept.Tables[0].Rows.Count > 0 && dsDept.Tables[0].TableName == "ToucheDepartment")
                {
                    stbMain.Append("<main><Dept>");

                    foreach (DataRow dr in dsDept.Tables[0].Rows)
                    {
                        stbMain.Append("<row>");

                        stbMain.Append("<dept_cd> <![CDATA[" + Convert.ToString(dr["chchgcod"]) + "]]></dept_cd>");
                        stbMain.Append("<description> <![CDATA[" + Convert.ToString(dr["chchdesc"]).Trim() + "]]></description>");
                        stbMain.Append("<fx_allowed> <![CDATA[]]></fx_allowed>");
                        stbMain.Append("<dept_print_seq_no> <![CDATA[]]></dept_print_seq_no>");
                        stbMain.Append("<delete_flg> <![CDATA[]]></delete_flg>");
                        stbMain.Append("<property_id> <![CDATA[" + LsPropertyID + "]]></property_id>");
                        stbMain.Append("<revenue_type> <![CDATA[]]></revenue_type>");

                        stbMain.Append("<row_id>" + Convert.ToString(i) + "</row_id>");
                        stbMain.Append("</row>");
                        i++;
                    }
                    stbMain.Append("</Dept></main>");
                }


                // If the table has no rows, neither branch runs, so LsXMLDept becomes "" and
                // ImportData sends NULL. A DataSet with no tables throws on Tables[0] before this
                // line.
                LsXMLDept = stbMain.ToString();
                bValid = true;
            }
            catch (Exception e)
            {

                CatchMessage = e.Message;
                bValid = false;
            }

            return bValid;
        }

    }

    /// <summary>
    /// One department row to be saved. GenerateXML writes CODE, DESC, REVENUE, FREEZE, MODE and
    /// FORCLUB into the XML elements dept_cd, description, rev_type, del_flag, mode and forclub.
    /// </summary>
    public class DepartmentList
    {
        String LsCode = string.Empty;
        String LsDesc = string.Empty;
        string LsRevenueType = string.Empty;
        string LsFreeze = string.Empty;
        string LsMode = string.Empty;
        string Lsdept_prprty = string.Empty;
        string LsForclub = string.Empty;

        public DepartmentList()
        { }

        /// <summary>
        /// An empty code excludes this row from the saved XML; see GenerateXML.
        /// </summary>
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
        public string REVENUE
        {
            get { return LsRevenueType; }
            set { LsRevenueType = value; }

        }
        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }

        }
        /// <summary>
        /// Written as the row's mode element; GenerateXML passes it through without checking its
        /// value.
        /// </summary>
        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }
        public string DEPT_PRPRTY
        {
            get { return Lsdept_prprty; }
            set { Lsdept_prprty = value; }
        }

        public string FORCLUB
        {
            get { return LsForclub; }
            set { LsForclub = value; }
        }
    }
}
