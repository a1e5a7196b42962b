/*
 * Loads and saves three kinds of user-defined settings lists (codes, fields, and links between
 * codes and fields), and also runs one filtered data fetch. Each manager class is set up through
 * its properties (menu, user code, terminal id). A Load or Fetch call then runs a named database
 * routine and returns a DataSet whose first table it renames. A Save call first turns an array of
 * row objects into an XML string kept in a private field, then sends that string with the
 * properties to a save routine and reads back a status and a message through output parameters.
 * All methods share the static connection string in CoreCommon, which is loaded from the given
 * config path the first time a call finds it empty, and failures come back as a false return with
 * the exception text in CatchMessage instead of a thrown exception.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Security;
using WebClub.DAL;
namespace WebClub.CORE
{
    namespace Settings
    {
        /// <summary>
        /// Manages user-defined codes: LoadUserCode reads the current list and SaveRecord writes an
        /// edited array of UserCodeList rows. Set MENU_ID, USER_CODE and TERM_ID before calling.
        /// The generated XML is kept in a field between steps, so one instance should not run two
        /// saves at the same time.
        /// </summary>
        public class UserDefinedCodes
        {
            private string LsMenuId = string.Empty;
            private string LsUserCode = string.Empty;
            private string LsFreeze = "N";
            /// <summary>
            /// Holds the XML built by GenerateXML so that SaveRecord can send it; it is overwritten
            /// on every save attempt, so it only reflects the latest call.
            /// </summary>
            private string LsXMLAcc = string.Empty;
            private string LsTermId = string.Empty;
            public UserDefinedCodes()
            { }
            public string MENU_ID
            {
                set { LsMenuId = value; }
                get { return LsMenuId; }
            }
            public string USER_CODE
            {
                set { LsUserCode = value; }
                get { return LsUserCode; }
            }
            public string FREEZE
            {
                set { LsFreeze = value; }
                get { return LsFreeze; }
            }

            public string TERM_ID
            {
                set { LsTermId = value; }
                get { return LsTermId; }
            }

            /// <summary>
            /// Fetches the user-defined code list for one property and terminal. Returns true only
            /// when the result has at least one table. An empty result returns false, and so does
            /// any exception; on an exception ds keeps whatever the caller passed in and the
            /// message goes to CatchMessage.
            /// </summary>
            public bool LoadUserCode(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
            {
                bool bRet = false;
                // The declared sizes are five characters for the property id and fifty for the
                // terminal id.
                SqlParameter[] parameters = {
                                            new SqlParameter("@property_id", SqlDbType.NVarChar,5),
                                            new SqlParameter("@term_id", SqlDbType.NVarChar,50)
                                            };
                parameters[0].Value = LsPropertyID;
                parameters[1].Value = LsTermId;
                try
                {
                    // The connection string is a shared static that is read from ConfigPath only
                    // while it is still empty, so once any call has loaded it, later calls ignore
                    // their ConfigPath.
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchUserDefinedCode", parameters);

                    if (ds.Tables.Count > 0)
                    {
                        // Renaming lets callers find the table as "UserCode" whatever name the
                        // routine returned it under.
                        ds.Tables[0].TableName = "UserCode";
                        bRet = true;
                    }
                    else
                    {
                        bRet = false;
                    }
                }
                catch (Exception ex)
                {
                    bRet = false;
                    CatchMessage = ex.Message;
                }
                return bRet;
            }

            /// <summary>
            /// Saves an edited code list. GenerateXML must succeed first because it fills LsXMLAcc,
            /// which this method then sends. If building the XML fails, nothing reaches the
            /// database and false is returned, with CatchMessage already set by GenerateXML.
            /// </summary>
            public bool SaveRecord(string ConfigPath, string LsPropertyID, UserCodeList[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
            {
                bool bRet = false;
                if (GenerateXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
                {
                    // Seven parameters in fixed positions; the code below addresses them by index,
                    // so reordering this array would send values under the wrong names.
                    SqlParameter[] parameters = {
                                                new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                                new SqlParameter("@xml_User",SqlDbType.NText),
                                                new SqlParameter("@user_code", SqlDbType.NVarChar, 4),
                                                new SqlParameter("@menu_id",SqlDbType.NVarChar, 10),
                                                new SqlParameter("@term_id",SqlDbType.NVarChar,50),
                                                new SqlParameter("@error_code",SqlDbType.VarChar,255),
						                        new SqlParameter("@return_status",SqlDbType.Int)
                                                };
                    parameters[0].Value = LsPropertyID;
                    // An empty array yields an empty XML string, which is sent as database NULL.
                    // An array whose rows are all skipped still produces the
                    // "<main><User></User></main>" wrapper and is sent as text.
                    if (LsXMLAcc.Trim() != "")
                    {
                        parameters[1].Value = LsXMLAcc;
                    }
                    else
                    {
                        parameters[1].Value = DBNull.Value;
                    }
                    parameters[2].Value = LsUserCode;
                    parameters[3].Value = LsMenuId;
                    parameters[4].Value = LsTermId;
                    // @error_code and @return_status are output only; their values are read back
                    // after the call and are never set beforehand.
                    parameters[5].Direction = ParameterDirection.Output;
                    parameters[6].Direction = ParameterDirection.Output;

                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        // Runs as a stored procedure with no result set; only the two output
                        // parameters carry information back.
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveUserDefinedCode", parameters);
                        // Only a status of exactly 1 counts as success; 0, negative or any other
                        // value returns false.
                        if (Convert.ToInt32(parameters[6].Value) == 1)
                        {
                            bRet = true;
                        }
                        else
                        {
                            bRet = false;
                        }
                        // Copied whatever the status, so the caller receives the routine's message
                        // on success and on failure alike.
                        ReturnMessage = Convert.ToString(parameters[5].Value);
                    }
                    catch (Exception ex)
                    {
                        // A database or conversion failure leaves ReturnMessage as it was and
                        // reports the exception text through CatchMessage instead.
                        bRet = false;
                        CatchMessage = ex.Message;

                    }
                }
                else
                {
                    bRet = false;
                }
                return bRet;
            }

            /// <summary>
            /// Serialises the rows into one XML document rooted at main/User, with one row element
            /// for each entry that has a non-empty CODE. Simple values are entity-escaped, while
            /// the description is wrapped in CDATA so it may hold markup. A null array throws
            /// inside the try and comes back as false with the exception text.
            /// </summary>
            private bool GenerateXML(UserCodeList[] ArrObj, ref string CatchMessage, ref string ReturnMessage)
            {

                bool bGenerateXML = false;
                bool blnErrorCode = true;
                StringBuilder builder = new StringBuilder();
                StringBuilder Result_builder = new StringBuilder();
                try
                {


                    // A zero-length array writes no wrapper at all, which leaves LsXMLAcc empty.
                    if (ArrObj.Length > 0)
                    {
                        builder.Append("<main><User>");

                        for (int i = 0; i < ArrObj.Length; i++)
                        {
                            // Rows whose CODE is exactly empty are skipped. A null CODE is not
                            // equal to "", so it still produces a row with an empty code element.
                            if (ArrObj[i].CODE != "")
                            {
                                builder.Append("<row>");
                                // SecurityElement.Escape turns <, >, &, double quote and
                                // apostrophe into entities, so a code such as "A&B" is written as
                                // "A&amp;B".
                                builder.Append("<code>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].CODE)) + "</code>");
                                // The description goes through CData so that a "]]>" inside it
                                // cannot close the section early.
                                builder.Append("<description><![CDATA[" + CData(Convert.ToString(ArrObj[i].DESC)) + "]]></description>");
                                builder.Append("<del_flag>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].FREEZE)) + "</del_flag>");
                                // MODE is copied into the mode element without any check on its
                                // value.
                                builder.Append("<mode>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].MODE)) + "</mode>");
                                builder.Append("<inquiry_flg>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].InquiryFlg)) + "</inquiry_flg>");
                                // row_id is the position in the input array plus one, not a count
                                // of the rows written. For three entries where the second has an
                                // empty CODE, the rows carry 1 and 3.
                                builder.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                                builder.Append("</row>");
                            }
                        }
                        builder.Append("</User></main>");
                    }
                    // Assigned even when nothing was appended, so XML from an earlier call is
                    // never sent by this save.
                    LsXMLAcc = builder.ToString();
                    bGenerateXML = true;
                    if (Result_builder.ToString().Trim() != string.Empty)
                    {
                        bGenerateXML = false;
                        ReturnMessage = Result_builder.ToString().Trim();

                    }
                    if (blnErrorCode == false)
                    {
                        bGenerateXML = false;

                    }
                }
                catch (Exception ex)
                {
                    CatchMessage = ex.Message;
                    bGenerateXML = false;
                }
                return bGenerateXML;
            }

            /// <summary>
            /// Makes text safe inside a CDATA section by splitting every "]]&gt;" across two
            /// sections. "a]]&gt;b" becomes "a]]]]&gt;&lt;![CDATA[&gt;b", which inside the caller's
            /// wrapper parses back to "a]]" followed by "&gt;b", giving the original text. Null
            /// becomes an empty string.
            /// </summary>
            private static string CData(string value)
            {
                return value == null ? string.Empty : value.Replace("]]>", "]]]]><![CDATA[>");
            }

        }


        /// <summary>
        /// One row of the code list as passed to UserDefinedCodes.SaveRecord; every value starts as
        /// an empty string rather than null.
        /// </summary>
        public class UserCodeList
        {
            private string LsCode = string.Empty;
            private string LsDesc = string.Empty;
            private string LsFreeze = string.Empty;
            private string LsMode = string.Empty;
            private string LsInquiryFlg = string.Empty;
            public UserCodeList()
            { }

            public string CODE
            {
                set { LsCode = value; }
                get { return LsCode; }
            }

            public string DESC
            {
                set { LsDesc = value; }
                get { return LsDesc; }
            }

            /// <summary>
            /// Serialised as the del_flag element.
            /// </summary>
            public string FREEZE
            {
                set { LsFreeze = value; }
                get { return LsFreeze; }
            }

            public string MODE
            {
                set { LsMode = value; }
                get { return LsMode; }
            }

            /// <summary>
            /// Serialised as the inquiry_flg element.
            /// </summary>
            public string InquiryFlg
            {
                set { LsInquiryFlg = value; }
                get { return LsInquiryFlg; }
            }
        }


        /// <summary>
        /// Holds the filter for a data-list fetch: set the properties, then call FetchDataList.
        /// That method sends only MENU_ID, USER_ID and TERM_ID together with the property id.
        /// </summary>
        public class UserDefinedData
        {
            private string LsUserID = string.Empty;
            private string LsMenuID = string.Empty;
            private string LsIncidentType = string.Empty;
            private string LsStatus = string.Empty;
            private string LsFromDate = string.Empty;
            private string LsFromTime = string.Empty;
            private string LsToDate = string.Empty;
            private string LsToTime = string.Empty;
            private string LsTermId = string.Empty;
            public UserDefinedData()
            { }

            public string USER_ID
            {
                set { LsUserID = value; }
                get { return LsUserID; }
            }

            public string MENU_ID
            {
                set { LsMenuID = value; }
                get { return LsMenuID; }
            }

            public string INCIDENT_TYPE
            {
                set { LsIncidentType = value; }
                get { return LsIncidentType; }
            }

            public string STATUS
            {
                set { LsStatus = value; }
                get { return LsStatus; }
            }

            public string FROM_DATE
            {
                set { LsFromDate = value; }
                get { return LsFromDate; }
            }

            public string FROM_TIME
            {
                set { LsFromTime = value; }
                get { return LsFromTime; }
            }

            public string TO_DATE
            {
                set { LsToDate = value; }
                get { return LsToDate; }
            }

            public string TO_TIME
            {
                set { LsToTime = value; }
                get { return LsToTime; }
            }

            public string TERM_ID
            {
                set { LsTermId = value; }
                get { return LsTermId; }
            }

            /// <summary>
            /// Runs the data-list routine and renames its first table "DataList". Unlike the
            /// LoadUserCode methods, it returns true even when no table comes back, so callers must
            /// check ds.Tables.Count themselves; only an exception yields false.
            /// </summary>
            public bool FetchDataList(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
            {
                bool bRet = false;
                SqlParameter[] parameters = {
                                            new SqlParameter("@module_id", SqlDbType.NVarChar,5),
                                            new SqlParameter("@property_id", SqlDbType.NVarChar,5),
                                            new SqlParameter("@user_code", SqlDbType.NVarChar,4),
                                            new SqlParameter("@term_id", SqlDbType.NVarChar,50)
                                            };
                // MENU_ID is sent as @module_id and is declared five characters wide here, while
                // the save methods declare the menu id with ten.
                parameters[0].Value = LsMenuID;
                parameters[1].Value = PropertyID;
                // USER_ID is sent as @user_code and is declared four characters wide.
                parameters[2].Value = LsUserID;
                parameters[3].Value = LsTermId;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    // ds is replaced by the returned set, and only when the call does not throw.
                    ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchUserDefinedData", parameters);

                    if (ds.Tables.Count > 0)
                    {
                        ds.Tables[0].TableName = "DataList";
                    }

                    bRet = true;
                }
                catch (Exception ex)
                {
                    bRet = false;
                    CatchMessage = ex.Message;
                }
                return bRet;
            }
        }

     /// <summary>
     /// Follows the same load and save steps as UserDefinedCodes, applied to links between user
     /// codes and fields. Its rows are UserDefinedFieldListLinkList and its XML root is main/Link.
     /// </summary>
     public class UserDefinedFieldListLink
        {
            private string LsMenuId = string.Empty;
            private string LsUserCode = string.Empty;
            private string LsFreeze = "N";
            private string LsXMLAcc = string.Empty;
            private string LsTermId = string.Empty;
            public UserDefinedFieldListLink()
            { }
            public string MENU_ID
            {
                set { LsMenuId = value; }
                get { return LsMenuId; }
            }
            public string USER_CODE
            {
                set { LsUserCode = value; }
                get { return LsUserCode; }
            }
            public string FREEZE
            {
                set { LsFreeze = value; }
                get { return LsFreeze; }
            }

            public string TERM_ID
            {
                set { LsTermId = value; }
                get { return LsTermId; }
            }

            /// <summary>
            /// Loads the link list and returns true only when a table comes back, which is renamed
            /// "UserFieldLink".
            /// </summary>
            public bool LoadUserCode(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
            {
                bool bRet = false;
                SqlParameter[] parameters = {
                                            new SqlParameter("@property_id", SqlDbType.NVarChar,5),
                                            new SqlParameter("@term_id", SqlDbType.NVarChar,50)
                                            };
                parameters[0].Value = LsPropertyID;
                parameters[1].Value = LsTermId;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchUserDefinedFieldListLink", parameters);

                    if (ds.Tables.Count > 0)
                    {
                        ds.Tables[0].TableName = "UserFieldLink";
                        bRet = true;
                    }
                    else
                    {
                        bRet = false;
                    }
                }
                catch (Exception ex)
                {
                    bRet = false;
                    CatchMessage = ex.Message;
                }
                return bRet;
            }

            public bool SaveRecord(string ConfigPath, string LsPropertyID, UserDefinedFieldListLinkList[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
            {
                bool bRet = false;
                if (GenerateXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
                {
                    SqlParameter[] parameters = {
                                                new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                                new SqlParameter("@xml_User",SqlDbType.NText),
                                                new SqlParameter("@user_code", SqlDbType.NVarChar, 4),
                                                new SqlParameter("@menu_id",SqlDbType.NVarChar, 10),
                                                new SqlParameter("@term_id",SqlDbType.NVarChar,50),
                                                new SqlParameter("@error_code",SqlDbType.VarChar,255),
						                        new SqlParameter("@return_status",SqlDbType.Int)
                                                };
                    parameters[0].Value = LsPropertyID;
                    // An empty array gives NULL XML, the same rule as for the code list.
                    if (LsXMLAcc.Trim() != "")
                    {
                        parameters[1].Value = LsXMLAcc;
                    }
                    else
                    {
                        parameters[1].Value = DBNull.Value;
                    }
                    parameters[2].Value = LsUserCode;
                    parameters[3].Value = LsMenuId;
                    parameters[4].Value = LsTermId;
                    parameters[5].Direction = ParameterDirection.Output;
                    parameters[6].Direction = ParameterDirection.Output;

                    try
                    {
                        // Loads the connection string lazily like the other methods, so the config
                        // path of whichever call first finds it empty decides it.
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveUserDefinedFieldListLink", parameters);
                        if (Convert.ToInt32(parameters[6].Value) == 1)
                        {
                            bRet = true;
                        }
                        else
                        {
                            bRet = false;
                        }
                        ReturnMessage = Convert.ToString(parameters[5].Value);
                    }
                    catch (Exception ex)
                    {
                        bRet = false;
                        CatchMessage = ex.Message;

                    }
                }
                else
                {
                    bRet = false;
                }
                return bRet;
            }

            /// <summary>
            /// Unlike the code list, every element here is wrapped in CDATA instead of being
            /// entity-escaped, and rows are kept when USR_CODE is non-empty. A null array fails on
            /// Length and returns false with the exception text.
            /// </summary>
            private bool GenerateXML(UserDefinedFieldListLinkList[] ArrObj, ref string CatchMessage, ref string ReturnMessage)
            {

                bool bGenerateXML = false;
                bool blnErrorCode = true;
                StringBuilder builder = new StringBuilder();
                StringBuilder Result_builder = new StringBuilder();
                try
                {


                    if (ArrObj.Length > 0)
                    {
                        builder.Append("<main><Link>");

                        for (int i = 0; i < ArrObj.Length; i++)
                        {
                            // Skips rows with an empty USR_CODE. row_id still follows the array
                            // index, so gaps appear where rows were skipped.
                            if (ArrObj[i].USR_CODE != "")
                            {
                                builder.Append("<row>");
                                // SEQ_NO is already an integer and is written as its decimal
                                // digits, so 7 becomes "7". Digits cannot contain "]]>", so no
                                // CData call is needed.
                                builder.Append("<seq_no><![CDATA[" + Convert.ToInt32(ArrObj[i].SEQ_NO).ToString() + "]]></seq_no>");
                                builder.Append("<usr_code><![CDATA[" + CData(Convert.ToString(ArrObj[i].USR_CODE)) + "]]></usr_code>");
                                builder.Append("<field_code><![CDATA[" + CData(Convert.ToString(ArrObj[i].FIELD_CODE)) + "]]></field_code>");
                                builder.Append("<field_desc><![CDATA[" + CData(Convert.ToString(ArrObj[i].DESC)) + "]]></field_desc>");
                                // FREEZE is sent as del_flag, the same naming the code list uses.
                                builder.Append("<del_flag><![CDATA[" + CData(Convert.ToString(ArrObj[i].FREEZE)) + "]]></del_flag>");
                                builder.Append("<mode><![CDATA[" + CData(Convert.ToString(ArrObj[i].MODE)) + "]]></mode>");
                                builder.Append("<row_id><![CDATA[" + Convert.ToString(i + 1) + "]]></row_id>");
                                builder.Append("</row>");
                            }
                        }
                        builder.Append("</Link></main>");
                    }
                    // Overwritten on every call so that SaveRecord never sends a stale list.
                    LsXMLAcc = builder.ToString();
                    bGenerateXML = true;
                    if (Result_builder.ToString().Trim() != string.Empty)
                    {
                        bGenerateXML = false;
                        ReturnMessage = Result_builder.ToString().Trim();

                    }
                    if (blnErrorCode == false)
                    {
                        bGenerateXML = false;

                    }
                }
                catch (Exception ex)
                {
                    CatchMessage = ex.Message;
                    bGenerateXML = false;
                }
                return bGenerateXML;
            }

            /// <summary>
            /// Splits any "]]&gt;" across two CDATA sections so that the value comes back unchanged
            /// when parsed; null gives an empty string.
            /// </summary>
            private static string CData(string value)
            {
                return value == null ? string.Empty : value.Replace("]]>", "]]]]><![CDATA[>");
            }

        }

        /// <summary>
        /// One link row: a sequence number plus user code, field code, description, freeze flag and
        /// mode, which default to zero or empty strings.
        /// </summary>
        public class UserDefinedFieldListLinkList
        {
            private Int32 seq_no = 0;
            private string LsUsrCode = string.Empty;
            private string LsFieldCode = string.Empty;
            private string LsDesc = string.Empty;
            private string LsFreeze = string.Empty;
            private string LsMode = string.Empty;
            public UserDefinedFieldListLinkList()
            { }
            public Int32 SEQ_NO
            {
                set { seq_no = value; }
                get { return seq_no; }
            }
            public string USR_CODE
            {
                set { LsUsrCode = value; }
                get { return LsUsrCode; }
            }
            public string FIELD_CODE
            {
                set { LsFieldCode = value; }
                get { return LsFieldCode; }
            }
            public string DESC
            {
                set { LsDesc = value; }
                get { return LsDesc; }
            }
            public string FREEZE
            {
                set { LsFreeze = value; }
                get { return LsFreeze; }
            }
            public string MODE
            {
                set { LsMode = value; }
                get { return LsMode; }
            }
        }

        /// <summary>
        /// Handles user-defined field definitions in the same way, with rows of type UserFieldList,
        /// XML root main/Field, and the XML kept in LsXML.
        /// </summary>
        public class UserDefinedFields
        {
            private string LsMenuId = string.Empty;
            private string LsUserCode = string.Empty;
            private string LsFreeze = "N";
            private string LsXML = string.Empty;
            private string LsTermId = string.Empty;
            public UserDefinedFields()
            { }
            public string MENU_ID
            {
                set { LsMenuId = value; }
                get { return LsMenuId; }
            }
            public string USER_CODE
            {
                set { LsUserCode = value; }
                get { return LsUserCode; }
            }
            public string FREEZE
            {
                set { LsFreeze = value; }
                get { return LsFreeze; }
            }

            public string TERM_ID
            {
                set { LsTermId = value; }
                get { return LsTermId; }
            }

            /// <summary>
            /// Loads the field definitions and returns true only if a table comes back, which is
            /// renamed "UserField".
            /// </summary>
            public bool LoadUserCode(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
            {
                bool bRet = false;
                SqlParameter[] parameters = {
                                            new SqlParameter("@property_id", SqlDbType.NVarChar,5),
                                            new SqlParameter("@term_id", SqlDbType.NVarChar,50)
                                            };
                parameters[0].Value = LsPropertyID;
                parameters[1].Value = LsTermId;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchUserDefinedFields", parameters);

                    if (ds.Tables.Count > 0)
                    {
                        ds.Tables[0].TableName = "UserField";
                        bRet = true;
                    }
                    else
                    {
                        bRet = false;
                    }
                }
                catch (Exception ex)
                {
                    bRet = false;
                    CatchMessage = ex.Message;
                }
                return bRet;
            }

            /// <summary>
            /// Generates the field XML into LsXML, then calls the field save routine with it. The
            /// status and message are handled as in the other SaveRecord methods.
            /// </summary>
            public bool SaveRecord(string ConfigPath, string LsPropertyID, UserFieldList[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
            {
                bool bRet = false;
                if (GenerateXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
                {
                    SqlParameter[] parameters = {
                                                new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                                new SqlParameter("@xml_User",SqlDbType.NText),
                                                new SqlParameter("@user_code", SqlDbType.NVarChar, 4),
                                                new SqlParameter("@menu_id",SqlDbType.NVarChar, 10),
                                                new SqlParameter("@term_id",SqlDbType.NVarChar,50),
                                                new SqlParameter("@error_code",SqlDbType.VarChar,255),
						                        new SqlParameter("@return_status",SqlDbType.Int)
                                                };
                    parameters[0].Value = LsPropertyID;
                    // Empty XML, which only a zero-length array produces, is sent as NULL.
                    if (LsXML.Trim() != "")
                    {
                        parameters[1].Value = LsXML;
                    }
                    else
                    {
                        parameters[1].Value = DBNull.Value;
                    }
                    parameters[2].Value = LsUserCode;
                    parameters[3].Value = LsMenuId;
                    parameters[4].Value = LsTermId;
                    parameters[5].Direction = ParameterDirection.Output;
                    parameters[6].Direction = ParameterDirection.Output;

                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveUserDefinedField", parameters);
                        if (Convert.ToInt32(parameters[6].Value) == 1)
                        {
                            bRet = true;
                        }
                        else
                        {
                            bRet = false;
                        }
                        ReturnMessage = Convert.ToString(parameters[5].Value);
                    }
                    catch (Exception ex)
                    {
                        bRet = false;
                        CatchMessage = ex.Message;

                    }
                }
                else
                {
                    bRet = false;
                }
                return bRet;
            }

            /// <summary>
            /// Writes one row for each entry with a non-empty USR_CODE. Codes, type, flags and
            /// is_unique are entity-escaped, and only the description uses CDATA.
            /// </summary>
            private bool GenerateXML(UserFieldList[] ArrObj, ref string CatchMessage, ref string ReturnMessage)
            {

                bool bGenerateXML = false;
                bool blnErrorCode = true;
                StringBuilder builder = new StringBuilder();
                StringBuilder Result_builder = new StringBuilder();
                try
                {


                    if (ArrObj.Length > 0)
                    {
                        builder.Append("<main><Field>");

                        for (int i = 0; i < ArrObj.Length; i++)
                        {
                            if (ArrObj[i].USR_CODE != "")
                            {
                                builder.Append("<row>");
                                builder.Append("<usr_code>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].USR_CODE)) + "</usr_code>");
                                builder.Append("<field_code>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].FIELD_CODE)) + "</field_code>");
                                builder.Append("<field_type>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].FIELD_TYPE)) + "</field_type>");
                                builder.Append("<field_desc><![CDATA[" + CData(Convert.ToString(ArrObj[i].FIELD_DESC)) + "]]></field_desc>");
                                builder.Append("<del_flag>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].FREEZE)) + "</del_flag>");
                                builder.Append("<mode>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].MODE)) + "</mode>");
                                // IS_UNIQUE is passed through unchanged; no check on its value
                                // happens here.
                                builder.Append("<is_unique>" + SecurityElement.Escape(Convert.ToString(ArrObj[i].IS_UNIQUE)) + "</is_unique>");
                                // Based on the array index plus one, so skipped rows leave gaps in
                                // the numbering.
                                builder.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                                builder.Append("</row>");
                            }
                        }
                        builder.Append("</Field></main>");
                    }
                    // Always reset, even for an empty array, so XML from an earlier call is not
                    // sent again.
                    LsXML = builder.ToString();
                    bGenerateXML = true;
                    if (Result_builder.ToString().Trim() != string.Empty)
                    {
                        bGenerateXML = false;
                        ReturnMessage = Result_builder.ToString().Trim();

                    }
                    if (blnErrorCode == false)
                    {
                        bGenerateXML = false;

                    }
                }
                catch (Exception ex)
                {
                    CatchMessage = ex.Message;
                    bGenerateXML = false;
                }
                return bGenerateXML;
            }

            /// <summary>
            /// Same CDATA splitting as the other classes: "]]&gt;" is broken across two sections,
            /// and null becomes empty.
            /// </summary>
            private static string CData(string value)
            {
                return value == null ? string.Empty : value.Replace("]]>", "]]]]><![CDATA[>");
            }

        }


        /// <summary>
        /// One field-definition row for UserDefinedFields.SaveRecord; all its values default to
        /// empty strings.
        /// </summary>
        public class UserFieldList
        {
            private string LsUsrCode = string.Empty;
            private string LsFieldCode = string.Empty;
            private string LsFieldType = string.Empty;
            private string LsFieldDesc = string.Empty;
            private string LsFreeze = string.Empty;
            private string LsMode = string.Empty;
            private string LsIsUnique = string.Empty;
            public UserFieldList()
            { }

            public string USR_CODE
            {
                set { LsUsrCode = value; }
                get { return LsUsrCode; }
            }

            public string FIELD_CODE
            {
                set { LsFieldCode = value; }
                get { return LsFieldCode; }
            }

            public string FIELD_TYPE
            {
                set { LsFieldType = value; }
                get { return LsFieldType; }
            }

            /// <summary>
            /// Written inside CDATA, so unlike the other values in the row it may contain markup
            /// characters without escaping.
            /// </summary>
            public string FIELD_DESC
            {
                set { LsFieldDesc = value; }
                get { return LsFieldDesc; }
            }

            public string FREEZE
            {
                set { LsFreeze = value; }
                get { return LsFreeze; }
            }

            public string MODE
            {
                set { LsMode = value; }
                get { return LsMode; }
            }
            public string IS_UNIQUE
            {
                set { LsIsUnique = value; }
                get { return LsIsUnique; }
            }
        }
    }
}
