/*
 * Holds the personal and contact details of one nominee as plain properties, each backed by one
 * private field with no checks; strings start empty and the two dates start at a fixed default, so
 * reads return no null unless null is assigned.
 */
using System;
using System.Data.SqlClient;

namespace WebClub.CORE.Members
{
    /// <summary>
    /// Summary description for Nominee
    /// </summary> 
    public class Nominee
    {
        #region Private Variables
        private string LsFname = string.Empty;
        private string LsLname = string.Empty;
        private string LsTitleID = string.Empty;
        private string LsGender = string.Empty;
        private string LsMarStat = string.Empty;
        /// <summary>
        /// Both date fields are parsed from the same fixed string through Convert.ToDateTime each
        /// time an instance is created, using the current culture's parsing rules.
        /// </summary>
        private DateTime LdtDOB = Convert.ToDateTime("01Jan1900");
        private DateTime LdtAnniv = Convert.ToDateTime("01Jan1900");
        private string LsRelation = string.Empty;
        private string Lsemail = string.Empty;
        private string Lsphone = string.Empty;
        private string Lsmobile = string.Empty;
        #endregion

        #region  public Variables
        public string FIRST_NAME { get { return LsFname; } set { LsFname = value; } }
        public string LAST_NAME { get { return LsLname; } set { LsLname = value; } }
        public string TITLE_ID { get { return LsTitleID; } set { LsTitleID = value; } }
        public string GENDER { get { return LsGender; } set { LsGender = value; } }
        public string MARITAL_STATUS { get { return LsMarStat; } set { LsMarStat = value; } }
        public DateTime DATE_OF_BIRTH { get { return LdtDOB; } set { LdtDOB = value; } }
        public DateTime DATE_OF_ANNIVERSARY { get { return LdtAnniv; } set { LdtAnniv = value; } }
        public string RELATION_ID { get { return LsRelation; } set { LsRelation = value; } }
        public string EMAIL { get { return Lsemail; } set { Lsemail = value; } }
        /// <summary>
        /// Phone and Mobile are named in mixed case, unlike the other upper-case properties, so any
        /// lookup by name has to use these exact spellings.
        /// </summary>
        public string Phone { get { return Lsphone; } set { Lsphone = value; } }
        public string Mobile { get { return Lsmobile; } set { Lsmobile = value; } }
        #endregion
    }
}
