using System;
using WebClub.DAL;
using System.Data.SqlClient;

namespace WebClub.CORE.Settings
{
        /// <summary>
        ///  These classes will be used to populate values and frozen flag in dropdown for property starting window
        /// </summary>
    public class PropertyList
    {
        string LsID = string.Empty;           
        Char LcFrozen = 'Y';

        public PropertyList()
        {
            //No function declaration
        }

        public string ID             
        {
            get { return LsID; }
            set { LsID = value; }
        }

        public Char FROZEN
        {
            get { return LcFrozen; }
            set { LcFrozen = value; }
        }
    }
}
