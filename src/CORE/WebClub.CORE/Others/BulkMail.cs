/*
 * Holds bulk-mail filter and context values as plain get/set properties, and loads the lookup data
 * a bulk-mail page needs when it opens. The one method reads none of these properties. It makes
 * sure the shared connection string is loaded, runs a fixed stored procedure and returns its
 * result sets under readable table names. It reports failure through a boolean and an error
 * message instead of throwing.
 */
namespace WebClub.CORE.Others
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using WebClub.DAL;
    public class BulkMail
    {

        int LiProfileID;
        string LsMailType = string.Empty;
        /// <summary>
        /// Dates start at 1 January 1900 rather than DateTime.MinValue; the text is parsed by
        /// Convert.ToDateTime, which goes through the current culture.
        /// </summary>
        DateTime LdtFrom = Convert.ToDateTime("01Jan1900");
        DateTime LdtTo = Convert.ToDateTime("01Jan1900");
        string LsTemplatePath = string.Empty;
        string LsOption = string.Empty;
        string LsAll = string.Empty;
        string LsMemshipType = string.Empty;
        string LsStatusID = string.Empty;
        string LsprofileType = string.Empty;
        string LsPropertyID = string.Empty;
        string LsGender = string.Empty;
        string LsNationalityId = string.Empty;
        string LsNationality_Desc = string.Empty;
        string LsName = string.Empty;
        string LsMenuId = string.Empty;
        string LsUserId = string.Empty;
        string LsMemberID = string.Empty;

        public BulkMail()
        {
        }
        #region Properties
        /// <summary>
        /// Type of Mail
        /// </summary>
        public string MAIL_TYPE
        {
            get { return LsMailType; }
            set { LsMailType = value; }
        }


        public int PROFILE_ID
        {
            get { return LiProfileID; }
            set { LiProfileID = value; }
        }

        public string TEMP_PATH
        {
            get { return LsTemplatePath; }
            set { LsTemplatePath = value; }
        }

        public string TEMP_OPTIONS
        {
            get { return LsOption; }
            set { LsOption = value; }
        }

        public string ALL_MEMBER
        {
            get { return LsAll; }
            set { LsAll = value; }
        }

        public string MEMSHIP_TYPE
        {
            get { return LsMemshipType; }
            set { LsMemshipType = value; }
        }

        /// <summary>
        /// String All/StatusId
        /// </summary>
        public string STATUS_ID
        {
            get { return LsStatusID; }
            set { LsStatusID = value; }
        }

        public string PROFILE_TYPE
        {
            get { return LsprofileType; }
            set { LsprofileType = value; }
        }

        public string PROPERTY_ID
        {
            get { return LsPropertyID; }
            set { LsPropertyID = value; }
        }

        public string GENDER
        {
            get { return LsGender; }
            set { LsGender = value; }
        }

        public string NATIONALITY_ID
        {
            get { return LsNationalityId; }
            set { LsNationalityId = value; }
        }

        public string NATIONALITY_DESC
        {
            get { return LsNationality_Desc; }
            set { LsNationality_Desc = value; }
        }

        public string NAME
        {
            get { return LsName; }
            set { LsName = value; }
        }

        public string MENU_ID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }
        public string USER_ID
        {
            get { return LsUserId; }
            set { LsUserId = value; }
        }

        public string MEMBER_ID
        {
            get { return LsMemberID; }
            set { LsMemberID = value; }
        }

        #endregion



        #region Methods

        public bool LoadBulkMailOnLoad(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool IsExecuted = false;
            try
            {
                // The connection string is shared through CoreCommon and is loaded from ConfigPath
                // only while it is still empty, so later calls ignore their ConfigPath and reuse
                // the value already held.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_other_fetchPageLoadBulkMail");
                // Renaming assumes four result sets once any exist. With one to three tables the
                // missing index throws, and the catch below turns that into a false return with
                // the exception text in CatchMessage. With zero tables the renames are skipped and
                // the call still counts as successful.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "EventType";
                    ds.Tables[1].TableName = "ProfileType";
                    ds.Tables[2].TableName = "MemShipType";
                    ds.Tables[3].TableName = "StatusType";

                }
                IsExecuted = true;
            }
            catch (Exception ex)
            {
                // On failure ds holds whatever was assigned before the exception: the caller's
                // original DataSet if the procedure call itself failed, or the partly renamed
                // result if a rename failed.
                IsExecuted = false;
                CatchMessage = ex.Message;
            }
            return IsExecuted;

        }

        #endregion

    }
}
