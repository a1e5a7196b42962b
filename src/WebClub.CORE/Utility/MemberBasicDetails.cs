/*
 * Runs a basic member-details import. Callers set the file name, file format and profile type,
 * then call ImportData, which checks that none is empty and passes them to the
 * clb_utility_importbasicmemberdtls stored procedure, returning its result set. Validation
 * problems and exceptions both come back as CatchMessage text with a false return.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using WebClub.DAL;

namespace WebClub.CORE.Utility
{
    public class MemberBasicDetails
    {

        #region Variables
        string LsFileName = string.Empty;
        string LsFileFormat = string.Empty;
        string LsProfileType = string.Empty;
        #endregion

        #region Properties
        public string FILE_NAME
        {
            set { LsFileName = value; }
            get { return LsFileName; }
        }

        public string FILE_FORMAT
        {
            set { LsFileFormat = value; }
            get { return LsFileFormat; }
        }

        public string PROFILE_TYPE
        {
            set { LsProfileType = value; }
            get { return LsProfileType; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// ds is replaced only when validation passes and the procedure succeeds. Otherwise it
        /// keeps the caller's value. The shared connection string is loaded before validation, so
        /// invalid input still triggers that first load.
        /// </summary>
        public bool ImportData(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool result = false;

            SqlParameter[] paramsToSave = new SqlParameter[3]{
					new SqlParameter("@file_name",SqlDbType.VarChar,500),
					new SqlParameter("@file_format",SqlDbType.VarChar,4),
					new SqlParameter("@profile_type",SqlDbType.VarChar,5)					
			};
            paramsToSave[0].Value = LsFileName;
            paramsToSave[1].Value = LsFileFormat;
            paramsToSave[2].Value = LsProfileType;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                if (ValidateData(ref CatchMessage))
                {
                    ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_utility_importbasicmemberdtls", paramsToSave);
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                result = false;
                CatchMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Collects every problem on its own line so the caller sees them all at once; an empty
        /// format and profile type give two lines. Only the file name is trimmed, so spaces pass as
        /// a format or profile type. A null file name throws at Trim into ImportData's catch, while
        /// a null format or profile type is not equal to string.Empty and passes.
        /// </summary>
        private bool ValidateData(ref string CatchMessage)
        {
            bool result = false;
            StringBuilder LstrError = new StringBuilder();

            if (LsFileName.Trim() == string.Empty)
            {
                LstrError.AppendLine("Please select the excel file to import the data.");
            }

            if (LsFileFormat == string.Empty)
            {
                LstrError.AppendLine("Please select the File Type.");
            }

            if (LsProfileType == string.Empty)
            {
                LstrError.AppendLine("Please enter the Profile Type.");
            }

            // Trimming the built text reduces this to whether any message was appended.
            if (LstrError.ToString().Trim().Length == 0)
            {
                result = true;
            }
            else
            {
                result = false;
                CatchMessage = LstrError.ToString();
            }
            return result;
        }
        #endregion
    }
}
