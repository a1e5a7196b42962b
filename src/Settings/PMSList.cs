/*
 * Holds one command's numeric ID, description and text as settable properties with no logic. The
 * ID starts at 0 and both strings start empty until a caller assigns them.
 */
using System.Data.SqlClient;

namespace WebClub.CORE.Settings
{
    public class PMSList
    {
        int LiCommandID = 0;
        string LsCommandDesc = string.Empty;
        string LsCommandText = string.Empty;
        public PMSList() { }
        public int COMMAND_ID
        {
            get { return LiCommandID; }
            set { LiCommandID = value; }
        }
        public string COMMAND_DESC
        {
            get { return LsCommandDesc; }
            set { LsCommandDesc = value; }
        }
        public string COMMAND_TEXT
        {
            get { return LsCommandText; }
            set { LsCommandText = value; }
        }
    }
}
