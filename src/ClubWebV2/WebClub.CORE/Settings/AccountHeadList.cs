/*
 * Carries one account head row to AccountHead.SaveRecord, which writes CODE, DESC, FREEZE, MODE
 * and FORCLUB into the XML elements acct_cd, description, del_flag, mode and forclub. Every field
 * starts as an empty string, and a row whose CODE stays empty is left out of that XML.
 */
namespace WebClub.CORE.Settings
{
    public class AccountHeadList
    {
        string LsCode = string.Empty; 
        string LsDesc = string.Empty; 
        string LsFreeze = string.Empty;
        string LsMode = string.Empty;
        string LsForClub = string.Empty; 

        #region "Propertise"

        /// <summary>
        /// An empty code makes SaveRecord skip the row, though the row's position still counts
        /// toward the row ids that follow.
        /// </summary>
        public string CODE
        {
            get
            {
                return LsCode;
            }
            set
            {
                LsCode = value;
            }
        }
        public string DESC
        {
            get
            {
                return LsDesc;
            }
            set
            {
                LsDesc = value;
            }
        }
        public string FREEZE
        {
            get
            {
                return LsFreeze;
            }
            set
            {
                LsFreeze = value;
            }
        }
        public string MODE
        {
            get
            {
                return LsMode;
            }
            set
            {
                LsMode = value;
            }
        }
        public string FORCLUB
        {
            get
            {
                return LsForClub;
            }
            set
            {
                LsForClub = value;
            }
        }
        #endregion
    }
}
