/*
 * Carries one document type setup row: code, description, freeze flag, mode and row number. Each
 * string property reads and writes a private field.
 */
namespace WebClub.CORE.Settings
{
    public class DocumentUploadSetupData
    {
        #region Properties

        public string DOCCODE
        {
            get { return LsDocCode; }
            set { LsDocCode = value; }
        }

        public string DESCRIPTION
        {
            get { return LsDescription; }
            set { LsDescription = value; }
        }

        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }
        }

        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }


        public string ROWNO
        {
            get { return LsRowNo; }
            set { LsRowNo = value;}
        }


        #endregion

        #region Local VAriables

        /// <summary>
        /// Fields default to empty strings, so new instances never return null from these
        /// properties.
        /// </summary>
        string LsDocCode = string.Empty;
        string LsDescription = string.Empty;
        string LsFreeze = string.Empty;
        string LsMode = string.Empty;
        string LsRowNo=string.Empty;

        #endregion
    }
}
