/*
 * Carries one row of document upload popup data, including its form value, description, frozen
 * flag, row id and document code. Each string property reads and writes a private field.
 */
namespace WebClub.CORE.Settings
{
    public class DocumentUploadPopupData
    {
        #region Properties

        public string VOFORM
        {
            get { return LsVoform; }
            set { LsVoform = value; }
        }

        public string DESCRIPTION
        {
            get { return LsDescription; }
            set { LsDescription = value; }
        }

        public string FROZEN_FLAG
        {
            get { return LsFrozenFlag; }
            set { LsFrozenFlag = value; }
        }


        public string ROWID
        {
            get { return LsRowId; }
            set { LsRowId = value; }
        }

        public string DOCCODE
        {
            get { return LsDocCode; }
            set { LsDocCode = value; }
        }

        #endregion

        #region Local VAriables

        /// <summary>
        /// All fields start as empty strings, so an unassigned property returns "" rather than
        /// null.
        /// </summary>
        string LsVoform = string.Empty;
        string LsFrozenFlag = string.Empty;
        string LsDescription = string.Empty;
        string LsRowId = string.Empty;
        string LsDocCode = string.Empty;

        #endregion
    }
}
