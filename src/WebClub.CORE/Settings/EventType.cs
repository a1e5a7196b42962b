/*
 * Reads and saves club event types and event declarations through stored procedures, and after an
 * event is saved moves its uploaded images to names built from the new event code. EventType keeps
 * caller context in properties that its methods read, so TERM_ID must be set before the load calls
 * and IMAGE_SERVER_PATH before SaveRecord. Every database method fills the shared
 * CoreCommon.CONNECTION_STRING from the config path on first use, catches exceptions into
 * CatchMessage and reports success as a bool. SaveRecord passes the event code returned by the
 * procedure to RenameImage, which checks each path with IsUnderFolder before copying or deleting.
 * EventTypeList is a plain row holder for one event type.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebClubDAL = WebClub.DAL;

namespace WebClub.CORE.Settings
{
    /// <summary>
    /// Caller context plus the data-access methods for event types and event declarations; one
    /// instance carries the term id and image folder across calls.
    /// </summary>
    public class EventType
    {
        String LsMenuId = string.Empty;
        String LsUserCode = string.Empty;
        /// <summary>
        /// FREEZE starts as "N" here, unlike EventTypeList where it starts empty.
        /// </summary>
        string LsFreeze = "N";
        string LsXMLEvents = string.Empty;
        String LsTermId = string.Empty;
        String LsPropertyID = string.Empty;
        String LsChargeCode = string.Empty;

        /// <summary>
        /// RenameImage joins file names onto this folder by plain concatenation, so it needs a
        /// trailing separator for files to land inside it; e.g. "C:\img" plus "a.jpg" gives
        /// "C:\imga.jpg".
        /// </summary>
        String LsImageServerPath = string.Empty;
        String LsGeneralImageServerPath = string.Empty;


        public EventType()
        { }
        public string IMAGE_SERVER_PATH
        {
            get { return LsImageServerPath; }
            set { LsImageServerPath = value; }

        }
        public string GENERAL_IMAGE_SERVER_PATH
        {
            get { return LsGeneralImageServerPath; }
            set { LsGeneralImageServerPath = value; }

        }
        public string CHARGE_CODE
        {
            get { return LsChargeCode; }
            set { LsChargeCode = value; }

        }

        public string PROPERTY_ID
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }

        }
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

        /// <summary>
        /// Fetches event types filtered by property, code and description, and names the first
        /// result table "events" for callers that bind by name. The LsPropertyID parameter hides
        /// the field of the same name, so PROPERTY_ID is not used here, while the term id does come
        /// from the TERM_ID property.
        /// </summary>
        public bool LoadEventType(String ConfigPath, String LsPropertyID, String UserID, String LsEventCode, String LsDescription,
            ref DataSet ds, ref String CatchMessage)
        {
            bool bRetVal = false;

            SqlParameter[] param = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                     new SqlParameter("@term_id", SqlDbType.NVarChar, 50),
                                     new SqlParameter("@userid", SqlDbType.NVarChar, 50),
                                     new SqlParameter("@event_type", SqlDbType.NVarChar, 4),
                                     new SqlParameter("@event_desc", SqlDbType.NVarChar, 255)
                                   };

            param[0].Value = LsPropertyID;
            param[1].Value = LsTermId;
            param[2].Value = UserID;

            param[3].Value = LsEventCode;
            param[4].Value = LsDescription;
            try
            {
                // The connection string is shared static state; it is read from ConfigPath only
                // while still empty, so once it is loaded a different ConfigPath has no effect.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchEventType", param);
                // A result with no tables counts as failure even though no exception was raised.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "events";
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
        /// Same lookup as LoadEventType against the declaration procedure, with mode sent in and
        /// read back through an input-output parameter.
        /// </summary>
        public bool LoadEventDeclaration(String ConfigPath, String LsPropertyID, String UserID, String LsEventCode, String LsDescription,
            ref DataSet ds, ref String CatchMessage, ref String mode)
        {
            bool bRetVal = false;

            SqlParameter[] param = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                     new SqlParameter("@term_id", SqlDbType.NVarChar, 50),
                                     new SqlParameter("@userid", SqlDbType.NVarChar, 50),
                                     new SqlParameter("@event_type", SqlDbType.NVarChar, 4),
                                     new SqlParameter("@event_desc", SqlDbType.NVarChar, 255),
                                     new SqlParameter("@mode", SqlDbType.NVarChar, 1) { Direction = ParameterDirection.InputOutput }
                                   };

            param[0].Value = LsPropertyID;
            param[1].Value = LsTermId;
            param[2].Value = UserID;
            param[3].Value = LsEventCode;
            param[4].Value = LsDescription;
            param[5].Value = mode;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetch_Event_Declaration", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "events";
                    // Output values are read after ExecuteDataset returns; mode is only rewritten
                    // when a table came back, so on failure the caller's mode stays as sent.
                    mode = Convert.ToString(param[5].Value);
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
        /// Saves one event type from a positional array: 0 property id, 1 user id, 2 menu id, 3
        /// event type code, 4 description, 5 mode. The array needs at least six entries, since the
        /// indexing runs before the try block and a short array throws out of the method.
        /// </summary>
        public bool SaveEventRecord(String ConfigPath, String[] LsRecords, ref String ReturnMessage, ref String CatchMessage)
        {
            bool bRetVal = false;

            SqlParameter[] param = { new SqlParameter("@property_id", SqlDbType.NVarChar,5),
                                        new SqlParameter("@user_id",SqlDbType.NVarChar,5),
                                        new SqlParameter("@menu_id", SqlDbType.NVarChar, 10),
                                         new SqlParameter("@event_type", SqlDbType.NVarChar, 4),
                                    new SqlParameter("@event_desc", SqlDbType.NVarChar, 255),
                                    new SqlParameter ("@mode", SqlDbType.NVarChar, 1),
                                    new SqlParameter ("@error_code", SqlDbType.VarChar,255),
                                    new SqlParameter("@return_status", SqlDbType.Int)
                                        };

            param[0].Value = LsRecords[0];
            param[1].Value = LsRecords[1];
            param[2].Value = LsRecords[2];
            param[3].Value = LsRecords[3];
            param[4].Value = LsRecords[4];
            param[5].Value = LsRecords[5];
            // error_code and return_status are filled by the procedure; a return_status of 1 is
            // the only value taken as success.
            param[6].Direction = ParameterDirection.Output;
            param[7].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveEventType", param);
                if (Convert.ToInt32(param[7].Value) == 1)
                {
                    bRetVal = true;
                }
                else
                {
                    bRetVal = false;
                }
                // The procedure's message is handed back on both success and failure, as long as
                // no exception occurred.
                ReturnMessage = Convert.ToString(param[6].Value);

            }
            catch (Exception e)
            {
                bRetVal = false;
                CatchMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Saves a full event declaration from a positional array of at least 19 entries (indexes 0
        /// to 18), then on success renames the two uploaded images after the event code the
        /// procedure returns. As in SaveEventRecord, a short array throws before the try block is
        /// reached.
        /// </summary>
        public bool SaveRecord(String ConfigPath, String[] LsRecords, ref String ReturnMessage, ref String CatchMessage)
        {
            bool bRetVal = false;
            string LsImgUrl, LsSignUrl;
            // Passed as RenameImage's second argument in both calls; only the first argument
            // carries an image URL here.
            string ldogimages = "";

            // The untrimmed URLs are kept for renaming, while trimmed copies go to the procedure.
            LsImgUrl = LsRecords[17];
            LsSignUrl = LsRecords[18];
            String LsNewEventCode;
            SqlParameter[] param = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                        new SqlParameter("@user_id",SqlDbType.NVarChar,5),
                                        new SqlParameter("@menu_id", SqlDbType.NVarChar, 10),
                                         new SqlParameter("@event_id", SqlDbType.BigInt),
                                         new SqlParameter("@event_type", SqlDbType.NVarChar, 4),
                                    new SqlParameter("@event_name", SqlDbType.NVarChar, 255),
                                    new SqlParameter("@long_desc", SqlDbType.NVarChar, 4000),
                                    new SqlParameter("@start_date", SqlDbType.DateTime),
                                    new SqlParameter("@end_date", SqlDbType.DateTime),
                                    new SqlParameter("@event_capacity", SqlDbType.Int),
                                    new SqlParameter("@venue", SqlDbType.NVarChar, 255),
                                    new SqlParameter("@gender", SqlDbType.NVarChar, 1),
                                    new SqlParameter("@adult_registration_charge", SqlDbType.Money),
                                    new SqlParameter("@child_registration_charge", SqlDbType.Money),
                                    new SqlParameter ("@charge_code", SqlDbType.NVarChar, 4),
                                    new SqlParameter("@start_age", SqlDbType.Int),
                                    new SqlParameter("@end_age", SqlDbType.Int),
                                    new SqlParameter("@image_url", SqlDbType.NVarChar, 255),
                                     new SqlParameter("@long_image_url", SqlDbType.NVarChar, 255),
                                    new SqlParameter ("@error_code", SqlDbType.VarChar,255),
                                    new SqlParameter("@return_status", SqlDbType.Int),
                                     new SqlParameter("@event_type_para", SqlDbType.NChar, 6) { Direction = ParameterDirection.Output }
                                        };

            param[0].Value = LsRecords[0];
            param[1].Value = LsRecords[1];
            param[2].Value = LsRecords[2];
            param[3].Value = LsRecords[3]; //event id
            param[4].Value = LsRecords[4]; //event type
            param[5].Value = LsRecords[5];//event name
            param[6].Value = LsRecords[6]; //long description
            // Date, number and money values arrive as strings and are converted by the provider
            // when the command runs, so a bad value throws inside the try and lands in
            // CatchMessage.
            param[7].Value = LsRecords[7];//start date
            param[8].Value = LsRecords[8];//end date
            param[9].Value = LsRecords[9];//capacity
            param[10].Value = LsRecords[10];//venue
            param[11].Value = LsRecords[11];//gender
            param[12].Value = LsRecords[12];//adult charge
            param[13].Value = LsRecords[13];//child charge
            param[14].Value = LsRecords[14];//charge code
            param[15].Value = LsRecords[15]; //Start Age
            param[16].Value = LsRecords[16]; // End age
            param[17].Value = LsRecords[17].Trim();
            param[18].Value = LsRecords[18].Trim();
            param[19].Direction = ParameterDirection.Output;
            param[20].Direction = ParameterDirection.Output;
            param[21].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_save_Event_Declaration ", param);
                // Images are renamed only after the procedure reports status 1; a failed save
                // leaves uploaded files untouched.
                if (Convert.ToInt32(param[20].Value) == 1)
                {
                    bRetVal = true;
                     LsNewEventCode = Convert.ToString(param[21].Value);

                     // Method 1 adds "_Photo" and method 2 "_Long" before the upload's extension;
                     // e.g. with code "EV0001", image URL "tmp12.jpg" becomes "EV0001_Photo.jpg"
                     // and long image URL "big.png" becomes "EV0001_Long.png". RenameImage
                     // swallows its own errors, so a failed move does not turn the save into a
                     // failure.
                     RenameImage(LsImgUrl, ldogimages, LsNewEventCode.Trim(), "", "", 1);
                     RenameImage(LsSignUrl, ldogimages, LsNewEventCode.Trim(), "", "", 2);
                }
                else
                {
                    bRetVal = false;
                }
                ReturnMessage = Convert.ToString(param[19].Value);
            }
            catch (Exception e)
            {
                bRetVal = false;
                CatchMessage = e.Message;
            }
            return bRetVal;

        }



        /// <summary>
        /// Moves an uploaded file in the image folder to a name built from LiProfileId, or deletes
        /// the existing code-based file when the URL is a default placeholder; similar steps run
        /// for the image argument and then for the sign argument. Every exception is swallowed, so
        /// a failing step leaves the later ones undone and nothing reaches the caller.
        /// </summary>
        private void RenameImage(string LsImgUrl, string LsSignUrl, string LiProfileId, string LsImgorg, string LsSignorg, int Method)
        {
            try
            {
                string LsImg = LsImageServerPath + LsImgUrl;
                string LsSign = LsImageServerPath + LsSignUrl;

                string LsProfileImg = LsImageServerPath;
                string LsProfileSign = LsGeneralImageServerPath;


                string LsProfileImg1 = string.Empty;
                string LsImgName = string.Empty;
                string LsSignName = string.Empty;
                string LsProfileExe = string.Empty;
                string LsImgExe = string.Empty;
                string lsNewImg = string.Empty;
                string lsOldImg = string.Empty;
                string lsNewSign = string.Empty;
                string lsOldSig = string.Empty;
                string lsImgOrg1 = string.Empty;
                string lsSignOrg1 = string.Empty;

                lsImgOrg1 = System.IO.Path.GetFileName(LsImg);
                lsSignOrg1 = System.IO.Path.GetFileName(LsSign);
                // Extensions are taken from the full joined paths, so a new name keeps the
                // uploaded file's extension, e.g. ".jpg".
                LsProfileExe = System.IO.Path.GetExtension(LsImg);
                LsImgExe = System.IO.Path.GetExtension(LsSign);

                // For a real upload, the old name is the uploaded URL and the new one the
                // code-based name in the same folder.
                if (LsImgUrl != "default.png")
                {
                    if (Method == 1)
                        LsImgName = LiProfileId + "_Photo" + LsProfileExe;
                    else
                        LsImgName = LiProfileId + "_Long" + LsProfileExe;

                    lsNewImg = LsProfileImg + LsImgName;
                    lsOldImg = LsProfileImg + LsImgUrl;
                }
                else
                {
                    LsImgName = LiProfileId + "_Photo" + LsImgorg;
                    lsOldImg = LsProfileImg + LsImgName;
                }

                // The sign argument follows the same pattern with "sign.png" as its placeholder
                // and "_Sign" as its suffix, and it also lives in IMAGE_SERVER_PATH.
                if (LsSignUrl != "sign.png")
                {
                    LsSignName = LiProfileId + "_Sign" + LsImgExe;
                    lsNewSign = LsProfileImg + LsSignName;
                    lsOldSig = LsProfileImg + LsSignUrl;
                }
                else
                {
                    LsSignName = LiProfileId + "_Sign" + LsSignorg;
                    lsOldSig = LsProfileImg + LsSignName;
                }

                if (LsImgUrl != "default.png")
                {
                    // Copy with overwrite followed by delete acts as a move that replaces any
                    // earlier file for the same code, and both ends must resolve inside the image
                    // folder. Equal old and new names are skipped, since copying a file onto
                    // itself and then deleting it would remove the only copy.
                    if (lsNewImg != lsOldImg && IsUnderFolder(LsProfileImg, lsOldImg) && IsUnderFolder(LsProfileImg, lsNewImg))
                    {
                        System.IO.File.Copy(lsOldImg, lsNewImg, true);
                        System.IO.File.Delete(lsOldImg);
                    }
                }
                // Removes the existing code-based image when the caller has reset it to the
                // default placeholder.
                if (LsImgUrl == "default.png" && IsUnderFolder(LsProfileImg, lsOldImg))
                {
                    System.IO.File.Delete(lsOldImg);
                }

                if (LsSignUrl != "sign.png")
                {
                    if (lsNewSign != lsOldSig && IsUnderFolder(LsProfileImg, lsOldSig) && IsUnderFolder(LsProfileImg, lsNewSign))
                    {
                        System.IO.File.Copy(lsOldSig, lsNewSign, true);
                        System.IO.File.Delete(lsOldSig);

                    }
                }

                if (LsSignUrl == "sign.png" && IsUnderFolder(LsProfileImg, lsOldSig))
                {
                    System.IO.File.Delete(lsOldSig);
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Returns whether LsPath resolves inside LsFolder once GetFullPath has collapsed "." and
        /// ".." segments, using a case-insensitive prefix test.
        /// </summary>
        private static bool IsUnderFolder(string LsFolder, string LsPath)
        {
            // Appending "_" and taking the directory makes a folder given with a trailing
            // separator resolve to itself: "C:\img\" becomes "C:\img\_" and then "C:\img". Without
            // the separator, "C:\img" becomes "C:\img_" and then "C:\", so the parent counts as
            // the root.
            string LsRoot = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(LsFolder + "_"));
            string LsFull = System.IO.Path.GetFullPath(LsPath);
            // The root must end in a separator for the prefix test, otherwise "C:\img" would also
            // match "C:\images\a.jpg".
            if (!LsRoot.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                LsRoot += System.IO.Path.DirectorySeparatorChar;
            }
            return LsFull.StartsWith(LsRoot, StringComparison.OrdinalIgnoreCase);
        }

    }


    /// <summary>
    /// Data holder for one event type row: code, description, freeze flag, mode and audit fields,
    /// with no behaviour of its own.
    /// </summary>
    public class EventTypeList
    {
        String LsUserCode = string.Empty;
        String LsCode = string.Empty;
        String LsDesc = string.Empty;
        string LsFreeze = string.Empty;
        string LsMode = string.Empty;
        /// <summary>
        /// Both dates start at 1 January 1900, parsed from text with the current culture at
        /// construction, rather than DateTime.MinValue.
        /// </summary>
        DateTime LsDateBusiness = Convert.ToDateTime("01Jan1900");
        DateTime LsDateModified = Convert.ToDateTime("01Jan1900");
        String LsModifiedBy = string.Empty;
        public EventTypeList()
        { }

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

        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }

        }
        public DateTime CreatedOn
        {
            get { return LsDateBusiness; }
            set { LsDateBusiness = value; }

        }
        /// <summary>
        /// CreatedBy and CreatedOn read the fields named for user code and business date; the
        /// mapping is direct despite the differing names.
        /// </summary>
        public string CreatedBy
        {
            get { return LsUserCode; }
            set { LsUserCode = value; }

        }

        public DateTime ModifiedOn
        {
            get { return LsDateModified; }
            set { LsDateModified = value; }

        }
        public string ModifiedBy
        {
            get { return LsModifiedBy; }
            set { LsModifiedBy = value; }

        }
        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }


        }

    }
}
