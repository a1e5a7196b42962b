/*
 * Carries the values of one uploaded document row, such as its document code, row number, stored
 * and original file names, document number, delete flag and mode. It is a set of string properties
 * over private fields with no behaviour of its own.
 */
namespace WebClub.CORE.Settings
{
   public class DocumentUploadData
    {
        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }

        public string DELETE_FLAG
        {
            get { return Lsdelete_flag; }
            set { Lsdelete_flag = value; }
        }

        public string DOC_CODE
        {
            get { return Lsdoc_code; }
            set { Lsdoc_code = value; }
        }

        /// <summary>
        /// ROW_NO is kept as a string, so any numeric ordering or parsing is left to whoever reads
        /// it.
        /// </summary>
        public string ROW_NO
        {
            get { return Lsrow_nno; }
            set { Lsrow_nno = value; }
        }

        public string FILE_NAME
        {
            get { return Lsfile_name; }
            set { Lsfile_name = value; }
        }

        public string ORG_FILE_NAME
        {
            get { return LsOrg_file_name; }
            set { LsOrg_file_name = value; }
        }

        public string DOC_NUMBER
        {
            get { return Lsdoc_number; }
            set { Lsdoc_number = value; }
        }

        #region Local VAriables

        /// <summary>
        /// Every backing field starts as an empty string, so unset properties return "" rather than
        /// null.
        /// </summary>
        string Lsdelete_flag = string.Empty;
        string Lsdoc_code = string.Empty;
        string Lsvo_form = string.Empty;
        string Lsrow_nno = string.Empty;
        string Lsfile_name = string.Empty;
        string LsOrg_file_name = string.Empty;
        string Lsdoc_number = string.Empty;
        string LsMode = string.Empty;
        #endregion
    }
}
