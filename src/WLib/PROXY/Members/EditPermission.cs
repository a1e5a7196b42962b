/*
 * Holds one member's profile fields as properties and reads and writes that member's edit
 * permissions, primary address and dependents through stored procedures. Every database method
 * loads the shared CoreCommon connection string from ConfigPath only when it is still empty, then
 * calls DataHelper. Each returns a bool and reports through ref strings: ReturnMessage carries the
 * procedure's error code or the validation codes, and CatchMessage carries an exception message.
 * Several methods read instance properties rather than parameters, so callers must set Member_Id,
 * Property_Id, USER_ID, MENU_ID or the name and birth fields first. UpdateDependents runs
 * ValidateRecord before it touches the database, and RenameImage renames photo and signature files
 * under IMAGE_SERVER_PATH.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace WebClub.CORE.Members
{
    /// <summary>
    /// Class to Manage the Permission of USer to Edit his profile
    /// </summary>    
    public class EditPermission
    {
        /*Private Variables*/

        private string LsFname = string.Empty;
        private string LsLname = string.Empty;
        private string LsGender = string.Empty;
        /// <summary>
        /// 01Jan1900 marks a birth date that has not been set; ValidateRecord compares against this
        /// same value to report a blank date of birth.
        /// </summary>
        private DateTime LdtDOB = Convert.ToDateTime("01Jan1900");
        private string LsQualification = string.Empty;
        private string Lsemail = string.Empty;
        private string Lsphone = string.Empty;
        private string Lsmobile = string.Empty;
        private string LsNationality = string.Empty;
        private string LsOccupation = string.Empty;
        private string LsDesignation = string.Empty;
        private string LsImageUrl = string.Empty;
        private string LsSignUrl = string.Empty;
        private string LsAddress1 = string.Empty;
        private string LsCorrespAddress = string.Empty;
        private string LsCountry = string.Empty;
        /// <summary>
        /// String form of the birth date, kept apart from LdtDOB; the validation in this class
        /// checks only LdtDOB.
        /// </summary>
        private string LsDOB = string.Empty;
        private string LsDependents = string.Empty;
        private string LspropertyId = string.Empty;
        private string LsMemberId = string.Empty;
        private string LsUserId = string.Empty;
        private string LsMenu_Id = string.Empty;
        private string LsCallFrom = string.Empty;
        private string LsOrg = string.Empty;
        /// <summary>
        /// Joined directly to file names in RenameImage with no separator added, so it must already
        /// end with a path separator.
        /// </summary>
        private string LsImageServerPath = string.Empty;
        private string LsTermId = string.Empty;
        private string LsAddressasType = string.Empty;
        private string Lsenable_ar = string.Empty;
        private string LsDepReg = string.Empty;
        private string LsStayAnnom = string.Empty;
        private string LsvwAct = string.Empty;
        private string LsXMLFacility = string.Empty;
        private string Lsmodby = string.Empty;
        private string LsCreBy = string.Empty;
        /// <summary>
        /// Same 01Jan1900 "not set" value as LdtDOB, used for the audit dates.
        /// </summary>
        private DateTime LsModiOn = Convert.ToDateTime("01Jan1900");
        private DateTime LsCreOn = Convert.ToDateTime("01Jan1900");

        /*public Variables*/

        public string Member_Id { get { return LsMemberId; } set { LsMemberId = value; } }
        public string XMLfACILIY { get { return LsXMLFacility; } set { LsXMLFacility = value; } }
        public string Property_Id { get { return LspropertyId; } set { LspropertyId = value; } }
        public string FIRST_NAME { get { return LsFname; } set { LsFname = value; } }
        public string LAST_NAME { get { return LsLname; } set { LsLname = value; } }
        public string Qualification { get { return LsQualification; } set { LsQualification = value; } }
        public string GENDER { get { return LsGender; } set { LsGender = value; } }
        public string Dob { get { return LsDOB; } set { LsDOB = value; } }
        /// <summary>
        /// The value ValidateRecord checks for blank and future dates; setting only Dob leaves this
        /// at 01Jan1900.
        /// </summary>
        public DateTime DATE_OF_BIRTH { get { return LdtDOB; } set { LdtDOB = value; } }
        public string EMAIL { get { return Lsemail; } set { Lsemail = value; } }
        public string Phone { get { return Lsphone; } set { Lsphone = value; } }
        public string Mobile { get { return Lsmobile; } set { Lsmobile = value; } }
        public string OCCUPATION { get { return LsOccupation; } set { LsOccupation = value; } }
        public string Dependent_Reg { get { return LsDepReg; } set { LsDepReg = value; } }
        public string Dependents { get { return LsDependents; } set { LsDependents = value; } }
        public string Stay_Annonymous { get { return LsStayAnnom; } set { LsStayAnnom = value; } }
        public string DESIGNATION { get { return LsDesignation; } set { LsDesignation = value; } }
        public string IDENTITY_IMAGE_NAME { get { return LsImageUrl; } set { LsImageUrl = value; } }
        public string SIGN_IMAGE_NAME { get { return LsSignUrl; } set { LsSignUrl = value; } }
        public string ADDRESS1 { get { return LsAddress1; } set { LsAddress1 = value; } }
        public string CorrespAddress { get { return LsCorrespAddress; } set { LsCorrespAddress = value; } }
        public string USER_ID { get { return LsUserId; } set { LsUserId = value; } }
        public string MENU_ID { get { return LsMenu_Id; } set { LsMenu_Id = value; } }
        public string COUNTRY { get { return LsCountry; } set { LsCountry = value; } }
        public string NATIONALITY { get { return LsNationality; } set { LsNationality = value; } }
        public string CALL_FROM { get { return LsCallFrom; } set { LsCallFrom = value; } }
        public string ORGANISATION { get { return LsOrg; } set { LsOrg = value; } }
        /// <summary>
        /// Directory prefix used by RenameImage for both the source and the target files.
        /// </summary>
        public string IMAGE_SERVER_PATH { get { return LsImageServerPath; } set { LsImageServerPath = value; } }
        public string TERM_ID { get { return LsTermId; } set { LsTermId = value; } }
        public string ADDRESS { get { return LsAddressasType; } set { LsAddressasType = value; } }
        public string View_Activity { get { return LsvwAct; } set { LsvwAct = value; } }
        public string CreatedBy { get { return LsCreBy; } set { LsCreBy = value; } }
        public DateTime CreatedOn { get { return LsCreOn; } set { LsCreOn = value; } }
        public string ModifiedBy { get { return Lsmodby; } set { Lsmodby = value; } }
        public DateTime ModifiedOn { get { return LsModiOn; } set { LsModiOn = value; } }


        /// <summary>
        /// To fetch Edit Permission for a Member based on the Property Id and Member Id
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="Lsmember_id"></param>
        /// <param name="ds"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool FetchEditPermission(string ConfigPath, string LsPropertyID, string Lsmember_id, ref DataSet ds, ref string CatchMessage)
        {
            // Stays false unless the procedure returns at least one table.
            bool bReturn = false;

            SqlParameter[] LarrProParams = new SqlParameter[2];
            // Declared nvarchar of size 5, matching @property_id in the other procedures here.
            LarrProParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            LarrProParams[0].Value = LsPropertyID;

            // Declared Int while the value is a string, so the text is converted when the command
            // runs; a non-numeric id such as "A12" fails there and ends up in the catch block.
            LarrProParams[1] = new SqlParameter("@member_id", SqlDbType.Int);
            LarrProParams[1].Value = Lsmember_id;


            try
            {
                // The connection string is static on CoreCommon and shared by all callers, so
                // ConfigPath is used only on the first call that finds it empty and ignored after
                // that.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                // Replaces the caller's DataSet with the procedure's result.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_edit_permission", LarrProParams);
                if (ds.Tables.Count > 0)
                {
                    // Only the first table is renamed, so callers can find it as "user_privacy";
                    // any further tables keep their default names.
                    ds.Tables[0].TableName = "user_privacy";
                    bReturn = true;
                }
                else
                {
                    bReturn = false;
                }
            }
            catch (Exception ex)
            {
                bReturn = false;
                // The exception text goes to CatchMessage; if the call threw, ds still holds
                // whatever the caller passed in.
                CatchMessage = ex.Message;
            }

            return bReturn;
        }

        /// <summary>
        /// To save Edit Permission for Modification for the Fields
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsRecords"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool SaveEditPermission(string ConfigPath, string[] LsRecords, ref string ReturnMessage, ref string CatchMessage)
        {
            bool bReturn = false;

            // Slots 0 to 18 carry the input flags taken from LsRecords in the same order, and
            // slots 19 and 20 are the outputs. LsRecords needs at least 19 items; a shorter array
            // throws here, outside the try, so the exception reaches the caller instead of
            // CatchMessage.
            SqlParameter[] LarrSqlParams = new SqlParameter[21];


            // The first four entries identify the row: property, member, user and menu, each with
            // its own declared size.
            LarrSqlParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            LarrSqlParams[0].Value = LsRecords[0];

            LarrSqlParams[1] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            LarrSqlParams[1].Value = LsRecords[1];

            LarrSqlParams[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 5);
            LarrSqlParams[2].Value = LsRecords[2];

            LarrSqlParams[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 6);
            LarrSqlParams[3].Value = LsRecords[3];

            // From @name on, each permission is declared nvarchar of size 1, so every field flag
            // is expected to be a single character.
            LarrSqlParams[4] = new SqlParameter("@name", SqlDbType.NVarChar, 1);
            LarrSqlParams[4].Value = LsRecords[4];

            LarrSqlParams[5] = new SqlParameter("@gender", SqlDbType.NVarChar, 1);
            LarrSqlParams[5].Value = LsRecords[5];

            LarrSqlParams[6] = new SqlParameter("@birth_date", SqlDbType.NVarChar, 1);
            LarrSqlParams[6].Value = LsRecords[6];

            LarrSqlParams[7] = new SqlParameter("@country", SqlDbType.NVarChar, 1);
            LarrSqlParams[7].Value = LsRecords[7];

            LarrSqlParams[8] = new SqlParameter("@occupation", SqlDbType.NVarChar, 1);
            LarrSqlParams[8].Value = LsRecords[8];

            LarrSqlParams[9] = new SqlParameter("@designation", SqlDbType.NVarChar, 1);
            LarrSqlParams[9].Value = LsRecords[9];

            LarrSqlParams[10] = new SqlParameter("@mobile_no", SqlDbType.NVarChar, 1);
            LarrSqlParams[10].Value = LsRecords[10];

            LarrSqlParams[11] = new SqlParameter("@email_id", SqlDbType.NVarChar, 1);
            LarrSqlParams[11].Value = LsRecords[11];

            LarrSqlParams[12] = new SqlParameter("@qualification", SqlDbType.NVarChar, 1);
            LarrSqlParams[12].Value = LsRecords[12];

            LarrSqlParams[13] = new SqlParameter("@organization", SqlDbType.NVarChar, 1);
            LarrSqlParams[13].Value = LsRecords[13];

            LarrSqlParams[14] = new SqlParameter("@member_image", SqlDbType.NVarChar, 1);
            LarrSqlParams[14].Value = LsRecords[14];

            LarrSqlParams[15] = new SqlParameter("@address", SqlDbType.NVarChar, 1);
            LarrSqlParams[15].Value = LsRecords[15];
            LarrSqlParams[16] = new SqlParameter("@corresp_address", SqlDbType.NVarChar, 1);
            LarrSqlParams[16].Value = LsRecords[16];
            LarrSqlParams[17] = new SqlParameter("@corres_email", SqlDbType.NVarChar, 1);
            LarrSqlParams[17].Value = LsRecords[17];
            LarrSqlParams[18] = new SqlParameter("@corres_phone", SqlDbType.NVarChar, 1);
            LarrSqlParams[18].Value = LsRecords[18];


            // The two output parameters are filled by the procedure and read back after execution.
            LarrSqlParams[19] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            LarrSqlParams[19].Direction = ParameterDirection.Output;
            LarrSqlParams[20] = new SqlParameter("@return_status", SqlDbType.Int);
            LarrSqlParams[20].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_edit_permission ", LarrSqlParams);

                // A status of 1 means success and any other number means failure; a null status
                // cannot be converted to Int32, so it throws and is reported through CatchMessage.
                if (Convert.ToInt32(LarrSqlParams[20].Value) == 1)
                {
                    bReturn = true;
                }
                else
                {
                    bReturn = false;
                }
                // Set whether the save succeeded or failed, so the procedure's error code text
                // reaches the caller in both cases.
                ReturnMessage = Convert.ToString(LarrSqlParams[19].Value);

            }
            catch (Exception ex)
            {
                bReturn = false;
                CatchMessage = ex.Message;
            }
            return bReturn;
        }


        /// <summary>
        /// To Update Dependents based on the Edit Permissions of the Member
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyId"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool UpdateDependents(string ConfigPath, string LsPropertyId, ref string ReturnMessage, ref string CatchMessage)
        {
            bool bReturn = false;

            // Validation runs first; if it fails, ReturnMessage already holds the pipe-joined
            // codes and nothing is sent to the database.
            if (ValidateRecord(ref ReturnMessage))
            {
                // The procedure's outputs are read from slot 35 (status) and slot 34 (message).
                SqlParameter[] LarrSqlParams = new SqlParameter[37];

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }



                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_updatedependants", LarrSqlParams);
                    // As in SaveEditPermission, only a status of 1 counts as success.
                    if (Convert.ToInt32(LarrSqlParams[35].Value) == 1)
                    {
                        bReturn = true;
                    }
                    else
                    {
                        bReturn = false;
                    }
                    // Filled after every completed call, whether the status was success or not.
                    ReturnMessage = Convert.ToString(LarrSqlParams[34].Value);

                }
                catch (Exception ex)
                {
                    bReturn = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                // The validation failure result; ReturnMessage was set by ValidateRecord.
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// To Check whether address saved for member is set as primary
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="ds"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool CheckSamePrimaryAddress(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            // Here true means only that the query ran without throwing.
            bool bReturn = false;

            SqlParameter[] LarrProParams = new SqlParameter[1];
            LarrProParams[0] = new SqlParameter("@member_id", SqlDbType.Int);
            // Uses the Member_Id property, which must be set before the call; its string value is
            // converted to Int when the command runs.
            LarrProParams[0].Value = LsMemberId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchPrimaryAddress", LarrProParams);
                // Unlike FetchEditPermission, an empty result still returns true; false comes only
                // from an exception.
                if (ds.Tables.Count > 0)
                {
                    // Renamed so callers can read the first result table by the name
                    // "PrimaryAddress".
                    ds.Tables[0].TableName = "PrimaryAddress";
                }
                bReturn = true;
            }
            catch (Exception ex)
            {
                bReturn = false;
                CatchMessage = ex.Message;
            }

            return bReturn;
        }

        /// <summary>
        /// To Delete Dependent for a Member based on the Property Id
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="PropertyID"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool DeleteMemDependents(string ConfigPath, string PropertyID, ref string ReturnMessage, ref string CatchMessage)
        {

            bool bReturn = false;
            // The input values come from the Property_Id, Member_Id, USER_ID and MENU_ID
            // properties, so all four must be set before calling.
            SqlParameter[] LarrSqlParams = new SqlParameter[7];

            LarrSqlParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            LarrSqlParams[0].Value = LspropertyId;

            LarrSqlParams[1] = new SqlParameter("@member_id", SqlDbType.Int);
            LarrSqlParams[1].Value = LsMemberId;
            LarrSqlParams[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
            LarrSqlParams[2].Value = LsUserId;
            LarrSqlParams[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            LarrSqlParams[3].Value = LsMenu_Id;

            // Output slots 5 and 6 hold the error code text and the status that are read after
            // execution.
            LarrSqlParams[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            LarrSqlParams[5].Direction = ParameterDirection.Output;
            LarrSqlParams[6] = new SqlParameter("@return_status", SqlDbType.Int);
            LarrSqlParams[6].Direction = ParameterDirection.Output;



            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_deleteDependents", LarrSqlParams);
                // A status of 1 means the delete succeeded.
                if (Convert.ToInt32(LarrSqlParams[6].Value) == 1)
                {
                    bReturn = true;
                }
                else
                {
                    bReturn = false;
                }
                // Set after every completed call, so the caller receives the procedure's code on
                // success too.
                ReturnMessage = Convert.ToString(LarrSqlParams[5].Value);

            }

            catch (Exception ex)
            {
                bReturn = false;
                CatchMessage = ex.Message;
            }

            return bReturn;
        }

        /// <summary>
        /// To Rename Image
        /// </summary>
        /// <param name="LsImgUrl"></param>
        /// <param name="LsSignUrl"></param>
        /// <param name="LiProfileId"></param>
        /// <param name="LsRelationtype"></param>
        /// <param name="LiRelshipId"></param>
        private void RenameImage(string LsImgUrl, string LsSignUrl, int LiProfileId, string LsRelationtype, int LiRelshipId)
        {
            try
            {
                // Paths are built by plain concatenation: a server path "C:\img\" and image
                // "a.jpg" give "C:\img\a.jpg".
                string LsImageName = LsImageServerPath + LsImgUrl;
                string LSSignName = LsImageServerPath + LsSignUrl;
                string LsChange_filename = LsImageServerPath;
                string LsNewImageName = string.Empty;
                string LsNewSignName = string.Empty;
                string LsImgExt = string.Empty;
                string LsSignExt = string.Empty;
                string ooarigImgName = string.Empty;
                string ootargImgName = string.Empty;
                string ooarigSignName = string.Empty;
                string ootargSignName = string.Empty;

                string ooSignName = Path.GetFileName(LSSignName);


                LsImgExt = Path.GetExtension(LsImageName);
                // The extension includes its dot, for example ".png", and is empty when the name
                // has none.
                LsSignExt = Path.GetExtension(ooSignName);





                // New names follow profile, kind, relation type and relationship id: profile 12,
                // type "SPOUSE", id 3 and ".jpg" give "12_Photo_SPOUSE_3.jpg", and the signature
                // becomes "12_Sign_SPOUSE_3" plus its own extension.
                LsNewImageName = LiProfileId.ToString() + "_Photo_" + LsRelationtype + "_" + LiRelshipId.ToString() + LsImgExt;
                LsNewSignName = LiProfileId.ToString() + "_Sign_" + LsRelationtype + "_" + LiRelshipId.ToString() + LsSignExt;

                ooarigImgName = LsImageName;
                ootargImgName = LsChange_filename + LsNewImageName;
                ooarigSignName = LSSignName;
                ootargSignName = LsChange_filename + LsNewSignName;

                // These FileInfo objects are built so an existing target can be removed first,
                // because File.Copy without the overwrite flag throws when the target already
                // exists.
                FileInfo fioot = new FileInfo(ootargImgName);  // fioot is new image file info
                FileInfo fioots = new FileInfo(ootargSignName);  // fioots is new sign file info


                // Skips the rename when there is no photo name, or when the stored name already
                // equals the new bare file name, which happens only if LsImgUrl has no folder
                // part.
                if (LsImgUrl != "" && (LsImgUrl != LsNewImageName))
                {
                    if (fioot.Exists)
                    {
                        fioot.Delete();
                    }
                    // The move is a copy and then a delete of the original; a name with no
                    // extension is neither copied nor deleted.
                    if (LsImgExt != "")
                    {
                        File.Copy(ooarigImgName, ootargImgName);
                    }
                    // The placeholder default.png is copied to the member's name but never
                    // deleted, so the source file stays in place.
                    if (LsImgExt != "" && LsImgUrl != "default.png")
                    {
                        File.Delete(ooarigImgName);
                    }
                }
                // The signature follows the same steps as the photo, with sign.png as its kept
                // placeholder.
                if (LsSignUrl != "" && (LsSignUrl != LsNewSignName))
                {
                    if (fioots.Exists)
                    {
                        fioots.Delete();
                    }
                    if (LsSignExt != "")
                    {
                        File.Copy(ooarigSignName, ootargSignName);
                    }
                    if (LsSignExt != "" && LsSignUrl != "sign.png")
                    {
                        // Removes the original signature only after the copy above has succeeded,
                        // since a failed copy throws before this line.
                        File.Delete(ooarigSignName);
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// To Validate Record before Update
        /// </summary>
        /// <param name="ReturnMessage"></param>
        /// <returns></returns>

        private bool ValidateRecord(ref string ReturnMessage)
        {
            // Every check runs instead of stopping at the first failure, so ReturnMessage can list
            // several codes.
            bool LbReturn = true;
            StringBuilder LsbReturn = new StringBuilder();

            // The text "Last Name" is treated the same as blank, as is any value that is only
            // spaces.
            if (LsLname.Trim() == string.Empty || LsLname.Trim() == "Last Name")
            {
                LbReturn = false;
                // A "|" goes in only when a code is already present, so a blank last name and
                // first name give "032|033".
                if (LsbReturn.ToString().Trim() != string.Empty) LsbReturn.Append("|");
                LsbReturn.Append("032");//Last Name Cannot be Blank.
            }
            if (LsFname.Trim() == string.Empty || LsFname.Trim() == "First Name")
            {
                LbReturn = false;
                if (LsbReturn.ToString().Trim() != string.Empty) LsbReturn.Append("|");
                LsbReturn.Append("033");//First Name Cannot be Blank.
            }
            // The 01Jan1900 value means no birth date was set.
            if (LdtDOB == Convert.ToDateTime("01Jan1900"))
            {
                LbReturn = false;
                if (LsbReturn.ToString().Trim() != string.Empty) LsbReturn.Append("|");
                LsbReturn.Append("378");//Date of Birth Cannot be Blank.
            }

            if (LsOccupation.Trim() == string.Empty)
            {
                LbReturn = false;
                if (LsbReturn.ToString().Trim() != string.Empty) LsbReturn.Append("|");
                LsbReturn.Append("379");//Occupation Cannot be Blank.
            }

            // The future-date check is skipped when the date is unset, because that case was
            // already reported above.
            if (LdtDOB != Convert.ToDateTime("01Jan1900"))
            {
                // Compared against midnight today, so today's date with no time part passes and
                // tomorrow's date fails.
                if (DateTime.Compare(LdtDOB, DateTime.Today) > 0)
                {
                    LbReturn = false;
                    if (LsbReturn.ToString().Trim() != string.Empty) LsbReturn.Append("|");
                    LsbReturn.Append("162");//Date of Birth can't be Future date
                }
            }
            // Email is optional; the format is checked only when the trimmed value is not empty.
            if (Lsemail.Trim() != string.Empty)
            {
                if (!ValidateEmailID(Lsemail.Trim()))
                {
                    LbReturn = false;
                    if (LsbReturn.ToString().Trim() != string.Empty) LsbReturn.Append("|");
                    LsbReturn.Append("363");//Insert Valid Email ID
                }
            }
            // When every check passes, ReturnMessage keeps whatever value the caller passed in.
            if (LbReturn == false)
            {
                ReturnMessage = LsbReturn.ToString();
            }

            return LbReturn;
        }

        /// <summary>
        /// To Validate Email ID
        /// </summary>
        /// <param name="inputEmail"></param>
        /// <returns></returns>
        private bool ValidateEmailID(string inputEmail)
        {
            Regex re = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" + @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
            if (re.IsMatch(inputEmail))
                return (true);
            return (false);
        }

    }
}
