/*
 * Reads and saves message templates for a property: mail server settings, template lists, a
 * template's active field mappings, and the template record itself. Each method loads the shared
 * connection string on first use, calls the database, names the returned tables and reports
 * through a bool plus ref message strings. CreateUpdateSettings also writes the template XML to a
 * file when the database marks the template as default. The font, colour, position, text and image
 * properties describe one element of a template layout.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Configuration;
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Settings
{
    public class TemplateConfiguration
    {
        private string LsImageServerPath = string.Empty;

        public string Font { get; set; }
        public string FontStyle { get; set; }
        public int FontSize { get; set; }
        public string Color { get; set; }
        public int LocationX { get; set; }
        public int LocationY { get; set; }
        public string Type { get; set; }
        public string Text { get; set; }
        public int RowId { get; set; }
        public byte[] ImageByte { get; set; }

        /// <summary>
        /// Returns true only when at least one table comes back, named MailServerInfo; an empty
        /// result gives false with no message.
        /// </summary>
        public bool FetchMailSeverInfo(string ConfigPath, string LsPropertyID, string LsUserID,
                                            ref DataSet ds, ref string CatchMessage)
        {
            bool RetVal = false;
            SqlParameter[] SqlParams = new SqlParameter[2];
            SqlParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); SqlParams[0].Value = LsPropertyID;
            SqlParams[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6); SqlParams[1].Value = LsUserID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_mail_server_info", SqlParams);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MailServerInfo";
                    RetVal = true;
                }
            }
            catch (Exception ex)
            {
                RetVal = false;
                CatchMessage = ex.Message;
            }

            return RetVal;
        }

        /// <summary>
        /// Expects two tables, Templates then TemplateIds; a result with only one table throws when
        /// the second is named, and the catch returns false.
        /// </summary>
        public bool FetchTemplates(string ConfigPath, string LsPropertyID, string LsUserID,
                                    string LsTemplateType, string LsTemplateID, ref DataSet ds, ref string CatchMessage)
        {
            bool RetVal = false;
            SqlParameter[] SqlParams = new SqlParameter[4];
            SqlParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); SqlParams[0].Value = LsPropertyID;
            SqlParams[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6); SqlParams[1].Value = LsUserID;
            SqlParams[2] = new SqlParameter("@template_type", SqlDbType.NVarChar, 50); SqlParams[2].Value = LsTemplateType;
            SqlParams[3] = new SqlParameter("@template_id", SqlDbType.NVarChar, 7); SqlParams[3].Value = LsTemplateID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_templates", SqlParams);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Templates";

                    ds.Tables[1].TableName = "TemplateIds";

                    RetVal = true;
                }
            }
            catch (Exception ex)
            {
                RetVal = false;
                CatchMessage = ex.Message;
            }

            return RetVal;
        }

        /// <summary>
        /// Runs a parameterized text query rather than a procedure and returns only the mapping
        /// rows with status 'N' for the given template and property. LsUserID and LsTemplateType
        /// are accepted but play no part in the query.
        /// </summary>
        public bool FetchTemplateMapping(string ConfigPath, string LsPropertyID, string LsUserID,
                                    string LsTemplateType, string LsTemplateID, ref DataSet ds, ref string CatchMessage)
        {
            bool RetVal = false;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                SqlParameter[] SqlParams = new SqlParameter[2];
                // Null ids become empty strings so each parameter always carries a value; no size
                // is given, so the parameter length follows the value.
                SqlParams[0] = new SqlParameter("@template_id", SqlDbType.NVarChar); SqlParams[0].Value = (object)LsTemplateID ?? string.Empty;
                SqlParams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar); SqlParams[1].Value = (object)LsPropertyID ?? string.Empty;
                string query = "select * from memberdb..template_mapping where template_id = @template_id and property_id = @property_id and status = 'N'";
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.Text, query, SqlParams);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "TemplateMapping";
                    RetVal = true;
                }
            }
            catch (Exception ex)
            {
                RetVal = false;
                CatchMessage = ex.Message;
            }

            return RetVal;
        }


        public bool CreateUpdateSettings(string ConfigPath, string LsPropertyID, string LsUserID, string LsTemplateType,
                string LsTemplateId, string XmlData, ref string ReturnMessage, ref string CatchMessage, ref string LsNewTemplateId, string sms_flag="", string wapp_flag="", string sms_template="", string smsTemplateId="", string wapp_template="")
        {
            bool RetVal = false;
            try
            {
                SqlParameter[] SqlParams = new SqlParameter[14];
                SqlParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); SqlParams[0].Value = LsPropertyID;
                SqlParams[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6); SqlParams[1].Value = LsUserID;
                SqlParams[2] = new SqlParameter("@template_type", SqlDbType.NVarChar, 50); SqlParams[2].Value = LsTemplateType;
                SqlParams[3] = new SqlParameter("@template_id", SqlDbType.NVarChar, 7); SqlParams[3].Value = LsTemplateId;
                SqlParams[4] = new SqlParameter("@template_date", SqlDbType.NVarChar); SqlParams[4].Value = XmlData;
                SqlParams[5] = new SqlParameter("@return_status", SqlDbType.Int); SqlParams[5].Direction = ParameterDirection.Output;
                SqlParams[6] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255); SqlParams[6].Direction = ParameterDirection.Output;
                // Both are read after the call: the new id is handed back to the caller, and
                // @is_default decides whether the XML file is written.
                SqlParams[7] = new SqlParameter("@new_template_id", SqlDbType.NVarChar, 7); SqlParams[7].Direction = ParameterDirection.Output;
                SqlParams[8] = new SqlParameter("@is_default", SqlDbType.NVarChar, 1); SqlParams[8].Direction = ParameterDirection.Output;
                SqlParams[9] = new SqlParameter("@sms_flag", SqlDbType.NVarChar, 1); SqlParams[9].Value = sms_flag;
                SqlParams[10] = new SqlParameter("@wapp_flag", SqlDbType.NVarChar,1); SqlParams[10].Value = wapp_flag;
                SqlParams[11] = new SqlParameter("@sms_template", SqlDbType.NVarChar, 255); SqlParams[11].Value = sms_template;
                SqlParams[12] = new SqlParameter("@sms_templateId", SqlDbType.NVarChar,255); SqlParams[12].Value = smsTemplateId;
                SqlParams[13] = new SqlParameter("@wapp_template", SqlDbType.NVarChar, 255); SqlParams[13].Value = wapp_template;
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

          
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_template", SqlParams);

                    if (Convert.ToInt32(SqlParams[5].Value) == 1)
                    {
                        RetVal = true;
                        LsNewTemplateId = Convert.ToString(SqlParams[7].Value);

                        // Only a template reported as default is written to disk. For example,
                        // template type "Invoice" and property "P01" give the file
                        // MailTemplatePath\P01\InvoiceCaptionDecoration.xml.
                        if (Convert.ToString(SqlParams[8].Value) == "Y")
                        {
                            // If the MailTemplatePath setting is absent, Path.Combine throws. The
                            // catch then returns false and skips ReturnMessage, although the
                            // procedure has already saved the template.
                            string LsPath = Path.Combine(ConfigurationManager.AppSettings["MailTemplatePath"], LsPropertyID, LsTemplateType + "CaptionDecoration.xml");
                            DataSet dsCaptionDecoration = new DataSet();
                            // Empty XML or a bare root element skips the write, so any existing
                            // file keeps its old content.
                            if (XmlData != "" && XmlData != "<CaptionDecoration></CaptionDecoration>")
                            {
                                StringReader ls_reader = new StringReader(XmlData);
                                dsCaptionDecoration.ReadXml(ls_reader); ;
                                // WriteXml replaces any file already at that path; a missing
                                // folder throws here and ends in the catch the same way.
                                dsCaptionDecoration.WriteXml(LsPath);
                                ls_reader.Dispose();
                            }
                            dsCaptionDecoration.Dispose();
                        }
                    }
                    else
                    {
                        RetVal = false;
                    }

                    // Set from @error_code whatever the status, so it may carry a message on
                    // success too.
                    ReturnMessage = Convert.ToString(SqlParams[6].Value);
                
            }
            catch (Exception ex)
            {
                RetVal = false;
                CatchMessage = ex.Message;
            }

            return RetVal;
        }
        
    }
}
