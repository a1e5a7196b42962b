/*
 * Holds one dependent's profile data for a member and moves it to and from the database through
 * stored procedures. It can fetch a dependent row into the fields, save, update or delete a
 * dependent, and look up the member's primary address. Callers set the properties first. Save and
 * update run ValidateRecord, which returns pipe-joined error codes, and then build their
 * parameters from the same fields. After a successful save or update, RenameImage gives the
 * uploaded photo and signature files names built from the profile ids. A save that names an old
 * dependent member also copies identification images to the new profile. Each database method
 * loads the shared connection string on first use and reports exceptions from its database call
 * through CatchMessage.
 */
using System;
using System.Data;
using WebClub.DAL;
using System.Data.SqlClient;
using System.Text;
using System.Configuration;
using System.Web;
using System.IO;

namespace WebClub.CORE.Members
{
    /// <summary>
    /// An instance keeps state between calls. The properties feed the parameters of every save,
    /// update and delete, and FetchMemDepenentDetails and SaveDependents write their results back
    /// into the same fields. Values set for one call therefore carry into the next unless the
    /// caller resets them.
    /// </summary>
    public class Dependents
    {
        private int LiProfileID;
        private string LsFname = string.Empty, LsLname = string.Empty, LsTitleID = string.Empty;
        private string LsGender = string.Empty, LsMarStat = string.Empty;
        /// <summary>
        /// 01Jan1900 marks a date as not entered. ValidateRecord treats it as a missing birth date,
        /// and save and update send a null anniversary instead of this value. Comparisons must
        /// parse the same string so the values match.
        /// </summary>
        private DateTime LdtDOB = Convert.ToDateTime("01Jan1900"); DateTime LdtAnniv = Convert.ToDateTime("01Jan1900");
        private string LsRelation = string.Empty, Lsemail = string.Empty, Lsphone = string.Empty, Lsmobile = string.Empty;
        DateTime LstActiveDate = Convert.ToDateTime("01Jan1900");
        string LsNationality = string.Empty;
        string LsArid = string.Empty, LsAddressasprimary = string.Empty;
        string LsFeedetails = string.Empty;
        string LsOccupation = string.Empty, LsDesignation = string.Empty;
        string LsgenerateSeparateBill = string.Empty, LsPostCode = string.Empty;
        string LsImageUrl = string.Empty, LsSignUrl = string.Empty;
        string LsAddress1 = string.Empty, LsAddress2 = string.Empty, LsAddress3 = string.Empty;
        string LsCity = string.Empty, LsCountryID = string.Empty, LsState = string.Empty;
        string LsProfileType = string.Empty;
        string LsPreferredEmailID = string.Empty;
        string LsCountry = string.Empty, LsRelationdesc = string.Empty, LsOccupationdesc = string.Empty;
        string LsUserId = string.Empty, LsMenu_Id = string.Empty;
        string LsCallFrom = string.Empty;
        string LsOrg = string.Empty;
        /// <summary>
        /// Joined by plain string concatenation with the image names in RenameImage and
        /// IsWithinFolder. It therefore needs its trailing separator for the joined path to land
        /// inside the folder.
        /// </summary>
        string LsImageServerPath = string.Empty;
        int LiDepenAgeLimit;
        string LsTermId = string.Empty;
        string LsAddressasType = string.Empty;
        string Lsenable_ar = string.Empty;
        string LsmemberId = string.Empty;
        string LsPropertyId = string.Empty;
        int LiRelProfileID = 0;
        string oldDependentMemberId = string.Empty;
        string LsDependentInactiveCode = string.Empty;
        string LsDepInactCodeReq = string.Empty;
        public Dependents()
        {
        }
        public string FIRST_NAME
        {
            get { return LsFname; }
            set { LsFname = value; }
        }
        public string LAST_NAME
        {
            get { return LsLname; }
            set { LsLname = value; }
        }
        public string TITLE_ID
        {
            get { return LsTitleID; }
            set { LsTitleID = value; }
        }
        public string GENDER
        {
            get { return LsGender; }
            set { LsGender = value; }
        }
        public string MARITAL_STATUS
        {
            get { return LsMarStat; }
            set { LsMarStat = value; }
        }
        public DateTime DATE_OF_BIRTH
        {
            get { return LdtDOB; }
            set { LdtDOB = value; }
        }
        public DateTime DATE_OF_ANNIVERSARY
        {
            get { return LdtAnniv; }
            set { LdtAnniv = value; }
        }
        public string RELATION_ID
        {
            get { return LsRelation; }
            set { LsRelation = value; }
        }
        public string EMAIL
        {
            get { return Lsemail; }
            set { Lsemail = value; }
        }
        public string Phone
        {
            get { return Lsphone; }
            set { Lsphone = value; }
        }
        public string Mobile
        {
            get { return Lsmobile; }
            set { Lsmobile = value; }
        }
        public int PROFILE_ID
        {
            get { return LiProfileID; }
            set { LiProfileID = value; }
        }
        public string AR_ID
        {
            get { return LsArid; }
            set { LsArid = value; }
        }
        public string ADDRESS_AS_PRIMARY
        {
            get { return LsAddressasprimary; }
            set { LsAddressasprimary = value; }
        }
        public string FEE_DETAILS
        {
            get { return LsFeedetails; }
            set { LsFeedetails = value; }
        }
        public DateTime Upto_Date
        {
            get { return LstActiveDate; }
            set { LstActiveDate = value; }
        }
        public string OCCUPATION
        {
            get { return LsOccupation; }
            set { LsOccupation = value; }
        }
        public string OCCUPATION_DESC
        {
            get { return LsOccupationdesc; }
            set { LsOccupationdesc = value; }
        }
        public string DESIGNATION
        {
            get { return LsDesignation; }
            set { LsDesignation = value; }
        }
        public string POST_CODE
        {
            get { return LsPostCode; }
            set { LsPostCode = value; }
        }
        /// <summary>
        /// A path relative to IMAGE_SERVER_PATH. After a successful save or update the file on disk
        /// is renamed to a name built from the profile ids, but this property keeps the name the
        /// caller gave.
        /// </summary>
        public string IDENTITY_IMAGE_NAME
        {
            get { return LsImageUrl; }
            set { LsImageUrl = value; }
        }
        public string SIGN_IMAGE_NAME
        {
            get { return LsSignUrl; }
            set { LsSignUrl = value; }
        }
        public string ADDRESS1
        {
            get { return LsAddress1; }
            set { LsAddress1 = value; }
        }
        public string ADDRESS2
        {
            get { return LsAddress2; }
            set { LsAddress2 = value; }
        }
        public string ADDRESS3
        {
            get { return LsAddress3; }
            set { LsAddress3 = value; }
        }
        public string CITY
        {
            get { return LsCity; }
            set { LsCity = value; }
        }
        public string COUNTRY_ID
        {
            get { return LsCountryID; }
            set { LsCountryID = value; }
        }
        public string STATE
        {
            get { return LsState; }
            set { LsState = value; }
        }
        public string PREFERED_EMAIL_ID
        {
            get { return LsPreferredEmailID; }
            set { LsPreferredEmailID = value; }
        }
        public string GENERATE_SEPERATE_BILL
        {
            get { return LsgenerateSeparateBill; }
            set { LsgenerateSeparateBill = value; }
        }
        public string PROFILE_TYPE
        {
            get { return LsProfileType; }
            set { LsProfileType = value; }
        }
        public string USER_ID
        {
            get { return LsUserId; }
            set { LsUserId = value; }
        }
        public string MENU_ID
        {
            get { return LsMenu_Id; }
            set { LsMenu_Id = value; }
        }
        public string COUNTRY
        {
            get { return LsCountry; }
            set { LsCountry = value; }
        }
        public string RELATIONDESC
        {
            get { return LsRelationdesc; }
            set { LsRelationdesc = value; }
        }
        public string NATIONALITY
        {
            get { return LsNationality; }
            set { LsNationality = value; }
        }
        public string CALL_FROM
        {
            get { return LsCallFrom; }
            set { LsCallFrom = value; }
        }
        public int RELATION_PROFILE_ID
        {
            get { return LiRelProfileID; }
            set { LiRelProfileID = value; }
        }
        public string ORGANISATION
        {
            get { return LsOrg; }
            set { LsOrg = value; }
        }
        public string IMAGE_SERVER_PATH
        {
            get { return LsImageServerPath; }
            set { LsImageServerPath = value; }
        }
        public int DEPEN_AGE_LIMIT
        {
            get { return LiDepenAgeLimit; }
            set { LiDepenAgeLimit = value; }
        }
        public string TERM_ID
        {
            get { return LsTermId; }
            set { LsTermId = value; }
        }
        public string ADDRESS_TYPE
        {
            get { return LsAddressasType; }
            set { LsAddressasType = value; }
        }
        public string ENABLED_AR
        {
            get { return Lsenable_ar; }
            set { Lsenable_ar = value; }
        }
        public string LsMemId
        {
            get { return LsmemberId; }
            set { LsmemberId = value; }
        }
        /// <summary>
        /// Used only by FetchMemDepenentDetails. Save, update and delete take the property id as a
        /// method argument instead.
        /// </summary>
        public string PropertyId
        {
            get { return LsPropertyId; }
            set { LsPropertyId = value; }
        }
        public string OldDepMemberId
        {
            get
            {
                return oldDependentMemberId;
            }
            set
            {
                oldDependentMemberId = value;
            }
        }
        public string DependentInactiveCode
        {
            get
            {
                return LsDependentInactiveCode;
            }
            set
            {
                LsDependentInactiveCode = value;
            }
        }

