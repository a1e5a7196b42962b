/*
 * Carries one membership status row as six string properties. GenerateServiceXML in
 * MembershipStatus reads them into a row element, mapping CODE, DESC, STATUSID, FREEZE, FLASH and
 * MODE to membership_status_id, membership_status_desc, sys_mem_status_id, del_flag, flash_flag
 * and mode. All start empty and the setters store values unchanged, and a row whose CODE stays
 * empty is left out of the XML.
 */
using System.Data.SqlClient;
using WebClub.DAL;
using WebClub.CORE;

namespace WebClub.CORE.Settings
{
    public class MembershipStatusList
    {
        private string LsCode = string.Empty;
        private string LsDesc = string.Empty;
        private string LsStatusId = string.Empty;
        /// <summary>
        /// FREEZE starts empty here, unlike the "N" default in the other settings classes, so a row
        /// built without setting it sends an empty del_flag.
        /// </summary>
        private string LsFreeze = string.Empty;
        private string LsMode = string.Empty;
        private string Lsflash = string.Empty;

        public MembershipStatusList()
        {

        }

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

        public string STATUSID
        {
            get
            {
                return LsStatusId;
            }
            set
            {
                LsStatusId = value;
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

        public string FLASH
        {
            get
            {
                return Lsflash;
            }
            set
            {
                Lsflash = value;
            }
        }
    }
}
