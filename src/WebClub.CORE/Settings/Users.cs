/*
 * Maintains user accounts for the club settings screens by wrapping stored procedures that look
 * up, validate and save users, their roles and their property mappings. Callers fill the public
 * properties, then call a Fetch, Load, Check or Save method; each one reads the matching private
 * fields into SqlParameters. The connection string in the static CoreCommon is loaded on first use
 * from the given config path and then shared. Every method returns true or false and passes
 * exception text back through a ref CatchMessage. When a new user is saved, the class also
 * generates and encrypts a password and emails the account details using mail settings read from
 * the database.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.IO;

namespace WebClub.CORE.Settings
{
    public class Users
    {
        private int LiMenuId;
        /// <summary>
        /// The acting user's numeric ID, passed by CheckAccessRightsForEdit.
        /// </summary>
        private long LlLoginUserID;
        private long LlEditUserID;
        private int LiUserRoleID;
        /// <summary>
        /// A value of "0" tells SaveRecord this is a new user, which triggers password generation
        /// and the welcome mail.
        /// </summary>
        private string LsID = String.Empty;
        private string LsCode = String.Empty;
        private string LsName = String.Empty;
        private string LsPropertyID = String.Empty;
        private string LsEmail = String.Empty;
        private string LsCatchMsg = String.Empty;
        /// <summary>
        /// Formatted once, when the instance is constructed, so both user-role saves send the
        /// construction time rather than the moment of the save.
        /// </summary>
        private string LsDateUpdated = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        private string LsUserCode = String.Empty;
        private string LsProperty = String.Empty;
        private string LsUserRoleCode = String.Empty;
        private string LsPassword = String.Empty;
        /// <summary>
        /// The plain generated password, kept only so it can be put into the account mail.
        /// </summary>
        private string LsOrgPassword = String.Empty;
        private string LsContactMobile = String.Empty;
        private string LsContactEmail = String.Empty;
        private string LsDesignation = String.Empty;
        private string LsDefaultPropertyID = String.Empty;
        private string LsMailTemplatePath = String.Empty;
        /// <summary>
        /// Source for GeneratePropertyXML. It starts as an empty array, so the XML still builds
        /// when no properties are assigned.
        /// </summary>
        private PropertyList[] LsXmlArrPropertyData = new PropertyList[0];
        private string LsXmlPropertyData = String.Empty;
        private char LcFrozen = 'N';

        public Users()
        {
        }

        public string ID
        {
            get { return LsID; }
            set { LsID = value; }
        }

        public string CODE
        {
            get { return LsCode; }
            set { LsCode = value; }
        }

        public string NAME
        {
            get { return LsName; }
            set { LsName = value; }
        }

        public string PROPERTY_ID
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }
        }

        public int USER_ROLE_ID
        {
            get { return LiUserRoleID; }
            set { LiUserRoleID = value; }
        }

        public string USER_CODE
        {
            get { return LsUserCode; }
            set { LsUserCode = value; }
        }

        public string PROPERTY_LIST
        {
            get { return LsProperty; }
            set { LsProperty = value; }
        }

        public long LOG_IN_USER_ID
        {
            get { return LlLoginUserID; }
            set { LlLoginUserID = value; }
        }

        public long EDIT_IN_USER_ID
        {
            get { return LlEditUserID; }
            set { LlEditUserID = value; }
        }

        public string EMAIL
        {
            get { return LsEmail; }
            set { LsEmail = value; }
        }

        public int MENU_ID
        {
            get { return LiMenuId; }
            set { LiMenuId = value; }
        }

        public string USER_ROLE_CODE
        {
            get { return LsUserRoleCode; }
            set { LsUserRoleCode = value; }
        }

        public string CONTACT_MOBILE
        {
            get { return LsContactMobile; }
            set { LsContactMobile = value; }
        }

        public string CONTACT_EMAIL_ID
        {
            get { return LsContactEmail; }
            set { LsContactEmail = value; }
        }

        public string DESIGNATION
        {
            get { return LsDesignation; }
            set { LsDesignation = value; }
        }

        public string DEFAULT_PROPERTY_ID
        {
            get { return LsDefaultPropertyID; }
            set { LsDefaultPropertyID = value; }
        }

        /// <summary>
        /// Either a full template file path or a folder prefix to which GenerateUserAccountMailBody
        /// appends the default template file name.
        /// </summary>
        public string MAIL_TEMPLATE_PATH
        {
            get { return LsMailTemplatePath; }
            set { LsMailTemplatePath = value; }
        }

        /// <summary>
        /// Each entry's ID becomes one &lt;row&gt; of the mapped-property XML, in array order.
        /// </summary>
        public PropertyList[] XML_PROPERTY_USER_DATA
        {
            get { return LsXmlArrPropertyData; }
            set { LsXmlArrPropertyData = value; }
        }

        public char FROZEN
        {
            get { return LcFrozen; }
            set { LcFrozen = value; }
        }

        /// <summary>
        /// Runs clb_fetchproperties with no parameters and names the first result table
        /// "Properties". The call still returns true if no tables come back.
        /// </summary>
        public bool FetchProperties(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool Lo_Ret = false;
            try
            {
                // Every database method repeats this lazy load, so whichever call runs first fixes
                // the shared connection string for all later calls.
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetchproperties");

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Properties";
                }

                Lo_Ret = true;
            }
            catch (Exception ex)
            {
                Lo_Ret = false;
                CatchMessage = ex.Message;
            }
            return Lo_Ret;
        }

        /// <summary>
        /// Searches users by the code, name, email and acting-user fields, plus the property passed
        /// in. The first result table is exposed as "BrowserList".
        /// </summary>
        public bool SearchBrowserList(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Lo_Ret = false;
            SqlParameter[] param = new SqlParameter[5];
            param[0] = new SqlParameter("@search_code", SqlDbType.NVarChar, 10);
            param[0].Value = LsCode;
            param[1] = new SqlParameter("@search_name", SqlDbType.NVarChar, 30);
            param[1].Value = LsName;
            param[2] = new SqlParameter("@search_email", SqlDbType.VarChar, 30);
            param[2].Value = LsEmail;
            param[3] = new SqlParameter("@search_property", SqlDbType.NVarChar, 5);
            if (LsPropertyID == "")
            {
                param[3].Value = LsPropertyID;
            }
            else
            {
                param[3].Value = LsPropertyID;
            }
            param[4] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
            param[4].Value = LsUserCode;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchusersBrw", param);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                }

                Lo_Ret = true;
            }
            catch (Exception ex)
            {
                Lo_Ret = false;
                CatchMessage = ex.Message;
            }
            return Lo_Ret;
        }

        public bool CheckAccessRightsForEdit(string ConfigPath, ref string StatusCode, ref string CatchMessage)
        {
            bool Lo_Ret = false;
            SqlParameter[] param = new SqlParameter[4];
            param[0] = new SqlParameter("@log_in_user_id", SqlDbType.BigInt);
            param[0].Value = LlLoginUserID;
            param[1] = new SqlParameter("@edit_user_id", SqlDbType.BigInt);
            param[1].Value = LlEditUserID;
            param[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            param[2].Direction = ParameterDirection.Output;
            param[3] = new SqlParameter("@return_status", SqlDbType.Int);
            param[3].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "ayw_00q_11_04", param);

                if (Convert.ToInt32(param[3].Value) == 1)
                {
                    Lo_Ret = true;
                }
                else
                {
                    Lo_Ret = false;
                }
                // StatusCode is set whether or not access is granted, so callers can show the
                // reason for a refusal. After an exception it keeps the caller's value.
                StatusCode = Convert.ToString(param[2].Value);
            }
            catch (Exception ex)
            {
                Lo_Ret = false;
                CatchMessage = ex.Message;
            }
            return Lo_Ret;
        }

        public bool LoadRecords(string ConfigPath, ref DataSet ds, ref string CatchMessage, string LsPropertyID)
        {
            bool Lo_Ret = false;
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
            param[0].Value = LsID;
            param[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[1].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchuserdtls", param);

                if (ds.Tables.Count > 0)
                {
                    // When no row comes back, the fields keep their previous values and the method
                    // still returns true.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        LsCode = Convert.ToString(ds.Tables[0].Rows[0]["user_code"]);
                        LsName = Convert.ToString(ds.Tables[0].Rows[0]["user_name"]);
                        LsUserRoleCode = Convert.ToString(ds.Tables[0].Rows[0]["user_role_code"]);
                        LsContactMobile = Convert.ToString(ds.Tables[0].Rows[0]["mobile"]);
                        LsContactEmail = Convert.ToString(ds.Tables[0].Rows[0]["email"]);
                        LsDesignation = Convert.ToString(ds.Tables[0].Rows[0]["designation"]);
                        LsDefaultPropertyID = Convert.ToString(ds.Tables[0].Rows[0]["default_property_id"]);
                        // A DBNull value, or a value that is not a single character, makes
                        // Convert.ToChar throw. The method then returns false after the earlier
                        // fields were already overwritten.
                        LcFrozen = Convert.ToChar(ds.Tables[0].Rows[0]["freeze"]);
                    }
                }

                Lo_Ret = true;
            }
            catch (Exception ex)
            {
                Lo_Ret = false;
                CatchMessage = ex.Message;
            }
            return Lo_Ret;
        }

        /// <summary>
        /// Returns the role list, all properties, and the properties already mapped to the user
        /// with code USER_CODE, in that order.
        /// </summary>
        public bool LoadListRecord(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool Lo_Ret = false;
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@id", SqlDbType.NVarChar, 4);
            param[0].Value = LsUserCode;
            param[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[1].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchpropertylist", param);

                if (ds.Tables.Count > 0)
                {
                    // Once any table exists, all three are named. If fewer than three come back,
                    // the index throws and the method returns false, though ds has already been
                    // assigned.
                    ds.Tables[0].TableName = "UserRole";
                    ds.Tables[1].TableName = "PropertyList";
                    ds.Tables[2].TableName = "MappedPropertyList";
                }

                Lo_Ret = true;
            }
            catch (Exception ex)
            {
                Lo_Ret = false;
                CatchMessage = ex.Message;
            }
            return Lo_Ret;
        }

        /// <summary>
        /// Validates, builds the property XML, and for a new user creates a password. It then saves
        /// through clb_settings_saveuserdialogdtls and, on success, mails the new account details.
        /// </summary>
        public bool SaveRecord(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Lo_Ret = false;
            bool Lb_MailSent = false;
            string Lo_RetMsg = string.Empty;
            // If validation fails, ReturnMessage holds the pipe-joined codes and nothing is sent
            // to the database.
            if (ValidateRecord(ref ReturnMessage))
            {
                // Runs before the parameters are built because param[8] reads the
                // LsXmlPropertyData field that this call fills.
                GeneratePropertyXML(LsXmlArrPropertyData, ref CatchMessage);
                if (LsID == "0")
                {
                    // A new user gets a 10-character password taken from a GUID. It is encrypted
                    // for storage, and the plain copy is kept for the mail.
                    LsOrgPassword = GenerateRandomPassword(10).ToLower();
                    LsPassword = EncryptPassword(LsOrgPassword);
                    // For now this flag only marks "new user". It is later reused for whether the
                    // mail settings loaded.
                    Lb_MailSent = true;
                }

                SqlParameter[] param = new SqlParameter[16];
                param[0] = new SqlParameter("@id", SqlDbType.NVarChar, 10);
                param[0].Value = LsID;
                param[1] = new SqlParameter("@code", SqlDbType.NVarChar, 4);
                param[1].Value = LsCode;
                param[2] = new SqlParameter("@name", SqlDbType.NVarChar, 30);
                param[2].Value = LsName;
                param[3] = new SqlParameter("@email", SqlDbType.NVarChar, 50);
                param[3].Value = LsContactEmail;
                param[4] = new SqlParameter("@mobile", SqlDbType.NVarChar, 20);
                param[4].Value = LsContactMobile;
                param[5] = new SqlParameter("@designation", SqlDbType.NVarChar, 30);
                param[5].Value = LsDesignation;
                param[6] = new SqlParameter("@default_property_id", SqlDbType.NVarChar, 5);
                param[6].Value = LsDefaultPropertyID;
                param[7] = new SqlParameter("@user_role_code", SqlDbType.NVarChar, 10);
                param[7].Value = LsUserRoleCode;
                param[8] = new SqlParameter("@xmlMappedPropertyData", SqlDbType.NText);
                param[8].Value = LsXmlPropertyData;
                param[9] = new SqlParameter("@freeze", SqlDbType.NChar, 1);
                param[9].Value = LcFrozen;
                param[10] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                param[10].Value = LsPropertyID;
                param[11] = new SqlParameter("@user_code", SqlDbType.NVarChar, 10);
                param[11].Value = LsUserCode;
                param[12] = new SqlParameter("@menu_id", SqlDbType.Int);
                param[12].Value = LiMenuId;
                param[13] = new SqlParameter("@user_password", SqlDbType.NVarChar, 25);
                param[13].Value = LsPassword;
                param[14] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                param[14].Direction = ParameterDirection.Output;
                param[15] = new SqlParameter("@return_status", SqlDbType.Int);
                param[15].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == String.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }

                    DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveuserdialogdtls", param);

                    // Only a status of 1 counts as saved. Any other value returns false with the
                    // database message in ReturnMessage.
                    if (Convert.ToInt32(param[15].Value) == 1)
                    {
                        Lo_Ret = true;

                        if (Lb_MailSent == true)
                        {
                            DataSet ds = new DataSet();
                            string lo_FromAddresses = string.Empty;
                            string lo_CCAddresses = string.Empty;
                            string lo_BCCAddresses = string.Empty;
                            string lo_Subject = string.Empty;
                            // The connection string is already loaded at this point, so
                            // FetchMailSettings never reads this first argument as a config path.
                            Lb_MailSent = FetchMailSettings(CoreCommon.CONNECTION_STRING, LsPropertyID, ref ds, ref Lo_RetMsg);
                            // The slots are, in order: SMTP server, port, server user, server
                            // password, SSL flag and CC. SendUserAccountMail reads them by these
                            // positions.
                            string[] lo_EmailParams = new string[] { "", "", "", "", "", "" };
                            if (Lb_MailSent)
                            {
                                try
                                {
                                    // If "MailSend" is missing, the indexer yields null and the
                                    // foreach throws. The catch then clears the flag so no mail is
                                    // attempted. When a code repeats, the later row wins.
                                    foreach (DataRow dr in ds.Tables["MailSend"].Rows)
                                    {
                                        if (dr["control_code"].ToString().Trim().Equals("INFRAMAILSVRNAME"))
                                        {
                                            lo_EmailParams[0] = dr["data_type_char"].ToString().Trim();
                                        }

                                        if (dr["control_code"].ToString().Trim().Equals("INFRAMAILSVRPORT"))
                                        {
                                            // The port alone comes from data_type_value. The other
                                            // settings come from data_type_char.
                                            lo_EmailParams[1] = dr["data_type_value"].ToString().Trim();
                                        }

                                        if (dr["control_code"].ToString().Trim().Equals("INFRAMAILSVRUSRCODE"))
                                        {
                                            lo_EmailParams[2] = dr["data_type_char"].ToString().Trim();
                                        }

                                        if (dr["control_code"].ToString().Trim().Equals("INFRAMAILSVRUSRPASS"))
                                        {
                                            lo_EmailParams[3] = dr["data_type_char"].ToString().Trim();
                                        }

                                        if (dr["control_code"].ToString().Trim().Equals("INFRAMAILSSLENABLED"))
                                        {
                                            lo_EmailParams[4] = dr["data_type_char"].ToString().Trim();
                                        }

                                        if (dr["control_code"].ToString().Trim().Equals("INFRAMAILCC"))
                                        {
                                            lo_EmailParams[5] = dr["data_type_char"].ToString().Trim();
                                        }

                                        if (dr["control_code"].ToString().Trim().Equals("INFRAMAILSENTFROM"))
                                        {
                                            lo_FromAddresses = dr["data_type_char"].ToString().Trim();
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Lb_MailSent = false;
                                    CatchMessage = ex.Message;
                                }
                            }

                            lo_BCCAddresses = "";
                            lo_Subject = "CLUB: Your account has been created in CLUB !!!";
                            if (Lb_MailSent)
                            {
                                // The empty CC and BCC strings fill the mail-text and signature
                                // parameters, so ###MailText### is replaced with nothing and no
                                // signature follows. Mail failures are swallowed inside, so the
                                // save result stays true.
                                SendUserAccountMail(lo_FromAddresses, LsContactEmail, LsName, LsCode, LsOrgPassword, lo_CCAddresses, lo_BCCAddresses, lo_Subject, lo_EmailParams);
                            }
                        }
                        Lb_MailSent = false;
                    }
                    else
                    {
                        Lo_Ret = false;
                    }
                    // Set on success as well as failure, so callers should check the return value
                    // rather than whether this message is empty.
                    ReturnMessage = Convert.ToString(param[14].Value);
                }
                catch (Exception ex)
                {
                    Lo_Ret = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                Lo_Ret = false;
            }
            return Lo_Ret;
        }

        /// <summary>
        /// Collects every failing rule instead of stopping at the first. For example, an empty code
        /// and name with everything else valid gives "011|012".
        /// </summary>
        private bool ValidateRecord(ref string ReturnMessage)
        {
            bool Lo_IsValid = true;
            StringBuilder LsMessageCode = new StringBuilder();

            if (LsCode.Trim() == String.Empty)
            {
                Lo_IsValid = false;
                LsMessageCode.Append("011");
            }
            if (LsName.Trim() == String.Empty)
            {
                Lo_IsValid = false;
                if (LsMessageCode.ToString().Trim() != String.Empty)
                {
                    LsMessageCode.Append("|");
                }
                LsMessageCode.Append("012");
            }

            if (LsContactEmail.Trim() == String.Empty)
            {
                Lo_IsValid = false;
                if (LsMessageCode.ToString().Trim() != String.Empty)
                {
                    LsMessageCode.Append("|");
                }
                LsMessageCode.Append("045");
            }

            // The format check runs only when an email was entered, so an empty email reports 045
            // alone, never 013 too.
            if (LsContactEmail.Trim() != "" && !ValidateEmailID(LsContactEmail.Trim()))
            {
                Lo_IsValid = false;
                if (LsMessageCode.ToString().Trim() != String.Empty)
                {
                    LsMessageCode.Append("|");
                }
                LsMessageCode.Append("013");
            }

            // "Select" is rejected as if it were empty.
            if (LsDefaultPropertyID.Trim() == String.Empty || LsDefaultPropertyID.Trim() == "Select")
            {
                Lo_IsValid = false;
                if (LsMessageCode.ToString().Trim() != String.Empty)
                {
                    LsMessageCode.Append("|");
                }
                LsMessageCode.Append("033");
            }

            if (LsUserRoleCode.Trim() == String.Empty)
            {
                Lo_IsValid = false;
                if (LsMessageCode.ToString().Trim() != String.Empty)
                {
                    LsMessageCode.Append("|");
                }
                LsMessageCode.Append("070");
            }

            // ReturnMessage is written only on failure, so after a valid record it keeps whatever
            // the caller passed in.
            if (!Lo_IsValid)
            {
                ReturnMessage = LsMessageCode.ToString();
            }
            return Lo_IsValid;
        }

        public bool FetchUsersProperties(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool Lo_Ret = false;
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@user_code", SqlDbType.NVarChar, 10);
            param[0].Value = ID;
            param[1] = new SqlParameter("@default_property_id", SqlDbType.NVarChar, 5);
            param[1].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchpropertyname", param);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropertyDetails";
                }

                Lo_Ret = true;
            }
            catch (Exception ex)
            {
                Lo_Ret = false;
                CatchMessage = ex.Message;
            }
            return Lo_Ret;
        }

        /// <summary>
        /// Sends EDIT_IN_USER_ID and PROPERTY_LIST, and names the first result table
        /// "PropertyList".
        /// </summary>
        public bool FetchPropertyList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool Lo_Ret = false;
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@user_id", SqlDbType.BigInt);
            param[0].Value = LlEditUserID;
            param[1] = new SqlParameter("@p_property", SqlDbType.NVarChar, 100);
            param[1].Value = LsProperty;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_setting_fetchpropertywiseuserrole", param);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropertyList";
                }

                Lo_Ret = true;
            }
            catch (Exception ex)
            {
                Lo_Ret = false;
                CatchMessage = ex.Message;
            }
            return Lo_Ret;
        }

        public bool SaveUserRoleRecord(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Lo_Ret = false;
            string Lo_RetMsg = string.Empty;
            // Runs first because param[2] reads the XML field it produces. The boolean result is
            // not checked, so an earlier XML value would be sent if building fails.
            GeneratePropertyXML(LsXmlArrPropertyData, ref CatchMessage);

            SqlParameter[] param = new SqlParameter[8];
            param[1] = new SqlParameter("@user_role_code", SqlDbType.NVarChar, 10);
            param[1].Value = LsUserRoleCode;
            param[2] = new SqlParameter("@xmlMappedPropertyData", SqlDbType.NText);
            param[2].Value = LsXmlPropertyData;
            param[4] = new SqlParameter("@freeze", SqlDbType.NChar, 1);
            param[4].Value = LcFrozen;
            param[5] = new SqlParameter("@DateUpdated", SqlDbType.DateTime, 200);
            param[5].Value = LsDateUpdated;
            param[6] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            param[6].Direction = ParameterDirection.Output;
            param[7] = new SqlParameter("@return_status", SqlDbType.Int);
            param[7].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "ayw_00q_11_05", param);

                if (Convert.ToInt32(param[7].Value) == 1)
                {
                    Lo_Ret = true;
                }
                else
                {
                    Lo_Ret = false;
                }
                // The database's error code is returned whether the save succeeded or not.
                ReturnMessage = Convert.ToString(param[6].Value);
            }
            catch (Exception ex)
            {
                Lo_Ret = false;
                CatchMessage = ex.Message;
            }
            return Lo_Ret;
        }

        /// <summary>
        /// Sends USER_ROLE_ID with the freeze flag and update time. Unlike SaveUserRoleRecord, it
        /// builds no property XML.
        /// </summary>
        public bool SaveUserRolePropertyRecord(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Lo_Ret = false;
            string Lo_RetMsg = string.Empty;

            SqlParameter[] param = new SqlParameter[8];
            param[1] = new SqlParameter("@user_role_id", SqlDbType.Int);
            param[1].Value = LiUserRoleID;
            param[4] = new SqlParameter("@freeze", SqlDbType.NChar, 1);
            param[4].Value = LcFrozen;
            param[5] = new SqlParameter("@DateUpdated", SqlDbType.DateTime, 200);
            param[5].Value = LsDateUpdated;
            param[6] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            param[6].Direction = ParameterDirection.Output;
            param[7] = new SqlParameter("@return_status", SqlDbType.Int);
            param[7].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "ayw_00q_11_07", param);

                if (Convert.ToInt32(param[7].Value) == 1)
                {
                    Lo_Ret = true;
                }
                else
                {
                    Lo_Ret = false;
                }
                ReturnMessage = Convert.ToString(param[6].Value);
            }
            catch (Exception ex)
            {
                Lo_Ret = false;
                CatchMessage = ex.Message;
            }
            return Lo_Ret;
        }

        /// <summary>
        /// Takes a numeric property ID, unlike the string property IDs used elsewhere, together
        /// with EDIT_IN_USER_ID. It names the result table "UserRole".
        /// </summary>
        public bool FetchUserRole(string ConfigPath, long LlPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool Lo_Ret = false;
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@property_id", SqlDbType.BigInt);
            param[0].Value = LlPropertyID;
            param[1] = new SqlParameter("@user_id", SqlDbType.BigInt);
            param[1].Value = LlEditUserID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_setting_fetchuserroleselectedproperty", param);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "UserRole";
                }

                Lo_Ret = true;
            }
            catch (Exception ex)
            {
                Lo_Ret = false;
                CatchMessage = ex.Message;
            }
            return Lo_Ret;
        }

        public bool CheckUserRolePropertyRecord(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool Lo_Ret = false;
            string Lo_RetMsg = string.Empty;

            GeneratePropertyXML(LsXmlArrPropertyData, ref CatchMessage);

            SqlParameter[] param = new SqlParameter[3];

            param[1] = new SqlParameter("@xmlMappedPropertyData", SqlDbType.NText);
            param[1].Value = LsXmlPropertyData;
            param[2] = new SqlParameter("@return_status", SqlDbType.Int);
            param[2].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "ayw_00q_11_08", param);

                if (Convert.ToInt32(param[2].Value) == 1)
                {
                    Lo_Ret = true;
                }
                else
                {
                    Lo_Ret = false;
                }
            }
            catch (Exception ex)
            {
                Lo_Ret = false;
                CatchMessage = ex.Message;
            }
            return Lo_Ret;
        }

        /// <summary>
        /// Loads the mail server settings for a property. SaveRecord scans the rows by control_code
        /// and uses them for the welcome mail.
        /// </summary>
        public bool FetchMailSettings(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool Lo_Ret = false;
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_setting_Usermailsend", param);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MailSend";
                }

                Lo_Ret = true;
            }
            catch (Exception ex)
            {
                Lo_Ret = false;
                CatchMessage = ex.Message;
            }

            return Lo_Ret;
        }

        /// <summary>
        /// Names table 0 without counting tables first, so an empty result throws there and the
        /// method returns false.
        /// </summary>
        public bool FetchUserRolePropertyMapping(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool Lo_Ret = false;
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@user_role_code", SqlDbType.NVarChar, 80);
            param[0].Value = LsUserRoleCode;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "ayw_00q_11_00_UR", param);

                ds.Tables[0].TableName = "UserRoleProperty";

                Lo_Ret = true;
            }
            catch (Exception ex)
            {
                Lo_Ret = false;
                CatchMessage = ex.Message;
            }
            return Lo_Ret;
        }

        /// <summary>
        /// Sends only when a server name is configured, so a missing INFRAMAILSVRNAME skips the
        /// mail silently. Every exception, such as an empty or non-numeric port, is swallowed here.
        /// </summary>
        private void SendUserAccountMail(string LsSenderEmailId, string LsEmailId, string LsUserName, string LsLoginId, string LsPassword, string LsMailText, string LsMailSign, string LsMailSubject, string[] LsArrMailServer)
        {
            string lo_ToAddresses = LsEmailId;
            StringBuilder sb = new StringBuilder();
            MailSender ms = new MailSender();

            try
            {
                if (LsArrMailServer[0].Trim() != "")
                {
                    ms.SMTPServer = LsArrMailServer[0].Trim();
                    ms.MailServerPortNo = Convert.ToInt32(LsArrMailServer[1].Trim());
                    ms.MailFrom = LsSenderEmailId;
                    ms.MailTo = lo_ToAddresses;
                    ms.MailCC = LsArrMailServer[5].Trim();
                    ms.MailSubject = LsMailSubject;
                    sb.Append(GenerateUserAccountMailBody(LsMailTemplatePath, LsLoginId, LsPassword, LsUserName, LsMailText, LsMailSign));
                    ms.MailBody = sb.ToString();
                    ms.EmbedContent = true;
                    ms.MailServerUserId = LsArrMailServer[2].Trim();
                    ms.MailServerPassword = LsArrMailServer[3].Trim();
                    ms.PropertyFilePath = LsMailTemplatePath;

                    // Only an exact "Y" turns on SSL. "y", "Yes" or an empty value leave it off.
                    if (LsArrMailServer[4].Trim()=="Y")
                    {
                        ms.MailServerSSLEnabled = true;
                    }
                    else {
                        ms.MailServerSSLEnabled = false;
                    }

                    ms.SendMail();
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                ms = null;
            }
        }

        /// <summary>
        /// Reads the HTML template line by line, fills its placeholders, and appends the signature
        /// after two line breaks. If anything throws, whatever was built so far is returned, which
        /// may be empty.
        /// </summary>
        private string GenerateUserAccountMailBody(string LsMailTemplatePath, string LsLoginId, string LsPassword, string LsUserName, string LsMailText, string LsMailSign)
        {
            StringBuilder sb = new StringBuilder();
            StreamReader sr = null;
            string str = null;

            try
            {
                // A path that is not an existing file is treated as a folder prefix. The name is
                // appended directly, so "Templates/" becomes "Templates/CLUBUserAccount.htm", and
                // a missing trailing separator produces a different file name.
                if (File.Exists(LsMailTemplatePath) == false)
                {
                    LsMailTemplatePath = LsMailTemplatePath + "CLUBUserAccount.htm";
                }

                sr = File.OpenText(LsMailTemplatePath);

                while ((str = sr.ReadLine()) != null)
                {
                    sb.AppendLine(str);
                }
                sr.Close();

                // Windows line breaks in the mail text become HTML breaks, so typed text keeps its
                // lines in the HTML body.
                LsMailText = LsMailText.Replace("\r\n", "<br/>");
                sb.Replace("###MailText###", LsMailText);
                sb.Replace("###UserName###", LsUserName);
                sb.Replace("###UserID###", LsLoginId);
                sb.Replace("###Password###", LsPassword);
                sb.Append("<br/>");
                sb.Append("<br/>");
                sb.Append(LsMailSign);
            }
            catch (Exception ex)
            {
            }

            return sb.ToString();
        }

        /// <summary>
        /// Produces "&lt;main&gt;&lt;mappedproperty&gt;" with one row per entry, numbered from 1.
        /// For IDs 3 and 7 that is
        /// &lt;row&gt;&lt;property_id&gt;3&lt;/property_id&gt;&lt;row_id&gt;1&lt;/row_id&gt;&lt;/row&gt;&lt;row&gt;&lt;property_id&gt;7&lt;/property_id&gt;&lt;row_id&gt;2&lt;/row_id&gt;&lt;/row&gt;.
        /// An empty array yields just the wrapper tags.
        /// </summary>
        private bool GeneratePropertyXML(PropertyList[] ArrObj, ref string CatchMessage)
        {
            bool Lo_Ret = false;
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.Append("<main><mappedproperty>");
                for (int Lo_Index = 0; Lo_Index < ArrObj.Length; Lo_Index++)
                {
                    sb.Append("<row>");
                    sb.Append("<property_id>" + ArrObj[Lo_Index].ID.ToString() + "</property_id>");
                    sb.Append("<row_id>" + Convert.ToString(Lo_Index + 1) + "</row_id>");
                    sb.Append("</row>");
                }
                sb.Append("</mappedproperty></main>");
                // The field is replaced only after the whole string is built. A null array or a
                // null entry throws first, leaving the previous XML in place.
                LsXmlPropertyData = sb.ToString();
                Lo_Ret = true;
            }
            catch (Exception ex)
            {
                Lo_Ret = false;
                CatchMessage = ex.Message;
            }

            return Lo_Ret;
        }

        /// <summary>
        /// Lo_IsOk turns false when any property ID differs from any entry in LsUserRoleProp, so it
        /// stays true only when every pair matches. For example, {5} against {5} passes, but {5}
        /// against {5,6} fails with code 169.
        /// </summary>
        private bool CompareProperty(PropertyList[] ArrObj, string[] LsUserRoleProp, ref string ReturnMessage)
        {
            bool Lo_IsOk = true;
            StringBuilder LsMessageCode = new StringBuilder();

            for (int Lo_Index = 0; Lo_Index < ArrObj.Length; Lo_Index++)
            {
                string Lo_PropetyId = ArrObj[Lo_Index].ID.ToString();
                foreach (string Lo_UserRoleId in LsUserRoleProp)
                {
                    if (Lo_PropetyId.Trim() != Lo_UserRoleId.Trim())
                    {
                        Lo_IsOk = false;
                    }
                }
            }

            if (!Lo_IsOk)
            {
                LsMessageCode.Append("169");
            }

            if (!Lo_IsOk)
            {
                ReturnMessage = LsMessageCode.ToString();
            }
            return Lo_IsOk;
        }

        private bool ValidateEmailID(string inputEmail)
        {
            System.Text.RegularExpressions.Regex validateEmailRegex = new System.Text.RegularExpressions.Regex("^([a-zA-Z0-9_\\-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$");
            if (validateEmailRegex.IsMatch(inputEmail))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A leading "+" is required before the numeric pattern is even tried. So "+441234" passes,
        /// "441234" fails at once, and "+44 1234" fails because of the space.
        /// </summary>
        private bool ValidateMobileNumber(string inputMobile)
        {
            if (inputMobile.StartsWith("+") == false)
            {
                return false;
            }
            System.Text.RegularExpressions.Regex validateMobileRegex = new System.Text.RegularExpressions.Regex(@"^[-+]?[0-9]*\.?[0-9]+$");
            if (validateMobileRegex.IsMatch(inputMobile))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A GUID without hyphens has 32 hex characters, so lengths from 0 to 32 work. Anything
        /// larger makes Substring throw.
        /// </summary>
        public string GenerateRandomPassword(int LiPwdLength)
        {
            return Guid.NewGuid().ToString().Replace("-", String.Empty).Substring(0, LiPwdLength);
        }

        public string EncryptPassword(string toEncryptString)
        {
            byte[] Result;

            byte[] TDESKey = System.Text.Encoding.UTF8.GetBytes(toEncryptString);

            string Srting = "<ENCRYPTION_KEY>";
            var MD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // The key string is turned into bytes with UTF-7 before hashing, while the password
            // itself uses UTF-8, so the same encodings are needed to reproduce the output.
            Result = MD5.ComputeHash(System.Text.Encoding.UTF7.GetBytes(Srting));
            MD5.Clear();

            byte[] TDESKey2 = new byte[24];

            for (int iii = 0; iii < 16; iii++)
            {
                TDESKey2[iii] = Result[iii];

            }

            // Hash bytes 0 to 6 fill key positions 16 to 22. Position 23 keeps its default zero.
            for (int ii = 0; ii < 7; ii++)
            {
                TDESKey2[ii + 16] = Result[ii];
            }

            var TripleDES = new System.Security.Cryptography.TripleDESCryptoServiceProvider
            {
                Key = TDESKey2,
                Mode = System.Security.Cryptography.CipherMode.ECB,
                Padding = System.Security.Cryptography.PaddingMode.PKCS7
            };
            var DESEncrypter = TripleDES.CreateEncryptor();
            Result = DESEncrypter.TransformFinalBlock(TDESKey, 0, TDESKey.Length);
            TripleDES.Clear();
            return Convert.ToBase64String((Result), 0, Result.Length);
        }
    }
}
