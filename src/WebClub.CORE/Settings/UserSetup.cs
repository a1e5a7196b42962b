/*
 * Holds one user account's fields and one role template's fields as plain get/set properties, and
 * sends them to SQL Server stored procedures to load, save and delete users and role templates.
 * The public methods share the same pattern. Each builds a SqlParameter array from the instance
 * fields, loads CoreCommon.CONNECTION_STRING from ConfigPath only when it is still empty, runs the
 * procedure through DataHelper, and reports the outcome as a bool. Callers set the properties
 * first and then call one method. The write methods read the @return_status output (1 means
 * success) and copy @error_code into ReturnMessage. SaveRecord and SaveTemplateRecord validate
 * first and return pipe-separated codes without touching the database when a check fails. Any
 * exception is caught, turned into false, and its message is placed in CatchMessage.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Data;
using WebClub.DAL;


namespace WebClub.CORE.Settings
{
    #region "USERCODE Class"

    /// <summary>
    /// Instances carry state between property setters and one method call. Nothing is reset after a
    /// call, so a reused instance sends whatever values were left from earlier assignments.
    /// </summary>
    public class UserSetup
    {
        #region "Member Variables"

        private int LiNo_of_Connections;
        private int LiImage_Id;
        private int LiSig_Image_Id;
        private string LsMenuId = string.Empty;
        private string LsTermId = string.Empty;
        private string LsUserCode = string.Empty;
        /// <summary>
        /// Starts as "N" instead of empty, unlike most string fields here.
        /// </summary>
        private string LsFreeze = "N";
        private string LsUserID = string.Empty;
        private string LsPropertyID = string.Empty;
        private string LsTempID = string.Empty;
        private string LsDel_Ins_Ind = string.Empty;
        private string LsUser_Password = string.Empty;
        private string LsUser_Name = string.Empty;
        private string LsTemplate_Id = string.Empty;
        private string LsCreated_By = string.Empty;
        private DateTime LdtCreated_On = Convert.ToDateTime("01Jan1900");
        private string LsUpdated_By = string.Empty;
        /// <summary>
        /// Captured once when the instance is constructed, not when a save happens.
        /// </summary>
        private DateTime LdtUpdated_On = DateTime.Now;
        private string LsDelete_Flg = string.Empty;
        private string LsAccess_Level = string.Empty;
        private string LsDepartment_Type = string.Empty;
        private DateTime LdtPassword_Expire_Date = Convert.ToDateTime("01Jan1900");
        private string LsPass_Change_At_Logon = string.Empty;
        private string LsEncrypt_Password = string.Empty;
        private string LsEmployee_Id = string.Empty;
        private string LsBlank_Pwd_Allowed = string.Empty;
        private string LsChain_Id = string.Empty;
        private string LsCompany_Id = string.Empty;
        private string LsDesignation = string.Empty;
        private string LsImage_File_Name = string.Empty;
        private string LsSig_Image_File_Name = string.Empty;
        private string LsEmail_Id = string.Empty;
        private string LsMobile_No = string.Empty;
        private string LsTelephone_No_1 = string.Empty;
        private string LsTelephone_No_2 = string.Empty;
        private string LsUserDefinedXml = string.Empty;

        #endregion

        #region "Constructor / Destructor"

        /// <summary>
        /// Leaves every field at its initializer, so a bare instance has empty strings, zero ids
        /// and the fixed default dates.
        /// </summary>
        public UserSetup()
        {
        }
        #endregion

        #region "Public Accesors"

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
        /// The account being loaded, saved or deleted. ValidateRecord requires it to be non-blank
        /// after trimming, and SaveRecord and DeleteRecord send it trimmed as a four-character
        /// char.
        /// </summary>
        public string USER_ID
        {
            get { return LsUserID; }
            set { LsUserID = value; }
        }

        public string PROPERTY_ID
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }
        }

        public string TEMP_ID
        {
            get { return LsTempID; }
            set { LsTempID = value; }
        }

        public string DEL_INS_IND
        {
            get { return LsDel_Ins_Ind; }
            set { LsDel_Ins_Ind = value; }
        }

        /// <summary>
        /// SaveRecord sends this trimmed as a fifteen-character char. ValidateRecord requires it
        /// non-blank and at least six characters.
        /// </summary>
        public string USER_PASSWORD
        {
            get { return LsUser_Password; }
            set { LsUser_Password = value; }
        }

        public string USER_NAME
        {
            get { return LsUser_Name; }
            set { LsUser_Name = value; }
        }

        public string TEMPLATE_ID
        {
            get { return LsTemplate_Id; }
            set { LsTemplate_Id = value; }
        }

        /// <summary>
        /// Sent to clb_user_setup as SmallInt, as are IMAGE_ID and SIG_IMAGE_ID.
        /// </summary>
        public int NO_OF_CONNECTIONS
        {
            get { return LiNo_of_Connections; }
            set { LiNo_of_Connections = value; }
        }

        public string CREATED_BY
        {
            get { return LsCreated_By; }
            set { LsCreated_By = value; }
        }

        public string UPDATED_BY
        {
            get { return LsUpdated_By; }
            set { LsUpdated_By = value; }
        }
        public string DELETE_FLG
        {
            get { return LsDelete_Flg; }
            set { LsDelete_Flg = value; }
        }
        public string ACCESS_LEVEL
        {
            get { return LsAccess_Level; }
            set { LsAccess_Level = value; }
        }
        public string DEPARTMENT_TYPE
        {
            get { return LsDepartment_Type; }
            set { LsDepartment_Type = value; }
        }

        public string PASS_CHANGE_AT_LOGON
        {
            get { return LsPass_Change_At_Logon; }
            set { LsPass_Change_At_Logon = value; }
        }

        public string ENCRYPT_PASSWORD
        {
            get { return LsEncrypt_Password; }
            set { LsEncrypt_Password = value; }
        }

        public string EMPLOYEE_ID
        {
            get { return LsEmployee_Id; }
            set { LsEmployee_Id = value; }
        }

        public string BLANK_PWD_ALLOWED
        {
            get { return LsBlank_Pwd_Allowed; }
            set { LsBlank_Pwd_Allowed = value; }
        }

        public string CHAIN_ID
        {
            get { return LsChain_Id; }
            set { LsChain_Id = value; }
        }

        public string COMPANY_ID
        {
            get { return LsCompany_Id; }
            set { LsCompany_Id = value; }
        }

        public string DESIGNATION
        {
            get { return LsDesignation; }
            set { LsDesignation = value; }
        }

        public int IMAGE_ID
        {
            get { return LiImage_Id; }
            set { LiImage_Id = value; }
        }

        public string IMAGE_FILE_NAME
        {
            get { return LsImage_File_Name; }
            set { LsImage_File_Name = value; }
        }

        public int SIG_IMAGE_ID
        {
            get { return LiSig_Image_Id; }
            set { LiSig_Image_Id = value; }
        }

        public string SIG_IMAGE_FILE_NAME
        {
            get { return LsSig_Image_File_Name; }
            set { LsSig_Image_File_Name = value; }
        }

        public string EMAIL_ID
        {
            get { return LsEmail_Id; }
            set { LsEmail_Id = value; }
        }

        public string MOBILE_NO
        {
            get { return LsMobile_No; }
            set { LsMobile_No = value; }
        }

        public string TELEPHONE_NO_1
        {
            get { return LsTelephone_No_1; }
            set { LsTelephone_No_1 = value; }
        }

        public string TELEPHONE_NO_2
        {
            get { return LsTelephone_No_2; }
            set { LsTelephone_No_2 = value; }
        }

        public DateTime CREATED_ON
        {
            get { return LdtCreated_On; }
            set { LdtCreated_On = value; }
        }

        public DateTime UPDATED_ON
        {
            get { return LdtUpdated_On; }
            set { LdtUpdated_On = value; }
        }
        public DateTime PASSWORD_EXPIRE_DATE
        {
            get { return LdtPassword_Expire_Date; }
            set { LdtPassword_Expire_Date = value; }
        }

        /// <summary>
        /// Whitespace-only content counts as empty in both save methods: SaveRecord sends DB null
        /// for it and ValidateRoleRecord reports code 790.
        /// </summary>
        public string USERDEFINED_XML
        {
            get { return LsUserDefinedXml; }
            set { LsUserDefinedXml = value; }
        }

        #region "public accessors to Role"

        private string LsProductID = string.Empty;
        public string PRODUCTID
        {
            get { return LsProductID; }
            set { LsProductID = value; }
        }

        private string LsDescription = string.Empty;
        public string DESCRIPTION
        {
            get { return LsDescription; }
            set { LsDescription = value; }
        }

        #endregion

        #endregion

        #region "Functions & Subs"

        /// <summary>
        /// Fetches one user's details for a property. The LsPropertyID argument hides the field of
        /// the same name, so the argument is what gets sent. The user comes from the USER_ID
        /// property. On success, the first result table is renamed "UserDetails" and a second one,
        /// when present, is renamed "TempPropList", so callers can address them by name.
        /// </summary>
        public bool LoadUserDetails(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool blnRetVal = false;
            // Sizes here are NVarChar 5 and 4, matching the query procedure's parameters, which
            // differ from the Char types used by SaveRecord.
            SqlParameter[] parameters = new SqlParameter[2];

            parameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            parameters[0].Value = LsPropertyID;
            parameters[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            parameters[1].Value = LsUserID;

            try
            {
                // The connection string lives in a shared static on CoreCommon, so only the first
                // call that finds it empty reads ConfigPath. Later calls reuse it whatever
                // ConfigPath they pass.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                    "sprocdb..mn07q_02", parameters);
                // Three outcomes are possible. With no tables, the method returns false and
                // CatchMessage is left untouched. With an empty first table, it returns false with
                // code "793" in CatchMessage. Otherwise it returns true.
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        ds.Tables[0].TableName = "UserDetails";
                        if (ds.Tables.Count > 1)
                        {
                            ds.Tables[1].TableName = "TempPropList";
                        }
                        blnRetVal = true;
                    }
                    else
                    {
                        blnRetVal = false;
                        // Unlike the save methods, this not-found code goes into CatchMessage, not
                        // a separate ReturnMessage, so callers see codes and exception text in the
                        // same out value.
                        CatchMessage = "793";
                    }
                }
                else
                {
                    blnRetVal = false;
                }
            }
            catch (Exception exc)
            {
                // The dataset already assigned to ds, if any, stays with the caller even though
                // the result is false.
                blnRetVal = false;
                CatchMessage = exc.Message;
            }
            return blnRetVal;
        }

        /// <summary>
        /// Loads the access and function lists for the template in TEMP_ID, not TEMPLATE_ID. It
        /// names the first two result tables "AccessList" and "FunctionList" so callers can bind
        /// them by name.
        /// </summary>
        public bool ShowRoleList(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool blnRetVal = false;
            SqlParameter[] parameters = new SqlParameter[2];

            // The template id comes from the LsTempID field, while the property id comes from the
            // method argument, which hides the field of the same name.
            parameters[0] = new SqlParameter("@template_id", SqlDbType.NVarChar, 6);
            parameters[0].Value = LsTempID;
            parameters[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            parameters[1].Value = LsPropertyID;

            try
            {
                if(CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                    "clb_fetch_role_template", parameters);
                // A non-empty dataset is expected to hold at least two tables, because both
                // indexes 0 and 1 are renamed inside this branch.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "AccessList";
                    ds.Tables[1].TableName = "FunctionList";
                    blnRetVal = true;
                }
                else
                {
                    blnRetVal = false;
                }
            }
            catch (Exception exc)
            {
                blnRetVal = false;
                CatchMessage = exc.Message;
            }
            return blnRetVal;
        }

        public bool SaveRecord(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnRetVal = false;

            try
            {
                // When ValidateRecord fails, blnRetVal stays false and ReturnMessage already holds
                // its pipe-separated codes, because the method exits after this if without an
                // else.
                if (ValidateRecord(ref ReturnMessage))
                {
                    // Thirty-two inputs followed by two outputs. The outputs are read back by
                    // index (32 and 33) after the call, so inserting a parameter before them means
                    // updating those indexes too.
                    SqlParameter[] parameters = new SqlParameter[34];

                    // Most string inputs are trimmed before sending, so surrounding spaces typed
                    // by a user are not stored. Menu and terminal ids are the exceptions and are
                    // sent as they are.
                    parameters[0] = new SqlParameter("@user_id", SqlDbType.Char, 4);
                    parameters[0].Value = LsUserID.Trim();
                    parameters[1] = new SqlParameter("@del_ins_ind", SqlDbType.Char, 1);
                    parameters[1].Value = LsDel_Ins_Ind.Trim();
                    parameters[2] = new SqlParameter("@user_password", SqlDbType.Char, 15);
                    parameters[2].Value = LsUser_Password.Trim();
                    parameters[3] = new SqlParameter("@user_name", SqlDbType.Char, 30);
                    parameters[3].Value = LsUser_Name.Trim();
                    parameters[4] = new SqlParameter("@template_id", SqlDbType.Char, 6);
                    parameters[4].Value = LsTemplate_Id.Trim();
                    parameters[5] = new SqlParameter("@no_of_connections", SqlDbType.SmallInt);
                    parameters[5].Value = LiNo_of_Connections;
                    parameters[6] = new SqlParameter("@property_id", SqlDbType.Char, 6);
                    parameters[6].Value = LsPropertyID.Trim();
                    parameters[7] = new SqlParameter("@created_by", SqlDbType.Char, 4);
                    parameters[7].Value = LsCreated_By.Trim();
                    parameters[8] = new SqlParameter("@created_on", SqlDbType.DateTime);
                    parameters[8].Value = LdtCreated_On;
                    parameters[9] = new SqlParameter("@delete_flg", SqlDbType.Char, 1);
                    parameters[9].Value = LsDelete_Flg.Trim();
                    parameters[10] = new SqlParameter("@access_level", SqlDbType.Char, 2);
                    parameters[10].Value = LsAccess_Level.Trim();
                    parameters[11] = new SqlParameter("@department_type", SqlDbType.Char, 2);
                    parameters[11].Value = LsDepartment_Type.Trim();
                    parameters[12] = new SqlParameter("@password_expire_date", SqlDbType.DateTime);
                    parameters[12].Value = LdtPassword_Expire_Date;
                    parameters[13] = new SqlParameter("@pass_change_at_logon", SqlDbType.Char, 1);
                    parameters[13].Value = LsPass_Change_At_Logon.Trim();
                    parameters[14] = new SqlParameter("@encrypt_password", SqlDbType.Char, 1);
                    parameters[14].Value = LsEncrypt_Password.Trim();
                    parameters[15] = new SqlParameter("@employee_id", SqlDbType.Char, 50);
                    parameters[15].Value = LsEmployee_Id.Trim();
                    parameters[16] = new SqlParameter("@blank_pwd_allowed", SqlDbType.Char, 1);
                    parameters[16].Value = LsBlank_Pwd_Allowed.Trim();
                    parameters[17] = new SqlParameter("@chain_id", SqlDbType.Char, 5);
                    parameters[17].Value = LsChain_Id.Trim();
                    parameters[18] = new SqlParameter("@company_id", SqlDbType.Char, 5);
                    parameters[18].Value = LsCompany_Id.Trim();
                    parameters[19] = new SqlParameter("@designation", SqlDbType.VarChar, 100);
                    parameters[19].Value = LsDesignation.Trim();
                    parameters[20] = new SqlParameter("@image_id", SqlDbType.SmallInt);
                    parameters[20].Value = LiImage_Id;
                    parameters[21] = new SqlParameter("@image_file_name", SqlDbType.VarChar, 50);
                    parameters[21].Value = LsImage_File_Name.Trim();
                    parameters[22] = new SqlParameter("@sig_image_id", SqlDbType.SmallInt);
                    parameters[22].Value = LiSig_Image_Id;
                    parameters[23] = new SqlParameter("@sig_image_file_name", SqlDbType.VarChar, 50);
                    parameters[23].Value = LsSig_Image_File_Name.Trim();
                    parameters[24] = new SqlParameter("@email_id", SqlDbType.VarChar, 255);
                    parameters[24].Value = LsEmail_Id.Trim();
                    parameters[25] = new SqlParameter("@mobile_no", SqlDbType.VarChar, 30);
                    parameters[25].Value = LsMobile_No.Trim();
                    parameters[26] = new SqlParameter("@telephone_no_1", SqlDbType.VarChar, 30);
                    parameters[26].Value = LsTelephone_No_1.Trim();
                    parameters[27] = new SqlParameter("@telephone_no_2", SqlDbType.VarChar, 30);
                    parameters[27].Value = LsTelephone_No_2.Trim();
                    // The acting user goes in as @working_userid, separate from @user_id, which
                    // names the account being saved.
                    parameters[28] = new SqlParameter("@working_userid", SqlDbType.NVarChar, 4);
                    parameters[28].Value = LsUserCode.Trim();
                    parameters[29] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 20);
                    parameters[29].Value = LsMenuId;
                    parameters[30] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                    parameters[30].Value = LsTermId;
                    // NText carries the free-form XML. A blank or whitespace-only value becomes DB
                    // null instead of an empty string, while a non-blank value is sent untrimmed.
                    parameters[31] = new SqlParameter("@xml_UserField", SqlDbType.NText);
                    if (LsUserDefinedXml.Trim() != "")
                    {
                        parameters[31].Value = LsUserDefinedXml;
                    }
                    else
                    {
                        parameters[31].Value = DBNull.Value;
                    }
                    // Output parameters. The procedure fills @error_code with a message or code
                    // and sets @return_status, and these two values are all the method uses to
                    // decide the result.
                    parameters[32] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    parameters[32].Direction = ParameterDirection.Output;
                    parameters[33] = new SqlParameter("@return_status", SqlDbType.Int);
                    parameters[33].Direction = ParameterDirection.Output;

                    // The inner try separates database failures from errors in validation or
                    // parameter building, which the outer catch handles. Both paths end the same
                    // way, with false and the exception text in CatchMessage.
                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                            "clb_user_setup", parameters);
                        // Only a status of exactly 1 counts as success. Any other number, such as
                        // 0 or -1, gives false. A status left null by the procedure makes
                        // Convert.ToInt32 throw, so the catch below reports it.
                        if (Convert.ToInt32(parameters[33].Value) == 1)
                        {
                            blnRetVal = true;
                        }
                        else
                        {
                            blnRetVal = false;
                        }
                        // Runs on success as well as failure, so ReturnMessage always reflects
                        // @error_code after a completed call. A null output becomes an empty
                        // string through Convert.ToString.
                        ReturnMessage = Convert.ToString(parameters[32].Value);
                    }
                    catch (Exception exc)
                    {
                        blnRetVal = false;
                        CatchMessage = exc.Message;
                    }
                }
            }
            catch (Exception exc)
            {
                blnRetVal = false;
                CatchMessage = exc.Message;
            }
            return blnRetVal;
        }

        /// <summary>
        /// Runs every check instead of stopping at the first one, so ReturnMessage lists all
        /// problems at once. For example, a blank user name and blank department give "012|165",
        /// and blank user id, name and password give "067|012|052". ReturnMessage is written only
        /// when some check fails.
        /// </summary>
        private bool ValidateRecord(ref string ReturnMessage)
        {
            bool blnRetVal = true;
            StringBuilder strBuilder = new StringBuilder();

            // check if the usercode is not empty
            if (USER_ID.Trim() == string.Empty)
            {
                blnRetVal = false;
                // A separator goes in only when an earlier code is already present, so the result
                // never starts or ends with "|".
                if (strBuilder.ToString().Trim() != string.Empty)
                {
                    strBuilder.Append("|");
                }
                strBuilder.Append("067");
            }
            // check if the username is not empty
            if (LsUser_Name.Trim() == string.Empty)
            {
                blnRetVal = false;
                if (strBuilder.ToString().Trim() != string.Empty)
                {
                    strBuilder.Append("|");
                }
                strBuilder.Append("012");
            }
            // check if the password is not empty
            if (LsUser_Password.Trim() == string.Empty)
            {
                blnRetVal = false;
                if (strBuilder.ToString().Trim() != string.Empty)
                {
                    strBuilder.Append("|");
                }
                strBuilder.Append("052");
            }
            // check if the password is less than 6 characters in length
            if (LsUser_Password.Trim() != string.Empty)
            {
                if (LsUser_Password.Length < 6)
                {
                    blnRetVal = false;
                    if (strBuilder.ToString().Trim() != string.Empty)
                    {
                        strBuilder.Append("|");
                    }
                    strBuilder.Append("794");
                }
            }
            // check if the department type is not empty
            if (LsDepartment_Type.Trim() == string.Empty)
            {
                blnRetVal = false;
                if (strBuilder.ToString().Trim() != string.Empty)
                {
                    strBuilder.Append("|");
                }
                strBuilder.Append("165");
            }
            // check for valid email id
            if (LsEmail_Id.Trim() != string.Empty)
            {
                if (!ValidateEmailID(LsEmail_Id.Trim()))
                {
                    blnRetVal = false;
                    if (strBuilder.ToString().Trim() != string.Empty)
                    {
                        strBuilder.Append("|");
                    }
                    strBuilder.Append("363");
                }
            }

            // if blnRetVal is false, strBuilder variable will contain the validation codes, separated by "|"
            if (blnRetVal == false)
            {
                ReturnMessage = strBuilder.ToString();
            }
            return blnRetVal;
        }

        /// <summary>
        /// Relies on System.Net.Mail.MailAddress throwing when it cannot parse the text. Any string
        /// the constructor accepts counts as valid, including forms with a display name, and the
        /// parsed object is discarded.
        /// </summary>
        private bool ValidateEmailID(string inputEmail)
        {
            try
            {
                System.Net.Mail.MailAddress m = new System.Net.Mail.MailAddress(inputEmail);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DeleteRecord(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnRetVal = false;
            // Outputs sit at indexes 5 and 6 and are read back by those positions after the call.
            SqlParameter[] parameters = new SqlParameter[7];

            // Property id here is NVarChar 6 and is sent untrimmed, unlike the trimmed Char 6 used
            // by SaveRecord.
            parameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 6);
            parameters[0].Value = LsPropertyID;
            parameters[1] = new SqlParameter("@user_id", SqlDbType.Char, 4);
            parameters[1].Value = LsUserID.Trim();
            parameters[2] = new SqlParameter("@working_userid", SqlDbType.NVarChar, 4);
            parameters[2].Value = LsUserCode.Trim();
            parameters[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 20);
            parameters[3].Value = LsMenuId;
            parameters[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            parameters[4].Value = LsTermId;
            parameters[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            parameters[5].Direction = ParameterDirection.Output;
            parameters[6] = new SqlParameter("@return_status", SqlDbType.Int);
            parameters[6].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                    "clb_user_delete_setup", parameters);
                // A status other than 1 gives false, but ReturnMessage is still set from
                // @error_code on the next statement, so callers can show the procedure's reason.
                if (Convert.ToInt32(parameters[6].Value) == 1)
                {
                    blnRetVal = true;
                }
                else
                {
                    blnRetVal = false;
                }
                ReturnMessage = Convert.ToString(parameters[5].Value);
            }
            catch (Exception exc)
            {
                blnRetVal = false;
                CatchMessage = exc.Message;
            }
            return blnRetVal;
        }

        /// <summary>
        /// Lists every access entry for the product in PRODUCTID. It takes no property argument and
        /// names only the first result table "AccessList". When the query returns no tables, it
        /// returns false without setting CatchMessage.
        /// </summary>
        public bool ShowAllAccessList(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool blnRetVal = false;
            SqlParameter[] parameters = new SqlParameter[1];

            parameters[0] = new SqlParameter("@product_id", SqlDbType.NVarChar, 4);
            parameters[0].Value = LsProductID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // Runs against a procedure qualified with another database name, using the same
                // shared connection string as the other calls.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                    "sprocdb..mn50q_02", parameters);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "AccessList";
                    blnRetVal = true;
                }
                else
                {
                    blnRetVal = false;
                }
            }
            catch (Exception exc)
            {
                blnRetVal = false;
                CatchMessage = exc.Message;
            }
            return blnRetVal;
        }

        public bool SaveNewTemplate(string ConfigPath, string LsPropertyID, ref string ReturnMessage,ref string CatchMessage)
        {
            bool blnRetVal = false;

            SqlParameter[] parameters = new SqlParameter[7];

            parameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            parameters[0].Value = LsPropertyID;
            parameters[1] = new SqlParameter("@template_id", SqlDbType.Char, 6);
            parameters[1].Value = LsTemplate_Id.Trim();
            parameters[2] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
            parameters[2].Value = LsUserCode.Trim();
            parameters[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 20);
            parameters[3].Value = LsMenuId;
            parameters[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            parameters[4].Value = LsTermId;
            parameters[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            parameters[5].Direction = ParameterDirection.Output;
            parameters[6] = new SqlParameter("@return_status", SqlDbType.Int);
            parameters[6].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                    "clb_save_new_template", parameters);
                if (Convert.ToInt32(parameters[6].Value) == 1)
                {
                    blnRetVal = true;
                }
                else
                {
                    blnRetVal = false;
                }
                ReturnMessage = Convert.ToString(parameters[5].Value);
            }
            catch (Exception exc)
            {
                blnRetVal = false;
                CatchMessage = exc.Message;
            }
            return blnRetVal;
        }

        public bool SaveTemplateRecord(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnRetVal = false;

            try
            {
                // validate the record
                if (ValidateRoleRecord(ref ReturnMessage))
                {
                    // Nine parameters, with the two outputs last, at indexes 7 and 8.
                    SqlParameter[] parameters = new SqlParameter[9];

                    parameters[0] = new SqlParameter("@user_id", SqlDbType.Char, 4);
                    // Here @user_id carries the acting user's code from USER_CODE, not the USER_ID
                    // property used by the user methods.
                    parameters[0].Value = LsUserCode.Trim();
                    parameters[1] = new SqlParameter("@template_id", SqlDbType.Char, 6);
                    parameters[1].Value = LsTemplate_Id.Trim();
                    parameters[2] = new SqlParameter("@property_id", SqlDbType.Char, 6);
                    parameters[2].Value = LsPropertyID.Trim();
                    parameters[3] = new SqlParameter("@desn", SqlDbType.VarChar, 30);
                    parameters[3].Value = LsDescription.Trim();
                    parameters[4] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 20);
                    parameters[4].Value = LsMenuId;
                    parameters[5] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                    parameters[5].Value = LsTermId;
                    // Validation has already required non-blank XML, so the DB null branch below
                    // is reached only if the field changes between the two steps. In normal use
                    // the XML is sent untrimmed.
                    parameters[6] = new SqlParameter("@xml_RoleField", SqlDbType.NText);
                    if (LsUserDefinedXml.Trim() != "")
                    {
                        parameters[6].Value = LsUserDefinedXml;
                    }
                    else
                    {
                        parameters[6].Value = DBNull.Value;
                    }
                    parameters[7] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    parameters[7].Direction = ParameterDirection.Output;
                    parameters[8] = new SqlParameter("@return_status", SqlDbType.Int);
                    parameters[8].Direction = ParameterDirection.Output;

                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                            "clb_saverole_template", parameters);
                        // Only status 1 is success. Whatever the status, ReturnMessage is then
                        // replaced with the @error_code text.
                        if (Convert.ToInt32(parameters[8].Value) == 1)
                        {
                            blnRetVal = true;
                        }
                        else
                        {
                            blnRetVal = false;
                        }
                        ReturnMessage = Convert.ToString(parameters[7].Value);
                    }
                    catch (Exception exc)
                    {
                        blnRetVal = false;
                        CatchMessage = exc.Message;
                    }
                }
            }
            catch (Exception exc)
            {
                blnRetVal = false;
                CatchMessage = exc.Message;
            }
            return blnRetVal;
        }

        /// <summary>
        /// Collects role template codes in the same way as ValidateRecord, without stopping early.
        /// For example, a missing description and missing XML give "600|790". ReturnMessage is left
        /// unchanged when all three checks pass.
        /// </summary>
        private bool ValidateRoleRecord(ref string ReturnMessage)
        {
            bool blnRetVal = true;
            StringBuilder strBuilder = new StringBuilder();

            if (LsTemplate_Id.Trim() == string.Empty)
            {
                // check if the template id is not empty
                blnRetVal = false;
                if (strBuilder.ToString().Trim() != string.Empty)
                {
                    strBuilder.Append("|");
                }
                strBuilder.Append("789");
            }
            if (LsDescription.Trim() == string.Empty)
            {
                // check if the description is not empty
                blnRetVal = false;
                if (strBuilder.ToString().Trim() != string.Empty)
                {
                    strBuilder.Append("|");
                }
                strBuilder.Append("600");
            }
            if (LsUserDefinedXml.Trim() == string.Empty)
            {
                // check if the role xml is not empty
                blnRetVal = false;
                if (strBuilder.ToString().Trim() != string.Empty)
                {
                    strBuilder.Append("|");
                }
                strBuilder.Append("790");
            }

            // if blnRetVal is false, strBuilder variable will contain the validation codes, separated by "|"
            if (blnRetVal == false)
            {
                // Written only on failure, so after a successful validation ReturnMessage still
                // holds whatever the caller passed in until the procedure's @error_code overwrites
                // it.
                ReturnMessage = strBuilder.ToString();
            }
            return blnRetVal;
        }

        public bool DeleteRoleRecord(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnRetVal = false;

            SqlParameter[] parameters = new SqlParameter[7];

            parameters[0] = new SqlParameter("@user_id", SqlDbType.Char, 4);
            parameters[0].Value = LsUserCode.Trim();
            parameters[1] = new SqlParameter("@template_id", SqlDbType.Char, 6);
            parameters[1].Value = LsTemplate_Id.Trim();
            parameters[2] = new SqlParameter("@property_id", SqlDbType.Char, 5);
            parameters[2].Value = LsPropertyID.Trim();
            parameters[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 20);
            parameters[3].Value = LsMenuId;
            parameters[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            parameters[4].Value = LsTermId;
            parameters[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            parameters[5].Direction = ParameterDirection.Output;
            parameters[6] = new SqlParameter("@return_status", SqlDbType.Int);
            parameters[6].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // Status 1 gives true. Any exception, including a null status that cannot be
                // converted, ends in the catch with false and the message in CatchMessage.
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                    "clb_role_delete_setup", parameters);
                if (Convert.ToInt32(parameters[6].Value) == 1)
                {
                    blnRetVal = true;
                }
                else
                {
                    blnRetVal = false;
                }
                ReturnMessage = Convert.ToString(parameters[5].Value);
            }
            catch (Exception exc)
            {
                blnRetVal = false;
                CatchMessage = exc.Message;
            }
            return blnRetVal;
        }

        #endregion

    }
    #endregion
}
