/*
 * Stores uploaded member documents and the document-type setup for a property by calling SQL
 * Server stored procedures through DataHelper. Callers must set the PROPERTY_ID, VO_FORM,
 * ACCOUNT_ID, USER_ID and MENU_ID properties first, because the save methods read the backing
 * fields rather than arguments; the load methods take the property id as an argument instead. The
 * save paths first turn the item arrays into XML strings held in XML and XML1, then pass those
 * strings to a procedure. Every method reports its outcome as a bool and puts exception text in
 * CatchMessage.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Text;
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Settings
{
    /// <summary>
    /// One instance carries the state for one request: the properties feed the stored procedure
    /// parameters, and XML and XML1 are rewritten by the generator methods, so an instance reused
    /// across saves keeps the previous XML when a later array is empty.
    /// </summary>
    public class DocumentUpload
    {
        //Variable Declaration - Start Here
        #region

        private string LsMenuId = string.Empty;
        /// <summary>
        /// Read by SaveDocumentUploadData and SaveDocumentUploadSetupData; the two load methods and
        /// FetchDocumentUploadData take a parameter of the same name that hides this field, so
        /// setting PROPERTY_ID has no effect on them.
        /// </summary>
        private string LsPropertyID = string.Empty;
        private string LsVoForm = string.Empty;
        private string LsAccountID = string.Empty;
        private string LsUserId = string.Empty;
        /// <summary>
        /// Backs DOCCODE; LoadUploadDocumentLinkFormTable takes its own LsDocCode argument, which
        /// hides this field.
        /// </summary>
        private string LsDocCode = string.Empty;
        private string LsDocPath = string.Empty;
        private string LsMode = string.Empty;
        /// <summary>
        /// Holds the XML built by GenerateDataXML or GenerateSetupDataXML, whichever ran last,
        /// since both write it through the XML property.
        /// </summary>
        private string LsXML = string.Empty;
        private string LsXML1 = string.Empty;
        #endregion
        //Variable Declaration - End Here

        #region " Properties "

        public string MENU_ID        //Property - START HERE
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }

        public string PROPERTY_ID        //Property - START HERE
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }
        }

        public string VO_FORM        //Property - START HERE
        {
            get { return LsVoForm; }
            set { LsVoForm = value; }
        }

        public string ACCOUNT_ID        //Property - START HERE
        {
            get { return LsAccountID; }
            set { LsAccountID = value; }
        }

        public string USER_ID        //Property - START HERE
        {
            get { return LsUserId; }
            set { LsUserId = value; }
        }

        /// <summary>
        /// Set by the generator methods as well as by callers; whatever value is present when a
        /// save builds its parameters is what the procedure receives.
        /// </summary>
        public string XML        //Property - START HERE
        {
            get { return LsXML; }
            set { LsXML = value; }
        }

        public string XML1        //Property - START HERE
        {
            get { return LsXML1; }
            set { LsXML1 = value; }
        }

        public string MODE        //Property - START HERE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }

        public string DOCCODE        //Property - START HERE
        {
            get { return LsDocCode; }
            set { LsDocCode = value; }
        }

        #region "Functions"

        public bool LoadUploadDocumentSetupTable(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        { //To Validate DataBase Information - start here
            bool _functionReturnValue = false;
            SqlParameter[] sqlParams = new SqlParameter[2];


            sqlParams[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            sqlParams[0].Value = LsPropertyID;
            sqlParams[1] = new SqlParameter("@doc_code", SqlDbType.NChar, 4);
            sqlParams[1].Value = null;

            try
            {
                // CoreCommon.CONNECTION_STRING is shared static state, so the config at ConfigPath
                // is read only by the first call that finds it empty; later calls ignore
                // ConfigPath.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_upload_documentsetup", sqlParams);
                // Any call that does not throw counts as success, even one that returns no rows.
                _functionReturnValue = true;

            }
            catch (Exception ex)
            {
                _functionReturnValue = false;
                CatchMessage = ex.Message;
            }
            //To Validate DataBase Information - end here
            return _functionReturnValue;
        }

        /// <summary>
        /// Fetches the uploaded documents for the property passed in and for the VO_FORM and
        /// ACCOUNT_ID set on the instance, via clb_fetch_upload_details.
        /// </summary>
        public bool FetchDocumentUploadData(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        { //To Validate DataBase Information - start here
            bool _functionReturnValue = false;
            SqlParameter[] sqlParams = new SqlParameter[3];

            sqlParams[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            sqlParams[0].Value = LsPropertyID;
            sqlParams[1] = new SqlParameter("@vo_form", SqlDbType.NChar, 15);
            sqlParams[1].Value = LsVoForm;
            sqlParams[2] = new SqlParameter("@account_id", SqlDbType.NVarChar, 50);
            sqlParams[2].Value = LsAccountID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_upload_details", sqlParams);
                _functionReturnValue = true;
                // The first row of the first table carries a flag column; when it reads "1" the
                // data is still returned in ds but the method reports false. If the result has no
                // table or no row, this indexing throws and the catch returns false with the
                // exception text.
                if (Convert.ToString(ds.Tables[0].Rows[0]["flag"]) == "1")
                {
                    _functionReturnValue = false;

                }
            }
            catch (Exception ex)
            {
                _functionReturnValue = false;
                CatchMessage = ex.Message;
            }
            //To Validate DataBase Information - end here
            return _functionReturnValue;
        }

        public bool LoadUploadDocumentLinkFormTable(string ConfigPath, string LsPropertyID, string LsDocCode, ref DataSet ds, ref string CatchMessage)
        {
            bool _functionReturnValue = false;
            SqlParameter[] sqlParams = new SqlParameter[2];

            sqlParams[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            sqlParams[0].Value = LsPropertyID;
            sqlParams[1] = new SqlParameter("@doc_code", SqlDbType.NChar, 4);
            sqlParams[1].Value = LsDocCode;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_upload_documentsetup", sqlParams);
                _functionReturnValue = true;

            }
            catch (Exception ex)
            {
                _functionReturnValue = false;
                CatchMessage = ex.Message;
            }
            //To Validate DataBase Information - end here
            return _functionReturnValue;
        }

        /// <summary>
        /// Moves each new or replaced file from TEMP/ScannedDocument to ScannedDocument under the
        /// application root, calls clb_save_upload_details, and only after that call returns 0
        /// deletes the files queued for removal. Returns true only on that path; a rejected path, a
        /// missing temp file for an insert, a non-zero result or an exception all give false, and
        /// only an exception sets CatchMessage.
        /// </summary>
        public bool SaveDocumentUploadData(string ConfigPath, DocumentUploadData[] docuploaddata, ref DataSet ds, ref string CatchMessage)
        {
            bool _functionReturnValue = false;

            // The XML must be built before the parameters are made, because @xml takes LsXML's
            // value when it is assigned below.
            if (this.GenerateDataXML(docuploaddata, ref CatchMessage))
            {
                SqlParameter[] sqlParams = new SqlParameter[5];

                sqlParams[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                sqlParams[0].Value = LsPropertyID;
                sqlParams[1] = new SqlParameter("@vo_form", SqlDbType.NChar, 15);
                sqlParams[1].Value = LsVoForm;
                sqlParams[2] = new SqlParameter("@account_id", SqlDbType.NVarChar, 50);
                sqlParams[2].Value = LsAccountID;
                sqlParams[3] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
                sqlParams[3].Value = LsUserId;
                sqlParams[4] = new SqlParameter("@xml", SqlDbType.Text);
                sqlParams[4].Value = LsXML;

                try
                {
                    string docTempPath = "";
                    string docPath = "";
                    // Files to delete are only collected during the loop, so nothing is removed
                    // unless the database save succeeds.
                    List<string> LarrToDelete = new List<string>();
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }

                    //copy from one folder to another in case of Insert or Edit and delete in case of Delete
                    foreach (var arrayItem in docuploaddata)
                    {
                        // Both folders come from the current HTTP request, so this needs an active
                        // HttpContext; without one, the access throws and the catch returns false.
                        string docTempFolder = HttpContext.Current.Request.PhysicalApplicationPath + "TEMP/ScannedDocument/";
                        string docFolder = HttpContext.Current.Request.PhysicalApplicationPath + "ScannedDocument/";
                        docTempPath = docTempFolder + arrayItem.FILE_NAME;
                        docPath = docFolder + arrayItem.FILE_NAME;

                        // FILE_NAME comes from the item, so each resolved path is checked against
                        // its folder. The first item that escapes stops the save with false before
                        // the database is touched, while files copied for earlier items stay where
                        // they were copied.
                        if (!IsWithinFolder(docTempFolder, docTempPath) || !IsWithinFolder(docFolder, docPath))
                        {
                            _functionReturnValue = false;
                            return _functionReturnValue;
                        }

                        // Temp file present with MODE "I", or with MODE "U" and no DELETE_FLAG
                        // "D": copy over the stored file and queue the temp copy for deletion.
                        // Temp file absent with MODE "I": fail, since there is nothing to insert.
                        // Temp file absent, any other mode, DELETE_FLAG "D": queue the stored file
                        // for deletion. Example: MODE "U", DELETE_FLAG "D", no temp file means
                        // ScannedDocument/FILE_NAME is removed after the save.
                        if (File.Exists(docTempPath))
                        {
                            // A "U" item flagged "D" whose temp file still exists is neither
                            // copied nor queued.
                            if (arrayItem.MODE == "U" && arrayItem.DELETE_FLAG != "D")
                            {
                                // The third argument lets the copy overwrite a stored file of the
                                // same name.
                                File.Copy(docTempPath, docPath, true);
                                LarrToDelete.Add(docTempPath);
                            }
                            if (arrayItem.MODE == "I")
                            {
                                File.Copy(docTempPath, docPath, true);
                                LarrToDelete.Add(docTempPath);
                            }
                        }
                        else
                        {
                            if (arrayItem.MODE == "I")
                            {
                                _functionReturnValue = false;
                                return _functionReturnValue;
                            }
                            else
                            {
                                if (arrayItem.DELETE_FLAG == "D")
                                { LarrToDelete.Add(docPath); }
                            }
                        }
                    }

                    // Success is taken to be a return value of 0 from DataHelper.ExecuteNonQuery;
                    // any other value skips the deletions and falls through to return false.
                    if (DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_upload_details", sqlParams) == 0)
                    {
                        foreach (string LsFile in LarrToDelete)
                        {
                            // A delete that throws lands in the catch, so the method reports false
                            // even though the database save already went through.
                            File.Delete(LsFile);
                        }
                        _functionReturnValue = true;
                        return _functionReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    _functionReturnValue = false;
                    CatchMessage = ex.Message;
                }
            }
            return _functionReturnValue;
        }

        /// <summary>
        /// Resolves both paths with Path.GetFullPath so segments like ".." collapse, then requires
        /// the file path to start with the folder plus a trailing separator. Example: file name
        /// "../web.config" under ScannedDocument resolves to the application root, which lacks that
        /// prefix, so the result is false. The trailing separator also keeps a sibling such as
        /// "ScannedDocumentOld" from matching, and the comparison ignores case.
        /// </summary>
        private static bool IsWithinFolder(string baseFolder, string filePath)
        {
            string root = Path.GetFullPath(baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(filePath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds &lt;main&gt;&lt;doc_upload_data&gt; with one &lt;row&gt; per item and stores it
        /// in XML. Text fields go inside CDATA so characters like &lt; and &amp; need no escaping;
        /// row_no and mode are written raw. An empty array returns true without touching XML, so
        /// LsXML keeps its earlier value; a null array throws and returns false with the message.
        /// </summary>
        private bool GenerateDataXML(DocumentUploadData[] ArgTemp, ref string CatchMessage)
        {
            bool _functionReturnValue = true;
            StringBuilder XML = new StringBuilder();
            try
            {
                if (ArgTemp.Length > 0)
                {
                    XML.Append("<main><doc_upload_data>");
                    for (int i = 0; i < ArgTemp.Length; i++)
                    {
                        XML.Append("<row>");
                        XML.Append("<row_no>" + System.Convert.ToString(ArgTemp[i].ROW_NO) + "</row_no>");
                        XML.Append("<mode>" + System.Convert.ToString(ArgTemp[i].MODE) + "</mode>");
                        XML.Append("<doc_code><![CDATA[" + System.Convert.ToString(ArgTemp[i].DOC_CODE) + "]]></doc_code>");
                        XML.Append("<doc_no><![CDATA[" + System.Convert.ToString(ArgTemp[i].DOC_NUMBER) + "]]></doc_no>");
                        XML.Append("<file_name><![CDATA[" + System.Convert.ToString(ArgTemp[i].FILE_NAME) + "]]></file_name>");
                        XML.Append("<org_file_name><![CDATA[" + System.Convert.ToString(ArgTemp[i].ORG_FILE_NAME) + "]]></org_file_name>");
                        XML.Append("<delete_flag><![CDATA[" + System.Convert.ToString(ArgTemp[i].DELETE_FLAG) + "]]></delete_flag>");
                        XML.Append("</row>");
                    }
                    XML.Append("</doc_upload_data></main>");
                    // The local StringBuilder is also named XML, so "this." is needed to reach the
                    // property.
                    this.XML = XML.ToString();
                    _functionReturnValue = true;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                _functionReturnValue = false;
            }
            return _functionReturnValue;
        }


        /* Start of Document Upload Setup Data*/

        public bool SaveDocumentUploadSetupData(string ConfigPath, DocumentUploadSetupData[] docuploadsetupdata, DocumentUploadPopupData[] docuploadpopupdata, ref DataSet ds, ref string CatchMessage)
        { //To Validate DataBase Information - start here
            // Saves the document type setup and its form links for MENU_ID in one call to
            // clb_save_documentsetup_details, with the setup rows as @xml_setup and the popup rows
            // as @xml_form. Because of the &&, the popup XML is not built when the setup XML
            // fails. Returns true only when the call returns 0.
            bool _functionReturnValue = false;

            if (this.GenerateSetupDataXML(docuploadsetupdata, ref CatchMessage) && this.GeneratePopupDataXML(docuploadpopupdata, ref CatchMessage))
            {
                SqlParameter[] sqlParams = new SqlParameter[5];

                sqlParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                sqlParams[0].Value = LsPropertyID;
                sqlParams[1] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                sqlParams[1].Value = LsMenuId;
                sqlParams[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
                sqlParams[2].Value = LsUserId;
                sqlParams[3] = new SqlParameter("@xml_setup", SqlDbType.Text);
                sqlParams[3].Value = LsXML;
                sqlParams[4] = new SqlParameter("@xml_form", SqlDbType.Text);
                sqlParams[4].Value = LsXML1;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    if (DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_documentsetup_details", sqlParams) == 0)
                    {
                        _functionReturnValue = true;
                    }
                    else
                    { _functionReturnValue = false; }
                }
                catch (Exception ex)
                {
                    _functionReturnValue = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            { _functionReturnValue = false; }
            //To Validate DataBase Information - end here
            return _functionReturnValue;
        }


        /// <summary>
        /// Works like GenerateDataXML for setup rows: &lt;doc_upload_setup_data&gt;, with FREEZE
        /// written as frozen_flag, stored in XML; empty input leaves XML unchanged.
        /// </summary>
        private bool GenerateSetupDataXML(DocumentUploadSetupData[] ArgTemp, ref string CatchMessage)
        {
            bool _functionReturnValue = true;
            StringBuilder XML = new StringBuilder();
            try
            {
                if (ArgTemp.Length > 0)
                {
                    XML.Append("<main><doc_upload_setup_data>");
                    for (int i = 0; i < ArgTemp.Length; i++)
                    {
                        XML.Append("<row>");
                        XML.Append("<row_no>" + System.Convert.ToString(ArgTemp[i].ROWNO) + "</row_no>");
                        XML.Append("<mode>" + System.Convert.ToString(ArgTemp[i].MODE) + "</mode>");
                        XML.Append("<doc_code><![CDATA[" + System.Convert.ToString(ArgTemp[i].DOCCODE) + "]]></doc_code>");
                        XML.Append("<description><![CDATA[" + System.Convert.ToString(ArgTemp[i].DESCRIPTION) + "]]></description>");
                        XML.Append("<frozen_flag><![CDATA[" + System.Convert.ToString(ArgTemp[i].FREEZE) + "]]></frozen_flag>");
                        XML.Append("</row>");
                    }
                    XML.Append("</doc_upload_setup_data></main>");
                    this.XML = XML.ToString();
                    _functionReturnValue = true;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                _functionReturnValue = false;
            }
            return _functionReturnValue;
        }

        /// <summary>
        /// Writes into XML1 rather than XML, so it can run after GenerateSetupDataXML without
        /// overwriting the setup XML. FROZEN_FLAG goes out under the tag chk_to_see, and empty
        /// input leaves XML1 unchanged.
        /// </summary>
        private bool GeneratePopupDataXML(DocumentUploadPopupData[] ArgTemp, ref string CatchMessage)
        {
            bool _functionReturnValue = true;
            StringBuilder XML = new StringBuilder();
            try
            {
                if (ArgTemp.Length > 0)
                {
                    XML.Append("<main><doc_upload_popup_data>");
                    for (int i = 0; i < ArgTemp.Length; i++)
                    {
                        XML.Append("<row>");
                        XML.Append("<row_no>" + System.Convert.ToString(ArgTemp[i].ROWID) + "</row_no>");
                        XML.Append("<vo_form><![CDATA[" + System.Convert.ToString(ArgTemp[i].VOFORM) + "]]></vo_form>");
                        XML.Append("<chk_to_see><![CDATA[" + System.Convert.ToString(ArgTemp[i].FROZEN_FLAG) + "]]></chk_to_see>");
                        XML.Append("<description><![CDATA[" + System.Convert.ToString(ArgTemp[i].DESCRIPTION) + "]]></description>");
                        XML.Append("<doc_code><![CDATA[" + System.Convert.ToString(ArgTemp[i].DOCCODE) + "]]></doc_code>");
                        XML.Append("</row>");
                    }
                    XML.Append("</doc_upload_popup_data></main>");
                    this.XML1 = XML.ToString();
                    _functionReturnValue = true;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                _functionReturnValue = false;
            }
            return _functionReturnValue;
        }

        /* End of Document Upload Setup Data*/

        #endregion
        //End of class
    }
    #endregion

}
