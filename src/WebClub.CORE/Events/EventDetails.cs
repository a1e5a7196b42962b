/*
 * Holds one club event's details as mutable fields and moves them to and from the database through
 * stored procedures. Callers set the properties first, because the browse, load and save methods
 * read the current field values as their SQL parameters, and LoadRecords writes part of the
 * returned row back into those fields. SaveRecord validates the fields, sends all of them to the
 * save procedure, and on a status of 1 renames uploaded image files after the returned event id
 * and stores the new names in the events table. Each public database method fills the shared
 * CoreCommon connection string from the config path when it is still empty. Failures come back as
 * a false result with the exception text in a ref string, except in RenameImage, which rethrows to
 * SaveRecord.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

using System.Data.SqlClient;
using WebClub.DAL;
using System.IO;


namespace WebClub.CORE.Events
{
    /// <summary>
    /// One event's editable state plus its data-access methods; an instance is meant to be filled
    /// through its properties and then passed through one of the database calls.
    /// </summary>
    public class EventDetails
    {
        #region Declarations

        /// <summary>
        /// Numeric values such as capacity, ages and charges are held as strings and only converted
        /// in SaveRecord, so bad text surfaces there as a caught conversion error.
        /// </summary>
        private string LsEventId = string.Empty;
        private string LsEventName = string.Empty;
        private string LsEventType = string.Empty;
        private string LsShortDesc = string.Empty;
        private string LsLongDesc = string.Empty;
        private string LsVenu = string.Empty;
        /// <summary>
        /// Parsed with Convert.ToInt32 in SaveRecord; an empty or non-numeric string throws
        /// FormatException, which SaveRecord catches and reports through CatchMessage.
        /// </summary>
        private string LsCapacity = string.Empty;
        private string LsGender = string.Empty;
        private string LsAdultReg = string.Empty;
        private string LsChildReg = string.Empty;
        private string LsMinAge = string.Empty;
        private string LsMaxAge = string.Empty;
        private string LsShortFileName = string.Empty;
        private string LsLongFileName = string.Empty;
        private string LsContactPrsn = string.Empty;
        private string LsRemarks = string.Empty;
        private string LsChargeCode = string.Empty;
        private string LsMenuId = string.Empty;
        private string LsUserCode = string.Empty;
        /// <summary>
        /// Filled by LoadRecords from frozen_by without trimming and sent back by SaveRecord as a
        /// one-character NChar.
        /// </summary>
        private string LsFreeze = string.Empty;
        private string LsMode = string.Empty;
        /// <summary>
        /// 1 January 1900 marks an unset date: ValidateRecord rejects it and SaveRecord would send
        /// it as SQL NULL, but FetchBrowserList passes it through as a real date.
        /// </summary>
        private DateTime LdFromDate = Convert.ToDateTime("01Jan1900");
        private DateTime LdToDate = Convert.ToDateTime("01Jan1900");
        private string LsMailTemp = string.Empty;
        private string LsTermId = string.Empty;
        
        /// <summary>
        /// Used only by RenameImage, where forward slashes become backslashes and the value is
        /// placed directly between the application path and the property id, so it must carry its
        /// own leading and trailing separators.
        /// </summary>
        private string eventImageFolder = string.Empty;

        #endregion
        
        #region Public Methods

        public string MODE
        {
            get {
                return LsMode;
            }
            set {
                LsMode = value;
            }
        }

        public string EVENTID
        {
            get
            {
                return LsEventId;
            }
            set
            {
                LsEventId = value;
            }
        }

        /// <summary>
        /// Used as a filter by FetchBrowserList, required by ValidateRecord, and overwritten by
        /// LoadRecords when a row is found.
        /// </summary>
        public string EVENTNAME
        {
            get
            {
                return LsEventName;
            }
            set
            {
                LsEventName = value;
            }
        }

        public string EVENTTYPE
        { 
            get{
                return LsEventType;
                }
            set{
                LsEventType =  value;
                }
        }

        public string CONTACTPRSN
        {
            get
            {
                return LsContactPrsn;
            }
            set
            {
                LsContactPrsn = value;
            }
        }

        public string REMARKS 
        {
            get {
                return LsRemarks;
                }
            set {
                LsRemarks = value;
                }
        }

        public string EVENT_SHORT_DESC {
            get
            {
                return LsShortDesc;
            }
            set
            {
                LsShortDesc = value;
            }
        }

        /// <summary>
        /// Not filled by LoadRecords, so after a load it keeps whatever value was set before.
        /// </summary>
        public string EVENT_LONG_DESC
        {
            get
            {
                return LsLongDesc;
            }
            set
            {
                LsLongDesc = value; 
            }
        }

        public string VENU {
            get
            {
                return LsVenu;
            }
            set
            {
                LsVenu = value;
            }
        }

        public string CAPACITY
        {
            get
            {
                return LsCapacity;
            }
            set
            {
                LsCapacity = value;
            }
        }

        public string GENDER {
            get
            {
                return LsGender;
            }
            set
            {
                LsGender = value;
            }
        }

        public string ADULT_REG_CHARGE
        {
            get
            {
                return LsAdultReg;
            }
            set
            {
                LsAdultReg = value;
            }
        }

        public string CHILD_REG_CHARGE
        { 
            get
            {
                return LsChildReg;
            }
            set
            {
                LsChildReg = value;
            }
        }

        public string MIN_AGE { 
            get
            {
                return LsMinAge;
            }
            set
            {
                LsMinAge = value;
            }
        }

        public string MAX_AGE
        { 
            get
            {
                return LsMaxAge;
            }
            set
            {
                LsMaxAge = value;
            }
        }

        /// <summary>
        /// File name relative to the property's image folder; RenameImage moves that file to
        /// "&lt;id&gt;_event_img_small&lt;ext&gt;" and updates the row, but this field keeps the
        /// uploaded name.
        /// </summary>
        public string SHORT_FILE_NAME 
        { 
            get
            {
                return LsShortFileName;
            }
            set
            {
                LsShortFileName = value;
            }
        }

        /// <summary>
        /// Same handling as SHORT_FILE_NAME, with "_event_img_large" as the target name and
        /// long_image_url as the column.
        /// </summary>
        public string LONG_FILE_NAME { 
            get
            {
                return LsLongFileName;
            }
            set
            {
                LsLongFileName = value;
            }
        }

        public string CHARGE_CODE
        {
            get
            {
                return LsChargeCode;
            }
            set
            {
                LsChargeCode = value;
            }
        }

        public string MailTemp
        {
            get
            {
                return LsMailTemp;
            }
            set
            {
                LsMailTemp = value;
            }
        }
        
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

        public string FREEZE
        {
            get {
                return LsFreeze;
            }
            set {
                LsFreeze = value;
            }
        }

        /// <summary>
        /// Defaults to the 1900 sentinel; FetchBrowserList sends it unchanged, so callers that want
        /// no lower bound depend on how the procedure treats that date.
        /// </summary>
        public DateTime INT_FROM_DATE
        { 
            get
            {
                return LdFromDate; 
            }
            set
            {
                LdFromDate = value;
            }
        }

        public DateTime INT_TO_DATE
        { 
            get
            {
                return LdToDate;
            }
            set
            {
                LdToDate = value;
            }
        }

        /// <summary>
        /// Sent to both the detail load and the save procedure alongside the event id.
        /// </summary>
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

        public string EventImageFolder
        {
            get
            {
                return this.eventImageFolder;
            }
            set
            {
                this.eventImageFolder = value;
            }
        }
        #endregion


        #region Database methods

        /// <summary>
        /// Runs the browse procedure filtered by the current name and date fields and the given
        /// property; returns true even when no rows match.
        /// </summary>
        public bool FetchBrowserList(
            string ConfigPath, 
            string LsPropertyID,
            ref DataSet ds, 
            ref string ReturnMessage,
            ref string CatchMessage)
        {

            bool success = false;

            // The name is sized to 30 characters here, while SaveRecord sizes it to 60.
            SqlParameter[] myparams = new SqlParameter[4]; 
            
            myparams[0] = new SqlParameter("@event_name", SqlDbType.NVarChar, 30);
            myparams[0].Value = LsEventName;

            myparams[1] = new SqlParameter("@from_date", SqlDbType.DateTime);
            myparams[1].Value = LdFromDate;

            myparams[2] = new SqlParameter("@to_date", SqlDbType.DateTime);
            myparams[2].Value = LdToDate;

            myparams[3] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            myparams[3].Value = LsPropertyID;
            
            try
            {
                // Lazily loads the shared connection string once; later calls from any method
                // reuse it.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(
                    CoreCommon.CONNECTION_STRING,
                    "clb_Events_fetchEventDetailsBrw", myparams);

                // The first table is renamed only when it has rows, so callers that look it up as
                // "BrowserList" must handle the empty case; a result with no tables throws here
                // and returns false.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                }
                success = true;
            }
            catch(Exception ex)
            {
                success = false;
                CatchMessage = ex.Message;
            }
           
            return success;
        }

        /// <summary>
        /// Loads one event by EVENTID, property and TERM_ID, copying a subset of columns from the
        /// first row into the fields; venue, capacity, ages, charges and file names are left
        /// unchanged.
        /// </summary>
        public bool LoadRecords(
            string ConfigPath,
            string LsPropertyID, 
            ref DataSet ds,
            ref string CatchMessage)
        {

            bool success = false;

            SqlParameter[] myparams = new SqlParameter[3];

            myparams[0] = new SqlParameter("@event_id", SqlDbType.NVarChar, 10);
            myparams[0].Value = LsEventId;

            myparams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            myparams[1].Value = LsPropertyID;

            myparams[2] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            myparams[2].Value = LsTermId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(
                    CoreCommon.CONNECTION_STRING,
                    "clb_Events_fetchEventdtls", myparams);


                // With no matching row the fields stay as they were and the method still returns
                // true.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    LsEventName = Convert.ToString(ds.Tables[0].Rows[0]["event_name"]).Trim();

                    LsEventType = Convert.ToString(ds.Tables[0].Rows[0]["event_type"]).Trim();

                    // A NULL from_date or to_date makes Convert.ToDateTime throw; the fields
                    // assigned above remain changed while the method returns false.
                    LdFromDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["from_date"]);

                    LdToDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["to_date"]);

                    LsContactPrsn = Convert.ToString(ds.Tables[0].Rows[0]["contact_person"]).Trim();

                    LsRemarks = Convert.ToString(ds.Tables[0].Rows[0]["remarks"]).Trim();

                    LsShortDesc = Convert.ToString(ds.Tables[0].Rows[0]["event_desc"]).Trim();

                    LsMailTemp = Convert.ToString(ds.Tables[0].Rows[0]["templ_file_name"]).Trim();

                    // Left untrimmed, so trailing padding from the column is kept.
                    LsFreeze = Convert.ToString(ds.Tables[0].Rows[0]["frozen_by"]);
                }

                success = true;
            }
            catch (Exception ex)
            {
                success = false;
                CatchMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Validates first; on failure ReturnMessage holds the pipe-joined message codes,
        /// CatchMessage is untouched and nothing reaches the database.
        /// </summary>
        public bool SaveRecord(
            string ConfigPath, 
            string LsPropertyID,
            ref string ReturnMessage,
            ref string CatchMessage
            )
        {

            bool success = false;

            if (ValidateRecord(ref ReturnMessage))
            {

                // Twenty-six inputs followed by three outputs at indexes 26 to 28, which are read
                // back after the call by position.
                SqlParameter[] myparams = new SqlParameter[29];

                // The try also covers the numeric conversions below, so bad capacity, age or
                // charge text is caught and reported rather than thrown to the caller.
                try
                {
                #region Parameter to sql

                myparams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                myparams[0].Value = LsPropertyID;

                myparams[1] = new SqlParameter("@mode", SqlDbType.NVarChar, 2);
                myparams[1].Value = LsMode;

                myparams[2] = new SqlParameter("@event_id", SqlDbType.NVarChar, 10);
                myparams[2].Value = LsEventId;

                myparams[3] = new SqlParameter("@event_name", SqlDbType.NVarChar, 60);
                myparams[3].Value = LsEventName;

                myparams[4] = new SqlParameter("@from_date", SqlDbType.DateTime);
                // The sentinel date is sent as SQL NULL rather than as 1900-01-01.
                if (LdFromDate == Convert.ToDateTime("01Jan1900"))
                {
                    myparams[4].Value = DBNull.Value;
                }
                else
                {
                    myparams[4].Value = LdFromDate;
                }

                myparams[5] = new SqlParameter("@to_date", SqlDbType.DateTime);
                if (LdToDate == Convert.ToDateTime("01Jan1900"))
                {
                    myparams[5].Value = DBNull.Value;
                }
                else
                {
                myparams[5].Value = LdToDate;
                }

                myparams[6] = new SqlParameter("@event_type", SqlDbType.NChar,8);  
                myparams[6].Value = LsEventType;

                myparams[7] = new SqlParameter("@event_long_desc", SqlDbType.NVarChar, 510);
                myparams[7].Value = LsLongDesc;

                myparams[8] = new SqlParameter("@event_short_desc", SqlDbType.NVarChar, 100);
                myparams[8].Value = LsShortDesc;

                myparams[9] = new SqlParameter("@venu", SqlDbType.NVarChar, 255);
                myparams[9].Value = LsVenu;

                myparams[10] = new SqlParameter("@image_url", SqlDbType.NVarChar, 255); 
                myparams[10].Value = LsShortFileName;

                myparams[11] = new SqlParameter("@long_image_url", SqlDbType.NVarChar, 255);
                myparams[11].Value = LsLongFileName;

                myparams[12] = new SqlParameter("@event_capacity", SqlDbType.Int);
                myparams[12].Value = Convert.ToInt32(LsCapacity);

                myparams[13] = new SqlParameter("@gender", SqlDbType.NChar, 1);
                myparams[13].Value = LsGender;

                myparams[14] = new SqlParameter("@start_age", SqlDbType.SmallInt);
                // Ages must fit a SmallInt: "120" converts, while "40000" throws OverflowException
                // and the save fails.
                myparams[14].Value = Convert.ToInt16(LsMinAge);

                myparams[15] = new SqlParameter("@end_age", SqlDbType.SmallInt);
                myparams[15].Value = Convert.ToInt16(LsMaxAge);

                myparams[16] = new SqlParameter("@adullt_reg_charge", SqlDbType.Money);
                // Convert.ToDecimal parses with the current culture, so the decimal separator
                // expected in the charge text follows that culture.
                myparams[16].Value = Convert.ToDecimal(LsAdultReg);

                myparams[17] = new SqlParameter("@child_reg_charge", SqlDbType.Money);
                myparams[17].Value = Convert.ToDecimal(LsChildReg);

                myparams[18] = new SqlParameter("@charge_code", SqlDbType.NChar, 4);
                myparams[18].Value = LsChargeCode;

                myparams[19] = new SqlParameter("@contactprsn", SqlDbType.NChar, 100);
                myparams[19].Value = LsContactPrsn;

                myparams[20] = new SqlParameter("@remarks", SqlDbType.NChar, 100);
                myparams[20].Value = LsRemarks;

                myparams[21] = new SqlParameter("@user_code", SqlDbType.NVarChar, 10);
                myparams[21].Value = LsUserCode;

                myparams[22] = new SqlParameter("@mail_temp", SqlDbType.NChar, 500);
                myparams[22].Value = LsMailTemp;

                myparams[23] = new SqlParameter("@freeze", SqlDbType.NChar, 1);
                myparams[23].Value = LsFreeze;

                myparams[24] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                myparams[24].Value = LsMenuId;

                myparams[25] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                myparams[25].Value = LsTermId;

                // Output parameters: error or message text, a status where 1 means saved, and the
                // event id used for image naming.
                myparams[26] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                myparams[26].Direction = ParameterDirection.Output;

                myparams[27] = new SqlParameter("@return_status", SqlDbType.Int);
                myparams[27].Direction = ParameterDirection.Output;


                myparams[28] = new SqlParameter("@event_id_new", SqlDbType.Int);
                myparams[28].Direction = ParameterDirection.Output;
                #endregion Parameter to sql

                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }

                    DataHelper.ExecuteNonQuery(
                            CoreCommon.CONNECTION_STRING,
                            CommandType.StoredProcedure, 
                            "clb_Events_saveEventDetailsdtls", 
                            myparams);

                    // If the procedure leaves the status NULL, Convert.ToInt32 throws on DBNull
                    // and the save is reported as failed through CatchMessage.
                    if (Convert.ToInt32(myparams[27].Value) == 1)
                    {
                        int event_id = Convert.ToInt32(myparams[28].Value);
                        // The row is already saved when this runs, so an exception from renaming
                        // still lands in the catch below and returns false with CatchMessage set.
                        RenameImage(ConfigPath, LsPropertyID, event_id);

                        success = true;
                    }
                    else
                    {
                        success = false;
                    }

                    // Copied whether or not the status was 1, so it can carry a message from the
                    // procedure in both cases.
                    ReturnMessage = Convert.ToString(myparams[26].Value);
                }
                catch (Exception ex)
                {
                    success = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                success = false;
            }
               
            return success;
        }

        /// <summary>
        /// Moves the uploaded images to id-based names inside "&lt;app
        /// path&gt;&lt;folder&gt;&lt;property id&gt;" and records those names on the event row.
        /// Example: app path "C:\app\", folder "img/events/", property "P1", id 42 and short file
        /// "a.jpg" give folder "C:\app\img\events\P1" and target "42_event_img_small.jpg". Relies
        /// on the connection string that SaveRecord has already loaded.
        /// </summary>
        private void RenameImage(
            string physicalAppPath,
            string LsPropertyID,
            int eventId
            )
        {
            try
            {
                string imagepath = physicalAppPath + eventImageFolder.Replace('/', '\\') + LsPropertyID;
                string imagepathNew = imagepath + "\\" + LsShortFileName;
                string imagepathBigNew = imagepath + "\\" + LsLongFileName;

                string ls_imageName = string.Empty;
                string ls_imageName_Large = string.Empty;

                string fileName = Path.GetFileName(imagepathNew);
                // Path.GetExtension includes the dot, so "a.jpg" yields ".jpg" and a name without
                // an extension yields an empty string.
                string fileExtension = Path.GetExtension(imagepathNew);
                string fileNameBig = Path.GetFileName(imagepathBigNew);
                string fileExtensionBig = Path.GetExtension(imagepathBigNew);
                if (!string.IsNullOrEmpty(LsShortFileName))
                {

                    ls_imageName = eventId.ToString() + "_event_img_small" + fileExtension;
                    // A file that already has the target name, as on a second save of the same
                    // event, is left alone and the row is not updated.
                    if (ls_imageName != LsShortFileName)
                    {
                        // Skips the move when the file is absent or when a name such as "..\x.jpg"
                        // would resolve outside the property folder.
                        if (File.Exists(imagepathNew) && IsInsideFolder(imagepath, imagepathNew))
                        {
                            // Copy with overwrite followed by delete acts as a move that replaces
                            // any earlier image for this event.
                            File.Copy(imagepathNew, imagepath + "\\" + ls_imageName, true);

                            File.Delete(imagepathNew);



                            string sqlquery = "update events set image_url = @image_url where event_id = @event_id and property_id = @property_id";

                            SqlParameter[] updateParams = new SqlParameter[3];
                            updateParams[0] = new SqlParameter("@image_url", SqlDbType.NVarChar, 255);
                            updateParams[0].Value = ls_imageName;
                            updateParams[1] = new SqlParameter("@event_id", SqlDbType.Int);
                            updateParams[1].Value = eventId;
                            updateParams[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                            // A null property id is sent as SQL NULL, which matches no row in the
                            // WHERE clause.
                            updateParams[2].Value = (object)LsPropertyID ?? DBNull.Value;

                            DataHelper.ExecuteNonQuery(
                                    CoreCommon.CONNECTION_STRING,
                                    CommandType.Text,
                                    sqlquery,
                                    updateParams);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(LsLongFileName))
                {
                    ls_imageName_Large = eventId.ToString() + "_event_img_large" + fileExtensionBig;
                    if (ls_imageName_Large != LsLongFileName)
                    {
                        // Same existence and containment check as for the small image, applied to
                        // the large file.
                        if (File.Exists(imagepathBigNew) && IsInsideFolder(imagepath, imagepathBigNew))
                        {
                            File.Copy(imagepathBigNew, imagepath + "\\" + ls_imageName_Large, true);

                            File.Delete(imagepathBigNew);


                            string sqlquery = "update events set long_image_url = @long_image_url where event_id = @event_id and property_id = @property_id";

                            SqlParameter[] updateParams = new SqlParameter[3];
                            updateParams[0] = new SqlParameter("@long_image_url", SqlDbType.NVarChar, 255);
                            updateParams[0].Value = ls_imageName_Large;
                            updateParams[1] = new SqlParameter("@event_id", SqlDbType.Int);
                            updateParams[1].Value = eventId;
                            updateParams[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                            updateParams[2].Value = (object)LsPropertyID ?? DBNull.Value;

                            DataHelper.ExecuteNonQuery(
                                    CoreCommon.CONNECTION_STRING,
                                    CommandType.Text,
                                    sqlquery,
                                    updateParams);
                        }
                    }


                }



            }
            catch (Exception ex)
            {
                // Only the message is kept; the original exception type and stack are lost when
                // SaveRecord catches this.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns true when path resolves to a location under folder, comparing
        /// case-insensitively.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            // The appended separator stops a sibling prefix from matching: base "C:\a\P1\" does
            // not match "C:\a\P10\x.jpg", which the bare "C:\a\P1" would.
            string baseFull = Path.GetFullPath(folder + "\\");
            // GetFullPath collapses "..", so "C:\a\P1\..\b.jpg" becomes "C:\a\b.jpg" and fails the
            // prefix test.
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Fetches a single event through the same procedure as LoadEvents and names the first
        /// table "event"; success needs at least two result tables.
        /// </summary>
        public bool LoadEventById(
            string ConfigPath, 
            string LsPropertyID,
            string UserID,
            ref DataSet ds, 
            ref string CatchMessage,
            string events_list_range,
            string event_id
            )
        {
            bool success = false;

            SqlParameter[] myparams = new SqlParameter[4];

            myparams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            myparams[0].Value = LsPropertyID;

            myparams[1] = new SqlParameter("@userid", SqlDbType.NVarChar, 50);
            myparams[1].Value = UserID;

            myparams[2] = new SqlParameter("@events_list_range", SqlDbType.NVarChar, 2);
            myparams[2].Value = events_list_range;

            myparams[3] = new SqlParameter("@event_id", SqlDbType.Int);
            // This conversion runs before the try, so a non-numeric event_id throws to the caller
            // instead of being reported through CatchMessage.
            myparams[3].Value = Convert.ToInt64(event_id);

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_fetch_Events", myparams);

                // With fewer than two tables the method returns false without setting
                // CatchMessage.
                if (ds.Tables.Count > 1)
                {
                    ds.Tables[0].TableName = "event";
                    success = true;
                }
            }
            catch (Exception ex)
            {
                success = false;
                CatchMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Lists events for a property and user by passing event id 0 to the same procedure, and
        /// names the first two tables "events" and "ChargeCode".
        /// </summary>
        public bool LoadEvents(
            string ConfigPath,
            string LsPropertyID,
            string UserID,
            ref DataSet ds,
            ref string CatchMessage,
            string events_list_range)
        {
            bool success = false;

            SqlParameter[] myparams = new SqlParameter[4];

            myparams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            myparams[0].Value = LsPropertyID;

            myparams[1] = new SqlParameter("@userid", SqlDbType.NVarChar, 50);
            myparams[1].Value = UserID;

            myparams[2] = new SqlParameter("@events_list_range", SqlDbType.NVarChar, 2);
            myparams[2].Value = events_list_range;

            myparams[3] = new SqlParameter("@event_id", SqlDbType.Int);
            // Zero selects the list form of the procedure here, as opposed to a single id in
            // LoadEventById.
            myparams[3].Value = 0;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_fetch_Events", myparams);

                if (ds.Tables.Count > 1)
                {
                    ds.Tables[0].TableName = "events";
                    ds.Tables[1].TableName = "ChargeCode";
                    success = true;
                }
            }
            catch (Exception ex)
            {
                success = false;
                CatchMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Collects message codes for every failed check, joined by "|", and writes them to
        /// ReturnMessage only when some check fails. Example: empty name and unset from date give
        /// "448|358"; a set from date with an unset to date gives "359|357", because the sentinel
        /// compares earlier.
        /// </summary>
        private bool ValidateRecord(ref string ReturnMessage)
        {

            bool IsValid = true;

            StringBuilder messageCode = new StringBuilder();

            if (LsEventName.Trim() == string.Empty)
            {
                IsValid = false;
                messageCode.Append("448");
            }

            if (LsEventType.Trim() == string.Empty)
            {
                IsValid = false;
                // The separator is added only after an earlier code, so the result never starts
                // with "|".
                if (messageCode.ToString().Trim() != string.Empty)
                {
                    messageCode.Append("|");
                }
                messageCode.Append("084");
            }

            if (LdFromDate == Convert.ToDateTime("01Jan1900"))
            {
                IsValid = false;
                if (messageCode.ToString().Trim() != string.Empty)
                {
                    messageCode.Append("|");
                }
                messageCode.Append("358");
            }

            if (LdToDate == Convert.ToDateTime("01Jan1900"))
            {
                IsValid = false;
                if (messageCode.ToString().Trim() != string.Empty)
                {
                    messageCode.Append("|");
                }
                messageCode.Append("359");
            }
            
            // DateTime.Compare includes the time of day, so a to date earlier in the day than the
            // from date on the same date fails too.
            if (DateTime.Compare(LdToDate, LdFromDate) < 0)
            {
                IsValid = false;
                if (messageCode.ToString().Trim() != string.Empty)
                {
                    messageCode.Append("|");
                }
                messageCode.Append("357");
            }

            if (!IsValid) { ReturnMessage = messageCode.ToString(); }

            return IsValid;
        }

        #endregion Database methods

    }
}
