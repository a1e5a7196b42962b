/*
 * Holds one note as a pair of strings, an identifier and its text, both empty until set and stored
 * without any checks.
 */
namespace WebClub.CORE.Members
{
    /// <summary> 
    /// Summary description for Notes 
    /// </summary>   
    public class Notes
    {
        #region Private Variables
        private string LsNotesID = string.Empty;
        private string LsNotes = string.Empty;
        #endregion

        #region  public Variables
        public string NOTES_ID { get { return LsNotesID; } set { LsNotesID = value; } }
        public string NOTES { get { return LsNotes; } set { LsNotes = value; } }
        #endregion
    }
}