        public string LSDEPINACTIVE_CODEREQ
        {
            get
            {
                return LsDepInactCodeReq;
            }
            set
            {
                LsDepInactCodeReq = value;
            }
        }

        /// <summary>
        /// Runs clb_profile_fetchdependantsdetails for PROFILE_ID and PropertyId and returns the
        /// whole result in ds, with the first table named DependentDetails. Each row is copied into
        /// the fields in turn, so when several rows come back the fields hold the last one. Returns
        /// true even when no tables or rows come back. On an exception it returns false with the
        /// message in CatchMessage.
        /// </summary>
        public bool FetchMemDepenentDetails(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            param[0].Value = LiProfileID;
            param[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[1].Value = PropertyId;
            try
            {
                // The shared connection string is loaded from ConfigPath only while it is empty.
                // Once set, it is reused by every later call in this class without reading the
                // config again.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchdependantsdetails", param);
                // A result with no tables skips the naming and the field copy but still counts as
                // success.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "DependentDetails";
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            LsTitleID = Convert.ToString(dr["title"]);
                            LsFname = Convert.ToString(dr["name_first"]);
                            LsLname = Convert.ToString(dr["name_last"]);
                            Lsphone = Convert.ToString(dr["mobile_number"]);
                            Lsemail = Convert.ToString(dr["preferred_email_id"]);
                            LdtDOB = Convert.ToDateTime(dr["birthday"]);
                            LsGender = Convert.ToString(dr["sex"]);
                            LsMarStat = Convert.ToString(dr["maritial_status"]);
                            LsNationality = Convert.ToString(dr["nationality"]);
                            LsCountryID = Convert.ToString(dr["country_code"]);
                            // The DESCRIPTION column fills COUNTRY, the text that goes with the
                            // country_code in COUNTRY_ID.
                            LsCountry = Convert.ToString(dr["DESCRIPTION"]);
                            LsRelation = Convert.ToString(dr["relation_type"]);
                            LsRelationdesc = Convert.ToString(dr["relation_type_desc"]);
                            LsDesignation = Convert.ToString(dr["designation"]);
                            // Not read from the row: the separate-bill flag is reset to "N" on
                            // every fetched row.
                            LsgenerateSeparateBill = "N";
                            LsOccupation = Convert.ToString(dr["occupation_id"]);
                            LsOccupationdesc = Convert.ToString(dr["occupation_desc"]);
                            LsAddress1 = Convert.ToString(dr["address_1"]);
                            LsAddress2 = Convert.ToString(dr["address_2"]);
                            LsAddress3 = Convert.ToString(dr["address_3"]);
                            LsOccupation = Convert.ToString(dr["occupation_id"]);
                            LsOccupationdesc = Convert.ToString(dr["occupation_desc"]);
                        }
                    }
                }
                LbStatus = true;
            }
            catch (Exception Ex)
            {
                LbStatus = false;
                CatchMessage = Ex.Message;
            }
            return LbStatus;
        }

        public bool SaveDependents(string ConfigPath, string LsPropertyId, ref string ReturnMessage,ref DataSet LdsOutput, ref string CatchMessage)
        {
            bool LbStatus = false;
            string XmlELE = string.Empty; int LiBaseValue = -1; int LidepprofileId = 0;
            string OrgCount = string.Empty;

            CommonFunctions objclub=new CommonFunctions();
            // LiBaseValue starts at -1 and is filled by this call. It is passed on unchanged as
            // @lic_base_value.
            if (objclub.Get_LIC_BASE_VALUE(ConfigPath, LsPropertyId, LsUserId, ref XmlELE, ref LiBaseValue, ref CatchMessage, ref OrgCount) == true)
            {
                if (ValidateRecord(ref ReturnMessage) == true)
                {
                    // Five of the 43 parameters are outputs: @relation_profile_id, @error_code,
                    // @return_status, @enable_ar and @old_dep_profile_id. They are read back by
                    // array index after the call, so inserting a parameter means shifting those
                    // index reads too.
                    SqlParameter[] param = new SqlParameter[43];
                    param[0] = new SqlParameter("@profile_id", SqlDbType.Int);
                    param[0].Value = LiProfileID;
                    param[1] = new SqlParameter("@relation_profile_id", SqlDbType.BigInt);
                    param[1].Direction = ParameterDirection.Output;
                    param[2] = new SqlParameter("@profile_type", SqlDbType.NChar, 4);
                    param[2].Value = LsProfileType;
                    param[3] = new SqlParameter("@relation_type", SqlDbType.NChar, 4);
                    param[3].Value = LsRelation;
                    param[4] = new SqlParameter("@name_last", SqlDbType.NVarChar, 30);
                    param[4].Value = LsLname;
                    param[5] = new SqlParameter("@name_first", SqlDbType.NVarChar, 30);
                    param[5].Value = LsFname;
                    param[6] = new SqlParameter("@title", SqlDbType.NChar, 4);
                    param[6].Value = LsTitleID;
                    param[7] = new SqlParameter("@address_type", SqlDbType.NChar, 4);
                    param[7].Value = LsAddressasType;
                    param[8] = new SqlParameter("@address_1", SqlDbType.NVarChar, 30);
                    param[8].Value = LsAddress1;
                    param[9] = new SqlParameter("@address_2", SqlDbType.NVarChar, 30);
                    param[9].Value = LsAddress2;
                    param[10] = new SqlParameter("@address_3", SqlDbType.NVarChar, 30);
                    param[10].Value = LsAddress3;
                    param[11] = new SqlParameter("@city", SqlDbType.NVarChar, 30);
                    param[11].Value = LsCity;
                    param[12] = new SqlParameter("@Occupation_id", SqlDbType.NChar, 4);
                    param[12].Value = LsOccupation;
                    param[13] = new SqlParameter("@designation", SqlDbType.NVarChar, 30);
                    param[13].Value = LsDesignation;
                    param[14] = new SqlParameter("@birthday", SqlDbType.DateTime);
                    param[14].Value = LdtDOB;
                    param[15] = new SqlParameter("@anniversarydate", SqlDbType.DateTime);
                    // The unset sentinel becomes DBNull, so no 1900 anniversary is stored.
                    if (LdtAnniv == Convert.ToDateTime("01Jan1900"))
                    {
                        param[15].Value = System.DBNull.Value;
                    }
                    else
                    {
                        param[15].Value = LdtAnniv;
                    }
                    param[16] = new SqlParameter("@state", SqlDbType.NVarChar, 30);
                    param[16].Value = LsState;
                    param[17] = new SqlParameter("@zip", SqlDbType.NChar, 30);
                    param[17].Value = LsPostCode;
                    param[18] = new SqlParameter("@country_id", SqlDbType.NChar, 4);
                    param[18].Value = LsCountryID;
                    param[19] = new SqlParameter("@nationality", SqlDbType.NChar, 4);
                    param[19].Value = LsNationality;
                    param[20] = new SqlParameter("@sex", SqlDbType.NChar, 4);
                    param[20].Value = LsGender;
                    param[21] = new SqlParameter("@maritalstatus", SqlDbType.NChar, 4);
                    param[21].Value = LsMarStat;
                    param[22] = new SqlParameter("@email_id", SqlDbType.NChar, 50);
                    param[22].Value = Lsemail;
                    param[23] = new SqlParameter("@mobile", SqlDbType.NChar, 30);
                    param[23].Value = Lsmobile;
                    param[24] = new SqlParameter("@address_as_primary", SqlDbType.NChar, 1);
                    param[24].Value = LsAddressasprimary;
                    param[25] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                    param[25].Value = LsUserId;
                    param[26] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                    param[26].Value = LsMenu_Id;
                    param[27] = new SqlParameter("@photoimagename", SqlDbType.NVarChar, 255);
                    param[27].Value = LsImageUrl;
                    param[28] = new SqlParameter("@signimagename", SqlDbType.NVarChar, 255);
                    param[28].Value = LsSignUrl;
                    param[29] = new SqlParameter("@generateseparatebill", SqlDbType.NChar, 1);
                    param[29].Value = LsgenerateSeparateBill;
                    param[30] = new SqlParameter("@call_from", SqlDbType.NChar, 10);
                    param[30].Value = LsCallFrom;
                    param[31] = new SqlParameter("@org", SqlDbType.NVarChar, 30);
                    param[31].Value = LsOrg;
                    param[32] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                    param[32].Value = LsPropertyId;
                    param[33] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                    param[33].Value = LsTermId;
                    param[34] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    param[34].Direction = ParameterDirection.Output;
                    param[35] = new SqlParameter("@return_status", SqlDbType.Int);
                    param[35].Direction = ParameterDirection.Output;
                    param[36] = new SqlParameter("@xml_feedetails", SqlDbType.NText);
                    param[36].Value = LsFeedetails;
                    param[37] = new SqlParameter("@enable_ar", SqlDbType.Char, 1);
                    param[37].Direction = ParameterDirection.Output;
                    param[38] = new SqlParameter("@lic_base_value", SqlDbType.Int);
                    param[38].Value = LiBaseValue;
                    param[39] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
                    // Both member ids are trimmed before sending. The old id is read through its
                    // property, which returns the same field.
                    param[39].Value = LsmemberId.Trim();
                    param[40] = new SqlParameter("@old_dep_member_id", SqlDbType.NVarChar, 20);
                    param[40].Value = this.OldDepMemberId.Trim();
                    param[41] = new SqlParameter("@old_dep_profile_id", SqlDbType.Int);
                    param[41].Direction = ParameterDirection.Output;
                    param[42] = new SqlParameter("@inactive_status", SqlDbType.NVarChar, 4);
                    param[42].Value = LsDependentInactiveCode;
                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        // Output parameter values are only filled once this call returns. The
                        // reads below must stay after it.
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_savedependants", param);
                        // A @return_status of 1 means success. Any other value returns false with
                        // the procedure's @error_code text in ReturnMessage.
                        int Status = Convert.ToInt32(param[35].Value);
                        LidepprofileId = Convert.ToInt32(param[41].Value);
                        if (Status == 1)
                        {
                            LbStatus = true;
                            // The new id must be stored before RenameImage, which builds the
                            // target names from it. For example, profile 120, relation R and new
                            // id 345 give a photo named 120_Photo_R_345 plus the upload's
                            // extension.
                            LiRelProfileID = Convert.ToInt32(param[1].Value);
                            RenameImage(LsImageUrl, LsSignUrl, LiProfileID, LsRelation, LiRelProfileID);
                            // Only a save that names an old dependent member copies identification
                            // images. They are copied from the profile returned in
                            // @old_dep_profile_id to the new relation profile id.
                            if (this.OldDepMemberId != null && this.OldDepMemberId != "")
                                this.CopyIdentification(LidepprofileId, LiRelProfileID, LsPropertyId);
                            Lsenable_ar = Convert.ToString(param[37].Value);
                            // Account data is fetched into LdsOutput only when the caller asked
                            // for a separate bill and the procedure returned "Y" in @enable_ar.
                            // Otherwise LdsOutput is left as it was passed in.
                            if (LsgenerateSeparateBill == "Y" && Lsenable_ar == "Y")
                            {
                                SqlParameter[] param1 = new SqlParameter[3];
                                param1[0] = new SqlParameter("@profileid", SqlDbType.Int);
                                param1[0].Value = LiRelProfileID;
                                param1[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                                param1[1].Value = LsPropertyId;
                                param1[2] = new SqlParameter("@userid", SqlDbType.NVarChar, 5);
                                param1[2].Value = LsUserId;
                                LdsOutput = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_fetchdataforarid", param1);
                            }
                        }
                        else
                        {
                            LbStatus = false;
                        }
                        // Read on both the success and the failure path, so a successful save may
                        // also carry text from the procedure.
                        ReturnMessage = Convert.ToString(param[34].Value);
                    }
                    catch (Exception Ex)
                    {
                        LbStatus = false;
                        CatchMessage = Ex.Message;
                    }

                }
                else
                {
                    LbStatus = false;
                }
            }
            else
            {
                LbStatus = false;
                // When the lookup fails, ReturnMessage is set only if XmlELE came back non-empty.
                // It takes OrgCount when that is present and the lookup's CatchMessage otherwise.
                // With an empty XmlELE, ReturnMessage keeps its incoming value.
                if (XmlELE != "")
                {
                    if (OrgCount != "")
                    { ReturnMessage = OrgCount; }
                    else
                    {
                        ReturnMessage = CatchMessage;
                    }
                }
            }
            return LbStatus;
        }

        /// <summary>
        /// Copies each identification image file listed for the old profile, so the new profile
        /// gets its own copy named with its id. The source files are kept. Files live under the
        /// application's physical path plus the MemberImagePath setting plus the trimmed property
        /// id and a slash. Names from the rows are appended directly to that path.
        /// </summary>
        private void CopyIdentification(int OldprofileId,int NewprofileId,string propertyId)
        {
            string ReturnMessage = "";
            DataSet ds = new DataSet();
            MemberCommon objMem = new MemberCommon();
            string imgPath = HttpContext.Current.Request.PhysicalApplicationPath + ConfigurationManager.AppSettings["MemberImagePath"] + propertyId.Trim() + "/";
            try
            {
                objMem.PROFILE_ID = OldprofileId;
                // FetchIdentificationNoList receives the physical application path as its config
                // path and fills ds for the old profile. A false result copies nothing.
                if (objMem.FetchIdentificationNoList(HttpContext.Current.Request.PhysicalApplicationPath, ref ds, ref ReturnMessage, propertyId))
                {
                    if(ds.Tables.Count>0)
                    {
                        for (int i=0;i<ds.Tables[0].Rows.Count;i++) 
                        {
                            string existingPhoto = Convert.ToString(ds.Tables[0].Rows[i]["image_file_name"]);
                            string oldPhotoPath = imgPath + existingPhoto;
                            // Rows with an empty image_file_name are skipped. A listed file
                            // missing on disk is only written to the console, and the loop goes
                            // on.
                            if(existingPhoto!="")
                            {
                                if (File.Exists(oldPhotoPath))
                                {
                                    // The text before the first underscore is replaced by the new
                                    // profile id. For example, 120_passport.jpg for new id 345
                                    // becomes 345_passport.jpg. String.Replace swaps every
                                    // occurrence of that leading text in the name, not only the
                                    // first.
                                    string[] sImageName = existingPhoto.Split('_');
                                    string existingPhotoName_id = sImageName[0];
                                    string phototName = existingPhoto.Replace(existingPhotoName_id, Convert.ToString(NewprofileId));
                                    string newsavePhotoPath = Path.Combine(Path.GetDirectoryName(oldPhotoPath), phototName);
                                    // File.Copy does not overwrite. If the target already exists
                                    // it throws, and the catch below returns at once, so rows
                                    // after it are not copied.
                                    File.Copy(oldPhotoPath, newsavePhotoPath);
                                }
                                else
                                {
                                    Console.WriteLine("Image does not exist: " + oldPhotoPath);
                                }
                            }                           
                        }
                    }
                    
                    
                }
                return;
            }
            catch(Exception)
            {
                return;
            }
            finally
            {
                ds.Dispose();
                objMem=null;
            }
        }

        public bool UpdateDependents(string ConfigPath, string LsPropertyId, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbStatus = false;
            if (ValidateRecord(ref ReturnMessage) == true)
            {
                SqlParameter[] param = new SqlParameter[39];
                param[0] = new SqlParameter("@profile_id", SqlDbType.Int);
                param[0].Value = LiProfileID;
                param[1] = new SqlParameter("@relation_profile_id", SqlDbType.BigInt);
                param[1].Value = LiRelProfileID;
                param[2] = new SqlParameter("@profile_type", SqlDbType.NChar, 4);
                param[2].Value = LsProfileType;
                param[3] = new SqlParameter("@relation_type", SqlDbType.NChar, 4);
                param[3].Value = LsRelation;
                param[4] = new SqlParameter("@name_last", SqlDbType.NVarChar, 30);
                param[4].Value = LsLname;
                param[5] = new SqlParameter("@name_first", SqlDbType.NVarChar, 30);
                param[5].Value = LsFname;
                param[6] = new SqlParameter("@title", SqlDbType.NChar, 4);
                param[6].Value = LsTitleID;
                param[7] = new SqlParameter("@address_type", SqlDbType.NChar, 4);
                param[7].Value = LsAddressasType;
                param[8] = new SqlParameter("@address_1", SqlDbType.NVarChar, 30);
                param[8].Value = LsAddress1;
                param[9] = new SqlParameter("@address_2", SqlDbType.NVarChar, 30);
                param[9].Value = LsAddress2;
                param[10] = new SqlParameter("@address_3", SqlDbType.NVarChar, 30);
                param[10].Value = LsAddress3;
                param[11] = new SqlParameter("@city", SqlDbType.NVarChar, 30);
                param[11].Value = LsCity;
                param[12] = new SqlParameter("@Occupation_id", SqlDbType.NChar, 4);
                param[12].Value = LsOccupation;
                param[13] = new SqlParameter("@designation", SqlDbType.NVarChar, 30);
                param[13].Value = LsDesignation;
                param[14] = new SqlParameter("@birthday", SqlDbType.DateTime);
                param[14].Value = LdtDOB;
                param[15] = new SqlParameter("@anniversarydate", SqlDbType.DateTime);
                if (LdtAnniv == Convert.ToDateTime("01Jan1900"))
                {
                    param[15].Value = System.DBNull.Value;
                }
                else
                {
                    param[15].Value = LdtAnniv;
                }
                param[16] = new SqlParameter("@state", SqlDbType.NVarChar, 30);
                param[16].Value = LsState;
                param[17] = new SqlParameter("@zip", SqlDbType.NChar, 30);
                param[17].Value = LsPostCode;
                param[18] = new SqlParameter("@country_id", SqlDbType.NChar, 4);
                param[18].Value = LsCountryID;
                param[19] = new SqlParameter("@nationality", SqlDbType.NChar, 4);
                param[19].Value = LsNationality;
                param[20] = new SqlParameter("@sex", SqlDbType.NChar, 4);
                param[20].Value = LsGender;
                param[21] = new SqlParameter("@maritalstatus", SqlDbType.NChar, 4);
                param[21].Value = LsMarStat;
                param[22] = new SqlParameter("@email_id", SqlDbType.NChar, 50);
                param[22].Value = Lsemail;
                param[23] = new SqlParameter("@mobile", SqlDbType.NChar, 30);
                param[23].Value = Lsmobile;
                param[24] = new SqlParameter("@address_as_primary", SqlDbType.NChar, 1);
                param[24].Value = LsAddressasprimary;
                param[25] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                param[25].Value = LsUserId;
                param[26] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                param[26].Value = LsMenu_Id;
                param[27] = new SqlParameter("@photoimagename", SqlDbType.NVarChar, 255);
                param[27].Value = LsImageUrl;
                param[28] = new SqlParameter("@signimagename", SqlDbType.NVarChar, 255);
                param[28].Value = LsSignUrl;
                param[29] = new SqlParameter("@generateseparatebill", SqlDbType.NChar, 1);
                param[29].Value = LsgenerateSeparateBill;
                param[30] = new SqlParameter("@call_from", SqlDbType.NChar, 10);
                param[30].Value = LsCallFrom;
                param[31] = new SqlParameter("@org", SqlDbType.NVarChar, 30);
                param[31].Value = LsOrg;
                param[32] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                param[32].Value = LsPropertyId;
                param[33] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                param[33].Value = LsTermId;
                param[34] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                param[34].Direction = ParameterDirection.Output;
                param[35] = new SqlParameter("@return_status", SqlDbType.Int);
                param[35].Direction = ParameterDirection.Output;
                param[36] = new SqlParameter("@xml_feedetails", SqlDbType.NText);
                param[36].Value = LsFeedetails;
                param[37] = new SqlParameter("@member_end", SqlDbType.DateTime);
                param[37].Value = LstActiveDate;
                param[38] = new SqlParameter("@inactive_status", SqlDbType.NVarChar, 4);
                param[38].Value = LsDependentInactiveCode;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_updatedependants", param);
                    int Status = Convert.ToInt32(param[35].Value);
                    if (Status == 1)
                    {
                        LbStatus = true;
                        // Renaming uses the existing relation profile id. A file that already
                        // carries its target name is skipped by RenameImage's name check, so an
                        // unchanged image is left alone.
                        RenameImage(LsImageUrl, LsSignUrl, LiProfileID, LsRelation, LiRelProfileID);
                    }
                    else
                    {
                        LbStatus = false;
                    }
                    // Copied on both the success and the failure path, as in SaveDependents.
                    ReturnMessage = Convert.ToString(param[34].Value);
                }
                catch (Exception Ex)
                {
                    LbStatus = false;
                    CatchMessage = Ex.Message;
                }
            }
            else
            {
                LbStatus = false;
            }
            return LbStatus;
        }
        /// <summary>
        /// Fetches the primary address for PROFILE_ID via clb_profile_fetchPrimaryAddress and
        /// returns it in ds, with the first table named PrimaryAddress. It compares nothing itself,
        /// and success does not depend on any row coming back.
        /// </summary>
        public bool CheckSamePrimaryAddress(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            param[0].Value = LiProfileID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchPrimaryAddress", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PrimaryAddress";
                }
                LbStatus = true;
            }
            catch (Exception Ex)
            {
                LbStatus = false;
                CatchMessage = Ex.Message;
            }
            return LbStatus;
        }
        public bool DeleteMemDependents(string ConfigPath, string PropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbStatus = false;
            SqlParameter[] param = new SqlParameter[7];
            param[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            param[0].Value = LiProfileID;
            param[1] = new SqlParameter("@relation_profile_id", SqlDbType.Int);
            param[1].Value = LiRelProfileID;
            param[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
            param[2].Value = LsUserId;
            param[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            param[3].Value = LsMenu_Id;
            param[4] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[4].Value = PropertyID;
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
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_deleteDependents", param);
                int Status = Convert.ToInt32(param[6].Value);
                if (Status == 1)
                {
                    LbStatus = true;
                }
                else
                {
                    LbStatus = false;
                }
                ReturnMessage = Convert.ToString(param[5].Value);
            }
            catch (Exception Ex)
            {
                LbStatus = false;
                CatchMessage = Ex.Message;
            }
            return LbStatus;
        }
        /// <summary>
        /// Gives the uploaded photo and signature files names of the form
        /// profile_Photo_relation_relationprofile plus the original extension. For example, profile
        /// 120, relation R, id 345 and the upload tmp/abc.jpg give 120_Photo_R_345.jpg directly in
        /// IMAGE_SERVER_PATH. Any file with the target name is deleted first, then the upload is
        /// copied over it. The upload is deleted unless it is default.png or sign.png, or
        /// OldDepMemberId is set. Every exception is swallowed, so a failed rename leaves the
        /// caller's success result unchanged.
        /// </summary>
        private void RenameImage(string LsImgUrl, string LsSignUrl, int LiProfileId, string LsRelationtype, int LiRelshipId)
        {
            try
            {
                string LsExistingPath = string.Empty; string LsSignExistingPath = string.Empty; string LsSignImagePath = string.Empty;
                string LsImageName = string.Empty, LsSignImageName = string.Empty; string LsImageext = string.Empty, LssignExt = string.Empty;
                LsExistingPath = LsImageServerPath + LsImgUrl; LsSignExistingPath = LsImageServerPath + LsSignUrl; LsSignImagePath = LsImageServerPath;
                LsImageName = Path.GetFileName(LsExistingPath); LsSignImageName = Path.GetFileName(LsSignExistingPath);
                // The signature extension is taken from its bare file name, which gives the same
                // extension as the full path.
                LsImageext = Path.GetExtension(LsExistingPath); LssignExt = Path.GetExtension(LsSignImageName);
                string LsImageNAme = LiProfileId.ToString() + "_Photo_" + LsRelationtype + "_" + LiRelshipId.ToString() + LsImageext;
                string LsSignImageNAme = LiProfileId.ToString() + "_Sign_" + LsRelationtype + "_" + LiRelshipId.ToString() + LssignExt;
                string oldFilePath = LsExistingPath;
                string newfilePath = LsSignImagePath + LsImageNAme;
                string sOldSignFile = LsSignExistingPath;
                string sNewSignFile = LsSignImagePath + LsSignImageNAme;
                FileInfo FI = new FileInfo(newfilePath);
                FileInfo SignFI = new FileInfo(sNewSignFile);
                // The photo is handled only when a name was given, differs from the target name,
                // and both the upload and the target resolve inside IMAGE_SERVER_PATH. If any
                // condition fails, the step is skipped without error.
                if (LsImgUrl != "" && LsImgUrl != LsImageNAme
                    && IsWithinFolder(LsImageServerPath, LsImgUrl) && IsWithinFolder(LsImageServerPath, LsImageNAme))
                {
                    if (FI.Exists)
                    {
                        // Removing the target first lets the non-overwriting File.Copy below
                        // succeed when that name already exists.
                        FI.Delete();
                    }
                    // Without an extension neither the copy nor the delete of the upload runs.
                    // Only the removal of an existing target above has then happened.
                    if (LsImageext != "")
                        File.Copy(oldFilePath, newfilePath);
                    // default.png is never deleted, since other records may point at the same file
                    // name.
                    if (LsImageext != "" && LsImgUrl != "default.png")
                    {
                        if (this.OldDepMemberId == null || this.OldDepMemberId == "")                        
                            File.Delete(oldFilePath);
                    }

                }
                // The signature follows the same steps as the photo, with sign.png as the name
                // that is never deleted.
                if (LsSignUrl != "" && LsSignUrl != LsSignImageNAme
                    && IsWithinFolder(LsImageServerPath, LsSignUrl) && IsWithinFolder(LsImageServerPath, LsSignImageNAme))
                {
                    if (SignFI.Exists)
                    {
                        SignFI.Delete();
                    }
                    if (LssignExt != "")
                        File.Copy(sOldSignFile, sNewSignFile);
                    if (LssignExt != "" && LsSignUrl != "sign.png")
                    {
                        if (this.OldDepMemberId == null || this.OldDepMemberId == "")                        
                            File.Delete(sOldSignFile);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns true only when folder plus fileName resolves to a path strictly below the base
        /// folder, compared case-insensitively. The root gets a trailing separator when the base
        /// folder ended with one, or was empty and the current directory is used. This keeps a
        /// sibling such as C:\img2 from matching C:\img\. For example, base C:\img\ with a.png
        /// gives C:\img\a.png, which is accepted. With ..\a.png it gives C:\a.png, which is
        /// rejected.
        /// </summary>
        private static bool IsWithinFolder(string baseFolder, string fileName)
        {
            string folder = baseFolder ?? string.Empty;
            string root = Path.GetFullPath(folder == string.Empty ? "." : folder);
            if ((folder == string.Empty || folder.EndsWith(Path.DirectorySeparatorChar.ToString()) || folder.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                && !root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            // Folder and name are concatenated, not combined, to match how RenameImage builds its
            // paths. An empty fileName resolves to the root itself and fails the length test.
            string fullPath = Path.GetFullPath(folder + fileName);
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase) && fullPath.Length > root.Length;
        }
        /// <summary>
        /// Checks the fields that save and update need and collects a code for each failed rule,
        /// joined by "|" in the order checked. It does not stop at the first failure; for example,
        /// a blank relation and a future birth date give "036|162". ReturnMessage is written only
        /// when at least one rule fails. The result is true only when none did.
        /// </summary>
        private bool ValidateRecord(ref string ReturnMessage)
        {
            bool LbStatus = true;
            StringBuilder StberrorCode = new StringBuilder();
            if (LsRelation.Trim() == string.Empty)
            {
                LbStatus = false;
                StberrorCode.Append("036");
            }
            // Whitespace and the literal "Last Name" both count as a blank last name.
            if (LsLname.Trim() == string.Empty || LsLname.Trim() == "Last Name")
            {
                LbStatus = false;
                // A separator is added only after some code is already present, so the string
                // never starts or ends with "|".
                if (StberrorCode.ToString().Trim() != string.Empty)
                {
                    StberrorCode.Append("|");
                }
                StberrorCode.Append("032");
            }
            if (LdtDOB == Convert.ToDateTime("01Jan1900"))
            {
                LbStatus = false;
                if (StberrorCode.ToString().Trim() != string.Empty)
                {
                    StberrorCode.Append("|");
                }
                StberrorCode.Append("378");
            }
            if (LsOccupation.Trim() == string.Empty)
            {
                LbStatus = false;
                if (StberrorCode.ToString().Trim() != string.Empty)
                {
                    StberrorCode.Append("|");
                }
                StberrorCode.Append("379");
            }
            // Only a set birth date is compared with DateTime.Today. Any value later than today's
            // midnight fails.
            if (LdtDOB != Convert.ToDateTime("01Jan1900") && DateTime.Compare(LdtDOB, DateTime.Today) > 0)
            {
                LbStatus = false;
                if (StberrorCode.ToString().Trim() != string.Empty)
                {
                    StberrorCode.Append("|");
                }
                StberrorCode.Append("162");
            }
            // Anniversary rules run only when both dates are set, so an anniversary with no birth
            // date is never checked. A future anniversary, one earlier than birth and one equal to
            // birth each add their own code. For example, an anniversary equal to a past birth
            // date adds only 676.
            if (LdtAnniv != Convert.ToDateTime("01Jan1900") && LdtDOB != Convert.ToDateTime("01Jan1900"))
            {
                if (DateTime.Compare(LdtAnniv, DateTime.Today) > 0)
                {
                    LbStatus = false;
                    if (StberrorCode.ToString().Trim() != string.Empty)
                    {
                        StberrorCode.Append("|");
                    }
                    StberrorCode.Append("163");
                }
                if (DateTime.Compare(LdtAnniv, LdtDOB) < 0)
                {
                    LbStatus = false;
                    if (StberrorCode.ToString().Trim() != string.Empty)
                    {
                        StberrorCode.Append("|");
                    }
                    StberrorCode.Append("383");
                }
                if (DateTime.Compare(LdtAnniv, LdtDOB) == 0)
                {
                    LbStatus = false;
                    if (StberrorCode.ToString().Trim() != string.Empty)
                    {
                        StberrorCode.Append("|");
                    }
                    StberrorCode.Append("676");
                }
            }
            // The email format is checked only when an address was entered, so a blank email
            // passes.
            if (Lsemail.Trim() != string.Empty && ValidateEmailID(Lsemail.Trim()) == false)
            {
                LbStatus = false;
                if (StberrorCode.ToString().Trim() != string.Empty)
                {
                    StberrorCode.Append("|");
                }
                StberrorCode.Append("363");
            }
            // The own-address fields are required only when ADDRESS_AS_PRIMARY is exactly "N". Any
            // other value, blank included, skips both checks.
            if (LsAddressasprimary == "N")
            {
                if (LsAddress1.Trim() == string.Empty)
                {
                    LbStatus = false;
                    if (StberrorCode.ToString().Trim() != string.Empty)
                    {
                        StberrorCode.Append("|");
                    }
                    StberrorCode.Append("376");
                }
                if (LsAddressasType.Trim() == string.Empty)
                {
                    LbStatus = false;
                    if (StberrorCode.ToString().Trim() != string.Empty)
                    {
                        StberrorCode.Append("|");
                    }
                    StberrorCode.Append("375");
                }
            }
            if (!LbStatus)
            {
                ReturnMessage = StberrorCode.ToString();
            }
            return LbStatus;
        }
        private bool ValidateEmailID(string inputEmail)
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
            if (re.IsMatch(inputEmail))
            {
                return (true);
            }
            return (false);
        }
    }
}
